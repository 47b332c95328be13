using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.Installer.ProductResources;

namespace DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.View
{
    /// <summary>
    /// Wizard page that lists the components being uninstalled in a tree, marks each as in progress
    /// or aborted, and shows the current step in lblInstall. All state lives in the model; the view
    /// keeps only CurrentTvNode.
    /// </summary>
    public class UninstallationPageView : UserControl, IWizardPageView
    {
        #region Member Variables

        /// <summary>
        /// Holds the input xml data and interpreting with some n/w xsl applied
        /// </summary>
        private string inputXmlData;


        private UninstallationPageModel model = null;

        /// <summary>
        /// This field holds the current treenode object
        /// </summary>
        private TreeNode CurrentTvNode = null;

        /// <summary>
        /// Lets the two-argument overload be passed to Control.Invoke.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageData"></param>
        public UninstallationPageView(UninstallationPageModel pageData)
        {
            model = pageData;
            // These callbacks use xmlTvUnistallation and lblInstall, which exist only after
            // InitializeComponent. The model must not call them before the constructor returns.
            model.OnSetupProgressPaused += new EventHandler(model_OnSetupProgressPaused);
            model.UpdateTvNodeStatus = new UninstallationPageModel.UpdateTreeViewNodeStatus(UpdateTreeViewNodeStatus);
            model.updateTvTooltip = new UninstallationPageModel.UpdateTreeViewToolTip(ToolTipStatus);
            model.OnTreeViewUpdateRequested = new UninstallationPageModel.TreeViewUpdateRequestEventHandler(OnTreeViewUpdateRequested);
            model.OnTreeViewUpdateRequestedXmlNode = new UninstallationPageModel.TreeViewUpdateRequestEventHandlerXmlNode(OnTreeViewUpdateRequested);
            model.OnStopProgressReported = new UninstallationPageModel.StopReportingProgress(OnStopProgressReported);
            model.OnProxyLoginViewRequested = new UninstallationPageModel.ShowProxyLoginViewRequestHandler(ProxyLoginViewRequested);
            InitializeComponent();
        }

        #endregion
        #region Public Members



        public AbstractPageModel Model
        {
            get { return model; }
        }
        #endregion
        #region IWizardPageView Members

        public void LoadUIData()
        {
            model.SetPageFooterBehavior();
            LoadXmlTreeViewControl();

            // Progress starts only when the tree has at least one node. An empty or missing tree
            // goes straight to completion.
            if (xmlTvUnistallation.Model != null
                && xmlTvUnistallation.Model.XmlModelNodes != null
                && xmlTvUnistallation.Model.XmlModelNodes.Count > 0)
            {
                StartReportingProgress();
            }
            else
            {
                StopReportingProgress();
            }
        }

        public void SaveUIData()
        {
            // Nothing is saved if the tree was never loaded.
            if (xmlTvUnistallation.Model == null) return;

            xmlTvUnistallation.Model.SaveAsXmlRawData(Wizard.Common.XmlModel.InstallationMode.New, false);

            // The output is the Tag of OptionSetXmlInfo as it stands after SaveAsXmlRawData.
            model.OutputXmlData = (xmlTvUnistallation.Model.OptionSetXmlInfo.Tag).ToString();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Loads the Xml Tree view control with the Xml data and default network xsl
        /// </summary>
        private void LoadXmlTreeViewControl()
        {            
            //Installtype is modify, we need to get model data from the options page
            if ((WizardWorkflowTypes.Modify) == model.WzdWorkflowType)
            {
                // In Modify, the tree model is rebuilt on every load from the options page data.
                // If no options page model is found, the earlier XmlTvModel is kept.
                AbstractPageModel prevAbsPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));

                if (prevAbsPageModel != null)
                {
                    OptionsPageModel prevModel = (OptionsPageModel)prevAbsPageModel;
                    model.XmlTvModel = new Wizard.Common.XmlModel.XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(prevModel.ComponentsToUninstallInModifyXmlData, 
                        Wizard.Common.XmlModel.InstallationMode.Uninstall, null);
                }
            }
            else
            {
                // Outside Modify, the tree model is built once and reused when the page loads
                // again.
                if (model.XmlTvModel == null)
                {
                    model.GetComponentsToUninstall();

                    model.XmlTvModel = new Wizard.Common.XmlModel.XmlTreeModel();

                    model.XmlTvModel.LoadFromList(model.ListComponentInstallData, Wizard.Common.XmlModel.InstallationMode.New);
                }
                 //load the model with list
            }

            xmlTvUnistallation.LoadTreeView(model.XmlTvModel, Wizard.Common.XmlModel.XmlTreeViewFilterTypes.ShowAll);

            //This is new installation mode, the DownloadXmlTvModel will be created in the options page with 
            //installed and newoptions. but this will not have the new options to be installed. the snapshot
            //should have the new options to be installed.
            if (model.WzdWorkflowType == WizardWorkflowTypes.New)
            {
                //Prepare the download components list based on package version check results and stored in DownloadComponentsList object.
                if (model.DownloadXmlTvModel == null)
                {
                    if (model.FindPreviousPageModel(typeof(OptionsPageModel)) != null)
                    {
                        AbstractPageModel pageModel =
                            model.FindPreviousPageModel(typeof(OptionsPageModel));

                        OptionsPageModel optionModel = (OptionsPageModel)pageModel;

                        int selOptionSetIndex = optionModel.SelectedOptionSetIndex;

                        // SelectedOptionSetIndex must be a valid index into
                        // CurrentOptionSetXmlInfo.
                        string optionSetData = optionModel.CurrentOptionSetXmlInfo[selOptionSetIndex].Tag.ToString();

                        // Get Options set page menu order
                        //
                        string optionSetPageXsltPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                        // Two transforms in order: the checked option set first, then options with
                        // no components are removed from that result.
                        string optionSetOutputData = Utility.GetXslTransformedOutputData(optionSetData, optionSetPageXsltPath);
                        optionSetOutputData = Utility.GetXslTransformedOutputData(optionSetOutputData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                        model.DownloadXmlTvModel = new Wizard.Common.XmlModel.XmlTreeModel();
                        model.DownloadXmlTvModel.LoadFromXmlData(optionSetOutputData, Wizard.Common.XmlModel.InstallationMode.New, null);
                    }
                    else
                    {
                        // Reached only when no options page precedes this one in the New workflow.
                        // DownloadXmlTvModel stays null.
                        Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevOpnPage);
                    }
                }
            }  
        }

        /// <summary>
        /// This method will invokes when setup is started
        /// </summary>
        private void StartReportingProgress()
        {
            IList<Wizard.Common.XmlModel.IXmlTreeModelNode> _compXmlModelNodeList;
            if (model.WzdWorkflowType == WizardWorkflowTypes.Modify)
            {
                // Modify asks for the components with true, other workflows with false.
                // UpdateTreeViewNodeAbortedStatus always uses false.
                _compXmlModelNodeList=xmlTvUnistallation.Model.GetAllOptionsComponents(true);
            }
            else
            {
                _compXmlModelNodeList=xmlTvUnistallation.Model.GetAllOptionsComponents(false);
            }

            // The node list must reach the model before PrepareModelDataInSilentMode.
            model.CompXmlModelNodeList = _compXmlModelNodeList;

            model.PrepareModelDataInSilentMode();

            // Every call adds another handler. The handler body is empty.
            model.BackGroundWorkerThread.ProgressChanged += new ProgressChangedEventHandler(BackGroundWorkerThread_ProgressChanged);

            //start worker thread
            model.workerBusy.Set();
        }

        private void StopReportingProgress()
        {
            // Both pause and stop reports end here. SetupProgressCompleted is skipped when the
            // model already reports the installation stopped.
            if (model.IsInstallationStopped() == false)
            {
                model.SetupProgressCompleted();
            }
        }

        /// <summary>
        /// This method will raised when ProgressChanged event is raised by background thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackGroundWorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// This method will invokes when user clicks on Pause button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Nodes are marked aborted only while the worker is busy. The finally block stops
                // progress reporting even if marking throws.
                if (model.IsWorkerThreadBusy())
                {
                    UpdateTreeViewNodeAbortedStatus();
                    model.IsSetupProcessAborted = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to pause background worker thread process!", ex);
            }
            finally
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// update tree view nodes with aborted status, while user clicks on 'Pause' button
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<Wizard.Common.XmlModel.IXmlTreeModelNode> _compXmlModelNodeList = xmlTvUnistallation.Model.GetAllOptionsComponents(false);

            _compXmlModelNodeList.ToList().ForEach(compXmlNode => 
            {
                // Only nodes not yet started, or whose status is None (-1), become Aborted. Nodes
                // already in progress or finished keep their status.
                if (compXmlNode.Status == Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.NotStarted || compXmlNode.Status == Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.None)
                {
                    TreeNode[] treeNode = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
                    // Exactly one tree node is expected per model node. Zero matches would throw
                    // at treeNode[0].
                    Log.Detailed.Require(treeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

                    Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes compModelNodeStatus = Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.Aborted;

                    //invokes on the same thread
                    UpdateTreeViewNodeStatus(treeNode[0], compModelNodeStatus);
                }
            });
        }

        /// <summary>
        /// This method will invokes while setup is started progressing
        /// </summary>
        /// <param name="tvNode"></param>
        /// <param name="xmlTreeNodeStatus"></param>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            xmlTvUnistallation.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// This method will invokes when 'worker' component is raised its progress changed
        /// </summary>
        /// <param name="progStatus"></param>
        private void UpdateProgressStatus(string progStatus)
        {
            lblInstall.Text = progStatus;
        }

        /// <summary>
        /// The object of this class can be used to catch events generated when progress changes
        /// and when the worker thread is finished doing its job.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void installWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Handles the OnStopProgressReported event of the InstallationWorkerThread control.
        /// </summary>
        /// <param name="errorMsg">The error MSG.</param>
        /// <param name="isCancelled">if set to <c>true</c> [is cancelled].</param>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            try
            {
                // Only one message is shown. An error wins over cancellation, and cancellation
                // wins over success. Success needs a non-empty result.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    model.IsSetupProcessAborted = true;

                    // The aborted message appears only if installation had started and no forced
                    // restart is required.
                    if (model.IsInstallationStarted && !model.IsSetupReqForceRestart)
                    {
                        string message = string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Uninstallation_Aborted_Message);

                        Utility.ShowErrorDialog(message, this);
                    }
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    MessageBox.Show(Resources.InstalledSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                // Runs whether or not a dialog was shown or threw.
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Marks the tree view node of the given component as in progress and shows its uninstallation status.
        /// </summary>
        /// <param name="compXmlNode"></param>
        private void OnTreeViewUpdateRequested(Wizard.Common.XmlModel.IXmlTreeModelNode compXmlNode)
        {
            TreeNode[] treeNode = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(treeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

            // Must be set before UpdateTreeViewNodeStatus(status), which reads this field. Later
            // tooltip updates also go to this node.
            CurrentTvNode = treeNode[0];

            Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes compModelNodeStatus = Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.Inprogress;

            // The resource text below is looked up under this thread's UI culture. Copying the
            // main thread's culture keeps the message in the UI language when called off the UI
            // thread.
            Thread.CurrentThread.CurrentUICulture =Utility.MainThreadUICulture;

            string progStatus = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Uninstalling, compXmlNode.Name);

            

            // The label must be set on the UI thread. Invoke waits until it is done.
            Invoke(new Action<string>(UpdateProgressStatus), new object[] { progStatus });
            
            UpdateTreeViewNodeStatus(compModelNodeStatus);
        }

        /// <summary>
        /// Marks the tree view node of the given component as in progress and shows its uninstallation status.
        /// </summary>
        /// <param name="compXmlNode"></param>
        private void OnTreeViewUpdateRequested(IComponentInstallData compXmlNode)
        {
            // Requires exactly one matching tree node. With no match, treeNode[0] throws.
            TreeNode[] treeNode = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(treeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

            CurrentTvNode = treeNode[0];

            Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes compModelNodeStatus = Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes.Inprogress;

            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;

            string progStatus = "";


            // Unlike the other overload, this one fills the message from
            // model.ProgressStatusMessage, not from the component's name.
            progStatus = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Uninstalling, model.ProgressStatusMessage);
            

            Invoke(new Action<string>(UpdateProgressStatus), new object[] { progStatus });
            
            UpdateTreeViewNodeStatus(compModelNodeStatus);
        }

        private void UpdateTreeViewNodeStatus(Wizard.Common.XmlModel.XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            // Marshals onto the tree view's thread for CurrentTvNode. Control.Invoke waits until
            // the UI thread has run the update, so CurrentTvNode must be set before this call.
            xmlTvUnistallation.Invoke(new UpdateTreeViewNodeStatusCallBack(this.UpdateTreeViewNodeStatus), new object[] { CurrentTvNode, currentTreeNodeStatus });
        }

        public void ToolTipStatus(string txtTooltip)
        {
            // Until the first component is reported, no node is current and the tooltip text is
            // dropped.
            if (CurrentTvNode != null)
            {
                CurrentTvNode.ToolTipText = txtTooltip;
            }
        }

        private void UninstallationPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // A failed load is logged and progress reporting is stopped instead of leaving the
                // page started.
                LoadUIData();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load uninstallation page view!", ex);
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Invoked by installation worker on its thread context to display proxy configuration pane on ui thread.
        /// </summary>
        /// <param name="compName"></param>
        private void ProxyLoginViewRequested(string compName, string errorDescription)
        {
            // Both calls run on the UI thread in turn, and Invoke waits for each. The proxy is
            // configured before authentication is handled.
            this.Invoke(new Action<string, string>(model.ConfigureProxyToDownloadPackages), new object[] { compName, errorDescription });
            this.Invoke(new Action<string>(model.HandleUserAuthenticationBeforeDownload), new object[] { compName });
        }

        #endregion

        #region Component Designer generated code

        private Wizard.Common.XmlView.XmlWinTreeView xmlTvUnistallation;
        private TableLayoutPanel topLayoutPanel;
        private TableLayoutPanel progressLayoutPanel;
        private PictureBox picInstall;
        private Label lblInstall;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UninstallationPageView));
            this.topLayoutPanel = new TableLayoutPanel();
            this.xmlTvUnistallation = new Wizard.Common.XmlView.XmlWinTreeView();
            this.progressLayoutPanel = new TableLayoutPanel();
            this.picInstall = new PictureBox();
            this.lblInstall = new Label();
            this.topLayoutPanel.SuspendLayout();
            this.progressLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.picInstall)).BeginInit();
            this.SuspendLayout();
            // 
            // topLayoutPanel
            // 
            this.topLayoutPanel.BackColor = Color.Transparent;
            resources.ApplyResources(this.topLayoutPanel, "topLayoutPanel");
            this.topLayoutPanel.Controls.Add(this.xmlTvUnistallation, 0, 1);
            this.topLayoutPanel.Controls.Add(this.progressLayoutPanel, 0, 0);
            this.topLayoutPanel.Name = "topLayoutPanel";
            // 
            // xmlTvUnistallation
            // 
            resources.ApplyResources(this.xmlTvUnistallation, "xmlTvUnistallation");
            this.xmlTvUnistallation.IsDisplayCheckBox = false;
            this.xmlTvUnistallation.IsNodeExpandedOrCollapsed = false;
            this.xmlTvUnistallation.Name = "xmlTvUnistallation";
            // 
            // progressLayoutPanel
            // 
            resources.ApplyResources(this.progressLayoutPanel, "progressLayoutPanel");
            this.progressLayoutPanel.Controls.Add(this.picInstall, 0, 0);
            this.progressLayoutPanel.Controls.Add(this.lblInstall, 1, 0);
            this.progressLayoutPanel.Name = "progressLayoutPanel";
            // 
            // picInstall
            // 
            resources.ApplyResources(this.picInstall, "picInstall");
            this.picInstall.ErrorImage = Resources.Failed;
            this.picInstall.Image = Resources.spinner1;
            this.picInstall.InitialImage = Resources.spinner1;
            this.picInstall.Name = "picInstall";
            this.picInstall.TabStop = false;
            // 
            // lblInstall
            // 
            resources.ApplyResources(this.lblInstall, "lblInstall");
            this.lblInstall.Name = "lblInstall";
            // 
            // UninstallationPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.topLayoutPanel);
            this.Name = "UninstallationPageView";
            this.Load += new EventHandler(this.UninstallationPageView_Load);
            this.topLayoutPanel.ResumeLayout(false);
            this.progressLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.picInstall)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
