/*
 * Decides whether a required setup component is present and which version it has, by combining
 * registry lookups, Windows Installer queries and checks of files on disk.
 * CheckIfComponentInstalled drives the flow. It may first resolve the product key from the
 * registry, then verify expected registry values, then query the MSI product state with a fallback
 * to the Uninstall registry key, and finally hash-check key files. Each stage can return early,
 * and later stages overwrite the status from earlier ones. Found version and date are kept in
 * compInstalledVersion and _date, so the two overriding properties only carry data after a check
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// 
    /// To determine if a setup/component required is installed on the machine.
    /// 
    /// </summary>
    class SetupComponentVersionChecker : ComponentVersionChecker
    {
        #region Private members

        // for storing Files specfic information
        private readonly Dictionary<string, Tuple<string, string>> keyFileIdPathColl;
        /// <summary>
        /// Maps a registry path, optionally starting with "#LOCAL_MACHINE_SOFTWARE", to its
        /// expected value (Item1) and a comparison type (Item2: "int", "version", or anything else
        /// for string comparison); every entry must match in CheckRegistryEntryExists.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, string>> keyAndValueType;
        /// <summary>
        /// Product key used for the MSI and Uninstall lookups; it may instead be a "#"-prefixed
        /// registry reference, or a registry subpath for the PBProductID component, which is
        /// resolved to the real key at check time.
        /// </summary>
        private readonly string productId;
        /// <summary>
        /// Compared with the upper-cased PBProductID, so it must be non-null and hold that GUID in
        /// upper case to select the special lookup.
        /// </summary>
        private readonly string compDescId;
        /// <summary>
        /// Expected version: either a plain System.Version string, or a range pattern recognized by
        /// VersionRangeChecker, which skips the plain-version validation.
        /// </summary>
        private readonly string productVersion;
        /// <summary>
        /// When true, any non-zero comparison result becomes NotInstalled instead of
        /// OlderVersionInstalled or NewerVersionInstalled.
        /// </summary>
        private readonly bool isExactVersion;

        // to store version of the component that has been found on the machine
        private Version compInstalledVersion;
        /// <summary>
        /// Only an out target for parsing compXmlVersion.
        /// </summary>
        private Version parsedVersion;
        /// <summary>
        /// Reported as the installed version when the registry-value or key-file checks succeed,
        /// since those checks find no version of their own; it becomes null when it does not parse.
        /// </summary>
        private readonly string compXmlVersion;
        private readonly string compName;
        /// <summary>
        /// Install date from the MSI InstallDate, the Uninstall key, the setup info key, or the
        /// creation time of the last checked key file; it stays default(DateTime) when none of
        /// these set it.
        /// </summary>
        private DateTime _date;
        /// <summary>
        /// Chosen once in the constructor from the OS bitness, and substituted for
        /// "#LOCAL_MACHINE_SOFTWARE" in the keys of keyAndValueType.
        /// </summary>
        private readonly string LOCAL_MACHINE_SOFTWARE_REGPATH;
        /// <summary>
        /// Product key whose installation folder replaces the leading "." segment of relative key
        /// file paths.
        /// </summary>
        private readonly string destinationProductKeyForKeyFiles;

        /// <summary>
        /// In GetProductKeyValueFromRegistry only the text after the last "#" of each ';'-separated
        /// part is kept.
        /// </summary>
        private const string panelBuilderRegPathParser = "#";
        /// <summary>
        /// Prefix marking a value that must be resolved first: a product key that is a registry
        /// reference, or a registry path with a placeholder root.
        /// </summary>
        private const string RESOLVE_WITH_CONSTANT_IDENTIFIER = "#";
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        private const string LOCAL_MACHINE_SOFTWARE = "LOCAL_MACHINE_SOFTWARE";
        /// <summary>
        /// On a 64-bit OS the placeholder resolves into the Wow6432Node subtree, where the registry
        /// keeps keys written by 32-bit software.
        /// </summary>
        private const string LocalMachineSWRegPath64Bit = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node";
        private const string LocalMachineSWRegPath32Bit = "HKEY_LOCAL_MACHINE\\SOFTWARE";

        /// <summary>
        /// The compDescId that routes CheckIfComponentInstalled through
        /// GetProductKeyValueOfPBFromRegistry.
        /// </summary>
        private const string PBProductID = "{08f7349a-165b-4e31-a535-378a1ee2df89}";
        /// <summary>
        /// Separates the registry subpath from the value name in a product key such as
        /// "#Vendor\App;#ValueName".
        /// </summary>
        private const char panelBuilderRegPathDelimiter = ';';    
        
        /// <summary>
        /// Relative roots joined with a subpath. On a 64-bit OS the Wow6432Node root is used
        /// together with the 64-bit RegistryView, so the redirected node is named explicitly.
        /// </summary>
        private const string panelCommonRegPath = "SOFTWARE\\";
        private const string panel32BitOn64BitCommonRegPath = "SOFTWARE\\Wow6432Node\\";
        /// <summary>
        /// Uninstall roots to which a product code is appended; the subkey carries DisplayVersion
        /// and InstallDate.
        /// </summary>
        private const string UnInstallation64BitPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string Uninstallation32BitPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string DisplayVersion = "DisplayVersion";
        #endregion

        #region Construction

        /// <summary>
        /// Only stores the configuration; no registry or file access happens until
        /// CheckIfComponentInstalled. keyFileCollection and keyAndValueType may be null or empty,
        /// since both are checked before use.
        /// </summary>
        public SetupComponentVersionChecker(string CompDescId, string installCheckId, string installCheckVersion,
                                           bool exact, Dictionary<string, Tuple<string, string>> keyFileCollection, string compVersion,
                                           string name, Dictionary<string, Tuple<string, string>> keyAndValueType,
                                           string destinationProductKeyForKeyFiles)
        {
            compDescId = CompDescId;                        // component description guid
            productId = installCheckId;                     // Setuo product key to check for installation state
            productVersion = installCheckVersion;           // Version of the component(expected) that needs to be checked
            keyFileIdPathColl = keyFileCollection;          // Key file collection that has the file path and hash value to check whether the file exists or not
            compXmlVersion = compVersion;                   // version as specified in the XML file
            isExactVersion = exact;                         // whether the exact version of the component should be checked on the machine or not
            this.keyAndValueType = keyAndValueType;
            compName = name;
            this.destinationProductKeyForKeyFiles = destinationProductKeyForKeyFiles;

            if (Environment.Is64BitOperatingSystem)
            {
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath64Bit;
            }
            else
            {
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath32Bit;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Version set by the last check that found one; it is null before
        /// CheckIfComponentInstalled runs or when nothing parsed.
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get
            {
                return compInstalledVersion;
            }
        }

        /// <summary>
        /// Stays default(DateTime) when no check recorded a date.
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            get
            {
                return _date;
            }
        }
        #endregion  
        
        #region Public methods

        /// <summary>
        /// Checks whether the component is installed on the machine.
        /// </summary>
        /// <returns>Installed status of the Setup component.</returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            // Set when a "#" registry reference resolves to nothing. Further down this yields
            // NotInstalled even if the registry-value check passed.
            bool bSetupProductKeyError = false;
            // Returned unchanged when no product key, registry values or key files apply.
            ComponentInstalledStatus installStatus = ComponentInstalledStatus.Unknown;
            string productKey = productId;

            // if its Panel builder, then the setup id will have having a combination of Hex code + UUID + SW// from reg key
            if (compDescId.Equals(PBProductID.ToUpper()))
            {
                if (!string.IsNullOrEmpty(productKey))
                {
                    // The Installed set here is provisional: a non-empty key always goes on to the
                    // MSI check, which replaces it.
                    productKey = GetProductKeyValueOfPBFromRegistry(productKey);
                    installStatus = string.IsNullOrEmpty(productKey) ? ComponentInstalledStatus.Unknown : ComponentInstalledStatus.Installed;
                }
            }
            
            else if (IsProductKeyRegistryPathProvided(productKey))
            {
                // A key such as "#Vendor\App;#ProductCode" becomes the string stored in that
                // registry value.
                productKey = GetProductKeyValueFromRegistry(productKey);
                if (string.IsNullOrEmpty(productKey))
                {
                    bSetupProductKeyError = true;
                }
            }

            // Registry values are verified before any product lookup; one mismatch ends the whole
            // check with NotInstalled.
            if (keyAndValueType != null && keyAndValueType.Count > 0)
            {
                bool isRegistryEntryExists = CheckRegistryEntryExists(keyAndValueType);
                if (!isRegistryEntryExists)
                {
                    return ComponentInstalledStatus.NotInstalled;
                }
                installStatus = ComponentInstalledStatus.Installed;
            }
            

            if (!string.IsNullOrEmpty(productKey))
            {
                // The Uninstall key is tried only after Unknown, NotInstalled or SystemError;
                // InvalidVersionCheckInfo is not retried.
                installStatus = CheckIfMSIProductInstalled(productKey, productVersion, isExactVersion);
                if (installStatus == ComponentInstalledStatus.Unknown
                    || installStatus == ComponentInstalledStatus.NotInstalled
                    || installStatus == ComponentInstalledStatus.SystemError)
                {
                    installStatus = CheckNonMSIProductInstalled(productKey, productVersion, isExactVersion);
                }

                // Installed, OlderVersionInstalled and NewerVersionInstalled carry on to the
                // key-file check; any other status is final. Example: MSI finds 1.2 and 1.3 is
                // expected non-exactly, giving OlderVersionInstalled; if key files are configured,
                // their result replaces it.
                if (installStatus != ComponentInstalledStatus.Installed && installStatus != ComponentInstalledStatus.OlderVersionInstalled &&
                    installStatus != ComponentInstalledStatus.NewerVersionInstalled)
                {
                    return installStatus;
                }
            }
            else if(bSetupProductKeyError  && string.IsNullOrEmpty(productKey))
            {
                installStatus = ComponentInstalledStatus.NotInstalled;
                return installStatus;
            }
            
            // The key-file result replaces any earlier status, including Older or Newer from the
            // product check.
            if (keyFileIdPathColl != null && keyFileIdPathColl.Count > 0)
            {
                installStatus = CheckIfFilesAreInstalled();
                return installStatus;
            }

            return installStatus;
        }

        //specific to panel builder 2.5 [this code needs to be refactored when another generic solution for panel building is developed]
        private string GetProductKeyValueOfPBFromRegistry(string productKey)
        {
            // this.productVersion must parse as a System.Version here; a range pattern or empty
            // string gives no product key.
            if (!Version.TryParse(this.productVersion, out Version productVersion))
            {
                return string.Empty;
            }
            // Stays empty when no listed product code has a matching DisplayVersion; the caller
            // then reports Unknown.
            string panelBuilderProductKey = string.Empty;

            // productKey is treated as a registry subpath below SOFTWARE.
            string pBshortVerRegPath = System.IO.Path.Combine(panelCommonRegPath, productKey);
            string pBshortVerRegPath32Bit = System.IO.Path.Combine(panel32BitOn64BitCommonRegPath, productKey);

            // The 64-bit view is opened on a 64-bit OS, and the path itself names Wow6432Node.
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            string panelBuilderRegPath = string.Empty;
            string unInstallRegPath = string.Empty;

            if (Environment.Is64BitOperatingSystem)
            {
                panelBuilderRegPath = pBshortVerRegPath32Bit;
                unInstallRegPath = UnInstallation64BitPath;
            }
            else
            {
                panelBuilderRegPath = pBshortVerRegPath;
                unInstallRegPath = Uninstallation32BitPath;
            }

            panelBuilderRegPath = System.IO.Path.Combine(panelBuilderRegPath, productVersion.Major + "." + productVersion.Minor);
            // OpenSubKey gives null for a missing key, which leads to the string.Empty at the end.
            using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(panelBuilderRegPath))
            {
                if (registryKey != null)
                {
                    // fetch all the panel builder versions that are installed
                    string[] panelBuilderVersions = (string[])registryKey.GetValue("Versions");
                    // "Versions" is read as a multi-string value whose entries are product codes;
                    // the loop stops at the first one whose Uninstall entry has the expected
                    // version.
                    foreach (string panelBuilderVersion in panelBuilderVersions)
                    {
                        // Adds only the opening brace: "ABC}" becomes "{ABC}", while an entry
                        // containing "{" anywhere is used as is.
                        string currentKey = panelBuilderVersion.Contains("{") ? panelBuilderVersion : panelBuilderVersion.Insert(0, "{");
                        // The Uninstall lookup goes through Registry.LocalMachine with the
                        // bitness-specific Uninstall path chosen above.
                        using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(System.IO.Path.Combine(unInstallRegPath, currentKey)))
                        {
                            if (uninstallKey != null)
                            {
                                if (productVersion.ToString().Equals(uninstallKey.GetValue(DisplayVersion) as string))
                                {
                                    panelBuilderProductKey = currentKey;
                                    break;
                                }
                            }
                        }
                    }

                    return panelBuilderProductKey;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks whether the registry entry exists 
        /// </summary>
        /// <returns>true if registry entry exists</returns>
        private bool CheckRegistryEntryExists(Dictionary<string, Tuple<string, string>> keyAndValueType)
        {
            // Any exception, such as a malformed path or an unparsable "int" or "version" value,
            // is logged and treated as a missing entry.
            try
            {
                object regValue = null;

                // Every entry must match; the first missing or differing value returns false.
                foreach (string regKey in keyAndValueType.Keys)
                {
                    string regKeyTemp = regKey;
                    // Example on a 64-bit OS: "#LOCAL_MACHINE_SOFTWARE\Vendor\Key" becomes
                    // "HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Vendor\Key". A "#" key without any
                    // backslash makes Substring throw, and the catch turns that into false.
                    if (!string.IsNullOrEmpty(regKeyTemp) && regKeyTemp.StartsWith(RESOLVE_WITH_CONSTANT_IDENTIFIER))
                    {
                        if (regKeyTemp.Substring(1, regKeyTemp.IndexOf(@"\") - 1) == LOCAL_MACHINE_SOFTWARE)
                        {
                            regKeyTemp = regKeyTemp.Replace(("#" + LOCAL_MACHINE_SOFTWARE), LOCAL_MACHINE_SOFTWARE_REGPATH);
                        }
                    }

                    if (!string.IsNullOrEmpty(regKeyTemp))
                    {
                        if (regKeyTemp.Contains(@"\"))
                        {
                            // Both branches drop the text before the first backslash and read the
                            // rest from the local machine hive. For example,
                            // "HKEY_LOCAL_MACHINE\SOFTWARE\A\B" passes "SOFTWARE\A\B".
                            if (regKeyTemp.Substring(0, regKeyTemp.IndexOf('\\')).Trim().Contains(HKEY_LOCAL_MACHINE))
                            {
                                regValue = RegistryUtility.GetRegistrykeyValueLocalMachineByPath(regKeyTemp.Substring((regKeyTemp.IndexOf('\\') + 1), (regKeyTemp.Length - (regKeyTemp.IndexOf('\\') + 1))));
                            }
                            else
                            {
                                regValue = RegistryUtility.GetRegistrykeyValueLocalMachineByPath(regKeyTemp.Substring((regKeyTemp.IndexOf('\\') + 1), (regKeyTemp.Length - (regKeyTemp.IndexOf('\\') + 1))));
                            }
                        }
                    }
                    // A value that cannot be read means the component is treated as not present.
                    if (regValue == null)
                    {
                        return false;
                    }
                    switch (keyAndValueType[regKey].Item2)
                    {
                        case "int":
                            // Both sides are converted to int, so "7" matches a DWORD 7; a
                            // non-numeric string throws and the result is false.
                            if (Convert.ToInt32(keyAndValueType[regKey].Item1) != Convert.ToInt32(regValue))
                            {
                                return false;
                            }
                            break;
                        case "version":
                            // System.Version treats unset components as -1, so "1.2" does not
                            // equal "1.2.0".
                            if (Version.Parse(keyAndValueType[regKey].Item1) != Version.Parse(regValue.ToString()))
                            {
                                return false;
                            }
                            break;
                        default:
                            // Ordinal, case-sensitive comparison of the string forms.
                            if (Convert.ToString(keyAndValueType[regKey].Item1) != Convert.ToString(regValue))
                            {
                                return false;
                            }
                            break;
                    }
                }
                 
                // Reached only after every entry matched; the configured XML version stands in as
                // the installed version.
                compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("An error occurred while checking key value pair :" + ex.Message);
                return false;
            }
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks whether the input component that is checked from the MSI based products from registry
        /// </summary>
        /// <param name="productCodeToFind">Code of the component that needs to be checked.</param>
        /// <param name="version">Version of the component that needs to be checked.</param>
        /// <param name="exact">The exact version OR > some version mentioned in the input param - version</param>
        /// <returns>Enum result of the component installed.</returns>
        private ComponentInstalledStatus CheckIfMSIProductInstalled(string productCodeToFind, string version, bool exact)
        {
            try
            {
                // A range pattern is not a plain Version, so validation is skipped and
                // CompareVersionRangeResult is used below.
                bool isRangeProvided = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                if (!isRangeProvided)
                {
                    // Needs a version that System.Version can parse and a non-blank product code.
                    if (!ValidateInstallVersionCheckInfoProvided(productCodeToFind, version))
                    {
                        return ComponentInstalledStatus.InvalidVersionCheckInfo;
                    }
                }

                // This product key is read from a fixed setup info registry key instead of the MSI
                // database.
                if (string.Equals(productCodeToFind, InstallerUtilities.StrCodesysV23ProductKey))
                {
                    return CheckIfCodeSysV2_3Installed(version, exact);
                }
                
                // Only DEFAULT and ABSENT go on to read product info; any other state falls
                // through to Unknown, which makes the caller try the Uninstall key.
                INSTALLSTATE installState  = (INSTALLSTATE)NativeMethods.MsiQueryProductState(productCodeToFind);

                if (installState == INSTALLSTATE.INSTALLSTATE_DEFAULT
                    || installState == INSTALLSTATE.INSTALLSTATE_ABSENT)
                {
                    // size is passed by reference and holds the buffer capacity. The return code
                    // is not inspected, so an empty or truncated version string shows up as a
                    // parse failure below, giving SystemError.
                    const int bufferStringSize = 32;
                    int size = bufferStringSize;
                    StringBuilder bufferVersion = new StringBuilder(bufferStringSize);
                    
                    try
                    {
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "VersionString", bufferVersion, ref size);

                        const int installDateBufferSize = 512;
                        int installDateSize = installDateBufferSize;

                        StringBuilder installDate = new StringBuilder(installDateBufferSize);
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "InstallDate", installDate, ref installDateSize);
                        // InstallDate must be exactly in yyyyMMdd form; anything else throws and
                        // gives SystemError.
                        _date = DateTime.ParseExact(installDate.ToString(), "yyyyMMdd", null);
                    }
                    catch (Exception ex)
                    {
                        ErrorBase.WriteToLog(ex.Message);
                        return ComponentInstalledStatus.SystemError;
                    }

                    try
                    {
                        // System.Version needs two to four numeric parts.
                        compInstalledVersion = new Version(bufferVersion.ToString());
                    }
                    catch (Exception ex)
                    {
                        ErrorBase.WriteToLog(ex.Message);
                        return ComponentInstalledStatus.SystemError;
                    }


                    int result = isRangeProvided ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(bufferVersion.ToString(), version);

                    // get the comparison result and set the right component installed code
                    if (exact)
                    {
                        // With exact matching, -2, older and newer all become NotInstalled.
                        return result == 0 ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
                    }
                    else
                    {
                        // -2 is tested before "< 0", so a failed comparison gives NotInstalled
                        // rather than OlderVersionInstalled. Example: found 3.1 and expected 3.0
                        // give 1, so NewerVersionInstalled.
                        if (result == 0)
                        {
                            return ComponentInstalledStatus.Installed;
                        }
                        else if (result == -2)
                        {
                            return ComponentInstalledStatus.NotInstalled;
                        }
                        else if (result > 0)
                        {
                            return ComponentInstalledStatus.NewerVersionInstalled;
                        }
                        else if (result < 0)
                        {
                            return ComponentInstalledStatus.OlderVersionInstalled;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any unexpected failure, including from the validation or range checks, becomes
                // SystemError.
                ErrorBase.HandleException(ex, true);
                return ComponentInstalledStatus.SystemError;
            }
            // Reached when the MSI state is neither DEFAULT nor ABSENT.
            return ComponentInstalledStatus.Unknown;
        }

        /// <summary>
        /// Checks whether the input component that is checked from the non-MSI based products from registry
        /// </summary>
        /// <param name="id">Code of the component that needs to be checked.</param>
        /// <param name="version">Version of the component that needs to be checked.</param>
        /// <param name="bExact">The exact version OR > some version mentioned in the input param - version</param>
        /// <returns>Enum result of the component installed.</returns>
        private ComponentInstalledStatus CheckNonMSIProductInstalled(string id, string version, bool bExact)
        {
            // id is appended directly to the Uninstall path, so it must be the exact subkey name,
            // e.g. a braced product code.
            RegistryKey keyToFind = Registry.LocalMachine;
            string regVer = null;

            try
            {
                // Same validation rule as in CheckIfMSIProductInstalled.
                bool isRangePresent = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                if (!isRangePresent)
                {
                    if (!ValidateInstallVersionCheckInfoProvided(id, version))
                    {
                        return ComponentInstalledStatus.InvalidVersionCheckInfo;
                    }
                }

                try
                {
                    string keyPath = Environment.Is64BitOperatingSystem ? UnInstallation64BitPath : Uninstallation32BitPath;
                    RegistryKey packageRegistryKey = keyToFind.OpenSubKey(keyPath + id);

                    // A missing Uninstall subkey is final for the caller: NotInstalled is returned
                    // as is.
                    if (packageRegistryKey == null)
                    {
                        keyToFind.Close();
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // Cast to string: a DisplayVersion stored as a non-string type throws and
                    // gives SystemError.
                    regVer = (string)packageRegistryKey.GetValue(DisplayVersion);

                    // InstallDate is optional here; when it is missing, the event is only logged
                    // and _date keeps its earlier value.
                    string installDate = (string)packageRegistryKey.GetValue("InstallDate");

                    if (installDate == null)
                    {
                        ErrorBase.WriteToLog(string.Format("InstallDate key in registry null for the component ID {0}.", id));
                    }
                    else
                    {
                        _date = DateTime.ParseExact(installDate, "yyyyMMdd", null);
                    }

                    packageRegistryKey.Close();
                    keyToFind.Close();
                }
                catch
                {
                    // Registry failures and an InstallDate not in yyyyMMdd form both end here.
                    return ComponentInstalledStatus.SystemError;
                }

                try
                {
                    // A missing DisplayVersion leaves regVer null, so the constructor throws and
                    // SystemError is returned.
                    compInstalledVersion = new Version(regVer);
                }
                catch
                {
                    return ComponentInstalledStatus.SystemError;
                }

                // Same -2/-1/0/1 convention and mapping as in CheckIfMSIProductInstalled.
                int result = isRangePresent ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(regVer, version);

                // get the comparison result and set the right component installed code
                if (bExact)
                {
                    return result == 0 ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
                }
                else
                {
                    if (result == 0)
                    {
                        return ComponentInstalledStatus.Installed;
                    }
                    else if (result == -2)
                    {
                        return ComponentInstalledStatus.NotInstalled;
                    }
                    else if (result > 0)
                    {
                        return ComponentInstalledStatus.NewerVersionInstalled;
                    }
                    else if (result < 0)
                    {
                        return ComponentInstalledStatus.OlderVersionInstalled;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorBase.HandleException(ex, true);
                return ComponentInstalledStatus.SystemError;
            }
            return ComponentInstalledStatus.Unknown;
        }

        /// <summary>
        /// Reads a fixed setup info key instead of the MSI state. The installed version is built as
        /// "2.3." plus ServicePackNumber, so "5" gives 2.3.5. A missing key returns Unknown, so the
        /// caller then tries the Uninstall key.
        /// </summary>
        private ComponentInstalledStatus CheckIfCodeSysV2_3Installed(string version, bool bExact)
        {
            // code sys v2.3 guid : 07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173
            const string CodeSysV23PathExact64 = @"SOFTWARE\Wow6432Node\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0";
            const string CodeSysV23PathExact = @"SOFTWARE\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0";

            // The 64-bit path names Wow6432Node and is opened through Registry.LocalMachine.
            string setupInfoKeyPath = Environment.Is64BitOperatingSystem ? CodeSysV23PathExact64 : CodeSysV23PathExact;

            try
            {
                using (RegistryKey setUpRegkey = Registry.LocalMachine.OpenSubKey(setupInfoKeyPath))
                {
                    if (setUpRegkey != null)
                    {
                        // A missing ServicePackNumber gives "2.3.", which fails to parse and gives
                        // SystemError.
                        string servicePackVersion = (string)setUpRegkey.GetValue("ServicePackNumber");

                        string installDate = (string)setUpRegkey.GetValue("InstallDate");
                        // When InstallDate is absent, _date keeps its earlier value; a badly
                        // formed one throws and reaches the outer catch.
                        if (installDate != null)
                        {
                            _date = DateTime.ParseExact(installDate, "yyyyMMdd", null);
                        }

                        Version compVersion = null;
                        // Here the expected version is validated with the Version constructor
                        // itself; a non-range string that does not parse gives
                        // InvalidVersionCheckInfo.
                        bool isRangeProvided = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                        if (!isRangeProvided)
                        {
                            try
                            {
                                compVersion = new Version(version.Trim());
                            }
                            catch (Exception)
                            {
                                return ComponentInstalledStatus.InvalidVersionCheckInfo;
                            }
                        }

                        try
                        {
                            compInstalledVersion = new Version("2.3." + servicePackVersion);
                        }
                        catch (Exception)
                        {
                            return ComponentInstalledStatus.SystemError;
                        }

                        int result = isRangeProvided ? CompareVersionRangeResult(version, compInstalledVersion) : compInstalledVersion.CompareTo(compVersion);

                        if (bExact)
                        {
                            return result == 0 ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
                        }
                        else
                        {
                            if (result == 0)
                            {
                                return ComponentInstalledStatus.Installed;
                            }
                            else if (result == -2)
                            {
                                return ComponentInstalledStatus.NotInstalled;
                            }
                            else if (result > 0)
                            {
                                return ComponentInstalledStatus.NewerVersionInstalled;
                            }
                            else if (result < 0)
                            {
                                return ComponentInstalledStatus.OlderVersionInstalled;
                            }
                        }
                            
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorBase.HandleException(ex, true);
                return ComponentInstalledStatus.SystemError;
            }
            // Reached only when the setup info key does not exist.
            return ComponentInstalledStatus.Unknown;

        }

        /// <summary>
        /// Every key file must exist and match its hash. For a file whose hash differs,
        /// NewerVersionInstalled is returned when the file's FileVersion is higher than a version
        /// of the form major.minor[.build[.revision]] in Item2, and NotInstalled otherwise.
        /// </summary>
        private ComponentInstalledStatus CheckIfFilesAreInstalled()
        {
            string filePathToFind = null;

            // keyFileIdPathColl must be non-null; the caller guarantees this by checking it before
            // calling.
            ErrorBase.Require(this.keyFileIdPathColl != null);

            try
            {
                // Files are checked in dictionary order; the first missing file or hash mismatch
                // decides the result, and the remaining files are not checked.
                foreach (string keyFileId in keyFileIdPathColl.Keys)
                {
                    // RebuildPathForKeyFiles returns null on failure, and File.Exists(null) is
                    // false, so such a file counts as missing.
                    filePathToFind = RebuildPathForKeyFiles(keyFileIdPathColl[keyFileId].Item1);
                    
                    // do a simple File.Exists with the path to identify whether its present
                    if (!File.Exists(filePathToFind))
                    {
                        ErrorBase.WriteToLog(string.Format("File {0} doesnot exist.", Path.GetFileNameWithoutExtension(filePathToFind)));
                        return ComponentInstalledStatus.NotInstalled;
                    }
                    
                    // File does exist so compare the hash value
                    if (!HashCheckUtility.CheckIfHashedFilesEqual(filePathToFind, HashAlgorithmType.MD5, keyFileId))
                    {
                        ErrorBase.WriteToLog(string.Format("File hash of {0} does not matches.", Path.GetFileNameWithoutExtension(filePathToFind)));
                        // With no version in Item2, any hash mismatch means NotInstalled.
                        if (!string.IsNullOrEmpty(keyFileIdPathColl[keyFileId].Item2))
                        {
                            // this indicates that we need to consider version of the component also
                            FileVersionInfo fileVers = FileVersionInfo.GetVersionInfo(filePathToFind);
                            Version compVers;
                            Version fileDetectionVers;
                            // Both the configured version and the file's FileVersion resource must
                            // parse, otherwise the result is NotInstalled.
                            if (Version.TryParse(keyFileIdPathColl[keyFileId].Item2, out compVers) 
                                && !string.IsNullOrEmpty(fileVers.FileVersion) && Version.TryParse(fileVers.FileVersion,out fileDetectionVers))
                            {
                                // A file version higher than the stated one returns
                                // NewerVersionInstalled; an equal or lower version, or one that
                                // cannot be parsed, reports NotInstalled.
                                if (compVers < fileDetectionVers)
                                {
                                    return ComponentInstalledStatus.NewerVersionInstalled;
                                }
                            }
                            return ComponentInstalledStatus.NotInstalled;
                        }
                        else
                        {
                            return ComponentInstalledStatus.NotInstalled;
                        }
                    }
                    // Overwritten on each pass, so the final date is the creation time of the last
                    // file checked.
                    _date = File.GetCreationTime(filePathToFind);                    
                }

                // Every file exists and matches its hash, so the configured XML version is
                // reported.
                compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
                return ComponentInstalledStatus.Installed;
            }
            catch
            {
                // Exceptions from hashing or from reading version info give SystemError.
                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// A path starting with "." is rebuilt as the installation folder of
        /// destinationProductKeyForKeyFiles plus everything from the first backslash, e.g.
        /// ".\bin\a.dll" becomes folder + "\bin\a.dll". Without a destination key the path is
        /// returned unchanged. A null path or a relative path without a backslash throws inside the
        /// try, so null is returned.
        /// </summary>
        private string RebuildPathForKeyFiles(string filePath)
        {
            string pathToBeRebuilt = filePath;
            try
            {
                // rebuild the path and make it generic
                if (filePath.StartsWith(".") && !string.IsNullOrEmpty(destinationProductKeyForKeyFiles))
                {
                    pathToBeRebuilt = InstallerUtilities.GetInstallationFolderPath(destinationProductKeyForKeyFiles);
                    pathToBeRebuilt += filePath.Substring(filePath.IndexOf(@"\"));
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("An error occurred while rebuilding path for the key:" + ex.Message);
                return null;
            }
            return pathToBeRebuilt;
        }

        /// <summary>
        /// Both checks always run, and either can make the result false. A null version throws
        /// inside the try and counts as invalid. id must be non-null, because its Trim call is
        /// outside the try.
        /// </summary>
        private bool ValidateInstallVersionCheckInfoProvided(string id, string version)
        {
            bool isValidInstallInfoProvided = true;

            try
            {
                new Version(version);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("\t " + ex.Message, TraceEventType.Error);
                isValidInstallInfoProvided = false;
            }

            // check the product ID provided
            if (string.IsNullOrEmpty(id.Trim()))
            {
                isValidInstallInfoProvided = false;
            }

            return isValidInstallInfoProvided;
        }

        private bool IsProductKeyRegistryPathProvided(string setUpProductKey)
        {
            // True only for a non-empty key that starts with "#".
            return (!string.IsNullOrEmpty(setUpProductKey) && setUpProductKey.StartsWith(RESOLVE_WITH_CONSTANT_IDENTIFIER)) ? true : false;
        }

        /// <summary>
        /// Resolves "#&lt;subpath&gt;;#&lt;valueName&gt;" to the string in that value. Example on a
        /// 64-bit OS: "#Vendor\App;#Code" reads "Code" under SOFTWARE\Wow6432Node\Vendor\App. It
        /// returns empty when the key or value is missing.
        /// </summary>
        private string GetProductKeyValueFromRegistry(string setUpProductKey)
        {
            if (IsProductKeyRegistryPathProvided(setUpProductKey))
            {
                string[] registrykeyandValueNames = setUpProductKey.Split(panelBuilderRegPathDelimiter);
                // Split never returns null, so element 0 always exists, even when there is no ';'.
                string shortVersionRegPath = registrykeyandValueNames != null ? registrykeyandValueNames[0] : string.Empty;
                shortVersionRegPath = !string.IsNullOrEmpty(shortVersionRegPath) ? shortVersionRegPath.Substring(shortVersionRegPath.LastIndexOf(panelBuilderRegPathParser) + 1) : string.Empty;

                string regValName = registrykeyandValueNames != null && registrykeyandValueNames.Count() > 1 ? registrykeyandValueNames[1] : string.Empty;
                // With no ';' part the name stays empty, and GetValue("") reads the key's default
                // value.
                regValName = regValName.Substring(regValName.LastIndexOf(panelBuilderRegPathParser) + 1);
                string pBshortVerRegPath = System.IO.Path.Combine(panelCommonRegPath, shortVersionRegPath);
                string pBshortVerRegPath32Bit = System.IO.Path.Combine(panel32BitOn64BitCommonRegPath, shortVersionRegPath);
                RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
                // Same view and path pairing as in GetProductKeyValueOfPBFromRegistry.
                string regPathVal = Environment.Is64BitOperatingSystem ? pBshortVerRegPath32Bit : pBshortVerRegPath;

                using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(regPathVal))
                {
                    if (registryKey != null)
                    {
                        object regValue = registryKey.GetValue(regValName);
                        return (regValue == null) ? string.Empty : regValue.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the match component result based on the range of the version
        /// </summary>
        /// <param name="inputVersionRange"></param>
        /// <param name="productFoundVersion"></param>
        /// <returns></returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // Translates VersionMatchedResult into the -2/-1/0/1 convention the callers map to
            // statuses: MatchedRange gives 0, LessThanRange -1 and GreaterThanRange 1. Any other
            // result, or input that is not a recognized pattern, gives -2, which becomes
            // NotInstalled.
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                VersionMatchedResult verMatchResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);

                if (!verMatchResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    if (verMatchResult.Equals(VersionMatchedResult.LessThanRange))
                    {
                        return -1;
                    }
                    else if (verMatchResult.Equals(VersionMatchedResult.GreaterThanRange))
                    {
                        return 1;
                    }
                    return -2;
                }
                return 0;
            }
            return -2;
        }

        #endregion
    }
}
