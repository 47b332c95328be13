/*
 * Draws tree-grid cells whose value is icon-and-label data or multi-image-and-label data, painting
 * any images, then the cell's back color over the label area, then the label text in the cell's
 * font color. Colors come from the node's TreeGridCellInfo for the column, found through the model
 * node and the column name, or stay at the TreeGridCellInfo defaults. Null values and any other
 * value type are left to the base renderer.
 */
using System;
using System.Drawing;
using _3S.CoDeSys.Controls.Controls;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Description of TreeGridImageLabelRenderer.
    /// </summary>
    public class TreeGridImageLabelRenderer : IconLabelTreeTableViewRenderer, ITreeGridCellRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridImageLabelRenderer" /> class.
        /// </summary>
        public TreeGridImageLabelRenderer(bool pathEllipses): base(pathEllipses)
        {
        }

        /// <summary>
        /// Draws the cell.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nColumnIndex">Index of the column.</param>
        /// <param name="g">The graphics.</param>
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            // Defaults used when the model node's type does not meet the check below.
            Color backColor = TreeGridCellInfo.DEFAULT_BACK_COLOR;
            Color fontColor = TreeGridCellInfo.DEFAULT_FONT_COLOR;
            
            // Colors are read only when the model node's runtime type derives directly from
            // TreeGridModelNode; an instance of TreeGridModelNode itself, or of a deeper subclass,
            // keeps the defaults.
            if (typeof(TreeGridModelNode) == node.View.GetModelNode(node).GetType().BaseType)
            {
                TreeGridModelNode modelNode = (TreeGridModelNode)node.View.GetModelNode(node);
                string columnName = modelNode.Model.GetColumnName(nColumnIndex);
                // The dictionary indexer needs Cells to hold an entry for this column name, which
                // the node constructor adds for each header in the model's ColumnHeaderInfo.
                backColor = modelNode.Cells[columnName].BackColor;
                fontColor = modelNode.Cells[columnName].FontColor;
            }

            if (node.CellValues[nColumnIndex] != null)
            {
                StringFormat format = GetStringFormat(node.View, nColumnIndex);

                // An exact type match is required, so subclasses of the cell data type fall
                // through to the base renderer.
                if (typeof(IconLabelTreeTableViewCellData) == node.CellValues[nColumnIndex].GetType())
                {
                    IconLabelTreeTableViewCellData foundCell = (IconLabelTreeTableViewCellData)node.CellValues[nColumnIndex];
                    if (null != foundCell.Image)
                    {
                        Rectangle cellBounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Total);
                        // The image sits 2 px in from the left and is centered vertically, e.g.
                        // top 10, cell height 20 and image height 16 give top 10 + (20 - 16) / 2 =
                        // 12.
                        Rectangle imageBounds = new Rectangle(cellBounds.Left + 2, cellBounds.Top + ((cellBounds.Height - foundCell.Image.Height) / 2), foundCell.Image.Width, foundCell.Image.Height);
                        g.DrawImage(foundCell.Image, imageBounds);
                    }

                    // The back fill is painted before the text so the label stays visible on top
                    // of it.
                    DrawTreeGridViewCellBackColor(g, backColor, node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly));

                    DrawTreeGridViewCellFontColor(g, foundCell.Label.ToString(), node.View.Font, fontColor, node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly), format);
                }
                else if (typeof(TreeGridImagesLabelCellData) == node.CellValues[nColumnIndex].GetType())
                {
                    TreeGridImagesLabelCellData foundCell = (TreeGridImagesLabelCellData)node.CellValues[nColumnIndex];

                    Rectangle cellBounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Total);
                    int xPoint = cellBounds.Left;
                    // Images are laid out left to right in collection order.
                    foreach (Image image in foundCell.Images)
                    {
                        // Null images are skipped and do not advance the x position.
                        if (null != image)
                        {
                            Rectangle imageBounds = new Rectangle(xPoint + 2, cellBounds.Top + ((cellBounds.Height - image.Height) / 2), image.Width, image.Height);
                            g.DrawImage(image, imageBounds);
                            // The next image starts 2 px past this one's right edge, e.g. with
                            // cell left 0 and 16 px images, the first spans 2 to 18 and the second
                            // starts at 20.
                            xPoint = imageBounds.Left + imageBounds.Width;
                        }
                    }

                    DrawTreeGridViewCellBackColor(g, backColor, node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly));

                    // The label starts 2 px after the last drawn image, or at cell left + 2 when
                    // no image was drawn.
                    DrawTreeGridViewCellFontColor(g, foundCell.Label, node.View.Font, fontColor, new Rectangle(xPoint + 2, cellBounds.Top, cellBounds.Width, cellBounds.Height), format);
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
        /// Draws the text of cell.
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
            // The brush is disposed when the call returns, so a new one is made for every cell
            // drawn.
            using (SolidBrush brushObj = new SolidBrush(fontColor))
            {
                graphicsObj.DrawString(label, labelFont, brushObj, labelBounds, format);
            }
        }

        /// <summary>
        /// Draws the cell back color.
        /// </summary>
        /// <param name="graphicsObj">The graphics object.</param>
        /// <param name="backColor">Color of the back.</param>
        /// <param name="labelBounds">The label bounds.</param>
        public void DrawTreeGridViewCellBackColor(Graphics graphicsObj, Color backColor, Rectangle labelBounds)
        {
            // A transparent back color, the default, leaves the area under the label unchanged.
            using (SolidBrush brushObj = new SolidBrush(backColor))
            {
                graphicsObj.FillRectangle(brushObj, labelBounds);
            }
        }
    }
}
