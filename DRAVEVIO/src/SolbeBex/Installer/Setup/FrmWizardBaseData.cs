#region Using directives

#region System directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

#endregion // System directives

#region ProjectSpaceReferences

using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages;
using DRAVEVIO.SolbeBex.Installer.Pages.Controller;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

#endregion // ProjectSpaceReferences

#endregion // Using directives

namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    public class FrmWizardBaseData : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Private List To Store pages Inside. Including model and controller
        /// </summary>
        private WizardPagesList wzdPageList = null;

        /// <summary>
        /// Current wizard workflow selected by user to be processed.
        /// </summary>
        private WizardWorkflowTypes currentWzdWorkflowType;

        #endregion // Private Members

        #region Public Members

        /// <summary>
        /// Avaliable optionset documents from installer DB
        /// </summary>
        public IList<OptionSetDocument> OptionSetList { get; private set; }

        /// <summary>
        /// Current list of wizard pages attached to current wizard work flow type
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
        /// All the wizard work flow pages list. WizardWorkflowTypes acts as the key to get specific wizard work flow page list.
        /// </summary>
        public IDictionary<WizardWorkflowTypes, WizardPagesList> WzdWorkflowPages { get; private set; }

        /// <summary>
        /// Current wizard workflow selected by user to be processed.
        /// </summary>
        public WizardWorkflowTypes CurrentWzdWorkflowType
        {
            get
            {
                return this.currentWzdWorkflowType;
            }
            private set
            {
                this.currentWzdWorkflowType = value;
                // Each workflow's page list is built only once. An empty list in WzdWorkflowPages
                // means "not built yet", so the first selection builds the pages and later
                // selections reuse the same models and any data entered in them. The value must be
                // a key that the constructor added, or the dictionary indexer throws.
                if (this.WzdWorkflowPages[this.currentWzdWorkflowType].Count != 0)
                {
                    this.wzdPageList = this.WzdWorkflowPages[this.currentWzdWorkflowType];
                }
                else
                {
                    // Building the pages also reloads OptionSetList for this workflow, because the
                    // options page controller is created from it.
                    this.wzdPageList = GetAllWzdWorkflowPages(this.currentWzdWorkflowType);
                    this.WzdWorkflowPages[this.currentWzdWorkflowType] = this.wzdPageList;
                }

                // WzdPagesCount follows the chosen list, so a license page that was left out gives
                // a count one lower.
                this.WzdPagesCount = this.wzdPageList.Count;
                // Every workflow switch starts at the first page of the new list. The current
                // index, model, type and view are all refreshed together so they never point into
                // the old list.
                ResetWizardPageIndex();

                // Move to next wizard page unless the workflow is None, offline installation or offline installation of additional tools.
                // Note: Any other wizard work flow selection change during wizard shuld be handled within main form.
                if (WizardWorkflowTypes.None != this.currentWzdWorkflowType
                    && WizardWorkflowTypes.OfflineInstallation != this.currentWzdWorkflowType
                    && WizardWorkflowTypes.OfflineInstallationForAdditionalTools != this.currentWzdWorkflowType)
                {
                    // For these workflows the user has already picked the workflow on the start
                    // page, so the wizard moves straight past the new list's own start page. The
                    // saved UI data belongs to the start page view that is still current.
                    MoveToNextWizardPage();
                }
            }
        }

        /// <summary>
        /// Navigation xml path
        /// </summary>
        public string NavigationXmlPath { get; private set; }

        /// <summary>
        /// Total number of wizard pages in current wizard workflow
        /// </summary>
        public int WzdPagesCount { get; private set; }

        /// <summary>
        /// Is current instance running after restart.
        /// </summary>
        public bool IsRunOnceInstance { get; private set; }

        /// <summary>
        /// Current(active) page index in current wizard workflow
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// Current(active) page model belonging to active page in current wizard workflow.
        /// </summary>
        public AbstractPageModel CurrentPageModel { get; private set; }

        /// <summary>
        /// Current(active) page type in current wizard workflow.
        /// </summary>
        public WizardPageType CurrentPageType { get; private set; }

        /// <summary>
        /// Current(active) page view belonging to active page in current wizard workflow.
        /// </summary>
        public IWizardPageView CurrentPageView { get; private set; }

        #endregion // Public Members

        #region Events

        /// <summary>
        /// Event for refresh navigation controls of wizard form due to wizard page change during setup
        /// </summary>
        public event EventHandler<PageFooterStateChangedEventArgs> OnRefreshNavigationControls;

        /// <summary>
        /// Event for completed setup, when all components are downloaded and installed.
        /// </summary>
        public event EventHandler OnSetupCompleted = null;

        #endregion // Events

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isRunOnceInstance">passed bool flag: if the current instance is runonce instance</param>
        /// <param name="wzdWorkflowType">current wizard workflow type selected by user to create specifi wizard workflow and its corresponding pages</param>
        public FrmWizardBaseData(bool isRunOnceInstance, WizardWorkflowTypes wzdWorkflowType)
        {
            // Clear the pagelist for any previous setup process. Setup will be reset when launched more than once during s session            
            this.wzdPageList = null;

            // This must be set before the pages are built, because the page builders choose the
            // resume-file constructor of InstallationPageModel based on this flag.
            IsRunOnceInstance = isRunOnceInstance;
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                // Only silent installs save their status on shutdown or logoff, because no UI is
                // there to pause and write resume state.
                SystemEvents.SessionEnding += new SessionEndingEventHandler(this.SystemEvents_SessionEnding);
            }

            // Workflows not added here have no entry, so they cannot be selected through
            // CurrentWzdWorkflowType without a KeyNotFoundException.
            this.WzdWorkflowPages = new Dictionary<WizardWorkflowTypes, WizardPagesList>();
            foreach (WizardWorkflowTypes workflowType in Enum.GetValues(typeof(WizardWorkflowTypes)))
            {
                // Every enum value must be listed in one of these groups. A new value falls to the
                // default branch and is reported through Log.Summary.Require.
                switch (workflowType)
                {
                    case WizardWorkflowTypes.None:
                    case WizardWorkflowTypes.OnlineInstallation:
                    case WizardWorkflowTypes.OfflineInstallation:
                    case WizardWorkflowTypes.DownloadOffline:
                    case WizardWorkflowTypes.DownloadOfflineForAdditionalTools:
                    case WizardWorkflowTypes.OfflineInstallationForAdditionalTools:
                    case WizardWorkflowTypes.OfflineInstallationForAdvancedMode:
                        this.WzdWorkflowPages.Add(workflowType, new WizardPagesList());
                        break;
                    case WizardWorkflowTypes.InstallationTools:
                    case WizardWorkflowTypes.DownloadAllToolsOffline:
                    case WizardWorkflowTypes.OfflineInstallAllTools:
                        // Not handled in 3.1.0;
                        break;
                    case WizardWorkflowTypes.UnInstallation:
                        this.WzdWorkflowPages.Add(workflowType, new WizardPagesList());
                        break;
                    default:
                        Log.Summary.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", new object[] { this.CurrentWzdWorkflowType.ToString() }));
                        break;
                }
            }

            // This loads OptionSetList before the setter below builds the pages that use it.
            InitializeWorkflowSpecificData(wzdWorkflowType);

            // Going through the property builds the page list, resets the index and, for most
            // workflows, advances past the start page.
            CurrentWzdWorkflowType = wzdWorkflowType;

            #region Perform actions for silent installation

            // If the installation process is silent there is no need of UI Pages. All the data to process the setup
            // is taken from the command line parameters which is already stored in the installer data manager.
            // There is no need of any wizard pages to be initilized for this case. So send them to finish page.
            if (CommandLineArgument.Instance.IsInstallationSilent)
            {
                // check if uninstall is needed or not.
                bool isUninstallationDone = false;
                // The result decides below whether the uninstall page is skipped and how
                // IsInstallationAfterUninstallAll is set on each model.
                if (InstallerUtilities.CheckIfUninstallActionNeeded() == IsUninstallActionNeeded.No)
                {
                    isUninstallationDone = true;
                }

                // If install type is full and workflow specific elements are to be installed
                if (CommandLineArgument.Instance.TypeOfInstall == InstallType.Install && CurrentWzdWorkflowType == WizardWorkflowTypes.None)
                {
                    // Assigning the property again rebuilds the list for the online workflow and
                    // moves to its second page. The loop below then walks the new list.
                    CurrentWzdWorkflowType = WizardWorkflowTypes.OnlineInstallation;
                }

                // In silent mode the models do their work here, in list order, with no views
                // shown. For example, in the online list the order is uninstall, then download,
                // then install, then finish.
                foreach (AbstractPageModel pageModel in this.wzdPageList)
                {
                    // Check if uninstall is already exited and next page is to deal with uninstall page : skip prepareing the mode data.
                    if (pageModel is UninstallationPageModel && isUninstallationDone)
                    {
                        continue;
                    }
                    // This must be set before PrepareModelDataInSilentMode so the model can read
                    // it.
                    pageModel.IsInstallationAfterUninstallAll = !isUninstallationDone;                    
                    pageModel.PrepareModelDataInSilentMode();

                    // If cancel is requested for the core installation. Break and load finish page.
                    if (pageModel is DownloadIntegrityExtractModel && (pageModel as DownloadIntegrityExtractModel).IsCancelRequested)
                    {
                        // If the download was cancelled, the pages after it are not prepared. The
                        // wizard then goes to the finish page with whatever state exists.
                        break;
                    }
                }
            }
            #endregion // Perform actions for silent installation
        }

        /// <summary>
        /// Constructor For RunOnce
        /// </summary>
        /// <param name="navigationXmlPath">navigaiton xml file path</param>
        public FrmWizardBaseData(string navigationXmlPath)
        {
            // This constructor only records the path. No page lists, option sets or workflow are
            // set up, so the navigation members must not be used on such an instance.
            NavigationXmlPath = navigationXmlPath;
        }

        #region Public Methods

        /// <summary>
        /// Reset wizard to its intial page
        /// </summary>
        public void ResetWizardPageIndex()
        {
            // This puts the list back at its first page. The four setters that follow keep the
            // cached current-page members consistent with the list.
            this.wzdPageList.Reset();
            SetCurrentPageIndex();
            SetCurrentPageModel();
            SetCurrentPageType();
            SetCurrentPageView();
        }

        /// <summary>
        /// Move to next wizard page from current page
        /// </summary>
        /// <returns>Success or Failure in performing the required action</returns>
        public bool MoveToNextWizardPage()
        {
            bool result = false;

            // The view is replaced on every page change, so the UI data must be copied into the
            // model before moving, or edits are lost.
            SaveCurrentPageData();

            // MoveNext returns false at the last page. In that case the current page members stay
            // unchanged, although the current page data has already been saved.
            result = this.wzdPageList.MoveNext();
            if (result)
            {
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();
                
            }

            return result;
        }

        /// <summary>
        /// Move to previous wizard page from current page
        /// </summary>
        /// <returns>Success or Failure in performing the required action</returns>
        public bool MoveToPreviousWizardPage()
        {
            bool result = false;

            // This saves the UI data before leaving the page, just as forward navigation does.
            SaveCurrentPageData();

            // MoveBack returns false at the first page. Nothing else changes in that case.
            result = this.wzdPageList.MoveBack();
            if (result)
            {
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();

               
                 
            }

            return result;
        }

        /// <summary>
        /// Move to specific page from given page number
        /// </summary>
        /// <param name="toPageIndex">page to be moved</param>
        /// <param name="fromPageIndex">page from which wizard is moved</param>
        /// <returns></returns>
        public bool MoveToWizardPage(int fromPageIndex, int toPageIndex)
        {
            bool result = false;

            SaveCurrentPageData();

            // The target index is validated and set first. Only if it succeeds is the origin page
            // recorded with MovetoPage.
            result = this.wzdPageList.SetCurrentIndex(toPageIndex);
            if (result)
            {
                // The origin index is passed to the list after the jump, before the cached
                // current-page members are refreshed from it.
                this.wzdPageList.MovetoPage(fromPageIndex);
                SetCurrentPageIndex();
                SetCurrentPageModel();
                SetCurrentPageType();
                SetCurrentPageView();
            }

            return result;
        }

        /// <summary>
        /// Is previous page active page start Page?
        /// </summary>
        /// <returns>True if previous page is start page</returns>
        public bool IsPreviousPageStart()
        {
            // This is true only when the options page is showing directly after the start page.
            // Both model types must match exactly; subclasses do not count.
            return typeof(OptionsPageModel) == this.CurrentPageModel.GetType() && typeof(StartPageNewModel) == this.CurrentPageModel.PreviousModel.GetType();
        }

        /// <summary>
        /// Is previous page active page Finish Page?
        /// </summary>
        /// <returns>True if previous page is Finish page</returns>
        public bool IsPreviousPageFinish()
        {
            // This compares the exact type of the model before the current one with
            // FinishPageModel.
            return typeof(FinishPageModel) == this.CurrentPageModel.PreviousModel.GetType();
        }

        /// <summary>
        /// Launches the specified processes based on options select by user on finish page of setup wizard.
        /// </summary>
        public void LaunchProcessesOnFinish()
        {
            // Processes chosen on the finish page are launched only while that page is current. On
            // any other page this does nothing.
            if (typeof(FinishPageModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as FinishPageModel).LaunchProcessOnFinish();
            }
        }

        /// <summary>
        /// Pause the thread on the basis of the page thread is running.
        /// </summary>
        /// <remarks>There can be three pages which run on a thread - Installation - Uninstall - Download.</remarks>
        public void PauseSetupRunningThread()
        {
            // Only the installation, download and uninstallation pages run work on a thread. On
            // any other page this call does nothing.
            if (typeof(InstallationPageModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as InstallationPageModel).PauseSetupRunningProcess();
            }
            else if (typeof(DownloadIntegrityExtractModel) == this.CurrentPageModel.GetType())
            {
                (this.CurrentPageModel as DownloadIntegrityExtractModel).IsCancelRequested = true;
                (this.CurrentPageModel as DownloadIntegrityExtractModel).PauseSetupRunningProcess();
            }
            else if (typeof(UninstallationPageModel) == this.CurrentPageModel.GetType())
                (this.CurrentPageModel as UninstallationPageModel).PauseSetupRunningProcess();
        }

        /// <summary>
        /// Pause or resume the download thread
        /// </summary>
        /// <param name="isPaused">True/False</param>
        public void PauseDownloadThread(bool isPaused)
        {
            // Pause and resume affect only the download page. On other pages the flag is ignored.
            if (typeof(DownloadIntegrityExtractModel) == this.CurrentPageModel.GetType())
            {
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
        /// Save setup status - set information to runonce and xml file
        /// </summary>
        public void SaveSetupResumedStatus()
        {

            // This builds the command line stored in RunOnce. With an executable path P, a scope
            // path S and UI language "de", it becomes: "P" S,/l:de,/t:RunOnce. Only the executable
            // path is quoted, so the comma-separated arguments follow a single space.
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");

            if (currentWzdWorkflowType == WizardWorkflowTypes.OnlineInstallation 
                || currentWzdWorkflowType == WizardWorkflowTypes.DownloadOfflineForAdditionalTools)
            {
                // For online installation and additional-tools download, the restart uses the
                // temporary backup copy of the setup executable instead of the running executable.
                sb.Append(InstallerDataMgr.Instance.SetUpTempBackupExePath);
            }
            else
            {
                sb.Append(Utility.GetApplicationFullPath());
            }
            sb.Append("\"");
            sb.Append(" ");
            sb.Append(InstallerDataMgr.Instance.PackagesExtractedScopePath);
            sb.Append(",");
            // This passes the current UI language so the restarted setup can be launched with the
            // same language.
            sb.Append("/l:" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            sb.Append(",");
            sb.Append("/t:RunOnce");

            // This is the same file the page builders read when IsRunOnceInstance is true, so the
            // restarted instance picks up the saved component status.
            string resumeXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // Resume state is written only on the installation or finish page and only when the
            // setup was not aborted. On any other page, or after an abort, neither the XML file
            // nor the registry is touched.
            if ((typeof(InstallationPageModel) == this.CurrentPageModel.GetType() || typeof(FinishPageModel) == this.CurrentPageModel.GetType()) && !this.CurrentPageModel.IsSetupProcessAborted)
            {
                
                // The XML is written before the RunOnce entry, so the restarted instance finds the
                // status file when it starts.
                if (WizardPageType.Processing == this.CurrentPageModel.PageType)
                {
                    (this.CurrentPageModel as InstallationPageModel).XmlTvModel.SaveAsXml(resumeXmlPath, InstallationMode.Install, false);
                    Log.Summary.LogInformation("InstallationPageModel: resumed xml file path: " + resumeXmlPath);
                }
                
                else if (WizardPageType.Finish == this.CurrentPageModel.PageType)
                {
                    (this.CurrentPageModel as FinishPageModel).XmlTvModel.SaveAsXml(resumeXmlPath, InstallationMode.Install, false);
                    Log.Summary.LogInformation("FinishPageModel: resumed xml file path: " + resumeXmlPath);
                }
                

                Log.Summary.LogInformation("The current setup resumed status is successfully added to RenviLia_Resume_Status.xml file.");
                Log.Summary.LogInformation(string.Format("RunOnce Command written to registry is {0}", sb.ToString()));
                // The entry is named after the product, so a second save replaces the earlier
                // command instead of adding another one.
                Utility.WriteToHKCURunOnceRegistry(Utility.GetAppProductName(), sb.ToString());
                Log.Summary.LogInformation("CmdLine arguments to launch setup is successfully added to HKCU - RunOnce registry key.");
            }
 
            else
            {
                // This logs which of the two conditions prevented the save.
                Log.Summary.LogInformation(this.CurrentPageModel.IsSetupProcessAborted ? "Setup process contains aborted status: skipped saving its information to xml file and to HKCU RunOnce registry." : "Current page model is neither InstallationPageModel nor FinishPageModel");
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes the workflow specific data.
        /// </summary>
        /// <param name="wzdWorkflowType">Workflow type selected by user</param>
        private void InitializeWorkflowSpecificData(WizardWorkflowTypes wzdWorkflowType)
        {
            // This selects which option sets the options page offers, depending on the workflow.
            // Uninstallation needs none, so OptionSetList keeps its previous value there.
            switch (wzdWorkflowType)
            {
                case WizardWorkflowTypes.None:
                case WizardWorkflowTypes.OnlineInstallation:
                case WizardWorkflowTypes.DownloadOffline:
                case WizardWorkflowTypes.OfflineInstallation:
                    {
                        // Is it to be raunched from DriveApplicationBuilder Tool: In that case no pruning of optionsetlist.
                        bool driveApplicationBuilderSpecificAction = InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction;
                        // When launched for DriveApplicationBuilder, all option sets are offered.
                        // Otherwise only the additional ones are offered.
                        if (driveApplicationBuilderSpecificAction)
                        {
                            OptionSetList = InstallerDataMgr.Instance.GetAllOptionSets();
                        }
                        else
                        {
                            OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
                        }
                    }
                    break;               
                case WizardWorkflowTypes.DownloadOfflineForAdditionalTools:
                case WizardWorkflowTypes.OfflineInstallationForAdvancedMode:
                case WizardWorkflowTypes.OfflineInstallationForAdditionalTools:
                    {
                        // The additional-tools and advanced-mode workflows always use the
                        // additional option sets, whatever the DriveApplicationBuilder flag says.
                        OptionSetList = InstallerDataMgr.Instance.GetAllAdditionalOptionSets();
                    }
                    break;
                case WizardWorkflowTypes.UnInstallation:
                    {
                        //Do nothing
                    }
                    break;
                default:
                    Log.Summary.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", new object[] { this.CurrentWzdWorkflowType.ToString() }));
                    break;
            }
        }

        /// <summary>
        /// Get all wizard pages of workflowtype.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>list of all pages of the particular wizard workflowtype</returns>
        private WizardPagesList GetAllWzdWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // Workflows with an empty case below return this empty list. An empty list leaves the
            // dictionary entry looking "not built", so it is rebuilt on each selection.
            WizardPagesList wzdPages = new WizardPagesList();
            // Option sets are loaded before any OptionsPageController is created, because the
            // controller takes OptionSetList when it is constructed.
            InitializeWorkflowSpecificData(workflowType);

            switch (workflowType)
            {
            
                // The None workflow has only the start page, where the user picks the real
                // workflow. The selection event then switches the page list.
                case WizardWorkflowTypes.None:
                    {
                        StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
                        startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
                        startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);
                        wzdPages.Add(startPageModel);
                    }
                    break;
                case WizardWorkflowTypes.OnlineInstallation:
                    {
                        wzdPages = PrepareOnlineInstWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.DownloadOffline:
                    {
                        wzdPages = PrepareDownloadOfflineWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.OfflineInstallation:
                    {
                        wzdPages = PrepareOfflineInstWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.OfflineInstallationForAdditionalTools:
                    {
                        wzdPages = PrepareOfflineAdditionalToolsInstWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.DownloadOfflineForAdditionalTools:
                    {
                        wzdPages = PrepareWorkflowForAdditionalToolsInstWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.OfflineInstallationForAdvancedMode:
                    {
                        // Advanced-mode offline installation deliberately reuses the
                        // download-offline page sequence.
                        wzdPages = PrepareDownloadOfflineWorkflowPages(workflowType);
                    }
                    break;
                case WizardWorkflowTypes.InstallationTools:
                    {
                    }
                    break;

                case WizardWorkflowTypes.DownloadAllToolsOffline:
                    {
                    }
                    break;
                case WizardWorkflowTypes.OfflineInstallAllTools:
                    {
                    }
                    break;
                case WizardWorkflowTypes.UnInstallation:
                    {
                    }
                    break;
                default:
                    Log.Summary.Require(false, string.Format(CultureInfo.CurrentUICulture, "The given wizard workflow: {0} is not handled programatically!", new object[] { workflowType.ToString() }));
                    break;
            }

            return wzdPages;
        }

        /// <summary>
        /// Prepares the online installation workflow pages.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>WizardPagesList: list of pages realted to online installation workflow</returns>
        private WizardPagesList PrepareOnlineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // Every workflow list begins with a start page wired to the selection event, so the
            // user can switch workflow from any list.
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            OptionsPageController optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            optionsPageController.Model.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            DownloadIntegrityExtractModel wizardDownloadProgressModel = new DownloadIntegrityExtractModel(workflowType);
            wizardDownloadProgressModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            wizardDownloadProgressModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            string installationStatusXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            // A RunOnce instance builds the installation model from the saved status file so it
            // can continue where the restart interrupted it. The model must read the file in its
            // constructor, because the file is deleted on the next line.
            InstallationPageModel installationModel = IsRunOnceInstance ? new InstallationPageModel(installationStatusXmlPath, workflowType) : new InstallationPageModel(workflowType);
            // The status file is deleted whether or not it was read, so a later run does not
            // resume from stale state. It is written again only by SaveSetupResumedStatus.
            Utility.DeleteExistingFile(installationStatusXmlPath);
            installationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            installationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            // The uninstallation page sits between the options and the download pages, so existing
            // components are removed before new ones are downloaded and installed.
            UninstallationPageModel uninstallationModel = new UninstallationPageModel (workflowType);
            uninstallationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            uninstallationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);
            
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            WizardPagesList wizardPageList = new WizardPagesList();
            wizardPageList.Add(startPageModel);
            // The license page is included only while the license is not yet accepted or is
            // configured to be always shown. This shifts the index of every later page by one.
            if (!licensePageModel.IsAcceptedLicense || licensePageModel.ShowLicenseAlways)
            {
                wizardPageList.Add(licensePageModel);
            }
            wizardPageList.Add(optionsPageController.Model);
            // The order here is the navigation order: uninstall, download, install, finish. Each
            // progress page reports completion through OnSetupCompleted.
            wizardPageList.Add(uninstallationModel);
            wizardPageList.Add(wizardDownloadProgressModel);
            wizardPageList.Add(installationModel);
            wizardPageList.Add(finishPageModel);

            return wizardPageList;
        }

        /// <summary>
        /// Prepares the download offline workflow pages.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>WizardPagesList: list of pages realted to download offline  workflow</returns>
        private WizardPagesList PrepareDownloadOfflineWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // Download-only workflows have no installation or uninstallation page, so no resume
            // status file is read or deleted here.
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            OptionsPageController optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            optionsPageController.Model.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
                        
            DownloadIntegrityExtractModel wizardDownloadProgressModel = new DownloadIntegrityExtractModel(workflowType);
            wizardDownloadProgressModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            wizardDownloadProgressModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            WizardPagesList wizardPageList = new WizardPagesList();
            wizardPageList.Add(startPageModel);
            if (!licensePageModel.IsAcceptedLicense || licensePageModel.ShowLicenseAlways)
            {
                wizardPageList.Add(licensePageModel);
            }
            wizardPageList.Add(optionsPageController.Model);   
            wizardPageList.Add(wizardDownloadProgressModel);
            wizardPageList.Add(finishPageModel);

            return wizardPageList;
        }

        /// <summary>
        /// Prepares the offline installation workflow pages.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>WizardPagesList: list of pages realted to offline installation workflow</returns>
        private WizardPagesList PrepareOfflineInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            UninstallationPageModel uninstallationModel = new UninstallationPageModel (workflowType);
            uninstallationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            uninstallationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            OptionsPageController optionsPageController = new OptionsPageController(this.OptionSetList,workflowType);
            optionsPageController.Model.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            DownloadIntegrityExtractModel wizardDownloadProgressModel = new DownloadIntegrityExtractModel(workflowType);
            wizardDownloadProgressModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            wizardDownloadProgressModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);
            
            // This follows the same rule as the online workflow: read the resume file if
            // restarted, then delete it.
            string installationStatusXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            InstallationPageModel installationModel = IsRunOnceInstance ? new InstallationPageModel(installationStatusXmlPath, workflowType) : new InstallationPageModel(workflowType);
            Utility.DeleteExistingFile(installationStatusXmlPath);

            installationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            installationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            
            WizardPagesList wizardPageList = new WizardPagesList();
            wizardPageList.Add(startPageModel);
            if (!licensePageModel.IsAcceptedLicense || licensePageModel.ShowLicenseAlways)
            {
                wizardPageList.Add(licensePageModel);
            }
            wizardPageList.Add(optionsPageController.Model);
            wizardPageList.Add(uninstallationModel);
            wizardPageList.Add(wizardDownloadProgressModel);
            wizardPageList.Add(installationModel);
            wizardPageList.Add(finishPageModel);

            return wizardPageList;
        }

        /// <summary>
        /// Prepares the offline installation workflow pages.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>WizardPagesList: list of pages realted to offline installation workflow</returns>
        private WizardPagesList PrepareOfflineAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // The offline additional-tools workflow installs without an uninstallation step:
            // options, then download, then install, then finish.
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            OptionsPageController optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            optionsPageController.Model.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            DownloadIntegrityExtractModel wizardDownloadProgressModel = new DownloadIntegrityExtractModel(workflowType);
            wizardDownloadProgressModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            wizardDownloadProgressModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            string installationStatusXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            InstallationPageModel installationModel = IsRunOnceInstance ? new InstallationPageModel(installationStatusXmlPath, workflowType) : new InstallationPageModel(workflowType);
            Utility.DeleteExistingFile(installationStatusXmlPath);

            installationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            installationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);
            
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            WizardPagesList wizardPageList = new WizardPagesList();
            wizardPageList.Add(startPageModel);
            if (!licensePageModel.IsAcceptedLicense || licensePageModel.ShowLicenseAlways)
            {
                wizardPageList.Add(licensePageModel);
            }
            wizardPageList.Add(optionsPageController.Model);
            wizardPageList.Add(wizardDownloadProgressModel);
            wizardPageList.Add(installationModel);
            wizardPageList.Add(finishPageModel);
            return wizardPageList;
        }

        /// <summary>
        /// Prepares the offline installation workflow pages.
        /// </summary>
        /// <param name="workflowType">wizard workflow type</param>
        /// <returns>WizardPagesList: list of pages realted to offline installation workflow</returns>
        private WizardPagesList PrepareWorkflowForAdditionalToolsInstWorkflowPages(WizardWorkflowTypes workflowType)
        {
            // This builds the same sequence as the offline additional-tools workflow, but with its
            // own workflow type passed to every model.
            StartPageNewModel startPageModel = new StartPageNewModel(workflowType);
            startPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            startPageModel.OnWzdWorkflowSelectionChanged += new EventHandler<WorkflowSelectionChangedEventArgs>(this.startPageModel_OnWzdWorkflowSelectionChanged);

            LicensePageModel licensePageModel = new LicensePageModel(workflowType);
            licensePageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            OptionsPageController optionsPageController = new OptionsPageController(this.OptionSetList, workflowType);
            optionsPageController.Model.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            DownloadIntegrityExtractModel wizardDownloadProgressModel = new DownloadIntegrityExtractModel(workflowType);
            wizardDownloadProgressModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            wizardDownloadProgressModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);

            string installationStatusXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            InstallationPageModel installationModel = IsRunOnceInstance ? new InstallationPageModel(installationStatusXmlPath, workflowType) : new InstallationPageModel(workflowType);
            Utility.DeleteExistingFile(installationStatusXmlPath);

            installationModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);
            installationModel.OnSetupProgressCompleted += new EventHandler(this.progressModel_OnSetupProgressCompleted);
                        
            FinishPageModel finishPageModel = new FinishPageModel(workflowType);
            finishPageModel.OnPageFooterStateChanged += new EventHandler<PageFooterStateChangedEventArgs>(this.Model_OnPageFooterStateChanged);

            WizardPagesList wizardPageList = new WizardPagesList();
            wizardPageList.Add(startPageModel);
            if (!licensePageModel.IsAcceptedLicense || licensePageModel.ShowLicenseAlways)
            {
                wizardPageList.Add(licensePageModel);
            }
            wizardPageList.Add(optionsPageController.Model);
            wizardPageList.Add(wizardDownloadProgressModel);
            wizardPageList.Add(installationModel);
            wizardPageList.Add(finishPageModel);
            return wizardPageList;
        }

        /// <summary>
        /// Set current page index from wizard pages list
        /// </summary>
        private void SetCurrentPageIndex()
        {
            // The setters below must run in this order. The type and the view depend on the model
            // that was set just before them.
            this.CurrentPageIndex = this.wzdPageList.CurrentIndex;
        }

        /// <summary>
        /// Set current page model from wizard pages list
        /// </summary>
        private void SetCurrentPageModel()
        {
            this.CurrentPageModel = this.wzdPageList.Current;
        }

        /// <summary>
        /// Set current page type from wizard pages list
        /// </summary>
        private void SetCurrentPageType()
        {
            // When the list has no current page, the type falls back to None instead of
            // throwing.
            this.CurrentPageType = this.wzdPageList.Current != null ? this.wzdPageList.Current.PageType : WizardPageType.None;
        }

        /// <summary>
        /// Set current page model from wizard pages list. Page View is the gui page displayed on the basis of its corresponding page model.
        /// </summary>
        /// <remarks>
        /// Currently model and view combined is called page, which need to be changed for consistency in terminology.
        /// </remarks>
        private void SetCurrentPageView()
        {
            // A new view instance is created on every page change, built from the current model.
            // The previous view is not reused, so the models hold all lasting page state.
            this.CurrentPageView = null;
            if (null != this.CurrentPageModel)
            {
                Type modelType = this.CurrentPageModel.GetType();
                // The view type comes from the WizardPageViewAttribute on the model class itself.
                // The attribute is not looked up on base classes, because inherit is false.
                Attribute[] attributes = (WizardPageViewAttribute[])modelType.GetCustomAttributes(typeof(WizardPageViewAttribute), false);
                Console.WriteLine("Class:\t{0}", modelType.Name);
                if (attributes.Length == 0)
                {
                    // A model without the attribute is reported and leaves CurrentPageView null.
                    // Navigation still works, but no page is shown.
                    Log.Summary.Require(false, "The given page model is not having WizardPageViewAttribute!");
                }
                else
                {
                    WizardPageViewAttribute wzdPageViewAttr = attributes[0] as WizardPageViewAttribute;

                    // The view type must have a public constructor that takes the page model as
                    // its only argument, or Activator throws.
                    this.CurrentPageView = Activator.CreateInstance(wzdPageViewAttr.ViewObjType, new Object[] { this.CurrentPageModel }) as IWizardPageView;
                }
            }
        }

        /// <summary>
        /// Saving current page data before entering data
        /// </summary>
        private void SaveCurrentPageData()
        {
            // There is nothing to save before the first view exists, and nothing to save when a
            // model had no view attribute.
            if (null != this.CurrentPageView)
            {
                this.CurrentPageView.SaveUIData();
            }
        }


        /// <summary>
        ///  Handles the SessionEnding event of the SystemEvents control.
        ///  This event occurs when Microsoft Windows or the user is shutting down the system. This event is also raised when a user logs off.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Microsoft.Win32.SessionEndingEventArgs"/> instance containing the event data.</param>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // For StartUp Install case
            if (e.Reason == SessionEndReasons.SystemShutdown || e.Reason == SessionEndReasons.Logoff)
            {
                // In silent mode pages are not navigated, so the cached model may be stale. It is
                // refreshed from the list before the status is saved.
                this.CurrentPageModel = this.wzdPageList.Current;
                Log.Summary.LogInformation("Windows shutdown is triggered during Silent Installation and application is closing...");
                // This uses a different configuration key than the resume file, so the shutdown
                // status and the RunOnce resume data are kept in separate files.
                string strStatusXmlPath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE));
                // Only the installation and finish pages carry component status worth saving.
                // Anything earlier means nothing has been installed yet.
                if ((typeof(InstallationPageModel) == this.CurrentPageModel.GetType() || typeof(FinishPageModel) == this.CurrentPageModel.GetType()))
                {                    
                    // if current page is installation page model, save the latest component status in the RenviLia_Status.xml file.
                    if (this.CurrentPageModel.GetType() == typeof(InstallationPageModel))
                    {
                        (this.CurrentPageModel as InstallationPageModel).XmlTvModel.SaveAsXml(strStatusXmlPath, InstallationMode.Install, false);
                    }
                    // if current page is Finish page model, it means installation is completed, complete the xml file.
                    else if (this.CurrentPageModel.GetType() == typeof(FinishPageModel))
                    {
                        (this.CurrentPageModel as FinishPageModel).XmlTvModel.SaveAsXml(strStatusXmlPath, InstallationMode.Install, false);
                    }
                    Log.Summary.LogInformation("Set up is stopped during silent installation due to Windows shutdown/restart. The current setup installed status is successfully written to RenviLia_Status.xml file.");
                }
                else
                {
                    Log.Summary.LogInformation("Silent Installation of Setup process contains aborted status. There is no component installed during this session as Current page model is neither InstallationPageModel nor FinishPageModel");
                }
            }
        }

        #endregion // Private Methods

        #region Event Handlers

        /// <summary>
        /// Current page model event when footer state changes
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void Model_OnPageFooterStateChanged(object sender, PageFooterStateChangedEventArgs e)
        {
            // Both arguments are required. The event is then forwarded unchanged, so the main form
            // sees the originating model as the sender.
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);

            if (this.OnRefreshNavigationControls != null)
            {
                this.OnRefreshNavigationControls(sender, e);
            }
        }

        /// <summary>
        /// Current page model event when setup progresses is completed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void progressModel_OnSetupProgressCompleted(object sender, System.EventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);

            // This relays completion from any of the download, installation or uninstallation
            // models to the main form.
            if (this.OnSetupCompleted != null)
            {
                this.OnSetupCompleted(sender, e);
            }
        }

        /// <summary>
        /// Workflow selection changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void startPageModel_OnWzdWorkflowSelectionChanged(object sender, WorkflowSelectionChangedEventArgs e)
        {
            Log.Summary.Require(null != e);
            Log.Summary.Require(null != sender);
            // Going through the property rebuilds or reuses the workflow's list and, for most
            // workflows, moves to its second page.
            this.CurrentWzdWorkflowType = e.WorkFlowType;
        }

        #endregion Event Handlers

        #region IDispose Implementation

        /// <summary>
        /// Public method to handle dispose logic for current wizard data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose logic for current wizard data.
        /// </summary>
        /// <param name="disposing">true for disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // The page list is reset only on an explicit Dispose. The finalizer path leaves
            // managed objects alone, because they may already have been finalized.
            if (disposing && wzdPageList != null)
            {
                wzdPageList.Dispose();
            }         
        }

        /// <summary>
        /// This finalizer runs only if Dispose was not called, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~FrmWizardBaseData()
        {
            Dispose(false);
        }

        #endregion
    }
}
