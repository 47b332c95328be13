/*
 * Event data that carries a message text and a dialog result. A new instance starts with an empty
 * message and DialogResult.None, so an unanswered event can be told apart.
 */
using System;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework
{
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs()
        {
            DialogResult = DialogResult.None;
            Message = string.Empty;
        }
        public DialogResult DialogResult { get; set; }

        public string Message { get; set; }
    }
}
