/*
 * Serves cells that must never be edited: it supplies no edit control, returns no value and never
 * starts editing on one click, so every diff column stays read-only.
 */
using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public class TreeTableViewEditorForReadonly : ITreeTableViewEditor
    {
        #region Implementation of ITreeTableViewEditor

        public System.Windows.Forms.Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate,
        ref bool bEditComplete)
        {
            return null;
        }

        public object AcceptEdit(TreeTableViewNode node, System.Windows.Forms.Control control)
        {
            return null;
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }

        #endregion
    }
}
