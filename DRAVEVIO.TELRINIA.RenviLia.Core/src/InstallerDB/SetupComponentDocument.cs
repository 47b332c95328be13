/*
 * Wraps one setup component from a package description and carries out its install, repair and
 * uninstall on Windows. The constructor resolves localized text and loads download data. When the
 * package file is present, it checks the file's hash and signature, then records whether the
 * version checker already sees the component installed. Install runs prechecks and dependencies,
 * applies the declared deletions, copies and registry changes, and starts the setup through
 * msiexec or cmd.exe with rewritten arguments. It then checks again and retries once in UI mode.
 * Uninstall and Repair take their commands from uninstall registry entries and repeat the version
 * check afterwards.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    [DebuggerDisplay("Type = {Type}, Name = {Name}, ID = {ID}, Version = {Version}")]
    internal partial class SetupComponentDocument : InstallerComponentBase, IInstallerComponent, IInstallerCbpComponent
    {
        #region Private Members

        /// <summary>
        /// Repair treats uninstall arguments that contain this extension as a batch file. When that
        /// file exists, looked up relative to the current directory, Repair runs no repair command
        /// and returns the result of Uninstall instead.
        /// </summary>
        private const string BatchFileExtension = ".bat";
        /// <summary>
        /// These culture names are compared exactly with the current UI culture's name in
        /// GetLanguageID. CultureInfo.ToString gives the full name, so a regional culture such as
        /// "de-DE" matches none of them and falls to the default /L1033. Only neutral names such as
        /// "de" match.
        /// </summary>
        private const string CULTURETEXTCHINESE = "zh-CHS";
        private const string CULTURETEXTENGLISH = "en";
        private const string CULTURETEXTFRENCH = "fr";
        private const string CULTURETEXTGERMAN = "de";
        private const string CULTURETEXTSPANISH = "es";
        private const string DYNAMICPRODUCTKEYPATHKEYDELIMITER = ";";
        /// <summary>
        /// A product key starting with this character is read as a registry reference of the form
        /// "#path;#valueName" instead of a literal key. Repair and
        /// GetUninstallCommandFromProductKey both test for it and resolve the reference before any
        /// uninstall-key lookup.
        /// </summary>
        private const string DYNAMICPRODUCTKEYSTARTCHAR = "#";
        /// <summary>
        /// Value name read from the product's uninstall registry key by
        /// GetInstallationLocationFromRegistry. Its text, with a trailing separator added, becomes
        /// InstalledPath.
        /// </summary>
        private const string INSTALLPATH = "InstallLocation";
        /// <summary>
        /// GetUnInstallRegistryKey tries the product key with this prefix before the bare key.
        /// GetRepairString takes a separate branch when the opened key's name contains the prefix,
        /// and there it uses UninstallString instead of ModifyPath.
        /// </summary>
        private const string INSTLSHILDPRDCTKEYPREFIX = "InstallShield_";
        private const string LogMsgSearchInRegKey = "searching in reg for key";
        /// <summary>
        /// Read only by GetRepairString. GetUninstallString skips this value and looks at
        /// QuietUninstallString and then UninstallString.
        /// </summary>
        private const string MODIFYSTRINGKEY = "ModifyPath";
        /// <summary>
        /// Multi-string value holding installed product IDs. GetUninstallCommandFromProductKey
        /// reads it under &lt;ProductKey&gt;\&lt;major.minor&gt; for two specific component IDs and
        /// picks the first listed ID whose DisplayVersion matches.
        /// </summary>
        private const string PBINSTALLEDVERSIONSATTRIBUTE = "Versions";
        private const string QUIETUNINSTALLSTRINGKEY = "QuietUninstallString";
        private const string ResponseFileExtension = ".iss";
        private const string UNINSTALLSTRINGKEY = "UninstallString";
        /// <summary>
        /// GetUnInstallRegistryKey uses the Wow6432Node root on a 64-bit operating system and the
        /// plain root otherwise. Each call searches only one of the two.
        /// </summary>
        private const string UNINSTALREGISTRYROOT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string UNINSTALREGISTRYROOT64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Argument placeholders replaced by ResolvePlaceHolderArguments. The debug-log marker is
        /// removed from the text but switches on _enableDebugLog. The two language markers become
        /// switches derived from the current UI culture.
        /// </summary>
        private const string PLACEHOLDER_ENABLE_DEBUG_LOG = "#ENABLE_DEBUG_LOG#";
        private const string PLACEHOLDER_LANGUAGE_ID = "#LANGUAGE_ID#";
        private const string PLACEHOLDER_CODESYS_LANG_ID = "#CODESYS_LANG_ID#";
        /// <summary>
        /// A key segment equal to this text is skipped by CreateRegistryEntryRoot, so it adds no
        /// subkey level below the SOFTWARE root.
        /// </summary>
        private const string LOCALMACHINE = "#LOCAL_MACHINE_SOFTWARE";
        private const string DEBUGLOG = "DebugLog";
        /// <summary>
        /// Replaced by InstalledPath, which comes from the InstallLocation value of the product's
        /// uninstall registry key.
        /// </summary>
        private const string INSTALL_LOCATION_FROM_REGISTRY = "#INSTALL_LOCATION_FROM_REGISTRY#";

        /// <summary>
        /// Parsed component description. Members read it without null checks. An instance made by
        /// the parameterless constructor therefore needs ComponentXml set before any other member
        /// is used, or those members throw.
        /// </summary>
        private SetupComponent _componentXml;
        private string _description;
        private string _descriptionFilePath;
        private Guid _id;
        /// <summary>
        /// Holds the outcome of the last Install call. Before any install it holds the
        /// constructor's AlreadyInstalled or default verdict. Uninstall and Repair do not change
        /// it; CompInstallStatus exposes it.
        /// </summary>
        private InstallStatus _installStatus;
        /// <summary>
        /// Install sets this to true just before its one UI-mode retry, and nothing in this class
        /// clears it. Later Install calls on the same instance therefore take the retry arguments,
        /// and RunComponentSpecialHandling and the language branch in Install see UI mode.
        /// </summary>
        private bool _isReLaunchedinUiMode;
        /// <summary>
        /// Cleared at the start of each Install and set by ResolvePlaceHolderArguments when it
        /// meets #ENABLE_DEBUG_LOG#. That method also runs on uninstall arguments and on folders to
        /// delete, so those can set the flag too. Only Install reads it.
        /// </summary>
        private bool _enableDebugLog;
        private string _name;
        private string _version;

        /// <summary>
        /// Chooses the "Failed " or "Successfully " prefix that WriteStatusMessage puts at the
        /// start of StatusMessage.
        /// </summary>
        private enum StatusMessageResult
        {
            Fail,
            Success
        }

        /// <summary>
        /// Cached result of GetLanguageID. It stays null until the first call computes it from the
        /// UI culture of the thread making that call.
        /// </summary>
        private string _languageID;
        /// <summary>
        /// Empty means no installed version is known yet. CompInstalledVersion fills it on demand,
        /// and GetInstalledVersionForAdditionalPackage overwrites it with a result based on key
        /// files.
        /// </summary>
        private string _compInstalledVersion = string.Empty;
        private ComponentType _compType = ComponentType.Setup;
        /// <summary>
        /// Fetched from the installer data singleton when the instance is created, before any
        /// constructor body runs. Every install check in this class goes through this same checker.
        /// </summary>
        private IVersionChecker1 _versionChecker = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
        /// <summary>
        /// Registry value name compared with the component's full version text when
        /// GetUninstallCommandFromProductKey searches the listed product IDs.
        /// </summary>
        private static string PanelBuilder_DisplayVersion = "DisplayVersion";

        #endregion

        #region PublicProperties s

        /// <summary>
        /// The order matters. ID, version and text come first. Download data comes next, because
        /// its lookup needs General.ID and General.Version. The install status comes last; it
        /// queries the version checker with the same pair and the same version-check XML path.
        /// </summary>
        public SetupComponentDocument(SetupComponent comp)
        {
            _componentXml = comp;
            if (_componentXml.General != null)
            {
                // General.ID must be a GUID string. The Guid constructor throws FormatException
                // for anything else and ArgumentNullException for null, and nothing in this
                // constructor catches either.
                _id = new Guid(_componentXml.General.ID);
                // IsUninstallRequired parses this trimmed text with System.Version, and
                // WriteStatusMessage prints it.
                _version = _componentXml.General.Version.Trim();

                // Any '$' in the name selects the string-table path, even one in the middle of the
                // text. The id is then the whole trimmed name with '$' removed only at its two
                // ends, so "A$B" looks for id "A$B".
                if (_componentXml.General.Name.Contains('$'))
                {
                    // A name wrapped in '$' is a string-table ID, resolved to the localized text
                    // and the English text.
                    var text = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Name.Trim().Trim('$')));
                    _name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    EnglishName = InstallerModelHelper.GetEnglishNameFromXml(text);
                }
                else
                {
                    // With a literal name, Name and EnglishName hold the same trimmed text.
                    _name = _componentXml.General.Name.Trim();
                    EnglishName = _name;
                }

                if (_componentXml.General.Description.Contains('$'))
                {
                    // Ids are formatted with the current UI culture and compared with the
                    // description after trimming whitespace, then '$', from both ends. For
                    // example, "$7$" looks for id 7. No match gives null, and that null is passed
                    // to the localizer.
                    var text = _componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(_componentXml.General.Description.Trim().Trim('$')));
                    _description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    // A localized description may be a relative file path, resolved against the
                    // description file's folder.
                    if (!string.IsNullOrEmpty(_descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(_description, _descriptionFilePath) == DescriptionStringType.FilePath)
                    {
                        _description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(_descriptionFilePath), _description));
                    }
                }
                else
                {
                    // A literal description is only trimmed; it is never tested as a file path.
                    _description = _componentXml.General.Description.Trim();
                }
            }
            // Download data is loaded before the install status is set.
            GetComponentDownloadInstallData();
            SetComponentInstallStatus();
        }

        /// <summary>
        /// Leaves every field at its default, including a null _componentXml. It runs none of the
        /// name, download or install-status lookups of the other constructor.
        /// </summary>
        public SetupComponentDocument()
        {
        }

        public string EnglishName { get; private set; }

        /// <summary>
        /// A null result from the version checker leaves ComponentInstalledResult and
        /// _installStatus at their defaults. Every status other than the three listed maps to None.
        /// </summary>
        void SetComponentInstallStatus()
        {
            var result = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
            if (result != null)
            {
                ComponentInstalledResult = result;
                // Newer-installed also counts as AlreadyInstalled for display purposes.
                _installStatus = (result.CompInstallStatus == ComponentInstalledStatus.CompInstalled || result.CompInstallStatus == ComponentInstalledStatus.CompInstalledCorrupted
                    || result.CompInstallStatus == ComponentInstalledStatus.NewerVersionCompInstalled) ? InstallStatus.AlreadyInstalled : InstallStatus.None;
            }
        }

        /// <summary>
        /// Filled once by the constructor. Install, Repair and Uninstall query the checker again on
        /// their own and do not refresh this property, so it can lag behind their results.
        /// </summary>
        public IComponentResult ComponentInstalledResult
        {
            get; set;
        }

        /// <summary>
        /// Set only by IsPackageAvailableInDisc. The constructor calls that method only when the
        /// download name and hash are both non-empty, so for other components this stays false even
        /// if the file is on disk.
        /// </summary>
        public bool IsFileExistInDisc { get; set; }

        /// <summary>
        /// Determine whether the specified file can be found in 1 of the pre-determined locations.
        /// </summary>
        /// <returns>Returns True if the file is found. Returns False if the file cannot be found.</returns>
        bool IsPackageAvailableInDisc()
        {
            // Example: a download name of "sub\pkg.zip" is looked for as <downloads
            // folder>\pkg.zip, dropping the relative folder part. A rooted name such as
            // "D:\pkg.zip" is checked exactly where it points.
            string fileName = DownloadComponentName;
            // A relative package name is reduced to its file name inside the downloads folder.
            if (!Path.IsPathRooted(fileName))
            {
                fileName = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, Path.GetFileName(fileName));
            }

            IsFileExistInDisc = File.Exists(fileName);
            return IsFileExistInDisc;
        }

        /// <summary>
        /// Determine whether specified file has valid signature.
        /// </summary>
        public VerifySignResult SignatureCheckResult { get; set; }

        /// <summary>
        /// Uses the same path rule as IsPackageAvailableInDisc and runs only after that check found
        /// the file. The verification result is only stored in SignatureCheckResult; nothing in
        /// this class reads it back.
        /// </summary>
        void CheckPackageSignIsValid()
        {
            string fileName = DownloadComponentName;
            if (!Path.IsPathRooted(fileName))
            {
                fileName = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, Path.GetFileName(fileName));
            }
            // The hash key and resolved path go to
            // InstallerUtilities.VerifyPackageHashAndSignature, and the result object is kept
            // whatever it reports.
            SignatureCheckResult = InstallerUtilities.VerifyPackageHashAndSignature(fileName, DownloadComponentHashKey);
        }

        public string CompInstalledVersion
        {
            get
            {
                // Once cached, the installed version is not refreshed, except when
                // GetInstalledVersionForAdditionalPackage sets it again.
                if (!string.IsNullOrEmpty(_compInstalledVersion))
                {
                    return _compInstalledVersion;
                }

                // The query uses the same ID, version and version-check XML as the install checks.
                // A missing result or version gives empty text, which the guard above does not
                // treat as cached, so each later read queries the checker again.
                var result = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
                return _compInstalledVersion = (result != null && result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null) ? result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Reports the last Install outcome or the constructor's verdict. Uninstall and Repair
        /// return their status without storing it here.
        /// </summary>
        public InstallStatus CompInstallStatus {
            get {
                return _installStatus;
            }
        }

        /// <summary>
        /// Replacing the description does not refresh Name, Id, Version, Description or the
        /// download data, which the constructor derived from the first one. Later install and
        /// uninstall steps read the new description.
        /// </summary>
        public SetupComponent ComponentXml
        {
            get
            {
                return _componentXml;
            }

            set
            {
                _componentXml = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public string DescriptionFilePath
        {
            get
            {
                return _descriptionFilePath;
            }

            set
            {
                _descriptionFilePath = value;
            }
        }

        /// <summary>
        /// GetComponentDownloadInstallData fills the download properties and InstallationSize.
        /// Empty text and zero stand for data the description did not provide.
        /// </summary>
        public string DownloadComponentHashKey { get; set; }
        public string DownloadComponentLink { get; private set; }
        public string DownloadComponentName { get; private set; }
        public long DownloadComponentSize { get; set; }
        public bool IsOfflineOnly { get; set; }
        public Guid Id
        {
            get
            {
                return _id;
            }
        }
        public long InstallationSize { get; set; }
        /// <summary>
        /// Set by Repair and by GetUninstallCommandFromProductKey from the uninstall registry
        /// entry, and it ends with a separator. It is null before either runs, and becomes null
        /// again when the entry has no InstallLocation.
        /// </summary>
        public string InstalledPath { get; private set; }
        /// <summary>
        /// Gets the InstallLocation from the Registry given the Product Key.
        /// </summary>
        /// <param name="productKey">Product Key to use to search for InstallLocation.</param>
        /// <returns>InstallLocation value from registry. Null if InstallLocation is blank or not found.</returns>
        private string GetInstallationLocationFromRegistry(string productKey)
        {
            // Null is returned when the key or value is missing, or when a registry error is
            // caught and logged. A blank value is not treated as missing: it trims to empty text
            // and comes back as a lone separator.
            string installLocation = null;
            RegistryKey unInstallKey = null;
            try
            {
                unInstallKey = GetUnInstallRegistryKey(productKey);
                if (unInstallKey != null)
                {
                    object value = unInstallKey.GetValue(INSTALLPATH);
                    if (value != null)
                    {
                        installLocation = value.ToString().Trim();
                        // The path is always returned with a trailing separator, so names can be
                        // appended directly.
                        if (!installLocation.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
                        {
                            installLocation += string.Format("{0}", Path.DirectorySeparatorChar);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error while getting installation path");
            }
            return installLocation;
        }

        /// <summary>
        /// The test compares with string.Empty only. A null ProductKey is therefore returned as
        /// null, while an empty one becomes string.Empty.
        /// </summary>
        public string InstallKey
        {
            get
            {
                if (_componentXml.Setup_InstallCheck.Tool != null && _componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty)
                {
                    return _componentXml.Setup_InstallCheck.Tool.ProductKey;
                }
                return string.Empty;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string[] OptionIds { get; set; }

        public string StatusMessage { get; set; }

        public ComponentType Type
        {
            get
            {
                return _compType;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// The suffix test is case-sensitive. A file named SETUP.MSI is handled as an EXE setup: it
        /// starts through cmd.exe, gets the EXE language and debug-log switches, and its failures
        /// are reported as EXE failures.
        /// </summary>
        public bool IsMsi
        {
            get
            {
                if (_componentXml.Setup_Install.FileName.EndsWith(".msi"))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsInstallshield
        {
            get
            {
                var isInstallerShield = false;

                // A product key that parses as a GUID marks the component as InstallShield.
                if (_componentXml.Setup_InstallCheck.Tool != null && !string.IsNullOrEmpty(_componentXml.Setup_InstallCheck.Tool.ProductKey))
                {
                    Guid guidResult;
                    // Guid.TryParse accepts the usual GUID text forms, with or without braces, so
                    // both count as a GUID here.
                    isInstallerShield = Guid.TryParse(_componentXml.Setup_InstallCheck.Tool.ProductKey, out guidResult);
                }

                return isInstallerShield;
            }
        }

        #endregion

        #region IInstallerComponent Members

        /// <summary>
        /// Each step runs even after an earlier one failed. Any folder, file or registry key that
        /// cannot be deleted turns the result into UninstallationFail, and the remaining steps
        /// still run. An exception, for example from killing a process that has already exited,
        /// ends the method at once with UninstallationFail.
        /// </summary>
        public InstallStatus DoManualUninstallationOfCoDeSys()
        {
            try
            {
               
                  Log.Detailed.LogInformation("Starting manual uninstallation of CoDeSys ");
              
                InstallStatus uninstallstatus = InstallStatus.UninstallationSuccess;


                //kill all codesys gateway process running
                Log.Detailed.LogInformation("Starting to kill Gateway processes ");
                // Processes are stopped before anything is deleted. WaitForExit blocks, with no
                // timeout, until each killed process has ended, so the deletions below start only
                // after all of them are gone.
                foreach (var processName in InstallerUtilities.ProcessesToBeStoppedBeforeUninstall)
                {
                    foreach (Process process in Process.GetProcessesByName(processName))
                    {
                        Log.Detailed.LogInformation("Trying to kill Gateway processes : {0}", process);
                        process.Kill();
                        process.WaitForExit();
                    }
                }

                // Delete the addtional dependencies from CoDeSys (folders)
                foreach (string folderPath in InstallerUtilities.CodesysfoldersToBedeleted)
                {
                    // DeleteFolders and DeleteFile report failure through their return value, and
                    // the loop keeps going for the remaining paths.
                    bool folderdeleted = InstallerUtilities.DeleteFolders(folderPath);
                    if (!folderdeleted)
                        uninstallstatus = InstallStatus.UninstallationFail;

                }

                // Delete the addtional dependencies from CoDeSys (files)
                foreach (string filePath in InstallerUtilities.CodesysFilesToBedeleted)
                {
                    bool filesdeleted = InstallerUtilities.DeleteFile(filePath);
                    if (!filesdeleted)
                        uninstallstatus = InstallStatus.UninstallationFail;

                }

                // Delete registry entries
                Log.Detailed.LogInformation("Starting to remove registry entries");
                string[] arrayRegEntry = null;
                // The registry list is picked by operating-system bitness, not by the bitness of
                // this process. A null list skips registry removal without changing the result.
                if (Environment.Is64BitOperatingSystem)
                {
                    arrayRegEntry = InstallerUtilities.CodeSysRegistryKeys64ToBeDeleted;

                }
                else
                {
                    arrayRegEntry = InstallerUtilities.CodesysRegistryKeys32ToBeDeleted;
                }
                if (arrayRegEntry != null)
                {
                    foreach (var registryEntry in arrayRegEntry)
                    {
                        Log.Detailed.LogInformation("removing registry key: {0}", registryEntry);
                        // Each key tree is removed recursively. A failure marks the result, but
                        // later keys are still attempted.
                        bool RegKeydeleted = RegistryUtility.DeleteRegistrySubkeyTreeRecursive(registryEntry);
                        if (!RegKeydeleted)
                            uninstallstatus = InstallStatus.UninstallationFail;

                    }
                }

                return uninstallstatus;

            }catch (Exception ex)
            { 
                Log.Detailed.LogInformation("An error occured while manually uninstalling CoDeSys it ended with exception {0}",ex.Message);
                return InstallStatus.UninstallationFail;
            }
        }
        /// <summary>
        /// Get the installed Version of additional Special Setup Packages(third party dependencies)
        /// </summary>
        public void GetInstalledVersionForAdditionalPackage()
        {
            // Builds a map from each key file's HashKey to its expected path. It passes the map,
            // with the tool product key and tool version, to the version checker and stores the
            // reported version in _compInstalledVersion. CompInstalledVersion then returns that
            // value without querying again. Errors are logged and leave the cached value
            // unchanged.
            Dictionary<string, string> KeyFilePath = new Dictionary<string, string>();
            string destinationpath = string.Empty;
            try
            {
                // With no key files the map stays empty, but the version check below still runs
                // with the tool data.
                if (_componentXml.Setup_InstallCheck.KeyFiles != null)
                {
                    foreach (KeyFile keyFileCompDesc in _componentXml.Setup_InstallCheck.KeyFiles)
                    {
                        // Key files without a destination product key use DestinationFolder
                        // directly, after %variable% expansion. The others are placed under that
                        // product's install folder when one can be found.
                        if (string.IsNullOrEmpty(keyFileCompDesc.DestinationInstallerProductKey))
                        {
                            destinationpath = keyFileCompDesc.DestinationFolder;

                            // in case if the xml file contains environment variables (eg - "%SystemDrive%\02_Installations\DRAVEVIOAutomationBuilder\Drivers\USBDabber\ctx107mgr\Install\amd64\\","%SystemDrive%\02_Installations\DRAVEVIOAutomationBuilder\Drivers\USBDabber\ctx107mgr\Install\ntx86\\")
                            if (destinationpath.Contains('%'))
                            {
                                destinationpath = InstallerUtilities.ResolveEnvironmentVariablesInString(keyFileCompDesc.DestinationFolder);
                            }
                            // Folder and file name are joined by plain concatenation, so
                            // DestinationFolder must end with a separator.
                            destinationpath = Path.Combine(destinationpath + keyFileCompDesc.Name);

                        }
                        //To Handle Case when Tool Product key is populated in the KeyFile tag
                        //In this case, pick Install Location from Registry
                        else
                        {
                            char[] charsToTrim = new char[] { '.', '\\' };

                            // A found install folder is joined with DestinationFolder after
                            // leading '.' and '\' characters are trimmed from it. Example: if the
                            // folder is "C:\App\", DestinationFolder ".\bin\" and name "a.dll"
                            // give "C:\App\bin\a.dll".
                            string installLocation = InstallerUtilities.GetInstallationFolderPath(keyFileCompDesc.DestinationInstallerProductKey);

                            if ((Directory.Exists(installLocation)) && !string.IsNullOrEmpty(installLocation))
                            {
                                destinationpath = Path.Combine(installLocation + keyFileCompDesc.DestinationFolder.TrimStart(charsToTrim) + keyFileCompDesc.Name);

                            }
                            else
                            {
                                // Without an existing install folder, DestinationFolder and the
                                // name are joined as given, and their environment variables are
                                // not expanded on this path.
                                destinationpath = keyFileCompDesc.DestinationFolder + keyFileCompDesc.Name;
                            }

                        }
                        // A duplicate HashKey throws. The exception is caught below, and the
                        // version is then left unchanged.
                        KeyFilePath.Add(keyFileCompDesc.HashKey, destinationpath);
                    }
                }

                if (_componentXml.Setup_InstallCheck.Tool != null)
                {
                    new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, _componentXml.Setup_InstallCheck.Tool.ProductKey, _componentXml.Setup_InstallCheck.Tool.Version, KeyFilePath,
                            _componentXml.General.Name, _componentXml.General.Description, DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Setup);
                }
                else
                {
                    new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, string.Empty, string.Empty, KeyFilePath,
                            _componentXml.General.Name, _componentXml.General.Description, DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Setup);
                }


                var compInfo = new ComponentInfo(_componentXml.General.ID, _componentXml.General.Version, _componentXml.Setup_InstallCheck.Tool != null ? _componentXml.Setup_InstallCheck.Tool.ProductKey : string.Empty, _componentXml.Setup_InstallCheck.Tool != null ? _componentXml.Setup_InstallCheck.Tool.Version : string.Empty, KeyFilePath,
                        _componentXml.General.Name, _componentXml.General.Description, DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType.Setup);
                // Only a non-null result touches the cached version. A missing installed version
                // stores empty text, which makes the next CompInstalledVersion read query the
                // checker with its own parameters.
                var result = _versionChecker.CheckIfComponentInstalled(compInfo);
                if (result != null)
                {
                    _compInstalledVersion = (result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null) ? result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while getting installed version of additional special set up package component. {0}", ex.Message);
                
            }
        }

        /// <summary>
        /// Checks if all the Installation source files are present
        /// </summary>
        public bool IsInstallationKeyFilesPresent()
        {
            // Paths are built under <extracted scope>\<download name without extension>. Example:
            // download "pkg.zip" and setup file "setup.exe" check <scope>\pkg\setup.exe. Every
            // report line goes into one StringBuilder, which the helper methods below extend.
            bool isFileExist = false;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Setup Component: \"" + Name + "\" source files verification.");
            string keyFileNamePath = Path.Combine(Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName)), _componentXml.Setup_Install.FileName);
            sb.AppendLine("key File Name Path: " + keyFileNamePath);

            // Check Key file
            if (!string.IsNullOrEmpty(keyFileNamePath) && File.Exists(keyFileNamePath))
            {
                isFileExist = true;
                sb.AppendLine("Verifying source file: \"" + keyFileNamePath + "\" isFilePresent: " + isFileExist);
            }

            // Check all Copy Files files and Copy Files Directories.
            if (_componentXml.Setup_Install.CopyFilesOrDirs != null && _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy != null && _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy.Any())
            {
                // The key-file result is overwritten by the copy and registry checks, so those
                // checks decide the result when they are present.
                isFileExist = VerifyAllSourceCopyFiles(ref sb);
                // A missing copy source stops the checks here, and the registry files are not
                // examined at all.
                if (!isFileExist)
                {
                    sb.AppendLine("VerifyAllSourceCopyFiles result: " + isFileExist);
                    sb.AppendLine("Verification result: " + isFileExist);
                    sb.AppendLine(new string('-', 50));
                    Log.Detailed.LogInformation(sb.ToString());
                    return isFileExist;
                }
            }

            // Check Execute Registry files.
            if (_componentXml.Setup_Install.ExecuteRegistryFiles != null && _componentXml.Setup_Install.ExecuteRegistryFiles.Any())
            {
                // Registry files are checked only when the copy sources passed or there were none.
                // Their result then becomes the overall answer.
                isFileExist = VerifyAllSourceRegistryFiles(ref sb);
                if (!isFileExist)
                {
                    sb.AppendLine("VerifyAllSourceRegistryFiles result: " + isFileExist);
                    sb.AppendLine("Verification result: " + isFileExist);
                    sb.AppendLine(new string('-', 50));
                    Log.Detailed.LogInformation(sb.ToString());
                    return isFileExist;
                }
            }

            sb.AppendLine("Verification result: " + isFileExist);
            sb.AppendLine(new string('-', 50));
            // A passing check writes nothing to the log. The collected text is logged only when
            // the final result is false.
            if (!isFileExist)
            {
                Log.Detailed.LogInformation(sb.ToString());
            }
            return isFileExist;
        }

        /// <summary>
        /// Returns true only if every listed registry file exists, stopping at the first missing
        /// one. Its only caller passes a non-empty list, so the initial false is never returned for
        /// an empty list.
        /// </summary>
        private bool VerifyAllSourceRegistryFiles(ref StringBuilder sb)
        {
            bool isFileExist = false;

            string scopePath = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName));
            string sourcePath = string.Empty;

            foreach (var fileEntry in _componentXml.Setup_Install.ExecuteRegistryFiles)
            {
                sourcePath = string.Empty;
                // Rooted registry-file paths leave sourcePath empty, so they count as missing.
                if (!Path.IsPathRooted(fileEntry))
                {
                    // Relative entries are resolved against the component's extracted folder, and
                    // GetFullPath collapses any "." or ".." segments in the result.
                    sourcePath = Path.GetFullPath(Path.Combine(scopePath, fileEntry));
                }

                if (!string.IsNullOrEmpty(sourcePath) && File.Exists(sourcePath))
                {
                    isFileExist = true;
                    sb.AppendLine("Verifying registry source file: \"" + sourcePath + "\" isFilePresent: " + isFileExist);
                }
                else
                
                {
                    isFileExist = false;
                    sb.AppendLine("Verifying registry source file: \"" + sourcePath + "\" isFilePresent: " + isFileExist);
                    break;
                }
            }

            return isFileExist;
        }

        /// <summary>
        /// Files are checked first and folders second, and each loop stops at its first missing
        /// entry. Entries with an empty source, and file entries with no folder part, are skipped
        /// and leave the running result as it was.
        /// </summary>
        private bool VerifyAllSourceCopyFiles(ref StringBuilder sb)
        {
            bool isFileExist = false;

            string scopePath = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName));

            if (_componentXml.Setup_Install.CopyFilesOrDirs != null && _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy != null && _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy.Any())
            {
                foreach (var fileCopies in _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy)
                {
                    // Quotes and any "**" marker are stripped, so the entry is checked as the
                    // plain path that remains.
                    string sourceFilePath = string.IsNullOrEmpty(fileCopies.SourceFiles) ? null : fileCopies.SourceFiles.Replace("\"", string.Empty).Replace("**", "");
                    if (!string.IsNullOrEmpty(sourceFilePath))
                    {
                        // A bare file name has an empty folder part, so such an entry is not
                        // checked at all.
                        string sourceLocation = Path.GetDirectoryName(sourceFilePath);
                        if (!string.IsNullOrEmpty(sourceLocation))
                        {
                            if (!Path.IsPathRooted(sourceLocation))
                            {
                                sourceLocation = Path.GetFullPath(Path.Combine(scopePath, sourceLocation));
                            }

                            sourceFilePath = Path.Combine(sourceLocation, Path.GetFileName(sourceFilePath));

                            if (File.Exists(sourceFilePath))
                            {
                                isFileExist = true;
                                sb.AppendLine("Verifying file copy source file: \"" + sourceFilePath + "\" isFilePresent: " + isFileExist);
                            }
                            else
                            {
                                isFileExist = false;
                                sb.AppendLine("Verifying file copy source file: \"" + sourceFilePath + "\" isFilePresent: " + isFileExist);
                                break;
                            }
                        }
                    }
                }
            }

            if (_componentXml.Setup_Install.CopyFilesOrDirs != null && _componentXml.Setup_Install.CopyFilesOrDirs.DirectoryCopy != null && _componentXml.Setup_Install.CopyFilesOrDirs.DirectoryCopy.Any())
            {
                foreach (var folderCopies in _componentXml.Setup_Install.CopyFilesOrDirs.DirectoryCopy)
                {
                    string srcFolderPath = string.IsNullOrEmpty(folderCopies.Source) ? null : folderCopies.Source.Replace("\"", string.Empty);
                    if (!string.IsNullOrEmpty(srcFolderPath))
                    {
                        // Relative source folders are resolved against the extracted folder;
                        // rooted ones are checked as given.
                        if (!Path.IsPathRooted(srcFolderPath))
                        {
                            srcFolderPath = Path.GetFullPath(Path.Combine(scopePath, srcFolderPath));
                        }

                        if (Directory.Exists(srcFolderPath))
                        {
                            isFileExist = true;
                            sb.AppendLine("Verifying source folder: \"" + srcFolderPath + "\", is source folder present: " + isFileExist);
                        }
                        else
                        {
                            isFileExist = false;
                            sb.AppendLine("Verifying source folder: \"" + srcFolderPath + "\", is source folder present: " + isFileExist);
                            break;
                        }
                    }
                }
            }

            return isFileExist;
        }

        /// <summary>
        /// Returns the final status and on most paths also stores it in _installStatus. Steps run
        /// in order: running-instance prompt, install check, dependencies, deletions, copies,
        /// registry files, registry additions, the setup itself, dynamic IDs, final check. Deletion
        /// failures only log warnings. A failed copy, registry-file run or registry addition
        /// returns InstallationFail at once, without the UI-mode retry. dependentCompName goes only
        /// to the ComponentDocumentUtility log helpers.
        /// </summary>
        public InstallStatus Install(string dependentCompName = null)
        {
            // The status and debug-log flag are reset on every call, including the UI-mode retry.
            _installStatus = InstallStatus.None;
            _enableDebugLog = false;
            // Stays -1 unless a setup is run. ExecuteInstallCommand also returns -1 when building
            // or starting the process throws, and that value falls into the generic failure
            // branch.
            int exitCode = -1;
            // True only when the silent branch chose the arguments. With no setup file it stays
            // false, so a failed final check for a component that only copies files and writes
            // registry data is not retried in UI mode.
            bool currentAttemptSilent = false;
            string setupFileName = "";
            bool isUserAbortedCurrentInstallation;
            string setupFilePath;
            string destinationFolder;
            
            try
            {
                // Check for Installer instance already running.
                isUserAbortedCurrentInstallation = false; Utility.ShowMsgIfInstanceIsRunning(String.Format(Core.Properties.Resource.App_Running_Msg, Utility.GetApplicationNameFromConfigFile()), out isUserAbortedCurrentInstallation);
                // The abort path returns InstallationFail without storing it, so CompInstallStatus
                // still shows the reset value None afterwards.
                if (isUserAbortedCurrentInstallation)
                {
                    WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current installation.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Installing component!");
                    return InstallStatus.InstallationFail;
                }

                // A null result skips every pre-install decision below and goes straight on to
                // installing, so no older version is uninstalled first.
                IComponentResult installCheckResult = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
                if (installCheckResult != null)
                {
                    // Installed and installed-but-corrupted both count as already installed, so no
                    // reinstall is attempted.
                    if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalled || installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalledCorrupted)
                    {
                        Model.ComponentDocumentUtility.LogAlreadyInstalled(this, dependentCompName);
                        return _installStatus = InstallStatus.AlreadyInstalled;
                    }

                    // This state is only logged. The full install then runs over the existing
                    // installation, and after install the same state counts as success.
                    if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalledCorruptedRegistry)
                    {
                        Log.Detailed.LogInformation("Checked component is installed: Invalid version check information.");
                    }
                    else if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionCompInstalled && this.IsInstallshield)
                    {
                        // Reached only for NewerVersionCompInstalled on a component whose
                        // IsInstallshield is true. Other components with that status continue and
                        // may pick Arguments_Update below. A failed uninstall returns
                        // InstallationFail without storing it.
                        Log.Detailed.LogInformation("Old version of Installshield component detected. Trigger uninstallation.");
                        // check if uninstall required.
                        if (this.IsUninstallRequired())
                        {
                            if (this.Uninstall() == InstallStatus.UninstallationFail)
                            {
                                Log.Detailed.LogInformation("Failed uninstalling old version before install.");
                                return InstallStatus.InstallationFail;
                            }
                            else
                            {
                                Log.Detailed.LogInformation("Uninstalling old version before install is success");
                            }
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Skipped the unistallation of Old version of " + this.Name + ", ID: " + _componentXml.General.ID + ", Installer version: " + this.CompInstalledVersion + ", Setup version: " + this.Version);
                        }
                    }
                }

                // Logging and the dependency step come only after the pre-install checks. An
                // already installed component returns earlier, without touching its dependencies.
                Model.ComponentDocumentUtility.LogInstall(this, dependentCompName);
                // Install all dependencies.
                var dependencyInstallStatus = CheckDependenciesAndInstall(_componentXml.General.Dependency);
                // Only these three dependency statuses stop the install. Any other status returned
                // for the dependencies lets it continue.
                if (dependencyInstallStatus.InstallationStatus == InstallStatus.DependencyInstallationFail || dependencyInstallStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled || dependencyInstallStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    // The status message names Install as the failing method, because
                    // WriteStatusMessage reads its caller from the stack.
                    WriteStatusMessage(StatusMessageResult.Fail);
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Installation of dependencies failed. Installation failed." + Environment.NewLine);
                    return _installStatus = dependencyInstallStatus.InstallationStatus;
                }

                setupFileName = _componentXml.Setup_Install.FileName;
                // Example: scope S, download "pkg.zip", SetupLocation "bin" and FileName
                // "setup.msi" give S\pkg\bin\setup.msi. An empty SetupLocation adds no segment and
                // gives S\pkg\setup.msi.
                setupFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName), string.IsNullOrEmpty(_componentXml.Setup_Install.SetupLocation) ? string.Empty : _componentXml.Setup_Install.SetupLocation, setupFileName);
                // Base folder for relative copy sources and registry files: the setup folder above
                // without SetupLocation.
                destinationFolder = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, Path.GetFileNameWithoutExtension(DownloadComponentName));
                
                // Delete all files and directories that need to be deleted.
                if (_componentXml.Setup_Install.DeleteFilesOrDirs != null)
                {
                    if (!DeleteFilesOrDirectories(_componentXml.Setup_Install.DeleteFilesOrDirs.FilePath, _componentXml.Setup_Install.DeleteFilesOrDirs.DirectoryPath))
                    {
                        Log.Detailed.LogWarning("File deletion was not successful.");
                    }
                }

                // Registry deletions, like file deletions, only warn on failure and never stop the
                // install.
                if (_componentXml.Setup_Install.DeleteRegistryEntries != null && _componentXml.Setup_Install.DeleteRegistryEntries.Count() > 0)
                {
                    if (!DeleteRegistryEntries(_componentXml.Setup_Install.DeleteRegistryEntries))
                    {
                        Log.Detailed.LogWarning("Registry deletion was not successful.");
                    }
                }

                // Copy all the files and directories.
                if (_componentXml.Setup_Install.CopyFilesOrDirs != null)
                {
                    // Copies read relative sources from destinationFolder. Any failure stops the
                    // install with InstallationFail, and the deletions already made stay in place.
                    if (!CopyFilesAndDirectories(destinationFolder, _componentXml.Setup_Install.CopyFilesOrDirs.FileCopy, _componentXml.Setup_Install.CopyFilesOrDirs.DirectoryCopy))
                    {
                        Log.Detailed.LogErrorWithoutException("Failed Installing component.");
                        return _installStatus = InstallStatus.InstallationFail;
                    }
                }

                // Execute registry files.
                if (_componentXml.Setup_Install.ExecuteRegistryFiles != null && _componentXml.Setup_Install.ExecuteRegistryFiles.Count() > 0)
                {
                    if (!ExecuteRegistryEntryFile(destinationFolder, _componentXml.Setup_Install.ExecuteRegistryFiles))
                    {
                        Log.Detailed.LogErrorWithoutException("Failed Installing component.");
                        return _installStatus = InstallStatus.InstallationFail;
                    }
                }

                // Add all registry entries.
                if (_componentXml.Setup_Install.AddRegistryEntries != null && _componentXml.Setup_Install.AddRegistryEntries.Count() > 0)
                {
                    // AddRegistryEntries writes these under HKLM\SOFTWARE, or under its
                    // Wow6432Node branch on a 64-bit OS.
                    if (!AddRegistryEntries(_componentXml.Setup_Install.AddRegistryEntries))
                    {
                        Log.Detailed.LogErrorWithoutException("Failed Installing component.");
                        return _installStatus = InstallStatus.InstallationFail;
                    }
                }

                // Install.
                if (!string.IsNullOrEmpty(setupFileName))
                {
                    // A named setup file that is missing fails at once. By then the deletions,
                    // copies and registry changes above have already been applied.
                    if (!File.Exists(setupFilePath))
                    {
                        WriteStatusMessage(StatusMessageResult.Fail);
                        Log.Detailed.LogErrorWithoutException("\t SetUp File name at " + setupFilePath + " mentioned in component description does not exist!");
                        return _installStatus = InstallStatus.InstallationFail;
                    }
                    string arguments = string.Empty;

                    // msiexec needs "/i <path>" as the first argument. EXE setups get no such
                    // prefix.
                    if (IsMsi)
                    {
                        // The path is quoted so msiexec receives it as one argument even when it
                        // contains spaces. The trailing space separates it from the configured
                        // arguments.
                        arguments = arguments + "/i " + "\"" + setupFilePath + "\"" + " ";
                    }

                    // There are two kinds of attempt. The first, silent one uses Arguments or
                    // Arguments_Update; the UI-mode retry uses only Arguments_Retry.
                    if (!_isReLaunchedinUiMode)
                    {
                        // Arguments_Update is used only when a newer version is reported as
                        // installed and update arguments are defined. Otherwise the normal silent
                        // arguments are used.
                        if ((installCheckResult != null) && (installCheckResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionCompInstalled) && !string.IsNullOrEmpty(_componentXml.Setup_Install.Arguments_Update))
                        {
                            arguments += _componentXml.Setup_Install.Arguments_Update;
                        }
                        else
                        {
                            arguments += _componentXml.Setup_Install.Arguments;
                        }
                        currentAttemptSilent = true;
                    }
                    else
                    {
                        // On the retry with no Arguments_Retry, only the MSI "/i" prefix remains,
                        // or nothing at all for an EXE setup.
                        if (!string.IsNullOrEmpty(_componentXml.Setup_Install.Arguments_Retry))
                        {
                            arguments += _componentXml.Setup_Install.Arguments_Retry;
                        }
                    }
                    
                    // Placeholders are resolved after response-file paths are rebased.
                    // #ENABLE_DEBUG_LOG# is removed here but still sets the flag used below.
                    if (!string.IsNullOrEmpty(arguments))
                    {
                        // ResolveSetupArguments leaves a trailing space after every token.
                        // ExecuteInstallCommand trims the joined text before use.
                        arguments = ResolveSetupArguments(Path.GetDirectoryName(setupFilePath), arguments);
                        arguments = ResolvePlaceHolderArguments(arguments);
                    }

                    // Special handling for components
                    if (!RunComponentSpecialHandling(ref arguments))
                    {
                        // MSI setups get no language switch on this path; they get one only
                        // through a #LANGUAGE_ID# placeholder in their arguments.
                        string languageID = GetLanguageID();
                        // For EXE setups in UI mode, the language switch replaces all other
                        // arguments. In silent mode it is appended to them.
                        if (!IsMsi && _isReLaunchedinUiMode)
                        {
                            arguments = languageID;
                        }
                        else if (!IsMsi && !_isReLaunchedinUiMode)
                        {
                            arguments = arguments + " " + languageID;
                        }

                        // The debug log switch is added when running in UI mode or when the
                        // arguments held the #ENABLE_DEBUG_LOG# placeholder. That placeholder flag
                        // is set by ResolvePlaceHolderArguments, which runs before this point.
                        if (_isReLaunchedinUiMode || _enableDebugLog)
                        {
                            string debugLogDirectory = LogFileManager.GetLogDirectory();
                            // The log file is named after the localized component name. For
                            // example, a component named Driver logs to <log
                            // directory>\Driver.log. The file is rolled over before the setup
                            // starts writing to it.
                            string debugLogFilePath = debugLogDirectory + "\\" + string.Format("{0}.log", Name);
                            Log.Detailed.LogInformation("Logging setup output in log file \"" + debugLogFilePath + "\"");
                            // The EXE form appends the quoted path directly after /debuglog, with
                            // no space between switch and path.
                            arguments += IsMsi ? " /Lvoicewarmup \"" + debugLogFilePath + "\"" : " /debuglog" + "\"" + debugLogFilePath + "\"";

                            if (LogFileManager.MustRollover(debugLogFilePath))
                            {
                                LogFileManager.Rollover(debugLogFilePath, debugLogDirectory, Name);
                            }
                        }
                    }

                    // The setup path is passed on even for MSI setups, whose command line is built
                    // from the arguments alone.
                    exitCode = ExecuteInstallCommand(setupFilePath, arguments);
                }
                else
                {
                    // With no setup file, the copy and registry steps above are the whole install.
                    // Exit code 0 lets the install check decide the result.
                    exitCode = 0;
                }

                if (exitCode != 0)
                {
                    // The code is logged as an error even when it turns out to be one of the
                    // reboot results handled below.
                    Log.Detailed.LogErrorWithoutException(string.Format("\t Exit Code of the Installer is : {0}", exitCode));
                    // 3010 and 1641 are the Windows Installer "reboot required" and "reboot
                    // initiated" results. They count as success and are returned before the
                    // post-install check, so the version check is not run again for them.
                    if (exitCode == InstallStatusInfo.ERROR_SUCCESS_REBOOT_REQUIRED)
                    {
                        WriteStatusMessage(StatusMessageResult.Success, "Reboot is required.");
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return _installStatus = InstallStatus.RauSuccess;
                    }
                    else if (exitCode == InstallStatusInfo.ERROR_SUCCESS_REBOOT_INITIATED || exitCode == InstallStatusInfo.ERROR_UNKNOWN_EXITCODE__REBOOT_INITIATED)
                    {
                        WriteStatusMessage(StatusMessageResult.Success, "Automatic reboot is initiated.");
                        Log.Detailed.LogInformation(Environment.NewLine + StatusMessage + Environment.NewLine);
                        return _installStatus = InstallStatus.RauInitiated;
                    }
                    else
                    {
                        // For MSI failures only the log hint is written, and StatusMessage keeps
                        // its earlier text. EXE failures rebuild StatusMessage first.
                        if (IsMsi)
                        {
                            Log.Detailed.LogCriticalWithoutException(Environment.NewLine + string.Format("Please go to https://msdn.microsoft.com/en-us/library/windows/desktop/aa376931%28v=vs.85%29.aspx and check out exit code {0}.", exitCode) + Environment.NewLine);
                            _installStatus = InstallStatus.InstallationFail;
                        }
                        else
                        {
                            WriteStatusMessage(StatusMessageResult.Fail);
                            Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                            _installStatus = InstallStatus.InstallationFail;
                        }
                    }
                }
                else
                {
                    // Dynamic IDs are read only after a successful exit, because the setup itself
                    // must have written the registry values they come from. Each ID found is
                    // stored under ABRegKey.
                    if (_componentXml.Setup_Install.DynamicRegKeyValues != null && _componentXml.Setup_Install.DynamicRegKeyValues.Count() > 0)
                    {
                        // Each listed key is read once. Missing values are skipped, so this list
                        // can be shorter than the description's list.
                        IList<string> dynamicallyGeneratedIds = GetDynamicallyGeneratedIds();
                        IList<KeyValue> keyvalueList = new List<KeyValue>(); ;
                        if (dynamicallyGeneratedIds != null && dynamicallyGeneratedIds.Count > 0)
                        {
                            foreach (string generatedId in dynamicallyGeneratedIds)
                            {
                                // All entries share the key ABRegKey, so they are written one
                                // after another to the same registry value; with several IDs, the
                                // last one is what remains. The result of the write is not
                                // checked.
                                keyvalueList.Add(new KeyValue() { Key = _componentXml.Setup_Install.ABRegKey, Value = generatedId });
                            }
                            if (keyvalueList != null && keyvalueList.Count > 0)
                            {
                                AddRegistryEntries(keyvalueList.ToArray());
                            }
                        }
                        else
                        {
                            Log.Detailed.LogInformation("No dynamic key is generated");
                        }
                    }

                    Log.Detailed.LogInformation(string.Format("Exit Code of the Installer is : {0}. Running 'Install_Check' again.", exitCode));
                    installCheckResult = null;
                    // This is the same check as before install. Its status now decides between
                    // success and failure, and a null result counts as failure.
                    installCheckResult = _versionChecker.CheckIfComponentInstalled(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);

                    if (installCheckResult != null)
                    {
                        // After install, CompInstalledCorruptedRegistry also counts as success.
                        // Before install, that status only logs a message and lets the install go
                        // ahead.
                        if (ComponentInstalledStatus.CompInstalled == installCheckResult.CompInstallStatus || ComponentInstalledStatus.CompInstalledCorruptedRegistry == installCheckResult.CompInstallStatus || ComponentInstalledStatus.CompInstalledCorrupted == installCheckResult.CompInstallStatus)
                        {
                            Log.Detailed.LogInformation(Environment.NewLine + "Successfully Installed component." + Environment.NewLine);
                            return _installStatus = InstallStatus.InstallationSuccess;
                        }
                        else if (ComponentInstalledStatus.NotInstalled == installCheckResult.CompInstallStatus || ComponentInstalledStatus.CompInstallCheckFailed == installCheckResult.CompInstallStatus)
                        {
                            Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                            _installStatus = InstallStatus.InstallationFail;
                        }
                        else
                        {
                            // Any other status, such as NewerVersionCompInstalled, is reported as
                            // an undetermined result but still counts as InstallationFail.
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

                // Every path that reaches this point without returning success ends as
                // InstallationFail, or as the result of the UI-mode retry.
                if (_installStatus == InstallStatus.InstallationFail && currentAttemptSilent && !_isReLaunchedinUiMode)
                {
                    // StatusMessage is set for the retry notice. The recursive call runs the whole
                    // sequence again, including the instance prompt, dependencies, deletions and
                    // copies, and its result replaces _installStatus.
                    WriteStatusMessage(StatusMessageResult.Fail, "Using silent arguments. Relaunching the set up again in UI Mode.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + StatusMessage + Environment.NewLine);
                    _isReLaunchedinUiMode = true;
                    // Only one retry is made. _isReLaunchedinUiMode is set before the recursive
                    // call, so that call can never recurse again. It drops the silent arguments
                    // and uses Arguments_Retry plus a debug log.
                    return _installStatus = Install();
                }
                else
                {
                    return _installStatus = InstallStatus.InstallationFail;
                }

            }
            catch (Exception ex)
            {
                // An exception ends the attempt with InstallationFail and never triggers the
                // UI-mode retry.
                Log.Detailed.HandleException(ex);
                Log.Detailed.LogCritical(ex, Environment.NewLine + "Failed Installing component." + Environment.NewLine);
                _installStatus = InstallStatus.InstallationFail;
                return _installStatus;
            }
        }

        /// <summary>
        /// Check if component is unistall is required before install. This has been introduced to exclude codesys v23 respective build uninstall and repair.
        /// </summary>
        /// <returns> yes - if unistall is required.</returns>
        private bool IsUninstallRequired()
        {
            try { 
                // check if component ID match the guids_to_skip_uninstall_during_upgrade config key value
                var GuidsToSkipUninstallDuringUpgrade = Utility.GetValueFromAppSettings(Constants.ConfigKey_Setup_Components_Guids_To_Skip_Uninstall_During_Upgrade);
                // The app setting holds IDs separated by ';', and each entry is matched by
                // case-insensitive substring. For an exempted component, uninstall is skipped only
                // when major and minor match. Example: 2.3.9 against 2.3.1 is skipped, 2.4.0
                // against 2.3.1 is not.
                if (!string.IsNullOrEmpty(GuidsToSkipUninstallDuringUpgrade) && GuidsToSkipUninstallDuringUpgrade.Split(';').Any(x => x.ToUpper().Contains(this.Id.ToString().ToUpper())))
                {
                    // Both texts go through System.Version. An empty or malformed installed
                    // version throws; the catch below logs it and the method answers true, so the
                    // uninstall goes ahead.
                    Version PackageVersion = new Version(this.Version);
                    Version installedPacakge = new Version(this.CompInstalledVersion);

                    // if major and minor version matchs, unistall is not required.
                    if ((PackageVersion.Major == installedPacakge.Major && PackageVersion.Minor == installedPacakge.Minor))
                    {
                        return false;
                    }
                }
            }
            catch (Exception Ex)
            {
                Log.Detailed.LogError(Ex);
            }

            return true;
            
        }

        /// <summary>
        /// Find Dynamically Generated Ids
        /// </summary>
        /// <returns>dynamically generated ids</returns>
        private List<string> GetDynamicallyGeneratedIds()
        {
            // Each entry names a key below the SOFTWARE root and a value. Example: key
            // "Vendor\App" with value "Id" on a 64-bit OS reads value Id of
            // HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Vendor\App. Missing keys or values give null
            // and are only logged.
            List<string> dynamicallyGeneratedIds = new List<string>();
            string softwareRoot = "SOFTWARE";
            if (!Environment.Is64BitOperatingSystem)
            {
                softwareRoot = @"SOFTWARE";
            }
            else
            {
                softwareRoot = @"SOFTWARE\Wow6432Node";
            }

            // Working with the dynamic registry keys.
            // The strategy is to add the dynamically generated keys.
            // Afterwards, the normal logic takes place to set the AB Registry key.
            foreach (var drkv in _componentXml.Setup_Install.DynamicRegKeyValues)
            {
                var value = Microsoft.Win32.Registry.GetValue(Path.Combine(Microsoft.Win32.Registry.LocalMachine.Name, softwareRoot, drkv.key), drkv.Value, null);
                if (value != null)
                {
                    dynamicallyGeneratedIds.Add(value.ToString());
                }
                else
                {
                    Log.Detailed.LogInformation("No id is found in key - " + drkv.key + " ");
                }
            }
            return dynamicallyGeneratedIds;
        }

        /// <summary>
        /// Declared variables are applied first and the ProductName app setting last. A declared
        /// variable with that same name therefore ends up holding the app-setting value.
        /// </summary>
        private void AddOrUpdateEnvironmentVariable(ref ProcessStartInfo startInfo)
        {
            if (_componentXml.Setup_Install.EnvironmentVariables != null && _componentXml.Setup_Install.EnvironmentVariables.Count() > 0)
            {
                foreach (var envVariable in _componentXml.Setup_Install.EnvironmentVariables)
                {
                    AddEnvironmentVariable(ref startInfo, envVariable.key, envVariable.Value);
                }
            }

            // Read the ProductName value from the application settings.
            string productname = Utility.GetValueFromAppSettings(Constants.ProductName);
            // A missing ProductName setting is still passed on and added or compared like any
            // other value.
            AddEnvironmentVariable(ref startInfo, Constants.ProductName, productname);

        }

        /// <summary>
        /// ProcessStartInfo fills its environment dictionary from this process's environment on
        /// first access. A declared variable that already exists there takes the update branch
        /// instead of being added.
        /// </summary>
        private void AddEnvironmentVariable(ref ProcessStartInfo startInfo, string envVariableKey, string envVariableValue)
        {
            // This component ID always gets CD_OEM, added once, before any other variable.
            if (this._componentXml.General.ID.Contains("{71A493F2-48D6-48FF-8311-D35EE144E7AD}") && !startInfo.EnvironmentVariables.ContainsKey("CD_OEM"))
            {
                startInfo.EnvironmentVariables.Add("CD_OEM", "DRAVEVIO");
            }

            // An existing variable is overwritten only when its value differs.
            if (startInfo.EnvironmentVariables.ContainsKey(envVariableKey))
            {
                if (!startInfo.EnvironmentVariables[envVariableKey].Equals(envVariableValue))
                {
                    startInfo.EnvironmentVariables[envVariableKey] = envVariableValue;
                    Log.Detailed.LogInformation("Updated EnvironmentVariable " + envVariableKey + " - " + envVariableValue);
                }
                else
                {
                    Log.Detailed.LogInformation("EnvironmentVariable " + envVariableKey + " - " + envVariableValue + " is already available in dictionary");
                }
            }
            else
            {
                startInfo.EnvironmentVariables.Add(envVariableKey, envVariableValue);
                Log.Detailed.LogInformation("EnvironmentVariable " + envVariableKey + " - " + envVariableValue + " is addded");
            }
        }

        /// <summary>
        /// Returns true when one of three component IDs matched, which makes Install skip its
        /// generic language switch and debug-log switch. Example: for the first ID in silent mode,
        /// with arguments "/s" and an English UI culture, the result is "/s /L0x009".
        /// </summary>
        private bool RunComponentSpecialHandling(ref string arguments)
        {
            bool isComponentSpecialHandlingRun = true;

            // Special handling for CoDeSys 2.3.
            if (_componentXml.General.ID.Contains("{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}"))
            {
                // The switch comes from GetCodesysV23MatchedLanguage, not GetLanguageID, so this
                // ID uses that method's own mapping.
                string languageID = GetCodesysV23MatchedLanguage();
                // In UI mode, or when no arguments are given, this ID gets only the language
                // switch.
                arguments = (string.IsNullOrEmpty(arguments) || _isReLaunchedinUiMode) ? languageID : arguments + " " + languageID;
            }
            else if (_componentXml.General.ID.Contains("{465C3DD9-2EF6-44CB-B0FC-C6F0A5861341}"))
            {
                // For this ID the retry runs with no arguments, while the silent attempt keeps its
                // configured ones.
                arguments = (_isReLaunchedinUiMode) ? string.Empty : arguments;
            }
            else if (_componentXml.General.ID.Contains("{063657E4-F602-4613-8F15-9618C1BB0F4E}"))
            {
                // This ID always runs its setup with no arguments, in both the silent and the UI
                // attempt.
                arguments = string.Empty;
            }
            else
            {
                isComponentSpecialHandlingRun = false;
            }

            return isComponentSpecialHandlingRun;
        }

        /// <summary>
        /// Placeholders are replaced in a fixed order, each only if present. Example: "/s
        /// #LANGUAGE_ID#" under UI culture "de" becomes "/s /L1031". Install,
        /// UninstallUsingExecuteCommand and DeleteDirectories all call this method.
        /// </summary>
        private string ResolvePlaceHolderArguments(string arguments)
        {
            if (!string.IsNullOrEmpty(arguments))
            {
                if (arguments.Contains(PLACEHOLDER_CODESYS_LANG_ID))
                {
                    arguments = arguments.Replace(PLACEHOLDER_CODESYS_LANG_ID, GetCodesysV23MatchedLanguage());
                }

                if (arguments.Contains(PLACEHOLDER_LANGUAGE_ID))
                {
                    arguments = arguments.Replace(PLACEHOLDER_LANGUAGE_ID, GetLanguageID());
                }

                if (arguments.Contains(PLACEHOLDER_ENABLE_DEBUG_LOG))
                {
                    _enableDebugLog = true;
                    arguments = arguments.Replace(PLACEHOLDER_ENABLE_DEBUG_LOG, "");
                }

                // InstalledPath is filled only by Repair or by the uninstall-command lookup.
                // Before those calls it is still null.
                if (arguments.Contains(INSTALL_LOCATION_FROM_REGISTRY))
                {
                    // string.Replace with a null replacement removes the marker, so a null
                    // InstalledPath leaves nothing in its place.
                    arguments = arguments.Replace(INSTALL_LOCATION_FROM_REGISTRY, this.InstalledPath);
                }
            }
            return arguments;
        }

        /// <summary>
        /// Returns RepairSuccess only when the repair command exits with 0 and the component then
        /// checks as CompInstalled. Other outcomes return whatever Uninstall returns. A null check
        /// result throws inside the try and becomes RepairFail. The steps run in order: product
        /// key, repair command, install folder, extra arguments, then the command and the re-check.
        /// </summary>
        public InstallStatus Repair()
        {
            try
            {
                string productKey = string.Empty;
                string repairString = string.Empty;
                string additionalParams = string.Empty;
                ExitcodeStatus processExitCode = ExitcodeStatus.Unknown;

                IComponentResult installCheckResult = _versionChecker.CheckIfComponentInstalled(this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);

                // Repair runs only when the component is present. A missing component returns
                // RepairSuccess without doing anything.
                if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalled || installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalledCorrupted || installCheckResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionCompInstalled)
                {
                    if (this._componentXml.Setup_InstallCheck.Tool != null && this._componentXml.Setup_InstallCheck.Tool.ProductKey != string.Empty)
                    {
                        productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;
                        productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;
                        // A product key that starts with '#' is a "#path;#value" registry
                        // reference and is resolved before the lookup.
                        if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                        {
                            string[] paths = productKey.Split(';');
                            // A reference with fewer than two parts ends Repair with
                            // UninstallationFail rather than a repair status.
                            if (paths.Count() < 2)
                            {
                                Log.Detailed.LogInformation("Invalid Reg Locaion Specified to pick Product key: Uninstal will fail!");
                                return InstallStatus.UninstallationFail;
                            }
                            else
                            {
                                // Example: "#Vendor\App;#Code" reads value Code under
                                // HKEY_LOCAL_MACHINE\SOFTWARE\Vendor\App. This path always starts
                                // at plain SOFTWARE.
                                productKey = GetRegValues(Path.Combine("SOFTWARE", paths[0].Trim().Trim('#')), paths[1].Trim().Trim('#'));
                            }
                        }
                        repairString = GetRepairString(productKey);
                        // Filling InstalledPath here lets the response-file test below look inside
                        // the product's install folder.
                        InstalledPath = GetInstallationLocationFromRegistry(productKey);
                    }

                    if (this._componentXml.Setup_Uninstall != null && this._componentXml.Setup_Uninstall.Arguments != null &&
                        this._componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim() != string.Empty)
                    {
                        if (this._componentXml.Setup_Uninstall.Arguments.Trim().Contains(ResponseFileExtension) && InstalledPath != string.Empty &&
                            File.Exists(Path.Combine(InstalledPath, this._componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim())))
                        {
                            additionalParams += "/f1" + "\"" + Path.Combine(InstalledPath, this._componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim()) + "\"";
                        }
                        else if (this._componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim().Contains(BatchFileExtension) &&
                            File.Exists(Path.Combine(string.Empty, this._componentXml.Setup_Uninstall.Arguments.Replace("\n", "").Trim())))
                        {
                            // Resolve all argument for repair
                            return Uninstall();
                        }
                        else
                        {
                            // For MsiExec repair strings, extra arguments are not appended.
                            if (!repairString.StartsWith("MsiExec.exe"))
                            {
                                additionalParams += " " + this._componentXml.Setup_Uninstall.Arguments.Replace(Environment.NewLine, string.Empty).Trim();
                            }
                        }
                    }

                    if (repairString != string.Empty && additionalParams != string.Empty)
                    {
                        // The repair command runs through cmd.exe, since the second argument is
                        // false.
                        processExitCode = ExecuteUninstallCommand(repairString + " " + additionalParams, false);
                    }
                    else if (repairString != string.Empty)
                    {
                        processExitCode = ExecuteUninstallCommand(repairString, false);
                    }
                    else if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalled)
                    {
                        // With no repair command, only a fully installed component is uninstalled
                        // directly. The other present states fall through with an Unknown exit
                        // status, which also ends in Uninstall below.
                        return Uninstall();
                    }

                    // The re-check runs after any command, whatever its exit code.
                    installCheckResult = _versionChecker.CheckIfComponentInstalled(this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);

                    // Repair falls back to Uninstall unless the command exits with 0 and the check
                    // then reports CompInstalled.
                    if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalled && processExitCode == ExitcodeStatus.Success)
                    {
                        return InstallStatus.RepairSuccess;
                    }
                    else
                    {
                        return Uninstall();
                    }
                }
                else
                {
                    return InstallStatus.RepairSuccess;
                }


            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
                return InstallStatus.RepairFail;
            }
        }

        /// <summary>
        /// Performs no work and always reports RollbackSuccess.
        /// </summary>
        public InstallStatus Rollback()
        {
            return InstallStatus.RollbackSuccess;
        }

        /// <summary>
        /// Install calls this for an older version and Repair uses it as a fallback, so in those
        /// flows the running-instance prompt below can appear a second time.
        /// </summary>
        public InstallStatus Uninstall()
        {
            try
            {
                Model.ComponentDocumentUtility.LogUninstall(this);
                // This is the same running-instance prompt as in Install. An abort returns
                // UninstallationFail before any check or command.
                var isUserAbortedCurrentInstallation = false; Utility.ShowMsgIfInstanceIsRunning(String.Format(Core.Properties.Resource.App_Running_Msg, Utility.GetApplicationNameFromConfigFile()), out isUserAbortedCurrentInstallation);
                if (isUserAbortedCurrentInstallation)
                {
                    WriteStatusMessage(StatusMessageResult.Fail, "User aborted the current uninstallation.");
                    Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Uninstalling component!");
                    return InstallStatus.UninstallationFail;
                }
                // A null check result throws on the log line below and is caught at the end,
                // giving UninstallationFail.
                IComponentResult installCheckResult = _versionChecker.CheckIfComponentInstalled(this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
                Log.Detailed.LogInformation(string.Format("Component installation status is before uninstall: {0}.", installCheckResult.CompInstallStatus));
                if (installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalled || installCheckResult.CompInstallStatus == ComponentInstalledStatus.CompInstalledCorrupted || installCheckResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionCompInstalled)
                {

                    // This component ID is removed by stopping processes and deleting folders,
                    // files and registry keys. Its own uninstaller is never run.
                    if (this._componentXml.General.ID == "{F8A33E2A-5B6A-474B-8ED2-293B4982D4E6}")
                    {
                        // This ID returns straight from the manual removal and skips the
                        // post-uninstall check below.
                        return DoManualUninstallationOfCoDeSys();

                    }
                    else
                    {
                        ExitcodeStatus processExitCode = UninstallUsingExecuteCommand();

                    // Custom cleanup runs only after the uninstaller exits with 0.
                    if ((processExitCode == ExitcodeStatus.Success || (int)processExitCode == 0) && _componentXml.Setup_Uninstall != null)
                    {
                        // The component's own cleanup lists run only after a zero exit, and their
                        // failures do not change the result.
                        ClearCustomRegistriesAndFolders(_componentXml.Setup_Uninstall.DeleteFilesOrDirs, _componentXml.Setup_Uninstall.ExecuteRegistryFiles, _componentXml.Setup_Uninstall.DeleteRegistryEntries);
                    }

                    }

                    installCheckResult = _versionChecker.CheckIfComponentInstalled(this._componentXml.General.ID, this._componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath, false);
                    Log.Detailed.LogInformation(string.Format("Component installation status is after uninstall: {0}.", installCheckResult.CompInstallStatus));
                    // Only the exact CompInstalled status counts as a failed uninstall. Corrupted
                    // or newer states after removal are reported as success.
                    if (installCheckResult.CompInstallStatus != ComponentInstalledStatus.CompInstalled)
                    {
                        WriteStatusMessage(StatusMessageResult.Success);
                        Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationSuccess;
                    }
                    else
                    {
                        WriteStatusMessage(StatusMessageResult.Fail);
                        Log.Detailed.LogCriticalWithoutException(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                        return InstallStatus.UninstallationFail;
                    }
                }
                else
                {
                    // A component that is not present counts as successfully uninstalled, without
                    // any command being run.
                    Log.Detailed.LogInformation("Component is not installed. Uninstallation is successful.");

                    WriteStatusMessage(StatusMessageResult.Success);
                    Log.Detailed.LogInformation(Environment.NewLine + this.StatusMessage + Environment.NewLine);
                    return InstallStatus.UninstallationSuccess;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at information level only, and the caller just sees
                // UninstallationFail.
                Log.Detailed.LogInformation(ex.Message);
                return InstallStatus.UninstallationFail;
            }
        }

        /// <summary>
        /// Returns Unknown when no command was found, Success when the command exits with 0, and
        /// Fail otherwise. Only the product-key path sets InstalledPath, which the
        /// #INSTALL_LOCATION_FROM_REGISTRY# placeholder in the arguments depends on. With a
        /// configured uninstaller location, InstalledPath keeps whatever an earlier call left
        /// there.
        /// </summary>
        private ExitcodeStatus UninstallUsingExecuteCommand()
        {
            ExitcodeStatus processExitCode = ExitcodeStatus.Unknown;
            string repairString = string.Empty;
            bool isCallingExeOrBatchUninstaller = false;
            // A configured uninstaller path is run directly instead of through cmd.exe. If the
            // file does not exist, the command stays empty and nothing is run.
            if (_componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(_componentXml.Setup_Uninstall.UninstallerLocation))
            {
                isCallingExeOrBatchUninstaller = true;

                // to get path for uninstallers, by part/prd file entry
                if (_componentXml.Setup_Uninstall.UninstallerLocation.Contains("%"))
                {
                    // The expanded path is written back into the component description, so later
                    // reads of UninstallerLocation see the resolved path.
                    _componentXml.Setup_Uninstall.UninstallerLocation = InstallerUtilities.ResolveEnvironmentVariablesInString(_componentXml.Setup_Uninstall.UninstallerLocation);
                }

                if (File.Exists(_componentXml.Setup_Uninstall.UninstallerLocation.Trim()))
                {
                    repairString = "\"" + _componentXml.Setup_Uninstall.UninstallerLocation.Trim() + "\"";
                }
            }
            else
            {
                // Without an uninstaller location, the command comes from the uninstall registry
                // entry and runs through cmd.exe.
                repairString = GetUninstallCommandFromProductKey();
            }

            string additionalParams = string.Empty;
            if (this._componentXml.Setup_Uninstall != null)
            {
                if (!string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.Arguments))
                {
                    // The leading space is removed again when ExecuteUninstallCommand trims the
                    // joined arguments.
                    additionalParams = " " + this._componentXml.Setup_Uninstall.Arguments.Trim();
                   
                    //In cbp xml PrdCode attribute values found as expression which needs to be resolved(eg "switches":"/x %PrdCode% /qn")

                    if (additionalParams.Contains("%"))
                    {
                        // Only the text from the first '%' to the last '%' is resolved as one
                        // expression. Example: " /x %PrdCode% /qn" has "%PrdCode%" replaced by its
                        // resolved value.
                        int lastindex = additionalParams.LastIndexOf("%");
                        int firstindex = additionalParams.IndexOf("%");
                        string argumentReplaceString = additionalParams.Substring(firstindex, lastindex + 1 - firstindex);
                        string argumentReplacedString = InstallerUtilities.ResolveEnvironmentVariablesInString(argumentReplaceString);
                        additionalParams = additionalParams.Replace(argumentReplaceString, argumentReplacedString);
                    }
                    // Placeholders are resolved after the % expansion. A #ENABLE_DEBUG_LOG# marker
                    // here also sets _enableDebugLog.
                    additionalParams = ResolvePlaceHolderArguments(additionalParams);
                }
            }

            if (repairString != string.Empty)
            {
                Log.Detailed.LogInformation("Start uninstallation command '" + repairString + "' with arguments: '" + additionalParams + "'");

                if (!string.IsNullOrEmpty(additionalParams))
                {
                    processExitCode = ExecuteUninstallCommand(repairString, isCallingExeOrBatchUninstaller, additionalParams);
                }
                else
                {
                    processExitCode = ExecuteUninstallCommand(repairString, isCallingExeOrBatchUninstaller);
                }

                Log.Detailed.LogInformation(string.Format("Exit Code of the Uninstaller is : {0}. Running 'Install_Check' again.", processExitCode));
            }
            else
            {
                Log.Detailed.LogWarning("There is NO uninstallation command '" + repairString + "' with arguments: '" + additionalParams + "'");
            }

            return processExitCode;
        }

        /// <summary>
        /// Clear custom registry entries, files and folders
        /// </summary>
        private void ClearCustomRegistriesAndFolders(DeleteFilesOrDirs DeleteFilesOrDirs, string[] ExecuteRegistryFiles, string[] DeleteRegistryEntryItems)
        {
            Log.Detailed.LogInformation("Clear custom registry entries, folders and files.");
            if (DeleteFilesOrDirs != null)
            {
                if (!DeleteFilesOrDirectories(DeleteFilesOrDirs.FilePath, DeleteFilesOrDirs.DirectoryPath))
                {
                    Log.Detailed.LogWarning("Delete Files Or Dirs was NOT successful.");
                }
            }

            if (ExecuteRegistryFiles != null && ExecuteRegistryFiles.Any())
            {
                if (!ExecuteRegistryEntryFile(string.Empty, ExecuteRegistryFiles))
                {
                    Log.Detailed.LogWarning("Execution of registry files was NOT successful.");
                }
            }

            if (DeleteRegistryEntryItems != null && DeleteRegistryEntryItems.Any())
            {
                if (!DeleteRegistryEntries(DeleteRegistryEntryItems))
                {
                    Log.Detailed.LogWarning("Delete Registry was NOT successful.");
                }
            }
        }

        /// <summary>
        /// Each entry is a key path below HKLM\SOFTWARE, or below SOFTWARE\Wow6432Node on a 64-bit
        /// OS, and its whole subtree is deleted. Example: "Vendor\App" on a 64-bit OS deletes
        /// SOFTWARE\Wow6432Node\Vendor\App. Empty entries and missing keys are skipped without
        /// failing. A failed delete sets false, but later entries are still tried.
        /// </summary>
        private bool DeleteRegistryEntries(string[] registryEntries)
        {
            bool status = true;
            string regEntryStr = null;

            try
            {
                foreach (string registryEntry in registryEntries)
                {
                    // Quotes are stripped so the entry can be used as a plain subkey path.
                    regEntryStr = string.IsNullOrEmpty(registryEntry) ? null : registryEntry.Replace("\"", string.Empty);
                    if (regEntryStr != null)
                    {
                        if (Environment.Is64BitOperatingSystem)
                        {
                            regEntryStr = Path.Combine(@"SOFTWARE\Wow6432Node", regEntryStr);
                        }
                        else
                        {
                            regEntryStr = Path.Combine("SOFTWARE", regEntryStr);
                        }

                        if (Registry.LocalMachine.OpenSubKey(regEntryStr) != null)
                        {
                            Log.Detailed.LogInformation("Deleting - " + regEntryStr);
                            try
                            {
                                Registry.LocalMachine.DeleteSubKeyTree(regEntryStr);
                            }
                            catch (Exception innerEx)
                            {
                                status = false;
                                Log.Detailed.LogError(innerEx);
                            }
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Could not find " + regEntryStr);
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("RegistryEntry value is null ");
                    }
                }
            }
            catch (Exception e)
            {
                status = false;
                Log.Detailed.LogError(e);
            }

            return status;
        }

        private void CreateBackupInfo()
        {
        }

        /// <summary>
        /// This executes the argument and capture only the exit code of the executed command.
        /// </summary>
        /// <param name="installCommand"></param>
        /// <param name="arguments"></param>
        /// <returns>Returns the exit code of the executed command. If exit code is not available, return -1.</returns>
        private int ExecuteInstallCommand(string installCommand, params string[] arguments)
        {
            // Arguments are joined with single spaces and trimmed. EXE setups run as cmd.exe /c
            // ""<path>" <args>"; for example, C:\S\setup.exe with "/s /L1033" runs cmd.exe /c
            // ""C:\S\setup.exe" /s /L1033". For MSI setups installCommand is not used, and the
            // arguments go to msiexec.exe. Any exception gives -1.
            int exitCode = -1;
            try
            {
                ProcessStartInfo processInfo;
                string strArguments = "";
                if (arguments != null && arguments.Any())
                {
                    foreach (string s in arguments)
                    {
                        strArguments += s + " ";
                    }
                }
                strArguments = strArguments?.Trim();
                if (IsMsi)
                {
                    Log.Detailed.LogInformation(@"msiexec.exe /i " + "\"" + strArguments + "\" ");
                    processInfo = new ProcessStartInfo("msiexec.exe");
                    // The value logged and passed here is the joined argument text, which already
                    // starts with "/i <path>" for MSI setups.
                    processInfo.Arguments += "/i " + "\"" + strArguments + "\" ";
                }
                else
                {
                    Log.Detailed.LogInformation("cmd.exe /c \"\"" + installCommand + "\" " + strArguments + "\"");
                    // The outer quotes around the whole command keep cmd.exe from stripping the
                    // quotes around the setup path.
                    processInfo = new ProcessStartInfo(@"cmd.exe", "/c " + "\"\"" + installCommand + "\" " + strArguments + "\"");
                }

                // Add Custom Environment Variables Here
                AddOrUpdateEnvironmentVariable(ref processInfo);
                // Environment variables are added after the command line is built and before the
                // process starts. They apply only to this child process.
                exitCode = ExecuteCommand(processInfo);
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
                Log.Detailed.LogInformation("Exception thrwon while installing  - ", ex.Message);
                exitCode = -1;
            }

            return exitCode;
        }

        /// <summary>
        /// Forces no window and no shell, and redirects both output streams, overriding the
        /// caller's settings. The call blocks until the process ends, with no timeout. Any
        /// exception, including a failed start, gives -1.
        /// </summary>
        private int ExecuteCommand(ProcessStartInfo processInfo)
        {
            int exitCode = -1;
            try
            {
                processInfo.CreateNoWindow = true;
                processInfo.UseShellExecute = false;
                // *** Redirect the output ***
                processInfo.RedirectStandardError = true;
                processInfo.RedirectStandardOutput = true;

                // Both output streams are redirected. Standard error is read asynchronously and
                // standard output is read before waiting, so a full pipe buffer cannot block the child.
                Process proc = Process.Start(processInfo);
                var errorOutput = new StringBuilder();
                // Error lines arrive on a separate thread and are appended as they come. Null data
                // marks the end of the stream.
                proc.ErrorDataReceived += (sender, e) => { if (e.Data != null) { errorOutput.AppendLine(e.Data); } };
                proc.BeginErrorReadLine();

                // try to bring to front
                BringRunningProcessToFront(proc);

                // *** Read the streams ***
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                if (!string.IsNullOrEmpty(output))
                {
                    Log.Detailed.LogInformation(output);
                }

                string error = errorOutput.ToString();
                if (!string.IsNullOrEmpty(error))
                {
                    Log.Detailed.LogInformation(error);
                }

                // ExitCode must be read before Close, because Close releases the process resources
                // it comes from.
                exitCode = proc.ExitCode;
                Log.Detailed.LogInformation(string.Format("ExitCode = {0}", exitCode));

                proc.Close();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Exception thrwon while executing command ");
                exitCode = -1;
            }

            return exitCode;
        }

        /// <summary>
        /// Runs the command directly when it is an EXE or batch path. Otherwise it runs as cmd.exe
        /// /c "&lt;command&gt; &lt;args&gt;", for example cmd.exe /c "MsiExec.exe /X{X} /qn".
        /// Unlike Install, any non-zero exit, including reboot codes, counts as Fail.
        /// </summary>
        private ExitcodeStatus ExecuteUninstallCommand(string UninstallCommand, bool isCallingExeOrBatchUninstaller, params string[] arguments)
        {
            try
            {
                ProcessStartInfo processInfo;
                string stringArguments = string.Empty;
                if (arguments != null && arguments.Any())
                {
                    foreach (string s in arguments)
                    {
                        stringArguments += s + " ";
                    }
                }

                stringArguments = stringArguments.Trim();
                if (isCallingExeOrBatchUninstaller)
                {
                    // The command is the file name itself, already wrapped in quotes by
                    // UninstallUsingExecuteCommand, and the arguments go in separately.
                    processInfo = new ProcessStartInfo(UninstallCommand);
                    processInfo.Arguments = stringArguments;
                }
                else
                {
                    Log.Detailed.LogInformation(@"cmd.exe /c " + "\"" + UninstallCommand + " " + stringArguments + "\"");
                    // Only one pair of quotes wraps command and arguments together, so any quoting
                    // inside the command comes from the registry string itself.
                    processInfo = new ProcessStartInfo(@"cmd.exe", "/c " + "\"" + UninstallCommand + " " + stringArguments + "\"");
                }

                int exitCode = ExecuteCommand(processInfo);
                if (exitCode == 0)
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
                Log.Detailed.HandleException(ex);
                Log.Detailed.LogInformation("Exception thrwon while uninstalling  - ", ex.Message);
                return ExitcodeStatus.Fail;
            }
        }

        /// <summary>
        /// Brings process to front
        /// </summary>
        /// <param name="process"></param>
        private static void BringRunningProcessToFront(Process process)
        {
            // The process can exit between HasExited and the call. That exception is caught and
            // logged as a warning.
            try
            {
                if (!process.HasExited)
                {
                    Utility.BringRunningAppToFront(process);
                }
            }
            catch (Exception exc)
            {
                Log.Detailed.LogWarning("Process got exited before bringing it to front - " + exc.Message);
            }
        }

        /// <summary>
        /// Maps the cached language switch to the form this component's setup takes. Example: a
        /// German UI gives /L1031, which becomes /L0x0007. English, Chinese and unknown cultures
        /// all give /L0x009. Replacing the placeholder inside its own text simply yields the
        /// replacement.
        /// </summary>
        private string GetCodesysV23MatchedLanguage()
        {
            string languageID = GetLanguageID();
            string codesysSetupLanguage = string.Empty;
            switch (languageID)
            {
                case "/L1033":
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x009");
                    break;
                case "/L1031":
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x0007");
                    break;
                case "/L1036":
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x040c");
                    break;
                case "/L1034":
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x0416");
                    break;
                case "/L2052":
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x009");
                    break;
                default:
                    codesysSetupLanguage = PLACEHOLDER_CODESYS_LANG_ID.Replace(PLACEHOLDER_CODESYS_LANG_ID, "/L0x009");
                    break;
            }
            return codesysSetupLanguage;
        }

        /// <summary>
        /// When the component's own description has no Download section, its XML is fetched from
        /// the version checker by ID and version, and the first match is used. Missing data gives
        /// empty texts and zero sizes. The signature check runs only for a named, hashed package
        /// already on disk.
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            SetupComponent comp = null;
            if (_componentXml.Download == null)
            {
                IList<IComponentXmlObject> comps = _versionChecker.GetComponentXmlObject(_componentXml.General.ID, _componentXml.General.Version, InstallerDataMgr.Instance.VersionCheckXmlFilePath);
                if (comps != null && comps.Count > 0)
                {
                    comp = comps[0].CompXmlObject as SetupComponent;
                }
                // Each field checks comp and Download separately. A found component without a
                // Download section therefore still leaves the download fields empty, while
                // InstallationSize can still come from its Setup_Install.
                this.DownloadComponentLink = (comp != null && comp.Download != null) ? comp.Download.FileURL : string.Empty;
                this.DownloadComponentName = (comp != null && comp.Download != null) ? comp.Download.FileName : string.Empty;
                this.DownloadComponentHashKey = (comp != null && comp.Download != null) ? comp.Download.FileHash : string.Empty;
                this.DownloadComponentSize = (comp != null && comp.Download != null) ? comp.Download.FileSize : 0;
                InstallationSize = (comp != null && comp.Setup_Install != null) ? comp.Setup_Install.FileSize : 0;
            }
            else
            {
                // Null and empty URL or file name both end up as empty text. Here Download is
                // known to be non-null.
                this.DownloadComponentLink = this._componentXml.Download != null && string.IsNullOrEmpty(_componentXml.Download.FileURL) ? string.Empty : this.ComponentXml.Download.FileURL;
                this.DownloadComponentName = this._componentXml.Download != null && string.IsNullOrEmpty(this._componentXml.Download.FileName) ? string.Empty : this._componentXml.Download.FileName;
                this.DownloadComponentHashKey = string.IsNullOrEmpty(this._componentXml.Download.FileHash) ? string.Empty : this._componentXml.Download.FileHash;
                this.DownloadComponentSize = this._componentXml.Download.FileSize != 0 ? this._componentXml.Download.FileSize : 0;
                InstallationSize = this._componentXml.Setup_Install != null ? this._componentXml.Setup_Install.FileSize : 0;
            }

            // If the file exists, we need to check the signature.
            if (!string.IsNullOrEmpty(this.DownloadComponentName) && !string.IsNullOrEmpty(this.DownloadComponentHashKey) && IsPackageAvailableInDisc())
            {
                CheckPackageSignIsValid();
            }
        }

        /// <summary>
        /// The result is cached per instance, so a UI culture change after the first call does not
        /// affect this component.
        /// </summary>
        private string GetLanguageID()
        {
            if (_languageID == null)
            {
                // The language ID is worked out once, on the first call, from the current UI
                // culture and then cached. Unknown cultures map to /L1033.
                switch (Thread.CurrentThread.CurrentUICulture.ToString())
                {
                    case CULTURETEXTENGLISH:
                        _languageID = "/L1033";
                        break;
                    case CULTURETEXTGERMAN:
                        _languageID = "/L1031";
                        break;
                    case CULTURETEXTFRENCH:
                        _languageID = "/L1036";
                        break;
                    case CULTURETEXTSPANISH:
                        _languageID = "/L1034";
                        break;
                    case CULTURETEXTCHINESE:
                        _languageID = "/L2052";
                        break;
                    default:
                        _languageID = "/L1033";
                        break;
                }
            }
            return _languageID;
        }

        /// <summary>
        /// Reads the value under HKEY_LOCAL_MACHINE\&lt;path&gt; and returns it trimmed. A missing
        /// key or value makes the chained calls throw, and the exception goes to the caller's catch
        /// block.
        /// </summary>
        private string GetRegValues(string path, string Key)
        {
            string Value;
            Value = Registry.LocalMachine.OpenSubKey(path).GetValue(Key).ToString().Trim();
            if (Value != string.Empty)
            {
                return Value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the unistallation registry key for the specified product key.
        /// </summary>
        /// <param name="ProductKey">A setup component ProductKey.</param>
        /// <returns>The corresponding unistallation registry key.</returns>
        private RegistryKey GetUnInstallRegistryKey(string ProductKey)
        {
            // Returns null when neither subkey exists or when an error is caught. Example: key
            // "{X}" is tried as <root>\<INSTLSHILDPRDCTKEYPREFIX>{X} and then as <root>\{X}.
            string uninstallRegistryRoot = UNINSTALREGISTRYROOT;
            RegistryKey unInstallKey = null;
            try
            {
                // modified retrieval of key path to handle wow 32 bit OS
                if (Environment.Is64BitOperatingSystem)
                {
                    uninstallRegistryRoot = UNINSTALREGISTRYROOT64;
                }

                Registry.LocalMachine.OpenSubKey(uninstallRegistryRoot).GetSubKeyNames();
                // The InstallShield-prefixed key is tried first, then the plain product key. On a
                // 64-bit OS both are looked up in the 32-bit Wow6432Node view.
                unInstallKey = Registry.LocalMachine.OpenSubKey(Path.Combine(uninstallRegistryRoot, INSTLSHILDPRDCTKEYPREFIX + ProductKey));

                if (unInstallKey == null)
                {
                    unInstallKey = Registry.LocalMachine.OpenSubKey(Path.Combine(uninstallRegistryRoot,ProductKey));
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error while getting registry key for uninstallation");
            }
            return unInstallKey;
        }

        /// <summary>
        /// Gets the unistall repair string for the specified product key.
        /// </summary>
        /// <param name="ProductKey">A setup component ProductKey.</param>
        /// <returns>The corresponding unistall repair string for the specified product key.</returns>
        private string GetRepairString(string ProductKey)
        {
            StringBuilder repairString = new StringBuilder();
            try
            {
                RegistryKey unInstallKey = this.GetUnInstallRegistryKey(ProductKey);

                if (unInstallKey != null)
                {
                    // QuietUninstallString takes priority over ModifyPath, and ModifyPath over
                    // UninstallString.
                    if (unInstallKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        if (true == object.Equals(unInstallKey.GetValue("NoModify"), 1))
                        {
                            repairString.Clear();
                        }
                        // The quiet string is used as stored, with no switch rewriting.
                        repairString.Append(unInstallKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString());
                    }
                    else if (unInstallKey.GetValue(MODIFYSTRINGKEY) != null)
                    {
                        repairString.Clear();
                        
                        // Remove for InstallShield special handling.
                        if (unInstallKey.ToString().Contains(INSTLSHILDPRDCTKEYPREFIX))
                        {
                            if (unInstallKey.GetValue(UNINSTALLSTRINGKEY) != null)
                            {
                                repairString.Append(unInstallKey.GetValue(UNINSTALLSTRINGKEY).ToString());
                                // An InstallShield entry is removed with "/X" in place of "/I".
                                // Other ModifyPath values become MSI repair ("/f") and get
                                // "/quiet" when they start with MsiExec.exe.
                                if (repairString.ToString().Contains("/I"))
                                {
                                    // Example: "MsiExec.exe /I{X}" becomes "MsiExec.exe /X{X}",
                                    // turning the install switch into a removal switch.
                                    repairString = repairString.Replace("/I", "/X");
                                }
                            }
                        }
                        else
                        {
                            // Example: ModifyPath "MsiExec.exe /I{X}" becomes "MsiExec.exe /f {X}
                            // /quiet". A ModifyPath that does not start with MsiExec.exe gets no
                            // /quiet.
                            repairString.Append(unInstallKey.GetValue(MODIFYSTRINGKEY).ToString());
                            if (repairString.ToString().Contains("/I"))
                            {
                                // A ModifyPath holding "/X" is likewise turned into the "/f "
                                // switch.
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
                    else if (unInstallKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        repairString.Clear();
                        repairString.Append(unInstallKey.GetValue(UNINSTALLSTRINGKEY).ToString());
                        // The replacement is case-sensitive: "/I" becomes "/X", but a lowercase
                        // "/i" is left as it is.
                        if (repairString.ToString().Contains("/I"))
                        {
                            repairString = repairString.Replace("/I", "/X");
                        }
                    }
                }
                // Empty when the uninstall key is missing or has none of the three values.
                return repairString.ToString();
            }
            catch (Exception except)
            {
                Log.Detailed.HandleException(except);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns QuietUninstallString as stored, or UninstallString with "/I" turned into "/X".
        /// It returns empty when neither value nor the key exists, or when an error is caught.
        /// </summary>
        private string GetUninstallString(string ProductKey)
        {
            string uninstallString = "";
            try
            {
                RegistryKey unInstallKey = this.GetUnInstallRegistryKey(ProductKey);

                if (unInstallKey != null)
                {
                    if (unInstallKey.GetValue(QUIETUNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = unInstallKey.GetValue(QUIETUNINSTALLSTRINGKEY).ToString();
                    }
                    else if (unInstallKey.GetValue(UNINSTALLSTRINGKEY) != null)
                    {
                        uninstallString = unInstallKey.GetValue(UNINSTALLSTRINGKEY).ToString();
                        // Turning "/I" into "/X" makes an MSI uninstall string remove the product
                        // instead of installing it.
                        if (uninstallString.Contains("/I"))
                        {
                            uninstallString = uninstallString.Replace("/I", "/X");
                        }
                    }
                }
                return uninstallString;
            }
            catch (Exception except)
            {
                Log.Detailed.HandleException(except);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the uninstall command for the product key of the component.
        /// </summary>
        private string GetUninstallCommandFromProductKey()
        {
            // The product key is chosen in this order: the value named by
            // Setup_Uninstall.ABRegKey; a version search for two specific component IDs;
            // Setup_Uninstall.ProductKey; then the check tool's ProductKey. Besides returning the
            // command, the method sets InstalledPath from the same entry.
            string productKey = string.Empty;
            string unInstallString = string.Empty;

            if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrEmpty(this._componentXml.Setup_Uninstall.ABRegKey))
            {
                string softwareRoot = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : @"SOFTWARE";
                // ABRegKey is split at its last backslash into key path and value name. Example:
                // "Vendor\App\Code" reads value Code under SOFTWARE[\Wow6432Node]\Vendor\App.
                int lastIndex = this._componentXml.Setup_Uninstall.ABRegKey.LastIndexOf('\\');
                string key = this._componentXml.Setup_Uninstall.ABRegKey.Substring(lastIndex + 1);
                string path = Path.Combine(softwareRoot, this._componentXml.Setup_Uninstall.ABRegKey.Substring(0, lastIndex));
                // The value read is used as the product key, and a '#' prefix in it is resolved
                // again below.
                productKey = GetRegValues(path, key);
            }
            else
            {
                if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.ProductKey) &&
                    (this._componentXml.General.ID == "{08F7349A-165B-4E31-A535-378A1EE2DF89}" || this._componentXml.General.ID == "{C2AD96A1-BB00-4C66-8CA7-C777F2C24C9F}"))
                {
                    string uninstallRegistryRoot = Environment.Is64BitOperatingSystem ? UNINSTALREGISTRYROOT64 : UNINSTALREGISTRYROOT;
                    // The uninstall root stays open while each listed ID is tried as a subkey
                    // beneath it.
                    using (RegistryKey unInstallRoot = Registry.LocalMachine.OpenSubKey(uninstallRegistryRoot))
                    {
                        productKey = string.Empty;
                        string pbKeyPath = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : @"SOFTWARE";
                        Version componentVersion = new Version(this._componentXml.General.Version);
                        string pbProductKey = this._componentXml.Setup_Uninstall.ProductKey.Trim();
                        // The version subkey uses only major.minor. Example: 3.1.2 gives
                        // "<ProductKey>\3.1".
                        pbKeyPath = Path.Combine(pbKeyPath, pbProductKey, componentVersion.Major + "." + componentVersion.Minor);

                        using (RegistryKey pbkey = Registry.LocalMachine.OpenSubKey(pbKeyPath))
                        {
                            foreach (string id in (string[])pbkey.GetValue(PBINSTALLEDVERSIONSATTRIBUTE))
                            {
                                // Listed IDs may lack the leading '{'. The first one whose
                                // DisplayVersion equals the full package version is chosen.
                                string identifier = id.Contains("{") ? id : id.Insert(0, @"{");
                                using (RegistryKey productInstalled = unInstallRoot.OpenSubKey(identifier))
                                {
                                    // Version.ToString keeps only the parts that were given, so
                                    // version 3.1.2 must match a DisplayVersion of exactly
                                    // "3.1.2".
                                    if (productInstalled != null && componentVersion.ToString().Equals(productInstalled.GetValue(PanelBuilder_DisplayVersion) as string))
                                    {
                                        productKey = identifier;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_Uninstall.ProductKey))
                {
                    // For all other components, the configured uninstall ProductKey is used as the
                    // key itself.
                    productKey = this._componentXml.Setup_Uninstall.ProductKey;
                }
                else if (this._componentXml.Setup_InstallCheck.Tool != null && !string.IsNullOrWhiteSpace(this._componentXml.Setup_InstallCheck.Tool.ProductKey))
                {
                    // The check tool's ProductKey is the last fallback. It is used when
                    // Setup_Uninstall gives neither ABRegKey nor ProductKey.
                    productKey = this._componentXml.Setup_InstallCheck.Tool.ProductKey;
                }
            }

            if (!string.IsNullOrWhiteSpace(productKey))
            {
                // A '#' reference is resolved through the registry before trimming and before the
                // uninstall lookup.
                if (productKey.StartsWith(DYNAMICPRODUCTKEYSTARTCHAR))
                {
                    productKey = ResolveDynamicProductKey(productKey);
                }
                productKey = productKey.Trim();
                Log.Detailed.LogInformation("Getting Uninstall string for '" + productKey + "'");
                unInstallString = GetUninstallString(productKey);

                // The lookup uses the same resolved key as the uninstall string, so InstalledPath
                // belongs to the entry whose command is returned.
                InstalledPath = GetInstallationLocationFromRegistry(productKey);

                // ArgumentsFilter is removed as plain text from the uninstall command.
                if (this._componentXml.Setup_Uninstall != null && !string.IsNullOrEmpty(this._componentXml.Setup_Uninstall.ArgumentsFilter))
                {
                    Log.Detailed.LogInformation("Uninstall command before modification '" + unInstallString + "'");
                    // Example: filter "/norestart" turns "setup.exe /x /norestart" into "setup.exe
                    // /x ".
                    unInstallString = unInstallString.Replace(this._componentXml.Setup_Uninstall.ArgumentsFilter, string.Empty);
                }
            }
            else
            {
                // With no product key at all, the method returns empty text, and
                // UninstallUsingExecuteCommand then runs nothing.
                Log.Detailed.LogCriticalWithoutException("<Setup_Uninstall> element is empty and not ProductKey specified in <Setup_InstallCheck>.");
            }

            return unInstallString;
        }

        private string ResolveDynamicProductKey(string pathAndKeyString)
        {
            string dynamicProductKey;
            // Only the first two parts are used; text after a second ';' is ignored.
            string[] registryPathAndSubKey = pathAndKeyString.Split(';');
            if (registryPathAndSubKey.Count() < 2)
            {
                return string.Empty;
            }
            else
            {
                if (Environment.Is64BitOperatingSystem)
                {

                    Log.Detailed.LogInformation("{0}{1} in SOFTWARE\\Wow6432Node\\{2}", LogMsgSearchInRegKey, registryPathAndSubKey[1].Trim().Trim('#'), registryPathAndSubKey[0].Trim().Trim('#'));
                    // The product key text is "#path;#valueName". Example:
                    // "#Vendor\App;#ProductCode" reads value ProductCode under
                    // HKLM\SOFTWARE\Wow6432Node\Vendor\App. Fewer than two parts gives an empty
                    // key.
                    dynamicProductKey = GetRegValues(Path.Combine("SOFTWARE", "Wow6432Node", registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
                }
                else
                {
                    Log.Detailed.LogInformation("{0}{1} in SOFTWARE\\{2}", LogMsgSearchInRegKey, registryPathAndSubKey[1].Trim().Trim('#'), registryPathAndSubKey[0].Trim().Trim('#'));
                    // On a 32-bit OS the value is read from SOFTWARE\<path> instead of the
                    // Wow6432Node view.
                    dynamicProductKey = GetRegValues(Path.Combine("SOFTWARE", registryPathAndSubKey[0].Trim().Trim('#')), registryPathAndSubKey[1].Trim().Trim('#'));
                }
                return dynamicProductKey;
            }
        }

        private string ResolveSetupArguments(string setUpLocation, string argument)
        {
            // The argument string is split on single spaces, so a quoted path that contains spaces
            // is split into separate tokens. Each token is then checked on its own.
            var splitArgs = !string.IsNullOrEmpty(argument) ? argument.Split(' ') : null;
            StringBuilder resolveArgs = new StringBuilder(string.Empty);

            bool responseFileArgumentResolved = false;

            // A response-file switch ("-f" or "/f", followed by one more character and then the
            // path) with a relative path is rebased to an absolute path. Example: "/f1setup.iss"
            // becomes /f1"<dir>\setup.iss". The base is the description file's folder when it is
            // known, otherwise the setup folder. Every token is followed by one space, so the
            // result always ends in a space.
            foreach (var arg in splitArgs)
            {
                responseFileArgumentResolved = false;

                if (arg.StartsWith("-f") || arg.StartsWith("/f"))
                {
                    // The switch is the first three characters, and the rest is the path, trimmed
                    // at both ends of the characters Path.GetInvalidPathChars lists. A rooted path
                    // leaves the token unchanged.
                    var respFileArgument = arg.Substring(3).Trim(Path.GetInvalidPathChars());

                    if (!Path.IsPathRooted(respFileArgument))
                    {
                        resolveArgs.Append(arg.Substring(0, 3));
                        resolveArgs.Append("\"");
                        if (!string.IsNullOrEmpty(this._descriptionFilePath))
                        {
                            resolveArgs.Append(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this._descriptionFilePath), respFileArgument)));
                        }
                        else
                        {
                            resolveArgs.Append(Path.GetFullPath(Path.Combine(setUpLocation, respFileArgument)));
                        }
                        resolveArgs.Append("\"");
                        responseFileArgumentResolved = true;
                    }
                }

                if (!responseFileArgumentResolved)
                {
                    resolveArgs.Append(arg);
                }

                resolveArgs.Append(' ');
            }

            return resolveArgs.ToString();
        }

        /// <summary>
        /// Example: a failure inside Install for component "Driver" version 1.0 gives "Failed
        /// 'Install' 'Driver', Id: &lt;id&gt;, Version: 1.0. " followed by the extra text. When a
        /// check tool is declared, its ProductKey and version are inserted before the final period.
        /// </summary>
        private void WriteStatusMessage(StatusMessageResult result, string additionalMsg = "")
        {
            StringBuilder sb = new StringBuilder();
            switch (result)
            {
                case StatusMessageResult.Fail:
                    sb.Append("Failed ");
                    break;
                case StatusMessageResult.Success:
                    sb.Append("Successfully ");
                    break;
            }

            // The second stack frame names the calling method, for example Install or Uninstall,
            // in the status text.
            StackFrame[] stackFrame = new StackTrace().GetFrames();
            if (stackFrame.Length > 1)
            {
                // Frame 1 is whatever called WriteStatusMessage, so a message written during the
                // UI-mode retry still names Install.
                sb.Append("'" + stackFrame[1].GetMethod().Name + "' ");
            }
            sb.Append(string.Format("'{0}', Id: {1}, Version: {2}", this._name, this.Id, this._version));

            if (_componentXml.Setup_InstallCheck.Tool != null)
            {
                // The tool product key is printed without its surrounding braces.
                sb.Append(", ProductKey: " + _componentXml.Setup_InstallCheck.Tool.ProductKey.Trim(new char[] { '{', '}' }) + ", Version: " + _componentXml.Setup_InstallCheck.Tool.Version);
            }

            sb.Append(". " + additionalMsg);
            this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, sb.ToString());
        }

        #region PluginSystem Functions

        /// <summary>
        /// Install uses this before copying, and ClearCustomRegistriesAndFolders uses it after
        /// uninstall. A missing file or folder is not a failure; only a failed delete or an
        /// exception returns false.
        /// </summary>
        public bool DeleteFilesOrDirectories(string[] files, string[] directories)
        {
            bool status = true;
            try
            {
                if (files != null)
                {
                    status = DeleteFiles(files);
                }
                else
                {
                    Log.Detailed.LogInformation("No files to delete");
                }

                // Directories are skipped when file deletion already failed.
                if (status && directories != null)
                {
                    status = DeleteDirectories(directories);
                }
                else
                {
                    Log.Detailed.LogInformation("No directories to delete");
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                status = false;
            }

            return status;
        }

        private bool DeleteDirectories(string[] directories)
        {
            bool status = true;

            try
            {
                string folder;
                foreach (string dir in directories)
                {
                    // Folder entries have placeholders resolved first, then quotes stripped, then
                    // %variables% expanded. A failed delete is logged, and the loop goes on with
                    // the next folder.
                    folder = ResolvePlaceHolderArguments(dir);
                    folder = string.IsNullOrEmpty(folder) ? null : folder.Replace("\"", string.Empty);
                    if (string.IsNullOrEmpty(folder))
                    {
                        Log.Detailed.LogInformation("Try to delete directory but scource directory is empty");
                        continue;
                    }

                    if (folder.Contains("%"))
                    {
                        folder = InstallerUtilities.ResolveEnvironmentVariablesInString(folder);
                    }

                    if (Directory.Exists(folder))
                    {
                        try
                        {
                            Utility.DeleteFolder(folder, true);
                        }
                        catch (Exception innerEx)
                        {
                            status = false;
                            Log.Detailed.LogError(innerEx);
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation(" Directory " + folder + " already deleted");
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                status = false;
                Log.Detailed.LogError(e);
            }

            return status;
        }

        private bool DeleteFiles(string[] files)
        {
            bool status = true;
            try
            {
                string file;
                foreach (string f in files)
                {
                    // Unlike folder entries, file entries get no placeholder resolution; only
                    // quotes are stripped and %variables% expanded.
                    file = string.IsNullOrEmpty(f) ? null : f.Replace("\"", string.Empty);
                    if (string.IsNullOrEmpty(file))
                    {
                        Log.Detailed.LogInformation("Try to delete file but scource file is empty");
                        continue;
                    }

                    if (file.Contains("%"))
                    {
                        file = InstallerUtilities.ResolveEnvironmentVariablesInString(file);
                    }

                    if (File.Exists(file))
                    {
                        Log.Detailed.LogInformation(" Deleting file - " + file);
                        try
                        {
                            // A failed delete is logged, marks the result false, and the loop
                            // moves on to the next file.
                            Utility.DeleteFileWithRetry(file, true);
                        }
                        catch (Exception innerEx)
                        {
                            status = false;
                            Log.Detailed.LogError(innerEx);
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation(" File " + file + " already deleted");
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                status = false;
                Log.Detailed.LogError(e);
            }

            return status;
        }

        /// <summary>
        /// componentScope is the base for relative sources only. Destinations are used as given
        /// after %variable% expansion.
        /// </summary>
        public bool CopyFilesAndDirectories(string componentScope, FileCopy[] fileCopies, DirectoryCopy[] directoryCopies)
        {
            bool status = true;
            try
            {
                if (fileCopies != null)
                {
                    status = CopyFilesToDestination(componentScope, fileCopies);
                }
                else
                {
                    Log.Detailed.LogInformation("No files to be copied");
                }

                // Directories are copied only when all file copies succeeded.
                if (status && directoryCopies != null)
                {
                    status = CopyDirectoriesToDestination(componentScope, directoryCopies);
                }
                else
                {
                    Log.Detailed.LogInformation("No directories to be copied");
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                status = false;
            }

            return status;
        }

        private static bool CopyDirectoriesToDestination(string componentScope, DirectoryCopy[] directoryCopies)
        {
            bool status = true;

            try
            {
                string toFolder, fromFolder;

                foreach (DirectoryCopy dc in directoryCopies)
                {
                    // An entry needs both a source and a destination; otherwise it is skipped
                    // without affecting the result.
                    fromFolder = string.IsNullOrEmpty(dc.Source) ? null : dc.Source.Replace("\"", string.Empty);
                    toFolder = string.IsNullOrEmpty(dc.Destination) ? null : dc.Destination.Replace("\"", string.Empty);
                    if (string.IsNullOrEmpty(fromFolder) || string.IsNullOrEmpty(toFolder))
                    {
                        Log.Detailed.LogInformation("Try to copy directory but scource directory/destination is empty");
                        continue;
                    }

                    if (!Path.IsPathRooted(fromFolder))
                    {
                        // Relative sources resolve against componentScope, which Install sets to
                        // the extracted package folder.
                        fromFolder = Path.GetFullPath(Path.Combine(componentScope, fromFolder));
                    }

                    if (toFolder.Contains("%"))
                    {
                        toFolder = InstallerUtilities.ResolveEnvironmentVariablesInString(toFolder).Replace("\"", string.Empty);
                    }

                    if (Directory.Exists(fromFolder))
                    {
                        if (!Directory.Exists(toFolder))
                        {
                            Utility.CreateDirectory(toFolder);
                        }

                        try
                        {
                            // A failed directory copy is logged and marks the result false, and
                            // the loop continues with the next entry.
                            Utility.CopyDirectoryWithRetry(fromFolder, toFolder, true);
                        }
                        catch (Exception innerEx)
                        {
                            status = false;
                            Log.Detailed.LogError(innerEx);
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Sorce directory does not exists");
                        continue;
                    }

                }
            }
            catch (Exception e)
            {
                status = false;
                Log.Detailed.LogError(e);
            }

            return status;
        }

        /// <summary>
        /// Example: componentScope S, SourceFiles "bin\a.dll" and DestinationFolder "D:\Out" copy
        /// S\bin\a.dll to D:\Out\a.dll. A bare file name has an empty folder part, which resolves
        /// to componentScope itself.
        /// </summary>
        private bool CopyFilesToDestination(string componentScope, FileCopy[] fileCopies)
        {
            bool status = true;

            try
            {
                string toFolder, fromFile, folderPathFromFile, pathFromFile;
                foreach (FileCopy fc in fileCopies)
                {
                    pathFromFile = string.IsNullOrEmpty(fc.SourceFiles) ? null : fc.SourceFiles.Replace("\"", string.Empty).Replace("**", string.Empty);
                    toFolder = string.IsNullOrEmpty(fc.DestinationFolder) ? null : fc.DestinationFolder.Replace("\"", string.Empty);
                    if (string.IsNullOrEmpty(pathFromFile) || string.IsNullOrEmpty(toFolder))
                    {
                        Log.Detailed.LogInformation("Try to copy file but source file/destination value is empty");
                        continue;
                    }

                    folderPathFromFile = Path.GetDirectoryName(pathFromFile);

                    if (!Path.IsPathRooted(folderPathFromFile))
                    {
                        folderPathFromFile = Path.GetFullPath(Path.Combine(componentScope, folderPathFromFile));
                    }

                    pathFromFile = Path.Combine(folderPathFromFile, Path.GetFileName(pathFromFile));

                    if (toFolder.Contains("%"))
                    {
                        toFolder = InstallerUtilities.ResolveEnvironmentVariablesInString(toFolder).Replace("\"", string.Empty);
                    }

                    if (File.Exists(pathFromFile))
                    {
                        if (!Directory.Exists(toFolder))
                        {
                            Utility.CreateDirectory(toFolder);
                        }
                        
                        fromFile = Path.Combine(toFolder, Path.GetFileName(pathFromFile));
                       
                        try
                        {
                            Utility.CopyFileWithRetry(pathFromFile, fromFile, true);
                        }
                        catch (Exception innerEx)
                        {
                            status = false;
                            Log.Detailed.LogError(innerEx);
                        }
                    }
                    else
                    {
                        // A missing source file stops all further copies and fails the step. A
                        // missing source directory is only logged and skipped.
                        status = false;
                        Log.Detailed.LogInformation("Could not find source file " + pathFromFile);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                status = false;
                Log.Detailed.LogError(e);
            }

            return status;
        }

        /// <summary>
        /// Reads and adds registry entries
        /// </summary>
        /// <param name="registryEntries">keyvalue of registries</param>
        /// <returns>returns true +if success else -if failed</returns>
        private bool AddRegistryEntries(KeyValue[] registryEntries)
        {
            // Example: Key "Vendor\App\Level", Type "dword" and Value "1A" on a 64-bit OS set
            // DWORD Level to 26 under HKLM\SOFTWARE\Wow6432Node\Vendor\App. A missing Type means
            // string. A value that fails to convert or write marks false, and the loop continues;
            // a key with no subkey part stops it.
            bool status = true;
            RegistryKey registryRoot = null;
            try
            {
                string registryName, registryValue, registryDataType;
                foreach (KeyValue keyValue in registryEntries)
                {
                    string regEntryStr = string.IsNullOrEmpty(keyValue.Key) ? null : keyValue.Key.Replace("\"", string.Empty);
                    registryDataType = string.IsNullOrEmpty(keyValue.Type) ? "string" : keyValue.Type.Replace("\"", string.Empty);
                    if (regEntryStr == null)
                    {
                        Log.Detailed.LogInformation("RegistryKey value is empty");
                        continue;
                    }
                    // The last segment of Key is the value name, and the segments before it are
                    // subkeys.
                    string[] keys = regEntryStr.Split(new char[] { '\\' });

                    if (Environment.Is64BitOperatingSystem)
                    {
                        registryRoot = CreateRegistryEntryRoot(@"SOFTWARE\Wow6432Node", keys);
                    }
                    else
                    {
                        registryRoot = CreateRegistryEntryRoot("SOFTWARE", keys);
                    }

                    if (registryRoot != null)
                    {
                        try
                        {
                            registryName = keys.Last();
                            registryValue = keyValue.Value.Replace("\"", string.Empty);
                            var registryValueKind = GetDataType(registryDataType);
                            var valueByRegistryType = GetValueForRegistryType(registryValue, registryValueKind);
                            registryRoot.SetValue(registryName, valueByRegistryType, registryValueKind);
                        }
                        catch (Exception innerEx)
                        {
                            status = false;
                            Log.Detailed.LogError(innerEx);
                        }
                    }
                    else
                    {
                        status = false;
                        Log.Detailed.LogWarning("Could not create registry entry root");
                        // A failed root stops the loop, so later entries are not written.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                status = false;
            }
            finally
            {
                // Only the last opened key is closed here.
                if (registryRoot != null)
                {
                    registryRoot.Close();
                }
            }

            return status;
        }

        /// <summary>
        /// Get value for different registry types such as Binary, Hex etc.
        /// </summary>
        /// <param name="registryData"></param>
        /// <param name="registryValueKind"></param>
        /// <returns></returns>
        private object GetValueForRegistryType(string registryData, RegistryValueKind registryValueKind)
        {
            // Conversion errors, such as a non-hex DWord, throw to AddRegistryEntries, which
            // counts that entry as failed. Example: MultiString "a,b" becomes the two strings "a"
            // and "b".
            object valueByRegistryType = null;
            switch (registryValueKind)
            {
                case RegistryValueKind.MultiString:
                    // MultiString data is split on commas.
                    valueByRegistryType = registryData.Split(',');
                    break;
                case RegistryValueKind.Binary:
                    // Binary data is stored as the UTF-16 bytes of the text.
                    valueByRegistryType = System.Text.Encoding.Unicode.GetBytes(registryData);
                    break;
                case RegistryValueKind.DWord:
                    // DWord and QWord data are parsed as hexadecimal. Example: "10" is stored as
                    // 16.
                    valueByRegistryType = Convert.ToUInt32(registryData, 16);
                    break;
                case RegistryValueKind.QWord:
                    valueByRegistryType = Convert.ToUInt64(registryData, 16);
                    break;
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                default:
                    valueByRegistryType = registryData;
                    break;
            }
            return valueByRegistryType;
        }

        /// <summary>
        /// creates registry directory structure as specified in CBP
        /// </summary>
        /// <param name="machineType"></param>
        /// <param name="subkeys"></param>
        /// <returns></returns>
        private static RegistryKey CreateRegistryEntryRoot(string machineType, string[] subkeys)
        {
            // Each level is opened writable or created, building the path one segment at a time,
            // and the deepest key is returned. Example: ["#LOCAL_MACHINE_SOFTWARE", "Vendor",
            // "Name"] under SOFTWARE returns SOFTWARE\Vendor. With no levels left it returns null.
            RegistryKey registryRoot = null;
            string registryRootPath = machineType;

            // "#LOCAL_MACHINE_SOFTWARE" segments are skipped. The final segment is excluded here
            // because it is the value name.
            for (int registryPathSubLevel = 0; registryPathSubLevel < subkeys.Length - 1; registryPathSubLevel++)
            {
                // Every matching segment is skipped, wherever it appears in the path.
                if (!subkeys[registryPathSubLevel].Equals(LOCALMACHINE))
                {
                    registryRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(registryRootPath, subkeys[registryPathSubLevel]), true);

                    if (registryRoot == null)
                    {
                        // CreateSubKey makes the missing level and returns it writable, so the
                        // next level can be created beneath it.
                        registryRoot = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Path.Combine(registryRootPath, subkeys[registryPathSubLevel]));
                    }
                    registryRootPath = Path.Combine(registryRootPath, subkeys[registryPathSubLevel]);
                }
            }

            return registryRoot;
        }

        /// <summary>
        /// Matching ignores case, so "DWORD" and "dword" both map to DWord. Any other name gives
        /// RegistryValueKind.None, and GetValueForRegistryType then passes the text through
        /// unchanged.
        /// </summary>
        private RegistryValueKind GetDataType(string type)
        {
            RegistryValueKind resValue = RegistryValueKind.None;
            switch (type.ToLower())
            {
                case "string":
                    resValue = RegistryValueKind.String;
                    break;
                case "expandstring":
                    resValue = RegistryValueKind.ExpandString;
                    break;
                case "binary":
                    resValue = RegistryValueKind.Binary;
                    break;
                case "dword":
                    resValue = RegistryValueKind.DWord;
                    break;
                case "multistring":
                    resValue = RegistryValueKind.MultiString;
                    break;
                case "qword":
                    resValue = RegistryValueKind.QWord;
                    break;

                default:
                    break;
            }

            return resValue;
        }

        #endregion
        #endregion
    }
}
