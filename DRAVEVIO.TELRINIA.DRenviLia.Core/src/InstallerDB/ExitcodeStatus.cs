namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Paramemeter used for mapping the process expected value
    /// </summary>
    public enum ExitcodeStatus
    {
        /// <summary>
        /// Default enum Value
        /// </summary>
        Unknown,

        /// <summary>
        /// For Installation/Un-installation success scenario
        /// </summary>
        Success,

        /// <summary>
        /// For Installation/Un-installation failed scenario
        /// </summary>
        Fail,

        /// <summary>
        /// For Installation/Un-installation reboot scenario
        /// </summary>
        Reeboot
    }
}
