/*
 * Sorts a process exit code into unknown, success, failure or reboot.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
  public enum ExitcodeStatus
  {
    Unknown,
    Success,
    Fail,
    Reeboot,
  }
}
