/*
 * Shows the outcome of an install, uninstall or offline download run as a WinForms control. On
 * load it takes the result XML from an earlier wizard page model, chosen by the flow that ran, and
 * copies that model's restart and abort flags. It then fills the tree view with the XML and sets
 * the status picture, heading and message from those flags and the node status attributes. It
 * shares one FinishPageModel with the wizard: handlers write choices into it, SaveUIData writes
 * the tree's XML back, and the offline copy stores the chosen folder there before a background
 * task reads it.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    using DRAVEVIO.SolbeBex.Installer.Core;
    using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;
    using DRAVEVIO.SolbeBex.Installer.Pages.Model;
    using DRAVEVIO.SolbeBex.Installer.ProductResources;
    using DRAVEVIO.SolbeBex.Installer.Utilities;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading.Tasks;

    /// <summary>
    /// Finish page view component to show the installation results.
    /// </summary>
    public class FinishPageView : UserControl, IWizardPageView
    {
        /// <summary>
        /// page model object.
        /// </summary>
        private FinishPageModel model = null;

        /// <summary>
        /// CopyOfflineDataForm object
        /// </summary>
        private CopyOfflineDataForm copyDataFrm = null;

        /// <summary>
        /// Checks if user aborted the download before completion of installation.
        /// </summary>
        private bool isDownloadAborted = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region constructors & destructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pageData">page model</param>
        public FinishPageView(FinishPageModel pageData)
        {
            // The model is stored before the controls are built. It is first read when the Load
            // event, which InitializeComponent wires up, calls LoadUIData.
            this.model = pageData;
            this.InitializeComponent();
        }
        #endregion constructors & destructors

        #region Private Methods

        /// <summary>
        /// Loads the page xml tree view control with xml data to display the installation result.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            AbstractPageModel pageModel = null;
            DownloadIntegrityExtractModel downloadIntegrityExtractModel = null;
            string xmlData = string.Empty;

            // A new tree model is created on every call, so a repeated load never mixes nodes from
            // an earlier result into the tree.
            this.model.XmlTvModel = new XmlTreeModel();

            // Decide on the workflow to select xml file accordingly
            if (this.model.IsUninstallProcessAborted)
            {
                // In the aborted-uninstall case only the XML is taken. The restart and abort flags
                // on the finish model keep whatever values they already had.
                pageModel = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));
                if (pageModel != null)
                {
                    UninstallationPageModel uninstallationPageModel = pageModel as UninstallationPageModel;
                    xmlData = uninstallationPageModel.OutputXmlData;
                }
            }
            else if (this.model.IsInstallationPageSkipped)
            {
                // Offline workflow
                pageModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                if (pageModel != null)
                {
                    downloadIntegrityExtractModel = pageModel as DownloadIntegrityExtractModel;
                    xmlData = downloadIntegrityExtractModel.OutputXmlData;
                }
                
                // UpdateInstallationStatus picks its branch from these three flags, so they must
                // be copied before it runs at the end of this method.
                this.model.IsSetupReqRestartOnFinish = downloadIntegrityExtractModel.IsSetupReqRestartOnFinish;
                this.model.IsSetupReqForceRestart = downloadIntegrityExtractModel.IsSetupReqForceRestart;
                this.model.IsSetupProcessAborted = downloadIntegrityExtractModel.IsSetupProcessAborted;
            }
            else
            {
                // Online/custom workflow
                pageModel = this.model.FindPreviousPageModel(typeof(InstallationPageModel));
                InstallationPageModel installationModel = null;
                if (pageModel != null)
                {
                    installationModel = pageModel as InstallationPageModel;
                    xmlData = installationModel.OutputXmlData;
                }

                // This is the same flag copy as in the offline branch, here taken from the
                // installation page model.
                this.model.IsSetupReqRestartOnFinish = installationModel.IsSetupReqRestartOnFinish;
                this.model.IsSetupReqForceRestart = installationModel.IsSetupReqForceRestart;
                this.model.IsSetupProcessAborted = installationModel.IsSetupProcessAborted;
            }

            // The tree is always loaded in Install mode, whichever flow produced the XML. The All
            // filter shows every node.
            this.model.XmlTvModel.LoadFromXmlData(xmlData, InstallationMode.Install, null);
            this.xmlTvFinish.LoadTreeView(this.model.XmlTvModel, XmlTreeViewFilterTypes.All);
            // The raw XML string is passed on, not the tree model, so the status queries below run
            // against the XML text itself.
            this.UpdateInstallationStatus(xmlData);
        }

        /// <summary>
        /// Sets UI controls state based on the result xml data.
        /// </summary>
        /// <param name="inputXmlData">result xml data string object</param>
        private void UpdateInstallationStatus(string inputXmlData)
        {
            // temp code to store only the XML data which has reequired data for re run.
            // which is further used for the future re runs.

            XMLParameters xmlParameters = new XMLParameters();
            // The result XML is written to a file in the application log directory before any
            // status is chosen, so it is saved on every load whatever the outcome. The file name
            // comes from the application settings.
            xmlParameters.LoadXmlString(inputXmlData);
            xmlParameters.SaveXml(Utility.GetCombinedPath(
                    Utility.GetAppLogDirectory(),
                    Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE)));

            // logic to decide on the result of the installation.
            if (this.model.IsSetupReqForceRestart)
            {
                // set UI to restart required state.
                this.pbPictureBox.Image = Properties.Resources.Windows_Restart;
                // The outcomes are checked in a fixed order: force restart, then any Aborted node
                // or the abort flag, then any node whose status is not Success, and last success.
                // For example, a result with one Aborted and one Failed node shows the aborted
                // screen, because that branch is reached first.
                this.lblStatus.Text = string.Format(
                    CultureInfo.CurrentUICulture,
                    Properties.Resources.AB_Installation_StatusType_WindowsRestart);
                this.lblInstallFinish.Text = string.Format(
                    CultureInfo.CurrentUICulture,
                    Properties.Resources.AB_Installation_WindowsRestart_Message);
                // Even with failed or aborted nodes present, a forced restart shows only the
                // restart screen and writes a critical log entry.
                Log.Detailed.LogCriticalWithoutException("Application triggered force windows restart.");
            }
            else if (xmlParameters.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Aborted) + "']") ||
                this.model.IsSetupProcessAborted)
            {
                // set UI to install aborted state.
                this.pbPictureBox.Image = Properties.Resources.Aborted;
                // The aborted heading is always the same; only the message below it depends on the
                // flow.
                this.lblStatus.Text = string.Format(
                    CultureInfo.CurrentUICulture,
                    Properties.Resources.AB_Installation_StatusType_Aborted);
                string message = string.Empty;
                // The message is chosen in this order: no wizard workflow, then an aborted
                // uninstall, then an aborted download, then the general installation text.
                if (this.model.WzdWorkflowType == WizardWorkflowTypes.None)
                    message = Properties.Resources.AB_Installation_Package_Aborted_Message;
                else if (this.model.IsUninstallProcessAborted)
                {
                    message = InstallerProductResources.AB_Uninstallation_Aborted_Message;
                }
                else if (this.isDownloadAborted)
                {
                    // Only the two offline-installation workflows get the integrity text when a
                    // download is aborted. Every other workflow gets the download text.
                    if (this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation
                        || this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                        message = Properties.Resources.AB_Integrity_Aborted_Message;
                    else
                        message = Properties.Resources.AB_Download_Aborted_Message;
                }
                else
                {
                    message = InstallerProductResources.AB_Installation_Aborted_Message;
                }
                // For the two additional-tools workflows, the message chosen above is discarded
                // and the additional-tool failure text is shown instead.
                if(this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadOfflineForAdditionalTools) || this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OfflineInstallationForAdditionalTools))
                {
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message);
                }
                else
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        message);
                // The log line follows the same uninstall, download, install order as the message,
                // but it ignores the workflow type.
                if(this.model.IsUninstallProcessAborted)
                {
                    Log.Detailed.LogCriticalWithoutException("The uninstall before installation process was aborted by user ");
                }
                else if (isDownloadAborted)
                {
                    Log.Detailed.LogCriticalWithoutException("\t Download Finished - User cancelled download of selected components intermediately.");
                }
                else
                {
                    Log.Detailed.LogCriticalWithoutException("Installation Finished - User cancelled installation of selected components intermediately.");
                }
            }
            else if (xmlParameters.QueryExists("/Product/OptionSet//*[@status != '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Success) + "']"))
            {
                // set UI to install failed state.
                if (Utility.IsOutlookAvailable()) {
                    // This branch is reached when at least one option node has a status other than
                    // Success. Aborted nodes were handled above, so any remaining
                    // non-Success status counts as a failure. The e-mail option is offered
                    // only when Outlook is present.
                    this.checkBoxsenLogs.Visible = true;
                }
                // The save-log button appears only in this failure branch. btnSaveLog_Click later
                // checks whether checkBoxsenLogs is visible to decide between saving and sending
                // or saving only.
                this.btnSaveLog.Visible = true;
                this.pbPictureBox.Image = Properties.Resources.Failed;
                this.lblStatus.Text = string.Format(
                    CultureInfo.CurrentUICulture,
                    Properties.Resources.AB_Installation_StatusType_Failed);
                string message = string.Empty;
                // This uses the same order as the aborted branch, except that an aborted uninstall
                // has no separate failure text here.
                if (this.model.WzdWorkflowType == WizardWorkflowTypes.None)
                    message = InstallerProductResources.AB_Installation_Package_Failure_Message;
                else if (this.isDownloadAborted)
                {
                    // When the earlier page recorded a cancelled extraction or integrity check,
                    // the integrity failure text is used; otherwise the download failure text is
                    // used.
                    var downloadIntegrityExtractModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                    if(downloadIntegrityExtractModel.IsExtractionCanceled || downloadIntegrityExtractModel.IsIntegrityCheckCanceled)
                        message = Properties.Resources.AB_Integrity_Failure_Message;
                    else
                    {
                        message = Properties.Resources.AB_Download_Failure_Message;
                        // This replaces the Failed heading set a few lines above with a
                        // download-specific heading. The other failure cases keep the generic
                        // heading.
                        this.lblStatus.Text = string.Format(
                            CultureInfo.CurrentUICulture,
                            Properties.Resources.AB_Download_Failure_Staus_Message);
                    }
                }
                else
                    message = InstallerProductResources.AB_Installation_Failure_Message;
                // As in the aborted branch, the additional-tools workflows override whichever
                // message was chosen.
                if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadOfflineForAdditionalTools) || this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OfflineInstallationForAdditionalTools))
                {
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message);
                }
                else
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        message);
                // Failures are logged as errors, while aborts in the branch above are logged as
                // critical.
                if (isDownloadAborted)
                {
                    Log.Detailed.LogErrorWithoutException("\t Download Finished - Failed to download user selected components.");
                }
                else
                {
                    Log.Detailed.LogErrorWithoutException("\t Installation Finished - Failed to install user selected components.");
                }
            }
            else
            {
                // set UI to install success state.
                this.lblStatus.Text = string.Format(
                    CultureInfo.CurrentUICulture,
                    Properties.Resources.AB_Installation_StatusType_Success);
                // The success heading set above is the default; the DownloadOffline and
                // OfflineInstallationForAdvancedMode branches below replace it.
                this.pbPictureBox.Image = Properties.Resources.Success;
                // Only DownloadOfflineForAdditionalTools and the final catch-all branch call
                // ShowAdditionalToolUpdateMsg. The other success cases leave the update-tools
                // picture and label unchanged.
                if (this.model.WzdWorkflowType == WizardWorkflowTypes.DownloadOffline)
                {
                    // The DownloadOffline workflow replaces the generic success heading with its own
                    // text.
                    this.lblStatus.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        Properties.Resources.AB_DownloadOfflineData_Status_Success);
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        Properties.Resources.AB_Download_Success_Message);
                }
                else if (this.model.WzdWorkflowType == WizardWorkflowTypes.None)
                {
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        Properties.Resources.AB_Installation_Package_Success_Message);
                }
                else if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OfflineInstallationForAdvancedMode))
                {
                    // Advanced-mode offline installation replaces both the heading and the message
                    // with additional-tool download texts.
                    this.lblStatus.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        Properties.Resources.AB_DownloadOffline_Additional_Status_Success);
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        Properties.Resources.AB_Download_Additional_Tool_Success_Message);
                }
                else if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.DownloadOfflineForAdditionalTools))
                {
                    this.lblInstallFinish.Text = string.Format(
                       CultureInfo.CurrentUICulture,
                       InstallerProductResources.AB_Installed_Additional_Tool_Success_Message);
                    // The update-tools hint is shown after the success message is set, as an extra
                    // line under it.
                    ShowAdditionalToolUpdateMsg();
                }
                else
                {
                    this.lblInstallFinish.Text = string.Format(
                        CultureInfo.CurrentUICulture,
                        InstallerProductResources.AB_Installation_Success_Message);
                    ShowAdditionalToolUpdateMsg();
                }
                // The log entry is written after all the overrides above, so it records the
                // heading and message that are finally shown.
                Log.Detailed.LogInformation("{0}-{1}", this.lblStatus.Text, this.lblInstallFinish.Text);
            }
        }

        /// <summary>
        /// Show Update the additional tools message
        /// </summary>
        public void ShowAdditionalToolUpdateMsg()
        {
            // This flag is true only for the OfflineInstallation workflow.
            bool isServicePackOrOfflineFlow = model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation;
            string optDescScope = InstallerDataMgr.Instance.OptionDescriptionScope;
            // The Visibility value below works only as a two-state flag and is assigned to no
            // control. A null list and a list with one or more entries both give Visible; only an
            // empty list gives Collapsed.
            IList<string> optionSet = Utility.GetOptionSetDescFilesForAdditionalOptionDesc(optDescScope);
            //If there is no option set xmls then there is no additional tool or additional option description for real
            System.Windows.Visibility optionSetCountStatus = (optionSet == null || optionSet.Count >= 1) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // runPackage is true for the two additional-tools workflows.
            bool runPackage = model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools || model.WzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools;
            // Nothing is shown unless this flag on the installer data manager is set. In that case
            // the update-tools picture and label keep their designer values.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // Both hints below also require the model to report service updates.
                bool isServicePackPresent = model.CheckIfServiceUpdates();
                // The offline-installation hint takes precedence. The additional-tools hint is
                // shown only when this first condition fails.
                if (isServicePackOrOfflineFlow && isServicePackPresent && optionSetCountStatus == System.Windows.Visibility.Visible)
                {
                    this.pbUpdateToolsInfo.Image = Properties.Resources.information;
                    this.lblUpdateToolsInfo.Text = Properties.Resources.Info_Update_Tools;
                }
                else if (runPackage && isServicePackPresent)
                {
                    this.pbUpdateToolsInfo.Image = Properties.Resources.information;
                    // The product name fills the resource's format placeholder. This call uses the
                    // current culture because no provider is passed.
                    this.lblUpdateToolsInfo.Text = String.Format(Properties.Resources.Info_Update_AB, Utility.ApplicationProductName);

                }
            }
        }
        #endregion Private Methods

        #region event handlers

        /// <summary>
        /// event handler for form load event.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void FinishPageView_Load(object sender, EventArgs e)
        {
            // Both Require calls run before the try block, so they are outside the exception
            // handling below.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                // An exception from loading the result, for example while parsing the XML, is
                // caught below. The page then still appears with a failed state instead of
                // breaking the wizard.
                this.LoadUIData();

                // brings the current running application in case of any modal dialog invoke on install (vista/windows7)
                Utility.BringRunningAppToFront(Process.GetCurrentProcess());
            }
            catch (Exception ex)
            {
                // This literal text is not taken from the resources, unlike the heading texts in
                // UpdateInstallationStatus.
                this.lblStatus.Text = "Failed";
                this.pbPictureBox.Image = Properties.Resources.Failed;
                Log.Detailed.HandleException("Failed to load finish page view!", ex);
            }
        }

        /// <summary>
        /// Deletes the temp folder contents created as copied xml data from installation.
        /// </summary>
        private void DeleteIfSetupCopiedDataExist()
        {
            // Any error while deleting is swallowed and logged only at information level, so the
            // caller never sees it.
            try
            {
                InstallerSetUpBackUpData backupData = new InstallerSetUpBackUpData();
                backupData.DeleteSetUpDataWhenInstallFinished();
            }
            catch
            {
                Log.Detailed.LogInformation("Error while deleting the copy of set up data copied in temp.");
            }
        }

        /// <summary>
        /// Event handler for launch app(s) on exit check box check/uncheck event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            // The model is updated on every toggle, so it always holds the checkbox's current
            // state.
            this.model.IsLaunchAppOnFinish = this.chkLaunchApp.Checked;
        }

        /// <summary>
        /// Event handler for xml win tree view model changed event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void xmlTvFinish_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to update selected node information!", ex);
            }
        }

         /// <summary>
        /// Event handler for link and information button click event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            // The links and information content comes from a static method on StartPageNewView, so
            // this page shares it with that page.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            StartPageNewView.GetLinksAndInformation();
        }

        /// <summary>
        /// Event handler for offline remote button click event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void btnOfflineRemote_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handler for show log button click event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // Showing the log is handed to the page model.
            this.model.ShowInstallLog();
        }

        #endregion event handlers

        #region page model

        /// <summary>
        /// Gets page model abstarct object.
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                // The concrete FinishPageModel is exposed through its base type, as the wizard
                // page interface requires.
                return this.model;
            }
        }

        /// <summary>
        /// Loads model info to view.
        /// </summary>
        public void LoadUIData()
        {
            // The tree, the copied flags and the status texts are set up first. The footer
            // behavior is set on the same model afterwards.
            this.LoadXmlTreeViewControl();
            this.model.SetPageFooterBehavior();
        }

        /// <summary>
        /// Saves view info to model.
        /// </summary>
        public void SaveUIData()
        {
            // The tree's model is null until the tree has been loaded. In that case the finish
            // model's output fields are left unchanged.
            if (this.xmlTvFinish.Model != null)
            {
                // The save fills OptionSetXmlInfo.Tag, which is read as a string on the next line,
                // so these two calls must stay in this order.
                this.xmlTvFinish.Model.SaveAsXmlRawData(InstallationMode.Install, false);
                this.model.OutputXmlData = this.xmlTvFinish.Model.OptionSetXmlInfo.Tag.ToString();
                this.model.OutputXmlFullFilePath = this.xmlTvFinish.Model.OutputXmlFileFullPath;
            }
        }
        /// <summary>
        /// Stop the progressbar of copy data and close the form.
        /// </summary>
        public void StopReportingProgress()
        {
            // This is called from the copy task's continuation on the UI thread. It relies on
            // copyDataFrm having been created by CopyOfflineInstallationData(string).
            this.copyDataFrm.SetMessageText("Copying of Packages completed.");
            this.copyDataFrm.Close();
        }

        /// <summary>
        /// Used to create the offline installation folder based on the option selection
        /// </summary>
        public void CopyOfflineInstallationData()
        {
            // If any downloaded component is not in Success status, the copy stops here with no
            // message to the user.
            if (!CheckIfAllComponentsDownloadedHaveIntegrity())
                return;
            // The copy starts only after the user confirms with OK; Cancel ends the method.
            DialogResult result = MessageBox.Show(Properties.Resources.Button_CopyOffline_Msg, InstallerProductResources.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (result == DialogResult.OK)
            {
                string offlineInstallerSavePath = string.Empty;
                // SelectFolder returns null on Cancel, an empty string for an empty or missing
                // path, and the path otherwise. Null leaves the method, an empty string asks
                // again, and a folder that is not empty also asks again. For example, picking a
                // folder with one file shows the not-empty warning and reopens the dialog.
                while (string.IsNullOrEmpty(offlineInstallerSavePath))
                {
                    offlineInstallerSavePath = SelectFolder();
                    //Cancel button is clicked
                    if (offlineInstallerSavePath == null)
                    {
                        Log.Detailed.LogInformation("User cancelled the offline folder selection dialog");
                        return;
                    }
                    else if (!string.IsNullOrEmpty(offlineInstallerSavePath))
                    {
                        if (IsDirectoryEmpty(offlineInstallerSavePath))
                        {
                            break;
                        }
                        else
                        {
                            Log.Detailed.LogInformation("the selected folder {0} is not empty. Please select another folder.", offlineInstallerSavePath);
                            string message = String.Format(Properties.Resources.Error_Msg_DirNotEmpty, offlineInstallerSavePath);
                            MessageBox.Show(message
                               , Utility.GetApplicationName()
                               , MessageBoxButtons.OK
                               , MessageBoxIcon.Exclamation);
                            // Resetting to empty keeps the loop running so the folder dialog opens
                            // again.
                            offlineInstallerSavePath = string.Empty;
                        }
                    }
                }
                // This is reached only with an existing, empty folder that the user selected.
                CopyOfflineInstallationData(offlineInstallerSavePath);
            }
        }

        /// <summary>
        /// Creates and invokes progress bar thread to increment and updates the log 
        /// in display text box based on event received from model.logger in case 
        /// of successful files coping
        /// </summary>
        public void CopyOfflineInstallationData(string offlineInstallerSavePath)
        {
            //CallBack function to close the form 
            this.model.CopyOfflineDataPath = offlineInstallerSavePath;
            // A new progress form is created for each copy, and StopReportingProgress closes it.
            this.copyDataFrm = new CopyOfflineDataForm();
            // The scheduler is captured here on the UI thread before the task starts, so the
            // continuation later runs on this thread, where the form may be closed.
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The copy runs on a thread-pool thread and reads the target folder from the model set
            // above. ContinueWith is given no options, so the form is closed whether the task
            // completes or throws.
            Task.Factory.StartNew(() => this.copyDataFrm.CreateOfflineInstallation(this.model))
                        .ContinueWith(copystatus => this.StopReportingProgress(), scheduler);
            // ShowDialog blocks here until StopReportingProgress closes the form. The continuation
            // is posted to this thread's message queue, so it can only run once the dialog's modal
            // loop is pumping messages.
            this.copyDataFrm.ShowDialog();
            // After the dialog closes, the application window is brought back to the front.
            Utility.BringRunningAppToFront(Process.GetCurrentProcess());
        }

        /// <summary>
        /// Method to verify all files downloaded have integrity
        /// </summary>
        public bool CheckIfAllComponentsDownloadedHaveIntegrity()
        {
            // The result is true only when every component's status is Success, and that
            // includes an empty list. Any other status blocks the copy.
            bool areAllFilesIntegrityCheckedOk = false;
            // The component list comes from the download and integrity page model found in the
            // wizard history.
            var pageModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
            var downloadIntegrityExtractModel = pageModel as DownloadIntegrityExtractModel;
            IList<IXmlTreeModelNode> listToLoad = downloadIntegrityExtractModel.CompXmlModelNodeList;
            IList<IXmlTreeModelNode> unFilteredList = listToLoad;
            // ToList copies the nodes into a List so that FindAll can collect the non-Success
            // entries. For example, statuses Success and Failed leave one entry, so the result is
            // false.
            IList<IXmlTreeModelNode> updatedUnFilteredList = unFilteredList.
                    ToList().
                    FindAll(comp => comp.Status != XmlTreeModelNodeStatusTypes.Success);
            if (updatedUnFilteredList != null && updatedUnFilteredList.Count == 0)
            {
                areAllFilesIntegrityCheckedOk = true;
            }
            return areAllFilesIntegrityCheckedOk;
        }

        /// <summary>
        /// Method to select the target folder for offline file
        /// </summary>
        private static string SelectFolder()
        {
            // Each call opens a new folder dialog. A path that is empty or does not exist triggers
            // a warning and an empty return, which CopyOfflineInstallationData treats as a request
            // to choose again.
            FolderBrowserDialog browseFolderDlg = new FolderBrowserDialog();
            browseFolderDlg.Description = Properties.Resources.BrowseFolderDlg_Title_Msg;
            if (browseFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (string.IsNullOrEmpty(browseFolderDlg.SelectedPath))
                {
                    MessageBox.Show(Properties.Resources.Error_Msg_CopyPathNull
                       , Utility.GetApplicationName()
                       , MessageBoxButtons.OK
                       , MessageBoxIcon.Exclamation);
                    Log.Detailed.LogInformation(Properties.Resources.Error_Msg_CopyPathNull);
                    return string.Empty;
                }
                else if (!string.IsNullOrEmpty(browseFolderDlg.SelectedPath))
                {
                    if (!Directory.Exists(browseFolderDlg.SelectedPath))
                    {
                        string message = String.Format(Properties.Resources.Error_Msg_DirDoesNotExist, browseFolderDlg.SelectedPath);
                        MessageBox.Show(message
                               , Utility.GetApplicationName()
                               , MessageBoxButtons.OK
                               , MessageBoxIcon.Exclamation);
                        return string.Empty;
                    }
                    
                }
                return browseFolderDlg.SelectedPath;
            }
            //Cancel was clicked by  user
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Method to verify whether the directory selected is empty or not
        /// </summary>
        public bool IsDirectoryEmpty(string path)
        {
            // Both files and subfolders count as entries. Any stops at the first entry, so a large
            // folder is not listed in full. For a path that does not exist,
            // EnumerateFileSystemEntries throws DirectoryNotFoundException.
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Saves the logs as a zip file chosen by the user. The report is sent only when the send
        /// checkbox is visible, which happens in the failure branch when UpdateInstallationStatus
        /// finds mail support, and the box is checked. Any exception is shown to the user in an
        /// error dialog with its message.
        /// </summary>
        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Zip Files | *.Zip";
                if (sfd.ShowDialog() == DialogResult.OK) {
                    if (checkBoxsenLogs.Visible) {
                        this.model.SaveAndSendErrorReport(sfd.FileName, checkBoxsenLogs.Checked);
                    } else {
                        // When the checkbox is hidden, only the save-only call is made, with
                        // sending set to false.
                        this.model.SaveErrorReport(sfd.FileName, false);
                    }
                }
            } catch (Exception ex) {
                Utility.ShowErrorDialog(ex.Message, this);
            }
        }

        #endregion page model

        #region Dispose_region

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The child controls are released
            // through base.Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FinishPageView));
            this.splitContainerMain = new SplitContainer();
            this.xmlTvFinish = new XmlWinTreeView();
            this.tblFinshPageData = new TableLayoutPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btnSaveLog = new Button();
            this.checkBoxsenLogs = new CheckBox();
            this.chkLaunchApp = new CheckBox();
            this.pbPictureBox = new PictureBox();
            this.lblStatus = new Label();
            this.lblInstallFinish = new Label();
            this.btnShowLog = new Button();
            this.btnLinksAndInfo = new Button();
            this.pbUpdateToolsInfo = new PictureBox();
            this.lblUpdateToolsInfo = new System.Windows.Forms.Label();
            this.tblFinishPageMain = new System.Windows.Forms.TableLayoutPanel();
            ((ISupportInitialize)this.splitContainerMain).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tblFinshPageData.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.pbPictureBox).BeginInit();
            ((ISupportInitialize)this.pbUpdateToolsInfo).BeginInit();
            this.tblFinishPageMain.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainerMain
            //
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            //
            // splitContainerMain.Panel1
            //
            this.splitContainerMain.Panel1.Controls.Add(this.xmlTvFinish);
            //
            // splitContainerMain.Panel2
            //
            this.splitContainerMain.Panel2.Controls.Add(this.tblFinshPageData);
            //
            // xmlTvFinish
            //
            resources.ApplyResources(this.xmlTvFinish, "xmlTvFinish");
            this.xmlTvFinish.IsDisplayCheckBox = false;
            this.xmlTvFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvFinish.Name = "xmlTvFinish";
            this.xmlTvFinish.ShowNodeToolTips = true;
            this.xmlTvFinish.AfterSelect += new TreeViewEventHandler(this.xmlTvFinish_AfterSelect);
            //
            // tblFinshPageData
            //
            resources.ApplyResources(this.tblFinshPageData, "tblFinshPageData");
            this.tblFinshPageData.Controls.Add(this.tableLayoutPanel1, 1, 11);
            this.tblFinshPageData.Controls.Add(this.chkLaunchApp, 1, 2);
            this.tblFinshPageData.Controls.Add(this.pbPictureBox, 0, 0);
            this.tblFinshPageData.Controls.Add(this.lblStatus, 1, 0);
            this.tblFinshPageData.Controls.Add(this.lblInstallFinish, 0, 1);
            this.tblFinshPageData.Controls.Add(this.btnShowLog, 1, 7);
            this.tblFinshPageData.Controls.Add(this.btnLinksAndInfo, 1, 8);
            this.tblFinshPageData.Controls.Add(this.pbUpdateToolsInfo, 0, 2);
            this.tblFinshPageData.Controls.Add(this.lblUpdateToolsInfo, 1, 2);
            this.tblFinshPageData.Name = "tblFinshPageData";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnSaveLog, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxsenLogs, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // btnSaveLog
            //
            this.btnSaveLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.UseVisualStyleBackColor = false;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            //
            // checkBoxsenLogs
            //
            resources.ApplyResources(this.checkBoxsenLogs, "checkBoxsenLogs");
            this.checkBoxsenLogs.Name = "checkBoxsenLogs";
            this.tableLayoutPanel1.SetRowSpan(this.checkBoxsenLogs, 2);
            this.checkBoxsenLogs.UseVisualStyleBackColor = true;
            //
            // chkLaunchApp
            //
            resources.ApplyResources(this.chkLaunchApp, "chkLaunchApp");
            this.chkLaunchApp.Name = "chkLaunchApp";
            this.chkLaunchApp.UseVisualStyleBackColor = true;
            this.chkLaunchApp.CheckedChanged += new System.EventHandler(this.chkLaunchApp_CheckedChanged);

            //
            // pbPictureBox
            //
            resources.ApplyResources(this.pbPictureBox, "pbPictureBox");
            this.pbPictureBox.Name = "pbPictureBox";
            this.pbPictureBox.TabStop = false;

            //
            // lblStatus
            //
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";

            //
            // lblInstallFinish
            //
            resources.ApplyResources(this.lblInstallFinish, "lblInstallFinish");
            this.tblFinshPageData.SetColumnSpan(this.lblInstallFinish, 2);
            this.lblInstallFinish.Name = "lblInstallFinish";
            //
            // btnShowLog
            //
            this.btnShowLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnShowLog, "btnShowLog");
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.UseVisualStyleBackColor = false;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            //
            // btnLinksAndInfo
            //
            this.btnLinksAndInfo.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new System.EventHandler(this.btnLinksAndInfo_Click);

            //
            // pbUpdateToolsInfo
            //
            resources.ApplyResources(this.pbUpdateToolsInfo, "pbUpdateToolsInfo");
            this.pbUpdateToolsInfo.Name = "pbUpdateToolsInfo";
            this.pbUpdateToolsInfo.TabStop = false;

            //
            // lblUpdateToolsInfo
            //
            resources.ApplyResources(this.lblUpdateToolsInfo, "lblUpdateToolsInfo");
            this.lblUpdateToolsInfo.Name = "lblUpdateToolsInfo";
            this.lblUpdateToolsInfo.AutoSize = true;

            //
            // tblFinishPageMain
            //
            resources.ApplyResources(this.tblFinishPageMain, "tblFinishPageMain");
            this.tblFinishPageMain.Controls.Add(this.splitContainerMain, 0, 0);
            this.tblFinishPageMain.Name = "tblFinishPageMain";
            //
            // FinishPageView
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tblFinishPageMain);
            this.Name = "FinishPageView";
            this.Load += new System.EventHandler(this.FinishPageView_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerMain).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tblFinshPageData.ResumeLayout(false);
            this.tblFinshPageData.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.pbPictureBox).EndInit();
            ((ISupportInitialize)this.pbUpdateToolsInfo).EndInit();
            this.tblFinishPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion Dispose_region

        #region UI control member objects
        /// <summary>
        /// Main split container ui control.
        /// </summary>
        private SplitContainer splitContainerMain;

        /// <summary>
        /// Xml control component.
        /// </summary>
        private XmlWinTreeView xmlTvFinish;

        /// <summary>
        /// UI control to layout the data view.
        /// </summary>
        private TableLayoutPanel tblFinshPageData;

        /// <summary>
        /// UI control to layout the main view.
        /// </summary>
        private TableLayoutPanel tblFinishPageMain;

        /// <summary>
        /// UI control to display the status image.
        /// </summary>
        private PictureBox pbPictureBox;

        /// <summary>
        /// UI control to display installation status.
        /// </summary>
        private Label lblStatus;

        /// <summary>
        /// Installation links and information button control.
        /// </summary>
        private Button btnLinksAndInfo;

        /// <summary>
        /// Control to select option whether to lauch application post install.
        /// </summary>
        private CheckBox chkLaunchApp;

        /// <summary>
        /// UI control to display installation finish info message.
        /// </summary>
        private Label lblInstallFinish;

        /// <summary>
        /// Button control to show log file.
        /// </summary>
        private Button btnShowLog;

        /// <summary>
        /// Button control to save the log files.
        /// </summary>
        private Button btnSaveLog;
        /// <summary>
        /// ShowAdditionalToolUpdateMsg sets this picture and the label below when an update-tools
        /// hint applies.
        /// </summary>
        private PictureBox pbUpdateToolsInfo;
        private Label lblUpdateToolsInfo;
        /// <summary>
        /// This panel holds the save-log button and the send-logs checkbox side by side in the data
        /// table.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The checkbox is made visible only in the failure branch of UpdateInstallationStatus, and
        /// its visibility decides which save method btnSaveLog_Click calls.
        /// </summary>
        private CheckBox checkBoxsenLogs;
        #endregion UI control member objects
    }
}
