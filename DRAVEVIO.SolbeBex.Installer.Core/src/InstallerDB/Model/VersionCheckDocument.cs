/*
 * Reads a product version description XML to get the released version, and sets the release label
 * on the shared InstallerDataMgr.Instance. The parameterless constructor reads the file at
 * DABVersionDescriptionFilePath and takes the label of the entry whose Version equals the
 * product's own version. The path constructor and GetReleaseLabelFromXml both fall back to that
 * same file when reading their given file returns null. GetReleaseLabelFromXml first stores the
 * latest released version through GetDistributedReleasedABVersion, then matches the label against
 * that stored version.
 */
using System.Linq;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
    public class VersionCheckDocument
    {
        public VersionCheckDocument()
        {
            var draveVioVersionObj = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product>(DRAVEVIO.SolbeBex.Installer.Core.InstallerDataMgr.Instance.DABVersionDescriptionFilePath, null, "1.1");
            ReleasedVersion = draveVioVersionObj.Version;
            // The null-conditional leaves releaseLabel null when no entry's Version equals
            // ReleasedVersion.
            var releaseLabel = draveVioVersionObj.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(ReleasedVersion))?.ReleaseLabel;
            // A null or empty label stores string.Empty, so this constructor never leaves
            // ReleaseLabel null.
            InstallerDataMgr.Instance.ReleaseLabel =!string.IsNullOrEmpty(releaseLabel)? releaseLabel:string.Empty; 
        }

         /// <summary>
        /// Parameterised contructor, a param constructor with the file path of the xml.
        /// </summary>
        /// <param name="filePath">The file path of the desired xml to serialise from.</param>
        public VersionCheckDocument(string filePath)
        {
            DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product product = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product>(filePath);

            // To use default version description file.
            if (product == null)
                product = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

            // Only the version is kept; unlike the parameterless constructor, this one leaves
            // ReleaseLabel unchanged.
            this.ReleasedVersion = product.Version;
        }

        /// <summary>
        /// Set only by the constructors; GetReleaseLabelFromXml neither reads nor updates it.
        /// </summary>
        public string ReleasedVersion
        {
            get; 
            private set;
        }

        /// <summary>
        /// This method sets the release label of the released version from the version description xml.
        /// </summary>
        public void GetReleaseLabelFromXml(string filePath)
        {
            // Any exception, including a null product after the fallback, is caught and only
            // logged, so ReleaseLabel keeps its earlier value if the failure comes before the
            // assignment.
            try
            {
                DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product product = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product>(filePath);
                // To use default version description file.
                if (product == null)
                    product = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                // Must run before the lookup below, because it sets InstallerReleasedVersion,
                // which the match reads.
                GetDistributedReleasedABVersion();

                // Matches against the latest released version from the version checker, not
                // against the product's own Version.
                var releaseLabel = product.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(InstallerDataMgr.Instance.InstallerReleasedVersion));
                // No matching entry, or an empty label, stores string.Empty.
                InstallerDataMgr.Instance.ReleaseLabel = releaseLabel != null && !string.IsNullOrEmpty(releaseLabel.ReleaseLabel) ? releaseLabel.ReleaseLabel : string.Empty;
            }
            catch
            {
                Log.Detailed.LogInformation("Error occurred while fetching release label.");
            }
        }

        /// <summary>
        /// Stores the version checker's latest released version in InstallerReleasedVersion and
        /// returns it. An empty description path stores string.Empty without calling the checker.
        /// </summary>
        private string GetDistributedReleasedABVersion()
        {
            var versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            InstallerDataMgr.Instance.InstallerReleasedVersion = !string.IsNullOrEmpty(
                InstallerDataMgr.Instance.DABVersionDescriptionFilePath)
                ? versionCheckerInstance.GetDriveApplicationBuilderLatestReleasedVersion(
                    InstallerDataMgr.Instance.DABVersionDescriptionFilePath)
                : string.Empty;
            return InstallerDataMgr.Instance.InstallerReleasedVersion;
        }
    }
}
