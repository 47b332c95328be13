/*
 * A wizard page that lets the user pick an option set and options in a hosted WPF tree, and shows
 * the selected node's description, release notes or package list in tabs. The constructor ties the
 * model's controller back to this view, fills the option-set combo box and lays out the feature
 * table depending on how many sets exist. Tree selection and tab changes both go through
 * ShowSelectedTabInfo, which remembers the last tree node and dispatches on the tab's Tag.
 * Changing the option set first saves the current tree state into the combo box item, then has the
 * controller rebuild the tree. The model's SaveUIdata event also calls SaveUIData, so the model
 * can pull the tree state back.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.Tracing.UILogging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public partial class OptionsPageView : UserControl, IWizardPageView
    {
        #region Private Variables
        /// <summary>
        /// Shared with the controller; supplies the option sets, the selected set index, the tree
        /// models and footer behavior, and raises SaveUIdata.
        /// </summary>
        private OptionsPageModel _optionPageModel = null;
        /// <summary>
        /// Last node picked in the option tree, kept between events so that a tab switch, whose
        /// sender is not the tree, can still show information for that node.
        /// </summary>
        private IXmlTreeModelNode _selectedTreeNode = null;
        /// <summary>
        /// Folder name searched for inside a description path that does not exist, so the path can
        /// be rebuilt under the application startup folder; used by every workflow except
        /// CustomUpdate and CacheInstall.
        /// </summary>
        const string _optionDescriptionFolderName = "OptionDescriptions";
        /// <summary>
        /// Used instead of the descriptions folder name for the CustomUpdate and CacheInstall
        /// workflows when rebuilding a missing path.
        /// </summary>
        const string _optionsFolderName = "Options";
        #endregion

        #region Constructors
        /// <summary>
        /// The controller gets this view before InitializeComponent runs, and the handlers and
        /// LoadUIData come after it because they need the designer-created controls to exist.
        /// </summary>
        public OptionsPageView(OptionsPageModel optionPageModel)
        {
            _optionPageModel = optionPageModel;
            this.Controller = optionPageModel.Controller;
            this.Controller.View = this;
            InitializeComponent();
            optionTreeView.SelectionChanged += optionTreeView_SelectionChanged;
            optionTreeView.PreviousProdcutVesrionSelectionChanged += optionTreeView_PreviousProdcutVesrionSelectionChanged;
            optionTreeView.Checked += optionTreeView_Checked;
            _optionPageModel.SaveUIdata += new OptionsPageModel.SaveUIData(SaveUIData);
            // Fills cmbOptionSet, so the item count checked next reflects the model's option sets.
            LoadUIData();
            // cmbOptionSet and label1 are never placed by the designer. With exactly one set they
            // stay out of the table, label4 takes row 0 and the WPF tree spans rows 1 to 3. With
            // zero or several sets the combo box sits under label1 and the tree is in row 3.
            if (cmbOptionSet.Items.Count == 1)
            {
                tblSelectFeatures.Controls.Add(label4, 0, 0);
                tblSelectFeatures.Controls.Add(xmlTvOption, 0, 4);
                tblSelectFeatures.Controls.Add(elementHost1, 0, 1);
                tblSelectFeatures.SetRowSpan(elementHost1, 3);
            }
            else
            {
                tblSelectFeatures.Controls.Add(cmbOptionSet, 0, 1);
                tblSelectFeatures.Controls.Add(label1, 0, 0);
                tblSelectFeatures.Controls.Add(label4, 0, 2);
                tblSelectFeatures.Controls.Add(xmlTvOption, 0, 4);
                tblSelectFeatures.Controls.Add(elementHost1, 0, 3);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// For the entry selected in lstCbpComponents, each child component is mirrored into every
        /// current option named in its OptionGuidsList. It takes that option's checked state, and
        /// is attached as a child when the entry is checked or detached when it is not.
        /// </summary>
        private void optionTreeView_PreviousProdcutVesrionSelectionChanged(object sender, RoutedEventArgs e)
        {
            OptionTreeView optionTreeView = sender as OptionTreeView;
            var selectedNode = optionTreeView.lstCbpComponents.SelectedItem as OptionXmlTreeModelNode;
            try
            {
                if (selectedNode != null)
                {
                    foreach (var oldVerComp in selectedNode.Children)
                    {
                        foreach (var optionGuid in oldVerComp.OptionGuidsList)
                        {
                            // new Guid throws FormatException on a malformed string, and the outer
                            // catch logs it, which stops the remaining components from being
                            // processed.
                            var selOption = _optionPageModel.XmlTvModel.GetAllOptions().ToList().FirstOrDefault(x => x.ID == new Guid(optionGuid));
                            if (selOption == null)
                                continue;
                            oldVerComp.IsChecked = selOption.IsChecked;
                            if (selectedNode.IsChecked)
                            {
                                // The ID check keeps the same previous component from being added
                                // twice to one option when the entry is checked repeatedly.
                                if (!selOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    selOption.Children.Add(oldVerComp);
                                    oldVerComp.IsPrevious = true;
                                }
                            }
                            else
                            {
                                if (selOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    var childNode = selOption.Children.FirstOrDefault(x => x.ID == oldVerComp.ID);
                                    selOption.Children.Remove(childNode);
                                }
                            }


                        }
                    }
                }
                // Refreshes the Packages tab for the remembered tree node, not the list entry, so
                // components just attached or removed show up at once.
                if (selectedNode != null)
                {
                    if (opnTabCtrl.SelectedTab.Tag.ToString().Equals("Packages"))
                    {
                        ShowPackagesDetails(_selectedTreeNode);
                    }
                }
                this.Controller.ShowUpdatedActionDescription();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }
        /// <summary>
        /// Records the tree's selection. For the MFCInstallArm and MFCInstallX64 workflows the
        /// footer is always refreshed. For others it is refreshed only when a node is selected and
        /// Next is not yet enabled.
        /// </summary>
        private void optionTreeView_Checked(object sender, RoutedEventArgs e)
        {
            OptionTreeView optionTreeView = sender as OptionTreeView;
            _selectedTreeNode = optionTreeView.tree.SelectedItem as IXmlTreeModelNode;
            if (_optionPageModel.WzdWorkflowType != WizardWorkflowTypes.MFCInstallArm && _optionPageModel.WzdWorkflowType != WizardWorkflowTypes.MFCInstallX64)
            {
                if (_selectedTreeNode != null)
                {
                    if (!_optionPageModel.IsEnableNextBtn)
                        _optionPageModel.SetPageFooterBehavior();
                }
            }
            else
            {
                _optionPageModel.SetPageFooterBehavior();
            }
        }
        /// <summary>
        /// Resolves Description against OptionDescriptionsFolderPath when it is relative, then acts
        /// on CheckDescriptionStringType. URL types and existing files are navigated to, and a
        /// plain description string is wrapped in HTML. Any other type is looked up again under the
        /// startup folder. If nothing matches, the browser keeps showing the previous node's page.
        /// </summary>
        private void ShowDescription(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string docFullPath = selectedOptionNode.Description;
                if (!Path.IsPathRooted(docFullPath))
                {
                    docFullPath = Path.GetFullPath(Path.Combine(InstallerDataMgr.Instance.OptionDescriptionsFolderPath, docFullPath));
                }
                DescriptionStringType descType = InstallerDataMgr.Instance.CheckDescriptionStringType(docFullPath);
                // options are URLs
                if (descType == DescriptionStringType.WebQuery || descType == DescriptionStringType.FullURLName)
                {
                    webBrowserDescription.Navigate(docFullPath);
                }
                // Option Description is rooted to a local file
                else if (File.Exists(docFullPath))
                {
                    webBrowserDescription.Navigate(docFullPath);
                }
                // A missing local file is looked for under the application folder
                else if (descType != DescriptionStringType.DescriptionDataString)
                {
                    string docName = Path.GetFileName(docFullPath);
                    string docPath = Path.GetDirectoryName(docFullPath);
                    // A path without a directory part, for which GetDirectoryName returns null or
                    // empty, is not rebuilt.
                    if (!string.IsNullOrEmpty(docPath))
                    {
                        DirectoryInfo dInfo = new DirectoryInfo(docPath);
                        string folderName = dInfo.Name;
                        // Substring keeps the folder name and everything after it. For example,
                        // C:\cache\OptionDescriptions\x\a.htm becomes OptionDescriptions\x\a.htm,
                        // and then StartupPath\OptionDescriptions\x\a.htm. If the name is absent,
                        // IndexOf gives -1, Substring throws and the catch logs it.
                        if (_optionPageModel.WorkflowType == WizardWorkflowTypes.CustomUpdate || _optionPageModel.WorkflowType == WizardWorkflowTypes.CacheInstall)
                            folderName = docFullPath.Substring(docFullPath.IndexOf(_optionsFolderName));
                        else
                            folderName = docFullPath.Substring(docFullPath.IndexOf(_optionDescriptionFolderName));
                        string offlinePath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderName);
                        // The browser is left untouched when the rebuilt path does not exist
                        // either.
                        if (File.Exists(offlinePath))
                        {
                            this.webBrowserDescription.Navigate(offlinePath);
                        }
                    }
                }
                // Option Description is a string
                else if (descType == DescriptionStringType.DescriptionDataString)
                {
                    // The description text is placed into the body as it is, without any HTML
                    // encoding.
                    string html = @"<HTML> <body><p><font size=""2"" face=""Microsoft Sans Serif"">" + docFullPath + @"</p> </body></HTML>";
                    webBrowserDescription.DocumentText = html;
                }
            }
            catch (Exception e)
            {
                // Failures are only logged as information; the page stays usable and the browser
                // keeps its earlier content.
                Log.Detailed.LogInformation(e.Message, new object[] { });
            }
        }
        /// <summary>
        /// Follows the same resolution steps as ShowDescription but reads ReleaseNotes and writes
        /// to the release-notes browser.
        /// </summary>
        private void ShowReleaseNotes(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string docFullPath = selectedOptionNode.ReleaseNotes;
                if (!Path.IsPathRooted(docFullPath))
                {
                    docFullPath = Path.GetFullPath(Path.Combine(InstallerDataMgr.Instance.OptionDescriptionsFolderPath, docFullPath));
                }
                DescriptionStringType releaseNotesType = InstallerDataMgr.Instance.CheckDescriptionStringType(docFullPath);
                // Cleared first, so when no source is found the tab shows empty rather than the
                // previous node's notes.
                this.webBrowserReleaseNotes.DocumentText = string.Empty;
                // ReleaseNotes are URLs
                if (releaseNotesType == DescriptionStringType.WebQuery || releaseNotesType == DescriptionStringType.FullURLName)
                {
                    this.webBrowserReleaseNotes.Navigate(docFullPath);
                }
                // ReleaseNotes are rooted to a local file
                else if (File.Exists(docFullPath))
                {
                    this.webBrowserReleaseNotes.Navigate(docFullPath);
                }
                // A missing local file is looked for under the application folder
                else if (releaseNotesType != DescriptionStringType.DescriptionDataString)
                {
                    string docName = Path.GetFileName(docFullPath);
                    string docPath = Path.GetDirectoryName(docFullPath);
                    // The directory is used as it stands here, with no empty check, so a bare file
                    // name goes straight into DirectoryInfo and any exception is logged by the
                    // catch.
                    DirectoryInfo dInfo = new DirectoryInfo(docPath);
                    string folderName = dInfo.Name;
                    // Same folder-name rule as ShowDescription: the Options segment for
                    // CustomUpdate and CacheInstall, the descriptions segment otherwise.
                    if (_optionPageModel.WorkflowType == WizardWorkflowTypes.CustomUpdate || _optionPageModel.WorkflowType == WizardWorkflowTypes.CacheInstall)
                        folderName = docFullPath.Substring(docFullPath.IndexOf(_optionsFolderName));
                    else
                        folderName = docFullPath.Substring(docFullPath.IndexOf(_optionDescriptionFolderName));
                    string offlinePath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderName);
                    if (File.Exists(offlinePath))
                    {
                        this.webBrowserReleaseNotes.Navigate(offlinePath);
                    }
                }
                // ReleaseNotes are a string
                else if (releaseNotesType == DescriptionStringType.DescriptionDataString)
                {
                    string html = @"<HTML> <body><p><font size=""2"" face=""Microsoft Sans Serif"">" + docFullPath + @"</p> </body></HTML>";
                    webBrowserReleaseNotes.DocumentText = html;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message, new object[] { });
            }
        }
        /// <summary>
        /// Rebuilds the node's PackageDetails from scratch on every call, with one entry per child
        /// whose exact type is CompXmlTreeModelNode, ordered by Profile descending. The result is
        /// bound to the grid, so a node without component children shows an empty grid.
        /// </summary>
        private void ShowPackagesDetails(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                selectedOptionNode.PackageDetails = new Collection<PackageDetail>();
                var installerVersionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
                if (selectedOptionNode.Children != null && selectedOptionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    var children = selectedOptionNode.Children;
                    // GetType() equality excludes subclasses of CompXmlTreeModelNode.
                    foreach (IXmlTreeModelNode child in children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)).OrderByDescending(child => (child as CompXmlTreeModelNode).Profile))
                    {
                        var packageDetail = new PackageDetail();
                        packageDetail.Description = child.Description;
                        try
                        {
                            // In CachedUpdate both versions come from the component document; in
                            // other workflows they come from the distributed component's install
                            // result, and an entry is added without versions if that component is
                            // not found.
                            var objDistributedInstallerComponent = DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(child.ID, child.Version, false);
                            if (_optionPageModel.WzdWorkflowType == WizardWorkflowTypes.CachedUpdate)
                            {
                                var objInstallerComponent = DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.PackageDescriptionXmlCache.GetComponentDocument(child.ID, child.Version, false);
                                packageDetail.SetupVersion = objInstallerComponent != null ? objInstallerComponent.Version : string.Empty;
                                packageDetail.InstalledVersion = objInstallerComponent != null ? objInstallerComponent.CompInstalledVersion : string.Empty;
                            }
                            else if (objDistributedInstallerComponent != null)
                            {
                                // Installed version stays unset for ModifyInstalledProducts and
                                // MFCInstallX64. Otherwise it is empty unless an installed version
                                // exists and the status is not NoComponentInstall.
                                if (_optionPageModel.WorkflowType != WizardWorkflowTypes.ModifyInstalledProducts && _optionPageModel.WorkflowType != WizardWorkflowTypes.MFCInstallX64)
                                    packageDetail.InstalledVersion = objDistributedInstallerComponent.ComponentInstalledResult.GetCompInstallData.CompInstalledProductVersion != null && objDistributedInstallerComponent.ComponentInstalledResult.CompInstallStatus != DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentInstalledStatus.NoComponentInstall ? objDistributedInstallerComponent.ComponentInstalledResult.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                                // An already installed component reports its installed version as
                                // the setup version, so both columns match.
                                if (objDistributedInstallerComponent.ComponentInstalledResult.CompInstallStatus == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentInstalledStatus.AlreadyInstalled)
                                {
                                    packageDetail.SetupVersion = packageDetail.InstalledVersion;
                                }
                                else
                                {
                                    packageDetail.SetupVersion = !string.IsNullOrEmpty(objDistributedInstallerComponent.ComponentInstalledResult.GetCompInstallData.CompDescVersion) ? objDistributedInstallerComponent.ComponentInstalledResult.GetCompInstallData.CompDescVersion : string.Empty;
                                }
                            }
                            // Removes the last Version.Length characters when the name contains
                            // the version anywhere. For example, "Tool 2.1" with version "2.1"
                            // becomes "Tool " and then "Tool".
                            packageDetail.PackageName = child.Name.Contains(child.Version) ? child.Name.Remove(child.Name.Length - child.Version.Length).TrimEnd(' ') : child.Name;
                            packageDetail.State = child.ImgNamesList.Distinct().ToList();
                            selectedOptionNode.PackageDetails.Add(packageDetail);
                        }
                        catch (Exception ex)
                        {
                            // A failure here skips only this child; the others are still listed.
                            Log.Detailed.LogInformation("Error while displaying packages tab. {0}", ex.Message);
                        }
                    }
                }
                // The grid is bound even when the collection is empty, which clears rows left from
                // the previous node.
                this.packageDetailsControl2.DataGridListView.DataContext = selectedOptionNode.PackageDetails;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message, new object[] { });
            }
        }
        /// <summary>
        /// Reloads the option sets and tree, registers all options and binds the tree. The
        /// previous-profile list appears only for an AutomationBuilder-specific action with at
        /// least one previous profile node; otherwise its expander is collapsed.
        /// </summary>
        private void OptionsPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                LoadUIData();
                // Must come after LoadUIData, which has the controller rebuild XmlTvModel.
                PagesUtility.SetAllOptionsList(_optionPageModel.XmlTvModel);
                SetTreeViewSource();
                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction && _optionPageModel.PrevABProfilesXmlTreeModel != null
                    && _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes != null && _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                {
                    // The controller prepares the options for the previous profiles before the
                    // list is bound to them.
                    this.Controller.SetAllOptionsForPrevABProfiles();
                    SetPrevABProfilesXmlTreeSource();
                }
                else
                {
                    optionTreeView.productlstExpander.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load options page view!", ex);
            }
            finally
            {
                // Runs even when loading failed, so the action description is always refreshed.
                this.Controller.ShowUpdatedActionDescription();
            }
        }
        private void SetTreeViewSource()
        {
            try
            {
                optionTreeView.DataContext = _optionPageModel.XmlTvModel.XmlModelNodes;
                // The tree is emptied before a new list copy of the nodes is assigned.
                optionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                optionTreeView.tree.ItemsSource = _optionPageModel.XmlTvModel.XmlModelNodes.ToList();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to set source to tree view. ", ex);
            }
        }
        private void SetPrevABProfilesXmlTreeSource()
        {
            try
            {
                // Binds a list copy of the nodes, so later changes to the model collection show
                // only after this method runs again.
                optionTreeView.lstCbpComponents.DataContext = _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.ToList();
                optionTreeView.lstCbpComponents.ItemsSource = new List<IXmlTreeModelNode>();
                optionTreeView.lstCbpComponents.ItemsSource = _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.ToList();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to set prev AB profiles list source. ", ex);
            }
        }
        /// <summary>
        /// Acts only when the new index differs from the model's. SaveUIData writes into the combo
        /// item at the model's index, so saving must happen before SelectedOptionSetIndex is
        /// updated; otherwise the old tree state would overwrite the newly chosen set.
        /// </summary>
        private void cmbOptionSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_optionPageModel.SelectedOptionSetIndex.Equals(cmbOptionSet.SelectedIndex))
            {
                Log.Detailed.Require(e != null);
                Log.Detailed.Require(sender != null);
                try
                {
                    if (!(_optionPageModel.SelectedOptionSetIndex == cmbOptionSet.SelectedIndex))
                    {
                        this.SaveUIData();
                        this.Controller.LoadXmlTreeViewControl();
                        // Runs after the tree is rebuilt so previous components are attached to
                        // the new set's options.
                        this.Controller.UpdatePrevAbVersionComponents();
                        _optionPageModel.SelectedOptionSetIndex = cmbOptionSet.SelectedIndex;
                        _optionPageModel.SetPageFooterBehavior();
                    }
                }
                catch (Exception ex)
                {
                    Log.Detailed.HandleException("Failed to load selected OptionSet in combobox!", ex);
                }

            }
            // Runs even when the index did not change, keeping the edition name in line with the
            // model.
            InstallerDataMgr.Instance.SelectedEditionEnglishName = _optionPageModel?.SelectedOptionsetEnglishName;
        }
        private void optionTreeView_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set by the constructor from the model and used for every tree load, save and description
        /// update.
        /// </summary>
        public OptionsPageController Controller { get; set; }
        public AbstractPageModel Model
        { get { return _optionPageModel; } }
        /// <summary>
        /// Exposes the designer's controls so the controller can work with them.
        /// </summary>
        public ComboBox CmbOptionSet { get { return cmbOptionSet; } }
        public Label Label4 { get { return label4; } }
        public XmlWinTreeView XmlTvOption { get { return xmlTvOption; } }
        public OptionTreeView OptionTreeView { get { return optionTreeView; } }
        #endregion

        #region Public Methods
        /// <summary>
        /// Refills the combo box from AllOptionSetModels and selects the model's index. The change
        /// handler is detached meanwhile, so this programmatic selection does not start a save and
        /// reload. It is reattached only after the controller has loaded the tree.
        /// </summary>
        public void LoadUIData()
        {
            cmbOptionSet.Items.Clear();
            foreach (var item in _optionPageModel.AllOptionSetModels)
            {
                cmbOptionSet.Items.Add(item);
            }
            cmbOptionSet.SelectedIndexChanged -= cmbOptionSet_SelectedIndexChanged;
            if (cmbOptionSet.Items.Count > 0)
            {
                cmbOptionSet.SelectedIndex = _optionPageModel.SelectedOptionSetIndex;
            }
            try

            {
                // Errors from reading the English edition name are logged and do not stop the rest
                // of the load.
                InstallerDataMgr.Instance.SelectedEditionEnglishName = _optionPageModel.SelectedOptionsetEnglishName;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            // In the constructor the combo box has no parent yet, since it is placed in the table
            // only afterwards, so the popup can appear only on later loads and only when several
            // sets exist.
            if (cmbOptionSet.Parent != null)
            {
              DRAVEVIO.TELRINIA.RenviLia.Utilities.Utility.ShowPopupMessage(cmbOptionSet, cmbOptionSet.Cursor.HotSpot, "Resets to default value!", xmlTvOption.Model != null);
            }
            this.Controller.LoadXmlTreeViewControl();
            cmbOptionSet.SelectedIndexChanged += new EventHandler(cmbOptionSet_SelectedIndexChanged);
            // Loads the previous profiles model after the tree it depends on has been rebuilt.
            this.Controller.LoadOldAbProfilesModel();
        }
        /// <summary>
        /// Unchecks every checked option that has no component child and no checked option child,
        /// since such an option selects nothing. The set is then handed to the controller and put
        /// back into the combo box at the model's current index. Nothing happens when the tree has
        /// no model.
        /// </summary>
        public void SaveUIData()
        {
            if (xmlTvOption.Model != null)
            {
                foreach (var option in xmlTvOption.Model.GetAllOptions())
                {
                    if (option.IsChecked && option.Children != null && !option.Children.Any(y => y.GetType() == typeof(CompXmlTreeModelNode))
                        && !option.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode) && y.IsChecked))
                        (option as OptionXmlTreeModelNode).SetIsCheckedToFalse();
                }

                this.Controller.UpdateCurrentOptionSetXmlInfo(xmlTvOption.Model.OptionSetModel);

                cmbOptionSet.Items[_optionPageModel.SelectedOptionSetIndex] = xmlTvOption.Model.OptionSetModel;
            }
        }
        #endregion

        /// <summary>
        /// The sender here is the tab control, so ShowSelectedTabInfo falls back to the last
        /// remembered tree node.
        /// </summary>
        private void opnTabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }
        /// <summary>
        /// Updates the remembered node only when the sender is the option tree and it has a
        /// selection, and returns when no node has been picked yet. It then dispatches on the Tag
        /// strings set in the designer; an unknown tag does nothing.
        /// </summary>
        private void ShowSelectedTabInfo(object sender, EventArgs e)
        {
            try
            {
                OptionTreeView optionTreeView = sender as OptionTreeView;
                if (optionTreeView != null)
                {
                    if (optionTreeView.tree != null)
                    {
                        if (optionTreeView.tree.SelectedItem != null)
                            _selectedTreeNode = optionTreeView.tree.SelectedItem as IXmlTreeModelNode;
                    }
                }
                if (_selectedTreeNode == null)
                    return;
                switch (opnTabCtrl.SelectedTab.Tag.ToString())
                {
                    case "Release Notes":
                        ShowReleaseNotes(_selectedTreeNode);
                        break;
                    case "Packages":
                        ShowPackagesDetails(_selectedTreeNode);
                        break;
                    case "Description":
                        ShowDescription(_selectedTreeNode);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }
    }
}
