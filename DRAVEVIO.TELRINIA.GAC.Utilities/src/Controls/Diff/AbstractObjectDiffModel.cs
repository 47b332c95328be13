namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.CoDeSys.Controls.Controls;

    /// <summary>
    /// Model for diff tree view
    /// </summary>
    public abstract class AbstractObjectDiffModel : AbstractTreeTableModel
    {
        /// <summary>
        /// Left project
        /// </summary>
        private int _leftProjectHandle;

        /// <summary>
        /// Guid of left object
        /// </summary>
        private Guid _leftObjectGuid;

        /// <summary>
        /// Right project
        /// </summary>
        private int _rightProjectHandle;

        /// <summary>
        /// Guid of right project
        /// </summary>
        private Guid _rightObjectGuid;

        /// <summary>
        /// Ignore whitespace
        /// </summary>
        private bool _ignoreWhitespace;

        /// <summary>
        /// Ignore comments
        /// </summary>
        private bool _ignoreComments;

        /// <summary>
        /// Ignore properties
        /// </summary>
        private bool _ignoreProperties;

        /// <summary>
        /// Root node of diff tree
        /// </summary>
        private DiffNodeFolder _rootNode;

        /// <summary>
        /// Sequence of tree nodes
        /// </summary>
        private List<IDiffNode> _sequence;

        /// <summary>
        /// Called when model is beeing to be initialized.
        /// Use to set up project specifics.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// Creates tree of names
        /// </summary>
        /// <returns>root node</returns>
        protected abstract DiffNodeFolder CreateRootNode();

        /// <summary>
        /// Make a comparison for node that is selected now
        /// </summary>
        public abstract void CompareSelectedNode();

        /// <summary>
        /// Gets if merging of node is supported.
        /// </summary>
        /// <returns>if merging of node is supported</returns>
        protected abstract bool SupportsMerging();

        /// <summary>
        /// Gets the project to modify
        /// </summary>
        /// <returns>Returns true, if project was aquird</returns>
        protected abstract bool AcquireObjectToModify();

        /// <summary>
        /// Finishes the merging
        /// </summary>
        /// <param name="commit">commits changes, if commit==true</param>
        public abstract void FinishMerge(bool commit);

        /// <summary>
        /// Called when an instance of this class is being disposed.
        /// </summary>
        public abstract void OnDispose();

        /// <summary>
        /// Changed event handler
        /// </summary>
        public event EventHandler<EventArgs> Changed;
        #region IObjectDiffModel Members

        /// <summary>
        /// Initializes the specified Diff-Tree
        /// </summary>
        /// <param name="leftProjectHandle">handle of left project manager</param>
        /// <param name="leftObjectGuid">guid of left object</param>
        /// <param name="rightProjectHandle">handle of right project manager</param>
        /// <param name="rightObjectGuid">guid of right object</param>
        /// <param name="ignoreWhitespace">true if whitespaces should be ignored in diffs</param>
        /// <param name="ignoreComments">true if comments should be ignored in diffs</param>
        /// <param name="ignoreProperties">true if properties should be ignored in diffs</param>
        /// <param name="leftLabel">Label of left panel</param>
        /// <param name="rightLabel">Label of right panel</param>
        public void Initialize(
            int leftProjectHandle,
            Guid leftObjectGuid,
            int rightProjectHandle,
            Guid rightObjectGuid,
            bool ignoreWhitespace,
            bool ignoreComments,
            bool ignoreProperties,
            string leftLabel,
            string rightLabel)
        {
            this._leftProjectHandle = leftProjectHandle;
            this._leftObjectGuid = leftObjectGuid;

            this._rightProjectHandle = rightProjectHandle;
            this._rightObjectGuid = rightObjectGuid;

            this._ignoreWhitespace = ignoreWhitespace;
            this._ignoreComments = ignoreComments;
            this._ignoreProperties = ignoreProperties;

            this.LeftLabel = leftLabel;
            this.RightLabel = rightLabel;

            // The columns are added in the order Left, Diff, Right, so column indices 0 to 2
            // follow that order.
            this.UnderlyingModel.AddColumn("Left", HorizontalAlignment.Left, new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Left), new TreeTableViewEditorForReadonly(), false);
            this.UnderlyingModel.AddColumn("Diff", HorizontalAlignment.Center, new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Diff), new TreeTableViewEditorForReadonly(), false);
            this.UnderlyingModel.AddColumn("Right", HorizontalAlignment.Left, new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Right), new TreeTableViewEditorForReadonly(), false);

            // OnInitialize runs before CreateRootNode so that derived setup is in place when the
            // tree is built.
            this.OnInitialize();
            this._rootNode = this.CreateRootNode();
            this.UnderlyingModel.AddRootNode(this._rootNode);
            // The sequence is a depth-first snapshot of the tree. Navigation and accept logic work
            // only on it, so it must be rebuilt whenever the root changes.
            this._sequence = this.NodeSequence();
        }

        /// <summary>
        /// Called when project is beeing to be reloaded.
        /// Builds the tree again
        /// </summary>
        protected void Reload()
        {
            // The new tree is built before the old roots are cleared, so the model does not sit
            // without a root while CreateRootNode runs.
            this._rootNode = this.CreateRootNode();
            this.UnderlyingModel.ClearRootNodes();
            this.UnderlyingModel.AddRootNode(this._rootNode);
            // The sequence is rebuilt together with the root, so existing IDiffNode references,
            // including SelectedNode, may no longer be found in it.
            this._sequence = this.NodeSequence();

            if (this.Changed != null)
            {
                this.Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the selected node of the diff-tree
        /// </summary>
        public IDiffNode SelectedNode { get; set; }

        /// <summary>
        /// Gets the label of the left project
        /// </summary>
        public string LeftLabel { get; private set; }

        /// <summary>
        /// Gets the label of the right project
        /// </summary>
        public string RightLabel { get; private set; }

        /// <summary>
        /// Gets the number of additions
        /// </summary>
        public int AdditionsCount
        {
            get
            {
                // This property counts Deleted nodes, and DeletionsCount below counts Added nodes;
                // GetCurrentAcceptState maps the types the same crossed way.
                return this._sequence.Count(node => node.Data.Diff == IO.Diff.ChangeType.Deleted);
            }
        }

        /// <summary>
        /// Gets the number of deletions
        /// </summary>
        public int DeletionsCount
        {
            get
            {
                return this._sequence.Count(node => node.Data.Diff == IO.Diff.ChangeType.Added);
            }
        }

        /// <summary>
        /// Gets the number of changes
        /// </summary>
        public int ChangesCount
        {
            get
            {
                return this._sequence.Count(node => node.Data.Diff == IO.Diff.ChangeType.Changed);
            }
        }

        protected internal int LeftProjectHandle
        {
            get
            {
                return this._leftProjectHandle;
            }
        }

        protected internal Guid LeftObjectGuid
        {
            get
            {
                return this._leftObjectGuid;
            }
        }

        protected internal int RightProjectHandle
        {
            get
            {
                return this._rightProjectHandle;
            }
        }

        protected internal Guid RightObjectGuid
        {
            get
            {
                return this._rightObjectGuid;
            }
        }

        protected internal bool IgnoreWhitespace
        {
            get
            {
                return this._ignoreWhitespace;
            }
        }

        protected internal bool IgnoreComments
        {
            get
            {
                return this._ignoreComments;
            }
        }

        protected internal bool IgnoreProperties
        {
            get
            {
                return this._ignoreProperties;
            }
        }

        /// <summary>
        /// Gets the root node of the Diff-Tree.
        /// </summary>
        protected internal DiffNodeFolder RootNode
        {
            get
            {
                return this._rootNode;
            }
        }

        /// <summary>
        /// Gets the sequence of nodes.
        /// </summary>
        protected internal List<IDiffNode> Sequence
        {
            get
            {
                return this._sequence;
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Gets if a diff-jump is available to the next node with a diff.
        /// </summary>
        /// <returns>True, if a jump to an earlier diff is available; otherwise, false.</returns>
        public bool CanNextDiff()
        {
            return this.SupportsMerging() && this.NextDiffIndex() >= 0;
        }

        /// <summary>
        /// Gets the index of the next node with a diff.
        /// </summary>
        /// <returns>Index of the next node with a diff, if a jump is available; otherwise, -1.</returns>
        public int NextDiffIndex()
        {
            if (!this.SupportsMerging())
            {
                return -1;
            }

            int index = -1;
            if (this.SelectedNode != null)
            {
                // When the selected node is not in the sequence, IndexOf gives -1, so the search
                // starts from the first node.
                index = this._sequence.IndexOf(this.SelectedNode);
            }

            for (int i = index + 1; i < this._sequence.Count; i++)
            {
                if (this._sequence[i].Data.Diff != IO.Diff.ChangeType.Equal)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets if a diff-jump is available to the previous node with a diff.
        /// </summary>
        /// <returns>True, if a jump to an previous diff is available; otherwise, false.</returns>
        public bool CanPreviousDiff()
        {
            return this.SupportsMerging() && this.PreviousDiffIndex() >= 0;
        }

        /// <summary>
        /// Gets the index of the previous node with a diff.
        /// </summary>
        /// <returns>Index of the previous node with a diff, if a jump is available; otherwise, -1.</returns>
        public int PreviousDiffIndex()
        {
            if (!this.SupportsMerging())
            {
                return -1;
            }

            int index = -1;
            if (this.SelectedNode != null)
            {
                index = this._sequence.IndexOf(this.SelectedNode);
            }

            // With no selection, or a selection that is not found, index is -1 and the loop runs
            // zero times, so the result is -1.
            for (int i = index - 1; i >= 0; i--)
            {
                if (this._sequence[i].Data.Diff != IO.Diff.ChangeType.Equal)
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Gets if a single merge for selected node is available.
        /// </summary>
        /// <returns>True, if a single merge is available; otherwise, false.</returns>
        public bool CanAcceptSingle()
        {
            return this.SupportsMerging() && this.SelectedNode != null && this.SelectedNode.Data.CanMerge;
        }

        /// <summary>
        /// Accepts a single node.
        /// </summary>
        /// <returns>True, if node can be accepted; otherwise false.</returns>
        public bool AcceptSingle()
        {
            if (this.SupportsMerging() && this.SelectedNode != null)
            {
                // Toggle accept state
                this.SelectedNode.Data.Accepted = !this.SelectedNode.Data.Accepted;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets if a block-merge of the selected node is available.
        /// </summary>
        /// <returns>True, if a block-merge is available; otherwise, false.</returns>
        public bool CanAcceptBlock()
        {
            return this.SupportsMerging() && this.SelectedNode != null && this.SelectedNode.Data.CanMerge && this.IsBlockSelected();
        }

        /// <summary>
        /// Accepts all nodes within a block.
        /// </summary>
        /// <returns>True, if node block can be accepted; otherwise, false.</returns>
        public bool AcceptBlock()
        {
            bool accepted = false;

            if (this.SupportsMerging() && this.SelectedNode != null)
            {
                // The block holds nodes that share the selected node's accept state, so toggling
                // all of them flips the whole run together.
                foreach (IDiffNode node in this.GetSelectedBlock())
                {
                    // Toggle accept state
                    node.Data.Accepted = !node.Data.Accepted;
                    accepted = true;
                }
            }

            return accepted;
        }

        /// <summary>
        /// Accept a single node.
        /// </summary>
        /// <param name="accept">True to accept, false to deny</param>
        /// <returns>True, if node can be accepted; otherwise false.</returns>
        public bool AcceptSingle(bool accept)
        {
            if (this.SupportsMerging() && this.SelectedNode != null)
            {
                // Set accept state
                this.SelectedNode.Data.Accepted = accept;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts all nodes zithin the diff-sequence.
        /// </summary>
        /// <returns>True, if changes are available; otherwise, false.</returns>
        public bool AcceptAll(bool accept)
        {
            if (this.SupportsMerging())
            {
                bool accepted = false;
                foreach (IDiffNode node in this.Sequence)
                {
                    // Only mergeable nodes change. The result is true if at least one node could
                    // be set, even if it already had that value.
                    if (node.Data.CanMerge)
                    {
                        node.Data.Accepted = accept;
                        accepted = true;
                    }
                }

                return accepted;
            }

            return false;
        }

        /// <summary>
        /// Gets if changes are done.
        /// </summary>
        /// <returns>True, if changes are available; otherwise, false.</returns>
        public bool IsDirty()
        {
            if (!this.SupportsMerging())
            {
                return false;
            }

            return this._sequence.Any(n => n.Data.Accepted);
        }

        /// <summary>
        /// Gets the number of accepted elements
        /// </summary>
        /// <param name="changeType">type of change done</param>
        /// <returns>Number of accepted elements</returns>
        public int GetAcceptionCount(IO.Diff.ChangeType changeType)
        {
            if (!this.SupportsMerging())
            {
                return 0;
            }

            return this._sequence.Count(n => n.Data.Accepted && n.Data.Diff == changeType);
        }

        /// <summary>
        /// Gets if every node is accepted.
        /// </summary>
        /// <returns>True, if every node is accepted; otherwise, false.</returns>
        public bool IsEverythingAccepted()
        {
            if (!this.SupportsMerging())
            {
                return false;
            }

            // Equal nodes are ignored. Example: a sequence of only Equal nodes counts as
            // everything accepted.
            return !this._sequence.Any(n => !n.Data.Accepted && n.Data.Diff != IO.Diff.ChangeType.Equal);
        }

        /// <summary>
        /// Gets the accept state of the currently selected node.
        /// </summary>
        /// <returns>Accept state of currently selected node.</returns>
        public DiffAcceptState GetCurrentAcceptState()
        {
            if (!this.SupportsMerging() || this.SelectedNode == null || this.SelectedNode.Data.Diff == IO.Diff.ChangeType.Equal)
            {
                return DiffAcceptState.None;
            }

            if (this.SelectedNode.Data.Accepted)
            {
                switch (this.SelectedNode.Data.Diff)
                {
                    case IO.Diff.ChangeType.Changed:
                        return DiffAcceptState.ChangeAccepted;
                    case IO.Diff.ChangeType.Added:
                        return DiffAcceptState.DeleteAccepted;
                    case IO.Diff.ChangeType.Deleted:
                        return DiffAcceptState.AddAccepted;
                    default:
                        return DiffAcceptState.None;
                }
            }

            return DiffAcceptState.NotAccepted;
        }

        /// <summary>
        /// Gets if the selected node is part of a merge-block, i.e. more than one element.
        /// </summary>
        /// <returns>True, if node is part of a merge-block; otherwise false.</returns>
        private bool IsBlockSelected()
        {
            // A single changed node does not form a block, so block accept needs at least two
            // adjacent nodes.
            return this.GetSelectedBlock().Count > 1;
        }

        /// <summary>
        /// Gets the nodes within the currently selected block.
        /// </summary>
        /// <returns>Currently selected block.</returns>
        private IList<IDiffNode> GetSelectedBlock()
        {
            var block = new List<IDiffNode>();
            if (this.SupportsMerging() && this.SelectedNode != null && this.SelectedNode.Data.Diff != IO.Diff.ChangeType.Equal && this.SelectedNode.Data.CanMerge)
            {
                int index = this._sequence.IndexOf(this.SelectedNode);

                // Get block above current node
                block.Add(this.SelectedNode);
                // The walk stops at the first Equal or unmergeable node, or at the first node with
                // a different accept state. A block is therefore a contiguous run in depth-first
                // order.
                for (int i = index - 1; i >= 0; i--)
                {
                    if (this._sequence[i].Data.Diff == IO.Diff.ChangeType.Equal || !this._sequence[i].Data.CanMerge || this._sequence[i].Data.Accepted != this.SelectedNode.Data.Accepted)
                    {
                        break;
                    }

                    block.Add(this._sequence[i]);
                }

                // Get block below current node
                for (int i = index + 1; i < this._sequence.Count; i++)
                {
                    if (this._sequence[i].Data.Diff == IO.Diff.ChangeType.Equal || !this._sequence[i].Data.CanMerge || this._sequence[i].Data.Accepted != this.SelectedNode.Data.Accepted)
                    {
                        break;
                    }

                    block.Add(this._sequence[i]);
                }
            }

            return block;
        }

        /// <summary>
        /// Create a sequence of nodes within the diff-tree
        /// </summary>
        /// <returns>list containing nodes</returns>
        private List<IDiffNode> NodeSequence()
        {
            var sequence = new List<IDiffNode>();
            // The root is the first entry, so its own diff state takes part in navigation and
            // counting.
            sequence.Add(this._rootNode);
            this.AddChildNodes(sequence, this._rootNode);
            return sequence;
        }

        /// <summary>
        /// Add child nodes to sequence recursively.
        /// </summary>
        /// <param name="sequence">Current list of nodes</param>
        /// <param name="node">Current node</param>
        private void AddChildNodes(List<IDiffNode> sequence, IDiffNode node)
        {
            for (int i = 0; i < node.ChildCount; i++)
            {
                // GetChild results are cast to IDiffNode; a child of another node type would be
                // added as null and then fail on recursion.
                var child = node.GetChild(i) as IDiffNode;
                sequence.Add(child);
                this.AddChildNodes(sequence, child);
            }
        }

        /// <summary>
        /// Gets changes
        /// </summary>
        protected string InternalChangesText
        {
            get
            {
                return Properties.Resources.InternalChanges;
            }
        }

        /// <summary>
        /// Compare two timestamp tables and save result into tree node
        /// </summary>
        /// <param name="left">Timestamps of left object</param>
        /// <param name="right">Timestamps of right object</param>
        /// <param name="node">Dest node to save result</param>
        protected void BuildTimestampDictionaryDiff(Dictionary<Guid, long> left, Dictionary<Guid, long> right, DiffNodeFolder node)
        {
            // Copy dictionaries
            left = new Dictionary<Guid, long>(left);
            // Copies are used because matched keys are removed from right; the caller's
            // dictionaries stay unchanged.
            right = new Dictionary<Guid, long>(right);

            // Add timestamps into lists
            foreach (var item in left.Keys.ToArray())
            {
                string leftText = GetTimeStampAsString(left, item);

                string rightText = string.Empty;
                IO.Diff.ChangeType type = IO.Diff.ChangeType.Deleted;
                if (right.ContainsKey(item))
                {
                    rightText = GetTimeStampAsString(right, item);
                    // The comparison uses the raw tick values, not the formatted text, so
                    // differences below a millisecond still count as Changed.
                    type = left[item] == right[item] ? IO.Diff.ChangeType.Equal : IO.Diff.ChangeType.Changed;
                }

                // Removing matched keys leaves only the entries unique to right for the Added loop
                // below.
                right.Remove(item);

                node.Add(new DiffNodeString(leftText, rightText, type));
            }

            // Add the remaining items of the right dictionary as 'added'
            foreach (var item in right.Keys.ToArray())
            {
                node.Add(new DiffNodeString(string.Empty, GetTimeStampAsString(right, item), IO.Diff.ChangeType.Added));
            }
        }

        /// <summary>
        /// Function used to build a node containing a string diff.
        /// </summary>
        /// <param name="left">Strings of left object</param>
        /// <param name="right">Strings of right object</param>
        /// <param name="node">Dest node to save result</param>
        protected void BuildStringDictionaryDiff(Dictionary<string, string> left, Dictionary<string, string> right, DiffNodeFolder node)
        {
            // Copy dictionaries
            left = new Dictionary<string, string>(left);
            right = new Dictionary<string, string>(right);

            // Add strings into lists
            foreach (string item in left.Keys.ToArray())
            {
                var leftText = item + " = " + left[item];

                string rightText = string.Empty;
                IO.Diff.ChangeType type = IO.Diff.ChangeType.Deleted;
                if (right.ContainsKey(item))
                {
                    rightText = item + " = " + right[item];
                    // Values are compared by ordinal string equality, so case or whitespace
                    // differences count as Changed here.
                    type = left[item] == right[item] ? IO.Diff.ChangeType.Equal : IO.Diff.ChangeType.Changed;
                }

                right.Remove(item);

                node.Add(new DiffNodeString(leftText, rightText, type));
            }

            // Add the remaining items of the right dictionary as 'added'
            foreach (string item in right.Keys.ToArray())
            {
                node.Add(new DiffNodeString(string.Empty, item + " = " + right[item], IO.Diff.ChangeType.Added));
            }
        }

        /// <summary>
        /// Gets timestamp as string representation
        /// </summary>
        /// <param name="timeStamps">Dictionary of timestamps</param>
        /// <param name="guid">the timestamp value for the key guid</param>
        /// <returns>timestamp as string</returns>
        private static string GetTimeStampAsString(Dictionary<Guid, long> timeStamps, Guid guid)
        {
            // A positive value is read as DateTime ticks. Zero or less is shown as "0" instead of
            // raising an exception in the DateTime constructor.
            return guid.ToString() + " = " + (timeStamps[guid] > 0 ? new DateTime(timeStamps[guid]).ToString("dd.MM.yyyy HH:mm:ss.fff") : "0");
        }
    }
}
