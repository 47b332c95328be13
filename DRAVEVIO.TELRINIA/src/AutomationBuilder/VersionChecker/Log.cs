using System;

using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;


namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Logging to the system logs
    /// </summary>
    internal class Log : ILogSourceProvider
    {
        /// <summary>
        /// The major log channel of this library
        /// </summary>
        public static LogSource Detailed 
        { 
            get 
            { 
                // This lazy initialization is not locked; concurrent first calls may create two
                // LogSource instances, and the last one wins.
                if (_detailed == null)
                {
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }
                return _detailed; 
            } 
        }

        #region Private 

        /// <summary>
        /// Type names implementing this interface (the module names)
        /// </summary>
        private static string NAME = "AB.VersionChecker";

        /// <summary>
        /// Log channel description
        /// </summary>
        private static string DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Log channels
        /// </summary>
        private static LogSource _detailed = null;

        #endregion

    }
}
