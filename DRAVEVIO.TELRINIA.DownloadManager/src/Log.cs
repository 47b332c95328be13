/*
 * Supplies two lazily created static log sources for the download manager, one at summary level
 * and one at detailed level, both under the same source name. Each getter builds its LogSource on
 * first access and returns that same instance afterwards; the downloaders here write through
 * Log.Detailed.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    class Log : ILogSourceProvider
    {
        private static string NAME = "DownloadManager";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";
        static private LogSource _summary  = null;
        static private LogSource _detailed = null;
        static public LogSource Summary
        {
            get
            {
                if (_summary == null)
                {
                    _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                }
                return _summary;
            }
        }
        static public LogSource Detailed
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
    }
}
