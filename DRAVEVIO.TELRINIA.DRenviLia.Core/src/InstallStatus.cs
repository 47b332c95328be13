/*
 * Lists the outcome codes returned by component and engine install, uninstall, rollback and repair
 * calls, keeping success, reboot and failure cases apart; None is the default (0) value and
 * Unknown is the last member.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    /// <summary>
    /// Component install status
    /// </summary>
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
        Unknown
    }
}
