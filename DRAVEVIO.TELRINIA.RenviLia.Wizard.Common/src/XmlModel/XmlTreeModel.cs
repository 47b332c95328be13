/*
 * Holds the installer's option tree in memory and converts it to and from two XML shapes: a
 * Product/OptionSet document of options for Install and Maintenance, and a ProductUpdate document
 * of packages for Update. One of LoadFromXml, LoadFromXmlData, LoadFromList or SetOptionSetModel
 * has to run first, because every query and save method reads the XmlModelNodes and OptionSetModel
 * they fill. GetAllOptions walks option nodes depth-first, and GetAllOptionsComponents collects
 * their direct component children, which AddOrRemoveVersionToName then renames. Check-state and
 * status changes are written into a node, spread through the node's own update methods, and then
 * announced through two events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.Helper;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.Installer.ProductResources;

using Application = System.Windows.Forms.Application;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Carries the node whose check state was changed through UpdateXmlTreeNodeCheckState to
    /// handlers of OnXmlTreeModelNodeStateChanged.
    /// </summary>
    public class XmlTreeModelNodeStateChangedEventArgs : EventArgs
    {

        public IXmlTreeModelNode XmlModelNodeInfo { get; private set; }
        public XmlTreeModelNodeStateChangedEventArgs(IXmlTreeModelNode xmlModelNodeInfo)
        {
            this.XmlModelNodeInfo = xmlModelNodeInfo;
        }
    }
    /// <summary>
    /// The tree of option, component and package nodes, together with the option set header and the
    /// XML file paths last read or written.
    /// </summary>
    public class XmlTreeModel
    {
        /// <summary>
        /// Replaced each time LoadFromXmlData, LoadFromList in Install mode, or SetOptionSetModel
        /// runs. In Install and Maintenance mode it is serialized as the /Product/OptionSet
        /// element.
        /// </summary>
        public OptionSetXmlModel OptionSetModel { get; private set; }
        /// <summary>
        /// Raw ProductUpdate XML. It is set by LoadFromXmlData, SaveAsXmlRawData and GetXml, but
        /// only in Update mode.
        /// </summary>
        public string UpdatePackageXmlInfo { get; private set; }
        /// <summary>
        /// Top-level nodes: options for Install and Maintenance, or update packages for Update. It
        /// stays null until a load method or SetOptionSetModel assigns it.
        /// </summary>
        public IList<IXmlTreeModelNode> XmlModelNodes { get; private set; }
        /// <summary>
        /// Set only by LoadFromXml. LoadFromXmlData leaves it unchanged.
        /// </summary>
        public string InputXmlFileFullPath { get; private set; }
        /// <summary>
        /// Set only by SaveAsXml, before the file is written.
        /// </summary>
        public string OutputXmlFileFullPath { get; private set; }
        private const string _optionDesc = "OptionDescriptions";
        private const string _options = "Options";
        /// <summary>
        /// Serializes UpdateXmlTreeNodeStatus calls. Check-state updates do not take this lock.
        /// </summary>
        private readonly Object _statusLock = new Object();

        public event EventHandler<XmlTreeModelNodeStateChangedEventArgs> OnXmlTreeModelNodeStateChanged;
        public event EventHandler<XmlTreeModelNodeStatusChangedEventArgs> OnXmlTreeModelNodeStatusChanged;

        /// <summary>
        /// Applies a check state down to the node's children, then lets its parents update for the
        /// given filter, and finally raises OnXmlTreeModelNodeStateChanged once with the node that
        /// was changed.
        /// </summary>
        public void UpdateXmlTreeNodeCheckState(IXmlTreeModelNode xmlModelNode, XmlTreeModelNodeCheckStateTypes xmlTreeNodeCheckState, XmlTreeViewFilterTypes filterType)
        {
            Log.Detailed.Require(xmlModelNode != null);

            // A null node skips the whole body, so no event is raised.
            if (xmlModelNode != null)
            {
                // Children are updated before parents, so the parent update runs after the subtree
                // already holds the new state.
                xmlModelNode.UpdateChildNodesCheckState(xmlTreeNodeCheckState);
                xmlModelNode.UpdateParentNodesCheckState(filterType);

                if (this.OnXmlTreeModelNodeStateChanged != null)
                {
                    this.OnXmlTreeModelNodeStateChanged(this, new XmlTreeModelNodeStateChangedEventArgs(xmlModelNode));
                }
            }
        }
        /// <summary>
        /// Sets one node's status, has its parents update for the filter, and raises
        /// OnXmlTreeModelNodeStatusChanged, all under _statusLock. Handlers therefore run while the
        /// lock is held: a handler on the same thread can call back in, but other threads calling
        /// this method wait until it returns.
        /// </summary>
        public void UpdateXmlTreeNodeStatus(IXmlTreeModelNode xmlModelNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus, XmlTreeViewFilterTypes filterType)
        {
            lock (_statusLock)
            {
                Log.Detailed.Require(xmlModelNode != null);

                if (xmlModelNode != null)
                {
                    // The node's own status is assigned first, so UpdateParentNodesStatus runs
                    // after the change is in place.
                    xmlModelNode.Status = xmlTreeNodeStatus;
                    xmlModelNode.UpdateParentNodesStatus(filterType);

                    if (this.OnXmlTreeModelNodeStatusChanged != null)
                    {
                        this.OnXmlTreeModelNodeStatusChanged(this, new XmlTreeModelNodeStatusChangedEventArgs(xmlModelNode));
                    }
                }
            }
        }
        /// <summary>
        /// Returns every option node in the tree, top-level ones and nested sub options, each
        /// parent before its sub options. Entries with the same FullPath appear once. A top-level
        /// node is only taken if its runtime type is exactly OptionXmlTreeModelNode, so derived
        /// types and update packages are skipped.
        /// </summary>
        public IList<IXmlTreeModelNode> GetAllOptions()
        {
            List<IXmlTreeModelNode> tmpOptionList = new List<IXmlTreeModelNode>();

            foreach (IXmlTreeModelNode node in this.XmlModelNodes)
            {
                if (node.GetType() == typeof(OptionXmlTreeModelNode))
                {
                    AddOption(node, tmpOptionList);
                }
            }

            return tmpOptionList;
        }

        /// <summary>
        /// Depth-first, pre-order collector used by GetAllOptions. It adds the node unless an entry
        /// with the same FullPath is already in the list, then recurses into child options only.
        /// </summary>
        private void AddOption(IXmlTreeModelNode optionNode, List<IXmlTreeModelNode> nodeList)
        {
            if (optionNode == null)
            {
                return;
            }

            if (!nodeList.Any(x => x.FullPath == optionNode.FullPath))  //In case of multiple sub option acces to same base option (e.g. IndPanel needs ExcelBuilder Base, ProEng also needs ExcelBuilder Base, now IndPanel and ProEng are sub option of configuration which have the same base as ExcelBuilder)
            {
                nodeList.Add(optionNode);
            }

            // The recursion still goes on when the node itself was a duplicate, but any repeated
            // descendants are again removed by the FullPath check.
            if (optionNode.Children != null)
            {
                // Only children whose exact type is OptionXmlTreeModelNode are followed. Component
                // children are left for GetComponents.
                if (optionNode.Children.ToList().Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                {
                    optionNode.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode)).ForEach(subOption => AddOption(subOption, nodeList));
                }
            }
        }

        /// <summary>
        /// Gets all options of the whole set or the components in reverse order if set as true
        /// </summary>
        /// <param name="isReverseOrder"></param>
        /// <returns>IList<IXmlTreeModelNode></returns>
        public IList<IXmlTreeModelNode> GetAllOptionsComponents(bool isReverseOrder = false)
        {
            // Concatenates the direct components of each option in the order GetAllOptions
            // returns. With isReverseOrder only the components inside each option are reversed,
            // not the order of the options. For example, options A(c1, c2) and B(c3) give c1, c2,
            // c3, or c2, c1, c3 when reversed.
            List<IXmlTreeModelNode> compList = new List<IXmlTreeModelNode>();

            foreach (IXmlTreeModelNode option in this.GetAllOptions())
            {
                IList<IXmlTreeModelNode> tmpComponentList = this.GetComponents(option);

                if (tmpComponentList != null && tmpComponentList.Any())
                {
                    if (isReverseOrder)
                    {
                        // The static type is IList, so this is LINQ's Enumerable.Reverse: it
                        // yields a reversed sequence and leaves tmpComponentList unchanged.
                        compList.AddRange(tmpComponentList.Reverse());
                    }
                    else
                    {
                        compList.AddRange(tmpComponentList);
                    }
                }
            }

            return compList;
        }

        /// <summary>
        /// Gets components of the given option
        /// </summary>
        /// <param name="optionNode"></param>
        /// <returns>IList<IXmlTreeModelNode></returns>
        private IList<IXmlTreeModelNode> GetComponents(IXmlTreeModelNode optionNode)
        {
            // Returns a new list of the node's direct children whose exact type is
            // CompXmlTreeModelNode, or an empty list when the node is null or has none. Deeper
            // descendants are not included.
            if (optionNode == null || !optionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
            {
                return new List<IXmlTreeModelNode>();
            }

            return optionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
        }
       
        /// <summary>
        /// Records the input path, reads the file into XMLParameters, and passes its XML text on to
        /// LoadFromXmlData without an options list.
        /// </summary>
        public void LoadFromXml(string xmlFileFullPath, InstallationMode installMode)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFileFullPath) && Utility.IsFileExists(xmlFileFullPath));

            this.InputXmlFileFullPath = xmlFileFullPath;
            XMLParameters xmlParameters = new XMLParameters();
            xmlParameters.LoadXml(xmlFileFullPath);

            this.LoadFromXmlData(xmlParameters.XmlData, installMode);
        }
        /// <summary>
        /// Parses raw XML and rebuilds the model for the given mode. OptionSetModel is always
        /// replaced with a new instance, even in Update mode. For modes other than Install,
        /// Maintenance and Update, XmlModelNodes keeps its previous value. allOptionsList is handed
        /// to every top-level option in Install and Maintenance mode.
        /// </summary>
        public void LoadFromXmlData(string inputXmlRawData, InstallationMode installMode, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(inputXmlRawData));
            XMLParameters xmlParameters = new XMLParameters();
            xmlParameters.LoadXmlString(inputXmlRawData);

            this.OptionSetModel = new OptionSetXmlModel();

            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    {
                        this.XmlModelNodes = new List<IXmlTreeModelNode>() ;

                        // Without a /Product/OptionSet element the node list stays empty,
                        // OptionSetModel stays a blank instance, and its back-reference is not
                        // set.
                        if (xmlParameters.QueryExists("/Product") && xmlParameters.QueryExists("/Product/OptionSet"))
                        {
                            this.OptionSetModel.DeserializeFromXml(xmlParameters, "/Product/OptionSet");

                            int CountOfAllOption = xmlParameters.QueryChildCount("/Product/OptionSet/Option", -1);
                            for (int currOptIdx = 0; currOptIdx < CountOfAllOption; currOptIdx++)
                            {
                                // XPath positions start at 1, so loop index 0 reads "Option[1]"
                                // and index 2 reads "Option[3]".
                                string currOptionPath = "/Product/OptionSet/Option[" + Convert.ToString(currOptIdx + 1) + "]";
                                IXmlTreeModelNode tmpOption = new OptionXmlTreeModelNode();
                                // Top-level options have no parent, so SetFullPath gives them a
                                // FullPath equal to their Name only.
                                tmpOption.Parent = null;
                                tmpOption.AllOptionsList = allOptionsList;  //update the Full list incase in case of Maintenance
                                tmpOption.DeserializeFromXml(xmlParameters, currOptionPath);

                                this.XmlModelNodes.Add(tmpOption);
                            }

                            // The back-reference is set only after all options are loaded, so the
                            // option set model sees a complete tree.
                            this.OptionSetModel.OptionSetXmlTreeModel = this;
                        }
                        break;
                    }
                // Each /ProductUpdate/Package element becomes a root
                // UpdatePackageXmlTreeModelNode. No option set header is read in this mode.
                case InstallationMode.Update:
                    this.XmlModelNodes = new List<IXmlTreeModelNode>();

                    if (xmlParameters.QueryExists("/ProductUpdate") && xmlParameters.QueryExists("/ProductUpdate/Package"))
                    {
                        int CountOfAllOption = xmlParameters.QueryChildCount("/ProductUpdate/Package", -1);
                        for (int currOptIdx = 0; currOptIdx < CountOfAllOption; currOptIdx++)
                        {
                            string currOptionPath = "/ProductUpdate/Package[" + Convert.ToString(currOptIdx + 1) + "]";
                            IXmlTreeModelNode tmpOption = new UpdatePackageXmlTreeModelNode{ Parent = null };
                            tmpOption.DeserializeFromXml(xmlParameters, currOptionPath);

                            this.XmlModelNodes.Add(tmpOption);
                        }
                    }

                    // The raw text is kept even when no ProductUpdate or Package element exists.
                    this.UpdatePackageXmlInfo = xmlParameters.XmlData;
                    break;
            }
        }

        /// <summary>
        /// Only Install mode does anything. It builds one root option named after the tool, with
        /// one component child for each entry of componentList, in list order. Other modes leave
        /// the model unchanged.
        /// </summary>
        public void LoadFromList(IList<IComponentInstallData> componentList, InstallationMode installMode)
        {
            switch (installMode)
            {
                case InstallationMode.Install:
                    #region Build XmlTreeModel from component list
                    this.OptionSetModel = new OptionSetXmlModel();
                    this.XmlModelNodes = new List<IXmlTreeModelNode>();

                    IXmlTreeModelNode option = new OptionXmlTreeModelNode();
                    option.Name = InstallerProductResources.ToolName;
                    // The root's FullPath has to be set before its children's, because SetFullPath
                    // builds each child's path from Parent.FullPath.
                    XmlModelHelper.SetFullPath(option);
                    this.XmlModelNodes.Add(option);

                    foreach (IComponentInstallData subComp in componentList)
                    {
                        IXmlTreeModelNode comp = new CompXmlTreeModelNode(subComp);
                        // Parent is assigned before SetFullPath, so each child gets a FullPath
                        // such as "<ToolName>\<name>[<version>]" instead of its bare name.
                        comp.Parent = this.XmlModelNodes[0];
                        XmlModelHelper.SetFullPath(comp);
                        this.XmlModelNodes[0].Children.Add(comp);
                    }
                    #endregion
                    break;
            }

        }

        /// <summary>
        /// Builds a Product or ProductUpdate document from the current model. In Update mode the
        /// result is stored in UpdatePackageXmlInfo, which SaveAsXml then reads.
        /// </summary>
        public void SaveAsXmlRawData(InstallationMode installMode, bool isPausedInstallationResume = false)
        {
            XMLParameters xmlParameters = new XMLParameters();
            int optionCount;
            switch (installMode) 
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    xmlParameters.LoadXmlString("<Product></Product>");
                    // The name and version here come from Utility, whereas GetXml takes them from
                    // InstallerProductResources.ProductName and Application.ProductVersion.
                    xmlParameters.WriteAttribute("/Product//@name", Utility.GetAppProductName());
                    xmlParameters.WriteAttribute("/Product//@version", Utility.GetAppProductVersion());
                    // The resume attributes are written only when an extracted-packages path is
                    // set and not just whitespace.
                    if (!string.IsNullOrWhiteSpace(Utility.ExtractedPackagesPath))
                    {
                        xmlParameters.WriteAttribute("/Product//@isPausedInstallationResume", isPausedInstallationResume);
                        xmlParameters.WriteAttribute("/Product//@packagesExtractedPath", Utility.ExtractedPackagesPath);
                        xmlParameters.WriteAttribute("/Product//@language", Utility.MainThreadUICulture);
                        // DateTime.Now is formatted with the current culture, so the text of this
                        // attribute depends on regional settings.
                        xmlParameters.WriteAttribute("/Product//@backupTakenOn", $"{DateTime.Now}");
                    }

                    //Write OptionSet node to XML
                    this.OptionSetModel.SerializeToXml(xmlParameters, "/Product/OptionSet");

                    optionCount = 1;
                    foreach (IXmlTreeModelNode optionNode in this.XmlModelNodes)
                    {
                        optionCount++;
                    }
                    break;

                // Packages are written in XmlModelNodes order at 1-based positions, for example
                // the first node goes to "Package[1]".
                case InstallationMode.Update:
                    xmlParameters.LoadXmlString("<ProductUpdate></ProductUpdate>");
                    xmlParameters.WriteAttribute("/ProductUpdate//@name", Utility.GetAppProductName());
                    xmlParameters.WriteAttribute("/ProductUpdate//@version", Utility.GetAppProductVersion());

                    //Write all Option nodes to XML
                    optionCount = 1;
                    foreach (IXmlTreeModelNode optionNode in this.XmlModelNodes)
                    {
                        string tmpOptionPath = "/ProductUpdate/Package[" + Convert.ToString(optionCount) + "]";
                        optionNode.SerializeToXml(xmlParameters, tmpOptionPath);
                        optionCount++;
                    }

                    this.UpdatePackageXmlInfo = xmlParameters.XmlData;
                    break;

                default:
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    break;
            }
        }

        /// <summary>
        /// Writes the model to a file. The output path is recorded first, then SaveAsXmlRawData
        /// runs, so in Update mode UpdatePackageXmlInfo is current before it is loaded below.
        /// </summary>
        public void SaveAsXml(string xmlFileFullPath, InstallationMode installMode, bool isPausedInstallationResume = false)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFileFullPath));

            this.OutputXmlFileFullPath = xmlFileFullPath;

            this.SaveAsXmlRawData(installMode, isPausedInstallationResume);
            XMLParameters xmlParameters = new XMLParameters();
            switch (installMode)
            {
                case InstallationMode.Install:
                    // XmlData calls GetXml in Install mode. Maintenance uses it too, which gives
                    // the same output because GetXml handles Install and Maintenance in one
                    // branch.
                    xmlParameters.LoadXmlString(this.XmlData);
                    break;

                case InstallationMode.Maintenance:
                    xmlParameters.LoadXmlString(this.XmlData);
                    break;

                case InstallationMode.Update:
                    // Uses the text that SaveAsXmlRawData just stored for Update mode.
                    xmlParameters.LoadXmlString(this.UpdatePackageXmlInfo);
                    break;

                default:
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    break;
            }

            xmlParameters.SaveXml(xmlFileFullPath);
        }
        /// <summary>
        /// Adds or removes a version suffix on the name of every component returned by
        /// GetAllOptionsComponents. Option nodes are not changed. The same instance is changed in
        /// place and returned.
        /// </summary>
        public static XmlTreeModel AddOrRemoveVersionToName(XmlTreeModel treeViewModel, bool removeVersionFrmName)
        {
            foreach (var comp in treeViewModel.GetAllOptionsComponents())
            { 
                AddOrRemoveVersionStrToName(comp, removeVersionFrmName); 
            }           

            return treeViewModel;
        }
        private static void AddOrRemoveVersionStrToName(IXmlTreeModelNode component, bool toBeRemoved)
        {
            // The suffix is two spaces followed by the version in brackets. For example, Name
            // "Runtime" with Version 1.2 becomes "Runtime  [1.2]". Adding twice appends the suffix
            // twice.
            string versionStr = new string(' ', count: 2) + $"[{component.Version.ToString()}]";
            if (!toBeRemoved)
            {
                component.Name += versionStr;
            }
            else
            {
                // Replace removes every copy of the suffix, and Trim then also strips any other
                // leading or trailing whitespace from the name.
                component.Name = component.Name.Replace(versionStr, string.Empty).Trim();
            }
        }
        /// <summary>
        /// Builds the document again on each read by calling GetXml in Install mode. In that mode
        /// nothing in the model changes.
        /// </summary>
        public string XmlData
        {
            get { return GetXml(); }
        }

        /// <summary>
        /// Serializes the current model to XML text. Install and Maintenance produce a Product
        /// document with the option set and every top-level option. Update produces a ProductUpdate
        /// document and also stores it in UpdatePackageXmlInfo.
        /// </summary>
        public string GetXml(InstallationMode installMode = InstallationMode.Install)
        {
            XMLParameters xmlParameters = new XMLParameters();
            int optionCount = 1;
            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    xmlParameters.LoadXmlString("<Product></Product>");
                    xmlParameters.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
                    xmlParameters.WriteAttribute("/Product//@version", Application.ProductVersion);
                    if (!string.IsNullOrWhiteSpace(Utility.ExtractedPackagesPath))
                    {
                        // isPausedInstallationResume is always written as true whenever an
                        // extracted-packages path is set.
                        xmlParameters.WriteAttribute("/Product//@isPausedInstallationResume", true);
                        xmlParameters.WriteAttribute("/Product//@packagesExtractedPath", Utility.ExtractedPackagesPath);
                        xmlParameters.WriteAttribute("/Product//@language", Utility.MainThreadUICulture);
                        xmlParameters.WriteAttribute("/Product//@backupTakenOn", $"{DateTime.Now}");
                    }

                    //Write OptionSet node to XML
                    var model = new OptionSetXmlModel()
                    {
                        ID = this.OptionSetModel.ID,
                        Name = this.OptionSetModel.Name,
                        EnglishName = this.OptionSetModel.EnglishName ?? this.OptionSetModel.Name,
                        Version = this.OptionSetModel.Version,
                        Description = this.OptionSetModel.Description,
                    };
                    // A copy of the option set header is serialized, not OptionSetModel itself, so
                    // that EnglishName falls back to Name when it is null without changing the
                    // live model. Only ID, Name, EnglishName, Version and Description are copied.
                    model.SerializeToXml(xmlParameters, "/Product/OptionSet");

                    //Write all Option nodes to XML
                    optionCount = 1;
                    foreach (IXmlTreeModelNode optionNode in this.XmlModelNodes)
                    {
                        string tmpOptionPath = "/Product/OptionSet/Option[" + Convert.ToString(optionCount) + "]";
                        // Each option is written at a 1-based position, and
                        // OptionSetXmlModel.WorkflowTypes is passed along to its serialization.
                        optionNode.SerializeToXml(xmlParameters, tmpOptionPath, OptionSetXmlModel.WorkflowTypes);
                        optionCount++;
                    }
                    break;

                case InstallationMode.Update:
                    xmlParameters.LoadXmlString("<ProductUpdate></ProductUpdate>");
                    xmlParameters.WriteAttribute("/ProductUpdate//@name", Utility.GetAppProductName());
                    xmlParameters.WriteAttribute("/ProductUpdate//@version", Utility.GetAppProductVersion());

                    //Write all Option nodes to XML
                    optionCount = 1;
                    foreach (IXmlTreeModelNode optionNode in this.XmlModelNodes)
                    {
                        string tmpOptionPath = "/ProductUpdate/Package[" + Convert.ToString(optionCount) + "]";
                        optionNode.SerializeToXml(xmlParameters, tmpOptionPath);
                        optionCount++;
                    }

                    // This side effect keeps UpdatePackageXmlInfo in step with the returned text
                    // whenever GetXml is called in Update mode.
                    this.UpdatePackageXmlInfo = xmlParameters.XmlData;
                    break;
            }

            return xmlParameters.XmlData;
        }

        /// <summary>
        /// Replaces the option set header and the top-level nodes together, then points the header
        /// back at this tree, as LoadFromXmlData does after a load. optionSetModel must not be
        /// null, because its back-reference is set right away.
        /// </summary>
        public void SetOptionSetModel(OptionSetXmlModel optionSetModel, IList<IXmlTreeModelNode> xmlModelNodes)
        {
            this.OptionSetModel = optionSetModel;
            this.XmlModelNodes = xmlModelNodes;
            this.OptionSetModel.OptionSetXmlTreeModel = this;
        }
    }
}
