/*
 * Hosts package details as a user control whose code-behind only builds the visual tree through
 * InitializeComponent, adding no handlers or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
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
