/*
 * Code-behind for a user control holding an option tree and a component list, which turns their
 * input into three bubbling routed events for parent pages. The selected-item-changed handler
 * raises SelectionChanged; the check, uncheck and mouse-capture handlers raise CheckedChanged,
 * exposed as the Checked event; the list checkbox click raises
 * PreviousProdcutVesrionSelectionChanged. Before raising, handlers that know the touched item
 * first move the tree or list selection onto it, so subscribers reading the selection see that
 * item. Checkbox click and mouse-leave also open and close the checkbox tooltip.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;

    /// <summary>
    /// Interaction logic for CustomeTreeView.xaml
    /// </summary>
    public partial class CustomeTreeView : UserControl
    {
        /// <summary>
        /// The selection changed event.
        /// </summary>
        
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
"SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        /// <summary>
        /// The checked changed event.
        /// </summary>
        public static readonly RoutedEvent CheckedChangedEvent = EventManager.RegisterRoutedEvent(
"CheckedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        /// <summary>
        /// Raised after a checkbox click in the component list has moved that list's selection to
        /// the clicked item.
        /// </summary>
        public static readonly RoutedEvent PreviousProdcutVesrionSelectionChangedEvent = EventManager.RegisterRoutedEvent(
"PreviousProdcutVesrionSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomeTreeView));

        public CustomeTreeView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// CLR wrapper so handlers attach with += while living in the element's routed-event store.
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add { this.AddHandler(CustomeTreeView.SelectionChangedEvent, value); }
            remove { this.RemoveHandler(CustomeTreeView.SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Raise the selection changed event.
        /// </summary>
        private void RaiseSelectionChangedEvent()
        {
            // Source is left unset, so RaiseEvent fills it with this control.
            var evt = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(evt);
        }

        /// <summary>
        /// The tree_ selected item changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSelectionChangedEvent();
        }

 

        /// <summary>
        /// Unchecking and checking raise the same event, so subscribers must read the item state to
        /// learn the direction.
        /// </summary>
        private void CustomeTreeView_Unchecked(object sender, RoutedEventArgs e)
        {
            
                RaiseCheckedChangedEvent();
            
           
        }

        /// <summary>
        /// Named Checked but backed by CheckedChangedEvent, which also fires on unchecks and on
        /// mouse-capture selection.
        /// </summary>
        public event RoutedEventHandler Checked
        {
            add { this.AddHandler(CustomeTreeView.CheckedChangedEvent, value); }
            remove { this.RemoveHandler(CustomeTreeView.CheckedChangedEvent, value); }
        }

        private void RaiseCheckedChangedEvent()
        {
            var evt = new RoutedEventArgs(CheckedChangedEvent);
            RaiseEvent(evt);
        }

        private void customeTreeView_Checked(object sender, RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        private void chbdata_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var chbOption = sender as CheckBox;
                // A sender that is not a CheckBox, or a missing named text block, throws here, and
                // the catch only logs it.
                var txtTooltip = (TextBlock)chbOption.FindName("txtTooltip");
                // The tooltip opens only when there is text to show, so options without a
                // description get no empty popup.
                if (txtTooltip.Text != string.Empty)
                {
                    ((ToolTip)chbOption.ToolTip).IsOpen = true;
                    ((ToolTip)chbOption.ToolTip).HasDropShadow = true;
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        private void chbdata_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                var chbOption = sender as CheckBox;
                // Only tooltips with content are closed; a ToolTip property holding something else
                // fails the cast and is logged.
                if (((ToolTip)chbOption.ToolTip).Content != null)
                {
                    ((ToolTip)chbOption.ToolTip).IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogError(ex);
            }
        }

        private void Chbdata_OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            var chbOption = sender as CheckBox;
            // The original source's data context identifies the tree node whose checkbox was
            // pressed.
            var source = e.OriginalSource as FrameworkElement;
            if (source == null)
            {
                return;
            }
            var dataContext = source.DataContext;
            if (dataContext == null)
            {
                return;
            }
            // Compared by Name, not reference: if the pressed node matches the current selection,
            // nothing changes and no event is raised. Both casts assume tree items are
            // OptionXmlTreeModelNode.
            if (this.tree.SelectedItem != null && ((OptionXmlTreeModelNode)this.tree.SelectedItem).Name.Equals(((OptionXmlTreeModelNode)dataContext).Name))
            {
                return;
            }

            // Forces a layout pass so the tree's item containers are generated before the
            // container lookup below.
            this.tree.UpdateLayout();
            var selectedTreeViewItem = TreeViewExtensions.ContainerFromItem(this.tree, dataContext);
            // Selection is moved before CheckedChanged is raised, so subscribers already see the
            // pressed node as selected.
            selectedTreeViewItem.IsSelected = true;
            RaiseCheckedChangedEvent();
        }

        public event RoutedEventHandler PreviousProdcutVesrionSelectionChanged
        {
            add { this.AddHandler(CustomeTreeView.PreviousProdcutVesrionSelectionChangedEvent, value); }
            remove { this.RemoveHandler(CustomeTreeView.PreviousProdcutVesrionSelectionChangedEvent, value); }
        }

        private void RaisePreviousProdcutVesrionSelectionChangedEvent()
        {
            RoutedEventArgs evt = new RoutedEventArgs(PreviousProdcutVesrionSelectionChangedEvent);
            RaiseEvent(evt);
        }

        private void PreviousProdcutVesrionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's data context identifies the list row.
            var source = e.OriginalSource as FrameworkElement;
            if (source == null)
            {
                return;
            }
            var dataContext = source.DataContext;
            if (dataContext == null)
            {
                return;
            }
            // Assigns only when the row differs by reference, avoiding a redundant selection
            // change.
            if (!(this.lstCbpComponents.SelectedItem == dataContext))
            {
                this.lstCbpComponents.SelectedItem = dataContext;
            }
            // Raised on every click that gets this far, whether or not the selection moved.
            RaisePreviousProdcutVesrionSelectionChangedEvent();
        }
    }
}
