/*
 * Downloads the selected components, verifies each package's signature and extracts it, as a
 * three-stage pipeline. DownloadComponents, or PushComponents in the None workflow, runs when the
 * download manager's worker starts and queues each ready component for integrity checking,
 * starting IntegrityCheckerTask on the first one. DoIntegrityCheck passes verified components to
 * the extraction queue and starts ExtractionTask, which extracts them into a fresh folder. Each
 * stage ends when the previous stage's completion flag is set and its queue is empty, or when the
 * shared cancellation token fires. PrepareModelDataInSilentMode must run first, because it creates
 * the queues and tasks and builds the component list.
 */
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
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
  /// <summary>
  /// Model for Download,Integrity check and Extraction page
  /// </summary>
  [WizardPageView(typeof(View.DownloadIntegrityExtractPageView))]
  public class DownloadIntegrityExtractModel : ProxyDialogModel, IDisposable
  {
    #region members

    /// <summary>
    /// Invoked before every download attempt with the component name and the download manager's
    /// current ErrorDescription, so the view can ask for proxy login details.
    /// </summary>
    public delegate void ShowProxyLoginViewRequestHandler(String compName, string errorDescription);

    public delegate void RequestCancel();
    public delegate void UpdateStatus(string treeViewUpdateMessage);
    public delegate void UpdateDownloadFileStatus(string receivedSize, string totalSize);
    public delegate void UpdateTreeViewNodeStatus(XmlTreeModelNodeStatusTypes currentNodeStatus);
    /// <summary>
    /// Invoked from the worker-completed handler with the error text, the cancel flag and the
    /// result text read from RunWorkerCompletedEventArgs.
    /// </summary>
    public delegate void StopReportingProgress(string errorMessage, bool isCanceled, string result);
    /// <summary>
    /// The bool is passed as true when downloads are done and the page is waiting for integrity and
    /// extraction, and as false when it is waiting because components failed to download.
    /// </summary>
    public delegate void UpdateProgressBar(string statusMsg, bool isAllCompDownloaded);

    public delegate void UpdateProgressBarStatus(bool isPaused);

    public delegate void TreeViewUpdateRequestEventHandler(IXmlTreeModelNode compXmlNode);
    public delegate void UpdateTreeNodeStatus(IXmlTreeModelNode compXmlNode, XmlTreeModelNodeStatusTypes currentNodeStatus);

    /// <summary>
    /// Hash key of the component currently being downloaded. It is trimmed, is empty when the
    /// component has none, and is passed to the download manager with the link.
    /// </summary>
    private string compDownloadHashKey;

    /// <summary>
    /// Non-generic queues holding IXmlTreeModelNode objects. They are created in
    /// PrepareModelDataInSilentMode, and every enqueue, dequeue and count check goes through
    /// integrityQueueLocker or extractionQueueLocker, because producer and consumer run on
    /// different threads.
    /// </summary>
    Queue ComponentsToBeCheckedForIntegrity;
    Queue ComponentsToBeExtracted;

    /// <summary>
    /// Static, so every instance shares one source. SetupProgressCompleted disposes it and creates
    /// a new one, because a source that has been cancelled cannot be reset.
    /// </summary>
    private static CancellationTokenSource ExtractionIntegrityCancelSource = new CancellationTokenSource();
    /// <summary>
    /// Set to true by the integrity or extraction loop when a package fails or the loop throws.
    /// They are exposed through the two properties below.
    /// </summary>
    bool isExtractionCanceled, isIntegrityCheckCanceled;
    Task IntegrityCheckerTask;
    Task ExtractionTask;
    /// <summary>
    /// Callbacks the view supplies to update tree nodes, tooltips and the progress bar from the
    /// download and background threads.
    /// </summary>
    public UpdateTreeViewNodeStatus UpdateTvNodeStatus;
    public UpdateTreeNodeStatus UpdateTreeViewNodeStatusByNode;
    public UpdateProgressBar UpdateProgressBarByStyle;
    public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;
    public ShowProxyLoginViewRequestHandler OnProxyLoginViewRequested;
    public UpdateStatus updateTvTooltip;

    public StopReportingProgress OnStopProgressReported;

    public UpdateDownloadFileStatus OnDownloadFileStatus;

    /// <summary>
    /// Invoked when either background loop throws, so the page can cancel the whole setup.
    /// </summary>
    public RequestCancel RequestCancelDueToIntegrityExtractionAborted;
    public bool IsExtractionCanceled
    {
      get { return isExtractionCanceled; }
      set { isExtractionCanceled = value; }
    }
    public bool IsIntegrityCheckCanceled
    {
      get { return isIntegrityCheckCanceled; }
      set { isIntegrityCheckCanceled = value; }
    }
    #endregion // members


    #region Constructor

    /// <summary>
    /// Starts as the download page with all restart and abort flags cleared, then loads any proxy
    /// configuration the user has set.
    /// </summary>
    public DownloadIntegrityExtractModel(WizardWorkflowTypes workflowType)
      : base(workflowType)
    {
      /// By Default to Download page
      PageTitle = Resources.AB_Download_Page;
      IsDownloadPage = true;
      this.IsSetupReqRestartOnFinish = false;
      this.IsSetupReqForceRestart = false;
      this.IsSetupProcessAborted = false;
      this.IsInstallationStarted = false;
      GetProxyConfigIfSetByUser();
    }

    #endregion Constructor

    #region Properties
    public string OutputXmlFullFilePath { get; set; } // write to this path while saving Xml Data

    public string OutputXmlData { get; set; }

    public event EventHandler OnSetupProgressCompleted;

    public event EventHandler OnSetupProgressPaused;

    /// <summary>
    /// Outside the UnInstallation workflow this keeps whatever value was set from outside. In
    /// UnInstallation, DownloadComponents recomputes it for each component.
    /// </summary>
    public bool SkipDownloadIfCompInstalled { get; set; }

    /// <summary>
    /// Set by the silent-mode low-disk path. SetupProgressCompleted reads it to decide between
    /// offering a retry and reporting completion.
    /// </summary>
    public bool IsCancelRequested { get; set; }

    /// <summary>
    /// List of checked options nodes
    /// </summary>
    public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; internal set; }
   
    public string CurrentDownloadedFileSize { get; private set; }

    public string ActualFileSizeOnServer { get; set; }

    public XmlTreeModel XmlTvModel { get; set; }
    #endregion properties

    #region Events

    /// <summary>
    /// When some components are not Success and no cancel was requested, this prepares for a retry
    /// instead of raising OnSetupProgressCompleted: it clears the task-started and completion
    /// flags, replaces the cancellation source and token, detaches the download manager handlers,
    /// and shows the retry footer.
    /// </summary>
    public void SetupProgressCompleted()
    {
      if (OnSetupProgressCompleted != null)
      {
        IList<IXmlTreeModelNode> failedComponentsToDownload = GetFailedComponentsList();
        if ((!IsCancelRequested) && (failedComponentsToDownload != null && failedComponentsToDownload.Count > 0))
        {
          integrityTaskStarted = false;
          extractionTaskStarted = false;
          // The old source may already be cancelled, so a new source and token are needed before
          // the loops can poll it again.
          ExtractionIntegrityCancelSource.Dispose();
          ExtractionIntegrityCancelSource = new CancellationTokenSource();
          ExtractionIntegrityCancelToken = ExtractionIntegrityCancelSource.Token;
          DownloadPackagesCompleted = false;
          IntegrityCheckCompleted = false;
          // Detaching here keeps the handlers from being attached twice if
          // PrepareModelDataInSilentMode subscribes again.
          downloadManagerBase.OnDownloadOnWorkerThreadStarted -=
        new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
          downloadManagerBase.OnDownloadOnWorkerThreadCompleted -= 
            new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);
          downloadManagerBase.OnDownloadCompleted -=
            new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);
          downloadManagerBase.OnDownloadProgressChanged -=
             new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);
          UpdateProgressBarByStyle(Properties.Resources.Waiting_Msg_ComponentsFailedToDownload, false);
          SetPageFooterBehavior();
          Utility.BringRunningAppToFront(System.Diagnostics.Process.GetCurrentProcess());
        }
        else
        {
          // Reached when nothing failed or when a cancel was requested.
          OnSetupProgressCompleted(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Method to get list of components whose status is not successfully completed.
    /// </summary>
    /// <returns> list of XmlTreeModelNode </returns>
    private IList<IXmlTreeModelNode> GetFailedComponentsList()
    {
      // Any status other than Success counts, including NotStarted and Running. A side effect is
      // setting IsInstallationPageSkipped when the setup was aborted or any component is listed. A
      // null node list gives an empty list.
      var components = CompXmlModelNodeList;
      IList<IXmlTreeModelNode> failedComponentsToDownload = 
        components != null ? components.ToList().FindAll(comp => comp.Status != XmlTreeModelNodeStatusTypes.Success) : new List<IXmlTreeModelNode>();
      IsInstallationPageSkipped = IsSetupProcessAborted || (failedComponentsToDownload != null && failedComponentsToDownload.Count > 0);
     
      return failedComponentsToDownload;
    }

    #endregion Events


    #region Methods

    /// <summary>
    /// Marks the installation page as skipped before telling listeners that the setup was paused.
    /// </summary>
    public void PauseSetupRunningProcess()
    {
      IsInstallationPageSkipped = true;
      if (OnSetupProgressPaused != null)
      {
        OnSetupProgressPaused(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Each component gets at most three download attempts per pass (i = 0, 1, 2).
    /// </summary>
    readonly int attemptsToDownloadComp = 3;
    int attemptsTriedToDownloadComp = 0;
    /// <summary>
    /// Captured once, when the instance is constructed, from InstallerDataMgr's package scope path.
    /// </summary>
    private string compDownloadPath = InstallerDataMgr.Instance.PackageScopePath;
    private DownloadStatus status = default(DownloadStatus);
    /// <summary>
    /// ComponentsList is the list worked on in the current pass. FailedComponentsList collects
    /// components whose attempts all ended without success, and the next call to DownloadComponents
    /// retries only those.
    /// </summary>
    IList<IXmlTreeModelNode> ComponentsList = null;
    IList<IXmlTreeModelNode> FailedComponentsList = null;

    /// <summary>
    /// Method to download the thirdparty components selected by user through downloadmanager
    /// </summary>
    public void DownloadComponents(DoWorkEventArgs e)
    {
      int numberOfComponentsQueuedToIntegrity = 0, numberOfComponentsPresent = 0;
      IXmlTreeModelNode compToDownloadNode = null;
      IInstallerComponent actualComponent = null;
      string compStatusMessage = string.Empty ;

      try
      {
        //Find uninstall page and find if complete uninstall has completed or not.
        AbstractPageModel uninstallPage = FindPreviousPageModel(typeof(UninstallationPageModel));
        if (uninstallPage != null)
        {
          isUninstalledBeforeinstalled = (uninstallPage as UninstallationPageModel).IsInstallationAfterUninstallAll;
        }

        //Code added for download failed components first
        if(FailedComponentsList != null)
        {
           // A retry pass works only on the previous failures and clears the list, so this pass
           // collects its own failures from scratch.
           ComponentsList = FailedComponentsList;
           FailedComponentsList = null;
        }
        else
        {
          ComponentsList = CompXmlModelNodeList;
        }
        foreach (IXmlTreeModelNode component in ComponentsList)
        {
          // Once the download manager reports a cancel, the remaining components are not
          // processed. In silent mode e is passed as null.
          if (downloadManagerBase != null && downloadManagerBase.IsDownloadCanceled)
          {
            e.Cancel = true;
            break;
          }
          compToDownloadNode = component;
          // The component document is looked up in the package cache first and then in the list of
          // all distributed components. A null document leads to the Failed branch further down.
          IInstallerComponent componentDocument = PackageDescriptionXmlCache.GetComponentDocument(component.ID, component.Version, component.IsExactMatch);
          if (componentDocument == null)
          {
            componentDocument = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.ID, component.Version, component.IsExactMatch);
          }
          actualComponent = componentDocument;
          // A missing document or link gives an empty string, which skips the download branch
          // below.
          ComponentDownloadLink = componentDocument != null ? componentDocument.DownloadComponentLink : string.Empty;
          compDownloadHashKey = componentDocument != null && !string.IsNullOrEmpty(componentDocument.DownloadComponentHashKey) ? componentDocument.DownloadComponentHashKey.Trim() : string.Empty;
          if (OnTreeViewUpdateRequested != null)
          {
            OnTreeViewUpdateRequested(component);
          }
          // A download needs both a link and a local folder. The folder is created on demand.
          if (!string.IsNullOrEmpty(ComponentDownloadLink) && !string.IsNullOrEmpty(compDownloadPath))
          {
            if (!Directory.Exists(compDownloadPath))
            {
              Directory.CreateDirectory(compDownloadPath);
            }
            status = DownloadStatus.DownloadStarted;
            int i = 0;
            if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
            {
              // Example: in UnInstallation, an AlreadyInstalled component with no earlier
              // uninstall-all sets the flag, so the first loop pass marks it Success and leaves
              // without downloading.
              SkipDownloadIfCompInstalled = componentDocument != null && componentDocument.CompInstallStatus == InstallStatus.AlreadyInstalled && !isUninstalledBeforeinstalled ; // this flag decides if the download is required or not for the current component
            }
            // Retries until a branch below breaks out. Example: DownloadFailed, DownloadFailed,
            // DownloadCompleted ends on the third attempt as Success. Three DownloadFailed results
            // end with the component in FailedComponentsList.
            while (i != attemptsToDownloadComp)
            {
              attemptsTriedToDownloadComp = i;
              Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Initializing download of {1}.", i, componentDocument.Name));
              // After a cancel no Download call is made, but the status is still read below from
              // the manager's last result.
              if (downloadManagerBase != null && downloadManagerBase.IsDownloadCanceled)
              {
                e.Cancel = true;
              }
              else
              {
                if (SkipDownloadIfCompInstalled)
                {
                  Log.Detailed.LogInformation("User has not selected to copy data for offline installation. So preventing download of component {0} {1} V{2}, as the component is already installed.", componentDocument.Name, componentDocument.Id, componentDocument.Version);
                  CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Success;
                  componentDocument.StatusMessage = componentDocument.Name + " is already installed so skipping download as user is not intended to take offline copy to install offline. ."; //for integrtiy and extractio
                  numberOfComponentsPresent++;
                  if (UpdateTreeViewNodeStatusByNode != null)
                    UpdateTreeViewNodeStatusByNode(compToDownloadNode, XmlTreeModelNodeStatusTypes.Success);
                  break;
                }
              
                // The proxy-cancel checks apply only when the status left by the previous attempt
                // or component is not Success. They end the component's attempts as Failed.
                if (IsProxySettingsCancelled && CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Success)
                {
                  ///User do not want to enter Proxy settings. Abort installation process
                  Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Proxy configuration required is cancelled by the user.", i));
                  CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                  componentDocument.StatusMessage = componentDocument.Name + " Proxy configuration required is cancelled by the user.."; //for integrtiy and extractio
                  break;
                }

                if (IsProxyAuthenticationCancelled && CurrentComponentStatus != XmlTreeModelNodeStatusTypes.Success)
                {
                  ///User do not want to enter Proxy authenticatin details. Abort installation process
                  Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} : Login details required to authenticate proxy server is cancelled by the user.", i));
                  CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                  componentDocument.StatusMessage = componentDocument.Name + " Login details required to authenticate proxy server is cancelled by the user.."; //for integrtiy and extractio
                  break;
                }

                // Raised before every attempt, not only after a proxy failure, with the manager's
                // last error description.
                if (OnProxyLoginViewRequested != null)
                {
                  OnProxyLoginViewRequested(componentDocument.Name, downloadManagerBase.ErrorDescription);
                }
                // The proxy error flags are cleared before each attempt so that only this
                // attempt's result can set them again.
                IsProxyConfigExceptionOccurred = false;
                IsProxyConfigLoginExcepOccurred = false;
                downloadManagerBase.Download(e, ComponentDownloadLink, compDownloadPath, compDownloadHashKey);
              }
              // The manager's status after the attempt decides the branch. Completed,
              // AlreadyDownloaded and DownloadCanceled leave the loop; every other status falls
              // through to i++ and another attempt.
              status = downloadManagerBase.FileDownloadStatus;

              if (status == DownloadStatus.DownloadCompleted)
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of {1} is completed.", i, componentDocument.Name));
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Success;
                componentDocument.StatusMessage = componentDocument.Name + " downloaded successfully.";
                if (updateTvTooltip != null && UpdateTvNodeStatus != null)
                {
                  compStatusMessage = actualComponent != null ? actualComponent.StatusMessage : compStatusMessage;
                  updateTvTooltip(compStatusMessage);
                  UpdateTvNodeStatus(CurrentComponentStatus);
                }
               
                // Queued under the lock because DoIntegrityCheck dequeues on its own task.
                lock (integrityQueueLocker)
                {
                  ComponentsToBeCheckedForIntegrity.Enqueue(component);
                  numberOfComponentsQueuedToIntegrity++;
                }
                
                // Integrity checking and extraction start only in workflows that install packages;
                // DownloadOffline and OfflineInstallationForAdvancedMode just download.
                if (!integrityTaskStarted && WzdWorkflowType != WizardWorkflowTypes.DownloadOffline && WzdWorkflowType != WizardWorkflowTypes.OfflineInstallationForAdvancedMode)
                {
                  IntegrityCheckerTask.Start();
                  integrityTaskStarted = true;
                }

                break;
              }
              else if (status == DownloadStatus.AlreadyDownloaded)
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is already downloaded.", i,
                  componentDocument.Name));
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Success;
                componentDocument.StatusMessage = componentDocument.Name + " is already downloaded.";
                if (updateTvTooltip != null && UpdateTvNodeStatus != null)
                {
                  compStatusMessage = actualComponent != null ? actualComponent.StatusMessage : compStatusMessage;
                  updateTvTooltip(compStatusMessage);
                  UpdateTvNodeStatus(CurrentComponentStatus);
                }

                lock (integrityQueueLocker)
                {
                  ComponentsToBeCheckedForIntegrity.Enqueue(component);
                  numberOfComponentsQueuedToIntegrity++;
                }

                if (!integrityTaskStarted && WzdWorkflowType != WizardWorkflowTypes.DownloadOffline && WzdWorkflowType != WizardWorkflowTypes.OfflineInstallationForAdvancedMode)
                {
                  IntegrityCheckerTask.Start();
                  integrityTaskStarted = true;
                }
                break;
              }
              else if (status == DownloadStatus.DownloadCanceled)
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Download of Component {1} is cancelled by the user.", i,
                  componentDocument.Name));
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                componentDocument.StatusMessage = componentDocument.Name + " download is cancelled by the user..";
                // A cancelled download is not retried. It still ends up in FailedComponentsList.
                break;
              }
              else if (status == DownloadStatus.ProxyConfigurationRequired)
              {
                Log.Detailed.LogInformation("Attemp #{0} : Proxy configuration required to download component {1}.",
                  attemptsTriedToDownloadComp, componentDocument.Name);
                // Proxy and authentication failures set the flags and let the loop try again.
                IsProxyConfigExceptionOccurred = true;
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                componentDocument.StatusMessage = "Proxy configuration required for  the component " + componentDocument.Name;
              }
              else if (status == DownloadStatus.ProxyAuthenticationRequired || status == DownloadStatus.ServerAuthenticationRequired)
              {
                Log.Detailed.LogInformation("Attemp #{0} : Proxy authentication required to download component {1}.",
                 attemptsTriedToDownloadComp, componentDocument.Name);
                IsProxyConfigExceptionOccurred = true;
                IsProxyConfigLoginExcepOccurred = true;
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                componentDocument.StatusMessage = "Proxy authentication required for the component " + componentDocument.Name;
              }
              else if (status == DownloadStatus.Unknown)
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is unknown.", i,
                  componentDocument.Name));
                // An Unknown status marks the node NotStarted rather than Failed and retries.
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.NotStarted;
                componentDocument.StatusMessage = componentDocument.Name + " is not yet started downloading.";
              }
              else if(status == DownloadStatus.DownloadFailed)
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download. Status is {2}", i,
                  componentDocument.Name, status.ToString()), TraceEventType.Error);
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                componentDocument.StatusMessage = string.Format(Resources.Msg_DownloadFailed, componentDocument.Name);
              }
              else
              {
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Status of Component {1} is {2}.", i,
                  componentDocument.Name, status.ToString()));
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Attemp #{0} :  Component {1} is failed to download.", i,
                  componentDocument.Name), TraceEventType.Error);
                // Any other status is treated as a failed download and also flags a proxy
                // configuration problem.
                IsProxyConfigExceptionOccurred = true;
                CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed; ;
                componentDocument.StatusMessage = string.Format(Resources.Msg_DownloadFailed, componentDocument.Name);
              }

              i++;
            }

            // Only components that reached the download branch can be recorded here. Components
            // with no document or link are marked Failed but are not added.
            if (status != DownloadStatus.DownloadCompleted && status != DownloadStatus.AlreadyDownloaded)
            {
              if (FailedComponentsList == null) FailedComponentsList = new List<IXmlTreeModelNode>();
              FailedComponentsList.Add(component);
            }
          }
          else if (componentDocument == null)
          {
            // CurrentComponentStatus is shared across components, so it must be set here;
            // otherwise the previous component's status would be reported.
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Component is not found in PackageDescriptionXmlCache.", component.Name));
            CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
            compStatusMessage = "Failed";
          }
          else
          {
            Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture, "Either Component {0} download link or path where component to be downloaded is not provided.", component.Name));
            CurrentComponentStatus = XmlTreeModelNodeStatusTypes.Failed;
            componentDocument.StatusMessage = componentDocument.Name + " cannot be downloaded due to missing download link or local download path.";

          }

          // Success nodes were already updated inside the retry loop, so only non-success statuses
          // are pushed here. Any Failed component cancels the integrity and extraction tasks,
          // which stops the pipeline for components already queued.
          if (updateTvTooltip != null && UpdateTvNodeStatus != null)
          {
            compStatusMessage = actualComponent != null ? actualComponent.StatusMessage : compStatusMessage;
            updateTvTooltip(compStatusMessage);
            if (!(CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Success))
              UpdateTvNodeStatus(CurrentComponentStatus);
            if (CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Failed)
            {
               CancelExtractionIntegrityTask();          
            }

          }
          else
          {
            if (!(CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Success))
            {
              XmlTvModel.UpdateXmlTreeNodeStatus(compToDownloadNode, CurrentComponentStatus);
            }
            if (CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Failed)
            {
              CancelExtractionIntegrityTask();
            }
          }
        }
      }
      catch (InvalidOperationException invalidOpEx)
      {
        Log.Detailed.LogInformation("User cancelled the download of components. {0}", invalidOpEx.Message);
      }
      catch (Exception ex)
      {
        Log.Detailed.LogCritical(ex, "Error in downloading  the components. {0}", ex.Message);
      }
      finally
      {
        // The flag is set in finally, after every enqueue, so DoIntegrityCheck can end once its
        // queue is empty even when the loop ended early or threw.
        lock (flagsReaderLocker)
        {
          DownloadPackagesCompleted = true;
        }
        // Reports the last component's final status. Without view callbacks the tree model is
        // updated directly with the last processed node.
        if (updateTvTooltip != null && UpdateTvNodeStatus != null)
        {
          compStatusMessage = actualComponent != null ? actualComponent.StatusMessage : compStatusMessage;
          updateTvTooltip(compStatusMessage);
          if (!(CurrentComponentStatus == XmlTreeModelNodeStatusTypes.Success))
            UpdateTvNodeStatus(CurrentComponentStatus);
        }
        else
        XmlTvModel.UpdateXmlTreeNodeStatus(compToDownloadNode, CurrentComponentStatus);
      }
    }

    /// <summary>
    /// For PUSH and Software Distribution download
    /// </summary>
    public void PushComponents(CancelEventArgs e)
    {     

      // Pushes every listed component straight into the integrity queue without downloading it.
      // Unlike DownloadComponents, this path starts the integrity task without checking the
      // workflow type.
      AbstractPageModel uninstallPage = FindPreviousPageModel(typeof(UninstallationPageModel));
      if (uninstallPage != null)
      {
        isUninstalledBeforeinstalled = (uninstallPage as UninstallationPageModel).IsInstallationAfterUninstallAll;
      }

      int numberOfComponentsChecked = 0;
      try
      {
        foreach (IXmlTreeModelNode component in CompXmlModelNodeList)
        {
          // A cancel stops queuing further components and marks the worker as cancelled.
          if (downloadManagerBase != null && downloadManagerBase.IsDownloadCanceled)
          {
            e.Cancel = true;
            break;
          }
         
          lock (integrityQueueLocker)
          {
            ComponentsToBeCheckedForIntegrity.Enqueue(component);
            numberOfComponentsChecked++;
          }
          if (!integrityTaskStarted)
          {
            IntegrityCheckerTask.Start();
            integrityTaskStarted = true;
          }
        }
      }
      catch (InvalidOperationException invalidOpEx)
      {
        Log.Detailed.LogInformation("User cancelled action. {0}", invalidOpEx.Message);
      }
      catch (Exception ex)
      {
        Log.Detailed.LogCritical(ex, "Error in downloading  the components. " + ex.Message);
      }
      finally
      {
        // Completion is signalled only when every component was queued. If the loop stopped early,
        // the integrity loop can end only through the cancellation token.
        if(numberOfComponentsChecked == CompXmlModelNodeList.Count)
        {
          DownloadPackagesCompleted = true;
        }
      }    
    }
    /// <summary>
    /// These four members pass through to the download manager and do nothing, or return false,
    /// when it is null.
    /// </summary>
    public bool IsWorkerThreadBusy()
    {
      if (downloadManagerBase != null)
      {
        return downloadManagerBase.IsWorkerThreadBusy();
      }
      return false;
    }

    public bool IsDownloadStopped()
    {
      if (downloadManagerBase != null)
      {
        return downloadManagerBase.IsDownloadStopped();
      }
      return false;
    }

    public void Pause()
    {
      if (downloadManagerBase != null)
      {
        downloadManagerBase.Pause();
      }
    }

    public void Resume()
    {
      if (downloadManagerBase != null)
      {
        downloadManagerBase.Resume();
      }
    }

    /// <summary>
    /// Logs the result of one file download, taking the file name from the last segment of the
    /// current component's link.
    /// </summary>
    void downloadManagerBase_OnDownloadCompleted(object sender, DownloadCompleteEventArgs e)
    {

      string filename = Path.GetFileName(ComponentDownloadLink);
      StringBuilder downloadDetails = new StringBuilder();
      Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Download of file {0} is {1}. ", filename, e.Status.ToString()));
      downloadDetails.Append(string.Format(CultureInfo.CurrentUICulture, "Download File Status : {0}. ", e.Message));
      downloadDetails.Append(string.Format(CultureInfo.CurrentUICulture, "Download File Name : {0}. ", filename));
      downloadDetails.Append(string.Format(CultureInfo.CurrentUICulture, "Downloaded File size : {0} bytes. ", e.DownloadedSize));
      downloadDetails.Append(string.Format(CultureInfo.CurrentUICulture, "File Actual size : {0} bytes. ", e.ActualSize));
      Log.Detailed.LogInformation(downloadDetails.ToString());
    }

    #endregion Methods

    #region IDisposable Members

    /// <summary>
    /// Standard dispose pattern: Dispose(true) followed by finalizer suppression, with the
    /// finalizer calling Dispose(false).
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
      }
    }

    ~DownloadIntegrityExtractModel()
    {
      Dispose(false);
    }

    #endregion IDisposable Members
     
    #region Private
   

    /// <summary>
    /// Returns 0 when the package verified or was skipped because it is installed, 1 when the
    /// package file is missing, and -1 when the signature failed or an exception occurred.
    /// DoIntegrityCheck treats any non-zero value as failure.
    /// </summary>
    int CheckntegrityOfComponent(IXmlTreeModelNode compXmlNode)
    {
      string fileToDelete = null;
      try
      {
        bool success = false;
        bool bDownloadedFileExist = true;
        
        IInstallerComponent componentDocument = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
        if(componentDocument == null)
        {
          componentDocument = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
        }

        // An installed component is skipped unless everything was uninstalled first, which matches
        // the checks in DownloadComponents and ExtractPackage.
        if (componentDocument != null && componentDocument.CompInstallStatus == InstallStatus.AlreadyInstalled && !isUninstalledBeforeinstalled)
        {
          Log.Detailed.LogInformation("Skipped Integrity Check of component {0} {1} V{2}, as the component is already installed.", componentDocument.Name, componentDocument.Id, componentDocument.Version);
          return 0;
        }

        // The package is looked for in PackageScopePath under the file name from the last segment
        // of the download link.
        string componentDownloadedPath = componentDocument != null ? Path.GetFileName(componentDocument.DownloadComponentLink) : string.Empty;
        string downloadedFile = string.Empty;
        if (string.IsNullOrEmpty(componentDownloadedPath))
          bDownloadedFileExist = false;
        else
        {
          downloadedFile = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, componentDownloadedPath);
          if (!File.Exists(downloadedFile))
            bDownloadedFileExist = false;
        }

        // A missing package marks the installation as integrity-failed and returns 1 without
        // trying any verification.
        if (!bDownloadedFileExist)
        {
          Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Resources.Error_PkgDownloadCheck, componentDownloadedPath));
          InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
          return 1;
        }
        else
        {
          try
          {
            WriteToLogAsIntegrityTask( "Started verifying certificates.");

            VerifySignResult res = VerifySignResult.None;
            bool runLocalFlow = false;
            // In the None workflow, the local key is used when no certificate has
            // been recorded yet or the last one matches this subject.
            if (WzdWorkflowType == WizardWorkflowTypes.None)
            {
              ///if the engineering certificate is used to sign builds, its corresponding local public key/Certficate must be used to verify signature
              if (VerifySign.LastUsedCertificate == null || VerifySign.LastUsedCertificate.Subject.Equals("CN=DABCertDRAVEVIO"))
              {
                runLocalFlow = true;
              }
              res = VerifySign.VerifySignature(downloadedFile, runLocalFlow); //logs are written in verify sign.
            }
            else
            {
              // With the AV application certificate, the local key is tried first and the end-user
              // key second. Otherwise only the end-user key is used.
              if (VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.AVCertificate)
              {
                res = VerifySign.VerifySignature(downloadedFile, true);
                if (res != VerifySignResult.Valid)
                {
                  ///if verification failed with local key, verify with "end user/build base key"
                  res = VerifySign.VerifySignature(downloadedFile);
                }
              }
              else ///no need to verify with both keys. already we know this will fail
              {
                res = VerifySign.VerifySignature(downloadedFile);
              }
            }
            // keyType is set only from runLocalFlow, so outside the None workflow this log line
            // says End User even when the local key was used.
            string keyType = runLocalFlow ? "Local" : "End User";
            Log.Detailed.LogInformation("Verifying the integrity of AB packages with the {0} Certificate. ", keyType);
            // Only Valid passes. NotSigned, Corrupted and every other result mark the package for
            // deletion.
            if (res == VerifySignResult.Valid)
            {
              success = true;
            }
            else if (VerifySignResult.NotSigned == res)
            {
              success = false;
              fileToDelete = downloadedFile;
              WriteToLogAsIntegrityTask("Package is not signed.");
            }
            else if (VerifySignResult.Corrupted == res)
            {
              success = false;
              fileToDelete = downloadedFile;
              WriteToLogAsIntegrityTask("Package is corrupt.");
            }
            else
            {
              success = false;
              fileToDelete = downloadedFile;
              WriteToLogAsIntegrityTask("Package signature could not be verified");
            }
          }
          catch (Exception exp)
          {
            // An exception during verification also marks the package for deletion and counts as
            // failure.
            WriteToLogAsIntegrityTask(string.Format("Exception during package integrity check", downloadedFile));
            WriteToLogAsIntegrityTask(exp.Message);
            WriteToLogAsIntegrityTask(exp.StackTrace);
            fileToDelete = downloadedFile;
            success = false;
          }
        }

        // A failed check clears IsIntegrityCheckSuccess and sets the global installation status
        // before returning -1.
        if (!success)
        {
          Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture, Resources.Error_PkgIntegrityCheck, downloadedFile));
          IsIntegrityCheckSuccess = false;
          InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
          return -1;
        }
        Thread.Sleep(50);
        WriteToLogAsIntegrityTask("Integrity check of " + compXmlNode.Name + " is success");
        return 0;
      }
      catch (Exception exp)
      {
        Log.Detailed.LogError(exp, "Error while checking the integrity of packages. {0}", exp.Message);
        IsIntegrityCheckSuccess = false;
        InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
      }
      finally
      {
        // Runs on every exit path, so a package that failed verification is removed from the
        // package folder. Deletion uses retries and happens only if the file still exists.
        if (!string.IsNullOrEmpty(fileToDelete))
        {
          Log.Detailed.LogInformation("Deleting package {0}", fileToDelete);
          if (File.Exists(fileToDelete))
            Utility.DeleteFileWithRetry(fileToDelete, false);
        }
      }
      // Reached only after the outer catch, so an unexpected error also returns -1.
      return -1;
    }

    /// <summary>
    /// Consumer loop for the integrity queue. It polls every 50 ms while the queue is empty and
    /// ends when downloads are complete and the queue is drained, or when the cancellation token is
    /// set.
    /// </summary>
    void DoIntegrityCheck()
    {
       object item =null;
      try
      {

        bool isDownloadCompleted = false;
        while (!ExtractionIntegrityCancelToken.IsCancellationRequested)
        {
          // The download flag is read before the queue is checked. DownloadComponents enqueues
          // before it sets the flag, so a true flag followed by an empty queue means nothing more
          // will arrive.
          lock (flagsReaderLocker)
          {
            isDownloadCompleted = DownloadPackagesCompleted;
          }
          lock (integrityQueueLocker)
          {
          
            if (isDownloadCompleted && ComponentsToBeCheckedForIntegrity.Count == 0)
            {
              break;
            }
            if (ComponentsToBeCheckedForIntegrity.Count > 0)
              item = ComponentsToBeCheckedForIntegrity.Dequeue();
            else
            {
              System.Threading.Thread.Sleep(50);
              continue;
            }
          }

          if (item != null)
          {
            IXmlTreeModelNode comp = item as IXmlTreeModelNode;
            WriteToLogAsIntegrityTask("Dequeued component " + comp.Name + " to check integrity.");
            int res = CheckntegrityOfComponent(comp);
            // A verified component moves to the extraction queue. The extraction task is started
            // only once, and not in the DownloadOffline or OfflineInstallationForAdvancedMode
            // workflows.
            if (res == 0)
            {
              WriteToLogAsIntegrityTask("Finished Integrity check of " + comp.Name + " and is success");
              lock (extractionQueueLocker)
              {
                ComponentsToBeExtracted.Enqueue(item);
              }

              if (!extractionTaskStarted && WzdWorkflowType != WizardWorkflowTypes.DownloadOffline && WzdWorkflowType != WizardWorkflowTypes.OfflineInstallationForAdvancedMode)
              {
                ExtractionTask.Start();
                extractionTaskStarted = true;
              }
            }
            else
            {
              // A failure marks the node Failed, skips the installation page, and cancels both
              // loops through the shared token.
              IsInstallationPageSkipped = true;
              if (UpdateTreeViewNodeStatusByNode != null)
              {
                UpdateTreeViewNodeStatusByNode(comp, XmlTreeModelNodeStatusTypes.Failed);
              }
              WriteToLogAsIntegrityTask("Failed while checking integrity of component " + comp.Name);
              isIntegrityCheckCanceled = true;
              CancelExtractionIntegrityTask();
              item = null;
            }
          }
        }
        // Set only on a normal exit from the loop. After cancellation it stays false, and the
        // extraction loop ends through the token instead.
        lock (flagsReaderLocker)
        {
          IntegrityCheckCompleted = true;
        }
      }
      catch (Exception exp)
      {
        // An exception marks the component in progress as Failed and asks the page to cancel
        // through RequestCancelDueToIntegrityExtractionAborted.
        if(item != null && UpdateTreeViewNodeStatusByNode != null)
        UpdateTreeViewNodeStatusByNode((IXmlTreeModelNode)item, XmlTreeModelNodeStatusTypes.Failed);
        isIntegrityCheckCanceled = true;
        WriteToLogAsIntegrityTask("Exception occured while checking integrity task " + exp.Message);
        RequestCancelDueToIntegrityExtractionAborted();
      }
    }

    void WriteToLogAsIntegrityTask(string logMessage)
    {
      Log.Detailed.LogInformation("Integrity Task: {0}", logMessage);
    }

    /// <summary>
    /// Returns 0 on success, for installed components that are skipped, and when the package file
    /// is missing (only logged). Returns -1 when extraction reports missing or extra files or
    /// throws.
    /// </summary>
    private int ExtractPackage(IXmlTreeModelNode compXmlNode, string destinationDirectory)
    {
      string fullPath = destinationDirectory;
      string zipFileName = string.Empty;
      IInstallerComponent componentDocument = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
      if (componentDocument == null)
      {
        componentDocument = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
      }

      if(componentDocument != null && componentDocument.CompInstallStatus == InstallStatus.AlreadyInstalled && !isUninstalledBeforeinstalled)
      {
        return 0;
      }
      string componentDownloadedPath = componentDocument != null ? Path.GetFileName(componentDocument.DownloadComponentLink) : string.Empty;
      try
      {
        zipFileName = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, componentDownloadedPath);
        if (!File.Exists(zipFileName))
        {
          WriteToLogAsExtractionTask(string.Format( "Package {0} does not exist at location {1}.", compXmlNode.Name, InstallerDataMgr.Instance.PackageScopePath));
          return 0;
        }

        WriteToLogAsExtractionTask(string.Format("Initialize Extracting of the package at {0} to the destination {1}", zipFileName, fullPath));
        WriteToLogAsExtractionTask("Started extracting packages " + compXmlNode.Name);

        ///Verify Seal again and extract packages
        VerifySignResult resEx = VerifySign.ExtractFiles(zipFileName, fullPath);
        // VerifySign.ExtractFiles both checks the seal and extracts. Only the two corrupted-file
        // results fail here; any other result counts as success.
        if (resEx == VerifySignResult.CorruptedFilesMissed)
        {
          WriteToLogAsExtractionTask("Package is corrupt. Some files are missing.");
          InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
          return -1;
        }
        else if (resEx == VerifySignResult.CorruptedFilesAdded)
        {
          WriteToLogAsExtractionTask("Package is corrupt. Some additional files have been found.");
          InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
          return -1;
        }
      }
      catch (Exception exp)
      {
        // An exception is logged, passed to HandleException with the package name, and sets the
        // integrity-failed installation status.
        Log.Detailed.LogError(exp, "Extraction of the package at {0} to the destination {1} is failed. " + exp.Message, zipFileName, fullPath); ;
        Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, Resources.Error_ExtractPackages, Path.GetFileNameWithoutExtension(componentDownloadedPath)), exp, true);
        InstallerDataMgr.Instance.InstallationStatus = InstallStatus.PackageIntegrityCheckFailed;
        return -1;
      }
      return 0;
    }

    string packageExtractionFolder = string.Empty;

    /// <summary>
    /// Set by DoExtractionOfPackages to the random folder it creates.
    /// </summary>
    public string PackageExtractionFolder
    {
      get { return packageExtractionFolder; }
      set { packageExtractionFolder = value; }
    }
    /// <summary>
    /// Consumer loop for the extraction queue. It polls every 100 ms and ends when integrity
    /// checking has completed and the queue is empty, or when the cancellation token is set.
    /// </summary>
    void DoExtractionOfPackages()
    {
      object item = null;
      try
      {
        // Each run gets a new randomly named folder under the user's Personal folder.
        string tempfolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetRandomFileName());

        Directory.CreateDirectory(tempfolder);
        packageExtractionFolder = tempfolder;

      
        // Publishing the folder through InstallerDataMgr makes it available outside this model.
        InstallerDataMgr.Instance.PackagesExtractedScopePath = tempfolder;
        
        WriteToLogAsExtractionTask("PackgeExtractionFolder : " + packageExtractionFolder);
        bool isIntegrityCompleted = false;
       
        while (!ExtractionIntegrityCancelToken.IsCancellationRequested)
        {
          
          // The integrity flag is read before the queue lock for the same ordering reason as in
          // DoIntegrityCheck.
          lock (flagsReaderLocker)
          {
            isIntegrityCompleted = IntegrityCheckCompleted;
          }
          lock (extractionQueueLocker)
          {
           
            if (isIntegrityCompleted && ComponentsToBeExtracted.Count == 0)
            {              
              break;
            }
            if (ComponentsToBeExtracted.Count > 0)
              item =  ComponentsToBeExtracted.Dequeue();
            else
            {
              System.Threading.Thread.Sleep(100);
              continue;
            }
          }
          if (item != null)
          {
            IXmlTreeModelNode comp = item as IXmlTreeModelNode;
            WriteToLogAsExtractionTask("Dequeued component " + comp.Name + " to Extract.");
            // Nodes are shown as Running only in the None workflow. Success and Failed are
            // reported in every workflow.
            if (UpdateTreeViewNodeStatusByNode != null && WzdWorkflowType == WizardWorkflowTypes.None)
            {
              UpdateTreeViewNodeStatusByNode(comp, XmlTreeModelNodeStatusTypes.Running);
            }
            int res = ExtractPackage(comp, packageExtractionFolder);
            if (res == 0)
            {
              if (UpdateTreeViewNodeStatusByNode != null)
              {
                UpdateTreeViewNodeStatusByNode(comp, XmlTreeModelNodeStatusTypes.Success);
              }
              WriteToLogAsExtractionTask("Finished Extraction of " + comp.Name + "  is success");
              item = null;
            }

            else
            {
              // A failed extraction skips the installation page and cancels both loops.
              IsInstallationPageSkipped = true;
              if (UpdateTreeViewNodeStatusByNode != null)
              {
                UpdateTreeViewNodeStatusByNode(comp, XmlTreeModelNodeStatusTypes.Failed);
              }
              WriteToLogAsIntegrityTask("Failed while extracting component " + comp.Name);
              isExtractionCanceled = true;
              CancelExtractionIntegrityTask();
            
            }
          }

        }
      }
      catch (Exception exp)
      {
        if(item != null && UpdateTreeViewNodeStatusByNode != null)
         UpdateTreeViewNodeStatusByNode(item as IXmlTreeModelNode, XmlTreeModelNodeStatusTypes.Failed);
        isExtractionCanceled = true;
        WriteToLogAsIntegrityTask("Exception occured while extracting packages " + exp.Message);
        RequestCancelDueToIntegrityExtractionAborted();
      }
      finally
      {
        // Elapsed integrity and extraction time is logged only when isStarted is true.
        if (isStarted)
        {
          integrityExtractionStopwatch.Stop();
          Log.Detailed.LogInformation("The integrity and extraction remaining time after download is TotalMinutes {0}", integrityExtractionStopwatch.Elapsed.TotalMinutes);
          Log.Detailed.LogInformation("The integrity and extraction remaining time after download is TotalSeconds {0}", integrityExtractionStopwatch.Elapsed.TotalSeconds);
        }
      }
    }

    void WriteToLogAsExtractionTask(string logMessage)
    {
      Log.Detailed.LogInformation("Extraction Task: {0}", logMessage);
    }

    /// <summary>
    /// Running nodes are first reset to NotStarted, and then the shared source is cancelled. The
    /// loops check the token only at the top of each pass, so an item already being processed
    /// finishes first.
    /// </summary>
    public void CancelExtractionIntegrityTask()
    {
      ToggleNodeStatusOfTree(XmlTreeModelNodeStatusTypes.Running,XmlTreeModelNodeStatusTypes.NotStarted);
      ExtractionIntegrityCancelSource.Cancel();
    }
    /// <summary>
    /// The started flags guard the single Task.Start allowed per task. The completion flags are the
    /// end-of-input signals for the next stage and are read under flagsReaderLocker.
    /// </summary>
    private bool integrityTaskStarted =  false;
    private bool extractionTaskStarted = false;

    private bool DownloadPackagesCompleted = false;
    private bool IntegrityCheckCompleted = false;
    /// <summary>
    /// Taken from the static source when the instance is created. SetupProgressCompleted replaces
    /// it together with the source.
    /// </summary>
    private CancellationToken ExtractionIntegrityCancelToken = ExtractionIntegrityCancelSource.Token;
    private bool isUninstalledBeforeinstalled = false;

  
    /// <summary>
    /// One lock per queue plus one for the completion flags, so a producer and a consumer never
    /// hold the same queue at once.
    /// </summary>
    object integrityQueueLocker = new object();
    object extractionQueueLocker = new object();
    object flagsReaderLocker = new object();
    
    private Stopwatch integrityExtractionStopwatch = new Stopwatch();
    bool isStarted = false;
   
    
    /// <summary>
    /// To Toggle Status of Nodes from one to another. This is used when cancelling the progress. 
    /// Since cancel is applicable only for the packages whose status cant be decided means, neither fully successful nor completed with faliure.
    /// the following code would help updating the packages whose status is not finalized
    /// </summary>
    /// <param name="oldStatus"></param>
    /// <param name="newStatus"></param>
    public void ToggleNodeStatusOfTree(XmlTreeModelNodeStatusTypes oldStatus, XmlTreeModelNodeStatusTypes newStatus)
    {
      // Walks every option component in the tree model and moves only the nodes whose status
      // equals oldStatus.
      IList<IXmlTreeModelNode> AllXmlNodes = XmlTvModel.GetAllOptionsComponents(false);
      foreach (IXmlTreeModelNode comp in AllXmlNodes)
      {
        if (comp.Status == oldStatus)
        {
          UpdateTreeViewNodeStatusByNode(comp, newStatus);
        }
      }
    }

    #endregion Private

    #region IWzdPageModel

    public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

    /// <summary>
    /// The Cancel button is always enabled. Retry appears and Pause/Resume is disabled only when
    /// some listed component is actually Failed, not merely NotStarted or Running.
    /// </summary>
    public override void SetPageFooterBehavior()
    {
      base.SetPageFooterBehavior();

      IsEnableCancelBtn = true;
      IList<IXmlTreeModelNode> failedComponents = GetFailedComponentsList();
      if (failedComponents != null && failedComponents.Count > 0 && failedComponents.Any(comp => comp.Status == XmlTreeModelNodeStatusTypes.Failed))
      {
        IsVisibleRetryBtn = true;
        IsEnableRetryBtn = true;
        IsEnablePauseResumeBtn = false;
      }

      //Update the footer
      if (OnPageFooterStateChanged != null)
      {
        OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
      }
    }

    public override void ResetModelDataToDefault()
    {
    }

    /// <summary>
    /// Despite its name, this runs in both modes. It creates the queues and the not-yet-started
    /// tasks, builds the component list, and then either starts the download manager's worker
    /// (interactive) or runs the whole pipeline synchronously (silent).
    /// </summary>
    public override void PrepareModelDataInSilentMode()
    {
      IsIntegrityCheckSuccess = true;
      ComponentsToBeCheckedForIntegrity = new Queue();
      ComponentsToBeExtracted = new Queue();
      // The cancellation source is passed only as the task's unused state object. The loops stop
      // by polling ExtractionIntegrityCancelToken, not through task cancellation.
      IntegrityCheckerTask = new Task(obj => { DoIntegrityCheck(); }, ExtractionIntegrityCancelSource);
      ExtractionTask = new Task(obj => { DoExtractionOfPackages(); }, ExtractionIntegrityCancelSource);

      // In the UnInstallation workflow coming straight from the uninstall page, the component list
      // is loaded from that page's output XML.
      if (this.PreviousModel != null && CompXmlModelNodeList == null && WzdWorkflowType == WizardWorkflowTypes.UnInstallation && PreviousModel.GetType() == typeof(UninstallationPageModel))
      {
        //if the arguments are in Uninstall Only. For Uninstall/modify - from maintanence screen, with xml file 
        //and without -i argument, then also we should get from uninstallpage
        UninstallationPageModel unInstallationModel = (UninstallationPageModel)this.PreviousModel;
        if (XmlTvModel == null)
        {
          XmlTvModel = new XmlTreeModel();
        }
        XmlTvModel.LoadFromXmlData(unInstallationModel.OutputXmlData, InstallationMode.Install);

        CompXmlModelNodeList = XmlTvModel.GetAllOptionsComponents(false);
      }
      else if (this.PreviousModel != null && CompXmlModelNodeList == null)
      {
        // Otherwise the list comes from the options page's checked XML.
        OptionsPageModel optionsPageModel = (OptionsPageModel)this.FindPreviousPageModel(typeof(OptionsPageModel));
        if (XmlTvModel == null)
        {
          XmlTvModel = new XmlTreeModel();
        }
        XmlTvModel.LoadFromXmlData(optionsPageModel.CheckedOptionsXmlData, InstallationMode.Install);
        List<IXmlTreeModelNode> allXmlNodeOptions = XmlTvModel.GetAllOptionsComponents(false).ToList();

        /// Remove Excluded components that are passed in Wizard agrument xml
        if (CommandLineArgument.Instance.ListExcludeComponentInstallData != null && CommandLineArgument.Instance.ListExcludeComponentInstallData.Count > 0)
        {
          // Removes the components excluded on the command line. An ID that is not in the list
          // makes Find return null, and Remove(null) then removes nothing.
          foreach (Guid item in CommandLineArgument.Instance.ListExcludeComponentInstallData)
          {
            var prodToBeRemoved = allXmlNodeOptions.Find(x => x.ID == item);
            allXmlNodeOptions.Remove(prodToBeRemoved);
          }
        }
        CompXmlModelNodeList = allXmlNodeOptions;

      }
      // A null component list fails this requirement with the download error message.
      Log.Detailed.Require(CompXmlModelNodeList != null, Resources.Error_Msg_CompDownload);
      if (!CommandLineArgument.Instance.IsInstallationSilent)
      {
        // The worker-started handler runs the download and waits for the tasks; the completed
        // handler reports the result to the view.
        downloadManagerBase.OnDownloadOnWorkerThreadStarted +=
          new EventHandler<DoWorkEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadStarted);
        downloadManagerBase.OnDownloadOnWorkerThreadCompleted +=
          new EventHandler<RunWorkerCompletedEventArgs>(downloadManagerBase_OnDownloadOnWorkerThreadCompleted);

        ///update status;
        downloadManagerBase.OnDownloadCompleted +=
          new EventHandler<DownloadCompleteEventArgs>(downloadManagerBase_OnDownloadCompleted);


        downloadManagerBase.OnDownloadProgressChanged +=
          new EventHandler<DownloadProgressChangedEventArgs>(downloadManagerBase_OnDownloadProgressChanged);
        downloadManagerBase.StartWorkerThread();
      }
      else
      {
        Log.Summary.LogInformation("-----------Silent Installation------------");

        // Silent mode compares free space on C with the space the selected options need. Example:
        // 2 GB free against 3 GB required sets IsCancelRequested and downloads nothing.
        long totalSizeRequired = PagesUtility.GetRequiredDiskSpace(CompXmlModelNodeList, WzdWorkflowType);
        long availableFreeSpace = Utility.AvailableCdriveSpaceToUser();
        Log.Summary.LogInformation("Free space available in C drive {0}", Utility.FormatByteSize(availableFreeSpace));
        Log.Summary.LogInformation("Required disk space to install the selected options in C drive: {0}", Utility.FormatByteSize(totalSizeRequired));
        if (availableFreeSpace > totalSizeRequired)
        {
          // Downloads synchronously with null event args, waits for whichever background tasks
          // were started, and then saves the result XML.
          DownloadComponents(null);
          if (extractionTaskStarted)
            ExtractionTask.Wait();
          if (integrityTaskStarted)
            IntegrityCheckerTask.Wait();

          SaveDownloadXmlData();
        }
        else
        {
          Log.Detailed.LogInformation(string.Format(Resources.Error_Msg_LowDiskSpace, Utility.FormatByteSize(totalSizeRequired), Utility.FormatByteSize(availableFreeSpace)));
          IsCancelRequested = true;
        }
      }
    }
    void downloadManagerBase_OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      // A size of zero is passed as an empty string. Example: received 0 and total 1048576 become
      // "" and "1048576".
      string receivedSize = e.ReceivedSize != 0 ? e.ReceivedSize.ToString() : string.Empty;
      string totalSize = e.TotalSize != 0 ? e.TotalSize.ToString() : string.Empty;
      OnDownloadFileStatus(receivedSize, totalSize);
    }

    void downloadManagerBase_OnDownloadOnWorkerThreadStarted(object sender, DoWorkEventArgs e)
    {
      // The None workflow only pushes existing packages into the integrity queue; other workflows
      // download them.
      if(WzdWorkflowType == WizardWorkflowTypes.None)
       PushComponents(e);
      else
       DownloadComponents(e);

      try
      {
        // Blocks until integrity checking and extraction finish, so the worker's completion is
        // reported only after the whole pipeline ends. Task failures reach this point as an
        // AggregateException and are logged.
        if (integrityTaskStarted)
        {
          Log.Detailed.LogInformation("The integrity and extraction remaining time starts NOW ");
          UpdateProgressBarByStyle(Properties.Resources.Waiting_Msg_CompleteIntegrityExtraction, true);
          IntegrityCheckerTask.Wait();
        }
        if (extractionTaskStarted)
          {
            ExtractionTask.Wait();
        }
          
      }
      catch (AggregateException excp)
      {
        Log.Detailed.LogInformation("Error occured in Extractor / Integrity task exiting process: {0}", excp.Message);
      }
    }

    void downloadManagerBase_OnDownloadOnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      String result = string.Empty;
      string errorMessage = string.Empty;
      bool isCancelled = false;
      try
      {
        // Reading Result on a cancelled worker throws InvalidOperationException, which is treated
        // here as a cancel. Reading it after the worker failed also throws, and that case keeps
        // only the exception message.
        result = e.Result != null ? e.Result.ToString() : string.Empty;
        errorMessage = e.Error != null ? e.Error.Message : string.Empty;
        isCancelled = e.Cancelled;
      }
      catch (InvalidOperationException invalidOpEx)
      {
        isCancelled = true;
        result = invalidOpEx.Message;
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
      }
      if (OnStopProgressReported != null)
      {
        OnStopProgressReported(errorMessage, isCancelled, result);
      }
    }

    /// <summary>
    /// Marks any node still NotStarted or Running as Failed, then saves the tree as raw XML and
    /// exposes its content and file path through OutputXmlData and OutputXmlFullFilePath.
    /// </summary>
    void SaveDownloadXmlData()
    {
          IList<IXmlTreeModelNode> AllXmlNodes = XmlTvModel.GetAllOptionsComponents(false);
          foreach (IXmlTreeModelNode comp in AllXmlNodes)
          {
            if (comp.Status == XmlTreeModelNodeStatusTypes.NotStarted || comp.Status == XmlTreeModelNodeStatusTypes.Running)
            {
              UpdateTreeViewNodeStatusByNode(comp, XmlTreeModelNodeStatusTypes.Failed);
            }
          }
        XmlTvModel.SaveAsXmlRawData(InstallationMode.Install,false);
        OutputXmlData = XmlTvModel.OptionSetXmlInfo.Tag.ToString();
        OutputXmlFullFilePath = XmlTvModel.OutputXmlFileFullPath;
    }
    #endregion // IWzdPageModel
     }
}
