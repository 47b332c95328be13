/*
 * Lists the wizard page kinds. None is -1, Start is 0, and the rest count up from 1 to 8.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public enum WizardPageType
    {
        None = -1,
        Start = 0,
        Intermediate,
        Download,
        Processing,
        Finish,
        MaintenanceStart,
        OptionsPage,
        ProcessingUninstall,
        MaintenanceFinish
    }
}
