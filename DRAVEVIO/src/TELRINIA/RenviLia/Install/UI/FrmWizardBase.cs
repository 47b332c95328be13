/*
 * Runs a multi-page installer wizard in one form. The form has a fixed frame (header, two
 * separators and a footer navigation bar) and swaps the current page view in and out of the
 * central table cell. Navigation state lives in the FrmWizardBaseData object passed to the
 * constructor. Each button handler asks that object to move forward, back or to a page type, and
 * on success LoadCurrentPageView docks the new view, refreshes the header and asks the page model
 * to set its footer behaviour. Footer state comes back through the OnRefreshNavigationControls
 * event, which UpdateFooterInfo turns into button texts, visibility and column widths. The Load
 * handler subscribes to the data events and shows the first page, and the FormClosing handler
 * decides per page type whether a close is confirmed, blocked or followed by cleanup.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using System.Drawing;
using DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Resources;
using DRAVEVIO.TELRINIA.RenviLia.Exceptions;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using System.Net.NetworkInformation;
using System.IO;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.Helper;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.UI
{
    /// <summary>
    /// Wizard control class, which implements the base operations of wizard control components 
    /// and provides API's to update/manage individual page controls.
    /// </summary>
    public class FrmWizardBase : Form
    {
        #region Class data members

        /// <summary>
        /// Bytes needed by the selected options. IsDiskSpaceAvailable sets it, and btnNext_Click
        /// formats it into the low-disk-space error only after that check has failed.
        /// </summary>
        private long requiredDiskSpace;

        /// <summary>
        /// Free bytes on the target drive, set by IsDiskSpaceAvailable together with
        /// requiredDiskSpace; both are read only after that method has run.
        /// </summary>
        private long freeDiskSpace;

        /// <summary>
        /// Holds the result of InstallerUtilities.CheckIfUninstallActionNeeded, stored as the last
        /// step of the Load handler. btnNext_Click compares it with PreviousVersions and
        /// NewerVersionMgmtTool; if Load fails before that step, the field keeps its default value.
        /// </summary>
        private IsUninstallActionNeeded IsUninstallActionNeeded;

        /// <summary>
        /// Internal reference used to provide current wizard page UI data.
        /// </summary>
        private FrmWizardBaseData data = null;

        /// <summary>
        /// Starts true and is reassigned by the start-page branch of btnNext_Click, where it
        /// becomes false only when previous versions must be uninstalled. Its negation is copied
        /// into IsInstallationAfterUninstallAll of the page reached by a plain forward move.
        /// </summary>
        private bool skipUninstallationInInstall = true;

        /// <summary>
        /// Flag to indicate if shared components should be skipped while installing additional tools
        /// </summary>
        private bool skipSharedComponentsForAdditionalTools = false;

        /// <summary>
        /// Base text to be displayed in application title bar
        /// </summary>
        private string _wizardTitleBaseText = string.Empty;

        #endregion

        #region Wizard control constructor

        /// <summary>
        /// Parameterized constructor, to initialize the wizard control creation class 
        /// with the given wizard parameters.
        /// </summary>
        /// <param name="wzdFrmData">User interface related wizard lifetime data(to be used) during wizard control updation.</param>
        public FrmWizardBase(FrmWizardBaseData wzdFrmData)
        {
            // Wizard parameters
            data = wzdFrmData;

            // Initialize wiazard controls
            InitializeComponent();

            //Update all the controls, which are not linked to our DRAVEVIO Resource file
            lblHeaderProductName.Text = Installer.ProductResources.InstallerProductResources.ToolName;
            // These label texts are assigned after InitializeComponent because the label fields
            // are only created there and are still null before that call.
            lblHeaderSlogan.Text = Installer.ProductResources.InstallerProductResources.HeaderSloganText;
        }

        #endregion

        #region Wizard page control related API's

        /// <summary>
        /// Show current wizard page control
        /// </summary>
        private void LoadCurrentPageView()
        {
            // page updation, as well as page ui controls addition to wizard panel 
            if (data.CurrentPageView != null && typeof(UserControl) == data.CurrentPageView.GetType().BaseType)
            {
                // The condition above admits only views whose direct base type is UserControl. A
                // view that derives from a subclass of UserControl fails the check, and then
                // nothing is shown and the header is not updated.
                var view = (UserControl)data.CurrentPageView;

                // With Dock set to Fill the table cell decides the final bounds, so the Location
                // and Size below are only initial values until layout runs.
                view.Dock = DockStyle.Fill;
                view.Location = new System.Drawing.Point(3, 70);
                view.Size = new System.Drawing.Size(648, 327);
                view.TabIndex = 2;

                // Row 2 of tpnlWzdBase is the content row. In InitializeComponent the header panel
                // sits in row 0, the separators in rows 1 and 3, and the navigation bar in row 4.
                tpnlWzdBase.Controls.Add(view, 0, 2);

                // We're relying on the fact that at all times there are four fixed controls in this tpnlWzdBase plus the current view.
                // If the number of controls is higher then there must have been controls added in a previous call of this method.
                // Those controls must be removed before adding a new one. We're removing the penultimate one because the final one is 
                // the newly added view
                if (tpnlWzdBase.Controls.Count > 5)
                {
                    // Example: the first page load gives four fixed controls plus one view, a
                    // count of 5, so nothing is removed. The next load appends a sixth control,
                    // and index Count - 2 = 4 is then the old view, because the new view sits
                    // last.
                    tpnlWzdBase.Controls.RemoveAt(tpnlWzdBase.Controls.Count - 2);
                }

                // Set the focus on the first wizard page control that can be given focus
                if (view.Controls.Count != 0)
                {
                    // Focuses the control at index 0 of the view's Controls collection, which need
                    // not be the first control in tab order.
                    view.Controls[0].Focus();
                }

                // UI updation based on current activated page information
                UpdateHeaderInfo(data.CurrentPageModel);

                // Set the Page footer for every activated page
                data.CurrentPageModel.SetPageFooterBehavior();
            }
        }

        /// <summary>
        /// Update wizard header controls based on current wizard view's header information.
        /// </summary>
        /// <param name="headerInfo">Wizard page header UI information</param>
        private void UpdateHeaderInfo(IWizardPageHeaderInfo headerInfo)
        {
            // The page title is appended to _wizardTitleBaseText. For example, a base of "Setup
            // 3.2" and a PageTitle of "Options" give "Setup 3.2 - Options". While the base is
            // still empty the title starts with " - ".
            Log.Detailed.Require(headerInfo != null);

            // Update title
            this.Text = _wizardTitleBaseText + " - " + headerInfo.PageTitle;

            //Update banner
            picWzdHdrBanner.Image = headerInfo.BannerImage;
        }

        /// <summary>
        /// Update wizard footer controls based on current wizard view's footer information.
        /// </summary>
        /// <param name="footerInfo">Wizard page footer UI information</param>
        private void UpdateFooterInfo(IWizardPageFooterInfo footerInfo)
        {
            // Called with the footer info carried by the refresh event, and also from
            // btnNext_Click with the current page model itself, so the model serves as the
            // IWizardPageFooterInfo there.
            Log.Detailed.Require(footerInfo != null);

            // Hide the header row for the start page
            tpnlWzdBase.RowStyles[0].Height = (data.CurrentPageModel.GetType() == typeof(StartPageNewModel)) ? 0 : 75;

            //To show short description only in landing(options) page
            if (data.CurrentPageModel.IsOptionsPage)
            {
                // The description host is visible only while the current model reports
                // IsOptionsPage; on every other page it is hidden.
                elementHostDescription.Visible = true;
            }
            else
                elementHostDescription.Visible = false;

            // Previous button update       
            btnPrevious.Enabled = footerInfo.IsEnableBackBtn;
            btnPrevious.Visible = footerInfo.IsVisibleBackBtn;
            btnPrevious.Text = footerInfo.BackBtnText;

            // Next/Start button update
            btnNext.Text = footerInfo.NextBtnText;
            btnNext.Enabled = footerInfo.IsEnableNextBtn;
            btnNext.Visible = footerInfo.IsVisibleNextBtn;

            // Cancel button update
            btnCancel.Text = footerInfo.CancelBtnText;
            btnCancel.Enabled = footerInfo.IsEnableCancelBtn;
            // Passes the window handle and Cancel's enabled state to Utility.EnableWinCloseButton,
            // so the title-bar close control follows the Cancel button every time the footer is
            // refreshed.
            Utility.EnableWinCloseButton(this.Handle, btnCancel.Enabled);
            btnCancel.Visible = footerInfo.IsVisibleCancelBtn;

            // Pause button update
            btnPause.Text = footerInfo.PauseResumeBtnText;
            btnPause.Enabled = footerInfo.IsEnablePauseResumeBtn;
            // Pause can be shown only on the Install page during an
            // AutomationBuilderSpecificAction run. On other pages the footer's visibility flag is
            // ignored and the button stays hidden, which also collapses its columns further down.
            btnPause.Visible = ((data.CurrentPageType == WizardPageType.Install) && (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)) ? footerInfo.IsVisiblePauseResumeBtn : false;

            // Retry button update
            btnRetry.Text = footerInfo.RetryBtnText;
            btnRetry.Enabled = footerInfo.IsEnableRetryBtn;
            btnRetry.Visible = footerInfo.IsVisibleRetryBtn;
            // Hiding the navigation table also hides every button and the description host,
            // because they are all cells of that table.
            tpnlWzdFtrNavigation.Visible = footerInfo.IsVisibleNavigationBar;

            // These column indexes match the positions used in InitializeComponent: Previous in 5,
            // Next in 7, Pause in 9, Retry in 11 and Cancel in 13. The even columns between them
            // act as gaps, which is why a hidden button also zeroes the column after it.
            int retryBtnMaxWidth = 92;
            int btnWidthMargin = 28;
            int nextButtonClickColumnIndex = 7;
            int pauseButtonClickColumnIndex = 9;
            int pauseButtonColumnWidth = 85;
            int retryButtonClickColumnIndex = 11;
            int retryButtonColumnWidth = 85;
            int cancelButtonColumnWidth = 85;
            // Adapt "Next" button width to the text displayed within button(if necessary)
            tpnlWzdFtrNavigation.ColumnStyles[nextButtonClickColumnIndex].Width = retryBtnMaxWidth;
            // The Next column was just reset to 92 px, so a width widened for an earlier page's
            // longer text does not carry over. MeasureString then sizes the current text in the
            // button's own font.
            using (var graphics = CreateGraphics())  //Fetch graphics context directly from wizard screen
            {
                SizeF sizeOfText = graphics.MeasureString(btnNext.Text, btnNext.Font);
                // Worked cases for the branches, using the measured width truncated to int: 92 px
                // or more gets width + 28 (100 gives 128). Widths from 73 to 91 px all end at 92 +
                // 28 = 120. Widths from 65 to 72 px get width + 28. Widths of 64 px or less keep
                // 92.
                if (sizeOfText.Width >= retryBtnMaxWidth) // If str can't fit within this width, expand button size
                {
                    // The 28 px margin is added to the measured text so the text keeps clear of
                    // the button edges.
                    tpnlWzdFtrNavigation.ColumnStyles[nextButtonClickColumnIndex].Width = (int)sizeOfText.Width + btnWidthMargin;
                }
                else if ((int)sizeOfText.Width < retryBtnMaxWidth && ((int)sizeOfText.Width - retryBtnMaxWidth) < 10 && ((retryBtnMaxWidth - (int)sizeOfText.Width) < 20))
                {
                    // If "Next" button text length is less than 'retryBtnMaxWidth' by less than '20',
                    // then further increase the "Next" button width by an amount of ('retryBtnMaxWidth' - text length)
                    // Ex: if str.len = retryBtnMaxWidth - 5, then add "retryBtnMaxWidth - (retryBtnMaxWidth - 5)"
                    tpnlWzdFtrNavigation.ColumnStyles[nextButtonClickColumnIndex].Width = (int)sizeOfText.Width + btnWidthMargin + (retryBtnMaxWidth - (int)sizeOfText.Width);
                }
                else if ((int)sizeOfText.Width > (retryBtnMaxWidth - btnWidthMargin)) // Shrink button size based on presence of characters in text
                {
                    // Reached only for measured widths of 65 to 72 px, because wider texts took a
                    // branch above; the result is 93 to 100 px.
                    tpnlWzdFtrNavigation.ColumnStyles[nextButtonClickColumnIndex].Width = (int)sizeOfText.Width + btnWidthMargin;
                }
            }

            // If "Pause" button is hidden, adjust its col width so that the rest of controls are not disturbed.
            if (!btnPause.Visible)
            {
                // Zeroes both the Pause column and the 5 px gap after it, so the buttons to its
                // right close up without a hole.
                tpnlWzdFtrNavigation.ColumnStyles[pauseButtonClickColumnIndex].Width = 0;
                tpnlWzdFtrNavigation.ColumnStyles[pauseButtonClickColumnIndex + 1].Width = 0;
            } // Else, ensure that right col width values are set for the control against col indexes
            else
            {
                // Restores 85 px and the 5 px gap, because an earlier page may have zeroed them
                // when Pause was hidden.
                tpnlWzdFtrNavigation.ColumnStyles[pauseButtonClickColumnIndex].Width = pauseButtonColumnWidth;
                tpnlWzdFtrNavigation.ColumnStyles[pauseButtonClickColumnIndex + 1].Width = 5;
            }

            // If "Retry" button is hidden, adjust its col width so that the rest of controls are not disturbed.
            if (!btnRetry.Visible)
            {
                // Same collapse as for Pause: the Retry column and its gap column both go to 0.
                tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex].Width = 0;
                tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex + 1].Width = 0;
            } // Else, ensure that right col width values are set for the control against col indexes
            else
            {
                // Restores the Retry column and its gap in case an earlier refresh collapsed them.
                tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex].Width = retryButtonColumnWidth;
                tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex + 1].Width = 5; ;
            }

            // Adapt "Cancel" button width to the text displayed within button
            using (var graphics = CreateGraphics())  //Fetch graphics context directly from wizard screen
            {
                // Cancel's text is measured with Next's font, and column
                // retryButtonClickColumnIndex + 2 = 13 is Cancel's column.
                SizeF sizeOfPause = graphics.MeasureString(btnCancel.Text, btnNext.Font);
                // Example: a 70 px text gives 90 > 85, so the column becomes 95; a 60 px text
                // gives 80, so the column stays at 85.
                if ((int)sizeOfPause.Width + 20 > cancelButtonColumnWidth)
                    tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex + 2].Width = (int)sizeOfPause.Width + 25;
                else
                {
                    tpnlWzdFtrNavigation.ColumnStyles[retryButtonClickColumnIndex + 2].Width = 85;
                }
            }
        }

        #endregion

        #region Wizard event handling methods

        /// <summary>
        /// Display the next wizard page.
        /// </summary>
        public void ShowNextWizardPage()
        {
            // Runs the whole btnNext_Click path, including its validations and dialogs, with the
            // Next button as sender.
            btnNext_Click(btnNext, EventArgs.Empty);
        }

        /// <summary>
        /// Go to installation page.
        /// </summary>
        public void ShowInstallationPage()
        {
            // Jumps straight to the Download page type from whatever page is current. If the data
            // object refuses the move, Next is disabled and the user stays on the current page.
            if (data.MoveToWizardPage(data.CurrentPageIndex, (int)WizardPageType.Download))
            {
                LoadCurrentPageView();
            }
            else
            {
                btnNext.Enabled = false;
            }
        }

        /// <summary>
        /// Same pattern as ShowInstallationPage, but targets the Options page type; a refused move
        /// disables Next.
        /// </summary>
        public void ShowLinksAndInformationPage()
        {
            if (data.MoveToWizardPage(data.CurrentPageIndex, (int)WizardPageType.Options))
            {
                LoadCurrentPageView();
            }
            else
            {
                btnNext.Enabled = false;
            }
        }

        /// <summary>
        /// This property is used to check if the current work flow is an installation workflow
        /// </summary>
        public bool IsInstallationWorkflow
        {
            // True for GenericInstallation, OfflineInstallation, UninstallGeneric and Upgrade.
            // GenericInstallation and UninstallGeneric also satisfy IsDownloadWorkflow, so both
            // properties can be true at once.
            get
            {
                // Return true for all flow expect for download specific flows
                return (data.CurrentWzdWorkflowType == WizardWorkflowTypes.GenericInstallation ||
                    data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                    data.CurrentWzdWorkflowType == WizardWorkflowTypes.UninstallGeneric) || data.CurrentWzdWorkflowType == WizardWorkflowTypes.Upgrade;
            }
        }

        /// <summary>
        /// This property is used to check if the current work flow is a download workflow
        /// </summary>
        public bool IsDownloadWorkflow
        {
            // True for both pre-download types plus GenericInstallation and UninstallGeneric.
            // btnNext_Click uses it to decide whether a network connection is required before
            // leaving the options page.
            get
            {
                // Return true for download specific flows
                return (data.CurrentWzdWorkflowType == WizardWorkflowTypes.GenericInstallation ||
                    data.CurrentWzdWorkflowType == WizardWorkflowTypes.UninstallGeneric ||
                    data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlinePreDownload) ||
                    data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflinePreDownload;
            }
        }

        /// <summary>
        /// Form Load handler: builds the title base text, subscribes to the data events and shows
        /// the first page. Any exception is logged, and the form stays open, possibly without a
        /// page view.
        /// </summary>
        private void FrmWizardBase_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                Version appVersion;
                // TryParse leaves appVersion null on failure, so the title base stays empty. For a
                // two-part string such as "3.2", Build and Revision are -1, so those placeholders
                // become "-1".
                Version.TryParse(GetAutomationBuilderReleasedVersion(), out appVersion);
                if (appVersion != null)
                {
                    _wizardTitleBaseText = Installer.ProductResources.InstallerProductResources.InstallerTitleName;
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Major}", appVersion.Major.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Minor}", appVersion.Minor.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Build}", appVersion.Build.ToString());
                    _wizardTitleBaseText = _wizardTitleBaseText.Replace("{version.Revision}", appVersion.Revision.ToString());
                }

                // The window icon is taken from the UI project's resources and does not depend on
                // the parsed version.
                Icon = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.Logo_DRAVEVIO;

                // Both handlers are attached before the first page move below, so any navigation
                // or completion events raised during that move or the page load are handled here.
                data.OnRefreshNavigationControls += new EventHandler<PageFooterStateChangedEventArgs>(data_OnRefreshNavigationControls);
                data.OnSetupCompleted += new EventHandler(data_OnSetupCompleted);

                // Activate welcome page of the wizard 
                // Move one page ahead, so that first page along with other UI contols will be loaded...
                if (data.IsRunOnceInstance)
                {
                    // To resume installation after restart, move to installation page. Move only the number of pages in the given work flow, if not, break
                    for (int wzdPageIndex = 0; wzdPageIndex < data.WzdPagesCount; wzdPageIndex++)
                    {
                        // Advances at most WzdPagesCount times and stops at the first Install
                        // page. Pages passed on the way are never loaded into the form, and if no
                        // Install page is reached no view is shown at all.
                        if (data.MoveToNextWizardPage())
                        {
                            if (data.CurrentPageType == WizardPageType.Install)
                            {
                                // Only the Install page is loaded on a run-once start; the model
                                // is then flagged as resumed after restart.
                                LoadCurrentPageView();

                                // After resuming installation post restart, Cancel button should be disabled until the completeness..
                                if (null != data.CurrentPageModel && data.CurrentPageModel.GetType() == typeof(InstallationPageModel))
                                {
                                    ((InstallationPageModel)data.CurrentPageModel).IsInstallationResumedOnRestart = true;
                                }
                                // Stops advancing so the wizard stays on the Install page.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Normal start: one forward move from the data object's initial position, and
                    // the resulting page is shown.
                    if (data.MoveToNextWizardPage())
                    {
                        LoadCurrentPageView();
                    }
                }

                // Focus over the installation application window(Just to eliminate orthagonal wpf window focus issue(while activation during silent install))
                Activate();
                // Activate and BringToFront run after the page is loaded, so the form with its
                // first page is brought to the foreground.
                this.BringToFront();

                // Evaluated last, so an exception earlier in this try block leaves the field at
                // its default; only btnNext_Click reads it.
                IsUninstallActionNeeded = InstallerUtilities.CheckIfUninstallActionNeeded();
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to load wizard control!");
            }
        }

        /// <summary>
        /// Handles footer-state changes from the data object. Only the paused branch checks
        /// InvokeRequired and marshals to the UI thread; the other branch calls UpdateFooterInfo on
        /// the thread that raised the event.
        /// </summary>
        void data_OnRefreshNavigationControls(object sender, PageFooterStateChangedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // While the setup process is paused, the event's footer info is ignored and a
                // fixed set of buttons is enabled instead.
                if (data.CurrentPageModel.IsSetupProcessPaused)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() => EnableRequiredButtonsAfterInstallationPaused()));
                    }
                    else
                    {
                        EnableRequiredButtonsAfterInstallationPaused();
                    }
                }
                else
                {
                    // Update footer information(button related information)
                    UpdateFooterInfo(e.PageFooterInfo);
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to update navigation control(s) state!");
            }
        }

        /// <summary>
        /// Turns Pause into a Resume button and re-enables Cancel and the close control. Next,
        /// Previous and Retry are left as they are.
        /// </summary>
        private void EnableRequiredButtonsAfterInstallationPaused()
        {
            btnPause.Text = Resources.btnResumeText;
            btnPause.Enabled = true;
            btnCancel.Enabled = true;
            Utility.EnableWinCloseButton(this.Handle, true);
        }

        /// <summary>
        /// A completed setup is handled exactly like a press of Next, with the completion event's
        /// arguments passed on.
        /// </summary>
        void data_OnSetupCompleted(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                btnNext_Click(btnNext, e);
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to notify setup progress completed state!");
            }
        }

        /// <summary>
        /// On every size change the close-control state is applied again from Cancel's current
        /// enabled state.
        /// </summary>
        private void FrmWizardBase_SizeChanged(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Control close button based on action(e.g., Process cancellation prohibited at finish page etc.)
                Utility.EnableWinCloseButton(this.Handle, btnCancel.Enabled);
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to update winform close button state during form resize!");
            }
        }

        /// <summary>
        /// Decides per page type whether the window may close. Pages that run work (Download,
        /// Uninstall, Install) always cancel the close and at most stop the work; Finish allows it
        /// and cleans up.
        /// </summary>
        private void FrmWizardBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // A Windows shutdown skips every prompt and lets the form close.
                bool isWindowsShutDown = (CloseReason.WindowsShutDown == e.CloseReason);
                if (isWindowsShutDown)
                {
                    e.Cancel = false; // Allow when shuting down os
                }
                else
                {
                    switch (data.CurrentPageType)
                    {
                        // Before any work has started, the user confirms; answering No cancels the
                        // close and Yes lets it proceed.
                        case WizardPageType.None:
                        case WizardPageType.Welcome:
                        case WizardPageType.Options:
                            string cancelConfirmationMsg = string.Format(CultureInfo.CurrentUICulture, Resources.Exit_AB_Installation);

                            DialogResult actionResult = Utility.AskYesNoConfirmation(cancelConfirmationMsg, this.Text, this);
                            if (DialogResult.No == actionResult)
                            {
                                e.Cancel = true;
                            }
                            break;

                        // Cancel while package download or uninstallation is progressing
                        case WizardPageType.Download:
                        // Download and Uninstall share one branch, in which only the prompt text
                        // differs between the two page types.
                        case WizardPageType.Uninstall:
                            string cancelString = String.Empty;
                            bool isDownloadProcess = (data.CurrentPageType == WizardPageType.Download);
                            if (isDownloadProcess)
                            {
                                cancelString = Resources.Abort_AB_Download_Process;
                            }
                            else
                            {
                                cancelString = Resources.Abort_AB_Uninstall_Process;
                            }

                            // If Cancel is disabled, a stop was already requested or is not
                            // allowed, so a wait message is shown instead of a second prompt.
                            if (btnCancel.Enabled)
                            {
                                cancelConfirmationMsg = String.Format(CultureInfo.CurrentUICulture, cancelString);
                                DialogResult cancelResult = Utility.AskYesNoConfirmation(cancelConfirmationMsg, this.Text, this);
                                if (DialogResult.Yes == cancelResult)
                                {
                                    btnCancel.Enabled = false;
                                    btnPause.Enabled = false;
                                    Utility.EnableWinCloseButton(this.Handle, btnCancel.Enabled);
                                    // Confirming only disables Pause and Cancel and asks the data
                                    // object to pause the running thread; the window stays open
                                    // because the close is cancelled below.
                                    data.PauseSetupRunningThread();
                                }
                            }
                            else
                            {
                                cancelConfirmationMsg = String.Format(CultureInfo.CurrentUICulture, Resources.Wait_AB_Installation_Process);
                                Utility.DisplayMessage(cancelConfirmationMsg, this.Text, this);
                            }
                            // The close is cancelled on every path of this branch, whatever the
                            // user answered.
                            e.Cancel = true;
                            break;

                        // Install page: the prompt text depends on whether the installation is
                        // running or already paused.
                        case WizardPageType.Install:
                            // Cancel confirmation message should only be displayed when page UI controls are enabled.
                            // This is to avoid the multiple message box display issue for the repeated user actions.
                            if (btnCancel.Enabled)
                            {
                                cancelString = String.Empty;
                                // Pause text means the installation is running and Resume text
                                // means it is paused. If the text matches neither, cancelString
                                // stays empty and the prompt shows no message.
                                bool isPausedMode = (btnPause.Text == Resources.btnPauseText);
                                if (isPausedMode)
                                {
                                    cancelString = String.Format(CultureInfo.CurrentUICulture, Resources.AbortCurrentComponetInstallationContinueLater);
                                }
                                else if (btnPause.Text == Resources.btnResumeText)
                                {
                                    cancelString = String.Format(CultureInfo.CurrentUICulture, Resources.AbortABInstallationContinueLater);
                                }


                                DialogResult cancelResult = Utility.AskYesNoConfirmation(cancelString, this.Text, this);
                                if (DialogResult.Yes == cancelResult)
                                {
                                    // The steps run in this order: clear the paused flag, disable
                                    // the controls, mark the model aborted, copy the extracted
                                    // path to Utility, pause the thread and save status. Only then
                                    // is the data manager's path blanked, so the Finish-page
                                    // cleanup later finds it empty and skips that folder.
                                    data.CurrentPageModel.IsSetupProcessPaused = false;
                                    btnCancel.Enabled = false;
                                    btnPause.Enabled = false;
                                    Utility.EnableWinCloseButton(this.Handle, btnCancel.Enabled);
                                    data.CurrentPageModel.IsSetupProcessAborted = true;
                                    Utility.ExtractedPackagesPath = InstallerDataMgr.Instance.PackagesExtractedScopePath;
                                    data.PauseSetupRunningThread();
                                    data.SaveSetupStatus();
                                    Log.Detailed.LogInformation("Setting extracted path: " + InstallerDataMgr.Instance.PackagesExtractedScopePath + " to empty");
                                    InstallerDataMgr.Instance.PackagesExtractedScopePath = string.Empty;

                                }
                            }
                            else
                            {
                                cancelConfirmationMsg = String.Format(CultureInfo.CurrentUICulture, Resources.Wait_AB_Installation_Process);
                                Utility.DisplayMessage(cancelConfirmationMsg, this.Text, this);
                            }
                            // As with downloads, the close is always cancelled here; the abort
                            // runs while the window stays open.
                            e.Cancel = true;
                            break;
                        // Finish: closing is allowed. Processes are launched and telemetry is
                        // flushed before any cleanup.
                        case WizardPageType.Finish:
                            data.LaunchProcessesOnFinish();
                            ApplicationInsightsHelper.Flush();

                            //Delete all files after the installer window is closed. 
                            if (e.CloseReason == CloseReason.UserClosing)
                            {
                                // Folders are deleted only when the user closes the window; other
                                // close reasons, such as an application exit call, leave the files
                                // in place.
                                if (!string.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath))
                                    Utility.DeleteFolder(InstallerDataMgr.Instance.PackagesExtractedScopePath);
                                // Removes the whole directory containing the backup setup
                                // executable, not just the file itself.
                                if (!string.IsNullOrEmpty(InstallerDataMgr.Instance.SetUpTempBackupExePath))
                                    Utility.DeleteFolder(Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath));
                            }
                            break;
                        default:
                            // Page types not listed above end here, and the close is not
                            // cancelled.
                            Log.Detailed.Require(false, String.Format(CultureInfo.CurrentUICulture, "The given pagetype: {0} is not handled programatically!", data.CurrentPageType.ToString()));
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Summary.LogError(exp, "Failed to close wizard application!");
            }
            finally
            {
                // The finally block runs on every path, including cancelled closes, so all silent
                // package manager instances are shut down even when the window stays open.
                SilentPackageManagerInstanceManager.ShutDownAllInstances();
            }
        }

        /// <summary>
        /// After confirmation, the current model's data is reset and then reloaded into its view,
        /// in that order, so the view shows the defaults.
        /// </summary>
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                DialogResult actionResult = Utility.AskYesNoConfirmation(Resources.Info_Reset, this);
                if (DialogResult.Yes == actionResult)
                {
                    data.CurrentPageModel.ResetModelDataToDefault();
                    data.CurrentPageView.LoadUIData();
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to reset page UI data in wizard control!");
            }
        }

        /// <summary>
        /// Resets the page index and then makes one forward move. If that move fails, both Previous
        /// and Next are disabled.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Move to the next page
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
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to load first page in wizard control!");
            }
        }

        /// <summary>
        /// Previous may jump instead of stepping back: to the Welcome page when the previous page
        /// is the start page, or to the Finish page when that is what precedes.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // The two checks run in order, so when both report true the Welcome jump wins.
                if (data.IsPreviousPageStart())
                {
                    if (data.MoveToWizardPage(data.CurrentPageIndex, (int)WizardPageType.Welcome))
                    {
                        LoadCurrentPageView();
                    }
                }
                else if (data.IsPreviousPageFinish())
                {
                    if (data.MoveToWizardPage(data.CurrentPageIndex, (int)WizardPageType.Finish))
                    {
                        LoadCurrentPageView();
                    }
                }
                else
                {
                    // Move to the previous page
                    if (data.MoveToPreviousWizardPage())
                    {
                        LoadCurrentPageView();
                    }
                    else
                    {
                        // A refused backward move disables Previous, because the wizard is at the
                        // first page it can return to.
                        btnPrevious.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to load previous page in wizard control!");
            }
        }

        /// <summary>
        /// Handles Next in phases. On the start page it settles the uninstall flags; on the options
        /// page it validates the selection, the disk space and the network, and sends telemetry. It
        /// then either advances, jumps ahead to Finish, or disables Next. Every early return leaves
        /// the wizard on the current page.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // The start-page checks run only for installation workflows; download-only
                // workflows skip straight to the later steps.
                if ((data.CurrentPageModel.GetType() == typeof(StartPageNewModel)) && IsInstallationWorkflow)
                {
                    bool isABSpecificAction = InstallerDataMgr.Instance.AutomationBuilderSpecificAction;
                    if (isABSpecificAction)
                    {
                        if (this.data.CurrentWzdWorkflowType == WizardWorkflowTypes.GenericInstallation || data.CurrentWzdWorkflowType == WizardWorkflowTypes.Upgrade)
                        {
                            // Another installed version blocks a plain install: the user must
                            // agree to install alongside it, and that choice also skips the shared
                            // components.
                            if (IsUninstallActionNeeded == IsUninstallActionNeeded.PreviousVersions || IsUninstallActionNeeded == IsUninstallActionNeeded.NewerVersionMgmtTool)
                            {
                                string yesNoConfirmationMessage = Resources.QuestionOtherABVersionInstalledForAdditionalTools;
                                // MessageBoxDefaultButton.Button2 makes No the default answer to
                                // this warning.
                                DialogResult yesNoConfirmation = System.Windows.Forms.MessageBox.Show(this, yesNoConfirmationMessage, Utility.GetApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                if (DialogResult.Yes == yesNoConfirmation)
                                {
                                    // Accepting keeps uninstallation skipped and marks shared
                                    // components to be skipped for the installation page.
                                    skipUninstallationInInstall = true;
                                    skipSharedComponentsForAdditionalTools = true;
                                }
                                else
                                {
                                    //do not proceed further
                                    return;
                                }
                            }
                            else
                            {
                                // With no conflicting version the install goes ahead without any
                                // uninstall step.
                                skipUninstallationInInstall = true;
                            }
                            
                        }
                        else
                        {
                            // Remaining installation workflows (OfflineInstallation and
                            // UninstallGeneric) uninstall previous versions first, and refuse to
                            // continue when a newer version exists.
                            if (IsUninstallActionNeeded == IsUninstallActionNeeded.PreviousVersions)
                            {
                                skipUninstallationInInstall = false;
                            }
                            else if (IsUninstallActionNeeded == IsUninstallActionNeeded.NewerVersionMgmtTool)
                            {
                                // A newer installed version stops the wizard on the start page
                                // after the warning.
                                Utility.ShowWarningDialog(Installer.ProductResources.InstallerProductResources.AlreadyNewerVersionExists, Utility.GetApplicationName(), this);
                                return;
                            }
                            else
                            {
                                skipUninstallationInInstall = true;
                            }
                        }
                    }
                    else
                    {
                        // Outside an AutomationBuilderSpecificAction run no uninstall is performed
                        // during installation.
                        skipUninstallationInInstall = true;
                    }
                }

                // The shared-components flag reaches the model only when the current page is
                // already the installation page at the moment Next is pressed.
                if (data.CurrentPageModel != null && data.CurrentPageModel.GetType() == typeof(InstallationPageModel))
                {
                    data.CurrentPageModel.SkipSharedComponentsForAdditionalTools = skipSharedComponentsForAdditionalTools;
                }

                // Validate all the options are selected or not, if not display the dialog box to the user and restrict proceding on wizard control
                if (data.CurrentPageModel != null && data.CurrentPageModel.GetType() == typeof(OptionsPageModel))
                {
                    // Before validation, the children's checked states are pushed up the option
                    // tree and the checked options are published to the data manager, so later
                    // steps see the final selection.
                    OptionsPageModel model = data.CurrentPageModel as OptionsPageModel;

                    //set ischeckedState property value as true for all options which are unchecked, but all their children are checked
                    //For example Draw 3d option can be unchecked visually, but all the children(Automatic Update,Confined Area,Particles) options are checked visually
                    PagesUtility.SetIsCheckedStateOfAllChildrenOfCheckedOptions(model.XmlTvModel);

                    //updates all the checked options in installer data manager.
                    InstallerDataMgr.Instance.AllCheckedOptionsFromOptionPage = model.AllCheckedOptions;

                    // Both a null list and an empty list count as nothing selected; the user is
                    // warned and stays on the page.
                    if (model.OptionsToInstall == null || model.OptionsToInstall.Count == 0)
                    {
                        Utility.ShowWarningDialog(Resources.WarningOnNoOptionsSelected, Utility.GetApplicationName(), this);
                        return;
                    }

                    bool isABSpecificAction = InstallerDataMgr.Instance.AutomationBuilderSpecificAction;
                    // A single selected option that has exactly one entry, outside an
                    // AutomationBuilderSpecificAction run, only needs a Yes/No confirmation. In
                    // that case ValidateOptionSelection is not called.
                    if (!isABSpecificAction && ((model.OptionsToInstall.Count == 1) && (model.OptionsToInstall[0].AllOptionsList.Count == 1)))
                    {
                        if (DialogResult.No == Utility.AskYesNoConfirmation(Resources.ConfirmationForInstallationManagerOnly, this.Text, this))
                        {
                            return;
                        }
                    }
                    else if(!model.Controller.ValidateOptionSelection())
                    {
                        return;
                    }

                        // Warning check for dependent programs not selected in offline mode
                        if (model.WorkflowType == WizardWorkflowTypes.OfflineInstallation || model.WorkflowType == WizardWorkflowTypes.Upgrade)
                        {
                            // Offline and upgrade installs list the selected options whose
                            // packages are missing, and the user must agree to continue without
                            // them.
                            var typesNotPresent = model.MissingOptionsToDisplay;

                            if (typesNotPresent.Any())
                            {
                                // The prompt is the resource text, a blank line, and then one
                                // missing option per line.
                                string confirmationMessage = Resources.OptionsMissingInOffline + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, typesNotPresent);

                                bool choice = true;
                                // choice is an out parameter, so its initial true is overwritten
                                // by the helper; false stops the wizard here.
                                Utility.ShowUserConfirmationMessage(confirmationMessage, out choice);
                                if (!choice)
                                {
                                    return;
                                }

                            }
                        }

                        // Validate if "Offline Download" is selected
                        // Download selected action only

                        if (data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlinePreDownload || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflinePreDownload)
                        {

                            string selectedFolderPath;

                            // Pre-download workflows need a target folder. If no folder is
                            // obtained, the wizard logs the failure and stays on the options page;
                            // on success the folder and the offline-download flag are stored.
                            if (Utility.TryToGetEmptySelectedFolder(Resources.BrowseFolderDlg_Title_Msg, out selectedFolderPath))
                            {
                                InstallerDataMgr.Instance.PackagesDownloadsOfflineFolderPath = selectedFolderPath;
                                InstallerDataMgr.Instance.IsOfflineDownload = true;
                            }
                            else
                            {
                                Log.Detailed.LogInformation("Folder selection is not succeeded");
                                return;
                            }
                        }

                        // Validate disk space
                    if (!IsDiskSpaceAvailable())
                    {
                        // The two byte counts kept by IsDiskSpaceAvailable are formatted into the
                        // resource message as its first and second arguments.
                        string reqDiskSpaceSizeStr = Utility.FormatByteSize(requiredDiskSpace);
                        string freeDiskSpaceSizeStr = Utility.FormatByteSize(freeDiskSpace);
                        string freeDiskSpaceInfoStr = String.Format(Resources.Error_Msg_LowDiskSpace, reqDiskSpaceSizeStr, freeDiskSpaceSizeStr);

                        Utility.ShowErrorDialog(freeDiskSpaceInfoStr, null);
                        return;
                    }

                    //Validate internet connection
                    if (IsDownloadWorkflow)
                    {
                        // Download workflows need a network connection; without one an error is
                        // shown and the page is kept.
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            Utility.ShowErrorDialog(Resources.InternetConnectionErrorMessage, null);
                            return;
                        }
                    }

                    // In "Unnstall all" workflow, XML files will be in the extracted packages location, not in wizard's temp location!
                    if (this.data.CurrentWzdWorkflowType == WizardWorkflowTypes.UninstallGeneric || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
                    {
                        // A previous version in an AutomationBuilderSpecificAction run turns
                        // uninstallation back on and needs OK on the uninstall-all warning.
                        if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction && this.IsUninstallActionNeeded == IsUninstallActionNeeded.PreviousVersions)
                        {
                            this.skipUninstallationInInstall = false;

                            // Ask of user's wish regarding uninstalling all the installed packages
                            var userConfirmation = Utility.AskOkCancelConfirmation(Resources.WarningUninstallAll, Utility.GetApplicationName(), this);
                            if (DialogResult.OK != userConfirmation)
                                return;
                        }
                        else
                        {
                            // Otherwise one extra forward move is made here. Together with the
                            // move after this block, the next page shown is two pages ahead.
                            data.MoveToNextWizardPage();
                        }
                    }

                    //send data to application insights
                    ApplicationInsightsDataController.SendDataToAzure(model);
                }

                // Pre-download workflows on the Download page use Next to start preparing the
                // offline data; once the download is done or a cancel was requested, Next moves on
                // to Finish instead.
                if (data.CurrentPageType == WizardPageType.Download &&
                    (data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlinePreDownload || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflinePreDownload))
                {
                    // Both the cancel request and the download state are read from the current
                    // page model as DownloadIntegrityExtractModel.
                    bool isCancelRequested = (data?.CurrentPageModel as DownloadIntegrityExtractModel).IsCancelRequested;
                    if (!(data.CurrentPageModel as DownloadIntegrityExtractModel).IsDownloadCompleted && !isCancelRequested)
                    {
                        (data.CurrentPageView as DownloadIntegrityExtractPageView).PrepareOfflineData();
                    }
                    else
                    {
                        // The step after Download is expected to be the Finish page, whose view is
                        // then cast to FinishPageView to copy the offline installation data unless
                        // a cancel was requested.
                        data.MoveToNextWizardPage();
                        data.CurrentPageModel.IsInstallationPageSkipped = true;
                        LoadCurrentPageView();
                        if(!isCancelRequested)
                        {
                            (data.CurrentPageView as FinishPageView).CopyOfflineInstallationData();
                        }
                    }
                }
                else if (data.CurrentPageModel.IsInstallationPageSkipped && (data.CurrentPageType == WizardPageType.Download || data.CurrentPageType == WizardPageType.Uninstall))
                {
                    // A skipped installation on the Download or Uninstall page jumps ahead to
                    // Finish, and an Uninstall page marks the uninstall as aborted.
                    bool isAbortedCase = false;
                    if (data.CurrentPageType == WizardPageType.Uninstall)
                        isAbortedCase = true;

                    // Move ahead to the finish page and update its page model information
                    for (int wzdPageIndex = 0; wzdPageIndex < data.WzdPagesCount; wzdPageIndex++)
                    {
                        // Advances at most WzdPagesCount times. Only the Finish page is loaded;
                        // pages passed on the way are never shown, and if Finish is never reached
                        // no new view appears.
                        if (data.MoveToNextWizardPage())
                        {
                            if (data.CurrentPageType == WizardPageType.Finish)
                            {
                                //Need to set this later in the wizard if, Installation was skipped due to uninstall, 
                                //then even if installation success, incorrectly the finished page used to show "continue" links. Hence last argument is used.
                                data.CurrentPageModel.IsUninstallProcessAborted = isAbortedCase;
                                data.CurrentPageModel.IsInstallationPageSkipped = true;

                                LoadCurrentPageView();
                                break;
                            }
                        }
                    }
                }
                else if (data.MoveToNextWizardPage())
                {
                    // The flag is set on the model of the page just reached, before it is loaded.
                    data.CurrentPageModel.IsInstallationAfterUninstallAll = !this.skipUninstallationInInstall;
                    LoadCurrentPageView();
                    // The footer is refreshed again from the new model after the view loads.
                    UpdateFooterInfo(data.CurrentPageModel);
                }
                else
                {
                    // A refused forward move disables Next and leaves the current view in place.
                    btnNext.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception in these steps is logged and the wizard stays on whatever page is
                // current.
                Log.Summary.LogError(ex, "Failed to load next page in wizard control!");
            }
        }


        /// <summary>
        /// Calls Close, so the confirm or block decision is made by the FormClosing handler, not
        /// here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                Close();
            }
            catch (Exception exp)
            {
                Log.Summary.LogError(exp, "Failed to close wizard control!");
            }
        }

        // Note: This method is intended to move to the download page - Currently not used
        private void btnDownload_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Move to download integrity and extract page
                if (data.MoveToNextWizardPage())
                {
                    LoadCurrentPageView();
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to load download page in wizard control!");
            }
        }

        /// <summary>
        /// The button text decides the action: Pause text pauses and Resume text resumes. The
        /// Install page and the download pages use different pause calls on the data object.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // Pausing an Install page shows a message first and then disables Pause, Cancel
                // and the close control. The button text is not changed here; a later paused
                // refresh re-enables the buttons with Resume text.
                if (btnPause.Text == Resources.btnPauseText)
                {
                    if (data.CurrentPageType == WizardPageType.Install)
                    {
                        Utility.DisplayMessage(string.Format(CultureInfo.CurrentUICulture, Resources.Info_PausingInstallation), this.Text, this);
                        data.PauseInstallThread(true);
                        btnPause.Enabled = false;
                        btnCancel.Enabled = false;
                        Utility.EnableWinCloseButton(this.Handle, false);
                    }
                    else
                    {
                        // Download pauses switch the text to Resume at once and keep the buttons
                        // enabled.
                        data.PauseDownloadThread(true);
                        btnPause.Text = Resources.btnResumeText;
                    }
                }
                else
                {
                    if (data.CurrentPageType == WizardPageType.Install)
                    {
                        data.PauseInstallThread(false);
                    }
                    else
                    {
                        data.PauseDownloadThread(false);
                    }
                    btnPause.Text = Resources.btnPauseText;
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex, "Failed to load download page in wizard control!");
            }
        }

        /// <summary>
        /// Compares the free space on the target drive with the space the selected options need. It
        /// is only meaningful on the options page, because it reads the current model as
        /// OptionsPageModel.
        /// </summary>
        private bool IsDiskSpaceAvailable()
        {
            if (data.CurrentWzdWorkflowType == WizardWorkflowTypes.OnlinePreDownload || data.CurrentWzdWorkflowType == WizardWorkflowTypes.OfflinePreDownload)
            {
                // Get free space in downloads folder drive
                string downloadsDriveLetter = Utility.GetDriveInfo(InstallerDataMgr.Instance.PackagesDownloadsFolderPath);
                // Pre-download workflows measure the drive of the downloads folder; every other
                // workflow uses the parameterless overload.
                freeDiskSpace = Utility.AvailableDriveSpaceToUser(downloadsDriveLetter);
            }
            else
            {
                // Get free space in program files drive
                freeDiskSpace = Utility.AvailableDriveSpaceToUser();
            }

            Log.Summary.LogInformation("Free space available in C drive {0}", Utility.FormatByteSize(freeDiskSpace));

            // The as-cast gives null when the current model is not an OptionsPageModel;
            // btnNext_Click calls this only from its options-page branch.
            var optionPageModel = data.CurrentPageModel as OptionsPageModel;
            // Get required space based on currently selected options for installation
            requiredDiskSpace = optionPageModel.Controller.GetRequiredDiskSpace();

            Log.Summary.LogInformation("Required disk space to install the selected options in C drive: {0}", Utility.FormatByteSize(requiredDiskSpace));

            // The comparison is strict, so free space exactly equal to the requirement fails the
            // check.
            if (freeDiskSpace > requiredDiskSpace)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Supplies the version string that the Load handler parses for the title placeholders.
        /// </summary>
        private string GetAutomationBuilderReleasedVersion()
        {
            return InstallerDataMgr.Instance.GetAutomationBuilderReleasedVersion();
        }

        /// <summary>
        /// Retry acts only while the download page view is current. The button is disabled before
        /// the failed packages are downloaded again.
        /// </summary>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (data.CurrentPageView != null && data.CurrentPageView.GetType() == typeof(DownloadIntegrityExtractPageView))
            {
                btnRetry.Enabled = false;
                (data.CurrentPageView as DownloadIntegrityExtractPageView).DownloadFailedPackages();
            }
        }
        #endregion

        #region Cleanup Code

        /// <summary>
        /// Disposes the components container when it exists and then lets the base Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.TableLayoutPanel tpnlWzdFtrNavigation;
        /// <summary>
        /// The outer table holding the header, the two separators, the current page view in row 2
        /// and the navigation bar; LoadCurrentPageView relies on it holding exactly four fixed
        /// controls.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tpnlWzdBase;
        private System.Windows.Forms.Label lblWzdFtrSeparator;
        private System.Windows.Forms.Label lblWzdHdrSeparator;
        /// <summary>
        /// Hosts the WPF ActionDescriptions control in the footer; UpdateFooterInfo shows it only
        /// on the options page.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHostDescription;
        private DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View.ActionDescriptions actionDescriptions1;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Toggles between Pause and Resume text; FormClosing and btnPause_Click compare that text
        /// with the resource strings to tell the two states apart.
        /// </summary>
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.TableLayoutPanel tpnlHeaderMain;
        private System.Windows.Forms.TableLayoutPanel tplnHeaderTitle;
        private System.Windows.Forms.PictureBox picWzdHdrBanner;
        private System.Windows.Forms.Label lblHeaderProductName;
        private System.Windows.Forms.Label lblHeaderSlogan;
        private System.Windows.Forms.Button btnRetry;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This method is required for Windows Forms Designer support.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWizardBase));
            this.btnPrevious = new System.Windows.Forms.Button();
            this.tpnlWzdFtrNavigation = new System.Windows.Forms.TableLayoutPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.elementHostDescription = new System.Windows.Forms.Integration.ElementHost();
            this.actionDescriptions1 = new DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View.ActionDescriptions();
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
            this.btnPrevious.Text = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.btnPreviousText;
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // tpnlWzdFtrNavigation
            // 
            this.tpnlWzdFtrNavigation.BackgroundImage = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.Footer;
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
            this.btnNext.Text = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.btnNextText;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // elementHostDescription
            // 
            this.elementHostDescription.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.elementHostDescription, "elementHostDescription");
            this.elementHostDescription.Name = "elementHostDescription";
            this.tpnlWzdFtrNavigation.SetRowSpan(this.elementHostDescription, 2);
            this.elementHostDescription.Child = this.actionDescriptions1;
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Text = global::DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties.Resources.btnPauseText;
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
            this.lblHeaderProductName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(40)))), ((int)(((byte)(151)))));
            this.lblHeaderProductName.Name = "lblHeaderProductName";
            // 
            // lblHeaderSlogan
            // 
            resources.ApplyResources(this.lblHeaderSlogan, "lblHeaderSlogan");
            this.lblHeaderSlogan.BackColor = System.Drawing.SystemColors.Window;
            this.lblHeaderSlogan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(90)))), ((int)(((byte)(222)))));
            this.lblHeaderSlogan.Name = "lblHeaderSlogan";
            // 
            // picWzdHdrBanner
            // 
            this.picWzdHdrBanner.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picWzdHdrBanner, "picWzdHdrBanner");
            this.picWzdHdrBanner.Name = "picWzdHdrBanner";
            this.picWzdHdrBanner.TabStop = false;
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

        #endregion
    }
}
