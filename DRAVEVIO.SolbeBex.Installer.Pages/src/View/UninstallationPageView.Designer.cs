namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    partial class UninstallationPageView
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UninstallationPageView));
            this.topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.xmlTvUnistallation = new DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView();
            this.progressLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.picInstall = new System.Windows.Forms.PictureBox();
            this.lblInstall = new System.Windows.Forms.Label();
            this.topLayoutPanel.SuspendLayout();
            this.progressLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).BeginInit();
            this.SuspendLayout();
            // 
            // topLayoutPanel
            // 
            this.topLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.topLayoutPanel, "topLayoutPanel");
            this.topLayoutPanel.Controls.Add(this.xmlTvUnistallation, 0, 1);
            this.topLayoutPanel.Controls.Add(this.progressLayoutPanel, 0, 0);
            this.topLayoutPanel.Name = "topLayoutPanel";
            // 
            // xmlTvUnistallation
            // 
            resources.ApplyResources(this.xmlTvUnistallation, "xmlTvUnistallation");
            this.xmlTvUnistallation.IsDisplayCheckBox = false;
            this.xmlTvUnistallation.IsNodeExpandedOrCollapsed = false;
            this.xmlTvUnistallation.Name = "xmlTvUnistallation";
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
            this.picInstall.ErrorImage = DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.Failed;
            this.picInstall.Image = DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.spinner1;
            this.picInstall.InitialImage = DRAVEVIO.SolbeBex.Installer.Pages.Properties.Resources.spinner1;
            this.picInstall.Name = "picInstall";
            this.picInstall.TabStop = false;
            // 
            // lblInstall
            // 
            resources.ApplyResources(this.lblInstall, "lblInstall");
            this.lblInstall.Name = "lblInstall";
            // 
            // UninstallationPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topLayoutPanel);
            this.Name = "UninstallationPageView";
            this.Load += new System.EventHandler(this.UninstallationPageView_Load);
            this.topLayoutPanel.ResumeLayout(false);
            this.progressLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel topLayoutPanel;
        private DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView.XmlWinTreeView xmlTvUnistallation;
        private System.Windows.Forms.TableLayoutPanel progressLayoutPanel;
        private System.Windows.Forms.PictureBox picInstall;
        private System.Windows.Forms.Label lblInstall;
    }
}
