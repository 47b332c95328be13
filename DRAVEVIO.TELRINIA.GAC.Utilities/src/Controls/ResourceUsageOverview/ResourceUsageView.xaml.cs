/*
 * Each Update disposes the previous view model and then binds the view to a new
 * ResourceUsageViewModel built from the given entries and time. Unloading disposes the current
 * one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview
{
  /// <summary>
  /// Interaction logic for ResourceUsageView.xaml
  /// </summary>
  public partial class ResourceUsageView : UserControl
  {
    private ResourceUsageViewModel _resourceUsageViewModel;

    public ResourceUsageView()
    {
      InitializeComponent();
    }

    public ResourceUsageView(IEnumerable<ResourceUsageEntryViewModel> entries, DateTime lastUpdated) : this()
    {
      Update(entries, lastUpdated);
    }

    public void Update(IEnumerable<ResourceUsageEntryViewModel> entries, DateTime lastUpdated)
    {
      // Dispose old version of View Model
      _resourceUsageViewModel?.Dispose();

      _resourceUsageViewModel = new ResourceUsageViewModel(entries, lastUpdated);
      DataContext = _resourceUsageViewModel;
    }

    /// <summary>
    /// Dispose nulls Entries, but the field keeps the model, so a later Update disposes it again;
    /// Dispose's null check makes that repeat a no-op.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      _resourceUsageViewModel?.Dispose();
    }
  }
}
