/*
 * Names the wizard workflows with explicit values. None is -1 and the rest run from 0 to 11, so
 * member order does not decide the numbers.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public enum WizardWorkflowTypes
    {
        None = -1,
        InstallOnline = 0,
        DownloadOfflineData = 1,
        InstallOffline = 2,
        UninstallAll = 3,
        RepairAll = 4,
        Modify = 5,
        InstallAdditionalTools = 6,
        DownloadOfflineAdditionalTools = 7,
        BrowseandInstallPackage = 8,
        InstallOfflineAdditionalTools = 9,
        SoftwareUpdate = 10,
        OneClickUpdate = 11,
    }
}
