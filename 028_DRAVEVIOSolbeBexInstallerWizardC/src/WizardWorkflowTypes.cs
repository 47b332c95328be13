namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    /// <summary>
    /// None is -1; the real workflows start at 0, so the numeric values match the inline notes.
    /// </summary>
    public enum WizardWorkflowTypes
    {
        None = -1,
        InstallOnline, //0---Install online workflow
        DownloadOfflineData,
        InstallOffline,
        UninstallAll,
        RepairAll,
        Modify, //5
        InstallAdditionalTools,
        DownloadOfflineAdditionalTools,
        BrowseandInstallPackage,
        InstallOfflineAdditionalTools
    }
}
