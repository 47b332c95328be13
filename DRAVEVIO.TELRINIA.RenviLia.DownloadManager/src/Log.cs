/*
 * Supplies two shared log sources under one name: one built with the summary level and
 * description, the other with the detailed level. Each is created on the first read of its
 * property and reused after that.
 */
using DRAVEVIO.TELRINIA.RenviLia.Logging;

namespace DRAVEVIO.TELRINIA.RenviLia.DownloadManager
{
    class Log : ILogSourceProvider
    {

        /// <summary>
        /// The static field initializers below always run before this first static access, so the
        /// name and description are set when the source is built.
        /// </summary>
        public static LogSource Summary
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

        private static string NAME = "DownloadManager";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";
        private static LogSource _summary = null;
        private static LogSource _detailed = null;
    }
}
