/*
 * Runs the wizard's final page: it can offer a restart, launch the installed application, open the
 * summary log, turn the status XML into an HTML report, and zip the log folder to mail it to the
 * support address. In silent mode, PrepareModelDataInSilentMode takes the restart flag and status
 * XML from the earlier InstallationPageModel and writes that XML to the status file. It then
 * builds the HTML report if asked, and finally calls LaunchProcessOnFinish. Every file that is
 * opened goes through LaunchProcess, which keeps one process handle shared by the application, the
 * log and the report. Footer changes reach the view through OnPageFooterStateChanged.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using System.Drawing;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    [WizardPageView(typeof(FinishPageView))]
    public class FinishPageModel : AbstractPageModel
    {
        public string OutputXmlData { get; set; }

        public string OutputXmlFullFilePath { get; set; }

        public bool IsLaunchAppOnFinish { get; set; }

        public bool IsShowLogOnFinish { get; set; }

        public XmlTreeModel XmlTvModel { get; set; }

        public string CopyOfflineDataPath { get; set; }

        /// <summary>
        /// Holds the last process started by LaunchProcess; the application, the log and the HTML
        /// report all share it, so while one of them still runs, a request to open another only
        /// brings the running one to the front.
        /// </summary>
        private Process runningProcess = null;

        public FinishPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            this.PageTitle = Resources.AB_Finish_page;
            // Every finish option starts off; PrepareModelDataInSilentMode or the view sets them
            // before LaunchProcessOnFinish reads them.
            this.IsLaunchAppOnFinish = false;
            this.IsShowLogOnFinish = false;
            this.IsSetupReqRestartOnFinish = false;
            this.IsSetupReqForceRestart = false;
            this.IsSetupProcessAborted = false;
        }

        public void LaunchProcessOnFinish()
        {
            // A restart comes first: if the user agrees, Windows is rebooted and the method
            // returns without launching the application, while answering No falls through to the
            // launch check below.
            if (this.IsSetupReqRestartOnFinish)
            {
                string query = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_Reboot_Required);
                if (DialogResult.Yes == Utility.AskYesNoConfirmation(query, null))
                {
                    Log.Detailed.LogInformation("Restarting the windows...");
                    Process.Start("shutdown.exe", "/r");
                    return;
                }
            }

            if (this.IsLaunchAppOnFinish)
            {
                // The path is only logged here; LaunchProcess does nothing if no file exists at
                // it.
                String appPath = InstallerUtilities.GetExecutablePath(string.Empty);
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Found ExePath = {0}", appPath));
                this.LaunchProcess(appPath);
            }
        }

        //this will check installed version and installer released version
        //installed vesion should not be less than released version
        //if major, minor versions are equal and release versions are not equal
        //we can assume that only service release
        public bool CheckIfServiceUpdates()
        {
            // Both strings must be present and parse, e.g. released 3.2.5 against installed 3.2.1
            // gives true, released 3.3.0 against installed 3.2.1 gives false because the minor
            // parts differ, and equal versions or a higher installed version also give false.
            if (!string.IsNullOrEmpty(InstallerDataMgr.Instance.InstallerReleasedVersion) && !string.IsNullOrEmpty(InstallerDataMgr.Instance.InstallerInstalledVersion))
            {
                Version installedVersion;
                Version releasedVersion;
                Boolean isReleasedVersionValid = Version.TryParse(InstallerDataMgr.Instance.InstallerReleasedVersion, out releasedVersion);
                Boolean isInstalledVersionValid = Version.TryParse(InstallerDataMgr.Instance.InstallerInstalledVersion, out installedVersion);
                if (isReleasedVersionValid && isInstalledVersionValid && installedVersion.Major == releasedVersion.Major && installedVersion.Minor == releasedVersion.Minor && releasedVersion.CompareTo(installedVersion) > 0)
                    return true;
                return false;
            }
            else
                return false;
        }

        public void SaveErrorReport(string zipFileName, Boolean canSendEmail)
        {
            try
            {
                string appLogDir = Utility.GetAppLogDirectory();
                var appLogDirInfo = new DirectoryInfo(appLogDir);

                // When the log directory is missing the user is told and nothing is zipped, so no
                // zip exists afterwards and SaveAndSendErrorReport skips the mail step.
                if (!Directory.Exists(appLogDir))
                {
                    if (!appLogDirInfo.Exists)
                    {
                        Log.Detailed.LogInformation("No Logfiles were found to Zip");
                        MessageBox.Show(string.Format(ProductResources.InstallerProductResources.NoLogFilesFound, appLogDir), Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // The zip helper takes a folder and a base name, so the target folder is created
                // first and the extension of zipFileName is dropped; every file under the log
                // directory, subfolders included, is packed.
                var zipFileParentDir = Path.GetDirectoryName(zipFileName);
                if (!Directory.Exists(zipFileParentDir))
                    Directory.CreateDirectory(zipFileParentDir);

                ZipHelper.CreateZipFile(appLogDirInfo.FullName, "*.*", SearchOption.AllDirectories, zipFileParentDir, Path.GetFileNameWithoutExtension(zipFileName));
                // When no mail will be attempted, the user is told to send the zip by hand.
                if(!canSendEmail)
                {
					Utility.DisplayMessage(Resources.InfoAfterSaveToSendEmailManually);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with its message and replaced by a generic exception
                // carrying only the localized zipping error text, so callers must catch it.
                Log.Detailed.LogInformation("There was an error while zipping the folder due to following error: {0}", ex.Message);
                throw new Exception(Resources.ErrorWhileZipping);
            }
        }

        public void SaveAndSendErrorReport(string zipFileName, bool sendErrorReport = true)
        {
              // The sendErrorReport flag doubles as canSendEmail, so the send-manually hint shows
              // only when mailing is off.
              SaveErrorReport(zipFileName, sendErrorReport);
							
            // Mailing runs only when a file exists at exactly zipFileName, and stops without
            // notice if no support address is configured.
            if (sendErrorReport && File.Exists(zipFileName))
            {
                string emailAddress = Utility.GetValueFromAppSettings(Constants.ConfigKey_SupportEmail);

                if (!String.IsNullOrEmpty(emailAddress))
                {
                    var status = MailStatusEnum.MailStatusMessage.Success;
                    status = Utility.OpenMailClientandAttachFiles(emailAddress, zipFileName);
                    // Success shows a confirmation and returns; each failure status logs its own
                    // reason and breaks out to the shared failure message below, as does any
                    // status not listed.
                    switch (status)
                    {
                        case MailStatusEnum.MailStatusMessage.Success:
                            Log.Detailed.LogInformation("Mail has been sent successfully along with zipped files to the support team");
                            MessageBox.Show(ProductResources.InstallerProductResources.SuccessStatusMail, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;

                        case MailStatusEnum.MailStatusMessage.Failed:
                            Log.Detailed.LogErrorWithoutException("Failed to send mail to support team");
                            break;

                        case MailStatusEnum.MailStatusMessage.InitializationFailed:
                            Log.Detailed.LogErrorWithoutException("MAPIEx was not initialised");
                            break;

                        case MailStatusEnum.MailStatusMessage.MailBoxOpenFailed:
                            Log.Detailed.LogErrorWithoutException(string.Format("Failed to open message store and outlook: {0}", ProductResources.InstallerProductResources.CheckInternetConnection));
                            break;

                        case MailStatusEnum.MailStatusMessage.LoginFailed:
                            Log.Detailed.LogErrorWithoutException("Login failed");
                            break;

                        case MailStatusEnum.MailStatusMessage.MessageCreateFailed:
                            Log.Detailed.LogErrorWithoutException("Failed to create new mapi message");
                            break;
                            
                    }
                    MessageBox.Show(ProductResources.InstallerProductResources.FailedStatusMail, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        internal void ShowInstallLog()
        {
            // The notepad path is only logged; the log itself opens through its shell file
            // association in LaunchProcess, and nothing happens if the summary log does not exist.
            string appPath = InstallerUtilities.GetNotepadExePath();
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Found NoteExePath = {0}", appPath));
            string logFile = Log.Summary.LogFilePath;
            if (File.Exists(logFile))
            {
                this.LaunchProcess(logFile);
            }
        }

        private void LaunchProcess(string filePathName)
        {
            // A missing file is skipped without any message.
            if (!File.Exists(filePathName))
                return;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = filePathName;
            // Shell execute lets non-executable files such as the HTML report open in their
            // associated program.
            startInfo.UseShellExecute = true;
            startInfo.RedirectStandardOutput = false;
            startInfo.CreateNoWindow = true;
            if (runningProcess != null && !runningProcess.HasExited)
            {
                Utility.BringRunningAppToFront(runningProcess);
            }
            else
            {
                // With shell execute, Process.Start can return null when an existing process takes
                // the file; then nothing is tracked and the next call starts a new process.
                runningProcess = Process.Start(startInfo);
            }
        }

        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            // While a restart is forced Cancel is disabled; raising the event lets the view
            // refresh the footer from this model.
            this.IsEnableCancelBtn = !this.IsSetupReqForceRestart;
            if (this.OnPageFooterStateChanged != null)
            {
                this.OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        public override void ResetModelDataToDefault()
        {

        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public override void PrepareModelDataInSilentMode()
        {
            // The status XML must be saved before the report is built, because
            // DisplayResultsinHtml reads the same status file path under the log directory.
            AbstractPageModel installPageModel = FindPreviousPageModel(typeof(InstallationPageModel));

            if (installPageModel != null)
            {
                InstallationPageModel installationPageModel = (InstallationPageModel)installPageModel;
                this.IsSetupReqRestartOnFinish = installationPageModel.IsSetupReqRestartOnFinish;
                string inputXmlData = installationPageModel.OutputXmlData;
                SaveInstalledStatusData(inputXmlData);
            }
            if (CommandLineArgument.Instance.IsDisplayResult)
            {
                // Errors while building or opening the report are swallowed, so the restart or
                // launch step below still runs.
                try
                {
                    DisplayResultsinHtml();
                }
                catch
                {
                    //DO nothing as we silently failing if the errors are very bad
                    //If the installation is success then this will pose confusion to user. :)
                }
            }

            LaunchProcessOnFinish();
        }

        public void DisplayResultsinHtml()
        {
            // Construct the file which will be resource image and fetch and save all the images required for status
            String basePath = Path.GetFullPath(Utility.GetCombinedPath(Utility.GetAppLogDirectory(), @"..\Images\"));
            // The images go to an Images folder one level above the log directory, e.g. logs in
            // C:\App\Logs give C:\App\Images\Success.png; each call disposes the resource bitmap
            // it is given.
            this.SaveImageResourceToFile(Resources.Success, basePath, "Success.png");
            this.SaveImageResourceToFile(Resources.Aborted, basePath, "Aborted.png");
            this.SaveImageResourceToFile(Resources.Failed, basePath, "Failed.png");

            string stylesheet = Utility.GetCombinedPath(Utility.GetDocPath(), @"StyleSheets\RenviLia_Status.xsl");
            // This is the file written by SaveInstalledStatusData; the HTML output goes one level
            // above the log directory.
            string xmlfile = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE));
            string htmlfile = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), @"..\RenviLiaStatus.html");
            Utility.WriteXslTransformedXmlFile(stylesheet, xmlfile, htmlfile);

            // The report opens through LaunchProcess, so it is skipped if no HTML file exists and
            // only brought to the front if a tracked process is still running.
            this.LaunchProcess(htmlfile);
        }

        public XMLParameters SaveInstalledStatusData(string inputXmlData)
        {
            XMLParameters parameters = new XMLParameters();
            // The XML string is parsed and written to the status file named in the app settings
            // under the log directory, and the parsed parameters are returned.
            parameters.LoadXmlString(inputXmlData);
            parameters.SaveXml(Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE)));
            return parameters;
        }
        private void SaveImageResourceToFile(Bitmap resImage, String imageDirPath, String destFileName)
        {
            Bitmap clonedImage = null;
            try
            {
                if (!Directory.Exists(imageDirPath))
                {
                    DirectoryInfo di = Directory.CreateDirectory(imageDirPath);
                    di.Create();
                }
                string imageFilePath = imageDirPath + @"\" + destFileName;
                // The resource is cloned and the clone saved as PNG; any failure creating the
                // folder or writing the file is ignored.
                clonedImage = (Bitmap)resImage.Clone();
                clonedImage.Save(imageFilePath, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch
            {
            }
            finally
            {
                if (clonedImage != null)
                {
                    clonedImage.Dispose();
                }
                // Both the clone and the passed bitmap are disposed, so callers hand over resImage
                // and must not use it afterwards.
                resImage.Dispose();
            }
        }
    }
}
