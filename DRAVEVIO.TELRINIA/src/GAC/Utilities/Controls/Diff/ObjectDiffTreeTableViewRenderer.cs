/*
 * Paints one column of the diff table from the DiffNodeData each node returns. The Diff column
 * draws vertical borders and a centred status icon. The Left and Right columns draw an icon and
 * text, bold for any differing row and coloured by change type. Once a row or its parent is
 * accepted, both text columns show the right-hand text and the left cell turns gold. Width
 * measurement and drawing use the same indent, icon spacing, font style and string format, so
 * measured widths match what is painted.
 */
using System.Drawing;
using System.Windows.Forms;
using _3S.CoDeSys.Controls.Controls;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public class ObjectDiffTreeTableViewRenderer : ITreeTableViewRenderer
    {
        public enum TreeTableViewColumn
        {
            Left,
            Diff,
            Right
        };

        /// <summary>
        /// Gap in pixels between the icon and the text.
        /// </summary>
        private const int Space = 5;

        /// <summary>
        /// One StringFormat shared by every renderer instance, built on first use in
        /// GetStringFormat.
        /// </summary>
        static private StringFormat _stringFormat;

        /// <summary>
        /// Shared bitmaps of the accepted icons, made on first use.
        /// </summary>
        static private Bitmap _acceptedContents, _acceptedAddition, _acceptedDeletion;

        /// <summary>
        /// Chosen at construction; every paint and layout step branches on it.
        /// </summary>
        private readonly TreeTableViewColumn _column;

        public ObjectDiffTreeTableViewRenderer(TreeTableViewColumn column)
        {
            _column = column;
        }

        public void DrawCell(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            // Cells whose value is not DiffNodeData are left unpainted.
            var value = node.CellValues[columnIndex] as DiffNodeData;
            if (value != null)
            {
                var area = GetCellArea(node, columnIndex);
                g.FillRectangle(GetBackgroundBrush(value), area);
                if (_column == TreeTableViewColumn.Diff)
                {
                    g.DrawLine(Pens.Black, area.Left, area.Top, area.Left, area.Bottom);
                    // Right - 1 keeps the right border inside the cell, because a rectangle's
                    // Right lies one pixel past its last column.
                    g.DrawLine(Pens.Black, area.Right - 1, area.Top, area.Right - 1, area.Bottom);

                    var diffImage = GetDiffImage(value);
                    if (diffImage != null)
                    {
                        // Centres the icon: in a 40-pixel-wide cell a 16-pixel icon starts 12
                        // pixels in.
                        var rectImage = new Rectangle(area.Left + (area.Width - diffImage.Width) / 2, area.Top + (area.Height - diffImage.Height) / 2, diffImage.Width, diffImage.Height);
                        g.DrawImage(diffImage, rectImage);
                    }
                }
                else
                {
                    var image = GetImage(value);
                    if (image != null)
                    {
                        var rectImage = new Rectangle(area.Left + GetIndent(node), area.Top + (area.Height - image.Height) / 2, image.Width, image.Height);
                        g.DrawImage(image, rectImage);
                    }
                    // A font is made per cell from the view's font and disposed of right after
                    // drawing.
                    using (var font = new Font(node.View.Font, GetFontStyle(value)))
                    {
                        g.DrawString(GetText(value), font, GetForegroundBrush(value), GetTextArea(node, columnIndex, image), GetStringFormat());
                    }
                }
            }
        }

        public Rectangle GetEditableArea(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            if (_column == TreeTableViewColumn.Diff) 
                return GetCellArea(node, columnIndex);

            var value = node.CellValues[columnIndex] as DiffNodeData;
            return GetTextArea(node, columnIndex, GetImage(value));
        }

        public int GetPreferredWidth(TreeTableViewNode node, int columnIndex, Graphics g)
        {
            // The Diff column is sized to the view icon's width alone.
            if (_column == TreeTableViewColumn.Diff)
                return Resources.ViewDiff.Width;

            var value = node.CellValues[columnIndex] as DiffNodeData;
            var preferredWidth = GetIndent(node);
            var image = GetImage(value);
            if (image != null) 
                preferredWidth += image.Width + Space;

            // Measured in the same style that DrawCell uses, so bold rows fit their measured
            // width.
            using (var font = new Font(node.View.Font, GetFontStyle(value)))
            {
                var stringSize = g.MeasureString(GetText(value), font, -1, GetStringFormat());
                preferredWidth += (int)stringSize.Width;
            }

            return preferredWidth;
        }

        public string GetStringRepresentation(TreeTableViewNode node, int columnIndex)
        {
            var value = node.CellValues[columnIndex] as DiffNodeData;
            return GetText(value);
        }

        private Rectangle GetCellArea(TreeTableViewNode node, int nColumnIndex)
        {
            return node.GetBounds(nColumnIndex, CellBoundsPortion.OnlyCell);
        }

        /// <summary>
        /// Text starts after the indent, the icon and Space. Example: for a cell at x=100 with
        /// indent 20 and a 16-pixel icon, text starts at 141 and is 41 pixels narrower than the
        /// cell.
        /// </summary>
        private Rectangle GetTextArea(TreeTableViewNode node, int columnIndex, Image image)
        {
            Rectangle area = GetCellArea(node, columnIndex);
            int indent = GetIndent(node);
            if (image != null)
                indent += image.Width + Space;
            return new Rectangle(area.Left + indent, area.Top, area.Width - indent, area.Height);
        }

        /// <summary>
        /// Only the Right column indents. The loop counts the node and each ancestor starting from
        /// -1, so the root gets level 0 and a node two levels below it gets twice the view's
        /// Indent.
        /// </summary>
        private int GetIndent(TreeTableViewNode node)
        {
            var indent = 0;
            if ((_column == TreeTableViewColumn.Right) && node != null)
            {
                int levelIndent = node.View.Indent;
                int level = -1; // do not indent the root
                while (node != null) { level++; node = node.Parent; }
                indent = level * levelIndent;
            }

            return indent;
        }

        private FontStyle GetFontStyle(DiffNodeData data)
        {
            return data.Diff == ChangeType.Equal ? FontStyle.Regular : FontStyle.Bold;
        }

        private StringFormat GetStringFormat()
        {
            // NoWrap with ellipsis trimming keeps each row on one line, and Near/Center places
            // text at the left, vertically centred. HotkeyPrefix None leaves ampersands as typed.
            if (_stringFormat == null)
                _stringFormat = new StringFormat(StringFormat.GenericTypographic)
                {
                    Alignment = StringAlignment.Near,
                    FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces,
                    LineAlignment = StringAlignment.Center,
                    HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None,
                    Trimming = StringTrimming.EllipsisCharacter
                };
            return _stringFormat;
        }

        private Image GetImage(DiffNodeData data)
        {
            // An icon appears only beside non-empty text, so the blank side of an OnlyLeft or
            // OnlyRight row has none. Rows without their own icon use the generic node icon.
            return !string.IsNullOrEmpty(GetText(data)) ? (data.NodeIcon ?? Resources.Node) : null;
        }

        private Image GetDiffImage(DiffNodeData data)
        {
            // Accepted rows map Changed to AcceptedContents, OnlyRight to AcceptedAddition and
            // OnlyLeft to AcceptedDeletion. Each icon is converted to a bitmap once and cached in
            // a static field.
            if (data.Accepted)
            {
                switch (data.Diff)
                {
                    case ChangeType.Changed:
                        return _acceptedContents ?? (_acceptedContents = Resources.AcceptedContents.ToBitmap());
                    case ChangeType.OnlyRight:
                        return _acceptedAddition ?? (_acceptedAddition = Resources.AcceptedAddition.ToBitmap());
                    case ChangeType.OnlyLeft:
                        return _acceptedDeletion ?? (_acceptedDeletion = Resources.AcceptedDeletion.ToBitmap());
                }
            }
            // Otherwise the view icon appears only on differing rows flagged CanCompare; an
            // accepted Equal row also ends up here and gets none.
            return (data.Diff != ChangeType.Equal && data.CanCompare) ? Resources.ViewDiff : null;
        }

        private string GetText(DiffNodeData data)
        {
            // Accepted rows, or rows under an accepted parent, show the right text in every
            // column, so the left column shows what the right side holds; null becomes empty.
            if (data.Accepted || data.ParentAccepted)
            {
                return data.RightText ?? string.Empty;
            }
            else
            {
                if ((_column == TreeTableViewColumn.Left) && (data.LeftText != null))
                    return data.LeftText;
                if ((_column == TreeTableViewColumn.Right) && (data.RightText != null))
                    return data.RightText;
            }
            return string.Empty;
        }

        private Brush GetForegroundBrush(DiffNodeData data)
        {
            var brush = Brushes.Black;
            // Changed is red, OnlyLeft green, OnlyRight blue and anything else black.
            switch (data.Diff)
            {
                case ChangeType.Changed: brush = Brushes.Red; break;
                case ChangeType.OnlyLeft: brush = Brushes.Green; break;
                case ChangeType.OnlyRight: brush = Brushes.Blue; break;
            }
            return brush;
        }

        private Brush GetBackgroundBrush(DiffNodeData data)
        {
            // Equal rows stay white even when flagged accepted. Accepted differing rows are gold
            // only in the Left column, and all other differing cells are light grey.
            if (data.Diff == ChangeType.Equal)
                return Brushes.White;
            if ((data.Accepted || data.ParentAccepted) && (_column == TreeTableViewColumn.Left))
                return Brushes.Gold;
            return Brushes.LightGray;
        }
    }
}
