/*
 * Wraps one SetupComponent description and runs the external setup program it names to install,
 * repair or uninstall it, and reports whether the component is present. The constructor copies ID,
 * version, name and description out of the General element, fills the download data and then the
 * initial install status. Install, Uninstall and Repair each ask the shared version checker for
 * the component's state before acting, start a process (msiexec, the setup file itself, or cmd.exe
 * for registry command strings), and ask the checker again afterwards to decide the outcome.
 * Registry lookups under the Windows Uninstall key supply the uninstall and repair commands; they
 * also set a static key field and InstalledPath, which Repair reads later.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    #region using

    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.Properties;
    using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    #endregion

    /// <summary>
    /// Class to handle xml elements related to setup component.
    /// </summary>
    internal class SetupComponentDocument : InstallerComponentBase, IInstallerComponent, IInstallerCbpComponent
    {
        #region Constants

        /// <summary>
        /// Repair checks Setup_Uninstall.Arguments for this extension; when it names an existing
        /// batch file, Repair hands the whole job to Uninstall instead of building a repair
        /// command.
        /// </summary>
        private const string BatchFileExtension = ".bat";

        /// <summary>
        /// GetLanguageID compares these texts exactly with CurrentUICulture.ToString(). Only a
        /// culture whose name is exactly one of them is matched: "de" matches, but "de-DE" does not
        /// and falls to the default switch.
        /// </summary>
        private const string CULTURETEXTCHINESE = "zh-CHS";

        private const string CULTURETEXTENGLISH = "en";

        private const string CULTURETEXTFRENCH = "fr";

        private const string CULTURETEXTGERMAN = "de";

        private const string CULTURETEXTSPANISH = "es";

        /// <summary>
        /// A dynamic product key has the shape #Path;Key#. It is split on this delimiter: the first
        /// part is a registry path and the second is the value name whose data becomes the real
        /// product key.
        /// </summary>
        private const string DYNAMICPRODUCTKEYPATHKEYDELIMITER = ";";

        /// <summary>
        /// Only the first character is tested with StartsWith; the closing '#' is removed later by
        /// Trim('#') on each split part.
        /// </summary>
        private const string DYNAMICPRODUCTKEYSTARTCHAR = "#";

        private const string INSTALLPATH = "InstallLocation";

        /// <summary>
        /// GetRepairString and GetUninstallString first try the uninstall subkey named with this
        /// prefix plus the product key, and fall back to the bare product key only when that subkey
        /// is absent.
        /// </summary>
        private const string INSTLSHILDPRDCTKEYPREFIX = "InstallShield_";

        /// <summary>
        /// Name of the uninstall subkey that Uninstall deletes by hand after a successful uninstall
        /// of the component with ID {8F6F8211-DD74-43AA-819D-C0B38C49C900}.
        /// </summary>
        private const string LinaroToolChainRegKey = "Linaro arm-linux-gnueabihf 2015.02-3";

        private const string LogMsgSearchInRegKey = "searching in reg for key";

        /// <summary>
        /// Value name that GetRepairString reads only when QuietUninstallString is absent; its
        /// command is rewritten into a repair command.
        /// </summary>
        private const string MODIFYSTRINGKEY = "ModifyPath";

        private const string PBINSTALLEDVERSIONSATTRIBUTE = "Versions";

        /// <summary>
        /// Root under HKLM for dynamic product key paths. ResolveDynamicProductKey adds
        /// "Wow6432Node" itself on a 64-bit OS, but Repair combines this root with the path
        /// directly.
        /// </summary>
        private const string PBINSTALLREGISTRYROOT = @"SOFTWARE\";

        private const string PBINSTALLREGISTRYROOT64 = @"SOFTWARE\Wow6432Node";

        /// <summary>
        /// Both lookups prefer this value. When it exists its text is used unchanged, and
        /// UninstallString is not read at all.
        /// </summary>
        private const string QUIETUNINSTALLSTRINGKEY = "QuietUninstallString";

        private const string ResponseFileExtension = ".iss";

        /// <summary>
        /// Fallback uninstall command. Both lookups rewrite any "/I" in it to "/X" so that an
        /// install command becomes a removal command.
        /// </summary>
        private const string UNINSTALLSTRINGKEY = "UninstallString";

        // read various registry entries to determine uninstall strings
        private const string UNINSTALREGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Chosen whenever Environment.Is64BitOperatingSystem is true, whatever the bitness of the
        /// running process. On a 64-bit OS only this 32-bit registry view is searched for uninstall
        /// entries.
        /// </summary>
        private const string UNINSTALREGISTRYROOT64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// GetUninstallCommandFromProductKey removes this text from the uninstall command read for
        /// one specific product key before that command is run.
        /// </summary>
        private const string Zenon_UninstallString_Filter = "-runfromtemp";


        #endregion

        #region Fields

        /// <summary>
        /// Holds the last uninstall subkey opened by GetRepairString or GetUninstallString. Because
        /// it is static, every instance of this class shares it, and each lookup overwrites it
        /// before reading values.
        /// </summary>
        private static RegistryKey _unInstallRegistryRootKey = null;

        /// <summary>
        /// SetupComponent xml element.
        /// </summary>
        private SetupComponent _componentXml;

        /// <summary>
        /// Cache for CompInstalledVersion. An empty string means the version is not yet known.
        /// GetInstalledVersionForAdditionalPackage can also fill it.
        /// </summary>
        private string _compInstalledVersion = string.Empty;

        /// <summary>
        /// Component type.
        /// </summary>
        private ComponentType _compType = ComponentType.Setup;

        /// <summary>
        /// Component description.
        /// </summary>
        private string _description;

        /// <summary>
        /// Set only through DescriptionFilePath after construction. ResolveSetupArguments uses it
        /// to anchor relative /f file paths to the folder of the description file.
        /// </summary>
        private string _descriptionFilePath;

        /// <summary>
        /// Component id.
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Result of the last Install call. The constructor sets it through
        /// GetComponentInstallStatus, and Install resets it to None on entry.
        /// </summary>
        private InstallStatus _installStatus;

        /// <summary>
        /// Set to true only just before Install calls itself again, and nothing in this class sets
        /// it back. Once an instance has retried, later Install calls skip the running-instance
        /// prompt and do not retry again.
        /// </summary>
        private bool _isReLaunchedinUiMode = false;

        private string _name;

        /// <summary>
        /// Field initializers run before the constructor body, so the checker is already available
        /// to GetComponentDownloadInstallData and GetComponentInstallStatus, which the constructor
        /// calls.
        /// </summary>
        private IVersionChecker1 _versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

        /// <summary>
        /// Component version.
        /// </summary>
        private string _version;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="comp">SetupComponent this object will represent.</param>
        public SetupComponentDocument(SetupComponent comp)
        {
            // The constructor keeps a reference to the object passed in, not a copy. Later changes
            // made through ComponentXml or by Uninstall (such as a resolved UninstallerLocation)
            // show in this same object.
            this._componentXml = comp;

            if (this._componentXml.General != null)
            {
                // new Guid throws FormatException when General.ID is not a GUID string, so such a
                // description cannot be wrapped.
                this._id = new Guid(this._componentXml.General.ID);

                this._version = this._componentXml.General.Version.Trim();

                // A '$' marks a string-table reference. For example, "$12$" is trimmed to "12" and
                // compared with each Text id rendered in the current UI culture. If no entry
                // matches, Find returns null and that null goes to the localization helper.
                if (this._componentXml.General.Name.Contains("$"))
                {
                    var text = this._componentXml.Strings.ToList().Find(
                       delegate(Text str)
                       {
                           return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this._componentXml.General.Name.Trim().Trim('$'));
                       });

                    this._name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                }
                else
                {
                    this._name = this._componentXml.General.Name.Trim();
                }

                // The description is resolved the same way as the name. Only the '$' form can
                // become a text-file path, and only when DescriptionFilePath is already set.
                if (this._componentXml.General.Description.Contains("$"))
                {
                    var text = this._componentXml.Strings.ToList().Find(
                       delegate(Text str)
                       {
                           return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this._componentXml.General.Description.Trim().Trim('$'));
                       });

                    this._description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);

                    // _descriptionFilePath is still null while the constructor runs, because it is
                    // only set through the property afterwards. This text-file branch therefore
                    // is skipped while the path is not set.
                    if (!string.IsNullOrEmpty(this._descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(this._description, this._descriptionFilePath) == DescriptionStringType.TextFile)
                    {
                        this._description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this._descriptionFilePath), this._description));
                    }
                }
                else
                {
                    this._description = this._componentXml.General.Description.Trim();
                }
            }

            // Download data is read first and the install status second. Both calls query the
            // version checker with General.ID and General.Version.
            this.GetComponentDownloadInstallData();
            this.GetComponentInstallStatus();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Component Installed Version
        /// </summary>
        public string CompInstalledVersion
        {
            get
            {
                // Only a non-empty cached version is returned directly. An empty result is not
                // cached, so every read of a component with no installed version queries the
                // version checker again.
                if (!string.IsNullOrEmpty(this._compInstalledVersion))
                {
                    return this._compInstalledVersion;
                }

                var compRes = this._versionChecker.CheckIfComponentInstalled(
                    this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                // The assignment both fills the cache and returns the value. A missing result,
                // missing install data or missing product version all give an empty string.
                return this._compInstalledVersion = compRes != null && compRes.GetCompInstallData != null && compRes.GetCompInstallData.CompInstalledProductVersion != null ?
                    compRes.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets the component install status.
        /// </summary>
        public InstallStatus CompInstallStatus
        {
            get
            {
                return this._installStatus;
            }
        }

        /// <summary>
        /// SetupComponent object.
        /// </summary>
        public SetupComponent ComponentXml
        {
            get
            {
                return this._componentXml;
            }

            set
            {
                this._componentXml = value;
            }
        }

        /// <summary>
        /// Component description.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }
        }

        /// <summary>
        /// The constructor cannot use this path because it is set afterwards. ResolveSetupArguments
        /// reads it at install time.
        /// </summary>
        public string DescriptionFilePath
        {
            get
            {
                return this._descriptionFilePath;
            }

            set
            {
                this._descriptionFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets DownloadComponentHashKey for link file.
        /// </summary>
        public string DownloadComponentHashKey { get; set; }

        /// <summary>
        /// Gets DownloadComponentLink for link file.
        /// </summary>
        public string DownloadComponentLink { get; private set; }

        /// <summary>
        /// Gets DownloadComponentName for link file.
        /// </summary>
        public string DownloadComponentName { get; private set; }

        /// <summary>
        /// Gets or sets DownloadComponentSize for link file.
        /// </summary>
        public long DownloadComponentSize { get; set; }

        /// <summary>
        /// Component id.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// Filled from Setup_Install.FileSize, either from this description or from the repository
        /// entry looked up in GetComponentDownloadInstallData.
        /// </summary>
        public long InstallationSize { get; set; }

        /// <summary>
        /// GetRepairString and GetUninstallString set this from the InstallLocation registry value,
        /// and only when that value exists. Otherwise a value from an earlier lookup stays. Repair
        /// uses it to find an .iss response file.
        /// </summary>
        public string InstalledPath { get; set; }

        public string InstallKey
        {
            get
            {
                // Returns the tool's ProductKey unless there is no Tool or the key is exactly
                // empty. A null ProductKey passes the test and is returned as null.
                if (this._componentXml.Setup_InstallCheck.Tool != null && this._componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty)
                {
                    return this._componentXml.Setup_InstallCheck.Tool.ProductKey;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Component name.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        /// Gets or sets the options selected by the user.
        /// </summary>
        public string[] OptionIds { get; set; }

        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Component type.
        /// </summary>
        public ComponentType Type
        {
            get
            {
                return this._compType;
            }
        }

        /// <summary>
        /// Component version.
        /// </summary>
        public string Version
        {
            get
            {
                return this._version;
            }
        }

        public bool IsMsi
        {
            get
            {
                // EndsWith here is case-sensitive: "Setup.msi" counts as MSI, but "Setup.MSI" is
                // started directly as an executable.
                if (this._componentXml.Setup_Install.FileName.EndsWith(".msi"))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region Public

        /// <summary>
        /// Tries to uninstall manually by folders and files deletion and registry key
        /// deletion as specified in the CODESYS uninstall read me.
        /// </summary>
        /// <returns>Success if it succeeds </returns>
        public InstallStatus DoManualUninstallationOfCoDeSys()
        {
            // Each failed step only marks the result as failed and the remaining steps still run.
            // Only an exception stops the sequence, and the catch turns it into
            // UninstallationFail.
            try
            {
                Log.Detailed.LogInformation("Starting manual uninstallation of CoDeSys ");
                var result = InstallStatus.UninstallationSuccess;

                Log.Detailed.LogInformation("Starting to kill Gateway processes ");
                // kill gateway service
                foreach (string processName in InstallerUtilities.ProcessesToBeStoppedBeforeUninstall)
                {
                    // Each matching process is killed and awaited before any deletion, so the
                    // folders and files below are no longer held open by it.
                    foreach (Process process in Process.GetProcessesByName(processName))
                    {
                        Log.Detailed.LogInformation("Trying to kill Gateway processes : {0}", process);
                        process.Kill();
                        process.WaitForExit();
                    }
                }

                // delete folders
                foreach (var codesysFolder in InstallerUtilities.CodesysfoldersToBedeleted)
                {
                    if (!InstallerUtilities.DeleteFolders(codesysFolder))
                    {
                        result = InstallStatus.UninstallationFail;
                    }
                }

                // delete files
                foreach (var codesysFilePath in InstallerUtilities.CodesysFilesToBedeleted)
                {
                    if (!InstallerUtilities.DeleteFile(codesysFilePath))
                    {
                        result = InstallStatus.UninstallationFail;
                    }
                }

                Log.Detailed.LogInformation("Starting to remove registry entries");
                // delete register keys
                string[] registerKeysToBeDeleted = null;
                // The registry key list depends on the operating system bitness, not on the
                // process bitness.
                if (Environment.Is64BitOperatingSystem)
                {
                    //For x64
                    registerKeysToBeDeleted = InstallerUtilities.CodeSysRegistryKeys64ToBeDeleted;
                }
                else
                {
                    //For x86;
                    registerKeysToBeDeleted = InstallerUtilities.CodesysRegistryKeys32ToBeDeleted;
                }

                // A null list skips registry cleanup, and the result is then decided by the folder
                // and file deletions only.
                if (registerKeysToBeDeleted != null)
                {
                    foreach (var registerKey in registerKeysToBeDeleted)
                    {
                        Log.Detailed.LogInformation("removing registry key: {0}", registerKey);
                        if (!RegistryUtility.DeleteRegistrySubkeyTreeRecursive(registerKey))
                        {
                            result = InstallStatus.UninstallationFail;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("An error occured while manually uninstalling CoDeSys it ended with exception {0}", ex.Message);
                return InstallStatus.UninstallationFail;
            }
        }

        /// <summary>
        /// This method Gets the Installed versions of set files, tool for given additional package
        /// The result will be updated in file InstallStatusInfo.xml
        /// </summary>
        public void GetInstalledVersionForAdditionalPackage()
        {
            // Maps each key file's HashKey to its resolved full path and expected version. A
            // duplicate HashKey makes Add throw; the catch logs it and the cached installed
            // version stays unchanged.
            Dictionary<string, Tuple<string, string>> installedComponentFiles = new Dictionary<string, Tuple<string, string>>();
            var fileDestinationPath = string.Empty;

            try
            {
                if (this._componentXml.Setup_InstallCheck.KeyFiles != null)
                {
                    foreach (var file in _componentXml.Setup_InstallCheck.KeyFiles.ToList())
                    {
                        var version = file.FileVersion;
                        // Without a destination product key, the path comes from
                        // DestinationFolder, with any %VAR% expanded. With one, the path comes
                        // from the installation folder of that product.
                        if (string.IsNullOrEmpty(file.DestinationInstallerProductKey))
                        {
                            fileDestinationPath = file.DestinationFolder;

                            if (fileDestinationPath.Contains("%"))
                            {
                                fileDestinationPath = InstallerUtilities.ResolveEnvironmentVariablesInString(file.DestinationFolder);
                            }

                            // Path.Combine gets a single string here, so the folder and file name
                            // are simply joined. DestinationFolder must end with a separator:
                            // "C:\Tools\" + "a.dll" gives "C:\Tools\a.dll".
                            fileDestinationPath = Path.Combine(fileDestinationPath + file.Name);
                        }
                        else
                        {
                            // Leading dots and backslashes are stripped from DestinationFolder
                            // before it is appended. With an installation folder "C:\App\" and a
                            // DestinationFolder ".\bin\", "a.dll" resolves to "C:\App\bin\a.dll".
                            // If the folder does not exist, the raw DestinationFolder + Name is
                            // used.
                            var trimChars = new[] { '.', '\\' };
                            var installationPath = InstallerUtilities.GetInstallationFolderPath(file.DestinationInstallerProductKey);
                            fileDestinationPath = Directory.Exists(installationPath) && !string.IsNullOrEmpty(installationPath)
                                ? Path.Combine(installationPath + file.DestinationFolder.TrimStart(trimChars) + file.Name)
                                : file.DestinationFolder + file.Name;
                        }
                        installedComponentFiles.Add(file.HashKey, new Tuple<string, string>(fileDestinationPath, version));
                    }
                }

                IComponentInfo comp;

                // insert the entry for tool installation
                if (this._componentXml.Setup_InstallCheck.Tool != null)
                {
                    comp = new ComponentInfo(this._componentXml.General.ID, this._componentXml.General.Version, this._componentXml.Setup_InstallCheck.Tool.ProductKey, this._componentXml.Setup_InstallCheck.Tool.Version, installedComponentFiles, this._componentXml.General.Name,
                    this._componentXml.General.Description, DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.ComponentType.Setup);
                }
                else
                {
                    comp = new ComponentInfo(this._componentXml.General.ID, this._componentXml.General.Version, string.Empty, string.Empty, installedComponentFiles, this._componentXml.General.Name,
                    this._componentXml.General.Description, DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.ComponentType.Setup);
                }

                // The version check uses the tool data, when present, and the collected key files.
                var fileInfo = new ComponentInfo(this._componentXml.General.ID, this._componentXml.General.Version, this._componentXml.Setup_InstallCheck.Tool != null ? this._componentXml.Setup_InstallCheck.Tool.ProductKey : string.Empty, this._componentXml.Setup_InstallCheck.Tool != null ? this._componentXml.Setup_InstallCheck.Tool.Version : string.Empty, installedComponentFiles, this._componentXml.General.Name,
                    this._componentXml.General.Description, DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.ComponentType.Setup);
                // The check uses the tool product key and version when a Tool element exists,
                // otherwise empty strings, together with the key file map built above.
                var compRes = this._versionChecker.CheckIfComponentInstalled(fileInfo);

                // A null result leaves the cached version as it was. A non-null result always
                // overwrites it, with an empty string when no product version is reported.
                if (compRes != null)
                {
                    this._compInstalledVersion = compRes.GetCompInstallData != null && compRes.GetCompInstallData.CompInstalledProductVersion != null ?
                    compRes.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while getting installed version of additional special set up package component. {0}", ex.Message);
            }

            return;
        }

        /// <summary>
        /// Install component.
        /// </summary>
        /// <returns>Installation status</returns>
        public InstallStatus Install()
        {
            // Reset so that a value left from the constructor or an earlier run cannot be returned
            // by a path that does not set it.
            this._installStatus = InstallStatus.None;
            // Install setup component
            try
            {
                var builder = new StringBuilder();
                builder.AppendLine();
                builder.AppendLine();
                builder.Append(string.Format("Installing component (SetupComponent) '{0}', Id: {1}, Version: {2}", this._name, this.Id, this._version));
                if (this._componentXml.Setup_InstallCheck.Tool != null)
                {
                    builder.Append(Environment.NewLine);
                    builder.Append("...Installing tool '" + this._componentXml.Setup_InstallCheck.Tool.Name
                        + "', ProductKey: '" + this._componentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" +
                        this._componentXml.Setup_InstallCheck.Tool.Version + "'");
                }
                Log.Detailed.LogInformation(builder.ToString());

                // The prompt about a running instance is shown only on the first attempt. The
                // UI-mode retry skips it because the user has already answered.
                if (_isReLaunchedinUiMode == false)
                {
                    bool isUserAbortedCurrentInstallation = false;
                    Utility.ShowMsgIfInstanceIsRunning(string.Format(Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), ref isUserAbortedCurrentInstallation);

                    if (isUserAbortedCurrentInstallation)
                    {
                        this.WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current uninstallation.");
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Uninstalling component!");
                        return InstallStatus.InstallationFail;
                    }
                }

                // Checking the installation of any previous versions.
                Log.Detailed.LogInformation("Checking Component is installed...");
                // The pre-check decides whether to skip, to uninstall first, or to use the update
                // arguments further below. The result is kept in compRes for the argument choice.
                var compRes = this._versionChecker.CheckIfComponentInstalled(
                    this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                if (compRes != null)
                {
                    switch (compRes.CompInstallStatus)
                    {
                        // Installed and UpdateOptional both end the call as
                        // PackageAlreadyInstalled without starting the setup or installing
                        // dependencies.
                        case ComponentInstalledStatus.Installed:
                        case ComponentInstalledStatus.UpdateOptional:
                            if (this._componentXml.Setup_InstallCheck.Tool != null)
                            {
                                Log.Detailed.LogInformation(string.Format("... component already installed, ProductKey: {0}, Version: {1}.",
                                    compRes.GetCompInstallData.CompInstalledProductKey, compRes.GetCompInstallData.CompInstalledProductVersion));
                            }
                            else
                            {
                                Log.Detailed.LogInformation("... component already installed.");
                            }
                            return this._installStatus = InstallStatus.PackageAlreadyInstalled;
                        // Invalid check data does not block the install; the switch breaks and
                        // installation continues normally.
                        case ComponentInstalledStatus.Invalid:
                            Log.Detailed.LogInformation("... invalid version check information.");
                            break;
                        // For UpdateForced, only the component with this ID is uninstalled first;
                        // other IDs go straight on and later get Arguments_Update. NotInstalled
                        // and any other status match no case and continue to installation.
                        case ComponentInstalledStatus.UpdateForced:
                            //As a local community decision the Install Manager needs to be updated always!

                            if (Guid.Parse(this._componentXml.General.ID) == Guid.Parse("A1FC4087-766A-4EE4-9CFE-71F0EF065CE3"))
                            {
                                Log.Detailed.LogInformation("Uninstalling installation manager before install.");
                                // Uninstall setup component
                                if (this.Uninstall() == InstallStatus.UninstallationFail)
                                {
                                    Log.Detailed.LogInformation("Failed uninstalling installation manager before install.");
                                    return InstallStatus.InstallationFail;
                                }
                                Log.Detailed.LogInformation("Uninstalling installation manager before install is success");
                            }
                            break;
                    }
                }

                // check the dependencies of this component that needs to be installed prior to the installation of this component itself.
                var dependencyInstallStatus = this.CheckDependenciesAndInstall(this._componentXml.General.Dependency);

                if (dependencyInstallStatus.InstallationStatus == InstallStatus.DependencyInstallationFail || dependencyInstallStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled ||
                    dependencyInstallStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    this.WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Installation of dependencies failed. Installation failed." + Environment.NewLine);
                    return this._installStatus = dependencyInstallStatus.InstallationStatus;
                }

                // prepare installation, e.g. change current directory to the downloaded setup files.
                var setupFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(this.DownloadComponentName), this._componentXml.Setup_Install.SetupLocation, this._componentXml.Setup_Install.FileName);
                if (!File.Exists(setupFilePath))
                {
                    this.WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogErrorWithoutException("\t SetUp File name at " + setupFilePath + " mentioned in component description does not exist!");
                    return this._installStatus = InstallStatus.InstallationFail;
                }
                ProcessStartInfo psi;

                //Since in certain cases visual studio productkey is same for both 32 and 64 bit installations
                //it is advised to call msiexec directly instead of going through the visual studio bootstrapper
                //This is the sheer reason behind isMsi boolean property! Below check intentionally avoided
                if (this.IsMsi)
                {
                    // MSI packages run through msiexec with a quoted /i path and a trailing space,
                    // so the configured arguments can be appended directly after it.
                    psi = new ProcessStartInfo("msiexec.exe", "/i \"" + setupFilePath + "\" ");
                }
                else
                {
                    // Arguments starts empty so that the appends below build it from nothing. On
                    // the UI-mode retry this also discards everything from the first attempt.
                    psi = new ProcessStartInfo(setupFilePath);
                    psi.Arguments = string.Empty;
                }

                psi.CreateNoWindow = this._componentXml.Setup_Install.CreateNoWindow;
                // ProcessStartInfo.EnvironmentVariables takes effect only without shell execute,
                // so the ProductName and CD_OEM variables below depend on this setting.
                psi.UseShellExecute = false;

                psi.EnvironmentVariables.Add(Constants.ProductName, Utility.GetValueFromAppSettings(Constants.ProductName));

                // Arguments_Update is used only when the pre-check reported UpdateForced and
                // update arguments are configured. In every other case the normal Arguments are
                // used, if any.
                if (compRes != null && compRes.CompInstallStatus == ComponentInstalledStatus.UpdateForced &&
                    !string.IsNullOrEmpty(this._componentXml.Setup_Install.Arguments_Update))
                {
                    psi.Arguments += this.ResolveSetupArguments(Path.GetDirectoryName(setupFilePath), this._componentXml.Setup_Install.Arguments_Update);
                }
                else if (!string.IsNullOrEmpty(this._componentXml.Setup_Install.Arguments))
                {
                    psi.Arguments += this.ResolveSetupArguments(Path.GetDirectoryName(setupFilePath), this._componentXml.Setup_Install.Arguments);
                }

                // Captured before the language switch is added, so for executables the retry
                // decision depends only on configured arguments. For MSI it is always true because
                // Arguments holds the /i switch.
                bool isArgumentsNotEmpty = !string.IsNullOrEmpty(psi.Arguments);

                // Maps the thread UI culture to a language switch. For example, "fr" gives
                // "/L1036", and any unmatched culture gives "/L1033".
                var langId = GetLanguageID(Thread.CurrentThread.CurrentUICulture.ToString());

                //Codesys V2.3 installers have language ID in hex format
                if (this._componentXml.General.ID.Contains("{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}"))
                {
                    // The component with this ID takes a differently formatted language switch. On
                    // the retry, or when there are no arguments, the switch alone becomes the full
                    // argument list; otherwise it is appended after a space.
                    var codesysV23Language = GetCodesysV23MatchedLanguage(langId);
                    psi.Arguments = string.IsNullOrEmpty(psi.Arguments) || this._isReLaunchedinUiMode
                        ? codesysV23Language
                        : psi.Arguments + " " + codesysV23Language;
                }
                else if (this._componentXml.General.ID.Contains("{465C3DD9-2EF6-44CB-B0FC-C6F0A5861341}"))
                {
                    //PBInstaller does not support language selection; so passing any additional args might cause silent installation to fail                    
                    psi.Arguments = this._isReLaunchedinUiMode ? string.Empty : psi.Arguments;
                }
                else if (this._componentXml.General.ID.Contains("{063657E4-F602-4613-8F15-9618C1BB0F4E}"))
                {
                    //External tools (AS4EventPublisher) do not support language selection; so passing the argument /L will result in failure - do not pass it (reset pre-calculated arguments)
                    psi.Arguments = string.Empty;
                }
                else if (this._componentXml.General.ID.Contains("{71A493F2-48D6-48FF-8311-D35EE144E7AD}"))
                {
                    //Natural Point Tracking tools need an environment variable named CD_OEM set to DRAVEVIO to be enduser specific
                    if (!psi.EnvironmentVariables.ContainsKey("CD_OEM"))
                    {
                        psi.EnvironmentVariables.Add("CD_OEM", "DRAVEVIO");
                    }
                }
                // Batch built by build team, language is not supported
                else if (this.IsMsi == false) // No language option for MSI installations
                {
                    psi.Arguments = string.IsNullOrEmpty(psi.Arguments) || this._isReLaunchedinUiMode ? langId : psi.Arguments + " " + langId;
                }

                var arguments = !string.IsNullOrEmpty(psi.Arguments) ? " with arguments: " + psi.Arguments : string.Empty;
                if (this.IsMsi)
                {
                    Log.Detailed.LogInformation("Calling the Setup Installer: " + "msiexec.exe" + arguments);
                }
                else
                {
                    Log.Detailed.LogInformation("Calling the Setup Installer: " + setupFilePath + arguments);
                }


                // The call blocks without a timeout until the setup exits. Only the exit code is
                // used; no output is captured.
                var proc = Process.Start(psi);
                proc.WaitForExit();
                var iExitCode = proc.ExitCode;
                proc.Close();

                if (iExitCode != 0)
                {
                    Log.Detailed.LogErrorWithoutException(string.Format("\t Exit Code of the Installer is : {0}",
                        iExitCode));

                    // These exit codes count as success: 3010 returns RebootRequired, and 1641 or
                    // the second listed code returns RebootInitiated. Both return at once, before
                    // the re-check and the UI-mode retry.
                    if (iExitCode == 3010)
                    {
                        this.WriteStatusMessage(StatusMessageResult.Success, "Reboot is required.");
                        Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return this._installStatus = InstallStatus.RebootRequired;
                    }
                    else if (iExitCode == 1641 || iExitCode == 1073807364) //1073807364 = 0x40010004 is coming in Win 8 & 10
                    {
                        this.WriteStatusMessage(StatusMessageResult.Success, "Automatic reboot is initiated.");
                        Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return this._installStatus = InstallStatus.RebootInitiated;
                    }

                    // Any other non-zero code marks the install as failed but does not return yet,
                    // so the UI-mode retry below can still run. For MSI no StatusMessage is
                    // written here, only a log entry.
                    if (this.IsMsi)
                    {
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + String.Format("Please go to https://msdn.microsoft.com/en-us/library/windows/desktop/aa376931%28v=vs.85%29.aspx and check out exit code {0}.", iExitCode) + Environment.NewLine);
                        this._installStatus = InstallStatus.InstallationFail;
                    }
                    else
                    {
                        this.WriteStatusMessage(StatusMessageResult.Fail);
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + this.StatusMessage +
                            Environment.NewLine);
                        this._installStatus = InstallStatus.InstallationFail;
                    }

                }
                else
                {
                    Log.Detailed.LogInformation(string.Format("Exit Code of the Installer is : {0}. Running 'Install_Check' again.",
                        iExitCode));

                    // Running the  'InstallCheck' again
                    // Reason:
                    // Some installers take some time to create a new subkey in the windows registry
                    // for the component that got installed. The subkeys may not have been created even
                    // after some time delay elapses. There are cases where even after installer exits
                    // the component may be installed but the component does not have a registry entry
                    // if any one knows how to fix this issue please try to fix it, getting into UI is cumbersome task
                    compRes = null;
                    // After exit code 0 the version checker is asked again, because a zero exit
                    // code alone is not accepted as proof of installation.
                    compRes = this._versionChecker.CheckIfComponentInstalled(
                    this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                    if (compRes != null)
                    {
                        switch (compRes.CompInstallStatus)
                        {
                            // After a zero exit code, Invalid check data is also taken as success,
                            // since the check cannot prove otherwise.
                            case ComponentInstalledStatus.Installed:
                            case ComponentInstalledStatus.Invalid:
                                Log.Detailed.LogInformation(Environment.NewLine +
                                "Successfully Installed component." +
                                Environment.NewLine);
                                return this._installStatus = InstallStatus.InstallationSuccess;
                            case ComponentInstalledStatus.NotInstalled:
                            case ComponentInstalledStatus.PartiallyInstalled:
                                Log.Detailed.LogCriticalWithoutException(Environment.NewLine +
                                    "Failed Installing component." +
                                    Environment.NewLine);
                                this._installStatus = InstallStatus.InstallationFail;
                                break;
                            // Statuses such as UpdateOptional or UpdateForced after the run mean
                            // the expected version was not found, so they are treated as failure.
                            default:
                                Log.Detailed.LogCriticalWithoutException(Environment.NewLine +
                                    "Failed to determine if component was installed successfully." +
                                    Environment.NewLine);
                                this._installStatus = InstallStatus.InstallationFail;
                                break;
                        }
                    }
                    else // the result is fail attempt again, while again checking not requiring all files to be verified i.e quick check, it could be possible that options
                    {    // option component was removed for UI Mode installation & and  only the above options component installation status verified for
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine +
                                    "Failed Installing component." +
                                    Environment.NewLine);
                        this._installStatus = InstallStatus.InstallationFail;
                    }
                }
                // Clean up
                if (this._installStatus == InstallStatus.InstallationFail && isArgumentsNotEmpty &&
                    !this._isReLaunchedinUiMode)
                {
                    this.WriteStatusMessage(StatusMessageResult.Fail, "Using silent arguments. Relaunching the set up again in UI Mode.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                    this._isReLaunchedinUiMode = true;
                    return this._installStatus = this.Install();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from Process.Start when the file cannot be run,
                // ends as InstallationFail after being logged.
                Log.Detailed.HandleException(ex, true);
                Log.Detailed.LogCritical(ex, Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                this._installStatus = InstallStatus.InstallationFail;
            }

            return this._installStatus;
        }

        /// <summary>
        /// Repairs the installed component.
        /// </summary>
        public InstallStatus Repair()
        {
            try
            {
                String productKey = string.Empty;
                String repairString = string.Empty;
                String additionalArgument = string.Empty;
                var repairStatus = ExitcodeStatus.Unknown;

                // The repair path runs only for Installed, UpdateOptional or UpdateForced. For any
                // other status Repair does nothing and reports RepairSuccess.
                var compCheckRes = this._versionChecker.CheckIfComponentInstalled(
                    this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                if (compCheckRes.CompInstallStatus == ComponentInstalledStatus.Installed
                    || compCheckRes.CompInstallStatus == ComponentInstalledStatus.UpdateOptional
                    || compCheckRes.CompInstallStatus == ComponentInstalledStatus.UpdateForced)
                {
                    if (this._componentXml.Setup_InstallCheck.Tool != null && this._componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty)
                    {
                        productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;
                        productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;

                        // A dynamic key is resolved here directly under SOFTWARE\, with no
                        // Wow6432Node step. For example, "#App\Comp;UninstallPath#" reads the
                        // value UninstallPath from HKLM\SOFTWARE\App\Comp. A key without ';' stops
                        // Repair with UninstallationFail.
                        if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                        {
                            string[] registryPathAndSubKey = productKey.Split(Convert.ToChar(DYNAMICPRODUCTKEYPATHKEYDELIMITER));
                            if (registryPathAndSubKey.Count() < 2)
                            {
                                Log.Detailed.LogInformation("Invalid Reg Locaion Specified to pick Product key: Uninstal will fail!");
                                return InstallStatus.UninstallationFail;
                            }

                            productKey = GetRegValues(Path.Combine(PBINSTALLREGISTRYROOT, registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
                        }

                        // Besides returning the command, this lookup sets InstalledPath, which the
                        // response-file check below relies on.
                        repairString = GetRepairString(productKey);
                    }

                    // Setup_Uninstall is null-checked before its Arguments are read.
                    if (this._componentXml.Setup_Uninstall != null && _componentXml.Setup_Uninstall.Arguments != null && _componentXml.Setup_Uninstall.Arguments.Replace("\n", string.Empty).Trim() != string.Empty)
                    {
                        if (_componentXml.Setup_Uninstall.Arguments.Trim().Contains(ResponseFileExtension) && InstalledPath != string.Empty && File.Exists(Path.Combine(InstalledPath, _componentXml.Setup_Uninstall.Arguments.Replace("\n", string.Empty).Trim())))
                        {
                            // This builds an InstallShield response-file switch, /f1"<path>", for an
                            // .iss argument that exists under InstalledPath. InstalledPath is set
                            // by GetRepairString.
                            additionalArgument = "/f1\"" + Path.Combine(InstalledPath, _componentXml.Setup_Uninstall.Arguments.Replace("\n", string.Empty).Trim()) + "\"";
                        }
                        else if (_componentXml.Setup_Uninstall.Arguments.Replace("\n", string.Empty).Trim().Contains(BatchFileExtension) && File.Exists(Path.Combine(string.Empty, _componentXml.Setup_Uninstall.Arguments.Replace("\n", string.Empty).Trim())))
                        {
                            return this.Uninstall();
                        }
                        else
                        {
                            // The configured uninstall arguments are appended only to repair
                            // strings that do not start with "MsiExec.exe". The MSI repair string
                            // already carries its own switches, including "/quiet".
                            if (!repairString.StartsWith("MsiExec.exe"))
                            {
                                additionalArgument = " " + _componentXml.Setup_Uninstall.Arguments.Replace(System.Environment.NewLine, string.Empty).Trim();
                            }
                        }
                    }

                    // The command runs through cmd.exe, because false is passed for the
                    // direct-start flag. A leading space in additionalArgument only gives a double
                    // space in the command line.
                    if (repairString != string.Empty && additionalArgument != string.Empty)
                    {
                        repairStatus = ExecuteUninstallCommand(repairString + " " + additionalArgument, false);
                    }
                    else if (repairString != string.Empty)
                    {
                        repairStatus = ExecuteUninstallCommand(repairString, false);
                    }
                    else if (compCheckRes.CompInstallStatus == ComponentInstalledStatus.Installed)
                    {
                        return this.Uninstall();
                    }

                    // Repair counts as successful only if the re-check reports Installed and the
                    // command exited with 0. Any other outcome uninstalls the component, and
                    // Uninstall's status is returned instead of a repair status.
                    compCheckRes = this._versionChecker.CheckIfComponentInstalled(
                        this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                    if (compCheckRes.CompInstallStatus == ComponentInstalledStatus.Installed && repairStatus == ExitcodeStatus.Success)
                    {
                        return InstallStatus.RepairSuccess;
                    }
                    else
                    {
                        return this.Uninstall();
                    }
                }
                else
                {
                    return InstallStatus.RepairSuccess;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                return InstallStatus.RepairFail;
            }
        }
        /// <summary>
        /// Calls Rollback on this setup component.
        /// </summary>
        /// <returns> Installation status</returns>
        public InstallStatus Rollback()
        {
            // Nothing is undone here; every call reports RollbackSuccess.
            return InstallStatus.RollbackSuccess;
        }

        /// <summary>
        /// Uninstall setup component.
        /// </summary>
        public InstallStatus Uninstall()
        {
            try
            {
                var builder = new StringBuilder();
                builder.AppendLine();
                builder.AppendLine();
                builder.Append(string.Format("Uninstalling component (SetupComponent) '{0}', Id: {1}, Version: {2}", this._name, this.Id, this._version));
                if (this._componentXml.Setup_InstallCheck.Tool != null)
                {
                    builder.Append(Environment.NewLine);
                    builder.Append("...Uninstalling tool '" + this._componentXml.Setup_InstallCheck.Tool.Name
                        + "', ProductKey: '" + this._componentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" +
                        this._componentXml.Setup_InstallCheck.Tool.Version + "'");
                }
                Log.Detailed.LogInformation(builder.ToString());

                // A component with no product key and no uninstaller location has nothing to
                // remove, so it reports success without starting any process.
                if (!this.IsUninstallRequired())
                {
                    this.WriteStatusMessage(StatusMessageResult.Success, "No uninstallation required.");
                    Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                    return InstallStatus.UninstallationSuccess;
                }

                bool isUserAbortedCurrentInstallation = false;
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), ref isUserAbortedCurrentInstallation);

                if (isUserAbortedCurrentInstallation)
                {
                    this.WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current uninstallation.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Uninstalling component!");
                    return InstallStatus.UninstallationFail;
                }

                bool isInstallerLocationForSetupToolPickedFromRegistry = false;
                string uninstallerLocationForSetupTool = string.Empty;

                // A null result from the checker throws when its status is read; the catch turns
                // that into UninstallationFail.
                var compInstallStatus = this._versionChecker.CheckIfComponentInstalled(
                        this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                Log.Detailed.LogInformation(string.Format("'CompInstallStatus' is {0}.",
                    compInstallStatus.CompInstallStatus));

                if (compInstallStatus.CompInstallStatus == ComponentInstalledStatus.Installed
                    || compInstallStatus.CompInstallStatus == ComponentInstalledStatus.UpdateOptional
                    || compInstallStatus.CompInstallStatus == ComponentInstalledStatus.UpdateForced)
                {
                    // Exact, case-sensitive comparison including braces, unlike Install, which
                    // uses Contains. This component is never removed through a setup program;
                    // files, folders and registry keys are deleted instead.
                    if (this._componentXml.General.ID == "{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}")
                    {
                        return this.DoManualUninstallationOfCoDeSys();
                    }

                    // Check for uninstaller entry from repository DB.
                    if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.UninstallerLocation))
                    {
                        // The flag name aside, it is set only for a configured
                        // UninstallerLocation. It makes ExecuteUninstallCommand start the file
                        // directly instead of running it through cmd.exe.
                        isInstallerLocationForSetupToolPickedFromRegistry = true;

                        // The expanded path is written back into the component object, so later
                        // code, including the cleanup below, sees the resolved path.
                        if (this._componentXml.Setup_Uninstall.UninstallerLocation.Contains("%"))
                        {
                            this._componentXml.Setup_Uninstall.UninstallerLocation = InstallerUtilities.ResolveEnvironmentVariablesInString(this._componentXml.Setup_Uninstall.UninstallerLocation);
                        }

                        // If the configured file does not exist, no command is set, nothing runs,
                        // and the status stays Unknown, so the final check reports
                        // UninstallationFail.
                        if (File.Exists(this._componentXml.Setup_Uninstall.UninstallerLocation.Trim()))
                        {
                            uninstallerLocationForSetupTool = "\"" + this._componentXml.Setup_Uninstall.UninstallerLocation.Trim() + "\"";
                        }
                    }
                    else
                    {
                        // Get Uninstall string for given 'ProductKey', first from <Setup_Uninstall> element, second from <Setup_InstallCheck> element.
                        // If both elements and their ProductKey element are empty, then log critical message.
                        uninstallerLocationForSetupTool = this.GetUninstallCommandFromProductKey();
                    }

                    //On occassions Uninstall_Arguments field may hold - sensitive ISS response file path.
                    //For eg: VC Redistributable 2013 and 2012 package which have an out-of-place .iss file must have the path embedded to it in the component.xml hence the below delta.
                    string uninstallationAdditionalArguments = string.Empty;
                    // The arguments start with a space, and ExecuteUninstallCommand adds another
                    // space after each one. For example, "/S" becomes " /S" here and " /S " on the
                    // command line.
                    if ((this._componentXml.Setup_Uninstall != null) && !string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.Arguments))
                    {
                        uninstallationAdditionalArguments = " " + this._componentXml.Setup_Uninstall.Arguments.Trim();

                        if (uninstallationAdditionalArguments.Contains("%"))
                        {
                            int indexOfEndPercent = uninstallationAdditionalArguments.LastIndexOf("%");
                            int indexOfStartPercent = uninstallationAdditionalArguments.IndexOf("%");
                            string toBeResolvedString = uninstallationAdditionalArguments.Substring(indexOfStartPercent, (indexOfEndPercent + 1) - indexOfStartPercent);
                            string resolvedString = Utilities.InstallerUtilities.ResolveEnvironmentVariablesInString(toBeResolvedString);
                            uninstallationAdditionalArguments = uninstallationAdditionalArguments.Replace(toBeResolvedString, resolvedString);
                        }
                    }

                    var uninstallationStatus = ExitcodeStatus.Unknown;
                    if (uninstallerLocationForSetupTool != string.Empty)
                    {
                        if (!string.IsNullOrEmpty(uninstallationAdditionalArguments))
                        {
                            Log.Detailed.LogInformation("Start uninstallation command '" + uninstallerLocationForSetupTool + "'" + " with argument '" + uninstallationAdditionalArguments + "'");
                            // The direct-start flag is true only for a configured
                            // UninstallerLocation. Registry uninstall strings go through cmd.exe.
                            uninstallationStatus = this.ExecuteUninstallCommand(uninstallerLocationForSetupTool, isInstallerLocationForSetupToolPickedFromRegistry, uninstallationAdditionalArguments);
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Start uninstallation command '" + uninstallerLocationForSetupTool + "'");
                            uninstallationStatus = this.ExecuteUninstallCommand(uninstallerLocationForSetupTool, isInstallerLocationForSetupToolPickedFromRegistry);
                        }
                    }

                    // The cleanup below runs only after a successful uninstall of this one ID. It
                    // deletes the uninstaller's folder (files first, then the folder tree) and the
                    // fixed Uninstall subkey.
                    if (uninstallationStatus == ExitcodeStatus.Success && this._componentXml.General.ID.Equals("{8F6F8211-DD74-43AA-819D-C0B38C49C900}") /* Linaro Toolchain */)
                    {
                        if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrEmpty(this._componentXml.Setup_Uninstall.UninstallerLocation))
                        {
                            string uninstallerLocation = Path.GetDirectoryName(this._componentXml.Setup_Uninstall.UninstallerLocation);
                            if (Directory.Exists(uninstallerLocation))
                            {
                                string[] files = Directory.GetFiles(uninstallerLocation);
                                if (files != null && files.Count() > 0)
                                {
                                    foreach (string file in files)
                                    {
                                        File.Delete(file);
                                    }
                                }

                                // The folder is deleted together with any subfolders that remain.
                                Directory.Delete(uninstallerLocation, true);
                            }
                        }

                        if (this._componentXml.Setup_InstallCheck.RegistryEntry != null)
                        {
                            // The key is opened writable under the same bitness-chosen root used
                            // for lookups, and the subkey is deleted only if it exists.
                            string registryKeyToDelete = Environment.Is64BitOperatingSystem ? UNINSTALREGISTRYROOT64 : UNINSTALREGISTRYROOT;

                            using (RegistryKey pathKey = Registry.LocalMachine.OpenSubKey(registryKeyToDelete, true))
                            {
                                if (pathKey.OpenSubKey(LinaroToolChainRegKey) != null)
                                {
                                    pathKey.DeleteSubKeyTree(LinaroToolChainRegKey);
                                }
                            }
                        }
                    }

                    Log.Detailed.LogInformation(string.Format("Exit Code of the Uninstaller is : {0}. Running 'Install_Check' again.",
                        uninstallationStatus));

                    // Running the  'InstallCheck' again
                    compInstallStatus = this._versionChecker.CheckIfComponentInstalled(
                        this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

                    // Success needs both a zero exit code and a NotInstalled re-check. A component
                    // still reported as present after a zero exit code counts as a failed
                    // uninstall.
                    if (compInstallStatus.CompInstallStatus == ComponentInstalledStatus.NotInstalled
                        && uninstallationStatus == ExitcodeStatus.Success)
                    {
                        this.WriteStatusMessage(StatusMessageResult.Success);
                        Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationSuccess;
                    }
                    else
                    {
                        this.WriteStatusMessage(StatusMessageResult.Fail);
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationFail;
                    }
                }
                else
                {
                    // A component that the checker does not report as installed, updatable or
                    // force-updatable counts as already removed.
                    this.WriteStatusMessage(StatusMessageResult.Success);
                    Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                    return InstallStatus.UninstallationSuccess;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged only with its message and reported as
                // UninstallationFail.
                Log.Detailed.LogInformation(ex.Message);
                return InstallStatus.UninstallationFail;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// This method is not implemented and does nothing.
        /// </summary>
        private void CreateBackupInfo()
        {
        }

        private static string PanelBuilder_DisplayVersion = "DisplayVersion";

        /// <summary>
        /// Excecutes the uninstall command.
        /// </summary>
        /// <param name="uninstallCommand">The uninstall command.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>Success if the exit code is zero; else, Fail</returns>
        private ExitcodeStatus ExecuteUninstallCommand(string UninstallCommand, bool isCallingExeOrBatchUninstaller, params string[] arguments)
        {
            try
            {
                string additionalArguments = string.Empty;

                // Each argument is followed by one space. For example, [" /S"] becomes " /S ", and
                // no arguments leave the string empty.
                if (arguments != null && arguments.Any())
                {
                    foreach (var arg in arguments)
                    {
                        additionalArguments = additionalArguments + arg + " ";
                    }
                }

                ProcessStartInfo psi;

                // With the direct flag the command must be just a file name (Uninstall passes a
                // quoted path). Otherwise the whole command string is quoted for cmd /c: "cmd.exe
                // /c \"MsiExec.exe /X...\" " followed by the arguments.
                if (isCallingExeOrBatchUninstaller)
                {
                    psi = new ProcessStartInfo(UninstallCommand);
                    psi.Arguments = additionalArguments;
                }
                else
                {
                    psi = new ProcessStartInfo("cmd.exe", "/c \"" + UninstallCommand + "\" " + additionalArguments);
                }

                psi.CreateNoWindow = true;
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;

                // Both streams are redirected. Standard error is read asynchronously and standard
                // output is read before waiting, so a full pipe buffer cannot block the child.
                Process proc = Process.Start(psi);
                var errorOutput = new StringBuilder();
                proc.ErrorDataReceived += (sender, e) => { if (e.Data != null) { errorOutput.AppendLine(e.Data); } };
                proc.BeginErrorReadLine();

                // Reading standard output to its end blocks until the child closes the stream, so
                // WaitForExit returns soon after.
                string outputString = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                if (!string.IsNullOrEmpty(outputString))
                {
                    Log.Detailed.LogInformation(outputString);
                }

                string errorString = errorOutput.ToString();
                if (!string.IsNullOrEmpty(errorString))
                {
                    Log.Detailed.LogInformation(errorString);
                }

                int iExitCode = proc.ExitCode;
                Log.Detailed.LogInformation(string.Format("ExitCode = {0}", iExitCode));
                proc.Close();

                // Only exit code 0 counts as success here. Codes that Install accepts, such as
                // 3010, give Fail for uninstall and repair commands.
                if (iExitCode == 0)
                {
                    return ExitcodeStatus.Success;
                }
                else
                {
                    return ExitcodeStatus.Fail;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                Log.Detailed.LogInformation("Exception thrwon while uninstalling  - ", ex.Message);
                return ExitcodeStatus.Fail;
            }
        }

        /// <summary>
        /// Get the language ID that matches codesys V2.3 installers
        /// </summary>
        /// <param name="installerLangId"></param>
        /// <returns></returns>
        private string GetCodesysV23MatchedLanguage(string installerLangId)
        {
            // Turns a switch from GetLanguageID into the format used by the component with ID
            // {F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}. For example, "/L1036" maps to "/L0x040c".
            string languageSelection = string.Empty;

            //English then german then french then spanish then chinese
            switch (installerLangId)
            {
                case "/L1033":
                    languageSelection = "/L0x009";
                    break;
                case "/L1031":
                    languageSelection = "/L0x0007";
                    break;
                case "/L1036":
                    languageSelection = "/L0x040c";
                    break;
                case "/L1034":
                    languageSelection = "/L0x0416";
                    break;
                //Default is English 
                case "/L2052":
                // "/L2052" and any unrecognized switch get the same result as "/L1033".
                default:
                    languageSelection = "/L0x009";
                    break;
            }

            return languageSelection;
        }

        /// <summary>
        /// For given Component Id and version, fetches the download and install data from Repository DB.
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            SetupComponent setupComponent = null;

            // Without a Download element in this description, the data comes from the repository
            // entry found for the same ID and version. Only the first entry is used, and if it is
            // not a SetupComponent every value becomes empty or 0.
            if (this._componentXml.Download == null)
            {
                var list = this._versionChecker.GetComponentXmlObject(this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                if (list != null && list.Count > 0)
                {
                    setupComponent = list[0].CompXmlObject as SetupComponent;
                }

                this.DownloadComponentLink = setupComponent != null && setupComponent.Download != null ? setupComponent.Download.FileURL : string.Empty;
                this.DownloadComponentName = setupComponent != null && setupComponent.Download != null ? setupComponent.Download.FileName : string.Empty;
                this.DownloadComponentHashKey = setupComponent != null && setupComponent.Download != null ? setupComponent.Download.FileHash : string.Empty;
                this.DownloadComponentSize = setupComponent != null && setupComponent.Download != null ? setupComponent.Download.FileSize : 0L;

                this.InstallationSize = setupComponent != null && setupComponent.Setup_Install != null ? setupComponent.Setup_Install.FileSize : 0L;
            }
            else
            {
                // With a Download element, its values are copied, and a null or empty file URL,
                // name or hash becomes string.Empty.
                this.DownloadComponentLink = this._componentXml.Download != null && string.IsNullOrEmpty(this._componentXml.Download.FileURL) ? string.Empty : this._componentXml.Download.FileURL;
                this.DownloadComponentName = this._componentXml.Download != null && string.IsNullOrEmpty(this._componentXml.Download.FileName) ? string.Empty : this._componentXml.Download.FileName;
                this.DownloadComponentHashKey = string.IsNullOrEmpty(this._componentXml.Download.FileHash) ? string.Empty : this._componentXml.Download.FileHash;
                this.DownloadComponentSize = this._componentXml.Download.FileSize != 0 ? this._componentXml.Download.FileSize : 0;

                this.InstallationSize = this._componentXml.Setup_Install != null ? this._componentXml.Setup_Install.FileSize : 0L;
            }
        }

        /// <summary>
        /// Gets the component install status.
        /// </summary>
        private void GetComponentInstallStatus()
        {
            // Only Installed and UpdateOptional give PackageAlreadyInstalled; every other status
            // gives None. A null result leaves the field unchanged.
            var compRes = this._versionChecker.CheckIfComponentInstalled(
                    this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

            if (compRes != null)
            {
                this._installStatus = compRes.CompInstallStatus == ComponentInstalledStatus.Installed ||
                    compRes.CompInstallStatus == ComponentInstalledStatus.UpdateOptional
                    ? InstallStatus.PackageAlreadyInstalled
                    : InstallStatus.None;
            }
        }

        private string GetLanguageID(string inputCulture)
        {
            string langId = string.Empty;

            // The whole culture name must match a constant: "es" gives "/L1034", "zh-CHS" gives
            // "/L2052", and "es-ES" or an empty name gives "/L1033".
            switch (inputCulture)
            {
                case CULTURETEXTENGLISH:
                    langId = "/L1033";
                    break;
                case CULTURETEXTGERMAN:
                    langId = "/L1031";
                    break;
                case CULTURETEXTFRENCH:
                    langId = "/L1036";
                    break;
                case CULTURETEXTSPANISH:
                    langId = "/L1034";
                    break;
                case CULTURETEXTCHINESE:
                    langId = "/L2052";
                    break;
                default:
                    langId = "/L1033";
                    break;
            }

            return langId;
        }

        /// <summary>
        /// Gets the value from registry for a given path and key concatenation.
        /// </summary>
        /// <param name="path">The Path</param>
        /// <param name="key">The key</param>
        /// <returns>Registry Value as string</returns>
        private string GetRegValues(string path, string Key)
        {
            // Reads the value under HKLM\path. A missing key or value makes this line throw;
            // Repair and Uninstall catch that and report failure.
            String regValue = Registry.LocalMachine.OpenSubKey(path).GetValue(Key).ToString().Trim();

            if (regValue != string.Empty)
            {
                return regValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the repair string from windows registry.
        /// </summary>
        /// <param name="ProductKey">The product key.</param>
        /// <returns>uninstall string, if exists; else, string Empty</returns>
        private string GetRepairString(string ProductKey)
        {
            StringBuilder repairString = new StringBuilder();
            string regKey = UNINSTALREGISTRYROOT;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    regKey = UNINSTALREGISTRYROOT64;
                }

                // The list of subkey names is not used. If the root key cannot be opened, this
                // call throws and the method returns string.Empty.
                Registry.LocalMachine.OpenSubKey(regKey).GetSubKeyNames();

                _unInstallRegistryRootKey = null;

                // The prefixed subkey is opened first, then the bare product key. If neither
                // exists, the method returns an empty string.
                _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(regKey, INSTLSHILDPRDCTKEYPREFIX + ProductKey));

                if (_unInstallRegistryRootKey == null)
                {
                    _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(regKey, ProductKey));
                }

                if (_unInstallRegistryRootKey != null)
                {
                    if (_unInstallRegistryRootKey.GetValue(INSTALLPATH) != null)
                    {
                        InstalledPath = _unInstallRegistryRootKey.GetValue(INSTALLPATH).ToString().Trim();
                    }

                    // A quiet uninstall string, when present, is returned unchanged as the repair
                    // command.
                    if (_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        //Checking NoModify flag, If it is present and to Remove Installshield package has to be removed using QuietUninstallstring.
                        if (object.Equals(_unInstallRegistryRootKey.GetValue("NoModify"), 1))
                        {
                            repairString.Clear();
                        }
                        repairString.Append(_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString());
                    }
                    else if (_unInstallRegistryRootKey.GetValue(MODIFYSTRINGKEY) != null)
                    {
                        repairString.Clear();

                        // For a prefixed key, ModifyPath only decides the branch, and the command
                        // is UninstallString with "/I" replaced by "/X". If that value is missing
                        // the result is empty.
                        if (_unInstallRegistryRootKey.ToString().Contains(INSTLSHILDPRDCTKEYPREFIX))
                        {
                            if (_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY) != null)
                            {
                                repairString.Append(_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY).ToString());
                                if (repairString.ToString().Contains("/I"))
                                {
                                    repairString = repairString.Replace("/I", "/X");
                                }
                            }
                        }
                        else
                        {
                            // For other keys, ModifyPath becomes a repair command. For example,
                            // "MsiExec.exe /I{code}" becomes "MsiExec.exe /f {code} /quiet".
                            // StringBuilder.Replace changes every occurrence and is
                            // case-sensitive.
                            repairString.Append(_unInstallRegistryRootKey.GetValue(MODIFYSTRINGKEY).ToString());

                            if (repairString.ToString().Contains("/I"))
                            {
                                repairString = repairString.Replace("/I", "/f ");
                            }
                            if (repairString.ToString().Contains("/X"))
                            {
                                repairString = repairString.Replace("/X", "/f ");
                            }
                            if (repairString.ToString().StartsWith("MsiExec.exe"))
                            {
                                repairString.Append(" /quiet");
                            }
                        }
                    }
                    else if (_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        repairString.Clear();
                        repairString.Append(_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY).ToString());
                        if (repairString.ToString().Contains("/I"))
                        {
                            repairString = repairString.Replace("/I", "/X");
                        }
                    }
                }
                return repairString.ToString();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the uninstall string from windows registry.
        /// </summary>
        /// <param name="ProductKey">The product key.</param>
        /// <returns></returns>
        private string GetUninstallString(string ProductKey)
        {
            string uninstallString = "";
            string regKey = UNINSTALREGISTRYROOT;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    regKey = UNINSTALREGISTRYROOT64;
                }
                // Same lookup order as GetRepairString, but there is no ModifyPath branch and no
                // guard on the root key. An unopened key gives an empty command.
                _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(regKey, INSTLSHILDPRDCTKEYPREFIX + ProductKey));

                if (_unInstallRegistryRootKey == null)
                {
                    _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(regKey, ProductKey));
                }

                if (_unInstallRegistryRootKey != null)
                {
                    object installLocationValue = _unInstallRegistryRootKey.GetValue(INSTALLPATH);
                    if (installLocationValue != null)
                    {
                        this.InstalledPath = installLocationValue.ToString().Trim();
                    }

                    if (_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = _unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString();
                    }
                    else if (_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = _unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY).ToString();
                        if (uninstallString.Contains("/I"))
                        {
                            uninstallString = uninstallString.Replace("/I", "/X");
                        }
                    }
                }
                return uninstallString;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                return string.Empty;
            }
        }

        /// <summary>
        /// Get uninstall command from ProductKey.
        /// From <Setup_Uninstall> element, if ProductKey element exists.
        /// Else from <Setup_InstallCheck> element, if ProductKey element exists.
        /// If both sources do not contain ProductKey, then log critical message.
        /// </summary>
        /// <returns>uninstall string, if exists; else, string Empty</returns>
        private string GetUninstallCommandFromProductKey()
        {
            var productKey = string.Empty;

            // Get productKey from <Setup_Uninstall> element, if exists.
            // Else from <Setup_InstallCheck> element, if exists.
            if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.ProductKey))
            {
                productKey = this._componentXml.Setup_Uninstall.ProductKey;
            }
            else if (this._componentXml.Setup_InstallCheck.Tool != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_InstallCheck.Tool.ProductKey))
            {
                productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;
            }

            // Get UnintallString from windows registry.
            // From ProductKey key, if the ProductKey is one of installer identifier GUID.
            // Else from 'DisplayName' key, if the ProductKey is DisplayName.
            if (!string.IsNullOrWhiteSpace(productKey))
            {
                // Resolve DynamicProductKey if exists.
                // Format is like #Path;Key#, for example, #SOFTWARE\DRAVEVIO Industrial IT\Robotics\IRC5\Components\RobotWare_RW6;UninstallPath#.
                // Path: SOFTWARE\DRAVEVIO Industrial IT\Robotics\IRC5\Components\RobotWare_RW6, Key: UninstallPath.
                if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                {
                    // An unresolvable dynamic key becomes an empty string, so GetUninstallString
                    // then looks up the Uninstall root key itself under the empty product key.
                    productKey = this.ResolveDynamicProductKey(productKey);
                }

                productKey = productKey.Trim();

                Log.Detailed.LogInformation("Getting Uninstall string for '" + productKey + "'");
                var uninstallCommand = this.GetUninstallString(productKey);

                // For this one product key the filter text is removed from the command. For
                // example, "setup.exe -runfromtemp /x" becomes "setup.exe  /x".
                if (productKey.Equals("{D46F403D-07B9-48A5-AA70-6D1B40312A8A}"))
                {
                    Log.Detailed.LogInformation("Uninstall command before modification for Zenon '" + uninstallCommand + "'");
                    uninstallCommand = uninstallCommand.Replace(Zenon_UninstallString_Filter, string.Empty);
                }

                return uninstallCommand;
            }
            else
            {
                // Returning an empty string means Uninstall starts no process and the result stays
                // Unknown, which ends as UninstallationFail.
                Log.Detailed.LogCriticalWithoutException("<Setup_Uninstall> element is empty and not ProductKey specified in <Setup_InstallCheck>.");
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks whether uninstall required.
        /// </summary>
        /// <returns>True, if 'ProductKey' specified for any of SetupTool Install Check element or SetupUninstall element.</returns>
        private bool IsUninstallRequired()
        {
            // Uninstall is required when the Tool has a product key, or when Setup_Uninstall has a
            // product key or an uninstaller location. Only when all three are missing or
            // whitespace does this return false.
            if (this._componentXml.Setup_InstallCheck.Tool == null || string.IsNullOrWhiteSpace(this._componentXml.Setup_InstallCheck.Tool.ProductKey))
            {
                if (this._componentXml.Setup_Uninstall == null
                    || (string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.ProductKey) && string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.UninstallerLocation)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resolve dynamic product key.
        /// Format is like #Path;Key#, for example, #SOFTWARE\DRAVEVIO Industrial IT\Robotics\IRC5\Components\RobotWare_RW6;UninstallPath#.
        /// Path: SOFTWARE\DRAVEVIO Industrial IT\Robotics\IRC5\Components\RobotWare_RW6, Key: UninstallPath.
        /// </summary>
        /// <param name="pathAndKeyString">Path and key string.</param>
        /// <returns></returns>
        private string ResolveDynamicProductKey(string pathAndKeyString)
        {
            string result;

            string[] registryPathAndSubKey = pathAndKeyString.Split(Convert.ToChar(DYNAMICPRODUCTKEYPATHKEYDELIMITER));
            // Without ';' there is no value name, so an empty key is returned. Parts after a
            // second ';' are ignored.
            if (registryPathAndSubKey.Count() < 2)
            {
                return string.Empty;
            }

            // On a 64-bit OS "Wow6432Node" is inserted after SOFTWARE. For example,
            // "#App\Comp;UninstallPath#" reads the value UninstallPath from
            // HKLM\SOFTWARE\Wow6432Node\App\Comp.
            if (Environment.Is64BitOperatingSystem)
            {
                Log.Detailed.LogInformation("{0}{1} in SOFTWARE\\Wow6432Node\\{2}", LogMsgSearchInRegKey, registryPathAndSubKey[1].Trim().Trim('#'), registryPathAndSubKey[0].Trim().Trim('#'));
                result = this.GetRegValues(Path.Combine(PBINSTALLREGISTRYROOT, "Wow6432Node", registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
            }
            else
            {
                Log.Detailed.LogInformation("{0}{1} in SOFTWARE\\{2}", LogMsgSearchInRegKey, registryPathAndSubKey[1].Trim().Trim('#'), registryPathAndSubKey[0].Trim().Trim('#'));
                result = this.GetRegValues(Path.Combine(PBINSTALLREGISTRYROOT, registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
            }

            return result;
        }

        /// <summary>
        /// Resolves the setup arguments.
        /// </summary>
        /// <param name="setUpLocation"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        private string ResolveSetupArguments(string setUpLocation, string argument)
        {
            // Split on single spaces, so a quoted path containing spaces is broken into several
            // tokens. Callers pass only non-empty strings; a null argument would make the loop
            // below throw.
            string[] arguments = (!string.IsNullOrEmpty(argument)) ? argument.Split(' ') : null;

            StringBuilder args = new StringBuilder(string.Empty);
            bool pathResolved = false;
            foreach (string arg in arguments)
            {
                pathResolved = false;
                // In a -f or /f token, the first three characters are kept as the switch and the
                // rest is the file name. Invalid path characters, including quotes, are trimmed
                // from it: /f1"u.iss" gives the file name u.iss.
                if (arg.StartsWith("-f") || arg.StartsWith("/f"))
                {
                    string fileName = arg.Substring(3).Trim(Path.GetInvalidPathChars());
                    if (!Path.IsPathRooted(fileName))
                    {
                        args.Append(arg.Substring(0, 3));
                        // A relative file name is resolved against the description file's folder
                        // and quoted when that path is known. Otherwise it is resolved against the
                        // setup file's folder, without quotes.
                        if (!string.IsNullOrEmpty(this._descriptionFilePath))
                        {
                            args.Append("\"");
                            args.Append(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this._descriptionFilePath), fileName)));
                            args.Append("\"");
                        }
                        else
                        {
                            args.Append(Path.GetFullPath(Path.Combine(setUpLocation, fileName)));
                        }
                        pathResolved = true;
                    }
                }
                if (!pathResolved)
                {
                    args.Append(arg);
                }
                // Every token, changed or not, is followed by a space, so the result always ends
                // with a trailing space.
                args.Append(' ');
            }
            return args.ToString();
        }
#pragma warning disable 1587
        /// <summary>
        /// <para>Composes StatusMessage of a component using input parameters.</para>
        /// <para>It can write:</para>
        /// <para>Failure message,</para>
        /// <para>Sucess message</para>
        /// <para>Failed ref: component name, id, version,..</para>
        /// <para>Success message ref: component name, id, version,...</para>
        /// <para>Final message(Additional msg argument).</para>
        /// </summary>
        /// <param name="result">Identifies if the final message is success or failure.</param>
        /// <param name="additionalMsg">It is the summary message, that is denoting the result of the operation.</param>
        private void WriteStatusMessage(StatusMessageResult result, string additionalMsg = "")
        {
            // Builds a line such as "Failed '<method>' 'Name', Id: ..., Version: ..." and adds the
            // tool's product key without braces when a Tool exists. The result goes into
            // StatusMessage, which Install and Uninstall then log.
            var statusMessage = new StringBuilder();
            switch (result)
            {
                case StatusMessageResult.Fail:
                    statusMessage.Append("Failed ");
                    break;
                case StatusMessageResult.Success:
                    statusMessage.Append("Successfully ");
                    break;
            }

            StackFrame[] frames = new StackTrace().GetFrames();
            if (frames.Length > 0)
            {
                statusMessage.Append("'" + frames[0].GetMethod().Name + "' ");
            }

            statusMessage.Append(string.Format("'{0}', Id: {1}, Version: {2}", this._name, this.Id, this._version));
            if (this._componentXml.Setup_InstallCheck.Tool != null)
            {
                statusMessage.Append(", ProductKey: " + this._componentXml.Setup_InstallCheck.Tool.ProductKey.Trim('{', '}') + ", Version: " + this._componentXml.Setup_InstallCheck.Tool.Version);
            }

            statusMessage.Append(". " + additionalMsg);

            // The composed text is passed as a format string with no arguments, so braces must not
            // remain in it. That is why the product key's braces are trimmed above.
            this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, statusMessage.ToString());
        }

        /// <summary>
        /// Chooses only the leading word of the status message, "Failed " or "Successfully ".
        /// </summary>
        private enum StatusMessageResult
        {
            Fail = 0,
            Success = 1
        }
        #endregion
    }
}
