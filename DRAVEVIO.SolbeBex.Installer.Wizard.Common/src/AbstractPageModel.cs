/*
 * Base class for wizard page models. It holds a page's banner, title, footer button flags and
 * captions, the installation-state flags shared across the wizard, and a link back to the model of
 * the page before it. A subclass is built with a workflow type and sets PageType. It then calls
 * SetPageFooterBehavior, which fills the footer's enable, visibility and caption properties from
 * that page type. Subclasses also supply data reset, silent-mode preparation and the
 * footer-changed event. FindPreviousPageModel follows the PreviousModel links to reach an earlier
 * page's model.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common.Properties;

    public abstract class AbstractPageModel : IWizardPageHeaderInfo, IWizardPageFooterInfo
    {        
        /// <summary>
        /// Fixed at construction: the setter is private and only the constructor assigns it, so
        /// subclasses can read it but not change it.
        /// </summary>
        public  WizardWorkflowTypes WzdWorkflowType { get; private set; }

        /// <summary>
        /// Chooses the branch that SetPageFooterBehavior applies, so it must be set before that
        /// call, or the footer is built for whatever value it held before.
        /// </summary>
        public WizardPageType PageType { get; set; }

        /// <remarks>
        /// This is to keep track of previous page, before
        /// this page was skipped.
        /// </remarks>
        public WizardPageType WzdPageSkipped { get; set; }

        public bool IsInstallationAfterUninstallAll { get; set; }

        /// <summary>
        /// The constructor sets this to the logo resource, and subclasses may replace it.
        /// </summary>
        public Image BannerImage { get; protected set; }

        public string PageTitle { get; protected set; }

        public bool IsEnableResetToDefaultBtn { get; protected set; }

        /// <summary>
        /// Of all the footer branches, only MaintenanceStart leaves this true once its assignments
        /// finish.
        /// </summary>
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

        /// <summary>
        /// The None, Finish and MaintenanceFinish branch sets this to the Finish text, and every
        /// other handled page type sets it to the Cancel text.
        /// </summary>
        public string CancelBtnText { get; protected set; }

        public string NextBtnText { get; protected set; }
        
        public string RetryBtnText { get; protected set; }

        public string BackBtnText { get; protected set; }

        public string DownloadBtnText { get; protected set; }

        public string PauseResumeBtnText { get; protected set; }

        /// <summary>
        /// Link to the model of the preceding page. FindPreviousPageModel walks the chain of these
        /// links and stops at a null link.
        /// </summary>
        public AbstractPageModel PreviousModel { get; set; }

        public bool IsProcessingPage { get; protected set; }

        public bool IsDownloadPage { get; protected set; }

        public bool IsOptionsPage { get; protected set; }

        public bool IsProcessingUninstallPage { get; protected set; }

        public bool IsInstallationPageSkipped { get; set; }

        public bool IsSetupReqRestartOnFinish { get; set; }

        public bool IsSetupReqForceRestart { get; set; }
        
        public bool IsSetupProcessAborted { get; set; }

        public bool IsUninstallProcessAborted { get; set; }

        public bool IsInstallationStarted { get; set; }

        public bool SkipSharedComponentsForAdditionalTools { get; set; }

        public bool IsIntegrityCheckSuccess { get; set; }

        /// <summary>
        /// Sets only the banner, the page-kind flags and the workflow type. Footer flags and
        /// captions keep their defaults until SetPageFooterBehavior runs.
        /// </summary>
        protected AbstractPageModel(WizardWorkflowTypes workflowType)
        {          
            BannerImage = Resources.Logo_DRAVEVIO;
            IsProcessingPage = false;
            IsDownloadPage = false;
            IsProcessingUninstallPage = false;
            IsOptionsPage = false;
            WzdWorkflowType = workflowType;
        }

        public abstract void ResetModelDataToDefault();

        public abstract void PrepareModelDataInSilentMode();

        /// <summary>
        /// Assigns the footer flags and captions from PageType, with one branch per page type. A
        /// property that a branch does not write keeps its earlier value, so calling again after
        /// PageType changes can carry over state such as a caption. The method is virtual, so a
        /// page can run it and then adjust single flags.
        /// </summary>
        public virtual void SetPageFooterBehavior()
        {
            switch (PageType)
            {
                // Start: Next and Cancel are shown and enabled, while Back, Start, Pause/Resume
                // and Retry are hidden and disabled.
                case WizardPageType.Start:
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = true;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleExportInfo = true;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = true;
                    IsVisibleCancelBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisiblePauseResumeBtn = false;
                    IsVisibleRetryBtn = false;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Cancel;
                    IsVisibleExportInfo = false;
                    break;

                // Intermediate: Back, Next and Cancel are all shown and enabled, and Back is
                // captioned with the Previous text.
                case WizardPageType.Intermediate:
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = true;
                    IsEnableNextBtn = true;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleExportInfo = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = true;
                    IsVisibleNextBtn = true;
                    IsVisibleCancelBtn = true;
                    IsVisiblePauseResumeBtn = false;
                    IsVisibleNavigationBar = true;
                    IsVisibleRetryBtn = false;
                    BackBtnText = Resources.Button_Previous;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Cancel;
                    IsVisibleExportInfo = false;
                    break;

                // Download: Back and Next are hidden and disabled, and Cancel and Pause/Resume are
                // shown and enabled, with Pause/Resume first captioned Pause. Retry gets its
                // caption here but stays hidden.
                case WizardPageType.Download:
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = false;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = true;
                    IsEnableRetryBtn = false;
                    IsVisibleExportInfo = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = false;
                    IsVisibleCancelBtn = true;
                    IsVisiblePauseResumeBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisibleRetryBtn = false;
                    CancelBtnText = Resources.Button_Cancel;
                    PauseResumeBtnText = Resources.Button_Pause;
                    RetryBtnText = Resources.RetryBtnText;
                    IsVisibleExportInfo = false;
                    break;

                // Processing: Cancel is shown and enabled, while Back, Next, Start, Pause/Resume
                // and Retry are hidden and disabled.
                case WizardPageType.Processing:
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = false;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleExportInfo = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = false;
                    IsVisibleCancelBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisiblePauseResumeBtn = false;
                    IsVisibleRetryBtn = false;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Cancel;
                    IsVisibleExportInfo = false;
                    break;

                // None, Finish and MaintenanceFinish share one branch. The Start button is made
                // visible but left disabled, and the enabled Cancel button gets the Finish
                // caption.
                case WizardPageType.None:
                case WizardPageType.Finish:
                case WizardPageType.MaintenanceFinish:
                    IsVisibleExportInfo = false;
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = false;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = true;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = false;
                    IsVisibleCancelBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisibleRetryBtn = false;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Finish;
                    IsVisibleExportInfo = false;
                    break;
                // ProcessingUninstall assigns the same values as the Processing branch.
                case WizardPageType.ProcessingUninstall:
                    IsVisibleExportInfo = false;
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = false;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = false;
                    IsVisibleCancelBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisibleRetryBtn = false;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Cancel;
                    IsVisibleExportInfo = false;
                    break;
                // MaintenanceStart: same buttons as ProcessingUninstall, with Next hidden and
                // disabled unlike Start, but the export info is shown.
                case WizardPageType.MaintenanceStart:
                    IsVisibleExportInfo = false;
                    IsEnableResetToDefaultBtn = false;
                    IsEnableStartBtn = false;
                    IsEnableBackBtn = false;
                    IsEnableNextBtn = false;
                    IsEnableCancelBtn = true;
                    IsEnablePauseResumeBtn = false;
                    IsEnableRetryBtn = false;
                    IsVisibleResetToDefaultBtn = false;
                    IsVisibleStartBtn = false;
                    IsVisibleBackBtn = false;
                    IsVisibleNextBtn = false;
                    IsVisibleCancelBtn = true;
                    IsVisibleNavigationBar = true;
                    IsVisibleRetryBtn = false;
                    NextBtnText = Resources.Button_Next;
                    CancelBtnText = Resources.Button_Cancel;
                    IsVisibleExportInfo = true;
                    break;

                // Any other page type leaves every footer property unchanged and passes false,
                // with a message naming the type, to Log.Detailed.Require.
                default:
                    Log.Detailed.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given pagetype: {0} is not handled programatically!", PageType.ToString()));
                    break;
            }
        }

        public abstract event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        /// <summary>
        /// Walks back from PreviousModel, so this model itself is never tested, and returns the
        /// nearest model whose runtime type equals the argument exactly. A subclass of the
        /// requested type does not match. It returns null if PreviousModel is null or if the chain
        /// ends without a match. Example: with C.PreviousModel = B and B.PreviousModel = A,
        /// C.FindPreviousPageModel(typeof(A)) checks B, then A, and returns A.
        /// </summary>
        public virtual AbstractPageModel FindPreviousPageModel(Type findPageModelType)
        {
            var found = false;
            var current = PreviousModel;
            for (; current != null; current = current.PreviousModel)
            {
                if (findPageModelType != current.GetType()) continue;
                found = true;
                break;
            }

            if (!found) return null;
            return current;
        }
    }
}
