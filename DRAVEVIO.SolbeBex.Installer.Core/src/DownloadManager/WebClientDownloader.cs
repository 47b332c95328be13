/*
 * Downloads one file synchronously with WebClient into the scope folder, under the last segment of
 * the link, and records the link, hash key, local path and sizes in FileInfoData. Every path out
 * of Download sets FileDownloadStatus and then calls DownloadCompleted once, with "Completed",
 * "Cancelled", a validation message or an exception message. When a hash key is given, the file is
 * checked after it is written, and a mismatch deletes it. The two event handlers map WebClient
 * progress and completion onto the same size fields and status. The private helpers check a link
 * by probing it with a web request that uses credentials given as UTF-8 bytes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    /// <summary>
    /// Downloads a file through WebClient and checks its hash afterwards if a hash key is given.
    /// </summary>
    public class WebClientDownloader : DownloadManagerBase
    {
        #region Properties

        public string DownloadedFile { get; private set; }
        public bool IsCancelAsyncRequested { get; set; }

        #endregion
        /// <summary>
        /// The constructor only stores the link and the target folder; nothing is checked or
        /// downloaded until Download runs.
        /// </summary>
        public WebClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            this.FileDownloadLink = fileDownloadLink;
            this.FileDownloadScope = fileDownloadScope;
            this.FileInfoData = new FileData();
        }

        public void Download(BgWkrProgressModel downloadBgModel, string downloadedFileHashKey = null)
        {
            try
            {
                string strFileName = Path.GetFileName(FileDownloadLink);

                FileInfoData.FileServerLink = FileDownloadLink;
                FileInfoData.FileHashKey = downloadedFileHashKey;                

                // When the link has no file name, the path becomes the temp folder itself.
                string strFilePath = !string.IsNullOrEmpty(strFileName) ? 
                    Path.Combine(FileDownloadScope, strFileName) : Path.Combine(Path.GetTempPath(), strFileName);
                FileInfoData.FilePathName = strFilePath;

                // A file already at the target records its current length first; the value is
                // overwritten once the new download finishes.
                if (!string.IsNullOrEmpty(FileInfoData.FilePathName) && File.Exists(FileInfoData.FilePathName))
                {
                    FileInfo fileInfo = new FileInfo(FileInfoData.FilePathName);
                    // Convert.ToUInt32 throws OverflowException for files of 4 GiB or more; the
                    // outer catch then reports the download as failed.
                    FileInfoData.FileDownloadedSize = Convert.ToUInt32(fileInfo.Length);
                }
                using (WebClient webClient = new WebClient())
                {
                    // The flag is read once, before any request is made, so setting it later does
                    // not stop a download already in progress.
                    if (IsCancelAsyncRequested)
                    {
                        webClient.CancelAsync();
                        FileDownloadStatus = DownloadStatus.DownloadCanceled;
                        DownloadCompleted("Cancelled");
                        return;
                    }

                    Uri uri = new Uri(FileDownloadLink);
                    webClient.DownloadFileCompleted += fileDownloader_DownloadFileCompleted;
                    webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
                    // Credentials come from the base class property and apply to this download
                    // request.
                    webClient.Credentials = UserNetworkCredential;
                    // DownloadFile is synchronous, so the busy-wait loop that follows exits at
                    // once.
                    webClient.DownloadFile(uri, strFilePath);

                    do
                    {
                        // Just wait till downloding is completed.
                    } while (webClient.IsBusy);

                    DownloadedFile = strFilePath;
                    // Once the synchronous call returns, the file on disk is taken as whole, so
                    // the actual size is set equal to the downloaded size.
                    FileInfoData.FileDownloadedSize = Convert.ToUInt32(new FileInfo(strFilePath).Length);
                    FileInfoData.FileActualSize = FileInfoData.FileDownloadedSize;

                }

                // Without a hash key the file is marked complete without checking its size or
                // contents.
                if (!string.IsNullOrEmpty(downloadedFileHashKey))
                {
                    FileInfo downloadedFileInfo = new FileInfo(strFilePath);
                    // The validator reads the size and hash key from FileInfoData, so the size is
                    // refreshed before it is built.
                    FileInfoData.FileDownloadedSize = Convert.ToUInt32(downloadedFileInfo.Length);
                    DownloadFileValidator validator = new DownloadFileValidator(FileInfoData);
                    if (!validator.ValidateOnlyHashOfDownloadedFile())
                    {
                        FileDownloadStatus = DownloadStatus.InvalidDownload;
                        // The rejected file is deleted and DownloadedFile is cleared, so callers
                        // never get a path to content that failed the check.
                        Utility.DeleteFileWithRetry(strFilePath, false);
                        DownloadedFile = null;
                        DownloadCompleted(string.Format("Validations of downloaded file {0} is failed.", strFileName));
                        return;
                    }
                }
                FileDownloadStatus = DownloadStatus.DownloadCompleted;
                DownloadCompleted("Completed");
            }
           catch(Exception exception)
           {
               // Any exception, such as a malformed URI, a network error or a size conversion,
               // ends up here as DownloadFailed, with its message passed on.
               FileDownloadStatus = DownloadStatus.DownloadFailed;
               DownloadCompleted(exception.Message);
           }
          
        }

        /// <summary>
        /// Zero values are skipped so an unknown total does not overwrite a known size.
        /// </summary>
        void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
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
        private void fileDownloader_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                DownloadCompleted(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                FileDownloadStatus = DownloadStatus.DownloadCanceled;
                // A cancellation reports the caller's user state text if there is one, otherwise
                // "Cancelled".
                string strStatus = e.UserState != null ? e.UserState.ToString(): "Cancelled";
                DownloadCompleted(strStatus);
            }
            else
            {
                FileDownloadStatus = DownloadStatus.DownloadCompleted;
                DownloadCompleted("Completed");
            }
        }
          
        private bool ValidateUriBeforeDownload(byte[] byteUsername, byte[] bytePwd)
        {
            // The && short-circuits, so no network probe is made for a link that is not well
            // formed.
            return IsWellFormedUri() && IsResponseReceivedFromUri(byteUsername, bytePwd);
        }

        private bool IsWellFormedUri()
        {
            // RelativeOrAbsolute also accepts relative strings; for those, WebRequest.Create
            // throws in the probe, which then returns false.
            return Uri.IsWellFormedUriString(FileDownloadLink, UriKind.RelativeOrAbsolute);
        }

        private  bool IsResponseReceivedFromUri(byte[] byteUsername, byte[] bytePwd)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(FileDownloadLink);
                // 100000 ms is a 100-second timeout for the reachability probe.
                webRequest.Timeout = 100000;
                // Both byte arrays are decoded as UTF-8 to build the credential for the probe.
                webRequest.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(bytePwd));
                // This setting is process-wide, so it also applies to every later request in the
                // process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // GetResponse throws for failed connections and, for HTTP, for error status codes,
                // so reaching the return means the server answered successfully.
                webRequest.GetResponse();
                return true;
            }
            catch
            {
                // Every exception, including timeouts and authentication failures, is reported as
                // an unreachable link.
                return false;
            }
        }
    }
   
}
