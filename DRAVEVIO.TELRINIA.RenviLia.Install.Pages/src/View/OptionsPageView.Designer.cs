namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    partial class OptionsPageView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPageView));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.gbSelectFeatures = new System.Windows.Forms.GroupBox();
            this.tblSelectFeatures = new System.Windows.Forms.TableLayoutPanel();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.tblDetailsTab = new System.Windows.Forms.TableLayoutPanel();
            this.opnTabCtrl = new System.Windows.Forms.TabControl();
            this.opnFeatureDesc = new System.Windows.Forms.TabPage();
            this.webBrowserDescription = new System.Windows.Forms.WebBrowser();
            this.tpReleaseNotes = new System.Windows.Forms.TabPage();
            this.webBrowserReleaseNotes = new System.Windows.Forms.WebBrowser();
            this.tpPackages = new System.Windows.Forms.TabPage();
            this.elementHost3 = new System.Windows.Forms.Integration.ElementHost();
            this.packageDetailsControl2 = new PackageDetailsControl();
            this.pnlDiskSpace = new System.Windows.Forms.Panel();
            this.cmbOptionSet = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.xmlTvOption = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.optionTreeView = new OptionTreeView();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.gbSelectFeatures.SuspendLayout();
            this.gbDetails.SuspendLayout();
            this.tblDetailsTab.SuspendLayout();
            this.opnTabCtrl.SuspendLayout();
            this.opnFeatureDesc.SuspendLayout();
            this.tpReleaseNotes.SuspendLayout();
            this.tpPackages.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.gbSelectFeatures);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainerMain.Panel2.Controls.Add(this.gbDetails);
            // 
            // gbSelectFeatures
            // 
            this.gbSelectFeatures.BackColor = System.Drawing.Color.Transparent;
            this.gbSelectFeatures.Controls.Add(this.tblSelectFeatures);
            resources.ApplyResources(this.gbSelectFeatures, "gbSelectFeatures");
            this.gbSelectFeatures.Name = "gbSelectFeatures";
            this.gbSelectFeatures.TabStop = false;
            // 
            // tblSelectFeatures
            // 
            resources.ApplyResources(this.tblSelectFeatures, "tblSelectFeatures");
            this.tblSelectFeatures.Name = "tblSelectFeatures";
            // 
            // gbDetails
            // 
            this.gbDetails.BackColor = System.Drawing.Color.Transparent;
            this.gbDetails.Controls.Add(this.tblDetailsTab);
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // tblDetailsTab
            // 
            this.tblDetailsTab.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tblDetailsTab, "tblDetailsTab");
            this.tblDetailsTab.Controls.Add(this.opnTabCtrl, 0, 0);
            this.tblDetailsTab.Controls.Add(this.pnlDiskSpace, 0, 2);
            this.tblDetailsTab.Name = "tblDetailsTab";
            // 
            // opnTabCtrl
            // 
            this.opnTabCtrl.Controls.Add(this.opnFeatureDesc);
            this.opnTabCtrl.Controls.Add(this.tpReleaseNotes);
            this.opnTabCtrl.Controls.Add(this.tpPackages);
            resources.ApplyResources(this.opnTabCtrl, "opnTabCtrl");
            this.opnTabCtrl.Name = "opnTabCtrl";
            this.tblDetailsTab.SetRowSpan(this.opnTabCtrl, 2);
            this.opnTabCtrl.SelectedIndex = 0;
            this.opnTabCtrl.SelectedIndexChanged += new System.EventHandler(this.opnTabCtrl_SelectedIndexChanged);
            // 
            // opnFeatureDesc
            // 
            this.opnFeatureDesc.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.opnFeatureDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.opnFeatureDesc.Controls.Add(this.webBrowserDescription);
            resources.ApplyResources(this.opnFeatureDesc, "opnFeatureDesc");
            this.opnFeatureDesc.Name = "opnFeatureDesc";
            this.opnFeatureDesc.Tag = "Description";
            // 
            // webBrowserDescription
            // 
            resources.ApplyResources(this.webBrowserDescription, "webBrowserDescription");
            this.webBrowserDescription.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserDescription.Name = "webBrowserDescription";
            this.webBrowserDescription.WebBrowserShortcutsEnabled = false;
            // 
            // tpReleaseNotes
            // 
            this.tpReleaseNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpReleaseNotes.Controls.Add(this.webBrowserReleaseNotes);
            resources.ApplyResources(this.tpReleaseNotes, "tpReleaseNotes");
            this.tpReleaseNotes.Name = "tpReleaseNotes";
            this.tpReleaseNotes.Tag = "Release Notes";
            this.tpReleaseNotes.UseVisualStyleBackColor = true;
            // 
            // webBrowserReleaseNotes
            // 
            resources.ApplyResources(this.webBrowserReleaseNotes, "webBrowserReleaseNotes");
            this.webBrowserReleaseNotes.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserReleaseNotes.Name = "webBrowserReleaseNotes";
            this.webBrowserReleaseNotes.WebBrowserShortcutsEnabled = false;
            // 
            // tpPackages
            // 
            this.tpPackages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpPackages.Controls.Add(this.elementHost3);
            resources.ApplyResources(this.tpPackages, "tpPackages");
            this.tpPackages.Name = "tpPackages";
            this.tpPackages.Tag = "Packages";
            this.tpPackages.UseVisualStyleBackColor = true;
            // 
            // elementHost3
            // 
            resources.ApplyResources(this.elementHost3, "elementHost3");
            this.elementHost3.Name = "elementHost3";
            this.elementHost3.Child = this.packageDetailsControl2;
            // 
            // pnlDiskSpace
            // 
            resources.ApplyResources(this.pnlDiskSpace, "pnlDiskSpace");
            this.pnlDiskSpace.Name = "pnlDiskSpace";
            // 
            // cmbOptionSet
            // 
            resources.ApplyResources(this.cmbOptionSet, "cmbOptionSet");
            this.cmbOptionSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOptionSet.Name = "cmbOptionSet";
            this.cmbOptionSet.SelectedIndexChanged += new System.EventHandler(this.cmbOptionSet_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // xmlTvOption
            // 
            resources.ApplyResources(this.xmlTvOption, "xmlTvOption");
            ((System.Windows.Forms.TreeView)(this.xmlTvOption)).HideSelection = false;
            this.xmlTvOption.IsDisplayCheckBox = true;
            this.xmlTvOption.IsNodeExpandedOrCollapsed = false;
            ((System.Windows.Forms.TreeView)(this.xmlTvOption)).LineColor = System.Drawing.Color.Empty;
            ((System.Windows.Forms.Control)(this.xmlTvOption)).Name = "xmlTvOption";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.splitContainerMain, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.optionTreeView;
            // 
            // OptionsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "OptionsPageView";
            this.Load += new System.EventHandler(this.OptionsPageView_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.gbSelectFeatures.ResumeLayout(false);
            this.gbSelectFeatures.PerformLayout();
            this.gbDetails.ResumeLayout(false);
            this.tblDetailsTab.ResumeLayout(false);
            this.opnTabCtrl.ResumeLayout(false);
            this.opnFeatureDesc.ResumeLayout(false);
            this.tpReleaseNotes.ResumeLayout(false);
            this.tpPackages.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.TableLayoutPanel tblSelectFeatures;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbOptionSet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tblDetailsTab;
        private System.Windows.Forms.Panel pnlDiskSpace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbSelectFeatures;
        private System.Windows.Forms.GroupBox gbDetails;
        private DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView xmlTvOption;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.TabControl opnTabCtrl;
        private System.Windows.Forms.TabPage opnFeatureDesc;
        private System.Windows.Forms.WebBrowser webBrowserDescription;
        private System.Windows.Forms.TabPage tpReleaseNotes;
        private System.Windows.Forms.WebBrowser webBrowserReleaseNotes;
        private System.Windows.Forms.TabPage tpPackages;
        private System.Windows.Forms.Integration.ElementHost elementHost3;
        private PackageDetailsControl packageDetailsControl2;
        private OptionTreeView optionTreeView;
    }
}
