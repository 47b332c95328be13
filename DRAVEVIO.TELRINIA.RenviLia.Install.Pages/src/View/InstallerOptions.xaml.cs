/*
 * WPF control whose constructor loads its XAML, then sets its two labels' text from the resource
 * strings.
 */
using System.Windows.Controls;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    /// <summary>
    /// Interaction logic for InstallerOptions.xaml
    /// </summary>
    public partial class InstallerOptions : UserControl
    {
        public InstallerOptions()
        {
            InitializeComponent();

            // This must follow InitializeComponent, because the named label fields stay null until
            // the XAML is loaded.
            lblInstall.Text = Properties.Resources.Install;
            lblOfflineDownload.Text = Properties.Resources.OfflineInstallation;
        }
    }
}
