/*
 * Holds the state behind an installer wizard. For each workflow type it builds and caches an
 * ordered list of page models, tracks the current page, and creates that page's view from an
 * attribute on the model type. Construction seeds the cache and loads option sets; then assigning
 * CurrentWzdWorkflowType builds or reuses the page list, resets it and, for most workflows,
 * advances onto the first page. Navigation saves the outgoing view's UI data, moves the list
 * cursor, then refreshes index, model, type and view in that order. Page events are relayed to
 * subscribers, and a start page's workflow choice re-enters the CurrentWzdWorkflowType setter to
 * swap the whole list.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Install.UI
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows.Forms;
  using DRAVEVIO.TELRINIA.RenviLia.Core;
  using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
  using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
  using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller;
  using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
  using DRAVEVIO.TELRINIA.RenviLia.Utilities;
  using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
  using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
  using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
  using Microsoft.Win32;
  using DRAVEVIO.TELRINIA.RenviLia.Maintenance.Pages.Model;
  /// <summary>
  /// Owns the active WizardPagesList and releases it through Dispose or the finalizer; the cached
  /// lists of other workflows live in WzdWorkflowPages.
  /// </summary>
  public class FrmWizardBaseData : IDisposable
  {
    #region SECTION : Private members
      #region SUB-SECTION : Private members
        /// <summary>
        /// Active page list for the current workflow. It stays null when the path-only constructor
        /// is used, and every navigation and reset method dereferences it.
        /// </summary>
        private WizardPagesList wzdPageList = null;
      #endregion SUB-SECTION : Private members

    #endregion SECTION : Private members

    /// <summary>
    /// Option sets passed to each OptionsPageController. InitializeWorkflowSpecificData assigns
    /// them, and the updates-check workflow leaves any earlier value untouched.
    /// </summary>
    public IList<OptionSetDocument> OptionSetList { get; private set; }

    /// <summary>
    /// Replacing the list here does not refresh CurrentPageIndex, CurrentPageModel, CurrentPageView
    /// or WzdPagesCount; those change only through the reset and move methods or the workflow
    /// setter.
    /// </summary>
    public WizardPagesList WzdPageList
    {
      get
      {
        return this.wzdPageList;
      }

      set
      {
        this.wzdPageList = value;
      }
    }

    /// <summary>
    /// Cache of built page lists per workflow. An entry with zero pages means the list is not built
    /// yet. Only the types added in the constructor have keys, so the dictionary indexer in the
    /// workflow setter throws KeyNotFoundException for any other type.
    /// </summary>
    public IDictionary<WizardWorkflowTypes, WizardPagesList> WzdWorkflowPages { get; private set; }

    /// <summary>
    /// Backing field, read directly by the session-ending handler when it registers the restart
    /// launch.
    /// </summary>
    WizardWorkflowTypes currentWzdWorkflowType;
    public WizardWorkflowTypes CurrentWzdWorkflowType
    {
      get
      {
        return this.currentWzdWorkflowType;
      }

      // Assigning a workflow swaps the active list, resets its cursor and may advance it. It runs
      // from the constructor and whenever a start page raises a workflow selection, so it can fire
      // while navigation is in progress.
      private set
      {
        this.currentWzdWorkflowType = value;

        // A non-empty cached list is reused as is: the same model objects, with their state, come
        // back when the user returns to a workflow chosen earlier.
        if (this.WzdWorkflowPages[this.currentWzdWorkflowType].Count != 0)
        {
          this.wzdPageList = this.WzdWorkflowPages[this.currentWzdWorkflowType];
        }
        else
        {
          // Building calls InitializeWorkflowSpecificData again, so OptionSetList is refreshed
          // only when a list is first built, not when a cached one is reused.
          this.wzdPageList = this.GetAllWzdWorkflowPages(this.currentWzdWorkflowType);
          // Stores the new list so later switches skip rebuilding. An empty result, as for the
          // updates-check workflow, is stored too and is rebuilt on the next assignment.
          this.WzdWorkflowPages[this.currentWzdWorkflowType] = this.wzdPageList;
        }

        //Initialize current index
        this.WzdPagesCount = this.wzdPageList.Count;
        // Refreshes the current index, model, type and view from the list's reset position before
        // any automatic move, so the save step inside MoveToNextWizardPage acts on a view that
        // matches this list.
        this.ResetWizardPageIndex();

        // Showing the RootNode
        // Remove this if block, if you don't want to auto-start wizard data
        // collection process!
        if (this.currentWzdWorkflowType != WizardWorkflowTypes.WWT_None
        && this.currentWzdWorkflowType != WizardWorkflowTypes.WWT_Offline_Installation
        && this.currentWzdWorkflowType != WizardWorkflowTypes.WWT_Offline_AdditionalTools_Installation)
        {
          // Only workflows outside these three are advanced automatically. WWT_None and the two
          // offline workflows stay at the reset position until the caller moves.
          this.MoveToNextWizardPage();
        }
      }
    }

    /// <summary>
    /// Set only by the path-only constructor; nothing else here reads it.
    /// </summary>
    public string NavigationXmlPath { get; private set; }

    /// <summary>
    /// Captured when the workflow is assigned. With the online list and a hidden license page it is
    /// 6: start, options, uninstall, download, install, finish.
    /// </summary>
    public int WzdPagesCount { get; private set; }

    /// <summary>
    /// When true, the install controllers in the Prepare methods are built from the resume-status
    /// XML file instead of fresh.
    /// </summary>
    public bool IsRunOnceInstance { get; private set; }

    /// <summary>
    /// Copy of the list's CurrentIndex, taken after each reset or successful move.
    /// </summary>
    public int CurrentPageIndex { get; private set; }

    public AbstractPageModel CurrentPageModel { get; private set; }

    /// <summary>
    /// WPT_None when the list has no current model.
    /// </summary>
    public WizardPageType CurrentPageType { get; private set; }

    /// <summary>
    /// A new view instance is created on every reset or successful move. It is null when there is
    /// no current model or when the model type lacks WizardPageViewAttribute.
    /// </summary>
    public IWizardPageView CurrentPageView { get; private set; }

    /// <summary>
    /// Raised with the originating page model as sender whenever any subscribed model reports a
    /// footer state change.
    /// </summary>
    public event EventHandler<PageFooterStateChangedEventArgs> OnRefreshNavigationControls;

    /// <summary>
    /// Raised when a download, install or uninstall controller reports that its setup progress has
    /// completed.
    /// </summary>
    public event EventHandler OnSetupCompleted;

    #region SECTION : Constructor(s)

    /// <summary>
    /// Seeds the cache, loads option sets, then assigns the workflow, which builds the first page
    /// list. In silent mode it then prepares every page model's data up front, without any UI
    /// navigation.
    /// </summary>
    public FrmWizardBaseData(bool isRunOnceInstance, WizardWorkflowTypes wzdWorkflowType)
    {
      this.IsRunOnceInstance = isRunOnceInstance;
      // This subscription is made only in this constructor. The handler reads wzdPageList.Current,
      // which the workflow assignment below provides.
      SystemEvents.SessionEnding += this.SystemEvents_SessionEnding;

      // Initialize WzdWorkflowPages Dictionary
      this.WzdWorkflowPages = new Dictionary<WizardWorkflowTypes, WizardPagesList>();
      // Visits every enum value once. Only the listed types get a cache key; every other value is
      // left without one.
      foreach (WizardWorkflowTypes workFlowType in Enum.GetValues(typeof(WizardWorkflowTypes)))
      {
        switch (workFlowType)
        {
          // Mixed workflows will be handled on the fly
          case WizardWorkflowTypes.WWT_None:
          case WizardWorkflowTypes.WWT_Online_Installation:
          case WizardWorkflowTypes.WWT_Download_Offline_Nonprivileged:
          case WizardWorkflowTypes.WWT_Offline_Installation:
          case WizardWorkflowTypes.WWT_Online_AdditionalTools_Installation:
          case WizardWorkflowTypes.WWT_Existing_Installation_Modifications:
          case WizardWorkflowTypes.WWT_Offline_AdditionalTools_Installation:
          case WizardWorkflowTypes.WWT_Online_Installation_Modify:
          {
            // Placeholder with zero pages; the workflow setter fills it the first time that type
            // is assigned.
            this.WzdWorkflowPages.Add(workFlowType, new WizardPagesList());
            break;
          }

          // Single page workflows are not handled as of now!
          case WizardWorkflowTypes.WWT_Remove_Single_Application:
          case WizardWorkflowTypes.WWT_Repair_Single_Application:
          case WizardWorkflowTypes.WWT_Modify_Single_Application:
          case WizardWorkflowTypes.WWT_Log_Collector:
          {
            // No cache key is added, so assigning any of these as the current workflow fails in
            // the setter's indexer lookup.
            break;
          }

          // These not typical workflows are handled in a different preview!
          case WizardWorkflowTypes.WWT_AutomationBuilder_Updates_Check:
          {
            // Gets a key, but GetAllWzdWorkflowPages returns no pages for it, so its list stays
            // empty.
            this.WzdWorkflowPages.Add(workFlowType, new WizardPagesList());
            break;
          }

          default:
          {
            // Reports an enum value not covered above through Log.Detailed.Require with a false
            // condition; no key is added for it.
            Log.Detailed.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} " +
                "is not handled programatically!", this.CurrentWzdWorkflowType.ToString()));
            break;
          }
        }
      }

      //Prepare workflow specific data
      this.InitializeWorkflowSpecificData(wzdWorkflowType);

      // Triggers the setter, which builds the page list for the requested workflow and may move
      // onto its first page.
      this.CurrentWzdWorkflowType = wzdWorkflowType;

      // In silent mode the models are prepared here in list order instead of page by page as the
      // user clicks through.
      if (CommandLineArgument.Instance.IsInstallationSilent)
      {
        // True when no uninstall action is needed. This decides both whether the uninstall page is
        // skipped and the flag passed to every other model.
        var isUninstallationDone = InstallerUtilities.CheckIfUninstallActionNeeded()
            == IsUninstallActionNeeded.NotNeeded ? true : false;
        // A silent new install with no chosen workflow is switched to online installation, which
        // replaces wzdPageList before the loop below runs.
        if (CommandLineArgument.Instance.TypeOfInstall == InstallType.New
          && this.CurrentWzdWorkflowType == WizardWorkflowTypes.WWT_None)
        {
          this.CurrentWzdWorkflowType = WizardWorkflowTypes.WWT_Online_Installation;
        }

        // Walks the list that is current after any switch above, in page order.
        foreach (var pgModel in this.wzdPageList)
        {
          // When no uninstall is needed, the uninstall page is skipped entirely: it gets neither
          // the flag nor silent preparation.
          if (pgModel is UninstallationPageModel && isUninstallationDone)
          {
            continue;
          }

          // Set to true exactly when an uninstall action is still needed, before the model
          // prepares its silent-mode data.
          pgModel.IsInstallationAfterUninstallAll = !isUninstallationDone;
          pgModel.PrepareModelDataInSilentMode();

          // Once the download page reports a cancel request, preparation stops. In the online
          // order the install and finish models then stay unprepared, because they come after the
          // download page.
          if (pgModel is DownloadIntegrityExtractModel
              && (pgModel as DownloadIntegrityExtractModel).IsCancelRequested)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Stores only the path. No cache, no workflow, no page list and no session-ending subscription
    /// are set up, so the navigation methods cannot run on an instance built this way.
    /// </summary>
    public FrmWizardBaseData(string navigationXmlPath)
    {
      this.NavigationXmlPath = navigationXmlPath;
    }
    #endregion SECTION : Constructor(s)

    #region SECTION : Public API methods

    /// <summary>
    /// Unlike the move methods, this does not save the current view's UI data first.
    /// SetCurrentPageView must follow SetCurrentPageModel because it reads CurrentPageModel.
    /// </summary>
    public void ResetWizardPageIndex()
    {
      this.wzdPageList.Reset();

      this.SetCurrentPageIndex();

      this.SetCurrentPageModel();

      this.SetCurrentPageType();

      this.SetCurrentPageView();
    }

    /// <summary>
    /// Returns false without touching the current snapshot when the list cannot advance, for
    /// example at the last page.
    /// </summary>
    public bool MoveToNextWizardPage()
    {
      bool retVal = false;

      //Save current UI data first before moving to next page
      this.SaveCurrentPageData();

      retVal = this.wzdPageList.MoveNext();

      if (retVal)
      {
        //Update all necessary members
        this.SetCurrentPageIndex();

        this.SetCurrentPageModel();

        this.SetCurrentPageType();

        this.SetCurrentPageView();
      }

      return retVal;
    }

    /// <summary>
    /// Mirror of MoveToNextWizardPage. Data is still saved even when MoveBack returns false, so the
    /// current page's UI data is written whether or not the move succeeds.
    /// </summary>
    public bool MoveToPreviousWizardPage()
    {
      bool retVal = false;

      //Save current UI data first before moving to next page
      this.SaveCurrentPageData();

      retVal = this.wzdPageList.MoveBack();

      if (retVal)
      {
        //Update all necessary members
        this.SetCurrentPageIndex();

        this.SetCurrentPageModel();

        this.SetCurrentPageType();

        this.SetCurrentPageView();
      }

      return retVal;
    }

    /// <summary>
    /// Saves first. Only when SetCurrentIndex accepts the target index are MovetoPage and the
    /// snapshot refresh performed; otherwise the snapshot stays unchanged and false is returned.
    /// </summary>
    public bool MoveToWizardPage(int fromPageIndex, int toPageIndex)
    {
      bool retVal = false;

      //Save current UI data first before moving to next page
      this.SaveCurrentPageData();

      retVal = this.wzdPageList.SetCurrentIndex(toPageIndex);

      if (retVal)
      {
        // Called after SetCurrentIndex; the refresh that follows reads whatever position the list
        // holds after both calls.
        this.wzdPageList.MovetoPage(fromPageIndex);

        //Update necessary members
        this.SetCurrentPageIndex();

        this.SetCurrentPageModel();

        this.SetCurrentPageType();

        this.SetCurrentPageView();
      }

      return retVal;
    }

    /// <summary>
    /// Uses exact type equality, so subclasses do not match. PreviousModel is read only when the
    /// current page is exactly OptionsPageModel, thanks to the short-circuiting &amp;&amp;.
    /// </summary>
    public bool IsPreviousPageStart()
    {
      return ((this.CurrentPageModel.GetType() == typeof(OptionsPageModel)) && (this.CurrentPageModel.PreviousModel.GetType() == typeof(StartPageNewModel))) ? true : false;
    }

    /// <summary>
    /// Needs both CurrentPageModel and its PreviousModel to be non-null, since GetType is called on
    /// each.
    /// </summary>
    public bool IsPreviousPageFinish()
    {
      return (this.CurrentPageModel.PreviousModel.GetType() == typeof(FinishPageModel)) ? true : false;
    }

    /// <summary>
    /// Does nothing unless the current model's exact type is FinishPageModel.
    /// </summary>
    public void LaunchProcessesOnFinish()
    {
      if (this.CurrentPageModel.GetType() == typeof(FinishPageModel))
      {
        ((FinishPageModel)this.CurrentPageModel).LaunchProcessOnFinish();
      }
    }

    /// <summary>
    /// Dispatches on the exact runtime type of the current model; any other page type is left
    /// alone. For the download page it also sets IsCancelRequested, the same flag the constructor's
    /// silent loop checks.
    /// </summary>
    public void PauseSetupRunningThread()
    {
       if (CurrentPageModel.GetType() == typeof(InstallationPageModel))
       {
         (((InstallationPageModel)CurrentPageModel)).Controller.PauseSetupRunningProcess();
       }

       else if (CurrentPageModel.GetType() == typeof(DownloadIntegrityExtractModel))
       {
         (((DownloadIntegrityExtractModel)CurrentPageModel)).IsCancelRequested = true;
         (((DownloadIntegrityExtractModel)CurrentPageModel)).Controller.PauseSetupRunningProcess();
       }

       else if (CurrentPageModel.GetType() == typeof(UninstallationPageModel))
       {
         (((UninstallationPageModel)CurrentPageModel)).Controller.PauseSetupRunningProcess();
       }
    }

    /// <summary>
    /// Pausing and resuming apply only when the download page is current; on any other page the
    /// call is ignored.
    /// </summary>
    public void PauseDownloadThread(bool isPaused)
    {
      if (CurrentPageModel.GetType() == typeof(DownloadIntegrityExtractModel))
      {
        if (isPaused)
        {
          (((DownloadIntegrityExtractModel)CurrentPageModel)).Pause();
        }
        else
        {
          (((DownloadIntegrityExtractModel)CurrentPageModel)).Resume();
        }
      }
    }

    /// <summary>
    /// Pausing goes through PauseSetupRunningThread, which handles three page types. Resuming casts
    /// straight to InstallationPageModel, so the resume path requires the install page to be
    /// current or the cast throws InvalidCastException.
    /// </summary>
    public void PauseInstallThread(bool isPaused)
    {
      if (isPaused)
      {
        this.CurrentPageModel.IsSetupProcessPaused = true;
        this.PauseSetupRunningThread();
      }
      else
      {
        this.CurrentPageModel.IsSetupProcessPaused = false;
        (((InstallationPageModel)CurrentPageModel)).Controller.ResumeSetupRunningProcess();
      }
    }

    /// <summary>
    /// Writes the resume-status XML under the application log directory. The file name comes from
    /// app settings, the same path the Prepare methods pass to run-once install controllers.
    /// </summary>
    public void SaveSetupStatus()
    {
      string installationInprogressXMLData = Utility.GetCombinedPath(
          Utility.GetAppLogDirectory(),
          Utility.GetValueFromAppSettings(
          Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

      XmlTreeModel xmlParsedData = new XmlTreeModel();
      // Only the install and finish pages supply tree data. On any other page the newly created,
      // unloaded XmlTreeModel goes through the steps below.
      if (CurrentPageModel.PageType == WizardPageType.WPT_InstallationPage)
      {
        xmlParsedData.LoadFromXmlData((((InstallationPageModel)CurrentPageModel).XmlTvModel.XmlData));
        Log.Summary.LogInformation("InstallationPageModel - status xml file path: " + installationInprogressXMLData);
      }
      else if (CurrentPageModel.PageType == WizardPageType.WPT_FinishPage)
      {
        xmlParsedData.LoadFromXmlData((((FinishPageModel)CurrentPageModel).XmlTvModel.XmlData));
        Log.Summary.LogInformation("FinishPageModel - status xml file path: " + installationInprogressXMLData);
      }

      // Options that are already installed are dropped, and every remaining node is marked with
      // the ALL status, before the file is saved.
      xmlParsedData = PagesUtility.RemoveAlreadyInstalledOptions(xmlParsedData);
      PagesUtility.SetAllNodeStatus(xmlParsedData, XmlTreeModelNodeStatusTypes.ALL);
      xmlParsedData.SaveAsXml(installationInprogressXMLData, default(InstallationMode), true);
    }

    #endregion SECTION : Public API methods

    #region Private members

    /// <summary>
    /// Chooses OptionSetList for a workflow. Mixed workflows depend on the installer's
    /// AutomationBuilderSpecificAction flag, additional-tools workflows always take the additional
    /// sets, and the updates check assigns nothing.
    /// </summary>
    private void InitializeWorkflowSpecificData(WizardWorkflowTypes wzdWorkflowType)
    {
      WizardWorkflowTypes curWorkflowType = wzdWorkflowType;

      //Prepare installer global data
      switch (curWorkflowType)
      {
        // Mixed workflows
        case WizardWorkflowTypes.WWT_None: // The default workflow!
        case WizardWorkflowTypes.WWT_Online_Installation:
        case WizardWorkflowTypes.WWT_Download_Offline_Nonprivileged:
        case WizardWorkflowTypes.WWT_Offline_Installation:
        case WizardWorkflowTypes.WWT_Online_Installation_Modify:
        {
          // True selects every option set; false limits the mixed workflows to the additional
          // sets, the same choice the additional-tools workflows make.
          bool isAutomationBuilderSpecificAction = InstallerDataMgr.Instance.AutomationBuilderSpecificAction;
          if (isAutomationBuilderSpecificAction)
          {
            this.OptionSetList = InstallerDataMgr.Instance.GetAllOptionSets();
          }
          else
          {
            this.OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
          }

          break;
        }

        case WizardWorkflowTypes.WWT_Online_AdditionalTools_Installation:
        case WizardWorkflowTypes.WWT_Existing_Installation_Modifications:
        case WizardWorkflowTypes.WWT_Offline_AdditionalTools_Installation:
        {
          this.OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
          break;
        }

        case WizardWorkflowTypes.WWT_AutomationBuilder_Updates_Check:
        {
          break;
        }

        default:
        {
          Log.Detailed.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} " +
              "is not handled programatically!", wzdWorkflowType.ToString()));
          break;
        }
      }
    }

    /// <summary>
    /// Builds a fresh page list for one workflow. It refreshes option sets first so that the
    /// options controllers created by the Prepare methods receive the matching set.
    /// </summary>
    private WizardPagesList GetAllWzdWorkflowPages(WizardWorkflowTypes workflowType)
    {
      WizardPagesList retVal = new WizardPagesList();

      // Set the installer global data based on the workflow type
      this.InitializeWorkflowSpecificData(workflowType);

      // Fill the wizard page list
      switch (workflowType)
      {
        // The default workflow has only a start page; its selection event switches to a real
        // workflow through the setter.
        case WizardWorkflowTypes.WWT_None: // The default workflow!
        {
          StartPageNewModel startModel = new StartPageNewModel(workflowType);
          startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
          startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;
          retVal.Add(startModel);
          break;
        }

        case WizardWorkflowTypes.WWT_Online_Installation:
        {
          retVal = this.PrepareOnlineInstWorkflowPages(workflowType);
          break;
        }

        case WizardWorkflowTypes.WWT_Online_Installation_Modify:
        {
          retVal = this.PrepareOnlineOneClickInstallWorkflowPages(workflowType);
          break;
        }

        case WizardWorkflowTypes.WWT_Download_Offline_Nonprivileged:
        {
          retVal = this.PrepareDownloadOfflineWorkflowPages(workflowType);
          break;
        }

        case WizardWorkflowTypes.WWT_Offline_Installation:
        {
          retVal = this.PrepareOfflineInstWorkflowPages(workflowType);
          break;
        }

        case WizardWorkflowTypes.WWT_Offline_AdditionalTools_Installation:
        {
          retVal = this.PrepareOfflineAdditionalToolsInstWorkflowPages(workflowType);
          break;
        }

        case WizardWorkflowTypes.WWT_Online_AdditionalTools_Installation:
        {
          retVal = this.PrepareWorkflowForAdditionalToolsInstWorkflowPages(workflowType);
          break;
        }

        // Reuses the download-offline page set, so this workflow gets no uninstall or install
        // pages.
        case WizardWorkflowTypes.WWT_Existing_Installation_Modifications:
        {
          //Not configured yet, left for next release
          retVal = this.PrepareDownloadOfflineWorkflowPages(workflowType);
          break;
        }

        // Returns the empty list created above, which WzdPagesCount reports as 0.
        case WizardWorkflowTypes.WWT_AutomationBuilder_Updates_Check:
        {
          break;
        }

        default:
        {
          // An unlisted workflow is reported and an empty list is returned.
          Log.Detailed.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} " +
              "is not handled programatically!", workflowType.ToString()));
          break;
        }
      }

      return retVal;
    }

    #region Workflow data preparer(s)

    /// <summary>
    /// The online list order is start, license (if shown), options, uninstall, download, install,
    /// finish. The uninstall page is created after the download page but placed before it.
    /// </summary>
    private WizardPagesList PrepareOnlineInstWorkflowPages(WizardWorkflowTypes workflowType)
    {
      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.License Model
      LicensePageModel licenseModel = new LicensePageModel(workflowType);
      licenseModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //3.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);
      (optController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //4.Download Model
      DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
      (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      // Every controller's completion event funnels into OnSetupCompleted.
      downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //5.Install Model
      var installationInprogressXMLData = Utility.GetCombinedPath(
        Utility.GetAppLogDirectory(),
        Utility.GetValueFromAppSettings(
        Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

      // A run-once instance gives the install controller the resume-status file path; otherwise
      // the controller is created from the workflow alone.
      InstallationPageController installController = this.IsRunOnceInstance ?
          new InstallationPageController(installationInprogressXMLData, workflowType) :
          new InstallationPageController(workflowType);
      // The resume file is deleted right after the controller is created, so a later status save
      // starts a new file.
      Utility.DeleteExistingFile(installationInprogressXMLData);
      (installController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      installController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //6.Uninstaller Model
      UninstallationPageController uninstallController = new UninstallationPageController(workflowType);
      (uninstallController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      uninstallController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //7.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      // The license page is included when the license is not yet accepted or is configured to show
      // every time. With it, the list has 7 pages; without it, 6.
      if (!licenseModel.IsAcceptedLicense || licenseModel.ShowLicenseAlways)
      {
        retVal.Add(licenseModel);
      }

      retVal.Add(optController.Model);
      retVal.Add(uninstallController.Model);
      retVal.Add(downloadController.Model);
      retVal.Add(installController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    /// <summary>
    /// Builds a short list: start, download only when needed, install, finish. No license, options
    /// or uninstall page is added, and the options and updates controllers are not subscribed to
    /// footer events.
    /// </summary>
    private WizardPagesList PrepareOnlineOneClickInstallWorkflowPages(WizardWorkflowTypes workflowType)
    {
      Log.Detailed.LogInformation("Initializing prepare of Online One Click Install workflow pages");

      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);

      //3. Check the AB updates
      AutomationBuilderUpdatesController updatesController = new AutomationBuilderUpdatesController(optController, workflowType);

      //4. Download in background your updates.
      bool hasPackage = updatesController.DownloadPackagesInBackground(workflowType);

      //5.Install Model
      InstallationPageController installController = new InstallationPageController(workflowType);
      (installController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      installController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //6.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      if (!hasPackage)
      {
        // Created only when the background download reported no package, so the list has 4 pages
        // in that case and 3 otherwise.
        DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
        (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
        downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

        retVal.Add(downloadController.Model);
      }

      retVal.Add(installController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    /// <summary>
    /// The download-offline list is start, license (if shown), options, download, finish. It has no
    /// uninstall or install page.
    /// </summary>
    private WizardPagesList PrepareDownloadOfflineWorkflowPages(WizardWorkflowTypes workflowType)
    {
      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.License Model
      LicensePageModel licenseModel = new LicensePageModel(workflowType);
      licenseModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //3.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);
      (optController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //4.Download Model
      DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
      (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //5.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      if (!licenseModel.IsAcceptedLicense || licenseModel.ShowLicenseAlways)
      {
        retVal.Add(licenseModel);
      }

      retVal.Add(optController.Model);
      retVal.Add(downloadController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    /// <summary>
    /// Same page order as the online workflow, although here the uninstall controller is created
    /// before the options controller.
    /// </summary>
    private WizardPagesList PrepareOfflineInstWorkflowPages(WizardWorkflowTypes workflowType)
    {
      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.License Model
      LicensePageModel licenseModel = new LicensePageModel(workflowType);
      licenseModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //3.Uninstaller Model
      UninstallationPageController uninstallController = new UninstallationPageController(workflowType);
      (uninstallController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      // Also subscribed to OnSetupCompleted like the other progress controllers.
      uninstallController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //4.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);
      (optController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //5.Download Model
      DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
      (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //6.Install Model
      var installationInprogressXMLData = Utility.GetCombinedPath(
        Utility.GetAppLogDirectory(),
        Utility.GetValueFromAppSettings(
        Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

      InstallationPageController installController = this.IsRunOnceInstance ?
          new InstallationPageController(installationInprogressXMLData, workflowType) :
          new InstallationPageController(workflowType);
      // Deleted after the controller is built, as in the online workflow.
      Utility.DeleteExistingFile(installationInprogressXMLData);
      (installController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      installController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //7.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      // Hide license 
      if (!licenseModel.IsAcceptedLicense || licenseModel.ShowLicenseAlways)
      {
        retVal.Add(licenseModel);
      }

      retVal.Add(optController.Model);
      retVal.Add(uninstallController.Model);
      retVal.Add(downloadController.Model);
      retVal.Add(installController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    /// <summary>
    /// The offline additional-tools list is start, license (if shown), options, download, install,
    /// finish. It has no uninstall page.
    /// </summary>
    private WizardPagesList PrepareOfflineAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
    {
      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.License Model
      LicensePageModel licenseModel = new LicensePageModel(workflowType);
      licenseModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //3.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);
      (optController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //4.Download Model
      DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
      (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //5.Install Model
      var installationInprogressXMLData = Utility.GetCombinedPath(
            Utility.GetAppLogDirectory(),
            Utility.GetValueFromAppSettings(
            Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

      InstallationPageController installController = this.IsRunOnceInstance ?
          new InstallationPageController(installationInprogressXMLData, workflowType) :
          new InstallationPageController(workflowType);
      // The resume file is removed after the install controller is created, so the status saves
      // write a new one.
      Utility.DeleteExistingFile(installationInprogressXMLData);
      (installController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      installController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //7.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      if (!licenseModel.IsAcceptedLicense || licenseModel.ShowLicenseAlways)
      {
        retVal.Add(licenseModel);
      }

      retVal.Add(optController.Model);
      retVal.Add(downloadController.Model);
      retVal.Add(installController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    /// <summary>
    /// Produces the same page sequence as the offline additional-tools workflow, each model built
    /// for the given workflow type.
    /// </summary>
    private WizardPagesList PrepareWorkflowForAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
    {
      //1.Start Model
      StartPageNewModel startModel = new StartPageNewModel(workflowType);
      startModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      startModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

      //2.License Model
      LicensePageModel licenseModel = new LicensePageModel(workflowType);
      licenseModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //3.Options Model
      OptionsPageController optController = new OptionsPageController(this.OptionSetList, workflowType);
      (optController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //4.Download Model
      DownloadIntegrityExtractController downloadController = new DownloadIntegrityExtractController(workflowType);
      (downloadController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      downloadController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //5.Install Model
      var installationInprogressXMLData = Utility.GetCombinedPath(
        Utility.GetAppLogDirectory(),
        Utility.GetValueFromAppSettings(
        Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

      InstallationPageController installController = this.IsRunOnceInstance ?
          new InstallationPageController(installationInprogressXMLData, workflowType) :
          new InstallationPageController(workflowType);
      // The resume file is removed after the install controller is created, as in the other
      // install workflows.
      Utility.DeleteExistingFile(installationInprogressXMLData);
      (installController.Model as AbstractPageModel).OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
      installController.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

      //7.Finish Model
      FinishPageModel finishModel = new FinishPageModel(workflowType);
      finishModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

      //Add above models to the wizard page list
      WizardPagesList retVal = new WizardPagesList();
      retVal.Add(startModel);

      if (!licenseModel.IsAcceptedLicense || licenseModel.ShowLicenseAlways)
      {
        retVal.Add(licenseModel);
      }

      retVal.Add(optController.Model);
      retVal.Add(downloadController.Model);
      retVal.Add(installController.Model);
      retVal.Add(finishModel);

      return retVal;
    }

    #endregion Workflow data preparer(s)

    private void SetCurrentPageIndex()
    {
      this.CurrentPageIndex = this.wzdPageList.CurrentIndex;
    }

    private void SetCurrentPageModel()
    {
      this.CurrentPageModel = this.wzdPageList.Current;
    }

    private void SetCurrentPageType()
    {
      // Reads the list directly, so this stays correct even if CurrentPageModel has not been
      // refreshed yet.
      this.CurrentPageType = this.wzdPageList.Current != null ?
          this.wzdPageList.Current.PageType : WizardPageType.WPT_None;
    }

    /// <summary>
    /// Creates the view by reflection from WizardPageViewAttribute on the model's exact type; with
    /// inherit set to false, an attribute on a base class is not found. The view type needs a
    /// constructor that accepts the model.
    /// </summary>
    private void SetCurrentPageView()
    {
      this.CurrentPageView = null;

      if (this.CurrentPageModel != null)
      {
        Type type = this.CurrentPageModel.GetType();
        WizardPageViewAttribute[] attributes =
            (WizardPageViewAttribute[])type.GetCustomAttributes(typeof(WizardPageViewAttribute), false);

        Console.WriteLine("Class:\t{0}", type.Name);

        // Without the attribute this is reported and CurrentPageView stays null, so the next
        // SaveCurrentPageData does nothing.
        if (attributes.Length == 0)
        {
          Log.Detailed.Require(false, "The given page model is not having WizardPageViewAttribute!");
        }
        else
        {
          // Only the first attribute is used if several are present.
          WizardPageViewAttribute customAttribute = attributes[0];
          this.CurrentPageView = (IWizardPageView)Activator.CreateInstance(
              customAttribute.ViewObjType, this.CurrentPageModel);
        }
      }
    }

    /// <summary>
    /// Safe to call before any view exists, for example on the first automatic move after a reset.
    /// </summary>
    private void SaveCurrentPageData()
    {
      if (this.CurrentPageView != null)
      {
        this.CurrentPageView.SaveUIData();
      }
    }

    /// <summary>
    /// Acts only on shutdown or logoff. When the install page is current, it persists the install
    /// tree twice and registers a restart for the current workflow. A log line naming the current
    /// page is written either way, so the current model must not be null.
    /// </summary>
    private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
    {
      if (e.Reason == SessionEndReasons.SystemShutdown || e.Reason == SessionEndReasons.Logoff)
      {

        // Re-reads the model from the list so the type check below sees the page the cursor is
        // actually on.
        this.CurrentPageModel = this.wzdPageList.Current;
        if (this.CurrentPageModel.GetType() == typeof(InstallationPageModel))
        {
          var installationInprogressXMLData = Utility.GetCombinedPath(
            Utility.GetAppLogDirectory(),
            Utility.GetValueFromAppSettings(
            Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

          ((InstallationPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(installationInprogressXMLData);
          Log.Detailed.LogInformation("The current setup resumed status is successfully added to: " + installationInprogressXMLData);
          // Current InstallationPageModel statuses are updated,
          // but completed options are not known yet; So, saving updated statuses to check completed piece.
          ((InstallationPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(InstallerDataMgr.Instance.InstallationStatusXmlFile);
          Log.Summary.LogInformation("The current setup installed status is successfully written to:  " + InstallerDataMgr.Instance.InstallationStatusXmlFile + ".");
          // The restart launch is registered with the current workflow type, only when the install
          // page was current.
          PagesUtility.RegisterToRestartLaunch(this.currentWzdWorkflowType);
        }
        Log.Summary.LogInformation(string.Format("Setup: Windows shutdown is triggered and application is closing... " +
            "Current page: {0}", this.CurrentPageModel.GetType()));
      }
    }

    /// <summary>
    /// Relays the event with the original sender, so subscribers can tell which page model changed
    /// its footer state.
    /// </summary>
    private void Model_OnPageFooterStateChanged(object sender, PageFooterStateChangedEventArgs e)
    {
      Log.Detailed.Require(e != null);
      Log.Detailed.Require(sender != null);

      if (this.OnRefreshNavigationControls != null)
      {
        this.OnRefreshNavigationControls(sender, e);
      }
    }

    /// <summary>
    /// Relays the event with the original sender, so subscribers can tell which controller
    /// finished.
    /// </summary>
    private void progressModel_OnSetupProgressCompleted(object sender, EventArgs e)
    {
      Log.Detailed.Require(e != null);
      Log.Detailed.Require(sender != null);

      if (this.OnSetupCompleted != null)
      {
        this.OnSetupCompleted(sender, e);
      }
    }

    /// <summary>
    /// Runs while the start model is raising its event. Assigning the workflow here replaces
    /// wzdPageList and, for most workflows, advances onto the new list's first page.
    /// </summary>
    private void startPageModel_OnWzdWorkflowSelectionChanged(object sender, WorkflowSelectionChangedEventArgs e)
    {
      Log.Detailed.Require(e != null);
      Log.Detailed.Require(sender != null);

      this.CurrentWzdWorkflowType = e.WorkFlowType;
    }
    #endregion Private members

    #region SECTION : IDisposable members

    /// <summary>
    /// Calls Dispose(true) and then suppresses finalization, so the finalizer does not run again
    /// after an explicit dispose.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the active list in wzdPageList is disposed. Lists cached for other workflows in
    /// WzdWorkflowPages are not touched here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Dispose managed resources.
        if (this.wzdPageList != null)
        {
          this.wzdPageList.Dispose();
        }
      }
    }

    /// <summary>
    /// Passes false, so nothing in this class is released during finalization.
    /// </summary>
    ~FrmWizardBaseData()
    {
      this.Dispose(false);
    }
    #endregion SECTION : IDisposable members
  }
}
