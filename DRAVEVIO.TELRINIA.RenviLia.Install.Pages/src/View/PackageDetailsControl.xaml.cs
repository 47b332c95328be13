using System.Windows;
using System.Windows.Controls;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    /// <summary>
    /// Interaction logic for PackageDetailsControl.xaml
    /// </summary>
    public partial class PackageDetailsControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageDetailsControl"/> class.
        /// </summary>
        public PackageDetailsControl()
        {
            // Loads the XAML that creates DataGridListView. The XAML gives the grid no columns and
            // no data source.
            InitializeComponent();
        }
    }
}
