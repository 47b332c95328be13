/*
 * Bundles an install step, a task name and two display flags into one settable object with no
 * logic of its own.
 */
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages;
namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public class ReportProgressUserState
    {
        public InstallSteps InstallationSteps { get; set; }
        public string CurrentTaskName { get; set; }
        public bool ShowProgressBar { get; set; }
        public bool DisableComponentsInstallList { get; set; }
    }
}
