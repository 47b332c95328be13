namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    using _3S.CoDeSys.Controls.Controls;

    /// <summary>
    /// Implements a dummy child node representing a line of text
    /// </summary>
    public class DiffNodeString : IDiffNode
    {
        /// <summary>
        /// Describes behaviour of node
        /// </summary>
        private readonly DiffNodeData _data;

        /// <summary>
        /// Parent of node
        /// </summary>
        private ITreeTableNode _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiffNodeString"/> class.
        /// </summary>
        /// <param name="left">Text of left panel</param>
        /// <param name="right">Text of right panel</param>
        /// <param name="diff">Diff of object</param>
        public DiffNodeString(string left, string right, IO.Diff.ChangeType diff) : this(left, right, diff, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiffNodeString"/> class.
        /// </summary>
        /// <param name="left">Text of left panel</param>
        /// <param name="right">Text of right panel</param>
        /// <param name="diff">Diff of object</param>
        /// <param name="canCompare">True, if comparator for difference supported</param>
        public DiffNodeString(string left, string right, IO.Diff.ChangeType diff, bool canCompare)
        {
            // The data keeps a back reference to this node, so a renderer that only receives the
            // cell value can still reach the node it belongs to.
            this._data = new DiffNodeData
            {
                LeftText = left,
                RightText = right,
                Diff = diff,
                CanCompare = canCompare,
                Node = this
            };
        }

        /// <summary>
        /// Sets the parent of this instance.
        /// </summary>
        /// <param name="parent">The new parent.</param>
        public void SetParent(ITreeTableNode parent)
        {
            // The parent is only stored here and is returned by Parent; nothing in this class adds
            // the node to the parent's children.
            this._parent = parent;
        }

        /// <summary>
        /// This member is not implemented.
        /// </summary>
        /// <param name="nIndex">not used</param>
        /// <returns>not used</returns>
        public ITreeTableNode GetChild(int nIndex)
        {
            // Not implemented!
            return null;
        }

        /// <summary>
        /// This member is not implemented.
        /// </summary>
        /// <param name="node">not used</param>
        /// <returns>not used</returns>
        public int GetIndex(ITreeTableNode node)
        {
            // Not implemented!
            return -1;
        }

        /// <summary>
        /// This member is not implemented.
        /// </summary>
        /// <param name="nColumnIndex">not used</param>
        /// <returns>not used</returns>
        public bool IsEditable(int nColumnIndex)
        {
            // Not implemented!
            return false;
        }

        /// <summary>
        /// Gets the value of the data, which is always the node data.
        /// </summary>
        /// <param name="nColumnIndex">not used</param>
        /// <returns>the node data</returns>
        public object GetValue(int nColumnIndex)
        {
            // Every column gets the same data object; the column renderer decides which text,
            // image and colours to show from it.
            return this._data;
        }

        /// <summary>
        /// This member is not implemented.
        /// </summary>
        /// <param name="nColumnIndex">not used</param>
        /// <param name="value">not used</param>
        public void SetValue(int nColumnIndex, object value)
        {
            // Not implemented!
        }

        /// <summary>
        /// Swaps the children at the specified indices.
        /// </summary>
        /// <param name="nIndex1">The index to the first child.</param>
        /// <param name="nIndex2">The index to the second child.</param>
        public void SwapChildren(int nIndex1, int nIndex2)
        {
            // Not implemented!
        }

        /// <summary>
        /// Gets if this node has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                // A string node is always a leaf, so the tree never offers to expand it and
                // sequence building stops here.
                return false;
            }
        }

        /// <summary>
        /// Gets the number of children of this node.
        /// </summary>
        public int ChildCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the parent of this node.
        /// </summary>
        public ITreeTableNode Parent
        {
            get
            {
                return this._parent;
            }
        }

        /// <summary>
        /// Gets data of diff node
        /// </summary>
        public DiffNodeData Data
        {
            get
            {
                // The same instance is returned on every call, so changes to Accepted through this
                // property are seen by the renderer.
                return this._data;
            }
        }
    }
}
