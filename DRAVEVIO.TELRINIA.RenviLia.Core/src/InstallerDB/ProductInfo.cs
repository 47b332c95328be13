/*
 * Keeps the install directory as a static setting, which is a fixed Program Files path until
 * SetInstallDir replaces it. Also holds constant file and folder names.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    public static class ProductInfo
    {
        private static string _installdir = @"C:\program files\DRAVEVIO";
        /// <summary>
        /// Stores any value unchecked, including null.
        /// </summary>
        public static void SetInstallDir (string installDir)
        {
            _installdir = installDir;
        }

        public static string GetInstallDir
        {
            get {
                return _installdir;
                }
        }

        public const string OfflineInstallXmlFileName = "OfflineInstallationData.xml";
        public const string CustomerPkgDirectoryName = "CustomerPackages";
    }
}
