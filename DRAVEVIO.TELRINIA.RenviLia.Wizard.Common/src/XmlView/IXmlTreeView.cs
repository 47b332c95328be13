#region

using System;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;

#endregion

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView
{
    /// <summary>
    /// View over an XmlTreeModel, generic in T, the class used for a displayed tree node.
    /// LoadTreeView takes the model together with a filter type, and the view's read-only Model and
    /// FilterType expose what the tree is showing. FindTreeViewNode returns an array, not one node,
    /// so a single model node can match more than one displayed node; callers must handle an empty
    /// result as well as several. GetRawTreeViewNode has one overload with a filter type and one
    /// without, and FindAllTreeViewNodes searches by the model node's Type, not by a single
    /// instance. UpdateSelectedNodeCheckState acts on a displayed node, not on a model node.
    /// </summary>
    public interface IXmlTreeView<T> where T : class
    {
        #region Public Properties

        /// <summary>
        /// Gets the reference to the model underlying the view
        /// </summary>
        XmlTreeModel Model { get; }

        /// <summary>
        /// Gets the types of filter allowed for the current model instance 
        /// </summary>
        XmlTreeViewFilterTypes FilterType { get; }

        /// <summary>
        /// Get or Set mthod to set if Check Box should be displayed or not.
        /// </summary>
        bool IsDisplayCheckBox { get; set; }

        /// <summary>
        /// Determines if the Node Expanded or Collapsed.
        /// </summary>
        bool IsNodeExpandedOrCollapsed { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///  Loads the tree view based on the model and a filter type passed
        /// </summary>
        /// <param name="model">Xml Tree model</param>
        /// <param name="filterType">Filter Type</param>
        void LoadTreeView(XmlTreeModel model, XmlTreeViewFilterTypes filterType);

        /// <summary>
        /// Updates the selected node checkbox state
        /// </summary>
        /// <param name="selectedTvNode">Current selected node</param>
        void UpdateSelectedNodeCheckState(T selectedTvNode);

        /// <summary>
        /// returns the tree node object matching the xml model node 
        /// </summary>
        /// <param name="xmlModelNode">Xml Tree model</param>
        /// <returns></returns>
        T[] FindTreeViewNode(IXmlTreeModelNode xmlModelNode);

        /// <summary>
        /// Finds all tree nodes of a specific type supplied  
        /// </summary>
        /// <param name="xmlTreeModelType">Type</param>
        /// <returns>list of found tree view nodes</returns>
        IList<T> FindAllTreeViewNodes(Type xmlTreeModelType);

        /// <summary>
        /// Gets raw tree view node
        /// </summary>
        /// <param name="xmlModelNode">Xml Tree model</param>
        /// <returns>Get Raw Tree View Node</returns>
        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode);

        /// <summary>
        /// Gets raw tree view node
        /// </summary>
        /// <param name="xmlModelNode">Xml Tree model</param>
        /// <param name="filterType">Xml filter type</param>
        /// <returns>Get Raw Tree View Node</returns>
        T GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode, XmlTreeViewFilterTypes filterType);

        #endregion Public Methods
    }
}
