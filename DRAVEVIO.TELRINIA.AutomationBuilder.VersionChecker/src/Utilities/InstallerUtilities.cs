namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using Microsoft.Win32;

    /// <summary>
    /// Class that contains installer relevant functionalities.
    /// </summary>
    public sealed class InstallerUtilities
    {
        /// <summary>
        /// Root registry of 64 bit operating system.
        /// </summary>
        private const string REGISTRYROOT64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Root registry of 32 bit operating system.
        /// </summary>
        private const string REGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Root registry of install location on 32 bit operating system.
        /// </summary>
        private const string UNINSTALREGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Root registry of install location on 64 bit operating system.
        /// </summary>
        private const string UNINSTALREGISTRYROOT64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Install location key in uninstall section of registry.
        /// </summary>
        private const string INSTALLPATH = "InstallLocation";

        /// <summary>
        /// Install Sheild product key prefix in Uninstall Section of registry.
        /// </summary>
        private const string INSTLSHILDPRDCTKEYPREFIX = "InstallShield_";

        /// <summary>
        /// The installer application name.
        /// </summary>
        private const string InstallationManagerApplicationName = @"Installation Manager.exe";

        /// <summary>
        /// The SoftwareUpdateXml File Name.
        /// </summary>
        private const string SoftwareUpdateXmlFileName = "SoftwareUpdate.xml";

        /// <summary>
        /// The installed Updates XML file name.
        /// </summary>
        private const string InstalledUpdatesXMLFileName = "InstalledUpdates.xml";
        private const string InstalledOptionsXMLFileName = "InstalledOptions.xml";

        /// <summary>
        /// The AutomationBuilderInstaller folder name.
        /// </summary>
        private const string AutomationBuilderInstallerFolderName = "AutomationBuilderInstaller";

        /// <summary>
        /// The automation builder product key.
        /// </summary>
        private const string ABProductKey = "{6224CD4D-84DA-4519-974C-18EA7E3D7533}";

        /// <summary>
        /// The Codesys2 product key.
        /// </summary>
        public const string StrCodesysV23ProductKey = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}";

        /// <summary>
        /// The temp direcotory string.
        /// </summary>
        private const string TempDirectory = "TEMP";

        /// <summary>
        /// The AB x64 Platform ProductKey
        /// </summary>
        public const string AB_x64_PLATFORM_PRODUCT_KEY = "{6582B646-BD3E-43C0-B58F-D9E60D477B8B}";

        /// <summary>
        /// The AB Platform ProductKey
        /// </summary>
        public const string ABPLATFORMPRODUCTKEY = "{860D69EA-0E71-4827-8CBB-2D3BBD010DB0}";
        private static string InstalledProductKey;

        /// <summary>
        /// Prevents a default instance of the <see cref="InstallerUtilities" /> class from being created.
        /// </summary>
        private InstallerUtilities()
        {
        }

        /// <summary>
        /// Gets the installation folder path.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns>Installation folder value.</returns>
        public static string GetInstallationFolderPath(string productCode)
        {
            int capacity = 1024;
            StringBuilder sb = new StringBuilder(capacity);
            sb.Clear();
            var ret = NativeMethods.MSI_ERROR.ERROR_SUCCESS;
            // MsiGetProductInfo writes into the builder and sets capacity to the length it needs;
            // the 1024-character buffer covers ordinary install paths.
            ret = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), INSTALLPATH, sb, ref capacity);
            if (ret == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
            {
                return sb.ToString();
            }
            else if (ret == NativeMethods.MSI_ERROR.ERROR_MORE_DATA)
            {
                // The value did not fit in the first buffer, so the builder is doubled and the
                // call made once more, for example from 1024 to 2048 characters when the reply was
                // larger than 1024. If that also fails, null is returned.
                capacity = capacity * 2;
                sb.Capacity = capacity;

                ret = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), INSTALLPATH, sb, ref capacity);
                if (ret == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
                {
                    return sb.ToString();
                }
                else
                {
                    return null;
                }
            }
            else if (ret == NativeMethods.MSI_ERROR.ERROR_UNKNOWN_PRODUCT)
            {
                // The product is not known to the installer service, so the uninstall entry in the
                // registry is read instead. An empty string from that lookup becomes null, so
                // callers only ever see null for "not found".
                string strLocation = GetProductInstallLocationByRegistry(productCode);

                if (string.IsNullOrEmpty(strLocation))
                {
                    return null;
                }
                else
                {
                    return strLocation;
                }
            }
            else
            {
                // Every other installer error is reported as null, without logging.
                return null;
            }
        }

        /// <summary>
        /// Gets the product install location by registry.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns>The path.</returns>
        private static string GetProductInstallLocationByRegistry(string productKey)
        {
            try
            {
                string strRegUninstallRoot = UNINSTALREGISTRYROOT;
                // On a 64-bit system the uninstall entries of 32-bit installers are under
                // Wow6432Node, so that view is searched there.
                if (Environment.Is64BitOperatingSystem)
                {
                    strRegUninstallRoot = UNINSTALREGISTRYROOT64;
                }

                // Determine all subkeys, which correspond to DRAVEVIO Automation Builder installations
                RegistryKey uninstallSubKey = Registry.LocalMachine.OpenSubKey(strRegUninstallRoot);
                string[] arrAutomationBuilderProducts = uninstallSubKey.GetSubKeyNames();

                RegistryKey regAutomationBuilderProducts = null;

                // The product key is used directly as the uninstall subkey name, so it has to
                // include its braces.
                regAutomationBuilderProducts = Registry.LocalMachine.OpenSubKey(Path.Combine(strRegUninstallRoot, productKey));

                if (regAutomationBuilderProducts != null)
                {
                    object oPath = regAutomationBuilderProducts.GetValue(INSTALLPATH);
                    if (oPath != null)
                    {
                        // The stored location is trimmed so that trailing spaces do not get into
                        // paths built from it.
                        return oPath.ToString().Trim();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any registry failure is logged and treated as "not installed", with an empty
                // string returned.
                Log.Detailed.LogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the location of the AutomationBuilder Profiles folder.
        /// </summary>
        /// <returns>The location of the AutomationBuilder Profiles folder.</returns>
        public static string GetABProfilesFolder()
        {
            // If the install folder is not found, GetInstallationFolderPath returns null and
            // Path.Combine gives just "Profiles", a relative path.
            return Path.Combine(GetInstallationFolderPath(ABProductKey) ?? string.Empty, "Profiles");
        }

        /// <summary>
        /// Gets the AB common folder.
        /// </summary>
        /// <returns>The common folder path.</returns>
        public static string GetABCommonFolder()
        {
            return Path.Combine(GetInstallationFolderPath(ABProductKey) ?? string.Empty, "Common");
        }

        /// <summary>
        /// Gets the automation builder exe path.
        /// </summary>
        /// <param name="profileName">The profile name.</param>
        /// <returns>File path of automation Builder exe with any arguments.</returns>
        public static string GetABExePath(string profileName)
        {
            string result = Path.Combine(GetABCommonFolder(), "AutomationBuilder.exe");

            if (!string.IsNullOrEmpty(profileName))
            {
                // The profile name is quoted so names containing spaces stay one argument. The
                // returned string is then an executable path followed by arguments, not a bare
                // file path.
                result += string.Format(CultureInfo.CurrentUICulture, " --Profile=\"{0}\"", profileName);
            }

            return result;
        }

        /// <summary>
        /// Gets the silent package manager exe path.
        /// </summary>
        /// <returns>The file path of silent package manager.</returns>
        public static string GetSilentPackageManagerExePath()
        {
            return Path.Combine(GetABCommonFolder(), "DRAVEVIOSilentPackageManager.exe");
        }

        /// <summary>
        /// Gets the codesys package manager exe path.
        /// </summary>
        /// <returns>The file path of codesys package manager.</returns>
        public static string GetCodesysPackageManagerExePath()
        {
            return Path.Combine(GetABCommonFolder(), "PackageManager.exe");
        }

        /// <summary>
        /// Gets the notepad exe path.
        /// </summary>
        /// <returns>The file path of the notepad.</returns>
        public static string GetNotepadExePath()
        {
            return Path.Combine(Environment.SystemDirectory, "notepad.exe");
        }

        /// <summary>
        /// Gets the sw update file from temporary AB Installer folder.
        /// </summary>
        /// <returns>SoftwareUpdate.xml file path if its present, otherwise null.</returns>
        public static string GetSWUpdateFileFromTempRenviLiaFolder()
        {
            string result = null;
            // Only the user-level TEMP variable is read, not the process value. The path is built
            // even if the AutomationBuilderInstaller folder or the file does not exist; null comes
            // back only when TEMP is unset or missing.
            var tempDir = Environment.GetEnvironmentVariable(TempDirectory, EnvironmentVariableTarget.User);
            if (!string.IsNullOrEmpty(tempDir) && Directory.Exists(tempDir))
            {
                result = Path.Combine(tempDir, AutomationBuilderInstallerFolderName, SoftwareUpdateXmlFileName);
            }

            return result;
        }

        /// <summary>
        /// Gets the installed sw update PDF - XML file.
        /// </summary>
        /// <returns>The installed sw update PDF.</returns>
        public static string GetInstalledSoftwareUpdateXmlFile()
        {
            string appFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                InstallerUtilities.AutomationBuilderInstallerFolderName);

            // The shared application data folder is created on demand so callers can write the
            // returned file straight away.
            if (!Directory.Exists(appFolder))
            {
                Directory.CreateDirectory(appFolder);
            }

            return Path.Combine(appFolder, InstalledUpdatesXMLFileName);
        }

        /// <summary>
        /// Gets the sw update PDF - XML file.
        /// </summary>
        /// <returns>The sw update PDF.</returns>
        public static string GetSoftwareUpdateXmlFile()
        {
            string appFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                InstallerUtilities.AutomationBuilderInstallerFolderName);

            if (!Directory.Exists(appFolder))
            {
                Directory.CreateDirectory(appFolder);
            }

            return Path.Combine(appFolder, SoftwareUpdateXmlFileName);
        }
        /// <summary>
        /// Returns the path of InstalledOptions.xml in the shared installer folder, creating the
        /// folder if needed. The file itself may not exist yet.
        /// </summary>
        public static string GetInstalledOptionsXmlFile()
        {
            string appFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                InstallerUtilities.AutomationBuilderInstallerFolderName);

            if (!Directory.Exists(appFolder))
            {
                Directory.CreateDirectory(appFolder);
            }

            return Path.Combine(appFolder, InstalledOptionsXMLFileName);
        }
        /// <summary>
        /// Gets the installer path.
        /// </summary>
        /// <returns>The file path of the installer.</returns>
        public static string GetInstallationManagerPath(string ProductKey)
        {
            string RegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            string installLocation = string.Empty;
            string shieldPath = string.Empty;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    RegistryPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
                }

                string[] arrUninstall = Registry.LocalMachine.OpenSubKey(@RegistryPath).GetSubKeyNames();
                // The InstallShield entry, prefixed "InstallShield_", is tried first; the plain
                // product key entry is only used when that subkey is missing.
                RegistryKey ProductKeyRegistry = Registry.LocalMachine.OpenSubKey(Path.Combine(RegistryPath, INSTLSHILDPRDCTKEYPREFIX + ProductKey));
                if (ProductKeyRegistry == null)
                {
                    ProductKeyRegistry = Registry.LocalMachine.OpenSubKey(Path.Combine(RegistryPath, ProductKey));
                }

                if (ProductKeyRegistry != null)
                {
                    object installLocationValue = ProductKeyRegistry.GetValue(INSTALLPATH);
                    if (installLocationValue != null)
                    {
                        installLocation = installLocationValue.ToString().Trim();
                    }
                }

                // A path is returned only when the install folder exists. The executable itself is
                // not checked, and an empty string means "not found".
                if (Directory.Exists(installLocation))
                {
                    shieldPath = Path.Combine(installLocation, InstallationManagerApplicationName);
                }

                return shieldPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Generic method to deserialize a specified type of xml to object.
        /// </summary>
        /// <typeparam name="T">Type to deserialize to.</typeparam>
        /// <param name="xmlFilePath">File path to load xml from.</param>
        /// <param name="xmlReaderSettings">The XML Reader settings.</param>
        /// <param name="result">The result object to which xml is deserialized</param>
        /// <returns>Object of type T; Null if file is not present or problem with xml file.</returns>
        public static T DeserializeXml<T>(string xmlFilePath, XmlReaderSettings xmlReaderSettings = null, T result = null)
            where T : class
        {
            // When the caller passes no settings, a fresh instance is made here so the handler
            // below can be attached to it.
            if (xmlReaderSettings == null)
            {
                xmlReaderSettings = new XmlReaderSettings();
            }

            // The handler is attached to the caller's settings object each time, so a reused
            // instance builds up one more subscription per call.
            xmlReaderSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(XmlReaderSettings_ValidationEventHandler);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                using (XmlReader reader = XmlReader.Create(xmlFilePath, xmlReaderSettings))
                {
                    try
                    {
                        // When deserialization fails, the result argument passed in is returned
                        // unchanged, which is null by default.
                        result = (T)serializer.Deserialize(reader);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Log.Detailed.LogError(ex);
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
        /// Seriliazes the specified type of object to xml.
        /// </summary>
        /// <typeparam name="T">Type of object to serialize from.</typeparam>
        /// <param name="obj">The input instance of type T.</param>
        /// <param name="xmlFilePath">File path to serialize to.</param>
        public static void SerializeToXml<T>(T obj, string xmlFilePath)
            where T : class
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // An existing file is overwritten, and the output is indented so it stays readable
                // by hand. Failures are logged and not rethrown, so callers cannot tell whether
                // the write succeeded.
                using (XmlWriter xmlWriter = XmlWriter.Create(xmlFilePath, settings))
                {
                    serializer.Serialize(xmlWriter, obj);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Handles the ValidationEventHandler with respect to XmlReaderSettings.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.Xml.Schema.ValidationEventArgs" /> instance containing the event data.</param>
        private static void XmlReaderSettings_ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            Log.Detailed.LogErrorWithoutException(string.Format("Problem @ line: {0}", e.Exception.LineNumber));
        }
        /// <summary>
        /// Only the AB platform key is remapped, to the x64 platform key when that is what is
        /// installed. The lookup is cached in a static field for the life of the process.
        /// </summary>
        public static string GetResolvedProductKey(string destinationInstallerProductKey)
        {
            string installerProductKey = destinationInstallerProductKey;
            if (destinationInstallerProductKey == ABPLATFORMPRODUCTKEY)
            {
                if (!String.IsNullOrEmpty(InstalledProductKey))
                {
                    installerProductKey = InstalledProductKey;
                    return installerProductKey;
                }
                else
                {
                    // An empty result is not cached, so the lookup runs again on each later call
                    // until something is found.
                    InstalledProductKey = GetInstalledProductKey();

                    if (!String.IsNullOrEmpty(InstalledProductKey) && InstalledProductKey == AB_x64_PLATFORM_PRODUCT_KEY)
                    {
                        installerProductKey = InstalledProductKey;
                        Log.Detailed.LogInformation("Destination: " + destinationInstallerProductKey + " Resolved to " + installerProductKey);
                    }
                    return installerProductKey;
                }
            }
            else
            {
                return installerProductKey;
            }
        }

        /// <summary>
        /// Prefers the AB platform product when its folder exists, and falls back to the x64
        /// platform. Returns an empty string when neither is installed.
        /// </summary>
        private static string GetInstalledProductKey()
        {
            string productKey = "";
            try
            {
                string installationFolder = GetInstallationFolderPath(
                        InstallerUtilities.ABPLATFORMPRODUCTKEY);
                if (!String.IsNullOrEmpty(installationFolder) && Directory.Exists(installationFolder))
                {
                    productKey = InstallerUtilities.ABPLATFORMPRODUCTKEY;
                }
                else
                {
                    installationFolder = GetInstallationFolderPath(
                       InstallerUtilities.AB_x64_PLATFORM_PRODUCT_KEY);
                    if (!String.IsNullOrEmpty(installationFolder) && Directory.Exists(installationFolder))
                        productKey = InstallerUtilities.AB_x64_PLATFORM_PRODUCT_KEY;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return productKey;
        }
    }
}
