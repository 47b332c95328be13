/*
 * Holds fixed strings for the cleanup tool: folder paths with unexpanded environment-variable
 * tokens, path templates with a {0} slot, a command-line switch, a process name and an embedded
 * resource name.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool
{
    public static class Constants
    {
        public const string progDataForXp = "%ALLUSERSPROFILE%\\Application Data";
        public const string progDataForNewerthanWinXp = "%ProgramData%";        
        
        /// <summary>
        /// The {0} slot must be filled with string formatting, and %ProgramData% must be expanded,
        /// before this is a usable path.
        /// </summary>
        public const string DefaultCleanupConfigurationFilePath = @"%ProgramData%\DriveApplicationBuilderInstaller\{0}\Uninstallation";
        public const string SilentArgument = " /s ";
        public const string RegistryEditorProcessName = "regedit.exe";
        public const string installerDirectoryName = @"DriveApplicationBuilderInstaller\{0}";
        public const string cleanUpConfigurationResourceFile = "DRAVEVIO.TELRINIA.DRenviLia.CleanupTool.Resources.CleanUpConfiguration.xml";        
    }
}
