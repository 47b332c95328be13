namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Xml.Linq;

    /// <summary>
	/// Constant Class
	/// </summary>
    public static class Constants
    {
        /// <summary>
        /// The key used for the application name in configurator file.
        /// </summary>
        public static readonly string ConfigKey_ApplicationName = "ApplicationName";

        /// <summary>
        /// The key used for the file format to set env variable to installer folder path in configurator file.
        /// </summary>
        public static readonly string ConfigKey_Env_Variable_To_Set = "Env_Variable_To_Set";

        /// <summary>
        /// The key used for the file format to set env variable to installer folder path for Windows XP in configurator file.
        /// </summary>
        public static readonly string ConfigKey_Env_Variable_To_Set_WinXp = "Env_Variable_To_Set_WinXp";

        /// <summary>
        /// The key used for the components download scope in configurator file.
        /// </summary>
        public static readonly string ConfigKey_Components_DownloadScope = "Components_DownloadScope";

        /// <summary>
        /// The constant key used to access custom registry path in configurator file.
        /// </summary>
        public static readonly string ConfigKey_CustomRegistrysubKeyName = "CustomRegistrysubKeyName";

        /// <summary>
        /// The constant key used to access custom registry entries in configurator file.
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries = "CustomRegistryEntries";

        /// <summary>
        /// The constant key used to access custom registry entries of installer in configurator file.
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries_Installer = "CustomRegistryEntries_Installer";
        /// <summary>
        /// The constant key used to access custom registry entries of 64bit in configurator file.
        /// </summary>
        public static readonly string ConfigKey_CustomRegistryEntries64 = "CustomRegistryEntries64";

        /// <summary>
        /// The constant key for custom folder structure in configurator file.
        /// </summary>
        public static readonly string ConfigKey_Custom_Folders = "Custom_Folders";

        /// <summary>
        /// The key used to get the support email address from the DC file
        /// </summary>
        public static readonly string ConfigKey_SupportEmail = "SupportEmail";

        /// <summary>
        /// The key used to get the email body setting from the DC file
        /// </summary>
        public static readonly string ConfigKey_BodyEmail = "BodyEmail";

        /// <summary>
        /// This flag is set if the content is linked to proxy settings and auth settings,which will be added to the Download Headers
        /// </summary>
        public static readonly string ConfigKey_EnableProxyConfigAndAuthSetting = "EnableProxyConfigAndAuthSetting";

        /// <summary>
        /// This flag is to find whether the requested action from the args is specific to product, then the check for updates is not required. 
        /// </summary>
        public static readonly string ConfigKey_SpecificAction = "SpecificAction";
        /// <summary>
        /// The key used to access the installer folder path in the configurator file
        /// </summary>
        public static readonly string ConfigKey_InstallerFolder = "InstallerFolder";

        /// <summary>
        /// The constant key used to access the application executable name from the configurator file.
        /// </summary>
        public static readonly string ConfigKey_ApplicationExecutable = "ApplicationExecutable";

        /// <summary>
        /// The constant key used to access the application process names from the configurator file.
        /// </summary>
        public static readonly string ConfigKey_ApplicationProcessNames = "ApplicationProcessNames";

        /// <summary>
        /// The constant key used to access the version check xml fiel name from the configurator file.
        /// </summary>
        public static readonly string ConfigKey_VersionCheckXMLFile = "VersionCheckXMLFile";

        /// <summary>
        /// The constant key used to access the check for updates status xml file name used for managing the
        /// installer execution status.
        /// </summary>
        public static readonly string ConfigKey_Installer_Status_XMLFILE = "Installer_Status_XMLFILE";

        /// <summary>
        /// The constant key used to access the resume status xml file name used for managing the
        /// installer execution status at this level of CBE.
        /// </summary>
        public static readonly string ConfigKey_Installer_Resume_Status_XMLFILE = "Installer_Resume_Status_XMLFILE";

        /// <summary>
        /// The constant key used to access the uninstall resume status xml file name used for managing the
        /// installer execution status after Uninstallation is done . 
        /// </summary>
        public static readonly string ConfigKey_Installer_Resume_Status_Uninstall_XMLFILE = "Installer_Resume_Status_Uninstall_XMLFILE";

        /// <summary>
        /// The constant key used to access no of retries allowed for failed file operations
        /// </summary>
        public static readonly string ConfigKey_NoOfAllowedRetryForFileOperations = "NoOfRetriesAllowed_ForFailedFileOperations";

        /// <summary>
        /// The constant key used to access delay between retries for failed file operations
        /// </summary>
        public static readonly string ConfigKey_DelayBetweenFailedFileOperations = "DelayBetweenRetries_ForFailedFailedFileOperations";

        /// <summary>
        /// The key used to access the links and related information, accessed from Info window
        /// </summary>
        public static readonly string ConfigKey_LinksAndInformation = "LinksAndInformation";

        /// <summary>
        /// The constant key used to get the proxy test type from configurator file
        /// </summary>
        public static readonly string ConfigKey_ProxyTestType = "ProxyTestType";        
        
        /// <summary>
        /// The key used for the IM product key
        /// </summary>
        public static readonly string ConfigKey_ImProductKey = "InstallationManagerProductKey";

        /// <summary>
        /// The key used for the old IM product keys to be uninstalled
        /// </summary>
        public static readonly string ConfigKey_SectionOldImProductKeys = "OldInstallationManagerProductKeys";

        /// <summary>
        /// The process name of the Silent Package manager.
        /// </summary>
        public static readonly string ProcessName_DRAVEVIOSilentPackageManager = "DRAVEVIOSilentPackageManager";

        /// <summary>
        /// The key used to access the product name from the configurator file.
        /// </summary>
        public static readonly string ProductName = "ProductName";

        /// <summary>
        /// The constant name used for checking the global event for application.
        /// </summary>
        public static readonly string ABGlobalEventHandleInstanceName = "DriveApplicationBuilderSetup";
        
        /// <summary>
        /// The Silent Package Manager Component GUID.
        /// </summary>
        public static readonly Guid SilentPackageManagerComponentID = new Guid("{D871EC8E-A812-4F76-8B4F-F0E186B8088A}");
        
        /// <summary>
        /// The other commands strings
        /// </summary>
        public static string ExitCommand = "Exit";
      
		/// <summary>
		/// The license Manager Component GUID.
		/// </summary>
		public static readonly Guid LicenseManagerComponentID = new Guid("{66913E61-8D46-4A10-AC45-08D8A221EAC5}");

        /// <summary>
        /// Command execution process completion messages
        /// </summary>
        public const string CommandExecutionSuccessPrefixString = "CommandExecutionSuccess";
        /// <summary>
        /// The names in this group differ only in their endings. If these are matched by prefix,
        /// Success also matches SuccessShutdown, so the longer name must be tested first.
        /// </summary>
        public const string CommandExecutionSuccessShutdownPrefixString = "CommandExecutionSuccessShutdown";
        public const string CommandExecutionFailurePrefixString = "CommandExecutionFailed";

        /// <summary>
        /// Status set when component manager initialized by Setup.
        /// </summary>
        public const string ComponentManagerInitialized = "ComponentInitialized";

        /// <summary>
        /// Status set when component manager cannot be initialized by Setup.
        /// </summary>
        public const string ComponentManagerInitializeFailure = "ComponentInitializeFailed";

        /// <summary>
        /// Status set when component manager initialize failed.
        /// </summary>
        public const string ComponentManagerInitializeFailureButRetry = "ComponentInitializeFailedButRetry";
        /// <summary>
        /// These names for release notes are key names, not the values themselves.
        /// </summary>
        public const string AB_RELEASENOTES_VERSION = "AB_ReleaseNotes_Version";
        public const string AB_RELEASENOTES_URL = "AB_ReleaseNotes_URL";
        public const string RELEASE_NOTE_VERSION_FILE = "ReleaseNotesVersionFile";

        /// <summary>
        /// The Namespace used by the Description.xml File of the Installer
        /// </summary>
        public static readonly XNamespace DAEINSTALLER_DESCRIPTION_STYLESHEET
            = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";

        /// <summary>
        /// String Collection helper to get descriptions for different options in CBP, used in in SmartHelp
        /// </summary>
        public const string OPTION_DESCRIPTIONS = "OptionDescriptions";

        /// <summary>
        /// Constants used in the installation framework to read command line options 
        /// </summary>
        public const string CMDLINE_OPTION_PROFILE = "profile";

        /// <summary>
        /// The Constant Retry Max.
        /// </summary>
        public const int RETRY_MAX = 3;

        /// <summary>
        /// The Constant Retry Wait Milli-seconds.
        /// </summary>
        public const int RETRY_WAIT_MS = 5000;

    }
}
