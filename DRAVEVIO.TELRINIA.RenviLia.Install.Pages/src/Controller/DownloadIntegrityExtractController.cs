/*
 * Runs the installer wizard's download, integrity-check and extraction stages as a three-step
 * pipeline over the selected component nodes. DownloadComponents (or PushComponents for local
 * packages) feeds each downloaded node into an integrity queue. DoIntegrityCheck drains that queue
 * on its own task and passes verified nodes to an extraction queue, which DoExtractionOfPackages
 * drains into a new temporary folder. Each queue has its own lock, the two end-of-input flags
 * share _flagsReaderLocker, and one static cancellation source lets any stage stop the other
 * loops. PrepareModelDataInSilentMode must run first: it builds the queues and unstarted tasks and
 * loads the component list, then starts the download manager's worker thread or, in silent mode,
 * runs the whole pipeline inline.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.DownloadManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller
{
    /// <summary>
    /// Holds the state of one pass of the pipeline. PrepareModelDataInSilentMode, UnRegisterEvents
    /// and SetupProgressCompleted reset parts of it, so the same instance can run a second pass
    /// that only retries failed downloads.
    /// </summary>
    public class DownloadIntegrityExtractController
    {
        #region private variables

        #region Member Variables
        /// <summary>
        /// Static, so every controller instance shares this source. Cancelling it stops the
        /// integrity and extraction loops, which test the token at the top of each iteration. A
        /// cancelled source cannot be reset, so UnRegisterEvents and SetupProgressCompleted dispose
        /// it and create a new one before another pass.
        /// </summary>
        static CancellationTokenSource _extractionIntegrityCancelSource = new CancellationTokenSource();     

        /// <summary>
        /// Page model built by the constructor. It holds the component list, the workflow type and
        /// the download manager, plus the counters and flags that the download thread and both
        /// tasks share.
        /// </summary>
        private DownloadIntegrityExtractModel _model;

        private DownloadIntegrityExtractPageView _view;

        /// <summary>
        /// Flag to set if the job cancellation is done by the user.
        /// </summary>
        private bool _isExtractionCanceled;

        /// <summary>
        /// IntegrityCheckCancel
        /// </summary>
        private bool _isIntegrityCheckCanceled;

        /// <summary>
        /// Integrity check task.
        /// </summary>
        private Task _integrityCheckerTask;

        /// <summary>
        /// Components queue for Extraction.
        /// </summary>
        private Queue _componentsToBeExtracted;

        /// <summary>
        /// Extraction of packages in a task.
        /// </summary>
        private Task _extractionTask;

        /// <summary>
        /// Components queue for checking Integrity.
        /// </summary>
        private Queue _componentsToBeCheckedForIntegrity;

        /// <summary>
        /// Component hash key
        /// </summary>
        private string _compDownloadHashKey;

        /// <summary>
        /// Indicates whether offline data is requested or not.
        /// </summary>
        private bool _isOfflineDataRequested;

        /// <summary>
        /// Folder the extraction task creates at its start. Every package of that pass is extracted
        /// into it.
        /// </summary>
        private string _packageExtractionFolder = string.Empty;

        /// <summary>
        /// Lets _extractionTask.Start run only once, because a Task cannot be started twice. It is
        /// cleared before a new pass, which works with a newly created task.
        /// </summary>
        private bool _extractionTaskStarted = false;

        /// <summary>
        /// Copied from the static source when the instance is created, and refreshed whenever the
        /// source is replaced. Both task loops test this field, not the source itself.
        /// </summary>
        private CancellationToken _extractionIntegrityCancelToken = _extractionIntegrityCancelSource.Token;

        /// <summary>
        /// Outcome of the latest download attempt for the current component. After the retry loop
        /// it decides whether the node joins _failedComponentsList.
        /// </summary>
        private DownloadStatus _status;

        /// <summary>
        /// Nodes whose download ended neither completed nor already downloaded. When it is non-null
        /// at the start of DownloadComponents, that call downloads only these nodes and clears the
        /// field.
        /// </summary>
        private IList<IXmlTreeModelNode> _failedComponentsList = null;

        /// <summary>
        /// Lets _integrityCheckerTask.Start run only once per pass. ProcessIntegrityCheck and
        /// PushComponents set it, and WorkerThreadStarted reads it to decide whether to wait on the
        /// task.
        /// </summary>
        private bool _integrityTaskStarted = false;

        /// <summary>
        /// Bound of the retry loop in DownloadComponents. Attempts run with index 0, 1 and 2. A
        /// completed, already-downloaded or cancelled result ends them early.
        /// </summary>
        private readonly int _attemptsToDownloadComp = 3;

        /// <summary>
        /// Zero-based index of the attempt in progress. It is written at the start of each retry
        /// and shown in the proxy log lines.
        /// </summary>
        private int _attemptsTriedToDownloadComp = 0;

        /// <summary>
        /// Nodes that the current DownloadComponents call walks: the whole component list on a
        /// first pass, or the failed list on a retry.
        /// </summary>
        private IList<IXmlTreeModelNode> _componentsList = null;

        /// <summary>
        /// Copied from the uninstallation page model whenever that page precedes this one.
        /// </summary>
        private bool _isUninstalledBeforeinstalled = false;

        /// <summary>
        /// Guards the two end-of-input flags, _model.IsDownloadCompleted and
        /// _integrityCheckCompleted. A consumer loop stops only after reading its flag as set and
        /// finding its queue empty.
        /// </summary>
        private object _flagsReaderLocker = new object();

        /// <summary>
        /// Guards _componentsToBeCheckedForIntegrity between the download thread, which enqueues,
        /// and the integrity task, which dequeues.
        /// </summary>
        private object _integrityQueueLocker = new object();

        /// <summary>
        /// Guards _componentsToBeExtracted between the integrity task, which enqueues, and the
        /// extraction task, which dequeues.
        /// </summary>
        private object _extractionQueueLocker = new object();

        /// <summary>
        /// Set by the integrity task when it leaves its loop, either normally or through an
        /// exception. The extraction loop ends when this is set and its queue is empty, or when the
        /// token is cancelled.
        /// </summary>
        private bool _integrityCheckCompleted = false;

        /// <summary>
        /// Measures disk usage around downloads and extractions when install size calculation is
        /// switched on.
        /// </summary>
        private DiskSizeUtility _diskSizeUtility = new DiskSizeUtility();

        /// <summary>
        /// Snapshot taken before each download attempt. The extraction task compares against it
        /// after each package, so the two threads share this field.
        /// </summary>
        private DiskSize _diskSizeBefore;

        /// <summary>
        /// Set when any integrity check fails or the integrity task throws, and cleared when a
        /// retry of failed downloads starts. If it is set when the integrity task ends, both tasks
        /// are cancelled.
        /// </summary>
        private bool IsAnyPackageIntegrityFailed
        { get; set; }
        #endregion
        #endregion

        #region Public Variables

        /// <summary>
        /// Signature of OnTreeViewUpdateRequested, which receives each node as DownloadComponents
        /// reaches it.
        /// </summary>
        public delegate void TreeViewUpdateRequestEventHandler(IXmlTreeModelNode compXmlNode);

        #region Events

        /// <summary>
        /// Raised by SetupProgressCompleted when no failed components are offered for retry.
        /// </summary>
        public event EventHandler OnSetupProgressCompleted;
        /// <summary>
        /// Raised by PauseSetupRunningProcess.
        /// </summary>
        public event EventHandler OnSetupProgressPaused;

        #endregion Events

        #region Delegates

        /// <summary>
        /// Signature of UpdateTvNodeStatus. DownloadComponents passes _model.CurrentComponentStatus
        /// for the node it is handling.
        /// </summary>
        public delegate void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentNodeStatus);

        /// <summary>
        /// Receives byte counts from the download manager's progress event. Each count arrives as
        /// text, or as an empty string when it is zero.
        /// </summary>
        public DownloadIntegrityExtractController.UpdateDownloadFileStatus OnDownloadFileStatus;
        public delegate void UpdateDownloadFileStatus(string receivedSize, string totalSize);

        /// <summary>
        /// Called by either task after it has caught an exception and marked itself cancelled, so
        /// the page can end the run.
        /// </summary>
        public DownloadIntegrityExtractController.RequestCancel RequestCancelDueToIntegrityExtractionAborted;

        /// <summary>
        /// Raise when request for cancel
        /// </summary>
        public delegate void RequestCancel();

        /// <summary>
        /// Receives the status message of the component being downloaded.
        /// </summary>
        public DownloadIntegrityExtractController.UpdateStatus UpdateTvTooltip;
        public delegate void UpdateStatus(string treeViewUpdateMessage);

        /// <summary>
        /// Called with true while the page waits for integrity and extraction after downloading.
        /// Called with false when failed downloads are offered for retry.
        /// </summary>
        public DownloadIntegrityExtractController.UpdateProgressBar UpdateProgressBarByStyle;
        public delegate void UpdateProgressBar(string statusMsg, bool isAllCompDownloaded);

        /// <summary>
        /// DownloadComponents uses the delegates only when this and UpdateTvTooltip are both set.
        /// Otherwise it writes the status straight into the tree model.
        /// </summary>
        public DownloadIntegrityExtractController.UpdateTreeViewNodeStatus UpdateTvNodeStatus;
        /// <summary>
        /// Sets the status of a given node. The tasks use it for ExtractionProcess,
        /// ExtractionCompleted and Failed, and SaveDownloadXmlData and ToggleNodeStatusOfTree also
        /// go through it.
        /// </summary>
        public DownloadIntegrityExtractController.UpdateTreeNodeStatus UpdateTreeViewNodeStatusByNode;
        public delegate void UpdateTreeNodeStatus(IXmlTreeModelNode compXmlNode, XmlTreeModelNodeStatusTypes currentNodeStatus);

        /// <summary>
        /// Called before every download attempt with the component name and the download manager's
        /// last error description. Proxy cancellation is checked again as soon as it returns.
        /// </summary>
        public DownloadIntegrityExtractController.ShowProxyLoginViewRequestHandler OnProxyLoginViewRequested;
        public delegate void ShowProxyLoginViewRequestHandler(string compName, string errorDescription);

        /// <summary>
        /// Receives the error text, the cancel flag and the result text when the download worker
        /// completes.
        /// </summary>
        public DownloadIntegrityExtractController.StopReportingProgress OnStopProgressReported;
        public delegate void StopReportingProgress(string errorMessage, bool isCanceled, string result);

        /// <summary>
        /// Called with each node before its download starts.
        /// </summary>
        public DownloadIntegrityExtractController.TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;


        #endregion Delegates

        #endregion Public Variables

        #region Public Properties

        /// <summary>
        /// Indicates whether offline data is requested or not.
        /// </summary>
        public bool IsOfflineDataRequested
        {
            get
            {
                return _isOfflineDataRequested;
            }
            set
            {
                _isOfflineDataRequested = value;
            }
        }

        /// <summary>
        /// Gets the Model.
        /// </summary>
        public DownloadIntegrityExtractModel Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Gets or sets the View.
        /// </summary>
        public DownloadIntegrityExtractPageView View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// Checks one component at a time and writes the integrity task's log lines.
        /// </summary>
        private IntegrityCheckModel _integrityCheckModel
        { get; set; }

        /// <summary>
        /// Extracts one package at a time into the given folder and writes the extraction task's
        /// log lines.
        /// </summary>
        private ExtractPackageModel _extractPackageModel
        { get; set; }

        public bool IsExtractionCanceled
        {
            get
            {
                return _isExtractionCanceled;
            }

            set
            {
                _isExtractionCanceled = value;
            }
        }

        public bool IsIntegrityCheckCanceled
        {
            get
            {
                return _isIntegrityCheckCanceled;
            }

            set
            {
                _isIntegrityCheckCanceled = value;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="workflowType">workflow context</param>
        public DownloadIntegrityExtractController(WizardWorkflowTypes workflowType)
        {
            // The model for the given workflow is created here. The two helper models below are
            // created at the same time and last for the life of the controller.
            _model = new DownloadIntegrityExtractModel(workflowType);
            // The model keeps a reference back to this controller.
            _model.Controller = this;
            _integrityCheckModel = new IntegrityCheckModel();
            _extractPackageModel = new ExtractPackageModel();
        }
        #endregion Public Constructors

        /// <summary>
        /// Saves the as xml of downloads.
        /// </summary>      
        private void SaveDownloadXmlData()
        {
            // Covers both option and component nodes of the tree.
            IList<IXmlTreeModelNode> options = _model.XmlTvModel.GetAllOptionsComponents(false);

            // A node still in an extraction or integrity state did not finish, so it is saved as
            // Failed. The update goes through UpdateTreeViewNodeStatusByNode, so that delegate has
            // to be set.
            foreach (IXmlTreeModelNode node in options)
            {
                if (node.Status == XmlTreeModelNodeStatusTypes.ExtractionProcess || node.Status == XmlTreeModelNodeStatusTypes.IntegrityCheckProcess)
                {
                    UpdateTreeViewNodeStatusByNode(node, XmlTreeModelNodeStatusTypes.Failed);
                }
            }
            // save the XmlTree to a file.
            _model.XmlTvModel.SaveAsXmlRawData(InstallationMode.InstallationOptions, false);
        }

        /// <summary>
        /// Integrity Check Task
        /// Dequeues the component from QUEUE extraction and does the integrity check of the component
        /// </summary>
        private void DoIntegrityCheck()
        {
            // Declared outside the try so the catch block can still mark the node being checked as
            // failed.
            object compXmlNode = null;

            try
            {
                // Offline workflows only get a log line here. Their integrity checks still run
                // below; only the handoff to extraction is skipped.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation || _model.WzdWorkflowType == WizardWorkflowTypes.OfflinePreparation)
                {
                    Log.Detailed.LogInformation($"Extraction Task: Skipped the extraction of all components as it is Offline workflow: {_model.WzdWorkflowType}");
                }

                bool isDownloadCompleted = false;
                // The loop ends on cancellation, or once downloads have finished and the queue is
                // empty.
                while (!_extractionIntegrityCancelToken.IsCancellationRequested)
                {
                    // The flag is read before the queue lock is taken. If the producer sets it
                    // right after this read, the change is seen on the next pass.
                    lock (_flagsReaderLocker)
                    {
                        isDownloadCompleted = _model.IsDownloadCompleted;
                    }

                    lock (_integrityQueueLocker)
                    {
                        // Reading the flag first ensures every node enqueued before
                        // IsDownloadCompleted was set is already in the queue. A count of zero
                        // then means no more input can arrive.
                        if (isDownloadCompleted && _componentsToBeCheckedForIntegrity.Count == 0)
                        {
                            break;
                        }
                        if (_componentsToBeCheckedForIntegrity.Count > 0)
                        {
                            compXmlNode = _componentsToBeCheckedForIntegrity.Dequeue();
                            // Shared counter, shown in the log lines and in the final tally
                            // written by the waiting thread.
                            _model.IntegrityChecksCount++;
                        }
                        else
                        {
                            // Idle wait while downloads are still running. It happens inside the
                            // queue lock, so a producer enqueuing at that moment waits for up to
                            // 50 ms.
                            Thread.Sleep(50);
                            continue;
                        }
                    }

                    if (compXmlNode != null)
                    {                 
                        IXmlTreeModelNode component = compXmlNode as IXmlTreeModelNode;
                        _integrityCheckModel.WriteToLogAsIntegrityTask($"IntegrityCheck_{_model.IntegrityChecksCount}/{_model.TotalCompsToDownloadCount}: Dequeued component " + component.Name + " to check integrity.");
                        // Any return value other than ERROR_SUCCESS counts as a failed check.
                        int integrityErrorCode = _integrityCheckModel.CheckIntegrityOfComponent(component, _model.WzdWorkflowType);

                        if (integrityErrorCode == (int)InstallerErrors.ERROR_SUCCESS)
                        {
                            _integrityCheckModel.WriteToLogAsIntegrityTask($"Finished Integrity check of " + component.Name + " and is success");
                            // Offline workflows only verify packages. Online workflows hand each
                            // verified node on to extraction.
                            if (_model.WzdWorkflowType != WizardWorkflowTypes.OfflineInstallation
                                && _model.WzdWorkflowType != WizardWorkflowTypes.OfflinePreparation)
                            {
                                lock (_extractionQueueLocker)
                                {
                                    _componentsToBeExtracted.Enqueue(compXmlNode);
                                }

                                // The extraction task was created unstarted. It starts with the
                                // first verified node, and the flag keeps Start from running a
                                // second time.
                                if (!_extractionTaskStarted)
                                {
                                    _extractionTask.Start();
                                    _extractionTaskStarted = true;
                                }
                            }
                        }
                        else
                        {
                            // A failed check does not end the loop. The remaining queued nodes are
                            // still checked, and the tasks are cancelled in the finally block once
                            // the loop ends.
                            _integrityCheckModel.WriteToLogAsIntegrityTask($"Failed while checking integrity of component " + component.Name);
                            _model.IsInstallationPageSkipped = true;

                            // Send to UI thread and update in GUI
                            IsAnyPackageIntegrityFailed = true;
                            // Status is set on the node itself as well as through the delegate, so
                            // it reads Failed even with no delegate attached.
                            // GetFailedComponentsList looks for that status.
                            component.Status = XmlTreeModelNodeStatusTypes.Failed;
                            if (UpdateTreeViewNodeStatusByNode != null)
                            {
                                UpdateTreeViewNodeStatusByNode(component, XmlTreeModelNodeStatusTypes.Failed);
                            }
                            // Cleared only after a failure. After a successful check the variable
                            // still refers to that node until the next dequeue.
                            compXmlNode = null;
                        }
                    }
                }

                // Tells the extraction loop that no more components will be enqueued. It is set
                // here on a normal exit from the loop, and in the catch block on an exception.
                lock (_flagsReaderLocker)
                {
                    _integrityCheckCompleted = true;
                }
            }
            catch (Exception ex)
            {
                // An exception counts as an integrity failure, so the finally block cancels the
                // tasks as well. The completion flag is still set so the extraction loop is not
                // left waiting for input.
                IsAnyPackageIntegrityFailed = true;
                lock (_flagsReaderLocker)
                {
                    _integrityCheckCompleted = true;
                }

                Log.Summary.LogError(ex, "Integrity Task: Exception occured while executing the integrity check task");

                // compXmlNode can be the node in progress, or an earlier node that passed, because
                // it is cleared only after a failed check.
                if (compXmlNode != null && UpdateTreeViewNodeStatusByNode != null)
                {
                    UpdateTreeViewNodeStatusByNode(compXmlNode as IXmlTreeModelNode, XmlTreeModelNodeStatusTypes.Failed);
                }

                _isIntegrityCheckCanceled = true;
                RequestCancelDueToIntegrityExtractionAborted();
            }
            finally
            {
                // Runs on every exit. A cancel here ends the extraction loop at its next test, so
                // nodes that passed but were not yet extracted stay unextracted. In silent mode
                // CancelExtractionIntegrityTask returns without cancelling, and extraction drains
                // its queue instead.
                if (IsAnyPackageIntegrityFailed)
                {
                    //indicating failure to integrity check will setup ProgressCompltedEvent to show integrity failed components and skip to termination page.
                    IsIntegrityCheckCanceled = true;
                    CancelExtractionIntegrityTask(); // if something fails in integrity task we must report to extraction
                }
            }
        }

        /// <summary>
        /// Extraction Task
        /// Dequeues the component from QUEUE Integrity and Extracts the package
        /// </summary>
        private void DoExtractionOfPackages()
        {
            // Declared outside the try so the catch block can mark the node being extracted as
            // failed.
            object compXmlNode = null;
            try
            {
                // set the path for extracted packages.
                string msiExtractionPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // GetRandomFileName gives a new name under the user's temp folder, so each pass
                // extracts into its own new folder.
                Directory.CreateDirectory(msiExtractionPath);
                _packageExtractionFolder = msiExtractionPath;
                // Stored on InstallerDataMgr as well, for code outside this controller.
                InstallerDataMgr.Instance.PackagesExtractedScopePath = msiExtractionPath;

                _extractPackageModel.WriteToLogAsExtractionTask("Extraction of packages Started. PackgeExtractionFolder: " + _packageExtractionFolder);

                bool isIntegrityCompleted = false;
                // The loop ends on cancellation, or once integrity checking has finished and the
                // queue is empty.
                while (!_extractionIntegrityCancelToken.IsCancellationRequested)
                {
                    lock (_flagsReaderLocker)
                    {
                        // Written by the integrity task when it leaves its loop.
                        isIntegrityCompleted = _integrityCheckCompleted;
                    }
                    lock (_extractionQueueLocker)
                    {
                        // Same exit rule as the integrity loop. Because the flag is read first,
                        // every node the integrity task enqueued is already in the queue when the
                        // count is tested.
                        if (isIntegrityCompleted && _componentsToBeExtracted.Count == 0)
                        {
                            break;
                        }

                        if (_componentsToBeExtracted.Count > 0)
                        {
                            compXmlNode = _componentsToBeExtracted.Dequeue();
                            _model.ExtractionsCount++;
                        }
                        else
                        {
                            // Idle wait while integrity checks are still running. It is held
                            // inside the queue lock, like the integrity loop's wait.
                            Thread.Sleep(100);
                            continue;
                        }
                    }                   

                    if (compXmlNode != null)
                    {
                        IXmlTreeModelNode component = compXmlNode as IXmlTreeModelNode;
                        _extractPackageModel.WriteToLogAsExtractionTask($"Extraction_{_model.ExtractionsCount}/{_model.TotalCompsToDownloadCount}: Dequeued component " + component.Name + " to Extract.");
                        // The node shows as extracting before the extraction call, which can take
                        // a while.
                        if (UpdateTreeViewNodeStatusByNode != null)
                        {
                            UpdateTreeViewNodeStatusByNode(component, XmlTreeModelNodeStatusTypes.ExtractionProcess);
                        }

                        // extracting the component or I will say packages.
                        int componentProcessingError = _extractPackageModel.ExtractPackage(component, _packageExtractionFolder);

                        // Measured after extraction against _diskSizeBefore, which the download
                        // thread last wrote before its latest attempt. The logged difference
                        // covers everything since that point. The node is read as a
                        // CompXmlTreeModelNode for its ID, name, version and sizes.
                        if (Utility.EnableInstallSizeCalculation)
                        {
                            // do disk size calculation.
                            DiskSize currentDiskSize = _diskSizeUtility.GetDiskSize(true);
                            CompXmlTreeModelNode compNode = compXmlNode as CompXmlTreeModelNode;
                            _diskSizeUtility.LogDifference(
                                compNode.ID.ToString(),
                                compNode.Name,
                                compNode.Version,
                                compNode.InstallationSize,
                                compNode.DownloadSize,
                                _diskSizeBefore,
                                currentDiskSize,
                                true);
                        }

                        // Any result other than ERROR_SUCCESS counts as a failed extraction.
                        if (componentProcessingError == (int)InstallerErrors.ERROR_SUCCESS)
                        {
                            _extractPackageModel.WriteToLogAsExtractionTask("Finished Extraction of " + component.Name + "  is success");
                            if (UpdateTreeViewNodeStatusByNode != null)
                            {
                                UpdateTreeViewNodeStatusByNode(component, XmlTreeModelNodeStatusTypes.ExtractionCompleted);
                            }
                            compXmlNode = null;
                        }
                        else
                        {
                            // One extraction failure stops the pipeline. The node is failed and
                            // the shared source is cancelled, which ends this loop at its next
                            // test, except in silent mode.
                            _extractPackageModel.WriteToLogAsExtractionTask("Failed while extracting component " + component.Name);

                            _model.IsInstallationPageSkipped = true;
                            if (UpdateTreeViewNodeStatusByNode != null)
                            {
                                UpdateTreeViewNodeStatusByNode(component, XmlTreeModelNodeStatusTypes.Failed);
                            }

                            _isExtractionCanceled = true;
                            CancelExtractionIntegrityTask();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Unlike a failed extraction, an exception asks the page to cancel through
                // RequestCancelDueToIntegrityExtractionAborted instead of cancelling the shared
                // source here.
                Log.Summary.LogError(ex, "Extraction Task: Exception occured while extracting the packages");
                if (compXmlNode != null && UpdateTreeViewNodeStatusByNode != null)
                {
                    UpdateTreeViewNodeStatusByNode(compXmlNode as IXmlTreeModelNode, XmlTreeModelNodeStatusTypes.Failed);
                }
                _isExtractionCanceled = true;
                RequestCancelDueToIntegrityExtractionAborted();
            }
        }

        public void PauseSetupRunningProcess()
        {
            // The skip flag is set before subscribers hear of the pause. Nothing is raised when
            // OnSetupProgressPaused has no subscriber.
            _model.IsInstallationPageSkipped = true;
            if (OnSetupProgressPaused != null)
            {
                OnSetupProgressPaused(this, EventArgs.Empty);
            }
        }

        //Cancels the extraction and integrity tasks
        public void CancelExtractionIntegrityTask()
        {
            // Logs the flags that explain why the stop was requested.
            Log.Detailed.LogWarning("Integrity Task and Extraction Task are cancelled.! " +
                    $"IsAnyPackageIntegrityFailed: {IsAnyPackageIntegrityFailed}, " +
                    $"IsExtractionCanceled: {IsExtractionCanceled}, " +
                    $"CurrentComponentStatus: {_model.CurrentComponentStatus}, " +
                    $"IsSetupProcessAborted: {_model.IsSetupProcessAborted}");

            // In silent mode nothing is cancelled and tree statuses are left alone. The loops
            // there end only by draining their queues.
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                return;
            }

            // The tree is marked aborted only when IsSetupProcessAborted was set before this call,
            // as AbortSetupProcess does.
            if (_model.IsSetupProcessAborted)
            {
                SetAllNodeStatusToAborted(_model.XmlTvModel);
                _model.IsInstallationPageSkipped = true;
            }
            // Cancelling the shared source affects every loop that tests a token taken from it.
            _extractionIntegrityCancelSource.Cancel();
        }

        internal void SetAllNodeStatusForIntegrityFail(XmlTreeModel xmlTvModel)
        {
            // Options are walked in reverse of GetAllOptions' order. The nested-option step below
            // reads child options' statuses, so it sees whatever those children were given earlier
            // in this walk.
            IEnumerable<IXmlTreeModelNode> revOptionTreeNodes = xmlTvModel.GetAllOptions().Reverse<IXmlTreeModelNode>();


            foreach (IXmlTreeModelNode optionNode in revOptionTreeNodes)
            {

                IList<IXmlTreeModelNode> components = PagesUtility.GetComponents(optionNode);
                // Starting value: Failed for an option with components, Aborted for an option
                // without any.
                optionNode.Status = (components != null && components.Any()) ? 
                    XmlTreeModelNodeStatusTypes.Failed : XmlTreeModelNodeStatusTypes.Aborted;
                

                if (components != null && components.Any())
                {
                    foreach (IXmlTreeModelNode component in components)
                    {
                        // Failed components stay Failed. Every other status becomes Aborted.
                        component.Status = component.Status == XmlTreeModelNodeStatusTypes.Failed ?
                            XmlTreeModelNodeStatusTypes.Failed : XmlTreeModelNodeStatusTypes.Aborted;
                        
                    }
                    // For example, components [Failed, ExtractionCompleted] become [Failed,
                    // Aborted] and the option becomes Failed. If no component failed, the option
                    // becomes Aborted.
                    optionNode.Status = components.Any(x => x.Status == XmlTreeModelNodeStatusTypes.Failed)? 
                        XmlTreeModelNodeStatusTypes.Failed : XmlTreeModelNodeStatusTypes.Aborted;
                    
                }

                // When the option has child options, their statuses replace the result above. The
                // option ends Failed only if a child option is Failed, even when one of its own
                // components failed.
                if (optionNode.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                {
                    optionNode.Status = optionNode.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)
                    && x.Status == XmlTreeModelNodeStatusTypes.Failed) ? XmlTreeModelNodeStatusTypes.Failed 
                    : XmlTreeModelNodeStatusTypes.Aborted;
                    
                }

            }
        }

        internal void SetAllNodeStatusToAborted(XmlTreeModel xmlTvModel)
        {
            // Unlike the integrity-fail variant, every option and every component becomes Aborted,
            // whatever its earlier status.
            IList<IXmlTreeModelNode> options = xmlTvModel.GetAllOptions();

            foreach(IXmlTreeModelNode optionNode in options)
            {
                optionNode.Status = XmlTreeModelNodeStatusTypes.Aborted;

                IList<IXmlTreeModelNode> components = PagesUtility.GetComponents(optionNode);
                if (components != null && components.Any())
                {
                    foreach(IXmlTreeModelNode component in components)
                    {
                        component.Status = XmlTreeModelNodeStatusTypes.Aborted;
                    }
                }
            }
            // Recorded as the overall result of the installation.
            InstallerDataMgr.Instance.OverallInstallationStatus = "Aborted";
        }

        public void ToggleNodeStatusOfTree(XmlTreeModelNodeStatusTypes oldStatus, XmlTreeModelNodeStatusTypes newStatus)
        {
            // Covers both option and component nodes of the tree.
            IList<IXmlTreeModelNode> options = _model.XmlTvModel.GetAllOptionsComponents(false);

            foreach (IXmlTreeModelNode node in options)
            {
                // Only nodes currently in oldStatus change, and the change goes through
                // UpdateTreeViewNodeStatusByNode, which must be set. Nodes in other states keep
                // their status.
                if (node.Status == oldStatus)
                {
                    UpdateTreeViewNodeStatusByNode(node, newStatus);
                }
            }
        }


        /// <summary>
        /// It will check if proxy auth or proxy config view is cancelled and breaks the downloading of the package.
        /// </summary>
        /// <param name="component">Component which is being handled.</param>
        /// <param name="numberOfAttempts">Total number of downloads attempt of this package.</param>
        /// <returns>Returns true if operations done is true, else returns false.</returns>
        private bool IsProxySettingsOrAuthenticationCancelled(ref IInstallerComponent component, int numberOfAttempts)
        {
            // Returns true only when the caller should stop trying this component.
            bool isCompletelySkipped = false;
            try
            {
                // Settings cancellation is tested before authentication cancellation, so when both
                // flags are set only the settings message is written. Nothing changes while
                // CurrentComponentStatus is ExtractionCompleted.
                if (_model.IsProxySettingsCancelled && _model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.ExtractionCompleted)
                {
                    isCompletelySkipped = true;
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Proxy configuration required is cancelled by the user.", numberOfAttempts));
                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                    component.StatusMessage = component.Name + " Proxy configuration required is cancelled by the user..";
                    // DA is the same workflow code DownloadComponents passes for a user-cancelled
                    // download.
                    PagesUtility.UpdateComponentStatus(component, "DA");
                }
                else if (_model.IsProxyAuthenticationCancelled && _model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.ExtractionCompleted)
                {
                    isCompletelySkipped = true;
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Login details required to authenticate proxy server is cancelled by the user.", numberOfAttempts));
                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                    component.StatusMessage = component.Name + " Login details required to authenticate proxy server is cancelled by the user..";
                    PagesUtility.UpdateComponentStatus(component, "DA");
                }
            }
            catch (Exception exc)
            {
                // An exception is logged and reported as not cancelled, so the download attempt
                // goes ahead.
                Log.Detailed.LogError(exc, "Error while checking proxy settings during download");
                isCompletelySkipped = false;
            }

            return isCompletelySkipped;
        }

        /// <summary>
        /// Queue components for downloading. 
        /// </summary>
        /// <param name="e">Download progress event arguments.</param>
        public void DownloadComponents(DoWorkEventArgs e)
        {
            // Declared outside the loop so the finally block can report the last node and
            // component reached.
            IXmlTreeModelNode compXmlNode = null;
            IInstallerComponent component = null;
            string toolTipMessage = string.Empty;
            string downloadPath = null;

            // Workflow code for PagesUtility.UpdateComponentStatus: DS after a successful or
            // existing download, DA after a cancel, DE after an error. Proxy statuses leave it
            // unchanged, so it carries over from the previous attempt or component.
            string downloadWF = "DS";

            try
            {
                // Offline data goes into a Packages subfolder of the offline folder. Normal
                // downloads go straight into the downloads folder.
                if (_isOfflineDataRequested)
                {
                    downloadPath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsOfflineFolderPath, "Packages");
                }
                else
                {
                    downloadPath = InstallerDataMgr.Instance.PackagesDownloadsFolderPath;
                }

                var uninstallationPageModel = _model.FindPreviousPageModel(typeof(UninstallationPageModel));

                // The setting is parsed only while the flag is off. TryParse writes false when the
                // value is absent or not a boolean.
                if (!Utility.EnableInstallSizeCalculation)
                {
                    bool.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_EnableInstallationSpaceCalculation), out Utility.EnableInstallSizeCalculation);
                }

                // checking whether it's an installation after uninstalling all previous installations.
                if (uninstallationPageModel != null)
                {
                    // Recorded from the uninstallation page model when that page precedes this
                    // one.
                    _isUninstalledBeforeinstalled = (uninstallationPageModel as UninstallationPageModel).IsInstallationAfterUninstallAll;
                }

                // A non-null failed list means this is a retry. Only those nodes are downloaded,
                // the integrity failure flag is cleared, and TotalCompsToDownloadCount keeps the
                // first pass's value.
                if (_failedComponentsList != null)
                { 
                    _componentsList = _failedComponentsList;
                    IsAnyPackageIntegrityFailed = false;
                    _failedComponentsList = null;
                }
                else
                {
                    _componentsList = _model.CompXmlModelNodeList;
                    _model.TotalCompsToDownloadCount = _model.CompXmlModelNodeList.Count;
                    Log.Detailed.LogInformation($"Total downloading components count: {_model.TotalCompsToDownloadCount}");
                }

                // The cleanup compares against the whole component list, not the retry list, so
                // files of components downloaded earlier are kept.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflinePreparation
                    || _model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
                {
                    // remove the downloaded packages which are not in the requirement
                    DeleteNotRequiredOfflinePackagesIfExist(_model.CompXmlModelNodeList, downloadPath);
                }

                // The loop leaves early only when the download manager reports a cancel. A failed
                // node is recorded and the next node is still downloaded.
                foreach (IXmlTreeModelNode node in _componentsList)
                {
                    //Setup is aborted
                    if (_model.downloadManagerBase != null && _model.downloadManagerBase.IsDownloadCanceled)
                    {
                        e.Cancel = true;
                        break;
                    }
                    compXmlNode = node;
                    IInstallerComponent localComponent = PagesUtility.GetIInstallerComponent(node); ;
                    component = localComponent;
                    // ExtractionProcess marks the component as in progress. A successful download
                    // moves it to ExtractionCompleted, which the later steps treat as done.
                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.ExtractionProcess;
                    _model.ComponentDownloadLink = component != null ? component.DownloadComponentLink : string.Empty;
                    // An absent hash key is passed to the download manager as an empty string.
                    _compDownloadHashKey = component != null && !string.IsNullOrEmpty(component.DownloadComponentHashKey) ?
                                            component.DownloadComponentHashKey.Trim() : string.Empty;
                    if (OnTreeViewUpdateRequested != null)
                    {
                        OnTreeViewUpdateRequested(node);
                    }

                    //Skip the components are already downloaded or if download link is missing
                    if (!string.IsNullOrEmpty(_model.ComponentDownloadLink) && !string.IsNullOrEmpty(downloadPath))
                    {
                        // The download folder is created on first use.
                        if (!Directory.Exists(downloadPath))
                        {
                            Directory.CreateDirectory(downloadPath);
                        }

                        // If a proxy cancellation stops the first attempt before any download
                        // runs, this value remains and the node ends up in the failed list.
                        _status = DownloadStatus.DownloadInProgress;

                        // try to download the packages maximum of 'n' times if there is any network failure
                        for (int attempt = 0; attempt != _attemptsToDownloadComp; attempt++)
                        {
                            // For example, Failed, Failed, DownloadCompleted queues the node on
                            // the third attempt with DS. Failed three times ends the loop after
                            // index 2 with DE, and the node joins the failed list.
                            _attemptsTriedToDownloadComp = attempt; //This will be helpful for retry mechanism for progress report.

                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Initializing download of {1}.", attempt, component.Name));

                            if (_model.downloadManagerBase != null && _model.downloadManagerBase.IsDownloadCanceled) //Setup is aborted
                            {
                                // A cancelled setup sets e.Cancel but does not leave the retry
                                // loop. The status is then read from whatever the download manager
                                // last recorded.
                                e.Cancel = true;
                            }
                            else
                            {
                                // check IsProxySettingsCancelled or IsProxyAuthenticationCancelled
                                if (IsProxySettingsOrAuthenticationCancelled(ref component, attempt))
                                {
                                    break;
                                }

                                // The proxy view is offered before each attempt. A cancellation
                                // made in that view is caught by the second check below, before
                                // any download starts.
                                OnProxyLoginViewRequested?.Invoke(component.Name, _model.downloadManagerBase.ErrorDescription);

                                // we reset the flag if the proxy reauthentication is performed - as this is a workflow issue which will impact workflow root management
                                _model.IsProxyConfigExceptionOccured = false;
                                // Both proxy flags are cleared after the handler has seen them. A
                                // proxy status in this attempt sets them again for the next one.
                                _model.IsProxyConfigLoginExcepOccurred = false;
                                if (IsProxySettingsOrAuthenticationCancelled(ref component, attempt))
                                {
                                    break;
                                }
                                
                                // do disk size calculation before download.
                                if (Utility.EnableInstallSizeCalculation)
                                {
                                    // Taken before each attempt. The extraction task later
                                    // measures against it.
                                    _diskSizeBefore = _diskSizeUtility.GetDiskSize(true);
                                }

                                var packagesDownloadPath = downloadPath;
                                // In offline mode, a copy of the package already on disk is
                                // brought into the download folder when its hash key matches.
                                if (_isOfflineDataRequested)
                                {
                                    // Copy if files are already downloaded and have a valid hash key.
                                    PagesUtility.CopyIfAlreadyDownloaded(
                                        component.DownloadComponentName,
                                        component.DownloadComponentHashKey,
                                        downloadPath);
                                }

                                // The outcome of this attempt is read from FileDownloadStatus
                                // right after the call.
                                _model.downloadManagerBase.Download(e, _model.ComponentDownloadLink, packagesDownloadPath, _compDownloadHashKey);
                            }

                            _status = _model.downloadManagerBase.FileDownloadStatus;

                            // logging download status
                            Log.Detailed.LogInformation($"Download: component '{component.Name}', FileDownloadStatus '{_status}'");
                            // Completed and already-downloaded are handled the same way. The node
                            // gets the Downloaded image, the page is updated, the node is queued
                            // for integrity, and the retries end.
                            if (_status == DownloadStatus.DownloadCompleted)
                            {
                                downloadWF = "DS";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of {1} is completed.", attempt, component.Name));
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.ExtractionCompleted;
                                component.StatusMessage = component.Name + " downloaded successfully.";

                                // The image name is added only once, so a retry pass does not
                                // duplicate it.
                                if (!node.ImgNamesList.Contains("Downloaded"))
                                {
                                    node.ImgNamesList.Add("Downloaded");
                                }
                                if (UpdateTvTooltip != null && UpdateTvNodeStatus != null)
                                {
                                    toolTipMessage = localComponent != null ? localComponent.StatusMessage : toolTipMessage;
                                    UpdateTvTooltip(toolTipMessage);
                                    UpdateTvNodeStatus(_model.CurrentComponentStatus);
                                }
                                // call integrity check.                            
                                ProcessIntegrityCheck(node);
                                break;
                            }
                            else if (_status == DownloadStatus.AlreadyDownloaded)
                            {
                                downloadWF = "DS";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is already downloaded.", attempt, component.Name));
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.ExtractionCompleted;
                                component.StatusMessage = component.Name + " is already downloaded.";

                                if (!node.ImgNamesList.Contains("Downloaded"))
                                {
                                    node.ImgNamesList.Add("Downloaded");
                                }
                                if (UpdateTvTooltip != null && UpdateTvNodeStatus != null)
                                {
                                    toolTipMessage = localComponent != null ? localComponent.StatusMessage : toolTipMessage;
                                    UpdateTvTooltip(toolTipMessage);
                                    UpdateTvNodeStatus(_model.CurrentComponentStatus);
                                }
                                // call integrity check.                            
                                ProcessIntegrityCheck(node);
                                break;
                            }
                            else if (_status == DownloadStatus.DownloadCanceled)
                            {
                                // A user cancel ends the retries with DA, and the node joins the
                                // failed list.
                                downloadWF = "DA";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of Component {1} is cancelled by the user.", attempt, component.Name));
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                component.StatusMessage = component.Name + " download is cancelled by the user..";
                                break;
                            }
                            else if (_status == DownloadStatus.ManualProxyConfigRequired)
                            {
                                // Proxy problems let the loop try again. The flags set here are
                                // visible to the OnProxyLoginViewRequested handler at the next
                                // attempt, and downloadWF stays unchanged.
                                Log.Detailed.LogInformation($"Attemp #{_attemptsTriedToDownloadComp} : Proxy configuration required to download component {component.Name}.");
                                _model.IsProxyConfigExceptionOccured = true;
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                component.StatusMessage = "Proxy configuration required for  the component " + component.Name;
                            }
                            else if (_status == DownloadStatus.ProxyAuthenticationReq ||
                                    _status == DownloadStatus.ProxyAuthenticationFailed)
                            {
                                // Authentication problems set both proxy flags, and the loop then
                                // tries again.
                                Log.Detailed.LogInformation($"Attemp #{_attemptsTriedToDownloadComp} : Proxy authentication required to download component {component.Name}.");
                                _model.IsProxyConfigExceptionOccured = true;
                                _model.IsProxyConfigLoginExcepOccurred = true;
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                component.StatusMessage = "Proxy authentication required for the component " + component.Name;
                            }
                            else if (_status == DownloadStatus.Unknown)
                            {
                                // Unknown is tried again. If it persists after the last attempt,
                                // the node is reported as Unknown, not Failed, and it still joins
                                // the failed list.
                                downloadWF = "DE";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is unknown.", attempt, component.Name));
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Unknown;
                                component.StatusMessage = component.Name + " is not yet started downloading.";
                            }
                            else if (_status == DownloadStatus.Failed) //// Reached the timeout - we must retry
                            {
                                // A failed download is tried again until the attempts run out.
                                downloadWF = "DE";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download. Status is {2}", attempt, component.Name, _status.ToString()), TraceEventType.Error);
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                component.StatusMessage = string.Format(Resources.Msg_DownloadFailed, component.Name);
                            }
                            else
                            {
                                // Any other status counts as a failed download, sets the proxy
                                // config flag, and is tried again.
                                downloadWF = "DE";
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Status of Component {1} is {2}.", attempt, component.Name, _status.ToString()));
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download.", attempt, component.Name), TraceEventType.Error);
                                _model.IsProxyConfigExceptionOccured = true;
                                _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                component.StatusMessage = string.Format(Resources.Msg_DownloadFailed, component.Name);
                            }
                        }

                        // Called once per node with the code left by its last attempt.
                        PagesUtility.UpdateComponentStatus(component, downloadWF);

                        // Any node whose last status was not a success is remembered for a later
                        // retry pass.
                        if (_status != DownloadStatus.DownloadCompleted && _status != DownloadStatus.AlreadyDownloaded)
                        {
                            if (_failedComponentsList == null)
                            {
                                _failedComponentsList = new List<IXmlTreeModelNode>();
                            }
                            _failedComponentsList.Add(node);
                        }
                    }
                    else
                    {
                        // A null component means the node has no description in the cache, so only
                        // the tooltip text can be set.
                        if (component == null)
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Component is not found in PackageDescriptionXmlCache."));
                            _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                            toolTipMessage = "Failed";
                        }
                        else
                        {
                            // if download link is empty
                            Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture, "Either Component {0} download link or path where component to be downloaded is not provided.", node.Name));
                            _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                            component.StatusMessage = component.Name + " cannot be downloaded due to missing download link or local download path.";
                        }
                    }

                    // When both UI delegates are set, the page is updated. Otherwise the tree
                    // model gets the status directly. In both cases a Failed node cancels the
                    // integrity and extraction tasks, but the loop goes on to the next node.
                    if (UpdateTvTooltip != null && UpdateTvNodeStatus != null)
                    {
                        toolTipMessage = localComponent != null ? localComponent.StatusMessage : toolTipMessage;
                        UpdateTvTooltip(toolTipMessage);
                        // ExtractionCompleted was already reported inside the success branch.
                        if (_model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.ExtractionCompleted)
                            UpdateTvNodeStatus(_model.CurrentComponentStatus);
                        if (_model.CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Failed)
                        {
                            CancelExtractionIntegrityTask(); // if downloader is hampered it must inform other tasks via cancelling's
                        }
                    }
                    else
                    {
                        if (_model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.ExtractionCompleted)
                        {
                            // change the node status.
                            _model.XmlTvModel.UpdateXmlTreeNodeStatus(compXmlNode, _model.CurrentComponentStatus,
                            XmlTreeViewFilterTypes.All);
                        }
                        if (_model.CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Failed)
                        {
                            CancelExtractionIntegrityTask(); // if downloader is hampered it must inform other tasks via cancelling's
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole download loop and aborts the setup.
                downloadWF = "DE";
                Log.Detailed.LogErrorWithoutException(Resources.Error_Msg_ExceptionOnDownload, ex.Message);
                AbortSetupProcess();
            }
            finally
            {
                // Set on every exit, even after an exception, so the integrity loop can end once
                // its queue is drained.
                lock (_flagsReaderLocker)
                {
                    _model.IsDownloadCompleted = true;
                }

                // Reports the last node reached, in the same way as inside the loop.
                if (UpdateTvTooltip != null && UpdateTvNodeStatus != null)
                {
                    toolTipMessage = component != null ? component.StatusMessage : toolTipMessage;
                    UpdateTvTooltip(toolTipMessage);
                    if (_model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.ExtractionCompleted)
                        UpdateTvNodeStatus(_model.CurrentComponentStatus);
                }
                else
                    _model.XmlTvModel.UpdateXmlTreeNodeStatus(compXmlNode, _model.CurrentComponentStatus,
                                XmlTreeViewFilterTypes.All);
            }
        }

        /// <summary>
        /// Return the component xml data of the component to be processed
        /// </summary>
        /// <param name="compXmlNode">the complete component xml node</param>
        /// <returns>Returns the info for component to be processed and uses the additional details to decide the resulting action.</returns>
        public IInstallerComponent GetComponentDescription(IXmlTreeModelNode compXmlNode)
        {
            // fetch the component for given id and version
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            // A null result from the cache falls back to the list of all distributed components.
            // Null is returned when neither lookup finds the component.
            if (component == null)
            {
                // If the component is not part of the above configuration, then it should be part of the latest releases/ edifit.
                component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            }
            return component;
        }

        /// <summary>
        /// Process the given integrity check in the given task.
        /// </summary>
        /// <param name="xmlTreeNode">Xml node that we need to process</param>
        private void ProcessIntegrityCheck(IXmlTreeModelNode xmlTreeNode)
        {
            // Enqueued under the lock that the integrity loop also takes.
            lock (_integrityQueueLocker)
            {
                _componentsToBeCheckedForIntegrity.Enqueue(xmlTreeNode);
            }
            // The integrity task was created unstarted. It starts with the first downloaded node,
            // and the flag keeps Start from running a second time.
            if (!_integrityTaskStarted)
            {
                _integrityCheckerTask.Start();
                _integrityTaskStarted = true;
            }
        }

        /// <summary>
        /// If any downloaded package file is not found in the selected options, then delete the downloads folder.
        /// This is to safe guard the wrong packages in the download folder during offline package preparation and
        /// offline package installation workflow.
        /// </summary>
        /// <param name="componentsList">selected components list.</param>
        /// <param name="downloadsPath">Download path of the packages.</param>
        private void DeleteNotRequiredOfflinePackagesIfExist(IList<IXmlTreeModelNode> componentsList, string downloadsPath)
        {
            if (Directory.Exists(downloadsPath))
            {
                // Only files with the .abpkg extension directly in the folder are considered. The
                // variable holds file paths.
                string[] directories = Directory.GetFiles(downloadsPath, "*.abpkg");
                if (directories != null && directories.Any())
                {
                    foreach (var filePath in directories)
                    {
                        // Names are compared after trimming and lowercasing, so " Pkg.ABPKG"
                        // matches "pkg.abpkg". Each node is read as a CompXmlTreeModelNode for its
                        // DownloadFileName. With an empty component list, every .abpkg file is
                        // deleted.
                        if (!componentsList.Any(x => (x as CompXmlTreeModelNode).DownloadFileName.Trim().ToLower() == Path.GetFileName(filePath).Trim().ToLower()))
                        {
                            Log.Detailed.LogInformation("Offline preparation: Trying to delete file: " + filePath);
                            Utility.DeleteExistingFile(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aborts the setup process after an error during download.
        /// </summary>
        private void AbortSetupProcess()
        {
            // IsSetupProcessAborted is set before the cancel call so that
            // CancelExtractionIntegrityTask marks the whole tree aborted.
            _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Aborted;
            _model.IsSetupProcessAborted = true;
            CancelExtractionIntegrityTask();
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                // The dialog is shown only in interactive runs. Both kinds of run log the error.
                Utility.ShowErrorDialog(Resources.Error_Msg_ExceptionOnDownload, null);
            }
            Log.Summary.LogErrorWithoutException(Resources.Error_Msg_ExceptionOnDownload);
            // Clearing the flags lets the next pass start the tasks that
            // PrepareModelDataInSilentMode creates.
            _integrityTaskStarted = false;
            _extractionTaskStarted = false;
        }

        /// <summary>
        /// Resets the task state and removes the download manager handlers.
        /// </summary>
        internal void UnRegisterEvents()
        {
            // Same reset that SetupProgressCompleted performs before a retry.
            _integrityTaskStarted = false;
            _extractionTaskStarted = false;
            // The shared source is disposed and replaced, then the token copy is refreshed, so the
            // next pass starts uncancelled.
            _extractionIntegrityCancelSource.Dispose();
            _extractionIntegrityCancelSource = new CancellationTokenSource();
            _extractionIntegrityCancelToken = _extractionIntegrityCancelSource.Token;
            // Without this reset, the next integrity loop would stop as soon as its queue was
            // first empty.
            _model.IsDownloadCompleted = false;

            // Removing handlers with new delegate instances works because delegates compare equal
            // when they share target and method.
            _model.downloadManagerBase.OnDownloadOnWorkerThreadStarted -= new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
            _model.downloadManagerBase.OnDownloadOnWorkerThreadCompleted -= new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);
            _model.downloadManagerBase.OnDownloadCompleted -= new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);
            _model.downloadManagerBase.OnDownloadProgressChanged -= new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);
        }

        /// <summary>
        /// Pushes the already available components directly to the integrity check.
        /// </summary>
        /// <param name="e">Cancel event arguments.</param>
        public void PushComponents(CancelEventArgs e)
        {
            // Recorded from the uninstallation page model when that page precedes this one.
            var uninstallationPageModel = _model.FindPreviousPageModel(typeof(UninstallationPageModel));
            if (uninstallationPageModel != null)
            {
                _isUninstalledBeforeinstalled = (uninstallationPageModel as UninstallationPageModel).IsInstallationAfterUninstallAll;
            }

            int pushedComponentsCount = 0;
            try
            {
                // Local packages need no download, so every node goes straight to the integrity
                // queue, and the integrity task starts with the first one.
                foreach (IXmlTreeModelNode node in _model.CompXmlModelNodeList)
                {
                    if (_model.downloadManagerBase != null && _model.downloadManagerBase.IsDownloadCanceled)
                    {
                        e.Cancel = true;
                        break;
                    }

                    lock (_integrityQueueLocker)
                    {
                        _componentsToBeCheckedForIntegrity.Enqueue(node);
                        pushedComponentsCount++;
                    }

                    if (!_integrityTaskStarted)
                    {
                        _integrityCheckerTask.Start();
                        _integrityTaskStarted = true;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException is logged as a user cancellation and ends the loop.
                Log.Detailed.LogInformation("User cancelled action. {0}", ex.Message);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogCritical(ex, "Error in downloading  the components. " + ex.Message);
            }
            finally
            {
                // The end-of-input flag is set only when every node was queued. For example, 5
                // nodes with a cancel after 3 leave it unset here, so the integrity loop needs the
                // token to stop. An empty list counts as complete.
                if (pushedComponentsCount == _model.CompXmlModelNodeList.Count)
                {
                    _model.IsDownloadCompleted = true;
                }
            }
        }

        public void PrepareModelDataInSilentMode()
        {
            // Changed only on the interactive options-page path, and passed to the disk space
            // calculation in silent mode.
            bool isInstallationAfterUninstallAll = false;

            // Fresh queues and unstarted tasks for this pass. The cancellation source is only the
            // state argument, which the lambdas ignore, so stopping relies on the loops testing
            // the token.
            _componentsToBeCheckedForIntegrity = new Queue();
            _componentsToBeExtracted = new Queue();
            _integrityCheckerTask = new Task(state => { DoIntegrityCheck(); }, _extractionIntegrityCancelSource);
            _extractionTask = new Task(state => { DoExtractionOfPackages(); }, _extractionIntegrityCancelSource);

            // Counters restart at zero for each pass.
            _model.IntegrityChecksCount = 0;
            _model.ExtractionsCount = 0;

            // It will first try to get the options selected in UninstallationPageModel this will only happens when uninstall and install happening for an selected option only.
            if (_model.PreviousModel != null && _model.CompXmlModelNodeList == null &&
                (_model.WzdWorkflowType == WizardWorkflowTypes.InstallProductWithMaintenance ||
                _model.WzdWorkflowType == WizardWorkflowTypes.Maintenance) &&
                _model.PreviousModel.GetType() == typeof(UninstallationPageModel))
            {
                // The list is built only while CompXmlModelNodeList is null, so a retry pass keeps
                // its list. Maintenance workflows that follow the uninstallation page copy that
                // page's tree from its XML data.
                UninstallationPageModel pageModel = _model.PreviousModel as UninstallationPageModel;
                _model.XmlTvModel = new XmlTreeModel();
                _model.XmlTvModel.LoadFromXmlData(pageModel.XmlTvModel.XmlData, InstallationMode.InstallationOptions, null);
                IList<IXmlTreeModelNode> compXmlNodeList = _model.XmlTvModel.GetAllOptionsComponents(false);
                _model.CompXmlModelNodeList = compXmlNodeList;

            }
            else if (_model.PreviousModel != null && _model.CompXmlModelNodeList == null)
            {
                // It will get the xmlData from OptionsPageModel.
                OptionsPageModel optionsPageModel = _model.FindPreviousPageModel(typeof(OptionsPageModel)) as OptionsPageModel;
                // Otherwise the tree comes from the options page.
                _model.XmlTvModel = new XmlTreeModel();

                // Interactive runs with a non-empty install tree use the selected option set,
                // filtered through PagesUtility.GetOptionsToInstall. Silent runs, or an empty
                // install tree, load InstallXmlTvModel's XML as it is.
                if (!CommandLineArgument.Instance.IsInstallationSilent && optionsPageModel.InstallXmlTvModel != null &&
                    (optionsPageModel.InstallXmlTvModel?.XmlModelNodes?.Any() == true))
                {
                    XmlTreeModel xmlTvModel = optionsPageModel.AllOptionSetModels[optionsPageModel.SelectedOptionSetIndex].OptionSetXmlTreeModel;
                    XmlTreeModel options = PagesUtility.GetOptionsToInstall(xmlTvModel, optionsPageModel.IsInstallationAfterUninstallAll);
                    _model.XmlTvModel.LoadFromXmlData(options.XmlData, InstallationMode.InstallationOptions, null);
                    isInstallationAfterUninstallAll = optionsPageModel.IsInstallationAfterUninstallAll;
                }
                else
                {
                    _model.XmlTvModel.LoadFromXmlData(optionsPageModel.InstallXmlTvModel.XmlData, InstallationMode.InstallationOptions, null);
                }

                IList<IXmlTreeModelNode> compXmlNodeList = _model.XmlTvModel.GetAllOptionsComponents(false);
                _model.CompXmlModelNodeList = compXmlNodeList;
            }

            // Every later step walks CompXmlModelNodeList, so it must be set by now.
            Log.Detailed.Require(_model.CompXmlModelNodeList != null, Resources.Error_Msg_CompDownload);

            // in silent mode the download process is getting invoked directly.
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                // creating the event handler 
                _model.downloadManagerBase.OnDownloadOnWorkerThreadStarted += new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
                _model.downloadManagerBase.OnDownloadOnWorkerThreadCompleted += new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);
                _model.downloadManagerBase.OnDownloadCompleted += new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);
                _model.downloadManagerBase.OnDownloadProgressChanged += new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);
                // The started-event handler subscribed above runs the downloads and waits for both
                // tasks. These handlers are removed again by UnRegisterEvents or
                // SetupProgressCompleted.
                _model.downloadManagerBase.StartWorkerThread();
            }
            // nothing needs to be shown in GUI(total progress percentage) in silent mode so direct call the download thread.
            else
            {
                Log.Detailed.LogInformation("-----------Silent Installation------------");
                long requiredDiskSpace = PagesUtility.GetRequiredDiskSpace(_model.CompXmlModelNodeList, _model.WzdWorkflowType, isInstallationAfterUninstallAll);
                // A null drive argument selects the Windows drive, as the call's own comment
                // states.
                long freeSpaceAvailInHdd = Utility.AvailableDriveSpaceToUser(null); // pass null or empty string to get drive where windows is installed.
                Log.Summary.LogInformation("Free space available in C drive {0}",Utility.FormatByteSize(freeSpaceAvailInHdd ));
                Log.Summary.LogInformation("Required disk space to install the selected options in C drive: {0}", Utility.FormatByteSize(requiredDiskSpace));
                // The comparison is strict. For example, 10 GB free against exactly 10 GB required
                // fails and cancels the run.
                if (freeSpaceAvailInHdd > requiredDiskSpace)
                {
                    // Runs the downloads inline with no event args. The waits below follow the
                    // same integrity-then-extraction order as the worker handler, because
                    // extraction cannot finish before integrity does.
                    DownloadComponents(null);

                    if (_integrityTaskStarted)
                    {
                        _integrityCheckerTask.Wait();
                    }
                    Log.Detailed.LogInformation($"Total integrity checks count: {_model.IntegrityChecksCount}, Is integrity started: {_integrityTaskStarted}.");
                    if (_extractionTaskStarted)
                    {
                        _extractionTask.Wait();
                    }
                    Log.Detailed.LogInformation($"Total extracted components count: {_model.ExtractionsCount}, Is extraction started: {_extractionTaskStarted}.");
                    // Written only after both tasks have finished, so the status reflects their
                    // results.
                    UpdateOverallInstallation();
                    // Saves the tree last, after unfinished nodes have been turned to Failed.
                    SaveDownloadXmlData();
                }
                else
                {
                    Log.Detailed.LogInformation(string.Format(Resources.Error_Msg_LowDiskSpace, Utility.FormatByteSize(requiredDiskSpace), Utility.FormatByteSize(freeSpaceAvailInHdd)));
                    // No download starts. The cancel request is left for the page to act on.
                    _model.IsCancelRequested = true;
                }
            }
        }

        public void SetupProgressCompleted()
        {
            // Nothing happens at all when no one subscribes to OnSetupProgressCompleted.
            if (OnSetupProgressCompleted != null)
            {
                // This call also updates IsInstallationPageSkipped.
                IList<IXmlTreeModelNode> failedComponents = GetFailedComponentsList();
                // Failed nodes without a cancel request lead to a retry instead of finishing. Task
                // flags, the cancellation source and the download flag are reset and the handlers
                // removed, so the next pass can subscribe again and run new tasks.
                if (!_model.IsCancelRequested && failedComponents != null && failedComponents.Count > 0)
                {

                    _integrityTaskStarted = false;
                    _extractionTaskStarted = false;
                    _extractionIntegrityCancelSource.Dispose();
                    _extractionIntegrityCancelSource = new CancellationTokenSource();
                    _extractionIntegrityCancelToken = _extractionIntegrityCancelSource.Token;
                    _model.IsDownloadCompleted = false;

                    // removing the handler.
                    _model.downloadManagerBase.OnDownloadOnWorkerThreadStarted -= new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
                    _model.downloadManagerBase.OnDownloadOnWorkerThreadCompleted -= new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);
                    _model.downloadManagerBase.OnDownloadCompleted -= new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);
                    _model.downloadManagerBase.OnDownloadProgressChanged -= new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);

                    // The page shows the failed-download message, and its footer is updated for
                    // the retry choice.
                    UpdateProgressBarByStyle(Resources.Waiting_Msg_ComponentsFailedToDownload, false);
                    _model.SetPageFooterBehavior();

                    // Brings the window forward so the user sees the retry choice.
                    Utility.BringRunningAppToFront(Process.GetCurrentProcess());
                }
                else
                {
                    OnSetupProgressCompleted(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Get the failed package list
        /// </summary>
        /// <returns>failed package list</returns>
        public IList<IXmlTreeModelNode> GetFailedComponentsList()
        {
            IList<IXmlTreeModelNode> allComponents = _model.CompXmlModelNodeList;
            // Failure is read from each node's Status, which the download loop and the tasks set.
            IList<IXmlTreeModelNode> failedComponents =
                allComponents != null ? allComponents.ToList().FindAll(comp => comp.Status == XmlTreeModelNodeStatusTypes.Failed) : new List<IXmlTreeModelNode>();
            // Side effect: an aborted setup with no failed nodes still sets the skip flag.
            _model.IsInstallationPageSkipped = _model.IsSetupProcessAborted || (failedComponents != null && failedComponents.Count > 0);
            return failedComponents;
        }
        #region Download file helpers        
        private void downloadManagerBase_OnDownloadCompleted(object sender, DownloadCompleteEventArgs e)
        {
            // The file name is the last segment of the current component's link.
            string downloadedFileName = Path.GetFileName(_model.ComponentDownloadLink);
            StringBuilder sb = new StringBuilder();
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Download of file {0} is {1}. ", downloadedFileName, e.Status.ToString()));
            sb.Append(string.Format(CultureInfo.CurrentUICulture, "Download File Status : {0}. ", e.Message));
            sb.Append(string.Format(CultureInfo.CurrentUICulture, "Download File Name : {0}. ", downloadedFileName));
            sb.Append(string.Format(CultureInfo.CurrentUICulture, "Downloaded File size : {0} bytes. ", e.DownloadedSize));
            sb.Append(string.Format(CultureInfo.CurrentUICulture, "File Actual size : {0} bytes. ", e.ActualSize));

            Log.Detailed.LogInformation(sb.ToString());
        }

        private void downloadManagerBase_OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // A zero count becomes an empty string, and the delegate receives both values as text.
            string receivedSize = e.ReceivedSize != 0 ? e.ReceivedSize.ToString() : string.Empty;
            string totalSize = e.TotalSize != 0 ? e.TotalSize.ToString() : string.Empty;
            OnDownloadFileStatus(receivedSize, totalSize);
        }

        #endregion Download file helpers

        private void downloadManagerBase_OnDownloadOnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            // Local-package workflows only verify what is already on disk. Online workflows, and
            // any run with offline data requested, download first. Other workflows start neither
            // stage but still record the overall status.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.LocalPackageInstallation
                || _model.WzdWorkflowType == WizardWorkflowTypes.LocalPackageMaintenance)
            {
                PushComponents(e);
            }
            else if (_isOfflineDataRequested
                || _model.WzdWorkflowType == WizardWorkflowTypes.InstallProduct
                || _model.WzdWorkflowType == WizardWorkflowTypes.UpgradeSolution
                || _model.WzdWorkflowType == WizardWorkflowTypes.AddNewOption
                || _model.WzdWorkflowType == WizardWorkflowTypes.RepairProduct
                || _model.WzdWorkflowType == WizardWorkflowTypes.UpdateOptions)
            {
                DownloadComponents(e);
            }

            try
            {
                // Integrity is waited on first, because the extraction loop cannot end by itself
                // before the integrity task sets _integrityCheckCompleted.
                if (_integrityTaskStarted)
                {

                    Log.Detailed.LogInformation("The integrity and extraction remaining time starts NOW ");
                    if (UpdateProgressBarByStyle != null)
                    {
                        UpdateProgressBarByStyle(Resources.Waiting_Msg_CompleteIntegrityExtraction, true);
                    }
                    _integrityCheckerTask.Wait();
                }

                Log.Detailed.LogInformation($"Total integrity checks count: {_model.IntegrityChecksCount}/{_model.TotalCompsToDownloadCount}(downloads), Is integrity started: {_integrityTaskStarted}.");
                // Extraction is waited on only if some node passed integrity and started it.
                if (_extractionTaskStarted)
                {
                    _extractionTask.Wait();
                }
                Log.Detailed.LogInformation($"Total extracted components count: {_model.ExtractionsCount}/{_model.TotalCompsToDownloadCount}(downloads), Is extraction started: {_extractionTaskStarted}.");
            }
            catch (AggregateException exception)
            {
                // Wait throws AggregateException when a task ends with an unhandled exception or
                // is cancelled. It is logged, and the overall status is still recorded.
                Log.Detailed.LogInformation($"Error occured in Extractor / Integrity task exiting process: {exception.Message}");
            }
            finally
            {
                UpdateOverallInstallation();
            }
        }

        private void UpdateOverallInstallation()
        {
            //record the workflow type
            string workflowType = string.Empty;

            // Offline workflows are recorded as such, whatever their node statuses.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.OfflinePreparation
                    || _model.WzdWorkflowType == WizardWorkflowTypes.OfflineInstallation)
            {
                workflowType = "Offline installer";
            }
            else
            {
                // Later checks overwrite earlier ones. Failed nodes with a non-empty
                // failed-download list give Failed(Down). Failed nodes with no download failures
                // leave Aborted, or an empty string if nothing aborted.
                if (_model.CompXmlModelNodeList.Any(x => x.Status == XmlTreeModelNodeStatusTypes.Aborted))
                {
                    workflowType = "Aborted";
                }

                if (_model.CompXmlModelNodeList.Any(x => x.Status == XmlTreeModelNodeStatusTypes.Failed))
                {
                    if (_failedComponentsList != null && _failedComponentsList.Any())
                    {
                        // Failed at Downloading
                        workflowType = "Failed(Down)";
                    }
                }
            }

            // Overwrites the Aborted value that SetAllNodeStatusToAborted may have stored.
            InstallerDataMgr.Instance.OverallInstallationStatus = workflowType;
        }

        private void downloadManagerBase_OnDownloadOnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string error = string.Empty;
            string result = string.Empty;
            bool isCanceled = false;
            try
            {
                // Reading Result throws when the worker was cancelled (InvalidOperationException)
                // or ended with an error. The catches turn those into the cancel flag or an error
                // message.
                result = e.Result != null ? e.Result.ToString() : string.Empty;
                error = e.Error != null ? e.Error.Message : string.Empty;
                isCanceled = e.Cancelled;
            }
            catch (InvalidOperationException ex)
            {
                isCanceled = true;
                result = ex.Message;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            // Nothing is reported when OnStopProgressReported has no subscriber.
            if (OnStopProgressReported != null)
            {
                OnStopProgressReported(error, isCanceled, result);
            }
        }
    }
}
