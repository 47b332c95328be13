/*
 * Decides whether a setup prerequisite is present and at what version, drawing mainly on registry
 * key/value pairs, a Windows Installer product query, the uninstall registry entries and MD5
 * hashes of key files. CheckIfComponentInstalled is the main entry point. It first resolves the
 * product code in one of three ways: used directly, read from a '#'-prefixed registry reference,
 * or picked from a per-version list for one fixed component id. It then runs the registry, product
 * and file checks in that order, and later checks overwrite the status set by earlier ones. The
 * checks share compInstalledVersion and _date, which the two overridden properties expose, so read
 * those only after CheckIfComponentInstalled has run. Version comparisons yield 0, positive,
 * negative or -2, and each check maps these to Installed, NewerVersionInstalled,
 * OlderVersionInstalled or NotInstalled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
 using Microsoft.Win32;


namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    //Non MSI for checking Non MSI components and MSI for checking MSI componets
    internal class SetupComponentVersionChecker : ComponentVersionChecker
    {
        #region Private members

        /// <summary>
        /// KeyValueCollection
        /// The key stores the id(wxs:Id) of the filecomponent of the product.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, string>> keyFileIdPathColl;
        /// <summary>
        /// KeyValueCollection
        /// The key stores the registry path.
        /// The value stores the value present in the key.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, string>> keyAndValueType;
        /// <summary>
        /// Either a product code used as is, or, when it starts with '#', a registry reference that
        /// GetProductKeyValueFromRegistry resolves to the code; GetProductKeyValueOfPBFromRegistry
        /// uses it as a subkey name instead.
        /// </summary>
        private readonly String productId;

        /// <summary>
        /// Compared with the upper-cased PBProductID to choose the version-list lookup; the
        /// comparison is case-sensitive, so only an upper-case id takes that path.
        /// </summary>
        private readonly String compDescId;

        /// <summary>
        /// Required version or version range; the product and uninstall checks compare against it,
        /// and the PBProductID lookup needs it to parse as a plain Version.
        /// </summary>
        private readonly String productVersion;

        /// <summary>
        /// When true, every comparison result other than 0 is reported as NotInstalled rather than
        /// as an older or newer version.
        /// </summary>
        private readonly bool isExactVersion;

        /// <summary>
        /// Null until a check succeeds; set from the installed version by the product and uninstall
        /// checks, or from compXmlVersion by the registry-value and key-file checks.
        /// </summary>
        private System.Version compInstalledVersion;

        /// <summary>
        /// Out target of Version.TryParse on compXmlVersion; its value is meaningless after a
        /// failed parse.
        /// </summary>
        private Version parsedVersion;

        /// <summary>
        /// Version text copied into compInstalledVersion when registry values or key files alone
        /// prove presence; unparsable text leaves compInstalledVersion null.
        /// </summary>
        private readonly String compXmlVersion;

        private readonly String compName;

        /// <summary>
        /// Install date from the last check that found one: a yyyyMMdd InstallDate from Windows
        /// Installer or the registry, or a key file's creation time; otherwise it stays
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _date;
        //32 bit OS path ="HKEY_LOCAL_MACHINE\\SOFTWARE"
        //64 bit OS path = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node"
        private readonly string LOCAL_MACHINE_SOFTWARE_REGPATH;
        /// <summary>
        /// Prefix that marks productId as a registry reference; GetProductKeyValueFromRegistry also
        /// strips everything up to its last occurrence from both parts of the reference.
        /// </summary>
        private const string panelBuilderRegPathParser = "#";
        
        /// <summary>
        /// Marks a key in keyAndValueType whose first segment is a named constant;
        /// LOCAL_MACHINE_SOFTWARE is the only one that gets replaced.
        /// </summary>
        private const string RESOLVE_WITH_CONSTANT_IDENTIFIER = "#";
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        private const string LOCAL_MACHINE_SOFTWARE = "LOCAL_MACHINE_SOFTWARE";
        /// <summary>
        /// Replacement texts for #LOCAL_MACHINE_SOFTWARE; the constructor picks the Wow6432Node
        /// form on 64-bit Windows, which is the 32-bit registry view there.
        /// </summary>
        private const string LocalMachineSWRegPath64Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node";
        private const string LocalMachineSWRegPath32Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE";
        /// <summary>
        /// Component description id that switches CheckIfComponentInstalled to the Versions-list
        /// lookup.
        /// </summary>
        private const string PBProductID = "{08f7349a-165b-4e31-a535-378a1ee2df89}";
        /// <summary>
        /// Separates the subkey part from the value-name part of a '#' registry reference.
        /// </summary>
        private const Char panelBuilderRegPathDelimiter = ';';
        /// <summary>
        /// Subkey roots for '#' references and the version-list lookup; on 64-bit Windows the
        /// Wow6432Node form is opened in the 64-bit view.
        /// </summary>
        private const string panelCommonRegPath = @"SOFTWARE\";
        private const string panel32BitOn64BitCommonRegPath = @"SOFTWARE\Wow6432Node\";
        /// <summary>
        /// Uninstall roots; a product code is appended as a subkey name so that DisplayVersion and
        /// InstallDate can be read.
        /// </summary>
        private const string UnInstallation64BitPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string Uninstallation32BitPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string DisplayVersion = "DisplayVersion";
        /// <summary>
        /// Product key whose installation folder replaces the leading '.' segment of relative
        /// key-file paths; when null or empty, paths are used unchanged.
        /// </summary>
        private readonly string destinationProductKeyForKeyFiles;
        #endregion

        #region Constructor
        //Constructor Used for
        //1. MSI Installed
        //2. Non MSI Installed(In Installed products)


        public SetupComponentVersionChecker(String CompDescId, string installCheckId, string installCheckVersion, bool exact, Dictionary<string, Tuple<string, string>> keyFileCollection, String compVersion, String name, Dictionary<string, Tuple<string, string>> keyAndValueType, string destinationProductKeyForKeyFiles)
        {
            compDescId = CompDescId;
            productId = installCheckId;
            productVersion = installCheckVersion;
            keyFileIdPathColl = keyFileCollection;
            compXmlVersion = compVersion;
            isExactVersion = exact;
            this.keyAndValueType = keyAndValueType;
            compName = name;
            this.destinationProductKeyForKeyFiles = destinationProductKeyForKeyFiles;
            // The registry root is chosen once, from the bitness of the operating system rather
            // than of the process.
            if (Environment.Is64BitOperatingSystem)
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath64Bit;
            else
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath32Bit;


        }

        #endregion

        #region Implementation of ComponentVersionChecker
        /// <summary>
        /// Returns null until a check has set the version, so query it after
        /// CheckIfComponentInstalled.
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get
            {
                return compInstalledVersion;
            }
        }

        public override DateTime ComponentInstalledDate
        {
            get { return _date; }
        }

        //Accepts no parameter and Checks the status of the componenta
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            // Set when a '#' reference resolves to nothing, so that the component is reported
            // NotInstalled before any file check runs.
            bool prodKeyPathFlag = false;
            var installStatus = ComponentInstalledStatus.Unknown;
            var setupProductKey = productId;
            // For this fixed component, productId names a subkey that lists product codes per
            // major.minor version, and the preliminary status only records whether one matched;
            // the steps below may overwrite it.
            if (compDescId.Equals(PBProductID.ToUpper()) && !String.IsNullOrEmpty(setupProductKey))
            {
                if (!String.IsNullOrEmpty(setupProductKey))
                {
                    // An unparsable productVersion also yields an empty key here, which is
                    // likewise read as NotInstalled.
                    setupProductKey = GetProductKeyValueOfPBFromRegistry(setupProductKey);
                    installStatus = String.IsNullOrEmpty(setupProductKey) ? ComponentInstalledStatus.NotInstalled : ComponentInstalledStatus.Installed;
                }
               
            }
            else if (IsProductKeyRegistryPathProvided(setupProductKey))
            {
                // Replaces the '#' reference with the stored product code; an empty result means
                // the key or the value is missing.
                setupProductKey = GetProductKeyValueFromRegistry(setupProductKey);
                if (string.IsNullOrEmpty(setupProductKey))
                {
                    prodKeyPathFlag = true;
                }
            }


            //case no product key present.
            if ((null != keyAndValueType && keyAndValueType.Count > 0))
            {
                //1  check registry values, it will return true only when all the key value pairs are matched
                if (!CheckRegistryEntryExists(keyAndValueType))
                {
                    // A single missing or differing registry value ends the whole check; the
                    // product and file checks are not run.
                    return ComponentInstalledStatus.NotInstalled;
                }
                
                //2 Check for other if product id is provided.
                 installStatus= ComponentInstalledStatus.Installed;
                
            }


            // Windows Installer is asked first; on Unknown, NotInstalled or SystemError the
            // uninstall registry entry is tried. Any found version (equal, older or newer) is
            // returned at once; any other status carries on to the file check.
            if (!string.IsNullOrEmpty(setupProductKey))
            {
                installStatus = CheckIfMSIProductInstalled(setupProductKey, productVersion, isExactVersion);

                if (installStatus == ComponentInstalledStatus.Unknown || installStatus == ComponentInstalledStatus.NotInstalled ||
                    installStatus == ComponentInstalledStatus.SystemError)
                    // if( MSI Status check failed
                    //   then   go for Non MSI check 
                    installStatus = CheckNonMSIProductInstalled(setupProductKey, productVersion, isExactVersion);
                //If  status is  Installed ||  status is OlderVersionInstalled
                // ||  status is  NewerVersionInstalled
                //            then  return  the  value
                if (installStatus == ComponentInstalledStatus.Installed || installStatus ==
                                                                              ComponentInstalledStatus.OlderVersionInstalled
                    || installStatus == ComponentInstalledStatus.NewerVersionInstalled)
                {
                    return installStatus;
                }
            }
            else if ((prodKeyPathFlag && string.IsNullOrEmpty(setupProductKey)))                 // When ProductId node is having value like #PREREQUISITE\PanelBuildPwCommonFilesID;ProductVersion
            {                                                                                    // and the query leaves setupProductKey empty, 
                installStatus = ComponentInstalledStatus.NotInstalled;                                 // the return status should be NotInstalled.
                return installStatus;
            }

            //Check the file installed only if there is no errors
            if (null != keyFileIdPathColl && keyFileIdPathColl.Count > 0)
            {
                // Whenever key files are listed, their check decides the final result and
                // overrides every earlier status that reached this point.
                installStatus = CheckIfFilesAreInstalled();
                return installStatus;
            }          
            // Without key files this is Unknown when nothing applied, Installed from registry
            // values alone, or the last status from the product checks.
            return installStatus;
        }
        #endregion

        private string GetProductKeyValueOfPBFromRegistry(string productKey)
        {          
            // productVersion must parse as a Version, or no product key is returned.
            if (!Version.TryParse(productVersion, out var localPBInstalledVersion))
            {
                return string.Empty;
            }
            var unInstallRegPath = string.Empty;
            var panelBuilderProductKey = string.Empty;
            var localCommon32BitRegPathStr = Path.Combine(panelCommonRegPath, productKey);
            var localCommon64BitRegPathStr = Path.Combine(panel32BitOn64BitCommonRegPath, productKey);
          
                //Check the Main Version First
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            var panelBuilderRegPath = string.Empty;
            if (Environment.Is64BitOperatingSystem)
            {
                panelBuilderRegPath = localCommon64BitRegPathStr;
                unInstallRegPath = UnInstallation64BitPath;
            }
            else
            {
                panelBuilderRegPath = localCommon32BitRegPathStr;
                unInstallRegPath = Uninstallation32BitPath;
            }
            panelBuilderRegPath = Path.Combine(panelBuilderRegPath, localPBInstalledVersion.Major + "." + localPBInstalledVersion.Minor);
            using (RegistryKey localProdVerRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(panelBuilderRegPath))
            {
                if (localProdVerRegKey != null)
                {
                    var localProdKeyArray = (string[])localProdVerRegKey.GetValue("Versions");
                    foreach (var localSoftwareCodeStr in localProdKeyArray)
                    {
                        var currentKey = localSoftwareCodeStr.Contains(@"{") ? localSoftwareCodeStr : localSoftwareCodeStr.Insert(0, @"{");
                        using (var localInstalledSoftwareRegKey = Registry.LocalMachine.OpenSubKey(Path.Combine(unInstallRegPath, currentKey)))
                        {
                            if (localInstalledSoftwareRegKey != null)
                            {
                                if (localPBInstalledVersion.ToString().Equals(localInstalledSoftwareRegKey.GetValue(DisplayVersion) as string))
                                {
                                    panelBuilderProductKey = currentKey;
                                    break;
                                }
                            }
                        }
                    }
                    // Returns the empty string when no listed code matches, and
                    // CheckIfComponentInstalled then reports NotInstalled.
                    return panelBuilderProductKey;
                }
            }
            return string.Empty;
        }



        #region Private methods
        /// <summary>
        /// Returns true only when every registry path in the dictionary exists and its value equals
        /// Item1 under the comparison named by Item2: 'int', 'version', or string for anything
        /// else. On success it also sets compInstalledVersion from compXmlVersion. Any exception,
        /// such as a failed conversion, is logged and counts as a mismatch.
        /// </summary>
        private bool CheckRegistryEntryExists(Dictionary<string, Tuple<string, string>> keyAndValueType)
        {
            try
            {
                object objRegValue=null;

                foreach (var keyOnly in keyAndValueType.Keys)
                {
                    var key = keyOnly;
                    if (!string.IsNullOrEmpty(key) && key.StartsWith(RESOLVE_WITH_CONSTANT_IDENTIFIER))
                    {
                        // Example: on 64-bit Windows '#LOCAL_MACHINE_SOFTWARE\Vendor\Key\Val'
                        // becomes 'HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Vendor\Key\Val'. A '#'
                        // key with no backslash makes Substring throw, so the method returns
                        // false.
                        var val = key.Substring(1, key.IndexOf("\\") - 1);
                        if (val.Equals(LOCAL_MACHINE_SOFTWARE))
                        {
                            key = key.Replace(RESOLVE_WITH_CONSTANT_IDENTIFIER + LOCAL_MACHINE_SOFTWARE, LOCAL_MACHINE_SOFTWARE_REGPATH);
                        }
                    }

                    if (!string.IsNullOrEmpty(key) && key.Contains(@"\"))
                    {
                        // Both branches drop whatever comes before the first backslash and read
                        // the rest through RegistryUtility as a path under the local machine hive.
                        objRegValue = key.Substring(0, key.IndexOf('\\')).Trim().Contains(HKEY_LOCAL_MACHINE) ? RegistryUtility.GetRegistrykeyValueLocalMachineByPath(key.Substring((key.IndexOf('\\') + 1), key.Length - (key.IndexOf('\\') + 1))) : RegistryUtility.GetRegistrykeyValueLocalMachineByPath(key.Substring((key.IndexOf('\\') + 1), key.Length - (key.IndexOf('\\') + 1)));
                    }
                    // A null value means the path or value is absent, which fails the whole check.
                    if (null == objRegValue)
                    {
                        return false;
                    }
                    switch (keyAndValueType[keyOnly].Item2)
                    {
                        case "int":
                        {
                            if (Convert.ToInt32(keyAndValueType[keyOnly].Item1) != Convert.ToInt32(objRegValue))
                            {
                                return false;
                            }
                            break;
                        }
                        case "version":
                        {
                            // Version equality counts missing parts: an expected 2.1 and a stored
                            // 2.1.0 are unequal, because Build is -1 on one side and 0 on the
                            // other.
                            if (Version.Parse(keyAndValueType[keyOnly].Item1) != Version.Parse(objRegValue.ToString()))
                            {
                                return false;
                            }
                            break;
                        }
                        default:
                        {
                            // Any other type name compares both values as strings, so case and
                            // spacing must match exactly.
                            if (Convert.ToString(keyAndValueType[keyOnly].Item1) != Convert.ToString(objRegValue))
                            {
                                return false;
                            }
                            break;
                        }
                    }
                }


                compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("An error occurred while checking key value pair :" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queries Windows Installer for productCodeToFind and maps the version comparison to a
        /// status. It returns SystemError on any failure, InvalidVersionCheckInfo when the version
        /// is neither a range pattern nor a plain version or the code is blank, and Unknown when
        /// the product state is not one of the two accepted states.
        /// </summary>
        private ComponentInstalledStatus CheckIfMSIProductInstalled(String productCodeToFind, String version, bool exact)
        {
            try
            {
                // Range patterns skip the plain-version validation and are compared through
                // CompareVersionRangeResult.
                bool isPredefinedPatternMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                if (!isPredefinedPatternMatched && !ValidateInstallVersionCheckInfoProvided(productCodeToFind, version))
                {
                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                // This one hard-coded product code is checked through its vendor's setup registry
                // key instead of through Windows Installer.
                if (String.Equals(productCodeToFind, "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}"))
                {
                    // make a check specificaly for CodeSys V2.3
                    return CheckIfCodeSysV2_3Installed(version, exact);
                }

                INSTALLSTATE installState = (INSTALLSTATE)NativeMethods.MsiQueryProductState(productCodeToFind);
                // Only the default and absent states go on to read product info; any other state
                // returns Unknown, which the caller answers with the uninstall-registry check.
                if (installState == INSTALLSTATE.INSTALLSTATE_DEFAULT
                    || installState == INSTALLSTATE.INSTALLSTATE_ABSENT)
                {
                    // If either value cannot be read or parsed, the method returns SystemError;
                    // the install date must be exactly yyyyMMdd.
                    int bufsize = 32;
                    StringBuilder strbufProductVersion = new StringBuilder(bufsize);
                    int result;
                    try
                    {
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "VersionString", strbufProductVersion, ref bufsize);

                        int installDateSize = 512;
                        StringBuilder installDate = new StringBuilder(installDateSize);
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "InstallDate", installDate, ref installDateSize);
                        _date = DateTime.ParseExact(installDate.ToString(),
                                                              "yyyyMMdd", null);
                    }
                    catch (Exception ex)
                    {
                        ErrorBase.WriteToLog(ex.Message);
                        return ComponentInstalledStatus.SystemError;
                    }

                    try
                    {
                        compInstalledVersion = new Version(strbufProductVersion.ToString());
                    }
                    catch (Exception ex)
                    {
                        ErrorBase.WriteToLog(ex.Message);
                        return ComponentInstalledStatus.SystemError;
                    }

                    result = isPredefinedPatternMatched
                                        ? CompareVersionRangeResult(version, compInstalledVersion)
                                        : VersionComparer.CompareVersionStrings(strbufProductVersion.ToString(), version);

                    // Exact mode accepts only 0. Otherwise -2 (unparsable input or an unrecognised
                    // range) is tested before the sign, because -2 would also read as older.
                    if (exact)
                    {
                        if (0 == result)
                            return ComponentInstalledStatus.Installed;
                        else
                            return ComponentInstalledStatus.NotInstalled;
                    }
                    else
                    {
                        if (0 == result)
                            return ComponentInstalledStatus.Installed;
                        else if (result == -2)
                            return ComponentInstalledStatus.NotInstalled;
                        else if (result > 0)
                            return ComponentInstalledStatus.NewerVersionInstalled;
                        else if (result < 0)
                            return ComponentInstalledStatus.OlderVersionInstalled;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors are passed to ErrorBase.HandleException and reported as
                // SystemError.
                ErrorBase.HandleException(ex, true);
                return ComponentInstalledStatus.SystemError;
            }

            return ComponentInstalledStatus.Unknown;
        }

        // check for non msi products
        private ComponentInstalledStatus CheckNonMSIProductInstalled(String id, String version, bool bExact)
        {
            // Fallback for when Windows Installer gives no usable result: reads DisplayVersion and
            // InstallDate from the uninstall entry named by id, under the Wow6432Node path on
            // 64-bit Windows, and compares versions the same way as the product check.
            RegistryKey keyToFind = Registry.LocalMachine; // HKLM_GetRegistryKey

            string installedVersion = null;
            try
            {
                bool isPredefinedPatternMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                if (!isPredefinedPatternMatched && !ValidateInstallVersionCheckInfoProvided(id, version))
                {
                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                try
                {
                    string keyPath = (Environment.Is64BitOperatingSystem) ? UnInstallation64BitPath : Uninstallation32BitPath;
                    string appPath = string.Concat(keyPath, id);
                    RegistryKey uninstallKey = keyToFind.OpenSubKey(appPath);
                    // A missing uninstall entry means NotInstalled, not an error.
                    if (uninstallKey == null)
                    {
                        keyToFind.Close();
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // A missing DisplayVersion leaves installedVersion null, so the Version
                    // constructor below throws and SystemError is returned.
                    installedVersion = (string)uninstallKey.GetValue(DisplayVersion);

                    var installDate = (string)uninstallKey.GetValue("InstallDate");
                    // A missing InstallDate is only logged and _date keeps its earlier value; a
                    // present but malformed one throws and gives SystemError.
                    if (installDate == null)
                    {
                        ErrorBase.WriteToLog(String.Format("InstallDate key in registry null for the component ID {0}.",
                            id));
                    }
                    else
                    {
                        _date = DateTime.ParseExact(installDate,
                                                              "yyyyMMdd", null);
                    }
                    uninstallKey.Close();
                    keyToFind.Close();
                }
                catch
                {
                    return ComponentInstalledStatus.SystemError;
                }

                try
                {
                    compInstalledVersion = new Version(installedVersion);
                }
                catch
                {
                    return ComponentInstalledStatus.SystemError;
                }

                var result = isPredefinedPatternMatched
                                    ? CompareVersionRangeResult(version, compInstalledVersion)
                                    : VersionComparer.CompareVersionStrings(installedVersion, version);



                // Same mapping as the product check: exact mode accepts only 0; otherwise -2 means
                // NotInstalled before the sign is read.
                if (bExact)
                {
                    if (0 == result)
                        return ComponentInstalledStatus.Installed;
                    else
                        return ComponentInstalledStatus.NotInstalled;
                }
                else
                {
                    if (0 == result)
                        return ComponentInstalledStatus.Installed;
                    else if (result == -2)
                        return ComponentInstalledStatus.NotInstalled;
                    else if (result > 0)
                        return ComponentInstalledStatus.NewerVersionInstalled;

                    else if (result < 0)
                        return ComponentInstalledStatus.OlderVersionInstalled;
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
        /// Reads the vendor's setup key (under Wow6432Node on 64-bit Windows) and builds the
        /// installed version as 2.3.&lt;ServicePackNumber&gt;; for example, ServicePackNumber 5
        /// gives 2.3.5. A missing key returns Unknown, so the caller falls back to the uninstall
        /// registry entry.
        /// </summary>
        private ComponentInstalledStatus CheckIfCodeSysV2_3Installed(String version, bool bExact)
        {
            String strReg = (Environment.Is64BitOperatingSystem)?
                @"SOFTWARE\Wow6432Node\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0"
                :
            @"SOFTWARE\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0";

            try
            {
                using (RegistryKey rkSoftware = Registry.LocalMachine.OpenSubKey(strReg))
                {
                    if (null != rkSoftware)
                    {
                        String strVersionCodesysV23 = (String)rkSoftware.GetValue("ServicePackNumber");
                        var installDate = (String)rkSoftware.GetValue("InstallDate");
                        if (installDate != null)
                        {
                            _date = DateTime.ParseExact(installDate,
                                                                  "yyyyMMdd", null);
                        }
                        Version verNeeded = null;

                        // A plain required version must parse after trimming, or
                        // InvalidVersionCheckInfo is returned; range patterns skip this step.
                        bool isPredefinedPatternMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                        if (!isPredefinedPatternMatched)
                        {
                            try
                            {
                                verNeeded = new Version(version.Trim());
                            }
                            catch (Exception)
                            {
                                return ComponentInstalledStatus.InvalidVersionCheckInfo;
                            }
                        }

                        try
                        {
                            compInstalledVersion = new Version("2.3." + strVersionCodesysV23);
                        }
                        catch (Exception)
                        {
                            return ComponentInstalledStatus.SystemError;
                        }

                        // Plain versions use Version.CompareTo without zero padding, so a required
                        // 2.3 against an installed 2.3.5 is positive and maps to newer.
                        var result = isPredefinedPatternMatched
                                            ? CompareVersionRangeResult(version, compInstalledVersion)
                                            : compInstalledVersion.CompareTo(verNeeded);

                        if (bExact)
                        {
                            if (0 == result)
                                return ComponentInstalledStatus.Installed;
                            else
                                return ComponentInstalledStatus.NotInstalled;
                        }
                        else
                        {
                            if (0 == result)
                                return ComponentInstalledStatus.Installed;
                            else if (result == -2)
                                return ComponentInstalledStatus.NotInstalled;
                            else if (result > 0)
                                return ComponentInstalledStatus.NewerVersionInstalled;
                            else if (result < 0)
                                return ComponentInstalledStatus.OlderVersionInstalled;

                        }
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
        /// Every listed file must exist at its rebuilt path and match its recorded MD5 hash, and
        /// the first failure decides the result. Each file that passes sets _date to its creation
        /// time, so after the loop _date belongs to the last file.
        /// </summary>
        private ComponentInstalledStatus CheckIfFilesAreInstalled()
        {
            String filePath = null;
            ErrorBase.Require(keyFileIdPathColl != null);
            try
            {
                // Check for File, its hash (and possibly version)
                foreach (var key in keyFileIdPathColl.Keys)
                {
                    // Item1 holds the stored path; a null from RebuildPathForKeyFiles makes
                    // File.Exists return false, so the file counts as missing.
                    filePath = RebuildPathForKeyFiles(keyFileIdPathColl[key].Item1);
                    if (!File.Exists(filePath))
                    {
                        ErrorBase.WriteToLog(String.Format("File {0} doesnot exist.",
                                                           Path.GetFileNameWithoutExtension(filePath)));
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // The dictionary key is passed as the third argument of the MD5 comparison.
                    if (
                        !HashCheckUtility.CheckIfHashedFilesEqual(filePath, HashAlgorithmType.MD5
                                                                    , key))
                    {
                        ErrorBase.WriteToLog(String.Format("File hash of {0} does not matches.",
                                                           Path.GetFileNameWithoutExtension(filePath)));
                        if (!string.IsNullOrEmpty(keyFileIdPathColl[key].Item2))
                        {
                            Version footprintVersion, installedVersion;
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(filePath);
                            // A hash mismatch is tolerated as NewerVersionInstalled only when the
                            // file's own version is above the recorded one; mismatches with a
                            // lower or equal file version report NotInstalled.
                            if ((Version.TryParse(keyFileIdPathColl[key].Item2, out footprintVersion))
                                && (!string.IsNullOrEmpty(versionInfo.FileVersion)) && (Version.TryParse(versionInfo.FileVersion, out installedVersion)) && (footprintVersion < installedVersion))
                            {
                                return ComponentInstalledStatus.NewerVersionInstalled;
                            }
                            return ComponentInstalledStatus.NotInstalled;
                        }
                        else
                            return ComponentInstalledStatus.NotInstalled;

                    }
                    _date = File.GetCreationTime(filePath);
                }

                // When all files pass, the installed version comes from compXmlVersion, not from
                // the files.
                compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
                return ComponentInstalledStatus.Installed;
            }
            catch
            {
                // Any exception while hashing or reading file data returns SystemError.
                return ComponentInstalledStatus.SystemError;
            }
        }
        /// <summary>
        /// Only paths that start with '.' are rebuilt, and only when
        /// destinationProductKeyForKeyFiles is set: everything before the first backslash is
        /// replaced by the installation folder. Example: '.\bin\a.dll' with folder F becomes F
        /// followed by '\bin\a.dll'. A failure is logged and returns null.
        /// </summary>
        private string RebuildPathForKeyFiles(string filePath)
        {
            string modifiedPath = filePath;
            try
            {
                if (filePath.StartsWith(@".") && !string.IsNullOrEmpty(destinationProductKeyForKeyFiles))
                {
                     var destinationProductFolderPath = InstallerUtilities.GetInstallationFolderPath(destinationProductKeyForKeyFiles);
                     modifiedPath = destinationProductFolderPath + filePath.Substring(filePath.IndexOf(@"\"));
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("An error occurred while rebuilding path for the key:" + ex.Message);
                return null;
            }
            return modifiedPath;
        }

        /// <summary>
        /// Returns true only when version parses with the Version constructor and id is not blank
        /// after trimming; a null id throws here instead of returning false.
        /// </summary>
        private bool ValidateInstallVersionCheckInfoProvided(string id, string version)
        {
            bool ret = true;

            try
            {
                new Version(version);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("\t " + ex.Message, TraceEventType.Error);
                ret = false;
            }

            if (string.IsNullOrEmpty(id.Trim()))
            {
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// To check if the definded variable which describes the registry key path is enabled.
        /// Usually will be used in sucenarios where the product keys or the setup file path will changes for each installation.
        /// ProductId and setupfile variable uses this variable if enabled based on which uses path or uses a direct value.
        /// </summary>
        /// <param name="setUpProductKey">Usually ProductId or SetupFile or NetFXSPInstallSpath variables</param>
        /// <returns>True if it has the registry path</returns>
        private bool IsProductKeyRegistryPathProvided(string setUpProductKey)
        {
            // Only the leading '#' decides; nothing else in the text is checked here.
            return !string.IsNullOrEmpty(setUpProductKey) && setUpProductKey.StartsWith(panelBuilderRegPathParser);
        }
       /// <summary>
        ///  To return the actual productkey value from registry based on the IsProductKeyRegistryPathProvided
        /// </summary>
        /// <param name="setUpProductKey">The actual registry path value which contains the productkey
        /// with a pathdelimiter and where the value to be read from</param>
        /// <returns>value found in the registry path(if success) or and empty string(If failed)</returns>
        //Format = "#PREREQUISITE"
        //         "\"
        //         "PanelBuildPwCommonFilesID"
        private string GetProductKeyValueFromRegistry(string setUpProductKey)
        {
            // Splits the reference at ';'. The part before is the subkey, taken after its last
            // '#', and the part after is the value name, also taken after its last '#'. Example:
            // '#Vendor\Setup;Code' reads the value Code from SOFTWARE\Wow6432Node\Vendor\Setup on
            // 64-bit Windows.
            if (IsProductKeyRegistryPathProvided(setUpProductKey))
            {
                var setupProductKeySubNode = setUpProductKey.Split(panelBuilderRegPathDelimiter);
                var regPathKey = setupProductKeySubNode != null ? setupProductKeySubNode[0] : string.Empty;
                regPathKey = !string.IsNullOrEmpty(regPathKey) ? regPathKey.Substring(regPathKey.LastIndexOf(panelBuilderRegPathParser) + 1) : string.Empty;
                // Without a ';' the value name is empty, and GetValue with an empty name reads the
                // key's default value.
                var regValName = setupProductKeySubNode != null && setupProductKeySubNode.Count() > 1 ? setupProductKeySubNode[1] : string.Empty;
                regValName = regValName.Substring(regValName.LastIndexOf(panelBuilderRegPathParser) + 1);
                var regPathLocal = Path.Combine(panelCommonRegPath, regPathKey);
                var regPathOn64BitLocal = Path.Combine(panel32BitOn64BitCommonRegPath, regPathKey);
                RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
                var regKeyComplete = Environment.Is64BitOperatingSystem ? regPathOn64BitLocal : regPathLocal;
                using (RegistryKey localRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(regKeyComplete))
                {
                    if (localRegKey != null)
                    {
                        var setupProductKey = localRegKey.GetValue(regValName);
                        // A missing key or value gives the empty string, never null.
                        return null == setupProductKey ? string.Empty : setupProductKey.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps the range result from VersionRangeChecker to the comparison codes used above:
        /// MatchedRange gives 0, LessThanRange -1, GreaterThanRange 1, and any other result -2.
        /// Text that is not a recognised pattern also gives -2, which callers read as NotInstalled
        /// in non-exact mode.
        /// </summary>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // verify the version format
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                var verMatchResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);
                if (!verMatchResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    if (!verMatchResult.Equals(VersionMatchedResult.LessThanRange))
                    {
                        return verMatchResult.Equals(VersionMatchedResult.GreaterThanRange) ? 1 : -2;
                    }
                    return -1;
                }
                return 0;
            }
            return -2;
        }
        #endregion
    }


}
