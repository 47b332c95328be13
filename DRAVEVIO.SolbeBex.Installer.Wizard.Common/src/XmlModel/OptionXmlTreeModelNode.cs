using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System.ComponentModel;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    /// <summary>
    /// Class to represent the XML Model Node for Option
    /// </summary>  
    [System.Diagnostics.DebuggerDisplay("Type = {GetType().Name}, Name = {Name}, ID = {ID}")]
    public class OptionXmlTreeModelNode : IXmlTreeModelNode, INotifyPropertyChanged
    {
        #region Variable
        /// <summary>
        /// Declaring an variable to Hold Parent Node 
        /// </summary>
        private IXmlTreeModelNode _parent = null;

        /// <summary>
        /// Variable to hold the Name
        /// </summary>
        private string _name;

        /// <summary>
        /// Variable to hold the Version
        /// </summary>
        private string _version;
        
        /// <summary>
        /// Variable to check the IsSelected
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Variable to hold the Node CheckBox State
        /// </summary>
        private XmlTreeModelNodeCheckStateTypes _nodeCheckState;

        /// <summary>
        /// Variable to hold the TreeNodeCheck State string
        /// </summary>
        private string _treeNodeCheckedState;

        /// <summary>
        /// Variable to hold the List of StatusImage Names
        /// </summary>
        private IList<string> _imgNamesList;

        /// <summary>
        /// Variable to hold the Node IsChecked Property
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Variable to hold the decscription string
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// variable to hold the visibility of tree node 
        /// </summary>
        private bool _visibility = true;

        /// <summary>
        /// variable to hold the toggle button visibility
        /// </summary>
        private string _toggleButtonVisibility = "Hidden";
        
        /// <summary>
        /// variable to hold the tooltip
        /// </summary>
        private string _tooltip = string.Empty;
	    
        /// <summary>
        /// Variable to hold the PackageDetails
        /// </summary>
        private Collection<PackageDetail> _packageDetails = new Collection<PackageDetail>();

        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public OptionXmlTreeModelNode()
        {
            // Each value goes through its property setter, so PropertyChanged fires here, though
            // no handler can be attached yet. NodeCheckState, OptionGuidsList,
            // OptionDependencyList and AllOptionsList are not assigned, so the three lists stay
            // null and the check state keeps the enum's default value until DeserializeFromXml or
            // a caller sets it.
            ID = Guid.Empty;
            Name = string.Empty;
            Version = string.Empty;
            IsExactMatch = false;            
            IsSelected = false;
            Status = XmlTreeModelNodeStatusTypes.None;
            StatusMessage = string.Empty;
            ImgNamesList = new List<string>();
            Description = string.Empty;
            ReleaseNotes = string.Empty;
            Type = string.Empty;
            Parent = null;
            Children = new List<IXmlTreeModelNode>();
            OptionDependencyGuidList = new List<string>();
            ReleaseNotes = string.Empty;
        }
        #endregion
        #region Property
        /// <summary>
        /// Ensures whether it is a previous selected option
        /// </summary>
        public bool IsPrevious { get; set; } 

        /// <summary>
        /// List Of all Options available for this product
        /// </summary>
        public IList<IXmlTreeModelNode> AllOptionsList { get; set; }

        /// <summary>
        /// Holds Parent XML Tree Node of Type OptionXmlTreeModelNode if any
        /// NULL in case there is No Parent
        /// </summary>
        public IXmlTreeModelNode Parent
        {
            get { return _parent; }
            set
            {
                // Before the new parent is stored, its toggle button is set from the children it
                // holds at this moment. The two TrueForAll tests can both be true only for an
                // empty list, so a parent with any child becomes Visible and a parent with no
                // children becomes Hidden. Example: a parent with one component child fails the
                // all-options test, the condition is true, and the button is shown.
                if (value != null)
                {
                    // DeserializeFromXml assigns Parent before adding the child to the parent's
                    // Children, so this list holds only the siblings added before it, not the node
                    // being attached.
                    List<IXmlTreeModelNode> xmlChildrenNodes = value.Children.ToList<IXmlTreeModelNode>();
                    if (!xmlChildrenNodes.TrueForAll(child => child.GetType() == typeof(CompXmlTreeModelNode)) ||
                        !xmlChildrenNodes.TrueForAll(child => child.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        value.ToggleButtonVisibility = "Visible";

                        // Option children whose own children are all components, or who have none,
                        // have no sub-options to expand, so their toggle buttons are hidden again
                        // after the parent's button was made visible.
                        foreach (var childItem in xmlChildrenNodes.FindAll(child => child.GetType() == typeof(OptionXmlTreeModelNode))
                            .Where(childItem => childItem.Children.ToList<IXmlTreeModelNode>().TrueForAll(child => child.GetType() == typeof(CompXmlTreeModelNode))))
                        {
                            childItem.ToggleButtonVisibility = "Hidden";
                        }
                    }
                    else
                    {
                        value.ToggleButtonVisibility = "Hidden";
                    }
                }
                // The field is written only after the toggle button updates, so handlers of the
                // Parent notification already see the parent's new button state.
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }      
        /// <summary>
        /// Holds list of Child Nodes. 
        /// As of now it can hold nodes of Component Type and Option Type 
        /// </summary>
        public IList<IXmlTreeModelNode> Children { get; private set; }
        /// <summary>
        /// Unique Guid which represents a Option.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// Name of the Option
        /// </summary>
        public string Name 
        { 
            get { return _name; }
            set 
            { 
                _name = value; 
                OnPropertyChanged("Name"); 
            } 
        }
        /// <summary>
        /// Version of the Option
        /// </summary>
        public string Version
        {
            get { return _version; }
            set 
            { 
                _version = value; 
                OnPropertyChanged("Version"); 
            }
        }
        /// <summary>
        /// Exact match of the option version
        /// </summary>
        public bool IsExactMatch { get; set; }

        /// <summary>
        /// option Dependency list 
        /// </summary>
        public Collection<OptionDependency> OptionDependencyList { get; set; }

        /// <summary>
        /// holds the List of PackagesForInstall
        /// </summary>
        public Collection<PackageDetail> PackageDetails 
        {
            get 
            {
                return _packageDetails; 
            }
            set 
            {
                _packageDetails = value; 
                OnPropertyChanged("PackageDetails"); 
            }
        }

        /// <summary>
        /// Selection flag that is read from and written to the selected attribute. It is separate
        /// from IsChecked, and setting it changes no check state.
        /// </summary>
        public bool IsSelected 
        {
            get { return _isSelected; }
            set
            {               
                _isSelected = value;
                OnPropertyChanged("IsSelected"); 
            }
        }

        /// <summary>
        /// Get or Set the OptionPreselection Type 
        /// </summary>
        public OptionPreselectionEnumType OptionPreSelectionType { get; set; }

        /// <summary>
        /// State of the Node CheckBox
        /// </summary>
        public XmlTreeModelNodeCheckStateTypes NodeCheckState 
        { 
            get { return _nodeCheckState; }
            set 
            {                
                // The setter has no equality test, so every assignment reruns all three steps,
                // even for an unchanged value. IsChecked is brought in line first, so that
                // UpdateOptionParents and tooltip generation read the current value. No
                // NodeCheckState notification is raised here, so bindings follow the
                // TreeNodeCheckedState string instead.
                _nodeCheckState = value;
                UpdateIsCheckedProperty();
                TreeNodeCheckedState = _nodeCheckState.ToString();
                GenerateDependencyTooltip();
            }
        }

        /// <summary>
        /// Method to generate the optionDependency list which are not
        /// present in the ISD due to existing installations programs
        /// </summary>
        private void GenerateDependencyTooltip()
        {
            // Rebuilds the Tooltip of each option this node depends on, so that it names the
            // checked options that require it. That non-empty Tooltip is then read by
            // IsAnyDependantsSelected and UpdateParentNodesCheckState as a sign that the option is
            // still required. Because this runs on every check-state change, unchecking a
            // dependant drops its name on the next rebuild.
            if (OptionDependencyGuidList != null && OptionDependencyGuidList.Count > 0)
            {
                foreach (string optionDependency in OptionDependencyGuidList)
                {
                    var allOptions = this.GetAllOptionsList();
                    if (allOptions != null && allOptions.Any())
                    {
                        // The dependency is matched by substring against each option's lowercase
                        // ID, with braces trimmed from the stored entry. Only the top-level
                        // entries of the list are searched, and the first match is taken. Example:
                        // "{ABC-1}" is compared as "abc-1".
                        var dependencyOption = allOptions.ToList().Find(n => n.ID.ToString().ToLower().Contains(optionDependency.ToLower().TrimStart('{').TrimEnd('}')));
                        // This filter tests this node's own list, which holds optionDependency by
                        // construction. It therefore keeps every option that has a non-empty
                        // dependency list, and the loop below narrows it further.
                        List<IXmlTreeModelNode> allOptionDependency = allOptions.ToList<IXmlTreeModelNode>().FindAll(n => n.OptionDependencyGuidList.Count > 0 && OptionDependencyGuidList.Contains(optionDependency));
                        if (dependencyOption != null)
                        {
                            StringBuilder tooltip = new StringBuilder();
                            // Only options in Checked, AlwaysChecked or CheckedBothParentChild
                            // count. An Indeterminate or Unchecked dependant does not keep the
                            // dependency option marked as required.
                            foreach (IXmlTreeModelNode option in allOptionDependency.Where(n => n.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Checked || n.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked || n.NodeCheckState == XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild))
                            {
                                // The dependency option itself is skipped by name, and an option
                                // is kept only if one of its own dependency entries contains the
                                // dependency option's ID, compared case-insensitively.
                                if (!dependencyOption.Name.Equals(option.Name))
                                {
                                    bool isDependent = false;
                                    foreach (string optionDep in option.OptionDependencyGuidList)
                                    {
                                        if (optionDep.ToLower().Contains(dependencyOption.ID.ToString().ToLower()))
                                        {
                                            isDependent = true;
                                            break;
                                        }
                                    }
                                    if (isDependent)
                                    {
                                        // Trace: checked options A and C both depend on B, and
                                        // B.Tooltip is empty. A gives " A ". For C, the empty old
                                        // tooltip is contained in any string, so nothing is added
                                        // from it, and " ,  C " is appended, giving " A  ,  C ".
                                        if (tooltip.ToString() != string.Empty)
                                        {
                                            if (!tooltip.ToString().Contains(dependencyOption.Tooltip) && !dependencyOption.Tooltip.Contains(tooltip.ToString()))
                                            {
                                                tooltip.Append(dependencyOption.Tooltip);
                                            }
                                            if (!tooltip.ToString().Contains(option.Name))
                                                tooltip.Append(" ,  " + option.Name + " ");
                                        }
                                        else if (!tooltip.ToString().Contains(option.Name))
                                        {
                                            tooltip.Append(" " + option.Name + " ");
                                        }
                                    }
                                }
                            }
                            // Assigning goes through the Tooltip setter, which raises a
                            // notification only when the text changes. With no checked dependants
                            // the result is empty, which clears B's required marker.
                            dependencyOption.Tooltip = tooltip.ToString();
                            tooltip = new StringBuilder();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// method to update the IsChecked Property depends on the Node CheckBox State
        /// </summary>
        private void UpdateIsCheckedProperty()
        {
            // Brings IsChecked in line with a newly set NodeCheckState. The locked states force
            // the value and sync the components. The three checked states call SetIsChecked only
            // while IsChecked is still false. SetIsChecked writes _isChecked before it assigns
            // NodeCheckState, so re-entering here finds IsChecked already true and does not loop.
            // Unchecked and any other value change nothing.
            switch (NodeCheckState)
            {
                case XmlTreeModelNodeCheckStateTypes.AlwaysChecked:
                    SetIsChecked(true, false, true);                    
                    break;
                case XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked:
                    SetIsChecked(false, false, true);
                    break;
                case XmlTreeModelNodeCheckStateTypes.Checked:
                    if (!IsChecked)
                    {
                        SetIsChecked(true, false, true);
                    }
                    // Even when IsChecked already matches, the ancestors are recomputed, so a
                    // sub-option that becomes checked moves its parent options to Indeterminate or
                    // CheckedBothParentChild.
                    UpdateOptionParents(Parent);
                    break;

                case XmlTreeModelNodeCheckStateTypes.Indeterminate:
                    if (!IsChecked)
                    {
                        SetIsChecked(true, false, true);
                    }
                    UpdateOptionParents(Parent);
                    break;

                case XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild:
                    if (!IsChecked)
                    {
                        SetIsChecked(true, false, true);
                    }
                    UpdateOptionParents(Parent);
                    break;
            }
        }
        /// <summary>
        /// Check State of Tree Node
        /// </summary>
        public string TreeNodeCheckedState 
        { 
            get { return _treeNodeCheckedState; } 
            set 
            {
                _treeNodeCheckedState = value;               
                OnPropertyChanged("TreeNodeCheckedState");
            } 
        }
        /// <summary>
        /// Status of the Node
        /// </summary>
        public XmlTreeModelNodeStatusTypes Status { get; set; }
        /// <summary>
        /// String representing the status "Message" of the current Node
        /// </summary>
        public string StatusMessage { get; set; }
        /// <summary>
        /// List of ImagesName that gets displayed as part of the Node Status
        /// </summary>
        public IList<string> ImgNamesList 
        { 
            get 
            { 
                return _imgNamesList; 
            }
            set 
            { 
                _imgNamesList = value; 
                OnPropertyChanged("ImgNamesList"); 
            } 
        }
        /// <summary>
        /// Description of the node
        /// </summary>
        public string Description 
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// variable to hold the type of an option 
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Boolean representing if the Node is Checked or unchecked. To decide the checkbox state
        /// </summary>
        public bool IsChecked 
        { 
            get { return _isChecked; }
            set
            {
                // A direct assignment never asks for sub-option updates, but always asks for
                // parent updates. UpdateOptionChildren can still cascade to sub-options on its
                // own, depending on the node's current state.
                SetIsChecked(value, false, true);
            }
        }

        /// <summary>
        /// Method to set the IsChecked property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateChildren"></param>
        /// <param name="updateParents"></param>
        public void SetIsChecked(bool value,  bool updateChildren, bool updateParents)
        {
            // In the two locked states the requested value is ignored. AlwaysChecked stays checked
            // and AlwaysUnChecked stays unchecked, and the component children are synced to match.
            try
            {
                switch (NodeCheckState)
                {
                    case XmlTreeModelNodeCheckStateTypes.AlwaysChecked:
                        SetComponentsCheckedState(true);
                        _isChecked = true;
                        OnPropertyChanged("IsChecked");
                        break;
                    case XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked:
                        SetComponentsCheckedState(false);
                        _isChecked = false;
                        OnPropertyChanged("IsChecked");
                        break;
                    default:

                        // A refused uncheck leaves the method before _isChecked, the notification,
                        // the components and the parents are touched, so the node keeps its
                        // previous state.
                        if (!value && IsAnyDependantsSelected())
                        {
                            //Action Cancelled
                            return;
                        }

                        // This must run before _isChecked is written, because UpdateOptionChildren
                        // decides from the old IsChecked and NodeCheckState. It may also change
                        // value through ref, so the stored value can differ from the requested
                        // one.
                        UpdateOptionChildren(ref value, updateChildren, updateParents);
                        _isChecked = value;
                        OnPropertyChanged("IsChecked");
                        SetComponentsCheckedState(value);

                        // A node with no visible sub-options simply mirrors IsChecked as Checked
                        // or Unchecked. The assignment re-enters UpdateIsCheckedProperty, which
                        // finds IsChecked already matching and so only walks the parents.
                        if (!IsAnySubOptionExist())
                        {
                            XmlTreeModelNodeCheckStateTypes checkState = (IsChecked ? XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.Unchecked);
                            if (checkState != NodeCheckState)
                            {
                                NodeCheckState = checkState;
                            }
                        }
                        else if (IsChecked)
                        {
                            // Example: with two visible sub-options, both checked gives
                            // CheckedBothParentChild, one checked gives Indeterminate, and neither
                            // checked leaves the option alone as Checked. The checks look into
                            // deeper levels, so a checked grandchild alone also gives
                            // Indeterminate.
                            if (IsAllSubOptionsChecked(this))
                            {
                                NodeCheckState = XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild;
                            }
                            else if (IsAnySubOptionChecked(this))
                            {
                                NodeCheckState = XmlTreeModelNodeCheckStateTypes.Indeterminate;
                            }
                            else
                            {
                                NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                            }
                        }
                        else if (!IsChecked)
                        {
                            NodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                        }
                        break;
                }

                if (updateParents && Parent != null)
                {
                    // The options list is copied to a parent that has none, so that
                    // GetAllOptionsList on siblings finds it through FindAllOptions. The list is
                    // the same instance, shared and not copied.
                    if (AllOptionsList != null && AllOptionsList.Any() && Parent.AllOptionsList == null)
                    {
                        this.Parent.AllOptionsList = AllOptionsList;
                    }
                    
                    UpdateOptionParents(Parent);
                }
                // Checking pulls in this option's dependencies. The locked AlwaysChecked case
                // reaches this point too, because IsChecked is true there.
                if (IsChecked)
                    SelectDependantNodes();
            }
            catch(StackOverflowException stackOverFlowEx)
            {
                // Exceptions are logged and not rethrown, so a caller cannot tell that the cascade
                // stopped part way and that some nodes may already have changed.
                Log.Detailed.LogError(stackOverFlowEx);
            }
            catch(Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// An option node has no actual object; always returns null.
        /// </summary>
        /// <returns>null</returns>
        public object GetActualObject()
        {
            return null;
        }

        /// <summary>
        /// This method Updates the NodeCheck state of child nodes
        /// </summary>
        public void UpdateChildNodesCheckState(XmlTreeModelNodeCheckStateTypes xmlModelNodeCheckState)
        {
            // Pushes a check state down the tree. An unlocked node takes the state itself and
            // passes it on. A node in AlwaysChecked keeps its state but marks its component
            // children AlwaysChecked. A node in AlwaysUnChecked is left as it is, together with
            // everything below it.
            if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != this.NodeCheckState)
            {
                if (XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != this.NodeCheckState)
                {
                    NodeCheckState = xmlModelNodeCheckState;
                    IList<IXmlTreeModelNode> xmlChildNodes = this.Children;
                    // For Unchecked and CheckedBothParentChild, every child receives the state.
                    // For any other state, such as Checked or Indeterminate, only component
                    // children receive it, and sub-options keep their own state.
                    if (XmlTreeModelNodeCheckStateTypes.Unchecked != this.NodeCheckState &&
                        XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild != this.NodeCheckState)
                    {
                        xmlChildNodes = this.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType());
                    }

                    // A root node with no Parent updates only itself. When passing
                    // CheckedBothParentChild down, a child that has no option children of its own
                    // receives Checked, because it has no sub-options that could be "both"
                    // checked.
                    if (Parent != null)
                        xmlChildNodes.ToList().ForEach(xmlChildNode => xmlChildNode.UpdateChildNodesCheckState((xmlModelNodeCheckState == XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild && !xmlChildNode.Children.OfType<OptionXmlTreeModelNode>().Any()) ? XmlTreeModelNodeCheckStateTypes.Checked : xmlModelNodeCheckState));
                }
            }
            else if(XmlTreeModelNodeCheckStateTypes.AlwaysChecked.Equals(NodeCheckState))//explicitly mark the component children as always checked
            {
                IList<IXmlTreeModelNode> xmlChildNodes = this.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType());
                if (xmlChildNodes.Count > 0)
                {
                    xmlChildNodes.ToList<IXmlTreeModelNode>().ForEach(xmlModelNode =>
                    {
                        if (xmlModelNode.GetType() == typeof(CompXmlTreeModelNode))
                        {
                            xmlModelNode.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// This method Updates the NodeCheck state of parent nodes
        /// </summary>
        public void UpdateParentNodesCheckState(XmlTreeViewFilterTypes filterType)
        {
            // Walks from the direct parent to the root and derives each ancestor's check state
            // from its children. Ancestors in AlwaysChecked or AlwaysUnChecked are passed over
            // unchanged, but the walk continues above them.
            IXmlTreeModelNode xmlParentNode = this.Parent;
            
            while (xmlParentNode != null)
            {
                if (XmlTreeModelNodeCheckStateTypes.AlwaysChecked != xmlParentNode.NodeCheckState &&
                    XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked != xmlParentNode.NodeCheckState)
                {
                    IList<IXmlTreeModelNode> xmlChildrenNodes = new List<IXmlTreeModelNode>();

                    // For a filter value other than All and OptionsOnly the list stays empty. Both
                    // TrueForAll tests below are then true, so the ancestor becomes Checked if it
                    // has a tooltip and CheckedBothParentChild otherwise.
                    if (XmlTreeViewFilterTypes.All == filterType)
                    {
                        xmlChildrenNodes = xmlParentNode.Children;
                    }
                    else if (XmlTreeViewFilterTypes.OptionsOnly == filterType)
                    {
                        xmlChildrenNodes = xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(OptionXmlTreeModelNode) == xmlChildNode.GetType());
                    }

                    // A child counts as fully checked if it is AlwaysChecked, if it is Checked and
                    // has no option children, or if it is CheckedBothParentChild and has option
                    // children. A Checked child whose own sub-options are unchecked does not count
                    // as fully checked.
                    bool isAllChildrenChecked = xmlChildrenNodes.ToList().TrueForAll(xmlChildNode =>
                        XmlTreeModelNodeCheckStateTypes.AlwaysChecked == xmlChildNode.NodeCheckState ? true :
                        XmlTreeModelNodeCheckStateTypes.Checked == xmlChildNode.NodeCheckState ? !xmlChildNode.Children.OfType<OptionXmlTreeModelNode>().Any() :
                        XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild == xmlChildNode.NodeCheckState ? xmlChildNode.Children.OfType<OptionXmlTreeModelNode>().Any() : false);

                    bool isAllChildrenUnChecked = xmlChildrenNodes.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeCheckStateTypes.Unchecked == xmlChildNode.NodeCheckState);

                    // Any checked, indeterminate or fully checked child counts as partial; the
                    // all-checked case is tested first below.
                    IList<IXmlTreeModelNode> xmlCheckedChildrenNodes = xmlChildrenNodes.ToList().Where(xmlchild => xmlchild.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Checked || xmlchild.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Indeterminate || xmlchild.NodeCheckState == XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild || xmlchild.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked).ToList();

                    // This test matches any checked-like state, Indeterminate included. The
                    // all-checked test is evaluated first in the ternary below, so this one
                    // decides only between Indeterminate and Unchecked.
                    bool isAnyChildrenChecked = (xmlCheckedChildrenNodes != null && xmlCheckedChildrenNodes.Count > 0);

                    // A parent whose children are all unchecked but whose Tooltip names a checked
                    // dependant is kept Checked rather than Unchecked, because another checked
                    // option still requires it.
                    if (isAllChildrenUnChecked && (!String.IsNullOrEmpty(xmlParentNode.Tooltip)))
                    {
                        xmlParentNode.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
                    }
                    else
                    {
                        // Example: three option children, one Checked and leafless, one Unchecked,
                        // one Indeterminate. The all-checked test fails and the any-checked test
                        // succeeds, so the parent becomes Indeterminate.
                        xmlParentNode.NodeCheckState = isAllChildrenChecked ? XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild :
                            isAnyChildrenChecked ? XmlTreeModelNodeCheckStateTypes.Indeterminate :
                            XmlTreeModelNodeCheckStateTypes.Unchecked;

                        // With OptionsOnly, the component children were left out of the
                        // calculation, so the parent's new state is pushed down to them to keep
                        // them consistent.
                        if (XmlTreeViewFilterTypes.OptionsOnly == filterType)                    
                            xmlParentNode.Children.ToList().FindAll(xmlChildNode => typeof(CompXmlTreeModelNode) == xmlChildNode.GetType()).ForEach(compXmlChildNode =>
                            {                            
                                compXmlChildNode.UpdateChildNodesCheckState(xmlParentNode.NodeCheckState);                            
                            });                            
                    }
                }

                // Moving up one level, even past a locked ancestor, keeps the whole chain up to
                // the root recomputed.
                xmlParentNode = xmlParentNode.Parent;
            }
        }

        /// <summary>
        /// This method Updates the Status of parent nodes
        /// </summary>
        public void UpdateParentNodesStatus(XmlTreeViewFilterTypes filterType)
        {
            IXmlTreeModelNode xmlParentNode = this.Parent;

            while (xmlParentNode != null)
            {
                // The first matching rule wins. Some, not all, children succeeded gives
                // IndeterminateRunning; all succeeded gives Success. An empty child list gives
                // NotStarted. When no rule matches, the status is left unchanged.
                bool isAllChildrenNotStarted = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.NotStarted == xmlChildNode.Status);
                // Example: children Success and Aborted. The second rule matches first, so the
                // parent becomes IndeterminateRunning rather than Aborted.
                bool isAnyChildSuccess = xmlParentNode.Children.Any(xmlChildNode => XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status);
                bool isAnyChildAborted = xmlParentNode.Children.Any(xmlChildNode => XmlTreeModelNodeStatusTypes.Aborted == xmlChildNode.Status);
                bool isAnyChildFailed = xmlParentNode.Children.Any(xmlChildNode => XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status);
                bool isAllChildFailed = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.Failed == xmlChildNode.Status);
                bool isAllChildSuccess = xmlParentNode.Children.ToList().TrueForAll(xmlChildNode => XmlTreeModelNodeStatusTypes.Success == xmlChildNode.Status);

                if (isAllChildrenNotStarted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.NotStarted;
                }
                else if (isAnyChildSuccess && !isAllChildSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.IndeterminateRunning;
                }
                else if (isAnyChildAborted)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Aborted;
                }
                else if (isAnyChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed; 
                }
                else if (isAllChildFailed)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Failed; 
                }
                else if (isAllChildSuccess)
                {
                    xmlParentNode.Status = XmlTreeModelNodeStatusTypes.Success; 
                }                

                // Each ancestor is derived from its children's statuses as they stand at that
                // moment, including one just set on the level below, so a change flows up to the
                // root in one pass.
                xmlParentNode = xmlParentNode.Parent;
            }            
        }

        /// <summary>
        /// Image list update; nothing to do for an option node
        /// </summary>
        /// <param name="imgNames"></param>
        public void UpdateImageList(IList<string> imgNames)
        {

        }
        /// <summary>
        /// Get all the nodes recursively until a leaf node is reached
        /// </summary>
        /// <param name="xmlParams"></param>
        /// <param name="xPath"></param>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath, IList<IXmlTreeModelNode> allOptionsList = null)
        {
            // Require records a failed precondition through the logger. The null test that follows
            // still guards the body, so a null xmlParams leaves the node unchanged.
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));
            if (xmlParams != null)
            {
                try
                {
                    // When this node has no list yet, it tries to find one through its parents.
                    // When it already has one, the list is cleared instead. Either way the
                    // allOptionsList argument is used if nothing non-empty results. Any exception
                    // from this lookup is discarded, and the attributes are still read.
                    AllOptionsList = AllOptionsList == null ? this.GetAllOptionsList() : null;
                    if (AllOptionsList == null || !AllOptionsList.Any())
                        this.AllOptionsList = allOptionsList;
                }
                catch { }

                // A missing id gives Guid.Empty. Text that is not a valid GUID makes the Guid
                // constructor throw, and nothing in this method catches it.
                this.ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));

                Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                Version = xmlParams.QueryString(xPath + "//@version", string.Empty);
                // Unrecognised or empty text gives Notselected.
                this.OptionPreSelectionType = GetEnumValue(xmlParams.QueryString(xPath + "//@optionPreSelectionType", string.Empty), OptionPreselectionEnumType.Notselected);
                IsSelected = xmlParams.Querybool(xPath + "//@selected", false);
                Status = Utility.GetEnumValueFrom<XmlTreeModelNodeStatusTypes>(xmlParams.QueryString(xPath + "//@status", string.Empty), XmlTreeModelNodeStatusTypes.None);
                IsPrevious = xmlParams.Querybool(xPath + "//@isPrevious", false);
                // This goes through SetIsChecked while Children is still the constructor's empty
                // list. Only this node, its parents and its dependencies react at this point, and
                // the final check state is applied at the end of the method.
                IsChecked = xmlParams.Querybool(xPath + "//@isChecked", false);
                Visibility = xmlParams.Querybool(xPath + "//@visible", true);
                StatusMessage = xmlParams.QueryString(xPath + "//@statusMessge", string.Empty);
                string imgNames = xmlParams.QueryString(xPath + "//@imgNames", string.Empty);
                // Empty entries are dropped, so "UpToDate,,NewVersion" gives two names, and an
                // empty attribute gives an empty list.
                ImgNamesList = new List<string>(imgNames.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                Type = xmlParams.QueryString(xPath + "//@type", string.Empty);
                
                // The existence test looks only at this element's own toolTip attribute. Without
                // one, Tooltip keeps its current value, which is empty for a new node.
                if (xmlParams.QueryExists(xPath + "/@toolTip"))
                    this.Tooltip = xmlParams.QueryString(xPath + "//@toolTip", string.Empty);

                // The dependency and option GUID lists are replaced on every load, so nothing is
                // kept from a previous deserialization. They are filled only when the matching
                // child elements exist.
                OptionDependencyGuidList = new List<string>();
                if (xmlParams.QueryExists(xPath + "/Dependency"))
                {
                    xmlParams.Query(xPath + "/Dependency", OptionDependencyGuidList);
                }

                OptionGuidsList = new List<string>();
                if (xmlParams.QueryExists(xPath + "/LstOptionIds"))
                {
                    xmlParams.Query(xPath + "/LstOptionIds", OptionGuidsList);
                }

                // Children is rebuilt from the XML with all components first, then all options.
                // XPath positions start at 1, hence the +1. A missing count returns -1, so the
                // loop does not run.
                Children = new List<IXmlTreeModelNode>();
                int compNodesCount = xmlParams.QueryChildCount(xPath + "/Component", -1);
                for (int compNodeIndex = 0; compNodeIndex < compNodesCount; compNodeIndex++)
                {
                    string compPath = string.Format("{0}/Component[{1}]", xPath, compNodeIndex + 1);
                    IXmlTreeModelNode compNode = new CompXmlTreeModelNode();
                    compNode.Parent = this;                    
                    compNode.DeserializeFromXml(xmlParams, compPath, null);
                    Children.Add(compNode);
                }

                int optionNodesCount = xmlParams.QueryChildCount(xPath + "/Option", -1);
                for (int optionNodeIndex = 0; optionNodeIndex < optionNodesCount; optionNodeIndex++)
                {
                    string optionPath = string.Format("{0}/Option[{1}]", xPath, optionNodeIndex + 1);
                    IXmlTreeModelNode optNode = new OptionXmlTreeModelNode();
                    optNode.Parent = this;
                    // optNode.Parent is this node, so the supplied options list is stored here
                    // before the sub-option is loaded. The sub-option can then find it through
                    // GetAllOptionsList.
                    if (allOptionsList != null)
                        optNode.Parent.AllOptionsList = allOptionsList;
                    optNode.DeserializeFromXml(xmlParams, optionPath, allOptionsList);
                    Children.Add(optNode);

                    // The list is never empty right after an Add, so loading at least one
                    // sub-option makes this node's toggle button visible.
                    if (Children.Count > 0)
                        this.ToggleButtonVisibility = "Visible";
                }
                
                // The check state is applied last, once all children exist, so the cascade in the
                // NodeCheckState setter can reach them. A missing or unknown value gives None, for
                // which UpdateIsCheckedProperty changes nothing.
                this.NodeCheckState = Utility.GetEnumValueFrom<XmlTreeModelNodeCheckStateTypes>(xmlParams.QueryString(xPath + "//@checkState", string.Empty), XmlTreeModelNodeCheckStateTypes.None);                
            }
        }

        /// <summary>
        /// Function to Serialize the Options model to an XML Structure.
        /// </summary>
        /// <param name="xmlParams"> XML parameters</param>
        /// <param name="xPath"> Add node XPath</param>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));
            
            if (xmlParams != null)
            {
                // Write all the attributes
                xmlParams.WriteAttribute(xPath + "//@id", ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                xmlParams.WriteAttribute(xPath + "//@version", Version);
                xmlParams.WriteAttribute(xPath + "//@optionPreSelectionType", GetEnumDescription(this.OptionPreSelectionType));
                xmlParams.WriteAttribute(xPath + "//@selected", IsSelected.ToString());
                xmlParams.WriteAttribute(xPath + "//@status", Utility.GetEnumDescriptionFrom(Status));
                xmlParams.WriteAttribute(xPath + "//@statusMessge", StatusMessage);
                // Image names are joined with commas, the separator that DeserializeFromXml splits
                // on when reading them back.
                xmlParams.WriteAttribute(xPath + "//@imgNames", string.Join(",", ImgNamesList));
                xmlParams.WriteAttribute(xPath + "//@description", Description);
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", string.IsNullOrWhiteSpace(ReleaseNotes)? string.Empty: ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@isPrevious", IsPrevious);
                // isChecked is written before the preselection step below adjusts the check state,
                // so it records the value from before that step.
                xmlParams.WriteAttribute(xPath + "//@isChecked", IsChecked);
                xmlParams.WriteAttribute(xPath + "//@visible", Visibility);
                xmlParams.WriteAttribute(xPath + "//@type", Type);
                // An empty tooltip is not written at all. On reading, the missing attribute leaves
                // Tooltip empty, which round-trips the same value.
                if (!Tooltip.Equals(string.Empty))
                    xmlParams.WriteAttribute(xPath + "//@toolTip", Tooltip);

                if (OptionDependencyGuidList != null && OptionDependencyGuidList.Count != 0)
                {
                    xmlParams.Write(xPath + "/Dependency", OptionDependencyGuidList);
                }

                if (OptionGuidsList != null && OptionGuidsList.Count != 0)
                {
                    xmlParams.Write(xPath + "/LstOptionIds", OptionGuidsList);
                }

                // Components are written before options and each kind is numbered from 1, matching
                // the positions DeserializeFromXml reads them from.
                int compIndex = 1;
                this.Children.ToList().FindAll(childNode => typeof(CompXmlTreeModelNode) == childNode.GetType()).ForEach(compNode =>
                {
                    string compNodePath = string.Format("{0}/Component[{1}]", xPath, compIndex);
                    compNode.SerializeToXml(xmlParams, compNodePath);
                    compIndex++;
                });

                int subOptionIndex = 1;
                this.Children.ToList().FindAll(childNode => typeof(OptionXmlTreeModelNode) == childNode.GetType()).ForEach(subOptionNode =>
                {
                    string subOptionPath = string.Format("{0}/Option[{1}]", xPath, subOptionIndex);
                    subOptionNode.SerializeToXml(xmlParams, subOptionPath);
                    subOptionIndex++;
                });
                // Mandatory preselection types lock the check state before it is written, and None
                // becomes Unchecked. These are assignments through the setter, so serializing also
                // changes the node in memory and runs the IsChecked, parent and tooltip updates.
                switch (this.OptionPreSelectionType)
                {
                    case OptionPreselectionEnumType.PreselectedMandatory:
                        NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;
                        break;
                    case OptionPreselectionEnumType.NotselectedMandatory:
                        NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked;
                        break;
                    default:
                        if (NodeCheckState == XmlTreeModelNodeCheckStateTypes.None)
                        {
                            NodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                        }
                        break;
                }
                xmlParams.WriteAttribute(xPath + "//@checkState", Utility.GetEnumDescriptionFrom(NodeCheckState));
            }
        }

        /// <summary>
        /// To update enum to string
        /// </summary>
        /// <param name="optionPreSelectionType"></param>
        /// <returns></returns>
        private string GetEnumDescription(OptionPreselectionEnumType optionPreSelectionType)
        {
            // Returns the enum member's name, which GetEnumValue accepts back exactly. A value
            // outside the four cases keeps the initial "Notselected".
            string strPreSelectionType = "Notselected";
            switch (optionPreSelectionType)
            {
                case OptionPreselectionEnumType.Notselected:
                    strPreSelectionType = "Notselected";
                    break;
                case OptionPreselectionEnumType.PreselectedMandatory:
                    strPreSelectionType = "PreselectedMandatory";
                    break;
                case OptionPreselectionEnumType.PreselectedOptional:
                    strPreSelectionType = "PreselectedOptional";
                    break;
                case OptionPreselectionEnumType.NotselectedMandatory:
                    strPreSelectionType = "NotselectedMandatory";
                    break;
            }
            return strPreSelectionType;
        }

        /// <summary>
        /// To convert string to OptionPreselection enum
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
       private OptionPreselectionEnumType GetEnumValue(string description, OptionPreselectionEnumType defaultValue)
       {
           // Matching is case-sensitive; empty or unknown text gives Notselected.
           var returnValue = OptionPreselectionEnumType.Notselected;

           switch (description)
           {
               case "Notselected":
                   returnValue = OptionPreselectionEnumType.Notselected;
                   break;
               case "PreselectedMandatory":
                   returnValue = OptionPreselectionEnumType.PreselectedMandatory;
                   break;
               case "PreselectedOptional":
                   returnValue = OptionPreselectionEnumType.PreselectedOptional;
                   break;
               case "NotselectedMandatory":
                   returnValue = OptionPreselectionEnumType.NotselectedMandatory;
                   break;
           }
           return returnValue;
       }
        
        #endregion
        #region Events
        /// <summary>
        /// Declaring the PropertyChanged Eventhandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no handler attached, the call does nothing.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion    

        /// <summary>
        /// GUID's list of options depend on current option (Visual Studio 2010, Visual Studio 2012) 
        /// </summary>
        public IList<string> OptionGuidsList { get; set; }

        /// <summary>
        /// variable to hold the visible propert of an option
        /// </summary>
        public bool Visibility 
        { 
            get
            {
                return _visibility;
            } 
            set
            { 
                // Invisible children are left out of every sub-option query: IsAnySubOptionExist,
                // IsAllSubOptionsChecked, IsAnySubOptionChecked, FindOptionById and
                // UpdateOptionChildren. A hidden sub-option is therefore neither cascaded to nor
                // counted.
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// variable to specify the visibilty of toggle button
        /// </summary>
        public string ToggleButtonVisibility
        {
            get
            {
                return _toggleButtonVisibility;
            }
            set
            {
                // Holds the strings "Visible" or "Hidden", set by the Parent setter and by
                // DeserializeFromXml as sub-options are attached.
                _toggleButtonVisibility = value;
                OnPropertyChanged("ToggleButtonVisibility");
            }
        }

        /// <summary>
        /// GUID strings of the options this one depends on, possibly with braces and in any case.
        /// FindOptionById and GenerateDependencyTooltip match them by substring, while
        /// IsAnyDependantExist compares them exactly after stripping braces and case.
        /// </summary>
        public IList<string> OptionDependencyGuidList { get; set; }

        /// <summary>
        /// variable to hold the tooltip
        /// </summary>
        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                // Only a real change is stored and notified. Text that equals the node's Name
                // after trimming spaces is stored as empty. Example: with Name "Foo", the value "
                // Foo " becomes "", so an option is never listed as required by itself.
                if (!_tooltip.Equals(value))
                {
                    _tooltip = value;
                    if (_tooltip.TrimStart(' ').TrimEnd(' ').Equals(this.Name))
                    {
                        _tooltip = string.Empty;
                    }
                    OnPropertyChanged("Tooltip");
                }
            }
        }

        /// <summary>
        /// Variable to hold the release notes for the product.
        /// </summary>
        public string ReleaseNotes { get; set; }

        /// <summary>
        /// Method to verify whether any related dependants are selected
        /// </summary>
        /// <returns></returns>
        private bool IsAnyDependantsSelected()
        {
            // Decides whether unchecking must be refused because a checked option depends on this
            // one or on one of its visible direct sub-options. Deeper sub-options are not
            // examined.
            bool isDependent = false;
            IList<IXmlTreeModelNode> allOptions = GetAllOptionsList();
            if (allOptions == null || !allOptions.Any())
            {
                // When no options list can be found, a non-empty Tooltip is taken as proof of a
                // checked dependant, since GenerateDependencyTooltip fills it only from checked
                // options.
                if (!String.IsNullOrEmpty(this.Tooltip))
                {
                    return true;
                }

                return false;
            }
            //if the dependant of main option selected or not
            isDependent = IsAnyDependantExist(allOptions.ToList(), this.ID.ToString());

            //Verify in other suboptions
            if (!isDependent)
            {
                // Only direct children are collected, so a dependant of a grandchild option does
                // not block the uncheck.
                IList<IXmlTreeModelNode> subOptions = GetAllSubOptions();

                if (subOptions == null || !subOptions.Any())
                    return false;

                foreach (IXmlTreeModelNode suboption in subOptions)
                {
                    //if the dependant of main option selected or not
                    isDependent = IsAnyDependantExist(allOptions.ToList(), suboption.ID.ToString());
                    if (isDependent)
                        return isDependent;
                }
            }
            return isDependent;
        }

        /// <summary>
        /// Method to verify if any dependant exist for the option id
        /// </summary>
        /// <param name="allOptions"></param>
        /// <param name="optionId"></param>
        /// <returns></returns>
        private bool IsAnyDependantExist(IList<IXmlTreeModelNode> allOptions, string optionId)
        {
            // Scans only the entries of allOptions, not their sub-options. Returns true as soon as
            // an option node that lists optionId is itself checked.
            bool isDependent = false;

            foreach (var rootOption in allOptions)
            {
                if (rootOption.OptionDependencyGuidList != null && rootOption.OptionDependencyGuidList.Any())
                {
                    foreach (var optionDependentId in rootOption.OptionDependencyGuidList)
                    {
                        // Braces, case and outer spaces are removed from both sides before an
                        // exact comparison. Example: "{AB12-CD}" and "ab12-cd" compare equal.
                        string optionDependentIdWithoutBraces = optionDependentId.ToLower().Replace("{", "").Replace("}", "").Trim();
                        string optionIdWithoutBraces = optionId.ToLower().Replace("{", "").Replace("}", "").Trim();
                        if ((optionDependentIdWithoutBraces == optionIdWithoutBraces) && (rootOption is OptionXmlTreeModelNode))
                        {
                            OptionXmlTreeModelNode mainOption = rootOption as OptionXmlTreeModelNode;
                            if (mainOption != null && mainOption.IsChecked)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return isDependent;
        }

        /// <summary>
        /// Method to get all suboptions
        /// </summary>
        /// <returns></returns>
        private IList<IXmlTreeModelNode> GetAllSubOptions()
        {
            // Returns null, not an empty list, when there are no children. Callers check for both.
            if (this.Children == null || !this.Children.Any())
                return null;

            // Only visible option children are returned, and components are excluded.
            return this.Children.ToList().FindAll(x => x.Visibility && x.GetType() == typeof(OptionXmlTreeModelNode));
        }

        /// <summary>
        /// Method to get all options from options list
        /// </summary>
        /// <returns></returns>
        private IList<IXmlTreeModelNode> GetAllOptionsList()
        {
            // This node's own list takes priority. Otherwise the first non-null list found walking
            // up the parents is used. With neither, the result is null.
            IList<IXmlTreeModelNode> allOptions = null;
            if (AllOptionsList != null)
                return AllOptionsList;
            if (Parent != null)
                FindAllOptions(ref allOptions, Parent);

            return allOptions;
        }

        /// <summary>
        /// Method to find all options at end
        /// </summary>
        /// <param name="allOptions"></param>
        /// <param name="parentOption"></param>
        private void FindAllOptions(ref IList<IXmlTreeModelNode> allOptions, IXmlTreeModelNode parentOption)
        {
            // Recursion ends at the first ancestor that has a list, or at the root, in which case
            // allOptions stays null.
            if (parentOption != null && parentOption.AllOptionsList != null)
            {
                allOptions = parentOption.AllOptionsList;
                return;
            }
            if (parentOption.Parent != null)
            {
                FindAllOptions(ref allOptions, parentOption.Parent);
            }
        }

        /// <summary>
        /// Checks every option this node depends on, searching the whole visible option tree under
        /// each top-level entry. The assignment goes through the IsChecked setter, so each
        /// dependency runs SetIsChecked and checks its own dependencies in turn, following chains
        /// transitively.
        /// </summary>
        private void SelectDependantNodes()
        {
            if (this.OptionDependencyGuidList != null && this.OptionDependencyGuidList.Any())
            {
                var allOptions = GetAllOptionsList();
                if (allOptions == null || !allOptions.Any())
                    return;

                foreach (var optionDependentId in this.OptionDependencyGuidList)
                {
                    OptionXmlTreeModelNode optionDependentNode = null;
                    foreach (var rootOption in allOptions)
                    {
                        if (rootOption is OptionXmlTreeModelNode)
                        {
                            // The first top-level tree that contains a match wins, and the
                            // remaining trees are not searched for that dependency.
                            optionDependentNode = (rootOption as OptionXmlTreeModelNode).FindOptionById(optionDependentId, rootOption as OptionXmlTreeModelNode);
                            if (optionDependentNode != null)
                                break;
                        }
                    }
                    if (optionDependentNode != null && !optionDependentNode.IsChecked)
                    {
                        // Options that are already checked are skipped. Because a node writes
                        // _isChecked before it selects its dependants, a chain that leads back to
                        // an option already in the middle of checking stops there.
                        optionDependentNode.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for the option whose ID appears in optionDependentId. The starting
        /// node is tested even if hidden, but only visible option children are descended into.
        /// Returns null when nothing matches.
        /// </summary>
        private OptionXmlTreeModelNode FindOptionById(string optionDependentId, OptionXmlTreeModelNode option)
        {
            OptionXmlTreeModelNode subOption = null;
            // The match is a case-insensitive substring test, so "{ab12}" finds the option whose
            // ID is "ab12".
            if (optionDependentId.ToLower().Contains(option.ID.ToString().ToLower()))
            {
                return option;
            }
            else if (option.IsAnySubOptionExist())
            {
                List<IXmlTreeModelNode> subOptions = option.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) && x.Visibility);
                if (subOptions != null && subOptions.Any())
                {
                    foreach (var childOption in subOptions)
                    {
                        subOption = (childOption as OptionXmlTreeModelNode).FindOptionById(optionDependentId, childOption as OptionXmlTreeModelNode);
                        if (subOption != null)
                            break;
                    }
                }
            }
            return subOption;
        }

        /// <summary>
        /// Decides from this node's current state how a click affects its visible sub-options, and
        /// can rewrite the caller's value through ref. isUpdateSubOptions and updateParents are
        /// passed by value, so changing them here affects only the calls made to sub-options, not
        /// the caller's later parent update.
        /// </summary>
        private void UpdateOptionChildren(ref bool isCheckedValue, bool isUpdateSubOptions, bool updateParents)
        {
            bool checkedState = true;
            if (this.IsAnySubOptionExist())
            {
                // This is the value before the change, because SetIsChecked calls this method
                // before it writes _isChecked.
                bool isChecked = IsChecked;
                if (isChecked)
                {
                    if (isChecked == checkedState)
                    {
                        //current option is checked 
                        if (this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Indeterminate ||
                            this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild)
                        {
                            //for indeterminate for indeterminate state uncheck all child options
                            isCheckedValue = false;
                            // The caller's value is forced to false as well. Clicking a partly or
                            // fully checked option therefore unchecks it together with every
                            // visible sub-option, whatever value was requested.
                            isUpdateSubOptions = true;
                            updateParents = false;
                        }
                        else if (this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Checked &&
                            !this.IsAllSubOptionsChecked(this) && !isCheckedValue)
                        {
                            // Example: an option in Checked with some unchecked sub-options
                            // receives false. The value becomes true and all its visible
                            // sub-options are checked, so the click completes the selection
                            // instead of clearing it.
                            isCheckedValue = true;
                            isUpdateSubOptions = true;
                            updateParents = false;
                        }
                        else if (this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Unchecked &&
                            !this.IsAllSubOptionsChecked(this) && !isCheckedValue)
                        {
                            // Here the value stays false and the false value is pushed to the
                            // visible sub-options.
                            isUpdateSubOptions = true;
                            updateParents = false;
                        }
                    }
                }
                else if (isCheckedValue)
                {

                    if (isUpdateSubOptions)
                    {
                        //for unchecked node parents are indeterminate mark update parent as false for showing properly NodecheckState
                        updateParents = false;
                    }
                    else
                    {
                        updateParents = true;
                    }
                }
                // Sub-options are visited only when one of the branches above, or the caller,
                // asked for it. Each one goes through its own SetIsChecked and can be refused
                // there if a checked option still depends on it.
                if (isUpdateSubOptions)
                {
                    List<IXmlTreeModelNode> subOptions = Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) && x.Visibility);

                    if (subOptions == null || !subOptions.Any())
                        return;

                    foreach (var subOption in subOptions)
                    {
                        // Each sub-option recurses with the same flags, so the change reaches
                        // every visible level below.
                        subOption.SetIsChecked(isCheckedValue, isUpdateSubOptions, updateParents);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes each option ancestor from its sub-options, walking upward until it reaches
        /// the root or a locked ancestor. Writing IsChecked on a parent runs that parent's
        /// SetIsChecked and its own cascades.
        /// </summary>
        public void UpdateOptionParents(IXmlTreeModelNode optionParent)
        {
            if (optionParent == null || optionParent.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked || optionParent.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked)
                return;

            OptionXmlTreeModelNode parentOption = optionParent as OptionXmlTreeModelNode;
            // A node in AlwaysChecked makes each ancestor reached AlwaysChecked too, since this
            // test uses this node on every level of the walk.
            if (this.NodeCheckState == XmlTreeModelNodeCheckStateTypes.AlwaysChecked)
            {
                parentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.AlwaysChecked;
            }
            else if (parentOption.IsAnySubOptionExist())
            {
                // Sub-option counting is recursive through the helper methods. Example: a parent
                // with two visible sub-options, both checked along with everything below them,
                // becomes CheckedBothParentChild and checked.
                if (IsAllSubOptionsChecked(parentOption))
                {
                    //when all child are selected then parent change to checked
                    if (parentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild)
                    {
                        parentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild;
                    }
                    if(!parentOption.IsChecked)
                        parentOption.IsChecked = true;
                }
                else if (IsAnySubOptionChecked(parentOption))
                {
                    //when any child are selected then parent change to indeterminate
                    if (parentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Indeterminate)
                    {
                        parentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Indeterminate;
                    }
                    if (!parentOption.IsChecked)
                        parentOption.IsChecked = true;
                }
                else if (!IsAllSubOptionsChecked(parentOption) && !IsChecked)
                {
                    //when any child are not selected then parent change to unchecked
                    if (parentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Unchecked)
                    {
                        // A parent is cleared only when none of its sub-options are checked at any
                        // depth and this node is also unchecked.
                        parentOption.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                    }
                    if (parentOption.IsChecked)
                        parentOption.IsChecked = false;
                }
            }
            // The recursion keeps this node as the caller, so the AlwaysChecked and IsChecked
            // tests above always refer to the node where the walk began.
            if (optionParent.Parent != null)
            {
                this.UpdateOptionParents(optionParent.Parent);
            }
        }

        /// <summary>
        /// Returns true when every visible option child, and everything visible below it, is
        /// checked. A node whose visible option children are empty also gives true.
        /// </summary>
        private bool IsAllSubOptionsChecked(OptionXmlTreeModelNode option)
        {
            if (option.Children == null)
                return true;
            // Any visible child that is not an option node, such as a component, makes the result
            // true at once, whatever the state of the sub-options. Example: an option with one
            // visible component and one unchecked sub-option reports all checked.
            if (option.Children.Any(x => x.GetType() != typeof(OptionXmlTreeModelNode) && x.Visibility))
                return true;

            bool isAllSubOptionChecked = false;
            var optionnodes = option.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) && x.Visibility);

            // The direct level is tested first, so an unchecked direct child returns false before
            // any deeper level is visited.
            isAllSubOptionChecked = optionnodes.TrueForAll(x => x.IsChecked);
            if (!isAllSubOptionChecked)
                return isAllSubOptionChecked;

            foreach (var subOption in optionnodes)
            {
                isAllSubOptionChecked = IsAllSubOptionsChecked(subOption as OptionXmlTreeModelNode);
                if (!isAllSubOptionChecked)
                    return isAllSubOptionChecked;
            }
            return isAllSubOptionChecked;
        }

        /// <summary>
        /// Reports whether at least one visible child is an option node. Hidden sub-options and
        /// components do not count.
        /// </summary>
        private bool IsAnySubOptionExist()
        {
            bool isSubOptionExist = false;
            if (this.Children != null && this.Children.Any())
            {
                isSubOptionExist = this.Children.ToList().FindAll(x => x.Visibility).Any<IXmlTreeModelNode>(child => child.GetType() == typeof(OptionXmlTreeModelNode));
            }
            return isSubOptionExist;
        }

        /// <summary>
        /// Returns true if any visible sub-option, at any depth, is checked. The direct level is
        /// tested first, then each sub-tree in turn.
        /// </summary>
        private bool IsAnySubOptionChecked(OptionXmlTreeModelNode option)
        {
            bool isAnySubOptionChecked = false;
            if (option.Children != null)
            {
                if (option.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode) && x.Visibility))
                {
                    var optionnodes = option.Children.ToList().FindAll(x => x.Visibility).FindAll(child => 
                        child.GetType() == typeof(OptionXmlTreeModelNode));
                    isAnySubOptionChecked = optionnodes.Any(x => x.IsChecked);
                    if (isAnySubOptionChecked)
                        return isAnySubOptionChecked;

                    foreach (var subOption in optionnodes)
                    {
                        isAnySubOptionChecked = IsAnySubOptionChecked(subOption as OptionXmlTreeModelNode);
                        if (isAnySubOptionChecked)
                            return isAnySubOptionChecked;
                    }
                }
            }
            return isAnySubOptionChecked;
        }

        /// <summary>
        /// Method to decide whether to check or uncheck components 
        /// depend on Option is checked or uncheked
        /// </summary>
        /// <param name="isChecked">current IsChecked property value</param>
        private void SetComponentsCheckedState(bool isChecked)
        {
            // Sets every component child, visible or not, to the given value, with a matching
            // Checked or Unchecked state.
            if (this.Children != null && this.Children.Any())
            {
                if (this.Children.Any<IXmlTreeModelNode>(child => child.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    List<IXmlTreeModelNode> compNodes = Children.ToList().FindAll(child => child.GetType() == typeof(CompXmlTreeModelNode));
                    // When all components already match, nothing is written. This avoids
                    // re-running their setters during the repeated cascade calls.
                    if (compNodes.ToList().TrueForAll(child => child.IsChecked == isChecked))
                        return;
                    for (int compIndex = 0; compIndex < compNodes.Count; compIndex++)
                    {
                        compNodes[compIndex].IsChecked = isChecked;
                        compNodes[compIndex].NodeCheckState = isChecked ? XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.Unchecked;
                    }
                }
            }
        }

        /// <summary>
        /// Method to check if any child components is installed are not
        /// </summary>
        /// <returns>true if any components is installed/ false if none of components installed</returns>
        public bool IsAnyComponentIsInstalled()
        {
            // The image names "UpToDate", "NewVersion" and "UpdateRequired" mark an installed
            // component. When the node has component children, the test covers all of its children
            // and sub-options are not searched. Only a node without component children asks its
            // option children recursively.
            bool isComponentInstalled = false;
            if (this.Children != null && this.Children.Any())
            {
                if (this.Children.Any<IXmlTreeModelNode>(child => child.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    // Example: one component child whose image list holds "NewVersion" makes the
                    // result true.
                    isComponentInstalled = this.Children.ToList().Any<IXmlTreeModelNode>(x => x.ImgNamesList.Any<string>(s => s == "UpToDate" || s == "NewVersion" || s == "UpdateRequired"));
                    if (isComponentInstalled)
                    {
                        return true;
                    }
                }
                else if(!isComponentInstalled)
                {
                    List<IXmlTreeModelNode> optionnodes = this.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));
                    if (optionnodes != null && optionnodes.Any())
                    {
                        foreach (var subOption in optionnodes)
                        {
                            isComponentInstalled = (subOption as OptionXmlTreeModelNode).IsAnyComponentIsInstalled();
                            if (isComponentInstalled)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return isComponentInstalled;
        }

        /// <summary>
        /// Method to check if all child components is installed are not
        /// </summary>
        /// <returns>true if all components are installed/ false otherwise</returns>
        public bool IsAllComponentIsInstalled()
        {
            bool isComponentInstalled = false;
            if (this.Children != null && this.Children.Any())
            {
                if (this.Children.Any<IXmlTreeModelNode>(child => child.GetType() == typeof(CompXmlTreeModelNode)))
                {
                    // All is evaluated over every child, option children included, so one child
                    // without an installed image name gives false. In that case the sub-option
                    // branch below is not tried, because it is an else to the component test.
                    isComponentInstalled = this.Children.ToList().All<IXmlTreeModelNode>(x => x.ImgNamesList.Any<string>(s => s == "UpToDate" || s == "NewVersion" || s == "UpdateRequired"));
                    if (isComponentInstalled)
                    {
                        return true;
                    }
                }
                else if (!isComponentInstalled)
                {
                    // Without component children, the first sub-option that reports all its
                    // components installed makes this node report true.
                    List<IXmlTreeModelNode> optionnodes = this.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode));
                    if (optionnodes != null && optionnodes.Any())
                    {
                        foreach (var subOption in optionnodes)
                        {
                            isComponentInstalled = (subOption as OptionXmlTreeModelNode).IsAllComponentIsInstalled();
                            if (isComponentInstalled)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return isComponentInstalled;
        }

        /// <summary>
        /// Clears this option by writing the fields directly, so the NodeCheckState setter's
        /// cascades do not run and components and sub-options stay unchanged. It then unchecks
        /// parent options that no longer have all their sub-options checked. Nothing happens while
        /// a checked option depends on this one.
        /// </summary>
        public void SetIsCheckedToFalse()
        {
            if (!IsAnyDependantsSelected())
            {
                // The state string is updated through its setter, so the TreeNodeCheckedState
                // notification fires alongside the IsChecked and NodeCheckState notifications
                // raised below.
                _isChecked = false;
                _nodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                TreeNodeCheckedState = _nodeCheckState.ToString();
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("NodeCheckState");

                if (Parent != null)
                {
                    OptionXmlTreeModelNode parentOption = Parent as OptionXmlTreeModelNode;
                    if (parentOption != null && parentOption.IsChecked)
                    {
                        if (parentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysChecked && parentOption.NodeCheckState != XmlTreeModelNodeCheckStateTypes.AlwaysUnChecked)
                        {
                            // This node is now unchecked, so the second test holds. A parent that
                            // still counts as all checked, for example because it has a visible
                            // component child, is recomputed through UpdateOptionParents instead.
                            if (!IsAllSubOptionsChecked(Parent as OptionXmlTreeModelNode) && !IsChecked)
                            {
                                if (Parent.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Unchecked)
                                {
                                    //when any child are not selected then parent change to unchecked
                                    Parent.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Unchecked;
                                }
                                // The clear climbs one level by calling the same method on the
                                // parent, which repeats the check on its own parent. The parent's
                                // component children are then unchecked through their IsChecked
                                // setters.
                                if (Parent.IsChecked)
                                {
                                    (Parent as OptionXmlTreeModelNode).SetIsCheckedToFalse();
                                    var optionChildren = (Parent as OptionXmlTreeModelNode).Children;
                                    if (optionChildren == null)
                                        return;
                                    // Only component children are cleared here. Sibling
                                    // sub-options keep their own states.
                                    optionChildren.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)).ForEach(x => { x.IsChecked = false; });
                                }
                            }
                            else
                            {
                                UpdateOptionParents(Parent);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks this option as checked without going through SetIsChecked, so no parent or
        /// component cascade runs. Its dependencies are marked first, and in the three offline
        /// workflows listed the option stays user-changeable.
        /// </summary>
        public void SetPrevABVersionsIsCheckedState(WizardWorkflowTypes workFlow)
        {
            _isChecked = true;
            SelectPrevABVersionsDependantNodes(workFlow);
            // In OfflineInstallAllTools, OfflineInstallation and OfflineInstallationForAdditionalTools
            // the option stays user-changeable as Checked; in other workflows it is locked as
            // AlwaysChecked.
            _nodeCheckState = ((workFlow == WizardWorkflowTypes.OfflineInstallAllTools || workFlow == WizardWorkflowTypes.OfflineInstallation || workFlow == WizardWorkflowTypes.OfflineInstallationForAdditionalTools) ?
                                            XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.AlwaysChecked);
            // Only the IsChecked and TreeNodeCheckedState notifications fire, because
            // _nodeCheckState is written directly rather than through its setter.
            OnPropertyChanged("IsChecked");
            TreeNodeCheckedState = _nodeCheckState.ToString();
        }

        /// <summary>
        /// Finds each dependency across the visible option trees under the top-level entries, in
        /// the same way as SelectDependantNodes, but marks it directly instead of through its
        /// setters.
        /// </summary>
        private void SelectPrevABVersionsDependantNodes(WizardWorkflowTypes workFlow)
        {

            if (this.OptionDependencyGuidList != null && this.OptionDependencyGuidList.Any())
            {
                var allOptions = GetAllOptionsList();
                if (allOptions == null || !allOptions.Any())
                    return;

                foreach (var optionDependentId in this.OptionDependencyGuidList)
                {
                    OptionXmlTreeModelNode optionDependentNode = null;
                    foreach (var rootOption in allOptions)
                    {
                        if (rootOption is OptionXmlTreeModelNode)
                        {
                            optionDependentNode = (rootOption as OptionXmlTreeModelNode).FindOptionById(optionDependentId, rootOption as OptionXmlTreeModelNode);
                            if (optionDependentNode != null)
                                break;
                        }
                    }
                    if (optionDependentNode != null && !optionDependentNode.IsChecked)
                    {
                        // C# allows access to another instance's private fields of the same class.
                        // Writing them directly avoids SetIsChecked on the dependency, so its
                        // components, parents and own dependencies are left untouched.
                        optionDependentNode._isChecked = true;
                        // Only direct dependencies are marked; their own dependencies are not
                        // followed. OfflineInstallationForAdditionalTools is not in this test. In that
                        // workflow dependencies become AlwaysChecked while the option itself is
                        // Checked.
                        optionDependentNode._nodeCheckState = ((workFlow == WizardWorkflowTypes.OfflineInstallAllTools || workFlow == WizardWorkflowTypes.OfflineInstallation) ? 
                                                               XmlTreeModelNodeCheckStateTypes.Checked : XmlTreeModelNodeCheckStateTypes.AlwaysChecked);
                        optionDependentNode.TreeNodeCheckedState = optionDependentNode._nodeCheckState.ToString();
                        OnPropertyChanged("IsChecked");
                    }
                }
            }
        }

    }    
}
