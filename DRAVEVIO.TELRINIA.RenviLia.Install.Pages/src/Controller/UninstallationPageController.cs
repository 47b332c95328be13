/*
 * Uninstalls installed components for an installer wizard page, either the nodes of a component
 * tree (Modify workflow) or a computed list of every installed component (other workflows), and
 * records per-node and overall results through the page model. PrepareModelDataInSilentMode is the
 * entry point: it fills the model from an earlier page or from the installed-component query, then
 * runs the uninstall on a BackgroundWorker or, in silent mode, on the calling thread. In the
 * Maintenance workflow a downloader task runs alongside the uninstall and fetches the components
 * of the next install, and every path that finishes or cancels the uninstall also cancels and
 * waits for it. Progress reaches the view only through model callbacks and the public delegates.
 * The worker, the shared cancellation source, the download manager and the model are state shared
 * across these methods.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.ExceptionManager;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using System.Text;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.View;
using DRAVEVIO.TELRINIA.DownloadManager;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.TELRINIA.RenviLia.ProductResources;
using System.Globalization;
using System.Diagnostics;
using LifeCycleMessagingUtility;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller
{
    /// <summary>
    /// Uninstallation Page Controller
    /// </summary>
    public class UninstallationPageController : IDisposable
    {
        #region private methods

        /// <summary>
        /// Created in the constructor; it points back to this controller, so the model and
        /// controller reference each other.
        /// </summary>
        private UninstallationPageModel _model;

        private UninstallationPageView _view;

        /// <summary>
        /// Raised with an installed-component record just before that component is uninstalled in
        /// the uninstall-all path, and only when a BackgroundWorker exists.
        /// </summary>
        public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;

        /// <summary>
        /// Raised with a tree node just before that node is uninstalled in the Modify path, and
        /// only when a BackgroundWorker exists.
        /// </summary>
        public TreeViewUpdateRequestEventHandlerXmlNode OnTreeViewUpdateRequestedXmlNode;

        /// <summary>
        /// Invoked once the BackgroundWorker completes, with the error text, the cancel flag and
        /// the result text.
        /// </summary>
        public StopReportingProgress OnStopProgressReported;

        /// <summary>
        /// Invoked before every download attempt with the component name and the download manager's
        /// last error description, so a view can ask for proxy details.
        /// </summary>
        public ShowProxyLoginViewRequestHandler OnProxyLoginViewRequested;

        /// <summary>
        /// Created anew by InitDownloadCompXmlModelNodeList for each Maintenance run, because a
        /// Task can be started only once; it stays null in other workflows.
        /// </summary>
        private Task DownloaderTask;

        /// <summary>
        /// Static, so every controller instance in the process shares this one source;
        /// DownloadComponents polls IsCancellationRequested on it rather than receiving a token.
        /// </summary>
        private static CancellationTokenSource DownloaderTaskCancelSource = new CancellationTokenSource();

        /// <summary>
        /// One download manager is used for all components; its FileDownloadStatus and
        /// ErrorDescription are read after each Download call.
        /// </summary>
        private DownloadManagerBase downloadManagerBase = new DownloadManagerBase();

        public delegate void ShowProxyLoginViewRequestHandler(string compName, string errorDescription);

        public delegate void StopReportingProgress(string errorMsg, bool isCanceled, string resultMsg);

        public delegate void TreeViewUpdateRequestEventHandler(IComponentInstallData compXmlNode);

        public delegate void TreeViewUpdateRequestEventHandlerXmlNode(IXmlTreeModelNode compXmlNode);

        /// <summary>
        /// Page model
        /// </summary>
        public UninstallationPageModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Page view
        /// </summary>
        public UninstallationPageView View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// Raised only through SetupProgressCompleted; this class never raises it on its own.
        /// </summary>
        public event EventHandler OnSetupProgressCompleted;

        /// <summary>
        /// Raised by PauseSetupRunningProcess after it marks the installation page as skipped.
        /// </summary>
        public event EventHandler OnSetupProgressPaused;

        /// <summary>
        /// Uninstallation background worker
        /// </summary>
        public BackgroundWorker UninstallBgWorkerThread
        {
            get { return _uninstallBgWorkerThread; }
        }

        #region Thread Variables

        /// <summary>
        /// background thread
        /// </summary>
        BackgroundWorker _uninstallBgWorkerThread = null;

        /// <summary>
        /// worker busy thread
        /// </summary>
        internal readonly System.Threading.ManualResetEvent workerBusy = new System.Threading.ManualResetEvent(false);

        #endregion

        #endregion public Properties

        #region public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public UninstallationPageController(WizardWorkflowTypes workflowType)
        {
            // The workflow type passed here decides, in PrepareModelDataInSilentMode, which
            // uninstall routine runs and whether the downloader task is created.
            _model = new UninstallationPageModel(workflowType);
            _model.Controller = this;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true it frees the worker and the wait handle; the finalizer passes false
        /// and nothing is freed, since only managed objects are held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_uninstallBgWorkerThread != null)
                    _uninstallBgWorkerThread.Dispose();
                workerBusy.Dispose();
            }
        }
        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~UninstallationPageController()
        {
            Dispose(false);
        }


        /// <summary>
        /// Setup Progress Completed
        /// </summary>
        public void SetupProgressCompleted()
        {
            if (OnSetupProgressCompleted != null)
            {
                OnSetupProgressCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pause the Setup Process if it Is Running
        /// </summary>
        public void PauseSetupRunningProcess()
        {
            // The flag is set before subscribers run, so a handler already sees the page as
            // skipped.
            _model.IsInstallationPageSkipped = true;
            if (OnSetupProgressPaused != null)
            {
                OnSetupProgressPaused(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stop Installation before completing the Installation
        /// </summary>
        public bool IsInstallationStopped()
        {
            // Returns true only when a worker exists and is running; a cancellation request does
            // not stop the worker at once, since it takes effect when the loop next checks
            // CancellationPending.
            if (_uninstallBgWorkerThread != null && _uninstallBgWorkerThread.IsBusy)
            {
                _uninstallBgWorkerThread.CancelAsync();
                workerBusy.Set();   // green light for the worker thread after changing the flag value to return if cancellation requested.                 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is worker Thread Busy
        /// </summary>
        public bool IsWorkerThreadBusy()
        {
            // Expects that a worker has already been created by PrepareModelDataInSilentMode.
            if (_uninstallBgWorkerThread.IsBusy)
            {
                workerBusy.Reset(); // stop the worker thread 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Body of DownloaderTask: it hooks the download manager's worker-start event so that
        /// DownloadComponents runs once that worker starts.
        /// </summary>
        private void DownloadComponentsTask()
        {
            downloadManagerBase.OnDownloadOnWorkerThreadStarted += downloadManagerBase_OnDownloadOnWorkerThreadStarted;
            downloadManagerBase.StartWorkerThread();
        }

        /// <summary>
        /// Handles the download manager's worker-start event and hands over to the component
        /// download loop.
        /// </summary>
        void downloadManagerBase_OnDownloadOnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            DownloadComponents();
        }

        /// <summary>
        /// Prepare the model data and run the uninstallation
        /// </summary>
        public void PrepareModelDataInSilentMode()
        {
            // Must run first so that, in Maintenance, the download node list and a fresh
            // DownloaderTask exist before anything later calls DownloaderTask.Start.
            InitDownloadCompXmlModelNodeList();
            // The component list is built only when it is still null; a second call keeps the
            // earlier nodes and their statuses.
            if (_model.CompXmlModelNodeList == null)
            {
                // A download/integrity page model found among the earlier pages takes precedence
                // and is copied into a new tree.
                var prevDownloadModel = _model.FindPreviousPageModel(typeof(DownloadIntegrityExtractModel)) as DownloadIntegrityExtractModel;
                if (prevDownloadModel != null)
                {
                    _model.XmlTvModel = new XmlTreeModel();
                    _model.XmlTvModel.LoadFromXmlData(prevDownloadModel.XmlTvModel.XmlData);
                }
                else if (typeof(OptionsPageModel) == _model.PreviousModel.GetType())
                {
                    // An Options page loads its uninstall tree into the existing XmlTvModel, which
                    // therefore must already have been created by the model.
                    var prevOptionsModel = _model.PreviousModel as OptionsPageModel;
                    // Loads the Options page's uninstall tree, so in this branch only what that
                    // page chose to remove is uninstalled.
                    _model.XmlTvModel.LoadFromXmlData(prevOptionsModel.UninstallXmlTvModel.XmlData);
                    _model.AnythingToInstall = prevOptionsModel.AnythingToInstall();
                }
                else if (typeof(MaintenanceToolPageModel) == _model.PreviousModel.GetType())
                {
                    // In silent mode the installed-component list is computed here, because no
                    // page before this one has built it.
                    if (CommandLineArgument.Instance.IsInstallationSilent)
                    {
                        GetComponentsToUninstall();
                    }
                    if (_model.ListComponentInstallData.Any())
                    {
                        _model.XmlTvModel.LoadFromList(_model.ListComponentInstallData);
                    }
                }
                // All statuses are cleared before the nodes are gathered, so a later Failed check
                // in UpdateOverallInstallation only sees results from this run.
                PagesUtility.SetAllNodeStatus(_model.XmlTvModel, XmlTreeModelNodeStatusTypes.None);
                // The list that the Modify path iterates and that UpdateOverallInstallation and
                // DeleteOrUpdateInstalledOptionsXml inspect.
                _model.CompXmlModelNodeList = _model.XmlTvModel.GetAllOptionsComponents(false);
            }
            else if (typeof(OptionsPageModel) == _model.PreviousModel.GetType())
            {
                // When the list already exists, only AnythingToInstall is refreshed, which
                // ResetPluginCache reads later.
                var prevOptionsModel = _model.PreviousModel as OptionsPageModel;
                _model.AnythingToInstall = prevOptionsModel.AnythingToInstall();
            }

            // Interactive mode runs the uninstall on a BackgroundWorker so the UI thread stays
            // free; silent mode runs it in-line and this method returns only when it has finished.
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                // A new worker is created on each call, so a worker from an earlier call is
                // replaced and is not disposed here.
                _uninstallBgWorkerThread = new BackgroundWorker();
                _uninstallBgWorkerThread.WorkerReportsProgress = true;
                _uninstallBgWorkerThread.WorkerSupportsCancellation = true;
                // Modify removes only deselected tree nodes; Standard, Maintenance and Repair
                // remove every installed component found.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Modify)
                {
                    _uninstallBgWorkerThread.DoWork += UninstallComponents;
                }
                else
                {
                    _uninstallBgWorkerThread.DoWork += UninstallAllInstalledComponents;
                }
                _uninstallBgWorkerThread.RunWorkerCompleted += UninstallBgWorkerThreadCompleted;
                // RunWorkerAsync returns at once; completion is handled by
                // UninstallBgWorkerThreadCompleted, which also stops the downloader.
                _uninstallBgWorkerThread.RunWorkerAsync();
                // In Maintenance the next version's components download while the old ones are
                // removed, and the flag tells later pages that an install follows.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance)
                {
                    Log.Detailed.LogInformation("Downloading task will start running while all previous version components are getting uninstalled...");
                    // Throws if DownloaderTask is null, which holds only outside Maintenance,
                    // where this line is never reached.
                    DownloaderTask.Start();
                    _model.IsInstallationAfterUninstallAll = true;
                }
            }
            else
            {
                // In silent mode no worker is created here, so the handlers get null arguments and
                // skip every cancellation check, which sits inside their worker-not-null branch.
                if (_model.WzdWorkflowType == WizardWorkflowTypes.Modify)
                {
                    UninstallComponents(null, null);
                }
                else
                {
                    // The downloader is started before the synchronous uninstall so both run at
                    // the same time.
                    if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance)
                    {
                        Log.Detailed.LogInformation("Downloader task while all the components gets uninstalled...");
                        DownloaderTask.Start();
                        _model.IsInstallationAfterUninstallAll = true;
                    }
                    // Blocks the calling thread until every component has been processed.
                    UninstallAllInstalledComponents(null, null);
                    if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance)
                    {
                        // Shuts the downloader down in the same order as the completion handler:
                        // signal cancel, notify the download manager, pause one second, then wait
                        // for and dispose the task.
                        DownloaderTaskCancelSource.Cancel();
                        downloadManagerBase.IsDownloadStopped();
                        System.Threading.Thread.Sleep(1000);
                        DownloaderTask.Wait();
                        DownloaderTask.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Runs after either DoWork handler returns, cancels or throws.
        /// </summary>
        private void UninstallBgWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stops a still-running downloader before reporting, so the page is not told of
            // completion while downloads continue.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance && DownloaderTaskCancelSource != null && DownloaderTask != null)
            {
                DownloaderTaskCancelSource.Cancel();
                downloadManagerBase.IsDownloadStopped();
                System.Threading.Thread.Sleep(1000);
                DownloaderTask.Wait();
                DownloaderTask.Dispose();
            }
            if (OnStopProgressReported != null)
            {
                // Exception.ToString includes the stack trace, so the text passed on may be long.
                var errorMsg = e.Error != null ? e.Error.ToString() : string.Empty;
                bool isCancel = e.Cancelled;
                // The result text is passed only on a clean finish; for example, an error or a
                // cancel yields an empty result. The DoWork handlers here never set e.Result, so
                // on a clean finish it is also empty.
                var resultMsg = !(!string.IsNullOrEmpty(errorMsg) || isCancel) ? e.Result != null ? e.Result.ToString() : string.Empty : string.Empty;
                OnStopProgressReported(errorMsg, isCancel, resultMsg);
            }
        }

        /// <summary>
        /// Initialize the download component nodes 
        /// </summary>
        private void InitDownloadCompXmlModelNodeList()
        {
            // Only Maintenance downloads components. The list is built only once per controller;
            // the task is built on every call, as a task can be started only once.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance && _model.DownloadCompXmlModelNodeList == null)
            {
                // The list is built once per controller, but the downloader task is rebuilt on
                // every call.
                InitDownloadXmlTvModel();
                _model.DownloadCompXmlModelNodeList = _model.DownloadXmlTvModel.GetAllOptionsComponents(false);
            }
            if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance)
            {
                // The lambda takes a state argument, so this overload receives the cancellation
                // source as the task's state object and not as a CancellationToken; cancellation
                // is seen only through DownloadComponents polling the source.
                DownloaderTask = new Task(
                  (a) =>
                  {
                      DownloadComponentsTask();
                  },
                  DownloaderTaskCancelSource
                );
            }
        }

        /// <summary>
        /// Initialize the InstallXmlTvModel 
        /// </summary>
        public void InitDownloadXmlTvModel()
        {
            // Builds the download tree only once; later calls keep the existing tree.
            if (_model.DownloadXmlTvModel == null)
            {
                // The install tree comes from the Options page, so Maintenance downloads what that
                // page selected for installation.
                var prevOpnModel = _model.FindPreviousPageModel(typeof(OptionsPageModel)) as OptionsPageModel;
                if (prevOpnModel != null)
                {
                    _model.DownloadXmlTvModel = new XmlTreeModel();
                    _model.DownloadXmlTvModel.LoadFromXmlData(prevOpnModel.InstallXmlTvModel.XmlData);
                }
                else
                {
                    // Reports a missing Options page through Log.Detailed.Require and leaves
                    // DownloadXmlTvModel null.
                    Log.Detailed.Require(false, DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.Error_Msg_InvalidPrevOpnPage);
                }
            }
        }

        /// <summary>
        /// Uninatll all selected components.
        /// </summary>
        private void UninstallComponents(object sender, DoWorkEventArgs e)
        {
            // This user state is filled in but not passed to ReportProgress in this handler.
            ReportProgressUserState userState = new ReportProgressUserState();

            // A BackgroundWorker thread does not inherit the UI culture, so resource strings would
            // otherwise load in the wrong language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            userState.InstallationSteps = InstallSteps.Install;
            userState.CurrentTaskName = string.Format(CultureInfo.CurrentUICulture, DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.StartInstalling);
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;

            // Nodes are processed in list order; a cancellation request stops only the current
            // node, and the loop still goes on to the next node.
            foreach (var compXmlNode in _model.CompXmlModelNodeList)
            {
                UninstallComponent(compXmlNode, e);
            }
            // Cleanup and status steps run even after a cancel, because nothing here returns
            // early.
            UpdateOverallInstallation();

            // Runs after the loop, so option IDs are removed from the installed-options file for
            // every node in the list, whatever each node's result was.
            DeleteOrUpdateInstalledOptionsXml();

            // Runs last so the plugin cache is reset only after every removal.
            ResetPluginCache();
        }

        /// <summary>
        /// Looks up the component description by node ID and version, first in the package cache
        /// and then in the list of all distributed components.
        /// </summary>
        private void UninstallComponent(IXmlTreeModelNode compXmlNode, DoWorkEventArgs e)
        {
            IInstallerComponent iComp = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            if (iComp == null)
            {
                iComp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            }

            // Only nodes with IsChecked false are removed; checked nodes stay installed in the
            // Modify workflow.
            if (compXmlNode.IsChecked == false)
            {
                // For the platform's product key the progress text adds the "and all plugins"
                // resource, because removing the platform takes its plugins too.
                if (iComp != null && iComp.InstallKey == InstallerUtilities.ProductKey)
                    _model.ProgressStatusMessage = compXmlNode.Name + Properties.Resources.UninstallationPageModel_UninstallComponents__and_all_Plugins;
                else _model.ProgressStatusMessage = compXmlNode.Name;

                // Cancellation and tree updates apply only when a worker exists, so silent runs
                // never touch the null event args.
                if (null != _uninstallBgWorkerThread)
                {
                    if (_uninstallBgWorkerThread.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (OnTreeViewUpdateRequestedXmlNode != null)
                    {
                        OnTreeViewUpdateRequestedXmlNode(compXmlNode);
                    }
                }
                // Called even when both lookups returned null; Uninstallation then only reports an
                // InProgress status to the tree.
                Uninstallation(iComp);
            }
        }

        /// <summary>
        /// Returns 1 when the uninstall succeeds and 0 otherwise; the callers ignore this value.
        /// </summary>
        private int Uninstallation(IInstallerComponent comp, bool updateStatusForCodesys = false)
        {
            // Stays 0 unless the uninstall succeeds.
            int counter = 0;
            XmlTreeModelNodeStatusTypes componentStatus = XmlTreeModelNodeStatusTypes.InProgress;
            try
            {
                if (comp != null)
                {
                    // Only this call makes the change to the system; its status becomes the
                    // component's StatusMessage, which the finally block shows as the tree
                    // tooltip.
                    InstallStatus compStatus = comp.Uninstall();
                    comp.StatusMessage = compStatus.ToString();
                    // A status outside these four cases leaves the node at InProgress.
                    switch (compStatus)
                    {
                        case InstallStatus.UninstallSuccessed:
                        case InstallStatus.UninstallSuccessedRebootRequired:
                            counter++;
                            componentStatus = XmlTreeModelNodeStatusTypes.Succeeded;
                            if (comp.InstallKey == InstallerUtilities.ProductKey)
                            {
                                _model.ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Succeeded;
                            }
                            break;
                        case InstallStatus.UninstallFailed:
                        case InstallStatus.UninstallFailedRebootRequired:
                            componentStatus = XmlTreeModelNodeStatusTypes.Failed;
                            if (comp.InstallKey == InstallerUtilities.ProductKey)
                            {
                                _model.ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                            }
                            break;
                    }
                    Log.Summary.LogInformation($@"Uninstall Name:{comp.Name}, Version:{comp.Version}, Status: {compStatus} ");
                }
                else if (updateStatusForCodesys && comp != null && comp.Type == DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.ComponentType.Platform)
                {
                    componentStatus = _model.ABPlatformUninstallStatus;
                    Log.Summary.LogInformation($@"Uninstall Name:{comp.Name}, Version:{comp.Version}, Status: {componentStatus} ");
                }
            }
            catch (Exception ex)
            {
                // The exception is handled and the node is marked Failed, so one failing component
                // does not stop the loop in the caller.
                Log.Detailed.HandleException(ex, true);
                Log.Summary.LogInformation($@"Uninstall Name:{comp.Name}, Version:{comp.Version}, Status: Failed due to exception. ");
                componentStatus = XmlTreeModelNodeStatusTypes.Failed;
            }
            finally
            {
                // Both model callbacks must be set, otherwise neither the tooltip nor the node
                // status is updated; this runs on success, failure and exception alike.
                if (_model.updateTvTooltip != null && _model.UpdateTvNodeStatus != null)
                {
                    _model.updateTvTooltip(comp != null ? comp.StatusMessage : string.Empty);
                    _model.UpdateTvNodeStatus(componentStatus);
                }

            }
            return counter;
        }

        /// <summary>
        /// Resets the package manager's plugin cache, but only when the action is specific to the
        /// automation builder and the model holds nothing more to install.
        /// </summary>
        private void ResetPluginCache()
        {
            if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction && !_model.AnythingToInstall)
            {
                if (_model.UpdateProgressStatusText != null)
                    _model.UpdateProgressStatusText(Resources.Info_ResetPluginCache);
                // A failed reset is logged as an error and not raised further.
                bool isPluginCacheReset = SilentPackageManagerInstanceManager.ResetPluginCache();
                if (isPluginCacheReset)
                    Log.Detailed.LogInformation("Successfully reset plugin cache.");
                else Log.Detailed.LogErrorWithoutException("Reset of plugin cache failed.");
            }
        }

        /// <summary>
        /// Removes every component in ListComponentInstallData in list order, so the order built by
        /// GetComponentsToUninstall decides which component goes first.
        /// </summary>
        private void UninstallAllInstalledComponents(object sender, DoWorkEventArgs e)
        {
            ReportProgressUserState userState = new ReportProgressUserState();

            System.Threading.Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            userState.InstallationSteps = InstallSteps.Install;
            userState.CurrentTaskName = string.Format(CultureInfo.CurrentUICulture, DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.StartInstalling);
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;

            // Running package manager instances are shut down before any component is removed.
            SilentPackageManagerInstanceManager.ShutDownAllInstances(false, false);

            // In silent mode the list is computed only when it is null or empty; a list from an
            // earlier page is used unchanged.
            if (
                CommandLineArgument.Instance.IsInstallationSilent && (_model.ListComponentInstallData == null || _model.ListComponentInstallData.Count == 0)
                )
            {
                GetComponentsToUninstall();
            }
            // If the list is null when interactive, the foreach below throws and the worker
            // reports the error.
            var comps = _model.ListComponentInstallData;
            // Counts components that were attempted, not components that succeeded.
            int uninstalledCount = 0;
            foreach (IComponentInstallData compXmlNode in comps)
            {
                if (compXmlNode.CompInstalledProductKey == InstallerUtilities.ProductKey)
                {
                    _model.ProgressStatusMessage = compXmlNode.CompName + Properties.Resources.UninstallationPageModel_UninstallComponents__and_all_Plugins;

                }
                else _model.ProgressStatusMessage = compXmlNode.CompName;
                // In silent mode there is no worker, so this run cannot be cancelled and tree
                // updates are not raised.
                if (null != _uninstallBgWorkerThread)
                {
                    if (_uninstallBgWorkerThread.CancellationPending)
                    {
                        e.Cancel = true;
                        // On cancel the downloader is stopped here as well as in the completion
                        // handler, which checks for it again.
                        if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance && DownloaderTask != null && DownloaderTaskCancelSource != null)
                        {
                            DownloaderTaskCancelSource.Cancel();
                            downloadManagerBase.IsDownloadStopped();
                            System.Threading.Thread.Sleep(1000);
                            DownloaderTask.Wait();
                            DownloaderTask.Dispose();
                        }
                        break;
                    }
                    if (OnTreeViewUpdateRequested != null)
                    {
                        OnTreeViewUpdateRequested(compXmlNode);
                    }
                }

                // The description ID must parse as a Guid, otherwise Guid.Parse throws and ends
                // the whole loop; lookups here always require an exact version match.
                IInstallerComponent comp = PackageDescriptionXmlCache.GetComponentDocument(Guid.Parse(compXmlNode.CompDescId),
                    compXmlNode.CompDescVersion, true);

                if (comp == null)
                {
                    comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(Guid.Parse(compXmlNode.CompDescId),
                        compXmlNode.CompDescVersion, true);
                }
                // Passing true lets Uninstallation report the stored platform status for a
                // platform component.
                Uninstallation(comp, true);
                // Incremented whatever Uninstallation reported, so failures still count toward the
                // full-list check below.
                uninstalledCount++;
            }
            // Cleanup runs when the loop reached the end, or when the platform component was
            // already processed even though a cancel stopped the loop early. For example, with 5
            // components and a cancel before the 3rd, the count is 2, so cleanup runs only if the
            // platform was among the first two. An empty list gives 0 == 0 and cleanup runs.
            if ((uninstalledCount == comps.Count()) || _model.ABPlatformUninstallStatus == XmlTreeModelNodeStatusTypes.Succeeded || _model.ABPlatformUninstallStatus == XmlTreeModelNodeStatusTypes.Failed )
            {
                Utility.CleanRegistry();
                CleanCustomFolders();
                DoCleanup();
            }            

            // Modify has its own call in UninstallComponents; Repair does not update the overall
            // status here.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.Maintenance || _model.WzdWorkflowType == WizardWorkflowTypes.Standard)
                UpdateOverallInstallation();
        }

        /// <summary>
        /// this method is to update the overall installation status
        /// </summary>
        private void UpdateOverallInstallation()
        {
            // Stays empty when no node failed, so any earlier overall status is overwritten with
            // an empty string.
            var resultMessage = string.Empty;

            // Reads statuses from CompXmlModelNodeList, which must be non-null here, even in the
            // uninstall-all path that iterates a different list.
            if (_model.CompXmlModelNodeList.Any(x => x.Status == XmlTreeModelNodeStatusTypes.Failed))
                resultMessage = "Failed(Unin)";

            InstallerDataMgr.Instance.OverallInstallationStatus = resultMessage;
        }

        /// <summary>
        /// During the uninstallation process will find some dependency files and folders those will never get deleted by A&B builder
        /// To clean-up those files will open a utility and remove the dependency resources.
        /// </summary>
        private void DoCleanup()
        {
            //In some case we will have some unused dependency files/folders
            //In order to clean-up the dependency files/folders that are missed, will open a separate process exe. we can test it alone
            //The utility path is the current path.
            try
            {
                // The cleanup executable runs only for actions specific to the automation builder.
                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                {
                    // The relative file name is resolved against the process's current directory,
                    // both in this check and in Process.Start.
                    if (File.Exists("DRAVEVIO.TELRINIA.RenviLia.CleanupTool.exe"))
                    {
                        int exitCode = -1;
                        Log.Detailed.LogInformation("Cleaning up process is started");
                        _model.ProgressStatusMessage = DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.CleaningUpAsUninstallFailed;
                        Process CleanUpProcess = new Process();
                        CleanUpProcess.StartInfo.FileName = "DRAVEVIO.TELRINIA.RenviLia.CleanupTool.exe";
                        // Builds arguments of the form /s /l"<log directory>", with the log folder
                        // in quotes so a path with spaces stays one argument.
                        CleanUpProcess.StartInfo.Arguments = "/s /l\"" + Utility.GetAppLogDirectory() + "\"";
                        CleanUpProcess.Start();
                        // Blocks the uninstall thread until the cleanup tool exits.
                        CleanUpProcess.WaitForExit();
                        exitCode = CleanUpProcess.ExitCode;
                        // A non-zero exit code is only logged; the uninstall goes on as if it had
                        // succeeded.
                        if (exitCode != 0)
                        {
                            Log.Detailed.LogInformation("Error while Cleaning up previous installation please refer log for more details ");
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Cleaning up is successful");
                        }

                    }
                    else
                        Log.Detailed.LogInformation("Clean-up file - DRAVEVIO.TELRINIA.RenviLia.CleanupTool.exe is not found");
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a launch error, is logged and not raised further.
                Log.Detailed.LogErrorWithoutException(string.Format("Error thrown while cleaning up in DoCleanup() - {0}", ex));
            }
        }

        /// <summary>
        /// Get components to uninstall for silent mode
        /// </summary>
        public void GetComponentsToUninstall()
        {
            // Shows the wait cursor while the installed-component database and option files are
            // read.
            Cursor.Current = Cursors.WaitCursor;

            IVersionChecker1 versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;

            // Returns the components installed under the current version-check file; the list may
            // hold one component once per product version.
            IList<IComponentInstallData> installedComps = versionCheckerInstance.GetInstalledComponentLst(InstallerDataMgr.Instance.VersionCheckXmlFilePath);

            // Keeps the first record of each ID-and-installed-version pair; for example, two
            // records for component A at product version 2.0 become one.
            List<IComponentInstallData> uniqBuilderCompsList = installedComps.GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
                          .Select(uniqComp => uniqComp.First()).ToList();

            // Components of earlier products are added without that grouping; duplicates among
            // them are removed in the filter loop below.
            IList<IComponentInstallData> previousProductInstalledComponents = GetPreviousInstalledComponents();
            foreach (var item in previousProductInstalledComponents)
            {
                uniqBuilderCompsList.Add(item);
            }

            // Sorts by description ID, and within one ID by installed version from newest to
            // oldest.
            uniqBuilderCompsList = uniqBuilderCompsList
                .OrderBy(x => x.CompDescId)
               .ThenByDescending(y => y.CompInstalledProductVersion)
               .ToList();

            // OrderBy on a bool puts false first and is stable, so the final order is: other
            // types, then options, then packages, then platforms, each group keeping the ID and
            // version order from the previous sort.
            uniqBuilderCompsList = uniqBuilderCompsList
                .OrderBy(i => i.CompType == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Platform)
               .ThenBy(i => i.CompType == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Package)
               .ThenBy(i => i.CompType == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Option)
               .ToList();

            // Move the components of the installed platform to the front of the list.
            List<string> platformProductKeys = InstallerUtilities.KNOWN_PRODUCTKEYS.Keys.ToList();
            // Falls back to the current product key when no component in the list has a known
            // platform product key.
            string installedPlatformProductKey = InstallerUtilities.ProductKey;

            // Takes the first component, in the sorted order, whose product key is a known
            // platform key.
            IComponentInstallData installedPlatformComponent = uniqBuilderCompsList
                .Where(platformComponent => platformProductKeys.Contains(platformComponent.CompInstalledProductKey))
                .FirstOrDefault();

            if (installedPlatformComponent != null)
            {
                installedPlatformProductKey = installedPlatformComponent.CompInstalledProductKey;
            }

            // Stable reorder: components of the chosen platform key and of the two listed keys
            // move to the front, and the rest follow in their previous order.
            uniqBuilderCompsList = uniqBuilderCompsList
                .OrderBy( i => i.CompInstalledProductKey != installedPlatformProductKey && 
                        i.CompInstalledProductKey != "{1211FF10-E564-4736-8D40-75EA44740EC5}" && 
                        i.CompInstalledProductKey != "{6224CD4D-84DA-4519-974C-18EA7E3D7533}")
                .ToList();

            // The list is replaced, so entries from an earlier call are discarded; in workflows
            // other than the three below it stays empty.
            _model.ListComponentInstallData = new List<IComponentInstallData>();
            
            // Only Repair, Maintenance and Standard fill the list.
            if (_model.WzdWorkflowType == WizardWorkflowTypes.Repair || _model.WzdWorkflowType == WizardWorkflowTypes.Maintenance || _model.WzdWorkflowType == WizardWorkflowTypes.Standard)
            {                
                string keyAlreadyExists = Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                string licenseMgrComponentId = Constants.LicenseManagerComponentID.ToString().ToLower();
                string optiondescScope = InstallerDataMgr.Instance.OptionDescriptionsFolderPath;
                IList<string> optionFilePaths = InstallerUtilities.GetOptionsFiles(optiondescScope);

                foreach (var comp in uniqBuilderCompsList)
                {

                    // In Repair, components whose product key is contained in the configured
                    // product key setting are skipped, so they are kept installed.
                    if (_model.WzdWorkflowType == WizardWorkflowTypes.Repair && !string.IsNullOrEmpty(comp.CompInstalledProductKey) && keyAlreadyExists.Contains(comp.CompInstalledProductKey))
                    {
                        // Logs the skip with product key and name so the log shows why the
                        // component was not removed.
                        Log.Detailed.LogInformation(comp.CompInstalledProductKey + " => " + comp.CompName + " is removed from uninstallation.");
                        continue;
                    }
                    // Handling the scenario IF IM latest version is installed but the product incoming has no IM option - do not remove options file
                    if (comp.CompDescId.ToLower().Contains(licenseMgrComponentId))
                    {
                        // Logs the skipped license manager component with its product key and
                        // name.
                        Log.Detailed.LogInformation(comp.CompInstalledProductKey + " => " + comp.CompName + " is removed from uninstallation.");
                        continue;
                    }

                    // Options are added only when a local option description file lists them.
                    if (comp.CompType == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Option)
                    {
                        if (IsComponentDescriptionExist(comp.CompDescId, optiondescScope, optionFilePaths))
                        {
                            // Handling the scenario of duplicates GUID/Version combos
                            if (!_model.ListComponentInstallData.Any(x => x.CompDescVersion == comp.CompDescVersion && x.CompDescId == comp.CompDescId))
                            {
                                // Adds the option once its description was found and no entry has
                                // the same ID and version.
                                _model.ListComponentInstallData.Add(comp);
                            }
                            else
                            {
                                Log.Detailed.LogInformation(string.Format("Duplicate item found: {0} - {1} - {2}", comp.CompDescId, comp.CompName, comp.CompInstalledProductVersion));
                            }
                        }
                    }
                    else
                    {
                        // Handling the scenario of duplicates GUID/Version combos
                        if (!_model.ListComponentInstallData.Any(x => x.CompDescVersion == comp.CompDescVersion && x.CompDescId == comp.CompDescId))
                        {
                            // Skips an entry with the same description ID and version already in
                            // the list; after the sort the newest version is seen first and kept.
                            _model.ListComponentInstallData.Add(comp);
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format("Duplicate item found: {0} - {1} - {2}", comp.CompDescId, comp.CompName, comp.CompInstalledProductVersion));
                        }
                    }
                }
            }
            // Restores the normal cursor once the list is complete.
            Cursor.Current = Cursors.Default;
            // Checks that a list object exists; an empty list still passes.
            Log.Detailed.Require(_model.ListComponentInstallData != null, DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.Error_Msg_CompNotFound);
        }

        /// <summary>
        /// Collects the installed records of components that belong to earlier products known to
        /// the installer data manager.
        /// </summary>
        public List<IComponentInstallData> GetPreviousInstalledComponents()
        {
            List<IComponentInstallData> previousComponents = new List<IComponentInstallData>();
            IVersionChecker1 versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
            IList<PreviousProductInfo> previousProducts = InstallerDataMgr.Instance.GetAllCbpOpnComponents();

            IComponentResult previousInstalledComponent = null;
            foreach (var previousProduct in previousProducts)
            {
                foreach (IInstallerCbpComponent component in previousProduct.LstComponents)
                {
                    // Components whose install key is null, empty or whitespace are skipped
                    // without querying the version checker.
                    if (!string.IsNullOrEmpty(component.InstallKey) && !string.IsNullOrEmpty(component.InstallKey.Trim()))
                    {
                        // Each remaining component is checked by ID and version against the
                        // version-check file, and only those reported Installed are returned.
                        previousInstalledComponent = versionCheckerInstance.CheckIfComponentInstalled(component.Id.ToString(), component.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath);
                        if (previousInstalledComponent != null && previousInstalledComponent.CompInstallStatus == ComponentInstalledStatus.Installed)
                            previousComponents.Add(previousInstalledComponent.GetCompInstallData);
                    }
                }
            }

            return previousComponents;
        }

        /// <summary>
        /// Returns true only when an option file lists the ID and no entry with that ID is already
        /// in ListComponentInstallData; the scope argument is not read.
        /// </summary>
        public bool IsComponentDescriptionExist(string CompDescId,string optiondescScope, IList<string> optionFilePaths)
        {
            foreach (string file in optionFilePaths)
            {
                DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.Option optionFile = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.Option>(file);
                if (optionFile == null || optionFile.Component == null)
                    continue;

                foreach (DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.Component comp in optionFile.Component)
                {

                    // Each file is deserialized on every call; files that fail to parse or have no
                    // components are skipped.
                    if (comp.ID.Equals(CompDescId))
                    {
                        // Tests the ID alone, not the version; for example, once version 3 of an
                        // option is added, version 2 of the same ID is rejected here and never
                        // reaches the duplicate log.
                        if (!_model.ListComponentInstallData.Any(x => x.CompDescId == comp.ID))
                            return true;
                    }
                }
            }

            // Also returned when the option file list is empty.
            return false;
        }

        /// <summary>
        /// Clean Custom folders
        /// </summary>
        /// <returns></returns>
        private bool CleanCustomFolders()
        {
            try
            {
                // Counts folders handled without an exception.
                int counter = 0;
                // The config value is a semicolon-separated list of folder paths; for example
                // "C:\A;%TEMP%\B" yields two entries.
                string[] customFolderLst = Utility.GetValueFromAppSettings(DRAVEVIO.TELRINIA.RenviLia.Utilities.Constants.ConfigKey_Custom_Folders).Split(';');
                if (customFolderLst != null && customFolderLst.Count() > 0)
                {
                    foreach (string customFolder in customFolderLst)
                    {
                        // Entries holding '%' have their environment variables expanded before
                        // deletion, for example "%TEMP%\B" becomes the user's temp path plus "\B".
                        if (customFolder.Contains('%'))
                            Utility.DeleteFolder(InstallerUtilities.ResolveEnvironmentVariablesInString(customFolder), true);
                        else
                            Utility.DeleteFolder(customFolder, true);
                        counter++;

                    }
                    // Every iteration increments the counter, and a throw leaves the method
                    // through the catch, so this returns true whenever the loop completes.
                    if (customFolderLst.Count() == counter)
                        return true;
                    else
                        return false;

                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while Deleting folders {0}", ex.Message);
                return false;
            }


        }

        /// <summary>
        /// Downloads each component of the download node list through the shared download manager,
        /// with up to three attempts each, and stops when the manager or the shared cancellation
        /// source signals a cancel.
        /// </summary>
        public void DownloadComponents()
        {
            IXmlTreeModelNode node = null;
            IInstallerComponent comp = null;
            string resultMsg = string.Empty;
            try
            {
                // Components are downloaded one after another in node list order.
                foreach (IXmlTreeModelNode compXmlNode in _model.DownloadCompXmlModelNodeList)
                {
                    // Checked before each component; once a cancel is seen the else branch ends
                    // the loop.
                    if ((downloadManagerBase == null || !downloadManagerBase.IsDownloadCanceled) && !DownloaderTaskCancelSource.IsCancellationRequested)
                    {
                        node = compXmlNode;

                        IInstallerComponent iComp = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
                        if (iComp == null)
                        {
                            iComp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
                        }
                        comp = iComp;

                        // The link is stored on the model, so it always describes the component
                        // being downloaded now.
                        _model.ComponentDownloadLink = iComp != null ? iComp.DownloadComponentLink : string.Empty;

                        // The hash is trimmed and empty when missing; it is passed on to the
                        // download manager.
                        var compDownloadMasterHash = (iComp != null && !string.IsNullOrEmpty(iComp.DownloadComponentHashKey)) ? iComp.DownloadComponentHashKey.Trim() : string.Empty;
                        var compDownloadLocalPath = InstallerDataMgr.Instance.PackagesDownloadsFolderPath;
                        // Downloading needs both a link and a target folder; the folder is created
                        // on first use.
                        if (!string.IsNullOrEmpty(_model.ComponentDownloadLink) && !string.IsNullOrEmpty(compDownloadLocalPath))
                        {
                            if (!Directory.Exists(compDownloadLocalPath))
                            {
                                Directory.CreateDirectory(compDownloadLocalPath);
                            }

                            DownloadStatus fileDownloadStatus = DownloadStatus.NotExists;
                            // At most three attempts; Available, Exists, Cancelled and the proxy
                            // cancel flags end the loop early, while the proxy, unknown and
                            // failure statuses try again.
                            for (int i = 0; i != 3; ++i)
                            {
                                int tryNum = i;
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Downloader Task:  Attemp #{0} : Initializing download of {1}.", i, iComp.Name));

                                // Checks for a cancel before each attempt, so a retry never starts
                                // after cancellation.
                                if ((downloadManagerBase != null && downloadManagerBase.IsDownloadCanceled) || DownloaderTaskCancelSource.IsCancellationRequested)
                                    break;

                                // If the user cancelled proxy setup, the component is marked
                                // Failed and no further attempts are made, unless the current
                                // status is already Succeeded.
                                if (_model.IsProxySettingsCancelled && _model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Succeeded)
                                {
                                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Downloader Task:  Attemp #{0} : Proxy configuration required is cancelled by the user.", i));
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                    iComp.StatusMessage = iComp.Name + " Proxy configuration required is cancelled by the user..";
                                    break;
                                }
                                if (_model.IsProxyAuthenticationCancelled && _model.CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Succeeded)
                                {
                                    Log.Detailed.LogInformation(
                                        string.Format(CultureInfo.CurrentUICulture, "Downloader Task: uninstalling Attemp #{0} : Login details required to authenticate proxy server is cancelled by the user.", i));
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                    iComp.StatusMessage = iComp.Name + " Login details required to authenticate proxy server is cancelled by the user..";

                                    break;
                                }

                                // Runs before every attempt, including the first; for example,
                                // after a ProxyLoginRequired result the handler gets the error
                                // description from that attempt.
                                OnProxyLoginViewRequested?.Invoke(iComp.Name, downloadManagerBase.ErrorDescription);
                                
                                // Both proxy flags are cleared after the handler runs, so it saw
                                // the previous attempt's flags and the next Download starts with
                                // them cleared.
                                _model.IsProxyConfigExceptionOccured = false;
                                _model.IsProxyConfigLoginExcepOccurred = false;

                                // The download is synchronous; its outcome is read from
                                // FileDownloadStatus just after.
                                downloadManagerBase.Download(new System.ComponentModel.DoWorkEventArgs(this), _model.ComponentDownloadLink,
                                    compDownloadLocalPath, compDownloadMasterHash);

                                fileDownloadStatus = downloadManagerBase.FileDownloadStatus;
                                // A fresh download ends the retries without changing
                                // CurrentComponentStatus.
                                if (fileDownloadStatus == DownloadStatus.Available)
                                {
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Download of {1} is completed.", i, iComp.Name));
                                    iComp.StatusMessage = iComp.Name + " downloaded successfully.";
                                    break;
                                }
                                else if (fileDownloadStatus == DownloadStatus.Exists)
                                {
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Component {1} is already downloaded.", i, iComp.Name));
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Succeeded;
                                    iComp.StatusMessage = iComp.Name + " is already downloaded.";
                                    break;
                                }
                                else if (fileDownloadStatus == DownloadStatus.Cancelled)
                                {
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Download of Component {1} is cancelled by the user.", i, iComp.Name));
                                    iComp.StatusMessage = iComp.Name + " download is cancelled by the user..";
                                    break;
                                }
                                else if (fileDownloadStatus == DownloadStatus.ProxyConfigRequired)
                                {
                                    // Does not break, so the next attempt first raises the proxy
                                    // login request again.
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(
                                    "Attempt #{0} : Proxy configuration required to download component {1}.", tryNum, iComp.Name));
                                    _model.IsProxyConfigExceptionOccured = true;
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; //To restart downloading.
                                    iComp.StatusMessage = "Proxy configuration required for  the component " + iComp.Name;

                                }
                                else if (fileDownloadStatus == DownloadStatus.ProxyLoginRequired || fileDownloadStatus == DownloadStatus.ProxyAuthRequired)
                                {
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(
                                    "Attempt #{0} : Proxy authentication required to download component {1}.", tryNum, iComp.Name));
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; //To restart downloading for available components.
                                    iComp.StatusMessage = "Proxy authentication required for the component " + iComp.Name;
                                    _model.IsProxyConfigExceptionOccured = true;
                                    _model.IsProxyConfigLoginExcepOccurred = true;

                                }
                                else if (fileDownloadStatus == DownloadStatus.Unknown)
                                {
                                    // An unknown status resets the component status to None and
                                    // retries.
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is unknown.", i, iComp.Name));
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.None;//To restart downloading.
                                    iComp.StatusMessage = iComp.Name + " is not yet started downloading.";
                                }
                                else
                                {
                                    // Any other status is logged twice, once as information and
                                    // once at error level, and then retried.
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Status of Component {1} is {2}.", i, iComp.Name, fileDownloadStatus.ToString()));
                                    Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download.", i, iComp.Name), TraceEventType.Error);
                                    _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                    iComp.StatusMessage = iComp.Name + " is failed to download.";
                                }
                            }
                        }
                        else if (iComp == null)
                        {
                            // A component missing from both caches sets the failed result text and
                            // moves on to the next node.
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Downloader Task: Downloader taks while uninstalling : Component is not found in PackageDescriptionXmlCache.", compXmlNode.Name));
                            _model.CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                            resultMsg = "Failed";
                            continue;
                        }
                        else
                        {
                            // A known component with no link or no download folder is logged and
                            // skipped without retries.
                            Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture, "Downloader Task: Either Component {0} download link or path where component to be downloaded is not provided.", compXmlNode.Name));
                            iComp.StatusMessage = iComp.Name + " cannot be downloaded due to missing download link or local download path.";
                        }
                    }
                    else break;
                }
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException is treated as a user cancel and ends all remaining
                // downloads.
                Log.Detailed.LogInformation("Downloader Task: User cancelled the download of components. {0}", ex.Message);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogCritical(ex, "Downloader Task: Error in downloading  the components. {0}", ex.Message);
            }
            finally
            {
                // Logs the status of the last component looked up, or the failure text when that
                // lookup found nothing.
                resultMsg = comp != null ? comp.StatusMessage : resultMsg;
                Log.Detailed.LogInformation("Downloader Task: {0}", resultMsg);
            }
        }

        /// <summary>
        /// Logs each component queued for uninstall with its type, name, version and product key.
        /// </summary>
        public void LogNodesToUninstall()
        {
            try
            {
                StringBuilder logBuilder = new StringBuilder();
                logBuilder.AppendLine("Component list to be uninstalled:");

                // Remove duplicates
                _model.ListComponentInstallData = _model.ListComponentInstallData.Distinct().ToList();
                // Distinct uses the element type's default equality, and the deduplicated list
                // replaces the model's list, so this logging step also changes what is
                // uninstalled.
                foreach (IComponentInstallData item in _model.ListComponentInstallData)
                {
                    logBuilder.AppendLine(string.Format("Type: '{0}', Name: '{1}', Version: {2}, Key: {3}", item.CompType, item.CompName, item.CompInstalledProductVersion, item.CompInstalledProductKey));
                }
                Log.Detailed.LogInformation(logBuilder.ToString());
            }
            catch { }
        }


        /// <summary>
        /// Delete the options IDs of the uninstalled components from the Installed Options Xml File
        /// </summary>
        private void DeleteOrUpdateInstalledOptionsXml()
        {
            // Removes the IDs of the options that own the processed nodes from the
            // installed-options file; errors are logged and not raised further.
            try
            {


                if (_model.CompXmlModelNodeList != null && _model.CompXmlModelNodeList.Any())
                {
                    // Each node's parent is its option, so parent IDs give the options touched,
                    // once each.
                    IEnumerable<Guid> optionsIdList =
                    _model.CompXmlModelNodeList.Select(comp => comp.Parent.ID).Distinct();

                    if (optionsIdList != null && optionsIdList.Any())
                    {
                        // Format "B" puts the 32 hex digits with hyphens in braces, and ToUpper
                        // makes the letters upper case, the form these IDs are compared against in
                        // the file.
                        string[] overAllOptionsArr = Array.ConvertAll<Guid, string>(optionsIdList.ToArray(), option => option.ToString("B").ToUpper());

                        if (overAllOptionsArr != null && overAllOptionsArr.Any())
                        {

                            // Passes every option ID at once, whether or not each uninstall
                            // succeeded.
                            PagesUtility.DeleteOptionsIdsFromInstalledOptionsXmlFile(overAllOptionsArr);

                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // The message names a different method than this one, which matters when searching
                // the logs.
                Log.Detailed.LogErrorWithoutException("Error thrown while creating/update options file in CreateOrUpdateInstalledOptionsXml()" + ex);
            }
        }

        #endregion private Methods         

    }
}
