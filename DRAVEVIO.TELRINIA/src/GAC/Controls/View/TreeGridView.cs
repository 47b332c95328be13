/*
 * A Windows Forms tree-table control that adds a context menu to the base view for
 * expand/collapse, import/export through file dialogs, and showing or hiding columns.
 * Right-clicking a column header sets a flag that the menu's Opening handler reads and then
 * clears, so ColumnRClick must run before Opening for the header-only items to be enabled. A model
 * is attached through BindModelToView. Serialization and column customization run only when that
 * model also implements ITreeGridModel. The file dialogs return dynamic expando objects with the
 * chosen paths, a cancel flag and a lock flag, and locking is probed by renaming the file away and
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Security.Permissions;

using _3S.CoDeSys.Controls.Controls;

using DRAVEVIO.TELRINIA.GAC.Controls.Model;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

namespace DRAVEVIO.TELRINIA.GAC.Controls.View
{
    /// <summary>
    /// At run time the Allow* and ShowContextMenu setters write their values straight onto the
    /// menu, while in design mode they only store them in the backing fields.
    /// </summary>
    public class TreeGridView : _3S.CoDeSys.Controls.Controls.TreeTableView, ITreeGridView
    {
        #region Member Variables

        /// <summary>
        /// Backing value for ShowContextMenu, stored even in design mode so that Load can apply it
        /// to the menu later.
        /// </summary>
        private bool showContextMenu;
        /// <summary>
        /// These three flags, not the menu items' Enabled state, drive the Opening handler, because
        /// that handler recomputes Enabled each time the menu opens.
        /// </summary>
        private bool allowToImport;
        private bool allowToExport;
        private bool allowToCustomizeColumns;

        /// <summary>
        /// Owns the context menu strip created in InitializeComponent, and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip cmnuTreeGridView;
        private ToolStripMenuItem tsMnuExpandAll;
        private ToolStripMenuItem tsMnuCollapseAll;
        private ToolStripMenuItem tsMnuCustomizeColumns;
        private ToolStripSeparator tsSptrCustColumns;
        private ToolStripMenuItem tsMnuImport;
        private ToolStripMenuItem tsMnuExport;
        private ToolStripSeparator tsSptrImportExport;

        #endregion

        #region Constructor

        public TreeGridView()
        {
            // The first child control is cast to ListView to reach the inner list's
            // ColumnWidthChanged event, so the explicit cast throws if that child is not a
            // ListView.
            InitializeComponent();
            ((ListView)Controls[0]).ColumnWidthChanged += TreeGridInnerListView_ColumnWidthChanged;
        }

        #endregion

        #region EventHandlers

        private void TreeGridView_Load(object sender, EventArgs e)
        {
            // The catch only rethrows, so exceptions propagate exactly as they would without the
            // try; every handler below follows the same pattern.
            try
            {
                //Needed to overcome the default behavior in designer & runtime
                ShowContextMenu = showContextMenu;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Enforces a minimum column width. A column narrowed below
        /// TreeGridCellInfo.MINIMUM_CELL_WIDTH snaps back to that width, and column 0 snaps to
        /// three times it. With a minimum of 20, for example, column 0 dragged to 10 becomes 60 and
        /// column 2 dragged to 10 becomes 20. If the assignment raises the event again, the width
        /// is then at or above the minimum and nothing further changes.
        /// </summary>
        private void TreeGridInnerListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            try
            {
                var colWidth = Columns[e.ColumnIndex].Width;
                if (TreeGridCellInfo.MINIMUM_CELL_WIDTH > colWidth)
                {
                    Columns[e.ColumnIndex].Width = (0 == e.ColumnIndex) ?
                        TreeGridCellInfo.MINIMUM_CELL_WIDTH * 3 : TreeGridCellInfo.MINIMUM_CELL_WIDTH;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Selecting a single node that has descendants toggles its whole subtree. An expanded node
        /// collapses fully, and a collapsed one expands fully. Leaves, an empty selection and a
        /// control with no model are left alone.
        /// </summary>
        private void TreeGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (null != Model)
                {
                    // MultiSelect is false, so this mainly returns when the selection has just
                    // been cleared.
                    if (1 != SelectedNodes.Count)
                    {
                        return;
                    }
                    if (SelectedNodes[0].Expanded && 0 < SelectedNodes[0].GetNodeCount(true))
                    {
                        SelectedNodes[0].CollapseAll();
                    }
                    else if (!SelectedNodes[0].Expanded && 0 < SelectedNodes[0].GetNodeCount(true))
                    {
                        SelectedNodes[0].ExpandAll();
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private void cmnuTreeGridView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                int nColumn;
                // Cursor.Position is in screen coordinates and is converted to client coordinates
                // before the hit test; the column index from the hit test is not used.
                var point = PointToClient(Cursor.Position);
                var node = GetNodeAt(point.X, point.Y, out nColumn);

                // The menu is suppressed when the click hit neither a node nor a header. The flag
                // is still reset so it cannot carry over to a later click.
                if ((null == node) && !IsRightClickedOnColumnHdr)
                {
                    e.Cancel = true;
                    IsRightClickedOnColumnHdr = false;
                    return;
                }

                //On right-clicking the columns
                tsMnuCustomizeColumns.Enabled = (IsRightClickedOnColumnHdr) ? (allowToCustomizeColumns) : (false);
                // The header-only items follow the Allow* flags, which overrides whatever Enabled
                // state the Allow* setters last wrote.
                tsMnuImport.Enabled = (IsRightClickedOnColumnHdr) ? (allowToImport) : (false);
                tsMnuExport.Enabled = (IsRightClickedOnColumnHdr) ? (allowToExport) : (false);

                //On right-clicking the node (not the columns)
                ITreeTableNode treeModelNode = SelectedModelNode;
                // A non-null SelectedModelNode means exactly one node is selected, so
                // SelectedNodes[0] is valid here. The items act on the selection, which need not
                // be the node under the cursor.
                tsMnuExpandAll.Enabled = ((null != treeModelNode) && (!IsRightClickedOnColumnHdr)) ?
                    !(SelectedNodes[0].Expanded) && (true == treeModelNode.HasChildren) : (false);
                tsMnuCollapseAll.Enabled = ((null != treeModelNode) && (!IsRightClickedOnColumnHdr)) ?
                    (SelectedNodes[0].Expanded) && (true == treeModelNode.HasChildren) : (false);
                // The check mark reflects the current state. For an expanded node with children,
                // Expand All is disabled and Collapse All enabled, so Expand All is checked and
                // Collapse All is not.
                tsMnuExpandAll.Checked = !tsMnuExpandAll.Enabled && tsMnuCollapseAll.Enabled;
                tsMnuCollapseAll.Checked = !tsMnuCollapseAll.Enabled && tsMnuExpandAll.Enabled;

                // The flag is cleared so that the next opening over a node is not treated as a
                // header click.
                IsRightClickedOnColumnHdr = false;
            }
            catch
            {
                throw;
            }
        }

        private void TreeGridView_ColumnRClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The flag is consumed and cleared by the next cmnuTreeGridView_Opening call.
                IsRightClickedOnColumnHdr = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acts only when exactly one node is selected, expanding its entire subtree.
        /// </summary>
        private void tsMnuExpandAll_Click(object sender, EventArgs e)
        {
            try
            {
                if ((null != SelectedNodes) && (1 == SelectedNodes.Count))
                {
                    SelectedNodes[0].ExpandAll();
                }
            }
            catch
            {
                throw;
            }
        }

        private void tsMnuCollapseAll_Click(object sender, EventArgs e)
        {
            try
            {
                if ((null != SelectedNodes) && (1 == SelectedNodes.Count))
                {
                    SelectedNodes[0].CollapseAll();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The filter entries are joined with "|", so each entry must itself be a
        /// "description|pattern" pair. For example, {"XML|*.xml", "All|*.*"} becomes
        /// "XML|*.xml|All|*.*". Without filters the item does nothing.
        /// </summary>
        private void tsMnuImport_Click(object sender, EventArgs e)
        {
            try
            {
                if ((null != ImportFileFilters) && (0 != ImportFileFilters.Length))
                {
                    var ofdInput = ShowOpenFileDialog(string.Format(CultureInfo.CurrentUICulture, Resources.Import_CustomTreeGridData),
                        string.Empty, false, string.Join("|", ImportFileFilters));
                    // Import runs only for a chosen file that is not locked, and it uses only the
                    // first path.
                    if (!ofdInput.IsLocked && (!ofdInput.IsCancelled))
                    {
                        ImportDataFrom(ofdInput.FilePaths[0]);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns an expando with FilePaths, IsCancelled, IsLocked and ErrorMsg, and callers read
        /// these members dynamically.
        /// </summary>
        private dynamic ShowOpenFileDialog(string dlgTitle, string initialDirPath = "", bool multiSelect = false,
            string fileFilter = "All files (*.*)|*.*")
        {
            dynamic openFileInfo = new System.Dynamic.ExpandoObject();
            // Starts empty, so a cancelled dialog leaves zero paths and is therefore reported as
            // cancelled.
            openFileInfo.FilePaths = new string[] { };

            using (var ofdObj = new OpenFileDialog())
            {
                ofdObj.Title = dlgTitle;
                ofdObj.InitialDirectory = initialDirPath;
                ofdObj.Multiselect = multiSelect;
                ofdObj.Filter = fileFilter;
                ofdObj.FilterIndex = 1;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                ofdObj.RestoreDirectory = true;
                if (DialogResult.OK == ofdObj.ShowDialog())
                {
                    openFileInfo.FilePaths = ofdObj.FileNames;
                }
            }

            openFileInfo.IsCancelled = (null != openFileInfo.FilePaths) && (0 == openFileInfo.FilePaths.Length);
            string errorMsg = string.Empty;
            // Each chosen file is probed by renaming it, so a dialog selection briefly changes
            // file names on disk.
            List<string> lockedFiles = ((string[])openFileInfo.FilePaths).ToList()
                .FindAll((file) => IsFileLocked(file)).ToList();
            openFileInfo.IsLocked = 0 != lockedFiles.Count;
            if (openFileInfo.IsLocked)
            {
                // Locked files are numbered from 1, one per line; two locked files give "1. a" and
                // "2. b" after the header line.
                errorMsg = "The below mentioned file(s) locked by another process!" + Environment.NewLine +
                    string.Join(Environment.NewLine, lockedFiles.Select((file, index) =>
                        (index + 1).ToString() + ". " + file).ToArray());
            }
            openFileInfo.ErrorMsg = errorMsg;

            return openFileInfo;
        }

        /// <summary>
        /// Renames the file to "Temp_" plus its base name, renames it back, then opens it for
        /// read/write. Any IOException along the way means locked, and a missing file counts as
        /// unlocked. For example, C:\d\data.xml goes to C:\d\Temp_data.xml and back. An existing
        /// Temp_ file with the same name also makes the first move throw IOException.
        /// </summary>
        private bool IsFileLocked(string fileFullPath)
        {
            bool isLocked = false;
            if (File.Exists(fileFullPath))
            {
                string fileName = Path.GetFileNameWithoutExtension(fileFullPath);
                string tempFileName = "Temp_" + fileName;
                try
                {
                    var tempFilePath = RenameFile(fileFullPath, tempFileName);
                    RenameFile(tempFilePath, fileName);
                    // The default FileStream access is read/write, so a handle held elsewhere that
                    // does not share writing makes this open fail.
                    using (var fsObj = new FileStream(fileFullPath, FileMode.Open)) { }
                }
                catch (IOException)
                {
                    isLocked = true;
                }
                catch (UnauthorizedAccessException)
                {
                    // Missing write or rename rights do not mean another process holds the file.
                    isLocked = false;
                }
            }
            return isLocked;
        }

        /// <summary>
        /// Keeps the directory and extension and replaces only the base name. For example,
        /// ("C:\d\a.csv", "Temp_a") gives "C:\d\Temp_a.csv". A missing source returns an empty
        /// string without moving anything.
        /// </summary>
        private string RenameFile(string srcFileFullPath, string dstFileNameWithoutExt)
        {
            var dstFileFullPath = string.Empty;
            if (File.Exists(srcFileFullPath))
            {
                dstFileFullPath = Path.Combine(Path.GetDirectoryName(srcFileFullPath),
                    dstFileNameWithoutExt + Path.GetExtension(srcFileFullPath));
                File.Move(srcFileFullPath, dstFileFullPath);
            }
            return dstFileFullPath;
        }

        /// <summary>
        /// Mirrors import: the filters are joined the same way, and export runs only for a chosen
        /// path that is not locked.
        /// </summary>
        private void tsMnuExport_Click(object sender, EventArgs e)
        {
            try
            {
                if ((null != ExportFileFilters) && (0 != ExportFileFilters.Length))
                {
                    var sfdOutput = ShowSaveFileDialog(string.Format(CultureInfo.CurrentUICulture, 
                        Resources.Export_CustomTreeGridData), string.Empty, string.Empty, string.Join("|", ExportFileFilters));

                    if (!sfdOutput.IsLocked && (!sfdOutput.IsCancelled))
                    {
                        ExportDataTo(sfdOutput.FullPath);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private dynamic ShowSaveFileDialog(string dlgTitle, string initialDirPath = "", string defaultFileName = "",
            string fileFilter = "All files (*.*)|*.*")
        {
            dynamic saveFileInfo = new System.Dynamic.ExpandoObject();
            saveFileInfo.FullPath = string.Empty;

            using (var sfdObj = new SaveFileDialog())
            {
                sfdObj.Title = dlgTitle;
                sfdObj.InitialDirectory = initialDirPath;
                sfdObj.FileName = defaultFileName;
                sfdObj.Filter = fileFilter;
                sfdObj.FilterIndex = 1;
                DialogResult dlgResult = sfdObj.ShowDialog();
                if (DialogResult.OK == dlgResult)
                {
                    saveFileInfo.FullPath = sfdObj.FileName;
                }
            }

            // An empty FullPath means the dialog was not confirmed.
            saveFileInfo.IsCancelled = string.IsNullOrEmpty(saveFileInfo.FullPath);
            // Lock probing runs only for a confirmed path. A new file that does not exist yet
            // reports unlocked, because IsFileLocked returns false for missing files.
            saveFileInfo.IsLocked = !saveFileInfo.IsCancelled && IsFileLocked(saveFileInfo.FullPath);

            return saveFileInfo;
        }

        /// <summary>
        /// Shows a modal show/hide dialog built from the model's column headers. On OK, each state
        /// is copied back by matching Name, and the columns are redrawn.
        /// </summary>
        private void tsMnuCustomizeColumns_Click(object sender, EventArgs e)
        {
            try
            {
                if ((null != Model) && typeof(ITreeGridModel).IsAssignableFrom(Model.GetType()))
                {
                    ShowHideColumnsModel colModel = new ShowHideColumnsModel(((ITreeGridModel)(Model)).ColumnHeaderInfo);
                    DialogResult dlgRes = DialogResult.None;

                    using (var showHideColumnsView = new ShowHideColumnsView(colModel))
                    {
                        // The view is disposed before the results are read. The results come from
                        // colModel, which outlives the dialog.
                        dlgRes = showHideColumnsView.ShowDialog(this);
                    }

                    if (DialogResult.OK == dlgRes)
                    {
                        foreach (var item in colModel.ColumnsStateInfo)
                        {
                            // Single throws unless exactly one header has this name, so header
                            // names must be unique.
                            var colHeaderInfo = ((ITreeGridModel)(Model)).ColumnHeaderInfo.Single((colInfo) =>
                                colInfo.Name == item.Key);
                            colHeaderInfo.IsVisible = item.Value;
                        }
                        DisplayCustomizeColumns();
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Set only by a header right-click and cleared by each menu opening.
        /// </summary>
        [System.ComponentModel.Description("Gets a value indicating whether user right clicks on column header.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(true)]
        public bool IsRightClickedOnColumnHdr
        {
            get;
            private set;
        }

        [System.ComponentModel.Description("Allows to get (or) set the tree grid view column header information.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(true)]
        public TreeGridColHeaderInfo[] ColumnHeaderInfo
        {
            get;
            set;
        }

        [System.ComponentModel.Description("Gets the selected model node.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(true)]
        public ITreeTableNode SelectedModelNode
        {
            // Returns null unless exactly one view node is selected; otherwise it maps that view
            // node to its model node.
            get
            {
                ITreeTableNode treeModelNode = null;
                if ((null != SelectedNodes) && (1 == SelectedNodes.Count))
                {
                    treeModelNode = GetModelNode(SelectedNodes[0]);
                }
                return treeModelNode;
            }
        }

        [System.ComponentModel.Description("Allows to get (or) set whether treegrid view control data can be dragged.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue(typeof(bool))]
        [System.ComponentModel.Browsable(true)]
        public bool AllowDrag
        {
            get;
            set;
        }

        [System.ComponentModel.Description("Allows to get (or) set import file filters on tree grid view control.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(true)]
        public string[] ImportFileFilters { get; set; }

        [System.ComponentModel.Description("Allows to get (or) set export file filters on tree grid view control.")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(true)]
        public string[] ExportFileFilters { get; set; }

        [System.ComponentModel.Description("Allows to show context menu items on custom tree grid view control")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool ShowContextMenu
        {
            get
            {
                return showContextMenu;
            }
            // At run time this attaches or detaches the strip. In design mode it only stores the
            // value, which is why Load applies it again.
            set
            {
                showContextMenu = value;
                if (!DesignMode)
                {
                    cmnuTreeGridView.Visible = value;
                    ContextMenuStrip = (value) ? (cmnuTreeGridView) : (null);
                }
            }
        }

        [System.ComponentModel.Description("Allows to Import custom tree grid view control data")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool AllowToImport
        {
            get
            {
                return allowToImport;
            }
            // The Enabled value written here holds only until the next menu opening recomputes it.
            set
            {
                allowToImport = value;
                if (!DesignMode)
                {
                    tsMnuImport.Enabled = value;
                }
            }
        }

        [System.ComponentModel.Description("Allows to Export custom tree grid view control data")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool AllowToExport
        {
            get
            {
                return allowToExport;
            }
            set
            {
                allowToExport = value;
                if (!DesignMode)
                {
                    tsMnuExport.Enabled = value;
                }
            }
        }

        [System.ComponentModel.Description("Allows to customize columns on custom tree grid view control")]
        [System.ComponentModel.Category("Misc")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool AllowToCustomizeColumns
        {
            get
            {
                return allowToCustomizeColumns;
            }
            set
            {
                allowToCustomizeColumns = value;
                if (!DesignMode)
                {
                    tsMnuCustomizeColumns.Enabled = value;
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Delegates to the model's DeserializeFrom. A model that is not an ITreeGridModel makes
        /// this a silent no-op, and ExportDataTo below behaves the same way.
        /// </summary>
        public void ImportDataFrom(string fileFullPath)
        {
            if ((null != Model) && typeof(ITreeGridModel).IsAssignableFrom(Model.GetType()))
            {
                ((ITreeGridModel)(Model)).DeserializeFrom(fileFullPath);
            }
        }

        public void ExportDataTo(string fileFullPath)
        {
            if ((null != Model) && typeof(ITreeGridModel).IsAssignableFrom(Model.GetType()))
            {
                ((ITreeGridModel)(Model)).SerializeTo(fileFullPath);
            }
        }

        /// <summary>
        /// Copies each column's caption into its Name, so the columns can be looked up by caption
        /// through the ListView's key indexer, then applies the model's column customization.
        /// </summary>
        public void BindModelToView(ITreeTableModel model)
        {
            Model = model;

            foreach (System.Windows.Forms.ColumnHeader col in Columns)
            {
                col.Name = col.Text;
            }

            DisplayCustomizeColumns();
        }

        /// <summary>
        /// The model's CustomizeColumns call runs between BeginUpdate and EndUpdate. The selected
        /// model node is captured first and its view node is reselected afterwards.
        /// </summary>
        public void DisplayCustomizeColumns()
        {
            if ((null != Model) && typeof(ITreeGridModel).IsAssignableFrom(Model.GetType()))
            {
                BeginUpdate(); // Disable the list loading updates
                // For Restoring the selection
                var treeTblViewNode = SelectedModelNode;

                ((ITreeGridModel)(Model)).CustomizeColumns(); // Custom code

                // Restore the current selection
                if (null != treeTblViewNode)
                {
                    // The view node is looked up again from the model node, because the column
                    // rebuild may replace view nodes.
                    base.GetViewNode(treeTblViewNode).Selected = true;
                }

                EndUpdate(); // Enable the list loading updates once everything is done

                // The item is checked when some columns are hidden. For example, 5 header infos
                // with 3 displayed names gives a checked item.
                tsMnuCustomizeColumns.Checked = !(((ITreeGridModel)(Model)).ColumnHeaderInfo.Count ==
                    ((ITreeGridModel)(Model)).DisplayedColumnNames.Count);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposing components also disposes the context menu strip it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets MultiSelect to false, so at most one node is ever selected, and wires the Opening,
        /// ColumnRClick, SelectionChanged and Load handlers the class depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmnuTreeGridView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsMnuCustomizeColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSptrCustColumns = new System.Windows.Forms.ToolStripSeparator();
            this.tsMnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSptrImportExport = new System.Windows.Forms.ToolStripSeparator();
            this.tsMnuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMnuCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTreeGridView.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuTreeGridView
            // 
            this.cmnuTreeGridView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsMnuCustomizeColumns,
                this.tsSptrCustColumns,
                this.tsMnuImport,
                this.tsMnuExport,
                this.tsSptrImportExport,
                this.tsMnuExpandAll,
                this.tsMnuCollapseAll});
            this.cmnuTreeGridView.Name = "cmnuTreeGridView";
            this.cmnuTreeGridView.Size = new System.Drawing.Size(191, 126);
            this.cmnuTreeGridView.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuTreeGridView_Opening);
            // 
            // tsMnuCustomizeColumns
            // 
            this.tsMnuCustomizeColumns.Name = "tsMnuCustomizeColumns";
            this.tsMnuCustomizeColumns.Size = new System.Drawing.Size(190, 22);
            this.tsMnuCustomizeColumns.Text = "Customize Columns...";
            this.tsMnuCustomizeColumns.Click += new System.EventHandler(this.tsMnuCustomizeColumns_Click);
            // 
            // tsSptrCustColumns
            // 
            this.tsSptrCustColumns.Name = "tsSptrCustColumns";
            this.tsSptrCustColumns.Size = new System.Drawing.Size(187, 6);
            // 
            // tsMnuImport
            // 
            this.tsMnuImport.Name = "tsMnuImport";
            this.tsMnuImport.Size = new System.Drawing.Size(190, 22);
            this.tsMnuImport.Text = "Import...";
            this.tsMnuImport.Click += new System.EventHandler(this.tsMnuImport_Click);
            // 
            // tsMnuExport
            // 
            this.tsMnuExport.Name = "tsMnuExport";
            this.tsMnuExport.Size = new System.Drawing.Size(190, 22);
            this.tsMnuExport.Text = "Export...";
            this.tsMnuExport.Click += new System.EventHandler(this.tsMnuExport_Click);
            // 
            // tsSptrImportExport
            // 
            this.tsSptrImportExport.Name = "tsSptrImportExport";
            this.tsSptrImportExport.Size = new System.Drawing.Size(187, 6);
            // 
            // tsMnuExpandAll
            // 
            this.tsMnuExpandAll.Name = "tsMnuExpandAll";
            this.tsMnuExpandAll.Size = new System.Drawing.Size(190, 22);
            this.tsMnuExpandAll.Text = "Expand All";
            this.tsMnuExpandAll.Click += new System.EventHandler(this.tsMnuExpandAll_Click);
            // 
            // tsMnuCollapseAll
            // 
            this.tsMnuCollapseAll.Name = "tsMnuCollapseAll";
            this.tsMnuCollapseAll.Size = new System.Drawing.Size(190, 22);
            this.tsMnuCollapseAll.Text = "Collapse All";
            this.tsMnuCollapseAll.Click += new System.EventHandler(this.tsMnuCollapseAll_Click);
            // 
            // TreeGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.GridLines = true;
            this.KeepColumnWidthsAdjusted = true;
            this.MultiSelect = false;
            this.Name = "TreeGridView";
            this.OpenEditOnDblClk = true;
            this.Size = new System.Drawing.Size(450, 300);
            this.ColumnRClick += new System.Windows.Forms.MouseEventHandler(this.TreeGridView_ColumnRClick);
            this.SelectionChanged += new System.EventHandler(this.TreeGridView_SelectionChanged);
            this.Load += new System.EventHandler(this.TreeGridView_Load);
            this.cmnuTreeGridView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
