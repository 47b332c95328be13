/*
 * Results of component install, uninstall, rollback and repair calls. Values are implicit, so
 * members count up from 0 in declaration order, and inserting a member shifts every later value.
 * RollbackComponent counts the three InstallationSuccess values and AlreadyInstalled as a
 * successful reinstall.
 */
namespace DRAVEVIO.SolbeBex.Installer.Core
{
    public enum InstallStatus
    {
        /// <summary>
        /// None
        /// </summary>
        None, //=0

        InstallationSuccess, //=1

        InstallationSuccessRebootRequired, //=2

        InstallationSuccessRebootInitiated, //=3

        AlreadyInstalled, //=4

        InstallationFail, //=5

        UninstallationFail, //=6

        PrerequisiteNotInstalled, //=7

        DependencyInstallationFail, //=8

        FilesInstallationFail, //=9

        UninstallationSuccess, //=10

        DependencyUninstallationFail, //=11
        
        FilesUninstallationFail, //=12

        RollbackSuccess, //=13

        RollbackFailed, //=14

        RepairSuccess, //=15

        RepairFail, //=16

        UpdateFailedAsABVersionPrereqNotMet, //=17

        UpdatedFailedDuringPreparingForInstall, //=18

        // The statuses the pages name besides the ones above.
        PackageIntegrityCheckFailed, NotRequired, NotSupported, ArchitectureMismatchFailure, InProgress, TimeOut, Cancelled, Aborted,

        /// <summary>
        /// Takes the value 27, after the eight members on the line above. UninstallComponent
        /// returns it for component types it has no branch for.
        /// </summary>
        Unknown
    } 
}
