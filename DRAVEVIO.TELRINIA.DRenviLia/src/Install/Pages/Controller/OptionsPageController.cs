/*
 * Builds and maintains the data behind the installer's options page. The constructor creates an
 * OptionsPageModel and fills it. Each OptionSetDocument is turned, through recursive calls to
 * GetOptionXmlNodeData, into option and component nodes that carry status image names and
 * pre-selection check states. Those nodes are serialized into an XML string kept in an
 * OptionSetXmlModel's Tag. Components of previous products are packed into a separate option set,
 * and offline workflows also load a tree from a file beside the executable. The view later calls
 * LoadXmlTreeViewControl to parse the selected set's XML into XmlTvModel and bind it, then
 * validates, saves or sizes the selection.
 */
using System;
using System.Windows.Threading;
using System.Data;
using System.Drawing;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Core;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
using DRAVEVIO.TELRINIA.DRenviLia.ProxyConfigurationManager;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Properties;
using SubOption = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.SubOption;
using OptionPreselectionEnumType = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.OptionPreselectionEnumType;
using OptionDependency = DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel.OptionDependency;


namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Controller
{
    // Options page controller class
    public class OptionsPageController
        
    {   
        #region Members
        // Get version checker instance from core to check for update & file hash for packages downloaded
        private IVersionChecker1 _versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
        #endregion

        #region Properties
        // Options Model property
        public OptionsPageModel Model
        {
            get
            {
                return _model;
            }
        }
        /// <summary>
        /// Backing field for Model. It is assigned only in the constructor, because Model has no
        /// setter, so one model instance lives as long as the controller.
        /// </summary>
        private OptionsPageModel _model;

        /// <summary>
        /// View property
        /// </summary>
        public OptionsPageView View
        {
            get { return _view; }
            set { _view = value; }
        }
        /// <summary>
        /// Set from outside through View. LoadXmlTreeViewControl reads the combo box, labels and
        /// tree from it, so a view must be assigned before that call.
        /// </summary>
        private OptionsPageView _view;
        #endregion

        #region Constructor
        // The parameterised constructer.
        public OptionsPageController(IList<OptionSetDocument> optSetList, WizardWorkflowTypes workflowType)
        {
            // Initialize the model
            _model = new OptionsPageModel(workflowType);
            // Gives the model a reference back to this controller before InitModel starts filling
            // the model's lists.
            _model.Controller = this;

            // load contents to the model
            InitModel(optSetList, workflowType);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Initializes model. 
        /// Invoked from OptionsPageController.
        /// </summary>
        private void InitModel(IList<OptionSetDocument> optSetList,
            WizardWorkflowTypes workflowType)
        {
            // WorkflowTypes is static on OptionSetXmlModel, so the value written here applies to
            // every OptionSetXmlModel in the process, not only to those this controller creates.
            OptionSetXmlModel.WorkflowTypes = workflowType;
            // Starts empty so that workflows outside the four cases below still pass a valid empty
            // list on. LoadPreviousABVersionsDefaultOptionSetXml then serializes nothing and
            // leaves PreviousABVersionsDefaultOptionSetXml unchanged.
            IList<PreviousProductInfo> cbpOpnCompsLst = new List<PreviousProductInfo>();
            // Identify workflow and charge method acccordingly
            switch (workflowType)
            {
                // Only these four workflows read previous-product components.
                // OfflineProfileInstallation is not among them, so its offline preparation
                // receives the empty list.
                case WizardWorkflowTypes.InstallPackage:
                case WizardWorkflowTypes.OfflineInstallation:
                case WizardWorkflowTypes.InstallProfile:
                case WizardWorkflowTypes.ModifyProfile:
                    cbpOpnCompsLst = InstallerDataMgr.Instance.GetAllCbpOpnComponents();
                    break;                

                default:
                    break;
            }
            // Load the optionset group to model 
            LoadDefaultOptionSetXmlInfo(optSetList);

            // the component from old product will appear within modify workflow(customize page), which is, show previous AB versions
            LoadPreviousABVersionsDefaultOptionSetXml(cbpOpnCompsLst);

            // if workflow type is an offline installation, the data needed for XmlTreeModel 
            // is read from OfflineInstallationData.xml     
            if (workflowType == WizardWorkflowTypes.OfflineInstallation ||
                workflowType == WizardWorkflowTypes.OfflineProfileInstallation)
            {
                // Runs after LoadDefaultOptionSetXmlInfo because the offline loader looks up a
                // regular option set by name in DefaultOptionSetXmlInfo. It also runs after the
                // previous-version set is built, and for OfflineInstallation it replaces that set
                // with one rebuilt from the offline tree.
                PrepareOfflineInstallation(workflowType, cbpOpnCompsLst);
            }

            // Called last, once every list on the model has been filled by the steps above.
            _model.ResetModelData();
        }

        /// <summary>
        /// Prepare offline installation
        /// Invoked from InitModel(IList<OptionSetDocument> optSetList).
        /// </summary>
        private void PrepareOfflineInstallation(WizardWorkflowTypes workflowType, IList<PreviousProductInfo> prevAbVerOptions)
        {
            // Replaces DefaultOptionSetXmlInfo with the single option set read from the offline
            // file, so the tree walked below is the offline one held in XmlTvModel.
            LoadOfflineDefaultOptionSetXmlInfo();

            // The flattened option list is handed to the first root node only; SetAllOptionsList
            // later fills any other option whose AllOptionsList is still empty.
            IList<IXmlTreeModelNode> allOptions = _model.XmlTvModel.GetAllOptions();
            if (allOptions != null)
            {
                // Assumes XmlTvModel has at least one root node once options were found; index 0
                // throws otherwise.
                _model.XmlTvModel.XmlModelNodes[0].AllOptionsList = allOptions;

                foreach (IXmlTreeModelNode optionItem in allOptions)
                {
                    // Get the components of particular option
                    IList<IXmlTreeModelNode> optionComps = _model.XmlTvModel.GetComponents(optionItem);
                    if (optionComps != null && optionComps.Any())
                    {
                        // Set all previous product components image name                                                
                        foreach (IXmlTreeModelNode comp in optionComps)
                        {
                            // Uses the Guid/version overload, which adds only an install-status
                            // image and only in the two offline workflows. No "Downloaded" image
                            // is produced on this path.
                            comp.ImgNamesList = GetComponentImageStatus(comp.ID, comp.Version);
                        }
                        // Set option image name
                        optionItem.ImgNamesList = GetOptionImageStatus(optionComps);
                    }
                }                
            }

            // if its offline modify workflow set IsChecked and update installation status message of prev ab verion options's components
            if (workflowType == WizardWorkflowTypes.OfflineInstallation)
            {                
                // Only OfflineInstallation rebuilds the previous-version option set from the
                // offline tree. OfflineProfileInstallation keeps whatever the online loader
                // produced.
                LoadOfflineDefaultCbpComponentXmlInfo(prevAbVerOptions);
            }            
        }

        #region Methods to manipulate XmlModel and update tree view 

        /// <summary>
        /// Loads "Previous ab versions" as default data.
        /// </summary>
        private void LoadPreviousABVersionsDefaultOptionSetXml(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            // Starts a fresh document whose Product root carries the installer's product name and
            // this application's version, the same skeleton every option-set XML in this class
            // uses.
            XMLParameters optionXml = new XMLParameters();
            optionXml.LoadXmlString("<Product></Product>");
            optionXml.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
            optionXml.WriteAttribute("/Product//@version", Application.ProductVersion);           
            IList<OptionXmlTreeModelNode> prevOptionList = new List<OptionXmlTreeModelNode>();
            OptionSetXmlModel defaultPreviousOldOptionSetXmlInfo = new OptionSetXmlModel();
            // Writes the empty OptionSet element first, so that each option can later be
            // serialized to /Product/OptionSet/Option[n].
            defaultPreviousOldOptionSetXmlInfo.SerializeToXml(optionXml, "/Product/OptionSet");
            // XPath positions are 1-based, so the first serialized option goes to Option[1].
            int nodeIndex = 1;

            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList)
            {
                // A previous product without components produces no option node at all. The second
                // loop then finds no match by name and skips it.
                if (previousReleaseOption.LstComponents == null || previousReleaseOption.LstComponents.Count == 0)
                {
                    continue;
                }
                OptionXmlTreeModelNode oldProfileOption = new OptionXmlTreeModelNode();
                oldProfileOption.Name = previousReleaseOption.Name;
                // A new Guid is generated on every load, so these option IDs are not stable
                // between runs. That is why dependencies below are resolved by name and only then
                // turned into these fresh IDs.
                oldProfileOption.ID = Guid.NewGuid();
                oldProfileOption.Version = previousReleaseOption.Version.ToString();

                foreach (IInstallerCbpComponent cbpInstallerComp in previousReleaseOption.LstComponents)
                {
                    // Copies each installed component into a component node. OptionGuidsList holds
                    // the IDs of current options the component belongs to, or null when it has
                    // none. IncludePreviousABVersionsComponents and SelectOldAbProfiles use that
                    // list to attach the component to current options.
                    IXmlTreeModelNode compXmlNode = new CompXmlTreeModelNode
                    {
                        ID = cbpInstallerComp.Id,
                        Name = cbpInstallerComp.Name,
                        Version = cbpInstallerComp.Version,
                        Description = cbpInstallerComp.Description,
                        Type = cbpInstallerComp.GetType().ToString(),
                        OptionGuidsList = (cbpInstallerComp.OptionIds != null && cbpInstallerComp.OptionIds.Count() > 0) ? cbpInstallerComp.OptionIds.ToList() : null,
                        ImgNamesList = GetComponentImageStatus(cbpInstallerComp)
                    };
                    oldProfileOption.Children.Add(compXmlNode);
                }
                if (oldProfileOption.Children != null && oldProfileOption.Children.Any())
                {
                    // The option's image is derived only from its component children, with the
                    // priority rules of GetOptionImageStatus.
                    oldProfileOption.ImgNamesList = GetOptionImageStatus(oldProfileOption.Children.ToList().FindAll(new Predicate<IXmlTreeModelNode>(x => x.GetType() == typeof(CompXmlTreeModelNode))));
                }
                
                // An empty dependency collection, so later code can enumerate it without a null
                // check. Previous-product options carry their links in OptionDependencyGuidList
                // instead.
                oldProfileOption.OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>();               
                
                prevOptionList.Add(oldProfileOption);
            }

            // Setting all prevOption dependencies with respective options 
            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList)
            {
                // nodeIndex only advances when an option is actually serialized, so skipped
                // products leave no gaps. For products A (no components), B and C, B is written to
                // Option[1] and C to Option[2].
                string optionXpath = String.Format("/Product/OptionSet/Option[{0}]", nodeIndex.ToString());
                // Matches by name, so if two previous products share a name, both iterations find
                // and serialize the first node.
                OptionXmlTreeModelNode oldProfileOption = prevOptionList.ToList().Find(new Predicate<OptionXmlTreeModelNode>(x => x.Name.Equals(previousReleaseOption.Name)));

                if (oldProfileOption == null)
                {
                    continue;
                }

                // setting all prev option dependency guids collection by matching name with available prev options
                // Checking the previous option dependencies from old AB version
                oldProfileOption.OptionDependencyGuidList = new List<string>();                
                if (previousReleaseOption.Dependency != null)
                {
                    foreach (PreviousProductInfo dependency in previousReleaseOption.Dependency)
                    {
                        OptionXmlTreeModelNode depFoundProfileOption = prevOptionList.ToList().Find(new Predicate<OptionXmlTreeModelNode>(x => x.Name.Equals(dependency.Name)));
                        if (depFoundProfileOption != null)
                        {
                            // A dependency named twice by the old product is recorded only once.
                            if (!oldProfileOption.OptionDependencyGuidList.Contains(depFoundProfileOption.ID.ToString()))
                            {
                                oldProfileOption.OptionDependencyGuidList.Add(depFoundProfileOption.ID.ToString());
                            }
                        }                        
                    }
                }

                oldProfileOption.IsPrevious = true;
                // Marked as previous before serializing, so the flag is part of the XML that
                // LoadOldAbProfilesModel later parses.
                oldProfileOption.SerializeToXml(optionXml, optionXpath);

                // Tag is reassigned with the whole document after every option, so after the loop
                // it holds the complete set.
                defaultPreviousOldOptionSetXmlInfo.Tag = optionXml.XmlData;

                nodeIndex++;
            }

            //load the prev option set to model
            if (cbpOpnComponentList != null && cbpOpnComponentList.Count > 0)
            {
                // With an empty input list the model's previous value is kept rather than cleared.
                _model.PreviousABVersionsDefaultOptionSetXml = defaultPreviousOldOptionSetXmlInfo;
            }

            // In a silent install that asks for all previous products, the collected options are
            // merged straight into the selected option set, because no user will tick them on the
            // page.
            if (CommandLineArgument.Instance.IsInstallationSilent && CommandLineArgument.Instance.IsAllPreviousProductChecked)
            {
                SetOptionSetForSilentInstall(prevOptionList);
            }
        }

        /// <summary>
        /// Replaces the option set list with one set: the command-line-selected set, reloaded and
        /// extended with previous-product components. Any exception is logged and the install
        /// continues. If the failure happens before the list is replaced, DefaultOptionSetXmlInfo
        /// stays as loaded.
        /// </summary>
        private void SetOptionSetForSilentInstall(IList<OptionXmlTreeModelNode> previousABVersionOptionsList)
        {
            try
            {
                XmlTreeModel silentModeCurrentProfile = null;
                // Maps the command-line option set to a position in DefaultOptionSetXmlInfo. The
                // value -1 means no set has the expected name, which Require is asked to reject.
                int optionSetIndex = GetOptionsetSelectedIndex();
                Log.Detailed.Require(!optionSetIndex.Equals(-1), Resources.Error_Msg_InvalidOpnSet);
                // The Tag holds the serialized XML text of the set, which is parsed directly as
                // data by LoadFromXmlData.
                string currentSelectedOptionSetXmlDataPath = _model.DefaultOptionSetXmlInfo[optionSetIndex].Tag.ToString();
                silentModeCurrentProfile = new XmlTreeModel();
                silentModeCurrentProfile.LoadFromXmlData(currentSelectedOptionSetXmlDataPath,
                    InstallationMode.Install,
                    null);
                IncludePreviousABVersionsComponents(silentModeCurrentProfile, previousABVersionOptionsList);
                // After this, DefaultOptionSetXmlInfo has exactly one entry. A later
                // GetOptionsetSelectedIndex therefore searches a one-element list by name.
                _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();
                // Regenerates OptionSetXmlInfo from the edited tree, so the added entry contains
                // the components just attached.
                silentModeCurrentProfile.SaveAsXmlRawData(InstallationMode.Install, false);
                _model.DefaultOptionSetXmlInfo.Add(silentModeCurrentProfile.OptionSetXmlInfo);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error when checking all previousproduct components in silent installation mode. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Attaches each previous-product component to every current option it names that is
        /// checked in the given tree. It also marks that component checked and previous. Components
        /// with no option IDs are skipped.
        /// </summary>
        private void IncludePreviousABVersionsComponents(XmlTreeModel silentXtm, IList<OptionXmlTreeModelNode> prevABOptions)
        {
            if (prevABOptions == null)
            {
                Log.Detailed.LogWarning("Previous AB Versions Options are NULL during silent installtion.");
                return;
            }
            foreach (OptionXmlTreeModelNode prevOption in prevABOptions)
            {
                // Options made only of sub-options or with no children contribute nothing.
                if ((prevOption.Children == null) || !prevOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    continue;
                }

                List<IXmlTreeModelNode> comps = prevOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));

                foreach (IXmlTreeModelNode comp in comps)
                {
                    if (comp.OptionGuidsList == null)
                    {
                        continue;
                    }

                    foreach (string optionId in comp.OptionGuidsList)
                    {
                        // The option lookup is repeated for every ID. An ID string that is not a
                        // valid Guid makes new Guid throw a FormatException, which reaches the
                        // catch in SetOptionSetForSilentInstall.
                        IXmlTreeModelNode optionInXmlTree = silentXtm.GetAllOptions().FirstOrDefault(x => x.ID == new Guid(optionId));
                        // Example: a component listing options g1 and g2, where only g1 is
                        // checked, is added under g1 alone. If both are checked, the same node
                        // object is added under both.
                        if ((optionInXmlTree != null) && optionInXmlTree.IsChecked)
                        {
                            comp.IsChecked = true;
                            comp.IsPrevious = true;
                            optionInXmlTree.Children.Add(comp);                            
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Rebuilds the previous-version option set from the offline tree rather than from fresh
        /// component nodes. Each previous product becomes an option whose children are the offline
        /// tree's own component nodes marked previous that match its components by ID and version.
        /// Only options with at least one match are serialized.
        /// </summary>
        private void LoadOfflineDefaultCbpComponentXmlInfo(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            // Collects component nodes from the offline tree loaded into XmlTvModel.
            IList<IXmlTreeModelNode> allComps = _model.XmlTvModel.GetAllOptionsComponents(false);
            // Keeps only components whose IsPrevious renders as "true" in any letter case.
            List<IXmlTreeModelNode> previousCompsList = allComps.ToList().Where(x => x.IsPrevious.ToString().ToLower() == "true").ToList();
            XMLParameters optionXml = new XMLParameters();
            optionXml.LoadXmlString("<Product></Product>");
            optionXml.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
            optionXml.WriteAttribute("/Product//@version", Application.ProductVersion);

            IList<OptionXmlTreeModelNode> prevOptionList = new List<OptionXmlTreeModelNode>();
            OptionSetXmlModel defaultPreviousOldOptionSetXmlInfo = new OptionSetXmlModel();            
            defaultPreviousOldOptionSetXmlInfo.SerializeToXml(optionXml, "/Product/OptionSet");
            int nodeIndex = 1;

            // ToList iterates over a snapshot of the input list.
            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList.ToList())
            {
                if (previousReleaseOption.LstComponents == null || !previousReleaseOption.LstComponents.Any())
                {
                    continue;
                }
                OptionXmlTreeModelNode oldProfileOption = new OptionXmlTreeModelNode();
                oldProfileOption.Name = previousReleaseOption.Name;
                oldProfileOption.ID = Guid.NewGuid();
                oldProfileOption.Version = previousReleaseOption.Version.ToString();
                // Starts hidden and becomes visible only when at least one offline component
                // matches. Hidden options never enter prevOptionList and so are never serialized.
                oldProfileOption.Visibility = false;
                
                foreach (IInstallerCbpComponent cbpInstallerComp in previousReleaseOption.LstComponents)
                {
                    // below check component is ib all options and implementing in the prev option
                    IXmlTreeModelNode matchedCompXmlNode = previousCompsList.FirstOrDefault(x => x.ID == cbpInstallerComp.Id && x.Version == cbpInstallerComp.Version);
                    
                    if (matchedCompXmlNode != null)
                    {
                        // Guards against adding the same component twice when the product lists it
                        // more than once.
                        if (!oldProfileOption.Children.Any(x => x.ID == matchedCompXmlNode.ID))
                        {
                            // This is the node object from the offline tree itself. It now also
                            // sits under this option, so the IsPrevious flag set next is seen
                            // through both places.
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
                    // Image comes from the matched component children only.
                    oldProfileOption.ImgNamesList = GetOptionImageStatus(oldProfileOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)));
                }

                if (oldProfileOption.Visibility)
                {
                    if(!prevOptionList.Any(x => x.ID == oldProfileOption.ID))
                        prevOptionList.Add(oldProfileOption);
                }
            }

            // Setting all prevOption dependencies with respective options 
            foreach (PreviousProductInfo previousReleaseOption in cbpOpnComponentList.ToList())
            {
                // As in the online loader, positions advance only for serialized options, so the
                // XML has no gaps.
                string optionXpath = String.Format("/Product/OptionSet/Option[{0}]", nodeIndex.ToString());
                OptionXmlTreeModelNode oldProfileOption = prevOptionList.ToList().Find(new Predicate<OptionXmlTreeModelNode>(x => x.Name.Equals(previousReleaseOption.Name)));

                if (oldProfileOption == null)
                {
                    continue;
                }


                // setting all prev option dependency guids collection by matching name with available prev options
                // Checking the previous option dependencies from old AB version
                oldProfileOption.OptionDependencyGuidList = new List<string>();
                if (previousReleaseOption.Dependency != null)
                {
                    foreach (PreviousProductInfo dependency in previousReleaseOption.Dependency)
                    {
                        OptionXmlTreeModelNode depFoundProfileOption = prevOptionList.ToList().Find(new Predicate<OptionXmlTreeModelNode>(x => x.Name.Equals(dependency.Name)));
                        if (depFoundProfileOption != null)
                        {
                            if (!oldProfileOption.OptionDependencyGuidList.Contains(depFoundProfileOption.ID.ToString()))
                            {
                                oldProfileOption.OptionDependencyGuidList.Add(depFoundProfileOption.ID.ToString());
                            }
                        } 
                    }
                }                

                // Unlike the online loader, offline previous options are written as Selected.
                oldProfileOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Selected;
                oldProfileOption.IsPrevious = true;
                oldProfileOption.SerializeToXml(optionXml, optionXpath);                             

                defaultPreviousOldOptionSetXmlInfo.Tag = optionXml.XmlData;                

                nodeIndex++;
            }

            //load the prev option set to model
            if (previousCompsList != null && previousCompsList.Any())
            {
                _model.PreviousABVersionsDefaultOptionSetXml = defaultPreviousOldOptionSetXmlInfo;
            }
            else
            {
                _model.PreviousABVersionsDefaultOptionSetXml = null;
            }
        }

        /// <summary>
        /// Prepares Option set info.        
        /// </summary>
        void LoadDefaultOptionSetXmlInfo(IList<OptionSetDocument> optSetList)
        {
            // Resets both collections, so a second call discards everything built before.
            _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>(); // e.g.Basic Edition, StandardEdition, PremiumEdition
            _model.AllOptionsDictionary = new Dictionary<Guid, IList<IXmlTreeModelNode>>();

            // With a null list both collections stay empty and SetPreSelection is not run.
            if (optSetList != null)
            {
                optSetList.ToList().ForEach(optionSet =>
                {
                    // Each option set gets its own XML document with the same Product root
                    // skeleton.
                    XMLParameters optionXml = new XMLParameters();
                    optionXml.LoadXmlString("<Product></Product>");
                    optionXml.WriteAttribute("/Product//@name", InstallerProductResources.ProductName);
                    optionXml.WriteAttribute("/Product//@version", Application.ProductVersion);

                    OptionSetXmlModel optionSetXml = new OptionSetXmlModel
                    {
                        ID = optionSet.ID,
                        Name = optionSet.Name,
                        Version = optionSet.Version,
                        Description = optionSet.Description,
                        Type = optionSet.GetType().ToString()
                    };
                    // The option set element is written before its options, so their XPaths under
                    // /Product/OptionSet resolve.
                    optionSetXml.SerializeToXml(optionXml, "/Product/OptionSet");

                    // nodeIndex is passed by reference so the custom-package option lands right
                    // after the last regular one. With three options at Option[1] to Option[3],
                    // nodeIndex ends at 4 and the custom package goes to Option[4].
                    int nodeIndex = 1;                    
                    // Read option set data from raw data through the cache
                    GetXMLValueForSerialization(optionSet, ref nodeIndex, optionXml);

                    CustomerPackageIncludeInModifyWorkFlow(nodeIndex, optionXml);
                    
                    // The complete XML string is kept in Tag. LoadXmlTreeViewControl parses it
                    // again when this set is chosen in the combo box.
                    optionSetXml.Tag = optionXml.XmlData;
                    this._model.DefaultOptionSetXmlInfo.Add(optionSetXml);
                });
                // Runs once after every set's options are registered in AllOptionsDictionary, so
                // pre-selection covers all sets.
                SetPreSelection();
            }
        }

        /// <summary>
        /// Prepares Option set info for offine installation.        
        /// </summary>
        private void LoadOfflineDefaultOptionSetXmlInfo()
        {
            // The offline data file is expected beside the executable. If it is missing,
            // XmlTvModel keeps its current contents and the name lookup below uses them.
            string offlineXmlDocPath = System.IO.Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");
            if (System.IO.File.Exists(offlineXmlDocPath))
            {
                _model.XmlTvModel.LoadFromXml(offlineXmlDocPath, InstallationMode.Install);
            }
            // First throws InvalidOperationException when no regular option set has the same name
            // as the offline one.
            OptionSetXmlModel offlineOptSetXmlModel = _model.DefaultOptionSetXmlInfo.Where(x => x.Name.Equals(_model.XmlTvModel.OptionSetXmlInfo.Name)).First();
            _model.OfflineXmlTreeModel = new XmlTreeModel();
            // OfflineXmlTreeModel holds the tree of the regular set whose name matches the offline
            // set, parsed from its stored XML.
            _model.OfflineXmlTreeModel.LoadFromXmlData(offlineOptSetXmlModel.Tag.ToString(), InstallationMode.Install, null);
            // From here on only the offline file's set remains. For the offline workflows
            // GetOptionsetSelectedIndex falls back to index 0 when its name search fails.
            _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel> { _model.XmlTvModel.OptionSetXmlInfo };
        }
        
        /// <summary>
        /// Turns each top-level sub-option of the set into an option node tree, adjusts check
        /// states and dependency data, and serializes each one to consecutive Option[n] positions.
        /// It then registers the flattened options under the set's ID in AllOptionsDictionary.
        /// nodeIndex comes back one past the last written position.
        /// </summary>
        private void GetXMLValueForSerialization(OptionSetDocument optionSet, ref int nodeIndex, XMLParameters xmlParams)
        {
            // A set with no sub-options serializes nothing and gets no dictionary entry.
            // LoadXmlTreeViewControl then passes a null options list for it.
            if (optionSet.OptionSetXML.SubOption != null)
            {
                IList<IXmlTreeModelNode> optionXmlNodeDataCol = new List<IXmlTreeModelNode>();
                // optionset consist of options which has components and suboptions
                foreach (SubOption subOption in optionSet.OptionSetXML.SubOption)
                {
                    // IDs are compared as Guids and versions as parsed System.Version values, so
                    // surrounding spaces are ignored. "1.2" matches "1.2" but not "1.2.0", since
                    // Version treats a missing build number as different. A malformed ID or
                    // version throws.
                    OptionDocument optionInfo = optionSet.OptionDocumentList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && 
                        System.Version.Parse(subOption.Version.Trim()) == System.Version.Parse(opnDoc.Version.Trim()));

                    if (optionInfo != null)
					{                    
                        // ActionDescriptionModelInstance is static and replaced before each
                        // top-level option. The instance left after loading is the one
                        // ShowUpdatedActionDescription edits.
                        OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel();                                                
                        IXmlTreeModelNode optionXmlNodeData = GetOptionXmlNodeData(subOption, optionInfo, null);
                        optionXmlNodeDataCol.Add(optionXmlNodeData);
                    }
                }

                if (optionXmlNodeDataCol.ToList().Count > 0)
                {
                    foreach (IXmlTreeModelNode optionXmlNodeData in optionXmlNodeDataCol)
                    {
                        string optionXpath = String.Empty;
                        // Each top-level option is written to its own position, for example the
                        // second one to /Product/OptionSet/Option[2].
                        optionXpath = String.Format("/Product/OptionSet/Option[{0}]", nodeIndex.ToString());    // each option is indexed                      
                        var options = new List<IXmlTreeModelNode>();
                        // Flattens this option and all nested sub-options in depth-first order;
                        // component nodes are not included.
                        GetAllSubOptions(optionXmlNodeData, ref options);

                        // Gives the top-level node the flattened options of the whole set, which
                        // dependency resolution below searches. The list is rebuilt per top-level
                        // option, and the loop after serialization replaces them all with one
                        // shared list.
                        optionXmlNodeData.AllOptionsList = GetAllOptions(optionXmlNodeDataCol);

                        foreach (var item in options)
                        {
                            // In ModifyProfile, an option that is neither locked nor pre-set to
                            // NotSelected becomes checked when any of its direct components is
                            // reported as installed.
                            if (_model.WzdWorkflowType == WizardWorkflowTypes.ModifyProfile)
                            {
                                if (item.OptionPreSelectionType != OptionPreselectionEnumType.SelectedLocked && item.OptionPreSelectionType != OptionPreselectionEnumType.NotSelected)
                                {
                                    if (GetChildInstalledStatus(item))
                                    {
                                        if (!item.IsChecked)
                                        {
                                            item.IsChecked = true;
                                        }
                                    }
                                }                                                       
                            }

                            // Resolved after the check state is settled, because
                            // GetOptionDependencyData only updates dependency targets of checked
                            // options.
                            GetOptionDependencyData(item, optionXmlNodeData.AllOptionsList);
                        }
                        
                        // Serialized only after all changes above, so the XML carries the final
                        // check states and dependency IDs.
                        optionXmlNodeData.SerializeToXml(xmlParams, optionXpath);
                        nodeIndex = nodeIndex + 1;
                    }
                }

                // Fill all memoery pool with opt xml tree to be checked
                var optionXmlTreeModel = GetAllOptions(optionXmlNodeDataCol);
                // Dictionary.Add throws ArgumentException if two option sets share an ID.
                _model.AllOptionsDictionary.Add(optionSet.ID, optionXmlTreeModel);
                foreach (var item in optionXmlTreeModel)
                {
                    // Every option node of the set now shares the same list instance, the one
                    // stored in the dictionary.
                    if (item is OptionXmlTreeModelNode)
                    {
                        (item as OptionXmlTreeModelNode).AllOptionsList = optionXmlTreeModel;
                    }
                }
                
            }
        }


        /// <summary>
        /// Applies each option's pre-selection type to its check state, across every option set in
        /// AllOptionsDictionary. Selected does not downgrade a locked or disabled-selected state,
        /// and also updates the option's parents. NotSelected unchecks, and SelectedLocked locks.
        /// Other types leave the state alone. It runs after the sets are loaded and again after
        /// every tree load.
        /// </summary>
        public void SetPreSelection()
        {
            // Iterate all option set from dictionary and set pre selection condition 
            foreach (var item in _model.AllOptionsDictionary.Keys)
            {                
                var xmlOptions = _model.AllOptionsDictionary[item];
                foreach (var option in xmlOptions)
                {
                    // Exact type comparison, so only plain OptionXmlTreeModelNode instances are
                    // handled; any derived type would be skipped.
                    if (option.GetType() != typeof(OptionXmlTreeModelNode)) { continue; }                    
                    switch (option.OptionPreSelectionType)
                    {
                        // Default selection
                        case OptionPreselectionEnumType.Selected:
                            // If pre selection type is select but option is selectedlocked then don't update the nodecheckstate
                            if (option.NodeCheckState != XmlTreeModelNodeCheckStateTypes.SelectedLocked && 
                                option.NodeCheckState != XmlTreeModelNodeCheckStateTypes.HighLightedSelectedLocked && 
                                option.NodeCheckState != XmlTreeModelNodeCheckStateTypes.DisableSelected)
                            {
                                option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Selected;
                            }
                            (option as OptionXmlTreeModelNode).UpdateOptionParents(option.Parent);
                            break;

                        // Not selected
                        case OptionPreselectionEnumType.NotSelected:
                            option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                            break;

                        // Selected and not modifiable 
                        case OptionPreselectionEnumType.SelectedLocked:
                            option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.SelectedLocked;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens every option node under the given top-level nodes in depth-first order.
        /// Top-level A with sub-options B (which holds C) and D gives [A, B, C, D]. Non-option
        /// nodes at the top level are ignored.
        /// </summary>
        private IList<IXmlTreeModelNode> GetAllOptions(IList<IXmlTreeModelNode> optionNodes)
        {
            List<IXmlTreeModelNode> allOptionNodes = new List<IXmlTreeModelNode>();

            var optList = optionNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));
            foreach (var item in optList)
            {
                GetAllSubOptions(item, ref allOptionNodes);
            }
            return allOptionNodes as IList<IXmlTreeModelNode>;
        }

        private void GetAllSubOptions(IXmlTreeModelNode subOption, ref List<IXmlTreeModelNode> allOptionNodes)
        {
            // Adds the node before its children, which gives the pre-order result. Callers only
            // pass option nodes here.
            allOptionNodes.Add(subOption as OptionXmlTreeModelNode);
            // Stops at nodes with no option children; components are never descended into.
            if (subOption.Children == null || !subOption.Children.Any() || !subOption.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
            {
                return;
            }

            var childOption = subOption.Children.ToList()
                .FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));

            foreach (var item in childOption)
            {
                if (item is OptionXmlTreeModelNode)
                {
                    GetAllSubOptions(item, ref allOptionNodes);
                }
            }
        }

        /// <summary>
        /// True when any direct component child reports a status other than NotInstalled. Unknown
        /// counts too, which GetInstalledStatus returns when the checker gives no result.
        /// Components of nested sub-options are not considered. Example: children with NotInstalled
        /// and Unknown give true.
        /// </summary>
        private bool GetChildInstalledStatus(IXmlTreeModelNode xmlNode)
        {
            if (xmlNode != null && xmlNode.Children != null && xmlNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
            {
                var compChildList = xmlNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
                // set is checked state to true if any component is installed in modify scenario
                return compChildList.Any(item => GetInstalledStatus(item.ID.ToString(), item.Version) != ComponentInstalledStatus.NotInstalled);
            }

            return false;
        }

        /// <summary>
        /// Update all options data for dependency checking in view data context
        /// </summary>
        /// <param name="xmlTreeNode">TreeView UI node</param>
        public void GetOptionDependencyData(IXmlTreeModelNode xmlTreeNode, IList<IXmlTreeModelNode> allOptionsList)
        {
            if (xmlTreeNode == null || xmlTreeNode.OptionDependencyList == null || !xmlTreeNode.OptionDependencyList.Any())
            {
                return;
            }

            foreach (OptionDependency optionDependency in xmlTreeNode.OptionDependencyList)
            {
                // Targets missing from the list, or present only in another version, are skipped.
                // A dependency ID that is not a valid Guid throws.
                IXmlTreeModelNode optionNode = allOptionsList.FirstOrDefault(x => x.ID == new Guid(optionDependency.Id) && x.Version == optionDependency.Version);
                if (optionNode == null) continue;
                optionDependency.Name = optionNode.Name;

                StringBuilder sb = new StringBuilder();
                if (xmlTreeNode.IsChecked)
                {
                    if (!string.IsNullOrEmpty(optionNode.Tooltip))
                    {
                        // Builds a running list of dependents. Tooltip " X " plus node Y becomes "
                        // X  ,  Y ", while an empty tooltip becomes " Y ".
                        sb.Append(optionNode.Tooltip);
                        sb.Append(" ,  " + xmlTreeNode.Name + " ");                        
                    }
                    else
                    {
                        sb.Append(" " + xmlTreeNode.Name + " ");
                    }

                    optionNode.Tooltip = sb.ToString();

                    // we need pre selection condition to resolve dependency, for que-61006 as for para8;50003 ; 3;50002 we got preselection condition from opt_stp
                    if (optionNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.SelectedLocked)
                    {
                        // An active dependent selects its target; a disabled or unchecked
                        // dependent disables it. A locked target is never changed.
                        if (xmlTreeNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Disable && xmlTreeNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.UnChecked
                            && (int)xmlTreeNode.NodeCheckState != (-1))
                        {
                            optionNode.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Selected;
                        }
                        else
                        {
                            optionNode.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Disable;
                        }
                    }                    
                }
                optionNode.Tooltip = sb.ToString();

                // Dependency is single way so we need to check whether options exists in the list before adding
                if (!xmlTreeNode.OptionDependencyGuidList.Contains(optionDependency.Id))
                {
                    xmlTreeNode.OptionDependencyGuidList.Add(optionDependency.Id);
                }
            }
        }

        /// <summary>
        /// Both values are trimmed before the lookup. A null result from the version checker
        /// becomes Unknown rather than an exception.
        /// </summary>
        private ComponentInstalledStatus GetInstalledStatus(string componentId, string componentVersion)
        {
            IComponentResult componentResult = _versionChecker.CheckIfComponentInstalled(componentId.Trim(),
                componentVersion.Trim(), InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            
            return componentResult != null ? componentResult.CompInstallStatus : ComponentInstalledStatus.Unknown;
        }
        #endregion        

        #region Image related

        /// <summary>
        /// Return image name for component based on download and install status
        /// </summary>
        /// <param name="component">CD document. Usually InstallerComponent or CustomerPackage</param>
        /// <returns>image name</returns>
        private IList<string> GetComponentImageStatus(IInstallerComponent component)
        {
            IComponentResult componentResult = _versionChecker.CheckIfComponentInstalled(component.Id.ToString(),
                component.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            IList<string> imageNamesLst = new List<string>();
            // below if is to get component ui color in the options page for to be updated installations            
            if (componentResult == null && _model.WzdWorkflowType == WizardWorkflowTypes.UpdateCheck)
            {
                IInstallerComponent compUptDoc = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, false);
                string updateAssemblyVersion = compUptDoc != null ? compUptDoc.Version : string.Empty;
                string installedAssemblyVersion = compUptDoc != null ? compUptDoc.CompInstalledVersion : string.Empty;
                // -2 marks that either version string is missing, which maps to NotInstalled.
                // Otherwise a CompareVersionStrings result of 0 gives UpToDate, 1 gives NewVersion
                // and -1 gives UpdateRequired.
                int compMatched = (!String.IsNullOrEmpty(updateAssemblyVersion) && !String.IsNullOrEmpty(installedAssemblyVersion)) ? 
                                    VersionComparer.CompareVersionStrings(installedAssemblyVersion, updateAssemblyVersion) : -2;
                string updateCheckStatus = (compMatched == 0)  ? "UpToDate"       :
                                            (compMatched == -2) ? "NotInstalled"   :
                                            (compMatched > 0)   ? "NewVersion"     :
                                            (compMatched < 0)   ? "UpdateRequired" : string.Empty;
                if (!string.IsNullOrEmpty(updateCheckStatus))
                {
                    imageNamesLst.Add(updateCheckStatus);
                }
            }
            if (componentResult != null)
            {
                // In UpdateCheck this status is recomputed from version strings; in other
                // workflows it is the checker's own status.
                ComponentInstalledStatus installStatus = GetComponentInstallStatus(componentResult, component);
                // In these workflows an install-status image is always added. A status outside the
                // four handled ones adds an empty name.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.InstallProfile ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.OfflineProfileInstallation ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.Offline ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.ModifyProfile ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.UpdateCheck)
                {
                    string installStatusImage;
                    switch (installStatus)
                    {
                        case ComponentInstalledStatus.UpToDate:
                            installStatusImage = "UpToDate";
                            break;

                        case ComponentInstalledStatus.NewVersion:
                            installStatusImage = "NewVersion";
                            break;

                        case ComponentInstalledStatus.UpdateRequired:
                            installStatusImage = "UpdateRequired";
                            break;

                        case ComponentInstalledStatus.NotInstalled:
                            installStatusImage = "NotInstalled";
                            break;

                        default:
                            installStatusImage = string.Empty;
                            break;
                    }

                    imageNamesLst.Add(installStatusImage);
                }

                // Download state is only shown for these workflows. OfflineInstallation and
                // OfflineProfileInstallation are not among them.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Offline ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.InstallProfile ||                    
                    _model.WzdWorkflowType == WizardWorkflowTypes.InstallPackage ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.InstallPackageFinder ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.ModifyProfile)
                {
                    // The expected package file is the component's download name inside the
                    // package scope folder.
                    string compPackagePath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, component.DownloadComponentName);
                    bool isFileExist = File.Exists(compPackagePath);
                    // Looks up the stored hash by the file name alone. FirstOrDefault yields null
                    // when there is no such key, which the IsNullOrEmpty test below treats like an
                    // empty key.
                    string fileKey = (InstallerDataMgr.Instance.CollDownloadedFileHash != null && InstallerDataMgr.Instance.CollDownloadedFileHash.Keys != null) ? 
                        InstallerDataMgr.Instance.CollDownloadedFileHash.Keys.FirstOrDefault(keyObj => keyObj == Path.GetFileName(compPackagePath)) : string.Empty;
                    string compFileHash = string.Empty;
                    if (!string.IsNullOrEmpty(fileKey)) compFileHash = InstallerDataMgr.Instance.CollDownloadedFileHash[fileKey];
                    // "Downloaded" is chosen when the stored hash equals the component's hash key,
                    // and otherwise whenever the file exists, so an existing file is enough on its
                    // own.
                    string imgName = (compFileHash == component.DownloadComponentHashKey) ? "Downloaded" : (isFileExist ? "Downloaded" : string.Empty);
                    if (!string.IsNullOrEmpty(imgName))
                    {
                        imageNamesLst.Add(imgName);
                    }
                }
            }

            return imageNamesLst;
        }
        /// <summary>
        /// Returns the version checker's status, except in UpdateCheck where installed and
        /// component versions are compared directly. The mapping is 0 to UpToDate, -2 to
        /// NotInstalled, positive to NewVersion and negative to UpdateRequired. Any exception is
        /// logged and the checker's status is returned.
        /// </summary>
        private ComponentInstalledStatus GetComponentInstallStatus(IComponentResult result, IInstallerComponent component)
        {
            ComponentInstalledStatus compInstallStatus = result.CompInstallStatus;
            try
            {
                // Update check scenario
                // Painting down component tree image by looking installed product version (from registry) and
                // component product version from component description xml
                if (_model.WzdWorkflowType == WizardWorkflowTypes.UpdateCheck)
                {
                    // Missing install data yields an empty installed-version string, which is then
                    // compared like any other.
                    string compInstalledVersion = result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null ?
                                               result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                    int compTreeMatched = VersionComparer.CompareVersionStrings(compInstalledVersion, component.Version);

                    if (compTreeMatched == 0)
                        return ComponentInstalledStatus.UpToDate;
                    else if (compTreeMatched == -2)
                        return ComponentInstalledStatus.NotInstalled;
                    else if (compTreeMatched > 0)
                        return ComponentInstalledStatus.NewVersion;
                    else if (compTreeMatched < 0)
                        return ComponentInstalledStatus.UpdateRequired;
                }
            }
            catch
            {
                Log.Detailed.LogInformation("Failed to determine the install status of package using Install Package feature of Installation Manager");
            }
            return compInstallStatus;
        }
        /// <summary>
        /// Return image name for component based on download and install status
        /// </summary>
        /// <param name="compId">component id</param>
        /// <param name="compVersion">component version</param>
        /// <returns>image name</returns>
        private IList<string> GetComponentImageStatus(Guid compId, string compVersion)
        {
            IComponentResult componentResult = _versionChecker.CheckIfComponentInstalled(compId.ToString(),
                compVersion, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            IList<string> imageNamesLst = new List<string>();
            if (componentResult != null)
            {
                ComponentInstalledStatus installStatus = componentResult.CompInstallStatus;
                if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineProfileInstallation ||
                    _model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
                {
                    string installStatusImage;
                    switch (installStatus)
                    {
                        case ComponentInstalledStatus.UpToDate:
                            installStatusImage = "UpToDate";
                            break;

                        case ComponentInstalledStatus.NewVersion:
                            installStatusImage = "NewVersion";
                            break;

                        case ComponentInstalledStatus.UpdateRequired:
                            installStatusImage = "UpdateRequired";
                            break;

                        case ComponentInstalledStatus.NotInstalled:
                            installStatusImage = "NotInstalled";
                            break;

                        default:
                            installStatusImage = string.Empty;
                            break;
                    }
                    imageNamesLst.Add(installStatusImage);
                }
            }

            return imageNamesLst;
        }

        /// <summary>
        /// Summarizes children's images into an option image. In the first workflow group at most
        /// one status is chosen, by the priority UpdateRequired, NewVersion, UpToDate,
        /// NotInstalled, and "Downloaded" is added if any child has it. The second group only
        /// reports "Downloaded". Children [UpToDate] and [UpdateRequired, Downloaded] give
        /// [UpdateRequired, Downloaded].
        /// </summary>
        private IList<string> GetOptionImageStatus(IList<IXmlTreeModelNode> optionChildren)
        {
            IList<string> optionImageNames = new List<string>();
            // Null or empty input returns an empty list rather than null, so callers can always
            // assign the result.
            if (optionChildren == null || !optionChildren.Any())
                return optionImageNames;

            // A child with a null ImgNamesList throws inside the lambdas. The error is logged and
            // the names collected so far are returned.
            try
            {
                switch (_model.WzdWorkflowType)
                {
                    case WizardWorkflowTypes.AdvancedInstall:
                    case WizardWorkflowTypes.Uninstall:
                    case WizardWorkflowTypes.InstallProfile:
                    case WizardWorkflowTypes.Offline:
                    case WizardWorkflowTypes.ModifyProfile:
                    case WizardWorkflowTypes.UpdateCheck:
                        if (optionChildren.Any(x => x.ImgNamesList.Contains("UpdateRequired")))
                        {
                            optionImageNames.Add("UpdateRequired");                            
                        }
                        else if (optionChildren.Any(x => x.ImgNamesList.Contains("NewVersion")))
                        {
                            optionImageNames.Add("NewVersion");                            
                        }
                        else if (optionChildren.Any(x => x.ImgNamesList.Contains("UpToDate")))
                        {
                            optionImageNames.Add("UpToDate");                            
                        }                        
                        else if (optionChildren.Any(x => x.ImgNamesList.Contains("NotInstalled")))
                        {
                            optionImageNames.Add("NotInstalled");
                        }
                        // Add downloaded image name for all workflows as one option can have many children and if one children is downloaded then node must have downloaded image
                        if (optionChildren.Any(x => x.ImgNamesList.Contains("Downloaded")))
                        {
                            optionImageNames.Add("Downloaded");
                        }
                        break;

                    case WizardWorkflowTypes.OfflineInstallation:
                    case WizardWorkflowTypes.OfflineProfileInstallation:
                    case WizardWorkflowTypes.InstallPackage:
                    case WizardWorkflowTypes.InstallPackageFinder:
                        // Add downloaded image name
                        if (optionChildren.Any(x => x.ImgNamesList.Contains("Downloaded")))
                        {
                            optionImageNames.Add("Downloaded");
                        }
                        break;

                    default:
                        // Do nothing
                        break;
                }
            }
            catch(Exception ex) 
            {
                Log.Detailed.LogError(ex);
            }

            // Distinct removes repeated names from the returned list.
            return optionImageNames.ToList().Distinct().ToList();
        }
        #endregion

        /// <summary>
        /// Translates the command-line option set choice into a display name and returns the
        /// position of the set with exactly that name, or -1. In the offline workflows a missing
        /// name falls back to 0. StandardEdition with sets [Basic Edition, Standard Edition]
        /// returns 1; any other enum value maps to an empty name and returns -1 online.
        /// </summary>
        public int GetOptionsetSelectedIndex()
        {
            var optSetSelected = Wizard.Common.CommandLineArgument.Instance.OptionSetSelected;
            string selectedOpnSetName = (optSetSelected == OptionSetType.Default)          ? "Default Installation" :
                                        (optSetSelected == OptionSetType.StandardEdition)  ? "Standard Edition" :
                                        (optSetSelected == OptionSetType.PremiumEdition)   ? "Premium Edition" :
                                        (optSetSelected == OptionSetType.BasicEdition)     ? "Basic Edition" :
                                        (optSetSelected == OptionSetType.Custom)           ? "Customized Installation" : string.Empty;
            // Equals is case-sensitive, so the set names in the option set documents must match
            // these strings exactly.
            int optSetIndex = _model.DefaultOptionSetXmlInfo.ToList().FindIndex(opnsetObj => opnsetObj.Name.Equals(selectedOpnSetName));
            
            if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                _model.WzdWorkflowType == WizardWorkflowTypes.OfflineProfileInstallation)
            {
                optSetIndex = (optSetIndex == -1) ? 0 : optSetIndex;
            }

            return optSetIndex;
        }

        /// <summary>
        /// In ModifyProfile only, wraps custom-package option sets in a single "Custom Package"
        /// option. Only options whose image shows an installed state (UpToDate, NewVersion or
        /// UpdateRequired) are added, and the wrapper is serialized at nodeIndex only if it has
        /// children. nodeIndex is passed by value, so the caller's counter is not advanced.
        /// </summary>
        private void CustomerPackageIncludeInModifyWorkFlow(int nodeIndex, XMLParameters xmlParams)
        {
            if (_model.WzdWorkflowType.Equals(WizardWorkflowTypes.ModifyProfile))
            {
                IList<OptionSetDocument> customPackageList = InstallerDataMgr.Instance.GetAllCustomPackageOptionSets();

                if (customPackageList != null)
                {                    
                    OptionXmlTreeModelNode customPackageOption = new OptionXmlTreeModelNode();
                    customPackageOption.Name = "Custom Package";
                    customPackageOption.ID = Guid.NewGuid();
                    foreach (OptionSetDocument optionSet in customPackageList)
                    {
                        if (optionSet.OptionSetXML.SubOption != null)
                        {
                            // optionset consist of options which has components and suboptions
                            foreach (SubOption subOption in optionSet.OptionSetXML.SubOption)
                            {
                                // Same ID and parsed-version matching as for regular option sets;
                                // a malformed ID or version throws.
                                OptionDocument optionInfo = optionSet.OptionDocumentList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && 
                                    System.Version.Parse(subOption.Version.Trim()) == System.Version.Parse(opnDoc.Version.Trim()));

                                // A sub-option with no matching document keeps this empty node,
                                // which then fails the installed-image test and is not added.
                                IXmlTreeModelNode optionXmlNodeData = new OptionXmlTreeModelNode();

                                if (optionInfo != null)
                                {                                                      
                                    OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel();
                                    optionXmlNodeData = GetOptionXmlNodeData(subOption, optionInfo, null);
                                }

                                if (optionXmlNodeData.ImgNamesList.Contains("UpToDate") ||
                                    optionXmlNodeData.ImgNamesList.Contains("NewVersion") ||
                                    optionXmlNodeData.ImgNamesList.Contains("UpdateRequired"))
                                {
                                    customPackageOption.Children.Add(optionXmlNodeData);
                                }
                            }
                        }
                    }
                    // The wrapper's image summarizes its option children using the ModifyProfile
                    // priority rules.
                    customPackageOption.ImgNamesList = GetOptionImageStatus(customPackageOption.Children);
                    customPackageOption.OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>();
                    if (customPackageOption.Children.Count > 0)
                    {
                        string optionXpath = String.Format("/Product/OptionSet/Option[{0}]", nodeIndex.ToString());
                        customPackageOption.SerializeToXml(xmlParams, optionXpath);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively builds an option node. It applies the pre-selection type to the check state,
        /// copies dependencies, and adds component children with status images. It then adds
        /// matching sub-options as child options and derives the option image from all children.
        /// Last, it locks the option, and its ancestors, when a component is installed. Any
        /// exception is logged and rethrown, so one bad option stops loading its whole set.
        /// </summary>
        private IXmlTreeModelNode GetOptionXmlNodeData(SubOption subOptionInfo, OptionDocument optionInfo, IXmlTreeModelNode parent)
        {
            // declare variable to hold calculated image names
            IList<string> images = new List<string>();

            OptionXmlTreeModelNode optionXmlNodeData = new OptionXmlTreeModelNode
            {
                ID = optionInfo.ID,
                Name = optionInfo.Name,
                Version = optionInfo.Version,
                IsSelected = false,
                Status = XmlTreeModelNodeStatusTypes.Unknown,
                StatusMessage = string.Empty,
                ImgNamesList = images,
                Description = optionInfo.Description,
                ReleaseNotes = !string.IsNullOrEmpty(optionInfo.ReleaseNotes) ? optionInfo.ReleaseNotes : string.Empty,
                Type = optionInfo.GetType().ToString(),
                Parent = parent,
                OptionDependencyGuidList = new List<string>(),
                OptionDependencyList = new System.Collections.ObjectModel.Collection<OptionDependency>(),
                OptionPreSelectionType = subOptionInfo.Optional
            };

            // Same rules as SetPreSelection, applied as each node is built, so the serialized XML
            // already carries pre-selection states.
            switch (optionXmlNodeData.OptionPreSelectionType)
            {
                // Default selection
                case OptionPreselectionEnumType.Selected:
                    // If pre selection type is select but option is selectedlocked then don't update the nodecheckstate
                    if (optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.SelectedLocked && 
                        optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.HighLightedSelectedLocked &&
                        optionXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.DisableSelected)
                    {
                        optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Selected;
                    }
                    // At this point the node has not yet been added to its parent's Children,
                    // because the caller adds it after this method returns. That is why Selected
                    // child options repeat this call further down once they are attached.
                    optionXmlNodeData.UpdateOptionParents(optionXmlNodeData.Parent);                    
                    break;

                // Not selected
                case OptionPreselectionEnumType.NotSelected:
                   optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;                    
                   break;

                // Selected and not modifiable
                case OptionPreselectionEnumType.SelectedLocked:
                    optionXmlNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.SelectedLocked;                      
                    break;
            }            
            
            try
            {
                // Dependencies are copied as plain ID, name and version; they are resolved later
                // by GetOptionDependencyData.
                if (optionInfo.OptionXml.General.Dependency != null && optionInfo.OptionXml.General.Dependency.OptionDependency != null)
                {
                    foreach (var dependency in optionInfo.OptionXml.General.Dependency.OptionDependency)
                    {
                        if (dependency != null)
                        {
                            optionXmlNodeData.OptionDependencyList.Add(new OptionDependency
                            {
                                Id = dependency.ID,
                                Name = dependency.Name,
                                Version = dependency.Version
                            });
                        }
                    }
                }

                // Each component node takes IsExactMatch from the raw XML component with the same
                // Guid. If none exists, Find returns null and reading Exact throws, which aborts
                // the load. Components copy the option's IsChecked as it stands at this moment.
                optionInfo.GetComponents().ToList().ForEach(component =>
                {
                    IXmlTreeModelNode compXmlNodeData = new CompXmlTreeModelNode
                    {
                        ID = component.Id,
                        Name = component.Name,
                        Version = component.Version,
                        IsExactMatch = optionInfo.OptionXml.Component.ToList().Find(rawComp => new Guid(rawComp.ID) == component.Id).Exact,
                        IsSelected = false,
                        Status = XmlTreeModelNodeStatusTypes.Unknown,
                        StatusMessage = string.Empty,                        
                        ImgNamesList = GetComponentImageStatus(component),
                        Description = component.Description,
                        DownloadLink = component.DownloadComponentLink,
                        DownloadFileName = component.DownloadComponentName,
                        DownloadSize = component.DownloadComponentSize,
                        InstallationSize = component.InstallationSize,
                        Type = component.Type.GetType().ToString(),
                        Parent = optionXmlNodeData,
                        IsChecked = optionXmlNodeData.IsChecked
                    };                 
                    // Components are added before sub-options, so they come first among the
                    // children.
                    optionXmlNodeData.Children.Add(compXmlNodeData);
                });
               
                if (optionInfo.OptionXml.SubOption != null)
                {
                    foreach (SubOption subOption in optionInfo.OptionXml.SubOption)
                    {
                        // Unlike the top-level match, the version is compared as an exact string
                        // here, so "1.0" does not match "1.0.0" and surrounding spaces matter.
                        OptionDocument subOptionInfo = optionInfo.SubOptionsList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && subOption.Version == opnDoc.Version);
                        if (subOptionInfo != null)
                        {
                            // Recursion with this node as parent builds the whole sub-tree before
                            // this option is finished.
                            optionXmlNodeData.Children.Add(GetOptionXmlNodeData(subOption, subOptionInfo, optionXmlNodeData));
                        }
                    }

                    // Re-applies the parent update for Selected child options now that they are
                    // attached. The earlier call inside the recursion ran before they were in this
                    // node's Children.
                    if (optionXmlNodeData.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        var options = optionXmlNodeData.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));
                        foreach (var item in options)
                        {
                            // we need to validate preselection when test scripts run
                            var checkState = item.OptionPreSelectionType;
                            switch (checkState)
                            {
                                // Default selection
                                case OptionPreselectionEnumType.Selected:
                                    (item as OptionXmlTreeModelNode).UpdateOptionParents(item.Parent);
                                    break;
                            }
                        }                        
                    }
                }
                
                // The option image covers all direct children, component and sub-option nodes
                // alike.
                if (optionXmlNodeData.Children != null && optionXmlNodeData.Children.Any())
                {
                    var imgName = GetOptionImageStatus(optionXmlNodeData.Children.ToList());
                    optionXmlNodeData.ImgNamesList = imgName;
                }

                //setting option check state based on install status
                SetXmlTreeNodeCheckStateOnInstallStatus(optionXmlNodeData);
            }
            catch(Exception ex)
            {
                // Logged with the option's ID and name, then rethrown to the caller.
                Log.Detailed.LogInformation("Error coocured while processing option description for Opion {0} {1}", optionInfo.ID, optionInfo.Name);
                throw ex;
            }
            return optionXmlNodeData;
        }

        /// <summary>
        /// Function to set the check state based on pre-selection and install state</br>
        /// if pre-selection is not for option and pre-selected with parent equal with not installed state </br>
        /// call the function for previous update options.
        /// </summary>
        /// <param name="opnXmlNodeData">The component or material node data.</param>
        public void SetXmlTreeNodeCheckStateOnInstallStatus(IXmlTreeModelNode opnXmlNodeData)
        {
            try
            {
                if (_model.WzdWorkflowType != WizardWorkflowTypes.ModifyProfile && _model.WzdWorkflowType != WizardWorkflowTypes.UpdateCheck)
                {
                    // Check the current check state of node as pre-selection would have been done on node.
                    // Now check whether node install status is not installed if so set the node's check state accordingly
                    XmlTreeModelNodeCheckStateTypes tempNodeCheckState = GetXmlTreeNodeCheckState(opnXmlNodeData);
                    // A node already locked is left as is; otherwise it is only changed to the
                    // locked state, never from it.
                    if (opnXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.SelectedLocked && tempNodeCheckState == XmlTreeModelNodeCheckStateTypes.SelectedLocked)
                    {
                        opnXmlNodeData.NodeCheckState = tempNodeCheckState;
                    }

                    // Now update the check state of parent nodes as is needed to stablish the relationship between node and parent
                    if (opnXmlNodeData.NodeCheckState == XmlTreeModelNodeCheckStateTypes.SelectedLocked)
                    {
                        // Only a locked node propagates the lock to its parent chain.
                        UpdateParentNodeCheckStateOnInstallStatus(opnXmlNodeData.Parent);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }
        
        // This function set the preselected node and its parent selected while loading data first time.
        private void UpdateParentNodeCheckStateOnInstallStatus(IXmlTreeModelNode parent)
        {
            if (parent != null)
            {
                if (parent.NodeCheckState != XmlTreeModelNodeCheckStateTypes.SelectedLocked)
                {
                    parent.NodeCheckState = XmlTreeModelNodeCheckStateTypes.SelectedLocked;
                    UpdateParentNodeCheckStateOnInstallStatus(parent.Parent);
                }
            }
        }
        
        /// <summary>
        /// Returns SelectedLocked for an option with any installed component, and the node's
        /// current state otherwise; non-option nodes also keep their current state.
        /// </summary>
        private XmlTreeModelNodeCheckStateTypes GetXmlTreeNodeCheckState(IXmlTreeModelNode optionXmlNodeData)
        {
            XmlTreeModelNodeCheckStateTypes checkState = optionXmlNodeData.NodeCheckState;
            if (optionXmlNodeData != null && optionXmlNodeData is OptionXmlTreeModelNode)
            {
                checkState = (optionXmlNodeData as OptionXmlTreeModelNode).IsAnyComponentIsInstalled() ? XmlTreeModelNodeCheckStateTypes.SelectedLocked : optionXmlNodeData.NodeCheckState;
            }
            return checkState;
        }

        /// <summary>
        /// Updates.
        /// </summary>
        /// <param name="optionSetXmlInfo">The option set information.</param>
        public void UpdateCurrentOptionSetXmlInfo(OptionSetXmlModel optionSetXmlInfo)
        {
            Log.Detailed.Require(optionSetXmlInfo != null);
            _model.CurrentOptionSetXmlInfo[_model.SelectedOptionSetIndex] = new OptionSetXmlModel(optionSetXmlInfo);
        }

        /// <summary>
        /// Loads the xml tree view control.
        /// Invoked from OptionsPageView.
        /// </summary>
        public void LoadXmlTreeViewControl()
        {
            IList<IXmlTreeModelNode> allOptionsList = null;
            // The dictionary only has entries for sets that had sub-options, so allOptionsList may
            // stay null.
            if (_model.AllOptionsDictionary != null && _model.AllOptionsDictionary.ContainsKey(((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).ID))
            {
                allOptionsList = _model.AllOptionsDictionary[((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).ID];
            }
            // The set is parsed from the XML string stored in its Tag, together with the flattened
            // options registered for that set, if any.
            _model.XmlTvModel.LoadFromXmlData(((OptionSetXmlModel)_view.CmbOptionSet.SelectedItem).Tag.ToString(), InstallationMode.Install, allOptionsList);
            // Pre-selection runs again after every tree load, over all option sets in the
            // dictionary.
            SetPreSelection();

            if (_model.WzdWorkflowType==WizardWorkflowTypes.ModifyProfile)
            {
                _view.Label4.Text = Resources.ListActionMessage;
            }
            // The tree view is loaded before the option lists and check states below are adjusted.
            // The data context and item source assignments at the end bind the nodes after those
            // changes.
            _view.XmlTvOption.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.All);
            // Set all options list for xml model
            SetAllOptionsList();
            // UpdateInstallationStatus below enumerates allOptionsList, and a null list is skipped
            // there.
            if (allOptionsList != null && (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                _model.WzdWorkflowType == WizardWorkflowTypes.OfflineProfileInstallation))
            {
                SetPackageDetailsForOfflineInstallation(allOptionsList);
            }

            // if workflow is modify profile, and after uninstalling all the installed components, the allow node needs to be selected
            if (!_model.IsInstallationAfterUninstallAll && allOptionsList != null)
            {
                UpdateInstallationStatus(allOptionsList);
            }

            // The tree binds to the same node objects the model edits, so later state changes act
            // on what is displayed.
            _view.OptionTreeView.DataContext = _model.XmlTvModel.XmlModelNodes;
            // Invoke on the current thread's dispatcher runs synchronously at data-binding
            // priority before this method continues.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.DataBind, new Action(() =>
            {
                // Clears the items before assigning a fresh list copy of the root nodes.
                _view.OptionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                _view.OptionTreeView.tree.ItemsSource = _model.XmlTvModel.XmlModelNodes.ToList();
            }));

            // Assumes at least one root node; the first root starts selected.
            _model.XmlTvModel.XmlModelNodes[0].IsSelected = true;

            // Set page footer behavior
            _model.SetPageFooterBehavior();            
        }

        /// <summary>
        /// Locks options with installed components. It iterates over a snapshot, so state changes
        /// during the walk do not disturb the enumeration.
        /// </summary>
        private void UpdateInstallationStatus(IList<IXmlTreeModelNode> allOptionsList)
        {
            foreach (IXmlTreeModelNode optItem in allOptionsList.ToList())
            {
                SetXmlTreeNodeCheckStateOnInstallStatus(optItem);
            }
        }

        /// <summary>
        /// For each option, copies name, description and release notes from the first option in the
        /// same list with equal ID and version. It does the same for each child against that
        /// option's children. When IDs and versions are unique the first match is the item itself,
        /// so only duplicates pick up another entry's details.
        /// </summary>
        private void SetPackageDetailsForOfflineInstallation(IList<IXmlTreeModelNode> allOptionsList)
        {
            foreach (IXmlTreeModelNode optItem in allOptionsList.ToList())
            {
                bool optMatch = allOptionsList.Any(x => x.ID == optItem.ID && x.Version == optItem.Version);
                if (optMatch)
                {
                    IXmlTreeModelNode matchedOpt = allOptionsList.FirstOrDefault(x => x.ID == optItem.ID && x.Version == optItem.Version);
                    optItem.Name = matchedOpt.Name;
                    optItem.Description = matchedOpt.Description;
                    optItem.ReleaseNotes = matchedOpt.ReleaseNotes;

                    //Update matched component details
                    foreach (IXmlTreeModelNode child in optItem.Children)
                    {
                        bool compMatch = matchedOpt.Children.ToList().Any(x => x.ID == child.ID && x.Version == child.Version);
                        if (compMatch)
                        {
                            IXmlTreeModelNode matchedComp = matchedOpt.Children.ToList().FirstOrDefault(x => x.ID == child.ID && x.Version == child.Version);
                            child.Name = matchedComp.Name;
                            child.Description = matchedComp.Description;
                            child.ReleaseNotes = matchedComp.ReleaseNotes;
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Parses the previous-version option set into its own tree and merges its components into
        /// the current tree. Without stored XML it logs and returns, leaving the current tree
        /// unchanged.
        /// </summary>
        public void LoadOldAbProfilesModel()
        {
            if (_model.PreviousABVersionsDefaultOptionSetXml == null || _model.PreviousABVersionsDefaultOptionSetXml.Tag == null ||
                string.IsNullOrEmpty(_model.PreviousABVersionsDefaultOptionSetXml.Tag.ToString()))
            {
                Log.Summary.LogCriticalWithoutException("Older Drive Application Builder profiles data is not found");
                return;
            }

            this._model.PrevABProfilesXmlTreeModel = new XmlTreeModel();
            this._model.PrevABProfilesXmlTreeModel.LoadFromXmlData(_model.PreviousABVersionsDefaultOptionSetXml.Tag.ToString(), InstallationMode.Install, null);

            SelectOldAbProfiles();
        }

        /// <summary>
        /// For every previous option with at least one installed component, attaches each component
        /// to the current options named in its OptionGuidsList. It then updates check states and
        /// images. Previous options with no installed component are ignored.
        /// </summary>
        private void SelectOldAbProfiles()
        {
            if (this._model.PrevABProfilesXmlTreeModel == null || this._model.PrevABProfilesXmlTreeModel.XmlModelNodes == null)
            {
                return;
            }

            // Fills AllOptionsList of the previous tree's options before they are used.
            SetAllOptionsForPrevABProfiles();

            foreach (var prevOption in _model.PrevABProfilesXmlTreeModel.XmlModelNodes)
            {
                if (prevOption.Children == null || !prevOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    continue;
                }

                List<IXmlTreeModelNode> prevABComps = prevOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
                if (prevABComps == null || !prevABComps.Any())
                {
                    continue;
                }

                // The cast assumes every root node of the previous tree is an option node, which
                // the XML built by the loaders provides.
                bool isAnyPrevABComponentInstalled = (prevOption as OptionXmlTreeModelNode).IsAnyComponentIsInstalled();

                // if all the components of the old profile is not installed, then this old profile needs not to be considered
                if (!isAnyPrevABComponentInstalled)
                {
                    continue;
                }

                foreach (IXmlTreeModelNode oldVerComp in prevABComps)
                {
                    // Each listed ID is looked up in the current tree's options; IDs without a
                    // current option are skipped.
                    foreach (string optionGuid in oldVerComp.OptionGuidsList)
                    {
                        //Checking current AB version profiles options 
                        OptionXmlTreeModelNode newVerOption = _model.XmlTvModel.GetAllOptions().ToList().FirstOrDefault(x => x.ID == new Guid(optionGuid)) as OptionXmlTreeModelNode;
                        if (newVerOption == null)
                        {
                            continue;
                        }

                        //Setting selected option from old ab versions after to match profile option of current ab version
                        oldVerComp.IsChecked = newVerOption.IsChecked;

                        //Matching for preceding AB version in present AB version profile to add  
                        if (!newVerOption.Children.Any(x => x.ID == oldVerComp.ID))
                        {
                            //Adding previous profile component to present profile
                            newVerOption.Children.Add(oldVerComp);
                            // Added only when the current option has no child with the same ID, so
                            // repeated loads do not add a component twice.
                            oldVerComp.IsPrevious = true;

                            (prevOption as OptionXmlTreeModelNode).SetPrevABVersionsIsCheckedState(_model.WorkflowType);

                            UpdatePrevABVersionProfileStates(newVerOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the current option has an installed component, ModifyProfile only turns a Disable
        /// state into Selected, so the user can still change it. Other workflows lock the option.
        /// Its image is then recomputed from its component children, which now include the merged
        /// ones.
        /// </summary>
        private void UpdatePrevABVersionProfileStates(OptionXmlTreeModelNode newVerOption)
        {
            if (newVerOption.IsAnyComponentIsInstalled())
            {
                // check for modify workflow to updaten the check state
                if (_model.WorkflowType == WizardWorkflowTypes.ModifyProfile)
                {
                    if (newVerOption.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Disable)
                    {
                        newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Selected;
                    }                          
                }
                else
                {
                    newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.SelectedLocked;
                }                

                newVerOption.ImgNamesList = GetOptionImageStatus(newVerOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)));
            }
        }

        /// <summary>
        /// Sets each legend flag on the shared ActionDescriptionModelInstance to "Collapsed", then
        /// to "Visible" for each image name present on any component of XmlTvModel. It must run
        /// after the tree is loaded, because it reads the instance that loading last created.
        /// </summary>
        public void ShowUpdatedActionDescription()
        {
            OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Collapsed";            
            OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateAvailable = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired = "Collapsed";
            // The false argument is passed on unchanged to GetAllOptionsComponents, and the
            // components it returns decide which legend entries show.
            IList<IXmlTreeModelNode> comps = _model.XmlTvModel.GetAllOptionsComponents(false);
            //AB Upgrade to lower version is not possible. Eg: Installed AB version 1.0.6.0   and Installer has to install AB version 1.0.2.25
            if (comps.Any(x => x.ImgNamesList.Contains("NewVersion")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Visible";
            }
            if (comps.Any(x => x.ImgNamesList.Contains("NotInstalled")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Visible";
            }
            if (comps.Any(x => x.ImgNamesList.Contains("UpToDate")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Visible";
            }
            if (comps.Any(x => x.ImgNamesList.Contains("Downloaded")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Visible";
            }
            if (comps.Any(x => x.ImgNamesList.Contains("UpdateRequired")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired = "Visible";
            }
        }
        #endregion

        /// <summary>
        /// Validates the option selection.
        /// </summary>
        /// <returns></returns>
        public bool ValidateOptionSelection()
        {
            if (!InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // The two option IDs are fixed; each option's checked children are counted below.
                Guid zenonEditionParentId = new Guid("{ee5d68d8-133f-4e33-869a-1c7064b53d1f}");
                Guid zenonComponentEnabled = new Guid("{257730b8-94c8-4063-b7cb-d91f98c01158}");
                var zenonEditionCnt = 0;
                var zenonComponentEnabledCnt = 0;

                //Check other restrictons here
                foreach (var item in _model.XmlTvModel.XmlModelNodes)
                {
                    // Every root node must have a non-null AllOptionsList, which SetAllOptionsList
                    // provides after a tree load. When an option appears in several lists, the
                    // last one visited sets the count.
                    foreach (var option in item.AllOptionsList)
                    {
                        if (option.ID == zenonEditionParentId)
                        {
                            zenonEditionCnt = option.Children.Count(x => x.IsChecked);
                        }
                        else if (option.ID == zenonComponentEnabled)
                        {
                            zenonComponentEnabledCnt = option.Children.Count(x => x.IsChecked);
                        }
                    }
                }

                // Children are counted whatever their type, so checked components count as well as
                // sub-options.
                if ((zenonEditionCnt != 0 && zenonComponentEnabledCnt != 0) || ((zenonEditionCnt > 1) || zenonComponentEnabledCnt > 1))
                {
                    Utility.ShowErrorDialog(Resources.Err_Msg_MutlipleZenonEditionsSelected, null);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the option data.
        /// </summary>
        public void SaveOptionData()
        {   // Save option data.
            try
            {
                int selectedOptionSetIndex = _model.SelectedOptionSetIndex;
                string checkedOptset = _model.CurrentOptionSetXmlInfo[selectedOptionSetIndex].Tag.ToString();
                string xslPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");
                _model.OutputXmlData = Utility.GetXslTransformedOutputData(checkedOptset, xslPath);
                // A second transform removes options without components. Any failure is logged
                // and leaves OutputXmlData unchanged or partially set.
                _model.OutputXmlData = Utility.GetXslTransformedOutputData(_model.OutputXmlData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Get the option set required disk space
        /// </summary>
        public long GetRequiredDiskSpace()
        {
            long reqdDiskSpace = 0;
            try
            {
                IList<IXmlTreeModelNode> checkedInstallComps = _model.XmlTvModel.GetAllOptionsComponents(false);
                reqdDiskSpace = PagesUtility.GetRequiredDiskSpace(checkedInstallComps, _model.WzdWorkflowType);
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
            return reqdDiskSpace;
        }

        /// <summary>
        /// Sets all options list of a particular xml tree node.
        /// Invoked from LoadXmlTreeViewControl().
        /// </summary>
        public void SetAllOptionsList()
        {
            //There is a single source of option nodes for node itself and all its children
            try
            {
                IList<IXmlTreeModelNode> optionsList = _model.XmlTvModel.GetAllOptions();
                foreach (IXmlTreeModelNode optItem in optionsList)
                {
                    if (optItem.AllOptionsList == null || !optItem.AllOptionsList.Any())
                    {
                        optItem.AllOptionsList = optionsList;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
            }
        }

        /// <summary>
        /// Sets all options list for Previous AB Profiles model.
        /// </summary>       
        public void SetAllOptionsForPrevABProfiles()
        {
            //There is a single source of option nodes for node itself and all its children
            try
            {
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction &&
                    this._model.PrevABProfilesXmlTreeModel != null &&
                    this._model.PrevABProfilesXmlTreeModel.XmlModelNodes != null &&
                    this._model.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                {
                    IList<IXmlTreeModelNode> optionsList = _model.PrevABProfilesXmlTreeModel.GetAllOptions();
                    foreach (IXmlTreeModelNode optItem in optionsList)
                    {
                        if (optItem.AllOptionsList == null || !optItem.AllOptionsList.Any())
                        {
                            optItem.AllOptionsList = optionsList;
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
            }
        }
    }
}
