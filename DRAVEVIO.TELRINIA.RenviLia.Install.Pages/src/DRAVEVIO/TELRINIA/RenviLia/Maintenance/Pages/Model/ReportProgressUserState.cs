/*
 * Plain settable data holder pairing the install steps and current task name with flags for step
 * success, progress-bar visibility and disabling the components install list.
 */
using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model
{
    public class ReportProgressUserState
    {
        public InstallSteps InstallationSteps { get; set; }
        public string CurrentTaskName { get; set; }
        public Boolean CurrentStepSuccess { get; set; }
        public Boolean ShowProgressBar { get; set; }
        public Boolean DisableComponentsInstallList { get; set; }
    }
}
