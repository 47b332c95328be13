/*
 * Builds the tree model behind the installer's options page and keeps its check states and status
 * images in step with what is installed or downloaded. The constructor creates the page model and
 * calls InitModel, which chooses a path by workflow type. The software update path builds one
 * option set from the selected hotfix options. Every other path loads each option set document
 * into an XmlTreeModel, can add a tree of previous-version profiles, and for offline workflows
 * swaps in the tree read from the offline data file. Per-component status strings such as
 * "NotInstalled", "UpToDate", "NewVersion", "UpdateRequired" and "Downloaded" are rolled up into
 * option-level images. Later public calls from the page work on _model.XmlTvModel, which
 * LoadXmlTreeViewControl sets from the combo box selection. State is shared through the page
 * model, the static OptionsPageModel.ActionDescriptionModelInstance and the InstallerDataMgr and
 * CommandLineArgument singletons.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.Helper;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using OptionDependency = DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel.OptionDependency;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller
{
    /// <summary>
    /// Owns one OptionsPageModel and an optional view; all loading happens in the constructor, and
    /// the public methods are then called by the page to refresh, merge previous-version
    /// components, validate and size the chosen options.
    /// </summary>
    public class OptionsPageController
    {
        /// <summary>
        /// Created once in the constructor and never replaced; every loader below writes its
        /// results into this model, so it must exist before InitModel runs.
        /// </summary>
        private OptionsPageModel _model;
        /// <summary>
        /// Assigned from outside through the View property; LoadXmlTreeViewControl reads the combo
        /// box and tree controls from it, so the view has to be set before that call.
        /// </summary>
        private OptionsPageView _view;

        /// <summary>
        /// AB Supported version for the 2.5 and higher AB version.
        /// </summary>
        private const int AB64BIT_SUPPORTED_MAJORVERSION = 2;
        /// <summary>
        /// Together with the major version above this forms the minimum 2.5 used to filter previous
        /// products on a 64-bit setup: 3.0 passes because its major is above 2, 2.5 and 2.7 pass on
        /// the minor check, while 2.4 and 1.9 are dropped.
        /// </summary>
        private const int AB64BIT_SUPPORTED_MINORVERSION = 5;

        public OptionsPageModel Model
        {
            get { return _model; }
        }

        public OptionsPageView View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// Version checker instance
        /// </summary>
        private IVersionChecker1 _versionChecker = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;

        /// <summary>
        /// Handles the Options page events and performs UI related functionality on the page.
        /// </summary>
        public OptionsPageController(IList<OptionSetDocument> optSetList, WizardWorkflowTypes workflowType)
        {
            // The model receives the workflow type first because many helpers below branch on
            // _model.WzdWorkflowType or Model.WorkflowType while the trees are being built.
            _model = new OptionsPageModel(workflowType);
            _model.Controller = this;
            InitModel(optSetList, workflowType);
        }

        private void InitModel(IList<OptionSetDocument> optSetList, WizardWorkflowTypes workflowType)
        {
            // The wait cursor stays on while all option set documents, status checks and
            // previous-version lists are processed, and is put back to the default at the end of
            // this method.
            Cursor.Current = Cursors.WaitCursor;

            // This static property is shared by every OptionSetXmlModel, so it is set before any
            // of the option set models below are created.
            OptionSetXmlModel.WorkflowTypes = workflowType;

            // The software update path builds its own single option set and skips the default
            // option set loading, the previous-version profiles and ResetModelData entirely.
            if (workflowType == WizardWorkflowTypes.Software_Updates)
            {
                // Add the options from the hotfix filelist provided
                PrepareSoftwareUpdateOptions(optSetList);
            }
            else
            {
                // Fills _model.DefaultOptionSetXmlInfo and _model.AllOptionsDictionary from the
                // documents; the previous-version and offline steps below read or replace what
                // this call leaves.
                LoadDefaultOptionSetXmlInfo(optSetList);

                IList<PreviousProductInfo> cbpOpnComponentList = null;

                // Only these four workflows fetch the previous product component list; for any
                // other workflow the list stays null and the whole previous-version block below is
                // skipped.
                if (workflowType == WizardWorkflowTypes.InstallAB ||
                    workflowType == WizardWorkflowTypes.DownloadAB ||
                    workflowType == WizardWorkflowTypes.ModifyAB ||
                    workflowType == WizardWorkflowTypes.CreateOfflineInstallSet)
                {
                    cbpOpnComponentList = InstallerDataMgr.Instance.GetAllCbpOpnComponents();
                }


                bool is64bitAB = false;

                // For a modify run the bitness comes from the installed product; otherwise it
                // comes from the "Is64BitSetup" app setting, and bool.TryParse leaves the flag
                // false when the setting is missing or is not "true" or "false" in any letter
                // case.
                if (workflowType == WizardWorkflowTypes.ModifyAB)
                {
                    is64bitAB = InstallerUtilities.Is64BitABInstalled();
                }
                else
                {
                    bool.TryParse(Utility.GetValueFromAppSettings("Is64BitSetup"), out is64bitAB);
                }

                if (cbpOpnComponentList != null && cbpOpnComponentList.Any())
                {
                    // On a 64-bit setup products older than 2.5 are removed; the filtered list may
                    // end up empty, which LoadPreviousABVersionsDefaultOptionSetXml accepts and
                    // then stores nothing.
                    if (is64bitAB)
                    {
                        // Restricting AB profiles version to 2.5 and above 
                        cbpOpnComponentList = cbpOpnComponentList.Where(prevProduct => prevProduct.Version.Major > AB64BIT_SUPPORTED_MAJORVERSION
                                                                        || (prevProduct.Version.Major == AB64BIT_SUPPORTED_MAJORVERSION && prevProduct.Version.Minor >= AB64BIT_SUPPORTED_MINORVERSION)).ToList();
                    }

                    // Must run before PrepareOfflineInstallation, because the offline step may
                    // overwrite the PreviousABVersionsDefaultOptionSetXml value set here,
                    // including setting it to null.
                    LoadPreviousABVersionsDefaultOptionSetXml(cbpOpnComponentList);

                    if (workflowType == WizardWorkflowTypes.CreateOfflineInstallSet || workflowType == WizardWorkflowTypes.ExportNativeTestFramework)
                    {
                        PrepareOfflineInstallation(workflowType, cbpOpnComponentList);
                    }
                }

                // Runs only on the non-update path, after every default, previous-version and
                // offline set has been loaded into the model.
                _model.ResetModelData();

            }
            // Runs on both paths; the model's selected English name is preferred, otherwise the
            // name of the default set at SelectedOptionSetIndex is used, so that index must be
            // valid for DefaultOptionSetXmlInfo at this point.
            InstallerDataMgr.Instance.SelectedEditionEnglishName = _model.SelectedOptionsetEnglishName ?? _model.DefaultOptionSetXmlInfo[_model.SelectedOptionSetIndex].Name;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Builds a single option set that stands for the installed edition and fills it with the
        /// hotfix options chosen on the command line; the same model object is placed in both
        /// DefaultOptionSetXmlInfo and AllOptionSetModels, with index 0 selected.
        /// </summary>
        private void PrepareSoftwareUpdateOptions(IList<OptionSetDocument> optSetList)
        {
            // Get the installed edition
            var edition = RegistryUtility.GetValueFromLocalMachine("InstalledEdition");

            // Create a new option set that simulates the installed edition
            var optionSet = optSetList.FirstOrDefault(x => x.Name == edition);
            // The edition comes from the local machine registry value "InstalledEdition" and is
            // matched against option set names exactly; when no set has that name, none of the
            // model lists or the index are set here.
            if (optionSet != null)
            {
                IList<IXmlTreeModelNode> optionNodes = new List<IXmlTreeModelNode>();

                var optionSetXml = new XmlTreeModel();

                OptionSetXmlModel optSetDocModel = new OptionSetXmlModel()
                {
                    ID = optionSet.ID,
                    Name = optionSet.Name,
                    EnglishName = optionSet.EnglishName,
                    Version = optionSet.Version,
                    Description = optionSet.Description,
                };

                // The node list is filled in place by ReadSoftwareUpdateOptions; it stays empty
                // when the update data or its option list is missing.
                ReadSoftwareUpdateOptions(ref optionNodes);

                // The tree and the option set model point at each other: the tree is given the
                // model and nodes, then the model is given the tree.
                optionSetXml.SetOptionSetModel(optSetDocModel, optionNodes);
                optSetDocModel.OptionSetXmlTreeModel = optionSetXml;

                _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();
                _model.DefaultOptionSetXmlInfo.Add(optSetDocModel);

                _model.AllOptionSetModels = new List<OptionSetXmlModel>();
                _model.AllOptionSetModels.Add(optSetDocModel);
                _model.SelectedOptionSetIndex = 0;
                InstallerDataMgr.Instance.SelectedEditionEnglishName = optSetDocModel.EnglishName ?? optSetDocModel.Name;

            }

        }

        /// <summary>
        /// Turns each selected hotfix update option into an option node with one component child
        /// per update component, filling download details from the update's component catalogs; the
        /// list passed in is only appended to.
        /// </summary>
        private void ReadSoftwareUpdateOptions(ref IList<IXmlTreeModelNode> optionNodes)
        {
            // When the update data, its hotfix options or their option list is absent, nothing is
            // added and the caller gets an empty list.
            if (InstallerDataMgr.Instance.SoftwareUpdate != null && InstallerDataMgr.Instance.SoftwareUpdate.HotFixOptions != null && InstallerDataMgr.Instance.SoftwareUpdate.HotFixOptions.UpdateOptions != null)
            {
                // Only options whose ID, parsed as a Guid, is a key of
                // CommandLineArgument.Instance.SoftwareUpdateOptions are kept; an ID that is not a
                // valid Guid makes new Guid throw a FormatException.
                foreach (UpdateOption option in InstallerDataMgr.Instance.SoftwareUpdate.HotFixOptions.UpdateOptions)
                {
                    // Do not add the updates that are not selected
                    if (!CommandLineArgument.Instance.SoftwareUpdateOptions.ContainsKey(new Guid(option.ID)))
                    {
                        continue;
                    }

                    // Two nodes are made per update option: this one goes into the tree and
                    // collects the component children, while optionNodeData below carries the full
                    // metadata (Mandatory pre-selection, dependency IDs, check state) and is used
                    // only as the Parent of the component nodes.
                    IXmlTreeModelNode optionNode = new OptionXmlTreeModelNode();
                    optionNode.ID = new Guid(option.ID);
                    optionNode.Name = option.Name;
                    optionNode.ImgNamesList = new List<string>();
                    optionNode.FullPath = option.Name;
                    // This list starts as the image list of optionNodeData and of every component
                    // node; a component gets its own list only when the workflow is neither
                    // DownloadAB nor DeployAB.
                    IList<string> imgNamesList = new List<string> { "NotInstalled" };

                    // IsChecked tests the same key as the filter above, so it comes out true for
                    // each option that reaches this point; dependency IDs come from
                    // Included_UpdateOption.ID, or an empty list when that array is null.
                    var optionNodeData = new OptionXmlTreeModelNode()
                    {
                        ID = new Guid(option.ID),
                        Name = option.Name,
                        EnglishName = option.Name,
                        Version = option.Version,
                        IsSelected = false,
                        Status = XmlTreeModelNodeStatusTypes.Installing,
                        StatusMessage = string.Empty,
                        ImgNamesList = imgNamesList,
                        Description = option.Description.Text,
                        ReleaseNotes = string.Empty,
                        Type = option.GetType().ToString(),
                        Parent = null,
                        OptionDependencyGuidList = option.Included_UpdateOption.ID?.ToList() ?? new List<string>(),
                        OptionDependencyList = new Collection<OptionDependency>(),
                        OptionPreSelectionType = OptionPreselectionEnumType.Mandatory,
                        FullPath = option.Name,
                        IsChecked = CommandLineArgument.Instance.SoftwareUpdateOptions
                                                        .Any(x => x.Key == optionNode.ID)
                    };

                    // Each update component is looked up by ID in the update's component catalogs
                    // to find its name, download URL, file name, size and hash.
                    foreach (Component component in option.UpdateComponents.Components)
                    {
                        // These defaults, empty strings and size 0, stay in place when no catalog
                        // holds the component.
                        string downloadLink = "";
                        string downloadFileName = "";
                        long downloadSize = 0;
                        string downloadComponentHashKey = "";

                        // The catalogs are checked in the order FileList, CodesysPackage, Setup;
                        // when the same ID is in several, the last match supplies the download
                        // values, while the name comes from the first match because
                        // SetComponentName only fills an empty name.
                        if (InstallerDataMgr.Instance.SoftwareUpdate.Components != null)
                        {
                            if (InstallerDataMgr.Instance.SoftwareUpdate.Components.FileListComponent != null)
                            {
                                var updateComponent = InstallerDataMgr.Instance.SoftwareUpdate.Components.FileListComponent
                                                                                            .FirstOrDefault(x => x.General.ID == component.ID);
                                if (updateComponent != null)
                                {
                                    SetComponentName(component, updateComponent.General, updateComponent.Strings);
                                    downloadLink = updateComponent.Download.FileURL;
                                    downloadFileName = updateComponent.Download.FileName;
                                    downloadSize = updateComponent.Download.FileSize;
                                    downloadComponentHashKey = updateComponent.Download.FileHash;
                                }
                            }

                            if (InstallerDataMgr.Instance.SoftwareUpdate.Components.CodesysPackageComponent != null)
                            {
                                var updateComponent = InstallerDataMgr.Instance.SoftwareUpdate.Components.CodesysPackageComponent
                                                                .FirstOrDefault(x => x.General.ID == component.ID);
                                if (updateComponent != null)
                                {
                                    SetComponentName(component, updateComponent.General, updateComponent.Strings);
                                    downloadLink = updateComponent.Download.FileURL;
                                    downloadFileName = updateComponent.Download.FileName;
                                    downloadSize = updateComponent.Download.FileSize;
                                    downloadComponentHashKey = updateComponent.Download.FileHash;
                                }
                            }

                            if (InstallerDataMgr.Instance.SoftwareUpdate.Components.SetupComponent != null)
                            {
                                var updateComponent = InstallerDataMgr.Instance.SoftwareUpdate.Components.SetupComponent
                                                                .FirstOrDefault(x => x.General.ID == component.ID);
                                if (updateComponent != null)
                                {
                                    SetComponentName(component, updateComponent.General, updateComponent.Strings);
                                    downloadLink = updateComponent.Download.FileURL;
                                    downloadFileName = updateComponent.Download.FileName;
                                    downloadSize = updateComponent.Download.FileSize;
                                    downloadComponentHashKey = updateComponent.Download.FileHash;
                                }
                            }
                        }

                        // Component nodes here always have IsExactMatch true, use the download
                        // size as the installation size, and take IsChecked from optionNodeData.
                        IXmlTreeModelNode compXmlNodeData = new CompXmlTreeModelNode
                        {
                            ID = new Guid(component.ID),
                            Name = component.Name,
                            EnglishName = component.Name,
                            Version = component.Version,
                            IsExactMatch = true,
                            IsSelected = false,
                            Status = XmlTreeModelNodeStatusTypes.Installing,
                            StatusMessage = string.Empty,
                            ImgNamesList = imgNamesList,
                            Description = component.Description,
                            DownloadLink = downloadLink,
                            DownloadFileName = downloadFileName,
                            DownloadSize = downloadSize,
                            InstallationSize = downloadSize,
                            Parent = optionNodeData,
                            IsChecked = optionNodeData.IsChecked,
                            IsOfflineOnly = false
                        };

                        // Live install and download status is looked up only outside DownloadAB
                        // and DeployAB; in those two workflows the shared "NotInstalled" list
                        // remains.
                        if (this.Model.WorkflowType != WizardWorkflowTypes.DownloadAB && this.Model.WorkflowType != WizardWorkflowTypes.DeployAB)
                        {
                            compXmlNodeData.ImgNamesList = GetComponentImageStatus(downloadFileName, compXmlNodeData.ID, compXmlNodeData.Version, downloadComponentHashKey);
                        }


                        (compXmlNodeData as CompXmlTreeModelNode).Profile = InstallerDataMgr.Instance.InstallerReleasedVersion;

                        // The full path is set after Parent and Name are assigned, since both are
                        // set in the initializer above.
                        XmlModelHelper.SetFullPath(compXmlNodeData);

                        // A component ID already under this option is not added again, so the
                        // first component with a given ID wins.
                        if (!optionNode.Children.Any(x => x.ID == compXmlNodeData.ID))
                        {
                            optionNode.Children.Add(compXmlNodeData);
                        }

                    }

                    // Each option node gets the list that is being built as its AllOptionsList,
                    // after adding itself to it.
                    optionNodes.Add(optionNode);

                    optionNode.AllOptionsList = optionNodes;
                }
            }
        }

        /// <summary>
        /// Fills a component name only when it is empty. A name containing '$' is treated as a key:
        /// whitespace and '$' signs are trimmed, so "$12$" becomes "12", and the Text entry whose
        /// id, formatted with the current UI culture, equals that key is localized; otherwise the
        /// trimmed name is used.
        /// </summary>
        private void SetComponentName(Component component, General general, Text[] strings)
        {
            if (string.IsNullOrEmpty(component.Name))
            {
                if (general.Name.Contains('$'))
                {
                    Text textElement = strings.ToList().Find(str =>
                            str.id.ToString(CultureInfo.CurrentUICulture).Equals(general.Name.Trim().Trim('$')));
                    component.Name = GetLocalizedStringFromPkgDescXml(textElement);
                }
                else
                {
                    component.Name = general.Name.Trim();
                }
            }

        }

        /// <summary>
        /// Picks the localized text whose culture string appears inside the current UI culture
        /// name, so an entry for "de" matches "de-DE"; when several entries match, the last one
        /// wins because each match overwrites the result.
        /// </summary>
        private string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string localizedResult = null;
            if (textElement.Localized != null)
            {
                foreach (var localizedText in textElement.Localized.Where(localizedText => Thread.CurrentThread.CurrentUICulture.ToString().Contains(localizedText.culture.ToString())))
                {
                    localizedResult = localizedText.Value;
                }
            }
            // With no localized entries or no culture match, the neutral text is returned.
            if (localizedResult == null)
            {
                localizedResult = textElement.Neutral;
            }

            return localizedResult;
        }

        /// <summary>
        /// The offline option set is loaded first because LoadOfflineDefaultCbpComponentXmlInfo
        /// reads the components of _model.XmlTvModel that this first call loads.
        /// </summary>
        private void PrepareOfflineInstallation(WizardWorkflowTypes workflowType, IList<PreviousProductInfo> prevAbVerOptions)
        {
            LoadOfflineDefaultOptionSetXmlInfo();

            // Previous-version profiles are rebuilt from the offline components only when creating
            // an offline install set.
            if (workflowType == WizardWorkflowTypes.CreateOfflineInstallSet)
            {
                //Load Previous AB Version List
                LoadOfflineDefaultCbpComponentXmlInfo(prevAbVerOptions);
            }
        }

        /// <summary>
        /// Loads and sets the option set xml info for the previous AB versions.
        /// </summary>
        /// <param name="cbpOpnComponentList">Previous AB versions and their components.</param>
        private void LoadPreviousABVersionsDefaultOptionSetXml(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            // Builds one root option node per previous product that has components, with that
            // product's components as children, stores the result as the previous-version option
            // set, and in silent mode can merge those components into the selected default set.
            IList<IXmlTreeModelNode> xmlNodes = new List<IXmlTreeModelNode>();

            // Shared default image list for every component node below; it is replaced per
            // component outside DownloadAB and DeployAB.
            IList<string> imgNamesList = new List<string> { "NotInstalled" };

            //prepare list of profiles
            foreach (var previousReleaseOption in cbpOpnComponentList)
            {
                // Products with a null or empty component list produce no node at all.
                if (previousReleaseOption.LstComponents == null || !previousReleaseOption.LstComponents.Any())
                {
                    continue;
                }

                var rootOptionNode = new OptionXmlTreeModelNode();
                rootOptionNode.Name = previousReleaseOption.Name;
                rootOptionNode.EnglishName = previousReleaseOption.Name;
                // A fresh random ID is given on each run, which is why later steps find these
                // profile nodes by Name rather than by ID.
                rootOptionNode.ID = Guid.NewGuid();
                rootOptionNode.Version = previousReleaseOption.Version.ToString();

                XmlModelHelper.SetFullPath(rootOptionNode);

                foreach (var cbpInstallerComp in previousReleaseOption.LstComponents)
                {
                    // OptionGuidsList links the old component to options of the current set; it is
                    // null when the component has no option IDs, and the merge methods below treat
                    // null as no links. Profile is set below to the previous product's version.
                    IXmlTreeModelNode componentNode = new CompXmlTreeModelNode
                    {
                        ID = cbpInstallerComp.Id,
                        Name = cbpInstallerComp.Name,
                        EnglishName = cbpInstallerComp.EnglishName,
                        Version = cbpInstallerComp.Version,
                        ImgNamesList = imgNamesList,
                        Description = cbpInstallerComp.Description,
                        DownloadLink = cbpInstallerComp.DownloadComponentLink,
                        DownloadFileName = cbpInstallerComp.DownloadComponentName,
                        DownloadSize = cbpInstallerComp.DownloadComponentSize,
                        InstallationSize = cbpInstallerComp.InstallationSize,
                        Type = cbpInstallerComp.GetType().ToString(),
                        Parent = rootOptionNode,
                        IsOfflineOnly = cbpInstallerComp.IsOfflineOnly,
                        OptionGuidsList = cbpInstallerComp.OptionIds != null && cbpInstallerComp.OptionIds.Count() > 0 ? cbpInstallerComp.OptionIds.ToList() : null
                    };

                    if (this.Model.WorkflowType != WizardWorkflowTypes.DownloadAB && this.Model.WorkflowType != WizardWorkflowTypes.DeployAB)
                    {
                        componentNode.ImgNamesList = GetComponentImageStatus(cbpInstallerComp.DownloadComponentName, cbpInstallerComp.Id, cbpInstallerComp.Version, cbpInstallerComp.DownloadComponentHashKey);
                    }


                    (componentNode as CompXmlTreeModelNode).Profile = previousReleaseOption.Version.ToString();

                    XmlModelHelper.SetFullPath(componentNode);

                    // Duplicate component IDs within one profile are dropped, keeping the first.
                    if (!rootOptionNode.Children.Any(x => x.ID == componentNode.ID))
                    {
                        rootOptionNode.Children.Add(componentNode);
                    }

                }

                // The profile's image is rolled up from its component children only, with the
                // additional-tools rule off.
                rootOptionNode.ImgNamesList = GetOptionImageStatus(rootOptionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)), false);

                rootOptionNode.OptionDependencyList = new Collection<OptionDependency>();

                xmlNodes.Add(rootOptionNode);
            }

            // Each node built above carries a product name, so each is marked as previous; when
            // two products share a name, Find returns the first node with that name each time.
            foreach (var previousReleaseOption in cbpOpnComponentList)
            {
                IXmlTreeModelNode matchedCompXmlNode = xmlNodes.ToList().Find(x => x.Name.Equals(previousReleaseOption.Name));
                if (matchedCompXmlNode == null)
                {
                    continue;
                }

                matchedCompXmlNode.IsPrevious = true;
            }

            // prepare the nodes
            if (xmlNodes != null && xmlNodes.Count > 0)
            {
                // The option set model is stored only when at least one profile node was built;
                // otherwise PreviousABVersionsDefaultOptionSetXml keeps whatever it held before.
                // The tree's XmlData text is kept alongside it.
                var optionSetXml = new XmlTreeModel();
                var optionSetModelData = new OptionSetXmlModel();
                optionSetXml.SetOptionSetModel(optionSetModelData, xmlNodes);
                optionSetModelData.OptionSetXmlTreeModel = optionSetXml;
                _model.PreviousABVersionsDefaultOptionSetXml = optionSetModelData;
                _model.PreviousABVersionsXmlTreeModelXmlData = _model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel.XmlData;
            }


            // Check all previousrelease components at installation time.
            if (CommandLineArgument.Instance.IsInstallationSilent && CommandLineArgument.Instance.IsAllPreviousProductChecked)
            {
                // Only a silent install that asks for all previous products merges the old
                // components into the selected default option set here.
                SetOptionSetForSilentInstall(xmlNodes);
            }

        }

        /// <summary>
        /// Sets option channel to include previous release components when all previous products is checked.
        /// </summary>
        /// <param name="previousABVersionOptionsList"></param>
        private void SetOptionSetForSilentInstall(IList<IXmlTreeModelNode> previousABVersionOptionsList)
        {
            // Rebuilds the selected default option set from its XML text, attaches every old
            // component linked to a checked option, and makes the result the only entry in
            // DefaultOptionSetXmlInfo; any exception is logged as information and not rethrown.
            try
            {
                XmlTreeModel silentXtm = null;
                var optionSetIndex = GetOptionsetSelectedIndex();
                // The index comes from the command-line option set; -1 means no default set has
                // the mapped name.
                Log.Detailed.Require(!optionSetIndex.Equals(-1), Properties.Resources.Error_Msg_InvalidOpnSet);

                string xmlDataFromOpnSetXml = _model.DefaultOptionSetXmlInfo[optionSetIndex].OptionSetXmlTreeModel.XmlData;

                silentXtm = new XmlTreeModel();
                // Working on a tree rebuilt from the XML text keeps the merge off the tree object
                // that was loaded from the document.
                silentXtm.LoadFromXmlData(xmlDataFromOpnSetXml, InstallationMode.Installation);

                IncludePreviousABVersionsComponents(silentXtm, previousABVersionOptionsList);

                _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();
                // The rebuilt tree is saved before its OptionSetModel is taken as the single
                // default set.
                silentXtm.SaveAsXmlRawData(InstallationMode.Installation, false);
                _model.DefaultOptionSetXmlInfo.Add(silentXtm.OptionSetModel);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error when checking all previousproduct components in silent installation mode. {0}", ex.Message);
            }
        }

        /// <summary>
        /// For each component child of each previous-version profile, every linked option that
        /// exists in the tree and is checked gets that component added as a checked, previous
        /// child; a component linked to two checked options is added to both, and no duplicate
        /// check is made here.
        /// </summary>
        private void IncludePreviousABVersionsComponents(XmlTreeModel silentXtm, IList<IXmlTreeModelNode> prevABOptions)
        {
            // A null profile list is logged as a warning and nothing is merged.
            if (prevABOptions == null)
            {
                Log.Detailed.LogWarning("Previous AB Versions Options are NULL during silent installtion.");
                return;
            }

            foreach (var prevABOption in prevABOptions)
            {
                if (prevABOption.Children == null || !prevABOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    continue;
                }

                var prevABOptionsComps = prevABOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));

                foreach (var oldVersionComp in prevABOptionsComps)
                {
                    // OptionGuidsList is null for components without option IDs; such components
                    // are attached to no option.
                    foreach (string optionId in oldVersionComp.OptionGuidsList ?? Enumerable.Empty<string>())
                    {
                        // Options are matched by Guid only; the option list is fetched again for
                        // each linked ID.
                        var installerOption = silentXtm.GetAllOptions().FirstOrDefault(x => x.ID == new Guid(optionId));

                        if (installerOption == null || installerOption.IsChecked != true)
                        {
                            continue;
                        }
                        oldVersionComp.IsChecked = true;
                        oldVersionComp.IsPrevious = true;
                        installerOption.Children.Add(oldVersionComp);
                    }
                }

            }
        }

        /// <summary>
        /// Rebuilds the previous-version profiles from the components of the offline tree that are
        /// flagged as previous, so a profile appears only when at least one of its components is in
        /// the offline file with the same ID and version; with none, the previous-version set
        /// becomes null.
        /// </summary>
        private void LoadOfflineDefaultCbpComponentXmlInfo(IList<PreviousProductInfo> cbpOpnComponentList)
        {
            IList<IXmlTreeModelNode> allOnlineComponents = this._model.XmlTvModel.GetAllOptionsComponents(false);

            // Keeps the components whose IsPrevious prints as "true", that is those flagged as
            // previous.
            var offlineComponents = allOnlineComponents.ToList().Where(x => x.IsPrevious.ToString().ToLower() == "true").ToList();

            //Retreive all previous profile components from Offline Install list
            IList<IXmlTreeModelNode> prevAbProfileComponentsList = new List<IXmlTreeModelNode>();

            var prevABProfileOptionSet = new OptionSetXmlModel();

            foreach (var previousReleaseOption in cbpOpnComponentList)
            {
                if (previousReleaseOption.LstComponents == null || !previousReleaseOption.LstComponents.Any())
                {
                    continue;
                }

                // Each profile node starts hidden with a random ID and becomes visible once a
                // matching component is attached.
                OptionXmlTreeModelNode oldProfileOption = new OptionXmlTreeModelNode();
                oldProfileOption.Name = previousReleaseOption.Name;
                oldProfileOption.ID = Guid.NewGuid();
                oldProfileOption.Version = previousReleaseOption.Version.ToString();
                oldProfileOption.Visibility = false;

                foreach (var cbpInstallerComp in previousReleaseOption.LstComponents)
                {
                    // Both ID and version string must match, so a component present in the offline
                    // file only under another version is left out.
                    IXmlTreeModelNode matchedCompXmlNode = offlineComponents.Find(x => x.ID == cbpInstallerComp.Id && x.Version == cbpInstallerComp.Version);

                    if (matchedCompXmlNode != null)
                    {
                        // The duplicate check is per profile, so one offline component node can
                        // sit under several profiles when different products share it.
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
                    oldProfileOption.ImgNamesList = GetOptionImageStatus(oldProfileOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)), false);
                }

                //Add profile having atleast 1 component is available in both previous release&current version file.
                if (oldProfileOption.Visibility && !prevAbProfileComponentsList.Any(x => x.ID == oldProfileOption.ID))
                {
                    prevAbProfileComponentsList.Add(oldProfileOption);
                }

            }

            //check if or note it is previous release component

            foreach (var previousReleaseOption in cbpOpnComponentList)
            {
                // Every kept profile is set UnChecked and marked previous, and its full path is
                // recomputed; the first profile with a given name is the one found.
                IXmlTreeModelNode matchedCompXmlNode = prevAbProfileComponentsList.ToList().Find(x => x.Name.Equals(previousReleaseOption.Name));

                if (matchedCompXmlNode == null)
                {
                    continue;
                }

                matchedCompXmlNode.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                matchedCompXmlNode.IsPrevious = true;
                XmlModelHelper.SetFullPath(matchedCompXmlNode);
            }

            // When no profile survives, the previous-version set is cleared to null, replacing
            // what LoadPreviousABVersionsDefaultOptionSetXml stored earlier.
            if (prevAbProfileComponentsList != null && prevAbProfileComponentsList.Any())
            {
                var optionSetXml = new XmlTreeModel();
                optionSetXml.SetOptionSetModel(prevABProfileOptionSet, prevAbProfileComponentsList);
                prevABProfileOptionSet.OptionSetXmlTreeModel = optionSetXml;
                _model.PreviousABVersionsDefaultOptionSetXml = prevABProfileOptionSet;
            }
            else
            {
                _model.PreviousABVersionsDefaultOptionSetXml = null;
            }
        }

        /// <summary>
        /// Rebuilds the default option set list and the per-set option dictionary from the
        /// documents; a null document list leaves both empty and skips pre-selection.
        /// </summary>
        private void LoadDefaultOptionSetXmlInfo(IList<OptionSetDocument> optSetList)
        {
            _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel>();

            _model.AllOptionsDictionary = new Dictionary<Guid, IList<IXmlTreeModelNode>>();
            if (optSetList != null)
            {
                foreach (OptionSetDocument optionSet in optSetList)
                {
                    IList<IXmlTreeModelNode> optionNodes = new List<IXmlTreeModelNode>();

                    var optionSetXml = new XmlTreeModel();

                    var optionSetModelData = new OptionSetXmlModel
                    {
                        ID = optionSet.ID,
                        Name = optionSet.Name,
                        EnglishName = optionSet.EnglishName,
                        Version = optionSet.Version,
                        Description = optionSet.Description
                    };

                    // This call also adds the set's options to AllOptionsDictionary under the set
                    // ID, so two documents with the same ID make Dictionary.Add throw an
                    // ArgumentException.
                    GetXMLValueForSerialization(optionSet, ref optionNodes);

                    // In ModifyAB a synthetic "Custom Package" node may be appended after the
                    // document's own options, so it is always the last root when present.
                    CustomerPackageIncludeInModifyWorkFlow(ref optionNodes);

                    optionSetXml.SetOptionSetModel(optionSetModelData, optionNodes);

                    optionSetModelData.OptionSetXmlTreeModel = optionSetXml;
                    _model.DefaultOptionSetXmlInfo.Add(optionSetModelData);
                }

                // Pre-selection runs once after all sets are built, across every set held in
                // AllOptionsDictionary.
                SetPreSelection();
            }
        }

        /// <summary>
        /// Loads OfflineInstallationData.xml from the application folder into _model.XmlTvModel and
        /// makes its option set the only default set, keeping the tree of the default set with the
        /// same name as OfflineXmlTreeModel.
        /// </summary>
        private void LoadOfflineDefaultOptionSetXmlInfo()
        {
            string offlineDefaultOptionsSetXmlFilePath = Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");

            if (File.Exists(offlineDefaultOptionsSetXmlFilePath))
            {
                _model.XmlTvModel.LoadFromXml(offlineDefaultOptionsSetXmlFilePath, InstallationMode.Installation);

                // For each option, the first component marked offline-only is removed; at most one
                // such component is removed per option.
                foreach (var node in _model.XmlTvModel.GetAllOptions())
                {
                    var onlineComponent =
                        node.Children.FirstOrDefault(x => x is CompXmlTreeModelNode && x.IsOfflineOnly == true);
                    if (onlineComponent != null)
                    {
                        node.Children.Remove(onlineComponent);
                    }
                }
            }

            // The lookup by name must run before DefaultOptionSetXmlInfo is replaced below, since
            // it searches the sets loaded from the documents.
            var optionSetModelData = _model.DefaultOptionSetXmlInfo
                                            .Where(x => x.Name.Equals(_model.XmlTvModel.OptionSetModel.Name))
                                            .FirstOrDefault();

            _model.OfflineXmlTreeModel = new XmlTreeModel();

            // FirstOrDefault may return null when no default set has the offline set's name, and
            // then the new XmlTreeModel above is kept.
            if (optionSetModelData != null)
            {
                _model.OfflineXmlTreeModel = optionSetModelData.OptionSetXmlTreeModel;
            }

            // From here on the default set list holds only the offline set, so index 0 refers to
            // it.
            _model.DefaultOptionSetXmlInfo = new List<OptionSetXmlModel> { _model.XmlTvModel.OptionSetModel };
            // Component and option images of the offline tree are recomputed from live install and
            // download status.
            SetDownloadInstallStatus(_model.DefaultOptionSetXmlInfo[0].OptionSetXmlTreeModel);
            // InitModel sets this value again after loading finishes.
            InstallerDataMgr.Instance.SelectedEditionEnglishName = _model.DefaultOptionSetXmlInfo[0].OptionSetXmlTreeModel.OptionSetModel.EnglishName ?? _model.DefaultOptionSetXmlInfo[0].OptionSetXmlTreeModel.OptionSetModel.Name;
        }

        /// <summary>
        /// Loads the option set details for selected option set from the option set document.
        /// </summary>
        /// <param name="optionSet"></param>
        /// <param name="optionNodes"></param>
        private void GetXMLValueForSerialization(OptionSetDocument optionSet, ref IList<IXmlTreeModelNode> optionNodes)
        {
            // For each top-level sub-option the matching document is found by Guid and by parsed
            // version, after trimming; parsed versions compare by parts, so "1.0" matches "1.0"
            // but not "1.0.0", whose build part differs. Sub-options without a matching document
            // are skipped.
            if (optionSet.OptionSetXML.SubOption != null)
            {
                foreach (var subOption in optionSet.OptionSetXML.SubOption)
                {
                    OptionDocument optionInfo = optionSet.OptionDocumentList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && Version.Parse(subOption.Version.Trim()) == Version.Parse(opnDoc.Version.Trim()));

                    if (optionInfo != null)
                    {
                        bool isAdditionalTools = IsAdditionalTools(subOption, optionInfo);

                        // The static action description model is replaced for each top-level
                        // option, so after loading it is the instance created for the last one.
                        OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel();
                        IXmlTreeModelNode optionNode = GetOptionXmlNodeData(subOption, optionInfo, null, isAdditionalTools);

                        optionNodes.Add(optionNode);

                    }
                }

                // Second pass over the finished roots: it flattens each root's sub-options, then
                // in ModifyAB and Software_Updates checks options whose components are installed,
                // and finally resolves dependencies.
                if (optionNodes.Count > 0)
                {
                    foreach (var optionNode in optionNodes)
                    {
                        List<IXmlTreeModelNode> allSubOptions = new List<IXmlTreeModelNode>();
                        GetAllSubOptions(optionNode, ref allSubOptions);

                        // Each root first gets its own flat list of all options in the set; this
                        // is overwritten below with the shared list stored in the dictionary.
                        optionNode.AllOptionsList = GetAllOptions(optionNodes);

                        foreach (var node in allSubOptions)
                        {
                            if (_model.WzdWorkflowType == WizardWorkflowTypes.ModifyAB || _model.WzdWorkflowType == WizardWorkflowTypes.Software_Updates)
                            {
                                // Mandatory and HiddenAndAlwaysInstalled options are left alone;
                                // other options under the first path segment "tools" are checked
                                // only when every component shows "UpToDate" or "NewVersion", and
                                // all others when any component does.
                                if (node.OptionPreSelectionType != OptionPreselectionEnumType.Mandatory
                                        && node.OptionPreSelectionType != OptionPreselectionEnumType.HiddenAndAlwaysInstalled)
                                {
                                    if (IsAdditionalTools(node.FullPath))
                                    {
                                        if (IsAllChildrenInstalled(node))
                                        {
                                            if (!node.IsChecked)
                                                node.IsChecked = true;
                                        }
                                    }
                                    else
                                    {
                                        if (IsAnyChildInstalled(node))
                                        {
                                            if (!node.IsChecked)
                                                node.IsChecked = true;
                                        }
                                    }
                                }
                            }
                            // Dependencies are resolved after the automatic checking above,
                            // because GetOptionDependencyData reads each node's IsChecked.
                            GetOptionDependencyData(node, optionNode.AllOptionsList);
                        }
                    }
                }

                // One flat list of every option in the set is stored under the set ID and given to
                // each option node, so all option nodes of a set share the same list.
                var allOptionsForCurrentOptionSet = GetAllOptions(optionNodes);

                _model.AllOptionsDictionary.Add(optionSet.ID, allOptionsForCurrentOptionSet);

                foreach (var tmpNode in allOptionsForCurrentOptionSet)
                {
                    if (tmpNode is OptionXmlTreeModelNode)
                    {
                        (tmpNode as OptionXmlTreeModelNode).AllOptionsList = allOptionsForCurrentOptionSet;
                    }
                }
            }
        }

        /// <summary>
        /// True only when the first path segment before a backslash is "tools" in any letter case:
        /// "Tools\Editor" and "Tools" are true, "My Tools\Editor" is false; the Contains test is a
        /// quick exit.
        /// </summary>
        private bool IsAdditionalTools(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath) || !fullPath.ToLower().Contains("tools"))
            {
                return false;
            }
            return fullPath.Split('\\')[0].ToLower() == "tools";
        }

        /// <summary>
        /// True only when the node has at least one component child and every component child shows
        /// "UpToDate" or "NewVersion"; a node with only sub-options returns false.
        /// </summary>
        private bool IsAllChildrenInstalled(IXmlTreeModelNode xmlNode)
        {
            if (xmlNode != null && xmlNode.Children != null && xmlNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
            {
                var compChildren = xmlNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));

                var isAllChildrenInstalled = compChildren.All(item => ((item.ImgNamesList.Contains("UpToDate")
                                                                       || item.ImgNamesList.Contains("NewVersion"))));
                return isAllChildrenInstalled;
            }

            return false;
        }

        /// <summary>
        /// True only in ModifyAB or Software_Updates and only for the option document with this
        /// fixed ID.
        /// </summary>
        private bool IsAdditionalTools(SubOption subOption, OptionDocument optionDoc)
        {
            bool isAdditionalTools = false;

            if (this.Model.WorkflowType == WizardWorkflowTypes.ModifyAB || this.Model.WorkflowType == WizardWorkflowTypes.Software_Updates)
            {
                isAdditionalTools = optionDoc.ID == new Guid("{96c5986f-4198-40df-a040-e48ae9a599c2}");
            }

            return isAdditionalTools;
        }

        /// <summary>
        /// Applies the pre-selection rules to every option node of every set in
        /// AllOptionsDictionary; the exact type test skips components and other node types. It runs
        /// again each time the tree view is loaded.
        /// </summary>
        public void SetPreSelection()
        {
            foreach (Guid optionSetId in _model.AllOptionsDictionary.Keys)
            {
                var allOptions = _model.AllOptionsDictionary[optionSetId];

                foreach (var node in allOptions)
                {
                    if (node.GetType() != typeof(OptionXmlTreeModelNode))
                    {
                        continue;
                    }

                    switch (node.OptionPreSelectionType)
                    {
                        case OptionPreselectionEnumType.Optional:
                            {
                                // In ModifyAB optional options are left as they are; elsewhere any
                                // state other than Checked, Indeterminate or PartialChecked, for
                                // example TempChecked, becomes UnChecked, and the parents are
                                // updated from this node.
                                if (this.Model.WorkflowType != WizardWorkflowTypes.ModifyAB)
                                {
                                    if (node.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Checked &&
                                        node.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Indeterminate &&
                                        node.NodeCheckState != XmlTreeModelNodeCheckStateTypes.PartialChecked)
                                    {
                                        node.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                                    }

                                    (node as OptionXmlTreeModelNode).UpdateOptionParents(node.Parent);
                                }
                                break;
                            }

                        // Mandatory options become PartialChecked, hidden always-installed ones
                        // HiddenChecked and hidden not-installed ones HiddenUnChecked; other
                        // pre-selection values leave the state unchanged.
                        case OptionPreselectionEnumType.Mandatory:
                            {
                                node.NodeCheckState = XmlTreeModelNodeCheckStateTypes.PartialChecked;
                                break;
                            }

                        case OptionPreselectionEnumType.HiddenAndAlwaysInstalled:
                            {
                                node.NodeCheckState = XmlTreeModelNodeCheckStateTypes.HiddenChecked;
                                break;
                            }

                        case OptionPreselectionEnumType.HiddenAndNotInstalled:
                            {
                                node.NodeCheckState = XmlTreeModelNodeCheckStateTypes.HiddenUnChecked;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens option nodes depth first, parent before children, and leaves components out:
        /// roots A with children B and component c, and D, give [A, B, D].
        /// </summary>
        private IList<IXmlTreeModelNode> GetAllOptions(IList<IXmlTreeModelNode> optionNodes)
        {
            var allOptionNodes = new List<IXmlTreeModelNode>();
            var optionNodesList = optionNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));

            foreach (var subOption in optionNodesList)
            {
                GetAllSubOptions(subOption, ref allOptionNodes);
            }
            return allOptionNodes;
        }

        /// <summary>
        /// Adds the node it is given and then recurses only into children whose exact type is
        /// OptionXmlTreeModelNode.
        /// </summary>
        private void GetAllSubOptions(IXmlTreeModelNode subOption, ref List<IXmlTreeModelNode> allOptionNodes)
        {
            allOptionNodes.Add((subOption as OptionXmlTreeModelNode));

            if (subOption.Children != null && subOption.Children.Any() && subOption.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
            {
                var subOptionChildren = subOption.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));

                foreach (var subOptionNode in subOptionChildren)
                {
                    if (subOptionNode is OptionXmlTreeModelNode)
                    {
                        GetAllSubOptions(subOptionNode, ref allOptionNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, if any of the child components are installed else false.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        private bool IsAnyChildInstalled(IXmlTreeModelNode xmlNode)
        {
            // Same test as IsAllChildrenInstalled but succeeds when any single component child
            // shows "UpToDate" or "NewVersion".
            if (xmlNode != null && xmlNode.Children != null && xmlNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
            {
                var compChildren = xmlNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
                return compChildren.Any(item => ((item.ImgNamesList.Contains("UpToDate")
                    || item.ImgNamesList.Contains("NewVersion"))));
            }
            return false;
        }

        /// <summary>
        /// Gets the option dependency details.
        /// </summary>
        /// <param name="xmlTreeNode"></param>
        /// <param name="allOptionsList"></param>
        public void GetOptionDependencyData(IXmlTreeModelNode xmlTreeNode, IList<IXmlTreeModelNode> allOptionsList)
        {
            // For each dependency of the node, finds the target option by Guid and exact version
            // string and copies its name; dependencies whose target is missing are skipped,
            // including the ID list update.
            if (xmlTreeNode == null || xmlTreeNode.OptionDependencyList == null || !xmlTreeNode.OptionDependencyList.Any())
            {
                return;
            }
            foreach (var optionDependency in xmlTreeNode.OptionDependencyList)
            {
                var dependentOption = allOptionsList.ToList().FirstOrDefault(x => x.ID == new Guid(optionDependency.Id) && x.Version == optionDependency.Version);
                if (dependentOption == null)
                {
                    continue;
                }

                optionDependency.Name = dependentOption.Name;

                StringBuilder sbDependentOption = new StringBuilder();

                // When the node is checked its name is appended to the target's tooltip: an empty
                // tooltip and node "Alpha" give " Alpha ", and a second node "Beta" then gives "
                // Alpha  ,  Beta ". A target that is not PartialChecked becomes TempChecked when
                // this node is TempChecked, HiddenChecked or None, and UnChecked otherwise.
                if (xmlTreeNode.IsChecked == true)
                {
                    if (!string.IsNullOrEmpty(dependentOption.Tooltip))
                    {
                        sbDependentOption.Append(dependentOption.Tooltip);
                        sbDependentOption.Append(" ,  " + xmlTreeNode.Name + " ");
                    }
                    else
                    {
                        sbDependentOption.Append(" " + xmlTreeNode.Name + " ");
                    }
                    dependentOption.Tooltip = sbDependentOption.ToString();

                    if (dependentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.PartialChecked)
                    {
                        if (xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.TempChecked ||
                            xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.HiddenChecked ||
                            xmlTreeNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.None)
                        {
                            dependentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.TempChecked;
                        }
                        else
                        {
                            dependentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                        }
                    }

                }

                // The builder is assigned again here, so for an unchecked node the target's
                // tooltip becomes an empty string.
                dependentOption.Tooltip = sbDependentOption.ToString();

                // The dependency ID is recorded once in the node's ID list.
                if (!xmlTreeNode.OptionDependencyGuidList.Contains(optionDependency.Id))
                    xmlTreeNode.OptionDependencyGuidList.Add(optionDependency.Id);
            }
        }

        /// <summary>
        /// Returns component installation status
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="componentVersion"></param>
        /// <returns></returns>
        private ComponentInstalledStatus GetInstalledStatus(string componentId, string componentVersion)
        {
            IComponentResult versionResult = _versionChecker.CheckIfComponentInstalled(componentId.Trim(),
                componentVersion.Trim(),
                InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);

            if (null != versionResult) return versionResult.CompInstallStatus;

            return ComponentInstalledStatus.NotInstalled;
        }

        /// <summary>
        /// Returns component installation status
        /// </summary>
        /// <param name="componentFileName">File Name of the component</param>
        /// <param name="componentId">Component ID</param>
        /// <param name="componentVersion">Component Version</param>
        /// <param name="componentFileHash"></param>
        /// <returns></returns>
        private IList<string> GetComponentImageStatus(string componentFileName, Guid componentId, string componentVersion, string componentFileHash)
        {
            IList<string> imgNamesList = new List<string>();
            string installStatus = "NotInstalled";

            // For Uninstall All Whatever we have in the system should be displayed not the static list of components
            if (_model.WzdWorkflowType == WizardWorkflowTypes.UninstallAll)
            {
                var compDoc = PackageDescriptionXmlCache.GetComponentDocument(componentId, componentVersion);
                installStatus = PagesUtility.GetInstallStatus(compDoc);
                imgNamesList.Add(installStatus);
            }
            else if (_model.WzdWorkflowType != WizardWorkflowTypes.DownloadAB && _model.WzdWorkflowType != WizardWorkflowTypes.DeployAB)
            {
                var xmlComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(componentId, componentVersion);
                // A cached component that is not installed and not downloaded yields an empty
                // list, not "NotInstalled".
                if (xmlComponent != null)
                {
                    if (xmlComponent.ComponentInstalledResult != null && xmlComponent.ComponentInstalledResult.CompInstallStatus != ComponentInstalledStatus.NotInstalled)
                    {
                        installStatus = PagesUtility.GetInstallStatus(xmlComponent.ComponentInstalledResult.CompInstallStatus);
                        imgNamesList.Add(installStatus);
                    }
                }
                else
                {
                    var compInstalledResult = _versionChecker.CheckIfComponentInstalled(componentId.ToString(),
                    componentVersion, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);

                    if (compInstalledResult != null)
                    {
                        installStatus = PagesUtility.GetInstallStatus(compInstalledResult.CompInstallStatus);
                        imgNamesList.Add(installStatus);
                    }
                }

                // If the file is available for every component 
                if (xmlComponent != null)
                {
                    if (xmlComponent.IsFileExistInDisc && xmlComponent.SignatureCheckResult == VerifySignResult.NoError)
                    {
                        imgNamesList.Add("Downloaded");
                    }
                }
                else if (IsDownloaded(componentFileName, componentFileHash))
                {
                    imgNamesList.Add("Downloaded");
                }
            }

            return imgNamesList;
        }

        /// <summary>
        /// Gets the Image Name to be displayed on OptionNode
        /// </summary>
        /// <param name="optionChildren">Option's children</param>
        /// <returns></returns>
        private IList<string> GetOptionImageStatus(IList<IXmlTreeModelNode> optionChildren, bool isAdditionalTools = false)
        {
            IList<string> imgNamesList = new List<string>();

            if (optionChildren == null || !optionChildren.Any())
            {
                imgNamesList.Add("NotInstalled");
                return imgNamesList;
            }

            try
            {
                switch (_model.WzdWorkflowType)
                {
                    case WizardWorkflowTypes.InstallAB:
                    case WizardWorkflowTypes.ModifyAB:
                    case WizardWorkflowTypes.UninstallWorkbench:
                    case WizardWorkflowTypes.UninstallAll:
                    case WizardWorkflowTypes.InstallOpenProjectFeature:
                    case WizardWorkflowTypes.CreateOfflineInstallSet:
                    case WizardWorkflowTypes.AutomationBuilderSpecificAction:
                    case WizardWorkflowTypes.ExportNativeTestFramework:
                    case WizardWorkflowTypes.Software_Updates:
                        if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode) && x.ImgNamesList.Contains("UpdateRequired")))
                        {
                            imgNamesList.Add("UpdateRequired");
                        }
                        else if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode) && x.ImgNamesList.Contains("NewVersion")))
                        {
                            imgNamesList.Add("NewVersion");
                        }
                        else if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode) && x.ImgNamesList.Contains("UpToDate")))
                        {
                            // Here "UpToDate" needs every component child up to date rather than
                            // any: components showing ["UpToDate"] and
                            // ["NotInstalled","Downloaded"] give "UpToDate" in InstallAB but
                            // "NotInstalled" in ExportNativeTestFramework, since the later
                            // branches of this chain are not reached.
                            if ((_model.WzdWorkflowType == WizardWorkflowTypes.InstallOpenProjectFeature ||
                                _model.WzdWorkflowType == WizardWorkflowTypes.ExportNativeTestFramework) | isAdditionalTools)
                            {
                                if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)) &&
                                    optionChildren.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode))
                                    .TrueForAll(x => x.ImgNamesList.Contains("UpToDate")))
                                {
                                    imgNamesList.Add("UpToDate");
                                }
                            }
                            else
                            {
                                imgNamesList.Add("UpToDate");
                            }
                        }
                        else if (optionChildren.Any(x => x.ImgNamesList.Contains("NotInstalled")))
                        {
                            if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode) && x.ImgNamesList.Contains("Downloaded")))
                            {
                                imgNamesList.Add("Downloaded");
                            }
                        }
                        break;

                    case WizardWorkflowTypes.DownloadAB:
                    case WizardWorkflowTypes.DeployAB:
                        if (optionChildren.Any(x => x.GetType() == typeof(CompXmlTreeModelNode) && x.ImgNamesList.Contains("Downloaded")))
                        {
                            imgNamesList.Add("Downloaded");
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // An error while rolling up is logged and whatever was collected so far, or
                // "NotInstalled", is returned.
                Log.Detailed.LogError(ex);
            }

            if (imgNamesList.Any())
            {
                return imgNamesList.Distinct().ToList();
            }

            imgNamesList.Add("NotInstalled");

            return imgNamesList;
        }

        /// <summary>
        /// Returns the index of the option set based on the option set name provided as the command line argument.
        /// </summary>
        /// <returns></returns>
        public int GetOptionsetSelectedIndex()
        {
            // Option set name could be provided as command line argument
            OptionSetType opnSetType = CommandLineArgument.Instance.OptionSetSelected;
            // The command-line option set type maps to a fixed set name; types not listed map to
            // "Default Installation". Names are compared with case-sensitive Equals.
            string selectedOpnSetName = opnSetType == OptionSetType.CustomUninstallOrModify
                                    ? string.Empty
                                    : (opnSetType == OptionSetType.CustomDownload
                                    ? "Customized Installation"
                                    : (opnSetType == OptionSetType.BasicEdition
                                    ? "Basic Edition"
                                    : (opnSetType == OptionSetType.PremiumEdition
                                    ? "Premium Edition"
                                    : (opnSetType == OptionSetType.StandardEdition ? "Standard Edition" : "Default Installation"))));

            var selectedOpnSetIndex = _model.DefaultOptionSetXmlInfo.ToList()
                                       .FindIndex(opnsetObj => opnsetObj.Name.Equals(selectedOpnSetName));

            // UI expect at least one option should be checkecd, this is only a fallback mechanism to make it work
            if (_model.WzdWorkflowType == WizardWorkflowTypes.CreateOfflineInstallSet
                     || _model.WzdWorkflowType == WizardWorkflowTypes.ExportNativeTestFramework)
            {
                // For offline install sets and framework export, a missing name falls back to the
                // first set instead of -1.
                selectedOpnSetIndex = selectedOpnSetIndex == -1 ? 0 : selectedOpnSetIndex;
            }
            return selectedOpnSetIndex;
        }

        /// <summary>
        /// In ModifyAB only, collects options from the custom package option sets whose image shows
        /// them installed, up to date or needing an update, and appends them under a synthetic
        /// "Custom Package" node with a random ID; the node is added only when it has children.
        /// </summary>
        private void CustomerPackageIncludeInModifyWorkFlow(ref IList<IXmlTreeModelNode> optionNodes)
        {
            if (_model.WzdWorkflowType.Equals(WizardWorkflowTypes.ModifyAB))
            {
                IList<OptionSetDocument> customerOptionSets = InstallerDataMgr.Instance.GetAllCustomPackageOptionSets();

                // A null list returns before the node is built; an empty list builds a node with
                // no children, which is then not added.
                if (customerOptionSets == null)
                {
                    return;
                }

                OptionXmlTreeModelNode custPkgOpnNode = new OptionXmlTreeModelNode();
                custPkgOpnNode.Name = "Custom Package";
                custPkgOpnNode.ID = Guid.NewGuid();

                foreach (var customerOptionSet in customerOptionSets)
                {
                    if (customerOptionSet.OptionSetXML.SubOption != null)
                    {
                        foreach (var subOption in customerOptionSet.OptionSetXML.SubOption)
                        {
                            // Custom package options are matched by Guid and parsed version, as in
                            // GetXMLValueForSerialization.
                            OptionDocument optionInfo = customerOptionSet.OptionDocumentList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && Version.Parse(subOption.Version.Trim()) == Version.Parse(opnDoc.Version.Trim()));

                            IXmlTreeModelNode optionNode = new OptionXmlTreeModelNode();

                            if (optionInfo != null)
                            {
                                OptionsPageModel.ActionDescriptionModelInstance = new ActionDescriptionModel();
                                optionNode = GetOptionXmlNodeData(subOption, optionInfo, null);
                            }

                            if (optionNode.ImgNamesList.Contains("UpToDate") ||
                                optionNode.ImgNamesList.Contains("NewVersion") ||
                                optionNode.ImgNamesList.Contains("UpdateRequired"))
                            {
                                custPkgOpnNode.Children.Add(optionNode);
                            }
                        }
                    }
                }

                custPkgOpnNode.ImgNamesList = GetOptionImageStatus(custPkgOpnNode.Children);

                custPkgOpnNode.OptionDependencyList = new Collection<OptionDependency>();

                if (custPkgOpnNode.Children.Any())
                {
                    optionNodes.Add(custPkgOpnNode);
                }
            }
        }
        /// <summary>
        /// Recursively builds an option node from its document: pre-selection and check state,
        /// dependencies, component children, sub-option children, then the rolled-up image and the
        /// install-based check state. Any exception is logged with the option ID and name and
        /// thrown again, so it reaches the caller.
        /// </summary>
        private IXmlTreeModelNode GetOptionXmlNodeData(SubOption subOptionInfo, OptionDocument optionInfo, IXmlTreeModelNode parent, bool isAdditionalTools = false)
        {
            IList<string> imgNamesList = new List<string> { "NotInstalled" };

            var optionNodeData = new OptionXmlTreeModelNode()
            {
                ID = optionInfo.ID,
                Name = optionInfo.Name,
                EnglishName = optionInfo.EnglishName,
                Version = optionInfo.Version,
                IsSelected = false,
                Status = XmlTreeModelNodeStatusTypes.Installing,
                StatusMessage = string.Empty,
                ImgNamesList = imgNamesList,
                Description = optionInfo.Description,
                ReleaseNotes = !string.IsNullOrEmpty(optionInfo.ReleaseNotes) ? optionInfo.ReleaseNotes : string.Empty,
                Type = optionInfo.GetType().ToString(),
                Parent = parent,
                OptionDependencyGuidList = new List<string>(),
                OptionDependencyList = new Collection<OptionDependency>(),
                OptionPreSelectionType = subOptionInfo.Optional
            };

            // The full path is set once Parent is assigned and before any child is created.
            XmlModelHelper.SetFullPath(optionNodeData);

            // Pre select option
            switch (optionNodeData.OptionPreSelectionType)
            {
                case OptionPreselectionEnumType.Optional:
                    {
                        if (this.Model.WorkflowType != WizardWorkflowTypes.ModifyAB)
                        {
                            if (optionNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Checked &&
                                optionNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Indeterminate &&
                                optionNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.PartialChecked)
                            {
                                optionNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                            }

                            optionNodeData.UpdateOptionParents(optionNodeData.Parent);
                        }
                        break;
                    }

                case OptionPreselectionEnumType.Mandatory:
                    {
                        optionNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.PartialChecked;
                        break;
                    }

                case OptionPreselectionEnumType.HiddenAndAlwaysInstalled:
                    {
                        optionNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.HiddenChecked;
                        break;
                    }

                case OptionPreselectionEnumType.HiddenAndNotInstalled:
                    {
                        optionNodeData.NodeCheckState = XmlTreeModelNodeCheckStateTypes.HiddenUnChecked;
                        break;
                    }
            }

            try
            {
                if (optionInfo.OptionXml.General.Dependency != null && optionInfo.OptionXml.General.Dependency.OptionDependency != null)
                {
                    foreach (var dependentOption in optionInfo.OptionXml.General.Dependency.OptionDependency)
                    {
                        if (dependentOption != null)
                        {
                            optionNodeData.OptionDependencyList.Add(new OptionDependency
                            {
                                Id = dependentOption.ID,
                                Name = dependentOption.Name,
                                Version = dependentOption.Version
                            });
                        }
                    }
                }

                foreach (var component in optionInfo.GetComponents())
                {
                    // Offline-only components are skipped except in DownloadAB.
                    if (component.IsOfflineOnly && _model.WzdWorkflowType != WizardWorkflowTypes.DownloadAB)
                    {
                        continue;
                    }

                    // IsExactMatch comes from the raw component entry with the same ID; each
                    // component starts with the option's shared "NotInstalled" list and copies the
                    // option's IsChecked at this moment.
                    IXmlTreeModelNode compXmlNodeData = new CompXmlTreeModelNode
                    {
                        ID = component.Id,
                        Name = component.Name,
                        EnglishName = component.EnglishName,
                        Version = component.Version,
                        IsExactMatch = optionInfo.OptionXml.Component.ToList().Find(rawComp => new Guid(rawComp.ID) == component.Id).Exact,
                        IsSelected = false,
                        Status = XmlTreeModelNodeStatusTypes.Installing,
                        StatusMessage = string.Empty,
                        ImgNamesList = imgNamesList,
                        Description = component.Description,
                        DownloadLink = component.DownloadComponentLink,
                        DownloadFileName = component.DownloadComponentName,
                        DownloadSize = component.DownloadComponentSize,
                        InstallationSize = component.InstallationSize,
                        Type = component.Type.GetType().ToString(),
                        Parent = optionNodeData,
                        IsChecked = optionNodeData.IsChecked,
                        IsOfflineOnly = component.IsOfflineOnly
                    };


                    if (this.Model.WorkflowType != WizardWorkflowTypes.DownloadAB && this.Model.WorkflowType != WizardWorkflowTypes.DeployAB)
                    {
                        compXmlNodeData.ImgNamesList = GetComponentImageStatus(component.DownloadComponentName, component.Id, component.Version, component.DownloadComponentHashKey);
                    }

                    (compXmlNodeData as CompXmlTreeModelNode).Profile = InstallerDataMgr.Instance.InstallerReleasedVersion;

                    XmlModelHelper.SetFullPath(compXmlNodeData);

                    if (!optionNodeData.Children.Any(x => x.ID == compXmlNodeData.ID))
                    {
                        optionNodeData.Children.Add(compXmlNodeData);
                    }

                }

                if (optionInfo.OptionXml.SubOption != null)
                {
                    foreach (var subOption in optionInfo.OptionXml.SubOption)
                    {
                        // Sub-option documents are matched by Guid and exact version string,
                        // without parsing, unlike the top-level match.
                        OptionDocument subOptionDoc = optionInfo.SubOptionsList.ToList().Find(opnDoc => new Guid(subOption.ID.Trim()) == opnDoc.ID && subOption.Version == opnDoc.Version);

                        if (subOptionDoc != null)
                        {
                            // Children are built with this node as parent and the same
                            // additional-tools flag, so the flag applies to the whole subtree.
                            optionNodeData.Children.Add(GetOptionXmlNodeData(subOption, subOptionDoc, optionNodeData, isAdditionalTools));
                        }
                    }

                    // Inside each child's own construction, UpdateOptionParents ran before the
                    // child was added to this node's Children; here every child is in place, and
                    // this pass runs in every workflow, ModifyAB included.
                    if (optionNodeData.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        IList<IXmlTreeModelNode> subOptionNodes = optionNodeData.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));

                        foreach (var subOptionNode in subOptionNodes)
                        {
                            switch (subOptionNode.OptionPreSelectionType)
                            {
                                case OptionPreselectionEnumType.Optional:
                                    {
                                        (subOptionNode as OptionXmlTreeModelNode).UpdateOptionParents(subOptionNode.Parent);
                                        break;
                                    }
                            }
                        }


                    }
                }

                // The option image is rolled up from all children, components and sub-options, and
                // the check state is then set from the install status.
                var optionImgNamesList = GetOptionImageStatus(optionNodeData.Children.ToList(), isAdditionalTools);

                optionNodeData.ImgNamesList = optionImgNamesList;

                SetXmlTreeNodeCheckStateOnInstallStatus(optionNodeData);

                return optionNodeData;

            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error coocured while processing option description for Opion {0} {1}", optionInfo.ID, optionInfo.Name);
                throw ex;
            }
        }

        /// <summary>
        /// Outside ModifyAB, UninstallAll and Software_Updates, an option that is installed or
        /// needs an update becomes PartialChecked and so does each ancestor; errors are logged and
        /// not rethrown.
        /// </summary>
        public void SetXmlTreeNodeCheckStateOnInstallStatus(IXmlTreeModelNode opnXmlNodeData)
        {
            try
            {
                if (this._model.WzdWorkflowType != WizardWorkflowTypes.ModifyAB
                    && this._model.WzdWorkflowType != WizardWorkflowTypes.UninstallAll
                    && this._model.WzdWorkflowType != WizardWorkflowTypes.Software_Updates)
                {
                    var currentState = GetXmlTreeNodeCheckState(opnXmlNodeData);

                    // Mark the installed option and its parents
                    if (opnXmlNodeData.NodeCheckState != XmlTreeModelNodeCheckStateTypes.PartialChecked
                        && currentState == XmlTreeModelNodeCheckStateTypes.PartialChecked)
                    {
                        opnXmlNodeData.NodeCheckState = currentState;
                    }

                    if (opnXmlNodeData.NodeCheckState == XmlTreeModelNodeCheckStateTypes.PartialChecked)
                    {
                        UpdateParentNodeCheckStateOnInstallStatus(opnXmlNodeData.Parent);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Climbs the parent chain and stops at the first ancestor already PartialChecked: with A
        /// over B over C, marking C marks B and A, and a later sibling of C stops at B.
        /// </summary>
        private void UpdateParentNodeCheckStateOnInstallStatus(IXmlTreeModelNode parent)
        {
            if (parent != null && parent.NodeCheckState != XmlTreeModelNodeCheckStateTypes.PartialChecked)
            {
                parent.NodeCheckState = XmlTreeModelNodeCheckStateTypes.PartialChecked;
                UpdateParentNodeCheckStateOnInstallStatus(parent.Parent);
            }
        }
        /// <summary>
        /// Non-option nodes keep their current state; an option that is installed or needs an
        /// update reports PartialChecked.
        /// </summary>
        private XmlTreeModelNodeCheckStateTypes GetXmlTreeNodeCheckState(IXmlTreeModelNode optionXmlNodeData)
        {
            var nodeCheckState = optionXmlNodeData.NodeCheckState;

            if (optionXmlNodeData != null && optionXmlNodeData is OptionXmlTreeModelNode)
            {
                nodeCheckState = (optionXmlNodeData as OptionXmlTreeModelNode).IsInstalled() || (optionXmlNodeData as OptionXmlTreeModelNode).IsUpdateRequired()
                                ? XmlTreeModelNodeCheckStateTypes.PartialChecked
                                : optionXmlNodeData.NodeCheckState;
            }
            return nodeCheckState;
        }

        /// <summary>
        /// Saves the option set xml details for currently selected option set.
        /// </summary> 
        /// <param name="optionSetXmlInfo">XML that holds to be saved.</param>
        public void UpdateCurrentOptionSetXmlInfo(OptionSetXmlModel optionSetXmlInfo)
        {
            // The given model must not be null; a new OptionSetXmlModel built from it replaces the
            // entry at SelectedOptionSetIndex, which must be a valid index into
            // AllOptionSetModels.
            Log.Detailed.Require(optionSetXmlInfo != null);
            _model.AllOptionSetModels[_model.SelectedOptionSetIndex] = new OptionSetXmlModel(optionSetXmlInfo);
        }

        /// <summary>
        /// Loads the component details for selected option set to UI.
        /// </summary>
        public void LoadXmlTreeViewControl()
        {
            // The combo box must hold an OptionSetXmlModel; its tree becomes the current tree that
            // the later public calls on this controller work on.
            Log.Detailed.Require(_view.CmbOptionSet.SelectedItem as OptionSetXmlModel != null, "No Option set found from tree view");

            _model.XmlTvModel = (_view.CmbOptionSet.SelectedItem as OptionSetXmlModel).OptionSetXmlTreeModel;
            // Pre-selection is reapplied over AllOptionsDictionary before the tree view is loaded.
            SetPreSelection();

            if (_model.WzdWorkflowType == WizardWorkflowTypes.ModifyAB)
            {
                _view.Label4.Text = Install.Pages.Properties.Resources.ListActionMessage;
            }
            _view.XmlTvOption.LoadTreeView(_model.XmlTvModel, XmlTreeViewFilterTypes.None);

            PagesUtility.SetAllOptionsList(_model.XmlTvModel);

            var allOptions = _model.XmlTvModel.GetAllOptions();

            if (_model.WzdWorkflowType == WizardWorkflowTypes.CreateOfflineInstallSet || _model.WzdWorkflowType == WizardWorkflowTypes.ExportNativeTestFramework)
            {
                SetPackageDetailsForOfflineInstallation(allOptions);
            }

            // Install-based check states are skipped when installing after an uninstall of
            // everything.
            if (!_model.IsInstallationAfterUninstallAll)
            {
                UpdateInstallationStatus(allOptions);
            }

            _view.OptionTreeView.DataContext = _model.XmlTvModel.XmlModelNodes;

            // Due to clicking 'x' icon(uninstall component) the trvOption tree is not updated in UI.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.DataBind, (Action)(() =>
            {
                _view.OptionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                _view.OptionTreeView.tree.ItemsSource = _model.XmlTvModel.XmlModelNodes;
            }));

            // The first root is selected, so the tree must have at least one root node or this
            // indexing throws.
            _model.XmlTvModel.XmlModelNodes[0].IsSelected = true;

            _model.SetPageFooterBehavior();


        }

        /// <summary>
        /// Syncs old-version components into current options from the profile check state: each
        /// component copies the IsChecked of every linked current option; under a checked profile
        /// it is added once to that option and marked previous, otherwise a child with the same ID
        /// is removed from that option.
        /// </summary>
        internal void UpdatePrevAbVersionComponents()
        {
            if (this.Model.PreviousABVersionsDefaultOptionSetXml != null &&
                this.Model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel != null)
            {
                IList<IXmlTreeModelNode> allPrevABOptions = _model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel.GetAllOptions();
                IList<IXmlTreeModelNode> allNewOptions = _model.XmlTvModel.GetAllOptions();

                foreach (var currentAbOption in allPrevABOptions)
                {
                    if (currentAbOption == null)
                    {
                        //ignore null profiles
                        continue;
                    }

                    // All children of the profile are visited; for profiles built in this
                    // controller these are component nodes.
                    foreach (var oldVerComp in currentAbOption.Children)
                    {
                        //Get newly selected option in perious version
                        foreach (string optionGuid in oldVerComp.OptionGuidsList ?? Enumerable.Empty<string>())
                        {
                            var installerOption = allNewOptions.FirstOrDefault(x => x.ID == new Guid(optionGuid));

                            if (installerOption == null)
                            {
                                continue;
                            }

                            oldVerComp.IsChecked = installerOption.IsChecked;

                            if (currentAbOption.IsChecked)
                            {
                                //Add prev ab comp to profile option
                                if (!installerOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    installerOption.Children.Add(oldVerComp);
                                    oldVerComp.IsPrevious = true;
                                }
                            }
                            else
                            {
                                //uncheck corresponding option if it is not selected in prev ab options
                                if (installerOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    var optionToRemove = installerOption.Children.FirstOrDefault(x => x.ID == oldVerComp.ID);
                                    installerOption.Children.Remove(optionToRemove);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates the installation status for the options and its components
        /// </summary>
        /// <param name="allOptionsList"> allOptionsList</param>
        private void UpdateInstallationStatus(IList<IXmlTreeModelNode> allOptionsList)
        {
            foreach (var opnSetXmlData in allOptionsList)
            {
                SetXmlTreeNodeCheckStateOnInstallStatus(opnSetXmlData);
            }
        }

        private void SetPackageDetailsForOfflineInstallation(IList<IXmlTreeModelNode> allOptionsList)
        {
            foreach (var optItem in allOptionsList)
            {
                if (allOptionsList.Any(x => x.ID == optItem.ID && x.Version == optItem.Version))
                {
                    var node = allOptionsList.FirstOrDefault(x => x.ID == optItem.ID && x.Version == optItem.Version);

                    optItem.Name = node.Name;
                    optItem.Description = node.Description;
                    optItem.ReleaseNotes = node.ReleaseNotes;

                    foreach (var child in optItem.Children)
                    {
                        if (node.Children.Any(x => x.ID == child.ID && x.Version == child.Version))
                        {
                            var childNode = node.Children.FirstOrDefault(x => x.ID == child.ID && x.Version == child.Version);
                            child.Name = childNode.Name;
                            child.Description = childNode.Description;
                            child.ReleaseNotes = childNode.ReleaseNotes;
                        }
                    }
                }
            }
        }

        public void LoadOldAbProfilesModel()
        {
            // Needs a previous-version tree with at least one root; otherwise a critical message
            // is logged and nothing is selected.
            if (!(this.Model.PreviousABVersionsDefaultOptionSetXml != null && this.Model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel != null
                && this.Model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel.XmlModelNodes != null
                && this.Model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel.XmlModelNodes.Any()))
            {
                Log.Detailed.LogCriticalWithoutException("Older Automation Builder profiles data is not found");
                return;
            }

            _model.PrevABProfilesXmlTreeModel = this.Model.PreviousABVersionsDefaultOptionSetXml.OptionSetXmlTreeModel;

            SelectOldAbProfiles();
        }

        /// <summary>
        /// Called after the option set XmlTreeModelis populated by deserilizing an xml and selects(IsChecked true) corresponding old AB profiles if available
        /// </summary>
        private void SelectOldAbProfiles()
        {
            if (_model.PrevABProfilesXmlTreeModel == null || _model.PrevABProfilesXmlTreeModel.XmlModelNodes == null)
            {
                return;
            }

            // Must run first so profile options have an AllOptionsList in the
            // AutomationBuilderSpecificAction case.
            SetAllOptionsForPrevABProfiles();

            // Profiles are processed in order of their Version string, compared as text, so "10.0"
            // sorts before "9.0".
            var allPrevABOptions = _model.PrevABProfilesXmlTreeModel.XmlModelNodes.OrderBy(x => x.Version);

            foreach (var prevABOption in allPrevABOptions)
            {
                if ((prevABOption.Children == null || !prevABOption.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode))))
                {
                    continue;
                }

                var prevABOptionsComps = prevABOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));

                if (prevABOptionsComps == null || !prevABOptionsComps.Any())
                {
                    continue;
                }

                //Select all profiles which has all installed components or atleast one
                if ((prevABOption as OptionXmlTreeModelNode).IsAnyComponentInstalled() || prevABOption.IsChecked)
                {
                    foreach (var oldVerComp in prevABOptionsComps)
                    {
                        foreach (string optionGuid in oldVerComp.OptionGuidsList ?? Enumerable.Empty<string>())
                        {
                            var installerOption = _model.XmlTvModel.GetAllOptions().ToList().FirstOrDefault(x => x.ID == new Guid(optionGuid)) as OptionXmlTreeModelNode;

                            if (installerOption == null)
                            {
                                continue;
                            }

                            oldVerComp.IsChecked = installerOption.IsChecked;

                            if (installerOption.Children.Any(x => x.ID == oldVerComp.ID))
                            {
                                // A component already under the option is skipped, but its
                                // IsChecked has already been copied from the option above.
                                continue; //do no append any component twice to any option
                            }

                            installerOption.Children.Add(oldVerComp);
                            oldVerComp.IsPrevious = true;
                            (prevABOption as OptionXmlTreeModelNode).SetPrevABVersionsIsCheckedState(_model.WorkflowType);
                            installerOption.ImgNamesList = GetOptionImageStatus(installerOption.Children);
                            UpdatePrevABVersionProfileStates(installerOption);
                            SetXmlTreeNodeCheckStateOnInstallStatus(installerOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When any component of the option is installed, outside ModifyAB the option becomes
        /// PartialChecked, while in ModifyAB only a TempChecked option changes, to UnChecked.
        /// </summary>
        private void UpdatePrevABVersionProfileStates(OptionXmlTreeModelNode newVerOption)
        {
            {
                if (newVerOption.IsAnyComponentInstalled())
                {
                    if (_model.WorkflowType != WizardWorkflowTypes.ModifyAB)
                    {
                        newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.PartialChecked;
                    }
                    else if (newVerOption.NodeCheckState == XmlTreeModelNodeCheckStateTypes.TempChecked)
                    {
                        newVerOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.UnChecked;
                    }
                }
            }

        }

        /// <summary>
        /// Show the Action Description for install/update/repair.
        /// </summary>
        public void ShowUpdatedActionDescription()
        {
            // All six flags are reset to "Collapsed" and then set "Visible" for each status found
            // among the components of the current tree; the instance used is the static one last
            // created while loading.
            OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateAvailable = "Collapsed";
            OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired = "Collapsed";

            IList<IXmlTreeModelNode> componentsList = _model.XmlTvModel.GetAllOptionsComponents();

            if (componentsList.Any(x => x.ImgNamesList.Contains("NewVersion")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.NewVersion = "Visible";
            }
            if (componentsList.Any(x => x.ImgNamesList.Contains("NotInstalled")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.NotInstalled = "Visible";
            }
            if (componentsList.Any(x => x.ImgNamesList.Contains("UpToDate")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.UpToDate = "Visible";
            }
            if (componentsList.Any(x => x.ImgNamesList.Contains("Downloaded")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.Downloaded = "Visible";
            }
            if (componentsList.Any(x => x.ImgNamesList.Contains("UpdateRequired")))
            {
                OptionsPageModel.ActionDescriptionModelInstance.UpdateRequired = "Visible";
            }
        }

        #region Validation of Option Set
        /// <summary>
        /// If option set contains ZENON_V_X under Integration Features then allow only engineering 
        /// version to be selected else only allow standard version.
        /// </summary>
        /// <returns>True if validation passes</returns>
        public bool ValidateOptionSelection()
        {
            // The check is skipped entirely for AutomationBuilderSpecificAction runs.
            if (!InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
            {
                var codesysOptionID = new Guid("{ee5d68d8-133f-4e33-869a-1c7064b53d1f}");
                var zenonOptionId = new Guid("{257730b8-94c8-4063-b7cb-d91f98c01158}");
                int codeSysEditionCount = 0;
                int zenonEditionCount = 0;

                bool zenonCheckState = false;
                bool codeSysCheckState = false;

                // Records, for the two fixed option IDs, whether the option is checked and how
                // many of its option children are checked.
                foreach (var optionNode in _model.XmlTvModel.XmlModelNodes)
                {
                    foreach (var feature in optionNode.AllOptionsList)
                    {
                        if (feature.ID == codesysOptionID)
                        {
                            codeSysCheckState = feature.IsChecked;
                            codeSysEditionCount = feature.Children.Count(x => x.IsChecked && (x is OptionXmlTreeModelNode));
                        }
                        else if (feature.ID == zenonOptionId)
                        {
                            zenonCheckState = feature.IsChecked;
                            zenonEditionCount = feature.Children.Count(x => x.IsChecked && (x is OptionXmlTreeModelNode));
                        }

                    }
                }

                // A checked option with no checked child fails when the other option is unchecked,
                // and both fail together only when both are checked with none chosen; the next
                // test then rejects more than one chosen child in total, so one child under each
                // option shows the second error.
                if (zenonCheckState && !codeSysCheckState && zenonEditionCount == 0 ||
                         codeSysCheckState && !zenonCheckState && codeSysEditionCount == 0 ||
                         ((zenonCheckState && codeSysCheckState) && zenonEditionCount == 0 && codeSysEditionCount == 0)
                    )
                {
                    Utility.ShowErrorDialog(Install.Pages.Properties.Resources.Error_Msg_ChildNotSelected);
                    return false;
                }
                else if ((zenonEditionCount != 0 && codeSysEditionCount != 0) || (zenonEditionCount > 1 || codeSysEditionCount > 1))
                {
                    Utility.ShowErrorDialog(Install.Pages.Properties.Resources.Err_Msg_MutlipleZenonEditionsSelected);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns required disk space in bytes[long]
        /// </summary>
        /// <returns></returns>
        public long GetRequiredDiskSpace()
        {
            long totalDiskSpace = 0;

            try
            {
                // Sizes the install tree rather than the displayed tree; any error is logged to
                // the summary log and 0 is returned.
                IList<IXmlTreeModelNode> componentsList = _model.InstallXmlTvModel.GetAllOptionsComponents();
                totalDiskSpace = PagesUtility.GetRequiredDiskSpace(componentsList, _model.WzdWorkflowType, _model.IsInstallationAfterUninstallAll);

            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
            return totalDiskSpace;
        }
        #endregion

        public void SetAllOptionsForPrevABProfiles()
        {
            try
            {

                // Only for AutomationBuilderSpecificAction runs, profile options without an
                // AllOptionsList get the flat list of all profile options.
                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                {
                    if (this._model.PrevABProfilesXmlTreeModel != null && this._model.PrevABProfilesXmlTreeModel.XmlModelNodes != null &&
                    this._model.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                    {
                        var allAbComponent = this._model.PrevABProfilesXmlTreeModel.GetAllOptions();

                        foreach (var item in allAbComponent)
                        {
                            if (item.AllOptionsList == null || !item.AllOptionsList.Any())
                            {
                                item.AllOptionsList = allAbComponent;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to the logger's handler and not rethrown.
                Log.Detailed.HandleException(ex);
            }

        }

        /// <summary>
        /// Updates the image names of the options based on the status of the component installation.
        /// </summary>
        /// <param name="model"></param>
        private void SetDownloadInstallStatus(XmlTreeModel model)
        {
            // For each root, statuses are recomputed from the bottom up and the option-level image
            // names the root lacks are added to its list.
            if (model != null && model.XmlModelNodes != null && model.XmlModelNodes.Any())
            {
                foreach (IXmlTreeModelNode xmlTreeModelNode in model.XmlModelNodes)
                {
                    SetDownloadInstallStatus(xmlTreeModelNode);
                    var imgNamesList = GetOptionImageStatus(xmlTreeModelNode.Children);

                    if (imgNamesList != null && imgNamesList.Any())
                    {
                        foreach (string imgName in imgNamesList)
                        {
                            if (!xmlTreeModelNode.ImgNamesList.Contains(imgName))
                            {
                                xmlTreeModelNode.ImgNamesList.Add(imgName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the Image Names List for all the XMLModel Nodes.
        /// </summary>
        /// <param name="xmlTreeModelNode"></param>
        private void SetDownloadInstallStatus(IXmlTreeModelNode xmlTreeModelNode)
        {
            // Nodes without children are left untouched; otherwise sub-options are refreshed
            // first, then this node's components are re-evaluated, and the node's image is rolled
            // up last from the refreshed children.
            if (xmlTreeModelNode.Children != null && xmlTreeModelNode.Children.Any())
            {
                foreach (IXmlTreeModelNode childNode in xmlTreeModelNode.Children)
                {
                    if (childNode.GetType() == typeof(OptionXmlTreeModelNode))
                    {
                        SetDownloadInstallStatus(childNode);
                    }
                }

                if (xmlTreeModelNode.Children.Any())
                {
                    foreach (IXmlTreeModelNode childNode in xmlTreeModelNode.Children)
                    {
                        if (childNode.GetType() == typeof(CompXmlTreeModelNode))
                        {
                            childNode.ImgNamesList =
                                GetComponentImageStatus((childNode as CompXmlTreeModelNode).DownloadFileName,
                                childNode.ID, childNode.Version, "");
                        }
                    }
                }
                xmlTreeModelNode.ImgNamesList = GetOptionImageStatus(xmlTreeModelNode.Children);
            }
        }

        /// <summary>
        /// Checks if the given Zip file of the component is downloaded.
        /// </summary>
        /// <param name="componentFileName">ZIP file name of the component</param>
        /// <param name="componentFileHash">Ziped component File key</param>
        /// <returns>True if Component zip is present else False</returns>
        private bool IsDownloaded(string componentFileName, string componentFileHash)
        {
            // Both the file name and the hash must be non-empty; the file must exist in the
            // packages download folder and pass the hash and signature check with NoError.
            bool downloaded = false;

            if (!string.IsNullOrEmpty(componentFileName) && !string.IsNullOrEmpty(componentFileHash))
            {
                string downladFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, componentFileName);

                if (File.Exists(downladFilePath) && InstallerUtilities.VerifyPackageHashAndSignature(downladFilePath, componentFileHash) == VerifySignResult.NoError)
                {
                    downloaded = true;
                }
            }

            return downloaded;
        }

    }
}
