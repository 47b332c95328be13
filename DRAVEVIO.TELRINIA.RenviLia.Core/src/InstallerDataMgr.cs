/*
 * Holds installer-wide settings and state in a single lazily created instance: the version-check,
 * software-update and package folder paths, the install mode, the workflow type and the collected
 * status, which callers set and read back later. Most query methods forward directly to the
 * InstallerRepository singleton, and CreateRepository hands OptionDescriptionsFolderPath to it, so
 * that path needs to be set before the repository is created. Software-update data is read from
 * XML on first access and cached. Version lookups go through an InstallerVersionChecker that is
 * also built on first use.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Core.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    /// <summary>
    /// Shared data holder; the constructor is private, so other code reaches it only through
    /// Instance.
    /// </summary>
    public class InstallerDataMgr : IInstallerDataMgr
    {
        string _versionCheckXmlFilePath;
        string _softwareUpdateXmlFilePath;
        IDictionary<Guid, Version> _softwareUpdateComponents;
        /// <summary>
        /// Cache for the parsed software-update XML; it stays null until SoftwareUpdate loads the
        /// file.
        /// </summary>
        SoftwareUpdate _softwareUpdate = null;
        string _packagesExtractedScopePath;
        string _packagesDownloadsFolderPath;
        string _packagesDownloadsOfflineFolderPath;
        bool _isOfflineDownload;
        string _optionDescriptionsFolderPath;
        public IList<IXmlTreeModelNode> AllCheckedOptionsFromOptionPage { get; set; }
        public string VersionCheckXmlFilePath
        {
            get { return _versionCheckXmlFilePath; }
            set { _versionCheckXmlFilePath = value; }
        }
        public string SoftwareUpdateXmlFilePath
        {
            get
            {
                return _softwareUpdateXmlFilePath;
            }
            set { _softwareUpdateXmlFilePath = value; }
        }
        public string OverallInstallationStatus { get; set; }
        public string SelectedEditionEnglishName { get; set; }

        public IDictionary<Guid, Version> SoftwareUpdateComponents
        {
            get { return _softwareUpdateComponents; }
            set
            {
                _softwareUpdateComponents = value;
            }
        }
        public bool IsSoftwareUpdatesAvailable
        {

            get
            {
                // Checked on every call, so the result follows the current path and whether the
                // file exists on disk right now.
                return
                  !(string.IsNullOrEmpty(SoftwareUpdateXmlFilePath))
                  && File.Exists(SoftwareUpdateXmlFilePath);
            }
        }

        public SoftwareUpdate SoftwareUpdate
        {
            get
            {
                // The file is parsed only once. After a successful load, later changes to
                // SoftwareUpdateXmlFilePath or removal of the file do not change the returned
                // object. With no file and nothing cached, the result is null.
                if (IsSoftwareUpdatesAvailable && _softwareUpdate == null)
                {
                    _softwareUpdate = DeserializeSoftwareUpdate();
                }
                return _softwareUpdate;
            }
        }
        public string ReleaseLabel { get; set; }

        public string InstallerReleasedVersion { get; set; }
        public string ABPreviousInstalledVersion { get; set; }
        public string InstallerInstalledVersion { get; set; }
        public WizardWorkflowTypes WizardWorkflowType { get; set; }

        public string PackagesExtractedScopePath
        {
            get { return _packagesExtractedScopePath; }
            set { _packagesExtractedScopePath = value; }
        }
        public string PackagesDownloadsFolderPath
        {
            get { return _packagesDownloadsFolderPath; }
            set { _packagesDownloadsFolderPath = value; }
        }

        public string PackagesDownloadsOfflineFolderPath
        {
            get { return _packagesDownloadsOfflineFolderPath; }
            set { _packagesDownloadsOfflineFolderPath = value; }
        }
        public bool IsOfflineDownload
        {
            get { return _isOfflineDownload; }
            set { _isOfflineDownload = value; }
        }

        public string OptionDescriptionsFolderPath
        {
            get { return _optionDescriptionsFolderPath; }
            set { _optionDescriptionsFolderPath = value; }
        }

        public InstallerDB.ProductUpdateInfo ProductUpdate { get; private set; }
        public IList<IComponentInstallData> InstalledComponentsList { get; set; }
        public InstallStatus InstallationStatus { get; set; }

        public bool IsPackagesXmlUpdatedWhenABLaunched { get; private set; }

        /// <summary>
        /// Profile name passed to GetInstalledCodesysPackagesForProfile when refreshing the
        /// installed-packages XML.
        /// </summary>
        public static readonly string PROFILE_TO_GET_INSTALLED_PACKAGES = "Automation Builder 1.2";


        public IList<AzureAppInsightsData> ComponentsInsightsData { get; } = new List<AzureAppInsightsData>();

        /// <summary>
        /// Having no access modifier makes the constructor private. The version-check path starts
        /// as an empty string instead of null.
        /// </summary>
        InstallerDataMgr()
        {

            _versionCheckXmlFilePath = string.Empty;
        }

        private static InstallerDataMgr _instance;
        public static InstallerDataMgr Instance
        {
            get
            {
                // Created on the first read and reused for every later read.
                if (_instance == null)
                {

                    _instance = new InstallerDataMgr();
                }

                return _instance;
            }
        }
        public IDictionary<string, string> SharedComponents { get; set; }

        public bool AutomationBuilderSpecificAction { get; set; }

        public IList<OptionSetDocument> GetAllOptionSets()
        {
            return InstallerRepository.Instance.GetAllOptionSets();
        }

        public IList<OptionSetDocument> GetAllCustomPackageOptionSets()
        {
            return InstallerRepository.Instance.GetAllCustomPackageOptionSets();
        }

        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            return InstallerRepository.Instance.GetAllAdditionalOptionSets();
        }

        public IList<PreviousProductInfo> GetAllCbpOpnComponents()
        {
            return InstallerRepository.Instance.GetAllCbComponentsColl();
        }

        public IList<OptionSetDocument> GetIndividualPackageComponent()
        {
            return InstallerRepository.Instance.LoadIndividualPackageDescriptionXml();
        }

        /// <summary>
        /// Records whether the installed-packages XML was refreshed, instead of letting a failure
        /// propagate.
        /// </summary>
        public void UpdateCodesysInstalledPackagesToXml()
        {
            try
            {
                int result = CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(PROFILE_TO_GET_INSTALLED_PACKAGES);
                // Only a return value of 0 counts as success; any other code leaves the flag
                // false.
                IsPackagesXmlUpdatedWhenABLaunched = result == 0;
            }
            catch
            {
                // The exception is swallowed here and only a detailed log entry is written.
                IsPackagesXmlUpdatedWhenABLaunched = false;
                Log.Detailed.LogInformation("InstalledPackages xml is failed to update when {0} is launched.", InstallerProductResources.ToolName);
            }
        }

        public IVersionChecker1 InstallerVersionCheckerInstance
        {
            get
            {
                // Built on first use and kept in _installerVersionCheckerInstance for all later
                // calls.
                if (_installerVersionCheckerInstance == null)
                {
                    _installerVersionCheckerInstance = new InstallerVersionChecker();
                }
                return _installerVersionCheckerInstance;
            }
        }

        public void CreateRepository(InstallMode mode, bool rebuildRepository = false)
        {

            Log.Detailed.LogInformation("Creating repository.! Option description path: " + _optionDescriptionsFolderPath + "Mode: " + mode + "rebuild repository: " + rebuildRepository);
            try
            {
                // The option-descriptions path is read at call time, so it must already be
                // assigned.
                InstallerRepository.Instance.Create(_optionDescriptionsFolderPath, mode, rebuildRepository);
            }
            catch (System.Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
                // A bare throw rethrows the exception with its original stack trace, after only
                // its message has been logged.
                throw;
            }
        }

        public IInstallerComponent GetComponentDescriptionFromId(string id, string version, bool isExactMatch)
        {
            // Static repository call, so it does not depend on the repository instance created by
            // CreateRepository.
            return InstallerRepository.LoadComponentDescriptionXml(id, version, isExactMatch);
        }
        /// <summary>
        /// Called only from the SoftwareUpdate getter, after IsSoftwareUpdatesAvailable has
        /// confirmed that the file exists.
        /// </summary>
        SoftwareUpdate DeserializeSoftwareUpdate()
        {
            return XmlSerialzeHelper.DeserializeFromXml<SoftwareUpdate>(SoftwareUpdateXmlFilePath, null, null);
        }

        public DescriptionStringType CheckDescriptionStringType(string description)
        {
            return InstallerModelHelper.CheckDescriptionStringType(description);
        }

        public string SetUpTempBackupExePath { get; set; }

        public string OnResumeInstallationXmlFilePath { get; set; }

        public string InstallationStatusXmlFile { get; set; }

        public bool AnonymousDataCollection { get; set; }

        public string OfflineInstallationXmlFilePath { get; set; }

        public string GetAutomationBuilderReleasedVersion()
        {
            // An empty or null path skips the checker and yields an empty string. Either way the
            // value is also stored in InstallerReleasedVersion. The checker is held as
            // IVersionChecker1, so the cast needs the object to implement IVersionChecker as well,
            // or it throws InvalidCastException.
            InstallerReleasedVersion =  !string.IsNullOrEmpty(VersionCheckXmlFilePath) ?
              ((IVersionChecker)InstallerVersionCheckerInstance).GetAutomationBuilderLatestReleasedVersion(VersionCheckXmlFilePath)
              : string.Empty;
            return InstallerReleasedVersion;
        }

        public string GetCustomerPackageScope()
        {
            // Builds the path common-application-data folder, then the installer folder named in
            // the app settings, then "CustomerPackages". With the configured folder "X" on a
            // typical Windows machine, this gives C:\ProgramData\X\CustomerPackages.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder), "CustomerPackages");
        }

        public InstallMode InstallationMode
        {
            get { return _installMode; }
            set { _installMode = value; }
        }

        public void CheckVersionCheckExists(InstallMode mode)
        {
            // Reads the path through the static Instance, which is the same object as this one
            // because of the singleton.
            if (!Utility.IsFileExists(Instance.VersionCheckXmlFilePath))
            {
                {
                    Log.Detailed.LogCriticalWithoutException($"VersionCheck.xml is not found at the defined path '{Instance.VersionCheckXmlFilePath}'.");
                    // The message depends on the mode: Maintenance gets the
                    // corrupt-installation-manager text, and every other mode gets the
                    // corrupt-setup text.
                    throw new CorruptSetupException(mode == InstallMode.Maintenance ? Resource.ERRMsg_CorruptInstallationManager : Resource.ERRMsg_CorruptSetup);
                }
            }
        }

        /// <summary>
        /// Backing field for InstallerVersionCheckerInstance; it stays null until that property is
        /// first read.
        /// </summary>
        IVersionChecker1 _installerVersionCheckerInstance;
        /// <summary>
        /// Backing field for InstallationMode; it keeps the enum default until a value is assigned.
        /// </summary>
        InstallMode _installMode;
    }
}
