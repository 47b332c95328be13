namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
	#region using directives

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using DRAVEVIO.SolbeBex.Installer.Logging;
	using DRAVEVIO.SolbeBex.Installer.Utilities;
	using System.Diagnostics;
	using System.ComponentModel;
	using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

    #endregion

	/// <summary>
	/// UpdatePackageXmlTreeModelNode class to create a node
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
	public class UpdatePackageXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged
	{
        #region variables

        /// <summary>
        /// Plain field with no change notification; unlike the component node, setting IsPrevious
        /// on a package raises no PropertyChanged.
        /// </summary>
        private bool _isPrevious;

        /// <summary>
        /// Visibilitiy property
        /// </summary>
        private bool _visibility = true;

        #endregion

        #region constructors

        /// <summary>
        /// Updates package component Constructor
        /// </summary>
        public UpdatePackageXmlTreeModelNode()
        {
            // ID, Version, OptionGuidsList, AllOptionsList and the dependency collections are not
            // set here, so ID stays Guid.Empty and the list and collection properties stay null
            // until a caller assigns them.
            this._isPrevious = false;
            this.Name = string.Empty;
            this.Status = XmlTreeModelNodeStatusTypes.None;
            this.StatusMessage = string.Empty;
            this.ImgNamesList = new List<string>();
            this.Description = string.Empty;
            this.ReleaseNotes = string.Empty;
            this.DownloadLink = string.Empty;
            this.Type = string.Empty;
            this.Parent = null;
            // Children starts empty, and DeserializeFromXml replaces this list. Code that keeps a
            // reference to the old list will not see the loaded components.
            this.Children = new List<IXmlTreeModelNode>();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether previous or not.
        /// </summary>
        /// <remarks>
        /// True if previous, false if not.
        /// </remarks>
        public bool IsPrevious
        {
            get { return this._isPrevious; }
            set { this._isPrevious = value; }
        }

        /// <summary>
        /// Gets or sets the list of GUIDs of selected option list if any dependencies are there.
        /// </summary>
        public IList<string> OptionGuidsList { get; set; }

        #endregion

        #region interface IXmlTreeModelNode

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        /// <value>
        /// The tooltip.
        /// </value>
        public string Tooltip { get; set; }

        /// <summary>
        /// Gets or sets all options list.
        /// </summary>
        /// <value>
        /// All options list.
        /// </value>
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// Parent node
        /// </summary>
        public IXmlTreeModelNode Parent { get; set; }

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
        public string Name { get; set; }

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
        /// Component node checkstate property
        /// </summary>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState { get; set; }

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
        public IList<string> ImgNamesList { get; set; }

        /// <summary>
        /// Component description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Component download link
        /// </summary>
        public string DownloadLink { get; set; }

        /// <summary>
        /// Type of the component
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type { get; set; }

        /// <summary>
        /// returns the nullobject
        /// </summary>
        /// <returns></returns>
        public object GetActualObject()
        {
            // Package nodes wrap no underlying object, so callers must accept null here.
            return null;
        }

        /// <summary>
        /// Updates the child nodes checkstate. No child nodes for this node
        /// </summary>
        /// <param name="xmlModelNodeCheckState">NodeCheckState property of parent</param>
        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
            // No child nodes for this node
        }

        /// <summary>
        /// Updates the parent nodes checkstate.
        /// </summary>
        /// <param name="filterType">The XmlTree filter type.</param>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            // Nothing to do here
        }

        /// <summary>
        /// Updates the parent nodes status.
        /// </summary>
        /// <param name="filterType">The XmlTree filter type.</param>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            // Update the parent nodes status.

            IXmlTreeModelNode xmlParentNode = this.Parent;
            // These flags are recomputed for every ancestor on the way up. Each level is judged
            // only by its own direct children.
            bool isAllNotStarted;
            bool isSomeSuccess;
            bool isSomeFailed;
            bool isAllFailed;
            bool isAllSuccess;

            // Walks from the direct parent up to the root. Each ancestor is evaluated after its
            // child has been updated, so a change rolls up the whole chain in one call.
            while (xmlParentNode != null)
            {
                // Filter the components under the IXmlTreeModelNode parent node and check all of whose checkstate
                isAllNotStarted = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (xmlChildNode.Status == XmlTreeModelNodeStatusTypes.NotStarted));

                // Some child nodes are checked.
                isSomeSuccess = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status));

                // Some child node is Failed
                isSomeFailed = xmlParentNode.Children.Any(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));

                // All child nodes are Failed.
                isAllFailed = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status));

                // All child nodes are Success.
                isAllSuccess = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => (XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status));

                // The branches are checked in order and the first match wins. Reordering them
                // changes the result: with one child Success and one Failed, the parent becomes
                // IndeterminateRunning, not Failed. If no branch matches, for example when every
                // child is None, the parent's status is left unchanged.
                if (isAllNotStarted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else if (isSomeSuccess && !isAllSuccess)
                {
                    // At this level a single successful child, with at least one child not yet
                    // successful, marks the parent as still in progress.
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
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

                // The walk ends at the node whose Parent is null.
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
            // Require only logs the condition. The null check below is what actually stops a null
            // xmlParams from being dereferenced.
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (xmlParams != null)
            {
                // The "//@name" form selects descendant attributes under xPath. The value read
                // here is whatever QueryString resolves for that expression.
                this.Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                // An unknown or missing status string falls back to None instead of failing.
                this.Status = Utility.GetEnumValueFrom(xmlParams.QueryString(xPath + "//@status", string.Empty), XmlTreeModelNodeStatusTypes.None);
                // The attribute name "statusMessge" must match SerializeToXml exactly, or the
                // message is lost on reload.
                this.StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", string.Empty);
                var imgNames = xmlParams.QueryString(xPath + "//@imgNames", string.Empty);
                // RemoveEmptyEntries means an empty attribute gives an empty list, not a list
                // holding one empty name. For example, "a,,b" gives ["a","b"].
                this.ImgNamesList = new List<string>(imgNames.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                this.Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                this.DownloadLink = xmlParams.QueryString(xPath + "//@downloadlink", string.Empty);
                this.ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                this.Type = xmlParams.QueryString(xPath + "//@type", string.Empty);

                // Replaces any existing children, so calling this twice does not duplicate
                // components.
                this.Children = new List<IXmlTreeModelNode>();
                // If the count cannot be read, it falls back to -1 and the loop below does not
                // run.
                var compNodeCount = xmlParams.QueryChildCount(xPath + "/Component", -1);

                for (var i = 0; i < compNodeCount; i++)
                {
                    // XPath positions are 1-based, so the first child is "Component[1]".
                    var compNodeXPath = xPath + "/Component[" + (i + 1).ToString() + "]";

                    // create node for the component node.
                    IXmlTreeModelNode compNode = new CompXmlTreeModelNode();
                    // The parent is set before deserializing so that the child is already attached
                    // while its own properties load and raise change events.
                    compNode.Parent = this;

                    // deserialize node from xml.
                    compNode.DeserializeFromXml(xmlParams, compNodeXPath);
                    // Only CompXmlTreeModelNode children are created here, which matches what
                    // SerializeToXml writes.
                    this.Children.Add(compNode);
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
            // As in DeserializeFromXml, Require only logs the condition. The if below does the
            // guarding.
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (xmlParams != null)
            {
                xmlParams.WriteAttribute(xPath + "//@name", this.Name);
                xmlParams.WriteAttribute(xPath + "//@status", Utility.GetEnumDescriptionFrom(this.Status));
                xmlParams.WriteAttribute(xPath + "//@statusMessge", this.StatusMessage);
                // This is the reverse of the split in DeserializeFromXml. An image name that
                // contains a comma would come back as two names.
                xmlParams.WriteAttribute(xPath + "//@imgNames", string.Join(",", this.ImgNamesList));
                xmlParams.WriteAttribute(xPath + "//@description", this.Description);
                // Whitespace-only release notes are written as an empty string.
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", string.IsNullOrWhiteSpace(this.ReleaseNotes) ? string.Empty : this.ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@downloadlink", this.DownloadLink);
                xmlParams.WriteAttribute(xPath + "//@type", this.Type);

                // The index counts only the children that are written. Non-component children are
                // skipped, so the Component[n] positions stay contiguous from 1.
                var compIndex = 1;
                this.Children
                    .ToList()
                    .FindAll(childNode => typeof(CompXmlTreeModelNode) == childNode.GetType())
                    .ForEach(compNode =>
                        {
                            // compIndex is captured by the lambda and increases once per
                            // serialized child, giving "Component[1]", "Component[2]", and so on.
                            var compXPath = xPath + "/Component[" + compIndex.ToString() + "]";
                            compNode.SerializeToXml(xmlParams, compXPath);
                            compIndex++;
                        });
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the option dependency list.
        /// </summary>
        /// <value>
        /// The option dependency list.
        /// </value>
        public Collection<OptionDependency> OptionDependencyList { get; set; }

        /// <summary>
        /// Gets or sets the package details.
        /// </summary>
        /// <value>
        /// The package details.
        /// </value>
        public Collection<PackageDetail> PackageDetails { get; set; }

        #region event PropertyChanged

        /// <summary>
        /// Event to report any change in property
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        # region properties

        /// <summary>
        /// Gets or sets the option dependency GUID list.
        /// </summary>
        /// <value>
        /// The option dependency GUID list.
        /// </value>
        public IList<string> OptionDependencyGuidList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Get, Set Visibility property
        /// </summary>
        public bool Visibility
        {
            // Defaults to true through the field initializer and raises no PropertyChanged when
            // changed.
            get
            {
                return this._visibility;
            }

            set
            {
                this._visibility = value;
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
        /// Gets or sets the toggle button visibility.
        /// </summary>
        /// <value>
        /// The toggle button visibility.
        /// </value>
        public string ToggleButtonVisibility { get; set; }

        /// <summary>
        /// Sets the is checked.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="updateChildren">if set to <c>true</c> [update children].</param>
        /// <param name="updateParent">if set to <c>true</c> [update parent].</param>
        public void SetIsChecked(bool value, bool updateChildren, bool updateParent)
        {
        }

        /// <summary>
        /// Gets or sets the release notes.
        /// </summary>
        /// <value>
        /// The release notes.
        /// </value>
        public string ReleaseNotes { get; set; }
        #endregion

        #region IXmlTreeModelNode Members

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

        #endregion
    }
}
