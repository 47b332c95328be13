/*
 * Shows the install step of a wizard as a tree of components, with a status label and spinner
 * image, and drives the background install through its page model. The constructor hooks the
 * model's pause event and gives the model delegates for node status, tooltip, tree update and stop
 * reporting, so the model calls back into this view while it works. On Load, LoadUIData builds the
 * tree model once, from the download and integrity page output or from the options page's checked
 * option set depending on workflow. It then either signals the worker to start or, for an empty or
 * missing tree, calls StopReportingProgress at once. Calls from other threads are marshalled with
 * Invoke, and SaveUIData writes the tree back as output XML.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;
    using DRAVEVIO.TELRINIA.Installer.ProductResources;
    using System.Linq;
    using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;

    public partial class InstallationPageView : UserControl, IWizardPageView
    {
        #region Class Member Declarations

        /// <summary>
        /// Signature used to marshal a node status change onto the tree view's thread through
        /// Invoke; it matches the two-argument UpdateTreeViewNodeStatus overload.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);
        /// <summary>
        /// Set in the constructor; holds the tree model, workflow type, flags and worker thread
        /// that this view drives and reads.
        /// </summary>
        private InstallationPageModel model = null;        
        /// <summary>
        /// Tree node of the component being installed now; set by OnTreeViewUpdateRequested and
        /// used by the one-argument UpdateTreeViewNodeStatus and by ToolTipStatus, which does
        /// nothing while it is still null.
        /// </summary>
        private TreeNode CurrentTvNode = null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationPageView" /> class.
        /// </summary>
        /// <param name="pageData">PageModel Datails.</param>
        public InstallationPageView(InstallationPageModel pageData)
        {
            this.model = pageData;
            // The pause event and callback delegates are wired before InitializeComponent; the
            // callbacks touch the tree and label, so they only work once the controls created
            // below exist.
            this.model.OnSetupProgressPaused += new EventHandler(this.Model_OnSetupProgressPaused);
            this.model.UpdateTvNodeStatus = new InstallationPageModel.UpdateTreeViewNodeStatus(this.UpdateTreeViewNodeStatus);
            this.model.UpdateTvTooltip = new InstallationPageModel.UpdateTreeViewToolTip(this.ToolTipStatus);
            this.model.OnTreeViewUpdateRequested = new InstallationPageModel.TreeViewUpdateRequestEventHandler(this.OnTreeViewUpdateRequested);
            this.model.OnStopProgressReported = new InstallationPageModel.StopReportingProgress(this.OnStopProgressReported);
            this.InitializeComponent();
        }


        #region Private Methods

        /// <summary>
        /// Loads the xml tree view control.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            // The tree model is built only once; when the page loads again, the existing model,
            // with its node statuses, is loaded into the control unchanged.
            if (null == this.model.XmlTvModel)
            {
                AbstractPageModel pageModel = null;

                // These offline and developer workflows take their component list from the
                // download and integrity page's output XML, together with its restart and abort
                // flags.
                if (WizardWorkflowTypes.DeveloperOffline == this.model.WzdWorkflowType ||
                    WizardWorkflowTypes.DeveloperOfflineAll == this.model.WzdWorkflowType ||
                    WizardWorkflowTypes.DeveloperExpectUser == this.model.WzdWorkflowType ||
                    WizardWorkflowTypes.DeveloperFilterOption == this.model.WzdWorkflowType ||
                    WizardWorkflowTypes.Offline == this.model.WzdWorkflowType)
                {

                    // With the as-cast, a result that is not a DownloadIntegrityExtractModel gives
                    // null, and reading OutputXmlData then throws; from the Load handler that is
                    // logged and StopReportingProgress runs.
                    pageModel = this.model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));
                    DownloadIntegrityExtractModel downloadIntegrityModel = pageModel as DownloadIntegrityExtractModel;
                    string outputXmlDataOfDownloadAndIntegrityPage = downloadIntegrityModel.OutputXmlData;
                    // Copies the restart and abort flags onto this page's model;
                    // OnStopProgressReported later reads IsSetupReqForceRestart.
                    model.IsSetupReqRestartOnFinish = downloadIntegrityModel.IsSetupReqRestartOnFinish;
                    model.IsSetupReqForceRestart = downloadIntegrityModel.IsSetupReqForceRestart;
                    model.IsSetupProcessAborted = downloadIntegrityModel.IsSetupProcessAborted;

                    // get It from previous page model
                    this.model.XmlTvModel = new XmlTreeModel();
                    this.model.XmlTvModel.LoadFromXmlData(outputXmlDataOfDownloadAndIntegrityPage, InstallationMode.Both, null);
                }
                else if (WizardWorkflowTypes.Install == this.model.WzdWorkflowType ||
                            WizardWorkflowTypes.Complete == this.model.WzdWorkflowType ||
                            WizardWorkflowTypes.DeveloperInstall == this.model.WzdWorkflowType)
                {
                    // Install-type workflows build the tree from the option set chosen on the
                    // options page.
                    pageModel = this.model.FindPreviousPageModel(typeof(OptionsPageModel));
                    // A direct cast, so a found model of another type throws InvalidCastException
                    // here.
                    OptionsPageModel optionsPageModel = (OptionsPageModel)pageModel;
                    int selOptionSetIndex = optionsPageModel.SelectedOptionSetIndex;
                    // The option set's XML text is held in the Tag of the selected entry, and the
                    // selected index must be within CurrentOptionSetXmlInfo.
                    string outputXmlDataOfOptionPage = optionsPageModel.CurrentOptionSetXmlInfo[selOptionSetIndex].Tag.ToString();

                    string selectedCheckedOptionSsFile = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");

                    // This transform's output is the input of the next one, so the tree is built
                    // from data passed through both stylesheets in this order.
                    string xmlDataOfCheckedOptionsPage = Utility.GetXslTransformedOutputData(outputXmlDataOfOptionPage, selectedCheckedOptionSsFile);

                    // remove nodes which have no components assigned
                    xmlDataOfCheckedOptionsPage = Utility.GetXslTransformedOutputData(xmlDataOfCheckedOptionsPage, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                    this.model.XmlTvModel = new XmlTreeModel();
                    this.model.XmlTvModel.LoadFromXmlData(xmlDataOfCheckedOptionsPage, InstallationMode.Both, null);
                }
                else
                {
                    // If Require returns, XmlTvModel stays null and that null model is passed to
                    // the calls below.
                    Log.Detailed.Require(false, "For the worflows - Install Online, Install Ofllien and Downlaod offline, Neither OptionsPageModel nor Download Page Model Page is previous model for this page!");
                }

                // Only the plain Install workflow replaces the tree with the one returned by
                // AddOrRemoveVersionToName, passing false.
                if (model.WzdWorkflowType == WizardWorkflowTypes.Install)
                {
                    this.model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(this.model.XmlTvModel, false);
                }

                // Every node starts as None, so UpdateTreeViewNodeAbortedStatus can later mark
                // untouched nodes as Aborted.
                PagesUtility.SetAllNodeStatusToNone(this.model.XmlTvModel);
            }

            // Only enabled nodes are shown; FindTreeViewNode later maps model nodes back to these
            // tree nodes.
            xmlTvInstallation.LoadTreeView(this.model.XmlTvModel,
                                                XmlTreeViewFilterTypes.EnabledOnly);
        }

        /// <summary>
        /// Starts the reporting progress.
        /// </summary>
        private void StartReportingProgress()
        {
          IList<IXmlTreeModelNode> compXmlModelNodeList = null;

          compXmlModelNodeList = this.xmlTvInstallation.Model.GetAllOptionsComponents(false);

            // The component list is stored on the model before PrepareModelDataInSilentMode is
            // called.
            this.model.CompXmlModelNodeList = compXmlModelNodeList;
            model.PrepareModelDataInSilentMode();
            // The handler is added before WorkerBusy is set, so the first progress report after
            // the worker resumes already reaches the label.
            this.model.BackGroundWorkerThread.ProgressChanged +=
                new ProgressChangedEventHandler(BackGroundWorkerThread_ProgressChanged);

            // Worker thread to be started here..
            // if worker thread is busy, this will make it free..
            this.model.WorkerBusy.Set();
        }

        /// <summary>
        /// Calls SetupProgressCompleted only while IsInstallationStopped is false; it is reached
        /// from the pause handler, the Load error path, OnStopProgressReported and LoadUIData.
        /// </summary>
        private void StopReportingProgress()
        {
            if (!this.model.IsInstallationStopped())
            {
                this.model.SetupProgressCompleted();
            }
        }

        /// <summary>
        /// Backs the ground worker thread_ progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void BackGroundWorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports whose UserState is not a ReportProgressUserState are ignored.
            if (e.UserState is ReportProgressUserState)
            {
                ReportProgressUserState args = (ReportProgressUserState)e.UserState;

                // The label and spinner change only for the Install step; every valid report still
                // sets the tree's enabled state below.
                if (args.InstallationSteps == InstallSteps.Install)
                {
                    this.lblInstall.Text = args.CurrentTaskName;
                    this.picInstall.Image = Resources.spinner;
                }

	              // The tree is disabled while a report asks for it and enabled again on the next
	              // report that does not.
	              this.xmlTvInstallation.Enabled = !args.DisableComponentsInstallList;
            }
        }


        /// <summary>
        /// Runs when the model signals a pause: if the worker is still busy, pending and untouched
        /// components show as Aborted and the setup is marked aborted; StopReportingProgress runs
        /// in finally even if that fails.
        /// </summary>
        private void Model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                if (this.model.IsWorkerThreadBusy())
                {
                    this.UpdateTreeViewNodeAbortedStatus();
                    this.model.IsSetupProcessAborted = true;
                }
            }
            catch (Exception excp)
            {
                Log.Detailed.HandleException("Failed to pause background worker thread process!", excp);
            }
            finally
            {
                this.StopReportingProgress();
            }
        }

        /// <summary>
        /// Marks as Aborted each component whose status is Pending or None; any other status is
        /// left as it is.
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<IXmlTreeModelNode> compXmlModelNodeList = this.xmlTvInstallation.Model.GetAllOptionsComponents(false);

            compXmlModelNodeList.ToList().ForEach(compXmlNode =>
            {
                if ((compXmlNode.Status == XmlTreeModelNodeStatusTypes.Pending) ||
                    (compXmlNode.Status == XmlTreeModelNodeStatusTypes.None))
                {
                    TreeNode[] foundTvNodes = this.xmlTvInstallation.FindTreeViewNode(compXmlNode);
                    // Exactly one tree node is expected per model node; foundTvNodes[0] below
                    // throws if none is found.
                    Log.Detailed.Require(1 == foundTvNodes.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
                    XmlTreeModelNodeStatusTypes xmlTreeNodeStatus = XmlTreeModelNodeStatusTypes.Aborted;

                    // Calls the two-argument overload directly on the current thread, not through
                    // Invoke.
                    this.UpdateTreeViewNodeStatus(foundTvNodes[0], xmlTreeNodeStatus);
                }
            });
        }

        /// <summary>
        /// Loads the UI data when the page view is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void InstallationPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // If loading throws, the error is logged and StopReportingProgress runs, so the
                // setup is ended instead of the worker never being signalled.
                this.LoadUIData();               
            }
            catch (Exception excp)
            {
                Log.Detailed.HandleException("Failed to load installation page view!", excp);
                this.StopReportingProgress();              
            }
        }

        /// <summary>
        /// Two-argument overload; called directly, or through the callback delegate from the
        /// one-argument overload on the tree view's thread.
        /// </summary>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            this.xmlTvInstallation.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// Updates the progess status.
        /// </summary>
        /// <param name="progStatus">The prog status.</param>
        private void UpdateProgressStatus(string progStatus)
        {
            // Reached through Invoke from OnTreeViewUpdateRequested, so the label is set on the UI
            // thread.
            this.lblInstall.Text = progStatus;
        }

  

        /// <summary>
        /// Installs the worker_ progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void installWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Do nothing here....
        }

        /// <summary>
        /// Called when [stop pogress reported].
        /// </summary>
        /// <param name="errorMsg">The error MSG.</param>
        /// <param name="isCancelled">if set to <c>true</c> [is cancelled].</param>
        /// <param name="result">The result.</param>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            // One message path runs: an error message wins over cancellation, success is shown
            // only for a non-empty result, and StopReportingProgress runs afterwards in every
            // case.
            try
            {
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    // Even this is failure case
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    // A cancellation shows the aborted dialog only if installation had started and
                    // no forced restart is pending.
                    if (this.model.IsInstallationStarted && !this.model.IsSetupReqForceRestart)
                    {

                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture,
                                                                InstallerProductResources.AB_Installation_Aborted_Message),
                                                this);
                    }
                }
                else
                {
                    // With no error, no cancellation and a null or empty result, no message is
                    // shown.
                    if (!String.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(Resources.InstalledSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            finally
            {
                this.StopReportingProgress();
            }
        }

        /// <summary>
        /// Updates the tree view node status.
        /// </summary>
        /// <param name="compXmlNode">The comp XML node.</param>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            // Called by the model for a component it starts; the node found becomes CurrentTvNode,
            // so later status and tooltip updates go to it.
            TreeNode[] foundTvNodes = this.xmlTvInstallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(1 == foundTvNodes.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNode = foundTvNodes[0];
            XmlTreeModelNodeStatusTypes xmlTreeNodeStatus = XmlTreeModelNodeStatusTypes.InProgress;

            // get the culture from main thread and set it here...
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            // TrimEnd strips any trailing characters found in Version, then spaces: Name "Tools
            // 2.1" with Version "2.1" becomes "Tools"; Name "Kit 12" with Version "2.1" also loses
            // "12" and becomes "Kit".
            string compName = String.Format(
                                    CultureInfo.CurrentUICulture, Resources.Info_Installing,
                                    compXmlNode.Name.TrimEnd(compXmlNode.Version.ToCharArray()).TrimEnd(' '));
            // Invoke runs UpdateProgressStatus on the UI thread and waits for it, because this
            // method is called from the worker side.
            Invoke(new Action<string>(UpdateProgressStatus), compName);
            this.UpdateTreeViewNodeStatus(xmlTreeNodeStatus);
        }

        /// <summary>
        /// One-argument overload: marshals the status for CurrentTvNode onto the tree view's
        /// thread; the callback resolves to the two-argument overload.
        /// </summary>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            this.xmlTvInstallation.Invoke(
                new UpdateTreeViewNodeStatusCallBack(this.UpdateTreeViewNodeStatus),
                                                        this.CurrentTvNode, currentTreeNodeStatus);
        }
        /// <summary>
        /// Updates the tool tip status.
        /// </summary>
        /// <param name="txtTooltip">The tool tip text.</param>
        public void ToolTipStatus(string txtTooltip)
        {
            // Sets ToolTipText directly without Invoke, and does nothing before the first
            // component has started.
            if (CurrentTvNode != null)
                CurrentTvNode.ToolTipText = txtTooltip;
        }

        #endregion

        #region IPageView Implementation

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public AbstractPageModel Model
        {
            get
            {
                // Exposes the concrete InstallationPageModel to the wizard as its
                // AbstractPageModel.
                return this.model;
            }
        }

        /// <summary>
        /// Loads the UI data.
        /// </summary>
        public void LoadUIData()
        {
            this.LoadXmlTreeViewControl();

            // A tree with nodes hands the work to the background worker.
            if (this.xmlTvInstallation.Model != null &&
                this.xmlTvInstallation.Model.XmlModelNodes != null
                    && 0 < this.xmlTvInstallation.Model.XmlModelNodes.Count)
            {
                this.StartReportingProgress();
            }
            else if (this.xmlTvInstallation.Model != null &&
                this.xmlTvInstallation.Model.XmlModelNodes != null
                    && this.xmlTvInstallation.Model.XmlModelNodes.Count == 0)
            {
                // An empty tree is flagged on the model, and the setup ends without the worker
                // being signalled.
                this.model.IsInstallationXmlTreeNodesEmpty = true;
                this.StopReportingProgress();
            }
            else
            {
                // With no tree model or node list, the setup ends without the empty flag being
                // set.
                this.StopReportingProgress();
            }
        }

        /// <summary>
        /// Saves the UI data.
        /// </summary>
        public void SaveUIData()
        {
            // Without a tree model nothing is saved, and the model's output fields keep their
            // earlier values.
            if (this.xmlTvInstallation.Model != null)
            {
                this.xmlTvInstallation.Model.SaveAsXmlRawData(InstallationMode.Both, false);

                // The output XML text is read from OptionSetXmlInfo.Tag after SaveAsXmlRawData,
                // matching how option set XML is read from Tag in LoadXmlTreeViewControl.
                this.model.OutputXmlData = this.xmlTvInstallation.Model.OptionSetXmlInfo.Tag.ToString();
                this.model.OutputXmlFullFilePath = this.xmlTvInstallation.Model.OutputXmlFileFullPath;

                // Not required to save other property values, they are saved in other page models...
            }
        }

        #endregion
    }
}
