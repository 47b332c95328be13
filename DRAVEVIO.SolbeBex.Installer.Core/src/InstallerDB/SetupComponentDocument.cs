/*
 * Wraps one setup-type component description (a SetupComponent) and drives its install, repair and
 * uninstall by running external setup programs and reading the Windows uninstall registry. The
 * constructor copies ID, version and the localized name and description out of the XML. It fills
 * download data either from the component itself or from the version description file, and records
 * whether the version checker already sees the component as installed. Install resolves the
 * extracted setup file, builds its arguments and reruns it once without silent arguments on
 * failure. Uninstall and Repair find a command from a configured uninstaller path or from
 * product-key registry values and run it through ExecuteUninstallCommand. Install after a zero
 * exit code, Uninstall after its command step, and Repair when it ran a registry command each
 * query the version checker again and judge the result from that status together with the exit
 * status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.Core.Properties;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Implements the component contract for setup programs. Instances hold state in
    /// _installStatus, _compInstalledVersion and _isReLaunchedinUiMode, so later calls on the same
    /// object depend on earlier ones. Every query goes through the IVersionChecker taken from
    /// InstallerDataMgr, always with this component's ID and version and the same version
    /// description file path.
    /// </summary>
    internal class SetupComponentDocument : InstallerComponentBase, IInstallerComponent, IInstallerCbpComponent
    {
        #region Constants
        private const string BatchFileExtension = ".bat";
        /// <summary>
        /// A product key starting with the '#' character is a registry reference of the form
        /// '#path;#valueName'. ResolveDynamicProductKey and Repair split it on ';' and read the
        /// named value from HKLM.
        /// </summary>
        private const string DYNAMICPRODUCTKEYPATHKEYDELIMITER = ";";
        private const string DYNAMICPRODUCTKEYSTARTCHAR = "#";
        /// <summary>
        /// Value names read from an application's subkey under the uninstall root. InstallLocation
        /// fills InstalledPath, and QuietUninstallString, ModifyPath and UninstallString are tried
        /// in the orders set by GetUninstallString and GetRepairString.
        /// </summary>
        private const string INSTALLPATH = "InstallLocation";
        /// <summary>
        /// Prefix prepended to a product key for the first subkey lookup. The bare key is tried
        /// only when the prefixed subkey does not exist.
        /// </summary>
        private const string INSTLSHILDPRDCTKEYPREFIX = "InstallShield_";
        private const string LinaroToolChainRegKey = "Linaro arm-linux-gnueabihf 2015.02-3";
        private const string LogMsgSearchInRegKey = "searching in reg for key";
        private const string MODIFYSTRINGKEY = "ModifyPath";
        private const string PBINSTALLEDVERSIONSATTRIBUTE = "Versions";
        private const string PBINSTALLREGISTRYROOT = "SOFTWARE\\";
        private const string PBINSTALLREGISTRYROOT64 = "SOFTWARE\\Wow6432Node";
        private const string QUIETUNINSTALLSTRINGKEY = "QuietUninstallString";
        private const string ResponseFileExtension = ".iss";
        private const string UNINSTALLSTRINGKEY = "UninstallString";
        /// <summary>
        /// Uninstall roots under HKLM. The Wow6432Node variant is chosen whenever
        /// Environment.Is64BitOperatingSystem is true.
        /// </summary>
        private const string UNINSTALREGISTRYROOT = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        private const string UNINSTALREGISTRYROOT64 = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        /// <summary>
        /// Culture names matched exactly by GetLanguageID. Only these five strings are matched;
        /// every other name falls back to the English switch.
        /// </summary>
        private const string CULTURETEXTENGLISH = "en";
        private const string CULTURETEXTGERMAN = "de";
        private const string CULTURETEXTFRENCH = "fr";
        private const string CULTURETEXTSPANISH = "es";
        private const string CULTURETEXTCHINESE = "zh-CHS";
        /// <summary>
        /// Text removed from the uninstall command of one fixed product key in
        /// GetUninstallCommandFromProductKey.
        /// </summary>
        private const string Zenon_UninstallString_Filter = "-runfromtemp";
        #endregion

        #region Member Variables
        private ComponentType _compType = ComponentType.Setup;
        private string _version;
        /// <summary>
        /// Taken once from the InstallerDataMgr singleton by the field initializer, so that
        /// singleton has to be usable before any instance is constructed.
        /// </summary>
        private IVersionChecker _versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
        /// <summary>
        /// Filled by the constructor with AlreadyInstalled or None and reset by every Install call.
        /// Repair and Uninstall return their status without storing it here.
        /// </summary>
        private InstallStatus _installStatus;
        private string _name;
        private string _description;
        private string _descriptionFilePath;
        private SetupComponent _componentXml;
        private Guid _id;
        /// <summary>
        /// Static, so it is shared by all instances. GetUninstallString and GetRepairString each
        /// set it to the subkey they found and read it only within that same call.
        /// </summary>
        private static RegistryKey _unInstallRegistryRootKey;
        /// <summary>
        /// Cache for CompInstalledVersion. An empty string means the version is not known yet, so a
        /// lookup that finds no version is repeated on the next read.
        /// GetInstalledVersionForAdditionalPackage also writes it.
        /// </summary>
        string _compInstalledVersion = string.Empty;
        /// <summary>
        /// Set after the first failed install that had arguments. Nothing resets it, so once true
        /// it stays true for this object and later Install calls use the UI-mode argument rules.
        /// </summary>
        private bool _isReLaunchedinUiMode;
        #endregion

        #region Properties

        public string CompInstalledVersion
        {
            get
            {
                // Returns the cached value when present. Otherwise it asks the version checker and
                // stores the installed product version as text, or an empty string when any link
                // in the result chain is null.
                if (!string.IsNullOrEmpty(_compInstalledVersion))
                    return _compInstalledVersion;

                var chkInstallStatus = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                return _compInstalledVersion = (chkInstallStatus != null && chkInstallStatus.GetCompInstallData != null && chkInstallStatus.GetCompInstallData.CompInstalledProductVersion != null ? chkInstallStatus.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty);
            }
        }

        public InstallStatus CompInstallStatus
        {
            get
            {
                return _installStatus;
            }
        }

        /// <summary>
        /// Setting a new XML object does not refresh the identity, download or status fields that
        /// the constructor derived from the previous one.
        /// </summary>
        public SetupComponent ComponentXml
        {
            set { _componentXml = value; }
            get { return _componentXml; }
        }
        public string Description
        {
            get { return _description; }
        }

        public string DescriptionFilePath
        { get { return _descriptionFilePath; } set { _descriptionFilePath = value; } }

        /// <summary>
        /// The download properties are filled by GetComponentDownloadInstallData, which the
        /// constructor calls.
        /// </summary>
        public string DownloadComponentHashKey { get; set; }
        public string DownloadComponentLink { get; private set; }
        public string DownloadComponentName { get; private set; }
        public long DownloadComponentSize { get; set; }
        public Guid Id
        {
            get { return _id; }
        }
        public long InstallationSize { get; set; }
        /// <summary>
        /// Set as a side effect of GetRepairString and GetUninstallString from the InstallLocation
        /// registry value. It keeps its previous value when that value is absent.
        /// </summary>
        public string InstalledPath { get; set; }

        /// <summary>
        /// Returns the install-check tool's product key, or an empty string when no tool is
        /// configured. Setup_InstallCheck itself must not be null.
        /// </summary>
        public string InstallKey
        {
            get
            {
                return (_componentXml.Setup_InstallCheck.Tool != null && _componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty) ? _componentXml.Setup_InstallCheck.Tool.ProductKey : string.Empty;
            }
        }
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// This properties stores the list of option IDs that the user selected during the install
        /// </summary>
        public string[] OptionIds { get; set; }
        /// <summary>
        /// Written by WriteStatusMessage. It holds the last message composed by an install or
        /// uninstall path.
        /// </summary>
        public string StatusMessage { get; set; }
        public ComponentType Type
        {
            get { return _compType; }
        }
        public string Version
        {
            get { return _version; }
        }
        public bool IsMsi
        {
            get 
            {
                // The test is case-sensitive: 'setup.msi' counts as MSI, while 'SETUP.MSI' does
                // not and is then started directly as an executable.
                if (_componentXml.Setup_Install.FileName.EndsWith(".msi"))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        /// <summary>
        /// When General is null, the identity, name and description fields keep their defaults.
        /// Both helper calls at the end still read General.ID and General.Version.
        /// </summary>
        public SetupComponentDocument(SetupComponent comp)
        {
            _componentXml = comp;
            if (_componentXml.General != null)
            {
                _id = new Guid(_componentXml.General.ID);
                _version = _componentXml.General.Version.Trim();
                if (_componentXml.General.Name.Contains("$"))
                {
                    // A '$' marks a string-table reference. The text is trimmed, then its '$'
                    // characters are removed from both ends, so ' $12$ ' becomes '12'. That text
                    // is compared with each Text id formatted with the current UI culture. Find
                    // returns null when nothing matches, and that null is passed on to the
                    // localization helper.
                    Text name = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Name.Trim().Trim('$')));
                    _name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(name);
                }
                else
                {
                    _name = _componentXml.General.Name.Trim();
                }
                if (_componentXml.General.Description.Contains("$"))
                {
                    Text desc = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Description.Trim().Trim('$')));
                    _description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(desc);
                    if (!string.IsNullOrEmpty(_descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(_description, _descriptionFilePath) == DescriptionStringType.File)
                    {
                        _description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(_descriptionFilePath), _description));
                    }
                }
                else
                {
                    _description = _componentXml.General.Description.Trim();
                }

            }
            // Download data is resolved before the install status. Both calls use General.ID,
            // General.Version and the version description file path from InstallerDataMgr.
            GetComponentDownloadInstallData();
            GetComponentInstallStatus();
        }

        /// <summary>
        /// Following method will perform Uninstallation of CoDeSys 
        /// this mechanism is designed for Uninstalling CoDeSys V3.x which does not have any uninstallation support.
        /// </summary>
        /// <returns>Final Installation Status of CoDeSys</returns>
        public InstallStatus DoManualUninstallationOfCoDeSys()
        {
            try
            {
                // Each delete step records a failure in status but keeps going, so every listed
                // folder, file and registry key is attempted. A single false result makes the
                // whole result UninstallationFail.
                Log.Detailed.LogInformation("Starting manual uninstallation of CoDeSys ");
                InstallStatus status = InstallStatus.UninstallationSuccess;

                //Kill the running processes associated with CodeSys
                Log.Detailed.LogInformation("Starting to kill Gateway processes ");
                // Every process whose name appears in ProcessesToBeStoppedBeforeUninstall is
                // killed and waited for, so it releases its files before the delete steps run. A
                // Kill that throws ends the method through the catch.
                foreach (string procName in InstallerUtilities.ProcessesToBeStoppedBeforeUninstall)
                {
                    foreach (Process proc in Process.GetProcessesByName(procName))
                    {
                        Log.Detailed.LogInformation("Trying to kill Gateway processes : {0}", proc);
                        proc.Kill();
                        proc.WaitForExit();
                    }
                }

                //Delete the folders associated with CoDeSys
                foreach (string delFolderPath in InstallerUtilities.CodesysfoldersToBedeleted)
                {
                    // A false result from DeleteFolders marks failure without stopping the loop.
                    if (!InstallerUtilities.DeleteFolders(delFolderPath))
                    {
                        status = InstallStatus.UninstallationFail;
                    }
                }

                //Delete the files associated with CoDeSys
                foreach (string delFilePath in InstallerUtilities.CodesysFilesToBedeleted)
                {
                    if (!InstallerUtilities.DeleteFile(delFilePath))
                    {
                        status = InstallStatus.UninstallationFail;
                    }
                }

                //Remove the registry entried
                Log.Detailed.LogInformation("Starting to remove registry entries");
                //Check whether OS is 64-bit
                string[] registryKeyArray = null;
                // The key list is chosen by operating system bitness. A null list skips registry
                // removal without affecting the status.
                if (Environment.Is64BitOperatingSystem)
                {
                    registryKeyArray = InstallerUtilities.CodeSysRegistryKeys64ToBeDeleted;
                }
                else
                {
                    registryKeyArray = InstallerUtilities.CodesysRegistryKeys32ToBeDeleted;
                }

                if (registryKeyArray != null)
                {
                    //registry path key required to be deleted.
                    foreach (string regKeyPath in registryKeyArray)
                    {
                        Log.Detailed.LogInformation("removing registry key: {0}", regKeyPath);
                        if (!RegistryUtility.DeleteRegistrySubkeyTreeRecursive(regKeyPath))
                        {
                            status = InstallStatus.UninstallationFail;
                        }
                    }
                }

                // UninstallationSuccess is returned only when every delete reported true.
                return status;
            }
            catch (Exception exp)
            {
                // Any exception, including one from killing a process, gives UninstallationFail,
                // and the steps after the throwing one are not run.
                Log.Detailed.LogInformation("An error occured while manually uninstalling CoDeSys it ended with exception {0}", exp.Message);
                return InstallStatus.UninstallationFail;
            }
        }

        private void CreateBackupInfo()
        {
        }

        /// <summary>
        /// Runs an uninstall command without a window, logs its standard output and error, and maps
        /// the exit code to ExitcodeStatus. With isCallingExeOrBatchUninstaller set, the command
        /// string is started as the executable itself. Otherwise the whole command string is handed
        /// to cmd.exe, which parses any arguments it already contains.
        /// </summary>
        private ExitcodeStatus ExecuteUninstallCommand(string UninstallCommand, bool isCallingExeOrBatchUninstaller, params string[] arguments)
        {
            try
            {
                string argString = string.Empty;
                //If the local application defined in the command is present in a file xyz.exe
                //In that case read multiple argument input and add it to the end of the string which will
                //be used to launch the process

                if (arguments != null && arguments.Any())
                {
                    foreach (string arg in arguments)
                    {
                        // Each argument is followed by one space, so the arguments '/S' and
                        // '/quiet' become '/S /quiet ' with a trailing space.
                        argString += arg + " ";
                    }
                }
                ProcessStartInfo procStartInfo;
                if (isCallingExeOrBatchUninstaller)
                {
                    procStartInfo = new ProcessStartInfo(UninstallCommand);
                    procStartInfo.Arguments = argString;
                }
                else
                {
                    // The command is quoted after /c and the joined arguments follow it. For
                    // example, command 'a.exe /X' with no arguments gives '/c "a.exe /X" '.
                    procStartInfo = new ProcessStartInfo("cmd.exe", "/c \"" + UninstallCommand + "\" " + argString);
                }

                procStartInfo.CreateNoWindow = true;
                // UseShellExecute must be false for the two stream redirections that follow.
                procStartInfo.UseShellExecute = false;
                procStartInfo.RedirectStandardError = true;
                procStartInfo.RedirectStandardOutput = true;


                Process proc = Process.Start(procStartInfo);
                StringBuilder errorBuilder = new StringBuilder();
                // Standard error is collected asynchronously while standard output is read to the
                // end synchronously. Reading both streams synchronously can block when the unread
                // pipe fills up.
                proc.ErrorDataReceived += (sender, e) => { if (e.Data != null) errorBuilder.AppendLine(e.Data); };
                proc.BeginErrorReadLine();
                string outputString = proc.StandardOutput.ReadToEnd();
                // The parameterless WaitForExit also waits for the asynchronous error reading to
                // finish, so errorBuilder is complete when it is read below.
                proc.WaitForExit();
                if (!string.IsNullOrEmpty(outputString))
                {
                    Log.Detailed.LogInformation(outputString);
                }

                string errorString = errorBuilder.ToString();
                if (!string.IsNullOrEmpty(errorString))
                {
                    Log.Detailed.LogInformation(errorString);
                }

                int exitCode = proc.ExitCode;

                Log.Detailed.LogInformation(string.Format("ExitCode = {0}", exitCode));

                proc.Close();
                // Exit code -3 is reported as UserCancelled and 0 as Success. Every other code is
                // reported as Fail.
                switch (exitCode)
                {
                    case -3:
                        return ExitcodeStatus.UserCancelled;
                    case 0:
                        return ExitcodeStatus.Success;
                    default:
                        return ExitcodeStatus.Fail;
                }
            }
            catch (Exception excp)
            {
                // A failure to start the process or to read its output is logged and reported as
                // Fail.
                Log.Detailed.HandleException(excp);
                Log.Detailed.LogInformation("Exception thrwon while uninstalling  - ", excp.Message);
                return ExitcodeStatus.Fail;
            }
        }
        /// <summary>
        /// Maps a language switch produced by GetLanguageID to the switch form used for one
        /// component. For example, '/L1031' gives '/L0x0007'. An unlisted input keeps the initial
        /// '/L0x009', the same value used for '/L1033' and '/L2052'.
        /// </summary>
        private string GetCodesysV23MatchedLanguage(string installerLangId)
        {
            string CODESYSV23_SUPPORT_LANGUAGE = "/L0x009";
            switch (installerLangId)
            {
                case "/L1033":
                    CODESYSV23_SUPPORT_LANGUAGE = "/L0x009";
                    break;
                case "/L1031":
                    CODESYSV23_SUPPORT_LANGUAGE = "/L0x0007";
                    break;
                case "/L1036":
                    CODESYSV23_SUPPORT_LANGUAGE = "/L0x040c";
                    break;
                case "/L1034":
                    CODESYSV23_SUPPORT_LANGUAGE = "/L0x0416";
                    break;
                case "/L2052":
                    CODESYSV23_SUPPORT_LANGUAGE = "/L0x009";
                    break;
            }
            return CODESYSV23_SUPPORT_LANGUAGE;
        }

        /// <summary>
        /// Gets the download and installation data of the component. If the component has no download element,
        /// the data is taken from the version description.
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            SetupComponent setupComponent = null;
            // Without a Download element, the data comes from the matching component in the
            // version description file. Only the first result is used. A missing result, or one
            // that is not a SetupComponent, leaves empty strings and zero sizes.
            if (_componentXml.Download == null)
            {
                var aComponentResult = _versionChecker.GetComponentXmlObject(_componentXml.General.ID,
                                                                         _componentXml.General.Version,
                                                                         InstallerDataMgr.Instance
                                                                                         .DABVersionDescriptionFilePath);
                if (aComponentResult != null && aComponentResult.Count > 0)
                {
                    setupComponent = aComponentResult[0].CompXmlObject as SetupComponent;
                }

                DownloadComponentLink = (setupComponent != null
                                         && setupComponent.Download != null)
                                            ? setupComponent.Download.FileURL
                                            : string.Empty;
                DownloadComponentName = (setupComponent != null
                                         && setupComponent.Download != null)
                                            ? setupComponent.Download.FileName
                                            : string.Empty;
                DownloadComponentHashKey = (setupComponent != null
                                            && setupComponent.Download != null)
                                               ? setupComponent.Download.FileHash
                                               : string.Empty;
                DownloadComponentSize = (setupComponent != null
                                         && setupComponent.Download != null)
                                            ? setupComponent.Download.FileSize
                                            : 0;
                InstallationSize = (setupComponent != null
                                    && setupComponent.Setup_Install != null)
                                       ? setupComponent.Setup_Install.FileSize
                                       : 0;
                return;
            }
            // Download is non-null here because of the early return above. An empty URL or name
            // becomes string.Empty; other values are copied unchanged.
            DownloadComponentLink = _componentXml.Download != null && string.IsNullOrEmpty(_componentXml.Download.FileURL) ? string.Empty : _componentXml.Download.FileURL;
            DownloadComponentName = _componentXml.Download != null && string.IsNullOrEmpty(_componentXml.Download.FileName) ? string.Empty : _componentXml.Download.FileName;
            DownloadComponentHashKey = string.IsNullOrEmpty(_componentXml.Download.FileHash) ? string.Empty : _componentXml.Download.FileHash;
            DownloadComponentSize = _componentXml.Download.FileSize != 0 ? _componentXml.Download.FileSize : 0;
            // The installation size is zero when the component has no Setup_Install element.
            InstallationSize = _componentXml.Setup_Install != null ? _componentXml.Setup_Install.FileSize : 0;
        }

        private void GetComponentInstallStatus()
        {
            // Installed and NewerVersionInstalled count as AlreadyInstalled. Every other status,
            // including OlderVersionInstalled, gives None. A null result leaves _installStatus at
            // its default value.
            var aResult = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

            if (aResult != null)
            {
                _installStatus = (aResult.CompInstallStatus == ComponentInstalledStatus.Installed ||
                                  aResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled)
                                     ? InstallStatus.AlreadyInstalled : InstallStatus.None;
            }
        }

        private string GetLanguageID(string inputCulture)
        {
            string LocaleID = string.Empty;
            // The whole culture name is matched exactly, so neutral names match and specific ones
            // do not. 'de' gives '/L1031', while 'de-DE' falls to the default '/L1033'.
            switch (inputCulture)
            {
                case CULTURETEXTENGLISH:
                    LocaleID = "/L1033";
                    break;
                case CULTURETEXTGERMAN:
                    LocaleID = "/L1031";
                    break;
                case CULTURETEXTFRENCH:
                    LocaleID = "/L1036";
                    break;
                case CULTURETEXTSPANISH:
                    LocaleID = "/L1034";
                    break;
                case CULTURETEXTCHINESE:
                    LocaleID = "/L2052";
                    break;
                default:
                    LocaleID = "/L1033";
                    break;
            }
            return LocaleID;
        }

        private string GetRegValues(string path, string Key)
        {
            // Reads a value under HKLM and returns it trimmed. The chained calls throw when the
            // subkey or the value is missing, so the caller's exception handling decides the
            // outcome.
            string Result = Registry.LocalMachine.OpenSubKey(path).GetValue(Key).ToString().Trim();
            if (Result != string.Empty)
            {
                return Result;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the repair string based on the product ID by opening the application subKey
        /// </summary>
        /// <param name="ProductKey"></param>
        /// <returns>Repair command as a string</returns>
        private string GetRepairString(string ProductKey)
        {

            // Builds the command that Repair runs for an installed product key, and sets
            // InstalledPath as a side effect. The values are tried in the order
            // QuietUninstallString, ModifyPath, UninstallString. A missing subkey, or a subkey
            // with none of these values, gives an empty string.
            StringBuilder repairString = new StringBuilder();
            string registryRoot = UNINSTALREGISTRYROOT;
            try
            {


                // The root is switched to the Wow6432Node variant on any 64-bit operating system.
                if (Environment.Is64BitOperatingSystem)
                {
                    registryRoot = UNINSTALREGISTRYROOT64;
                }


                // This call throws when the root key cannot be opened, and the catch then returns
                // an empty string before any product subkey is tried.
                Registry.LocalMachine.OpenSubKey(registryRoot).GetSubKeyNames();
                _unInstallRegistryRootKey = null;
                // The prefixed subkey, such as 'InstallShield_{X}', is tried first and the bare
                // key second. Whichever opens first supplies every value read below.
                _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, INSTLSHILDPRDCTKEYPREFIX + ProductKey));
                if (_unInstallRegistryRootKey == null)
                {
                    _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, ProductKey));
                }
                if (_unInstallRegistryRootKey != null)
                {
                    // InstalledPath is set only when InstallLocation exists. Repair later reads it
                    // to locate response files.
                    object objVal = _unInstallRegistryRootKey.GetValue(INSTALLPATH);
                    if (objVal != null)
                    {
                        InstalledPath = objVal.ToString().Trim();
                    }
                    // When a quiet uninstall string is present, it is returned unchanged as the
                    // repair command.
                    if (_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        //Remove the NoModify value string if the string "/X" is not set for uninstall property
                        if (Equals(_unInstallRegistryRootKey.GetValue("NoModify"), 1))
                        {
                            repairString.Clear();
                        }
                        repairString.Append(_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString());

                    }
                    else if (_unInstallRegistryRootKey.GetValue(MODIFYSTRINGKEY) != null)
                    {
                        repairString.Clear();
                        // RegistryKey.ToString gives the full key name, so this test is true only
                        // when the prefixed lookup succeeded. In that case UninstallString is
                        // used, with '/I' changed to '/X'.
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

                            // For other keys, the ModifyPath value becomes a repair command: every
                            // '/I' or '/X' becomes '/f '. For example, 'MsiExec.exe /I{X}' becomes
                            // 'MsiExec.exe /f {X} /quiet' once the quiet switch is appended below.
                            repairString.Append(_unInstallRegistryRootKey.GetValue(MODIFYSTRINGKEY).ToString());
                            if (repairString.ToString().Contains("/I"))
                            {
                                repairString = repairString.Replace("/I", "/f ");
                            }
                            if (repairString.ToString().Contains("/X"))
                            {
                                repairString = repairString.Replace("/X", "/f ");
                            }
                            // StartsWith is case-sensitive, so ' /quiet' is added only when the
                            // string begins exactly with 'MsiExec.exe'.
                            if (repairString.ToString().StartsWith("MsiExec.exe"))
                            {
                                repairString.Append(" /quiet");
                            }
                        }
                    }
                    else if (_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        // This is the fallback when only UninstallString exists. Every '/I'
                        // becomes '/X', the msiexec uninstall switch.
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
            catch (Exception excp)
            {
                // Any registry or conversion error is logged and gives an empty command, which
                // Repair treats as having no registry command.
                Log.Detailed.HandleException(excp);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the Uninstall string based on the product ID by opening the application subKey
        /// </summary>
        /// <param name="ProductKey"></param>
        /// <returns>Uninstall COmmand as a string</returns>
        private string GetUninstallString(string ProductKey)
        {

            // Looks up the uninstall command for a product key under the same roots, and with the
            // same prefixed-then-bare subkey order, as GetRepairString. It also fills
            // InstalledPath from InstallLocation.
            string uninstallString = string.Empty;
            string registryRoot = UNINSTALREGISTRYROOT;
            try
            {

                if (Environment.Is64BitOperatingSystem)
                {
                    registryRoot = UNINSTALREGISTRYROOT64;
                }
                _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, INSTLSHILDPRDCTKEYPREFIX + ProductKey));
                if (_unInstallRegistryRootKey == null)
                {
                    _unInstallRegistryRootKey = Registry.LocalMachine.OpenSubKey(Path.Combine(registryRoot, ProductKey));
                }

                if (_unInstallRegistryRootKey != null)
                {
                    object objVal = _unInstallRegistryRootKey.GetValue(INSTALLPATH);
                    if (objVal != null)
                    {
                        InstalledPath = objVal.ToString().Trim();
                    }
                    // QuietUninstallString takes precedence over UninstallString. A subkey with
                    // neither value gives an empty string.
                    if (_unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = _unInstallRegistryRootKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString();
                    }
                    else if (_unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = _unInstallRegistryRootKey.GetValue(UNINSTALLSTRINGKEY).ToString();
                        // Every '/I' is turned into '/X', so 'MsiExec.exe /I{X}' becomes
                        // 'MsiExec.exe /X{X}'. This replacement applies only to UninstallString.
                        if (uninstallString.Contains("/I"))
                            uninstallString = uninstallString.Replace("/I", "/X");
                    }

                }
                return uninstallString;
            }
            catch (Exception excp)
            {
                // An exception gives an empty string, which Uninstall treats as having no command
                // to run.
                Log.Detailed.HandleException(excp);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the uninstall command string on the basis of the product key specified in the description xml
        /// </summary>
        /// <returns>Uninstall command if the input productkey specified in the description or else default either
        /// <Setup_InstallCheck> or <Setup_Uninstall> Elements</returns>
        string GetUninstallCommandFromProductKey()
        {

            // The product key comes from Setup_Uninstall first and from the install-check tool
            // second. Blank or whitespace keys are skipped.
            string productKey = string.Empty;
            string uninstallCommand = string.Empty;
            if (_componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.ProductKey))
            {
                productKey = _componentXml.Setup_Uninstall.ProductKey;
            }
            else if (_componentXml.Setup_InstallCheck.Tool != null && !string.IsNullOrWhiteSpace(_componentXml.Setup_InstallCheck.Tool.ProductKey))
            {
                productKey = _componentXml.Setup_InstallCheck.Tool.ProductKey;
            }

            if (!string.IsNullOrWhiteSpace(productKey))
            {

                // A key starting with '#' is a registry reference resolved by
                // ResolveDynamicProductKey. A reference with fewer than two parts resolves to an
                // empty key, which is still passed to GetUninstallString.
                if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                {
                    productKey = ResolveDynamicProductKey(productKey);
                }
                // The key is trimmed only after resolution, so a '#' reference must start exactly
                // with '#' to be recognized.
                productKey = productKey.Trim();
                Log.Detailed.LogInformation("Getting Uninstall string for '" + productKey + "'");

                uninstallCommand = GetUninstallString(productKey);
                // For this one fixed product key, the filter text is removed from the command, and
                // the command as it was before removal is logged.
                if (productKey.Equals("{D46F403D-07B9-48A5-AA70-6D1B40312A8A}"))
                {
                    Log.Detailed.LogInformation("Uninstall command before modification for Zenon '" + uninstallCommand + "'");
                    uninstallCommand = uninstallCommand.Replace(Zenon_UninstallString_Filter, string.Empty);
                }
            }
            else
            {
                // Without any product key the result is empty, and Uninstall then runs no command.
                Log.Detailed.LogCriticalWithoutException("<Setup_Uninstall> element is empty and not ProductKey specified in <Setup_InstallCheck>.");
            }
            return uninstallCommand;
        }

        /// <summary>
        /// Logic to decide whether uninstall is required or not
        /// </summary>
        /// <returns>Boolean value depending on whether uninstall is required or not</returns>
        private bool IsUninstallRequired()
        {
            // Uninstall is needed when the install-check tool has a product key, or when
            // Setup_Uninstall has a product key or an uninstaller location. It is skipped only
            // when all three are blank.
            if ((_componentXml.Setup_InstallCheck.Tool == null || string.IsNullOrWhiteSpace(_componentXml.Setup_InstallCheck.Tool.ProductKey)) //For PC Components
                && (_componentXml.Setup_Uninstall == null || (string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.ProductKey) && string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.UninstallerLocation)))) //For Production Components
            {
                return false;
            }
            return true;
        }

        private string ResolveDynamicProductKey(string pathAndKeyString)
        {
            string productKey;
            // The expected form is '#path;#valueName'. For example, '#Vendor\App;#ProductCode'
            // splits into two parts, each trimmed of spaces and '#'. The value 'ProductCode' is
            // then read from HKLM\SOFTWARE\Wow6432Node\Vendor\App on a 64-bit system, or from
            // HKLM\SOFTWARE\Vendor\App otherwise. Parts after the second are ignored.
            string[] registryPathAndSubKey = pathAndKeyString.Split(DYNAMICPRODUCTKEYPATHKEYDELIMITER.ToCharArray());
            // A string without ';' gives one part and resolves to an empty key.
            if (registryPathAndSubKey.Count() < 2)
            {
                return String.Empty;
            }
            if (Environment.Is64BitOperatingSystem)
            {
                Log.Detailed.LogInformation(LogMsgSearchInRegKey + registryPathAndSubKey[1].Trim().Trim('#') + " in SOFTWARE\\Wow6432Node\\" + registryPathAndSubKey[0].Trim().Trim('#'));
                productKey = GetRegValues(Path.Combine("SOFTWARE", "Wow6432Node", registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
            }
            else
            {
                Log.Detailed.LogInformation(LogMsgSearchInRegKey + registryPathAndSubKey[1].Trim().Trim('#') + " in SOFTWARE\\" + registryPathAndSubKey[0].Trim().Trim('#'));
                productKey = GetRegValues(Path.Combine("SOFTWARE", registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
            }
            return productKey;
        }

        private string ResolveSetupArguments(string setUpLocation, string argument)
        {
            string[] arguments = !string.IsNullOrEmpty(argument) ? argument.Split(' ') : null;
            StringBuilder res = new StringBuilder(string.Empty);
            bool pathResolved = false;

            foreach (string arg in arguments)
            {
                pathResolved = false;
                // A token starting with '/f' but shorter than three characters makes Substring
                // throw, and Install's catch turns that into InstallationFail.
                if (arg.StartsWith("-f") || arg.StartsWith("/f"))
                {
                    // Characters reported by Path.GetInvalidPathChars are trimmed from both ends
                    // of the file name before the rooted test.
                    string fileName = arg.Substring(3).Trim(Path.GetInvalidPathChars());
                    if (!Path.IsPathRooted(fileName))
                    {
                        res.Append(arg.Substring(0, 3));
                        // With a description file path, the file is resolved against that file's
                        // folder and quoted. Otherwise it is resolved against the setup folder and
                        // left unquoted. Rooted paths keep the original token.
                        if (!string.IsNullOrEmpty(this._descriptionFilePath))
                        {
                            res.Append("\"");
                            res.Append(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this._descriptionFilePath), fileName)));
                            res.Append("\"");
                        }
                        else
                        {
                            res.Append(Path.GetFullPath(Path.Combine(setUpLocation, fileName)));
                        }
                        pathResolved = true;
                    }
                }
                if (!pathResolved)
                {
                    res.Append(arg);
                }
                res.Append(' ');
            }
            return res.ToString();
        }

        private void WriteStatusMessage(StatusMessageResult result, string additionalMsg = "")
        {
            // Composes StatusMessage as the result word, the quoted caller name, then the quoted
            // component name, Id and Version. The tool key and version follow when a tool is
            // configured, and the message ends with '. ' and the extra text.
            StringBuilder statusMessage = new StringBuilder();

            switch (result)
            {
                case StatusMessageResult.Fail:
                    statusMessage.Append("Failed ");
                    break;
                case StatusMessageResult.Success:
                    statusMessage.Append("Successfully ");
                    break;
            }
            // Frame 1 is the method that called WriteStatusMessage, so the message names Install,
            // Uninstall or another caller without it being passed in.
            StackFrame[] stackFrame = new StackTrace().GetFrames();
            if (stackFrame.Length > 1)
            {
                statusMessage.Append("'" + stackFrame[1].GetMethod().Name + "' ");
            }

            statusMessage.Append(string.Format("'{0}', Id: {1}, Version: {2}", _name, Id, Version));

            // Braces are trimmed from the tool product key only for this message.
            if (_componentXml.Setup_InstallCheck.Tool != null)
            {
                statusMessage.Append(
                    ", ProductKey: "
                    + _componentXml.Setup_InstallCheck.Tool.ProductKey.Trim('{', '}')
                    + ", Version: "
                    + _componentXml.Setup_InstallCheck.Tool.Version);
            }
            statusMessage.Append(". " + additionalMsg);
            StatusMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture, statusMessage.ToString());
        }
        #region InstallerComponentBase Members



        public InstallStatus Install()
        {

            // _installStatus starts at None for each call. Returns that do not assign it, such as
            // the user abort, leave it at None.
            _installStatus = InstallStatus.None;
            try
            {
                StringBuilder strb = new StringBuilder();
                strb.AppendLine();
                strb.AppendLine();
                strb.Append(string.Format("Installing component (SetupComponent) '{0}', Id: {1}, Version: {2}", _name, Id, Version));
                if (_componentXml.Setup_InstallCheck.Tool != null)
                {
                    strb.Append(Environment.NewLine);
                    strb.Append("...Installing tool '" + _componentXml.Setup_InstallCheck.Tool.Name + "', ProductKey: '" + _componentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" + _componentXml.Setup_InstallCheck.Tool.Version + "'");
                }
                Log.Detailed.LogInformation(strb.ToString());
                bool isUserAbortedCurrentInstallation = false;
                // If another instance of the configured application is running, the user is asked
                // what to do. Choosing to abort ends the install with InstallationFail before
                // anything runs.
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current uninstallation.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Uninstalling component!");
                    return InstallStatus.InstallationFail;
                }

                Log.Detailed.LogInformation("Checking Component is installed...");

                // This first check decides whether to skip, proceed, or uninstall first. Its
                // result is reused below to choose between the update and the normal argument
                // sets.
                var chkInstallStatus = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                                _componentXml.General.Version,
                                                                                InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                if (chkInstallStatus != null)
                {
                    switch (chkInstallStatus.CompInstallStatus)
                    {
                        // Installed and NewerVersionInstalled both skip the setup and return
                        // AlreadyInstalled.
                        case ComponentInstalledStatus.NewerVersionInstalled:
                        case ComponentInstalledStatus.Installed:
                            if (_componentXml.Setup_InstallCheck.Tool != null)
                            {
                                Log.Detailed.LogInformation(string.Format("... component already installed, ProductKey: {0}, Version: {1}.", chkInstallStatus.GetCompInstallData.CompInstalledProductKey, chkInstallStatus.GetCompInstallData.CompInstalledProductVersion));
                            }
                            else
                            {
                                Log.Detailed.LogInformation("... component already installed.");
                            }
                            _installStatus = InstallStatus.AlreadyInstalled;
                            return _installStatus;
                        // Invalid check information does not stop the install; the setup runs as
                        // it would for a component that is not installed.
                        case ComponentInstalledStatus.InvalidVersionCheckInfo:
                            Log.Detailed.LogInformation("... invalid version check information.");
                            break;
                        // For this one fixed component ID, an older installed version is first
                        // removed through this object's own Uninstall. Only UninstallationFail
                        // stops the install.
                        case ComponentInstalledStatus.OlderVersionInstalled:
                            //Special order of installation - Uninstall currently installed SAP and then install it.
                            if (Guid.Parse(_componentXml.General.ID) == Guid.Parse("A1FC4087-766A-4EE4-9CFE-71F0EF065CE3"))
                            {
                                Log.Detailed.LogInformation("Uninstalling installation manager before install.");

                                //Function to Uninstall Installation Manager
                                if (Uninstall() == InstallStatus.UninstallationFail)
                                {
                                    Log.Detailed.LogInformation("Failed uninstalling installation manager before install.");
                                    return InstallStatus.InstallationFail;
                                }
                                Log.Detailed.LogInformation("Uninstalling installation manager before install is success");
                            }
                            break;
                    }
                }

                // Dependencies are processed before the setup file is located.
                // DependencyInstallationFail, PrerequisiteNotInstalled and FilesInstallationFail
                // stop the install, and that same status is stored in _installStatus.
                var depInstallStatus = CheckDependenciesAndInstall(_componentXml.General.Dependency);

                //If one of the dependency installation fails then the component installation fails
                if (depInstallStatus.InstallationStatus == InstallStatus.DependencyInstallationFail
                    || depInstallStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled
                    || depInstallStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Installation of dependencies failed. Installation failed." + Environment.NewLine);
                    return _installStatus = depInstallStatus.InstallationStatus;
                }

                // The setup file lives under the extracted packages path, in a folder named after
                // the download file without its extension. For example, download 'Tool.zip', setup
                // location 'Setup' and file 'a.exe' give
                // '<PackagesExtractedScopePath>\Tool\Setup\a.exe'.
                string installerFile = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName), _componentXml.Setup_Install.SetupLocation, _componentXml.Setup_Install.FileName);
                if (!File.Exists(installerFile))
                {
                    WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogErrorWithoutException("\t SetUp File name at " + installerFile + " mentioned in component description does not exist!");
                    return _installStatus = InstallStatus.InstallationFail;
                }

                ProcessStartInfo procInfo;

                // An MSI runs through msiexec.exe with '/i' and the quoted file path already
                // placed in Arguments. Other setups are started directly with empty arguments.
                if (IsMsi)
                {
                    procInfo = new ProcessStartInfo("msiexec.exe", "/i \"" + installerFile + "\" ");
                }
                else
                {
                    procInfo = new ProcessStartInfo(installerFile);
                    procInfo.Arguments = string.Empty;
                }
                // UseShellExecute has to be false for the environment variables set below to reach
                // the setup process.
                procInfo.CreateNoWindow = _componentXml.Setup_Install.CreateNoWindow;
                procInfo.UseShellExecute = false;

                //Add environment variables
                procInfo.EnvironmentVariables.Add(Constants.ProductName, Utility.GetValueFromAppSettings(Constants.ProductName));

                // When a different version is installed and an update argument set exists, the
                // update arguments are used instead of the normal ones. Either set is appended to
                // the start value.
                if (chkInstallStatus != null &&
                    chkInstallStatus.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled &&
                    !string.IsNullOrEmpty(_componentXml.Setup_Install.Arguments_Update))
                {
                    procInfo.Arguments += ResolveSetupArguments(Path.GetDirectoryName(installerFile), _componentXml.Setup_Install.Arguments_Update);
                }
                else if (!string.IsNullOrEmpty(_componentXml.Setup_Install.Arguments))
                {
                    procInfo.Arguments += ResolveSetupArguments(Path.GetDirectoryName(installerFile), _componentXml.Setup_Install.Arguments);
                }
                // This is computed before the per-ID adjustments, so it reflects the configured
                // arguments or, for an MSI, the '/i' part that is always present. It decides
                // whether a failure triggers the UI-mode relaunch.
                bool isSilentFlgPresent = !string.IsNullOrEmpty(procInfo.Arguments) ? true : false;
                // The language switch comes from the current thread's UI culture; for example,
                // 'fr' gives '/L1036'.
                string installerLangId = GetLanguageID(Thread.CurrentThread.CurrentUICulture.ToString());
                // ID matching here uses Contains on General.ID. The branches are exclusive, so a
                // special ID never gets the generic language switch of the last branch. For this
                // ID, GetCodesysV23MatchedLanguage maps the switch, and the result replaces all
                // arguments when none are set or after a relaunch.
                if (_componentXml.General.ID.Contains("{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}"))
                {
                    string codesysV23Language = GetCodesysV23MatchedLanguage(installerLangId);
                    procInfo.Arguments = (string.IsNullOrEmpty(procInfo.Arguments) || _isReLaunchedinUiMode) ? codesysV23Language : procInfo.Arguments + " " + codesysV23Language;
                }
                else if (_componentXml.General.ID.Contains("{465C3DD9-2EF6-44CB-B0FC-C6F0A5861341}"))
                {
                    // For this ID, a relaunch drops all arguments and starts the setup with none.
                    procInfo.Arguments =  _isReLaunchedinUiMode ? string.Empty : procInfo.Arguments;
                }
                else if (_componentXml.General.ID.Contains("{063657E4-F602-4613-8F15-9618C1BB0F4E}"))
                {
                    //Framework 4.5.2 is being installed silently by passing the argument /q
                    //Hence the parameter of the UI mode log us empty
                    procInfo.Arguments = string.Empty;
                }
                else if (_componentXml.General.ID.Contains("{71A493F2-48D6-48FF-8311-D35EE144E7AD}"))
                {
                    // For this ID, an extra environment variable is added only when the inherited
                    // environment does not already define it.
                    if (!procInfo.EnvironmentVariables.ContainsKey("CD_OEM"))
                    {
                        procInfo.EnvironmentVariables.Add("CD_OEM", "DRAVEVIO");
                    }
                }
                else if (!IsMsi)
                {
                    // For other non-MSI setups, the language switch is appended after a space. It
                    // is used alone when there are no arguments or after a relaunch, so configured
                    // '/s' gives '/s  /L1033' on the first run and '/L1033' on the relaunch.
                    procInfo.Arguments = (string.IsNullOrEmpty(procInfo.Arguments) || _isReLaunchedinUiMode) ? installerLangId : procInfo.Arguments + " " + installerLangId;
                }

                string logstring = !string.IsNullOrEmpty(procInfo.Arguments) ? " with arguments: " + procInfo.Arguments : string.Empty;
                if (IsMsi)
                {
                    Log.Detailed.LogInformation("Calling the Setup Installer: msiexec.exe" + logstring);
                }
                else
                {
                    Log.Detailed.LogInformation("Calling the Setup Installer: " + installerFile + logstring);
                }
                // The installer runs synchronously with no output redirected; only its exit code
                // is used.
                Process proc = Process.Start(procInfo);
                proc.WaitForExit();
                int processStatus = proc.ExitCode;
                proc.Close();
                // A non-zero exit code is judged by the code alone, without a new install check.
                if (processStatus != 0)
                {
                    Log.Detailed.LogErrorWithoutException(string.Format("\t Exit Code of the Installer is : {0}", processStatus));
                    // A reboot-required code counts as success and is returned without a new
                    // install check or a relaunch.
                    if (processStatus == InstallStatusInfo.ERROR_SUCCESS_REBOOT_REQUIRED)
                    {
                        WriteStatusMessage(StatusMessageResult.Success, "Reboot is required.");
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return _installStatus = InstallStatus.InstallationSuccessRebootRequired;
                    }
                    // Both reboot-initiated codes are reported as plain InstallationSuccess.
                    if ( processStatus == InstallStatusInfo.ERROR_SUCCESS_REBOOT_INITIATED || processStatus == InstallStatusInfo.ERROR_UNKNOWN_EXITCODE__REBOOT_INITIATED )
                    {
                        WriteStatusMessage(StatusMessageResult.Success, "Automatic reboot is initiated.");
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return _installStatus = InstallStatus.InstallationSuccess;
                    }
                    // An MSI failure logs a hint to look up the exit code; other setups log the
                    // composed status message. Both then fall through to the relaunch test.
                    if (IsMsi)
                    {
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + string.Format("Please go to https://msdn.microsoft.com/en-us/library/windows/desktop/aa376931%28v=vs.85%29.aspx and check out exit code {0}.", processStatus) + Environment.NewLine);
                        _installStatus = InstallStatus.InstallationFail;
                    }
                    else
                    {
                        WriteStatusMessage(StatusMessageResult.Fail);
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                        _installStatus = InstallStatus.InstallationFail;
                    }
                }
                else
                {
                    // Call install Check again to Check the Status
                    Log.Detailed.LogInformation(string.Format("Exit Code of the Installer is : {0}. Running 'Install_Check' again.", processStatus));
                    // After exit code zero, the result is taken from a fresh install check rather
                    // than from the code.
                    chkInstallStatus = null;
                    chkInstallStatus = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                                _componentXml.General.Version,
                                                                                InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                    if (chkInstallStatus != null)
                    {
                        // InvalidVersionCheckInfo after a zero exit code is accepted as success. The
                        // same value in the next test can therefore never be reached.
                        if ((ComponentInstalledStatus.Installed == chkInstallStatus.CompInstallStatus) || (ComponentInstalledStatus.InvalidVersionCheckInfo == chkInstallStatus.CompInstallStatus))
                        {
                            Log.Detailed.LogInformation(Environment.NewLine + "Successfully Installed component." + Environment.NewLine);
                            return _installStatus = InstallStatus.InstallationSuccess;
                        }
                        else if ((ComponentInstalledStatus.NotInstalled == chkInstallStatus.CompInstallStatus) || (ComponentInstalledStatus.InvalidVersionCheckInfo == chkInstallStatus.CompInstallStatus))
                        {
                            // NotInstalled after a zero exit code means the setup exited cleanly
                            // without installing, so the result is a failure.
                            Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                            _installStatus = InstallStatus.InstallationFail;
                        }
                        else
                        {
                            // Any other status, such as OlderVersionInstalled or
                            // NewerVersionInstalled, also counts as a failure.
                            Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed to determine if component was installed successfully." + Environment.NewLine);
                            _installStatus = InstallStatus.InstallationFail;
                        }
                    }
                    else
                    {
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                        _installStatus = InstallStatus.InstallationFail;
                    }
                }
                // One relaunch is allowed. A failure with arguments present sets the flag and
                // calls Install again, and that call's result replaces this one. The second call
                // sees the flag and skips this branch.
                if (_installStatus == InstallStatus.InstallationFail && isSilentFlgPresent && !_isReLaunchedinUiMode) 
                {
                    WriteStatusMessage(StatusMessageResult.Fail, "Using silent arguments. Relaunching the set up again in UI Mode.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                    _isReLaunchedinUiMode = true;
                    return _installStatus = Install();
                }
                // Every path that reaches this point has already set InstallationFail.
                return _installStatus = InstallStatus.InstallationFail;
            }
            catch (Exception exp)
            {
                // Exceptions from file lookup, argument resolution or process start give
                // InstallationFail, and no relaunch is attempted.
                Log.Detailed.HandleException(exp);
                Log.Detailed.LogCritical(exp, Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                _installStatus = InstallStatus.InstallationFail;
            }
            return _installStatus;
        }

        /// <summary>
        /// Function to repair already installed component if a valid uninstall string is found in the respective
        /// registry location. If not found try a normal uninstall which in turn will lead to uninstall and re-installation.
        /// </summary>
        /// <returns>InstallStatus depending on the result of the repair</returns>
        public InstallStatus Repair()
        {
            try
            {
                // Repair works in three stages: build a registry command from the tool product
                // key, choose extra arguments from Setup_Uninstall, then run the command and check
                // again. Several paths hand over to Uninstall, and its status is returned as it
                // is.
                string productKey = string.Empty;
                string registryUninstallString = string.Empty;
                string uninstallCommandArgument = string.Empty;
                ExitcodeStatus exitstatus = ExitcodeStatus.Unknown;
                //If not installed then return success.
                IComponentResult installCheckResult = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                                                _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                // An older, newer or same installed version allows a repair. Any other status
                // skips to RepairSuccess at the end without running anything.
                if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled || installCheckResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || installCheckResult.CompInstallStatus == ComponentInstalledStatus.Installed)
                {

                    //Get the installer Product key
                    if (_componentXml.Setup_InstallCheck.Tool != null && _componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty)
                    {
                        productKey = _componentXml.Setup_InstallCheck.Tool.ProductKey;
                        productKey = _componentXml.Setup_InstallCheck.Tool.ProductKey;
                        // Unlike ResolveDynamicProductKey, this resolves a '#path;#valueName' key
                        // only under HKLM\SOFTWARE, with no Wow6432Node variant. A reference with
                        // fewer than two parts returns UninstallationFail.
                        if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                        {
                            string[] values = productKey.Split(new char[] { ';' });
                            if (values.Count() < 2)
                            {
                                Log.Detailed.LogInformation("Invalid Reg Locaion Specified to pick Product key: Uninstal will fail!");
                                return InstallStatus.UninstallationFail;
                            }
                            productKey = GetRegValues(Path.Combine("SOFTWARE", values[0].Trim().Trim('#')), values[1].Trim().Trim('#'));
                        }
                        // GetRepairString also sets InstalledPath, which the response-file test
                        // below reads, so it has to run first.
                        registryUninstallString = GetRepairString(productKey);

                    }

                    // Arguments are considered only when they are non-empty after newline removal
                    // and trimming.
                    if (_componentXml.Setup_Uninstall != null && _componentXml.Setup_Uninstall.Arguments != null && _componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim() != string.Empty)
                    {
                        //Check if the given argument is a response file
                        if (_componentXml.Setup_Uninstall.Arguments.Trim().Contains(ResponseFileExtension) && InstalledPath != string.Empty && File.Exists(Path.Combine(InstalledPath, _componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim())))
                        {
                            // An argument naming a response file found under InstalledPath becomes
                            // the switch /f1 followed by the quoted full path of that file.
                            uninstallCommandArgument = "/f1\"" + Path.Combine(InstalledPath, _componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim()) + "\"";
                        }
                        else
                        {
                            // Path.Combine with an empty first part leaves the argument unchanged,
                            // so the batch file is looked up relative to the working directory.
                            // When it exists, the whole repair is handled by Uninstall.
                            if (_componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim().Contains(BatchFileExtension) && File.Exists(Path.Combine(String.Empty, _componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim())))
                            {
                                return Uninstall();
                            }
                            else
                            {
                                //Below commands passed as regular argument - execute it now
                                //eg. uninstallCommandArgument = "/X {AC76BA86-7AD7-1033-7B44-AC0F074E4100} /quiet"
                                if (!registryUninstallString.StartsWith("MsiExec.exe"))
                                {
                                    // Plain arguments are appended only when the registry command
                                    // does not start with 'MsiExec.exe'. Line breaks are removed
                                    // and the text is trimmed.
                                    uninstallCommandArgument = " " + _componentXml.Setup_Uninstall.Arguments.Replace(Environment.NewLine, string.Empty).Trim();
                                }
                            }
                        }
                    }

                    // The cases are: the registry command with arguments; the registry command
                    // alone; or, with no registry command and an exactly matching installed
                    // version, a full Uninstall. With no command and an older or newer version,
                    // nothing runs and exitstatus stays Unknown.
                    if (registryUninstallString != string.Empty && uninstallCommandArgument != string.Empty)
                        exitstatus = ExecuteUninstallCommand(registryUninstallString + " " + uninstallCommandArgument, false);
                    else if (registryUninstallString != string.Empty)
                        exitstatus = ExecuteUninstallCommand(registryUninstallString, false);
                    else if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.Installed)
                        return Uninstall();

                    // Call install Check again to Check the Status
                    installCheckResult = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                                   _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                    // RepairSuccess needs both a successful exit and an exact installed version
                    // afterwards. Everything else, including an Unknown exit status, falls back to
                    // Uninstall and returns its result.
                    if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.Installed && exitstatus == ExitcodeStatus.Success)
                    {
                        return InstallStatus.RepairSuccess;
                    }
                    return Uninstall();

                }
                return InstallStatus.RepairSuccess;
            }
            catch (Exception excp)
            {
                // Exceptions, such as one caused by a null check result, give RepairFail.
                Log.Detailed.HandleException(excp);
                return InstallStatus.RepairFail;
            }
        }

        public InstallStatus Rollback()
        {
            // No rollback work is done; the success status is returned unconditionally.
            return InstallStatus.RollbackSuccess;
        }

        public InstallStatus Uninstall()
        {
            try
            {
                // Uninstall first skips when nothing identifies an uninstaller and asks about
                // running instances. It acts only when some version is installed: it picks a
                // command from UninstallerLocation or from the product key, runs it, and judges
                // the outcome from a new install check together with the exit status.
                StringBuilder strb = new StringBuilder();
                strb.AppendLine();
                strb.AppendLine();
                strb.Append(string.Format("Uninstalling component (SetupComponent) '{0}', Id: {1}, Version: {2}", _name, Id, Version));
                if (_componentXml.Setup_InstallCheck.Tool != null)
                {
                    strb.Append(Environment.NewLine);
                    strb.Append("...Uninstalling tool '" + _componentXml.Setup_InstallCheck.Tool.Name + "', ProductKey: '" + _componentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" + _componentXml.Setup_InstallCheck.Tool.Version + "'");
                }
                Log.Detailed.LogInformation(strb.ToString());

                // A component with no product key and no uninstaller location reports success
                // without touching the system.
                if (!IsUninstallRequired())
                {
                    WriteStatusMessage(StatusMessageResult.Success, "No uninstallation required.");
                    Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                    return InstallStatus.UninstallationSuccess;
                }

                bool isUserAbortedCurrentInstallation = false;
                Utility.ShowMsgIfInstanceIsRunning(string.Format(Properties.Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current uninstallation.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Uninstalling component!");
                    return InstallStatus.UninstallationFail;
                }

                bool forProductionScenario = false;
                string uninstallCommand = string.Empty;

                // The check result is used without a null test; a null result throws, and the
                // catch returns UninstallationFail.
                IComponentResult chkInstallStatus = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                            _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

                //For production scenarios, where uninstall string comes from some specified location
                Log.Detailed.LogInformation(string.Format("'CompInstallStatus' is {0}.", chkInstallStatus.CompInstallStatus));
                // When no version is installed, the method reports success at the end without
                // running anything.
                if (chkInstallStatus.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled || chkInstallStatus.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || chkInstallStatus.CompInstallStatus == ComponentInstalledStatus.Installed)
                {
                   // In following case, we need to do manual uninstall of CodeSys V3.5.x
                   //CoDeSys does not have uninstall mechanism for SP.1 and hence uninstall fails.
                    if (_componentXml.General.ID == "{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}")
                    {
                        // This ID is handled only by DoManualUninstallationOfCoDeSys, whose status
                        // is returned without a new install check.
                        return DoManualUninstallationOfCoDeSys();
                    }
                    // An uninstaller location selects the production path: that file is the
                    // command, and it is started directly rather than through cmd.exe.
                    if (_componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.UninstallerLocation))
                    {
                        forProductionScenario = true;

                        //Resolve path which has a environment variable
                        if (_componentXml.Setup_Uninstall.UninstallerLocation.Contains("%"))
                        {
                            // The resolved location is written back into the component XML object,
                            // so later calls see the expanded path.
                            _componentXml.Setup_Uninstall.UninstallerLocation = InstallerUtilities.ResolveEnvironmentVariablesInString(_componentXml.Setup_Uninstall.UninstallerLocation);
                        }

                        // When the uninstaller file is missing, no command is built. processResult
                        // then stays Unknown and the method ends with UninstallationFail.
                        if (File.Exists(_componentXml.Setup_Uninstall.UninstallerLocation.Trim()))
                        {
                            uninstallCommand = "\"" + _componentXml.Setup_Uninstall.UninstallerLocation.Trim() + "\"";
                        }
                    }
                    else //Required by Installation Managers and Tools.
                    {
                        // Without a location, the command comes from the registry through the
                        // product key and runs through cmd.exe.
                        uninstallCommand = GetUninstallCommandFromProductKey();
                    }
                    //For uninstall string with string replacement information from the description field.
                    string uninstallArgument = string.Empty;
                    if (_componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.Arguments))
                    {
                        // Only the span from the first '%' to the last '%' is expanded, so '
                        // /dir=%TEMP%\x' expands '%TEMP%'. With two variables, as in '%A%\%B%',
                        // the whole span, including the text between them, goes to the resolver at
                        // once.
                        uninstallArgument = " " + _componentXml.Setup_Uninstall.Arguments.Trim();
                        if (uninstallArgument.Contains("%"))
                        {
                            int EndIndex = uninstallArgument.LastIndexOf("%");
                            int StartIndex = uninstallArgument.IndexOf("%");
                            string argumentReplaceString = uninstallArgument.Substring(StartIndex, EndIndex + 1 - StartIndex);
                            string argumentReplacedString = InstallerUtilities.ResolveEnvironmentVariablesInString(argumentReplaceString);
                            uninstallArgument = uninstallArgument.Replace(argumentReplaceString, argumentReplacedString);
                        }
                    }

                    // Unknown remains when no command was found, and the final test counts that as
                    // failure.
                    var processResult = ExitcodeStatus.Unknown;
                    if (uninstallCommand != string.Empty)
                    {
                        // The argument already starts with a space. It goes through
                        // ExecuteUninstallCommand's params list, which adds another space after
                        // it.
                        if (!string.IsNullOrEmpty(uninstallArgument))
                        {
                            Log.Detailed.LogInformation("Start uninstallation command '" + uninstallCommand + "' with argument '" + uninstallArgument + "'");
                            processResult = ExecuteUninstallCommand(uninstallCommand, forProductionScenario, uninstallArgument);
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Start uninstallation command '" + uninstallCommand + "'");
                            processResult = ExecuteUninstallCommand(uninstallCommand, forProductionScenario);
                        }
                    }


                    //Handle the case for linaro toolchain.
                    if (processResult == ExitcodeStatus.UserCancelled)
                    {
                        // A cancelled uninstaller (exit code -3) is reported as
                        // UninstallationSuccess without a new install check.
                        Log.Detailed.LogInformation("User cancelled the setup.");
                        WriteStatusMessage(StatusMessageResult.Success);
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationSuccess;
                    }
                    else if (processResult == ExitcodeStatus.Success && _componentXml.General.ID.Equals("{8F6F8211-DD74-43AA-819D-C0B38C49C900}"))
                    {
                        // For this fixed ID, a successful uninstall is followed by removing the
                        // uninstaller's folder: its top-level files first, then the folder tree.
                        if (_componentXml.Setup_Uninstall != null && !string.IsNullOrEmpty(_componentXml.Setup_Uninstall.UninstallerLocation))
                        {
                            string parentFolder = Path.GetDirectoryName(_componentXml.Setup_Uninstall.UninstallerLocation);
                            if (Directory.Exists(parentFolder))
                            {
                                string[] files = Directory.GetFiles(parentFolder);
                                if (files != null && files.Count() > 0)
                                {
                                    foreach (string file in files)
                                    {
                                        // Only files at the top level are deleted here; the
                                        // folder is then deleted together with any subfolders
                                        // that remain.
                                        File.Delete(file);
                                    }
                                }

                                Directory.Delete(parentFolder, true);
                            }
                        }
                        //Remove the registry entries since its not considered in the uninstaller.
                        if (_componentXml.Setup_InstallCheck.RegistryEntry != null)
                        {
                            //Check whether OS is 64-bit
                            string registryPath = Environment.Is64BitOperatingSystem ? UNINSTALREGISTRYROOT64 : UNINSTALREGISTRYROOT;
                            //registry path key required to be deleted.

                            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath, true))
                            {
                                // The LinaroToolChainRegKey subkey is removed only when the
                                // install check has a RegistryEntry. The uninstall root is opened
                                // writable, which throws without write access to HKLM, and the
                                // catch then returns UninstallationFail.
                                if (key.OpenSubKey(LinaroToolChainRegKey) != null)
                                {
                                    key.DeleteSubKeyTree(LinaroToolChainRegKey);
                                }
                            }
                        }
                    }
                    Log.Detailed.LogInformation(string.Format("Exit Code of the Uninstaller is : {0}. Running 'Install_Check' again.", processResult));
                    // Call install Check again to Check the Status
                    chkInstallStatus = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID,
                                                                                _componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                    // Success requires both a Success exit status and NotInstalled afterwards. A
                    // successful exit that leaves the component still detected gives
                    // UninstallationFail.
                    if (chkInstallStatus.CompInstallStatus == ComponentInstalledStatus.NotInstalled && processResult == ExitcodeStatus.Success)
                    {
                        WriteStatusMessage(StatusMessageResult.Success);
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationSuccess;
                    }
                    WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                    return InstallStatus.UninstallationFail;
                }
                WriteStatusMessage(StatusMessageResult.Success);
                Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                return InstallStatus.UninstallationSuccess;
            }

            catch(Exception exp)
            {
                // Exceptions are logged as plain information and give UninstallationFail.
                Log.Detailed.LogInformation(exp.Message);
                return InstallStatus.UninstallationFail;
            }
        }
        /// <summary>
        /// Callers pass these values to WriteStatusMessage to choose the leading 'Failed ' or
        /// 'Successfully ' word.
        /// </summary>
        enum StatusMessageResult {Fail=0,Success };
        #endregion

        public void GetInstalledVersionForAdditionalPackage()
        {
            // Builds a version-checker ComponentInfo from this component's key files and tool
            // data, and stores the installed product version found in _compInstalledVersion.
            // Errors are only logged, leaving the cache unchanged.
            Dictionary<string, Tuple<string, string>> installLocAndFileversion = new Dictionary<string, Tuple<string, string>>();
            string filePath = string.Empty;
            try
            {
                if (_componentXml.Setup_InstallCheck.KeyFiles != null)
                {
                    foreach (KeyFile fileObj in _componentXml.Setup_InstallCheck.KeyFiles.ToList())
                    {
                        string fileVersion = fileObj.FileVersion;
                        // Without an installer product key, the file path is the destination
                        // folder, with %-variables resolved, followed directly by the file name.
                        if (string.IsNullOrEmpty(fileObj.DestinationInstallerProductKey))
                        {
                            filePath = fileObj.DestinationFolder;
                            if (filePath.Contains("%"))
                            {
                                filePath = InstallerUtilities.ResolveEnvironmentVariablesInString(fileObj.DestinationFolder);
                            }
                            // Path.Combine with one argument returns it unchanged, so the name is
                            // joined by plain concatenation and the folder text needs its own
                            // trailing separator. For example, 'C:\App\' and 'a.dll' give
                            // 'C:\App\a.dll'.
                            filePath = Path.Combine(filePath + fileObj.Name);
                        }
                        else
                        {
                            char[] delimiters = { Char.Parse("."), Char.Parse("\\") };
                            string folder = InstallerUtilities.GetInstallationFolderPath(fileObj.DestinationInstallerProductKey);
                            // With a product key, the installation folder of that product is
                            // looked up, and the destination folder, stripped of leading '.' and
                            // '\' characters, is appended to it. For example, folder 'C:\P\' with
                            // '.\bin\' and 'a.dll' gives 'C:\P\bin\a.dll'. A missing folder falls
                            // back to the destination folder plus the name.
                            filePath = (Directory.Exists(folder) && (! string.IsNullOrEmpty(folder))) ? Path.Combine(folder + fileObj.DestinationFolder.TrimStart(delimiters) + fileObj.Name) : fileObj.DestinationFolder + fileObj.Name;
                        }
                        // Entries are keyed by HashKey. A duplicate key makes Add throw, and the
                        // catch then skips the version lookup.
                        installLocAndFileversion.Add(fileObj.HashKey, new Tuple<string, string>(filePath, fileVersion));
                    }
                }
                if (_componentXml.Setup_InstallCheck.Tool != null)
                {
                    new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version,
                        _componentXml.Setup_InstallCheck.Tool.ProductKey,
                        _componentXml.Setup_InstallCheck.Tool.Version, installLocAndFileversion,
                        _componentXml.General.Name, _componentXml.General.Description, Installer.VersionChecker.ComponentType.AdditionalSetup);
                }
                else
                {
                    new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, string.Empty, string.Empty, installLocAndFileversion, _componentXml.General.Name, _componentXml.General.Description, Installer.VersionChecker.ComponentType.AdditionalSetup);
                }

                // This object carries the key files and, when a tool is configured, its product
                // key and version; it is the one passed to the version checker.
                var componentInfoObj = new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, _componentXml.Setup_InstallCheck.Tool != null ? _componentXml.Setup_InstallCheck.Tool.ProductKey : string.Empty,
                        _componentXml.Setup_InstallCheck.Tool != null ? _componentXml.Setup_InstallCheck.Tool.Version : string.Empty, installLocAndFileversion, _componentXml.General.Name, _componentXml.General.Description,
                        Installer.VersionChecker.ComponentType.AdditionalSetup);
                var componentInstalledStatus = _versionChecker.CheckIfComponentInstalled(componentInfoObj);

                // A null result leaves the cached version as it was.
                if (componentInstalledStatus != null)
                {
                    _compInstalledVersion = componentInstalledStatus.GetCompInstallData != null && componentInstalledStatus.GetCompInstallData.CompInstalledProductVersion != null ? componentInstalledStatus.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                }
            }
            catch (Exception excp)
            {
                Log.Detailed.LogInformation("Error while getting installed version of additional special set up package component. {0}", excp.Message);
            }
        }

        static string PanelBuilder_DisplayVersion = "DisplayVersion";
    }
}
