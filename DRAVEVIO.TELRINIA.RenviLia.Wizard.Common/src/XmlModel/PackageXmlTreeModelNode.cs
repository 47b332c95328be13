/*
 * Both classes model nodes of an installation tree: an update package node and its component
 * nodes, plus event arguments that carry a node whose status changed. The package node reads its
 * attributes from XMLParameters at a given XPath. It then builds one component child for each
 * Component element and points each child's Parent back at itself, so status and check-state
 * roll-ups can climb from a component to its package and beyond. Serialization writes the same
 * attribute names back and numbers component children from 1. On the component node,
 * NodeCheckState and IsChecked assign each other, and the component raises PropertyChanged for
 * Parent, Name, NodeCheckState, ImgNamesList, IsChecked and Visibility.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// This class contains the attributes of the base model 
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
    public class UpdatePackageXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged//package node
    {
        #region Constructor

        /// <summary>
        /// Text properties start as empty strings and Children and ImgNamesList as empty lists; ID,
        /// Version, FullPath, Tooltip, OptionGuidsList, AllOptionsList and the other unassigned
        /// members keep their type defaults (Guid.Empty, null, false or the enum's zero value).
        /// </summary>
        public UpdatePackageXmlTreeModelNode()
        {
            _isPrevious = false;
            Name = string.Empty;
            EnglishName = string.Empty;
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

        #endregion

        #region Data Members


        private bool _isPrevious;
        /// <summary>
        /// Starts true, whereas the component node's visibility field starts false.
        /// </summary>
        private bool _visibility = true;
        #endregion

        #region Properties

        public bool IsPrevious
        {
            get { return _isPrevious; }
            set { _isPrevious = value; }
        }
        public IList<string> OptionGuidsList { get; set; }
        public string Tooltip { get; set; }
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }
        public IXmlTreeModelNode Parent { get; set; }
        public string FullPath { get; set; }
        /// <summary>
        /// The setter is private, so only DeserializeFromXml replaces the list; other code can only
        /// add to or remove from the list it returns.
        /// </summary>
        public IList<IXmlTreeModelNode> Children { get; private set; }
        public Guid ID { get; set; }
        public string Name { get; set; }

        public string EnglishName { get; set; }
        public string Version { get; set; }
        public bool IsExactMatch { get; set; }
        public bool IsOfflineOnly { get; set; }
        public bool IsSelected { get; set; }
        public XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }

        public XmlTreeModelNodeStatusTypes Status { get; set; }
        public string StatusMessage { get; set; }
        public IList<string> ImgNamesList { get; set; }
        public string Description { get; set; }
        public string DownloadLink { get; set; }
        public string Type { get; set; }
        #endregion

        #region Methods

        public object GetActualObject()
        {
            return null;
        }

        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
        }

        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
        }

        /// <summary>
        /// Recomputes each ancestor's Status from the statuses of that ancestor's direct children,
        /// walking up the Parent chain until it reaches a node with no parent; the filterType
        /// argument plays no part in the result.
        /// </summary>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            var xmlParentNode = Parent;

            while (null != xmlParentNode)
            {
                // Check the status for the child nodes. 
                bool isAllChildrenNotStarted = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted);
                // Here a child in Running is what marks the parent
                // IndeterminateRunning, unless all children succeeded. Because this test comes
                // before the failure tests, a parent with both Running and Failed children becomes
                // IndeterminateRunning.
                bool isIndeterminateRunning = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Running == xmlChildNode.Status));
                bool isChildFailed = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));
                bool allChildFailed = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status);
                bool allChildrenSuccess = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status);

                // An ancestor with no children gets NotStarted, because TrueForAll over an empty
                // list is true. When no branch matches, for example children [Success,
                // NotStarted], the ancestor keeps its previous Status, and the walk still goes on
                // to the next level up.
                if (isAllChildrenNotStarted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else if (isIndeterminateRunning && !allChildrenSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
                }
                else if (isChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (allChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (allChildrenSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Success;
                }

                //Move to next parent node one level up.
                xmlParentNode = xmlParentNode.Parent;
            }
        }

        public void UpdateImageList(IList<string> imgNames)
        {
            //Not yet Implemented
        }
        #endregion Methods

        #region Xml Methods

        public void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (null != xmlParams)
            {
                Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                EnglishName = xmlParams.QueryString(xPath + "//@englishName", string.Empty);
                // The status text is parsed into XmlTreeModelNodeStatusTypes by
                // Utility.GetEnumValueFrom, with None as the second argument; SerializeToXml
                // writes it with GetEnumDescriptionFrom.
                Status = Utility.GetEnumValueFrom<XmlTreeModelNodeStatusTypes>(
                    xmlParams.QueryString(xPath + "//@status", string.Empty), XmlTreeModelNodeStatusTypes.None);
                StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", string.Empty);

                string imgNames = xmlParams.QueryString(xPath + "//@imgNames", string.Empty);
                // The comma-separated list is split with empty entries dropped, so "a,,b" gives
                // ["a", "b"] and a missing attribute (empty string) gives an empty list;
                // SerializeToXml joins the list back with commas.
                ImgNamesList = imgNames.Split(new[] { "," },
                    StringSplitOptions.RemoveEmptyEntries).ToList();

                Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", string.Empty);
                Type = xmlParams.QueryString(xPath + "//@type", string.Empty); ;

                // A fresh list replaces any earlier children, so deserializing the same node twice
                // does not duplicate components.
                Children = new List<IXmlTreeModelNode>();
                // If the count comes back negative or zero, the loop does not run and the package
                // ends up with no children.
                int totalCompNodes = xmlParams.QueryChildCount(xPath + "/Component", -1);

                for (int i = 0; i < totalCompNodes; ++i)
                {
                    // XPath positions are 1-based, so loop index 0 addresses Component[1], index 1
                    // addresses Component[2], and so on.
                    string newXPath = xPath + "/Component[" + (i + 1) + "]";
                    IXmlTreeModelNode xmlCompNode = new CompXmlTreeModelNode();
                    // The back-reference lets UpdateParentNodesStatus and
                    // UpdateParentNodesCheckState on the component reach this package; the
                    // component is deserialized without an options list.
                    xmlCompNode.Parent = this;
                    xmlCompNode.DeserializeFromXml(xmlParams, newXPath);
                    Children.Add(xmlCompNode);
                }
            }
        }

        /// <summary>
        /// Writes the same attribute names that DeserializeFromXml reads; wizardWorkflowTypes is
        /// only passed on to the component children.
        /// </summary>
        public void SerializeToXml(XMLParameters xmlParams, string xPath, WizardWorkflowTypes? wizardWorkflowTypes = null)
        {
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (null != xmlParams)
            {
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                xmlParams.WriteAttribute(xPath + "//@englishName", EnglishName);
                xmlParams.WriteAttribute(xPath + "//@status", Status.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@statusMessge", StatusMessage);
                // A list ["a", "b"] is written as "a,b" and splits back into the same two names on
                // reading.
                xmlParams.WriteAttribute(xPath + "//@imgNames", string.Join(",", ImgNamesList));

                xmlParams.WriteAttribute(xPath + "//@description", Description);
                // Release notes that are null, empty or whitespace only are written as an empty
                // string.
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", string.IsNullOrWhiteSpace(ReleaseNotes) ? string.Empty : ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@downloadlink", DownloadLink);
                xmlParams.WriteAttribute(xPath + "//@type", Type);

                // Only children whose runtime type is exactly CompXmlTreeModelNode are written,
                // and the counter advances only for them, so the children [Comp, Option, Comp] are
                // written to Component[1] and Component[2] with no gap.
                var compIndex = 1;
                Children.ToList().FindAll(childNode => typeof(CompXmlTreeModelNode) == childNode.GetType())
                    .ForEach(delegate(IXmlTreeModelNode compNode)
                    {
                        // The delegate captures compIndex, so each call sees the value left by the
                        // previous child's increment.
                        string newXPath = xPath + "/Component[" + compIndex + "]";
                        compNode.SerializeToXml(xmlParams, newXPath, wizardWorkflowTypes);
                        ++compIndex;
                    });
            }
        }

        #endregion Xml Methods
        public Collection<OptionDependency> OptionDependencyList { get; set; }
        public Collection<PackageDetail> PackageDetails { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public IList<string> OptionDependencyGuidList { get; set; }
        public bool IsChecked { get; set; }


        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
            }
        }

        public string TreeNodeCheckedState { get; set; }
        
        public string ToggleButtonVisibility { get; set; }

        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
        }
        public string ReleaseNotes { get; set; }
        public OptionPreselectionEnumType OptionPreSelectionType { get; set; }
    }

    /// <summary>
    /// Event data that holds the tree node whose status changed; the node is set once in the
    /// constructor and cannot be replaced afterwards.
    /// </summary>
    public class XmlTreeModelNodeStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the xml model node info.
        /// </summary>
        public IXmlTreeModelNode XmlModelNodeInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the XmlTreeModelNodeStatusChangedEventArgs class.
        /// </summary>
        /// <param name="xmlModelNodeInfo">The XML model node info.</param>
        public XmlTreeModelNodeStatusChangedEventArgs(IXmlTreeModelNode xmlModelNodeInfo)
        {
            XmlModelNodeInfo = xmlModelNodeInfo;
        }
    }
}

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Component-level node. Parent, Name, NodeCheckState, ImgNamesList, IsChecked and Visibility
    /// raise PropertyChanged, and IsChecked and NodeCheckState keep each other in step through
    /// SetIsChecked and the NodeCheckState setter.
    /// </summary>
    [DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
    public class CompXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged//component node
    {
        #region Constructor


        /// <summary>
        /// Strings start empty and lists start empty. NodeCheckState, IsChecked, the two sizes and
        /// OptionGuidsList are not assigned, so they keep their type defaults.
        /// </summary>
        public CompXmlTreeModelNode()
        {
            ID = Guid.Empty;
            Name = string.Empty;
            EnglishName = string.Empty;
            Version = string.Empty;
            IsExactMatch = false;
            IsOfflineOnly = false;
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
            Profile = string.Empty;    
        }

        /// <summary>
        /// Guid.Parse throws if CompDescId is not a GUID string, so this constructor fails for such
        /// data. The component name fills both Name and EnglishName, and a null installed version
        /// becomes an empty Version. Assigning NodeCheckState also sets Visibility to false, and
        /// both raise PropertyChanged.
        /// </summary>
        public CompXmlTreeModelNode(IComponentInstallData componentData)
        {
            ID = Guid.Parse(componentData.CompDescId);
            Name = componentData.CompName;
            EnglishName = componentData.CompName;
            Version = componentData.CompInstalledProductVersion == null ? string.Empty : componentData.CompInstalledProductVersion.ToString();
            IsExactMatch = false;
            IsSelected = false;
            NodeCheckState = XmlTreeModelNodeCheckStateTypes.None;
            Status = XmlTreeModelNodeStatusTypes.None;
            StatusMessage = string.Empty;
            ImgNamesList = new List<string>();
            Description = string.Empty;
            DownloadLink = string.Empty;
            DownloadFileName = string.Empty;
            Type = string.Empty;
            Parent = null;
            Children = new List<IXmlTreeModelNode>();
            Profile = string.Empty;
        }

        #endregion

        #region Data
        public Collection<PackageDetail> PackageDetails { get; set; }
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }
        public IList<string> OptionDependencyGuidList{  get; set; }
        private IXmlTreeModelNode _parent;
        private string _name;
        private XmlTreeModelNodeCheckStateTypes _nodeCheckState;
        private IList<string> _imgNamesList;
        private bool _isChecked;
        /// <summary>
        /// Starts false, and every read or write of NodeCheckState sets it back to false.
        /// </summary>
        private bool _visibility;



        public bool IsPrevious { get; set; }
        #endregion

        #region Properties

        public IXmlTreeModelNode Parent
        {
            get { return _parent; }
            set 
            {
                _parent = value;
                NotifyPropertyChanged("Parent");
            }
        }
        public string FullPath { get; set; }
        public IList<IXmlTreeModelNode> Children { get; private set; }
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name, which is displayed in the components tree.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the English name, which is always English.
        /// </summary>
        public string EnglishName { get; set; }
        public string Version { get; set; }
        public bool IsExactMatch { get; set; }
        public bool IsOfflineOnly { get; set; }
        public bool IsSelected { get; set; }
        public OptionPreselectionEnumType OptionPreSelectionType { get; set; }

        /// <summary>
        /// Both accessors set Visibility to false, so even reading this property raises
        /// PropertyChanged for Visibility.
        /// </summary>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState
        {
            get
            {
                Visibility = false;
                return _nodeCheckState; 
                
            
            }
            set
            {
                _nodeCheckState = value;
                Visibility = false;
                // When the value is Checked or AlwaysChecked and IsChecked is false, setting
                // IsChecked runs SetIsChecked, which assigns this property again as Checked. That
                // inner assignment finds IsChecked already true and skips this block, so the
                // recursion stops after one level. An Unchecked value never clears IsChecked here.
                if (value == XmlTreeModelNodeCheckStateTypes.Checked || value == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                {
                    if (!IsChecked)
                    {
                        IsChecked = true;
                    }
                }
                NotifyPropertyChanged("NodeCheckState");
            }
        }
        public string TreeNodeCheckedState { get; set; }

        public XmlTreeModelNodeStatusTypes Status { get; set; }
        public string StatusMessage { get; set; }
        public IList<string> ImgNamesList
        {
            get { return _imgNamesList; }
            set
            {
                _imgNamesList = value;
                NotifyPropertyChanged("ImgNamesList");
            }
        }
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the download link.
        /// </summary>
        public string DownloadLink { get; set; }

        public string DownloadFileName { get; set; }

        public long DownloadSize { get; set; }

        public long InstallationSize { get; set; }

        /// <summary>
        /// Gets or sets the type of the node.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Plain assignment goes through SetIsChecked without propagation, so it also rewrites
        /// NodeCheckState.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, updateChildren: false, updateParent: false); }
        }

        /// <summary>
        /// The updateChildren and updateParent arguments do not change what this method does.
        /// PropertyChanged for IsChecked is raised on every call, even when the value did not
        /// change.
        /// </summary>
        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
            // A node that is unchecked and AlwaysChecked becomes checked whatever value is passed,
            // so IsChecked = false on such a node still leaves it true.
            if (!_isChecked && NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
            {
                _isChecked = true;
            }
            else if (_isChecked != value)
            {
                _isChecked = value;
            }


            NotifyPropertyChanged("IsChecked");
            // The check state is always replaced by Checked or Unchecked to match IsChecked; for
            // example, IsChecked = false on a node in AlwaysUnChecked or Indeterminate leaves it
            // Unchecked.
            NodeCheckState = IsChecked ? XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.Unchecked;
        }
        #endregion

        #region Methods

        public object GetActualObject()
        {
            return null;
        }

        /// <summary>
        /// Pushes a check state down the subtree. A node locked as AlwaysChecked or AlwaysUnChecked
        /// keeps its state and its children are not visited at all.
        /// </summary>
        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
            //Always Check package and children depending on option.
            if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != NodeCheckState
                && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != NodeCheckState)
            {
                NodeCheckState = xmlModelNodeCheckState;
                // Unchecking reaches every child, while any other state reaches only children
                // whose exact type is CompXmlTreeModelNode. Each child receives the original
                // argument, not this node's state after assignment.
                IList<IXmlTreeModelNode> xmlChildNodes = NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked
                                                             ? Children
                                                             : Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType());

                foreach (IXmlTreeModelNode xmlChildNode in xmlChildNodes)
                {
                    xmlChildNode.UpdateChildNodesCheckState(xmlModelNodeCheckState);
                }
            }
        }

        /// <summary>
        /// Walks up the Parent chain and sets each unlocked ancestor's check state from its
        /// children. Locked ancestors (AlwaysChecked or AlwaysUnChecked) keep their state, but the
        /// walk continues above them.
        /// </summary>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            var xmlParentNode = Parent;

            while (null != xmlParentNode)
            {
                if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != xmlParentNode.NodeCheckState
                    && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != xmlParentNode.NodeCheckState)
                {
                    IList<IXmlTreeModelNode> xmlChildNodes = new List<IXmlTreeModelNode>();
                    // For a filter other than None or OptionsOnly, the list stays empty,
                    // TrueForAll returns true on it, and the ancestor becomes Checked.
                    if (XmlTreeViewFilterTypes.None == filterType)
                    {
                        xmlChildNodes = xmlParentNode.Children;
                    }
                    else if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlChildNodes = xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(OptionXmlTreeModelNode) == xmlChildNode.GetType());
                    }

                    // ALL childrens are selected or none are selected then the parent should be checked or unchecked respectively
                    bool allChildrenChecked = xmlChildNodes.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeCheckStateTypes.AlwaysChecked == xmlChildNode.NodeCheckState || XmlTreeModelNodeCheckStateTypes.Checked == xmlChildNode.NodeCheckState));
                    // Only plain Unchecked counts here, so [Checked, AlwaysChecked] gives Checked,
                    // [Unchecked, Unchecked] gives Unchecked, and [Unchecked, AlwaysUnChecked] or
                    // any child in None gives Indeterminate.
                    bool allChildrenUnChecked = xmlChildNodes.ToList().TrueForAll(xmlChildNode => xmlChildNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked);
                    // Some children are selected and some are unselected then the node was indeterminate
                    xmlParentNode.NodeCheckState = (allChildrenChecked ? XmlTreeModelNodeCheckStateTypes.Checked : (allChildrenUnChecked ? XmlTreeModelNodeCheckStateTypes.Unchecked : XmlTreeModelNodeCheckStateTypes.Indeterminate));
                    
                    //Update Check state of packages if required.
                    if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType())
                            .ForEach(delegate(IXmlTreeModelNode compXmlChildNode)
                            {
                                if (null != compXmlChildNode)
                                {
                                    compXmlChildNode.UpdateChildNodesCheckState(xmlParentNode.NodeCheckState);
                                }
                            });
                    }
                }

                xmlParentNode = xmlParentNode.Parent;
            }
        }

        /// <summary>
        /// Method to update parent node status. 
        /// For e.g. If all the child nodes are in success state then update their parent node to success 
        /// Or if any of the child node is in failed state then update their parent node to failed 
        /// </summary>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            // Same roll-up rule as the package node, with two differences: any Running child gives
            // IndeterminateRunning even when other children have finished, and Aborted is tested
            // before Failed. For example, [Aborted, Failed] gives Aborted and [Running, Aborted]
            // gives IndeterminateRunning.
            for (var xmlParentNode = Parent; xmlParentNode != null; xmlParentNode = xmlParentNode.Parent)
            {
                // Check the status for the child nodes. 
                bool isAllChildrenNotStarted = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted);
                bool isIndeterminateRunning = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Running == xmlChildNode.Status));
                bool isChildAborted = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Aborted == xmlChildNode.Status));
                bool isChildFailed = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));
                bool allChildFailed = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => 
                    XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status);
                bool allChildrenSuccess = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status);
                
                // A childless ancestor becomes NotStarted, because TrueForAll on an empty list is
                // true. A mix that matches no branch, such as [Success, None], leaves the
                // ancestor's Status as it was.
                if (isAllChildrenNotStarted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else if (isIndeterminateRunning)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
                }
                else if (isChildAborted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Aborted;
                }
                else if (isChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (allChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (allChildrenSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Success;
                }
            }
        }

        public void UpdateImageList(IList<string> imgNames)
        {
            //Not yet Implemented
        }

        #endregion Methods

        /// <summary>
        /// The event is raised only when at least one handler is attached, with the property name
        /// as the event argument.
        /// </summary>
        private void NotifyPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, including assignments that do not
        /// change the value.
        /// </summary>
        public bool Visibility
        {
            get { return _visibility; }
            set 
            { 
                _visibility = value; 
                NotifyPropertyChanged("Visibility");
            }
        }
        public string Profile { get; set; }
        public string ToggleButtonVisibility { get; set; }
        public Collection<OptionDependency> OptionDependencyList { get; set; }
        public string Tooltip { get; set; }
        public IList<string> OptionGuidsList { get; set; }

        #region Xml Methods

        /// <summary>
        /// Reads the component's attributes from the element at xPath; the allOptionsList argument
        /// is not used here.
        /// </summary>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (null != xmlParams)
            {
                // A missing id falls back to the text of Guid.Empty and parses to Guid.Empty; text
                // that is not a GUID makes the Guid constructor throw.
                ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                EnglishName = xmlParams.QueryString(xPath + "//@englishName", string.Empty);
                Version = xmlParams.QueryString(xPath + "//@version", string.Empty);
                IsExactMatch = xmlParams.Querybool(xPath + "//@isExactMatch", false);
                IsOfflineOnly = xmlParams.Querybool(xPath + "//@isOfflineOnly", false);
                IsSelected = xmlParams.Querybool(xPath + "//@isSelected", false); ;
                // IsChecked is assigned before NodeCheckState, so the stored checkState replaces
                // the Checked or Unchecked value that the IsChecked setter writes. If that stored
                // state is Checked or AlwaysChecked, the NodeCheckState setter also turns
                // IsChecked on.
                IsChecked = xmlParams.Querybool(xPath + "//@isChecked", false);
                FullPath = xmlParams.QueryString(xPath + "//@fullPath",string.Empty);
                NodeCheckState = Utility.GetEnumValueFrom<XmlTreeModelNodeCheckStateTypes>(
                    xmlParams.QueryString(xPath + "//@checkState", string.Empty), XmlTreeModelNodeCheckStateTypes.None);
                Status = Utility.GetEnumValueFrom<XmlTreeModelNodeStatusTypes>(
                    xmlParams.QueryString(xPath + "//@status", string.Empty), XmlTreeModelNodeStatusTypes.None);
                StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", string.Empty);

                string imgNames = xmlParams.QueryString(xPath + "//@imgNames", string.Empty);
                ImgNamesList = imgNames.Split(new[] { "," },
                    StringSplitOptions.RemoveEmptyEntries).ToList();

                Description = xmlParams.QueryString(xPath + "//@description", string.Empty); 
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", string.Empty);
                IsPrevious = xmlParams.Querybool(xPath + "//@isPrevious", false);
                DownloadFileName = xmlParams.QueryString(xPath + "//@downloadfilename", string.Empty);

                // uint.TryParse leaves 0 for a missing, negative, non-numeric or out-of-range
                // value, so "1048576" gives 1048576 while "-5" or "abc" gives 0.
                string downloadFileSizeValue = xmlParams.QueryString(xPath + "//@downloadfilesize", string.Empty);
                uint downloadFileSize = 0;
                uint.TryParse(downloadFileSizeValue, out downloadFileSize);
                DownloadSize = downloadFileSize;

                string installFileSizeValue = xmlParams.QueryString(xPath + "//@installfilesize", string.Empty);
                uint installFileSize = 0;
                uint.TryParse(installFileSizeValue, out installFileSize);
                InstallationSize = installFileSize;

                Type = xmlParams.QueryString(xPath + "//@type", string.Empty);

                // A new list is created on every read, so a missing LstOptionIds element leaves an
                // empty list rather than null or the previous contents.
                OptionGuidsList = new List<string>();
                if (xmlParams.QueryExists(xPath + "/LstOptionIds"))
                {
                    xmlParams.Query(xPath + "/LstOptionIds", OptionGuidsList);
                }
            }
        }

        /// <summary>
        /// Writes the attributes that DeserializeFromXml reads, under the same names, including
        /// checkState and isChecked as separate values.
        /// </summary>
        public void SerializeToXml(XMLParameters xmlParams, string xPath, WizardWorkflowTypes? wizardWorkflowTypes = null)
        {
            Log.Detailed.Require(null != xmlParams);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (null != xmlParams)
            {
                xmlParams.WriteAttribute(xPath + "//@id", ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                xmlParams.WriteAttribute(xPath + "//@englishName", EnglishName);
                xmlParams.WriteAttribute(xPath + "//@version", Version);
                xmlParams.WriteAttribute(xPath + "//@isExactMatch", IsExactMatch.ToString());
                xmlParams.WriteAttribute(xPath + "//@isOfflineOnly", IsOfflineOnly.ToString());
                xmlParams.WriteAttribute(xPath + "//@isSelected", IsSelected.ToString());
                xmlParams.WriteAttribute(xPath + "//@isChecked", IsChecked.ToString());


                xmlParams.WriteAttribute(xPath + "//@checkState", NodeCheckState.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@status", Status.GetEnumDescriptionFrom());
                xmlParams.WriteAttribute(xPath + "//@statusMessge", StatusMessage);
                xmlParams.WriteAttribute(xPath + "//@imgNames", string.Join(",", ImgNamesList));

                // A null Description is written as an empty string.
                xmlParams.WriteAttribute(xPath + "//@description", Description ?? string.Empty);
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", string.IsNullOrWhiteSpace(ReleaseNotes) ? string.Empty : ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@isPrevious", IsPrevious);
                xmlParams.WriteAttribute(xPath + "//@fullPath", FullPath);
                xmlParams.WriteAttribute(xPath + "//@downloadlink", DownloadLink);
                xmlParams.WriteAttribute(xPath + "//@downloadfilename", DownloadFileName);
                xmlParams.WriteAttribute(xPath + "//@downloadfilesize", DownloadSize);
                xmlParams.WriteAttribute(xPath + "//@installfilesize", InstallationSize);
                xmlParams.WriteAttribute(xPath + "//@type", Type);
                // LstOptionIds is written only when there are option ids, so a null list and an
                // empty list both read back as an empty list.
                if (OptionGuidsList != null && OptionGuidsList.Count > 0)
                {
                    xmlParams.Write(xPath + "/LstOptionIds", OptionGuidsList);
                }
            }
        }

        #endregion Xml Methods
        public string ReleaseNotes { get; set; }

        /// <summary>
        /// Reports installed when any image name is exactly "UpToDate" or "NewVersion", compared
        /// case-sensitively. For example, ["NewVersion", "x"] gives true, while ["uptodate"], an
        /// empty list or a null list gives false.
        /// </summary>
        public bool IsInstalled()
        {
            if (this.ImgNamesList != null)
            {
                return this.ImgNamesList.Any(s => (s == "UpToDate" || s == "NewVersion"));
            }
            return false;
        }
    }
}
