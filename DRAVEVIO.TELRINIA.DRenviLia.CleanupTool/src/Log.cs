namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool
{
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;

    /// <summary>
    /// Class contaings all log sources
    /// </summary>
    internal class Log : ILogSourceProvider
    {
        /// <summary>
        /// Log source name
        /// </summary>
        private static string NAME = "CleanupTool";

        /// <summary>
        /// Summary of activity description
        /// </summary>
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        
        /// <summary>
        /// Deatailed description of activity
        /// </summary>
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Summary log source
        /// </summary>
        private static LogSource _summary = null;

        /// <summary>
        /// Detailed log source
        /// </summary>
        private static LogSource _detailed = null;

        /// <summary>
        /// Gets Summary of aactivity
        /// </summary>
        public static LogSource Summary
        {
            get
            {
                // Created on first use. The check is not synchronized, so concurrent first calls
                // could create two instances.
                if (_summary == null)
                {
                    // Both sources share the name "CleanupTool" and differ only by level, summary
                    // or detailed.
                    _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                }
                
                return _summary;
            }
        }
        
        /// <summary>
        /// Gets detailed activity
        /// </summary>
        public static LogSource Detailed
        {
            get
            {
                if (_detailed == null)
                {
                    // The detailed source records every step and error; the summary source marks
                    // only the start and end.
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }
                
                return _detailed;
            }
        }
    }
}
