/*
 * Shows the outcome of earlier maintenance steps and lets the user act on it. On load, the view
 * looks at the page model's PreviousModel chain to find the installation, uninstallation or
 * download-and-extraction page model. It loads that page's output XML into the install tree, the
 * uninstall tree, or both. Each tree it fills also writes its XML to a status file and sets the
 * status image and labels from the nodes' status attributes. The page model carries the flags and
 * XML strings that these steps share. The buttons and check boxes write the user's choices back
 * into the same model.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Xml;


using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Log;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;

using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View;

using XmlModel = DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.Model;

namespace DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.View
{
    public partial class MaintenaceToolFinishPageView : UserControl, IWizardPageView
    {
        #region Private Fields

        /// <summary>
        /// The page model given to the constructor. The tree, status and event code all read and
        /// write its flags and XML strings, and the Model property returns this same instance.
        /// </summary>
        private MaintenanceToolFinishPageModel model = null;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// The model is stored before InitializeComponent runs. It is never checked for null, and
        /// every later method dereferences it.
        /// </summary>
        public MaintenaceToolFinishPageView(MaintenanceToolFinishPageModel pageData)
        {
            this.model = pageData;
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        #endregion Constructor


        #region Private Methods

        /// <summary>
        /// Takes the incomplete path only when a previous model exists and either a page was
        /// skipped or that previous page reports an abort. A null PreviousModel falls to the
        /// completed path, which then reaches its final Require(false).
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            if (model.PreviousModel != null
                && (model.IsInstallationPageSkipped || model.PreviousModel.IsSetupProcessAborted))
            {
                PrepareViewForIncompleteProcess();
            }
            else
            {
                PrepareViewForCompletedProcess();
            }
        }

        /// <summary>
        /// Dispatches on the exact runtime type of PreviousModel, using GetType equality. A
        /// subclass of these page models would match no branch.
        /// </summary>
        private void PrepareViewForCompletedProcess()
        {
            AbstractPageModel wPageModel;
            if ((model.PreviousModel != null)
                && model.PreviousModel.GetType() == typeof(UninstallationPageModel))
            {
                wPageModel = model.FindPreviousPageModel(typeof(UninstallationPageModel));
                UninstallationPageModel uninstallationPageModel = (UninstallationPageModel)wPageModel;
                // The restart and abort flags are copied before the tree is prepared, because
                // UpdateInstallationStatus reads IsSetupReqForceRestart while building the status
                // text.
                SetInstallerStatusInFinishPageModel(uninstallationPageModel);
                PrepareUninstallTreeView(ref wPageModel);
            }
            else if ((model.PreviousModel != null)
                && model.PreviousModel.GetType() == typeof(InstallationPageModel))                
            {
                wPageModel = model.FindPreviousPageModel(typeof(InstallationPageModel));
                InstallationPageModel installationPageModel = (InstallationPageModel)wPageModel;

                // If the installation page produced tree nodes, both trees are filled; otherwise
                // only the uninstall tree is.
                if (!installationPageModel.IsInstallationXmlTreeNodesEmpty)
                {
                    // The install tree is filled first and the uninstall tree second. The second
                    // UpdateInstallationStatus call then sees both XML strings and its labels are
                    // the ones left on screen. The uninstall model's flags also replace the
                    // installation model's.
                    SetInstallerStatusInFinishPageModel(wPageModel);
                    PrepareInstallTreeView(ref wPageModel, WizardPageType.InstallationPage);

                    wPageModel = model.FindPreviousPageModel(typeof(UninstallationPageModel));
                    if (wPageModel != null)
                    {
                        SetInstallerStatusInFinishPageModel(wPageModel);
                        PrepareUninstallTreeView(ref wPageModel);
                    }
                }
                else
                {
                    // Even with no installation nodes, the flags still come from the
                    // uninstallation model when one is found.
                    wPageModel = model.FindPreviousPageModel(typeof(UninstallationPageModel));
                    if (wPageModel != null)
                    {
                        SetInstallerStatusInFinishPageModel(wPageModel);
                        PrepareUninstallTreeView(ref wPageModel);
                    }
                }
            }
            else if ((model.PreviousModel != null)
                && model.PreviousModel.GetType() == typeof(DownloadIntegrityExtractModel))
            {
                // Download output goes into the install tree. isComponentExists is only set for
                // the installation page type, so this path never turns that tree's visibility on.
                wPageModel = model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                DownloadIntegrityExtractModel downloadPageModel = (DownloadIntegrityExtractModel)wPageModel;

                SetInstallerStatusInFinishPageModel(downloadPageModel);
                PrepareInstallTreeView(ref wPageModel, WizardPageType.PackageDownloadExtractionPage);
            }
            else
            {
                // Reached when PreviousModel is null or of any type other than the three handled
                // above.
                Detailed.Require(false, Resources.Error_Msg_InvalidPrevUnInstalPage);
            }
        }

        /// <summary>
        /// Runs only when PreviousModel is non-null, which LoadXmlTreeViewControl guarantees. In
        /// the installation branch, no status flags are copied, so this model keeps whatever
        /// restart and abort flags it already had.
        /// </summary>
        private void PrepareViewForIncompleteProcess()
        {
            if (typeof(InstallationPageModel) == model.PreviousModel.GetType())
            {
                AbstractPageModel wModel = model;

                // The skipped page type decides which tree or trees are filled, and which model
                // each search looks for.
                switch (model.WzdPageSkipped)
                {
                    case WizardPageType.UninstallationPage:

                        // The search starts from this finish page's own model and follows
                        // PreviousModel. The chain must hold an UninstallationPageModel, because
                        // the loop has no other way to stop.
                        while (wModel.GetType() != typeof(UninstallationPageModel))
                        {
                            wModel = wModel.PreviousModel;
                        }

                        PrepareUninstallTreeView(ref wModel);

                        break;

                    case WizardPageType.PackageDownloadExtractionPage:

                        // Same walk, for the download model. PrepareInstallTreeView then casts to
                        // DownloadIntegrityExtractModel, which this match satisfies.
                        while (wModel.GetType() != typeof(DownloadIntegrityExtractModel))
                        {
                            wModel = wModel.PreviousModel;
                        }

                        PrepareInstallTreeView(ref wModel, model.WzdPageSkipped);

                        break;

                    // The uninstall tree is filled first. The second search then starts again
                    // from this page's model, so it finds the nearest installation page in the
                    // chain.
                    case WizardPageType.InstallationPage:

                        // Uninstall tree first and install tree second, so the install call's
                        // status text is the one that finally shows.
                        while (wModel.GetType() != typeof(UninstallationPageModel))
                        {
                            wModel = wModel.PreviousModel;
                        }

                        PrepareUninstallTreeView(ref wModel);

                        wModel = model;
                        while (wModel.GetType() != typeof(InstallationPageModel))
                        {
                            wModel = wModel.PreviousModel;
                        }

                        PrepareInstallTreeView(ref wModel, model.WzdPageSkipped);

                        break;
                    // Any other skipped page type leaves both trees as the designer set them.
                    default:
                        break;
                }
            }
            else if (typeof(UninstallationPageModel) == model.PreviousModel.GetType())
            {
                // Same handling as the uninstall branch of the completed path: the flags are
                // copied, then the uninstall tree is filled.
                AbstractPageModel wPageModel = model.FindPreviousPageModel(typeof(UninstallationPageModel));
                UninstallationPageModel uninstallationPageModel = (UninstallationPageModel)wPageModel;
                SetInstallerStatusInFinishPageModel(uninstallationPageModel);
                PrepareUninstallTreeView(ref wPageModel);
            }
            else
            {
                // Any other previous page type, when a page was skipped or the process aborted, is
                // rejected here.
                Detailed.Require(false, Resources.Error_Msg_InvalidPrevInstalPage);
            }
        }
        /// <summary>
        /// Overwrites the three setup flags on every call, so when two pages are processed the last
        /// one called wins.
        /// </summary>
        private void SetInstallerStatusInFinishPageModel(AbstractPageModel instWzdPageModel)
        {
            this.model.IsSetupReqRestartOnFinish = instWzdPageModel.IsSetupReqRestartOnFinish;
            this.model.IsSetupReqForceRestart = instWzdPageModel.IsSetupReqForceRestart;
            this.model.IsSetupProcessAborted = instWzdPageModel.IsSetupProcessAborted;
        }
        /// <summary>
        /// pageType decides the cast. Passing a model whose real type does not match pageType
        /// throws InvalidCastException. The ref parameter is never reassigned. Null or empty output
        /// hides the install tree and its label; otherwise the tree is loaded and status is
        /// updated.
        /// </summary>
        private void PrepareInstallTreeView(ref AbstractPageModel wAbortedPageModel, WizardPageType pageType)
        {
            if (null == wAbortedPageModel)
                return;
            // Starting empty means a null OutputXmlData, or an unhandled page type, takes the hide
            // branch below.
            string strOutputXmlData = string.Empty;
            bool isComponentExists = false;
            if (pageType == WizardPageType.InstallationPage)
            {
                if (((InstallationPageModel)wAbortedPageModel).OutputXmlData != null)
                {
                    strOutputXmlData = ((InstallationPageModel)wAbortedPageModel).OutputXmlData;

                    // A non-empty component node list is what later makes the tree visible. Output
                    // XML alone is not enough.
                    if (((InstallationPageModel)wAbortedPageModel).CompXmlModelNodeList != null
                        && ((InstallationPageModel)wAbortedPageModel).CompXmlModelNodeList.Count > 0)
                        isComponentExists = true;
                }
            }
            else if (pageType == WizardPageType.PackageDownloadExtractionPage)
            {
                if (((DownloadIntegrityExtractModel)wAbortedPageModel).OutputXmlData != null)
                {
                    strOutputXmlData = ((DownloadIntegrityExtractModel)wAbortedPageModel).OutputXmlData;
                }
            }
            if (false == String.IsNullOrEmpty(strOutputXmlData))
            {
                // A fresh tree model replaces any earlier one on each call.
                model.XmlTvModel = new XmlModel.XmlTreeModel();
                model.XmlTvModel.LoadFromXmlData(strOutputXmlData, InstallationMode.None);
                this.xmlTvFinish.LoadTreeView(model.XmlTvModel, XmlTreeViewFilterTypes.None);
                // This must be set before UpdateInstallationStatus(true), which reads the XML back
                // from this property.
                model.InstallStatusOutputXml = strOutputXmlData;
                UpdateInstallationStatus(true);

                // There is no else here. Output with no components leaves visibility as it was,
                // unlike the uninstall version, which hides the tree.
                if (isComponentExists)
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
        /// Mirrors PrepareInstallTreeView for the uninstall tree, with the visibility rules
        /// reversed. Empty output leaves the tree untouched. Output without components hides it.
        /// </summary>
        private void PrepareUninstallTreeView(ref AbstractPageModel wAbortedPageModel)
        {
            if (null == wAbortedPageModel)
                return;
            string strOutputXmlData = string.Empty;
            bool isComponentExists = false;
            if (((UninstallationPageModel)wAbortedPageModel).OutputXmlData != null)
            {
                strOutputXmlData = ((UninstallationPageModel)wAbortedPageModel).OutputXmlData;

                if (((UninstallationPageModel)wAbortedPageModel).CompXmlModelNodeList != null
                    && ((UninstallationPageModel)wAbortedPageModel).CompXmlModelNodeList.Count > 0)
                    isComponentExists = true;
            }
            if (false == String.IsNullOrEmpty(strOutputXmlData))
            {
                model.XmlTvUninstallModel = new XmlModel.XmlTreeModel();
                model.XmlTvUninstallModel.LoadFromXmlData(strOutputXmlData, InstallationMode.None);
                this.xmlTvUninstallFinish.LoadTreeView(model.XmlTvUninstallModel, XmlTreeViewFilterTypes.None);
                // Stored before the status update reads it. It stays set, so a later install-side
                // call also sees this uninstall XML.
                model.UnInstallStatusOutputXml = strOutputXmlData;
                UpdateInstallationStatus(false);

                if (isComponentExists)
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
        /// The install or uninstall XML is chosen by the flag, saved to the status file, and then
        /// the first matching case decides the view: forced restart, then any UserAborted node,
        /// then any node not marked Success, then success. A user-aborted node also fails the "not
        /// Success" test, so the abort check must come first.
        /// </summary>
        private void UpdateInstallationStatus(bool isInstallStatus)
        {
            string strOutputXmlData = isInstallStatus ? model.InstallStatusOutputXml : model.UnInstallStatusOutputXml;
            
            // Save installation status xml data to a file.
            XMLParameters xmlOutput = new XMLParameters();
            xmlOutput.LoadXmlString(strOutputXmlData);
            // The path is the application log directory joined with a file name read from app
            // settings. Both tree preparations write to this same path.
            xmlOutput.SaveXml(Utility.GetCombinedPath(Utility.GetAppLogDirectory(),
                                                Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE)));

            // A forced restart overrides whatever the XML reports.
            if (model.IsSetupReqForceRestart)
            {
                // Prepare windows restart view
                this.pbPictureBox.Image = Resources.Windows_Restart;
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                    Resources.AB_Unistallation_StatusType_WindowsRestart1);

                this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture,
                 Resources.AB_Unistallation_WindowsRestart);
              

                Detailed.LogCriticalWithoutException(@"Application triggered force windows restart.");
            }
            else if (xmlOutput.QueryExists(@"/Product/OptionSet//*[@status = '" +
            Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.UserAborted) + @"']"))
            {
                // Prepare aborted  view
                this.pbPictureBox.Image = Resources.Aborted;
                // Only a skipped page picks a page-specific abort message. Otherwise
                // lblInstallFinish keeps its earlier text, either the designer resource or the
                // text from a previous call.
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                    Resources.AB_Installation_StatusType_Aborted);

                if (model.IsInstallationPageSkipped)
                {
                    switch (model.WzdPageSkipped)
                    {
                        case WizardPageType.PackageDownloadExtractionPage:
                            this.lblInstallFinish.Text = Resources.AB_Download_Aborted_Message;
                            break;

                        case WizardPageType.UninstallationPage:
                            this.lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Aborted_Message;
                            break;

                        case WizardPageType.InstallationPage:
                            this.lblInstallFinish.Text = InstallerProductResources.AB_Installation_Aborted_Message;
                            break;

                        default:
                            this.lblInstallFinish.Text = string.Empty;
                            break;
                    }
                }

                // Logged whenever the abort case is chosen, whether or not a page was skipped.
                Detailed.LogCriticalWithoutException("User cancelled  selected components intermediately.");
            }
            else if (xmlOutput.QueryExists(@"/Product/OptionSet//*[@status != '"
            + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Success) + @"']"))
            {
                // The save-log controls appear only in the failure view.
                checkBoxsenLogs.Visible = true;
                btnSaveLog.Visible = true;
                // Preare for failed installation view
                this.pbPictureBox.Image = Resources.Failed;
                // This is the default failure status; several cases below replace it.
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                Resources.AB_Modify_Failure_Status_Message);

                if (model.IsInstallationPageSkipped)
                {
                    switch (model.WzdPageSkipped)
                    {
                        case WizardPageType.PackageDownloadExtractionPage:
                            // Uses an as-cast that is then dereferenced. A download model must be
                            // on the chain whenever the download page was skipped.
                            DownloadIntegrityExtractModel dePageModel
                                = model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))
                                as DownloadIntegrityExtractModel;

                            // A cancelled extraction or integrity check shows the integrity
                            // message. Any other download failure replaces both the status and the
                            // message with download-specific text.
                            if (dePageModel.IsExtractionCanceled || dePageModel.IsIntegrityCheckCanceled)
                                this.lblInstallFinish.Text = Resources.AB_Integrity_Failure_Message;
                            else
                            {
                                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                                Resources.AB_Download_Failure_Staus_Message);

                                this.lblInstallFinish.Text = Resources.AB_Download_Failure_Message;
                            }

                            break;

                        case WizardPageType.UninstallationPage:
                            this.lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Fail_Message;
                            this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                            Resources.AB_Uninstallation_StatusType_Failed1);
                            break;

                        case WizardPageType.InstallationPage:
                            this.lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;
                            break;

                        default:
                            this.lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;
                            break;
                    }
                }
                else
                {

                    // The Modify workflow takes precedence over the previous page type when
                    // choosing failure text.
                    if (model.WzdWorkflowType == WizardWorkflowTypes.Modify)
                    {
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Modify_Failure_Status_Message);
                    }
                    else if (model.PreviousModel.GetType() == typeof(InstallationPageModel))
                        this.lblInstallFinish.Text = InstallerProductResources.AB_Installation_Failure_Message;

                    else if (model.PreviousModel.GetType() == typeof(UninstallationPageModel))
                    {
                        this.lblInstallFinish.Text = InstallerProductResources.AB_Uninstallation_Fail_Message;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Uninstallation_StatusType_Failed1);
                    }
                    else if (model.PreviousModel.GetType() == typeof(DownloadIntegrityExtractModel))
                    {
                        DownloadIntegrityExtractModel dePageModel
                            = model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel))
                            as DownloadIntegrityExtractModel;

                        if (dePageModel.IsExtractionCanceled || dePageModel.IsIntegrityCheckCanceled)
                            this.lblInstallFinish.Text = Resources.AB_Integrity_Failure_Message;
                        else
                        {
                            this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                            Resources.AB_Download_Failure_Staus_Message);

                            this.lblInstallFinish.Text = Resources.AB_Download_Failure_Message;
                        }
                    }
                    else
                        this.lblInstallFinish.Text = string.Empty;
                }

                // Logs both labels joined by a hyphen, for example "status text-finish text".
                Detailed.LogErrorWithoutException("{0}-{1}", this.lblStatus.Text, this.lblInstallFinish.Text);
            }
            else
            {
                // The success view hides the offline-copy button and the launch check box.
                btnCopyForOfflineInstallation.Visible = false;
                chkLaunchApp.Visible = false;
                // Preare for successfull installation view
                this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                Resources.AB_Modify_Success_Status_Message);

                this.lblInstallFinish.Text = Resources.AB_Modify_Success;
                this.pbPictureBox.Image = Resources.Success;

                // Both strings hold components only after both trees have been prepared. Example:
                // on the completed installation path, the first call usually finds the uninstall
                // XML empty and takes the install-only branch. The second call, after the
                // uninstall tree, finds both and takes this branch.
                if (AnyComponentsExist(model.InstallStatusOutputXml) &&
                    AnyComponentsExist(model.UnInstallStatusOutputXml))
                {
                    //Modify mode Install & Uninstall
                    bool isAnySubTreeFailed = IsAnythingFailed(model.InstallStatusOutputXml)
                                              || IsAnythingFailed(model.UnInstallStatusOutputXml);

                    // Reaching success means only the current XML has no non-Success node. The
                    // other tree's XML, from the earlier call, may still hold a Fail node, and
                    // this check catches it.
                    if (isAnySubTreeFailed)
                    {
                        this.pbPictureBox.Image = Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Modify_Failure_Status_Message);
                        Detailed.LogInformation(Resources.AB_Modify_Failure_Status_Message);
                    }
                    else
                    {
                        this.lblInstallFinish.Text = Resources.AB_Modify_Success;
                        Detailed.LogInformation(Resources.AB_Modify_Success);
                    }
                } //Uninstall Only
                else if (AnyComponentsExist(model.UnInstallStatusOutputXml))
                {
                    //Uninstall
                    if (IsAnythingFailed(model.UnInstallStatusOutputXml))
                    {
                        // An uninstall with a Fail node still shows the modify-failure message,
                        // with an uninstall-specific status.
                        this.pbPictureBox.Image = Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                            Resources.AB_Uninstall_Options_Failed_Message);
                        Detailed.LogInformation(Resources.AB_Uninstall_Options_Failed_Message);
                    }
                    else
                    {
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Unistallation_StatusType_Success1);
                        // Only the UninstallApp workflow sets IsUninstallAllSuccessful, and only
                        // here.
                        if (model.WzdWorkflowType == WizardWorkflowTypes.UninstallApp)
                        {
                            this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture,
                            InstallerProductResources.AB_Uninstallation_Success_Message);
                            Detailed.LogInformation(InstallerProductResources.AB_Uninstallation_Success_Message);
                            model.IsUninstallAllSuccessful = true;
                        }
                        else
                        {
                            this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture,
                            Resources.AB_Uninstall_Options_Success_Message);
                            Detailed.LogInformation(Resources.AB_Uninstall_Options_Success_Message);
                        }
                    }
                } //Install only
                else if (AnyComponentsExist(model.InstallStatusOutputXml))
                {
                    // Same pattern as the uninstall-only branch, using the install XML and
                    // install-specific texts.
                    if (IsAnythingFailed(model.InstallStatusOutputXml))
                    {
                        this.pbPictureBox.Image = Resources.Failed;
                        this.lblInstallFinish.Text = Resources.AB_Modify_Failure;
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                            Resources.AB_Install_Options_Failed_Message);
                        Detailed.LogInformation(Resources.AB_Install_Options_Failed_Message);
                    }
                    else
                    {
                        this.lblStatus.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Installation_StatusType_Success);
                        this.lblInstallFinish.Text = string.Format(CultureInfo.CurrentUICulture,
                        Resources.AB_Install_Options_Success_Message);
                        Detailed.LogInformation(Resources.AB_Install_Options_Success_Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if some node under /Product/OptionSet has a status equal to the Fail
        /// description. Statuses such as UserAborted do not count as failures here. A load or query
        /// exception is logged and the method returns false.
        /// </summary>
        private bool IsAnythingFailed(string inputXmlData)
        {
            bool isAnythingFailed = false;
            try
            {
                XMLParameters xmlOutput = new XMLParameters();
                xmlOutput.LoadXmlString(inputXmlData);

                if (xmlOutput.QueryExists(@"/Product/OptionSet//*[@status='"
                + Utility.GetEnumDescriptionFrom(XmlTreeModelNodeStatusTypes.Fail) + @"']"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Detailed.LogInformation(ex.Message);
            }
            return isAnythingFailed;
        }

        /// <summary>
        /// Null or empty input returns false without parsing. Otherwise ".//Component" matches a
        /// Component element at any depth. Malformed XML is logged and treated as having no
        /// components.
        /// </summary>
        private bool AnyComponentsExist(string inputXmlData)
        {
            bool isComponentExist = false;
            try
            {
                if (string.IsNullOrEmpty(inputXmlData))
                {
                    return isComponentExist;
                }

                XMLParameters xmlOutput = new XMLParameters();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(inputXmlData);

                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(@".//Component");
                if ((xmlNodeList != null) && (xmlNodeList.Count > 0))
                {
                    return true;
                }
            }
            catch(Exception ex)
            {
                Detailed.LogInformation(ex.Message);
            }
            return isComponentExist;
        }

        #endregion Private Methods


        #region Event Handlers
        /// <summary>
        /// Loads the data, then brings the running process's window to the front. Any exception,
        /// including one partway through LoadUIData, switches the view to the failed status and
        /// image, but controls already updated keep their values.
        /// </summary>
        private void FinishPageView1_Load(object sender, EventArgs e)
        {
            Detailed.Require(e != null);
            Detailed.Require(sender != null);

            try
            {
                LoadUIData();
                Utility.BringRunningAppToFront(Process.GetCurrentProcess());
            }
            catch (Exception ex)
            {
                this.lblStatus.Text = Resources.AB_Installation_StatusType_Failed;
                this.pbPictureBox.Image = Resources.Failed;

                Detailed.HandleException("Failed to load finish page view!", ex);
            }
        }

        /// <summary>
        /// Keeps the model's launch-on-finish choice in step with the check box.
        /// </summary>
        private void chkLaunchApp_CheckedChanged(object sender, EventArgs e)
        {
            model.IsLaunchAppOnFinish = this.chkLaunchApp.Checked;
        }

        private void xmlTvFinish_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Detailed.Require(e != null);
            Detailed.Require(sender != null);

            try
            {
            }
            catch (Exception ex)
            {
                Detailed.HandleException("Failed to update selected node information!", ex);
            }
        }

        /// <summary>
        /// Reads the target from app settings and replaces the {Application.StartupPath} token with
        /// the startup folder. For example, "{Application.StartupPath}\Docs\index.htm" becomes the
        /// startup folder followed by "\Docs\index.htm". UseShellExecute opens it with the program
        /// associated with that file type.
        /// </summary>
        private void btnLinksAndInfo_Click(object sender, EventArgs e)
        {
            Detailed.Require(e != null);
            Detailed.Require(sender != null);

            try
            {
                string instrInfoPath = Utility.GetValueFromAppSettings(Constants.ConfigKey_LinksAndInformation);
                instrInfoPath = instrInfoPath.Replace(@"{Application.StartupPath}", Application.StartupPath); 
                
                ProcessStartInfo processInfo = new ProcessStartInfo();
                Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture,
                    @"Loaded information page '{0}'",
                    instrInfoPath));
                processInfo.FileName = instrInfoPath;
                processInfo.UseShellExecute = true;
                processInfo.RedirectStandardOutput = false;
                processInfo.CreateNoWindow = true;
                processInfo.Arguments = @"";
                Process.Start(processInfo);
            }
            catch (Exception ex)
            {
                Detailed.HandleException("Failed to show links and information page!", ex);
            }
        }

        private void btnOfflineRemote_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The model decides how the install log is shown.
        /// </summary>
        private void btnShowLog_Click(object sender, EventArgs e)
        {
            model.ShowInstallLog();
        }

        #endregion Event Handlers

        #region IWizardPageView Implementation

        /// <summary>
        /// Exposes the same model instance that this view updates.
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// The trees are filled first, because that is where the restart and abort flags are copied
        /// from earlier pages. The footer and the check-box logic below read those flags.
        /// </summary>
        public void LoadUIData()
        {
            LoadXmlTreeViewControl();
            model.SetPageFooterBehavior();

            // The designer starts the box checked with the handler attached. Unchecking it here
            // fires CheckedChanged, which sets ReturnToHomePage to false, so the assignment below
            // then keeps it false. If the box was already unchecked, no event fires and the
            // model's stored value is applied.
            if (model.IsSetupReqRestartOnFinish)
            {
                chkReturnToHome.Enabled = false;
                chkReturnToHome.Checked = false;
            }

            chkReturnToHome.Checked = model.ReturnToHomePage;
        }

        /// <summary>
        /// Only the install tree is saved. The model receives the serialized OptionSet XML taken
        /// from its Tag, plus the output file path. When the tree has no model, nothing is written.
        /// </summary>
        public void SaveUIData()
        {
            if (xmlTvFinish.Model != null)
            {
                xmlTvFinish.Model.SaveAsXmlRawData(InstallationMode.None, false);
                model.OutputXmlData = xmlTvFinish.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvFinish.Model.OutputXmlFileFullPath;
            }
        }
        #endregion

        private void btnCopyForOfflineInstallation_Click(object sender, EventArgs e)
        {
        }

        public void StopReportingProgress()
        {
        }

        /// <summary>
        /// The dialog is filtered to zip files. Cancelling it does nothing. The send-logs check box
        /// tells the model whether to send the report as well as save it. Any exception is shown in
        /// an error dialog.
        /// </summary>
        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Zip Files | *.Zip";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    model.SaveOrSendErrorReport(dlg.FileName, checkBoxsenLogs.Checked);
                }

            }
            catch (Exception exp)
            {
                Utility.ShowErrorDialog(exp.Message, this);
            }
        }

        /// <summary>
        /// Written back on every change, including the changes LoadUIData makes.
        /// </summary>
        private void chkReturnToHome_CheckedChanged(object sender, EventArgs e)
        {
            model.ReturnToHomePage = chkReturnToHome.Checked;
        }
    }
}
