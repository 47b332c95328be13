/*
 * Downloads one file over HTTP into a local folder, resuming a partial copy when one exists and
 * validating the result. Download first probes the server size, then checks any local copy. A copy
 * that passes the hash check ends the call at once, a copy at or past the server size is deleted,
 * and a smaller one is resumed with a range request. The response is then streamed in chunks into
 * the file in append mode, with progress reported and cancellation checked after each read. Short
 * downloads and range errors lead to recursive calls of Download, and outcomes are reported
 * through DownloadCompleted, with a status left in FileDownloadStatus.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    public class HttpDownloader : DownloadManagerBase
    {
        /// <summary>
        /// Counts short-download restarts. It lives on the instance and is not reset anywhere in
        /// this class. Because the retry check passes for the values 0 through 3, it allows four
        /// restarts in all.
        /// </summary>
        int retryCount = 0; // Retry counter
        /// <summary>
        /// Only stores the link and the target folder; no network or disk work happens until
        /// Download or IsDownloadedAlready is called.
        /// </summary>
        public HttpDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            this.FileDownloadLink = fileDownloadLink;
            this.FileDownloadScope = fileDownloadScope;
        }

        /// <summary>
        /// Runs for a background worker: e carries cancellation and the result back to it,
        /// downloadBgModel (may be null) can hold or cancel the copy, and downloadedFileHashKey is
        /// the hash the validator checks. Recursive calls pass the same arguments and rebuild all
        /// local state from the file on disk.
        /// </summary>
        public void Download(System.ComponentModel.DoWorkEventArgs e, BgWkrProgressModel downloadBgModel, string downloadedFileHashKey)
        {
            HttpWebRequest webRequest = null; // Holds the request object
            HttpWebResponse webResponse = null; // Holds the response object
            FileStream outputFileStream = null; // Holds the output file
            int bytesRead;
            // Read buffer of 1,024,000 bytes; each Read may return fewer bytes, and only bytesRead
            // bytes are counted and written.
            byte[] buffer = new byte[1024 * 1000]; // ~1MB
            // The local name is the last segment of the link, so a link ending in /pkg.zip is
            // saved as pkg.zip inside FileDownloadScope.
            string strFileName = Path.GetFileName(FileDownloadLink);
            string strFilePath = Path.Combine(FileDownloadScope, strFileName);

            // FileInfoData is shared with DownloadFileValidator, so the link, hash and path must
            // be set before any validation runs.
            FileInfoData.FileServerLink = FileDownloadLink;
            FileInfoData.FileHashKey = downloadedFileHashKey;
            FileInfoData.FilePathName = strFilePath;
            // A failed size probe, or a server that sends no length, yields 0, which later turns
            // off the short-download retry and lets the range request end at 0.
            FileInfoData.FileActualSize = (uint) Math.Max(0L, GetFileSizeFromServer(FileDownloadLink));

            //if file already downloaded
            if (File.Exists(strFilePath))
            {
                // On a recursive call this reloads the size already on disk, which becomes the
                // resume offset.
                FileInfo fileInfo = new FileInfo(strFilePath);
                FileInfoData.FileDownloadedSize = (uint)(fileInfo != null ? Convert.ToUInt64(fileInfo.Length) : 0);             
                DownloadFileValidator validator = new DownloadFileValidator(FileInfoData);
                if (validator.ValidateOnlyHashOfDownloadedFile())
                {
                    FileDownloadStatus = DownloadStatus.AlreadyDownloaded;
                    DownloadCompleted("Already Downloaded");
                    return;
                }
                else if (FileInfoData.FileDownloadedSize >= FileInfoData.FileActualSize)
                {
                    Utility.DeleteFileWithRetry(strFilePath, false);
                    FileInfoData.FileDownloadedSize = 0;
                }
            }

            /* Create a new HttpWebRequest Object with proxy and ntlm authentication. */
            try
            {
                webRequest = CreateWebRequestWithProxy(FileDownloadLink);
                ServicePoint servicePoint = webRequest.ServicePoint;
                // This setting is process-wide and limits later connections to TLS 1.1 and 1.2; it
                // is set again before each request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
               
                //set the starting point of resumed download
                if (FileInfoData.FileDownloadedSize > 0)
                {
                    // Asks for bytes from the local size up to the server size, e.g. 4,000,000 to
                    // 10,000,000 when 4,000,000 bytes are already on disk.
                    webRequest.AddRange(Convert.ToInt64(FileInfoData.FileDownloadedSize), Convert.ToInt64(FileInfoData.FileActualSize));
                    Log.Detailed.LogInformation(string.Format("Resuming download at {0}", FileInfoData.FileDownloadedSize));

                }

                //start the download and get the response
                webResponse = (HttpWebResponse)webRequest.GetResponse();
                // A resume counts only if the server answers 206. Any other success means the body
                // starts at byte 0, so appending it to the partial file would corrupt the result.
                if (FileInfoData.FileDownloadedSize > 0 && webResponse.StatusCode != HttpStatusCode.PartialContent)
                {
                    // The server sent the whole file, so the partial file is replaced.
                    Utility.DeleteFileWithRetry(strFilePath, false);
                    FileInfoData.FileDownloadedSize = 0;
                }

                Log.Detailed.LogInformation(string.Format("response URL: {0}", webResponse.ResponseUri));
                Log.Detailed.LogInformation(string.Format("Remaining download size {0}", webResponse.ContentLength));

                // Read again after GetResponse so the log shows the connection state once a
                // connection is in use.
                servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit,
                    servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);

                //if the directory specified does not exist, create it.
                if (!Directory.Exists(FileDownloadScope))
                {
                    // The folder is created only after a response arrives, so a request that fails
                    // creates no folder.
                    Directory.CreateDirectory(FileDownloadScope);
                }

                // Get the stream and copy it in the designataed file
                using (Stream largeFileStream = webResponse.GetResponseStream())
                {
                    // The model is consulted before the file is opened and after every read.
                    // Cancellation is checked only after a read, so the chunk just read is counted
                    // but not written, and the finally block then deletes the file.
                    if (downloadBgModel != null)
                        downloadBgModel.WaitOnWorkerThread();
                    // Append mode creates the file when it is missing and otherwise continues
                    // after the bytes already present; FileShare.None keeps other handles out
                    // during the copy.
                    using (outputFileStream = new FileStream(strFilePath, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        Stopwatch stopwatch = new Stopwatch();
                        stopwatch.Restart();
                        while ((bytesRead = largeFileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // The running total includes the resume offset, so it tracks the size
                            // of the whole file rather than of this response alone.
                            FileInfoData.FileDownloadedSize += (uint)bytesRead;
                            // This only logs; the loop keeps running until the stream ends.
                            if (FileInfoData.FileDownloadedSize == FileInfoData.FileActualSize)
                            {
                                Log.Detailed.LogInformation("download finished");
                            }

                            if (downloadBgModel != null)
                                downloadBgModel.WaitOnWorkerThread();
                            if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread == true)
                            {
                                e.Cancel = true;
                                break;
                            }
                            //progress bar updation 
                            SetDownloadProgressInBytes((int)FileInfoData.FileDownloadedSize);

                            outputFileStream.Write(buffer, 0, bytesRead);
                        }

                        outputFileStream.Flush();
                        stopwatch.Stop();
                        Log.Detailed.LogInformation(String.Format("downloaded {0} bytes of data in {1} ms",
                            FileInfoData.FileDownloadedSize, stopwatch.ElapsedMilliseconds));
                        outputFileStream.Close();
                    }

                }

                // The response is closed here on success, so the finally block finds it null and
                // does not close it again.
                webRequest = null;
                webResponse.Close();
                webResponse = null;

                // Results are checked in order: cancellation first, then a short download, then
                // validation of a complete file.
                if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread == true)
                {
                    FileDownloadStatus = DownloadStatus.DownloadCanceled;
                    // Any text already in e.Result is appended to the cancellation message.
                    string strStatus = e.Result != null ? e.Result.ToString() : string.Empty;
                    strStatus = string.Format("Download is Cancelled by the user." + strStatus);
                    DownloadCompleted(strStatus);
                }
                else if (FileInfoData.FileDownloadedSize != 0 && FileInfoData.FileActualSize != 0 && FileInfoData.FileDownloadedSize < FileInfoData.FileActualSize)
                {
                    if (retryCount <= 3)
                    {
                        
                        retryCount += 1;
                        Log.Detailed.LogInformation(string.Format("internal retry handling #{0}, calling Download() ", retryCount));

                        // The recursive call probes the size again and resumes from the new file
                        // length. For example, a stream that ends at 9,000,000 of 10,000,000 bytes
                        // resumes with a range starting at 9,000,000. Once retryCount reaches 4,
                        // the download is reported invalid instead.
                        Download(e,downloadBgModel, downloadedFileHashKey);
                        return;
                    }
                    else
                    {
                        FileDownloadStatus = DownloadStatus.InvalidDownload;
                        string strStatus = string.Format("Download Failed. The downloaded size of the file {0} is {1} but the actual size of the file {2} is {3}",
                            strFileName, FileInfoData.FileDownloadedSize, strFileName, FileInfoData.FileActualSize);
                        DownloadCompleted(strStatus);                       
                    }
                }
                else
                {                   
                    if (File.Exists(strFilePath))
                    {
                        DownloadFileValidator validator = new DownloadFileValidator(FileInfoData);
                        // Full validation of the finished file. A file that fails is deleted, so
                        // the next attempt starts from zero.
                        if (!validator.ValidateDownloadedFile())
                        {
                            FileDownloadStatus = DownloadStatus.InvalidDownload;
                            string strStatus = string.Format("Validations of downloaded file {0} is failed.", FileInfoData.Name);
                            Utility.DeleteFileWithRetry(strFilePath, false);
                            DownloadCompleted(strStatus);
                            
                        }
                        else
                        {
                            FileDownloadStatus = DownloadStatus.DownloadCompleted;
                            DownloadCompleted("Completed");
                        }
                    }
                    else
                    {
                        FileDownloadStatus = DownloadStatus.DownloadCompleted;
                        DownloadCompleted("Completed");
                    }                   
                }
            }
            catch (TimeoutException timeOutException)
            {
                // Each handler logs the connection state and takes the status code from
                // webResponse when a response had already arrived, otherwise 0, before reporting a
                // message.
                ServicePoint servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit,
                    servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
                HttpStatusCode statusCode = webResponse != null ? webResponse.StatusCode : 0;
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                string strStatus =  string.Format(@"Timeout Exception occured. Status of download response is {0}. ", timeOutException.Message);
                string strStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(strStatus + strStatusCode + timeOutException.Message);
            }
            catch (WebException webException)
            {
                ServicePoint servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit,
                    servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
                // The server's error response, if there is one, is read for its status code and
                // then closed at once.
                HttpWebResponse exceptionResponse = webException.Response as HttpWebResponse;
                WebExceptionStatus webExceptionStatus = webException.Status;
                HttpStatusCode exceptionStatusCode = exceptionResponse != null ? exceptionResponse.StatusCode : 0;
                if (exceptionResponse != null)
                {
                    exceptionResponse.Close();
                }
                //  the exceptionResponse object fr msix client comes as null so used webResponse object to get status code in resumed download.
                HttpStatusCode statusCode = 0;
                if (webResponse != null)
                {
                    statusCode = webResponse.StatusCode;
                }
                else if (exceptionResponse != null)
                {
                    statusCode = exceptionStatusCode;
                }
                setErrorDescription(statusCode, webExceptionStatus, webException.Message);

                // A 404 from the server is reported as a failed download and is not retried.
                if (exceptionResponse != null && exceptionStatusCode == HttpStatusCode.NotFound)
                {
                    string strName = Path.GetFileName(FileInfoData.FilePathName);
                    string strNotFoundMsg = string.Format("The build version or the package name {0} is not found on the server.", strName);
                    Log.Detailed.LogInformation(strNotFoundMsg);
                    FileDownloadStatus = DownloadStatus.DownloadFailed;
                    statusCode = HttpStatusCode.NotFound;
                } // status code 416 means RequestedRangeNotSatisfiable.
                else if (statusCode != HttpStatusCode.ProxyAuthenticationRequired &&
                         statusCode != HttpStatusCode.Unauthorized &&
                         webExceptionStatus == WebExceptionStatus.ProtocolError &&
                         exceptionStatusCode ==
                         HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    // A 416 means the resume offset lies beyond the end of the server file, so the
                    // local file is dropped and the download starts again from byte 0.
                    Utility.DeleteFileWithRetry(strFilePath, false);
                    FileInfoData.FileDownloadedSize = 0;
                    // This restart does not touch retryCount, so it is not limited by
                    // the retry counter.
                    Download(e, downloadBgModel, downloadedFileHashKey);
                    return;
                }
                string strStatus = string.Format("Web Exception occured. Status of download response is {0}. ", webException.Status);
                string strStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(strStatus + strStatusCode + webException.Message);

            }
            catch (IOException ioException)
            {
                // Disk or stream errors leave the status Unknown, unlike the other handlers.
                ServicePoint servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit,
                    servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
                HttpStatusCode statusCode = webResponse != null ? webResponse.StatusCode : 0;
                FileDownloadStatus = DownloadStatus.Unknown;
                string strStatus = string.Format(@"Downloaded file is failed to copy at {0}. ", strFilePath);
                string strStatusCode = string.Format("IO Exception occured. Status Code is {0}. ", statusCode);
                DownloadCompleted(strStatus + strStatusCode + ioException.Message);
            }
            catch (Exception exception)
            {
                ServicePoint servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit,
                    servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
                HttpStatusCode statusCode = webResponse != null ? webResponse.StatusCode : 0;
                // Unexpected errors are recorded with WebExceptionStatus.UnknownError, since there
                // is no web status to report.
                setErrorDescription(statusCode, WebExceptionStatus.UnknownError, exception.Message);
                FileDownloadStatus = DownloadStatus.DownloadFailed;
                string strStatus = string.Format(@"Exception occured. Status of download response is {0}. ", exception.Message);
                string strStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(strStatus + strStatusCode + exception.Message);
            }
            finally
            {
                // Runs after every path, including the ones that recursed. It closes a response
                // still open after an exception and removes the partial file of a cancelled
                // download.
                webRequest = null;
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }

                try
                {
                    if (FileDownloadStatus == DownloadStatus.DownloadCanceled && !string.IsNullOrEmpty(strFilePath) &&
                        File.Exists(strFilePath))
                    {
                        Utility.DeleteFileWithRetry(strFilePath, false);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while deleting the cancelled file is only logged, so it cannot
                    // replace the outcome already reported.
                    Log.Detailed.LogInformation("Exception :", ex.Message);
                }
            }


        }

        /// <summary>
        /// Sends a full request only to read Content-Length, then aborts without reading the body.
        /// Any failure gives 0, and a missing length gives -1, which Download turns into 0.
        /// </summary>
        private long GetFileSizeFromServer(string fileDownloadLink)
        {
            long fileSize = 0;
            try
            {
                HttpWebRequest webRequest = CreateWebRequestWithProxy(fileDownloadLink);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    fileSize = webResponse.ContentLength;
                    webResponse.Close();
                }
                 webRequest.Abort();
            }
            catch (Exception)
            {
            }

            return fileSize;
        }

        /// <summary>
        /// Builds a request for FileDownloadLink with the configured proxy: address and port when
        /// the port is non-zero, the address alone otherwise, and the default proxy when no address
        /// is set. User credentials, when present, are given to both the server and the proxy.
        /// </summary>
        private HttpWebRequest CreateWebRequestWithProxy(string fileDownloadLink)
        {
            Uri uri;
            Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            Log.Detailed.LogInformation(string.Format("request URL: {0}", uri));

            if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress) && DownloadMgrWebProxyPortAddress != 0)
            {
                webRequest.Proxy = new WebProxy(DownloadMgrWebProxyAddress, DownloadMgrWebProxyPortAddress);
            }
            else if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress))
            {
                webRequest.Proxy = new WebProxy(DownloadMgrWebProxyAddress);
            }

            if (UserNetworkCredential != null)
            {
                NetworkCredential credential = UserNetworkCredential;
                webRequest.Credentials = credential;
                webRequest.Proxy.Credentials = credential;
            }
   
            return webRequest;
        }
   
        /// <summary>
        /// Returns true only when the local file is non-empty and its length equals the
        /// Content-Length of a fresh request. This request carries credentials but not the
        /// configured proxy. Any failure, such as a missing local file, gives false.
        /// </summary>
        public bool IsDownloadedAlready()
        {
            HttpWebRequest webRequest = null;
            HttpWebResponse webResponse = null;
            Uri uri = null;
            try
            {
                string strName = Path.GetFileName(this.FileDownloadLink);
                FileInfoData.FileServerLink = this.FileDownloadLink;

                //check from server
                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
                webRequest = (HttpWebRequest)WebRequest.Create(uri);

                if (UserNetworkCredential != null)
                {
                    NetworkCredential credential = UserNetworkCredential;
                    webRequest.Credentials = credential;
                }
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                webResponse = (HttpWebResponse)webRequest.GetResponse();
                
                FileInfo fileInfo = new FileInfo(Path.Combine(FileDownloadScope, strName));
                long localStreamLen = fileInfo.Length;
                long serverStreamLen = webResponse.ContentLength;
                return localStreamLen != 0 && (localStreamLen.Equals(serverStreamLen));
            }
            catch
            {
                return false;
            }
            finally
            {
                webRequest = null;
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

        }

        /// <summary>
        /// Forwards the running total from FileInfoData to DownloadProgressChanged. An exception
        /// from a progress listener is swallowed, so it cannot stop the copy loop.
        /// </summary>
        private void SetDownloadProgressInBytes(int iByteSize)
        {
            try
            {
                DownloadProgressChanged(FileInfoData.FileDownloadedSize);
            }
            catch { }
        }
        
    }
}
