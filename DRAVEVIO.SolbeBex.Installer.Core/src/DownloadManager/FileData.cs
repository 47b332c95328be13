/*
 * Mutable record describing one download: its name, local path, server link, expected and
 * downloaded byte counts, and an optional hash.
 */
namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    public class FileData
    {
        public string Name { get; set; }
        public string FilePathName { get; set; }
        public string FileServerLink { get; set; }
        public uint FileActualSize { get; set; }
        public uint FileDownloadedSize { get; set; }
        public string FileHashKey { get; set; }

        public FileData()
        {
        }
    }
}
