namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using System;
    using System.IO;

    /// <summary>
    /// This class is used to store the application default conditions.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// This is the Default Folder path when the Operating System is WinXP or WinServer2003
        /// </summary>
        public const string progDataForXp = @"%ALLUSERSPROFILE%\Application Data";

        /// <summary>
        /// This is the Default Folder path when the Operating System is Windows Vista, WinServer2008, Win7 or WinServer2008 R2
        /// </summary>
        public const string progDataForNewerthanWinXp = @"%ProgramData%";

        /// <summary>
        /// This is the Default Folder path of the Configuration File
        /// </summary>
        public const string DefaultCleanupConfigurationFilePath = @"%ProgramData%\AutomationBuilderInstaller\Uninstallation";

        /// <summary>
        /// Silent Argument Matching String.
        /// </summary>
        public const string SilentArgument = " /s ";

        /// <summary>
        /// This is the process of the Registry Editor
        /// </summary>
        public const string RegistryEditorProcessName = "regedit.exe";

        /// <summary>
        /// This is the name of the folder created for the AutomationBuilder in ProgramData folder
        /// </summary>
        public const string installerDirectoryName = "AutomationBuilderInstaller";

        /// <summary>
        /// This is the name of the xml resource file
        /// </summary>
        public const string cleanUpConfigurationResourceFile = "DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Resources.CleanUpConfiguration.xml";
    }
}
