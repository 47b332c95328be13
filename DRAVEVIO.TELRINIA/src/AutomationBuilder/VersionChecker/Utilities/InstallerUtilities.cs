using System;
using System.Globalization;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    /// <summary>
    /// This class holds only static members; the private constructor stops it from being created.
    /// </summary>
    public sealed class InstallerUtilities
    {
        /// <summary>
        /// Registry root of the uninstall information
        /// </summary>
        private const string REGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The registry root
        /// </summary>
        const string UNINSTALREGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The installation path
        /// </summary>
        const string INSTALLPATH = "InstallLocation";

        /// <summary>
        /// The installed shield prdct key prefix
        /// </summary>
        const string INSTLSHILDPRDCTKEYPREFIX = "InstallShield_";

        /// <summary>
        /// The ab product key
        /// </summary>
        const string ABProductKey = "{6224CD4D-84DA-4519-974C-18EA7E3D7533}";

        /// <summary>
        /// The codesys v23 product key
        /// </summary>
        public const string StrCodesysV23ProductKey = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}";

        public const string AB_x64_PLATFORM_PRODUCT_KEY = "{FF8FE1E1-F3A5-4D81-99A7-151A150C0DEE}";

        /// <summary>
        /// The ab platform product key
        /// </summary>
        public const string ABPLATFORMPRODUCTKEY = "{96C8C522-54EF-4DB4-891B-2D04AC503325}";

        /// <summary>
        /// The installed product key
        /// </summary>
        static string InstalledProductKey;



        private InstallerUtilities()
        {

        }

        /// <summary>
        /// Get the installation folder path of the given product
        /// </summary>
        public static string GetInstallationFolderPath(string productCode)
        {
            // Default value
            string installationPath = string.Empty;

            // Initialize variables
            int bufferLength = 1024;
            // The length is in characters and is passed by reference, so the MSI call can report
            // the size it needs.
            System.Text.StringBuilder returnValue = new System.Text.StringBuilder(bufferLength);
            returnValue.Clear();

            NativeMethods.MSI_ERROR uiReturn = NativeMethods.MSI_ERROR.ERROR_SUCCESS;

            // Try to get the installpath information
            uiReturn = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), INSTALLPATH, returnValue, ref bufferLength);
            if (uiReturn == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
            {
                installationPath = returnValue.ToString();
            }
            else if (uiReturn == NativeMethods.MSI_ERROR.ERROR_MORE_DATA) // buffer too small
            {
                // Only one retry is made. If the doubled buffer is still too small, the result
                // stays an empty string.
                bufferLength *= 2;
                returnValue.Capacity = bufferLength;
                uiReturn = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), INSTALLPATH, returnValue, ref bufferLength);
                if (uiReturn == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
                {
                    installationPath = returnValue.ToString();
                }
            }
            else if (uiReturn == NativeMethods.MSI_ERROR.ERROR_UNKNOWN_PRODUCT)
            {
                installationPath = GetProductInstallLocationByRegistry(productCode);
            }

            return installationPath;
        }

        /// <summary>
        /// Gets the product install location by registry.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        private static string GetProductInstallLocationByRegistry(string productKey)
        {
            try
            {
                string subKey = REGISTRYROOT;
                // The uninstall key is opened through the 32-bit view, so only 32-bit
                // registrations under that key are found.
                var names = DRAVEVIO.TELRINIA.GAC.Utilities.CommonUtility.LocalMachine32.OpenSubKey(subKey).GetSubKeyNames();
                Microsoft.Win32.RegistryKey registryKey = null;
                // Path.Combine inserts a backslash, giving the product's own key under Uninstall.
                // A missing key gives an empty string.
                registryKey = DRAVEVIO.TELRINIA.GAC.Utilities.CommonUtility.LocalMachine32.OpenSubKey(Path.Combine(subKey, productKey));
                if (registryKey != null)
                {
                    object value = registryKey.GetValue(InstallerUtilities.INSTALLPATH);
                    return value != null ? value.ToString().Trim() : string.Empty;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Get AB profiles folder
        /// </summary>
        /// <returns>Profiles folder</returns>
        public static string GetABProfilesFolder()
        {
            // If the product is not found, the base path is empty and this returns just
            // "Profiles", a relative path.
            return Path.Combine(InstallerUtilities.GetInstallationFolderPath(InstallerUtilities.ABProductKey), "Profiles");
        }

        /// <summary>
        /// Get AB Common folder
        /// </summary>
        /// <returns>Common path</returns>
        public static string GetABCommonFolder()
        {
            return Path.Combine(InstallerUtilities.GetInstallationFolderPath(InstallerUtilities.ABProductKey), "Common");
        }

        /// <summary>
        /// Get AutomationBuilder exe path
        /// </summary>
        /// <returns>AutomationBuilder exe</returns>
        public static string GetABExePath(string profileName)
        {
            string exePath = Path.Combine(InstallerUtilities.GetABCommonFolder(), "AutomationBuilder.exe");
            if (!string.IsNullOrEmpty(profileName))
            {
                // When a profile is given, the argument text is appended to the exe path.
                exePath += string.Format(CultureInfo.CurrentUICulture, " --Profile=\"{0}\"", profileName);
            }
            return exePath;
        }

        /// <summary>
        /// Get silent package manager exe path
        /// </summary>
        /// <returns>Silent package manager exe path</returns>
        public static string GetSilentPackageManagerExePath()
        {
            return Path.Combine(InstallerUtilities.GetABCommonFolder(), "DRAVEVIOSilentPackageManager.exe");
        }

        /// <summary>
        /// Get codesys package manager exe path
        /// </summary>
        /// <returns></returns>
        public static string GetCodesysPackageManagerExePath()
        {
            return Path.Combine(InstallerUtilities.GetABCommonFolder(), "PackageManager.exe");
        }

        /// <summary>
        /// Get notepad exe path
        /// </summary>
        /// <returns></returns>
        public static string GetNotepadExePath()
        {
            return Path.Combine(Environment.SystemDirectory, "notepad.exe");
        }

        /// <summary>
        /// Deserialize xml to class
        /// </summary>
        /// <typeparam name="T">Class type</typeparam>
        /// <param name="xmlFilePath">Xml path</param>
        /// <param name="xmlReaderSettings">XmlReader settings</param>
        /// <param name="result">Class</param>
        /// <returns>Class from xml</returns>
        public static T DeserializeXml<T>(string xmlFilePath, System.Xml.XmlReaderSettings xmlReaderSettings = null, T result = null) where T : class
        {
            if (xmlReaderSettings == null)
            {
                xmlReaderSettings = new System.Xml.XmlReaderSettings();
            }
            // A new handler is added on every call, so settings passed in by the caller gain one
            // more handler each time.
            xmlReaderSettings.ValidationEventHandler += new ValidationEventHandler(XmlReaderSettings_ValidationEventHandler);
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                // The reader is created without xmlReaderSettings, so the validation handler added
                // above is not used by this reader.
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(xmlFilePath))
                {
                    try
                    {
                        // On any failure, the caller's result argument (null by default) is
                        // returned unchanged, and the error is only logged.
                        result = ((T)(xmlSerializer.Deserialize(xmlReader)));
                    }
                    catch (System.InvalidOperationException ieExp)
                    {
                        Log.Detailed.LogError(ieExp);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Errors are logged and swallowed, so the caller cannot tell a failed write from a
        /// successful one.
        /// </summary>
        public static void SerializeToXml<T>(T obj, string xmlFilePath) where T : class
        {
            try
            {

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                var settings = new System.Xml.XmlWriterSettings();
                settings.Indent = true;
                using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(xmlFilePath, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, obj);
                }

            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Reads the settings validation event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValidationEventArgs" /> instance containing the event data.</param>
        static void XmlReaderSettings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Only the line number is logged, not the validation message.
            Log.Detailed.LogErrorWithoutException(string.Format("Problem @ line: {0}",
            e.Exception.LineNumber));
        }

        /// <summary>
        /// Gets the resolved product key.
        /// </summary>
        /// <param name="destinationInstallerProductKey">The destination installer product key.</param>
        /// <returns></returns>
        public static string GetResolvedProductKey(string destinationInstallerProductKey)
        {
            // Only the platform key is ever resolved. Any other key is returned unchanged.
            string resolvedProductKey = destinationInstallerProductKey;
            if (destinationInstallerProductKey == InstallerUtilities.ABPLATFORMPRODUCTKEY)
            {

                // The key is cached in a static field for the life of the process, so the install
                // state is checked only once.
                if (!string.IsNullOrEmpty(InstallerUtilities.InstalledProductKey))
                {
                    resolvedProductKey = InstallerUtilities.InstalledProductKey;
                }
                else
                {
                    InstallerUtilities.InstalledProductKey = GetInstalledProductKey();
                    // The 32-bit platform key is also cached here, but it resolves to itself, so
                    // only the x64 key changes the result.
                    if (!string.IsNullOrEmpty(InstallerUtilities.InstalledProductKey)
                        && InstallerUtilities.InstalledProductKey == InstallerUtilities.AB_x64_PLATFORM_PRODUCT_KEY)
                    {
                        resolvedProductKey = InstallerUtilities.InstalledProductKey;
                        Log.Detailed.LogInformation("Destination: " + destinationInstallerProductKey + " Resolved to " + resolvedProductKey);
                    }

                }

            }

            return resolvedProductKey;
        }

        /// <summary>
        /// Gets the type of the installer.
        /// </summary>
        /// <returns></returns>
        private static string GetInstalledProductKey()
        {
            // Returns an empty string when neither platform has an existing install folder.
            string installerType = "";
            try
            {

                // Get the path of the installed product
                string ABPlatformInstallationPath = InstallerUtilities.GetInstallationFolderPath(InstallerUtilities.ABPLATFORMPRODUCTKEY);
                // The 32-bit platform is checked first and wins if both are installed.
                if (!string.IsNullOrEmpty(ABPlatformInstallationPath)
                    && System.IO.Directory.Exists(ABPlatformInstallationPath))
                {
                    installerType = InstallerUtilities.ABPLATFORMPRODUCTKEY;
                }
                else
                {
                    ABPlatformInstallationPath = InstallerUtilities.GetInstallationFolderPath(InstallerUtilities.AB_x64_PLATFORM_PRODUCT_KEY);
                    if (!string.IsNullOrEmpty(ABPlatformInstallationPath)
                       && System.IO.Directory.Exists(ABPlatformInstallationPath))
                    {
                        installerType = InstallerUtilities.AB_x64_PLATFORM_PRODUCT_KEY;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return installerType;
        }
    }
}
