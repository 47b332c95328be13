/*
 * Shows the last page of the installer wizard. On load it takes the result XML left by an earlier
 * page model: the uninstall page, the download/integrity page or the installation page. It fills
 * the tree view with that XML, then sets the icon, status text and message from the outcome and
 * the wizard workflow type. The call order is Load, then LoadUIData, then LoadXmlTreeViewControl,
 * then UpdateInstallationStatus. That last step relies on the restart and abort flags and the
 * isDownloadAborted field that the tree load sets. The page also offers log saving and a
 * launch-on-finish option. It can copy the downloaded packages to an empty folder on a background
 * task while a modal progress form is shown.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DRAVEVIO.DAB.DriveApplication.Engineering.VersionDetails;
    using DRAVEVIO.TELRINIA.DRenviLia.Core;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;
    using DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;
    using DRAVEVIO.TELRINIA.Installer.ProductResources;

    /// <summary>
    /// Class that implements installation finish view active.
    /// </summary>
    public class FinishPageView : UserControl, IWizardPageView
    {
        /// <summary>
        /// Controls created in InitializeComponent. xmlTvFinish shows the result tree, and
        /// pbPictureBox, lblStatus and lblInstallFinish carry the outcome chosen by
        /// UpdateInstallationStatus.
        /// </summary>
        private XmlWinTreeView xmlTvFinish;
        private SplitContainer splitContainerMain;
        private TableLayoutPanel tblFinishPageMain;
        private PictureBox pbPictureBox;
        private Label lblStatus;
        private Button btnLinksAndInfo;
        private CheckBox chkLaunchApp;
        private Label lblInstallFinish;
        private TableLayoutPanel tblFinshPageData;
        private Button btnShowLog;
        private Button btnSaveLog;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Made visible by the failure branch of UpdateInstallationStatus. Its checked state is
        /// passed to SaveOrSendErrorReport when the log is saved.
        /// </summary>
        private CheckBox checkBoxsenLogs;
        /// <summary>
        /// These two controls are filled only by ShowAdditionalToolUpdateMsg and keep their
        /// designer state otherwise.
        /// </summary>
        private Label lblUpdateToolsInfo;
        private PictureBox pbUpdateToolsInfo;

        /// <summary>
        /// The model object associated with this view.
        /// </summary>
        private FinishPageModel model = null;

        /// <summary>
        /// The form showing the progress of copying the offline data.
        /// </summary>
        private CopyOfflineDataForm copyDataFrm = null;

        /// <summary>
        /// Flag indicates the Download is cancelled in between.
        /// </summary>
        private bool isDownloadAborted = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the FinishPageView class.
        /// </summary>
        /// <param name="pageData">The page data model object instance.</param>
        public FinishPageView(FinishPageModel pageData)
        {
            // The model is stored before the designer setup, so every handler wired there finds it
            // already set when it fires.
            model = pageData;
            InitializeComponent();
        }

        /// <summary>
        /// Loads the XML tree view control with input xml data.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            AbstractPageModel prevPageModel = null;
            DownloadIntegrityExtractModel downloadIntegrityModel = null;
            string outputXmlData = string.Empty;
            // A new tree model is created on each call, so the tree shows only the data of this
            // load.
            this.model.XmlTvModel = new XmlTreeModel();

            InstallationPageModel installPageModel = null;

            if (this.model.FindPreviousPageModel(typeof(InstallationPageModel)) != null)
            {
                installPageModel = this.model.FindPreviousPageModel(typeof(InstallationPageModel)) as InstallationPageModel;
            }

            // Picks which earlier page supplies the result XML. An aborted uninstall comes first,
            // then a skipped installation page (download page data), and otherwise the
            // installation page. In the uninstall branch the restart and abort flags are not
            // copied, so they keep the values the model already had.
            if (this.model.IsUninstallProcessAborted)
            {
                prevPageModel = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));

                if (prevPageModel != null)
                {
                    UninstallationPageModel uninstallModel = prevPageModel as UninstallationPageModel;
                    outputXmlData = uninstallModel.OutputXmlData;
                }
            }
            else if (this.model.IsInstallationPageSkipped)
            {
                prevPageModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                if (prevPageModel != null)
                {
                    downloadIntegrityModel = prevPageModel as DownloadIntegrityExtractModel;
                    outputXmlData = downloadIntegrityModel.OutputXmlData;
                }

                // No installation page ran on this path, so the restart and abort flags come from
                // the download/integrity page.
                this.model.IsSetupReqRestartOnFinish = downloadIntegrityModel.IsSetupReqRestartOnFinish;
                this.model.IsSetupReqForceRestart = downloadIntegrityModel.IsSetupReqForceRestart;
                this.model.IsSetupProcessAborted = downloadIntegrityModel.IsSetupProcessAborted;
            }
            else
            {
                prevPageModel = this.model.FindPreviousPageModel(typeof(InstallationPageModel));
                InstallationPageModel installationModel = null;
                if (prevPageModel != null)
                {
                    installationModel = prevPageModel as InstallationPageModel;
                    outputXmlData = installationModel.OutputXmlData;
                }

                // Copies the restart and abort flags the installation page recorded;
                // UpdateInstallationStatus reads them next.
                this.model.IsSetupReqRestartOnFinish = installationModel.IsSetupReqRestartOnFinish;
                this.model.IsSetupReqForceRestart = installationModel.IsSetupReqForceRestart;
                this.model.IsSetupProcessAborted = installationModel.IsSetupProcessAborted;
            }

            // The uninstall and installation branches did not fetch the download page, so it is
            // looked up here. That lets download-abort detection work on every path.
            if (downloadIntegrityModel == null)
            {
                downloadIntegrityModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
            }

            // Without a download page the list is empty, which later yields isDownloadAborted =
            // false.
            IList<IXmlTreeModelNode> prodUpdates = downloadIntegrityModel == null ? new List<IXmlTreeModelNode>() : downloadIntegrityModel.CompXmlModelNodeList;

            // Keeps components whose status is anything but SetupPerformed. For example, with
            // three components where two are SetupPerformed and one is Aborted, modifiedList has 1
            // entry and isDownloadAborted becomes true. A null list gives false.
            var modifiedList = prodUpdates != null ? prodUpdates.ToList().FindAll(comp => comp.Status != XmlTreeModelNodeStatusTypes.SetupPerformed) : null;
            this.isDownloadAborted = modifiedList != null && modifiedList.Count > 0;

            // Builds the tree from the chosen XML in install mode. An empty string is passed when
            // no source page was found.
            this.model.XmlTvModel.LoadFromXmlData(outputXmlData, InstallationMode.Install, null);
            this.xmlTvFinish.LoadTreeView(this.model.XmlTvModel, XmlTreeViewFilterTypes.ShowInstallationPackageDetails);

            // Runs last because it reads the flags and isDownloadAborted set above.
            this.UpdateInstallationStatus(outputXmlData);
        }

        /// <summary>
        /// Upaate the installation finial status based on XML Query.
        /// </summary>
        /// <param name="inputXmlData">Input XML data.</param>
        private void UpdateInstallationStatus(string inputXmlData)
        {
            // Parses the result XML and saves a copy into the application log directory, under the
            // file name read from the app settings key. The status is then chosen from the same
            // parsed data.
            XMLParameters installerStatusXmlData = new XMLParameters();
            installerStatusXmlData.LoadXmlString(inputXmlData);
            installerStatusXmlData.SaveXml(Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE)));

            // The branches are checked in this order: forced restart, then abort, then failure,
            // then success. Abort applies when any element under /Product/OptionSet has a status
            // attribute equal to the Aborted description, or the model flag is set. Because abort
            // is checked before failure, nodes with SetupPerformed and Aborted statuses show as
            // aborted, not failed.
            if (this.model.IsSetupReqForceRestart)
            {
                this.pbPictureBox.Image = Resources.Windows_Restart;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_WindowsRestart);
                this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_WindowsRestart_Message);
                Log.Detailed.LogCriticalWithoutException("Application triggered force windows restart.");
            }
            else if (installerStatusXmlData.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Aborted) + "']") || this.model.IsSetupProcessAborted)
            {
                // Aborted outcome. The message is chosen first and the log text after it, each by
                // its own order of cases.
                this.pbPictureBox.Image = Resources.Aborted;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Aborted);

                string finalMsg = string.Empty;

                // Message order: the package download-and-install workflow first, then an aborted
                // uninstall, then an aborted download, and otherwise the generic
                // installation-aborted text. For an aborted download, the offline workflows get
                // the integrity text and all others get the download text.
                if (model.WzdWorkflowType == WizardWorkflowTypes.InstallPackageDownloadAndInstall)
                    finalMsg = Resources.AB_Installation_Package_Aborted_Message;
                else if (this.model.IsUninstallProcessAborted)
                {
                    finalMsg = InstallerProductResources.AB_Uninstallation_Aborted_Message;
                }
                else if (this.isDownloadAborted == true)
                {
                    DownloadIntegrityExtractModel prevModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;

                    if (this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation || this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation_AdditionalPackages)
                        finalMsg = Resources.AB_Integrity_Aborted_Message;
                    else
                        finalMsg = Resources.AB_Download_Aborted_Message;
                }
                else
                {
                    finalMsg = InstallerProductResources.AB_Installation_Aborted_Message;
                }

                // In these two workflows the message chosen above is replaced by the
                // additional-tool failure text.
                if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OTA_DAppSkipPageFlow) || this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OfflineInstallation_AdditionalPackages))
                {
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message);
                }
                else
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, finalMsg);

                // The log line follows the uninstall, then download, then installation order,
                // without regard to workflow.
                if (this.model.IsUninstallProcessAborted)
                {
                    Log.Detailed.LogCriticalWithoutException("The uninstall before installation process was aborted by user ");
                }
                else if (this.isDownloadAborted)
                {
                    Log.Detailed.LogCriticalWithoutException("\t Download Finished - User cancelled download of selected components intermediately.");
                }
                else
                {
                    Log.Detailed.LogCriticalWithoutException("Installation Finished - User cancelled installation of selected components intermediately.");
                }
            }
            else if (installerStatusXmlData.QueryExists("/Product/OptionSet//*[@status != '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.SetupPerformed) + "']"))
            {
                // Failure outcome: at least one element under OptionSet has a status attribute
                // that differs from SetupPerformed. By XPath comparison rules, an element without
                // a status attribute does not match, so only explicit statuses count. Here the
                // save-log button and send-logs box are shown.
                this.checkBoxsenLogs.Visible = true;
                this.btnSaveLog.Visible = true;
                this.pbPictureBox.Image = Resources.Failed;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Failed);

                string finalMsg = string.Empty;

                if (model.WzdWorkflowType == WizardWorkflowTypes.InstallPackageDownloadAndInstall)
                    finalMsg = InstallerProductResources.AB_Installation_Package_Failure_Message;
                else if (this.isDownloadAborted == true)
                {
                    DownloadIntegrityExtractModel prevModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;

                    // An extraction or integrity cancel gets the integrity failure text. A plain
                    // download failure also overrides the status label set just above.
                    if (prevModel.IsExtractionCanceled || prevModel.IsIntegrityCheckCanceled)
                        finalMsg = Resources.AB_Integrity_Failure_Message;
                    else
                    {
                        finalMsg = Resources.AB_Download_Failure_Message;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Failure_Staus_Message);
                    }
                }
                else
                    finalMsg = InstallerProductResources.AB_Installation_Failure_Message;

                // As in the aborted branch, these two workflows always show the additional-tool
                // failure text.
                if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OTA_DAppSkipPageFlow) || this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OfflineInstallation_AdditionalPackages))
                {
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Additional_Tool_Package_Failure_Message);
                }
                else
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, finalMsg);

                // Picks the error log line by whether any download component ended without
                // SetupPerformed.
                if (this.isDownloadAborted)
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
                // Success outcome. The generic status label is set first and then overridden for
                // the two download-only workflows.
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Success);
                this.pbPictureBox.Image = Resources.Success;

                if (this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationData)
                {
                    this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_DownloadOfflineData_Status_Success);
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Success_Message);
                }
                else if (this.model.WzdWorkflowType == WizardWorkflowTypes.InstallPackageDownloadAndInstall)
                {
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_Package_Success_Message);
                }
                else if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.DAppOTA_DownloadOfflineData))
                {
                    this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_DownloadOffline_Additional_Status_Success);
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Additional_Tool_Success_Message);
                }
                else if (this.model.WzdWorkflowType.Equals(WizardWorkflowTypes.OTA_DAppSkipPageFlow))
                {
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installed_Additional_Tool_Success_Message);
                    // Only this branch and the default branch check for tool updates; the
                    // download-only and package workflows do not.
                    ShowAdditionalToolUpdateMsg();
                }
                else
                {
                    this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Success_Message);
                    ShowAdditionalToolUpdateMsg();
                }

                // Records the final status and message texts exactly as shown to the user.
                Log.Detailed.LogInformation("{0}-{1}", lblStatus.Text, lblInstallFinish.Text);
            }
        }

        /// <summary>
        /// Sets the info icon and text only when the installer database flag is on and the model
        /// reports new service updates. OfflineInstallation and OtaInstallation get one text, and
        /// the two additional-package workflows get another. In any other case the controls are
        /// left untouched.
        /// </summary>
        public void ShowAdditionalToolUpdateMsg()
        {
            bool isReinstallOrUpdateFlow = (this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation || this.model.WzdWorkflowType == WizardWorkflowTypes.OtaInstallation);
            bool isInstallOrUpdateATFlow = (this.model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation_AdditionalPackages || this.model.WzdWorkflowType == WizardWorkflowTypes.OTA_DAppSkipPageFlow);
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                bool isNewServicesUpdates = this.model.CheckIfServiceUpdates();
                if (isReinstallOrUpdateFlow && isNewServicesUpdates)
                {
                    pbUpdateToolsInfo.Image = Resources.information;
                    lblUpdateToolsInfo.Text = Resources.Info_Update_Tools;
                }
                else if (isInstallOrUpdateATFlow && isNewServicesUpdates)
                {
                    pbUpdateToolsInfo.Image = Resources.information;
                    lblUpdateToolsInfo.Text = Resources.Info_Update_AB;
                }
            }
        }

        /// <summary>
        /// Erroe handler for Form Load event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event object instance</param>
        private void FinishPageView_Load(object sender, EventArgs e)
        {
            // These checks hold because the handler is wired to Load and receives the sender and
            // event arguments.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            // Any exception from loading the tree or status ends here. Only the status label and
            // icon are switched to the failed state, and the message label keeps whatever text it
            // had.
            try
            {
                this.LoadUIData();
                // Brings the installer window to the foreground once the page is filled.
                Utility.BringRunningAppToFront(Process.GetCurrentProcess());
            }
            catch (Exception ex)
            {
                this.lblStatus.Text = "Failed";
                this.pbPictureBox.Image = Resources.Failed;
                Log.Detailed.HandleException("Failed to load finish page view!", ex);
            }
        }

        /// <summary>
        /// Deletes the copy of the set up data made in temp, if any.
        /// </summary>
        private void DeleteIfSetupCopiedDataExist()
        {
            // Any exception while removing the temp copy of setup data is swallowed and logged at
            // information level, so the caller carries on.
            try
            {
                InstallerSetUpBackUpData setUpBackUpData = new InstallerSetUpBackUpData();
                setUpBackUpData.DeleteSetUpDataWhenInstallFinished();
            }
            catch
            {
                Log.Detailed.LogInformation("Error while deleting the copy of set up data copied in temp.");
            }
        }

        /// <summary>
        /// Updates the model of the page accordingly
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event object instance</param>
        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the model's launch-on-finish flag in step with the checkbox on every change.
            this.model.IsLaunchAppOnFinish = this.chkLaunchApp.Checked;
        }

        /// <summary>
        /// Handler for selection change event in the tree view
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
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
        /// To handle button click
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            // Delegates to the static links-and-information routine of the start page view.
            StartPageNewView.GetLinksAndInformation();
        }

        /// <summary>
        /// To handle button click for offline remote installation
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnOfflineRemote_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// To handle button click for show log button
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // Showing the install log is left to the model.
            this.model.ShowInstallLog();
        }

        #region IWizardPageView Members

        /// <summary>
        /// Gets the page model associated with the view
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                return this.model;
            }
        }

        /// <summary>
        /// Real UI Data loading for this page.
        /// </summary>
        public void LoadUIData()
        {
            // The tree is loaded before the footer is set, so the restart and abort flags on the
            // model are already updated.
            this.LoadXmlTreeViewControl();
            this.model.SetPageFooterBehavior();
        }

        /// <summary>
        /// Saves the UI data to the model
        /// </summary>
        public void SaveUIData()
        {
            // Runs only when the tree has a model. It writes the tree back as raw XML, then copies
            // the OptionSet tag text and the output file path into the page model.
            if (this.xmlTvFinish.Model != null)
            {
                this.xmlTvFinish.Model.SaveAsXmlRawData(InstallationMode.Install, false);
                this.model.OutputXmlData = this.xmlTvFinish.Model.OptionSetXmlInfo.Tag.ToString();
                this.model.OutputXmlFullFilePath = this.xmlTvFinish.Model.OutputXmlFileFullPath;
            }
        }
        #endregion

        /// <summary>
        /// Stop reporting progress once its done.
        /// </summary>
        public void StopReportingProgress()
        {
            // Runs on the UI thread as the continuation of the copy task. Closing the form ends
            // the modal ShowDialog in CopyOfflineInstallationData. It relies on copyDataFrm having
            // been created by that method.
            copyDataFrm.SetMessageText("Copying of Packages completed.");
            copyDataFrm.Close();
        }

        /// <summary>
        /// Shows the dialog for the user to select the start path for copying of selected AB installation detailes.
        /// </summary>
        public void CopyOfflineInstallationData()
        {
            // Copying is offered only when every downloaded component reached SetupPerformed;
            // otherwise the method returns without any message.
            if (!CheckIfAllComponentsDownloadedHaveIntegrity())
                return;
            // Cancel on this confirmation ends the method without copying.
            DialogResult result = MessageBox.Show(Resources.Button_CopyOffline_Msg, InstallerProductResources.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (result == DialogResult.OK)
            {
                string offlineInstallerSavePath = string.Empty;

                // Repeats until an existing empty folder is chosen or the dialog is cancelled.
                // SelectFolder returns null on cancel, which exits. It returns an empty string for
                // an invalid choice, which asks again. A non-empty folder shows a warning, resets
                // the path to empty and asks again.
                while (string.IsNullOrEmpty(offlineInstallerSavePath))
                {
                    offlineInstallerSavePath = SelectFolder();

                    if (offlineInstallerSavePath == null)
                    {
                        Log.Detailed.LogInformation("User cancelled the offline folder selection dialog");
                        return;
                    }

                    if (!string.IsNullOrEmpty(offlineInstallerSavePath))
                    {
                        if (IsDirectoryEmpty(offlineInstallerSavePath))
                        {
                            break;
                        }
                        else
                        {
                            Log.Detailed.LogInformation("the selected folder {0} is not empty. Please select another folder.", offlineInstallerSavePath);

                            string sMessage = string.Format(Resources.Error_Msg_DirNotEmpty, offlineInstallerSavePath);
                            MessageBox.Show(sMessage, Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            offlineInstallerSavePath = string.Empty;
                        }
                    }
                }

                // At this point the path names an existing, empty folder.
                CopyOfflineInstallationData(offlineInstallerSavePath);
            }
        }

        /// <summary>
        /// Store the input filepath and starts the CopyOfflineDataForm which shows the progress for the copy.
        /// </summary>
        /// <param name="offlineInstallerSavePath">The destination path.</param>
        public void CopyOfflineInstallationData(string offlineInstallerSavePath)
        {
            // The path is stored on the model because the copy form receives the whole model and
            // not the path alone.
            this.model.CopyOfflineDataPath = offlineInstallerSavePath;

            copyDataFrm = new CopyOfflineDataForm();
            // The scheduler is captured here on the UI thread, so the continuation that closes the
            // form runs on that thread.
            var synchronizeContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The copy runs on a thread-pool task. ContinueWith without options runs whether the
            // copy completes or faults, so the progress form is closed in both cases.
            System.Threading.Tasks.Task.Factory.StartNew(() => copyDataFrm.CreateOfflineInstallation(this.model)).ContinueWith(_ => StopReportingProgress(), synchronizeContextTaskScheduler);
            // Blocks in a modal loop until StopReportingProgress closes the form; the continuation
            // is processed through that loop's message pump.
            copyDataFrm.ShowDialog();
            Utility.BringRunningAppToFront(Process.GetCurrentProcess());
        }

        /// <summary>
        /// Checks if the installation is OTA and all components are successfully downloaded.
        /// </summary>
        /// <returns>true if all components are downloaded and have integrity ok.</returns>
        public bool CheckIfAllComponentsDownloadedHaveIntegrity()
        {
            // Returns true only when no component has a status other than SetupPerformed. An empty
            // component list also gives true, since zero non-performed entries remain.
            bool isExist = false;
            var prevModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));

            DownloadIntegrityExtractModel downloadIntegrityModel = prevModel as DownloadIntegrityExtractModel;
            IList<IXmlTreeModelNode> prodUpdates = downloadIntegrityModel.CompXmlModelNodeList;

            // For example, four components with one still Downloaded leave one entry here, so the
            // method returns false.
            var modifiedList = prodUpdates.ToList().FindAll(comp => comp.Status != XmlTreeModelNodeStatusTypes.SetupPerformed);

            if (modifiedList != null && modifiedList.Count == 0)
            {
                isExist = true;
            }

            return isExist;
        }

        /// <summary>
        /// Opens the FolderBrowserDialog and returns the selected path.
        /// </summary>
        /// <returns>The selected path, an empty string if the selection is invalid, or null if the dialog was cancelled.</returns>
        private static string SelectFolder()
        {
            // Has three outcomes. An existing chosen folder returns its path. An empty or
            // non-existent selection shows a warning and returns an empty string. Cancelling
            // returns null.
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();

            folderDlg.Description = Resources.BrowseFolderDlg_Title_Msg;

            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                if (string.IsNullOrEmpty(folderDlg.SelectedPath))
                {
                    MessageBox.Show(Resources.Error_Msg_CopyPathNull, Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    Log.Detailed.LogInformation(Resources.Error_Msg_CopyPathNull);

                    return string.Empty;
                }
                else if (!string.IsNullOrEmpty(folderDlg.SelectedPath) && !Directory.Exists(folderDlg.SelectedPath))
                {
                    string sMessage = string.Format(Resources.Error_Msg_DirDoesNotExist, folderDlg.SelectedPath);
                    MessageBox.Show(sMessage, Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return string.Empty;
                }
                else
                {
                    return folderDlg.SelectedPath;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if the Directory is empty or not
        /// </summary>
        /// <param name="path">Path where directory existance should check.</param>
        /// <returns>true if no subdir and no files in the directory, false otherwise.</returns>
        public bool IsDirectoryEmpty(string path)
        {
            // Any stops at the first file or subfolder found, so large folders are not fully
            // listed. A missing path makes the enumeration throw.
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Shows a save file dialog to save the DAB logs as Zip file,User can keep Send Logs Mode On.
        /// </summary>
        /// <param name="sender">The button click operation</param>
        /// <param name="e">The instance containing the event data.</param>
        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // The chosen file name and the send-logs checkbox go to the model. Any exception,
                // from the dialog or the model, is shown in an error dialog instead of
                // propagating.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Zip Files | *.Zip";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.model.SaveOrSendErrorReport(saveFileDialog.FileName, checkBoxsenLogs.Checked);
                }
            }
            catch (Exception ex)
            {
                Utility.ShowErrorDialog(ex.Message, this);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is disposed here; the base call disposes the
            // child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishPageView));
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
            this.lblUpdateToolsInfo = new Label();
            this.tblFinishPageMain = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)this.splitContainerMain).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tblFinshPageData.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pbPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pbUpdateToolsInfo).BeginInit();
            this.tblFinishPageMain.SuspendLayout();
            this.SuspendLayout();

            // splitContainerMain
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.Controls.Add(this.xmlTvFinish);
            this.splitContainerMain.Panel2.Controls.Add(this.tblFinshPageData);

            // xmlTvFinish
            resources.ApplyResources(this.xmlTvFinish, "xmlTvFinish");
            this.xmlTvFinish.IsDisplayCheckBox = false;
            this.xmlTvFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvFinish.Name = "xmlTvFinish";
            this.xmlTvFinish.ShowNodeToolTips = true;
            this.xmlTvFinish.AfterSelect += new TreeViewEventHandler(this.xmlTvFinish_AfterSelect);

            // tblFinshPageData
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

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnSaveLog, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxsenLogs, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // btnSaveLog
            this.btnSaveLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.UseVisualStyleBackColor = false;
            this.btnSaveLog.Click += new EventHandler(this.btnSaveLog_Click);

            // checkBoxsenLogs
            resources.ApplyResources(this.checkBoxsenLogs, "checkBoxsenLogs");
            this.checkBoxsenLogs.Name = "checkBoxsenLogs";
            this.tableLayoutPanel1.SetRowSpan(this.checkBoxsenLogs, 2);
            this.checkBoxsenLogs.UseVisualStyleBackColor = true;

            // chkLaunchApp
            resources.ApplyResources(this.chkLaunchApp, "chkLaunchApp");
            this.chkLaunchApp.Name = "chkLaunchApp";
            this.chkLaunchApp.UseVisualStyleBackColor = true;
            this.chkLaunchApp.CheckedChanged += new EventHandler(this.chkLaunchApp_CheckedChanged);

            // pbPictureBox
            resources.ApplyResources(this.pbPictureBox, "pbPictureBox");
            this.pbPictureBox.Name = "pbPictureBox";
            this.pbPictureBox.TabStop = false;

            // lblStatus
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";

            // lblInstallFinish
            resources.ApplyResources(this.lblInstallFinish, "lblInstallFinish");
            this.tblFinshPageData.SetColumnSpan(this.lblInstallFinish, 2);
            this.lblInstallFinish.Name = "lblInstallFinish";

            // btnShowLog
            this.btnShowLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnShowLog, "btnShowLog");
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.UseVisualStyleBackColor = false;
            this.btnShowLog.Click += new EventHandler(this.btnShowLog_Click);

            // btnLinksAndInfo
            this.btnLinksAndInfo.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new EventHandler(this.btnLinksAndInfo_Click);

            // pbUpdateToolsInfo
            resources.ApplyResources(this.pbUpdateToolsInfo, "pbUpdateToolsInfo");
            this.pbUpdateToolsInfo.Name = "pbUpdateToolsInfo";
            this.pbUpdateToolsInfo.TabStop = false;

            // lblUpdateToolsInfo
            resources.ApplyResources(this.lblUpdateToolsInfo, "lblUpdateToolsInfo");
            this.lblUpdateToolsInfo.Name = "lblUpdateToolsInfo";
            this.lblUpdateToolsInfo.AutoSize = true;

            // tblFinishPageMain
            resources.ApplyResources(this.tblFinishPageMain, "tblFinishPageMain");
            this.tblFinishPageMain.Controls.Add(this.splitContainerMain, 0, 0);
            this.tblFinishPageMain.Name = "tblFinishPageMain";

            // FinishPageView
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tblFinishPageMain);
            this.Name = "FinishPageView";
            this.Load += new EventHandler(this.FinishPageView_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainerMain).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tblFinshPageData.ResumeLayout(false);
            this.tblFinshPageData.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.pbPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pbUpdateToolsInfo).EndInit();
            this.tblFinishPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
