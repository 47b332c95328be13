namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    partial class InstallationPageView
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationPageView));
            this.topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.progressLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.picInstall = new System.Windows.Forms.PictureBox();
            this.lblInstall = new System.Windows.Forms.Label();
            this.xmlTvInstallation = new DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView();
            this.topLayoutPanel.SuspendLayout();
            this.progressLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).BeginInit();
            this.SuspendLayout();
            // 
            // topLayoutPanel
            // 
            resources.ApplyResources(this.topLayoutPanel, "topLayoutPanel");
            this.topLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.topLayoutPanel.Controls.Add(this.progressLayoutPanel, 0, 0);
            this.topLayoutPanel.Controls.Add(this.xmlTvInstallation, 0, 1);
            this.topLayoutPanel.Name = "topLayoutPanel";
            // 
            // progressLayoutPanel
            // 
            resources.ApplyResources(this.progressLayoutPanel, "progressLayoutPanel");
            this.progressLayoutPanel.Controls.Add(this.picInstall, 0, 0);
            this.progressLayoutPanel.Controls.Add(this.lblInstall, 1, 0);
            this.progressLayoutPanel.Name = "progressLayoutPanel";
            // 
            // picInstall
            // 
            resources.ApplyResources(this.picInstall, "picInstall");
            this.picInstall.Name = "picInstall";
            this.picInstall.TabStop = false;
            // 
            // lblInstall
            // 
            resources.ApplyResources(this.lblInstall, "lblInstall");
            this.lblInstall.Name = "lblInstall";
            // 
            // xmlTvInstallation
            // 
            resources.ApplyResources(this.xmlTvInstallation, "xmlTvInstallation");
            this.xmlTvInstallation.IsDisplayCheckBox = false;
            this.xmlTvInstallation.IsNodeExpandedOrCollapsed = false;
            this.xmlTvInstallation.Name = "xmlTvInstallation";
            // 
            // InstallationPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topLayoutPanel);
            this.Name = "InstallationPageView";
            this.Load += new System.EventHandler(this.InstallationPageView_Load);
            this.topLayoutPanel.ResumeLayout(false);
            this.topLayoutPanel.PerformLayout();
            this.progressLayoutPanel.ResumeLayout(false);
            this.progressLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel topLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel progressLayoutPanel;
        private DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView.XmlWinTreeView xmlTvInstallation;
        private System.Windows.Forms.PictureBox picInstall;
        private System.Windows.Forms.Label lblInstall;
    }
}
