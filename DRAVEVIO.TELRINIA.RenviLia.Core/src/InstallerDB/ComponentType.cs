namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
  /// <summary>
  /// Type of component
  /// </summary>
  public enum ComponentType
  {
    /// <summary>
    /// Unspecified is the default for components whose type is not given.
    /// </summary>
    Unspecified,
    CodesysPackage,
    Setup,
    FileList,
  }
}
