/*
 * The installer wizard's start page: the constructor arranges the designer-created buttons, tables
 * and WPF host into one of three layouts chosen from the model, and LoadUIData, run from the Load
 * event, fills the button text and the version bar from the model. The click handlers that advance
 * the wizard share the model's IsButtonClick flag as a re-entry guard, set at the start and
 * cleared in finally. They check network availability where needed, switch the model's workflow
 * type, and then call the parent form's public "ShowNextWizardPage" method by reflection, so the
 * hosting form must expose a method with that name. The links button and help link open pages
 * outside the wizard and do not touch the guard.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using DRAVEVIO.SolbeBex.Installer.Core;
    using DRAVEVIO.SolbeBex.Installer.Logging;
    using DRAVEVIO.SolbeBex.Installer.Pages.Model;
    using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
    using DRAVEVIO.SolbeBex.Installer.ProductResources;
    using DRAVEVIO.SolbeBex.Installer.Utilities;
    using System.Windows.Forms.Integration;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
    using System.Net.NetworkInformation;

    /// <summary>
    /// User Interface for Start Installation
    /// </summary>
    public partial class StartPageNewView : UserControl, IWizardPageView
    {
        #region Private Fields
        /// <summary>
        /// Start Page Model
        /// </summary>
        private StartPageNewModel _model;

        /// <summary>
        /// User control for advanced installer options
        /// </summary>
        private AdvancedInstallerOptionsCtrl advancedInstallerOptionsUsrCtrl;

        /// <summary>
        /// User control for installer options.
        /// </summary>
        private InstallerOptions installerOptionsUsrCtrl;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StartPageNewView"/> class.
        /// </summary>
        /// <param name="pageData">Start page data model</param>
        public StartPageNewView(StartPageNewModel pageData)
        {
            this._model = pageData;
            // InitializeComponent creates tblButtonsControl, the two inner tables, both buttons
            // and the ElementHost but places none of them. The branches below choose their
            // containers, and the last line of the constructor puts tblButtonsControl into the
            // base panel.
            InitializeComponent();

            // Automation Builder layout: the install button goes in the top row, the links button
            // in column 2, and the ElementHost with AdvancedInstallerOptionsCtrl goes in row 1
            // beneath them.
            if (this._model.IsAutomationBuilderSpecific)
            {
                advancedInstallerOptionsUsrCtrl = new AdvancedInstallerOptionsCtrl();
                this.tblInstallAutomationBuilderBtnControl.Controls.Add(this.btnInstallOnlineOffline, 0, 0);
                this.tblButtonsControl.Controls.Add(this.tblInstallAutomationBuilderBtnControl, 0, 0);
                this.tblButtonsControl.Controls.Add(this.btnLinksAndInfo, 2, 0);
                this.tblButtonsControl.Controls.Add(this.btnInstallOnlineOffline, 0, 0);
                this.tblLinkAndInfoBtnControl.Controls.Add(this.AdvanceOpnUsrCtrl, 0, 0);
                this.tblButtonsControl.Controls.Add(this.tblLinkAndInfoBtnControl, 0, 1);

                // The designer leaves the host's Child null, so the WPF options control appears
                // only once it is assigned here.
                this.AdvanceOpnUsrCtrl.Child = this.advancedInstallerOptionsUsrCtrl;

                string scope = InstallerDataMgr.Instance.OptionDescriptionScope;
                var additionalOptionDescs = Utility.GetOptionSetDescFilesForAdditionalOptionDesc(scope);
                // The additional-tools buttons are collapsed only when a non-null list has no
                // entries. With a count of 0 they are Collapsed, with a count of 2 they are
                // Visible, and a null list also leaves them Visible.
                var visibility = (additionalOptionDescs != null && additionalOptionDescs.Count < 1) ?
                        System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

                advancedInstallerOptionsUsrCtrl.btnInstallAdditionalTools.Visibility = visibility;
                advancedInstallerOptionsUsrCtrl.btnInstallOfflineAdditionalTools.Visibility = visibility;
                // The offline-download caption is built from a resource format string and the
                // product name, formatted with the current culture.
                advancedInstallerOptionsUsrCtrl.txtOfflineDownload.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.PrepareOfflineInstallation,
                    Utility.ApplicationProductName);
                // These are WPF routed Click events, so the additional-tools handlers take
                // RoutedEventArgs. btnOfflineDownload_Click takes EventArgs and still binds,
                // because RoutedEventArgs derives from EventArgs.
                advancedInstallerOptionsUsrCtrl.btnOfflineDownload.Click += this.btnOfflineDownload_Click;
                advancedInstallerOptionsUsrCtrl.btnInstallAdditionalTools.Click += this.btnInstallAdditionalTools_Click;
                advancedInstallerOptionsUsrCtrl.btnInstallOfflineAdditionalTools.Click += this.btnInstallOfflineAdditionalTools_Click;
            }
            else
            {
                // Offline layout: only the install button and the links button are placed. No
                // options control is created, so both options-control fields stay null on this
                // path.
                if (WizardWorkflowTypes.OfflineInstallation == this._model.WzdWorkflowType ||
                    WizardWorkflowTypes.OfflineInstallationForAdditionalTools == this._model.WzdWorkflowType)
                {
                    this.tblInstallAutomationBuilderBtnControl.Controls.Add(this.btnInstallOnlineOffline, 0, 0);
                    this.tblButtonsControl.Controls.Add(this.btnLinksAndInfo, 2, 0);
                    this.tblButtonsControl.Controls.Add(this.tblInstallAutomationBuilderBtnControl, 0, 0);
                }
                else
                {
                    // Default layout: the InstallerOptions WPF control fills column 0 through the
                    // ElementHost, and btnLinksAndInfo, capped at 400 by 35, sits in column 2. The
                    // WinForms install button is not placed here; InstallerOptions' own install
                    // button takes its role.
                    this.installerOptionsUsrCtrl = new InstallerOptions();
                    this.tblInstallAutomationBuilderBtnControl.Dock = DockStyle.Fill;
                    this.tblInstallAutomationBuilderBtnControl.Controls.Add(this.AdvanceOpnUsrCtrl, 0, 0);
                    this.btnLinksAndInfo.MaximumSize = new System.Drawing.Size(400, 35);
                    this.tblLinkAndInfoBtnControl.Controls.Add(this.btnLinksAndInfo, 0, 0);
                    this.tblButtonsControl.Controls.Add(this.tblLinkAndInfoBtnControl, 2, 0);
                    this.tblButtonsControl.Dock = DockStyle.Fill;
                    // Indexing RowStyles[0] assumes the layout applied from resources defines a
                    // first row. Making that row 100 percent lets the options control take the
                    // full height.
                    this.tblButtonsControl.RowStyles[0].SizeType = SizeType.Percent;
                    this.tblButtonsControl.RowStyles[0].Height = 100;
                    this.tblButtonsControl.Controls.Add(this.tblInstallAutomationBuilderBtnControl, 0, 0);
                    this.AdvanceOpnUsrCtrl.Child = this.installerOptionsUsrCtrl;
                    // The WPF install and offline-download buttons reuse the WinForms handlers, so
                    // they share the same guard, network check and workflow switch.
                    this.installerOptionsUsrCtrl.btnInstall.Click += this.btnInstallOnlineOffline_Click;
                    this.installerOptionsUsrCtrl.btnOfflineDownload.Click += this.btnOfflineDownload_Click;
                }
            }

            // Row 4 lies between the version bar (row 3) and the footer (row 5), under the image
            // (row 1) and tool name (row 2).
            this.tblPanelBaseControl.Controls.Add(this.tblButtonsControl, 1, 4);
        }
        #endregion

        #region Button Click Events

        /// <summary>
        /// Handles Install additional tools button click event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnInstallAdditionalTools_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            // While another advancing handler is running, this click does nothing. Resetting the
            // flag in finally keeps an exception from blocking every later click.
            if (!this._model.IsButtonClick)
            {
                try
                {
                    this._model.IsButtonClick = true;
                    // Without a network the workflow type is left unchanged and the wizard does
                    // not move.
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        MessageBox.Show(Resources.InternetConnectionErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The workflow type is set before the wizard advances. If ParentForm is
                        // null, the type is still changed but no page change happens.
                        this._model.ChangeWizardWorkflowType(WizardWorkflowTypes.DownloadOfflineForAdditionalTools);

                        if (this.ParentForm != null)
                        {
                            Type type = this.ParentForm.GetType();
                            // GetMethod finds only a public method with this exact name. If it is
                            // missing, method is null and Invoke throws; that exception is caught
                            // below and logged.
                            MethodInfo method = type.GetMethod("ShowNextWizardPage");
                            method.Invoke(this.ParentForm, null);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Exceptions from the reflected call, which arrive wrapped in
                    // TargetInvocationException, are logged here and swallowed, so the page stays
                    // in place.
                    Log.Detailed.HandleException("Failed to Option view page view!", exception);
                }
                finally
                {
                    this._model.IsButtonClick = false;
                }
            }
        }

        /// <summary>
        /// Handles install additional tools offline button click event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnInstallOfflineAdditionalTools_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            if (!this._model.IsButtonClick)
            {
                try
                {
                    this._model.IsButtonClick = true;
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        MessageBox.Show(Resources.InternetConnectionErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Same sequence as the handler above, but it selects the offline
                        // installation workflow for advanced mode.
                        this._model.ChangeWizardWorkflowType(WizardWorkflowTypes.OfflineInstallationForAdvancedMode);

                        if (this.ParentForm != null)
                        {
                            Type type = this.ParentForm.GetType();
                            MethodInfo method = type.GetMethod("ShowNextWizardPage");
                            method.Invoke(this.ParentForm, null);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Detailed.HandleException("Failed to load option page view!", exception);
                }
                finally
                {
                    this._model.IsButtonClick = false;
                }
            }
        }

        /// <summary>
        /// Handles Offline download button click event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void btnOfflineDownload_Click(object sender, System.EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            if (!this._model.IsButtonClick)
            {
                try
                {
                    this._model.IsButtonClick = true;
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        MessageBox.Show(Resources.InternetConnectionErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Same sequence again; this one selects the plain offline download
                        // workflow, and both the advanced and default options controls route their
                        // download buttons here.
                        this._model.ChangeWizardWorkflowType(WizardWorkflowTypes.DownloadOffline);

                        if (this.ParentForm != null)
                        {
                            Type type = this.ParentForm.GetType();
                            MethodInfo method = type.GetMethod("ShowNextWizardPage");
                            method.Invoke(this.ParentForm, null);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Detailed.HandleException("Failed to load option page view!", exception);
                }
                finally
                {
                    this._model.IsButtonClick = false;
                }
            }
        }

        #endregion

        #region IWizardPageView Members
        /// <summary>
        /// Gets The model which is associated with this view Example hcomponent selection Model
        /// </summary>
        /// <value>Abstract Page model</value>
        public AbstractPageModel Model
        {
            get
            {
                // The concrete page model is returned through the wizard's abstract model type.
                return this._model;
            }
        }

        /// <summary>
        /// Loads user data to the page.
        /// </summary>
        public void LoadUIData()
        {
            // The model loads first so that every property read below sees its loaded state.
            this._model.LoadViewData();
            // This hides the whole hosted options control when advanced options are off. In the
            // offline layout the host is never placed, so this has no visible effect there.
            this.AdvanceOpnUsrCtrl.Visible = this._model.IsAdvancedOptionVisible;

            // Button caption by workflow: OfflineInstallationForAdditionalTools gets a fixed text,
            // OfflineInstallation gets a text formatted with the product name, and any other type
            // gets the default install text.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
            {
                this.btnInstallOnlineOffline.Text = InstallerProductResources.StartPageNewView_LoadUIData_Install_Additional_Tools_Offline;
            }
            else if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
            {
                this.btnInstallOnlineOffline.Text = string.Format(Resources.StartPageNewView_LoadUIData_Install_Automation_Builder_Offline, Utility.ApplicationProductName);
            }
            else
                this.btnInstallOnlineOffline.Text = InstallerProductResources.StartPageNewView_LoadUIData_Install_Automation_Builder;

            this.tsLblReleaseLabel.Text = this._model.ToolReleaseLabel;
            // An empty release label hides the separator after it, so the bar does not start with
            // a lone divider.
            if (string.IsNullOrEmpty(this._model.ToolReleaseLabel))
            {
                this.tsVersionSeparator.Visible = false;
            }
            this.tsLblVersionTxt.Text = this._model.DistributedReleaseVersion;
            // This runs last and shows the installed-version segment only when the model has a
            // value.
            this.EnableDisableCbpVersion();   
        }

        /// <summary>
        /// Checks the different conditions to show the Control Builder Professional version in the top bar.
        /// </summary>
        private void EnableDisableCbpVersion()
        {
            // The label, its value and the separator before them are shown or hidden together.
            // With a null or empty version all three are hidden, although the text is still
            // assigned.
            this.tsplblInstalledCbpVersion.Visible = !string.IsNullOrEmpty(this._model.ABInstalledVersion);
            this.tsplblnstalledCbpVerTxt.Visible = !string.IsNullOrEmpty(this._model.ABInstalledVersion);
            this.tsVerProfileSeparator.Visible = !string.IsNullOrEmpty(this._model.ABInstalledVersion);
            this.tsplblnstalledCbpVerTxt.Text = this._model.ABInstalledVersion;
        }

        /// <summary>
        /// Saves UI data to the view model or UI
        /// </summary>
        public void SaveUIData()
        {            
        }
        #endregion

        #region StartPageView Events
        /// <summary>
        /// Handles Load event of StartPageView
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void StartPageView_Load(object sender, System.EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                // Load-time failures are logged and swallowed, so the page is still shown with
                // whatever was filled before the failure.
                this.LoadUIData();
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to load start page view!", exception);
            }
        }
        
        #endregion

        #region BaseControl Events

        /// <summary>
        /// Handle the start installation for online, offline and standalone installation flows.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnInstallOnlineOffline_Click(object sender, System.EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            
            if (!this._model.IsButtonClick)
            {
                try
                {
                    this._model.IsButtonClick = true;
                    // The network check is skipped for the two offline workflows. With no network,
                    // OfflineInstallation proceeds, while OnlineInstallation or any other type
                    // shows the error.
                    if (!NetworkInterface.GetIsNetworkAvailable()
                        && this._model.WzdWorkflowType != WizardWorkflowTypes.OfflineInstallation
                        && this._model.WzdWorkflowType != WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                    {
                        MessageBox.Show(Resources.InternetConnectionErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Offline workflows keep their type and any other type becomes
                        // OnlineInstallation, so one button starts either kind of installation.
                        if (WizardWorkflowTypes.OfflineInstallation != this._model.WzdWorkflowType &&
                            WizardWorkflowTypes.OfflineInstallationForAdditionalTools != this._model.WzdWorkflowType)
                        {
                            this._model.ChangeWizardWorkflowType(WizardWorkflowTypes.OnlineInstallation);
                        }

                        if (this.ParentForm != null)
                        {
                            Type type = this.ParentForm.GetType();
                            MethodInfo method = type.GetMethod("ShowNextWizardPage");
                            method.Invoke(this.ParentForm, null);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Detailed.HandleException("Failed to load install online offline workflow!", exception);
                }
                finally
                {
                    this._model.IsButtonClick = false;
                }
            }
        }

        /// <summary>
        /// Handles click event for links and information button, launches browser window 
        /// to display links and information.
        /// </summary>
        /// <param name="sender">sender of the event.</param>
        /// <param name="e">event argument.</param>
        private void btnLinksAndInfo_Click(object sender, System.EventArgs e)
        {
            // The work lives in a static method that uses no page state.
            GetLinksAndInformation();
        }

        /// <summary>
        /// Opens the links and information page configured in the application settings.
        /// </summary>
        public static void GetLinksAndInformation()
        {
            try
            {
                // The config value may contain the literal "{Application.StartupPath}", which
                // becomes the executable's folder, so the setting can name a local file. A missing
                // setting makes Replace throw; that is caught and logged below.
                string strLinks = Utility.GetValueFromAppSettings(Constants.ConfigKey_LinksAndInformation);
                strLinks = strLinks.Replace("{Application.StartupPath}", Application.StartupPath);

                ProcessStartInfo processStartInfo = new ProcessStartInfo();

                // The resolved target is logged before the launch, so a failed start can be traced
                // to the exact path.
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded information page '{0}'", strLinks));

                processStartInfo.FileName = strLinks;
                // Shell execute lets the system open a document or web address with its associated
                // program instead of requiring an executable.
                processStartInfo.UseShellExecute = true;
                processStartInfo.RedirectStandardOutput = false;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.Arguments = "";
                Process.Start(processStartInfo);
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to show links and information page!", exception);
            }
        }

        #endregion

        /// <summary>
        /// Handles click event for help link, launches browser window to display help page.
        /// </summary>
        /// <param name="sender">sender of the event.</param>
        /// <param name="e">event arguments.</param>
        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opening the help page is left to the model; this handler only forwards the click.
            this._model.GetHelpBrowserWindow();
        }
    }
}
