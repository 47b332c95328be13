/*
 * Describes a tree grid view that is bound to an ITreeTableModel through BindModelToView. It
 * exposes the selected model node, the column header info, and whether a right click landed on a
 * column header. It also has switches for dragging, the context menu, import, export and column
 * customization. Import and export file filters sit beside calls that import from and export to a
 * file path.
 */
using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.View
{
    using System.Windows.Forms;
    using DRAVEVIO.TELRINIA.GAC.Controls.Model;

    public interface ITreeGridView
    {
        bool IsRightClickedOnColumnHdr
        {
            get;
        }
        TreeGridColHeaderInfo[] ColumnHeaderInfo
        {
            get;
            set;
        }
        ITreeTableNode SelectedModelNode { get; }
        bool AllowDrag { get; set; }
        string[] ImportFileFilters { get; set; }
        string[] ExportFileFilters { get; set; }
        bool ShowContextMenu { get; set; }
        bool AllowToImport { get; set; }
        bool AllowToExport { get; set; }
        bool AllowToCustomizeColumns { get; set; }

        void ImportDataFrom(string fileFullPath);
        void ExportDataTo(string fileFullPath);
        void BindModelToView(ITreeTableModel model);
        void DisplayCustomizeColumns();

    }
}
