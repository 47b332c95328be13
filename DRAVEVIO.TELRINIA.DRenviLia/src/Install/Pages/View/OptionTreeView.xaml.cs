namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlView;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;

    /// <summary>
    /// Interaction logic for OptionTreeView.xaml
    /// </summary>
    public partial class OptionTreeView : UserControl
    {
        public OptionTreeView()
        {
            InitializeComponent();
        }


        #region SelectionChanged event
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
                "SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        // Provide CLR accessors for the event
        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        // This method raises the SelectionChanged event
        void RaiseSelectionChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.SelectionChangedEvent);
            RaiseEvent(newEventArgs);
        }

        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            RaiseSelectionChangedEvent();
        }

        /// <summary>
        /// Unchecking raises the same CheckedChanged event as checking, so handlers see both
        /// directions and must read the state themselves.
        /// </summary>
        private void CustomeTreeView_Unchecked(object sender, RoutedEventArgs e)
        {
            this.RaiseCheckedChangedEvent();
        }
        #endregion SelectionChanged event

        #region Checked event
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent CheckedChangedEvent = EventManager.RegisterRoutedEvent(
            "CheckedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        // Provide CLR accessors for the event
        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedChangedEvent, value); }
            remove { RemoveHandler(CheckedChangedEvent, value); }
        }

        // This method raises the CheckedChanged event
        void RaiseCheckedChangedEvent()
        {
            // The CLR event named Checked wraps the routed event registered as CheckedChanged.
            // Because it bubbles, ancestors can handle it without holding a reference to this
            // control.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.CheckedChangedEvent);
            RaiseEvent(newEventArgs);
        }

        private void customeTreeView_Checked(object sender, RoutedEventArgs e)
        {
            this.RaiseCheckedChangedEvent();
        }
        #endregion Checked event

        /// <summary>
        /// Opens the tool tip of the clicked check box when it has a text.
        /// </summary>
        /// <param name="sender">Out sending object.</param>
        /// <param name="e">Out EventArgs</param>
        private void chbdata_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox chk = sender as CheckBox;
                if (chk != null)
                {
                    // The tooltip opens only when its txtTooltip text is non-empty. A ToolTip of
                    // another type makes the cast throw, and that is only logged.
                    TextBlock txtTooltip = (TextBlock)chk.FindName("txtTooltip");
                    if (null != txtTooltip && txtTooltip.Text != string.Empty)
                    {
                        ((ToolTip)chk.ToolTip).IsOpen = true;
                        ((ToolTip)chk.ToolTip).HasDropShadow = true;
                    }
                }
            }
            catch (Exception excp)
            {
                // Errors are logged, not rethrown, so a click on a check box never ends in an
                // exception.
                Log.Summary.LogError(excp);
            }
        }

        private void chbdata_MouseLeave(object sender, MouseEventArgs e)
        {

            try
            {
                var chk = sender as CheckBox;
                // The tooltip is closed only when it has content. Any failure is logged so that
                // mouse movement never raises an error.
                if (chk != null && (ToolTip)chk.ToolTip != null && ((ToolTip)chk.ToolTip).Content != null)
                {
                    ((ToolTip)chk.ToolTip).IsOpen = false;
                }
            }
            catch (Exception excp)
            {
                Log.Summary.LogError(excp);
            }
        }


        private void Chbdata_OnGotMouseCapture(object sender, MouseEventArgs e)
        {
           // below lines updates Widget layout..
            try
            {
                var source = e.OriginalSource as FrameworkElement;
                if (source != null)
                {
                    var xmlData = source.DataContext;
                    if (xmlData != null)
                    {
                        // Items are compared by Name, so two items with the same Name count as
                        // already selected. The clicked item is selected before CheckedChanged is
                        // raised, so handlers read it as SelectedItem.
                        if (this.tree.SelectedItem == null || !((OptionXmlTreeModelNode)this.tree.SelectedItem).Name.Equals(((OptionXmlTreeModelNode)xmlData).Name))
                        {
                            // The layout is updated first so the item's container exists before it
                            // is looked up.
                            this.tree.UpdateLayout();
                            var item = this.tree.ContainerFromItem(xmlData);
                            item.IsSelected = true;
                            this.RaiseCheckedChangedEvent();
                        }

                    }
                }

            }
            catch (Exception excp)
            {
                Log.Summary.LogError(excp);
            }
        }

        #region PreviousProdcutVesrionSelectionChanged event

        public static readonly RoutedEvent PreviousProdcutVesrionSelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "PreviousProdcutVesrionSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OptionTreeView));

        // Provide CLR accessors for the event
        public event RoutedEventHandler PreviousProdcutVesrionSelectionChanged
        {
            add { AddHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
            remove { RemoveHandler(PreviousProdcutVesrionSelectionChangedEvent, value); }
        }

        // This method raises the PreviousProdcutVesrionSelectionChanged event
        void RaisePreviousProdcutVesrionSelectionChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(OptionTreeView.PreviousProdcutVesrionSelectionChangedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Will get called on PreviousProdcut versions, if we check/uncheck corresponding check box.
        /// Selects the corresponding item in the list and raises the PreviousProdcutVesrionSelectionChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PreviousProdcutVesrionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The XAML wires this to both Checked and Unchecked. The list item is selected first
            // so handlers see it as SelectedItem, and the event is raised even when the item was
            // already selected.
            var source = e.OriginalSource as FrameworkElement;
            if (source != null)
            {
                var xmlData = source.DataContext;
                if (xmlData != null)
                {                    
                    if (lstCbpComponents != null && lstCbpComponents.SelectedItem != xmlData)
                    {
                        lstCbpComponents.SelectedItem = xmlData;
                    }
                    
                    this.RaisePreviousProdcutVesrionSelectionChangedEvent();
  
                }
            }
        }

        #endregion PreviousProdcutVesrionSelectionChanged event

    }
}
