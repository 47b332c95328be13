/*
 * Holds the wizard page models for the maintenance tool page and the start page, plus a data
 * holder for install progress. MaintenanceToolPageModel resolves the version description file and
 * a localized license page when it is built. GetPackageInfo then fills LstCompInstallData from
 * that file and the installed components, and GetCompNotFromBaselineAndLatestVersion flags each
 * entry. GetPackageInfo must run first: with LstCompInstallData still null, the flagging loop
 * throws and the failure is only logged. StartPageNewModel fills its display strings in
 * LoadViewData and opens localized help. Both models set footer button flags over the base
 * defaults and then raise OnPageFooterStateChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using Component = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Component;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
   [WizardPageView(typeof(MaintenanceToolStartPage))]
    public class MaintenanceToolPageModel : AbstractPageModel
    {
        /// <summary>
        /// Version checker taken from the InstallerDataMgr singleton; it answers version queries
        /// and install checks for this page.
        /// </summary>
        private IVersionChecker1 versionChecker;
        /// <summary>
        /// Path of the version description file, or an empty string when the file did not exist at
        /// construction; GetPackageInfo requires it to be non-empty and existing.
        /// </summary>
        private string dabVersionFile;

        /// <summary>
        /// Rebuilt on each GetPackageInfo call and null before the first one;
        /// GetCompNotFromBaselineAndLatestVersion reads it.
        /// </summary>
        public IList<IComponentInstallData> LstCompInstallData { get; private set; }
        public IList<IComponentInstallData> LstPrvCbpCompInstallData { get; private set; }
        public bool IsDABVersionDescFileExist { get; private set; }

        /// <summary>
        /// Maps each LstCompInstallData entry to true when it matches a latest or baseline release
        /// entry or carries this installer's product key, otherwise false.
        /// </summary>
        public IDictionary<IComponentInstallData, bool> CompInstalledCollection { get; private set; }

        /// <summary>
        /// Static, so each construction overwrites the path for every instance.
        /// </summary>
        public static string LicenseDescFilePath { get; private set; }

        /// <summary>
        /// Constructor for MaintenanceToolPageModel
        /// </summary>
        public MaintenanceToolPageModel(WizardWorkflowTypes workflowType)
            : base(workflowType)
        {
            InstalledCompListInfo = new List<string>();

            // Must be assigned before LoadPackageBasicProperty, which reads ToolVersion through
            // this checker.
            versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            // Copied once here; GetPackageInfo and GetCompNotFromBaselineAndLatestVersion read the
            // singleton flag directly instead of this copy.
            DriveApplicationBuilderspecific = (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction);
            LoadPackageBasicProperty();
            SetLicenseDescFilePath();
        }
        public List<string> InstalledCompListInfo { get; set; }
        public bool IsUpdatingProduct { get; set; }

        public string ToolVersion { get; private set; }
        public bool DriveApplicationBuilderspecific { get; set; }

        #region IWorkflowSelectionUpdater Members

        public event EventHandler<WorkflowSelectionChangedEventArgs> OnWzdWorkflowSelectionChanged;

        #endregion

        /// <summary>
        /// Method called to Load Drive application Builder properties
        /// </summary>
        private void LoadPackageBasicProperty()
        {
            ToolVersion = versionChecker.GetDriveApplicationBuilderVersion;

            dabVersionFile = GetDABVersionCheckFile();
            // True only when the resolved path is non-empty and the file exists at this moment.
            IsDABVersionDescFileExist = !String.IsNullOrEmpty(dabVersionFile) && File.Exists(dabVersionFile);
        }

        /// <summary>
        /// Method to set Language Path
        /// </summary>
        private void SetLicenseDescFilePath()
        {
            CultureInfo cultureValue = Thread.CurrentThread.CurrentUICulture;
            string twoLetterCode = cultureValue.TwoLetterISOLanguageName;
            // The license files use the suffix zh-CHS, so every Chinese culture is mapped to it
            // before the switch.
            if (twoLetterCode == "zh")
                twoLetterCode = @"zh-CHS";

            // Files are looked up in _doc\LicenseInfo below the application startup folder.
            string licenseInfoDirPath = Path.Combine(Application.StartupPath, Path.Combine("_doc", "LicenseInfo"));
            switch (twoLetterCode)
            {
                case "en":
                case "de":
                case "fr":
                case "zh-CHS":
                case "es":
                    // Example: culture de-DE gives "de" and License_Information_de.htm; culture
                    // ja-JP falls to the default and gets the English file.
                    LicenseDescFilePath = Path.Combine(licenseInfoDirPath, string.Concat("License_Information_", twoLetterCode, ".htm"));
                    break;
                default:
                    LicenseDescFilePath = Path.Combine(licenseInfoDirPath, "License_Information_en.htm");
                    break;
            }

            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded information page '{0}'", LicenseDescFilePath));
        }

        /// <summary>
        /// Method to open the help browser window
        /// </summary>
        public void GetHelpBrowserWindow()
        {
            // Any failure, such as a missing help file or no program to open it, is logged through
            // HandleException instead of propagating to the caller.
            try
            {
                string helpFileUrl = "";

                CultureInfo cultureValue = Thread.CurrentThread.CurrentUICulture;
                string twoLetterCode = cultureValue.TwoLetterISOLanguageName;
                if (twoLetterCode == "zh")
                    twoLetterCode = @"zh-CHS";

                // Help pages live in _doc\LinksAndInformation\IM_HelpFiles; the same five
                // languages as the license page are supported, others fall back to English.
                string linksAndInformationDir = Path.Combine(Application.StartupPath, Path.Combine("_doc", Path.Combine("LinksAndInformation", "IM_HelpFiles")));
                switch (twoLetterCode)
                {
                    case "en":
                    case "de":
                    case "fr":
                    case "zh-CHS":
                    case "es":
                        helpFileUrl = Path.Combine(linksAndInformationDir, "AB_IM_General_" + twoLetterCode + ".html");
                        break;
                    default:
                        helpFileUrl = Path.Combine(linksAndInformationDir, "AB_IM_General_en.html");
                        break;
                }

                ProcessStartInfo info = new ProcessStartInfo();
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded information page '{0}'", helpFileUrl));
                info.FileName = helpFileUrl;
                // Shell execution lets Windows open the .html path with its associated program;
                // the file's existence is not checked beforehand.
                info.UseShellExecute = true;
                info.RedirectStandardOutput = false;
                info.CreateNoWindow = true;
                info.Arguments = "";
                Process.Start(info);
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to show links and information page!", ex);
            }
        }

        /// <summary>
        /// Overriden method of base class to set footer button state and setting behavior of footer buttons
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            // Base defaults are applied first so that the assignments below override them, and the
            // event then tells the view to refresh.
            base.SetPageFooterBehavior();
            IsVisibleResetToDefaultBtn = false;
            IsVisibleCancelBtn = true;
            IsEnableCancelBtn = true;
            IsVisibleNavigationBar = true;
            if (OnPageFooterStateChanged != null)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }

        }

        /// <summary>
        /// Get Package along with the packages which doesn't corresponds to the baseline version.
        /// </summary>

        public void GetPackageInfo()
        {
#pragma warning disable 612,618
            // Both preconditions concern the description file resolved at construction; the
            // obsolete-member warnings for Require are silenced around them.
            Log.Detailed.Require(!string.IsNullOrEmpty(dabVersionFile), Resources.Error_Log_DescFile);
            Log.Detailed.Require(File.Exists(dabVersionFile), Resources.Error_Log_DescFile);
#pragma warning restore 612,618
            string customerscope = InstallerDataMgr.Instance.GetCustomerPackageScope();

            // The list starts empty on every call, so repeated calls do not accumulate entries.
            LstCompInstallData = new List<IComponentInstallData>();
            var desDoc = new ABDescriptionDocument(dabVersionFile);
            // First pass: distributed components from the description document are kept when
            // installed or installed in a newer version. In Drive Application Builder specific
            // mode all such components are kept; otherwise only those
            // IsComponentInstalledInOtherProduct accepts.
            foreach (IComponentInfo comp in desDoc.LstDistributedComponent)
            {
                IComponentResult installResult = versionChecker.CheckIfComponentInstalled(comp);
                if ((installResult.CompInstallStatus == ComponentInstalledStatus.Installed) ||
                    (installResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled))
                {
                    if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == true)
                    {
                        LstCompInstallData.Add(installResult.GetCompInstallData);
                    }
                    else
                    {
                        if (IsComponentInstalledInOtherProduct(installResult.GetCompInstallData.CompDescId))
                            LstCompInstallData.Add(installResult.GetCompInstallData);
                    }

                  
                }
            }

            // Second pass: installed components reported for the description file and the customer
            // scope are merged into the list.
            IList<IComponentInstallData> instldComponentList = versionChecker.GetInstalledComponentLst(dabVersionFile, customerscope);

            // Removes duplicates per component id and installed product version, keeping the entry
            // that sorts first by descending CompDescVersion; example: two entries for the same id
            // and product version with description versions 2.1 and 2.3 collapse to the 2.3 one.
            instldComponentList = instldComponentList.GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
                                                     .Select(uniqComp => uniqComp.OrderByDescending(sortComp => sortComp.CompDescVersion))
                                                     .Select(instldComp => instldComp.First())
                                                     .ToList();

            foreach (var comp in instldComponentList)
            {
                // An entry is added only when no existing one has the same GUID and installed
                // product version; parsing as GUID ignores letter case and format differences, and
                // an id that is not a GUID throws here uncaught.
                if (LstCompInstallData.Where(component => (Guid.Parse(component.CompDescId) == Guid.Parse(comp.CompDescId))&& comp.CompInstalledProductVersion == component.CompInstalledProductVersion).ToList().Count == 0)
                {
                    if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == true)
                    {
                        LstCompInstallData.Add(comp);
                    }
                    else
                    {
                        if(IsComponentInstalledInOtherProduct(comp.CompDescId))
                            LstCompInstallData.Add(comp);
                    }
                    
                }
            }
        }
        /// <summary>
        /// Reads every option file in the option description directory on each call and returns
        /// true when some option lists the id and LstCompInstallData has no entry with that id yet.
        /// Because of that second test, outside specific mode at most one entry per id is accepted
        /// through this check. The lookup uses exact string equality, unlike the GUID comparison in
        /// GetPackageInfo.
        /// </summary>
        private bool IsComponentInstalledInOtherProduct(string compDescId)
        {
           
            string packageConfigsPath = Utility.GetOptionDescriptionDirectory();

            foreach (string packageFilename in InstallerUtilities.GetOptionsFiles(packageConfigsPath))
            {
                Option option = XmlSerialzeHelper.DeserializeFromXml<Option>(packageFilename);

                if (option != null && option.Component != null)
                {
                    Component[] components = option.Component;
                    for (int i = 0; i < components.Length; i++)
                    {
                        Component component = components[i];
                        if (component.ID.Equals(compDescId))
                        {
                            if (!LstCompInstallData.Where(x => x.CompDescId == component.ID).Any())
                                return true;
                        }
                    }
                }
            }
            // Reached when no option file lists the id or the id is already in the list.
            return false;
        }

        /// <summary>
        /// Returns the description file path only if the file exists, otherwise an empty string.
        /// </summary>
        private string GetDABVersionCheckFile()
        {
            string appVersionXmlFile = InstallerDataMgr.Instance.DABVersionDescriptionFilePath;
            if (File.Exists(appVersionXmlFile))
            {
                return appVersionXmlFile;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only forwards the requested workflow to subscribers; the model's own state is unchanged.
        /// </summary>
        public void ChangeWizardWorkflowType(WizardWorkflowTypes workflowType)
        {
            if (OnWzdWorkflowSelectionChanged != null)
            {
                OnWzdWorkflowSelectionChanged(this, new WorkflowSelectionChangedEventArgs(workflowType));
            }
        }

        public void GetCompNotFromBaselineAndLatestVersion()
        {
            try
            {
                List<IComponentInstallData> prvCbpCompInstallData = new List<IComponentInstallData>();

                // Reference lists are loaded only in Drive Application Builder specific mode;
                // otherwise the list stays empty, so every component without this installer's
                // product key is flagged false.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == true)
                {

                    IList<IComponentInstallData> lstlatestcomp = versionChecker.GetLatestABVersionComponentsInstalled(dabVersionFile);
                    IList<IComponentInstallData> lstbaselinecomp = versionChecker.GetLatestBaselineVersionComponentsInstalled(dabVersionFile);

                    prvCbpCompInstallData.AddRange(lstlatestcomp);
                    prvCbpCompInstallData.AddRange(lstbaselinecomp);
                }

                // Recreated on each call, so flags from earlier calls are discarded.
                CompInstalledCollection = new Dictionary<IComponentInstallData, bool>();

                foreach (IComponentInstallData component in LstCompInstallData)
                {
                    string compInstldVersion = component.CompInstalledProductVersion != null ? component.CompInstalledProductVersion.ToString() : string.Empty;
                    // A release match needs the same product key and a version string that
                    // VersionComparer treats as equal to the installed version, which is empty
                    // when the component has none.
                    IComponentInstallData matchingReleasedComp = prvCbpCompInstallData
                                .FirstOrDefault(latestComp => latestComp.CompInstalledProductKey == component.CompInstalledProductKey && VersionComparer.CheckIfVersionStringsEqual(compInstldVersion, latestComp.CompDescVersion));
                    // Example: a component of another product with installed version 1.2 and no
                    // 1.2 entry for its key is flagged false; any component carrying
                    // InstallerUtilities.ProductKey is flagged true regardless of matches.
                    if (matchingReleasedComp == null && component.CompInstalledProductKey != InstallerUtilities.ProductKey)//if getting null value means not installed in latestVersionRelease
                    {
                        CompInstalledCollection.Add(component, false);
                    }
                    else
                    {
                        CompInstalledCollection.Add(component, true);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception, including a null LstCompInstallData or a duplicate key in Add, is
                // only logged, leaving CompInstalledCollection empty or partly filled.
                Log.Detailed.LogInformation("Error in retrieving the packages which does not correspond to original set up. Method Name : GetCompNotFromBaselineAndLatestVersion.");
                Log.Detailed.LogInformation(exp.Message);
            }
        }

        /// <summary>
        /// Overridden method to reset the model data to default values
        /// </summary>
        public override void ResetModelDataToDefault()
        {
            
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public override void PrepareModelDataInSilentMode()
        {
           
        }
    }

    /// <summary>
    /// Backs the start view: LoadViewData fills the version strings, release label and
    /// advanced-option visibility, then sets IsDataLoaded.
    /// </summary>
    [WizardPageView(typeof(View.StartPageNewView))]
    public class StartPageNewModel : AbstractPageModel
    {
        public string DistributedReleaseVersion { get; private set; }

        public string ToolReleaseLabel { get; private set; }

        public string ABInstalledVersion { get; private set; }

        public bool IsDataLoaded { get; private set; }

        public bool IsFooterNoteRequired { get; set; }

        public bool IsAdvancedOptionVisible { get; set; }

        /// <summary>
        /// Taken from the singleton when the instance is created, before the constructor body runs.
        /// </summary>
        private IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

        public bool IsButtonClick { get; set; }
        public bool IsAutomationBuilderSpecific { get; set; }

        public StartPageNewModel(WizardWorkflowTypes workflowType)
            :base(workflowType)
        {
            IsButtonClick = false; 
            PageTitle = Resources.AB_Start_Page;
            // LoadViewData reads this copy, so later changes to the singleton flag do not affect
            // the page.
            IsAutomationBuilderSpecific = InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction;
            
        }

        public void LoadViewData()
        {        
            DistributedReleaseVersion = GetDistributedReleaseVersion();
            ToolReleaseLabel = GetReleaseLabelFromXml();

            if (IsAutomationBuilderSpecific)
            {
                string installedversion = GetInstalledAutomationBuilderVersion();

                // Shows the Drive Application Builder version when one is reported, otherwise the
                // Control Builder Plus version; the singleton receives the raw value, which may be
                // empty.
                ABInstalledVersion = !string.IsNullOrEmpty(installedversion) ? installedversion : GetCbpInstalledVersion();

               InstallerDataMgr.Instance.InstallerInstalledVersion = installedversion;
            }
             

            // The advanced option is shown in every workflow except uninstallation.
            if (WzdWorkflowType != WizardWorkflowTypes.UnInstallation)
            {
                IsAdvancedOptionVisible = true;
            }
            else
            {
                IsAdvancedOptionVisible = false;
            }

            // Set last, only after all display values have been assigned.
            IsDataLoaded = true;

        }
        public void GetHelpBrowserWindow()
        {
            try
            {
                CultureInfo cultureValue = Thread.CurrentThread.CurrentUICulture;
                string twoLetterCode = cultureValue.TwoLetterISOLanguageName;
                string filepath = string.Empty;
                if (twoLetterCode == "zh-CHS")
                {
                    twoLetterCode = @"zh";
                }
                string requireFilePath = Path.Combine(Utility.GetDocPath(), "LinksAndInformation","Setup_HelpFiles");
                // Lookup order: *_help_<language>.html, then *_help_en.html, then *_help.html;
                // example: culture fr with no French file falls to the English one, and the first
                // path returned is opened. A missing help directory throws and is logged by the
                // catch below.
                string[] helpFilePath = Directory.GetFiles(requireFilePath, "*_help_" + twoLetterCode + ".html");

                if (helpFilePath.Length == 0)
                {
                    helpFilePath = Directory.GetFiles(requireFilePath, "*_help_en.html");
                }

                if (helpFilePath.Length == 0)
                {
                    helpFilePath = Directory.GetFiles(requireFilePath, "*_help.html");
                }

                if (helpFilePath.Length > 0)
                {
                    filepath = helpFilePath[0];
                    ProcessStartInfo info = new ProcessStartInfo();
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded information page '{0}'", filepath));
                    info.FileName = filepath;
                    info.UseShellExecute = true;
                    info.RedirectStandardOutput = false;
                    info.CreateNoWindow = true;
                    info.Arguments = "";
                    Process.Start(info);
                }
                else
                {
                    // When no pattern matches, the user sees an error dialog instead of an
                    // exception.
                    Utility.ShowErrorDialog("Failed to show help!", null);
                }

            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to show help!", ex);
            }
        }

        #region IWorkflowSelectionUpdater Members

        public event EventHandler<WorkflowSelectionChangedEventArgs> OnWzdWorkflowSelectionChanged;

        public void ChangeWizardWorkflowType(WizardWorkflowTypes workflowType)
        {
            if (OnWzdWorkflowSelectionChanged != null)
            {
                OnWzdWorkflowSelectionChanged(this, new WorkflowSelectionChangedEventArgs(workflowType));
            }
        }

        #endregion
        public string GetInstalledAutomationBuilderVersion()
        {
            // Unlike ToolVersion on the maintenance page, this value includes the revision.
            return versionChecker.GetDriveApplicationBuilderVersionWithRevision;
        }

        public string GetDistributedReleaseVersion()
        {
            // The resource string wins when set; otherwise the installer's released version is
            // shown.
            if (String.IsNullOrEmpty(InstallerProductResources.StartPageDistributedVersion))
            {
                return InstallerDataMgr.Instance.InstallerReleasedVersion;
            }
            else
            {
                return InstallerProductResources.StartPageDistributedVersion;
            }
        }

        /// <summary>
        /// Method to get Releaselabel from xml file.
        /// </summary>
        public string GetReleaseLabelFromXml()
        {
            try
            {
                // A null result returns an empty label early without touching the singleton's
                // ReleaseLabel.
                var product = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                if (product == null)
                    return string.Empty;
                // Picks the description entry whose Version string equals the released version
                // exactly; its label, or an empty string, is stored on the singleton.
                AutomationBuilderVersion releasedAbVersion = product.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(InstallerDataMgr.Instance.InstallerReleasedVersion));
                InstallerDataMgr.Instance.ReleaseLabel = releasedAbVersion != null && !string.IsNullOrEmpty(releasedAbVersion.ReleaseLabel) ? releasedAbVersion.ReleaseLabel : string.Empty;
            }
            catch
            {
                Log.Detailed.LogInformation("Error occurred while fetching release label.");
            }

            // Returns the singleton value, so after an exception the caller gets whatever label
            // was stored before.
            return InstallerDataMgr.Instance.ReleaseLabel;
        }

        private string GetCbpInstalledVersion()
        {
            string cbpInstalledVersion = string.Empty;
            try
            {
                string ctrlBldrInstalledVer = RegistryUtility.GetValueFromLocalMachine("PlatformVersion");
                // The registry value PlatformVersion is preferred; when empty, the installed
                // version of the older product key is used.
                cbpInstalledVersion = string.IsNullOrEmpty(ctrlBldrInstalledVer) ? InstallerUtilities.GetInstalledProductVersion(InstallerUtilities.CBP23OlderVersionProductKey) : ctrlBldrInstalledVer;
            }
            catch
            {
                Log.Detailed.LogInformation("Error while fetching Control Builder Plus installed version to show in Start Page View.");
                // Any error yields an empty version so the start page still loads.
                return string.Empty;
            }
            return cbpInstalledVersion;
        }

        /// <summary>
        /// Overriden method of base class to set footer button state and setting behavior of footer buttons
        /// </summary>
        public override void SetPageFooterBehavior()
        {
            base.SetPageFooterBehavior();
            // After the base defaults, the start page hides and disables the Next button.
            IsEnableNextBtn = false;
            IsVisibleNextBtn = false;

            if (OnPageFooterStateChanged != null)
            {
                OnPageFooterStateChanged(this, new PageFooterStateChangedEventArgs(this));
            }

        }

        /// <summary>
        /// Overriden method to reset the model data to default values
        /// </summary>
        public override void ResetModelDataToDefault()
        {
            
        }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public override void PrepareModelDataInSilentMode()
        {
           
        }
    }

    /// <summary>
    /// Class for reporting Install progress
    /// </summary>
    public class ReportProgressUserState
    {
        /// <summary>
        /// Plain data carried with progress reports: the current step and task name, whether that
        /// step succeeded, whether to show the progress bar and whether to disable the component
        /// list.
        /// </summary>
        public InstallSteps InstallationSteps { get; set; }
        public string CurrentTaskName { get; set; }
        public bool CurrentStepSuccess { get; set; }
        public bool ShowProgressBar { get; set; }
        public bool DisableComponentsInstallList { get; set; }
    }
}
