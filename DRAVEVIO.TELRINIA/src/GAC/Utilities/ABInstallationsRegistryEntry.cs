using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Maintains Automation Builder installations entry in the registry.
    /// </summary>
    public sealed class ABInstallationsRegistryEntry : Interfaces.IABInstallationsRegistryEntry
    {
        #region ConstantVariables
        /// <summary>
        /// AB product installations key: SOFTWARE\DRAVEVIO
        /// </summary>
        private const string AB_INSTALLATIONS_REGISTRY_KEY = "SOFTWARE\\DRAVEVIO";

        /// <summary>
        /// Registry key AB installationsgs are stored.
        /// </summary>
        private const string AUTOMATION_BUILDER_INSTALLATIONS_KEY_NAME = "Automation Builder Installations";
        #endregion
        #region Constructors
        /// <summary>
        /// Private constructor.
        /// </summary>
        private ABInstallationsRegistryEntry() { }
        #endregion

        #region Methods
        /// <summary>
        /// Returns new instance of ABInstallationsRegistryEntry.
        /// </summary>
        /// <returns>ABInstallationRegistryInfo instance.</returns>
        public static ABInstallationsRegistryEntry GetInstance()
        {
            return new ABInstallationsRegistryEntry();
        }

        /// <summary>
        /// Adds/Update AB product key in registry.
        /// </summary>
        /// <param name="productKey">Product key to be added/updated.</param>
        public void AddABProductKey(string productKey)
        {
            // The path below is built up one level at a time, ending at
            // SOFTWARE\DRAVEVIO\Automation Builder Installations\<productKey> in the 32-bit view.
            string strABInstallationsInfoRegistryKey = AB_INSTALLATIONS_REGISTRY_KEY;

            try
            {
                // All three keys are created under the 32-bit registry view so that readers using
                // LocalMachine32 find them.
                using (RegistryKey localMachineRegistryKey = CommonUtility.LocalMachine32)
                {
                    // CreateSubKey opens the key if it already exists, so calling this again with
                    // the same product key does not create a duplicate.
                    using (RegistryKey abSoftwareRegistryKey = localMachineRegistryKey.CreateSubKey(strABInstallationsInfoRegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        if (abSoftwareRegistryKey != null)
                        {
                            Log.GacUtilities.LogInformation(strABInstallationsInfoRegistryKey + " is created.");
                            // Path.Combine is used here only to join registry path segments with a
                            // backslash.
                            strABInstallationsInfoRegistryKey = Path.Combine(strABInstallationsInfoRegistryKey, AUTOMATION_BUILDER_INSTALLATIONS_KEY_NAME);

                            // Each level is created from the root, so the parent must exist first;
                            // a null key stops the chain.
                            using (RegistryKey abInstallationsRegistryKey = localMachineRegistryKey.CreateSubKey(strABInstallationsInfoRegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                            {
                                if (abInstallationsRegistryKey != null)
                                {
                                    Log.GacUtilities.LogInformation("Automation Builder Installations is created.");
                                    strABInstallationsInfoRegistryKey = Path.Combine(strABInstallationsInfoRegistryKey, productKey);

                                    using (RegistryKey productRegistryKey = localMachineRegistryKey.CreateSubKey(strABInstallationsInfoRegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                                    {
                                        if (productRegistryKey != null)
                                        {
                                            Log.GacUtilities.LogInformation("Product registry key is created.");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GacUtilities.LogError(ex);
            }
        }

        /// <summary>
        /// Gets list of AB product key stored in registry
        /// </summary>
        /// <returns>List of AB product key.</returns>
        public IList<string> GetABProductKeys()
        {
            // An empty list is returned when the key is missing or reading it fails.
            IList<string> productKeysList = new List<string>();

            string abInstallationsKey = Path.Combine(AB_INSTALLATIONS_REGISTRY_KEY, AUTOMATION_BUILDER_INSTALLATIONS_KEY_NAME);

            try
            {
                using (RegistryKey localMachineRegistryKey = CommonUtility.LocalMachine32)
                {
                    using (RegistryKey installationsRegistryKey = localMachineRegistryKey.OpenSubKey(abInstallationsKey))
                    {
                        if (installationsRegistryKey != null)
                        {
                            // The subkey names are the product keys that AddABProductKey stored.
                            productKeysList = installationsRegistryKey.GetSubKeyNames().ToList();                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GacUtilities.LogError(ex);
            }

            return productKeysList;
        }       

        /// <summary>
        /// Returns installed AB products.
        /// </summary>
        /// <returns>List of AB products info </returns>
        public IDictionary<string, Interfaces.IABInstallationInfo> GetInstalledABProductsInfo()
        {
            IDictionary<string,Interfaces.IABInstallationInfo> installedProductsInfoList = new Dictionary<string,Interfaces.IABInstallationInfo>();

            //Get product key list from registry.
            IList<string> productKeys = GetABProductKeys();

            // The null check is defensive; GetABProductKeys never returns null.
            if (productKeys != null && productKeys.Count > 0)
            {
                foreach (string aProductKey in productKeys)
                {
                    try
                    {
                        ABInstallationInfo aProductInfo = ABInstallationInfo.GetInstance(aProductKey);

                        //validate whether product has installation location 
                        //and display version else it AB uninstalled product [stale product key]
                        if (!string.IsNullOrEmpty(aProductInfo.InstallLocation) && !string.IsNullOrEmpty(aProductInfo.DisplayVersion))
                        {
                            // Registry subkey names are unique, so Add cannot throw on a duplicate
                            // key.
                            installedProductsInfoList.Add(aProductKey, aProductInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GacUtilities.LogError(ex);
                    }
                }
            }

            return installedProductsInfoList;
        }
        #endregion
    }
}
