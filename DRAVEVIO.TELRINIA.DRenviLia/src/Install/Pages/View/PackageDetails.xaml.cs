/*
 * Code-behind that only builds the PackageDetails control from its markup.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class PackageDetails : UserControl
    {
        public PackageDetails()
        {
            InitializeComponent();
        }
    }
}
