/*
 * Holds the install outcome of one product instance as a status plus error text, and defines
 * exit-code constants that callers compare process exit codes against.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    /// <summary>
    /// InstallStatusInfo to keep track of the install status of each individual product instance
    /// </summary>
    public class InstallStatusInfo
    {
        public InstallStatus InstallationStatus
        {
            get { return installStatus; }
            set { installStatus = value; }
        }
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
        /// <summary>
        /// A new instance reports Unknown with an empty error message until a caller sets them.
        /// </summary>
        private InstallStatus installStatus = InstallStatus.Unknown;
        private string errorMessage = string.Empty;

        #region ExitCode Constants

        public const int     ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        public const int     ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        public const int     ERROR_UNKNOWN_EXITCODE__REBOOT_INITIATED = 1073807364;

        #endregion

    }
}
