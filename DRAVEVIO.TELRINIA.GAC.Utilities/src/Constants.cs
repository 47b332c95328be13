namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    public class Constants
    {
        #region Registry Constants

        // Software root in registry
        public const string RegFolderSoftware = "Software";

        // Default software root folder
        public const string RegDefaultSoftwarePath = @"DRAVEVIO\Automation Builder Setup";

        // Personalization key in registry
        public const string RegFolderPersonalization = "Personalization";

        // Anonymous password key in registry which holds personalized and anonymous password in encrypted string
        public const string AnonymousUserId = "UserId";

        #endregion
        #region Web server callibration

        internal const string WebServerPortNoKey = "DRAVEVIO.TELRINIA.Scripting.PortNo";
        internal const int WebServerPortNo = 11030;
        internal const string WebServerHealthCheckUrl = "http://localhost:{0}/status";
        internal const string PythonEditorServerProcessName = "PythonEditorServer_node";
        internal const string ScriptFolderName = "NodeServer";
        internal const string TemporaryFilesFolder = "Temporary Files";

        #endregion
    }
}
