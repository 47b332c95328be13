/*
 * Shows an XmlTreeModel as a WinForms tree and keeps the two in step. LoadTreeView builds
 * TreeNodes recursively from the model, filtered by node type, and stores each model node in Tag.
 * A node's check state and status, cast to int, serve directly as indexes into state and status
 * image lists built from the enums. User actions flow from view to model: the view sets a node's
 * image index and then calls the model's update method. Model events flow back to refresh
 * ancestors, and for check state also descendants. The Find methods flatten the tree in pre-order
 * and match on Tag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Drawing;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.Properties;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlView
{
    public class XmlWinTreeView : TreeView, IXmlTreeView<TreeNode>
    {
        /// <summary>
        /// Container created by InitializeComponent and disposed together with the control.
        /// </summary>
        private IContainer components = null;

        public XmlWinTreeView()
        {
            // Double buffering, with all painting done in WM_PAINT, reduces flicker when many node
            // images change at once; UpdateStyles applies the new styles to the already created
            // control.
            InitializeComponent();
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
        }

        #region Event_Callbacks
        /// <summary>
        /// Runs after the model changes a node's check state. Only a change to the node currently
        /// selected in the view is handled; UpdateSelectedNodeCheckState makes the clicked node
        /// selected and sets its own image. Its descendants and ancestors are then re-read from the
        /// model rather than computed here.
        /// </summary>
        private void Model_OnXmlTreeModelNodeStateChanged(object sender, XmlTreeModelNodeStateChangedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                //Update CheckState of Parent and Child Nodes of Selected Node
                if(SelectedNode != null
                    && e.XmlModelNodeInfo != null
                    && SelectedNode.Tag == e.XmlModelNodeInfo)
                {
                    // BeginUpdate suspends redraw until EndUpdate, so the cascade of image changes
                    // paints once.
                    BeginUpdate();
                    UpdateChildNodesCheckState(SelectedNode);
                    UpdateParentNodesCheckState(SelectedNode);
                    EndUpdate();
                }
            }
            catch(Exception ex)
            {
                Log.Detailed.HandleException("Unable to update selected node checkstate!", ex);
            }
        }

        /// <summary>
        /// Runs after the model changes a node's status. The matching view node is found by
        /// reference on Tag and only its ancestors are refreshed, so a parent's status image can
        /// follow from its children. The node's own image is set by UpdateTreeViewNodeStatus.
        /// </summary>
        private void Model_OnXmlTreeModelNodeStatusChanged(object sender, XmlTreeModelNodeStatusChangedEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                if(e.XmlModelNodeInfo != null)
                {
                    TreeNode[] foundTreeNodes = FindTreeViewNode(e.XmlModelNodeInfo);
                    // Exactly one view node is expected. Zero would arise, for example, for a
                    // model node excluded by the filter; more would mean the same model object is
                    // attached twice.
                    Log.Detailed.Require(1 == foundTreeNodes.Length,
                        "Either same XmlTreeModelNode object exists (or) given XmlTreeModelNode does not exists!");
                    BeginUpdate();
                    //Update Status of Parent Nodes
                    UpdateParentNodesStatus(foundTreeNodes[0]);
                    EndUpdate();
                }
            }
            catch(Exception ex)
            {
                Log.Detailed.HandleException("Unable to update selected node checkstate!", ex);
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Walks from the node's parent up to the root, copying each ancestor's model Status into
        /// its normal and selected image indexes. The starting node itself is left untouched, and
        /// every Tag on the path is cast to IXmlTreeModelNode.
        /// </summary>
        private static void UpdateParentNodesStatus(TreeNode tvNode)
        {
            Log.Detailed.Require(tvNode != null);
            //Update Status
            TreeNode tvParentNode = tvNode.Parent;
            while(tvParentNode != null)
            {
                IXmlTreeModelNode xmlModelNode = (IXmlTreeModelNode) tvParentNode.Tag;
                // Writing only when the index differs skips redundant node updates.
                if(tvParentNode.ImageIndex != (int) xmlModelNode.Status)
                {
                    tvParentNode.ImageIndex = (int) xmlModelNode.Status;
                    tvParentNode.SelectedImageIndex = (int) xmlModelNode.Status;
                }
                //Get Next Parent
                tvParentNode = tvParentNode.Parent;
            }
        }

        /// <summary>
        /// Same upward walk as UpdateParentNodesStatus, but for the checkbox picture: each
        /// ancestor's StateImageIndex is set to its model NodeCheckState.
        /// </summary>
        private static void UpdateParentNodesCheckState(TreeNode tvNode)
        {
            Log.Detailed.Require(tvNode != null);
            //Update Parent
            TreeNode tvParentNode = tvNode.Parent;
            while(tvParentNode != null)
            {
                IXmlTreeModelNode xmlModelNode = (IXmlTreeModelNode) tvParentNode.Tag;
                if(tvParentNode.StateImageIndex != (int) xmlModelNode.NodeCheckState)
                {
                    tvParentNode.StateImageIndex = (int) xmlModelNode.NodeCheckState;
                }
                //Get Next Parent
                tvParentNode = tvParentNode.Parent;
            }
        }

        /// <summary>
        /// Depth-first walk over every descendant, not just the direct children, setting each
        /// StateImageIndex from its model NodeCheckState. Recursion depth equals the height of the
        /// subtree.
        /// </summary>
        private void UpdateChildNodesCheckState(TreeNode tvNode)
        {
            Log.Detailed.Require(tvNode != null);
            //Update Child
            foreach(TreeNode tvChildNode in tvNode.Nodes)
            {
                IXmlTreeModelNode xmlModelNode = (IXmlTreeModelNode) tvChildNode.Tag;
                if(tvChildNode.StateImageIndex != (int) xmlModelNode.NodeCheckState)
                {
                    tvChildNode.StateImageIndex = (int) xmlModelNode.NodeCheckState;
                }
                //Continue Updating Child Node
                UpdateChildNodesCheckState(tvChildNode);
            }
        }

        /// <summary>
        /// Builds the check-state image list. Because a check state's int value is used as the
        /// image index, images are added in the order Enum.GetValues returns (ascending underlying
        /// value), and None adds no image. If anything throws before the list is complete, the
        /// finally block disposes it and the exception propagates; on success the caller owns the
        /// list.
        /// </summary>
        private static ImageList GetTreeViewCheckStateImageList()
        {
            ImageList imageList = new ImageList();
            bool isImageListCreated = false;
            try
            {
                foreach(XmlTreeModelNodeCheckStateTypes xmlNodeCheckState in
                    (XmlTreeModelNodeCheckStateTypes[]) Enum.GetValues(typeof(XmlTreeModelNodeCheckStateTypes)))
                {
                    Image imgState = null;
                    switch(xmlNodeCheckState)
                    {
                        case XmlTreeModelNodeCheckStateTypes.Unchecked:
                            {
                                imgState = Resources.Unchecked;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.Checked:
                            {
                                imgState = Resources.Checked;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.Indeterminate:
                            {
                                imgState = Resources.Indeterminate_CheckState;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.AlwaysChecked:
                            {
                                imgState = Resources.AlwaysChecked;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild:
                            {
                                imgState = Resources.CheckedBothParentChild;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked:
                            {
                                imgState = Resources.AlwaysUnchecked;
                                break;
                            }
                        case XmlTreeModelNodeCheckStateTypes.None:
                            {
                                break;
                            }
                        // Reached only by an enum value that has no matching case here.
                        default:
                            {
                                Log.Detailed.Require(false, string.Format(
                                    CultureInfo.CurrentUICulture,
                                    "The given xmlNodeCheckState: {0} is not handled programatically!",
                                    xmlNodeCheckState.ToString()));
                                break;
                            }
                    }
                    // Skips None, which has no picture, so it takes no slot in the list.
                    if(imgState != null)
                    {
                        imageList.Images.Add(imgState);
                    }
                }
                isImageListCreated = true;
            }
            finally
            {
                if(!isImageListCreated)
                {
                    imageList.Dispose();
                }
            }
            return imageList;
        }

        /// <summary>
        /// Builds the status image list the same way: one image per status in enum value order,
        /// with None skipped. A status's int value becomes both ImageIndex and SelectedImageIndex,
        /// and a partly built list is disposed if an exception escapes.
        /// </summary>
        private static ImageList GetTreeViewStatusImageList()
        {
            ImageList imageList = new ImageList();
            bool isImageListCreated = false;
            try
            {
                foreach(XmlTreeModelNodeStatusTypes xmlTreeNodeStatus in
                    (XmlTreeModelNodeStatusTypes[]) Enum.GetValues(typeof(XmlTreeModelNodeStatusTypes)))
                {
                    Image imgState = null;
                    switch(xmlTreeNodeStatus)
                    {
                        case XmlTreeModelNodeStatusTypes.NotStarted:
                            {
                                imgState = Resources.NotStarted;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.Running:
                            {
                                imgState = Resources.Running;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.IndeterminateRunning:
                            {
                                imgState = Resources.Indeterminate_Running;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.Failed:
                            {
                                imgState = Resources.Failed;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.Success:
                            {
                                imgState = Resources.Success;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.Aborted:
                            {
                                imgState = Resources.Aborted;
                                break;
                            }
                        case XmlTreeModelNodeStatusTypes.None:
                            {
                                break;
                            }
                        // Reached only by a status value that has no matching case here.
                        default:
                            {
                                Log.Detailed.Require(false, string.Format(
                                    CultureInfo.CurrentUICulture,
                                    "The given xmlNodeStatus: {0} is not handled programatically!",
                                    xmlTreeNodeStatus.ToString()));
                                break;
                            }
                    }
                    if(imgState != null)
                    {
                        imageList.Images.Add(imgState);
                    }
                }
                isImageListCreated = true;
            }
            finally
            {
                if(!isImageListCreated)
                {
                    imageList.Dispose();
                }
            }
            return imageList;
        }

        #endregion

        #region IXmlTreeView interface
        /// <inherit/>
        public XmlTreeModel Model { get; private set; }

        /// <inherit/>
        public XmlTreeViewFilterTypes FilterType { get; private set; }

        /// <inherit/>
        public bool IsDisplayCheckBox { get; set; }

        /// <inherit/>
        public bool IsNodeExpandedOrCollapsed { get; set; }

        /// <inherit/>
        public void LoadTreeView(XmlTreeModel model, XmlTreeViewFilterTypes filterType = XmlTreeViewFilterTypes.All)
        {
            // Model and filter are stored first, because later check and status updates pass
            // FilterType to the model.
            Log.Detailed.Require(model != null);
            //Set Properties
            Model = model;
            FilterType = filterType;
            // Checkbox mode and status mode are exclusive: one image list is filled and the other
            // is cleared, so only check-state pictures or only status pictures appear.
            // IsDisplayCheckBox therefore has to be set before this call.
            StateImageList = IsDisplayCheckBox ? GetTreeViewCheckStateImageList() : null;
            ImageList = IsDisplayCheckBox ? null : GetTreeViewStatusImageList();
            //Subscribe to XmlTreeModel Events
            Model.OnXmlTreeModelNodeStateChanged += Model_OnXmlTreeModelNodeStateChanged;
            Model.OnXmlTreeModelNodeStatusChanged += Model_OnXmlTreeModelNodeStatusChanged;
            //Load TreeView
            BeginUpdate();
            // Roots are rebuilt from scratch. A root rejected by the filter comes back null and is
            // skipped along with its whole subtree.
            Nodes.Clear();
            Model.XmlModelNodes.ToList().ForEach(
            xmlModelNode =>
            {
                TreeNode xmlTreeNode = GetRawTreeViewNode(xmlModelNode, FilterType);
                if(xmlTreeNode != null)
                {
                    Nodes.Add(xmlTreeNode);
                }
            }
                );
            // The tree starts fully expanded and the expanded-or-collapsed flag is reset. The
            // first root is selected only if some root survived the filter, so an empty tree has
            // no selection.
            ExpandAll();
            IsNodeExpandedOrCollapsed = false;
            EndUpdate();
            if(Nodes.Count > 0)
            {
                SelectedNode = Nodes[0];
            }
        }

        /// <inherit/>
        public void UpdateSelectedNodeCheckState(TreeNode selectedTvNode)
        {
            // Handles a click on a node's checkbox picture. The node is made the selected one, its
            // new check state is computed from its current image and its direct children, written
            // to the view, and then pushed to the model with the current filter. Selecting the
            // node first lets Model_OnXmlTreeModelNodeStateChanged recognise it if the model
            // reports the change.
            BeginUpdate();
            SelectedNode = selectedTvNode;
            //Check Node's checkstate
            List<TreeNode> lstChildNodes = selectedTvNode.Nodes.Cast<TreeNode>().ToList();
            // Counts only direct children whose image is exactly Checked; children showing
            // CheckedBothParentChild and deeper descendants do not count.
            int childNodesChecked = lstChildNodes.FindAll(obj => obj.StateImageIndex == (int) XmlTreeModelNodeCheckStateTypes.Checked).Count;
            // Checked or CheckedBothParentChild toggles to Unchecked; otherwise it becomes
            // CheckedBothParentChild when any direct child is Checked or the node is Indeterminate,
            // else Checked. Example: Unchecked with 2 of 3 children Checked gives CheckedBothParentChild.
            selectedTvNode.StateImageIndex = (selectedTvNode.StateImageIndex == (int) XmlTreeModelNodeCheckStateTypes.Checked
                    || selectedTvNode.StateImageIndex == (int) XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild)
                ? (int) XmlTreeModelNodeCheckStateTypes.Unchecked
                : ((childNodesChecked > 0 || XmlTreeModelNodeCheckStateTypes.Indeterminate == (XmlTreeModelNodeCheckStateTypes) selectedTvNode.StateImageIndex) ? (int) XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild : (int) XmlTreeModelNodeCheckStateTypes.Checked);
            EndUpdate();
            //Update XmlTreeModel CheckState
            Model.UpdateXmlTreeNodeCheckState((IXmlTreeModelNode) selectedTvNode.Tag, (XmlTreeModelNodeCheckStateTypes) selectedTvNode.StateImageIndex, FilterType);
        }

        /// <inherit/>
        public void UpdateTreeViewNodeStatus(TreeNode tvNode, XmlTreeModelNodeStatusTypes xmlTreeNodeStatus)
        {
            //Update TreeView Node Status
            BeginUpdate();
            // Sets the node's own status picture. Ancestors are refreshed by
            // Model_OnXmlTreeModelNodeStatusChanged when the model raises its status event.
            tvNode.ImageIndex = (int) xmlTreeNodeStatus;
            tvNode.SelectedImageIndex = (int) xmlTreeNodeStatus;
            EndUpdate();
            //Update XmlTreeModel Node Status
            Model.UpdateXmlTreeNodeStatus((IXmlTreeModelNode) tvNode.Tag, (XmlTreeModelNodeStatusTypes) tvNode.ImageIndex, FilterType);
        }

        /// <inherit/>
        public TreeNode[] FindTreeViewNode(IXmlTreeModelNode xmlModelNode)
        {
            // Flattens every root with its descendants in pre-order and keeps the nodes whose Tag
            // is the same model object, compared by reference through the interface. The array is
            // empty when that model node is not displayed.
            return Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node)).Where(node => (IXmlTreeModelNode) (node.Tag) == xmlModelNode).Select(node => node).ToArray();
        }

        /// <inherit/>
        public TreeNode[] FindTreeViewNode(IComponentInstallData xmlModelNode)
        {
            // Matches by text instead of by reference: each node's trimmed Name and trimmed
            // Version are joined and compared with CompName followed by the trimmed installed
            // version, or by nothing when that version is null. Example: Name "Core " and Version
            // "2.1" give "Core2.1", which matches CompName "Core" with a version whose ToString is
            // "2.1". Several nodes can match.
            return Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node)).Where(node => ((IXmlTreeModelNode)(node.Tag)).Name.Trim() + ((IXmlTreeModelNode)(node.Tag)).Version.Trim() == xmlModelNode.CompName + (xmlModelNode.CompInstalledProductVersion == null ? string.Empty : xmlModelNode.CompInstalledProductVersion.ToString().Trim())).Select(node => node).ToArray();
        }

        /// <inherit/>
        public IList<TreeNode> FindAllTreeViewNodes(Type xmlTreeModelType)
        {
            // Compares the exact runtime type of each Tag, so nodes whose model type derives from
            // the requested type are not returned; results come in pre-order.
            return Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node)).Where(node => xmlTreeModelType == node.Tag.GetType()).Select(node => node).ToList();
        }
        #endregion

        /// <summary>
        /// Gets Raw (i.e., NOT filtered) TreeView Node and it's children
        /// </summary>
        /// <param name="tvNode">TreeView Node</param>
        /// <returns></returns>
        private IEnumerable<TreeNode> GetTreeViewNodeAndChildren(TreeNode tvNode)
        {
            // Yields the node first and then each child's subtree in order, giving a lazy
            // pre-order sequence that only runs when enumerated.
            return new[] { tvNode }.Concat(tvNode.Nodes.OfType<TreeNode>().SelectMany(node => GetTreeViewNodeAndChildren(node)));//Joins Parent & Child
        }

        /// <inherit/>
        public TreeNode GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode)
        {
            // Uses the filter stored by the last LoadTreeView call.
            return GetRawTreeViewNode(xmlModelNode, FilterType);
        }

        /// <inherit/>
        public TreeNode GetRawTreeViewNode(IXmlTreeModelNode xmlModelNode, XmlTreeViewFilterTypes filterType)
        {
            // Builds a detached TreeNode for the model node and, recursively, for its children, or
            // returns null when the filter rejects the node.
            TreeNode tvNode = null;
            bool isFilterContinue = false;
            //Check Filter Type
            switch(filterType)
            {
                case XmlTreeViewFilterTypes.All:
                    {
                        isFilterContinue = true;
                        break;
                    }
                // Requires exactly the type OptionXmlTreeModelNode; a subclass or any other node
                // is rejected. Children are visited only for accepted nodes, so an option under a
                // rejected parent never appears. Example: a group node holding two options yields
                // null under OptionsOnly.
                case XmlTreeViewFilterTypes.OptionsOnly:
                    {
                        if(typeof(OptionXmlTreeModelNode) == xmlModelNode.GetType())
                        {
                            isFilterContinue = true;
                        }
                        break;
                    }
                // None accepts nothing, so every call returns null and LoadTreeView leaves the
                // tree empty.
                case XmlTreeViewFilterTypes.None:
                    {
                        break;
                    }
                default:
                    {
                        Log.Detailed.Require(false, string.Format(
                            CultureInfo.CurrentUICulture,
                            "The given filterType: {0} is not handled programatically!",
                            filterType.ToString()));
                        break;
                    }
            }
            if(isFilterContinue)
            {
                // The model's check state and status, cast to int, index the lists from
                // GetTreeViewCheckStateImageList and GetTreeViewStatusImageList. Tag keeps the
                // model node for later lookups and updates.
                tvNode = new TreeNode
                         {
                           Text = xmlModelNode.Name,
                           StateImageIndex = (int) xmlModelNode.NodeCheckState,
                           ImageIndex = (int) xmlModelNode.Status,
                           SelectedImageIndex = (int) xmlModelNode.Status,
                           Tag = xmlModelNode
                         };
                // Children are added in model order, and rejected ones are dropped.
                xmlModelNode.Children.ToList().ForEach(
                xmlChildModelNode =>
                {
                    TreeNode tvChildNode = GetRawTreeViewNode(xmlChildModelNode, filterType);
                    if(tvChildNode != null)
                    {
                        tvNode.Nodes.Add(tvChildNode);
                    }
                }
                    );
            }
            return tvNode;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not on the finalizer path,
            // and then the base TreeView does its own cleanup.
            if (disposing && (components != null)) {
                 components.Dispose();
             }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
