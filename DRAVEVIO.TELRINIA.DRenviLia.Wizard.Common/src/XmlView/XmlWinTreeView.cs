/*
 * Shows an XmlTreeModel as a WinForms tree in which each TreeNode's Tag holds its
 * IXmlTreeModelNode. LoadTreeView must run first: it stores the model and filter, installs either
 * check-state images or status images, subscribes to the model's two change events and builds the
 * nodes recursively through GetRawTreeViewNode. Node images are chosen by casting the enum value
 * to int, and each image list is filled in Enum.GetValues order, with None getting no image.
 * UpdateSelectedNodeCheckState and UpdateTreeViewNodeStatus set a node's image and then pass the
 * value to the model, and the two event handlers bring the images of related nodes back in line
 * with the model.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.Properties;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView
{
    public partial class XmlWinTreeView : TreeView, IXmlTreeView<TreeNode>
    {
        /// <summary>
        /// Double buffering, together with doing all painting in WM_PAINT, reduces flicker when
        /// many node images change at once. UpdateStyles applies the new styles to the control.
        /// </summary>
        public XmlWinTreeView()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();
        }
        
        #region EVENT_HANDLERS

        /// <summary>
        /// Acts only when the changed model node is the Tag of the currently selected tree node;
        /// for any other node the event is ignored. The == is a reference comparison through the
        /// interface, so the exact model object must be the Tag. It then re-reads NodeCheckState
        /// from the model for every descendant and every ancestor of that node, but not for the
        /// node itself.
        /// </summary>
        private void Model_OnXmlTreeModelNodeStateChanged(object sender, XmlTreeModelNodeStateChangedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                if (null != this.SelectedNode && null != e.XmlModelNodeInfo && (IXmlTreeModelNode)this.SelectedNode.Tag == e.XmlModelNodeInfo)
                {
                    this.BeginUpdate();
                    UpdateChildNodesCheckState(this.SelectedNode);
                    UpdateParentNodesCheckState(this.SelectedNode);
                    this.EndUpdate();
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Unable to update selected node checkstate!", exception);
            }
        }

        /// <summary>
        /// Refreshes only the ancestors of the node whose status changed. The node's own image is
        /// left as it is, because UpdateTreeViewNodeStatus sets it before it updates the model.
        /// </summary>
        private void Model_OnXmlTreeModelNodeStatusChanged(object sender, XmlTreeModelNodeStatusChangedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                if (null != e.XmlModelNodeInfo)
                {
                    TreeNode[] tvNodes = this.FindTreeViewNode(e.XmlModelNodeInfo);
                    // If execution passes this check with no match, tvNodes[0] throws
                    // IndexOutOfRangeException and the catch below logs it. With several matches,
                    // only the ancestors of the first match are refreshed.
                    Log.Detailed.Require(1 == tvNodes.Length, "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");

                    this.BeginUpdate();
                    UpdateParentNodesStatus(tvNodes[0]);
                    this.EndUpdate();
                }

            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException("Unable to update selected node checkstate!", exception);
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Walks upward from the parent until Parent is null, copying each model node's Status into
        /// both image indexes. For a node three levels deep, the parent, the grandparent and the
        /// root are updated, in that order.
        /// </summary>
        private static void UpdateParentNodesStatus(TreeNode tvNode)
        {
            Log.Detailed.Require(null != tvNode);

            TreeNode parentNode = tvNode.Parent;
            while (null != parentNode)
            {
                IXmlTreeModelNode xmlTreeModelNode = (IXmlTreeModelNode)parentNode.Tag;
                // Assigns only when the value differs, so unchanged ancestors are not touched.
                if (parentNode.ImageIndex != (int)xmlTreeModelNode.Status)
                {
                    parentNode.ImageIndex = (int)xmlTreeModelNode.Status;
                    parentNode.SelectedImageIndex = (int)xmlTreeModelNode.Status;
                }

                parentNode = parentNode.Parent;
            }
        }

        /// <summary>
        /// Walks the ancestors in the same way as UpdateParentNodesStatus, but copies
        /// NodeCheckState into StateImageIndex.
        /// </summary>
        private static void UpdateParentNodesCheckState(TreeNode tvNode)
        {
            Log.Detailed.Require(null != tvNode);

            TreeNode parentNode = tvNode.Parent;
            while (null != parentNode)
            {
                IXmlTreeModelNode xmlTreeModelNode = (IXmlTreeModelNode)parentNode.Tag;
                if (parentNode.StateImageIndex != (int)xmlTreeModelNode.NodeCheckState)
                {
                    parentNode.StateImageIndex = (int)xmlTreeModelNode.NodeCheckState;
                }

                parentNode = parentNode.Parent;
            }
        }
        
        /// <summary>
        /// Recurses depth-first over every descendant, not the node itself, so the recursion is as
        /// deep as the subtree.
        /// </summary>
        private void UpdateChildNodesCheckState(TreeNode tvNode)
        {
            Log.Detailed.Require(null != tvNode);

            foreach (TreeNode tempNode in tvNode.Nodes)
            {
                IXmlTreeModelNode xmlTreeModelNode = (IXmlTreeModelNode)tempNode.Tag;
                if (tempNode.StateImageIndex != (int)xmlTreeModelNode.NodeCheckState)
                {
                    tempNode.StateImageIndex = (int)xmlTreeModelNode.NodeCheckState;
                }

                this.UpdateChildNodesCheckState(tempNode);
            }
        }

        #region StateImageList/CheckState

        /// <summary>
        /// Adds one image per check-state value, in enum order, skipping None. If anything throws,
        /// the partly filled list is disposed and the exception is rethrown, so only a completed
        /// list reaches the caller, who then owns it.
        /// </summary>
        private static ImageList GetTreeViewCheckStateImageList()
        {
            ImageList tvImageList = new ImageList();
            try
            {
                foreach (XmlTreeModelNodeCheckStateTypes xmlNodeCheckState in Enum.GetValues(typeof(XmlTreeModelNodeCheckStateTypes)))
                {
                    Image tempImage = null;
                    switch (xmlNodeCheckState)
                    {
                        case XmlTreeModelNodeCheckStateTypes.Unchecked:
                            tempImage = Resources.Unchecked;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.Checked:
                            tempImage = Resources.Checked;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.Indeterminate:
                            tempImage = Resources.Indeterminate_CheckState;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.AlwaysChecked:
                            tempImage = Resources.AlwaysChecked;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild:
                            tempImage = Resources.CheckedBothParentChild;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked:
                            tempImage = Resources.AlwaysUnchecked;
                            break;

                        case XmlTreeModelNodeCheckStateTypes.None:
                            break;

                        default:
                            // Reached only by an enum value that has no case above; no image is
                            // added for it.
                            Log.Detailed.Require(false, string.Format(System.Globalization.CultureInfo.CurrentUICulture, "The given xmlNodeCheckState: {0} is not handled programatically!", xmlNodeCheckState.ToString()));
                            break;
                    }

                    if (null != tempImage)
                    {
                        tvImageList.Images.Add(tempImage);
                    }
                }
            }
            catch
            {
                tvImageList.Dispose();
                throw;
            }

            return tvImageList;
        }

        #endregion
        #region StatusImageList/NodeStatus

        /// <summary>
        /// Builds the status image list the same way as the check-state list, with None again
        /// getting no image and the same dispose-and-rethrow handling on failure.
        /// </summary>
        private static ImageList GetTreeViewStatusImageList()
        {
            ImageList tvImageList = new ImageList();
            try
            {
                foreach (XmlTreeModelNodeStatusTypes xmlNodeStatus in Enum.GetValues(typeof(XmlTreeModelNodeStatusTypes)))
                {
                    Image tempImage = null;
                    switch (xmlNodeStatus)
                    {
                        case XmlTreeModelNodeStatusTypes.NotStarted:
                            tempImage = Resources.NotStarted;
                            break;

                        case XmlTreeModelNodeStatusTypes.Running:
                            tempImage = Resources.Running;
                            break;

                        case XmlTreeModelNodeStatusTypes.IndeterminateRunning:
                            tempImage = Resources.Indeterminate_Running;
                            break;

                        case XmlTreeModelNodeStatusTypes.Failed:
                            tempImage = Resources.Failed;
                            break;

                        case XmlTreeModelNodeStatusTypes.Success:
                            tempImage = Resources.Success;
                            break;

                        case XmlTreeModelNodeStatusTypes.Aborted:
                            tempImage = Resources.Aborted;
                            break;

                        case XmlTreeModelNodeStatusTypes.None:
                            break;

                        default:
                            Log.Detailed.Require(false, string.Format(System.Globalization.CultureInfo.CurrentUICulture, "The given xmlNodeStatus: {0} is not handled programatically!", xmlNodeStatus.ToString()));
                            break;
                    }

                    if (null != tempImage)
                    {
                        tvImageList.Images.Add(tempImage);
                    }
                }
            }
            catch
            {
                tvImageList.Dispose();
                throw;
            }

            return tvImageList;
        }

        #endregion

        #region IXMLTREEVIEW_MEMBERS
        
        /// <summary>
        /// The IXMLTreeModel for this treeview.
        /// </summary>
        public XmlTreeModel Model { get; private set; }
        /// <summary>
        /// The Filter applied for this treeview.
        /// </summary>
        public XmlTreeViewFilterTypes FilterType { get; private set; }
        /// <summary>
        /// Flag, indicates treeview should show "CheckBox" or "Status Icons".
        /// </summary>
        public bool IsDisplayCheckBox { get; set; }
        /// <summary>
        /// Flag, indicates whether node is expanded/collapsed.
        /// </summary>
        public bool IsNodeExpandedOrCollapsed { get; set; }

        /// <summary>
        /// Addes the nodes in model tree to GUI tree view.
        /// </summary>
        /// <param name="model">the model for tree view.</param>
        public void LoadTreeView(XmlTreeModel model, XmlTreeViewFilterTypes filterType)
        {
            // Must run before the Update, Find and one-argument GetRawTreeViewNode methods,
            // because they read Model and FilterType.
            Log.Detailed.Require(model != null);

            this.Model = model;
            this.FilterType = filterType;

            // Exactly one image list is installed, so IsDisplayCheckBox has to be set before this
            // call; changing it later has no effect until the tree is loaded again.
            this.StateImageList = this.IsDisplayCheckBox ? GetTreeViewCheckStateImageList() : null;
            this.ImageList = this.IsDisplayCheckBox ? null : GetTreeViewStatusImageList();

            // From here on, model changes call the two handlers above, including changes made
            // through this view's own update methods.
            this.Model.OnXmlTreeModelNodeStateChanged += new System.EventHandler<XmlTreeModelNodeStateChangedEventArgs>(Model_OnXmlTreeModelNodeStateChanged);
            this.Model.OnXmlTreeModelNodeStatusChanged += new System.EventHandler<XmlTreeModelNodeStatusChangedEventArgs>(Model_OnXmlTreeModelNodeStatusChanged);

            // The GUI tree view is drawn for given filter only.
            this.BeginUpdate();
            // Rebuilds the whole tree from the root model nodes. Roots rejected by the filter come
            // back null and are skipped, together with their entire subtrees.
            this.Nodes.Clear();

            model.XmlModelNodes.ToList().ForEach(xmlModelNode =>
                {
                    var node = GetRawTreeViewNode(xmlModelNode, this.FilterType);
                    if (node != null)
                    {
                        this.Nodes.Add(node);
                    }
                });

            // Expand all tree view nodes!
            this.ExpandAll();
            this.IsNodeExpandedOrCollapsed = false;
            this.EndUpdate();

            // Selects the first root, but only when the filter left at least one root; an empty
            // tree gets no selection.
            if (0 != this.Nodes.Count)
            {
                this.SelectedNode = this.Nodes[0];
            }
        }

        /// <summary>
        /// Updates the given SelectedTreeViewControl i.e. check state/UnChecked and its children accordingly.
        /// </summary>
        /// <param name="selectedTvNode">the node to update.</param>
        public void UpdateSelectedNodeCheckState(TreeNode selectedTvNode)
        {
            // Make sure the given node is in selected state and we need to follow below rules
            // 1. If the selectedTreeViewNode is unchecked then it makes the node to CHECKED
            // 2. Else if the selectedTreeViewNode is Indeterminate or has unchecked child nodes then it makes the node to CheckedBothParentChild
            // 3. Otherwise it makes the node to UNCHECK
            this.BeginUpdate();
            // The node is made the selected node first, because
            // Model_OnXmlTreeModelNodeStateChanged refreshes children and parents only for the
            // selected node's model object.
            this.SelectedNode = selectedTvNode;

            // Counts only direct children whose image is currently Unchecked; deeper descendants
            // are not inspected.
            int uncheckedChildNodesCount = selectedTvNode.Nodes.Cast<TreeNode>().ToList().FindAll(childNode => childNode.StateImageIndex == (int)XmlTreeModelNodeCheckStateTypes.Unchecked).Count;

            // A node that is Unchecked becomes Checked. Otherwise, a node with unchecked children,
            // or one that is Indeterminate, becomes CheckedBothParentChild, and anything else
            // becomes Unchecked. For example, a Checked node with 2 of 3 children Unchecked gives
            // a count of 2 and becomes CheckedBothParentChild, while a Checked node with no
            // unchecked children becomes Unchecked.
            selectedTvNode.StateImageIndex = (((int)XmlTreeModelNodeCheckStateTypes.Unchecked == selectedTvNode.StateImageIndex) ? (int)XmlTreeModelNodeCheckStateTypes.Checked : (((uncheckedChildNodesCount > 0) || ((int)XmlTreeModelNodeCheckStateTypes.Indeterminate == selectedTvNode.StateImageIndex)) ? (int)XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild : (int)XmlTreeModelNodeCheckStateTypes.Unchecked));
            // The model receives the value that was just written to StateImageIndex, so the view
            // and the model start from the same state.
            this.EndUpdate();

            // Update the TickState of underlying model!.
            this.Model.UpdateXmlTreeNodeCheckState((IXmlTreeModelNode)selectedTvNode.Tag, (XmlTreeModelNodeCheckStateTypes)selectedTvNode.StateImageIndex, this.FilterType);
        }

        /// <summary>
        /// Updates the given tvNode status and indents its parent accordingly.
        /// </summary>
        /// <param name="tvNode">the node to update.</param>
        /// <param name="xmlTreeNodeStatus">the status of node.</param>
        public void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            // Changing Node[x] image to TreeNodeStatus[x].
            this.BeginUpdate();
            // Both indexes are set so that the icon does not change when the node is selected. The
            // model is then given ImageIndex cast back to the enum, and if it raises its status
            // event, the ancestors are refreshed.
            tvNode.ImageIndex = (int)xmlTreeNodeStatus;
            tvNode.SelectedImageIndex = (int)xmlTreeNodeStatus;
            this.EndUpdate();

            // Update the underlying model.
            this.Model.UpdateXmlTreeNodeStatus((IXmlTreeModelNode) tvNode.Tag, (XmlTreeModelNodeStatusTypes)tvNode.ImageIndex, this.FilterType);
        }

        /// <summary>
        /// Find all Nodes[treeViewNode] for <seealso cref="IXmlTreeModelNode"/> xmlModelNode
        /// </summary>
        /// <param name="xmlModelNode">the IXmlTreeModelNode for which need to be find in tree view.</param>
        /// <returns>TreeViewNode[] i.e. all found nodes or empty array.</returns>
        public TreeNode[] FindTreeViewNode(IXmlTreeModelNode xmlModelNode)
        {
            // Flattens the tree in pre-order and compares each Tag to the model node by reference.
            // It returns an empty array when the node was filtered out or never loaded.
            return (from node in Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node))
                    where node.Tag == xmlModelNode
                    select node).ToArray();
        }


        public TreeNode[] FindTreeViewNode(IComponentInstallData xmlModelNode)
        {

            // Matches on the trimmed node name plus the trimmed version, against CompName plus the
            // trimmed installed version, or an empty string when that version is null. For
            // example, name "Core" with version "1.2" gives "Core1.2", which matches CompName
            // "Core" with installed version "1.2". CompName itself is not trimmed.
            return (from node in Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node))
                    where ((IXmlTreeModelNode)node.Tag).Name.Trim() + ((IXmlTreeModelNode)node.Tag).Version.ToString().Trim() ==
                        xmlModelNode.CompName + (xmlModelNode.CompInstalledProductVersion == null ? string.Empty : xmlModelNode.CompInstalledProductVersion.ToString().Trim())
                    select node).ToArray();
        }
        /// <summary>
        /// Find all Nodes[treeViewNode] for <seealso cref="IXmlTreeModelNode"/> based on the type specified.
        /// </summary>
        /// <param name="xmlTreeModelType">Type of IXmlTreeModelNode to find in tree view.</param>
        /// <returns>IList(TreeViewNode) i.e. all found nodes or empty array.</returns>
        public IList<TreeNode> FindAllTreeViewNodes(Type xmlTreeModelType)
        {
            // Compares exact runtime types, so nodes whose Tag is a subclass of xmlTreeModelType
            // are not returned.
            return (from node in Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node))
                    where xmlTreeModelType == node.Tag.GetType()
                    select node).ToList();
        }

        private IEnumerable<TreeNode> GetTreeViewNodeAndChildren(TreeNode tvNode)
        {
            // Lazily yields the node and then each child's subtree in pre-order; the sequence is
            // walked again every time it is enumerated.
            return new TreeNode[] { tvNode }.Concat(tvNode.Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node)));
        }

        public TreeNode GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode)
        {
            // Uses the filter from the last LoadTreeView, or the enum's default value if no load
            // has happened yet.
            return this.GetRawTreeViewNode(xmlModelNode, FilterType);
        }

        public TreeNode GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode, XmlTreeViewFilterTypes filterType)
        {
            TreeNode tvNode = null;
            bool isAcceptableNode = false;

            // All accepts every node, OptionsOnly accepts only nodes whose exact type is
            // OptionXmlTreeModelNode, and None accepts nothing. A rejected node returns null
            // without its children being visited, so an option under a rejected parent is never
            // shown.
            switch (filterType)
            {
                case XmlTreeViewFilterTypes.All:
                    isAcceptableNode = true;
                    break;

                case XmlTreeViewFilterTypes.OptionsOnly:
                    if (typeof(OptionXmlTreeModelNode) == xmlModelNode.GetType())
                    {
                        isAcceptableNode = true;
                    }
                    break;

                case XmlTreeViewFilterTypes.None:
                    break;

                default:
                    Log.Detailed.Require(false, string.Format(System.Globalization.CultureInfo.CurrentUICulture, "The given filterType: {0} is not handled programatically!", filterType.ToString()));
                    break;
            }

            if (isAcceptableNode)
            {
                // Tag keeps the model node, which every Find and Update method casts back from the
                // tree node.
                tvNode = new TreeNode()
                {
                    Text = xmlModelNode.Name,
                    StateImageIndex = (int)xmlModelNode.NodeCheckState,
                    ImageIndex = (int)xmlModelNode.Status,
                    SelectedImageIndex = (int)xmlModelNode.Status,
                    Tag = xmlModelNode
                };

                xmlModelNode.Children.ToList().ForEach(xmlChildModelNode =>
                {
                    var node = this.GetRawTreeViewNode(xmlChildModelNode, filterType);
                    if (node != null)
                    {
                        tvNode.Nodes.Add(node);
                    }
                });
            }

            return tvNode;
        }

        #endregion

        #endregion
    }
}
