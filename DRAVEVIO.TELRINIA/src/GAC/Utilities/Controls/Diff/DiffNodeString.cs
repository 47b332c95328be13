/*
 * Acts as a leaf row of the diff tree, holding one DiffNodeData for all columns. It never has
 * children, so child queries return null, -1 or 0, and its parent is set from outside by
 * DiffNodeFolder.Add.
 */
using System.Windows.Forms;
using _3S.CoDeSys.Controls.Controls;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public class DiffNodeString : IDiffNode
    {
        private readonly DiffNodeData _data;
        private ITreeTableNode _parent;

        /// <summary>
        /// This form leaves CanCompare false, so the Diff column shows no view icon for the row
        /// unless it is accepted.
        /// </summary>
        public DiffNodeString(string left, string right, ChangeType diff)
            : this(left, right, diff, false)
        {
        }

        public DiffNodeString(string left, string right, ChangeType diff, bool canCompare)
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

        public void SetParent(ITreeTableNode parent)
        {
            _parent = parent;
        }

        #region implemenation of ITreeTableNode

        public ITreeTableNode GetChild(int nIndex)
        {
            return null;
        }

        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        public bool IsEditable(int nColumnIndex)
        {
            return false;
        }

        /// <summary>
        /// Returns the same data for every column index; the column's renderer chooses which side's
        /// text to draw.
        /// </summary>
        public object GetValue(int nColumnIndex)
        {
            return _data;
        }

        /// <summary>
        /// Ignored, like SwapChildren, so rows stay as built.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }

        public bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public int ChildCount
        {
            get
            {
                return 0;
            }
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
