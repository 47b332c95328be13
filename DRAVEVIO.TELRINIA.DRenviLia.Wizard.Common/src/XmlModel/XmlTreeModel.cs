using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Args that used at OnXmlTreeModelNodeStateChanged event
    /// </summary>
    public class XmlTreeModelNodeStateChangedEventArgs:EventArgs
    {
        /// <summary>
        /// XmlModelNodeInfo
        /// </summary>
        public IXmlTreeModelNode  XmlModelNodeInfo { get; private set; }
        /// <summary>
        /// As constructor to init the args
        /// </summary>
        /// <param name="xmlModelNodeInfo"></param>
        public XmlTreeModelNodeStateChangedEventArgs(IXmlTreeModelNode xmlModelNodeInfo)
        {
            this.XmlModelNodeInfo = xmlModelNodeInfo;
        }
    }

    /// <summary>
    /// used to represent the Installer Xml Input/Output data.
    /// utilties XmlModel object to deserilize /serialze xml data
    /// based on user inputxml data and package information , it will create the XmlModel list
    /// &lt;Product name ="" version=""&gt;
    ///      &lt;Option&gt;
    ///              &lt;OptionName&gt;.....&lt;/OptionName&gt;
    ///              &lt;reference&gt;.....&lt;/reference&gt;    
    ///              &lt;OptionGUID&gt;.....&lt;/OptionGUID&gt;
    ///              &lt;description&gt;.....&lt;/description&gt;
    ///              &lt;CheckState Checked="" Unchecked="" Readonly=""&gt;
    ///              &lt;Components&gt;
    ///                   &lt;/Component&gt;Main&lt;/Component&gt;
    ///                   &lt;Component&gt;....&lt;/Component&gt;
    ///               &lt;/Components&gt;
    ///               &lt;Option/&gt;
    ///               &lt;Option/gt;
    /// &lt;/Product/&gt;
    /// if user has defined OptionSet then the below node will present in the xml data
    /// &lt;OptionSet&gt;
    ///     &lt;OptionSetName Name="" GUID=""&gt;&lt;/OptionSetName&gt;
    ///     &lt;Language Lang="" code=""&gt;&lt;/Language&gt;
    /// &lt;InstallMode Mode="" Path="" State=""&gt;&lt;/InstallMode&gt;
    /// &lt;.../&gt;
    /// </summary>
    public class XmlTreeModel
    {

        /// <summary>
        /// When the offline download data is saved, every occurrence of the first string in the
        /// serialized text is replaced with the second. This includes element names and any text
        /// content.
        /// </summary>
        private const string _optionDesc = "OptionDescriptions";
        private const string _options = "Options";
        private readonly Object _statusLock = new Object();
        /// <summary>
        /// Xml Input data of user's ait xml
        /// </summary>
        public OptionSetXmlModel OptionSetXmlInfo
        {
            get;
            private set;
        }
        /// <summary>
        /// updates xml data presented in the xml file
        /// </summary>
        public string UpdatePackageXmlInfo
        {
            get;
            private set;
        }
        /// <summary>
        /// List of XmlNode ,having all xml data in presented in Tree Structure
        /// </summary>
        public IList<IXmlTreeModelNode> XmlModelNodes
        {
            get;
            private set;
        }
        /// <summary>
        /// Input Xml Fill Full Path
        /// </summary>
        public string InputXmlFileFullPath
        {
            get;
            private set;
        }
        /// <summary>
        /// Output Xml File Full Path
        /// </summary>
        public string OutputXmlFileFullPath
        {
            get;
            private set;
        }
        /// <summary>
        /// Event to notify UI  when the model data has been changed with users interaction
        /// </summary>
        public event EventHandler<XmlTreeModelNodeStateChangedEventArgs> OnXmlTreeModelNodeStateChanged;

        /// <summary>
        /// Event to notify UI when the model data status has been changed intenally
        /// </summary>
        public event EventHandler<XmlTreeModelNodeStatusChangedEventArgs> OnXmlTreeModelNodeStatusChanged;

        /// <summary>
        /// used to update check state of the TreeNode
        /// </summary>
        /// <param name="xmlModelNode"></param>
        /// <param name="xmlTreeNodeCheckState"></param>
        /// <param name="filterType"></param>
        public void UpdateXmlTreeNodeCheckState(IXmlTreeModelNode xmlModelNode, XmlTreeModelNodeCheckStateTypes xmlTreeNodeCheckState, XmlTreeViewFilterTypes filterType)
        {
            // A null node is skipped and no event is raised.
            Log.Detailed.Require(xmlModelNode != null);
            if (xmlModelNode != null)
            {
                // Children are set first and parents second. The event fires only after both, and
                // it carries only the node passed in, not each node that changed.
                xmlModelNode.UpdateChildNodesCheckState(xmlTreeNodeCheckState);
                xmlModelNode.UpdateParentNodesCheckState(filterType);

                if (this.OnXmlTreeModelNodeStateChanged != null)
                {
                    this.OnXmlTreeModelNodeStateChanged(this, new XmlTreeModelNodeStateChangedEventArgs(xmlModelNode));
                }
            }
        }

        /// <summary>
        /// used to update status of the TreeNode
        /// </summary>
        /// <param name="xmlModelNode"></param>
        /// <param name="xmlTreeNodeStatus"></param>
        public void UpdateXmlTreeNodeStatus(IXmlTreeModelNode xmlModelNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus, XmlTreeViewFilterTypes filterType)
        {
            lock (_statusLock)
            {
                Log.Detailed.Require(xmlModelNode != null);

                if (xmlModelNode != null)
                {
                    // Only this node's status is set and its children keep theirs. Parents are
                    // updated afterwards.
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
        /// To get list of all option nodes in the tree(which doesn't contain children )
        /// </summary>
        /// <returns></returns>
        public IList<IXmlTreeModelNode> GetAllOptions()
        {
            // Walks depth first in document order and keeps the first node for each ID. Only nodes
            // whose exact type is OptionXmlTreeModelNode count, so subclasses and options below
            // any other node are never reached. In Update mode the roots are package nodes, so the
            // list is empty.
            List<IXmlTreeModelNode> nodeList = new List<IXmlTreeModelNode>();

            // XmlModelNodes is null until a load method has run, so calling this earlier throws.
            this.XmlModelNodes.ToList().ForEach(xmlModelNode =>
            {
                if ((xmlModelNode.GetType()) == typeof(OptionXmlTreeModelNode))
                {
                    AddOption(xmlModelNode, nodeList);
                }
            });
            return nodeList;
        }

        private void AddOption(IXmlTreeModelNode optionNode, List<IXmlTreeModelNode> nodeList)
        {
            if (optionNode == null)
                return;

            // A duplicate ID is not added again, but its sub-options are still visited.
            if (!nodeList.Any(x => x.ID == optionNode.ID))
            {
                nodeList.Add(optionNode);
            }

            if (optionNode.Children != null)
            {
                if (optionNode.Children.ToList().Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                {
                    var subOptions = optionNode.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));
                    subOptions.ForEach(subOption =>
                        {
                            AddOption(subOption, nodeList);
                        });
                }
            }
        }

        /// <summary>
        /// to get the list of component type only(only option node which has no children)
        /// </summary>
        /// <returns></returns>
        public IList<IXmlTreeModelNode> GetAllOptionsComponents(bool isReverseOrder = false)
        {
            // Components stay grouped by option in GetAllOptions order, and reversing applies
            // inside each group only. Example: options A(c1, c2) and B(c3) give c1, c2, c3, or c2,
            // c1, c3 when reversed.
            List<IXmlTreeModelNode> findXmlNodeList = new List<IXmlTreeModelNode>();
            this.GetAllOptions().ToList().ForEach(optionNode =>
            {
                var findNodeList = this.GetComponents(optionNode);
                if (findNodeList != null && findNodeList.Any())
                {
                    if (isReverseOrder)
                        findXmlNodeList.AddRange(findNodeList.Reverse());
                    else
                        findXmlNodeList.AddRange(findNodeList);
                }
            });
            return findXmlNodeList;
        }

        /// <summary>
        /// To get  the list of component type only(only option node which has no children) of the given option node
        /// </summary>
        /// <param name="optionNode"></param>
        /// <returns></returns>
        public IList<IXmlTreeModelNode> GetComponents(IXmlTreeModelNode optionNode)
        {
            // Returns null, not an empty list, when the option has no direct CompXmlTreeModelNode
            // children. Components deeper in the tree are not included.
            if ((optionNode == null) || (!optionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode))))
            {
                return null;
            }
            return optionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
        }

        /// <summary>
        /// Used to create the treeView Model data based on the user Input Xml file
        /// </summary>
        /// <param name="xmlFileFullPath"></param>
        public void LoadFromXml(string xmlFileFullPath, InstallationMode installMode)
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(xmlFileFullPath) && Utility.IsFileExists(xmlFileFullPath));

            // The path is recorded before parsing, so it is kept even if the load below throws.
            InputXmlFileFullPath = xmlFileFullPath;

            XMLParameters xmlParams = new XMLParameters();

            xmlParams.LoadXml(xmlFileFullPath);

            // No options list is passed, so the option nodes get a null AllOptionsList.
            this.LoadFromXmlData(xmlParams.XmlData, installMode);
        }

        /// <summary>
        /// Used to create the treeView Model data from  Xml data 
        /// </summary>
        /// <param name="inputXmlRawData"></param>
        public void LoadFromXmlData(string inputXmlRawData, InstallationMode installMode, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(inputXmlRawData));
            XMLParameters xmlParams = new XMLParameters();

            xmlParams.LoadXmlString(inputXmlRawData);
            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    // Both are replaced even when the XML has no /Product/OptionSet, which leaves
                    // an empty tree and an unset Tag.
                    OptionSetXmlInfo = new OptionSetXmlModel();
                    XmlModelNodes = new List<IXmlTreeModelNode>();

                    #region Option Set Node
                    if (xmlParams.QueryExists("/Product") && xmlParams.QueryExists("/Product/OptionSet"))
                    {
                        //For Option Set Node
                        OptionSetXmlInfo.DeserializeFromXml(xmlParams, "/Product/OptionSet");

                        //options
                        int optionCount = xmlParams.QueryChildCount("/Product/OptionSet/Option", -1);
                        for (int count = 0; count < optionCount; count++)
                        {
                            // XPath positions start at 1, so loop index 0 reads Option[1].
                            string xPath = "/Product/OptionSet/Option[" + (count + 1) + "]";
                            IXmlTreeModelNode optionXmlModelNode = new OptionXmlTreeModelNode();

                            optionXmlModelNode.Parent = null;
                            // The list is set on the node before DeserializeFromXml, which is
                            // called without its own list argument.
                            optionXmlModelNode.AllOptionsList = allOptionsList;
                            optionXmlModelNode.DeserializeFromXml(xmlParams, xPath);
                            XmlModelNodes.Add(optionXmlModelNode);
                        }
                        // Tag keeps the raw input text, and SaveAsXml later parses Tag as XML.
                        OptionSetXmlInfo.Tag = inputXmlRawData;
                    }
                    #endregion
                    break;
                case InstallationMode.Update:
                    // OptionSetXmlInfo is not reset here and keeps any earlier value.
                    XmlModelNodes = new List<IXmlTreeModelNode>();
                    if (xmlParams.QueryExists("/ProductUpdate") && xmlParams.QueryExists("/ProductUpdate/Package"))
                    {
                        //packages
                        int packageCount = xmlParams.QueryChildCount("/ProductUpdate/Package", -1);
                        for (int count = 0; count < packageCount; count++)
                        {
                            string xPath = "/ProductUpdate/Package[" + (count + 1) + "]";
                            IXmlTreeModelNode packageOptionModelNode = new UpdatePackageXmlTreeModelNode();

                            packageOptionModelNode.Parent = null;
                            packageOptionModelNode.DeserializeFromXml(xmlParams, xPath);
                            XmlModelNodes.Add(packageOptionModelNode);
                        }
                    }
                    // Set even when no package is found, so it always holds the data of the last
                    // Update load.
                    UpdatePackageXmlInfo = xmlParams.XmlData;
                    break;
            }
        }

        /// <summary>
        /// Used to create the treeView Model data based on the IComponentInstallData List
        /// </summary>
        /// <param name="componentList"></param>
        public void LoadFromList(IList<IComponentInstallData> componentList, InstallationMode installMode)
        {
            // Only Install builds a tree; other modes leave the model as it was.
            if (installMode == InstallationMode.Install)
            {
                OptionSetXmlInfo = new OptionSetXmlModel();
                XmlModelNodes = new List<IXmlTreeModelNode>();

                // The root
                IXmlTreeModelNode rootNode = new OptionXmlTreeModelNode();
                rootNode.Name = InstallerProductResources.ToolName;
                XmlModelNodes.Add(rootNode);
                // Add component nodes as root's children
                foreach (var comp in componentList)
                {
                    IXmlTreeModelNode xmlNode = new CompXmlTreeModelNode(comp);
                    xmlNode.Parent = XmlModelNodes[0];
                    XmlModelNodes[0].Children.Add(xmlNode);
                }

                // Tag holds the component list here, not XML. SaveAsXmlRawData overwrites it with
                // XML text before SaveAsXml reads it.
                OptionSetXmlInfo.Tag = componentList;
            }
        }

        

        /// <summary>
        /// Used to create the output data based on user input and package information
        /// </summary>
        public void SaveAsXmlRawData(InstallationMode installMode, bool isWorkFlowDownloadOfflineData = false)
        {
            // Rebuilds the whole document from the tree. The result goes to OptionSetXmlInfo.Tag
            // or UpdatePackageXmlInfo, and nothing is written to disk.
            XMLParameters xmlParams = new XMLParameters();
            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    // root
                    xmlParams.LoadXmlString("<Product></Product>");
                    xmlParams.WriteAttribute("/Product//@name", Utility.GetAppProductName());
                    xmlParams.WriteAttribute("/Product//@version", Utility.GetAppProductVersion(false));

                    //OptionSet Node
                    this.OptionSetXmlInfo.SerializeToXml(xmlParams, "/Product/OptionSet");

                    //Option Node
                    int nodeIndex = 1;
                    XmlModelNodes.ToList().ForEach(optionNode =>
                    {
                        string xPath = "/Product/OptionSet/Option[" + nodeIndex + "]";
                        optionNode.SerializeToXml(xmlParams, xPath);
                        nodeIndex++;
                    });

                    if (isWorkFlowDownloadOfflineData)
                    {
                        this.OptionSetXmlInfo.Tag = xmlParams.XmlData.Replace(_optionDesc, _options);
                    }
                    else
                    {
                        this.OptionSetXmlInfo.Tag = xmlParams.XmlData;
                    }
                    break;
                case InstallationMode.Update:
                    xmlParams.LoadXmlString("<ProductUpdate></ProductUpdate>");
                    xmlParams.WriteAttribute("/ProductUpdate//@name", Utility.GetAppProductName());
                    xmlParams.WriteAttribute("/ProductUpdate//@version", Utility.GetAppProductVersion(false));

                    //Packages
                    nodeIndex = 1;
                    XmlModelNodes.ToList().ForEach(packageXmlModelNode =>
                    {
                        string xPath = "/ProductUpdate/Package[" + nodeIndex + "]";
                        packageXmlModelNode.SerializeToXml(xmlParams, xPath);
                        nodeIndex++;
                    });

                    UpdatePackageXmlInfo = xmlParams.XmlData;
                    break;
                default:
                    // An unknown mode leaves Tag and UpdatePackageXmlInfo unchanged.
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    break;
            }
        }

        /// <summary>
        /// Used to create the output data based on user input and package information
        /// </summary>
        public void SaveAsXml(string xmlFileFullPath, InstallationMode installMode, bool isWorkFlowDownloadOfflineData = false)
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(xmlFileFullPath));

            OutputXmlFileFullPath = xmlFileFullPath;

            // Must run first, because the switch below reads the text it has just produced.
            this.SaveAsXmlRawData(installMode, isWorkFlowDownloadOfflineData);

            XMLParameters xmlParams = new XMLParameters();
            switch (installMode)
            {
                case InstallationMode.Install:
                    xmlParams.LoadXmlString(this.OptionSetXmlInfo.Tag.ToString());
                    break;
                case InstallationMode.Maintenance:
                    xmlParams.LoadXmlString(this.OptionSetXmlInfo.Tag.ToString());
                    break;
                case InstallationMode.Update:
                    xmlParams.LoadXmlString(UpdatePackageXmlInfo);
                    break;
                default:
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    break;
            }
            xmlParams.SaveXml(xmlFileFullPath);

        }

        /// <summary>
        /// This method will add or remove version to combo box name
        /// </summary>
        /// <param name="treeViewModel">Tree view model data.</param>
        /// <param name="removeVersionFrmName">Flag to indicate if remove the version in combo box name.</param>
        /// <returns>XmlTreeModel.</returns>
        public static XmlTreeModel AddOrRemoveVersionToName(XmlTreeModel treeViewModel, bool removeVersionFrmName)
        {
            // Changes node names in place and returns the same instance. Only components are
            // renamed, and adding twice appends the suffix twice.
            foreach (IXmlTreeModelNode node in treeViewModel.GetAllOptionsComponents())
            {
                node.Name = AddOrRemoveVersionStrToName(node.Name, node.Version, removeVersionFrmName);
            }

            return treeViewModel;
        }


        /// <summary>
        /// This method will add or remove version to string
        /// </summary>
        /// <param name="compName">Name of the component which needs to add or remove the version</param>
        /// <param name="compVersion">Name of the component version which needs to add or remove</param>
        /// <param name="toBeRemoved">Flag to indicate if the version should be removed from the compName</param>
        /// <returns name="compName">Name of the component after removing the version for the specified string</returns>
        private static string AddOrRemoveVersionStrToName(string compName, string compVersion, bool toBeRemoved)
        {
            // Example: name "Tool" with version "2.1" gives "Tool  [2.1]", with two spaces.
            // Removal strips every occurrence of that suffix and then trims, so leading or
            // trailing spaces of the original name go too. A null version throws.
            string versionString = new string(' ', 2) + "[" + compVersion.ToString() + "]";
            if (!toBeRemoved)
            {
                compName = compName + versionString;
            }
            else
            {
                compName = compName.Replace(versionString, string.Empty).Trim();
            }

            return compName;
        }
    }
}
