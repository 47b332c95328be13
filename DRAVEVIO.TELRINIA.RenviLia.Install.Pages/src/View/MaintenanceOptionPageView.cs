/*
 * Lets the user pick an option set in the combo box and shows that set's XML tree in two views: a
 * WinForms tree (xmlTvOption) that handles check toggling, and a WPF tree hosted in an ElementHost
 * (customeTreeView1) that drives the details tabs. The Load handler calls LoadUIData, which fills
 * the combo and then LoadXmlTreeViewControl, which rebuilds model.XmlTvModel and binds both trees
 * to it. Changing the combo saves the current tree through SaveUIData before switching the index
 * and reloading. The WPF selection handler stores the selected node in selectedTreeNode, and the
 * tab-change handler reuses it to fill the description, release notes or packages tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlView;
using DRAVEVIO.TELRINIA.RenviLiaLogging;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using PackageDetail = DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel.PackageDetail;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View {
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
    using System.Linq;
    /// <summary>
    /// Provides the user interaction for selecting optional parts of the product
    /// to be installed.
    /// </summary>
    public partial class MaintenanceOptionPageView : UserControl {

        /// <summary>
        /// Page data passed in by the constructor and read by every handler; its XmlTvModel is
        /// replaced each time LoadXmlTreeViewControl runs.
        /// </summary>
        private OptionsPageModel model       = null;
        /// <summary>
        /// Last item selected in the WPF tree, written by both WPF handlers; while it is null the
        /// tab-change handler fills nothing.
        /// </summary>
        object selectedTreeNode = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenanceOptionPageView"/> class.
        /// </summary>
        /// <param name="pageData">Page data.</param>
        public MaintenanceOptionPageView(OptionsPageModel pageData) {
            model = pageData;
            InitializeComponent();
            // Subscriptions follow InitializeComponent because customeTreeView1 is only created
            // there.
            this.customeTreeView1.SelectionChanged += new System.Windows.RoutedEventHandler(customeTreeView_SelectionChanged);
            customeTreeView1.Checked += new System.Windows.RoutedEventHandler(customeTreeView_Checked);
        }

        /// <summary>
        /// Fills the selected node's AllOptionsList only when it is still null, so each node is
        /// computed at most once; an empty dependency list or a swallowed exception leaves an
        /// empty, non-null list that is never recomputed.
        /// </summary>
        private void customeTreeView_Checked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            var treeView = sender as CustomeTreeView;
            // Uses the tree's current SelectedItem, not an item taken from the event arguments,
            // and shares it through selectedTreeNode.
            selectedTreeNode = (treeView.tree.SelectedItem);
            if ((selectedTreeNode as IXmlTreeModelNode).AllOptionsList == null)
                {
                    (selectedTreeNode as IXmlTreeModelNode).AllOptionsList = new List<IXmlTreeModelNode>();

                    try
                    {
                        if ((selectedTreeNode as IXmlTreeModelNode).OptionDependencyGuidList.Count > 0)
                        {
                            // Each pass overwrites AllOptionsList, so with several top-level items
                            // only the result for the last one remains.
                            foreach (var item in treeView.tree.Items)
                            {
                                var topLevelNode = (item as IXmlTreeModelNode);

                                // The controller searches the top-level item's children for nodes
                                // of type OptionXmlTreeModelNode.
                                var subOptions =
                                    model.Controller.FindAllXmlTreeModelNodes(typeof(OptionXmlTreeModelNode),
                                        topLevelNode.Children.ToList()).ToList();

                                (selectedTreeNode as IXmlTreeModelNode).AllOptionsList = subOptions;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
        }

        /// <summary>
        /// Load option page's xmlTreeView control
        /// </summary>
        private void LoadXmlTreeViewControl() {
            // Requires a selected combo item whose Tag holds the option set XML, and at least one
            // root node, because XmlModelNodes[0] is read unguarded below.
            model.XmlTvModel = new XmlTreeModel();
			model.XmlTvModel.LoadFromXmlData(((OptionSetXmlModel)this.cmbOptionSet.SelectedItem).Tag.ToString(),
		                                     InstallationMode.Maintenance, null);
            // Both trees show the same model: the WinForms tree filtered to options, and the WPF
            // tree bound to the first root.
            this.xmlTvOption.LoadTreeView(model.XmlTvModel, XmlTreeViewFilterTypes.Option);
            customeTreeView1.DataContext= model.XmlTvModel.XmlModelNodes[0];

            model.XmlTvModel.XmlModelNodes[0].AllOptionsList = new List<IXmlTreeModelNode>();

            // Gives the first root the full list of option nodes under its children, just as the
            // Load handler does.
            model.XmlTvModel.XmlModelNodes[0].AllOptionsList =
                model.Controller.FindAllXmlTreeModelNodes(typeof(OptionXmlTreeModelNode), model.XmlTvModel.XmlModelNodes[0].Children.ToList()).ToList();

//Flush out existing members in the treeview
          
            customeTreeView1.tree.ItemsSource =    new List<IXmlTreeModelNode>();
            // ToList creates a new list on each call, so the control gets a fresh source that
            // reflects the reloaded model.
            customeTreeView1.tree.ItemsSource = model.XmlTvModel.XmlModelNodes.ToList();

            (model.XmlTvModel.XmlModelNodes[0] as IXmlTreeModelNode).IsSelected = true;

            // Runs after the new model is bound so the footer reflects the newly loaded check
            // states.
            model.SetPageFooterBehavior();
        }

        /// <summary>
        /// Classifies the description text: a file path or URI is opened in the browser, plain text
        /// is wrapped in minimal HTML, and any other type leaves the browser as it was. A null node
        /// or description ends in the catch and is only logged.
        /// </summary>
        private void ShowDescription(object node) {
            try { string desc                   = (node as IXmlTreeModelNode).Description;
                DescriptionStringType descType = InstallerDataMgr.Instance.CheckDescriptionStringType(desc);
                if (descType == DescriptionStringType.FilePath ||
                    descType == DescriptionStringType.UriPath) {
                    webBrowserDescription.Navigate(desc);
                }
                else if (descType == DescriptionStringType.String) {
                    // The text is inserted unescaped, so any markup in it is rendered as HTML.
                    string htmlContent = "<HTML> <body><p><font size=\"2\" face=\"Microsoft Sans Serif\">" 
                                                + desc + "</p> </body></HTML>";
                    webBrowserDescription.DocumentText = htmlContent;
                }
            }
            catch (Exception ex) {
                Log.Detailed.LogInformation(ex.Message);
            }
        }
                

		/// <summary>
		/// Same handling as ShowDescription, but reads ReleaseNotes and writes to the release notes
		/// browser.
		/// </summary>
		private void ReleaseNotes(object node) {
            try { string releaseNotes        = (node as IXmlTreeModelNode).ReleaseNotes;
                DescriptionStringType releaseNotesType = InstallerDataMgr.Instance.CheckDescriptionStringType(releaseNotes);
                if (releaseNotesType == DescriptionStringType.FilePath ||
                    releaseNotesType == DescriptionStringType.UriPath) {
                    webBrowserReleaseNotes.Navigate(releaseNotes);
                }
                else if (releaseNotesType == DescriptionStringType.String) {
                    string htmlContent = "<HTML> <body><p><font size=\"2\" face=\"Microsoft Sans Serif\">"
                            + releaseNotes + "</p> </body></HTML>";
                    webBrowserReleaseNotes.DocumentText = htmlContent;
                }
            }
            catch (Exception ex) {
                Log.Detailed.LogInformation(ex.Message);
            }
		}

			/// <summary>
			/// Rebuilds the node's PackageDetails on every call, with one entry per direct child
			/// whose runtime type is exactly CompXmlTreeModelNode; subclasses fail the GetType
			/// comparison.
			/// </summary>
			private void Packages(object node)
        {
            try
            {
                
                (node as IXmlTreeModelNode).PackageDetails = new Collection<PackageDetail>();
				var versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

                var child = (node as IXmlTreeModelNode).Children.ToList().FindAll(
                    delegate(IXmlTreeModelNode c)
                    {
                        return c.GetType() == typeof(CompXmlTreeModelNode);
                    });
                foreach (var c in child)
                {
                    var packageDetail = new PackageDetail();
                    packageDetail.Description = (c.Description);
						try
						{
							 // If the version check throws, the entry keeps its description, name
							 // and state but has no version values.
							 var versionCheckResult = versionChecker.CheckIfComponentInstalled(c.ID.ToString(), c.Version, InstallerDataMgr.Instance.ABVersionDescriptionFilePath, false);
								// A null or empty description version becomes string.Empty.
								packageDetail.SetupVersion = (!string.IsNullOrEmpty(versionCheckResult.GetCompInstallData.CompDescVersion)) ? versionCheckResult.GetCompInstallData.CompDescVersion : string.Empty;
                                packageDetail.InstalledVersion = versionCheckResult.GetCompInstallData.CompInstalledProductVersion.ToString();
						}
                        catch (Exception)
                        {
                        }
                    // Removes the version suffix from the name, e.g. Name "Runtime 2.1" with
                    // Version "2.1" gives Remove(11 - 3 = 8) = "Runtime ", trimmed to "Runtime".
                    // An empty Version counts as contained and removes nothing.
                    if (c.Name.Contains(c.Version))
                    {
                        packageDetail.PackageName = c.Name.Remove(c.Name.Length - c.Version.Length).TrimEnd(' ');
                    }
                    else
                    {
                        packageDetail.PackageName = c.Name;
                    }
                    packageDetail.State = c.ImgNamesList.ToList();
                    (node as IXmlTreeModelNode).PackageDetails.Add(packageDetail);

                }
                 
                     // Binding happens only after the loop; if anything above throws, the list
                     // view keeps its previous source.
                     packageDetails1.lineItemListView.ItemsSource = (node as IXmlTreeModelNode).PackageDetails;
               
                
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }
		}

        /// <summary>
        /// Option Page's Load event handler
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void OptionsPageView_Load(object sender, EventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try {
                // LoadUIData has already bound the trees through LoadXmlTreeViewControl; the lines
                // below repeat that binding and the AllOptionsList setup.
                LoadUIData();
                
                 this.customeTreeView1.DataContext = (model.XmlTvModel.XmlModelNodes[0]);
            this.customeTreeView1.tree.ItemsSource =new List<IXmlTreeModelNode>();
                this.customeTreeView1.tree.ItemsSource = model.XmlTvModel.XmlModelNodes.ToList();

              model.XmlTvModel.XmlModelNodes[0].AllOptionsList = new List<IXmlTreeModelNode>();

                model.XmlTvModel.XmlModelNodes[0].AllOptionsList =
                    model.Controller.FindAllXmlTreeModelNodes(typeof(OptionXmlTreeModelNode),
                        model.XmlTvModel.XmlModelNodes[0].Children.ToList()).ToList();
              
            }
            catch (Exception ex) {
                // Any failure in loading is passed to HandleException with this message rather
                // than being rethrown.
                Log.Detailed.HandleException("Failed to load options page view!", ex);
            }
        }

        /// <summary>
        /// Event handler for OptionSet combobox changed event
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void cmbOptionSet_SelectedIndexChanged(object sender, EventArgs e) {
			// LoadUIData detaches this handler while it sets SelectedIndex, so only a real user
			// change reaches this point.
			if (!model.SelectedOptionSetIndex.Equals(this.cmbOptionSet.SelectedIndex)) {
				Log.Detailed.Require(e != null);
				Log.Detailed.Require(sender != null);

				try {
					if (model.SelectedOptionSetIndex != this.cmbOptionSet.SelectedIndex) {
						// Must run before the index update: SaveUIData writes into
						// Items[model.SelectedOptionSetIndex], which at this point is still the
						// previous set's slot.
						SaveUIData();
						model.SelectedOptionSetIndex = this.cmbOptionSet.SelectedIndex;
						LoadXmlTreeViewControl();
						model.SetPageFooterBehavior();
					}
				}
				catch (Exception ex) {
					Log.Detailed.HandleException("Failed to load selected OptionSet in combobox!", ex);
				}
			}
        }

        /// <summary>
        /// Treeview node clicked event handler, untoggle selected node's checkstate
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void xmlTvOption_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try {
                // e.X left of the node bounds means the click hit the state image, not the label.
                // A set IsNodeExpandedOrCollapsed means the click came from expanding or
                // collapsing, and the NoneDisplay and UncheckableNone states cannot be toggled.
                if (e.X < e.Node.Bounds.X && this.xmlTvOption.IsDisplayCheckBox &&
                    !this.xmlTvOption.IsNodeExpandedOrCollapsed &&
                    (e.Node.StateImageIndex != (int)XmlTreeModelNodeCheckStateTypes.NoneDisplay) &&
                    (e.Node.StateImageIndex != (int)XmlTreeModelNodeCheckStateTypes.UncheckableNone)) {
                    this.xmlTvOption.UpdateSelectedNodeCheckState(e.Node);
                    // Refreshes the footer only when the Next state would change, e.g.
                    // IsEnableNextBtn false while no node is left Unchecked makes NotContains
                    // true, so the two differ.
                    if (model.IsEnableNextBtn != this.xmlTvOption.Model.NotContains(XmlTreeModelNodeCheckStateTypes.Uncheck)) {
                        model.SetPageFooterBehavior();
                    }
                }
                // Cleared after every click so the next click is judged on its own.
                this.xmlTvOption.IsNodeExpandedOrCollapsed = false;
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to update selected node checkstate!", ex);
            }
        }

        /// <summary>
        /// Treeview node double clicked event handler, untoggle selected node's checkstate
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void xmlTvOption_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            // Unlike the single click, a double click has no position check, so it toggles from
            // anywhere on the node.
            try {
                if (this.xmlTvOption.IsDisplayCheckBox && !this.xmlTvOption.IsNodeExpandedOrCollapsed &&
                    (e.Node.StateImageIndex != (int)XmlTreeModelNodeCheckStateTypes.NoneDisplay) &&
                    (e.Node.StateImageIndex != (int)XmlTreeModelNodeCheckStateTypes.UncheckableNone)) {
                    this.xmlTvOption.UpdateSelectedNodeCheckState(e.Node);
                }
                this.xmlTvOption.IsNodeExpandedOrCollapsed = false;
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to update selected node checkstate!", ex);
            }
        }

        /// <summary>
        /// Tree node before expand event handler
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void xmlTvOption_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try {
                // Marks the coming mouse click as part of an expand, so the click handlers skip
                // toggling.
                this.xmlTvOption.IsNodeExpandedOrCollapsed = true;
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to expand selected tree node!", ex);
            }
        }

        /// <summary>
        /// Tree node before collapse event handler
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        private void xmlTvOption_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try {
                // Same flag as for expand, so a collapse click does not toggle the check state.
                this.xmlTvOption.IsNodeExpandedOrCollapsed = true;
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to collapse selected tree node!", ex);
            }
        }
        /// <summary>
        /// Tree node after select event handler, update feature description accordingly
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">Event arguments</param>
        void customeTreeView_SelectionChanged(System.Object sender, System.Windows.RoutedEventArgs e) {
           
            var treeView = sender as CustomeTreeView;
            selectedTreeNode = (treeView.tree.SelectedItem);
            try {
                if (selectedTreeNode != null)
                {
                    // Chooses what to show by the prefix of the selected tab's caption, which is
                    // set from resources; a caption that matches none of the three prefixes fills
                    // nothing.
                    if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Software Package Description")) ShowDescription(selectedTreeNode);
                    else if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Release Notes")) ReleaseNotes(selectedTreeNode);
                    else if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Packages")) Packages(selectedTreeNode);
                }
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }
        private void xmlTvOption_AfterSelect(object sender, TreeViewEventArgs e) {
        }
        #region IAbstractPageView
        /// <summary>
        /// Gets the model for this view
        /// </summary>
        public AbstractPageModel Model {
            // Exposes the OptionsPageModel given to the constructor as its base type.
            get { return model; }
        }

        /// <summary>
        /// Load user interface data
        /// </summary>
        public void LoadUIData() {
            // Refills the combo from the model, then sets SelectedIndex with the change handler
            // detached so that no save or reload runs. It loads the tree explicitly and reattaches
            // the handler afterwards.
            this.cmbOptionSet.Items.Clear();	
            model.CurrentOptionSetXmlInfo.ToList().ForEach(delegate(OptionSetXmlModel optionSetInfo) {
                this.cmbOptionSet.Items.Add(optionSetInfo);
            });
            this.cmbOptionSet.SelectedIndexChanged -= cmbOptionSet_SelectedIndexChanged;
            // An index outside the refilled items makes this setter throw, and the Load handler
            // catches and handles it.
            this.cmbOptionSet.SelectedIndex = model.SelectedOptionSetIndex;
            // The last argument is true only when the WinForms tree already holds a model, that
            // is, on a reload.
            DRAVEVIO.TELRINIA.RenviLia.Utilities.Utility.ShowPopupMessage(this.cmbOptionSet, this.cmbOptionSet.Cursor.HotSpot, "Resets to default value!", (null != this.xmlTvOption.Model));
            LoadXmlTreeViewControl();
            this.cmbOptionSet.SelectedIndexChanged += new System.EventHandler(this.cmbOptionSet_SelectedIndexChanged);
        }

        /// <summary>
        /// Save user interface data
        /// </summary>
        public void SaveUIData() {
            // Does nothing until a tree has been loaded. Otherwise it serializes the tree in
            // maintenance mode, passes the updated info to the controller and replaces the combo
            // item so that a later reload reads its Tag.
            if (null != this.xmlTvOption.Model) {
                this.xmlTvOption.Model.SaveAsXmlRawData(InstallationMode.Maintenance, false);
                model.Controller.UpdateCurrentOptionSetXmlInfo(this.xmlTvOption.Model.OptionSetXmlInfo);
                this.cmbOptionSet.Items[model.SelectedOptionSetIndex] = this.xmlTvOption.Model.OptionSetXmlInfo;
            }
        }
        #endregion

        /// <summary>
        /// Redraws the newly chosen tab for the last selected node; the Packages tab rebuilds its
        /// list on every switch.
        /// </summary>
        private void opnTabCtrl_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (selectedTreeNode != null)
                {
                    if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Software Package Description")) ShowDescription(selectedTreeNode);
                    else if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Release Notes")) ReleaseNotes(selectedTreeNode);
                    else if (this.opnTabCtrl.SelectedTab.Text.StartsWith("Packages")) Packages(selectedTreeNode);
                }
            }
            catch (Exception ex) {
                Log.Detailed.HandleException("Failed to display selected tree node description!", ex);
            }
        }
    }
}
