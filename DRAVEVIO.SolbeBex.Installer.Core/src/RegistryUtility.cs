using System;
using Microsoft.Win32;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// Registry clean-up for the manual uninstall: keys are given with their hive, e.g.
    /// HKEY_LOCAL_MACHINE\SOFTWARE\Vendor.
    /// </summary>
    internal static class RegistryUtility
    {
        /// <summary>
        /// Deletes the key with all its subkeys and values. A key that does not exist counts as deleted.
        /// </summary>
        /// <param name="registryKeyPath">Full path of the key, starting with the hive name</param>
        /// <returns>False if the hive is unknown or the key could not be deleted</returns>
        public static bool DeleteRegistrySubkeyTreeRecursive(string registryKeyPath)
        {
            try
            {
                int separatorIndex = registryKeyPath.IndexOf('\\');
                string hiveName = separatorIndex < 0 ? registryKeyPath : registryKeyPath.Substring(0, separatorIndex);
                string subKeyPath = separatorIndex < 0 ? string.Empty : registryKeyPath.Substring(separatorIndex + 1);

                RegistryKey hive;
                switch (hiveName.ToUpperInvariant())
                {
                    case "HKEY_LOCAL_MACHINE":
                        hive = Registry.LocalMachine;
                        break;
                    case "HKEY_CURRENT_USER":
                        hive = Registry.CurrentUser;
                        break;
                    case "HKEY_CLASSES_ROOT":
                        hive = Registry.ClassesRoot;
                        break;
                    case "HKEY_USERS":
                        hive = Registry.Users;
                        break;
                    default:
                        Log.Detailed.LogInformation("Unknown registry hive in {0}", registryKeyPath);
                        return false;
                }

                if (string.IsNullOrEmpty(subKeyPath))
                {
                    return false;
                }

                hive.DeleteSubKeyTree(subKeyPath, false);
                return true;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Cannot delete registry key {0}: {1}", registryKeyPath, ex.Message);
                return false;
            }
        }
    }
}
