namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview
{
  #region Using directives

  using System;
  using System.Collections.ObjectModel;
  using System.Collections.Generic;
  using System.Linq;

  using Prism.Mvvm;

  #endregion

  /// <summary>
  /// View model for the resource usage overview.
  /// </summary>
  internal class ResourceUsageViewModel : BindableBase, IDisposable
  {
    #region Fields

    private string _lastUpdated = string.Empty;

    #endregion

    public ResourceUsageViewModel(IEnumerable<ResourceUsageEntryViewModel> entries, DateTime updateTime)
    {
      // Initialize data
      UpdateValues(entries, updateTime);
    }

    /// <summary>
    /// Get the list which contains all available resource usage entries.
    /// </summary>
    public ObservableCollection<ResourceUsageEntryView> Entries { get; private set; }

    /// <summary>
    /// Gets the time of the last variable update.
    /// </summary>
    public string LastUpdated
    {
      get { return _lastUpdated; }
      private set
      {
        SetProperty(ref _lastUpdated, value);
      }
    }

    /// <summary>
    /// Dispose the object to clear all shared references.
    /// </summary>
    public void Dispose()
    {
      if (Entries != null)
      {
        Entries.Clear();
        Entries = null;
      }
    }

    /// <summary>
    /// Updates all values of the resource usage overview.
    /// </summary>
    /// <param name="entries">List of resource usage entries</param>
    /// <param name="updateTime">Update time</param>
    public void UpdateValues(IEnumerable<ResourceUsageEntryViewModel> entries, DateTime updateTime)
    {
      // Update 'last update' text.
      LastUpdated = string.Format(Properties.Resources.UpdatedAfterGenerateCode, updateTime.ToString("yyyy-MM-dd HH:mm:ss"));
      // The same collection instance is reused across calls, so the bound ItemsSource stays
      // unchanged. It is cleared and refilled below.
      if (Entries == null) Entries = new ObservableCollection<ResourceUsageEntryView>();

      Entries.Clear();
      // This ordering by Description is lazy, and both passes below enumerate it again, so "first"
      // below means first in this order. Descriptions must not be null.
      entries = entries.OrderBy(e => e.Description);
      foreach (var entry in entries)
      {
        // Memory-area entries are held back here and placed at the top afterwards.
        if (!entry.Description.Contains(Properties.Resources.TotalMemoryArea0) && !entry.Description.Contains(Properties.Resources.UserMemoryConfigName))
          Entries.Add(new ResourceUsageEntryView(entry));
      }

      // Only the first match of each kind is shown; further matches are dropped from the list.
      var warnEntry = entries.FirstOrDefault(e => e.Description.Contains(Properties.Resources.UserMemoryConfigName));
      var msgEntry = entries.FirstOrDefault(e => e.Description.Contains(Properties.Resources.TotalMemoryArea0));
      if (warnEntry != null)
        Entries.Insert(0, new ResourceUsageEntryView(warnEntry));
      // Final order: the UserMemoryConfigName entry at index 0, the TotalMemoryArea0 entry at 1,
      // then the rest alphabetically. If only one of the two is present, it takes index 0.
      if (msgEntry != null)
        Entries.Insert(warnEntry != null ? 1 : 0, new ResourceUsageEntryView(msgEntry));
    }

  }
}
