/*
 * Supplies the wizard library's summary and detailed log sources, each built on the first read of
 * its property and reused afterwards. The page model's footer setup and the command-line parsing
 * report errors through the detailed source.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

    /// <summary>
    /// Log sources for Common Wizard
    /// </summary>
    internal class Log : ILogSourceProvider
    {
        #region PRIVATE FIELDS

        private static string NAME = "Wizard.Common";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Both stay null until their property is first read, which stores the new instance here
        /// for later reads.
        /// </summary>
        private static LogSource _summary = null;
        private static LogSource _detailed = null;

        #endregion 

        #region PROPERTIES

        /// <summary>
        /// Gets summary log source for the Common Wizard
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

        /// <summary>
        /// Gets detailed log source for the Common Wizard
        /// </summary>
        public static LogSource Detailed
        {
            get
            {
                if (_detailed == null)
                {
                    // Shares NAME with the summary source and differs only in its description and
                    // in LogSource.DETAILED as the level.
                    _detailed = new LogSource(
                        NAME,
                        DESCRIPTION_DETAILED,
                        LogSource.DETAILED);
                }

                return _detailed;
            }
        }

        #endregion
    }
}
