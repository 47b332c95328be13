/*
 * Holds the installer's shared session state in one lazily created instance: paths, install mode
 * and status, the released version and the last list of installed components. It passes queries on
 * to InstallerRepository, the version checker and CodesysPackageComponentDocument. Some calls
 * depend on earlier setup. OptionDescriptionScope must be set before CreateRepository, which
 * passes it to InstallerRepository.Create. DABVersionDescriptionFilePath must be set before
 * GetDriveApplicationBuilderReleasedVersion, or the released version comes back empty.
 * CreateRepository and GetPackages log failures and then throw them again, while
 * UpdateCodesysInstalledPackagesToXml only records them in IsPackagesXmlUpdatedWhenABLaunched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    public class InstallerDataMgr : IInstallerDataMgr
    {

        #region PublicMembers

        /// <summary>
        /// Backed by dabVersionDescFile, which the constructor sets to "", so it is empty rather
        /// than null until a caller assigns it.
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

        public string ReleaseLabel
        {
            get;
            set;
        }

        /// <summary>
        /// This variable will gets updated after the method call GetDriveApplicationBuilderReleasedVersion
        /// </summary>
        public string InstallerReleasedVersion
        {
            get;
            set;
        }

        public string InstallerInstalledVersion
        {
            get;
            set;
        }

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
        /// The value stored here is the scope that CreateRepository passes to
        /// InstallerRepository.Create, so assign it before building the repository.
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
        /// Read-only view of lstInstalledComponents, which stays null until
        /// GetComponentsForAutomationBuilder first runs and is replaced on each later call.
        /// </summary>
        public IList<IComponentInstallData> InstalledComponentsList
        {
            get
            {
                return lstInstalledComponents;
            }
        }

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

        #endregion

        #region PublicConstants
        /// <summary>
        /// Profile name that UpdateCodesysInstalledPackagesToXml passes to
        /// CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile.
        /// </summary>
        public static readonly string PROFILE_TO_GET_INSTALLED_PACKAGES = "Drive Application Builder 1.0";
        #endregion

        #region PrivateMembers
        private string dabVersionDescFile;
        private IList<IComponentInstallData> lstInstalledComponents;
        private InstallMode installMode;
        private string pkgExtractedScopePath;
        private string packageScopePath;
        private InstallStatus installationStatus;
        private IVersionChecker1 installerVersionChkrInstance;
        private string optionDescScope;

        /// <summary>
        /// The constructor is private, so the only way to get an object is through Instance.
        /// </summary>
        InstallerDataMgr()
        {
            dabVersionDescFile = "";
        }
        #endregion

        /// <summary>
        /// Created on the first read and reused afterwards, so every caller sees the same paths,
        /// mode and status.
        /// </summary>
        public static InstallerDataMgr Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new InstallerDataMgr();
                }
                return instance;
            }
        }

        public IDictionary<string, string> SharedComponents
        {
            get;
            set;
        }

        public bool DriveApplicationBuilderSpecificAction { get; set; }

        /// <summary>
        /// Starts false and is set only by UpdateCodesysInstalledPackagesToXml: true for error code
        /// 0, false for any other code or an exception.
        /// </summary>
        public bool IsPackagesXmlUpdatedWhenABLaunched { get; private set; }

        /// <summary>
        /// Creates an InstallerVersionChecker on first access and returns that same checker on
        /// every later access.
        /// </summary>
        public IVersionChecker1 InstallerVersionChkrInstance
        {
            get
            {
                if (null == installerVersionChkrInstance)
                {
                    installerVersionChkrInstance = new DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model.InstallerVersionChecker();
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

        private static InstallerDataMgr instance;

        public IList<OptionSetDocument> GetAllOptionSets()
        {
            return InstallerRepository.Instance.GetAllOptionSets();
        }

        /// <summary>
        /// Get all custom package options
        /// </summary>
        public IList<OptionSetDocument> GetAllCustomPackageOptionSets()
        {
            return InstallerRepository.Instance.GetAllCustomPackageOptionSets();
        }


        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            return InstallerRepository.Instance.GetAllAdditionalOptionSets();
        }

        //Return all CBP's and OPn's components
        public IList<PreviousProductInfo> GetAllCbpOpnComponents()
        {
            return InstallerRepository.Instance.GetAllCbComponentsColl();
        }

        public IList<OptionSetDocument> GetIndividualPackageComponent()
        {
            return InstallerRepository.Instance.LoadIndividualPackageDescriptionXml();
        }

        /// <summary>
        /// Parses both strings as System.Version and reports equality. Any parse failure (null,
        /// empty or malformed text) is logged and gives false. Unspecified parts still count: "1.2"
        /// has Build -1 and "1.2.0" has Build 0, so they do not match.
        /// </summary>
        private static bool MatchVersion(string version1, string version2)
        {
            try
            {
                System.Version ver1 = new System.Version(version1);
                System.Version ver2 = new System.Version(version2);

                if (ver1.CompareTo(ver2) == 0) return true;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }
            return false;
        }

        public IList<IInstallerComponent> GetInconsistentComponentList()
        {
            return null;
        }

        // This path is used to hold the latest built exe while updating the silent package manager and installer tool.
        public string SetUpTempBackupExePath { set; get; }

        #region IInstallerDataMgr Members

        public IDictionary<string, string> CollDownloadedFileHash { get; set; }

        /// <summary>
        /// Leaves the version checker uncalled when the description path is null or empty. For
        /// example, with the path at its initial "", both InstallerReleasedVersion and the return
        /// value become "".
        /// </summary>
        public string GetDriveApplicationBuilderReleasedVersion()
        {
            InstallerReleasedVersion  = string.IsNullOrEmpty(DABVersionDescriptionFilePath) ? string.Empty :
                InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(DABVersionDescriptionFilePath);
            
            return InstallerReleasedVersion;
        }

        public void UpdateCodesysInstalledPackagesToXml()
        {
            try
            {
                int errorCode = CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(PROFILE_TO_GET_INSTALLED_PACKAGES);
                // Only error code 0 counts as a successful update. Every other code leaves the
                // flag false.
                IsPackagesXmlUpdatedWhenABLaunched = errorCode == 0;
            }
            catch
            {
                // The exception is swallowed, so callers learn about the failure only through this
                // flag and the log.
                IsPackagesXmlUpdatedWhenABLaunched = false;
                Log.Detailed.LogInformation("InstalledPackages xml is failed to update when {0} is launched.", InstallerProductResources.ToolName);
            }
        }

        public void CreateRepository(InstallMode mode,bool rebuildRepository = false)
        {
            Log.Summary.LogInformation("Creating repository.! Option description path: " + optionDescScope + "Mode: " + mode.ToString() + "rebuild repository: " + rebuildRepository.ToString());
            try
            {
                // rebuildRepository defaults to false. A failure is logged and rethrown with a
                // bare throw, so callers still get the original exception.
                InstallerRepository.Instance.Create(optionDescScope, mode,rebuildRepository);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
                throw;
            }
        }

        public string GetCustomerPackageScope()
        {
            // Builds CommonApplicationData\<InstallerFolder app setting>\CustomerPackages and then
            // passes that path through Utility.GetFilePathWithMajorVersion to get the returned
            // scope.
            return Utility.GetFilePathWithMajorVersion(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder), "CustomerPackages"));
        }

        /// <summary>
        /// Get all the packages from package folder
        /// </summary>
        public String[] GetPackages(string scope)
        {
            try
            {
                // Searches the scope folder and all of its subfolders for *.abpkg files. A missing
                // or invalid scope throws; the exception is logged and passed on to the caller.
                return Directory.GetFiles(scope, "*" + ".abpkg", SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                throw ex;
            }
        }

        public IInstallerComponent GetComponentDescriptionFromId(string id, string version,bool isExactMatch)
        {
            // Passes isExactMatch straight through, so InstallerRepository decides how the version
            // is matched.
            return InstallerRepository.LoadComponentDescriptionXml(id,version, isExactMatch);
        }

        public DescriptionStringType CheckDescriptionStringType(string description)
        {
            return InstallerModelHelper.CheckDescriptionStringType(description);
        }

        public IList<IComponentInstallData> GetComponentsForAutomationBuilder(string ABDescFile)
        {
            try
            {
                IVersionChecker instanceChk = ABVersionChecker.Instance;
                lstInstalledComponents = new List<IComponentInstallData>();
                // The result replaces the empty list assigned just above. If the version checker
                // throws, lstInstalledComponents keeps that empty list rather than the earlier
                // result.
                lstInstalledComponents = instanceChk.GetLatestABVersionComponentsInstalled(ABDescFile);
                return lstInstalledComponents;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
