// Stand-in for the vendor's tree table view (namespace _3S.CoDeSys.Controls.Controls): a UserControl over an
// owner-drawn WinForms ListView (its first child control) that shows an ITreeTableModel as indented rows with
// plus/minus boxes, draws each cell with the column's renderer and edits it with the column's editor.
// Only the members the GAC tree grid and diff controls use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace _3S.CoDeSys.Controls.Controls
{
    /// <summary>Part of a cell that TreeTableViewNode.GetBounds returns. In the first column every part
    /// starts after the tree indent and plus/minus box, which the view draws itself.</summary>
    public enum CellBoundsPortion
    {
        /// <summary>The whole cell (after the tree part in the first column).</summary>
        OnlyCell,
        /// <summary>The cell where the renderer draws, images included.</summary>
        Total,
        /// <summary>The cell after the image of an IconLabelTreeTableViewCellData.</summary>
        LabelOnly,
        /// <summary>The area an editor control covers.</summary>
        NodeBoundsAndLabel
    }

    /// <summary>A row of a TreeTableView: shows one model node; its child rows are made when first needed.</summary>
    public class TreeTableViewNode
    {
        internal const int ImageSpacing = 4;

        private readonly TreeTableView _view;
        private readonly TreeTableViewNode _parent;
        private readonly ITreeTableNode _modelNode;
        private List<TreeTableViewNode> _children;
        private bool _expanded;

        /// <summary>Index of the node's ListView item, -1 while the node is not shown.</summary>
        internal int Row = -1;

        internal TreeTableViewNode(TreeTableView view, TreeTableViewNode parent, ITreeTableNode modelNode)
        {
            _view = view;
            _parent = parent;
            _modelNode = modelNode;
        }

        public TreeTableView View
        {
            get { return _view; }
        }

        /// <summary>The parent row, null for a root row.</summary>
        public TreeTableViewNode Parent
        {
            get { return _parent == null || _parent._parent == null ? null : _parent; }
        }

        internal ITreeTableNode ModelNode
        {
            get { return _modelNode; }
        }

        public ReadOnlyCollection<TreeTableViewNode> Nodes
        {
            get { return new ReadOnlyCollection<TreeTableViewNode>(Children); }
        }

        internal List<TreeTableViewNode> Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new List<TreeTableViewNode>();
                    SyncChildren();
                }
                return _children;
            }
        }

        /// <summary>The values of the model node, one per column.</summary>
        public ReadOnlyCollection<object> CellValues
        {
            get
            {
                int count = _view.Model != null ? _view.Model.ColumnCount : 0;
                var values = new object[count];
                for (int i = 0; i < count; i++)
                {
                    values[i] = _modelNode.GetValue(i);
                }
                return new ReadOnlyCollection<object>(values);
            }
        }

        public bool Expanded
        {
            get { return _expanded; }
        }

        internal int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public void Expand()
        {
            _expanded = true;
            _view.RefreshRows();
        }

        public void Collapse()
        {
            _expanded = false;
            _view.RefreshRows();
        }

        internal void SetExpanded(bool expanded)
        {
            _expanded = expanded;
        }

        internal void Toggle()
        {
            _expanded = !_expanded;
            _view.RefreshRows();
        }

        public void ExpandAll()
        {
            SetExpandedAll(true);
            _view.RefreshRows();
        }

        public void CollapseAll()
        {
            SetExpandedAll(false);
            _view.RefreshRows();
        }

        internal void SetExpandedAll(bool expanded)
        {
            // Collapsing leaves rows that were never made alone.
            if (!expanded && _children == null)
            {
                return;
            }
            _expanded = expanded && _modelNode.HasChildren;
            foreach (TreeTableViewNode child in Children)
            {
                child.SetExpandedAll(expanded);
            }
        }

        public int GetNodeCount(bool bIncludeSubTrees)
        {
            int count = Children.Count;
            if (bIncludeSubTrees)
            {
                foreach (TreeTableViewNode child in Children)
                {
                    count += child.GetNodeCount(true);
                }
            }
            return count;
        }

        public bool Selected
        {
            get { return Row >= 0 && _view.IsRowSelected(Row); }
            set { _view.SelectNode(this, value); }
        }

        public void Focus(int nColumnIndex)
        {
            _view.FocusNode(this);
        }

        public void EnsureVisible(int nColumnIndex)
        {
            _view.EnsureNodeVisible(this);
        }

        public Rectangle GetBounds(int nColumnIndex, CellBoundsPortion portion)
        {
            return _view.GetCellBounds(this, nColumnIndex, portion);
        }

        public bool IsEditing(int nColumnIndex)
        {
            return _view.IsEditing(this, nColumnIndex);
        }

        /// <summary>Makes the made child rows follow the model node's children, keeping the rows (and their
        /// expanded state) of model nodes that are still there.</summary>
        internal void SyncChildren()
        {
            if (_children == null)
            {
                return;
            }
            var old = _children;
            _children = new List<TreeTableViewNode>();
            for (int i = 0; i < _modelNode.ChildCount; i++)
            {
                ITreeTableNode modelChild = _modelNode.GetChild(i);
                TreeTableViewNode child = old.Find(n => n._modelNode == modelChild) ?? new TreeTableViewNode(_view, this, modelChild);
                child.SyncChildren();
                _children.Add(child);
            }
        }
    }

    /// <summary>Shows an ITreeTableModel as a tree with columns.</summary>
    public class TreeTableView : UserControl
    {
        private const int DefaultColumnWidth = 120;

        private readonly ListView _listView;
        private readonly List<TreeTableViewNode> _rows = new List<TreeTableViewNode>();
        private ITreeTableModel _model;
        private TreeTableViewNode _sentinelNode;
        private int _refreshing;
        private int _indent = 16;
        private bool _showLines = true;
        private bool _showPlusMinus = true;
        private bool _showRootLines = true;
        private int _clickColumn;
        private TreeTableViewNode _clickNode;
        private TreeTableViewNode _editNode;
        private int _editColumn = -1;
        private Control _editControl;
        private ITreeTableViewEditor _editor;

        public event EventHandler SelectionChanged;

        /// <summary>Raised on a right click that hits no row (the column headers or the empty area).</summary>
        public event MouseEventHandler ColumnRClick;

        public TreeTableView()
        {
            _listView = new ListView();
            _listView.Dock = DockStyle.Fill;
            _listView.View = System.Windows.Forms.View.Details;
            _listView.FullRowSelect = true;
            _listView.OwnerDraw = true;
            _listView.BorderStyle = BorderStyle.None;
            // Rows are as high as a 16 pixel icon and its margin.
            _listView.SmallImageList = new ImageList { ImageSize = new Size(1, 18) };
            _listView.DrawColumnHeader += (sender, e) => e.DrawDefault = true;
            _listView.DrawItem += (sender, e) => { };
            _listView.DrawSubItem += ListView_DrawSubItem;
            _listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            _listView.MouseDown += ListView_MouseDown;
            _listView.DoubleClick += ListView_DoubleClick;
            _listView.KeyDown += ListView_KeyDown;
            _listView.KeyPress += ListView_KeyPress;
            _listView.HandleCreated += (sender, e) => AdjustColumnWidths();
            Controls.Add(_listView);
        }

        #region Properties

        public ITreeTableModel Model
        {
            get { return _model; }
            set
            {
                EndEdit(false);
                if (_model != null)
                {
                    _model.NodesChanged -= Model_NodesChanged;
                    _model.NodesInserted -= Model_StructureChanged;
                    _model.NodesRemoved -= Model_StructureChanged;
                    _model.StructureChanged -= Model_StructureChanged;
                    _model.ColumnsChanged -= Model_ColumnsChanged;
                }
                _model = value;
                _sentinelNode = null;
                if (_model != null)
                {
                    _sentinelNode = new TreeTableViewNode(this, null, _model.Sentinel);
                    _model.NodesChanged += Model_NodesChanged;
                    _model.NodesInserted += Model_StructureChanged;
                    _model.NodesRemoved += Model_StructureChanged;
                    _model.StructureChanged += Model_StructureChanged;
                    _model.ColumnsChanged += Model_ColumnsChanged;
                }
                RefreshColumns();
                RefreshRows();
            }
        }

        public ListView.ColumnHeaderCollection Columns
        {
            get { return _listView.Columns; }
        }

        /// <summary>The root rows.</summary>
        public ReadOnlyCollection<TreeTableViewNode> Nodes
        {
            get { return new ReadOnlyCollection<TreeTableViewNode>(_sentinelNode != null ? _sentinelNode.Children : new List<TreeTableViewNode>()); }
        }

        public ReadOnlyCollection<TreeTableViewNode> SelectedNodes
        {
            get
            {
                var nodes = new List<TreeTableViewNode>();
                foreach (int index in _listView.SelectedIndices)
                {
                    if (index < _rows.Count)
                    {
                        nodes.Add(_rows[index]);
                    }
                }
                return new ReadOnlyCollection<TreeTableViewNode>(nodes);
            }
        }

        public int Indent
        {
            get { return _indent; }
            set { _indent = value; _listView.Invalidate(); }
        }

        public bool ShowLines
        {
            get { return _showLines; }
            set { _showLines = value; _listView.Invalidate(); }
        }

        public bool ShowPlusMinus
        {
            get { return _showPlusMinus; }
            set { _showPlusMinus = value; _listView.Invalidate(); }
        }

        public bool ShowRootLines
        {
            get { return _showRootLines; }
            set { _showRootLines = value; _listView.Invalidate(); }
        }

        public bool GridLines
        {
            get { return _listView.GridLines; }
            set { _listView.GridLines = value; }
        }

        public ColumnHeaderStyle HeaderStyle
        {
            get { return _listView.HeaderStyle; }
            set { _listView.HeaderStyle = value; }
        }

        public bool HideSelection
        {
            get { return _listView.HideSelection; }
            set { _listView.HideSelection = value; }
        }

        public bool MultiSelect
        {
            get { return _listView.MultiSelect; }
            set { _listView.MultiSelect = value; }
        }

        public bool Scrollable
        {
            get { return _listView.Scrollable; }
            set { _listView.Scrollable = value; }
        }

        /// <summary>No cell is edited.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>A double click edits the clicked cell.</summary>
        public bool OpenEditOnDblClk { get; set; }

        /// <summary>A double click expands or collapses the clicked row.</summary>
        public bool ToggleOnDblClk { get; set; }

        /// <summary>Typing a character edits the last clicked cell of the selected row, starting with that character.</summary>
        public bool ImmediateEdit { get; set; }

        /// <summary>Columns are sized to their content whenever the rows change.</summary>
        public bool KeepColumnWidthsAdjusted { get; set; }

        /// <summary>Sizing columns to their content never makes them narrower.</summary>
        public bool DoNotShrinkColumnsAutomatically { get; set; }

        /// <summary>A click on a row focuses the view.</summary>
        public bool ForceFocusOnClick { get; set; }

        /// <summary>Rows carry no text for the ListView's type-ahead search.</summary>
        public bool NoSearchStrings { get; set; }

        #endregion

        #region Methods

        public void BeginUpdate()
        {
            _listView.BeginUpdate();
        }

        public void EndUpdate()
        {
            _listView.EndUpdate();
        }

        public void DeselectAll()
        {
            _listView.SelectedIndices.Clear();
        }

        public void ExpandAll()
        {
            if (_sentinelNode != null)
            {
                foreach (TreeTableViewNode node in _sentinelNode.Children)
                {
                    node.SetExpandedAll(true);
                }
            }
            RefreshRows();
        }

        public void CollapseAll()
        {
            if (_sentinelNode != null)
            {
                foreach (TreeTableViewNode node in _sentinelNode.Children)
                {
                    node.SetExpandedAll(false);
                }
            }
            RefreshRows();
        }

        public ITreeTableNode GetModelNode(TreeTableViewNode node)
        {
            return node != null ? node.ModelNode : null;
        }

        /// <summary>The row of a model node, made (but not expanded to) if needed; null if the node is not in the model.</summary>
        public TreeTableViewNode GetViewNode(ITreeTableNode modelNode)
        {
            if (_sentinelNode == null || modelNode == null)
            {
                return null;
            }
            var path = new Stack<ITreeTableNode>();
            for (ITreeTableNode node = modelNode; node != null; node = node.Parent)
            {
                path.Push(node);
            }
            TreeTableViewNode viewNode = _sentinelNode;
            while (viewNode != null && path.Count > 0)
            {
                ITreeTableNode next = path.Pop();
                viewNode = viewNode.Children.Find(n => n.ModelNode == next);
            }
            return viewNode;
        }

        /// <summary>The row at a point of this control, and the column under it (-1 for none).</summary>
        public TreeTableViewNode GetNodeAt(int x, int y, out int nColumnIndex)
        {
            Point point = _listView.PointToClient(PointToScreen(new Point(x, y)));
            return HitTest(point.X, point.Y, out nColumnIndex);
        }

        public bool IsColumnEditable(int nColumnIndex)
        {
            return _model != null && nColumnIndex >= 0 && nColumnIndex < _model.ColumnCount && _model.IsColumnEditable(nColumnIndex);
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            _listView.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        #endregion

        #region Rows and columns

        private void Model_NodesChanged(object sender, TreeTableModelEventArgs e)
        {
            AdjustColumnWidths();
            _listView.Invalidate();
        }

        private void Model_StructureChanged(object sender, TreeTableModelEventArgs e)
        {
            _sentinelNode.SyncChildren();
            RefreshRows();
        }

        private void Model_ColumnsChanged(object sender, EventArgs e)
        {
            RefreshColumns();
            RefreshRows();
        }

        private void RefreshColumns()
        {
            EndEdit(false);
            var widths = new Dictionary<string, int>();
            foreach (ColumnHeader header in _listView.Columns)
            {
                widths[header.Text] = header.Width;
            }
            _listView.Columns.Clear();
            for (int i = 0; _model != null && i < _model.ColumnCount; i++)
            {
                string name = _model.GetColumnName(i);
                var header = new ColumnHeader();
                header.Text = name;
                header.Name = name;
                header.TextAlign = i == 0 ? HorizontalAlignment.Left : _model.GetColumnAlignment(i);
                header.Width = widths.ContainsKey(name) ? widths[name] : DefaultColumnWidth;
                _listView.Columns.Add(header);
            }
        }

        /// <summary>Lists the shown rows (roots and the children of expanded rows) as ListView items, keeping the selection.</summary>
        internal void RefreshRows()
        {
            var selected = SelectedNodes;
            _refreshing++;
            _listView.BeginUpdate();
            foreach (TreeTableViewNode row in _rows)
            {
                row.Row = -1;
            }
            _rows.Clear();
            if (_sentinelNode != null)
            {
                AddRows(_sentinelNode.Children);
            }
            var items = new ListViewItem[_rows.Count];
            int columnCount = _listView.Columns.Count;
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new ListViewItem(NoSearchStrings || columnCount == 0 ? string.Empty : GetCellText(_rows[i], 0));
                for (int c = 1; c < columnCount; c++)
                {
                    items[i].SubItems.Add(string.Empty);
                }
            }
            _listView.Items.Clear();
            _listView.Items.AddRange(items);
            bool selectionLost = false;
            foreach (TreeTableViewNode node in selected)
            {
                if (node.Row >= 0)
                {
                    _listView.Items[node.Row].Selected = true;
                }
                else
                {
                    selectionLost = true;
                }
            }
            AdjustColumnWidths();
            _listView.EndUpdate();
            _refreshing--;
            if (selectionLost)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        private void AddRows(List<TreeTableViewNode> nodes)
        {
            foreach (TreeTableViewNode node in nodes)
            {
                node.Row = _rows.Count;
                _rows.Add(node);
                if (node.Expanded)
                {
                    AddRows(node.Children);
                }
            }
        }

        private string GetCellText(TreeTableViewNode node, int nColumnIndex)
        {
            ITreeTableViewRenderer renderer = _model.GetColumnRenderer(nColumnIndex);
            return renderer != null ? renderer.GetStringRepresentation(node, nColumnIndex) : Convert.ToString(node.ModelNode.GetValue(nColumnIndex));
        }

        /// <summary>With KeepColumnWidthsAdjusted, sizes each column to its header and the preferred widths of the shown rows.</summary>
        private void AdjustColumnWidths()
        {
            if (!KeepColumnWidthsAdjusted || _model == null || !_listView.IsHandleCreated)
            {
                return;
            }
            using (Graphics g = _listView.CreateGraphics())
            {
                for (int c = 0; c < _listView.Columns.Count && c < _model.ColumnCount; c++)
                {
                    ColumnHeader header = _listView.Columns[c];
                    int width = (int)g.MeasureString(header.Text, _listView.Font).Width + 12;
                    ITreeTableViewRenderer renderer = _model.GetColumnRenderer(c);
                    foreach (TreeTableViewNode node in _rows)
                    {
                        int preferred = renderer != null ? renderer.GetPreferredWidth(node, c, g) : 0;
                        width = Math.Max(width, preferred + (c == 0 ? TreeWidth(node) : 0) + 4);
                    }
                    if (DoNotShrinkColumnsAutomatically)
                    {
                        width = Math.Max(width, header.Width);
                    }
                    if (header.Width != width)
                    {
                        header.Width = width;
                    }
                }
            }
        }

        #endregion

        #region Selection

        internal bool IsRowSelected(int row)
        {
            return _listView.SelectedIndices.Contains(row);
        }

        internal void SelectNode(TreeTableViewNode node, bool selected)
        {
            if (selected && node.Row < 0)
            {
                ExpandParents(node);
            }
            if (node.Row >= 0)
            {
                _listView.Items[node.Row].Selected = selected;
            }
        }

        internal void FocusNode(TreeTableViewNode node)
        {
            if (node.Row >= 0)
            {
                _listView.FocusedItem = _listView.Items[node.Row];
            }
        }

        internal void EnsureNodeVisible(TreeTableViewNode node)
        {
            if (node.Row < 0)
            {
                ExpandParents(node);
            }
            if (node.Row >= 0)
            {
                _listView.EnsureVisible(node.Row);
            }
        }

        private void ExpandParents(TreeTableViewNode node)
        {
            for (TreeTableViewNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                parent.SetExpanded(true);
            }
            RefreshRows();
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_refreshing == 0)
            {
                OnSelectionChanged(e);
            }
        }

        #endregion

        #region Drawing and bounds

        /// <summary>Width of the tree part of the first column of a row: one indent per level, and one for the plus/minus box.</summary>
        private int TreeWidth(TreeTableViewNode node)
        {
            return (node.Level + (_showRootLines ? 1 : 0)) * _indent;
        }

        private Rectangle GetRowCellBounds(int row, int nColumnIndex)
        {
            Rectangle rowBounds = _listView.Items[row].Bounds;
            ColumnHeader column = _listView.Columns[nColumnIndex];
            int left = rowBounds.Left;
            foreach (ColumnHeader header in _listView.Columns)
            {
                if (header.DisplayIndex < column.DisplayIndex)
                {
                    left += header.Width;
                }
            }
            return new Rectangle(left, rowBounds.Top, column.Width, rowBounds.Height);
        }

        internal Rectangle GetCellBounds(TreeTableViewNode node, int nColumnIndex, CellBoundsPortion portion)
        {
            if (node.Row < 0 || nColumnIndex < 0 || nColumnIndex >= _listView.Columns.Count)
            {
                return Rectangle.Empty;
            }
            Rectangle bounds = GetRowCellBounds(node.Row, nColumnIndex);
            if (nColumnIndex == 0)
            {
                int treeWidth = TreeWidth(node);
                bounds = new Rectangle(bounds.Left + treeWidth, bounds.Top, Math.Max(0, bounds.Width - treeWidth), bounds.Height);
            }
            if (portion == CellBoundsPortion.LabelOnly)
            {
                var data = node.ModelNode.GetValue(nColumnIndex) as IconLabelTreeTableViewCellData;
                if (data != null && data.Image != null)
                {
                    int imageWidth = data.Image.Width + TreeTableViewNode.ImageSpacing;
                    bounds = new Rectangle(bounds.Left + imageWidth, bounds.Top, Math.Max(0, bounds.Width - imageWidth), bounds.Height);
                }
            }
            return bounds;
        }

        private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (_model == null || e.ItemIndex < 0 || e.ItemIndex >= _rows.Count || e.ColumnIndex >= _model.ColumnCount)
            {
                return;
            }
            TreeTableViewNode node = _rows[e.ItemIndex];
            Graphics g = e.Graphics;
            Rectangle cell = GetRowCellBounds(e.ItemIndex, e.ColumnIndex);
            using (var background = new SolidBrush(_listView.BackColor))
            {
                g.FillRectangle(background, cell);
            }
            if (e.ColumnIndex == 0)
            {
                DrawTree(g, node, cell);
            }
            g.SetClip(cell);
            ITreeTableViewRenderer renderer = _model.GetColumnRenderer(e.ColumnIndex);
            if (renderer != null)
            {
                renderer.DrawCell(node, e.ColumnIndex, g);
            }
            else
            {
                LabelTreeTableViewRenderer.NormalString.DrawCell(node, e.ColumnIndex, g);
            }
            g.ResetClip();
            if (IsRowSelected(e.ItemIndex) && (_listView.Focused || !_listView.HideSelection))
            {
                using (var highlight = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
                {
                    g.FillRectangle(highlight, cell);
                }
            }
        }

        /// <summary>Draws the lines and the plus/minus box of a row in the slot left of its label.</summary>
        private void DrawTree(Graphics g, TreeTableViewNode node, Rectangle cell)
        {
            int slot = node.Level + (_showRootLines ? 1 : 0) - 1;
            if (slot < 0)
            {
                return;
            }
            int centerX = cell.Left + (slot * _indent) + (_indent / 2);
            int centerY = cell.Top + (cell.Height / 2);
            if (_showLines)
            {
                using (var pen = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                {
                    List<TreeTableViewNode> siblings = node.Parent != null ? node.Parent.Children : _sentinelNode.Children;
                    bool hasNext = siblings.IndexOf(node) < siblings.Count - 1;
                    g.DrawLine(pen, centerX, cell.Top, centerX, hasNext ? cell.Bottom : centerY);
                    g.DrawLine(pen, centerX, centerY, cell.Left + ((slot + 1) * _indent), centerY);
                }
            }
            if (_showPlusMinus && node.ModelNode.HasChildren)
            {
                var box = new Rectangle(centerX - 4, centerY - 4, 8, 8);
                g.FillRectangle(Brushes.White, box);
                g.DrawRectangle(Pens.Gray, box);
                g.DrawLine(Pens.Black, box.Left + 2, centerY, box.Right - 2, centerY);
                if (!node.Expanded)
                {
                    g.DrawLine(Pens.Black, centerX, box.Top + 2, centerX, box.Bottom - 2);
                }
            }
        }

        #endregion

        #region Mouse, keys and editing

        private TreeTableViewNode HitTest(int x, int y, out int nColumnIndex)
        {
            nColumnIndex = -1;
            for (int row = 0; row < _rows.Count; row++)
            {
                Rectangle rowBounds = _listView.Items[row].Bounds;
                if (y >= rowBounds.Top && y < rowBounds.Bottom)
                {
                    for (int c = 0; c < _listView.Columns.Count; c++)
                    {
                        Rectangle cell = GetRowCellBounds(row, c);
                        if (x >= cell.Left && x < cell.Right)
                        {
                            nColumnIndex = c;
                        }
                    }
                    return _rows[row];
                }
            }
            return null;
        }

        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            EndEdit(true);
            int column;
            TreeTableViewNode node = HitTest(e.X, e.Y, out column);
            _clickNode = node;
            _clickColumn = Math.Max(0, column);
            if (node == null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    ColumnRClick?.Invoke(this, e);
                }
                return;
            }
            if (ForceFocusOnClick)
            {
                _listView.Focus();
            }
            if (e.Button == MouseButtons.Left && column == 0 && node.ModelNode.HasChildren)
            {
                Rectangle cell = GetRowCellBounds(node.Row, 0);
                int slot = node.Level + (_showRootLines ? 1 : 0) - 1;
                int slotLeft = cell.Left + (slot * _indent);
                if (slot >= 0 && e.X >= slotLeft && e.X < slotLeft + _indent)
                {
                    node.Toggle();
                    return;
                }
            }
            if (e.Button == MouseButtons.Left && column >= 0 && _model != null && _model.GetColumnEditor(column) != null
                && _model.GetColumnEditor(column).OneClickEdit(node, column))
            {
                BeginEditCell(node, column, '\0');
            }
        }

        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            if (_clickNode != null && _clickNode.Row >= 0)
            {
                if (ToggleOnDblClk && _clickNode.ModelNode.HasChildren)
                {
                    _clickNode.Toggle();
                }
                else if (OpenEditOnDblClk)
                {
                    BeginEditCell(_clickNode, _clickColumn, '\0');
                }
            }
            OnDoubleClick(e);
        }

        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            ReadOnlyCollection<TreeTableViewNode> selected = SelectedNodes;
            if (selected.Count != 1)
            {
                return;
            }
            TreeTableViewNode node = selected[0];
            if (e.KeyCode == Keys.Right && node.ModelNode.HasChildren && !node.Expanded)
            {
                node.Expand();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left && node.Expanded)
            {
                node.Collapse();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F2)
            {
                BeginEditCell(node, node == _clickNode ? _clickColumn : 0, '\0');
                e.Handled = true;
            }
        }

        private void ListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            ReadOnlyCollection<TreeTableViewNode> selected = SelectedNodes;
            if (ImmediateEdit && selected.Count == 1 && !char.IsControl(e.KeyChar))
            {
                BeginEditCell(selected[0], selected[0] == _clickNode ? _clickColumn : 0, e.KeyChar);
                e.Handled = _editControl != null;
            }
        }

        internal bool IsEditing(TreeTableViewNode node, int nColumnIndex)
        {
            return _editNode == node && _editColumn == nColumnIndex;
        }

        /// <summary>Asks the column's editor for an edit control and places it over the cell; Enter or leaving it
        /// accepts the edit, Escape drops it.</summary>
        private void BeginEditCell(TreeTableViewNode node, int nColumnIndex, char cImmediate)
        {
            EndEdit(true);
            if (ReadOnly || !IsColumnEditable(nColumnIndex) || !node.ModelNode.IsEditable(nColumnIndex))
            {
                return;
            }
            ITreeTableViewEditor editor = _model.GetColumnEditor(nColumnIndex);
            if (editor == null)
            {
                return;
            }
            EnsureNodeVisible(node);
            _editNode = node;
            _editColumn = nColumnIndex;
            bool editComplete = false;
            Control control = editor.BeginEdit(node, nColumnIndex, cImmediate, ref editComplete);
            if (control == null)
            {
                _editNode = null;
                _editColumn = -1;
                _listView.Invalidate();
                return;
            }
            _editor = editor;
            _editControl = control;
            control.KeyDown += EditControl_KeyDown;
            control.Leave += EditControl_Leave;
            _listView.Controls.Add(control);
            control.Focus();
        }

        private void EndEdit(bool accept)
        {
            if (_editControl == null)
            {
                return;
            }
            Control control = _editControl;
            _editControl = null;
            control.KeyDown -= EditControl_KeyDown;
            control.Leave -= EditControl_Leave;
            if (accept)
            {
                object value = _editor.AcceptEdit(_editNode, control);
                _editNode.ModelNode.SetValue(_editColumn, value);
            }
            _editNode = null;
            _editColumn = -1;
            _editor = null;
            _listView.Controls.Remove(control);
            control.Dispose();
            _listView.Focus();
            _listView.Invalidate();
        }

        private void EditControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                EndEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                EndEdit(false);
            }
        }

        private void EditControl_Leave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        #endregion
    }
}
