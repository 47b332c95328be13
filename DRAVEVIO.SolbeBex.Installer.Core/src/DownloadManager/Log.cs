/*
 * Provides two shared log sources for the download manager, one for summary and one for detailed
 * activity, both registered under the name DownloadManager.
 */
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    /// <summary>
    /// Logging
    /// </summary>
    class Log : ILogSourceProvider
    {
        static string NAME = "DownloadManager";
        static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        static string DESCRIPTION_DETAILED = "Detailed activity";

        static LogSource _summary = null;
        static LogSource _detailed = null;

        public static LogSource Summary
        {
            get
            {
                // Created on first access and reused by every later caller.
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
    }
}
