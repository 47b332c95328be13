/*
 * Runs the installation step of a wizard. PrepareModelDataInSilentMode builds the list of
 * component nodes from XML handed over by an earlier page, then runs InstallComponents on a
 * BackgroundWorker in interactive mode or inline in silent mode. InstallComponents groups the
 * pending nodes into per-profile queues, installs each component in turn, and maps every result to
 * a tree-node status that goes to the view through delegates or straight into XmlTvModel. Each
 * result is also written into a lazily deserialized copy of the options XML, which decides which
 * extracted package folders can be deleted. After the run, customer package descriptions are
 * copied and temporary folders are removed unless a restart is pending. WorkerBusy and the
 * cancellation flag let the view pause or stop the worker between components.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model.SerializedModel;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using IXmlTreeModelNode = DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel.IXmlTreeModelNode;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    #region InstallationPageModel

    /// <summary>
    /// The attribute pairs this model with InstallationPageView; the view reaches back into the
    /// model through the public delegates, events and WorkerBusy declared below.
    /// </summary>
    [WizardPageView(typeof(InstallationPageView))]
    public class InstallationPageModel : AbstractPageModel, IDisposable
    {
        #region Variables

        #region Public Variables

        /// <summary>
        /// Bucket key for code components whose description has no profile, or whose description
        /// does not implement IInstallerComponent2. Where this bucket comes in the install order is
        /// decided by InstallSequenceComparer.
        /// </summary>
        const string SORT_KEY_UNKNOWN_PROFILE = "Unknown Profile";
        /// <summary>
        /// Bucket key for every node that is not a code component, including nodes whose
        /// description cannot be found at all.
        /// </summary>
        const string SORT_KEY_COMMON = "Common";

        #endregion

        #region Internal Variables

        /// <summary>
        /// Gate for the install loop, created non-signaled. Before each component the worker loop
        /// blocks on it until it is signaled. IsInstallationStopped sets it and IsWorkerThreadBusy
        /// resets it. It is disposed only by Dispose(true).
        /// </summary>
        internal readonly ManualResetEvent WorkerBusy = new ManualResetEvent(false);

        #endregion

        #region Private Variables

        /// <summary>
        /// Set by EvaluateInstallResult for the restart, succeeded and already-installed results
        /// but not for Skipped. After the run it decides whether customer package description files
        /// are copied.
        /// </summary>
        private bool _isCustomerPackageInstalled;
        /// <summary>
        /// Deserialized on first use from the options page output XML and never rebuilt, so later
        /// xmlData arguments are ignored once it is set. It stays null if deserialization fails,
        /// and every caller checks for that.
        /// </summary>
        private ProductXml _productOutputXml;
        /// <summary>
        /// Created by the first constructor. The restart constructor flags it, and
        /// InitializeInstallComponents uses it to prepare a setup backup in upgrade workflows.
        /// </summary>
        private InstallerSetUpBackUpData _installerSetupBackupData = null;

        #endregion

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Starts the page with every restart, abort and started flag cleared, so the run that
        /// follows can raise them from install results.
        /// </summary>
        public InstallationPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            PageTitle = Resources.AB_Installation_Page;
            IsProcessingPage = true;
            IsSetupReqRestartOnFinish = false;
            IsSetupReqForceRestart = false;
            IsSetupProcessAborted = false;
            IsInstallationStarted = false;

            _installerSetupBackupData = new InstallerSetUpBackUpData();
        }

        /// <summary>
        /// Resume-after-restart path. The tree model comes from an XML file on disk instead of from
        /// a previous page. PrepareModelDataInSilentMode keeps this XmlTvModel instance because it
        /// only creates a new one when the property is null.
        /// </summary>
        public InstallationPageModel(string xmlFileFullPath, WizardWorkflowTypes workflowType)
            : this(workflowType)
        {
            _installerSetupBackupData.IsRunningOnRestart = true;

            XmlTvModel = new XmlTreeModel();
            XmlTvModel.LoadFromXml(xmlFileFullPath, InstallationMode.Install);
        }

        /// <summary>
        /// Finalizer path: Dispose(false) releases nothing, because all the work in Dispose(bool)
        /// sits under the disposing branch.
        /// </summary>
        ~InstallationPageModel()
        {
            Dispose(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Created only by PrepareModelDataInSilentMode in non-silent runs and null in silent runs.
        /// That is why the install code null-checks it before reporting progress or reading
        /// cancellation. IsWorkerThreadBusy dereferences it directly, so it must only be called
        /// after the worker exists.
        /// </summary>
        public BackgroundWorker BackGroundWorkerThread { get; private set; }
        /// <summary>
        /// Component nodes to install. PrepareModelDataInSilentMode fills it only when it is null,
        /// so a list assigned beforehand is installed as is.
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }
        /// <summary>
        /// Set by other code; nothing shown here reads or writes it.
        /// </summary>
        public bool IsInstallationXmlTreeNodesEmpty { get; set; }
        /// <summary>
        /// Filled by SaveInstalledXmlData from the tree model's option set tag; in the shown code
        /// that happens only on the silent path.
        /// </summary>
        public string OutputXmlData { get; set; }
        /// <summary>
        /// Output file path taken from XmlTvModel by SaveInstalledXmlData.
        /// </summary>
        public string OutputXmlFullFilePath { get; set; }
        /// <summary>
        /// Filled by LoadUpdatePackageXmlInfo with the XML for the update-package tree.
        /// </summary>
        public string TreeViewXmlData { get; set; }
        /// <summary>
        /// Tree of option and component nodes, loaded either by the restart constructor or by
        /// PrepareModelDataInSilentMode. When no view delegates are attached, install statuses are
        /// written into it.
        /// </summary>
        public XmlTreeModel XmlTvModel { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deserializes the ProductXml only while the field is still null. Any exception is logged
        /// and swallowed, so the field stays null and a later call tries again.
        /// </summary>
        public void GenerateProductXmlObj(string xmlData)
        {
            // lazy instatiate
            if (this._productOutputXml == null)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProductXml));
                    using (TextReader reader = new StringReader(xmlData))
                    {
                        this._productOutputXml = (ProductXml)serializer.Deserialize(reader);
                    }
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogError(ex);
                }
            }
        }


        /// <summary>
        /// Asks the option set for the options that contain the given component id. Any exception,
        /// including the one thrown when the product XML was never deserialized, is logged and
        /// turned into a null return, so callers must check for null.
        /// </summary>
        public List<OptionXml> GetParentOptions(string id)
        {
            List<OptionXml> optList;
            try
            {
                optList = this._productOutputXml.OptionSet.GetParentOptions(id.ToString());
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                optList = null;
            }
            return optList;
        }

        /// <summary>
        /// Invoked once when the worker completes, with the full exception text, the cancel flag
        /// and the result text.
        /// </summary>
        public delegate void StopReportingProgress(string errorMsg, bool isCanceled, string result);
        /// <summary>
        /// Field-style delegate; installBgWorker_OnWorkerThreadCompleted does all its cleanup only
        /// when this is assigned.
        /// </summary>
        public StopReportingProgress OnStopProgressReported;

        /// <summary>
        /// Called on the worker thread before each component is installed, and only in worker mode,
        /// with the node about to be processed.
        /// </summary>
        public delegate void TreeViewUpdateRequestEventHandler(IXmlTreeModelNode compXmlNode);
        public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;

        /// <summary>
        /// Receives each component's final status. It is used only together with UpdateTvTooltip:
        /// if either one is missing, the status goes into XmlTvModel instead.
        /// </summary>
        public delegate void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentNodeStatus);
        public UpdateTreeViewNodeStatus UpdateTvNodeStatus;

        /// <summary>
        /// Receives the component's StatusMessage just before its status is reported. It is not
        /// called when no description was found for the node.
        /// </summary>
        public delegate void UpdateTreeViewToolTip(string tvUpdateMsg);
        public UpdateTreeViewToolTip UpdateTvTooltip;

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;
        public event EventHandler OnSetupProgressCompleted;
        public event EventHandler OnSetupProgressPaused;

        /// <summary>
        /// Returns true only when a running worker exists. In that case it requests cancellation
        /// and then signals WorkerBusy, so a loop blocked on the gate wakes, sees
        /// CancellationPending and stops before the next component. A component that is already
        /// installing is not interrupted.
        /// </summary>
        public bool IsInstallationStopped()
        {
            if (BackGroundWorkerThread != null && BackGroundWorkerThread.IsBusy)
            {
                BackGroundWorkerThread.CancelAsync();
                WorkerBusy.Set();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Pauses the run: resetting WorkerBusy makes the loop block before the next component
        /// until WorkerBusy is set again. It returns false and changes nothing when the worker is
        /// idle.
        /// </summary>
        public bool IsWorkerThreadBusy()
        {
            if (BackGroundWorkerThread.IsBusy)
            {
                WorkerBusy.Reset();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Only raises OnSetupProgressPaused; the actual pause comes from the gate handling in
        /// IsWorkerThreadBusy.
        /// </summary>
        public void PauseSetupRunningProcess()
        {
            if (OnSetupProgressPaused != null)
            {
                OnSetupProgressPaused(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Serves both modes. In interactive mode it starts the worker and returns at once. In
        /// silent mode it installs synchronously and then does the cleanup that
        /// installBgWorker_OnWorkerThreadCompleted does for the worker.
        /// </summary>
        public override void PrepareModelDataInSilentMode()
        {
            if (CompXmlModelNodeList == null)
            {
                string inputXmlDataToInstall = String.Empty;

                // XML source order: a DownloadIntegrityExtractModel anywhere in the page history
                // wins. Otherwise the immediate previous page is used if it is the options page.
                // If neither applies, LoadFromXmlData receives an empty string.
                AbstractPageModel modelToBeReferred = FindPreviousPageModel(typeof(DownloadIntegrityExtractModel));

                if (modelToBeReferred != null)
                {
                    DownloadIntegrityExtractModel downloadModel = modelToBeReferred as DownloadIntegrityExtractModel;
                    inputXmlDataToInstall = downloadModel.OutputXmlData;
                }
                else if (typeof(OptionsPageModel) == PreviousModel.GetType())
                {
                    inputXmlDataToInstall = ((OptionsPageModel)PreviousModel).OutputXmlData;
                }

                if (XmlTvModel == null)
                {
                    XmlTvModel = new XmlTreeModel();
                }

                // Reloads the tree from the chosen XML, after which every option node and its
                // children get status None. That reset matters because GetSortedTreeNodesToInstall
                // skips nodes already marked Successful or Failure.
                XmlTvModel.LoadFromXmlData(inputXmlDataToInstall, InstallationMode.Install, null);

                // Reset installation status.
                XmlTvModel.FindAllXmlTreeModelNodes(typeof(OptionXmlTreeModelNode)).SelectMany(node => XmlTvModel.GetXmlModelNodeAndChildren(node)).ToList().ForEach(obj => obj.Status = XmlTreeModelNodeStatusTypes.None);

                // Only component nodes are queued for installation; option nodes just group them
                // in the tree.
                IList<IXmlTreeModelNode> compToBeInstalledInLstFormat = XmlTvModel.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode));
                CompXmlModelNodeList = compToBeInstalledInLstFormat;
            }

            // The node list must be non-null at this point, whether it was just built or assigned
            // earlier.
            Log.Detailed.Require(CompXmlModelNodeList != null, Resources.Error_Msg_NoCompFound);

            // BackgroundWorker is set up with progress and cancellation support, because
            // InstallComponents reports progress and the view can cancel.
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                BackGroundWorkerThread = new BackgroundWorker();
                BackGroundWorkerThread.WorkerReportsProgress = true;
                BackGroundWorkerThread.WorkerSupportsCancellation = true;
                // The DoWork and RunWorkerCompleted handlers must be attached before
                // RunWorkerAsync, or the run would do nothing and report nothing.
                BackGroundWorkerThread.DoWork += InstallComponents;
                BackGroundWorkerThread.RunWorkerCompleted += installBgWorker_OnWorkerThreadCompleted;
                BackGroundWorkerThread.RunWorkerAsync();
            }
            else
            {
                // Called inline with a null DoWorkEventArgs. The only write to e.Cancel is guarded
                // by BackGroundWorkerThread being non-null, and in a silent run no worker is
                // created here.
                InstallComponents(null, null);

                // Customer package descriptions are copied only in the customer-package workflow,
                // and only if at least one component ended with a success-type result.
                if (WzdWorkflowType.Equals(WizardWorkflowTypes.InstallCustomerPackages) && _isCustomerPackageInstalled)
                {
                    string customerPackageScope = InstallerDataMgr.Instance.GetCustomerPackageScope();

                    CopyCustomerPkgCompDescFile(InstallerDataMgr.Instance.PackagesExtractedScopePath, customerPackageScope);
                }

                // Extracted packages and the backup setup folder stay on disk whenever either
                // restart flag was raised during the run.
                if (!IsSetupReqForceRestart && !IsSetupReqRestartOnFinish)
                {
                    if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath))
                    {
                        Utility.DeleteFolder(InstallerDataMgr.Instance.PackagesExtractedScopePath, true);
                    }

                    if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.SetUpTempBackupExePath))
                    {
                        // Deletes the whole folder that holds the backup setup executable, not
                        // just the file.
                        Utility.DeleteFolder(Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath), true);
                    }
                }

                // Saves the tree with the statuses written during the inline run, then publishes
                // its XML and path through OutputXmlData and OutputXmlFullFilePath.
                SaveInstalledXmlData();
            }
        }

        /// <summary>
        /// Nothing to reset; the node list and tree are rebuilt or reused by
        /// PrepareModelDataInSilentMode.
        /// </summary>
        public override void ResetModelDataToDefault()
        {
        }

        /// <summary>
        /// Cancel stays enabled during installation so the view can trigger IsInstallationStopped.
        /// The event is raised after the flag is set so subscribers see the final footer state.
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            IsEnableCancelBtn = true;

            if (OnPageFooterStateChanged != null)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        /// <summary>
        /// Only notifies subscribers. It is not called from the shown install path, so the caller
        /// decides when setup counts as complete.
        /// </summary>
        public void SetupProgressCompleted()
        {
            if (OnSetupProgressCompleted != null)
            {
                OnSetupProgressCompleted(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Methods

        private static void CopyVersionChecker(string dravevioVersionDescriptionFilePathFromAppData, string sourceVersionDescriptionFilePath)
        {
            string sourcePath = File.Exists(sourceVersionDescriptionFilePath) ? sourceVersionDescriptionFilePath : InstallerDataMgr.Instance.ABVersionDescriptionFilePath;
            VersionCheckDocument sourceVersionCheckDoc = new VersionCheckDocument(sourcePath);
            // Both documents are created outside the try, so errors here reach the caller's catch
            // rather than the local one.
            VersionCheckDocument destinationVersionCheckDoc = new VersionCheckDocument(dravevioVersionDescriptionFilePathFromAppData);

            try
            {
                Version sourceReleasedVersion;
                Version destinationReleasedVersion;

                bool isSourceVersionSuccessfullyParsed = Version.TryParse(sourceVersionCheckDoc.ReleasedVersion, out sourceReleasedVersion);
                bool isDestinationVersionSuccessfullyParsed = Version.TryParse(destinationVersionCheckDoc.ReleasedVersion, out destinationReleasedVersion);

                if (isSourceVersionSuccessfullyParsed && isDestinationVersionSuccessfullyParsed)
                    if (destinationReleasedVersion == null || destinationReleasedVersion.CompareTo(sourceReleasedVersion) < 0)
                    {
                        FileInfo fileInfo = new FileInfo(dravevioVersionDescriptionFilePathFromAppData);
                        // The read-only flag is cleared first so the delete and copy that follow
                        // can replace the file.
                        if (fileInfo.IsReadOnly)
                        {
                            fileInfo.IsReadOnly = false;
                        }

                        Utility.DeleteExistingFile(dravevioVersionDescriptionFilePathFromAppData);
                        Utility.CopyFileWithRetry(sourcePath, dravevioVersionDescriptionFilePathFromAppData, true);
                    }
            }
            catch (Exception ex)
            {
                // Copy failures are logged as information with the stack trace and not rethrown,
                // so the installation continues.
                StringBuilder sb = new StringBuilder();
                sb.Append("Error while copying AB_VersionCheck.xml to Program Data.");
                sb.Append(ex.StackTrace);

                Log.Detailed.LogInformation(sb.ToString());
            }
        }

        /// <summary>
        /// Keeps a copy of the version file in CommonApplicationData under the installer folder
        /// name from app settings. If no copy exists yet, the installer's file is copied there. If
        /// one exists, CopyVersionChecker replaces it only with a newer version. Every exception is
        /// logged as information and swallowed.
        /// </summary>
        private static void DownloadLatestABVersionToAppData()
        {
            try
            {
                var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var abVersionCheckXmlFileName = Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile);
                var installerFolder = Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder);
                // If the common application data folder does not exist, the folder path becomes
                // empty and the target path is just the file name.
                var installerFolderPath = Directory.Exists(appDataPath) ? Path.Combine(appDataPath, installerFolder) : String.Empty;
                var abVersionDescriptionFilePathFromAppData = Path.Combine(installerFolderPath, abVersionCheckXmlFileName);

                if (!Directory.Exists(installerFolderPath))
                {
                    Directory.CreateDirectory(installerFolderPath);
                }

                // If the installer's own version file is missing, the app-data copy has to exist
                // already; that condition goes to Log.Detailed.Require with the not-found message.
                if (!Utility.IsFileExists(InstallerDataMgr.Instance.ABVersionDescriptionFilePath))
                {
                    Log.Detailed.Require(Utility.IsFileExists(abVersionDescriptionFilePathFromAppData), Resources.Error_Msg_ABVrsnFileNotFound);
                }

                // First run: nothing to compare against, so the file is copied straight over.
                if (!Utility.IsFileExists(abVersionDescriptionFilePathFromAppData))
                {
                    Utility.CopyFileWithRetry(InstallerDataMgr.Instance.ABVersionDescriptionFilePath, abVersionDescriptionFilePathFromAppData, true);
                }
                else
                {
                    CopyVersionChecker(abVersionDescriptionFilePathFromAppData, InstallerDataMgr.Instance.ABVersionDescriptionFilePath);
                }
            }
            catch (System.Net.WebException readWebFileEx)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Error while downloading ABVersion xml from server.");
                sb.Append(readWebFileEx.Message);

                Log.Detailed.LogInformation(sb.ToString());
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Error while downloading ABVersion xml from server.");
                sb.Append(ex.Message);

                Log.Detailed.LogInformation(sb.ToString());
            }
        }

        /// <summary>
        /// Runs three running-instance checks in a fixed order, each of which can show its own
        /// message. The first one that reports a running instance returns true right away, so the
        /// later checks and their messages are skipped. A true result stops the current component
        /// from installing.
        /// </summary>
        private bool CheckRunningProcessForCodesys()
        {
            bool isInstanceRunning = false;

            Utility.ShowMsgIfCodeSysInstanceRunning(Resources.AB_Codesys_Running_Message, out isInstanceRunning);

            if (isInstanceRunning)
            {
                return true;
            }

            Utility.ShowMsgIfGatewayInstanceRunning(Resources.AB_Gateway_Running_Message, out isInstanceRunning);

            if (isInstanceRunning)
            {
                return true;
            }

            Utility.ShowMsgIfOPCConfigInstanceRunning(Resources.AB_OPCConfig_Running_Message, out isInstanceRunning);

            if (isInstanceRunning)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects every *.ComponentDesc path in the extracted tree, mirrors the whole tree into
        /// the customer scope, and then also copies each description file flat into the scope root.
        /// For example, a\b\x.ComponentDesc ends up both as scope\a\b\x.ComponentDesc and as
        /// scope\x.ComponentDesc. When two folders hold the same file name, the last one copied
        /// wins.
        /// </summary>
        private void CopyCustomerPkgCompDescFile(string PkgExtractedScope, string customerPkgScope)
        {
            try
            {
                if (!Directory.Exists(customerPkgScope))
                {
                    Directory.CreateDirectory(customerPkgScope);
                }

                // The file list is taken before the directory copy, so only files from the
                // extracted source are considered.
                IList<String> compDescFilesPathOfSourceDir = Directory.GetFiles(PkgExtractedScope, "*.ComponentDesc", SearchOption.AllDirectories).ToList();
                Utility.CopyDirectoryWithRetry(PkgExtractedScope, customerPkgScope, true);

                foreach (String compFilePath in compDescFilesPathOfSourceDir)
                {
                    String compFileName = (!String.IsNullOrEmpty(compFilePath) && File.Exists(compFilePath) ? Path.GetFileName(compFilePath) : String.Empty);
                    String destinationCompFilePath = Path.Combine(customerPkgScope, compFileName);

                    Utility.CopyFileWithRetry(compFilePath, destinationCompFilePath, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining copies; it is logged as information and not
                // rethrown.
                Log.Detailed.LogInformation("Error in copying the component description of Customer Package to destination. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Deletes one component folder, resolved relative to PackagesExtractedScopePath. It does
        /// nothing when either path is empty or the extraction root is missing. Delete failures are
        /// logged and handed to HandleException instead of stopping the install loop.
        /// </summary>
        private void DeleteComponentExtractedFolder(string compExtractedFolderPath)
        {
            string pkgExtractedPath = String.Empty;

            try
            {
                if (!String.IsNullOrEmpty(compExtractedFolderPath) && !String.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath) && Directory.Exists(InstallerDataMgr.Instance.PackagesExtractedScopePath))
                {
                    pkgExtractedPath = System.IO.Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, compExtractedFolderPath);

                    if (Directory.Exists(pkgExtractedPath))
                    {
                        Directory.Delete(pkgExtractedPath, true);
                        Log.Summary.LogInformation("Deleting the folder: " + pkgExtractedPath + " is successful...!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Summary.LogInformation("Deleting the folder: " + pkgExtractedPath + " is NOT successful...!");
                Log.Detailed.HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes the extracted folder of each component in the option, unless the component also
        /// belongs to another option, in which case its folder is kept.
        /// </summary>
        private void DeleteOptionExtractedFolders(OptionXml option)
        {
            if (option == null || option.Components == null || !option.Components.Any())
                return;

            foreach (ComponentXml comp in option.Components)
            {
                // In case the comp is used by some options which are not installed 
                // do not remove the component folder
                // else remove the folder
                if (!IsComponentToBeRetainedForOtherOptionInstallation(comp.Id, comp.ExtractedPath))
                {
                    DeleteComponentExtractedFolder(comp.ExtractedPath);
                }
            }
        }

        /// <summary>
        /// For each option that contains the component id, the option counts as complete only if
        /// none of its checked components is still pending. Components that are not in
        /// CompXmlModelNodeList, or have no description, are skipped and do not block completion.
        /// An option without components is never complete. Complete options are marked installed
        /// and their folders are deleted.
        /// </summary>
        private void DeleteParentOptionExtractedFolder(String id, string xmlData)
        {
            if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(xmlData)) return;

            //lazy instatiate
            if (this._productOutputXml == null)
            {
                GenerateProductXmlObj(xmlData);
            }

            // Deserialization failed, so no option data exists to evaluate.
            if (this._productOutputXml == null) return;

            List<OptionXml> optList = this.GetParentOptions(id);

            if (optList == null || !optList.Any())
                return;

            foreach (OptionXml opt in optList)
            {
                bool isComponentInstallSuccessful = true;

                // An option with no components is treated as incomplete, so nothing is deleted for
                // it.
                if (opt.Components == null || opt.Components.Count == 0)
                {
                    isComponentInstallSuccessful = false;
                }
                else
                {
                    // check whether all the comp have been installed eg. success
                    foreach (ComponentXml component in opt.Components)
                    {
                        IXmlTreeModelNode compInstalled = CompXmlModelNodeList.FirstOrDefault( x => x.ID.ToString() == component.Id );
                        if (compInstalled == null) continue;

                        IInstallerComponent installerComp = PackageDescriptionXmlCache.GetComponentDocument(
                            compInstalled.ID, compInstalled.Version, compInstalled.IsExactMatch);

                        if (installerComp == null)
                        {
                            installerComp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(
                                compInstalled.ID, compInstalled.Version, compInstalled.IsExactMatch);
                        }

                        if (installerComp != null)
                        {
                            // Records the folder name derived from the package file name; for
                            // example, Foo.abpkg becomes Foo. DeleteOptionExtractedFolders later
                            // deletes that folder. The path is set even on components checked just
                            // before a break.
                            component.ExtractedPath = installerComp.DownloadComponentName.Replace(".abpkg", "").Trim();

                            // The option is incomplete when the option XML and the component both
                            // still report NotInstalled. After an uninstall-all it is also
                            // incomplete when the component reports AlreadyInstalled.
                            if (
                                    (component.InstallationStatus == InstallStatus.NotInstalled &&
                                    installerComp.CompInstallStatus == InstallStatus.NotInstalled) ||
                                    (IsInstallationAfterUninstallAll && installerComp.CompInstallStatus == InstallStatus.AlreadyInstalled)
                               )
                            {
                                isComponentInstallSuccessful = false;
                                break;
                            }
                        }
                    }
                }

                if (isComponentInstallSuccessful)
                {
                    // mark the option as completed.
                    // this will ensure that when even if a component fails, the extracted path (of the comp 
                    // that was successfully installed is deleted.
                    opt.IsInstalled = isComponentInstallSuccessful; 
                    DeleteOptionExtractedFolders(opt);
                }
            }
        }

        /// <summary>
        /// Maps an install result to a tree status and applies side effects. Restart results raise
        /// the restart flags, and the force-restart result also asks the worker to cancel, so the
        /// loop stops at the next component. Successful and already-installed results update
        /// registry values and can start the silent package manager. Dependency, compatibility and
        /// failure results roll the component back. NotInstalled, disk IO failure and unknown
        /// results become None without a rollback.
        /// </summary>
        private XmlTreeModelNodeStatusTypes EvaluateInstallResult(IInstallerComponent component, InstallStatus compInstallStatus)
        {
            switch (compInstallStatus)
            {
                case InstallStatus.NotInstalled:
                {
                    return XmlTreeModelNodeStatusTypes.None;
                }

                case InstallStatus.SetupRequiredForceRestart:
                {
                    _isCustomerPackageInstalled = true;
                    IsSetupReqForceRestart = true;

                    if (BackGroundWorkerThread != null)
                    {
                        // Cancellation is only requested here; it takes effect when the loop
                        // checks CancellationPending before the next component.
                        BackGroundWorkerThread.CancelAsync();
                    }
                    return XmlTreeModelNodeStatusTypes.Successful;
                }

                case InstallStatus.SetupRequiredRestartOnFinish:
                {
                    _isCustomerPackageInstalled = true;
                    IsSetupReqRestartOnFinish = true;
                    return XmlTreeModelNodeStatusTypes.Successful;
                }

                case InstallStatus.AlreadyInstalled:
                case InstallStatus.Succeeded:
                {
                    _isCustomerPackageInstalled = true;
                    UpdateLicenseAcceptRegKey(component);
                    SetPlatformVersionToRegistry(component);

                    if (Constants.SilentPackageManagerComponentID == component.Id)
                    {
                        // Installing this particular component triggers a plugin cache rebuild
                        // through the silent package manager. The start result is not used.
                        StartSilentPackageManagerToRebuildPluginCache();
                    }
                    return XmlTreeModelNodeStatusTypes.Successful;
                }

                case InstallStatus.Skipped:
                {
                    // Skipped counts as success for the tree, but unlike the success results it
                    // does not set _isCustomerPackageInstalled.
                    return XmlTreeModelNodeStatusTypes.Successful;
                }

                case InstallStatus.DependancyFailed:
                case InstallStatus.MissingDependancy:
                case InstallStatus.SkippedDueToDependency:
                case InstallStatus.Failed:
                case InstallStatus.FailedDueToOSCompatibility:
                case InstallStatus.FailedDuetoSAMCheck:
                case InstallStatus.CustomerVersionConflict:
                {
                    component.Rollback();
                    return XmlTreeModelNodeStatusTypes.Failure;
                }

                case InstallStatus.FailedDueToDiskIOException:
                {
                    return XmlTreeModelNodeStatusTypes.None;
                }

                default:
                    return XmlTreeModelNodeStatusTypes.None;
            }
        }

        /// <summary>
        /// Thin wrapper; UpdateVersionInRegistry parses its result.
        /// </summary>
        private string GetAutomationBuilderReleasedVersion()
        {
            return InstallerDataMgr.Instance.GetAutomationBuilderReleasedVersion();
        }

        /// <summary>
        /// All cleanup here runs only when OnStopProgressReported has a subscriber. It mirrors the
        /// silent branch of PrepareModelDataInSilentMode, so keep the two in step.
        /// </summary>
        private void installBgWorker_OnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the thread that RunWorkerCompleted is raised on, after InstallComponents has
            // returned or thrown.
            if (OnStopProgressReported != null)
            {
                if (WzdWorkflowType.Equals(WizardWorkflowTypes.InstallCustomerPackages) && _isCustomerPackageInstalled)
                {
                    string customerPackageScope = InstallerDataMgr.Instance.GetCustomerPackageScope();

                    CopyCustomerPkgCompDescFile(InstallerDataMgr.Instance.PackagesExtractedScopePath, customerPackageScope);
                }

                if (!IsSetupReqForceRestart && !IsSetupReqRestartOnFinish)
                {
                    if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath))
                    {
                        Utility.DeleteFolder(InstallerDataMgr.Instance.PackagesExtractedScopePath, true);
                    }

                    if (!String.IsNullOrEmpty(InstallerDataMgr.Instance.SetUpTempBackupExePath))
                    {
                        Utility.DeleteFolder(Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath), true);
                    }
                }
                
                // The whole exception text, stack trace included, goes to the subscriber, not just
                // the message.
                string errorMsg = e.Error != null ? e.Error.ToString() : String.Empty;
                bool isCanceled = e.Cancelled;
                // e.Result is read only when there was no error and no cancellation, because
                // RunWorkerCompletedEventArgs.Result throws in those cases. The result text is
                // empty whenever an error or a cancel is reported.
                string result = string.IsNullOrEmpty(errorMsg) && !isCanceled ? (e.Result != null ? e.Result.ToString() : String.Empty) : string.Empty;

                OnStopProgressReported(errorMsg, isCanceled, result);
            }
        }

        /// <summary>
        /// Looks up the description in the package description cache first and falls back to the
        /// list of all distributed components. It returns null when neither lookup finds one, and
        /// callers treat that as a missing description.
        /// </summary>
        private IInstallerComponent GetComponentDescription(IXmlTreeModelNode compXmlNode)
        {
            IInstallerComponent comp = PackageDescriptionXmlCache.GetComponentDocument(
                           compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);

            if (comp == null)
            {
                comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(
                    compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            }

            return comp;
        }

        /// <summary>
        /// Builds the ordered install plan. Nodes already marked Successful or Failure are left
        /// out, so a resumed run installs only what remains. Code components are grouped by
        /// profile, and everything else goes to the common bucket. Each Queue keeps input order,
        /// and InstallSequenceComparer orders the buckets. For example, A (code, profile P1), B
        /// (data file) and C (code, no profile) give P1:[A], Common:[B] and Unknown Profile:[C].
        /// </summary>
        private SortedDictionary<string, Queue> GetSortedTreeNodesToInstall(IList<IXmlTreeModelNode> listToSort)
        {
            SortedDictionary<string, Queue> sortedCompBasedOnProfileDic = new SortedDictionary<string, Queue>(new InstallSequenceComparer());

            foreach (IXmlTreeModelNode dataNode in listToSort)
            {
                if ((dataNode.Status == XmlTreeModelNodeStatusTypes.Successful) || (dataNode.Status == XmlTreeModelNodeStatusTypes.Failure))
                {
                    continue;
                }

                IInstallerComponent comp = GetComponentDescription(dataNode);

                if (comp != null && comp.Type == ComponentType.Code)
                {
                    string profile = SORT_KEY_UNKNOWN_PROFILE;
                    // A profile counts only when the description implements IInstallerComponent2
                    // and its profile is non-empty; otherwise the unknown-profile bucket is used.
                    if (comp is IInstallerComponent2 &&
                        !string.IsNullOrEmpty((comp as IInstallerComponent2).Profile))
                    {
                        profile = (comp as IInstallerComponent2).Profile;
                    }

                    if (!sortedCompBasedOnProfileDic.ContainsKey(profile))
                    {
                        sortedCompBasedOnProfileDic.Add(profile, new Queue());
                    }

                    sortedCompBasedOnProfileDic[profile].Enqueue(dataNode);
                }
                else
                {
                    if (!sortedCompBasedOnProfileDic.ContainsKey(SORT_KEY_COMMON))
                    {
                        sortedCompBasedOnProfileDic.Add(SORT_KEY_COMMON, new Queue());
                    }

                    sortedCompBasedOnProfileDic[SORT_KEY_COMMON].Enqueue(dataNode);
                }
            }

            return sortedCompBasedOnProfileDic;
        }

        /// <summary>
        /// Setup before the first component. Upgrade workflows prepare an intermediate setup
        /// backup, and any error there is logged and ignored. Two progress reports follow: 100 with
        /// a fresh state object, then, after a one-second pause, 0 with the Install step and the
        /// starting text. The pause also happens in silent runs, where no progress is reported.
        /// </summary>
        private void InitializeInstallComponents()
        {
            try
            {
                switch (WzdWorkflowType)
                {
                    case WizardWorkflowTypes.Upgrade:
                    case WizardWorkflowTypes.SilentUpgrade:
                    {
                        if (_installerSetupBackupData != null)
                        {
                            _installerSetupBackupData.PrepareSetUpBackUpForIntermediateInstall();
                        }

                        break;
                    }
                }
            }
            catch
            {
                Log.Detailed.LogInformation("Error while copying the set up data to temp");
            }

            ReportProgressUserState userState = new ReportProgressUserState();

            if (BackGroundWorkerThread != null)
            {
                BackGroundWorkerThread.ReportProgress(100, userState);
            }
            Thread.Sleep(1000);

            // Set after the pause and before the Install-step report, so anything reading it sees
            // the install phase as begun.
            IsInstallationStarted = true;

            userState.InstallationSteps = InstallSteps.Install;
            userState.CurrentTaskName = String.Format(CultureInfo.CurrentUICulture, Resources.StartInstalling);
            // The progress bar stays hidden and the component list stays enabled for the
            // per-component phase.
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;

            if (BackGroundWorkerThread != null)
            {
                BackGroundWorkerThread.ReportProgress(0, userState);
            }
        }

        /// <summary>
        /// Worker body, also called inline in silent mode. It drains the sorted buckets one node at
        /// a time. Before each node it waits on the pause gate and checks cancellation. It then
        /// installs, skips or fails the component, records the result in the options XML, cleans up
        /// extracted folders, and reports the status. At the end it shuts down all silent package
        /// manager instances.
        /// </summary>
        private void InstallComponents(object sender, DoWorkEventArgs e)
        {
            Log.Summary.LogInformation("Install components");

            InitializeInstallComponents();

            var sortedCompList = GetSortedTreeNodesToInstall(CompXmlModelNodeList);

            // log the sorted component install list
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Sorted component list to be installed:");
            // Enumerating a Queue does not dequeue, so this logging pass leaves the plan intact.
            // It looks up each description a second time just for the log line.
            foreach (var kv in sortedCompList)
            {
                foreach (IXmlTreeModelNode xmlNode in kv.Value)
                {
                    IInstallerComponent comp = GetComponentDescription(xmlNode);

                    sb.Append(String.Format("Key: '{0}', ", kv.Key));
                    if (comp != null)
                    {
                        sb.Append(String.Format("Type: '{0}', ", comp.Type));
                        if (comp.Type == ComponentType.Code)
                        {
                            string profile = string.Empty;
                            if (comp is IInstallerComponent2)
                            {
                                profile = (comp as IInstallerComponent2).Profile;
                            }
                            sb.Append(String.Format("Profile: '{0}', ", profile));
                        }
                    }
                    sb.Append(String.Format("Name: '{0}'", xmlNode.Name));
                    sb.AppendLine();
                }
            }
            Log.Detailed.LogInformation(sb.ToString());
            

            // Options page model from the page history. Its OutputXmlData and SelectedOptionset
            // are read for every component that goes through installation or the already-installed
            // path.
            OptionsPageModel optPgModel = FindPreviousPageModel(typeof(OptionsPageModel)) as OptionsPageModel;

            // Ensures the version-file step below runs at most once per run.
            bool isToBeDownloadedForAdditionalTools = false;

            foreach (KeyValuePair<string, Queue> kv in sortedCompList)
            {
                // Each bucket is drained until empty. A cancellation break leaves only this while;
                // each later bucket then dequeues one node and breaks again, so no further
                // component is installed.
                while (kv.Value.Count > 0)
                {
                    IXmlTreeModelNode compXmlNode = kv.Value.Dequeue() as IXmlTreeModelNode;

                    if (BackGroundWorkerThread != null)
                    {
                        // Blocks while the view has paused the run by resetting WorkerBusy, and
                        // proceeds once it is set again.
                        WorkerBusy.WaitOne();

                        if (BackGroundWorkerThread.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                    }

                    // The view is told which node is being processed only in worker mode, before
                    // the install starts.
                    if (BackGroundWorkerThread != null && OnTreeViewUpdateRequested != null)
                    {
                        OnTreeViewUpdateRequested(compXmlNode);
                    }

                    // Defaults to Failure; every branch below assigns its own status.
                    XmlTreeModelNodeStatusTypes nodeInstallStatus = XmlTreeModelNodeStatusTypes.Failure;
                    IInstallerComponent iComp = GetComponentDescription(compXmlNode);

                    if (iComp != null)
                    {
                        // A component is installed unless SkipSharedComponentsForAdditionalTools
                        // is set and its id, formatted as a braced GUID, is a key in the
                        // shared-components map. A null map means nothing is treated as shared.
                        if (!SkipSharedComponentsForAdditionalTools || (InstallerDataMgr.Instance.SharedComponents == null || !InstallerDataMgr.Instance.SharedComponents.ContainsKey(iComp.Id.ToString("B"))))
                        {
                            InstallStatus compInstallStatus = InstallStatus.NotInstalled;

                            try
                            {
                                // Already-installed components are installed again only after an
                                // uninstall-all; otherwise they take the registry-only path below.
                                if (IsInstallationAfterUninstallAll || iComp.CompInstallStatus != InstallStatus.AlreadyInstalled)
                                {
                                    //Cannot install the AB and/or CT component if the service with same process is running
                                    bool closeInstall = false;
                                    // Two fixed component ids get the running-process check first,
                                    // and only when AutomationBuilderSpecificAction is set.
                                    if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction &&
                                        (iComp.Id == (new Guid("{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}")) ||
                                        iComp.Id == (new Guid("{C315F15A-00F5-44AA-A3D6-5B7CB90203A1}"))))
                                    {
                                        closeInstall = CheckRunningProcessForCodesys();
                                    }

                                    if (!closeInstall)
                                    {
                                        // Running instances of the silent package manager are shut
                                        // down before that same component is installed.
                                        if (Constants.SilentPackageManagerComponentID == iComp.Id)
                                        {
                                            SilentPackageManagerInstanceManager.ShutDownAllInstances(false);
                                        }

                                        compInstallStatus = iComp.Install();
                                        nodeInstallStatus = EvaluateInstallResult(iComp, compInstallStatus);
                                    }
                                    else
                                    {
                                        // Fails this component without installing it, after
                                        // logging its name, id and version as critical.
                                        iComp.StatusMessage = String.Format(CultureInfo.CurrentUICulture, "CODESYS processes are still alive. Failed Installing component '{0}', Id: {1}, Version : {2} ", iComp.Name, iComp.Id, iComp.Version);
                                        Log.Summary.LogCriticalWithoutException(iComp.StatusMessage);
                                        nodeInstallStatus = XmlTreeModelNodeStatusTypes.Failure;
                                    }
                                }
                                else
                                {
                                    // The component counts as successful, but compInstallStatus
                                    // stays NotInstalled, and that is the status
                                    // UpdateInstallStatus records for it.
                                    nodeInstallStatus = XmlTreeModelNodeStatusTypes.Successful;
                                    Log.Detailed.LogInformation("Skipped installation of component {0} {1} V{2}, as the component is already installed.", iComp.Name, iComp.Id, iComp.Version);

                                    // while installing in resume mode, just update the registries.
                                    UpdateLicenseAcceptRegKey(iComp);
                                    SetPlatformVersionToRegistry(iComp);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception from Install or from evaluating its result makes
                                // the node a Failure. compInstallStatus keeps the last value
                                // assigned to it.
                                Log.Detailed.HandleException(ex);
                                nodeInstallStatus = XmlTreeModelNodeStatusTypes.Failure;
                            }
                            
                            // update the original xml tree, so that we can track the installation status in the UI
                            // for the xml option and components.
                            string id = iComp.Id.ToString();
                            // Writes the raw install status for this id into the deserialized
                            // options XML. DeleteParentOptionExtractedFolder reads that status
                            // when it decides whether an option is complete.
                            UpdateInstallStatus(id, compInstallStatus, optPgModel.OutputXmlData);

                            if (compInstallStatus != InstallStatus.Succeeded || compInstallStatus != InstallStatus.AlreadyInstalled)
                            {
                                // force remove the parent option folders.
                                DeleteParentOptionExtractedFolder(id, optPgModel.OutputXmlData);
                            }

                            // The version-file step runs after the first qualifying success. With
                            // AutomationBuilderSpecificAction set, only a data-file component that
                            // passes CheckIfComponentIsCBP qualifies, and it also writes the
                            // version and selected option set to the registry first. Otherwise any
                            // successful component qualifies.
                            if (!isToBeDownloadedForAdditionalTools && nodeInstallStatus == XmlTreeModelNodeStatusTypes.Successful)
                            {
                                // In case of custmer package installation and if the restart components gets installed
                                // the balance components of the customer package will be skipped. So using the following checks.

                                // For AB, Download the latest specific CBP xml once CBP is installed sucessfully.
                                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction
                                    && iComp.Type == ComponentType.DataFile && 
                                    Utility.CheckIfComponentIsCBP(iComp.Id, iComp.InstallKey))
                                {
                                    UpdateVersionInRegistry(optPgModel.SelectedOptionset);
                                    
                                    DownloadLatestABVersionToAppData();
                                    isToBeDownloadedForAdditionalTools = true;
                                }
                                // For AT, Download the latest AT specific xml once the first component is installed sucessfully.
                                else if (!InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                                {
                                    DownloadLatestABVersionToAppData();
                                    isToBeDownloadedForAdditionalTools = true;
                                }
                            }
                        }
                        else
                        {
                            // Shared components are reported as successful without installing, and
                            // no install status or folder cleanup is done for them.
                            Log.Summary.LogInformation("Skipped installation of component {0} {1} V{2}, as the component is a shared component.", iComp.Name, iComp.Id, iComp.Version);
                            nodeInstallStatus = XmlTreeModelNodeStatusTypes.Successful;
                        }
                    }
                    else
                    {
                        // A node without a description is a Failure. Because iComp is null, the
                        // tooltip update below is skipped for it.
                        Log.Summary.LogCriticalWithoutException("Missing component description: ID '{0}', Version '{1}', exact match '{2}'.", compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
                        nodeInstallStatus = XmlTreeModelNodeStatusTypes.Failure;
                    }

                    // With both view delegates attached, the view applies the status. Otherwise it
                    // is written into XmlTvModel, which SaveInstalledXmlData later saves.
                    if (UpdateTvTooltip != null && UpdateTvNodeStatus != null)
                    {
                        if (iComp != null)
                        {
                            UpdateTvTooltip(iComp.StatusMessage);
                        }

                        UpdateTvNodeStatus(nodeInstallStatus);
                    }
                    else
                    {
                        XmlTvModel.UpdateXmlTreeNodeStatus(compXmlNode, nodeInstallStatus, XmlTreeViewFilterTypes.None);
                    }
                } //End while
            } //End foreach

            // Runs after every bucket has been processed, including after a cancellation break, so
            // no silent package manager instance is left running.
            SilentPackageManagerInstanceManager.ShutDownAllInstances(true);
        }

        /// <summary>
        /// Asks the option set how many times the component id is referenced. The folder is kept
        /// when the count is above 1: a count of 2 keeps it and 1 lets it be deleted.
        /// _productOutputXml must already be deserialized; the only caller reaches this after that
        /// check. componentName is used only in the log line.
        /// </summary>
        private bool IsComponentToBeRetainedForOtherOptionInstallation(string id, string componentName)
        {
            int storedFileCount = 0;
            this._productOutputXml.OptionSet.CheckDependancyCount(id, ref storedFileCount);

            bool isToBeRetained = storedFileCount > 1;
            if (isToBeRetained)
            {
                Log.Summary.LogInformation("Skipping deletion of the component  " + componentName + ". Since it is required by other options also.");
            }

            return isToBeRetained;
        }

        /// <summary>
        /// Builds the XML for the update-package tree, with product name and version attributes and
        /// one Package element per package that has visible components. i advances only for
        /// packages that were written, so indices stay contiguous. For example, if only the first
        /// and third packages have components, they are written as Package[1] and Package[2].
        /// </summary>
        private void LoadUpdatePackageXmlInfo()
        {
            XMLParameters xmlParams = new XMLParameters();
            xmlParams.LoadXmlString("<ProductUpdate></ProductUpdate>");
            xmlParams.WriteAttribute("/ProductUpdate//@name", InstallerProductResources.ProductName);
            xmlParams.WriteAttribute("/ProductUpdate//@version", Application.ProductVersion);

            if (InstallerDataMgr.Instance.ProductUpdate.Packages != null)
            {
                int i = 1;
                IXmlTreeModelNode packageNode = null;

                foreach (UpdatePackageDocument pkg in InstallerDataMgr.Instance.ProductUpdate.Packages)
                {
                    string strXmlPkgIndex = "/ProductUpdate/Package[" + i + "]";
                    packageNode = new UpdatePackageXmlTreeModelNode()
                        {
                            Name = pkg.Name,
                            Status = XmlTreeModelNodeStatusTypes.None,
                            StatusMessage = String.Empty,
                            Description = pkg.Description,
                            Type = (pkg.GetType()).ToString(),
                            Parent = null
                        };

                    foreach (UpdateComponentDetails compDtls in pkg.ComponentsList)
                    {
                        // When the packages carry updated components, only UPDATED entries are
                        // shown; otherwise only ADD entries are shown.
                        if (InstallerDataMgr.Instance.ProductUpdate.PackagesContainComponentsForUpdate)
                        {
                            if (compDtls.UpdateAction != UpdateAction.UPDATED)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // If the default packges have been updated we only need to show
                            // components which have not made it packages
                            if (compDtls.UpdateAction != UpdateAction.ADD)
                            {
                                continue;
                            }
                        }


                        IXmlTreeModelNode compNode = new CompXmlTreeModelNode()
                            {
                                ID = new Guid(compDtls.CompDescId),
                                Name = compDtls.CompName,
                                Version = compDtls.CompDescVersion,
                                IsSelected = false,
                                Status = XmlTreeModelNodeStatusTypes.None,
                                StatusMessage = String.Empty,
                                Description = compDtls.CompDescription,
                                Type = (compDtls.GetType()).ToString(),
                                Parent = packageNode
                            };

                        // ADD entries are shown as already successful, and that also marks their
                        // package node successful.
                        if (compDtls.UpdateAction == UpdateAction.ADD)
                        {
                            compNode.Status = XmlTreeModelNodeStatusTypes.Successful;
                            packageNode.Status = XmlTreeModelNodeStatusTypes.Successful;
                        }

                        // Version must be non-null before it is used to choose the displayed name.
                        Log.Detailed.Require(compDtls.CompDescVersion != null);

                        if (!String.IsNullOrEmpty(compDtls.CompDescVersion))
                        {
                            // The update version is appended after tab characters so it lines up
                            // as a second column in the tree text.
                            compNode.Name = compNode.Name + "\t\t\t" + compDtls.UpdateCompDescVersion;
                        }
                        
                        packageNode.Children.Add(compNode);
                    }

                    // Packages with no visible components are not serialized and do not use up an
                    // index.
                    if (packageNode.Children != null && packageNode.Children.Count > 0)
                    {
                        packageNode.SerializeToXml(xmlParams, strXmlPkgIndex);
                        i++;
                    }
                }
            }
            this.TreeViewXmlData = xmlParams.XmlData;
        }

        /// <summary>
        /// Saves the tree as raw install XML and publishes its option-set tag and output path.
        /// XmlTvModel must already be loaded.
        /// </summary>
        private void SaveInstalledXmlData()
        {
            XmlTvModel.SaveAsXmlRawData(InstallationMode.Install, false);
            OutputXmlData = XmlTvModel.OptionSetXmlInfo.Tag.ToString();
            OutputXmlFullFilePath = XmlTvModel.OutputXmlFileFullPath;
        }

        /// <summary>
        /// Only data-file components that CheckIfComponentIsCBP accepts set the platform version,
        /// using the version the component reports as installed.
        /// </summary>
        private void SetPlatformVersionToRegistry(IInstallerComponent comp)
        {
            if (comp.Type == ComponentType.DataFile
                && Utility.CheckIfComponentIsCBP(comp.Id, comp.InstallKey))
            {
                InstallerUtilities.SetPlatformVersion(comp.CompInstalledVersion);
            }
        }

        /// <summary>
        /// Returns whether the silent package manager started; EvaluateInstallResult calls it
        /// without using the result.
        /// </summary>
        private bool StartSilentPackageManagerToRebuildPluginCache()
        {
            SilentPackageManager silentPackageManager = new SilentPackageManager(null);
            if (silentPackageManager.Start(true))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Records a component's install status in the deserialized options XML, deserializing it
        /// first if needed. Empty input or a failed deserialization makes this a no-op.
        /// </summary>
        private void UpdateInstallStatus(string id, InstallStatus installStatus, string xmlData)
        {
            if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(xmlData)) return;

            //lazy instatiate
            if (this._productOutputXml == null)
            {
                GenerateProductXmlObj(xmlData);
            }

            if (this._productOutputXml == null) return;
            this._productOutputXml.OptionSet.UpdateComponentInstallStatus(id, installStatus);
        }

        /// <summary>
        /// Update the license accpt registry.
        /// </summary>
        /// <param name="comp"></param>
        private void UpdateLicenseAcceptRegKey(IInstallerComponent comp)
        {
            // Skipped in silent installations, and applied only to data-file components that
            // CheckIfComponentIsCBP accepts.
            if (!CommandLineArgument.Instance.IsInstallationSilent
                && comp.Type == ComponentType.DataFile
                && Utility.CheckIfComponentIsCBP(comp.Id, comp.InstallKey))
            {
                Utility.UpdateLicenseAcceptRegKey(true);
            }
        }

        private void UpdateVersionInRegistry(string installedEdition)
        {
            Version abReleasedVersion = null;

            Version.TryParse(GetAutomationBuilderReleasedVersion(), out abReleasedVersion);

            string abVersion = String.Empty;
            string abSPVer = String.Empty;

            if (abReleasedVersion != null)
            {
                abVersion = abReleasedVersion.Major.ToString() + "." + abReleasedVersion.Minor.ToString() + "." + abReleasedVersion.Build.ToString();
                abSPVer = abReleasedVersion.Revision.ToString();

                Log.Summary.LogInformation("{0} version to be written to registry is {1}", InstallerProductResources.ToolName, abReleasedVersion.ToString());
            }
            else
            {
                Log.Summary.LogInformation("{0} version to be written to registry is null.", InstallerProductResources.ToolName);   
            }

            InstallerUtilities.SetAutomationBuilderVersion(abVersion, abSPVer, InstallerDataMgr.Instance.ReleaseLabel, installedEdition);
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Calling order:
        /// 1. Clients call Dispose() to cleanup.
        /// 2. If Dispose() is not called, the destructor is called by the garbage collector's finalizer thread (after the object becomes unreachable).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Follow the standard Dispose pattern")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Follow the standard Dispose pattern")]
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Follow the standard Dispose pattern")]
        public void Dispose()
        {
            // Releases the worker and the wait handle; GC.SuppressFinalize then keeps the
            // finalizer from running Dispose(false) as well.
            Dispose(true);

            // Prevent this object being called from the destructor
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of the Dispose pattern, adhering to CA1063 (http://www.gotdotnet.com/team/fxcop/docs/rules/Usage/ImplementIDisposableCorrectly.aspx).
        /// </summary>
        /// <param name="disposing">
        /// If true, it is called from Dispose() and can clean up all resources, both managed and unmanaged.
        /// If false, it is called from the destructor and only unmanaged resources can be cleaned up.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Follow the standard Dispose pattern")]
        protected virtual void Dispose(bool disposing)
        {
            // Managed resources are released only on the explicit Dispose path.
            if (disposing)
            {
                if (BackGroundWorkerThread != null)
                {
                    BackGroundWorkerThread.Dispose();
                }
                WorkerBusy.Dispose();
            }
        }

        #endregion
    }

    #endregion
}
