using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Log class for GAC Utilities logs.
    /// </summary>
    class Log : ILogSourceProvider
    {
        /// <summary>
        /// GAC Utilities log source.
        /// </summary>
        public static LogSource GacUtilities = new LogSource("GacUtilities", "Common GAC Utility logging.", null);

        /// <summary>
        /// GAC utilities security log source
        /// </summary>
        public static LogSource Security = new LogSource("Gac.Util.Security", "GAC utility security logging", null);
    }
}
