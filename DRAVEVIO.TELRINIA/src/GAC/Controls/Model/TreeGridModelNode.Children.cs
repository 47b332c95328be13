using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// The tree grid model node: reordering of its children.
    /// </summary>
    public partial class TreeGridModelNode
    {
        /// <summary>
        /// Swaps the children at the specified indices.
        /// </summary>
        /// <param name="nIndex1">The index to the first child.</param>
        /// <param name="nIndex2">The index to the second child.</param>
        public void SwapChildren(int nIndex1, int nIndex2)
        {
            ITreeTableNode node = Children[nIndex1];
            Children[nIndex1] = Children[nIndex2];
            Children[nIndex2] = node;
        }
    }
}
