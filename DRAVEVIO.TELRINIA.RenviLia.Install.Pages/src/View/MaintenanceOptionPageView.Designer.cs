namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View {
    using System.Windows.Forms;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;

    partial class MaintenanceOptionPageView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Release the unmanaged resources employed by this control
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be
        /// disposed besides unmanaged resources</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceOptionPageView));
            this.tpReleaseNotes                 = new System.Windows.Forms.TabPage();
            this.webBrowserReleaseNotes         = new System.Windows.Forms.WebBrowser();
            this.splitContainerMain             = new System.Windows.Forms.SplitContainer();
            this.gbSelectFeatures               = new System.Windows.Forms.GroupBox();
            this.tblSelectFeatures              = new System.Windows.Forms.TableLayoutPanel();
            this.cmbOptionSet                   = new System.Windows.Forms.ComboBox();
            this.label1                         = new System.Windows.Forms.Label();
            this.label4                         = new System.Windows.Forms.Label();
            this.xmlTvOption                    = new XmlWinTreeView();
            this.elementHostForTreeView		= new System.Windows.Forms.Integration.ElementHost();
            this.customeTreeView1			= new DRAVEVIO.TELRINIA.RenviLia.Install.Pages.CustomeTreeView();
            this.gbDetails                      = new System.Windows.Forms.GroupBox();
            this.tblDetailsTab                  = new System.Windows.Forms.TableLayoutPanel();
            this.opnTabCtrl                     = new System.Windows.Forms.TabControl();
            this.opnFeatureDesc                 = new System.Windows.Forms.TabPage();
            this.webBrowserDescription          = new System.Windows.Forms.WebBrowser();
            this.tpPackages = new System.Windows.Forms.TabPage();
            this.elementHostForPackages = new System.Windows.Forms.Integration.ElementHost();
            this.packageDetails1 = new DRAVEVIO.TELRINIA.RenviLia.Install.Pages.PackageDetails();
            
             this.pnlDiskSpace                   = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2              = new System.Windows.Forms.TableLayoutPanel();
            this.tpReleaseNotes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.gbSelectFeatures.SuspendLayout();
            this.tblSelectFeatures.SuspendLayout();
            this.gbDetails.SuspendLayout();
            this.tblDetailsTab.SuspendLayout();
            this.opnTabCtrl.SuspendLayout();
            this.opnFeatureDesc.SuspendLayout();
            this.tpPackages.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpReleaseNotes
            // 

            this.tpReleaseNotes.BorderStyle  = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpReleaseNotes.Controls.Add(this.webBrowserReleaseNotes);
            resources.ApplyResources(this.tpReleaseNotes, "tpReleaseNotes");
            this.tpReleaseNotes.Name = "tpReleaseNotes";
            this.tpReleaseNotes.UseVisualStyleBackColor = true;
            // 
            // webBrowserReleaseNotes
            // 
            resources.ApplyResources(this.webBrowserReleaseNotes, "webBrowserReleaseNotes");
            this.webBrowserReleaseNotes.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserReleaseNotes.Name                           = "webBrowserReleaseNotes";
            this.webBrowserReleaseNotes.WebBrowserShortcutsEnabled     = false;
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
            this.gbSelectFeatures.Name    = "gbSelectFeatures";
            this.gbSelectFeatures.TabStop = false;
            // 
            // tblSelectFeatures
            // 
            resources.ApplyResources(this.tblSelectFeatures, "tblSelectFeatures");
            this.tblSelectFeatures.Controls.Add(this.cmbOptionSet, 0, 1);
            this.tblSelectFeatures.Controls.Add(this.label1, 0, 0);
            this.tblSelectFeatures.Controls.Add(this.label4, 0, 2);
            this.tblSelectFeatures.Controls.Add(this.xmlTvOption, 0, 4);
            this.tblSelectFeatures.Controls.Add(this.elementHostForTreeView, 0, 3);
            
            this.tblSelectFeatures.Name = "tblSelectFeatures";
            // 
            // cmbOptionSet
            // 
            resources.ApplyResources(this.cmbOptionSet, "cmbOptionSet");
            this.cmbOptionSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOptionSet.Name          = "cmbOptionSet";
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
            this.xmlTvOption.HideSelection = false;
            this.xmlTvOption.IsDisplayCheckBox = true;
            this.xmlTvOption.IsNodeExpandedOrCollapsed = false;
            this.xmlTvOption.Name = "xmlTvOption";

            // 
            // elementHostForTreeView
            // 
            resources.ApplyResources(this.elementHostForTreeView, "elementHostForTreeView");
            
            this.elementHostForTreeView.Name = "elementHostForTreeView";
            this.elementHostForTreeView.Child = this.customeTreeView1;
            // 
            // gbDetails
            // 
            this.gbDetails.BackColor = System.Drawing.Color.Transparent;
            this.gbDetails.Controls.Add(this.tblDetailsTab);
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Name    = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // tblDetailsTab
            // 
            resources.ApplyResources(this.tblDetailsTab, "tblDetailsTab");
            this.tblDetailsTab.BackColor = System.Drawing.Color.Transparent;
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
            // 
            // opnFeatureDesc
            // 
            this.opnFeatureDesc.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.opnFeatureDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.opnFeatureDesc.Controls.Add(this.webBrowserDescription);
            resources.ApplyResources(this.opnFeatureDesc, "opnFeatureDesc");
            this.opnFeatureDesc.Name = "opnFeatureDesc";
            // 
            // webBrowserDescription
            // 
            resources.ApplyResources(this.webBrowserDescription, "webBrowserDescription");
            this.webBrowserDescription.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserDescription.Name = "webBrowserDescription";
            this.webBrowserDescription.WebBrowserShortcutsEnabled = false;
            // 
            // tpPackages
            // 

            this.tpPackages.BorderStyle  = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpPackages.Controls.Add(this.elementHostForPackages);
            resources.ApplyResources(this.tpPackages, "tpPackages");
            this.tpPackages.Name = "tpPackages";
            this.tpPackages.UseVisualStyleBackColor = true;
            // 
            // elementHostForPackages
            // 
            resources.ApplyResources(this.elementHostForPackages, "elementHostForPackages");

            this.elementHostForPackages.Name = "elementHostForPackages";
			this.elementHostForPackages.Child = this.packageDetails1;
            // 
            // pnlDiskSpace
            // 
            resources.ApplyResources(this.pnlDiskSpace, "pnlDiskSpace");
            this.pnlDiskSpace.Name = "pnlDiskSpace";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.splitContainerMain, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // MaintenanceOptionPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "MaintenanceOptionPageView";
            this.tpReleaseNotes.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.gbSelectFeatures.ResumeLayout(false);
            this.gbSelectFeatures.PerformLayout();
            this.tblSelectFeatures.ResumeLayout(false);
            this.tblSelectFeatures.PerformLayout();
            this.gbDetails.ResumeLayout(false);
            this.gbDetails.PerformLayout();
            this.tblDetailsTab.ResumeLayout(false);
            this.opnTabCtrl.ResumeLayout(false);
            this.opnFeatureDesc.ResumeLayout(false);
            this.tpPackages.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tpReleaseNotes;
        private System.Windows.Forms.WebBrowser webBrowserReleaseNotes;

        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.GroupBox gbSelectFeatures;

        private System.Windows.Forms.TableLayoutPanel tblSelectFeatures;
        private System.Windows.Forms.ComboBox cmbOptionSet;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private XmlWinTreeView xmlTvOption;
        private System.Windows.Forms.Integration.ElementHost elementHostForTreeView;
        private CustomeTreeView customeTreeView1;
        private System.Windows.Forms.GroupBox gbDetails;
        private System.Windows.Forms.TableLayoutPanel tblDetailsTab;
        private System.Windows.Forms.TabControl opnTabCtrl;
        private System.Windows.Forms.TabPage opnFeatureDesc;
        private System.Windows.Forms.WebBrowser webBrowserDescription;
        private System.Windows.Forms.TabPage tpPackages;
        private System.Windows.Forms.Integration.ElementHost elementHostForPackages;
        private PackageDetails packageDetails1;
       
        private System.Windows.Forms.Panel pnlDiskSpace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        #endregion
    }
}
