namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// Provides status information for Installation.
    /// </summary>
    public class InstallStatusInfo
    {
        /// <summary>
        /// Exit codes 1641 (reboot started) and 3010 (reboot needed) are Windows Installer success
        /// codes.
        /// </summary>
        public const int ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        public const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        public const int ERROR_UNKNOWN_EXITCODE__REBOOT_INITIATED = 1073807364;

        /// <summary>
        /// Starts as Unknown with an empty message until the installer sets them.
        /// </summary>
        InstallStatus installStatus = InstallStatus.Unknown;
        /// <summary>
        /// Execution status of the installer.
        /// </summary>
        public InstallStatus InstallationStatus
        {
            get { return installStatus; }
            set { installStatus = value; }
        }
        string errorMessage = string.Empty;
        /// <summary>
        /// If the installation failed, the particular error may be available 
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
    }
}
