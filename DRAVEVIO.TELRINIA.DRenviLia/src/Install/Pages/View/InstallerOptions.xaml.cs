/*
 * Code-behind for an installer options view: it builds its XAML controls, then fills two labels
 * with text from the installer product resources.
 */
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System.Windows;
using System.Windows.Controls;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    /// <summary>
    /// Interaction logic for InstallerOptions.xaml
    /// </summary>
    public partial class InstallerOptions : UserControl
    {
        public InstallerOptions()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates both labels.
            lblInstall.Text = InstallerProductResources.Install;
            lblOfflineDownload.Text = InstallerProductResources.OfflineInstallation;
        }
    }
}
