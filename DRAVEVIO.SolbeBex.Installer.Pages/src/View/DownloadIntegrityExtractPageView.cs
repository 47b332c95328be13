/*
 * Shows the components chosen on an earlier options page as a tree, and reports the model's
 * download, integrity check and extraction progress on that tree, the labels and the progress bar.
 * The constructor registers view methods as delegates on DownloadIntegrityExtractModel, and the
 * model calls them back as work moves on; most of them marshal to the UI thread with Invoke. On
 * Load, LoadUIData builds or reuses the tree model, fills the tree view and hands the component
 * nodes to the model through StartReportingProgress. A pause, an abort, a failed load, an empty
 * tree and the end of the work all finish in StopReportingProgress, which cancels the model's task
 * and resets the bar. CurrentTvNode, progressMessage and the two progress-bar fields carry state
 * from one callback to the next.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

using DRAVEVIO.SolbeBex.Installer.Pages.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// Display XML data contents in a tree view. Update the tree view based on the download task progress and status. Update Download progress and status as well
    /// </summary>
    public partial class DownloadIntegrityExtractPageView : UserControl, IWizardPageView
    {
        #region Private and Protected Data Members

        /// <summary>
        /// component node list
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }

        /// <summary>
        /// downloads model
        /// </summary>
        private DownloadIntegrityExtractModel model = null;

        /// <summary>
        /// save tv current node
        /// </summary>
        private TreeNode CurrentTvNode = null;

        /// <summary>
        /// save tv current node while extracting
        /// </summary>
        private TreeNode CurrentTvNodeExtracting = null;

        /// <summary>
        /// Last "downloading" message built in OnTreeViewUpdateRequested; ShowDownloadedSizes puts
        /// it in front of the size figures.
        /// </summary>
        private string progressMessage = string.Empty;

        /// <summary>
        /// Last Maximum given to the progress bar. Once it becomes Int32.MaxValue,
        /// OnDownloadStatusUpdated no longer changes it.
        /// </summary>
        private int pbMaxValue = 0;

        /// <summary>
        /// Last Value given to the progress bar, held in a field so that the Invoke lambda reads
        /// it.
        /// </summary>
        private int pbValue = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public DownloadIntegrityExtractPageView(DownloadIntegrityExtractModel pageData)
        {
            this.model = pageData;
            // Every callback the model uses to report back is registered here, before
            // InitializeComponent creates the controls that the handlers use. They can only work
            // once that call has run.
            this.model.OnSetupProgressPaused += model_OnSetupProgressPaused;
            this.model.UpdateTvNodeStatus = new DownloadIntegrityExtractModel.UpdateTreeViewNodeStatus(UpdateTreeViewNodeStatus);
            // The delegate types pick among the three UpdateTreeViewNodeStatus overloads by their
            // parameter lists.
            this.model.UpdateTreeViewNodeStatusByNode = new DownloadIntegrityExtractModel.UpdateTreeNodeStatus(UpdateTreeViewNodeStatus);
            this.model.updateTvTooltip = new DownloadIntegrityExtractModel.UpdateStatus(ToolTipStatus);
            this.model.OnTreeViewUpdateRequested = new DownloadIntegrityExtractModel.TreeViewUpdateRequestEventHandler(OnTreeViewUpdateRequested);
            this.model.OnStopProgressReported = new DownloadIntegrityExtractModel.StopReportingProgress(OnStopProgressReported);
            this.model.RequestCancelDueToIntegrityExtractionAborted = new DownloadIntegrityExtractModel.RequestCancel(OnRequestCancelDueToIntegrityExtractionAborted);
            this.model.OnDownloadFileStatus = new DownloadIntegrityExtractModel.UpdateDownloadFileStatus(OnDownloadStatusUpdated);
            model.UpdateProgressBarByStyle = new DownloadIntegrityExtractModel.UpdateProgressBar(UpdateProgressBarStyle);
            this.model.OnProxyLoginViewRequested = new DownloadIntegrityExtractModel.ShowProxyLoginViewRequestHandler(ProxyLoginViewRequested);
            InitializeComponent();
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Load XML tree view
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            // The tree model is cached on the page model and built only the first time; later
            // loads reuse it as it is, with its node statuses.
            if (model.XmlTvModel == null)
            {
                AbstractPageModel prevOpnPageModel = model.PreviousModel;
                // For uninstallation the tree comes from the options page's modify XML, and a
                // missing options page is only reported through Log.Detailed.Require.
                if (model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    prevOpnPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    if (prevOpnPageModel != null)
                    {
                        OptionsPageModel opnPageModel = (OptionsPageModel)prevOpnPageModel;
                        model.XmlTvModel = new XmlTreeModel();
                        model.XmlTvModel.LoadFromXmlData(opnPageModel.ComponentsToInstallInModifyXmlData, InstallationMode.Install);
                    }
                    else
                    {
                        Log.Detailed.Require(false, Resources.Error_Msg_InvalidOptionPage);
                    }
                }
                else if (model.WzdWorkflowType == WizardWorkflowTypes.OnlineInstallation || model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallAllTools || model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    // The result is cast without a null check, so this branch needs an options
                    // page earlier in the wizard.
                    prevOpnPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));

                    OptionsPageModel opnPageModel = (OptionsPageModel)prevOpnPageModel;

                    int selectedOptionSetIdx = opnPageModel.SelectedOptionSetIndex;

                    string xmlData = opnPageModel.CurrentOptionSetXmlInfo[selectedOptionSetIdx].Tag.ToString();

                    // The selected option set's XML goes through two stylesheet transforms in
                    // turn, and the output of the first is the input of the second.
                    string xslFilePath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    string xslTransformedData = Utility.GetXslTransformedOutputData(xmlData, xslFilePath);
                    xslTransformedData = Utility.GetXslTransformedOutputData(xslTransformedData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(xslTransformedData, InstallationMode.Install);
                    // All statuses start at None. The pause handler later treats None as not yet
                    // processed and marks such nodes Aborted.
                    PagesUtility.SetAllNodeStatusToNone(model.XmlTvModel);
                }
                else if (model.FindPreviousPageModel(typeof(OptionsPageModel)) != null)
                {
                    prevOpnPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    OptionsPageModel opnPageModel = (OptionsPageModel)prevOpnPageModel;

                    int selectedOptionSetIdx = opnPageModel.SelectedOptionSetIndex;
                    string xmlData = opnPageModel.CurrentOptionSetXmlInfo[selectedOptionSetIdx].Tag.ToString();
                    string xslFilePath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    // This branch takes its second stylesheet from the document folder and, unlike
                    // the branch above, leaves node statuses as loaded.
                    string hideEmptyOptionXslPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\EliminateEmptyOptionNodes.xsl");
                    string xslTransformedData = Utility.GetXslTransformedOutputData(xmlData, xslFilePath);
                    xslTransformedData = Utility.GetXslTransformedOutputData(xslTransformedData, hideEmptyOptionXslPath);

                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(xslTransformedData, InstallationMode.Install);
                }
                else
                {
                    Log.Detailed.Require(false, Resources.Error_Msg_InvalidPrevOpnPage);
                }
            }

            // Runs on every load, whether the model was just built or cached, and replaces
            // model.XmlTvModel before the tree view is filled from it.
            model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(model.XmlTvModel, false);

            xmlTvDownload.LoadTreeView(model.XmlTvModel);
        }

        /// <summary>
        /// Load Downloads data
        /// </summary>
        private void StartReportingProgress()
        {
            // The component list is read from the tree view's model and stored on the page model
            // before PrepareModelDataInSilentMode is called.
            IList<IXmlTreeModelNode> compNodeList = xmlTvDownload.Model.GetAllOptionsComponents(false);
            model.CompXmlModelNodeList = compNodeList;
            model.PrepareModelDataInSilentMode();
        }

        /// <summary>
        /// Clean up downloads progress
        /// </summary>
        private void StopReportingProgress()
        {
            // The running task is cancelled first. The model is marked completed only when its
            // download has not already stopped.
            model.CancelExtractionIntegrityTask();
            if (!model.IsDownloadStopped())
                model.SetupProgressCompleted();
            // Resetting Style to Blocks undoes the Marquee that UpdateProgressBarStyle sets.
            // Invoke is used because this runs from model callbacks as well as from the UI.
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Style = ProgressBarStyle.Blocks));
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = 0));
        }

        /// <summary>
        /// event handler to pause the setup download process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            // Handler for the model's OnSetupProgressPaused event. The finally block runs
            // StopReportingProgress on every path.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Only a running worker has nodes to mark Aborted. Progress cleanup in finally
                // still runs when the worker is idle or marking fails.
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
        /// Model callback for an integrity or extraction abort. Like the pause handler, it always
        /// ends with StopReportingProgress, even when the status toggle throws.
        /// </summary>
        private void OnRequestCancelDueToIntegrityExtractionAborted()
        {
            try
            {
                // NotStarted node states are switched to Aborted. The installation page is
                // skipped because nothing usable was extracted.
                model.ToggleNodeStatusOfTree(XmlTreeModelNodeStatusTypes.NotStarted, XmlTreeModelNodeStatusTypes.Aborted);
                model.IsInstallationPageSkipped = true;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("exception while trying to stop background worker thread process!", ex);
            }
            finally
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Calls the TreeNode overload, which updates the tree view directly without Invoke, unlike
        /// the model-facing overloads.
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<IXmlTreeModelNode> compXmlNodeList = xmlTvDownload.Model.GetAllOptionsComponents(false);
            // ToList iterates over a copy of the component list.
            compXmlNodeList.ToList().ForEach(
                compXmlNode =>
                {
                    // Nodes still None, NotStarted or Success become Aborted. Other states such
                    // as failures keep their status.
                    if (((XmlTreeModelNodeStatusTypes.None == compXmlNode.Status) || (XmlTreeModelNodeStatusTypes.NotStarted == compXmlNode.Status)) ||
                        (XmlTreeModelNodeStatusTypes.Success == compXmlNode.Status))
                    {
                        TreeNode[] tvNodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
                        // Each model node must map to exactly one tree node; tvNodes[0] is then
                        // read without a further length check.
                        Log.Detailed.Require(tvNodes.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
                        XmlTreeModelNodeStatusTypes changedTreeNodeStatus = XmlTreeModelNodeStatusTypes.Aborted;
                        UpdateTreeViewNodeStatus(tvNodes[0], changedTreeNodeStatus);
                    }
                }
            );
        }

        /// <summary>
        /// Event Handler to load XML Data and Start background worker threads for download
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadsPageView_Load(object sender, EventArgs e)
        {
            // If loading throws, the exception is logged and StopReportingProgress cancels the
            // model and resets the bar, so the page is not left waiting.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                LoadUIData();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load Download page view!", ex);
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Update Tree node status
        /// </summary>
        /// <param name="xmlTreeNodeStatus"></param>
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            // A null node is ignored. This is the target of both Invoke callbacks, so a
            // CurrentTvNode that is still null before the first request does nothing.
            if (tvNode != null)
                xmlTvDownload.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// Update progress status
        /// </summary>
        /// <param name="progStatus"></param>
        private void UpdateProgressStatus(string progStatus)
        {
            // The size labels are hidden and cleared for each new component. ShowDownloadedSizes
            // shows them again once at least 1 MB has arrived.
            lblDownloadingSizeInMb.Visible = false;
            lblTotalSizeInMb.Visible = false;
            lblTotalSizeInMb.Text = string.Empty;
            lblDownloadingSizeInMb.Text = string.Empty;
            lblDownloadStatus.Text = progStatus;
        }


        /// <summary>
        /// Update the download status message on the progressbar style based on download complete status.
        /// </summary>
        /// <param name="progStatus">Status of the download.</param>
        /// <param name="isAllDownloadCompleted">if set to <c>true</c> [is all download completed].</param>
        private void UpdateProgressBarStyle(string progStatus, bool isAllDownloadCompleted = false)
        {
            // With isAllDownloadCompleted true, the bar switches to Marquee for work of unknown
            // length and each control is updated through its own Invoke.
            if (isAllDownloadCompleted)
            {                
                pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Style = ProgressBarStyle.Marquee));
                lblDownloadStatus.Invoke(new Action(() => lblDownloadStatus.Text = progStatus));
                lblTotalSizeInMb.Invoke(new Action(() => lblTotalSizeInMb.Text = String.Empty)); 
                lblDownloadingSizeInMb.Invoke(new Action(() => lblDownloadingSizeInMb.Text = String.Empty)); 
            }
            else
            {                
                // This branch sets the labels directly, without Invoke, so it depends on being
                // called on the UI thread.
                lblDownloadingSizeInMb.Visible = false;
                lblTotalSizeInMb.Visible = false;
                lblTotalSizeInMb.Text = string.Empty;
                lblDownloadingSizeInMb.Text = string.Empty;
                lblDownloadStatus.Text = progStatus;
            }
        }

        /// <summary>
        /// Event handler to update the tree view updates once after download request comes.
        /// </summary>
        /// <param name="compXmlNode"></param>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            // Called by the model when a component's download starts. The matching tree node
            // becomes CurrentTvNode, which is the tooltip target and the node marked Running.
            TreeNode[] tvNodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(tvNodes.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNode = tvNodes[0];
            XmlTreeModelNodeStatusTypes changedTreeNodeStatus = XmlTreeModelNodeStatusTypes.Running;
            // Copies the main thread's UI culture to the calling thread, so the resource lookup
            // and the formatting below use the same language as the UI.
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            string message = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Downloading, compXmlNode.Name);
            // Kept so that later size updates can repeat the component name in front of the
            // figures.
            progressMessage = message;
            // Invoke is synchronous. The label text is set before the node is marked Running,
            // and CurrentTvNode is set before ToolTipStatus can target it.
            this.Invoke(new Action<string>(UpdateProgressStatus), message);
            UpdateTreeViewNodeStatus(changedTreeNodeStatus);
        }

        /// <summary>
        /// Update Tree node status
        /// </summary>
        /// <param name="currentTreeNodeStatus"></param>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            // Marshals onto the tree view's thread. The callback delegate's signature binds it to
            // the TreeNode overload.
            xmlTvDownload.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus), CurrentTvNode, currentTreeNodeStatus);
        }

        /// <summary>
        /// Update Tree node status
        /// </summary>
        /// <param name="currentTreeNodeStatus"></param>
        private void UpdateTreeViewNodeStatus(IXmlTreeModelNode compXmlNode, XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            // Integrity and extraction updates track their node in CurrentTvNodeExtracting, so
            // they do not move CurrentTvNode, the node that ToolTipStatus writes to.
            TreeNode[] tvNodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(tvNodes.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNodeExtracting = tvNodes[0];

            // A node already marked Aborted by a pause keeps that state. Later integrity or
            // extraction updates for it are ignored. The check compares the image index with the
            // enum value, so the image list must follow the enum order.
            if (CurrentTvNodeExtracting.SelectedImageIndex == (int)XmlTreeModelNodeStatusTypes.Aborted)
                return;

            xmlTvDownload.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus), CurrentTvNodeExtracting, currentTreeNodeStatus);
        }

        /// <summary>
        /// download failed packages if any
        /// </summary>
        public void DownloadFailedPackages()
        {
            // Does nothing without a model; otherwise it turns proxy settings on again and reruns
            // StartReportingProgress with the tree's current components.
            if (model != null)
            {
                model.EnableProxySettings();
                StartReportingProgress();
            }
        }
        /// <summary>
        /// Its signature matches UpdateTreeViewNodeStatus(TreeNode, status), so Control.Invoke can
        /// call that overload with the node and status as arguments.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);

        public void ToolTipStatus(string txtTooltip)
        {
            // Tooltips that arrive before the first download request are dropped, because
            // CurrentTvNode is still null then.
            if (CurrentTvNode != null)
            {
                CurrentTvNode.ToolTipText = txtTooltip;
            }
        }

        /// <summary>
        /// Clean up after the reporting completion. Causes when it is done with download task execution or 
        /// encounters an exception
        /// </summary>
        /// <param name="isCancelled"></param>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result)
        {
            try
            {
                // Checks run in a fixed order: an error message, then cancellation, then success.
                // For example, with an empty errorMsg, isCancelled true and only
                // IsIntegrityCheckCanceled set, the integrity dialog appears; with no cancel flag
                // set and IsSetupReqForceRestart true, no dialog appears at all.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    if (model.IsExtractionCanceled)
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AbrtDwldAsExtractionAborted), this);
                    else if (model.IsIntegrityCheckCanceled)
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AbrtDwldAsIntegrityAborted), this);
                    else if (model.IsSetupReqForceRestart == false)
                    {
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Aborted_Message), this);
                    }
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    // The success box appears only for a non-empty result with no error and no
                    // cancellation; StopReportingProgress still runs in every case.
                    MessageBox.Show(Resources.DownloadSuccessfull, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Method to convert the bytes to MegaBytes
        /// </summary>
        /// <param name="strSize"></param>
        /// <returns></returns>
        private double ConvertBytesToMegaBytes(string strSize)
        {
            // A failed parse leaves 0 and returns 0. For example, "5242880" gives 5242880 / 1024 /
            // 1024 = 5 MB.
            long sizeInBytes = 0;
            long.TryParse(strSize, out sizeInBytes);

            return(sizeInBytes != 0) ? sizeInBytes / 1024f / 1024f : 0;
        }

        /// <summary>
        /// Method to update the progress to user control.
        /// </summary>
        /// <param name="recvdSize"></param>
        /// <param name="totalSize"></param>
        public void OnDownloadStatusUpdated(string recvdSize, string totalSize)
        {
            // Any exception in this method is swallowed, so a failed update leaves the previous
            // display as it was.
            try
            {
                double receivedSize = ConvertBytesToMegaBytes(recvdSize);
                double fileSize = ConvertBytesToMegaBytes(totalSize);

                // Rounds to two decimals for display, so 1.2367 MB is shown as 1.24.
                receivedSize = Math.Round(receivedSize, 2, MidpointRounding.AwayFromZero);
                fileSize = Math.Round(fileSize, 2, MidpointRounding.AwayFromZero);

                this.Invoke(new Action<double, double>(ShowDownloadedSizes), receivedSize, fileSize);       

                // Maximum changes only when totalSize differs from the stored value and that value
                // is not Int32.MaxValue. For example, from pbMaxValue 0 with totalSize "2000000",
                // "0" differs, so the parse gives 2000000 and Maximum is set; the next call with
                // the same total is skipped. A total that does not parse as Int32 gives 0, which
                // is replaced by Int32.MaxValue and then kept.
                if (!pbMaxValue.ToString().Equals(totalSize) && !pbMaxValue.Equals(Int32.MaxValue))
                {
                    Int32.TryParse(totalSize, out pbMaxValue);
                    pbMaxValue = !pbMaxValue.Equals(0) ? pbMaxValue : Int32.MaxValue;
                    pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Maximum = pbMaxValue));
                }

                Int32.TryParse(recvdSize, out pbValue);
                // A zero or unparsable received size is replaced by Int32.MaxValue, the same
                // substitution used for the maximum.
                pbValue = !pbValue.Equals(0) ? pbValue : Int32.MaxValue;

                pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = pbValue));
            }
            catch
            {
            }
        }

        private void ShowDownloadedSizes(double downloadingSizeInMb, double totalSizeInMb)
        {
            // Runs on the UI thread through Invoke and puts the stored component message in front
            // of the size figures.
            lblDownloadStatus.Text = string.Format("{0} :", progressMessage);
            // The cast truncates, so below 1 MB (for example 0.75 gives 0) the size labels are not
            // filled and their visibility is left as it was.
            if ((int)downloadingSizeInMb > 0)
            {
                lblDownloadingSizeInMb.Text = string.Format("{0}", downloadingSizeInMb);
                lblTotalSizeInMb.Text = Resources.DownloadsPageView_OnDownloadStatusUpdated_Megabytes_of__0__Megabytes_of + string.Format("{0}", totalSizeInMb) + Resources.DownloadsPageView_OnDownloadStatusUpdated___Megabytes;
                lblTotalSizeInMb.Visible = true;
                lblDownloadingSizeInMb.Visible = true;

            }
            else
            {
                lblTotalSizeInMb.Text = string.Empty;
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// IWizardPageView interface implementation
        /// </summary>
        public AbstractPageModel Model
        {
            // Returns the page model given to the constructor, typed as its AbstractPageModel
            // base.
            get
            {
                return model;
            }
        }

        /// <summary>
        /// IWizardPageView interface implementation
        /// </summary>
        public void LoadUIData()
        {
            // The tree is built before the footer is set and before progress starts. An empty tree
            // goes straight to StopReportingProgress, which cancels the model's task and, unless
            // its download has already stopped, marks it completed.
            LoadXmlTreeViewControl();
            model.SetPageFooterBehavior();
            if (xmlTvDownload.Model != null && xmlTvDownload.Model.XmlModelNodes != null && 0 < xmlTvDownload.Model.XmlModelNodes.Count)
            {
                StartReportingProgress();
            }
            else
            {
                this.StopReportingProgress();
            }
        }

        /// <summary>
        /// IWizardPageView interface implementation
        /// </summary>
        public void SaveUIData()
        {
            // Writes the tree back as raw XML and copies that XML and its output path into the
            // page model; nothing happens if the tree view has no model.
            if (xmlTvDownload.Model != null)
            {
                xmlTvDownload.Model.SaveAsXmlRawData(InstallationMode.Install, false);
                model.OutputXmlData = xmlTvDownload.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvDownload.Model.OutputXmlFileFullPath;
            }
        }
        /// <summary>
        /// Start proxy if there are proxy settings.Otherwise it will start directly.Even we will download the activeX by proxy configuration.
        /// </summary>
        /// <param name="compName"></param>
        /// <param name="errorDescription"></param>
        private void ProxyLoginViewRequested(string compName, string errorDescription)
        {
            // Both model methods run on the UI thread in this order. Invoke blocks the caller
            // until each returns, so proxy setup finishes before authentication starts.
            this.Invoke(new Action<string, string>(model.ConfigureProxyToDownloadPackages), compName, errorDescription);
            this.Invoke(new Action<string>(model.HandleUserAuthenticationBeforeDownload), compName);        
        }
        #endregion
    }
}
