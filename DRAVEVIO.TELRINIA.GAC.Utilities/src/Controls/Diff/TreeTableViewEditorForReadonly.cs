namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    using System.Windows.Forms;

    using _3S.CoDeSys.Controls.Controls;

    /// <summary>
    /// Disables editing
    /// </summary>
    public class TreeTableViewEditorForReadonly : ITreeTableViewEditor
    {
        /// <summary>
        /// Starts the editing by returning an appropriate edit control.
        /// </summary>
        /// <param name="node">Node to edit.</param>
        /// <param name="nColumnIndex">Column to edit.</param>
        /// <param name="cImmediate">The initial character that should be displayed, or character.Null if none.</param>
        /// <param name="bEditComplete">True, if editing has been completed in this method; otherwise, false.</param>
        /// <returns>
        /// The edit-control or null, if editing has not been started.
        /// </returns>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            // Returning null means editing never starts in any column.
            return null;
        }

        /// <summary>
        /// Called when editing of the corresponding cell has been accepted.
        /// Use only, if editing is asynchron
        /// </summary>
        /// <param name="node">Node to edit.</param>
        /// <param name="control">Current edit control.</param>
        /// <returns>New value of cell.</returns>
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            return null;
        }

        /// <summary>
        /// Called when cell has been clicked once.
        /// </summary>
        /// <param name="node">Node to edit.</param>
        /// <param name="nColumnIndex">Column to edit.</param>
        /// <returns>True if editing should be started; false if no editing.</returns>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            // A single click never starts editing.
            return false;
        }
    }
}
