/*
 * Wraps one CODESYS package entry from a package description model and drives its install,
 * uninstall and installed check through a silent package manager. The constructor resolves the
 * localized name and description and fills the download data, using the version checker's
 * component xml when the entry has no Download element. It verifies the downloaded file's hash and
 * signature when that file is on disk, records the initial install status and reads the profile
 * from the install arguments. Install and Uninstall ask the user to close running instances, then
 * send quoted text commands to the package manager instance obtained for the profile. Results are
 * confirmed through CheckIsPackageInstalled, which relies on a shared installed-packages xml file
 * whose current profile is tracked in a static list.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    /// <summary>
    /// Represents the Codesys package component.
    /// </summary>
    [DebuggerDisplay("Type = {Type}, Name = {Name}, ID = {ID}, Version = {Version}")]
    internal class CodesysPackageComponentDocument : InstallerComponentBase, IInstallerComponent2, IInstallerCbpComponent
    {
        #region Constants
        /// <summary>
        /// File name of the installed-packages listing. GetXMLFilePath places it in one folder for
        /// every profile, so a listing for one profile overwrites the listing for another.
        /// </summary>
        private const string XMLFileName = "InstalledPackages.xml";
        /// <summary>
        /// Verb of the listing command, sent as: installedpackages "profile" "xml path".
        /// </summary>
        private const string GetInstalledPackagesCommand = "installedpackages";
        /// <summary>
        /// Verb of the install command, followed by the quoted profile, the reset flag, the quoted
        /// package file path, the package ID and the package version.
        /// </summary>
        private const string InstallPackagesCommand = "install";
        /// <summary>
        /// Verb of the uninstall command, followed by the quoted profile, the reset flag, and the
        /// quoted package ID and version.
        /// </summary>
        private const string UninstallPackageCommand = "Uninstall";
        /// <summary>
        /// Shared by every instance: holds the profile whose installed-packages list the xml file
        /// currently holds, so later checks for the same profile skip
        /// the package manager call. Only a successful listing adds a profile, and each profile
        /// appears at most once.
        /// </summary>
        private static List<string> _profilesInInstalledPackagesXml;
        /// <summary>
        /// Wraps the profile, paths and IDs in double quotes so that a value containing spaces
        /// reaches the package manager as a single argument.
        /// </summary>
        private const string QUOTES = "\"";
        #endregion Constants

        #region  Instance Variables
        //General Information
        private Guid _id;
        /// <summary>
        /// Trimmed General.Version, used in log and status texts; it stays null when the entry has
        /// no General element.
        /// </summary>
        private String version;
        /// <summary>
        /// Display name, either taken directly from General.Name or looked up as a localized string
        /// when the name holds a '$' reference.
        /// </summary>
        private String name;
        /// <summary>
        /// Description, resolved in the same way as name.
        /// </summary>
        private String description;
        private CodesysPackageComponent _componentXml;
        private String descriptionFilePath;
        /// <summary>
        /// Fixed to CodesysPackage; nothing in this class changes it after initialization.
        /// </summary>
        private ComponentType compType = ComponentType.CodesysPackage;
        /// <summary>
        /// Starts from the constructor's version check, then Install overwrites it on most of its
        /// return paths.
        /// </summary>
        private InstallStatus installStatus;
        //Download Information
        private String installedVersion = string.Empty;
        //When current user has clicked X on uninstall/install/Rollback dialog box
        private bool isUserAbortedCurrentInstallation = false;
        #endregion

        #region Constructors / Destructor

        /// <summary>
        /// Field initializers run before the constructor body, so the version checker is read from
        /// the InstallerDataMgr singleton before any of the constructor's checks use it.
        /// </summary>
        private IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;

        /// <summary>
        /// Only assigned when General.Name holds a '$' string reference; otherwise it stays null.
        /// </summary>
        public string EnglishName { get; private set; }
        /// <summary>
        /// Holds the last outcome text that Install or Uninstall produced for the log file.
        /// </summary>
        public string StatusMessage { get; set; }// Gets the status message to populate in the log file 
        public string DownloadStatusMessage { get; set; }// Gets the download status message to populate in the log file 
        public CodesysPackageComponent ComponentXml
        {
            get { return _componentXml; }
            set { _componentXml = value; }
        }
        public string DescriptionFilePath// Gets the full path to the component description
        {
            get { return descriptionFilePath; }
            set { descriptionFilePath = value; }
        }
        /// <summary>
        /// Gets the name of the Download Component.
        /// </summary>
        /// <value>The filename of the download component.</value>
        public string DownloadComponentName { get; private set; }
        /// <summary>
        /// Gets the link of the Downloaded Component.
        /// </summary>
        /// <value> URL where the package is hosted.</value>
        public string DownloadComponentLink { get; private set; }

        /// <summary>
        /// Gets the component ID.
        /// </summary>
        public Guid Id { get { return _id; } }

        /// <summary>
        /// Provides component version in xml
        /// </summary>
        public string Version
        {
            get { return version; }
        }
        /// <summary>
        /// Component name in xml
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// Component Description in xml
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Install Key for package (in case of Package components)
        /// </summary>
        /// <Eg>FullboxAdditionalPackage</Eg>
        public string InstallKey
        {
            // Reads the package ID from the install-check element of the component model each time
            // it is called.
            get { return _componentXml.Package_InstallCheck.PackageID; }
        }
        public ComponentType Type
        {
            get { return compType; }
        }
        public InstallStatus CompInstallStatus
        {
            get { return installStatus; }
        }
        /// <summary>
        /// Gets the component installed version.
        /// </summary>
        public string CompInstalledVersion
        {
            get { return installedVersion; }
        }

        public string DownloadComponentHashKey { get; set; }
        /// <summary>
        /// Gets the size in MB of Download Component. 
        /// </summary>
        /// <value>Return the size in MB of the Download Component</value>
        public long DownloadComponentSize { get; set; }
        public long InstallationSize { get; set; }
        public bool IsOfflineOnly { get; set; }

        public string[] OptionIds { get; set; }
        /// <summary>
        /// Set by the constructor from the "profile" option of Package_Install.Arguments.
        /// GetInstalledPackages, Install and Uninstall all refuse to work when it is null or empty.
        /// </summary>
        public string Profile { get; set; }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="comp">comp xml object <see cref="CodesysPackageComponent"/></param>
        public CodesysPackageComponentDocument(CodesysPackageComponent comp)
        {
            // The constructor lazily creates the shared profile list here so that
            // GetInstalledPackages can use it without a null check. The static
            // GetInstalledCodesysPackagesForProfile may run before any instance exists, so it
            // checks for null itself.
            _componentXml = comp;
            if (_profilesInInstalledPackagesXml == null)
            {
                _profilesInInstalledPackagesXml = new List<string>();
            }
            // Without a General element, the id stays Guid.Empty and the name, version and
            // description stay null.
            if (_componentXml.General != null)
            {
                // Guid's string constructor throws if General.ID is not a valid GUID, and that
                // exception leaves the constructor.
                _id = new Guid(_componentXml.General.ID);
                version = _componentXml.General.Version.Trim();
                // A '$' marks a reference into the Strings table. For example, "  $12$ " is
                // trimmed to "$12$", then stripped of '$' to "12", and that value is matched
                // against each entry's id rendered with the current UI culture.
                if (_componentXml.General.Name.Contains("$"))
                {
                    // Find returns null when no entry matches, and that null is passed on to the
                    // localization helpers.
                    Text textItem = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Name.Trim().Trim('$')));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(textItem);
                    EnglishName = InstallerModelHelper.GetEnglishNameFromXml(textItem);
                }
                else
                {
                    name = _componentXml.General.Name.Trim();
                }
                if (_componentXml.General.Description.Contains("$"))
                {
                    Text textItem = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Description.Trim().Trim('$')));
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(textItem);

                    if (!string.IsNullOrEmpty(descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.RTFFile)
                    {
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    description = _componentXml.General.Description.Trim();
                }
            }
            // Download data must be filled before anything uses DownloadComponentName. The
            // signature check at the end of this call depends on both the name and the hash.
            GetComponentDownloadInstallData();
            // Records the initial install status from the version checker. This happens before
            // Profile is read, and neither call uses Profile.
            SetComponentInstallStatus();
            // If profile argument specified in package description xml, assign value to property
            if (!string.IsNullOrEmpty(_componentXml.Package_Install.Arguments))
            {
                CommandLineParser cmdLnParser = new CommandLineParser(_componentXml.Package_Install.Arguments);
                // Profile stays null when the arguments carry no profile option. Install and
                // Uninstall then fail, and GetInstalledPackages returns -1.
                Profile = cmdLnParser.GetOptionValue("profile");
            }
        }

        /// <summary>
        /// Checks whether Codesys installation key files exists
        /// </summary>
        /// <returns>Boolean true/false</returns>
        ///
        public bool IsInstallationKeyFilesPresent()
        {
            // Looks for the package file at <PackagesExtractedScopePath>\<download name without
            // extension>\<Package_Install.FileName>. For example, a download named pkg.zip with
            // file name a.package resolves to <extracted>\pkg\a.package.
            bool isFilePresent = false;
            StringBuilder strOfCodeSys = new StringBuilder();
            strOfCodeSys.AppendLine("Codesys Component: \"" + Name + "\" source files verification.");
            string installKeyFileNamePath = Path.Combine(Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName)), _componentXml.Package_Install.FileName);
            strOfCodeSys.AppendLine("key File Name Path: " + installKeyFileNamePath);
            if (!string.IsNullOrEmpty(installKeyFileNamePath))
            {
                if (File.Exists(installKeyFileNamePath))
                {
                    isFilePresent = true;
                    strOfCodeSys.AppendLine("Key File \"" + installKeyFileNamePath + "\" isFilePresent: " + isFilePresent.ToString());
                }
            }
            strOfCodeSys.AppendLine("Verification result: " + isFilePresent.ToString());
            strOfCodeSys.AppendLine(new string('-', 50));
            // The verification text is written to the log only when the file is missing. A
            // successful check writes nothing.
            if (!isFilePresent)
            {
                Log.Detailed.LogInformation(strOfCodeSys.ToString());
            }
            return isFilePresent;
        }

        /// <summary>
        /// Runs the installation logic for a Codesys package
        /// </summary>
        /// <param name="dependentCompName">Component name which depend on this component</param>
        /// <returns>installation status <see cref="InstallStatus"/></returns>
        ///
        public InstallStatus Install(string dependentCompName = null)
        {
            // Resets the status so that a previous call's result does not linger. The
            // AlreadyInstalled and user-abort returns below do not assign installStatus, so it
            // stays None on those paths.
            installStatus = InstallStatus.None;
            try
            {
                int retCode = -1;
                // The package is expected to be extracted into a folder named after the download
                // file without its extension, the same layout IsInstallationKeyFilesPresent
                // checks.
                string downloadedComponentExtractPath = Path.GetFileNameWithoutExtension(DownloadComponentName);
                string installKeyFileNamePath = System.IO.Path.Combine(System.IO.Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, downloadedComponentExtractPath), this._componentXml.Package_Install.FileName);
                // Passing true means an installed older version does not count as installed, so an
                // older package is still replaced by this install.
                if (CheckIsPackageInstalled(true))
                {
                    ComponentDocumentUtility.LogAlreadyInstalled(this, dependentCompName);
                    return InstallStatus.AlreadyInstalled;
                }
                // Check if any other DRAVEVIO application is running
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetApplicationNameFromConfigFile()), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + $"User aborted the current installation. Failed Installing component '{name}', Id: {Id}, Version : {version} ***");
                    StatusMessage = $"User aborted the current installation. Failed Installing component '{name}', Id: {Id}, Version : {version} ";
                    return InstallStatus.InstallationFail;
                }

                // Check if Package Manager instance is running
                Utility.ShowMsgIfPackageMgrInstanceRunning(Properties.Resource.PackageManager_Running_Msg, out isUserAbortedCurrentInstallation, false);

                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + $"User aborted the current installation. Failed Installing component '{name}', Id: {Id}, Version : {version} ***");
                    StatusMessage = $"User aborted the current installation. Failed Installing component '{name}', Id: {Id}, Version : {version} ";
                    return InstallStatus.InstallationFail;
                }
                ComponentDocumentUtility.LogInstall(this, dependentCompName);

                // Dependencies are handled before the package file is checked. Only the three
                // statuses tested below stop this install; any other dependency result lets it
                // continue.
                InstallStatusInfo dependencyinstallStatus = CheckDependenciesAndInstall(_componentXml.General.Dependency);
                if (dependencyinstallStatus.InstallationStatus == InstallStatus.DependencyInstallationFail || dependencyinstallStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled || dependencyinstallStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", name, Id, version, _componentXml.Package_InstallCheck.PackageID, _componentXml.Package_InstallCheck.Version);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                    return installStatus = dependencyinstallStatus.InstallationStatus;
                }
                // A missing package file fails the install before any command reaches the package
                // manager.
                if (!File.Exists(installKeyFileNamePath))
                {
                    StatusMessage = $"Failed Installing component '{name}', Id: {Id}, Version : {version} PackageID: {_componentXml.Package_InstallCheck.PackageID} Version: {_componentXml.Package_InstallCheck.Version} ***";
                    Log.Detailed.LogErrorWithoutException("\t Package File name mentioned in package description xml does not exist! The path computed being : {0}.", installKeyFileNamePath);
                    return installStatus = InstallStatus.InstallationFail;
                }
                // Defaults to true and is sent as the third token of the install command, written
                // by string.Format as "True" or "False".
                bool resetPCDBBeforeInstall = true;
                if (!string.IsNullOrEmpty(_componentXml.Package_Install.Arguments))
                {
                    CommandLineParser cmdLnParser = new CommandLineParser(_componentXml.Package_Install.Arguments);
                    // The arguments exist but did not yield a profile option, and the package
                    // manager commands cannot be addressed without one.
                    if (string.IsNullOrEmpty(Profile))
                    {
                        StatusMessage = $"Failed Installing component '{name}', Id: {Id}, Version : {version} PackageID: {_componentXml.Package_InstallCheck.PackageID} Version: {_componentXml.Package_InstallCheck.Version} ***";
                        Log.Detailed.LogErrorWithoutException("\t Error in the Required argument \" Profile \" entry in package description xml");
                        return installStatus = InstallStatus.InstallationFail;
                    }
                    // A NONSILENT switch turns the reset flag off. That flag also decides below
                    // whether success is accepted from the exit code alone or confirmed by a fresh
                    // listing.
                    if (cmdLnParser.Switches != null && cmdLnParser.Switches.Contains("NONSILENT"))
                    {
                        Log.Detailed.LogInformation("-----NON silent cmd line arg provided ------");
                        resetPCDBBeforeInstall = false;
                    }
                }

                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Installing component '{0}', id: {1}, version: {2}; package id: {3}, version: {4}...",
                                                            name, Id, version, _componentXml.Package_InstallCheck.PackageID, _componentXml.Package_InstallCheck.Version));
                // The resulting command looks like: install "<profile>" True "<package file path>"
                // <PackageID> <Version>. The ID and version are trimmed but not quoted.
                retCode = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} {5}", InstallPackagesCommand, QUOTES + Profile + QUOTES, resetPCDBBeforeInstall, QUOTES + installKeyFileNamePath + QUOTES,
                                                                                            _componentXml.Package_InstallCheck.PackageID.Trim(), _componentXml.Package_InstallCheck.Version.Trim()), Profile);
                // Zero is the only success code from PushCommandToSilentPackageManager. Every
                // failure, including an exception inside it, comes back as -1.
                if (retCode == 0)
                {
                    // Cache resets run only after a successful install. A failed reset is logged
                    // but does not change the install result.
                    if (_componentXml.Package_Install.ResetPlugInCacheAfterInstall)
                    {
                        Log.Detailed.LogInformation("Trigger reset of plugin cache.");
                        if (SilentPackageManagerInstanceManager.ResetPluginCache())
                        {
                            Log.Detailed.LogInformation("Successfully reset plugin cache.");
                        }
                        else
                        {
                            Log.Detailed.LogErrorWithoutException("Reset of plugin cache failed.");
                        }
                    }
                    if (_componentXml.Package_Install.ResetLibraryCacheAfterInstall)
                    {
                        Log.Detailed.LogInformation("Trigger reset of library cache for profile " + Profile + ".");
                        if (InstallerUtilities.ResetLibraryCache(Profile))
                        {
                            Log.Detailed.LogInformation("Successfully reset library cache for profile " + Profile + ".");
                        }
                        else
                        {
                            Log.Detailed.LogErrorWithoutException("Reset of library cache for profile " + Profile + " failed.");
                        }
                    }
                    // With the reset flag on, the zero exit code is accepted as success without
                    // checking the installed packages again.
                    if (resetPCDBBeforeInstall)
                    {
                        StatusMessage = $"Succesfully Installed component '{name}', Id: {Id}, Version : {version} ***";
                        Log.Detailed.LogInformation("Succesfully Installed component '{0}', Id: {1}, Version : {2}" + Environment.NewLine, name, Id, version);
                        return installStatus = InstallStatus.InstallationSuccess;
                    }
                    // With NONSILENT, the listing is forced to refresh, and beforeInstall false
                    // lets an installed older version count as installed.
                    if (CheckIsPackageInstalled(false, true))
                    {
                        StatusMessage = $"Succesfully Installed component '{name}', Id: {Id}, Version : {version} ***";
                        Log.Detailed.LogInformation(Environment.NewLine + "Succesfully Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}" + Environment.NewLine,
                                                                name, Id, version, _componentXml.Package_InstallCheck.PackageID, _componentXml.Package_InstallCheck.Version);
                        return installStatus = InstallStatus.InstallationSuccess;
                    }
                    else
                    {
                        StatusMessage = $"Failed Installing component '{name}', Id: {Id}, Version : {version} PackageID: {_componentXml.Package_InstallCheck.PackageID} Version: {_componentXml.Package_InstallCheck.Version} ***";
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4}" + Environment.NewLine,
                                                                 name, Id, version, _componentXml.Package_InstallCheck.PackageID, _componentXml.Package_InstallCheck.Version);
                        return installStatus = InstallStatus.InstallationFail;
                    }
                }
                else
                {
                    // A non-zero exit ends the install as failed without any further check of what
                    // is installed.
                    Log.Detailed.LogInformation("Exit code of silent package manager {0}:", retCode);
                    StatusMessage = $"Failed Installing component '{name}', Id: {Id}, Version : {version} ***";
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version);
                    return installStatus = InstallStatus.InstallationFail;
                }

            }
            catch (Exception ex)
            {
                // handle error
                Log.Detailed.HandleException(ex, true);
                // Any exception thrown in the install steps above is logged and reported as
                // InstallationFail instead of propagating to the caller.
                StatusMessage = $"Failed Installing component '{name}', Id: {Id}, Version : {version}";
                Log.Detailed.LogCritical(ex, Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                return installStatus = InstallStatus.InstallationFail;
            }
        }

        /// <summary>
        /// Checks if the current component is installed
        /// </summary>
        /// <returns>bool</returns>
        ///
        public bool CheckIsPackageInstalled(bool beforeInstall, bool forceUpdateInstalledPackageXml = false)
        {
            // The result is true only if the package listing succeeds and the version checker
            // reports a matching or acceptable version. Every step is collected into one log line.
            bool returnStatus = false;
            string logString = $"Check Component '{Name}', Id: {Id}, Version: {Version}; Package Id: {ComponentXml.Package_InstallCheck.PackageID}, Version: {ComponentXml.Package_InstallCheck.Version} --> ";
            // Runs the listing command only when this profile is not the cached one or when
            // forceUpdateInstalledPackageXml is set; otherwise it returns 0 without calling the
            // package manager.
            int getInstalledPackagesReturnVal = GetInstalledPackages(forceUpdateInstalledPackageXml);
            // A non-zero listing result ends the check as not installed without asking the version
            // checker.
            if (getInstalledPackagesReturnVal == 0)
            {
                IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
                if (componentResult != null)
                {
                    logString += componentResult.CompInstallStatus.ToString();

                    // An exact or later matching version always counts as installed.
                    // InstalledRatherNewerComponent is not accepted here, although
                    // SetComponentInstallStatus treats it as installed.
                    if (componentResult.CompInstallStatus == ComponentInstalledStatus.ExactComponent || componentResult.CompInstallStatus == ComponentInstalledStatus.LatestResopectiveComponent)
                    {
                        returnStatus = true;
                    }
                    else if (componentResult.CompInstallStatus == ComponentInstalledStatus.InstalledRatherOlderComponent && !beforeInstall)
                    {
                        // package manager was already verified to return 0.
                        returnStatus = true;
                    }
                }
                else
                {
                    logString += "Version check is null";
                }
            }
            else
            {
                logString += string.Format($"Failed, 'GetInstalledPackages' exited with {getInstalledPackagesReturnVal}");
            }
            logString += String.Format(", installed = {0}", returnStatus);
            Log.Detailed.LogInformation(logString);
            return returnStatus;
        }

        public void GetInstalledVersionForAdditionalPackage()
        {
            // Builds a ComponentInfo from the model's IDs, versions, name and description. It
            // checks with this overload instead of the one taking the version-check xml path.
            ComponentInfo componentInfo = new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, _componentXml.Package_InstallCheck.PackageID, _componentXml.Package_InstallCheck.Version, null, _componentXml.General.Name, _componentXml.General.Description, DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.CodesysPackage);
            IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(componentInfo);
            if (componentResult != null)
            {
                // installedVersion becomes the installed product version text, or empty when no
                // install data or version is reported. A null result leaves the previous value
                // unchanged.
                installedVersion = (componentResult.GetCompInstallData != null) ? ((componentResult.GetCompInstallData.CompInstalledProductVersion != null) ? componentResult.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty) : string.Empty;
            }
        }
        /// <summary>
        /// Runs the un-installation logic for a Codesys Package
        /// </summary>
        /// <returns>Uninstallation status <see cref="InstallStatus"/></returns>
        /// 
        public InstallStatus Uninstall()
        {
            // Chooses which package version the uninstall command names: the installed product
            // version when a later or newer package is present, otherwise the version from the
            // description model.
            string packageVersion = string.Empty;
            // A null result from the version checker is treated like an Error status.
            IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
            // A reported NotInstalled status needs no action and counts as a successful uninstall.
            if (componentResult != null && componentResult.CompInstallStatus == ComponentInstalledStatus.NotInstalled)
            {
                StatusMessage = string.Format(CultureInfo.CurrentUICulture, "The component is already uninstalled :  '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                Log.Detailed.LogInformation(Environment.NewLine + "The component is already uninstalled :  '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version);
                return InstallStatus.UninstallationSuccess;
            }
            if (componentResult == null || componentResult.CompInstallStatus == ComponentInstalledStatus.Error)
            {
                StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                Log.Detailed.LogInformation(Environment.NewLine + "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version);
                return InstallStatus.UninstallationSuccess; // Do not go as failure. Let individual installers (like pkg manager) decide what to do.
            }
            // When a later or newer version is installed, that installed version is the one to
            // remove, not the version written in the description model.
            if (componentResult.CompInstallStatus == ComponentInstalledStatus.LatestResopectiveComponent || componentResult.CompInstallStatus == ComponentInstalledStatus.InstalledRatherNewerComponent)
            {
                //As per given Product version to uninstall package we need from packageproductID 
                packageVersion = componentResult.GetCompInstallData.CompInstalledProductVersion.ToString().Trim(); // component Version i.e FB_Fullbox_Compat_V02.06.00
            }
            else
            {
                packageVersion = _componentXml.Package_InstallCheck.Version.ToString();// as per xml version it is V02.06.01
            }

            // Only these three statuses lead to a package manager command. Any other status, such
            // as an installed older version, reaches the success return at the end without
            // removing anything.
            if (componentResult.CompInstallStatus == ComponentInstalledStatus.LatestResopectiveComponent || componentResult.CompInstallStatus == ComponentInstalledStatus.ExactComponent
                || componentResult.CompInstallStatus == ComponentInstalledStatus.InstalledRatherNewerComponent)
            {

                // Same two prompts as Install. Closing either dialog aborts with
                // UninstallationFail.
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetApplicationNameFromConfigFile()), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current uninstallation. Failed to uninstalling the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    StatusMessage = $"User aborted the current uninstallation. Failed to uninstalling the component '{name}', Id: {Id}, Version : {version} ";
                    return InstallStatus.UninstallationFail;
                }
                // Check if Package Manager instance is running
                Utility.ShowMsgIfPackageMgrInstanceRunning(Properties.Resource.PackageManager_Running_Msg, out isUserAbortedCurrentInstallation, false);

                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current uninstallation. Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    StatusMessage = $"User aborted the current uninstallation. Failed to uninstall the component '{name}', Id: {Id}, Version : {version} ";
                    return InstallStatus.UninstallationFail;
                }
                // The reset flag is never turned off for uninstall, so the command always carries
                // "True".
                bool resetPCDBBeforeUnInstall = true;
                if (!string.IsNullOrEmpty(_componentXml.Package_Install.Arguments))
                {
                    CommandLineParser cmdLnParser = new CommandLineParser(_componentXml.Package_Install.Arguments);
                    if (!string.IsNullOrEmpty(Profile))
                    {
                        // The resulting command looks like: Uninstall "<profile>" True
                        // "<PackageID>" "<version>", with a trailing space.
                        string uninstallParams = string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} ", UninstallPackageCommand, QUOTES + Profile + QUOTES, resetPCDBBeforeUnInstall, QUOTES + _componentXml.Package_InstallCheck.PackageID.Trim() + QUOTES, QUOTES + packageVersion.Trim() + QUOTES);
                        ComponentDocumentUtility.LogUninstall(this);
                        if (PushCommandToSilentPackageManager(uninstallParams, Profile) == 0)
                        {
                            StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                            Log.Detailed.LogInformation(Environment.NewLine + "Succesfully uninstalled the component '{0}', Id: {1}, Version : {2}" + Environment.NewLine, name, Id, version + Environment.NewLine);
                            return InstallStatus.UninstallationSuccess;
                        }
                        // Mark as success if component no longer installed, after forcing an update of the installed packages xml.
                        if (!CheckIsPackageInstalled(true, true))
                        {
                            StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                            Log.Detailed.LogInformation(Environment.NewLine + "Succesfully uninstalled the component '{0}', Id: {1}, Version : {2}" + Environment.NewLine, name, Id, version + Environment.NewLine);
                            return InstallStatus.UninstallationSuccess;
                        }
                        StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                        Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version + Environment.NewLine);
                        return InstallStatus.UninstallationFail;
                    }
                    else
                    {
                        StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                        Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version + Environment.NewLine);
                        return InstallStatus.UninstallationFail;
                    }
                }
                else
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version + Environment.NewLine);
                    return InstallStatus.UninstallationFail;
                }
            }
            // Reached only for statuses outside the three handled above; success is reported and
            // nothing is removed.
            StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
            Log.Detailed.LogInformation(Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version);
            return InstallStatus.UninstallationSuccess;
        }

        /// <summary>
        /// Performs no action and always reports RollbackSuccess.
        /// </summary>
        public InstallStatus Rollback()
        {
            return InstallStatus.RollbackSuccess;
        }

        /// <summary>
        /// Delegates entirely to Uninstall, so a repair removes the package and returns the
        /// uninstall status.
        /// </summary>
        public InstallStatus Repair()
        {
            //repairing is nothing but uninstalling
            return Uninstall();
        }

        /// <summary>
        /// Returns 0 when the listing for Profile is current, either from the cache or from a
        /// successful listing command. Returns -1 for a missing Profile or when the command fails.
        /// </summary>
        private int GetInstalledPackages(bool forceUpdateInstalledPackageXml)
        {
            if (string.IsNullOrEmpty(Profile))
            {
                Log.Detailed.LogErrorWithoutException("GetInstalledPackages: Failed. Mandatory property 'Profile' is null or empty.");
                return -1;
            }
            int retValue = 0;
            string filePathForInstalledPackages = GetXMLFilePath();
            Log.Detailed.LogInformation("Get installed CODESYS packages => '" + filePathForInstalledPackages + "'");
            // Because the xml file is shared by all profiles, the cache is valid only for the
            // single profile it names. For example, after listing profile A a check for B runs the
            // command, and a later check for A runs it again.
            if (!_profilesInInstalledPackagesXml.Contains(Profile) || forceUpdateInstalledPackageXml)
            {
                if (forceUpdateInstalledPackageXml)
                {
                    Log.Detailed.LogInformation("Update installed CODESYS packages for profile {0}", Profile);
                }
                else
                {
                    Log.Detailed.LogInformation("Get installed CODESYS packages for profile {0}", Profile);
                }
                retValue = PushCommandToSilentPackageManager(GetInstalledPackagesCommand + " " + QUOTES + Profile + QUOTES + " " + QUOTES + filePathForInstalledPackages + QUOTES, Profile);
                if (retValue == 0)
                {
                    // Clear before Add keeps at most one profile cached, matching the file's
                    // content after the overwrite. A failed listing leaves the cache as it was.
                    _profilesInInstalledPackagesXml.Clear();
                    _profilesInInstalledPackagesXml.Add(Profile);
                }
            }
            Log.Detailed.LogInformation("Get Installed Codesys Packages Completed");
            return retValue;
        }

        /// <summary>
        /// Always lists the packages again, whether or not the profile is cached, and empties the
        /// cache, as the file then holds this profile's list. It allows the fallback path when no package manager instance
        /// exists. Returns -2 if an exception escapes.
        /// </summary>
        public static int GetInstalledCodesysPackagesForProfile(string profileName)
        {
            // Result codes are 0 on success, -1 when the package manager reports failure, and -2
            // when an exception escapes the steps below.
            int ret = -1;
            try
            {
                Log.Detailed.LogInformation("Getting installed CODESYS packages for profile {0}", profileName);
                string filePathForInstalledPackages = GetXMLFilePath();
                if (_profilesInInstalledPackagesXml != null)
                {
                    _profilesInInstalledPackagesXml.Clear();
                }
                // Passing retryOldBehavior true lets PushCommandToSilentPackageManager start a
                // standalone package manager when no instance is available. A retry count of 1
                // allows one extra attempt on FailedButRetry.
                ret = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2}", GetInstalledPackagesCommand, QUOTES + profileName + QUOTES, QUOTES + filePathForInstalledPackages + QUOTES), profileName, true, 1);
                Log.Detailed.LogInformation("Get installed CODESYS packages for profile: {0}, returned  code {1}", profileName, ret);
            }
            catch (Exception ex)
            {
                ret = -2;
                Log.Detailed.LogInformation("Exception in either getting the codesys installed packages or or updating  the installed packages to xml. {0}", ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Gets the path to the installed packages xml file, creating its folder if needed
        /// </summary>
        /// <returns>Full path of the installed packages xml file</returns>
        public static string GetXMLFilePath()
        {
            // The folder is the common application data folder combined with the installer folder
            // name from the app settings. It is created on each call when missing, so callers can
            // write the file right away.
            string folderPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder));
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            return Path.Combine(folderPath, XMLFileName);
        }
        /// <summary>
        /// Uses the standard path: no standalone fallback and at most one retry.
        /// </summary>
        private static int PushCommandToSilentPackageManager(string command, string profile)
        {
            return PushCommandToSilentPackageManager(command, profile, false, 1);
        }
        // SilentPackageManagerInstanceManager.GetInstance() - retrieves singleton instance of the pkg manager instance , if not, creates a new instance
        // Since we might be adding new repos in same package manager session, code is using the singleton instance.
        private static int PushCommandToSilentPackageManager(string command, string profile, bool retryOldBehavior, int retryCount = 1)
        {
            // Stays -1 for every outcome except Success, a fallback start, or a successful retry.
            int ret = -1;
            try
            {
                // GetInstance is called again on every retry, so each attempt uses whatever
                // instance is returned for the profile at that moment.
                ISilentPackageManagerInstance silentPackageManagerInstance = SilentPackageManagerInstanceManager.GetInstance(profile);
                if (silentPackageManagerInstance != null)
                {
                    silentPackageManagerInstance.AddCommand(command);
                    // Blocks until the instance reports a result for the queued command.
                    SilentPackageManagerCommandExecutionStatus commandExecutionResult = silentPackageManagerInstance.WaitForCommandExecution();
                    if (commandExecutionResult == SilentPackageManagerCommandExecutionStatus.Success)
                    {
                        ret = 0;
                    }
                    else if (commandExecutionResult == SilentPackageManagerCommandExecutionStatus.FailedButRetry && retryCount > 0)
                    {
                        ret = PushCommandToSilentPackageManager(command, profile, retryOldBehavior, retryCount - 1);
                    }
                }
                else if (retryOldBehavior)
                {
                    SilentPackageManager silentPackageManager = new SilentPackageManager(null);
                    silentPackageManager.Start(false, true, command);
                    // The result is set to 0 once Start returns. An exception from Start goes to
                    // the catch and yields -1.
                    ret = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Gets download and install data for the component
        /// </summary>
        /// <remarks>If the Download Xml element is not found, it gets the same from AS Update Xml</remarks>
        private void GetComponentDownloadInstallData()
        {
            // With no Download element in the model, the data comes from the first component
            // object the version checker returns for the same ID and version. If the checker
            // returns nothing, the download properties stay unset.
            CodesysPackageComponent codesysFpComp = null;
            if (_componentXml.Download == null)
            {
                IList<IComponentXmlObject> componentXmlObj = versionChecker.GetComponentXmlObject(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath);
                if (componentXmlObj != null && componentXmlObj.Count > 0)
                {
                    codesysFpComp = componentXmlObj[0].CompXmlObject as CodesysPackageComponent;
                    // When the returned object is not a CodesysPackageComponent or lacks the
                    // element, each value falls back to an empty string or 0.
                    DownloadComponentLink = (codesysFpComp != null && codesysFpComp.Download != null) ? codesysFpComp.Download.FileURL : string.Empty;
                    DownloadComponentName = (codesysFpComp != null && codesysFpComp.Download != null) ? codesysFpComp.Download.FileName : string.Empty;
                    DownloadComponentHashKey = (codesysFpComp != null && codesysFpComp.Download != null) ? codesysFpComp.Download.FileHash : string.Empty;
                    DownloadComponentSize = (codesysFpComp != null && codesysFpComp.Download != null) ? codesysFpComp.Download.FileSize : 0;
                    InstallationSize = (codesysFpComp != null && codesysFpComp.Package_Install != null) ? codesysFpComp.Package_Install.FileSize : 0;
                }
            }
            else
            {
                DownloadComponentLink = string.IsNullOrEmpty(_componentXml.Download.FileURL) ? string.Empty : _componentXml.Download.FileURL;
                DownloadComponentName = string.IsNullOrEmpty(_componentXml.Download.FileName) ? string.Empty : _componentXml.Download.FileName;
                DownloadComponentHashKey = string.IsNullOrEmpty(_componentXml.Download.FileHash) ? string.Empty : _componentXml.Download.FileHash;
                DownloadComponentSize = (_componentXml.Download.FileSize == 0) ? 0 : _componentXml.Download.FileSize;
                InstallationSize = (_componentXml.Package_Install != null) ? _componentXml.Package_Install.FileSize : 0;
            }
            // The signature is verified only when a file name and a hash are both known and the
            // file exists on disk. Otherwise SignatureCheckResult stays null.
            if (!string.IsNullOrEmpty(DownloadComponentName) && !string.IsNullOrEmpty(DownloadComponentHashKey) && IsPackageAvailableInDisc())
            {
                CheckPackageSignIsValid();
            }
        }
        /// <summary>
        /// Set as a side effect of IsPackageAvailableInDisc during construction. It is not
        /// refreshed afterwards.
        /// </summary>
        public bool IsFileExistInDisc { get; set; } = false;

        private bool IsPackageAvailableInDisc()
        {
            // A relative download name is reduced to its file name and placed under the downloads
            // folder. For example, "sub\pkg.zip" becomes <downloads>\pkg.zip; a rooted path is
            // used as it is.
            string filePath = DownloadComponentName;
            if (!Path.IsPathRooted(filePath))
                filePath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, Path.GetFileName(filePath));
            IsFileExistInDisc = File.Exists(filePath);
            return IsFileExistInDisc;
        }
        /// <summary>
        /// Stays null when the constructor skipped the check because the name, the hash or the file
        /// was missing.
        /// </summary>
        public VerifySignResult SignatureCheckResult { get; set; } = null;
        private void CheckPackageSignIsValid()
        {
            // Uses the same path resolution as IsPackageAvailableInDisc, so the file that was
            // found is the file that gets verified.
            string filePath = DownloadComponentName;
            if (!Path.IsPathRooted(filePath))
                filePath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, Path.GetFileName(filePath));
            SignatureCheckResult = InstallerUtilities.VerifyPackageHashAndSignature(filePath, DownloadComponentHashKey);
        }

        /// <summary>
		/// Sets the install status of the component
        /// </summary>
        private void SetComponentInstallStatus()
        {
            // A null result leaves both installStatus and ComponentInstalledResult unchanged.
            IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
            if (componentResult != null)
            {
                ComponentInstalledResult = componentResult;
                // Latest, newer and exact versions all count as AlreadyInstalled here. Every other
                // status, including an installed older version, gives None.
                installStatus = componentResult.CompInstallStatus == ComponentInstalledStatus.LatestResopectiveComponent ||
                    componentResult.CompInstallStatus == ComponentInstalledStatus.InstalledRatherNewerComponent ||
                    componentResult.CompInstallStatus == ComponentInstalledStatus.ExactComponent
                    ?
                    InstallStatus.AlreadyInstalled : // Proper version of the component is already installed
                    InstallStatus.None;
            }
        }
        /// <summary>
        /// The last version-check result recorded by SetComponentInstallStatus. It stays null if
        /// the checker returned nothing.
        /// </summary>
        public IComponentResult ComponentInstalledResult { get; set; }
    }
}
