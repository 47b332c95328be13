/*
 * Acts as a folder row of the diff tree: it owns one DiffNodeData shared by all three columns and
 * an ordered list of child rows, which may be strings or nested folders. Add sets the child's
 * parent before storing it, so the Parent chains that the renderer walks for indentation stay
 * intact. Editing and reordering calls from the view are accepted but ignored, so the tree stays
 * as it was built.
 */
using System.Collections.Generic;
using _3S.CoDeSys.Controls.Controls;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public class DiffNodeFolder : IDiffNode
    {
        /// <summary>
        /// The row data carries a back reference to this node, so code holding only the data can
        /// reach the node.
        /// </summary>
        private readonly DiffNodeData _data;
        private ITreeTableNode _parent;
        private readonly List<IDiffNode> _nodes = new List<IDiffNode>();

        public DiffNodeFolder(string left, string right, ChangeType diff)
            : this(left, right, diff, false)
        {
        }

        public DiffNodeFolder(string left, string right, ChangeType diff, bool canCompare)
        {
            _data = new DiffNodeData
            {
                LeftText = left,
                RightText = right,
                Diff = diff,
                CanCompare = canCompare,
                Node = this
            };
        }

        public void Add(IDiffNode node)
        {
            node.SetParent(this);
            _nodes.Add(node);
        }

        public void SetParent(ITreeTableNode parent)
        {
            _parent = parent;
        }

        #region implemenation of ITreeTableNode

        public ITreeTableNode GetChild(int nIndex)
        {
            // An index at or past the end gives null instead of throwing.
            return nIndex < _nodes.Count ? _nodes[nIndex] : null;
        }

        public int GetIndex(ITreeTableNode node)
        {
            // Any diff row, string or nested folder, is looked up; other nodes report -1.
            var diffNode = node as IDiffNode;
            return diffNode != null && _nodes.Contains(diffNode) ? _nodes.IndexOf(diffNode) : -1;
        }

        public bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        /// <summary>
        /// Every column gets the same data object; each column's renderer picks the text itself.
        /// </summary>
        public object GetValue(int nColumnIndex)
        {
            return _data;
        }

        /// <summary>
        /// Ignored, as is SwapChildren, so the view cannot change diff rows.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        public bool HasChildren
        {
            get { return _nodes.Count > 0; }
        }

        public int ChildCount
        {
            get { return _nodes.Count; }
        }

        public ITreeTableNode Parent
        {
            get { return _parent; }
        }

        #endregion

        public DiffNodeData Data
        {
            get { return _data; }
        }
    }
}
