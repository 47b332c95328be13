using System;
using System.Linq;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Text;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    /// <summary>
    /// This is the base class for Download
    /// </summary>
    public class DownloadManagerBase : IDisposable
    {

        #region Protected Members

        /// <summary>File download link property</summary>
        protected string FileDownloadLink { get; set; }

        /// <summary>File download temp location property</summary>
        protected string FileDownloadScope { get; set; }

        /// <summary>File information data property</summary>
        protected FileData FileInfoData
        {
            get;
            set;
        }
        #endregion

        #region Public Members

        /// <summary>Background process model instance</summary>
        public BgWkrProgressModel downloadBgWkModel;

        /// <summary>Download canceled property for the file downloading</summary>
        public bool IsDownloadCanceled
        {
            get
            {
                // False when no worker has been started or after Dispose clears it.
                return (downloadBgWkModel != null) && downloadBgWkModel.IsCancelWorkerThread;
            }
        }

        /// <summary>File downloading status property</summary>
        public DownloadStatus FileDownloadStatus { get; protected set; }

        /// <summary>Error message description</summary>
        public string ErrorDescription { get; protected set; }

        /// <summary>Download manager proxy server for the file downloading</summary>
        public string DownloadMgrWebProxyAddress { get; set; }

        /// <summary>Download manager proxy server port address for the file downloading</summary>
        public int DownloadMgrWebProxyPortAddress { get; set; }

        /// <summary>Variable used to store proxy user credentials, which will be set by installer exe</summary>
        public byte[] SecuredUserString { get; set; }

        /// <summary>Variable used to store proxy password, which will be set by installer exe</summary>
        public byte[] SecuredUserDorwssap { get; set; }

        /// <summary>Variable used to store proxy user domain, which will be set by installer exe</summary>
        public byte[] UserDomain { get; set; }

        /// <summary>Variable used to store proxy credentials, which will be set by installer exe</summary>
        public NetworkCredential UserNetworkCredential { get; set; }

        /// <summary>Download operation completed notification event</summary>
        public event EventHandler<DownloadCompleteEventArgs> OnDownloadCompleted;
        /// <summary>Download operation progress changed notification event</summary>
        public event EventHandler<DownloadProgressChangedEventArgs> OnDownloadProgressChanged;
        /// <summary>Background worker start of the file download work notification event</summary>
        public event EventHandler<DoWorkEventArgs> OnDownloadOnWorkerThreadStarted;
        /// <summary>Background worker completion of the file download work notification event</summary>
        public event EventHandler<RunWorkerCompletedEventArgs> OnDownloadOnWorkerThreadCompleted;

        #endregion

        /// <summary>Test proxy Type</summary>
        public ProxyTestType ProxyTestTypeDownload { get; set; }

        /// <summary>Constructor</summary>
        public DownloadManagerBase()
        {
            // Created here so the completed and progress notifications can read the file sizes
            // without a null check.
            FileInfoData = new FileData();
        }

        #region private Methods

        /// <summary>
        /// Background worker is completed the file download work
        /// </summary>
        /// <param name="sender">Object of the BG progress model</param>
        /// <param name="e">Download complete event arguments</param>
        void downloadBgWkModel_OnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnDownloadOnWorkerThreadCompleted != null)
                OnDownloadOnWorkerThreadCompleted(sender, e);
        }

        /// <summary>
        /// Background worker is started to perform the file download work
        /// </summary>
        /// <param name="sender">Object of the BG progress model</param>
        /// <param name="e">Download complete event arguments</param>
        void downloadBgWkModel_OnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            if (OnDownloadOnWorkerThreadStarted != null)
            {
                // This check only happens when a handler is attached. A pending cancel sets
                // e.Cancel, so RunWorkerCompleted reports Cancelled and the handler never runs.
                if (downloadBgWkModel.IsCancelWorkerThread)
                {
                    e.Cancel = true;
                    return;
                }
                OnDownloadOnWorkerThreadStarted(sender, e);
            }
        }

        #endregion

        #region internal and protected Methods

        /// <summary>
        /// Download the file from the download link to the install root path
        /// </summary>
        /// <param name="e">Asynchronous download operation complete event argument</param>
        /// <param name="fileServerLink">Onto which file needs to be downloaded</param>
        /// <param name="fileDownloadScope">Download scope, where the file needs to be download</param>
        /// <param name="downloadedFileHashKey">Downloaded file hashkey</param>
        public void Download(DoWorkEventArgs e, string fileServerLink, string fileDownloadScope, string downloadedFileHashKey = null)
        {
            Uri uri = null;
            FileDownloadLink = fileServerLink;
            FileDownloadScope = fileDownloadScope;

            // A link that does not parse, or has no scheme, makes the method return without
            // touching FileDownloadStatus or ErrorDescription.
            Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);

            if (uri == null || !uri.IsAbsoluteUri)
                return;

            // HTTP and HTTPS go through HttpDownloader, the only path that receives the proxy
            // address, port, credentials and the progress event.
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                HttpDownloader httpDownloader = new HttpDownloader(FileDownloadLink, FileDownloadScope);
                httpDownloader.DownloadMgrWebProxyAddress = this.DownloadMgrWebProxyAddress;
                httpDownloader.DownloadMgrWebProxyPortAddress = this.DownloadMgrWebProxyPortAddress;
                httpDownloader.SecuredUserDorwssap = SecuredUserDorwssap;
                httpDownloader.SecuredUserString = SecuredUserString;
                httpDownloader.UserDomain = UserDomain;
                httpDownloader.UserNetworkCredential = UserNetworkCredential;
                // Delegates are immutable, so the downloader gets the handlers subscribed at this
                // moment, and handlers added later do not reach it.
                httpDownloader.OnDownloadCompleted = OnDownloadCompleted;
                httpDownloader.OnDownloadProgressChanged = OnDownloadProgressChanged;

                httpDownloader.Download(e, downloadBgWkModel, downloadedFileHashKey);

                // Status and error text are copied only after the downloader's Download returns,
                // so they reflect this call's result.
                this.FileDownloadStatus = httpDownloader.FileDownloadStatus;
                this.ErrorDescription = httpDownloader.ErrorDescription;

                return;
            }
            else if (uri.Scheme == Uri.UriSchemeFile)
            {
                // File links, including UNC paths, use WebClientDownloader with the hash key but
                // with no proxy, credentials or progress event.
                WebClientDownloader webClientDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
                webClientDownloader.OnDownloadCompleted = this.OnDownloadCompleted;
                webClientDownloader.Download(downloadBgWkModel, downloadedFileHashKey);

                this.FileDownloadStatus = webClientDownloader.FileDownloadStatus;
                this.ErrorDescription = webClientDownloader.ErrorDescription;
                return;
            }
            else if (uri.Scheme == Uri.UriSchemeFtp)
            {
                FtpClientDownloader ftpClientDownloader = new FtpClientDownloader(FileDownloadLink, FileDownloadScope);
                ftpClientDownloader.OnDownloadCompleted = this.OnDownloadCompleted;
                ftpClientDownloader.Download(downloadBgWkModel, SecuredUserString, SecuredUserDorwssap, downloadedFileHashKey);

                this.FileDownloadStatus = ftpClientDownloader.FileDownloadStatus;
                this.ErrorDescription = ftpClientDownloader.ErrorDescription;
                return;
            }

            // Any other scheme falls back to WebClientDownloader without a hash key.
            WebClientDownloader fallbackDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
            fallbackDownloader.OnDownloadCompleted = this.OnDownloadCompleted;
            fallbackDownloader.Download(downloadBgWkModel, null);
            this.FileDownloadStatus = fallbackDownloader.FileDownloadStatus;
            this.ErrorDescription = fallbackDownloader.ErrorDescription;
            return;
        }

		/// <summary>
        /// Download the file as per the download link and scope
        /// </summary>
        /// <param name="fileServerLink">Download link for downloading files</param>
        /// <param name="fileDownloadScope">Download scope from where download needs to be done</param>
        /// <param name="byteUsername">Username for authentification</param>
        /// <param name="byteUserPwd">Password for authentification</param>
        public void Download(string fileServerLink, string fileDownloadScope, byte[] byteUsername, byte[] byteUserPwd)
        {
            Uri uri = null;
            // The link and scope are stored even when parsing then fails.
            FileDownloadLink = fileServerLink;
            FileDownloadScope = fileDownloadScope;

            Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);

            if (uri == null)
                return;

            // Here every parsed link goes through WebClientDownloader with no hash key, whatever
            // its scheme, and with the given user name and password as its credentials.
            WebClientDownloader webClientDownloader = new WebClientDownloader(FileDownloadLink, FileDownloadScope);
            webClientDownloader.OnDownloadCompleted = this.OnDownloadCompleted;
            webClientDownloader.UserNetworkCredential = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));
            webClientDownloader.Download(downloadBgWkModel, null);

            this.FileDownloadStatus = webClientDownloader.FileDownloadStatus;
        }

        /// <summary>
        /// This method will check if the file for the given link is being downloaded already
        /// </summary>
        /// <param name="fileServerLink">Links as string type, for which the download status to be verified</param>
        /// <param name="fileDownloadScope">File Download Scope, represents temp location where files are supposed to be downloaded</param>
        /// <returns>True, if the file is in-progress to download from the given link else false</returns>
        public bool IsDownloadedAlready(string fileServerLink, string fileDownloadScope)
        {
            Uri uri = null;

            Uri.TryCreate(fileServerLink, UriKind.RelativeOrAbsolute, out uri);

            if (uri == null || !uri.IsAbsoluteUri)
                return false;

            // Only plain http links are checked, and https and every other scheme return false.
            if (uri.Scheme == Uri.UriSchemeHttp)
            {
                HttpDownloader httpDownloader = new HttpDownloader(fileServerLink, fileDownloadScope);

                return httpDownloader.IsDownloadedAlready();
            }
   
            return false;
        }

        /// <summary>
        /// Notification to UI for the completed download operation
        /// </summary>
        /// <param name="resultMsg">Complete event result message</param>
        protected void DownloadCompleted(string resultMsg)
        {
            //Call the completed event
            if  (OnDownloadCompleted != null)
                OnDownloadCompleted(this, new DownloadCompleteEventArgs(FileInfoData.FileDownloadedSize, FileInfoData.FileActualSize, resultMsg, this.FileDownloadStatus));
        }

        /// <summary>
        /// Notification to UI for the changed download progress
        /// </summary>
        /// <param name="receivedSize">Downlaoded size of packet</param>
        protected void DownloadProgressChanged(uint receivedSize)
        {
            //Call the progress changed event
            if (OnDownloadProgressChanged != null)
                OnDownloadProgressChanged(this, new DownloadProgressChangedEventArgs(receivedSize, FileInfoData.FileActualSize));
        }

        /// <summary>
        /// This method will set the error message description for every web exceptions errors
        /// </summary>
        /// <param name="httpStatusCode">HttpStatus code, which is return by the web exception</param>
        /// <param name="webExceptionStatus">Web expcetion status shows the error which cause the web exception</param>
        /// <param name="errorMessage">Error message description (if any)</param>
        protected void setErrorDescription(HttpStatusCode httpStatusCode, WebExceptionStatus webExceptionStatus, string errorMessage)
        {
            // Both the numeric code and the enum name are logged, for example "407
            // (ProxyAuthenticationRequired)".
            Log.Detailed.LogInformation(string.Format("HTTP status code is    : {0} ({1})", (int) httpStatusCode, httpStatusCode.ToString()));
            Log.Detailed.LogInformation("WebException status is : " + webExceptionStatus.ToString());
            string genericErrorDescription = Properties.Resources.Error_defaultProxyDescription;
            string httpStatusCodeString = string.Format("{0} {1}: ", Properties.Resources.httpStatusCode, (int)httpStatusCode);
            // For a 404 with message "Not found" this reads "<httpStatusCode text> 404: NotFound
            // (Not found)", followed by a blank line and the general proxy description.
            string defaultErrorDescription = httpStatusCodeString + httpStatusCode.ToString() + " (" + errorMessage + ")" + "\n\n" + Properties.Resources.Error_generalProxyDescription;

            // Try to set the error description
            switch (webExceptionStatus)
            {
                // A connection failure is treated as a proxy setup problem whatever the status
                // code is.
                case WebExceptionStatus.ConnectFailure:
                    ErrorDescription = genericErrorDescription;
                    FileDownloadStatus = DownloadStatus.ProxyConfigurationRequired;
                    return;
                // Protocol errors other than 401 and 407 end here with the default text, and those
                // two fall through to the status code switch below.
                case WebExceptionStatus.ProtocolError:
                    switch (httpStatusCode)
                    {
                        case HttpStatusCode.ProxyAuthenticationRequired:
                        case HttpStatusCode.Unauthorized:
                            // Intentionally don't break in this case but continue in the
                            // error handling below
                            break;
                        default:
                            ErrorDescription = defaultErrorDescription;
                            FileDownloadStatus = DownloadStatus.ProtocolError;
                            return;
                    }
                    // Every other WebExceptionStatus also reaches the switch below, so the outcome
                    // then depends on httpStatusCode alone. For example, a timeout passed with
                    // code 500 ends as DownloadFailed.
                    break;
            }

            switch (httpStatusCode)
            {
                // 401 and 407 both yield ProxyAuthenticationRequired, and only the bracketed note
                // appended to the generic text differs.
                case HttpStatusCode.Unauthorized:
                    ErrorDescription = genericErrorDescription;
                    ErrorDescription +=
                            "\n\n[" + httpStatusCodeString + " " + Properties.Resources.Error_resourceRequiresAuthentication + "]";
                    FileDownloadStatus = DownloadStatus.ProxyAuthenticationRequired;
                    break;
                case HttpStatusCode.ProxyAuthenticationRequired:
                    ErrorDescription = genericErrorDescription;
                    ErrorDescription +=
                            "\n\n[" + httpStatusCodeString + " " + Properties.Resources.Error_proxyRequiresAuthentication + "]";
                    FileDownloadStatus = DownloadStatus.ProxyAuthenticationRequired;
                    break;
                default:
                    ErrorDescription = defaultErrorDescription;
                    FileDownloadStatus = DownloadStatus.DownloadFailed;
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Start the background worker to process the file download
        /// </summary>
        public void StartWorkerThread()
        {
            // Handlers are attached before the worker starts so the DoWork handler is in place
            // when RunWorkerAsync runs. Each call replaces the previous model with a new one.
            downloadBgWkModel = new BgWkrProgressModel();
            downloadBgWkModel.OnWorkerThreadStarted += new EventHandler<DoWorkEventArgs>(downloadBgWkModel_OnWorkerThreadStarted);
            downloadBgWkModel.OnWorkerThreadCompleted += new EventHandler<RunWorkerCompletedEventArgs>(downloadBgWkModel_OnWorkerThreadCompleted);
            downloadBgWkModel.OnWorkerProgressChanged += new EventHandler<ProgressChangedEventArgs>(downloadBgWkModel_OnWorkerProgressChanged);
            downloadBgWkModel.StartWorkerThread();
        }

        /// <summary>
        /// Event for the progress of the background worker thread changedn 
        /// </summary>
        /// <param name="sender">Background worker</param>
        /// <param name="e">Progress change arguments</param>
        void downloadBgWkModel_OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// Pause the file download thread
        /// </summary>
        public void Pause()
        {
            // Does nothing before StartWorkerThread has created the model.
            if (downloadBgWkModel != null)
                downloadBgWkModel.PauseWorkerThread();
        }

        /// <summary>
        /// Resume the file download thread
        /// </summary>
        public void Resume()
        {
            // On a busy worker this reports "Resume" and releases the wait, and on an idle one it
            // starts a new run of the same model.
            if (downloadBgWkModel != null)
                downloadBgWkModel.StartWorkerThread();
        }

        /// <summary>
        /// Stop the file download thread and return the download stopped status
        /// </summary>
        /// <returns>True, if the thread was busy and can be stopped. False, in other cases</returns>
        public bool IsDownloadStopped()
        {
            //Stop  the operation, if bg thread is busy
            if ((downloadBgWkModel != null) && (downloadBgWkModel.IsWorkerThreadRunning))
            {
                // True means cancellation was requested, and the worker may still be running until
                // it observes it.
                downloadBgWkModel.StopWorkerThread();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Verify if worker thread is running, to pause the file downloading
        /// </summary>
        /// <returns>True, if thread is in running status</returns>
        public bool IsWorkerThreadBusy()
        {
            // StartWorkerThread must have been called first, since the model is not null-checked.
            // A true result also pauses the worker by resetting its wait handle.
            return downloadBgWkModel.IsWorkerThreadBusy();
        }
        #endregion

        #region IDisposable Members / Destructor

        /// <summary>
        /// Dispose base class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the class object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                downloadBgWkModel = null;
            }            
        }

        /// <summary>
        /// Finalizer for the class object.
        /// </summary>
        ~DownloadManagerBase()
        {
            // With false nothing is released, since only the model reference is cleared and only
            // when disposing.
            Dispose(false);
        }

        #endregion IDisposable Members / Destructor
    }
}
