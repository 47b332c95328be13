/*
 * Enums for a custom message box dialog: the result it returns, the button sets it can show, and
 * its icon.
 */
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities.View
{
    public enum MessageBoxDialogResult
    {
        None,
        Abort,
        Retry,
        Continue,
        Cancel
    }

    public enum MessageBoxDialogButtons
    {
        Continue,
        AbortRetry,
        AbortRetryContinue
    }

    public enum MessageBoxDialogIcon
    {
        None,
        Error,
        Warning,
        Information
    }
}
