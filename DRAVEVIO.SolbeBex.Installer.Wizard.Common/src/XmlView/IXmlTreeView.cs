/*
 * Declares the contract for a tree view that loads an XmlTreeModel under a filter type, manages
 * node check state, and maps model nodes to view nodes of class T.
 */
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView
{
    public interface IXmlTreeView<T> where T : class
    {
        XmlTreeModel Model { get; }
        XmlTreeViewFilterTypes FilterType { get; }

        bool IsDisplayCheckBox { get; set; }

        bool IsNodeExpandedOrCollapsed { get; set; }

        void LoadTreeView(XmlTreeModel model, XmlTreeViewFilterTypes filterType);
        void UpdateSelectedNodeCheckState(T selectedTvNode);

        /// <summary>
        /// The array return type lets one model node match several view nodes.
        /// </summary>
        T[] FindTreeViewNode(IXmlTreeModelNode xmlModelNode);
        System.Collections.Generic.IList<T> FindAllTreeViewNodes(System.Type xmlTreeModelType);

        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode);
        /// <summary>
        /// Takes its filter type as an argument, unlike the other overload.
        /// </summary>
        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode, XmlTreeViewFilterTypes filterType);
    }
}
