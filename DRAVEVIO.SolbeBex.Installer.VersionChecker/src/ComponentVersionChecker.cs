/*
 * Abstract base for per-type install checks. In the shown subclasses, the installed version and
 * date are filled only by CheckIfComponentInstalled.
 */
using System;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  public abstract class ComponentVersionChecker
  {
    public abstract ComponentInstalledStatus CheckIfComponentInstalled();
    public abstract Version ComponentInstalledVersion
    {
      get;
    }
    public abstract int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion);
    public abstract DateTime ComponentInstalledDate { get; }
  }
}
