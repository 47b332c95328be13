/*
 * Collects the static helpers the installer uses for four jobs: deciding whether earlier installs
 * must be removed, locating and versioning installed products, writing its own version values to
 * the registry, and deleting leftover files and folders. Installed state comes from the Windows
 * Uninstall registry keys and from Windows Installer product information, while the versions to
 * compare come from an XML version file and app settings read through Utility.
 * CheckIfUninstallActionNeeded combines CheckIfPlatformOrImIsInstalled with a major-version
 * comparison, and the folder and executable helpers build on GetInstallationFolderPath. The delete
 * helpers pass every path through ResolveEnvironmentVariablesInString before touching the disk.
 * Cleanup lists and certificate hash values are held in private static arrays and tables, which
 * are exposed through copying or lazily built properties.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using Microsoft.Win32;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;


namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    public static class InstallerUtilities
    {
        #region constants

        /// <summary>
        /// The same product code is repeated literally inside the cleanup registry paths and folder
        /// list below, so changing it here does not change those entries.
        /// </summary>
        public const string strCodesysV23ProductKey = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}";
        public const string ProductID = "{EAA47290-8EB0-45CE-9ACA-CF8822D8DAAF}";
        /// <summary>
        /// CheckIfProductInstalled, GetInstalledProductVersion and GetValueOfInstalledProduct read
        /// this key on 32-bit Windows, where each product has a subkey named by its product code.
        /// </summary>
        private const string UNINSTALREGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// On 64-bit Windows the same methods read this Wow6432Node view instead, where uninstall
        /// entries of 32-bit installers appear. Entries kept only in the native 64-bit Uninstall
        /// key are not seen there.
        /// </summary>
        private const string UNINSTALREGISTRYROOT64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Each of these array properties returns a Clone of its private array, so a caller can
        /// change the returned array without altering the list that later calls receive. The copy
        /// is shallow, but string elements cannot be changed anyway.
        /// </summary>
        public static string[] CodesysFilesToBedeleted
        {
            get { return (string[])codesysFilesToBedeleted.Clone(); }
        }

        public static string[] CodesysfoldersToBedeleted 
        {
            get { return (string[])codesysfoldersToBedeleted.Clone(); }
        } 

        public static string[] ProcessesToBeStoppedBeforeUninstall
        {
            get { return (string[])processesToBeStoppedBeforeUninstall.Clone(); }
        } 

        public static string[] CodesysRegistryKeys32ToBeDeleted
        {
            get { return (string[])codesysRegistryKeys32ToBeDeleted.Clone(); }
        }

        public static string[] CodeSysRegistryKeys64ToBeDeleted
        {
            get { return (string[])codeSysRegistryKeys64ToBeDeleted.Clone(); }
        }

        #endregion

        #region enums

        /// <summary>
        /// This is the result of CheckIfPlatformOrImIsInstalled. "Platform" means a key from
        /// KNOWN_PRODUCTKEYS has an Uninstall entry, and "Im" means one of the configured
        /// installation manager product codes has one.
        /// </summary>
        public enum PlatfomOrImInstalled
        {
            PlatformInstalled,
            InstallationManaerInstalled,
            BothInstalled,
            None
        }

        /// <summary>
        /// Result of check if the maintaenace tool throws error about incompatibility. 
        /// </summary>
        public enum MaintanaceToolCompatibility
        {
            Compatible,
            Incompatible,
            /// <summary>
            /// This value is returned when the compatible version read from the version XML file
            /// cannot be parsed as a Version, before the installed version is looked at.
            /// </summary>
            FailedToFind
        }

        #endregion

        #region STATIC_DETAILS_FOR_MSI

        /// <summary>
        /// These paths are computed once, when the class is first initialized, from
        /// Utility.GetDocPath. If that call throws, the type initializer fails and later uses of
        /// the class's static members throw TypeInitializationException.
        /// </summary>
        public static readonly string DocFolder = Utility.GetDocPath();
        public static readonly string UncheckedOptionModifyStyleSheetPath = Utility.GetCombinedPath(DocFolder, "StyleSheets\\UncheckedOptionSetModify.xsl");
        public static readonly string CheckedOptionModifyStyleSheetPath = Utility.GetCombinedPath(DocFolder, "StyleSheets\\CheckedOptionSetModify.xsl");
        public static readonly string EliminateOptionWithNoComponentsSsPath = Utility.GetCombinedPath(DocFolder, "StyleSheets\\EliminateEmptyOptionNodes.xsl");
        public static readonly string CheckedOptionSetStyleSheetPath = Utility.GetCombinedPath(DocFolder, "StyleSheets\\CheckedOptionSet.xsl");

        #endregion

        #region Message Box display GUIDs

        public const string ABPLATFORMPRODUCTKEY = "{39B46923-A213-49EE-AD16-8E546BA78967}";
        public const string CBP23OlderVersionProductKey = "{6224CD4D-84DA-4519-974C-18EA7E3D7533}";
        public const string ZENON_PRODUCTKEY = "{D46F403D-07B9-48A5-AA70-6D1B40312A8A}";
        public const string LinaroToolchainComponentID = "{8F6F8211-DD74-43AA-819D-C0B38C49C900}";
        public const string ZenonBuildUpdateComponentID = "{71A493F2-48D6-48FF-8311-D35EE144E7AD}";
        public const string TK503_504_6_5_CompId = "{063657E4-F602-4613-8F15-9618C1BB0F4E}";
        public const string ZenonEditorCompId = "{465C3DD9-2EF6-44CB-B0FC-C6F0A5861341}";
        public const string CodesysCompId = "{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}";
        public const string GatewayDriverCompId = "{C315F15A-00F5-44AA-A3D6-5B7CB90203A1}";
        public const string WINTRUST_ACTION_GENERIC_VERIFY_V2 = @"{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";

        #region InstallationManager add-in GUIDs
        public const string InstallationManagerComponentId = @"A1FC4087-766A-4EE4-9CFE-71F0EF065CE3";
        #endregion

        /// <summary>
        /// Maps product codes to display names. GetInstallationFolderPath uses it only for log
        /// text, and CheckIfPlatformOrImIsInstalled uses its keys as the full set of platform
        /// product codes.
        /// </summary>
        public static readonly Dictionary<string, string> KNOWN_PRODUCTKEYS = new Dictionary<string, string>()
        {
            { InstallerUtilities.ABPLATFORMPRODUCTKEY, "Drive Application Builder Platform 1.0" }
        };

        #region Codesys OPC Server
        public const string CodesyOpcServer2_3_ComponentID = @"FBB3CE17-4EA8-4ED6-9ED4-DEC669D881A4";
        #endregion

        #endregion

        #region STATIC_ARRAYS_FOR_MSI

        #region codesys cleanup details
        // Please do not update this aray by using strings.
        // Its failing to delete properly
        private static readonly string[] codeSysRegistryKeys64ToBeDeleted = {
                                                                         @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}",
                                                                         @"HKEY_LOCAL_MACHINE\SOFTWARE\3S-Smart Software Solutions GmbH",
                                                                         @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\3S-Smart Software Solutions GmbH",
                                                                         @"HKEY_CURRENT_USER\Software\3S-Smart Software Solutions GmbH"
                                                                     };

        /// <summary>
        /// Targets the same entries as the 64-bit list but without the Wow6432Node paths.
        /// </summary>
        private static readonly string[] codesysRegistryKeys32ToBeDeleted ={
                                                                         @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}",
                                                                         @"HKEY_LOCAL_MACHINE\SOFTWARE\3S-Smart Software Solutions GmbH",
                                                                         @"HKEY_CURRENT_USER\Software\3S-Smart Software Solutions GmbH"
                                                                     };

        private static readonly string[] processesToBeStoppedBeforeUninstall =  { "GatewayService", "ServiceControl", "Gateway", "GatewaySysTray" };

        /// <summary>
        /// On 64-bit Windows, ResolveEnvironmentVariablesInString rewrites %ProgramFiles% in these
        /// entries to %ProgramFiles(x86)%, so only the literal C:\Program Files entries reach the
        /// native Program Files folder. Where both forms name the same folder, DeleteFolders still
        /// returns true for the second one because a missing folder counts as success.
        /// </summary>
        private static readonly string[] codesysfoldersToBedeleted = {  
                                                                        @"%ProgramFiles%\3S Software\CODESYS V2.3",
                                                                        @"%ProgramFiles%\3S Software\3S Licensing Manager",
                                                                        @"C:\Program Files\3S Software\CODESYS V2.3",
                                                                        @"C:\Program Files\3S Software\3S Licensing Manager",
                                                                        @"%ProgramFiles%\InstallShield Installation Information\{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}"
                                                                     };

        /// <summary>
        /// Uses the same pairing of %ProgramFiles% and literal C:\Program Files paths as the folder
        /// list, but for single files.
        /// </summary>
        private static readonly string[] codesysFilesToBedeleted = {
                                                                        @"%ProgramFiles%\3S Software\VersionInfo.exe",
                                                                        @"%ProgramFiles%\3S Software\VersionInfo.txt",
                                                                        @"C:\Program Files\3S Software\VersionInfo.exe",
                                                                        @"C:\Program Files\3S Software\VersionInfo.txt"
                                                                    };

        public const string CleanUpToolExeName = "DRAVEVIO.SolbeBex.Installer.CleanupTool.exe";

        #endregion

        #region SPM details

        /// <summary>
        /// GetSilentPackageManagerExePath checks these codes in order, and the first one with a
        /// known install location wins.
        /// </summary>
        public static string[] PRODUCTKEYS_FOR_SPM = new string[] { ABPLATFORMPRODUCTKEY };

        #endregion

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Builds one line of text from cells, padding each cell except the last with dots so that
        /// the next cell starts at the running total of cellLength. Example: texts {"Name","OK"}
        /// with lengths {8,5} give "Name " padded to "Name..." (8 characters), then "OK " with no
        /// padding, so the result is "Name...OK ". A cell longer than its width gets no dots and
        /// pushes the next cell right, but that cell's dots still stop at the running total.
        /// </summary>
        public static string TabbedOutput(string[] cellTexts, int[] cellLength)
        {
            StringBuilder sbOutput = new StringBuilder();
            int totalLength = 0;
            // cellLength must hold at least as many entries as cellTexts, or the indexing throws
            // IndexOutOfRangeException.
            for (int x = 1; x <= cellTexts.Count(); x = x + 1)
            {
                totalLength += cellLength[x - 1];
                sbOutput.Append(cellTexts[x - 1]);
                sbOutput.Append(' ');
                while (sbOutput.Length < totalLength)
                {
                    if (x < cellTexts.Count())
                        sbOutput.Append('.');
                    else
                        break;
                }
            }
            return sbOutput.ToString();
        }

        #region Functions to check if a uninstall is required

        /// <summary>
        /// This function identifies what kind of products are installed in the system.
        /// </summary>
        /// <returns>
        /// Whether an uninstall of the installed products is needed
        /// </returns>
        public static IsUninstallActionNeeded CheckIfUninstallActionNeeded()
        {
            // Decision order: with DAB installed and the installation manager present (alone or
            // with the platform), the major version decides when it differs. DAB alone, or nothing
            // installed at all, means an older install must be removed. In every other case an
            // installed CBP means removal, and only then is no uninstall needed.
            PlatfomOrImInstalled platformImInstalledState = CheckIfPlatformOrImIsInstalled();
            Boolean DABInstalled = Utility.CheckIfABInstalled();

            #region Handle Cases
            if (DABInstalled)
            {
                if (platformImInstalledState == PlatfomOrImInstalled.BothInstalled || platformImInstalledState == PlatfomOrImInstalled.InstallationManaerInstalled)
                {
                    PrevVersionInstallStatusDAB PrevVersionState = CheckIfPrvVrsnNeedsTobeUninstalled();
                    if (PrevVersionState == PrevVersionInstallStatusDAB.MajorLower)
                        return IsUninstallActionNeeded.UninstallNeededInstalledLower;
                    else if (PrevVersionState == PrevVersionInstallStatusDAB.MajorHigher)
                        return IsUninstallActionNeeded.UninstallNeededInstalledHigher;

                }
            }

            // DAB present with neither the platform nor the installation manager is treated as an
            // older install to remove, with no version comparison.
            if (DABInstalled == true && platformImInstalledState == PlatfomOrImInstalled.None)
            {
                return IsUninstallActionNeeded.UninstallNeededInstalledLower;
            }
            else if (platformImInstalledState == PlatfomOrImInstalled.None)
            {
                if (DABInstalled == true)
                {
                    PrevVersionInstallStatusDAB PrevVersionState = CheckIfPrvVrsnNeedsTobeUninstalled();
                    if (PrevVersionState == PrevVersionInstallStatusDAB.MajorLower)
                        return IsUninstallActionNeeded.UninstallNeededInstalledLower;
                    else if (PrevVersionState == PrevVersionInstallStatusDAB.MajorHigher)
                        return IsUninstallActionNeeded.UninstallNeededInstalledHigher;
                }
                else
                {
                    // With neither group installed and no DAB, the result is still
                    // UninstallNeededInstalledLower.
                    return IsUninstallActionNeeded.UninstallNeededInstalledLower;
                }
            }

            // Reached when only the platform is installed, or when the installation manager is
            // present and DAB is either absent or has the same major version as the latest. An
            // installed CBP still forces the lower-version uninstall.
            if (Utility.CheckIfCBPInstalled())
                return IsUninstallActionNeeded.UninstallNeededInstalledLower;

            return IsUninstallActionNeeded.UninstallNotNeededinstalledEqual;
            #endregion
        }

        /// <summary>
        /// check if the previous versions needs to be uninstalled.
        /// </summary>
        /// <returns></returns>
        private static PrevVersionInstallStatusDAB CheckIfPrvVrsnNeedsTobeUninstalled()
        {
            Version latestVersion, DABVersion;
            // The latest version comes from the version XML file next to the running executable,
            // named in app settings, and the installed version is the ProductVersion value read
            // through RegistryUtility. Only the Major parts are compared: installed 2.5 against
            // latest 3.0 gives MajorLower, while 3.9 against 3.0 gives MajorEqual.
            bool latestVersionFileAvailable =
                Version.TryParse(
                    Utility.GetreleasedVersion(Path.Combine(Application.StartupPath,
                                                          Utility.GetValueFromAppSettings(
                                                              Constants.ConfigKey_VersionCheckXMLFile))),
                    out latestVersion);

            bool versionDetected = Version.TryParse(
                RegistryUtility.GetValueFromLocalMachine(
                    "ProductVersion"), out DABVersion);
            if ((versionDetected) && (latestVersionFileAvailable))
            {
                if (DABVersion.Major < latestVersion.Major)
                    return PrevVersionInstallStatusDAB.MajorLower;
                else if (DABVersion.Major > latestVersion.Major)
                    return PrevVersionInstallStatusDAB.MajorHigher;
                else
                    return PrevVersionInstallStatusDAB.MajorEqual;
            }

            // If either version is missing or cannot be parsed, the result is MajorEqual, so a
            // failed read does not ask for an uninstall through this check.
            return PrevVersionInstallStatusDAB.MajorEqual;
        }

        #endregion

        #region SET AND CHANGE REGISTRIES

        /// <summary>
        /// Expands %VAR% references in a path and trims invalid path characters from both ends. A
        /// string without '%' is returned unchanged, and a null input throws NullReferenceException
        /// at Contains.
        /// </summary>
        public static string ResolveEnvironmentVariablesInString(string inputUnresolvedString)
        {
            string resultantString = inputUnresolvedString;
            if (resultantString.Contains("%"))
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    resultantString = Environment.ExpandEnvironmentVariables(resultantString);
                    resultantString = resultantString.Trim(System.IO.Path.GetInvalidPathChars());
                }
                else
                {// 64 bit system
                    // On 64-bit Windows the text up to and including the last '%' is compared,
                    // ignoring case, with %CommonProgramFiles%, %ProgramFiles% and %System%. On a
                    // match, "(x86)" is inserted before that last '%'. Example: in
                    // "%ProgramFiles%\App\a.txt" the last '%' is at index 13, the prefix
                    // "%ProgramFiles%" matches, and the string becomes
                    // "%ProgramFiles(x86)%\App\a.txt" before expansion.
                    int lastPercentIndex = resultantString.LastIndexOf("%");
                    string subStringBeforeLastPercent = resultantString.Substring(0, lastPercentIndex + 1);
                    string unresolvedStringStep1;
                    // A path holding more than one variable, such as "%ProgramFiles%\%X%\a", does
                    // not match, because the prefix then spans all of them. Such a path is
                    // expanded without the (x86) rewrite.
                    if (String.Equals(subStringBeforeLastPercent.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                        || String.Equals(subStringBeforeLastPercent.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                        || String.Equals(subStringBeforeLastPercent.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                    //to support ALMGenericInstaller.dll that has wrong path.
                    {
                        unresolvedStringStep1 = resultantString.Substring(0, lastPercentIndex) + "(x86)%" + resultantString.Substring(lastPercentIndex + 1, resultantString.Length - lastPercentIndex - 1);

                    }
                    else
                    {
                        unresolvedStringStep1 = resultantString;
                    }

                    resultantString = Environment.ExpandEnvironmentVariables(unresolvedStringStep1);
                    resultantString = resultantString.Trim(System.IO.Path.GetInvalidPathChars());
                }
            }

            return resultantString;
        }

        /// <summary>
        /// This function finds the location where an installed product is installed
        /// </summary>
        /// <param name="productCode">product code of the product</param>
        /// <returns>
        /// The path of the installed product 
        /// </returns>
        public static string GetInstallationFolderPath(string productCode)
        {
            // The description is used only in the log messages below. FirstOrDefault on a missing
            // key yields a default pair whose Value is null, which becomes "Unknown".
            KeyValuePair<string, string> pair = KNOWN_PRODUCTKEYS.FirstOrDefault(x => x.Key == productCode);
            string productDescription = (pair.Value == null) ? "Unknown" : pair.Value;

            int requiredBufferSize = 1024;
            StringBuilder sbReturnBuffer = new StringBuilder(requiredBufferSize);

            sbReturnBuffer.Clear();
            // MsiGetProductInfo fills the buffer and reports a length through the ref argument. On
            // ERROR_MORE_DATA that argument holds the length needed, so the code enlarges the
            // buffer and makes the call exactly once more.
            NativeMethods.MSI_ERROR result = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), "InstallLocation", sbReturnBuffer, ref requiredBufferSize);

            if (result == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
            {
                //installation location obtained from local machine
                return sbReturnBuffer.ToString();
            }
            else if (result == NativeMethods.MSI_ERROR.ERROR_MORE_DATA)
            {
                // Example: if the first call reports 1500 characters needed, the capacity becomes
                // 3000, which leaves room for the second call.
                requiredBufferSize = requiredBufferSize * 2; //double the buffer size
                sbReturnBuffer.Capacity = requiredBufferSize;
                //now call the function with the proper buffer size
                result = (NativeMethods.MSI_ERROR)NativeMethods.MsiGetProductInfo(productCode.ToString(), "InstallLocation", sbReturnBuffer, ref requiredBufferSize);
                // If the second call also fails, nothing is logged and the method returns null.
                if (result == NativeMethods.MSI_ERROR.ERROR_SUCCESS)
                {
                    //installation location obtained from local machine
                    return sbReturnBuffer.ToString();
                }
            }
            else
            {
                // An unknown product is logged as not installed and any other error code as a
                // general failure; both cases end in null.
                if (result == NativeMethods.MSI_ERROR.ERROR_UNKNOWN_PRODUCT)
                    Log.Detailed.LogInformation("Product '" + productDescription + "' with Product ID: " + productCode + " is not installed");
                else
                    Log.Detailed.LogInformation("Failed to get the installation folder path for Product '" + productDescription + "' ID: " + productCode);
            }

            return null;
        }

        /// <summary>
        /// This function gets the profiles folder of CBP installation
        /// </summary>
        /// <returns>
        /// The profiles folder path on success else null
        /// </returns>
        public static string GetCBPProfilesFolder()
        {
            // ProductKey resolves to ABPLATFORMPRODUCTKEY, so the CBP folder helpers and
            // GetCodesysPackageManagerExePath all start from the platform's install location. A
            // null or empty lookup result makes them return null.
            string cbpInstallFolder = GetInstallationFolderPath(InstallerUtilities.ProductKey);
            if (String.IsNullOrEmpty(cbpInstallFolder))
                return null;

            return Path.Combine(cbpInstallFolder, "Profiles");
        }

        /// <summary>
        /// This function gets the Common folder of CBP installation
        /// </summary>
        /// <returns>
        /// The Common folder path on success else null
        /// </returns>
        public static string GetCBPCommonFolder()
        {
            string cbpInstallFolder = GetInstallationFolderPath(InstallerUtilities.ProductKey);
            if (String.IsNullOrEmpty(cbpInstallFolder))
                return null;

            return Path.Combine(cbpInstallFolder, "Common");
        }

        /// <summary>
        /// This function gets the path of the application executable, followed by
        /// the profile argument when a profile name is given
        /// </summary>
        /// <param name="profileName">Profile name to open</param>
        /// <returns>
        /// The executable path, with any profile argument, on success
        /// </returns>
        public static string GetExecutablePath(string profileName)
        {
            // Null from GetCBPCommonFolder is logged here and passed on as null.
            string cbpCommonFolder = GetCBPCommonFolder();
            if (String.IsNullOrEmpty(cbpCommonFolder))
            {
                Log.Detailed.LogInformation("Failed to get Common folder");
                return null;
            }
            // The executable name comes from app settings and is joined to the Common folder. When
            // a profile is added, its name is wrapped in double quotes so a name with spaces stays
            // one argument. For example, "My Line" adds --Profile="My Line", so the result is a
            // command line, not a bare file path.
            string exeCommand = Path.Combine(cbpCommonFolder, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationExecutable));
            if (!String.IsNullOrEmpty(profileName))
            {
                // When a profile name is given, the profile argument is appended to the
                // executable path.
                exeCommand += String.Format(CultureInfo.CurrentUICulture, " --Profile=\"{0}\"", profileName);
            }
            return exeCommand;
        }

        /// <summary>
        /// This function gets the path of DRAVEVIOSilentPackageManager.exe from which 
        /// the exe can run
        /// </summary>
        /// <returns>
        /// The path of DRAVEVIOSilentPackageManager.exe on success
        /// </returns>
        public static string GetSilentPackageManagerExePath()
        {
            string spmInstallFolder = null;
            foreach (string aPkgKey in PRODUCTKEYS_FOR_SPM)
            {
                spmInstallFolder = GetInstallationFolderPath(aPkgKey);
                if (!String.IsNullOrEmpty(spmInstallFolder))
                    break;
            }
            // Unlike the other lookups here, a failure returns string.Empty instead of null, so
            // callers need IsNullOrEmpty rather than a null check.
            if (String.IsNullOrEmpty(spmInstallFolder))
                return string.Empty;

            return Path.Combine(spmInstallFolder, @"Common\DRAVEVIOSilentPackageManager.exe");
        }

        /// <summary>
        /// This function gets the path of CODESYS PackageManager.exe from which 
        /// the exe can run
        /// </summary>
        /// <returns>
        /// The path of CODESYS PackageManager.exe on success
        /// </returns>
        public static string GetCodesysPackageManagerExePath()
        {
            // The returned path is built but not checked for existence; the same holds for
            // GetNotepadExePath below.
            string cbpInstallFolder = GetInstallationFolderPath(InstallerUtilities.ProductKey);
            if (String.IsNullOrEmpty(cbpInstallFolder))
                return null;

            return Path.Combine(cbpInstallFolder, @"Common\PackageManager.exe");
        }

        /// <summary>
        /// This function gets the path of Notepad.exe 
        /// the exe can run
        /// </summary>
        /// <returns>
        /// The path of Notepad.exe on success
        /// </returns>
        public static string GetNotepadExePath()
        {
            return Path.Combine(Environment.SystemDirectory, @"notepad.exe");
        }

        /// <summary>
        /// This function writes the version of the application to registry.
        /// The version and build number needs to be empty during start of installation.
        /// The version and build number will be set on the completion of the installation.
        /// </summary>
        /// <param name="version">version to set in registry</param>
        /// <param name="buildNumber">build number to write</param>
        /// <param name="releaseLabel">Release label of the build </param>
        /// <param name="installedEdition">Installed drive composer edition.</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool SetDriveApplicationBuilderVersion(string version, string buildNumber, string releaseLabel, string installedEdition)
        {
            try
            {
                Log.Detailed.LogInformation("Writing {0} Log To registry with version: {1} and Buildnumber: {2}", InstallerProductResources.ToolName, version, buildNumber);
                // The key path comes from app settings, adjusted by GetFilePathWithMajorVersion,
                // and is opened writable in the 32-bit registry view. If the key does not exist,
                // it is created with read/write access to the whole subtree.
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)), true);
                if (key == null)
                {
                    Log.Detailed.LogInformation("adding subkey");
                    key = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)),RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                // All four values are written as REG_SZ strings.
                key.SetValue("ProductVersion", version, RegistryValueKind.String);
                key.SetValue("Build", buildNumber, RegistryValueKind.String);
                //the registry value is null in the case of migration and upgrade
                if (releaseLabel == null)
                    releaseLabel = string.Empty;
                // SetValue throws ArgumentNullException for a null value, which is why
                // releaseLabel is replaced above. A null installedEdition is not replaced, so it
                // ends in the catch and returns false after ProductVersion, Build and ReleaseLabel
                // have already been written.
                key.SetValue("ReleaseLabel", releaseLabel, RegistryValueKind.String);
                key.SetValue("InstalledEdition", installedEdition, RegistryValueKind.String);
                key.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including missing rights to write under HKEY_LOCAL_MACHINE, is
                // logged and turned into false instead of being rethrown.
                Log.Detailed.HandleException("Failed to set the product version in registry", ex);
                Log.Detailed.LogInformation("Failed to set the product version in registry");
                return false;
            }
        }

        /// <summary>
        /// This function writes the platform version to registry.
        /// </summary>
        /// <param name="platformVersion">version to set in registry</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool SetPlatformVersion(string platformVersion)
        {
            try
            {
                // Writes into the same key as SetDriveApplicationBuilderVersion and creates it
                // when missing. Only PlatformVersion is written, so other values already in that
                // key stay as they are.
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)), true);
                if (key == null)
                {
                    key = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)), RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                key.SetValue("PlatformVersion", platformVersion, RegistryValueKind.String);
                key.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to set the product version in registry", ex);
                Log.Detailed.LogInformation("Failed to set the product version in registry");
                return false;
            }
        }

        #endregion

        #region DELETE FILES AND DIRECTORIES

        /// <summary>
        /// Delete the folder given in the input string. Line breaks
        /// in the input are removed before the path is resolved.
        /// </summary>
        /// <param name="folderToDelete"> folder that needs to be deleted.</param>
        /// <returns></returns>
        public static Boolean DeleteFolders(string folderToDelete)
        {

            try
            {
                // On Windows XP, %ProgramData% is rewritten to the All Users Application Data path
                // before expansion; DeleteFile does the same.
                if (Utility.checkIfWindowsXp())
                    folderToDelete = folderToDelete.Replace(@"%ProgramData%", @"%ALLUSERSPROFILE%\Application Data");

                // Surrounding whitespace is trimmed before expansion. A path that ends up empty,
                // or names no existing folder, still returns true.
                folderToDelete = ResolveEnvironmentVariablesInString(folderToDelete.Trim().Replace(Environment.NewLine, string.Empty));
                Log.Detailed.LogInformation("Trying to delete folder: {0}", folderToDelete);
                if (!String.IsNullOrEmpty(folderToDelete))
                {
                    DirectoryInfo folderToDeleteDI = new DirectoryInfo(folderToDelete);
                    if (folderToDeleteDI.Exists)
                    {
                        //Sometimes the codesys settings folder and programfiles folder has some hidden or readonly files.
                        //Installer is failing to uninstall these codesys files.  The codesys files are removed before
                        //removing the give folder.
                        foreach (var file in folderToDeleteDI.GetFiles("*.*", SearchOption.AllDirectories))
                        {
                            // Resetting attributes to Normal clears ReadOnly, which would
                            // otherwise make FileInfo.Delete throw UnauthorizedAccessException.
                            file.Attributes = FileAttributes.Normal;
                            file.Delete();
                        }
                        // Only the root folder's attributes are reset before the recursive
                        // Delete(true), which then removes the emptied subfolders.
                        folderToDeleteDI.Attributes = FileAttributes.Normal;
                        folderToDeleteDI.Delete(true);
                    }
                }
                return true;
            }
            catch
            {

                // Any exception, whether from expansion, enumeration or deletion, is reported as
                // false, and files removed before the failure stay removed.
                Log.Detailed.LogInformation("Error while deleting folder: {0}", folderToDelete);
                return false;
            }
        }


        /// <summary>
        /// Delete the file that is given in the input string.
        /// </summary>
        /// <param name="filePath"> file that needs to be deleted.</param>
        /// <returns></returns>
        public static Boolean DeleteFile(string filePath)
        {

            try
            {
                if (Utility.checkIfWindowsXp())
                    filePath = filePath.Replace(@"%ProgramData%", @"%ALLUSERSPROFILE%\Application Data");

                filePath = ResolveEnvironmentVariablesInString(filePath.Trim().Replace(Environment.NewLine, string.Empty));
                Log.Detailed.LogInformation("Trying to delete file: {0}", filePath);
                if (!String.IsNullOrEmpty(filePath))
                {
                    FileInfo fileToDeleteFI = new FileInfo(filePath);
                    if (fileToDeleteFI.Exists)
                    {
                        Utility.DeleteFileWithRetry(fileToDeleteFI, true);
                    }
                }
                // A missing file counts as success, the same as in DeleteFolders.
                return true;
            }
            catch
            {
                // The log line carries no path, and any exception yields false.
                Log.Detailed.LogInformation("Error while deleting file ");
                return false;
            }
        }

        #endregion

        #region methods to know if the platform or IM is installed

        public static PlatfomOrImInstalled CheckIfPlatformOrImIsInstalled()
        {
            // The platform counts as installed when any key of KNOWN_PRODUCTKEYS has an Uninstall
            // entry.
            bool platformInstalled = CheckIfProductInstalled(KNOWN_PRODUCTKEYS.Keys.ToList());

            // The installation manager codes are the older ones from the config section, plus the
            // current one from app settings when it is set. Finding any one of them counts as
            // installed.
            List<string> ProductKeysToCheck = Utility.GetConfigSection(Constants.ConfigKey_SectionOldImProductKeys);

            string imProductKey = Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
            if (!String.IsNullOrEmpty(imProductKey))
            {
                ProductKeysToCheck.Add(imProductKey);
            }

            bool imInstalled = CheckIfProductInstalled(ProductKeysToCheck);

            // Mapping: platform only gives PlatformInstalled, installation manager only gives
            // InstallationManaerInstalled, both give BothInstalled, and neither gives None.
            if (platformInstalled && !imInstalled)
            {
                return PlatfomOrImInstalled.PlatformInstalled;
            }
            else if (imInstalled)
            {
                if (platformInstalled)
                {
                    return PlatfomOrImInstalled.BothInstalled;
                }
                else
                {
                    return PlatfomOrImInstalled.InstallationManaerInstalled;
                }
            }
            else
            {
                return PlatfomOrImInstalled.None;
            }
        }

        /// <summary>
        /// This function is used to check if any of the productos  specified are installed in the system
        /// </summary>
        /// <param name="productKeys">GUIDs of product codes against which the installation needs to made</param>
        /// <returns></returns>
        public static bool CheckIfProductInstalled(List<string> productKeys)
        {
            // A null or empty list returns false. Otherwise the codes are checked in order, and
            // the first one found ends the loop with true.
            if (productKeys != null && productKeys.Count > 0)
            {
                foreach (string productKey in productKeys)
                {
                    if (CheckIfProductInstalled(productKey)) //if any single product is installed return true
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This function is used to check if the product specified is installed in the system
        /// </summary>
        /// <param name="productKey">GUID of the product code against which the installation needs to made</param>
        /// <returns></returns>
        public static bool CheckIfProductInstalled(string productKey)
        {
            // The whole test is whether the product code's subkey exists under the Uninstall root;
            // none of its values are read. An empty code or a registry error gives false.
            if (!String.IsNullOrEmpty(productKey))
            {
                string registryRoot = UNINSTALREGISTRYROOT;
                try
                {
                    if (Environment.Is64BitOperatingSystem)
                        registryRoot = UNINSTALREGISTRYROOT64;

                    if (Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, productKey)) != null)
                    {
                        return true;
                    }
                }
                catch
                {
                    Log.Detailed.LogInformation("Error while finding if a product is installed");
                    return false;
                }

            }
            return false;
        }

        #endregion

        #region methods to find IM compatibilty with DCI

        /// <summary>
        /// This function compares the version of DCI with the version of 
        /// installation manager that has been identified
        /// </summary>
        /// <returns>
        /// MaintanaceToolCompatibility.Incompatible if the installation manager version found is more than drive composer required limit
        /// </returns>
        public static MaintanaceToolCompatibility IsMaintananceToolCompatible()
        {
            // Incompatible is returned only when the compatible version from the version XML file
            // is greater than the installed installation manager version. Example: compatible 2.1
            // with installed 2.0.5 gives CompareTo > 0 and Incompatible, while installed 2.1 or
            // 3.0 gives Compatible.
            Version compatibleVersion;
            if (Version.TryParse(InstallerUtilities.GetCompatibleversion(), out compatibleVersion))
            {
                Version InstalledImVersion;
                // If the installed version cannot be read or parsed, for example when no Uninstall
                // entry exists for the configured code, the result is Compatible.
                if (Version.TryParse(GetInstalledProductVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey)), out InstalledImVersion))
                {
                    if (compatibleVersion.CompareTo(InstalledImVersion) > 0)
                        return MaintanaceToolCompatibility.Incompatible;
                }
            }
            else
            {
                return MaintanaceToolCompatibility.FailedToFind;
            }
            return MaintanaceToolCompatibility.Compatible;
        }

        /// <summary>
        /// Gets the version of installation manager that DCI is compatible with
        /// </summary>
        /// <returns></returns>
        private static string GetCompatibleversion()
        {
            // The version file sits in the installer folder named in app settings, under the
            // common application data folder. Its path is adjusted by GetFilePathWithMajorVersion
            // before the XPath query runs.
            return Utility.StringQueryXpathFromXml(Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                 Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder),
                 Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile))));

        }
        #endregion

        #region methods to get properties of installed products

        /// <summary>
        /// This fucntions gets the current version of the product from registry
        /// </summary>
        /// <param name="productKey">Produc tKey against which to check registry</param>
        /// <returns>version displayed in product registry on success else null </returns>
        public static string GetInstalledProductVersion(string productKey)
        {
            string productversion = null;
            string registryRoot = UNINSTALREGISTRYROOT;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                    registryRoot = UNINSTALREGISTRYROOT64;

                RegistryKey productRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, productKey));
                if (productRegistry != null)
                {
                    // A missing DisplayVersion value makes ToString throw on null, and the catch
                    // logs this and returns null, as it does for a missing product subkey.
                    productversion = productRegistry.GetValue("DisplayVersion").ToString();
                }
                else
                {
                    Log.Detailed.LogInformation("There was an error while getting product version{0}failed to find display version for product with key {1}", Environment.NewLine, productKey);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("There was an error while getting product version{0}{1}", Environment.NewLine, ex.Message);
            }

            return productversion;
        }

        /// <summary>
        /// This fucntions gets the value of the registry entry specified in valueName
        /// </summary>
        /// <param name="productKey">product key against which to check registry</param>
        /// <param name="valueName">registry entry to find</param>
        /// <returns>value in product registry on success else null </returns>
        public static string GetValueOfInstalledProduct(string productKey, string valueName)
        {
            // Works like GetInstalledProductVersion, but for any value name. A DWORD value comes
            // back as its decimal text, and a missing value or key gives null.
            string productValue = null;

            string registryRoot = UNINSTALREGISTRYROOT;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                    registryRoot = UNINSTALREGISTRYROOT64;

                RegistryKey productRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, productKey));
                if (productRegistry != null)
                {
                    productValue = productRegistry.GetValue(valueName).ToString();
                }
                else
                {
                    Log.Detailed.LogInformation("There was an error while getting product version{0}failed to find display version for product with key {1}", Environment.NewLine, productKey);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("There was an error while getting product version{0}{1}", Environment.NewLine, ex.Message);
            }

            return productValue;
        }

        /// <summary>
        /// This fucntion retrieves the list of Options files.
        /// </summary>
        /// <returns>All options files</returns>
        public static IList<string> GetOptionsFiles(string packageDirectory)
        {
            // Returns null both when the directory does not exist and when the search fails, but
            // an empty list when the directory exists without .OptionDesc files. Callers must
            // handle all three cases.
            try
            {
                //if there are no platform options return
                if (!Utility.IsDirectoryExists(packageDirectory))
                    return null;

                return Directory.GetFiles(packageDirectory, "*.OptionDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
            }
            return null;
        }



        /// <summary>
        /// Product key of the platform
        /// </summary>
        /// <returns></returns>
        public static string ProductKey
        {
            // Alias of ABPLATFORMPRODUCTKEY, used by the CBP folder and executable helpers above.
            get { return InstallerUtilities.ABPLATFORMPRODUCTKEY; }
        }

        /// <summary>
        /// This is the GUID for CBP 2.3.x
        /// </summary>
        /// <returns></returns>
        public static string CBP23VersionProductKey
        {
            get { return InstallerUtilities.CBP23OlderVersionProductKey; }

        }
        #endregion

        #region Cert/Thumbprint Details

        public const string localCertificateName = "CN=DABCertDRAVEVIO"; // DAB external release Cert
        public const string endUserCertificateName = "CN=DRAVEVIO Example Ltd, OU=Example Unit, O=DRAVEVIO Example Ltd, L=Example City, C=CH"; // end user cert
        /// <summary>
        /// These four constants are both the keys of Hash and the names that AddingAllKeysToList
        /// looks up.
        /// </summary>
        public const string ASCIIAcceptedCertifcateHashKeyInternal = "ASCIIAcceptedCertifcateHashKeyInternal";
        public const string ASCIIAcceptedCertifcateHashKeyExternal = "ASCIIAcceptedCertifcateHashKeyExternal";
        public const string ASCIIAcceptedCertifcateHashKeyExternal_Old = "ASCIIAcceptedCertifcateHashKeyExternal_Old";
        public const string ASCIIVDAcceptedCertifcateHashKeyExternal = "ASCIIVDAcceptedCertifcateHashKeyExternal";
        private static Hashtable _hash;
        public static Hashtable Hash
        {
            get
            {
                // The table is built lazily on first access with four entries, one per key
                // constant. Its values are stored as given, and nothing here converts them.
                if (_hash == null)
                {
                    _hash = new Hashtable
                    {
                        #region Keys
                        {ASCIIAcceptedCertifcateHashKeyInternal, "33333244433731383730363731434432433339443138303437434338303346354343463435414535"},
                        {ASCIIAcceptedCertifcateHashKeyExternal, "44423943374143394137333234384138373432384231433837313146374242444631333538364539"},
                        {ASCIIAcceptedCertifcateHashKeyExternal_Old, "34303738393836343242363531324334453234443533343735343537393636374233384641463638"},
                        {ASCIIVDAcceptedCertifcateHashKeyExternal, "32453846323138323446313539423537394431423736314636353433444234383142423444304343"},
                        #endregion
                    };
                }
                return _hash;
            }
        }

        private static List<string> _checkThumbprintKey;
        public static List<string> CheckThumbprintKey
        {
            get
            {
                // The list is created empty on first access. Assigning null through the setter
                // makes the next read create a fresh empty list.
                if (_checkThumbprintKey == null)
                {
                    _checkThumbprintKey = new List<string>();
                }
                return _checkThumbprintKey;
            }
            set { _checkThumbprintKey = value; }
        }

        /// <summary>
        /// Appends the Hash value of each of the four keys, in fixed order, to CheckThumbprintKey.
        /// The list is not cleared, so each further call adds the same four values again as
        /// duplicates.
        /// </summary>
        public static void AddingAllKeysToList()
        {
            try
            {
                if (Hash.ContainsKey(ASCIIAcceptedCertifcateHashKeyInternal))
                    InstallerUtilities.CheckThumbprintKey.Add(Hash[ASCIIAcceptedCertifcateHashKeyInternal].ToString());
                if (Hash.ContainsKey(ASCIIAcceptedCertifcateHashKeyExternal))
                    InstallerUtilities.CheckThumbprintKey.Add(Hash[ASCIIAcceptedCertifcateHashKeyExternal].ToString());
                if (Hash.ContainsKey(ASCIIAcceptedCertifcateHashKeyExternal_Old))
                    InstallerUtilities.CheckThumbprintKey.Add(Hash[ASCIIAcceptedCertifcateHashKeyExternal_Old].ToString());
                if (Hash.ContainsKey(ASCIIVDAcceptedCertifcateHashKeyExternal))
                    InstallerUtilities.CheckThumbprintKey.Add(Hash[ASCIIVDAcceptedCertifcateHashKeyExternal].ToString());
            }
            catch(Exception ex)
            {
                Log.Detailed.LogInformation("Error in AddingAllKeysToList",ex.Message);
            }
        }


        /// <summary>
        /// Reads the input as consecutive two-character decimal numbers and turns each into a byte,
        /// then into the char with that code. Example: "6566" splits into "65" and "66" and yields
        /// "AB". A chunk that is not a decimal number makes Convert.ToByte throw, and the catch
        /// logs it and returns the empty string.
        /// </summary>
        private static string ConvertAsciiToChar(string _asciiValue)
        {
            string hexvalue = "";
            int count = 0;
            try
            {
                IEnumerable<string> hexasciivalues = SplitStringToByteArray(_asciiValue, 2);
                byte[] Hexvalues = new byte[hexasciivalues.Count()];
                foreach (string _string in hexasciivalues)
                {
                    Hexvalues[count] = System.Convert.ToByte(_string);
                    count++;
                }
                foreach (byte _hexvalue in Hexvalues)
                {
                    char tempvalue = System.Convert.ToChar(_hexvalue);
                    hexvalue = hexvalue + tempvalue;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error in ConvertAsciiToChar", ex.Message);
            }
            return hexvalue;
        }

        /// <summary>
        /// Splits the string to a byte array
        /// </summary>
        /// <param name="str"></param>
        /// <param name="chunkSize"></param>
        /// <returns></returns>
        private static IEnumerable<string> SplitStringToByteArray(string str, int chunkSize)
        {
            // Integer division sets the chunk count, so for length 5 and size 2 only the chunks at
            // 0 and 2 are taken and the last character is dropped. ToArray materializes the
            // result, so repeated Count calls do not rerun Substring.
            return Enumerable.Range(0, str.Length / chunkSize)
                .Select(i => str.Substring(i * chunkSize, chunkSize)).ToArray();
        }

        #endregion


        #endregion
    }
}
