namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    using System.Drawing;
    using System.Windows.Forms;

    using _3S.CoDeSys.Controls.Controls;

    /// <summary>
    /// One renderer instance is created per column; the column type fixed at construction selects
    /// which side of the data it draws.
    /// </summary>
    public class ObjectDiffTreeTableViewRenderer : ITreeTableViewRenderer
    {
        /// <summary>
        /// Column type
        /// </summary>
        public enum TreeTableViewColumn
        {
            Left,
            Diff,
            Right
        }

        /// <summary>
        /// Space between tree image and text
        /// </summary>
        private const int Space = 5;

        /// <summary>
        /// Type of column that has to render
        /// </summary>
        private readonly TreeTableViewColumn _column;

        /// <summary>
        /// Format of string
        /// </summary>
        private static StringFormat _stringFormat;

        /// <summary>
        /// Shared bitmaps of the accepted icons
        /// </summary>
        private static Bitmap _acceptedContents, _acceptedAddition, _acceptedDeletion;

        public ObjectDiffTreeTableViewRenderer(TreeTableViewColumn column)
        {
            this._column = column;
        }

        /// <summary>
        /// Cells whose value is not DiffNodeData are left unpainted, including the background.
        /// </summary>
        public void DrawCell(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            var data = node.CellValues[columnIndex] as DiffNodeData;
            if (data != null)
            {
                Rectangle area = this.GetCellArea(node, columnIndex);
                g.FillRectangle(this.GetBackgroundBrush(data), area);

                if (this._column == TreeTableViewColumn.Diff)
                {
                    // Draw diff columen border
                    g.DrawLine(Pens.Black, area.Left, area.Top, area.Left, area.Bottom);
                    // Right is exclusive in Rectangle, so the right border is drawn one pixel
                    // inside the cell to stay visible.
                    g.DrawLine(Pens.Black, area.Right - 1, area.Top, area.Right - 1, area.Bottom);

                    // The diff column shows only a centred icon and no text.
                    Image image = this.GetDiffImage(data);
                    if (image != null)
                    {
                        // Draw tree image
                        var rectImage = new Rectangle(
                            area.Left + ((area.Width - image.Width) / 2),
                            area.Top + ((area.Height - image.Height) / 2),
                            image.Width,
                            image.Height);
                        g.DrawImage(image, rectImage);
                    }
                }
                else
                {
                    // No image is drawn when the text for this column is empty, so a missing side
                    // leaves the cell blank apart from its background.
                    Image image = this.GetImage(data);

                    if (image != null)
                    {
                        // Draw tree image
                        var rectImage = new Rectangle(
                            area.Left + this.GetIndent(node),
                            area.Top + ((area.Height - image.Height) / 2),
                            image.Width,
                            image.Height);
                        g.DrawImage(image, rectImage);
                    }

                    // Draw text
                    using (var font = new Font(node.View.Font, this.GetFontStyle(data)))
                    {
                        g.DrawString(
                            this.GetText(data),
                            font,
                            this.GetForegroundBrush(data),
                            this.GetTextArea(node, columnIndex, image),
                            this.GetStringFormat());
                    }
                }
            }
        }

        /// <summary>
        /// Gets not editable area for current row.
        /// </summary>
        /// <param name="node">Information about node.</param>
        /// <param name="columnIndex">Column of the cell that has to be drawn.</param>
        /// <param name="g">The Graphics.</param>
        /// <returns>Area where editor has to be placed.</returns>
        public Rectangle GetEditableArea(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            // The editable area excludes the indent and icon on the left and right columns, so it
            // matches the text rectangle drawn in DrawCell.
            if (this._column == TreeTableViewColumn.Diff)
            {
                return this.GetCellArea(node, columnIndex);
            }
            else
            {
                var data = node.CellValues[columnIndex] as DiffNodeData;
                Image image = this.GetImage(data);
                return this.GetTextArea(node, columnIndex, image);
            }
        }

        /// <summary>
        /// Gets the preferred width of the passed node and column.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="g">Graphics to use when measuring the preferred width, e.g. for measuring a string.</param>
        /// <returns>
        /// Preferred width of the passed node and column.
        /// </returns>
        public int GetPreferredWidth(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            if (this._column == TreeTableViewColumn.Diff)
            {
                // The diff column width follows the ViewDiff image width, whichever image is shown
                // in it.
                return Properties.Resources.ViewDiff.Width;
            }
            else
            {
                int preferredWidth = 0;
                var data = node.CellValues[columnIndex] as DiffNodeData;
                // The preferred width adds up indent, icon plus spacing and measured text in the
                // same order as GetTextArea lays them out, so the column fits the drawn content.
                preferredWidth += this.GetIndent(node);

                Image image = this.GetImage(data);
                if (image != null)
                {
                    preferredWidth += image.Width + Space;
                }

                using (var font = new Font(node.View.Font, this.GetFontStyle(data)))
                {
                    // A width of -1 leaves the measured width unconstrained, so the measured line
                    // is not wrapped.
                    var size = g.MeasureString(this.GetText(data), font, -1, this.GetStringFormat());
                    preferredWidth += (int)size.Width;
                }

                return preferredWidth;
            }
        }

        /// <summary>
        /// Gets the string representation of the passed node and column, e.g. for a tool tip or for a label for
        /// editing (value is simply converted with the ToString() function)
        /// </summary>
        /// <param name="node">Node for which the string representation of the passed column has to be retrieved</param>
        /// <param name="columnIndex">Columnindex for which the string representation has to be retrieved</param>
        /// <returns>String representation of the passed node and column</returns>
        public string GetStringRepresentation(TreeTableViewNode node, int columnIndex)
        {
            var data = node.CellValues[columnIndex] as DiffNodeData;
            return this.GetText(data);
        }

        /// <summary>
        /// Gets area of cell relative to the view
        /// </summary>
        /// <param name="node">node that have to be managed</param>
        /// <param name="nColumnIndex">index of column that have to be managed</param>
        /// <returns>area of editable cell</returns>
        private Rectangle GetCellArea(TreeTableViewNode node, int nColumnIndex)
        {
            // EntireArea covers the whole cell including any indent area, so callers offset from
            // it themselves.
            return node.GetBounds(nColumnIndex, CellBoundsPortion.EntireArea);
        }

        /// <summary>
        /// Gets area of text relative to the view
        /// </summary>
        /// <param name="node">node that have to be managed</param>
        /// <param name="columnIndex">index of column that have to be managed</param>
        /// <param name="image">image of node</param>
        /// <returns>area of text relative to the view</returns>
        private Rectangle GetTextArea(TreeTableViewNode node, int columnIndex, Image image)
        {
            Rectangle cellArea = this.GetCellArea(node, columnIndex);
            int indentLeft = this.GetIndent(node);

            if (image != null)
            {
                indentLeft += image.Width + Space;
            }

            // Example: a 200 wide cell at depth 2 with indent 16 and a 16 wide icon gives
            // indentLeft = 32 + 16 + 5 = 53 and a text area 147 wide.
            return new Rectangle(cellArea.Left + indentLeft, cellArea.Top, cellArea.Width - indentLeft, cellArea.Height);
        }

        /// <summary>
        /// Gets indent of image of current node
        /// </summary>
        /// <param name="node">Node that has to be drawn</param>
        /// <returns>indent of image of current node</returns>
        private int GetIndent(TreeTableViewNode node)
        {
            // Only the right column indents by depth. The left column returns 0, so its tree
            // levels come from the view's own indentation.
            if (this._column == TreeTableViewColumn.Right && node != null)
            {
                int indent = node.View.Indent;

                // Depth starts at -1 so a root node gives 0. A child of the root gives 1, so its
                // indent equals node.View.Indent.
                int depth = -1;
                while (node != null)
                {
                    depth++;
                    node = node.Parent;
                }

                return depth * indent;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets font style of text
        /// </summary>
        /// <param name="data">Object that have to be drawn</param>
        /// <returns>regular if node is equal; otherwise, bold</returns>
        private FontStyle GetFontStyle(DiffNodeData data)
        {
            if (data == null || data.Diff == IO.Diff.ChangeType.Equal)
            {
                return FontStyle.Regular;
            }
            else
            {
                return FontStyle.Bold;
            }
        }

        /// <summary>
        /// Gets format of string
        /// </summary>
        /// <returns>generated string format</returns>
        private StringFormat GetStringFormat()
        {
            // The format is built lazily and shared across all renderer instances through the
            // static field.
            if (_stringFormat == null)
            {
                _stringFormat = new StringFormat(StringFormat.GenericTypographic);
                _stringFormat.Alignment = StringAlignment.Near;
                // NoWrap keeps each entry on one line, and MeasureTrailingSpaces keeps trailing
                // blanks in the measured width so measuring and drawing agree.
                _stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
                _stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                _stringFormat.LineAlignment = StringAlignment.Center;
                _stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            }

            return _stringFormat;
        }

        /// <summary>
        /// Gets image of current node
        /// </summary>
        /// <param name="data">Node that has to be drawn</param>
        /// <returns>icon of data-holder created by the function of desired tool</returns>
        private Image GetImage(DiffNodeData data)
        {
            // An empty text for this column means no icon as well, because GetImage then returns
            // null.
            if (!string.IsNullOrEmpty(this.GetText(data)))
            {
                if (data.NodeIcon != null)
                {
                    return data.NodeIcon;
                }
                else
                {
                    return Properties.Resources.Node;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets image of current node
        /// </summary>
        /// <param name="data">Node that has to be drawn</param>
        /// <returns>icon of data-holder created by the function of desired tool</returns>
        private Image GetDiffImage(DiffNodeData data)
        {
            // An accepted node shows an accepted icon for its change type. An Equal node, or any
            // other type, falls through to the compare icon check.
            if (data.Accepted)
            {
                switch (data.Diff)
                {
                    case IO.Diff.ChangeType.Changed:
                        return _acceptedContents ?? (_acceptedContents = Properties.Resources.AcceptedContents.ToBitmap());
                    case IO.Diff.ChangeType.Added:
                        return _acceptedAddition ?? (_acceptedAddition = Properties.Resources.AcceptedAddition.ToBitmap());
                    case IO.Diff.ChangeType.Deleted:
                        return _acceptedDeletion ?? (_acceptedDeletion = Properties.Resources.AcceptedDeletion.ToBitmap());
                }
            }

            // The compare icon appears only for differing nodes whose data allows a comparison.
            if (data.Diff != IO.Diff.ChangeType.Equal && data.CanCompare)
            {
                return Properties.Resources.ViewDiff;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets text of node
        /// </summary>
        /// <param name="data">Node that has to be drawn</param>
        /// <returns>generated string</returns>
        private string GetText(DiffNodeData data)
        {
            if (data == null)
            {
                return string.Empty;
            }

            // Once the node or its parent is accepted, both text columns show the right text. The
            // left side then previews the merged result.
            if (!data.Accepted && !data.ParentAccepted)
            {
                if (this._column == TreeTableViewColumn.Left && data.LeftText != null)
                {
                    return data.LeftText;
                }
                else if (this._column == TreeTableViewColumn.Right && data.RightText != null)
                {
                    return data.RightText;
                }
            }
            else
            {
                if (data.RightText != null)
                {
                    return data.RightText;
                }
            }

            // A null text on the shown side yields an empty string, which also suppresses the
            // icon.
            return string.Empty;
        }

        /// <summary>
        /// Gets foreground brush of current text
        /// </summary>
        /// <param name="data">Node that has to be drawn</param>
        /// <returns>default value: black if node is equal</returns>
        private Brush GetForegroundBrush(DiffNodeData data)
        {
            Brush brush = Brushes.Black;

            switch (data.Diff)
            {
                case IO.Diff.ChangeType.Changed:
                    brush = Brushes.Red;
                    break;
                case IO.Diff.ChangeType.Deleted:
                    brush = Brushes.Green;
                    break;
                case IO.Diff.ChangeType.Added:
                    brush = Brushes.Blue;
                    break;
            }

            return brush;
        }

        /// <summary>
        /// Gets background brush of current text
        /// </summary>
        /// <param name="data">Node that has to be drawn</param>
        /// <returns>default value: white if node is equal</returns>
        private Brush GetBackgroundBrush(DiffNodeData data)
        {
            if (data.Diff == IO.Diff.ChangeType.Equal)
            {
                return Brushes.White;
            }
            else
            {
                // Gold marks accepted rows only in the left column. All other columns keep light
                // grey for any difference.
                if (!data.Accepted && !data.ParentAccepted || this._column != TreeTableViewColumn.Left)
                {
                    return Brushes.LightGray;
                }
                else
                {
                    return Brushes.Gold;
                }
            }
        }
    }
}
