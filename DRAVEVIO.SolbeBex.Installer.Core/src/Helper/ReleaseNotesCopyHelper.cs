using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Core.Helper
{
    /// <summary>
    /// Compares the release notes version listed on the server for the running product version with
    /// the one recorded in the option descriptions folder, and only downloads, verifies and copies
    /// the package when the server's is newer.
    /// </summary>
    public class ReleaseNotesCopyHelper
    {
        /// <summary>
        /// These fields are written as side effects by the private steps, so the steps must run in
        /// the order CopyReleaseNotes calls them.
        /// </summary>
        string _releaseNotesPackageUrl = String.Empty;
        /// <summary>
        /// Full path of extracted release notes package
        /// </summary>
        string _releaseNotesExtractedPath = String.Empty;
        string _optionDesFolderPath = String.Empty;
        Version _releaseNotesVersion;

        /// <summary>
        /// This is public api to copy release notes to optiondes folder
        /// </summary>
        /// <param name="releaseFileUrl"></param>
        /// <param name="optionDesFolderPath"></param>
        public void CopyReleaseNotes(string releaseFileUrl, string optionDesFolderPath)
        {
            //Check whether URL path for Relesae notes download is not empty
            if (!string.IsNullOrEmpty(releaseFileUrl) && !string.IsNullOrEmpty(optionDesFolderPath))
            {
                _optionDesFolderPath = optionDesFolderPath;
                //Downlaod the Releases.xml file
                string downloadedFilePath = DownloadReleaseXMLFile(releaseFileUrl);
                if (!string.IsNullOrEmpty(downloadedFilePath))
                {
                    //Load the appropriate Elements in Releases.xml file
                    ParseReleaseXMLFile(downloadedFilePath);
                    // Reads the local version before the server values are checked; a missing or
                    // unparsable local file yields null, which counts as older so the package is
                    // fetched.
                    Version currentVersion = GetReleaseNotesCurrentVersion();
                    //Check whether version information is present and release notes package url is not empty
                    if ((null != _releaseNotesVersion) && (!String.IsNullOrEmpty(_releaseNotesPackageUrl)))
                    {
                        //Check whether by any reason ReleaseNotesVersion.xml file is available and compare with version in releases.xml file
                        //If present version is matching do not download Release notes and skip rest of the steps.
                        if (null != currentVersion && currentVersion >= _releaseNotesVersion)
                        {
                            // Equal versions also return here, so re-running with unchanged server
                            // data copies nothing.
                            return;
                        }
                        // False covers any download status other than DownloadCompleted and a failed
                        // signature check, and in that case nothing is copied.
                        var returnValue = CheckPackageDownload();
                        if (true == returnValue)
                        {
                            //Check whether Option Descriptions folder is avaialable in extracted release notes package
                            if (Directory.Exists(Path.Combine(_releaseNotesExtractedPath,
                                                              "OptionDescriptions")))
                            {
                                //copy downloaded release notes to optiondesc folder
                                Utility.CopyDirectoryWithRetry(Path.Combine(_releaseNotesExtractedPath, "OptionDescriptions"), _optionDesFolderPath, true);
                                // The temporary folder is only removed after a successful copy; on
                                // the other paths the downloaded files stay in the temp directory.
                                Utility.DeleteDirectoryAndFilesWithRetry(new DirectoryInfo(_releaseNotesExtractedPath), false);
                            }
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Version information missing or ReleaseNotesVersion.txt file is corrupt");
                    }
                }
            }
            else
            {
                Log.Detailed.LogInformation("Release information file path in server is empty");
            }
        }

        /// <summary>
        /// Do this to avoid version checker session creation
        /// </summary>
        /// <param name="releaseFilePath"></param>
        /// <returns></returns>
        private string DownloadReleaseXMLFile(string releaseFilePath)
        {
            // Guarded here too because this method must return an empty path, never throw, when
            // there is nothing to download.
            if (string.IsNullOrEmpty(releaseFilePath))
            {
                return string.Empty;
            }
            using (var downloadManager = new DownloadManagerBase())
            {
                //Create temporary installer folder to download the Releases.xml file
                string installerFolderPath = Utility.GetFilePathWithMajorVersion(Path.Combine((Path.GetTempPath()),
                                                              Utility.GetValueFromAppSettings(
                                                                  Constants.ConfigKey_InstallerFolder)));
                if (!Directory.Exists(installerFolderPath))
                    Directory.CreateDirectory(installerFolderPath);
                // The local path is derived from the last segment of the URL, e.g. a URL ending in
                // "/Releases.xml" gives "<installer temp>/Releases.xml".
                string filePath = Path.Combine(installerFolderPath, Path.GetFileName(releaseFilePath));
                if (File.Exists(filePath))
                    Utility.DeleteFileWithRetry(filePath, false);

                downloadManager.Download(new DoWorkEventArgs(("")), releaseFilePath, installerFolderPath, null);
                // A copy left from an earlier run is removed before the download; AlreadyDownloaded
                // is still accepted.
                if (downloadManager.FileDownloadStatus == DownloadStatus.DownloadCompleted ||
                    downloadManager.FileDownloadStatus == DownloadStatus.AlreadyDownloaded)
                {
                    return filePath;
                }
                else
                {
                    Log.Detailed.LogInformation("Error while trying to download Releases.xml failed");
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// This updated Releases.xml file to get version
        /// </summary>
        /// <param name="filePath"></param>
        private void ParseReleaseXMLFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            Version version = null;

            try
            {
                //Load Releases.xml file
                XElement releaseData = XElement.Load(filePath);

                XElement majorVersionElement = null;
                if (releaseData != null)
                {
                    // Takes the first entry whose Version text contains the running product
                    // version; a substring match, so several entries could match and only the
                    // first wins.
                    majorVersionElement =
                        (
                            from nodeAutomationBuilderVersion in releaseData.Elements(
                                Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AutomationBuilder_Version")
                            where
                                nodeAutomationBuilderVersion.Element(
                                    Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "Version").Value.Contains(
                                        Utility.GetAppProductVersion(true))
                            select nodeAutomationBuilderVersion).FirstOrDefault();
                }
                // No matching entry deletes the Releases.xml file and leaves the fields at their
                // previous values.
                if (majorVersionElement == null)
                {
                    Log.Detailed.LogInformation(
                        "AutomationBuilder_Version element could not be found in current release info file");
                    if (File.Exists(filePath))
                        Utility.DeleteFileWithRetry(filePath, true);
                    return;
                }
                // Delete the Releases.xml file after parsing
                if (File.Exists(filePath))
                    Utility.DeleteFileWithRetry(filePath, true);
                //Release notes version information element
                XElement releaseNotesVersionElement = majorVersionElement.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AB_ReleaseNotes_Version");
                //Release notes URL element
                XElement releaseNotesPackagePath = majorVersionElement.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AB_ReleaseNotes_URL");
                // An absent or unparsable version element leaves _releaseNotesVersion null, which
                // makes the caller skip the download.
                if (Version.TryParse(releaseNotesVersionElement != null ? releaseNotesVersionElement.Value.Trim() : null, out version))
                {
                    _releaseNotesVersion = version;
                }
                //Retrieve release notes URL
                if (null != releaseNotesPackagePath)
                {
                    _releaseNotesPackageUrl = releaseNotesPackagePath.Value.Trim();
                }
            }
            catch (Exception e)
            {
                // Any load or parse error is only logged, so the caller sees the same result as a
                // missing entry.
                Log.Detailed.LogError(e, "Exception thrown during loading/parsing of Releases.xml file");
            }
        }



        /// <summary>
        /// This method parsed the ReleaseNotesVersion.txtfile to get the version of the currently available release notes
        /// </summary>
        /// <returns></returns>
        private Version GetReleaseNotesCurrentVersion()
        {
            Version version = null;
            try
            {// Get the version from ReleaseNotesVersion.txt file if it exists
                string filePath = Path.Combine(_optionDesFolderPath,
                                               Utility.GetValueFromAppSettings(
                                                   "ReleaseNotesVersionFile"));
                if (File.Exists(filePath))
                {
                    if (Version.TryParse(File.ReadAllText(filePath).Trim(), out version))
                        return version;
                }
                else
                {
                    Log.Detailed.LogInformation("ReleaseNotesVersionFile.xml file is not available in optiondesc folder");
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error in reading version from ReleaseNotesVersion.txt file");
            }
            return version;
        }

        private bool CheckPackageDownload()
        {
            // A random folder per call keeps separate downloads from colliding with each other or
            // with earlier leftovers.
            string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempPath);
            string packageName = Path.GetFileName(_releaseNotesPackageUrl);
            string packagePath = Path.Combine(tempPath, packageName);
            using (var downloadManager = new DownloadManagerBase())
            {

                downloadManager.Download(new DoWorkEventArgs(("")), _releaseNotesPackageUrl, tempPath, null);
                if (downloadManager.FileDownloadStatus == DownloadStatus.DownloadCompleted)
                {
                    // Verification extracts into the same temp folder; only the missing-file and
                    // additional-file results are treated as failure.
                    VerifySignResult result = VerifySign.ExtractFiles(packagePath, tempPath);
                    if (result == VerifySignResult.FILESMISSING)
                    {
                        Log.Detailed.LogInformation(
                            "The package downloaded  is corrupt. Some files are missing.");
                        return false;
                    }
                    else if (result == VerifySignResult.ADDITIONALFILE)
                    {
                        Log.Detailed.LogInformation(
                            "The package downloaded is corrupt. Some additional files have been found.");
                        return false;
                    }
                    // The package is assumed to extract into a folder named after the file without
                    // extension, e.g. "Notes.zip" gives "<temp>/Notes".
                    _releaseNotesExtractedPath = Path.Combine(tempPath, Path.GetFileNameWithoutExtension(packagePath));
                    return true;
                }
            }
            return false;
        }
    }
}
