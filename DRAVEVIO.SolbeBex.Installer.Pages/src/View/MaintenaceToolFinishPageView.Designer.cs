namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    partial class MaintenaceToolFinishPageView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenaceToolFinishPageView));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblUnistallStatus = new System.Windows.Forms.Label();
            this.lblInstallStatus = new System.Windows.Forms.Label();
            this.tblFinshPageData = new System.Windows.Forms.TableLayoutPanel();
            this.btnCopyForOfflineInstallation = new System.Windows.Forms.Button();
            this.chkLaunchApp = new System.Windows.Forms.CheckBox();
            this.btnLinksAndInfo = new System.Windows.Forms.Button();
            this.pbPictureBox = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblInstallFinish = new System.Windows.Forms.Label();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxsenLogs = new System.Windows.Forms.CheckBox();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.chkReturnToHome = new System.Windows.Forms.CheckBox();
            this.tblFinishPageMain = new System.Windows.Forms.TableLayoutPanel();
            this.xmlTvUninstallFinish = new DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView();
            this.xmlTvFinish = new DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tblFinshPageData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tblFinishPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.tableLayoutPanel2);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.tblFinshPageData);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblUnistallStatus, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.xmlTvUninstallFinish, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblInstallStatus, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.xmlTvFinish, 0, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblUnistallStatus
            // 
            resources.ApplyResources(this.lblUnistallStatus, "lblUnistallStatus");
            this.lblUnistallStatus.Name = "lblUnistallStatus";
            // 
            // lblInstallStatus
            // 
            resources.ApplyResources(this.lblInstallStatus, "lblInstallStatus");
            this.lblInstallStatus.Name = "lblInstallStatus";
            // 
            // tblFinshPageData
            // 
            resources.ApplyResources(this.tblFinshPageData, "tblFinshPageData");
            this.tblFinshPageData.Controls.Add(this.btnCopyForOfflineInstallation, 1, 5);
            this.tblFinshPageData.Controls.Add(this.chkLaunchApp, 1, 2);
            this.tblFinshPageData.Controls.Add(this.btnLinksAndInfo, 1, 4);
            this.tblFinshPageData.Controls.Add(this.pbPictureBox, 0, 0);
            this.tblFinshPageData.Controls.Add(this.lblStatus, 1, 0);
            this.tblFinshPageData.Controls.Add(this.lblInstallFinish, 0, 1);
            this.tblFinshPageData.Controls.Add(this.btnShowLog, 1, 3);
            this.tblFinshPageData.Controls.Add(this.tableLayoutPanel1, 1, 6);
            this.tblFinshPageData.Controls.Add(this.chkReturnToHome, 1, 7);
            this.tblFinshPageData.Name = "tblFinshPageData";
            // 
            // btnCopyForOfflineInstallation
            // 
            this.btnCopyForOfflineInstallation.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnCopyForOfflineInstallation, "btnCopyForOfflineInstallation");
            this.btnCopyForOfflineInstallation.Name = "btnCopyForOfflineInstallation";
            this.btnCopyForOfflineInstallation.UseVisualStyleBackColor = false;
            this.btnCopyForOfflineInstallation.Click += new System.EventHandler(this.btnCopyForOfflineInstallation_Click);
            // 
            // chkLaunchApp
            // 
            resources.ApplyResources(this.chkLaunchApp, "chkLaunchApp");
            this.chkLaunchApp.Name = "chkLaunchApp";
            this.chkLaunchApp.UseVisualStyleBackColor = true;
            this.chkLaunchApp.CheckedChanged += new System.EventHandler(this.chkLaunchApp_CheckedChanged);
            // 
            // btnLinksAndInfo
            // 
            this.btnLinksAndInfo.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new System.EventHandler(this.btnLinksAndInfo_Click);
            // 
            // pbPictureBox
            // 
            resources.ApplyResources(this.pbPictureBox, "pbPictureBox");
            this.pbPictureBox.Name = "pbPictureBox";
            this.pbPictureBox.TabStop = false;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblInstallFinish
            // 
            resources.ApplyResources(this.lblInstallFinish, "lblInstallFinish");
            this.tblFinshPageData.SetColumnSpan(this.lblInstallFinish, 2);
            this.lblInstallFinish.Name = "lblInstallFinish";
            // 
            // btnShowLog
            // 
            this.btnShowLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnShowLog, "btnShowLog");
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.UseVisualStyleBackColor = false;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.checkBoxsenLogs, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnSaveLog, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // checkBoxsenLogs
            // 
            resources.ApplyResources(this.checkBoxsenLogs, "checkBoxsenLogs");
            this.checkBoxsenLogs.Name = "checkBoxsenLogs";
            this.checkBoxsenLogs.UseVisualStyleBackColor = true;
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.UseVisualStyleBackColor = false;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // chkReturnToHome
            // 
            resources.ApplyResources(this.chkReturnToHome, "chkReturnToHome");
            this.chkReturnToHome.Checked = true;
            this.chkReturnToHome.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReturnToHome.Name = "chkReturnToHome";
            this.chkReturnToHome.UseVisualStyleBackColor = true;
            this.chkReturnToHome.CheckedChanged += new System.EventHandler(this.chkReturnToHome_CheckedChanged);
            // 
            // tblFinishPageMain
            // 
            resources.ApplyResources(this.tblFinishPageMain, "tblFinishPageMain");
            this.tblFinishPageMain.Controls.Add(this.splitContainerMain, 0, 0);
            this.tblFinishPageMain.Name = "tblFinishPageMain";
            // 
            // xmlTvUninstallFinish
            // 
            resources.ApplyResources(this.xmlTvUninstallFinish, "xmlTvUninstallFinish");
            this.xmlTvUninstallFinish.IsDisplayCheckBox = false;
            this.xmlTvUninstallFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvUninstallFinish.Name = "xmlTvUninstallFinish";
            this.xmlTvUninstallFinish.ShowNodeToolTips = true;
            // 
            // xmlTvFinish
            // 
            resources.ApplyResources(this.xmlTvFinish, "xmlTvFinish");
            this.xmlTvFinish.IsDisplayCheckBox = false;
            this.xmlTvFinish.IsNodeExpandedOrCollapsed = false;
            this.xmlTvFinish.Name = "xmlTvFinish";
            this.xmlTvFinish.ShowNodeToolTips = true;
            this.xmlTvFinish.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.xmlTvFinish_AfterSelect);
            // 
            // MaintenaceToolFinishPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblFinishPageMain);
            this.Name = "MaintenaceToolFinishPageView";
            this.Load += new System.EventHandler(this.FinishPageView1_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tblFinshPageData.ResumeLayout(false);
            this.tblFinshPageData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tblFinishPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView xmlTvFinish;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.TableLayoutPanel tblFinishPageMain;
        private System.Windows.Forms.PictureBox pbPictureBox;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnLinksAndInfo;
        private System.Windows.Forms.CheckBox chkLaunchApp;
        private System.Windows.Forms.Label lblInstallFinish;
        private System.Windows.Forms.TableLayoutPanel tblFinshPageData;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.Button btnCopyForOfflineInstallation;
        private System.Windows.Forms.Button btnSaveLog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxsenLogs;
        private System.Windows.Forms.CheckBox chkReturnToHome;
        private DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView xmlTvUninstallFinish;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblUnistallStatus;
        private System.Windows.Forms.Label lblInstallStatus;
    }
}
