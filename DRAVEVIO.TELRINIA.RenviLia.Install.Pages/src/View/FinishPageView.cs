/*
 * Shows the wizard's closing page. On Load, LoadUIData calls LoadXmlTreeViewControl, which copies
 * the result tree and restart/abort flags from whichever earlier page ran last, shows the tree,
 * and passes its XML to UpdateInstallationStatus. That method saves the XML to the installer's
 * status file and hands off to exactly one of the aborted, failed or successful methods, which set
 * the icon, headline and message. The shared _model and the two download-abort fields carry state
 * between these steps. The page also offers showing and saving logs, a launch-on-finish choice,
 * and a modal offline-data copy that runs on a worker task and closes its form on the UI thread.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public partial class FinishPageView : UserControl, IWizardPageView
    {
        #region Member Variables

        /// <summary>
        /// Page model passed to the constructor; used to find earlier pages' models, and it
        /// receives the restart, abort and launch flags this view works out.
        /// </summary>
        private FinishPageModel _model = null;
        /// <summary>
        /// Progress form created by CopyOfflineInstallationData; it stays null until that method
        /// runs, and StopReportingProgress uses it without a check.
        /// </summary>
        private CopyOfflineDataForm _copyOfflineDataForm = null;
        /// <summary>
        /// When true, the aborted and failed branches pick download or integrity wording and log
        /// lines instead of installation wording.
        /// </summary>
        private bool _isDownloadAborted = false;
        /// <summary>
        /// Set only when the download page both aborted and ended with an Exception status;
        /// SetAbortedInstallationStatus then shows the exception-specific message.
        /// </summary>
        private bool _isDownloadAbortedOnException = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the model and builds the controls; nothing reads the model until the Load
        /// event runs LoadUIData.
        /// </summary>
        public FinishPageView(FinishPageModel pageData)
        {
            _model = pageData;
            InitializeComponent();
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Creates a new tree model on every call, replacing any earlier one, then copies XML from
        /// one earlier page chosen in priority order: an aborted uninstall first, then the download
        /// page when installation was skipped, otherwise the installation page. If the chosen page
        /// model is not found, the tree stays empty and the restart and abort flags keep whatever
        /// values the model already had.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            // Instantiate the XML tree model and load the components from the previous page
            _model.XmlTvModel = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel.XmlTreeModel();
            
            if (_model.IsUninstallProcessAborted)
            {
                // The uninstall path copies only the tree XML, not the restart or abort flags.
                UninstallationPageModel uninstallPage = _model.FindPreviousPageModel(typeof(UninstallationPageModel)) as UninstallationPageModel;
                if (uninstallPage != null)
                {
                    _model.XmlTvModel.LoadFromXmlData(uninstallPage.XmlTvModel.XmlData, InstallationMode.Install, null);
                }
            }
            else if (_model.IsInstallationPageSkipped)
            {
                DownloadIntegrityExtractModel downloadModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                if (downloadModel != null)
                {
                    _model.XmlTvModel.LoadFromXmlData(downloadModel.XmlTvModel.XmlData, InstallationMode.Install, null);
                    // These flags must be copied before UpdateInstallationStatus runs, because it
                    // checks IsSetupReqForceRestart first.
                    _model.IsSetupReqRestartOnFinish = downloadModel.IsSetupReqRestartOnFinish;
                    _model.IsSetupReqForceRestart = downloadModel.IsSetupReqForceRestart;
                    _model.IsSetupProcessAborted = downloadModel.IsSetupProcessAborted;

                    // Check if the download aborted on an exception 
                    if ((downloadModel.CurrentComponentStatus == Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.Exception) && (downloadModel.IsSetupProcessAborted))
                    {
                        // Both conditions are needed: an Exception status without an abort, or an
                        // abort without an Exception status, leaves this false and the general
                        // abort message is used.
                        _isDownloadAbortedOnException = true;
                    }
                }
            }
            else
            {
                // Default path when neither the uninstall-abort nor the skipped-installation flag
                // is set.
                InstallationPageModel installPageModel = _model.FindPreviousPageModel(typeof(InstallationPageModel)) as InstallationPageModel;
                if (installPageModel != null)
                {
                    _model.XmlTvModel.LoadFromXmlData(installPageModel.XmlTvModel.XmlData, InstallationMode.Install, null);
                    _model.IsSetupReqRestartOnFinish = installPageModel.IsSetupReqRestartOnFinish;
                    _model.IsSetupReqForceRestart = installPageModel.IsSetupReqForceRestart;
                    _model.IsSetupProcessAborted = installPageModel.IsSetupProcessAborted;
                }
            }

            // Load the model to the view
            xmlTvFinish.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.AllNodes);

            // Check for the installation status
            UpdateInstallationStatus(_model.XmlTvModel.XmlData);
        }

        /// <summary>
        /// Decides the outcome in a fixed order: a forced restart wins whatever the node statuses
        /// are; otherwise any Exception node means aborted, any Failed node means failed, and
        /// anything else means success. For example, XML holding one Failed node and one Exception
        /// node is reported as aborted, because the Exception query runs first.
        /// </summary>
        private void UpdateInstallationStatus(string inputXmlData)
        {
            // Load the xml data to check the setup status
            XMLParameters statusXml = new XMLParameters();
            // The XML is saved to the status file before any decision, so the file is written even
            // when the forced-restart branch is taken.
            statusXml.LoadXmlString(inputXmlData);

            // Save this data into the installation status xml file. Will be used when needed and can be 
            // retrived by analyzing this xml data.
            statusXml.SaveXml(InstallerDataMgr.Instance.InstallationStatusXmlFile);

            // if setup forces a restart, then display it as a warning to the user, else continue with 
            // checking for other status information.

            if (_model.IsSetupReqForceRestart)
            {
                // The restart branch sets the icon and texts itself and skips the status queries,
                // so ShowAdditionalToolUpdateMsg is not reached here.
                pbPictureBox.Image = Resources.Windows_Restart;

                lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_WindowsRestart);
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_WindowsRestart_Message);
                Log.Summary.LogCriticalWithoutException("Application triggered force windows restart.");
            }
            else
            {
                // Statuses are matched against the enum's description text, so the XML status
                // attributes must hold exactly that text; the // step matches nodes at any depth
                // under OptionSet.
                if (statusXml.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Exception) + "']"))
                {
                    SetAbortedInstallationStatus();
                }
                else if (statusXml.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Failed) + "']"))
                {
                    SetFailedInstallationStatus();
                }
                else
                {
                    SetSuccessfulInstallationStatus();
                }
            }
        }

        /// <summary>
        /// Chooses the message by first match: package-install workflow, aborted uninstall, aborted
        /// download (with integrity wording for the two integrity workflows), download exception,
        /// then the general abort message. The two additional-tool workflows then show their own
        /// message, and the computed one is not displayed. The log line follows a separate chain
        /// without the workflow checks, so a package-install run with an aborted uninstall still
        /// logs the uninstall line.
        /// </summary>
        private void SetAbortedInstallationStatus()
        {
            pbPictureBox.Image = Resources.Aborted;
            lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Aborted);

            //if runtime is used to install packages
            string finishingMessage = string.Empty;
            if (_model.WzdWorkflowType == WizardWorkflowTypes.AutomationBuilderPackageInstall)
                finishingMessage = Resources.AB_Installation_Package_Aborted_Message;
            else if (_model.IsUninstallProcessAborted)
            {
                finishingMessage = InstallerProductResources.AB_Uninstallation_Aborted_Message;
            }
            else if (_isDownloadAborted)
            {
                DownloadIntegrityExtractModel downloadModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                // IntegrityCheck and DownloadAndIntegrityCheckAdditionalTool get the integrity
                // wording; every other workflow gets the download wording.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.IntegrityCheck || _model.WzdWorkflowType == WizardWorkflowTypes.DownloadAndIntegrityCheckAdditionalTool)
                    finishingMessage = Resources.AB_Integrity_Aborted_Message;
                else

                    finishingMessage = Resources.AB_Download_Aborted_Message;
            }
            else if (_isDownloadAbortedOnException)
            {
                finishingMessage = Resources.AB_Installation_AbortedOnException_Message;
            }
            else
            {
                finishingMessage = InstallerProductResources.AB_Installation_Aborted_Message;
            }

            //check workflow type for additional tools
            if (_model.WzdWorkflowType.Equals(WizardWorkflowTypes.AdditionalToolsInstall)
                || _model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadAndIntegrityCheckAdditionalTool))
            {
                // For these two workflows finishingMessage is computed but not shown.
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message);
            }
            else
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, finishingMessage);

            if (_model.IsUninstallProcessAborted)
            {
                Log.Summary.LogCriticalWithoutException("The uninstall before installation process was aborted by user ");
            }
            else if (_isDownloadAborted)
            {
                Log.Detailed.LogCriticalWithoutException("\t Download Finished - User cancelled download of selected components intermediately.");
            }
            else if (_isDownloadAbortedOnException)
            {
                Log.Summary.LogCriticalWithoutException("Download Aborted due to an excecption - " + Resources.AB_Installation_AbortedOnException_Message);
            }
            else
            {
                Log.Summary.LogCriticalWithoutException("Installation Finished - User cancelled installation of selected components intermediately.");
            }
        }

        /// <summary>
        /// Unlike the other outcomes, this one makes the log-save button and its checkbox visible.
        /// The message is picked in order: package-install workflow, then an aborted download
        /// (integrity wording if the download page's controller reports a cancelled extraction or
        /// integrity check, else download wording), then the general failure message. The advice
        /// text is always appended after a space, including in the additional-tool branch.
        /// </summary>
        private void SetFailedInstallationStatus()
        {
            checkBoxsenLogs.Visible = true;
            btnSaveLog.Visible = true;

            pbPictureBox.Image = Resources.Failed;
            lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Failed);

            string finishingMessage = string.Empty;
            if (_model.WzdWorkflowType == WizardWorkflowTypes.AutomationBuilderPackageInstall)
                finishingMessage = InstallerProductResources.AB_Installation_Package_Failure_Message;
            else if (_isDownloadAborted)
            {
                DownloadIntegrityExtractModel downloadModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                // Either cancellation flag alone is enough to choose the integrity wording.
                if (downloadModel.Controller.IsExtractionCanceled 
                    || downloadModel.Controller.IsIntegrityCheckCanceled)
                    finishingMessage = Resources.AB_Integrity_Failure_Message;
                else
                {
                    finishingMessage = Resources.AB_Download_Failure_Message;
                    // Only this branch replaces the status label set at the start of the method.
                    lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Failure_Staus_Message);
                }
            }
            else
                finishingMessage = InstallerProductResources.AB_Installation_Failure_Message;

            //check workflow type for additional tools
            if (_model.WzdWorkflowType.Equals(WizardWorkflowTypes.AdditionalToolsInstall)
                || _model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadAndIntegrityCheckAdditionalTool))
            {
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message + " " + 
                    InstallerProductResources.Failed_Installation_Advice_Message);
            }
            else
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, finishingMessage + " " + InstallerProductResources.Failed_Installation_Advice_Message);

            // The log line depends only on the download-abort field, not on the workflow.
            if (_isDownloadAborted)
            {
                Log.Summary.LogErrorWithoutException("\t Download Finished - Failed to download user selected components.");
            }
            else
            {
                Log.Summary.LogErrorWithoutException("\t Installation Finished - Failed to install user selected components.");
            }
        }

        /// <summary>
        /// Starts with the general success label and icon, then lets the workflow adjust them: the
        /// two download workflows replace both label and message, while the additional-tools and
        /// default installation branches also call ShowAdditionalToolUpdateMsg. The final log line
        /// reads the labels after all changes, so it records what the user sees.
        /// </summary>
        private void SetSuccessfulInstallationStatus()
        {
            lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Success);
            
            //download workflows component success
            pbPictureBox.Image = Resources.Success;
            // Workflows are tested in order, and the last else catches every workflow not named
            // here.
            if (_model.WzdWorkflowType ==  WizardWorkflowTypes.DownloadOfflineInstallData)
            {
                lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_DownloadOfflineData_Status_Success);
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Success_Message);
            }
            else if (_model.WzdWorkflowType == WizardWorkflowTypes.AutomationBuilderPackageInstall)
            {
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_Package_Success_Message);
            }
            else if(_model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadAdditionalTools))
            {
                lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_DownloadOffline_Additional_Status_Success);
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Additional_Tool_Success_Message);
            }
            //workflow type additional Tools installation success
            else if (_model.WzdWorkflowType.Equals(WizardWorkflowTypes.AdditionalToolsInstall))
            {
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installed_Additional_Tool_Success_Message);
                ShowAdditionalToolUpdateMsg();
            }
            else
            {
                lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Success_Message);
                ShowAdditionalToolUpdateMsg();
            }

            Log.Summary.LogInformation("{0}-{1}", lblStatus.Text, lblInstallFinish.Text);
        }

        //Checks if Custom Additional Tool or Automation Builder update is available
        public void ShowAdditionalToolUpdateMsg()
        {
            // When called from the default success branch, only the first flag can be true, and
            // only for IntegrityCheck or FreshInstall; from the additional-tools branch, only the
            // second can be true.
            bool isWorkFlowAdditionalInstall = _model.WzdWorkflowType == WizardWorkflowTypes.IntegrityCheck || _model.WzdWorkflowType == WizardWorkflowTypes.FreshInstall;
            bool isWorkFlowAdditionalInstallAndDownload = _model.WzdWorkflowType == WizardWorkflowTypes.DownloadAndIntegrityCheckAdditionalTool || _model.WzdWorkflowType == WizardWorkflowTypes.AdditionalToolsInstall;

            // Nothing changes unless this InstallerDataMgr.Instance flag is set; the
            // service-update check runs only in that case.
            if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
            {
                bool isServiceUpdatesChecked = _model.CheckIfServiceUpdates();
                // Both sides are already computed bools, so & gives the same result as &&. If
                // neither branch matches, the picture box and label keep their designer values.
                if (isWorkFlowAdditionalInstall & isServiceUpdatesChecked)
                {
                    pbUpdateToolsInfo.Image = Resources.information;
                    lblUpdateToolsInfo.Text = Resources.Info_Update_Tools;
                }
                else if (isWorkFlowAdditionalInstallAndDownload & isServiceUpdatesChecked)
                {
                    pbUpdateToolsInfo.Image = Resources.information;
                    lblUpdateToolsInfo.Text = Resources.Info_Update_AB;
                }
            }
        }

        #region Event Functions

        // Loads the view's controls with the model data
        private void FinishPageView_Load(object sender, EventArgs e)
        {
            // The argument checks run before the try, so whatever they do happens outside the
            // fallback handling below.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            // Any exception from loading, the two ApplicationInsightsDataController calls or
            // bringing the window forward lands in the fallback; the steps after the one that
            // threw are skipped, so a failure in LoadUIData means neither data call runs.
            try
            {
                LoadUIData();
                ApplicationInsightsDataController.SendInstallerBasicInformationToAzure(_model.WzdWorkflowType);
                ApplicationInsightsDataController.SendComponentInformationToAzure();

                Utility.BringRunningAppToFront(Process.GetCurrentProcess());
            }
            catch (Exception ex)
            {
                // This fallback text is a fixed literal, not a localized resource like the other
                // status texts.
                lblStatus.Text = "Failed";
                pbPictureBox.Image = Resources.Failed;
                Log.Detailed.HandleException("Failed to load finish page view!", ex);
            }
        }

        /// <summary>
        /// All exceptions from deleting the backup copy are caught and only logged at information
        /// level, so this never throws to its caller.
        /// </summary>
        private void DeleteIfSetupCopiedDataExist()
        {
            try
            {
                InstallerSetUpBackUpData setUpBackupData = new InstallerSetUpBackUpData();
                setUpBackupData.DeleteSetUpDataWhenInstallFinished();
            }
            catch 
            {
                Log.Detailed.LogInformation("Error while deleting the copy of set up data copied in temp.");
            }
        }

        // Updates the model when user selects the check box for launch application on finish
        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            // Only records the choice in the model; this class does not act on it.
            _model.IsLaunchAppOnFinish = chkLaunchApp.Checked;
        }

        // Handles the selection of a node on the tree view control
        private void xmlTvFinish_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            // The handler only logs, through HandleException, any exception that reaches it.
            try
            {
                // Nothing to do
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to update selected node information!", ex);
            }
        }

        // Event handler for viewing the links and information
        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            // Handled entirely by the static method on StartPageNewView.
            StartPageNewView.GetLinksAndInformation();
        }

        private void btnOfflineRemote_Click(object sender, EventArgs e)
        {
        }

        // Event handler for show log button click
        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // The model opens the log; the view passes nothing to it.
            _model.ShowInstallLog();
        }
        #endregion

        #endregion

        #region Public properties

        // Return the models for the wizard engine
        public AbstractPageModel Model
        {
            // Returns the same instance passed to the constructor, typed as the base page model.
            get
            {
                return _model;
            }
        }

        #endregion Public properties

        #region IWizardPage Members
        // Load the widgets with data
        public void LoadUIData()
        {
            // Load the information for the tree view widget
            LoadXmlTreeViewControl();

            // Runs after the tree load, so the flags copied from earlier pages are already in the
            // model.
            _model.SetPageFooterBehavior();
        }

        // Save the widget selections to the model
        public void SaveUIData()
        {
            // Nothing to do
        }

        #endregion

        # region Private Member Functions

        /// <summary>
        /// Called from the continuation in CopyOfflineInstallationData on the UI thread; it needs
        /// the form that method created. Closing the form ends its ShowDialog call.
        /// </summary>
        public void StopReportingProgress()
        {
            _copyOfflineDataForm.SetMessageText("Copying of Packages completed.");
            _copyOfflineDataForm.Close();
        }
        /// <summary>
        /// Order matters: the form is created and the scheduler captured on the calling UI thread,
        /// the copy starts on a pool task, and its continuation is queued to the UI scheduler.
        /// ShowDialog then blocks in a modal message loop, which is what lets the continuation run;
        /// when the continuation closes the form, ShowDialog returns and the app is brought to the
        /// front.
        /// </summary>
        public void CopyOfflineInstallationData()
        {
            _copyOfflineDataForm = new CopyOfflineDataForm();

            // Get the UI synchronization context task scheduler so that Close() can be invoked from the UI thread
            TaskScheduler uiSynchronizationContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // Start the offline data copy
            Task.Factory.StartNew(() => _copyOfflineDataForm.CreateOfflineInstallation(_model))
               .ContinueWith((t) =>
               {
                   // On a fault the error is logged, the form is closed and the innermost
                   // exception's message is shown; otherwise StopReportingProgress sets the
                   // completion text and closes the form.
                   if (t.IsFaulted)
                   {
                       Log.Detailed.HandleException("Failed to create offline installation data!", t.Exception);
                       _copyOfflineDataForm.Close();
                       // GetBaseException unwraps the AggregateException that the task wraps
                       // around the copy's error.
                       Utility.ShowErrorDialog(t.Exception.GetBaseException().Message, this);
                   }
                   else
                   {
                       StopReportingProgress();
                   }
               }, uiSynchronizationContextTaskScheduler);

            // Show the dialog form at the center of the screen 
            _copyOfflineDataForm.ShowDialog();
            Utility.BringRunningAppToFront(Process.GetCurrentProcess());
        }


        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is saved unless the user confirms the dialog; the checkbox state goes to
                // the model as the second argument along with the chosen path.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Zip Files | *.Zip";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    _model.SaveOrSendErrorReport(sfd.FileName, checkBoxsenLogs.Checked);
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the dialog or from saving are shown to the user rather than
                // propagated.
                Utility.ShowErrorDialog(ex.Message, this);
            }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Disposes the designer's components container, if any, before the base control cleans up
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


    }
}
