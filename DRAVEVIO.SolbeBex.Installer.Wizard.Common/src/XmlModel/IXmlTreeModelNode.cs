using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    /// <summary>
    ///     Interface to Option or Comp Xml model
    /// </summary>
    public interface IXmlTreeModelNode
    {
        //## TreeViewWPF specific properties ##//
        bool IsPrevious { get; set; }
        string Tooltip { get; set; }

        /// <summary>
        /// IDs of options linked to this node.
        /// </summary>
        IList<string> OptionGuidsList { get; set; }
        /// <summary>
        /// Every option in the tree, used when reading dependency information; may be null.
        /// </summary>
        IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// Null for root nodes.
        /// </summary>
        IXmlTreeModelNode Parent { get; set; }
        Collection<PackageDetail> PackageDetails { get; set; }
        Collection<OptionDependency> OptionDependencyList { get; set; }
        /// <summary>
        /// Option children can be sub-options or components; XmlTreeModel tells them apart by exact
        /// runtime type.
        /// </summary>
        IList<IXmlTreeModelNode> Children { get; }
        /// <summary>
        /// Deduplication in GetAllOptions relies on this ID being unique per option.
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        ///     Displayed Name of Option or Component Xml node
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///     Version for a component
        /// </summary>
        string Version { get; set; }

        /// <summary>
        ///     Whether the node is exact match
        /// </summary>
        bool IsExactMatch { get; set; }

        /// <summary>
        ///     Select when option has package. Configuration when it is for options.
        ///     Since they are separate checkboxes for component and configuration, there will be two selection controls with exact same
        ///     model
        ///     so they can go independent and doesn't reflect one another.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        ///     Indicates the check state of Xml Node
        /// </summary>
        XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }

        /// <summary>
        ///     Indicates the way option got selected
        /// </summary>
        OptionPreselectionEnumType OptionPreSelectionType { get; set; }

        /// <summary>
        ///     Represents checkbox check state
        /// </summary>
        string TreeNodeCheckedState { get; set; }

        /// <summary>
        /// Set through XmlTreeModel.UpdateXmlTreeNodeStatus so that parent statuses and listeners
        /// stay in step.
        /// </summary>
        XmlTreeModelNodeStatusTypes Status { get; set; }

        string StatusMessage { get; set; }

        /// <summary>
        ///     Holds image names list
        /// </summary>
        IList<string> ImgNamesList { get; set; }

        /// <summary>
        ///     Options or component description, we need to display the description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        ///     Releasenotes for components
        /// </summary>
        string ReleaseNotes { get; set; }

        /// <summary>
        ///     Can be Component or Option
        /// </summary>
        string Type { get; set; }

        /// <summary>
        ///     Whether the node is checked.
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// Read-only; computed by the node.
        /// </summary>
        bool Visibility { get; }

        //## --------------------------------##//

        /// <summary>
        ///     Dependency Toggle Button Visibility value .
        /// </summary>
        string ToggleButtonVisibility { get; set; }

        /// <summary>
        ///     List of Depended Option ID's
        /// </summary>
        IList<string> OptionDependencyGuidList { get; set; }

        /// <summary>
        ///     Sets the check state of the given Tree Node
        /// </summary>
        void SetIsChecked(bool value, bool updateChildren, bool updateParent);

        /// <summary>
        ///     Returns actual Option or Component object
        /// </summary>
        object GetActualObject();

        /// <summary>
        ///     Update the option node check state. if the sub-option exists then we need to update child node check state also
        /// </summary>
        void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState);

        /// <summary>
        ///     Update parent node check state
        /// </summary>
        void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType);

        /// <summary>
        /// Recomputes ancestor statuses from their children and should run after this node's status
        /// changes.
        /// </summary>
        void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType);

        /// <summary>
        ///     Update the old image path with the relative image path
        /// </summary>
        void UpdateImageList(IList<string> imgNames);

        /// <summary>
        ///     Method to deserialize(convert) XML to corresponding object
        /// </summary>
        void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null);

        /// <summary>
        ///     Method to serialize(convert) CLASS object to XML format
        /// </summary>
        void SerializeToXml(XMLParameters xmlParams, string xPath);
    }
}
