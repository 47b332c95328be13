/*
 * Wraps a tree of options and a list of components and turns their low-level input into three
 * bubbling routed events: SelectionChanged, CheckedChanged (subscribed to through the Checked
 * event) and PreviousProdcutVesrionSelectionChanged. A selection change in tree raises
 * SelectionChanged. Checking, unchecking, or capturing the mouse on an option that is not yet
 * selected raises CheckedChanged. A click on a previous-version check box first selects that row
 * in lstCbpComponents and then raises the version event. Check box clicks and mouse leave also
 * open and close each option's tooltip, and these handlers log any exception instead of letting it
 * escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    /// <summary>
    /// Interaction logic for OptionTreeView.xaml
    /// </summary>
    public partial class OptionTreeView : UserControl
    {
        public OptionTreeView()
        {
            // Builds the visual tree and assigns the named elements tree and lstCbpComponents,
            // which the handlers below read, so it must run before any event can arrive.
            InitializeComponent();
        }

        #region Routed event handling routines...

        /// <summary>
        /// Bubble routing lets any ancestor element handle the event, not only direct subscribers
        /// of this control.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
                                            "SelectionChanged",
                                             RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler), typeof(OptionTreeView));

        /// <summary>
        /// Occurs when user changes the selection option.
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        private void RaiseSelectionChangedEvent()
        {
            // The args carry only the routed event identity, so handlers must read the new
            // selection from the control themselves.
            RoutedEventArgs newArgs = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(newArgs);
        }
        #endregion
        #region Routed event handling routines...
        /// <summary>
        /// Occurs when  product selection option option state is changed.
        /// </summary>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Unchecking and checking raise the same CheckedChanged event, so a handler cannot tell
        /// them apart from the event and must read the node state.
        /// </summary>
        private void CustomeTreeView_Unchecked(object sender, RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }

        /// <summary>
        /// The registered name is CheckedChanged, but the CLR event that wraps it is named Checked.
        /// </summary>
        public static readonly RoutedEvent CheckedChangedEvent = EventManager.RegisterRoutedEvent(
                                           "CheckedChanged",
                                            RoutingStrategy.Bubble,
                                            typeof(RoutedEventHandler), typeof(OptionTreeView));

        /// <summary>
        /// Occurs when user checks one of the options.
        /// </summary>
        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedChangedEvent, value); }
            remove { RemoveHandler(CheckedChangedEvent, value); }
        }

        private void RaiseCheckedChangedEvent()
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(CheckedChangedEvent);
            RaiseEvent(newArgs);
        }

        private void customeTreeView_Checked(object sender, RoutedEventArgs e)
        {
            RaiseCheckedChangedEvent();
        }
        #endregion


        #region Show/hide tooltip routines...
        /// <summary>
        /// Displays tooltip information for options...
        /// </summary>
        private void chbdata_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox cb = sender as CheckBox;
                if (cb != null)
                {
                    // The tooltip opens only when its TextBlock exists and holds text other than
                    // the empty string; if ToolTip is not a ToolTip, the cast throws and the error
                    // is logged.
                    TextBlock txtTooltip = (TextBlock)cb.FindName("txtTooltip");
                    if (txtTooltip != null && txtTooltip.Text != string.Empty)
                    {
                        ((ToolTip)cb.ToolTip).IsOpen = true;
                        ((ToolTip)cb.ToolTip).HasDropShadow = true;
                    }
                }

            }
            catch (Exception ex)
            {
                DRAVEVIO.TELRINIA.RenviLia.Utilities.Log.Detailed.LogError(ex, "Unable to process tooltip show event.");
            }
        }

        /// <summary>
        /// Hides the tooltip information for options...
        /// </summary>
        private void chbdata_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                CheckBox cb = sender as CheckBox;
                // The tooltip closes only when one exists and has content, so check boxes without
                // one are left alone.
                if (cb != null && (ToolTip)cb.ToolTip != null && ((ToolTip)cb.ToolTip).Content != null)
                {
                    ((ToolTip)cb.ToolTip).IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.TELRINIA.RenviLia.Utilities.Log.Detailed.LogError(ex, "Unable to process tooltip hide event.");
            }
        }

        /// <summary>
        /// User mouse selection routines...
        /// </summary>
        private void Chbdata_OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            try
            {
                // OriginalSource is the element actually under the mouse, and its DataContext is
                // cast to OptionXmlTreeModelNode; any other type throws, and the error is logged.
                FrameworkElement ele = e.OriginalSource as FrameworkElement;
                if (ele != null)
                {
                    var dataContext = ele.DataContext;
                    if (dataContext != null)
                    {
                        // Nodes are compared by Name, so another node with the same name counts as
                        // already selected.
                        if (tree.SelectedItem == null || !((OptionXmlTreeModelNode)tree.SelectedItem).Name.Equals(((OptionXmlTreeModelNode)dataContext).Name))
                        {
                            // UpdateLayout forces the item containers to be generated, so
                            // ContainerFromItem can find the TreeViewItem for this data context.
                            tree.UpdateLayout();
                            TreeViewItem item = TreeViewExtensions.ContainerFromItem(tree, dataContext);
                            item.IsSelected = true;

                            // A selection made by mouse capture is reported as a check change, so
                            // listeners refresh as they would after a check box toggle.
                            RaiseCheckedChangedEvent();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.TELRINIA.RenviLia.Utilities.Log.Detailed.LogError(ex, "Unable to process got mouse capture event.");
            }
        }
        #endregion

        #region Previous product version option select/deselect routines...
        /// <summary>
        /// Event to notify when the user changes Show all previous versions option.
        /// </summary>
        public event RoutedEventHandler PreviousProdcutVesrionSelectionChanged
        {
            add { this.AddHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
            remove { this.RemoveHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
        }


        public static readonly RoutedEvent PreviousProdcutVesrionSelectionChangedEvent = EventManager.RegisterRoutedEvent(
                    "PreviousProdcutVesrionSelectionChanged", RoutingStrategy.Bubble,
                    typeof(RoutedEventHandler), typeof(OptionTreeView));

        private void RaisePreviousProdcutVesrionSelectionChangedEvent()
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(PreviousProdcutVesrionSelectionChangedEvent);
            this.RaiseEvent(newArgs);
        }

        private void PreviousProdcutVesrionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement ele = e.OriginalSource as FrameworkElement;
            if (ele != null)
            {
                var dataContext = ele.DataContext;
                if (dataContext != null)
                {
                    // The list selection is moved to the clicked row so listeners read the right
                    // component; the event is raised even when that row was already selected.
                    if (lstCbpComponents != null && !(lstCbpComponents.SelectedItem == dataContext))
                    {
                        lstCbpComponents.SelectedItem = dataContext;
                    }
                    RaisePreviousProdcutVesrionSelectionChangedEvent();
                }
            }
        }

        #endregion
    }
}
