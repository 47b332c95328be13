using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Singleton controller class to hold all Installation Manager related file paths, Folder Paths and other settings.
    /// Usage: InstallationManagerController instControl = InstallationManagerController.GetInstance("2.9");
    /// </summary>
    public sealed class InstallationManagerController
    {
        /// <summary>
        /// This is InstallationManaagerController members' holder variable
        /// </summary>
        private readonly string _majorMinorVersion;

        /// <summary>
        /// Legacy installation manager product key
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_1_2 = "{24A7A7CD-103A-4CF3-8D41-C6DF5D507803}";

        /// <summary>
        /// Installattion manager product key for 2.5
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_2_1 = "{B2E8AA18-4269-4501-AF98-F2B6D8909A6F}";
        
        /// <summary>
        /// Installation manager product key for 2.6
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_2_6 = "{51D72F1F-5C0D-4A0A-965B-EAFD4477F3C3}";

        /// <summary>
        /// Installation manager product key for 2.7
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_2_7 = "{338A5C08-C402-4151-BF2C-E9174B3F65F7}";

        /// <summary>
        /// Installation manager product key for 2.8
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_2_8 = "{959EDC22-2975-4092-988C-BA6876E07DAB}";

        /// <summary>
        /// Installation manager product key for 2.9
        /// </summary>
        private const string INST_MGR_PRODUCT_KEY_2_9 = "{63A9F69A-72B8-424C-8BEC-FF9295F28962}";

        /// <summary>
        /// Automation Builder major version
        /// </summary>
        private const int AB_MAJOR_VERSION_2 = 2;

        /// <summary>
        /// Automation Builder minor version
        /// </summary>
        private const int AB_MINOR_VERSION_5 = 5;

        /// <summary>
        /// Installation Manager application exe name.
        /// </summary>
        private const string INSTALLATION_MANAGER_EXE_NAME = "Installation Manager.exe";

        /// <summary>
        /// Version check xml file (fixed) name
        /// </summary>
        private const string VERSION_CHECK_XML_FILE_NAME = "VersionCheck.xml";

        /// <summary>
        /// Version check xml file (fixed) name, release version 2.5
        /// </summary>
        private const string AB_VERSION_CHECK_XML_FILE_NAME = "AB_VersionCheck.xml";

        /// <summary>
        /// SoftwareUpdate xml file Name
        /// </summary>
        private const string SOFTWARE_UPDATE_XML_FILE_NAME = "SoftwareUpdate.xml";

        /// <summary>
        /// InstalledUpdates xml file Name
        /// </summary>
        private const string INSTALLED_UPDATES_XML_FILE_NAME = "InstalledUpdates.xml";

        /// <summary>
        /// Installed options xml file name
        /// </summary>
        private const string INSTALLED_OPTIONS_XML_FILE_NAME = "InstalledOptions.xml";

        /// <summary>
        /// Installer Folder Name for Legacy Installation Manager 2.6 and below
        /// </summary>
        private const string INSTALLER_FOLDER_NAME_LEGACY = "AutomationBuilderInstaller";

        /// <summary>
        /// Installer Folder Name for Side-By-Side Version Installation Manager 2.6 and above
        /// </summary>
        private const string FORMAT_INSTALLER_FOLDER_NAME = "AutomationBuilderInstaller {0}.{1}";

        /// <summary>
        /// Installed packages xml file name
        /// </summary>
        private const string INSTALLED_PACKAGES_XML_FILE_NAME = "InstalledPackages.xml";

        /// <summary>
        /// Option Desctiption folder name
        /// </summary>
        private const string OPT_DESC_FOLDER_NAME = "OptionDescriptions";

        /// <summary>
        /// Side By Side Base version where the introdution of Concurrent Versions started
        /// </summary>
        private const string SIDE_BY_SIDE_BASE_VERSION_2_6 = "2.6";

        /// <summary>
        /// Single space
        /// </summary>
        private const string SINGLE_SPACE = " ";

        /// <summary>
        /// Dot .
        /// </summary>
        private const string DOT = ".";

        /// <summary>
        /// Hold value for installer folder
        /// </summary>
        private string _installerFolderName = null;

        /// <summary>
        /// Folder name where the Automation Builder Packages are copied, both in Installation manager and Installation Manager Embedded in Setup
        /// </summary>
        private const string AUTOMATION_BUILDER_PACKAGES = "AutomationBuilder Packages";

        #region Public Methods

        /// <summary>
        /// Invoke this method to get the singleton instance of controller class.
        /// </summary>
        /// <param name="majorMinorVersion">Version for which we need controller</param>
        /// <returns>Instance of InstallationManagerController class.</returns>
        public static InstallationManagerController GetInstance(string majorMinorVersion)
        {
            // Despite the class summary, each call builds a new instance; nothing is cached or
            // shared between calls, so lazily computed values such as the installer folder name
            // are per instance.
            return new InstallationManagerController(majorMinorVersion);
        }

        #endregion

        #region Version specific Product Keys

        /// <summary>
        /// Version to product key map
        /// </summary>
        private Dictionary<string, string> _installationManagerVersionSpecificKeys = new Dictionary<string, string>
        { 
            { "2.5", INST_MGR_PRODUCT_KEY_2_1 }, 
            { "2.6", INST_MGR_PRODUCT_KEY_2_6 }, 
            { "2.7", INST_MGR_PRODUCT_KEY_2_7 }, 
            { "2.8", INST_MGR_PRODUCT_KEY_2_8 }, 
            { "2.9", INST_MGR_PRODUCT_KEY_2_9 } 
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of InstallationManagerController class.
        /// Private access modifier to enforce to use the static getter method GetInstance.
        /// </summary>
        private InstallationManagerController () 
        {
        }

        /// <summary>
        /// Initializes a new impelementation of InstallationManagerController class
        /// </summary>
        /// <param name="majorMinorVersion">Installation Manager version</param>
        private InstallationManagerController(string majorMinorVersion)
        {
            // Both checks run before the field is set; if Require does not throw, a null version
            // would make the Contains call below throw NullReferenceException.
            Log.Detailed.Require(!string.IsNullOrEmpty(majorMinorVersion), 
                "Installation manager version should not be empty.!");
            // Only a dot is required here, so values like "2.x" pass; every getter therefore
            // re-parses with Version.TryParse and falls back when parsing fails.
            Log.Detailed.Require(majorMinorVersion.Contains(DOT), 
                "Invalid Installation manager version.!");
            _majorMinorVersion = majorMinorVersion;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bool value indicating whether the Installation Manager is Legacy or not
        /// </summary>
        public bool IsLegacyInstallationManager
        {
            // Recomputed on each access from the stored version string; nothing is cached.
            get { return GetIsLegacyInstallationManager(); }
        }

        /// <summary>
        /// Gets the Installation Manager product key
        /// </summary>
        public string InstallationManagerProductKey
        {
            // Each access re-parses the version and looks up the map, so an unknown version yields
            // an empty string every time rather than throwing.
            get { return GetInstallationManagerProductKey(); }
        }

        /// <summary>
        /// Gets the Automation Builder Installer folder path
        /// </summary>
        public string AutomationBuilderInstallerFolderPath
        {
            // Reading this property has a side effect: it creates the folder under
            // CommonApplicationData when missing, so even path-only properties below touch the
            // file system.
            get { return GetAutomationBuilderInstallerFolderPath(); }
        }

        /// <summary>
        /// Gets the Installed software updates xml file path
        /// </summary>
        public string InstalledSoftwareUpdatesXmlFilePath
        {
            // Goes through AutomationBuilderInstallerFolderPath, so computing this path also
            // creates the installer folder if it does not exist.
            get { return Path.Combine(AutomationBuilderInstallerFolderPath, INSTALLED_UPDATES_XML_FILE_NAME); }
        }

        /// <summary>
        /// Gets the Installed options XML file path
        /// </summary>
        public string InstalledOptionsXmlFilePath
        {
            get { return Path.Combine(AutomationBuilderInstallerFolderPath, INSTALLED_OPTIONS_XML_FILE_NAME); }
        }

        /// <summary>
        /// Gets the Version Check XML file Path.
        /// </summary>
        public string VersionCheckXmlFilePath
        {
            get { return GetVersionCheckXmlFilePath(); }
        }

        /// <summary>
        /// Gets the Installed Packages XML file Path
        /// </summary>
        public string InstalledPackagesXmlFilePath
        {
            get { return Path.Combine(AutomationBuilderInstallerFolderPath, INSTALLED_PACKAGES_XML_FILE_NAME); }
        }

        /// <summary>
        /// Gets the Software Update Xml File Path.
        /// </summary>
        public string SoftwareUpdateXmlFilePath
        {
            get { return Path.Combine(AutomationBuilderInstallerFolderPath, SOFTWARE_UPDATE_XML_FILE_NAME); }
        }

        /// <summary>
        /// Gets the Installation Manager executable path
        /// </summary>
        public string InstallationManagerPath
        {
            get { return GetInstallationManagerPath(); }
        }

        /// <summary>
        /// Gets the location for temporary installer
        /// </summary>
        public string TempDirectoryInstaller
        {
            // Uses the same versioned folder name as the ProgramData folder, so side-by-side
            // versions get separate temp folders, e.g. "AutomationBuilderInstaller 2.7" for "2.7".
            get { return Path.Combine(Path.GetTempPath(), InstallerFolderName); }
        }

        /// <summary>
        /// Gets the temporary AutomationBuilderInstaller folder path
        /// </summary>
        public string TempSoftwareUpdateXmlFilePath
        {
            get { return Path.Combine(TempDirectoryInstaller, SOFTWARE_UPDATE_XML_FILE_NAME); }
        }

        /// <summary>
        /// Gets the Version Check Xml Version
        /// </summary>
        public Version VersionCheckXmlVersion
        {
            // May be null when the file is missing, unreadable or its Version element does not
            // parse.
            get { return GetVersionCheckXmlVersion(); }
        }

        /// <summary>
        /// Gets the Option Descriptions Folder path
        /// </summary>
        public string OptionDescriptionsFolderPath
        {
            // If VersionCheckXmlVersion is null, a null version string is passed on, and the
            // default option descriptions folder path is used.
            get { return GetOptionDescriptionsFolderPath(VersionCheckXmlVersion?.ToString()); }
        }

        /// <summary>
        /// Gets the package downloads folder path in temp folder
        /// </summary>
        public string PackagesDownloadsFolderPath
        {
            get { return GetPackageDownloadsFolderPath(); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the Installation Manager executable path
        /// </summary>
        /// <returns>Returns Installation Manager excecutable path</returns>
        private string GetInstallationManagerPath()
        {
            // Empty string, not null, is returned when the installation folder for the product key
            // is not found.
            string installationManagerPath = string.Empty;

            // If the product key is empty (an unmapped version), this lookup gets an empty key.
            string installationFolderPath = 
                InstallerUtilities.GetInstallationFolderPath(InstallationManagerProductKey);

            if (!string.IsNullOrEmpty(installationFolderPath))
            {
                installationManagerPath = Path.Combine (
                                               installationFolderPath, 
                                               INSTALLATION_MANAGER_EXE_NAME);
            }

            return installationManagerPath;
        }

        /// <summary>
        /// Gets the Installation Manager product key and 
        /// returns Installation manager product key depending on AutomationbUilder Installation version
        /// </summary>
        /// <returns>Installation manager Product key of particular AutomationBuilder's Installation version</returns>
        private string GetInstallationManagerProductKey()
        {
            string productCode = string.Empty;
            Version version;
            if (!string.IsNullOrEmpty(_majorMinorVersion) && Version.TryParse(_majorMinorVersion, out version))
            {
                string match = string.Format("{0}.{1}", version.Major, version.Minor);

                // Try to get Exact match.
                //
                if (!_installationManagerVersionSpecificKeys.TryGetValue (match, out productCode))
                {
                    // It the exact match fails, in case of 2.5 for compatibility (mixed installation)
                    //
                    if (version.Major <= AB_MAJOR_VERSION_2 && version.Minor <= AB_MINOR_VERSION_5)
                    {
                        // Fallback for versions at or below 2.5, e.g. "2.1" or "1.4", which all
                        // share the 2.5 key. A version such as "3.0" or "2.10" matches no entry
                        // and yields an empty string, because the minor check fails or the major
                        // exceeds 2.
                        productCode = 
                            _installationManagerVersionSpecificKeys [
                                    string.Format ("{0}.{1}", AB_MAJOR_VERSION_2, AB_MINOR_VERSION_5)];
                    }
                }
            }
            // TryGetValue sets productCode to null when the lookup misses, so callers may get
            // null, not only an empty string, e.g. for "3.0".
            return productCode;
        }

        /// <summary>
        /// Gets the AutomationBuilder Installer folder path
        /// </summary>
        /// <returns>Automation Builder Installer folder path</returns>
        private string GetAutomationBuilderInstallerFolderPath()
        {
            // The path is rooted in CommonApplicationData, which is machine-wide, so all users
            // share one installer folder per version.
            string installerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                  InstallerFolderName);
            // Create the directory if it does not exist
            //
            if (!Directory.Exists(installerFolder))
            {
                FileSystemUtil.CreateDirectoryWithRetry(installerFolder);
            }

            return installerFolder;
        }

        /// <summary>
        /// Gets the Installer Folder Name that can
        /// be locked when we installed -OR-
        /// Gets the default Installer Folder Name "AutomationBuilderInstaller"
        /// </summary>
        private string InstallerFolderName
        {
            get
            {
                if (_installerFolderName == null)
                {
                    Version version;
                    // Side-by-side naming starts at 2.6: "2.6" and later get
                    // "AutomationBuilderInstaller 2.6"-style names, while earlier or unparsable
                    // versions share the single legacy folder.
                    if (Version.TryParse(_majorMinorVersion, out version) && version >= new Version(SIDE_BY_SIDE_BASE_VERSION_2_6))
                    {
                        // Only major and minor are used, so "2.7.3" still maps to
                        // "AutomationBuilderInstaller 2.7".
                        _installerFolderName = string.Format(FORMAT_INSTALLER_FOLDER_NAME, version.Major, version.Minor);
                    }
                    else
                    {
                        _installerFolderName = INSTALLER_FOLDER_NAME_LEGACY;
                    }
                }

                return _installerFolderName;
            }
        }

        /// <summary>
        /// Gets the Installed option Ids
        /// </summary>
        /// <param name="installedOptionsXmlPath">Installed Options XML File Path</param>
        /// <returns>List of installed option Ids</returns>
        public List<Guid> GetInstalledOptionIds(string installedOptionsXmlPath = null)
        {
            // An empty list, not null, comes back when the file is absent.
            List<Guid> optionList = new List<Guid>();

            // Try to get the installed options xml from installer folder.
            //
            string installedOptionsXml = installedOptionsXmlPath ?? InstalledOptionsXmlFilePath;

            if (!string.IsNullOrEmpty(installedOptionsXml) && File.Exists(installedOptionsXml))
            {
                InstalledOptions installedOptions = 
                    InstallerUtilities.DeserializeXml<InstalledOptions> (installedOptionsXml);

                // Null when deserialization returns null. An ID string that is not a valid GUID
                // throws FormatException here, because this method does not catch it.
                optionList = installedOptions?.InstalledIDs.Select(x => new Guid(x)).ToList();
            }

            return optionList;
        }

        /// <summary>
        /// Get the installed software updates
        /// </summary>
        /// <returns>All Installed Software updates</returns>
        public Update[] GetInstalledSoftwareUpdates()
        {
            Update[] updates = null;

            // Any failure, including a file still being written by the running Installation
            // Manager, is logged and turned into null instead of being thrown.
            try
            {
                // Load and get the installed updates.
                //
                string installedSoftwareUpdatesXml = InstalledSoftwareUpdatesXmlFilePath;

                if (!string.IsNullOrEmpty (installedSoftwareUpdatesXml) && File.Exists (installedSoftwareUpdatesXml))
                {
                    InstalledUpdates installedUpdates = 
                        InstallerUtilities.DeserializeXml<InstalledUpdates>(installedSoftwareUpdatesXml);

                    // An empty Items array is reported as null, the same as a missing file, so
                    // callers cannot tell "none installed" from "no file".
                    if (installedUpdates != null && installedUpdates.Items != null && installedUpdates.Items.Any())
                    {
                        updates = installedUpdates.Items;
                    }
                }
            }
            catch (Exception e)
            {
                updates = null;

                // To Avoid Time dependent FALSE positive in Unit Test Breaking many Unit Tests (e.g. AB v2.7.0).
                // If an exception occurs, AB Version Check try to access the xml file while the Installation Manager is still running. So it might fail.
                // The exception will be handled now in general but it will additionally logged without stacktrace to improve the readability.
                Log.Detailed.LogError(e);
            }

            return updates;
        }

        /// <summary>
        /// Gets the IsLegacyInstallationManager value
        /// </summary>
        /// <returns>Returns bool value indicating whether the Installation Manager is Legacy or not</returns>
        private bool GetIsLegacyInstallationManager()
        {
            bool isLegacyInstallationManager = false;

            Version version;
            // An unparsable version counts as not legacy, while InstallerFolderName treats the
            // same input as legacy.
            if (Version.TryParse(_majorMinorVersion, out version) && version < new Version(SIDE_BY_SIDE_BASE_VERSION_2_6))
            {
                isLegacyInstallationManager = true;
            }

            return isLegacyInstallationManager;
        }

        /// <summary>
        /// Gets the Version check xml version
        /// </summary>
        /// <returns>Version version number</returns>
        private Version GetVersionCheckXmlVersion()
        {
            string versionCheckVersion = string.Empty;
            Version version = null;

            try
            {
                string versionCheckXmlFilePath = VersionCheckXmlFilePath;
                if (!string.IsNullOrEmpty(versionCheckXmlFilePath) && File.Exists(versionCheckXmlFilePath))
                {
                    XElement root = XElement.Load(versionCheckXmlFilePath);
                    XNamespace defaultNS = Constants.XSD_NAMESPACE_INSTALLER_PACKAGE;
                    // The element is looked up in the installer package namespace; a Version
                    // element without that namespace is not found, and the result stays null.
                    XElement primaryTag = root.Elements(defaultNS + "Version").Select
                        (abVersionNode => abVersionNode).FirstOrDefault();
                    if (primaryTag != null)
                    {
                        versionCheckVersion = primaryTag.Value.ToString().Trim();
                    }

                    // When parsing fails, version stays null; TryParse writes null on failure.
                    Version.TryParse(versionCheckVersion, out version);
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                version = null;
            }

            return version;
        }

        /// <summary>
        /// Gets the option description folder path considering the legacy and side by side entries
        /// </summary>
        /// <param name="version">Version check xml version for the particular side by side idea</param>
        /// <returns>Option description folder path</returns>
        private string GetOptionDescriptionsFolderPath(string version)
        {
            string optionDescriptionFolderPath = string.Empty;

            try
            {
                // Get the default option description folder path, aka Final Candidate
                //
                optionDescriptionFolderPath = GetDefaultOptionDescriptionsFolderPath();

                // IF we are using Legacy Installation manager, Match the correct OptionDescriptions folder respective to the version check version
                // 
                if (IsLegacyInstallationManager == true)
                {
                    // Only legacy managers (below 2.6) pick a versioned subfolder; newer ones use
                    // the OptionDescriptions folder itself.
                    optionDescriptionFolderPath = GetMatchedOptDescVersionFolder(version, optionDescriptionFolderPath);
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
            }

            return optionDescriptionFolderPath;
        }

        /// <summary>
        /// Gets the option Description folder on Legacy Installation manager scenarios
        /// </summary>
        /// <param name="versionCheckVersion">Version check version</param>
        /// <param name="optDescFolderPath">Default option description folder path</param>
        /// <returns>Option description folder path matched with the corresponding Version check version</returns>
        internal string GetMatchedOptDescVersionFolder(string versionCheckVersion, string optDescFolderPath)
        {
            // Matching order: major.minor.0 first, then major.minor.build, then the highest
            // existing folder with the same major and minor.
            Version version;
            
            // Minor Revision number kept in case we add new Option Description in minor revision
            short minorRevision = 0;

            string optDescVerFolderPath = optDescFolderPath;

            if (Version.TryParse(versionCheckVersion, out version))
            {
                // Gather all folders directory
                //
                string[] dirs = Directory.GetDirectories(optDescFolderPath);
                List<Version> folderVersions = new List<Version>();
                if (dirs.Any())
                {
                    foreach (string dir in dirs)
                    {
                        Version dirVersion;
                        // Folder names that are not version strings are ignored.
                        if (Version.TryParse(Path.GetFileName(dir), out dirVersion))
                        {
                            folderVersions.Add(dirVersion);
                        }
                    }
                }

                // If the target folder path, major.minor.minorRevision does not match, we try to get the nearer match
                //
                optDescVerFolderPath = Path.Combine(optDescFolderPath, version.Major + DOT + version.Minor + DOT + minorRevision);

                // Different logic for Legacy AB Option Compatibility 
                //
                if (!Directory.Exists(optDescVerFolderPath))
                {
                    optDescVerFolderPath = Path.Combine(optDescFolderPath, version.Major + DOT + version.Minor + DOT + version.Build);

                    // IF no best match yet, fallback further to major.minor.build.revision
                    //
                    if (!Directory.Exists(optDescVerFolderPath))
                    {
                        // for legacy installers from AB 2.6 we can check the highest version of the best matching major and minor version (except minor revision which thus cannot be used for comparison
                        var match = folderVersions.Where(x => x.Major == version.Major && x.Minor == version.Minor).Max();
                        optDescVerFolderPath = Path.Combine(optDescFolderPath, match.Major + DOT + match.Minor + DOT + match.Build);
                    }
                }
            }

            return optDescVerFolderPath;
        }

        /// <summary>
        /// Gets the default option description folder path
        /// </summary>
        /// <returns>Option description fodler path</returns>
        private string GetDefaultOptionDescriptionsFolderPath()
        {
            string defaultOptDescFolderPath = string.Empty;

            try
            {
                string installationPath = InstallerUtilities.GetInstallationFolderPath(InstallationManagerProductKey);
                if (!string.IsNullOrEmpty(installationPath))
                {
                    // This fix is for Legacy 2.5 Installation Manager, Installation path (installationPath) can have the \ sin the endwith
                    //
                    installationPath = installationPath.TrimEnd(new char[] { '\\' });

                    // Final Candidate
                    //
                    defaultOptDescFolderPath = Path.Combine(installationPath, OPT_DESC_FOLDER_NAME);
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                defaultOptDescFolderPath = string.Empty;
            }
            return defaultOptDescFolderPath;
        }

        /// <summary>
        /// Gets the option package download folder path in temp.
        /// </summary>
        /// <returns>The temp folder path of package downloads</returns>
        private string GetPackageDownloadsFolderPath()
        {
            string packageDownloadsFolderPath = Path.Combine(Path.GetTempPath(), AUTOMATION_BUILDER_PACKAGES);

            // IF Side by side installation, Package download folder would be appended with major.minor just like AutomationBuilder Installer folder
            //
            Version version;
            // An unparsable or pre-2.6 version uses the shared "AutomationBuilder Packages" temp
            // folder.
            if (Version.TryParse(_majorMinorVersion, out version))
            {
                if (version >= new Version(SIDE_BY_SIDE_BASE_VERSION_2_6))
                {
                    // Example: "2.8" gives "%TEMP%\AutomationBuilder Packages 2.8".
                    packageDownloadsFolderPath = Path.Combine(Path.GetTempPath(), 
                                                              AUTOMATION_BUILDER_PACKAGES + SINGLE_SPACE + version.Major + DOT + version.Minor);
                }
            }

            return packageDownloadsFolderPath;
        }

        /// <summary>
        /// Falls back to AB_VersionCheck.xml whenever VersionCheck.xml is missing, without checking
        /// that the fallback exists; callers test File.Exists themselves.
        /// </summary>
        private string GetVersionCheckXmlFilePath()
        {
            // Get version check XML Path based on the Installation Manager that we are checking.
            string versionCheckXmlFilePath = Path.Combine(AutomationBuilderInstallerFolderPath, VERSION_CHECK_XML_FILE_NAME);
            if (!string.IsNullOrEmpty(versionCheckXmlFilePath) && !File.Exists(versionCheckXmlFilePath))
            {
                // In case of AB 2.5 Installed in a Machine where Installation Manager of AutomationBuilder2.6 installed, 
                // we dont find the VersionCheck.xml, but AB_VersionCheck.xml exists, that time the 
                // Legacy Installation Manager 2.5 uses the AB_VersionCheck.xml.
                //
                versionCheckXmlFilePath = Path.Combine(AutomationBuilderInstallerFolderPath, AB_VERSION_CHECK_XML_FILE_NAME);                
            }
            return versionCheckXmlFilePath;
        }

        #endregion
    }
}
