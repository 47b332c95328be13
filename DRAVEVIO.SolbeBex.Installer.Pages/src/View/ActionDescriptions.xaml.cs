/*
 * Binds the panel wrpActionDescription to OptionsPageModel.ActionDescriptionModelInstance when the
 * control loads and again on each visibility change.
 */
using System.Windows;
using System.Windows.Controls;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// Interaction logic for ActionDescriptions.xaml
    /// </summary>
    public partial class ActionDescriptions : UserControl
    {
        public ActionDescriptions()
        {
            InitializeComponent();
        }

        private void ActionDescriptions_OnLoad(object sender, RoutedEventArgs e)
        {
            wrpActionDescription.DataContext = OptionsPageModel.ActionDescriptionModelInstance;
        }

        private void ActionDescriptions_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The property is read again here, so the panel shows whatever instance it holds when
            // visibility flips, not only the one seen at load.
            wrpActionDescription.DataContext = OptionsPageModel.ActionDescriptionModelInstance;
        }
    }
}
