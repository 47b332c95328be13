/*
 * Holds the install directory as shared static state with a fixed default path that SetInstallDir
 * can replace, alongside two constant file and folder names.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
   public static class ProductInfo
    {
        public const string OfflineInstallXmlFileName = "OfflineInstallationData.xml";
        public const string CustomerPkgDirectoryName = "CustomerPackages";

       public static void SetInstallDir(string installDir)
       {
           _installdir = installDir;
       }

       public static string GetInstallDir
       {
           get { return _installdir; }
       }

       static string _installdir = @"C:\program files\DRAVEVIO";

    }
}
