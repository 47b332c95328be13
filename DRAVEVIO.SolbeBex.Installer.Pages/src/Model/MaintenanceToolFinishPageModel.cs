using System;
using Microsoft.Win32;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System.Resources;
using System.Globalization;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.ProductResources;


namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    /// <summary>
    /// This IComaparer, will help in sorting. The list is sorted
    /// alphabetically by name first, then by version (newest first).
    /// </summary>
    class InstallSequenceComparer : IComparer<String>
    {
        const string REGEX_VERSION = @"\d+(?:\.\d+){1,3}";

        /// <summary>
        /// This logic will compare two string.
        /// </summary>
        /// <param name="x"> string x</param>
        /// <param name="y"> string y</param>
        /// <returns> 0 - if x and y are equal,
        /// a negative value if x sorts before y,
        /// a positive value if x sorts after y
        ///</returns>
        public int Compare(string x, string y)
        {
            // Both strings are upper-cased so that the ordering and the equality test ignore case;
            // a null x or y throws here.
            string str1 = x.ToUpper();
            string str2 = y.ToUpper();
            if (str1.Equals(str2))
                return 0;
            // Only the first version-like run in each name is used, so "App 2.0 Patch 1.1" is
            // keyed on "2.0".
            Match m1 = Regex.Match(str1, REGEX_VERSION);
            Match m2 = Regex.Match(str2, REGEX_VERSION);

            if (m1.Success && m2.Success)
            {
                // Replace removes every occurrence of the matched text, not just the first one,
                // before the remaining names are compared.
                string str1NoVersion = str1.Replace(m1.Value, "");
                string str2NoVersion = str2.Replace(m2.Value, "");

                if (str1NoVersion.Equals(str2NoVersion))//if both are same
                {
                    //then we need to verison comparison
                    Version v1 = new Version(m1.Value);
                    Version v2 = new Version(m2.Value);
                    // The arguments are reversed so that newer versions sort first: "APP 2.0"
                    // comes before "APP 1.5".
                    return v2.CompareTo(v1);

                }
                else
                {
                    // This is a culture-sensitive comparison of the names without their versions,
                    // so the version has no effect when the names differ.
                    return string.Compare(str1NoVersion, str2NoVersion);
                }
            }
            else if (!m1.Success && !m2.Success)
            {
                return string.Compare(str1, str2);
            }
            else if (m1.Success)
            {
                // A name with a version sorts after any name without one, whatever the rest of the
                // text is.
                return 1;
            }
            else // m2.Success
            {
                return -1;
            }
        }
    }
 
    /// <summary>
    /// The page model for the maintenance tool finish page
    /// </summary>
    [WizardPageViewAttribute(typeof(MaintenaceToolFinishPageView))]
    public class MaintenanceToolFinishPageModel : AbstractPageModel
    {
        #region Properties
        /// <summary>
        /// This holds the last process started by LaunchProcess, so a second request brings that
        /// window forward instead of starting another copy.
        /// </summary>
        private Process runningProcess = null;
        private bool _returnToHomePage = true;
        //declare a property for output XML
        public string OutputXmlData { get; set; }
        public string OutputXmlFullFilePath { get; set; }
        public bool IsLaunchAppOnFinish { get; set; }
        public bool IsShowLogOnFinish { get; set; }
        public XmlTreeModel XmlTvModel { get; set; }
        public XmlTreeModel XmlTvUninstallModel { get; set; }
        internal string UnInstallStatusOutputXml { get; set; }
        internal string InstallStatusOutputXml { get; set; }
        public bool IsUninstallAllSuccessful { get; set; }
        public string CopyOfflineDataPath { get; set; }
        public bool ReturnToHomePage
        {
            get { return _returnToHomePage; }
            set { _returnToHomePage = value; }
        }
        #endregion

        /// <summary>
        /// The constructor of this class.
        /// </summary>
        /// <param name="workflowType"></param>
        
        public MaintenanceToolFinishPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Pages.Properties.Resources.AB_Finish_page;
            IsLaunchAppOnFinish = false;
            IsShowLogOnFinish = false;
            IsSetupReqRestartOnFinish = false;
            IsSetupReqForceRestart = false;
            IsSetupProcessAborted = false;
            if (workflowType == WizardWorkflowTypes.UnInstallation)
                _returnToHomePage = true;
        }

        /// <summary>
        /// This method restarts windows if required and confirmed, otherwise launches the application if requested
        /// </summary>
        /// <returns></returns>
        public void LaunchProcessOnFinish()
        {
            if (IsSetupReqRestartOnFinish)
            {
                // The restart happens only if the user answers Yes; on No the method goes on to
                // the launch step below.
                if (System.Windows.Forms.DialogResult.Yes == Utility.AskYesNoConfirmation(string.Format(CultureInfo.CurrentUICulture,
                    Resources.AB_Installation_Reboot_Required), null))
                {
                    Log.Detailed.LogInformation("Restarting the windows...");
                    // This starts a restart with the shutdown tool's default delay; the return
                    // means the application is never launched when a restart is chosen.
                    Process.Start("shutdown.exe", "/r");
                    return;
                }
            }

            if (IsLaunchAppOnFinish)
            {
                 //Launch the application
                string exePath = InstallerUtilities.GetExecutablePath(string.Empty);
                Log.Detailed.LogInformation(
                    string.Format(CultureInfo.CurrentUICulture, "Found ExePath = {0}", exePath));
                LaunchProcess(exePath);
            }
        }

        /// <summary>
        /// This opens the summary log file with its associated application
        /// </summary>
        /// <returns></returns>
        ///
        internal void ShowInstallLog()
        {
            // The Notepad path is only logged; the log file itself is opened through its file
            // association in LaunchProcess.
            string notepadPath = InstallerUtilities.GetNotepadExePath();
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Found NoteExePath = {0}", notepadPath));

            string logFilePath = Log.Summary.LogFilePath;

            // When the summary log does not exist yet, nothing is opened and no message is shown.
            if (File.Exists(logFilePath))
            {
                LaunchProcess(logFilePath);
            }
        }

        /// <summary>
        /// Zips the log folder after the upgradation or installtion
        /// completes and stores the .zip file at the given path.
        /// </summary>
        public void SaveErrorReport(string zipFileName,bool canSendEmail)
        {
            try
            {
                string srcLogPath = Utility.GetAppLogDirectory();
                // Directory.Exists and DirectoryInfo.Exists give the same answer here, so the
                // message shows whenever the log directory is missing.
                DirectoryInfo srcLogDirInfo = new DirectoryInfo(srcLogPath);
                if (!Directory.Exists(srcLogPath))
                {
                    if (!srcLogDirInfo.Exists)
                    {
                        Log.Detailed.LogInformation("No Logfiles were found to Zip");
                        System.Windows.Forms.MessageBox.Show(string.Format(InstallerProductResources.NoLogFilesFound, srcLogPath), Utility.GetApplicationName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                }

                //Create the target directory if needed
                if (!Directory.Exists(Path.GetDirectoryName(zipFileName))) Directory.CreateDirectory(Path.GetDirectoryName(zipFileName));

                //Create zip file 
                ZipHelper.CreateZipFile(srcLogDirInfo.FullName, "*.*", SearchOption.AllDirectories, Path.GetDirectoryName(zipFileName), Path.GetFileNameWithoutExtension(zipFileName));
                // When no email will be sent, the user is told to send the saved file by hand.
                if (!canSendEmail)
                {
                    Utility.DisplayMessage(Properties.Resources.InfoAfterSaveToSendEmailManually);
                }

            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(@"There was an error while zipping the folder due to following error: {0}", ex.Message);
                // The original exception is logged but not passed on; callers only get the
                // localized message.
                throw new Exception(Properties.Resources.ErrorWhileZipping);
            }

        }

        /// <summary>
        /// sendErrorReport does two jobs: it starts the mail step, and when false it makes
        /// SaveErrorReport show the manual-send hint.
        /// </summary>
        public void SaveAndSendErrorReport(string zipFileName, bool sendErrorReport = true) {
            SaveErrorReport(zipFileName, sendErrorReport);

            // This checks that the zip file exists, because SaveErrorReport returns without
            // throwing when there is no log folder.
            if (sendErrorReport && File.Exists(zipFileName)) {
                //Send Mail
                string to = Utility.GetValueFromAppSettings(Constants.ConfigKey_SupportEmail);
                // When no support address is configured, the mail step is skipped without any
                // message.
                if (!string.IsNullOrEmpty(to)) {

                    MailStatusEnum.MailStatusMessage status = Utility.OpenMailClientandAttachFiles(to, zipFileName);
                    switch (status) {
                        case MailStatusEnum.MailStatusMessage.Success:
                            Log.Detailed.LogInformation("Mail has been sent successfully along with zipped files to the support team");
                            System.Windows.Forms.MessageBox.Show(InstallerProductResources.SuccessStatusMail, "Success", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            // The return skips the generic failure message below.
                            return;
                        case MailStatusEnum.MailStatusMessage.Failed:
                            Log.Detailed.LogErrorWithoutException("Failed to send mail to support team");
                            break;
                        case MailStatusEnum.MailStatusMessage.InitializationFailed:
                            Log.Detailed.LogErrorWithoutException("MAPIEx was not initialised");
                            // Here the user sees a failure box, and because of the break the
                            // generic failure box below is shown as well.
                            System.Windows.Forms.MessageBox.Show(InstallerProductResources.FailedStatusMail, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            break;
                        case MailStatusEnum.MailStatusMessage.MailBoxOpenFailed:
                            Log.Detailed.LogErrorWithoutException(@"Failed to open message store and outbox: " + InstallerProductResources.CheckInternetConnection);
                            System.Windows.Forms.MessageBox.Show(InstallerProductResources.CheckInternetConnection, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            // The return means only the message about the connection is shown, not
                            // the generic failure box.
                            return;
                        case MailStatusEnum.MailStatusMessage.LoginFailed:
                            Log.Detailed.LogErrorWithoutException("Login failed");
                            break;
                        case MailStatusEnum.MailStatusMessage.MessageCreateFailed:
                            Log.Detailed.LogErrorWithoutException("Failed to create new mapi message");
                            break;
                        default:
                            break;
                    }
                    // This is reached for Failed, LoginFailed, MessageCreateFailed, any
                    // status not listed, and InitializationFailed.
                    System.Windows.Forms.MessageBox.Show(InstallerProductResources.FailedStatusMail, Utility.GetAppProductName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                }
            }
        }


        


        /// <summary>
        /// This is helper method, which launches process with the specified file path name
        /// </summary>
        /// <param name="filePathName">file path which needs to be launched</param>
        private void LaunchProcess(string filePathName)
        {
            // A file that does not exist is ignored, which also covers an empty executable path.
            if (!File.Exists(filePathName)) return;

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = filePathName;
            // UseShellExecute opens documents such as .txt and .html with the program registered
            // for them, not only .exe files.
            psi.UseShellExecute = true;
            psi.RedirectStandardOutput = false;
            psi.CreateNoWindow = true;
            // Only one process is tracked: while it is still running, any other file passed in
            // here is not opened, and the running one is brought forward instead.
            if (runningProcess != null && !runningProcess.HasExited)
            {
                Utility.BringRunningAppToFront(runningProcess);
            }
            else
            {
                runningProcess = Process.Start(psi);
            }
        }

        /// <summary>
        /// Configures the Page Footer buttons, such as Back, Abort, Next, Cancel, Finish etc.
        /// The visibility, enabled state and Text displayed will be
        /// specified in this function.
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            //Raise event indicating the Footer state has changed
            if (OnPageFooterStateChanged != null)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        public override void ResetModelDataToDefault()
        {
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        /// <summary>
        /// Prepares the Model data in silent mode: saves the status of the
        /// previous install or uninstall, optionally displays the results
        /// and then launches the processes on finish.
        /// </summary>
        /// <returns></returns>
        public override void PrepareModelDataInSilentMode()
        {
            // The search looks first for an install page and falls back to an uninstall page; when
            // neither is found, an empty string is saved.
            AbstractPageModel prevModel = FindPreviousPageModel(typeof(InstallationPageModel));
            string xmldata = string.Empty;
            if (prevModel != null)
            {
                InstallationPageModel installPageModel = (InstallationPageModel)prevModel;
                IsSetupReqRestartOnFinish = installPageModel.IsSetupReqRestartOnFinish;
                xmldata = installPageModel.OutputXmlData;
            }
            else if (this.PreviousModel.GetType() == typeof(UninstallationPageModel))
            {
                prevModel = FindPreviousPageModel(typeof(UninstallationPageModel));
                UninstallationPageModel uninstallPageModel = (UninstallationPageModel)prevModel;
                IsSetupReqRestartOnFinish = uninstallPageModel.IsSetupReqRestartOnFinish;
                xmldata = uninstallPageModel.OutputXmlData;
            }
            // save the installed status of all modules
            SaveInstalledStatusData(xmldata);

            // A failure while building or opening the HTML report is ignored so that the restart
            // or launch step still runs.
            if (CommandLineArgument.Instance.IsDisplayResult)
            {
                try
                {
                    DisplayResultsinHtml();
                }
                catch { }
            }
            LaunchProcessOnFinish();
        }

        #region Methods

        /// <summary>
        /// Launch the windows HTML page to display the results of install/uninstall
        /// </summary>
        public void DisplayResultsinHtml()
        {
            #region Save Resource to files

            // The images go into a folder next to the log directory so that the generated HTML one
            // level up can refer to them.
            string imageDir = Path.GetFullPath(Utility.GetCombinedPath(Utility.GetAppLogDirectory(),@"..\Images\"));
            SaveImageResourceToFile(Resources.Success, imageDir, "Success.png");
            SaveImageResourceToFile(Resources.Aborted, imageDir, "Aborted.png");
            SaveImageResourceToFile(Resources.Failed, imageDir, "Failed.png");
            #endregion Save Resource to files

            var xsltPath = Utility.GetCombinedPath(Utility.GetDocPath(), @"StyleSheets\RenviLia_Status.xsl");
            var xmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), "RenviLia_Status.xml");
            // The status XML that SaveInstalledStatusData writes must be in place before this
            // transform reads it.
            var outputPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), @"..\RenviLiaStatus.html");
            Utility.WriteXslTransformedXmlFile(xsltPath, xmlPath, outputPath);
            LaunchProcess(outputPath);
        }

        /// <summary>
        /// This method used to save the status of the installed products at the end of the installation
        /// </summary>
        /// <returns></returns>
        public XMLParameters SaveInstalledStatusData(string inputXmlData)
        {
            XMLParameters xmlParam = new XMLParameters();
            xmlParam.LoadXmlString(inputXmlData);
            var xmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), "RenviLia_Status.xml");
            xmlParam.SaveXml(xmlPath);

            return xmlParam;
        }

        /// <summary>
        /// This function will save specified Bitmap to a specified path as Png Image
        /// </summary>
        /// <param name="resImage"></param>
        /// <param name="imageDirPath"></param>
        /// <param name="destFileName"></param>
        private void SaveImageResourceToFile(Bitmap resImage, string imageDirPath, string destFileName)
        {
            Bitmap imgToSave = null;
            try
            {
                if (!Directory.Exists(imageDirPath))
                {
                    DirectoryInfo tmpDirInfo =  Directory.CreateDirectory(imageDirPath);
                    tmpDirInfo.Create();
                }
                // A backslash is added before the file name, so imageDirPath may end in one (as it
                // does here) and the result still works on Windows.
                var destFilePath = imageDirPath + @"\" + destFileName;
                imgToSave = (Bitmap)resImage.Clone();
                imgToSave.Save(destFilePath, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch { }
            finally
            {
                if (imgToSave != null)
                {
                    imgToSave.Dispose();
                }
                // The Bitmap passed in is disposed even when saving fails; callers must not use it
                // after this call.
                resImage.Dispose();
            }
        }
        #endregion
    }
}
