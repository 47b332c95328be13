/*
 * Builds an offline installation folder, checks package signatures and unpacks packages, while the
 * form itself only shows a spinner and a status message. CreateOfflineInstallation gathers every
 * .abpkg and .exe file under the package scope path. It then saves the selected component tree as
 * OfflineInstallationData.xml next to the installer and copies each package whose file name
 * matches a selected component's download into a Packages subfolder of the target. If any package
 * matched, it also copies the folders and files of the installer's parent directory. VerifyPackage
 * reports a package's signature state as an integer, and ExtractPackage unpacks a package into a
 * new temporary folder that it records in InstallerDataMgr.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Core;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using InstallerDB = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
  /// <summary>
  /// Fixed dialog with no close, minimize or maximize buttons, so the user cannot dismiss it;
  /// callers change its text through SetMessageText while the work runs.
  /// </summary>
  public class CopyOfflineDataForm : Form
  {
    /// <summary>
    /// An installer subfolder with this name is copied to the offline target under
    /// _abSetupFolderName instead.
    /// </summary>
    private const string _abFolderName = "DriveApplicationBuilderSetup";
    private const string _abSetupFolderName = "Setup";

    /// <summary>
    /// A subfolder with this name is copied as _options, at any depth, by CopyDirectories.
    /// </summary>
    private const string _optionDesc = "OptionDescriptions";
    private const string _options = "Options";

    /// <summary>
    /// Subfolder of the offline target that receives the matched packages.
    /// </summary>
    private const string _abPackagesFolder = "Packages";

    private PictureBox pictureBox1;
    private Label lblInitializing;
    private TableLayoutPanel msgtblytPanel;

    /// <summary>
    /// File patterns gathered recursively from the package scope path before components are
    /// matched.
    /// </summary>
    string[] searchPattern = new string[] { "*.abpkg", "*.exe" };

    /// <summary>
    /// Filled by CreateOfflineInstallation and only added to, so a second call on the same instance
    /// appends every file again; matching still takes the first hit.
    /// </summary>
    List<string> lstInstallerPackages = new List<string>();

    public CopyOfflineDataForm()
    {
      InitializeComponent();
    }

    public void SetMessageText(string msgTxt)
    {
      this.lblInitializing.Text = msgTxt;
    }

    /// <summary>
    /// Any exception ends the whole run and is shown in a message box and logged, not rethrown, so
    /// files copied before the failure stay at the target.
    /// </summary>
    public void CreateOfflineInstallation(AbstractPageModel finishPageAbstractModel)
    {
      string copyOfflineDataPath = string.Empty;

      string downloadFile = String.Empty;

      try
      {
        bool copyPackages = false;

        // Collects full paths from every subfolder, so a package is found wherever it sits below
        // the scope path.
        searchPattern.ToList().ForEach(fileExt =>
        {
          string[] files = Directory.GetFiles(InstallerDataMgr.Instance.PackageScopePath, fileExt, SearchOption.AllDirectories);
          if (files != null && files.Any())
          {
            lstInstallerPackages.AddRange(files);
          }
        });

        var finishPageModel = finishPageAbstractModel as FinishPageModel;
        // A model that is not a FinishPageModel gives an empty path, and Directory.Exists of an
        // empty string is false, so the check below fails.
        copyOfflineDataPath = (finishPageModel != null) ? finishPageModel.CopyOfflineDataPath : string.Empty;

        // Checks that the target folder exists before anything is written there.
        Log.Detailed.Require(Directory.Exists(copyOfflineDataPath), Resources.Error_Msg_PkgScope);

        var downloadIntegrityModel = finishPageAbstractModel.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;

        var installerFilePath = Application.StartupPath;

        var downloadedXMLPath = Path.Combine(installerFilePath, "OfflineInstallationData.xml");
        // The rewritten tree is stored back on the model, so the model keeps the changed names
        // after this call, and it is saved next to the running installer.
        downloadIntegrityModel.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(downloadIntegrityModel.XmlTvModel, true);
        downloadIntegrityModel.XmlTvModel.SaveAsXml(downloadedXMLPath, InstallationMode.New, true);

        var lstComponents = downloadIntegrityModel != null ? downloadIntegrityModel.CompXmlModelNodeList : null;
        var versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

        foreach (IXmlTreeModelNode compXML in lstComponents)
        {
          // Looks up the component by ID and version in the version description file; only the
          // first returned entry is examined.
          var componentXmlObj = versionChecker.GetComponentXmlObject(compXML.ID.ToString(), compXML.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

          // Only these three component types supply a download file name for the match below.
          if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is InstallerDB.CodesysPackageComponent)
          {
            var codesysPackageComponent = componentXmlObj[0].CompXmlObject as InstallerDB.CodesysPackageComponent;
            downloadFile = codesysPackageComponent.Download.FileName;
          }
          else if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is InstallerDB.SetupComponent)
          {
            var setupComponent = componentXmlObj[0].CompXmlObject as InstallerDB.SetupComponent;
            downloadFile = setupComponent.Download.FileName;
          }
          else if (componentXmlObj[0].CompXmlObject != null && componentXmlObj[0].CompXmlObject is InstallerDB.FileListComponent)
          {
            var fileListComponent = componentXmlObj[0].CompXmlObject as InstallerDB.FileListComponent;
            downloadFile = fileListComponent.Download.FileName;
          }

          // Matches by bare file name, ignoring the folder; for example, a component whose
          // download is x.abpkg matches the first gathered path ending in \x.abpkg, in any
          // subfolder.
          string existingPackage = lstInstallerPackages.FirstOrDefault(file => Path.GetFileName(file) == downloadFile);
          if (!string.IsNullOrEmpty(existingPackage))
          {
            var packageDestination = Path.Combine(copyOfflineDataPath, _abPackagesFolder);

            // The Packages folder is created on the first match only; later matches reuse it.
            if (!Directory.Exists(packageDestination))
            {
              Log.Detailed.LogInformation("Created a directory to copy the packages at .{0}", packageDestination);
              Directory.CreateDirectory(packageDestination);
            }

            // CopyPackages is given the full path of the match, so the subfolder
            // where the match was found is used as the source.
            CopyPackages(existingPackage, packageDestination);
            // Any single match is enough to trigger copying the installer files afterwards.
            copyPackages = true;

            Log.Detailed.LogInformation("Packages are copied succesfully to the destination. {0}", packageDestination);
          }
        }

        if (copyPackages)
        {
          // Takes the parent of the startup folder; for example, an installer running from
          // ...\Media\DriveApplicationBuilderSetup copies everything in ...\Media.
          string sourcePath = Path.GetDirectoryName(installerFilePath);
          DirectoryInfo directoryInfo = new DirectoryInfo(sourcePath);
          DirectoryInfo[] directories = directoryInfo.GetDirectories();
          FileInfo[] files = directoryInfo.GetFiles();

          foreach (DirectoryInfo subDirectory in directories)
          {
           
            // Renames the installer's own folder to Setup at the target; other folders keep their
            // names.
            string destPath = Path.Combine(copyOfflineDataPath, (subDirectory.Name == _abFolderName) ? _abSetupFolderName : subDirectory.Name);

            // Copies recursively and overwrites files, unlike CopyFiles below.
            CopyDirectories(subDirectory.FullName, destPath, true);
          }

          Log.Detailed.LogInformation("Initializing copy of Set Up files to the destination at .{0}", copyOfflineDataPath);
          foreach (FileInfo file in files)
          {
            // Top-level files go straight into the target root; files already there are left
            // untouched.
            CopyFiles(file.FullName, copyOfflineDataPath);
          }

          Log.Detailed.LogInformation("Set Ups are copied succesfully to the destination at .{0}", copyOfflineDataPath);
        }
      }
      catch (Exception ex)
      {
        // The exception message is appended directly to the resource text.
        MessageBox.Show(Resources.ErrorCopyingPackages + ex.Message);
        Log.Detailed.LogInformation("Error while copying packages.{0}", ex.Message);
      }
    }

    /// <summary>
    /// Returns 0 when the package signature verifies with the false flag, 1 when it verifies only
    /// with the true flag, and -1 otherwise, including when the running application's certificate
    /// is neither Internal nor External or when any verification call throws.
    /// </summary>
    public int VerifyPackage(string packageFilePath)
    {
      Log.Detailed.Require(File.Exists(packageFilePath), Resources.Error_Msg_PkgNotExist);

      string downloadedFolderPath = Path.GetDirectoryName(packageFilePath);
      string packageName = Path.GetFileName(packageFilePath);
      bool isPackageSigned = false;
      bool futurePackage = false;

      try
      {
        // The running application's own certificate is checked first; the package is examined only
        // after this step passes.
        VerifySignCertificate certificate = VerifySign.VerifyApplicationCertificate();

        bool valid = (VerifySignCertificate.Internal == certificate);

        string certificateName = (VerifySignCertificate)certificate == VerifySignCertificate.Internal ? "Internal" : ((VerifySignCertificate)certificate == VerifySignCertificate.External) ? "External" : "Unknown";

        Log.Detailed.LogInformation("Verifying version check xml for signature. The executing application certificate is {0}", certificateName);

        // Only Internal or External let verification continue; any other certificate value returns
        // -1.
        if (certificate == VerifySignCertificate.Internal)
        {
          futurePackage = true;
        }
        else if (certificate == VerifySignCertificate.External)
        {
          futurePackage = false;
        }
        else
        {
          Log.Detailed.LogInformation("{0} is not signed.", System.Windows.Forms.Application.ExecutablePath);
          return -1;
        }
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("{0} is not signed.", System.Windows.Forms.Application.ExecutablePath);
        Log.Detailed.LogInformation(ex.StackTrace);
        return -1;
      }

      // Placeholder value, overwritten by the first verification call.
      VerifySignResult signatureVerified = VerifySignResult.RESULT_SIGNVER_UNSIGNULE;
      try
      {
        // First attempt uses the false flag; success here gives result 0.
        signatureVerified = VerifySign.VerifySignature(packageFilePath, false);
      }
      catch (Exception)
      {
        return -1;
      }

      if (signatureVerified == VerifySignResult.RESULT_SIGNVER_SUCCESS)
      {
        isPackageSigned = true;
        return 0;
      }
      else
      {
        try
        {
          // Second attempt, made only after the first fails, uses the true flag; success gives
          // result 1.
          signatureVerified = VerifySign.VerifySignature(packageFilePath, true);
        }
        catch (Exception)
        {
          return -1;
        }

        if (signatureVerified == VerifySignResult.RESULT_SIGNVER_SUCCESS)
        {
          return 1;
        }
        else
        {
          // These branches only choose the log text; every failure here ends in -1.
          if (VerifySignResult.RESULT_SIGNVER_UNSIGNPE == signatureVerified)
          {
            isPackageSigned = false;
            Log.Detailed.LogInformation("Package is not signed");
          }
          else if (VerifySignResult.RESULT_SIGNVER_INVALIDPFXFILE == signatureVerified)
          {
            isPackageSigned = false;
            Log.Detailed.LogInformation("Package is corrupt.");
          }
          else if (VerifySignResult.RESULT_SIGNVER_NOTALLFILES == signatureVerified)
          {
            isPackageSigned = false;
            Log.Detailed.LogInformation("Package is corrupt. Some files are missing");
          }
          else
          {
            isPackageSigned = false;
            Log.Detailed.LogInformation("Package signature could not be verified");
          }

          if (!isPackageSigned)
          {
            return -1;
          }
          else
          {
            return -1;
          }
        }
      }
    }

    /// <summary>
    /// Each call creates a new randomly named folder under the temp path and stores it in
    /// PackagesExtractedScopePath before extracting, so the stored path changes even when
    /// extraction then fails.
    /// </summary>
    public void ExtractPackage(string packageFilePath, CancellationTokenSource cts)
    {
      CancellationToken token = cts.Token;
      Log.Detailed.Require(File.Exists(packageFilePath), Resources.Error_Msg_PkgNotExist);

      string downloadedFolderPath = Path.GetDirectoryName(packageFilePath);
      string packageName = Path.GetFileName(packageFilePath);
      //Creating destination folder
      var destinationFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

      Directory.CreateDirectory(destinationFolder);

      InstallerDataMgr.Instance.PackagesExtractedScopePath = destinationFolder;

      try
      {
        // The existence check is repeated inside the try so a missing file is logged instead of
        // reaching ExtractFiles.
        if (!File.Exists(packageFilePath))
        {
          Log.Detailed.LogInformation("Package {0} does not exist at location {1}.", packageName, downloadedFolderPath);
        }
        else
        {
          Log.Detailed.LogInformation("Initialize Extracting of the package {0} at {1} to the destination {2}", packageName, downloadedFolderPath, destinationFolder);

          VerifySign.ExtractFiles(packageFilePath, destinationFolder);
        }
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("Extraction of the package {0} at {1} to the destination {2} is failed. {3}", packageName, downloadedFolderPath, destinationFolder, ex.Message);                
        // After logging, passes a localized message naming the package and both folders, together
        // with the exception, to HandleException.
        Log.Detailed.HandleException(String.Format(CultureInfo.CurrentUICulture, Resources.Error_Msg_ExtractionFailed, packageName, downloadedFolderPath, destinationFolder), ex, true);              
      }
    }

    /// <summary>
    /// Copies one package into the given folder under its own file name, only when the source
    /// exists and no file of that name is there yet, so an existing copy is never replaced.
    /// </summary>
    private void CopyPackages(string downloadFile, string selectedDirectory)
    {
      if (!String.IsNullOrEmpty(downloadFile))
      {
        Log.Detailed.LogInformation("Initializing copy of Package {0} to the destination {1}.", downloadFile, selectedDirectory);

        string packageName = Path.GetFileName(downloadFile);

        // Current working directory path where the Packages are stored
        string sourceFilePath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, downloadFile);
        // path in which the package has to be copied
        string destFilePath = Path.Combine(selectedDirectory, packageName);

        // Both checks are needed: a missing source is skipped silently and an existing destination
        // is kept.
        var sourceExists = File.Exists(sourceFilePath);
        var destinationExists = File.Exists(destFilePath);

        if (sourceExists && !destinationExists)
        {
          Utility.CopyFileWithRetry(sourceFilePath, destFilePath, true);
        }
      }
    }

    /// <summary>
    /// Same skip rules as CopyPackages, but the given path is used directly as the source.
    /// </summary>
    private void CopyFiles(string autoRunFile, string selectedDirectory)
    {
      if (!String.IsNullOrEmpty(autoRunFile))
      {
        string copyFileName = Path.GetFileName(autoRunFile);
        string destFile = Path.Combine(selectedDirectory, copyFileName);

        var sourceExists = File.Exists(autoRunFile);
        var destinationExists = File.Exists(destFile);

        if (sourceExists && !destinationExists)
        {
          Utility.CopyFileWithRetry(autoRunFile, destFile, true);
        }
      }
    }

    /// <summary>
    /// Copy the directories
    /// </summary>
    /// <param name="sourceDirName"></param>
    /// <param name="destDirName"></param>
    /// <param name="copySubDirs"></param>
    private void CopyDirectories(string sourceDirName, string destDirName, bool copySubDirs)
    {
      // Get the subdirectories for the specified directory.
      DirectoryInfo dir = new DirectoryInfo(sourceDirName);

      // The exception propagates to the caller; from CreateOfflineInstallation it ends the whole
      // copy.
      if (!dir.Exists)
      {
        throw new DirectoryNotFoundException(
            "Source directory does not exist or could not be found: "
            + sourceDirName);
      }

      // Subfolders are read before the destination is created, so they reflect only the source
      // tree.
      DirectoryInfo[] dirs = dir.GetDirectories();

      // If the destination directory doesn't exist, create it.
      if (!Directory.Exists(destDirName))
      {
        Directory.CreateDirectory(destDirName);
      }

      // Get the files in the directory and copy them to the new location.
      FileInfo[] files = dir.GetFiles();
      // Every file is copied with overwrite, so files already at the destination are replaced.
      foreach (FileInfo file in files)
      {
        string destFileName = Path.Combine(destDirName, file.Name);
        Utility.CopyFileWithRetry(file.FullName, destFileName, true);
      }

      //// If copying subdirectories, copy them and their contents to new location.
      if (copySubDirs)
      {
        foreach (DirectoryInfo subDirectory in dirs)
        {
          // The rename applies at every level of the recursion, not only at the top.
          string folderName = (subDirectory.Name == _optionDesc) ? _options : subDirectory.Name;
          string path = Path.Combine(destDirName, folderName);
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
      // Releases designer components only when disposing from managed code.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Stays null here because InitializeComponent never assigns it, so Dispose skips it.
    /// </summary>
    IContainer components = null;


    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyOfflineDataForm));
      pictureBox1 = new System.Windows.Forms.PictureBox();
      lblInitializing = new System.Windows.Forms.Label();
      msgtblytPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
      msgtblytPanel.SuspendLayout();
      SuspendLayout();
      //
      // pictureBox1
      //
      pictureBox1.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(pictureBox1, "pictureBox1");
      pictureBox1.Image = Properties.Resources.spinner1;
      pictureBox1.Name = "pictureBox1";
      pictureBox1.TabStop = false;
      //
      // lblInitializing
      //
      resources.ApplyResources(lblInitializing, "lblInitializing");
      lblInitializing.Name = "lblInitializing";
      //
      // msgtblytPanel
      //
      resources.ApplyResources(msgtblytPanel, "msgtblytPanel");
      msgtblytPanel.Controls.Add(lblInitializing, 2, 1);
      msgtblytPanel.Controls.Add(pictureBox1, 1, 1);
      msgtblytPanel.Name = "msgtblytPanel";
      //
      // CopyOfflineDataForm
      //
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      BackColor = System.Drawing.SystemColors.Window;
      ControlBox = false;
      Controls.Add(msgtblytPanel);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;

      Name = "CopyOfflineDataForm";
      ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
      msgtblytPanel.ResumeLayout(false);
      msgtblytPanel.PerformLayout();
      ResumeLayout(false);
    }
    #endregion
  }
}
