/*
 * Defines two enumerations: the wizard modes, numbered 1 to 7, and the wizard execution results,
 * where Success is 0 and Failure, Aborted and Cancelled follow as 1 to 3.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    public static class Enums
    {
        public enum WizardMode
        {
            Install = 1,
            InstallUpdate = 2,
            InstallSwitchPackage = 3,
            Uninstall = 4,
            Update = 5,
            UpdateModify = 6,
            Modify = 7
        };

        public enum WizardExecutionResult
        {
            Success = 0,
            Failure = 1,
            Aborted = 2,
            Cancelled = 3
        }
    }
}
