/*
 * Holds settable values for one progress update: the install step, the current task name, and
 * flags to show the progress bar and disable the components install list.
 */
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller
{
    public class ReportProgressUserState
    {
        public InstallSteps InstallationSteps { get; set; }

        public string CurrentTaskName { get; set; }

        public bool ShowProgressBar { get; set; }

        public bool DisableComponentsInstallList { get; set; }

        public ReportProgressUserState() { } 
    }
}
