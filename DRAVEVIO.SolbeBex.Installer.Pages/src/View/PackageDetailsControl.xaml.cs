namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PackageDetailsControl.xaml
    /// </summary>
    public partial class PackageDetailsControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageDetailsControl" /> class.
        /// </summary>
        public PackageDetailsControl()
        {
            this.InitializeComponent();        
        }
    }
}
