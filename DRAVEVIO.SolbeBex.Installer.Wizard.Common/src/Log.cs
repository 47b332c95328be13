/*
 * Provides two lazily created log sources for this assembly, one at summary level and one at
 * detailed level, both named Wizard.Common. Each is built on the first read of its property and
 * returned on every later read. Code in this assembly, such as the page models and the list
 * checks, writes through Log.Detailed.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using Logging;

    class Log : ILogSourceProvider
    {
        // ===================
        // Public static properties
        // ===================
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

        // ===================
        // Local
        // ===================
        private static string NAME = "Wizard.Common";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Null until the matching property is first read.
        /// </summary>
        private static LogSource _summary = null;
        private static LogSource _detailed = null;
    }
}
