/*
 * Code-behind for a WPF user control: once InitializeComponent has built the named elements from
 * the XAML, the constructor sets the two labels' text from InstallerProductResources.
 */
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using System.Windows.Controls;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    /// <summary>
    /// Interaction logic for Installeroptions.xaml
    /// </summary>
    public partial class InstallerOptions : UserControl
    {
        #region Constructor
        public InstallerOptions()
        {
            InitializeComponent();
            this.lblInstall.Text = InstallerProductResources.Install;
            this.lblOfflineDownload.Text = InstallerProductResources.OfflineInstallation;
        } 
        #endregion

    }
}
