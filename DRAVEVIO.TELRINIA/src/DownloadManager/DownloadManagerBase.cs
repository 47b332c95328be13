/*
 * Chooses a downloader by the link's URI scheme, hands it proxy settings, credentials, the
 * caller's event handlers and the worker model, runs it, then copies its status and error text
 * back onto this object. HTTP and HTTPS go to HttpDownloader, FTP to FtpClientDownloader, and file
 * or any other scheme to WebClientDownloader. It is also their base class, supplying FileInfoData,
 * the completion and progress events and setErrorDescription, which maps HTTP failures to a status
 * and message. Pause, Resume, the cancel checks and IsDownloadStopped all act on the
 * BgWkrProgressModel that StartWorkerThread creates, so without that call they do nothing.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadManagerBase : IDisposable
    {
        /// <summary>
        /// Worker model shared with the downloader for pausing and cancelling; it is null until
        /// StartWorkerThread runs and again after Dispose.
        /// </summary>
        public BgWkrProgressModel downloadBgWkModel;
        protected string FileDownloadLink { get; set; }
        protected string FileDownloadScope { get; set; }
        /// <summary>
        /// Per-download sizes and paths; the completion and progress events read their byte counts
        /// from here.
        /// </summary>
        protected FileData FileInfoData { get; set; }

        /// <summary>
        /// Reports false whenever no worker model exists, so a download started without
        /// StartWorkerThread never reads as cancelled.
        /// </summary>
        public bool IsDownloadCanceled
        {
            get
            {
                if (downloadBgWkModel == null) { return false; }

                return downloadBgWkModel.IsCancelWorkerThread;
            }
        }

        /// <summary>
        /// Set by setErrorDescription or by a derived downloader, and copied back from the
        /// downloader after Download returns.
        /// </summary>
        public DownloadStatus FileDownloadStatus { get; protected set; }
        public string ErrorDescription { get; protected set; }
        /// <summary>
        /// Used only on the HTTP path: an empty address means no proxy is set on the request, and
        /// port 0 means the address is used without a port.
        /// </summary>
        public string DownloadMgrWebProxyAddress { get; set; }
        public int DownloadMgrWebProxyPortAddress { get; set; }
        /// <summary>
        /// Copied unchanged to HttpDownloader in Download; the FTP and file downloaders do not
        /// receive these values.
        /// </summary>
        public byte[] SecuredUserString { get; set; }
        public byte[] SecuredUserDorwssap { get; set; }
        public byte[] UserDomain { get; set; }
        /// <summary>
        /// HttpDownloader puts these on both the request and its proxy.
        /// </summary>
        public NetworkCredential UserNetworkCredential { get; set; }

        /// <summary>
        /// To send the downloading completed 
        /// </summary>
        public event EventHandler<DownloadCompleteEventArgs> OnDownloadCompleted;
        /// <summary>
        /// To know the progressbar percentage  
        /// </summary>
        public event EventHandler<DownloadProgressChangedEventArgs> OnDownloadProgressChanged;

        /// <summary>
        /// Get notified when thread started notification is received
        /// </summary>
        public event EventHandler<DoWorkEventArgs> OnDownloadOnWorkerThreadStarted;


        public event EventHandler<RunWorkerCompletedEventArgs> OnDownloadOnWorkerThreadCompleted;

        public ProxyTestType ProxyTestTypeDownload { get; set; }

        #region Constructor;
        public DownloadManagerBase()
        {
            // Created here so derived downloaders can fill it without a null check.
            this.FileInfoData = new FileData();
        }
        #endregion
        /// <summary>
        /// The background download process is going to comple, so informing client
        /// to update UI which is required at the end of the download process
        /// </summary>
        void downloadBgWkModel_OnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Forwards the worker's completion unchanged, keeping the worker as sender.
            if (OnDownloadOnWorkerThreadCompleted != null)
            {
                OnDownloadOnWorkerThreadCompleted(sender, e);
            }
        }

        /// <summary>
        /// A responder to accept the request to begin a background download process
        /// </summary>
        void downloadBgWkModel_OnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            // The cancel check below only runs when a start handler is subscribed; with no
            // subscriber the start is ignored and e.Cancel keeps its value.
            if (OnDownloadOnWorkerThreadStarted != null)
            {
                //Dont' start download in case of cancelation is requested already
                if (downloadBgWkModel.IsCancelWorkerThread)
                {
                    // Setting e.Cancel and returning means the subscriber's download never begins
                    // when a cancel was requested before the thread started.
                    e.Cancel = true;
                    return;
                }

                OnDownloadOnWorkerThreadStarted(sender, e);
            }
        }

        #region Download
        /// <param name="downloadedFileHashKey">In case of AU Package</param>
        public void Download(DoWorkEventArgs e, string fileServerLink, string fileDownloadScope, string downloadedFileHashKey = null)
        {
            // A link that cannot be parsed returns silently: no event fires and FileDownloadStatus
            // keeps its previous value.
            Uri uri = null;
            FileDownloadLink = fileServerLink;
            FileDownloadScope = fileDownloadScope;
            Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
            if (null == uri)
            {
                return;
            }
            try
            {
                // A relative link parses, but reading Scheme on it throws
                // InvalidOperationException, which is logged and rethrown below.
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    // Each call builds a new downloader, so per-download state such as
                    // HttpDownloader's retry count starts fresh.
                    HttpDownloader httpDownloader = new HttpDownloader(FileDownloadLink, FileDownloadScope);
                    httpDownloader.DownloadMgrWebProxyAddress = this.DownloadMgrWebProxyAddress;
                    httpDownloader.DownloadMgrWebProxyPortAddress = this.DownloadMgrWebProxyPortAddress;
                    httpDownloader.SecuredUserDorwssap = this.SecuredUserDorwssap;
                    httpDownloader.SecuredUserString = this.SecuredUserString;
                    httpDownloader.UserDomain = this.UserDomain;
                    httpDownloader.UserNetworkCredential = this.UserNetworkCredential;
                    // Delegates are immutable, so this copies only the handlers subscribed right
                    // now; the downloader raises completion and progress with itself as sender,
                    // and handlers added to this object later are not reached.
                    httpDownloader.OnDownloadCompleted = OnDownloadCompleted;
                    httpDownloader.OnDownloadProgressChanged = OnDownloadProgressChanged;
                    httpDownloader.Download(e, this.downloadBgWkModel, downloadedFileHashKey);
                    // Read back after the call because the downloader records its outcome on its
                    // own instance.
                    FileDownloadStatus = httpDownloader.FileDownloadStatus;
                    ErrorDescription = httpDownloader.ErrorDescription;
                }
                else if (uri.Scheme == Uri.UriSchemeFile) // File
                {
                    // Local file links keep the hash key; the fallback branch below drops it.
                    WebClientDownloader webClientDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
                    webClientDownloader.OnDownloadCompleted = OnDownloadCompleted;
                    webClientDownloader.Download(this.downloadBgWkModel, downloadedFileHashKey);
                    FileDownloadStatus = webClientDownloader.FileDownloadStatus;
                    ErrorDescription = webClientDownloader.ErrorDescription;
                }
                else if (uri.Scheme == Uri.UriSchemeFtp)
                {
                    // Unlike the HTTP branch, no proxy, credentials or progress handler are passed
                    // on.
                    FtpClientDownloader ftpClientDownloader = new FtpClientDownloader(FileDownloadLink, FileDownloadScope);
                    ftpClientDownloader.OnDownloadCompleted = OnDownloadCompleted;
                    ftpClientDownloader.Download(this.downloadBgWkModel, downloadedFileHashKey);
                    FileDownloadStatus = ftpClientDownloader.FileDownloadStatus;
                    ErrorDescription = ftpClientDownloader.ErrorDescription;
                }
                else
                {
                    // Any other scheme falls back to WebClientDownloader without the hash key.
                    WebClientDownloader webClientDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
                    webClientDownloader.OnDownloadCompleted = OnDownloadCompleted;
                    webClientDownloader.Download(this.downloadBgWkModel);
                    FileDownloadStatus = webClientDownloader.FileDownloadStatus;
                    ErrorDescription = webClientDownloader.ErrorDescription;
                }
            }
            catch (Exception ex)
            { 
                // Failures that escape the downloaders' own catch blocks land here; they are
                // logged with the link and rethrown to the caller.
                Log.Detailed.LogError(ex, "Download failed. File download link: '" + FileDownloadLink + "'");
                throw;
            }
        }
        /// <summary>
        /// Every scheme goes through WebClientDownloader with no hash key, with the given user name
        /// and password as its credentials. Only FileDownloadStatus is copied back;
        /// ErrorDescription keeps its previous value.
        /// </summary>
        public void Download(string fileServerLink, string fileDownloadScope, byte[] byteUsername, byte[] byteUserPwd)
        {
            Uri uri = null;
            FileDownloadLink = fileServerLink;
            FileDownloadScope = fileDownloadScope;
            Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
            if (null == uri)
            {
                return;
            }
            WebClientDownloader webClientDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
            webClientDownloader.OnDownloadCompleted = OnDownloadCompleted;
            // Both byte arrays are decoded as UTF-8; a null array makes GetString throw before any
            // download starts.
            webClientDownloader.UserNetworkCredential = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));
            webClientDownloader.Download(this.downloadBgWkModel);
            FileDownloadStatus = webClientDownloader.FileDownloadStatus;
        }


        //Check in LAC Installation folder if the file already downloaded
        public bool IsDownloadedAlready(string fileServerLink, string fileDownloadScope)
        {
            // Only plain http links are checked; https, every other scheme and an unparsable link
            // all report false.
            Uri uri = null;
            Uri.TryCreate(fileServerLink, UriKind.RelativeOrAbsolute, out uri);
            if (null == uri)
            {
                return false;
            }
            if (uri.Scheme == Uri.UriSchemeHttp)
            {
                HttpDownloader httpDownloader = new HttpDownloader(fileServerLink, fileDownloadScope);
                return httpDownloader.IsDownloadedAlready();
            }

            return false;
        }
        #endregion

        #region Eventing
        /// <summary>
        ///  Inform to client system that downloading is completed
        /// </summary>
        protected void DownloadCompleted(string resultMsg)
        {
            // Sizes come from FileInfoData and the status from FileDownloadStatus, so the status
            // must be set before completion is raised.
            if (OnDownloadCompleted != null)
            {
                OnDownloadCompleted
                           (this, new DownloadCompleteEventArgs(FileInfoData.FileDownloadedSize, FileInfoData.FileActualSize, resultMsg, this.FileDownloadStatus));
            }
        }

        /// <summary>
        /// To indicate the client as the progress is changed
        /// Used for updating its UI progress bar
        /// </summary>
        protected void DownloadProgressChanged(uint receivedSize)
        {
            // The total comes from FileInfoData.FileActualSize, which HttpDownloader leaves at 0
            // when it could not learn the server size.
            if (OnDownloadProgressChanged != null)
            {
                OnDownloadProgressChanged(this, new DownloadProgressChangedEventArgs(receivedSize, FileInfoData.FileActualSize));
            }
        }

        /// <summary>
        /// Used to show error description depending on 'HttpStatusCode'
        /// </summary>
        protected void setErrorDescription(HttpStatusCode httpStatusCode, WebExceptionStatus webExceptionStatus, string errorMessage)
        {
            // Both raw values are logged before mapping, so the original cause survives even
            // though the message is replaced.
            Log.Detailed.LogInformation(string.Format("HTTP status code is    : {0} ({1})", (int)httpStatusCode, httpStatusCode.ToString()));
            Log.Detailed.LogInformation("WebException status is : " + webExceptionStatus.ToString());

            string defaultProxyErrorDescription = Properties.Resources.Error_defaultProxyDescription;
            string prefixErrorDescription = string.Format("{0} {1}: ", Properties.Resources.httpStatusCode, (int)httpStatusCode);
            // For code 404 this becomes the prefix, 'NotFound (' plus the message plus ')', two
            // line breaks and the general proxy text.
            string generalErrorDescription = prefixErrorDescription +
                                            httpStatusCode.ToString() + " (" + errorMessage + ")\n\n" +
                                            Properties.Resources.Error_generalProxyDescription;

            // The exception status is handled first; only cases this switch does not return from
            // reach the HTTP status switch below.
            switch(webExceptionStatus)
            {
                // A failed connection ignores the HTTP code entirely and asks for proxy
                // configuration.
                case WebExceptionStatus.ConnectFailure:
                    {
                        // no internet connection -> Proxy configuration required
                        ErrorDescription = defaultProxyErrorDescription;
                        FileDownloadStatus = DownloadStatus.ProxyConfigurationRequired;
                        return;
                    }
                case WebExceptionStatus.ProtocolError:
                    {
                        // 401 and 407 leave this switch so the second one reports them as
                        // authentication problems; any other protocol error, such as 404, ends as
                        // ProtocolError with the general message.
                        if (httpStatusCode == HttpStatusCode.ProxyAuthenticationRequired || httpStatusCode == HttpStatusCode.Unauthorized)
                        {
                            break;
                        }
                        ErrorDescription = generalErrorDescription;
                        FileDownloadStatus = DownloadStatus.ProtocolError;
                        return;
                    }
                default:
                    {
                        break;
                    }
            }

            // Reached for 401 or 407 protocol errors and for every other exception status; for
            // example UnknownError with code 407 ends as ProxyAuthenticationRequired, while code 0
            // falls to the default and ends as DownloadFailed.
            switch (httpStatusCode)
            {
                case HttpStatusCode.Unauthorized: // authentication issue
                    {
                        ErrorDescription = defaultProxyErrorDescription;
                        // 401 and 407 map to the same status; only this bracketed note tells a
                        // server refusal from a proxy refusal.
                        ErrorDescription += "\n\n[" + prefixErrorDescription + " " + Properties.Resources.Error_resourceRequiresAuthentication + "]";
                        FileDownloadStatus = DownloadStatus.ProxyAuthenticationRequired;
                        break;
                    }

                case HttpStatusCode.ProxyAuthenticationRequired: // authentication issue
                    {
                        ErrorDescription = defaultProxyErrorDescription;
                        ErrorDescription += "\n\n[" + prefixErrorDescription + " " + Properties.Resources.Error_proxyRequiresAuthentication + "]";
                        FileDownloadStatus = DownloadStatus.ProxyAuthenticationRequired;
                        break;
                    }
                default:
                    {
                        ErrorDescription = generalErrorDescription;
                        FileDownloadStatus = DownloadStatus.DownloadFailed;
                        break;
                    }
            }
        }
        #endregion

        #region Worker thread routines
        public void StartWorkerThread()
        {
            // Each call replaces the model, so a model started earlier can no longer be paused or
            // cancelled through this object.
            this.downloadBgWkModel = new BgWkrProgressModel();
            this.downloadBgWkModel.OnWorkerThreadStarted += downloadBgWkModel_OnWorkerThreadStarted;
            this.downloadBgWkModel.OnWorkerThreadCompleted += downloadBgWkModel_OnWorkerThreadCompleted;
            this.downloadBgWkModel.OnWorkerProgressChanged += downloadBgWkModel_OnWorkerProgressChanged;
            this.downloadBgWkModel.StartWorkerThread();
        }

        /// <summary>
        /// Worker progress is not passed on; clients get byte progress from
        /// OnDownloadProgressChanged, raised by the downloader.
        /// </summary>
        void downloadBgWkModel_OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        public void Pause()
        {
            // Without a model, Pause and Resume do nothing.
            if (downloadBgWkModel != null)
            {
                downloadBgWkModel.PauseWorkerThread();
            }
        }

        public void Resume()
        {
            if (downloadBgWkModel != null)
            {
                // Restarts the existing model instead of calling this class's StartWorkerThread,
                // so no new model is created and the handlers are not subscribed twice.
                downloadBgWkModel.StartWorkerThread();
            }
        }

        /// <summary>
        /// To stop the download as requested by user
        /// </summary>
        public bool IsDownloadStopped()
        {
            // Returns true only when a stop was requested on a running worker; false means there
            // was nothing to stop.
            if (downloadBgWkModel != null && downloadBgWkModel.IsWorkerThreadRunning)
            {
                //Stop the background worker thread
                downloadBgWkModel.StopWorkerThread();
                return true;
            }
            return false;
        }

        public bool IsWorkerThreadBusy()
        {
            return downloadBgWkModel.IsWorkerThreadBusy();
        }
        #endregion

        #region Cleanup
        #region Dispose
        /// <summary>
        /// Drops the worker model reference; the finalizer path passes false and releases nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);    // custom cleanup
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.downloadBgWkModel = null;
            }
           
        }

        ~DownloadManagerBase()
        {
            this.Dispose(false);
        }
        #endregion
        #endregion
    }
}
