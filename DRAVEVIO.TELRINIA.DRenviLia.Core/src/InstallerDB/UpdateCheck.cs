/*
 * Decides whether the running application needs a full new setup or only package updates by
 * comparing three versions. The current version comes from a local version-description XML, and
 * the latest release and setup versions come from a freshly downloaded release-info XML.
 * CheckForUpdates fills the public properties. CheckForPackageUpdates reads LatestUpdateLink, so
 * it depends on CheckForUpdates having taken the package branch first. LaunchdifferentVersion
 * downloads a given setup link into a fixed temp folder and starts it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Fetch the update from Releases.xml available in web
    /// </summary>
    public class UpdateCheck
    {
        /// <summary>
        /// Fixed folder name under the temp directory, so repeated launches reuse one folder, where
        /// an AlreadyPresent download also counts as success.
        /// </summary>
        private const string tempExecFolderIfdiffVersionLaunched = "RenviLia_Updtd";

        /// <summary>
        /// Read from the release entry's Link element in both update branches, and left empty when
        /// that element is missing.
        /// </summary>
        public string LatestProductLink { get; set; }
        /// <summary>
        /// Set true only when LaunchdifferentVersion catches an exception, and never reset in this
        /// class.
        /// </summary>
        public bool IsLaunchError { get; set; }
        public Version LatestProductVersionAvailable { get; set; }
        /// <summary>
        /// Set only in the package-update branch of CheckForUpdates, and consumed by
        /// CheckForPackageUpdates.
        /// </summary>
        public string LatestUpdateLink { get; set; }
        /// <summary>
        /// Set true in the package branch and never set back to false here, so a reused instance
        /// keeps the earlier result.
        /// </summary>
        public bool IsPackagesUpdateAvailable { get; private set; }
        

        /// <summary>
        /// Set only when CheckForPackageUpdates succeeds.
        /// </summary>
        public string UpdatedDescScope { get; private set; }

        /// <summary>
        /// Check if patch update is available
        /// </summary>
        public bool CheckForUpdates(string pathReleaseInfoFile, string abVersionDescriptionFilePath, XNamespace ns, bool isInstallationMgrTool = false)
        {
            Version updatedAbVersion = null;
            Version currentApplicationVersion = null;
            bool isVersionParsingSuccessful = false;
            string filePathReleaseInfo = string.Empty;
            Version applicationSetupVersion = null;
            bool isUpdateAvailable = false;

            var downloadManager = new DownloadManagerBase();

            // The local folder is the temp directory plus the configured installer folder name,
            // adjusted by GetFilePathWithMajorVersion.
            string tempFolderWithMajorVersion = Utility.GetFilePathWithMajorVersion(Path.Combine(Path.GetTempPath(), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder)));

            if (!Directory.Exists(tempFolderWithMajorVersion))
            {
                Directory.CreateDirectory(tempFolderWithMajorVersion);
            }

            // The local copy keeps the remote file name, so the load below reads exactly what was
            // downloaded.
            filePathReleaseInfo = Path.Combine(tempFolderWithMajorVersion, Path.GetFileName(pathReleaseInfoFile));

            if (File.Exists(filePathReleaseInfo))
            {
                // Removes a copy left by an earlier run before downloading again.
                Utility.DeleteFileWithRetry(filePathReleaseInfo, true);
            }

            downloadManager.Download(new DoWorkEventArgs(""), pathReleaseInfoFile, tempFolderWithMajorVersion, null);

            // An AlreadyPresent status counts as success as well as Downloaded.
            if (downloadManager.FileDownloadStatus == DownloadStatus.Downloaded || downloadManager.FileDownloadStatus == DownloadStatus.AlreadyPresent)
            {
                try
                {
                    XElement docDownloadInfo = XElement.Load(filePathReleaseInfo);
                    XElement abNodeFromReleaseInfo = null;

                    if (null != docDownloadInfo)
                    {
                        // Contains is a substring match, so if the product version string is
                        // "2.1", a Version of "2.10" also matches, and the first such entry wins.
                        // A matching entry without a Version child throws NullReferenceException,
                        // which the catch below turns into false.
                        abNodeFromReleaseInfo = (from abVersionNode in docDownloadInfo.Elements(ns + "AutomationBuilder_Version")
                                                 where abVersionNode.Element(ns + "Version").Value.Contains(Utility.GetAppProductVersion(true))
                                                 select abVersionNode).FirstOrDefault();
                    }
                    if (null == abNodeFromReleaseInfo)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilder_Version element could not be found in current release info file");
                        // Returning here skips the deletion further down, so the downloaded file
                        // stays until the next call removes it.
                        return false;
                    }

                    // Only NullReferenceException is caught, so a missing or malformed description
                    // file propagates to the caller.
                    XElement abVersionDescElement = XElement.Load(abVersionDescriptionFilePath);

                    // Unlike the release lookup, this takes the last matching entry in document
                    // order.
                    XElement abNodeFromVersionDesc = (from abVersionNode in abVersionDescElement.Elements(ns + "AutomationBuilderVersions").Elements(ns + "AutomationBuilderVersion")
                                                      where abVersionNode.Element(ns + "Version").Value.Contains(Utility.GetAppProductVersion(true))
                                                      select abVersionNode).LastOrDefault();

                    if (null == abNodeFromVersionDesc)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilderVersions element could not be found in current Ab vesrion xml");
                        return false;
                    }

                    if (File.Exists(filePathReleaseInfo))
                    {
                        // The release file is no longer needed once both nodes are in memory.
                        Utility.DeleteFileWithRetry(filePathReleaseInfo, true);
                    }

                    XElement applicationVersionNode = abNodeFromVersionDesc.Element(ns + "Version");
                    // A missing Version child passes null, and TryParse then returns false.
                    isVersionParsingSuccessful = Version.TryParse(null != applicationVersionNode ? applicationVersionNode.Value.Trim() : null, out currentApplicationVersion);

                    XElement latestReleaseVersionNode = abNodeFromReleaseInfo.Element(ns + "LatestReleaseVersion");
                    // The non-short-circuit & makes both parses run, and both the release and
                    // current versions must parse to continue.
                    if (Version.TryParse(null != latestReleaseVersionNode ? latestReleaseVersionNode.Value.Trim() : null, out updatedAbVersion) & isVersionParsingSuccessful)
                    {
                        XElement latestSetUpVersionNode = abNodeFromReleaseInfo.Element(ns + "SetUpVersion");
                        // Only packages are needed when a newer release exists and the current
                        // version equals SetUpVersion. For example, current 3.2.0, release 3.4.0
                        // and setup 3.2.0 lands here, while setup 3.3.0 goes to the full-setup
                        // branch.
                        if (Version.TryParse(null != latestSetUpVersionNode ? latestSetUpVersionNode.Value.Trim() : null, out applicationSetupVersion) && currentApplicationVersion < updatedAbVersion && currentApplicationVersion == applicationSetupVersion)
                        {
                            Log.Detailed.LogInformation("CheckForUpdate: Set up launched version is compatible for newer updates. Downloading only the updates for the launched set up.");
                            IsPackagesUpdateAvailable = true;
                            LatestProductVersionAvailable = updatedAbVersion;
                            LatestProductLink = abNodeFromReleaseInfo.Element(ns + "Link") != null ? abNodeFromReleaseInfo.Element(ns + "Link").Value.Trim() : string.Empty;
                            LatestUpdateLink = abNodeFromReleaseInfo.Element(ns + "UpdatesLink") != null ? abNodeFromReleaseInfo.Element(ns + "UpdatesLink").Value.Trim() : string.Empty;
                            // The result equals isInstallationMgrTool, so a default caller gets
                            // false even though IsPackagesUpdateAvailable is true and must check
                            // that property instead.
                            isUpdateAvailable = isInstallationMgrTool;
                        }
                        else if (currentApplicationVersion < updatedAbVersion)
                        {
                            // Reached when the release is newer but SetUpVersion differs or failed
                            // to parse. LatestUpdateLink is not set on this path.
                            Log.Detailed.LogInformation("CheckForUpdate: Downloading newer setup as the launched set up is older than the latest released set up.");
                            LatestProductVersionAvailable = updatedAbVersion;
                            LatestProductLink = abNodeFromReleaseInfo.Element(ns + "Link") != null ? abNodeFromReleaseInfo.Element(ns + "Link").Value.Trim() : string.Empty;
                            isUpdateAvailable = true;
                        }
                        else
                        {
                            // The current version is equal to or newer than the released one.
                            Log.Detailed.LogInformation("CheckForUpdate: No Updates available for existing set up.");
                            isUpdateAvailable = false;
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Error while trying to check for updated version , released and setup version info could not be extracted from  Releases.xml ");
                        isUpdateAvailable = false;
                    }
                }
                catch (NullReferenceException ex)
                {
                    // Covers a matching node that lacks a Version child in either query.
                    Log.Detailed.LogInformation("Error while trying to check for updated version: {0}", ex.Message);
                    return false;
                }
            }
            else
            {
                // Covers any status other than Downloaded or AlreadyPresent.
                Log.Detailed.LogInformation("Error while trying to check for updated version , downloading of Releases.xml failed");
                isUpdateAvailable = false;
            }
            return isUpdateAvailable;
        }

        /// <summary>
        /// Downloads the zip at LatestUpdateLink and has VerifySign.ExtractFiles unpack and check
        /// it. Two mismatch results fail, and any other result counts as success. A null
        /// LatestUpdateLink makes Path.GetFileName return null, and Path.Combine then throws
        /// ArgumentNullException.
        /// </summary>
        public bool CheckForPackageUpdates()
        {
            // Each call gets a new random folder, so separate checks never share files. The folder
            // is not removed here.
            string planUpdatePackagePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(planUpdatePackagePath);
            string fileName = Path.GetFileName(LatestUpdateLink);
            string updatedZipPath = Path.Combine(planUpdatePackagePath, fileName);

            var packageDownloadManager = new DownloadManagerBase();
            packageDownloadManager.Download(new DoWorkEventArgs(""), LatestUpdateLink, planUpdatePackagePath, null);
            // Only Downloaded is accepted, since a new folder cannot already hold the file.
            if (packageDownloadManager.FileDownloadStatus == DownloadStatus.Downloaded)
            {
                VerifySignResult r = VerifySign.ExtractFiles(updatedZipPath, planUpdatePackagePath);
                if (r == VerifySignResult.DispensableFileCountMismatch)
                {
                    Log.Detailed.LogInformation("The updates downloaded  is corrupt. Some files are missing.");
                    return false;
                }
                if (r == VerifySignResult.RequiredFileCountMismatch)
                {
                    Log.Detailed.LogInformation("The updates downloaded is corrupt. Some additional files have been found.");
                    return false;
                }

                // For a link ending "/pkg_3.4.zip", UpdatedDescScope becomes the random folder
                // joined with "pkg_3.4".
                var tempFileName = Path.GetFileNameWithoutExtension(updatedZipPath);
                string pkgScopePath = Path.Combine(planUpdatePackagePath, tempFileName);
                UpdatedDescScope = pkgScopePath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when the downloaded file was started. It returns 1 when the download failed,
        /// the file is absent, or starting threw an exception.
        /// </summary>
        public int LaunchdifferentVersion(string webLink)
        {
            var launcherDownloadManager = new DownloadManagerBase();
            string tempFolderForSetupExec = Path.Combine(Path.GetTempPath(), tempExecFolderIfdiffVersionLaunched);
            if (!Directory.Exists(tempFolderForSetupExec))
            {
                Directory.CreateDirectory(tempFolderForSetupExec);
            }

            launcherDownloadManager.Download(new DoWorkEventArgs(""), webLink, tempFolderForSetupExec, null);
            if (launcherDownloadManager.FileDownloadStatus == DownloadStatus.Downloaded || launcherDownloadManager.FileDownloadStatus == DownloadStatus.AlreadyPresent)
            {
                try
                {
                    // The file name is the text after the last '/', so "a/b/Setup.exe" yields
                    // "/Setup.exe", trimmed to "Setup.exe". A link with no '/' makes Substring(-1)
                    // throw, which the catch records as a launch error.
                    if (File.Exists(Path.Combine(tempFolderForSetupExec, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }))))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Starting to launch dowloaded version"));
                        var pInfo = new ProcessStartInfo();
                        pInfo.FileName = Path.Combine(tempFolderForSetupExec, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }));
                        pInfo.UseShellExecute = false;
                        // Passes the relaunch flag plus the current UI culture name, for example
                        // "/t:relaunch,/l:en-US".
                        pInfo.Arguments = "/t:relaunch,/l:" + CultureInfo.CurrentUICulture.Name;
                        // The method does not wait for the started process.
                        Process.Start(pInfo);
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    // Lets callers tell an exception apart from a plain failed download.
                    IsLaunchError = true;
                    Log.Detailed.LogInformation("launch error : {0}", ex.Message);
                }
            }
            // A missing file also ends here, without setting IsLaunchError.
            return 1;
        }
    }
}
