/*
 * Gives the tool two shared log sources, a brief summary stream and a detailed activity stream,
 * both registered under the same name and told apart by their description and level. Each is built
 * on first read of its property and the same instance is returned afterwards; the startup banner
 * from Program goes to the detailed one.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

    /// <summary>
    /// This class provides access to the log streams for messaging.
    /// </summary>
    internal class Log : ILogSourceProvider
    {
        private static readonly string NAME = "CleanupTool";
        private static readonly string DESCRIPTION_SUMMARY = "Brief summary of activity";

        private static readonly string DESCRIPTION_DETAILED = "Detailed activity";

        #region Background Worker Log Sources

        private static LogSource _summary = null;

        private static LogSource _detailed = null;

        public static LogSource Summary
        {
            get
            {
                // Built only on first access, so nothing is created until a caller actually logs a
                // summary.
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
                    // LogSource.DETAILED selects the detailed level, unlike the summary source.
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }

                return _detailed;
            }
        }

        #endregion Background Worker Log Sources
    }
}
