/*
 * Holds the installer's option tree read from manifest XML and writes it back out. A load call
 * (LoadFromXml, LoadFromXmlData or LoadFromList) must run first, because it creates XmlModelNodes.
 * Install and Maintenance read /Product/OptionSet/Option entries as option nodes, and Update reads
 * /ProductUpdate/Package entries as package nodes. GetAllOptions walks the options and their
 * sub-options depth first, and GetAllOptionsComponents gathers the component children of those
 * options. The two Update methods push a change through the node tree and then raise the matching
 * event. SaveAsXmlRawData rebuilds the XML text into OptionSetXmlInfo.Tag or UpdatePackageXmlInfo,
 * and SaveAsXml writes that text to a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    /// <summary>
    ///     Xml wrapper, we converted xml file into objects
    /// </summary>
    public class XmlTreeModel
    {
        /// <summary>
        /// This is created only by Install or Maintenance loads and by LoadFromList, and an Update
        /// load leaves it as it was. Its Tag holds XML text after LoadFromXmlData or
        /// SaveAsXmlRawData, but it holds the component list itself after LoadFromList.
        /// </summary>
        public OptionSetXmlModel OptionSetXmlInfo { get; private set; }

        /// <summary>
        ///     Holds the xml string.
        /// </summary>
        public string UpdatePackageXmlInfo { get; private set; }

        /// <summary>
        /// These are the top-level nodes, each with a null Parent. The property stays null until a
        /// load method runs, and each load replaces the whole list.
        /// </summary>
        public IList<IXmlTreeModelNode> XmlModelNodes { get; private set; }

        /// <summary>
        /// Only LoadFromXml sets this, so loading from a raw string leaves it unchanged.
        /// </summary>
        public string InputXmlFileFullPath { get; private set; }

        /// <summary>
        /// SaveAsXml sets this before generating and writing the file.
        /// </summary>
        public string OutputXmlFileFullPath { get; private set; }

        /// <summary>
        ///     The delegate which will be fired when xml tree model node changed
        /// </summary>
        public event EventHandler<XmlTreeModelNodeStateChangedEventArgs> OnXmlTreeModelNodeStateChanged;

        /// <summary>
        ///     The delegate which will be fired when xml tree model node status changed
        /// </summary>
        public event EventHandler<XmlTreeModelNodeStatusChangedEventArgs> OnXmlTreeModelNodeStatusChanged;

        /// <summary>
        /// Changes the check state of the children first and then of the parents. Only after both
        /// are done is the event raised, once, for the node that was passed in. A null node goes
        /// through Require and then changes nothing.
        /// </summary>
        public void UpdateXmlTreeNodeCheckState(IXmlTreeModelNode xmlModelNode,
            XmlTreeModelNodeCheckStateTypes xmlTreeNodeCheckState,
            XmlTreeViewFilterTypes filterType)
        {
            Log.Detailed.Require(xmlModelNode != null);
            if (xmlModelNode != null)
            {
                //Update state changes for child node
                xmlModelNode.UpdateChildNodesCheckState(xmlTreeNodeCheckState);

                //Update state changes for parent node
                xmlModelNode.UpdateParentNodesCheckState(filterType);

                if (OnXmlTreeModelNodeStateChanged != null)
                {
                    OnXmlTreeModelNodeStateChanged(this, new XmlTreeModelNodeStateChangedEventArgs(xmlModelNode));
                }
            }
        }

        /// <summary>
        /// The whole status change, including the event handlers, runs under _statusLock.
        /// Concurrent callers therefore apply their status, parent update and notification one at a
        /// time. Check-state updates do not take this lock.
        /// </summary>
        public void UpdateXmlTreeNodeStatus(IXmlTreeModelNode xmlModelNode,
            XmlTreeModelNodeStatusTypes xmlTreeNodeStatus, XmlTreeViewFilterTypes filterType = XmlTreeViewFilterTypes.All)
        {
            lock (_statusLock)
            {
                Log.Detailed.Require(xmlModelNode != null);
                if (xmlModelNode != null)
                {
                    // The node's own status is stored before the parents are asked to update from
                    // it.
                    xmlModelNode.Status = xmlTreeNodeStatus;
                    xmlModelNode.UpdateParentNodesStatus(filterType);
                    if (OnXmlTreeModelNodeStatusChanged != null)
                    {
                        OnXmlTreeModelNodeStatusChanged(this, new XmlTreeModelNodeStatusChangedEventArgs(xmlModelNode));
                    }
                }
            }
        }

        /// <summary>
        ///     Return all options from xml model
        /// </summary>
        public IList<IXmlTreeModelNode> GetAllOptions()
        {
            // Only top-level nodes whose exact runtime type is OptionXmlTreeModelNode are taken,
            // so an Update-mode tree of package nodes yields an empty list. Enumerable.ToList
            // throws ArgumentNullException if no load has run yet.
            var nodeList = new List<IXmlTreeModelNode>();
            XmlModelNodes.ToList().ForEach((xmlModelNode) =>
            {
                if (xmlModelNode.GetType() == typeof (OptionXmlTreeModelNode))
                {
                    AddOption(xmlModelNode, nodeList);
                }
            });

            return nodeList;
        }

        /// <summary>
        /// Adds the node, then its sub-options, depth first. For example, option A with sub-options
        /// B and C, where B holds D, gives A, B, D, C. A node whose ID is already listed is not
        /// added again, but its children are still visited. Each ID check scans the whole list.
        /// </summary>
        private void AddOption(IXmlTreeModelNode optionNode, List<IXmlTreeModelNode> nodeList)
        {
            if (optionNode == null)
            {
                return;
            }

            //Contain all the nodes including sub-options
            if (!nodeList.Any(x => x.ID == optionNode.ID))
            {
                nodeList.Add(optionNode);
            }

            if (optionNode.Children != null)
            {
                if (optionNode.Children.ToList().Any(x => x.GetType() == typeof (OptionXmlTreeModelNode)))
                {
                    optionNode.Children.ToList().FindAll(x => x.GetType() == typeof (OptionXmlTreeModelNode))
                        .ForEach((subOption) => { AddOption(subOption, nodeList); });
                }
            }
        }

        /// <summary>
        ///     Return all options components from Xml model
        /// </summary>
        public IList<IXmlTreeModelNode> GetAllOptionsComponents(bool isReverseOrder = false)
        {
            // Keeps the option order from GetAllOptions and appends each option's direct
            // components. Reversing applies only within one option. For example, A(c1,c2) and
            // B(c3) give c1,c2,c3 normally and c2,c1,c3 when reversed. Options with no components
            // are skipped.
            var findXmlNodeList = new List<IXmlTreeModelNode>();
            GetAllOptions().ToList().ForEach((optionNode) =>
            {
                IList<IXmlTreeModelNode> findOptionCompList = GetComponents(optionNode);
                if (findOptionCompList != null && findOptionCompList.Any())
                {
                    if (isReverseOrder)
                    {
                        //Reverse the order to move from inside out
                        findXmlNodeList.AddRange(findOptionCompList.Reverse());
                    }
                    else
                    {
                        findXmlNodeList.AddRange(findOptionCompList);
                    }
                }
            });

            return findXmlNodeList;
        }

        /// <summary>
        ///     Get the components of the given option
        /// </summary>
        public IList<IXmlTreeModelNode> GetComponents(IXmlTreeModelNode optionNode)
        {
            // Returns null rather than an empty list when the node is null or has no direct
            // component child, so callers must check for null. Only direct children whose exact
            // type matches are returned, and sub-option components are not included.
            if (optionNode == null || !optionNode.Children.Any(x => x.GetType() == typeof (CompXmlTreeModelNode)))
            {
                return null;
            }

            return
                optionNode.Children.ToList()
                    .FindAll(x => x.GetType() == typeof (CompXmlTreeModelNode));
        }

        /// <summary>
        ///     Load xml model from xml file
        /// </summary>
        /// <param name="xmlFileFullPath"></param>
        /// <param name="installMode"></param>
        public void LoadFromXml(string xmlFileFullPath, InstallationMode installMode)
        {
            // Records the input path, loads the file, and then reparses its XML text through
            // LoadFromXmlData with no allOptionsList.
            Log.Detailed.Require(!String.IsNullOrEmpty(xmlFileFullPath) && Utility.IsFileExists(xmlFileFullPath));

            InputXmlFileFullPath = xmlFileFullPath;

            //Load the manifest xml file
            var xmlParams = new XMLParameters();
            xmlParams.LoadXml(xmlFileFullPath);

            LoadFromXmlData(xmlParams.XmlData, installMode);
        }

        /// <summary>
        ///     Load xml node from xml raw data
        /// </summary>
        /// <param name="inputXmlRawData"></param>
        /// <param name="installMode"></param>
        public void LoadFromXmlData(string inputXmlRawData, InstallationMode installMode = InstallationMode.Install, IList<IXmlTreeModelNode> allOptionsList=null)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(inputXmlRawData));

            XMLParameters xmlParams = new XMLParameters();
            xmlParams.LoadXmlString(inputXmlRawData);

            // Install and Maintenance build option nodes and a new OptionSetXmlInfo. Update builds
            // package nodes and leaves OptionSetXmlInfo as it was.
            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:
                    OptionSetXmlInfo = new OptionSetXmlModel();

                    XmlModelNodes = new List<IXmlTreeModelNode>();
                    //Read the Configuration options   
                    if (xmlParams.QueryExists("/Product") && xmlParams.QueryExists("/Product/OptionSet"))
                    {
                        //Parse the Options set details
                        var optionSetPath = "/Product/OptionSet";
                        OptionSetXmlInfo.DeserializeFromXml(xmlParams, optionSetPath);

                        //Parse the various node under the options
                        int totalOptions = xmlParams.QueryChildCount("/Product/OptionSet/Option", -1);
                        // XPath positions start at 1, so index 0 maps to Option[1]. For example,
                        // three options give Option[1], Option[2] and Option[3].
                        for (int index = 0; index < totalOptions; index++)
                        {
                            var xmlPath = "/Product/OptionSet/Option[" + (index + 1).ToString() + "]";
                            IXmlTreeModelNode xmlOptionModel = new OptionXmlTreeModelNode();
                            xmlOptionModel.Parent = null; //Root node will not have any parent
                            xmlOptionModel.AllOptionsList = allOptionsList; //reading dependency info.
                            xmlOptionModel.DeserializeFromXml(xmlParams, xmlPath);
                            XmlModelNodes.Add(xmlOptionModel);
                        }

                        // Tag is set only when an OptionSet was found, and it keeps the input text
                        // unchanged.
                        OptionSetXmlInfo.Tag = inputXmlRawData;
                    }
                    break;

                case InstallationMode.Update:
                    XmlModelNodes = new List<IXmlTreeModelNode>();
                    if (xmlParams.QueryExists("/ProductUpdate") && xmlParams.QueryExists("/ProductUpdate/Package"))
                    {
                        //Parse the various node under the options
                        int totalOptions = xmlParams.QueryChildCount("/ProductUpdate/Package", -1);
                        // Package positions also start at 1, so index 0 reads Package[1].
                        for (int index = 0; index < totalOptions; index++)
                        {
                            var xmlPath = "/ProductUpdate/Package[" + (index + 1).ToString() + "]";
                            var xmlUpdatePkgModel = new UpdatePackageXmlTreeModelNode {Parent = null};
                            xmlUpdatePkgModel.DeserializeFromXml(xmlParams, xmlPath);
                            XmlModelNodes.Add(xmlUpdatePkgModel);
                        }
                    }
                    // This is stored even when no /ProductUpdate/Package exists, and it holds the
                    // text as XMLParameters parsed it.
                    UpdatePackageXmlInfo = xmlParams.XmlData;
                    break;
            }
        }

        /// <summary>
        ///     Load xml model from a list of component install data
        /// </summary>
        /// <param name="componentList"></param>
        /// <param name="installMode"></param>
        public void LoadFromList(IList<IComponentInstallData> componentList, InstallationMode installMode)
        {
            // Only Install mode does anything here, and other modes leave the model unchanged. One
            // root option named after the tool receives every component as a direct child. A null
            // componentList throws at the foreach.
            if (installMode == InstallationMode.Install)
            {
                OptionSetXmlInfo = new OptionSetXmlModel();

                XmlModelNodes = new List<IXmlTreeModelNode>();
                var mainOption = new OptionXmlTreeModelNode();
                mainOption.Name = InstallerProductResources.ToolName;
                XmlModelNodes.Add(mainOption);

                foreach (var comp in componentList)
                {
                    var xmlCompModel = new CompXmlTreeModelNode(comp);
                    // XmlModelNodes[0] is always mainOption, since it is the only node added.
                    xmlCompModel.Parent = XmlModelNodes[0];
                    //Add all the options to a parent node
                    XmlModelNodes[0].Children.Add(xmlCompModel);
                }

                OptionSetXmlInfo.Tag = componentList;
            }
        }

        /// <summary>
        ///     Save xml raw data from xml model
        /// </summary>
        public void SaveAsXmlRawData(InstallationMode installMode, bool isWorkFlowDownloadOfflineData = false)
        {
            // Builds a fresh document rather than editing the loaded one. The version attribute
            // takes only the major and minor parts.
            XMLParameters xmlParams = new XMLParameters();
            switch (installMode)
            {
                case InstallationMode.Install:
                case InstallationMode.Maintenance:

                    xmlParams.LoadXmlString("<Product></Product>");
                    xmlParams.WriteAttribute("/Product//@name", Utility.GetAppProductName());
                    xmlParams.WriteAttribute("/Product//@version", Utility.GetAppProductVersion(getOnlyMajorMinor: true));
                    //Serialize to xml
                    OptionSetXmlInfo.SerializeToXml(xmlParams, "/Product/OptionSet");

                    // The lambda captures and increments nodeIndex, so nodes serialize in list
                    // order to Option[1], Option[2] and onward. The variable is declared in this
                    // case but is visible throughout the switch block, which is why the Update
                    // case only reassigns it.
                    int nodeIndex = 1;
                    XmlModelNodes.ToList().ForEach((optionNode) =>
                    {
                        var xpath = "/Product/OptionSet/Option[" + nodeIndex.ToString() + "]";
                        optionNode.SerializeToXml(xmlParams, xpath);
                        nodeIndex++;
                    });
                    // string.Replace changes every occurrence of OptionDescriptions in the whole
                    // XML text. For example, an element named OptionDescriptions becomes Options.
                    if (isWorkFlowDownloadOfflineData)
                    {
                        OptionSetXmlInfo.Tag = xmlParams.XmlData.Replace(_optionDesc, _options);
                    }
                    else
                    {

                        OptionSetXmlInfo.Tag = xmlParams.XmlData;
                    }
                    break;

                case InstallationMode.Update:
                    xmlParams.LoadXmlString("<ProductUpdate></ProductUpdate>");
                    xmlParams.WriteAttribute("/ProductUpdate//@name", Utility.GetAppProductName());
                    xmlParams.WriteAttribute("/ProductUpdate//@version", Utility.GetAppProductVersion(getOnlyMajorMinor: true));

                    nodeIndex = 1;
                    XmlModelNodes.ToList().ForEach((packageXmlModelNode) =>
                    {
                        var xpath = "/ProductUpdate/Package[" + nodeIndex.ToString() + "]";
                        packageXmlModelNode.SerializeToXml(xmlParams, xpath);
                        nodeIndex++;
                    });

                    UpdatePackageXmlInfo = xmlParams.XmlData;
                    break;

                // All three InstallationMode members are handled above, so this branch is reached
                // only by a value cast from outside the enum.
                default:
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    break;
            }
        }



        /// <summary>
        ///     Set the Xml model back to xml file
        /// </summary>
        public void SaveAsXml(string xmlFileFullPath, InstallationMode installMode, bool isWorkFlowDownloadOfflineData = false)
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(xmlFileFullPath));
            OutputXmlFileFullPath = xmlFileFullPath;

            // Regenerates the raw XML first, so the Tag read below is always fresh XML text, even
            // after LoadFromList had stored a list there.
            SaveAsXmlRawData(installMode,isWorkFlowDownloadOfflineData);

            // The generated text is parsed again into a new XMLParameters, which then writes it to
            // the path.
            XMLParameters xmlParams = new XMLParameters();
            switch (installMode)
            {
                case InstallationMode.Install:
                    xmlParams.LoadXmlString(OptionSetXmlInfo.Tag.ToString());
                    break;

                case InstallationMode.Maintenance:
                    xmlParams.LoadXmlString(OptionSetXmlInfo.Tag.ToString());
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
        /// Renames component nodes in place and returns the same instance it was given. Option
        /// nodes and components under Update-mode package nodes are not touched.
        /// </summary>
        public static XmlTreeModel AddOrRemoveVersionToName(XmlTreeModel treeViewModel, bool removeVersionFrmName)
        {
            foreach (var node in treeViewModel.GetAllOptionsComponents().ToList())
            {
                node.Name = AddOrRemoveVersionStrToName(node.Name, node.Version, removeVersionFrmName);
            }

            return treeViewModel;
        }

        /// <summary>
        /// Name Core with version 1.2 becomes Core followed by two spaces and [1.2]. Removing
        /// replaces every such suffix with nothing and then trims, giving Core again. Adding twice
        /// appends the suffix twice. A null version throws at ToString.
        /// </summary>
        private static string AddOrRemoveVersionStrToName(string compName, string compVersion, bool toBeRemoved)
        {
            var spaceStr = new string(' ', 2);
            var versionStr = spaceStr + "[" + compVersion.ToString() + "]";
            if (!toBeRemoved)
            {
                compName += versionStr;
            }
            else
            {
                compName = compName.Replace(versionStr, string.Empty).Trim();
            }

            return compName;
        }

        /// <summary>
        /// SaveAsXmlRawData swaps this text for _options when saving offline download data.
        /// </summary>
        private const string _optionDesc = "OptionDescriptions";
        private const string _options = "Options";
        /// <summary>
        /// Only UpdateXmlTreeNodeStatus takes this lock.
        /// </summary>
        private readonly Object _statusLock = new Object();
    }
}
