using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using IComponentInstallData = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.IComponentInstallData;
using IVersionChecker = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.IVersionChecker;
using IVersionChecker1 = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.IVersionChecker1;
using InstallerVersionChecker = DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model.InstallerVersionChecker;
using Utility = DRAVEVIO.TELRINIA.DRenviLia.Utilities.Utility;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    /// <summary>
    /// This is wrapper class for all the exposed/common methods support accept the Installer Core Library.
    /// </summary>
    public class InstallerDataMgr : IInstallerDataMgr
    {
        private static InstallerDataMgr instance = null;

       /// <summary>
        /// Represents the profile used to get the installed packages.
       /// </summary>
        public static readonly string PROFILE_TO_GET_INSTALLED_PACKAGES = "Drive Application Builder 1.0";

        #region Variables

        /// <summary>
        /// Variable to hold the DAB Version Description Shared location.
        /// </summary>
        private string dabVersionDescFile = "";

        /// <summary>
        ///  Variable to hold the installed component lists.
        /// </summary>
        private IList<IComponentInstallData> lstInstalledComponents;

        /// <summary>
        ///Variable to hold the current installer install mode.
        /// </summary>
        private InstallMode installMode;

        /// <summary>
        /// This variable holds the package extracted scope path.
        ///</summary>
        private string pkgExtractedScopePath;

        /// <summary>
        /// This variable holds the installer package scope.
        /// </summary>
        private string packageScopePath;

        /// <summary>
        /// This variable holds the installer install status
        /// </summary>
        private InstallStatus installationStatus;
 
        /// <summary>
        /// This variable holds the instance of IVersionChecker1
        /// </summary>
        private IVersionChecker1 installerVersionChkrInstance = null;

        /// <summary>
        /// Variable to hold the Option description scope.
        /// </summary>
        private string optionDescScope = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Private so that Instance is the only way to obtain the manager.
        /// </summary>
        private InstallerDataMgr()
        {
        }

        
        #endregion

        #region Public Properties

        /// <summary>
        /// Represents the DAB Version Description File Path.
        /// </summary>
        public string DABVersionDescriptionFilePath
        {
            get
            {
                return dabVersionDescFile;
            }
            set
            {
                dabVersionDescFile = value;
            }
        }

        /// <summary>
        /// Represents the build release label.
        /// </summary>
        public string ReleaseLabel { get; set; }

        /// <summary>
        /// Represents the installer released version
        /// </summary>
        public string InstallerReleasedVersion { get; set; }

        /// <summary>
        /// Represents the current installed installer version
        /// </summary>
        public string InstallerInstalledVersion { get; set; }

        /// <summary>
        /// Represents the package extracted scope path.
        /// </summary>
        public string PackagesExtractedScopePath
        {
            get
            {
                return pkgExtractedScopePath;
            }
            set
            {
                pkgExtractedScopePath = value;
            }
        }

        /// <summary>
        /// Represents the package scope path.
        /// </summary>
        public string PackageScopePath
        {
            get
            {
                return packageScopePath;
            }
            set
            {
                packageScopePath = value;
            }
        }

        /// <summary>
        /// Read by CreateRepository as the location of the option descriptions.
        /// </summary>
        public string OptionDescriptionScope
        {
            get
            {
                return optionDescScope;
            }
            set
            {
                optionDescScope = value;
            }
        }

        public ProductUpdateInfo ProductUpdate { get; private set; }

        /// <summary>
        /// Represents the IList of installed components Id list.
        /// </summary>
        public IList<IComponentInstallData> InstalledComponentsList
        {
            // Null until GetComponentsForAutomationBuilder has run.
            get
            {
                return lstInstalledComponents;
            }
        }

        /// <summary>
        /// Represents current installation status.
        /// </summary>
        public InstallStatus InstallationStatus
        {
            get
            {
                return installationStatus;
            }
            set
            {
                installationStatus = value;
            }
        }

        /// <summary>
        /// Gets whether the installed packages xml was updated for the current profile.
        /// </summary>
        public bool IsPackagesXmlUpdatedWhenABLaunched
        {
            // Stays false until UpdateCodesysInstalledPackagesToXml succeeds.
            get;
            private set;
        }
        #endregion
        
        #region Singleton Instance
        /// <summary>
        /// This is a singleton access point for the InstallerDataMgr instance.
        /// </summary>
        public static InstallerDataMgr Instance
        {
            get
            {
                // The instance is created on first access, and every later access returns that
                // same object.
                if (instance == null)
                {
                    instance = new InstallerDataMgr();
                }
                return instance;
            }
        }

        #endregion

        #region IInstallerDataMgr Members

        public IDictionary<string, string> SharedComponents { get; set; }

        public bool DriveApplicationBuilderSpecificAction { get; set; }

        public IVersionChecker1 InstallerVersionChkrInstance
        {
            get
            {
                // The checker is created on first use and reused afterwards.
                if (installerVersionChkrInstance == null)
                {
                    installerVersionChkrInstance = new InstallerVersionChecker();
                }
                return installerVersionChkrInstance;
            }
        }

        public InstallMode InstallationMode
        {
            get
            {
                return installMode;
            }
            set
            {
                installMode = value;
            }
        }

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

        public void UpdateCodesysInstalledPackagesToXml()
        {
            try
            {
                // Installed packages are read for the fixed PROFILE_TO_GET_INSTALLED_PACKAGES
                // profile only.
                int result = CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(PROFILE_TO_GET_INSTALLED_PACKAGES);
                // Only a zero result marks the packages xml as updated; any other return code
                // leaves the flag false without logging.
                IsPackagesXmlUpdatedWhenABLaunched = result == 0;
            }
            catch
            {
                // The failure is logged and swallowed, so callers learn of it only through
                // IsPackagesXmlUpdatedWhenABLaunched.
                IsPackagesXmlUpdatedWhenABLaunched = false;
                Log.Detailed.LogInformation(@"InstalledPackages xml is failed to update when {0} is launched.", InstallerProductResources.ToolName);
            }
        }

        public void CreateRepository(InstallMode mode, bool rebuildRepository = false)
        {
            // Logged before Create runs, so the scope and mode are recorded even when creation
            // fails.
            Log.Summary.LogInformation("Creating repository.! Option description path: " + optionDescScope + "Mode: " + 
                mode.ToString() + "rebuild repository: " + rebuildRepository.ToString());
           
            try
            {
                // The repository is built from OptionDescriptionScope, so that property must be
                // set before this call; otherwise the default "" is passed.
                InstallerRepository.Instance.Create(optionDescScope, mode, rebuildRepository);
            }
            catch (Exception err)
            {
                Log.Detailed.LogInformation(err.Message);
                // A bare rethrow keeps the original stack trace after the message is logged.
                throw;
            }
        }

        public string[] GetPackages(string scope)
        {
            try
            {
                // Subfolders are searched too; a null, missing or inaccessible scope throws, and
                // the exception is logged before it is rethrown.
                return Directory.GetFiles(scope, "*.abpkg", SearchOption.AllDirectories);               
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                throw ex;
            }
        }

        public IInstallerComponent GetComponentDescriptionFromId(string id, string version, bool isExactMatch)
        {
            return InstallerRepository.LoadComponentDescriptionXml(id, version, isExactMatch);
        }

        public DescriptionStringType CheckDescriptionStringType(string description)
        {
            return InstallerModelHelper.CheckDescriptionStringType(description);
        }
        
        public IList<IComponentInstallData> GetComponentsForAutomationBuilder(string ABDescFile)
        {
            try
            {
                IVersionChecker vChecker = ABVersionChecker.Instance;
                // If the version checker throws, the field keeps this empty list rather than its
                // previous contents.
                lstInstalledComponents = new List<IComponentInstallData>();
                // The checker's list replaces the field, so InstalledComponentsList reflects the
                // most recent call.
                lstInstalledComponents = vChecker.GetLatestABVersionComponentsInstalled(ABDescFile);
                return lstInstalledComponents;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method compares two version numbers.
        /// </summary>
        /// <param name="version1">Represents the version strings to compare.</param>
        /// <param name="version2">Represents the version strings to compare.</param>
        /// <returns>true if both the versions are same; otherwise false</returns>
        private static bool MatchVersion(string version1, string version2)
        {
            try
            {
                // System.Version needs two to four numeric parts; null or malformed input throws
                // and the method returns false.
                System.Version firstVersion = new System.Version(version1);
                System.Version secondVersion = new System.Version(version2);
                // Unset parts count, so "1.0" and "1.0.0" do not match: the first has Build -1 and
                // the second Build 0.
                if (firstVersion.CompareTo(secondVersion) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
                return false;
            }
        }

        public IList<IInstallerComponent> GetInconsistentComponentList()
        {
            return null;
        }

        public string SetUpTempBackupExePath { get; set; }

        public IDictionary<string, string> CollDownloadedFileHash { get; set; }

        #endregion

        #region Public API methods

        /// <summary>
        /// Get's the released Drive Application Builder version and set to variable InstallerReleaseVersion which can be accessed from anywhere.
        /// </summary>
        /// <returns>The version string.</returns>
        public string GetDriveApplicationBuilderReleasedVersion()
        {
            // An empty description path skips the checker and yields an empty string; the result
            // is kept in InstallerReleasedVersion for later reads.
            InstallerReleasedVersion = !string.IsNullOrEmpty(DABVersionDescriptionFilePath)
                                                   ? InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(DABVersionDescriptionFilePath)
                                                   : string.Empty;
            return InstallerReleasedVersion;
        }

        public string GetCustomerPackageScope()
        {
            // Builds CommonApplicationData\<InstallerFolder setting>\CustomerPackages, for example
            // under C:\ProgramData on Windows, and passes it to
            // Utility.GetFilePathWithMajorVersion.
            return Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder), "CustomerPackages"));
        }
        #endregion
    }
}
