/*
 * Drives the installation page of the wizard and holds a WPF option tree control.
 * InstallationPageView wires its methods into the page model as callbacks, and its Load handler
 * builds or reuses the component tree from an earlier page's model, shows it, then either starts
 * progress reporting or stops at once. While the worker runs, the model calls back to mark the
 * current component Running, set its tooltip, update the status label and finally report errors,
 * cancellation or success; a pause marks components not yet reached as Aborted. OptionTreeView
 * re-raises selection and check changes from its inner controls as bubbling routed events and
 * opens or closes check box tooltips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using System.Globalization;
using DRAVEVIO.SolbeBex.Installer.Pages.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.ProductResources;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    public partial class InstallationPageView : UserControl, IWizardPageView
    {
        /// <summary>
        /// Matches the two-argument UpdateTreeViewNodeStatus overload so that overload can be
        /// passed to the tree view's Invoke.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);

        /// <summary>
        /// Page model shared with the worker side; set once in the constructor.
        /// </summary>
        private InstallationPageModel model = null;
        /// <summary>
        /// Tree node of the component the worker reported last; written by
        /// OnTreeViewUpdateRequested and read by the one-argument status update and ToolTipStatus,
        /// so both act on the most recently started component. Null until the first report.
        /// </summary>
        private TreeNode CurrentTvNode = null;

        public InstallationPageView(InstallationPageModel pageData)
        {
            model = pageData;
            // The pause handler is added with += as an event subscription, while the callbacks
            // below are plain assignments that replace any delegate the model already held.
            model.OnSetupProgressPaused += new EventHandler(model_OnSetupProgressPaused);
            model.UpdateTvNodeStatus = new InstallationPageModel.UpdateTreeViewNodeStatus(this.UpdateTreeViewNodeStatus);
            model.UpdateTvTooltip = new InstallationPageModel.UpdateTreeViewToolTip(this.ToolTipStatus);
            model.OnTreeViewUpdateRequested = new InstallationPageModel.TreeViewUpdateRequestEventHandler(OnTreeViewUpdateRequested);
            model.OnStopProgressReported = new InstallationPageModel.StopReportingProgress(this.OnStopProgressReported);
            
            // InitializeComponent attaches the Load handler, which calls LoadUIData and so starts
            // the whole installation flow.
            InitializeComponent();
        }
        #region IWizardPageView Members
        public AbstractPageModel Model { get { return model; } }

        /// <summary>
        /// Picks one of three outcomes: a tree model with at least one node starts progress; a node
        /// list that exists but is empty sets IsInstallationXmlTreeNodesEmpty and stops; a missing
        /// model or missing list stops without setting the flag.
        /// </summary>
        public void LoadUIData()
        {
            // Must run first, because the checks below read the model it loads into the control.
            LoadXmlTreeViewControl();
            if (xmlTvInstallation.Model != null && xmlTvInstallation.Model.XmlModelNodes != null && 0 < xmlTvInstallation.Model.XmlModelNodes.Count)
            {
                StartReportingProgress();
            }
            else if (xmlTvInstallation.Model != null && xmlTvInstallation.Model.XmlModelNodes != null && xmlTvInstallation.Model.XmlModelNodes.Count == 0)
            {
                model.IsInstallationXmlTreeNodesEmpty = true;
                StopReportingProgress();
            }
            else
            {
                StopReportingProgress();
            }
        }
        public void SaveUIData()
        {
            if (xmlTvInstallation.Model != null)
            {
                // Serializes the tree in Install mode; this must come before reading the option
                // set's Tag, which then holds the resulting XML as text.
                xmlTvInstallation.Model.SaveAsXmlRawData(InstallationMode.Install, false);
                model.OutputXmlData = xmlTvInstallation.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvInstallation.Model.OutputXmlFileFullPath;
            }
        }
        #endregion

        /// <summary>
        /// Builds model.XmlTvModel only when it is null; later calls reuse the cached model,
        /// keeping the node statuses already set on it, and only reload the control.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            if (model.XmlTvModel == null)
            {
                // Workflows that pass through the download and extract page take their option XML
                // from that page's model, together with its restart and abort flags.
                if (model.WzdWorkflowType == WizardWorkflowTypes.OnlineInstallation || model.WzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools ||
                        model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation || model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools ||
                        model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    DownloadIntegrityExtractModel downloadIntegrityExtractModel = model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                    string optionXmlRawData = downloadIntegrityExtractModel.OutputXmlData;

                    // Copies the restart and abort flags so code reading this page's model sees
                    // the values the extraction step left.
                    model.IsSetupReqRestartOnFinish = downloadIntegrityExtractModel.IsSetupReqRestartOnFinish;
                    model.IsSetupReqForceRestart = downloadIntegrityExtractModel.IsSetupReqForceRestart;
                    model.IsSetupProcessAborted = downloadIntegrityExtractModel.IsSetupProcessAborted;
                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(optionXmlRawData);                    
                }
                else if (model.WzdWorkflowType == WizardWorkflowTypes.None || model.WzdWorkflowType == WizardWorkflowTypes.DownloadOffline)
                {
                    OptionsPageModel optModel = (OptionsPageModel)model.FindPreviousPageModel(typeof(OptionsPageModel));
                    int currentSetIndexId = optModel.SelectedOptionSetIndex;
                    // SelectedOptionSetIndex indexes CurrentOptionSetXmlInfo, and that entry's Tag
                    // holds the option set XML as text.
                    string currentOptionSetXmlInfo = optModel.CurrentOptionSetXmlInfo[currentSetIndexId].Tag.ToString();
                    string styleSheetPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    string optionSetXmlRawData = Utility.GetXslTransformedOutputData(currentOptionSetXmlInfo, styleSheetPath);
                    // The second transform takes the first transform's output as its input, so the
                    // order of the two calls matters.
                    optionSetXmlRawData = Utility.GetXslTransformedOutputData(optionSetXmlRawData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(optionSetXmlRawData);
                }
                else
                {
                    // Any other workflow reaches this check with false, and this method then
                    // assigns no XmlTvModel.
                    Log.Detailed.Require(false,
                        "For the worflows - Install Online, Install Ofllien and Downlaod offline, Neither OptionsPageModel nor Download Page Model Page is previous model for this page!");
                }

                if (model.WzdWorkflowType == WizardWorkflowTypes.None)
                {
                    // Applies only to the None workflow; the false argument selects the removal
                    // branch of AddOrRemoveVersionToName for display names.
                    model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(model.XmlTvModel, false);
                }
                                  
                // Resets every node to None so no component starts with a status;
                // UpdateTreeViewNodeAbortedStatus later relies on None to find the components the
                // worker never reached.
                PagesUtility.SetAllNodeStatusToNone(model.XmlTvModel);                
            }

            // Runs on every call, whether the model was just built or taken from the cache.
            xmlTvInstallation.LoadTreeView(model.XmlTvModel);
        }
        /// <summary>
        /// Only when the worker is busy are unreached components marked Aborted and
        /// IsSetupProcessAborted set; the finally block stops progress in every case, including
        /// when the worker is idle or the update throws.
        /// </summary>
        private void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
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
        /// Marks each component whose status is still None, or the raw value -1, as Aborted so a
        /// stopped setup shows which components were not reached.
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            // The same GetAllOptionsComponents(false) call StartReportingProgress uses to build
            // the worker's list, so both cover the same components.
            IList<IXmlTreeModelNode> xmlNodes = xmlTvInstallation.Model.GetAllOptionsComponents(false);
            xmlNodes.ToList().ForEach(compXmlNode =>
                {
                    if (compXmlNode.Status == XmlTreeModelNodeStatusTypes.None || (XmlTreeModelNodeStatusTypes.None == compXmlNode.Status))
                    {
                        TreeNode[] tvNodes = xmlTvInstallation.FindTreeViewNode(compXmlNode);
                        // Each model node must map to exactly one tree node; the first element is
                        // used.
                        Log.Detailed.Require(1 == tvNodes.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
                        XmlTreeModelNodeStatusTypes xmlTreeNodeStatus = XmlTreeModelNodeStatusTypes.Aborted;
                        // Calls the two-argument overload directly, without Invoke, so the control
                        // is updated on whichever thread raised the pause event.
                        UpdateTreeViewNodeStatus(tvNodes[0], xmlTreeNodeStatus);
                    }
                });

        }

        #region > UI Events <
        /// <summary>
        /// Any exception from loading is logged and then progress is stopped through the same path
        /// as a normal stop.
        /// </summary>
        private void InstallationPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                LoadUIData();
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to load installation page view!", exception);
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Target of the Invoke in OnTreeViewUpdateRequested, so the label is set on the UI thread.
        /// </summary>
        private void UpdateProgressStatus(string progStatus)
        {
            lblInstall.Text = progStatus;
        }

        private void installWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) { }

        /// <summary>
        /// Subscribed in StartReportingProgress; user states of other types are ignored.
        /// </summary>
        private void BackGroundWorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is ReportProgressUserState)
            {
                ReportProgressUserState userState = (ReportProgressUserState)e.UserState;
                // Only the Install step changes the label and spinner, but every step sets the
                // tree's Enabled state to the inverse of DisableComponentsInstallList.
                if (userState.InstallationSteps == InstallSteps.Install)
                {
                    lblInstall.Text = userState.CurrentTaskName;
                    picInstall.Image = Properties.Resources.spinner;
                }
                xmlTvInstallation.Enabled = !userState.DisableComponentsInstallList;
            }
        }

        /// <summary>
        /// Shows at most one message, in priority order: a non-empty error message, then
        /// cancellation, then a non-empty result as success; the finally block stops progress after
        /// any of them.
        /// </summary>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            try
            {
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    // The aborted dialog appears only if installation had started and no forced
                    // restart is pending; for example, isCancelled true with IsInstallationStarted
                    // true and IsSetupReqForceRestart false shows it, while a cancellation before
                    // start shows nothing.
                    if (model.IsInstallationStarted && !model.IsSetupReqForceRestart)
                    {
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture,
                                         InstallerProductResources.AB_Installation_Aborted_Message, new object[] { }), this);
                    }
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    MessageBox.Show(Properties.Resources.InstalledSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                StopReportingProgress();
            }
        }

         /// <summary>
         /// Called from the worker. It records the component's tree node, shows an "Installing"
         /// label and marks the node Running, marshalling each UI change through Invoke.
         /// </summary>
         private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            TreeNode[] tvNodes = xmlTvInstallation.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(1 == tvNodes.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            // Stored so the Invoke-based status update and ToolTipStatus act on this component's
            // node.
            CurrentTvNode = tvNodes[0];
            var xmlTreeNodeStatus =  XmlTreeModelNodeStatusTypes.Running;           

            // Gives this worker thread the main thread's UI culture so the resource string and
            // formatting below use the same language as the window.
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;

            // TrimEnd with the version's characters strips any trailing run of characters found in
            // the version string, then trailing spaces: name "Tools 2.1" with version "2.1" gives
            // "Tools " and then "Tools".
            string statusText = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Info_Installing,
                                 compXmlNode.Name.TrimEnd(compXmlNode.Version.ToCharArray()).TrimEnd(new[] { ' ' }));

            // Invoke blocks the worker until the UI thread has set the label.
            this.Invoke(new Action<string>(UpdateProgressStatus), statusText);
            // Uses the one-argument overload, which marks the CurrentTvNode just set above as
            // Running.
            UpdateTreeViewNodeStatus(xmlTreeNodeStatus);
        }

        /// <summary>
        /// Touches the control directly, so callers off the UI thread reach it through the Invoke
        /// in the one-argument overload.
        /// </summary>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            this.xmlTvInstallation.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// Always sends CurrentTvNode, so a call before any OnTreeViewUpdateRequested passes a null
        /// node.
        /// </summary>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            //When you are passing data to a control, you must do so with the 'Invoke' and 'BeginInvoke' methods.

            this.xmlTvInstallation.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus), CurrentTvNode, currentTreeNodeStatus);
        }

        /// <summary>
        /// Writes the tooltip directly, without Invoke, on the current component's node; does
        /// nothing before the first component is reported.
        /// </summary>
        public void ToolTipStatus(string txtTooltip)
        {
            if (CurrentTvNode != null)
            {
                CurrentTvNode.ToolTipText = txtTooltip;
            }
        }


        #endregion

        #region StartReportingProgress()
        /// <summary>
        /// The order is: store the component list in the model, prepare the model, attach the
        /// progress handler, then signal WorkerBusy last.
        /// </summary>
        private void StartReportingProgress()
        {
            IList<IXmlTreeModelNode> compXmlList = null;


            // The same list UpdateTreeViewNodeAbortedStatus later walks to mark unreached
            // components.
            compXmlList = xmlTvInstallation.Model.GetAllOptionsComponents(false);
            model.CompXmlModelNodeList = compXmlList;

            model.PrepareModelDataInSilentMode();
            model.BackGroundWorkerThread.ProgressChanged += new ProgressChangedEventHandler(BackGroundWorkerThread_ProgressChanged);
            
            model.WorkerBusy.Set();
        }
        #endregion StartReportingProgress()


        /// <summary>
        /// Calls SetupProgressCompleted only while the model reports installation not yet stopped,
        /// so the load failure, pause and stop callback paths can all call this without completing
        /// twice.
        /// </summary>
        private void StopReportingProgress()
        {
            if (!model.IsInstallationStopped())
            {       
                
                model.SetupProgressCompleted();
            }
        }

    }
}

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class OptionTreeView : UserControl
    {
        public OptionTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CLR wrapper that adds and removes handlers on the routed SelectionChangedEvent.
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Bubble routing raises the event on this control first and then on each ancestor.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
               "SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        void RaiseSelectionChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.SelectionChangedEvent);
            RaiseEvent(newEventArgs);            
        }

        /// <summary>
        /// A selection change in the inner tree is re-raised as this control's SelectionChanged.
        /// </summary>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Unchecked and Checked on the inner tree raise the same CheckedChanged event, whose args
        /// carry only the routed event.
        /// </summary>
        private void CustomeTreeView_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedChangedEvent, value); }
            remove { RemoveHandler(CheckedChangedEvent, value); }
        }

        public static readonly RoutedEvent CheckedChangedEvent = EventManager.RegisterRoutedEvent(
               "CheckedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        void RaiseCheckedChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.CheckedChangedEvent);
            RaiseEvent(newEventArgs);
        }

        private void customeTreeView_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        /// <summary>
        /// Opens the check box's tooltip only when the text block named txtTooltip, looked up in
        /// the check box's name scope, has text; any exception is logged.
        /// </summary>
        private void chbdata_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox chk = sender as CheckBox;

                if (chk != null)
                {
                    TextBlock txtTooltip = (TextBlock)chk.FindName("txtTooltip");

                    if (txtTooltip != null)
                    {
                        if (txtTooltip.Text != string.Empty)
                        {
                            ((ToolTip)chk.ToolTip).IsOpen = true;
                            ((ToolTip)chk.ToolTip).HasDropShadow = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        /// <summary>
        /// Closes the tooltip only when the check box has one with content; any exception is
        /// logged.
        /// </summary>
        private void chbdata_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                CheckBox chk = sender as CheckBox;

                if (chk != null && (ToolTip)chk.ToolTip != null && ((ToolTip)chk.ToolTip).Content != null)
                {
                    ((ToolTip)chk.ToolTip).IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        /// <summary>
        /// Selects the tree item of the check box that captured the mouse.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chbdata_OnGotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (e.OriginalSource is FrameworkElement)
                {
                    var elem = e.OriginalSource as FrameworkElement;                    

                    var dataContext = elem.DataContext;

                    if (dataContext != null)
                    {
                        // Selects the item only when nothing is selected or the selected item's
                        // Name differs, comparing by Name rather than by reference, so
                        // re-capturing the current item raises nothing.
                        if (tree.SelectedItem == null || !((OptionXmlTreeModelNode)tree.SelectedItem).Name.Equals(((OptionXmlTreeModelNode)dataContext).Name))
                        {
                            // Forces a layout pass before looking up the item's container, then
                            // selects it and raises CheckedChanged.
                            tree.UpdateLayout();
                            TreeViewItem tvi = tree.ContainerFromItem(dataContext);

                            tvi.IsSelected = true;

                            RaiseCheckedChangedEvent();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        public event RoutedEventHandler PreviousProdcutVesrionSelectionChanged
        {
            add { AddHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
            remove { RemoveHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
        }

        public static readonly RoutedEvent PreviousProdcutVesrionSelectionChangedEvent = EventManager.RegisterRoutedEvent(
               "PreviousProdcutVesrionSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        void RaisePreviousProdcutVesrionSelectionChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.PreviousProdcutVesrionSelectionChangedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// When the clicked element has a data context, selects that item in lstCbpComponents if it
        /// is not already selected, then raises PreviousProdcutVesrionSelectionChanged; without a
        /// data context nothing is raised.
        /// </summary>
        private void PreviousProdcutVesrionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                var elem = e.OriginalSource as FrameworkElement;

                var dataContext = elem.DataContext;

                if (dataContext != null)
                { 
                    if (lstCbpComponents != null)
                    {
                        if (lstCbpComponents.SelectedItem != dataContext)
                        {
                            lstCbpComponents.SelectedItem = dataContext;
                        }
                    }

                    RaisePreviousProdcutVesrionSelectionChangedEvent();
                }
            }
        }
    }
}
