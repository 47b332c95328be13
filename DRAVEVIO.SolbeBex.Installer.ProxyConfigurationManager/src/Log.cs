/*
 * Sets up two shared logging targets under one name, one for a brief summary and one for detailed
 * activity. Each target is created the first time its property is read and then reused.
 */
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Class to initialize the logfile it has 2 types
    /// </summary>
    class Log : ILogSourceProvider
    {
        private static string NAME = "ProxyConfigManager";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";
        private static LogSource _summary = null;
        private static LogSource _detailed = null;
        public static LogSource Summary
        {
            // The check and the assignment are not locked, so this lazy creation assumes access
            // from one thread.
            get { if (null == _summary) 
                    _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                return _summary; }
        }

        public static LogSource Detailed
        {
            get {
                if (null == _detailed)
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                return _detailed; }
        }

    }
}
