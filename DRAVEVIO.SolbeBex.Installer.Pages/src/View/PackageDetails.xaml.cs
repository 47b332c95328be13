/*
 * Code-behind for a WPF user control whose only logic is loading its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// Interaction logic for PackageDetails.xaml
    /// </summary>
    public partial class PackageDetails : UserControl
    {
        public PackageDetails()
        {
            InitializeComponent();
        }
    }
}
