/*
 * Downloads one file over HTTP into a local folder and reports progress and the outcome through
 * members inherited from DownloadManagerBase (FileInfoData, FileDownloadStatus,
 * DownloadProgressChanged, DownloadCompleted). The constructor derives the local target path from
 * the link and the folder. Download requests the file, skips the transfer when a local copy
 * already validates, streams the body to disk, re-requests the missing byte range when the file
 * comes up short, and validates the result. The range bounds, retry counter, progress total and
 * open file stream live on the instance, so a retry picks up where the earlier attempt stopped.
 * IsDownloadedAlready is a separate check that compares the local file size with the server's
 * reported length.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.DownloadManager
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using DRAVEVIO.TELRINIA.Common.Utilities;

    public class HttpDownloader : DownloadManagerBase
    {
        #region [Data members]

        /// <summary>
        /// Running total of bytes reported as progress; it is never reset, so it keeps counting
        /// across retries.
        /// </summary>
        private uint uCurrentSize;
        /// <summary>
        /// Counts the retries in Download; it is never reset, so the limit applies to the
        /// instance's whole life.
        /// </summary>
        private int retryCount = 0;
        private uint lengthDownloaded = 0;
        /// <summary>
        /// Bytes received so far, which become the start of the range requested on a retry; zero
        /// means the whole file is requested.
        /// </summary>
        private long startRange;
        /// <summary>
        /// Set from the first response's ContentLength and used as the end of the range on a retry.
        /// </summary>
        private long endRange;
        private FileStream fileStream;
        private HttpWebRequest httpWebRequest;
        private HttpWebResponse httpWebResponse;
        private string usrDownloadSelPath = string.Empty;
        private string pkgFileName = string.Empty;

        #endregion [Data members]

        /// <summary>
        /// The target path is fixed here, so FileDownloadLink and FileDownloadScope must be set
        /// before the first Download.
        /// </summary>
        public HttpDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            PrepareDownloadData();
        }

        #region [Methods]

        public void PrepareDownloadData()
        {
            // Takes the last path segment of the link. For example, a link ending in "/pkg.zip"
            // with scope "C:\Downloads" gives "C:\Downloads\pkg.zip".
            this.pkgFileName = Path.GetFileName(this.FileDownloadLink);
            this.usrDownloadSelPath = Path.Combine(this.FileDownloadScope, this.pkgFileName);
        }

        /// <summary>
        /// Downloads the specified file.
        /// </summary>
        /// <param name="downloadBgModel">The download bg model.</param>
        /// <param name="byteUsername">The byte username.</param>
        /// <param name="byteUserPwd">The byte user PWD.</param>
        public void Download(DoWorkEventArgs e, BgWkrProgressModel downloadBgModel, byte[] byteUsername, byte[] byteUserPwd, string downloadedFileHashKey = null)
        {
            this.httpWebRequest = null;
            this.httpWebResponse = null;
            Uri serverUri = null;
            int cacheBufferSize = 1024; //1kb
            // The buffer is 1024 * 1000 = 1,024,000 bytes, so each Read returns at most that many
            // bytes.
            cacheBufferSize = cacheBufferSize * 1000;
            int bytesRead;
            byte[] buffer = new byte[cacheBufferSize];
            DownloadFileValidator validator = null;
            bool isfileValidated = false;

            try
            {
                this.FileInfoData.FileServerLink = this.FileDownloadLink;
                this.FileInfoData.FileHashKey = downloadedFileHashKey;
                this.FileInfoData.FilePathName = usrDownloadSelPath;

                if (File.Exists(this.usrDownloadSelPath))
                {
                    FileInfo downloadedFileDetails = new FileInfo(this.usrDownloadSelPath);
                    // Files longer than 4,294,967,295 bytes make Convert.ToUInt32 throw, and the
                    // general catch turns that into DownloadFailed.
                    this.FileInfoData.FileDownloadedSize = (downloadedFileDetails != null) ? Convert.ToUInt32(downloadedFileDetails.Length) : 0;
                }

                // The result is not checked. If parsing fails, serverUri stays null,
                // HttpWebRequest.Create throws and the general catch reports DownloadFailed.
                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out serverUri);

                this.httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(serverUri);

                // Configure proxy details based on User settings specified
                if (!string.IsNullOrEmpty(this.DownloadMgrWebProxyAddress) && (this.DownloadMgrWebProxyPortAddress != 0))
                {
                    // A nonzero port uses the host-and-port constructor. A zero port falls through
                    // to the single-address form below.
                    this.httpWebRequest.Proxy =new WebProxy(this.DownloadMgrWebProxyAddress, this.DownloadMgrWebProxyPortAddress);
                }
                else if (!string.IsNullOrEmpty(this.DownloadMgrWebProxyAddress))
                {
                    this.httpWebRequest.Proxy = new WebProxy(this.DownloadMgrWebProxyAddress);
                }

                // The first attempt has startRange 0, so no Range header is sent. On a retry, for
                // example after 6,000 of 10,000 bytes, this asks for 6,000 to 10,000.
                if (this.startRange != 0 && this.endRange != 0)
                {
                    this.httpWebRequest.AddRange(this.startRange, this.endRange);
                }

                // Configure User network credentials and connection to the Web server
                if (byteUsername != null && byteUserPwd != null)
                {
                    // Credentials are added only when both byte arrays are present, and each is
                    // decoded as UTF-8.
                    this.httpWebRequest.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));
                }

                this.httpWebResponse = (HttpWebResponse)this.httpWebRequest.GetResponse();

                // Only an unranged response carries the full length. A ranged retry would report
                // just the remaining part, so the size and endRange are not overwritten then.
                if (this.httpWebResponse.ContentLength > 0 && (this.startRange == 0))
                {
                    this.FileInfoData.FileActualSize = Convert.ToUInt32(this.httpWebResponse.ContentLength);
                    this.endRange = this.httpWebResponse.ContentLength;
                }

                // Check for directory existence, if not create
                if (!Directory.Exists(FileDownloadScope))
                {
                    Directory.CreateDirectory(FileDownloadScope);
                }

                // Check if the file downloaded already
                if (File.Exists(this.usrDownloadSelPath))
                {
                    // An existing local file is validated before any body bytes are read. When it
                    // passes, the method returns early, and the finally block still closes the
                    // response.
                    validator = new DownloadFileValidator(this.FileInfoData);
                    isfileValidated = validator.ValidateDownloadedFile();

                    if (isfileValidated)
                    {
                        this.FileDownloadStatus = DownloadStatus.AlreadyDownloaded;
                        this.DownloadCompleted("Already Downloaded");
                        return;
                    }
                }

                using (Stream localStream = this.httpWebResponse.GetResponseStream())
                {
                    if (downloadBgModel != null)
                    {
                        // Called once before the first read and again on every chunk, so
                        // downloadBgModel gets a chance to act before each write.
                        downloadBgModel.WaitOnWorkerThread();
                    }

                    if (this.fileStream == null)
                    {
                        // FileMode.Create truncates any earlier file. A recursive retry finds this
                        // stream still open and reuses it, so the ranged bytes are appended after
                        // the ones already written.
                        this.fileStream = new FileStream(this.usrDownloadSelPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    }

                    // The cancel check comes before the write, so a chunk read after cancellation
                    // is counted in startRange but never written to disk.
                    while ((bytesRead = localStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        this.startRange += bytesRead;

                        if (downloadBgModel != null)
                        {
                            downloadBgModel.WaitOnWorkerThread();
                        }

                        if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread)
                        {
                            e.Cancel = true;
                            break;
                        }

                        this.SetDownloadProgressInBytes(bytesRead);
                        this.fileStream.Write(buffer, 0, bytesRead);
                    }
                }

                // Check whether the download has been cancelled by the user
                if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread == true)
                {
                    // Setting DownloadCanceled makes the finally block delete the partial file.
                    this.FileDownloadStatus = DownloadStatus.DownloadCanceled;
                    string exceptionMessage = (e.Result != null) ? e.Result.ToString() : string.Empty;
                    exceptionMessage = string.Format("Download is Cancelled by the user." + exceptionMessage);
                    this.DownloadCompleted(exceptionMessage);
                    return;
                }

                // Check if downloaded file size do not match with the actual file size, if not redownload
                if (this.fileStream.Length != 0)
                {
                    // A zero-length stream leaves in place the size taken from the existing file
                    // at the start.
                    this.FileInfoData.FileDownloadedSize = Convert.ToUInt32(this.fileStream.Length);
                }

                // Retries only when both sizes are known and the file is short. The check
                // retryCount <= 3 allows four retries, so there are at most five attempts in
                // total.
                if (this.FileInfoData.FileDownloadedSize != 0 && this.FileInfoData.FileActualSize != 0 && this.FileInfoData.FileDownloadedSize < this.FileInfoData.FileActualSize)
                {
                    if (this.retryCount <= 3)
                    {
                        this.retryCount++;
                        // The recursive call runs its own finally cleanup. When it returns, this
                        // frame's finally runs CleanUpUsedResources again, which finds null fields
                        // and does nothing.
                        this.Download(e, downloadBgModel, byteUsername, byteUserPwd, downloadedFileHashKey);
                        return;
                    }

                    this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                    string exceptionMessage = string.Format("Download Failed. The downloaded size of the file {0} is {1} but the actual size of the file {2} is {3}", this.pkgFileName, this.FileInfoData.FileDownloadedSize, this.pkgFileName, this.FileInfoData.FileActualSize);
                    this.DownloadCompleted(exceptionMessage);
                    return;
                }

                // Check the downloaded file signature by comparing the HashKey/ Guid value of the available on the server
                if (File.Exists(this.usrDownloadSelPath))
                {
                    // Flushing and closing the stream first means the validator sees the complete
                    // contents on disk and the file handle is released.
                    this.CleanUpUsedResources();

                    validator = new DownloadFileValidator(this.FileInfoData);
                    isfileValidated = validator.ValidateDownloadedFile();

                    if (!isfileValidated)
                    {
                        this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                        string exceptionMessage = string.Format("Vallidations of downloaded file {0} is failed.", this.FileInfoData.Name);
                        this.DownloadCompleted(exceptionMessage);
                        return;
                    }
                }

                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                this.DownloadCompleted("Completed");
            }
            catch (TimeoutException exception)
            {
                // httpWebResponse is null when GetResponse itself timed out, because it was reset
                // at the start of the call, so the status code reads as 0.
                HttpStatusCode statusCode = (this.httpWebResponse != null) ? this.httpWebResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string exceptionDesc = string.Format("Timeout Exception occured. Status of download response is {0}. ", exception.Message);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
           catch (WebException exception)
            {
                HttpStatusCode statusCode = (this.httpWebResponse != null) ? this.httpWebResponse.StatusCode : 0;
                // When GetResponse throws, no response is stored, so the code is 0 and only a
                // ConnectFailure status leads to ProxyConfigurationRequired. A 407 is seen only if
                // it came from a stored response.
                if (statusCode == HttpStatusCode.ProxyAuthenticationRequired || exception.Status == WebExceptionStatus.ConnectFailure)
                {
                    this.FileDownloadStatus = DownloadStatus.ProxyConfigurationRequired;
                }
                else
                {
                    this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                }

                string exceptionDesc = string.Format("Web Exception occured.Status of download response is {0}. ", exception.Status);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
            catch (IOException exception)
            {
                HttpStatusCode statusCode = (this.httpWebResponse != null) ? this.httpWebResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                // The message names the target path because IO errors come from the directory, the
                // file stream or the writes.
                string exceptionInfo = string.Format("Downloaded file is failed to copy at {0}. ", this.usrDownloadSelPath);
                string exceptionDesc = string.Format("IO Exception occured. Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionInfo + exceptionDesc + exception.Message);
            }
            catch (Exception exception)
            {
                HttpStatusCode statusCode = (this.httpWebResponse != null) ? this.httpWebResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string exceptionDesc = string.Format("Exception occured. Status of download response is {0}. ", exception.Message);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the response and file stream
                // are always released before any deletion.
                this.CleanUpUsedResources();

                try
                {
                    // Delete partially downloaded file if the download itself is cancelled by the user
                    if (this.FileDownloadStatus == DownloadStatus.DownloadCanceled && !string.IsNullOrEmpty(this.usrDownloadSelPath) && File.Exists(this.usrDownloadSelPath))
                    {
                        // Errors from the delete are swallowed so that cleanup cannot replace the
                        // status already reported.
                        File.Delete(this.usrDownloadSelPath);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Determines whether [is already downloaded] [the specified byte username].
        /// </summary>
        /// <param name="byteUsername">The byte username.</param>
        /// <param name="byteUserPwd">The byte user PWD.</param>
        /// <returns>
        /// true/false..
        /// </returns>
        public bool IsDownloadedAlready(byte[] byteUsername, byte[] byteUserPwd)
        {
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            Uri serverUri = null;
            string targetFile = string.Empty;

            try
            {
                // Any exception here, from these checks, from the request or from reading the
                // local file, is caught below and turns into false.
                ErrorBase.Require(!(byteUsername == null), "Username to access component download link is empty!");
                ErrorBase.Require(!(byteUserPwd == null), "Password to access component download link is empty!");

                string fileName = Path.GetFileName(this.FileDownloadLink);
                this.FileInfoData.FileServerLink = this.FileDownloadLink;

                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out serverUri);

                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(serverUri);

                // Configure User network credentials and connection to the Web server
                httpWebRequest.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));
                // Only the headers are used. The body is never read, and the response is closed in
                // finally.
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                // Check local target file
                targetFile = Path.Combine(this.FileDownloadScope, fileName);
                FileInfo targetFileDetails = new FileInfo(targetFile);
                // FileInfo.Length throws FileNotFoundException for a missing file, which makes the
                // method return false.
                long fileSize = targetFileDetails.Length;
                long actualFileSize = httpWebResponse.ContentLength;

                // True only for a non-empty local file whose size equals ContentLength. A server
                // that reports no length gives -1 and therefore false.
                return (fileSize != 0 && fileSize.Equals(actualFileSize));
            }
            catch
            {
                return false;
            }
            finally
            {
                httpWebRequest = null;

                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }
            }
        }

        /// <summary>
        /// Sets the download progress in bytes.
        /// </summary>
        /// <param name="iByteSize">Size of the i byte.</param>
        private void SetDownloadProgressInBytes(int iByteSize)
        {
            try
            {
                uint parameter = 0;
                // Converts the chunk size through a string. A value that fails to parse, such as a
                // negative number, leaves parameter at 0 and adds nothing.
                uint.TryParse(iByteSize.ToString(), out parameter);

                this.uCurrentSize += parameter;
                // Reports the running total rather than the chunk size, so listeners receive
                // cumulative bytes.
                this.DownloadProgressChanged(this.uCurrentSize);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        private void CleanUpUsedResources()
        {
            // Nulling fileStream here is what lets the next Download call create a fresh stream
            // instead of appending to the old one.
            this.httpWebRequest = null;

            if (this.httpWebResponse != null)
            {
                this.httpWebResponse.Close();
                this.httpWebResponse = null;
            }

            if (this.fileStream != null)
            {
                // Flushing before Dispose makes sure buffered bytes reach the file before the
                // validator or a later size check reads it.
                this.fileStream.Flush();
                this.fileStream.Dispose();
                this.fileStream = null;
            }
        }

        #endregion [Methods]
    }
}
