/*
 * Mirrors ResourceUsageViewModel's bindable members. The Entries getter builds a new collection of
 * seven entry views on every read, each wrapping an entry view model with no details action.
 * LastUpdated formats the current clock time into the same resource string that
 * ResourceUsageViewModel uses.
 */
#region Using directives

using System;
using Prism.Mvvm;
using System.Collections.ObjectModel;

#endregion

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview.DesignTime
{
  internal class ResourceUsageViewModel_DesignTime
  {
    public ObservableCollection<ResourceUsageEntryView> Entries
    {
      get
      {
        // Entries appear in the order written here; UpdateValues, by contrast, sorts by
        // Description and moves two entries to the top.
        return new ObservableCollection<ResourceUsageEntryView>
        {
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("Memory for IEC 61131 application", 50, "(1500 KB of 3000 KB)", true, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("Memory for additional files", 15.48, "(442 KB of 2450 KB)", false, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("Modbus TCP clients", 10, "(1 of 10)", false, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("Modbus TCP servers", 50, "(1 of 2)", false, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("OPC UA tags", 96, "(48 of 50)", false, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("Used Visualizations", 98.43, "(63 of 64)", false, null)),
          new ResourceUsageEntryView(new ResourceUsageEntryViewModel("BACnet IP objects", 33, "(33 of 100)", false, null))
        };
      }
    }

    public string LastUpdated
    {
      get
      {
        // Reads DateTime.Now on each get, so the text changes between reads; the pattern is the
        // same 24-hour, year-first format as UpdateValues.
        return string.Format(Properties.Resources.UpdatedAfterGenerateCode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
      }
    }
  }
}
