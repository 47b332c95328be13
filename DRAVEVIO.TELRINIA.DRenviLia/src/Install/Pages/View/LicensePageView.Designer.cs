namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    partial class LicensePageView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensePageView));
            this.tPnlLicensePageView = new System.Windows.Forms.TableLayoutPanel();
            this.tPnlAcceptLicense = new System.Windows.Forms.TableLayoutPanel();
            this.chkAcceptLicense = new System.Windows.Forms.CheckBox();
            this.btnPrintLicense = new System.Windows.Forms.Button();
            this.panelWebBsr = new System.Windows.Forms.Panel();
            this.wbsrLicenseInfo = new System.Windows.Forms.WebBrowser();
            this.tblPnlLicenseHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lblLicenseHeader = new System.Windows.Forms.Label();
            this.lblLincenseAgreement = new System.Windows.Forms.Label();
            this.tPnlLicensePageView.SuspendLayout();
            this.tPnlAcceptLicense.SuspendLayout();
            this.panelWebBsr.SuspendLayout();
            this.tblPnlLicenseHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tPnlLicensePageView
            // 
            resources.ApplyResources(this.tPnlLicensePageView, "tPnlLicensePageView");
            this.tPnlLicensePageView.Controls.Add(this.tPnlAcceptLicense, 0, 2);
            this.tPnlLicensePageView.Controls.Add(this.panelWebBsr, 0, 1);
            this.tPnlLicensePageView.Controls.Add(this.tblPnlLicenseHeader, 0, 0);
            this.tPnlLicensePageView.Name = "tPnlLicensePageView";
            // 
            // tPnlAcceptLicense
            // 
            resources.ApplyResources(this.tPnlAcceptLicense, "tPnlAcceptLicense");
            this.tPnlAcceptLicense.Controls.Add(this.chkAcceptLicense, 0, 0);
            this.tPnlAcceptLicense.Controls.Add(this.btnPrintLicense, 2, 0);
            this.tPnlAcceptLicense.Name = "tPnlAcceptLicense";
            // 
            // chkAcceptLicense
            // 
            resources.ApplyResources(this.chkAcceptLicense, "chkAcceptLicense");
            this.chkAcceptLicense.Name = "chkAcceptLicense";
            this.chkAcceptLicense.UseVisualStyleBackColor = true;
            this.chkAcceptLicense.CheckedChanged += new System.EventHandler(this.chkAcceptLicense_CheckedChanged);
            // 
            // btnPrintLicense
            // 
            resources.ApplyResources(this.btnPrintLicense, "btnPrintLicense");
            this.btnPrintLicense.Name = "btnPrintLicense";
            this.btnPrintLicense.UseVisualStyleBackColor = true;
            this.btnPrintLicense.Click += new System.EventHandler(this.btnPrintLicense_Click);
            // 
            // panelWebBsr
            // 
            this.panelWebBsr.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelWebBsr.Controls.Add(this.wbsrLicenseInfo);
            resources.ApplyResources(this.panelWebBsr, "panelWebBsr");
            this.panelWebBsr.Name = "panelWebBsr";
            // 
            // wbsrLicenseInfo
            // 
            resources.ApplyResources(this.wbsrLicenseInfo, "wbsrLicenseInfo");
            this.wbsrLicenseInfo.IsWebBrowserContextMenuEnabled = false;
            this.wbsrLicenseInfo.Name = "wbsrLicenseInfo";
            this.wbsrLicenseInfo.WebBrowserShortcutsEnabled = false;
            // 
            // tblPnlLicenseHeader
            // 
            resources.ApplyResources(this.tblPnlLicenseHeader, "tblPnlLicenseHeader");
            this.tblPnlLicenseHeader.Controls.Add(this.lblLicenseHeader, 0, 0);
            this.tblPnlLicenseHeader.Controls.Add(this.lblLincenseAgreement, 0, 1);
            this.tblPnlLicenseHeader.Name = "tblPnlLicenseHeader";
            // 
            // lblLicenseHeader
            // 
            resources.ApplyResources(this.lblLicenseHeader, "lblLicenseHeader");
            this.lblLicenseHeader.Name = "lblLicenseHeader";
            // 
            // lblLincenseAgreement
            // 
            resources.ApplyResources(this.lblLincenseAgreement, "lblLincenseAgreement");
            this.lblLincenseAgreement.Name = "lblLincenseAgreement";
            // 
            // LicensePageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tPnlLicensePageView);
            this.Name = "LicensePageView";
            this.Load += new System.EventHandler(this.LicensePageView_Load);
            this.tPnlLicensePageView.ResumeLayout(false);
            this.tPnlAcceptLicense.ResumeLayout(false);
            this.tPnlAcceptLicense.PerformLayout();
            this.panelWebBsr.ResumeLayout(false);
            this.tblPnlLicenseHeader.ResumeLayout(false);
            this.tblPnlLicenseHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tPnlLicensePageView;
        private System.Windows.Forms.Panel panelWebBsr;
        private System.Windows.Forms.WebBrowser wbsrLicenseInfo;
        private System.Windows.Forms.TableLayoutPanel tblPnlLicenseHeader;
        private System.Windows.Forms.Label lblLicenseHeader;
        private System.Windows.Forms.Label lblLincenseAgreement;
        private System.Windows.Forms.CheckBox chkAcceptLicense;
        private System.Windows.Forms.Button btnPrintLicense;
        private System.Windows.Forms.TableLayoutPanel tPnlAcceptLicense;
    }
}
