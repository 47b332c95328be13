/*
 * Declares adding and removing child table nodes on a tree grid node.
 */
using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    public interface ITreeGridNode
    {
        void AddChild(ITreeTableNode node);
        void RemoveChild(ITreeTableNode node);
    }
}
