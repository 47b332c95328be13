/*
 * Carries a message to show and the answer to it, starting with DialogResult.None and an empty
 * message so a handler that does nothing leaves a defined result.
 */
using System.Windows.Forms;
namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {
    public class MessageBoxEventArgs : System.EventArgs {
        public MessageBoxEventArgs() {
            this.DialogResult = DialogResult.None;
            this.Message = string.Empty;
        }
        public DialogResult DialogResult { get; set; }

        public string Message { get; set; }
    }
}
