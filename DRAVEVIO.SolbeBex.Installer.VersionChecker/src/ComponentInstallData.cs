using System;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  /// <summary>
  /// Component install data
  /// </summary>
  public class ComponentInstallData : IComponentInstallData
  {
    private IComponentInfo componentInfo;
    private Version compVersionInstalled;
    private ComponentType compType;
    private DateTime dateTime;
    private bool isInstallCheckInfoProvided;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="compInfo" type="IComponentInfo">
    /// <para>
    /// Component infomration
    /// </para>
    /// </param>
    public ComponentInstallData(IComponentInfo compInfo)
    {
      #region Contracts
      // The version checker is read right away below, so it must be set on compInfo; it stays null
      // when the type matched no case in SetComponentType.
      ErrorBase.Require(compInfo != null);
      #endregion
      this.componentInfo = compInfo; ;
      // Version and date are copied once here, so a check run after this object is built does not
      // change them.
      this.compVersionInstalled = compInfo.CompVersChecker.ComponentInstalledVersion;
      this.compType = compInfo.CompType;
      this.dateTime = compInfo.CompVersChecker.ComponentInstalledDate;
      // True when an install check id is given, or, for a file list component, when every key file
      // entry has a non-empty key. The && binds tighter than ||, so the file list test only
      // applies when the id is empty; an empty key collection also counts as provided.
      this.isInstallCheckInfoProvided = (!string.IsNullOrEmpty(compInfo.CompInstallCheckId)) ||
                                        compInfo.CompType.Equals(ComponentType.FileListComponent) &&
                                        compInfo.CollKeyFiles.ToList().TrueForAll(compObj => !string.IsNullOrEmpty(compObj.Key));
    }

    /// <summary>
    /// Component identifier
    /// </summary>
    public string CompDescId
    {
      get { return this.componentInfo.CompDescId; }
    }
    /// <summary>
    /// Component version as described in description.xml
    /// </summary>
    public string CompDescVersion
    {
      get { return this.componentInfo.CompVersion; }
    }
    /// <summary>
    /// Component product identifier(the identifier IN Reigstery or XMLInstalledPackage File)
    /// </summary>
    public string CompInstalledProductKey
    {
      get { return this.componentInfo.CompInstallCheckId; }
    }

    /// <summary>
    /// The version number that finded in system
    /// </summary>
    public Version CompInstalledProductVersion
    {
      get { return this.compVersionInstalled; }
    }
    /// <summary>
    /// component pkg name
    /// </summary>
    public string CompName
    {
      get { return this.componentInfo.CompName; }
    }
    /// <summary>
    /// component Description
    /// </summary>
    public string CompDescription
    {
      get { return this.componentInfo.ComponentDescription; }

    }
    /// <summary>
    /// option name value used in installer
    /// </summary>
    public string OptionName
    {
      get { return this.componentInfo.CompOptionName; }

    }
    /// <summary>
    /// date from system file created date.
    /// </summary>
    public DateTime DateOfInstall
    {
      get { return this.dateTime; }
    }
    /// <summary>
    /// Component type
    /// </summary>
    public ComponentType CompType
    {
      get { return this.compType; }
    }
    /// <summary>
    /// TRUE if install check id for setup components or key file path for file list component is provided in the description.xml file
    /// </summary>
    public bool IsInstallCheckInfoProvided
    {
      get { return this.isInstallCheckInfoProvided; }
    }
  }
}
