/*
 * Decides whether a newer installer release exists and fetches what it needs. CheckForUpdates
 * downloads a release info XML and matches it against a local version description XML by the
 * running product's version text. It then compares three versions to choose a package-only update,
 * a full setup download or nothing, and records links and the latest version in properties.
 * CheckForPackageUpdates must run after that, since it downloads from LatestUpdateLink and stores
 * the extracted folder in UpdatedDescScope. LaunchdifferentVersion downloads a setup from a given
 * link into a fixed temp folder and starts it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.ProductResources;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public class UpdateCheck
    {
        /// <summary>
        /// Folder under the user temp path that receives the setup started by
        /// LaunchdifferentVersion; the name is fixed, so every call reuses the same folder.
        /// </summary>
        private const string tempExecFolderIfdiffVersionLaunched = "RenviLia_Updtd";

        public string LatestProductLink { get; set; }
        /// <summary>
        /// Set to true only when LaunchdifferentVersion catches an exception; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsLaunchError { get; set; }
        public Version LatestProductVersionAvailable { get; set; }
        public string LatestUpdateLink { get; set; }
        /// <summary>
        /// Set to true on the package-only path of CheckForUpdates and never reset in this class.
        /// </summary>
        public bool IsPackagesUpdateAvailable { get; private set; }
        public string UpdatedDescScope { get; private set; }

        /// <summary>
        /// Returns true for a full setup download, and for a package-only update only when
        /// isInstallationMgrTool is true; false for no update and for each handled failure.
        /// Exceptions other than NullReferenceException, such as a missing or malformed XML file,
        /// reach the caller.
        /// </summary>
        public bool CheckForUpdates(string pathReleaseInfoFile, string abVersionDescriptionFilePath, XNamespace ns, bool isInstallationMgrTool = false)
        {
            Version latestReleaseVer = null;
            Version currentApplicationVersion = null;
            bool isVersionParsingSuccessful = false;
            string releaseInfoLocalCopyFile = string.Empty;
            Version latestSetupVersion = null;
            bool isUpdateAvailable = false;

            var downloadManager = new DownloadManagerBase();
            // The local copy goes under the temp path plus the installer folder from app settings,
            // passed through GetFilePathWithMajorVersion.
            string localCopyFileFolder = Utility.GetFilePathWithMajorVersion(Path.Combine(Path.GetTempPath(),
                 Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder)));

            if (!Directory.Exists(localCopyFileFolder))
            {
                Directory.CreateDirectory(localCopyFileFolder);
            }

            releaseInfoLocalCopyFile = Path.Combine(localCopyFileFolder, Path.GetFileName(pathReleaseInfoFile));

            // Clears a copy left by an earlier call before downloading again.
            if (File.Exists(releaseInfoLocalCopyFile))
            {
                Utility.DeleteFileWithRetry(releaseInfoLocalCopyFile, true);
            }

            downloadManager.Download(new DoWorkEventArgs(""), pathReleaseInfoFile, localCopyFileFolder);
            if (downloadManager.FileDownloadStatus == DownloadStatus.DownloadCompleted || downloadManager.FileDownloadStatus == DownloadStatus.AlreadyDownloaded)
            {
                try
                {
                    var updatedReleaseInfo = XElement.Load(releaseInfoLocalCopyFile);

                    XElement nodeAutoBuilderVersion = null;
                    if (updatedReleaseInfo != null)
                    {
                        // Takes the first AutomationBuilder_Version node whose Version text
                        // contains the running product version string; a node checked on the way
                        // that lacks a Version child throws NullReferenceException, which the
                        // catch below turns into false.
                        nodeAutoBuilderVersion =  updatedReleaseInfo.Elements(ns + "AutomationBuilder_Version")
                            .Where(abVersionNode => abVersionNode.Element(ns + "Version").Value
                            .Contains(Utility.GetAppProductVersion(true))).FirstOrDefault();
                    }

                    if (nodeAutoBuilderVersion == null)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilder_Version element could not be found in current release info file");
                        return false;
                    }

                    // Here the last matching AutomationBuilderVersion is taken, unlike the first
                    // match above, so later entries with the same version text win.
                    var abReleasedVersion = XElement.Load(abVersionDescriptionFilePath).Elements(ns + "AutomationBuilderVersions")
                        .Elements(ns + "AutomationBuilderVersion")
                        .Where(abVersionNode => abVersionNode.Element(ns + "Version").Value
                            .Contains(Utility .GetAppProductVersion(true))).LastOrDefault();

                    if (abReleasedVersion == null)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilderVersions element could not be found in current Ab vesrion xml");
                        return false;
                    }

                    // The downloaded copy is removed only once both nodes are found; after the
                    // early returns above it stays until the next call deletes it.
                    if (File.Exists(releaseInfoLocalCopyFile))
                    {
                        Utility.DeleteFileWithRetry(releaseInfoLocalCopyFile, true);
                    }

                    isVersionParsingSuccessful = Version.TryParse(abReleasedVersion.Element(ns + "Version")?.Value.Trim(), out currentApplicationVersion);

                    // The single & evaluates both sides, so LatestReleaseVersion is parsed even
                    // when the current version failed; the branch runs only when both parse.
                    if (Version.TryParse(nodeAutoBuilderVersion.Element(ns + "LatestReleaseVersion")?.Value.Trim(), out latestReleaseVer)
                       & isVersionParsingSuccessful)
                    {
                        // Package-only case: the running version is behind the latest release but
                        // equals SetUpVersion. For example current 2.1.0, latest 2.1.3, setup
                        // 2.1.0 takes this branch; with setup 2.0.0 the same pair falls to the
                        // full setup case below, as does a missing or unparsable SetUpVersion.
                        if (Version.TryParse(nodeAutoBuilderVersion.Element(ns + "SetUpVersion")?.Value.Trim(),
                            out latestSetupVersion)
                            && currentApplicationVersion < latestReleaseVer
                            && currentApplicationVersion == latestSetupVersion)
                        {
                            Log.Detailed.LogInformation("CheckForUpdate: Set up launched version is compatible for newer updates. Downloading only the updates for the launched set up.");
                            IsPackagesUpdateAvailable = true;
                            LatestProductVersionAvailable = latestReleaseVer;
                            LatestProductLink = nodeAutoBuilderVersion.Element(ns + "Link") != null
                                    ? nodeAutoBuilderVersion.Element(ns + "Link").Value.Trim()
                                    : string.Empty;
                            LatestUpdateLink = nodeAutoBuilderVersion.Element(ns + "UpdatesLink") != null
                                    ? nodeAutoBuilderVersion.Element(ns + "UpdatesLink").Value.Trim()
                                    : string.Empty;
                            // Links and version are recorded either way, but callers other than
                            // the installation manager tool get false here although
                            // IsPackagesUpdateAvailable is true.
                            isUpdateAvailable = isInstallationMgrTool;
                        }
                        else if (currentApplicationVersion < latestReleaseVer)
                        {
                            Log.Detailed.LogInformation("CheckForUpdate: Downloading newer setup as the launched set up is older than the latest released set up.");
                            LatestProductVersionAvailable = latestReleaseVer;
                            LatestProductLink = nodeAutoBuilderVersion.Element(ns + "Link") != null
                                    ? nodeAutoBuilderVersion.Element(ns + "Link").Value.Trim()
                                    : string.Empty;
                            isUpdateAvailable = true;
                        }
                        else
                        {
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
                catch (NullReferenceException exc)
                {
                    Log.Detailed.LogInformation("Error while trying to check for updated version: {0}", exc.Message);
                    return false;
                }
            }
            else
            {
                Log.Detailed.LogInformation("Error while trying to check for updated version , downloading of Releases.xml failed");
                isUpdateAvailable = false;
            }

            return isUpdateAvailable;
        }

        /// <summary>
        /// Needs LatestUpdateLink from an earlier CheckForUpdates. Downloads into a new random temp
        /// folder, and only DownloadCompleted counts as success here.
        /// </summary>
        public bool CheckForPackageUpdates()
        {
            var tempFldrPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempFldrPath);

            // The file name is the last segment of the link, so a link ending in /Updates.cab
            // gives Updates.cab inside the temp folder.
            var updateCabFileName = Path.GetFileName(LatestUpdateLink);
            var updateCabFilePath = Path.Combine(tempFldrPath, updateCabFileName);

            DownloadManagerBase packageDownloadManager = new DownloadManagerBase();
            packageDownloadManager.Download(new DoWorkEventArgs(""), LatestUpdateLink, tempFldrPath);
            if (packageDownloadManager.FileDownloadStatus == DownloadStatus.DownloadCompleted)
            {
                VerifySignResult vsr = VerifySign.ExtractFiles(updateCabFilePath, tempFldrPath);

                if (vsr == VerifySignResult.FilesMissing)
                {
                    Log.Detailed.LogInformation("The updates downloaded  is corrupt. Some files are missing.");
                    return false;
                }
                else if (vsr == VerifySignResult.UnkownFilesExist)
                {
                    Log.Detailed.LogInformation("The updates downloaded is corrupt. Some additional files have been found.");
                    return false;
                }
                else
                {
                    var updateFileName = Path.GetFileNameWithoutExtension(updateCabFilePath);
                    var updatedDescScope = Path.Combine(tempFldrPath, updateFileName);
                    this.UpdatedDescScope = updatedDescScope;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 0 once the downloaded setup is started and 1 when the download fails, the file
        /// is not found or starting it throws; the started process is not awaited.
        /// </summary>
        public int LaunchdifferentVersion(string webLink)
        {
            var launcherDownloadManager = new DownloadManagerBase();
            string folderPath = Path.Combine(Path.GetTempPath(), tempExecFolderIfdiffVersionLaunched);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            launcherDownloadManager.Download(new DoWorkEventArgs(""), webLink, folderPath);
            if (launcherDownloadManager.FileDownloadStatus == DownloadStatus.DownloadCompleted || launcherDownloadManager.FileDownloadStatus == DownloadStatus.AlreadyDownloaded)
            {
                try
                {
                    // The file name is the text after the last '/', so a link ending in /Setup.exe
                    // gives Setup.exe; a link with no '/' makes Substring(-1) throw, which the
                    // catch below records as a launch error.
                    if (File.Exists(Path.Combine(folderPath, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }))))
                    {
                        Log.Detailed.LogInformation
                            (string.Format(CultureInfo.CurrentUICulture, "Starting to launch dowloaded version"));

                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = Path.Combine(folderPath, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }));
                        startInfo.UseShellExecute = false;
                        // Passes the relaunch flag and the current UI culture name, such as en-US,
                        // to the started setup.
                        startInfo.Arguments = "/t:relaunch,/l:" + CultureInfo.CurrentUICulture.Name;
                        Process.Start(startInfo);
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    IsLaunchError = true;
                    Log.Detailed.LogInformation("launch error : {0}", ex.Message);
                }
            }

            return 1;
        }
    }
}
