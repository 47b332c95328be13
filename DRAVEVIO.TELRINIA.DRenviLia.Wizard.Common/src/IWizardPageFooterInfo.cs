/*
 * Declares the read-only state a wizard page exposes for its footer: whether each navigation and
 * action button is enabled or visible, the captions of several buttons, and whether the navigation
 * bar shows, together with an event carrying PageFooterStateChangedEventArgs.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    using System;
    /// <summary>
    /// Interface to define the Wizard Page Footer information
    /// </summary>
    ///
  public interface IWizardPageFooterInfo
    {
        /// <summary>
        /// Only getters are declared below, so this event is the one member here that pushes
        /// anything to consumers.
        /// </summary>
        event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;
        //
        // Enable Properties
        //
        bool IsEnableResetToDefaultBtn { get; }
        bool IsEnableStartBtn { get; }
        bool IsEnableBackBtn { get; }
        bool IsEnableNextBtn { get; }
        bool IsEnableRetryBtn { get; }
        bool IsEnableCancelBtn { get; }
        bool IsVisibleExportInfo { get; }
        bool IsEnableDownloadBtn { get; }
        bool IsEnablePauseResumeBtn { get; }

        //
        // Visibility Properties
        //
        bool IsVisibleResetToDefaultBtn { get; }
        bool IsVisibleStartBtn { get; }
        bool IsVisibleBackBtn { get; }
        bool IsVisibleNextBtn { get; }
        bool IsVisibleRetryBtn { get; }
        bool IsVisibleCancelBtn { get; }
        bool IsVisibleDownloadBtn { get; }
        bool IsVisiblePauseResumeBtn { get; }

        /// <summary>
        /// These captions are exposed per page rather than fixed, so each implementing page chooses
        /// its own button texts.
        /// </summary>
        string CancelBtnText { get; }
        string NextBtnText { get; }
        string RetryBtnText { get; }
        string DownloadBtnText { get; }
        string BackBtnText { get; }
        string PauseResumeBtnText { get; }
 
        bool IsVisibleNavigationBar { get; }
    }
}
