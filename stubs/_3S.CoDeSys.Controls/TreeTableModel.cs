// Stand-in for the vendor's tree table model API (namespace _3S.CoDeSys.Controls.Controls): node and model
// interfaces, the model event arguments, a plain list-backed model and the abstract model that wraps it.
// Only the members the GAC tree grid and diff controls use.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace _3S.CoDeSys.Controls.Controls
{
    /// <summary>A node of a tree table model: its children, its parent and one value per column.</summary>
    public interface ITreeTableNode
    {
        ITreeTableNode GetChild(int nIndex);
        int GetIndex(ITreeTableNode node);
        bool IsEditable(int nColumnIndex);
        object GetValue(int nColumnIndex);
        void SetValue(int nColumnIndex, object value);
        void SwapChildren(int nIndex1, int nIndex2);
        bool HasChildren { get; }
        int ChildCount { get; }
        ITreeTableNode Parent { get; }
    }

    public delegate void TreeTableModelEventHandler(object sender, TreeTableModelEventArgs e);

    /// <summary>Names a node of the model, its parent and its index below the parent (-1 for none).</summary>
    public class TreeTableModelEventArgs : EventArgs
    {
        public TreeTableModelEventArgs(ITreeTableNode parentNode, int nIndex, ITreeTableNode node)
        {
            ParentNode = parentNode;
            Index = nIndex;
            Node = node;
        }

        public ITreeTableNode ParentNode { get; private set; }
        public int Index { get; private set; }
        public ITreeTableNode Node { get; private set; }
    }

    /// <summary>The columns and root nodes a TreeTableView shows, and the events that tell it of changes.</summary>
    public interface ITreeTableModel
    {
        int ColumnCount { get; }
        string GetColumnName(int nColumnIndex);
        HorizontalAlignment GetColumnAlignment(int nColumnIndex);
        ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex);
        ITreeTableViewEditor GetColumnEditor(int nColumnIndex);
        bool IsColumnEditable(int nColumnIndex);

        /// <summary>Invisible node whose children are the root nodes.</summary>
        ITreeTableNode Sentinel { get; }

        void RaiseChanged(TreeTableModelEventArgs e);

        event TreeTableModelEventHandler NodesChanged;
        event TreeTableModelEventHandler NodesInserted;
        event TreeTableModelEventHandler NodesRemoved;
        event TreeTableModelEventHandler StructureChanged;
        event EventHandler ColumnsChanged;
    }

    /// <summary>A model that keeps its columns and root nodes in lists.</summary>
    public class DefaultTreeTableModel : ITreeTableModel
    {
        private class Column
        {
            public string Name;
            public HorizontalAlignment Alignment;
            public ITreeTableViewRenderer Renderer;
            public ITreeTableViewEditor Editor;
            public bool Editable;
        }

        /// <summary>Holds the root nodes; the roots themselves keep a null parent.</summary>
        private class SentinelNode : ITreeTableNode
        {
            public readonly List<ITreeTableNode> Roots = new List<ITreeTableNode>();
            public ITreeTableNode GetChild(int nIndex) { return Roots[nIndex]; }
            public int GetIndex(ITreeTableNode node) { return Roots.IndexOf(node); }
            public bool IsEditable(int nColumnIndex) { return false; }
            public object GetValue(int nColumnIndex) { return null; }
            public void SetValue(int nColumnIndex, object value) { }
            public void SwapChildren(int nIndex1, int nIndex2)
            {
                var node = Roots[nIndex1];
                Roots[nIndex1] = Roots[nIndex2];
                Roots[nIndex2] = node;
            }
            public bool HasChildren { get { return Roots.Count > 0; } }
            public int ChildCount { get { return Roots.Count; } }
            public ITreeTableNode Parent { get { return null; } }
        }

        private readonly List<Column> _columns = new List<Column>();
        private readonly SentinelNode _sentinel = new SentinelNode();

        public event TreeTableModelEventHandler NodesChanged;
        public event TreeTableModelEventHandler NodesInserted;
        public event TreeTableModelEventHandler NodesRemoved;
        public event TreeTableModelEventHandler StructureChanged;
        public event EventHandler ColumnsChanged;

        public ITreeTableNode Sentinel
        {
            get { return _sentinel; }
        }

        public int ColumnCount
        {
            get { return _columns.Count; }
        }

        public string GetColumnName(int nColumnIndex) { return _columns[nColumnIndex].Name; }
        public HorizontalAlignment GetColumnAlignment(int nColumnIndex) { return _columns[nColumnIndex].Alignment; }
        public ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex) { return _columns[nColumnIndex].Renderer; }
        public ITreeTableViewEditor GetColumnEditor(int nColumnIndex) { return _columns[nColumnIndex].Editor; }
        public bool IsColumnEditable(int nColumnIndex) { return _columns[nColumnIndex].Editable; }

        public void AddColumn(string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
        {
            InsertColumn(_columns.Count, stName, alignment, renderer, editor, bEditable);
        }

        public void InsertColumn(int nColumnIndex, string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
        {
            _columns.Insert(nColumnIndex, new Column { Name = stName, Alignment = alignment, Renderer = renderer, Editor = editor, Editable = bEditable });
            RaiseColumnsChanged();
        }

        public void RemoveColumn(int nColumnIndex)
        {
            _columns.RemoveAt(nColumnIndex);
            RaiseColumnsChanged();
        }

        public void AddRootNode(ITreeTableNode node)
        {
            _sentinel.Roots.Add(node);
            RaiseInserted(new TreeTableModelEventArgs(null, _sentinel.Roots.Count - 1, node));
        }

        public void RemoveRootNode(int nIndex)
        {
            var node = _sentinel.Roots[nIndex];
            _sentinel.Roots.RemoveAt(nIndex);
            RaiseRemoved(new TreeTableModelEventArgs(null, nIndex, node));
        }

        public void RemoveRootNode(ITreeTableNode node)
        {
            int nIndex = _sentinel.Roots.IndexOf(node);
            if (nIndex >= 0)
            {
                RemoveRootNode(nIndex);
            }
        }

        public void ClearRootNodes()
        {
            _sentinel.Roots.Clear();
            RaiseStructureChanged(new TreeTableModelEventArgs(null, -1, null));
        }

        public void RaiseChanged(TreeTableModelEventArgs e) { NodesChanged?.Invoke(this, e); }
        public void RaiseInserted(TreeTableModelEventArgs e) { NodesInserted?.Invoke(this, e); }
        public void RaiseRemoved(TreeTableModelEventArgs e) { NodesRemoved?.Invoke(this, e); }
        public void RaiseStructureChanged(TreeTableModelEventArgs e) { StructureChanged?.Invoke(this, e); }
        public void RaiseColumnsChanged() { ColumnsChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>
    /// Base of a custom model: it keeps its columns and roots in UnderlyingModel, passes that model's
    /// events on as its own, and lets the derived class raise events.
    /// </summary>
    public abstract class AbstractTreeTableModel : ITreeTableModel
    {
        private readonly DefaultTreeTableModel _underlyingModel = new DefaultTreeTableModel();

        protected AbstractTreeTableModel()
        {
            _underlyingModel.NodesChanged += (sender, e) => RaiseChanged(e);
            _underlyingModel.NodesInserted += (sender, e) => RaiseInserted(e);
            _underlyingModel.NodesRemoved += (sender, e) => RaiseRemoved(e);
            _underlyingModel.StructureChanged += (sender, e) => RaiseStructureChanged(e);
            _underlyingModel.ColumnsChanged += (sender, e) => RaiseColumnsChanged();
        }

        public event TreeTableModelEventHandler NodesChanged;
        public event TreeTableModelEventHandler NodesInserted;
        public event TreeTableModelEventHandler NodesRemoved;
        public event TreeTableModelEventHandler StructureChanged;
        public event EventHandler ColumnsChanged;

        public DefaultTreeTableModel UnderlyingModel
        {
            get { return _underlyingModel; }
        }

        public ITreeTableNode Sentinel
        {
            get { return _underlyingModel.Sentinel; }
        }

        public int ColumnCount
        {
            get { return _underlyingModel.ColumnCount; }
        }

        public string GetColumnName(int nColumnIndex) { return _underlyingModel.GetColumnName(nColumnIndex); }
        public HorizontalAlignment GetColumnAlignment(int nColumnIndex) { return _underlyingModel.GetColumnAlignment(nColumnIndex); }
        public ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex) { return _underlyingModel.GetColumnRenderer(nColumnIndex); }
        public ITreeTableViewEditor GetColumnEditor(int nColumnIndex) { return _underlyingModel.GetColumnEditor(nColumnIndex); }
        public bool IsColumnEditable(int nColumnIndex) { return _underlyingModel.IsColumnEditable(nColumnIndex); }

        public void RaiseChanged(TreeTableModelEventArgs e) { NodesChanged?.Invoke(this, e); }
        public void RaiseInserted(TreeTableModelEventArgs e) { NodesInserted?.Invoke(this, e); }
        public void RaiseRemoved(TreeTableModelEventArgs e) { NodesRemoved?.Invoke(this, e); }
        public void RaiseStructureChanged(TreeTableModelEventArgs e) { StructureChanged?.Invoke(this, e); }
        public void RaiseColumnsChanged() { ColumnsChanged?.Invoke(this, EventArgs.Empty); }
    }
}
