using System;
using System.ComponentModel;
using System.Threading;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
  /// <summary>
   /// This class will expose BackgroundWorker class for other classes to use downloading-threads,File-Hashing,File-Deletion asynchronously
   /// </summary>
   public class BgWkrProgressModel : IDisposable
   {
      //Wrapper field
      private BackgroundWorker bgWorker;

      //The following ManualResetEvent ensures the caller thread waits until a thread is Started or Paused.
      //or   the caller thread indicates the blocked thread to resume(or unblock)
      private readonly ManualResetEvent bgWorkerWaitHelper = new ManualResetEvent(false);

      /// <summary>
      /// Get/Set property to save the exception. 
      /// Callers can check for this exception after thread completed, and display as user friendly errors
      /// </summary>
      public Exception BgWrkThreadException { get; private set; }

      //Consuming class will sign up these events for bgThreadDone,bgWkrStarted and bgWkrProgressChanged
      public event EventHandler<RunWorkerCompletedEventArgs> OnWorkerThreadCompleted;
      public event EventHandler<DoWorkEventArgs> OnWorkerThreadStarted;
      public event EventHandler<ProgressChangedEventArgs> OnWorkerProgressChanged;

      //A property to return status of the Worker Thread if its Busy or running
      public bool IsWorkerThreadRunning
      {
         //The worker thread is running when it exists and is busy
         get
         {
            return ((bgWorker != null) && (bgWorker.IsBusy));
         }
      }

      public bool IsWorkerThreadBusy()
      {
         if (IsWorkerThreadRunning)
         {
            //Worker thread is running, reset the wait handle so that waiting callers block.
            bgWorkerWaitHelper.Reset();
            return true;
         }

         return false;
      }

      //Property to return whether the thread was cancelled.
      public bool IsCancelWorkerThread
      {
         get
         {
            return ((bgWorker != null) && (bgWorker.CancellationPending));
         }
      }


      #region Initializers

      public BgWkrProgressModel()
      {
         InitializeWorker();
      }

      private void InitializeWorker()
      {
         //Create our defined BackgroundWorker Object.
         bgWorker = new BackgroundWorker();

         //Enable ProgressChanged call , to allow Background thread to report back to caller thread
         bgWorker.WorkerReportsProgress = true;

         //Enable CancelAsync,to allow user to cancel download thread
         bgWorker.WorkerSupportsCancellation = true;

         //Initialize the Backgroundworker events.
         bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
         bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
         bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
      }

      #endregion

      #region public methods to control thread behavior

      //public method to start a worker thread
      public void StartWorkerThread()
      {
         if (!bgWorker.IsBusy)  //if not busy, perform regular operation
         {
            bgWorker.RunWorkerAsync();
         }
         else//if in busy state, it would mean thread is paused, hence resume the thread.
         {
            bgWorker.ReportProgress(1, "Resume");
         }
         //Signal the ManualResetEvent so that threads waiting on it are released.
         bgWorkerWaitHelper.Set();
      }

      //public method to pause a working thread
      public void PauseWorkerThread()
      {
         if (bgWorker.IsBusy)
         {
            bgWorker.ReportProgress(-1, "Paused");
            bgWorkerWaitHelper.Reset();
         }
      }

      //public method to wait on a working thread
      public void WaitOnWorkerThread()
      {
         if (bgWorker.IsBusy)
         {
            //Wait until the wait handle is signaled
            bgWorkerWaitHelper.WaitOne();
         }
      }

      // public method to cancel a working thread
      public void StopWorkerThread()
      {
         if (bgWorker.IsBusy)
         {
            //Send the message to Background thread to cancel.
            bgWorker.ReportProgress(0, "Stopped");
            bgWorker.CancelAsync();
            bgWorkerWaitHelper.Set();
         }
      }

      //public method to save an exception to be accessed by the caller thread
      public void ReportError(Exception bgWkrException)
      {
         BgWrkThreadException = bgWkrException;
         StopWorkerThread();
      }

      #endregion

      /// <summary>
      /// public method to report Progress back to Caller thread.May need for File Verification etc
      /// </summary>
      /// <param name="value">the actual progress info enum</param>
      /// <param name="status">The Progress info details</param>
      public void ReportProgress(int value, string status)
      {
         //Report Progress only if thread is busy.
         if (bgWorker.IsBusy)
         {
            bgWorker.ReportProgress(value, status);
         }
      }

      #region Eventhandlers for BgWkr Events

      #region Wrapper Events to Caller/Consumer

      private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
         //Check if a handler is subscribed
         if (OnWorkerProgressChanged != null)
         {

            OnWorkerProgressChanged(sender, e);
         }
      }


      private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         //Check if a handler is subscribed
         if (OnWorkerThreadCompleted != null)
         {

            OnWorkerThreadCompleted(sender, e);
         }
      }

      private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
      {
         //Check if a handler is subscribed
         //Notify worker thread is started and processing actual DoWork()              
         if (OnWorkerThreadStarted != null)
         {

            OnWorkerThreadStarted(this, e);
         }
      }

      #endregion
      #endregion

      #region IDisposable Members

      /// <summary>
      /// Dispose resources
      /// </summary>
      public void Dispose()
      {
         //Do not re-create Dispose clean-up code here.
         //Calling Dispose(true) is optimal in terms of
         //readability and maintainability.

         Dispose(true);

         //Take yourself off the Finalization queue 
         //to prevent finalization code for this object
         //from executing a second time.
         GC.SuppressFinalize(this);
      }

      // The bulk of the clean-up code is implemented in Dispose(bool)

      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            //Dispose the wait handle
            bgWorkerWaitHelper.Close();
            bgWorker = null;
         }
      }     

      #endregion
   }
}
