/*
 * Runs an installer wizard inside one window: the shared FrmWizardBaseData object tracks the
 * current page, workflow and page type, and this form places that page's view in the middle row of
 * its layout, shows the header title and banner from the page model, and lays out the footer
 * buttons from footer info that data raises through OnRefreshNavigationControls. Load subscribes
 * to data's events, shows the first page (or, for a run-once instance, the first Processing page)
 * and then records whether an earlier installation must be uninstalled. Next, Previous and the
 * other buttons move data to another page and then call LoadCurrentPageView, while Next also runs
 * the start-page uninstall decision and the options-page checks for selection, disk space and
 * network. FormClosing chooses per page type whether to ask, refuse, pause the running setup
 * thread or delete temporary folders, and it shuts down silent package manager instances only when
 * the close goes ahead.
 */
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Setup.Properties;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Net.NetworkInformation;

namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    /// <summary>
    /// Every page change goes through data, so the form's own state is limited to the uninstall and
    /// shared-component flags, the disk space figures and the title prefix.
    /// </summary>
    public class FrmWizardBase : Form
    {
        // these are control variables
        private FrmWizardBaseData data = null;

        // Variables related to disk space verification
        long requiredDiskSpace = 0;
        long freeDiskSpace;

        /// <summary>
        /// True means install without uninstalling first; the start-page branch of btnNext_Click
        /// sets it, and after each normal move forward its inverse is copied to the new page model
        /// as IsInstallationAfterUninstallAll.
        /// </summary>
        private bool skipUninstallationInInstall = true;
        /// <summary>
        /// The field has the same name as its enum type, so the bare name in comparisons such as
        /// IsUninstallActionNeeded.NeedsToUninstall resolves to the enum. It is set at the end of
        /// Load and read only by the start-page branch of btnNext_Click.
        /// </summary>
        private IsUninstallActionNeeded IsUninstallActionNeeded;

        // flag to limit shared components
        private bool skipSharedComponentsForAdditionalTools = false;

        /// <summary>
        /// Title prefix built in Load; if the released version does not parse it stays empty and
        /// the window title becomes just " - " plus the page title.
        /// </summary>
        private string _wizardTitleBaseText = string.Empty;

        /// <summary>
        /// Stores data before InitializeComponent, and sets the header labels only after it,
        /// because InitializeComponent is what creates those labels.
        /// </summary>
        public FrmWizardBase(FrmWizardBaseData wzdFrmData)
        {
            data = wzdFrmData;
            InitializeComponent();
            this.lblHeaderProductName.Text = InstallerProductResources.ToolName;
            this.lblHeaderSlogan.Text = InstallerProductResources.HeaderSloganText;
        }

        /// <summary>
        /// Does nothing unless the view's direct base type is exactly UserControl, so a view that
        /// derives from another UserControl subclass is silently not shown.
        /// </summary>
        private void LoadCurrentPageView()
        {
            // A view whose direct base is a UserControl subclass fails this test, and then the
            // header, footer and page content all stay unchanged.
            if (null != data.CurrentPageView && (typeof(UserControl) == data.CurrentPageView.GetType().BaseType))
            {
                // Dock Fill makes the layout cell decide the final bounds, so the location and
                // size set next are only initial values.
                UserControl page = (UserControl)data.CurrentPageView;
                page.Dock = System.Windows.Forms.DockStyle.Fill;
                page.Location = new System.Drawing.Point(3, 70);
                page.Size = new System.Drawing.Size(648, 327);
                page.TabIndex = 2;
                // The designer adds four controls to tpnlWzdBase (header, two separators, footer),
                // so a fifth one can only be the previous page, and the last-added control is
                // removed before the new page goes in.
                if (this.tpnlWzdBase.Controls.Count > 4)
                {
                    this.tpnlWzdBase.Controls.RemoveAt((this.tpnlWzdBase.Controls.Count - 1));
                }
                // Column 0, row 2 is the content row, between the header separator in row 1 and
                // the footer separator in row 3.
                this.tpnlWzdBase.Controls.Add(page, 0, 2);

                // Focus goes to the page's first child control so keyboard input starts inside the
                // new page.
                if (page.Controls.Count > 0)
                {
                    page.Controls[0].Focus();
                }

                // The page model itself is passed as header info, and footer behavior is applied
                // only after the view sits in the layout, so any resulting footer refresh sees the
                // new page in place.
                UpdateHeaderInfo(data.CurrentPageModel);
                data.CurrentPageModel.SetPageFooterBehavior();
            }
        }

        /// <summary>
        /// Title example: a base text of "Setup 3.1" and a page title of "Options" give "Setup 3.1
        /// - Options".
        /// </summary>
        private void UpdateHeaderInfo(IWizardPageHeaderInfo headerInfo)
        {
            // A null header info fails this check, and is then dereferenced by the title and
            // banner lines that follow.
            Log.Summary.Require(null != headerInfo);

            this.Text = _wizardTitleBaseText + " - " + headerInfo.PageTitle;
                                 
            this.picWzdHdrBanner.Image = headerInfo.BannerImage;
        }

        /// <summary>
        /// Applies one page's footer state: header row height, visibility of the description host,
        /// text, enabled and visible state of each button, then the widths of the footer columns
        /// those buttons sit in.
        /// </summary>
        private void UpdateFooterInfo(IWizardPageFooterInfo footerInfo)
        {
            Log.Summary.Require(null != footerInfo);

            // The start page collapses the header row to height 0, so that page shows no header
            // banner; every other page gets a 75-pixel header.
            tpnlWzdBase.RowStyles[0].Height = data.CurrentPageModel.GetType() == typeof(StartPageNewModel) ? 0 : 75;
            // The action-description host is shown only on options pages and hidden on all others.
            if (data.CurrentPageModel.IsOptionsPage)
            {
                this.elementHostDescription.Visible = true;
            }
            else
            {
                this.elementHostDescription.Visible = false;
            }

            // Any of the button settings below may be overridden later by event handlers, for
            // example the closing logic disabling Cancel and Pause.
            btnPrevious.Enabled = footerInfo.IsEnableBackBtn;
            btnPrevious.Visible = footerInfo.IsVisibleBackBtn;
            btnPrevious.Text = footerInfo.BackBtnText;

            btnNext.Text = footerInfo.NextBtnText;
            btnNext.Enabled = footerInfo.IsEnableNextBtn;
            btnNext.Visible = footerInfo.IsVisibleNextBtn;

            btnCancel.Text = footerInfo.CancelBtnText;
            btnCancel.Enabled = footerInfo.IsEnableCancelBtn;
            // Keeps the window's close button in step with Cancel, so the title-bar close cannot
            // be used while Cancel is disabled.
            Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
            btnCancel.Visible = footerInfo.IsVisibleCancelBtn;

            // We need to set up these properties before showing the visibility of footer navigation panel
            //This is to calculate the columns width and then show automatically the tpnl panel
            this.btnPause.Text = footerInfo.PauseResumeBtnText;
            this.btnPause.Enabled = footerInfo.IsEnablePauseResumeBtn;
            // Pause is hidden on every footer update, whatever the footer info says, so the later
            // visibility check always collapses columns 9 and 10 here.
            this.btnPause.Visible = false;

            this.btnRetry.Text = footerInfo.RetryBtnText;
            this.btnRetry.Enabled = footerInfo.IsEnableRetryBtn;
            this.btnRetry.Visible = footerInfo.IsVisibleRetryBtn;


            // Only the whole navigation bar's visibility comes from footer info; the column widths
            // below are set either way.
            this.tpnlWzdFtrNavigation.Visible = footerInfo.IsVisibleNavigationBar;

            // this code helps in setting the size of the buttons to make 
            // sure that final design is intact in all UI languages

            using (Graphics graphics = this.CreateGraphics())
            {
                // Next sits in column 7. With measured width w it starts at 85 and changes as
                // follows: w above 100, for example 110, gives w + 25 = 135; w from 86 to 100
                // stays 85; w from 66 to 85 gives 110; w from 61 to 65 gives w + 25; w of 60 or
                // less stays 85.
                SizeF stringSize = graphics.MeasureString(btnNext.Text, btnNext.Font);

                this.tpnlWzdFtrNavigation.ColumnStyles[7].Width = 85;

                if ((int)stringSize.Width > 85)
                {
                    // Only widens when the text overflows 85 by more than 15 pixels; for example w
                    // = 95 leaves the column at 85.
                    if ((int)stringSize.Width - 85 > 15)
                        this.tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)stringSize.Width + 25;
                }
                else if (((int)stringSize.Width < 85) && ((int)stringSize.Width - 85 < 10 && 85 - (int)stringSize.Width < 20))
                {
                    // Because the first part of the condition already forces w below 85, only the
                    // gap under 20 matters, and the sum always reduces to 110; for example w = 70
                    // gives 70 + 25 + 15 = 110.
                    this.tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)stringSize.Width + 25 + (85 - (int)stringSize.Width);
                }
                else if ((int)stringSize.Width > 60)
                {
                    // Reached for w of 85 and from 61 to 65; w = 85 yields 110, matching the
                    // branch above it.
                    this.tpnlWzdFtrNavigation.ColumnStyles[7].Width = (int)stringSize.Width + 25;
                }

            }

            // Columns 9 (Pause) and 10 (its spacer) are collapsed to zero when Pause is hidden, so
            // Retry and Cancel move left instead of leaving a gap.
            if (!btnPause.Visible)
            {
                this.tpnlWzdFtrNavigation.ColumnStyles[9].Width = 0;
                this.tpnlWzdFtrNavigation.ColumnStyles[10].Width = 0;
            }
            else
            {
                this.tpnlWzdFtrNavigation.ColumnStyles[9].Width = 85;
                this.tpnlWzdFtrNavigation.ColumnStyles[10].Width = 5;
            }

            // Retry uses columns 11 and 12 the same way: 85 plus a 5-pixel spacer when shown,
            // otherwise both zero.
            if (!btnRetry.Visible)
            {
                this.tpnlWzdFtrNavigation.ColumnStyles[11].Width = 0;
                this.tpnlWzdFtrNavigation.ColumnStyles[12].Width = 0;
            }
            else
            {
                this.tpnlWzdFtrNavigation.ColumnStyles[11].Width = 85;
                this.tpnlWzdFtrNavigation.ColumnStyles[12].Width = 5;
            }


            using (Graphics graphics = this.CreateGraphics())
            {
                // Cancel's text is measured with Next's font. Column 13 is w + 25 once w + 20
                // exceeds 85 (w above 65, for example 70 gives 95), otherwise 85.
                SizeF stringSize = graphics.MeasureString(btnCancel.Text, btnNext.Font);

                if (((int)(stringSize.Width) + 20) > 85)
                    this.tpnlWzdFtrNavigation.ColumnStyles[13].Width = (int)stringSize.Width + 25;
                else
                {
                    this.tpnlWzdFtrNavigation.ColumnStyles[13].Width = 85;
                }
            }
        }

        /// <summary>
        /// Runs the full Next logic for a caller outside the form, including the start-page and
        /// options-page checks that can stop the move.
        /// </summary>
        public void ShowNextWizardPage()
        {
            this.btnNext_Click(this.btnNext, EventArgs.Empty);
        }

        /// <summary>
        /// Moves through data.MoveToWizardPage with target 2 from the current index; if that move
        /// fails, only Next is disabled and the shown page stays as it is.
        /// </summary>
        public void ShowInstallationPage()
        {
            if (data.MoveToWizardPage(data.CurrentPageIndex, 2))
            {
                LoadCurrentPageView();
            }
            else
            {
                btnNext.Enabled = false;
            }
        }

        /// <summary>
        /// Same pattern as ShowInstallationPage, with target 1.
        /// </summary>
        public void ShowLinksAndInformationPage()
        {
            if (data.MoveToWizardPage(data.CurrentPageIndex, 1))
            {
                LoadCurrentPageView();
            }
            else
            {
                btnNext.Enabled = false;
            }
        }

        #region Methods

        /// <summary>
        /// Wizard Workflows can be used very frequently and hence this function is created.
        /// </summary>
        public bool IsInstallationWorkflow
        {
            get
            {
                // DownloadOfflineForAdditionalTools is in both this set and the download set, so
                // that workflow counts as installation and download at once.
                return (data.CurrentWzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlineInstallation ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallation);
            }
        }

        /// <summary>
        /// Wizard Workflows can be used very frequently and hence this function is created.
        /// </summary>
        public bool IsDownloadWorkflow
        {
            get
            {
                // OfflineInstallationForAdvancedMode and DownloadOffline count as download but not
                // as installation, so they skip the start-page uninstall checks in btnNext_Click.
                return (data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlineInstallation ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdvancedMode ||
                        data.CurrentWzdWorkflowType == WizardWorkflowTypes.DownloadOffline);
            }
        }
        #endregion Methods

        #region Events
        /// <summary>
        /// Builds the title prefix, hooks data's events, shows the first page and then records
        /// whether an uninstall is needed; any exception is only logged, leaving the form open with
        /// whatever state it reached.
        /// </summary>
        private void FrmWizardBase_Load(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                Version autoBuilderVersion = null;
                // TryParse leaves the version null on failure, so the title placeholders are
                // filled only for a parsable version.
                Version.TryParse(GetAutomationBuilderReleasedVersion(), out autoBuilderVersion);

                if (null != autoBuilderVersion)
                {
                    _wizardTitleBaseText = InstallerProductResources.InstallerTitleName;
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Major}", autoBuilderVersion.Major.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Minor}", autoBuilderVersion.Minor.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Build}", autoBuilderVersion.Build.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Revision}", autoBuilderVersion.Revision.ToString());
                }
                Icon = Resources.Logo_DRAVEVIO;
                // Both events are hooked before the first move, so a footer refresh raised while
                // the first page loads is already handled by UpdateFooterInfo.
                data.OnRefreshNavigationControls += new EventHandler<PageFooterStateChangedEventArgs>(data_OnRefreshNavigationControls);
                data.OnSetupCompleted += new EventHandler(data_OnSetupCompleted);

                if (data.IsRunOnceInstance)
                {
                    // Steps forward at most WzdPagesCount times and loads only the first
                    // Processing page it reaches; pages passed on the way are never shown, and if
                    // no Processing page is found nothing is loaded at all.
                    for (int i = 0; i < data.WzdPagesCount; i++)
                    {
                        if (data.MoveToNextWizardPage() && data.CurrentPageType == WizardPageType.Processing)
                        {
                            LoadCurrentPageView();
                            break;
                        }
                    }
                }
                else
                {
                    if (data.MoveToNextWizardPage())
                    {
                        LoadCurrentPageView();
                    }
                }
                this.Activate();
                this.BringToFront();
                // Computed after the first page is on screen; only the start-page branch of
                // btnNext_Click reads it.
                this.IsUninstallActionNeeded = InstallerUtilities.CheckIfUninstallActionNeeded();
            }
            catch (Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to load wizard control!");
            }
        }

        /// <summary>
        /// Data raises this whenever a page's footer state changes; it forwards the new footer info
        /// to UpdateFooterInfo.
        /// </summary>
        private void data_OnRefreshNavigationControls(object sender, PageFooterStateChangedEventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                UpdateFooterInfo(e.PageFooterInfo);
            }
            catch (Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to update navigation control(s) state!");
            }
        }

        /// <summary>
        /// When data reports setup completed, the wizard advances exactly as if Next were clicked,
        /// with btnNext as the sender.
        /// </summary>
        private void data_OnSetupCompleted(object sender, EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                btnNext_Click(this.btnNext, e);
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to notify setup progress completed state!");
            }
        }

        /// <summary>
        /// Resizing can re-enable the system close button, so it is set again from Cancel's enabled
        /// state.
        /// </summary>
        private void FrmWizardBase_SizeChanged(object sender, EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                // If the wizard form got resized, we need to reset back the close button state
                // as winform doesnt honour this property while triggering system resize event.
                Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
            }
            catch (Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to update winform close button state during form resize!");
            }
        }

        /// <summary>
        /// Decides per page type whether closing is allowed; e.Cancel set to true keeps the form
        /// open.
        /// </summary>
        private void FrmWizardBase_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                // On Windows shutdown the resume status is saved and the close always proceeds
                // without any prompt.
                if (CloseReason.WindowsShutDown == e.CloseReason)
                {
                    Log.Summary.LogInformation("Windows shutdown is triggered and application is closing...");
                    data.SaveSetupResumedStatus();
                    e.Cancel = false;
                    return;
                }

                switch (data.CurrentPageType)
                {
                    // Before any work starts, a Yes lets the close proceed and a No cancels it.
                    case WizardPageType.None:
                    case WizardPageType.Start:
                    case WizardPageType.Intermediate:
                    {
                        string confirmMessage = String.Format(CultureInfo.CurrentUICulture,
                                                            Resources.Exit_AB_Installation);

                        DialogResult actionResult = Utility.AskYesNoConfirmation(confirmMessage, this.Text, this);

                        if (DialogResult.No == actionResult)
                        {
                            e.Cancel = true;
                        }
                        break;
                    }
                    // On download or uninstall progress pages the close is always cancelled. With
                    // Cancel enabled, a Yes disables Cancel, Pause and the title-bar close and
                    // pauses the running thread; with Cancel disabled, the user only sees a wait
                    // message.
                    case WizardPageType.Download:
                    case WizardPageType.ProcessingUninstall:
                    {
                        string confirmMessage =
                            data.CurrentPageType == WizardPageType.Download ?
                            Resources.Abort_AB_Download_Process : Resources.Abort_AB_Uninstall_Process;

                        if (btnCancel.Enabled)
                        {
                            string mergeString = string.Format(CultureInfo.CurrentUICulture, confirmMessage);
                            DialogResult actionResult = Utility.AskYesNoConfirmation(mergeString, this.Text, this);
                            if (DialogResult.Yes == actionResult)
                            {
                                btnCancel.Enabled = false;
                                btnPause.Enabled = false;
                                Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);

                                data.PauseSetupRunningThread();
                            }
                        }
                        else
                        {
                            string mergeString = string.Format(CultureInfo.CurrentUICulture, Resources.Wait_AB_Installation_Process);
                            Utility.DisplayMessage(mergeString, this.Text, this);
                        }
                        e.Cancel = true;
                        break;
                    }
                    // Same handling as the progress case above, except the page type is read again
                    // after the modal question returns and the thread is paused only if that page
                    // is not yet Finish.
                    case WizardPageType.Processing:
                    {
                        string confirmMessage = Resources.Abort_AB_Installation_Process;

                        if (btnCancel.Enabled)
                        {
                            string mergeString = string.Format(CultureInfo.CurrentUICulture, confirmMessage);
                            DialogResult actionResult = Utility.AskYesNoConfirmation(mergeString, this.Text, this);
                            if (DialogResult.Yes == actionResult)
                            {
                                if (data.CurrentPageType != WizardPageType.Finish)
                                {
                                    btnCancel.Enabled = false;
                                    btnPause.Enabled = false;
                                    Utility.EnableWinCloseButton(this.Handle, this.btnCancel.Enabled);
                                    data.PauseSetupRunningThread();
                                }
                            }
                        }
                        else
                        {
                            string mergeString = string.Format(CultureInfo.CurrentUICulture, Resources.Wait_AB_Installation_Process);
                            Utility.DisplayMessage(mergeString, this.Text, this);
                        }
                        e.Cancel = true;
                        break;
                    }
                    // On Finish the follow-up processes are launched for every close reason, while
                    // temporary folders are deleted only when the user closed the window.
                    case WizardPageType.Finish:
                    {
                        //before exit check what the user wants to after finish - AB or AB ST
                        data.LaunchProcessesOnFinish();

                        if (e.CloseReason == CloseReason.UserClosing)
                        {
                            // Deletes the folder the packages were extracted into, if that path
                            // was recorded.
                            if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath))
                            {
                                //now user clicked finish button, delete the AB zip files extracted folder
                                Utility.DeleteFolder(InstallerDataMgr.Instance.PackagesExtractedScopePath, true);
                            }

                            // The directory holding the backup setup executable is deleted, not
                            // just the file itself.
                            if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.SetUpTempBackupExePath))
                            {
                                //now user clicked finish button, delete RenviLia copy data
                                Utility.DeleteFolder(Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath), true);
                            }
                        }
                        break;
                    }
                    default:
                    {
                        // Any page type not listed above fails this check and the close is not
                        // cancelled, so the form closes.
                        Log.Summary.Require(false,
                        string.Format(CultureInfo.CurrentUICulture,
                        "The given pagetype: {0} is not handled programatically!", data.CurrentPageType.ToString()));
                        break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to close wizard application!");
            }
            finally
            {
                // This runs only when the close goes ahead; attempts where e.Cancel was set leave
                // the form open and the instances running.
                if (!e.Cancel)
                    SilentPackageManagerInstanceManager.ShutDownAllInstances(true);
            }
        }

        /// <summary>
        /// Asks first; on Yes the model is reset before the view reloads, so LoadUIData shows the
        /// default values.
        /// </summary>
        private void btnResetToDefault_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                // Pop-up message  to user - warning losing settings,
                // then action depends on user.
                DialogResult actionResult = Utility.AskYesNoConfirmation(Resources.Info_Reset, this);
                if (DialogResult.Yes == actionResult)
                {
                    data.CurrentPageModel.ResetModelDataToDefault();
                    data.CurrentPageView.LoadUIData();
                }
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to reset page UI data in wizard control!");
            }
        }

        /// <summary>
        /// Rewinds data's page index and moves forward once; if that move fails, both Previous and
        /// Next are disabled.
        /// </summary>
        private void btnStart_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                data.ResetWizardPageIndex();

                if (data.MoveToNextWizardPage())
                {
                    LoadCurrentPageView();
                }
                else
                {
                    btnPrevious.Enabled = false;
                    btnNext.Enabled = false;
                }
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to load first page in wizard control!");
            }
        }

        /// <summary>
        /// Checks a return to the start page and a return to the finish page first, jumping there
        /// with MoveToWizardPage targets 0 and 4; otherwise it steps back one page and disables
        /// Previous when that is not possible.
        /// </summary>
        private void btnPrevious_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                if (data.IsPreviousPageStart())
                {
                    if (data.MoveToWizardPage(data.CurrentPageIndex, 0))
                    {
                        LoadCurrentPageView();
                    }
                }
                else if (data.IsPreviousPageFinish())
                {
                    if (data.MoveToWizardPage(data.CurrentPageIndex, 4))
                    {
                        LoadCurrentPageView();
                    }
                }
                else
                {
                    if (data.MoveToPreviousWizardPage())
                    {
                        LoadCurrentPageView();
                    }
                    else
                    {
                        btnPrevious.Enabled = false;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to load previous page in wizard control!");
            }
        }

        /// <summary>
        /// Applies the start-page uninstall decision and the options-page checks, any of which can
        /// return early and leave the current page in place, then moves forward in one of three
        /// ways depending on workflow and page type.
        /// </summary>
        private void btnNext_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                // we have to pop up an error when both RenviLia and ABDAB setup has to update
                // AB installer latest version is installed in the system
                // ABDAB setup has latest version: So Update Available.
                if (data.CurrentPageModel.GetType() == typeof(StartPageNewModel) && this.IsInstallationWorkflow)
                {
                    if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                    {
                        // For the additional-tools workflows, an existing or newer installation
                        // gives a Yes/No question whose default is No; No returns and the wizard
                        // stays on the start page.
                        if (data.CurrentWzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools
                            || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                        {
                            if (this.IsUninstallActionNeeded == IsUninstallActionNeeded.NeedsToUninstall ||
                                this.IsUninstallActionNeeded == IsUninstallActionNeeded.AlreadyNewerVerInstalled) 
                            {
                                if (MessageBox.Show(this, Resources.QuestionOtherABVersionInstalledForAdditionalTools, Utility.GetApplicationName(),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    this.skipUninstallationInInstall = true;
                                    this.skipSharedComponentsForAdditionalTools = true;
                                }
                                else
                                    return;
                            }
                            else 
                            {
                                this.skipUninstallationInInstall = true;
                            }
                        }
                        else
                        {
                            // In the other installation workflows an installation that needs
                            // removing turns uninstall-before-install on, a newer installed
                            // version shows a warning and stops, and every other result skips the
                            // uninstall.
                            if (this.IsUninstallActionNeeded == IsUninstallActionNeeded.NeedsToUninstall)
                            {
                                this.skipUninstallationInInstall = false;
                            }
                            else if (this.IsUninstallActionNeeded == IsUninstallActionNeeded.AlreadyNewerVerInstalled)
                            {
                                Utility.ShowWarningDialog(InstallerProductResources.AlreadyNewerVersionExists, Utility.GetApplicationName(), this);
                                return;
                            }
                            else
                            {
                                this.skipUninstallationInInstall = true;
                            }
                        }
                    }
                    else
                    {
                        // Without the builder-specific action, no uninstall ever happens before
                        // installing.
                        this.skipUninstallationInInstall = true;
                    }
                }
                
                // we need to pass the flag to InstallationPageView to use for generating order json list for AB components.
                if (null != data.CurrentPageModel && data.CurrentPageModel.GetType() == typeof(InstallationPageModel))
                {                    
                    // The shared-components flag is copied only when the page currently shown is
                    // an InstallationPageModel, before this click moves anywhere.
                    data.CurrentPageModel.SkipSharedComponentsForAdditionalTools = this.skipSharedComponentsForAdditionalTools;
                }

                //while on options page
                if (null != data.CurrentPageModel && data.CurrentPageModel.GetType() == typeof(OptionsPageModel))
                {
                    //verify product options before jumping to installation/download page
                    OptionsPageModel optPageModel = data.CurrentPageModel as OptionsPageModel;

                    // A failed selection check returns without a message here, so any feedback has
                    // to come from the controller.
                    if (!optPageModel.Controller.ValidateOptionSelection())
                    {
                        return;
                    }

                    // IsDiskSpaceAvailable also fills both disk fields, which is why they can be
                    // formatted into the error right after it returns false.
                    if (!IsDiskSpaceAvailable())
                    {
                        string strRequiredSpace = Utility.FormatByteSize(requiredDiskSpace);
                        string strAvailableSpace = Utility.FormatByteSize(freeDiskSpace);
                        string errMessage = string.Format(Resources.Error_Msg_LowDiskSpace, strRequiredSpace, strAvailableSpace);
                        Utility.ShowErrorDialog(errMessage, null);
                        return;
                    }

                    // Download workflows need a network adapter reported as available; the check
                    // does not prove internet access.
                    if (IsDownloadWorkflow && !NetworkInterface.GetIsNetworkAvailable())
                    {
                        Utility.ShowErrorDialog(Resources.InternetConnectionErrorMessage, null);
                        return;
                    }

                    if (data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlineInstallation
                        || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
                    {
                        // pop-up message if user don't want to uninstall, and wants select partial components
                        if (!this.skipUninstallationInInstall)
                        {
                            // Cancel on the uninstall-all warning stays on the options page, while
                            // OK falls through to the normal move forward.
                            if(DialogResult.OK != Utility.AskOkCancelConfirmation(Resources.WarningUninstallAll, Utility.GetApplicationName(), this))
                                return;
                        }
                        else
                            data.MoveToNextWizardPage();
                    }

                }

                // For offline download workflows the Next click on the download page walks forward
                // to Finish, marks installation as skipped and has the finish view copy the
                // offline installation data.
                if(data.CurrentPageType == WizardPageType.Download &&
                    (data.CurrentWzdWorkflowType == WizardWorkflowTypes.DownloadOffline
                    || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdvancedMode))
                {
                    for (int i = 0; i < data.WzdPagesCount; i++)
                    {
                        // Intermediate pages are passed over without being loaded; the loop is
                        // capped at WzdPagesCount steps.
                        if (data.MoveToNextWizardPage() && data.CurrentPageType == WizardPageType.Finish)
                        {
                            data.CurrentPageModel.IsInstallationPageSkipped = true;
                            this.LoadCurrentPageView();
                            ((FinishPageView)data.CurrentPageView).CopyOfflineInstallationData();
                            break;
                        }
                    }
                }
                else if(data.CurrentPageModel.IsInstallationPageSkipped && 
                    (data.CurrentPageType == WizardPageType.Download || 
                    data.CurrentPageType == WizardPageType.ProcessingUninstall))
                {
                    // Records whether the page being left was the uninstall progress page, so the
                    // finish page can tell an aborted uninstall apart.
                    bool isUninstallProgressPage = false;
                    if(data.CurrentPageType == WizardPageType.ProcessingUninstall)
                        isUninstallProgressPage = true;

                    for (int i = 0; i < data.WzdPagesCount; i++)
                    {
                        if (data.MoveToNextWizardPage() && data.CurrentPageType == WizardPageType.Finish)
                        {
                            data.CurrentPageModel.IsUninstallProcessAborted = isUninstallProgressPage;
                            data.CurrentPageModel.IsInstallationPageSkipped = true;
                            this.LoadCurrentPageView();
                            break;
                        }
                    }
                }
                else if (data.MoveToNextWizardPage())
                {
                    // Set on the newly reached page's model, the inverse of the skip flag: true
                    // means this installation follows an uninstall of everything.
                    data.CurrentPageModel.IsInstallationAfterUninstallAll = !this.skipUninstallationInInstall;
                    LoadCurrentPageView();

                    // to hide, show the buttons in the ActionDescription User Control.
                    UpdateFooterInfo(data.CurrentPageModel);                    
                }
                else
                {
                    // No further page exists, so Next is disabled and the current page stays
                    // shown.
                    btnNext.Enabled = false;
                }
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to load next page in wizard control!");
            }
        }

        /// <summary>
        /// All closing rules live in FormClosing; this only starts a close, and the same path runs
        /// for Esc because this button is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                this.Close();
            }
            catch (System.Exception exc)
            {
                // This is critical exception and we can't really proceed,
                // as application is not functional then.
                Log.Summary.LogError(exc, "Failed to close wizard control!");
            }
        }

        /// <summary>
        /// Advances one page with no checks; a failed move does nothing.
        /// </summary>
        private void btnDownload_Click(System.Object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                if (data.MoveToNextWizardPage())
                {
                    LoadCurrentPageView();
                }
            }
            catch (System.Exception exc)
            {
                Log.Summary.LogError(exc, "Failed to load download page in wizard control!");
            }
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            try
            {
                // The direction is chosen by comparing the button text with
                // Resources.Button_Pause, so the text set from PauseResumeBtnText in
                // UpdateFooterInfo must match these resource strings for the toggle to work.
                if (btnPause.Text == Resources.Button_Pause)
                {
                    data.PauseDownloadThread(true);
                }
                else
                {
                    data.PauseDownloadThread(false);
                }

                // The label is flipped only after PauseDownloadThread returns; if that call
                // throws, the text keeps its old value.
                btnPause.Text = (btnPause.Text == Resources.Button_Pause) ?
                    Resources.Button_Resume : Resources.Button_Pause;

            }
            catch (System.Exception exc)
            {
                Log.Summary.LogError(exc, "Failed to load download page in wizard control!");
                return;
            }
        }
        #endregion Events

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is disposed here; the page views placed in
            // the layout are owned as child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWizardBase));
            this.btnPrevious = new System.Windows.Forms.Button();
            this.tpnlWzdFtrNavigation = new System.Windows.Forms.TableLayoutPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnRetry = new System.Windows.Forms.Button();
            this.lblWzdFtrSeparator = new System.Windows.Forms.Label();
            this.tpnlWzdBase = new System.Windows.Forms.TableLayoutPanel();
            this.lblWzdHdrSeparator = new System.Windows.Forms.Label();
            this.tpnlHeaderMain = new System.Windows.Forms.TableLayoutPanel();
            this.tplnHeaderTitle = new System.Windows.Forms.TableLayoutPanel();
            this.lblHeaderProductName = new System.Windows.Forms.Label();
            this.lblHeaderSlogan = new System.Windows.Forms.Label();
            this.picWzdHdrBanner = new System.Windows.Forms.PictureBox();
            this.elementHostDescription = new System.Windows.Forms.Integration.ElementHost();
            this.actionDescriptions1 = new DRAVEVIO.SolbeBex.Installer.Pages.View.ActionDescriptions();
            this.tpnlWzdFtrNavigation.SuspendLayout();
            this.tpnlWzdBase.SuspendLayout();
            this.tpnlHeaderMain.SuspendLayout();
            this.tplnHeaderTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWzdHdrBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Text = Resources.btnPreviousText;
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // tpnlWzdFtrNavigation
            // 
            this.tpnlWzdFtrNavigation.BackgroundImage = Resources.Footer;
            resources.ApplyResources(this.tpnlWzdFtrNavigation, "tpnlWzdFtrNavigation");
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnNext, 7, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnCancel, 13, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.elementHostDescription, 0, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnPause, 9, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnPrevious, 5, 1);
            this.tpnlWzdFtrNavigation.Controls.Add(this.btnRetry, 11, 1);
            this.tpnlWzdFtrNavigation.Name = "tpnlWzdFtrNavigation";
            // 
            // btnNext
            // 
            this.btnNext.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Text = Resources.btnNextText;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = Resources.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Text = Resources.btnPauseText;
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnRetry
            // 
            this.btnRetry.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnRetry, "btnRetry");
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.UseVisualStyleBackColor = false;
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // lblWzdFtrSeparator
            // 
            resources.ApplyResources(this.lblWzdFtrSeparator, "lblWzdFtrSeparator");
            this.lblWzdFtrSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWzdFtrSeparator.Name = "lblWzdFtrSeparator";
            // 
            // tpnlWzdBase
            // 
            this.tpnlWzdBase.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tpnlWzdBase, "tpnlWzdBase");
            this.tpnlWzdBase.Controls.Add(this.tpnlWzdFtrNavigation, 0, 4);
            this.tpnlWzdBase.Controls.Add(this.lblWzdHdrSeparator, 0, 1);
            this.tpnlWzdBase.Controls.Add(this.lblWzdFtrSeparator, 0, 3);
            this.tpnlWzdBase.Controls.Add(this.tpnlHeaderMain, 0, 0);
            this.tpnlWzdBase.Name = "tpnlWzdBase";
            // 
            // lblWzdHdrSeparator
            // 
            resources.ApplyResources(this.lblWzdHdrSeparator, "lblWzdHdrSeparator");
            this.lblWzdHdrSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWzdHdrSeparator.Name = "lblWzdHdrSeparator";
            // 
            // tpnlHeaderMain
            // 
            resources.ApplyResources(this.tpnlHeaderMain, "tpnlHeaderMain");
            this.tpnlHeaderMain.Controls.Add(this.tplnHeaderTitle, 0, 0);
            this.tpnlHeaderMain.Controls.Add(this.picWzdHdrBanner, 1, 0);
            this.tpnlHeaderMain.Name = "tpnlHeaderMain";
            // 
            // tplnHeaderTitle
            // 
            resources.ApplyResources(this.tplnHeaderTitle, "tplnHeaderTitle");
            this.tplnHeaderTitle.Controls.Add(this.lblHeaderProductName, 0, 0);
            this.tplnHeaderTitle.Controls.Add(this.lblHeaderSlogan, 0, 1);
            this.tplnHeaderTitle.Name = "tplnHeaderTitle";
            // 
            // lblHeaderProductName
            // 
            this.lblHeaderProductName.AutoEllipsis = true;
            resources.ApplyResources(this.lblHeaderProductName, "lblHeaderProductName");
            this.lblHeaderProductName.BackColor = System.Drawing.SystemColors.Window;
            this.lblHeaderProductName.ForeColor = System.Drawing.Color.FromArgb(0, 40, 151);
            this.lblHeaderProductName.Name = "lblHeaderProductName";
            // 
            // lblHeaderSlogan
            // 
            resources.ApplyResources(this.lblHeaderSlogan, "lblHeaderSlogan");
            this.lblHeaderSlogan.BackColor = System.Drawing.SystemColors.Window;
            this.lblHeaderSlogan.ForeColor = System.Drawing.Color.FromArgb(0, 90, 222);
            this.lblHeaderSlogan.Name = "lblHeaderSlogan";
            // 
            // picWzdHdrBanner
            // 
            this.picWzdHdrBanner.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picWzdHdrBanner, "picWzdHdrBanner");
            this.picWzdHdrBanner.Name = "picWzdHdrBanner";
            this.picWzdHdrBanner.TabStop = false;
            // 
            // elementHostDescription
            // 
            this.elementHostDescription.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.elementHostDescription, "elementHostDescription");
            this.elementHostDescription.Name = "elementHostDescription";
            this.tpnlWzdFtrNavigation.SetRowSpan(this.elementHostDescription, 2);
            this.elementHostDescription.Child = this.actionDescriptions1;
            // 
            // FrmWizardBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tpnlWzdBase);
            this.Name = "FrmWizardBase";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmWizardBase_FormClosing);
            this.Load += new System.EventHandler(this.FrmWizardBase_Load);
            this.SizeChanged += new System.EventHandler(this.FrmWizardBase_SizeChanged);
            this.tpnlWzdFtrNavigation.ResumeLayout(false);
            this.tpnlWzdBase.ResumeLayout(false);
            this.tpnlWzdBase.PerformLayout();
            this.tpnlHeaderMain.ResumeLayout(false);
            this.tpnlHeaderMain.PerformLayout();
            this.tplnHeaderTitle.ResumeLayout(false);
            this.tplnHeaderTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWzdHdrBanner)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Compares free space on drive C with the total the options controller requires, storing
        /// both values in the fields for the caller's error message.
        /// </summary>
        private bool IsDiskSpaceAvailable()
        {
            freeDiskSpace = Utility.AvailableCdriveSpaceToUser();
            Log.Summary.LogInformation("Free space available in C drive {0}", Utility.FormatByteSize(freeDiskSpace));

            // Assumes the current page is the options page; btnNext_Click calls this only in that
            // branch.
            OptionsPageModel opPageModel = data.CurrentPageModel as OptionsPageModel;
            requiredDiskSpace = opPageModel.Controller.GetRequiredDiskSpace();
            
            Log.Summary.LogInformation("Free space available in C drive {0}", Utility.FormatByteSize(freeDiskSpace));
            Log.Summary.LogInformation("Required disk space to install the selected options in C drive: {0}", Utility.FormatByteSize(requiredDiskSpace));

            // Free space must be strictly greater than the requirement; equal amounts count as not
            // enough.
            if (freeDiskSpace > requiredDiskSpace)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Supplies the version string that Load parses into the window title.
        /// </summary>
        private string GetAutomationBuilderReleasedVersion()
        {
            return InstallerDataMgr.Instance.GetDriveApplicationBuilderReleasedVersion();
        }

        /// <summary>
        /// Acts only when the current view is exactly DownloadIntegrityExtractPageView; Retry stays
        /// disabled until a later footer update sets it from IsEnableRetryBtn.
        /// </summary>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (data.CurrentPageView != null && data.CurrentPageView.GetType() == typeof(DownloadIntegrityExtractPageView))
            {
                btnRetry.Enabled = false;
                ((DownloadIntegrityExtractPageView)data.CurrentPageView).DownloadFailedPackages();
            }
        }

        private System.Windows.Forms.Button btnPrevious;
        /// <summary>
        /// Footer grid: column 0 holds the description host spanning two rows, then Previous in 5,
        /// Next in 7, Pause in 9, Retry in 11 and Cancel in 13, with the columns after Pause and
        /// Retry acting as spacers.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tpnlWzdFtrNavigation;
        /// <summary>
        /// Main grid rows: 0 header, 1 header separator, 2 page view, 3 footer separator, 4 footer;
        /// LoadCurrentPageView relies on it holding exactly these four designer controls plus the
        /// page.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tpnlWzdBase;
        private System.Windows.Forms.Label lblWzdFtrSeparator;
        private System.Windows.Forms.Label lblWzdHdrSeparator;
        /// <summary>
        /// Hosts the actionDescriptions1 control in the footer; UpdateFooterInfo makes it visible
        /// only on options pages.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHostDescription;
        private DRAVEVIO.SolbeBex.Installer.Pages.View.ActionDescriptions actionDescriptions1;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.TableLayoutPanel tpnlHeaderMain;
        private System.Windows.Forms.TableLayoutPanel tplnHeaderTitle;
        private System.Windows.Forms.PictureBox picWzdHdrBanner;
        private System.Windows.Forms.Label lblHeaderProductName;
        private System.Windows.Forms.Label lblHeaderSlogan;
        private System.Windows.Forms.Button btnRetry;
        private System.ComponentModel.IContainer components = null;
        #endregion // Windows Form Designer generated code
    }
}
