namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    /// <summary>
    /// Result of InstallerUtilities.CheckIfUninstallActionNeeded: whether the installed version
    /// has to be uninstalled before this one is installed.
    /// The setup forms read the same values under their short names.
    /// </summary>
    public enum IsUninstallActionNeeded
    {
        /// <summary>
        /// Nothing to uninstall: the installed version equals this one, or nothing is installed.
        /// </summary>
        UninstallNotNeededinstalledEqual,

        /// <summary>
        /// A lower (older) version is installed and has to be uninstalled first.
        /// </summary>
        UninstallNeededInstalledLower,

        /// <summary>
        /// A higher (newer) version is installed.
        /// </summary>
        UninstallNeededInstalledHigher,

        No = UninstallNotNeededinstalledEqual,
        NeedsToUninstall = UninstallNeededInstalledLower,
        AlreadyNewerVerInstalled = UninstallNeededInstalledHigher
    }
}
