using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Since Device Assembly tree has limitation es stated below:
    /// 1. Allows to edit only first column
    /// 2. Allows to edit None/Single row
    /// In order to make the editable "Description" of device assembly editable,
    /// this custom "TreeTableEditor" is created. 
    /// This is a copy of _3S.CoDeSys.Controls.TextBoxEditor, which was leveraged
    /// in "User Roles/Action Groups/Users" dialog to allow editing description
    /// </summary>
    public class TreeGridTextBoxEditor : ITreeTableViewEditor
    {
        public delegate void TreeGridCellEditEventHandler(TreeTableViewNode node, int columnIndex);

        public bool IsAcceptOnlyClearAll { get; private set;}
        public event TreeGridCellEditEventHandler OnValidTreeGridCellEdit;

        public TreeGridTextBoxEditor(bool isAcceptOnlyClearAll)
        {
            IsAcceptOnlyClearAll = isAcceptOnlyClearAll;
        }

        #region Private Methods

        /// <summary>
        /// Display popup balloon for pop message display
        /// </summary>
        /// <param name="ctrlToShow"></param>
        /// <param name="toolTipLocation"></param>
        /// <param name="popupText"></param>
        /// <param name="popupDelay"></param>
        /// <param name="alertType"></param>
        /// <param name="showBalloon"></param>
        private void ShowPopupMessage(Control ctrlToShow, Point toolTipLocation, string popupText, int popupDelay = 3000, ToolTipIcon alertType = ToolTipIcon.Info, bool showBalloon = true)
        {
            if (showBalloon)
            {
                // Clears all tooltips associated with this ToolTip instance.
                ToolTip popupToolTip = new ToolTip();
                popupToolTip.RemoveAll();

                // Force to remove the balloon tooltip from associated control handle
                popupToolTip.IsBalloon = true;
                popupToolTip.SetToolTip(ctrlToShow, String.Empty);

                // Set the popup's icon and delay
                popupToolTip.ToolTipIcon = alertType;
                popupToolTip.AutoPopDelay = popupDelay;

                // Force to reset tooltip
                popupToolTip.Active = false;
                popupToolTip.Show(popupText, ctrlToShow, toolTipLocation, popupDelay);
                popupToolTip.Active = true;
                popupToolTip.Show(popupText, ctrlToShow, toolTipLocation, popupDelay);
            }
        }
        #endregion
        #region ITreeTableViewEditor Members

        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            // find the first column being edited
            int nEditColumnIndex = -1;

            for (int i = 0; i < node.CellValues.Count; i++)
            {
                if (node.IsEditing(i))
                {
                    nEditColumnIndex = i;
                    break;
                }
            }

            if ((IsAcceptOnlyClearAll) && (!string.IsNullOrEmpty(control.Text)))
            {
                string cellValue = GetCellValueAsString(node, nEditColumnIndex);

                if ((node.View.GetModelNode(node).GetType() == (typeof(TreeGridModelNode))) ||
                    (node.View.GetModelNode(node).GetType().BaseType == (typeof(TreeGridModelNode))))
                {
                    // Indicate to stop further edits
                    ((TreeGridModelNode)node.View.GetModelNode(node)).IsInvalidCellEdit = true;

                    Point ptLocation = node.GetBounds(nEditColumnIndex, CellBoundsPortion.Text).Location;
                    ShowPopupMessage(control.Parent, ptLocation, "User is only allowed to delete entire cell value!",
                                     3000, ToolTipIcon.Info, (!(cellValue == control.Text)));
                }

                control.Text = cellValue;
            }

            // Cater for special treatment?
            if (OnValidTreeGridCellEdit != null)
            {
                OnValidTreeGridCellEdit.Invoke(node, nEditColumnIndex);
            }

            return control.Text;
        }

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            TextBox edit = null;
            if (node.View.IsColumnEditable(nColumnIndex))
            {
                edit = new TextBox();
                edit.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Text);
                // Follow the nested value type
                edit.Text = GetCellValueAsString(node, nColumnIndex);
                // Keep default behaviour is editable if not-empty
                if (string.IsNullOrEmpty(edit.Text))
                {
                    edit = null;
                }
                else
                {
                    edit.SelectAll();
                }
            }

            return edit;
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }
        #endregion
        #region Helpers
        private static string GetCellValueAsString(TreeTableViewNode node, int nColumnIndex)
        {
            string cellStr = string.Empty;

            // Follow the nested value type
            if (typeof(TreeGridImagesLabelCellData) == node.CellValues[nColumnIndex].GetType())
            {
                cellStr = ((TreeGridImagesLabelCellData)node.CellValues[nColumnIndex]).Label;
            }
            else if (typeof(IconLabelTreeTableViewCellData) == node.CellValues[nColumnIndex].GetType())
            {
                cellStr = ((IconLabelTreeTableViewCellData)node.CellValues[nColumnIndex]).Label.ToString();
            }
            else if (typeof(string) == node.CellValues[nColumnIndex].GetType())
            {
                cellStr = node.CellValues[nColumnIndex].ToString();
            }
            else
            {
                cellStr = node.CellValues[nColumnIndex].ToString();
            }

            return cellStr;
        }
        #endregion
    }
}
