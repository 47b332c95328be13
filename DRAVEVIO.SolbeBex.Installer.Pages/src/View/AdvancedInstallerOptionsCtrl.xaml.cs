/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic of its own.
 */
using System.Windows.Controls;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// Interaction logic for AdvancedInstallerOptionsCtrl.xaml
    /// </summary>
    public partial class AdvancedInstallerOptionsCtrl : UserControl
    {
        public AdvancedInstallerOptionsCtrl()
        {
            InitializeComponent();
        }
    }
}
