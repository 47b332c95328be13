namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Central location for all log sources in the application.
    /// </summary>
    internal class Log : ILogSourceProvider
    {
        #region Variables

        /// <summary>
        /// All sources share this name, so both level lookups in the application and user
        /// configuration resolve under the key "Logging".
        /// </summary>
        private static string NAME = "Logging";
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";
        /// <summary>
        /// Created on first access only. Each LogSource constructor also adds itself to
        /// LogSource.AllInstances.
        /// </summary>
        private static LogSource _summary = null;
        private static LogSource _detailed = null;

        #endregion

        #region Properties

        /// <summary>
        /// Provides logging for a brief summary of activity.
        /// </summary>
        public static LogSource Summary
        {
            // Because of the SUMMARY suffix, the constructor adds a second listener with the
            // DETAILED suffix, so summary entries are written to the detailed file as well.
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
        /// Provides logging for a detailed text of activity.
        /// </summary>
        public static LogSource Detailed
        {
            // The DETAILED suffix gets one listener, so only detailed entries are written to this
            // file.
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
