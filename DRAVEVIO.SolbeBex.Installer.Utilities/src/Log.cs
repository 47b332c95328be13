using System;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    /// <summary>
    /// Log sources associated with this assembly
    /// When included in Log files, this text will be displayed as the name of the source of the logged activity
    /// </summary>
    class Log : ILogSourceProvider
    {
        /// <summary>
        /// The source name shown in log files for both the summary and detailed sources.
        /// </summary>
        private static String NAME = "Utilities";
        private static String DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static String DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Log source that represents an overview or summary of activity in this assembly
        /// </summary>
        public static LogSource Summary
        {
            // Created on first use and then reused. The lazy creation is not synchronized.
            get
            {
                if (_summary == null)
                {
                    _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                }
                return _summary;
            }
        }
        private static LogSource _summary = null;

        /// <summary>
        /// Log source that represents a more detailed list of activities in this assembly
        /// </summary>
        public static LogSource Detailed
        {
            get
            {
                if (_detailed == null)
                {
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }
                return _detailed;
            }
        }
        private static LogSource _detailed = null;
    }
}
