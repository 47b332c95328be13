/*
 * Outcome codes for install, uninstall, rollback, repair and update runs, with reboot variants and
 * failures split by stage such as prerequisites, dependencies and files, plus None and Unknown.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
  public enum InstallStatus
  {
    None,
    InstallationSuccess,
    InstallationSuccessRebootRequired,
    InstallationSuccessRebootInitiated,
    AlreadyInstalled,
    InstallationFail,
    UninstallationFail,
    PrerequisiteNotInstalled,
    DependencyInstallationFail,
    FilesInstallationFail,
    UninstallationSuccess,
    DependencyUninstallationFail,
    FilesUninstallationFail,
    RollbackSuccess,
    RollbackFailed,
    RepairSuccess,
    RepairFail,
    UpdateFailedAsABVersionPrereqNotMet,
    UpdatedFailedDuringPreparingForInstall,
    Unknown,
  }
}
