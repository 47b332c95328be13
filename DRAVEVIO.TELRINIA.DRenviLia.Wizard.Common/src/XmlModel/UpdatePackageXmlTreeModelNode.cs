using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Defines all the attributes required to construct the xml model for Update devices dropdown
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
   public class UpdatePackageXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged
    {
       /// <summary>
       /// The constructor leaves this list, OptionGuidsList, OptionDependencyList, PackageDetails,
       /// AllOptionsList, Version and Tooltip null, so callers must assign them before use.
       /// </summary>
       public IList<string> OptionDependencyGuidList { get; set; }

       #region ConstMsg
       Boolean _isPrevious = false;

       /// <summary>
       /// Package nodes start visible. The component node's backing field starts false.
       /// </summary>
       Boolean _visibility = true;
       public bool IsChecked { get; set; }
       #endregion

       /// <summary>
       /// Constructor
       /// </summary>
       public UpdatePackageXmlTreeModelNode()
       {
           Name = string.Empty;
           Status = XmlTreeModelNodeStatusTypes.None;
           StatusMessage = string.Empty;
           ImgNamesList = new List<string>();
           Description = string.Empty;
           ReleaseNotes = string.Empty;
           DownloadLink = string.Empty;
           Type = string.Empty;
           Parent = null;
           Children = new List<IXmlTreeModelNode>();
       }

       #region properties
       /// <summary>
       /// Mkes is Pre-Installed Option Node available
       /// </summary>
       public Boolean IsPrevious
       {
           get
           {
               return _isPrevious;
           }
           set
           {
               _isPrevious = value;
               
           }
       }

       /// <summary>
       /// Contains the GUIDs list of the available Packages
       /// </summary>
       public IList<string> OptionGuidsList
       {
           get;
           set;
       }

       /// <summary>
       /// Get ot Set the Visibility of the Package
       /// </summary>
       public Boolean Visibility
       {
           get
           {
               return _visibility;
           }

           set
           {
               _visibility = value;
              
           }
       }

       /// <summary>
       /// Get or set the Tree Node CheckedState
       /// </summary>
       public String TreeNodeCheckedState { get; set; }

       /// <summary>
       /// Get or set the Toggle Button Visibility
       /// </summary>
       public String ToggleButtonVisibility { get; set; }

       #endregion

       #region IXmlTreeModelNode Members

       /// <summary>
       /// hold the Tooltip Information
       /// </summary>
       public string Tooltip { get; set; }

       /// <summary>
       /// Gets or Sets option Dependency information
       /// </summary>
       public Collection<OptionDependency> OptionDependencyList { get; set; }

       /// <summary>
       /// Gets ot Sets the Package Detail information
       /// </summary>
       public Collection<PackageDetail> PackageDetails { get; set; }

        /// <summary>
       /// Gets ot Setssent the list of the all the options
        /// </summary>
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// gets or sets parent node
        /// </summary>
        public IXmlTreeModelNode Parent { get; set; }

        /// <summary>
        /// Gets text to be shown on releasenotes
        /// </summary> 
         public string ReleaseNotes { get; set; }

        /// <summary>
        /// gets or sets list of children nodes
        /// </summary>
        public IList<IXmlTreeModelNode> Children { get; private set; }

        /// <summary>
        /// gets or sets Id. This is also used in expression
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// gets or sets name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// gets or sets version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// gets or sets object has exact match in RecommendedWith
        /// This is only for UpdatePackage's component nodes
        /// </summary>
        public bool IsExactMatch { get; set; }

        /// <summary>
        /// gets or sets whether selected in the tree view
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// gets or sets option preselection type
        /// </summary>
        public DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.OptionPreselectionEnumType   OptionPreSelectionType { get; set; }

        /// <summary>
        /// Gets ot sets the XmlTreeModelNodeCheckStateTypes Model Node enumeration value
        /// </summary>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }

        /// <summary>
        /// Gets ot sets the XmlTreeModelNodeStatus Model Node enumeration value
        /// </summary>
        public XmlTreeModelNodeStatusTypes Status { get; set; }

        /// <summary>
        /// Gets ot sets the Status Message related to the defined satus codes
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Gets ot sets the Icon Images Names associatd with each package
        /// </summary>
        public IList<string> ImgNamesList { get; set; }

        /// <summary>
        /// Holds the Description related to the updatePackage
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or serts downloadlink
        /// </summary>
        public string DownloadLink { get; set; }

        /// <summary>
        /// Gets ot sets the type of the option if available
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// gets actual object wrapped in XmlTreeModelNode
        /// </summary>
        public object GetActualObject()
        {
            return null;
        }

        /// <summary>
        /// updates child nodes check state
        /// </summary>
        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
            //do nothing.
        }

        /// <summary>
        /// Updates parent nodes check state
        /// </summary>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            //do nothing;
        }

        /// <summary>
        /// Sets the checked state
        /// </summary>
        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
            //do nothing.
        }

        /// <summary>
        /// Update parent nodes status starting at given node
        /// </summary>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            //when filter type is OptionsOnly then parent nodes are expected to be Option nodes - hence fiter the Children collectino for Option xml model nodes.
            //when filter type is All then parent nodes are a combination (typically Compoentns, product*, componens, options...) - hence do nothing to filter the Children collectino for Option xml model nodes.
            for (IXmlTreeModelNode xmlCurrNode = Parent; null != xmlCurrNode; xmlCurrNode = xmlCurrNode.Parent)
            {
                // Ancestors are recomputed from their direct children, walking from Parent up to
                // the root. Each level reads the value just set on the level below. This node's
                // own Status is never changed.
                bool isAllChildrenNotStarted = xmlCurrNode.Children.ToList()
                                                    .TrueForAll(xmlChildNode => { return xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted; });

                bool isAnyChildRunning =
                    xmlCurrNode.Children.Any(xmlChildNode =>
                    {
                        return XmlTreeModelNodeStatusTypes.Running == xmlChildNode.Status;
                    });
                bool isAnyChildFailed =
                    xmlCurrNode.Children.Any(xmlChildNode =>
                    {
                        return XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status;
                    });
                bool isAllChildrenIsFailed = xmlCurrNode.Children.ToList()
                                                    .TrueForAll(xmlChildNode => { return XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status; });
                bool isAllChildrenIsSuccess = xmlCurrNode.Children.ToList()
                                                    .TrueForAll(xmlChildNode => { return XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status; });


                // An ancestor with no children becomes NotStarted, because TrueForAll is true on
                // an empty list. The precedence is all NotStarted, then any Running, then any
                // Failed, then all Success. For example, [Success, Running] gives
                // IndeterminateRunning and [Success, Failed] gives Failed. [Success, NotStarted],
                // or an Aborted child with no Failed one, leaves the previous Status in place.
                if (isAllChildrenNotStarted)
                {
                    xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else
                {
                    if (isAnyChildRunning)//because any children node is running
                    {
                        xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
                    }
                    else
                    {
                        if (isAnyChildFailed)
                        {
                            xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                        }
                        
                        if(isAllChildrenIsFailed)
                        {
                            xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                        }

                        // Children is non-empty here, so all-Success and any-Failed cannot both
                        // hold and these assignments never conflict.
                        if (isAllChildrenIsSuccess)
                        {
                            xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Success;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update image list
        /// </summary>
        public void UpdateImageList(IList<string> imgNames)
        {
        }

      
        /// <summary>
        /// Deserialize class data from Xml
        /// </summary>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            // When xmlParams is null, every field keeps its previous value and Children is not
            // rebuilt.
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!String.IsNullOrEmpty(xPath));
            if (null != xmlParams)
            {
                // The // step matches the attribute on this element and on any descendant,
                // including the nested Component elements.
                Name = xmlParams.QueryString(xPath + "//@name", String.Empty);
                // None is the fallback passed for a missing status attribute.
                Status = Utility.GetEnumValueFrom<XmlTreeModelNodeStatusTypes>(xmlParams.QueryString(xPath + "//@status", String.Empty), XmlTreeModelNodeStatusTypes.None);
                // The attribute is spelled "statusMessge". It must match SerializeToXml here and
                // in the component node, or messages are lost on reload.
                StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", String.Empty);
                var imgNames = xmlParams.QueryString(xPath + "//@imgNames", String.Empty);
                // RemoveEmptyEntries drops blanks, so "a,,b" gives [a, b] and a missing attribute
                // gives an empty list. This mirrors the comma join in SerializeToXml.
                ImgNamesList = new List<string>(imgNames.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                Description = xmlParams.QueryString(xPath + "//@description", String.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", String.Empty);
                DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", String.Empty);
                // allOptionsList is not used.
                Type = xmlParams.QueryString(xPath + "//@type", String.Empty);

                // Children is replaced, not appended to, so reading twice does not duplicate
                // components.
                Children = new List<IXmlTreeModelNode>();
                // The -1 fallback keeps the loop from running when the count cannot be read.
                int compCount = xmlParams.QueryChildCount(xPath + "/Component", -1);
                for (int compIndex = 0; compIndex < compCount; compIndex++)
                {
                    // XPath positions are 1-based, so compIndex 0 reads "/Component[1]".
                    string xPathComp = xPath + String.Concat("/Component[", compIndex + 1, "]");
                    IXmlTreeModelNode xmlCompNode = new CompXmlTreeModelNode();
                    // This link lets UpdateParentNodesStatus and UpdateParentNodesCheckState,
                    // called on a component, reach this package.
                    xmlCompNode.Parent = this;
                    xmlCompNode.DeserializeFromXml(xmlParams, xPathComp); //Deserialize Componenet node from xml file
                    Children.Add(xmlCompNode);
                }
            }
        }

        /// <summary>
        /// Serialize class data to Xml
        /// </summary>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!String.IsNullOrEmpty(xPath));

            if (null != xmlParams)
            {
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                // The status is written as its enum description and read back through
                // GetEnumValueFrom, so the two must stay inverse for a status to survive a round
                // trip.
                xmlParams.WriteAttribute(xPath + "//@status", Status.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@statusMessge", StatusMessage);
                // ImgNamesList must not be null here, because String.Join throws
                // ArgumentNullException on a null list.
                xmlParams.WriteAttribute(xPath + "//@imgNames", String.Join(",", ImgNamesList));
                xmlParams.WriteAttribute(xPath + "//@description", Description);
                // Whitespace-only release notes are stored as an empty attribute.
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", String.IsNullOrWhiteSpace(ReleaseNotes) ? String.Empty: ReleaseNotes); //Added release notes to be shown on releasenotes 
                xmlParams.WriteAttribute(xPath + "//@downloadlink", DownloadLink);
                xmlParams.WriteAttribute(xPath + "//@type", Type);
                
                // Only children whose exact runtime type is CompXmlTreeModelNode are written;
                // subclasses and other node types are skipped. The lambda captures the counter and
                // advances it only for written nodes, so indices stay 1-based and gap-free, as the
                // reader expects.
                int compIndex = 1;
                Children.ToList().FindAll(childNode => { return typeof(CompXmlTreeModelNode) == childNode.GetType(); }).ForEach(compNode =>
                {
                    string xPathComp = xPath + String.Concat("/Component[", compIndex, "]");
                    compNode.SerializeToXml(xmlParams, xPathComp);
                    compIndex++;
                });
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
