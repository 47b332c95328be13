/*
 * Downloads a whole file with a synchronous WebClient call into FileDownloadScope, replacing any
 * earlier copy, then checks its hash if one is given. Sizes in FileInfoData are taken from the
 * file on disk after the transfer, and the outcome is reported through FileDownloadStatus and
 * DownloadCompleted. Progress and completion handlers are attached to the client. Two private
 * helpers can check a link's form and whether it answers with given credentials.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class WebClientDownloader : DownloadManagerBase
    {
        /// <summary>
        /// Assigned only when a download succeeds; failed, cancelled or rejected downloads leave it
        /// unchanged.
        /// </summary>
        public string DownloadedFile { get; private set; }

        /// <summary>
        /// Represents whether a request to cancel the asynchronous WebClient has been sent or not.
        /// </summary>
        public bool IsCancelAsyncRequested { get; set; }

        /// <summary>
        /// Creates a fresh FileData, so each instance starts with empty sizes and no hash.
        /// </summary>
        public WebClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            FileInfoData = new FileData();
        }

        /// <summary>
        /// With a null or empty hash key no content check is done; any exception, including a
        /// malformed link, ends as DownloadFailed with the exception message.
        /// </summary>
        public void Download(BgWkrProgressModel downloadBgModel, string downloadedFileHashKey = null)
        {
            try
            {
                var fileName = Path.GetFileName(this.FileDownloadLink);
                this.FileInfoData.FileServerLink = this.FileDownloadLink;
                this.FileInfoData.FileHashKey = downloadedFileHashKey;
                // A link with no file name, such as one ending in '/', gives an empty name, and
                // combining the temp folder with it yields the temp folder path itself as the
                // target.
                var fileDownLoadPath = !string.IsNullOrEmpty(fileName) ? Path.Combine(FileDownloadScope, fileName) : Path.Combine(Path.GetTempPath(), fileName);
                this.FileInfoData.FilePathName = fileDownLoadPath;

                if (!string.IsNullOrEmpty(this.FileInfoData.FilePathName) && File.Exists(this.FileInfoData.FilePathName))
                {
                    var localFileInfo = new FileInfo(this.FileInfoData.FilePathName);
                    // The existing length is recorded, but DownloadFile replaces the whole file
                    // and the size is recomputed from the new file below.
                    this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(localFileInfo.Length);
                }

                using (WebClient webClient = new WebClient())
                {
                    // Cancel WebClient asynchronous call if previously requested to cancel.
                    if (this.IsCancelAsyncRequested)
                    {
                        // The flag is read only here, before the transfer starts; setting it while
                        // DownloadFile runs has no effect on this call.
                        webClient.CancelAsync();
                        this.FileDownloadStatus = DownloadStatus.DownloadCanceled;
                        this.DownloadCompleted("Cancelled");
                        return;
                    }

                    // Start downloading the file using the webclient
                    var uri = new Uri(FileDownloadLink);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(fileDownloader_DownloadFileCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                    webClient.Credentials = UserNetworkCredential;
                    // DownloadFile is synchronous, so the completed and progress handlers attached
                    // above are not raised by this call; the sizes and the completion are set below.
                    webClient.DownloadFile(uri, fileDownLoadPath);
                    while (webClient.IsBusy)
                    { }

                    var downloadedFileInfo = new FileInfo(fileDownLoadPath);
                    // Both sizes come from the same file, so they are always equal and the hash
                    // check below is the only content check in this method.
                    this.FileInfoData.FileDownloadedSize = Convert.ToUInt64(downloadedFileInfo.Length);
                    this.FileInfoData.FileActualSize = Convert.ToUInt64(downloadedFileInfo.Length);

                    // On a mismatch the new file is deleted and InvalidDownload is reported,
                    // leaving DownloadedFile unset.
                    if (!string.IsNullOrEmpty(downloadedFileHashKey) && !new DownloadFileValidator(this.FileInfoData).ValidateOnlyHashOfDownloadedFile())
                    {
                        FileSystemUtil.DeleteFile(fileDownLoadPath);
                        this.FileDownloadStatus = DownloadStatus.InvalidDownload;
                        this.DownloadCompleted(string.Format("Validations of downloaded file {0} is failed.", fileName));
                        return;
                    }

                    this.DownloadedFile = fileDownLoadPath;
                }

                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                this.DownloadCompleted(@"Completed");
            }
            catch (Exception e)
            {
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                this.DownloadCompleted(e.Message);
            }
        }

        private void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Only nonzero counters are copied into FileInfoData, so a report carrying 0 keeps the
            // earlier value.
            if (e.BytesReceived != 0)
            {
                this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(e.BytesReceived);
            }

            if (e.TotalBytesToReceive != 0)
            {
                this.FileInfoData.FileActualSize = Convert.ToUInt32(e.TotalBytesToReceive);
            }
        }

        private void fileDownloader_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // An error takes precedence over cancellation; a cancelled call reports its UserState
            // text when one was given, otherwise "Cancelled".
            if (e.Error != null)
            {
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                this.DownloadCompleted(e.Error.Message);
                return;
            }

            if (e.Cancelled)
            {
                this.FileDownloadStatus = DownloadStatus.DownloadCanceled;
                string statusMessage = (e.UserState != null) ? e.UserState.ToString() : "Cancelled";
                this.DownloadCompleted(statusMessage);
                return;
            }

            this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
            this.DownloadCompleted(@"Completed");
        }


        private bool ValidateUriBeforeDownload(byte[] byteUsername, byte[] bytePwd)
        {
            // The && makes the network request only for a well-formed link.
            return IsWellFormedUri() && IsResponseReceivedFromUri(byteUsername, bytePwd);
        }

        private bool IsWellFormedUri()
        {
            // RelativeOrAbsolute also accepts relative strings, so a bare file name passes this
            // check.
            return Uri.IsWellFormedUriString(FileDownloadLink, UriKind.RelativeOrAbsolute);
        }

        private bool IsResponseReceivedFromUri(byte[] byteUsername, byte[] bytePwd)
        {
            try
            {
                WebRequest request = WebRequest.Create(FileDownloadLink);
                // The timeout is in milliseconds: 100,000 is 100 seconds.
                request.Timeout = 100000;
                // The user name and password arrive as UTF-8 bytes and are decoded here; null
                // arrays throw and so yield false.
                request.Credentials = (new NetworkCredential(UTF8Encoding.UTF8.GetString(byteUsername), UTF8Encoding.UTF8.GetString(bytePwd)));

                // Any response counts as reachable; error statuses throw WebException and end as
                // false.
                request.GetResponse();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
