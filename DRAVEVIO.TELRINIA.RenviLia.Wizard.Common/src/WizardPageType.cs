/*
 * Names the role of a wizard page. None is -1, below Start, which is 0.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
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
