/*
 * Shows a spinner beside a message label while offline setup data is prepared, and holds the work
 * steps that run meanwhile. CreateOfflineInstallation saves the download page's tree model as XML
 * in the startup folder. It then copies the whole parent of that folder into the offline
 * destination held by InstallerDataMgr: subdirectories first, recursively, then top-level files.
 * VerifyPackage first checks the running executable's certificate and then the package signature
 * in two passes, returning 0, 1 or -1. ExtractPackage unpacks a package into a fresh temp folder
 * and publishes that folder's path on InstallerDataMgr.Instance for later steps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Core;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    /// <summary>
    /// Form showing a busy indicator and a message while offline setup data is copied.
    /// </summary>
    public partial class CopyOfflineDataForm : Form
    {
        public CopyOfflineDataForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the label that sits in column 2 next to the spinner; as with any WinForms control,
        /// call it on the thread that owns the form.
        /// </summary>
        public void SetMessageText(string msgTxt)
        {
            lblInitializing.Text = msgTxt;
        }

        /// <summary>
        /// Creates a offline installation package
        /// </summary>
        public void CreateOfflineInstallation(AbstractPageModel finishPageAbstractModel)
        {
            // Read before the try block, so the Require below can report a missing folder, and the
            // catch handles that failure like any other. The catch shows a message box and logs,
            // then the method returns normally.
            string offlineDestinationFolderPath = InstallerDataMgr.Instance.PackagesDownloadsOfflineFolderPath;
            try
            {
                Log.Detailed.Require(Directory.Exists(offlineDestinationFolderPath), Resources.Error_Msg_PkgScope);
                // Walks back through earlier page models to the download page; the as cast yields
                // null for any other type, and the next use would then throw into the catch below.
                AbstractPageModel downLoadExtPage = finishPageAbstractModel.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                DownloadIntegrityExtractModel downloadPageModel = downLoadExtPage as DownloadIntegrityExtractModel;

                //Create offline data file
                string startupPath = Application.StartupPath;
                // The XML lands inside the startup folder, which is itself one of the
                // subdirectories copied below, so the file travels with it; e.g. startup
                // C:\Setup\Bin gives C:\Setup\Bin\OfflineInstallationData.xml, and Bin is copied
                // to destination\Bin.
                string offlineDataFilePath = Path.Combine(startupPath, @"OfflineInstallationData.xml");
                // The returned tree replaces the model's own tree before saving, so later users of
                // this page model see the renamed tree too, not just the saved file.
                downloadPageModel.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(downloadPageModel.XmlTvModel, true);
                downloadPageModel.XmlTvModel.SaveAsXml(offlineDataFilePath);

                // Copy all files
                string productResourcesCompletePath = Path.GetDirectoryName(startupPath);
                // The source root is the parent of the startup folder, e.g. C:\Setup for
                // C:\Setup\Bin.
                DirectoryInfo productResourcesInfo = new DirectoryInfo(productResourcesCompletePath);
                // Top-level files are listed here but copied only after every subdirectory has
                // been copied.
                FileInfo[] productResourcesFiles = productResourcesInfo.GetFiles();
                foreach (DirectoryInfo dir in productResourcesInfo.GetDirectories())
                {
                    string tempDestPath = Path.Combine(offlineDestinationFolderPath, dir.Name);
                    // Copies each subdirectory recursively to destination\<name>, copying every
                    // file whether or not it already exists there.
                    CopyDirectories(dir.FullName, tempDestPath, true);
                }
                Log.Detailed.LogInformation("Initializing copy of Set Up files to the destination at .{0}", offlineDestinationFolderPath);
                foreach (FileInfo file in productResourcesFiles)
                {
                    // Unlike the directory copy, CopyFiles skips any file already present at the
                    // destination.
                    CopyFiles(file.FullName, offlineDestinationFolderPath);
                }
                Log.Detailed.LogInformation("Offline Setup copied succesfully to the destination at .{0}", offlineDestinationFolderPath);

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ErrorCopyingPackages + ex.Message);
                Log.Detailed.LogInformation("Error while copying files.{0}", ex.Message);
            }
        }

        /// <summary>
        /// Verifies Package file
        /// </summary>
        /// <param name="packageFilePath">Where to look for package file</param>
        public int VerifyPackage(string packageFilePath)
        {
            Log.Detailed.Require(File.Exists(packageFilePath), Resources.Error_Msg_PkgNotExist);
            string packageDirectory = Path.GetDirectoryName(packageFilePath);
            string packageName = Path.GetFileName(packageFilePath);
            bool isPackageCorrupt = false;

            try
            {
                // First gate: the running executable must carry one of the two accepted
                // certificates; any other value, or any exception, returns -1 before the package
                // is looked at.
                var certificate = VerifySign.VerifyApplicationCertificate();
                Log.Detailed.LogInformation("Verifying version check xml for signature. The executing application certificate is {0}", Enum.GetName(typeof(VerifySignCertificate), certificate));
                if (certificate != VerifySignCertificate.DRAVEVIO && certificate != VerifySignCertificate.MileDex)
                {
                    Log.Detailed.LogInformation("{0} is not signed.", Application.ExecutablePath);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("{0} is not signed.", Application.ExecutablePath);
                Log.Detailed.LogInformation(ex.StackTrace);
                return -1;
            }

            VerifySignResult verifySignResult = VerifySignResult.UnknownError;
            try
            {
                // First pass, with false; any exception here also returns -1.
                verifySignResult = VerifySign.VerifySignature(packageFilePath, false);
            }
            catch
            {
                return -1;
            }

            // Return codes: 0 when the first pass succeeds, 1 when only the second pass (with
            // true) succeeds, and -1 in every other case.
            if (verifySignResult == VerifySignResult.SignedAndCorrect)
            {
                isPackageCorrupt = true;
                return 0;
            }
            else
            {
                try
                {
                    verifySignResult = VerifySign.VerifySignature(packageFilePath, true);
                }
                catch
                {
                    return -1;
                }
                if (verifySignResult == VerifySignResult.SignedAndCorrect)
                {
                    return 1;
                }
                else
                {
                    // These branches differ only in the log line; every outcome here returns -1.
                    if (VerifySignResult.NotSigned == verifySignResult)
                    {
                        isPackageCorrupt = false;
                        Log.Detailed.LogInformation("Package is not signed");
                    }
                    else if (VerifySignResult.CorruptPackage == verifySignResult)
                    {
                        isPackageCorrupt = false;
                        Log.Detailed.LogInformation("Package is corrupt.");
                    }
                    else if (VerifySignResult.MetadataValidationError == verifySignResult)
                    {
                        isPackageCorrupt = false;
                        Log.Detailed.LogInformation("Package is corrupt. Some files are missing");
                    }
                    else
                    {
                        isPackageCorrupt = false;
                        Log.Detailed.LogInformation("Package signature could not be verified");
                    }

                    return -1;
                }
            }
        }

        /// <summary>
        /// Method to extract the package file
        /// </summary>
        /// <param name="packageFilePath">Full Path of the package file to be extracted</param>
        /// <param name="cts">Cancellation token</param>
        public void ExtractPackage(string packageFilePath, CancellationTokenSource cts)
        {
            CancellationToken token = cts.Token;
            Log.Detailed.Require(File.Exists(packageFilePath), Resources.Error_Msg_PkgNotExist);
            string packageDirectory = Path.GetDirectoryName(packageFilePath);
            string packageName = Path.GetFileName(packageFilePath);
            // A random name under the temp folder gives each call its own empty folder. It is
            // created and stored on InstallerDataMgr before extraction, so the path stays
            // published even if the package is missing or extraction fails.
            string tempExtractedPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempExtractedPath);
            InstallerDataMgr.Instance.PackagesExtractedScopePath = tempExtractedPath;

            try
            {
                // If the file disappears after the Require above, the method logs and returns,
                // leaving the empty temp folder registered.
                if (!File.Exists(packageFilePath))
                {
                    Log.Detailed.LogInformation("Package {0} does not exist at location {1}.", packageName, packageDirectory);
                    return;
                }

                Log.Detailed.LogInformation("Initialize Extracting of the package {0} at {1} to the destination {2}", packageName, packageDirectory, tempExtractedPath);
                VerifySign.ExtractFiles(packageFilePath, tempExtractedPath);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Extraction of the package {0} at {1} to the destination {2} is failed. {3}", packageName, packageDirectory, tempExtractedPath, ex.Message);
                // The resource format receives the package name, its directory and the temp path
                // in that order, formatted with the current UI culture.
                Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, Resources.Error_Msg_ExtractionFailed, packageName, packageDirectory, tempExtractedPath), ex, true);
            }
        }

        /// <summary>
        /// Copies the Files
        /// </summary>
        /// <param name="autoRunFile">Source File Path</param>
        /// <param name="selectedDirectory">Destination Path</param>
        private void CopyFiles(string autoRunFile, string selectedDirectory)
        {
            // A null or empty source is ignored. A file is copied only if the source exists and
            // the destination does not, so a rerun into the same folder keeps the old top-level
            // files. The destination folder must already exist.
            if (!string.IsNullOrEmpty(autoRunFile))
            {
                string fileName = Path.GetFileName(autoRunFile);
                string destinationFile = Path.Combine(selectedDirectory, fileName);
                bool isExists = File.Exists(autoRunFile);
                bool isDestExists = File.Exists(destinationFile);
                if (isExists && !isDestExists)
                {
                    Utility.CopyFileWithRetry(autoRunFile, destinationFile, true);
                }
            }
        }

        /// <summary>
        /// Copies the directories and subdirectories
        /// </summary>
        /// <param name="sourceDirName">Source Path</param>
        /// <param name="destDirName">Destination Path</param>
        /// <param name="copySubDirs">copy sub directory if true</param>
        private void CopyDirectories(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                // Inside CreateOfflineInstallation this exception reaches the outer catch, and the
                // remaining copies are skipped.
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                // CreateDirectory also creates any missing intermediate folders of the destination
                // path.
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string destFileName = Path.Combine(destDirName, file.Name);
                // Copies every file with no existence check, in contrast to CopyFiles.
                Utility.CopyFileWithRetry(file.FullName, destFileName, true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subDirectory in dir.GetDirectories())
                {
                    string destinationPath = Path.Combine(destDirName, subDirectory.Name);
                    // Recursion passes the same flag down, so the copy mirrors the full source
                    // tree; e.g. src\a\b\f.txt becomes dest\a\b\f.txt.
                    CopyDirectories(subDirectory.FullName, destinationPath, copySubDirs);
                }
            }
        }
    }
}
