/*
 * Builds and drives the options page of the installer wizard. On the left is a combo box of option
 * sets above a WPF option tree, hosted in an ElementHost. On the right, a tab control shows the
 * selected option's description, release notes or package list. The constructor links the model,
 * controller and view, subscribes to the tree's events and the model's SaveUIdata event, fills the
 * combo, and then lays out the left table by how many option sets exist. Tree selection and tab
 * changes both go through ShowSelectedTabInfo, which keeps the last selected node in
 * _selectedTreeNode. SaveUIData writes the tree back into the current option set and the
 * controller, and LoadUIData refills the combo and reloads the tree.
 */
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Pages.Controller;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
	/// <summary>
	///   Implements the user interface functionalities for Options wizard item
	/// </summary>
	public class OptionsPageView : UserControl, IWizardPageView
    {
        #region Constants
        /// <summary>
        /// Marker folder names searched for in description and release-notes strings. Offline
        /// workflows cut the path from "Options", all others from "OptionDescriptions". If the
        /// chosen marker is absent, IndexOf returns -1, Substring throws, and the method's catch
        /// logs it.
        /// </summary>
        private const string _optionDescriptionFolderName = "OptionDescriptions";
        private const string _optionsFolderName = "Options";
        #endregion Constants

        #region Fields

        /// <summary>
        /// Page model shared with the controller; it holds the option sets, the selected set index,
        /// the tree models and the workflow type.
        /// </summary>
        private OptionsPageModel _optionPageModel = null;

        /// <summary>
        /// Last tree node selected or checked. Tab switches send the TabControl rather than the
        /// tree, so they rely on this stored node to know what to show.
        /// </summary>
        private IXmlTreeModelNode _selectedTreeNode = null;

        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.TableLayoutPanel tblSelectFeatures;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbOptionSet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tblDetailsTab;
        private System.Windows.Forms.Panel pnlDiskSpace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbSelectFeatures;
        private System.Windows.Forms.GroupBox gbDetails;
        /// <summary>
        /// WinForms tree whose Model is what SaveUIData prunes and serializes; a null Model makes
        /// SaveUIData do nothing.
        /// </summary>
        private XmlWinTreeView xmlTvOption;
        /// <summary>
        /// Hosts the WPF optionTreeView inside the WinForms table.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.TabControl opnTabCtrl;
        private System.Windows.Forms.TabPage opnFeatureDesc;
        private System.Windows.Forms.WebBrowser webBrowserDescription;
        private System.Windows.Forms.TabPage tpReleaseNotes;
        private System.Windows.Forms.WebBrowser webBrowserReleaseNotes;
        private System.Windows.Forms.TabPage tpPackages;
        private System.Windows.Forms.Integration.ElementHost elementHost3;
        private PackageDetailsControl packageDetailsControl2;
        /// <summary>
        /// WPF control exposing the option tree (tree), the previous-profile list
        /// (lstCbpComponents) and its expander (productlstExpander).
        /// </summary>
        private OptionTreeView optionTreeView;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Order matters: Controller must be set before LoadUIData, which calls it, and
        /// InitializeComponent must run before any line touches optionTreeView or cmbOptionSet.
        /// </summary>
        public OptionsPageView(OptionsPageModel optionPageModel)
        {
            _optionPageModel = optionPageModel;
            // Uses the model's controller and registers this view on it, so the controller can
            // reach the controls through the accessors below.
            this.Controller = optionPageModel.Controller;
            this.Controller.View = this;

            // Creates every control; the event subscriptions and LoadUIData that follow would fail
            // on null controls without it.
            InitializeComponent();

            optionTreeView.SelectionChanged += optionTreeView_SelectionChanged;
            optionTreeView.PreviousProdcutVesrionSelectionChanged += optionTreeView_PreviousProdcutVesrionSelectionChanged;
            optionTreeView.Checked += optionTreeView_Checked;
            // Lets the model ask the view to persist the tree, for example before it saves the
            // page.
            _optionPageModel.SaveUIdata += SaveUIData;

            // Fills the combo here because the item count decides the layout below. At this point
            // the combo has no parent yet, so LoadUIData shows no popup.
            LoadUIData();

            // With a single option set, label1 and the combo are never placed and the hosted tree
            // spans rows 1–3: label4 at row 0, elementHost1 at rows 1–3, xmlTvOption at row 4.
            if (cmbOptionSet.Items.Count == 1)
            {
                //If there is just single item available in the option-set combo box, it will be disabled, no use showing it. 
                tblSelectFeatures.Controls.Add(label4, 0, 0); //Options: heading
                tblSelectFeatures.Controls.Add(xmlTvOption, 0, 4); //Structured Options tree

                tblSelectFeatures.Controls.Add(elementHost1, 0, 1); //list of components
                tblSelectFeatures.SetRowSpan(elementHost1, 3);

            }
            else
            {
                // With several sets: label1 at row 0, the combo at row 1, label4 at row 2,
                // elementHost1 at row 3 and xmlTvOption at row 4.
                tblSelectFeatures.Controls.Add(cmbOptionSet, 0, 1);
                tblSelectFeatures.Controls.Add(label1, 0, 0);

                tblSelectFeatures.Controls.Add(label4, 0, 2); //Options: heading
                tblSelectFeatures.Controls.Add(xmlTvOption, 0, 4); //Structured Options tree

                tblSelectFeatures.Controls.Add(elementHost1, 0, 3); //list of components
            }

        }

        /// <summary>
        /// Syncs a previous-version profile item into the current options. Each child of the
        /// selected item lists, in OptionGuidsList, the current options it belongs to. Each
        /// matching option lends the child its checked state, and the child is attached under that
        /// option while the item is checked and detached when it is not.
        /// </summary>
        void optionTreeView_PreviousProdcutVesrionSelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            OptionTreeView tv = sender as OptionTreeView;

            // If the selected list item is not an OptionXmlTreeModelNode, the cast gives null and
            // only the action description is refreshed.
            OptionXmlTreeModelNode selectedOption = tv.lstCbpComponents.SelectedItem as OptionXmlTreeModelNode;

            try
            {
                //Sync checkbox state into previous model
                if (selectedOption != null)
                {
                    var allOldVersionOptions = selectedOption.Children;
                    foreach (var oldVerComp in allOldVersionOptions)
                    {
                        foreach (var optionGuid in oldVerComp.OptionGuidsList)
                        {
                            // The options are re-enumerated for every GUID. A malformed GUID
                            // string makes new Guid throw, and the outer catch then ends the whole
                            // sync.
                            var matchedOption = _optionPageModel.XmlTvModel.GetAllOptions().ToList()
                                                .FirstOrDefault(x => x.ID == new Guid(optionGuid));

                            if (matchedOption == null)
                                continue;

                            // The old-version child mirrors the current option's checked state,
                            // not the state of the selected profile item.
                            oldVerComp.IsChecked = matchedOption.IsChecked;

                            if (selectedOption.IsChecked)
                            {
                                // The ID check keeps repeated events from attaching the same child
                                // twice.
                                if (!matchedOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    matchedOption.Children.Add(oldVerComp);

                                    // Flags the attached child as coming from a previous product
                                    // version.
                                    oldVerComp.IsPrevious = true;
                                }
                            }
                            else
                            {
                                if (matchedOption.Children.Any(x => x.ID == oldVerComp.ID))
                                {
                                    // Looks up the instance by ID, since the object in Children
                                    // may not be the same instance as oldVerComp.
                                    var comp = matchedOption.Children.FirstOrDefault(x => x.ID == oldVerComp.ID);
                                    matchedOption.Children.Remove(comp);
                                }
                            }

                        }
                    }
                }

                if (selectedOption != null)
                {
                    // Attaching or detaching children changes the component list, so the Packages
                    // tab is rebuilt if it is the one showing. It uses _selectedTreeNode, not the
                    // list item.
                    if (opnTabCtrl.SelectedTab.Tag.ToString().Equals("Packages"))
                        ShowPackagesDetails(_selectedTreeNode);
                }

                // Runs after any sync so the action text reflects the changed selection, even when
                // nothing was selected.
                Controller.ShowUpdatedActionDescription();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }

        /// <summary>
        /// Reacts to a checkbox change in the option tree by recording the node and re-evaluating
        /// the wizard footer.
        /// </summary>
        void optionTreeView_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            OptionTreeView tv = sender as OptionTreeView;
            // SelectedItem can be null when a box is toggled without selecting its row.
            _selectedTreeNode = tv.tree.SelectedItem as IXmlTreeModelNode;
            // In a real workflow the footer is recomputed only when a node is selected and Next is
            // still disabled; with WizardWorkflowTypes.None it is recomputed on every check.
            if (_optionPageModel.WzdWorkflowType != WizardWorkflowTypes.None)
            {
                //When value of _selectedTreeNode is null, there is no need to change footer, 
                //because it is just unchecked one node.
                if (_selectedTreeNode != null && !_optionPageModel.IsEnableNextBtn)
                {
                    _optionPageModel.SetPageFooterBehavior();
                }
            }
            else
            {
                _optionPageModel.SetPageFooterBehavior();
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Assigned from the model in the constructor; most page actions delegate to it.
        /// </summary>
        public OptionsPageController Controller { get; set; }

        /// <summary>
        /// Read-only accessors exposing designer controls to the controller.
        /// </summary>
        public ComboBox CmbOptionSet
        {
            get
            {
                return cmbOptionSet;
            }
        }

        public Label Label4
        {
            get
            {
                return label4;
            }
        }

        public XmlWinTreeView XmlTvOption
        {
            get
            {
                return xmlTvOption;
            }
        }

        public OptionTreeView OptionTreeView
        {
            get
            {
                return optionTreeView;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shows a node's Description in the description browser. URL or file strings are navigated
        /// to as given. Strings with a marker folder are re-rooted under the application's startup
        /// folder and shown only if that file exists. Plain text is wrapped in a minimal HTML page.
        /// </summary>
        private void ShowDescription(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string description = selectedOptionNode.Description;
                DescriptionStringType descriptionStringType = InstallerDataMgr.Instance.CheckDescriptionStringType(description);
                // This check runs first, so a URL or file path containing a marker folder is
                // navigated to unchanged.
                if (descriptionStringType == DescriptionStringType.Url ||
                    descriptionStringType == DescriptionStringType.File)
                {
                    // The description is a URI. Go there
                    webBrowserDescription.Navigate(description);
                }
                else if (description.Contains(_optionsFolderName) || description.Contains(_optionDescriptionFolderName))
                {
                    string descriptionFile = Path.GetFileName(description);
                    string descriptionPath = Path.GetDirectoryName(description);

                    DirectoryInfo objDesPathInfo = new DirectoryInfo(descriptionPath);
                    string parentFolderName = objDesPathInfo.Name;

                    // The workflow decides which marker starts the relative path kept below.
                    if (_optionPageModel.WorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                        _optionPageModel.WorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                    {
                        // Keeps everything from the marker onward, e.g. "...\Options\x.htm"
                        // becomes "Options\x.htm".
                        parentFolderName = description.Substring(description.IndexOf(_optionsFolderName));
                    }
                    else
                    {
                        parentFolderName = description.Substring(description.IndexOf(_optionDescriptionFolderName));
                    }

                    // Re-roots the relative tail under the installer's startup folder, e.g.
                    // "<startup>\Options\x.htm".
                    string offlinePath = Path.Combine(Application.StartupPath, parentFolderName);

                    // If no local copy exists nothing is navigated, and the browser keeps whatever
                    // it showed before.
                    if (File.Exists(offlinePath))
                    {
                        webBrowserDescription.Navigate(offlinePath);
                    }
                }
                else if (descriptionStringType == DescriptionStringType.Text)
                {
                    // The text goes into the HTML as is, so any markup inside it is rendered.
                    string htmlText = "<HTML> " +
                     "<body>" +
                     "<p><font size=\"2\" face=\"Microsoft Sans Serif\">" +
                     description +
                     "</p>" +
                     " </body></HTML>";

                    webBrowserDescription.DocumentText = htmlText;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as information only, and the browser keeps its previous
                // page.
                Log.Detailed.LogInformation(ex.Message);
            }
        }

        /// <summary>
        /// Same three-way handling as ShowDescription, applied to ReleaseNotes and the
        /// release-notes browser.
        /// </summary>
        private void ShowReleaseNotes(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                string releaseNotes = selectedOptionNode.ReleaseNotes;
                DescriptionStringType releaseNotesStringType = InstallerDataMgr.Instance.CheckDescriptionStringType(releaseNotes);
                // Clearing first means a missing local file or an unrecognized string leaves the
                // tab blank rather than showing the previous node's notes.
                webBrowserReleaseNotes.DocumentText = string.Empty;
                if (releaseNotesStringType == DescriptionStringType.Url ||
                    releaseNotesStringType == DescriptionStringType.File)
                {
                    // The ReleaseNotes is a URI. Go there
                    webBrowserReleaseNotes.Navigate(releaseNotes);
                }
                else if (releaseNotes.Contains(_optionsFolderName) || releaseNotes.Contains(_optionDescriptionFolderName))
                {
                    string descriptionFile = Path.GetFileName(releaseNotes);
                    string descriptionPath = Path.GetDirectoryName(releaseNotes);

                    DirectoryInfo objDesPathInfo = new DirectoryInfo(descriptionPath);
                    string parentFolderName = objDesPathInfo.Name;

                    // As in ShowDescription, offline workflows keep the path from "Options"
                    // onward, and all others keep it from "OptionDescriptions" onward.
                    if (_optionPageModel.WorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                        _optionPageModel.WorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                    {
                        parentFolderName = releaseNotes.Substring(releaseNotes.IndexOf(_optionsFolderName));
                    }
                    else
                    {
                        parentFolderName = releaseNotes.Substring(releaseNotes.IndexOf(_optionDescriptionFolderName));
                    }
                    string offlinePath = Path.Combine(Application.StartupPath, parentFolderName);

                    if (File.Exists(offlinePath))
                    {
                        webBrowserReleaseNotes.Navigate(offlinePath);
                    }
                }
                else if (releaseNotesStringType == DescriptionStringType.Text)
                {
                    string htmlText = "<HTML> " +
                       "<body>" +
                       "<p><font size=\"2\" face=\"Microsoft Sans Serif\">" +
                       releaseNotes +
                       "</p>" +
                       " </body></HTML>";

                    webBrowserReleaseNotes.DocumentText = htmlText;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the node's PackageDetails from its component children and binds them to the
        /// grid. Only children whose exact type is CompXmlTreeModelNode count, so subclasses are
        /// skipped. Setup and installed versions come from the version checker or, in the offline
        /// additional-tools workflow, from PackageDescriptionXmlCache.
        /// </summary>
        private void ShowPackagesDetails(IXmlTreeModelNode selectedOptionNode)
        {
            try
            {
                IInstallerComponent localPackageInfo = null;
                // A fresh collection on every call keeps repeated tab switches from duplicating
                // rows.
                selectedOptionNode.PackageDetails = new System.Collections.ObjectModel.Collection<PackageDetail>();

                IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
                // With no component children the grid's DataContext is left unchanged, so it still
                // shows the earlier list.
                if (selectedOptionNode.Children != null && selectedOptionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    List<IXmlTreeModelNode> packages = selectedOptionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));

                    foreach (var pkg in packages)
                    {
                        var localPackage = new PackageDetail();
                        localPackage.Description = pkg.Description;
                        
                        // A failure on one package is logged and that package is skipped; the
                        // others are still listed.
                        try
                        {
                            // The installed-state query runs in every workflow, though the offline
                            // additional-tools branch below does not read its result.
                            var result = versionChecker.CheckIfComponentInstalled(pkg.ID.ToString(), pkg.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

                            // This branch takes both versions from the cached component
                            // description; a null entry yields empty strings.
                            if (_optionPageModel.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                            {
                                localPackageInfo = PackageDescriptionXmlCache.GetComponentDocument(pkg.ID, pkg.Version, false);
                                localPackage.SetupVersion = localPackageInfo != null ? localPackageInfo.Version : string.Empty;
                                localPackage.InstalledVersion = localPackageInfo != null ? localPackageInfo.CompInstalledVersion : string.Empty;
                            }
                            else if (result != null)
                            {
                                localPackage.SetupVersion = !string.IsNullOrEmpty(result.GetCompInstallData.CompDescVersion) ? result.GetCompInstallData.CompDescVersion : string.Empty;
                                // The installed version stays empty when the status is
                                // NotInstalled or no installed version is recorded.
                                localPackage.InstalledVersion = result.GetCompInstallData.CompInstalledProductVersion != null && result.CompInstallStatus != ComponentInstalledStatus.NotInstalled ? result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                            }

                            // Drops the trailing version from the display name. For Name "Pkg 1.2"
                            // and Version "1.2": Remove(7 - 3) gives "Pkg ", and TrimEnd gives
                            // "Pkg". The last Version.Length characters are cut whenever the
                            // version occurs anywhere in the name.
                            localPackage.PackageName = pkg.Name.Contains(pkg.Version)
                                ? pkg.Name.Remove(pkg.Name.Length - pkg.Version.Length).TrimEnd(' ')
                                : pkg.Name;

                            // A status icon is computed only when the package has none yet, so it
                            // is added once and reused on later calls. It also requires
                            // localPackageInfo, which only the offline branch assigns.
                            if (pkg.ImgNamesList.Count == 0 && localPackageInfo != null)
                            {
                                //Compare version and display a icon
                                //If installed version and setup version not null and setup version > Installed version then UpdateVersion Icon else It should be UpToDate
                                int versionCompareResult = !string.IsNullOrEmpty(localPackage.SetupVersion) && !string.IsNullOrEmpty(localPackage.InstalledVersion)
                                   ? VersionComparer.CompareVersionStrings(localPackage.InstalledVersion, localPackage.SetupVersion)
                                   : -2;

                                // 0 maps to UpToDate and -2 to NotInstalled; a positive result
                                // maps to NewVersion and a negative one to UpdateRequired.
                                string versionStatusIcon = versionCompareResult == 0 ? "UpToDate"
                                    : versionCompareResult == -2 ? "NotInstalled"
                                    : versionCompareResult > 0 ? "NewVersion"
                                    : versionCompareResult < 0 ? "UpdateRequired"
                                    : string.Empty;
                                pkg.ImgNamesList.Add(versionStatusIcon);
                            }


                            // Copies the icon names so the grid row gets its own list.
                            localPackage.State = pkg.ImgNamesList.ToList();
                            selectedOptionNode.PackageDetails.Add(localPackage);

                        }
                        catch (Exception ex)
                        {
                            Log.Detailed.LogInformation("Error while displaying packages tab. {0}", ex.Message);
                        }
                    }
                    // Binds after the loop, so the grid shows every package that did not fail.
                    packageDetailsControl2.DataGridListView.DataContext = selectedOptionNode.PackageDetails;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }
        }

        /// <summary>
        /// Runs when the control loads. It reloads the combo and tree, rebuilds the controller's
        /// option lists, and binds the WPF tree. The previous-profile list is shown only for a
        /// DriveApplicationBuilderSpecificAction with a non-empty PrevABProfilesXmlTreeModel;
        /// otherwise its expander is collapsed.
        /// </summary>
        void OptionsPageView_Load(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                // LoadUIData already ran in the constructor; running it again here reloads from
                // the model's current state. By now the combo may have a parent, so the reset
                // popup can appear.
                LoadUIData();
                this.Controller.SetAllOptionsList();
                SetTreeViewSource();

                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction
                    && _optionPageModel.PrevABProfilesXmlTreeModel != null
                    && _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes != null
                    && _optionPageModel.PrevABProfilesXmlTreeModel.XmlModelNodes.Any())
                {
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
                // Runs in finally so the action text refreshes even if loading failed.
                Controller.ShowUpdatedActionDescription();
            }
        }

        /// <summary>
        /// Binds the WPF tree to the option model's nodes.
        /// </summary>
        private void SetTreeViewSource()
        {
            try
            {
                optionTreeView.DataContext = _optionPageModel.XmlTvModel.XmlModelNodes;

                // Assigning an empty list first clears the tree before the new list is bound.
                optionTreeView.tree.ItemsSource = new List<IXmlTreeModelNode>();
                // ToList binds a snapshot, so nodes added to the model later appear only after
                // this method runs again.
                optionTreeView.tree.ItemsSource = _optionPageModel.XmlTvModel.XmlModelNodes.ToList();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to set source to tree view. ", ex);
            }
        }

        /// <summary>
        /// Binds the previous-profile list in the same clear-then-snapshot way as
        /// SetTreeViewSource.
        /// </summary>
        void SetPrevABProfilesXmlTreeSource()
        {
            try
            {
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
        /// Handles the SelectedIndexChanged of cmbOptionSet. Changes the item set tree view.
        /// </summary>
        private void cmbOptionSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns early when the model already has this index, so no save or reload happens.
            if (_optionPageModel.SelectedOptionSetIndex.Equals(cmbOptionSet.SelectedIndex))
                return;

            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                if (_optionPageModel.SelectedOptionSetIndex == cmbOptionSet.SelectedIndex)
                    return;

                // Saving must come before the index changes. SaveUIData writes into
                // cmbOptionSet.Items at the model's index, which must still be the old set. For a
                // switch from 0 to 1, item 0 is saved, the tree is loaded, and only then does the
                // index become 1.
                SaveUIData();

                Controller.LoadXmlTreeViewControl();

                _optionPageModel.SelectedOptionSetIndex = cmbOptionSet.SelectedIndex;

                // The new set's checked options may change whether Next is allowed.
                _optionPageModel.SetPageFooterBehavior();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load selected OptionSet in combobox!", ex);
            }
        }

        /// <summary>
        /// Passes the tree view as sender so ShowSelectedTabInfo can pick up its selected item.
        /// </summary>
        void optionTreeView_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }
        #endregion

        #region IWizardPageView Members

        public AbstractPageModel Model
        {
            get
            {
                return _optionPageModel;
            }
        }

        /// <summary>
        /// Refills the combo from CurrentOptionSetXmlInfo, selects the model's set, reloads the
        /// tree and loads the previous AB profiles model.
        /// </summary>
        public void LoadUIData()
        {
            cmbOptionSet.Items.Clear();

            _optionPageModel.CurrentOptionSetXmlInfo.ToList().ForEach(optionSetInfo =>
            {
                cmbOptionSet.Items.Add(optionSetInfo);
            });

            // Detaching before setting SelectedIndex keeps the change handler from saving and
            // reloading. Detaching also removes the designer's subscription, so re-attaching below
            // leaves exactly one.
            cmbOptionSet.SelectedIndexChanged -= new System.EventHandler(this.cmbOptionSet_SelectedIndexChanged);
            if (cmbOptionSet.Items.Count > 0)
            {
                // SelectedOptionSetIndex must be a valid item index; WinForms throws
                // ArgumentOutOfRangeException otherwise.
                cmbOptionSet.SelectedIndex = _optionPageModel.SelectedOptionSetIndex;
            }
            // The combo has no parent during the constructor's call, and never gets one in the
            // single-set layout, so the reset popup shows only after it has been placed.
            if (cmbOptionSet.Parent != null)
            {
                Utility.ShowPopupMessage(cmbOptionSet, cmbOptionSet.Cursor.HotSpot, "Resets to default value!", xmlTvOption.Model != null);
            }
            Controller.LoadXmlTreeViewControl();

            cmbOptionSet.SelectedIndexChanged += new System.EventHandler(this.cmbOptionSet_SelectedIndexChanged);

            Controller.LoadOldAbProfilesModel();
        }

        /// <summary>
        /// Persists the tree into the current option set; it does nothing while the tree has no
        /// model.
        /// </summary>
        public void SaveUIData()
        {
            if (xmlTvOption.Model != null)
            {
                xmlTvOption.Model.GetAllOptions().ToList()
                                .ForEach(x =>
                                {
                                    // An option counts here when it is checked, has no component
                                    // children and has at least one checked option child. Such an
                                    // option has its own check cleared via SetIsCheckedToFalse
                                    // before saving.
                                    if (x.IsChecked && x.Children != null
                                        && !x.Children.Any(y => y.GetType() == typeof(CompXmlTreeModelNode))
                                        && x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode) && y.IsChecked))
                                    {
                                        ((OptionXmlTreeModelNode)x).SetIsCheckedToFalse();
                                    }
                                });

                // Serializes in Install mode before the next steps read OptionSetXmlInfo.
                xmlTvOption.Model.SaveAsXmlRawData(InstallationMode.Install);

                Controller.UpdateCurrentOptionSetXmlInfo(xmlTvOption.Model.OptionSetXmlInfo);

                // Replaces the combo entry at the model's current index with the saved info, so
                // the combo keeps the same objects the controller holds.
                cmbOptionSet.Items[_optionPageModel.SelectedOptionSetIndex] = xmlTvOption.Model.OptionSetXmlInfo;
                Controller.SaveOptionData();
            }
        }
        #endregion
        /// <summary>
        /// Here the sender is the TabControl, not the tree, so ShowSelectedTabInfo falls back to
        /// the stored _selectedTreeNode.
        /// </summary>
        private void opnTabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowSelectedTabInfo(sender, e);
        }

        /// <summary>
        /// Fills the active tab for the current node; it does nothing until some node has been
        /// selected or checked.
        /// </summary>
        private void ShowSelectedTabInfo(object sender, System.EventArgs e)
        {
            try
            {
                OptionTreeView tv = sender as OptionTreeView;
                //This event will be raised in fashion IsselectedItemUpdated during save operation.
                if (tv != null && tv.tree != null && tv.tree.SelectedItem != null)
                {
                    // Updates the stored node only when the sender is the tree and it has a
                    // selection.
                    _selectedTreeNode = tv.tree.SelectedItem as IXmlTreeModelNode;
                }
                if (_selectedTreeNode == null)
                {
                    return;
                }

                // Dispatches on the tab's Tag; these strings must match the Tags set in
                // InitializeComponent, and any other Tag shows nothing.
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
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components; base.Dispose then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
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
