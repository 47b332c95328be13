namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    using System.IO;
    using System.Linq;

    public static class PackageExtractor
    {
        public static void ExtractABPackage(string srcPackageFilePath, string dstFolderPath)
        {
            // Passes every entry pattern with all subdirectories, so the whole package is
            // unpacked.
            ZipHelper.ExtractCustomExntPackage(
                srcPackageFilePath, 
                "*.*", 
                SearchOption.AllDirectories,
                true, 
                true, 
                dstFolderPath);
        }

        public static void ExtractMultipleABPackages(string srcFolder, string dstFolder)
        {
            // If either folder does not exist, the method returns without extracting anything and
            // without raising an error.
            if (Directory.Exists(srcFolder) && Directory.Exists(dstFolder))
            {
                                /* Recursively retrieve all package files.
                                * All search patterns are case-insensitive. 
                                * In the search pattern, an asterisk (*) matches zero or more characters,
                                * and a question mark (?) matches exactly one character. 
                                */
                var directories = Directory.GetFiles(srcFolder, "*.abpkg", SearchOption.AllDirectories).ToList();
                // Packages are handled one after another, all into the same destination folder; an
                // exception from one package stops the remaining ones.
                directories.ForEach(directoryObj => {
                    VerifySign.ExtractFiles(Path.GetFullPath(directoryObj), dstFolder);
                }); // unzipping the ABPKG files
            }
        }
    }
}
