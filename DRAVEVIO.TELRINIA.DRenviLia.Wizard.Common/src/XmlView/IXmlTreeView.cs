/*
 * Contract for a view that shows an XmlTreeModel as nodes of type T, loads it under a filter and
 * maps model nodes back to their view nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView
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
        /// Returns an array, so one model node can match several view nodes.
        /// </summary>
        T[] FindTreeViewNode(IXmlTreeModelNode xmlModelNode);
        IList<T> FindAllTreeViewNodes(Type xmlTreeModelType);
        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode);
        /// <summary>
        /// Unlike the overload above, this one takes the filter type as an argument.
        /// </summary>
        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode, XmlTreeViewFilterTypes filterType);
    }
}
