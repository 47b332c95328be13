// Log sources of this assembly: its callers (GatewayPlcV3Util, ComServerCodesysV23, WinServiceController) use Log; written on the pattern of the other RenviLia parts' Log.cs.
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    internal class Log : ILogSourceProvider
    {
         // define source name
        private static string NAME = "Utilities";

        // define category names
        private static string DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static string DESCRIPTION_DETAILED = "Detailed activity";
        
        // declare log source
        private static LogSource _summary = null;
        private static LogSource _detailed = null;
        
        /// <summary>
        /// define and return log source.
        /// </summary>
        public static LogSource Summary
        {
            get
            {
                // The source is created on first access and cached. The null check has no locking,
                // so simultaneous first calls may each construct one.
                if (_summary == null)
                {
                    _summary = new LogSource(NAME, DESCRIPTION_SUMMARY, LogSource.SUMMARY);
                }

                return _summary;
            }
        }

        /// <summary>
        /// define and return log source.
        /// </summary>
        public static LogSource Detailed
        {
            get
            {
                if (_detailed == null)
                {
                    // Shares the source name with Summary and differs only in description and
                    // level.
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }

                return _detailed;
            }
        }
    }
}
