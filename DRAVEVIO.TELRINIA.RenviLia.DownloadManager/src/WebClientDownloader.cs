/*
 * Downloads one file from a server link into a target directory with a blocking WebClient call,
 * using credentials passed as UTF-8 byte arrays. Download checks the link and directory and builds
 * the target path. It records the size of any file already there, probes the link with a separate
 * request, then downloads and records the final sizes in FileInfoData. The two event handlers also
 * write to FileInfoData and FileDownloadStatus, and they report through DownloadCompleted from the
 * base class. Any exception inside Download sets the status to failed and passes its message to
 * DownloadCompleted.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.DownloadManager
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using DRAVEVIO.TELRINIA.Common.Utilities;

    public class WebClientDownloader : DownloadManagerBase
    {
        #region [Properties]

        public DownloadStatus FileDownloadStatus { get; private set; }

        public FileData FileInfoData { get; set; }

        public string DownloadedFile { get; private set; }

        /// <summary>
        /// Download reads this only once, after validation and before the transfer starts. Setting
        /// it once DownloadFile is running does not stop that call.
        /// </summary>
        public bool IsCancelAsyncRequested { get; set; }

        #endregion [Properties]

        /// <summary>
        /// FileInfoData is created here, so Download and both event handlers can write to it
        /// without a null check.
        /// </summary>
        public WebClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            FileInfoData = new FileData();
        }

        #region [Methods]

        /// <summary>
        /// downloadedFileHashKey is only stored in FileInfoData. This method does not compare it
        /// with the downloaded file.
        /// </summary>
        public void Download(BgWkrProgressModel downloadBgModel, byte[] byteUsername, byte[] byteUserPwd, string downloadedFileHashKey = null)
        {
            try
            {
                // Both checks compare against string.Empty only, so a null value gets past them.
                ErrorBase.Require(this.FileDownloadLink != string.Empty, "Download File server link is not provided.");
                ErrorBase.Require(this.FileDownloadScope != string.Empty, "Directory to download the file is not provided.");

                // The file name is the last segment of the link. For example, a link ending in
                // "/pkg/setup.zip" gives "setup.zip", saved as FileDownloadScope\setup.zip.
                string fileName = Path.GetFileName(this.FileDownloadLink);
                this.FileInfoData.FileServerLink = this.FileDownloadLink;
                this.FileInfoData.FileHashKey = downloadedFileHashKey;

                // When the link yields no file name, the temp folder is used instead of
                // FileDownloadScope.
                string filePathName = (!string.IsNullOrEmpty(fileName)) ?
                    Path.Combine(this.FileDownloadScope, fileName) :
                    Path.Combine(Path.GetTempPath(), fileName);

                this.FileInfoData.FilePathName = filePathName;

                // Records the size of a file already at the target path before the download
                // overwrites it. A file of 4 GiB or more makes Convert.ToUInt32 throw
                // OverflowException, which ends in the catch block as a failed download.
                if (!string.IsNullOrEmpty(this.FileInfoData.FilePathName) && System.IO.File.Exists(this.FileInfoData.FilePathName))
                {
                    FileInfo downloadedFileDetails = new FileInfo(this.FileInfoData.FilePathName);
                    this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(downloadedFileDetails.Length);
                }

                // Sends a probe request to the link with the same credentials before the WebClient
                // is set up.
                this.ValidateUriBeforeDownload(byteUsername, byteUserPwd);

                using (WebClient webClient = new WebClient())
                {
                    if (this.IsCancelAsyncRequested)
                    {
                        webClient.CancelAsync();
                        this.FileDownloadStatus = DownloadStatus.DownloadCanceled;
                        return;
                    }

                    Uri serverUri = new Uri(this.FileDownloadLink);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.fileDownloader_DownloadFileCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.webClient_DownloadProgressChanged);
                    webClient.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));
                    // DownloadFile blocks until the file is written or an exception is thrown. A
                    // server error arrives as a WebException and is handled by the catch block
                    // below.
                    webClient.DownloadFile(serverUri, filePathName);

                    while (webClient.IsBusy) // Wait for file to download completely before gauging filestream
                    {
                    }

                    // Both sizes are taken from the file on disk, so after a successful download
                    // the downloaded and actual sizes are equal.
                    FileInfo downloadedFileInfo = new FileInfo(filePathName);
                    this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(downloadedFileInfo.Length);
                    this.FileInfoData.FileActualSize = Convert.ToUInt32(downloadedFileInfo.Length);
                    this.DownloadedFile = filePathName;
                }

                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                this.DownloadCompleted("Completed");
            }
            catch (Exception exception)
            {
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                this.DownloadCompleted(exception.Message);
            }
        }

        /// <summary>
        /// Webclient_s the download progress changed.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="eventArguments">The event arguments.</param>
        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs eventArguments)
        {
            // Zero values are skipped, so a size recorded earlier is not reset to zero.
            if (eventArguments.BytesReceived != 0)
            {
                this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(eventArguments.BytesReceived);
            }

            if (eventArguments.TotalBytesToReceive != 0)
            {
                this.FileInfoData.FileActualSize = Convert.ToUInt32(eventArguments.TotalBytesToReceive);
            }
        }

        /// <summary>
        /// File downloader_s the download file completed.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.AsyncCompletedEventArgs"/> instance containing the event data.</param>
        private void fileDownloader_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Controller initiated DownloadManager takes action on completion (Display error status or installation progress)
            if (e.Error != null) // error status codes returned by server
            {
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                this.DownloadCompleted(e.Error.Message);
                return;
            }
            else if (e.Cancelled) // Cancelled download request
            {
                this.FileDownloadStatus = DownloadStatus.DownloadCanceled;
                // UserState becomes the status message when the caller supplied one. Otherwise the
                // message is "Cancelled".
                string statusMessage = (e.UserState != null) ? e.UserState.ToString() : "Cancelled";
                this.DownloadCompleted(statusMessage);
                return;
            }
            // Send the status completed to user with file path detail, for initiation install of the downloaded file
            else
            {
                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                this.DownloadCompleted("Completed");
            }
        }

        /// <summary>
        /// Validate the uri.
        /// </summary>
        /// <param name="byteUsername">The byte username.</param>
        /// <param name="bytePwd">The byte PWD.</param>
        /// <returns>true/false.</returns>
        private bool ValidateUriBeforeDownload(byte[] byteUsername, byte[] bytePwd)
        {
            // The && short-circuits, so no request is sent when the link is not well formed.
            return this.IsWellFormedUri() && this.IsResponseReceivedFromUri(byteUsername, bytePwd);
        }

        /// <summary>
        /// Determines whether [is well formed URI].
        /// </summary>
        private bool IsWellFormedUri()
        {
            // RelativeOrAbsolute lets relative strings pass as well as absolute URLs.
            return Uri.IsWellFormedUriString(this.FileDownloadLink, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Determines whether [is response received from URI].
        /// </summary>
        /// <param name="byteUsername">The byte username.</param>
        /// <param name="bytePwd">The byte PWD.</param>
        /// <returns>
        /// true/false.
        /// </returns>
        private bool IsResponseReceivedFromUri(byte[] byteUsername, byte[] bytePwd)
        {
            try
            {
                WebRequest request = WebRequest.Create(this.FileDownloadLink);

                // WebRequest.Timeout is in milliseconds, so 100000 gives 100 seconds.
                const int Timeout = 100000;
                request.Timeout = Timeout;

                request.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(bytePwd));
                // The response is closed at once, because only whether GetResponse succeeds
                // matters. Any exception, including a WebException for an HTTP error status,
                // returns false.
                request.GetResponse().Close();
                return true;
            }
            catch //// hosting link is invalid
            {
                return false;
            }
        }

        #endregion [Methods]
    }
}
