/*
 * Describes the state of a wizard page's navigation footer. Most buttons get an enable flag, a
 * visibility flag and, for some, a label text. The export info and the whole navigation bar have
 * only a visibility flag.
 */
using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public interface IWizardPageFooterInfo
    {
        /// <summary>
        /// Raised by the implementer so a listener knows to read the footer properties again.
        /// Nothing here fires it on its own.
        /// </summary>
        event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        bool IsEnableResetToDefaultBtn { get; }
        bool IsEnableStartBtn { get; }
        bool IsEnableBackBtn { get; }
        bool IsEnableNextBtn { get; }
        bool IsEnableRetryBtn { get; }
        bool IsEnableCancelBtn { get; }
        bool IsVisibleExportInfo { get; }
        bool IsEnableDownloadBtn { get; }
        bool IsEnablePauseResumeBtn { get; }
        bool IsVisibleResetToDefaultBtn { get; }
        bool IsVisibleStartBtn { get; }
        bool IsVisibleBackBtn { get; }
        bool IsVisibleNextBtn { get; }
        bool IsVisibleRetryBtn { get; }
        bool IsVisibleCancelBtn { get; }
        bool IsVisibleDownloadBtn { get; }
        bool IsVisiblePauseResumeBtn { get; }
        string CancelBtnText { get; }
        string NextBtnText { get; }
        string RetryBtnText { get; }
        string DownloadBtnText { get; }
        string BackBtnText { get; }
        string PauseResumeBtnText { get; }
        bool IsVisibleNavigationBar { get; }
    }
}
