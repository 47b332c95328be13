/*
 * Shows the closing page of a maintenance wizard run. It copies the install and uninstall result
 * trees from earlier page models into two tree views, then picks an icon, a headline and a detail
 * message from the node statuses. The Load handler drives everything: LoadUIData calls
 * LoadXmlTreeViewControl, which takes the completed or the incomplete path. Each path fills the
 * install tree first and the uninstall tree second, and each filled tree calls
 * UpdateInstallationStatus. That order matters, because the uninstall call compares its result
 * with the status stored by the install call and may replace the labels with a combined message.
 * Two flags record which trees got data and decide the final layout, while buttons and check boxes
 * write user choices back to the model or open logs and an information page.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.View
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using DRAVEVIO.TELRINIA.RenviLia.Core;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
    using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
    using DRAVEVIO.TELRINIA.RenviLia.Utilities;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
    using DRAVEVIO.TELRINIA.Installer.ProductResources;
    using Log = DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Log;

    /// <summary>
    /// This class contains the logic to show Maintenace Tool Finish Page.
    /// </summary>
    public class MaintenaceToolFinishPageView : System.Windows.Forms.UserControl, IWizardPageView
    {
        /// <summary>
        /// <see cref="XmlWinTreeView"/> control for tree view .
        /// </summary>
        private XmlWinTreeView xmlTvFinish;

        /// <summary>
        /// <see cref="System.Windows.Forms.SplitContainer"/> control for splitting the window.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainerMain;

        /// <summary>
        /// <see cref="System.Windows.Forms.TableLayoutPanel"/> instance for table layout panel. 
        /// </summary>
        private TableLayoutPanel tblFinishPageMain;

        /// <summary>
        /// <see cref="System.Windows.Forms.PictureBox"/> control for picture box.
        /// </summary>
        private System.Windows.Forms.PictureBox pbPictureBox;

        /// <summary>
        /// <see cref="System.Windows.Forms.Label"/> instance for label status.
        /// </summary>
        private System.Windows.Forms.Label lblStatus;

        /// <summary>
        /// <see cref="System.Windows.Forms.Button"/> instance for Show Link Button.
        /// </summary>
        private System.Windows.Forms.Button btnLinksAndInfo;

        /// <summary>
        /// <see cref="System.Windows.Forms.CheckBox"/> instance for Show Check Box to Laucn Application.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLaunchApp;

        /// <summary>
        /// <see cref="System.Windows.Forms.Label"/> instance for Install Label.
        /// </summary>
        private System.Windows.Forms.Label lblInstallFinish;

        /// <summary>
        /// <see cref="System.Windows.Forms.TableLayoutPanel"/> control for finish page.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblFinshPageData;

        /// <summary>
        /// <see cref="System.Windows.Forms.Button"/> instance to Launch Log Button.
        /// </summary>
        private System.Windows.Forms.Button btnShowLog;
        
        /// <summary>
        ///  <see cref="System.Windows.Forms.Button"/> instance to Save Log Button.
        /// </summary>
        private System.Windows.Forms.Button btnSaveLog;

        /// <summary>
        /// <see cref="System.Windows.Forms.CheckBox"/> instance to Send Logs Check Box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxsenLogs;

        /// <summary>
        /// <see cref="System.Windows.Forms.CheckBox"/> instance to return to home page.
        /// </summary>
        private System.Windows.Forms.CheckBox chkReturnToHome;

        /// <summary>
        /// <see cref="XmlWinTreeView"/> control for tree view .
        /// </summary>
        private XmlWinTreeView xmlTvUninstallFinish;

        /// <summary>
        /// <see cref="System.Windows.Forms.TableLayoutPanel"/> control for table layout panel.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel2;
        
        /// <summary>
        /// <see cref="System.Windows.Forms.Label"/> instance for label status.
        /// </summary>
        private System.Windows.Forms.Label lblUnistallStatus;

        /// <summary>
        /// <see cref="System.Windows.Forms.Label"/> instance for label install status.
        /// </summary>
        private System.Windows.Forms.Label lblInstallStatus;

        /// <summary>
        /// Model instance to hold data.
        /// </summary>
        private MaintenanceToolFinishPageModel _model = null;
        
        /// <summary>
        /// Flag for checking existance of Install Node in Xml data.
        /// </summary>
        private bool _isInstallInfoAvailable = false;

        /// <summary>
        /// Flag for checking existance of Uninstall Node in Xml data.
        /// </summary>
        private bool _isUninstallInfoAvailable = false;

        /// <summary>
        /// Gets the PageModel for this Page View.
        /// </summary>
        public AbstractPageModel Model
        {
            // Exposes the model passed to the constructor, typed as the base page model the wizard
            // framework works with.
            get { return _model; }
        }

        /// <summary>
        /// Variable to hold Installation Status Label text.
        /// </summary>
        private string _installationLabelStatusText = string.Empty;

        /// <summary>
        /// Detail text chosen by the install-tree status call, recorded together with the headline
        /// and status from the same step.
        /// </summary>
        private string _installLblInstallFinishText = string.Empty;

        /// <summary>
        /// Status derived from the install tree and stored before the uninstall tree is processed.
        /// It stays NONE until an install tree is loaded, and the uninstall call only compares
        /// against it when _isInstallInfoAvailable is true.
        /// </summary>
        private XmlTreeModelNodeStatusTypes _installationStatus = XmlTreeModelNodeStatusTypes.NONE;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenaceToolFinishPageView"/> class.
        /// </summary>
        /// <param name="pageData"> Instance of Model.</param>
        public MaintenaceToolFinishPageView(MaintenanceToolFinishPageModel pageData)
        {
            // Only stores the model; trees, labels and footer are filled later, when the Load
            // event runs LoadUIData.
            _model = pageData;  
            InitializeComponent();
        }

        /// <summary>
        /// Method loads the tree nodes in Xml Treeviews.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {            
            // Takes the incomplete path only when a previous page exists and either a page was
            // skipped or that previous page reports an abort. A null PreviousModel falls to the
            // completed path, which records the missing page through Log.Detailed.Require.
            if (_model.PreviousModel != null && (_model.IsInstallationPageSkipped || _model.PreviousModel.IsSetupProcessAborted))
            {
                // Skipped or aborted runs load the install tree from the page named by
                // WzdPageSkipped rather than from the immediate previous page.
                PrepareViewForIncompleteProcess();
            }
            else
            {
                PrepareViewForCompletedProcess();
            }
        }

        /// <summary>
        /// Method Prepares model for complete process data.
        /// </summary>
        private void PrepareViewForCompletedProcess()
        {
            if (_model.PreviousModel != null)
            {
                #region Load Installation tree view

                // Ignore the heavy operation of copy xml is the model is empty.
                if (_model.PreviousModel.GetType() == typeof(InstallationPageModel))
                {
                    // Reached only when the immediately previous page's exact runtime type is
                    // InstallationPageModel, since GetType equality excludes subclasses;
                    // FindPreviousPageModel then fetches that model as the base type.
                    AbstractPageModel prevModel = _model.FindPreviousPageModel(typeof(InstallationPageModel));
                    InstallationPageModel installPageModel = (InstallationPageModel)prevModel;

                    // When the installation page produced no nodes, copying the status flags and
                    // building the tree are both skipped, so _isInstallInfoAvailable stays false.
                    if (!installPageModel.IsInstallationXmlTreeNodesEmpty)
                    {
                        // Copies the restart and abort flags before the tree is built, because
                        // UpdateInstallationStatus, called from inside PrepareInstallTreeView,
                        // reads IsSetupReqForceRestart from the finish model.
                        SetInstallerStatusInFinishPageModel(prevModel);
                        PrepareInstallTreeView(ref prevModel, WizardPageType.PG_Installation);
                    }                    
                }

                #endregion Load Installation tree view
                
                // Runs whether or not an install tree was built, so a pure uninstall run still
                // gets its tree and status. It runs after the install step, which the status
                // comparison in UpdateInstallationStatus depends on.
                SetUninstallationStatus();
            }
            else
            {
                // Records the missing previous page through Log.Detailed.Require with the
                // uninstall-page resource message.
                Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevUnInstalPage);
            }

            // When neither tree got data, the designer layout is left as is, with both tree views
            // and both labels in place.
            if (_isInstallInfoAvailable || _isUninstallInfoAvailable)
            {
                ShowRequiredTreeViews();
            }
        }

        /// <summary>
        /// Looks up the uninstallation page model among earlier pages. If one exists, it copies
        /// that page's restart and abort flags into the finish model and builds the uninstall tree.
        /// Because this runs after the install step, its flags replace any copied from the
        /// installation page.
        /// </summary>
        private void SetUninstallationStatus()
        {
            AbstractPageModel prevModel = _model.FindPreviousPageModel(typeof(UninstallationPageModel));
            UninstallationPageModel unInsModel = (UninstallationPageModel)prevModel;

            #region Load Uninstallation tree view
            // No uninstallation page in the history means no uninstall tree and no change to the
            // flags.
            if (unInsModel != null)
            {
                SetInstallerStatusInFinishPageModel(unInsModel);
                PrepareUninstallTreeView(ref prevModel);
            }
            #endregion Load Uninstallation tree view
        }

        /// <summary>
        /// Method Prepares the view for Aborted, Failure or SkippingTask Scenarios.
        /// </summary>
        private void PrepareViewForIncompleteProcess()
        {
            if (_model.PreviousModel != null)
            {
                // Defaults to the finish model itself. For a skipped page other than download or
                // installation, PrepareInstallTreeView then builds no new tree and only checks
                // whatever XmlTvModel this model already holds.
                AbstractPageModel prevModel = _model;

                // Example: PG_Download fetches the download model, whose tree
                // PrepareInstallTreeView then copies. PG_Uninstallation hits the default case and
                // leaves prevModel as _model.
                switch (_model.WzdPageSkipped)
                {
                    case WizardPageType.PG_Download:
                        prevModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                        break;
                    case WizardPageType.PG_Installation:
                        prevModel = _model.FindPreviousPageModel(typeof(InstallationPageModel));
                        break;
                    default:
                        // Model is already pointing to current model.
                        break;
                }
                
                // FindPreviousPageModel may yield null when no page of that type ran; the tree
                // step is then skipped.
                if (prevModel != null)
                {
                    // Unlike the completed path, no restart or abort flags are copied before this
                    // status call, so the force-restart branch sees only what the finish model
                    // already holds.
                    PrepareInstallTreeView(ref prevModel, _model.WzdPageSkipped);
                }

                // Still called here, so an uninstall tree is shown and compared even when an
                // earlier page was skipped or aborted.
                SetUninstallationStatus();
            }
            else
            {
                // Records the missing previous page; no tree is built and both flags stay false.
                Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevInstalPage);
            }

            if (_isInstallInfoAvailable || _isUninstallInfoAvailable)
            {
                ShowRequiredTreeViews();
            }
        }
        
        /// <summary>
        /// Method will show only required tree views on the finish page.
        /// </summary>
        private void ShowRequiredTreeViews()
        {
            // Each load path calls this once at its end. The Controls.Remove calls below take
            // controls out of tableLayoutPanel2, and nothing in this class puts them back.
            if (_isInstallInfoAvailable && _isUninstallInfoAvailable)
            {
                // Both trees have data, so all four controls stay in their designer cells: the
                // uninstall label and tree in rows 0 and 1, and the install label and tree in rows
                // 2 and 3.
                xmlTvFinish.Visible = lblInstallStatus.Visible = true;
                xmlTvUninstallFinish.Visible = lblUnistallStatus.Visible = true;                
            }
            else if (_isUninstallInfoAvailable)
            {
                xmlTvFinish.Visible = lblInstallStatus.Visible = false;
                xmlTvUninstallFinish.Visible = lblUnistallStatus.Visible = true;

                // Only the uninstall tree has data. The install label and tree are removed from
                // rows 2 and 3, and the uninstall tree, which starts at row 1, is set to span
                // three rows so it fills rows 1 to 3.
                this.tableLayoutPanel2.Controls.Remove(this.xmlTvFinish);
                this.tableLayoutPanel2.Controls.Remove(this.lblInstallStatus);
                this.tableLayoutPanel2.SetRowSpan(this.xmlTvUninstallFinish, 3);
            }
            else
            {
                // Reached when only the install tree has data; both callers enter this method only
                // when at least one flag is true.
                xmlTvFinish.Visible = lblInstallStatus.Visible = true;
                xmlTvUninstallFinish.Visible = lblUnistallStatus.Visible = false;

                // Removing the uninstall label and tree empties rows 0 and 1. The install label
                // and tree keep their cells in rows 2 and 3, and no row span is changed.
                this.tableLayoutPanel2.Controls.Remove(this.lblUnistallStatus);
                this.tableLayoutPanel2.Controls.Remove(this.xmlTvUninstallFinish);
            }
        }

        /// <summary>
        /// Method to Set Installer status in final page model.
        /// </summary>
        /// <param name="instWzdPageModel">Previous Model.</param>
        private void SetInstallerStatusInFinishPageModel(AbstractPageModel instWzdPageModel)
        {
            // Copies the three status flags from a source page model. When both the installation
            // and the uninstallation pages are copied, the later call wins for each flag.
            _model.IsSetupReqRestartOnFinish = instWzdPageModel.IsSetupReqRestartOnFinish;
            _model.IsSetupReqForceRestart = instWzdPageModel.IsSetupReqForceRestart;
            _model.IsSetupProcessAborted = instWzdPageModel.IsSetupProcessAborted;
        }

        /// <summary>
        /// Method populates the model with Download tree stuff
        /// </summary>
        /// <param name="wAbortedPageModel">Aborted model</param>
        private void PrepareInstallTreeView(ref AbstractPageModel wAbortedPageModel, WizardPageType pageType)
        {
            // The ref parameter is never reassigned here; a null model simply means no install
            // tree.
            if (wAbortedPageModel == null)
            {
                return;
            }

            // pageType, not the model's runtime type, picks the branch. A model that does not
            // match the type named by pageType fails the cast and leaves _model.XmlTvModel
            // unchanged.
            if (pageType == WizardPageType.PG_Installation)
            {
                InstallationPageModel insModel = wAbortedPageModel as InstallationPageModel;
                if (insModel != null)
                {
                    // A new XmlTreeModel is built in flat mode from the source page's XML string,
                    // so the finish page holds its own tree object rather than the earlier page's
                    // one.
                    _model.XmlTvModel = new XmlTreeModel();
                    _model.XmlTvModel.LoadFromXmlData(insModel.XmlTvModel.XmlData, InstallationMode.Flat);
                }
            }
            else if (pageType == WizardPageType.PG_Download)
            {
                DownloadIntegrityExtractModel dlModel = wAbortedPageModel as DownloadIntegrityExtractModel;
                if (dlModel != null)
                {
                    _model.XmlTvModel = new XmlTreeModel();
                    _model.XmlTvModel.LoadFromXmlData(dlModel.XmlTvModel.XmlData, InstallationMode.Flat);
                }
            }

            // Shows the tree only if it has at least one option component; for page types other
            // than installation and download, this checks the XmlTvModel the finish model already
            // had. Setting _isInstallInfoAvailable lets the later uninstall call compare against
            // this tree's status and drives the layout chosen in ShowRequiredTreeViews.
            if (_model.XmlTvModel != null && _model.XmlTvModel.XmlModelNodes != null && _model.XmlTvModel.GetAllOptionsComponents(false).Any())
            {
                // The view gets the finish model's copy of the tree, filtered with SHOW_NONE; the
                // designer already set IsDisplayCheckBox to false on both trees.
                xmlTvFinish.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.SHOW_NONE);
                _isInstallInfoAvailable = true;
                
                // Passing true selects the install tree's XML and makes the status call record its
                // outcome for later comparison.
                UpdateInstallationStatus(true);
            }
        }

        /// <summary>
        /// Method populates the model with Uninstall tree stuff
        /// </summary>
        /// <param name="wAbortedPageModel">Aborted model</param>
        private void PrepareUninstallTreeView(ref AbstractPageModel wAbortedPageModel)
        {
            if (wAbortedPageModel == null)
            {
                return;
            }

            // Checks the source tree for option components before copying, then checks the copy
            // again. Only a copy with components is shown and sets _isUninstallInfoAvailable.
            UninstallationPageModel uninstallModel = wAbortedPageModel as UninstallationPageModel;
            if (uninstallModel != null && uninstallModel.XmlTvModel != null &&
                uninstallModel.XmlTvModel.XmlModelNodes != null &&
                uninstallModel.XmlTvModel.GetAllOptionsComponents(false).Any())
            {
                // A fresh flat tree built from the uninstallation page's XML becomes the finish
                // model's uninstall tree.
                _model.XmlTvUninstallModel = new XmlTreeModel();
                _model.XmlTvUninstallModel.LoadFromXmlData(uninstallModel.XmlTvModel.XmlData, InstallationMode.Flat);

                if (_model.XmlTvUninstallModel != null && _model.XmlTvUninstallModel.XmlModelNodes != null && _model.XmlTvUninstallModel.GetAllOptionsComponents(false).Any())
                {
                    xmlTvUninstallFinish.LoadTreeView(_model.XmlTvUninstallModel, XmlTreeViewFilterTypes.SHOW_NONE);

                    _isUninstallInfoAvailable = true;

                    // Passing false makes UpdateInstallationStatus read the uninstall tree and, if
                    // an install tree was shown, compare the two statuses.
                    UpdateInstallationStatus(false);
                }
            }            
        }

        /// <summary>
        /// Method to update finish page status.
        /// </summary>
        private void UpdateInstallationStatus(bool isInstallStatus)
        {            
            // Picks the tree XML by the flag; the caller has just loaded that tree and found nodes
            // in it.
            string inputXmlData = isInstallStatus ? _model.XmlTvModel.XmlData : _model.XmlTvUninstallModel.XmlData;
            string labelStatusText = string.Empty;
            string lblInstallFinishText = string.Empty;
            XmlTreeModelNodeStatusTypes toBeOverriddenStatus = XmlTreeModelNodeStatusTypes.NONE;

            // The chosen XML is parsed and saved to the installer's status file. The install and
            // uninstall calls write to the same path, and the uninstall call runs second.
            XMLParameters xmldoc = new XMLParameters();
            xmldoc.LoadXmlString(inputXmlData);

            xmldoc.SaveXml(InstallerDataMgr.Instance.InstallationStatusXmlFile);

            // A forced restart outranks every node status. toBeOverriddenStatus stays NONE and
            // labelStatusText stays empty, so the block further down is skipped and the labels set
            // here remain.
            if (_model.IsSetupReqForceRestart)
            {
                this.pbPictureBox.Image = Resources.Windows_Restart;
                this.lblStatus.Text =
                    string.Format(
                        System.Globalization.CultureInfo.CurrentUICulture,
                        Resources.AB_Unistallation_StatusType_WindowsRestart1);
                this.lblInstallFinish.Text =
                    string.Format(
                        System.Globalization.CultureInfo.CurrentUICulture,
                        Resources.AB_Unistallation_WindowsRestart);

                Log.Summary.LogInformation("Application triggered force windows restart.");
            }
            else if (xmldoc.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.RUNINSTALLERFAILED) + "']"))
            {
                // Any node under /Product/OptionSet whose status attribute equals the
                // RUNINSTALLERFAILED description selects the aborted outcome. This is tested
                // before the general not-installed query, so it takes priority.
                toBeOverriddenStatus = XmlTreeModelNodeStatusTypes.RUNINSTALLERFAILED;

                pbPictureBox.Image = Resources.Aborted;
                labelStatusText = string.Format(
                    System.Globalization.CultureInfo.CurrentUICulture, 
                    Resources.AB_Installation_StatusType_Aborted);
                // The detail text depends on which page was skipped; UpdateAbortStatus leaves it
                // empty when no page was skipped.
                UpdateAbortStatus(out lblInstallFinishText);
                Log.Summary.LogCriticalWithoutException("User cancelled  selected components intermediately.");
            }
            else if (xmldoc.QueryExists("/Product/OptionSet//*[@status != '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.INSTALLED) + "']"))
            {
                // XPath '!=' only matches elements that carry a status attribute, so this branch
                // means some node has a status other than the INSTALLED description, for example
                // FAILED; nodes without the attribute are ignored. It shows the failed icon along
                // with the save-log button and send-logs box.
                toBeOverriddenStatus = XmlTreeModelNodeStatusTypes.FAILED;
                checkBoxsenLogs.Visible = true;
                btnSaveLog.Visible = true;
                pbPictureBox.Image = Resources.Failed;
                // The texts come from the skipped page if there is one, otherwise from the
                // workflow type and the previous page type.
                UpdateAnyOtherStatus(out labelStatusText, out lblInstallFinishText);
                Log.Summary.LogInformation("{0}-{1}", labelStatusText, lblInstallFinish.Text);
            }
            else
            {
                // Every node that carries a status is INSTALLED, so the launch box is hidden.
                // UpdateSuccessStatus then picks the texts, checking both stored trees for FAILED
                // nodes rather than only the one passed here.
                toBeOverriddenStatus = XmlTreeModelNodeStatusTypes.INSTALLED;
                chkLaunchApp.Visible = false;
                UpdateSuccessStatus(out labelStatusText, out lblInstallFinishText);
            }

            if (!String.IsNullOrWhiteSpace(labelStatusText))
            {
                lblStatus.Text = labelStatusText;
                lblInstallFinish.Text = lblInstallFinishText;

                // The install call only records its outcome; the uninstall call runs later and
                // reads _installationStatus.
                if (isInstallStatus)
                {
                    _installationLabelStatusText = labelStatusText;
                    _installLblInstallFinishText = lblInstallFinishText;
                    _installationStatus = toBeOverriddenStatus;
                }
                // check if last status
                else if (_isInstallInfoAvailable)
                {
                    // Mixed outcome example: the install tree gives INSTALLED and the uninstall
                    // tree gives FAILED. The statuses differ, so the information icon and the
                    // ModifyCompleted headline replace the uninstall texts. ModifyStatus is
                    // formatted with the uninstall status as argument 0 and the install status as
                    // argument 1. Equal statuses keep the uninstall texts.
                    if (_installationStatus != toBeOverriddenStatus)
                    {
                        pbPictureBox.Image = Resources.information;
                        lblStatus.Text = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.ModifyCompleted);
                        lblInstallFinish.Text = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            String.Format(Resources.ModifyStatus, toBeOverriddenStatus, _installationStatus));
                    }
                }                
            }
        }

        /// <summary>
        /// Perform abort status
        /// </summary>
        /// <param name="lblInstallFinishText"></param>
        private void UpdateAbortStatus(out string lblInstallFinishText)
        {
            // Starts empty and stays empty unless a page was skipped; with a skipped page, the
            // skipped page type picks the message.
            lblInstallFinishText = string.Empty;
            if (_model.IsInstallationPageSkipped)
            {
                switch (_model.WzdPageSkipped)
                {
                    case WizardPageType.PG_Download:
                        // Check if process is aborted on exception
                        if (_model.IsSetupProcessAborted)
                        {
                            // For a skipped download page, the abort flag tells an abort caused by
                            // an exception apart from a plain download abort.
                            lblInstallFinishText = Resources.AB_Installation_AbortedOnException_Message;
                        }
                        else
                        {
                            lblInstallFinishText = Resources.AB_Download_Aborted_Message;
                        }
                        break;
                    case WizardPageType.PG_Uninstallation:
                        lblInstallFinishText = InstallerProductResources.AB_Uninstallation_Aborted_Message;
                        break;
                    case WizardPageType.PG_Installation:
                        lblInstallFinishText = InstallerProductResources.AB_Installation_Aborted_Message;
                        break;
                    default:
                        lblInstallFinishText = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Perform any & all other status
        /// </summary>
        private void UpdateAnyOtherStatus(out string labelStatusText, out string lblInstallFinishText)
        {
            // The headline defaults to the modify-failure message; the branches below override it
            // only for download and uninstallation failures.
            labelStatusText = string.Format(
                System.Globalization.CultureInfo.CurrentUICulture, 
                Resources.AB_Modify_Failure_Status_Message);

            try
            {
                // With a skipped page, the skipped page type decides. Otherwise the workflow type
                // decides first, then the exact type of the immediately previous page.
                if (_model.IsInstallationPageSkipped)
                {
                    switch (_model.WzdPageSkipped)
                    {
                        case WizardPageType.PG_Download:
                            DownloadIntegrityExtractModel dlModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                            // A canceled extraction or integrity check gives the integrity message
                            // under the default headline. Any other download failure switches both
                            // texts to download failure messages.
                            if (dlModel.Controller.IsExtractionCanceled || dlModel.Controller.IsIntegrityCheckCanceled)
                                lblInstallFinishText = Resources.AB_Integrity_Failure_Message;
                            else
                            {
                                labelStatusText = string.Format(
                                    System.Globalization.CultureInfo.CurrentUICulture, 
                                    Resources.AB_Download_Failure_Staus_Message);
                                lblInstallFinishText = Resources.AB_Download_Failure_Message;
                            }
                            break;
                        case WizardPageType.PG_Uninstallation:
                            lblInstallFinishText = InstallerProductResources.AB_Uninstallation_Fail_Message;
                            labelStatusText = string.Format(
                                System.Globalization.CultureInfo.CurrentUICulture,
                                Resources.AB_Uninstallation_StatusType_Failed1);
                            break;
                        default:
                            lblInstallFinishText = InstallerProductResources.AB_Installation_Failure_Message;
                            break;
                    }
                }
                else
                {
                    // MODIFY is tested before the previous page type, so a modify run without a
                    // skipped page gets the modify failure texts whatever page came last.
                    if (_model.WzdWorkflowType == WizardWorkflowTypes.MODIFY)
                    {
                        lblInstallFinishText = Resources.AB_Modify_Failure;
                        labelStatusText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture, 
                            Resources.AB_Modify_Failure_Status_Message);
                    }
                    else if (_model.PreviousModel.GetType() == typeof(InstallationPageModel))
                    {
                        lblInstallFinishText = InstallerProductResources.AB_Installation_Failure_Message;
                    }
                    else if (_model.PreviousModel.GetType() == typeof(UninstallationPageModel))
                    {
                        lblInstallFinishText = InstallerProductResources.AB_Uninstallation_Fail_Message;
                        labelStatusText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.AB_Uninstallation_StatusType_Failed1);
                    }
                    else if (_model.PreviousModel.GetType() == typeof(DownloadIntegrityExtractModel))
                    {
                        DownloadIntegrityExtractModel dlModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                        if (dlModel.Controller.IsExtractionCanceled || dlModel.Controller.IsIntegrityCheckCanceled)
                            lblInstallFinishText = Resources.AB_Integrity_Failure_Message;
                        else
                        {
                            labelStatusText = string.Format(
                                System.Globalization.CultureInfo.CurrentUICulture, 
                                Resources.AB_Download_Failure_Staus_Message);
                            lblInstallFinishText = Resources.AB_Download_Failure_Message;
                        }
                    }
                    else
                        lblInstallFinishText = string.Empty;
                }
                   
            }
            catch (Exception ex)
            {
                // On an exception the detail text is cleared and the error is logged, while the
                // headline keeps whatever value it had reached.
                lblInstallFinishText = string.Empty;
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Update status for success case
        /// </summary>
        /// <param name="labelStatusText"></param>
        /// <param name="lblInstallFinishText"></param>
        private void UpdateSuccessStatus(out string labelStatusText, out string lblInstallFinishText)
        {
            // Both start false, so a tree that is missing or has no nodes counts as empty.
            bool installationAny = false;
            bool uninstallationAny = false;
            
            // These defaults cover the case where neither tree has option components:
            // modify-success texts with the success icon.
            labelStatusText = string.Format(
                System.Globalization.CultureInfo.CurrentUICulture, 
                Resources.AB_Modify_Success_Status_Message);
            lblInstallFinishText = Resources.AB_Modify_Success;

            // The success icon is set first and is replaced only by UpdateControlsText on a failed
            // outcome.
            pbPictureBox.Image = Resources.Success;

            try
            {
                // Each tree counts only if it exists, has nodes and has at least one option
                // component. During the install call this reads whatever uninstall tree the finish
                // model already holds, since this page builds its own copy only afterwards.
                if (_model.XmlTvUninstallModel != null && _model.XmlTvUninstallModel.XmlModelNodes != null)
                {
                    uninstallationAny = _model.XmlTvUninstallModel.GetAllOptionsComponents(false).Any();
                }
            
                if (_model.XmlTvModel != null && _model.XmlTvModel.XmlModelNodes != null)
                {
                    installationAny = _model.XmlTvModel.GetAllOptionsComponents(false).Any();
                }

                if (installationAny && uninstallationAny)
                {
                    // When both trees are present, failure is reported only if each tree has a
                    // FAILED node; a FAILED node in just one of them leaves the success texts.
                    bool isFailed = IsAnythingFailed(_model.XmlTvModel.XmlData) &&
                                    IsAnythingFailed(_model.XmlTvUninstallModel.XmlData);
                    if (isFailed)
                    {
                        UpdateControlsText(out labelStatusText, out lblInstallFinishText, Resources.AB_Modify_Failure_Status_Message);                        
                    }
                    else
                    {
                        lblInstallFinishText = Resources.AB_Modify_Success;
                        Log.Summary.LogInformation(Resources.AB_Modify_Success);
                    }
                }
                else if (uninstallationAny)
                {
                    if (IsAnythingFailed(_model.XmlTvUninstallModel.XmlData))
                    {
                        UpdateControlsText(out labelStatusText, out lblInstallFinishText, Resources.AB_Uninstall_Options_Failed_Message);
                    }
                    else
                    {
                        // Uninstall tree only, with no failures: UNINSTALL_ALL uses the full
                        // uninstallation message and sets IsUninstallAllSuccessful, and other
                        // workflows get the options message.
                        labelStatusText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.AB_Unistallation_StatusType_Success1);
                        if (_model.WzdWorkflowType == WizardWorkflowTypes.UNINSTALL_ALL)
                        {
                            lblInstallFinishText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            InstallerProductResources.AB_Uninstallation_Success_Message);
                            Log.Summary.LogInformation(InstallerProductResources.AB_Uninstallation_Success_Message);
                            _model.IsUninstallAllSuccessful = true;
                        }
                        else
                        {
                            lblInstallFinishText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.AB_Uninstall_Options_Success_Message);
                            Log.Summary.LogInformation(Resources.AB_Uninstall_Options_Success_Message);
                        }
                    }
                }
                else if (installationAny)
                {
                    // Install tree only: a FAILED node switches to the failure texts with the
                    // install-options message as headline.
                    if (IsAnythingFailed(_model.XmlTvModel.XmlData))
                    {
                        UpdateControlsText(out labelStatusText, out lblInstallFinishText, Resources.AB_Install_Options_Failed_Message);
                    }
                    else
                    {
                        labelStatusText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.AB_Installation_StatusType_Success);
                        lblInstallFinishText = string.Format(
                            System.Globalization.CultureInfo.CurrentUICulture,
                            Resources.AB_Install_Options_Success_Message);
                        Log.Summary.LogInformation(Resources.AB_Install_Options_Success_Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, and the texts keep the values assigned so far.
                Log.Detailed.LogError(ex, "Exception during updating the status.");
            }
        }

        /// <summary>
        /// Update UI controls text.
        /// </summary>
        /// <param name="labelStatusText"></param>
        /// <param name="lblInstallFinishText"></param>
        /// <param name="statusMessage"></param>
        private void UpdateControlsText(out string labelStatusText, out string lblInstallFinishText, string statusMessage)
        {
            // Shared failure outcome: the failed icon, the generic modify-failure detail, and the
            // given message as headline, which is also logged.
            pbPictureBox.Image = Resources.Failed;
            lblInstallFinishText = Resources.AB_Modify_Failure;
            labelStatusText = string.Format(
                System.Globalization.CultureInfo.CurrentUICulture,
                statusMessage);
            Log.Summary.LogInformation(statusMessage);
        }
        
        /// <summary>
        /// Method to return whether tree has any node wether failed or not
        /// </summary>
        private bool IsAnythingFailed(string inputXmlData)
        {
            // Returns true as soon as the XML has a node under /Product/OptionSet whose status
            // equals the FAILED description. Any exception while loading or querying is logged and
            // yields false.
            bool anythingFailed = false;

            try
            {
                XMLParameters xmldoc = new XMLParameters();
                xmldoc.LoadXmlString(inputXmlData);

                if (xmldoc.QueryExists("/Product/OptionSet//*[@status='" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.FAILED) + "']"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return anythingFailed;
        }

        /// <summary>
        /// Method to Load finish page view.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void FinishPageView1_Load(object sender, EventArgs e)
        {
            // Preconditions on both arguments are checked through Log.Detailed.Require before any
            // work, outside the try.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Fills the trees, labels and footer; telemetry and bringing the window forward
                // only follow if this finishes without an exception.
                LoadUIData();

                ////For installation, the Options page gives a user prompt in case nothing was selected and user closed the wizard.
                bool isAnyInstallationOptions = true;

                // Telemetry is sent unless the workflow is UNINSTALL_ALL, or it is MODIFY and an
                // options page exists that reports nothing to install. A MODIFY run with no
                // options page in the history still sends.
                OptionsPageModel optModel = _model.FindPreviousPageModel(typeof(OptionsPageModel)) as OptionsPageModel;
                if (_model.WzdWorkflowType == WizardWorkflowTypes.MODIFY && optModel != null && !optModel.AnythingToInstall())
                {
                    isAnyInstallationOptions = false;
                }
                if (_model.WzdWorkflowType == WizardWorkflowTypes.UNINSTALL_ALL)
                {
                    isAnyInstallationOptions = false;
                }
            
                if (isAnyInstallationOptions)
                {
                    // Send AB  options installer information to Azure.  
                    ApplicationInsightsDataController.SendInstallerBasicInformationToAzure(_model.WzdWorkflowType);
                    // Send components information to Azure. 
                    ApplicationInsightsDataController.SendComponentInformationToAzure();
                }
                    // Set focus on top
                    Utility.BringRunningAppToFront(Process.GetCurrentProcess());
            }
            catch (Exception ex)
            {
                // Any exception from loading or telemetry replaces the headline with the
                // installation-failed text and shows the failed icon, overriding whatever status
                // was set before the throw.
                this.lblStatus.Text = Resources.AB_Installation_StatusType_Failed;
                this.pbPictureBox.Image = Resources.Failed;
                Log.Detailed.HandleException("Failed to load finish page view!", ex);
            }
        }

        /// <summary>
        /// Method for checkbox to Launch Application.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the model's launch flag in step with the box; UpdateInstallationStatus hides
            // this box on the all-installed path.
            _model.IsLaunchAppOnFinish = this.chkLaunchApp.Checked;
        }

        /// <summary>
        /// Event handler to handle the tree view's selection change event.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void xmlTvFinish_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Not supported so far
        }

        /// <summary>
        /// Method for button to load the Link Button.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // The configured value may contain the literal placeholder
                // {Application.StartupPath}, which is replaced by the folder of the running
                // executable.
                string applicationName = Utility.GetValueFromAppSettings(Constants.ConfigKey_LinksAndInformation);
                applicationName = applicationName.Replace("{Application.StartupPath}", Application.StartupPath);
                ProcessStartInfo runApplication = new ProcessStartInfo();
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded information page '{0}'", applicationName));
                runApplication.FileName = applicationName;
                // UseShellExecute lets the shell open the configured target through its file
                // association, so it need not be an executable; a failure to start is handled by
                // the catch.
                runApplication.UseShellExecute = true;
                runApplication.RedirectStandardOutput = false;
                runApplication.CreateNoWindow = true;
                runApplication.Arguments = "";
                Process.Start(runApplication);
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to show links and information page!", ex);
            }
        }

        /// <summary>
        /// Method for Click Event of Show Log Button.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void btnShowLog_Click(System.Object sender, System.EventArgs e)
        {
            // Delegates entirely to the model.
            _model.ShowInstallLog();
        }

        #region IWizardPageView
        /// <summary>
        /// Method to Load Data to UI Control.
        /// </summary>
        public void LoadUIData()
        {
            // Tree loading copies the restart flags into the model, so it must run before the
            // IsSetupReqRestartOnFinish check below.
            this.LoadXmlTreeViewControl();
            _model.SetPageFooterBehavior();    
            // A required restart disables the box. If the box was checked, setting Checked to
            // false raises CheckedChanged, whose handler writes false to ReturnToHomePage, so the
            // next line reads false back.
            if (_model.IsSetupReqRestartOnFinish)
            {
                this.chkReturnToHome.Enabled = false;
                this.chkReturnToHome.Checked = false;
            }

            // Syncs the box with the model's stored choice; if the value changes, CheckedChanged
            // writes it straight back to the same property.
            this.chkReturnToHome.Checked = this._model.ReturnToHomePage;                      
        }

        /// <summary>
        /// Method to Save Data from UI Control.
        /// </summary>
        public void SaveUIData()
        {
            // No controls present in this page to save
        }

        /// <summary>
        /// Method which stops the reporting progress of timer
        /// </summary>
        public void StopReportingProgress()
        {
            // Not supported currently
        }
       #endregion

        /// <summary>
        /// Method for Click Event of Save Log Button.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // The chosen path and the send-logs box state go to SaveOrSendErrorReport; a
                // canceled dialog does nothing.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Zip Files | *.Zip";
                
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    this._model.SaveOrSendErrorReport(sfd.FileName, this.checkBoxsenLogs.Checked);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the model call, is shown as an error dialog
                // owned by this control.
                Utility.ShowErrorDialog(ex.Message, this);
            }
        }

        /// <summary>
        /// Method for Check Event of Return to Home Check Box.
        /// </summary>
        /// <param name="sender">Event Source.</param>
        /// <param name="e">Event Argument.</param>
        private void chkReturnToHome_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into the model; this also runs when LoadUIData sets Checked in code.
            this._model.ReturnToHomePage = chkReturnToHome.Checked;
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on an explicit Dispose, not from a finalizer,
            // then lets the base class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to Initialize Component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenaceToolFinishPageView));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblUnistallStatus = new System.Windows.Forms.Label();
            this.xmlTvUninstallFinish = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.lblInstallStatus = new System.Windows.Forms.Label();
            this.xmlTvFinish = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.tblFinshPageData = new System.Windows.Forms.TableLayoutPanel();
            this.chkLaunchApp = new System.Windows.Forms.CheckBox();
            this.btnLinksAndInfo = new System.Windows.Forms.Button();
            this.pbPictureBox = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblInstallFinish = new System.Windows.Forms.Label();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.checkBoxsenLogs = new System.Windows.Forms.CheckBox();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.chkReturnToHome = new System.Windows.Forms.CheckBox();
            this.tblFinishPageMain = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tblFinshPageData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).BeginInit();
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
            this.splitContainerMain.Panel1.Controls.Add(this.tableLayoutPanel2);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.tblFinshPageData);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblUnistallStatus, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.xmlTvUninstallFinish, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblInstallStatus, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.xmlTvFinish, 0, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblUnistallStatus
            // 
            resources.ApplyResources(this.lblUnistallStatus, "lblUnistallStatus");
            this.lblUnistallStatus.Name = "lblUnistallStatus";
            // 
            // xmlTvUninstallFinish
            // 
            resources.ApplyResources(this.xmlTvUninstallFinish, "xmlTvUninstallFinish");
            this.xmlTvUninstallFinish.IsDisplayCheckBox = false;
            this.xmlTvUninstallFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvUninstallFinish.Name = "xmlTvUninstallFinish";
            this.xmlTvUninstallFinish.ShowNodeToolTips = true;
            // 
            // lblInstallStatus
            // 
            resources.ApplyResources(this.lblInstallStatus, "lblInstallStatus");
            this.lblInstallStatus.Name = "lblInstallStatus";
            // 
            // xmlTvFinish
            // 
            resources.ApplyResources(this.xmlTvFinish, "xmlTvFinish");
            this.xmlTvFinish.IsDisplayCheckBox = false;
            this.xmlTvFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvFinish.Name = "xmlTvFinish";
            this.xmlTvFinish.ShowNodeToolTips = true;
            this.xmlTvFinish.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.xmlTvFinish_AfterSelect);
            // 
            // tblFinshPageData
            // 
            resources.ApplyResources(this.tblFinshPageData, "tblFinshPageData");
            this.tblFinshPageData.Controls.Add(this.chkLaunchApp, 1, 2);
            this.tblFinshPageData.Controls.Add(this.btnLinksAndInfo, 1, 4);
            this.tblFinshPageData.Controls.Add(this.pbPictureBox, 0, 0);
            this.tblFinshPageData.Controls.Add(this.lblStatus, 1, 0);
            this.tblFinshPageData.Controls.Add(this.lblInstallFinish, 0, 1);
            this.tblFinshPageData.Controls.Add(this.btnShowLog, 1, 3);
            this.tblFinshPageData.Controls.Add(this.btnSaveLog, 1, 5);
            this.tblFinshPageData.Controls.Add(this.checkBoxsenLogs, 1, 6);
            this.tblFinshPageData.Controls.Add(this.chkReturnToHome, 1, 7);
            this.tblFinshPageData.Name = "tblFinshPageData";
            // 
            // chkLaunchApp
            // 
            resources.ApplyResources(this.chkLaunchApp, "chkLaunchApp");
            this.chkLaunchApp.Name = "chkLaunchApp";
            this.chkLaunchApp.UseVisualStyleBackColor = true;
            this.chkLaunchApp.CheckedChanged += new System.EventHandler(this.chkLaunchApp_CheckedChanged);
            // 
            // btnLinksAndInfo
            // 
            this.btnLinksAndInfo.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new System.EventHandler(this.btnLinksAndInfo_Click);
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
            // checkBoxsenLogs
            // 
            resources.ApplyResources(this.checkBoxsenLogs, "checkBoxsenLogs");
            this.checkBoxsenLogs.Name = "checkBoxsenLogs";
            this.checkBoxsenLogs.UseVisualStyleBackColor = true;
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.UseVisualStyleBackColor = false;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // chkReturnToHome
            // 
            resources.ApplyResources(this.chkReturnToHome, "chkReturnToHome");
            this.chkReturnToHome.Checked = true;
            this.chkReturnToHome.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReturnToHome.Name = "chkReturnToHome";
            this.chkReturnToHome.UseVisualStyleBackColor = true;
            this.chkReturnToHome.CheckedChanged += new System.EventHandler(this.chkReturnToHome_CheckedChanged);
            // 
            // tblFinishPageMain
            // 
            resources.ApplyResources(this.tblFinishPageMain, "tblFinishPageMain");
            this.tblFinishPageMain.Controls.Add(this.splitContainerMain, 0, 0);
            this.tblFinishPageMain.Name = "tblFinishPageMain";
            // 
            // MaintenaceToolFinishPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblFinishPageMain);
            this.Name = "MaintenaceToolFinishPageView";
            this.Load += new System.EventHandler(this.FinishPageView1_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tblFinshPageData.ResumeLayout(false);
            this.tblFinshPageData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).EndInit();
            this.tblFinishPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code        
    }
}
