using System;
using DRAVEVIO.SolbeBex.Installer.Core;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// To uniquely identify the cache item.
    /// </summary>
    class PkgDescKey
    {
        /// <summary>
        /// PackageId
        /// </summary>
        Guid packageId;

        /// <summary>
        /// To Get and Set Package Id
        /// </summary>
        public Guid PackageId
        {
            get { return packageId; }
            set { packageId = value; }
        }

        /// <summary>
        /// PackageVersion
        /// </summary>
        string packageVersion;

        /// <summary>
        /// To Get and Set Package Version
        /// </summary>
        public string PackageVersion
        {
            get { return packageVersion; }
            set { packageVersion = value; }
        }

        /// <summary>
        /// To initilize Pkg Description Key
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="pkgVersion">Package Version</param>
        public PkgDescKey(Guid id, string pkgVersion)
        {
            // The version is stored as given. Equality and hashing both use this exact string, so
            // "1.0" and "1.00" make different keys.
            packageId = id;
            packageVersion = pkgVersion;
        }

        /// <summary>
        /// To Compare the PkgDescKey value.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>True, if both are same; otherwise false.</returns>
        public override bool Equals(object key)
        {
            try
            {
                // An object of another type makes the cast throw InvalidCastException. A null key
                // makes the member access throw. Both are caught below and give false.
                PkgDescKey objKey = (PkgDescKey)key;
                // Two keys are equal only if the ID matches and the version strings match exactly,
                // with ordinal and case-sensitive comparison.
                if (Object.Equals(objKey.PackageId, packageId) &&
                    String.Equals(objKey.PackageVersion, packageVersion))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged before false is returned, so a comparison with a foreign
                // object is recorded in the log.
                Log.Detailed.HandleException(ex, true);
                return false;
            }
            return false;
        }

        /// <summary>
        /// To GetHashCode from PkgDescKey
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal keys always hash the
            // same. packageVersion must not be null, since calling GetHashCode on null throws.
            return packageId.GetHashCode() ^ packageVersion.GetHashCode();
        }
    }
}
