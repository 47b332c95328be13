/*
 * Supplies two log sources named "Setup", one at summary level and one at detailed level, each
 * built on first request and then reused.
 */
using System;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    class Log : ILogSourceProvider
    {
        private static String NAME = "Setup";
        private static String DESCRIPTION_SUMMARY = "Brief summary of activity";
        private static String DESCRIPTION_DETAILED = "Detailed activity";

        /// <summary>
        /// Stays null until Summary is first read, then holds the instance every later read
        /// returns.
        /// </summary>
        private static LogSource _summary = null;
        private static LogSource _detailed = null;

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
                    // Same NAME as the summary source; only description and level differ.
                    _detailed = new LogSource(NAME, DESCRIPTION_DETAILED, LogSource.DETAILED);
                }
                return _detailed;
            }
        }

    }
}
