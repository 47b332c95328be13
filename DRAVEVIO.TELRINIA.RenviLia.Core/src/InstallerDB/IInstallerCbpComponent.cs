/*
 * An installer component that also carries a settable array of option ids.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
  public interface IInstallerCbpComponent : IInstallerComponent
  {
    string[] OptionIds { get; set; }
  }
}
