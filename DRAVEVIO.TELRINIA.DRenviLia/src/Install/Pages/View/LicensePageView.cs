namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System;
    using System.Windows.Forms;

    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;

    /// <summary>
    ///  Dislay information for accepting license data.
    /// </summary>
    public partial class LicensePageView : UserControl, IWizardPageView
    {
        #region Member variables
        /// <summary>
        /// model data
        /// </summary>
        LicensePageModel model = null;
        /// <summary>
        /// license file path
        /// </summary>
        string licenseDescFilePath = string.Empty;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageData"></param>
        public LicensePageView(LicensePageModel pageData)
        {
            // The model is assigned before the controls and handlers are created, so the handlers
            // never see a null model.
            this.model = pageData;
            InitializeComponent();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Model for license page.
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                return this.model;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Load license agreement page view
        /// </summary>
        public void LoadUIData()
        {
            // Printing stays available whether or not the license file exists.
            this.btnPrintLicense.Enabled = true;
            // The box can only be ticked when the license file exists, so without it the user
            // cannot accept here.
            if (System.IO.File.Exists(LicensePageModel.LicenseDescFilePath))
            {
                this.chkAcceptLicense.Enabled = true;
                this.wbsrLicenseInfo.Navigate(LicensePageModel.LicenseDescFilePath);
            }
            else
            {
                this.chkAcceptLicense.Enabled = false;
                this.wbsrLicenseInfo.Navigate(string.Empty);
            }
            // Setting Checked raises CheckedChanged when the value differs, so restoring the saved
            // choice also goes through the handler and refreshes the footer buttons. If the file
            // is missing, a previously accepted state still shows as ticked, though the box stays
            // disabled.
            this.chkAcceptLicense.Checked = this.model.IsAcceptedLicense;
        }

        /// <summary>
        /// Save license agreement page view data.
        /// </summary>
        public void SaveUIData()
        {
            // Nothing to do here
        }
        #endregion

        #region Event Handler Methods
        /// <summary>
        /// Handler for Load event.
        /// </summary>
        /// <param name="sender">Object, which triggers the event</param>
        /// <param name="e">The data of the event</param>
        private void LicensePageView_Load(object sender, EventArgs e)
        {
            #region Verify Input.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            #endregion
            try
            {
                LoadUIData();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the page still shows even if loading
                // fails.
                Log.Detailed.HandleException("Failed to load license page view!", ex);
            }
        }

        /// <summary>
        /// Event handler for accepting license data.
        /// </summary>
        private void chkAcceptLicense_CheckedChanged(object sender, EventArgs e)
        {
            #region Verify Input.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            #endregion
                        
            try
            {                
                // The model must hold the new value before the footer behavior is recalculated,
                // since the footer is updated from the model.
                this.model.IsAcceptedLicense = this.chkAcceptLicense.Checked;
                this.model.SetPageFooterBehavior();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to accept license agreement!", ex);
            }
        }

        /// <summary>
        /// Handler on print button click.
        /// </summary>
        private void btnPrintLicense_Click(object sender, EventArgs e)
        {
            #region Verify Input.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            #endregion
            try
            {
                wbsrLicenseInfo.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to print license agreement!", ex);
            }
        }
        #endregion
    }
}
