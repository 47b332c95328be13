/*
 * Reads a product version description XML into a Product and publishes release details through the
 * shared InstallerDataMgr.Instance. The parameterless constructor sets ReleasedVersion and the
 * manager's ReleaseLabel. The path constructor sets only ReleasedVersion, reading the manager's
 * description file when the given file yields null. GetReleaseLabelFromXml refreshes the manager's
 * InstallerReleasedVersion first, then matches the label against it.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
	public class VersionCheckDocument
	{
		public VersionCheckDocument()
        {
		    Product productDetails = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath, null, "1.1");
            ReleasedVersion = productDetails.Version;
            AutomationBuilderVersion releasedVersionObj = productDetails.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(ReleasedVersion));
            string releaseLabel = releasedVersionObj != null ? releasedVersionObj.ReleaseLabel : null;
            // A missing matching entry and a null or empty label both become string.Empty, so this
            // constructor never leaves ReleaseLabel null.
            InstallerDataMgr.Instance.ReleaseLabel = !string.IsNullOrEmpty(releaseLabel) ? releaseLabel : string.Empty;
        }

        public VersionCheckDocument(string filePath)
        {
            Product productDetails = XmlSerialzeHelper.DeserializeFromXml<Product>(filePath) ??
                                                XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            // Unlike the parameterless constructor, this one leaves the manager's ReleaseLabel
            // untouched.
            ReleasedVersion = productDetails.Version;
        }

        public string ReleasedVersion { get; private set; }

        public void GetReleaseLabelFromXml(string filePath)
        {
            try
            {
                Product productDetails = XmlSerialzeHelper.DeserializeFromXml<Product>(filePath) ??
                                        XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                // This must run before the lookup below because it sets
                // InstallerDataMgr.Instance.InstallerReleasedVersion, which the match reads; its
                // return value is discarded.
                GetDistributedReleasedABVersion();
                // Matching uses the version checker's latest released version, not this document's
                // ReleasedVersion.
                AutomationBuilderVersion autoBuilderVersionObj = productDetails.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(InstallerDataMgr.Instance.InstallerReleasedVersion));
                InstallerDataMgr.Instance.ReleaseLabel = (autoBuilderVersionObj != null) && (!string.IsNullOrEmpty(autoBuilderVersionObj.ReleaseLabel)) ?
                                                                autoBuilderVersionObj.ReleaseLabel : string.Empty;
            }
            catch
            {
                // Any exception is swallowed and only logged, so callers get no error and
                // ReleaseLabel is not reset.
                Log.Detailed.LogInformation("Error occurred while fetching release label.");
            }
        }

        /// <summary>
        /// Gets the drive application builder latest released version from the package description xml.
        /// </summary>
        private string GetDistributedReleasedABVersion()
        {
            var versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            // With an empty path the version checker is skipped and string.Empty is stored, so the
            // label lookup then matches only an entry whose Version is empty.
            if (!string.IsNullOrEmpty(InstallerDataMgr.Instance.DABVersionDescriptionFilePath))
            {
                InstallerDataMgr.Instance.InstallerReleasedVersion = versionCheckerInstance.GetDriveApplicationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            }
            else
            {
                InstallerDataMgr.Instance.InstallerReleasedVersion = string.Empty;
            }

            return InstallerDataMgr.Instance.InstallerReleasedVersion;
        }
    }
}
