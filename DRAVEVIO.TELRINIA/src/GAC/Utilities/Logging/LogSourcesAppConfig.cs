/*
 * Reads per-source trace levels from the executable's system.diagnostics section once and caches
 * them in a static dictionary for lookups. A source takes its level from its own switchValue, or
 * from the named entry in the switches list when switchValue is missing; values that do not parse
 * as SourceLevels are left out, so lookups fall back to the caller's default. GetDefaultLevel
 * separately reads a default level from app settings.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Configuration;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging {
    public class LogSourcesAppConfig {
        /// <summary>
        /// Filled on first access to Config; if loading throws, it stays null and the next access
        /// tries again.
        /// </summary>
        static Dictionary<string, SourceLevels> _config;

        static Dictionary<string, SourceLevels> Config {
            get {
                if (_config == null) {
                    _config = GetLevelsFromAppConfig();
                }
                return _config;
            }
        }

        /// <summary>
        /// Sources not found in the configuration get defaultLevel, Warning unless given.
        /// </summary>
        public static SourceLevels GetLevel(string logSourceName, SourceLevels defaultLevel = SourceLevels.Warning) {
            if (Config.ContainsKey(logSourceName)) {
                return Config[logSourceName];
            }
            return defaultLevel;
        }

        public static SourceLevels GetDefaultLevel() {
            SourceLevels result = SourceLevels.Information;
            if (ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey] != null) {
                string defaultLevelString = ConfigurationManager.AppSettings[LogConstants.DefaultLevelKey];
                // IsDefined matches enum names exactly and case-sensitively, so "Verbose" is
                // accepted while "verbose" or "4" leaves Information.
                if (System.Enum.IsDefined(typeof(SourceLevels), defaultLevelString)) {
                    result = (SourceLevels)System.Enum.Parse(typeof(SourceLevels), defaultLevelString);
                }
            }
            return result;
        }

        static Dictionary<string, SourceLevels> GetLevelsFromAppConfig() {
            var result = new Dictionary<string, SourceLevels>();
            var systemDiagnostics = (System.Configuration.ConfigurationSection)ConfigurationManager
                .OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("system.diagnostics");
            // the SourceConfigurationSection type is internal
            var diagnosticsSources = systemDiagnostics.ElementInformation.Properties["sources"].Value as System.Configuration.ConfigurationElementCollection;
            var diagnosticsSwitches = systemDiagnostics.ElementInformation.Properties["switches"].Value as System.Configuration.ConfigurationElementCollection;
            Dictionary<string, string> switches = new Dictionary<string, string>();
            // Maps switch name to value; a repeated name keeps the last value.
            foreach (var item in diagnosticsSwitches) {
                var element = ((System.Configuration.ConfigurationElement)item).ElementInformation;
                var sourceName = element.Properties["name"].Value as string;
                var sourceValue = element.Properties["value"].Value as string;
                switches[sourceName] = sourceValue;
            }
            foreach (var item in diagnosticsSources) {
                var element = ((System.Configuration.ConfigurationElement)item).ElementInformation;
                var sourceName = element.Properties["name"].Value as string;
                var switchValue = element.Properties["switchValue"].Value as string;
                var switchName = element.Properties["switchName"].Value as string;
                // A source with neither a level nor a switch reference stops loading with an
                // exception.
                if (switchName == null && switchValue == null) {
                    throw new System.Exception("invalid configuration settings");
                }
                if (switchValue == null) {
                    // Throws KeyNotFoundException when the referenced switch is not declared in
                    // the switches list.
                    switchValue = switches[switchName];
                }
                SourceLevels level;
                // Case-insensitive, e.g. "warning" becomes Warning; a value that does not parse
                // leaves the source out.
                if (System.Enum.TryParse<SourceLevels>(switchValue, /* ignoreCase */ true, out level)) {
                    result[sourceName] = level;
                }
            }
            return result;
        }
    }
}
