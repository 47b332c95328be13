using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Management;
using System.Text.RegularExpressions;
using System.Configuration;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Common utility methods are stored here.
    /// </summary>
    public class CommonUtility
    {
        #region Methods
        /// <summary>
        /// Gets the value from app setings.
        /// </summary>
        /// <param name="appSettingKey">App settings key.</param>
        /// <returns>Value corresponding to the given key.</returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            // A null or empty key yields an empty string; a missing key also yields an empty
            // string, never null.
            if (string.IsNullOrEmpty(appSettingKey))
            {
                return string.Empty;
            }

            string retVal = string.Empty;
            if (ConfigurationManager.AppSettings[appSettingKey] != null)
            {
                retVal = ConfigurationManager.AppSettings[appSettingKey];
            }

            return retVal;
        }

        /// <summary>
        /// Gets the file extension name - converts in to lower case
        /// </summary>
        /// <param name="fileName">File name in which extension has to be evaluated.</param>
        /// <returns>Extension of the file to check.</returns>
        public static string GetFileExtensionName(string fileName)
        {
            // Path.GetExtension returns null for a null name, so a null fileName throws here.
            // Example: "A.ZIP" gives "zip".
            return Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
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
        /// Gets the path of temporary file folder.
        /// </summary>
        /// <returns>Path where data is stored temporarily.</returns>
        public static string GetScriptFolderPath()
        {
            // The folder is named after the running executable, so the setup and the installation
            // manager each get their own script folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.GetFileNameWithoutExtension(Application.ExecutablePath), Constants.TemporaryFilesFolder, Constants.ScriptFolderName);
        }

        /// <summary>
        /// Gets the profile version from the product profile name.
        /// </summary>
        /// <param name="profileName">The string which contains profile version.</param>
        /// <returns>The product profile version if succesful or empty version if there is a failure.</returns>
        public static Version GetProfileVersion(string profileName)
        {
            // On failure the result is 0.0, not null.
            Version profileVersion = new Version();

            try
            {
                if (!string.IsNullOrEmpty(profileName))
                {
                    // Extracts the first dotted version number contained in the profile name.
                    // A valid version can have up to four digits also.
                    string pattern = @"\d+\.\d+(\.\d+){0,2}";
                    Match match = Regex.Match(profileName, pattern);
                    if (match.Success)
                    {
                        // A failed parse sets profileVersion to null, so the default 0.0 is
                        // restored in that case.
                        if (!Version.TryParse(match.Value, out profileVersion))
                        {
                            profileVersion = new Version();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GacUtilities.LogError(ex);
            }

            return profileVersion;
        }

        /// <summary>
        /// Gets OS name of the running machine.
        /// ex:Microsoft wondows 7 Ultimate
        /// </summary>
        /// <returns>OS name</returns>
        public static string GetOSName()
        {
            string osName = string.Empty;

            using (ManagementObjectSearcher win32OpSearcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
            {
                using (ManagementObjectCollection win32OpCollection = win32OpSearcher.Get())
                {
                    // The first operating system entry that has a Caption is used; if none has
                    // one, the result is empty.
                    foreach (ManagementObject win32Op in win32OpCollection)
                    {
                        if (win32Op["Caption"] != null)
                        {
                            osName = win32Op["Caption"].ToString();
                            break;
                        }
                    }
                }
            }

            return osName;
        }

        /// <summary>
        /// Gets AB current major minor version.
        /// </summary>
        /// <returns>Major.Minor eg:2.14</returns>
        public static string GetABMajorMinorVersion()
        {
            Version abVersion = new Version(Application.ProductVersion);

            return abVersion.Major.ToString() + "." + abVersion.Minor.ToString();
        }

        /// <summary>
        /// Get local machine in 32 bit mode.
        /// </summary>
        /// <returns></returns>
        public static RegistryKey LocalMachine32
        {
            // Every access opens a new key, which the caller must dispose.
            get { return RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32); }
        }
        #endregion
    }
}
