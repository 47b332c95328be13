/*
 * Refreshes a local option-descriptions folder from a remote release-notes package.
 * CopyReleaseNotes drives the flow: it downloads a release-info XML to a temp folder, parses the
 * entry for the running product version into the private fields, and compares the published
 * release-notes version with the version stored in a file inside the destination folder. The
 * package is downloaded and extracted only when the published version is newer or no local version
 * can be read. Its OptionDescriptions subfolder is then copied over the destination. The private
 * fields carry state from one step to the next, so the helpers depend on being called in this
 * order.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using DRAVEVIO.TELRINIA.DownloadManager;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.Helper
{
    public class ReleaseNotesCopyHelper
    {
        /// <summary>
        /// Stays null unless ParseReleaseXMLFile parses a version, and a null value makes
        /// CopyReleaseNotes skip the update.
        /// </summary>
        private Version _releaseNotesVersion;

        /// <summary>
        /// Both arguments must be non-empty, otherwise the method only logs. Problems along the way
        /// are logged rather than returned.
        /// </summary>
        public void CopyReleaseNotes(string releaseFileUrl, string optionDesFolderPath)
        {
            if (!string.IsNullOrEmpty(releaseFileUrl) && !string.IsNullOrEmpty(optionDesFolderPath))
            {
                // Must be set before GetReleaseNotesCurrentVersion, which reads the version file
                // from this folder.
                _optionDesFolderPath = optionDesFolderPath;
                string filePath = DownloadReleaseXMLFile(releaseFileUrl);
                if (!string.IsNullOrEmpty(filePath))
                {
                    ParseReleaseXMLFile(filePath);
                    // Null when the local version file is missing or unreadable, which counts as
                    // outdated and leads to a download.
                    Version currentVersion = GetReleaseNotesCurrentVersion();

                    if (_releaseNotesVersion != null && !string.IsNullOrEmpty(_releaseNotesPackageUrl))
                    {
                        if (currentVersion != null && currentVersion >= _releaseNotesVersion)
                        {
                            return;
                        }
                        else
                        {
                            bool isDownloaded = CheckPackageDownload();
                            // If the extracted package has no OptionDescriptions folder, nothing
                            // is copied and the extracted files stay in temp.
                            if (isDownloaded && System.IO.Directory.Exists(System.IO.Path.Combine(_releaseNotesExtractedPath, "OptionDescriptions")))
                            {
                                Utility.CopyDirectoryWithRetry(System.IO.Path.Combine(_releaseNotesExtractedPath, "OptionDescriptions"), _optionDesFolderPath, true);
                                // The extracted folder is removed only after the copy has run.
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
        /// Returns the local path of the downloaded file, or an empty string, which makes
        /// CopyReleaseNotes stop.
        /// </summary>
        private string DownloadReleaseXMLFile(string releaseFilePath)
        {
            if (string.IsNullOrEmpty(releaseFilePath))
            {
                return string.Empty;
            }
            using (DownloadManagerBase downloadManager = new DownloadManagerBase())
            {
                // The target is the system temp path joined with the installer folder name from
                // app settings.
                var tempLocation = Path.Combine(Path.GetTempPath(), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder));
                if (!Directory.Exists(tempLocation))
                {
                    Directory.CreateDirectory(tempLocation);
                }
                // The local name is the URL's last segment, so ".../Releases.xml" is saved as
                // Releases.xml in that folder.
                var tempReleaseFilePath = Path.Combine(tempLocation, Path.GetFileName(releaseFilePath));
                if (File.Exists(tempReleaseFilePath))
                {
                    Utility.DeleteFileWithRetry(tempReleaseFilePath);
                }
                DoWorkEventArgs doWorkEventArgs = new DoWorkEventArgs("");
                downloadManager.Download(doWorkEventArgs, releaseFilePath, tempLocation);
                // A copy left from an earlier run is removed before the download; FileAlreadyExists
                // is still treated as success.
                if (downloadManager.FileDownloadStatus == DownloadStatus.Success || downloadManager.FileDownloadStatus == DownloadStatus.FileAlreadyExists)
                {
                    return tempReleaseFilePath;
                }
                else
                {
                    Log.Detailed.LogInformation("Error while trying to download Releases.xml failed");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only fills the fields. Nothing is returned, and a failed parse leaves the fields as they
        /// were.
        /// </summary>
        private void ParseReleaseXMLFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            Version releaseNotesVersion = null;
            try
            {
                var document = XElement.Load(filePath);
                XElement renviLiaInstructions = null;
                if (document != null)
                {
                    renviLiaInstructions = document.Elements(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AutomationBuilder_Version").Where(nodeAutomationBuilderVersion => nodeAutomationBuilderVersion.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "Version").Value.Contains(Utility.GetAppProductVersion())).FirstOrDefault();
                }
                if (renviLiaInstructions == null)
                {
                    Log.Detailed.LogInformation("AutomationBuilder_Version element could not be found in current release info file");
                    return;
                }
                // The XML is deleted only once a matching entry exists. Otherwise it stays until
                // the next download clears it.
                if (File.Exists(filePath))
                {
                    Utility.DeleteFileWithRetry(filePath);
                }
                var releaseNotesVersionElement = renviLiaInstructions.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AB_ReleaseNotes_Version");
                var releaseNotesUrlElement = renviLiaInstructions.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "AB_ReleaseNotes_URL");
                // A missing element gives TryParse a null string, which fails and leaves
                // _releaseNotesVersion unchanged.
                if (Version.TryParse(releaseNotesVersionElement?.Value.Trim(), out releaseNotesVersion))
                {
                    _releaseNotesVersion = releaseNotesVersion;
                }
                if (releaseNotesUrlElement != null)
                {
                    _releaseNotesPackageUrl = releaseNotesUrlElement.Value.Trim();
                }
            }
            catch (System.Exception ex)
            {
                // Load and parse errors are swallowed, so CopyReleaseNotes goes on with whatever
                // fields are already set.
                Log.Detailed.LogError(ex, "Exception thrown during loading/parsing of Releases.xml file.");
            }
        }
        /// <summary>
        /// Stays empty until the XML yields a URL, and an empty value blocks the update in
        /// CopyReleaseNotes.
        /// </summary>
        private string _releaseNotesPackageUrl = string.Empty;
        /// <summary>
        /// Set only by CheckPackageDownload after a successful extraction.
        /// </summary>
        private string _releaseNotesExtractedPath = string.Empty;
        private string _optionDesFolderPath = string.Empty;
        /// <summary>
        /// Returns null when the file named by the "ReleaseNotesVersionFile" setting is missing,
        /// its text does not parse, or reading throws.
        /// </summary>
        private Version GetReleaseNotesCurrentVersion()
        {
            Version currentVersion = null;

            try
            {
                var releaseNotesVersionFile = Path.Combine(_optionDesFolderPath, Utility.GetValueFromAppSettings("ReleaseNotesVersionFile"));
                if (File.Exists(releaseNotesVersionFile))
                {
                    var releaseNotesVersionString = File.ReadAllText(releaseNotesVersionFile);

                    // Trim lets content such as "3.4.1\r\n" parse.
                    if (Version.TryParse(releaseNotesVersionString.Trim(), out currentVersion))
                    {
                        return currentVersion;
                    }

                }
                else
                {
                    Log.Detailed.LogInformation("ReleaseNotesVersionFile.xml file is not available in optiondesc folder");
                }
            }
            catch (System.Exception ex)
            {
                Log.Detailed.LogError(ex, "Error in reading version from ReleaseNotesVersion.txt file.");
            }

            return currentVersion;
        }
        /// <summary>
        /// Downloads into a fresh random temp folder, so runs never share files. Returns true only
        /// after a successful download and an Extracted result.
        /// </summary>
        private bool CheckPackageDownload()
        {
            var tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempFolder);

            // The downloaded package is expected under the URL's last segment, for example
            // Notes.zip.
            var filename = Path.GetFileName(_releaseNotesPackageUrl);
            var tempPackageName = Path.Combine(tempFolder, filename);
            using (DownloadManagerBase downloadManager = new DownloadManagerBase())
            {
                DoWorkEventArgs doWorkEventArgs = new DoWorkEventArgs("");

                downloadManager.Download(doWorkEventArgs, _releaseNotesPackageUrl, tempFolder);
                // Unlike the XML download, FileAlreadyExists is not accepted here.
                if (downloadManager.FileDownloadStatus == DownloadStatus.Success)
                {
                    var result = VerifySign.ExtractFiles(tempPackageName, tempFolder);
                    // Every result other than Extracted counts as a failure; only Extracted
                    // reaches the extracted path.
                    if (VerifySignResult.Extracted != result && VerifySignResult.CorruptFileDownloaded != result)
                    {
                        Log.Detailed.LogInformation("The package downloaded  is corrupt. Some files are missing.");
                        return false;
                    }
                    else if (VerifySignResult.CorruptFileDownloaded == result)
                    {
                        Log.Detailed.LogInformation("The package downloaded is corrupt. Some additional files have been found.");
                        return false;
                    }

                    // Extraction is expected to yield a folder named after the package without its
                    // extension, for example tempFolder\Notes for Notes.zip.
                    _releaseNotesExtractedPath = System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileNameWithoutExtension(tempPackageName));
                    return true;
                }
            }
            return false;
        }
    }
}
