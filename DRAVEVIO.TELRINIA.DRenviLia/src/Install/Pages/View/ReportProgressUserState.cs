/*
 * Holds one progress report: the install step, the current task name, and flags for the progress
 * bar and component list.
 */
using System;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
  public class ReportProgressUserState
  {
    public InstallSteps InstallationSteps { get; set; }

    public String  CurrentTaskName { get; set; }

    public bool ShowProgressBar { get; set; }

    public bool DisableComponentsInstallList { get; set; }
  }
}
