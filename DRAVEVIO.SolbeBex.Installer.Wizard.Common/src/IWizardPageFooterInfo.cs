using System;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    /// <summary>
    /// Footer button state a page exposes; listeners re-read these values when
    /// OnPageFooterStateChanged fires.
    /// </summary>
    public interface IWizardPageFooterInfo
    {
        /// <summary>
        /// Raised when any of the enable, visible or text values below changes.
        /// </summary>
        event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        bool IsEnableResetToDefaultBtn { get; }
        bool IsEnableStartBtn { get; }
        bool IsEnableBackBtn { get; }
        bool IsEnableNextBtn { get; }
        bool IsEnableRetryBtn { get; }
        bool IsEnableCancelBtn { get; }
        bool IsVisibleExportInfo { get; }
        /// <summary>
        /// Enable or disable the download button control
        /// </summary>
        bool IsEnableDownloadBtn { get; }

        /// <summary>
        /// Enable or disable pause/resume button control
        /// </summary>
        bool IsEnablePauseResumeBtn { get; }

        bool IsVisibleResetToDefaultBtn { get; }
        /// <summary>
        /// Visible or Hide the Start Button
        /// </summary>
        bool IsVisibleStartBtn { get; }
        bool IsVisibleBackBtn { get; }
        /// <summary>
        /// Visible or Hide the Next Button
        /// </summary>
        bool IsVisibleNextBtn { get; }
        bool IsVisibleRetryBtn { get; }
        bool IsVisibleCancelBtn { get; }

        /// <summary>
        /// Visible or Hide the Download button in user control
        /// </summary>
        bool IsVisibleDownloadBtn { get; }

        /// <summary>
        /// Visible or Hide the pause/resume button in control
        /// </summary>
        bool IsVisiblePauseResumeBtn { get; }
        /// <summary>
        /// Button captions that let a page override the default labels.
        /// </summary>
        string CancelBtnText { get; }
        string NextBtnText { get; }
        string RetryBtnText { get; }

        string DownloadBtnText { get; }
        string BackBtnText { get; }
        string PauseResumeBtnText { get; }
        /// <summary>
        /// When false the whole navigation bar is hidden, whatever the individual button flags say.
        /// </summary>
        bool IsVisibleNavigationBar { get; }
        }
}
