/*
 * Exposes fixed read-only values under the same property names as ResourceUsageEntryViewModel,
 * without change notification, so anything bound to it sees one constant entry.
 */
using System;
using Prism.Mvvm;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview.DesignTime
{
  public class ResourceUsageEntryViewModel_DesignTime
  {
    private double _percentage = 15.6448;


    public string Description
    {
      get { return "Memory area 0 (Data, Input, Output, Code and Nonsafe data)"; }
    }

    public double Percentage
    {
      get { return _percentage; }
    }

    public string PercentageText
    {
      // Rounds half to even, so the stored 15.6448 shows as "16 %".
      get { return $"{Math.Round(_percentage, 0, MidpointRounding.ToEven)} %"; }
    }

    public string ExtraInfo
    {
      get { return $"(224 KB of 1432 KB)"; }
    }

    public bool ProvideDetails
    {
      get { return true; }
    }
  }
}
