/*
 * Lists the wizard workflows. None is -1 and the rest count up from 0 to 9, which the inline
 * markers at 0 and 5 reflect.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public enum WizardWorkflowTypes
    {
        None = -1,
        OnlineInstallation, //0---Install online workflow
        DownloadOffline,
        OfflineInstallation,
        UnInstallation,
        DownloadAllToolsOffline,
        OfflineInstallAllTools, //5
        DownloadOfflineForAdditionalTools,
        OfflineInstallationForAdvancedMode,
        InstallationTools,
        OfflineInstallationForAdditionalTools
    }
}
