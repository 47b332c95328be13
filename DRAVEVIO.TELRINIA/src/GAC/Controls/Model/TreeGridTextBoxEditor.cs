using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.CoDeSys.Controls.Controls;
using System.Linq;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Editor class to accept/validate any text input by user.
    /// </summary>
    public class TreeGridTextBoxEditor : ITreeTableViewEditor
    {
        #region MemberVariables
        /// <summary>
        /// Flag indicating whether its allowed to accept ONLY complete clear all.
        /// </summary>
        public Boolean IsAcceptOnlyClearAll { get; private set; }
        #endregion

        #region PublicDelegates

        public delegate void TreeGridCellEditEventHandler(TreeTableViewNode node, int columnIndex);

        #endregion

        #region PublicEvents

        public event TreeGridCellEditEventHandler OnValidTreeGridCellEdit;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor to create editor to validate input values.
        /// </summary>
        /// <param name="isAcceptOnlyClearAll">Flag indicating whether its allowed to accept ONLY complete clear all.</param>
        public TreeGridTextBoxEditor(Boolean isAcceptOnlyClearAll)
        {
            IsAcceptOnlyClearAll = isAcceptOnlyClearAll;
        }
        #endregion

        #region HelperMethods

        /// <summary>
        /// Method to show up custom popup message.
        /// <param name="ctrlToShow">The control to show balloon.</param>
        /// <param name="toolTipLocation">The location of the balloon.</param>
        /// <param name="popupText">Text to be shown on the popup.</param> 
        /// <param name="popupDelay">Number of milliseconds to show up the popup.</param>
        /// </summary>
        private void ShowPopupMessage(Control ctrlToShow,Point toolTipLocation,string popupText, int popupDelay = 3000, ToolTipIcon alertType = ToolTipIcon.Info,Boolean showBalloon = true)
        {
            if (showBalloon)
            {
                // A new ToolTip is created on every call and never disposed.
                ToolTip toolTip = new ToolTip();
                toolTip.RemoveAll();
                toolTip.IsBalloon = true;
                toolTip.SetToolTip(ctrlToShow, string.Empty);
                toolTip.ToolTipIcon = alertType;
                toolTip.AutoPopDelay = popupDelay;
                // Showing the tip once while it is inactive and then again while active makes the
                // balloon appear reliably on the first call.
                toolTip.Active = false;
                toolTip.Show(popupText, ctrlToShow, toolTipLocation, popupDelay);
                toolTip.Active = true;
                toolTip.Show(popupText, ctrlToShow, toolTipLocation, popupDelay);
            }            
        }
        #endregion

        #region ITreeTableViewEditor Members

        /// <summary>
        /// Get/Update user data from cell & cross check with validation type.
        /// </summary>
        /// <param name="node">Current node on which function works.</param>
        /// <param name="control">Current control.</param>
        /// <returns>The edited object.</returns>
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            int iEditedColumnIndex = -1;
            // Scans for the first cell in edit mode; if none is editing, the index stays -1 and
            // the lookups below that use it will fail on a negative index.
            for (int iCellIndex = 0; iCellIndex < node.CellValues.Count; iCellIndex++)
            {
                if (node.IsEditing(iCellIndex))
                {
                    iEditedColumnIndex = iCellIndex;
                    break;
                }
            }

            // In clear-all-only mode any non-empty text is rejected and the old value is restored,
            // so the only edit that gets through is deleting the whole cell.
            if (this.IsAcceptOnlyClearAll && !string.IsNullOrEmpty(control.Text))
            {
                // The original value is read from the node before anything is changed, so it can
                // be restored and compared against the typed text.
                string strOldText = GetCellValueAsString(node, iEditedColumnIndex);
                // The model node must be exactly TreeGridModelNode or a direct subclass of it; a
                // type two levels down does not match, and then no flag is set and no balloon is
                // shown.
                if (typeof(TreeGridModelNode) == node.View.GetModelNode(node).GetType() || typeof(TreeGridModelNode) == node.View.GetModelNode(node).GetType().BaseType)
                {
                    ((TreeGridModelNode)node.View.GetModelNode(node)).IsInvalidCellEdit = true;
                    Rectangle cellBounds = node.GetBounds(iEditedColumnIndex, CellBoundsPortion.NodeBoundsAndLabel);
                    Point toolTipLocation = new Point(cellBounds.Location.X,cellBounds.Location.Y);
                    // The balloon is shown only when the text was actually changed; retyping the
                    // same value restores it without a popup.
                    ShowPopupMessage(control.Parent, toolTipLocation, "User is only allowed to delete entire cell value!", 3000, ToolTipIcon.Info, strOldText != control.Text);
                }
                // The text is restored even when the model node type did not match, so a rejected
                // edit never reaches the return value.
                control.Text = strOldText;
            }

            // Subscribers are notified of every accepted edit, rejected ones included, and receive
            // the column index, which may be -1.
            if (null != this.OnValidTreeGridCellEdit)
            {
                this.OnValidTreeGridCellEdit.Invoke(node, iEditedColumnIndex);
            }

            // The returned text is the new cell value; after a rejected edit it is the restored
            // old value.
            return control.Text;
        }

        /// <summary>
        /// Start editing cell values.
        /// </summary>
        /// <param name="node">Current node on which function works.</param>
        /// <param name="nColumnIndex">Column of cell values to modify.</param>
        /// <param name="cImmediate">Immediate character to start editing.</param>
        /// <param name="bEditComplete">Flag to indicate whether editing's complete.</param>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            TextBox editBox = null;
            // A null return means no editor opens, both for read-only columns and for cells that
            // are empty in clear-all-only mode.
            if (node.View.IsColumnEditable(nColumnIndex))
            {
                editBox = new TextBox();
                editBox.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.NodeBoundsAndLabel);
                editBox.Text = GetCellValueAsString(node, nColumnIndex);
                // In clear-all-only mode empty cells get no editor, as there is nothing to clear.
                if (this.IsAcceptOnlyClearAll && string.IsNullOrEmpty(editBox.Text))
                {
                    editBox = null;
                }
                else
                {
                    // Selecting all the text lets a single Delete clear the whole value, which is
                    // the only edit that clear-all-only mode accepts.
                    editBox.SelectAll();
                }
            }

            return editBox;
        }

        /// <summary>
        /// Method to support accpeting editing by one click.
        /// </summary>
        /// <param name="node">Node/Cell value on which function works.</param>
        /// <param name="nColumnIndex">Column of cell values to modify.</param>
        /// <returns>True, if editing could be done else False.</returns>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            // Editing never starts on a single click.
            return false;
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Method to get cell value as string.
        /// </summary>
        /// <param name="node">Node/Cell value on which function works.</param>
        /// <param name="nColumnIndex">Column of cell values to modify.</param>
        /// <returns>Cell value as string.</returns>
        private static string GetCellValueAsString(TreeTableViewNode node, int nColumnIndex)
        {
            string strCellValue = string.Empty;

            // Exact type comparisons are used, so subclasses of these cell data types fall through
            // to ToString.
            if (typeof(TreeGridImagesLabelCellData) == node.CellValues[nColumnIndex].GetType())
            {
                strCellValue = ((TreeGridImagesLabelCellData)node.CellValues[nColumnIndex]).Label;
            }
            else if (typeof(IconLabelTreeTableViewCellData) == node.CellValues[nColumnIndex].GetType())
            {
                // A null Label here throws a NullReferenceException.
                strCellValue = ((IconLabelTreeTableViewCellData)node.CellValues[nColumnIndex]).Label.ToString();
            }
            else if (typeof(string) == node.CellValues[nColumnIndex].GetType())
            {
                strCellValue = node.CellValues[nColumnIndex].ToString();
            }
            else
            {
                // A null cell value throws here.
                strCellValue = node.CellValues[nColumnIndex].ToString();
            }

            return strCellValue;
        }
        #endregion
    }
}
