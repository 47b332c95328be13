/*
 * Shows a wizard page where the user picks options from a tree and reads details about the
 * selected node. The constructor links the page model, its controller and this view, then fills
 * the option-set combo box and arranges the left panel by how many option sets exist. Tree
 * selection and tab changes both go through ShowSelectedTabInfo, which keeps the last selected
 * node in _selectedTreeNode and shows its description, release notes or package list in the active
 * tab. Changing the option set first saves the current tree through SaveUIData and then reloads
 * the tree. The Load handler binds the WPF tree and, for builder-specific actions, the list of
 * previous profiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Controller;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    public class OptionsPageView : System.Windows.Forms.UserControl, IWizardPageView
    {
        #region =====[Constants]================================================================================================
        /// <summary>
        /// Folder names searched for inside description and release-notes paths; the part of the
        /// path from either name onward is joined to the application's startup folder.
        /// </summary>
        private const String _optionDescriptionFolderName = "OptionDescriptions";
        private const String _optionsFolderName = "Options";
        #endregion
        #region =====[Properties]===============================================================================================

        /// <summary>
        /// Set in the constructor from the model's controller, before InitializeComponent, so the
        /// controller can reach this view through the properties below.
        /// </summary>
        public OptionsPageController Controller { get; set; }

        /// <summary>
        /// The properties below expose designer-created controls to the controller.
        /// </summary>
        public System.Windows.Forms.ComboBox CmbOptionSet
        {
            get { return cmbOptionSet; }
        }

        public Label Label4
        {
            get { return label4; }
        }

        public XmlWinTreeView XmlTvOption
        {
            get { return xmlTvOption; }
        }

        public OptionTreeView OptionTreeView
        {
            get { return this.optionTreeView; }
        }
        #endregion

        #region =====[Member Variables]=========================================================================================

        /// <summary>
        /// Page model passed to the constructor; it supplies option sets, tree models, the selected
        /// option-set index and the workflow type.
        /// </summary>
        private OptionsPageModel _optionPageModel = null;


        /// <summary>
        /// Last tree node chosen in the WPF tree. It is shared by the selection, check and tab
        /// handlers, so a tab change with no tree event still shows details for this node.
        /// </summary>
        private IXmlTreeModelNode _selectedTreeNode = null;


        #endregion

        #region =====[Constructor]==============================================================================================

        /// <summary>
        /// Sets the controller's View before InitializeComponent, and LoadUIData runs before the
        /// layout below, because the combo-box item count it produces decides the layout.
        /// </summary>
        public OptionsPageView(OptionsPageModel optionPageModel)
        {
            _optionPageModel = optionPageModel;
            this.Controller = optionPageModel.Controller;
            this.Controller.View = this;
            InitializeComponent();
            optionTreeView.SelectionChanged += new RoutedEventHandler(optionTreeView_SelectionChanged);
            optionTreeView.PreviousProdcutVesrionSelectionChanged += new RoutedEventHandler(optionTreeView_PreviousProdcutVesrionSelectionChanged);
            optionTreeView.Checked += new RoutedEventHandler(optionTreeView_Checked);
            // Lets the model ask the view to save its tree state through SaveUIData.
            _optionPageModel.SaveUIdata += new OptionsPageModel.SaveUIData(SaveUIData);
            LoadUIData();

            // With one option set the combo box and label1 are never added to the table, so the
            // chooser stays hidden: label4 sits in row 0 and the tree host spans rows 1 to 3. With
            // several sets the combo box goes in row 1 and the tree host in row 3.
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

        #region =====[Private Methods]==========================================================================================

        /// <summary>
        /// Runs when the user checks or unchecks an entry in the previous-profiles list. Each child
        /// component of that entry is matched by its option GUIDs to options in the current tree
        /// and takes that option's checked state. While the entry is checked, the component is
        /// added as a child of the option (never twice for the same ID) and marked IsPrevious; when
        /// unchecked, it is removed again.
        /// </summary>
        private void optionTreeView_PreviousProdcutVesrionSelectionChanged(object sender, RoutedEventArgs e)
        {
            var optTreeView = sender as OptionTreeView;
            var ddlSelectedOption = optTreeView.lstCbpComponents.SelectedItem as OptionXmlTreeModelNode;
            try
            {
                if (ddlSelectedOption != null)
                {
                    foreach (var oldVerComp in ddlSelectedOption.Children)
                    {
                        foreach (var optionGuid in oldVerComp.OptionGuidsList)
                        {
                            // new Guid throws on a malformed GUID string; the catch below logs it
                            // and the rest of the loop is skipped.
                            var subTreeOption = _optionPageModel.XmlTvModel.GetAllOptions().ToList().FirstOrDefault(x => x.ID == new Guid(optionGuid));
                            if (subTreeOption == null)
                                continue;
                            oldVerComp.IsChecked = subTreeOption.IsChecked;
                            // Explicitly handle check box from CBP model and tree model.
                            if (ddlSelectedOption.IsChecked)
                            {
                                if (!subTreeOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    subTreeOption.Children.Add(oldVerComp);
                                    oldVerComp.IsPrevious = true;
                                }
                            }
                            else
                            {
                                if (subTreeOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    var item = subTreeOption.Children.FirstOrDefault(x => x.ID == oldVerComp.ID);
                                    subTreeOption.Children.Remove(item);
                                }
                            }
                        }
                    }
                }

                // Rebuilds the package list only when the Packages tab is visible, since attached
                // or removed components change what that tab shows.
                if (ddlSelectedOption != null)
                    {
                        if(opnTabCtrl.SelectedTab.Tag.ToString().Equals("Packages"))
                        {
                            ShowPackagesDetails(_selectedTreeNode);
                        }
                    }
                
                Controller.ShowUpdatedActionDescription();
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", exception);
            }
        }

        /// <summary>
        /// Stores the checked node as the current selection and refreshes the footer buttons. In
        /// CbpModify and CbpRepair this happens on every check. In other workflows it happens only
        /// while a node is selected and Next is not yet enabled.
        /// </summary>
        private void optionTreeView_Checked(object sender, RoutedEventArgs e)
        {
            var optTreeView = sender as OptionTreeView;
            _selectedTreeNode = optTreeView.tree.SelectedItem as IXmlTreeModelNode;
            if (_optionPageModel.WzdWorkflowType != WizardWorkflowTypes.CbpModify && _optionPageModel.WzdWorkflowType != WizardWorkflowTypes.CbpRepair)
            {
                if (_selectedTreeNode != null && !_optionPageModel.IsEnableNextBtn)
                    _optionPageModel.SetPageFooterBehavior();
            }
            else
                _optionPageModel.SetPageFooterBehavior();
        }

        /// <summary>
        /// Resolves the node's Description in three ways. Offline-resource or file-path values are
        /// opened directly. A value containing an option folder name is cut to the part from that
        /// folder onward and resolved under the startup folder; for example "...\Options\A\d.htm"
        /// becomes StartupPath\Options\A\d.htm, and nothing is shown if that file is missing. Plain
        /// text is wrapped in a small HTML page.
        /// </summary>
        private void ShowDescription(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string descriptionPath = selectedOptionNode.Description;
                var descriptionStringType = InstallerDataMgr.Instance.CheckDescriptionStringType(descriptionPath);
               
                if (descriptionStringType == DescriptionStringType.OfflineResources || descriptionStringType == DescriptionStringType.FilePath)
                {
                    webBrowserDescription.Navigate(descriptionPath);
                }
                else if (descriptionPath.Contains(_optionsFolderName) || descriptionPath.Contains(_optionDescriptionFolderName))
                {
                    string descDirPath = Path.GetDirectoryName(descriptionPath);
                    DirectoryInfo dInfo = new DirectoryInfo(descDirPath);
                    string relativePath = dInfo.Name;
                    // InstallOption and FactoryImageInstallerCreation look for "Options", all
                    // other workflows for "OptionDescriptions". If the chosen name is absent,
                    // IndexOf returns -1, Substring throws, and the catch only logs the message.
                    if (_optionPageModel.WorkflowType == WizardWorkflowTypes.InstallOption ||
                        _optionPageModel.WorkflowType == WizardWorkflowTypes.FactoryImageInstallerCreation)
                        relativePath = descriptionPath.Substring(descriptionPath.IndexOf(_optionsFolderName));
                   
                    else
                        relativePath = descriptionPath.Substring(descriptionPath.IndexOf(_optionDescriptionFolderName));
                    string descFilepath = Path.Combine(System.Windows.Forms.Application.StartupPath, relativePath);
                    
                    if (File.Exists(descFilepath))
                    {
                        webBrowserDescription.Navigate(descFilepath);
                    }
                }
                else if (descriptionStringType == DescriptionStringType.Text)
                {
                    string text = "<HTML> <body><p><font size=\"2\" face=\"Microsoft Sans Serif\">"
                                  + descriptionPath + "</p> </body></HTML>";
                    webBrowserDescription.DocumentText = text;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation(exception.Message);
            }
        }

        /// <summary>
        /// Same resolution as ShowDescription, applied to ReleaseNotes and the release-notes
        /// browser.
        /// </summary>
        private void ShowReleaseNotes(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string relnotesPath = selectedOptionNode.ReleaseNotes;
                DescriptionStringType descriptionStringType = InstallerDataMgr.Instance.CheckDescriptionStringType(relnotesPath);
                // Cleared first, so a value that matches no branch leaves a blank page rather than
                // the previous node's notes.
                webBrowserReleaseNotes.DocumentText = String.Empty;
                if (descriptionStringType == DescriptionStringType.OfflineResources || descriptionStringType == DescriptionStringType.FilePath)
                {
                    webBrowserReleaseNotes.Navigate(relnotesPath);
                }
                else if (relnotesPath.Contains(_optionsFolderName) || relnotesPath.Contains(_optionDescriptionFolderName))
                {
                    string relNotesDirPath = Path.GetDirectoryName(relnotesPath);
                    DirectoryInfo dInfo = new DirectoryInfo(relNotesDirPath);
                    var relativePath = dInfo.Name;
                    if (_optionPageModel.WorkflowType == WizardWorkflowTypes.InstallOption ||
                        _optionPageModel.WorkflowType == WizardWorkflowTypes.FactoryImageInstallerCreation)
                        relativePath = relnotesPath.Substring(relnotesPath.IndexOf(_optionsFolderName));
                    else
                        relativePath = relnotesPath.Substring(relnotesPath.IndexOf(_optionDescriptionFolderName));
                    string relFilepath = Path.Combine(System.Windows.Forms.Application.StartupPath, relativePath);

                    if (File.Exists(relFilepath))
                    {
                        webBrowserReleaseNotes.Navigate(relFilepath);
                    }
                }
                else if (descriptionStringType == DescriptionStringType.Text)
                {
                    string text = "<HTML> <body><p><font size=\"2\" face=\"Microsoft Sans Serif\">"
                                  + relnotesPath + "</p> </body></HTML>";
                    webBrowserReleaseNotes.DocumentText = text;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation(exception.Message);
            }
        }
        
        /// <summary>
        /// Builds a fresh PackageDetails collection from the node's component children and binds it
        /// to the packages grid. The grid is not rebound when there are no component children. A
        /// failure on one component is logged and that component is skipped, so the others still
        /// appear.
        /// </summary>
        private void ShowPackagesDetails(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                // Declared outside the loop and assigned only in the CbpCreation branch, so in
                // every other workflow it stays null and no state image is computed below.
                IInstallerComponent installerComponent = null;
                selectedOptionNode.PackageDetails = new Collection<PackageDetail>();
                var versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
                if (selectedOptionNode.Children != null && selectedOptionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    var compNodes = selectedOptionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
                    foreach (var compNode in compNodes)
                    {
                        var pkgObj = new PackageDetail();
                        pkgObj.Description = compNode.Description;
                        try
                        {
                            // Called for every workflow, but its result is used only outside
                            // CbpCreation.
                            var compInstallInfo = versionChecker.CheckIfComponentInstalled(compNode.ID.ToString(), compNode.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                            if (_optionPageModel.WzdWorkflowType == WizardWorkflowTypes.CbpCreation)
                            {
                                installerComponent = PackageDescriptionXmlCache.GetComponentDocument(compNode.ID, compNode.Version, false);
                                pkgObj.SetupVersion = installerComponent != null ? installerComponent.Version : string.Empty;
                                pkgObj.InstalledVersion = installerComponent != null ? installerComponent.CompInstalledVersion : string.Empty;
                            }
                            else
                            {
                                if (compInstallInfo != null)
                                {
                                    pkgObj.SetupVersion = !string.IsNullOrEmpty(compInstallInfo.GetCompInstallData.CompDescVersion)
                                        ? compInstallInfo.GetCompInstallData.CompDescVersion : string.Empty;

                                    pkgObj.InstalledVersion = compInstallInfo.GetCompInstallData.CompInstalledProductVersion != null
                                        && compInstallInfo.CompInstallStatus != ComponentInstalledStatus.NotInstalled
                                        ? compInstallInfo.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                                }
                            }

                            // When the name contains the version, the last Version.Length
                            // characters are removed and trailing spaces trimmed; for example
                            // "Tools 3.2" with version "3.2" becomes "Tools".
                            pkgObj.PackageName = compNode.Name.Contains(compNode.Version) ? 
                                compNode.Name.Remove(compNode.Name.Length - compNode.Version.Length).TrimEnd(' ') : compNode.Name;

                            // A state image is computed only if the component has none yet, and it
                            // is stored on the node, so later calls reuse it.
                            if (compNode.ImgNamesList.Count == 0 && installerComponent != null)
                            {
                                int result;
                                // -2 marks a missing setup or installed version. The comparison
                                // result maps to states this way: 0 gives UpToDate, -2 gives
                                // NotInstalled, above zero gives NewVersion, and any other
                                // negative value gives UpdateRequired.
                                result = !string.IsNullOrEmpty(pkgObj.SetupVersion) && !string.IsNullOrEmpty(pkgObj.InstalledVersion) ? VersionComparer.CompareVersionStrings(pkgObj.InstalledVersion, pkgObj.SetupVersion) : -2;
                                var stateStr = result == 0 ? "UpToDate" : result == -2 ? "NotInstalled" : result > 0 ? "NewVersion" : result < 0 ? "UpdateRequired" : String.Empty;
                                compNode.ImgNamesList.Add(stateStr);
                            }
                            pkgObj.State = compNode.ImgNamesList.ToList();
                            selectedOptionNode.PackageDetails.Add(pkgObj);
                        }
                        catch (Exception e)
                        {
                            Log.Detailed.LogInformation("Error while displaying packages tab. {0}", e.Message);
                        }
                    }
                    packageDetailsControl2.DataGridListView.DataContext = selectedOptionNode.PackageDetails;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation(exception.Message);
            }
        }


        /// <summary>
        /// Runs when the control first loads. Order matters: UI data and the all-options list are
        /// prepared before the tree is bound, and previous profiles are bound only after their
        /// options are set. The finally block refreshes the action description even if loading
        /// fails.
        /// </summary>
        private void OptionsPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                LoadUIData();
                Controller.SetAllOptionsList();

                SetTreeViewSource();

                // The previous-profiles expander appears only for builder-specific actions that
                // have at least one previous profile node; otherwise it is collapsed.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && _optionPageModel.PrevABProfilesXmlTreeModel != null &&
                    _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes != null && _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                {
                    Controller.SetAllOptionsForPrevABProfiles();
                    SetPrevABProfilesXmlTreeSource();
                }
                else
                {
                    optionTreeView.productlstExpander.Visibility = Visibility.Collapsed;     
                }

                
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to load options page view!", exception);
            }
            finally
            {
                Controller.ShowUpdatedActionDescription();
            }
        }

        /// <summary>
        /// Binds the WPF tree to the current tree model. ItemsSource gets a List snapshot, so later
        /// changes to XmlModelNodes appear only after this runs again. The empty list assigned
        /// first resets the items before the new snapshot.
        /// </summary>
        private void SetTreeViewSource()
        {
            try
            {
                optionTreeView.DataContext = _optionPageModel.XmlTvModel.XmlModelNodes;

                optionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                optionTreeView.tree.ItemsSource = _optionPageModel.XmlTvModel.XmlModelNodes.ToList();
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to set source to tree view. ", exception);
            }
        }

        /// <summary>
        /// Same binding pattern as SetTreeViewSource, for the previous-profiles list.
        /// </summary>
        private void SetPrevABProfilesXmlTreeSource()
        {
            try
            {
                optionTreeView.lstCbpComponents.DataContext = _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.ToList();
                optionTreeView.lstCbpComponents.ItemsSource = new List<IXmlTreeModelNode>();
                optionTreeView.lstCbpComponents.ItemsSource = _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.ToList();
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to set prev AB profiles list source. ", exception);
            }
        }

        /// <summary>
        /// Does nothing if the index is unchanged. Otherwise the current tree is saved while
        /// SelectedOptionSetIndex still points at the old set, so SaveUIData writes into the old
        /// slot. Then the tree is reloaded and the index moves to the new set.
        /// </summary>
        private void cmbOptionSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_optionPageModel.SelectedOptionSetIndex.Equals(cmbOptionSet.SelectedIndex))
            {
                return;
            }
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                if (_optionPageModel.SelectedOptionSetIndex == cmbOptionSet.SelectedIndex)
                {
                    return;
                }
                SaveUIData();

                Controller.LoadXmlTreeViewControl();
                _optionPageModel.SelectedOptionSetIndex = cmbOptionSet.SelectedIndex;
                _optionPageModel.SetPageFooterBehavior();

            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to load selected OptionSet in combobox!", exception);
            }

        }

        /// <summary>
        /// Sender is the OptionTreeView here, so ShowSelectedTabInfo can take its selected item.
        /// </summary>
        private void optionTreeView_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }

        #endregion

        #region =====[IWizardPageView Members]===================================================================================

        /// <summary>
        /// Part of IWizardPageView; returns the page model passed to the constructor.
        /// </summary>
        public AbstractPageModel Model { get { return _optionPageModel; } }

        /// <summary>
        /// Rebuilds the combo box from the model's option sets and selects the stored index. The
        /// handler is detached meanwhile, so that selection triggers no save or reload; removing it
        /// before adding it back keeps exactly one subscription.
        /// </summary>
        public void LoadUIData()
        {
            cmbOptionSet.Items.Clear();
            _optionPageModel.CurrentOptionSetXmlInfo.ToList().ForEach(delegate(OptionSetXmlModel optionSetInfo)
                                                                          {
                                                                              cmbOptionSet.Items.Add(optionSetInfo);
                                                                          });
            cmbOptionSet.SelectedIndexChanged -= new EventHandler(cmbOptionSet_SelectedIndexChanged);
            if (cmbOptionSet.Items.Count > 0)
            {
                cmbOptionSet.SelectedIndex = _optionPageModel.SelectedOptionSetIndex;
            }
            // Parent is null during the constructor's call, because the combo box is placed in the
            // table only afterwards. The popup therefore appears only on later reloads, and only
            // when the combo box was placed.
            if (cmbOptionSet.Parent != null)
            {
                Utility.ShowPopupMessage(cmbOptionSet, cmbOptionSet.Cursor.HotSpot, "Resets to default value!", xmlTvOption.Model != null);
            }
            Controller.LoadXmlTreeViewControl();
            cmbOptionSet.SelectedIndexChanged += new EventHandler(cmbOptionSet_SelectedIndexChanged);
            // Loads the previous-profiles model that OptionsPageView_Load later checks and binds.
            Controller.LoadOldAbProfilesModel();
        }




        /// <summary>
        /// Does nothing until the tree has a model. Before saving, any checked option that has no
        /// component children and no checked option child is unchecked. The tree is then written as
        /// raw XML, the option set info is passed to the controller and put back into the combo box
        /// at the current index, and the option data is saved.
        /// </summary>
        public void SaveUIData()
        {
            if (xmlTvOption.Model != null)
            {
                foreach (var option in xmlTvOption.Model.GetAllOptions())
                {
                    // Options whose Children is null are left as they are.
                    if (option.IsChecked && option.Children != null && !option.Children.Any(y => y.GetType() == typeof (CompXmlTreeModelNode)) && !option.Children.Any(y => y.GetType() == typeof (OptionXmlTreeModelNode) && y.IsChecked))
                    {
                        (option as OptionXmlTreeModelNode).SetIsCheckedToFalse();
                    }
                }

                xmlTvOption.Model.SaveAsXmlRawData(InstallationMode.AllUsers, false);
                Controller.UpdateCurrentOptionSetXmlInfo(xmlTvOption.Model.OptionSetXmlInfo);
                cmbOptionSet.Items[_optionPageModel.SelectedOptionSetIndex] = xmlTvOption.Model.OptionSetXmlInfo;

                Controller.SaveOptionData();
            }
        }

        #endregion

        /// <summary>
        /// Sender is the tab control, not the tree, so ShowSelectedTabInfo falls back to the
        /// remembered _selectedTreeNode.
        /// </summary>
        private void opnTabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }

        /// <summary>
        /// Shared by tree selection and tab changes. The node is updated only when the sender is an
        /// OptionTreeView with a selected item, and nothing is shown until some node has been
        /// selected. Dispatch uses the tab page Tag strings set in InitializeComponent, so a
        /// renamed Tag silently shows nothing.
        /// </summary>
        private void ShowSelectedTabInfo(object sender, EventArgs e)
        {
            try
            {
                var optTreeView = sender as OptionTreeView;
                if (optTreeView != null && optTreeView.tree != null && optTreeView.tree.SelectedItem != null)
                {
                    _selectedTreeNode = optTreeView.tree.SelectedItem as IXmlTreeModelNode;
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
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", exception);
            }
        }

        #region =====[Component Designer generated code]=========================================================================

        /// <summary>
        /// Container released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer splitContainerMain;
        /// <summary>
        /// Filled at run time by the constructor, not by InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblSelectFeatures;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Created in InitializeComponent but placed only by the constructor when there is more
        /// than one option set.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbOptionSet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tblDetailsTab;
        private System.Windows.Forms.Panel pnlDiskSpace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbSelectFeatures;
        private System.Windows.Forms.GroupBox gbDetails;
        /// <summary>
        /// Holds the tree model that SaveUIData uses to save and update the selected option set.
        /// </summary>
        private XmlWinTreeView xmlTvOption;
        /// <summary>
        /// Hosts the WPF OptionTreeView inside this WinForms control.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.TabControl opnTabCtrl;
        private System.Windows.Forms.TabPage opnFeatureDesc;
        private System.Windows.Forms.WebBrowser webBrowserDescription;
        private System.Windows.Forms.TabPage tpReleaseNotes;
        private System.Windows.Forms.WebBrowser webBrowserReleaseNotes;
        private System.Windows.Forms.TabPage tpPackages;
        private System.Windows.Forms.Integration.ElementHost elementHost3;
        /// <summary>
        /// WPF grid whose DataGridListView is bound to the selected node's PackageDetails.
        /// </summary>
        private PackageDetailsControl packageDetailsControl2;
        /// <summary>
        /// WPF tree raising the selection, check and previous-version events handled above.
        /// </summary>
        private OptionTreeView optionTreeView;

        /// <summary>
        /// Disposes the components container when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the split layout, with the tree area on the left and the tab control on the
        /// right, and wires the tab, combo-box and Load events. The combo box, both labels,
        /// xmlTvOption and elementHost1 are created here but left for the constructor to place. The
        /// tab Tags "Description", "Release Notes" and "Packages" set here are the keys
        /// ShowSelectedTabInfo switches on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPageView));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.gbSelectFeatures = new System.Windows.Forms.GroupBox();
            this.tblSelectFeatures = new System.Windows.Forms.TableLayoutPanel();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.tblDetailsTab = new System.Windows.Forms.TableLayoutPanel();
            this.opnTabCtrl = new System.Windows.Forms.TabControl();
            this.opnFeatureDesc = new System.Windows.Forms.TabPage();
            this.webBrowserDescription = new System.Windows.Forms.WebBrowser();
            this.tpReleaseNotes = new System.Windows.Forms.TabPage();
            this.webBrowserReleaseNotes = new System.Windows.Forms.WebBrowser();
            this.tpPackages = new System.Windows.Forms.TabPage();
            this.elementHost3 = new System.Windows.Forms.Integration.ElementHost();
            this.packageDetailsControl2 = new PackageDetailsControl();
            this.pnlDiskSpace = new System.Windows.Forms.Panel();
            this.cmbOptionSet = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.xmlTvOption = new XmlWinTreeView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.optionTreeView = new OptionTreeView();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.gbSelectFeatures.SuspendLayout();
            this.gbDetails.SuspendLayout();
            this.tblDetailsTab.SuspendLayout();
            this.opnTabCtrl.SuspendLayout();
            this.opnFeatureDesc.SuspendLayout();
            this.tpReleaseNotes.SuspendLayout();
            this.tpPackages.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.gbSelectFeatures);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainerMain.Panel2.Controls.Add(this.gbDetails);
            // 
            // gbSelectFeatures
            // 
            this.gbSelectFeatures.BackColor = System.Drawing.Color.Transparent;
            this.gbSelectFeatures.Controls.Add(this.tblSelectFeatures);
            resources.ApplyResources(this.gbSelectFeatures, "gbSelectFeatures");
            this.gbSelectFeatures.Name = "gbSelectFeatures";
            this.gbSelectFeatures.TabStop = false;
            // 
            // tblSelectFeatures
            // 
            resources.ApplyResources(this.tblSelectFeatures, "tblSelectFeatures");
            this.tblSelectFeatures.Name = "tblSelectFeatures";
            // 
            // gbDetails
            // 
            this.gbDetails.BackColor = System.Drawing.Color.Transparent;
            this.gbDetails.Controls.Add(this.tblDetailsTab);
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // tblDetailsTab
            // 
            this.tblDetailsTab.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tblDetailsTab, "tblDetailsTab");
            this.tblDetailsTab.Controls.Add(this.opnTabCtrl, 0, 0);
            this.tblDetailsTab.Controls.Add(this.pnlDiskSpace, 0, 2);
            this.tblDetailsTab.Name = "tblDetailsTab";
            // 
            // opnTabCtrl
            // 
            this.opnTabCtrl.Controls.Add(this.opnFeatureDesc);
            this.opnTabCtrl.Controls.Add(this.tpReleaseNotes);
            this.opnTabCtrl.Controls.Add(this.tpPackages);
            resources.ApplyResources(this.opnTabCtrl, "opnTabCtrl");
            this.opnTabCtrl.Name = "opnTabCtrl";
            this.tblDetailsTab.SetRowSpan(this.opnTabCtrl, 2);
            this.opnTabCtrl.SelectedIndex = 0;
            this.opnTabCtrl.SelectedIndexChanged += new System.EventHandler(this.opnTabCtrl_SelectedIndexChanged);
            // 
            // opnFeatureDesc
            // 
            this.opnFeatureDesc.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.opnFeatureDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.opnFeatureDesc.Controls.Add(this.webBrowserDescription);
            resources.ApplyResources(this.opnFeatureDesc, "opnFeatureDesc");
            this.opnFeatureDesc.Name = "opnFeatureDesc";
            this.opnFeatureDesc.Tag = "Description";
            // 
            // webBrowserDescription
            // 
            resources.ApplyResources(this.webBrowserDescription, "webBrowserDescription");
            this.webBrowserDescription.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserDescription.Name = "webBrowserDescription";
            this.webBrowserDescription.WebBrowserShortcutsEnabled = false;
            // 
            // tpReleaseNotes
            // 
            this.tpReleaseNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpReleaseNotes.Controls.Add(this.webBrowserReleaseNotes);
            resources.ApplyResources(this.tpReleaseNotes, "tpReleaseNotes");
            this.tpReleaseNotes.Name = "tpReleaseNotes";
            this.tpReleaseNotes.Tag = "Release Notes";
            this.tpReleaseNotes.UseVisualStyleBackColor = true;
            // 
            // webBrowserReleaseNotes
            // 
            resources.ApplyResources(this.webBrowserReleaseNotes, "webBrowserReleaseNotes");
            this.webBrowserReleaseNotes.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserReleaseNotes.Name = "webBrowserReleaseNotes";
            this.webBrowserReleaseNotes.WebBrowserShortcutsEnabled = false;
            // 
            // tpPackages
            // 
            this.tpPackages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpPackages.Controls.Add(this.elementHost3);
            resources.ApplyResources(this.tpPackages, "tpPackages");
            this.tpPackages.Name = "tpPackages";
            this.tpPackages.Tag = "Packages";
            this.tpPackages.UseVisualStyleBackColor = true;
            // 
            // elementHost3
            // 
            resources.ApplyResources(this.elementHost3, "elementHost3");
            this.elementHost3.Name = "elementHost3";
            this.elementHost3.Child = this.packageDetailsControl2;
            // 
            // pnlDiskSpace
            // 
            resources.ApplyResources(this.pnlDiskSpace, "pnlDiskSpace");
            this.pnlDiskSpace.Name = "pnlDiskSpace";
            // 
            // cmbOptionSet
            // 
            resources.ApplyResources(this.cmbOptionSet, "cmbOptionSet");
            this.cmbOptionSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOptionSet.Name = "cmbOptionSet";
            this.cmbOptionSet.SelectedIndexChanged += new System.EventHandler(this.cmbOptionSet_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // xmlTvOption
            // 
            resources.ApplyResources(this.xmlTvOption, "xmlTvOption");
            this.xmlTvOption.HideSelection = false;
            this.xmlTvOption.IsDisplayCheckBox = true;
            this.xmlTvOption.IsNodeExpandedOrCollapsed = false;
            this.xmlTvOption.LineColor = System.Drawing.Color.Empty;
            this.xmlTvOption.Name = "xmlTvOption";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.splitContainerMain, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.optionTreeView;
            // 
            // OptionsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "OptionsPageView";
            this.Load += new System.EventHandler(this.OptionsPageView_Load);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.gbSelectFeatures.ResumeLayout(false);
            this.gbSelectFeatures.PerformLayout();
            this.gbDetails.ResumeLayout(false);
            this.tblDetailsTab.ResumeLayout(false);
            this.opnTabCtrl.ResumeLayout(false);
            this.opnFeatureDesc.ResumeLayout(false);
            this.tpReleaseNotes.ResumeLayout(false);
            this.tpPackages.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
