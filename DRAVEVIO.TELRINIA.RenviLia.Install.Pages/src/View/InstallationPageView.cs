using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using Log = DRAVEVIO.TELRINIA.RenviLia.Utilities.Log;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public partial class InstallationPageView : UserControl, IWizardPageView
    {
        #region Private Members...
        // User defined datatype to hold ref. of page model and controller object.
        private InstallationPageModel _model = null;
        private InstallationPageController _controller = null;
        // Will be used on delegate method(s) to access updated tree nodes
        private TreeNode[] CurrentTreeViewNodes = null; 
        #endregion

        #region ctor...
        /// <summary>
        /// Initializes the installation page view with its page model.
        /// </summary>
        public InstallationPageView(InstallationPageModel pageData)
        {
            // Assign parameter to member variables
            this._model = pageData;
            // The controller comes from the page model and gets a back-reference to this view.
            // Handlers and delegates are set before InitializeComponent, so the controller must
            // not call them until construction has finished and the controls exist.
            this._controller = this._model.Controller;
            this._controller.View = this;

            // Register the on/off event switch
            this._controller.OnSetupProgressPaused += model_OnSetupProgressPaused;
            this._controller.OnSetupProcessResumed += Model_OnSetupProcessResumed;

            // Delegates for updating the tree view in a thread safe manner
            this._controller.UpdateTvNodeStatus = UpdateTreeViewNodeStatus;

            // This delegate writes tree node tooltips without marshalling, so the controller must
            // call it on the UI thread. It does nothing until OnTreeViewUpdateRequested has set
            // CurrentTreeViewNodes.
            this._controller.UpdateTvTooltip = ToolTipStatus;

            //delegate for tree view updation
            this._controller.OnTreeViewUpdateRequested = OnTreeViewUpdateRequested;
            this._controller.UpdateProgressStatusText = UpdateProgressStatusAction;
            // OnStopProgressReported shows dialogs and touches picInstall directly, so it too must
            // run on the UI thread.
            this._controller.OnStopProgressReported = OnStopProgressReported;

            // This also wires the Load handler, so the tree is built when the control loads, not
            // in the constructor.
            InitializeComponent();
        }

        public AbstractPageModel Model
        {
            get
            {
                return _model;
            }
        }
        #endregion

        #region Private Methods...
        /// <summary>
        /// Initializes the tree view for the installation process and loads the contents into it.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            #region Initialize the tree view for the installation process and the progress details...
            // The tree model is built only once. If the page is shown again, the existing model
            // and its node statuses are kept, because the status reset below runs only in this
            // branch.
            if (_model.XmlTvModel == null)
            {
                AbstractPageModel previousPage = null;
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Install
                    || _model.WzdWorkflowType == WizardWorkflowTypes.AddOrRemoveComponents
                    || _model.WzdWorkflowType == WizardWorkflowTypes.Repair
                    || _model.WzdWorkflowType == WizardWorkflowTypes.Modify
                    || _model.WzdWorkflowType == WizardWorkflowTypes.ExportRegistryFlash
                    || _model.WzdWorkflowType == WizardWorkflowTypes.Patch
                    || _model.WzdWorkflowType == WizardWorkflowTypes.PatchOffline)
                {
                    // DownloadIntegrityExtractModel is used for these workflows...
                    previousPage = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));

                    // If the previous page is not a DownloadIntegrityExtractModel, no restart or
                    // abort flags are copied. Patch workflows then take the tree from the updates
                    // controller, and the other workflows in this list keep a null XmlTvModel.
                    DownloadIntegrityExtractModel downloadPageModelData = previousPage as DownloadIntegrityExtractModel;
                    if (downloadPageModelData != null)
                    {
                        // Transfer data from Prev page model to Installation Page Model
                        _model.IsSetupReqRestartOnFinish = downloadPageModelData.IsSetupReqRestartOnFinish;
                        _model.IsSetupReqForceRestart = downloadPageModelData.IsSetupReqForceRestart;
                        _model.IsSetupProcessAborted = downloadPageModelData.IsSetupProcessAborted;

                        // A fresh model is loaded from the previous page's XML, so the status
                        // reset below changes only this page's tree.
                        _model.XmlTvModel = new XmlTreeModel();
                        _model.XmlTvModel.LoadFromXmlData(
                            downloadPageModelData.XmlTvModel.XmlData,
                            InstallationMode.Standard);
                    }
                    else if (_model.WzdWorkflowType == WizardWorkflowTypes.Patch
                        || _model.WzdWorkflowType == WizardWorkflowTypes.PatchOffline)
                    {
                        _model.XmlTvModel = new XmlTreeModel();
                        _model.XmlTvModel.LoadFromXmlData(
                            AutomationBuilderUpdatesController.Instance.UpdatesXmlTreeModel.XmlData,
                            InstallationMode.Standard);
                    }
                }
                else if (_model.WzdWorkflowType == WizardWorkflowTypes.ExportRegistry
                    || _model.WzdWorkflowType == WizardWorkflowTypes.ImportRegistry
                    || _model.WzdWorkflowType == WizardWorkflowTypes.ImportRegistryComponents)
                {
                    // OptionsPageModel is used for these workflows...
                    previousPage = _model.FindPreviousPageModel(typeof(OptionsPageModel));

                    // This cast throws if the previous page is of another type, and a null result
                    // fails on the next line. Both end in the Load handler's catch.
                    OptionsPageModel optionPageModel = (OptionsPageModel)previousPage;

                    // Assign only the install automation builder/CAA tree model structures...
                    _model.XmlTvModel = new XmlTreeModel();
                    _model.XmlTvModel.LoadFromXmlData(
                        optionPageModel.InstallXmlTvModel.XmlData,
                        InstallationMode.Standard);
                }
                else
                {
                    // This reports a workflow with no source for the tree; XmlTvModel stays null
                    // afterwards.
                    Log.Detailed.Require(false, "For the worflows - Install Online, Install Ofllien and Downlaod offline, Neither OptionsPageModel nor Download Page Model Page is previous model for this page!");
                }

                if (_model.WzdWorkflowType == WizardWorkflowTypes.ExportRegistry)
                {
                    // Only ExportRegistry keeps the version in node names (removeVersion: false).
                    _model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(_model.XmlTvModel, removeVersion: false);
                }
                // Reset the status of the cloned tree model nodes
                PagesUtility.SetAllNodeStatus(_model.XmlTvModel, XmlTreeModelNodeStatusTypes.None);
            }
            #endregion

            //Update  UI components from the Page Model structures...
            {
                //a. Initialize tree view control (still tree view is empty)
                xmlTvInstallation.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.AllXmlTreeViewData);
            }

        }
        #endregion

        #region Interface Implementation...
        /// <summary>
        /// Loads user interface with page model data...
        /// </summary>
        public void LoadUIData()
        {
            // Load TreeView...
            LoadXmlTreeViewControl();

            // Start reporting tree view progress details to the progress bar...
            if (this.xmlTvInstallation.Model != null
                && this.xmlTvInstallation.Model.XmlModelNodes != null
                && this.xmlTvInstallation.Model.XmlModelNodes.Any())
                StartReportingProgress();
            else if (this.xmlTvInstallation.Model != null
                && this.xmlTvInstallation.Model.XmlModelNodes != null
                && !this.xmlTvInstallation.Model.XmlModelNodes.Any())
            {
                // An empty tree means nothing to install. The flag is set and the page completes
                // without ever signalling the worker.
                _model.IsInstallationXmlTreeNodesEmpty = true;
                StopReportingProgress();
            }
            else
                StopReportingProgress();
        }

        /// <summary>
        /// Saves user interface data...
        /// </summary>
        public void SaveUIData()
        {
        }
        #endregion

        #region Event handlers...
        /// <summary>
        /// Starts reporting progress details of the background worker.
        /// </summary>
        private void StartReportingProgress()
        {
            IList<IXmlTreeModelNode> nodeList = null;

            nodeList = this.xmlTvInstallation.Model.GetAllOptionsComponents(false);
            // The component list is stored on the model before the controller prepares its data.
            _model.CompXmlModelNodeList = nodeList;

            this._controller.PrepareModelDataInSilentMode();

            //Progress back to list if any
            this._controller.BackGroundWorkerThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackGroundWorkerThread_ProgressChanged);

            // The worker is signalled only after the ProgressChanged handler is attached, so its
            // first report reaches this page. Each call attaches one more handler.
            this._controller.WorkerBusy.Set();
        }

        /// <summary>
        /// Sets the completed status by calling method from controller class.
        /// </summary>
        private void StopReportingProgress()
        {
            // call completed method from controller...
            if (!this._controller.IsInstallationStopped())
                this._controller.SetupProgressCompleted();
        }


        /// <summary>
        /// Event handler for progressing the installation details..
        /// </summary>
        private void BackGroundWorkerThread_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Reports with any other UserState are ignored.
            if (e.UserState is ReportProgressUserState)
            {
                ReportProgressUserState state = (ReportProgressUserState)e.UserState;
                // Only the Install step changes the label and spinner. The tree's enabled state is
                // applied for every step.
                if (state.InstallationSteps == InstallSteps.Install)
                {
                    //Step1 - Update Progress UI...
                    this.lblInstall.Text = state.CurrentTaskName;
                    this.picInstall.Image = (Image)global::DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.spinner;
                }
                xmlTvInstallation.Enabled = !state.DisableComponentsInstallList;
            }
        }
        /// <summary>
        /// Event handler for pausing the setup process.
        /// </summary>
        private void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            // Whichever branch runs, and even if it throws, the finally block passes completion to
            // the controller.
            try
            {
                // For Install, nodes are marked aborted only if the abort flag was already set;
                // this branch never sets the flag. Other workflows set it here while the worker is
                // busy and not paused.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Install)
                {
                    if (_model.IsSetupProcessAborted)
                    {
                        UpdateTreeViewNodeAbortedStatus();
                    }
                }
                else if(_controller.IsWorkerThreadBusy())
                {
                    if (!_model.IsSetupProcessPaused)
                    {
                        UpdateTreeViewNodeAbortedStatus();
                        _model.IsSetupProcessAborted = true;
                    }
                }

            }
            catch (Exception exp)
            {
                Log.Detailed.HandleException("Failed to pause background worker thread process!", exp);
            }
            finally
            {
                // Stop reporting progress and display msg:
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Taking care of on/off event switch from this end...
        /// </summary>
        private void Model_OnSetupProcessResumed(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                if (_controller.BackGroundWorkerThread != null)
                {
                    // BackgroundWorker.RunWorkerAsync throws while the worker is still busy, so
                    // the worker is restarted only when idle.
                    if (!(_controller.IsWorkerThreadBusy()))
                    {
                        _controller.BackGroundWorkerThread.RunWorkerAsync();
                        // The spinner hidden on a paused cancel in OnStopProgressReported is shown
                        // again here.
                        picInstall.Visible = true;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.HandleException("Failed to resume background worker thread process!", exp);
            }
        }

        /// <summary>
        /// Updates the status of the aborted node.
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<IXmlTreeModelNode> nodeList = this.xmlTvInstallation.Model.GetAllOptionsComponents(false);

            bool isAborted = false;

            foreach (IXmlTreeModelNode node in nodeList)
            {
                // Install and None count as unfinished and become Aborted. Nodes with any other
                // status keep it.
                if (node.Status == XmlTreeModelNodeStatusTypes.Install || XmlTreeModelNodeStatusTypes.None == node.Status)
                {
                    // One model node can map to several tree view nodes.
                    TreeNode[] currentTreeViewNodes = this.xmlTvInstallation.FindTreeViewNode(node);
                    var currentTreeNodeStatus = XmlTreeModelNodeStatusTypes.Aborted;
                    isAborted = true;

                    foreach (TreeNode tvNode in currentTreeViewNodes)
                    {
                        // The two-argument overload is called without Invoke, so this method must
                        // run on the UI thread.
                        this.UpdateTreeViewNodeStatus(tvNode, currentTreeNodeStatus);
                    }
                    DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.IInstallerComponent compDescObj = this._controller.GetComponentDescription(node);
                    PagesUtility.UpdateComponentStatus(compDescObj, "IA");
                }
            }
            // The overall status becomes "Aborted" only if at least one node was unfinished.
            if (isAborted)
                InstallerDataMgr.Instance.OverallInstallationStatus = "Aborted";
        }

        /// <summary>
        /// Loads the page data once the control is loaded.
        /// </summary>
        private void InstallationPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                LoadUIData();
            }
            catch (Exception exp) // Load Problems fix.
            {
                Log.Detailed.HandleException("Failed to load installation page view!", exp);
                // A load failure still marks the page completed unless the installation was
                // stopped.
                StopReportingProgress();
            }
        }
        #endregion


        #region Delegate routines...
        /// <summary>
        /// Control.Invoke needs a concrete delegate type to pass the node and status.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);

        /// <summary>
        /// Delegate method which updates the status of a tree view node.
        /// </summary>
        /// <param name="xmlTreeNodeStatus">Type of node status...</param>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            this.xmlTvInstallation.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        private void UpdateProgressStatus(string progStatus)
        {
            this.lblInstall.Text = progStatus;
        }
        /// <summary>
        /// Event handler for stop progress
        /// </summary>
        /// <param name="errorMsg">Error message to be shown by UI</param>
        /// <param name="isCancelled">Install process that was cancelled</param>
        /// <param name="result">Record the result from the worker</param>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            try
            {
                // An error message takes precedence over a cancel, and a cancel over a result.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    // The abort dialog appears only after installation started, with no forced
                    // restart and no pause.
                    if (this._model.IsInstallationStarted && !(this._model.IsSetupReqForceRestart) && !(this._model.IsSetupProcessPaused))
                    {
                        string message = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Installation_Aborted_Message);
                        Utility.ShowErrorDialog(message, this);
                    }
                    else if (this._model.IsSetupProcessPaused)
                    {
                        picInstall.Visible = false;
                    }
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    // A success message needs no error, no cancel and a non-empty result.
                    MessageBox.Show(DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.InstalledSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally// Stop reporting progress and display msg:
            {
                // While paused, completion is skipped so the worker can be resumed later.
                if (!this._model.IsSetupProcessPaused)
                    this.StopReportingProgress();
            }
        }
        #region ------- Tree/Progress Updation  -------
        /// <summary>
        /// This runs off the UI thread, hence the Invoke calls. CurrentTreeViewNodes keeps the last
        /// requested component, so later tooltip and status updates act on it.
        /// </summary>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            #region Components node..
            // Find matching tree view node...
            TreeNode[] currentTreeViewNodes = this.xmlTvInstallation.FindTreeViewNode(compXmlNode);
            CurrentTreeViewNodes = currentTreeViewNodes;

            var currentTreeNodeStatus = XmlTreeModelNodeStatusTypes.Installing;

            // TrimEnd removes any trailing characters found in the version, not the version as a
            // suffix. Example: name "Tool 2.1" with version "2.1" loses '1', '.', '2', then the
            // space, giving "Tool".
            string iconTitle = string.Format(CultureInfo.CurrentUICulture, DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.Info_Installing, compXmlNode.Name.TrimEnd(compXmlNode.Version.ToCharArray()).TrimEnd(' '));

            System.Threading.Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;

            foreach (TreeNode tvNode in currentTreeViewNodes)
            {
                #region update ui...
                // Invoke is synchronous: this thread waits until the UI thread has set the label.
                this.Invoke(new Action<string>(this.UpdateProgressStatus), iconTitle);
                UpdateTreeViewNodeStatus(currentTreeNodeStatus);
                #endregion
            }
            
            #endregion
        }
        /// <summary>
        /// This marshals label updates from the worker thread to the UI thread.
        /// </summary>
        private void UpdateProgressStatusAction(string progStatus)
        {
            this.Invoke(new Action<string>(this.UpdateProgressStatus), progStatus);
        }

        /// <summary>
        /// Updates the tree view node status given the tree node
        /// </summary>
        /// <param name="currentTreeNodeStatus">Type of node status...</param>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            // Stays null until the first OnTreeViewUpdateRequested, so earlier status updates do
            // nothing.
            if (CurrentTreeViewNodes != null)
            {
                foreach (TreeNode tvNode in CurrentTreeViewNodes)
                {
                    this.xmlTvInstallation.Invoke(new UpdateTreeViewNodeStatusCallBack
                        (this.UpdateTreeViewNodeStatus), tvNode, currentTreeNodeStatus);
                }
            }
        }
        public void ToolTipStatus(string txtTooltip)
        {
            if (CurrentTreeViewNodes != null)
            {
                foreach (TreeNode tvNode in CurrentTreeViewNodes)
                { tvNode.ToolTipText = txtTooltip; }
            }
        }
        #endregion
        #endregion

    }
}
