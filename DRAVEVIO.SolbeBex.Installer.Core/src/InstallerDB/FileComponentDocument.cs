/*
 * Installs, uninstalls and rolls back a component made of files: each FileCopy entry's matching
 * source files are copied from a package folder into a destination folder, and every copied path
 * is recorded as a value under a per-component registry key. The constructor reads identity
 * strings from the component XML, takes download details from that XML or from the version
 * checker, and caches whether the component is already installed. Install backs up each
 * destination file it is about to overwrite into a temp folder and records the pair in
 * fileBackupData, so Rollback, called later on the same instance, can copy those backups back.
 * Uninstall reads the registered file list, deletes the files no other component has registered,
 * and prunes the registry entries. Each registry method uses the Wow6432Node key on 64-bit Windows
 * and the plain key on 32-bit Windows.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Core.Properties;
using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using System.Diagnostics;
using System.Threading;
using DRAVEVIO.TELRINIA.GAC.Utilities.Retry;
using File = System.IO.File;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Instance state links the phases: backupFolder and fileBackupData are filled by Install and
    /// read by Rollback, and installStatus holds the latest result reported through
    /// CompInstallStatus. Install and Rollback must therefore run on the same object for a restore
    /// to find its backups.
    /// </summary>
    internal class FileComponentDocument : InstallerComponentBase, IInstallerComponent, IInstallerCbpComponent
    {
        #region Declarations
        /// <summary>
        /// Key template used when Environment.Is64BitOperatingSystem is true. Every registry method
        /// first passes the template through Utility.GetFilePathWithMajorVersion and then opens the
        /// result under HKEY_LOCAL_MACHINE.
        /// </summary>
        private const string FILECOMPONENTREGISTRY64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\DriveApplicationBuilder\{0}";
        /// <summary>
        /// Key template used only on 32-bit Windows. It goes through the same
        /// Utility.GetFilePathWithMajorVersion step as the 64-bit template.
        /// </summary>
        private const string FILECOMPONENTREGISTRY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DriveApplicationBuilder\{0}";
        /// <summary>
        /// id, version, name and description are set only in the constructor, and only when the XML
        /// has a General node. Otherwise they keep their defaults: Guid.Empty and null.
        /// </summary>
        private Guid id;
        private string version;
        private string name;
        private string description;
        private FileListComponent componentXml;
        /// <summary>
        /// Base path for resolving a localized description that names a file. The constructor reads
        /// it through the property's backing field.
        /// </summary>
        private string descriptionFilePath;
        /// <summary>
        /// Always FileList for this class; nothing here reassigns it.
        /// </summary>
        private ComponentType compType = ComponentType.FileList;
        /// <summary>
        /// Set first by GetComponentInstallStatus in the constructor. Install and Rollback then
        /// overwrite it with each run's result.
        /// </summary>
        private InstallStatus installStatus;       
        /// <summary>
        /// Taken from the shared InstallerDataMgr instance when the object is created. Every
        /// install-state query in this class goes through it.
        /// </summary>
        private IVersionChecker versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
        /// <summary>
        /// Stays empty until GetInstalledVersionForAdditionalPackage gets a product version back
        /// from the checker.
        /// </summary>
        private string installedVersion = string.Empty;
        /// <summary>
        /// A random folder name under the user temp path. Only the path is fixed at construction.
        /// Install creates the folder on its first copy attempt, and the success and rollback paths
        /// delete it.
        /// </summary>
        private string backupFolder;
        /// <summary>
        /// One restore record: sourceFile is the backup copy inside backupFolder and
        /// destinationPath is the file it was taken from. Rollback copies sourceFile back over
        /// destinationPath.
        /// </summary>
        private struct BackupFileData
        {
            public string sourceFile { get; set;}
            public string destinationPath { get; set; }
        };
        /// <summary>
        /// Kept in the order files were backed up. A destination that is backed up on more than one
        /// attempt gets more than one entry.
        /// </summary>
        private IList<BackupFileData> fileBackupData;
        /// <summary>
        /// Human-readable outcome text written by Install, Uninstall and Rollback alongside their
        /// returned status.
        /// </summary>
        public string StatusMessage { get; set; }
        #endregion
        #region Properties
        public FileListComponent ComponentXml
        {
            get
            {
                return componentXml;
            }
            set
            {
                componentXml = value;
            }
        }

        public string DescriptionFilePath
        {
            get
            {
                return descriptionFilePath;
            }
            set
            {
                descriptionFilePath = value;
            }
        }

        /// <summary>
        /// Filled by GetComponentDownloadInstallData. It is set to an empty string when no download
        /// information is found, and left null when the checker returns no objects.
        /// </summary>
        public string DownloadComponentName { get; private set; }

        /// <summary>
        /// Same source and same empty or null rules as DownloadComponentName.
        /// </summary>
        public string DownloadComponentLink { get; private set; }

        public Guid Id
        {
            get
            {
                return id;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
        }

        public string Name
        {
            get 
            {
                return name;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        /// <summary>
        /// Always empty for this component type. File components are tracked through the registry
        /// Files list, not through an install key.
        /// </summary>
        public string InstallKey
        {
            get 
            {
                return string.Empty;
            }
        }

        public ComponentType Type
        {
            get 
            {
                return compType;
            }

        }

        /// <summary>
        /// Reflects the last status stored in the field. Install's AlreadyInstalled early return
        /// does not update it.
        /// </summary>
        public InstallStatus CompInstallStatus
       {
            get
            {
                return installStatus;
            }
        }

        public string CompInstalledVersion
        {
            get
            {
                return installedVersion;
            }
        }

       /// <summary>
       /// Filled by GetComponentDownloadInstallData together with the link and name.
       /// </summary>
       public string DownloadComponentHashKey { get; set; }

       /// <summary>
       /// Zero when no download node supplies a size.
       /// </summary>
       public long DownloadComponentSize { get; set; }

        /// <summary>
        /// Grows by each FileCopy entry's FileSize on every Install call. Nothing in this class
        /// resets it.
        /// </summary>
        public long InstallationSize { get; set; }
        #endregion

        /// <summary>
        /// Everything depends on General: when it is null, the identity fields stay at their
        /// defaults, no download data or install status is looked up, and backupFolder and
        /// fileBackupData stay null.
        /// </summary>
        public FileComponentDocument( FileListComponent comp)
        {
          componentXml = comp;
          if (componentXml.General != null)
          {
              // The Guid constructor throws FormatException on a malformed ID. This call is
              // outside the try below, so such an ID makes construction fail.
              id = new Guid(componentXml.General.ID);
              version = componentXml.General.Version.Trim();
            
              // A name containing '$' is treated as a reference into the Strings table. For
              // example, "$12$" is trimmed to "12" and matched against each Text entry's id
              // rendered in the current UI culture. When nothing matches, Find yields null and
              // that null is passed on to GetLocalizedStringFromPkgDescXml.
              if(componentXml.General.Name.Contains(@"$"))
              {
                Text componentNameText = componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(componentXml.General.Name.Trim().Trim('$')));
                name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(componentNameText);
              }
              else
              {
                // A plain name is used untrimmed, unlike the description below.
                name = componentXml.General.Name;
              }

            // Uses the same '$' lookup scheme as the name.
            if (componentXml.General.Description.Contains(@"$"))
            {
                Text descriptionText = componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(componentXml.General.Description.Trim().Trim('$')));
                description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(descriptionText);
                if (!string.IsNullOrEmpty(descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.File)
                {
                    // A localized description that is a file path is made absolute relative to the
                    // folder of descriptionFilePath, once that path is set.
                    description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                }
            }
            else
            {              
                // A literal description is trimmed of surrounding whitespace.
                description = componentXml.General.Description.Trim();
            }

            // Any exception from these lookups is logged under the backup-folder message and
            // swallowed, so the object is still built. Download data may then be unset and
            // installStatus stays None.
            try
            {
                // Path.GetRandomFileName only generates a name; no folder is created here.
                backupFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                fileBackupData = new List<BackupFileData>();
                // Download data must be resolved before Install, because Install derives the
                // package folder from DownloadComponentName.
                GetComponentDownloadInstallData();
                GetComponentInstallStatus();
            }
            catch(Exception exception)
            {
                Log.Detailed.HandleException("Failed to create backup folder for Rollback in case of Installation failure", exception);
            }
           }
        }

        /// <summary>
        /// This method gets the component download install data
        /// </summary>
        private void GetComponentDownloadInstallData()
        {
            // Works in two ways. When the XML carries a Download node, its values are copied, with
            // null strings turned into empty ones. Otherwise the version checker is asked for the
            // component by ID and version, and only the first returned object is used, and only if
            // it is a FileListComponent with a Download node. If the checker returns null or an
            // empty list, all four properties are left untouched.
            FileListComponent compXMLObject = null;
            if(componentXml.Download == null)
            {
                IList<IComponentXmlObject> compXMLObjects = versionChecker.GetComponentXmlObject(componentXml.General.ID,
                                                                                                      componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            if (compXMLObjects != null && compXMLObjects.Count > 0)
             {                
                    // The 'as' cast yields null for any other component kind, which sends each
                    // property below to its empty or zero value.
                    compXMLObject = compXMLObjects[0].CompXmlObject as FileListComponent;
                    DownloadComponentLink = (compXMLObject != null && compXMLObject.Download != null) ? compXMLObject.Download.FileURL : string.Empty;
                    DownloadComponentName = (compXMLObject != null && compXMLObject.Download != null) ? compXMLObject.Download.FileName : string.Empty;
                    DownloadComponentHashKey = (compXMLObject != null && compXMLObject.Download != null) ? compXMLObject.Download.FileHash : string.Empty;
                    DownloadComponentSize = (compXMLObject != null && compXMLObject.Download != null) ? compXMLObject.Download.FileSize : 0;
                }
            }
            else
            {
                // Maps a null URL to an empty string so later Path calls never receive null from
                // this source.
                DownloadComponentLink = string.IsNullOrEmpty(componentXml.Download.FileURL) ? string.Empty : componentXml.Download.FileURL;
                DownloadComponentName = string.IsNullOrEmpty(componentXml.Download.FileName) ? string.Empty : componentXml.Download.FileName;
                DownloadComponentHashKey = string.IsNullOrEmpty(componentXml.Download.FileHash) ? string.Empty : componentXml.Download.FileHash;
                // Both branches yield FileSize, so this copies the size as is.
                DownloadComponentSize = componentXml.Download.FileSize != 0 ? componentXml.Download.FileSize : 0;
            }
        }

        /// <summary>
        /// This method gets the component install status
        /// </summary>
        private void GetComponentInstallStatus()
        {            
            // A null result from the checker leaves the status as None.
            IComponentResult compResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            // Both the same and a newer installed version count as AlreadyInstalled.
            installStatus = compResult != null && (compResult.CompInstallStatus == ComponentInstalledStatus.Installed || compResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled) ? InstallStatus.AlreadyInstalled : InstallStatus.None;
        }

        #region Install
        /// <summary>
        /// This method is used to install component.
        /// </summary>
        /// <returns></returns>
        public InstallStatus Install()
        {
            // This outer try turns any exception not handled below into FilesInstallationFail with
            // a failure message.
            try
            {
                // Cleared first so a status from an earlier call does not carry into this run.
                this.installStatus = InstallStatus.None;
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Installing component '{0}', id: {1}, version: {2}...", name, Id, version));
                // The download name minus its extension, combined with the extracted-packages
                // scope path, is the base for relative SourceFiles paths. For example, "pkg.zip"
                // becomes "pkg" and then "<scope>\pkg".
                string strDownLoadFileName = Path.GetFileNameWithoutExtension(DownloadComponentName);
                string strDownloadedFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, strDownLoadFileName);
                // Rechecked here rather than relying on the status cached by the constructor,
                // because state may have changed since construction.
                IComponentResult compResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version,
                    InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                // This version or a newer one installed stops the install. The same rule sets
                // installStatus in GetComponentInstallStatus.
                if (compResult != null && (compResult.CompInstallStatus == ComponentInstalledStatus.Installed || compResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled))
                {
                    // Only the return value reports AlreadyInstalled. The installStatus field
                    // stays at the None set above.
                    return InstallStatus.AlreadyInstalled;
                }
                // The package-manager prompt appears only when this flag is set. An abort ends the
                // install as InstallationFail before any dependency or file work is done.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    bool isAbort = false;
                    Utility.ShowMsgIfPackageMgrInstanceRunning(Resource.PackageManager_Running_Msg, out isAbort);
                    if (isAbort)
                    {
                        Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "User aborted the current installation. Failed Installing component \"{0}\", Id: {1}, Version : {2} ***", name, Id, version));
                        StatusMessage = string.Format(CultureInfo.CurrentUICulture,"User aborted the current installation. Failed Installing component \"{0}\", Id: {1}, Version : {2} ", name, Id, version);
                        return InstallStatus.InstallationFail;
                    }
                }
                // Dependencies are handled before any file is copied. Only these three statuses
                // stop the install; any other dependency result lets the copy loop run.
                InstallStatusInfo dependencyStatus = CheckDependenciesAndInstall(componentXml.General.Dependency);
                if (dependencyStatus.InstallationStatus == InstallStatus.DependencyInstallationFail ||
                    dependencyStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled ||
                    dependencyStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
                {
                    return dependencyStatus.InstallationStatus;
                }

                // Shared across all FileCopy entries. One failed entry marks the whole install as
                // failed, but later entries are still processed and copied.
                bool isCopyFailed = false;
                foreach (FileCopy fileCopy in componentXml.FileCopy)
                {
                    string strSrcFolderPath = string.Empty;
                    string[] strSrcFileNames = null;
                    InstallationSize += fileCopy.FileSize;
                    // Quotes are removed, and the last path segment becomes the search pattern.
                    // For example, "Bin\*.dll" gives folder "Bin" and pattern "*.dll", while
                    // "Bin\" gives an empty pattern and takes the warning branch below.
                    string strXmlSrcFolder = fileCopy.SourceFiles.Replace("\"", string.Empty);
                    string strXmlSearchFile = Path.GetFileName(strXmlSrcFolder);
                    if (string.IsNullOrEmpty(strXmlSrcFolder))
                    {
                        Log.Detailed.LogInformation("\t xml node: <SourceFiles> value is empty!");
                    }
                    else if (string.IsNullOrEmpty(strXmlSearchFile))
                    {
                        Log.Detailed.LogWarning(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <SourceFiles> value {0} does not contain file extension!", strXmlSrcFolder));
                    }
                    else
                    {
                        strSrcFolderPath = Path.GetDirectoryName(strXmlSrcFolder);
                        if (!Path.IsPathRooted(strSrcFolderPath))
                        {
                            // A relative folder is resolved against the package folder. For
                            // example, "Bin" becomes "<scope>\pkg\Bin".
                            strSrcFolderPath = Path.GetFullPath(Path.Combine(strDownloadedFilePath, strSrcFolderPath));
                        }
                        // Searches the source folder and all its subfolders, and yields null when
                        // the folder is missing or nothing matches.
                        strSrcFileNames = GetSrcFileNamesUnderFileCopyXmlNode(strSrcFolderPath, strXmlSearchFile);
                    }
                    // Null covers every source problem: empty SourceFiles, no pattern, a missing
                    // folder or no matches. The destination is still validated so both problems
                    // get logged.
                    if (strSrcFileNames == null)
                    {
                        Log.Detailed.LogWarning("\t Validation Failed on xml node <SourceFiles> value");
                        isCopyFailed = true;
                    }

                    if (fileCopy.DestinationFolder.Contains("%"))
                    {
                        // Writes the expanded path back into the FileCopy object, so componentXml
                        // keeps the resolved value after this call.
                        fileCopy.DestinationFolder = InstallerUtilities.ResolveEnvironmentVariablesInString(fileCopy.DestinationFolder);
                    }

                    string strXmlDestinationFolder = fileCopy.DestinationFolder.Replace("\"", string.Empty);
                    string strActualDstFolder = string.Empty;
                    bool isCopyToInstallLocation = false;
                    if (string.IsNullOrEmpty(strXmlDestinationFolder))
                    {
                        Log.Detailed.LogInformation("\t xml node: <DestinationFolder> value is empty!");
                    }
                    else
                    {
                        string strInstPrdKey = fileCopy.DestinationInstallerProductKey;
                        // Also reports whether the folder lies under an installed product's
                        // folder, which decides whether copy attempts are retried.
                        strActualDstFolder = GetDstFolderPathUnderFileCopy(strXmlDestinationFolder, strInstPrdKey, out isCopyToInstallLocation);
                    }
                    if (string.IsNullOrEmpty(strActualDstFolder))
                    {
                        Log.Detailed.LogWarning("\t Validation Failed on xml node <DestinationFolder> value");
                        isCopyFailed = true;
                    }
                    // Copying starts only when both the source list and the destination folder are
                    // valid.
                    if (strSrcFileNames != null && !string.IsNullOrEmpty(strActualDstFolder))
                    {
                        foreach (string fileToCopy in strSrcFileNames)
                        {
                            // A file that disappears between enumeration and copy is skipped
                            // without marking a failure.
                            if (File.Exists(fileToCopy))
                            {
                                try
                                {
                                    // The relative layout is kept by swapping the source folder
                                    // text for the destination folder. For example, with source
                                    // "C:\x\Bin", destination "D:\App" and file
                                    // "C:\x\Bin\sub\a.dll", the result is "D:\App\sub\a.dll".
                                    // string.Replace is ordinal and case-sensitive.
                                    string strDestinationFilePath = Path.GetFullPath(fileToCopy.Replace(strSrcFolderPath, strActualDstFolder));
                                    string strDestinationDirPath = Path.GetDirectoryName(strDestinationFilePath);
                                    if (!Directory.Exists(strDestinationDirPath))
                                    {
                                        // Creates the subfolder tree that mirrors the source
                                        // layout before the copy needs it.
                                        Utility.CreateDirectoryWithRetry(strDestinationDirPath);
                                    }

                                    int retryCnt = 0;
                                    // A destination under an installed product's folder gets up to
                                    // three attempts, two seconds apart, because a running process
                                    // may hold the file. Any other destination gets one attempt.
                                    // isCopyFailed is set only when the last attempt fails.
                                    while (retryCnt < 3)
                                    {
                                        try
                                        {
                                            //SetFileAttributes will set the attribute of the file but to remove an attribute we need to call again with desired FileAttributes. 
                                            if (File.Exists(strDestinationFilePath))
                                            {
                                                // Clears read-only on an existing target so the
                                                // overwrite below can succeed. RetryHelper repeats
                                                // the attribute change on transient errors.
                                                var attributes = File.GetAttributes(strDestinationFilePath);
                                                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                                {
                                                    RetryHelper.DoWithRetry(() =>
                                                    {
                                                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                                                        File.SetAttributes(strDestinationFilePath, attributes);
                                                    });
                                                }
                                            }

                                            // A failed backup is only logged. The copy still
                                            // proceeds, so that file will not be restored by
                                            // Rollback.
                                            try
                                            {
                                                if(!Directory.Exists(backupFolder))
                                                {
                                                    Utility.CreateDirectoryWithRetry(backupFolder);                                                  
                                                }
                                                if (File.Exists(strDestinationFilePath))
                                                {
                                                    // Each backup gets a random flat file name, so the
                                                    // only link back to the original location is the
                                                    // record added to fileBackupData.
                                                    string strBackupFilePath = Path.Combine(backupFolder, Path.GetRandomFileName());
                                                    Utility.CopyFileWithRetry(strDestinationFilePath, strBackupFilePath, true);

                                                    var fileRestoreData = new BackupFileData
                                                    {
                                                        sourceFile = strBackupFilePath,
                                                        destinationPath = strDestinationFilePath
                                                    };
                                                     
                                                    // On a retry the destination still exists, so it is
                                                    // backed up again and a second record is added.
                                                    // Rollback copies every record in list order.
                                                    fileBackupData.Add(fileRestoreData);
                                                }
                                            }
                                            catch(Exception exception)
                                            {
                                                Log.Detailed.HandleException("Exception occured during copying file to temp folder for rollback", exception);
                                            }

                                            // Overwrites the destination after its backup has been
                                            // taken.
                                            Utility.CopyFileWithRetry(fileToCopy, strDestinationFilePath, true);

                                            // The file is registered after each successful copy.
                                            // If this registry write throws, the catch below
                                            // treats the attempt as failed even though the file is
                                            // already in place.
                                            AddInstallationDataInRegistry(componentXml.General.ID, Name, componentXml.General.Version, Description, strDestinationFilePath);
                                            // Leaves the retry loop once the copy and its
                                            // registration both succeed.
                                            break;
                                        }
                                        catch (Exception exception)
                                        {
                                            if (isCopyToInstallLocation)
                                            {
                                                // retry max 3 if destination is within program files folder because there can be chances when drive process will be in running state
                                                retryCnt++;
                                                System.Threading.Thread.Sleep(2000);
                                                if (retryCnt == 3)
                                                {
                                                    isCopyFailed = true;
                                                    Log.Detailed.HandleException(exception);
                                                }
                                            }
                                            else
                                            {
                                                // For a destination outside an installed product's
                                                // folder, the first failure ends the attempts for
                                                // this file.
                                                isCopyFailed = true;
                                                Log.Detailed.HandleException(exception);
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // Catches failures in path building or destination-folder
                                    // creation, which happen outside the per-attempt retry.
                                    isCopyFailed = true;
                                    Log.Detailed.HandleException(exception);
                                }
                            }
                        }
                    }
                }

                // Success requires that no entry failed validation and no file exhausted its
                // attempts.
                if (!isCopyFailed)
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture,"Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Installed component '{0}', Id: {1}, Version : {2}" + Environment.NewLine,  name, Id, version));
                    try
                    {
                        // Backups are discarded only after every file has copied. On the failure
                        // path below, the folder is kept for Rollback.
                        Directory.Delete(backupFolder, true);
                    }
                    catch(Exception)
                    {
                        // With a null target and MOVEFILE_DELAY_UNTIL_REBOOT, the folder is
                        // deleted at the next reboot. The files were all copied, but the status
                        // becomes InstallationSuccessRebootRequired instead of InstallationSuccess
                        // so the caller knows a restart is pending.
                        NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Reboot is required." + Environment.NewLine));
                        this.installStatus = InstallStatus.InstallationSuccessRebootRequired;
                        return installStatus;
                    }
                    this.installStatus = InstallStatus.InstallationSuccess;
                        return installStatus;
                    }
                // Failure leaves backupFolder and fileBackupData in place, so Rollback can restore
                // the overwritten files.
                StatusMessage = string.Format(CultureInfo.CurrentUICulture,"Failed Installing component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                this.installStatus = InstallStatus.FilesInstallationFail;
                return installStatus;
                }

            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception);
                this.installStatus = InstallStatus.FilesInstallationFail;
                StatusMessage = string.Format(CultureInfo.CurrentUICulture,"Failed Installing component '{0}', Id: {1}, Version : {2} ", name, Id, version);
                return installStatus;
                }
        }

        /// <summary>
        /// Add the installed files in the registry
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="description"></param>
        /// <param name="filePath"></param>
        private void AddInstallationDataInRegistry(string componentId, string name, string version, string description, string filePath)
        {
            // Ensures the component key exists and adds one file value to it. Name, Version and
            // Description are written only when the component key is newly created, so an existing
            // key keeps its first values. The list key is created if missing.
            RegistryKey componentListkey = null;
            RegistryKey componentkey = null;
            RegistryKey filekey = null;
            try
            {
                // The 32-bit key is used only when the OS itself is 32-bit. A 64-bit OS always
                // gets the Wow6432Node path.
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
                    componentkey = componentListkey.OpenSubKey(componentId, true);
                    if (componentkey == null)
                    {
                        componentkey = componentListkey.CreateSubKey(componentId);
                        componentkey.SetValue("Name", name);
                        componentkey.SetValue("Version", version);
                        componentkey.SetValue("Description", description);
                    }

                    if (componentkey != null)
                    {
                        filekey = componentkey.OpenSubKey("Files", true);
                        if (filekey == null)
                        {
                            filekey = componentkey.CreateSubKey("Files");
                        }

                        // The full file path is the value name and the data is an empty string.
                        // Registering the same path again just rewrites that value.
                        // GetAllInstalledFiles and CheckIfFileIsInstalledByAnotherComponent read
                        // these names.
                        filekey.SetValue(filePath, "");
                    }
                }

                return;
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("Failed to add the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(exception.Message + exception.StackTrace);
                // Rethrown so the calling copy attempt in Install counts as failed.
                throw;
            }
            finally
            {
                filekey.Close();
                componentkey.Close();
                componentListkey.Close();
            }
        }

        /// <summary>
        /// Check if the file is installed by another component.
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="filetodelete"></param>
        /// <returns></returns>
        private bool CheckIfFileIsInstalledByAnotherComponent(string componentId, FileInfo filetodelete)
        {
            // Scans the Files list of every component key except the given one for a value name
            // equal to the file's full path. The comparison is ordinal and case-sensitive. Any
            // exception is logged and yields false, which lets Uninstall delete the file.
            RegistryKey componentListkey = null;
            RegistryKey componentkey = null;
            RegistryKey filekey = null;
            bool bFileIsInstalledbyAnotherComp = false;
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
                    foreach (string subkey in componentListkey.GetSubKeyNames())
                    {
                        // The component's own entry is skipped, so only registrations by other
                        // components keep a file on disk.
                        if (!subkey.Equals(componentId))
                        {
                            componentkey = componentListkey.OpenSubKey(subkey, true);
                            if (componentkey != null)
                            {
                                filekey = componentkey.OpenSubKey("Files", true);
                                if (filekey != null)
                                {
                                    foreach (string filename in filekey.GetValueNames())
                                    {
                                        if (filename.Equals(filetodelete.FullName))
                                        {
                                            bFileIsInstalledbyAnotherComp = true;
                                            // Ends only the value scan for this component. The
                                            // outer loop keeps visiting the remaining keys, but
                                            // the result stays true.
                                            break;
                                        }
                                    }
                                    filekey.Close();
                                }
                                componentkey.Close();
                            }
                        }
                    }
                    componentListkey.Close();
                }
                return bFileIsInstalledbyAnotherComp;
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception);
                bFileIsInstalledbyAnotherComp = false;
                return bFileIsInstalledbyAnotherComp;
            }
        }

        #endregion
        #region Uninstall

        /// <summary>
        /// This method remove the installation data from the registry
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="description"></param>
        /// <param name="filePath"></param>
        private void RemoveInstallationDataFromRegistry(string componentId, string name, string version, string description, string filePath)
        {
            // Deletes the component key only when its stored Name and Version both match the
            // arguments. RegistryKey.DeleteSubKey throws when the key still has subkeys such as
            // Files, and that exception is logged and rethrown.
            RegistryKey componentListkey = null;
            RegistryKey componentkey = null;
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
                    componentkey = componentListkey.OpenSubKey(componentId, true);
                    // GetValue returns an object, and Equals compares it with the given string. A
                    // missing value defaults to an empty string, which never matches a non-empty
                    // name or version.
                    if (componentkey != null && componentkey.GetValue("Name", string.Empty).Equals(name) && componentkey.GetValue("Version", string.Empty).Equals(version))
                    {
                        componentkey.Close();
                        componentListkey.DeleteSubKey(componentId);           
                    }

                    componentListkey.Close();
                }

                return;
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("Failed to remove the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(exception.Message + exception.StackTrace);
                throw;
            }
            finally
            {
                componentkey.Close();
                componentListkey.Close();
            }
        }

        /// <summary>
        /// This method removes the file entry from the registry and the component entry once no files remain
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="filePath"></param>
        private void UpdateInstallationDataInRegistry(string componentId, string name, string version, string filePath)
        {
            // Removes one file value, but only when the stored Version equals the given version.
            // When that leaves Files empty, the whole component key is removed. For example, with
            // two registered files, the first call leaves one value and the second deletes the
            // component key.
            RegistryKey componentListkey = null;
            RegistryKey componentkey = null;
            RegistryKey filekey = null;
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
                    componentkey = componentListkey.OpenSubKey(componentId, true);
                    if (componentkey != null)
                    {
                        if (componentkey.GetValue("Version", string.Empty).Equals(version))
                        {
                            filekey = componentkey.OpenSubKey("Files", true);
                            if (filekey != null)
                            {
                                // RegistryKey.DeleteValue throws when the value is absent. That
                                // exception is logged and rethrown, and Uninstall reports it as
                                // UninstallationFail.
                                filekey.DeleteValue(filePath);
                                if (filekey.GetValueNames().Length == 0)
                                {
                                    filekey.Close();
                                    componentkey.Close();
                                    // DeleteSubKeyTree also removes the Files subkey and
                                    // everything else under the component key.
                                    componentListkey.DeleteSubKeyTree(componentId);
                                }
                                else
                                {
                                    filekey.Close();
                                    componentkey.Close();
                                }
                            }
                        }
                        componentListkey.Close();
                    }
                }

                return;
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("Failed to remove the registry entry for component {0} file {1}", componentId, filePath);
                Log.Detailed.LogInformation(exception.Message + exception.StackTrace);
                throw;
            }
            finally
            {
                filekey.Close();
                componentkey.Close();
                componentListkey.Close();
            }
        }

        /// <summary>
        /// This method is used to uninstall component.
        /// </summary>
        /// <returns></returns>
        public InstallStatus Uninstall()
        {
            // Starts as Unknown, but every path through the try sets a concrete result before
            // returning.
            InstallStatus uninstallStatus = InstallStatus.Unknown;
            DirectoryInfo rollbackDir = null;
            // A fresh random temp folder is created on every call and removed in the finally
            // block.
            DirectoryInfo backupDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            backupDir.Create();
            // Check if component is installed or not. Proceed ahead only if it installed.
            IComponentResult compResult = versionChecker.CheckIfComponentInstalled(componentXml.General.ID, componentXml.General.Version,
               InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            // Only an explicit NotInstalled result stops here, and it is reported as
            // UninstallationSuccess. A null result from the checker goes on to the registry-driven
            // removal.
            if (compResult != null && compResult.CompInstallStatus == ComponentInstalledStatus.NotInstalled)
            {
                  StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Uninstallation of the component cannnot be performed as it is not Installed :  '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                  Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Uninstallation of the component cannnot be performed as it is not Installed :  '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version));
                  return InstallStatus.UninstallationSuccess;
            }
            try
            {
                // Files come from the registry, not from the XML. An empty array comes back when
                // any key is missing or the stored version differs, and that case is still
                // reported as success.
                string[] allfiles = GetAllInstalledFiles(componentXml.General.ID, componentXml.General.Version);
                if (allfiles != null && allfiles.Length != 0)
                {
                    foreach (string filePath in allfiles)
                    {
                        FileInfo filetodelete = new FileInfo(filePath);
                        // A file registered by another component is kept on disk and its value
                        // under this component is also left in place.
                        if (!(CheckIfFileIsInstalledByAnotherComponent(componentXml.General.ID, filetodelete)))
                        {
                            // A file already gone from disk still has its registry value removed
                            // below.
                            if (File.Exists(filePath))
                            {
                                Utility.DeleteFileWithRetry(filetodelete, true);                              
                            }
                            // FileInfo.FullName is passed because the registry value names are the
                            // full paths that Install wrote.
                            UpdateInstallationDataInRegistry(componentXml.General.ID, Name, componentXml.General.Version, filetodelete.FullName);
                        }
                    }
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version));
                    uninstallStatus = InstallStatus.UninstallationSuccess;
                }
                else
                {
                    // An empty file list gives the same success message and status as a completed
                    // removal.
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, name, Id, version));
                    uninstallStatus = InstallStatus.UninstallationSuccess;
                }
                return uninstallStatus;

            }
            catch (Exception exception)
            {
                    // Any registry or delete failure ends the loop. Files already deleted stay
                    // deleted.
                    Log.Detailed.HandleException(exception);
                    uninstallStatus = InstallStatus.UninstallationFail;
                    CopyDirectories(backupDir, rollbackDir);
                   
                return uninstallStatus;
            }
            finally
            {
                // Runs on both success and failure, so the temp folder from each call is removed.
                Utility.DeleteDirectoryAndFilesWithRetry(backupDir, false);
            }
        }

        /// <summary>
        /// Returns the value names under the component's Files key when the stored Version matches,
        /// and an empty array in every other case. The list key is opened with write access and
        /// created if missing, even though this method only reads. Errors are logged and rethrown.
        /// </summary>
        private string[] GetAllInstalledFiles(string componentId, string version)
        {
            string[]filenames = new string[0];
            RegistryKey componentListkey = null;
            RegistryKey componentkey = null;
            RegistryKey filekey = null;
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
                    // Opened read-only, unlike the list key above.
                    componentkey = componentListkey.OpenSubKey(componentId);
                    if (componentkey != null)
                    {
                        if (componentkey.GetValue("Version", string.Empty).Equals(version))
                        {
                            filekey = componentkey.OpenSubKey("Files");
                            if (filekey != null)
                            {
                                filenames = filekey.GetValueNames();
                                filekey.Close();
                            }
                        }

                        componentkey.Close();
                    }

                    componentListkey.Close();
                }

                return filenames;
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation(exception.Message + exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This method gets the installed version of the additional special file package component
        /// </summary>
        public void GetInstalledVersionForAdditionalPackage()
        {
            // Builds one entry per key file, keyed by HashKey, holding the expected on-disk path
            // and the file version, and asks the version checker whether those files are
            // installed. A duplicate HashKey makes Dictionary.Add throw, which is logged here and
            // leaves installedVersion unchanged.
            try
            {
                Dictionary<string, Tuple<string, string>> collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();

                componentXml.File_InstallCheck.KeyFiles.ToList().ForEach(
                    keyFileObj =>
                    {
                        string strFilePath = string.Empty;
                        string strDestinationFolder = string.Empty;
                        string strCompFileVer = keyFileObj.FileVersion;

                        if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                        {
                            strDestinationFolder = keyFileObj.DestinationFolder;
                            if (strDestinationFolder.Contains("%"))
                            {
                                strDestinationFolder = InstallerUtilities.ResolveEnvironmentVariablesInString(keyFileObj.DestinationFolder);
                            }
                            // Path.Combine with a single element returns it unchanged, so this is
                            // plain concatenation. DestinationFolder must end with a separator:
                            // "C:\App\" plus "a.dll" gives "C:\App\a.dll", but "C:\App" gives
                            // "C:\Appa.dll".
                            strFilePath = Path.Combine(new string[] { strDestinationFolder + keyFileObj.Name });
                        }
                        else
                        {
                            // Leading dots and backslashes are trimmed from the XML folder before
                            // it is appended to the product folder. For example, ".\bin\" becomes
                            // "bin\", giving "<product dir>bin\a.dll".
                            char[] charsToTrim = new char[] { '.', '\\' };
                            string strDstInstallerKeyDir = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                            if (!Directory.Exists(strDstInstallerKeyDir) || string.IsNullOrEmpty(strDstInstallerKeyDir))
                            {
                                // When the product folder is empty or missing, the raw
                                // DestinationFolder and file name are concatenated instead.
                                strFilePath = keyFileObj.DestinationFolder + keyFileObj.Name;
                            }
                            else
                            {
                                strFilePath = Path.Combine(new string[] { strDstInstallerKeyDir + keyFileObj.DestinationFolder.TrimStart(charsToTrim) + keyFileObj.Name });
                            }
                        }
                        collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(strFilePath, strCompFileVer));
                    });
                IComponentInfo componentInfoObj = new ComponentInfo(componentXml.General.ID,
                                                                    componentXml.General.Version,
                                                                    collFileHashIdPath,
                                                                    componentXml.General.Name,
                                                                    componentXml.General.Description,
                                                                    VersionChecker.ComponentType.FileListComponent);

                IComponentResult result =  versionChecker.CheckIfComponentInstalled(componentInfoObj);                                                             

                if (result != null)
                {
                    // Stays empty when the checker reports no install data or no product version.
                    installedVersion = result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null ? result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("Error while getting installed version of additional special file package component. {0}", exception.Message);
            }
        }

        /// <summary>
        /// Recursive copy: each subfolder is recreated under the target and copied first, then this
        /// folder's files are copied with overwrite. Inside this method, Directory refers to the
        /// parameter, not System.IO.Directory. Any exception is logged and returns false, leaving a
        /// partial copy behind.
        /// </summary>
        public bool CopyDirectories(DirectoryInfo Directory, DirectoryInfo BackupDirectory)
        {
            try
            {
                //Copying Directory files and folders to BackupDirectory 
                foreach (DirectoryInfo subDir in Directory.GetDirectories())
                {
                    // CreateSubdirectory returns the existing folder if it is already there, so
                    // repeated copies merge into it.
                    CopyDirectories(subDir, BackupDirectory.CreateSubdirectory(subDir.Name));
                }

                foreach (FileInfo file in Directory.GetFiles())
                {
                    Utility.CopyFileWithRetry(file.FullName,Path.Combine(BackupDirectory.FullName, file.Name), true);                    
                }          
            return true;
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception);
                return false;
            }
        }

        /// <summary>
        /// This method is used to Repair component.
        /// </summary>
        /// <returns></returns>
        public InstallStatus Repair()
        {
            // Runs Uninstall only and maps its result to UninstallationSuccess or
            // UninstallationFail. RepairFail appears only when Uninstall throws from the steps it
            // runs before its own try, such as creating its temp folder or querying the checker.
            InstallStatus repairStatus;
            try
            {
                
                //repair status = Uninstall (Repair status)
                repairStatus = Uninstall();

                if (repairStatus.Equals(InstallStatus.UninstallationSuccess))
                {
                    repairStatus = InstallStatus.UninstallationSuccess;
                }
                else
                {
                    repairStatus = InstallStatus.UninstallationFail;
                }

            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception);
                repairStatus = InstallStatus.RepairFail;
            }
            return repairStatus;
        }
        #endregion

        #region Rollback
        /// <summary>
        /// This method is used to rollback component.
        /// </summary>
        /// <returns></returns>
        public InstallStatus Rollback()
        {
            // fileBackupData is null only when the constructor skipped or failed before
            // initializing it. Each record's backup is copied back over its original path, with up
            // to three attempts two seconds apart. Records are applied in Install order, so when a
            // path appears twice the later record's copy is what remains. Files that did not exist
            // before Install have no record and are left in place.
            if (fileBackupData != null)
             {
                bool isCopyFailed = false;
                foreach (var fileDetails in fileBackupData)
                {
                    string strDestinationFilePath = fileDetails.destinationPath;
                    string fileToCopy = fileDetails.sourceFile;
                    int retryCnt = 0;
                    while (retryCnt < 3)
                    {
                        try
                        {
                            //SetFileAttributes will set the attribute of the file but to remove an attribute we need to call again with desired FileAttributes. 
                            if (File.Exists(strDestinationFilePath))
                            {
                                // Read-only is cleared for the same reason as in Install: the
                                // overwrite below would otherwise fail.
                                var attributes = File.GetAttributes(strDestinationFilePath);
                                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    RetryHelper.DoWithRetry(() =>
                                    {
                                        attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                                        File.SetAttributes(strDestinationFilePath, attributes);
                                    });
                                }
                            }

                            Utility.CopyFileWithRetry(fileToCopy, strDestinationFilePath, true);
                            break;
                        }
                        catch (Exception exception)
                        {
                            // Every failure, including the last, waits two seconds. A file that
                            // keeps failing therefore adds six seconds.
                            retryCnt++;
                            System.Threading.Thread.Sleep(2000);
                            if (retryCnt == 3)
                            {
                                isCopyFailed = true;
                                Log.Detailed.HandleException(exception);
                            }
                            else
                            {
                                Log.Detailed.HandleException(exception);
                            }
                        }
                    }
                }
                // Success means every record was restored. A single file that failed all three
                // attempts turns the whole rollback into RollbackFailed.
                if (!isCopyFailed)
                {
                    StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully rolled back component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Succesfully rolled back component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                    try
                    {
                        // After a full restore the backup folder is removed. If removal fails, it
                        // is scheduled for deletion at reboot and the status is still
                        // RollbackSuccess.
                        Directory.Delete(backupFolder, true);
                        installStatus = InstallStatus.RollbackSuccess;
                        return installStatus;
                    }
                    catch (Exception)
                    {
                        NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                        StatusMessage = "Reboot is required.";
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + StatusMessage + Environment.NewLine));
                        this.installStatus = InstallStatus.RollbackSuccess;
                        return installStatus;
                    }
                }
                StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to rollback component '{0}', Id: {1}, Version : {2} ***", name, Id, version);
                Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "Failed to rollback component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, name, Id, version));
                try
                {
                    // The backup folder is removed even after a failed restore, so the same
                    // backups cannot be used by a second Rollback call.
                    Directory.Delete(backupFolder, true);
                    this.installStatus = InstallStatus.RollbackFailed;
                    return installStatus;
                }
                catch (Exception)
                {
                    NativeMethods.MoveFileEx(backupFolder, null, NativeMethods.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                    StatusMessage = "Reboot is required.";
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + StatusMessage + Environment.NewLine));
                    this.installStatus = InstallStatus.RollbackFailed;
                    return installStatus;
                }
                }
            // Reached only when there is no backup list at all.
            return InstallStatus.RollbackFailed;
            }
        #endregion

        #region Utility Functions
        /// <summary>
        /// This method will retrun actual destination folder path where the software is to be installed.
        /// </summary>
        /// <param name="actualDstFolder"></param>
        /// <param name="installerProdKey"></param>
        /// <returns></returns>
        private static string GetDstFolderPathUnderFileCopy(string actualDstFolder, string installerProdKey, out bool copyToInstallLocation)
        {
            // Resolves the XML destination to an absolute folder. A relative path needs a product
            // key whose installation folder exists; only then is it combined with that folder and
            // copyToInstallLocation set. For example, "Plugins" with product folder "C:\Prog\Tool"
            // gives "C:\Prog\Tool\Plugins". Any failure returns an empty string, which Install
            // treats as a validation failure.
            copyToInstallLocation = false;
            string strActualDstFolder = string.Empty;
            if (!Path.IsPathRooted(actualDstFolder))
            {
                if (string.IsNullOrEmpty(installerProdKey))
                {
                    Log.Detailed.LogInformation("\t xml node: <DestinationInstallerProductKey> value is empty!");
                }
                else
                {
                    string strToolDir = InstallerUtilities.GetInstallationFolderPath(installerProdKey);
                    if (string.IsNullOrEmpty(strToolDir))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <DestinationInstallerProductKey> {0} related dir path is empty!", installerProdKey));
                    }
                    else
                    {
                        if (!Directory.Exists(strToolDir))
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <DestinationInstallerProductKey> {0} related dir path '{1}' doesnot exists!", installerProdKey, strToolDir));
                        }
                        else
                        {
                            copyToInstallLocation = true;
                            // Any extension counts as a file name, so a folder named "Bin.v2" is
                            // treated as a file and its parent folder is used instead.
                            if (string.IsNullOrEmpty(Path.GetExtension(actualDstFolder)))
                            {
                                strActualDstFolder = actualDstFolder;
                            }
                            else
                            {
                                Log.Detailed.LogInformation("Destination folder path contains file extension. Application ignore it.");
                                strActualDstFolder = Path.GetFullPath(Path.GetDirectoryName(actualDstFolder));
                            }
                            strActualDstFolder = Path.GetFullPath(Path.Combine(strToolDir, strActualDstFolder));
                        }
                    }
                }
            }
            else if (string.IsNullOrEmpty(Path.GetExtension(actualDstFolder)))
            {
                // A rooted path without an extension is normalized and used directly.
                // copyToInstallLocation stays false, so copies to it get a single attempt.
                strActualDstFolder = Path.GetFullPath(actualDstFolder);
            }
            else
            {
                Log.Detailed.LogInformation("Destination folder path contains file extension. Application ignore it.");
                // For a rooted path with an extension, the last segment is dropped. For example,
                // "D:\Out\a.txt" gives "D:\Out".
                strActualDstFolder = Path.GetFullPath(Path.GetDirectoryName(actualDstFolder));
            }
            return strActualDstFolder;
        }

          /// <summary>
          /// This method returns the files under the source folder that match the search pattern
          /// </summary>
          /// <param name="srcFolderPath"></param>
          /// <param name="searchFileWithExt"></param>
          /// <returns></returns>
        private static string[] GetSrcFileNamesUnderFileCopyXmlNode(string srcFolderPath, string searchFileWithExt)
        {
            // Returns null, never an empty array, both for a missing folder and for no matches, so
            // Install checks only for null. The search includes all subfolders, and Install's
            // replace step keeps that nesting at the destination.
            string[] srcFileNames = null;
            if (!Directory.Exists(srcFolderPath))
            {
                Log.Detailed.LogWarning(string.Format(CultureInfo.CurrentUICulture, "\t xml node: <SourceFiles> value {0} is not a valid directory path!", srcFolderPath));
            }
            else
            {
                // Directory.GetFiles follows Windows wildcard rules, under which a pattern with a
                // three-letter extension such as "*.htm" also matches ".html" files.
                srcFileNames = Directory.GetFiles(srcFolderPath, searchFileWithExt, SearchOption.AllDirectories);
                if (srcFileNames == null || 0 >= srcFileNames.ToList().Count)
                {
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "\t The given directory does not contain files with extension '{0}'", searchFileWithExt));
                    srcFileNames = null;
                }
            }
            return srcFileNames;
        }

        /// <summary>
        /// This Method returns the given file attributes without the attributes to remove
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="attributesToRemove"></param>
        /// <returns></returns>
          private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
          {
              // Clears only the given bits and keeps the rest. For example, ReadOnly|Archive minus
              // ReadOnly leaves Archive.
              return attributes & ~attributesToRemove;
          }
        #endregion

        public string[] OptionIds { get; set; }
    }
}
