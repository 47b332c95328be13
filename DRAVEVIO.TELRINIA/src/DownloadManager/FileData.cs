/*
 * Plain holder for one download's name, local path, link, hash key and byte sizes; HttpDownloader
 * uses FileDownloadedSize as its resume offset.
 */
namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class FileData
    {
        public string Name { get; set; }
        public string FilePathName { get; set; }
        public string FileServerLink { get; set; }
        public ulong FileActualSize { get; set; }
        public ulong FileDownloadedSize { get; set; }
        /// <summary>
        /// for AU downloadedfilehashkeyname/hashkeyname.osarch
        /// </summary>
        public string FileHashKey { get; set; }

    }
}
