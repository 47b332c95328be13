namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    partial class StartPageNewView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPageNewView));
            this.tblPanelBaseControl = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tsToolBasicInfo = new System.Windows.Forms.ToolStrip();
            this.tsLblReleaseLabel = new System.Windows.Forms.ToolStripLabel();
            this.tsVersionSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsLblVersion = new System.Windows.Forms.ToolStripLabel();
            this.tsLblVersionTxt = new System.Windows.Forms.ToolStripLabel();
            this.tsVerProfileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsplblInstalledCbpVersion = new System.Windows.Forms.ToolStripLabel();
            this.tsplblnstalledCbpVerTxt = new System.Windows.Forms.ToolStripLabel();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.tblPnlBaseCtrlFooter = new System.Windows.Forms.TableLayoutPanel();
            this.pbBaseCtrlFooter = new System.Windows.Forms.PictureBox();
            this.pbBaseCtrlImage = new System.Windows.Forms.PictureBox();
            this.lblToolName = new System.Windows.Forms.Label();
            this.tblButtonsControl = new System.Windows.Forms.TableLayoutPanel();
            this.tblInstallAutomationBuilderBtnControl = new System.Windows.Forms.TableLayoutPanel();
            this.btnInstallOnlineOffline = new System.Windows.Forms.Button();
            this.tblLinkAndInfoBtnControl = new System.Windows.Forms.TableLayoutPanel();
            this.AdvanceOpnUsrCtrl = new System.Windows.Forms.Integration.ElementHost();
            this.btnLinksAndInfo = new System.Windows.Forms.Button();
            this.tblPanelBaseControl.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tsToolBasicInfo.SuspendLayout();
            this.tblPnlBaseCtrlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBaseCtrlFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBaseCtrlImage)).BeginInit();
            this.SuspendLayout();
            // 
            // tblPanelBaseControl
            // 
            this.tblPanelBaseControl.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tblPanelBaseControl, "tblPanelBaseControl");
            this.tblPanelBaseControl.Controls.Add(this.tableLayoutPanel1, 1, 3);
            this.tblPanelBaseControl.Controls.Add(this.tblPnlBaseCtrlFooter, 1, 5);
            this.tblPanelBaseControl.Controls.Add(this.pbBaseCtrlImage, 1, 1);
            this.tblPanelBaseControl.Controls.Add(this.lblToolName, 1, 2);
            this.tblPanelBaseControl.Name = "tblPanelBaseControl";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tsToolBasicInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkLabelHelp, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tsToolBasicInfo
            // 
            this.tsToolBasicInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tsToolBasicInfo.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tsToolBasicInfo, "tsToolBasicInfo");
            this.tsToolBasicInfo.GripMargin = new System.Windows.Forms.Padding(1, 2, 2, 2);
            this.tsToolBasicInfo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsToolBasicInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLblReleaseLabel,
            this.tsVersionSeparator,
            this.tsLblVersion,
            this.tsLblVersionTxt,
            this.tsVerProfileSeparator,
            this.tsplblInstalledCbpVersion,
            this.tsplblnstalledCbpVerTxt});
            this.tsToolBasicInfo.Name = "tsToolBasicInfo";
            this.tsToolBasicInfo.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tsLblReleaseLabel
            // 
            this.tsLblReleaseLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsLblReleaseLabel, "tsLblReleaseLabel");
            this.tsLblReleaseLabel.Name = "tsLblReleaseLabel";
            // 
            // tsVersionSeparator
            // 
            this.tsVersionSeparator.Name = "tsVersionSeparator";
            resources.ApplyResources(this.tsVersionSeparator, "tsVersionSeparator");
            // 
            // tsLblVersion
            // 
            resources.ApplyResources(this.tsLblVersion, "tsLblVersion");
            this.tsLblVersion.Name = "tsLblVersion";
            // 
            // tsLblVersionTxt
            // 
            resources.ApplyResources(this.tsLblVersionTxt, "tsLblVersionTxt");
            this.tsLblVersionTxt.Name = "tsLblVersionTxt";
            // 
            // tsVerProfileSeparator
            // 
            this.tsVerProfileSeparator.Name = "tsVerProfileSeparator";
            resources.ApplyResources(this.tsVerProfileSeparator, "tsVerProfileSeparator");
            // 
            // tsplblInstalledCbpVersion
            // 
            resources.ApplyResources(this.tsplblInstalledCbpVersion, "tsplblInstalledCbpVersion");
            this.tsplblInstalledCbpVersion.Name = "tsplblInstalledCbpVersion";
            // 
            // tsplblnstalledCbpVerTxt
            // 
            resources.ApplyResources(this.tsplblnstalledCbpVerTxt, "tsplblnstalledCbpVerTxt");
            this.tsplblnstalledCbpVerTxt.Name = "tsplblnstalledCbpVerTxt";
            // 
            // linkLabelHelp
            // 
            resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked);
            // 
            // tblPnlBaseCtrlFooter
            // 
            this.tblPnlBaseCtrlFooter.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tblPnlBaseCtrlFooter, "tblPnlBaseCtrlFooter");
            this.tblPnlBaseCtrlFooter.Controls.Add(this.pbBaseCtrlFooter, 1, 1);
            this.tblPnlBaseCtrlFooter.Name = "tblPnlBaseCtrlFooter";
            // 
            // pbBaseCtrlFooter
            // 
            this.pbBaseCtrlFooter.Image = global::DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.DRAVEVIO_Logo_Screen_RGB_29px__1x;
            resources.ApplyResources(this.pbBaseCtrlFooter, "pbBaseCtrlFooter");
            this.pbBaseCtrlFooter.Name = "pbBaseCtrlFooter";
            this.pbBaseCtrlFooter.TabStop = false;
            // 
            // pbBaseCtrlImage
            // 
            resources.ApplyResources(this.pbBaseCtrlImage, "pbBaseCtrlImage");
            this.pbBaseCtrlImage.Name = "pbBaseCtrlImage";
            this.pbBaseCtrlImage.TabStop = false;
            // 
            // lblToolName
            // 
            resources.ApplyResources(this.lblToolName, "lblToolName");
            this.lblToolName.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblToolName.Name = "lblToolName";
            // 
            // tblButtonsControl
            // 
            resources.ApplyResources(this.tblButtonsControl, "tblButtonsControl");
            this.tblButtonsControl.Name = "tblButtonsControl";
            // 
            // tblInstallAutomationBuilderBtnControl
            // 
            resources.ApplyResources(this.tblInstallAutomationBuilderBtnControl, "tblInstallAutomationBuilderBtnControl");
            this.tblInstallAutomationBuilderBtnControl.Name = "tblInstallAutomationBuilderBtnControl";
            // 
            // btnInstallOnlineOffline
            // 
            resources.ApplyResources(this.btnInstallOnlineOffline, "btnInstallOnlineOffline");
            this.btnInstallOnlineOffline.BackColor = System.Drawing.Color.FromArgb(212, 208, 200);
            this.btnInstallOnlineOffline.Name = "btnInstallOnlineOffline";
            this.btnInstallOnlineOffline.UseVisualStyleBackColor = false;
            this.btnInstallOnlineOffline.Click += new System.EventHandler(this.btnInstallOnlineOffline_Click);
            // 
            // tblLinkAndInfoBtnControl
            // 
            resources.ApplyResources(this.tblLinkAndInfoBtnControl, "tblLinkAndInfoBtnControl");
            this.tblLinkAndInfoBtnControl.Name = "tblLinkAndInfoBtnControl";
            // 
            // AdvanceOpnUsrCtrl
            // 
            resources.ApplyResources(this.AdvanceOpnUsrCtrl, "AdvanceOpnUsrCtrl");
            this.AdvanceOpnUsrCtrl.Name = "AdvanceOpnUsrCtrl";
            this.AdvanceOpnUsrCtrl.Child = null;
            // 
            // btnLinksAndInfo
            // 
            resources.ApplyResources(this.btnLinksAndInfo, "btnLinksAndInfo");
            this.btnLinksAndInfo.BackColor = System.Drawing.Color.FromArgb(212, 208, 200);
            this.btnLinksAndInfo.FlatAppearance.BorderSize = 0;
            this.btnLinksAndInfo.Name = "btnLinksAndInfo";
            this.btnLinksAndInfo.UseVisualStyleBackColor = false;
            this.btnLinksAndInfo.Click += new System.EventHandler(this.btnLinksAndInfo_Click);
            // 
            // StartPageNewView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblPanelBaseControl);
            this.Name = "StartPageNewView";
            this.Load += new System.EventHandler(this.StartPageView_Load);
            this.tblPanelBaseControl.ResumeLayout(false);
            this.tblPanelBaseControl.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tsToolBasicInfo.ResumeLayout(false);
            this.tsToolBasicInfo.PerformLayout();
            this.tblPnlBaseCtrlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbBaseCtrlFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBaseCtrlImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblPanelBaseControl;
        private System.Windows.Forms.PictureBox pbBaseCtrlFooter;
        private System.Windows.Forms.ToolStrip tsToolBasicInfo;
        private System.Windows.Forms.ToolStripLabel tsLblReleaseLabel;
        private System.Windows.Forms.ToolStripSeparator tsVersionSeparator;
        private System.Windows.Forms.ToolStripLabel tsLblVersion;
        private System.Windows.Forms.ToolStripLabel tsLblVersionTxt;
        private System.Windows.Forms.ToolStripSeparator tsVerProfileSeparator;
        private System.Windows.Forms.ToolStripLabel tsplblInstalledCbpVersion;
        private System.Windows.Forms.ToolStripLabel tsplblnstalledCbpVerTxt;
        private System.Windows.Forms.PictureBox pbBaseCtrlImage;
        private System.Windows.Forms.Label lblToolName;
        private System.Windows.Forms.TableLayoutPanel tblButtonsControl;
        private System.Windows.Forms.Integration.ElementHost AdvanceOpnUsrCtrl;
        private System.Windows.Forms.TableLayoutPanel tblPnlBaseCtrlFooter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
        private System.Windows.Forms.TableLayoutPanel tblInstallAutomationBuilderBtnControl;
        private System.Windows.Forms.Button btnInstallOnlineOffline;
        private System.Windows.Forms.TableLayoutPanel tblLinkAndInfoBtnControl;
        private System.Windows.Forms.Button btnLinksAndInfo;
    }
}
