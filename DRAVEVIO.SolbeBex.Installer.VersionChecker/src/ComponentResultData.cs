using System;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  /// <summary>
  /// Component result information store
  /// </summary>
  public class ComponentResultData : IComponentResult, IInConsistentComponent
  {
    #region Fields
    IComponentInfo componentInfo;
    ComponentInstalledStatus compInstallStatus;
    string expectedVersion;
    private IComponentInstallData compInstallData;
    string inconsistentReason;
    #endregion

    public ComponentResultData(IComponentInfo compInfo, ComponentInstalledStatus compInstallStatus)
    {
      #region Contracts
      ErrorBase.Require(compInfo != null);
      #endregion

      this.componentInfo = compInfo; ;
      this.compInstallStatus = compInstallStatus;
      this.compInstallData = new ComponentInstallData(this.componentInfo);
      // File list components are expected at their description version; other types use the
      // install check version.
      this.expectedVersion = compInfo.CompType.Equals(ComponentType.FileListComponent) ? compInfo.CompVersion : compInfo.CompInstallCheckVersion;
      // Starts as the status name; callers may overwrite it through the setter.
      this.inconsistentReason = this.compInstallStatus.ToString();
    }
    /// <summary>
    /// Install data of a component
    /// </summary>
    public IComponentInstallData GetCompInstallData
    {
      get { return this.compInstallData; }
    }
    /// <summary>
    /// Component install status
    /// </summary>
    public ComponentInstalledStatus CompInstallStatus
    {
      get
      {
        return this.compInstallStatus;
      }
      set
      {
        this.compInstallStatus = value;
      }
    }
    /// <summary>
    /// Gets the expected version of the component from the description.xml file
    /// </summary>
    public string ExpectedVersion
    {
      get
      {
        return this.expectedVersion;
      }
    }
    /// <summary>
    /// Install data of a component
    /// </summary>
    public IComponentInstallData CompInstallData
    {
      get
      {
        return this.compInstallData;
      }
    }
    /// <summary>
    /// Reason for the inconsistency in the component data
    /// </summary>
    public string InconsistentReason
    {
      get
      {
        return inconsistentReason;
      }
      set
      {
        inconsistentReason = value;
      }
    }
  }
}
