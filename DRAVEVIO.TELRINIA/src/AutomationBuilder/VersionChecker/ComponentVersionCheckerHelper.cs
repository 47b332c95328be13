using System.Configuration;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// class defining the configuration parameters needed in version checker (used in LAC UI and TELRINIA install too)
    /// </summary>
    internal class ComponentVersionCheckerHelper
    {
        /// <summary>
        /// config flag to print the full logs of version checker or not
        /// </summary>
        private const string CONFIG_PRINT_FULL_VERSIONCHECKER_LOG = "DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.PrintFullLog";

        /// <summary>
        /// Caches the config lookup; null means the app setting has not been read yet, so it is
        /// read once per process.
        /// </summary>
        private static bool? _isPrintFullLog;
        /// <summary>
        /// Gets a value indicating whether the logs has to be printed in full log mode
        /// </summary>
        internal static bool IsPrintFullLog
        {
            get
            {
                if (!_isPrintFullLog.HasValue)
                {
                    // Set before parsing so a missing or unparsable setting leaves the cached
                    // value false instead of re-reading it on every call.
                    _isPrintFullLog = false; // default print log in less mode
                    bool isFullLog;
                    if (ConfigurationManager.AppSettings[CONFIG_PRINT_FULL_VERSIONCHECKER_LOG] != null
                        && bool.TryParse(ConfigurationManager.AppSettings[CONFIG_PRINT_FULL_VERSIONCHECKER_LOG], out isFullLog))
                    { // override the default
                        _isPrintFullLog = isFullLog;
                    }
                }

                // Always has a value here, because the branch above assigns false before any early
                // exit.
                return _isPrintFullLog.Value;
            }
        }
    }
}
