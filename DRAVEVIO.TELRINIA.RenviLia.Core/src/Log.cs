/*
 * Exposes two shared "Core" log sources, a summary one and a detailed one, each built on the first
 * read of its property and reused for every later read.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

    class Log : ILogSourceProvider
    {
        #region Protected Data

        private static string NAME = "Core";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        private static LogSource _summary = null;
        private static LogSource _detailed = null;

        #endregion

        #region Public Properties

        public static LogSource Summary
        {
            get 
            {
                // The null check makes creation lazy: the LogSource is constructed only when
                // Summary is first read, and the cached object is returned afterward.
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

        #endregion
    }
}
