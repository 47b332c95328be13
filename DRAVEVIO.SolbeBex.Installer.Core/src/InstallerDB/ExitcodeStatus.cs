/*
 * Exit code outcomes, numbered implicitly from 0 (Unknown) to 4 (Reeboot).
 */
namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public enum ExitcodeStatus
    {
        Unknown,

        Success,

        Fail,

        UserCancelled,

        Reeboot,
    }
}
