/*
 * Unpacks a downloaded package into a given folder. The component is looked up in
 * PackageDescriptionXmlCache by ID and version, the package file is expected in InstallerDataMgr's
 * downloads folder under the file name from the component's download link, and
 * VerifySign.ExtractFiles does the unpacking. Every failure path sets
 * InstallerDataMgr.Instance.InstallationStatus to ExtractionFailed before returning, so the
 * failure shows in shared state as well as in the return code.
 */
using System;
using System.IO;

using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model
{
    /// <summary>
    /// Extracts a downloaded package; returns 0 when it succeeds, and -1 when the file is missing,
    /// the package is corrupt or an exception is thrown.
    /// </summary>
    public class ExtractPackageModel
    {
        /// <summary>
        /// Forwards the node's ID, Name, Version and IsExactMatch to the main overload.
        /// </summary>
        public int ExtractPackage(IXmlTreeModelNode compXmlNode, string destinationDirectory)
        {
            return this.ExtractPackage(compXmlNode.ID, compXmlNode.Name, compXmlNode.Version,
                compXmlNode.IsExactMatch, destinationDirectory);
        }

        /// <summary>
        /// The name parameter appears only in log messages; the file is located solely through the
        /// component's download link.
        /// </summary>
        public int ExtractPackage(Guid id, string name, string version, bool isExactMatch, string destinationDirectory)
        {
            // NOTE: Verification is not required any more here but extraction is mandatory.
            string destinationdir = destinationDirectory;
            string downloadedFilePath = string.Empty;

            // Tries the component document first and falls back to the list of all distributed
            // components; either lookup may return null.
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(id, version, isExactMatch);
            if (component == null)
            {
                component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(id, version, isExactMatch);
            }

            // With no component, the file name is empty, so downloadedFilePath becomes the
            // downloads folder itself. File.Exists returns false for a directory, so this ends in
            // the missing-package branch and returns -1.
            string extractingComponent = component != null ? Path.GetFileName(component.DownloadComponentLink) : string.Empty;

            try
            {
                downloadedFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, extractingComponent);
                // A missing package marks the extraction as failed, as extraction is mandatory.
                if (!File.Exists(downloadedFilePath))
                {
                    WriteToLogAsExtractionTask(string.Format("Package {0} does not exist at location {1}.",
                        name, InstallerDataMgr.Instance.PackagesDownloadsFolderPath));
                    InstallerDataMgr.Instance.InstallationStatus = InstallStatus.ExtractionFailed;
                    return -1;
                }
                else
                {
                    WriteToLogAsExtractionTask(string.Format("Initialize Extracting of the package at {0} to the destination {1}", downloadedFilePath, destinationdir));
                    WriteToLogAsExtractionTask("Started extracting packages " + name);

                    // The missing-file and extra-file results are logged and mark the extraction
                    // as failed.
                    DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult extractFilesResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.ExtractFiles(downloadedFilePath, destinationdir);
                    // Only ErrorFileMissing and ErrorOverfileExists are checked here; any other
                    // result from ExtractFiles falls through to return 0.
                    if (extractFilesResult == DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult.ErrorFileMissing)
                    {
                        WriteToLogAsExtractionTask("Package is corrupt. Some files are missing.");
                        InstallerDataMgr.Instance.InstallationStatus = InstallStatus.ExtractionFailed;
                        return -1;
                    }
                    else if (extractFilesResult == DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult.ErrorOverfileExists)
                    {
                        WriteToLogAsExtractionTask("Package is corrupt. Some additional files have been found.");
                        InstallerDataMgr.Instance.InstallationStatus = InstallStatus.ExtractionFailed;
                        return -1;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "Extraction of the package at {0} to the destination {1} is failed. " + exception.Message, downloadedFilePath, destinationdir);
                // The user-facing message is built from a localized resource and the package file
                // name without its extension.
                Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, Install.Pages.Properties.Resources.Error_ExtractPackages, Path.GetFileNameWithoutExtension(extractingComponent)), exception, true);

                // An exception marks the installation as failed at extraction.
                InstallerDataMgr.Instance.InstallationStatus = InstallStatus.ExtractionFailed;

                //Package extraction is failed.
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// WriteToLogAsExtractionTask
        /// </summary>
        /// <param name="logMessage">logMessage</param>
        public void WriteToLogAsExtractionTask(string logMessage)
        {
            Log.Detailed.LogInformation("Extraction Task: {0}", logMessage);
        }
    }
}
