namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
  /// <summary>
  /// Tells in what mode the plugin is currently executing.
  /// </summary>
  public enum InstallMode
  {
    /// <summary>
    /// None is the default value before a mode is set.
    /// </summary>
    None,
    Install,
    Maintenance,
    Update,
  }
}
