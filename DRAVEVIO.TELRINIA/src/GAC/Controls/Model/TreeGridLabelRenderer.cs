using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.CoDeSys.Controls.Controls;


namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Description of TreeGridLabelRenderer.
    /// </summary>
    public class TreeGridLabelRenderer : LabelTreeTableViewRenderer, ITreeGridCellRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridLabelRenderer" /> class.
        /// </summary>
        public TreeGridLabelRenderer(bool pathEllipses) : base(pathEllipses)
        {
        }

        /// <summary>
        /// Draws the cell.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nColumnIndex">Index of the column.</param>
        /// <param name="g">The g.</param>
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            Color backColor = TreeGridCellInfo.DEFAULT_BACK_COLOR;
            Color fontColor = TreeGridCellInfo.DEFAULT_FONT_COLOR;

            // As in the image renderer, only nodes whose immediate base type is TreeGridModelNode
            // supply their own colours.
            if (node.View.GetModelNode(node).GetType().BaseType == typeof(TreeGridModelNode))
            {
                TreeGridModelNode modelNode = (TreeGridModelNode)node.View.GetModelNode(node);
                string columnName = modelNode.Model.GetColumnName(nColumnIndex);
                backColor = modelNode.Cells[columnName].BackColor;
                fontColor = modelNode.Cells[columnName].FontColor;
            }

            if (node.CellValues[nColumnIndex] != null)
            {
                StringFormat format = GetStringFormat(node.View, nColumnIndex);

                // Only exact string values get the custom colours; other types, including
                // subclasses, go to the base renderer.
                if (typeof(string) == node.CellValues[nColumnIndex].GetType())
                {
                    string cellData = node.CellValues[nColumnIndex].ToString();

                    // The background must be filled before the text, or the fill would cover the
                    // label.
                    DrawTreeGridViewCellBackColor(g, backColor, node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly));

                    DrawTreeGridViewCellFontColor(g, cellData, node.View.Font, fontColor, node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly), format);
                }
                else
                {
                    base.DrawCell(node, nColumnIndex, g);
                }
            }
            else
            {
                base.DrawCell(node, nColumnIndex, g);
            }
        }
        /// <summary>
        /// draws the text of cell.
        /// </summary>
        /// <param name="graphicsObj">The graphics object.</param>
        /// <param name="label">The label.</param>
        /// <param name="labelFont">The label font.</param>
        /// <param name="fontColor">Color of the font.</param>
        /// <param name="labelBounds">The label bounds.</param>
        /// <param name="format">The format.</param>
        public void DrawTreeGridViewCellFontColor(Graphics graphicsObj, string label, Font labelFont, Color fontColor,
            Rectangle labelBounds, StringFormat format)
        {
            using (SolidBrush brushObj = new SolidBrush(fontColor))
            {
                graphicsObj.DrawString(label, labelFont, brushObj, labelBounds, format);
            }
        }

        /// <summary>
        /// draws the cell back color.
        /// </summary>
        /// <param name="graphicsObj">The graphics object.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="labelBounds">The label bounds.</param>
        public void DrawTreeGridViewCellBackColor(Graphics graphicsObj, Color backColor, Rectangle labelBounds)
        {
            using (SolidBrush brushObj = new SolidBrush(backColor))
            {
                graphicsObj.FillRectangle(brushObj, labelBounds);
            }
        }
    }
}
