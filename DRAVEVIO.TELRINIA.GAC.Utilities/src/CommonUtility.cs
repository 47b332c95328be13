using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    public class CommonUtility
    {
        /// <summary>
        /// To get the configuration value from the application configuration file
        /// </summary>
        /// <param name="appSettingKey">app setting key refers to the name of the value need to fetched from the application configuration file</param>
        /// <returns></returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            if (string.IsNullOrEmpty(appSettingKey))
            {
                return string.Empty;
            }
            string appSettingValue = string.Empty;
            if (System.Configuration.ConfigurationManager.AppSettings[appSettingKey] != null)
            {
                appSettingValue = System.Configuration.ConfigurationManager.AppSettings[appSettingKey];
            }
            return appSettingValue;
        }

        /// <summary>
        /// Gets file extension of the given file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileExtensionName(string fileName)
        {
            return (fileName.LastIndexOf('.') < 0 ? string.Empty : fileName.Substring(fileName.LastIndexOf('.') + 1)).ToLowerInvariant();
        }
        public static int GetPortNo()
        {
            int portno = Constants.WebServerPortNo;
            if (int.TryParse(GetValueFromAppSettings(Constants.WebServerPortNoKey), out int portNoFromConfig))
            {
                portno = portNoFromConfig;
            }
            return portno;
        }

        /// <summary>
        /// Gets scripting webserver's working folder path.
        /// </summary>
        /// <returns></returns>
        public static string GetScriptFolderPath()
        {
            var comAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var appName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            return Path.Combine(comAppDataFolderPath, appName, Constants.TemporaryFilesFolder, Constants.ScriptFolderName);
        }


        /// <summary>
        /// Gets library profile version from the library full name.
        /// Ex: VC Preview Library_0.0.4  -> 0.0.4
        /// </summary>
        /// <param name="profileName"></param>
        /// <returns></returns>
        public static Version GetProfileVersion(string profileName)
        {
            Version version = new Version();
            try
            {
                if (!string.IsNullOrEmpty(profileName))
                {
                    if (Version.TryParse(profileName.Substring(profileName.LastIndexOfAny(new[] { ' ', '_' }) + 1), out Version parsedVersion))
                    {
                        version = parsedVersion;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GacUtilities.LogError(ex);
            }
            return version;
        }

        public static string GetOSName()
        {
            // Example: select * from Win32_OperatingSystem
            string osName = string.Empty;
            using (var searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
            {
                using (var items = searcher.Get())
                {
                    foreach (var managementObject in items)
                    {
                        if (managementObject["Caption"] != null)
                        {
                            osName = managementObject["Caption"].ToString();
                            break;
                        }
                    }
                }
            }
            return osName;
        }
    }
}
