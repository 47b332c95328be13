/*
 * Code-behind for a tree-view control that turns events from its inner controls into bubbling
 * routed events on the control itself: tree selection changes, checkbox check and uncheck, and
 * clicks in the list of previous-version components. TreeViewExtensions finds the TreeViewItem for
 * a data item, and the item for a TreeViewItem, by walking generated containers level by level,
 * because a TreeView's own generator only knows its root items. When a checkbox in an unselected
 * row captures the mouse, that row is selected first and a checked-changed event is raised after
 * it. Clicking a checkbox opens its tooltip when the tooltip text is non-empty, and leaving the
 * checkbox closes it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
        public static class TreeViewExtensions
        {
            /// <summary>
            /// Tries the tree's own generator first, which only covers root items; if that misses,
            /// it searches the nested levels.
            /// </summary>
            public static TreeViewItem ContainerFromItem(this TreeView treeView, object item)
            {
                TreeViewItem container = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);
                if (container != null)
                    return container;
                return ContainerFromItem(treeView.ItemContainerGenerator, treeView.Items, item);
            }

            /// <summary>
            /// Depth-first search: for each child it asks that child's container generator for the
            /// item, then recurses into the same container. It returns null as soon as a child has
            /// no generated container, without trying later siblings, so collapsed or virtualized
            /// branches are not found.
            /// </summary>
            private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, object item)
            {
                foreach (object curChildItem in itemCollection)
                {
                    TreeViewItem parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curChildItem);
                    if (parentContainer == null)
                        return null;

                    TreeViewItem curContainer = (TreeViewItem)parentContainer.ItemContainerGenerator.ContainerFromItem(item);
                    if (curContainer != null)
                        return curContainer;

                    TreeViewItem subChildContainer = ContainerFromItem(parentContainer.ItemContainerGenerator, parentContainer.Items, item);
                    if (subChildContainer != null)
                        return subChildContainer;
                }

                return null;
            }

            /// <summary>
            /// The inverse of ContainerFromItem; a generator returns DependencyProperty.UnsetValue
            /// rather than null for a container it does not own, so both values count as a miss.
            /// </summary>
            public static object ItemFromContainer(this TreeView treeView, TreeViewItem container)
            {
                object parentTreeView = treeView.ItemContainerGenerator.ItemFromContainer(container);
                if (parentTreeView != null && parentTreeView != DependencyProperty.UnsetValue)
                    return parentTreeView;
                return ItemFromContainer(treeView.ItemContainerGenerator, treeView.Items, container);

            }

            /// <summary>
            /// The same walk as the private ContainerFromItem. A recursive result is already
            /// filtered of UnsetValue by the inner check, so only null is tested after recursing.
            /// </summary>
            private static object ItemFromContainer(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, TreeViewItem container)
            {
                foreach (object curChildItem in itemCollection)
                {
                    TreeViewItem parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curChildItem);
                    if (parentContainer == null)
                        return null;

                    object curContainer = parentContainer.ItemContainerGenerator.ItemFromContainer(container);
                    if (curContainer != null && curContainer != DependencyProperty.UnsetValue)
                        return curContainer;

                    object subChildContainer = ItemFromContainer(parentContainer.ItemContainerGenerator, parentContainer.Items, container);
                    if (subChildContainer != null)
                        return subChildContainer;
                }

                return null;
            }
        }

    /// <summary>
    /// Interaction logic for CustomeTreeView.xaml
    /// </summary>
    public partial class CustomeTreeView
    {
        public CustomeTreeView()
        {
            InitializeComponent();
        }
    
        // Declare the routed event [customeTreeView Selection Changed Event]
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }
        // Raise Selection CHanged RoutedEvent
        private void RaiseSelectionChangedEvent()
        {
            // The args carry no selected item; handlers must read the new selection themselves.
            var latestSelectionChangedEvent = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(latestSelectionChangedEvent);
        }

        // Handle tree selected item changed and bubble up the event via RoutedEvent
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSelectionChangedEvent();
        }

        #region checkBox checked callout

        /// <summary>
        /// Unchecking raises the same event as checking, so listeners must read the checkbox state
        /// to tell the two apart.
        /// </summary>
        private void CustomeTreeView_Unchecked(object sender, RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        // Declare the routed event [customeTreeView Checked Changed Event]
        public static readonly RoutedEvent CheckedChangedEvent = EventManager.RegisterRoutedEvent("CheckedChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        /// <summary>
        /// Exposed as Checked, while the routed event is registered under the name CheckedChanged.
        /// </summary>
        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedChangedEvent, value); }
            remove { RemoveHandler(CheckedChangedEvent, value); }
        }

        // Raise Checked Changed RoutedEvent
        private void RaiseCheckedChangedEvent()
        {
            var latestCheckedChangedEvent = new RoutedEventArgs(CheckedChangedEvent);
            RaiseEvent(latestCheckedChangedEvent);
        }

        // Handle checkbox checked and bubble up the event via RoutedEvent
        private void customeTreeView_Checked(object sender, RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        private void chbdata_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var chbOption = sender as CheckBox;
                var txtTooltip = (TextBlock)chbOption.FindName("txtTooltip");
                // The tooltip opens only when the named text block has text, so a node with an
                // empty description shows nothing on click.
                if (txtTooltip.Text != string.Empty)
                {
                    ((ToolTip) chbOption.ToolTip).IsOpen = true;
                    ((ToolTip) chbOption.ToolTip).HasDropShadow = true;
                }
            }
            catch (Exception ex)
            {
                // A non-CheckBox sender, a failed FindName or a tooltip that is not a ToolTip
                // throws here; it is logged and the click continues.
                Log.Summary.LogError(ex);
            }
            
        }

        private void chbdata_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                var chbOption = sender as CheckBox;
                // Only tooltips that have content are closed.
                if (((ToolTip)chbOption.ToolTip).Content != null)
                    ((ToolTip)chbOption.ToolTip).IsOpen = false;
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        // if the checkbox is not in the current selecte item, select the item 
        #endregion

        private void Chbdata_OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            // Selects the row that owns the pressed element before its checkbox state is reported.
            if (e.OriginalSource is FrameworkElement)
            {
                var dataContext = (e.OriginalSource as FrameworkElement).DataContext;
                if (dataContext != null)
                {
                    // Nodes are compared by Name, not by reference: with "A" selected, pressing in
                    // row "B" selects B, while a different node also named "A" counts as already
                    // selected.
                    if (tree.SelectedItem == null || !((OptionXmlTreeModelNode) tree.SelectedItem).Name.Equals(((OptionXmlTreeModelNode) dataContext).Name))
                    {
                        // Forces pending layout and container generation so the lookup below can
                        // find the row's TreeViewItem.
                        tree.UpdateLayout();
                        TreeViewItem item = tree.ContainerFromItem(dataContext);
                        item.IsSelected = true;
                        // Raised after the selection changes, so a handler reading the tree's
                        // selection sees the clicked node.
                        RaiseCheckedChangedEvent();
                    }
                }
            }
        }


        // Declare the routed event [Previous Product Vesrion Selection Changed Event]
        public static readonly RoutedEvent PreviousProdcutVesrionSelectionChangedEvent = EventManager.RegisterRoutedEvent("PreviousProdcutVesrionSelectionChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        public event RoutedEventHandler PreviousProdcutVesrionSelectionChanged
        {
            add { AddHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
            remove { RemoveHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
        }

        // Raise Selection CHanged RoutedEvent
        private void RaisePreviousProdcutVesrionSelectionChangedEvent()
        {
            var latestPrevProdVersCbpChangedEvent = new RoutedEventArgs(PreviousProdcutVesrionSelectionChangedEvent);
            RaiseEvent(latestPrevProdVersCbpChangedEvent);
        }

        /// <summary>
        /// Moves the list selection to the clicked component before raising the event, so listeners
        /// reading lstCbpComponents.SelectedItem get that component.
        /// </summary>
        private void PreviousProdcutVesrionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                var dataContext = (e.OriginalSource as FrameworkElement).DataContext;
                if (dataContext != null)
                {
                    // Compared by reference, and assigned only on a change; the event below is
                    // raised even when the item was already selected.
                    if (lstCbpComponents.SelectedItem != dataContext)
                        lstCbpComponents.SelectedItem = dataContext;
                    RaisePreviousProdcutVesrionSelectionChangedEvent();
                }
            }
        }
    }

}
