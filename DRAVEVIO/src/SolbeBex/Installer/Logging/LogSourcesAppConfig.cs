using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Configures all <see cref="LogSource"/> objects with settings from an application configuration file. See Application.exe.config.
    /// </summary>
    public class LogSourcesAppConfig
    {
        /// <summary>
        /// Built on first use from the exe configuration and then cached. Later changes to the file
        /// are not picked up.
        /// </summary>
        private static Dictionary<string, SourceLevels> _config;

        private static Dictionary<string, SourceLevels> Config
        {
            get
            {
                if (_config == null)
                {
                    _config = GetLevelsFromAppConfig();
                }
                return _config;
            }
        }

        /// <summary>
        /// Gets the level of information in which to log for the given LogSource by name. Will return the supplied default level if the LogSource is not found.
        /// </summary>
        /// <param name="logSourceName">LogSource name</param>
        /// <param name="defaultLevel">default log level</param>
        /// <returns>The level of logging</returns>
        public static SourceLevels GetLevel(string logSourceName, SourceLevels defaultLevel = SourceLevels.Warning)
        {
            // The lookup is case-sensitive on the source name. When a name is not found, the level
            // passed in is returned.
            if (Config.ContainsKey(logSourceName))
            {
                return Config[logSourceName];
            }
            return defaultLevel;
        }

        /// <summary>
        /// Gets the default level.
        /// </summary>
        /// <returns>the default level</returns>
        public static SourceLevels GetDefaultLevel()
        {
            // Information is used when the key is missing or is not one exact SourceLevels name.
            SourceLevels defaultLevel = SourceLevels.Information;
            if (ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey] != null)
            {
                string level = ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey];
                // IsDefined with a string matches only exact, case-sensitive single names. Numbers
                // or combined values such as "Warning, Error" keep the default.
                if (Enum.IsDefined(typeof (SourceLevels), level))
                {
                    defaultLevel = (SourceLevels)Enum.Parse(typeof(SourceLevels), level);
                }
            }

            return defaultLevel;
        }

        /// <summary>
        /// Gets the levels from app config.
        /// </summary>
        /// <returns>list of all the log sources (level) from the app.config file</returns>
        private static Dictionary<string, SourceLevels> GetLevelsFromAppConfig()
        {
            Dictionary<string, SourceLevels> nameLevels = new Dictionary<string, SourceLevels>();
            Configuration applicationConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            // Reads the system.diagnostics section directly, and uses its sources and switches
            // collections.
            ConfigurationSection diagnostics = applicationConfiguration.GetSection("system.diagnostics");
            ConfigurationElementCollection sources = diagnostics.ElementInformation.Properties["sources"].Value as ConfigurationElementCollection;
            ConfigurationElementCollection switches = diagnostics.ElementInformation.Properties["switches"].Value as ConfigurationElementCollection;

            Dictionary<string, string> switchLevel = new Dictionary<string, string>();
            // Maps each switch name to its value, so a source can refer to a switch by name.
            foreach (var switchLvl in switches)
            {
                var elementInformation = ((ConfigurationElement) switchLvl).ElementInformation;
                string name = elementInformation.Properties["name"].Value as string;
                string value = elementInformation.Properties["value"].Value as string;
                switchLevel[name] = value;
            }

            foreach (var source in sources)
            {
                var elementInformation = ((ConfigurationElement)source).ElementInformation;
                string name = elementInformation.Properties["name"].Value as string;
                string switchValue = elementInformation.Properties["switchValue"].Value as string;
                string switchName = elementInformation.Properties["switchName"].Value as string;

                // A source with neither switchValue nor switchName is skipped and uses the default level.
                if (switchName == null && switchValue == null)
                    continue;

                // if the switchValue is not set, use the switchName
                if (switchValue == null)
                    switchValue = switchLevel[switchName];

                SourceLevels sourceLevel;
                // Parsing ignores case. Values that do not parse are skipped, so that source falls
                // back to the default level.
                if (Enum.TryParse(switchValue, true, out sourceLevel))
                {
                    nameLevels[name] = sourceLevel;
                }
            }

            return nameLevels;
        }
    }
}
