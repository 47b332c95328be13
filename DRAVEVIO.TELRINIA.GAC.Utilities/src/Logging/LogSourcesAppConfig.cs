/*
 * Reads per-source trace levels from the executable's system.diagnostics configuration. Each
 * source's level comes from its switchValue or, failing that, from the value of the switch named
 * by switchName. The result is parsed once into a static dictionary on the first lookup. GetLevel
 * answers from that cache with a fallback, while GetDefaultLevel reads its own appSettings key
 * every time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    public class LogSourcesAppConfig
    {
        #region Members

        /// <summary>
        /// Null until the first Config access. After a successful load it is never refreshed.
        /// </summary>
        private static Dictionary<string, SourceLevels> _config;
        #endregion

        #region Properties

        private static Dictionary<string, SourceLevels> Config
        {
            get
            {
                if (_config == null)
                {
                    // If parsing throws, the field stays null and the next access tries again.
                    _config = GetLevelsFromAppConfig();
                }
                return _config;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the trace level for LogSource.
        /// </summary>
        /// <param name="logSourceName">Name of the Log Source.</param>
        /// <param name="defaultLevel">Default Level</param>
        /// <returns></returns>
        public static SourceLevels GetLevel(string logSourceName,
                                                    SourceLevels defaultLevel = SourceLevels.Warning)
        {
            // Keys use the dictionary's default ordinal comparer, so source names are matched
            // case-sensitively.
            if (Config.ContainsKey(logSourceName))
            {
                return Config[logSourceName];
            }
            return defaultLevel;
        }

        public static SourceLevels GetDefaultLevel()
        {
            // Kept when the key is missing or its value is not an exact enum name.
            SourceLevels defaultLevel = SourceLevels.Information;

            if (ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey] != null)
            {
                string defaultLevelString = ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey];
                // Enum.IsDefined on a string accepts only an exact, case-sensitive single member
                // name. For example, "Warning" passes, while "warning" or "8" leave the default
                // Information.
                if (Enum.IsDefined(typeof(SourceLevels), defaultLevelString))
                {
                    defaultLevel = (SourceLevels)Enum.Parse(typeof(SourceLevels), defaultLevelString);
                }
            }
            return defaultLevel;
        }
        
        /// <summary>
        /// Parses the App.config for LogSources
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, SourceLevels> GetLevelsFromAppConfig()
        {
            Dictionary<string, SourceLevels> levels=new Dictionary<string, SourceLevels>();
            
            // open the app.config of the executable
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // If the executable's config has no system.diagnostics section, GetSection returns
            // null and the property access below throws.
            var systemDiagnostics = (ConfigurationSection) config.GetSection("system.diagnostics");

            // get the system.diagnostics sources
            var sources = systemDiagnostics.ElementInformation.Properties["sources"].Value as ConfigurationElementCollection;

            // get the system.diagnostics switches
            var switches = systemDiagnostics.ElementInformation.Properties["switches"].Value as ConfigurationElementCollection;

            // put the switches into a nice dictionary
            var simpleSwitches=new Dictionary<string, string>();
            // Switch names that appear more than once keep the last value.
            foreach (var mySwitch in switches)
            {
                var switchInfo = ((ConfigurationElement) mySwitch).ElementInformation;
                var switchName = switchInfo.Properties["name"].Value as string;
                var switchValue = switchInfo.Properties["value"].Value as string;
                simpleSwitches[switchName] = switchValue;
            }

            // iterate through the sources
            foreach (var bareSource in sources)
            {
                var source = ((ConfigurationElement) bareSource).ElementInformation;
                string name = source.Properties["name"].Value as string;
                string switchValue = source.Properties["switchValue"].Value as string;
                string switchName = source.Properties["switchName"].Value as string;

                // a source needs either a switchValue or a switchName
                if (switchName == null && switchValue == null)
                {
                    // One bad source aborts the whole load, so no source gets a configured level.
                    throw new Exception("invalid configuration settings");
                }

                if (switchValue == null)
                {
                    // If switchName names a switch that is not defined, this indexer throws
                    // KeyNotFoundException.
                    switchValue = simpleSwitches[switchName];
                }

                SourceLevels sourceLevel;
                // Parsing ignores case, so "verbose" becomes Verbose. A value that does not parse
                // skips the source, which then gets the caller's default from GetLevel.
                if (Enum.TryParse<SourceLevels>(switchValue, true, out sourceLevel))
                {
                    // A source name that appears more than once keeps its last parsed level.
                    levels[name] = sourceLevel;
                }
            }

            return levels;
        }

        #endregion
    }
}
