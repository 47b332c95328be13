/*
 * Declares one node of the option tree that XmlTreeModel builds from option, component and
 * update-package nodes. Nodes link upward through Parent and downward through Children, carry a
 * check state and a status, and read or write themselves at an XPath in an XMLParameters document.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    public interface IXmlTreeModelNode
    {
        bool IsPrevious { get; set; }
        String Tooltip { get; set; }
        IList<String> OptionGuidsList { get; set; }
        IList<IXmlTreeModelNode> AllOptionsList { get; set; }
        IXmlTreeModelNode Parent { get; set; }
        Collection<PackageDetail> PackageDetails { get; set; }
        Collection<OptionDependency> OptionDependencyList { get; set; }
        /// <summary>
        /// Getter only, yet XmlTreeModel.LoadFromList adds component nodes through it, so it must
        /// return a list that accepts Add.
        /// </summary>
        IList<IXmlTreeModelNode> Children { get; }
        Guid ID { get; set; }
        String Name { get; set; }
        String Version { get; set; }
        Boolean IsExactMatch { get; set; }
        Boolean IsSelected { get; set; }
        XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }
        OptionPreselectionEnumType OptionPreSelectionType { get; set; }
        String TreeNodeCheckedState { get; set; }
        XmlTreeModelNodeStatusTypes Status { get; set; }
        String StatusMessage { get; set; }
        IList<string> ImgNamesList { get; set; }
        String Description { get; set; }
        String ReleaseNotes { get; set; }
        String Type { get; set; }

        Boolean IsChecked { get; set; }
        Boolean Visibility { get; }
        String ToggleButtonVisibility { get; set; }
        IList<String>  OptionDependencyGuidList { get; set; }

        void SetIsChecked(bool value, Boolean updateChildren, Boolean updateParent);
        Object GetActualObject();
        /// <summary>
        /// XmlTreeModel.UpdateXmlTreeNodeCheckState calls this first and
        /// UpdateParentNodesCheckState second, so parents are updated after the subtree.
        /// </summary>
        void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState);
        void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType);
        void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType);

        void UpdateImageList(IList<string> imgNames);

        /// <summary>
        /// XmlTreeModel sets Parent and AllOptionsList first, then passes a 1-based XPath such as
        /// /Product/OptionSet/Option[1].
        /// </summary>
        void DeserializeFromXml(XMLParameters xmlParams, String xPath, IList<IXmlTreeModelNode> allOptionsList = null);
        void SerializeToXml(XMLParameters xmlParams, String xPath);
    }
}
