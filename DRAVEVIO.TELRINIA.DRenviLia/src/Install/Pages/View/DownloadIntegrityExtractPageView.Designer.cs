namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View {
    partial class DownloadIntegrityExtractPageView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadIntegrityExtractPageView));
            this.topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.xmlTvDownload = new DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView.XmlWinTreeView();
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
            this.xmlTvDownload.Name = "xmlTvDownload";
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

        private System.Windows.Forms.TableLayoutPanel topLayoutPanel;
        private DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView.XmlWinTreeView xmlTvDownload;
        private System.Windows.Forms.TableLayoutPanel progressLayoutPanel;
        private System.Windows.Forms.ProgressBar pbDownloadApp;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblDownloadStatus;
        private System.Windows.Forms.Label lblDownloadingSizeInMb;
        private System.Windows.Forms.Label lblTotalSizeInMb;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
