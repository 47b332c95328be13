/*
 * Shows the components being uninstalled as a tree and mirrors the progress the page model
 * reports. The constructor hands the model delegates that point back into this control before the
 * designer builds the controls. The Load event calls LoadUIData, which sets up the footer, builds
 * the tree model and loads it into the tree view. It then either gives the component nodes to the
 * model and signals it to start, or ends progress straight away when the tree is empty. Model
 * callbacks record the current tree node in CurrentTvNode and use Invoke so that label and node
 * updates run on the control's thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
using Utility = DRAVEVIO.SolbeBex.Installer.Utilities.Utility;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This will be reduced once all steps completed")]
    public partial class UninstallationPageView : UserControl, IWizardPageView
    {
        /// <summary>
        /// This model contains the business logic for the pages and communicates with Service Layer to get and set the data Required for the pages
        /// </summary>
        private UninstallationPageModel model = null;
        /// <summary>
        /// Input Xml Data State
        /// </summary>
        private string inputXmlData;
        /// <summary>
        /// Tree view node currently being processed
        /// </summary>
        private TreeNode CurrentTvNode = null;

        #region Constructor
        /// <summary>
        /// The view keeps the model it is given and does not create one. These callbacks are wired
        /// before InitializeComponent, so they are in place before Load can run.
        /// </summary>
        public UninstallationPageView(UninstallationPageModel pageData)
        {
            model = pageData;

            #region Register to background thread runner model events
            // The pause notification is added with +=. The other callbacks below are plain
            // assignments, which replace any delegate the model already held.
            model.OnSetupProgressPaused += new EventHandler(model_OnSetupProgressPaused);
            model.UpdateTvNodeStatus       = new UninstallationPageModel.UpdateTreeViewNodeStatus(UpdateTreeViewNodeStatus);
            model.updateTvTooltip     = new UninstallationPageModel.UpdateTreeViewToolTip(ToolTipStatus);
            model.OnTreeViewUpdateRequested = new UninstallationPageModel.TreeViewUpdateRequestEventHandler(OnTreeViewUpdateRequested);
            // The two OnTreeViewUpdateRequested overloads differ only in parameter type, so the
            // delegate type decides which one is bound here.
            model.OnTreeViewUpdateRequestedXmlNode = new UninstallationPageModel.TreeViewUpdateRequestEventHandlerXmlNode(OnTreeViewUpdateRequested);
            model.OnStopProgressReported = new UninstallationPageModel.StopReportingProgress(OnStopProgressReported);
            model.OnProxyLoginViewRequested = new UninstallationPageModel.ShowProxyLoginViewRequestHandler(ProxyLoginViewRequested);
            #endregion

            // Initialize component
            InitializeComponent();
        }
        #endregion  
        
        /// <summary>
        /// Fills model.XmlTvModel, loads it into the tree view and, in the uninstallation workflow,
        /// also builds DownloadXmlTvModel from the options page's selected option set.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            // Outside the uninstallation workflow, the tree is built only once from the component
            // list and is reused if this page loads again.
            if (WizardWorkflowTypes.UnInstallation != model.WzdWorkflowType)
            {
                if (model.XmlTvModel == null)
                {
                    // This is called before ListComponentInstallData is read on the next lines.
                    model.GetComponentsToUninstall();
                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromList(model.ListComponentInstallData, InstallationMode.Install);
                }
            }
            else
            {
                // In the uninstallation workflow, the tree is rebuilt on every load from the
                // options page's modify data. If no options page is found, XmlTvModel keeps its
                // previous value, which may be null.
                AbstractPageModel prevAbsPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                if (null != prevAbsPageModel)
                {
                    OptionsPageModel prevModel = (OptionsPageModel)prevAbsPageModel;
                    //Convert down functional data to upgrade/uninstall data
                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(prevModel.ComponentsToUninstallInModifyXmlData, InstallationMode.Maintenance, null);
                }  
            }

            // All nodes are shown, whichever branch above built the model.
            xmlTvUnistallation.LoadTreeView(model.XmlTvModel, XmlTreeViewFilterTypes.All);

            if (WizardWorkflowTypes.UnInstallation == model.WzdWorkflowType)
            {
                if (model.DownloadXmlTvModel == null)
                {
                    if (null != model.FindPreviousPageModel(typeof(OptionsPageModel)))
                    {
                        OptionsPageModel prevOpnPgModel = (OptionsPageModel)model.FindPreviousPageModel(typeof(OptionsPageModel));
                        int selOptionSetIndex = prevOpnPgModel.SelectedOptionSetIndex;
                        // The selected option set's XML is held as text in the Tag of the entry at
                        // the selected index.
                        String selOptionSetXmlData = prevOpnPgModel.CurrentOptionSetXmlInfo[selOptionSetIndex].Tag.ToString();

                        //Get Installed XML Data
                        string xslFile = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                        // The transforms run in sequence: the CheckedOptionSet stylesheet output
                        // is the input to the second stylesheet.
                        string xmlOutData = Utility.GetXslTransformedOutputData(selOptionSetXmlData, xslFile);
                        xmlOutData = Utility.GetXslTransformedOutputData(xmlOutData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                        // DownloadXmlTvModel is built only once, because the null check above
                        // skips this block on later loads.
                        model.DownloadXmlTvModel = new XmlTreeModel();
                        model.DownloadXmlTvModel.LoadFromXmlData(xmlOutData, InstallationMode.Install, null);
                    }
                    else
                    {
                        // Reaching this branch means there is no options page to read from, so the
                        // failed requirement is logged with that message.
                        Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevOpnPage);
                    }
                }
            }
        }

        /// <summary>
        /// Start the reporting progress timer, call the PrepareData method of the model.
        /// </summary>

        private void StartReportingProgress()
        {
            // The boolean passed to GetAllOptionsComponents is true only in the uninstallation
            // workflow.
            IList<IXmlTreeModelNode> list;
            if (WizardWorkflowTypes.UnInstallation == model.WzdWorkflowType)
            {
                list = xmlTvUnistallation.Model.GetAllOptionsComponents(true);
            }
            else
            {
                list = xmlTvUnistallation.Model.GetAllOptionsComponents(false);
            }
            // The node list must be set before PrepareModelDataInSilentMode, and the worker is
            // signalled only after the handler is attached.
            model.CompXmlModelNodeList = list;
            model.PrepareModelDataInSilentMode();
            model.BackGroundWorkerThread.ProgressChanged += new ProgressChangedEventHandler(BackGroundWorkerThread_ProgressChanged);
            model.workerBusy.Set();
        }

        /// <summary>
        /// Stop the reporting progress..
        /// </summary>
        private void StopReportingProgress()
        {
            // SetupProgressCompleted is skipped when the model already reports the installation as
            // stopped.
            if (false == model.IsInstallationStopped())
            {
                model.SetupProgressCompleted();
            }
        }

        void BackGroundWorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        #region Events
        /// <summary>
        /// Handles OnSetupProgressPaused event. Stop Progress reporting and ask Model to stop further execution of setup process
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event argument</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Sender of the event should get the notification")]
        void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Pending nodes are marked and the abort flag is set only while the worker is
                // busy. Otherwise nothing here changes.
                if (model.IsWorkerThreadBusy())
                {                    
                    UpdateTreeViewNodeAbortedStatus();
                    //Make setup process aborted as true
                    model.IsSetupProcessAborted = true;                    
                }
            }
            catch (Exception exCatchAll)
            {
                Log.Detailed.HandleException("Failed to pause background worker thread process!", exCatchAll);
            }
            finally
            {
                // This runs even if marking the nodes throws, so progress reporting always ends
                // after a pause.
                StopReportingProgress();
            }            
        }

        /// <summary>
        /// Update the tree view node abort status if the installation is stopped in the middle of execution
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            //Find all Option Sets components
            IList<IXmlTreeModelNode> compXmlNodeList = xmlTvUnistallation.Model.GetAllOptionsComponents(false);            

            // Only components still in None or NotStarted status become Failed. Components that
            // already finished or failed keep their status.
            compXmlNodeList.ToList<IXmlTreeModelNode>().ForEach(compXmlNode =>
                {
                        //Only for the pending components update the status to "not completed"
                        if (XmlTreeModelNodeStatusTypes.None == compXmlNode.Status ||
                        (XmlTreeModelNodeStatusTypes.NotStarted == compXmlNode.Status))
                        {
                            //Find the corresponding tree view node
                            TreeNode[] tvNodeList = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
                            // Exactly one tree node must match, because only tvNodeList[0] is
                            // updated.
                            Log.Detailed.Require(1 == tvNodeList.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

                            // Every pending component ends as Failed; there is no separate status
                            // for components that were never reached.
                            XmlTreeModelNodeStatusTypes status = XmlTreeModelNodeStatusTypes.Failed;
                            
                            //Update the treevie node status..Failed/Not Completed
                            UpdateTreeViewNodeStatus(tvNodeList[0],status);
                        }
                });
        }        
        #endregion
        /// <summary>
        /// Load UninstallationPageView
        /// </summary>
        /// <param name="sender">Sender of this event i.e UninstallationPageView form</param>
        /// <param name="e">Event arguments</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Sender of the exception should get the notification")]
        private void UninstallationPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                //Load UI data
                LoadUIData();
            }
            catch (Exception exCatchAll)
            {
                // Load errors are logged and not rethrown. Progress is then ended so the page is
                // not left waiting on a worker that never started.
                Log.Detailed.HandleException("Failed to load uninstallation page view!", exCatchAll);
                StopReportingProgress();
            }
        }
        #region Update TreeView
        /// <summary>
        /// Update UninstallationPageView TreeView
        /// </summary>
        /// <param name="tvNode">TreeView Node</param>
        /// <param name="xmlTreeNodeStatus">XmlTreeNodeStatus</param>

        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode,XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);
        /// <summary>
        /// Forwards to the tree control. This overload is also the target that the single-argument
        /// overload invokes through the callback delegate.
        /// </summary>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            xmlTvUnistallation.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// Update the status of the current tree view node on the tree view's thread
        /// </summary>
        /// <param name="currentTreeNodeStatus">XmlTreeNodeStatus</param>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            // Invoke runs the update on the tree control's thread and waits for it to finish,
            // passing whatever node CurrentTvNode holds at that moment.
            xmlTvUnistallation.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus), new object[] { CurrentTvNode, currentTreeNodeStatus });
        }

        /// <summary>
        /// Update Progress Status
        /// </summary>
        /// <param name="progStatus">Progress Status</param>
        private void UpdateProgressStatus(string progStatus)
        {
            // The label is set directly, so callers off the control's thread route this through
            // Invoke.
            lblInstall.Text = progStatus;
        }

        private void installWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Only one branch applies, checked in order: error text first, then cancellation, then a
        /// non-empty result. For example, an empty errorMsg with isCancelled true sets the abort
        /// flag and shows the aborted dialog only if installation had started and no forced restart
        /// is required.
        /// </summary>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            try
            {
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    model.IsSetupProcessAborted = true;

                    if (model.IsInstallationStarted && !model.IsSetupReqForceRestart)
                    {
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, InstallerProductResources.AB_Uninstallation_Aborted_Message), this);
                    }
                }
                else if (!String.IsNullOrEmpty(result))
                {
                    MessageBox.Show(Resources.InstalledSuccessfull, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                // Progress reporting ends on every path, including when a dialog throws.
                StopReportingProgress();
            }            
        }

        /// <summary>
        /// Update the Tree views resultants depends on AvailableVersion
        /// </summary>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            //Find the corresponding TreeViewNode (TViewNode)
            TreeNode[] tvNodeList = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(1 == tvNodeList.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

            // The node is remembered so that the later status update and ToolTipStatus act on it.
            CurrentTvNode = tvNodeList[0];

            XmlTreeModelNodeStatusTypes currentTreeNodeStatus = XmlTreeModelNodeStatusTypes.Running;

            // The calling thread takes the main thread's UI culture, so the resource text and its
            // formatting match the language of the UI.
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            // The message is built from the component node's name. The IComponentInstallData
            // overload uses model.ProgressStatusMessage instead.
            String strProgress = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Uninstalling, compXmlNode.Name);
            this.Invoke(new Action<string>(UpdateProgressStatus), strProgress);

            // The node is marked Running only after the label update has finished on the control's
            // thread.
            UpdateTreeViewNodeStatus(currentTreeNodeStatus);
        }

        /// <summary>
        /// Update the Tree views resultants depends on uninstall status
        /// </summary>
        private void OnTreeViewUpdateRequested(IComponentInstallData compXmlNode)
        {
            //Find the corresponding TreeViewNode (TViewNode)
            TreeNode[] tvNodeList = xmlTvUnistallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(1 == tvNodeList.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNode = tvNodeList[0];

            XmlTreeModelNodeStatusTypes currentTreeNodeStatus = XmlTreeModelNodeStatusTypes.Running;
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            string strProgress = "";
            // The first assignment of an empty string is overwritten here.
            strProgress = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Uninstalling, model.ProgressStatusMessage);
            this.Invoke(new Action<string>(UpdateProgressStatus), strProgress);
            UpdateTreeViewNodeStatus(currentTreeNodeStatus);
        }

        /// <summary>
        /// This does nothing until a progress update has set CurrentTvNode.
        /// </summary>
        public void ToolTipStatus(string txtTooltip)
        {
            if (CurrentTvNode != null)
            {
                CurrentTvNode.ToolTipText = txtTooltip;
            }

        }

        private void ProxyLoginViewRequested(string compName, string errorDescription)
        {

            // Both calls run on the control's thread, one after the other. Invoke waits for each
            // to finish, so the proxy is configured before authentication runs for the same
            // component.
            this.Invoke(new Action<string, string>(model.ConfigureProxyToDownloadPackages), compName, errorDescription);
            this.Invoke(new Action<string>(this.model.HandleUserAuthenticationBeforeDownload), compName);

        }

        #endregion
        #region IWizardPageView interface methods

        /// <summary>
        /// Gets model for WizardFramework
        /// </summary>
        public AbstractPageModel Model
        {
            // Returns the page model this view was built with, typed as AbstractPageModel.
            get { return this.model; }
        }

        /// <summary>
        /// Loads data from the Xml and setup the display of page.
        /// </summary>
        public void LoadUIData()
        {
            // The footer is set before the tree loads, so it is updated even if the tree loading
            // throws.
            model.SetPageFooterBehavior();

            LoadXmlTreeViewControl();

            #region Start Reporting Progress
            //Start Reporting Progress..
            if ((this.xmlTvUnistallation.Model != null) &&
                (null != this.xmlTvUnistallation.Model.XmlModelNodes) &&
                (0 < this.xmlTvUnistallation.Model.XmlModelNodes.Count))
            {
                // Progress starts only when the loaded tree has at least one node. A null or empty
                // tree model ends progress at once.
                StartReportingProgress();
            }
            else
            {
                StopReportingProgress();
            }
            #endregion Start Reporting Progress
        }

        /// <summary>
        /// Saves the tree view data to the model's output xml data.
        /// </summary>
        public void SaveUIData()
        {
            // Does nothing when no tree model has been loaded.
            if (null == xmlTvUnistallation.Model)
                return;
            // The tree is saved first and then the option set's Tag is read as text into
            // OutputXmlData.
            xmlTvUnistallation.Model.SaveAsXmlRawData(InstallationMode.Install, false);
            model.OutputXmlData = xmlTvUnistallation.Model.OptionSetXmlInfo.Tag.ToString();
        }
        #endregion IWizardPageView interface methods
    }
}
