/*
 * Checks a downloaded release-info XML against the local product version description to decide
 * whether a newer setup or an update package exists, then either downloads and unpacks the package
 * or downloads and starts another setup. CheckForUpdates must run first: it fills
 * LatestProductVersionAvailable, LatestProductLink, LatestUpdateLink and
 * IsPackagesUpdateAvailable. The caller then chooses CheckForPackageUpdates, which reads
 * LatestUpdateLink, or LaunchdifferentVersion, which takes a link as its argument. Each method
 * creates its own DownloadManagerBase and judges the download only by its FileDownloadStatus.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.Common.Utilities;
using DRAVEVIO.TELRINIA.DownloadManager;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    public class UpdateCheck
    {
        /// <summary>
        /// Fixed subfolder name under the temp path where LaunchdifferentVersion downloads setups;
        /// because the name is fixed, the same folder is reused across calls and runs.
        /// </summary>
        private const string tempExecFolderIfdiffVersionLaunched = "RenviLia_Updtd";

        public string LatestProductLink { get; set; }
        public bool IsLaunchError { get; set; }

        public Version LatestProductVersionAvailable { get; set; }

        public string LatestUpdateLink { get; set; }

        /// <summary>
        /// Set to true only by CheckForUpdates, when the running setup is the one the latest
        /// updates target; nothing in this class resets it to false.
        /// </summary>
        public bool IsPackagesUpdateAvailable { get; private set; }
        /// <summary>
        /// Set by CheckForPackageUpdates to the package's temp folder combined with the package
        /// file name without its extension.
        /// </summary>
        public string UpdatedDescScope { get; private set; }

        /// <summary>
        /// Returns true when the caller should relaunch into another setup. That happens when the
        /// running version is older than the latest and is not the setup the updates target, or
        /// when it is that setup and isInstallationMgrTool is true. Example: current 2.1,
        /// LatestReleaseVersion 2.3 and SetUpVersion 2.1 take the package-update branch;
        /// SetUpVersion 2.0 instead takes the newer-setup branch and returns true.
        /// </summary>
        public bool CheckForUpdates(string pathReleaseInfoFile, string abVersionDescriptionFilePath, XNamespace ns, bool isInstallationMgrTool = false)
        {
            Version latestAbVersion = null;
            Version currentAbVersion = null;
            bool isvalidCurrentAbVersion = false;
            string fullPathOfReleaseInfoFile = string.Empty;
            Version launchedAppVersion = null;
            bool reLaunchtoOtherVersion = false;
            var objDownloadManager = new DownloadManagerBase();
            // The release info goes into a temp subfolder named by the installer-folder app
            // setting, created if absent.
            var localCopyFileFolder = Path.Combine(Path.GetTempPath(), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder));
            if (!Directory.Exists(localCopyFileFolder)) { Directory.CreateDirectory(localCopyFileFolder); }
            fullPathOfReleaseInfoFile = Path.Combine(localCopyFileFolder, Path.GetFileName(pathReleaseInfoFile));

            // Any earlier copy is deleted first, so the XML load below cannot read a stale file.
            if (File.Exists(fullPathOfReleaseInfoFile))
            {
                Utility.DeleteFileWithRetry(fullPathOfReleaseInfoFile, true);
            }
            objDownloadManager.Download(new DoWorkEventArgs(""), pathReleaseInfoFile, localCopyFileFolder);

            // SuccessAlreadyAvailable is accepted alongside Success; any other status skips
            // parsing and returns false.
            if (objDownloadManager.FileDownloadStatus == DownloadStatus.Success || objDownloadManager.FileDownloadStatus == DownloadStatus.SuccessAlreadyAvailable)
            {
                try
                {
                    var releaseInfo = XElement.Load(fullPathOfReleaseInfoFile);
                    XElement abInfonode = null;

                    if (releaseInfo != null)
                    {
                        // Takes the first AutomationBuilder_Version node whose Version text
                        // contains the running product version string. A node without a Version
                        // child throws NullReferenceException inside the Where, and the catch
                        // below turns that into false.
                        abInfonode = releaseInfo.Elements(ns + "AutomationBuilder_Version")
                                    .Where(abVersionNode =>
                                    abVersionNode.Element(ns + "Version").Value.Contains(Utility.GetAppProductVersion(true)))
                                    .FirstOrDefault();
                    }
                    if (abInfonode == null)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilder_Version element could not be found in current release info file");
                        return false;
                    }

                    // In the local description file the last matching AutomationBuilderVersion is
                    // used, unlike the first match taken from the release info.
                    var abVersion = XElement.Load(abVersionDescriptionFilePath).Elements(ns + "AutomationBuilderVersions").Elements(ns + "AutomationBuilderVersion")
                                   .Where(abVersionNode =>
                                   abVersionNode.Element(ns + "Version").Value.Contains(Utility.GetAppProductVersion(true)))
                                   .LastOrDefault();

                    if (abVersion == null)
                    {
                        Log.Detailed.LogInformation("CheckForUpdate:Could not check for update as AutomationBuilderVersions element could not be found in current Ab vesrion xml");
                        return false;
                    }

                    if (File.Exists(fullPathOfReleaseInfoFile))
                    {
                        Utility.DeleteFileWithRetry(fullPathOfReleaseInfoFile, true);
                    }

                    // currentAbVersion comes from the description file, not from the running
                    // assembly. An unparsable value sends control to the outer else branch, which
                    // returns false.
                    isvalidCurrentAbVersion = Version.TryParse(abVersion.Element(ns + "Version")?.Value.Trim(), out currentAbVersion);

                    if (Version.TryParse(abInfonode.Element(ns + "LatestReleaseVersion")?.Value.Trim(), out latestAbVersion) && isvalidCurrentAbVersion)
                    {
                        // Only this branch sets IsPackagesUpdateAvailable and LatestUpdateLink. A
                        // missing Link or UpdatesLink element yields an empty string rather than
                        // null.
                        if ((Version.TryParse(abInfonode.Element(ns + "SetUpVersion")?.Value.Trim(), out launchedAppVersion)) && currentAbVersion < latestAbVersion && currentAbVersion == launchedAppVersion)
                        {
                            //AB setup Launched Version is compatible for getting Latest updates
                            Log.Detailed.LogInformation("CheckForUpdate: Set up launched version is compatible for newer updates. Downloading only the updates for the launched set up.");
                            this.IsPackagesUpdateAvailable = true;
                            this.LatestProductVersionAvailable = latestAbVersion;
                            this.LatestProductLink = abInfonode.Element(ns + "Link") != null ? abInfonode.Element(ns + "Link").Value.Trim() : string.Empty;
                            this.LatestUpdateLink = abInfonode.Element(ns + "UpdatesLink") != null ? abInfonode.Element(ns + "UpdatesLink").Value.Trim() : string.Empty;
                            reLaunchtoOtherVersion = isInstallationMgrTool;
                        }
                        else if (currentAbVersion < latestAbVersion)
                        {
                            //If Installed version is lower than Latest released version,We inform user for downloading latest version
                            Log.Detailed.LogInformation("CheckForUpdate: Downloading newer setup as the launched set up is older than the latest released set up.");
                            this.LatestProductVersionAvailable = latestAbVersion;
                            this.LatestProductLink = abInfonode.Element(ns + "Link") != null ? abInfonode.Element(ns + "Link").Value.Trim() : string.Empty;
                            // LatestUpdateLink is left untouched here, so it keeps whatever an
                            // earlier call stored.
                            reLaunchtoOtherVersion = true;
                        }

                        else
                        {
                            //No Updates found
                            Log.Detailed.LogInformation("CheckForUpdate: No Updates available for existing set up.");
                            reLaunchtoOtherVersion = false;
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Error while trying to check for updated version , released and setup version info could not be extracted from  Releases.xml ");
                        reLaunchtoOtherVersion = false;
                    }
                }
                catch (NullReferenceException e)
                {
                    Log.Detailed.LogInformation("Error while trying to check for updated version: {0}", e.Message);
                    return false;
                }
            }
            else
            {
                Log.Detailed.LogInformation("Error while trying to check for updated version , downloading of Releases.xml failed");
                reLaunchtoOtherVersion = false;
            }
            return reLaunchtoOtherVersion;



        }

        /// <summary>
        /// Needs LatestUpdateLink from a prior CheckForUpdates. It downloads into a new randomly
        /// named temp folder and extracts there through VerifySign.ExtractFiles. Example: a link
        /// ending in Updates.exe gives pkgFullPath &lt;temp&gt;\&lt;random&gt;\Updates.exe and
        /// UpdatedDescScope &lt;temp&gt;\&lt;random&gt;\Updates.
        /// </summary>
        public bool CheckForPackageUpdates()
        {
            var packageFolderGuidNameInTemp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(packageFolderGuidNameInTemp);
            var packageNamewithExe = Path.GetFileName(LatestUpdateLink);
            var pkgFullPath = Path.Combine(packageFolderGuidNameInTemp, packageNamewithExe);
            var objDownloadManager = new DownloadManagerBase(); objDownloadManager.Download(new DoWorkEventArgs(""), LatestUpdateLink, packageFolderGuidNameInTemp);
            // Unlike the other downloads, SuccessAlreadyAvailable is not accepted here; the folder
            // is new on every call.
            if (objDownloadManager.FileDownloadStatus == DownloadStatus.Success)
            {
                var updatesSignedUnSignedResult = VerifySign.ExtractFiles(pkgFullPath, packageFolderGuidNameInTemp);
                // Only the missing-file and additional-file results are rejected; every other
                // VerifySignResult lets the method return true.
                if (updatesSignedUnSignedResult == VerifySignResult.FailMissingFile)
                {
                    Log.Detailed.LogInformation("The updates downloaded  is corrupt. Some files are missing.");
                    return false;
                }
                else if (updatesSignedUnSignedResult == VerifySignResult.FailAdditionalFile)
                {
                    Log.Detailed.LogInformation("The updates downloaded is corrupt. Some additional files have been found.");
                    return false;
                }
                var packageName = Path.GetFileNameWithoutExtension(pkgFullPath);
                UpdatedDescScope = Path.Combine(packageFolderGuidNameInTemp, packageName);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Downloads the setup at webLink into the fixed temp folder and starts it without waiting
        /// for it. It passes a relaunch switch and the current UI culture name, for example
        /// /t:relaunch,/l:en-US. Returns 0 once the process starts, and 1 on a failed download, a
        /// missing file or an exception.
        /// </summary>
        public int LaunchdifferentVersion(string webLink)
        {
            var objDownloadManager = new DownloadManagerBase();
            var tempFolderForSetupExec = Path.Combine(Path.GetTempPath(), tempExecFolderIfdiffVersionLaunched);
            if (!Directory.Exists(tempFolderForSetupExec))
            {
                Directory.CreateDirectory(tempFolderForSetupExec);
            }
            objDownloadManager.Download(new DoWorkEventArgs(""), webLink, tempFolderForSetupExec);

            if (objDownloadManager.FileDownloadStatus == DownloadStatus.Success || objDownloadManager.FileDownloadStatus == DownloadStatus.SuccessAlreadyAvailable)
            {
                try
                {
                    // The local file name is the text after the last slash: a/b/Setup.exe gives
                    // /Setup.exe, which trims to Setup.exe. A link with no slash makes
                    // Substring(-1) throw, and the catch reports that as a launch error.
                    if (File.Exists(Path.Combine(tempFolderForSetupExec, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }))))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Starting to launch dowloaded version"));

                        var startInfo = new ProcessStartInfo();
                        startInfo.FileName = Path.Combine(tempFolderForSetupExec, webLink.Substring(webLink.LastIndexOf('/')).Trim(new char[] { '/' }));
                        startInfo.UseShellExecute = false;
                        startInfo.Arguments = "/t:relaunch,/l:" + CultureInfo.CurrentUICulture.Name;
                        Process.Start(startInfo);
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    // IsLaunchError is not cleared anywhere in this class; the method still falls
                    // through to return 1.
                    IsLaunchError = true;
                    Log.Detailed.LogInformation("launch error : {0}", ex.Message);
                }

            }
            return 1;
        }
    }
}
