/*
 * Fetches installer packages and prepares them for installation. DownloadFile fetches one file on
 * its own, while the background methods turn either selected component nodes or the recommended
 * software-update components from InstallerDataMgr into DownloadItemModel entries. These entries
 * then pass through three stages in order: download, signature check and extraction. A stage runs
 * only if the previous one succeeded for every item, and within a stage every item is processed so
 * that each failure gets logged. The stages share state through InstallerDataMgr: downloads land
 * in PackagesDownloadsFolderPath, where the integrity check (when not in offline mode) and the
 * extraction find them by the file name from the download link, and extraction writes into the
 * folder stored in PackagesExtractedScopePath. DownloadPackageModel is a separate null-guarded
 * wrapper that forwards pause, resume and status queries to a DownloadManagerBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;

using DRAVEVIO.TELRINIA.DownloadManager;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using InstallerDB = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model
{
    public class DownloadManagerModel
    {
        #region Private Members
        /// <summary>
        /// One DownloadManagerBase instance serves every download this model makes, and its
        /// FileDownloadStatus is read right after each Download call to judge that call.
        /// </summary>
        private DownloadManagerBase _downloadManagerBase = null;
        /// <summary>
        /// These two helpers stay null until DownloadPackagesInBackground creates them, and
        /// CheckIntegrityOfPackages and ExtractDownloadedPackages depend on them, so those private
        /// steps may only run inside that method.
        /// </summary>
        private IntegrityCheckModel _integrityCheckModel = null;
        private ExtractPackageModel _extractPackageModel = null;
        #endregion

        #region Constructor

        public DownloadManagerModel()
        {
            this._downloadManagerBase = new DownloadManagerBase();
        }
        #endregion 

        #region Public Methods

        /// <summary>
        /// Creates the folder if needed and deletes any earlier file of the same name before
        /// downloading. It returns the full local path only when the status is DownloadCompleted
        /// and an empty string for any other status, so callers must test for empty rather than
        /// null. Exceptions are logged and rethrown.
        /// </summary>
        public string DownloadFile(string fileUrl, string destinationFolder)
        {
            string result = string.Empty;

            Log.Detailed.Require(!string.IsNullOrEmpty(fileUrl), "file url is empty.");
            Log.Detailed.Require(!string.IsNullOrEmpty(destinationFolder), "download destination folder is empty.");

            try
            {
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                // The returned path is built here from the URL's last segment and is not reported
                // by DownloadManagerBase; a URL ending in /files/pkg.zip gives
                // destinationFolder\pkg.zip.
                string destinationFileName = Path.Combine(destinationFolder, Path.GetFileName(fileUrl));

                if (File.Exists(destinationFileName))
                {
                    File.Delete(destinationFileName);
                }

                // Passes a new DoWorkEventArgs and a null hash, unlike DownloadItems, which passes
                // no event args but the expected hash.
                this._downloadManagerBase.Download(new DoWorkEventArgs(""), fileUrl, destinationFolder, null);

                // return with the downloaded file complete path if the file is downloaded successfully
                if (this._downloadManagerBase.FileDownloadStatus == DownloadStatus.DownloadCompleted)
                {
                    result = destinationFileName;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "Error during download of file " + fileUrl);
                // Rethrowing means callers see the original exception instead of an empty result.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Download Components in background thread.
        /// </summary>
        /// <param Name="componentXmlTreeModelNodes">component xml nodes.</param>
        /// <returns>returns true or false</returns>
        public bool DownloadComponentsInBackground(IList<IXmlTreeModelNode> componentXmlTreeModelNodes)
        {
            Log.Detailed.Require(componentXmlTreeModelNodes.Count > 0, "No components found to download.");
            
            // The nodes are converted to download items on the calling thread before the
            // background task exists, so exceptions raised during conversion reach the caller
            // directly instead of being turned into false.
            return this.DownloadPackagesInBackground(GetUpdatesToDownload(componentXmlTreeModelNodes));
        }

        /// <summary>
        /// Download Software Updates in background thread
        /// </summary>
        /// <returns>returns true or false</returns>
        public bool DownloadSoftwareUpdatesInBackground()
        {
            // The update list is built on the calling thread, so a malformed GUID or version
            // string in the update data throws straight to the caller.
            return this.DownloadPackagesInBackground(GetUpdatesToDownload());
        }

        /// <summary>
        /// Download packages in background thread.
        /// </summary>
        /// <param name="downloadItems">downloaditem list.</param>
        /// <returns>returns true or false</returns>
        public bool DownloadPackagesInBackground(IList<DownloadItemModel> downloadItems)
        {
            // Captured by the task's lambda; it is written inside the task and read here only
            // after Wait has returned.
            bool isSuccessful = false;

            Log.Detailed.Require(downloadItems.Count > 0, "No components found to download.");

            // Both helpers must be assigned before the task starts, because the integrity and
            // extraction steps read these fields from inside it. A fresh pair is created on every
            // call.
            this._integrityCheckModel = new IntegrityCheckModel();
            this._extractPackageModel = new ExtractPackageModel();

            // The task is started and then waited on at once, so this method blocks until all
            // three stages finish. The lambda catches its own exceptions and reports them as
            // false.
            Task task = new Task(new Action(() =>
            {
                try
                {
                    #region First step, create folders and download
                    // Each call gets a new randomly named folder under the temp path. Storing it
                    // in InstallerDataMgr is how ExtractDownloadedPackages learns where to
                    // extract.
                    string extractfolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    Directory.CreateDirectory(extractfolder);

                    InstallerDataMgr.Instance.PackagesExtractedScopePath = extractfolder;
                    isSuccessful = DownloadItems(downloadItems);
                    #endregion

                    #region second step, continue
                    // The stages are chained: if even one download fails, no item is checked or
                    // extracted and the result is false; likewise, one failed check stops all
                    // extraction.
                    if (isSuccessful)
                    {
                        isSuccessful = CheckIntegrityOfPackages(downloadItems);
                        if (isSuccessful)
                        {
                            isSuccessful = ExtractDownloadedPackages(downloadItems);
                        }
                    }
                    #endregion
                }
                catch (Exception exp)
                {
                    Log.Detailed.LogError(exp);
                    isSuccessful = false;
                }
            }));

            task.Start();
            task.Wait();

            return isSuccessful;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds download items from InstallerDataMgr's software update, keeping only components
        /// whose ID and version exactly match an entry in SoftwareUpdateComponents. Setup
        /// components are added first, then CodeSys packages, then file-list components.
        /// </summary>
        private IList<DownloadItemModel> GetUpdatesToDownload()
        {
            InstallerDB.SoftwareUpdate softwareUpdate = InstallerDataMgr.Instance.SoftwareUpdate;
            Log.Detailed.Require(softwareUpdate != null, "Software update object is null.");
            Log.Detailed.Require(softwareUpdate.Components != null, "Software update components are null.");

            IDictionary<Guid, Version> recommendedComponents = InstallerDataMgr.Instance.SoftwareUpdateComponents;
            IList<DownloadItemModel> downloadItems = new List<DownloadItemModel>();

            if (softwareUpdate != null && softwareUpdate.Components != null)
            {
                // Add Setup Components To download list.
                if (softwareUpdate.Components.SetupComponent != null)
                {
                    foreach(InstallerDB.SetupComponent component in softwareUpdate.Components.SetupComponent)
                    {
                        // Versions must match in every part: a recommended 2.1 does not match a
                        // component version of "2.1.0", because Version("2.1") has no build number
                        // while Version("2.1.0") has build 0.
                        if ((recommendedComponents.Any(x => x.Key == new Guid(component.General.ID) && x.Value == new Version(component.General.Version))))
                        {
                            downloadItems.Add(GetDownloadItem(component.General, component.Download, component.Strings));
                        }
                    }
                }

                // Add CodeSys Packages to download list.
                if (softwareUpdate.Components.CodesysPackageComponent != null)
                {
                    foreach(InstallerDB.CodesysPackageComponent component in softwareUpdate.Components.CodesysPackageComponent)
                    {
                        Guid componentId = new Guid(component.General.ID);
                        Version componentVersion = new Version(component.General.Version);
                        if ((recommendedComponents.Any(x => x.Key == new Guid(component.General.ID) && x.Value == new Version(component.General.Version))))
                        {
                            downloadItems.Add(GetDownloadItem(component.General, component.Download, component.Strings));
                        }
                    }
                }

                // Add FileList Components to download list.
                if (softwareUpdate.Components.FileListComponent != null)
                {
                    foreach(InstallerDB.FileListComponent component in softwareUpdate.Components.FileListComponent)
                    {
                        if ((recommendedComponents.Any(x => x.Key == new Guid(component.General.ID) && x.Value == new Version(component.General.Version))))
                        {
                            downloadItems.Add(GetDownloadItem(component.General, component.Download, component.Strings));
                        }
                    }
                }
            }
            return downloadItems;
        }

        /// <summary>
        /// A name containing '$' is treated as a key: the text element whose id equals the name
        /// with spaces and '$' trimmed from both ends supplies the name. Its localized value for
        /// the current UI culture is used if it has a localized list, otherwise its neutral text.
        /// If no element matches, or none of its localized entries fits the culture, general.Name
        /// is kept, and any exception in this lookup is swallowed with the raw name kept.
        /// </summary>
        private DownloadItemModel GetDownloadItem(InstallerDB.General general, InstallerDB.Download download, InstallerDB.Text[] textElements)
        {
            string name = general.Name;

            try
            {
                if (general.Name.Contains('$'))
                {
                    List<InstallerDB.Text> textList = textElements.ToList();

                    InstallerDB.Text textElement = textList.Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(general.Name.Trim().Trim(new char[] { '$' })));

                    if (textElement != null && textElement.Localized != null)
                    {
                        // enumerate over all the localized text and find out for the current UI culture.
                        foreach (InstallerDB.TextLocalized localizedText in textElement.Localized.Where(localizedText => Thread.CurrentThread.CurrentUICulture.ToString().Contains(localizedText.culture.ToString())))
                        {
                            name = localizedText.Value;
                        }
                    }
                    else if (textElement != null)
                    {
                        name = textElement.Neutral;
                    }
                }
            }
            catch { }

            // new Guid(general.ID) sits outside the try, so a malformed ID throws to the caller.
            DownloadItemModel downloadItemModel = new DownloadItemModel()
            {
                ID = new Guid(general.ID),
                Version = general.Version,
                Name = name,
                FileURL = download.FileURL,
                FileHash = download.FileHash,
                FileSize = download.FileSize
            };

            return downloadItemModel;
        }

        /// <summary>
        /// Initially download all the given packages.
        /// </summary>
        private bool DownloadItems(IList<DownloadItemModel> downloadItems)
        {
            // Every item is attempted even after a failure; any failure keeps the overall result
            // false.
            bool isSuccessful = true;
            DownloadStatus downloadStatus = DownloadStatus.NotDownloaded;
            foreach (DownloadItemModel downloadItem in downloadItems)
            {
                try
                {
                    Log.Detailed.Require(!string.IsNullOrEmpty(downloadItem.FileURL), "Download file url is empty");
                    Log.Detailed.Require(!string.IsNullOrEmpty(downloadItem.FileHash), "Download file hash is empty");

                    // model should be updated directly while downloading.
                    this._downloadManagerBase.Download(null, downloadItem.FileURL, InstallerDataMgr.Instance.PackagesDownloadsFolderPath, downloadItem.FileHash);

                    downloadStatus = this._downloadManagerBase.FileDownloadStatus;
                    // AlreadyDownloaded counts as success as well, so an item the manager reports
                    // as already present does not fail the run.
                    isSuccessful = (downloadStatus == DownloadStatus.AlreadyDownloaded || downloadStatus == DownloadStatus.DownloadCompleted) && isSuccessful;
                }
                catch (Exception exception)
                {
                    isSuccessful = false;
                    Log.Detailed.LogError(exception);
                }
                finally
                {
                    // One log line is written per item, whether the download succeeded, failed or
                    // threw.
                    Log.Detailed.LogInformation(string.Format("Download: component '{0}', FileDownloadStatus '{1}'", downloadItem.Name, downloadStatus));
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Any non-zero result from CheckIntegrityOfComponent (1 for a missing file, -1 for failed
        /// verification or an error) marks failure, and every item is still checked. The call uses
        /// exact version matching and the CommonSWUpdate workflow, which takes the
        /// application-certificate branch in IntegrityCheckModel; a package that fails verification
        /// there is deleted from disk.
        /// </summary>
        private bool CheckIntegrityOfPackages(IList<DownloadItemModel> itemsToCheckIntegrity)
        {
            bool isSuccessful = true;

            foreach(DownloadItemModel item in itemsToCheckIntegrity)
            {
                try
                {
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.ID.ToString()), "Package id is empty");
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.Name), "package name is empty");
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.Version), "package version is empty");

                    if (this._integrityCheckModel.CheckIntegrityOfComponent(item.ID, item.Name, item.Version, true, WizardWorkflowTypes.CommonSWUpdate) != 0)
                    {
                        isSuccessful = false;
                    }
                }
                catch(Exception exception)
                {
                    isSuccessful = false;
                    Log.Detailed.LogError(exception);
                }
            }

            return isSuccessful;
        }

        private bool ExtractDownloadedPackages(IList<DownloadItemModel> itemsToExtract)
        {
            bool isSuccessful = true;

            // Every package is extracted even after one fails; any failure keeps the overall
            // result false.
            foreach (DownloadItemModel item in itemsToExtract)
            {
                try
                {
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.ID.ToString()), "Package id is empty");
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.Name), "package name is empty");
                    Log.Detailed.Require(!string.IsNullOrEmpty(item.Version), "package version is empty");

                    // ExtractPackage sits on the left of &&, so it still runs for every item after
                    // an earlier failure. With the operands swapped, short-circuiting would skip
                    // the remaining packages. The destination is the temp folder set at the start
                    // of the background task.
                    isSuccessful = (this._extractPackageModel.ExtractPackage(item.ID, item.Name, item.Version, true, InstallerDataMgr.Instance.PackagesExtractedScopePath) == 0) && isSuccessful;
                }
                catch (Exception exception)
                {
                    isSuccessful = false;
                    Log.Detailed.LogError(exception);
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Only nodes that are CompXmlTreeModelNode and resolve to an installer component become
        /// items. A missing link or hash becomes an empty string, so the Require checks in
        /// DownloadItems report it later.
        /// </summary>
        private IList<DownloadItemModel> GetUpdatesToDownload(IList<IXmlTreeModelNode> componentXmlTreeModelNodes)
        {
            IList<DownloadItemModel> downloadItemModels = new List<DownloadItemModel>();

            foreach (IXmlTreeModelNode singleComponent in componentXmlTreeModelNodes)
            {
                IInstallerComponent component = PagesUtility.GetIInstallerComponent(singleComponent);

                if (singleComponent is CompXmlTreeModelNode && component != null)
                {
                    downloadItemModels.Add(new DownloadItemModel()
                    {
                        ID = singleComponent.ID,
                        Version = singleComponent.Version,
                        Name = singleComponent.Name,
                        // null reference exceptions if the download information not available in .db
                        FileURL = component.DownloadComponentLink ?? "",
                        FileHash = component.DownloadComponentHashKey ?? "",
                        FileSize = component.DownloadComponentSize
                    });
                }
            }

            // If three nodes come in and one has no installer component, two items are built and
            // this check reports that download information is missing.
            Log.Detailed.Require(componentXmlTreeModelNodes.Count == downloadItemModels.Count, "Some components download information not available.");

            return downloadItemModels;
        }
        #endregion
    }

    /// <summary>
    /// Because this is a struct, a foreach loop variable or a value read from a list is a copy, and
    /// setting a property on it does not change the list entry.
    /// </summary>
    public struct DownloadItemModel
    {
        public Guid ID { get; set; }

        public string Version { get; set; }

        public string FileURL { get; set; }

        public string Name { get; set; }

        public string FileHash { get; set; }

        public long FileSize { get; set; }
    }

    /// <summary>
    /// Each member forwards to DownloadManager and, when that is null, does nothing or returns
    /// false. The setter is public, so the wrapped instance can be replaced after construction.
    /// </summary>
    public class DownloadPackageModel
    {
        public DownloadPackageModel(DownloadManagerBase downloadManagerBase)
        {
            this.DownloadManager = downloadManagerBase;
        }

        public DownloadManagerBase DownloadManager { get; set; }

        public bool IsWorkerThreadBusy()
        {
            if (this.DownloadManager != null)
            {
                return this.DownloadManager.IsWorkerThreadBusy();
            }

            return false;
        }

        public bool IsDownloadStopped()
        {
            if (this.DownloadManager != null)
            {
                return this.DownloadManager.IsDownloadStopped();
            }

            return false;
        }

        public void Pause()
        {
            if (this.DownloadManager != null)
            {
                this.DownloadManager.Pause();
            }
        }

        public void Resume()
        {
            if (this.DownloadManager != null)
            {
                this.DownloadManager.Resume();
            }
        }
    }
}
