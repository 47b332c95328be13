/*
 * Downloads one file from FileDownloadLink into the FileDownloadScope folder with a WebClient, and
 * reports the outcome through FileDownloadStatus and DownloadCompleted, which come from
 * DownloadManagerBase. FileInfoData records the link, hash key, target path and byte counts.
 * Download runs the transfer synchronously and attaches progress and completion handlers that
 * write to the same FileInfoData and status. Any exception thrown inside Download becomes a
 * DownloadFailed status carrying the exception message. A group of private checks can test the
 * link for format and for an authenticated response.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class WebClientDownloader : DownloadManagerBase
    {
        /// <summary>
        /// Full local path of the downloaded file, set only after the transfer has returned and the
        /// file exists on disk.
        /// </summary>
        public string DownloadedFile { get; private set; }
        /// <summary>
        /// Read once, before the transfer starts; when true, Download reports cancellation and
        /// returns without contacting the server.
        /// </summary>
        public bool IsCancelAsyncRequested { get; set; }
        /// <summary>
        /// Stores the link and target folder and creates fresh FileData; nothing is fetched until
        /// Download is called.
        /// </summary>
        public WebClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            FileInfoData = new FileData();
        }

        public void Download(BgWkrProgressModel downloadBgModel, string downloadedFileHashKey = null)
        {
            try
            {
                // The last segment of the link becomes the local name, e.g. a link ending in
                // /files/report.zip gives report.zip.
                string downloadFileName = Path.GetFileName(FileDownloadLink);
                FileInfoData.FileServerLink = FileDownloadLink;
                FileInfoData.FileHashKey = downloadedFileHashKey;

                // When the link yields no name, the temp folder is combined with that empty name.
                string fileCompleteDownloadPath = !string.IsNullOrEmpty(downloadFileName)
                    ? Path.Combine(FileDownloadScope, downloadFileName)
                    : Path.Combine(Path.GetTempPath(), downloadFileName);
                FileInfoData.FilePathName = fileCompleteDownloadPath;

                if (!string.IsNullOrEmpty(FileInfoData.FilePathName))
                {
                    // If a file already sits at the target path, its current length is recorded
                    // before the download begins.
                    if (File.Exists(FileInfoData.FilePathName))
                    {
                        FileInfo fileInfo = new FileInfo(FileInfoData.FilePathName);
                        // Convert.ToUInt32 throws OverflowException for files over uint.MaxValue
                        // bytes (about 4 GB), and the outer catch turns that into DownloadFailed.
                        FileInfoData.FileDownloadedSize = Convert.ToUInt32(fileInfo.Length);
                    }
                }
                using (WebClient webClient = new WebClient())
                {
                    if (IsCancelAsyncRequested)
                    {
                        webClient.CancelAsync();
                        FileDownloadStatus = DownloadStatus.DownloadCanceled;
                        DownloadCompleted("Cancelled");
                        return;
                    }
                    Uri fileAddress = new Uri(FileDownloadLink);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(fileDownloader_DownloadFileCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                    webClient.Credentials = UserNetworkCredential;
                    // DownloadFile blocks until the whole file is written to the target path.
                    webClient.DownloadFile(fileAddress, fileCompleteDownloadPath);
                    while (webClient.IsBusy)
                    {
                    }
                    DownloadedFile = fileCompleteDownloadPath;
                    // Both sizes come from the file on disk, so after success the actual size and
                    // the downloaded size are equal.
                    FileInfoData.FileDownloadedSize = Convert.ToUInt32(new FileInfo(fileCompleteDownloadPath).Length);
                    FileInfoData.FileActualSize = FileInfoData.FileDownloadedSize;
                }
                FileDownloadStatus = DownloadStatus.DownloadCompleted;
                DownloadCompleted("Completed");
            }
            catch (Exception e)
            {
                // A malformed link rejected by new Uri, a network error or a file error all end
                // here.
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                DownloadCompleted(e.Message);
            }
        }

        /// <summary>
        /// Zero counts are ignored, so an event with no data does not overwrite values already
        /// stored.
        /// </summary>
        void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (e.BytesReceived != 0)
            {
                FileInfoData.FileDownloadedSize = Convert.ToUInt32(e.BytesReceived);
            }
            if (e.TotalBytesToReceive != 0)
            {
                FileInfoData.FileActualSize = Convert.ToUInt32(e.TotalBytesToReceive);
            }
        }

        /// <summary>
        /// Error takes precedence over cancellation, and a cancellation reports UserState's text
        /// when one was supplied.
        /// </summary>
        private void fileDownloader_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                DownloadCompleted(e.Error.Message);
                return;
            }
            if (e.Cancelled)
            {
                FileDownloadStatus = DownloadStatus.DownloadCanceled;
                string msg = "Cancelled";
                if (e.UserState != null)
                {
                    msg = e.UserState.ToString();
                }
                DownloadCompleted(msg);
                return;
            }

            FileDownloadStatus = DownloadStatus.DownloadCompleted;
            DownloadCompleted("Completed");
        }

        private bool ValidateUriBeforeDownload(byte[] byteUsername, byte[] bytePwd)
        {
            // && short-circuits, so no request is sent for a malformed link.
            return IsWellFormedUri() && IsResponseReceivedFromUri(byteUsername, bytePwd);
        }

        private bool IsWellFormedUri()
        {
            return Uri.IsWellFormedUriString(FileDownloadLink, UriKind.RelativeOrAbsolute);
        }

        private bool IsResponseReceivedFromUri(byte[] byteUsername, byte[] bytePwd)
        {
            try
            {
                WebRequest request = WebRequest.Create(FileDownloadLink);
                request.Timeout = 100000; //100 secs
                // Credentials arrive as UTF-8 byte arrays and are decoded to strings here.
                request.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(bytePwd));
                request.GetResponse();
                return true;
            }
            catch
            {
                // A timeout after 100 seconds, an HTTP error status or a bad link all make the
                // check return false.
                return false;
            }
        }
    }
}
