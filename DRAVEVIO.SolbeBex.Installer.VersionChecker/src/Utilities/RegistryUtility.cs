/*
 * Reads, writes and deletes registry data for the installer, mostly under a per-user settings key
 * whose path comes from Utility.GetFilePathWithMajorVersion. Each method that changes that key
 * reopens it through the shared regKey field with CreateSubKey, which creates the key if it is
 * missing and opens it for writing. The method then works on it and closes it in a finally block.
 * Errors in these methods are logged through ErrorBase and not rethrown. The remaining readers go
 * to HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER by path and return empty strings or null when nothing
 * is found.
 */
namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Security;

    using Microsoft.Win32;

    /// <summary>
    /// Handles all the registry operation.
    /// </summary>
    public static class RegistryUtility
    {
        /// <summary>
        /// Theregistry Subkey Name
        /// </summary>
        private static string subKeyName = Utility.GetFilePathWithMajorVersion(@"SOFTWARE\DRAVEVIO\Drive Application Builder Setup\{0}\Settings");

        /// <summary>
        /// Theregistry Key Instance
        /// </summary>
        private static RegistryKey regKey = Registry.CurrentUser.CreateSubKey(Utility.GetFilePathWithMajorVersion(subKeyName));

        /// <summary>
        /// Add the value to the subkey.
        /// </summary>
        /// <param name="key">The key to add.</param>
        /// <param name="value">The value to add.</param>
        public static void AddSubkeyValue(string key, string value)
        {
            // Any exception raised here, from the Require checks or the registry calls, is caught
            // and logged with the settings subkey path instead of reaching the caller.
            try
            {
                // setting the precondition
                ErrorBase.Require(key != string.Empty);
                ErrorBase.Require(value != string.Empty);

                // The key is reopened on every call because the finally block of each method
                // closes the shared regKey, so the instance left by an earlier call cannot be
                // reused.
                RegistryUtility.regKey = Registry.CurrentUser.CreateSubKey(RegistryUtility.subKeyName);

                // The stored value is compared as a string, using ordinal and case-sensitive
                // equality. For example, an existing DWORD 1 compared with "1" counts as equal, so
                // nothing is written and the value keeps its DWORD type.
                object valueOfKey = regKey.GetValue(key);

                // adds only if the key is not found or found but the default value does not match
                if (valueOfKey == null || !valueOfKey.ToString().Equals(value))
                {
                    RegistryUtility.regKey.SetValue(key, value);
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Cannot set Key Value to Subkey " + subKeyName + ". The exception is " + ex.Message, TraceEventType.Error);
            }
            finally
            {
                // Closing here runs on success and on failure, so the handle never stays open
                // between calls.
                RegistryUtility.regKey.Close();
            }
        }

        /// <summary>
        /// Removes the value from the subkey.
        /// </summary>
        /// <param name="name">The key to delete.</param>
        public static void DeleteSubKeyValue(string name)
        {
            try
            {
                // setting the precondition
                ErrorBase.Require(name != string.Empty);

                RegistryUtility.regKey = Registry.CurrentUser.CreateSubKey(RegistryUtility.subKeyName);

                // This checks that the value exists before deleting it, so a missing name goes to
                // the logged exception path.
                ErrorBase.Require(regKey.GetValue(name) != null);

                RegistryUtility.regKey.DeleteValue(name);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Cannot delete value from Subkey " + subKeyName + ". The exception is " + ex.Message, TraceEventType.Error);
            }
            finally
            {
                RegistryUtility.regKey.Close();
            }
        }

        /// <summary>
        /// Deletes the subkey only recursively
        /// </summary>
        /// <param name="subKeyName">Name of the subkey.</param>
        public static void DeleteSubkeyOnly(string subKeyName)
        {
            try
            {
                // setting the precondition
                ErrorBase.Require(subKeyName != string.Empty);

                RegistryUtility.regKey = Registry.CurrentUser.CreateSubKey(RegistryUtility.subKeyName);

                // The parameter hides the static field, which is why the parent key is named
                // through RegistryUtility. DeleteSubKey removes only a child key that has no
                // subkeys of its own. A key that has subkeys, or one that does not exist, raises
                // an exception that is then logged.
                RegistryUtility.regKey.DeleteSubKey(subKeyName);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Cannot Delete subkey " + subKeyName + ". The exception is " + ex.Message, TraceEventType.Error);
            }
            finally
            {
                RegistryUtility.regKey.Close();
            }
        }

        /// <summary>
        /// Deletes Subkey including value and values recursively if exists.
        /// </summary>
        /// <param name="subkeyname">Name(along with path) of the subkey to be deleted</param>
        public static void DeleteSubkeyTree(string subkeyname)
        {
            try
            {
                // setting the precondition
                ErrorBase.Require(subkeyname != string.Empty);

                RegistryUtility.regKey = Registry.CurrentUser.CreateSubKey(RegistryUtility.subKeyName);

                // DeleteSubkeyTree takes a path relative to the settings key, and it removes that
                // key together with every subkey and value under it.
                RegistryUtility.regKey.DeleteSubKeyTree(subkeyname);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Cannot Delete subkey " + subkeyname + ". The exception is " + ex.Message, TraceEventType.Error); ;
            }
            finally
            {
                RegistryUtility.regKey.Close();
            }
        }

        /// <summary>
        /// Gets the value of the registy subkey.
        /// </summary>
        /// <param name="name">The key.</param>
        /// <returns>The value of given key.</returns>
        public static string GetValue(string name)
        {
            // The settings key is created if it is missing, so reading never fails for lack of the
            // key itself.
            RegistryUtility.regKey = Registry.CurrentUser.CreateSubKey(RegistryUtility.subKeyName);

            object value = RegistryUtility.regKey.GetValue(name);
            if (value != null)
            {
                return value.ToString();
            }

            // An absent value and a value stored as an empty string give the same result.
            return string.Empty;
        }

        /// <summary>
        /// Get the value for the registry item of Local Machine.
        /// </summary>
        /// <param name="name">The name of the Subkey</param>
        /// <returns>The Value If exists</returns>
        public static string GetValueFromLocalMachine(string name)
        {
            // Two candidate locations are built: the native path and the Wow6432Node path that
            // holds 32-bit entries.
            string configurationKey32Bit = Utility.GetFilePathWithMajorVersion(@"SOFTWARE\DRAVEVIO\Drive Application Builder\{0}");
            string configurationKey64Bit = Utility.GetFilePathWithMajorVersion(@"SOFTWARE\Wow6432Node\DRAVEVIO\Drive Application Builder\{0}");

            string regKeyValue = string.Empty;

            // On a 64-bit OS the 64-bit view avoids redirection, so the Wow6432Node path must be
            // named explicitly to reach the 32-bit entries.
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            string Key = Utility.GetFilePathWithMajorVersion(configurationKey32Bit);
            using (RegistryKey reg_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(Key))
            {
                if (reg_key != null)
                {
                    object value = reg_key.GetValue(name);
                    regKeyValue = value == null ? string.Empty : value.ToString();
                }
            }

            // On a 64-bit OS the Wow6432Node key is read second. If that key exists, its result
            // replaces the first one, even when the value is absent there and the result becomes
            // empty.
            if (Environment.Is64BitOperatingSystem)
            {
                Key = Utility.GetFilePathWithMajorVersion(configurationKey64Bit);
                using (RegistryKey reg_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(Key))
                {
                    if (reg_key != null)
                    {
                        object value = reg_key.GetValue(name);
                        regKeyValue = value == null ? string.Empty : value.ToString();
                    }
                }
            }

            return regKeyValue;
        }

        /// <summary>
        /// Get the registry valu from the specified registry path for Local Machine subtree.
        /// </summary>
        /// <param name="Path">The registry path</param>
        /// <returns>The registry value</returns>
        public static object GetRegistrykeyValueLocalMachineByPath(string Path)
        {
            try
            {
                object resultValue = null;

                // The path is split at its last backslash into a key path and a value name. For
                // example, "A\B\C" (length 5, last backslash at index 3) opens key "A\B" and reads
                // value "C", starting at index 4 with length 5 - 4 = 1.
                if (Path.Contains(@"\"))
                {
                    RegistryKey rkey = Registry.LocalMachine.OpenSubKey(Path.Substring(0, Path.LastIndexOf(@"\")));

                    if (rkey != null)
                    {
                        resultValue = rkey.GetValue(Path.Substring(Path.LastIndexOf(@"\") + 1, (Path.Length) - (Path.LastIndexOf(@"\") + 1)));
                    }
                }
                else
                {
                    // A path with no backslash is read as a value name directly on the
                    // HKEY_LOCAL_MACHINE root.
                    resultValue = Registry.LocalMachine.GetValue(Path);
                }

                return resultValue;
            }
            catch (ObjectDisposedException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (UnauthorizedAccessException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (IOException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (SecurityException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
        }

        /// <summary>
        /// Get the registry valu from the specified registry path for user tree.
        /// </summary>
        /// <param name="Path">The registry path</param>
        /// <returns>The registry value</returns>
        public static object GetRegistrykeyValueUserMachineByPath(string Path)
        {
            // This mirrors the HKEY_LOCAL_MACHINE reader with the same split and catch rules, but
            // it reads from HKEY_CURRENT_USER.
            try
            {
                object resultValue = null;

                if (Path.Contains(@"\"))
                {
                    RegistryKey rkey = Registry.CurrentUser.OpenSubKey(Path.Substring(0, Path.LastIndexOf(@"\")));

                    // A missing key leaves the result null, just like a missing value, so callers
                    // cannot tell the two apart.
                    if (rkey != null)
                    {
                        resultValue = rkey.GetValue(Path.Substring(Path.LastIndexOf(@"\") + 1, (Path.Length) - (Path.LastIndexOf(@"\") + 1)));
                    }
                }
                else
                {
                    resultValue = Registry.CurrentUser.GetValue(Path);
                }

                return resultValue;
            }
            catch (ObjectDisposedException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (UnauthorizedAccessException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (IOException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
            catch (SecurityException ode)
            {
                ErrorBase.WriteToLog("unable to read registry or entry does not exists" + ode.Message);
                return null;
            }
        }
    }
}
