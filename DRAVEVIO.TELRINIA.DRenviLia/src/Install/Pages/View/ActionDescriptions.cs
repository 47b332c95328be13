/*
 * Code-behind for a user control. Each time the control loads or changes visibility, it points the
 * wrapper element's data context at the shared action-description model held statically on
 * OptionsPageModel.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System.Windows;
    using System.Windows.Controls;

    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;

    /// <summary>
    /// Interaction logic for ActionDescriptions.xaml
    /// </summary>
    public partial class ActionDescriptions : UserControl
    {
        public ActionDescriptions()
        {
            this.InitializeComponent();
        }

        private void ActionDescriptions_OnLoad( object sender , RoutedEventArgs e )
        {
            this.wrpActionDescription.DataContext = OptionsPageModel.ActionDescriptionModelInstance;
        }

        private void ActionDescriptions_OnIsVisibleChanged( object sender , DependencyPropertyChangedEventArgs e )
        {
            // The static property is read again on every visibility change, so an instance stored
            // there after load is picked up.
            this.wrpActionDescription.DataContext = OptionsPageModel.ActionDescriptionModelInstance;
        }
    }
}
