/*
 * Holds the installer wizard's page state. For each workflow type it builds an ordered list of
 * page models, caches it in WzdWorkflowPages, and tracks the current page's index, model, type and
 * view. Setting CurrentWzdWorkflowType picks the cached list or builds it on first use, rewinds
 * it, and for most workflows steps past the start page. Each navigation method first saves the
 * visible view's UI data, then moves the list's cursor and refreshes index, model, type and view
 * in that order. Page-model events are passed on through OnRefreshNavigationControls and
 * OnSetupCompleted, and a start page's workflow selection switches the active list. In silent mode
 * the constructor prepares every page without UI, and a session-end handler writes the
 * installation status to XML.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.UI
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
    using DRAVEVIO.TELRINIA.DRenviLia.Core;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using System.Globalization;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Controller;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View;
    using DRAVEVIO.TELRINIA.DRenviLia.Maintenance.Pages.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;

    /// <summary>
    /// Provides data from others layers, to the models
    /// </summary>
    public class FrmWizardBaseData : IDisposable
    {
        /// <summary>
        /// Currents the WZD workflow type.
        /// </summary>
        private WizardWorkflowTypes currentWzdWorkflowType;

        /// <summary>
        /// The active page list that every navigation method moves through and Dispose releases.
        /// The CurrentWzdWorkflowType setter assigns it from WzdWorkflowPages, so it is normally
        /// the same instance cached there for the current workflow.
        /// </summary>
        private WizardPagesList wzdPageList = null;

        /// <summary>
        /// Gets or sets OptionSetList
        /// </summary>
        public IList<OptionSetDocument> OptionSetList { get; private set; }

        /// <summary>
        /// Gets or sets Wzd Page List
        /// </summary>
        public WizardPagesList WzdPageList
        {
            // Returns the active list itself, so moving its cursor from outside bypasses the
            // Current* properties until one of this class's navigation methods refreshes them.
            get { return this.wzdPageList; }
            // Assigning here changes neither WzdWorkflowPages nor CurrentPageIndex,
            // CurrentPageModel, CurrentPageType, CurrentPageView or WzdPagesCount. Those keep
            // describing the previous list until ResetWizardPageIndex or a move method runs
            // against the new one.
            set { this.wzdPageList = value; }
        }

        /// <summary>
        /// Gets the WzdWorkflowPages
        /// </summary>
        public IDictionary<WizardWorkflowTypes, WizardPagesList> WzdWorkflowPages { get; private set; }

        /// <summary>
        /// Gets or sets the current WZD workflow type.
        /// </summary>
        public WizardWorkflowTypes CurrentWzdWorkflowType
        {
            get
            {
                // Plain read of the backing field; it has no side effects, unlike the setter,
                // which rebuilds navigation state.
                return this.currentWzdWorkflowType;
            }

            // Private, so only the constructor and the start page's workflow-selection handler
            // switch workflows. Each assignment resets navigation even when the value is
            // unchanged.
            private set
            {
                // The field is stored before the dictionary lookups, because they and the later
                // start-page check all read it.
                this.currentWzdWorkflowType = value;
                // The workflow type needs an entry from the constructor: the dictionary indexer
                // throws KeyNotFoundException for a type without one, such as OnlineInstallation,
                // OfflineInstallation and DownloadOfflineInstallation. A non-empty list is reused,
                // so models keep their state when the user switches workflows and comes back.
                if (0 != this.WzdWorkflowPages[this.currentWzdWorkflowType].Count)
                {
                    // Reuses the cached list as is. Its cursor position is discarded by
                    // ResetWizardPageIndex a few lines below.
                    this.wzdPageList = this.WzdWorkflowPages[this.currentWzdWorkflowType];
                }
                else
                {
                    // An empty entry means the list has not been built yet. Maintenance always
                    // builds an empty list, so it takes this branch on every switch.
                    this.wzdPageList = this.GetAllWzdWorkflowPages(this.currentWzdWorkflowType);
                    // Caches the new list so a later switch back to this workflow takes the reuse
                    // branch instead of creating fresh models and event subscriptions.
                    this.WzdWorkflowPages[this.currentWzdWorkflowType] = this.wzdPageList;
                }

                // Count is taken after any build, so it matches the list actually in use, e.g. 7
                // for an Online list that includes the license page.
                this.WzdPagesCount = this.wzdPageList.Count;
                // Rewinds to the first page and refreshes the Current* properties and view before
                // any further step.
                this.ResetWizardPageIndex();
                // Start, Offline and OfflineAdditionalTools stay on their first page. All other
                // workflows advance once past the start page. For an Online list whose license is
                // already accepted, the cursor lands on the options page. That move also runs
                // SaveUIData on the start view just created by the reset.
                if ((WizardWorkflowTypes.Start != this.currentWzdWorkflowType)
                    && (WizardWorkflowTypes.Offline != this.currentWzdWorkflowType)
                    && WizardWorkflowTypes.OfflineAdditionalTools != this.currentWzdWorkflowType)
                {
                    /*Skip Start page*/
                    this.MoveToNextWizardPage();
                }
            }
        }

        /// <summary>
        /// Gets Navigation Xml Path
        /// </summary>
        public string NavigationXmlPath { get; private set; }

        /// <summary>
        /// Gets the WzdPagesCount
        /// </summary>
        public int WzdPagesCount { get; private set; }

        /// <summary>
        /// Gets the IsRunOnceInstance
        /// </summary>
        public bool IsRunOnceInstance { get; private set; }

        /// <summary>
        /// Gets the CurrentPageIndex
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// Gets the CurrentPageModel
        /// </summary>
        public AbstractPageModel CurrentPageModel { get; private set; }

        /// <summary>
        /// Gets the CurrentPageType
        /// </summary>
        public WizardPageType CurrentPageType { get; private set; }

        /// <summary>
        /// Gets the CurrentPageView
        /// </summary>
        public IWizardPageView CurrentPageView { get; private set; }

        /// <summary>
        /// Defines OnRefreshNavigation Controls Event
        /// </summary>
        public event EventHandler<PageFooterStateChangedEventArgs> OnRefreshNavigationControls;

        /// <summary>
        /// Defines OnSetupCompleted Event
        /// </summary>
        public event EventHandler OnSetupCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmWizardBaseData"/> class.
        /// </summary>
        /// <param name="isRunOnceInstance">Boolean value to indicate whether we need to resume the Installation</param>
        /// <param name="wzdWorkflowType">WzdWorkflowType</param>
        public FrmWizardBaseData(bool isRunOnceInstance, WizardWorkflowTypes wzdWorkflowType)
        {
            // Set first because the Prepare methods read IsRunOnceInstance to decide whether the
            // installation model loads the resume XML.
            this.IsRunOnceInstance = isRunOnceInstance;
            // The session-end handler is registered only for silent runs, where no UI can react
            // when Windows shuts down or logs off.
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                // SystemEvents is static, so this subscription keeps a reference to this instance
                // for as long as it stays attached.
                Microsoft.Win32.SystemEvents.SessionEnding +=
                    new Microsoft.Win32.SessionEndingEventHandler(this.SystemEvents_SessionEnding);
            }

            // One slot per handled workflow type. Each starts as an empty list so the
            // CurrentWzdWorkflowType setter can tell built lists from unbuilt ones by their Count.
            this.WzdWorkflowPages = new Dictionary<WizardWorkflowTypes, WizardPagesList>();
            // Enum.GetValues yields every declared member, so a member added to
            // WizardWorkflowTypes without a case here falls to the default branch.
            foreach (WizardWorkflowTypes workflowType in Enum.GetValues(typeof(WizardWorkflowTypes)))
            {
                switch (workflowType)
                {
                    // These base workflows get their own empty, lazily built page list.
                    case WizardWorkflowTypes.Start:
                    case WizardWorkflowTypes.Online:
                    case WizardWorkflowTypes.DownloadOffline:
                    case WizardWorkflowTypes.Offline:
                    case WizardWorkflowTypes.WorkflowForAdditionalTools:
                    case WizardWorkflowTypes.DownloadOfflineAdditionalTools:
                    case WizardWorkflowTypes.OfflineAdditionalTools:
                        // Add throws ArgumentException on a duplicate key, but each enum value
                        // appears once in the loop unless two members share a numeric value.
                        this.WzdWorkflowPages.Add(workflowType, new WizardPagesList());
                        break;
                    // These installation variants get no dictionary entry, so the
                    // CurrentWzdWorkflowType setter cannot be given them.
                    case WizardWorkflowTypes.OnlineInstallation:
                    case WizardWorkflowTypes.OfflineInstallation:
                    case WizardWorkflowTypes.DownloadOfflineInstallation:
                        /*DO NOT EXECUTE for derived types, ONLY for +++ Onlyne/Offline/Download&Offline+++*/
                        /*Derived Types have same Models as respective Parent Types*/
                        break;
                    // Maintenance gets a slot, but GetAllWzdWorkflowPages never fills it.
                    case WizardWorkflowTypes.Maintenance:
                        this.WzdWorkflowPages.Add(workflowType, new WizardPagesList());
                        break;
                    default:
                        {
                            // An unhandled enum member is reported through Log.Summary.Require
                            // with a false condition. Whether that throws or only logs is decided
                            // by Log.Summary.
                            Log.Summary.Require(
                                false,
                                string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", this.CurrentWzdWorkflowType.ToString()));
                        }

                        // If Require returns, construction continues and that workflow simply has
                        // no dictionary entry.
                        break;
                }
            }

            // Loads OptionSetList for the requested workflow before the setter builds pages.
            // GetAllWzdWorkflowPages repeats this for the workflow it builds.
            this.InitializeWorkflowSpecificData(wzdWorkflowType);
            // This assignment builds or reuses the page list, rewinds it and may skip the start
            // page, so the Current* properties are valid only from here on.
            this.CurrentWzdWorkflowType = wzdWorkflowType;
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                // True when CheckIfUninstallActionNeeded reports None, meaning no uninstall has to
                // run before installing.
                bool isUninstallationDone = InstallerUtilities.CheckIfUninstallActionNeeded() == IsUninstallActionNeeded.None ? true : false;
                // A silent fresh install started on the Start workflow switches to Online. The
                // setter then builds the Online list and steps past its start page, while the
                // Start list stays cached.
                if (CommandLineArgument.Instance.TypeOfInstall == InstallType.Fresh
                    && this.CurrentWzdWorkflowType == WizardWorkflowTypes.Start)
                {
                    /*Workflow Initiated from Command Line or Default 'else' Mode - Default 'else' Mode will execute in case of Local/Network Path Installer Run*/
                    this.CurrentWzdWorkflowType = WizardWorkflowTypes.Online;
                }

                // Walks the active workflow's models in list order, including pages before the
                // cursor, so every page prepares its data without user input.
                foreach (var model in this.wzdPageList)
                {
                    // When no uninstall is needed, the uninstallation page is left unprepared and
                    // the loop moves to the next model.
                    if (model is UninstallationPageModel && isUninstallationDone == true)
                    {
                        // The uninstall page's IsInstallationAfterUninstallAll is not assigned
                        // either, so it keeps whatever value its model already has.
                        continue;
                    }

                    // Every other model learns whether installation follows an uninstall, e.g.
                    // false when the check returned None.
                    model.IsInstallationAfterUninstallAll = !isUninstallationDone;
                    // Each model does its own silent work here, in the same order the wizard would
                    // show the pages.
                    model.PrepareModelDataInSilentMode();
                    // A download model whose IsCancelRequested is set, e.g. by
                    // PauseSetupRunningThread, stops the loop. Later pages such as installation
                    // and finish then never run their silent preparation.
                    if (model is DownloadIntegrityExtractModel
                        && (model as DownloadIntegrityExtractModel).IsCancelRequested)
                    {
                        // Leaves only the foreach; the constructor then returns with the cursor
                        // where the setter left it.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmWizardBaseData"/> class.
        /// </summary>
        /// <param name="navigationXmlPath">NavigationXmlPath</param>
        public FrmWizardBaseData(string navigationXmlPath)
        {
            // Only the path is stored. WzdWorkflowPages, wzdPageList and all Current* properties
            // stay null or default, so the navigation members and the workflow setter need the
            // other constructor.
            this.NavigationXmlPath = navigationXmlPath;
        }

        /// <summary>
        /// Reset Wizard Page Index
        /// </summary>
        public void ResetWizardPageIndex()
        {
            // Rewinds the list. The index is then read before model and type because the type and
            // view are derived from the current entry, and the view last because it is built from
            // CurrentPageModel.
            this.wzdPageList.Reset();
            // Copies the list's position, so CurrentPageIndex reads whatever Reset leaves as the
            // current index.
            this.SetCurrentPageIndex();
            this.SetCurrentPageModel();
            this.SetCurrentPageType();
            // Creates a fresh view for the first page; any previous view object is dropped without
            // a further save.
            this.SetCurrentPageView();
        }

        /// <summary>
        /// Moves to the next wizard page
        /// </summary>
        /// <returns>if the navigation succeeded</returns>
        public bool MoveToNextWizardPage()
        {
            // Defaults to failure, which is also what the caller sees when the list is already on
            // its last page.
            bool isSuccess = false;
            // The outgoing page's edits are pushed into its model before the cursor moves, so they
            // survive when the view is replaced.
            this.SaveCurrentPageData();

            // When MoveNext returns false, e.g. on the last page, all Current* properties and the
            // existing view stay as they were.
            isSuccess = this.wzdPageList.MoveNext();
            if (isSuccess)
            {
                // Same refresh order as ResetWizardPageIndex; index first, view last.
                this.SetCurrentPageIndex();
                this.SetCurrentPageModel();
                this.SetCurrentPageType();
                this.SetCurrentPageView();
            }

            return isSuccess;
        }

        /// <summary>
        /// Moves to the previous wizard page
        /// </summary>
        /// <returns>if the navigation succeeded</returns>
        public bool MoveToPreviousWizardPage()
        {
            // Mirrors MoveToNextWizardPage but steps backwards.
            bool isSuccess = false;
            // Saved even when the move then fails, so edits reach the model either way.
            this.SaveCurrentPageData();

            // On the first page MoveBack reports failure and nothing is refreshed.
            isSuccess = this.wzdPageList.MoveBack();
            if (isSuccess)
            {
                // A new view is created for the previous page, built from that page's retained
                // model.
                this.SetCurrentPageIndex();
                this.SetCurrentPageModel();
                this.SetCurrentPageType();
                this.SetCurrentPageView();
            }

            return isSuccess;
        }

        /// <summary>
        /// Moves to wizard page
        /// </summary>
        /// <param name="fromPageIndex">page index to move from</param>
        /// <param name="toPageIndex">page index to move to</param>
        /// <returns>if the navigation succeeded</returns>
        public bool MoveToWizardPage(int fromPageIndex, int toPageIndex)
        {
            // Success depends only on whether the list accepts toPageIndex.
            bool isSuccess = false;
            // The current view's data is saved before any index changes, whatever the outcome.
            this.SaveCurrentPageData();

            // The list first takes toPageIndex. Only if that succeeds is MovetoPage called with
            // fromPageIndex, and the Current* properties are then read from wherever the list
            // stands after both calls.
            isSuccess = this.wzdPageList.SetCurrentIndex(toPageIndex);
            if (isSuccess)
            {
                // Runs only on success; its effect on the list's position is defined by
                // WizardPagesList.
                this.wzdPageList.MovetoPage(fromPageIndex);
                // Refreshed after both list calls so the properties reflect the final position.
                this.SetCurrentPageIndex();
                this.SetCurrentPageModel();
                this.SetCurrentPageType();
                this.SetCurrentPageView();
            }

            return isSuccess;
        }

        /// <summary>
        /// Checks if previous page is start page from options page
        /// </summary>
        /// <returns>is previous page start or not</returns>
        public bool IsPreviousPageStart()
        {
            // Exact type comparison, so subclasses of OptionsPageModel or StartPageNewModel do not
            // match. The current model must be non-null, and its PreviousModel must be non-null
            // when the current page is the options page, or GetType throws NullReferenceException.
            return typeof(OptionsPageModel) == this.CurrentPageModel.GetType()
                    && typeof(StartPageNewModel) == this.CurrentPageModel.PreviousModel.GetType() ? true : false;
        }

        /// <summary>
        /// Checks if previous page is finish page
        /// </summary>
        /// <returns>is previous page finish or not</returns>
        public bool IsPreviousPageFinish()
        {
            // Same exact-type test on the previous model only. A null PreviousModel throws
            // NullReferenceException rather than returning false.
            return typeof(FinishPageModel) == this.CurrentPageModel.PreviousModel.GetType() ? true : false;
        }

        /// <summary>
        /// Launch Processes On Finish
        /// </summary>
        public void LaunchProcessesOnFinish()
        {
            // Does nothing unless the current page is exactly a FinishPageModel.
            if (typeof(FinishPageModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as FinishPageModel).LaunchProcessOnFinish();
            }
        }

        /// <summary>
        /// Pauses the currently running setup process.
        /// </summary>
        public void PauseSetupRunningThread()
        {
            // Dispatches on the exact runtime type of the current model. Pages of any other type
            // are left untouched.
            if (typeof(InstallationPageModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as InstallationPageModel).PauseSetupRunningProcess();
            }
            else if (typeof(DownloadIntegrityExtractModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as DownloadIntegrityExtractModel).IsCancelRequested = true;
                (this.CurrentPageModel as DownloadIntegrityExtractModel).PauseSetupRunningProcess();
            }
            else if(typeof(UninstallationPageModel)==this.CurrentPageModel.GetType())
                (this.CurrentPageModel as UninstallationPageModel).PauseSetupRunningProcess();
        }

        /// <summary>
        /// Pauses or resumes the currently running Download or Extract thread.
        /// </summary>
        /// <param name="isPaused">True for pause / False for Resume</param>
        public void PauseDownloadThread(bool isPaused)
        {
            // Only a download page reacts. On any other page both pause and resume requests are
            // ignored.
            if (typeof(DownloadIntegrityExtractModel) == this.CurrentPageModel.GetType())
            {
                // The flag picks Pause or Resume on the same model instance, so the two calls are
                // expected to pair up.
                if (isPaused)
                {
                    (this.CurrentPageModel as DownloadIntegrityExtractModel).Pause();
                }
                else
                {
                    (this.CurrentPageModel as DownloadIntegrityExtractModel).Resume();
                }
            }
        }

        /// <summary>
        /// Saves the state of the currently running operation before setup is cancelled.
        /// So that when the app is launched again its possible to resume from the last known state.
        /// </summary>
        public void SaveSetupResumedStatus()
        {
            // Builds the RunOnce command line. For an English UI it reads: the quoted executable
            // path, a space, PackagesExtractedScopePath, then ",/l:en,/t:RunOnce".
            StringBuilder argumentString = new StringBuilder();
            // The executable path is quoted so a path containing spaces stays one token.
            argumentString.Append("\"");
            // Online and WorkflowForAdditionalTools restart from InstallerDataMgr's temporary
            // backup executable. Every other workflow restarts from the running application's own
            // path.
            if (this.currentWzdWorkflowType == WizardWorkflowTypes.Online || this.currentWzdWorkflowType == WizardWorkflowTypes.WorkflowForAdditionalTools)
            {
                argumentString.Append(InstallerDataMgr.Instance.SetUpTempBackupExePath);
            }
            else
            {
                argumentString.Append(Utility.GetApplicationFullPath());
            }

            argumentString.Append("\"");
            argumentString.Append(" ");
            // Arguments after the path are joined with commas, not spaces.
            argumentString.Append(InstallerDataMgr.Instance.PackagesExtractedScopePath);
            argumentString.Append(",");
            // The two-letter ISO language of the current UI culture, e.g. "de" for de-DE, so the
            // restarted setup can use the same language.
            argumentString.Append("/l:" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            argumentString.Append(",");
            // Marks the restarted process as a RunOnce launch.
            argumentString.Append("/t:RunOnce");

            // The same resume-file path the Prepare methods read when IsRunOnceInstance is set and
            // then delete.
            string resumedXmlFilePath = Utility.GetCombinedPath(
                                            Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

            // Resume data is written only from the installation or finish page, using exact types,
            // and only while the model is not marked aborted.
            if ((typeof(InstallationPageModel) == this.CurrentPageModel.GetType()
                    || typeof(FinishPageModel) == this.CurrentPageModel.GetType())
                && this.CurrentPageModel.IsSetupProcessAborted == false)
            {
                // Inside the block the model is chosen by PageType, not runtime type. If PageType
                // matches neither, no XML is written, but the RunOnce entry is still added.
                if (WizardPageType.Installation == this.CurrentPageModel.PageType)
                {
                    ((InstallationPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(resumedXmlFilePath, InstallationMode.Installer);
                    // Logs the path only when the installation model's tree was saved.
                    Log.Summary.LogInformation("InstallationPageModel: resumed xml file path: " + resumedXmlFilePath);
                }
                else if (WizardPageType.Finish == this.CurrentPageModel.PageType)
                {
                    ((FinishPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(resumedXmlFilePath, InstallationMode.Installer);
                    // Same as the installation branch, but saves the finish page's tree.
                    Log.Summary.LogInformation("FinishPageModel: resumed xml file path: " + resumedXmlFilePath);
                }

                // Logged whenever this block runs, even if neither branch above saved XML.
                Log.Summary.LogInformation(
                    "The current setup resumed status is successfully added to RenviLia_Resume_Status.xml file.");
                // Records the exact command before it goes into the registry.
                Log.Summary.LogInformation(string.Format("RunOnce Command written to registry is {0}", argumentString.ToString()));

                // An HKCU RunOnce value named after the product, so Windows starts the setup once
                // at the user's next logon.
                Utility.WriteToHKCURunOnceRegistry(Utility.GetAppProductName(), argumentString.ToString());
                Log.Summary.LogInformation(
                      "CmdLine arguments to launch setup is successfully added to HKCU - RunOnce registry key.");
            }
            else
            {
                // Nothing is saved or registered. The log says whether the abort flag or the page
                // type was the reason.
                Log.Summary.LogInformation(
                    this.CurrentPageModel.IsSetupProcessAborted ?
                        "Setup process contains aborted status: skipped saving its information to xml file and to HKCU RunOnce registry." :
                        "Current page model is neither InstallationPageModel nor FinishPageModel");
            }
        }

        /// <summary>
        /// Initializes Workflow Specific Data
        /// </summary>
        /// <param name="wzdWorkflowType">wzdWorkflowType</param>
        private void InitializeWorkflowSpecificData(WizardWorkflowTypes wzdWorkflowType)
        {
            // Sets OptionSetList for the workflow, which each Prepare method then gives to its
            // OptionsPageController.
            switch (wzdWorkflowType)
            {
                case WizardWorkflowTypes.Start:
                case WizardWorkflowTypes.Online:
                case WizardWorkflowTypes.DownloadOffline:
                case WizardWorkflowTypes.Offline:
                    // For base workflows the InstallerDataMgr flag picks all option sets.
                    // Otherwise only the additional ones are loaded.
                    if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                    {
                        this.OptionSetList = InstallerDataMgr.Instance.GetAllOptionSets();
                    }
                    else
                    {
                        this.OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
                    }

                    break;
                case WizardWorkflowTypes.WorkflowForAdditionalTools:
                case WizardWorkflowTypes.DownloadOfflineAdditionalTools:
                case WizardWorkflowTypes.OfflineAdditionalTools:
                    // Additional-tools workflows always use the additional option sets.
                    this.OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
                    break;
                case WizardWorkflowTypes.Maintenance:
                    // Maintenance leaves OptionSetList as it was from any earlier call.
                    break;
                default:
                    {
                        // Unhandled types are reported through Log.Summary.Require, and
                        // OptionSetList is left unchanged.
                        Log.Summary.Require(
                            false,
                            string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", this.CurrentWzdWorkflowType.ToString()));
                    }

                    break;
            }
        }

        /// <summary>
        /// Gets List Of All Wizard workflow specific Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>WizardPagesList</returns>
        private WizardPagesList GetAllWzdWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // Starts empty, and is returned empty for Maintenance and for unhandled types.
            var allPagesList = new WizardPagesList();
            // Re-runs option-set loading for the workflow being built. The options page may belong
            // to a workflow other than the one the constructor started with, so it needs the
            // matching set.
            this.InitializeWorkflowSpecificData(workflowType);

            switch (workflowType)
            {
                // The Start workflow has one page and no options page.
                case WizardWorkflowTypes.Start:
                    /*PageIndex # 0*/
                    var startPageModel = new StartPageNewModel(workflowType);
                    // The start page only wires footer changes and workflow selection; it has no
                    // completion event.
                    startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
                    startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;
                    allPagesList.Add(startPageModel);
                    break;
                case WizardWorkflowTypes.Online:
                    // Each Prepare method returns a new list that replaces the empty one created
                    // above.
                    allPagesList = this.PrepareOnlineInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.DownloadOffline:
                    allPagesList = this.PrepareDownloadOfflineWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.Offline:
                    allPagesList = this.PrepareOfflineInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.OfflineAdditionalTools:
                    allPagesList = this.PrepareOfflineAdditionalToolsInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.WorkflowForAdditionalTools:
                    allPagesList = this.PrepareWorkflowForAdditionalToolsInstWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.DownloadOfflineAdditionalTools:
                    // The additional-tools download variant reuses the download-offline builder
                    // with its own workflow type, so it shows the same page sequence.
                    allPagesList = this.PrepareDownloadOfflineWorkflowPages(workflowType);
                    break;
                case WizardWorkflowTypes.Maintenance:
                    // Maintenance stays empty, so the setter finds Count 0 and rebuilds it on
                    // every switch.
                    break;
                default:
                    {
                        // Unlike the constructor and InitializeWorkflowSpecificData, this message
                        // names the workflow type passed in.
                        Log.Summary.Require(
                            false,
                            string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", workflowType.ToString()));
                    }

                    break;
            }

            // Never null, so the setter can always read Count and cache the result.
            return allPagesList;
        }

        /// <summary>
        /// Prepare Online Installation Workflow Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>Pages List </returns>
        private WizardPagesList PrepareOnlineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            /*PageIndex # 0*/
            var startPageModel = new StartPageNewModel(workflowType);
            // Every page's footer changes go through one handler, which re-raises them as
            // OnRefreshNavigationControls.
            startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Lets the start page switch the wizard to another workflow's list.
            startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

            /*PageIndex # 1*/
            var licensePageModel = new LicensePageModel(workflowType);
            // The license model is created and subscribed even when it is later left out of the
            // list.
            licensePageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 2*/
            var optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            // The controller is used only to build the model. The list holds just
            // optionsPageController.Model.
            optionsPageController.Model.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 3*/
            var progressModel = new DownloadIntegrityExtractModel(workflowType);
            progressModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Download, installation and uninstallation all report completion through the same
            // handler, which raises OnSetupCompleted.
            progressModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            // Path of the resume XML, from the app log directory and a file name kept in app
            // settings.
            string resumedXmlFilePath = Utility.GetCombinedPath(
                                            Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // A run-once launch loads the saved installation state from the resume XML. A normal
            // launch starts an empty installation model.
            InstallationPageModel installationModel = IsRunOnceInstance ?
                                                     new InstallationPageModel(resumedXmlFilePath, workflowType) : new InstallationPageModel(workflowType);
            // The file is deleted right after the model is created, whichever constructor ran, so
            // a later build gets a path with no file behind it.
            Utility.DeleteExistingFile(resumedXmlFilePath);

            installationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            installationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;
            // The uninstallation page has no PageIndex note; its place is fixed only by the order
            // of the Add calls below.
            var uninstallationModel = new UninstallationPageModel(workflowType);
            // Wired like the other pages, so its footer changes and completion reach the form too.
            uninstallationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            uninstallationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*Last Page*/
            var finishPageModel = new FinishPageModel(workflowType);
            // The finish page reports footer changes only; no completion event is subscribed.
            finishPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            var onlineWzdInstPages = new WizardPagesList();
            // The start page always comes first; the setter steps past it for Online.
            onlineWzdInstPages.Add(startPageModel);

            // The license page appears only if the license is not yet accepted or must always be
            // shown. With it the list has 7 pages, without it 6.
            if (licensePageModel.IsAcceptedLicense == false || licensePageModel.ShowLicenseAlways == true)
            {
                onlineWzdInstPages.Add(licensePageModel);
            }

            // Final order is options, uninstall, download, install, finish. It differs from the
            // PageIndex notes above, which count creation order.
            onlineWzdInstPages.Add(optionsPageController.Model);
            onlineWzdInstPages.Add(uninstallationModel);
            onlineWzdInstPages.Add(progressModel);
            onlineWzdInstPages.Add(installationModel);
            onlineWzdInstPages.Add(finishPageModel);
            // Returned unsaved; the caller stores it in WzdWorkflowPages.
            return onlineWzdInstPages;
        }

        /// <summary>
        /// Prepare Download Offline Installation Workflow Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>Pages List </returns>
        private WizardPagesList PrepareDownloadOfflineWorkflowPages(WizardWorkflowTypes workflowType)
        {
            /*PageIndex # 0*/
            var startPageModel = new StartPageNewModel(workflowType);
            // The download-only flow has no installation or uninstallation page, so the resume
            // file is not read or deleted.
            startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

            /*PageIndex # 1*/
            var licensePageModel = new LicensePageModel(workflowType);
            // License creation and the inclusion rule match the online flow.
            licensePageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 2*/
            var optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            // Options are built from the OptionSetList loaded for this workflow type.
            optionsPageController.Model.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 3*/
            var progressModel = new DownloadIntegrityExtractModel(workflowType);
            progressModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // The download page's completion is the only OnSetupCompleted source in this flow.
            progressModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*Last Page*/
            var finishPageModel = new FinishPageModel(workflowType);
            // The finish page follows the download page directly.
            finishPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            var onlineWzdInstPages = new WizardPagesList();
            onlineWzdInstPages.Add(startPageModel);

            // With the license the list is start, license, options, download, finish (5 pages);
            // without it, 4.
            if (licensePageModel.IsAcceptedLicense == false || licensePageModel.ShowLicenseAlways == true)
            {
                onlineWzdInstPages.Add(licensePageModel);
            }

            onlineWzdInstPages.Add(optionsPageController.Model);
            onlineWzdInstPages.Add(progressModel);
            onlineWzdInstPages.Add(finishPageModel);
            // The variable name aside, this is the download-offline list.
            return onlineWzdInstPages;
        }

        /// <summary>
        /// Prepare Offline Installation Workflow Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>Pages List </returns>
        private WizardPagesList PrepareOfflineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            /*PageIndex # 0*/
            var startPageModel = new StartPageNewModel(workflowType);
            // The offline flow includes both uninstall and installation pages, like online.
            startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

            /*PageIndex # 1*/
            var licensePageModel = new LicensePageModel(workflowType);
            // Same license handling as the other builders.
            licensePageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 2*/
            var uninstallationModel = new UninstallationPageModel(workflowType);
            // Created before the options page but added after it.
            uninstallationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            uninstallationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*PageIndex # 3*/
            var optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            // Options model, subscribed like the others.
            optionsPageController.Model.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 4*/
            var progressModel = new DownloadIntegrityExtractModel(workflowType);
            progressModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // The download page's completion is routed through the shared handler.
            progressModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*PageIndex # 5*/
            string resumedXmlFilePath = Utility.GetCombinedPath(
                Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // Same resume-file handling as the online flow: load when run-once, otherwise empty.
            InstallationPageModel installationModel = IsRunOnceInstance ?
                                                        new InstallationPageModel(resumedXmlFilePath, workflowType) : new InstallationPageModel(workflowType);
            // Deleted immediately after use, as in the online builder.
            Utility.DeleteExistingFile(resumedXmlFilePath);

            installationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // The installation model's completion also reaches OnSetupCompleted.
            installationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*Last Page*/
            var finishPageModel = new FinishPageModel(workflowType);
            // Finish page, last in the list.
            finishPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            var offlineWzdInstPages = new WizardPagesList();
            offlineWzdInstPages.Add(startPageModel);

            // The license is conditional here as well.
            if (licensePageModel.IsAcceptedLicense == false || licensePageModel.ShowLicenseAlways == true)
            {
                offlineWzdInstPages.Add(licensePageModel);
            }

            // Same page order as the online flow despite the different creation order.
            offlineWzdInstPages.Add(optionsPageController.Model);
            offlineWzdInstPages.Add(uninstallationModel);
            offlineWzdInstPages.Add(progressModel);
            offlineWzdInstPages.Add(installationModel);
            offlineWzdInstPages.Add(finishPageModel);
            return offlineWzdInstPages;
        }

        /// <summary>
        /// Prepare Offline Additional Tools Installation Workflow Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>Pages List </returns>
        private WizardPagesList PrepareOfflineAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            /*PageIndex # 0*/
            var startPageModel = new StartPageNewModel(workflowType);
            // The offline additional-tools flow has no uninstallation page.
            startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

            /*PageIndex # 1*/
            var licensePageModel = new LicensePageModel(workflowType);
            // License handling matches the other flows.
            licensePageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 2*/
            var optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            // Uses the additional option sets that InitializeWorkflowSpecificData loads for this
            // type.
            optionsPageController.Model.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 3*/
            var progressModel = new DownloadIntegrityExtractModel(workflowType);
            progressModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Download completion is routed through the shared handler.
            progressModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*PageIndex # 4*/
            string resumedXmlFilePath = Utility.GetCombinedPath(
                Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // Resume-file handling matches the online and offline flows.
            InstallationPageModel installationModel = IsRunOnceInstance ?
                                                        new InstallationPageModel(resumedXmlFilePath, workflowType) : new InstallationPageModel(workflowType);
            // Consumed and deleted as in the other installing flows.
            Utility.DeleteExistingFile(resumedXmlFilePath);

            installationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Installation completion also reaches OnSetupCompleted.
            installationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*Last Page*/
            var finishPageModel = new FinishPageModel(workflowType);
            // Finish page wired for footer changes only.
            finishPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            var offlineWzdInstPages = new WizardPagesList();
            offlineWzdInstPages.Add(startPageModel);

            // The license is conditional here too.
            if (licensePageModel.IsAcceptedLicense == false || licensePageModel.ShowLicenseAlways == true)
            {
                offlineWzdInstPages.Add(licensePageModel);
            }

            // Order is options, download, install, finish; no uninstall step.
            offlineWzdInstPages.Add(optionsPageController.Model);
            offlineWzdInstPages.Add(progressModel);
            offlineWzdInstPages.Add(installationModel);
            offlineWzdInstPages.Add(finishPageModel);
            // Same page set and order as PrepareWorkflowForAdditionalToolsInstWorkflowPages, apart
            // from the workflow type given to each model.
            return offlineWzdInstPages;
        }

        /// <summary>
        /// Prepare Workflow For Additional Tools Inst Workflow Pages
        /// </summary>
        /// <param name="workflowType">WizardWorkflowTypes</param>
        /// <returns>Pages List </returns>
        private WizardPagesList PrepareWorkflowForAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            /*PageIndex # 0*/
            var startPageModel = new StartPageNewModel(workflowType);
            // Builds the same page set as the offline additional-tools flow, but the setter steps
            // past this start page.
            startPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            startPageModel.OnWzdWorkflowSelectionChanged += this.startPageModel_OnWzdWorkflowSelectionChanged;

            /*PageIndex # 1*/
            var licensePageModel = new LicensePageModel(workflowType);
            // License handling matches the other flows.
            licensePageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 2*/
            var optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            // Options come from the additional option sets.
            optionsPageController.Model.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            /*PageIndex # 3*/
            var progressModel = new DownloadIntegrityExtractModel(workflowType);
            progressModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Download completion is routed through the shared handler.
            progressModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*PageIndex # 4*/
            string resumedXmlFilePath = Utility.GetCombinedPath(
                Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // Resume-file handling matches the other installing flows.
            InstallationPageModel installationModel = IsRunOnceInstance ?
                                                        new InstallationPageModel(resumedXmlFilePath, workflowType) : new InstallationPageModel(workflowType);
            // Deleted right after the installation model is created.
            Utility.DeleteExistingFile(resumedXmlFilePath);

            installationModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;
            // Installation completion also reaches OnSetupCompleted.
            installationModel.OnSetupProgressCompleted += this.progressModel_OnSetupProgressCompleted;

            /*Last Page*/
            var finishPageModel = new FinishPageModel(workflowType);
            // Finish page wired for footer changes only.
            finishPageModel.OnPageFooterStateChanged += this.Model_OnPageFooterStateChanged;

            var offlineWzdInstPages = new WizardPagesList();
            offlineWzdInstPages.Add(startPageModel);

            // The license is conditional as in every builder.
            if (licensePageModel.IsAcceptedLicense == false || licensePageModel.ShowLicenseAlways == true)
            {
                offlineWzdInstPages.Add(licensePageModel);
            }

            // Options, download, install and finish follow the optional license page.
            offlineWzdInstPages.Add(optionsPageController.Model);
            offlineWzdInstPages.Add(progressModel);
            offlineWzdInstPages.Add(installationModel);
            offlineWzdInstPages.Add(finishPageModel);
            // Returned to GetAllWzdWorkflowPages, which returns it to the setter for caching.
            return offlineWzdInstPages;
        }

        /// <summary>
        /// Sets the current page index.
        /// </summary>
        private void SetCurrentPageIndex()
        {
            /*NOTE: always set page index before setting page model & type*/
            this.CurrentPageIndex = this.wzdPageList.CurrentIndex;
        }

        /// <summary>
        /// Sets the current page model.
        /// </summary>
        private void SetCurrentPageModel()
        {
            // Can be null when the list has no current entry, e.g. an empty Maintenance list.
            // SetCurrentPageView then leaves the view null.
            this.CurrentPageModel = this.wzdPageList.Current;
        }

        /// <summary>
        /// Sets the type of the current page.
        /// </summary>
        private void SetCurrentPageType()
        {
            // WizardPageType.None stands for no current entry, so callers need not null-check the
            // model to read the type.
            this.CurrentPageType = (null != this.wzdPageList.Current) ? this.wzdPageList.Current.PageType : WizardPageType.None;
        }

        /// <summary>
        /// Sets the current page data(model, view, etc) needed to properly render the 
        /// wizard page.
        /// </summary>
        private void SetCurrentPageView()
        {
            // Cleared first so a null model, or a model without the attribute, leaves no view of
            // the previous page behind.
            this.CurrentPageView = null;
            if (null != this.CurrentPageModel)
            {
                var modelType = this.CurrentPageModel.GetType();
                // Reads WizardPageViewAttribute declared directly on the model's class; inherited
                // attributes are ignored because inherit is false.
                var attributes =
                    modelType.GetCustomAttributes(typeof(WizardPageViewAttribute), false) as
                    WizardPageViewAttribute[];

                // Writes the model's class name to standard output on every view refresh.
                System.Console.WriteLine("Class:\t{0}", modelType.Name);

                // A model class without the attribute is reported through Require, and
                // CurrentPageView stays null.
                if (0 == attributes.Length)
                {
                    // With a null view, SaveCurrentPageData then has nothing to save for this
                    // page.
                    Log.Summary.Require(false, "The given page model is not having WizardPageViewAttribute!");
                }
                else
                {
                    // Only the first attribute is used if several are returned.
                    var wzdPageViewAttr = attributes[0];
                    // The view type needs a public constructor taking the model as its only
                    // argument. The "as" cast yields null if the created object does not implement
                    // IWizardPageView.
                    this.CurrentPageView =
                        Activator.CreateInstance(wzdPageViewAttr.ViewObjType, new object[] { this.CurrentPageModel })
                        as IWizardPageView;
                }
            }
        }

        /// <summary>
        /// Saves the current page data.
        /// </summary>
        private void SaveCurrentPageData()
        {
            // A null view (no attribute, null model, or the path-only constructor) means nothing
            // is saved and the move still goes ahead.
            if (null != this.CurrentPageView)
            {
                // Lets the view copy its controls' values into its model before navigation
                // replaces it.
                this.CurrentPageView.SaveUIData();
            }
        }

        /// <summary>
        /// Systems the events_ session ending.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Microsoft.Win32.SessionEndingEventArgs" /> instance containing the event data.</param>
        private void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            // Only system shutdown and logoff trigger a save; other session-end reasons are
            // ignored.
            if (e.Reason == Microsoft.Win32.SessionEndReasons.SystemShutdown ||
                e.Reason == Microsoft.Win32.SessionEndReasons.Logoff)
            {
                // Re-reads the current model straight from the list, so the save uses the list's
                // actual position even if the property is stale.
                this.CurrentPageModel = this.wzdPageList.Current;

                // Logged before any save so the shutdown is recorded even if saving fails.
                Log.Summary.LogInformation("Windows shutdown is triggered during Silent Installation and application is closing...");
                // Uses the status-file setting, not the resume-file one, and writes no RunOnce
                // entry, unlike SaveSetupResumedStatus.
                string resumedXmlFilePath = Utility.GetCombinedPath(
                    Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE));
                // Exact-type check, as in SaveSetupResumedStatus, but the abort flag is not
                // consulted here.
                if (typeof(InstallationPageModel) == this.CurrentPageModel.GetType()
                    || typeof(FinishPageModel) == this.CurrentPageModel.GetType())
                {
                    // The branch is picked by runtime type here, not by PageType.
                    if (this.CurrentPageModel.GetType() == typeof(InstallationPageModel))
                    {
                        ((InstallationPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(resumedXmlFilePath, InstallationMode.Installer);
                    }
                    else if (this.CurrentPageModel.GetType() == typeof(FinishPageModel))
                    {
                        ((FinishPageModel)this.CurrentPageModel).XmlTvModel.SaveAsXml(resumedXmlFilePath, InstallationMode.Installer);
                    }

                    // Logged once after either branch has saved its tree.
                    Log.Summary.LogInformation(
                      "Set up is stopped during silent installation due to Windows shutdown/restart. The current setup installed status is successfully written to RenviLia_Status.xml file.");
                }
                else
                {
                    // On any other page nothing is written, only this message.
                    Log.Summary.LogInformation("Silent Installation of Setup process contains aborted status. There is no component installed during this session as Current page model is neither InstallationPageModel nor FinishPageModel");
                }
            }
        }

        /// <summary>
        /// Handles the OnPageFooterStateChanged event of the Model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PageFooterStateChangedEventArgs"/> instance containing the event data.</param>
        private void Model_OnPageFooterStateChanged(object sender, PageFooterStateChangedEventArgs e)
        {
            // Both arguments must be non-null; failures go through Log.Summary.Require.
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            // With no subscribers the footer change is dropped without error.
            if (null != this.OnRefreshNavigationControls)
            {
                // The originating page model is passed on as sender, so the form can tell which
                // page changed its footer.
                this.OnRefreshNavigationControls(sender, e);
            }
        }

        /// <summary>
        /// Handles the OnSetupProgressCompleted Event of the win form.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void progressModel_OnSetupProgressCompleted(object sender, EventArgs e)
        {
            // Shared by download, installation and uninstallation models, and checked the same way
            // as the footer handler.
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);

            // Without a subscriber, completion is not reported any further.
            if (null != this.OnSetupCompleted)
            {
                // Sender is the completing model, not this object.
                this.OnSetupCompleted(sender, e);
            }
        }

        /// <summary>
        /// Handles the OnWzdWorkflowSelectionChanged Event of the startPageModel
        /// In case of Delete/ReInstall Or Get Description flow
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Selected Wzd Workflow</param>
        private void startPageModel_OnWzdWorkflowSelectionChanged(object sender, WorkflowSelectionChangedEventArgs e)
        {
            // The event args carry the chosen workflow, so they are required to be non-null.
            Log.Summary.Require(null != e);
            // Sender is required as in the other handlers, though only e is used.
            Log.Summary.Require(null != sender);

            /*This causes to use selected workflow type to get descriptions/etc. in WZD steps*/
            this.CurrentWzdWorkflowType = e.WorkFlowType;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources such as closing sockets/DB connection.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup path before finalization is suppressed.
            this.Dispose(true);

            // Take this object off the finalization queue to prevent finalization 
            // code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing.
        /// Disposes all the created resources of this class
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> to perform all
        /// application-defined tasks.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup runs only on the Dispose() path and only for the active list. The
            // finalizer passes false and disposes nothing.
            if (disposing && null != this.wzdPageList)
            {
                // After this the active list is disposed, so navigation on this instance is no
                // longer expected.
                this.wzdPageList.Dispose();
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="FrmWizardBaseData"/> class.
        /// </summary>
        ~FrmWizardBaseData()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(false);
        }

        #endregion
    }
}
