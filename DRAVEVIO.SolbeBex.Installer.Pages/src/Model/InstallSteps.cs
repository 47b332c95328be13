/*
 * Lists three installation steps: package integrity check, extraction and install.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    public enum InstallSteps
    {
        PackageIntegrityCheck,
        ExtractOperation,
        Install
    }
}
