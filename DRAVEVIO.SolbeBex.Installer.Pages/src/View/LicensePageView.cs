/*
 * Shows the license document in an embedded web browser inside a WinForms user control, with a
 * checkbox to accept it and a button to print it. The wizard reaches it through IWizardPageView:
 * Model returns the LicensePageModel given to the constructor, and LoadUIData fills the controls
 * from it when the control's Load event fires. Ticking or clearing the checkbox writes the
 * acceptance flag into the model at once and asks the model to refresh the footer, so SaveUIData
 * has nothing left to copy. The event handlers log exceptions through Log.Detailed instead of
 * letting them escape.
 */
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// This class acts as a View class that connects your output to user to get input from user.
    /// </summary>
    public class LicensePageView : UserControl, IWizardPageView
    {
        #region Private Members
        private TableLayoutPanel tPnlLicensePageView;
        private Panel panelWebBsr;
        private WebBrowser wbsrLicenseInfo;
        private TableLayoutPanel tblPnlLicenseHeader;
        private Label lblLicenseHeader;
        private Label lblLincenseAgreement;
        private CheckBox chkAcceptLicense;
        private Button btnPrintLicense;
        private TableLayoutPanel tPnlAcceptLicense;

        /// <summary>
        /// Page model from the constructor; LoadUIData reads its acceptance flag and the checkbox
        /// handler writes it back.
        /// </summary>
        private LicensePageModel model = null; 

        /// <summary>
        /// file path of license description
        /// </summary>
        private string licenseDescFilePath = string.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion

        #region Constructor
        public LicensePageView(LicensePageModel pageData)
        {
            this.model = pageData;
            this.InitializeComponent();
        }
        #endregion

        #region Implementation of IWizardPageView
        /// <summary>
        /// To access model by view.
        /// </summary>
        public AbstractPageModel Model
        {
            get { return this.model; }
        }

        /// <summary>
        /// To load data in view from Model.
        /// </summary>
        public void LoadUIData()
        {
            this.btnPrintLicense.Enabled = true;
            //Load license display document
            this.chkAcceptLicense.Enabled = File.Exists(LicensePageModel.LicenseDescFilePath);
            // If the license file is missing, the checkbox stays disabled and the browser gets an
            // empty address, so the user cannot accept a document that is not shown. The Enabled
            // value just computed picks the address, so the file's existence is checked only once.
            this.wbsrLicenseInfo.Navigate((this.chkAcceptLicense.Enabled) ? LicensePageModel.LicenseDescFilePath : string.Empty);
            //Load License Acceptance check box
            this.chkAcceptLicense.Checked = this.model.IsAcceptedLicense;
        }

        /// <summary>
        /// To save data in Model from view
        /// </summary>
        public void SaveUIData()
        {
        }
        #endregion

        #region Events Handling
        //load the license document and acceptance state
        private void LicensePageView_Load(object sender, EventArgs e)
        {
            // These checks run outside the try block, so the catch below does not cover them.
            Log.Detailed.Require((e != null));
            Log.Detailed.Require((sender != null));
            try
            {
                // If loading fails, the failure is logged and the page stays with whatever state
                // was set before it.
                this.LoadUIData();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load license page view!", ex);
            }
        }

        private void chkAcceptLicense_CheckedChanged(object sender, EventArgs e)
        {
            Log.Detailed.Require((e != null));
            Log.Detailed.Require((sender != null));
            try
            {
                this.model.IsAcceptedLicense = this.chkAcceptLicense.Checked;
                // The footer is refreshed only after the flag is stored, so it sees the new
                // acceptance state. When LoadUIData changes Checked, the change also reaches this
                // handler.
                this.model.SetPageFooterBehavior();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to accept license agreement!", ex);
            }
        }

        //prints license
        private void btnPrintLicense_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require((e != null));
            Log.Detailed.Require((sender != null));
            try
            {
                // Opens the browser's print dialog for the document currently loaded in it.
                this.wbsrLicenseInfo.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to print license agreement!", ex);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Component cleanup runs only on explicit disposal; the base class is disposed in both
            // cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LicensePageView));
            this.tPnlLicensePageView = new TableLayoutPanel();
            this.tPnlAcceptLicense = new TableLayoutPanel();
            this.chkAcceptLicense = new CheckBox();
            this.btnPrintLicense = new Button();
            this.panelWebBsr = new Panel();
            this.wbsrLicenseInfo = new WebBrowser();
            this.tblPnlLicenseHeader = new TableLayoutPanel();
            this.lblLicenseHeader = new Label();
            this.lblLincenseAgreement = new Label();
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
            this.chkAcceptLicense.CheckedChanged += new EventHandler(this.chkAcceptLicense_CheckedChanged);
            // 
            // btnPrintLicense
            // 
            resources.ApplyResources(this.btnPrintLicense, "btnPrintLicense");
            this.btnPrintLicense.Name = "btnPrintLicense";
            this.btnPrintLicense.UseVisualStyleBackColor = true;
            this.btnPrintLicense.Click += new EventHandler(this.btnPrintLicense_Click);
            // 
            // panelWebBsr
            // 
            this.panelWebBsr.BorderStyle = BorderStyle.Fixed3D;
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tPnlLicensePageView);
            this.Name = "LicensePageView";
            this.Load += new EventHandler(this.LicensePageView_Load);
            this.tPnlLicensePageView.ResumeLayout(false);
            this.tPnlAcceptLicense.ResumeLayout(false);
            this.tPnlAcceptLicense.PerformLayout();
            this.panelWebBsr.ResumeLayout(false);
            this.tblPnlLicenseHeader.ResumeLayout(false);
            this.tblPnlLicenseHeader.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
