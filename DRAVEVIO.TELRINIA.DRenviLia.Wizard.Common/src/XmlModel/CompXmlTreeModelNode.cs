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
    /// Defines all the attributes required to construct the xml model for Comps tree
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
    public class CompXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged
    {
        /// <summary>
        /// Only Parent, Name, NodeCheckState, ImgNamesList, IsChecked and Visibility raise
        /// PropertyChanged. Other properties change without notification.
        /// </summary>
        private IXmlTreeModelNode _parent;
        private string _name;
        private XmlTreeModelNodeCheckStateTypes _nodeCheckState;
        private IList<string> _imgNamesList;
        private bool _isChecked;
        /// <summary>
        /// Visibility starts false, and every read or write of NodeCheckState sets it back to
        /// false.
        /// </summary>
        private bool _visibility;

        /// <summary>
        /// Constructor
        /// </summary>
        public CompXmlTreeModelNode()
        {
            // NodeCheckState is not assigned here and keeps the enum's default value.
            ID = Guid.Empty;
            Name = string.Empty;
            Version = string.Empty;
            IsExactMatch = false;
            IsSelected = false;
            Status = XmlTreeModelNodeStatusTypes.None;
            StatusMessage = string.Empty;
            ImgNamesList = new List<string>();
            Description = string.Empty;
            ReleaseNotes = string.Empty;
            DownloadLink = string.Empty;
            DownloadFileName = string.Empty;
            Type = string.Empty;

            Parent = null;
            Children = new List<IXmlTreeModelNode>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CompXmlTreeModelNode(IComponentInstallData componentData)
        {
            // componentData must be non-null and CompDescId must be a GUID string, or Guid.Parse
            // throws.
            ID = Guid.Parse(componentData.CompDescId);
            Name = componentData.CompName;
            // A null installed version becomes an empty string rather than null.
            Version = componentData.CompInstalledProductVersion == null ? string.Empty : componentData.CompInstalledProductVersion.ToString();
            IsExactMatch = false;
            IsSelected = false;
            // None leaves IsChecked false, because only Checked and AlwaysChecked touch IsChecked.
            NodeCheckState = XmlTreeModelNodeCheckStateTypes.None;
            Status = XmlTreeModelNodeStatusTypes.None;
            StatusMessage = string.Empty;
            ImgNamesList = new List<string>();
            Description = string.Empty;
            DownloadLink = string.Empty;
            DownloadFileName = string.Empty;
            // This constructor leaves ReleaseNotes null, and SerializeToXml writes it as an empty
            // attribute.
            Type = string.Empty;
            Parent = null;
            Children = new List<IXmlTreeModelNode>();
        }
        /// <summary>
        /// Collection of Packages
        /// </summary>
        public Collection<PackageDetail> PackageDetails { get; set; }

        /// <summary>
        /// It is only for XmlTreeViewLoader file to hold the logice in a single file for
        /// both installwizard and Update wizard components
        /// </summary>
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }
       #region IXmlTreeModelNode Members

        /// <summary>
        /// Gets or sets the option dependency GUIDs
        /// </summary>
        public IList<string> OptionDependencyGuidList { get; set; }

        /// <summary>
        /// Is this option shown under Previously Installed Node
        /// </summary>
        public bool IsPrevious { get; set; }

        /// <summary>
        /// gets or sets parent node
        /// </summary>
        public IXmlTreeModelNode Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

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
        public string Name 
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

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
        /// gets option preselection type
        /// </summary>
        public DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.OptionPreselectionEnumType OptionPreSelectionType { get; set; }

        /// <summary>
        /// Gets ot Sets the XmlTreeModelNodeCheckStateTypes Model Node enumeration value
        /// </summary>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState
        {
            get
            {
                // Every read sets Visibility to false and raises a Visibility change, so code that
                // only inspects the check state also resets Visibility.
                Visibility = false;
                return _nodeCheckState;
            }
            set
            {
                _nodeCheckState = value;
                Visibility = false;
                
                // Checked or AlwaysChecked forces IsChecked true, which re-enters this setter with
                // Checked. If IsChecked was false, an assigned AlwaysChecked is therefore stored
                // as Checked; if it was already true, the assigned value is kept. The inner pass
                // finds IsChecked true and does not recurse again. Unchecked, Indeterminate and
                // None leave IsChecked as it is.
                if (value == XmlTreeModelNodeCheckStateTypes.Checked || value == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                {
                    if (!IsChecked)
                    {
                        IsChecked = true;
                    }
                }
                // This is raised after the nested update, so handlers see the final IsChecked. On
                // the re-entering path it fires twice.
                OnPropertyChanged("NodeCheckState");
            }
           
        }

        /// <summary>
        /// Get or set the Tree Node CheckedState
        /// </summary>
        public String TreeNodeCheckedState { get; set; }

        /// <summary>
        /// Gets ot Sets the XmlTreeModelNodeStatus Model Node enumeration value
        /// </summary>
        public XmlTreeModelNodeStatusTypes Status { get; set; }

        /// <summary>
        /// Gets ot Sets the Status Message related to the defined satus codes
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Gets ot Sets the Icon Images Names associatd with each package
        /// </summary>
        public IList<string> ImgNamesList
        {
            get
            {
                return _imgNamesList;
            }
            set
            {
                _imgNamesList = value;
                OnPropertyChanged("ImgNamesList");
            }
        }

        /// <summary>
        /// Holds the Description related to the Component
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets the DownloadLink related to the Component
        /// </summary>
        public string DownloadLink { get; set; }

        /// <summary>
        /// Gets or Sets the DownloadedFileName related to the Component
        /// </summary>
        public string DownloadFileName { get; set; }

        public long DownloadSize { get; set; }

        public long InstallationSize { get; set; }

        /// <summary>
        /// Gets ot sets the type of the option if available
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Toggle button visibility -
        /// hide if has no children.
        /// </summary>
        public string ToggleButtonVisibility { get; set; }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Setting IsChecked goes through SetIsChecked without touching children or
                // parents.
                SetIsChecked(value, false, false);
            }
        }

        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
            // An unchecked AlwaysChecked node is forced checked whatever value is passed. A node
            // that is already checked takes the value as given.
            if (!_isChecked && NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
            {
                // Always checked nodes must always stay checked
                _isChecked = true;
            }
            else if (_isChecked != value)
            {
                _isChecked = value;
            }
            // Raised even when the value did not change.
            OnPropertyChanged("IsChecked");
            // NodeCheckState is always rewritten to Checked or Unchecked to match IsChecked,
            // replacing AlwaysChecked, AlwaysUnChecked, Indeterminate or None. This set never
            // re-enters SetIsChecked, because IsChecked is already true whenever Checked is
            // assigned.
            NodeCheckState = (IsChecked) ? XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.Unchecked;
        }

  

        /// <summary>
        /// Gets actual object wrapped in XmlTreeModelNode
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
            // A node locked as AlwaysChecked or AlwaysUnChecked keeps its state and shields its
            // whole subtree from the update.
            if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != NodeCheckState && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != NodeCheckState)
            {
                NodeCheckState = xmlModelNodeCheckState;

                IList<IXmlTreeModelNode> xmlComponents = null;
                // This reads back the stored state, which can differ from the argument:
                // AlwaysChecked on an unchecked node is stored as Checked. Unchecked cascades to
                // every child; any other state reaches only children of exact type
                // CompXmlTreeModelNode.
                if (XmlTreeModelNodeCheckStateTypes.Unchecked == NodeCheckState)
                {
                    xmlComponents = this.Children;
                }
                else
                {
                    xmlComponents = this.Children.ToList().FindAll(xmlChildNode => { return typeof(CompXmlTreeModelNode) == xmlChildNode.GetType(); });
                }

                // ToList is needed because ForEach is a List<T> method and the variable is typed
                // IList.
                xmlComponents.ToList().ForEach(xmlChildNode =>
                {
                    xmlChildNode.UpdateChildNodesCheckState(xmlModelNodeCheckState);
                }
                    );
               
            }
        }

        /// <summary>
        /// Updates parent nodes check state
        /// </summary>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            //when filter type is OptionsOnly then parent nodes are expected to be Option nodes - hence fiter the Children collectino for Option xml model nodes.
            //when filter type is All then parent nodes are a combination (typically Compoentns, product*, componens, options...) - hence do nothing to filter the Children collectino for Option xml model nodes.
            IXmlTreeModelNode xmlParentNode = this.Parent;
            // Walks every ancestor up to the root. A locked ancestor is skipped, but the walk
            // continues to the ancestors above it.
            while (null != xmlParentNode)
            {
                if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != xmlParentNode.NodeCheckState && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != xmlParentNode.NodeCheckState)
                {
                    IList<IXmlTreeModelNode> xmlNodeList = new List<IXmlTreeModelNode>();
                    // For any other filter type the list stays empty. An empty list, as with a
                    // parent that has no option children, counts as all checked, so the parent
                    // becomes Checked.
                    if (XmlTreeViewFilterTypes.All == filterType)
                    {
                        xmlNodeList = xmlParentNode.Children;
                    }
                    else if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlNodeList = xmlParentNode.Children.ToList().FindAll(xmlChildNode =>
                            typeof(OptionXmlTreeModelNode) == xmlChildNode.GetType()
                            );
                    }

                    // AlwaysChecked counts as checked, but AlwaysUnChecked does not count as
                    // unchecked. So [Checked, AlwaysChecked] gives Checked, while [Unchecked,
                    // AlwaysUnChecked] gives Indeterminate.
                    bool isAllChildrenChecked = xmlNodeList.ToList()
                        .TrueForAll(xmlChildNode => { return XmlTreeModelNodeCheckStateTypes.AlwaysChecked == xmlChildNode.NodeCheckState || XmlTreeModelNodeCheckStateTypes.Checked == xmlChildNode.NodeCheckState; });

                    bool isAllChildrenUnChecked = xmlNodeList.ToList()
                        .TrueForAll(xmlChildNode => { return XmlTreeModelNodeCheckStateTypes.Unchecked == xmlChildNode.NodeCheckState; });

                    // Assigning Checked to a component parent also sets its IsChecked through the
                    // NodeCheckState setter.
                    xmlParentNode.NodeCheckState =
                        (isAllChildrenChecked) ? XmlTreeModelNodeCheckStateTypes.Checked : ((isAllChildrenUnChecked) ? XmlTreeModelNodeCheckStateTypes.Unchecked : XmlTreeModelNodeCheckStateTypes.Indeterminate);


                    // In OptionsOnly mode, the parent's component children are then pushed to its
                    // new state so they follow their sibling options. Unchecked reaches all of
                    // their descendants; other states reach only component descendants.
                    if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlParentNode.Children.ToList().FindAll(xmlChildNode =>
                        typeof(CompXmlTreeModelNode) == xmlChildNode.GetType()
                     ).ForEach(compXmlChildNode =>
                     {
                         if (null != compXmlChildNode)
                         {
                             compXmlChildNode.UpdateChildNodesCheckState(xmlParentNode.NodeCheckState);
                         }
                     });
                    }

                }
                // This step sits outside the lock check, so the loop always ends at the root.
                xmlParentNode = xmlParentNode.Parent;

            }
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
                // This uses the package node's roll-up with Aborted added. Precedence is all
                // NotStarted, any Running, any Aborted, any Failed, then all Failed or all
                // Success. For example, [Aborted, Failed] gives Aborted and [Failed, Failed] gives
                // Failed, while [Success, NotStarted] leaves Status unchanged. Childless ancestors
                // become NotStarted. Only ancestors change, not this node.
                bool isAllChildrenNotStarted = xmlCurrNode.Children.ToList()
                                                    .TrueForAll(xmlChildNode => { return xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted; });

                bool isAnyChildRunning =
                    xmlCurrNode.Children.Any(xmlChildNode =>
                    {
                        return XmlTreeModelNodeStatusTypes.Running == xmlChildNode.Status;
                    });
                bool isAnyChildAborted =
                    xmlCurrNode.Children.Any(xmlChildNode =>
                    {
                        return XmlTreeModelNodeStatusTypes.Aborted == xmlChildNode.Status;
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
                        if (isAnyChildAborted)
                        {
                            xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Aborted;
                        }
                        else
                        {
                            if (isAnyChildFailed)
                            {
                                xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                            }
                        }

                        if(isAllChildrenIsFailed)
                        {
                            xmlCurrNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                        }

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
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!String.IsNullOrEmpty(xPath));
            if (null != xmlParams)
            {
                // A missing id falls back to Guid.Empty. An id that is present but malformed makes
                // the Guid constructor throw FormatException.
                ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                Name = xmlParams.QueryString(xPath + "//@name", String.Empty);
                Version = xmlParams.QueryString(xPath + "//@version", String.Empty);
                IsExactMatch = xmlParams.Querybool(xPath + "//@isExactMatch", false);
                IsSelected = xmlParams.Querybool(xPath + "//@isSelected", false);
                // IsChecked must be read before checkState. Setting IsChecked rewrites
                // NodeCheckState to Checked or Unchecked, and the stored checkState then
                // overwrites that. Swapping the two would lose Indeterminate and AlwaysChecked.
                IsChecked = xmlParams.Querybool(xPath + "//@isChecked", false);
                NodeCheckState = Utility.GetEnumValueFrom<XmlTreeModelNodeCheckStateTypes>(
                    xmlParams.QueryString(xPath + "//@checkState", string.Empty), XmlTreeModelNodeCheckStateTypes.None);
                Status = Utility.GetEnumValueFrom<XmlTreeModelNodeStatusTypes>(xmlParams.QueryString(xPath + "//@status", String.Empty), XmlTreeModelNodeStatusTypes.None);
                // The "statusMessge" spelling must match SerializeToXml.
                StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", String.Empty);
                var imgNames = xmlParams.QueryString(xPath + "//@imgNames", String.Empty);
                ImgNamesList = new List<string>(imgNames.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                Description = xmlParams.QueryString(xPath + "//@description", String.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", String.Empty);
                // SerializeToXml writes downloadlink and downloadfilename as empty strings, so
                // after a write and re-read both come back empty.
                DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", String.Empty);
                IsPrevious = xmlParams.Querybool(xPath + "//@isPrevious", false);
                DownloadFileName = xmlParams.QueryString(xPath + "//@downloadfilename", String.Empty);
                string downloadFileSizeValue = xmlParams.QueryString(xPath + "//@downloadfilesize", String.Empty);
                // TryParse sets the out value to 0 on failure, so a missing, negative, non-numeric
                // or over-4294967295 size becomes 0. For example, "-1" reads as 0, even though the
                // property is a long.
                UInt32 downloadFileSize = 0;
                UInt32.TryParse(downloadFileSizeValue, out downloadFileSize);
                DownloadSize = downloadFileSize;
                string installFileSizeValue = xmlParams.QueryString(xPath + "//@installfilesize", String.Empty);
                UInt32 installFileSize = 0;
                UInt32.TryParse(installFileSizeValue, out installFileSize);
                InstallationSize = installFileSize;
                Type = xmlParams.QueryString(xPath + "//@type", String.Empty);

                // This is always replaced with a new list, empty when LstOptionIds is absent, so
                // it is never null after a read.
                OptionGuidsList = new List<string>();
                if (xmlParams.QueryExists(xPath + "/LstOptionIds"))
                {
                    xmlParams.Query(xPath + "/LstOptionIds", OptionGuidsList);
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
                xmlParams.WriteAttribute(xPath + "//@id", ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                xmlParams.WriteAttribute(xPath + "//@version", Version);
                xmlParams.WriteAttribute(xPath + "//@isExactMatch", IsExactMatch.ToString());
                xmlParams.WriteAttribute(xPath + "//@isSelected", IsSelected.ToString());
                xmlParams.WriteAttribute(xPath + "//@isChecked", IsChecked.ToString());
                // checkState and status are written as enum descriptions, which DeserializeFromXml
                // parses back with GetEnumValueFrom.
                xmlParams.WriteAttribute(xPath + "//@checkState", NodeCheckState.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@status", Status.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@statusMessge", StatusMessage);
                xmlParams.WriteAttribute(xPath + "//@imgNames", String.Join(",", ImgNamesList));
                xmlParams.WriteAttribute(xPath + "//@description", Description);
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", String.IsNullOrWhiteSpace(ReleaseNotes) ? String.Empty : ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@isPrevious",IsPrevious);
                xmlParams.WriteAttribute(xPath + "//@downloadlink", String.Empty);
                xmlParams.WriteAttribute(xPath + "//@downloadfilename", String.Empty);
                xmlParams.WriteAttribute(xPath + "//@downloadfilesize", DownloadSize);
                xmlParams.WriteAttribute(xPath + "//@installfilesize", InstallationSize);
                xmlParams.WriteAttribute(xPath + "//@type", Type);

                // A null or empty list writes no LstOptionIds element, and reading that back gives
                // an empty list, not null.
                if (OptionGuidsList != null && OptionGuidsList.Count != 0)
                {
                    xmlParams.Write(xPath + "/LstOptionIds", OptionGuidsList);
                }

            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Gets or sets boolean visibility 
        /// </summary>
        public bool Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        #endregion


        public Collection<OptionDependency> OptionDependencyList { get; set; }

        public string Tooltip { get; set; }

        public IList<string> OptionGuidsList { get; set; }

        /// <summary>
        /// Gets or sets text to be shown on releasenotes
        /// </summary>        
        public string ReleaseNotes { get; set; }


        public bool IsComponentInstalled()
        {
            bool isComponentInstalled = false;

            // Only these three exact image names mark a component as installed. ImgNamesList must
            // not be null here.
            if (ImgNamesList.Contains("UpToDate") || ImgNamesList.Contains("UpdateRequired") || ImgNamesList.Contains("NewVersion"))
            {
                isComponentInstalled = true;
            }

            return isComponentInstalled;
        }
    }
 
}
