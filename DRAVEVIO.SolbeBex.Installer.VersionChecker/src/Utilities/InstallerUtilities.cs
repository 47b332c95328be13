namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

    using Microsoft.Win32;

    using System.Diagnostics;

    /// <summary>
    /// Implements the <see cref="InstallerUtilities"/> class.
    /// </summary>
    public sealed class InstallerUtilities
    {
        /// <summary>
        /// On a 64-bit Windows, 32-bit installers keep their uninstall entries under Wow6432Node.
        /// The registry fallback reads only this view there.
        /// </summary>
        private const string REGISTRYROOT64 = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall"; 
        private const string REGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string DABProductKey = "{39B46923-A213-49EE-AD16-8E546BA78967}";

        /// <summary>
        /// Codesys Runtime v2.3 productcode
        /// </summary>
        public const string StrCodesysV23ProductKey = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}";

        /// <summary>
        /// Prevents a default instance of the <see cref="InstallerUtilities"/> class from being created.
        /// </summary>
        private InstallerUtilities()
        {
        }

        /// <summary>
        /// Get install folder of products.
        /// </summary>
        /// <param name="productCode">Product code.</param>
        /// <returns>Installation folder path.</returns>
        public static string GetInstallationFolderPath(string productCode)
        {
            // MaxProductMessageLength

            int maxProductMessageLength = 1024;
            StringBuilder installLocation = new StringBuilder(maxProductMessageLength);

            installLocation.Clear();

            NativeMethods.MSI_ERROR status = NativeMethods.MSI_ERROR.ERROR_SUCCESS;



            // execute the function
            status = (NativeMethods.MSI_ERROR)(NativeMethods.MsiGetProductInfo(productCode.ToString(), "InstallLocation", installLocation, ref maxProductMessageLength));

            // check result
            if (status == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
            {
                return installLocation.ToString();
            }

            // On ERROR_MORE_DATA, MsiGetProductInfo sets the length argument to the character
            // count needed, not counting the terminating null. Doubling it leaves room for that
            // null: if 1500 is needed, the retry buffer is 3000.
            if (status == NativeMethods.MSI_ERROR.ERROR_MORE_DATA)
            {
                //property value longer than maxProductMessageLength. maxProductMessageLength now contains the required length
                //so retry with twice that length
                maxProductMessageLength = maxProductMessageLength * 2;
                installLocation.Capacity = maxProductMessageLength;

                // execute the function
                status = (NativeMethods.MSI_ERROR)(NativeMethods.MsiGetProductInfo(productCode.ToString(), "InstallLocation", installLocation, ref maxProductMessageLength));

                // check result
                if (status == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
                {
                    return installLocation.ToString();
                }
                else
                {
                    // The retry is made only once. If it fails, null is returned with no log entry
                    // and no registry fallback.
                    return null;
                }
            }
            else if (status == NativeMethods.MSI_ERROR.ERROR_UNKNOWN_PRODUCT)
            {
                // Windows Installer does not know this product code, so the uninstall entry in the
                // registry is tried. That lookup returns an empty string, never null, when nothing
                // is found.
                string strValue = InstallerUtilities.GetProductInstallLocationByRegistry(productCode);
                if (String.IsNullOrEmpty(strValue))
                {
                    ErrorBase.WriteToLog(string.Format("Product of Product ID: {0} might not be installed.", productCode), TraceEventType.Information);
                    return null;
                }
                else
                {
                    return strValue;
                }
            }
            else
            {
                // Any other status ends here with null, and the registry is not consulted.
                ErrorBase.WriteToLog(string.Format("Failed to get the installation folder path for Product ID: {0}", productCode), TraceEventType.Information);
                return null;
            }
        }

        /// <summary>
        /// Gets the install location of a given product installed by windows installer
        /// </summary>
        /// <param name="productKey">Product Id or Key</param>
        /// <returns>Installation location</returns>
        private static string GetProductInstallLocationByRegistry(string productKey)
        {
            try
            {
                string Key = InstallerUtilities.REGISTRYROOT;
                // On a 64-bit OS only the Wow6432Node entry is read, so a product registered only
                // in the native 64-bit view is not found here.
                if (Environment.Is64BitOperatingSystem)
                {
                    Key = InstallerUtilities.REGISTRYROOT64;
                }

                RegistryKey winKey = null;
                // The product code is used directly as the uninstall subkey name. Path.Combine
                // joins it with a backslash, so the result also works as a registry path.
                winKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(Key, productKey));

                //check if the key is found
                if (winKey != null)
                {
                    // A missing value gives an empty string. Any exception is logged and also
                    // gives an empty string, so callers cannot tell the cases apart.
                    object val = winKey.GetValue("InstallLocation");
                    if (val != null)
                        return val.ToString().Trim();
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Error while reading installed folder path for product " + productKey + " via regitry :" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Return Profile folder for the Ab product
        /// </summary>
        /// <returns>The Profile Folder</returns>
        public static string GetABProfilesFolder()
        {
            return Path.Combine(InstallerUtilities.GetInstallationFolderPath(DABProductKey) ?? string.Empty, "Profiles");
        }

        /// <summary>
        /// Gets Common Folder for Dab installation
        /// </summary>
        /// <returns>Dab common folder</returns>
        public static string GetDABCommonFolder()
        {
            // If the product is not found, GetInstallationFolderPath returns null, which is taken
            // as an empty folder, so the result is just "Common".
            return Path.Combine(InstallerUtilities.GetInstallationFolderPath(DABProductKey) ?? string.Empty, "Common");
        }

        /// <summary>
        /// Get the valid DriveApplicationBuilder.exe path.
        /// </summary>
        /// <param name="profileName">The profiel Name</param>
        /// <returns>The DAB exe path.</returns>
        public static string GetDABExePath(string profileName)
        {
            string exePath = Path.Combine(InstallerUtilities.GetDABCommonFolder(), "DriveApplicationBuilder.exe");

            if (!string.IsNullOrEmpty(profileName))
            {
                exePath += string.Format(CultureInfo.CurrentUICulture, " --Profile=\"{0}\"", profileName);
            }

            return exePath;
        }

        /// <summary>
        /// Get full path of silent package manager executable.
        /// </summary>
        /// <returns>Silent package manager path.</returns>
        public static string GetSilentPackageManagerExePath()
        {
            return Path.Combine(InstallerUtilities.GetDABCommonFolder(), "DRAVEVIOSilentPackageManager.exe");
        }

        /// <summary>
        /// Get the full path of Codesys package manager executable.
        /// </summary>
        /// <returns>Codesys package manager path.</returns>
        public static string GetCodesysPackageManagerExePath()
        {
            return Path.Combine(InstallerUtilities.GetDABCommonFolder(), "PackageManager.exe");
        }

        /// <summary>
        /// Get the full path of Notepad executable.
        /// </summary>
        /// <returns>Path of Notepad executable</returns>
        public static string GetNotepadExePath()
        {
            return Path.Combine(Environment.SystemDirectory, "notepad.exe");
        }
    }
}
