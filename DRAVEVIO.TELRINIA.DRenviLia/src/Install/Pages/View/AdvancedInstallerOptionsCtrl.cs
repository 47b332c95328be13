/*
 * Code-behind for an installer options user control; it only loads its XAML-defined layout.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AdvancedInstallerOptionsCtrl.xaml
    /// </summary>
    public partial class AdvancedInstallerOptionsCtrl : UserControl
    {
        public AdvancedInstallerOptionsCtrl()
        {
            this.InitializeComponent();
        }
    }
}
