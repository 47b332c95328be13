using System;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// File name AbRegistryEntry.cs 
    /// Description: Implements the operations of AbRegistryEntry class. 
    /// </summary>
    /// <summary>
    /// Defines the properties and methods related to AB registry entries
    /// </summary>
    public sealed class AbRegistryEntry
    {
        #region Private Members

        /// <summary>
        /// Holds the major.minor version string
        /// </summary>
        private string _majorMinorVersion;

        /// <summary>
        /// Registry path
        /// </summary>
        private const string AB_REGISTRY_KEY = @"SOFTWARE\DRAVEVIO\Automation Builder";

        /// <summary>
        /// AB Registry Major Version
        /// </summary>
        private const int AB_Major_Version = 2;

        /// <summary>
        /// AB Registry Minor Version
        /// </summary>
        private const int AB_Minor_Version = 5;

        /// <summary>
        /// Registry key for AutomationBuilder installed edition
        /// </summary>
        private const string _installedEdition = "InstalledEdition";

        /// <summary>
        /// Registry key for AutomationBuilder release label
        /// </summary>
        private const string _releaseLabel = "ReleaseLabel";

        /// <summary>
        /// Registry key for AutomationBuilder product version
        /// </summary>
        private const string _productVersion = "ProductVersion";

        /// <summary>
        /// Registry key for build based on Prof1 setup for  AB 2.0
        /// </summary>
        private const string _build = "Build";

        /// <summary>
        /// Registry key for AnutomationBuilder 64-bit installation (True or False)
        /// </summary>
        private const string _is64Bit = "Is64BitSetup";

        /// <summary>
        /// Registry key for AutomationBuilder platform version
        /// </summary>
        private const string _platformVersion = "PlatformVersion";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AbRegistryEntry class.
        /// Restricted access to this constructor since we have a public static method GetInstance to create the instance of this class.
        /// Restricting to this constructor ensures that the part of object is in a valid state when a constructor returns.
        /// </summary>
        private AbRegistryEntry()
        {
        }

        /// <summary>
        /// Gets the instance of AbRegistryEntry class
        /// </summary>
        /// <param name="majorMinorVersion">Major.Minor version string</param>
        /// <returns>Instance of AbRegistryEntry class</returns>
        public static AbRegistryEntry GetInstance(string majorMinorVersion)
        {
            return new AbRegistryEntry(majorMinorVersion);
        }

        /// <summary>
        /// Initializes a new instance of the AbRegistryEntry class using the provided major.minor
        /// Version string
        /// </summary>
        /// <param name="majorMinorVersion">Major.Minor version string</param>
        private AbRegistryEntry(string majorMinorVersion)
        {
            if (!string.IsNullOrEmpty(majorMinorVersion))
            {
                // An empty or null version leaves the field null, which makes GetRegistryKey use
                // the unversioned key.
                _majorMinorVersion = majorMinorVersion;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the AutomationBuilder registry InstalledEdition.
        /// </summary>
        public string InstalledEdition
        {
            get
            { 
                // Every property read opens the registry anew; a missing key or value reads as an
                // empty string, not null.
                return this.GetValue(_installedEdition); 
            }
            set 
            {
                // Every write creates the key if it is missing.
                this.SetValue(_installedEdition, value); 
            }
        }

        /// <summary>
        /// Gets or sets the AutomationBuilder registry ReleaseLabel.
        /// </summary>
        public string ReleaseLabel
        {
            get 
            {
                return this.GetValue(_releaseLabel); 
            }
            set 
            {
                this.SetValue(_releaseLabel, value); 
            }
        }

        /// <summary>
        /// Gets or sets the AutomationBuilder registry ProductVersion.
        /// </summary>
        public string ProductVersion
        {
            get 
            { 
                return this.GetValue(_productVersion); 
            }
            set 
            { 
                this.SetValue(_productVersion, value); 
            }
        }

        /// <summary>
        /// Gets or sets the AutomationBuilder registry Build.
        /// </summary>
        public string Build
        {
            get 
            { 
                return this.GetValue(_build); 
            }
            set 
            {
                this.SetValue(_build, value); 
            }
        }

        /// <summary>
        /// Gets or sets the AutomationBuilder registry Is64Bit.
        /// </summary>
        public string Is64Bit
        {
            get 
            {
                return this.GetValue(_is64Bit); 
            }
            set 
            { 
                this.SetValue(_is64Bit, value); 
            }
        }

        /// <summary>
        /// Gets or sets the AutomationBuilder registry PlatformVersion.
        /// </summary>
        public string PlatformVersion
        {
            get 
            { 
                return this.GetValue(_platformVersion); 
            }
            set 
            { 
                this.SetValue(_platformVersion, value); 
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// To check for availablity of the registry key
        /// </summary>
        /// <returns>true- if key available </returns>
        public bool IsRegEntryExists()
        {
            bool result = false;

            string registryKey = this.GetRegistryKey();
            // The 32-bit view of HKLM is used for all access, so on 64-bit Windows the keys live
            // under the WOW6432Node view.
            using (RegistryKey localKey = CommonUtility.LocalMachine32.OpenSubKey(registryKey))
            {
                if (localKey != null)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the entries of AB
        /// </summary>
        public void Clear()
        {
            string registryKey = this.GetRegistryKey();
            // This disposes the LocalMachine32 handle; this is safe only if the property returns a
            // new key on each call.
            using (RegistryKey localKey = CommonUtility.LocalMachine32)
            {
                if (localKey != null)
                {
                    using (RegistryKey key = localKey.OpenSubKey(registryKey))
                    {
                        if (key != null)
                        {
                            // Deletes the whole subtree, including any child keys, not just the
                            // values.
                            localKey.DeleteSubKeyTree(registryKey);
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the value for a given registry key
        /// </summary>
        /// <param name="keyName">Registry Key Name</param>
        /// <returns>Returns the value for a given registry key</returns>
        private string GetValue(string keyName)
        {
            string data = string.Empty;

            try
            {
                string registryKey = this.GetRegistryKey();
                using (RegistryKey currentMachine = CommonUtility.LocalMachine32)
                {
                    if (currentMachine != null)
                    {
                        using (RegistryKey subKey = currentMachine.OpenSubKey(registryKey))
                        {
                            if (subKey != null)
                            {
                                object value = subKey.GetValue(keyName);
                                // Non-string values such as DWORDs are returned through ToString.
                                data = (value == null) ? string.Empty : value.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
            }

            return data;
        }

        /// <summary>
        /// Sets the value to the key present in the AB registry.
        /// </summary>
        /// <param name="keyName">key</param>
        /// <param name="keyValue">key value to be set</param>
        private void SetValue(string keyName, string keyValue)
        {
            string value = keyValue == null ? string.Empty : keyValue;
            string registryKey = this.GetRegistryKey();
            try
            {
                using (RegistryKey currentMachine = CommonUtility.LocalMachine32)
                {
                    if (currentMachine != null)
                    {
                        // CreateSubKey opens the key when it exists, so this log line appears even
                        // when nothing was created.
                        using (RegistryKey key = currentMachine.CreateSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                        {
                            Log.Detailed.LogInformation("Created registry key: " + registryKey);
                            if (key != null)
                            {
                                // Null values are written as empty strings, always as REG_SZ.
                                key.SetValue(keyName, value, RegistryValueKind.String);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures such as missing rights to HKLM are logged but not rethrown, so the
                // setter appears to succeed.
                Log.Detailed.HandleException("Registry update failed: " + registryKey + " => " + keyName + ": " + keyValue, e);
                Log.Detailed.LogInformation("Registry update failed: " + registryKey + " => " + keyName + ": " + keyValue);
            }
        }

        /// <summary>
        /// Gets the AB registry key depending on the version of AB
        /// </summary>
        /// <returns>AB registry key of a version</returns>
        internal string GetRegistryKey()
        {
            Version version = null;
            const string SINGLE_SPACE = " ";

            string registryKey = AB_REGISTRY_KEY;

            if (!string.IsNullOrEmpty(_majorMinorVersion) && Version.TryParse(_majorMinorVersion, out version))
            {
                string appendedKey = registryKey + SINGLE_SPACE + version.Major + @"." + version.Minor;

                // Versions up to 2.5 share the unversioned key; 2.6 and later, or any major above
                // 2, get e.g. "SOFTWARE\DRAVEVIO\Automation Builder 2.6".
                if (version.Major >= AB_Major_Version)
                {
                    if (version.Major == AB_Major_Version)
                    {
                        if (version.Minor > AB_Minor_Version)
                        {
                            registryKey = appendedKey;
                        }
                    }
                    else if (version.Major > AB_Major_Version)
                    {
                        registryKey = appendedKey;
                    }
                }
            }

            return registryKey;
        }

        #endregion
    }
}
