/*
 * Carries the state of one node in a diff tree and keeps a link back to that node, so acceptance
 * can be read through the chain of parent nodes.
 */
using System.Drawing;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    /// <summary>
    /// user data for node holding effective general node information needed in UI and for comparision
    /// </summary>
    public class DiffNodeData
    {
        public ChangeType Diff { get; set; }
        public string LeftText { get; set; }
        public string RightText { get; set; }

        public string SortName
        {
            // When LeftText is null, the node sorts by RightText instead.
            get { return LeftText ?? RightText; }
        }

        public bool CanCompare { get; set; }

        public bool CanMerge { get; set; }
       
        public bool Accepted { get; set; }

        public bool ParentAccepted
        {
            get
            {
                // True when any ancestor is accepted: each call checks the parent's own flag and
                // then recurses upward until a node has no parent. Every parent node must
                // implement IDiffNode, or the cast throws.
                return Node != null && Node.Parent != null && 
                    (((IDiffNode)Node.Parent).Data.Accepted || ((IDiffNode)Node.Parent).Data.ParentAccepted);
            }
        }

        public IDiffNode Node { get; set; }

        public Image NodeIcon { get; set; }
    }
}
