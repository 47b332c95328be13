namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    #region Using Directives 

    using System;

    #endregion

    /// <summary>
    /// The type used to represent the key for values in the hash table.
    /// </summary>
    /// <remarks>
    /// The package descriptions are indexed by the Id and version numbers.
    ///</remarks>
    internal class PkgDescKey
    {
        /// <summary>
        /// id associated with the package.
        /// </summary>
        private Guid packageId;

        /// <summary>
        /// id associated with the package/component
        /// </summary>
        public Guid PackageId
        {
            get { return this.packageId; }
            set { this.packageId = value; }
        }
       
        /// <summary>
        /// version associated with the package/component
        /// </summary>
        private string packageVersion;

        /// <summary>
        /// version associated with the package/component
        /// </summary>
        public string PackageVersion
        {
            get { return this.packageVersion; }
            set { this.packageVersion = value; }
        }
                
        /// <summary>
        /// Initializes a new instance of the PkgDescKey class.
        /// </summary>
        /// <param name="id">The Id of the package/component.</param>
        /// <param name="pkgVersion">The Version of the package/component.</param>
        public PkgDescKey(Guid id, string pkgVersion)
        {
            this.packageId = id;
            this.packageVersion = pkgVersion;
        }

        /// <summary>
        /// Provides a comparison function for the keys to determine equality and uniqueness in the hash.
        /// This method will have to be implemented whenever GetHashCode is overridden.
        /// </summary>
        /// <param name="key">The object being compared.</param>
        /// <returns>True if the keys are the same.</returns>
        public override bool Equals(Object key)
        {
            bool areEqual = false;

            try
            {
                // A key that is not a PkgDescKey, or null, makes this cast or the member access
                // throw; the exception is logged and the keys count as unequal.
                PkgDescKey otherKey = (PkgDescKey)key;

                // Version strings are compared ordinally and exactly, so "1.0" and "1.0.0" give
                // two different keys.
                if (object.Equals(otherKey.PackageId, this.packageId) &&
                    string.Equals(otherKey.PackageVersion, this.packageVersion))
                {
                    areEqual = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                return false;
            }

            return areEqual;
        }

        /// <summary>
        /// Returns a unique hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // A null version throws here, so every key stored in a dictionary needs a non-null
            // version.
            return (this.packageId.GetHashCode()) ^ (this.packageVersion.GetHashCode());
        }
    }
}
