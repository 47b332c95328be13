/*
 * Shows the download page of the installer wizard: a tree of the components to fetch, a progress
 * bar, and labels with the current component and megabytes received. On load it builds the
 * component tree, either from the previous uninstall output or from the chosen option set, and
 * passes the component nodes to the page model. The model reports back through the delegates wired
 * in the constructor, and each handler moves its UI updates onto the control's thread with Invoke.
 * CurrentTvNode and progressMessage are set when a component starts and are reused by later
 * status, tooltip and size updates. Every stop, pause or failure path ends in
 * StopReportingProgress, which resets the progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public class DownloadsPageView : UserControl, IWizardPageView
    {
        #region Private Member Variables

        /// <summary>
        /// Page model that drives the download; it is the source and sink of every callback on this
        /// page.
        /// </summary>
        private DownloadPageModel model = null;

        /// <summary>
        /// Tree node of the component now downloading, set by OnTreeViewUpdateRequested and read by
        /// ToolTipStatus and the one-argument UpdateTreeViewNodeStatus.
        /// </summary>
        private TreeNode CurrentTvNode = null;

        /// <summary>
        /// "Downloading ..." text for the current component, kept so GetValue can write it again in
        /// front of each size update.
        /// </summary>
        private string progressMessage = string.Empty;

        /// <summary>
        /// Maximum value of the download ProgressBar, will be set the first download progres
        /// </summary>
        private int pbMaxValue = 0;

        /// <summary>
        /// Current value of the download ProgressBar, will be updated with every download progress
        /// </summary>
        private int pbValue = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }

        #endregion Private Member Variables

        #region Public Methods

        public DownloadsPageView(DownloadPageModel pageData)
        {
            // The model's callbacks are assigned here, before InitializeComponent, but their
            // handlers use controls that InitializeComponent creates, so the model must not raise
            // them until construction ends.
            model = pageData;
            model.OnSetupProgressPaused += new EventHandler(model_OnSetupProgressPaused);
            model.UpdateTvNodeStatus = new DownloadPageModel.UpdateTreeViewNodeStatus(UpdateTreeViewNodeStatus);
            model.updateTvTooltip = new DownloadPageModel.UpdateTreeViewToolTip(ToolTipStatus);
            model.OnTreeViewUpdateRequested = new DownloadPageModel.TreeViewUpdateRequestEventHandler(OnTreeViewUpdateRequested);
            model.OnStopProgressReported = new DownloadPageModel.StopReportingProgress(OnStopProgressReported);
            model.OnDownloadFileStatus = new DownloadPageModel.UpdateDownloadFileStatus(OnDownloadStatusUpdated);
            InitializeComponent();
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Builds the tree model only when the page model has none yet, so coming back to this page
        /// reuses the earlier tree and its node states.
        /// </summary>
        private void LoadXmlTreeViewControl()
        {
            if (null == model.XmlTvModel)
            {
                AbstractPageModel previousPageModel = model.PreviousModel;

                // The type check is exact, so a subclass of UninstallationPageModel does not take
                // this branch.
                if (model.WzdWorkflowType == WizardWorkflowTypes.MaintenanceReInstall &&
                    null != previousPageModel && previousPageModel.GetType() == typeof(UninstallationPageModel))
                {
                    UninstallationPageModel uninstallPageModel = (UninstallationPageModel)previousPageModel;
                    string strOutputXmlData = uninstallPageModel.OutputXmlData;
                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(strOutputXmlData, InstallationMode.IsFullInstall);
                    // For each component node, sets that node and all its children to Checked, so
                    // the reinstall lists everything the uninstall output recorded.
                    model.XmlTvModel.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode)).SelectMany((modelNode) => model.XmlTvModel.GetXmlModelNodeAndChildren(modelNode)).ToList().ForEach(obj => obj.Status = XmlTreeModelNodeStatusTypes.Checked);
                }
                else if (null != model.FindPreviousPageModel(typeof(OptionsPageModel)))
                {
                    AbstractPageModel optionPgModel = model.FindPreviousPageModel(typeof(OptionsPageModel));
                    OptionsPageModel options = (OptionsPageModel)optionPgModel;
                    int selOptionSetIndex = options.SelectedOptionSetIndex;
                    // The selected option set's Tag holds its XML text, which is run through the
                    // CheckedOptionSet stylesheet from the templates folder before loading.
                    string strOutputXmlData = options.CurrentOptionSetXmlInfo[selOptionSetIndex].Tag.ToString();
                    string strXslFile = Utility.GetCombinedPath(Utility.GetTemplatesPath(), "StyleSheets\\CheckedOptionSet.xsl");
                    string strUpdatedXmlData = Utility.GetXslTransformedOutputData(strOutputXmlData, strXslFile);                    
                    model.XmlTvModel = new XmlTreeModel();
                    model.XmlTvModel.LoadFromXmlData(strUpdatedXmlData, InstallationMode.IsFullInstall);
                }
                else
                {
                    // Neither source page was found, so this requirement fails with the
                    // invalid-previous-page message.
                    ErrorBase.Require(false, Resources.Error_Msg_InvalidPrevOpnPage);
                }
            }

            // Runs on every load, including when the tree model was reused from an earlier visit.
            model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(model.XmlTvModel, false);
            xmlTvDownload.LoadTreeView(model.XmlTvModel, XmlTreeViewFilterTypes.ShowAll);
        }

        /// <summary>
        /// Gives the page model the component nodes of the tree now displayed, then asks the model
        /// to prepare its data.
        /// </summary>
        private void StartReportingProgress()
        {
            IList<IXmlTreeModelNode> compNodeslist = xmlTvDownload.Model.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode));
            model.CompXmlModelNodeList = compNodeslist;
            model.PrepareModelDataInSilentMode();
        }

        /// <summary>
        /// Final update to the progress bar 
        /// </summary>
        private void StopReportingProgress()
        {
            // Completion is reported only when the download was not stopped; the progress bar is
            // reset in both cases.
            if (!model.IsDownloadStopped())
            {
                model.SetupProgressCompleted();
            }
            // Goes through Invoke because the callers include model callbacks as well as UI
            // events.
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Style = ProgressBarStyle.Blocks));
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = 0));
        }

        #endregion Protected Methods

        #region Event Handlers

        /// <summary>
        /// Runs when the model raises its pause event. Nodes are marked Aborted and the abort flag
        /// is set only while the worker is busy. Any error is reported, and the finally block
        /// always resets the progress bar.
        /// </summary>
        private void model_OnSetupProgressPaused(object sender, EventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);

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
                ErrorBase.HandleException("Failed to pause background worker thread process!", ex);
            }
            finally
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Marks as Aborted only the components still Pending or with no status, so finished or
        /// failed components keep their state.
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<IXmlTreeModelNode> compNodeslist = xmlTvDownload.Model.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode));
            compNodeslist.ToList<IXmlTreeModelNode>().ForEach(compXmlNode =>
            {
                if (XmlTreeModelNodeStatusTypes.Pending == compXmlNode.Status ||
                    XmlTreeModelNodeStatusTypes.NoStatus == compXmlNode.Status)
                {
                    TreeNode[] tvNodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
                    // Each component node must map to exactly one tree node; zero or several
                    // matches throw InvalidOperationException.
                    Utility.ThrowExceptionIf<InvalidOperationException>(1 != tvNodes.Length,
                        "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
                    XmlTreeModelNodeStatusTypes treeNodeStatus = XmlTreeModelNodeStatusTypes.Aborted;
                    UpdateTreeViewNodeStatus(tvNodes[0], treeNodeStatus);
                }
            });
        }

        /// <summary>
        /// Wired to Load in InitializeComponent. If LoadUIData throws, the error is reported and
        /// the progress bar is reset instead of the exception escaping the event.
        /// </summary>
        private void DownloadsPageView_Load(object sender, System.EventArgs e)
        {
            ErrorBase.Require(null != e);
            ErrorBase.Require(null != sender);

            try
            {
                LoadUIData();
            }
            catch (Exception ex)
            {
                ErrorBase.HandleException("Failed to load Download page view!", ex);
                StopReportingProgress();
            }
        }
        #endregion Event Handlers

        #region Model Methods

        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            xmlTvDownload.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

        /// <summary>
        /// Hides and clears the size labels so the previous component's sizes are not shown next to
        /// the new status text.
        /// </summary>
        private void UpdateProgressStatus(string progStatus)
        {
            lblDownloadingSizeInMb.Visible = false;
            lblTotalSizeInMb.Visible = false;
            lblTotalSizeInMb.Text = string.Empty;
            lblDownloadingSizeInMb.Text = string.Empty;
            lblDownloadStatus.Text = progStatus;
        }

        /// <summary>
        /// Called when a component starts downloading. It records that component's tree node, posts
        /// the status text and marks the node Downloading.
        /// </summary>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            TreeNode[] tvNodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
            ErrorBase.Require(1 == tvNodes.Length,
                "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
            CurrentTvNode = tvNodes[0];
            XmlTreeModelNodeStatusTypes tvNodeStatus = XmlTreeModelNodeStatusTypes.Downloading;
            // Sets the current thread's UI culture to the main thread's, so the resource string
            // and its formatting match the UI language.
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            string strMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Downloading, compXmlNode.Name);
            progressMessage = strMessage;
            this.Invoke(new Action<string>(UpdateProgressStatus), new object[] { strMessage });
            UpdateTreeViewNodeStatus(tvNodeStatus);
        }

        /// <summary>
        /// Applies the status to CurrentTvNode on the tree view's thread through the two-argument
        /// overload, so it depends on OnTreeViewUpdateRequested having set that node first.
        /// </summary>
        private void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            xmlTvDownload.Invoke((UpdateTreeViewNodeStatusCallBack)UpdateTreeViewNodeStatus, new object[] { CurrentTvNode, currentTreeNodeStatus });
        }

        public void ToolTipStatus(String txtTooltip)
        {
            if (CurrentTvNode != null)
            {
                CurrentTvNode.ToolTipText = txtTooltip;
            }
        }

        /// <summary>
        /// Checks in order: an error message wins, then cancellation, which shows the abort dialog
        /// only if no forced restart is needed, then a non-empty result shows success. With none of
        /// these, no message appears, but the bar is still reset.
        /// </summary>
        private void OnStopProgressReported(String errorMsg, bool isCancelled, string result)
        {
            try
            {
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isCancelled)
                {
                    if (!model.IsSetupReqForceRestart)
                    {
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AB_Download_Aborted_Message), this);
                    }
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    MessageBox.Show(Resources.DownloadSuccessfull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                StopReportingProgress();
            }
        }
        #endregion Model Methods

        
        #region OnProgressUpdate Methods

        /// <summary>
        /// Parses a byte count, with unparseable text giving 0. Example: "2621440" gives 2621440 /
        /// 1024 / 1024 = 2.5.
        /// </summary>
        private double ConvertBytesToMegaBytes(string strSize)
        {
            long sizeInBytes = 0;
            long.TryParse(strSize, out sizeInBytes);
            return sizeInBytes == 0 ? 0 : sizeInBytes / 1024f / 1024f;
        }

        /// <summary>
        /// Turns raw byte strings into the size labels and the progress bar position; any exception
        /// is swallowed so one bad report does not end the download.
        /// </summary>
        public void OnDownloadStatusUpdated(string recvdSize, string totalSize)
        {
            double downloadingSizeInMb = 0;
            double totalSizeInMb = 0;
            try
            {
                downloadingSizeInMb = ConvertBytesToMegaBytes(recvdSize);
                totalSizeInMb = ConvertBytesToMegaBytes(totalSize);
                // Rounds to two decimals, for example 3.14159 becomes 3.14.
                downloadingSizeInMb = Math.Round(downloadingSizeInMb, 2, MidpointRounding.AwayFromZero);
                totalSizeInMb = Math.Round(totalSizeInMb, 2, MidpointRounding.AwayFromZero);
                this.Invoke(new Action<double, double>(GetValue), new object[] { downloadingSizeInMb, totalSizeInMb });
                // Resets Maximum only when the total differs from the current maximum. Example:
                // pbMaxValue 0 and total "5000000" gives Maximum 5000000, and repeated reports of
                // "5000000" skip this. A total that does not parse makes the maximum
                // Int32.MaxValue, which this condition then never changes.
                if (!(pbMaxValue.ToString().Equals(totalSize)) && !(pbMaxValue.Equals(Int32.MaxValue)))
                {
                    int.TryParse(totalSize, out pbMaxValue);
                    pbMaxValue = (!pbMaxValue.Equals(0)) ? pbMaxValue : Int32.MaxValue;
                    pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Maximum = pbMaxValue));
                }
                // The received byte count is used directly as the bar value, on the same scale as
                // Maximum.
                int.TryParse(recvdSize, out pbValue);
                pbValue = !pbValue.Equals(0) ? pbValue : Int32.MaxValue;
                pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = pbValue));
            }
            catch
            { }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke in OnDownloadStatusUpdated, despite its name it
        /// returns nothing.
        /// </summary>
        private void GetValue(double downloadingSizeInMb, double totalSizeInMb)
        {
            lblDownloadStatus.Text = String.Format("{0} :", progressMessage);
            // The cast truncates, so sizes are shown only from 1 MB up; for example 0.75 MB leaves
            // the labels as UpdateProgressStatus left them.
            if ((int)downloadingSizeInMb > 0)
            {
                lblDownloadingSizeInMb.Text = String.Format("{0}", downloadingSizeInMb);
                lblTotalSizeInMb.Text = Resources.DownloadsPageView_OnDownloadStatusUpdated_Megabytes_of__0__Megabytes_of + String.Format("{0}", totalSizeInMb) + Resources.DownloadsPageView_OnDownloadStatusUpdated___Megabytes;
                lblTotalSizeInMb.Visible = true;
                lblDownloadingSizeInMb.Visible = true;
            }
            else
            {
                lblTotalSizeInMb.Text = String.Empty;
            }
        }
        #endregion OnProgressUpdate Methods
        #region IWizardPageView Members
        /// <summary>
        /// Gives the wizard the page model behind this view.
        /// </summary>
        public AbstractPageModel Model
        {
            get { return model; }
        }

        public void LoadUIData()
        {
            LoadXmlTreeViewControl();
            model.SetPageFooterBehavior();

            // Starts the model only when the tree holds at least one node; an empty or missing
            // tree goes straight to the stopped state.
            if (null != xmlTvDownload.Model && null != xmlTvDownload.Model.XmlModelNodes && 0 < xmlTvDownload.Model.XmlModelNodes.Count)
            {
                StartReportingProgress();
            }
            else
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Saves the tree model as raw XML and copies its XML text and output file path into the
        /// page model; without a tree model nothing is saved.
        /// </summary>
        public void SaveUIData()
        {
            if (null != xmlTvDownload.Model)
            {
                xmlTvDownload.Model.SaveAsXmlRawData(InstallationMode.IsSaveAsAll);
                model.OutputXmlData = xmlTvDownload.Model.OptionSetXmlInfo.Tag.ToString();
                model.OutputXmlFullFilePath = xmlTvDownload.Model.OutputXmlFileFullPath;
            }
        }

        #endregion IWizardPageView Members

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable Members

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadsPageView));
            this.topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.progressLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pbDownloadApp = new System.Windows.Forms.ProgressBar();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDownloadStatus = new System.Windows.Forms.Label();
            this.lblDownloadingSizeInMb = new System.Windows.Forms.Label();
            this.lblTotalSizeInMb = new System.Windows.Forms.Label();
            this.xmlTvDownload = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.topLayoutPanel.SuspendLayout();
            this.progressLayoutPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // topLayoutPanel
            // 
            this.topLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.topLayoutPanel, "topLayoutPanel");
            this.topLayoutPanel.Controls.Add(this.progressLayoutPanel, 0, 0);
            this.topLayoutPanel.Controls.Add(this.xmlTvDownload, 0, 1);
            this.topLayoutPanel.Name = "topLayoutPanel";
            // 
            // progressLayoutPanel
            // 
            resources.ApplyResources(this.progressLayoutPanel, "progressLayoutPanel");

            this.progressLayoutPanel.Controls.Add(this.pbDownloadApp, 0, 1);
            this.progressLayoutPanel.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.progressLayoutPanel.Name = "progressLayoutPanel";
            // 
            // pbDownloadApp
            // 
            resources.ApplyResources(this.pbDownloadApp, "pbDownloadApp");

            this.pbDownloadApp.Maximum = 1000;
            this.pbDownloadApp.Name = "pbDownloadApp";
            this.pbDownloadApp.Step = 0;
            this.pbDownloadApp.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblDownloadStatus);
            this.flowLayoutPanel1.Controls.Add(this.lblDownloadingSizeInMb);
            this.flowLayoutPanel1.Controls.Add(this.lblTotalSizeInMb);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblDownloadStatus
            // 
            resources.ApplyResources(this.lblDownloadStatus, "lblDownloadStatus");
            this.lblDownloadStatus.Name = "lblDownloadStatus";
            // 
            // lblDownloadingSizeInMb
            // 
            resources.ApplyResources(this.lblDownloadingSizeInMb, "lblDownloadingSizeInMb");
            this.lblDownloadingSizeInMb.Name = "lblDownloadingSizeInMb";
            // 
            // lblTotalSizeInMb
            // 
            resources.ApplyResources(this.lblTotalSizeInMb, "lblTotalSizeInMb");
            this.lblTotalSizeInMb.Name = "lblTotalSizeInMb";
            // 
            // xmlTvDownload
            // 
            resources.ApplyResources(this.xmlTvDownload, "xmlTvDownload");

            this.xmlTvDownload.IsDisplayCheckBox = false;
            this.xmlTvDownload.IsNodeExpandedOrCollapsed = false;
           this.xmlTvDownload.Name = "xmlTvDownload";
            // 
            // DownloadsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topLayoutPanel);
            this.Name = "DownloadsPageView";
            this.Load += new System.EventHandler(this.DownloadsPageView_Load);
            this.topLayoutPanel.ResumeLayout(false);
            this.progressLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel topLayoutPanel;
        private DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView xmlTvDownload;
        private System.Windows.Forms.TableLayoutPanel progressLayoutPanel;
        private System.Windows.Forms.ProgressBar pbDownloadApp;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblDownloadStatus;
        private System.Windows.Forms.Label lblDownloadingSizeInMb;
        private System.Windows.Forms.Label lblTotalSizeInMb;

        #endregion

        /// <summary>
        /// Gives the two-argument UpdateTreeViewNodeStatus a delegate type, which Control.Invoke
        /// needs instead of a bare method group.
        /// </summary>
        private delegate void UpdateTreeViewNodeStatusCallBack(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus);
    }
}
