using System;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Reflection;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Application properties utility.
    /// </summary>
    public static class ApplicationProperties
    {
        // Note that no strings are defined in resx file and localized because we 
        // need to get values from the .exe.config file.  So that no need for localization.

        /// <summary>
        /// Gets the value based on a key from .exe.config AppSettings.
        /// "key" is case-sensitive.
        /// </summary>
        /// <param name="appSettingKey">Key to look up</param>
        /// <returns></returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            // Unlike CommonUtility.GetValueFromAppSettings, a null key fails the Require check
            // here instead of returning an empty string.
            Log.GacUtilities.Require(appSettingKey != null);
            string value = string.Empty;
            // The configuration is reopened from disk on every call, so edits to the file made at
            // run time are seen.
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Contains is an ordinal search of AllKeys, which makes the lookup case-sensitive.
            if (cfg!=null && cfg.AppSettings.Settings!=null && cfg.AppSettings.Settings.AllKeys!=null && cfg.AppSettings.Settings.AllKeys.Contains(appSettingKey))
            {
                value = cfg.AppSettings.Settings[appSettingKey].Value;
            }

            return value;
        }

        /// <summary>
        /// Gets the file name without the path and extension of the current assembly.
        /// Returns file name without path and extension
        /// </summary>
        public static string AppName => Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Gets the directory where the executable is.
        /// Returns file name without the executable name.
        /// </summary>
        public static string AppDirPath => Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Gets the complete file path with environment variables expanded.
        /// </summary>
        /// <param name="filePath">The file path for which expansion is needed.</param>
        /// <returns>The expanded path.</returns>
        private static string GetExpandedEnvVarPath(string filePath)
        {
            // Replace environment variables if any
            string expandedFilePath = string.IsNullOrEmpty(filePath) ? string.Empty
                : (!filePath.Contains("%")) ? filePath
                    : Environment.ExpandEnvironmentVariables(filePath);
            // An empty path is returned as empty instead of passing it to GetFullPath, which would
            // throw.
            if(string.IsNullOrEmpty(expandedFilePath))
            {
                return string.Empty;
            }
            // Relative paths are resolved against the current directory.
            return Path.GetFullPath(expandedFilePath);
        }

    }
}
