/*
 * Downloads one HTTP or HTTPS file into the folder FileDownloadScope, resuming a partial local
 * file with a Range request. Before downloading it asks the server for the size with a separate
 * request, skips the transfer when an existing file's hash already validates, and deletes a local
 * file already as large as the server copy. The copy loop honours pause and cancel on the shared
 * worker model and raises progress per chunk; afterwards a short file triggers a recursive retry,
 * and a complete one is validated before success is reported. Failures are caught and reported
 * through the completion event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class HttpDownloader : DownloadManagerBase
    {
        /// <summary>
        /// Starts at 0 and is not reset, so across recursive calls a short download is retried four
        /// times (counts 1 to 4) before the fifth short result becomes InvalidDownload.
        /// </summary>
        private int retryCount = 0;

        #region Constructors
        public HttpDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            this.FileDownloadLink = fileDownloadLink;
            this.FileDownloadScope = fileDownloadScope;
        }
        #endregion

        #region Download

        public void Download(DoWorkEventArgs e, BgWkrProgressModel downloadBgModel, string downloadedFileHashKey)
        {
            HttpWebRequest webRequest = null;
            HttpWebResponse webResponse = null;
            FileStream writeStream = null;
            byte[] buffer = new byte[1024 * 1000];
            string strFileName = Path.GetFileName(FileDownloadLink);
            string strDownloadPathFile = Path.Combine(FileDownloadScope, strFileName);
            FileInfoData.FileServerLink = FileDownloadLink;
            FileInfoData.FileHashKey = downloadedFileHashKey; // this info required for BU and for complete package file download hash key :AU
            FileInfoData.FilePathName = strDownloadPathFile;
            // The size lookup gives -1 when the server sends no Content-Length and 0 on any error;
            // Math.Max turns both into 0, which later skips the short-file retry check.
            FileInfoData.FileActualSize = (ulong)Math.Max(0L, GetFileSizeFromServer(FileDownloadLink));
            FileInfoData.FileDownloadedSize = 0;

            if (File.Exists(strDownloadPathFile))
            {
                FileInfo fileInfo = new FileInfo(strDownloadPathFile);
                // The existing file's length becomes the resume offset: a 400-byte partial file
                // means the request asks for bytes from 400 on.
                FileInfoData.FileDownloadedSize = (fileInfo != null) ? Convert.ToUInt64(fileInfo.Length) : 0;

                var validator = new DownloadFileValidator(FileInfoData);

                // A file whose hash already matches is reported as AlreadyDownloaded without any
                // transfer.
                if (validator.ValidateOnlyHashOfDownloadedFile()) // AU file not used for update  found in the C:\program files x86\LAC\AD\Downloaded path hash matched..
                {
                    this.FileDownloadStatus = DownloadStatus.AlreadyDownloaded;
                    DownloadCompleted("Already Downloaded");
                    return;
                }
                // A file at least as large as the server size cannot be resumed, so it is deleted
                // and counting restarts at 0; with an unknown size of 0 this deletes any existing
                // file that failed the hash check.
                if (FileInfoData.FileDownloadedSize >= FileInfoData.FileActualSize)
                {
                    FileSystemUtil.DeleteFile(strDownloadPathFile);
                    FileInfoData.FileDownloadedSize = 0;
                }
            }

            try
            {
                webRequest = CreateWebRequestWithProxy(FileDownloadLink);
                ServicePoint servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}", 
                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);
                if (FileInfoData.FileDownloadedSize > 0)
                {
                    // AddRange asks for bytes from this offset to the end; a server that honours
                    // it answers 206 Partial Content.
                    webRequest.AddRange(Convert.ToInt64(FileInfoData.FileDownloadedSize));
                    Log.Detailed.LogInformation(string.Format("Resuming download at {0}", FileInfoData.FileDownloadedSize));
                }
                webResponse = (HttpWebResponse)webRequest.GetResponse();
                // Example: 400 bytes on disk but the server answers 200 with the whole file;
                // appending would duplicate those 400 bytes, so counting restarts at 0 on an empty
                // file.
                if (FileInfoData.FileDownloadedSize > 0 && webResponse.StatusCode != HttpStatusCode.PartialContent)
                {
                    // The server sent the whole file, so the partial file is replaced.
                    FileSystemUtil.DeleteFile(strDownloadPathFile);
                    FileInfoData.FileDownloadedSize = 0;
                }

                Log.Detailed.LogInformation(string.Format("response URL: {0}", webResponse.ResponseUri));
                Log.Detailed.LogInformation(string.Format ("Remaining download size {0}", webResponse.ContentLength));
                servicePoint = webRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: name:{0} LeaseTimeOut:{1} ConnectionLimit:{2} CurrentConnections:{3} MaxIdleTime:{4} IdleSince:{5}",
    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName = " + webRequest.ConnectionGroupName);

                if (!Directory.Exists(FileDownloadScope))
                {
                    Directory.CreateDirectory(FileDownloadScope);
                }

                using (Stream stream = webResponse.GetResponseStream())
                {
                    //Wait if downloading is paused
                    if (downloadBgModel != null) { downloadBgModel.WaitOnWorkerThread(); }
                    // FileMode.Append writes after any kept partial bytes and creates the file if
                    // it was deleted above; FileShare.None keeps other readers and writers out
                    // during the copy.
                    using (writeStream = new FileStream(strDownloadPathFile, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        // Measure download time
                        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                        stopWatch.Restart();

                        int iSize;
                        while ((iSize = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            FileInfoData.FileDownloadedSize += (uint)iSize;
                            // The counter includes resumed bytes, so equality means the whole
                            // server file is accounted for, not just this response.
                            if (FileInfoData.FileDownloadedSize == FileInfoData.FileActualSize)
                            {
                                Log.Detailed.LogInformation("download finished");
                            }

                            //Wait if downloading is paused
                            if (downloadBgModel != null) { downloadBgModel.WaitOnWorkerThread(); }

                            //User requested to cancel the download
                            //Stop the process now.
                            if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread)
                            {
                                // The partial file is deleted later in the finally block once the
                                // status is DownloadCanceled.
                                e.Cancel = true;
                                break;
                            }

                            // Inform UI for download progress change
                            SetDownloadProgressInBytes((int)FileInfoData.FileDownloadedSize);

                            // Write packet data into the local file
                            writeStream.Write(buffer, 0, iSize);
                        } // end while

                        writeStream.Flush();
                        stopWatch.Stop();
                        Log.Detailed.LogInformation(string.Format("downloaded {0} bytes of data in {1} ms", FileInfoData.FileDownloadedSize, stopWatch.ElapsedMilliseconds));
                        writeStream.Close();


                    } // end using filestream
                } // end using webresponse stream
                webRequest = null;
                webResponse.Close();
                webResponse = null;

                //Check whether download cancel requested or not
                if (downloadBgModel != null && downloadBgModel.IsCancelWorkerThread)
                {
                    // Cancel is checked first, so a cancelled download is never retried or
                    // validated; e.Result, if a handler set one, is appended to the message.
                    FileDownloadStatus = DownloadStatus.DownloadCanceled;
                    string sCancelMsg = e.Result != null ? e.Result.ToString() : string.Empty;
                    sCancelMsg = string.Format("Download is Cancelled by the user." + sCancelMsg);
                    DownloadCompleted(sCancelMsg);
                }
                else if ((FileInfoData.FileDownloadedSize != 0) && (FileInfoData.FileActualSize != 0) && FileInfoData.FileDownloadedSize < FileInfoData.FileActualSize)
                {
                    // Only reached when both sizes are known and the file is short; the recursive
                    // call does a fresh size lookup and resumes from the new file length.
                    if (retryCount > 3)
                    {
                        FileDownloadStatus = DownloadStatus.InvalidDownload;
                        string sMessage = string.Format("Download Failed. The downloaded size of the file {0} is {1} but the actual size of the file {2} is {3}", strFileName, FileInfoData.FileDownloadedSize, strFileName, FileInfoData.FileActualSize);
                        DownloadCompleted(sMessage);
                    }
                    else
                    {
                        retryCount++;
                        Log.Detailed.LogInformation(string.Format("internal retry handling #{0}, calling Download() ", retryCount));
                        Download(e, downloadBgModel, downloadedFileHashKey);
                    }
                }
                else if (File.Exists(strDownloadPathFile) && !new DownloadFileValidator(FileInfoData).ValidateDownloadedFile())
                {
                    // A complete file that fails validation is deleted so a later attempt starts
                    // clean.
                    FileDownloadStatus = DownloadStatus.InvalidDownload;
                    string sMessage = string.Format("Validations of downloaded file {0} is failed.", FileInfoData.Name);
                    FileSystemUtil.DeleteFile(strDownloadPathFile);
                    DownloadCompleted(sMessage);
                }
                else
                {
                    this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                    DownloadCompleted("Completed");
                }
            }
            catch( Exception ex )
            {
                // DownloadFailed is the default here; the IOException branch and
                // setErrorDescription below replace it.
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                // webResponse is normally still null when GetResponse threw, so the code usually
                // comes from the WebException's response, or is 0 when there is none.
                HttpStatusCode httpStatusCode = GetHttpStatusCode(webResponse, ex);
                string msg = string.Format("Download failed with {0} '{1}'. Status code = '{2}'", ex.GetType().Name, ex.Message, httpStatusCode);
                if (ex is System.TimeoutException)
                {
                }
                else if( ex is IOException )
                {
                    this.FileDownloadStatus = DownloadStatus.InvalidDownload;
                    msg = string.Format(
                        "Download failed with {0} '{1}'. Failed to copy to '{2}'. Status code = '{3}'", 
                        ex.GetType().Name, ex.Message, strDownloadPathFile, httpStatusCode);
                }
                else if( ex is WebException )
                {
                    // Passing UnknownError skips the first switch in setErrorDescription, so only
                    // the HTTP code decides: 401 and 407 give ProxyAuthenticationRequired,
                    // anything else DownloadFailed.
                    setErrorDescription(httpStatusCode, WebExceptionStatus.UnknownError, ex.Message);

                    HttpWebResponse response = ((WebException)ex).Response as HttpWebResponse;
                    if (response != null)
                    {
                        HttpStatusCode responseStatusCode = response.StatusCode;
                        response.Close();
                        // A 404 keeps the status chosen above and only names the missing file in
                        // the message.
                        if (responseStatusCode == HttpStatusCode.NotFound)
                        {
                            httpStatusCode = HttpStatusCode.NotFound;
                            msg = string.Format("Download failed with {0} '{1}'. Not found on server '{2}'. Status code = '{3}'", 
                                ex.GetType().Name, ex.Message, Path.GetFileName(FileInfoData.FilePathName), httpStatusCode);
                        }
                        else if (responseStatusCode == HttpStatusCode.RequestedRangeNotSatisfiable
                            && httpStatusCode != HttpStatusCode.ProxyAuthenticationRequired
                            && httpStatusCode != HttpStatusCode.Unauthorized
                            && ((WebException)ex).Status == WebExceptionStatus.ProtocolError)
                        {
                            //previously download file is corrupted, so deleting and re-doing download
                            FileSystemUtil.DeleteFile(strDownloadPathFile);
                            // A 416 means the Range offset lies at or past the server's end; this
                            // call returns right after the restart, so the failure is neither
                            // logged nor reported here and the status comes from the new attempt.
                            FileInfoData.FileDownloadedSize = 0;
                            Download(e, downloadBgModel, downloadedFileHashKey);
                            return;
                        }
                    }
                }
                else
                {
                    setErrorDescription(httpStatusCode, WebExceptionStatus.UnknownError, ex.Message);
                }

                Log.Detailed.LogError(ex, msg);
                // webRequest is set to null once the copy finishes, so service point details are
                // only logged for failures before that point.
                LogHttpWebRequest(webRequest);
                DownloadCompleted(msg);
            }
            finally
            {
                webRequest = null;
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }
                // in case the download has been cancelled we try to remove the partial file
                try
                {
                    // Removes the partial file after a cancel; any error while deleting is
                    // swallowed so the finally block never throws.
                    if (FileDownloadStatus == DownloadStatus.DownloadCanceled)
                    {
                        if (!string.IsNullOrEmpty(strDownloadPathFile) && File.Exists(strDownloadPathFile))
                            FileSystemUtil.DeleteFile(strDownloadPathFile);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Logs nothing when the request is null.
        /// </summary>
        private void LogHttpWebRequest(HttpWebRequest httpWebRequest)
        {
            if (httpWebRequest != null)
            {
                ServicePoint servicePoint = httpWebRequest.ServicePoint;
                Log.Detailed.LogInformation(string.Format("ServicePoint details: ConnectionName={0} LeaseTimeOut={1} ConnectionLimit={2} CurrentConnections={3} MaxIdleTime={4} IdleSince={5}",
                                                    servicePoint.ConnectionName, servicePoint.ConnectionLeaseTimeout, servicePoint.ConnectionLimit, servicePoint.CurrentConnections, servicePoint.MaxIdleTime, servicePoint.IdleSince));
                Log.Detailed.LogInformation("ConnectionGroupName=" + httpWebRequest.ConnectionGroupName);
            }
        }

        /// <summary>
        /// Prefers the live response, then the HTTP response carried by a WebException; a timeout
        /// or any other exception yields 0.
        /// </summary>
        private HttpStatusCode GetHttpStatusCode(HttpWebResponse httpWebResponse, Exception ex = null)
        {
            if (httpWebResponse != null)
                return httpWebResponse.StatusCode;

            if (ex != null)
            {
                WebException webException = ex as WebException;
                if (webException != null && webException.Response != null)
                {
                    HttpWebResponse errorResponse = webException.Response as HttpWebResponse;
                    if (errorResponse != null)
                        return errorResponse.StatusCode;
                }
            }
            return (HttpStatusCode)0;
        }

        #endregion

        #region Auxiliary

        /// <summary>
        /// Get the size of the file that needs to be download
        /// </summary>
        private long GetFileSizeFromServer(string fileDownloadLink)
        {
            //Get the Download file size first
            long fileSize = 0;
            HttpWebRequest objRequest = null;
            try
            {
                // A full request is sent just to read ContentLength, then the response is closed
                // and the request aborted; proxy and credentials match the real download.
                objRequest = CreateWebRequestWithProxy(fileDownloadLink);

                using (HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse())
                {
                    //Gets the number of bytes in the requested file.
                    fileSize = objResponse.ContentLength;
                    objResponse.Close();
                }
                objRequest.Abort();
            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Close();
                // On failure the error response is closed to free the connection, and 0 is
                // returned.
                Log.Detailed.LogError(ex, "Exception in GetFileSizeFromServer");
            }
            return fileSize;
        }

        private HttpWebRequest CreateWebRequestWithProxy(string fileDownloadLink)
        {
            HttpWebRequest objRequest = null;
            Uri uri;
            // The URL comes from FileDownloadLink rather than the parameter; both callers pass
            // that same value.
            Uri.TryCreate(this.FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);

            objRequest = (HttpWebRequest)WebRequest.Create(uri);
            Log.Detailed.LogInformation(string.Format("request URL: {0}", uri));

            // Use the Proxy information... if only proxy is enabled
            // else connects directly to the internet
            if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress) && DownloadMgrWebProxyPortAddress != 0)
            {
                // A nonzero port gives a proxy built from host and port; with port 0 the address
                // string alone is passed to WebProxy.
                objRequest.Proxy = new WebProxy(DownloadMgrWebProxyAddress, DownloadMgrWebProxyPortAddress);
            }
            else if (!string.IsNullOrEmpty(DownloadMgrWebProxyAddress))
            {
                objRequest.Proxy = new WebProxy(DownloadMgrWebProxyAddress);
            }

            // for proxy try and catch so that we are get the credentails.
            if (UserNetworkCredential != null)
            {
                NetworkCredential networkCredential = UserNetworkCredential;
                objRequest.Credentials = networkCredential;
                objRequest.Proxy.Credentials = networkCredential;
            }

            return objRequest;
        }

        /// <summary>
        /// Used to check if the file is already downloaded or not
        /// </summary>
        public bool IsDownloadedAlready()
        {
            // Compares the local file's length with the server's ContentLength and returns true
            // only when they match and are nonzero. A missing local file makes FileInfo.Length
            // throw, which the catch turns into false; this request sets credentials but no proxy.
            HttpWebRequest objRequest = null;
            HttpWebResponse objResponse = null;
            Uri uri = null;

            try
            {
                string strFileName = Path.GetFileName(FileDownloadLink);
                FileInfoData.FileServerLink = FileDownloadLink;
                Uri.TryCreate(this.FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);

                objRequest = (HttpWebRequest)WebRequest.Create(uri);

                // for proxy try and catch so that we are get the credentails.
                if (UserNetworkCredential != null)
                {
                    NetworkCredential networkCredential = UserNetworkCredential;
                    objRequest.Credentials = networkCredential;
                }

                objResponse = (HttpWebResponse)objRequest.GetResponse();

                //Check the local file is not available..
                FileInfo fileInfo = new FileInfo(Path.Combine(FileDownloadScope, strFileName));
                long downloadedSize = fileInfo.Length;
                long fileServerSize = objResponse.ContentLength;

                if (downloadedSize != 0 && downloadedSize.Equals(fileServerSize))
                    return true;
            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Close();
                //In any case we assume the file is not downloded
                return false;
            }
            finally
            {
                objRequest = null;
                if (objResponse != null)
                {
                    objResponse.Close();
                    objResponse = null;
                }
            }
            return false;
        }

        
        #endregion

        #region Eventing
        private void SetDownloadProgressInBytes(int iByteSize)
        {
            try
            {
                // The argument is not read; the reported value is FileInfoData.FileDownloadedSize,
                // which includes resumed bytes, and exceptions from progress handlers are
                // swallowed so they cannot stop the download.
                DownloadProgressChanged((uint)this.FileInfoData.FileDownloadedSize);
            }
            catch
            {
            }
        }
        #endregion
    }
}
