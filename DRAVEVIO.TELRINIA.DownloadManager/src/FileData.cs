/*
 * Holds one file's download record, which DownloadFileValidator reads to check sizes or the hash.
 */
namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class FileData
    {
        #region Public Properties

        public string Name { get; set; }
        public string FilePathName { get; set; }
        public string FileServerLink { get; set; }
        public ulong FileActualSize { get; set; }
        public ulong FileDownloadedSize { get; set; }
        public string FileHashKey { get; set; }

        #endregion Public Properties
    }
}
