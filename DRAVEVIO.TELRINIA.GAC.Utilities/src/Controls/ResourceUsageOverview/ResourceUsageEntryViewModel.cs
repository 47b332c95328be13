using System;
using Prism.Mvvm;
using Prism.Commands;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.ResourceUsageOverview
{
  /// <summary>
  /// View model used for the resource usage entries.
  /// </summary>
  /// <seealso cref="BindableBase" />
  public class ResourceUsageEntryViewModel : BindableBase
  {
    private double _percentage;
    private string _percentageText;
    private string _description;
    private string _extraInfo;
    private bool _provideDetails;
    private string _toolTip;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceUsageEntryViewModel"/> class.
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="percentage">The percentage.</param>
    /// <param name="extraInfo">The extra information.</param>
    /// <param name="provideDetails">if set to <c>true</c> [provide details].</param>
    /// <param name="showDetailsMethod">The method which is called when the Details button is pressed.</param>
    public ResourceUsageEntryViewModel(string description, double percentage, string extraInfo, bool provideDetails, Action<object> showDetailsMethod)
      : this(description, percentage, extraInfo, provideDetails, showDetailsMethod, string.Empty) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceUsageEntryViewModel"/> class.
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="percentage">The percentage.</param>
    /// <param name="extraInfo">The extra information.</param>
    /// <param name="provideDetails">if set to <c>true</c> [provide details].</param>
    /// <param name="showDetailsMethod">The method which is called when the Details button is pressed.</param>
    /// <param name="toolTip">Adds a tooltip on ResourceUsageEntryView if set.</param>
    public ResourceUsageEntryViewModel(string description, double percentage, string extraInfo, bool provideDetails, Action<object> showDetailsMethod, string toolTip)
    {
      UpdateValues(description, percentage, extraInfo, provideDetails, toolTip);
      // The command is fixed at construction; UpdateValues does not replace it.
      ShowDetailsCommand = new DelegateCommand<object>(showDetailsMethod);
    }

    /// <summary>
    /// Command for the Details button.
    /// </summary>
    public DelegateCommand<object> ShowDetailsCommand { get; private set; }

    /// <summary>
    /// Get the percentage. This is a value between 0 and 100.
    /// </summary>
    public double Percentage
    {
      get { return _percentage; }
      private set
      {
        // Prism raises PropertyChanged only when the value actually changes.
        SetProperty(ref _percentage, value);
      }
    }

    /// <summary>
    /// Gets the percentage text.
    /// </summary>
    public string PercentageText
    {
      get { return _percentageText; }
      private set
      {
        SetProperty(ref _percentageText, value);
      }
    }

    /// <summary>
    /// Returns the description of the resource entry.
    /// </summary>
    public string Description
    {
      get { return _description; }
      private set
      {
        SetProperty(ref _description, value);
      }
    }

    /// <summary>
    /// Get the extra info. No properties defined to allow flexible entries.
    /// </summary>
    public string ExtraInfo
    {
      get { return _extraInfo; }
      private set
      {
        SetProperty(ref _extraInfo, value);
      }
    }

    /// <summary>
    /// Returns if additional details are available or not.
    /// </summary>
    public bool ProvideDetails
    {
      get { return _provideDetails; }
      private set
      {
        SetProperty(ref _provideDetails, value);
      }
    }

    /// <summary>
    /// Gets the tooltip text of the entry.
    /// </summary>
    public string ToolTip
    {
      get { return _toolTip; }
      private set
      {
        SetProperty(ref _toolTip, value);
      }
    }

    /// <summary>
    /// Updates the values.
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="percentage">The percentage.</param>
    /// <param name="extraInfo">The extra information.</param>
    /// <param name="provideDetails">if set to <c>true</c> [provide details].</param>
    /// <param name="toolTip">Adds a tooltip on ResourceUsageEntryView if set.</param>
    public void UpdateValues(string description, double percentage, string extraInfo, bool provideDetails, string toolTip)
    {
      Description = description;
      Percentage = percentage;
      // Rounded half away from zero to a whole percent: 15.48 gives "15 %", 2.5 gives "3 %"
      // (half-to-even would give "2 %"). A value above 100 shows as text, e.g. "120 %", while the
      // bar, with Maximum 100, stays full.
      PercentageText = $"{Math.Round(percentage, 0, MidpointRounding.AwayFromZero)} %";
      ExtraInfo = extraInfo;
      ProvideDetails = provideDetails;
      // An empty or null tooltip removes the tooltip in the entry view. The five-argument
      // constructor passes an empty string, so those entries have none.
      ToolTip = toolTip;
    }
  }
}
