namespace DRAVEVIO.TELRINIA.DRenviLia.Utilities
{
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// Class which holds defined constant values.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Command line option name for the profile.
        /// </summary>
        public const string CMDLINE_OPTION_PROFILE = "profile";

        /// <summary>
        /// Config key name of TELRINIA install resumption status XML File.
        /// </summary>
        public static readonly string ConfigKey_Installer_Resume_Status_XMLFILE = "Installer_Resume_Status_XMLFILE";

        /// <summary>
        /// Config Key name of TELRINIA Installer Resumption Status XML File
        /// </summary>
        public static readonly string ConfigKey_Installer_Resume_Status_Uninstall_XMLFILE = "Installer_Resume_Status_Uninstall_XMLFILE";

        /// <summary>
        /// Max retry number.
        /// </summary>
        public const int RETRY_MAX = 3;

        /// <summary>
        /// Retry wait time in Milli Sec.
        /// </summary>
        public const int RETRY_WAIT_MS = 5000;

        /// <summary>
        /// Config key of the Helpful Links Page
        /// </summary>
        public static readonly string ConfigKey_LinksAndInformation = "LinksAndInformation";

        /// <summary>
        /// Command string for command execution succeed.
        /// </summary>
        public const string CommandExecutionSuccessPrefixString = "CommandExecutionSuccess";

        /// <summary>
        /// Command string for command execution reboot required
        /// </summary>
        public const string CommandExecutionSuccessShutdownPrefixString = "CommandExecutionSuccessShutdown";

        /// <summary>
        /// Command string for command execution failed.
        /// </summary>
        public const string CommandExecutionFailurePrefixString = "CommandExecutionFailed";

        /// <summary>
        /// Command string for Component Manager initialized.
        /// </summary>
        public const string ComponentManagerInitialized = "ComponentInitialized";

        /// <summary>
        /// Command string for Component Manager Initialization failed.
        /// </summary>
        public const string ComponentManagerInitializeFailure = "ComponentInitializeFailed";

        /// <summary>
        /// Command string for Component Manager initialization failed but reinitialize.
        /// </summary>
        public const string ComponentManagerInitializeFailureButRetry = "ComponentInitializeFailedButRetry";

        /// <summary>
        /// Global Event Handle Open instance name for TELRINIA Installer exit.
        /// </summary>
        public static readonly string ABGlobalEventHandleInstanceName = "DriveApplicationBuilderSetup";

        /// <summary>
        /// Application Executable Name
        /// </summary>
        public static readonly string ConfigKey_ApplicationName = "ApplicationName";

        /// <summary>
        /// Application Executable Name to search for in End User Logs.
        /// </summary>   
        public static readonly string ConfigKey_ApplicationExecutable = "ApplicationExecutable";

        /// <summary>
        /// Environment Variable Name to Set
        /// </summary>
        public static readonly string ConfigKey_Env_Variable_To_Set = "Env_Variable_To_Set";

        /// <summary>
        /// Environment Variable Name to Set For Win-XP Machines.
        /// </summary>
        public static readonly string ConfigKey_Env_Variable_To_Set_WinXp = "Env_Variable_To_Set_WinXp";

        /// <summary>
        /// Components Download Scope
        /// </summary>
        public static readonly string ConfigKey_Components_DownloadScope = "Components_DownloadScope";

        /// <summary>
        /// Custom Registry Sub-Key Name
        /// </summary>
        public static readonly string ConfigKey_CustomRegistrysubKeyName = "CustomRegistrysubKeyName";

        /// <summary>
        /// Custom Registry Entries
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries = "CustomRegistryEntries";

        /// <summary>
        /// Custom Registry Entries Installer
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries_Installer = "CustomRegistryEntries_Installer";

        /// <summary>
        /// Custom Registry 64-bit Entries
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries64 = "CustomRegistryEntries64";

        /// <summary>
        /// Custom Folders
        /// </summary>
        public static readonly string ConfigKey_Custom_Folders = "Custom_Folders";

        /// <summary>
        /// Support Email
        /// </summary>
        public static readonly string ConfigKey_SupportEmail = "SupportEmail";

        /// <summary>
        /// Body Email
        /// </summary>
        public static readonly string ConfigKey_BodyEmail = "BodyEmail";

        /// <summary>
        /// Proxy Authentication Settings
        /// </summary>
        public static readonly string ConfigKey_EnableProxyConfigAndAuthSetting = "EnableProxyConfigAndAuthSetting";

        /// <summary>
        /// Proxy Test Type
        /// </summary>
        public static readonly string ConfigKey_ProxyTestType = "ProxyTestType";

        /// <summary>
        /// Specific Action Key
        /// </summary>
        public static readonly string ConfigKey_SpecificAction = "SpecificAction";

        /// <summary>
        /// TELRINIA Installer Folder
        /// </summary>
        public static readonly string ConfigKey_InstallerFolder = "InstallerFolder";

        /// <summary>
        /// Application Process Names for identifying application running.
        /// </summary>
        public static readonly string ConfigKey_ApplicationProcessNames = "ApplicationProcessNames";

        /// <summary>
        /// Version Check XML File
        /// </summary>
        public static readonly string ConfigKey_VersionCheckXMLFile = "VersionCheckXMLFile";

        /// <summary>
        /// Status XML File
        /// </summary>
        public static readonly string ConfigKey_Installer_Status_XMLFILE = "Installer_Status_XMLFILE";

        /// <summary>
        /// Retry Attempts for File Delete and Such Operations
        /// </summary>
        public static readonly string ConfigKey_NoOfAllowedRetryForFileOperations = "NoOfRetriesAllowed_ForFailedFileOperations";

        /// <summary>
        /// Delay Between Retry Attempts for File Delete and Such Operations.
        /// </summary>
        public static readonly string ConfigKey_DelayBetweenFailedFileOperations = "DelayBetweenRetries_ForFailedFailedFileOperations";

        /// <summary>
        /// GUID to identify silent package manager tasks which we register and maintain.
        /// </summary>
        public static readonly Guid SilentPackageManagerComponentID = new Guid("{D871EC8E-A812-4F76-8B4F-F0E186B8088A}");

        /// <summary>
        /// Exit command string for Component Manager.
        /// </summary>
        public static string ExitCommand = "Exit";

        /// <summary>
        /// The installer product key
        /// </summary>
        public static readonly string ConfigKey_ImProductKey = "InstallationManagerProductKey";

        /// <summary>
        /// The section old installer product keys
        /// </summary>
        public static readonly string ConfigKey_SectionOldImProductKeys = "OldInstallationManagerProductKeys";

        /// <summary>
        /// process name for Silent Package Manager
        /// </summary>
        public static readonly string ProcessName_DRAVEVIOSilentPackageManager = "DRAVEVIOSilentPackageManager";

        /// <summary>
        /// The license manager component guid
        /// </summary>
        public static readonly Guid LicenseManagerComponentID = new Guid("{66913E61-8D46-4A10-AC45-08D8A221EAC5}");

        /// <summary>
        /// The product name
        /// </summary>
        public static readonly string ProductName = "ProductName";

        /// <summary>
        /// The Release Node version of the application.
        /// </summary>
        public const string AB_RELEASENOTES_VERSION = "AB_ReleaseNotes_Version";

        /// <summary>
        /// The Release Note URL of the application.
        /// </summary>
        public const string AB_RELEASENOTES_URL = "AB_ReleaseNotes_URL";

        /// <summary>
        /// Define the Release Note version file
        /// </summary>
        public const string RELEASE_NOTE_VERSION_FILE = "ReleaseNotesVersionFile";

        /// <summary>
        /// Define the Options Descriptions key
        /// </summary>
        public const string OPTION_DESCRIPTIONS = "OptionDescriptions";

        /// <summary>
        /// TELRINIA installer description XML schema style sheet.
        /// </summary>
        public static readonly XNamespace DAEINSTALLER_DESCRIPTION_STYLESHEET = "http://schemas.example/installer/XML%20Descriptions/Installer_Description_StyleSheet";
    }
}
