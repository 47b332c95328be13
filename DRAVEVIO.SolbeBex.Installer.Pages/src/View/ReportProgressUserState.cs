/*
 * Carries one progress update: the install step, the current task name and two display flags.
 */
namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
	public class ReportProgressUserState
	{
		public InstallSteps InstallationSteps { get; set; }

		public string CurrentTaskName { get; set; }

		public bool ShowProgressBar { get; set; }
		public bool DisableComponentsInstallList { get; set; }
	}
}
