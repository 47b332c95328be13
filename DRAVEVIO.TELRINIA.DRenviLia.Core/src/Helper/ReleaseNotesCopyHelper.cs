/*
 * Keeps a local folder of option descriptions in step with release notes published on a server.
 * CopyReleaseNotes drives the flow: it downloads a release XML file into a temp installer folder,
 * parses out the entry matching the running product version, and reads the locally stored release
 * notes version. If the server entry gives a version and a URL, and that version is newer than the
 * local one or no local version can be read, it downloads the package into a random temp folder,
 * extracts it and copies its OptionDescriptions subfolder over the target. The private fields
 * carry results from each step to the next, so the steps must run in this order.
 */
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.Helper
{
    public class ReleaseNotesCopyHelper
    {
        /// <summary>
        /// Set from the release XML and compared against the locally stored version to decide
        /// whether a copy is needed.
        /// </summary>
        private System.Version _releaseNotesVersion;
        private string _releaseNotesPackageUrl = string.Empty;
        /// <summary>
        /// Set only after a package downloads and extracts without a failure result; it names the
        /// folder, named after the package file, inside the random temp folder.
        /// </summary>
        private string _releaseNotesExtractedPath = string.Empty;
        /// <summary>
        /// Assigned at the start of CopyReleaseNotes and read by GetReleaseNotesCurrentVersion, so
        /// it must be set before that call.
        /// </summary>
        private string _optionDesFolderPath = string.Empty;

        //This method is responsible for copying release notes from the server
        //It will take XMLURL and Install directory as parameter
        public void CopyReleaseNotes(string releaseFileUrl, string optionDesFolderPath)
        {
            // Both arguments are required; if either is null or empty, nothing is downloaded and a
            // message is logged.
            if (!string.IsNullOrEmpty(releaseFileUrl) && !string.IsNullOrEmpty(optionDesFolderPath))
            {
                _optionDesFolderPath = optionDesFolderPath;
                //downlooad Releases.xml file from the URL
                string filePath = DownloadReleaseXMLFile(releaseFileUrl);
                if (!string.IsNullOrEmpty(filePath))
                {
                    ParseReleaseXMLFile(filePath);
                    // Null when the local version file is missing or unreadable, or its text is
                    // not a version, which lets the update go ahead.
                    var releaseCurrentVersion = GetReleaseNotesCurrentVersion();

                    if ((_releaseNotesVersion != null) && !string.IsNullOrEmpty(_releaseNotesPackageUrl))
                    {
                        // Stop when the local copy is the same or newer: local 2.1 against server
                        // 2.0 returns here, while local 2.0 against server 2.1, or no local
                        // version, goes on to the download.
                        if ((releaseCurrentVersion != null) && (releaseCurrentVersion >= _releaseNotesVersion))
                            return;

                        if (CheckPackageDownload())
                        {
                            // The copy and the removal of the extracted folder both happen only if
                            // the package holds an OptionDescriptions subfolder.
                            if (Directory.Exists(Path.Combine(_releaseNotesExtractedPath, "OptionDescriptions")))
                            {
                                Utility.CopyDirectoryWithRetry(Path.Combine(_releaseNotesExtractedPath, "OptionDescriptions"),
                                    _optionDesFolderPath, true);
                                //cleaning up the downloaded and extracted files
                                Utility.DeleteDirectoryAndFilesWithRetry(new DirectoryInfo(_releaseNotesExtractedPath));
                            }
                        }
                    }
                    else
                        Log.Detailed.LogInformation("Version information missing or ReleaseNotesVersion.txt file is corrupt");
                }
            }
            else
                Log.Detailed.LogInformation("Release information file path in server is empty");
        }


        //function to download Releases.XML file from the URL and storing in local disk
        private string DownloadReleaseXMLFile(string releaseFilePath)
        {
            if (string.IsNullOrEmpty(releaseFilePath))
                return string.Empty;
            using (DownloadManagerBase downloadManager = new DownloadManagerBase())
            {
                // Folder under the system temp path, named by the InstallerFolder app setting and
                // adjusted with the major version by the utility; it is created if missing.
                string installerFolder = Utility.GetFilePathWithMajorVersion(Path.Combine(System.IO.Path.GetTempPath(),
                        Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder)));
                if (!Directory.Exists(installerFolder))
                    Directory.CreateDirectory(installerFolder);

                // Expected location of the downloaded file: the last segment of the URL inside the
                // installer folder.
                string destFilePath = Path.Combine(installerFolder,Path.GetFileName(releaseFilePath));
                downloadManager.Download(new DoWorkEventArgs(""), releaseFilePath, installerFolder,null);
                // Skipped is accepted as well as Successful, and the expected path is returned in
                // both cases; any other status gives an empty string.
                if (downloadManager.FileDownloadStatus == DownloadStatus.Successful || downloadManager.FileDownloadStatus == DownloadStatus.Skipped)
                    return destFilePath;
                else
                    Log.Detailed.LogInformation("Error while trying to download Releases.xml failed");
            }
            return string.Empty;
        }


        //function to parse Releases.xml file to get the DAB release notes package URl
        //and RelaseVersion fof DAB
        private void ParseReleaseXMLFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            Version _version = null;
            try
            {
                XElement _xdoc;
                // DTDs are rejected and no external resources are resolved while the file is read.
                using (XmlReader reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    _xdoc = XElement.Load(reader);
                XElement automationBuilderVersionNode = null;

                if (_xdoc != null)
                {
                    // Takes the first AutomationBuilder_Version child whose Version text contains
                    // the running product version as a substring; for example, 2.1 matches 2.1.3.
                    // A child without a Version element throws, and the catch below logs it.
                    automationBuilderVersionNode = _xdoc.Elements(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET +
                          "AutomationBuilder_Version").Where(nodeAutomationBuilderVersion =>
                                      (nodeAutomationBuilderVersion.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET +
                                      "Version").Value.Contains(Utility.GetAppProductVersion()))).FirstOrDefault();
                }

                // With no matching entry, the downloaded file is removed and the version and URL
                // fields keep their earlier values.
                if (automationBuilderVersionNode == null)
                {
                    Log.Detailed.LogInformation("AutomationBuilder_Version element could not be found in current release info file");
                    if (System.IO.File.Exists(filePath))
                        Utility.DeleteFileWithRetry(filePath);
                    return;
                }

                // delete the file after extraction
                if (System.IO.File.Exists(filePath))
                    Utility.DeleteFileWithRetry(filePath);

                XElement releaseNotesVersion = automationBuilderVersionNode.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET +
                                              "AB_ReleaseNotes_Version");

                XElement releaseNotesUrl = automationBuilderVersionNode.Element(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET +
                                             "AB_ReleaseNotes_URL");
                // TryParse returns false for a missing element or malformed text, which leaves the
                // version field unchanged.
                if (Version.TryParse(releaseNotesVersion?.Value.Trim(), out _version))
                    _releaseNotesVersion = _version;
                if (releaseNotesUrl != null)
                    _releaseNotesPackageUrl = releaseNotesUrl.Value.Trim();

            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Exception thrown during loading/parsing of Releases.xml file");
            }
        }


        //function to read the release note present "ReleaseNotesVersion.txt" file in the
        //optiondesc folder of installation directory (local machine)
        private Version GetReleaseNotesCurrentVersion()
        {
            Version _version = null;
            try
            {
                // The version file name comes from the ReleaseNotesVersionFile app setting and is
                // looked up inside the option descriptions folder.
                string versionFilePath = Path.Combine(_optionDesFolderPath, Utility.GetValueFromAppSettings("ReleaseNotesVersionFile"));
                if (File.Exists(versionFilePath))
                {
                    string versionVal = File.ReadAllText(versionFilePath).Trim();
                    if (Version.TryParse(versionVal, out _version))
                    {
                        return _version;
                    }
                }
                else
                    Log.Detailed.LogInformation("ReleaseNotesVersionFile.xml file is not available in optiondesc folder");
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error in reading version from ReleaseNotesVersion.txt file");
            }
            return _version;
        }


        // Function to download the package zip file of release notes from URL,
        //then extract and verify its content
        private bool CheckPackageDownload()
        {
            // A fresh random folder under the temp path on each call keeps each package download
            // apart from earlier ones.
            string randomDirName = Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(randomDirName);
            string fileName = Path.GetFileName(_releaseNotesPackageUrl);
            string packagePath = Path.Combine(randomDirName, fileName);
            using (DownloadManagerBase downloadManager = new DownloadManagerBase())
            {
                downloadManager.Download(new DoWorkEventArgs(""), _releaseNotesPackageUrl, randomDirName,null);
                if (downloadManager.FileDownloadStatus == DownloadStatus.Successful)
                {
                    // Unpacks the package into the same folder; only the two results checked below
                    // count as failures, and any other result is treated as success.
                    VerifySignResult result = VerifySign.ExtractFiles(packagePath, randomDirName);

                    if (result == VerifySignResult.WrongNumberofFiles)
                    {
                        Log.Detailed.LogInformation("The package downloaded  is corrupt. Some files are missing.");
                        return false;
                    }
                    else if (result == VerifySignResult.AdditionalFilesPresentOrPackageNotCorrupt)
                    {
                        Log.Detailed.LogInformation("The package downloaded is corrupt. Some additional files have been found.");
                        return false;
                    }
                    //got succcessful download and extraction
                    _releaseNotesExtractedPath = Path.Combine(randomDirName, Path.GetFileNameWithoutExtension(packagePath));
                    return true;
                }
                
            }
            // Reached when the download status is anything other than Successful.
            return false;
        }

    }
}
