namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Diagnostics;
    using System.ComponentModel;
    using DRAVEVIO.SolbeBex.Installer.Logging;
    using DRAVEVIO.SolbeBex.Installer.Utilities;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

    #endregion

    /// <summary>
    /// CompXmlTreenModelNode class to construct a node with the component details
    /// </summary>
    [DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
    public class CompXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged
    {
        /// <summary>
        /// Visibilitiy property
        /// </summary>
        private bool _visibility;

        #region constructors

        /// <summary>
        /// Empty Component Constructor
        /// </summary>
        public CompXmlTreeModelNode()
        {
            // Loads nothing. ID stays Guid.Empty until DeserializeFromXml or a caller sets it.
            this.ID = Guid.Empty;
            this.Name = string.Empty;
            this.Version = string.Empty;
            this.IsExactMatch = false;
            this.IsSelected = false;
            this.Status = XmlTreeModelNodeStatusTypes.None;
            this.StatusMessage = string.Empty;
            this.ImgNamesList = new List<string>();
            this.Description = string.Empty;
            this.ReleaseNotes = string.Empty;
            this.DownloadLink = string.Empty;
            this.DownloadFileName = string.Empty;
            this.Type = string.Empty;
            this.Parent = null;
            this.Children = new List<IXmlTreeModelNode>();
        }

        /// <summary>
        /// Initializes a new instance with specified status component details.
        /// </summary>
        /// <param name="componentData">componentData information</param>
        public CompXmlTreeModelNode(IComponentInstallData componentData)
        {
            // Guid.Parse throws FormatException if CompDescId is not a valid GUID, so construction
            // fails instead of producing a node with a default ID.
            this.ID = Guid.Parse(componentData.CompDescId);
            this.Name = componentData.CompName;
            // A null installed version becomes an empty string, so Version is never null here.
            this.Version = componentData.CompInstalledProductVersion == null ? string.Empty : componentData.CompInstalledProductVersion.ToString();
            this.IsExactMatch = false;
            this.IsSelected = false;
            // Going through the NodeCheckState setter also resets Visibility to false and raises
            // PropertyChanged.
            this.NodeCheckState = XmlTreeModelNodeCheckStateTypes.None;
            this.Status = XmlTreeModelNodeStatusTypes.None;
            this.StatusMessage = string.Empty;
            this.ImgNamesList = new List<string>();
            this.Description = string.Empty;
            this.DownloadLink = string.Empty;
            this.DownloadFileName = string.Empty;
            this.Type = string.Empty;
            this.Parent = null;
            this.Children = new List<IXmlTreeModelNode>();
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the package details.
        /// </summary>
        /// <value>
        /// The package details.
        /// </value>
        public Collection<PackageDetail> PackageDetails { get; set; }

        /// <summary>
        /// Gets or sets all options list.
        /// </summary>
        /// <value>
        /// All options list.
        /// </value>
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// Gets or sets the option dependency GUID list.
        /// </summary>
        /// <value>
        /// The option dependency GUID list.
        /// </value>
        public IList<string> OptionDependencyGuidList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is previous.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is previous; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrevious { get; set; }

        /// <summary>
        /// Parent node
        /// </summary>
        private IXmlTreeModelNode _parent;

        /// <summary>
        /// Parent node
        /// </summary>
        public IXmlTreeModelNode Parent
        {
            // Parent has no PropertyChanged handlers during construction, so the notification
            // raised in the constructor reaches no one.
            get
            {
                return this._parent;
            }

            set
            {
                this._parent = value;
                // Raised on every assignment, even when the value is unchanged.
                this.OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// List of children nodes
        /// </summary>
        public IList<IXmlTreeModelNode> Children { get; private set; }

        /// <summary>
        /// Component ID property
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Component name property
        /// </summary>
        private string _name;

        /// <summary>
        /// Component name property
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Component version property
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Component is exactmatch or not property
        /// </summary>
        public bool IsExactMatch { get; set; }

        /// <summary>
        /// Component IsSelected property
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the option pre selection type.
        /// </summary>
        /// <value>
        /// The option pre selection type.
        /// </value>
        public OptionPreselectionEnumType OptionPreSelectionType
        {
            get;
            set;
        }

        /// <summary>
        /// Component node CheckState property
        /// </summary>
        private XmlTreeModelNodeCheckStateTypes _nodeCheckState;

        /// <summary>
        /// Gets or sets the state of the node check.
        /// </summary>
        /// <value>
        /// The state of the node check.
        /// </value>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState
        {
            get
            {
                // Reading NodeCheckState has a side effect. It sets Visibility to false and raises
                // a Visibility PropertyChanged on every read.
                this.Visibility = false;
                return this._nodeCheckState;
            }

            set
            {
                // The field is stored before IsChecked is touched. SetIsChecked reads it to decide
                // whether AlwaysChecked forces the check on.
                this._nodeCheckState = value;
                this.Visibility = false;
                if (value == XmlTreeModelNodeCheckStateTypes.Checked || value == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                {
                    // The guard stops infinite recursion. SetIsChecked sets NodeCheckState back to
                    // Checked, re-entering this setter, but by then IsChecked is already true. As
                    // a result, assigning AlwaysChecked while unchecked leaves the stored state as
                    // Checked.
                    if (!this.IsChecked)
                    {
                        this.IsChecked = true;
                    }
                }

                this.OnPropertyChanged("NodeCheckState");
            }
        }

        /// <summary>
        /// Gets or sets the state of the tree node checked.
        /// </summary>
        /// <value>
        /// The state of the tree node checked.
        /// </value>
        public string TreeNodeCheckedState { get; set; }

        /// <summary>
        /// Component node status property
        /// </summary>
        public XmlTreeModelNodeStatusTypes Status { get; set; }

        /// <summary>
        /// Node status message
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Image name list to be shown for Icons
        /// </summary>
        private IList<string> _imgNamesList;

        /// <summary>
        /// Image name list to be shown for Icons
        /// </summary>
        public IList<string> ImgNamesList
        {
            get
            {
                return this._imgNamesList;
            }

            set
            {
                this._imgNamesList = value;
                this.OnPropertyChanged("ImgNamesList");
            }
        }

        /// <summary>
        /// Component description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Component download link
        /// </summary>
        public string DownloadLink { get; set; }

        /// <summary>
        /// Component download file name
        /// </summary>
        public string DownloadFileName { get; set; }

        /// <summary>
        /// Gets or sets the size of the download in KB.
        /// </summary>
        /// <value>
        /// The size of the download.
        /// </value>
        public long DownloadSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the installation in KB.
        /// </summary>
        /// <value>
        /// The size of the installation.
        /// </value>
        public long InstallationSize { get; set; }

        /// <summary>
        /// Type of the component
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type { get; set; }

        /// <summary>
        /// Component IsChecked property
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Component IsChecked property
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }

            set
            {
                // Routed through SetIsChecked so that NodeCheckState is always kept consistent
                // with the flag.
                this.SetIsChecked(value, false, false);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Sets the is checked.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="updateChildren">if set to <c>true</c> [update children].</param>
        /// <param name="updateParent">if set to <c>true</c> [update parent].</param>
        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
            // An AlwaysChecked node that is still unchecked is forced to checked, whatever value
            // is passed.
            if (!this._isChecked && this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
            {
                this._isChecked = true;
            }
            else
            {
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                }
            }

            // Raised even when the value did not change.
            this.OnPropertyChanged("IsChecked");
            // This rewrites NodeCheckState to plain Checked or Unchecked. Any AlwaysChecked,
            // AlwaysUnChecked or indeterminate state is replaced, and the setter re-enters with
            // IsChecked already in its final state.
            this.NodeCheckState = this.IsChecked ? XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.Unchecked;
        }

        /// <summary>
        /// returns the nullobject
        /// </summary>
        /// <returns></returns>
        public object GetActualObject()
        {
            return null;
        }

        /// <summary>
        /// Updates the child nodes checkstate.
        /// </summary>
        /// <param name="xmlModelNodeCheckState">NodeCheckState property of parent</param>
        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
            // Nodes pinned to AlwaysChecked or AlwaysUnChecked keep their state and stop the
            // propagation, so their subtrees are not touched.
            if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != this.NodeCheckState && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != this.NodeCheckState)
            {
                this.NodeCheckState = xmlModelNodeCheckState;

                // Unchecking reaches every child. Any other state reaches only component children,
                // so other child types keep their own check state unless they are being cleared.
                var xmlChildNodes = XmlTreeModelNodeCheckStateTypes.Unchecked == this.NodeCheckState ?
                    this.Children : this.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType());

                xmlChildNodes.ToList().ForEach(xmlChildNode =>
                {
                    // The parent's requested state is passed on, not this node's stored state,
                    // which the setter may already have normalized to Checked.
                    xmlChildNode.UpdateChildNodesCheckState(xmlModelNodeCheckState);
                });
            }
        }

        /// <summary>
        /// Updates the parent nodes checkstate.
        /// </summary>
        /// <param name="filterType">The XmlTree filter type.</param>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            IXmlTreeModelNode xmlParentNode = this.Parent;

            // find whether all nodes are CheckState
            while (xmlParentNode != null)
            {
                // Pinned ancestors are not recalculated, but the walk continues past them to
                // higher levels.
                if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != xmlParentNode.NodeCheckState && XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != xmlParentNode.NodeCheckState)
                {
                    // For any filter other than All or OptionsOnly, this list stays empty.
                    // TrueForAll on an empty list is true, so the parent becomes Checked. The same
                    // holds for a parent with no matching children.
                    IList<IXmlTreeModelNode> xmlChildNodes = new List<IXmlTreeModelNode>();
                    if (XmlTreeViewFilterTypes.All == filterType)
                    {
                        xmlChildNodes = xmlParentNode.Children;
                    }
                    else if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        //filter OptionNodes only
                        xmlChildNodes = xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(OptionXmlTreeModelNode) == xmlChildNode.GetType());
                    }

                    // Filter the components under the IXmlTreeModelNode parent node and check all of whose checkstate
                    var isAllChecked = xmlChildNodes.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeCheckStateTypes.AlwaysChecked == xmlChildNode.NodeCheckState || XmlTreeModelNodeCheckStateTypes.Checked == xmlChildNode.NodeCheckState));

                    // Filter the components under the IXmlTreeModelNode parent node and check all of whose checkstate
                    var isAllUnChecked = xmlChildNodes.ToList().TrueForAll(xmlChildNode => (xmlChildNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked));

                    // parent node id child nodes are checked then its parent node set the checkState to CheckState else Indt.
                    xmlParentNode.NodeCheckState = isAllChecked ? XmlTreeModelNodeCheckStateTypes.Checked : isAllUnChecked ? XmlTreeModelNodeCheckStateTypes.Unchecked : XmlTreeModelNodeCheckStateTypes.Indeterminate;

                    // for options, update the child nodes checkstate
                    if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType()).ForEach(compXmlChildNode =>
                        {
                            if (compXmlChildNode != null)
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
        /// Updates the parent nodes status.
        /// </summary>
        /// <param name="filterType">The XmlTree filter type.</param>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            // Updaetes the parent node status.
            IXmlTreeModelNode xmlParentNode = this.Parent;
            bool isAllNotStarted;
            bool isSomeRunning;
            bool isSomeAborted;
            bool isSomeFailed;
            bool isAllFailed;
            bool isAllSuccess;

            // find whether all nodes are CheckState
            while (xmlParentNode != null)
            {
                // Filter the components under the IXmlTreeModelNode parent node and check all of whose checkstate
                isAllNotStarted = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted));

                // Some child node  is Running
                isSomeRunning = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Running == xmlChildNode.Status));

                // Some child node is Aborted
                isSomeAborted = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Aborted == xmlChildNode.Status));

                // Some child nodes is Failed
                isSomeFailed = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));

                // All child nodes are Failed.
                isAllFailed = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));

                // All child nodes are Success.
                isAllSuccess = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status));

                // The first matching branch wins. Running outranks Aborted, which outranks Failed,
                // so one running child hides any failures. If nothing matches, for example a mix
                // of Success and NotStarted children, the parent keeps its previous status.
                if (isAllNotStarted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else if (isSomeRunning)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
                }
                else if (isSomeAborted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Aborted;
                }
                else if (isSomeFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (isAllFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed;
                }
                else if (isAllSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Success;
                }

                // Repeats for each ancestor up to the root, each judged from its own direct
                // children only.
                xmlParentNode = xmlParentNode.Parent;
            }
        }

        /// <summary>
        /// Updates the image list.
        /// </summary>
        /// <param name="imgNames">The img names.</param>
        /// <remarks>
        /// IMPLEMENTATION NOTES:<br></br>
        /// None.
        /// </remarks>
        public void UpdateImageList(IList<string> imgNames)
        {
            // nothing to do here
        }

        /// <summary>
        /// DeserializeT this node from XML
        /// </summary>
        /// <param name="xmlParams">The XML parameters.</param>
        /// <param name="xPath">The x path.</param>
        /// <param name="allOptionsList">All options list</param>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (xmlParams != null)
            {
                // new Guid throws FormatException on a malformed id attribute. A missing attribute
                // falls back to Guid.Empty.
                this.ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                this.Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                this.Version = xmlParams.QueryString(xPath + "//@version", string.Empty);
                this.IsExactMatch = xmlParams.Querybool(xPath + "//@isExactMatch", false);
                this.IsSelected = xmlParams.Querybool(xPath + "//@isSelected", false);
                // The order matters. Setting IsChecked also rewrites NodeCheckState, so the stored
                // checkState attribute is applied afterwards and has the final word.
                this.IsChecked = xmlParams.Querybool(xPath + "//@isChecked", false);
                // An unknown checkState string gives None. Assigning Checked or AlwaysChecked here
                // also sets IsChecked back to true.
                this.NodeCheckState = Utility.GetEnumValueFrom(xmlParams.QueryString(xPath + "//@checkState", string.Empty), XmlTreeModelNodeCheckStateTypes.None);
                this.Status = Utility.GetEnumValueFrom(xmlParams.QueryString(xPath + "//@status", string.Empty), XmlTreeModelNodeStatusTypes.None);
                // The attribute name "statusMessge" must match the name used in SerializeToXml.
                this.StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", string.Empty);
                var imgNames = xmlParams.QueryString(xPath + "//@imgNames", string.Empty);
                // Empty entries are dropped. For example, "UpToDate,,NewVersion" gives two names.
                this.ImgNamesList = new List<string>(imgNames.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                this.Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                this.ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                this.DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", string.Empty);
                this.IsPrevious = xmlParams.Querybool(xPath + "//@isPrevious", false);
                this.DownloadFileName = xmlParams.QueryString(xPath + "//@downloadfilename", string.Empty);

                string downloadFileSizeValue = xmlParams.QueryString(xPath + "//@downloadfilesize", string.Empty);
                
                uint downloadFileSize = 0;
                // If parsing fails, the result stays 0. Because the value is parsed as uint, a
                // negative value such as "-5" becomes 0, and a value above 4294967295 also becomes
                // 0.
                uint.TryParse(downloadFileSizeValue, out downloadFileSize);
                this.DownloadSize = downloadFileSize;

                string installFileSizeValue = xmlParams.QueryString(xPath + "//@installfilesize", string.Empty);
                uint installFileSize = 0;
                uint.TryParse(installFileSizeValue, out installFileSize);
                this.InstallationSize = installFileSize;
                this.Type = xmlParams.QueryString(xPath + "//@type", string.Empty);
                // Always replaced with a new, empty list before loading. A component with no
                // LstOptionIds element ends up with an empty list, not null.
                this.OptionGuidsList = new List<string>();
                // The element is written only when the list is non-empty, so its absence is the
                // normal case.
                if (xmlParams.QueryExists(xPath + "/LstOptionIds"))
                {
                    xmlParams.Query(xPath + "/LstOptionIds", this.OptionGuidsList);
                }
            }
        }

        /// <summary>
        /// SerializeT node contents to XML
        /// </summary>
        /// <param name="xmlParams">The XML parameters.</param>
        /// <param name="xPath">The x path.</param>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (xmlParams != null)
            {
                xmlParams.WriteAttribute(xPath + "//@id", this.ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", this.Name);
                xmlParams.WriteAttribute(xPath + "//@version", this.Version);
                xmlParams.WriteAttribute(xPath + "//@isExactMatch", this.IsExactMatch.ToString());
                xmlParams.WriteAttribute(xPath + "//@isSelected", this.IsSelected.ToString());
                xmlParams.WriteAttribute(xPath + "//@isChecked", this.IsChecked.ToString());
                xmlParams.WriteAttribute(xPath + "//@checkState", Utility.GetEnumDescriptionFrom(this.NodeCheckState));
                xmlParams.WriteAttribute(xPath + "//@status", Utility.GetEnumDescriptionFrom(this.Status));
                xmlParams.WriteAttribute(xPath + "//@statusMessge", this.StatusMessage);
                xmlParams.WriteAttribute(xPath + "//@imgNames", string.Join(",", this.ImgNamesList));
                xmlParams.WriteAttribute(xPath + "//@description", this.Description);
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", string.IsNullOrWhiteSpace(this.ReleaseNotes) ? string.Empty : this.ReleaseNotes);
                // The download link and file name are always written as empty strings, whatever
                // the properties hold.
                xmlParams.WriteAttribute(xPath + "//@isPrevious", this.IsPrevious);
                xmlParams.WriteAttribute(xPath + "//@downloadlink", string.Empty);
                xmlParams.WriteAttribute(xPath + "//@downloadfilename", string.Empty);
                xmlParams.WriteAttribute(xPath + "//@downloadfilesize", this.DownloadSize);
                xmlParams.WriteAttribute(xPath + "//@installfilesize", this.InstallationSize);
                xmlParams.WriteAttribute(xPath + "//@type", this.Type);

                // A null or empty list writes no LstOptionIds element, which reloads as an empty
                // list.
                if (this.OptionGuidsList != null && this.OptionGuidsList.Count != 0)
                {
                    xmlParams.Write(xPath + "/LstOptionIds", this.OptionGuidsList);
                }
            }
        }

        #endregion

        #region event PropertyChanged

        /// <summary>
        /// Handles the PropertyChange event
        /// </summary>
        /// <param name="prop">The prop.</param>
        private void OnPropertyChanged(string prop)
        {
            // Checking for null first avoids invoking an event with no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// Event to report any change in property
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        /// <summary>
        /// Get, Set Visibility property
        /// </summary>
        public bool Visibility
        {
            get
            {
                return this._visibility;
            }

            set
            {
                this._visibility = value;
                // Raised on every assignment. Because the NodeCheckState getter writes this
                // property, simply reading the check state triggers this notification.
                this.OnPropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// Gets or sets the toggle button visibility.
        /// </summary>
        /// <value>
        /// The toggle button visibility.
        /// </value>
        public string ToggleButtonVisibility { get; set; }

        /// <summary>
        /// Gets or sets the option dependency list.
        /// </summary>
        /// <value>
        /// The option dependency list.
        /// </value>
        public Collection<OptionDependency> OptionDependencyList { get; set; }

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        /// <value>
        /// The tooltip.
        /// </value>
        public string Tooltip { get; set; }

        /// <summary>
        /// Gets or sets the OptionGuids list.
        /// </summary>
        /// <value>
        /// The OptionGuids list.
        /// </value>
        public IList<string> OptionGuidsList { get; set; }

        /// <summary>
        /// Gets or sets the release notes.
        /// </summary>
        /// <value>
        /// The release notes.
        /// </value>
        public string ReleaseNotes { get; set; }
        #endregion
        #region Public Methods
        /// <summary>
        /// Check whether component installed or not
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsComponentInstalled()
        {
            // Installed is inferred only from these three image names, so renaming an image
            // changes the result. A null ImgNamesList would throw here.
            if (this.ImgNamesList.Contains("UpToDate") || this.ImgNamesList.Contains("UpdateRequired") || this.ImgNamesList.Contains("NewVersion"))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
