using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// Every implementation must provide a log source class that defines summary and detailed logging used by the implemention 
    /// source.
    /// </summary>
    class Log : ILogSourceProvider //must have exactly this class to be able to load implementation
    {
        /// <summary>
        /// Both log sources share this name and differ only in their description and level.
        /// </summary>
        private static string NAME = "Core";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        static LogSource _summary = null;
        static LogSource _detailed = null;

        public static LogSource Summary
        {
            get
            {
                // Created on first use and reused for the rest of the process.
                if (null == _summary) _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                return _summary;
            }
        }

        public static LogSource Detailed
        {
            get
            {
                if (null == _detailed) _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                return _detailed;
            }
        }
    }
}
