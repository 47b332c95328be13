/*
 * Decides whether one setup component is installed by checking, in a fixed order, its key files
 * (by MD5 hash), its expected registry values, and then its product key against Windows Installer
 * or the uninstall registry. CheckIfComponentInstalled first resolves the product key, which may
 * be read from the registry. It then runs each check that has input and returns as soon as one
 * reports a status other than Installed, OlderVersionInstalled or NewerVersionInstalled. Every
 * helper appends to one shared StringBuilder and sets IsPrintFullLog on errors, and PrintLog
 * writes the result once. The compInstalledVersion and _date fields are written by whichever check
 * runs, so the two public properties only have values after CheckIfComponentInstalled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// SetupComponentVersionChecker
    /// </summary>
    class SetupComponentVersionChecker : ComponentVersionChecker
    {
        /// <summary>
        /// Key files to verify. Each key is the expected MD5 hash of a file and each value is that
        /// file's path. A path starting with "." is rebased by RebuildPathForKeyFiles. When this is
        /// null or empty, CheckIfComponentInstalled skips the file check.
        /// </summary>
        private readonly Dictionary<string, string> keyFileIdPathColl;
        /// <summary>
        /// Registry checks. Each key is a registry path, which may start with the
        /// #LOCAL_MACHINE_SOFTWARE placeholder. Item1 is the expected value and Item2 the
        /// comparison type: int, version, versioncompare, regex, regexignorecase, or any other text
        /// for plain string equality.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, string>> keyAndValueType;


        /// <summary>
        /// Product identifier from the install check. Its form picks how CheckIfComponentInstalled
        /// resolves the product key: a path containing PANELBUILDER_PRODUCTKEY_BASE_PATH, a
        /// "#"-prefixed registry location, or a value used directly as the product code.
        /// </summary>
        private readonly string productId;
        private readonly string compDescId;
        /// <summary>
        /// Required version, given either as a version string or as a pattern that
        /// VersionRangeChecker recognises. For PANELBUILDER_PRODUCTKEY_BASE_PATH ids, its
        /// Major.Minor part also selects the registry subkey that lists candidate product keys.
        /// </summary>
        private readonly string productVersion;
        /// <summary>
        /// When true, only a comparison result of 0 counts as Installed. An older or newer version,
        /// or the NotInstalled sentinel, then yields NotInstalled instead of OlderVersionInstalled
        /// or NewerVersionInstalled.
        /// </summary>
        private readonly bool isExactVersion;
        /// <summary>
        /// Written by whichever check succeeds in reading a version: registry values, key files,
        /// MSI, non-MSI or the fixed-path check. The last writer wins, and the field is null until
        /// one of them sets it.
        /// </summary>
        private Version compInstalledVersion;
        private Version parsedVersion;
        /// <summary>
        /// Version from the component description. When key files or registry values pass without a
        /// version taken from the registry, this becomes the reported installed version, or null if
        /// it does not parse.
        /// </summary>
        private readonly string compXmlVersion;
        private readonly string compName;
        /// <summary>
        /// Install date set by the MSI, non-MSI and fixed-path checks from yyyyMMdd strings, or by
        /// the key file check from a file's creation time. It keeps its default value when none of
        /// them sets it.
        /// </summary>
        DateTime _date;
        /// <summary>
        /// Product key handed to InstallerUtilities.GetInstallationFolderPath so that key file
        /// paths starting with "." are rebased onto that installation folder. When it is empty, the
        /// paths are used as given.
        /// </summary>
        private readonly string destinationProductKeyForKeyFiles;

        // Path Contents
        private const string panelBuilderRegPathParser = "#";
        /// <summary>
        /// Separates the registry key path from the value name in a "#"-style product id, as in
        /// "#App\Keys;#ProductCode".
        /// </summary>
        private const char panelBuilderRegPathDelimiter = ';';
        /// <summary>
        /// Prefix joined in front of every relative registry path that is read under
        /// HKEY_LOCAL_MACHINE. Its trailing backslash keeps Path.Combine from adding another one.
        /// </summary>
        private const string panelCommonRegPath = "SOFTWARE\\";
        private const string RESOLVE_WITH_CONSTANT_IDENTIFIER = "#";
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";

        /// <summary>
        /// Placeholder name that ResolvePlaceholders looks for after a leading "#". It replaces the
        /// placeholder and its "#" with LOCAL_MACHINE_SOFTWARE_REGPATH.
        /// </summary>
        private const string LOCAL_MACHINE_SOFTWARE = "LOCAL_MACHINE_SOFTWARE";
        /// <summary>
        /// Assigned once in the constructor from LocalMachineSWRegPath32Bit. This is the text
        /// ResolvePlaceholders substitutes for "#LOCAL_MACHINE_SOFTWARE".
        /// </summary>
        private readonly string LOCAL_MACHINE_SOFTWARE_REGPATH;

        private const string LocalMachineSWRegPath32Bit = "HKEY_LOCAL_MACHINE\\SOFTWARE";
        /// <summary>
        /// Uninstall key path below HKEY_LOCAL_MACHINE. A product code or key name is appended with
        /// plain concatenation, which is why the path ends with a backslash.
        /// </summary>
        private const string Uninstallation32BitPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";

        /// <summary>
        /// A product id containing this path makes CheckIfComponentInstalled resolve the product
        /// key through GetProductIdFromRegistry or GetProductKeyValueOfPBFromRegistry.
        /// </summary>
        private const string PANELBUILDER_PRODUCTKEY_BASE_PATH = "DRAVEVIO\\HMIStudio\\common";

        // Registry Key Contents
        private const string DisplayVersion = "DisplayVersion";
        /// <summary>
        /// Sentinel comparison result meaning that no usable comparison was made. It is -2 so that
        /// it differs from 0, 1 and -1. The non-exact branches test for it before the "&lt; 0"
        /// branch, because otherwise it would be reported as OlderVersionInstalled.
        /// </summary>
        private const int NotInstalled = -2;
        /// <summary>
        /// Marker that, when it appears inside a PANELBUILDER_PRODUCTKEY_BASE_PATH id, makes the
        /// last path segment be read as a registry value name holding the product key.
        /// </summary>
        private const string DynamicRegKey = "ABRegKey";
        /// <summary>
        /// Lower-case type name. CheckRegistryValues lower-cases each entry's type before comparing
        /// it with this constant, so any casing in the input matches.
        /// </summary>
        private const string REGTYPE_VERSIONCOMPARE = "versioncompare";

        /// <summary>
        /// Only stores the arguments. Nothing is read from the registry or the disk until
        /// CheckIfComponentInstalled runs. Both dictionaries are kept as the same references the
        /// caller passed in.
        /// </summary>
        public SetupComponentVersionChecker(
            string CompDescId,
            string installCheckId,
            string installCheckVersion,
            bool exact,
            Dictionary<string, string> keyFileCollection,
            string compVersion,
            string name,
            Dictionary<string, Tuple<string, string>> keyAndValueType,
            string destinationProductKeyForKeyFiles)
        {
            this.compDescId = CompDescId;
            this.productId = installCheckId;
            this.productVersion = installCheckVersion;
            this.keyFileIdPathColl = keyFileCollection;
            this.compXmlVersion = compVersion;
            this.isExactVersion = exact;
            this.keyAndValueType = keyAndValueType;
            this.compName = name;
            this.destinationProductKeyForKeyFiles = destinationProductKeyForKeyFiles;
            this.LOCAL_MACHINE_SOFTWARE_REGPATH = LocalMachineSWRegPath32Bit;
        }

        /// <summary>
        /// Getter for the installed component version. It can be called after CheckIfComponentInstalled is called.
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            // Stays null until one of the checks assigns compInstalledVersion, so read it only
            // after CheckIfComponentInstalled has returned.
            get { return compInstalledVersion; }
        }
        public override DateTime ComponentInstalledDate
        {
            // Holds default(DateTime) until a file, MSI, non-MSI or fixed-path check assigns
            // _date.
            get { return _date; }
        }

        /// <summary>
        /// Reset at the start of every check from ComponentVersionCheckerHelper.IsPrintFullLog. Any
        /// helper that hits an exception or an unparsable value sets it to true, so PrintLog then
        /// writes the whole message buffer instead of only the headline.
        /// </summary>
        private bool IsPrintFullLog { get; set; }

        /// <summary>
        /// Implementation of CheckIfComponentInstalled. This method will handle all AC800MSetup related checks.
        /// </summary>
        /// <returns></returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            // Initially consider that the log to print is the one with the main info about the component and the check and
            // install status, afterwards if there are some errors the boolean is set to true.
            IsPrintFullLog = ComponentVersionCheckerHelper.IsPrintFullLog;
            // The headline is the short log that PrintLog falls back to. The StringBuilder below
            // collects the detailed messages that every helper appends through its ref parameter.
            string headlineLog = "SetupComponent " + compName + ", Version: " + compXmlVersion + ", Id: " + compDescId;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(headlineLog);
            if (!string.IsNullOrEmpty(productId))
            {
                sb.AppendLine("ProductId: " + productId + ", Product version: " + productVersion + " ");
            }

            // Becomes true only when a "#"-style registry location was given but no product key
            // could be read from it. After the key file and registry checks, that case ends the
            // method with NotInstalled.
            var IsProductKeyRegistryPath = false;
            // Unknown is what the method returns when nothing applies. For example, an empty
            // productId, no key files and no registry values fall straight through to the final
            // log with Unknown.
            ComponentInstalledStatus isInstalled = ComponentInstalledStatus.Unknown;
            // Starts as the raw id. The branches below replace it with a product key read from the
            // registry, or with an empty string when that lookup fails.
            string productKey = productId;

            // The contents of the product key need to be parsed if it contains the keyword DRAVEVIO\HMIStudio\common.
            // The string is composed of the following structure - #DRAVEVIO\HMIStudio\common\{Product Version}\Versions.
            // Since the product folder will contain a collection of versions instead of one specific version, The
            // GetProductKeyValueOfPbFromRegistry function should be used to traverse through the collection of product versions
            // to determine the matching product version to the one that will be installed by the setup manager.
            if (!string.IsNullOrEmpty(productId) && productId.Contains(PANELBUILDER_PRODUCTKEY_BASE_PATH))
            {
                // Example: "DRAVEVIO\HMIStudio\common\App\ABRegKey" reads the value "ABRegKey"
                // from HKEY_LOCAL_MACHINE\SOFTWARE\DRAVEVIO\HMIStudio\common\App and uses its
                // trimmed text as the product key.
                if (productId.Contains(DynamicRegKey))
                {   // Product key is provided in the registry
                    productKey = GetProductIdFromRegistry(productId);

                    if (string.IsNullOrEmpty(productKey))
                    {   // Parse the product key from the xml only if the product key is not available in the registry.
                        // Since the registry value gets populated only on first run, there could be scenarios where
                        // only the machine.cong of the application would have been updated. Such invocations will not
                        // be mapped in the AB MainRegistry. In this case, the installChecks is parsed to get the
                        // product key.
                        productKey = GetProductKeyValueOfPBFromRegistry(PANELBUILDER_PRODUCTKEY_BASE_PATH, ref sb);
                    }
                }
                else
                {
                    // The whole id is passed as the path below SOFTWARE. Its Versions list is
                    // searched for the entry that fits productVersion.
                    productKey = GetProductKeyValueOfPBFromRegistry(productId, ref sb);
                }

                // Check for errors in reading the product key from the installCheckID
                // installCheck entry.
                isInstalled = string.IsNullOrEmpty(productKey) ? ComponentInstalledStatus.SystemError : ComponentInstalledStatus.Unknown;
            }
            else if (IsProductKeyRegistryPathProvided(productId))
            {
                productKey = GetProductKeyValueFromRegistry(productKey);

                if (string.IsNullOrEmpty(productKey))
                {
                    // Set the flag to true if the product key is not found in the registry only if
                    // xml contains the registry path in the "installChecks" tag.
                    IsProductKeyRegistryPath = true;
                }
            }

            if (!string.IsNullOrEmpty(productKey))
            {
                sb.AppendLine("Product Key from registry: " + productKey);
            }

            // Check for key file existence before exiting.
            // CheckIfHashedFilesEqual method will return true when the fileHashMap object is empty or isn't assigned a valid value.
            // Hence adding an an extra check "to see if file is available for check by calling the CheckIfFilesAreInstalled function.
            // Compare the version once the hash is verified.
            if (keyFileIdPathColl != null && keyFileIdPathColl.Count > 0)
            {
                // Any missing file or hash mismatch ends the whole check here. On success,
                // compInstalledVersion and _date come from the key files.
                isInstalled = CheckIfFilesAreInstalled(ref sb);

                // Only the three installed states pass. NotInstalled and SystemError are logged
                // and returned immediately, so neither the registry check nor the product check
                // runs.
                if (!IsComponentInstalled(isInstalled))
                {
                    sb.AppendLine(string.Format("Key Files check: Installation status: {0}", isInstalled));
                    PrintLog(sb, headlineLog, isInstalled);
                    return isInstalled;
                }
            }

            // Check keyvalues types prior to checking for valid product versions.
            if (keyAndValueType != null && keyAndValueType.Count > 0)
            {
                // Registry checks run before the product check, so a mismatching value stops the
                // method even when the product itself is registered.
                isInstalled = CheckRegistryValues(keyAndValueType, ref sb);

                if (!IsComponentInstalled(isInstalled))
                {
                    // CheckRegistryValues and CheckRegistryValue only produce NotInstalled as a
                    // non-installed status, so the logged status and the returned status agree.
                    sb.AppendLine(string.Format("[After registry check] Installation status: {0}", ComponentInstalledStatus.NotInstalled));
                    PrintLog(sb, headlineLog, ComponentInstalledStatus.NotInstalled);
                    return isInstalled;
                }
            }

            if (!string.IsNullOrEmpty(productKey))
            {
                // The MSI check runs first. For the fixed-path product key it delegates to
                // CheckIfCodeSysV2_3Installed, which returns Unknown when its registry key is
                // missing.
                isInstalled = CheckIfMSIProductInstalled(productKey, productVersion, isExactVersion, ref sb);

                // InvalidVersionCheckInfo and the three installed states are kept. Unknown,
                // NotInstalled and SystemError are retried against the uninstall registry key,
                // which covers products that were copied rather than installed with an MSI
                // package.
                if (isInstalled == ComponentInstalledStatus.Unknown ||
                    isInstalled == ComponentInstalledStatus.NotInstalled ||
                    isInstalled == ComponentInstalledStatus.SystemError)
                {
                    // Do Product Check against productKEy found in InstallChecks for non MSI register apps.
                    // If the app is installed using File Copying method.
                    isInstalled = CheckNonMSIProductInstalled(productKey, productVersion, isExactVersion, ref sb);
                }

                // When the product check passes, execution continues to the final log, so the
                // returned status is the product check's result.
                if (!IsComponentInstalled(isInstalled))
                {
                    sb.AppendLine(string.Format(" [Using product key MIS or NONMSI] Installation status: {0}", isInstalled));
                    PrintLog(sb, headlineLog, isInstalled);
                    return isInstalled;
                }
            }
            else if (IsProductKeyRegistryPath && string.IsNullOrEmpty(productKey))
            {
                isInstalled = ComponentInstalledStatus.NotInstalled;
                sb.AppendLine(string.Format("Couldn't find product key in registry, Installation status: {0}", ComponentInstalledStatus.NotInstalled));
                PrintLog(sb, headlineLog, isInstalled);
                return isInstalled;
            }

            // Reached when every check that ran reported an installed state, or when a check left
            // Unknown or SystemError. The status of the last check that ran is the one returned.
            sb.AppendLine(string.Format("Installation status: {0}", isInstalled));
            PrintLog(sb, headlineLog, isInstalled);

            return isInstalled;
        }

        /// <summary>
        /// Assert whether the component is installed or not.  ComponentInstalledStatus Enum property.
        /// </summary>
        /// <param name="status"> (long) Current component installation check status for the target system.</param>
        /// <returns>True if the installation check is valid. False if the installation check is invalid.</returns>
        private bool IsComponentInstalled(ComponentInstalledStatus status)
        {
            // OlderVersionInstalled and NewerVersionInstalled count as installed, so callers
            // continue past version differences. Every other status, including Unknown, stops the
            // caller's sequence.
            switch (status)
            {
                case ComponentInstalledStatus.Installed:
                case ComponentInstalledStatus.OlderVersionInstalled:
                case ComponentInstalledStatus.NewerVersionInstalled: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Logging contents from the installation checks.
        /// </summary>
        /// <param name="sb">StringBuilder cache of installation status messages.</param>
        /// <param name="headlineLog">Headline logs.</param>
        /// <param name="installedStatus">Component Installation Status Enum property.</param>
        private void PrintLog(StringBuilder sb, string headlineLog, ComponentInstalledStatus installedStatus)
        {
            // The full buffer is written when the helper setting asks for it or when any step hit
            // an error. Otherwise only the headline and the status are logged.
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
        /// Function to return the productKey of the product from the registry.
        /// </summary>
        /// <param name="productKey">Path to be read in the Local Machine\Software folder</param>
        /// <returns>productKey</returns>
        private string GetProductIdFromRegistry(string productKey)
        {
            try
            {
                // Example: "App\Keys\Code" gives the value name "Code" and the key path
                // "SOFTWARE\App\Keys". An id without any backslash makes Substring throw, which is
                // caught below and yields null.
                string productPath = panelCommonRegPath;
                var productId = productKey.Substring(productKey.LastIndexOf('\\') + 1);
                var keyPath = System.IO.Path.Combine(productPath, productKey.Substring(0, productKey.LastIndexOf('\\')));

                // Registry.GetValue returns null when the key is missing and returns the given
                // default, here also null, when the value is missing. The null-conditional
                // operator then yields null instead of throwing.
                productKey = Registry.GetValue(System.IO.Path.Combine(Registry.LocalMachine.Name, keyPath), productId, null)?.ToString().Trim();
            }
            catch (Exception e)
            {
                // Any failure yields null, so the caller falls back to
                // GetProductKeyValueOfPBFromRegistry, and the full log is forced.
                productKey = null;
                Log.Detailed.LogError(e);
                IsPrintFullLog = true;
            }

            return productKey;
        }


        /// <summary>
        /// Function to return the productKey of the product (Panel Builder).
        /// </summary>
        /// <param name="productKey">Path to be read in the Local Machine\Software folder</param>
        /// <param name="logMessages">String Builder instance to be used for logging the productKey</param>
        /// <returns></returns>
        private string GetProductKeyValueOfPBFromRegistry(string productKey, ref StringBuilder logMessages)
        {
            // productVersion must parse as a Version, or an empty key is returned.
            if (!Version.TryParse(productVersion, out var parsedVersion))
            {
                logMessages.AppendLine("Unable to parse product version: " + productVersion);
                IsPrintFullLog = true;

                return string.Empty;
            }
            // Holds the key of the last examined Versions entry that has a DisplayVersion. It is
            // cleared when that entry is newer than productVersion.
            string foundProductKey = string.Empty;
            string panelBuilderCommonFolderpath = string.Empty;
            string uninstallationPath = string.Empty;
            // The subkey holding the Versions list is read through the 32-bit registry view. The
            // uninstall keys below are opened through Registry.LocalMachine.
            var regView = RegistryView.Registry32;

            string productVersionFolderpath = System.IO.Path.Combine(panelCommonRegPath, productKey);
            uninstallationPath = Uninstallation32BitPath;
            panelBuilderCommonFolderpath = productVersionFolderpath;
            panelBuilderCommonFolderpath = System.IO.Path.Combine(panelBuilderCommonFolderpath, parsedVersion.Major + "." + parsedVersion.Minor);
            logMessages.AppendLine("Get Registry path for Panel Builder: " + panelBuilderCommonFolderpath + ", Installed Version: ");

            try
            {
                // OpenSubKey returns null for a missing subkey. That case skips the loop and falls
                // through to the empty result at the end of the method.
                using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView).OpenSubKey(panelBuilderCommonFolderpath))
                {
                    if (registryKey != null)
                    {
                        // The Versions value must be a multi-string. A missing value makes foreach
                        // throw on null, and another value type fails the cast; both are caught
                        // and return an empty key.
                        foreach (string item in (string[])registryKey.GetValue("Versions"))
                        {
                            // An entry with no "{" gets one prepended, so "ABC}" becomes "{ABC}".
                            // An entry that already contains "{" is used unchanged.
                            string currentKey = item.Contains("{") ? item : item.Insert(0, "{");
                            // Entries whose uninstall key is missing are skipped and leave the
                            // current result untouched.
                            using (RegistryKey uninstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(System.IO.Path.Combine(uninstallationPath, currentKey)))
                            {
                                if (uninstallKey != null)
                                {
                                    var version = uninstallKey.GetValue(DisplayVersion) as string;

                                    // Entries without a DisplayVersion are skipped as well. A
                                    // non-empty DisplayVersion that does not parse makes the
                                    // Version constructor throw, which ends the search with an
                                    // empty key.
                                    if (string.IsNullOrEmpty(version))
                                    {
                                        continue;
                                    }

                                    var regVersion = new Version(version);
                                    foundProductKey = currentKey;

                                    if (parsedVersion.CompareTo(regVersion) == 0)
                                    {
                                        logMessages.Append(string.Format(" {0}", regVersion));
                                        break;
                                    }
                                    else if (parsedVersion.CompareTo(regVersion) == -1)
                                    {
                                        foundProductKey = string.Empty;
                                    }
                                }
                            }
                        }

                        // Without an exact match, the result depends only on the last entry that
                        // had a DisplayVersion: its key if it is not newer than productVersion,
                        // otherwise empty.
                        return foundProductKey;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                IsPrintFullLog = true;

                return string.Empty;
            }

            // Reached when the Major.Minor subkey does not exist.
            return string.Empty;
        }

        /// <summary>
        /// Function to check for matching the target registry value w/ the InstallChecks content
        /// to determine the target setup compoment installation.
        /// </summary>
        /// <param name="keyAndValueType">Collection of registry paths w/ comparison type and expected value.</param>
        /// <param name="logMessages">Installation check status messages.</param>
        /// <returns></returns>
        private ComponentInstalledStatus CheckRegistryValues(Dictionary<string, Tuple<string, string>> keyAndValueType, ref StringBuilder logMessages)
        {
            // Also the result for an empty collection, although CheckIfComponentInstalled only
            // calls this method with at least one entry.
            ComponentInstalledStatus retVal = ComponentInstalledStatus.NotInstalled;
            try
            {
                Object regValue = null;
                //// Scenario: Some keyvalues are of type versioncompare and other types
                //// Action: Do versioncompare from version
                //// Scenario: All the keyvalues are of type Versioncompare.
                //// Action: Do versioncompare from registry.
                //// None of the entries are of type versioncompare
                //// Action: version taken from installchecks will be returned.
                bool valuePopulatedFromRegistry = keyAndValueType.Where(x => x.Value.Item2.Equals("versioncompare", StringComparison.OrdinalIgnoreCase)).Count() == 1;

                // Entries are checked in dictionary order, and the first non-installed result is
                // returned. valuePopulatedFromRegistry is true only when exactly one entry has the
                // versioncompare type; only then may that entry's registry value become the
                // installed version.
                foreach (KeyValuePair<string, Tuple<string, string>> keyValuePair in keyAndValueType)
                {
                    string keyValue = keyValuePair.Key;
                    string expectedValue = keyValuePair.Value.Item1;
                    // Lower-cased so that the case labels in CheckRegistryValue and the
                    // REGTYPE_VERSIONCOMPARE comparison match any input casing.
                    string regType = keyValuePair.Value.Item2.ToLower();

                    // Example: "#LOCAL_MACHINE_SOFTWARE\App\Key\Val" becomes
                    // "HKEY_LOCAL_MACHINE\SOFTWARE\App\Key\Val". Everything up to and including
                    // the first backslash is then dropped, so "SOFTWARE\App\Key\Val" is what gets
                    // passed to RegistryUtility.
                    var regPath = ResolvePlaceholders(keyValue).Trim();
                    if (!string.IsNullOrEmpty(regPath) && regPath.Contains('\\'))
                    {
                        //remove subfolder path
                        regValue = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.RegistryUtility.GetRegistrykeyValueLocalMachineByPath(
                            regPath.Substring(regPath.IndexOf('\\') + 1));
                    }

                    logMessages.Append(string.Format("CheckRegistryValues: {0}, Type: {1}, Value: {2} == {3} => ", keyValue, regType, expectedValue, regValue));
                    // The message is built with Append so that CheckRegistryValue's status, or its
                    // "not found" note, finishes the same log line.
                    retVal = CheckRegistryValue(regValue, regType, expectedValue, ref logMessages);

                    // Stops at the first mismatch. OlderVersionInstalled and NewerVersionInstalled
                    // from a versioncompare entry let the loop continue.
                    if (!IsComponentInstalled(retVal))
                    {
                        return retVal;
                    }
                    else if (valuePopulatedFromRegistry &&
                             regType == REGTYPE_VERSIONCOMPARE &&
                             Version.TryParse(regValue.ToString(), out Version result))
                    {
                        compInstalledVersion = result;
                    }
                }

                // If version is not populated from registry, default it to value from installcheck info
                if (compInstalledVersion == null)
                {
                    // Only fills the version when nothing earlier set it, including an earlier key
                    // file check in the same run. An unparsable compXmlVersion leaves it null.
                    compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : default(Version);
                }

                logMessages.AppendLine(string.Format("Installed version: {0}", compInstalledVersion));
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                IsPrintFullLog = true;
                // Any exception, such as an int or version value that cannot be parsed or an
                // invalid regex, makes the whole registry check NotInstalled. The full log is
                // forced.
                retVal = ComponentInstalledStatus.NotInstalled;
            }

            return retVal;
        }

        /// <summary>
        /// Expands only the "#LOCAL_MACHINE_SOFTWARE" placeholder; paths without a leading "#", and
        /// other placeholder names, come back unchanged. Null or empty input is also returned as
        /// is.
        /// </summary>
        private string ResolvePlaceholders(string regPath)
        {
            if (!string.IsNullOrEmpty(regPath))
            {
                if (regPath.StartsWith(RESOLVE_WITH_CONSTANT_IDENTIFIER))
                {
                    // The placeholder name is the text between "#" and the first backslash. A "#"
                    // path without any backslash makes Substring throw, and CheckRegistryValues
                    // catches that as NotInstalled.
                    var placeHolder = regPath.Substring(1, regPath.IndexOf('\\') - 1);
                    if (placeHolder == LOCAL_MACHINE_SOFTWARE)
                    {
                        regPath = regPath.Replace("#" + LOCAL_MACHINE_SOFTWARE, LOCAL_MACHINE_SOFTWARE_REGPATH);
                    }
                }
            }
            return regPath;
        }

        /// <summary>
        /// Function to check whether the register is equal to the expected value.
        /// </summary>
        /// <param name="regValue">Registry path value contents</param>
        /// <param name="regType">Registry values comparison type</param>
        /// <param name="expectedValue">Expected target registry value.</param>
        /// <param name="logMessages">StringBuilder message cache</param>
        /// <returns></returns>
        internal static ComponentInstalledStatus CheckRegistryValue(object regValue, string regType, string expectedValue, ref StringBuilder logMessages)
        {
            // A null registry value always gives NotInstalled, whatever the type.
            ComponentInstalledStatus retVal = ComponentInstalledStatus.NotInstalled;
            if (regValue != null)
            {
                int result;
                // regType must already be lower case, since the labels are lower-case literals.
                // CheckRegistryValues guarantees this, but other callers of this internal method
                // must do the same.
                switch (regType)
                {
                    // Convert.ToInt32 throws on text that is not a number, so this method throws
                    // and the caller's catch decides the status.
                    case "int": retVal = (Convert.ToInt32(expectedValue) == Convert.ToInt32(regValue)) ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled; break;
                    // Uses Version equality, so every component must match, including missing
                    // ones. Example: expected "2.0" against registry "2.0.0" is NotInstalled,
                    // because the build component is undefined on one side and 0 on the other.
                    case "version": retVal = (Version.Parse(expectedValue) == Version.Parse(regValue.ToString())) ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled; break;
                    case REGTYPE_VERSIONCOMPARE:
                        // If either side does not parse, the break leaves NotInstalled instead of
                        // throwing.
                        if (!(Version.TryParse(expectedValue, out Version expectedVersion) && Version.TryParse(regValue.ToString(), out Version registryVersion)))
                        {
                            break;
                        }

                        // Example: expected "2.0" with registry "2.1" gives a positive result and
                        // NewerVersionInstalled. Registry "1.9" gives OlderVersionInstalled.
                        result = registryVersion.CompareTo(expectedVersion);
                        if (result > 0)
                        {
                            retVal = ComponentInstalledStatus.NewerVersionInstalled;
                        }
                        else if (result < 0)
                        {
                            retVal = ComponentInstalledStatus.OlderVersionInstalled;
                        }
                        else
                        {
                            retVal = ComponentInstalledStatus.Installed;
                        }

                        break;
                    case "regex": // fallthrough
                    case "regexignorecase":
                        // The pattern is compiled on every call, and an invalid pattern throws.
                        // IsMatch finds the pattern anywhere in the value unless the pattern
                        // itself is anchored.
                        var regexOptions = regType.Equals("regexignorecase")
                            ? System.Text.RegularExpressions.RegexOptions.IgnoreCase
                            : System.Text.RegularExpressions.RegexOptions.None;
                        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(expectedValue, regexOptions);
                        if (regEx.IsMatch(regValue.ToString()))
                        {
                            retVal = ComponentInstalledStatus.Installed;
                        }
                        else
                        {
                            retVal = ComponentInstalledStatus.NotInstalled;
                        }

                        break;
                    // Any unrecognised type falls back to an exact, case-sensitive string
                    // comparison of the value's text.
                    default: retVal = (Convert.ToString(expectedValue) == Convert.ToString(regValue)) ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled; break;
                }

                logMessages.AppendLine(retVal.ToString());
            }
            else
            {
                // Uses AppendLine so the caller's half-written "CheckRegistryValues" line is
                // completed in either case.
                logMessages.AppendLine("value is null / not found");
            }

            return retVal;
        }

        /// <summary>
        /// Function to check for installation of the target software, used for MSI install checks.
        /// </summary>
        /// <param name="productCodeToFind">The software id.</param>
        /// <param name="version">The min version string.</param>
        /// <param name="exact">If shall be of the exact version</param>
        /// <param name="logMessages">Installation verification status</param>
        /// <returns>Installation status of the component</returns>
        private ComponentInstalledStatus CheckIfMSIProductInstalled(string productCodeToFind, string version, bool exact, ref StringBuilder logMessages)
        {
            try
            {
                logMessages.AppendLine("CheckIfMSIProduct ProductId: " + productCodeToFind);
                // A version that matches a predefined range pattern skips the plain version
                // validation, because it is compared through CompareVersionRangeResult instead.
                var isVRangePredefPatternTypeMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                // ValidateInstallVersionCheckInfoProvided rejects a version that does not parse
                // and an id that is blank. Such input returns InvalidVersionCheckInfo, which
                // CheckIfComponentInstalled does not retry.
                if (!isVRangePredefPatternTypeMatched && !ValidateInstallVersionCheckInfoProvided(productCodeToFind, version))
                {
                    logMessages.Append(string.Format(", [Invalid version] Installation status: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));

                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                // CodeSys V2.3
                if (string.Equals(productCodeToFind, InstallerUtilities.StrCodesysV23ProductKey))
                {
                    // This one product code is checked through its own fixed registry key instead
                    // of the Windows Installer query.
                    return CheckIfCodeSysV2_3Installed(version, exact, ref logMessages);
                }

                ComponentInstalledStatus isInstalled = ComponentInstalledStatus.Unknown;
                // The returned number is cast to INSTALLSTATE. Only the DEFAULT and ABSENT states
                // go on to read the version and date; any other state leaves Unknown, which makes
                // the caller retry with the non-MSI check.
                INSTALLSTATE state = (INSTALLSTATE)NativeMethods.MsiQueryProductState(productCodeToFind);
                logMessages.Append(string.Format("INSTALLSTATE: {0}", state));
                if (state == INSTALLSTATE.INSTALLSTATE_DEFAULT || state == INSTALLSTATE.INSTALLSTATE_ABSENT)
                {
                    // The size variables are passed by ref to MsiGetProductInfo along with each
                    // buffer. The version buffer holds 32 characters and the date buffer 512.
                    int productVersionSize = 32;
                    StringBuilder productVersion = new StringBuilder(productVersionSize);
                    int installDateSize;
                    StringBuilder installedDate;

                    try
                    {
                        // Get version
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "VersionString", productVersion, ref productVersionSize);

                        // Get install date
                        installDateSize = 512;
                        installedDate = new StringBuilder(installDateSize);
                        NativeMethods.MsiGetProductInfo(productCodeToFind, "InstallDate", installedDate, ref installDateSize);

                        // The install date must be exactly eight digits in yyyyMMdd form. Anything
                        // else, including an empty string, ends the check with SystemError even
                        // when the version is readable.
                        if (!DateTime.TryParseExact(installedDate.ToString(), "yyyyMMdd", null, DateTimeStyles.AssumeLocal, out _date))
                        {
                            logMessages.AppendLine(string.Format("Installation status: {0}. Unable to parse installation date. Date: {1} for the component: {2}",
                                ComponentInstalledStatus.SystemError, installedDate.ToString(), compName));
                            this.IsPrintFullLog = true;

                            return ComponentInstalledStatus.SystemError;
                        }

                        logMessages.Append(", Installdate: " + _date.ToString());
                    }
                    catch (Exception ex)
                    {
                        logMessages.AppendLine(string.Format("[1] Error , return Installation status: {0}", ComponentInstalledStatus.SystemError));
                        Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                        this.IsPrintFullLog = true;

                        return ComponentInstalledStatus.SystemError;
                    }

                    // An unreadable version string also returns SystemError, which
                    // CheckIfComponentInstalled follows with the non-MSI check.
                    if (!Version.TryParse(productVersion.ToString(), out this.compInstalledVersion))
                    {
                        logMessages.AppendLine(string.Format("Installation status: {0}. Unable to parse installed version: {1}", ComponentInstalledStatus.SystemError, compName));
                        this.IsPrintFullLog = true;

                        return ComponentInstalledStatus.SystemError;
                    }

                    // If version is empty, the result stays at the sentinel, so a non-exact check
                    // reports NotInstalled and an exact check does too.
                    var compareVersionResult = NotInstalled;

                    if (!string.IsNullOrEmpty(version))
                    {
                        if (isVRangePredefPatternTypeMatched && compInstalledVersion != null)
                        {
                            // Range patterns compare the parsed Version object. Plain versions go
                            // to VersionComparer.CompareVersionStrings, with the installed string
                            // first, so a positive result means the installed version is newer.
                            compareVersionResult = CompareVersionRangeResult(version, compInstalledVersion);
                        }
                        else if (!string.IsNullOrEmpty(productVersion.ToString()))
                        {
                            compareVersionResult = VersionComparer.CompareVersionStrings(productVersion.ToString(), version);
                        }
                    }

                    logMessages.Append(string.Format(", Compare with version: {0} => Compare result: {1}",
                        isVRangePredefPatternTypeMatched ? compInstalledVersion : (object)productVersion, compareVersionResult));

                    // In exact mode only 0 is accepted, so any other value, including the -2
                    // sentinel, gives NotInstalled.
                    if (exact)
                    {
                        if (compareVersionResult == 0)
                        {
                            isInstalled = ComponentInstalledStatus.Installed;
                        }
                        else
                        {
                            isInstalled = ComponentInstalledStatus.NotInstalled;
                        }
                    }
                    else
                    {
                        // The sentinel test must come before the "< 0" test, because -2 is also
                        // negative.
                        if (compareVersionResult == 0)
                        {
                            isInstalled = ComponentInstalledStatus.Installed;
                        }
                        else if (compareVersionResult == NotInstalled)
                        {
                            isInstalled = ComponentInstalledStatus.NotInstalled;
                        }
                        else if (compareVersionResult > 0)
                        {
                            isInstalled = ComponentInstalledStatus.NewerVersionInstalled;
                        }
                        else if (compareVersionResult < 0)
                        {
                            isInstalled = ComponentInstalledStatus.OlderVersionInstalled;
                        }
                    }
                }

                logMessages.Append(string.Format(", Installation status: {0}", isInstalled));
                return isInstalled;
            }
            catch (Exception ex)
            {
                logMessages.AppendLine(string.Format("[3] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                this.IsPrintFullLog = true;

                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Function to check for installation of the target software, used for NON MSI install checks.
        /// </summary>
        /// <param name="id">Identifier of target software</param>
        /// <param name="version">The target software version</param>
        /// <param name="bExact">Compare the version string w/ the installed version.</param>
        /// <param name="logMessages">Installation verification status</param>
        /// <returns>Installation status of the component</returns>
        private ComponentInstalledStatus CheckNonMSIProductInstalled(string id, string version, bool bExact, ref StringBuilder logMessages)
        {
            // Reads the product's entry under the uninstall key directly, for applications
            // registered there without a Windows Installer product state.
            logMessages.AppendLine("CheckNONIfMSIProduct ProductId: " + id);
            RegistryKey HKLM = Microsoft.Win32.Registry.LocalMachine;
            string versStr = null;

            try
            {
                var isVRangePredefPatternTypeMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                // Applies the same validation as the MSI check, so a blank id or an unparsable
                // non-range version returns InvalidVersionCheckInfo.
                if (!isVRangePredefPatternTypeMatched && !ValidateInstallVersionCheckInfoProvided(id, version))
                {
                    logMessages.Append(string.Format(", [Invalid version] Installation status: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));

                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                }

                string uninstallationKeyPath;
                RegistryKey packageRegistryKey;
                try
                {
                    uninstallationKeyPath = Uninstallation32BitPath;
                    logMessages.AppendLine("Reg path: " + uninstallationKeyPath + id);
                    // The id is appended directly to the uninstall path, for example
                    // "SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{GUID}".
                    packageRegistryKey = HKLM.OpenSubKey(uninstallationKeyPath + id);

                    // A missing entry is a definite NotInstalled, and that becomes the final
                    // status reported by CheckIfComponentInstalled.
                    if (packageRegistryKey == null)
                    {
                        HKLM.Close();
                        logMessages.AppendLine(string.Format("result: NULL return Installation status: {0}", ComponentInstalledStatus.NotInstalled));

                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // The casts to string throw when the values are stored as another registry
                    // type. The catch below turns that into SystemError.
                    versStr = (string)packageRegistryKey.GetValue(DisplayVersion);
                    string installDate = (string)packageRegistryKey.GetValue("InstallDate");
                    if (installDate == null)
                    {
                        logMessages.Append(", InstallDate key in registry null.");
                    }
                    else
                    {
                        logMessages.Append(", Installation date: " + installDate.ToString());
                        // ParseExact throws on any text that is not yyyyMMdd, so a malformed date
                        // gives SystemError. A missing date is only noted in the log.
                        _date = DateTime.ParseExact(installDate.ToString(), "yyyyMMdd", null);
                    }

                    packageRegistryKey.Close();
                    HKLM.Close();
                }
                catch (Exception ex)
                {
                    logMessages.AppendLine(string.Format("[1] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                    Log.Detailed.LogError(ex);
                    this.IsPrintFullLog = true;

                    return ComponentInstalledStatus.SystemError;
                }

                try
                {
                    // A missing DisplayVersion gives a null string, so the constructor throws and
                    // the check returns SystemError.
                    compInstalledVersion = new Version(versStr);
                }
                catch (Exception ex)
                {
                    logMessages.AppendLine(string.Format("[2] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                    Log.Detailed.LogError(ex);

                    return ComponentInstalledStatus.SystemError;
                }

                // The same comparison rules as in CheckIfMSIProductInstalled apply here, with the
                // registry's DisplayVersion as the installed side.
                var compareVersionResult = isVRangePredefPatternTypeMatched ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(versStr, version);

                logMessages.AppendLine(string.Format("Compare with version: {0}, Compare result: {1}",
                    isVRangePredefPatternTypeMatched ? compInstalledVersion : (object)versStr,
                    compareVersionResult));

                ComponentInstalledStatus isInstalled = ComponentInstalledStatus.Unknown;
                // The status mapping is identical to CheckIfMSIProductInstalled, including the
                // sentinel test placed before the "< 0" branch.
                if (bExact)
                {
                    if (compareVersionResult != 0)
                    {
                        isInstalled = ComponentInstalledStatus.NotInstalled;
                    }
                    else
                    {
                        isInstalled = ComponentInstalledStatus.Installed;
                    }
                }
                else
                {
                    if (compareVersionResult == 0)
                    {
                        isInstalled = ComponentInstalledStatus.Installed;
                    }
                    else if (compareVersionResult == NotInstalled)
                    {
                        isInstalled = ComponentInstalledStatus.NotInstalled;
                    }
                    else if (compareVersionResult > 0)
                    {
                        isInstalled = ComponentInstalledStatus.NewerVersionInstalled;
                    }
                    else if (compareVersionResult < 0)
                    {
                        isInstalled = ComponentInstalledStatus.OlderVersionInstalled;
                    }
                }

                logMessages.AppendLine(string.Format("Installation status: {0}", isInstalled));
                return isInstalled;
            }
            catch (Exception ex)
            {
                logMessages.AppendLine(string.Format("[3] Error, return Installation status: {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(ex);
                this.IsPrintFullLog = true;

                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Function to check for installation of the target software of type CodeSys, used for install checks.
        /// </summary>
        /// <param name="version">Minimum version to be compared all the forward versions</param>
        /// <param name="bExact">comparison is exact or not</param>
        /// <param name="logMessages">Installation verification logMessages</param>
        /// <returns>Installation status of the component</returns>
        private ComponentInstalledStatus CheckIfCodeSysV2_3Installed(string version, bool bExact, ref StringBuilder logMessages)
        {
            // Fixed subkey read through CommonUtility.LocalMachine32. Its values ServicePackNumber
            // and InstallDate supply the version and the date.
            const string regCodeSysV2_3 = @"SOFTWARE\3S-Smart Software Solutions GmbH\CoDeSys SetupInfo\V2.3.0";

            try
            {
                logMessages.AppendLine(string.Format("CheckIfCodeSysV2_3Installed version: {0}, exact {1}", version, bExact));
                ComponentInstalledStatus installedStatus = ComponentInstalledStatus.Unknown;
                using (RegistryKey localMachine = CommonUtility.LocalMachine32)
                {
                    using (RegistryKey subKey = localMachine.OpenSubKey(regCodeSysV2_3))
                    {
                        // When the subkey is missing, installedStatus stays Unknown.
                        // CheckIfComponentInstalled then retries the product code with
                        // CheckNonMSIProductInstalled.
                        if (subKey != null)
                        {
                            logMessages.Append(string.Format(", regKey: {0}, Version:{1}", subKey, version));
                            // Path was found
                            string servicePackVersion = (string)subKey.GetValue("ServicePackNumber");
                            string installDateStr = (string)subKey.GetValue("InstallDate");
                            if (installDateStr == null)
                            {
                                logMessages.Append(", Install Date is NULL");
                            }
                            else
                            {
                                _date = DateTime.ParseExact(installDateStr.ToString(), "yyyyMMdd", null);
                                logMessages.Append(string.Format(", InstallDate {0}", _date));
                            }

                            Version inputVersion = null;
                            var isVRangePredefPatternTypeMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
                            if (!isVRangePredefPatternTypeMatched)
                            {
                                try
                                {
                                    // A non-range version must parse after trimming, or the check
                                    // returns InvalidVersionCheckInfo.
                                    inputVersion = new Version(version.Trim());
                                }
                                catch (Exception ex)
                                {
                                    logMessages.AppendLine(string.Format("[1] Error: return {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                                    Log.Detailed.LogError(ex);
                                    this.IsPrintFullLog = true;

                                    return ComponentInstalledStatus.InvalidVersionCheckInfo;
                                }
                            }

                            try
                            {
                                // The installed version is "2.3." followed by ServicePackNumber.
                                // For example, "9" gives 2.3.9, while a missing value gives
                                // "2.3.", which throws and returns SystemError.
                                compInstalledVersion = new Version("2.3." + servicePackVersion);
                            }
                            catch (Exception ex)
                            {
                                logMessages.AppendLine(string.Format("[2] Error: return {0}", ComponentInstalledStatus.SystemError));
                                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                                this.IsPrintFullLog = true;

                                return ComponentInstalledStatus.SystemError;
                            }

                            // A positive result means the installed version is newer than the
                            // required one. For example, 2.3.9 against "2.3.5" gives
                            // NewerVersionInstalled when not exact.
                            int result = isVRangePredefPatternTypeMatched ? CompareVersionRangeResult(version, compInstalledVersion) : compInstalledVersion.CompareTo(inputVersion);
                            logMessages.Append(string.Format(", Compare with version: {0} -- Compare result: {1}", compInstalledVersion, result));
                            if (bExact)
                            {
                                if (result == 0)
                                {
                                    installedStatus = ComponentInstalledStatus.Installed;
                                }
                                else
                                {
                                    installedStatus = ComponentInstalledStatus.NotInstalled;
                                }
                            }
                            else
                            {
                                if (result == 0)
                                {
                                    installedStatus = ComponentInstalledStatus.Installed;
                                }
                                else if (result == NotInstalled)
                                {
                                    installedStatus = ComponentInstalledStatus.NotInstalled;
                                }
                                else if (result > 0)
                                {
                                    installedStatus = ComponentInstalledStatus.NewerVersionInstalled;
                                }
                                else if (result < 0)
                                {
                                    installedStatus = ComponentInstalledStatus.OlderVersionInstalled;
                                }
                            }
                        }
                    }
                }

                logMessages.Append(string.Format(", Installation Status: {0}", installedStatus));
                return installedStatus;
            }
            catch (Exception ex)
            {
                logMessages.AppendLine(string.Format("[3] Error: return {0}", ComponentInstalledStatus.SystemError));
                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                this.IsPrintFullLog = true;

                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Function to check for installation of the target software by comparing their file hash.
        /// </summary>
        /// <param name="logMessages">Verification logMessages.</param>
        /// <returns>Component installation status.</returns>
        private ComponentInstalledStatus CheckIfFilesAreInstalled(ref StringBuilder logMessages)
        {
            string filePath = null;

            // Callers only reach this method with a non-empty collection. The loop below stops at
            // the first file that fails.
            Log.Detailed.Require(keyFileIdPathColl != null);

            try
            {
                // Each key doubles as the expected MD5 hash for the file stored under it.
                foreach (string hashvalue in keyFileIdPathColl.Keys)
                {
                    // A path that cannot be rebased comes back null. File.Exists returns false for
                    // null, so that entry reports NotInstalled.
                    filePath = RebuildPathForKeyFiles(keyFileIdPathColl[hashvalue]);

                    if (!File.Exists(filePath))
                    {
                        logMessages.AppendLine(string.Format("File {0} doesnot exist. Result: {1}", Path.GetFileNameWithoutExtension(filePath), ComponentInstalledStatus.NotInstalled));

                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // HashCheckUtility appends its own messages to the same builder.
                    bool isFileHashed = HashCheckUtility.CheckIfHashedFilesEqual(filePath, HashAlgorithmType.MD5, hashvalue, logMessages);

                    if (!isFileHashed)
                    {
                        logMessages.AppendLine(string.Format("File hash of {0} does not matches. Result: {1}", Path.GetFileNameWithoutExtension(filePath), ComponentInstalledStatus.NotInstalled));

                        return ComponentInstalledStatus.NotInstalled;
                    }

                    // Overwritten on every passing file, so the reported date is the creation time
                    // of the last file checked.
                    _date = File.GetCreationTime(filePath);

                    logMessages.AppendLine(string.Format("File Location: {0}, File Date: {1}", filePath, _date));
                }

                // Key files carry no version of their own, so the component description's version
                // is reported, or null if it does not parse.
                compInstalledVersion = Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : default(Version);

                logMessages.AppendLine(string.Format("Installed Version: {0}", compInstalledVersion));

                return ComponentInstalledStatus.Installed;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Exception during install check of " + compName);
                this.IsPrintFullLog = true;

                return ComponentInstalledStatus.SystemError;
            }
        }

        /// <summary>
        /// Function to rebuild file paths for application with custom install path.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns></returns>
        private string RebuildPathForKeyFiles(string filePath)
        {
            string resultFilePath = filePath;

            try
            {
                // Only paths starting with "." are rebased, and only when a destination product
                // key is set. All other paths are returned unchanged.
                if (filePath.StartsWith(".") && !string.IsNullOrEmpty(this.destinationProductKeyForKeyFiles))
                {
                    resultFilePath = InstallerUtilities.GetInstallationFolderPath(destinationProductKeyForKeyFiles);

                    // Everything from the first backslash onwards is kept. For example,
                    // ".\bin\app.dll" with the folder "C:\Prog\X" becomes "C:\Prog\X\bin\app.dll".
                    // A "." path with no backslash makes Substring throw.
                    resultFilePath = resultFilePath + filePath.Substring(filePath.IndexOf("\\"));
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);

                // Null tells the caller the path could not be built, and the caller then reports
                // that key file as missing.
                return null;
            }

            return resultFilePath;
        }

        /// <summary>
        /// Function to check whether the installationcheck info resource is valid or not.
        /// </summary>
        /// <param name="id">Id of target software</param>
        /// <param name="version">Target software version.</param>
        /// <returns></returns>
        private bool ValidateInstallVersionCheckInfoProvided(string id, string version)
        {
            bool validInstallationCheck = true;

            try
            {
                // The Version is built only to test parsing. A null, empty or malformed version is
                // logged and makes the check invalid.
                Version tempVersion = new Version(version);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                validInstallationCheck = false;
            }

            // Whitespace-only ids also fail, because the id is trimmed first. A null id makes Trim
            // throw, which the callers' catch blocks turn into SystemError.
            if (string.IsNullOrEmpty(id.Trim()) || id.Equals(string.Empty))
            {
                validInstallationCheck = false;
            }

            return validInstallationCheck;
        }

        /// <summary>
        /// Function to verify that the product key is provided in the folder path and not the product GUID.
        /// </summary>
        /// <param name="setUpProductKey">Contents of #folder path</param>
        /// <returns></returns>
        private bool IsProductKeyRegistryPathProvided(string setUpProductKey)
        {
            // Null or empty input gives false. Otherwise only a leading "#" matters.
            return !string.IsNullOrEmpty(setUpProductKey) ? setUpProductKey.StartsWith(panelBuilderRegPathParser) : false;
        }

        /// <summary>
        /// Function to read the target productkey value from the registry where by the setup app is
        /// using fixed reg path to read the productKey
        /// </summary>
        /// <param name="setUpProductKey">Product key folderpath contents from the installCheckID</param>
        /// <returns></returns>
        private string GetProductKeyValueFromRegistry(string setUpProductKey)
        {
            if (IsProductKeyRegistryPathProvided(setUpProductKey))
            {
                // The #folder path may be followed by the name of the value to read, separated by a ";"
                string[] productKeyPathCollection = setUpProductKey.Split(panelBuilderRegPathDelimiter);

                // Example: "#App\Keys;#ProductCode" splits into "#App\Keys" and "#ProductCode".
                // The text after the last "#" in each part gives the key path "App\Keys" and the
                // value name "ProductCode".
                string localProductFolderPathStr = productKeyPathCollection != null ? productKeyPathCollection[0] : string.Empty;
                localProductFolderPathStr = !string.IsNullOrEmpty(localProductFolderPathStr) ? localProductFolderPathStr.Substring(localProductFolderPathStr.LastIndexOf(panelBuilderRegPathParser) + 1) : string.Empty;

                string regValName = productKeyPathCollection != null && productKeyPathCollection.Count() > 1 ? productKeyPathCollection[1] : string.Empty;
                regValName = regValName.Substring(regValName.LastIndexOf(panelBuilderRegPathParser) + 1);

                // Read the registry path to determine the productKey
                string localProductFolderPath = System.IO.Path.Combine(panelCommonRegPath, localProductFolderPathStr);
                string alternatePath = System.IO.Path.Combine(panelCommonRegPath, localProductFolderPathStr);
                // The key is always opened through the 32-bit registry view, below the SOFTWARE
                // prefix.
                var regView = RegistryView.Registry32;

                var productFolderPath = System.Environment.Is64BitOperatingSystem ? alternatePath : localProductFolderPath;
                using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView).OpenSubKey(productFolderPath))
                {
                    if (registryKey != null)
                    {
                        var val = registryKey.GetValue(regValName);
                        // A missing key or a missing value yields an empty string, which
                        // CheckIfComponentInstalled records through IsProductKeyRegistryPath.
                        return val == null ? string.Empty : val.ToString();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Function to check the Exact-Comparison of versions
        /// </summary>
        /// <param name="inputVersionRange">Version to be compared from install Infocheck</param>
        /// <param name="productFoundVersion">Version string which produces the Version Range Check Results(enum Values)</param>
        /// <returns></returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // Maps the range checker's result to the numbers the callers use: MatchedRange gives
            // 0, LessThanRange -1, GreaterThanRange 1. Any other result, or a string that is not a
            // range pattern, gives the NotInstalled sentinel -2.
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                var verMatchResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);
                if (!verMatchResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    if (!verMatchResult.Equals(VersionMatchedResult.LessThanRange))
                    {
                        if (!verMatchResult.Equals(VersionMatchedResult.GreaterThanRange))
                        {
                            return NotInstalled;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return NotInstalled;
            }
        }
    }
}
