namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Class for holding constant strings.
    /// </summary>
    public class Constants
    {
        #region Constants
        public const string RegFolderSoftware = "Software";
        public const string RegDefaultSoftwarePath = @"DRAVEVIO\Automation Builder Setup";
        public const string RegFolderPersonalization = "Personalization";
        public const string AnonymousUserId = "UserId";

        /// <summary>
        /// Format placeholders: {0} is the port and {1} is the version suffix.
        /// </summary>
        internal const string WebServerPortNoKey = "DRAVEVIO.TELRINIA.Scripting.PortNo";
        internal const int WebServerPortNo = 11030;
        internal const string WebServerHealthCheckUrl = "http://127.0.0.1:{0}/AB{1}/status";
        internal const string PythonEditorServerProcessName = "PythonEditorServer";
        internal const string ScriptFolderName = "NodeServer";
        internal const string TemporaryFilesFolder = "Temporary Files";

        internal const string ExecutingAssembly_Setup = "DRAVEVIO_Setup.exe";
        internal const string ExecutingAssembly_InstallationMngr = "Installation Manager.exe";

        /// <summary>
        /// Flag to enable version specific log.
        /// </summary>
        public const string EnableVersionSpecificLog = "EnableVersionSpecificLog";

        /// <summary>
        /// Major.Minor version of the AB release which should have version speceific log.
        /// </summary>
        internal static string SpecificLogVersionSupportedProfile = "2.6";
        /// <summary>
        /// The trailing asterisk is a wildcard in the name pattern.
        /// </summary>
        internal static string AutomationBuilder = "AutomationBuilder*";
        #endregion
    }
}
