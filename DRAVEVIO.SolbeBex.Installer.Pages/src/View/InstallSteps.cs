/*
 * The same three installation steps, declared again in the View namespace.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
}
