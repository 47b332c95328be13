using System.Windows.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview
{
  /// <summary>
  /// Interaction logic for ResourceUsageEntryView.xaml
  /// </summary>
  public partial class ResourceUsageEntryView : UserControl
  {
    private ResourceUsageEntryViewModel _viewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceUsageEntryView"/> class.
    /// </summary>
    public ResourceUsageEntryView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceUsageEntryView"/> class.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    public ResourceUsageEntryView(ResourceUsageEntryViewModel viewModel) : this()
    {
      // The overview holds these views directly as items, and an ItemsControl does not set the
      // DataContext of UIElement items, so it is set here.
      _viewModel = viewModel;
      DataContext = _viewModel;
    }
  }
}
