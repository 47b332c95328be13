/*
 * Reads and writes registry values for the setup tool. Most methods work through one static key
 * that is opened or created under the current user when the type is first used. That handle stays
 * open for the life of the process and is shared by every call. Each writing method catches and
 * logs its own exceptions and then flushes the handle in a finally block, so callers get no error
 * signal. Separate lookup methods read LocalMachine or CurrentUser by value name or by full path.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    public static class RegistryUtility
    {
        private static string subKeyName = @"SOFTWARE\DRAVEVIO\Automation Builder Setup\Settings";
        /// <summary>
        /// CreateSubKey opens the key if it exists and creates it otherwise. An exception here
        /// would surface as a type-initialization failure on the first use of any member.
        /// </summary>
        private static RegistryKey regKey = Registry.CurrentUser.CreateSubKey(subKeyName);

        /// <summary>
        /// Adds the subkey value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static void AddSubkeyValue(string key, string value)
        {
            try
            {
                Log.Detailed.Require(key != string.Empty);
                Log.Detailed.Require(value != string.Empty);
                
                // The value is rewritten only when it is absent or when its string form differs. A
                // stored "1" compared with "1" causes no write.
                object regValue = regKey.GetValue(key);
                if (regValue == null)
                {
                    regKey.SetValue(key, value);
                }
                else
                {
                    if (!regValue.ToString().Equals(value))
                    {
                        regKey.SetValue(key, value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            finally
            {
                // This flushes the shared handle. It stays open for later calls in the same process.
                regKey.Flush();
            }
            
        }

        /// <summary>
        /// Deletes the sub key value.
        /// </summary>
        /// <param name="name">The name.</param>
        public static void DeleteSubKeyValue(string name)
        {
            try
            {
                Log.Detailed.Require(name != string.Empty);
                object value = regKey.GetValue(name);
                // Whatever Require does, DeleteValue on a missing name throws, and that exception
                // is caught and logged below.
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
        /// Delete subkeyname only, not entire tree
        /// </summary>
        /// <param name="subKeyName">String within test</param>
        public static void DeleteSubkeyOnly(string subKeyName)
        {
            try
            {
                Log.Detailed.Require(subKeyName != string.Empty);
                // The name is relative to the shared settings key. A subkey that still has child
                // subkeys makes DeleteSubKey throw; that exception is logged, and DeleteSubkeyTree
                // is the method that removes children as well.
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
        /// Deletes the subkey tree.
        /// </summary>
        /// <param name="subkeyname">The subkeyname.</param>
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
        /// Gets the value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetValue(string name)
        {
            // This has no try block, so it throws if the shared key cannot be read.
            object value = regKey.GetValue(name);
            // A missing value and a stored empty string both come back as an empty string, so
            // callers cannot tell them apart.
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
        /// Gets the value of the given name from the local machine.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetValueFromLocalMachine(string name)
        {
            string regPath32 = @"SOFTWARE\DRAVEVIO\Automation Builder\";
            string regPath64 = @"SOFTWARE\Wow6432Node\DRAVEVIO\Automation Builder\";
            string keyValue = string.Empty;
            // On a 64-bit OS the native 64-bit view is opened explicitly, so the result does not
            // depend on whether this process runs as 32 or 64 bits.
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey localMachine = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView))
            {
                // This local key hides the static regKey field inside this block.
                using (RegistryKey regKey = localMachine.OpenSubKey(regPath32))
                {
                    if (regKey != null)
                    {
                        // GetValue is read twice; a null result becomes an empty string.
                        keyValue = regKey.GetValue(name) == null ? string.Empty : regKey.GetValue(name).ToString();
                    }
                }


                // for 64bit system
                if (Environment.Is64BitOperatingSystem)
                {
                    // When the Wow6432Node key exists, its result replaces the earlier one even if
                    // the name is missing there. In that case an empty string overwrites a value
                    // found under the first path.
                    using (RegistryKey regKey64 = localMachine.OpenSubKey(regPath64))
                    {
                        if (regKey64 != null)
                        {
                            keyValue = regKey64.GetValue(name) == null ? string.Empty : regKey64.GetValue(name).ToString();
                        }

                    }
                }


            }

            return keyValue;
        }

        /// <summary>
        /// Get the value of given registry path
        /// </summary>
        /// <param name="path">Registry path, e.g. SOFTWARE\DRAVEVIO\Automation Builder Setup\Settings\AutermationBuilderInstallation</param>
        /// <returns></returns>
        public static object GetRegistrykeyValueLocalMachineByPath(string path)
        {
            try
            {
                object objRegKey = null;

                // The text after the last backslash is the value name, and everything before it is
                // the key path. For example, "A\B\C" reads value "C" from key "A\B". A null path
                // throws here and ends in the catch, which returns null.
                if (path.Contains('\\'))
                {
                    string keyPath = path.Substring(0, path.LastIndexOf('\\'));
                    string keyName = path.Substring(keyPath.Length + 1);
                    // Registry.LocalMachine uses the view of the current process, unlike
                    // GetValueFromLocalMachine, which chooses the view itself. This local also
                    // hides the static field.
                    Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath);

                    if (regKey != null)
                    {
                        objRegKey = regKey.GetValue(keyName);
                    }
                }
                else
                {
                    //Just name is given
                    objRegKey = Microsoft.Win32.Registry.LocalMachine.GetValue(path);
                }

                // Null means the key or the value was not found.
                return objRegKey;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Get the value of given registry path
        /// </summary>
        /// <param name="Path">Registry path, e.g. SOFTWARE\DRAVEVIO\Automation Builder Setup\Settings\AutermationBuilderInstallation</param>
        /// <returns></returns>
        public static object GetRegistrykeyValueUserMachineByPath(string Path)
        {
            try
            {
                object objRegKey = null;

                if (Path.Contains('\\'))
                {
                    Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path.Substring(0, Path.LastIndexOf('\\')));
                    if (regKey != null)
                    {
                        // Takes the text after the last backslash as the value name. For
                        // "Software\X\Name", the last backslash is at index 10, so the substring
                        // starts at 11 with length 15 − 11 = 4, giving "Name".
                        objRegKey = regKey.GetValue(Path.Substring(Path.LastIndexOf('\\') + 1, Path.Length - (Path.LastIndexOf('\\') + 1)));
                    }
                }
                else
                {
                    //Just name is given
                    objRegKey = Microsoft.Win32.Registry.LocalMachine.GetValue(Path);
                }

                return objRegKey;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                return null;
            }
        }
    }
}
