using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public interface IDiffNode : ITreeTableNode
    {
        /// <summary>
        /// No setter is offered, so callers through this interface can't replace the data object.
        /// </summary>
        DiffNodeData Data
        {
            get;
        }

        /// <summary>
        /// Set the parent for this node. Note that this function should only be called internally, e.g. in linreader.
        /// Otherwise tree might not be INSYNC.
        /// </summary>
        /// <param name="parent">parent node</param>
        void SetParent(ITreeTableNode parent);
    }
}
