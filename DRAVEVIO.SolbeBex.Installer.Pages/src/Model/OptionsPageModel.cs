using DRAVEVIO.SolbeBex.Installer.Pages.Controller;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{   /// <summary>
    /// Model for page to select product Options
    /// </summary>
    [WizardPageViewAttribute(typeof(OptionsPageView))]
    public class OptionsPageModel : AbstractPageModel
    {
        #region STATIC FIELDS

        /// <summary>
        /// Reference instance for action description model in option page's action description control
        /// </summary>
        public static ActionDescriptionModel ActionDescriptionModelInstance = new ActionDescriptionModel();

        #endregion

        #region FIELDS

        /// <summary>
        /// fields
        /// </summary>
        private List<string> _componentsToUninstallInModify;
        private List<string> _optionsToUninstallInModify;
        private List<string> _componentsToInstallInModify;

        /// <summary>
        /// Callback that saves the UI data before the modify case is evaluated
        /// </summary>
        public SaveUIData SaveUIdata;

        #endregion
        public delegate void SaveUIData();

        #region PROPERTIES

        /// <summary>
        /// workflow type
        /// </summary>
        public WizardWorkflowTypes WorkflowType { get { return WzdWorkflowType; } }

        /// <summary>
        /// Options page controller
        /// </summary>
        public OptionsPageController Controller { get; set; }

        /// <summary>
        /// Default option sets present in ProductOptions.xml file
        /// </summary>
        public IList<OptionSetXmlModel> DefaultOptionSetXmlInfo { get; set; }

        /// <summary>
        /// Current option sets present in options page
        /// </summary>
        public IList<OptionSetXmlModel> CurrentOptionSetXmlInfo { get; set; }

        /// <summary>
        /// Currently selected option set
        /// </summary>
        public int SelectedOptionSetIndex { get; set; }

        /// <summary>
        /// Currently selected option set
        /// </summary>
        public string SelectedOptionset
        {
            get
            {
                // Throws when SelectedOptionSetIndex is outside CurrentOptionSetXmlInfo, including
                // while that list is empty.
                return CurrentOptionSetXmlInfo[SelectedOptionSetIndex].ToString();
            }

        }

        /// <summary>
        /// Option set to Update
        /// </summary>
        public OptionSetXmlModel PreviousABVersionsDefaultOptionSetXml { get; set; }

        /// <summary>
        /// Represents the prevst select dialog's tree view model.
        /// </summary>
        public XmlTreeModel PrevABProfilesXmlTreeModel { get; set; }

        /// <summary>
        /// Representsthe xmltreemodel that holds the options
        /// </summary>
        public XmlTreeModel XmlTvModel { get; set; }

        /// <summary>
        /// Representsthe xmltreemodel that holds all  the options
        /// </summary>
        public Dictionary<Guid, IList<IXmlTreeModelNode>> AllOptionsDictionary { get; set; }

        /// <summary>
        /// Represents the offline view of the tree.
        /// Options that do not have all the digital signatures are disabled.
        /// </summary>
        public XmlTreeModel OfflineXmlTreeModel { get; set; }

        /// <summary>
        /// String data of the XML which is output from:
        /// 1) the Product Options XML (ProductOptions.xml)
        /// 2) the options customization dialog.
        /// This data can be handed, for example, to a further method that
        /// deals with downloading packages, or installing packages on the user's machine.
        /// </summary>
        public string OutputXmlData { get; set; }

        /// <summary>
        /// Represents the xml corresponding to the option set that the application 
        /// is supposed to install in silent mode
        /// </summary>
        public string CheckedOptionsXmlData { get; private set; }

        /// <summary>
        /// Represent the xml corresponding to set of components in current selected option set
        /// that are to be uninstalled in case of modify.
        /// </summary>
        public string ComponentsToUninstallInModifyXmlData
        {
            get { return _componentsToUninstallInModifyXmlData; }
            set { _componentsToUninstallInModifyXmlData = value; }
        }
        /// <summary>
        /// Represent the xml corresponding to set of components in current selected option set
        /// that are to be installed in case of modify.
        /// </summary>
        public string ComponentsToInstallInModifyXmlData
        {
            get { return _componentsToInstallInModifyXmlData; }
            set { _componentsToInstallInModifyXmlData = value; }
        }
        /// <summary>
        /// stores the components to uninstall in modify scenario that are common with default option set
        /// </summary>
        public List<string> ComponentsToUninstallInModify
        {
            get { return _componentsToUninstallInModify; }
        }

        /// <summary>
        /// Stores the options that are to be uninstalled in case of modify scenario that does not have any components.
        /// </summary>
        public List<string> OptionsToUninstallInModify
        {
            get { return _optionsToUninstallInModify; }
        }


        public List<string> ComponentsToInstallInModify
        {
            get { return _componentsToInstallInModify; }
        }

        #endregion
        private string _componentsToUninstallInModifyXmlData = null;
        private string _componentsToInstallInModifyXmlData = null;

        #region CTOR

        /// <summary>
        /// Ctor
        /// </summary>
        public OptionsPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Properties.Resources.AB_Option_Page;
            IsOptionsPage = true;
            XmlTvModel = new XmlTreeModel();
        }

        #endregion

        #region METHODS
        /// <summary>
        /// This method resets the model to its default data state.
        /// </summary>
        public void ResetModelData()
        {
            // Index 0 must exist after the copy below, so DefaultOptionSetXmlInfo is expected to
            // hold at least one set. A null DefaultOptionSetXmlInfo throws here.
            SelectedOptionSetIndex = 0;
            CurrentOptionSetXmlInfo = new List<OptionSetXmlModel>();
            // Each default set is copied into a new OptionSetXmlModel so that edits on the page
            // change the current list and leave the defaults intact for the next reset.
            DefaultOptionSetXmlInfo.ToList().ForEach(optionSetInfo => CurrentOptionSetXmlInfo.Add(new OptionSetXmlModel(optionSetInfo)));
        }

        /// <summary>
        /// Override method to set the page footer behavior
        /// </summary>
        /// <see cref="AbstractPageModel.SetPageFooterBehavior"/>
        public override void SetPageFooterBehavior()
        {
            //Call BASE first
            base.SetPageFooterBehavior();

            // Despite the names, this call decides whether Next is enabled and the following call
            // sets its label. Both run before the event below so that listeners read the updated
            // footer state.
            SetNextBtnText();
            EnableNextButton();

            if (OnPageFooterStateChanged != null)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        /// <summary>
        /// Sets the 'Next' button text according to the workflow type
        /// </summary>
        private void EnableNextButton()
        {
            // Workflow types without a case here keep whatever NextBtnText was set before.
            switch (WzdWorkflowType)
            {
                case WizardWorkflowTypes.OnlineInstallation:
                    NextBtnText = Properties.Resources.Button_DownloadInstall;
                    break;

                case WizardWorkflowTypes.OfflineInstallation:
                case WizardWorkflowTypes.OfflineInstallAllTools:
                case WizardWorkflowTypes.UnInstallation:
                    NextBtnText = Properties.Resources.Button_Install;
                    break;
                 
                case WizardWorkflowTypes.InstallationTools:
                    NextBtnText = Properties.Resources.Button_Continue;
                    break;

                case WizardWorkflowTypes.DownloadOffline:
                    NextBtnText = Properties.Resources.Button_Download;
                    break;
            }
        }

        /// <summary>
        /// Rule to decide whether to enable the 'Next' button
        /// </summary>
        private void SetNextBtnText()
        {
            //Check if any option set is available
            var isSelectionAvailable = DefaultOptionSetXmlInfo.Any();

            //Check whether any checked option in the tree has components as children
            var hasCheckedOptionWithComponents = XmlTvModel.GetAllOptions().Any(x =>
                                                                      {
                                                                          // The conditional binds looser than &&, so an option
                                                                          // counts only when it has children, at least one
                                                                          // child is a component node, and it is checked.
                                                                          // Options holding only sub-options never enable Next
                                                                          // by themselves.
                                                                          return x.Children != null &&
                                                                              x.Children.Any(y => y.GetType() == typeof(CompXmlTreeModelNode)) ? x.IsChecked : false;
                                                                      });
            // Next stays disabled when there are no default option sets or no checked option
            // directly owns a component. Cancel and Next visibility are only forced on when
            // enabling, and are never turned off here.
            IsEnableNextBtn = isSelectionAvailable & hasCheckedOptionWithComponents;
            //if we are enabling next button then
            if (IsEnableNextBtn)
            {
                IsEnableCancelBtn = true;
                IsVisibleNextBtn = true;
            }
        }

        /// <summary>
        /// Resets the page data to its default state.
        /// </summary>
        public override void ResetModelDataToDefault()
        {
            ResetModelData();
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;
        
        /// <summary>
        /// Prepares the data state for the Machine Applier in Silent Installer Mode.
        /// </summary>
        public override void PrepareModelDataInSilentMode()
        {
            var activeOptionSetIndex = Controller.GetOptionsetSelectedIndex();
            // GetOptionsetSelectedIndex returns -1 when no set matches, and that stops silent
            // preparation before the index is used below.
            Log.Detailed.Require(!activeOptionSetIndex.Equals(-1),
                                                Properties.Resources.Error_Msg_InvalidOpnSet);
            SelectedOptionSetIndex = activeOptionSetIndex;

            var optionSetData = DefaultOptionSetXmlInfo[activeOptionSetIndex].Tag.ToString();
            var styleSheetPath = Utility.GetCombinedPath(Utility.GetDocPath(), "StyleSheets\\CheckedOptionSet.xsl");

            // First pass keeps only checked options. Second pass drops options left with no
            // components. An empty result means nothing would be installed and is rejected.
            CheckedOptionsXmlData = Utility.GetXslTransformedOutputData(optionSetData, styleSheetPath);

            // Remove options without components
            CheckedOptionsXmlData = Utility.GetXslTransformedOutputData(CheckedOptionsXmlData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);
            Log.Detailed.Require(!string.IsNullOrEmpty(CheckedOptionsXmlData),
                                                Properties.Resources.Error_Msg_NoOpnChecked);

            Controller.SaveOptionData();
        }
        /// <summary>
        /// this method checks if modification case exists
        /// </summary>
        public bool CheckIfModificationCaseExists()
        {
            // UI state must be saved into the current option set's Tag before the transforms below
            // read it. Otherwise the latest check changes would be ignored.
            SaveUIdata();
            //Get the uncheckedOptions to uninstall case.
            _componentsToUninstallInModifyXmlData = Utility.GetXslTransformedOutputData(CurrentOptionSetXmlInfo[SelectedOptionSetIndex].Tag.ToString(),
          InstallerUtilities.UncheckedOptionModifyStyleSheetPath);
            var checkOptionsXmlData = Utility.GetXslTransformedOutputData(CurrentOptionSetXmlInfo[SelectedOptionSetIndex].Tag.ToString(), InstallerUtilities.CheckedOptionSetStyleSheetPath);
            // Components still needed by a checked option are removed from the uninstall list, so
            // a component shared by a kept and a dropped option stays installed.
            _componentsToUninstallInModifyXmlData = Utility.RemoveCommonComponentsInstalled(checkOptionsXmlData, _componentsToUninstallInModifyXmlData);
            //Remove options without components
            _componentsToUninstallInModifyXmlData = Utility.GetXslTransformedOutputData(_componentsToUninstallInModifyXmlData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);

            //Get the checked option to install case
            _componentsToInstallInModifyXmlData = Utility.GetXslTransformedOutputData(CurrentOptionSetXmlInfo[SelectedOptionSetIndex].Tag.ToString(), InstallerUtilities.CheckedOptionModifyStyleSheetPath);
            //Remove options without components
            _componentsToInstallInModifyXmlData = Utility.GetXslTransformedOutputData(_componentsToInstallInModifyXmlData, InstallerUtilities.EliminateOptionWithNoComponentsSsPath);
            //get the components to uninstall and get the option to uninstall list.
            int unselectedComponentsCount = GetNoOfComponentsInOptionTree(_componentsToUninstallInModifyXmlData, ref _componentsToUninstallInModify);
            // Must run on the same uninstall XML after components are removed. It lists leaf
            // options whose components are all going away.
            SetNoOfOptionsToUninstallFromTree(_componentsToUninstallInModifyXmlData);
            // The counts are XML occurrences and may include duplicates. For example, one
            // component under two options counts 2 while the list holds it once.
            int selectedComponentsCount = GetNoOfComponentsInOptionTree(_componentsToInstallInModifyXmlData, ref _componentsToInstallInModify);

            //if user has not sel8cted any new options or un-selected any existing options, do not proceed with modify
            if ((selectedComponentsCount == 0) && (unselectedComponentsCount == 0))
                return false;
            // True when at least one component is added or removed. False means the selection
            // matches what is installed.
            return true;
        }

        /// <summary>
        /// this method counts options that need to be uninstalled  from  option tree.
        /// </summary>
        /// <param name="xmlOptionTreeStringData"></param>
        private void SetNoOfOptionsToUninstallFromTree(string xmlOptionTreeStringData)
        {
            try
            {
                _optionsToUninstallInModify = new List<string>();
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlOptionTreeStringData);
                // Only options with no nested Option element are recorded. A parent option is
                // covered by its leaves.
                XmlNodeList optionList = xmlDocument.DocumentElement.SelectNodes(".//Option");
                if (optionList != null && optionList.Count > 0)
                {
                    foreach (XmlNode optionNode in optionList)
                    {
                        XmlNodeList nestedOptionList = optionNode.SelectNodes(".//Option");
                        if (nestedOptionList == null || nestedOptionList.Count <= 0)
                        {
                            XmlNodeList nestedComponentList = optionNode.SelectNodes(".//Component");
                            // The recorded name comes from the first component's parent element,
                            // which for a leaf option is the option itself.
                            if (nestedComponentList != null && nestedComponentList.Count > 0 && !string.IsNullOrEmpty(nestedComponentList[0]?.ParentNode?.Attributes["name"]?.Value))
                            {
                                _optionsToUninstallInModify.Add(nestedComponentList[0].ParentNode.Attributes["name"].Value);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A parse failure is logged and leaves the list holding whatever was added before
                // the error, so the modify check still continues.
                Log.Detailed.LogError(ex, ex.Message);
            }
        }

        /// <summary>
        /// populates the components and gets the number of components in option tree 
        /// </summary>
        /// <param name="xmlOptionTreeStringData">option materialization</param>
        /// <param name="components">list of components in option tree</param>
        /// <returns></returns>
        private int GetNoOfComponentsInOptionTree(string xmlOptionTreeStringData, ref List<string> components)
        {
            if (components == null)
            {
                components = new List<string>();
            }
            else
            {
                // The list is reused and cleared instead of replaced, so callers that hold the
                // list through the public getters see the new contents.
                components.Clear();
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlOptionTreeStringData);
            // Selects the name attribute of every Component at any depth. Missing names are
            // skipped, while repeated names are stored once but counted each time.
            XmlNodeList list = xmlDocument.SelectNodes(".//Component//@name");
            if (list.Count > 0)
            {
                foreach (XmlNode component in list)
                {
                    if (!(components.Exists(e => e.Equals(component.Value))))
                    {
                        components.Add(component.Value);
                    }
                }
            
                return list.Count;
            }
           
            return 0;

        }
        #endregion
    }    
}
