/*
 * Builds the finish page from the results of earlier wizard pages, which it reaches through the
 * PreviousModel chain of the finish page model. The Load event calls LoadUIData, which chooses the
 * completed or incomplete path. Each path finds the uninstallation, installation or download page
 * model, copies its restart and abort flags into this page's model, and loads its output XML into
 * one of the two tree views. Every tree load then calls UpdateInstallationStatus, which sets the
 * picture and labels from node status attributes, so a later call replaces the text of an earlier
 * one. The check boxes and buttons copy the user's choices into the model or hand log work to it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using System.Globalization;
using System.Xml;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    public partial class MaintenaceToolFinishPageView : UserControl, IWizardPageView
    {
        #region Member Variables

        /// <summary>
        /// Finish page model shared by every method here: it receives the status flags copied from
        /// earlier page models and holds both status XML strings that UpdateInstallationStatus
        /// reads.
        /// </summary>
        private MaintenanceToolFinishPageModel model = null;

        #endregion

        #region Constructor

        public MaintenaceToolFinishPageView(MaintenanceToolFinishPageModel pageData)
        {
            // Stored before InitializeComponent so that the event handlers wired there can use the
            // model.
            this.model = pageData;

            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes the incomplete path only when a previous model exists and either a page was
        /// skipped or that previous page was aborted. For example, an InstallationPageModel with
        /// IsSetupProcessAborted true leads to PrepareViewForIncompleteProcess. A null
        /// PreviousModel goes to the completed path and ends in its final Require(false, ...)
        /// branch.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            if (this.model.PreviousModel != null
                                    &&
                (this.model.IsInstallationPageSkipped ||
                        this.model.PreviousModel.IsSetupProcessAborted))
            {
                PrepareViewForIncompleteProcess();
            }
            else
            {
                PrepareViewForCompletedProcess();
            }
        }

        /// <summary>
        /// Each branch copies status flags before it builds a tree, because
        /// UpdateInstallationStatus, called from the tree builders, reads IsSetupReqForceRestart
        /// from this.model.
        /// </summary>
        private void PrepareViewForCompletedProcess()
        {
            AbstractPageModel pageModelForTreeView;
            // GetType() equality matches the exact runtime type only, so a subclass of one of
            // these models falls through to the final branch.
            if (this.model.PreviousModel != null &&
                this.model.PreviousModel.GetType() == typeof(UninstallationPageModel))
            {
                pageModelForTreeView
                            = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));
                UninstallationPageModel uninstallationPageModel
                            = (UninstallationPageModel)pageModelForTreeView;
                SetInstallerStatusInFinishPageModel(uninstallationPageModel);
                PrepareUninstallTreeView(ref pageModelForTreeView);
            }
            else if (this.model.PreviousModel != null &&
                     this.model.PreviousModel.GetType() == typeof(InstallationPageModel))
            {
                pageModelForTreeView
                            = this.model.FindPreviousPageModel(typeof(InstallationPageModel));
                InstallationPageModel installPageModel
                            = (InstallationPageModel)pageModelForTreeView;
                //install xml data is maintained 
                if (!installPageModel.IsInstallationXmlTreeNodesEmpty)
                {
                    // The install tree is built first, so the uninstall tree's
                    // UpdateInstallationStatus call runs last. That later call sets the final
                    // labels, and it is the first one that can see both InstallStatusOutputXml and
                    // UnInstallStatusOutputXml.
                    SetInstallerStatusInFinishPageModel(pageModelForTreeView);
                    PrepareInstallTreeView(ref pageModelForTreeView, WizardPageType.Processing);
                    //Even maintenance page is maintained as it contins uninstall operation.
                    pageModelForTreeView
                          = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));
                    // Null when no uninstallation page is in the chain; then only the install
                    // result is shown.
                    if (null != pageModelForTreeView)
                    {
                        // Overwrites the flags just copied from the installation model, so the
                        // uninstallation page's restart and abort state decides the page.
                        SetInstallerStatusInFinishPageModel(pageModelForTreeView);
                        PrepareUninstallTreeView(ref pageModelForTreeView);
                    }
                }
                else
                {
                    //Even maintenance page is maintained as it contins uninstall operation.
                    pageModelForTreeView
                          = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));
                    // With no install tree nodes, the install tree is not loaded here, and the
                    // finish page's flags come only from the uninstallation model.
                    if (null != pageModelForTreeView)
                    {
                        SetInstallerStatusInFinishPageModel(pageModelForTreeView);
                        PrepareUninstallTreeView(ref pageModelForTreeView);
                    }
                }
            }
            else if (this.model.PreviousModel != null &&
                     this.model.PreviousModel.GetType()
                                        == typeof(DownloadIntegrityExtractModel))
            {
                pageModelForTreeView
                        = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                DownloadIntegrityExtractModel downloadPageModel
                            = (DownloadIntegrityExtractModel)pageModelForTreeView;
                SetInstallerStatusInFinishPageModel(downloadPageModel);
                PrepareInstallTreeView(ref pageModelForTreeView, WizardPageType.Download);
            }
            else
            {
                // Reached when the previous model is none of the three handled types, including
                // when it is null.
                Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevUnInstalPage);//Failed to load finish page.
            }
        }

        private void PrepareViewForIncompleteProcess()
        {
            // The caller guarantees that PreviousModel is non-null here. This branch copies no
            // status flags, so this.model keeps whatever flag values it already held.
            if (typeof(InstallationPageModel) == this.model.PreviousModel.GetType())
            {
                // Any other value of WzdPageSkipped builds no tree, and the status labels keep
                // their designer text.
                switch (this.model.WzdPageSkipped)
                {
                    case WizardPageType.ProcessingUninstall:
                        AbstractPageModel pageModelForTreeView = this.model;
                        // The loop steps back before it tests, so the finish model itself is never
                        // matched. It expects an UninstallationPageModel to exist earlier in the
                        // chain.
                        do
                        {
                            pageModelForTreeView = pageModelForTreeView.PreviousModel;
                        } while (pageModelForTreeView.GetType()
                                            != typeof(UninstallationPageModel));
                        PrepareUninstallTreeView(ref pageModelForTreeView);
                        break;

                    case WizardPageType.Download:
                        //Find the Model node of the download page.
                        AbstractPageModel pageModelForDTreeView = this.model;
                        do
                        {
                            pageModelForDTreeView = pageModelForDTreeView.PreviousModel;
                        } while (pageModelForDTreeView.GetType()
                                            != typeof(DownloadIntegrityExtractModel));
                        // The page type passed here is Download, so PrepareInstallTreeView casts
                        // the found model to DownloadIntegrityExtractModel and never marks the
                        // data as persisted.
                        PrepareInstallTreeView(ref pageModelForDTreeView
                                            , this.model.WzdPageSkipped);
                        break;

                    // When installation was skipped both trees are built, uninstall first, and
                    // each search starts from this finish page model and walks back along the
                    // chain.
                    case WizardPageType.Processing:
                        //Find the Model node of the Uninstallation page.
                        AbstractPageModel pageModelForUnTreeView = this.model;
                        do
                        {
                            pageModelForUnTreeView = pageModelForUnTreeView.PreviousModel;
                        } while (pageModelForUnTreeView.GetType()
                                                != typeof(UninstallationPageModel));
                        PrepareUninstallTreeView(ref pageModelForUnTreeView);

                        //Find the Model node of the Installation page.
                        AbstractPageModel pageModelForInTreeView = this.model;
                        do
                        {
                            pageModelForInTreeView = pageModelForInTreeView.PreviousModel;
                        } while (pageModelForInTreeView.GetType()
                                                != typeof(InstallationPageModel));
                        PrepareInstallTreeView(ref pageModelForInTreeView
                                                , this.model.WzdPageSkipped);
                        break;
                }
            }
            else if (typeof(UninstallationPageModel) == this.model.PreviousModel.GetType())
            {
                // Same handling as the uninstallation branch of the completed path.
                AbstractPageModel pageModelForTreeView
                    = this.model.FindPreviousPageModel(typeof(UninstallationPageModel));
                UninstallationPageModel uninstallationPageModel
                            = (UninstallationPageModel)pageModelForTreeView;
                SetInstallerStatusInFinishPageModel(uninstallationPageModel);
                PrepareUninstallTreeView(ref pageModelForTreeView);
            }
            else
            {
                //Hmmmm, its bad! should never come here!
                Log.Detailed.Require(false, Resources.
                                                Error_Msg_InvalidPrevInstalPage);//Failed to load finish page.
            }
        }

        /// <summary>
        /// Copies only the three flags. When this is called several times, the last source model's
        /// values remain.
        /// </summary>
        private void SetInstallerStatusInFinishPageModel(AbstractPageModel instWzdPageModel)
        {
            this.model.IsSetupReqRestartOnFinish = instWzdPageModel.IsSetupReqRestartOnFinish;
            this.model.IsSetupReqForceRestart = instWzdPageModel.IsSetupReqForceRestart;
            this.model.IsSetupProcessAborted = instWzdPageModel.IsSetupProcessAborted;
        }

        /// <summary>
        /// The ref parameter is only read. pageType decides the cast, so passing
        /// Processing with a model of another type throws InvalidCastException.
        /// </summary>
        private void PrepareInstallTreeView(
            ref AbstractPageModel wAbortedPageModel,
            WizardPageType pageType)
        {
            // A null model, for example from a FindPreviousPageModel search that found nothing,
            // leaves both the tree and the labels unchanged.
            if (null == wAbortedPageModel)
                return;

            string installXmlData = String.Empty;
            bool isInstallDataPersisted = false;
            // Only the Processing case checks the component list. For Download,
            // isInstallDataPersisted stays false, so the tree is loaded but its visibility is not
            // switched on here.
            if (pageType == WizardPageType.Processing)
            {
                if (null != ((InstallationPageModel)wAbortedPageModel).OutputXmlData)
                {
                    installXmlData = ((InstallationPageModel)wAbortedPageModel).OutputXmlData;
                    //check if any component is maintained.
                    if (((InstallationPageModel)wAbortedPageModel).CompXmlModelNodeList != null &&
                        ((InstallationPageModel)wAbortedPageModel).CompXmlModelNodeList.Count > 0)
                        isInstallDataPersisted = true;

                }
            }
            else if (pageType == WizardPageType.Download
                && null != ((DownloadIntegrityExtractModel)wAbortedPageModel).OutputXmlData)
                installXmlData = ((DownloadIntegrityExtractModel)wAbortedPageModel).
                                                           OutputXmlData;
            // Empty XML, including from a page type other than Processing or Download, hides the
            // install tree and its label.
            if (!String.IsNullOrEmpty(installXmlData))
            {
                // A new tree model is made on each call, replacing any earlier one held by the
                // finish model.
                model.XmlTvModel = new XmlTreeModel();
                model.XmlTvModel.LoadFromXmlData(installXmlData, InstallationMode.Install, null);
                this.xmlTvFinish.LoadTreeView(model.XmlTvModel, XmlTreeViewFilterTypes.None);

                // Stored before UpdateInstallationStatus because that method reads the XML from
                // the model, not from a parameter.
                model.InstallStatusOutputXml = installXmlData;
                UpdateInstallationStatus(true);
                // Visibility is only switched on here; when no components were kept, the tree
                // keeps its current visibility.
                if (isInstallDataPersisted)
                {
                    this.xmlTvFinish.Visible = true;
                    this.lblInstallStatus.Visible = true;
                }
            }
            else
            {
                this.xmlTvFinish.Visible = false;
                this.lblInstallStatus.Visible = false;
            }
        }

        /// <summary>
        /// Mirrors PrepareInstallTreeView for the uninstallation model, which the cast below
        /// requires.
        /// </summary>
        private void PrepareUninstallTreeView(ref AbstractPageModel wAbortedPageModel)
        {
            if (null == wAbortedPageModel)
                return;

            string uninstallXmlData = String.Empty;
            bool isUninstallDataPersisted = false;
            // When OutputXmlData is null, the XML stays empty and the method changes nothing, not
            // even visibility, unlike the install version, which hides its tree.
            if (null != ((UninstallationPageModel)wAbortedPageModel).OutputXmlData)
            {
                uninstallXmlData = ((UninstallationPageModel)wAbortedPageModel).OutputXmlData;
                //check if any component is maintained.
                if (((UninstallationPageModel)wAbortedPageModel).CompXmlModelNodeList != null &&
                    ((UninstallationPageModel)wAbortedPageModel).CompXmlModelNodeList.Count > 0)
                    isUninstallDataPersisted = true;
            }

            if (!String.IsNullOrEmpty(uninstallXmlData))
            {
                model.XmlTvUninstallModel = new XmlTreeModel();
                // The uninstall output is loaded with InstallationMode.Install, the same mode the
                // install tree uses.
                model.XmlTvUninstallModel.LoadFromXmlData(uninstallXmlData, InstallationMode.Install, null);
                this.xmlTvUninstallFinish.LoadTreeView(model.XmlTvUninstallModel, XmlTreeViewFilterTypes.None);
                // Saved before the status update, which selects this string when its argument is
                // false.
                model.UnInstallStatusOutputXml = uninstallXmlData;
                UpdateInstallationStatus(false);

                // Unlike the install tree, this tree is hidden explicitly when the component list
                // is null or empty.
                if (isUninstallDataPersisted)
                {
                    this.xmlTvUninstallFinish.Visible = true;
                    this.lblUnistallStatus.Visible = true;
                }
                else
                {
                    this.xmlTvUninstallFinish.Visible = false;
                    this.lblUnistallStatus.Visible = false;
                }
            }
        }

        /// <summary>
        /// Picks the install or uninstall XML, writes it to the status file, then sets the status
        /// in strict priority: forced restart, any Aborted node, any node whose status is not
        /// Success, and finally success.
        /// </summary>
        private void UpdateInstallationStatus(bool isInstallStatus)
        {
            string inputXmlData = isInstallStatus ? model.InstallStatusOutputXml : model.UnInstallStatusOutputXml;

            XMLParameters xmlOutput = new XMLParameters();
            xmlOutput.LoadXmlString(inputXmlData);
            //To save the InstallStatusxml File
            xmlOutput.SaveXml(Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE)));
            // A forced restart wins over every node status, so an aborted or failed run that needs
            // a restart still shows the restart text.
            if (model.IsSetupReqForceRestart)
            {
                this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Windows_Restart;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Unistallation_StatusType_WindowsRestart1);
                lblInstallFinish.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Unistallation_WindowsRestart);
                Log.Detailed.LogCriticalWithoutException("Application triggered force windows restart.");
            }
            else if (xmlOutput.QueryExists("/Product/OptionSet//*[@status = '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Aborted) + "']"))
            {
                // Reached when any element at any depth under /Product/OptionSet has a status
                // attribute equal to the Aborted enum description.
                this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Aborted;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Aborted);
                // When no page was skipped, lblInstallFinish keeps whatever text it already had;
                // only the picture and lblStatus change.
                if (model.IsInstallationPageSkipped)
                {
                    switch (this.model.WzdPageSkipped)
                    {
                        case WizardPageType.Download:
                            lblInstallFinish.Text = Resources.AB_Download_Aborted_Message;
                            break;
                        case WizardPageType.ProcessingUninstall:
                            lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Aborted_Message;
                            break;
                        case WizardPageType.Processing:
                            lblInstallFinish.Text = InstallerProductResources.AB_Installation_Aborted_Message;
                            break;
                        default:
                            lblInstallFinish.Text = string.Empty;
                            break;
                    }
                }
                Log.Detailed.LogCriticalWithoutException("User cancelled  selected components intermediately.");
            }
            else if (xmlOutput.QueryExists("/Product/OptionSet//*[@status != '" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Success) + "']"))
            {
                // The XPath != test matches only elements that have a status attribute with
                // another value. A node with status equal to the Failed description matches, while
                // a node with no status attribute does not.
                if (Utility.IsOutlookAvailable())
                {
                    this.checkBoxsenLogs.Visible = true;
                }
                // The save-log button is shown on every failure; the send-logs check box is shown
                // only when Outlook is available.
                this.btnSaveLog.Visible = true;
                this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
                this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Failure_Status_Message);

                if (model.IsInstallationPageSkipped)
                {
                    switch (model.WzdPageSkipped)
                    {
                        case WizardPageType.Download:
                            // A cancelled extraction or integrity check is reported as an
                            // integrity failure. Any other download failure replaces lblStatus
                            // with the download failure status.
                            if (((DownloadIntegrityExtractModel)model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))).IsExtractionCanceled || ((DownloadIntegrityExtractModel)model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))).IsIntegrityCheckCanceled)
                                lblInstallFinish.Text = Resources.AB_Integrity_Failure_Message;
                            else
                            {
                                this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Failure_Staus_Message);
                                lblInstallFinish.Text = Resources.AB_Download_Failure_Message;
                            }
                            break;
                        case WizardPageType.ProcessingUninstall:
                            lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Fail_Message;
                            this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Uninstallation_StatusType_Failed1);
                            break;
                        case WizardPageType.Processing:
                            lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;
                            break;
                        default:
                            lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;
                            break;
                    }
                }
                else
                {
                    // The uninstallation workflow type is checked before the previous model's
                    // type, so it takes precedence.
                    if (model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                    {
                        lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Failure_Status_Message);
                    }
                    else if (model.PreviousModel.GetType() == typeof(InstallationPageModel))
                        lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;
                    else if (model.PreviousModel.GetType() == typeof(UninstallationPageModel))
                    {
                        lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Fail_Message;
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Uninstallation_StatusType_Failed1);
                    }
                    else if (model.PreviousModel.GetType() == typeof(DownloadIntegrityExtractModel))
                    {
                        if (((DownloadIntegrityExtractModel)model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))).IsExtractionCanceled || ((DownloadIntegrityExtractModel)model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))).IsIntegrityCheckCanceled)
                            lblInstallFinish.Text = Resources.AB_Integrity_Failure_Message;
                        else
                        {
                            this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Failure_Staus_Message);
                            lblInstallFinish.Text = Resources.AB_Download_Failure_Message;
                        }
                    }
                    else
                        lblInstallFinish.Text = string.Empty;
                }
                // Logs the final pair of texts that the branches above settled on.
                Log.Detailed.LogErrorWithoutException("{0}-{1}", lblStatus.Text, lblInstallFinish.Text);
            }
            else
            {
                // Reached when no status attribute differs from Success, which also covers XML
                // with no status attributes at all.
                btnCopyForOfflineInstallation.Visible = false;
                chkLaunchApp.Visible = false;
                this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Success_Status_Message);
                lblInstallFinish.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Success, Utility.ApplicationProductName);
                this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Success;
                // These checks read both stored XML strings, not only the one loaded above. A
                // Failed node in the other XML from an earlier call can still turn this success
                // into a failure.
                if (AnyComponentsExist(model.InstallStatusOutputXml) && AnyComponentsExist(model.UnInstallStatusOutputXml))
                {
                    // Failure is reported when either the install XML or the uninstall XML
                    // contains a Failed node.
                    bool isFailed = (IsAnythingFailed(model.InstallStatusOutputXml) || IsAnythingFailed(model.UnInstallStatusOutputXml));
                    if (isFailed)
                    {
                        this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Failure_Status_Message);
                        Log.Detailed.LogInformation(Resources.AB_Modify_Failure_Status_Message);
                    }
                    else
                    {
                        this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Success, Utility.ApplicationProductName);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Resources.AB_Modify_Success, Utility.ApplicationProductName));
                    }
                }
                else if (AnyComponentsExist(model.UnInstallStatusOutputXml))
                {
                    // Only the uninstall XML has Component elements. Its success in the
                    // uninstallation workflow is the only place here that sets
                    // IsUninstallAllSuccessful.
                    if (IsAnythingFailed(model.UnInstallStatusOutputXml))
                    {
                        this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Uninstall_Options_Failed_Message);
                        Log.Detailed.LogInformation(Resources.AB_Uninstall_Options_Failed_Message);
                    }
                    else
                    {
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Unistallation_StatusType_Success1);
                        if (model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                        {
                            this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Uninstallation_Success_Message);
                            Log.Detailed.LogInformation(InstallerProductResources.AB_Uninstallation_Success_Message);
                            model.IsUninstallAllSuccessful = true;
                        }
                        else
                        {
                            this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture, Resources.AB_Uninstall_Options_Success_Message);
                            Log.Detailed.LogInformation(Resources.AB_Uninstall_Options_Success_Message);
                        }
                    }
                }
                else if (AnyComponentsExist(model.InstallStatusOutputXml))
                {
                    // Only the install XML has Component elements. When neither XML has any, the
                    // generic success text set above stays.
                    if (IsAnythingFailed(model.InstallStatusOutputXml))
                    {
                        this.pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Install_Options_Failed_Message);
                        Log.Detailed.LogInformation(Resources.AB_Install_Options_Failed_Message);
                    }
                    else
                    {
                        this.lblStatus.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Installation_StatusType_Success);
                        this.lblInstallFinish.Text = String.Format(CultureInfo.CurrentUICulture, Resources.AB_Install_Options_Success_Message);
                        Log.Detailed.LogInformation(Resources.AB_Install_Options_Success_Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any element under /Product/OptionSet has a status equal to the Failed
        /// enum description. Any exception while loading or querying is logged, and the result is
        /// false.
        /// </summary>
        private bool IsAnythingFailed(string inputXmlData)
        {
            bool isFailed = false;
            try
            {

                XMLParameters xmlOutput = new XMLParameters();
                xmlOutput.LoadXmlString(inputXmlData);
                if (xmlOutput.QueryExists("/Product/OptionSet//*[@status='" + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Failed) + "']"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }

            return isFailed;
        }

        /// <summary>
        /// Returns true when the XML holds at least one Component element. Null or empty input
        /// returns false without parsing, and XML that fails to parse is logged and also returns
        /// false.
        /// </summary>
        private bool AnyComponentsExist(string inputXmlData)
        {
            bool anyComponentsExist = false;
            try
            {
                if (string.IsNullOrEmpty(inputXmlData))
                {
                    return anyComponentsExist;
                }
                XMLParameters xmlOutput = new XMLParameters();
                XmlDocument doc = new XmlDocument();
                // With no resolver, the XmlDocument does not fetch external resources such as DTDs
                // while parsing.
                doc.XmlResolver = null;
                doc.LoadXml(inputXmlData);

                // The path .// from the document finds Component elements at any depth, not only
                // at the root.
                XmlNodeList components = doc.SelectNodes(".//Component");
                if (components != null && components.Count > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }

            return anyComponentsExist;
        }


        #endregion

        #region Event Handlers

        private void FinishPageView1_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Everything is built inside the try block, so a failure anywhere in tree loading
                // or status setting ends in the catch below.
                LoadUIData();

                //to wake up if app is launched in another window.
                Utility.BringRunningAppToFront(System.Diagnostics.Process.GetCurrentProcess());
            }
            catch (Exception exp)
            {
                // Overrides any partial status text with the generic failure text and image before
                // the exception is handled.
                lblStatus.Text = DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.
                                    AB_Installation_StatusType_Failed;
                pbPictureBox.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
                Log.Detailed.HandleException("Failed to load finish page view!", exp);
            }
        }

        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            // The choice lives only in the model; nothing else in this view reads the check box.
            this.model.IsLaunchAppOnFinish = this.chkLaunchApp.Checked;
        }

        private void xmlTvFinish_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
            }
            catch (Exception exp)
            {
                Log.Detailed.HandleException("Failed to update selected node information!", exp);
            }
        }

        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // The app setting may contain the literal placeholder {Application.StartupPath},
                // which is replaced with the executable's folder, so a relative page location
                // resolves beside the installer.
                string linksAndInfoPageFullPath = Utility.
                                        GetValueFromAppSettings(Constants.ConfigKey_LinksAndInformation);

                linksAndInfoPageFullPath = linksAndInfoPageFullPath.Replace(
                                                    "{Application.StartupPath}",
                                                    Application.StartupPath);

                ProcessStartInfo processInfo = new ProcessStartInfo();
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture,
                                                        "Loaded information page '{0}'",
                                                        linksAndInfoPageFullPath));
                processInfo.FileName = linksAndInfoPageFullPath; ;
                // Shell execution lets the operating system open the page with its associated
                // program instead of running it as an executable.
                processInfo.UseShellExecute = true;
                processInfo.RedirectStandardOutput = false;
                processInfo.CreateNoWindow = true;
                processInfo.Arguments = "";
                Process.Start(processInfo);
            }
            catch (Exception exp)
            {
                Log.Detailed.HandleException("Failed to show links and information page!",
                                            exp);
            }
        }
        
        private void btnOfflineRemote_Click(object sender, EventArgs e)
        {

        }

        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // Log display is left entirely to the model.
            model.ShowInstallLog();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the finish model as its base type for the IWizardPageView contract.
        /// </summary>
        public AbstractPageModel Model
        {
            get { return model; }
        }

        #endregion

        #region IWizardPageView Members

        public void LoadUIData()
        {
            // Runs first because it copies IsSetupReqRestartOnFinish and the other flags from
            // earlier pages into the model, which the lines below read.
            LoadXmlTreeViewControl();
            model.SetPageFooterBehavior();
            if (model.IsSetupReqRestartOnFinish)
            {
                chkReturnToHome.Enabled = false;
                // Unchecking fires chkReturnToHome_CheckedChanged when the box was checked, which
                // is its designer default, so the model's ReturnToHomePage also becomes false.
                chkReturnToHome.Checked = false;
            }
            // Runs whether or not the restart branch ran; after a restart uncheck, the handler has
            // already set ReturnToHomePage to false, so the box stays unchecked.
            chkReturnToHome.Checked = model.ReturnToHomePage;
        }

        public void SaveUIData()
        {
            // Skipped when the install tree view holds no model, so the finish model's output
            // fields keep their earlier values.
            if (xmlTvFinish.Model != null)
            {
                xmlTvFinish.Model.SaveAsXmlRawData(InstallationMode.Install, false);
                // The raw XML saved by the call above is read back from the option set's Tag, so
                // the save must run first.
                model.OutputXmlData = xmlTvFinish.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvFinish.Model.OutputXmlFileFullPath;
            }
        }

        private void btnCopyForOfflineInstallation_Click(object sender, EventArgs e)
        {

        }

        public void StopReportingProgress()
        {

        }
        #endregion

        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog offers only zip files; nothing happens unless the user confirms a
                // file name.
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Zip Files | *.Zip";
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The send-logs box is made visible only in the failure branch of
                    // UpdateInstallationStatus when Outlook is available; otherwise the report is
                    // only saved.
                    if (checkBoxsenLogs.Visible)
                    {
                        model.SaveAndSendErrorReport(fileDialog.FileName, checkBoxsenLogs.Checked);
                    }
                    else
                    {
                        model.SaveErrorReport(fileDialog.FileName, false);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any error from the dialog or from saving the report is shown to the user rather
                // than logged.
                Utility.ShowErrorDialog(exp.Message, this);
            }
        }

        private void chkReturnToHome_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the model in step with the box, including when LoadUIData changes Checked in
            // code.
            model.ReturnToHomePage = chkReturnToHome.Checked;
        }
    }
}
