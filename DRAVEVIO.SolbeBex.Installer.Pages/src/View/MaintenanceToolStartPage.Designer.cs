namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    partial class MaintenanceToolStartPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceToolStartPage));
            this.tblPanelBaseControl = new System.Windows.Forms.TableLayoutPanel();
            this.tblPnlBaseCtrlUserInfo = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tsToolBasicInfo = new System.Windows.Forms.ToolStrip();
            this.tsLblReleaseLabel = new System.Windows.Forms.ToolStripLabel();
            this.tsVersionSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsLblVersion = new System.Windows.Forms.ToolStripLabel();
            this.tsLblVersionTxt = new System.Windows.Forms.ToolStripLabel();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbpInstalledPackages = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lvPackageData = new System.Windows.Forms.ListView();
            this.compName = new System.Windows.Forms.ColumnHeader();
            this.compType = new System.Windows.Forms.ColumnHeader();
            this.compVersion = new System.Windows.Forms.ColumnHeader();
            this.columnInstallationDate = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.btnRepairAll = new System.Windows.Forms.Button();
            this.btnUninstallAll = new System.Windows.Forms.Button();
            this.tbpLicenses = new System.Windows.Forms.TabPage();
            this.webBrwsrLicense = new System.Windows.Forms.WebBrowser();
            this.btnInstallPackage = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.tblPanelBaseControl.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tsToolBasicInfo.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbpInstalledPackages.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tbpLicenses.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblPanelBaseControl
            // 
            resources.ApplyResources(this.tblPanelBaseControl, "tblPanelBaseControl");
            this.tblPanelBaseControl.Controls.Add(this.tblPnlBaseCtrlUserInfo, 1, 4);
            this.tblPanelBaseControl.Controls.Add(this.tableLayoutPanel3, 1, 2);
            this.tblPanelBaseControl.Controls.Add(this.tabControl1, 1, 3);
            this.tblPanelBaseControl.Name = "tblPanelBaseControl";
            // 
            // tblPnlBaseCtrlUserInfo
            // 
            resources.ApplyResources(this.tblPnlBaseCtrlUserInfo, "tblPnlBaseCtrlUserInfo");
            this.tblPnlBaseCtrlUserInfo.Name = "tblPnlBaseCtrlUserInfo";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.tsToolBasicInfo, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.linkLabelHelp, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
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
            this.tsLblVersionTxt});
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
            resources.ApplyResources(this.tsVersionSeparator, "tsVersionSeparator");
            this.tsVersionSeparator.Name = "tsVersionSeparator";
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
            // linkLabelHelp
            // 
            resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbpInstalledPackages);
            this.tabControl1.Controls.Add(this.tbpLicenses);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tbpInstalledPackages
            // 
            this.tbpInstalledPackages.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.tbpInstalledPackages, "tbpInstalledPackages");
            this.tbpInstalledPackages.Name = "tbpInstalledPackages";
            this.tbpInstalledPackages.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lvPackageData, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lvPackageData
            // 
            this.lvPackageData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.compName,
            this.compType,
            this.compVersion,
            this.columnInstallationDate});
            resources.ApplyResources(this.lvPackageData, "lvPackageData");
            this.lvPackageData.FullRowSelect = true;
            this.lvPackageData.MultiSelect = false;
            this.lvPackageData.Name = "lvPackageData";
            this.lvPackageData.UseCompatibleStateImageBehavior = false;
            this.lvPackageData.View = System.Windows.Forms.View.Details;
            // 
            // compName
            // 
            resources.ApplyResources(this.compName, "compName");
            // 
            // compType
            // 
            resources.ApplyResources(this.compType, "compType");
            // 
            // compVersion
            // 
            resources.ApplyResources(this.compVersion, "compVersion");
            // 
            // columnInstallationDate
            // 
            resources.ApplyResources(this.columnInstallationDate, "columnInstallationDate");
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.btnRepairAll, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.btnUninstallAll, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // btnRepairAll
            // 
            resources.ApplyResources(this.btnRepairAll, "btnRepairAll");
            this.btnRepairAll.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnRepairAll.Name = "btnRepairAll";
            this.btnRepairAll.UseVisualStyleBackColor = false;
            this.btnRepairAll.Click += new System.EventHandler(this.btnRepairAll_Click);
            // 
            // btnUninstallAll
            // 
            resources.ApplyResources(this.btnUninstallAll, "btnUninstallAll");
            this.btnUninstallAll.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnUninstallAll.Name = "btnUninstallAll";
            this.btnUninstallAll.UseVisualStyleBackColor = false;
            this.btnUninstallAll.Click += new System.EventHandler(this.btnUninstallAll_Click);
            // 
            // tbpLicenses
            // 
            this.tbpLicenses.Controls.Add(this.webBrwsrLicense);
            resources.ApplyResources(this.tbpLicenses, "tbpLicenses");
            this.tbpLicenses.Name = "tbpLicenses";
            this.tbpLicenses.UseVisualStyleBackColor = true;
            // 
            // webBrwsrLicense
            // 
            resources.ApplyResources(this.webBrwsrLicense, "webBrwsrLicense");
            this.webBrwsrLicense.Name = "webBrwsrLicense";
            // 
            // btnInstallPackage
            // 
            resources.ApplyResources(this.btnInstallPackage, "btnInstallPackage");
            this.btnInstallPackage.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnInstallPackage.Name = "btnInstallPackage";
            this.btnInstallPackage.UseVisualStyleBackColor = false;
            this.btnInstallPackage.Click += new System.EventHandler(this.btnInstallPackage_Click);
            // 
            // btnModify
            // 
            resources.ApplyResources(this.btnModify, "btnModify");
            this.btnModify.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnModify.Name = "btnModify";
            this.btnModify.UseVisualStyleBackColor = false;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // MaintenanceToolStartPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblPanelBaseControl);
            this.Name = "MaintenanceToolStartPage";
            this.Load += new System.EventHandler(this.MaintenanceToolStartPage_Load);
            this.tblPanelBaseControl.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tsToolBasicInfo.ResumeLayout(false);
            this.tsToolBasicInfo.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tbpInstalledPackages.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tbpLicenses.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblPanelBaseControl;
        private System.Windows.Forms.TableLayoutPanel tblPnlBaseCtrlUserInfo;
        private System.Windows.Forms.ToolStrip tsToolBasicInfo;
        private System.Windows.Forms.ToolStripLabel tsLblReleaseLabel;
        private System.Windows.Forms.ToolStripSeparator tsVersionSeparator;
        private System.Windows.Forms.ToolStripLabel tsLblVersion;
        private System.Windows.Forms.ToolStripLabel tsLblVersionTxt;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbpInstalledPackages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Button btnInstallPackage;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnRepairAll;
        private System.Windows.Forms.Button btnUninstallAll;
        private System.Windows.Forms.TabPage tbpLicenses;
        private System.Windows.Forms.ListView lvPackageData;
        private System.Windows.Forms.ColumnHeader compName;
        private System.Windows.Forms.ColumnHeader compType;
        private System.Windows.Forms.ColumnHeader compVersion;
        private System.Windows.Forms.ColumnHeader columnInstallationDate;
        private System.Windows.Forms.WebBrowser webBrwsrLicense;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
    }
}
