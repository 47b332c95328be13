/*
 * Builds the options page's data. Each option-set document becomes an XML string stored on the
 * model, options and components get status image names from the version checker, and check states
 * come from preselection types, dependencies and install status. The constructor runs InitModel,
 * which loads the default sets and then the previous-version profiles. For offline and
 * uninstallation workflows it then swaps in the offline tree and re-marks the images, and it
 * finally resets the model. The page later calls LoadXmlTreeViewControl to load the selected set
 * into the tree model and bind it to the view, and LoadOldAbProfilesModel to merge
 * previous-version components into matching options. State is shared through the model and through
 * static members such as OptionSetXmlModel.WorkflowTypes and
 * OptionsPageModel.ActionDescriptionModelInstance.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.Controller
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using DRAVEVIO.SolbeBex.Installer.Core;
    using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
    using DRAVEVIO.SolbeBex.Installer.Pages.Common;
    using DRAVEVIO.SolbeBex.Installer.Pages.Model;
    using DRAVEVIO.SolbeBex.Installer.Pages.View;
    using DRAVEVIO.SolbeBex.Installer.Utilities;
    using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;
    using DRAVEVIO.SolbeBex.Installer.ProductResources;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
    using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
    using OptionDependency = DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel.OptionDependency;
    using File = System.IO.File;

    #endregion Using Directives

    public class OptionsPageController
    {
        #region Member variables

        /// <summary>
        /// Created once in the constructor and never replaced; Model exposes it without a setter,
        /// so every helper below reads and writes this single instance.
        /// </summary>
        private OptionsPageModel _model = null;
        /// <summary>
        /// Set by the page through View. LoadXmlTreeViewControl dereferences it and its
        /// CmbOptionSet, Label4 and tree members, so it must be assigned before that call.
        /// </summary>
        private OptionsPageView _view = null;

        #endregion Member variables 

        /// <summary>
        /// Gets the <see cref="Model"/> of the Options Page
        /// </summary>
        public OptionsPageModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets or Sets the <see cref="View"/> of the Options Page
        /// </summary>
        public OptionsPageView View
        {
            get { return _view; }
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the checker is taken from
        /// InstallerDataMgr before InitModel needs it for every image lookup below.
        /// </summary>
        private IVersionChecker1 _versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

        /// <summary>
        /// Initializes a new instance of the Options Page controller.
        /// </summary>
        /// <param name="optSetList">list of all default option sets</param>
        /// <param name="workflowType">type of the installation</param>
        public OptionsPageController(IList<OptionSetDocument> optSetList, WizardWorkflowTypes workflowType)
        {
            // The model must exist before InitModel runs, because every loader below reads
            // _model.WzdWorkflowType and fills collections on _model.
            this._model = new OptionsPageModel(workflowType);
            this._model.Controller = this;

            this.InitModel(optSetList, workflowType);
        }

        #region Private Methods

        /// <summary>
        /// Initialize OptionsPageModel
        /// </summary>
        /// <param name="optSetList">list of all default option sets</param>
        /// <param name="workflowType">type of the installation</param>
        private void InitModel(IList<OptionSetDocument> optSetList, WizardWorkflowTypes workflowType)
        {
            // This is a static property shared by every OptionSetXmlModel, so it is set before any
            // option set is serialized below.
            OptionSetXmlModel.WorkflowTypes = workflowType;

            // Previous products are queried only for online, uninstallation and offline workflows.
            // Other workflows get an empty list, so the profile loops below do nothing and the
            // silent-mode merge gets no nodes.
            IList<PreviousProductInfo> cbpOpnComponentsList = workflowType == WizardWorkflowTypes.OnlineInstallation
                || workflowType == WizardWorkflowTypes.UnInstallation
                || workflowType == WizardWorkflowTypes.OfflineInstallation
                ? InstallerDataMgr.Instance.GetAllCbpOpnComponents() : new List<PreviousProductInfo>();

            // Default sets must load first. The silent-mode step inside the next call picks one of
            // them through GetOptionsetSelectedIndex and then replaces the whole list.
            this.LoadDefaultOptionSetXmlInfo(optSetList);
            this.LoadPreviousABVersionsDefaultOptionSetXml(cbpOpnComponentsList);

            // Both offline and uninstallation workflows rebuild the tree from the offline data
            // file and recompute images. Only the offline workflow then merges previous-version
            // profiles.
            if (workflowType == WizardWorkflowTypes.OfflineInstallation
                || workflowType == WizardWorkflowTypes.UnInstallation    // T647210
                )
            {
                PrepareOfflineInstallation(workflowType, cbpOpnComponentsList);
            }

            // Runs last, after DefaultOptionSetXmlInfo and the profile data have their final
            // values.
            _model.ResetModelData();
        }

        /// <summary>
        /// Loads the offline tree, recomputes component images by ID and version, derives each
        /// option's image from its components, and for offline installs adds the previous-version
        /// profile set.
        /// </summary>
        private void PrepareOfflineInstallation(WizardWorkflowTypes workflowType, IList<PreviousProductInfo> prevAbVerOptions)
        {
            // Must run first: it fills XmlTvModel, which GetAllOptions and GetComponents read just
            // below, and it narrows DefaultOptionSetXmlInfo to the offline set.
            LoadOfflineDefaultOptionSetXmlInfo();
                    IList<IXmlTreeModelNode> allOptionsList = _model.XmlTvModel.GetAllOptions();

                    if (allOptionsList != null)
                    {
                // The flat option list is stored on the first root node, so a tree with options
                // must have at least one root node.
                _model.XmlTvModel.XmlModelNodes[0].AllOptionsList = allOptionsList;

                        foreach (IXmlTreeModelNode option in allOptionsList)
                        {
                    IList<IXmlTreeModelNode> compNodes = _model.XmlTvModel.GetComponents(option);
                    if (compNodes != null && compNodes.Any())
                            {
                                foreach (IXmlTreeModelNode component in compNodes)
                                {
                                    // Uses the ID/version overload. It yields install-state images
                                    // only for offline and uninstallation workflows and never adds
                                    // Downloaded.
                                    component.ImgNamesList = GetComponentImageStatus(component.ID, component.Version);
                                }

                                // The option image is derived from its component images. For
                                // example, in uninstallation, components marked UpToDate and
                                // UpdateRequired give the option UpdateRequired.
                                option.ImgNamesList = GetOptionImageStatus(compNodes);
                            }
                        }
                    }

            // Only a real offline install merges previous-version profiles. UnInstallation
            // stops after setting the image states.
            if (workflowType == WizardWorkflowTypes.OfflineInstallation)
            {
            // The same previous-product list that InitModel fetched is passed on, so the profile
            // set matches what was loaded earlier.
            LoadOfflineDefaultCbpComponentXmlInfo(prevAbVerOptions);
        }
        }

        /// <summary>
        /// This method loads the Previous AB versions default Option set Xml info.
        /// </summary>
        /// <param name="cbpOpnComponentList"></param>
        private void LoadPreviousABVersionsDefaultOptionSetXml(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            // Each profile set gets its own XML document rooted at Product, with the product name
            // and application version as attributes. Options are written under /Product/OptionSet
            // below.
            XMLParameters xmlParams = new XMLParameters();
            xmlParams.LoadXmlString("<Product></Product>");
            xmlParams.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
            xmlParams.WriteAttribute("/Product//@version", Application.ProductVersion);

            IList<OptionXmlTreeModelNode> oldProfileOptionNodes = new List<OptionXmlTreeModelNode>();

            OptionSetXmlModel defaultPreviousOldOptionSetXmlInfo = new OptionSetXmlModel();
            // Writes the empty OptionSet element that the Option[n] XPaths below append to.
            defaultPreviousOldOptionSetXmlInfo.SerializeToXml(xmlParams, "/Product/OptionSet");

            // XPath positions are 1-based. The counter advances only when an option is actually
            // written, so the written options stay contiguous.
            int nodeIndex = 1;

            foreach (PreviousProductInfo oldProfile in cbpOpnComponentList)
            {
                // Profiles without components get no node. The second loop then finds no node by
                // name for them and skips them too.
                if (oldProfile.LstComponents == null
                    || oldProfile.LstComponents.Count == 0)
                {
                    continue;
                }

                OptionXmlTreeModelNode oldProfileOption = new OptionXmlTreeModelNode();

                oldProfileOption.Name = oldProfile.Name;
                // A fresh Guid is made on every run, so profile option IDs are not stable.
                // Dependencies are therefore resolved by profile name in the second pass and
                // stored as these new IDs.
                oldProfileOption.ID = Guid.NewGuid();
                oldProfileOption.Version = oldProfile.Version.ToString();

                {
                    // Each component node keeps the IDs of the current options it belongs to; an
                    // empty ID list is stored as null. IncludePreviousABVersionsComponents and
                    // SelectOldAbProfiles use these IDs to attach the component to matching
                    // options.
                    foreach (IInstallerCbpComponent cbpInstallerComp in oldProfile.LstComponents)
                    {
                        CompXmlTreeModelNode cbpComponentXmlNode = new CompXmlTreeModelNode()
                        {
                            ID = cbpInstallerComp.Id,
                            Name = cbpInstallerComp.Name,
                            Version = cbpInstallerComp.Version,
                            Description = cbpInstallerComp.Description,
                            Type = cbpInstallerComp.GetType().ToString(),
                            OptionGuidsList = null != cbpInstallerComp.OptionIds && cbpInstallerComp.OptionIds.Count() > 0 ? cbpInstallerComp.OptionIds.ToList() : null,
                            ImgNamesList = GetComponentImageStatus(cbpInstallerComp)
                        };

                        oldProfileOption.Children.Add(cbpComponentXmlNode);
                    }

                    if (oldProfileOption.Children != null && oldProfileOption.Children.Any())
                    {
                        // Only component children feed the option image; with the
                        // GetOptionImageStatus rules, UpdateRequired outranks NewVersion, UpToDate
                        // and NotInstalled.
                        oldProfileOption.ImgNamesList = GetOptionImageStatus(oldProfileOption.Children.ToList().FindAll(x => (x.GetType() == typeof(CompXmlTreeModelNode))));
                    }

                    // Starts with an empty dependency collection; the links between profiles are
                    // kept in OptionDependencyGuidList, filled in the second pass.
                    oldProfileOption.OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>();

                    oldProfileOptionNodes.Add(oldProfileOption);
                }
            }

            // Second pass, run after every node exists, so a dependency on a profile later in the
            // list still resolves. For example, with profiles A (no components), B and C, B is
            // written at Option[1] and C at Option[2].
            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList)
            {
                string xpath = "/Product/OptionSet/Option[" + nodeIndex.ToString() + "]";

                // Looks the node up by name; List.Find returns the first node with that name.
                OptionXmlTreeModelNode oldProfileOption = oldProfileOptionNodes.ToList().Find(x => x.Name.Equals(previousReleaseOption.Name));

                if (oldProfileOption == null)
                {
                    continue;
                }

                oldProfileOption.OptionDependencyGuidList = new List<string>();
                if (previousReleaseOption.Dependency != null)
                {
                    foreach (PreviousProductInfo dependency in previousReleaseOption.Dependency)
                    {
                        var dependencyOption = oldProfileOptionNodes.ToList().Find(x => x.Name.Equals(dependency.Name));
                        if (dependencyOption != null)
                        {
                            // Keeps each dependency ID once, even if the previous product lists
                            // the same dependency twice.
                            if (!oldProfileOption.OptionDependencyGuidList.Contains(dependencyOption.ID.ToString()))
                            {
                                oldProfileOption.OptionDependencyGuidList.Add(dependencyOption.ID.ToString());
                            }
                        }
                    }
                }

                oldProfileOption.IsPrevious = true;

                oldProfileOption.SerializeToXml(xmlParams, xpath);

                // Tag is overwritten with the whole document each time, so after the loop it holds
                // every written option. If nothing was written, Tag is never assigned here.
                defaultPreviousOldOptionSetXmlInfo.Tag = xmlParams.XmlData;

                nodeIndex++;
            }

            // The model keeps its earlier value when the input list is empty.
            if (cbpOpnComponentList != null && cbpOpnComponentList.Count > 0)
            {
                _model.PreviousABVersionsDefaultOptionSetXml = defaultPreviousOldOptionSetXmlInfo;
            }

            // In silent mode with all previous products requested, the profile components are
            // merged straight into the chosen option set, because no user will pick them on the
            // page.
            if (CommandLineArgument.Instance.IsInstallationSilent && CommandLineArgument.Instance.IsAllPreviousProductChecked)
            {
                SetOptionSetForSilentInstall(oldProfileOptionNodes);
            }
        }

        /// <summary>
        /// Updates the option set that needs to be downloaded or installed in silent mode.
        /// </summary>
        /// <param name="previousABVersionOptionsList">option xml tree nodes for Previous ab version profiles</param>
        private void SetOptionSetForSilentInstall(IList<OptionXmlTreeModelNode> previousABVersionOptionsList)
        {
            try
            {
                XmlTreeModel silentXtm = null;
                
                // Maps the command-line option set to an index in DefaultOptionSetXmlInfo; see
                // GetOptionsetSelectedIndex for the fallback to 0 in offline and uninstallation
                // workflows.
                int selectedOptionsetIndex = GetOptionsetSelectedIndex();
                Log.Detailed.Require(!selectedOptionsetIndex.Equals(-1), Properties.Resources.Error_Msg_InvalidOpnSet);
                string optionsetData = _model.DefaultOptionSetXmlInfo[selectedOptionsetIndex].Tag.ToString();
                silentXtm = new XmlTreeModel();
                // The chosen set's XML is loaded into a separate tree with no options list, so the
                // merge below does not touch the page's own tree model.
                silentXtm.LoadFromXmlData(optionsetData, InstallationMode.Maintenance, null);
                IncludePreviousABVersionsComponents(silentXtm, previousABVersionOptionsList);
                // The list is replaced by a single merged set, so any later lookup finds only
                // index 0. SaveAsXmlRawData runs before its OptionSetXmlInfo is taken.
                _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();
                silentXtm.SaveAsXmlRawData(InstallationMode.Maintenance, false);
                _model.DefaultOptionSetXmlInfo.Add(silentXtm.OptionSetXmlInfo);
            }
            catch (Exception ex)
            {
                // Any failure in the block above, including an index of -1 or an invalid Guid
                // string, is only logged. The option sets then keep whatever state they had
                // reached.
                Log.Detailed.LogInformation("Error when checking all previousproduct components in silent installation mode. {0}", ex.Message);
            }
        }

        /// <summary>
        /// This method includes all previousproduct components in silent installation mode.
        /// </summary>
        /// <param name="silentXtm"></param>
        /// <param name="prevABOptions"></param>
        private void IncludePreviousABVersionsComponents(XmlTreeModel silentXtm, IList<OptionXmlTreeModelNode> prevABOptions)
        {
            // A null list only logs a warning and leaves the tree unchanged.
            if (prevABOptions == null)
            {
                Log.Detailed.LogWarning("Previous AB Versions Options are NULL during silent installtion.");
                return;
            }
            foreach (OptionXmlTreeModelNode oldProfileOption in prevABOptions)
            {
                // Profiles that have no component children contribute nothing.
                if (oldProfileOption.Children == null
                    || !oldProfileOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    continue;
                }
                
                var cbpCompNodes = oldProfileOption.Children.ToList().FindAll(x => (x.GetType() == typeof(CompXmlTreeModelNode))); // T648031
                
                foreach (var option in cbpCompNodes)
                {
                    if (option.OptionGuidsList != null) // T648031
                    {
                        // Each stored ID is parsed with new Guid. A malformed string throws
                        // FormatException, which reaches the catch in
                        // SetOptionSetForSilentInstall.
                        foreach (var optionId in option.OptionGuidsList)
                        {
                            // GetAllOptions runs again for every ID, so the lookup sees the whole
                            // tree each time.
                            var matchedOption = silentXtm.GetAllOptions().FirstOrDefault(x => x.ID == new Guid(optionId));

                            // A component is attached only to options already checked in the
                            // chosen set. If it lists two checked options, the same node instance
                            // is added to both.
                            if (matchedOption != null && matchedOption.IsChecked)
                            {
                                option.IsChecked = true;
                                option.IsPrevious = true;
                                matchedOption.Children.Add(option);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method loads the cbp components in offline installation from OptionSetXMl.
        /// </summary>
        /// <param name="cbpOpnComponentList">List of cbpOption conponents.</param>
        private void LoadOfflineDefaultCbpComponentXmlInfo(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            // Reads every component of the offline tree that XmlTvModel loaded from the offline
            // data file in LoadOfflineDefaultOptionSetXmlInfo.
            IList<IXmlTreeModelNode> currentABVersionsOptions = _model.XmlTvModel.GetAllOptionsComponents(false);

            // Compares the IsPrevious value's lowercase text with "true", so only components that
            // the offline data already flags as previous are candidates.
            List<IXmlTreeModelNode> currentABVersionsComponents = currentABVersionsOptions.ToList().Where(x => x.IsPrevious.ToString().ToLower() == "true").ToList();

            // Same document layout as in LoadPreviousABVersionsDefaultOptionSetXml: a Product root
            // with name and version, and an OptionSet to append options to.
            XMLParameters xmlParams = new XMLParameters();
            xmlParams.LoadXmlString("<Product></Product>");
            xmlParams.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
            xmlParams.WriteAttribute("/Product//@version", Application.ProductVersion);

            IList<OptionXmlTreeModelNode> oldProfileOptionNodes = new List<OptionXmlTreeModelNode>();

            OptionSetXmlModel defaultPreviousOldOptionSetXmlInfo = new OptionSetXmlModel();
            defaultPreviousOldOptionSetXmlInfo.SerializeToXml(xmlParams, "/Product/OptionSet");

            int nodeIndex = 1;

            foreach (PreviousProductInfo oldProfile in cbpOpnComponentList.ToList())
            {
                if (oldProfile.LstComponents == null
                    || !oldProfile.LstComponents.Any())
                {
                    continue;
                }

                OptionXmlTreeModelNode oldProfileOption = new OptionXmlTreeModelNode();

                oldProfileOption.Name = oldProfile.Name;
                oldProfileOption.ID = Guid.NewGuid();
                oldProfileOption.Version = oldProfile.Version.ToString();
                // Visibility starts false and turns true when the first matching component is
                // added. Only visible profile options are kept below.
                oldProfileOption.Visibility = false;

                {
                    foreach (IInstallerCbpComponent cbpInstallerComp in oldProfile.LstComponents)
                    {
                        //find matching the component nodes in currentABVersionsComponents
                        IXmlTreeModelNode matchedCompXmlNode = currentABVersionsComponents.FirstOrDefault(x => x.ID == cbpInstallerComp.Id && x.Version == cbpInstallerComp.Version);

                        ////Add matching components to collection
                        if (matchedCompXmlNode != null)
                        {
                            // Matches need equal ID and Version. The node from the offline tree is
                            // added itself, not a copy, and marked IsPrevious. A second match with
                            // the same ID is skipped.
                            if (!oldProfileOption.Children.Any(x => x.ID == matchedCompXmlNode.ID))
                            {
                                oldProfileOption.Children.Add(matchedCompXmlNode);
                                matchedCompXmlNode.IsPrevious = true;

                                if (!oldProfileOption.Visibility)
                                {
                                    oldProfileOption.Visibility = true;
                                }
                            }
                        }
                    }

                    if (oldProfileOption.Children != null && oldProfileOption.Children.Any())
                    {
                        oldProfileOption.ImgNamesList = GetOptionImageStatus(oldProfileOption.Children.ToList().FindAll(x => (x.GetType() == typeof(CompXmlTreeModelNode))));
                    }

                    ////Add matching option nodes only if thier children  are there and visible is true means components are there; 
                    ////if component are not present, do not show the profiles in UI as child nodes are null or empty.

                    if (oldProfileOption.Visibility)
                    {
                        if (!oldProfileOptionNodes.Any(x => x.ID == oldProfileOption.ID))
                        {
                            oldProfileOptionNodes.Add(oldProfileOption);
                        }
                    }
                }
            }

            // Same second pass as the online loader: dependencies are resolved by name to the
            // fresh IDs, and the Option[n] positions stay contiguous.
            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList.ToList())
            {
                string xpath = "/Product/OptionSet/Option[" + nodeIndex.ToString() + "]";

                var oldProfileOption = oldProfileOptionNodes.ToList().Find(x => x.Name.Equals(previousReleaseOption.Name));

                if (oldProfileOption == null)
                {
                    continue;
                }

                oldProfileOption.OptionDependencyGuidList = new List<string>();
                if (previousReleaseOption.Dependency != null)
                {
                    foreach (PreviousProductInfo dependency in previousReleaseOption.Dependency)
                    {
                        var dependencyOption = oldProfileOptionNodes.ToList().Find(x => x.Name.Equals(dependency.Name));
                        if (dependencyOption != null)
                        {
                            if (!oldProfileOption.OptionDependencyGuidList.Contains(dependencyOption.ID.ToString()))
                            {
                                oldProfileOption.OptionDependencyGuidList.Add(dependencyOption.ID.ToString());
                            }
                        }
                    }
                }

                // Unlike the online loader, offline profile options are written already Checked.
                oldProfileOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                oldProfileOption.IsPrevious = true;

                oldProfileOption.SerializeToXml(xmlParams, xpath);

                defaultPreviousOldOptionSetXmlInfo.Tag = xmlParams.XmlData;

                nodeIndex++;
            }

            // The profile set is published only when the offline tree had IsPrevious components;
            // otherwise it is null, and LoadOldAbProfilesModel logs and returns.
            if (currentABVersionsComponents != null && currentABVersionsComponents.Any())
            {
                _model.PreviousABVersionsDefaultOptionSetXml = defaultPreviousOldOptionSetXmlInfo;
            }
            else
            {
                _model.PreviousABVersionsDefaultOptionSetXml = null;
            }
        }

        /// <summary>
        /// This method loads the default Option set Xml info.
        /// </summary>
        /// <param name="optionSetList"></param>
        private void LoadDefaultOptionSetXmlInfo(IList<OptionSetDocument> optionSetList)
        {
            // Both collections start fresh, so calling this again discards earlier sets and option
            // lists.
            this._model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();
            this._model.AllOptionsDictionary = new Dictionary<Guid, IList<IXmlTreeModelNode>>();

            // A null list leaves both collections empty and skips SetPreSelection.
            if (optionSetList != null)
            {
                optionSetList.ToList().ForEach(
                    delegate(OptionSetDocument optionSet)
                    {
                        // Each set gets its own XML document, later stored as that set's Tag
                        // string.
                        XMLParameters xmlParams = new XMLParameters();

                        xmlParams.LoadXmlString("<Product></Product>");
                        xmlParams.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
                        xmlParams.WriteAttribute("/Product//@version", Application.ProductVersion);

                        OptionSetXmlModel defOptionSetXmlInfo = new OptionSetXmlModel()
                        {
                            ID = optionSet.ID,
                            Name = optionSet.Name,
                            Version = optionSet.Version,
                            Description = optionSet.Description,
                            Type = optionSet.GetType().ToString()
                        };

                        defOptionSetXmlInfo.SerializeToXml(xmlParams, "/Product/OptionSet");

                        // The counter is passed by ref, so GetXMLValueForSerialization leaves it
                        // at the next free position. For example, with 3 options written, the
                        // custom package goes to Option[4].
                        int nodeIndex = 1;
                        this.GetXMLValueForSerialization(optionSet, ref nodeIndex, xmlParams);
                        this.CustomerPackageIncludeInModifyWorkFlow(nodeIndex, xmlParams);

                        // XmlData is read only after both the options and the custom package are
                        // written, so Tag holds the complete set.
                        defOptionSetXmlInfo.Tag = xmlParams.XmlData;

                        this._model.DefaultOptionSetXmlInfo.Add(defOptionSetXmlInfo);
                    }
                );

                // Runs once after all sets are built, so every AllOptionsDictionary entry is
                // processed.
                SetPreSelection();
            }
        }

        /// <summary>
        /// This method loads the Offline default Option set Xml info.
        /// </summary>
        private void LoadOfflineDefaultOptionSetXmlInfo()
        {
            // read the OfflineInstallationData.xml file from the application startup folder
            string offlineDataXmlPath = Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");

            // If the file is missing, XmlTvModel keeps what it already held, and the name lookup
            // below uses that tree's set name.
            if (File.Exists(offlineDataXmlPath) == true)
            {
                // load the offline data xml from the downloaded xml
                _model.XmlTvModel.LoadFromXml(offlineDataXmlPath, InstallationMode.Maintenance);
            }

            // First() throws InvalidOperationException when no default set has the offline set's
            // name, and the exception passes up through InitModel.
            OptionSetXmlModel optionSetXmlModel = _model.DefaultOptionSetXmlInfo.Where(x => x.Name.Equals(_model.XmlTvModel.OptionSetXmlInfo.Name)).First();

            // Keeps the matching default set, as built from the installer documents, in its own
            // tree beside the offline tree.
            _model.OfflineXmlTreeModel = new XmlTreeModel();

            _model.OfflineXmlTreeModel.LoadFromXmlData(optionSetXmlModel.Tag.ToString(), InstallationMode.Maintenance, null);

            // From here on, the only option set is the offline one.
            this._model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>() { _model.XmlTvModel.OptionSetXmlInfo };      
        }

        /// <summary>
        /// This method serializes the optionset xml.
        /// </summary>
        /// <param name="optionSet">The option set.</param>
        /// <param name="nodeIndex">Index of the node.</param>
        /// <param name="xmlParams">The XML params.</param>
        private void GetXMLValueForSerialization(OptionSetDocument optionSet, ref int nodeIndex, XMLParameters xmlParams)
        {
            // A set without SubOption entries writes nothing and gets no AllOptionsDictionary
            // entry, so LoadXmlTreeViewControl passes a null options list for it.
            if (optionSet.OptionSetXML.SubOption != null)
            {
                IList<IXmlTreeModelNode> subOptionsList = new List<IXmlTreeModelNode>();

                foreach (VersionChecker.InstallerDB.SubOption subOption in optionSet.OptionSetXML.SubOption)
                {
                    OptionDocument optionInfo
                        = optionSet.OptionDocumentList.ToList().Find(
                            delegate(OptionDocument opnDoc)
                            {
                                return (
                                        (new Guid(subOption.ID.Trim()) == opnDoc.ID)
                                        && (Version.Parse(subOption.Version.Trim()) == Version.Parse(opnDoc.Version.Trim()))
                                    );
                            }
                        );

                    if (optionInfo != null)
                    {
                        // The static action description is reset before each top-level option is
                        // built.
                        OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel(); // reset action description's values
                        IXmlTreeModelNode newOptionXmlNodeData = this.GetOptionXmlNodeData(subOption, optionInfo, null);
                        subOptionsList.Add(newOptionXmlNodeData);
                    }
                }

                if (subOptionsList.ToList().Count > 0)
                {
                    foreach (IXmlTreeModelNode subOptionXmlNodeData in subOptionsList)
                    {
                        string xpath = string.Empty;
                        xpath = "/Product/OptionSet/Option[" + nodeIndex.ToString() + "]";

                        List<IXmlTreeModelNode> allOptionNodes = new List<IXmlTreeModelNode>();
                        // Flattens this option and all nested sub-options in depth-first order.
                        GetAllSubOptions(subOptionXmlNodeData, ref allOptionNodes);

                        // Every option in every top-level option of this set, so a dependency may
                        // point to an option under another top-level option.
                        subOptionXmlNodeData.AllOptionsList = GetAllOptions(subOptionsList);

                        foreach (IXmlTreeModelNode item in allOptionNodes)
                        {
                            // In Modify, an option that is neither PreselectedMandatory nor NotselectedMandatory is
                            // checked when any of its components is installed in any way.
                            // GetInstalledStatus returns Unknown when there is no result, which
                            // also counts as installed here.
                            if (this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                            {
                                if ((item.OptionPreSelectionType != OptionPreselectionEnumType.PreselectedMandatory)
                                    && (item.OptionPreSelectionType != OptionPreselectionEnumType.NotselectedMandatory))
                                {
                                    if (this.GetChildInstalledStatus(item))
                                    {
                                        if (!item.IsChecked)
                                        {
                                            item.IsChecked = true;  // update the Option if it has one of the comp installed to show on modify UI
                                        }
                                    }
                                }
                            }

                            // Runs after the check state update above, so a dependency follows
                            // this item's final state.
                            GetOptionDependencyData(item, subOptionXmlNodeData.AllOptionsList);
                        }

                        // Written after its options were updated, so the XML reflects the new
                        // check states and tooltips.
                        subOptionXmlNodeData.SerializeToXml(xmlParams, xpath);

                        nodeIndex++;
                    }
                }

                // Built again from the same nodes and registered under the set's ID.
                // Dictionary.Add throws ArgumentException if two sets share an ID.
                IList<IXmlTreeModelNode> allOptions = GetAllOptions(subOptionsList);

                _model.AllOptionsDictionary.Add(optionSet.ID, allOptions);

                foreach (IXmlTreeModelNode item in allOptions)
                {
                    if (item is OptionXmlTreeModelNode)
                    {
                        (item as OptionXmlTreeModelNode).AllOptionsList = allOptions;
                    }
                }
            }
        }

        /// <summary>
        /// Public, because LoadXmlTreeViewControl calls it again after reloading the tree from XML.
        /// It covers every option in every set in AllOptionsDictionary.
        /// </summary>
        public void SetPreSelection()
        {
            foreach (var optionKey in _model.AllOptionsDictionary.Keys)
            {
                IList<IXmlTreeModelNode> allOptions = _model.AllOptionsDictionary[optionKey];

                foreach (IXmlTreeModelNode item in allOptions)
                {
                    // Exact type comparison, so only OptionXmlTreeModelNode itself is handled, not
                    // other node types.
                    if (item.GetType() != typeof(OptionXmlTreeModelNode))
                    {
                        continue;
                    }

                    // Values not listed below leave the node's check state unchanged.
                    switch (item.OptionPreSelectionType)
                    {
                        case OptionPreselectionEnumType.PreselectedOptional:
                            {
                                // A PreselectedOptional option becomes Checked unless it is already
                                // AlwaysChecked or AlwaysUnChecked, so states that cannot be changed
                                // are kept. Parents are updated in every case.
                                if ((item.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                                    && (item.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked)
                                    && (item.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked))
                                {
                                    item.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                                }
                                (item as OptionXmlTreeModelNode).UpdateOptionParents(item.Parent);

                                break;
                            }

                        // Mandatory types overwrite any existing state, including the opposite
                        // Always state.
                        case OptionPreselectionEnumType.PreselectedMandatory:
                            {
                                item.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;

                                break;
                            }

                        case OptionPreselectionEnumType.NotselectedMandatory:
                            {
                                item.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked;

                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Returns every top-level option and its nested options in depth-first order. For example,
        /// A with children B (which contains C) and D gives A, B, C, D. Non-option nodes in the
        /// input are ignored.
        /// </summary>
        private IList<IXmlTreeModelNode> GetAllOptions(IList<IXmlTreeModelNode> optionNodes)
        {
            List<IXmlTreeModelNode> allOptionNodes = new List<IXmlTreeModelNode>();

            List<IXmlTreeModelNode> xmlTreeOptions = (from xmlNode in optionNodes
                                                      where xmlNode.GetType() == typeof(OptionXmlTreeModelNode)
                                                      select xmlNode).ToList();

            foreach (IXmlTreeModelNode parentNode in xmlTreeOptions)
            {
                GetAllSubOptions(parentNode, ref allOptionNodes);
            }

            return allOptionNodes;
        }

        private void GetAllSubOptions(IXmlTreeModelNode subOption, ref List<IXmlTreeModelNode> allOptionNodes)
        {
            // Added before the children check, so leaf options are included.
            allOptionNodes.Add(subOption as OptionXmlTreeModelNode);

            if (subOption.Children == null
                || !subOption.Children.Any()
                || !subOption.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
            {
                return;
            }

            List<IXmlTreeModelNode> subOptions
                = (from xmlNode in subOption.Children
                   where xmlNode.GetType() == typeof(OptionXmlTreeModelNode)
                   select xmlNode).ToList();

            foreach (IXmlTreeModelNode subOptionNode in subOptions)
            {
                // Recursion ends at options with no option children; component children are never
                // visited.
                if (subOptionNode is OptionXmlTreeModelNode)
                {
                    GetAllSubOptions(subOptionNode, ref allOptionNodes);
                }
            }
        }

        /// <summary>
        /// True when any direct component child is not NotInstalled; see the comment below.
        /// Components under nested options are not considered, and a node without components gives
        /// false.
        /// </summary>
        private bool GetChildInstalledStatus(IXmlTreeModelNode xmlNode)
        {
            if (xmlNode != null && xmlNode.Children != null && xmlNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
            {
                List<IXmlTreeModelNode> nodeComponents = (from childXmlNodes in xmlNode.Children
                                                          where childXmlNodes.GetType() == typeof(CompXmlTreeModelNode)
                                                          select childXmlNodes).ToList();

                // Any status other than NotInstalled counts as installed, including Unknown and OlderVersionInstalled.
                return nodeComponents.Any(item => GetInstalledStatus(item.ID.ToString(), item.Version) != ComponentInstalledStatus.NotInstalled);
            }
            return false;
        }

        public void GetOptionDependencyData(IXmlTreeModelNode xmlTreeNode, IList<IXmlTreeModelNode> allOptionsList)
        {
            if ((xmlTreeNode != null && xmlTreeNode.OptionDependencyList != null) && xmlTreeNode.OptionDependencyList.Any())
            {
                foreach (OptionDependency optionDependency in xmlTreeNode.OptionDependencyList)
                {
                    // A dependency needs both the parsed Guid and the exact Version string to
                    // match; dependencies not found in the list are skipped.
                    IXmlTreeModelNode dependencyOption 
                        = allOptionsList.FirstOrDefault(x => (x.ID == new Guid(optionDependency.Id)) && (x.Version == optionDependency.Version));

                    if (dependencyOption == null)
                    {
                        continue;
                    }

                    // The dependency's display name is taken from the resolved option.
                    optionDependency.Name = dependencyOption.Name;
                    
                    // Text is built only while the dependent option is checked. For an existing
                    // tooltip "X" and dependent "Y", the result is "X ,  Y ".
                    StringBuilder info = new StringBuilder();
                    if (xmlTreeNode.IsChecked)
                    {
                        if (!string.IsNullOrEmpty(dependencyOption.Tooltip))
                        {
                            info.Append(dependencyOption.Tooltip);
                            info.Append(" ,  " + xmlTreeNode.Name + " ");
                        }
                        else
                        {
                            info.Append(" " + xmlTreeNode.Name + " ");
                        }

                        dependencyOption.Tooltip = info.ToString();
                        // A dependency that is already AlwaysChecked keeps its state. Otherwise it
                        // follows the dependent option: Checked, or Unchecked when that option is
                        // Unchecked, AlwaysUnChecked or None.
                        if (dependencyOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                        {
                            if (xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked ||
                                xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked ||
                                xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.None)
                            {
                                dependencyOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                            }
                            else
                            {
                                dependencyOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                            }
                        }
                    }
                    // Writes the same text again; when the dependent option is unchecked this is
                    // an empty string, so the dependency's tooltip is cleared.
                    dependencyOption.Tooltip = info.ToString();
                    // Stores the raw dependency ID string once. OptionDependencyGuidList must
                    // already exist on the node.
                    if (!xmlTreeNode.OptionDependencyGuidList.Contains(optionDependency.Id))
                    {
                        xmlTreeNode.OptionDependencyGuidList.Add(optionDependency.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the installed status of the give component.
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="componentVersion">The component version.</param>
        /// <returns>installed statues</returns>
        private ComponentInstalledStatus GetInstalledStatus(string componentId, string componentVersion)
        {
            // Both arguments are trimmed, so neither may be null.
            IComponentResult result = _versionChecker.CheckIfComponentInstalled(componentId.Trim(), componentVersion.Trim(),
                InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            // A missing result maps to Unknown; GetChildInstalledStatus counts that as installed.
            return  result != null ?result.CompInstallStatus: ComponentInstalledStatus.Unknown;
        }

        /// <summary>
        /// Gets the component image status - Installed, UpToDate, NewVersion etc
        /// </summary>
        /// <param name="componentInfo">The component info.</param>
        /// <returns>Image lst</returns>
        private IList<string> GetComponentImageStatus(IInstallerComponent component)
        {
            // Install state comes from the version checker; the Downloaded image comes from the
            // package folder and the downloaded-file hash table.
            IComponentResult result = _versionChecker.CheckIfComponentInstalled(component.Id.ToString(), component.Version,
                InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

            IList<string> resultImageStatus = new List<string>();

            // T649189 - to avoid OutOfMemory seen while updating Drive Application Builder from Install Package 
            if (result == null
                && this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation
                )
            {
                // With no checker result during uninstallation, the state comes from the package
                // description cache instead.
                IInstallerComponent mdbComponentObj = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, false);

                string compLatestVersion = mdbComponentObj != null
                    ? mdbComponentObj.Version
                    : string.Empty;
                string currAbVersion = mdbComponentObj != null
                    ? mdbComponentObj.CompInstalledVersion
                    : string.Empty;

                // -2 when either version is missing. A -2 from the comparer itself gives
                // NotInstalled too; 0 gives UpToDate, other positive results NewVersion, and other
                // negative results UpdateRequired.
                var compLatestVerComparisonRes = !(
                          string.IsNullOrEmpty(compLatestVersion)
                          || string.IsNullOrEmpty(currAbVersion) )
                          ? 
                          VersionComparer.CompareVersionStrings(currAbVersion, compLatestVersion)
                          : -2;

                string imageName = compLatestVerComparisonRes == 0
                    ? "UpToDate"
                    : compLatestVerComparisonRes == -2
                        ? "NotInstalled"
                    : compLatestVerComparisonRes > 0
                        ? "NewVersion"
                        : compLatestVerComparisonRes < 0
                            ? "UpdateRequired"
                            : string.Empty;

                if (!(string.IsNullOrEmpty(imageName)))
                {
                    resultImageStatus.Add(imageName);
                }
            }

            if (result != null)
            {
                // In uninstallation this may recompute the status from the installed product
                // version; see GetComponentInstallStatus.
                ComponentInstalledStatus overallCompInstallStatus
                    = this.GetComponentInstallStatus(result, component);

                // DownloadOffline gets no install-state image, only the download check below.
                if (this._model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation
                    || this._model.WzdWorkflowType == WizardWorkflowTypes.OnlineInstallation
                    || this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    switch (overallCompInstallStatus)
                    {
                        case ComponentInstalledStatus.Installed:
                            {
                                resultImageStatus.Add("UpToDate");
                                break;
                            }
                        case ComponentInstalledStatus.NewerVersionInstalled:
                            {
                                resultImageStatus.Add("NewVersion");
                                break;
                            }
                        case ComponentInstalledStatus.OlderVersionInstalled:
                            {
                                resultImageStatus.Add("UpdateRequired");
                                break;
                            }
                        case ComponentInstalledStatus.NotInstalled:
                            {
                                resultImageStatus.Add("NotInstalled");
                                break;
                            }
                        default:
                            {
                                // Any other status adds an empty name; GetOptionImageStatus looks
                                // only for the known names, so it is ignored there.
                                resultImageStatus.Add(string.Empty);
                                break;
                            }
                    }
                }

                // OfflineInstallation is not listed, so offline components never get Downloaded
                // here.
                if (this._model.WzdWorkflowType == WizardWorkflowTypes.OnlineInstallation
                    || this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation
                    || this._model.WzdWorkflowType == WizardWorkflowTypes.DownloadOffline)
                {
                    string compPackagePath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, component.DownloadComponentName);
                    bool isFileExist = File.Exists(compPackagePath);
                    // The hash table is searched by file name only, not by full path.
                    var  fileKey = InstallerDataMgr.Instance.CollDownloadedFileHash != null && InstallerDataMgr.Instance.CollDownloadedFileHash.Keys != null ?
                                InstallerDataMgr.Instance.CollDownloadedFileHash.Keys.FirstOrDefault(keyObj => keyObj == Path.GetFileName(compPackagePath)) // T650201 - check only for the file name instad of full path, some files may not exists. HM downloads to different folder
                                : string.Empty;
                    string compFileHash = string.Empty;
                    if (!string.IsNullOrEmpty(fileKey))
                         compFileHash = InstallerDataMgr.Instance.CollDownloadedFileHash[fileKey];

                    // Downloaded when the stored hash equals the expected one, or else when the
                    // file exists in the package scope folder.
                    string imgName = compFileHash == component.DownloadComponentHashKey ? "Downloaded" : isFileExist ? "Downloaded" : string.Empty;
                    if (!string.IsNullOrEmpty(imgName))
                    {
                        resultImageStatus.Add(imgName);
                    }
                }
            }

            return resultImageStatus;
        }

        /// <summary>
        /// Gets the installed status of the given component by checking against the installed ad version.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>Will return installed Status.</returns>
        private ComponentInstalledStatus GetComponentInstallStatus(IComponentResult result, IInstallerComponent component)
        {
            // The checker's status is the default result, for every workflow other than
            // uninstallation and whenever the recomputation throws.
            ComponentInstalledStatus overallCompInstallStatus = result.CompInstallStatus;

            try
            {
                // Only uninstallation recomputes the status, comparing the installed product
                // version with the component's version.
                if (this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)  // added to improve performace
                {
                    string currAbVersion =  result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null ? 
                                            result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                     int compLatestVerComparisonRes = VersionComparer.CompareVersionStrings(currAbVersion, component.Version);

                     // Same mapping as in GetComponentImageStatus: 0 Installed, -2 NotInstalled,
                     // other positive results NewerVersionInstalled, other negative results
                     // OlderVersionInstalled.
                     if (compLatestVerComparisonRes == 0)
                         return ComponentInstalledStatus.Installed;
                     if (compLatestVerComparisonRes == -2)
                         return ComponentInstalledStatus.NotInstalled;
                     if (compLatestVerComparisonRes > 0)
                         return ComponentInstalledStatus.NewerVersionInstalled;
                     if (compLatestVerComparisonRes < 0)
                         return ComponentInstalledStatus.OlderVersionInstalled;
                }
            }
            catch
            {
                // Exceptions are logged only; the checker's status is returned.
                Log.Detailed.LogInformation("Failed to determine the install status of package using Install Package feature of Installation Manager");
            }

            return overallCompInstallStatus;
        }

        /// <summary>
        /// Gets the component image status - Installed, UpToDate, NewVersion etc
        /// </summary>
        /// <param name="componentInfo">The component info.</param>
        /// <returns>Image lst</returns>
        private IList<string> GetComponentImageStatus(Guid compId, string compVersion)
        {
            // Lighter overload used for the offline tree: no cache fallback and no download check,
            // and images only for offline and uninstallation workflows.
            IComponentResult result = _versionChecker.CheckIfComponentInstalled(compId.ToString(), compVersion,
                InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

            IList<string> resultImageStatus = new List<string>();

            if (result != null)
            {
                ComponentInstalledStatus overallCompInstallStatus = result.CompInstallStatus;

                if (this._model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation
                    || this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation) // T647210
                {
                    switch (overallCompInstallStatus)
                    {
                        case ComponentInstalledStatus.Installed:
                            {
                                resultImageStatus.Add("UpToDate");
                                break;
                            }
                        case ComponentInstalledStatus.NewerVersionInstalled:
                            {
                                resultImageStatus.Add("NewVersion");
                                break;
                            }
                        case ComponentInstalledStatus.OlderVersionInstalled:
                            {
                                resultImageStatus.Add("UpdateRequired");
                                break;
                            }
                        case ComponentInstalledStatus.NotInstalled:
                            {
                                resultImageStatus.Add("NotInstalled");
                                break;
                            }
                        default:
                            {
                                resultImageStatus.Add(string.Empty);
                                break;
                            }
                    }
                }
            }

            return resultImageStatus;
        }

        /// <summary>
        /// Gets the Options image status.
        /// </summary>
        /// <param name="optionChildren">The option children.</param>
        /// <returns>Returns Image list</returns>
        private IList<string> GetOptionImageStatus(IList<IXmlTreeModelNode> optionChildren)
        {
            // Empty or null input gives an empty list; other workflows also return an empty list.
            IList<string> resultImageStatus = new List<string>();
            if (optionChildren == null || !optionChildren.Any())
            {
                return resultImageStatus;
            }
            try
            {
                switch (this._model.WzdWorkflowType)
                {
                    case WizardWorkflowTypes.OnlineInstallation:
                    case WizardWorkflowTypes.UnInstallation:
                        {
                            // Only one install-state image is kept, by priority. For example,
                            // children {UpToDate} and {UpdateRequired, Downloaded} give
                            // UpdateRequired and then Downloaded.
                            if (optionChildren.Any(x => x.ImgNamesList.Contains("UpdateRequired")))
                            {
                                resultImageStatus.Add("UpdateRequired");
                            }
                            else if (optionChildren.Any(x => x.ImgNamesList.Contains("NewVersion")))
                            {
                                resultImageStatus.Add("NewVersion");
                            }
                            else if (optionChildren.Any(x => x.ImgNamesList.Contains("UpToDate")))
                            {
                                resultImageStatus.Add("UpToDate");
                            }
                            else if (optionChildren.Any(x => x.ImgNamesList.Contains("NotInstalled")))
                            {
                                resultImageStatus.Add("NotInstalled");
                            }

                            if (optionChildren.Any(x => x.ImgNamesList.Contains("Downloaded")))
                            {
                                resultImageStatus.Add("Downloaded");
                            }
                            break;
                        }
                    case WizardWorkflowTypes.DownloadOffline:
                    case WizardWorkflowTypes.OfflineInstallation:
                        {
                            // Offline and download workflows show only whether any child is
                            // downloaded.
                            if (optionChildren.Any(x => x.ImgNamesList.Contains("Downloaded")))
                            {
                                resultImageStatus.Add("Downloaded");
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // A child whose ImgNamesList is null throws here. The exception is logged and the
                // names gathered so far are returned.
                Log.Detailed.LogError(ex);
            }

            // Duplicates are removed in case a name was added twice.
            return resultImageStatus.ToList().Distinct().ToList();
        }

        public int GetOptionsetSelectedIndex()
        {
            // This first ternary's result is always overwritten by the next assignment, so only
            // the Standard/Professional/Default mapping decides the name. Nothing maps to an empty
            // name, which matches no option set unless one is named empty, and FindIndex then
            // returns -1.
            var selectedOpnSetName = CommandLineArgument.Instance.OptionSetSelected == OptionSetType.Nothing
                ? string.Empty
                : CommandLineArgument.Instance.OptionSetSelected == OptionSetType.Default
                    ? "Default Installation"
                    : "Customized Installation";

            selectedOpnSetName = CommandLineArgument.Instance.OptionSetSelected == OptionSetType.Nothing
                ? string.Empty
                : CommandLineArgument.Instance.OptionSetSelected == OptionSetType.StandardEdition
                    ? "Standard Edition"
                    : CommandLineArgument.Instance.OptionSetSelected == OptionSetType.ProfessionalEdition
                        ? "Professional Edition"
                        : "Default Installation";

            // Exact, case-sensitive name match against the loaded sets.
            int selectedOpnSetIndex = _model.DefaultOptionSetXmlInfo.ToList().FindIndex(opnsetObj => opnsetObj.Name.Equals(selectedOpnSetName));

            if (this._model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation
                || this._model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation  // T647210
                )
            {
                // Offline and uninstallation workflows fall back to the first set. Other workflows
                // return -1 when there is no match.
                selectedOpnSetIndex = selectedOpnSetIndex == -1 ? 0 : selectedOpnSetIndex;
            }

            return selectedOpnSetIndex;
        }

        ////This code is for adding the child option nodes of the custom package 
        ////into the parent option set - for Modify Installation workflow

        private void CustomerPackageIncludeInModifyWorkFlow(int nodeIndex, XMLParameters xmlParams)
        {
            // Only uninstallation adds the custom package node.
            if (this._model.WzdWorkflowType.Equals(WizardWorkflowTypes.UnInstallation))
            {
                var allCustomerPackageList = InstallerDataMgr.Instance.GetAllCustomPackageOptionSets();
                if (allCustomerPackageList != null)
                {
                    ////Get all the option and sub option resources of the customer packages

                    OptionXmlTreeModelNode customPackage = new OptionXmlTreeModelNode();
                    // A synthetic parent option with a fresh Guid on every call, so its ID differs
                    // between option sets and runs.
                    customPackage.Name = "Custom Package";
                    customPackage.ID = Guid.NewGuid();

                    foreach (var customPackageOptionSet in allCustomerPackageList)
                    {
                        if (customPackageOptionSet.OptionSetXML.SubOption != null)
                        {
                            foreach (VersionChecker.InstallerDB.SubOption subOption in customPackageOptionSet.OptionSetXML.SubOption)
                            {
                                OptionDocument optionInfo
                                    = customPackageOptionSet.OptionDocumentList.ToList().Find(
                                        delegate(OptionDocument opnDoc)
                                        {
                                            return (
                                                    (new Guid(subOption.ID.Trim()) == opnDoc.ID)
                                                    && (Version.Parse(subOption.Version.Trim()) == Version.Parse(opnDoc.Version.Trim()))
                                                );
                                        }
                                    );

                                // Same lookup rules as GetXMLValueForSerialization. When no
                                // document matches, the blank node created here is what gets
                                // tested.
                                IXmlTreeModelNode newOptionXmlNodeData = new OptionXmlTreeModelNode();
                                if (optionInfo != null)
                                {
                                    OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel(); // reset action description's values
                                    newOptionXmlNodeData = this.GetOptionXmlNodeData(subOption, optionInfo, null);
                                }

                                ////Adding the option only if the option status is displayed as UpToDate, NewVersion or UpdateRequired

                                if (newOptionXmlNodeData.ImgNamesList.Contains("UpToDate")
                                    || newOptionXmlNodeData.ImgNamesList.Contains("NewVersion")
                                    || newOptionXmlNodeData.ImgNamesList.Contains("UpdateRequired"))
                                {
                                    // Kept only when its images show an installed state: UpToDate,
                                    // NewVersion or UpdateRequired.
                                    customPackage.Children.Add(newOptionXmlNodeData);
                                }
                            }
                        }
                    }

                    // The package image is derived from its child options' images by the usual
                    // priority.
                    customPackage.ImgNamesList = this.GetOptionImageStatus(customPackage.Children);
                    customPackage.OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>();

                    // Written only with at least one child. nodeIndex is a copy, so the caller's
                    // counter does not move.
                    if (customPackage.Children.Count > 0)
                    {
                        string xpath = "/Product/OptionSet/Option[" + nodeIndex.ToString() + "]";

                        customPackage.SerializeToXml(xmlParams, xpath);
                    }
                }
            }
        }

        /// <summary>
        /// This method returns the Optionset Xml info.
        /// </summary>
        /// <param name="subOptionInfo">Resource Sub Option info.</param>
        /// <param name="optionInfo">The option info.</param>
        /// <returns>Returns the OptionSet xml model.</returns>
        private IXmlTreeModelNode GetOptionXmlNodeData(VersionChecker.InstallerDB.SubOption subOptionInfo, OptionDocument optionInfo, IXmlTreeModelNode parent)
        {
            // Builds one option node with its components and, recursively, its nested sub-options.
            // parent is null for top-level options.
            IList<string> resultImageStatus = new List<string>();

            // OptionPreSelectionType is taken from the sub-option entry's Optional value, which
            // drives the check-state switch below.
            OptionXmlTreeModelNode optionXmlNodeData = new OptionXmlTreeModelNode()
            {
                ID = optionInfo.ID,
                Name = optionInfo.Name,
                Version = optionInfo.Version,
                IsSelected = false,
                Status = XmlTreeModelNodeStatusTypes.None,
                StatusMessage = string.Empty,
                ImgNamesList = resultImageStatus,
                Description = optionInfo.Description,
                ReleaseNotes = !string.IsNullOrEmpty(optionInfo.ReleaseNotes) ? optionInfo.ReleaseNotes : string.Empty,
                Type = optionInfo.GetType().ToString(),
                Parent = parent,
                OptionDependencyGuidList = new List<string>(),
                OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>(),
                OptionPreSelectionType = subOptionInfo.Optional
            };
            // updation goes here for the preselection option for PreselectedMandatory/PreselectedOptional

            switch (optionXmlNodeData.OptionPreSelectionType)
            {
                case OptionPreselectionEnumType.PreselectedOptional:
                    {
                        if ((optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                            && (optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked) 
                            && (optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked))
                        {
                            optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                        }
                        // With a null parent for top-level options, the parent update starts from
                        // nothing.
                        optionXmlNodeData.UpdateOptionParents(optionXmlNodeData.Parent);
                        break;
                    }
                case OptionPreselectionEnumType.PreselectedMandatory:
                    {
                        optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;
                        break;
                    }
                case OptionPreselectionEnumType.NotselectedMandatory:
                    {
                        optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked;
                        break;
                    }
            }

            try
            {
                // Dependencies are copied as ID, name and version; they are resolved to nodes
                // later by GetOptionDependencyData.
                if (optionInfo.OptionXml.General.Dependency != null && optionInfo.OptionXml.General.Dependency.OptionDependency != null)
                {
                    foreach (VersionChecker.InstallerDB.OptionDependency dependency in optionInfo.OptionXml.General.Dependency.OptionDependency)
                    {
                        if (dependency != null)
                        {
                            optionXmlNodeData.OptionDependencyList.Add(new OptionDependency { 
                                Id = dependency.ID, 
                                Name = dependency.Name, 
                                Version = dependency.Version 
                            });
                        }
                    }
                }

                //// Get all components from option set 
                optionInfo.GetComponents().ToList().ForEach(

                    delegate(IInstallerComponent component)
                    {
                        // IsExactMatch comes from the raw component entry with the same ID. If
                        // there is none, Find returns null and the access throws, which is logged
                        // and rethrown below.
                        IXmlTreeModelNode componentXmlNode = new CompXmlTreeModelNode()
                        {
                            ID = component.Id,
                            Name = component.Name,
                            Version = component.Version,
                            IsExactMatch = optionInfo.OptionXml.Component.ToList().Find(rawComp => new Guid(rawComp.ID) == component.Id).Exact,

                            IsSelected = false,
                            Status = XmlTreeModelNodeStatusTypes.None,
                            StatusMessage = string.Empty,
                            ImgNamesList = this.GetComponentImageStatus(component),
                            Description = component.Description,
                            DownloadLink = component.DownloadComponentLink,
                            DownloadFileName = component.DownloadComponentName,
                            DownloadSize = component.DownloadComponentSize,
                            InstallationSize = component.InstallationSize,
                            Type = component.Type.GetType().ToString(),
                            Parent = optionXmlNodeData,
                            IsChecked = optionXmlNodeData.IsChecked
                        };

                        optionXmlNodeData.Children.Add(componentXmlNode);
                    }
                );

                if (optionInfo.OptionXml.SubOption != null)
                {
                    foreach (VersionChecker.InstallerDB.SubOption subOption in optionInfo.OptionXml.SubOption)
                    {
                        OptionDocument sOptionInfo
                            = optionInfo.SubOptionsList.ToList().Find(
                                delegate(OptionDocument opnDoc)
                                {
                                    return (
                                            (new Guid(subOption.ID.Trim()) == opnDoc.ID)
                                            && (subOption.Version == opnDoc.Version)
                                        );
                                }
                            );

                        if (sOptionInfo != null)
                        {
                            // Recursion passes this node as parent, so each nested option's parent
                            // update reaches this node.
                            optionXmlNodeData.Children.Add(this.GetOptionXmlNodeData(subOption, sOptionInfo, optionXmlNodeData));
                        }
                    }

                    // Once every child exists, PreselectedOptional children update their parents
                    // again, so this node reflects its complete child list.
                    if (optionXmlNodeData.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        IList<IXmlTreeModelNode> childrenOptions = optionXmlNodeData.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));

                        foreach (IXmlTreeModelNode childOption in childrenOptions)
                        {
                            OptionPreselectionEnumType subOptionPreSelectionType = childOption.OptionPreSelectionType;

                            switch (subOptionPreSelectionType)
                            {
                                case OptionPreselectionEnumType.PreselectedOptional:
                                    {
                                        (childOption as OptionXmlTreeModelNode).UpdateOptionParents(childOption.Parent);
                                        break;
                                    }
                            }
                        }
                    }
                }

                if (optionXmlNodeData.Children != null && optionXmlNodeData.Children.Any())
                {
                    // Images come from all children, both components and nested options; nested
                    // options carry their own derived images.
                    var imageItems = GetOptionImageStatus(optionXmlNodeData.Children.ToList());
                    optionXmlNodeData.ImgNamesList = imageItems;
                }

                // Runs last, so the install check sees the complete set of children.
                this.SetXmlTreeNodeCheckStateOnInstallStatus(optionXmlNodeData);
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so one bad option stops the loading of its whole option
                // set.
                Log.Detailed.LogInformation("Error coocured while processing option description for Opion {0} {1}", optionInfo.ID, optionInfo.Name);
                throw ex;
            }

            return optionXmlNodeData;
        }

        /// <summary>
        /// This method Sets the XmlTreeNodeCheckState on option install status. 
        /// If the option is installed then we #need to set the option immutable.
        /// </summary>
        /// <param name="opnXmlNodeData">The OptionXmlNodeData</param>
        public void SetXmlTreeNodeCheckStateOnInstallStatus(IXmlTreeModelNode opnXmlNodeData)
        {
            try
            {
                // In Modify and Installation Manager modes, installed options stay changeable. In
                // other workflows they become AlwaysChecked.
                if (this._model.WzdWorkflowType != WizardWorkflowTypes.UnInstallation)
                {
                    // Yields AlwaysChecked for an option with any installed component, otherwise
                    // the current state.
                    XmlTreeModelNodeCheckStateTypes chkNode = GetXmlTreeNodeCheckState(opnXmlNodeData);

                    // AlwaysChecked is only ever applied, never taken away. The parents of a
                    // AlwaysChecked node are locked as well.
                    if (opnXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked && chkNode == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                    {
                        opnXmlNodeData.NodeCheckState = chkNode;
                    }

                    if (opnXmlNodeData.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
                    {
                        UpdateParentNodeCheckStateOnInstallStatus(opnXmlNodeData.Parent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; the node keeps the state it had reached.
                Log.Detailed.LogError(ex);
            }
        }

        #endregion Private methods

        #region Public methods
        /// <summary>
        /// This method updates the parent node based on checked state status of all children. 
        /// </summary>
        /// <param name="parent">The Parent nodes.</param>
        private void UpdateParentNodeCheckStateOnInstallStatus(IXmlTreeModelNode parent)
        {
            // This walks up until the root, or until it reaches a parent that is already
            // AlwaysChecked.
            if (parent != null && parent.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
            {
                parent.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked; // to set immutable
                // Recursion continues up the Parent chain.
                this.UpdateParentNodeCheckStateOnInstallStatus(parent.Parent);
            }
        }

        /// <summary>
        /// This method check all components of the Option Node are installed or not.
        /// </summary>
        /// <param name="optionXmlNodeData">The optionXmlNodeData.</param>
        /// <returns>Returns the xml tree node check state.</returns>
        private XmlTreeModelNodeCheckStateTypes GetXmlTreeNodeCheckState(IXmlTreeModelNode optionXmlNodeData)
        {
            // Non-option nodes, and options with no installed component, keep their current state.
            XmlTreeModelNodeCheckStateTypes checkState = optionXmlNodeData.NodeCheckState;
            if (optionXmlNodeData != null)
            {
                if ((optionXmlNodeData != null) && optionXmlNodeData is OptionXmlTreeModelNode)
                {
                    checkState = (optionXmlNodeData as OptionXmlTreeModelNode).IsAnyComponentIsInstalled() ? XmlTreeModelNodeCheckStateTypes.AlwaysChecked : optionXmlNodeData.NodeCheckState;
                }
            }
            return checkState;
        }

        /// <summary>
        /// Update the current Optionset xml info
        /// </summary>
        /// <param name="optionSetXmlInfo">The optionSetXmlInfo</param>
        public void UpdateCurrentOptionSetXmlInfo(OptionSetXmlModel optionSetXmlInfo)
        {
            // Require is passed whether the argument is non-null.
            Log.Detailed.Require(optionSetXmlInfo != null);
            // Stores a new model built from the argument in the slot at SelectedOptionSetIndex;
            // that index must be valid in CurrentOptionSetXmlInfo.
            _model.CurrentOptionSetXmlInfo[_model.SelectedOptionSetIndex] = new OptionSetXmlModel(optionSetXmlInfo);
        }

        /// <summary>
        /// This method loads the XmlTreeViewControl.
        /// </summary>
        public void LoadXmlTreeViewControl()
        {
            // Stays null when the selected set has no dictionary entry, such as a set without
            // sub-options.
            IList<IXmlTreeModelNode> allOptionsList = null;

            if (_model.AllOptionsDictionary != null
                && _model.AllOptionsDictionary.ContainsKey(((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).ID))
            {
                allOptionsList = _model.AllOptionsDictionary[((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).ID];
            }

            // The selected set's XML string is loaded into the page's tree model, replacing its
            // previous content.
            _model.XmlTvModel.LoadFromXmlData(((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).Tag.ToString(), InstallationMode.Maintenance, allOptionsList);
            
            // Preselection is applied again after the reload.
            SetPreSelection();
            
            if (_model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
            {
                _view.Label4.Text = Properties.Resources.ListActionMessage;
            }

            // The view is filled first; SetAllOptionsList then gives each node the flat option
            // list.
            _view.XmlTvOption.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.All);
            SetAllOptionsList();

            if (allOptionsList != null && (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation
                || _model.WzdWorkflowType == WizardWorkflowTypes.UnInstallation  // T647210
                ))
            {
                // Only offline and uninstallation workflows re-copy names, descriptions and
                // release notes.
                SetPackageDetailsForOfflineInstallation(allOptionsList);
            }

            // set OptionSets as checked based on the install status also.
            if (!_model.IsInstallationAfterUninstallAll && allOptionsList != null)
            {
                // allOptionsList is null when the set has no dictionary entry, and is then
                // skipped.
                this.UpdateInstallationStatus(allOptionsList);
            }

            _view.OptionTreeView.DataContext = _model.XmlTvModel.XmlModelNodes;

            // Runs on the current thread's dispatcher at DataBind priority. Setting an empty list
            // first makes the tree rebind even when the node list is unchanged.
            Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, (Action)(() =>
            {
                _view.OptionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                _view.OptionTreeView.tree.ItemsSource = _model.XmlTvModel.XmlModelNodes.ToList();
            }));

            // Requires at least one root node after loading.
            _model.XmlTvModel.XmlModelNodes[0].IsSelected = true; // to show the action description while moving between workflow

            // Called last, so footer behavior sees the final check states.
            this._model.SetPageFooterBehavior();
        }

        /// <summary>
        /// Use to update the installation status of all the options.
        /// </summary>
        /// <param name="allOptionsList">List of options.</param>
        private void UpdateInstallationStatus(IList<IXmlTreeModelNode> allOptionsList)
        {
            // Each option node is checked on its own; locking a node also locks its parents.
            foreach (IXmlTreeModelNode node in allOptionsList)
            {
                this.SetXmlTreeNodeCheckStateOnInstallStatus(node);
            }
        }

        /// <summary>
        /// This method gets and sets the resources information for the given option and its components
        /// Original options list (with all details) will be obtained from downloaded xml and will be set.
        /// </summary>
        /// <param name="allOptionsList">The all options list.</param>
        private void SetPackageDetailsForOfflineInstallation(IList<IXmlTreeModelNode> allOptionsList)
        {
            // Looks each option up in the same list by ID and Version and copies name, description
            // and release notes from the first match. Children are handled the same way against
            // that match's children.
            foreach (var optItem in allOptionsList)
            {
                bool exists = allOptionsList.Any(x => (x.ID == optItem.ID) && (x.Version == optItem.Version));

                if (exists)
                {
                    var option = allOptionsList.FirstOrDefault(x => (x.ID == optItem.ID) && (x.Version == optItem.Version));
                    optItem.Name = option.Name;
                    optItem.Description = option.Description;
                    optItem.ReleaseNotes = option.ReleaseNotes;
                    foreach (var child in optItem.Children)
                    {
                        bool childexists = option.Children.ToList().Any(x => x.ID == child.ID && x.Version == child.Version);
                        if (childexists)
                        {
                            var matchingChild = option.Children.FirstOrDefault(x => x.ID == child.ID && x.Version == child.Version);
                            child.Name = matchingChild.Name;
                            child.Description = matchingChild.Description;
                            child.ReleaseNotes = matchingChild.ReleaseNotes;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method loads the OldAb Profiles model.
        /// </summary>
        public void LoadOldAbProfilesModel()
        {
            // Without profile XML this logs and returns, leaving PrevABProfilesXmlTreeModel as it
            // was.
            if (_model.PreviousABVersionsDefaultOptionSetXml == null
                || _model.PreviousABVersionsDefaultOptionSetXml.Tag == null
                || string.IsNullOrEmpty(_model.PreviousABVersionsDefaultOptionSetXml.Tag.ToString()))
            {
                Log.Summary.LogCriticalWithoutException("Older Drive Application Builder profiles data is not found");

                
                return;
            }

            _model.PrevABProfilesXmlTreeModel = new XmlTreeModel();
            // Profiles load into their own tree model, separate from the page's option tree.
            _model.PrevABProfilesXmlTreeModel.LoadFromXmlData(_model.PreviousABVersionsDefaultOptionSetXml.Tag.ToString(), InstallationMode.Maintenance, null);

            // Merging into the page's tree happens only after the profile tree is loaded.
            SelectOldAbProfiles();
        }

        /// <summary>
        /// This method selects the Old AB profiles in new profiles tree view.
        /// </summary>
        private void SelectOldAbProfiles()
        {
            if (_model.PrevABProfilesXmlTreeModel == null 
                || _model.PrevABProfilesXmlTreeModel.XmlModelNodes == null)
            {
                return;
            }

            // Fills the profile options' flat lists first, but only when the controlling flag is
            // set; see SetAllOptionsForPrevABProfiles.
            SetAllOptionsForPrevABProfiles();

            foreach (IXmlTreeModelNode prevVersionOption in _model.PrevABProfilesXmlTreeModel.XmlModelNodes)
            {
                if (prevVersionOption.Children == null
                    || !prevVersionOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    continue;
                }

                List<IXmlTreeModelNode> oldCompNodes = prevVersionOption.Children.ToList().FindAll(x => (x.GetType() == typeof(CompXmlTreeModelNode)));

                if (oldCompNodes == null || !oldCompNodes.Any())
                {
                    continue;
                }

                // Profiles without any installed component are not merged.
                bool isAnyCompInstalled = (prevVersionOption as OptionXmlTreeModelNode).IsAnyComponentIsInstalled();
                if (!isAnyCompInstalled)
                {
                    continue;
                }

                foreach (IXmlTreeModelNode oldVerComp in oldCompNodes)
                {
                    // Each previous component lists the IDs of current options it belongs to.
                    foreach(var optionGuid in oldVerComp.OptionGuidsList) // T648031
                    {
                        // Each ID is parsed with new Guid; IDs not found in the current tree are
                        // skipped.
                        OptionXmlTreeModelNode matchedOption = _model.XmlTvModel.GetAllOptions().FirstOrDefault(x => x.ID == new Guid(optionGuid)) as OptionXmlTreeModelNode;

                        if (matchedOption == null)
                        {
                            continue;
                        }

                        ////Propagating the old profile components check box IsChecked state to the current profile's matching option id

                        oldVerComp.IsChecked = matchedOption.IsChecked; 

                        // The component takes the matched option's IsChecked first, and is
                        // attached only if the option has no child with that ID yet.
                        if (!matchedOption.Children.Any(x => x.ID == oldVerComp.ID))
                        {
                            matchedOption.Children.Add(oldVerComp);
                            oldVerComp.IsPrevious = true;
                            (prevVersionOption as OptionXmlTreeModelNode).SetPrevABVersionsIsCheckedState(_model.WorkflowType);

                            // The matched option's check state and image are updated only when a
                            // new component was attached.
                            this.UpdatePrevABVersionProfileStates(matchedOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method will update the Profile tree view's state depending on the Old AB profiles States 
        /// </summary>
        /// <param name="newVerOption">New version of the AB or Profile</param>
        private void UpdatePrevABVersionProfileStates(OptionXmlTreeModelNode newVerOption)
        {
            // Nothing changes unless the option has an installed component.
            if (newVerOption.IsAnyComponentIsInstalled())
            {
                // Modify only moves Unchecked to Checked, so it stays editable. Other workflows
                // lock the option as AlwaysChecked.
                if (_model.WorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    if (newVerOption.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked)
                    {
                        newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                    }
                }
                else
                {
                    newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;
                }

                // Recomputes the option image from its component children, including the attached
                // previous-version components.
                newVerOption.ImgNamesList = GetOptionImageStatus(newVerOption.Children.ToList().FindAll(x => (x.GetType() == typeof(CompXmlTreeModelNode))));
            }
        }

        /// <summary>
        /// This method shows the updated action description for all the parent nodes of the selected option.
        /// </summary>
        public void ShowUpdatedActionDescription()
        {
            // All six flags start Collapsed. Each one is made Visible below only if some component
            // carries that image; UpdateAvailable is never made Visible here.
            OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateAvailable = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired= "Collapsed";

            // Components of every option in the page's tree are checked.
            IList<IXmlTreeModelNode> allComponents = _model.XmlTvModel.GetAllOptionsComponents(false);

            if (allComponents.Any(x => x.ImgNamesList.Contains("NewVersion")))
                OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Visible";
            if (allComponents.Any(x => x.ImgNamesList.Contains("NotInstalled")))
                OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Visible";
            if (allComponents.Any(x => x.ImgNamesList.Contains("UpToDate")))
                OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Visible";
            if (allComponents.Any(x => x.ImgNamesList.Contains("Downloaded")))
                OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Visible";
            if (allComponents.Any(x => x.ImgNamesList.Contains("UpdateRequired")))
                OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired = "Visible";
        }

        /// <summary>
        /// Validates the selected options for any conflicting options.
        /// </summary>
        /// <returns>Returns true if no conflicting options are selected.</returns>
        public bool ValidateOptionSelection()
        {
            // When the flag is set, no check runs and the method returns true.
            if (!InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                Guid packageGuidCE = new Guid("{ee5d68d8-133f-4e33-869a-1c7064b53d1f}");    // zenon CE option
                Guid packageGuidRE = new Guid("{257730b8-94c8-4063-b7cb-d91f98c01158}");    // zenon RE option

                // These count checked children of the two options with the IDs above. Each match
                // overwrites the count, so the last match in the walk decides it.
                int enableNodesCountCE = 0;
                int enableNodesCountRE = 0;

                foreach (IXmlTreeModelNode mainParent in _model.XmlTvModel.XmlModelNodes)
                {
                    // AllOptionsList must be set on every root node.
                    foreach (IXmlTreeModelNode option in mainParent.AllOptionsList)
                    {
                        if (option.ID == packageGuidCE)
                        {
                            enableNodesCountCE = option.Children.Count(x => x.IsChecked);
                        }
                        else if (option.ID == packageGuidRE)
                        {
                            enableNodesCountRE = option.Children.Count(x => x.IsChecked);
                        }
                    }
                }

                // Rejects checked children under both options, or more than one under either. For
                // example, counts 1 and 0 pass, while counts 2 and 0, or 1 and 1, fail.
                if ((enableNodesCountCE != 0 && enableNodesCountRE != 0) || enableNodesCountCE > 1 || enableNodesCountRE > 1)
                {
                    // show the message box 
                    Utility.ShowErrorDialog(Properties.Resources.Err_Msg_MutlipleZenonEditionsSelected, null);
                    // Returns false after the error dialog is shown.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method saves the option info in to a local xml.
        /// </summary>
        public void SaveOptionData()
        {
            try
            {
                // Reads the Tag of the selected current set, so UpdateCurrentOptionSetXmlInfo must
                // have stored it at that index.
                int selectedOptionSetIndex = _model.SelectedOptionSetIndex;
                string optionInfo = _model.CurrentOptionSetXmlInfo[selectedOptionSetIndex].Tag.ToString();
                // The style sheet path is built from the documents folder.
                string xslPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                _model.OutputXmlData = Utility.GetXslTransformedOutputData(optionInfo, xslPath);
                // This second transform runs on the first transform's output. Any failure is
                // logged and leaves OutputXmlData unchanged or only partly set.
                _model.OutputXmlData = Utility.GetXslTransformedOutputData(_model.OutputXmlData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);
            }
            catch (Exception ex)
            {
                // Errors are only logged; callers get no signal.
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// This method gets the required disk space.
        /// </summary>
        /// <returns></returns>
        public long GetRequiredDiskSpace()
        {
            // Returns 0 when the calculation throws.
            long totalDiskSpaceInBytes = 0;
            try
            {
                IList<IXmlTreeModelNode> allCompList = _model.XmlTvModel.GetAllOptionsComponents(false);

                // The sum is computed by PagesUtility from every component and the workflow type.
                totalDiskSpaceInBytes = PagesUtility.GetRequiredDiskSpace(allCompList, _model.WzdWorkflowType);
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }

            return totalDiskSpaceInBytes;
        }

        /// <summary>
        /// This method sets all options for the complete options list in XmlTreeModelnodes
        /// </summary>
        public void SetAllOptionsList()
        {
            try
            {
                // Options whose list is null or empty get the page's full flat list; lists that
                // are already set are kept.
                IList<IXmlTreeModelNode> allOptionsList = _model.XmlTvModel.GetAllOptions();

                foreach (var item in allOptionsList)
                {
                    if (item.AllOptionsList == null || !item.AllOptionsList.Any())
                    {
                        item.AllOptionsList = allOptionsList;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to the log's handler instead of propagating.
                Log.Detailed.HandleException(ex);
            }
        }

        /// <summary>
        /// This method sets all options for the complete options list in Old AB B profile's XmlTreeModelnodes
        /// </summary>
        public void SetAllOptionsForPrevABProfiles()
        {
            try
            {
                // Runs only when the controlling flag is set and the profile tree has root nodes.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    if (_model.PrevABProfilesXmlTreeModel != null &&
                        _model.PrevABProfilesXmlTreeModel.XmlModelNodes != null && _model.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                    {
                        IList<IXmlTreeModelNode> allOptionsList = _model.PrevABProfilesXmlTreeModel.GetAllOptions();

                        foreach (var item in allOptionsList)
                        {
                            if (item.AllOptionsList == null || !item.AllOptionsList.Any())
                            {
                                item.AllOptionsList = allOptionsList;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
            }
        }
        #endregion Public methods
    }
}
