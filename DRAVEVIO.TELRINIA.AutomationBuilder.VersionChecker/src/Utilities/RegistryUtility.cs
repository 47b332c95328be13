namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    using System;

    using Microsoft.Win32;

    /// <summary>
    /// Registry helper class
    /// </summary>
    public static class RegistryUtility
    {
        /// <summary>
        /// The Subkey name
        /// </summary>
        private static string subKeyName = @"SOFTWARE\DRAVEVIO\Automation Builder Setup\Settings";

        /// <summary>
        /// Registry Key
        /// </summary>
        private static RegistryKey regKey = Registry.CurrentUser.CreateSubKey(subKeyName);

        /// <summary>
        /// Adding a SubKey to the SubKey
        /// </summary>
        /// <param name="key">Subkey containing AB installation path</param>
        /// <param name="value">Installation path as a value</param>
        public static void AddSubkeyValue(string key, string value)
        {
            try
            {
                Log.Detailed.Require(key != string.Empty);
                Log.Detailed.Require(value != string.Empty);

                object regValue = regKey.GetValue(key);
                // The value is written only when it is missing or different, so an unchanged
                // setting is not rewritten.
                if (regValue == null || !regValue.ToString().Equals(value))
                {
                    regKey.SetValue(key, value);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            finally
            {
                // Every modifying method flushes the shared key in finally and leaves it open, so
                // a later call in the same process can still use it.
                regKey.Flush();
            }
        }

        /// <summary>
        /// Deleting SubkeyValue of a Subkey
        /// </summary>
        /// <param name="name">Name of SubKeyValue</param>
        public static void DeleteSubKeyValue(string name)
        {
            try
            {
                Log.Detailed.Require(name != string.Empty);

                object value = regKey.GetValue(name);
                // Requiring the value to exist first keeps a missing name from reaching
                // DeleteValue.
                Log.Detailed.Require(value != null);

                regKey.DeleteValue(name);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            finally
            {
                regKey.Flush();
            }
        }

        /// <summary>
        /// Deleting a Subkey without the children Subkeys
        /// </summary>
        /// <param name="subKeyName">Name of the Subkey</param>
        public static void DeleteSubkeyOnly(string subKeyName)
        {
            try
            {
                Log.Detailed.Require(subKeyName != string.Empty);
                // DeleteSubKey fails if the subkey still has children; DeleteSubkeyTree removes
                // those as well.
                regKey.DeleteSubKey(subKeyName);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            finally
            {
                regKey.Flush();
            }
        }

        /// <summary>
        /// Deleting the Subkey and the children Subkeys
        /// </summary>
        /// <param name="subkeyname">Name of the Subkey</param>
        public static void DeleteSubkeyTree(string subkeyname)
        {
            try
            {
                Log.Detailed.Require(subkeyname != string.Empty);
                regKey.DeleteSubKeyTree(subkeyname);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            finally
            {
                regKey.Flush();
            }
        }

        /// <summary>
        /// Gets the RegistryKey value.
        /// </summary>
        /// <param name="name">the name of the key.</param>
        /// <returns>return the value of the key.</returns>
        public static string GetValue(string name)
        {
            // Unlike the methods above, this read does not catch exceptions. A
            // missing value comes back as an empty string.
            object value = regKey.GetValue(name);

            if (value != null)
            {
                return value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The value under the Wow6432Node path, when that key exists, replaces the one read from
        /// the native path, including with an empty string when the name is absent there.
        /// </summary>
        public static string GetValueFromLocalMachine(string name)
        {
            string configurationKey32Bit = @"SOFTWARE\DRAVEVIO\Automation Builder\";
            string configurationKey64Bit = @"SOFTWARE\Wow6432Node\DRAVEVIO\Automation Builder\";
            string regKeyValue = string.Empty;

            RegistryHive hive = RegistryHive.LocalMachine;
            // The view follows the operating system bitness rather than the process bitness, so a
            // 32-bit process on 64-bit Windows still reads the native 64-bit key.
            RegistryView view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using(RegistryKey localMachineKey = RegistryKey.OpenBaseKey(hive, view).OpenSubKey(configurationKey32Bit))
            {
                if (localMachineKey != null)
                {
                    object keyValue = localMachineKey.GetValue(name);
                   regKeyValue = keyValue == null ? string.Empty : keyValue.ToString();
                }
            }
            

            if (Environment.Is64BitOperatingSystem)
            {
                using (RegistryKey localMachineKeyx64 = RegistryKey.OpenBaseKey(hive, view).OpenSubKey(configurationKey64Bit))

                {
                    if (localMachineKeyx64 != null)
                    {
                        object keyValue = localMachineKeyx64.GetValue(name);
                        regKeyValue = keyValue == null ? string.Empty : keyValue.ToString();
                    }
                }
            }

            return regKeyValue;
        }

        public static object GetRegistrykeyValueLocalMachineByPath(string Path)
        {
            try
            {
                object value = null;
                // The text after the last backslash is the value name and the text before it is
                // the key path. For example "A\B\Name" reads value "Name" under key "A\B". A path
                // without a backslash is read as a value directly on HKLM.
                if (Path.Contains("\\"))
                {
                    RegistryKey regkey = Registry.LocalMachine.OpenSubKey(Path.Substring(0, Path.LastIndexOf("\\")));
                    if (regkey != null)
                    {
                        value = regkey.GetValue(Path.Substring(Path.LastIndexOf("\\") + 1, Path.Length - (Path.LastIndexOf("\\") + 1)));
                        
                    }

                }
                else
                {
                    value = Registry.LocalMachine.GetValue(Path);
                }
                return value;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Same path splitting as the HKLM reader, but applied to HKEY_CURRENT_USER. The key it
        /// opens is not closed.
        /// </summary>
        public static object GetRegistrykeyValueUserMachineByPath(string Path)
        {
            try
            {
                object value = null;
                if (Path.Contains("\\"))
                {
                    RegistryKey regkey = Registry.CurrentUser.OpenSubKey(Path.Substring(0, Path.LastIndexOf("\\")));
                    if (regkey != null)
                    {
                        value = regkey.GetValue(Path.Substring(Path.LastIndexOf("\\") + 1, Path.Length - (Path.LastIndexOf("\\") + 1)));
                    }

                }
                else
                {
                    value = Registry.CurrentUser.GetValue(Path);
                }
                return value;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                return null;
            }
        }
    }
}
