/*
 * Keeps one install directory in static state shared by all callers, starting at a fixed default
 * until SetInstallDir replaces it.
 */
namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
	public static class ProductInfo
	{
        private static string _installdir = "C:\\program files\\DRAVEVIO";
        /// <summary>
        /// Stores the argument unchecked, so null or empty comes back from GetInstallDir.
        /// </summary>
        public static void SetInstallDir(string installDir)
		{
			_installdir = installDir;
		}
		public static string GetInstallDir
		{
			get
			{
				return _installdir;
			}
		}

		public const string OfflineInstallXmlFileName = "OfflineInstallationData.xml";
		public const string CustomerPkgDirectoryName = "CustomerPackages";

	}
}
