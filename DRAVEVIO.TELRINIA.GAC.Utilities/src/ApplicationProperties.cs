using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    public static class ApplicationProperties
    {
        /// <summary>
        /// Gets value for the given appSettingKey.
        /// </summary>
        /// <param name="appSettingKey"></param>
        /// <returns></returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            Log.GacUtilities.Require(appSettingKey != null);
            string appSettingValue = string.Empty;
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(
                System.Configuration.ConfigurationUserLevel.None);
            if (config != null &&
                config.AppSettings.Settings != null &&
                config.AppSettings.Settings.AllKeys != null &&
                config.AppSettings.Settings.AllKeys.Contains(appSettingKey)
                )
            {
                appSettingValue = config.AppSettings.Settings[appSettingKey].Value;
            }
            return appSettingValue;
        }

        /// <summary>
        /// Gets file name of the Entry Assembly i.e. the file name of process for which the current AppDomain is created.
        /// </summary>
        public static string AppName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            }
        }

        /// <summary>
        /// Gets executable path of the Entry Assembly
        /// </summary>
        public static string AppDirPath
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            }
        }

        /// <summary>
        /// Gets the full path of the given filepath by replacing filePath's env variable with actual value.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static string GetExpandedEnvVarPath(string filePath)
        {
            // expand the environment variables in path (e.g. %Public%)
            string filePathExpanded = string.IsNullOrEmpty(filePath) ? string.Empty :
                                        !filePath.Contains("%") ? filePath :
                                        Environment.ExpandEnvironmentVariables(filePath);

            if (string.IsNullOrEmpty(filePathExpanded))
                return string.Empty;

            return Path.GetFullPath(filePathExpanded);
        }
    }
}
