/*
 * Removes installed components as a wizard page, in one of two ways chosen by the workflow. The
 * UnInstallation workflow uninstalls the unchecked nodes of an option tree taken from an earlier
 * page and, when interactive, downloads the components of the newly checked option set in a
 * parallel task; other workflows uninstall every component gathered from the version checker and
 * from previous products. PrepareModelDataInSilentMode is the entry point: it builds the download
 * tree and task, loads XmlTvModel from the previous page, runs the chosen uninstall method on a
 * BackgroundWorker or inline in silent mode, and saves the tree as output XML. Per-component
 * progress reaches the view through the public delegate fields, and the worker's completion
 * handler stops the download task before it reports the result. ListComponentInstallData,
 * CompXmlModelNodeList, ABPlatformUninstallStatus and the static DownloaderTaskCancelSource are
 * the state the methods share.
 */
using System;
using DRAVEVIO.SolbeBex.Installer.Core;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using System.Diagnostics;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using Component = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Component;
using System.Threading.Tasks;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.Pages.Common;
using File = System.IO.File;


namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    /// <summary>
    /// The attribute pairs this model with UninstallationPageView.
    /// </summary>
    [WizardPageView(typeof(View.UninstallationPageView))]
    public  class UninstallationPageModel : ProxyDialogModel, IDisposable
    {
        /// <summary>
        /// Install key compared against each component: the matching component gets the plugins
        /// suffix in its progress text, decides ABPlatformUninstallStatus, and is moved to the top
        /// of the uninstall order in GetComponentsToUninstall.
        /// </summary>
        private const string ABPlatformProductKey = "{39B46923-A213-49EE-AD16-8E546BA78967}";
        /// <summary>
        /// Relative file name, so File.Exists resolves it against the process's current working
        /// directory; the tool runs only after the uninstall loop, when cleanup fails or some
        /// component did not succeed.
        /// </summary>
        private const string CleanUpToolExecutableName = "DRAVEVIO.SolbeBex.Installer.CleanupTool.exe";

        /// <summary>
        /// Static, so every instance in the process shares one source; a CancellationTokenSource
        /// cannot be reset, so after the first Cancel every later IsCancellationRequested check in
        /// DownloadComponents sees true.
        /// </summary>
        private static CancellationTokenSource DownloaderTaskCancelSource = new CancellationTokenSource();
        /// <summary>
        /// Created unstarted in PrepareModelDataInSilentMode for the UnInstallation workflow,
        /// started right after the worker, and waited on and disposed by
        /// unInstallBgWorker_OnWorkerThreadCompleted.
        /// </summary>
        private Task DownloaderTask;
        public delegate void TreeViewUpdateRequestEventHandler(IComponentInstallData compXmlNode);
        /// <summary>
        /// Called with each component just before UninstallAllInstalledComponents uninstalls it,
        /// and only when a worker exists, so silent runs never raise it.
        /// </summary>
        public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;
        public delegate void TreeViewUpdateRequestEventHandlerXmlNode(IXmlTreeModelNode compXmlNode);
        /// <summary>
        /// Counterpart for UninstallComponents, called with each unchecked tree node before it is
        /// uninstalled, again only when a worker exists.
        /// </summary>
        public TreeViewUpdateRequestEventHandlerXmlNode OnTreeViewUpdateRequestedXmlNode;
        public delegate void UpdateTreeViewToolTip(string tvUpdateMsg);
        /// <summary>
        /// Receives the component's StatusMessage after each uninstall, or an empty string when no
        /// component document was found; both uninstall loops call it only when UpdateTvNodeStatus
        /// is also set.
        /// </summary>
        public UpdateTreeViewToolTip updateTvTooltip;
        public delegate void StopReportingProgress(string errorMsg, bool isCanceled, string result);
        /// <summary>
        /// Raised from the worker completion handler with the error text, the cancel flag and the
        /// result text; that handler shows how the three are derived.
        /// </summary>
        public StopReportingProgress OnStopProgressReported;
        public delegate void ShowProxyLoginViewRequestHandler(string compName ,string errorDescription);
        /// <summary>
        /// Called before every download attempt, including the first, with the component name and
        /// the download manager's current ErrorDescription.
        /// </summary>
        public ShowProxyLoginViewRequestHandler OnProxyLoginViewRequested;

        public string TreeViewXmlData { get; set; }

        public InstallStatus UninstallStatus { get; set; }

        /// <summary>
        /// Filled by SaveInstalledXmlData from XmlTvModel after it is saved, for the next page to
        /// read.
        /// </summary>
        public string OutputXmlData { get; set; }
        public string OutputXmlFullFilePath { get; set; }

        /// <summary>
        /// Built once from XmlTvModel in PrepareModelDataInSilentMode; UninstallComponents walks it
        /// in order.
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }
        /// <summary>
        /// Built once from DownloadXmlTvModel in the UnInstallation workflow and walked in order by
        /// DownloadComponents. While it is non-null, PrepareModelDataInSilentMode creates no
        /// further DownloaderTask.
        /// </summary>
        public IList<IXmlTreeModelNode> DownloadCompXmlModelNodeList { get; set; }

        public XmlTreeModel XmlTvModel { get; set; }
        /// <summary>
        /// Checked option sets taken from OptionsPageModel, loaded by
        /// GetComponentsTreeModelForDownload only while still null.
        /// </summary>
        public XmlTreeModel DownloadXmlTvModel { get; set; }

        /// <summary>
        /// Single manager per page: DownloadComponentsTask starts its worker thread,
        /// DownloadComponents reads IsDownloadCanceled, FileDownloadStatus and ErrorDescription
        /// from it, and both stop sequences call IsDownloadStopped on it.
        /// </summary>
        DownloadManagerBase downloadManagerBase = new DownloadManagerBase();

        public delegate void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentNodeStatus);
        /// <summary>
        /// Raised by SetupProgressCompleted, only when a handler is attached.
        /// </summary>
        public event EventHandler OnSetupProgressCompleted;
        /// <summary>
        /// Raised by PauseSetupRunningProcess after it marks the page skipped.
        /// </summary>
        public event EventHandler OnSetupProgressPaused;

        /// <summary>
        /// Filled by GetComponentsToUninstall and read by UninstallAllInstalledComponents and
        /// XmlTreeModel.LoadFromList. IsComponentInstalledInOtherProduct reads it while
        /// GetComponentsToUninstall is still adding to it, so it must be non-null before that
        /// filter runs.
        /// </summary>
        public IList<IComponentInstallData> ListComponentInstallData { get; set; }
        /// <summary>
        /// Set to the current component's name before each uninstall, with the plugins suffix for
        /// the ABPlatformProductKey entry, and to the cleanup message when the cleanup tool runs.
        /// </summary>
        public string ProgressStatusMessage { get; set; }

        /// <summary>
        /// Set to Success or Failed only when the component whose InstallKey equals
        /// ABPlatformProductKey finishes; no other component changes it.
        /// </summary>
        public XmlTreeModelNodeStatusTypes ABPlatformUninstallStatus { get; set; }

        public UninstallationPageModel.UpdateTreeViewNodeStatus UpdateTvNodeStatus { get; set; }

        /// <summary>
        /// Created only in interactive mode. It stays null in silent mode, which is why both
        /// uninstall loops test it before reading CancellationPending or raising tree updates.
        /// </summary>
        private BackgroundWorker unInstallBgWorker = null;
        /// <summary>
        /// Starts unsignalled. IsWorkerThreadBusy resets it while the worker runs, and
        /// IsInstallationStopped sets it after requesting cancel, so anything waiting on it is
        /// released when a stop is requested.
        /// </summary>
        internal readonly ManualResetEvent workerBusy = new ManualResetEvent(false);

        public UninstallationPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            // The flags set here live in the base model: no restart request, no abort and no
            // installation started until this page does its work.
            this.IsProcessingUninstallPage = true;
            this.PageTitle = Properties.Resources.AB_Uninstall_Page;
            this.IsSetupReqRestartOnFinish = false;
            this.IsSetupReqForceRestart = false;
            this.IsSetupProcessAborted = false;
            this.IsInstallationStarted = false;
            this.PageType = WizardPageType.ProcessingUninstall;
            GetProxyConfigIfSetByUser();
        }

        /// <summary>
        /// Null until PrepareModelDataInSilentMode runs in interactive mode, and always null in
        /// silent mode.
        /// </summary>
        public BackgroundWorker BackGroundWorkerThread { get { return unInstallBgWorker; } }

        public UninstallationPageModel(string xmlFileFullPath, WizardWorkflowTypes workflowType)
            : this(workflowType)
        {
            // PrepareModelDataInSilentMode keeps this instance rather than creating a new one, but
            // loads the previous page's data into it again when that page is one it recognises.
            XmlTvModel = new XmlTreeModel();

            XmlTvModel.LoadFromXml(xmlFileFullPath, InstallationMode.Maintenance);
        }

        public void SetupProgressCompleted()
        {
            if (null != OnSetupProgressCompleted)
            {
                OnSetupProgressCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The flag is set before the event is raised so that handlers already see the page as
        /// skipped.
        /// </summary>
        public void PauseSetupRunningProcess()
        {
            this.IsInstallationPageSkipped = true;

            if (null != OnSetupProgressPaused)
            {
                OnSetupProgressPaused(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Requests cancellation rather than waiting for it: returns true only when a worker exists
        /// and is busy, after calling CancelAsync and setting workerBusy. The uninstall loops
        /// notice the request at the top of the next component, so the component being uninstalled
        /// finishes first.
        /// </summary>
        public bool IsInstallationStopped()
        {
            if (null != unInstallBgWorker && unInstallBgWorker.IsBusy)
            {
                unInstallBgWorker.CancelAsync();
                workerBusy.Set();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dereferences unInstallBgWorker without a null test, so it may be called only once a
        /// worker exists, that is after PrepareModelDataInSilentMode in interactive mode. While
        /// busy, workerBusy is reset so waiters block until IsInstallationStopped sets it.
        /// </summary>
        public bool IsWorkerThreadBusy()
        {
            if (unInstallBgWorker.IsBusy)
            {
                workerBusy.Reset();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies the base footer first and then overrides it: no reset button, a visible and
        /// enabled Cancel button and a visible navigation bar, then notifies any subscriber of the
        /// new footer state.
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();

            this.IsVisibleResetToDefaultBtn = false;
            this.IsVisibleCancelBtn = true;
            this.IsEnableCancelBtn = true;
            this.IsVisibleNavigationBar = true;

            if (null != OnPageFooterStateChanged)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        /// <summary>
        /// Left empty, so resetting keeps all loaded lists and tree models as they are.
        /// </summary>
        public override void ResetModelDataToDefault()
        {
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        /// <summary>
        /// Runs in both interactive and silent mode. Order: download data first, then the tree to
        /// uninstall, then the uninstall itself on the worker or inline, then SaveInstalledXmlData.
        /// Each of the two node lists is built only while null, so a second call reuses them.
        /// </summary>
        public override void PrepareModelDataInSilentMode()
        {
            // The download list and DownloaderTask are created once, for UnInstallation only. Lines
            // 231 and 246 start that task, so this block must run before them.
            if (this.WzdWorkflowType == WizardWorkflowTypes.UnInstallation && DownloadCompXmlModelNodeList == null)
            {
               
                    // Loads DownloadXmlTvModel from the options page; it stays null when no
                    // options page precedes this one, and the next line reads it.
                    GetComponentsTreeModelForDownload();
                    DownloadCompXmlModelNodeList = DownloadXmlTvModel.GetAllOptionsComponents(false);
               
                 // Created unstarted. The Task(Action<object>, object) overload receives the
                 // cancel source only as its state object, which the lambda ignores; cancellation
                 // reaches the downloads through the IsCancellationRequested checks inside
                 // DownloadComponents.
                 DownloaderTask = new Task((e) => { DownloadComponentsTask(); }, DownloaderTaskCancelSource);

            }
            // Runs only on the first call; later calls keep the node list already built.
            if (null == CompXmlModelNodeList)
            {
                string xmlChkedOpnSetData = string.Empty;

                if (null == XmlTvModel)
                {
                    XmlTvModel = new XmlTreeModel();
                }


                //Previous page can be Maitenance or Download integrity race
                AbstractPageModel absModel = FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));

                // A DownloadIntegrityExtractModel anywhere among the previous pages takes priority
                // over the direct previous page, and its output XML is loaded in Install mode.
                if (null != absModel)
                {
                    DownloadIntegrityExtractModel downloadIntegrityModel = absModel as DownloadIntegrityExtractModel;
                    xmlChkedOpnSetData = downloadIntegrityModel.OutputXmlData;
                    XmlTvModel.LoadFromXmlData(xmlChkedOpnSetData, InstallationMode.Install, null);
                }
                else
                {
                    // Exact type comparison, so a subclass of OptionsPageModel or
                    // MaintenanceToolPageModel matches neither branch; for any other previous page
                    // XmlTvModel keeps whatever it already holds.
                    if (typeof(OptionsPageModel) == this.PreviousModel.GetType())
                    {
                        xmlChkedOpnSetData = ((OptionsPageModel)this.PreviousModel).OutputXmlData;
                        XmlTvModel.LoadFromXmlData(xmlChkedOpnSetData, InstallationMode.Install, null);
                    }
                    else if (typeof(MaintenanceToolPageModel) == this.PreviousModel.GetType())
                    {
                        // Silent runs build the installed-component list here; otherwise
                        // ListComponentInstallData is used as it already stands, and LoadFromList
                        // turns it into tree nodes.
                        if (CommandLineArgument.Instance.IsInstallationSilent ) 
                            GetComponentsToUninstall();

                        XmlTvModel.LoadFromList(ListComponentInstallData, InstallationMode.Install);
                    }
                }

                // Clears node statuses so every node starts without a result before uninstall
                // updates arrive.
                Common.PagesUtility.SetAllNodeStatusToNone(XmlTvModel);

                // This is the list UninstallComponents walks, taken with the same false argument
                // as the download list.
                CompXmlModelNodeList = XmlTvModel.GetAllOptionsComponents(false);
            }

            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                            // The worker must support cancellation, because IsInstallationStopped
                            // calls CancelAsync, which throws InvalidOperationException on a
                            // worker without it.
                            unInstallBgWorker = new BackgroundWorker();
                            unInstallBgWorker.WorkerReportsProgress = true;
                            unInstallBgWorker.WorkerSupportsCancellation = true;
                            // UnInstallation removes the unchecked tree nodes; every other
                            // workflow removes all components in ListComponentInstallData.
                            if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                            {
                                unInstallBgWorker.DoWork += new DoWorkEventHandler(UninstallComponents);
                            }
                            else
                            {
                                unInstallBgWorker.DoWork += new DoWorkEventHandler(UninstallAllInstalledComponents);
                            }
                            unInstallBgWorker.RunWorkerCompleted += unInstallBgWorker_OnWorkerThreadCompleted;
                            // The completion handler is attached before this call, so it cannot
                            // miss a fast finish. RunWorkerAsync returns at once, so
                            // SaveInstalledXmlData at the end of this method runs without waiting
                            // for the worker.
                            unInstallBgWorker.RunWorkerAsync();
                            if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                            {
                                Log.Detailed.LogInformation("Downloader task while all the components gets uninstalled...");
                                // Started after the worker, so downloads overlap the uninstall. A
                                // Task can be started only once, and a new DownloaderTask is
                                // created only while DownloadCompXmlModelNodeList is null.
                                DownloaderTask.Start();
                                IsInstallationAfterUninstallAll = true;
                            }
            }
            else
            {         
                // Silent UnInstallation uninstalls on the calling thread, and DownloaderTask,
                // though created above, is not started on this path.
                if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                {
                    // Passing null for e works because this method creates no worker in silent
                    // mode, so the loop never reaches e.Cancel.
                    UninstallComponents(null, null);
                }
                else
                {
                    if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                    {
                        Log.Detailed.LogInformation("Downloader task while all the components gets uninstalled...");
                        DownloaderTask.Start();
                        IsInstallationAfterUninstallAll = true;
                    }
                    // Silent UnInstallation runs the uninstall with the downloader already running.
                    // Afterwards the downloader is stopped with the same cancel, stop, pause and
                    // wait sequence used when the worker completes.
                    UninstallAllInstalledComponents(null, null);
                    if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                    {
                            DownloaderTaskCancelSource.Cancel();
                            downloadManagerBase.IsDownloadStopped();
                            System.Threading.Thread.Sleep(1000);
                       
                        DownloaderTask.Wait();
                        DownloaderTask.Dispose();
                    }
                }
            }

            // Saves the tree for the next page in both modes.
            SaveInstalledXmlData();
        }

        /// <summary>
        /// Builds the download tree only once; later calls see DownloadXmlTvModel set and do
        /// nothing.
        /// </summary>
        public void GetComponentsTreeModelForDownload()
        {
            if (DownloadXmlTvModel == null)
            {
                AbstractPageModel absModel = FindPreviousPageModel(typeof(OptionsPageModel));
                if (null != absModel)
                {
                    OptionsPageModel optnPageModel = absModel as OptionsPageModel;
                    // SelectedOptionSetIndex picks the option set the user chose; its Tag holds
                    // that set's XML, which feeds the transforms below.
                    int index = optnPageModel.SelectedOptionSetIndex;

                    string xmlOptnPageData = optnPageModel.CurrentOptionSetXmlInfo[index].Tag.ToString();

                    string xslCheckedOS = Utility.GetCombinedPath(Utility.GetDocPath(), @"StyleSheets\CheckedOptionSet.xsl");
                    string xslEliminateEmptyOptions = InstallerUtilities.EliminateOptionWithNoComponentsSsPath;

                    //1. Check the CheckedOptionSet.xsl to obtain checked Option Set XML
                    string transformedChkedOpnSets = Utility.GetXslTransformedOutputData(xmlOptnPageData, xslCheckedOS);
                    // Two chained XSL passes: the first keeps only the checked option sets, and
                    // its output is fed to the second, which drops options that have no
                    // components.
                    transformedChkedOpnSets = Utility.GetXslTransformedOutputData(transformedChkedOpnSets, xslEliminateEmptyOptions);

                    DownloadXmlTvModel = new XmlTreeModel();
                    DownloadXmlTvModel.LoadFromXmlData(transformedChkedOpnSets, InstallationMode.Install, null);
                }
                else
                {
                    // Require with false always reports the invalid-previous-page error, and
                    // DownloadXmlTvModel stays null.
                    Log.Detailed.Require(false, Properties.Resources.Error_Msg_InvalidPrevOpnPage);
                }
            }
        }
        /// <summary>
        /// Stops the download task first and only then reports, so the view hears of the end of
        /// uninstalling after downloads have stopped. Stop order: cancel the token, ask the manager
        /// to stop, pause one second, then Wait and Dispose; Dispose must follow Wait, since a Task
        /// can be disposed only once it has completed.
        /// </summary>
        private void unInstallBgWorker_OnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation && DownloaderTaskCancelSource != null && DownloaderTask != null)
            {
                    DownloaderTaskCancelSource.Cancel();
                    downloadManagerBase.IsDownloadStopped();
                    System.Threading.Thread.Sleep(1000);

                // RunWorkerCompleted is raised on the synchronization context that was current at
                // RunWorkerAsync when there is one, so this Wait can hold that thread until
                // DownloadComponents returns.
                DownloaderTask.Wait();
                DownloaderTask.Dispose();
            }

            if (null != OnStopProgressReported)
            {
                string errorMsg = e.Error != null ? e.Error.ToString() : string.Empty;
                bool isCanceled = e.Cancelled;
                // BackgroundWorker's Result getter throws when Error is set or the run was
                // cancelled, so it is read only on a clean finish. An exception gives (exception
                // text, false, ""), a cancel gives ("", true, ""), and a clean finish gives the
                // Result text, which is "" here because neither DoWork method sets e.Result.
                string result = (string.IsNullOrEmpty(errorMsg) && !isCanceled) ? (e.Result != null ? e.Result.ToString() : string.Empty) : string.Empty;
                OnStopProgressReported(errorMsg, isCanceled, result);
            }
        }
        /// <summary>
        /// Builds the list of installed components to uninstall.
        /// </summary>
        public void GetComponentsToUninstall()
        {
            // Gathers installed components from the DAB version description file through the
            // version checker and from previous products, then dedupes, orders and filters them.
            // Each GroupBy keeps the first entry per descriptor id plus installed product version:
            // id A version 1.0 twice collapses to one entry, while A 1.0 and A 2.0 both stay.
            IVersionChecker versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            //Below is to create the list of installed components in DAB but not available in cbp.
            //For uninstallation only
            //--------------------------
            List<IComponentInstallData> installedListFromAllProducts = versionCheckerInstance.GetInstalledComponentLst(InstallerDataMgr.Instance.DABVersionDescriptionFilePath).ToList();            
            //remove duplicates
            var uniqueComponents = installedListFromAllProducts.GroupBy(comp => new { CompDescId = comp.CompDescId, CompInstalledProductVersion = comp.CompInstalledProductVersion}).Select(uniqComp => uniqComp.First()).ToList();

            // May repeat entries already in the version checker's list; the second GroupBy removes
            // them.
            List<IComponentInstallData> installedListInDAB = GetPreviousInstalledComponents();
            
            
            // The version checker's entries come first in the combined list, so when both sources
            // hold the same id and version, the next GroupBy keeps the version checker's entry.
            foreach (IComponentInstallData c in installedListInDAB)uniqueComponents.Add(c);
            //remove duplicates
            uniqueComponents = uniqueComponents.GroupBy(comp => new { CompDescId = comp.CompDescId, CompInstalledProductVersion = comp.CompInstalledProductVersion }).Select(uniqComp => uniqComp.First()).ToList();


            
            //Adjusting the order of uninstallation
            uniqueComponents = uniqueComponents.OrderBy(i => i.CompType == VersionChecker.ComponentType.Plugin).ThenBy(i => i.CompType == VersionChecker.ComponentType.Firmware).ThenBy(i => i.CompType == VersionChecker.ComponentType.Software).ToList();
            
            
            //Move these two components to the top of the installed list
            uniqueComponents = uniqueComponents.OrderBy(i => i.CompInstalledProductKey != ABPlatformProductKey && i.CompInstalledProductKey != InstallerUtilities.CBP23OlderVersionProductKey).ToList();

            // The ordering above sorts on three booleans where false comes first, giving other
            // types, then Software, then Firmware, then Plugin. The second OrderBy is stable, so
            // it lifts the ABPlatformProductKey and CBP23OlderVersionProductKey entries to the top
            // and keeps the order of the rest. Example: [Plugin P, Firmware F, Software S] becomes
            // [S, F, P], and if F has ABPlatformProductKey it becomes [F, S, P].
            if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
            {
                //==========================
                //Removing the InstallationManager components from the list
                //of installed components while modifying uninstallation
                //==========================
                string installationManagerProductKey = Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                // Matches the product key read from app settings exactly; every component
                // installed under that product is dropped.
                uniqueComponents = uniqueComponents.ToList().FindAll(i => i.CompInstalledProductKey != installationManagerProductKey).ToList();

                //==========================
                //Removing the LicenseManager components from the list
                //of installed components while modifying uninstallation
                //==========================
                Guid licenseManagerComponentGUID = Constants.LicenseManagerComponentID;
                // Guid.ToString gives lowercase hex with hyphens. The lowered descriptor id is
                // searched for it as a substring, so any id containing that GUID text is removed.
                string licenseManagerComponentId = licenseManagerComponentGUID.ToString().ToLower();
                uniqueComponents = uniqueComponents.ToList().FindAll(i => !(i.CompDescId.ToLower().Contains(licenseManagerComponentId))).ToList();

            }

            // A new list on each call, so entries from an earlier call are discarded before the
            // filter runs.
            ListComponentInstallData = new List<IComponentInstallData>();
            //Remove the components not installed in any other product.
            uniqueComponents.ToList().ForEach(comp => {
                // IsComponentInstalledInOtherProduct returns false once ListComponentInstallData
                // already holds the same descriptor id. Because the list fills inside this loop,
                // only the first entry per descriptor id is added. Guid.Parse throws
                // FormatException if an id is not a GUID, but it is reached only when an exclude
                // list exists.
                if (IsComponentInstalledInOtherProduct(comp.CompDescId) 
                    && (CommandLineArgument.Instance.ListExcludeComponentInstallData == null 
                    || !CommandLineArgument.Instance.ListExcludeComponentInstallData.Contains(Guid.Parse( comp.CompDescId))))
                {
                    ListComponentInstallData.Add(comp);
                }
            });

            Log.Detailed.Require((ListComponentInstallData != null),
            Properties.Resources.Error_Msg_CompNotFound);

        }

        /// <summary>
        /// Checks every component of every previous product whose InstallKey is not null, empty or
        /// whitespace only; the Trim test skips the whitespace-only keys. Each check sends the
        /// component id and version to the version checker against the DAB description file, and
        /// both Installed and OlderVersionInstalled count, so the result may repeat components,
        /// which the caller removes.
        /// </summary>
        private List<IComponentInstallData> GetPreviousInstalledComponents()
        {
            List<IComponentInstallData> listComponents = new List<IComponentInstallData>();
            
            IVersionChecker versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            IList<PreviousProductInfo> listProducts= InstallerDataMgr.Instance.GetAllCbpOpnComponents();
            IComponentResult result =null;
            foreach (PreviousProductInfo productInfo in listProducts)
            {
                foreach (IInstallerCbpComponent comp in productInfo.LstComponents)
                {
                    if (!String.IsNullOrEmpty(comp.InstallKey) && !String.IsNullOrEmpty(comp.InstallKey.Trim()))
                    {
                        result = versionCheckerInstance.CheckIfComponentInstalled(comp.Id.ToString(),comp.Version,InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

                        if (result != null && (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
                            result.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            listComponents.Add(result.GetCompInstallData);
                        }
                    }
                }
            }

            return listComponents;
        }
    
        /// <summary>
        /// Returns true only when some option description file lists the id and
        /// ListComponentInstallData does not yet hold it. An id absent from every option file
        /// returns false, so GetComponentsToUninstall drops that component. Every call deserializes
        /// every option file again, so the cost grows with components times files. The id
        /// comparison is exact and case-sensitive.
        /// </summary>
        private bool IsComponentInstalledInOtherProduct(string compDescId)
        {
            string dirPath = Utility.GetOptionDescriptionDirectory();
            foreach (string xmlDescFilePath in InstallerUtilities.GetOptionsFiles(dirPath))
            {

                Option currLoadedOption = XmlSerialzeHelper.DeserializeFromXml<Option>(xmlDescFilePath, null, null);
                //loop through all components in this option
                if (currLoadedOption != null && currLoadedOption.Component != null)
                {
                    foreach (Component component in currLoadedOption.Component)
                    {
                        if (component.ID.Equals(compDescId))
                        {
                            if (!ListComponentInstallData.Where(x => x.CompDescId == component.ID).Any())
                                return true;
                        }
                    }
                }

            }
            return false;
        }
        
        /// <summary>
        /// Uninstalls all installed components.
        /// </summary>
        private void UninstallAllInstalledComponents(object sender, DoWorkEventArgs e)
        {
            // Walks ListComponentInstallData in the order GetComponentsToUninstall gave it, after
            // shutting down all silent package manager instances, and reports a node status for
            // each component. Afterwards, when DriveApplicationBuilderSpecificAction is on, it
            // cleans the registry and custom folders or runs the cleanup tool. It runs on the
            // worker or, in silent mode, inline with null arguments.
            ReportProgressUserState userState = new ReportProgressUserState();
            // The worker thread takes the main thread's UI culture so resource strings and
            // formatting below follow the user's language.
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            userState.InstallationSteps = InstallSteps.Install;
            userState.CurrentTaskName = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.StartInstalling);
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;
            
            // shutdown all package managers before uninstallation
            SilentPackageManagerInstanceManager.ShutDownAllInstances(false);
            // Counts UninstallationSuccess and InstallationSuccessRebootRequired results; after
            // the loop it decides which cleanup path runs.
            int successCompCount = 0;
            

            var componentsToUninstall=ListComponentInstallData;
            foreach (IComponentInstallData selComp in componentsToUninstall)
            {
                // Compared on the data entry's installed product key; the status switch below
                // compares the component document's InstallKey instead.
                if (selComp.CompInstalledProductKey == ABPlatformProductKey)
                {
                    ProgressStatusMessage = selComp.CompName + Properties.Resources.UninstallationPageModel_UninstallComponents__and_all_Plugins;
                }
                else
                {
                    ProgressStatusMessage = selComp.CompName;
                }
               
                if (null != unInstallBgWorker)
                {
                    // Cancellation is checked only at the start of each component. On cancel the
                    // loop sets e.Cancel and breaks; the cleanup section after the loop still
                    // runs, but its CancellationPending test then keeps the cleanup tool from
                    // starting.
                    if (unInstallBgWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation && DownloaderTask != null && DownloaderTaskCancelSource != null)
                        {
                         
                                DownloaderTaskCancelSource.Cancel();
                                downloadManagerBase.IsDownloadStopped();
                                System.Threading.Thread.Sleep(1000);
                          
                            DownloaderTask.Wait();
                            DownloaderTask.Dispose();
                        }
                        break;
                    }

                    if (null != OnTreeViewUpdateRequested)
                    {
                        OnTreeViewUpdateRequested(selComp);
                    }
                }
                // Guid.Parse sits outside the try block, so a descriptor id that is not a GUID
                // throws out of the loop and ends the whole run instead of marking one node
                // Failed; on the worker it arrives as e.Error in the completion handler.
                IInstallerComponent comp = PackageDescriptionXmlCache.GetComponentDocument(Guid.Parse(selComp.CompDescId), selComp.CompDescVersion, true);

                if (comp == null)
                {
                    // Falls back to the list of all distributed components when the package
                    // description cache has no document for this id and version.
                    comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(Guid.Parse(selComp.CompDescId), selComp.CompDescVersion, true);
                }
                    // When no component document is found, the node is still reported, with status
                    // Success.
                    XmlTreeModelNodeStatusTypes uninstallStatus = XmlTreeModelNodeStatusTypes.Success;
                    try
                    {
                        if (comp != null)
                        {
                        InstallStatus status = InstallStatus.UninstallationFail;
                        
                            status = comp.Uninstall();                        


                        // The enum name becomes the status message that the tooltip shows in the
                        // finally block.
                        comp.StatusMessage = status.ToString();
                        // Any result not listed leaves the node at Success without counting toward
                        // successCompCount. Example: with three components where one returns
                        // UninstallationFail, successCompCount ends at 2, not 3, so the registry
                        // and folder cleanup is skipped for the cleanup tool path.
                        switch (status)
                        {
                            case InstallStatus.UninstallationSuccess:
                            case InstallStatus.InstallationSuccessRebootRequired:
                                successCompCount++;
                                uninstallStatus = XmlTreeModelNodeStatusTypes.Success;
                                // The document's InstallKey decides whether this is the
                                // ABPlatformProductKey component.
                                if (comp.InstallKey == ABPlatformProductKey)
                                {
                                    ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Success;

                                }
                                break;

                            case InstallStatus.UninstallationFail:
                                uninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                                if (comp.InstallKey == ABPlatformProductKey)
                                {
                                    ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Failed;

                                }
                                break;
                            case InstallStatus.Aborted:
                                uninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                                if (comp.InstallKey == ABPlatformProductKey)
                                {
                                    ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Failed;

                                }
                                break;
                        }}
                        else if(comp != null && comp.Type == Core.InstallerDB.ComponentType.EULA)
                        {
                            uninstallStatus = ABPlatformUninstallStatus;
                        }
                        
                    }

                    catch (Exception ex)
                    {
                        // Logged with the flag true; the node is marked Failed and the loop goes
                        // on with the next component.
                        Log.Detailed.HandleException(ex, true);
                        uninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                    }
                    finally
                    {
                        // Runs on success, failure and exception alike, but reports only when both
                        // delegates are set.
                        if (null != updateTvTooltip && null != UpdateTvNodeStatus)
                        {
                            updateTvTooltip(comp != null ? comp.StatusMessage : string.Empty);
                            UpdateTvNodeStatus(uninstallStatus);
                        }
                    }
                
            }
            // The whole cleanup section runs only when the installer data manager's
            // DriveApplicationBuilderSpecificAction is true.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // Counts include InstallationSuccessRebootRequired results. The registry and folder cleanup runs only
                // when every component reported success. With an empty list, 0 equals 0, so the
                // cleanup still runs.
                if (successCompCount == componentsToUninstall.Count())
                {
                    // The && short-circuits: CleanCustomFolders runs only after CleanRegistry
                    // returns true, and a false from either leads to the cleanup tool.
                    bool success = Utility.CleanRegistry() && CleanCustomFolders();
                    // The tool runs only when that cleanup failed, no cancel is pending and the
                    // executable exists.
                    if (!success && (null == unInstallBgWorker || !unInstallBgWorker.CancellationPending) && File.Exists(CleanUpToolExecutableName))
                    {
                        int exitCode = -1;
                        ProgressStatusMessage = Properties.Resources.CleaningUpAsUninstallFailed;
                        System.Diagnostics.Process cleanUpProcess = new System.Diagnostics.Process();
                        cleanUpProcess.StartInfo.FileName = CleanUpToolExecutableName;
                        cleanUpProcess.StartInfo.Arguments = "/s";
                        cleanUpProcess.Start();
                        // WaitForExit blocks this thread until the tool ends; a non-zero exit code
                        // is only logged.
                        cleanUpProcess.WaitForExit();
                        exitCode = cleanUpProcess.ExitCode;
                        if (exitCode != 0)
                        {
                            Log.Detailed.LogInformation("Error while Cleaning up previous installation please refer log for more details ");
                        }
                    }
                }
                else
                {
                    // Some component did not succeed, so the registry and folder cleanup is
                    // skipped and the tool runs straight away, this time also given the
                    // application log directory.
                    if ((null == unInstallBgWorker || !unInstallBgWorker.CancellationPending) && File.Exists(CleanUpToolExecutableName))
                    {
                        int exitCode = -1;
                        ProgressStatusMessage = Properties.Resources.CleaningUpAsUninstallFailed;
                        System.Diagnostics.Process cleanUpProcess = new System.Diagnostics.Process();
                        cleanUpProcess.StartInfo.FileName = CleanUpToolExecutableName;
                        // The log directory is passed after /l in double quotes, so a path with
                        // spaces reaches the tool as one argument, for example /s /l"C:\Logs".
                        cleanUpProcess.StartInfo.Arguments = "/s" + " /l\"" + Utility.GetAppLogDirectory()+"\"";
                        cleanUpProcess.Start();
                        cleanUpProcess.WaitForExit();
                        exitCode = cleanUpProcess.ExitCode;
                        if (exitCode != 0)
                        {
                            Log.Detailed.LogInformation("Error while Cleaning up previous installation please refer log for more details ");
                        }
                    }
                }
            }
        }
        private bool CleanCustomFolders()
        {
            // Reads a semicolon-separated folder list from app settings, resolved through
            // GetFilePathWithMajorVersion, and deletes each entry. Returns true when every entry
            // was passed to DeleteFolder and false when any step throws; DeleteFolder's own return
            // value is not consulted.
            try
            {
                int countRemovedFolders = 0;
                string[] folders = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_Custom_Folders)).Split(';');
                
                // String.Split always returns at least one element, so an empty setting yields one
                // empty entry that is passed on like the rest.
                if( folders!=null && folders.Count()>0)
                {
                    foreach (string folder in folders)
                    {
                    // Entries containing a percent sign go through environment variable resolution
                    // first, so %ProgramData%\Folder is expanded before deletion.
                    if (folder.Contains('%')) Utility.DeleteFolder(InstallerUtilities.ResolveEnvironmentVariablesInString(folder),true);
                    else Utility.DeleteFolder(folder,true);
                        countRemovedFolders++;
                    }

                    // The counter rises once per entry as long as nothing throws, so this
                    // comparison holds whenever the loop completes.
                    if (folders.Count() == countRemovedFolders)
                        return true;
                    else
                        return false;
                }
                else
                   return true;
            }
            catch (Exception ex)
            {
                // The first exception stops the loop, leaving later folders in place, and makes
                // the method return false.
                Log.Detailed.LogInformation("Error while Deleting folders {0}", ex.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Uninstalls the components.
        /// </summary>
        private void UninstallComponents(object sender, DoWorkEventArgs e)
        {
            // Uninstalls the nodes of CompXmlModelNodeList whose IsChecked is false, the ones left
            // unchecked in the tree, in list order; checked nodes are skipped. It keeps no success
            // count, runs no cleanup and leaves stopping the download task to the completion
            // handler.
            ReportProgressUserState userState = new ReportProgressUserState();
            Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
            userState.InstallationSteps = InstallSteps.Install;
            userState.CurrentTaskName = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.StartInstalling);
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;

            foreach (IXmlTreeModelNode selComp in CompXmlModelNodeList)
            {
                InstallStatus status = InstallStatus.UninstallationFail;
                // The document is looked up for every node, checked or not, with the node's own
                // id, version and exact-match flag.
                IInstallerComponent comp = PackageDescriptionXmlCache.GetComponentDocument(selComp.ID, selComp.Version, selComp.IsExactMatch);
                if (comp == null)
                {
                    comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(selComp.ID, selComp.Version, selComp.IsExactMatch);
                }

                // Cancellation is tested only inside this branch, so checked nodes are passed over
                // without looking at CancellationPending.
                if (false == selComp.IsChecked)
                {
                        // The test uses the document's InstallKey, so a node with no document
                        // never gets the plugins suffix.
                        if (null != comp && comp.InstallKey == ABPlatformProductKey)
                        {
                            ProgressStatusMessage = selComp.Name + Properties.Resources.UninstallationPageModel_UninstallComponents__and_all_Plugins;
                        }
                        else
                        {
                            ProgressStatusMessage = selComp.Name;
                        }
                        if (null != unInstallBgWorker)
                        {
                            if (unInstallBgWorker.CancellationPending)
                            {
                                // Reachable only with a worker, which is also the only case where
                                // e is non-null.
                                e.Cancel = true;
                                break;
                            }

                            if (null != OnTreeViewUpdateRequestedXmlNode)
                            {
                                OnTreeViewUpdateRequestedXmlNode(selComp);
                            }
                        }

                        XmlTreeModelNodeStatusTypes uninstallStatus = XmlTreeModelNodeStatusTypes.Success;
                        try
                        {
                            // With no document the node stays Success and the tooltip receives an
                            // empty string.
                            if (comp != null)
                            {
                                status = comp.Uninstall();
                                comp.StatusMessage = status.ToString();
                                switch (status)
                                {
                                    case InstallStatus.UninstallationSuccess:
                                    case InstallStatus.InstallationSuccessRebootRequired:
                                        uninstallStatus = XmlTreeModelNodeStatusTypes.Success;
                                        if (comp.InstallKey == ABPlatformProductKey)
                                        {
                                            ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Success;

                                        }
                                        break;

                                    case InstallStatus.UninstallationFail:
                                    // Aborted is handled exactly like UninstallationFail.
                                    case InstallStatus.Aborted:
                                        uninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                                        if (comp.InstallKey == ABPlatformProductKey)
                                        {
                                            ABPlatformUninstallStatus = XmlTreeModelNodeStatusTypes.Failed;

                                        }
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Detailed.HandleException(ex, true);
                            uninstallStatus = XmlTreeModelNodeStatusTypes.Failed;
                        }
                        finally
                        {
                            if (null != updateTvTooltip && null != UpdateTvNodeStatus)
                            {
                                updateTvTooltip(comp != null ? comp.StatusMessage : string.Empty);
                                UpdateTvNodeStatus(uninstallStatus);
                            }
                        }
                }

                //end of the if loop with checked option
            }
        }

        private bool CheckRunningProcessForCodesys()
        {
            bool cancelClicked = false;

            Utility.ShowMsgIfCodeSysInstanceRunning(Properties.Resources.AB_Codesys_Running_Message, out cancelClicked);
            if (cancelClicked == true)
            {
                return cancelClicked;
            }

            Utility.ShowMsgIfGatewayInstanceRunning(Properties.Resources.AB_Gateway_Running_Message, out cancelClicked);
            if (cancelClicked == true)
            {
                return cancelClicked;
            }

            Utility.ShowMsgIfOPCConfigInstanceRunning(Properties.Resources.AB_OPCConfig_Running_Message, out cancelClicked);
            if (cancelClicked == true)
            {
                return cancelClicked;
            }

            return false;
           
        }


        /// <summary>
        /// Downloads each node of DownloadCompXmlModelNodeList, one after another, into
        /// InstallerDataMgr's PackageScopePath. Before each component and each attempt it stops if
        /// the manager reports a cancel or the shared token is cancelled. Each attempt's outcome
        /// goes into CurrentComponentStatus and the document's StatusMessage, and the finally block
        /// logs the last component's message.
        /// </summary>
        public void DownloadComponents()
        {
            IXmlTreeModelNode lastProcessedDownloadComponent = null;
            IInstallerComponent lastComponent = null ;
            string lastComponentMessage = string.Empty;
            try
            {
                foreach (IXmlTreeModelNode componentToBeDownloaded in DownloadCompXmlModelNodeList)
                {
                    if ((null != downloadManagerBase && downloadManagerBase.IsDownloadCanceled) || DownloaderTaskCancelSource.IsCancellationRequested )
                    {
                            break;
                    }
          
                    lastProcessedDownloadComponent = componentToBeDownloaded;
                    IInstallerComponent selCompDoc = PackageDescriptionXmlCache.GetComponentDocument(componentToBeDownloaded.ID, componentToBeDownloaded.Version, componentToBeDownloaded.IsExactMatch);
                    if (selCompDoc == null)
                    {
                        selCompDoc = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(componentToBeDownloaded.ID, componentToBeDownloaded.Version, componentToBeDownloaded.IsExactMatch);
                    }
                    lastComponent = selCompDoc;
                    // Empty when no document was found, which sends the component to the not-found
                    // branch below.
                    ComponentDownloadLink = selCompDoc != null ? selCompDoc.DownloadComponentLink : string.Empty;
                    // A missing or empty hash key is passed on as an empty string; a present one
                    // is trimmed.
                    string hashKey = selCompDoc != null && !string.IsNullOrEmpty(selCompDoc.DownloadComponentHashKey) ? selCompDoc.DownloadComponentHashKey.Trim() : string.Empty;
                    string componentDownloadPath = InstallerDataMgr.Instance.PackageScopePath;

                    if (!string.IsNullOrEmpty(ComponentDownloadLink) && !string.IsNullOrEmpty(componentDownloadPath))
                    {
                        //create destination directory if not exists
                        if (!Directory.Exists(componentDownloadPath))
                        {
                            // CreateDirectory also creates any missing parent folders of the
                            // package path.
                            Directory.CreateDirectory(componentDownloadPath);
                        }

                        DownloadStatus downloadStatus = DownloadStatus.None;

                        // Up to three attempts per component (0, 1, 2). DownloadCompleted, AlreadyDownloaded
                        // and DownloadCanceled end the attempts at once. Proxy, credential, unknown and
                        // other failures fall through to the next attempt, so the user can be
                        // prompted and the download retried.
                        for (int attempts = 0; attempts != 3; attempts++)
                        {
                            int currentAttempt = attempts;
                          
                            // selCompDoc cannot be null here, because a non-empty
                            // ComponentDownloadLink is set only from a found document.
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture,"Downloader Task:  Attemp #{0} : Initializing download of {1}.", attempts, selCompDoc.Name));

                       
                            // Checked again before each attempt, so a cancel during retries stops
                            // before the next download starts.
                            if ((null != downloadManagerBase && downloadManagerBase.IsDownloadCanceled) || DownloaderTaskCancelSource.IsCancellationRequested)
                               {
                                   break;
                               }
                            // Once the user has cancelled proxy setup or login, every further
                            // attempt for a component not already marked successful ends here with
                            // Failed. The prompt is not shown again.
                            if (IsProxySettingsCancelled && CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Success)
                            {
                                Log.Detailed.LogInformation("Downloader Task:  " + String.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Proxy configuration required is cancelled by the user.", attempts));
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                selCompDoc.StatusMessage = selCompDoc.Name + " Proxy configuration required is cancelled by the user..";
                                break;
                            }
                            if (IsProxyAuthenticationCancelled && CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Success)
                            {
                                Log.Detailed.LogInformation("Downloader Task: uninstalling " + String.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Login details required to authenticate proxy server is cancelled by the user.", attempts));
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                selCompDoc.StatusMessage = selCompDoc.Name + " Login details required to authenticate proxy server is cancelled by the user..";
                                break;
                            }
                                                              
                                // Raised whatever the previous attempt returned, so the handler
                                // sees the ErrorDescription left by the previous download, or
                                // whatever the manager held before the first one.
                                if (null != OnProxyLoginViewRequested)
                                {
                                    OnProxyLoginViewRequested(selCompDoc.Name, downloadManagerBase.ErrorDescription);
                                }
                            // Both flags are cleared before each download so they describe only
                            // this attempt; the proxy branches below set them again.
                            IsProxyConfigExceptionOccurred = false;
                            IsProxyConfigLoginExcepOccurred = false;

                            // The status is read right after Download returns and picks the branch
                            // below.
                            downloadManagerBase.Download(new DoWorkEventArgs(this), ComponentDownloadLink, componentDownloadPath, hashKey);
                            downloadStatus  = downloadManagerBase.FileDownloadStatus;
                           
                            if (downloadStatus == DownloadStatus.DownloadCompleted)
                            {
                                Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Download of {1} is completed.", attempts, selCompDoc.Name));
                                selCompDoc.StatusMessage = selCompDoc.Name + " downloaded successfully.";
                                break;
                            }
                            else if (downloadStatus == DownloadStatus.AlreadyDownloaded)
                            {
                                Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Component {1} is already downloaded.", attempts, selCompDoc.Name));
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Success;
                                selCompDoc.StatusMessage = selCompDoc.Name + " is already downloaded.";
                                break;
                            }
                            else if (downloadStatus == DownloadStatus.DownloadCanceled)
                            {
                                Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Downloader task while uninstalling Attemp #{0} :  Download of Component {1} is cancelled by the user.", attempts, selCompDoc.Name));
                                selCompDoc.StatusMessage = selCompDoc.Name + " download is cancelled by the user..";
                                break;
                            }
                            else if (downloadStatus == DownloadStatus.ProxyConfigurationRequired)
                            {
                                // Example: attempt 0 returns ProxyConfigurationRequired, so the
                                // flag is set and the node marked Failed; attempt 1 raises
                                // OnProxyLoginViewRequested and downloads again, and a
                                // DownloadCompleted then breaks with the success message. After
                                // three failed attempts the loop ends and the next component
                                // starts.
                                Log.Detailed.LogInformation("Downloader Task: " + String.Format("Attempt #{0} : Proxy configuration required to download component {1}.", currentAttempt, selCompDoc.Name));
                                IsProxyConfigExceptionOccurred = true;
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                selCompDoc.StatusMessage = "Proxy configuration required for  the component " + selCompDoc.Name;
                            }
                            else if (downloadStatus == DownloadStatus.ServerAuthenticationRequired || downloadStatus == DownloadStatus.ProxyAuthenticationRequired)
                            {
                                // Server and proxy authentication share this branch and set both
                                // flags, while a plain configuration failure sets only
                                // IsProxyConfigExceptionOccurred.
                                Log.Detailed.LogInformation("Downloader Task: " + String.Format("Attempt #{0} : Proxy authentication required to download component {1}.", currentAttempt, selCompDoc.Name));
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                selCompDoc.StatusMessage = "Proxy authentication required for the component " + selCompDoc.Name;
                                IsProxyConfigExceptionOccurred = true;
                                IsProxyConfigLoginExcepOccurred = true;
                            }
                            else if (downloadStatus == DownloadStatus.Unknown)
                            {
                                Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is unknown.", attempts, selCompDoc.Name));
                                // Unknown marks the node NotStarted rather than Failed and still
                                // allows another attempt.
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.NotStarted;
                                selCompDoc.StatusMessage = selCompDoc.Name + " is not yet started downloading.";
                            }
                            else
                            {
                                Log.Detailed.LogInformation("Downloader Task: " + string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Status of Component {1} is {2}.", attempts, selCompDoc.Name, downloadStatus.ToString()));
                                Log.Detailed.LogInformation("Downloader Task: " + String.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download.", attempts, selCompDoc.Name), TraceEventType.Error);
                                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                                selCompDoc.StatusMessage = selCompDoc.Name + " is failed to download.";
                            }
                        }
                    }
                    else if (selCompDoc == null)
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture,"Downloader Task: Downloader taks while uninstalling : Component is not found in PackageDescriptionXmlCache."));
                        // lastComponent was set to null above, so if this is the last component
                        // reached the finally block logs "Failed".
                        CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
                        lastComponentMessage = "Failed";
                    }
                    else
                    {
                        // A document without a link or without a local path gets no attempt and no
                        // change to CurrentComponentStatus.
                        Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture,"Downloader Task: Either Component {0} download link or path where component to be downloaded is not provided.", componentToBeDownloaded.Name));
                        selCompDoc.StatusMessage = selCompDoc.Name + " cannot be downloaded due to missing download link or local download path.";
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException from anywhere in the loop is logged as a user
                // cancel and ends all remaining downloads.
                Log.Detailed.LogInformation("Downloader Task: User cancelled the download of components. {0}", ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception also ends the remaining downloads and is logged as critical.
                Log.Detailed.LogCritical(ex, "Downloader Task: Error in downloading  the components. {0}", ex.Message);
            }
            finally
            {
                // Logs the status message of the last component reached, "Failed" when it had no
                // document, or an empty string when the list was empty.
                lastComponentMessage = lastComponent != null ? lastComponent.StatusMessage : lastComponentMessage;
                Log.Detailed.LogInformation("Downloader Task: {0}", lastComponentMessage);
            }
        }
       private void downloadManagerBase_OnDownloadOnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            // Runs the whole download loop when the manager's worker thread starts.
            DownloadComponents();
        }

        private void DownloadComponentsTask() {

            // Subscribes before starting the worker so the start event reaches DownloadComponents.
            downloadManagerBase.OnDownloadOnWorkerThreadStarted += downloadManagerBase_OnDownloadOnWorkerThreadStarted;
            downloadManagerBase.StartWorkerThread();
        }
        /// <summary>
        /// Saves the checked option set data as XML.
        /// </summary>
        private void SaveInstalledXmlData()
        {
            // Save the current installed option set for the next page
            XmlTvModel.SaveAsXmlRawData(InstallationMode.Install, false);

            // The option set XML is read from OptionSetXmlInfo's Tag only after SaveAsXmlRawData
            // in Install mode. XmlTvModel is always set by the time PrepareModelDataInSilentMode
            // calls this.
            OutputXmlData = XmlTvModel.OptionSetXmlInfo.Tag.ToString();
            OutputXmlFullFilePath = XmlTvModel.OutputXmlFileFullPath;
        }

        public void Dispose()
        {
            // Managed resources are released by Dispose(true), so the finalizer is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                unInstallBgWorker.Dispose();
                // Released only on the Dispose(true) path, never from the finalizer, since other
                // managed objects may already be finalized by then.
                workerBusy.Dispose();
            }
        }

        ~UninstallationPageModel()
        {
            // Passes false, so the finalizer releases nothing.
            Dispose(false);
        }
    }
}
