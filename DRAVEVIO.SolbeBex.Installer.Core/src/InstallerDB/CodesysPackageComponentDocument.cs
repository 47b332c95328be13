/*
 * Installs, uninstalls and checks one package that is described by a package description XML,
 * sending text commands to a silent package manager instance chosen by profile. The constructor
 * reads the id, version, localized name and description, and the download data, which comes from
 * the component itself or from the version checker. It also reads the starting install status and
 * the Profile option from the install arguments. Before deciding anything, CheckIsPackageInstalled
 * asks GetInstalledPackages to write the profile's installed-package list to one shared XML file,
 * then asks the version checker for the result. A static list records which profile that file
 * currently holds, so repeated checks for the same profile skip the query. Install and Uninstall
 * first let the user abort if the application or the package manager is running, then push an
 * "install" or "Uninstall" command and map the outcome to an InstallStatus.
 */
using System;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.Logging;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// All instances share the static profile list and the single XML file, so a check or install
    /// by one instance changes whether the next instance re-runs the package-manager query. Repair
    /// runs Uninstall, and Rollback does nothing.
    /// </summary>
    internal class CodesysPackageComponentDocument : InstallerComponentBase, IInstallerComponent2, IInstallerCbpComponent
    {
        /// <summary>
        /// Joined to the folder from GetXMLFilePath, so every instance and the static query method
        /// write the same file. That file can hold only one profile's list at a time.
        /// </summary>
        private const string XMLFileName = "InstalledPackages.xml";
        /// <summary>
        /// Each verb below is the first token of the command string sent to the package manager,
        /// for example installedpackages "&lt;profile&gt;" "&lt;xml path&gt;".
        /// </summary>
        private const string GetInstalledPackagesCommand = "installedpackages";
        private const string InstallPackagesCommand = "install";
        /// <summary>
        /// This verb starts with a capital letter while the other two do not. The string is passed
        /// on as written.
        /// </summary>
        private const string UninstallPackageCommand = "Uninstall";
        /// <summary>
        /// Holds the profile whose installed-package list the XML file currently holds. It is
        /// static so every instance sees it, and it is only created in the constructor, so any
        /// static use before the first instance finds it null.
        /// </summary>
        private static List<string> lstProfilesInstalledPackagesLoaded;
        private const string quote = "\"";

        #region Properties

        public string StatusMessage { get; set; }

        public string DownloadStatusMessage { get; set; }

        /// <summary>
        /// Replacing the object here does not recompute id, name, description, download data or
        /// Profile. Those were copied from the original object in the constructor.
        /// </summary>
        public DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent ComponentXml
        {
            get { return componentXml; }
            set { componentXml = value; }
        }

        /// <summary>
        /// Only the constructor reads this field, to resolve a description that refers to a file.
        /// Setting it after construction leaves Description unchanged.
        /// </summary>
        public string DescriptionFilePath
        {
            get { return descriptionFilePath; }
            set { descriptionFilePath = value; }
        }

        public Guid Id
        {
            get { return id; }
        }

        public string Version
        {
            get { return version; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Read live from Package_InstallCheck, so it throws NullReferenceException if that section
        /// is null.
        /// </summary>
        public string InstallKey
        {
            get { return componentXml.Package_InstallCheck.PackageID; }
        }

        public ComponentType Type
        {
            get { return compType; }
        }

        public InstallStatus CompInstallStatus
        {
            // The constructor sets this to AlreadyInstalled or None, and Install resets it to
            // None. It is then updated only by the returns written as "return installStatus =
            // ...". The AlreadyInstalled return and the user-abort returns in Install leave it at
            // None.
            get { return installStatus; }
        }

        public string CompInstalledVersion
        {
            // Filled only by GetInstalledVersionForAdditionalPackage; until that runs it stays
            // empty.
            get { return installedVersion; }
        }

        /// <summary>
        /// The constructor fills this from the download data. The public setter lets callers
        /// override it afterwards.
        /// </summary>
        public string DownloadComponentHashKey { get; set; }

        public long DownloadComponentSize { get; set; }

        public long InstallationSize { get; set; }

        public string[] OptionIds { get; set; }

        /// <summary>
        /// Set from the "profile" option of Package_Install.Arguments, and null when those
        /// arguments are empty. It selects the package manager instance and is the key for the
        /// static profile list.
        /// </summary>
        public string Profile { get; set; }

        #endregion
        #region class data members
        private ComponentType compType = ComponentType.CodesysPackage;

        /// <summary>
        /// Field initializers run before the constructor body, so InstallerDataMgr.Instance must
        /// already provide a version checker before any instance is created.
        /// </summary>
        private DRAVEVIO.SolbeBex.Installer.VersionChecker.IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

        /// <summary>
        /// string to store component's Download's Name
        /// </summary>
        public string DownloadComponentName
        {
            get;
            private set;
        }

        /// <summary>
        /// string to store component's Download's URL
        /// </summary>
        public string DownloadComponentLink
        {
            // GetComponentDownloadInstallData sets this to empty when the looked-up component has
            // no Download section. It is not set at all, and stays null, when the lookup returns
            // no match.
            get;
            private set;
        }

        /// <summary>
        /// Id stores the Global Unique Id of the Component Object
        /// </summary>
        private Guid id;

        /// <summary>
        /// Version stores the version of the Component Object
        /// </summary>
        private string version;

        /// <summary>
        /// Get Version of Installed Component Object
        /// </summary>
        /// <remarks>
        /// Default value if string.Empty
        /// </remarks>
        private string installedVersion = string.Empty;

        /// <summary>
        /// Name stores the Name of the Component Object
        /// </summary>
        private string name;

        /// <summary>
        /// Description stores the Description of the Component Object
        /// </summary>
        private string description;

        private DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent componentXml;

        private string descriptionFilePath;

        /// <summary>
        /// Private Member Variable to hold the Installation Status of the component
        /// </summary>
        private InstallStatus installStatus;

        /// <summary>
        /// Written through the out parameter of each running-instance prompt. Install and Uninstall
        /// both test it right after the prompt.
        /// </summary>
        private bool isUserAbortedCurrentInstallation;

        #endregion

        /// <summary>
        /// The order matters: componentXml must be assigned first, because every helper called
        /// below reads it. When General is null, id stays Guid.Empty and name and description stay
        /// null.
        /// </summary>
        public CodesysPackageComponentDocument(DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent comp)
        {
            componentXml = comp;

            // Created by the first constructor and shared afterwards; later instances keep its
            // contents.
            if (lstProfilesInstalledPackagesLoaded == null)
            {
                lstProfilesInstalledPackagesLoaded = new List<string>();
            }

            #region Assigning data to private members from compXml reference

            if (componentXml.General != null)
            {
                // new Guid throws FormatException for a malformed ID, so construction fails.
                id = new Guid(componentXml.General.ID);
                version = componentXml.General.Version.Trim();
                // A name containing '$' is a key into Strings. For example "$12$" trims to "12",
                // which is compared with each Text id formatted in the current UI culture. When
                // nothing matches, Find returns null, and that null goes to the helper.
                if (componentXml.General.Name.Contains('$'))
                {
                    Text tempName = componentXml.Strings.ToList<Text>().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(componentXml.General.Name.Trim().Trim('$')));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(tempName);
                }
                else
                {
                    name = componentXml.General.Name.Trim();
                }
                if (componentXml.General.Description.Contains('$'))
                {
                    Text tempDesc = componentXml.Strings.ToList<Text>().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(componentXml.General.Description.Trim().Trim('$')));
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(tempDesc);
                    // At this point descriptionFilePath has not been set by the constructor, so it
                    // is still null unless a subclass or an initializer sets it first. Only with a
                    // set path is the relative reference below resolved against its directory.
                    if (!string.IsNullOrEmpty(descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.File)
                    {
                        // Example: with descriptionFilePath "C:\pkg\desc.xml" and description
                        // "readme.txt", the result is "C:\pkg\readme.txt".
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    description = componentXml.General.Description.Trim();
                }
            }

            // Both helpers query the version checker: the first for download data when the
            // component has no Download section, the second for the starting status.
            GetComponentDownloadInstallData();
            GetComponentInstallStatus();

            // When Arguments is empty, Profile stays null. Install then sends "" as the profile,
            // and GetInstalledPackages uses null as the list key.
            if (!String.IsNullOrEmpty(componentXml.Package_Install.Arguments))
            {
                //read arguments string from packagedexription.xml and parse it
                CommandLineParser argParser = new CommandLineParser(componentXml.Package_Install.Arguments);

                this.Profile = argParser.GetOptionValue("profile");
            }
            #endregion
        }

        #region CodesysPackageComponentDocument specific Install API
        public InstallStatus Install()
        {
            // Reset first so that a return which does not assign the field leaves None, not a
            // stale result from an earlier call.
            installStatus = InstallStatus.None;
            Int32 returnCode = -1;
            try
            {
                returnCode = -1;
                Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentUICulture, "Check Component is Installed : '{0}' of Id {1}, Version : {2}; Package Id: {3}, Version: {4} ***", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version));
                // This passes beforeInstall as true, so a component with InvalidVersionCheckInfo
                // counts as not installed and installation goes ahead.
                if (CheckIsPackageInstalled(true))
                {
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Already Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                    Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentUICulture, "Already Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version));
                    return InstallStatus.AlreadyInstalled;
                }

                // If the configured application is running, the user is prompted. Aborting returns
                // InstallationFail before any dependency or package work starts.
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(String.Format(CultureInfo.CurrentUICulture, "{0}User aborted the current installation. Failed Installing component '{1}', Id: {2}, Version : {3} ***", Environment.NewLine, name, this.Id, version));
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", name, this.Id, version);
                    return InstallStatus.InstallationFail;
                }

                Utility.ShowMsgIfPackageMgrInstanceRunning(Properties.Resource.PackageManager_Running_Msg, out isUserAbortedCurrentInstallation, false);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(String.Format(CultureInfo.CurrentUICulture, "{0}User aborted the current installation. Failed Installing component '{1}', Id: {2}, Version : {3} ***", Environment.NewLine, name, this.Id, version));
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", name, this.Id, version);
                    return InstallStatus.InstallationFail;
                }

                // Only these three dependency outcomes stop the install; any other status
                // continues to the package file checks.
                InstallStatusInfo status = CheckDependenciesAndInstall(componentXml.General.Dependency);
                if (status.InstallationStatus == InstallStatus.DependencyInstallationFail || status.InstallationStatus == InstallStatus.PrerequisiteNotInstalled || status.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                    return installStatus = status.InstallationStatus;
                }


                // Before verifying the signature, get the directory name
                string packageName = Path.GetFileNameWithoutExtension(DownloadComponentName);
                // Example: with DownloadComponentName "Pkg.zip" and Package_Install.FileName
                // "Pkg.package", the file looked for is
                // <PackagesExtractedScopePath>\Pkg\Pkg.package. A null DownloadComponentName makes
                // Path.Combine throw ArgumentNullException, which the catch turns into
                // InstallationFail.
                string packageDirToExtractedFolder = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, packageName);

                // file name of extracted package for install
                string fullPackageNameToInstall = Path.Combine(packageDirToExtractedFolder, componentXml.Package_Install.FileName);

                // When the extracted file is missing, the downloaded archive in PackageScopePath
                // is extracted again, if it is there.
                if (!File.Exists(fullPackageNameToInstall))
                {
                    string packageFileName = Path.GetFileName(DownloadComponentName);
                    string packageFileNameWithPath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, packageFileName);
                    if (File.Exists(packageFileNameWithPath))
                    {
                        // ReverseVerification of already available data (for upgrade cases) - not covered in other reverse verify code
                        // this will also create the folder structure (especially if package has more than 1 level of folder structure
                        VerifySignResult reverseVerifyResult = VerifySign.ExtractFiles(packageFileNameWithPath, InstallerDataMgr.Instance.PackagesExtractedScopePath);
                        if (reverseVerifyResult == VerifySignResult.MissingFiles)
                        {
                            Log.Summary.LogCriticalWithoutException("Package is corrupt. Some files are missing.");
                        }
                        else if (reverseVerifyResult == VerifySignResult.AdditionalFilesFound)
                        {
                            Log.Summary.LogCriticalWithoutException("Package is corrupt. Some additional files have been found.");
                        }
                    }
                }

                // This second check catches both cases: no archive was found, or extraction did
                // not produce the expected file.
                if (!File.Exists(fullPackageNameToInstall))
                {
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                    Log.Detailed.LogErrorWithoutException("\t Package File name mentioned in package description xml does not exist! The path computed being : {0}.", fullPackageNameToInstall);
                    return installStatus = InstallStatus.FilesInstallationFail;
                }

                // Silent is the default. Only a NONSILENT switch in the arguments turns it off, so
                // it stays silent when Arguments is empty.
                bool isSilent = true;
                if (!String.IsNullOrEmpty(componentXml.Package_Install.Arguments))
                {
                    //read arguments string from packagedexription.xml and parse it
                    CommandLineParser argParser = new CommandLineParser(componentXml.Package_Install.Arguments);

                    // Required arguments shall be provided with the CBP packages
                    if (String.IsNullOrEmpty(Profile))
                    {
                        StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                        Log.Detailed.LogErrorWithoutException("\t Error in the Required argument \" Profile \" entry in package description xml");

                        return installStatus = InstallStatus.FilesInstallationFail;
                    }

                    //optional cmdswitch (silent install or not)
                    if (argParser.Switches != null && argParser.Switches.Contains("NONSILENT"))
                    {
                        Log.Detailed.LogInformation("-----NON silent cmd line arg provided ------");
                        isSilent = false;
                    }
                }

                Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentUICulture, "Installing component '{0}', id: {1}, version: {2}; package id: {3}, version: {4}...", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version));

                // frame the command to be pushed to silent package manager tool to execute
                returnCode = PushCommandToSilentPackageManager(String.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} {5}",
                    InstallPackagesCommand, "\"" + this.Profile + "\"", isSilent, "\"" + fullPackageNameToInstall + "\"",
                    componentXml.Package_InstallCheck.PackageID.Trim(), componentXml.Package_InstallCheck.Version.Trim()), this.Profile);

                // 0 means the package manager reported Success for the command. In silent mode
                // that alone counts as success.
                if (returnCode == 0)
                {
                    if (isSilent)
                    {
                        StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                        Log.Detailed.LogInformation("Succesfully Installed component '{0}', Id: {1}, Version : {2}{3}", name, this.Id, version, Environment.NewLine);
                        return installStatus = InstallStatus.InstallationSuccess;
                    }
                    else
                    {
                        // Removing the profile makes the next check run the package-manager query
                        // again. Without this, the list written before installation would be
                        // reused and the new package would not appear.
                        lstProfilesInstalledPackagesLoaded.Remove(this.Profile);
                        // This passes beforeInstall as false, so InvalidVersionCheckInfo now
                        // counts as installed.
                        if (CheckIsPackageInstalled(false))
                        {
                            StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                            Log.Detailed.LogInformation("{3}Succesfully Installed component '{0}', Id: {1}, Version : {2}, PackageID: {4} Version: {5}{3}", name, this.Id, version, Environment.NewLine, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                            return installStatus = InstallStatus.InstallationSuccess;
                        }
                        else
                        {
                            StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);
                            Log.Detailed.LogCriticalWithoutException("{5}Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4}{5}", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version, Environment.NewLine);
                            return installStatus = InstallStatus.InstallationFail;
                        }
                    }
                }
                else
                {
                    Log.Detailed.LogInformation("Exit code of silent package manager {0}:", returnCode);
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                    Log.Detailed.LogCriticalWithoutException("{3}Failed Installing component '{0}', Id: {1}, Version : {2} {3}", name, this.Id, version, Environment.NewLine);
                    return installStatus = InstallStatus.InstallationFail;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2}", name, this.Id, version);
                Log.Detailed.LogCritical(ex, Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                return installStatus = InstallStatus.InstallationFail;
            }
        }

        /// <summary>
        /// Returns false whenever the installed-package list could not be obtained, so a failed
        /// query looks the same as "not installed". Installed and NewerVersionInstalled count as
        /// installed. If the version checker returns null, the result is also false.
        /// </summary>
        public bool CheckIsPackageInstalled(bool beforeInstall)
        {
            bool returnStatus = false;

            // A non-zero result from the list query gives false without asking the version
            // checker.
            if (GetInstalledPackages() == 0)
            {
                // Read the installed packages from the silent Installer xml.
                //compare with the current component xml.

                IComponentResult componentResult;

                // GetInstalledPackages only refreshes the file. The decision comes from the
                // version checker's status for the General ID and version, read against
                // DABVersionDescriptionFilePath. A null result leaves returnStatus false.
                if ((componentResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false)) != null)
                {
                    if (componentResult.CompInstallStatus == ComponentInstalledStatus.Installed ||
                        componentResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled)
                    {
                        returnStatus = true;
                    }
                    else if (componentResult.CompInstallStatus == ComponentInstalledStatus.InvalidVersionCheckInfo)
                    {
                        Log.Detailed.LogInformation("User specified invalid version check info for component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", name, this.Id, version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version);

                        // Before installing, treating invalid check info as not installed lets the
                        // install run. After installing, treating it as installed lets the
                        // non-silent install report success.
                        if (beforeInstall)
                        {
                            returnStatus = false;
                        }
                        else
                        {
                            returnStatus = true;
                        }
                    }
                    else
                    {
                        // For example NotInstalled or OlderVersionInstalled.
                        returnStatus = false;
                    }
                }
            }
            else
            {
                Log.Detailed.LogWarning("\t Failed to check is package installed from the Package Manager for component '{0}', Id: {1}, Version : {2}", name, this.Id, version);
                returnStatus = false;
            }

            return returnStatus;
        }

        /// <summary>
        /// Get installed codesys package version for additional Package xmls.
        /// </summary>
        public void GetInstalledVersionForAdditionalPackage()
        {
            // This uses the ComponentInfo overload, which carries the package id and version from
            // Package_InstallCheck, instead of the description-file overload used elsewhere in the
            // class.
            IComponentInfo compInfo = new ComponentInfo(componentXml.General.ID, componentXml.General.Version, componentXml.Package_InstallCheck.PackageID, componentXml.Package_InstallCheck.Version,
                                   null, componentXml.General.Name, componentXml.General.Description, DRAVEVIO.SolbeBex.Installer.VersionChecker.ComponentType.CodesysPackageComponent);

            IComponentResult componentResult;

            // A null result leaves installedVersion unchanged. Missing install data or a missing
            // product version sets it to empty.
            if ((componentResult = versionChecker.CheckIfComponentInstalled(compInfo)) != null)
            {
                this.installedVersion = componentResult.GetCompInstallData != null && componentResult.GetCompInstallData.CompInstalledProductVersion != null ? componentResult.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
            }
        }

        public InstallStatus Uninstall()
        {
            string displayVersion = String.Empty;

            // Uninstall has no try block, so exceptions from this query or from the steps below
            // reach the caller.
            IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            // A null from the version checker is reported as a failed uninstall.
            if (componentResult == null)
            {
                StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                Log.Detailed.LogInformation("{3}Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2}.{3}", name, this.Id, version, Environment.NewLine);
                return InstallStatus.UninstallationFail;
            }
            // A component that is not installed needs no work and counts as a successful
            // uninstall.
            if (componentResult.CompInstallStatus == ComponentInstalledStatus.NotInstalled)
            {
                StatusMessage = String.Format(CultureInfo.CurrentUICulture, "The component is already uninstalled :  '{0}', Id: {1}, Version : {2} ***.", name, this.Id, version);
                Log.Detailed.LogInformation("{3}The component is already uninstalled :  '{0}', Id: {1}, Version : {2}.{3}", name, this.Id, version, Environment.NewLine);
                return InstallStatus.UninstallationSuccess;
               
            }
            else if (componentResult.CompInstallStatus == ComponentInstalledStatus.SystemError)
            {
                StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                Log.Detailed.LogInformation("{3}Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2}.{3}", name, this.Id, version,Environment.NewLine);
                return InstallStatus.UninstallationSuccess;
            }
            else if (componentResult.CompInstallStatus == ComponentInstalledStatus.Installed ||
                     componentResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
            {
                // Uses the version actually installed, so an older installed version is the one
                // removed. A null GetCompInstallData or a null product version throws here.
                displayVersion = componentResult.GetCompInstallData.CompInstalledProductVersion.ToString().Trim();
            }
            else
            {
                //component version not installed display the component version in the uninstall UI.
                displayVersion = componentXml.Package_InstallCheck.Version.ToString();
            }


            // This includes NotInstalled, but that case has already returned above. In practice
            // only Installed and OlderVersionInstalled reach the uninstall.
            if (componentResult.CompInstallStatus == ComponentInstalledStatus.Installed ||
                componentResult.CompInstallStatus == ComponentInstalledStatus.NotInstalled ||
                componentResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
            {

                // Same abort prompts as in Install. Aborting gives UninstallationFail before any
                // command is sent.
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(String.Format(CultureInfo.CurrentUICulture, "{0}User aborted the current installation. Failed Installing component '{1}', Id: {2}, Version : {3} ***", Environment.NewLine, name, this.Id, version));
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", name, this.Id, version);
                    return InstallStatus.UninstallationFail;
                }

                Utility.ShowMsgIfPackageMgrInstanceRunning(Properties.Resource.PackageManager_Running_Msg, out isUserAbortedCurrentInstallation, false);
                if (isUserAbortedCurrentInstallation)
                {
                    Log.Detailed.LogCriticalWithoutException(String.Format(CultureInfo.CurrentUICulture, "{0}User aborted the current installation. Failed Installing component '{1}', Id: {2}, Version : {3} ***", Environment.NewLine, name, this.Id, version));
                    StatusMessage = String.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", name, this.Id, version);
                    return InstallStatus.UninstallationFail;
                }

                // Uninstall always sends True; the NONSILENT switch is not consulted here.
                bool isSilent = true;
                // When Arguments is empty, this block is skipped and the method falls through to
                // UninstallationFail.
                if (!String.IsNullOrEmpty(componentXml.Package_Install.Arguments))
                {
                    //read arguments string from packagedexription.xml and parse it
                    CommandLineParser argParser = new CommandLineParser(componentXml.Package_Install.Arguments);

                    // Required arguments shall be provided with the CBP packages
                    if (!String.IsNullOrEmpty(Profile))
                    {
                        // frame the command to be pushed to silent package manager tool to execute
                        if (PushCommandToSilentPackageManager(String.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} ",
                            UninstallPackageCommand, "\"" + this.Profile + "\"", isSilent, "\"" + componentXml.Package_InstallCheck.PackageID.Trim() + "\"", "\"" + displayVersion.Trim() + "\""), this.Profile) == 0)
                        {
                            StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, this.Id, version);
                            Log.Detailed.LogInformation("{3}Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}.{3}", name, this.Id, version,Environment.NewLine);
                            return InstallStatus.UninstallationSuccess;
                        }
                        else
                        {
                            StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                            Log.Detailed.LogInformation("{3}Failed to uninstall the component '{0}', Id: {1}, Version : {2}.{3}", name, this.Id, version,Environment.NewLine);
                            return InstallStatus.UninstallationFail;
                        }
                    }
                    else
                    {
                        StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
                        Log.Detailed.LogInformation("{3}Failed to uninstall the component '{0}', Id: {1}, Version : {2}.{3}", name,this.Id, version,Environment.NewLine);
                        return InstallStatus.UninstallationFail;
                    }
                }
            }

            // Reached when Arguments is empty or the status is not Installed, NotInstalled or
            // OlderVersionInstalled.
            StatusMessage = String.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", name, this.Id, version);
            Log.Detailed.LogInformation("{3}Failed to uninstall the component '{0}', Id: {1}, Version : {2}.{3}", name,this.Id, version,Environment.NewLine);
            return InstallStatus.UninstallationFail;
        }

        #endregion
        /// <summary>
        /// Returns RollbackSuccess without undoing anything.
        /// </summary>
        public InstallStatus Rollback()
        {
            // Do nothing.
            return InstallStatus.RollbackSuccess;
        }

        /// <summary>
        /// Repair only removes the package; nothing here installs it again.
        /// </summary>
        public InstallStatus Repair()
        {
            return this.Uninstall();
        }

        #region InstalledPackages.XMl specific or Codesys package's product's management

        /// <summary>
        /// Returns 0 when the shared XML file holds, or has just been given, this profile's list.
        /// Otherwise it returns -1.
        /// </summary>
        private Int32 GetInstalledPackages()
        {
            Int32 returnCode = -1;

            Log.Detailed.LogInformation("Get Installed Codesys Packages..");
            // GetXMLFilePath also creates the folder when it is missing, so this call has that
            // side effect even when the query is skipped.
            string filePathForInstalledPackages = GetXMLFilePath();
            Log.Detailed.LogInformation("XMLFilePath : {0}", filePathForInstalledPackages);
            // When Arguments is empty, this check is skipped. A null Profile then becomes the list
            // key and is sent as "" in the command.
            if (!String.IsNullOrEmpty(componentXml.Package_Install.Arguments))
            {
                //read arguments string from packagedexription.xml and parse it
                CommandLineParser argParser = new CommandLineParser(componentXml.Package_Install.Arguments);

                // Required arguments shall be provided with the CBP packages
                if (String.IsNullOrEmpty(Profile))
                {
                    Log.Detailed.LogInformation("\t Error in the Required argument \" Profile \" entry in package description xml");

                    return -1;
                }
            }

            // Runs the package-manager query only while the file does not hold this profile's
            // list; the list is static and shared by all instances. A profile is recorded only when
            // the query returns 0, so a failed query is tried again by the next component that asks
            // for the same profile.
            if (!lstProfilesInstalledPackagesLoaded.Contains(Profile))
            {
                Log.Detailed.LogInformation(String.Format("Get Installed Codesys Packages for profile {0}", Profile));
                // The list is cleared before the query because the file holds only one profile's
                // list. Example: checks for profiles A, then B, then A run three queries, while A,
                // A, B runs two.
                lstProfilesInstalledPackagesLoaded.Clear();
                returnCode = PushCommandToSilentPackageManager(String.Format(CultureInfo.CurrentUICulture, "{0} {1} {2}", GetInstalledPackagesCommand,
                    "\"" + Profile + "\"","\"" + filePathForInstalledPackages + "\""), Profile);

                if (returnCode == 0)
                {
                    lstProfilesInstalledPackagesLoaded.Add(Profile);
                }
            }
            else
            {
                // Cached: no command is sent, and the existing file is treated as current.
                returnCode = 0;
            }
            Log.Detailed.LogInformation("Get Installed Codesys Packages Completed");

            return returnCode;
        }

        /// <summary>
        /// This bypasses the per-profile cache and always queries the package manager, and empties
        /// the cache, as the file then holds this profile's list. It returns 0 on success, -1 on
        /// failure, and -2 if an exception was thrown.
        /// </summary>
        public static int GetInstalledCodesysPackagesForProfile(string profileName)
        {
            int returnCode = -1;

            try
            {
                Log.Detailed.LogInformation("Getting installed CODESYS packages for profile {0}", profileName);
                string filePathForInstalledPackages = GetXMLFilePath();
                // The null check is needed because only the constructor creates the list; this
                // static method can run before any instance exists.
                if (lstProfilesInstalledPackagesLoaded != null)
                {
                    lstProfilesInstalledPackagesLoaded.Clear();
                }
                // Passing true allows the old standalone package manager when no instance can be
                // obtained for the profile. This method does not add the profile to the list, so
                // the next instance check for the same profile runs the query again.
                returnCode = PushCommandToSilentPackageManager(String.Format(CultureInfo.CurrentUICulture, "{0} {1} {2}", GetInstalledPackagesCommand,
                    "\"" + profileName + "\"", "\"" + filePathForInstalledPackages + "\""), profileName, true /* Wait for command completion for
                    backwards compatible behavior */);
                Log.Detailed.LogInformation("Get installed CODESYS packages for profile: {0}, returned  code {1}", profileName, returnCode);
            }
            catch (Exception ex)
            {
                returnCode = -2;
                Log.Detailed.LogInformation("Exception in either getting the codesys installed packages or or updating  the installed packages to xml. {0}", ex.Message);
            }

            return returnCode;
        }
        #endregion

        public static string GetXMLFilePath()
        {
            // The base is CommonApplicationData combined with the configured installer folder,
            // then adjusted by Utility.GetFilePathWithMajorVersion.
            string folderPath = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder)));
            if (!Directory.Exists(folderPath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(folderPath);
            }
            return Path.Combine(folderPath, XMLFileName);
        }

        /// <summary>
        /// Returns 0 only when the per-profile instance reports Success, or when the fallback
        /// process has been started. A missing instance without the fallback, any other status, or
        /// an exception all give -1.
        /// </summary>
        private static int PushCommandToSilentPackageManager(string command, string profile, bool retryOldBehavior = false)
        {
            int returnVal = -1;
            try
            {
                ISilentPackageManagerInstance silentPackageManager = SilentPackageManagerInstanceManager.GetInstance(profile);
                if (silentPackageManager != null)
                {
                    silentPackageManager.AddCommand(command);
                    // Blocks until the package manager reports a status for the queued command.
                    // That is why callers can read the XML file or check install state right after
                    // this returns.
                    SilentPackageManagerCommandExecutionStatus status = silentPackageManager.WaitForCommandExecution(); 

                    if (status == SilentPackageManagerCommandExecutionStatus.Success)
                    {
                        returnVal = 0;
                    }
                }
                // Retry old behavior for cases where we cannot get instance
                else if (retryOldBehavior)
                {
                    // Old silent Package Manager.
                    SilentPackageManager spm = new SilentPackageManager(null);
                    // The fallback starts the old package manager with the command as its
                    // arguments and waits for it to exit. returnVal becomes 0 once Start returns,
                    // and no exit code is read here.
                    spm.Start(waitForInit: false, waitForExit: true, additionalArguments: command);
                    returnVal = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                // if either of the process returns failure code, return failure.
                returnVal = -1;
            }
            return returnVal;
        }

        #region Inherited : GetComponentDownloadInstallData, GetComponentInstallStatus
        
        /// <summary>
        /// Used when the component has no Download section: the component is looked up by General
        /// ID and version in DABVersionDescriptionFilePath, and the first match is used. With no
        /// match, the download properties keep their defaults: null strings and zero sizes.
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent compXmlObj = null;

            if (componentXml.Download == null)
            {
                IList<IComponentXmlObject> selectedCompXmlObjList = versionChecker.GetComponentXmlObject(componentXml.General.ID, componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                if (selectedCompXmlObjList != null && selectedCompXmlObjList.Count > 0)
                {
                    // If the match is not a CodesysPackageComponent, the cast gives null and every
                    // value below falls back to empty or zero.
                    compXmlObj = selectedCompXmlObjList[0].CompXmlObject as DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent;

                    this.DownloadComponentLink = compXmlObj != null && compXmlObj.Download != null ? compXmlObj.Download.FileURL : string.Empty;

                    this.DownloadComponentName = compXmlObj != null && compXmlObj.Download != null ? compXmlObj.Download.FileName : string.Empty;

                    this.DownloadComponentHashKey = (compXmlObj != null && compXmlObj.Download != null) ? compXmlObj.Download.FileHash : string.Empty;

                    this.DownloadComponentSize = (compXmlObj != null && compXmlObj.Download != null) ? compXmlObj.Download.FileSize : 0;

                    this.InstallationSize = (compXmlObj != null && compXmlObj.Package_Install != null) ? compXmlObj.Package_Install.FileSize : 0;
                }
            }
            else
            {
                // A null or empty value is stored as string.Empty, so later string use does not
                // meet null here.
                this.DownloadComponentLink = (string.IsNullOrEmpty(componentXml.Download.FileURL) ? string.Empty : componentXml.Download.FileURL);
                this.DownloadComponentName = (string.IsNullOrEmpty(componentXml.Download.FileName) ? string.Empty : componentXml.Download.FileName);
                this.DownloadComponentHashKey = (string.IsNullOrEmpty(componentXml.Download.FileHash) ? string.Empty : componentXml.Download.FileHash);
                this.DownloadComponentSize = componentXml.Download.FileSize != 0 ? componentXml.Download.FileSize : 0;

                // Following code is to fetch the installation size which will be usefull in the GUI representation
                this.InstallationSize = (componentXml.Package_Install != null) ? componentXml.Package_Install.FileSize : 0;
            }
        }

        /// <summary>
        /// Gives the starting value of CompInstallStatus; Install overwrites it later.
        /// </summary>
        private void GetComponentInstallStatus()
        {
            // A null result, or any status other than Installed or NewerVersionInstalled, leaves
            // the status as None.
            IComponentResult componentResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

            this.installStatus = (componentResult != null && (componentResult.CompInstallStatus == ComponentInstalledStatus.Installed ||
              componentResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled)) ? InstallStatus.AlreadyInstalled : InstallStatus.None;
        }
        #endregion
    }
}
