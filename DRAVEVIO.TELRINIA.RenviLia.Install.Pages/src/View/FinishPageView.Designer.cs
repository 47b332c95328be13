namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    partial class FinishPageView
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishPageView));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.xmlTvFinish = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.tblFinshPageData = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.checkBoxsenLogs = new System.Windows.Forms.CheckBox();
            this.chkLaunchApp = new System.Windows.Forms.CheckBox();
            this.pbPictureBox = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblInstallFinish = new System.Windows.Forms.Label();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnLinksAndInfo = new System.Windows.Forms.Button();
            this.pbUpdateToolsInfo = new System.Windows.Forms.PictureBox();
            this.lblUpdateToolsInfo = new System.Windows.Forms.Label();
            this.tblFinishPageMain = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tblFinshPageData.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUpdateToolsInfo)).BeginInit();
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
            this.splitContainerMain.Panel1.Controls.Add(this.xmlTvFinish);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.tblFinshPageData);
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
            // tblFinshPageData
            // 
            resources.ApplyResources(this.tblFinshPageData, "tblFinshPageData");
            this.tblFinshPageData.Controls.Add(this.tableLayoutPanel1, 1, 11);
            this.tblFinshPageData.Controls.Add(this.chkLaunchApp, 1, 3);
            this.tblFinshPageData.Controls.Add(this.pbPictureBox, 0, 0);
            this.tblFinshPageData.Controls.Add(this.lblStatus, 1, 0);
            this.tblFinshPageData.Controls.Add(this.lblInstallFinish, 0, 1);
            this.tblFinshPageData.Controls.Add(this.btnShowLog, 1, 7);
            this.tblFinshPageData.Controls.Add(this.btnLinksAndInfo, 1, 8);
            this.tblFinshPageData.Controls.Add(this.pbUpdateToolsInfo, 0, 3);
            this.tblFinshPageData.Controls.Add(this.lblUpdateToolsInfo, 1, 3);
            this.tblFinshPageData.Name = "tblFinshPageData";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnSaveLog, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxsenLogs, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnSaveLog, "btnSaveLog");
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.UseVisualStyleBackColor = false;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // checkBoxsenLogs
            // 
            resources.ApplyResources(this.checkBoxsenLogs, "checkBoxsenLogs");
            this.checkBoxsenLogs.Name = "checkBoxsenLogs";
            this.tableLayoutPanel1.SetRowSpan(this.checkBoxsenLogs, 2);
            this.checkBoxsenLogs.UseVisualStyleBackColor = true;
            // 
            // chkLaunchApp
            // 
            resources.ApplyResources(this.chkLaunchApp, "chkLaunchApp");
            this.chkLaunchApp.Name = "chkLaunchApp";
            this.chkLaunchApp.UseVisualStyleBackColor = true;
            this.chkLaunchApp.CheckedChanged += new System.EventHandler(this.chkLaunchApp_CheckedChanged);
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
            this.tblFinshPageData.SetRowSpan(this.lblInstallFinish, 2);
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
            // btnLinksAndInfo
            // 
            this.btnLinksAndInfo.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new System.EventHandler(this.btnLinksAndInfo_Click);
            // 
            // pbUpdateToolsInfo
            // 
            resources.ApplyResources(this.pbUpdateToolsInfo, "pbUpdateToolsInfo");
            this.pbUpdateToolsInfo.Name = "pbUpdateToolsInfo";
            this.pbUpdateToolsInfo.TabStop = false;
            // 
            // lblUpdateToolsInfo
            // 
            resources.ApplyResources(this.lblUpdateToolsInfo, "lblUpdateToolsInfo");
            this.lblUpdateToolsInfo.Name = "lblUpdateToolsInfo";
            this.lblUpdateToolsInfo.AutoSize = true;
            // 
            // tblFinishPageMain
            // 
            resources.ApplyResources(this.tblFinishPageMain, "tblFinishPageMain");
            this.tblFinishPageMain.Controls.Add(this.splitContainerMain, 0, 0);
            this.tblFinishPageMain.Name = "tblFinishPageMain";
            // 
            // FinishPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblFinishPageMain);
            this.Name = "FinishPageView";
            this.Load += new System.EventHandler(this.FinishPageView_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tblFinshPageData.ResumeLayout(false);
            this.tblFinshPageData.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbUpdateToolsInfo)).EndInit();
            this.tblFinishPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView xmlTvFinish;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.TableLayoutPanel tblFinishPageMain;
        private System.Windows.Forms.PictureBox pbPictureBox;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnLinksAndInfo;
        private System.Windows.Forms.CheckBox chkLaunchApp;
        private System.Windows.Forms.Label lblInstallFinish;
        private System.Windows.Forms.TableLayoutPanel tblFinshPageData;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.Button btnSaveLog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxsenLogs;
        private System.Windows.Forms.Label lblUpdateToolsInfo;
        private System.Windows.Forms.PictureBox pbUpdateToolsInfo;
    }
}
