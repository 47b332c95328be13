/*
 * Declares two drawing hooks for a tree grid cell: one draws a label with a given font, color and
 * format inside bounds, and one paints its background color.
 */
using _3S.CoDeSys.Controls.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    public interface ITreeGridCellRenderer
    {
        void DrawTreeGridViewCellFontColor(Graphics graphicsObj, string label, Font labelFont, Color fontColor, Rectangle labelBounds, StringFormat format);
        void DrawTreeGridViewCellBackColor(Graphics graphicsObj, Color backColor, Rectangle labelBounds);
    }
}
