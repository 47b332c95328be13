/*
 * Shows a fixed spinner dialog and also does the work of building an offline installation copy,
 * checking package signatures and extracting packages. CreateOfflineInstallation first scans the
 * package scope for .abpkg and .exe files into lstInstallerPackages. CopyPackages later reads that
 * list to find each source file, so the scan must run before any package copy. The method rewrites
 * the offline XML beside the running executable and copies each selected component's download file
 * into a Packages folder under the chosen destination. Only if at least one package was copied
 * does it mirror the parent of the startup folder into the destination. VerifyPackage turns
 * signature checks into 0, 1 or -1, and ExtractPackage unpacks into a new temp folder that it
 * records on InstallerDataMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using Res = DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using System.Threading;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
	public class CopyOfflineDataForm : Form
	{
		/// <summary>
		/// Name of a folder beside the startup folder; it is written to the destination under the
		/// name _abSetupFolderName instead.
		/// </summary>
		private const string _abFolderName = "DriveApplicationBuilderSetup";
		private const string _abSetupFolderName = "Setup";
		/// <summary>
		/// Subfolder name that CopyDirectories writes as _options, at any depth of the copy.
		/// </summary>
		private const string _optionDesc = "OptionDescriptions";
		private const string _options = "Options";
        private const string _abPackagesFolder = "Packages";
		/// <summary>
		/// Both patterns are searched recursively under the package scope, and every hit is added
		/// to lstInstallerPackages.
		/// </summary>
		private string[] searchPattern = { "*.abpkg", "*.exe" };
		/// <summary>
		/// Full paths of the package files found by the scan; CopyPackages uses it to turn a bare
		/// download file name into the file's real location.
		/// </summary>
		private List<string> lstInstallerPackages = new List<string>();

		public CopyOfflineDataForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the text of the label shown next to the spinner.
		/// </summary>
		public void SetMessageText(string msgTxt)
		{
			this.lblInitializing.Text = msgTxt;
		}

        /// <summary>
        /// Creates the new offline installation data. 
        /// Copies the packages and setup.exe's to location specified by the customer
        /// Change the offline xml file to create a new xml file.
        /// </summary>
        /// <param name="finishPageAbstractModel">Finish Page Model</param>
		public void CreateOfflineInstallation(AbstractPageModel finishPageAbstractModel)
		{
			string destinationOfflineDataFolderPath = string.Empty;
			string downloadFile = string.Empty;
			try
			{
				bool isCopied = false;

				//create a list of packages available in the installer
                searchPattern.ToList().ForEach(fileExt =>
                {
                    // GetFiles throws if the package scope folder is missing; the outer catch then
                    // reports the error, and nothing is copied.
                    string[] files = Directory.GetFiles(InstallerDataMgr.Instance.PackageScopePath, fileExt, SearchOption.AllDirectories);
                    if (files != null && files.Any())
                    {
                        this.lstInstallerPackages.AddRange(files);
                    }
                });
				
				//fetch selected path for copying offline data
                destinationOfflineDataFolderPath = (finishPageAbstractModel as FinishPageModel) != null ? (finishPageAbstractModel as FinishPageModel).CopyOfflineDataPath : String.Empty;
				// Directory.Exists returns false for an empty string, so an argument that is not a
				// FinishPageModel reaches this check with false.
				Log.Detailed.Require(Directory.Exists(destinationOfflineDataFolderPath), Res.Error_Msg_PkgScope);
				// Searches the wizard's earlier pages for the download model that holds the
				// component tree and the selected component nodes.
				AbstractPageModel downLoadExtPage = finishPageAbstractModel.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
				DownloadIntegrityExtractModel downloadIntegrityModel = downLoadExtPage as DownloadIntegrityExtractModel;

				
                //fetch the current directory where offline packages exists
                string currentFolder  
                    = Application.StartupPath;

                //creates a new offline xml file where original offlineinstal xml file is overwritten
				string offlineInstallationDestinationPath = Path.Combine(currentFolder, "OfflineInstallationData.xml");
                // The adjusted tree is stored back on the model before saving, so later readers of
                // XmlTvModel see the same tree that is written to disk.
                downloadIntegrityModel.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(downloadIntegrityModel.XmlTvModel, true);
                // The XML is written into the startup folder, not the destination. It reaches the
                // destination only through the parent-folder copy below, because the startup
                // folder is one of that parent's subfolders.
                downloadIntegrityModel.XmlTvModel.SaveAsXml(offlineInstallationDestinationPath, InstallationMode.Install, true);
                	
                //fetch the list of components which are marked as 'true' to be installed.
				IList<IXmlTreeModelNode> list = downloadIntegrityModel != null ? downloadIntegrityModel.CompXmlModelNodeList : null;
				IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
				foreach (IXmlTreeModelNode node in list)
				{
					//get the component object from the version description xml, by passing the ID and the required version
                    IList<IComponentXmlObject> componentXmlObj = versionChecker.GetComponentXmlObject(node.ID.ToString(), node.Version,
					                                                                       InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

					//if it is Codesys package, then get the download file name
                    if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is CodesysPackageComponent)
					{
                        CodesysPackageComponent codesysPackageCompXmlObj = componentXmlObj[0].CompXmlObject as CodesysPackageComponent;
						downloadFile = codesysPackageCompXmlObj.Download.FileName;
					}
					//if it is a Setup exe, then get the download file name
                    else if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is SetupComponent)
                    {
                        SetupComponent setupCompXmlObj = componentXmlObj[0].CompXmlObject as SetupComponent;
						downloadFile = setupCompXmlObj.Download.FileName;
					}
					//if it is a FileListComponent, then get the download file name
                    else if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is FileListComponent)
					{
                        FileListComponent filelistCompXmlObj = componentXmlObj[0].CompXmlObject as FileListComponent;
						downloadFile = filelistCompXmlObj.Download.FileName;
					}
                    //check if the 'downloadFile' exists in the offline packages folder
					if (!string.IsNullOrEmpty(lstInstallerPackages.FirstOrDefault(file => Path.GetFileName(file) == downloadFile
                        )))
					{
                        //Create the Packages folder if does'nt exist in the user selected location
                        string destinationOfflineDataPackageDataPath = Path.Combine(destinationOfflineDataFolderPath, _abPackagesFolder);
                        // The Packages folder is created the first time a matching package is
                        // found and reused for every later one.
                        if (!Directory.Exists(destinationOfflineDataPackageDataPath))
                        {
                            Log.Detailed.LogInformation("Created a directory to copy the packages at .{0}", destinationOfflineDataPackageDataPath);
                            Directory.CreateDirectory(destinationOfflineDataPackageDataPath);
                        }

                        //copy the packages to the same location as offline data
                        this.CopyPackages(downloadFile, destinationOfflineDataPackageDataPath);
						// At least one copied package is enough to trigger the setup copy after
						// the loop.
						isCopied = true;
						Log.Detailed.LogInformation("Packages are copied succesfully to the destination. {0}", destinationOfflineDataPackageDataPath);
					}
				}

				//copy the Setup packages
				if (isCopied)
				{
					// Moves up one level from the startup folder; for example, with a startup
					// folder of X\Y, the folders and files in X are copied.
					string parentFolder = Path.GetDirectoryName(currentFolder);
					DirectoryInfo directoryInfo = new DirectoryInfo(parentFolder); 
					DirectoryInfo[] directories = directoryInfo.GetDirectories();
					FileInfo[] files = directoryInfo.GetFiles();
					foreach (DirectoryInfo subDirectory in directories)
					{
						// For example, X\DriveApplicationBuilderSetup goes to <destination>\Setup,
						// and any other folder keeps its own name.
						string folderName = Path.Combine(destinationOfflineDataFolderPath, subDirectory.Name == _abFolderName ? _abSetupFolderName : subDirectory.Name);
						// CopyDirectories overwrites existing files, unlike CopyFiles below, which
						// skips files already at the destination.
						this.CopyDirectories(subDirectory.FullName, folderName, true);
					}

					Log.Detailed.LogInformation("Initializing copy of Set Up files to the destination at .{0}", destinationOfflineDataFolderPath);
					foreach (FileInfo file in files)
					{
						// Only the top-level files of the parent folder are copied here; files in
						// its subfolders are handled by the loop above.
						this.CopyFiles(file.FullName, destinationOfflineDataFolderPath);
					}

					Log.Detailed.LogInformation("Set Ups are copied succesfully to the destination at .{0}", destinationOfflineDataFolderPath);
				}
			}
			catch (Exception ex)
			{
				// In silent mode the error is logged instead of shown in a dialog; in both modes
				// the information line below is also written.
				if (!Wizard.Common.CommandLineArgument.Instance.IsInstallationSilent)
				{
                    MessageBox.Show(Res.ErrorCopyingPackages + ex.Message);
				}
				else
				{
                    Log.Detailed.LogError(ex, Res.ErrorCopyingPackages + ex.Message);
				}
                Log.Detailed.LogInformation("Error while copying packages.{0}", ex.Message);
			}
		}

		/// <summary>
		/// Returns 0 when the package passes the check with flag false, 1 when it passes only with
		/// flag true, and -1 otherwise. It also returns -1 when the running application's own
		/// certificate is of neither known kind, and when any check throws.
		/// </summary>
		public int VerifyPackage(string packageFilePath)
		{
            Log.Detailed.Require(File.Exists(packageFilePath), Res.Error_Msg_PkgNotExist);
            string packageLocation = Path.GetDirectoryName(packageFilePath);
            string packageName = Path.GetFileName(packageFilePath);

			var isPackageVerified = false;
			var isMicrosoftCertificate = false;
			try
			{
				// The application's own certificate is checked before the package; an unknown kind
				// returns -1 without looking at the package.
				var certificate = VerifySign.VerifyApplicationCertificate();
				var certType = certificate == VerifySignCertificate.MicrosoftCertificate ? "Internal" :
								certificate == VerifySignCertificate.NonMicrosoftCertificate ? "External" : "Unknown";
				Log.Detailed.LogInformation("Verifying version check xml for signature. The executing application certificate is {0}", certType);
				if (certificate == VerifySignCertificate.MicrosoftCertificate)
				{
					isMicrosoftCertificate = true;
				}
				else if (certificate == VerifySignCertificate.NonMicrosoftCertificate)
				{
					isMicrosoftCertificate = false;
				}
				else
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

			var signatureVerifystate = VerifySignResult.AxInvokeNotSupported;
			try
			{
				//SIGN-CHECK call to verify signed package
                signatureVerifystate = VerifySign.VerifySignature(packageFilePath, false);
			}
			catch (Exception)
			{
				return -1;
			}
			if (signatureVerifystate == VerifySignResult.Success)
			{
				isPackageVerified = true;
				return 0;
			}
			else
			{
				try
				{
					//SIGN-CHECK call to verify non Microsoft signed package
                    signatureVerifystate = VerifySign.VerifySignature(packageFilePath, true);
				}
				catch (Exception)
				{
					return -1;
				}
				if (signatureVerifystate == VerifySignResult.Success)
				{
					return 1;
				}
				else
				{
					// The failure kind only chooses the log message; every branch ends in -1.
					if (VerifySignResult.NoSignature == signatureVerifystate)
					{
						isPackageVerified = false;
						Log.Detailed.LogInformation("Package is not signed");
					}
					else if (VerifySignResult.CorruptedPackage == signatureVerifystate)
					{
						isPackageVerified = false;
						Log.Detailed.LogInformation("Package is corrupt.");
					}
					else if (VerifySignResult.FileListDoesNotMatch == signatureVerifystate)
					{
						isPackageVerified = false;
						Log.Detailed.LogInformation("Package is corrupt. Some files are missing");
					}
					else
					{
						isPackageVerified = false;
                        Log.Detailed.LogInformation("Package signature could not be verified");
					}
					if (!isPackageVerified)
					{
						return -1;
					}
				}
			}

			return -1;
		}

        /// <summary>
        /// Each call creates a new, randomly named folder under the user's temp path and stores it
        /// as PackagesExtractedScopePath before extracting. The path is therefore set even when
        /// extraction fails or the package is missing.
        /// </summary>
        public void ExtractPackage(string packageFilePath, CancellationTokenSource cts)
		{
            CancellationToken token = cts.Token;
            Log.Detailed.Require(File.Exists(packageFilePath), Res.Error_Msg_PkgNotExist);
            string packageLocation = Path.GetDirectoryName(packageFilePath);
            string packageName = Path.GetFileName(packageFilePath);

			// Path.GetRandomFileName gives a short random name such as "abcd1234.xyz", so repeated
			// calls get separate folders.
			string destinationFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

			Directory.CreateDirectory(destinationFolder);

			( InstallerDataMgr.Instance).PackagesExtractedScopePath = destinationFolder;
			try
			{
				// The file is checked again here, and a missing package is only logged.
				if (File.Exists(packageFilePath))
				{
					Log.Detailed.LogInformation("Initialize Extracting of the package {0} at {1} to the destination {2}", packageName, packageLocation, destinationFolder);

					VerifySign.ExtractFiles(packageFilePath, destinationFolder);
				}
				else
				{
                    Log.Detailed.LogInformation("Package {0} does not exist at location {1}.", packageName, packageLocation);
				}
			}
			catch (Exception ex)
			{
                Log.Detailed.LogInformation("Extraction of the package {0} at {1} to the destination {2} is failed. {3}", packageName, packageLocation, destinationFolder, ex.Message);
                // The message is built with the current UI culture from a resource that takes the
                // package name, its location and the destination folder.
                Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, Res.Error_Msg_ExtractionFailed, packageName, packageLocation, destinationFolder), ex, true);
			}
		}

		/// <summary>
		/// Copies one package into selectedDirectory under its bare file name; an empty name does
		/// nothing.
		/// </summary>
		private void CopyPackages(string downloadFile, string selectedDirectory)
		{
			if (!String.IsNullOrEmpty(downloadFile))
			{
                Log.Detailed.LogInformation("Initializing copy of Package {0} to the destination {1}.", downloadFile, selectedDirectory);

                string downloadedFileName = Path.GetFileName(downloadFile);
				// The source is the package found anywhere under the package scope, falling back to
				// the scope root; the destination uses the bare file name.
				string downloadedFileSource = lstInstallerPackages.FirstOrDefault(file => Path.GetFileName(file) == downloadedFileName)
					?? Path.Combine(InstallerDataMgr.Instance.PackageScopePath, downloadFile);
				string downloadedFileDest = Path.Combine(selectedDirectory, downloadedFileName);

				bool sourceExists = File.Exists(downloadedFileSource);

				bool destinationExists = File.Exists(downloadedFileDest);
				
                // A file already at the destination is left as it is, even though the copy call
                // asks to overwrite; a missing source is skipped without logging.
                if (sourceExists && !destinationExists)
                {
                    Utility.CopyFileWithRetry(downloadedFileSource, downloadedFileDest, true);
				}
			}
		}

		/// <summary>
		/// Copies a single file into selectedDirectory under its bare name, skipping it when the
		/// source is missing or the destination already has it.
		/// </summary>
		private void CopyFiles(string autoRunFile, string selectedDirectory)
		{
            if (!String.IsNullOrEmpty(autoRunFile))
            {
				string downloadedFileName = Path.GetFileName(autoRunFile);
				string downloadedFileDest = Path.Combine(selectedDirectory, downloadedFileName);

				bool sourceExists = File.Exists(autoRunFile);

				bool destinationExists = File.Exists(downloadedFileDest);
				
                if (sourceExists && !destinationExists)
                {
                    Utility.CopyFileWithRetry(autoRunFile, downloadedFileDest, true);
                }
            }
        }

		/// <summary>
		/// Copies the contents of input directory to target directory.
		/// </summary>
		/// <param name="sourceDirName">source directory</param>
		/// <param name="destDirName">target directory</param>
		/// <param name="copySubDirs">flag to copy subfolders as well</param>
		private void CopyDirectories(string sourceDirName, string destDirName, bool copySubDirs)
		{
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);

			// The exception propagates up to CreateOfflineInstallation, whose catch reports it and
			// stops the rest of the copy.
			if (!dir.Exists)
			{
				throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
			}

			DirectoryInfo[] dirs = dir.GetDirectories();

			// If the destination directory doesn't exist, create it.
			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}

			// Copy the files and overwrite destination files if they already exist.
			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo file in files)
			{
				string destFileName = Path.Combine(destDirName, file.Name);
                Utility.CopyFileWithRetry(file.FullName, destFileName, true);
			}

			// If copying subdirectories, copy them and their contents to new location.
			if (copySubDirs)
			{
				foreach (DirectoryInfo subDirectory in dirs)
				{
					//Option Description folder is copied as the Options folder
					var folderName = subDirectory.Name == _optionDesc ? _options : subDirectory.Name;
					var path = Path.Combine(destDirName, folderName);
					CopyDirectories(subDirectory.FullName, path, copySubDirs);
				}
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyOfflineDataForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblInitializing = new System.Windows.Forms.Label();
			this.msgtblytPanel = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.msgtblytPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.spinner1;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblInitializing
			// 
			resources.ApplyResources(this.lblInitializing, "lblInitializing");
			this.lblInitializing.Name = "lblInitializing";
			// 
			// msgtblytPanel
			// 
			resources.ApplyResources(this.msgtblytPanel, "msgtblytPanel");
			this.msgtblytPanel.Controls.Add(this.lblInitializing, 2, 1);
			this.msgtblytPanel.Controls.Add(this.pictureBox1, 1, 1);
			this.msgtblytPanel.Name = "msgtblytPanel";
			// 
			// CopyOfflineDataForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ControlBox = false;
			this.Controls.Add(this.msgtblytPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyOfflineDataForm";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.msgtblytPanel.ResumeLayout(false);
			this.msgtblytPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblInitializing;
        private TableLayoutPanel msgtblytPanel;
        private IContainer components = null;

	}
}
