namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    /// <summary>
    /// Supported installer modes.
    /// </summary>
    public enum InstallMode
    {
        /// <summary>
        /// No Install action.
        /// </summary>
        None,

        /// <summary>
        /// Install action.
        /// </summary>
        Install,

        /// <summary>
        /// Maintenance action.
        /// </summary>
        Maintenance,

        /// <summary>
        /// Update action.
        /// </summary>
        Update
    }
}
