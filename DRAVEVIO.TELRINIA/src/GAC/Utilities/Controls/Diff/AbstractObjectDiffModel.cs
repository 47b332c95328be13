/*
 * Holds the state behind a three-column diff tree table for two objects, each given by a project
 * handle and a GUID, and lets the user walk through and accept differences. Initialize stores the
 * inputs and adds Left, Diff and Right columns. It then lets the subclass set up, builds the root
 * folder and flattens the tree into a pre-order sequence. Counting, next/previous navigation and
 * block selection all work on that flat sequence rather than on the tree. Accepting only flips the
 * Accepted flag on row data. Every navigation, accept and acceptance query here checks
 * SupportsMerging first, and reports -1, false, 0 or None when it returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Controls.Controls;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public abstract class AbstractObjectDiffModel : AbstractTreeTableModel
    {
        /// <summary>
        /// Each side's project handle and GUID are only stored here and handed to subclasses
        /// through the protected internal getters.
        /// </summary>
        private int _leftProjectHandle;

        private Guid _leftObjectGuid;

        private int _rightProjectHandle;

        private Guid _rightObjectGuid;

        /// <summary>
        /// These comparison options are kept for subclasses; nothing in this class reads them
        /// except their getters.
        /// </summary>
        private bool _ignoreWhitespace;

        private bool _ignoreComments;

        private bool _ignoreProperties;

        private DiffNodeFolder _rootNode;

        /// <summary>
        /// Holds the root and every descendant in pre-order. It is null until Initialize runs, so
        /// counts and navigation need Initialize first.
        /// </summary>
        private List<IDiffNode> _sequence;

        /// <summary>
        /// Raised by Reload after the new tree and sequence are in place, not by Initialize.
        /// </summary>
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Called by Initialize after the fields and columns are set and before CreateRootNode, so
        /// the subclass can already read the handles, GUIDs and options.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// Must return a fresh tree; called once by Initialize and again by each Reload.
        /// </summary>
        protected abstract DiffNodeFolder CreateRootNode();

        public abstract void CompareSelectedNode();

        /// <summary>
        /// Gate for every navigation, accept and acceptance query in this class.
        /// </summary>
        protected abstract bool SupportsMerging();

        protected abstract bool AcquireObjectToModify();

        public abstract void FinishMerge(bool commit);

        public abstract void OnDispose();

        public void Initialize(int leftProjectHandle, Guid leftObjectGuid, int rightProjectHandle, Guid rightObjectGuid, bool ignoreWhitespace, bool ignoreComments, bool ignoreProperties, string leftLabel, string rightLabel)
        {
            _leftProjectHandle = leftProjectHandle;
            _leftObjectGuid = leftObjectGuid;
            _rightProjectHandle = rightProjectHandle;
            _rightObjectGuid = rightObjectGuid;
            _ignoreWhitespace = ignoreWhitespace;
            _ignoreComments = ignoreComments;
            _ignoreProperties = ignoreProperties;
            LeftLabel = leftLabel;
            RightLabel = rightLabel;

            // Columns are added in the order Left, Diff, Right. Each gets its own renderer told
            // which column it paints, and a read-only editor so no cell can be edited.
            UnderlyingModel.AddColumn(
               "Left", HorizontalAlignment.Left,
               new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Left),
               new TreeTableViewEditorForReadonly(), false);

            UnderlyingModel.AddColumn(
               "Diff", HorizontalAlignment.Center,
               new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Diff),
               new TreeTableViewEditorForReadonly(), false);

            UnderlyingModel.AddColumn(
                "Right", HorizontalAlignment.Left,
                new ObjectDiffTreeTableViewRenderer(ObjectDiffTreeTableViewRenderer.TreeTableViewColumn.Right),
                new TreeTableViewEditorForReadonly(), false);

            // Order matters here: subclass setup runs before the root is built, and the sequence
            // is flattened only once the root has been added.
            OnInitialize();
            _rootNode = CreateRootNode();
            UnderlyingModel.AddRootNode(_rootNode);
            _sequence = NodeSequence();
        }

        /// <summary>
        /// Replaces the whole tree, rebuilds the sequence and notifies listeners. SelectedNode is
        /// left unchanged; if it belonged to the old tree, IndexOf gives -1 and navigation restarts
        /// from the top.
        /// </summary>
        protected void Reload()
        {
            _rootNode = CreateRootNode();
            UnderlyingModel.ClearRootNodes();
            UnderlyingModel.AddRootNode(_rootNode);
            _sequence = NodeSequence();
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        public IDiffNode SelectedNode
        {
            get;
            set;
        }

        public string LeftLabel
        {
            get;
            private set;
        }

        public string RightLabel
        {
            get;
            private set;
        }

        /// <summary>
        /// Counts OnlyLeft rows over the whole sequence, root included. DeletionsCount and
        /// ChangesCount do the same for OnlyRight and Changed.
        /// </summary>
        public int AdditionsCount
        {
            get
            {
                return _sequence.Count(node => node.Data.Diff == ChangeType.OnlyLeft);
            }
        }

        public int DeletionsCount
        {
            get
            {
                return _sequence.Count(node => node.Data.Diff == ChangeType.OnlyRight);
            }
        }

        public int ChangesCount
        {
            get
            {
                return _sequence.Count(node => node.Data.Diff == ChangeType.Changed);
            }
        }

        protected internal int LeftProjectHandle { get { return _leftProjectHandle; } }

        protected internal Guid LeftObjectGuid { get { return _leftObjectGuid; } }

        protected internal int RightProjectHandle { get { return _rightProjectHandle; } }

        protected internal Guid RightObjectGuid { get { return _rightObjectGuid; } }

        protected internal bool IgnoreWhitespace { get { return _ignoreWhitespace; } }

        protected internal bool IgnoreComments { get { return _ignoreComments; } }

        protected internal bool IgnoreProperties { get { return _ignoreProperties; } }

        protected internal DiffNodeFolder RootNode { get { return _rootNode; } }

        protected internal List<IDiffNode> Sequence { get { return _sequence; } }

        public bool CanNextDiff()
        {
            return SupportsMerging() && (NextDiffIndex() >= 0);
        }

        /// <summary>
        /// Scans forward from the row after SelectedNode, or from index 0 when nothing is selected
        /// or the selection is not in the sequence. Example: states [Equal, Equal, Changed, Equal]
        /// with no selection give 2; with index 2 selected they give -1.
        /// </summary>
        public int NextDiffIndex()
        {
            if (SupportsMerging())
            {
                var from = -1;
                if (SelectedNode != null)
                    from = _sequence.IndexOf(SelectedNode);
                for (int index = from + 1; index < _sequence.Count; index++)
                {
                    if (_sequence[index].Data.Diff != ChangeType.Equal)
                        return index;
                }
            }
            return -1;
        }

        public bool CanPreviousDiff()
        {
            return SupportsMerging() && (PreviousDiffIndex() >= 0);
        }

        /// <summary>
        /// Scans backward from the row before SelectedNode. With no selection, or one not in the
        /// sequence, from is -1, so the loop starts at -2 and -1 comes back at once.
        /// </summary>
        public int PreviousDiffIndex()
        {
            if (SupportsMerging())
            {
                var from = -1;
                if (SelectedNode != null)
                    from = _sequence.IndexOf(SelectedNode);
                for (int index = from - 1; index >= 0; index--)
                {
                    if (_sequence[index].Data.Diff != ChangeType.Equal)
                        return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// True only when the block holds at least two rows.
        /// </summary>
        private bool IsBlockSelected()
        {
            return GetSelectedBlock().Count > 1;
        }

        /// <summary>
        /// Collects the selected row plus its unbroken neighbours in the flat sequence that differ,
        /// can merge and share the selected row's Accepted value, so a block may span folder
        /// boundaries. Example: with rows [Equal, Changed, OnlyLeft, Changed-accepted], selecting
        /// index 2 gives {2, 1}, stopping at index 0 (Equal) and index 3 (other flag). An Equal or
        /// unmergeable selection gives an empty block.
        /// </summary>
        private IList<IDiffNode> GetSelectedBlock()
        {
            var block = new List<IDiffNode>();
            if (SupportsMerging() && SelectedNode != null && SelectedNode.Data.Diff != ChangeType.Equal && SelectedNode.Data.CanMerge)
            {
                int index = _sequence.IndexOf(SelectedNode);

                // look for others
                block.Add(SelectedNode);
                for (int before = index - 1; before >= 0; before--)
                {
                    if (_sequence[before].Data.Diff == ChangeType.Equal || !_sequence[before].Data.CanMerge || _sequence[before].Data.Accepted != SelectedNode.Data.Accepted)
                        break;
                    block.Add(_sequence[before]);
                }
                for (int after = index + 1; after < _sequence.Count; after++)
                {
                    if (_sequence[after].Data.Diff == ChangeType.Equal || !_sequence[after].Data.CanMerge || _sequence[after].Data.Accepted != SelectedNode.Data.Accepted)
                        break;
                    block.Add(_sequence[after]);
                }
            }
            return block;
        }

        public bool CanAcceptSingle()
        {
            return SupportsMerging() && SelectedNode != null && SelectedNode.Data.CanMerge;
        }

        /// <summary>
        /// Toggles the selected row's flag and returns true whenever merging is supported and a row
        /// is selected.
        /// </summary>
        public bool AcceptSingle()
        {
            if (SupportsMerging() && SelectedNode != null)
            {
                SelectedNode.Data.Accepted = !SelectedNode.Data.Accepted;
                return true;
            }
            return false;
        }

        public bool CanAcceptBlock()
        {
            return SupportsMerging() && SelectedNode != null && SelectedNode.Data.CanMerge && IsBlockSelected();
        }

        /// <summary>
        /// All rows in a block share one Accepted value, so toggling each flips the whole block
        /// together. Returns false when the block is empty.
        /// </summary>
        public bool AcceptBlock()
        {
            var accepted = false;
            if (SupportsMerging() && SelectedNode != null)
            {
                foreach (var node in GetSelectedBlock())
                {
                    node.Data.Accepted = !node.Data.Accepted;
                    accepted = true;
                }
            }
            return accepted;
        }

        /// <summary>
        /// Sets rather than toggles the selected row's flag.
        /// </summary>
        public bool AcceptSingle(bool accept)
        {
            if (SupportsMerging() && SelectedNode != null)
            {
                SelectedNode.Data.Accepted = accept;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets Accepted on every mergeable row and returns true only if at least one row could
        /// merge.
        /// </summary>
        public bool AcceptAll(bool accept)
        {
            if (SupportsMerging())
            {
                var accepted = false;
                foreach (var node in Sequence)
                {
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
        /// Dirty means at least one row is currently accepted.
        /// </summary>
        public bool IsDirty()
        {
            return SupportsMerging() && _sequence.Any(n => n.Data.Accepted);
        }

        /// <summary>
        /// Counts accepted rows of one change type; 0 when merging is not supported.
        /// </summary>
        public int GetAcceptionCount(ChangeType changeType)
        {
            return SupportsMerging() ? _sequence.Count(n => n.Data.Accepted && (n.Data.Diff == changeType)) : 0;
        }

        /// <summary>
        /// True when no differing row is left unaccepted, so a tree with no differences at all also
        /// gives true.
        /// </summary>
        public bool IsEverythingAccepted()
        {
            return SupportsMerging() && !_sequence.Any(n => !n.Data.Accepted && (n.Data.Diff != ChangeType.Equal));
        }

        /// <summary>
        /// An accepted row whose Diff is none of the three listed kinds falls out of the switch and
        /// gets None. Equal rows and no selection also give None.
        /// </summary>
        public DiffAcceptState GetCurrentAcceptState()
        {
            if (SupportsMerging() && SelectedNode != null && SelectedNode.Data.Diff != ChangeType.Equal)
            {
                if (SelectedNode.Data.Accepted)
                {
                    switch (SelectedNode.Data.Diff)
                    {
                        case ChangeType.Changed: return DiffAcceptState.ChangeAccepted;
                        case ChangeType.OnlyLeft: return DiffAcceptState.AddAccepted;
                        case ChangeType.OnlyRight: return DiffAcceptState.DeleteAccepted;
                    }
                }
                else
                {
                    return DiffAcceptState.NotAccepted;
                }
            }
            return DiffAcceptState.None;
        }

        #region build node sequence

        /// <summary>
        /// Depth-first, each parent before its children and the root first. This order defines
        /// next/previous and which rows count as neighbours in a block.
        /// </summary>
        private List<IDiffNode> NodeSequence()
        {
            var sequence = new List<IDiffNode>();

            sequence.Add(_rootNode);
            AddChildNodes(sequence, _rootNode);

            return sequence;
        }

        private void AddChildNodes(List<IDiffNode> sequence, IDiffNode node)
        {
            for (int index = 0; index < node.ChildCount; index++)
            {
                var child = node.GetChild(index) as IDiffNode;
                sequence.Add(child);
                AddChildNodes(sequence, child);
            }
        }

        #endregion

        protected string InternalChangesText
        {
            get { return Resources.InternalChanges; }
        }

        /// <summary>
        /// Works on copies, so the caller's dictionaries stay untouched while matched keys are
        /// removed from the right copy. Example: left {A:1, B:2} and right {B:3, C:4} give A
        /// OnlyLeft, B Changed, then C OnlyRight, in the dictionaries' enumeration order.
        /// </summary>
        protected void BuildTimestampDictionaryDiff(Dictionary<Guid, long> left, Dictionary<Guid, long> right, DiffNodeFolder node)
        {
            left = new Dictionary<Guid, long>(left);
            right = new Dictionary<Guid, long>(right);
            // put all left side nodes in the tree first adding the right side if available
            foreach (var guid in left.Keys)
            {
                var leftText = GetTimeStampAsString(left, guid);
                var rightText = string.Empty;
                var diff = ChangeType.OnlyLeft;
                if (right.ContainsKey(guid))
                {
                    rightText = GetTimeStampAsString(right, guid);
                    diff = left[guid] == right[guid] ? ChangeType.Equal : ChangeType.Changed;
                }
                right.Remove(guid);
                node.Add(new DiffNodeString(leftText, rightText, diff));
            }
            // put the rest of the right side nodes in the tree, they are not in the left side
            foreach (var guid in right.Keys)
            {
                node.Add(new DiffNodeString(string.Empty, GetTimeStampAsString(right, guid), ChangeType.OnlyRight));
            }
        }

        /// <summary>
        /// Pairs keys exactly as the timestamp version does, but shows each side as "key = value"
        /// and compares the values as strings.
        /// </summary>
        protected void BuildStringDictionaryDiff(Dictionary<string, string> left, Dictionary<string, string> right, DiffNodeFolder node)
        {
            left = new Dictionary<string, string>(left);
            right = new Dictionary<string, string>(right);
            // put all left side nodes in the tree first adding the right side if available
            foreach (var key in left.Keys)
            {
                var leftText = key + " = " + left[key];
                var rightText = string.Empty;
                var diff = ChangeType.OnlyLeft;
                if (right.ContainsKey(key))
                {
                    rightText = key + " = " + right[key];
                    diff = left[key] == right[key] ? ChangeType.Equal : ChangeType.Changed;
                }
                right.Remove(key);
                node.Add(new DiffNodeString(leftText, rightText, diff));
            }
            // put the rest of the right side nodes in the tree, they are not in the left side
            foreach (var key in right.Keys)
            {
                node.Add(new DiffNodeString(string.Empty, key + " = " + right[key], ChangeType.OnlyRight));
            }
        }

        /// <summary>
        /// Reads the value as DateTime ticks and prints "guid = time". Zero or negative values
        /// print as "0" instead of a date.
        /// </summary>
        private static string GetTimeStampAsString(Dictionary<Guid, long> timeStamps, Guid guid)
        {
            return guid + " = " + (timeStamps[guid] > 0 ? new DateTime(timeStamps[guid]).ToString("dd.MM.yyyy HH:mm:ss.fff") : "0");
        }
    }
}
