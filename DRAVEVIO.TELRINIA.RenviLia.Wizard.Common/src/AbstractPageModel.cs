using System;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    using System.Drawing;

    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.Properties;

    /// <summary>
    /// Base class for page models
    /// </summary>
    public abstract class AbstractPageModel : IWizardPageHeaderInfo, IWizardPageFooterInfo
    {
        #region Properties

        #region IWizardPageHeader Implementation

        /// <summary>
        /// Gets Image to be displayed in Header
        /// </summary>
        public Image BannerImage { get; protected set; }

        /// <summary>
        /// Gets Page Title of the page
        /// </summary>
        public string PageTitle { get; protected set; }

        #endregion

        #region IWizardPageFooter Implementation

        /// <summary>
        /// Footer state below is assigned only by SetPageFooterBehavior or a derived class; until
        /// that method runs, every flag is false and every text is null.
        /// </summary>
        public bool IsEnableResetToDefaultBtn { get; protected set; }
        public bool IsVisibleExportInfo { get; protected set; }
        public bool IsEnableStartBtn { get; protected set; }
        public bool IsEnableBackBtn { get; protected set; }
        public bool IsEnableNextBtn { get; protected set; }
        public bool IsEnableRetryBtn { get; protected set; }
        public bool IsEnableCancelBtn { get; protected set; }
        public bool IsEnablePauseResumeBtn { get; protected set; }
        public bool IsEnableDownloadBtn { get; protected set; }

        public bool IsVisibleResetToDefaultBtn { get; protected set; }
        public bool IsVisibleStartBtn { get; protected set; }
        public bool IsVisibleBackBtn { get; protected set; }
        public bool IsVisibleNextBtn { get; protected set; }
        public bool IsVisibleRetryBtn { get; protected set; }
        public bool IsVisibleCancelBtn { get; protected set; }
        public bool IsVisiblePauseResumeBtn { get; protected set; }
        public bool IsVisibleDownloadBtn { get; protected set; }
        public bool IsVisibleNavigationBar { get; protected set; }

        public string CancelBtnText { get; protected set; }
        public string NextBtnText { get; protected set; }
        public string RetryBtnText { get; protected set; }
        public string BackBtnText { get; protected set; }
        public string DownloadBtnText { get; protected set; }
        public string PauseResumeBtnText { get; protected set; }


        #endregion

        /// <summary>
        /// Gets the value of the workflow type
        /// </summary>
        public WizardWorkflowTypes WzdWorkflowType { get; private set; }

        /// <summary>
        /// Gets or sets the type of page model
        /// </summary>
        public WizardPageType PageType { get; set; }

        /// <summary>
        /// Gets or sets the flag if the installation is after uninstall all
        /// </summary>
        public bool IsInstallationAfterUninstallAll { get; set; }

        /// <summary>
        /// Gets or sets the flag if the installation page is skipped. True if skipped. False if not
        /// </summary>
        public bool IsInstallationPageSkipped { get; set; }

        /// <summary>
        /// Gets or sets the value of the enum determinig which Page  is skipped
        /// </summary>
        public WizardPageType WzdPageSkipped { get; set; }


        /// <summary>
        /// Gets or sets the flag if the Setup requires restart on finish installtion. True if yes. False if not
        /// </summary>
        public bool IsSetupReqRestartOnFinish { get; set; }

        /// <summary>
        /// Gets or sets the flag if the Setup forces restart on finish. True if yes. False if not
        /// </summary>
        public bool IsSetupReqForceRestart { get; set; }

        /// <summary>
        /// Gets or sets the flag if the Setup process is aborted. True if yes. False if not.
        /// </summary>
        public bool IsSetupProcessAborted { get; set; }

        /// <summary>
        /// Gets or sets the flag if the Setup process is paused. True if yes. False if not.
        /// </summary>
        public bool IsSetupProcessPaused { get; set; }

        /// <summary>
        /// Gets or sets the flag if the Uninstall process is aborted. True if yes. False if not.
        /// </summary>
        public bool IsUninstallProcessAborted { get; set; }

        /// <summary>
        /// Gets or sets the flag if the Installation is started. True if yes. False if not.
        /// </summary>
        public bool IsInstallationStarted { get; set; }

        /// <summary>
        /// Gets or sets the flag to determine if the shared components have to be installed for the additional tools
        /// set this false if shared components have to be installed separately
        /// </summary>
        public bool SkipSharedComponentsForAdditionalTools { get; set; }

        /// <summary>
        /// Gets or sets the reference to the Previous page model
        /// </summary>
        public AbstractPageModel PreviousModel { get; set; }

        #region Protected Properties

        /// <summary>
        /// Gets or sets the flag if the page is for processing
        /// </summary>
        public bool IsProcessingPage { get; protected set; }

        /// <summary>
        /// Gets or sets the flag if the page is for Download
        /// </summary>
        public bool IsDownloadPage { get; protected set; }

        /// <summary>
        /// Gets or sets the flag if the page is for option selection
        /// </summary>
        public bool IsOptionsPage { get; protected set; }

        /// <summary>
        /// Gets or sets the flag if the page is for uninstall
        /// </summary>
        public bool IsProcessingUninstallPage { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether it is Integrity Check Success or not. Used in download checks if already not downloaded.
        /// </summary>
        public bool IsIntegrityCheckSuccess { get; set; } = false;

        #endregion

        #endregion

        #region Main Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractPageModel" /> class.
        /// </summary>
        /// <param name="workflowType">a value indicating if the deployment is an  installation, an update or removal</param>
        protected AbstractPageModel(WizardWorkflowTypes workflowType)
        {
            // Every page model starts with the shared logo banner and with all page-kind flags
            // cleared; derived constructors set the one flag that applies after this base
            // constructor has run.
            this.BannerImage = Resources.Logo_DRAVEVIO;
            this.IsProcessingPage = false;
            this.IsDownloadPage = false;
            this.IsProcessingUninstallPage = false;
            this.IsOptionsPage = false;
            this.WzdWorkflowType = workflowType;
            this.WzdWorkflowType = workflowType; 
            
        }
        #endregion

        #region Events

        /// <summary>
        /// Determines the page footer buttons' behavior based on the WizardPageType
        /// </summary>
        /// <remarks>
        /// Sets the defaults too
        /// </remarks>
        public virtual void SetPageFooterBehavior()
        {
            // Each case sets the full footer state for its page type, so calling this again after
            // PageType changes overwrites the earlier state rather than merging with it.
            switch (this.PageType)
            {
                case WizardPageType.Start:
                    // IsVisibleResetToDefaultBtn and IsVisibleDownloadBtn are not assigned here,
                    // so a Start page keeps whatever values they held before.
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = true;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = false;
                    this.IsEnableRetryBtn = false;

                    // This assignment is overridden by the one at the end of the case, so a Start
                    // page always ends with export info hidden.
                    this.IsVisibleExportInfo = true;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = true;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisiblePauseResumeBtn = false;
                    this.IsVisibleRetryBtn = false;

                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Cancel;

                    this.IsVisibleExportInfo = false;
                    break;

                // An intermediate page is the only page type where Back is both shown and enabled,
                // labelled with the Previous text.
                case WizardPageType.Intermediate:
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = true;
                    this.IsEnableNextBtn = true;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = false;
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleExportInfo = false;
                    this.IsVisibleResetToDefaultBtn = false;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = true;
                    this.IsVisibleNextBtn = true;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisiblePauseResumeBtn = false;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;
                    this.BackBtnText = Resources.Button_Previous;
                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Cancel;

                    this.IsVisibleExportInfo = false;
                    break;

                // Downloads offer only Cancel and Pause; Retry is hidden and disabled, but its
                // text is still set so it is ready if a derived model shows it later.
                case WizardPageType.Download:
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = false;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = true;
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleExportInfo = false;
                    this.IsVisibleResetToDefaultBtn = false;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = false;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisiblePauseResumeBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;

                    this.CancelBtnText = Resources.Button_Cancel;
                    this.PauseResumeBtnText = Resources.Button_Pause;
                    this.RetryBtnText = Resources.RetryBtnText;

                    this.IsVisibleExportInfo = false;
                    break;

                // Processing pages allow Pause only for the installation workflow; removal and
                // other workflows get Cancel alone.
                case WizardPageType.Processing:
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = false;
                    this.IsEnableCancelBtn = true;                    
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleExportInfo = false;
                    this.IsVisibleResetToDefaultBtn = false;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = false;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;

                    if (this.WzdWorkflowType == WizardWorkflowTypes.Installation)
                    {
                        this.IsEnablePauseResumeBtn = true;
                        this.IsVisiblePauseResumeBtn = true;
                        this.PauseResumeBtnText = Resources.Button_Pause;

                    }
                    else
                    {
                        this.IsEnablePauseResumeBtn = false;
                        this.IsVisiblePauseResumeBtn = false;
                    }

                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Cancel;
                    this.IsVisibleExportInfo = false;
                    break;

                // None is handled the same way as the finish pages, so a model whose PageType was
                // never set gets a finish-style footer instead of reaching the default case.
                case WizardPageType.None:
                case WizardPageType.Finish:
                case WizardPageType.MaintenanceFinish:
                    this.IsVisibleExportInfo = false;
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = false;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = false;
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleResetToDefaultBtn = false;
                    // The Start button is shown here but left disabled; Cancel is relabelled
                    // Finish and serves as the closing button.
                    this.IsVisibleStartBtn = true;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = false;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;

                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Finish;
                    this.IsVisibleExportInfo = false;
                    break;

                case WizardPageType.ProcessingUninstall:
                    this.IsVisibleExportInfo = false;
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = false;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = false;
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleResetToDefaultBtn = false;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = false;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;
                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Cancel;
                    this.IsVisibleExportInfo = false;
                    break;

                // This matches the processing-uninstall footer, except that export info ends up
                // visible.
                case WizardPageType.MaintenanceStart:
                    this.IsVisibleExportInfo = false;
                    this.IsEnableResetToDefaultBtn = false;
                    this.IsEnableStartBtn = false;
                    this.IsEnableBackBtn = false;
                    this.IsEnableNextBtn = false;
                    this.IsEnableCancelBtn = true;
                    this.IsEnablePauseResumeBtn = false;
                    this.IsEnableRetryBtn = false;

                    this.IsVisibleResetToDefaultBtn = false;
                    this.IsVisibleStartBtn = false;
                    this.IsVisibleBackBtn = false;
                    this.IsVisibleNextBtn = false;
                    this.IsVisibleCancelBtn = true;
                    this.IsVisibleNavigationBar = true;
                    this.IsVisibleRetryBtn = false;

                    this.NextBtnText = Resources.Button_Next;
                    this.CancelBtnText = Resources.Button_Cancel;

                    this.IsVisibleExportInfo = true;
                    break;

                default:
                    // Any page type not listed above is reported through the log's Require check,
                    // and the footer is left exactly as it was.
                    Log.Detailed.Require(false, string.Format(System.Globalization.CultureInfo.CurrentUICulture, "The given pagetype: {0} is not handled programatically!", this.PageType.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Iterateing to PreviousModel variables to check of the requested page model is presnt
        /// Functionality used to Skip back navigation to a model
        /// </summary>
        /// <param name="findPageModelType">(required) - type of model to lookup in the previous model 
        /// variable</param>
        /// <returns>If the requested model is present return its instance. Else return null</returns>
        public virtual AbstractPageModel FindPreviousPageModel(Type findPageModelType)
        {
            // Walks back through the PreviousModel chain, starting with this page's predecessor,
            // so this page itself is never returned.
            bool isModelPresent = false;

            AbstractPageModel currentPageModel = this.PreviousModel;

            while (currentPageModel != null)
            {
                // The types must match exactly; a model of a type derived from findPageModelType
                // does not count as a match.
                if (findPageModelType == currentPageModel.GetType())
                {
                    isModelPresent = true;
                    break;
                }
                else
                {
                    currentPageModel = currentPageModel.PreviousModel;
                }
            }

            // Reached when the chain ends without a match, including when PreviousModel is null.
            if (!isModelPresent)
            {
                return null;
            }

            return currentPageModel;
        }

        /// <summary>
        /// This method overrides the default values in the model from setup options package
        /// </summary>
        public abstract void ResetModelDataToDefault();

        /// <summary>
        /// This method overrides the default values as per the given command line arguments
        /// </summary>
        public abstract void PrepareModelDataInSilentMode();

        /// <summary>
        /// PageFooterStateChanged event is raised when the footer button's state requires a change
        /// </summary>
        public abstract event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        #endregion

    }
}
