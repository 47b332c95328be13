/*
 * Downloads one file over HTTP into a local folder with HttpWebRequest, resuming from the length
 * of any partial file already there and checking the result against an expected hash. Download
 * first asks the server for the full size through GetFileSizeFromServer and inspects the local
 * file. It then streams the response in chunks, reporting progress and checking the background
 * model for cancellation between chunks. Outcomes are reported through DownloadCompleted, and a
 * short transfer or a rejected byte range makes Download call itself again.
 * CreateWebRequestWithProxy applies the configured proxy and credentials, and IsDownloadedAlready
 * compares local and remote sizes without downloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.IO;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class HttpDownloader : DownloadManagerBase
    {
        /// <summary>
        /// Counts the internal re-downloads made after a short transfer; as a field it is shared by
        /// every Download call on this instance, including the nested ones.
        /// </summary>
        private int retryCount;

        /// <summary>
        /// Only stores the link and target folder; nothing is contacted until Download or
        /// IsDownloadedAlready is called.
        /// </summary>
        public HttpDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            this.FileDownloadLink = fileDownloadLink;
            this.FileDownloadScope = fileDownloadScope;
        }

        /// <summary>
        /// e carries cancellation back to the BackgroundWorker, downloadBgModel may be null to run
        /// without the wait and cancel checks, and downloadedFileHashKey is stored in FileInfoData
        /// for the validators; the method runs synchronously on the calling thread and may call
        /// itself to retry or restart.
        /// </summary>
        public void Download(DoWorkEventArgs e, BgWkrProgressModel downloadBgModel, string downloadedFileHashKey)
        {
            // Read buffer of 1,024,000 bytes (1024 × 1000, slightly under 1 MiB); each loop pass
            // reads at most this much from the response stream.
            const int bufferSize = 1024 * 1000;
            String statusText = string.Empty;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            FileStream fileStream = null;
            int bytesRead;
            var buffer = new byte[bufferSize];
            // The local name is the last segment of the link, so a link ending in /pkg/app.zip is
            // saved as app.zip inside FileDownloadScope.
            var fileName = Path.GetFileName(this.FileDownloadLink);
            var fileDownLoadPath = Path.Combine(this.FileDownloadScope, fileName);

            // FileInfoData is filled before any request so the validators and the error messages
            // below can read the link, hash and path.
            this.FileInfoData.FileServerLink = this.FileDownloadLink;
            this.FileInfoData.FileHashKey = downloadedFileHashKey;
            this.FileInfoData.FilePathName = fileDownLoadPath;
            // GetFileSizeFromServer returns -1 when the server sends no Content-Length and 0 when
            // it fails; Math.Max clamps both to 0 before the unsigned cast, and a size of 0 later
            // turns off the short-transfer check.
            this.FileInfoData.FileActualSize = (ulong)Math.Max(0L, GetFileSizeFromServer(this.FileDownloadLink));
            this.FileInfoData.FileDownloadedSize = 0;

            // A file already at the target path is treated either as a finished copy or as a
            // partial download to resume.
            if (File.Exists(fileDownLoadPath))
            {
                var localFileInfo = new FileInfo(fileDownLoadPath);
                this.FileInfoData.FileDownloadedSize = localFileInfo != null ? Convert.ToUInt64(localFileInfo.Length) : 0;
                var validator = new DownloadFileValidator(this.FileInfoData);
                // Only the hash is compared here; a match ends the call with AlreadyDownloaded and
                // no request for the file body.
                if (validator.ValidateOnlyHashOfDownloadedFile())
                {
                    FileDownloadStatus = DownloadStatus.AlreadyDownloaded;
                    this.DownloadCompleted(@"Already Downloaded");
                    return;
                }

                // A local file at least as large as the server size that failed the hash cannot be
                // resumed, so it is deleted and the download starts at byte 0. Example: server
                // 10,000 bytes and local 10,000 with a wrong hash gives a fresh download, while
                // local 4,000 is kept and resumed. When the server size is unknown (0), any
                // existing file is deleted.
                if (this.FileInfoData.FileDownloadedSize >= this.FileInfoData.FileActualSize)
                {
                    FileSystemUtil.DeleteFile(fileDownLoadPath);
                    this.FileInfoData.FileDownloadedSize = 0;
                }
            }

            try
            {
                request = CreateWebRequestWithProxy(FileDownloadLink);
                var servicePoint = request.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);
                if (this.FileInfoData.FileDownloadedSize > 0)
                {
                    // AddRange(n) asks for byte n to the end, so a 4,000-byte partial file sends
                    // Range: bytes=4000- and the response holds only the missing tail.
                    request.AddRange(Convert.ToInt64(this.FileInfoData.FileDownloadedSize));
                    Log.Detailed.LogInformation(string.Format("Resuming download at {0}", this.FileInfoData.FileDownloadedSize));
                }

                // GetResponse throws WebException for error statuses such as 404 or 416; those are
                // handled in the WebException catch below.
                response = (HttpWebResponse)request.GetResponse();
                if (this.FileInfoData.FileDownloadedSize > 0 && response.StatusCode != HttpStatusCode.PartialContent)
                {
                    // The server sent the whole file, so the partial file is replaced.
                    FileSystemUtil.DeleteFile(fileDownLoadPath);
                    this.FileInfoData.FileDownloadedSize = 0;
                }
                Log.Detailed.LogInformation(string.Format("response URL: {0}", response.ResponseUri));
                Log.Detailed.LogInformation(string.Format("Remaining download size {0}", response.ContentLength));
                servicePoint = request.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);

                // The folder is created only after a successful response, so a failed request
                // leaves no new folder behind.
                if (!Directory.Exists(FileDownloadScope))
                {
                    Directory.CreateDirectory(FileDownloadScope);
                }

                using (var stream = response.GetResponseStream())
                {
                    if (downloadBgModel != null)
                    {
                        // Called once before the target file is opened and again after every chunk
                        // read, so whatever the model waits on is honoured between chunks.
                        downloadBgModel.WaitOnWorkerThread();
                    }

                    // Append mode adds the ranged response to the bytes already on disk; a whole
                    // file sent instead of the range has replaced them above.
                    using (fileStream = new FileStream(fileDownLoadPath, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        var sw= new Stopwatch();
                        sw.Restart();
                        // Read returns 0 only at the end of the response body, which ends the loop
                        // normally; a cancel request ends it through the break below.
                        while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Update download Process.
                            FileInfoData.FileDownloadedSize += Convert.ToUInt32(bytesRead);
                            // Reaching the server size is only logged; the loop still runs until
                            // the stream ends.
                            if (FileInfoData.FileDownloadedSize == FileInfoData.FileActualSize)
                            {
                                Log.Detailed.LogInformation("download finished");
                            }
                            if (downloadBgModel != null)
                            {
                                downloadBgModel.WaitOnWorkerThread();
                            }

                            // Cancellation is checked after the counter update but before the
                            // write, so the last chunk read is not written; the partial file is
                            // then removed in the finally block because the status becomes
                            // DownloadCanceled.
                            if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread)
                            {
                                e.Cancel = true; // Cancel the asynchronous operation
                                break;
                            }

                            // SetDownloadProgressInBytes does not read this int argument; it
                            // reports FileInfoData.FileDownloadedSize itself.
                            this.SetDownloadProgressInBytes((int)this.FileInfoData.FileDownloadedSize);
                            fileStream.Write(buffer, 0, bytesRead);
                        }

                        fileStream.Flush();
                        sw.Stop();
                        Log.Detailed.LogInformation(string.Format("downloaded {0} bytes of data in {1} ms", this.FileInfoData.FileDownloadedSize, sw.ElapsedMilliseconds));

                        fileStream.Close();
                    }
                }

                // The response is closed and cleared here so the finally block does not close it
                // again, and a catch block reached from a later step reports status 0 instead of
                // reading a closed response.
                request = null;
                response.Close();
                response = null;

                // Outcomes are checked in order: cancellation, then a transfer shorter than a
                // known nonzero server size, then failed full validation, then success.
                if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread)
                {
                    FileDownloadStatus = DownloadStatus.DownloadCanceled;
                    // Any text already in e.Result is appended directly after the fixed cancel
                    // sentence.
                    string prefixMessage = (e.Result != null) ? e.Result.ToString() : string.Empty;
                    statusText = string.Format("Download is Cancelled by the user." + prefixMessage);
                    this.DownloadCompleted(statusText);
                }
                else if (FileInfoData.FileDownloadedSize != 0 && FileInfoData.FileActualSize != 0 && FileInfoData.FileDownloadedSize < FileInfoData.FileActualSize)
                {
                    // Below is a workaround - Because of some anomalities some times  FileDownloadedSize will be less than the actual size of the file 
                    // Also below logic has been written in this fashion because of the limitation with the existing download manager of resuming failed downloads manually on failure
                    if (this.retryCount <= 3)
                    {
                        // Starting from 0, the test passes for counts 0 to 3, so up to four nested
                        // calls are made; each sees the partial file and, if it is below the
                        // server size, resumes with a range request from its length. Example:
                        // server 10,000 bytes and 9,000 received gives a request for bytes 9000- .
                        this.retryCount++;
                        Log.Detailed.LogInformation($"internal retry handling #{retryCount}, calling Download() ");
                        Download(e, downloadBgModel, downloadedFileHashKey);
                    }
                    else
                    {
                        // Once the retries are used up, the partial file stays on disk and
                        // InvalidDownload is reported with both sizes.
                        FileDownloadStatus = DownloadStatus.InvalidDownload;
                        string statusMessage = string.Format("Download Failed. The downloaded size of the file {0} is {1} but the actual size of the file {2} is {3}", fileName, FileInfoData.FileDownloadedSize, fileName, FileInfoData.FileActualSize);
                        this.DownloadCompleted(statusMessage);
                    }
                }
                else if (File.Exists(fileDownLoadPath) && !new DownloadFileValidator(this.FileInfoData).ValidateDownloadedFile())
                {
                    // A file that is present but fails ValidateDownloadedFile is deleted, so a
                    // later call starts from byte 0 instead of resuming those bytes.
                    FileDownloadStatus = DownloadStatus.InvalidDownload;
                    string statusMessage = string.Format("Validations of downloaded file {0} is failed.", this.FileInfoData.Name);
                    FileSystemUtil.DeleteFile(fileDownLoadPath);
                    this.DownloadCompleted(statusMessage);
                }
                else
                {
                    FileDownloadStatus = DownloadStatus.DownloadCompleted;
                    this.DownloadCompleted(@"Completed");
                }
            }
            catch (System.TimeoutException exp)
            {
                // Each handler logs the connection state only if the request was created; request
                // is null when building it is what failed.
                if (request != null)
                {
                    var servicePoint = request.ServicePoint;
                    Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                    Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);
                }
                // Without a response, the cast of 0 gives status code 0, shown as "Status Code is
                // 0" in the message.
                HttpStatusCode httpStatus = response != null ? response.StatusCode : 0;
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                string statusMessage = string.Format("Timeout Exception occured. Status of download response is {0}. ", exp.Message);
                string errorMessage = string.Format("Status Code is {0}. ", httpStatus);
                DownloadCompleted(statusMessage + errorMessage + exp.Message);
            }
            catch (WebException webexception)
            {
                if (request != null)
                {
                    var servicePoint = request.ServicePoint;
                    Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                    Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);
                }
                // Error statuses carry their response on the exception; a response obtained in the
                // try block before the failure takes precedence.
                var downloadResponse = webexception.Response as HttpWebResponse;
                WebExceptionStatus status = webexception.Status;
                HttpStatusCode httpStatus = 0;
                if (response != null)
                {
                    httpStatus = response.StatusCode;
                }
                else if (downloadResponse != null)
                {
                    httpStatus = downloadResponse.StatusCode;
                }

                this.setErrorDescription(httpStatus, status, webexception.Message);

                // A 404 ends as DownloadFailed with the package name logged; its message is built
                // below like other web errors.
                if ((downloadResponse != null) && (downloadResponse.StatusCode == HttpStatusCode.NotFound))
                {
                    string packageName = Path.GetFileName(this.FileInfoData.FilePathName);
                    string message = string.Format("The build version or the package name {0} is not found on the server.", packageName);
                    Log.Detailed.LogInformation(message);
                    FileDownloadStatus = DownloadStatus.DownloadFailed;
                    httpStatus = HttpStatusCode.NotFound;
                }
                else if (httpStatus != HttpStatusCode.ProxyAuthenticationRequired && httpStatus != HttpStatusCode.Unauthorized && ((status == WebExceptionStatus.ProtocolError) && (((HttpWebResponse)webexception.Response).StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)))
                {
                    // A 416 means the range asked for by a resumed request lies outside the server
                    // file, so the local file is discarded and the download restarts from byte 0;
                    // the early return leaves reporting to the nested call.
                    FileSystemUtil.DeleteFile(fileDownLoadPath);
                    this.FileInfoData.FileDownloadedSize = 0;
                    Download(e, downloadBgModel, downloadedFileHashKey);
                    return;
                }

                // All other web errors, including 401 and 407, are reported through one message
                // built from the exception status and the HTTP code.
                string statusMessage = string.Format("Web Exception occured. Status of download response is {0}. ", webexception.Status);
                string errorMessage = string.Format("Status Code is {0}. ", httpStatus);
                this.DownloadCompleted(statusMessage + errorMessage + webexception.Message);
            }
            catch (IOException ioexception)
            {
                if (request != null)
                {
                    var servicePoint = request.ServicePoint;
                    Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                    Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);
                }
                HttpStatusCode httpStatus = response != null ? response.StatusCode : 0;
                // IOException can come from the local file or from reading the response stream;
                // both are reported as Unknown.
                FileDownloadStatus = DownloadStatus.Unknown;
                string statusMessage = string.Format("Downloaded file is failed to copy at {0}. ", fileDownLoadPath);
                string errorMessage = string.Format("IO Exception occured. Status Code is {0}. ", httpStatus);
                this.DownloadCompleted(statusMessage + errorMessage + ioexception.Message);
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    var servicePoint = request.ServicePoint;
                    Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                    Log.Detailed.LogInformation("ConnectionGroupName = " + request.ConnectionGroupName);
                }
                HttpStatusCode httpStatus = response != null ? response.StatusCode : 0;
                this.setErrorDescription(httpStatus, WebExceptionStatus.UnknownError, ex.Message);
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                string statusMessage = string.Format("Exception occured. Status of download response is {0}. ", ex.Message);
                string errorMessage = string.Format("Status Code is {0}. ", httpStatus);
                DownloadCompleted(statusMessage + errorMessage + ex.Message);
            }
            finally
            {
                // Runs after every outcome, including returns from nested calls, and releases a
                // response left open by an exception.
                request = null;
                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                try
                {
                    // Only a cancelled download removes its partial file; failed or short
                    // downloads keep it so a later call can resume from its length. Delete errors
                    // are swallowed so cleanup cannot replace the reported outcome.
                    if (FileDownloadStatus == DownloadStatus.DownloadCanceled && (!string.IsNullOrEmpty(fileDownLoadPath) && File.Exists(fileDownLoadPath)))
                    {
                        FileSystemUtil.DeleteFile(fileDownLoadPath);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends a separate request for the whole file and reads only the Content-Length header,
        /// closing the response without reading the body; returns -1 when the header is missing and
        /// 0 when anything throws, including an unparsable link or an error status.
        /// </summary>
        private long GetFileSizeFromServer(string fileDownloadLink)
        {
            long fileSize = 0;

            try
            {
                HttpWebRequest downloadRequest = CreateWebRequestWithProxy(fileDownloadLink);

                using (HttpWebResponse downloadResponse = (HttpWebResponse)downloadRequest.GetResponse())
                {
                    fileSize = downloadResponse.ContentLength;
                    downloadResponse.Close();
                }
                downloadRequest.Abort();
            }
            catch (Exception)
            {
            }

            return fileSize;
        }

        /// <summary>
        /// Builds a request for FileDownloadLink; if TryCreate fails, uri stays null and
        /// WebRequest.Create throws, which callers handle as an ordinary exception.
        /// </summary>
        private HttpWebRequest CreateWebRequestWithProxy(string fileDownloadLink)
        {
            Uri uri;
            Uri.TryCreate(this.FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            Log.Detailed.LogInformation(string.Format("request URL: {0}", uri));

            // A proxy host with a nonzero port uses both; a host alone uses WebProxy's
            // single-string form; with no host the request keeps the default proxy.
            if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress) && DownloadMgrWebProxyPortAddress != 0)
            {
                request.Proxy = new WebProxy(DownloadMgrWebProxyAddress, DownloadMgrWebProxyPortAddress);
            }
            else if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress))
            {
                request.Proxy = new WebProxy(DownloadMgrWebProxyAddress);
            }

            // The same credential is sent to the target server and to the proxy.
            if (UserNetworkCredential != null)
            {
                var proxyCredentials = UserNetworkCredential;
                request.Credentials = proxyCredentials;
                request.Proxy.Credentials = proxyCredentials;
            }

            return request;
        }

        /// <summary>
        /// True only when the local file exists, is not empty and has exactly the server's
        /// Content-Length. A missing local file makes FileInfo.Length throw, and that, like any
        /// request error, returns false. Example: local 0 bytes gives false even if the remote is
        /// 0, and a remote -1 (no header) never matches.
        /// </summary>
        public bool IsDownloadedAlready()
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Uri uri = null;

            try
            {
                var fileName = Path.GetFileName(this.FileDownloadLink);
                this.FileInfoData.FileServerLink = this.FileDownloadLink;
                Uri.TryCreate(this.FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
                request = (HttpWebRequest)WebRequest.Create(uri);
                if (UserNetworkCredential != null)
                {
                    var proxyCredentials = UserNetworkCredential;
                    request.Credentials = proxyCredentials;
                }

                response = (HttpWebResponse)request.GetResponse();

                FileInfo fileInfo = new FileInfo(Path.Combine(this.FileDownloadScope, fileName));
                var localFileSize = fileInfo.Length;
                var remoteFileSize = response.ContentLength;

                return ((localFileSize != 0) && (localFileSize.Equals(remoteFileSize)));
            }
            catch
            {
                return false;
            }
            finally
            {
                request = null;
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
            }
        }

        /// <summary>
        /// Forwards the running byte count to DownloadProgressChanged; any exception from the
        /// conversion or the handler is swallowed, so progress reporting never stops the transfer.
        /// </summary>
        private void SetDownloadProgressInBytes(int iByteSize)
        {
            try
            {
                this.DownloadProgressChanged(Convert.ToUInt32(this.FileInfoData.FileDownloadedSize));
            }
            catch
            {
            }
        }
    }
}
