// Stand-in for the vendor's tree table cell renderers and editors (namespace _3S.CoDeSys.Controls.Controls):
// the renderer and editor interfaces, a label renderer, an icon-and-label renderer with its cell data, and a
// text box editor. Only the members the GAC tree grid and diff controls use.
using System.Drawing;
using System.Windows.Forms;

namespace _3S.CoDeSys.Controls.Controls
{
    /// <summary>Draws and measures the cells of one column.</summary>
    public interface ITreeTableViewRenderer
    {
        void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g);
        Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g);
        int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g);
        string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex);
    }

    /// <summary>Edits the cells of one column with a control the view places over the cell.</summary>
    public interface ITreeTableViewEditor
    {
        Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete);
        object AcceptEdit(TreeTableViewNode node, Control control);
        bool OneClickEdit(TreeTableViewNode node, int nColumnIndex);
    }

    /// <summary>Draws the cell value as text (its ToString()).</summary>
    public class LabelTreeTableViewRenderer : ITreeTableViewRenderer
    {
        public static readonly LabelTreeTableViewRenderer NormalString = new LabelTreeTableViewRenderer(false);

        private readonly bool _pathEllipses;

        public LabelTreeTableViewRenderer(bool bPathEllipses)
        {
            _pathEllipses = bPathEllipses;
        }

        public virtual void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            using (var brush = new SolidBrush(node.View.ForeColor))
            {
                g.DrawString(GetStringRepresentation(node, nColumnIndex), node.View.Font, brush,
                    node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly), GetStringFormat(node.View, nColumnIndex));
            }
        }

        public virtual Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            return node.GetBounds(nColumnIndex, CellBoundsPortion.LabelOnly);
        }

        public virtual int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            var size = g.MeasureString(GetStringRepresentation(node, nColumnIndex), node.View.Font, -1, GetStringFormat(node.View, nColumnIndex));
            return (int)size.Width + 4;
        }

        public virtual string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            object value = node.CellValues[nColumnIndex];
            return value != null ? value.ToString() : string.Empty;
        }

        /// <summary>One line, centred vertically, aligned like the column, trimmed with an ellipsis.</summary>
        protected StringFormat GetStringFormat(TreeTableView view, int nColumnIndex)
        {
            var format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = _pathEllipses ? StringTrimming.EllipsisPath : StringTrimming.EllipsisCharacter;
            switch (view.Model != null ? view.Model.GetColumnAlignment(nColumnIndex) : HorizontalAlignment.Left)
            {
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
                default:
                    format.Alignment = StringAlignment.Near;
                    break;
            }
            return format;
        }
    }

    /// <summary>Value of a cell drawn by IconLabelTreeTableViewRenderer: an optional image and a label.</summary>
    public class IconLabelTreeTableViewCellData
    {
        public IconLabelTreeTableViewCellData(Image image, object label)
        {
            Image = image;
            Label = label;
        }

        public Image Image { get; private set; }

        public object Label { get; private set; }

        public override string ToString()
        {
            return Label != null ? Label.ToString() : string.Empty;
        }
    }

    /// <summary>Draws an IconLabelTreeTableViewCellData: the image at the left of the cell, the label after it.</summary>
    public class IconLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        public IconLabelTreeTableViewRenderer(bool bPathEllipses) : base(bPathEllipses)
        {
        }

        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            var data = node.CellValues[nColumnIndex] as IconLabelTreeTableViewCellData;
            if (data != null && data.Image != null)
            {
                Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Total);
                g.DrawImage(data.Image, new Rectangle(bounds.Left + 2, bounds.Top + ((bounds.Height - data.Image.Height) / 2), data.Image.Width, data.Image.Height));
            }
            base.DrawCell(node, nColumnIndex, g);
        }

        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            var data = node.CellValues[nColumnIndex] as IconLabelTreeTableViewCellData;
            int imageWidth = data != null && data.Image != null ? data.Image.Width + TreeTableViewNode.ImageSpacing : 0;
            return imageWidth + base.GetPreferredWidth(node, nColumnIndex, g);
        }
    }

    /// <summary>Edits a cell in a TextBox; the accepted value is the text.</summary>
    public class TextBoxTreeTableViewEditor : ITreeTableViewEditor
    {
        public static readonly TextBoxTreeTableViewEditor TextBox = new TextBoxTreeTableViewEditor();

        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            var textBox = new TextBox();
            textBox.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.NodeBoundsAndLabel);
            ITreeTableViewRenderer renderer = node.View.Model.GetColumnRenderer(nColumnIndex);
            if (cImmediate != '\0')
            {
                textBox.Text = cImmediate.ToString();
                textBox.SelectionStart = 1;
            }
            else
            {
                textBox.Text = renderer != null ? renderer.GetStringRepresentation(node, nColumnIndex) : System.Convert.ToString(node.CellValues[nColumnIndex]);
                textBox.SelectAll();
            }
            return textBox;
        }

        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            return control.Text;
        }

        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }
    }
}
