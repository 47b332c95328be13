using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public class DownloadIntegrityExtractPageView : UserControl, IWizardPageView
    {
        #region Properties
        /// <summary>
        /// Gets or sets a Xml tree model node list
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }
        #endregion

        #region Members

        private DownloadIntegrityExtractModel   _model  = null;
        private DownloadIntegrityExtractController _controller = null;
        private TreeNode[] CurrentTvNodes = null;
        private TreeNode CurrentTvNodeExtracting = null;
        private string progressMessage = string.Empty;
        private int pbMaxValue = 0;
        private int pbValue = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadIntegrityExtractPageView" /> class.
        /// </summary>
        /// <param name="pageData">The page data.</param>
        public DownloadIntegrityExtractPageView( DownloadIntegrityExtractModel pageData )
        {
            _model = pageData;
            _controller = _model.Controller;
            _controller.View = this;
            _controller.OnSetupProgressPaused += model_OnSetupProgressPaused;
            _controller.UpdateTvNodeStatus = UpdateTreeViewNodeStatus;
            _controller.UpdateTreeViewNodeStatusByNode = UpdateTreeViewNodeStatus;
            _controller.UpdateTvTooltip = ToolTipStatus;
            _controller.OnTreeViewUpdateRequested = OnTreeViewUpdateRequested;
            _controller.OnStopProgressReported = OnStopProgressReported;
            _controller.RequestCancelDueToIntegrityExtractionAborted = OnRequestCancelDueToIntegrityExtractionAborted;
            _controller.OnDownloadFileStatus = OnDownloadStatusUpdated;
            _controller.UpdateProgressBarByStyle = UpdateProgressBarStyle;
            _controller.OnProxyLoginViewRequested= ProxyLoginViewRequested;

            InitializeComponent();
        }
        #endregion

        #region Methods
        private void LoadXmlTreeViewControl()
        {
            if (_model.XmlTvModel == null )
            {
                _model.XmlTvModel = new XmlTreeModel();
            }
            OptionsPageModel optionsPageModel = _model.FindPreviousPageModel( typeof( OptionsPageModel ) ) as OptionsPageModel;
            if (optionsPageModel != null)
            {
                _model.XmlTvModel = new XmlTreeModel();
                _model.XmlTvModel.LoadFromXmlData(optionsPageModel.InstallXmlTvModel.XmlData, InstallationMode.Install);
            }
            else if (_model.WzdWorkflowType == WizardWorkflowTypes.CheckForUpdates ||
                     _model.WzdWorkflowType == WizardWorkflowTypes.ChkForABUpdates)
            {
                _model.XmlTvModel = new XmlTreeModel();
                _model.XmlTvModel.LoadFromXmlData(AutomationBuilderUpdatesController.Instance.UpdatesXmlTreeModel.XmlData, InstallationMode.Install);
            }
            else
            {
                Log.Detailed.Require(false, Resources.Error_Msg_InvalidOptionPage);
            }
            bool isUpdateOrRepairMode = _model.WzdWorkflowType == WizardWorkflowTypes.Update ||
                                        _model.WzdWorkflowType == WizardWorkflowTypes.Repair;
            _model.XmlTvModel = XmlTreeModel.AddOrRemoveVersionToName(_model.XmlTvModel, isUpdateOrRepairMode);
            PagesUtility.SetAllOptionsList( _model.XmlTvModel );

            if ((_model.WzdWorkflowType == WizardWorkflowTypes.Update) 
                || (_model.WzdWorkflowType == WizardWorkflowTypes.Repair)
                || (_model.WzdWorkflowType == WizardWorkflowTypes.RepairWithoutUpdate))
            {
                PagesUtility.SetAllNodeStatus(_model.XmlTvModel, XmlTreeModelNodeStatusTypes.None);
            }
            xmlTvDownload.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.OptionsAndOptionComponents);
        }

       
        private void StartReportingProgress()
        {
            IList<IXmlTreeModelNode> xmlModelNodeList = xmlTvDownload.Model.GetAllOptionsComponents(false);
            _model.CompXmlModelNodeList = xmlModelNodeList;
            _model.PrepareModelDataInSilentMode();
        }

        private void StopReportingProgress()
        {
            _controller.CancelExtractionIntegrityTask();
            if (!_model.IsDownloadStopped())
            {
                _controller.SetupProgressCompleted();
            }
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Style = ProgressBarStyle.Blocks));
            pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = 0));
        }
        private void model_OnSetupProgressPaused( object sender, EventArgs e )
        {
            Log.Detailed.Require( e != null );
            Log.Detailed.Require( sender != null );

            try
            {
                if (_model.IsWorkerThreadBusy())
                {
                    UpdateTreeViewNodeAbortedStatus();
                    _model.IsSetupProcessAborted = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException( "Failed to pause background worker thread process!", ex );
            }
            finally
            {
                StopReportingProgress();
            }
        }

        private void OnRequestCancelDueToIntegrityExtractionAborted()
        {
            try
            {
                _controller.SetAllNodeStatusToAborted(_model.XmlTvModel);
                _model.IsInstallationPageSkipped = true;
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
        /// Update tree view node status to "DownloadAborted" once User decide to not to continue download when 
        /// setup has already started
        /// </summary>
        private void UpdateTreeViewNodeAbortedStatus()
        {
            IList<IXmlTreeModelNode> xmlModelNodeList = xmlTvDownload.Model.GetAllOptionsComponents(false);
            foreach (IXmlTreeModelNode compXmlNode in xmlModelNodeList)
            {
                if ((compXmlNode.Status == XmlTreeModelNodeStatusTypes.Checked || compXmlNode.Status == XmlTreeModelNodeStatusTypes.None) )
                {
                    TreeNode[] nodeList = xmlTvDownload.FindTreeViewNode(compXmlNode);
                    foreach (TreeNode item in nodeList)
                    {
                        XmlTreeModelNodeStatusTypes xmlTreeNodeStatus = XmlTreeModelNodeStatusTypes.DownloadAborted;
                        UpdateTreeViewNodeStatus(item, xmlTreeNodeStatus);
                    }
                    IInstallerComponent component = _controller.GetComponentDescription(compXmlNode);
                    PagesUtility.UpdateComponentStatus(component, "DA");
                }            
            }
        }

        public void PrepareOfflineData()
        {
            _controller.IsOfflineDataRequested = true;
            _controller.UnRegisterEvents();
            DownLoadPackages();
        }

        private void DownloadsPageView_Load( object sender, EventArgs e )
        {
            Log.Detailed.Require( e != null );
            Log.Detailed.Require( sender != null );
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

        #endregion

        #region Delegates

        private delegate void UpdateTreeViewNodeStatusCallBack( TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus );


        #endregion

        #region Updates

        private void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            
            if (tvNode != null)
                xmlTvDownload.UpdateTreeViewNodeStatus(tvNode, xmlTreeNodeStatus);
        }

         /// <summary>
        /// Updates the progress status.
        /// </summary>
        /// <param name="progStatus">The prog status.</param>
        private void UpdateProgressStatus(string progStatus)
        {
            lblDownloadingSizeInMb.Visible = false;
            lblTotalSizeInMb.Visible = false;
            lblTotalSizeInMb.Text = string.Empty;
            lblDownloadingSizeInMb.Text = string.Empty;
            lblDownloadStatus.Text = progStatus;
        }

        private void UpdateProgressBarStyle(string progStatus, bool isAllDownloadCompleted = false)
        {
            if (isAllDownloadCompleted)
            {
                pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Style = ProgressBarStyle.Marquee));
                lblDownloadStatus.Invoke(new Action(() => lblDownloadStatus.Text = progStatus));
                lblTotalSizeInMb.Invoke(new Action(() => lblTotalSizeInMb.Text = string.Empty));
                lblDownloadingSizeInMb.Invoke(new Action(() => lblDownloadingSizeInMb.Text = string.Empty));
            }
            else
            {
                lblDownloadingSizeInMb.Visible = false;
                lblTotalSizeInMb.Visible = false;
                lblTotalSizeInMb.Text = string.Empty;
                lblDownloadingSizeInMb.Text = string.Empty;
                lblDownloadStatus.Text = progStatus;
            }           
        }
        #endregion     
        #region Updates on Events
        /// <summary>
        /// Called when [on tree view update requested].
        /// </summary>
        /// <param name="compXmlNode">The comp XML node.</param>
        private void OnTreeViewUpdateRequested(IXmlTreeModelNode compXmlNode)
        {
            TreeNode[] nodes = xmlTvDownload.FindTreeViewNode(compXmlNode);
            CurrentTvNodes = nodes;
            foreach (TreeNode item in nodes)
            {
                XmlTreeModelNodeStatusTypes xmlTreeNodeStatus = XmlTreeModelNodeStatusTypes.Downloading;
                Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
                string progressMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Info_Downloading, compXmlNode.Name);
                this.progressMessage = progressMessage;
                this.Invoke(new Action<String>(UpdateProgressStatus), new object[] { progressMessage });
                UpdateTreeViewNodeStatus( xmlTreeNodeStatus);
            }
        }

        private void UpdateTreeViewNodeStatus( XmlTreeModelNodeStatusTypes currentTreeNodeStatus )
        {
            if (CurrentTvNodes != null)
            {
                foreach (TreeNode item in CurrentTvNodes)
                {
                    xmlTvDownload.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus),
                                  new object[] { item, currentTreeNodeStatus });
                }
            }
        }
        private void UpdateTreeViewNodeStatus(IXmlTreeModelNode compXmlNode,XmlTreeModelNodeStatusTypes currentTreeNodeStatus)
        {
            TreeNode[] nodeList = xmlTvDownload.FindTreeViewNode(compXmlNode);
            foreach (TreeNode tvNode in nodeList)
            {
                CurrentTvNodeExtracting = tvNode;
                xmlTvDownload.Invoke(new UpdateTreeViewNodeStatusCallBack(UpdateTreeViewNodeStatus),
                                  new object[] { CurrentTvNodeExtracting, currentTreeNodeStatus });
            }
        }

        /// <summary>
        /// Downloads the failed packages.
        /// </summary>
        public void DownloadFailedPackages()
        {
            DownLoadPackages();
        }

        /// <summary>
        /// Downloads the packages .
        /// </summary>
        private void DownLoadPackages()
        {
            if (_model != null)
            {
                _model.EnableProxySettings();
                StartReportingProgress();
            }
        }

        /// <summary>
        /// Sets the tool tip of the current tree view nodes.
        /// </summary>
        /// <param name="txtTooltip">The TXT tooltip.</param>
        public void ToolTipStatus(string txtTooltip)
        {
            if (CurrentTvNodes != null)
            {
                foreach (TreeNode tvNode in CurrentTvNodes )
                {
                    if (tvNode != null )
                    {
                        tvNode.ToolTipText = txtTooltip;
                    }
                }
            }
        }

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
                    if (_controller.IsExtractionCanceled)
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AbrtDwldAsExtractionAborted), this);
                    else if (_controller.IsIntegrityCheckCanceled)
                        Utility.ShowErrorDialog(string.Format(CultureInfo.CurrentUICulture, Resources.AbrtDwldAsIntegrityAborted), this);
                    else if(!(_model.IsSetupReqForceRestart))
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

        private double ConvertBytesToMegaBytes(string strSize)
        {
            long sizeInBytes = 0;
            long.TryParse(strSize, out sizeInBytes);
            return sizeInBytes != 0 ? ((sizeInBytes / 1024f) / 1024f) : 0;
        }

        /// <summary>
        /// Updates the download progress status.
        /// </summary>
        /// <param name="recvdSize">The received size in bytes.</param>
        /// <param name="totalSize">The total size in bytes.</param>
        public void OnDownloadStatusUpdated(string recvdSize, string totalSize)
        {
            try
            {
                double receivedSize = ConvertBytesToMegaBytes(recvdSize);
                double convertedTotalsize = ConvertBytesToMegaBytes(totalSize);
                receivedSize = Math.Round(receivedSize, 2, MidpointRounding.AwayFromZero);
                convertedTotalsize = Math.Round(convertedTotalsize, 2, MidpointRounding.AwayFromZero);

                this.Invoke(new Action<double, double>(GetValue), new object[] { receivedSize, convertedTotalsize });
                if (!pbMaxValue.ToString().Equals(totalSize) && !pbMaxValue.Equals(Int32.MaxValue))
                {
                    Int32.TryParse(totalSize, out pbMaxValue);
                    pbMaxValue = !(pbMaxValue.Equals(0)) ? pbMaxValue : Int32.MaxValue;
                    pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Maximum = pbMaxValue));
                }
                Int32.TryParse(recvdSize, out pbValue);
                pbValue = !(pbValue.Equals(0)) ? pbValue : Int32.MaxValue;
                pbDownloadApp.Invoke(new Action(() => pbDownloadApp.Value = pbValue));
            }
            catch { }
        }

        private void GetValue(double downloadingSizeInMb, double totalSizeInMb)
        {
            lblDownloadStatus.Text = string.Format("{0} :", progressMessage);
            if ((int)(downloadingSizeInMb) > 0)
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


        #region IWizardPageView Members

        /// <summary>
        /// Gets the model.
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Loads the UI data.
        /// </summary>
        public void LoadUIData()
        {
            LoadXmlTreeViewControl();
            _model.SetPageFooterBehavior();
            if ((xmlTvDownload.Model != null) && (xmlTvDownload.Model.XmlModelNodes != null)
                && (0 < xmlTvDownload.Model.XmlModelNodes.Count))
            {
                StartReportingProgress();
            }
            else
            {
                StopReportingProgress();
            }
        }

        /// <summary>
        /// Saves the UI data.
        /// </summary>
        public void SaveUIData()
        {
            // Nothing to save
        }

        /// <summary>
        /// Called when [proxy login view requested].
        /// </summary>
        /// <param name="compName">Name of the comp.</param>
        /// <param name="errorDescription">The error description.</param>
        private void ProxyLoginViewRequested(string compName, string errorDescription)
        {
            this.Invoke(new Action<string, string>(_model.ConfigureProxyToDownloadPackages), new object[] { compName, errorDescription });
            this.Invoke(new Action<string>(_model.HandleUserAuthenticationBeforeDownload), new object[] { compName });           
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel topLayoutPanel;
        private XmlWinTreeView xmlTvDownload;
        private System.Windows.Forms.TableLayoutPanel progressLayoutPanel;
        private System.Windows.Forms.ProgressBar pbDownloadApp;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblDownloadStatus;
        private System.Windows.Forms.Label lblDownloadingSizeInMb;
        private System.Windows.Forms.Label lblTotalSizeInMb;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadIntegrityExtractPageView));
            this.topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.xmlTvDownload = new XmlWinTreeView();
            this.progressLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDownloadStatus = new System.Windows.Forms.Label();
            this.lblDownloadingSizeInMb = new System.Windows.Forms.Label();
            this.lblTotalSizeInMb = new System.Windows.Forms.Label();
            this.pbDownloadApp = new System.Windows.Forms.ProgressBar();
            this.topLayoutPanel.SuspendLayout();
            this.progressLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // topLayoutPanel
            // 
            this.topLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.topLayoutPanel, "topLayoutPanel");
            this.topLayoutPanel.Controls.Add(this.xmlTvDownload, 0, 1);
            this.topLayoutPanel.Controls.Add(this.progressLayoutPanel, 0, 0);
            this.topLayoutPanel.Name = "topLayoutPanel";
            // 
            // xmlTvDownload
            // 
            resources.ApplyResources(this.xmlTvDownload, "xmlTvDownload");
            this.xmlTvDownload.IsDisplayCheckBox = false;
            this.xmlTvDownload.IsNodeExpandedOrCollapsed = false;
            ((System.Windows.Forms.Control)this.xmlTvDownload).Name = "xmlTvDownload";
            // 
            // progressLayoutPanel
            // 
            resources.ApplyResources(this.progressLayoutPanel, "progressLayoutPanel");
            this.progressLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.progressLayoutPanel.Name = "progressLayoutPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pbDownloadApp, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            // pbDownloadApp
            // 
            resources.ApplyResources(this.pbDownloadApp, "pbDownloadApp");
            this.pbDownloadApp.Maximum = 1000;
            this.pbDownloadApp.Name = "pbDownloadApp";
            this.pbDownloadApp.Step = 0;
            this.pbDownloadApp.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // DownloadIntegrityExtractPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topLayoutPanel);
            this.Name = "DownloadIntegrityExtractPageView";
            this.Load += new System.EventHandler(this.DownloadsPageView_Load);
            this.topLayoutPanel.ResumeLayout(false);
            this.progressLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
