#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using OptionPreselectionEnumType = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.OptionPreselectionEnumType;

#endregion

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    public interface IXmlTreeModelNode
    {
        #region Public Properties

        /// <summary>
        /// Indicates whether the node is Previous
        /// </summary>
        bool IsPrevious { get; set; }

        /// <summary>
        /// Tooltip to be shown
        /// </summary>
        string Tooltip { get; set; }

        /// <summary>
        /// List of OptionGuids
        /// </summary>
        IList<string> OptionGuidsList { get; set; }

        /// <summary>
        /// AllOptions List
        /// </summary>
        IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// Property to get/set Parent
        /// </summary>
        IXmlTreeModelNode Parent { get; set; }

        /// <summary>
        /// Gets or Sets the FullPath of the node
        /// </summary>
        string FullPath { get; set; }

        /// <summary>
        /// Get or Set PackageDetails
        /// </summary>
        Collection<PackageDetail> PackageDetails { get; set; }

        /// <summary>
        /// Property to get/set Option Dependency lists
        /// </summary>
        Collection<OptionDependency> OptionDependencyList { get; set; }

      /// <summary>
      /// Returns the equivalent list of child nodes
      /// </summary>
      IList<IXmlTreeModelNode> Children { get; }

        /// <summary>
        /// Returns the guid ID
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// Gets or Sets the node name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the english node name
        /// </summary>
        string EnglishName { get; set; }

        /// <summary>
        /// Gets or Sets the version of the corresponding object
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// Indicates whether there is an exact match or not
        /// </summary>
        bool IsExactMatch { get; set; }

        /// <summary>
        /// Indicates whether the node is offline only
        /// </summary>
        bool IsOfflineOnly { get; set; }

        /// <summary>
        /// Indicates whether the node is selected
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets or Sets the checkbox state of the equivalent node
        /// </summary>
        XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }

        /// <summary>
        /// Gets or Sets the option pre selection type
        /// </summary>
        OptionPreselectionEnumType OptionPreSelectionType { get; set; }

        /// <summary>
        /// Gets or Sets the Tree Node Checked State Information
        /// </summary>
        string TreeNodeCheckedState { get; set; }

        /// <summary>
        /// Gets the status of the node
        /// </summary>
        XmlTreeModelNodeStatusTypes Status { get; set; }

        /// <summary>
        /// Gets Or Sets status Message
        /// </summary>
        string StatusMessage { get; set; }

        /// <summary>
        /// list of options and the images names corresponding to options
        /// </summary>
        IList<string> ImgNamesList { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or Sets ReleaseNotes
        /// </summary>
        string ReleaseNotes { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// Are the check boxes checked or unchecked?
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// For options, this method returns True.  for filters, this method returns true if any of the children return true.
        /// </summary>
        bool Visibility { get; }

        /// <summary>
        /// Gets or Sets ToggleButton Visibility
        /// </summary>
        string ToggleButtonVisibility { get; set; }

        /// <summary>
        /// List of Option Dependency Guid 
        /// </summary>
        IList<string> OptionDependencyGuidList { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Sets the check box value
        /// </summary>
        /// <param name="value">Boolean False or True</param>
        void SetIsChecked(bool value, bool updateChildren, bool updateParent);

        /// <summary>
        /// Gets actual Object
        /// </summary>
        /// <returns>returns actual Objext</returns>
        object GetActualObject();

        /// <summary>
        /// Update the Child Nodes Check State.
        /// </summary>
        /// <param name="xmlModelNodeCheckState"></param>
        void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState);

        /// <summary>
        /// Update the Parent Nodes Check State.
        /// </summary>        
        /// <param name="filterType"></param>
        void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType);

        /// <summary>
        /// Updates the status of the tree nodes in the tree view
        /// </summary>        
        void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType);

        /// <summary>
        /// update Image from GUI
        /// </summary>
        /// <param name="imgNames"></param>
        void UpdateImageList(IList<string> imgNames);

        /// <summary>
        /// Deserializes from Xml File.
        /// </summary>
        /// <param name="xmlParams">XMLParameters</param>
        /// <param name="xPath">XML Path</param>
        /// <param name="allOptionsList"> list of all option IDs </param>
        void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null);

        /// <summary>
        /// Serializes to Xml File.
        /// </summary>
        /// <param name="xmlParams">XMLParameters</param>
        /// <param name="xPath">XML Path</param>
        void SerializeToXml(XMLParameters xmlParams, string xPath,
                            WizardWorkflowTypes? wizardWorkflowTypes = null);
        #endregion Public Methods
    }
}
