/*
 * Decides whether one setup component is present on the machine and records its installed version
 * and date. CheckIfComponentInstalled runs the checks in order. It resolves the product key (used
 * as given, read from a '#'-prefixed registry reference, or looked up under the base-path version
 * key), then verifies expected registry values, then queries Windows Installer with a fallback to
 * the Uninstall registry key, and last compares key-file hashes. The checks share
 * compInstalledVersion and _date, which the override properties expose. They also share one
 * StringBuilder log, which PrintLog writes in full only after an error set IsPrintFullLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// This class does the setup component check
    /// </summary>
    internal class SetupComponentVersionChecker : ComponentVersionChecker
    {
        #region member variable

        /// <summary>
        /// This dictionary object contains the key file id and the destination path of the key file.
        /// </summary>
        private readonly Dictionary<string, string> keyFileIdPathColl = null;

        /// <summary>
        /// This dictionary object contains the key of key and value type of Registry.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, string>> keyAndValueType = null;

        /// <summary>
        /// ProductCode GUID for ChkCodesys 2.3. Saved in the attribute installCheckId="{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}" in xml file.
        /// In SRC ComponentDefinition.xml file ProductCode = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}"
        /// </summary>
        private readonly string productId = null;

        /// <summary>
        /// Component description ID
        /// </summary>
        private readonly string compDescId = null;

        /// <summary>
        /// Product Version Saved in the attribute installCheckVersion in xml file.
        /// </summary>
        private readonly string productVersion = null;

        /// <summary>
        /// When true, only a compare result of exactly 0 counts as Installed, and any other result
        /// becomes NotInstalled. When false, older and newer versions are reported as
        /// OlderVersionInstalled or NewerVersionInstalled.
        /// </summary>
        private readonly bool isExactVersion;

        /// <summary>
        /// Installed Version
        /// </summary>
        private Version compInstalledVersion = default(Version);

        /// <summary>
        /// Parsed Version
        /// </summary>
        private Version parsedVersion = default(Version);

        /// <summary>
        /// The Version of this component. This is specified in the XML file of the component
        /// </summary>
        private readonly string compXmlVersion = string.Empty;

        /// <summary>
        /// This field will hold the name of the setup component
        /// </summary>
        private readonly string compName = null;


        /// <summary>
        /// Installation date
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// Prefix that marks productId as a registry reference rather than a product code.
        /// IsProductKeyRegistryPathProvided tests for it, and GetProductKeyValueFromRegistry keeps
        /// only the text after its last occurrence in each part.
        /// </summary>
        private readonly string panelBuilderRegPathParser = "#";

        /// <summary>
        /// Prefix on a registry-check key saying that its first path segment is a placeholder;
        /// CheckRegistryEntryExists resolves only the LOCAL_MACHINE_SOFTWARE placeholder and leaves
        /// other names as written.
        /// </summary>
        private readonly string RESOLVE_WITH_CONSTANT_IDENTIFIER = "#";
        private readonly string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        private readonly string LOCAL_MACHINE_SOFTWARE = "LOCAL_MACHINE_SOFTWARE";
        /// <summary>
        /// Assigned once in the constructor from the operating system's bitness, then substituted
        /// for '#LOCAL_MACHINE_SOFTWARE' in registry-check keys.
        /// </summary>
        readonly string LOCAL_MACHINE_SOFTWARE_REGPATH;
        readonly string LocalMachineSWRegPath64Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node";
        readonly string LocalMachineSWRegPath32Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE";

        /// <summary>
        /// Product key passed to InstallerUtilities.GetInstallationFolderPath when a key-file path
        /// starts with '.'; when empty, such paths are used unchanged.
        /// </summary>
        readonly string destinationProductKeyForKeyFiles = string.Empty;

        /// <summary>
        /// When productId contains this fragment, the product key is looked up through the version
        /// subkey beneath it instead of through the plain '#' reference.
        /// </summary>
        private readonly string PANELBUILDER_PRODUCTKEY_BASE_PATH = @"DRAVEVIO\HMIStudio\common";
        /// <summary>
        /// Compare result meaning that no comparison was made. The status mappings test for it
        /// before testing for a negative value, so -2 is never read as an older version.
        /// </summary>
        private const int NotInstalled = -2;
        #endregion

        /// <summary>
        /// static field readonly variable
        /// </summary>
        private static readonly char panelBuilderRegPathDelimiter = ';';
        /// <summary>
        /// Both paths are relative to HKEY_LOCAL_MACHINE; the Wow6432Node variant is chosen
        /// whenever Environment.Is64BitOperatingSystem is true.
        /// </summary>
        private static readonly string panelCommonRegPath = @"SOFTWARE\";
        private static readonly string panel32BitOn64BitCommonRegPath = @"SOFTWARE\Wow6432Node\";
        /// <summary>
        /// The Uninstall paths end in a backslash, so a product id can be appended by plain
        /// concatenation, as CheckNonMSIProductInstalled does.
        /// </summary>
        private static readonly string UnInstallation64BitPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private static readonly string Uninstallation32BitPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private static readonly string DisplayVersion = "DisplayVersion";

        /// <summary>
        /// When productId contains this marker, productId names a registry value whose content is
        /// the product code, and its last path segment is the value name.
        /// </summary>
        private const string DynamicRegKey = "ABRegKey";

        /// <summary>
        /// Only stores its arguments; no registry or file access happens until
        /// CheckIfComponentInstalled runs. keyFileCollection maps key-file ids to file paths.
        /// keyAndValueType maps registry keys to pairs of expected value (Item1) and type name
        /// (Item2). Either may be null or empty, which skips that check.
        /// </summary>
        public SetupComponentVersionChecker(string CompDescId, string installCheckId, string installCheckVersion, bool exact, Dictionary<string, string> keyFileCollection, string compVersion, string name, Dictionary<string, Tuple<string, string>> keyAndValueType, string destinationProductKeyForKeyFiles)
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

            // The bitness of the operating system, not of the running process, selects the
            // LOCAL_MACHINE_SOFTWARE path.
            if (Environment.Is64BitOperatingSystem)
            {
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath64Bit;
            }
            else
            {
                LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath32Bit;
            }
        }

        /// <summary>
        /// Installed Version << get property >>
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            // Null until a check stores a version; afterwards it holds whatever the last check
            // wrote, which can be a Windows Installer version, a DisplayVersion, a service-pack
            // based version or the component's XML version.
            get
            {
                return this.compInstalledVersion;
            }
        }

        /// <summary>
        /// Installed Date << get property >>
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            // Stays DateTime.MinValue unless a check read an install date or a key-file creation
            // time.
            get
            {
                return this._date;
            }
        }

        /// <summary>
        /// Cleared at the start of each CheckIfComponentInstalled call and set on error paths, so
        /// the full step log is written only for runs that hit an error.
        /// </summary>
        private bool IsPrintFullLog { get; set; }

        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            IsPrintFullLog = false;
            StringBuilder logMessages = new StringBuilder();
            // When no error occurred, only this headline and the final status are logged, so it
            // carries the name, XML version and description id that identify the component.
            string headlineLog = "SetupComponent " + this.compName + ", Version: " + this.compXmlVersion + ", Id: " + this.compDescId;

            logMessages.AppendLine(headlineLog);
            if (!string.IsNullOrEmpty(productId))
            {
                logMessages.AppendLine("ProductId: " + productId + ", Product version: " + productVersion + " ");
            }

            // Set only when productId is a '#' reference whose value could not be read; the run
            // then ends as NotInstalled before the key-file check.
            bool continueWithOtherCheck = false;
            // Remains Unknown when no check applies, for example with no product id, no registry
            // entries and no key files.
            ComponentInstalledStatus result = ComponentInstalledStatus.Unknown;

            // A productId that is neither a base-path lookup nor a '#' reference is taken as the
            // product code itself and goes directly to the Windows Installer check.
            string productKey = productId;

            // This test comes before the '#' test, so a '#'-prefixed id that contains the base
            // path takes this branch.
            if (!string.IsNullOrEmpty(productId) && productId.Contains(PANELBUILDER_PRODUCTKEY_BASE_PATH))
            {
                if (productId.Contains(DynamicRegKey))
                {
                    // With the dynamic marker, the product code is read from the named registry
                    // value. If that yields nothing, the version-based lookup under the fixed base
                    // path is used instead.
                    productKey = GetProductIdFromRegistry(productId);
                    if (string.IsNullOrEmpty(productKey))
                    {
                        productKey = GetProductKeyValueOfPBFromRegistry(PANELBUILDER_PRODUCTKEY_BASE_PATH, ref logMessages);
                    }
                }
                else
                {
                    // Without the marker, productId itself is the base path whose version subkey
                    // lists candidate product codes.
                    productKey = GetProductKeyValueOfPBFromRegistry(productId, ref logMessages);
                }
                // This status is provisional. A found key is checked again through Windows
                // Installer below, and an empty key can still become Installed through the
                // registry-entry or key-file checks.
                result = string.IsNullOrEmpty(productKey) ? ComponentInstalledStatus.NotInstalled : ComponentInstalledStatus.Installed;
            }
            else if (IsProductKeyRegistryPathProvided(productId))
            {
                // An empty result means the referenced key or value is missing.
                productKey = GetProductKeyValueFromRegistry(productKey);
                if (string.IsNullOrEmpty(productKey))
                {
                    continueWithOtherCheck = true;
                }
            }

            if (!string.IsNullOrEmpty(productKey))
            {
                logMessages.AppendLine("Product Key from registry: " + productKey);
            }

            // Registry entries are checked before the product key. A mismatch ends the run as
            // NotInstalled regardless of what the product lookup found.
            if (keyAndValueType != null && keyAndValueType.Count > 0)
            {
                if (!CheckRegistryEntryExists(keyAndValueType, ref logMessages))
                {
                    logMessages.AppendLine(string.Format("[After registry check] Installation status: {0}", ComponentInstalledStatus.NotInstalled));
                    PrintLog(logMessages, headlineLog, ComponentInstalledStatus.NotInstalled);
                    return ComponentInstalledStatus.NotInstalled;
                }
                else
                {
                    result = ComponentInstalledStatus.Installed;
                }
            }

            // Check if product is installed.
            if (!string.IsNullOrEmpty(productKey))
            {
                // The Windows Installer check runs first. Unknown, NotInstalled and SystemError
                // send the same key to the Uninstall-registry check. InvalidVersionCheckInfo and
                // version results are kept. For example, a product code unknown to Windows
                // Installer gives Unknown there and is then looked up under the Uninstall key.
                result = CheckIfMSIProductInstalled(productKey, this.productVersion, this.isExactVersion, ref logMessages);
                switch (result)
                {
                    case ComponentInstalledStatus.Unknown:
                    case ComponentInstalledStatus.NotInstalled:
                    case ComponentInstalledStatus.SystemError:
                        result = this.CheckNonMSIProductInstalled(productKey, this.productVersion, this.isExactVersion, ref logMessages);
                        break;
                }

                // Unless the product check found some installed version, the method returns here;
                // otherwise the key-file check follows.
                if ((result != ComponentInstalledStatus.Installed) &&
                    (result != ComponentInstalledStatus.OlderVersionInstalled) &&
                    (result != ComponentInstalledStatus.NewerVersionInstalled))
                {
                    logMessages.AppendLine(string.Format(" [Using product key MIS or NONMSI] Installation status: {0}", result));
                    PrintLog(logMessages, headlineLog, result);
                    return result;
                }
            }
            else if (continueWithOtherCheck && string.IsNullOrEmpty(productKey))
            {
                result = ComponentInstalledStatus.NotInstalled;
                logMessages.AppendLine(string.Format("Couldn't find product key in registry, Installation status: {0}", result));
                PrintLog(logMessages, headlineLog, result);
                return result;
            }

            // Check if file hash is identical.
            if ((this.keyFileIdPathColl != null) && (this.keyFileIdPathColl.Count > 0))
            {
                result = this.CheckIfFilesAreInstalled(ref logMessages);
                // This condition is true for every status, because no value can equal all three at
                // once, so the key-file result is always returned from this branch.
                if ((result != ComponentInstalledStatus.Installed) ||
                    (result != ComponentInstalledStatus.OlderVersionInstalled) ||
                    (result != ComponentInstalledStatus.NewerVersionInstalled))
                {
                    logMessages.AppendLine(string.Format("Key Files check: Installation status: {0}", result));
                    PrintLog(logMessages, headlineLog, result);
                    return result;
                }
            }
            // Reached when no key files are configured; the result is then that of the
            // registry-entry or product checks, or Unknown when neither applied.
            logMessages.AppendLine(string.Format("Installation status: {0}", result));
            PrintLog(logMessages, headlineLog, result);
            return result;
        }

        /// <summary>
        /// This function is used to print the log about the complete check if component is instaled.
        /// </summary>
        private void PrintLog(StringBuilder sb, string headlineLog, ComponentInstalledStatus installedStatus)
        {
            // Error runs log every step collected in sb; other runs log a single line built from
            // the headline and the status.
            if (IsPrintFullLog)
            {
                Log.Detailed.LogInformation(sb.ToString());
            }
            else
            {
                Log.Detailed.LogInformation(headlineLog + string.Format(", Installation status: {0}", installedStatus));
            }
        }

        /// <summary>
        /// Get ProductId from Registry as per local produckKeyStr which is presented by union path, and last element is value in registry, its path is first element of be splitted array.
        /// eg: #DRAVEVIO\\HMIStudio\\common\\RFID 7.1\\ProductCode
        /// </summary>
        private string GetProductIdFromRegistry(string productKey)
        {
            try
            {
                // On a 64-bit OS the key is read under Wow6432Node. For example,
                // "DRAVEVIO\HMIStudio\common\RFID 7.1\ProductCode" splits into the value name
                // "ProductCode" and the key path
                // "SOFTWARE\Wow6432Node\DRAVEVIO\HMIStudio\common\RFID 7.1".
                string softwareSyntax = Environment.Is64BitOperatingSystem ? panel32BitOn64BitCommonRegPath : panelCommonRegPath;
                // A productKey without a backslash makes Substring throw, and the catch turns that
                // into a null result.
                int lastIndexOfBackSlash = productKey.LastIndexOf(@"\");
                string key = productKey.Substring(lastIndexOfBackSlash + 1);
                string keyPath = Path.Combine(softwareSyntax, productKey.Substring(0, lastIndexOfBackSlash));
                // Registry.GetValue returns null for a missing key and the given default null for
                // a missing value, so both cases end as a null product key without an exception.
                productKey = Registry.GetValue(Path.Combine(Registry.LocalMachine.Name, keyPath), key, null)?.ToString().Trim();
            }
            catch (Exception exc)
            {
                // A null result makes the caller fall back to GetProductKeyValueOfPBFromRegistry
                // with the fixed base path.
                productKey = null;
                Log.Detailed.LogError(exc);
                IsPrintFullLog = true;
            }

            return productKey;
        }

        /// <summary>
        /// productKeyStrVal is basePath of Panle Builder.eg DRAVEVIO\\HMIStudio\\common
        /// </summary>
        private string GetProductKeyValueOfPBFromRegistry(string productKey, ref System.Text.StringBuilder logMessages)
        {
            // If productVersion is null or not a parseable version, no product key is returned.
            Version PbVersion;
            if (!Version.TryParse(this.productVersion, out PbVersion))
            {
                logMessages.AppendLine("Unable to parse product version: " + this.productVersion);
                return string.Empty;
            }
            string Pbguid = string.Empty;
            string prodBasePath;
            RegistryView regView;
            string prodIdRegPath = string.Empty;
            string pBUnInstallationPath = string.Empty;
            // On 64-bit systems the version key is opened in the 64-bit view with the Wow6432Node
            // segment in its path. The Uninstall keys below are opened through
            // Registry.LocalMachine.
            if (Environment.Is64BitOperatingSystem)
            {
                regView = RegistryView.Registry64;
                prodBasePath = Path.Combine(panel32BitOn64BitCommonRegPath, productKey);
                pBUnInstallationPath = UnInstallation64BitPath;
            }
            else
            {
                regView = RegistryView.Registry32;
                prodBasePath = Path.Combine(panelCommonRegPath, productKey);
                pBUnInstallationPath = Uninstallation32BitPath;
            }
            prodIdRegPath = prodBasePath;
            // Only major and minor of the required version select the subkey. For example,
            // productVersion 4.2.5 with base path Vendor\Tool gives
            // SOFTWARE\Wow6432Node\Vendor\Tool\4.2 on a 64-bit system.
            prodIdRegPath = Path.Combine(prodIdRegPath, PbVersion.Major.ToString() + "." + PbVersion.Minor);
           
            logMessages.AppendLine("Get Registry path for Panel Builder: " + prodIdRegPath + ", Installed Version: ");
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                using (RegistryKey regKey = baseKey.OpenSubKey(prodIdRegPath))
                {
                    // A missing version subkey falls through to the empty return, which the caller
                    // turns into NotInstalled.
                    if (regKey != null)
                    {
                        // Versions is read as a string array of product codes. If the value is
                        // missing, the foreach throws, and the catch returns an empty key.
                        string[] baseValue = (string[])regKey.GetValue("Versions");
                        foreach (string version in baseValue)
                        {
                            // An entry without a brace gets an opening brace prepended before it
                            // is used as the Uninstall subkey name.
                            string currentKey = version.Contains("{") ? version : version.Insert(0, "{");
                            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(Path.Combine(pBUnInstallationPath, currentKey)))
                            {
                                if (uninstallKey != null)
                                {
                                    // An entry whose Uninstall key or DisplayVersion is missing is
                                    // skipped and leaves the candidate unchanged.
                                    string displayVersion = uninstallKey.GetValue(DisplayVersion) as string;
                                    if (string.IsNullOrEmpty(displayVersion))
                                    {
                                        continue;
                                    }

                                    // A DisplayVersion that Version cannot parse throws, which
                                    // ends the whole lookup with an empty key.
                                    System.Version ver = new System.Version(displayVersion);
                                    // Each readable entry first becomes the candidate. An exact
                                    // match stops the loop, an entry newer than the required
                                    // version clears the candidate, and an older entry keeps it.
                                    // For required 4.2 with entries at 4.1 then 4.2, the loop ends
                                    // on the second code. With 4.1 then 4.3, it ends empty because
                                    // the last entry cleared it.
                                    Pbguid = currentKey;
                                    if (PbVersion.CompareTo(ver) == 0)
                                    {
                                        logMessages.Append(string.Format(" {0}", ver)); break;
                                    }
                                    else if (PbVersion.CompareTo(ver) == -1)
                                    {
                                        Pbguid = string.Empty;
                                    }
                                }
                            }
                        }
                        // Returns the candidate the loop left, which is empty when no entry
                        // qualified.
                        return Pbguid;
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                IsPrintFullLog = true;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when every configured registry value exists and equals its expected
        /// value. The first missing or unequal value returns false, and so does any exception, such
        /// as an expected int or version that does not parse. On success, the component's XML
        /// version, not a registry value, becomes the installed version.
        /// </summary>
        private bool CheckRegistryEntryExists(Dictionary<string, Tuple<string, string>> keyAndValueType, ref System.Text.StringBuilder logMessages)
        {
            try
            {
                Object regValue = null;
                foreach (string key in keyAndValueType.Keys)
                {
                    var eachKey = key;
                    if (!string.IsNullOrEmpty(eachKey) && eachKey.StartsWith(this.RESOLVE_WITH_CONSTANT_IDENTIFIER))
                    {
                        // The placeholder name is the text between the leading '#' and the first
                        // backslash. For example, '#LOCAL_MACHINE_SOFTWARE\Vendor\Tool' yields
                        // LOCAL_MACHINE_SOFTWARE and, on a 64-bit system, becomes
                        // 'HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Vendor\Tool'.
                        string resolved = eachKey.Substring(1, eachKey.IndexOf(@"\") - 1);
                        if (resolved == this.LOCAL_MACHINE_SOFTWARE)
                        {
                            eachKey = eachKey.Replace("#LOCAL_MACHINE_SOFTWARE", this.LOCAL_MACHINE_SOFTWARE_REGPATH);
                        }
                    }

                    // The hive segment before the first backslash is dropped, and the remainder,
                    // such as 'SOFTWARE\Wow6432Node\Vendor\Tool', is passed to
                    // RegistryUtility.GetRegistrykeyValueLocalMachineByPath.
                    if (!string.IsNullOrEmpty(eachKey) && eachKey.Contains(@"\"))
                    {
                        if (eachKey.Substring(0, eachKey.IndexOf('\\')).Trim().Contains(this.HKEY_LOCAL_MACHINE))
                        {
                            regValue = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.RegistryUtility.GetRegistrykeyValueLocalMachineByPath(eachKey.Substring(eachKey.IndexOf('\\') + 1, (eachKey.Length - (eachKey.IndexOf('\\') + 1))));
                        }
                        else
                        {
                            regValue = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.RegistryUtility.GetRegistrykeyValueLocalMachineByPath(eachKey.Substring(eachKey.IndexOf('\\') + 1, (eachKey.Length - (eachKey.IndexOf('\\') + 1))));
                        }
                    }

                    logMessages.AppendLine(string.Format("CheckIfRegistryEntryExists: {0}, Type: {1}, Value: {2} == {3}", key, this.keyAndValueType[key].Item2, keyAndValueType[key].Item1, regValue));

                    if (regValue == null)
                    {
                        logMessages.AppendLine("Registry entry (value is null) is not found");
                        return false;
                    }
                    else
                    {
                        // Item2 chooses the comparison. 'int' compares as integers, so expected
                        // '10' matches a DWORD 10. 'version' compares parsed versions, so '1.2'
                        // matches '1.2' but not '1.2.0'. Any other type name compares the string
                        // forms exactly.
                        switch (keyAndValueType[key].Item2)
                        {
                            case "int":
                                if (Convert.ToInt32(keyAndValueType[key].Item1) != Convert.ToInt32(regValue))
                                {
                                    logMessages.AppendLine("(int) Registry entry is not found");
                                    return false;
                                }
                                break;
                            case "version":
                                if (Version.Parse(keyAndValueType[key].Item1) != Version.Parse(regValue.ToString()))
                                {
                                    logMessages.AppendLine("(version) Registry entry is not found");
                                    return false;
                                }
                                break;
                            default:
                                if (Convert.ToString(keyAndValueType[key].Item1) != Convert.ToString(regValue))
                                {
                                    logMessages.AppendLine("Registry entry is not found");
                                    return false;
                                }
                                break;
                        }
                    }
                }
                // A compXmlVersion that does not parse leaves the installed version null even
                // though the registry check passed.
                this.compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
                logMessages.AppendLine(string.Format("Installed version: {0}", this.compInstalledVersion));
            }
            catch (System.Exception e)
            {
                Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                IsPrintFullLog = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the product is using MSI for installtion
        /// </summary>
        /// <param name="productCodeToFind">Product GUID</param>
        private ComponentInstalledStatus CheckIfMSIProductInstalled(string productCodeToFind, string version, bool exact, ref System.Text.StringBuilder logMessages)
        {
            try
            {
                logMessages.AppendLine("CheckIfMSIProduct ProductId: " + productCodeToFind);
                // A version pattern recognised by VersionRangeChecker skips plain validation.
                // Otherwise the product code must be non-blank and the version must parse, or the
                // result is InvalidVersionCheckInfo, which the caller does not send to the non-MSI
                // fallback.
                bool isPredefinedMatchPatternFound = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);

                if (!isPredefinedMatchPatternFound && !ValidateInstallVersionCheckInfoProvided(productCodeToFind, version))
                {
                    logMessages.Append(string.Format(", [Invalid version] Installation status: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                // Special treatment for CODESYS V2.3
                // ProductCode => {07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}
                if (string.Equals(productCodeToFind, InstallerUtilities.StrCodesysV23ProductKey))
                {
                    // This one product code is checked through its own setup registry key instead
                    // of Windows Installer; an Unknown result from there still reaches the non-MSI
                    // fallback in the caller.
                    return this.CheckIfCodeSysV2_3Installed(version, exact, ref logMessages);
                }

                ComponentInstalledStatus res = ComponentInstalledStatus.Unknown;
                // DEFAULT (installed for the current user) and ABSENT (installed for a different
                // user) are both treated as installed; any other Windows Installer state leaves
                // res as Unknown.
                INSTALLSTATE installed = (INSTALLSTATE)NativeMethods.MsiQueryProductState(productCodeToFind);
                logMessages.Append(string.Format("INSTALLSTATE: {0}", installed));

                if ((installed == INSTALLSTATE.INSTALLSTATE_DEFAULT) ||
                    (installed == INSTALLSTATE.INSTALLSTATE_ABSENT))
                {
                    // VersionString is read into a 32-character buffer and InstallDate into one of
                    // 512, each with its size passed by reference.
                    int bufferLength = 32;
                    StringBuilder installedVersion = new StringBuilder(bufferLength);
                    try
                    {
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "VersionString", installedVersion, ref bufferLength);
                        int installDateLength = 512;
                        StringBuilder installDate = new StringBuilder(installDateLength);
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "InstallDate", installDate, ref installDateLength);
                        // The install date must be in yyyyMMdd form. Otherwise TryParseExact
                        // resets _date to DateTime.MinValue and the whole check returns
                        // SystemError, even if a version could be read.
                        if (!DateTime.TryParseExact(installDate.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.AssumeLocal, out this._date))
                        {
                            logMessages.AppendLine(string.Format("Installation status: {0}. Unable to parse installation date. Date: {1} for the component: {2}", ComponentInstalledStatus.SystemError, installDate.ToString(), this.compName));
                            IsPrintFullLog=true;
                            return ComponentInstalledStatus.SystemError;
                        }
                        else
                        {
                            logMessages.Append(", Installdate: " + _date.ToString());
                        }
                    }
                    catch (System.Exception e)
                    {
                        logMessages.AppendLine(string.Format("[1] Error , return Installation status: {0}", ComponentInstalledStatus.SystemError));
                        Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                        IsPrintFullLog = true;
                        return ComponentInstalledStatus.SystemError;
                    }

                    // TryParse writes straight into compInstalledVersion, so a failed parse also
                    // resets the shared installed version to null.
                    if (!Version.TryParse(installedVersion.ToString(), out this.compInstalledVersion))
                    {
                        logMessages.AppendLine(string.Format("Installation status: {0}. Unable to parse installed version: {1}", ComponentInstalledStatus.SystemError, this.compName));
                        IsPrintFullLog = true;
                        return ComponentInstalledStatus.SystemError;
                    }
                    // Without a required version, the compare result stays at the sentinel, which
                    // gives NotInstalled in either mode.
                    int compareRes = NotInstalled;
                    if (!string.IsNullOrEmpty(version))
                    {
                        if (isPredefinedMatchPatternFound && this.compInstalledVersion != null)
                        {
                            // Patterns go through CompareVersionRangeResult, and plain versions go
                            // through VersionComparer. A positive result means the installed
                            // version is above the required one.
                            compareRes = CompareVersionRangeResult(version, this.compInstalledVersion);
                        }
                        else if (!string.IsNullOrEmpty(installedVersion.ToString()))
                        {
                            compareRes = VersionComparer.CompareVersionStrings(installedVersion.ToString(), version);
                        }
                    }

                    logMessages.Append(string.Format(", Compare with version: {0} => Compare result: {1}",
                        isPredefinedMatchPatternFound ? this.compInstalledVersion.ToString() : installedVersion.ToString(), compareRes));
                    // A positive result gives NewerVersionInstalled when exact is false but
                    // NotInstalled when exact is true; only 0 is Installed in both modes.
                    if (exact)
                    {
                        if (compareRes == 0)
                        {
                            res = ComponentInstalledStatus.Installed;
                        }
                        else
                        {
                            res = ComponentInstalledStatus.NotInstalled;
                        }
                    }
                    else
                    {
                        if (compareRes == 0)
                        {
                            res = ComponentInstalledStatus.Installed;
                        }
                        else if (compareRes == NotInstalled)
                        {
                            res = ComponentInstalledStatus.NotInstalled;
                        }
                        else if (compareRes > 0)
                        {
                            res = ComponentInstalledStatus.NewerVersionInstalled;
                        }
                        else if (compareRes < 0)
                        {
                            res = ComponentInstalledStatus.OlderVersionInstalled;
                        }
                    }
                }
                // res is still Unknown here when the Windows Installer state was neither DEFAULT
                // nor ABSENT.
                logMessages.Append(string.Format(", Installation status: {0}", res));
                return res;
            }
            catch (System.Exception e)
            {
                logMessages.AppendLine(string.Format("[3] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                IsPrintFullLog=true;
                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Check if the product is installed via non-MSI installer.
        /// </summary>
        private ComponentInstalledStatus CheckNonMSIProductInstalled(string id, string version, bool bExact, ref System.Text.StringBuilder logMessages)
        {
            logMessages.AppendLine("CheckNONIfMSIProduct ProductId: " + id);
            RegistryKey localMachine = Registry.LocalMachine;
            string installedVersion = null;

            try
            {
                // Same validation as the Windows Installer check, so only a recognised pattern or
                // a parseable version with a non-blank id gets past it.
                bool isPredefinedMatchPatternFound = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);

                if (!isPredefinedMatchPatternFound && !ValidateInstallVersionCheckInfoProvided(id, version))
                {
                    logMessages.Append(string.Format(", [Invalid version] Installation status: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                try
                {
                    // The id is appended to the Uninstall path. For example, '{id}' gives
                    // 'SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{id}' on a
                    // 64-bit system, and a missing key means NotInstalled.
                    string uninstallKeyFormat = Environment.Is64BitOperatingSystem ? UnInstallation64BitPath : Uninstallation32BitPath;

                    logMessages.AppendLine("Reg path: " + uninstallKeyFormat + id);

                    RegistryKey regKey = localMachine.OpenSubKey((uninstallKeyFormat + id));

                    if (regKey == null)
                    {
                        localMachine.Close();
                        logMessages.AppendLine(string.Format("result: NULL return Installation status: {0}", ComponentInstalledStatus.NotInstalled));
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // When DisplayVersion is missing, installedVersion stays null and the Version
                    // constructor below turns that into SystemError.
                    installedVersion = (string)regKey.GetValue(DisplayVersion);

                    string installationDate;
                    // InstallDate is optional, but a present value not in yyyyMMdd form throws,
                    // and the catch returns SystemError.
                    installationDate = (string)regKey.GetValue("InstallDate");
                    if (installationDate == null)
                    {
                        logMessages.Append(", InstallDate key in registry null.");
                    }
                    else
                    {
                        logMessages.Append(", Installation date: " + installationDate);
                        this._date = DateTime.ParseExact(installationDate, "yyyyMMdd", null);
                    }

                    regKey.Close();
                    localMachine.Close();
                }
                catch (Exception e)
                {
                    logMessages.AppendLine(string.Format("[1] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                    Log.Detailed.LogError(e);
                    IsPrintFullLog = true;
                    return ComponentInstalledStatus.SystemError;
                }

                try
                {
                    // The constructor throws before assigning, so a parse failure here keeps
                    // whatever installed version an earlier check stored.
                    this.compInstalledVersion = new Version(installedVersion);
                }
                catch (System.Exception e)
                {
                    logMessages.AppendLine(string.Format("[2] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                    Log.Detailed.LogError(e);
                    return ComponentInstalledStatus.SystemError;
                }

                // Both comparisons run without a sentinel default, because validation above has
                // already required a recognised pattern or a parseable version.
                int compareRes = isPredefinedMatchPatternFound ? CompareVersionRangeResult(version, this.compInstalledVersion) : VersionComparer.CompareVersionStrings(installedVersion, version);
                logMessages.AppendLine(string.Format("Compare with version: {0}, Compare result: {1}",
                        isPredefinedMatchPatternFound ? this.compInstalledVersion.ToString() : installedVersion, compareRes));

                ComponentInstalledStatus res = ComponentInstalledStatus.Unknown;
                // Same status mapping as the Windows Installer check: exact mode accepts only 0,
                // and non-exact mode splits by sentinel, then sign.
                if (bExact)
                {
                    if (compareRes == 0)
                    {
                        res = ComponentInstalledStatus.Installed;
                    }
                    else
                    {
                        res = ComponentInstalledStatus.NotInstalled;
                    }
                }
                else
                {
                    if (compareRes == 0)
                    {
                        res = ComponentInstalledStatus.Installed;
                    }
                    else if (compareRes == NotInstalled)
                    {
                        res = ComponentInstalledStatus.NotInstalled;
                    }
                    else if (compareRes > 0)
                    {
                        res = ComponentInstalledStatus.NewerVersionInstalled;
                    }
                    else if (compareRes < 0)
                    {
                        res = ComponentInstalledStatus.OlderVersionInstalled;
                    }
                }

                logMessages.AppendLine(string.Format("Installation status: {0}", res));
                return res;
            }
            catch (System.Exception e)
            {
                logMessages.AppendLine(string.Format("[3] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(e);
                IsPrintFullLog=true;
                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Special ComponentVersionChecker for CODESYS V2.3
        /// </summary>
        private ComponentInstalledStatus CheckIfCodeSysV2_3Installed(string version,  bool bExact, ref System.Text.StringBuilder logMessages)
        {
            // The setup-info key lies under Wow6432Node on 64-bit systems, the same choice made by
            // the other lookups here.
            string regPath = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0" : @"SOFTWARE\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0";

            try
            {
                logMessages.AppendLine(string.Format("CheckIfCodeSysV2_3Installed version: {0}, exact {1}", version, bExact));
                ComponentInstalledStatus res = ComponentInstalledStatus.Unknown;
               
                // A missing key leaves res as Unknown, which the caller passes on to the
                // Uninstall-registry check.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(regPath))
                {
                    if (regKey != null)
                    {
                        logMessages.Append(string.Format(", regKey: {0}, Version:{1}", regKey, version));

                        // ServicePackNumber supplies only the part after 2.3, so a value of 9
                        // gives installed version 2.3.9.
                        string installedVersion = (string)regKey.GetValue("ServicePackNumber");
                        string installationDate = (string)regKey.GetValue("InstallDate");
                        // InstallDate is optional; a present value not in yyyyMMdd form throws,
                        // and the outer catch returns SystemError.
                        if (installationDate != null)
                        {
                            this._date = DateTime.ParseExact(installationDate, "yyyyMMdd", null);
                            logMessages.Append(string.Format(", InstallDate {0}", this._date));
                        }
                        else
                        {
                            logMessages.Append(", Install Date is NULL");
                        }

                        Version wantedVersion = null;
                        bool isPredefinedMatchPatternFound = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                        // A requirement that is not a recognised pattern must parse as a Version,
                        // or the result is InvalidVersionCheckInfo.
                        if (!isPredefinedMatchPatternFound)
                        {
                            try
                            {
                                wantedVersion = new Version(version.Trim());
                            }
                            catch (System.Exception e)
                            {
                                logMessages.AppendLine(string.Format("[1] Error: return {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                                Log.Detailed.LogError(e);
                                IsPrintFullLog = true;
                                return ComponentInstalledStatus.InvalidVersionCheckInfo;
                            }
                        }

                        try
                        {
                            // A missing ServicePackNumber gives '2.3.', which does not parse, so
                            // the result is SystemError.
                            this.compInstalledVersion = new Version("2.3." + installedVersion);
                        }
                        catch (System.Exception e)
                        {
                            logMessages.AppendLine(string.Format("[2] Error: return {0}", ComponentInstalledStatus.SystemError));
                            Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                            IsPrintFullLog = true;
                            return ComponentInstalledStatus.SystemError;
                        }

                        // Version.CompareTo gives a negative, zero or positive result for the
                        // shared status mapping. For required 2.3.8 and installed 2.3.9, it is
                        // positive, so non-exact mode reports NewerVersionInstalled.
                        int compareRes = isPredefinedMatchPatternFound ? CompareVersionRangeResult(version, this.compInstalledVersion) : this.compInstalledVersion.CompareTo(wantedVersion);
                        logMessages.Append(string.Format(", Compare with version: {0} -- Compare result: {1}", this.compInstalledVersion.ToString(), compareRes));

                        if (bExact)
                        {
                            if (compareRes == 0)
                            {
                                res = ComponentInstalledStatus.Installed;
                            }
                            else
                            {
                                res = ComponentInstalledStatus.NotInstalled;
                            }
                        }
                        else
                        {
                            if (compareRes == 0)
                            {
                                res = ComponentInstalledStatus.Installed;
                            }
                            else if (compareRes == NotInstalled)
                            {
                                res = ComponentInstalledStatus.NotInstalled;
                            }
                            else if (compareRes > 0)
                            {
                                res = ComponentInstalledStatus.NewerVersionInstalled;
                            }
                            else if (compareRes < 0)
                            {
                                res = ComponentInstalledStatus.OlderVersionInstalled;
                            }
                        }
                    }
                }
                logMessages.Append(string.Format(", Installation Status: {0}", res));
                return res;
            }
            catch (System.Exception e)
            {
                logMessages.AppendLine(string.Format("[3] Error: return {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                IsPrintFullLog=true;
                return ComponentInstalledStatus.SystemError;
            }
        }

        private ComponentInstalledStatus CheckIfFilesAreInstalled(ref System.Text.StringBuilder logMessages)
        {
            string filePath = null;
            // The caller comes here only with a non-empty collection.
            Log.Detailed.Require(this.keyFileIdPathColl != null);

            try
            {
                foreach (string keyFileID in keyFileIdPathColl.Keys)
                {
                    // A path that cannot be rebuilt comes back null, and File.Exists(null) returns
                    // false, so that file counts as not installed.
                    filePath = RebuildPathForKeyFiles(this.keyFileIdPathColl[keyFileID]);
                    if (!File.Exists(filePath))
                    {
                        logMessages.AppendLine(string.Format("File {0} doesnot exist. Result: {1}", Path.GetFileNameWithoutExtension(filePath), ComponentInstalledStatus.NotInstalled));
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // Compares the file's MD5 hash with the expectation that HashCheckUtility ties
                    // to this key-file id; the first missing or mismatching file ends the check as
                    // NotInstalled.
                    if (!HashCheckUtility.CheckIfHashedFilesEqual(filePath, HashAlgorithmType.MD5, keyFileID, ref logMessages))
                    {
                        logMessages.AppendLine(string.Format("File hash of {0} does not matches. Result: {1}", Path.GetFileNameWithoutExtension(filePath), ComponentInstalledStatus.NotInstalled));
                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // Overwritten for each file, so the reported date is the creation time of the
                    // last file enumerated.
                    this._date = File.GetCreationTime(filePath);
                    logMessages.AppendLine(string.Format("File Location: {0}, File Date: {1}", filePath, this._date));
                    // Do not parse InstalledVersion from the file, instead use the version specified
                    // in xml for this component

                }

                // Every file matched, so the XML version becomes the installed version, or null if
                // it does not parse.
                this.compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null;
                logMessages.AppendLine(string.Format("Installed Version: {0}", this.compInstalledVersion));

                return ComponentInstalledStatus.Installed;
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e, "Exception during install check of " + this.compName);
                IsPrintFullLog = true;
                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Rebuild path for Key files for fixing the issue of resolving path based on environment variables
        /// </summary>
        private string RebuildPathForKeyFiles(string filePath)
        {
            string resultFilePath = filePath;

            try
            {
                // Only paths starting with '.' are rebuilt, and only when a destination product
                // key is set. The product's installation folder replaces everything before the
                // first backslash, so '.\bin\tool.dll' with folder 'D:\App' gives
                // 'D:\App\bin\tool.dll'.
                if ((filePath.StartsWith(@".")) && (!string.IsNullOrEmpty(destinationProductKeyForKeyFiles)))
                {
                    resultFilePath = InstallerUtilities.GetInstallationFolderPath(destinationProductKeyForKeyFiles);
                    resultFilePath = resultFilePath + (filePath.Substring(filePath.IndexOf(@"\")));
                }
            }
            catch (System.Exception e)
            {
                Log.Detailed.LogError(e);
                // A null result from an exception makes the caller report the file as missing.
                return null;
            }

            return resultFilePath;
        }

        /// <summary>
        /// Returns true if at least the product ID is set.
        /// Preferably both the product id and product information version is set.
        /// </summary>
        private bool ValidateInstallVersionCheckInfoProvided(string id, string version)
        {
            // The version needs at least major and minor: '7.1' passes, while '7' or null fails
            // and logs the exception. A blank id also fails.
            bool retVal = true;
            try
            {
                new Version(version);
            }
            catch (System.Exception e)
            {
                Log.Detailed.LogError(e);
                retVal = false;
            }

            if (string.IsNullOrEmpty(id.Trim()))
            {
                retVal = false;
            }

            return retVal;
        }

        private bool IsProductKeyRegistryPathProvided(string setUpProductKey)
        {
            // A productId is a registry reference exactly when it starts with '#'; null or empty
            // is not.
            return (!string.IsNullOrEmpty(setUpProductKey) && setUpProductKey.StartsWith(this.panelBuilderRegPathParser));
        }

        private string GetProductKeyValueFromRegistry(string setUpProductKey)
        {
            if (IsProductKeyRegistryPathProvided(setUpProductKey))
            {
                string softwareRegPath;

                // The reference has the form '#keyPath;#valueName'. For example,
                // '#Vendor\Tool;#ProductCode' yields key path 'Vendor\Tool' and value name
                // 'ProductCode', because each part keeps only the text after its last '#'.
                string[] keyValuePath = setUpProductKey.Split(panelBuilderRegPathDelimiter);
                string regProductKey = keyValuePath?[0];
                regProductKey = !string.IsNullOrEmpty(regProductKey) ? regProductKey.Substring(regProductKey.LastIndexOf(this.panelBuilderRegPathParser) + 1) : string.Empty;
                // Without a ';' the value name is empty, and an empty name reads the key's default
                // value.
                string regValName = keyValuePath != null && keyValuePath.Count() > 1 ? keyValuePath[1] : string.Empty;
                regValName = regValName.Substring(regValName.LastIndexOf(this.panelBuilderRegPathParser) + 1);

                softwareRegPath = Path.Combine(panelCommonRegPath, regProductKey);
                string softwareRegPath64 = Path.Combine(panel32BitOn64BitCommonRegPath, regProductKey);
                // On 64-bit systems the 64-bit view is combined with the Wow6432Node path; on
                // 32-bit systems the plain SOFTWARE path is used.
                RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

                string keyPath = Environment.Is64BitOperatingSystem ? softwareRegPath64 : softwareRegPath;

                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                using (RegistryKey regKey = baseKey.OpenSubKey(keyPath))
                {
                    if (regKey != null)
                    {
                        var productKeyObject = regKey.GetValue(regValName);

                        // A missing key or value returns an empty string, which the caller treats
                        // as no product key.
                        return productKeyObject != null ? productKeyObject.ToString() : string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        /// <returns> This method returns value as
        ///             0 -> productFoundVersion belongs to inputVersionRange
        ///             -1 -> productFoundVersion  is less than inputVersionRange
        ///             1 -> productFoundVersion is greater than inputVersionRange
        ///             -2 -> Not Installed</returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // A string that is not a recognised pattern yields -2, so callers test
            // IsPredefinedPatternTypeMatched first and use another comparer for plain versions.
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                VersionMatchedResult verMatchResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);

                // A match result other than within, below or above the range maps to the -2
                // sentinel, which the callers report as NotInstalled.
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
                    else
                    {
                        return NotInstalled;
                    }
                }

                return 0;
            }
            return NotInstalled;
        }
    }
}
