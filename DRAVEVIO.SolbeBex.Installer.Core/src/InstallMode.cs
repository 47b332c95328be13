/*
 * Mode values passed to CreateRepository, numbered 0 (None) to 3 (Update).
 */
namespace DRAVEVIO.SolbeBex.Installer.Core
{
    public enum InstallMode
    {
        None,

        Install,

        Maintenance,

        Update
    }
}
