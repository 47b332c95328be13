using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using System.Globalization;
using System.Threading;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Core.DataModel;
using DRAVEVIO.TELRINIA.DRenviLia.Core.DataModelUtilities;
using DRAVEVIO.TELRINIA.DRenviLia.Core.Pages.View;
using DRAVEVIO.TELRINIA.DRenviLia.Core.DataModelCommon;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities.XmlView;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager.Wzd;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager.Tch;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager.DataModel;
using DRAVEVIO.TELRINIA.DRenviLia.Core.Exceptions;
using DRAVEVIO.TELRINIA.DRenviLia.ProxyConfigurationManager.Model;
using DRAVEVIO.TELRINIA.DRenviLia.ProxyConfigurationManager.Controller;


namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View {
    /// <summary>
    /// Provides functionality to configure the view in the wizards downloads page. 
    /// </summary>
    public partial class DownloadIntegrityExtractPageView : UserControl, IWizardPageView {
        /// <summary>
        /// List of the component nodes of the tree view.
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList {
            get;
            set;
        }

        #region Private members
        private DownloadIntegrityExtractModel model = null;
        private TreeNode CurrentTvNode = null;
        private TreeNode CurrentTvNodeExtracting = null;
        private string progressMessage = string.Empty;
        /// <summary>
        /// These are kept between size reports so that Maximum is set again only when the total
        /// changes.
        /// </summary>
        private int pbMaxValue = 0;
        private int pbValue = 0;
        #endregion
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pageData">The DownloadsPageModel object associated with this page</param>
        public DownloadIntegrityExtractPageView(DownloadIntegrityExtractModel pageData) {
            model = pageData;
            model.OnSetupProgressPaused += new EventHandler(model_OnSetupProgressPaused);
            // These two delegates bind to different overloads of UpdateTreeViewNodeStatus, each
            // picked by the delegate's own signature.
            model.UpdateTvNodeStatus = UpdateTreeViewNodeStatus;
            model.UpdateTreeViewNodeStatusByNode = UpdateTreeViewNodeStatus;
            model.updateTvTooltip = ToolTipStatus;
            model.OnTreeViewUpdateRequested = OnTreeViewUpdateRequested;
            model.OnStopProgressReported = OnStopProgressReported;
            model.RequestCancelDueToIntegrityExtractionAborted = OnRequestCancelDueToIntegrityExtractionAborted;
            model.OnDownloadFileStatus = OnDownloadStatusUpdated;
            model.UpdateProgressBarByStyle = UpdateProgressBarStyle;
            model.OnProxyLoginViewRequested = ProxyLoginViewRequested;
            // The callbacks set above use controls created here, so the model must not raise them
            // before InitializeComponent has run.
            InitializeComponent();
        }

        /// <summary>
        /// Loads the XmlTreeViewControl with the proper data.
        /// </summary>
        private void LoadXmlTreeViewControl() {
            // The tree model is built only once. When the page is shown again, the existing model
            // is reused, and only the version naming below is applied again.
            if (null == model.XmlTvModel) {
                AbstractPageModel previousModel = model.PreviousModel;

                //Build TV based on Modify  option
                if (WizardWorkflowTypes.Modify == model.WzdWorkflowType) {
                    AbstractPageModel optionsPageModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    if (null != optionsPageModel) {
                        OptionsPageModel prevModel = (OptionsPageModel)optionsPageModel;

                        model.XmlTvModel = new XmlTreeModel();
                        model.XmlTvModel.LoadFromXmlData(prevModel.ComponentsToInstallInModifyXmlData, InstallationMode.SaveAsInstallation);
                    }
                    else {
                        Log.Detailed.Require(false, Properties.Resources.Error_Msg_InvalidOptionPage);
                    }
                }//For all other options install, repair and file, TV is built using the selected OptionSet
                else if ((WizardWorkflowTypes.Install == model.WzdWorkflowType || WizardWorkflowTypes.Repair == model.WzdWorkflowType) || WizardWorkflowTypes.SilentInstall == model.WzdWorkflowType) {
                    // An options page must precede this one on these workflows; the cast and index
                    // below have no null or range check.
                    previousModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    OptionsPageModel prevModel = (OptionsPageModel)previousModel;
                    int selectedOptionSetIndex = prevModel.SelectedOptionSetIndex;
                    string xmlCompleteData = prevModel.CurrentOptionSetXmlInfo[selectedOptionSetIndex].Tag.ToString();
                    string xslPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    // The first transform keeps only the checked option set; the second then drops
                    // options whose components hold no files or subfolders. The order matters
                    // because the second works on the output of the first.
                    string xmlSelectedOptionSet = Utility.GetXslTransformedOutputData(xmlCompleteData, xslPath);

                    //Code to eliminate the OptionSets which have Components with No Files or Subfloders in it
                    xmlSelectedOptionSet = Utility.GetXslTransformedOutputData(xmlSelectedOptionSet, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(xmlSelectedOptionSet, InstallationMode.SaveAsInstallation);

                    // Only these workflows reset every node to None, which the None-to-Abort
                    // toggle on cancellation depends on.
                    PagesUtility.SetAllNodeStatusToNone(model.XmlTvModel);
                }
                else if (model.FindPreviousPageModel(typeof(OptionsPageModel)) != null) {

                    previousModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    OptionsPageModel prevModel = (OptionsPageModel)previousModel;
                    int selectedOptionSetIndex = prevModel.SelectedOptionSetIndex;
                    string xmlCompleteData = prevModel.CurrentOptionSetXmlInfo[selectedOptionSetIndex].Tag.ToString();
                    string xslPathSelectedOptionSet = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    string xslPathEliminateEmptyOptionNodes = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\EliminateEmptyOptionNodes.xsl");

                    string xmlSelectedOptionSet = Utility.GetXslTransformedOutputData(xmlCompleteData, xslPathSelectedOptionSet);
                    xmlSelectedOptionSet = Utility.GetXslTransformedOutputData(xmlSelectedOptionSet, xslPathEliminateEmptyOptionNodes);

                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(xmlSelectedOptionSet, InstallationMode.SaveAsInstallation);
                }
                else {
                    Log.Detailed.Require(false, Properties.Resources.Error_Msg_InvalidPrevOpnPage);
                }
            }

            model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(model.XmlTvModel);
            xmlTvDownload.LoadTreeView(model.XmlTvModel);
        }

        /// <summary>
        /// Starts XML tree view node status reporting either thru Progress bar or UI controls
        /// </summary>
        private void StartReportingProgress() {
            var components = xmlTvDownload.Model.GetAllOptionsComponents();
            model.CompXmlModelNodeList = components;
            // The component list must be on the model before PrepareModelDataInSilentMode is
            // called.
            model.PrepareModelDataInSilentMode();
        }

        /// <summary>
        /// Stops XML tree view node status reporting by resetting progress bar's controls and not reporting node status in form of UI controls  
        /// </summary>
        private void StopReportingProgress() {
            // Extraction is cancelled first. SetupProgressCompleted is called only if the download
            // was not stopped, and the bar is then put back from Marquee to an empty block bar.
            model.CancelExtractionIntegrityTask();
            if (!model.IsDownloadStopped()) {
                model.SetupProgressCompleted();
            }
            // Invoke is used because this method is reached from background callbacks as well as
            // from the UI thread.
            pbDownloadApp.Invoke((Action)(() => pbDownloadApp.Style = ProgressBarStyle.Blocks));
            pbDownloadApp.Invoke((Action)(() => pbDownloadApp.Value = 0));
        }

        /// <summary>
        /// This event is handler to get notification/status reports from DAB Platform system about Pause/Resume progress on Downaload/Verification/Dependency manager path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void model_OnSetupProgressPaused(object sender, EventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try {
                // Nodes are marked aborted only while the worker is still busy. The finally block
                // resets the bar even if marking fails.
                if (model.IsWorkerThreadBusy()) {
                    UpdateTreeViewNodeAbortedStatus();
                    model.IsSetupProcessAborted = true;
                } // cancellation is not decided here, as it is the job of Download/Verification/Dependancy managers to send us the status about cancellation/pause
            }
            catch (Exception excep) {
                Log.Detailed.HandleException("Failed to pause background worker thread process!", excep);
            }
            finally {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// This event handler/event call back is occured when cancellation of operation in Extraction and Integrity concurrent Queue manager
        /// Whenever exception or cancellation code is occure in extraction or Integrity queue manager this even is subscribed to get callback
        /// and cancel rest of the operations in sibling's and notify this download UI to reset and shutdown the UI process
        /// </summary>
        private void OnRequestCancelDueToIntegrityExtractionAborted() {
            try {
                // Set Abort status to all un-processed nodes on Tree model 
                model.ToggleNodeStatusOfTree(XmlTreeModelNodeStatusTypes.None, XmlTreeModelNodeStatusTypes.Abort);

                // Lets skip software integrity checking as we encountered fatal issue 'Abort'
                model.IsInstallationPageSkipped = true;
            }
            catch (Exception excep) {
                Log.Detailed.HandleException("exception while trying to stop background worker thread process!", excep);
            }
            finally {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Marks all the tree node status which are not-processed in UI with abort state simulating processing data in UI, as background thread has been paused
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus() {
            var components = xmlTvDownload.Model.GetAllOptionsComponents();
            components.ToList().ForEach(compXmlNode => {
                // Components that are None, Fail or Processing become Abort; any other status is
                // left as it is.
                if ((compXmlNode.Status == XmlTreeModelNodeStatusTypes.None || compXmlNode.Status == XmlTreeModelNodeStatusTypes.Fail) || compXmlNode.Status == XmlTreeModelNodeStatusTypes.Processing) {

                    var queryTreeNode = xmlTvDownload.FindTreeViewNode(compXmlNode);
                    // Exactly one tree node must match; with none, the index below throws.
                    Log.Detailed.Require(queryTreeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

                    XmlTreeModelNodeStatusTypes compStatus = XmlTreeModelNodeStatusTypes.Abort;
                    UpdateTreeViewNodeStatus(queryTreeNode[0], compStatus);
                }

            });

        }
        #region Control events

        private void DownloadsPageView_Load(object sender, EventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try {
                LoadUIData();
            }

            catch (Exception excep) {
                Log.Detailed.HandleException("Failed to load Download page view!", excep);
                // A failed load resets the bar and ends extraction, so the page does not wait on
                // work that never started.
                StopReportingProgress();
            }
        }
        #endregion

        /// <summary>
        /// Defining delegate just for sole purpose of calling UpdateTreeViewNodeStatus using Invoke method
        /// </summary>
        /// <param name="xmlTreeNodeStatus"></param>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);
        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus) {
            // A null node is ignored.
            if (tvNode != null)
                xmlTvDownload.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        private void UpdateProgressStatus(string progStatus) {
            lblDownloadingSizeInMb.Visible = false;
            lblTotalSizeInMb.Visible = false;
            lblTotalSizeInMb.Text = string.Empty;
            lblDownloadingSizeInMb.Text = string.Empty;
            lblDownloadStatus.Text = progStatus;
        }

        /// <summary>
        /// Only the completed branch marshals through Invoke. The other branch touches controls
        /// directly, so it must be called on the UI thread.
        /// </summary>
        private void UpdateProgressBarStyle(string progStatus, bool isAllDownloadCompleted = false) {
            if (isAllDownloadCompleted) {
                // Marquee shows work of unknown length once every download has finished.
                pbDownloadApp.Invoke((Action)(() => pbDownloadApp.Style = ProgressBarStyle.Marquee));
                lblDownloadStatus.Invoke((Action)(() => lblDownloadStatus.Text = progStatus));
                lblTotalSizeInMb.Invoke((Action)(() => lblTotalSizeInMb.Text = string.Empty));
                lblDownloadingSizeInMb.Invoke((Action)(() => lblDownloadingSizeInMb.Text = string.Empty));
            }
            else {
                lblDownloadingSizeInMb.Visible = false;
                lblTotalSizeInMb.Visible = false;
                lblTotalSizeInMb.Text = string.Empty;
                lblDownloadingSizeInMb.Text = string.Empty;
                lblDownloadStatus.Text = progStatus;
            }
        }

        #region Private methods

        /// <summary>
        /// This event handler is subscribed for the event OnTreeViewUpdateRequested() on DownaloadPageModel
        /// The goal of this handler is to show proper notification of current component in download progress on the UI
        /// </summary>
        /// <param name="compXmlNode">the component details </param>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode) {

            var queryTreeNode = xmlTvDownload.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(queryTreeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

            //Step 1: Update the Node Status to current component 
            XmlTreeModelNodeStatusTypes compStatus = XmlTreeModelNodeStatusTypes.Info;
            // CurrentTvNode is the target of later status updates and tooltips until the next
            // component starts.
            CurrentTvNode = queryTreeNode[0];

            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;// Runs on a background thread, therefore the main thread's UI culture is set again.
            //Step 2: Update the message on the progress bar, saying current component is being downloaded
            string progStatus = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Info_Downloading, compXmlNode.Name);
            progressMessage = progStatus;
            // The message is stored before the call so that GetValue, run by later size reports,
            // repeats it.
            this.Invoke((Action<string>)UpdateProgressStatus, progStatus);

            //Invoking in the UI thread
            UpdateTreeViewNodeStatus(compStatus);
        }

        /// <summary>
        /// The purpose of this function is to do the cross-threading operation
        /// </summary>
        /// <param name="currentTreeNodeStatus">the current status of the node</param>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus) {
            xmlTvDownload.Invoke((UpdateTreeViewNodeStatusCallBack)UpdateTreeViewNodeStatus, CurrentTvNode, currentTreeNodeStatus);
        }

        /// <summary>
        /// Updates the status of the tree view node belonging to the given component.
        /// </summary>
        /// <param name="compXmlNode">updated node in tree view</param>
        /// <param name="currentTreeNodeStatus">passed value from grid to change the block icon</param>
        private void UpdateTreeViewNodeStatus(IXmlTreeModelNode compXmlNode, XmlTreeModelNodeStatusTypes currentTreeNodeStatus) {
            var queryTreeNode = xmlTvDownload.FindTreeViewNode(compXmlNode);
            Log.Detailed.Require(queryTreeNode.Length == 1, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNodeExtracting = queryTreeNode[0];
            // A node whose selected image index is Aborted (5) keeps its icon. The check reads the node on
            // the calling thread, before the switch to the UI thread.
            if (!(CurrentTvNodeExtracting.SelectedImageIndex == (int)XmlTreeModelNodeStatusTypes.Aborted)) {
                xmlTvDownload.Invoke((UpdateTreeViewNodeStatusCallBack)UpdateTreeViewNodeStatus, CurrentTvNodeExtracting, currentTreeNodeStatus);
            }
        }
        #endregion

        /// <summary>
        /// Download is retried for all those packages which have failed during previous attempted download
        /// </summary>
        public void DownloadFailedPackages() {
            // Proxy settings are enabled again before the retry starts. Nothing happens when there
            // is no model.
            if (model != null) {
                model.EnableProxySettings();
                StartReportingProgress();
            }
        }

        /// <summary>
        /// This function is to update the tooltip text in containter
        /// </summary>
        /// <param name="txtTooltip">the tooltip text that need to be updated in UI container</param>
        public void ToolTipStatus(string txtTooltip) {
            // The tooltip goes to the component set by the last OnTreeViewUpdateRequested; it is
            // dropped before any has run.
            if (CurrentTvNode != null) {
                CurrentTvNode.ToolTipText = txtTooltip;
            }
        }
        #region Private Methods
        /// <summary>
        ///  This is a worker process is to report completion of the background worker thread process and displays notification about result of that operation 
        ///  OnUpdatePackageStatusComplete() on DAP interface to DownloadModel
        /// </summary>
        /// <param name="errorMsg"> string contains </param>
        /// <param name="isCancelled"></param>
        /// <param name="result"></param>
        private void OnStopProgressReported(string errorMsg, bool isCancelled, string result) {

            try {

                // Precedence: an error message first; then the cancel reason (extraction,
                // integrity, then the generic one unless a forced restart is needed); then success
                // only when a result is given. When all are empty, nothing is shown, and the bar
                // is always reset.
                if (!String.IsNullOrEmpty(errorMsg)) {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled) {
                    if (model.IsExtractionCanceled)
                        Utility.ShowErrorDialog(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AbrtDwldAsExtractionAborted), this);
                    else if (model.IsIntegrityCheckCanceled)
                        Utility.ShowErrorDialog(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AbrtDwldAsIntegrityAborted), this);
                    else if (!model.IsSetupReqForceRestart)
                        Utility.ShowErrorDialog(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AB_Download_Aborted_Message), this);
                }
                else if (!String.IsNullOrEmpty(result)) {
                    MessageBox.Show(Properties.Resources.DownloadSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Converts input size in bytes to mega byte.
        /// </summary>
        /// <param name="strSize">Byte size in string as input.</param>
        /// <returns>Returns corresponding value in megabytes.</returns>
        private double ConvertBytesToMegaBytes(string strSize) {
            long sizeInBytes = 0;
            long.TryParse(strSize, out sizeInBytes);
            // A size that fails to parse counts as 0. For example, "1572864" gives 1572864 /
            // 1048576 = 1.5 MB.
            return sizeInBytes != 0f ? sizeInBytes / (1024f * 1024f) : 0f;
        }
        #endregion

        #region Events

        /// <summary>
        /// Event is thrown to update all the status of download in percentage for each packages
        /// </summary>
        /// <param name="recvdSize">Received size in bytes</param>
        /// <param name="totalSize">Total size in bytes</param>
        public void OnDownloadStatusUpdated(string recvdSize,string totalSize) {
            // Any exception in this method is swallowed, including one from Invoke or from a
            // progress value outside Minimum..Maximum, so one bad report only skips that update.
            try {

                double receivedSize = ConvertBytesToMegaBytes(recvdSize);
                double totalSizeInMb = ConvertBytesToMegaBytes(totalSize);

                receivedSize = Math.Round(receivedSize, 2, MidpointRounding.AwayFromZero);
                totalSizeInMb = Math.Round(totalSizeInMb, 2, MidpointRounding.AwayFromZero);
                
                // Sizes are rounded to two decimals before display, so "1572864" and "5242880"
                // show as 1.5 of 5. GetValue runs on the UI thread, and Invoke blocks this caller
                // until it returns.
                this.Invoke(new Action<double, double>(GetValue), receivedSize, totalSizeInMb);

                // Maximum is reset only when the total differs from the last one applied. A total
                // of 0, or one that does not parse as an int (above int.MaxValue bytes, about 2
                // GB), pins pbMaxValue at int.MaxValue, and Maximum is then never changed again on
                // this page.
                if (!pbMaxValue.ToString().Equals(totalSize) && !pbMaxValue.Equals(int.MaxValue)) {
                    int.TryParse(totalSize, out pbMaxValue);
                    pbMaxValue = !pbMaxValue.Equals(0) ? pbMaxValue : int.MaxValue;
                    pbDownloadApp.Invoke((Action)(() => pbDownloadApp.Maximum = pbMaxValue));
                }
                // The bar works in raw bytes, not MB, so Value and Maximum stay on the same scale
                // as the strings received.
                int.TryParse(recvdSize, out pbValue);
                pbValue = !pbValue.Equals(0) ? pbValue : int.MaxValue;
                pbDownloadApp.Invoke((Action)(() => pbDownloadApp.Value = pbValue));
            }
            catch {
                // Note: Sometimes multiple OnDownloadStatusUpdated is Firing.Thus we Cannot DIsplay Depending on TotalSize.
                // Hence to proceed, we are just Suppressing a the Exception Thrown.
            }
        }

        private void GetValue(double downloadingSizeInMb, double totalSizeInMb) {
            // progressMessage is the text set by OnTreeViewUpdateRequested for the component now
            // downloading.
            lblDownloadStatus.Text = String.Format("{0} :", progressMessage);

            // The cast truncates, so the size labels appear only once at least one whole MB has
            // arrived; 0.99 MB leaves them hidden.
            if ((int)downloadingSizeInMb > 0) {
                lblDownloadingSizeInMb.Text = String.Format("{0}" + "", downloadingSizeInMb);
                lblTotalSizeInMb.Text = Properties.Resources.DownloadsPageView_OnDownloadStatusUpdated_Megabytes_of__0__Megabytes_of + String.Format("{0}" + "", totalSizeInMb) + Properties.Resources.DownloadsPageView_OnDownloadStatusUpdated___Megabytes;
                lblTotalSizeInMb.Visible = true;
                lblDownloadingSizeInMb.Visible = true;
            }
            else {
                lblTotalSizeInMb.Text = string.Empty;
            }
        }

        #endregion

        #region IWizardPageView Members

        /// <summary>
        /// The Model for this view.
        /// </summary>
        public AbstractPageModel Model {
            get {
                return model;
            }
        }

        /// <summary>
        /// This method will be called in OnLoad call back from framework just before rendering this view on to the UI
        /// </summary>
        public void LoadUIData() {
            LoadXmlTreeViewControl();
            model.SetPageFooterBehavior();
            // Reporting starts only when the tree has nodes; an empty selection goes straight to
            // the stopped state.
            if (xmlTvDownload.Model != null && xmlTvDownload.Model.XmlModelNodes != null && xmlTvDownload.Model.XmlModelNodes.Count > 0) {
                StartReportingProgress();
            }
            else {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// This method will be called before disposing off the current page view to persist the UI state to model before rendering on memory on to the UI
        /// </summary>
        public void SaveUIData() {
            if (xmlTvDownload.Model != null) {
                // Raw XML is saved first, and only then are OptionSetXmlInfo.Tag and
                // OutputXmlFileFullPath read for the later pages.
                xmlTvDownload.Model.SaveAsXmlRawData(InstallationMode.SaveAsInstallation, false);
                model.OutputXmlData = xmlTvDownload.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvDownload.Model.OutputXmlFileFullPath;
            }
        }

        private void ProxyLoginViewRequested(string compName, string errorDescription) {
            // Both steps run on the UI thread in this order, with proxy setup before
            // authentication. The calling download thread waits for each one.
            this.Invoke(new Action<string, string>(model.ConfigureProxyToDownloadPackages), compName, errorDescription);
            this.Invoke(new Action<string>(model.HandleUserAuthenticationBeforeDownload), compName);
        }
        #endregion
    }
}
