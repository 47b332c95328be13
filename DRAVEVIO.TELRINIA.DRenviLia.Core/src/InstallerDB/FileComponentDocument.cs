/*
 * Installs, uninstalls and rolls back a file-list component described by a FileListComponent from
 * the package XML, by copying the files that each FileCopy entry selects into a resolved
 * destination folder. The constructor derives id, version, name and description, resolving
 * '$'-marked text through the component's Strings table, then fills the download data and asks the
 * shared version checker whether the component is installed. Install saves each file it is about
 * to overwrite into a random temp folder and records the pair in fileBackupData, so a later
 * Rollback on the same object can copy those backups back. Every copied file is also recorded in
 * the registry as a value name under a Files subkey below the component ID. Uninstall reads that
 * list back and deletes the files that no other component lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriveApplicationBuilder = DRAVEVIO.DAB.DriveApplicationBuilder;
using DRenviLia = DRAVEVIO.TELRINIA.DRenviLia;
using DRenviLiaUtility = DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using Resource = DRAVEVIO.TELRINIA.DRenviLia.Core.Properties.Resource;
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Uninstall works only from the per-file registry record that Install writes and never rereads
    /// the FileCopy entries, so a file copied without a registry entry is not removed by Uninstall.
    /// </summary>
    internal class FileComponentDocument : InstallerComponentBase, IInstallerComponent, IInstallerCbpComponent
    {
        /// <summary>
        /// Registry path templates for the component list under HKLM. The Wow6432Node form is
        /// chosen whenever Environment.Is64BitOperatingSystem is true, and each template is passed
        /// to Utility.GetFilePathWithMajorVersion before any key is opened or created.
        /// </summary>
        private const string FILECOMPONENTREGISTRY64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\DriveApplicationBuilder\{0}";
        private const string FILECOMPONENTREGISTRY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DriveApplicationBuilder\{0}";
        private Guid id;
        private string version;
        private string name;
        private string description;
        private DriveApplicationBuilder.VersionChecker.InstallerDB.FileListComponent componentXml;
        private string descriptionFilePath;
        private InstallStatus installStatus;
        /// <summary>
        /// Fixed to FileList; the Type property returns it and nothing in this class changes it.
        /// </summary>
        private ComponentType compType = ComponentType.FileList;
        /// <summary>
        /// Taken from InstallerDataMgr.Instance when the field initializers run, before the
        /// constructor body, so the constructor's install check already uses it. Install, Uninstall
        /// and GetInstalledVersionForAdditionalPackage reuse the same checker.
        /// </summary>
        private DriveApplicationBuilder.VersionChecker.IVersionChecker1 versionChecker = DRenviLia.Core.InstallerDataMgr.Instance.InstallerVersionChkrInstance;
        /// <summary>
        /// Stays empty until GetInstalledVersionForAdditionalPackage finds an installed product
        /// version.
        /// </summary>
        private String installedVersion = string.Empty;

        /// <summary>
        /// Only a name is chosen in the constructor. Install creates the folder when it first
        /// reaches a copy attempt, and it is deleted again after a successful install or after any
        /// rollback.
        /// </summary>
        private string backupFolder;
        /// <summary>
        /// Holds one entry per overwritten destination, in copy order. Rollback replays the list,
        /// so a destination whose backup failed has no entry and is not restored.
        /// </summary>
        private IList<BackupFileData> fileBackupData;
        /// <summary>
        /// sourceFile is the backup copy inside backupFolder and destinationPath is the file it
        /// replaced; Rollback copies from the first to the second.
        /// </summary>
        struct BackupFileData
        {
            public string sourceFile { get; set; }
            public string destinationPath { get; set; }
        }

        /// <summary>
        /// Install, Uninstall and Rollback set a summary here on most of their paths, but the
        /// AlreadyInstalled and dependency-failure returns of Install leave any earlier text
        /// unchanged.
        /// </summary>
        public string StatusMessage { get; set; }
        /// <summary>
        /// Install, Uninstall and the registry calls read General.ID and General.Version from this
        /// object at call time. Id, Version, Name and Description keep the values derived in the
        /// constructor from the model it was given.
        /// </summary>
        public DriveApplicationBuilder.VersionChecker.InstallerDB.FileListComponent ComponentXml
        {
            get
            {
                return this.componentXml;
            }
            set
            {
                this.componentXml = value;
            }
        }

        public string DescriptionFilePath
        {
            get
            {
                return this.descriptionFilePath;

            }
            set
            {
                this.descriptionFilePath = value;
            }
        }

        /// <summary>
        /// Gets the Download Component Name, downloaded from DABVersion
        /// xml file referring this particular package being processed currently
        /// </summary>
        public string DownloadComponentName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the DownloadComponentLink which is downloaded from DABVersion
        /// xml file referring this particular package being processed currently
        /// </summary>
        public string DownloadComponentLink
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the Id of the package(obtained from Package xml as either 
        /// unique Guid or localized string
        /// </summary>
        public Guid Id
        {
            get { return this.id; }
        }
        /// <summary>
        /// Gets the version(obtained from Package xml
        /// </summary>
        public string Version
        {
            get { return this.version; }
        }
        /// <summary>
        /// Gets the name of the package(obtained from Package xml 
        /// as either directly from xml or from localized string
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }
        /// <summary>
        /// Gets the description of the package(obtained from Package xml 
        /// as either directly from xml or from localized string
        /// </summary>
        public string Description
        {
            get { return this.description; }
        }

        /// <summary>
        /// File-list components have no installer key, so this is always the empty string.
        /// </summary>
        public string InstallKey
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the component type
        /// </summary>
        public ComponentType Type
        {
            get { return this.compType; }
        }


        /// <summary>
        /// Gets the Intstall status of the component package
        /// </summary>
        public InstallStatus CompInstallStatus
        {
            get
            {
                return this.installStatus;
            }
        }

        /// <summary>
        /// Filled only by GetInstalledVersionForAdditionalPackage; before that call it is the empty
        /// string.
        /// </summary>
        public string CompInstalledVersion
        {
            get
            {
                return this.installedVersion;
            }
        }

        /// <summary>
        /// To store hashkey of the component being downloaded
        /// </summary>
        public string DownloadComponentHashKey
        {
            get;
            set;
        }

        /// <summary>
        /// To store download size of the componenet being downloaded in bytes
        /// </summary>
        public long DownloadComponentSize
        {
            get;
            set;
        }

        /// <summary>
        /// To store installationsize of the componenet being downloaded
        /// </summary>
        public long InstallationSize
        {
            // Install adds each FileCopy entry's FileSize to this total, and the total is not
            // reset at the start of a call.
            get;
            set;
        }

        public FileComponentDocument(DriveApplicationBuilder.VersionChecker.InstallerDB.FileListComponent comp)
        {
            this.componentXml = comp;

            // Everything else depends on General. When it is null, id stays Guid.Empty, the
            // strings stay null and fileBackupData is never created, so Rollback returns
            // RollbackFailed.
            if (this.componentXml.General != null)
            {
                // The Guid constructor throws on a malformed ID, and this line is outside the try
                // below, so the exception leaves the constructor.
                this.id = new Guid(this.componentXml.General.ID);
                this.version = this.componentXml.General.Version.Trim();
                // A Name containing '$' refers to the Strings table. For example, "$12$" is
                // trimmed of whitespace and of leading and trailing '$' to "12", and Find returns
                // the first Text whose id formats to "12" under the current UI culture. If nothing
                // matches, Find returns null and that null is passed on to
                // GetLocalizedStringFromPkgDescXml.
                if (this.componentXml.General.Name.Contains('$'))
                {
                    var componentNameText = this.componentXml.Strings.ToList().Find(delegate(DriveApplicationBuilder.VersionChecker.InstallerDB.Text str)
                    {
                        // The key is rebuilt from General.Name for every element compared. Only
                        // outer '$' characters are removed, so "$a$b$" is looked up as "a$b".
                        return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.componentXml.General.Name.Trim().Trim(new[] { '$' }));
                    });
                    this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(componentNameText);
                }
                else
                {
                    // A plain Name is stored exactly as given, without the Trim applied to a plain
                    // Description below.
                    this.name = this.componentXml.General.Name;
                }

                // Description uses the same '$' lookup as Name, keyed by its own trimmed text.
                if (this.componentXml.General.Description.Contains('$'))
                {
                    var descriptionText = this.componentXml.Strings.ToList().Find(delegate(DriveApplicationBuilder.VersionChecker.InstallerDB.Text str)
                    {
                        return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.componentXml.General.Description.Trim().Trim(new[] { '$' }));
                    });
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(descriptionText);

                    // A description that resolves to a relative path is made absolute against the
                    // folder of descriptionFilePath, once that path is set.
                    if (!string.IsNullOrEmpty(descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DriveApplicationBuilder.VersionChecker.InstallerDB.DescriptionStringType.RelativePath)
                    {
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    this.description = this.componentXml.General.Description.Trim();
                }

                // A failure in the download lookup or the install check is caught and logged with
                // the backup-folder message. The object is still constructed, keeping whatever
                // fields were set before the throw.
                try
                {
                    // Path.GetRandomFileName only produces a name and creates nothing on disk, so
                    // each instance gets its own backup location without touching the file system
                    // here.
                    backupFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    // The list exists before the two calls below, so it is non-null whenever
                    // General is set and the random path was built.
                    fileBackupData = new List<BackupFileData>();


                    GetComponentDownloadInstallData();
                    GetComponentInstallStatus();
                }
                catch (Exception ex)
                {
                    Log.Detailed.HandleException("Failed to create backup folder for Rollback in case of Installation failure", ex, true);
                }
            }
        }

        /// <summary>
        /// When the component XML has no Download node, the download data comes from the first
        /// object that versionChecker.GetComponentXmlObject returns for this ID and version from
        /// the DAB version description file. If that list is null or empty, all four properties
        /// keep their defaults: null strings and size 0. A first object that is not a
        /// FileListComponent, or that has no Download, gives empty strings and size 0.
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            IList<DriveApplicationBuilder.VersionChecker.IComponentXmlObject> listXmlCompObjects = null;
            if (this.componentXml.Download == null)
            {
                listXmlCompObjects = this.versionChecker.GetComponentXmlObject(this.componentXml.General.ID, this.componentXml.General.Version, DRenviLia.Core.InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                if ((listXmlCompObjects != null) && listXmlCompObjects.Count > 0)
                {
                    DriveApplicationBuilder.VersionChecker.InstallerDB.FileListComponent fstCompInstaller = listXmlCompObjects[0].CompXmlObject as DriveApplicationBuilder.VersionChecker.InstallerDB.FileListComponent;
                    this.DownloadComponentLink = fstCompInstaller != null && fstCompInstaller.Download != null ? fstCompInstaller.Download.FileURL : string.Empty;
                    this.DownloadComponentName = fstCompInstaller != null && fstCompInstaller.Download != null ? fstCompInstaller.Download.FileName : string.Empty;
                    this.DownloadComponentHashKey = fstCompInstaller != null && fstCompInstaller.Download != null ? fstCompInstaller.Download.FileHash : string.Empty;
                    this.DownloadComponentSize = fstCompInstaller != null && fstCompInstaller.Download != null ? fstCompInstaller.Download.FileSize : 0;
                }
            }
            else
            {
                // IsNullOrEmpty turns a null XML value into an empty string, so these three
                // strings are never null on this branch. The size expression yields FileSize
                // unchanged in every case, 0 included.
                this.DownloadComponentLink = string.IsNullOrEmpty(this.componentXml.Download.FileURL) ? string.Empty : this.componentXml.Download.FileURL;
                this.DownloadComponentName = string.IsNullOrEmpty(this.componentXml.Download.FileName) ? string.Empty : this.componentXml.Download.FileName;

                this.DownloadComponentHashKey = string.IsNullOrEmpty(this.componentXml.Download.FileHash) ? string.Empty : this.componentXml.Download.FileHash;
                this.DownloadComponentSize = this.componentXml.Download.FileSize != 0 ? this.componentXml.Download.FileSize : 0;
            }
        }
        /// <summary>
        /// InstalledSameVersion and InstalledDifferentVersion both count as AlreadyInstalled, so
        /// any installed version blocks a new install. A null result or any other status gives
        /// NotInstalled.
        /// </summary>
        private void GetComponentInstallStatus()
        {
            DriveApplicationBuilder.VersionChecker.IComponentResult componentResult = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, componentXml.General.Version, DRenviLia.Core.InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

            this.installStatus = (componentResult != null && ((componentResult.CompInstallStatus == DriveApplicationBuilder.VersionChecker.ComponentInstalledStatus.InstalledSameVersion) || (componentResult.CompInstallStatus == DriveApplicationBuilder.VersionChecker.ComponentInstalledStatus.InstalledDifferentVersion))) ? DRenviLia.Core.InstallStatus.AlreadyInstalled : DRenviLia.Core.InstallStatus.NotInstalled;
        }
        /// <summary>
        /// Install returns early without copying when the checker reports any installed version,
        /// when the user aborts at the package-manager prompt, or when dependency handling fails.
        /// Otherwise it processes every FileCopy entry and returns InstallationSuccess,
        /// InstallationSuccessPendingReboot when the backup folder cannot be deleted, or
        /// FilesInstallationFail. Any exception that escapes these steps is logged and also becomes
        /// FilesInstallationFail.
        /// </summary>
        public InstallStatus Install()
        {
            try
            {
                string strPackageName;
                string strDirScope;
                DriveApplicationBuilder.VersionChecker.IComponentResult installedInfo = null;
                InstallStatus StatusOfInstallation = InstallStatus.None;

                // Reset first. The AlreadyInstalled and user-abort returns below do not assign the
                // field, so after those returns CompInstallStatus reads None.
                this.installStatus = InstallStatus.None;
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Installing component '{0}', id: {1}, version: {2}...", this.name, this.Id, this.version));

                // The package folder is the download file name without its extension: a
                // DownloadComponentName of "Pack.zip" gives "Pack" under
                // PackagesExtractedScopePath. Relative SourceFiles folders are resolved against
                // this folder.
                strPackageName = System.IO.Path.GetFileNameWithoutExtension(this.DownloadComponentName);
                strDirScope = System.IO.Path.Combine(DRenviLia.Core.InstallerDataMgr.Instance.PackagesExtractedScopePath, strPackageName);

                // The installed state is queried again at call time, with the same arguments as
                // GetComponentInstallStatus, instead of reusing installStatus from the
                // constructor.
                installedInfo = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, componentXml.General.Version, DRenviLia.Core.InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);

                if (installedInfo != null)
                {
                    if ((installedInfo.CompInstallStatus == DriveApplicationBuilder.VersionChecker.ComponentInstalledStatus.InstalledSameVersion) || (installedInfo.CompInstallStatus == DriveApplicationBuilder.VersionChecker.ComponentInstalledStatus.InstalledDifferentVersion))
                    {
                        return DRenviLia.Core.InstallStatus.AlreadyInstalled;
                    }
                }

                // For this action the install is abandoned while a package manager instance is
                // running. ShowMsgIfPackageMgrInstanceRunning reports this through the ref flag.
                if (DRenviLia.Core.InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    bool isUserAbortedCurrentInstallation = false;

                    DRAVEVIO.TELRINIA.DRenviLia.Utilities.Utility.ShowMsgIfPackageMgrInstanceRunning(Resource.PackageManager_Running_Msg, ref isUserAbortedCurrentInstallation, true);
                    if (isUserAbortedCurrentInstallation)
                    {
                        Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "User aborted the current installation. Failed Installing component \"{0}\", Id: {1}, Version : {2} ***", this.name, this.Id, this.version));
                        this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component \"{0}\", Id: {1}, Version : {2} ", this.name, this.Id, this.version);
                        return InstallStatus.InstallationFail;
                    }
                }

                // Dependency failure, a missing prerequisite and a file failure are all reported
                // to the caller as FilesInstallationFail. Any other dependency status lets the
                // copy steps run.
                StatusOfInstallation = CheckDependenciesAndInstall(this.componentXml.General.Dependency).InstallationStatus;

                if (StatusOfInstallation == InstallStatus.DependencyInstallationFail || StatusOfInstallation == InstallStatus.PrerequisiteNotInstalled || StatusOfInstallation == InstallStatus.FilesInstallationFail)
                {
                    return this.installStatus = InstallStatus.FilesInstallationFail;
                }

                // isCopyFailed set to true means at least one FileCopy step or file
                // failed. The component is then reported as FilesInstallationFail, although files
                // that did copy stay in place.
                bool isCopyFailed = false;

                // Each entry is validated on its own. A bad source or destination sets
                // isCopyFailed, but the loop still goes on to the remaining entries, so later
                // files are copied.
                foreach (DriveApplicationBuilder.VersionChecker.InstallerDB.FileCopy objFileCopy in this.componentXml.FileCopy)
                {
                    string sourceBasePath = string.Empty;
                    string[] srcFilePaths = null;
                    // The declared size is added before any validation, so entries that later fail
                    // still count toward InstallationSize.
                    InstallationSize = InstallationSize + objFileCopy.FileSize;

                    //Reading data from xml directly - entering into specified steps one by one
                    string strSrcFolderPath = objFileCopy.SourceFiles.Replace("\"", string.Empty);
                    // The last segment of SourceFiles is the search pattern passed to
                    // Directory.GetFiles. For "bin\*.dll" the pattern is "*.dll", and the folder
                    // part "bin" is combined with strDirScope because it is not rooted. A value
                    // ending in a separator gives an empty pattern and takes the warning branch.
                    string strSrcFileExtn = Path.GetFileName(strSrcFolderPath);

                    // In the empty and no-pattern cases srcFilePaths stays null, and that null is
                    // what marks the entry as failed below.
                    if (string.IsNullOrEmpty(strSrcFolderPath))
                    {
                        Log.Detailed.LogInformation("\t xml node: <SourceFiles> value is empty!");
                    }
                    else if (string.IsNullOrEmpty(strSrcFileExtn))
                    {
                        Log.Detailed.LogWarning(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <SourceFiles> value {0} does not contain file extension!", strSrcFolderPath));
                    }
                    else
                    {
                        sourceBasePath = Path.GetDirectoryName(strSrcFolderPath);

                        if (Path.IsPathRooted(sourceBasePath) == false)
                        {
                            sourceBasePath = Path.GetFullPath(Path.Combine(strDirScope, sourceBasePath));
                        }

                        srcFilePaths = GetSrcFileNamesUnderFileCopyXmlNode(sourceBasePath, strSrcFileExtn);
                    }

                    // This single check covers the empty, no-pattern, missing-folder and no-match
                    // cases, because GetSrcFileNamesUnderFileCopyXmlNode returns null for the last
                    // two.
                    if (srcFilePaths == null)
                    {
                        Log.Detailed.LogWarning("\t Validation Failed on xml node <SourceFiles> value");
                        isCopyFailed = true;
                    }

                    // The expanded path is written back into the FileCopy object, so the in-memory
                    // XML model keeps the resolved folder after Install.
                    if (objFileCopy.DestinationFolder.Contains('%'))
                    {
                        objFileCopy.DestinationFolder = InstallerUtilities.ResolveEnvironmentVariablesInString(objFileCopy.DestinationFolder);
                    }

                    string strDstFolderPathActual = objFileCopy.DestinationFolder.Replace("\"", string.Empty);
                    string strCalDstFolder = string.Empty;
                    bool copyToInstallLoc = false;

                    if (string.IsNullOrEmpty(strDstFolderPathActual))
                    {
                        Log.Detailed.LogInformation("\t xml node: <DestinationFolder> value is empty!");
                    }
                    else
                    {
                        // The product key only matters when the destination is not rooted;
                        // GetDstFolderPathUnderFileCopy ignores it for absolute paths.
                        string switchKey = objFileCopy.DestinationInstallerProductKey;
                        strCalDstFolder = GetDstFolderPathUnderFileCopy(strDstFolderPathActual, switchKey, out copyToInstallLoc);
                    }

                    // An empty result covers both an empty node and a relative destination that
                    // could not be resolved. The entry is marked failed and no files are copied
                    // for it.
                    if (string.IsNullOrEmpty(strCalDstFolder))
                    {
                        Log.Detailed.LogWarning("\t Validation Failed on xml node <DestinationFolder> value");
                        isCopyFailed = true;
                    }

                    // Copying runs only when both sides are valid; a failure on either side skips
                    // the whole entry.
                    if (srcFilePaths != null && string.IsNullOrEmpty(strCalDstFolder) == false)
                    {
                        foreach (string strFilePath in srcFilePaths)
                        {
                            // Enumerated paths that no longer exist are skipped without setting
                            // isCopyFailed.
                            if (File.Exists(strFilePath))
                            {
                                try
                                {
                                    // The destination keeps the file's position below the source
                                    // folder. With sourceBasePath "C:\pkg\bin" and destination
                                    // "D:\App", the file "C:\pkg\bin\sub\a.dll" becomes
                                    // "D:\App\sub\a.dll". Directory.GetFiles returns paths that
                                    // start with the folder string it was given, and Replace
                                    // matches that prefix ordinally and case-sensitively.
                                    string strDestinationFilePath = Path.GetFullPath(strFilePath.Replace(sourceBasePath, strCalDstFolder));
                                    string strDestinationFolder = Path.GetDirectoryName(strDestinationFilePath);

                                    if (Directory.Exists(strDestinationFolder) == false)
                                    {
                                        DRenviLiaUtility.Utility.CreateDirectoryWithRetry(strDestinationFolder);
                                    }
                                    // Up to three attempts are made only when copyToInstallLoc is
                                    // true; for other destinations the first failure ends the
                                    // loop. Each failed attempt in the retry case waits 2000 ms,
                                    // so a file that never copies costs about six seconds.
                                    int retries = 0;
                                    while (retries < 3)
                                    {
                                        try
                                        {


                                            // The ReadOnly flag is cleared before the overwrite.
                                            // RemoveAttribute keeps every other attribute bit as
                                            // it was.
                                            if (File.Exists(strDestinationFilePath))
                                            {
                                                FileAttributes attributes = File.GetAttributes(strDestinationFilePath);

                                                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                                {
                                                    RetryHelper.DoWithRetry(() =>
                                                    {
                                                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                                                        File.SetAttributes(strDestinationFilePath, attributes);
                                                    }, true);

                                                }
                                            }

                                            // A failed backup is logged but does not stop the
                                            // copy. The file is then overwritten without an entry
                                            // in fileBackupData, and Rollback cannot restore it.
                                            try
                                            {
                                                if (!Directory.Exists(backupFolder))
                                                {
                                                    Utility.CreateDirectoryWithRetry(backupFolder);
                                                }
                                                if (File.Exists(strDestinationFilePath))
                                                {
                                                    // Backups get random names in one flat folder. The
                                                    // original location exists only in fileBackupData,
                                                    // so Rollback needs the list, not the folder layout.
                                                    string backupFilePath = Path.Combine(backupFolder, Path.GetRandomFileName());
                                                    Utility.CopyFileWithRetry(strDestinationFilePath, backupFilePath, true);
                                                    BackupFileData fileRestoreData = new BackupFileData();
                                                    fileRestoreData.sourceFile = backupFilePath;
                                                    fileRestoreData.destinationPath = strDestinationFilePath;
                                                    fileBackupData.Add(fileRestoreData);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.Detailed.HandleException("Exception occured during copying file to temp folder for rollback", ex, true);
                                            }

                                            DRenviLiaUtility.Utility.CopyFileWithRetry(strFilePath, strDestinationFilePath, true);
                                            // The registry record is written right after each file
                                            // is copied. If this write throws, the catch below
                                            // treats it like a copy failure, and for
                                            // install-location targets the whole attempt is
                                            // repeated, backup and copy included.
                                            AddInstallationDataInRegistry(this.componentXml.General.ID, this.Name, this.componentXml.General.Version, this.Description, strDestinationFilePath);


                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Destinations outside a product install location get
                                            // a single attempt: failure is flagged and logged at
                                            // once.
                                            if (copyToInstallLoc)
                                            {
                                                retries++;
                                                Thread.Sleep(2000);
                                                // On the third failure the flag is set. The while
                                                // condition then ends the loop, because retries has
                                                // reached 3.
                                                if (retries == 3)
                                                {
                                                    isCopyFailed = true;
                                                    Log.Detailed.HandleException(ex, true);
                                                }
                                            }
                                            else
                                            {
                                                isCopyFailed = true;
                                                Log.Detailed.HandleException(ex, true);
                                                break;
                                            }


                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures in path building or in creating the destination
                                    // folder mark the component failed but affect only this file;
                                    // the loop goes on to the next one.
                                    isCopyFailed = true;
                                    Log.Detailed.HandleException(ex, true);
                                }
                            }
                        }
                    }
                }

                // The backup folder is removed only on success. If the delete throws, MoveFileEx
                // with DelayUntilReboot schedules the removal, and the result becomes
                // InstallationSuccessPendingReboot instead of InstallationSuccess.
                if (isCopyFailed == false)
                {
                    this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Installed component '{0}', Id: {1}, Version : {2}" + Environment.NewLine, name, Id, version));
                    
                    try
                    {
                        Directory.Delete(backupFolder, true);
                    }
                    catch (Exception)
                    {
                        NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.DelayUntilReboot);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Reboot is required." + Environment.NewLine));
                        return this.installStatus = InstallStatus.InstallationSuccessPendingReboot;
                    }

                    return this.installStatus = InstallStatus.InstallationSuccess;
                   
                }
                else
                {
                    
                    // On failure the backup folder and fileBackupData are kept, so Rollback can
                    // still restore the overwritten files.
                    this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                    return this.installStatus = InstallStatus.FilesInstallationFail;
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the per-file handlers end up here. The method then falls
                // through to return installStatus, now FilesInstallationFail.
                Log.Detailed.HandleException(ex, true);
                this.installStatus = InstallStatus.FilesInstallationFail;
                this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} ", name, Id, version);
            }

            return this.installStatus;
        }

        /// <summary>
        /// Records one installed file. It opens, or creates, the component list key and then the
        /// component's ID subkey; Name, Version and Description are written only when that subkey
        /// is new. filePath is then added as a value name with an empty value under Files. Because
        /// an existing ID key is not rewritten, its Name and Version stay those of the install that
        /// created it. Failures are logged and rethrown to Install.
        /// </summary>
        private void AddInstallationDataInRegistry(string componentId, string name, string version, string description, string filePath)
        {

            RegistryKey componentListkey = null;
            RegistryKey componentIdSubKey = null;
            RegistryKey fileSubKey = null;

            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    // Opened writable because subkeys and values are added below; OpenSubKey
                    // returns null when the key is missing, which leads to creating it.
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY));
                    }
                }
                else
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64));
                    }
                }

                if (componentListkey != null)
                {
                    componentIdSubKey = componentListkey.OpenSubKey(componentId, true);
                    if (componentIdSubKey == null)
                    {
                        componentIdSubKey = componentListkey.CreateSubKey(componentId);
                        componentIdSubKey.SetValue("Name", name);
                        componentIdSubKey.SetValue("Version", version);
                        componentIdSubKey.SetValue("Description", description);

                    }
                    if (componentIdSubKey != null)
                    {
                        fileSubKey = componentIdSubKey.OpenSubKey("Files", true);
                        if (fileSubKey == null)
                        {
                            fileSubKey = componentIdSubKey.CreateSubKey("Files");
                        }
                        // The full file path is the value name. Recording the same path twice
                        // overwrites the empty value, so the Files key holds each path once.
                        fileSubKey.SetValue(filePath, String.Empty);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to add the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(ex.Message + ex.StackTrace);

                throw;
            }
            finally
            {
                fileSubKey.Close();
                componentIdSubKey.Close();
                componentListkey.Close();
            }
        }

        /// <summary>
        /// Returns true when any component ID other than componentId lists the file's full path
        /// under its Files key; path comparison ignores case. The break leaves only the inner loop,
        /// but fileFound then stays true. Any exception is logged and gives false, and Uninstall
        /// then deletes the file. Like the other registry calls, it creates the list key when it is
        /// missing.
        /// </summary>
        private bool CheckIfFileIsInstalledByAnotherComponent(string componentId, FileInfo filetodelete)
        {
            RegistryKey componentListkey = null;
            RegistryKey componentIdSubKey = null;
            RegistryKey fileSubKey = null;
            bool fileFound = false;
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY));
                    }
                }
                else
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64));
                    }
                }
                if (componentListkey != null)
                {
                    string[] subkeys = componentListkey.GetSubKeyNames();
                    foreach (string subkey in subkeys)
                    {
                        // The ID is compared with ordinal, case-sensitive string.Equals.
                        if (!subkey.Equals(componentId))
                        {
                            componentIdSubKey = componentListkey.OpenSubKey(subkey, true);
                            if (componentIdSubKey != null)
                            {
                                fileSubKey = componentIdSubKey.OpenSubKey("Files", true);
                                if (fileSubKey != null)
                                {
                                    string[] filenames = fileSubKey.GetValueNames();
                                    foreach (string filename in filenames)
                                    {
                                        if (filename.Equals(filetodelete.FullName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            fileFound = true;
                                            break;
                                        }
                                    }
                                    fileSubKey.Close();
                                }
                                componentIdSubKey.Close();
                            }
                        }
                    }
                    componentListkey.Close();
                }
                return fileFound;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex);
                fileFound = false;
                return fileFound;
            }
        }


        /// <summary>
        /// Deletes the component's ID key only when its stored Name and Version both equal the
        /// arguments. GetValue falls back to an empty string, so a key without these values never
        /// matches a non-empty name. description and filePath appear only in the failure log.
        /// </summary>
        private void RemoveInstallationDataFromRegistry(string componentId, string name, string version, string description, string filePath)
        {
            RegistryKey componentListkey = null;
            RegistryKey componentIdSubKey = null;
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY));
                    }
                }
                else
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64));
                    }
                }
                if (componentListkey != null)
                {
                    componentIdSubKey = componentListkey.OpenSubKey(componentId, true);
                    if (componentIdSubKey != null && componentIdSubKey.GetValue("Name", string.Empty).Equals(name) && componentIdSubKey.GetValue("Version", string.Empty).Equals(version))
                    {
                        componentIdSubKey.Close();
                        componentListkey.DeleteSubKey(componentId);
                    }
                    componentListkey.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to remove the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(ex.Message + ex.StackTrace);

                throw;
            }
            finally
            {
                componentIdSubKey.Close();
                componentListkey.Close();
            }
        }


        /// <summary>
        /// Removes one file's value from the component's Files key when the stored Version equals
        /// version. Once Files has no values left, the whole ID key tree goes too. For example,
        /// with two listed files the first call leaves one value and both keys stay; the second
        /// call empties Files and deletes the ID key with its Name, Version and Description. A
        /// version mismatch leaves the registry untouched, and failures are logged and rethrown.
        /// </summary>
        private void UpdateInstallationDataInRegistry(string componentId, string name, string version, string filePath)
        {
            RegistryKey componentListkey = null;
            RegistryKey componentIdSubKey = null;
            RegistryKey fileSubKey = null;
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY));
                    }
                }
                else
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64));
                    }
                }
                if (componentListkey != null)
                {
                    componentIdSubKey = componentListkey.OpenSubKey(componentId, true);
                    if (componentIdSubKey != null)
                    {
                        if (componentIdSubKey.GetValue("Version", string.Empty).Equals(version))
                        {
                            fileSubKey = componentIdSubKey.OpenSubKey("Files", true);
                            if (fileSubKey != null)
                            {
                                // DeleteValue throws when the path is not listed, and that
                                // exception reaches Uninstall through the rethrow below.
                                fileSubKey.DeleteValue(filePath);
                                if (fileSubKey.GetValueNames().Length == 0)
                                {
                                    fileSubKey.Close();
                                    componentIdSubKey.Close();
                                    componentListkey.DeleteSubKeyTree(componentId);
                                }
                                else
                                {
                                    fileSubKey.Close();
                                    componentIdSubKey.Close();
                                }
                            }
                        }
                        componentListkey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to remove the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(ex.Message + ex.StackTrace);

                throw;
            }
            finally
            {
                fileSubKey.Close();
                componentIdSubKey.Close();
                componentListkey.Close();
            }
        }
        /// <summary>
        /// Only a NotInstalled answer from the checker stops the uninstall early, and it is
        /// reported as UninstallationSuccess; a null answer or any installed status goes on. Files
        /// come from this component's Files key for the matching version. Each file that no other
        /// component lists is deleted if present and has its registry value removed. Files shared
        /// with another component stay on disk and stay in this component's list.
        /// </summary>
        public InstallStatus Uninstall()
        {

            InstallStatus retStatus = InstallStatus.Unknown;
            DirectoryInfo rollbackDir = null;
            // backupDir is the source folder for CopyDirectories in the catch block and is removed
            // by the finally block.
            DirectoryInfo backupDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            backupDir.Create();
            DriveApplicationBuilder.VersionChecker.IComponentResult installedInfo = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, componentXml.General.Version, DRenviLia.Core.InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
            if (installedInfo != null && installedInfo.CompInstallStatus == DriveApplicationBuilder.VersionChecker.ComponentInstalledStatus.NotInstalled)
            {
                this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Uninstallation of the component cannnot be performed as it is not Installed :  '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
                 Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Uninstallation of the component cannnot be performed as it is not Installed :  '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version));
                return InstallStatus.UninstallationSuccess;
            }
            try
            {

                string[] filestobedeleted = GetAllInstalledFiles(this.componentXml.General.ID, this.componentXml.General.Version);
                // No recorded files counts as success. This happens when there is no ID key, the
                // stored version differs, or the Files key is missing.
                if (filestobedeleted == null || filestobedeleted.Length == 0)
                {
                    this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version));
                    retStatus = InstallStatus.UninstallationSuccess;
                }
                else
                {
                    foreach (string file in filestobedeleted)
                    {
                        FileInfo fileinfo = new FileInfo(file);

                        // A file listed by any other component is kept on disk and keeps its value
                        // here, so this component's ID key also survives the uninstall.
                        if (!CheckIfFileIsInstalledByAnotherComponent(this.componentXml.General.ID, fileinfo))
                        {
                            // A file already missing from disk still has its registry value
                            // removed, so stale entries are cleaned up.
                            if (File.Exists(file))
                            {
                                Utility.DeleteFileWithRetry(fileinfo, true);
                            }
                            // An exception from the delete or from this update ends the loop.
                            // Files not yet processed remain, and the catch reports
                            // UninstallationFail.
                            UpdateInstallationDataInRegistry(this.componentXml.General.ID, this.Name, this.componentXml.General.Version, fileinfo.FullName);
                        }
                    }
                    this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version));
                    retStatus = InstallStatus.UninstallationSuccess;
                }
                return retStatus;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                retStatus = InstallStatus.UninstallationFail;
                CopyDirectories(backupDir, rollbackDir);
                return retStatus;
            }
            finally
            {
                DRenviLiaUtility.Utility.DeleteDirectoryAndFilesWithRetry(backupDir, false);
            }
        }


        /// <summary>
        /// Returns the value names under Files when the stored Version equals version, otherwise an
        /// empty array. The keys below the list key are opened read-only. Exceptions are logged and
        /// rethrown to Uninstall.
        /// </summary>
        private string[] GetAllInstalledFiles(string componentId, string version)
        {
            string[] filepaths = new string[0];
            RegistryKey componentListkey = null;
            RegistryKey componentIdSubKey = null;
            RegistryKey fileSubKey = null;
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY));
                    }
                }
                else
                {
                    componentListkey = Registry.LocalMachine.OpenSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64), true);
                    if (componentListkey == null)
                    {
                        componentListkey = Registry.LocalMachine.CreateSubKey(Utility.GetFilePathWithMajorVersion(FILECOMPONENTREGISTRY64));
                    }
                }
                if (componentListkey != null)
                {
                    componentIdSubKey = componentListkey.OpenSubKey(componentId);
                    if (componentIdSubKey != null)
                    {
                        // GetValue falls back to an empty string, so a key without a Version value
                        // never matches a non-empty version.
                        if (componentIdSubKey.GetValue("Version", string.Empty).Equals(version))
                        {
                            fileSubKey = componentIdSubKey.OpenSubKey("Files");
                            if (fileSubKey != null)
                            {
                                filepaths = fileSubKey.GetValueNames();
                                fileSubKey.Close();
                            }
                        }
                        componentIdSubKey.Close();
                    }
                    componentListkey.Close();
                }
                return filepaths;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message + ex.StackTrace);
                throw;

            }


        }

        /// <summary>
        /// Builds a map from each KeyFile's HashKey to its expected full path and FileVersion, then
        /// asks the checker about a component made from that map and the General data.
        /// installedVersion is set from the installed product version, or to empty when the result
        /// carries none. A null result leaves installedVersion as it was. Any failure, including a
        /// duplicate HashKey rejected by Dictionary.Add, is only logged and also leaves
        /// installedVersion unchanged.
        /// </summary>
        public void GetInstalledVersionForAdditionalPackage()
        {
            try
            {
                Dictionary<string, Tuple<string, string>> collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
                componentXml.File_InstallCheck.KeyFiles.ToList().ForEach((keyFileObj) =>
                {
                    string fileName = string.Empty;
                    string destFolderPath = string.Empty;
                    string compVersion = keyFileObj.FileVersion;

                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                    {
                        destFolderPath = keyFileObj.DestinationFolder;
                        if (destFolderPath.Contains('%'))
                        {
                            destFolderPath = InstallerUtilities.ResolveEnvironmentVariablesInString(keyFileObj.DestinationFolder);
                        }
                        // Path.Combine receives one string that is already concatenated, so
                        // DestinationFolder must end in a separator for the name to land inside
                        // it: "C:\App\" and "a.dll" give "C:\App\a.dll".
                        fileName = Path.Combine(destFolderPath + keyFileObj.Name);
                    }
                    else
                    {
                        char[] trimValues = new char[] { '.', '\\' };
                        string installLocation = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                        // Leading '.' and '\' characters are stripped before the folder is
                        // appended to the install location. For example, ".\bin\" becomes "bin\",
                        // and with "C:\Prod\" and "a.dll" the result is "C:\Prod\bin\a.dll";
                        // "..\x\" likewise becomes "x\". If the install location is missing,
                        // DestinationFolder and Name are joined as given.
                        fileName = (Directory.Exists(installLocation) && !string.IsNullOrEmpty(installLocation)) ? Path.Combine((installLocation + keyFileObj.DestinationFolder.TrimStart(trimValues) + keyFileObj.Name)) : keyFileObj.DestinationFolder + keyFileObj.Name;
                    }
                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileName, compVersion));
                });

                DriveApplicationBuilder.VersionChecker.IComponentInfo componentInfo = new DriveApplicationBuilder.VersionChecker.ComponentInfo(componentXml.General.ID, componentXml.General.Version, collFileHashIdPath, componentXml.General.Name, componentXml.General.Description, DriveApplicationBuilder.VersionChecker.ComponentType.FileList);
                DriveApplicationBuilder.VersionChecker.IComponentResult componentResult = this.versionChecker.CheckIfComponentInstalled(componentInfo);
                if (componentResult != null)
                {
                    // Empty when the checker supplies no install data or no installed product
                    // version.
                    this.installedVersion = (componentResult.GetCompInstallData != null && componentResult.GetCompInstallData.CompInstalledProductVersion != null) ? componentResult.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while getting installed version of additional special file package component. {0}", ex.Message);
            }
        }


        /// <summary>
        /// Recursively copies every file and subfolder of the first argument into the second,
        /// creating subfolders through CreateSubdirectory. Inside this method the parameter named
        /// Directory hides the System.IO.Directory class. The first failure at any level is logged
        /// and that call returns false, leaving files already copied in place. A nested call's
        /// false result is not checked by its caller.
        /// </summary>
        public bool CopyDirectories(DirectoryInfo Directory, DirectoryInfo BackupDirectory)
        {
            try
            {
                foreach (DirectoryInfo subdir in Directory.GetDirectories())
                {
                    CopyDirectories(subdir, BackupDirectory.CreateSubdirectory(subdir.Name));
                }
                foreach (FileInfo file in Directory.GetFiles())
                {

                        Utility.CopyFileWithRetry(file.FullName,  Path.Combine(BackupDirectory.FullName, file.Name), true);
                    
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                return false;

            }

        }
        /// <summary>
        /// Runs Uninstall and keeps UninstallationSuccess as it is; any other result becomes
        /// UninstallationFail. RepairFail comes only from an exception escaping Uninstall, such as
        /// one from the steps before its try block.
        /// </summary>
        public InstallStatus Repair()
        {
            InstallStatus retStatus;
            try
            {
                InstallStatus status = Uninstall();
                if (status.Equals(InstallStatus.UninstallationSuccess))
                {
                    retStatus = InstallStatus.UninstallationSuccess;
                }
                else
                {
                    retStatus = InstallStatus.UninstallationFail;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException(ex, true);
                retStatus = InstallStatus.RepairFail;
            }
            return retStatus;
        }

        ///<summary>
        ///Handle for Rollback operation for any failed Dependency package installation
        ///
        ///</summary>
        ///<returns> Returns Failed or successful rollback. </returns>
        public InstallStatus Rollback()
        {
            // Copies each backup in fileBackupData over its original destination, in the order
            // recorded. Only overwritten files are restored; files that did not exist before
            // Install have no entry and stay in place. When General was missing at construction
            // the list is null and the result is RollbackFailed.
            if (fileBackupData != null)
            {
                bool isCopyFailed = false;
                foreach (BackupFileData fileDetails in fileBackupData)
                {
                    string strDestinationFilePath = fileDetails.destinationPath;
                    string strFilePath = fileDetails.sourceFile;

                    int retries = 0;
                    // Each restore gets up to three attempts 2000 ms apart, and every failure is
                    // logged. Only the third failure marks the rollback failed; the loop then
                    // moves on to the next entry.
                    while (retries < 3)
                    {
                        try
                        {
                            if (File.Exists(strDestinationFilePath))
                            {
                                FileAttributes attributes = File.GetAttributes(strDestinationFilePath);

                                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    RetryHelper.DoWithRetry(() =>
                                    {
                                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                                        File.SetAttributes(strDestinationFilePath, attributes);
                                    }, true);

                                }
                            }
                            DRenviLiaUtility.Utility.CopyFileWithRetry(strFilePath, strDestinationFilePath, true);
                            break;
                        }
                        catch (Exception ex)
                        {
                            retries++;
                            Thread.Sleep(2000);
                            if (retries == 3)
                            {
                                isCopyFailed = true;
                                Log.Detailed.HandleException(ex, true);
                            }
                            else
                            {
                                Log.Detailed.HandleException(ex, true);
                            }
                        }
                    }
                }
                // The backup folder is deleted afterwards whatever the outcome. If the delete
                // throws, removal is scheduled for reboot and the status is still RollbackSuccess
                // or RollbackFailed, with StatusMessage replaced by the reboot notice.
                if (!isCopyFailed)
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully rolled back component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully rolled back component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                    try
                    {
                        Directory.Delete(backupFolder, true);
                        return installStatus = InstallStatus.RollbackSuccess;
                    }
                    catch (Exception)
                    {
                        NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.DelayUntilReboot);
                        StatusMessage = "Reboot is required.";
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + StatusMessage + Environment.NewLine));
                        return installStatus = InstallStatus.RollbackSuccess;
                    }

                }
                else
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to rollback component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Failed to rollback component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                    try
                    {
                        Directory.Delete(backupFolder, true);
                        return installStatus = InstallStatus.RollbackFailed;
                    }
                    catch (Exception)
                    {
                        NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.DelayUntilReboot);
                        StatusMessage = "Reboot is required.";
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + StatusMessage + Environment.NewLine));
                        return installStatus = InstallStatus.RollbackFailed;
                    }
                }
            }
            else return InstallStatus.RollbackFailed;
        }

        /// <summary>
        /// Returns an empty string when a relative destination cannot be resolved, because the
        /// product key is empty or its install folder is empty or missing; Install treats that as a
        /// failed entry. copyToInstallLocation becomes true only for a relative destination
        /// resolved under an existing install folder, and that is what enables Install's
        /// three-attempt retry.
        /// </summary>
        private static string GetDstFolderPathUnderFileCopy(string actualDstFolder, string installerProdKey, out bool copyToInstallLocation)
        {
            copyToInstallLocation = false;
            string calDstFolder = string.Empty;
            // Case I : When Destination path is not absolute in the xml
            if (!Path.IsPathRooted(actualDstFolder))
            {
                if (string.IsNullOrEmpty(installerProdKey))
                {
                    Log.Detailed.LogInformation("\t xml node: <DestinationInstallerProductKey> value is empty!");
                }
                else
                {
                    string installLocation = DRenviLiaUtility.InstallerUtilities.GetInstallationFolderPath(installerProdKey);

                    if (string.IsNullOrEmpty(installLocation))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <DestinationInstallerProductKey> {0} related dir path is empty!", installerProdKey));
                    }
                    else if (!Directory.Exists(installLocation))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <DestinationInstallerProductKey> {0} related dir path '{1}' doesnot exists!", installerProdKey, installLocation));
                    }
                    else
                    {
                        copyToInstallLocation = true;
                        //  If the Destination folder path does not contain a file extension, it is used directly.
                        //  Else, only its directory part is used.
                        if (string.IsNullOrEmpty(Path.GetExtension(actualDstFolder)))
                        {
                            calDstFolder = actualDstFolder;
                        }
                        else
                        {
                            Log.Detailed.LogInformation("Destination folder path contains file extension. Application ignore it.");
                            calDstFolder = Path.GetFullPath(Path.GetDirectoryName(actualDstFolder));
                        }

                        // For a destination without an extension, "bin" under install location
                        // "C:\Prod" gives "C:\Prod\bin". GetFullPath also collapses "..":
                        // "..\shared" under "C:\Prod" gives "C:\shared".
                        calDstFolder = Path.GetFullPath(Path.Combine(installLocation, calDstFolder));
                    }
                }
            }
            else     // Case II : When Destination Path is absolute in the xml
            {
                // Any dot in the last segment counts as an extension, so both "D:\App\tool.exe"
                // and "D:\App\v1.2" resolve to "D:\App".
                if (string.IsNullOrEmpty(Path.GetExtension(actualDstFolder)))
                {
                    //If the Destination folder path does not contain a file extension, it is used directly.
                    calDstFolder = Path.GetFullPath(actualDstFolder);
                }
                else
                {
                    Log.Detailed.LogInformation("Destination folder path contains file extension. Application ignore it.");
                    calDstFolder = Path.GetFullPath(Path.GetDirectoryName(actualDstFolder));
                }
            }
            return calDstFolder;
        }

        /// <summary>
        /// Searches the folder and all of its subfolders with the given pattern. A missing folder
        /// and an empty result both return null, so Install needs only one null check to reject the
        /// entry.
        /// </summary>
        private static string[] GetSrcFileNamesUnderFileCopyXmlNode(string srcFolderPath, string searchFileWithExt)
        {
            string[] srcFilePaths = null;
            // Validate source folder path
            if (!Directory.Exists(srcFolderPath))
            {
                Log.Detailed.LogWarning(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <SourceFiles> value {0} is not a valid directory path!", srcFolderPath));
            }
            else
            {
                // If found, retrieve all files name with search filter
                srcFilePaths = Directory.GetFiles(srcFolderPath, searchFileWithExt, SearchOption.AllDirectories);

                if (srcFilePaths == null || srcFilePaths.ToList().Count <= 0)
                {
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t The given directory does not contain files with extension '{0}'", searchFileWithExt));
                    srcFilePaths = null;
                }
            }
            return srcFilePaths;
        }

        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears only the given bits: ReadOnly | Archive with ReadOnly removed leaves Archive.
            return attributes & (~attributesToRemove);
        }

        /// <summary>
        /// Gets or sets the option ids.
        /// </summary>
        public string[] OptionIds
        {
            get;
            set;
        }
    }
                       
}
