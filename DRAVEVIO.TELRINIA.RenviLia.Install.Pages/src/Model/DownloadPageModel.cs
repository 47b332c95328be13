/*
 * Downloads the component packages chosen on an earlier wizard page and reports each one's outcome
 * to the tree view or the tree model. PrepareModelDataInSilentMode builds CompXmlModelNodeList
 * from the previous page's XML. In interactive mode it then hooks the download manager's events
 * and starts its worker, whose start event runs DownloadComponents and whose completion event
 * reports through OnStopProgressReported. In silent mode it calls DownloadComponents directly and
 * saves the resulting XML. One DownloadManagerBase instance is shared by every component, so its
 * cancel flag and proxy settings carry over from one component to the next.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using DRAVEVIO.TELRINIA.RenviLia.Core;
    using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
    using DRAVEVIO.TELRINIA.RenviLia.DownloadManager;
    using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties;
    using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
    using DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager;
    using DRAVEVIO.TELRINIA.RenviLia.Utilities;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;

    [WizardPageView(typeof(Install.Pages.View.DownloadsPageView))]
    public class DownloadPageModel : AbstractPageModel, IDisposable
    {
        /// <summary>
        /// Created once per page model and never replaced, so a proxy address set while downloading
        /// one component is still used for all later components.
        /// </summary>
        private DownloadManagerBase downloadManagerBase = new DownloadManagerBase();
        /// <summary>
        /// Overwritten for each component in DownloadComponents; the completion handler reads it to
        /// name the file, so it reflects whichever component is current when that event fires.
        /// </summary>
        private string compDownloadLink;
        private string compDownloadHashKey;
        /// <summary>
        /// Read from the installer data singleton when the model is constructed; an empty value
        /// sends every component with a link to the missing link or path branch.
        /// </summary>
        private string compDownloadPath = InstallerDataMgr.Instance.PackageScopePath;
        /// <summary>
        /// Set only when the user cancels the manual proxy dialog and never cleared afterwards, so
        /// every later component stops at its first attempt.
        /// </summary>
        private bool isProxySettingsCancelled;

        public delegate void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentNodeStatus);

        public delegate void StopReportingProgress(string errorMsg, bool isCanceled, string result);

        public delegate void UpdateProgressBarStatus(bool isPaused);

        public delegate void TreeViewUpdateRequestEventHandler(IXmlTreeModelNode compXmlNode);

        public delegate void UpdateTreeViewToolTip(string tvUpdateMsg);

        public delegate void UpdateDownloadFileStatus(string receivedSize, string totalSize);

        /// <summary>
        /// These public delegate fields are callbacks that the view assigns. When both
        /// UpdateTvNodeStatus and updateTvTooltip are set, DownloadComponents reports through them;
        /// otherwise it writes statuses straight into XmlTvModel.
        /// </summary>
        public UpdateTreeViewNodeStatus UpdateTvNodeStatus;

        public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;

        public UpdateTreeViewToolTip updateTvTooltip;

        public StopReportingProgress OnStopProgressReported;

        public UpdateDownloadFileStatus OnDownloadFileStatus;

        public event EventHandler OnSetupProgressCompleted;

        public event EventHandler OnSetupProgressPaused;

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public string OutputXmlFullFilePath { get; set; }

        public string OutputXmlData { get; set; }

        public XmlTreeModel XmlTvModel { get; set; }

        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; internal set; }

        public string CurrentDownloadedFileSize { get; private set; }

        public string ActualFileSizeOnServer { get; set; }

        /// <summary>
        /// Starts with every setup flag cleared and marks the page as the download page.
        /// </summary>
        public DownloadPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            this.PageTitle = "Download Page";
            this.IsDownloadPage = true;
            this.IsSetupReqRestartOnFinish = false;
            this.IsSetupReqForceRestart = false;
            this.IsSetupProcessAborted = false;
            this.IsInstallationStarted = false;
        }

        public void SetupProgressCompleted()
        {
            if (null != this.OnSetupProgressCompleted)
            {
                var componentsToDownload = this.CompXmlModelNodeList;
                // A null list gives an empty failure list, so the skip decision then rests on
                // IsSetupProcessAborted alone. For example, three nodes with one still Failed give
                // a count of 1, and the installation page is skipped.
                var failedComponentsList = componentsToDownload != null ? componentsToDownload.ToList().FindAll(comp => comp.Status != XmlTreeModelNodeStatusTypes.Completed) : new List<IXmlTreeModelNode>();
                this.IsInstallationPageSkipped = this.IsSetupProcessAborted || (failedComponentsList != null && failedComponentsList.Count > 0);
                this.OnSetupProgressCompleted(this, EventArgs.Empty);
            }
        }

        public void PauseSetupRunningProcess()
        {
            // Set before the event is raised, and whether or not anyone handles it, so pausing
            // always marks the installation page to be skipped.
            this.IsInstallationPageSkipped = true;
            if (null != this.OnSetupProgressPaused)
            {
                this.OnSetupProgressPaused(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Processes the nodes in order. Each node is resolved to a package, given up to three
        /// download attempts, and its final status is reported. The argument is null on the silent
        /// path and the worker's DoWorkEventArgs otherwise. It is passed to the manager and used to
        /// flag cancellation.
        /// </summary>
        public void DownloadComponents(DoWorkEventArgs e)
        {
            // These outlive the loop so that the finally block can report the last processed node
            // and its status.
            XmlTreeModelNodeStatusTypes currentNodeStatus = default(XmlTreeModelNodeStatusTypes);

            IXmlTreeModelNode compXmlNode = null;
            var oldComponent = (IInstallerComponent)null;
            DownloadStatus status = DownloadStatus.Failed;
            string result = string.Empty;

            try
            {
                foreach (var currentCompXmlNode in this.CompXmlModelNodeList)
                {
                    // Cancellation is checked before each component, so the component already
                    // being downloaded finishes its retry loop before the loop stops.
                    if (this.downloadManagerBase != null && this.downloadManagerBase.IsDownloadCanceled)
                    {
                        e.Cancel = true;
                        break;
                    }

                    compXmlNode = currentCompXmlNode;
                    // Looks in the component document cache first and falls back to the list of
                    // all distributed components when the first lookup finds nothing.
                    var pkgDownload = PackageDescriptionXmlCache.GetComponentDocument(currentCompXmlNode.ID, currentCompXmlNode.Version, currentCompXmlNode.IsExactMatch);

                    if (null == pkgDownload)
                    {
                        pkgDownload = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(currentCompXmlNode.ID, currentCompXmlNode.Version, currentCompXmlNode.IsExactMatch);
                    }

                    oldComponent = pkgDownload;
                    this.compDownloadLink = pkgDownload != null ? pkgDownload.DownloadComponentLink : string.Empty;
                    // A missing or blank hash becomes an empty string; otherwise surrounding
                    // whitespace is trimmed before it is handed to the download manager.
                    this.compDownloadHashKey = pkgDownload != null && !String.IsNullOrEmpty(pkgDownload.DownloadComponentHashKey) ? pkgDownload.DownloadComponentHashKey.Trim() : string.Empty;

                    if (this.OnTreeViewUpdateRequested != null)
                    {
                        this.OnTreeViewUpdateRequested(currentCompXmlNode);
                    }
                    
                    // Only a resolved package with both a link and a local folder is downloaded. A
                    // null package goes to the not-found branch, and a package without a link goes
                    // to the final else branch.
                    if (!string.IsNullOrEmpty(this.compDownloadLink) && !string.IsNullOrEmpty(this.compDownloadPath))
                    {
                        // Check the Directory for DownloadPackages, Create if not exist
                        if (!Directory.Exists(this.compDownloadPath))
                        {
                            Directory.CreateDirectory(this.compDownloadPath);
                        }

                        status = DownloadStatus.InProgress;
                        bool isProxyRetryReset = false;
                        // Three attempts, i = 0 to 2. Because the one proxy reset sets i back to
                        // 0, a component whose first proxy prompt comes on attempt 2 runs attempts
                        // 0, 1, 2, 1 and 2, five in total.
                        for (int i = 0; i < 3; i++)
                        {
                            ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Initializing download of {1}.", i, pkgDownload.Name));

                            // When cancelled, Download is skipped for this attempt, but the status
                            // is still read from the manager below and decides whether the loop
                            // ends.
                            if (this.downloadManagerBase != null && this.downloadManagerBase.IsDownloadCanceled)
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                // Checked before each attempt, so a cancel in the proxy dialog
                                // during the previous attempt ends this component's retries as
                                // Failed.
                                if (this.isProxySettingsCancelled)
                                {
                                    ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Proxy configuration required is cancelled by the user.", i));
                                    currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                    pkgDownload.StatusMessage = pkgDownload.Name + " Proxy configuration required is cancelled by the user..";
                                    break;
                                }

                                this.downloadManagerBase.Download(e, this.compDownloadLink, this.compDownloadPath, null, null, this.compDownloadHashKey);
                            }

                            // The manager keeps the status of its last download; it is read after
                            // every attempt, including ones where Download was not called.
                            status = this.downloadManagerBase.FileDownloadStatus;

                            // Completed, Exist and Cancelled end the retry loop. ProxyRequired,
                            // ProxyAuthenticationRequired, Unknown and any other status fall
                            // through to the next attempt.
                            if (status == DownloadStatus.Completed)
                            {
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of {1} is completed.", i, pkgDownload.Name));
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Completed;
                                pkgDownload.StatusMessage = pkgDownload.Name + " downloaded successfully.";
                                break; // successful download, break out the retry loop.
                            }
                            else if (status == DownloadStatus.Exist)
                            {
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is already downloaded.", i, pkgDownload.Name));
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Completed;
                                pkgDownload.StatusMessage = pkgDownload.Name + " is already downloaded.";
                                break; // file already exists, break out the retry loop.
                            }
                            else if (status == DownloadStatus.Cancelled)
                            {
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of Component {1} is cancelled by the user.", i, pkgDownload.Name));
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                pkgDownload.StatusMessage = pkgDownload.Name + " download is cancelled by the user..";
                                break; // user has cancelled the download process, break out the retry loop.
                            }
                            else if (status == DownloadStatus.ProxyRequired)
                            {
                                // Restarting the counter once per component keeps the first proxy prompt from using up
                                // retries: the loop's increment makes the next attempt i = 1, so
                                // after a prompt on attempt 2 the component still gets attempts 1
                                // and 2 with the new proxy settings.
                                if (!isProxyRetryReset)
                                {
                                    isProxyRetryReset = true;
                                    i = 0;
                                }

                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                // Runs auto-detection and, if needed, the manual proxy dialog
                                // before the next attempt, so that attempt uses whatever proxy the
                                // manager now holds.
                                this.ConfigureProxyToDownloadPackages(this.compDownloadLink);
                            }
                            else if (status == DownloadStatus.ProxyAuthenticationRequired)
                            {
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                pkgDownload.StatusMessage = pkgDownload.Name + " is failed to download.";
                                ErrorBase.Require("You  need to authenticate proxy server to download packages.");
                            }
                            else if (status == DownloadStatus.Unknown)
                            {
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is unknown.", i, pkgDownload.Name));
                                // Unknown leaves the node as None rather than Failed; if all three
                                // attempts return Unknown, the node is reported as None.
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.None;
                                pkgDownload.StatusMessage = pkgDownload.Name + " is not yet started downlaoding.";
                            }
                            else
                            {
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Status of Component {1} is {2}.", i, pkgDownload.Name, status.ToString()));
                                ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download.", i, pkgDownload.Name), TraceEventType.Error);
                                currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                pkgDownload.StatusMessage = pkgDownload.Name + " is failed to download.";
                            }
                        }
                    }
                    else if (null == pkgDownload)
                    {
                        // Only this branch sets result to "Failed". It matters because
                        // oldComponent is null here, so that text becomes the tooltip.
                        ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Component is not found in PackageDescriptionXmlCache.", new object[0]));
                        currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                        result = "Failed";
                    }
                    else
                    {
                        ErrorBase.WriteToLog(string.Format(CultureInfo.CurrentUICulture, "Either Component {0} download link or path where component to be downloaded is not provided.", currentCompXmlNode.Name), TraceEventType.Error);
                        currentNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                        pkgDownload.StatusMessage = pkgDownload.Name + " cannot be downloaded due to missing download link or local download path.";
                    }

                    // The tooltip text is the package's StatusMessage when a package was resolved.
                    // Otherwise it is the earlier result, which is "Failed" after a not-found
                    // component.
                    if (null != this.updateTvTooltip && null != this.UpdateTvNodeStatus)
                    {
                        result = oldComponent != null ? oldComponent.StatusMessage : result;
                        this.updateTvTooltip(result);
                        this.UpdateTvNodeStatus(currentNodeStatus);
                    }
                    else
                    {
                        this.XmlTvModel.UpdateXmlTreeNodeStatus(compXmlNode, currentNodeStatus, XmlTreeViewFilterTypes.None);
                    }
                }
            }
            catch (System.InvalidOperationException inEx)
            {
                ErrorBase.WriteToLog("User cancelled the download of components. " + inEx.Message);
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Error in downloading  the components. " + ex.Message, TraceEventType.Critical);
            }
            finally
            {
                // Runs after the loop ends normally, breaks or throws, and reports the last
                // processed node again with its last status. If the list was empty, compXmlNode is
                // still null here.
                if (null != this.updateTvTooltip && null != this.UpdateTvNodeStatus)
                {
                    result = oldComponent != null ? oldComponent.StatusMessage : result;
                    this.updateTvTooltip(result);
                    this.UpdateTvNodeStatus(currentNodeStatus);
                }
                else
                {
                    this.XmlTvModel.UpdateXmlTreeNodeStatus(compXmlNode, currentNodeStatus, XmlTreeViewFilterTypes.None);
                }
            }
        }

        /// <summary>
        /// Delegates to the shared manager and answers false when there is no manager;
        /// IsDownloadStopped, Pause and Resume forward the same way.
        /// </summary>
        public bool IsWorkerThreadBusy()
        {
            if (null != this.downloadManagerBase)
            {
                return this.downloadManagerBase.IsWorkerThreadBusy();
            }

            return false;
        }

        public bool IsDownloadStopped()
        {
            if (null != this.downloadManagerBase)
            {
                return this.downloadManagerBase.IsDownloadStopped();
            }

            return false;
        }

        public void Pause()
        {
            if (null != this.downloadManagerBase)
            {
                this.downloadManagerBase.Pause();
            }
        }

        public void Resume()
        {
            if (null != this.downloadManagerBase)
            {
                this.downloadManagerBase.Resume();
            }
        }

        /// <summary>
        /// Writes one log entry for the finished file, named from the current component's link,
        /// with its status, message, downloaded size and actual size. The entry's parts are joined
        /// without separators.
        /// </summary>
        private void downloadManagerBase_OnDownloadCompleted(object sender, DownloadCompleteEventArgs e)
        {
            string downloadedFileName = Path.GetFileName(this.compDownloadLink);

            StringBuilder errMsg = new StringBuilder();
            errMsg.Append(string.Format(CultureInfo.CurrentUICulture, "Download of file {0} is {1}. {2}", downloadedFileName, e.Status.ToString(), e.Message)); 
            errMsg.Append(string.Format(CultureInfo.CurrentUICulture, "Download File Name : {0}", downloadedFileName));
            errMsg.Append(string.Format(CultureInfo.CurrentUICulture, "File Downloaded size : {0} bytes", e.DownloadedSize));
            errMsg.Append(string.Format(CultureInfo.CurrentUICulture, "File Actual size : {0} bytes", e.ActualSize));
            ErrorBase.WriteToLog(errMsg.ToString());

            if (null != this.OnStopProgressReported)
            {
                bool isCanceled = e.Status == DownloadStatus.Cancelled;
                string result = string.Empty;
                if (isCanceled)
                {
                    result = e.Status.ToString();
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; the finalizer also reaches Dispose, with false.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        ~DownloadPageModel()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Applies the base footer state first, then enables Cancel so a running download can be
        /// stopped, then notifies listeners with the updated state.
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            base.IsEnableCancelBtn = true;
            if (null != this.OnPageFooterStateChanged)
            {
                this.OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }
        }

        public override void ResetModelDataToDefault()
        {
        }

        /// <summary>
        /// Builds the node list only when none has been assigned yet, so a list set beforehand
        /// through the internal setter is kept. Uninstallation reads the XML of the previous page,
        /// which must be exactly an UninstallationPageModel. Any other case with a previous page
        /// reads the checked options of the nearest OptionsPageModel.
        /// </summary>
        public override void PrepareModelDataInSilentMode()
        {
            if (this.PreviousModel != null && this.CompXmlModelNodeList == null && this.WzdWorkflowType == WizardWorkflowTypes.Uninstallation && this.PreviousModel.GetType() == typeof(UninstallationPageModel))
            {
                var prevModel = this.PreviousModel;
                UninstallationPageModel uninstallModel = (UninstallationPageModel)prevModel;
                if (null == this.XmlTvModel)
                {
                    this.XmlTvModel = new XmlTreeModel();
                }

                this.XmlTvModel.LoadFromXmlData(uninstallModel.OutputXmlData);

                // Only component nodes are collected; the remaining nodes of the loaded tree are
                // not downloaded.
                IList<IXmlTreeModelNode> nodeToUninstall = this.XmlTvModel.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode));
                this.CompXmlModelNodeList = nodeToUninstall;
            }
            else if (this.PreviousModel != null && this.CompXmlModelNodeList == null)
            {
                var prevModel = this.FindPreviousPageModel(typeof(OptionsPageModel));
                OptionsPageModel basicInstallModel = (OptionsPageModel)prevModel;
                if (null == this.XmlTvModel)
                {
                    this.XmlTvModel = new XmlTreeModel();
                }

                this.XmlTvModel.LoadFromXmlData(basicInstallModel.CheckedOptionsXmlData);

                IList<IXmlTreeModelNode> nodeForFreshInstall = this.XmlTvModel.FindAllXmlTreeModelNodes(typeof(CompXmlTreeModelNode));
                this.CompXmlModelNodeList = nodeForFreshInstall;
            }

            // Stops with the download error message when neither branch produced a list, which
            // includes the case with no previous page.
            ErrorBase.Require(this.CompXmlModelNodeList != null, Resources.Error_Msg_CompDownload);
            
            if (!CommandLineArgument.Instance.IsInstallationSilent)
            {
                // Handlers are attached before StartWorkerThread so the worker's start event finds
                // DownloadComponents subscribed.
                this.downloadManagerBase.OnDownloadOnWorkerThreadStarted += new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
                this.downloadManagerBase.OnDownloadOnWorkerThreadCompleted += new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);
                this.downloadManagerBase.OnDownloadCompleted += new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);
                this.downloadManagerBase.OnDownloadProgressChanged += new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);
                this.downloadManagerBase.StartWorkerThread();
            }
            else
            {
                // The silent path runs synchronously with no event args and saves the XML only
                // after every component has been tried.
                this.DownloadComponents(null);
                this.SaveDownloadXmlData();
            }
        }

        private void downloadManagerBase_OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // A size of zero becomes an empty string, so the view gets a blank value rather than
            // "0" until the size is known.
            string receivedSize = e.ReceivedSize != 0 ? e.ReceivedSize.ToString() : string.Empty;
            string totalSize = e.TotalSize != 0 ? e.TotalSize.ToString() : string.Empty;
            this.OnDownloadFileStatus(receivedSize, totalSize);
        }

        private void downloadManagerBase_OnDownloadOnWorkerThreadStarted(object sender, DoWorkEventArgs e)
        {
            this.DownloadComponents(e);
        }

        private void downloadManagerBase_OnDownloadOnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string result = string.Empty;
            string errorMessage = string.Empty;
            bool isCanceled = false;

            try
            {
                // On the standard RunWorkerCompletedEventArgs, reading Result throws
                // InvalidOperationException when the work was cancelled, and
                // TargetInvocationException when it failed. The cancelled case is caught below as
                // a cancellation with the exception text as result. The failed case lands in the
                // general catch, so the wrapper's message is reported instead of e.Error's.
                result = e.Result != null ? e.Result.ToString() : string.Empty;
                errorMessage = e.Error != null ? e.Error.Message : string.Empty;
                isCanceled = e.Cancelled;
            }
            catch (InvalidOperationException ex)
            {
                isCanceled = true;
                result = ex.Message;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // Reports error text, cancel flag and result to the view in one call; nothing is
            // reported when no handler is assigned.
            if (null != this.OnStopProgressReported)
            {
                this.OnStopProgressReported(errorMessage, isCanceled, result);
            }
        }

        /// <summary>
        /// Called only from the silent path, after DownloadComponents(null). It saves the tree,
        /// then copies the saved XML text and file path into the output properties read by later
        /// pages.
        /// </summary>
        private void SaveDownloadXmlData()
        {
            this.XmlTvModel.SaveAsXmlRawData();
            this.OutputXmlData = this.XmlTvModel.OptionSetXmlInfo.Tag.ToString();
            this.OutputXmlFullFilePath = this.XmlTvModel.OutputXmlFileFullPath;
        }

        /// <summary>
        /// Tries auto-detection first. On success only the proxy address is set on the manager. A
        /// connection failure or unknown exception opens the manual dialog. Any other status leaves
        /// the manager unchanged.
        /// </summary>
        private void ConfigureProxyToDownloadPackages(string pkgDownloadLink)
        {
            ErrorBase.WriteToLog("Initializing Proxy configuration settings to downlaod packages.");
            ProxyConfigurationForm proxyConfigFrm = new ProxyConfigurationForm(pkgDownloadLink);
            proxyConfigFrm.AutoDetectProxySettings();
            if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.ConfiguredSuccessfully)
            {
                ErrorBase.WriteToLog("Proxy configuration thruogh auto detect settings is successfull.");
                this.downloadManagerBase.DownloadMgrWebProxyAddress = proxyConfigFrm.GetProxyAddressConfigured;
            }
            else if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.ConnectionFailed || proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.UnKnownException)
            {
                ErrorBase.WriteToLog("Proxy configuration thruogh auto detect settings is failed.");
                ErrorBase.WriteToLog("Displaying configuration form to the User to set the configuration manually by the User.");
                this.ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
            }
        }

        /// <summary>
        /// Shows the dialog again each time the user confirms with OK and the manual settings still
        /// fail. A successful OK sets both address and port on the manager. Cancel sets
        /// isProxySettingsCancelled, which the retry loop checks at its next attempt. Any other
        /// dialog result returns without changes.
        /// </summary>
        private void ShowManualProxyConfigRecursiveWhenFailed(ProxyConfigurationForm proxyConfigFrm)
        {
            if (proxyConfigFrm != null)
            {
                proxyConfigFrm.ShowDialog();
                if (proxyConfigFrm.FormDialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    ErrorBase.WriteToLog("Proxy configuration thruogh auto detect settings is failed.");
                    ErrorBase.WriteToLog("Displaying configuration form to the User to set the configuration manually by the User.");
                    if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.ConfiguredSuccessfully)
                    {
                        ErrorBase.WriteToLog("Proxy configuration thruogh manual settings is passed.");
                        this.downloadManagerBase.DownloadMgrWebProxyAddress = proxyConfigFrm.GetProxyAddressConfigured;
                        this.downloadManagerBase.DownloadMgrWebProxyPortAddress = proxyConfigFrm.GetProxyPortAddress;
                    }
                    else if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.ConnectionFailed || proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.UnKnownException)
                    {
                        ErrorBase.WriteToLog("Proxy configuration thruogh manual settings is failed.");
                        this.ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
                    }
                }
                else if (proxyConfigFrm.FormDialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    this.isProxySettingsCancelled = true;
                    ErrorBase.WriteToLog("Proxy configuration thruogh manual settings is cancelled by the user.");
                }
            }
        }
    }
}
