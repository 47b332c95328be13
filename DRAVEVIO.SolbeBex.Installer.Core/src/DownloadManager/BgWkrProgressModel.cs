using System;
using System.ComponentModel;
using System.Threading;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    /// <summary>This class will use the background worker to download in/install software using background worker</summary>
    public class BgWkrProgressModel : IDisposable
    {
        /// <summary>Background worker instance</summary>
        BackgroundWorker bgWorker;

        /// <summary>Background thread exception</summary>
        public Exception BgWrkThreadException { get; private set; }   

        /// <summary>Install on worker thread completed event handler</summary>
        public event EventHandler<RunWorkerCompletedEventArgs> OnWorkerThreadCompleted;
        /// <summary>Install on worker thread started event handler</summary>
        public event EventHandler<DoWorkEventArgs> OnWorkerThreadStarted;
        /// <summary>Install progress changed event handler</summary>
        public event EventHandler<ProgressChangedEventArgs> OnWorkerProgressChanged;

        /// <summary>Boolean property for worker thread running status</summary>
        public bool IsWorkerThreadRunning
        {
            get
            {
                // False before a run starts and after Dispose, which nulls the worker.
                return ((bgWorker != null) && (bgWorker.IsBusy));
            }
        }

        /// <summary>Wait handle used to pause and resume the bg worker</summary>
        readonly ManualResetEvent bgWorkerWaitHelper = new ManualResetEvent(false);

        /// <summary>
        /// Check and Pause, if background thread is running
        /// </summary>
        /// <returns></returns>
        public bool IsWorkerThreadBusy()
        {
            if (IsWorkerThreadRunning)
            {
                // Returning true also resets the wait handle, so besides reporting it pauses: a
                // later WaitOnWorkerThread blocks until StartWorkerThread or StopWorkerThread sets
                // the handle again.
                bgWorkerWaitHelper.Reset();
                return true;
            }
            return false;
        }

        /// <summary>Boolean property for background thread cancel status</summary>
        public bool IsCancelWorkerThread
        {
            get
            {
                return (bgWorker != null) && bgWorker.CancellationPending;
            }
        }

        /// <summary>Background worker constructor to initialize variables and BG worker events</summary>
        public BgWkrProgressModel()
        {
            InitializeWorker();
        }

        /// <summary>Initialize bg worker instance and events</summary>
        void InitializeWorker()
        {
            bgWorker = new BackgroundWorker();
            // Both flags are required, because without them ReportProgress and CancelAsync throw
            // InvalidOperationException.
            bgWorker.WorkerReportsProgress = true;
            bgWorker.WorkerSupportsCancellation = true;

            //Background worker events
            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            // ProgressChanged and RunWorkerCompleted are raised through the context captured by
            // RunWorkerAsync, so on a UI thread their handlers run there. DoWork handlers run on a
            // pool thread and get this model as sender, not the BackgroundWorker.
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Start the download/install background work thread
        /// </summary>
        public void StartWorkerThread()
        {
            //Start the worker, if it is not busy
            if (!bgWorker.IsBusy)
            {
                bgWorker.RunWorkerAsync();
            }
            else
            {
                //Resume the operation, if there was any pause operation performed
                bgWorker.ReportProgress(1, "Resume");
            }

            // Set runs in both branches, releasing a worker blocked in WaitOnWorkerThread whether
            // this call started a new run or resumed a paused one.
            bgWorkerWaitHelper.Set();
        }

        /// <summary>
        /// Pause the download/install background work thread
        /// </summary>
        public void PauseWorkerThread()
        {
            //Pause the operation, if bg thread is busy
            if (bgWorker.IsBusy)
            {
                // A pause is reported as -1 before the handle is reset, while Stopped uses 0 and
                // Resume uses 1.
                bgWorker.ReportProgress(-1, "Paused");
                bgWorkerWaitHelper.Reset();
            }
        }

        /// <summary>
        /// Wait on the download/install background work thread
        /// </summary>
        public void WaitOnWorkerThread()
        {
            if (bgWorker.IsBusy)
            {
                // The handle starts unsignaled, so this blocks until StartWorkerThread has run; a
                // pause only takes effect where the work itself calls this method.
                bgWorkerWaitHelper.WaitOne();
            }
        }

        /// <summary>
        /// Stop the download/install background work thread
        /// </summary>
        public void StopWorkerThread()
        {
            //Stop the operation, if bg thread is busy
            if (bgWorker.IsBusy)
            {
                bgWorker.ReportProgress(0, "Stopped");
                bgWorker.CancelAsync();
                // Setting the handle after CancelAsync lets a paused worker wake up, see
                // CancellationPending and finish instead of staying blocked.
                bgWorkerWaitHelper.Set();
            }
        }

        /// <summary>
        /// Report exception & Stop the bg worker thread
        /// </summary>
        /// <param name="bgWkrException"></param>
        public void ReportError(Exception bgWkrException)
        {
            // The exception is stored before stopping so it is already in place by the time the
            // run completes.
            BgWrkThreadException = bgWkrException;
            StopWorkerThread();
        }

        /// <summary>
        /// Report progress to bg worker
        /// </summary>
        /// <param name="value">Percentage value to update the progress bar</param>
        /// <param name="status">Additional status information</param>
        public void ReportProgress(int value, string status)
        {
            // Progress is dropped when no run is active.
            if (bgWorker.IsBusy)
            {
                bgWorker.ReportProgress(value, status);
            }
        }



        /// <summary>
        /// Notification event for the progress change occured on the background worker
        /// </summary>
        void bgWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (OnWorkerProgressChanged != null)
                OnWorkerProgressChanged(sender, e);
        }

        /// <summary>
        /// Notification event for Install worker thread complete
        /// </summary>
        void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnWorkerThreadCompleted != null)
                OnWorkerThreadCompleted(sender, e);
        }

        /// <summary>
        /// Performs all the background installation/Download
        /// </summary>
        void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Dowork event handler call back methods
            if (OnWorkerThreadStarted != null)
                OnWorkerThreadStarted(this, e);
        }

        /// <summary>
        /// Dispose the background worker.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the resoruces 
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                bgWorkerWaitHelper.Close();
                bgWorker = null;
            }
        }
    }
}
