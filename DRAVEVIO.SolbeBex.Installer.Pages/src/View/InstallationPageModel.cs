/*
 * Runs the installation step of the setup wizard. It takes the component tree nodes and options
 * XML from an earlier page, then installs each pending component, on a BackgroundWorker in
 * interactive runs or directly on the calling thread in silent runs. Nodes are grouped into
 * per-profile queues ordered by InstallSequenceComparer and installed one at a time. Each result
 * becomes a tree-node status, is written into the deserialized ProductXml held in
 * _productOutputXml, and decides whether an option's extracted folders can be deleted. Pause and
 * cancel go through the WorkerBusy event, which the loop waits on before each component, and
 * through CancelAsync. After the run, extracted packages and the temporary setup backup are
 * deleted unless a restart flag was raised.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections;
using System.Net;
using System.Threading;
using System.Windows;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Common;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.Model.SerializedModel;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using System.ComponentModel;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using ComponentType = DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.ComponentType;
using System.Diagnostics;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    [WizardPageView (typeof (InstallationPageView) )]
    public class InstallationPageModel : AbstractPageModel, System.IDisposable
    {
        // This ctor for intermediate restart process and Resume installation process
        public InstallationPageModel (string xmlFileFullPath, WizardWorkflowTypes workflowType)
            : this ( workflowType )
        {
            // Relies on the chained constructor having already created _installerSetupBackupData,
            // so it can be flagged as a restart run before the tree is rebuilt from the saved XML
            // file.
            _installerSetupBackupData.IsRunningOnRestart = true;
            XmlTvModel = new XmlTreeModel ();
            // PrepareModelDataInSilentMode keeps this XmlTvModel instead of creating a new one,
            // but it still reloads it from the previous page's data if CompXmlModelNodeList is
            // null at that point.
            XmlTvModel.LoadFromXml ( xmlFileFullPath, InstallationMode.Install );
        }

        // This ctor is used from outside
        public InstallationPageModel ( WizardWorkflowTypes workflowType )
            : base ( workflowType )
        {
            // Both restart flags start false. EvaluateInstallResult raises them, and they later
            // decide whether the extracted packages and the backup folder survive the run.
            PageTitle = Resources.AB_Installation_Page;
            IsProcessingPage = true;
            IsSetupReqRestartOnFinish = false;
            IsSetupReqForceRestart = false;
            IsSetupProcessAborted = false;
            IsInstallationStarted = false;
            // Created here so both constructors have it; InitializeInstallComponents only uses it
            // in the uninstallation workflow.
            _installerSetupBackupData = new InstallerSetUpBackUpData ();
        }

        // Destructor -- Finalizer
        ~InstallationPageModel ()
        {
            // Passing false keeps the finalizer from touching the worker and WorkerBusy, which may
            // already have been finalized themselves.
            Dispose ( false );
        }

        /// <summary>
        /// Starts non-signaled, and the install loop blocks on it before every component while a
        /// worker exists. IsWorkerThreadBusy resets it, which holds the loop at the next component.
        /// IsInstallationStopped sets it so a held loop wakes and sees the pending cancel. It is
        /// internal, so other code in the assembly can also set it.
        /// </summary>
        internal readonly ManualResetEvent WorkerBusy = new ManualResetEvent ( false );
        /// <summary>
        /// Used as the queue key for Free components with no profile; the next key collects every
        /// non-Free component and every node whose description could not be found.
        /// </summary>
        private const string SORT_KEY_UNKNOWN_PROFILE = "Unknown Profile";   // This has to the same as in SilentPackageManager.cs
        private const string SORT_KEY_COMMON = "Common";                     // This has to the same as in SilentPackageManager.cs

        /// <summary>
        /// Invoked once per worker run from the completion handler, with the error text, the cancel
        /// flag and the result string.
        /// </summary>
        public delegate void StopReportingProgress( string errorMsg, bool isCanceled, string result );

        public delegate void TreeViewUpdateRequestEventHandler ( IXmlTreeModelNode compXmlNode );

        public delegate void UpdateTreeViewNodeStatus ( XmlTreeModelNodeStatusTypes currentNodeStatus );

        public delegate void UpdateTreeViewToolTip ( string tvUpdateMsg );

        /// <summary>
        /// These are plain delegate fields rather than events, and every call site checks for null,
        /// so a view may leave any of them unset.
        /// </summary>
        public StopReportingProgress OnStopProgressReported;

        /// <summary>
        /// Called only on the worker path, just before each component is installed, with the node
        /// about to be processed.
        /// </summary>
        public TreeViewUpdateRequestEventHandler OnTreeViewUpdateRequested;

        /// <summary>
        /// The view status and tooltip callbacks are used only when both are set; otherwise
        /// InstallComponents writes the status directly into XmlTvModel.
        /// </summary>
        public UpdateTreeViewNodeStatus UpdateTvNodeStatus;

        public UpdateTreeViewToolTip UpdateTvTooltip;

        /// <summary>
        /// Set by EvaluateInstallResult for every success status except AlreadyInstalled. In the
        /// online workflow it triggers copying the component descriptions into the customer package
        /// scope after the run.
        /// </summary>
        private bool _isCustomerPackageInstalled;

        /// <summary>
        /// Deserialized lazily from the options XML on first use and then reused for the whole run,
        /// so xmlData passed in later calls is ignored once this is set.
        /// </summary>
        private ProductXml _productOutputXml;

        private InstallerSetUpBackUpData _installerSetupBackupData = null;

        /// <summary>
        /// Stays null in silent mode; the null checks throughout the class switch the install loop
        /// to its inline path.
        /// </summary>
        public BackgroundWorker BackGroundWorkerThread { get; private set; }

        /// <summary>
        /// Source of every node to install. It is filled from DownloadIntegrityExtractModel or set
        /// from outside, and must be non-null before installing starts.
        /// </summary>
        public IList<IXmlTreeModelNode> CompXmlModelNodeList { get; set; }

        public bool IsInstallationXmlTreeNodesEmpty { get; set; }

        /// <summary>
        /// Set only by SaveInstalledXmlData, from the tag of the saved option set.
        /// </summary>
        public string OutputXmlData { get; set; }

        public string OutputXmlFullFilePath { get; set; }

        /// <summary>
        /// Set only by LoadUpdatePackageXmlInfo.
        /// </summary>
        public string TreeViewXmlData { get; set; }

        public XmlTreeModel XmlTvModel { get; set; }

        public override event EventHandler<PageFooterStateChangedEventArgs> OnPageFooterStateChanged;

        public event EventHandler OnSetupProgressCompleted;

        public event EventHandler OnSetupProgressPaused;

        /// <summary>
        /// Deserializes only once. If deserialization fails, the exception is logged and
        /// _productOutputXml stays null, so UpdateInstallStatus and
        /// DeleteParentOptionExtractedFolder retry on their next call and otherwise skip their
        /// work.
        /// </summary>
        public void GenerateProductXmlObj ( string xmlData )
        {
            if ( _productOutputXml == null )
            {
                try
                {
                    var ser = new XmlSerializer ( typeof ( ProductXml ) );
                    // DTD processing is prohibited and no resolver is set, so a document with a
                    // DOCTYPE throws here and ends in the catch below.
                    using ( TextReader reader = new StringReader ( xmlData ) )
                    using ( var xmlReader = System.Xml.XmlReader.Create ( reader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null } ) )
                    {
                        _productOutputXml = (ProductXml) ser.Deserialize ( xmlReader );
                    }
                }
                catch ( Exception exp )
                {
                    Log.Detailed.LogError ( exp );
                }
            }
        }


        /// <summary>
        /// Any exception, including one from a null _productOutputXml or a null id, is logged and
        /// turned into a null return, which callers treat as no options.
        /// </summary>
        public List<OptionXml> GetParentOptions ( string id )
        {
            List<OptionXml> optList;
            try
            {
                optList = _productOutputXml.OptionSet.GetParentOptions ( id.ToString () );
            }
            catch ( Exception exp )
            {
                Log.Detailed.LogError ( exp );
                optList = null;
            }
            return optList;
        }

        /// <summary>
        /// Acts only while the worker is running. It requests cancellation and then signals
        /// WorkerBusy, so a loop held at WaitOne wakes, sees CancellationPending and stops. It
        /// returns false when idle or in silent mode.
        /// </summary>
        public bool IsInstallationStopped ()
        {
            if ( BackGroundWorkerThread != null && BackGroundWorkerThread.IsBusy == true )
            {
                BackGroundWorkerThread.CancelAsync ();

                // Without this Set, a paused loop would never reach its cancellation check.
                WorkerBusy.Set ();

                return true;
            }
            else
                return false;
                
        }

        /// <summary>
        /// Resetting WorkerBusy pauses the loop once the current component finishes. This method
        /// needs the worker to have been created by PrepareModelDataInSilentMode.
        /// </summary>
        public bool IsWorkerThreadBusy ()
        {
            if ( BackGroundWorkerThread.IsBusy == true )
            {
                WorkerBusy.Reset ();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Only notifies listeners; the actual hold comes from resetting WorkerBusy.
        /// </summary>
        public void PauseSetupRunningProcess ()
        {
            if ( OnSetupProgressPaused != null )
            {
                OnSetupProgressPaused ( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Gathers the node list and options XML once, then either starts the worker or installs
        /// inline. In the inline case it also does the cleanup and XML saving that the worker's
        /// completion handler does for interactive runs.
        /// </summary>
        public override void PrepareModelDataInSilentMode ()
        {
            if ( CompXmlModelNodeList == null )
            {
                var optionsXmlData = string.Empty;

                // The DownloadIntegrityExtractModel page, when it exists, supplies both the
                // options XML and the node list; the OptionsPageModel branch supplies only the
                // XML.
                var wizardPageModel = FindPreviousPageModel( typeof ( DownloadIntegrityExtractModel ) );

                if ( wizardPageModel != null )
                {
                    var integrityPageModel = wizardPageModel as DownloadIntegrityExtractModel;
                    optionsXmlData = integrityPageModel.OutputXmlData;
                    CompXmlModelNodeList = integrityPageModel.CompXmlModelNodeList;
                }
                else
                {
                    // This is an exact type comparison, so only an OptionsPageModel directly
                    // before this page is used; a derived type is not accepted.
                    if ( typeof ( OptionsPageModel ) == PreviousModel.GetType () )
                    {
                        optionsXmlData = ( (OptionsPageModel) PreviousModel ).OutputXmlData;
                    }
                }

                if ( XmlTvModel == null )
                {
                    XmlTvModel = new XmlTreeModel ();
                }
                XmlTvModel.LoadFromXmlData( optionsXmlData, InstallationMode.Install, null );

                // Clears every status in the freshly loaded tree so that the results shown reflect
                // only this run.
                PagesUtility.SetAllNodeStatusToNone ( XmlTvModel );

            }

            // Reports Error_Msg_NoCompFound when neither the integrity page nor an earlier caller
            // provided a node list.
            Log.Detailed.Require ( CompXmlModelNodeList != null, Resources.Error_Msg_NoCompFound );

            if ( ( CommandLineArgument.Instance.IsInstallationSilent == false ) )
            {
                // A new worker is created on each call. DoWork runs InstallComponents, and the
                // completed handler does the cleanup and reports the outcome to the view.
                BackGroundWorkerThread = new BackgroundWorker ();
                BackGroundWorkerThread.WorkerReportsProgress = true;
                BackGroundWorkerThread.WorkerSupportsCancellation = true;
                BackGroundWorkerThread.DoWork += InstallComponents;
                BackGroundWorkerThread.RunWorkerCompleted += installBgWorker_OnWorkerThreadCompleted;

                // Returns immediately; installation continues on a thread-pool thread while the
                // caller's thread stays free.
                BackGroundWorkerThread.RunWorkerAsync ();
            }
            else
            {
                // Passing null event args is possible because InstallComponents only touches e in
                // its cancellation branch, which requires a worker.
                InstallComponents ( null, null );

                // Same customer-package copy as the completion handler, done inline because no
                // worker fires that handler in silent mode.
                if ( WzdWorkflowType.Equals ( WizardWorkflowTypes.OnlineInstallation ) )
                {
                    if ( _isCustomerPackageInstalled )
                    {
                        var customerPackageId = InstallerDataMgr.Instance.GetCustomerPackageScope ();

                        CopyCustomerPkgCompDescFile ( InstallerDataMgr.Instance.PackagesExtractedScopePath, customerPackageId );
                    }
                }

                // Extracted packages and the directory holding the temporary setup backup are kept
                // when either restart flag was raised during the run; otherwise both are removed.
                if ( IsSetupReqForceRestart == false && IsSetupReqRestartOnFinish == false )
                {
                    //Delete the component files that are copied to scope path/ Downloaded path
                    if ( string.IsNullOrEmpty ( InstallerDataMgr.Instance.PackagesExtractedScopePath ) == false )
                    {
                        Utility.DeleteFolder ( InstallerDataMgr.Instance.PackagesExtractedScopePath, true );
                    }
                    if ( string.IsNullOrEmpty ( InstallerDataMgr.Instance.SetUpTempBackupExePath ) == false )
                    {
                        Utility.DeleteFolder ( System.IO.Path.GetDirectoryName ( InstallerDataMgr.Instance.SetUpTempBackupExePath ), true );
                    }
                }

                //serialize into a xml string
                SaveInstalledXmlData ();
            }
        }

        /// <summary>
        /// Keeps all state; nothing here is reset to defaults.
        /// </summary>
        public override void ResetModelDataToDefault ()
        {
        }

        /// <summary>
        /// Runs the base behaviour first, then re-enables Cancel so the user can stop a running
        /// installation, then tells footer listeners.
        /// </summary>
        public override void SetPageFooterBehavior ()
        {
            base.SetPageFooterBehavior ();

            IsEnableCancelBtn = true;

            if ( OnPageFooterStateChanged != null )
            {
                OnPageFooterStateChanged ( this, new PageFooterStateChangedEventArgs ( this ) );
            }
        }

        public void SetupProgressCompleted ()
        {
            if ( OnSetupProgressCompleted != null )
            {
                OnSetupProgressCompleted ( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// The first parameter is the target copy under common application data, and the second is
        /// the preferred source, which falls back to DABVersionDescriptionFilePath when it does not
        /// exist. The VersionCheckDocument constructors sit outside the try, so errors there reach
        /// the caller's catch.
        /// </summary>
        private static void CopyVersionChecker ( string dravevioVersionDescriptionFilePathFromAppData, string sourceVersionDescriptionFilePath )
        {
            string dravevioVersionDescriptionFilePath;
            if ( !System.IO.File.Exists ( sourceVersionDescriptionFilePath ) )
            {
                dravevioVersionDescriptionFilePath = InstallerDataMgr.Instance.DABVersionDescriptionFilePath;
            }
            else
            {
                dravevioVersionDescriptionFilePath = sourceVersionDescriptionFilePath;
            }
            var sourceFileDocument = new VersionCheckDocument ( dravevioVersionDescriptionFilePath );
            var targetFileDocument = new VersionCheckDocument ( dravevioVersionDescriptionFilePathFromAppData );
            try
            {
                System.Version sourceFileVersion;
                System.Version targetFileVersion;
                // Both ReleasedVersion values must parse; if either is unparsable, the target file
                // is left untouched.
                bool isSourceFileVersionValid = System.Version.TryParse ( sourceFileDocument.ReleasedVersion, out sourceFileVersion );
                bool isTargetFileVersionValid = System.Version.TryParse ( targetFileDocument.ReleasedVersion, out targetFileVersion );
                if ( isSourceFileVersionValid && isTargetFileVersionValid )
                {
                    // The target is replaced only when it is strictly older. For example, source
                    // 2.1.0 and target 2.0.5 give CompareTo < 0 and a copy, while an equal or
                    // newer target is kept.
                    if ( targetFileVersion == null || targetFileVersion.CompareTo(sourceFileVersion) < 0 )
                    {
                        var info = new System.IO.FileInfo ( dravevioVersionDescriptionFilePathFromAppData );
                        if ( info.IsReadOnly )
                        {
                            // The read-only attribute is cleared first so that the delete before
                            // the copy can succeed.
                            info.IsReadOnly = false;
                        }
                        Utility.DeleteExistingFile ( dravevioVersionDescriptionFilePathFromAppData );
                        Utility.CopyFileWithRetry ( dravevioVersionDescriptionFilePath, dravevioVersionDescriptionFilePathFromAppData, true );
                    }
                }
            }
            catch ( Exception ex )
            {
                var builder = new StringBuilder ();
                builder.Append ( "Error while copying AB_VersionCheck.xml to Program Data." );
                builder.Append ( ex.StackTrace );
                Log.Detailed.LogInformation(builder.ToString() );
            }
        }

        /// <summary>
        /// Places the version description file under the common application data folder, in a
        /// subfolder taken from the installer-folder setting and passed through
        /// GetFilePathWithMajorVersion, with the file name from the version-check setting. Every
        /// exception is logged as information and swallowed, so this step never changes the outcome
        /// of the installation.
        /// </summary>
        private static void DownloadLatestABVersionToAppData ()
        {
            try
            {
                //Find Program Data path in Windows
                var specialFolderPath = Environment.GetFolderPath ( Environment.SpecialFolder.CommonApplicationData );

                //Get value from configuration file
                var configValue = Utility.GetValueFromAppSettings ( Constants.ConfigKey_VersionCheckXMLFile );

                //Get the installer folder from configuration key
                var versionValue = Utility.GetValueFromAppSettings ( Constants.ConfigKey_InstallerFolder );

                // The folder name is adjusted by GetFilePathWithMajorVersion before it is combined
                // with the common application data path.
                versionValue = Utility.GetFilePathWithMajorVersion ( versionValue );


                // If common application data does not exist, the folder path is empty and the XML
                // path becomes just the configured file name. CreateDirectory with an empty string
                // then throws ArgumentException, which the general catch logs.
                var appDataFolderPath = Directory.Exists ( specialFolderPath ) ? System.IO.Path.Combine (specialFolderPath, versionValue) : string.Empty;
                string appDataXmlPath = System.IO.Path.Combine ( appDataFolderPath, configValue );

                if ( !Directory.Exists ( appDataFolderPath ) )
                {
                    Directory.CreateDirectory ( appDataFolderPath );
                }
                // When the installer's own description file is missing, an existing copy under
                // application data is required instead.
                if ( !Utility.IsFileExists ( InstallerDataMgr.Instance.DABVersionDescriptionFilePath ) )
                {
                    Log.Detailed.Require ( Utility.IsFileExists ( appDataXmlPath ), Resources.Error_Msg_ABVrsnFileNotFound );
                }
                // A missing copy is created from the installer's file; an existing one is replaced
                // only if it is older.
                if ( !Utility.IsFileExists ( appDataXmlPath ) )
                {
                    Utility.CopyFileWithRetry(InstallerDataMgr.Instance.DABVersionDescriptionFilePath, appDataXmlPath, true);
                }
                else
                {
                    CopyVersionChecker(appDataXmlPath, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                }
            }
            catch ( WebException ex )
            {
                var builder = new StringBuilder ();
                builder.Append ( "Error while downloading ABVersion xml from server." );
                builder.Append ( ex.Message );
                Log.Detailed.LogInformation(builder.ToString() );
            }
            catch ( Exception ex )
            {
                var builder = new StringBuilder ();
                builder.Append ( "Error while downloading ABVersion xml from server." );
                builder.Append ( ex.Message );
                Log.Detailed.LogInformation(builder.ToString() );
            }
        }

        /// <summary>
        /// Checks the CODESYS, gateway and OPC configuration processes in that order and stops at
        /// the first one found running. Each helper shows its own message, and a true result makes
        /// the caller mark the component Failed without installing it.
        /// </summary>
        private bool CheckRunningProcessForCodesys ()
        {
            var isInstanceRunning = false;
            Utility.ShowMsgIfCodeSysInstanceRunning ( Resources.AB_Codesys_Running_Message, out isInstanceRunning );
            if ( isInstanceRunning )
            {
                return true;
            }
            Utility.ShowMsgIfGatewayInstanceRunning ( Resources.AB_Gateway_Running_Message, out isInstanceRunning );
            if ( isInstanceRunning )
            {
                return true;
            }
            Utility.ShowMsgIfOPCConfigInstanceRunning( Resources.AB_OPCConfig_Running_Message, out isInstanceRunning );
            if ( isInstanceRunning )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the whole extracted tree into the customer package scope, then copies every
        /// .ComponentDesc file found at any depth straight into the root of that scope. For
        /// example, pkg\A\x.ComponentDesc also lands as scope\x.ComponentDesc. Errors are logged as
        /// information, and any files still unprocessed are skipped.
        /// </summary>
        private void CopyCustomerPkgCompDescFile ( string pkgExtractedScope, string customerPkgScope )
        {
            try
            {
                if ( !System.IO.Directory.Exists ( customerPkgScope ) )
                {
                    System.IO.Directory.CreateDirectory ( customerPkgScope );
                }

                // The file list is taken before the directory copy, so it reflects only what was
                // in the extracted scope.
                IList<string> compDescFiles = System.IO.Directory.GetFiles ( pkgExtractedScope, "*.ComponentDesc", System.IO.SearchOption.AllDirectories ).ToList ();

                Utility.CopyDirectoryWithRetry ( pkgExtractedScope, customerPkgScope, true );

                foreach ( string compDescFile in compDescFiles )
                {
                    // Files with the same name in different subfolders map to the same target
                    // path. A file that vanished after listing yields an empty name, which makes
                    // the target the scope folder itself.
                    string fileName = ( !string.IsNullOrEmpty ( compDescFile ) && System.IO.File.Exists ( compDescFile ) ) ? System.IO.Path.GetFileName ( compDescFile ) : string.Empty;
                    string targetPath =  System.IO.Path.Combine ( customerPkgScope, fileName );
                    Utility.CopyFileWithRetry( compDescFile, targetPath, true );
                }
            }
            catch ( Exception exc )
            {
                Log.Detailed.LogInformation ( "Error in copying the component description of Customer Package to destination. {0}", exc.Message );
            }
        }

        /// <summary>
        /// Takes a path relative to PackagesExtractedScopePath. It does nothing when either path is
        /// empty or when the base or target folder is missing, and it logs the outcome of the
        /// delete in the summary log.
        /// </summary>
        private void DeleteComponentExtractedFolder ( string compExtractedFolderPath )
        {
            var extractedFolderPath = string.Empty;
            try
            {
                if ( !string.IsNullOrEmpty ( compExtractedFolderPath ) && !string.IsNullOrEmpty ( InstallerDataMgr.Instance.PackagesExtractedScopePath ) )
                {
                    if ( System.IO.Directory.Exists ( InstallerDataMgr.Instance.PackagesExtractedScopePath ) )
                    {
                        // The relative name comes from ExtractedPath, which
                        // DeleteParentOptionExtractedFolder derives from the package name without
                        // its .abpkg extension.
                        extractedFolderPath = System.IO.Path.Combine ( InstallerDataMgr.Instance.PackagesExtractedScopePath, compExtractedFolderPath );
                        if ( System.IO.Directory.Exists ( extractedFolderPath ) )
                        {
                            // Delete the folder
                            System.IO.Directory.Delete ( extractedFolderPath, true );
                            Log.Summary.LogInformation ( "Deleting the folder: " + extractedFolderPath + " is successful...!" );
                        }
                    }
                }
            }
            catch ( Exception exc )
            {
                Log.Summary.LogInformation ( "Deleting the folder: " + extractedFolderPath + " is NOT successful...!" );
                Log.Detailed.HandleException ( exc, true );
            }
        }

        /// <summary>
        /// Deletes each component folder of an installed option unless another option also
        /// references that component, so folders that other options still need survive.
        /// </summary>
        private void DeleteOptionExtractedFolders ( OptionXml option )
        {
            if ( option != null && option.Components != null && option.Components.Any () )
            {
                foreach ( var item in option.Components )
                {
                    // A component shared by several options is kept while the count is above one.
                    if ( IsComponentToBeRetainedForOtherOptionInstallation( item.Id, item.ExtractedPath ) == false )
                        DeleteComponentExtractedFolder ( item.ExtractedPath );
                }
            }
        }

        private void DeletePackagesExtractFolder ()
        {
            try
            {
                if ( string.IsNullOrEmpty ( InstallerDataMgr.Instance.PackagesExtractedScopePath ) == false )
                {
                    if ( System.IO.Directory.Exists ( InstallerDataMgr.Instance.PackagesExtractedScopePath ) )
                    {
                        System.IO.Directory.Delete ( InstallerDataMgr.Instance.PackagesExtractedScopePath, true );
                        Log.Summary.LogInformation ( "Deletion of the extracted folder :  " + InstallerDataMgr.Instance.PackagesExtractedScopePath + " is successful..!" );
                    }
                }
            }
            catch ( Exception exc )
            {
                Log.Detailed.HandleException ( exc, true );
            }
        }

        /// <summary>
        /// An option counts as installed only when it has components and none of them is still
        /// pending. A pending component is one still None both in the options XML and in
        /// its description, or, after an uninstall-all, one whose description shows Success.
        /// </summary>
        private void DeleteParentOptionExtractedFolder ( string id, string xmlData )
        {
            // Does nothing unless both a component id and options XML are supplied. The XML is
            // only used to build _productOutputXml on the first call.
            if ( string.IsNullOrEmpty ( id ) == false && string.IsNullOrEmpty ( xmlData ) == false )
            {
                if ( _productOutputXml == null )
                {
                    GenerateProductXmlObj ( xmlData );
                }

                if ( _productOutputXml != null )
                {
                    // Returns the options that contain this component; null or empty means there
                    // is nothing to delete.
                    List<OptionXml> optionList = GetParentOptions ( id );
                    if ( optionList != null && optionList.Any () )
                    {
                        foreach ( var option in optionList )
                        {
                            var isOptionInstalled = true;
                            // An option with no components is never treated as installed, so its
                            // folders are never deleted here.
                            if ( option.Components == null || option.Components.Count == 0 )
                            {
                                isOptionInstalled = false;
                            }
                            foreach ( var component in option.Components ?? new List<ComponentXml> () )
                            {
                                // Components missing from CompXmlModelNodeList, or with no
                                // description, leave isOptionInstalled unchanged. An option whose
                                // components are all unknown therefore still counts as installed.
                                var compToInstall = CompXmlModelNodeList.FirstOrDefault( x => x.ID.ToString () == component.Id );
                                if ( compToInstall != null )
                                {
                                    var doc = PackageDescriptionXmlCache.GetComponentDocument( compToInstall.ID, compToInstall.Version, compToInstall.IsExactMatch );
                                    if ( doc == null )
                                    {
                                        doc = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList( compToInstall.ID, compToInstall.Version, compToInstall.IsExactMatch );
                                    }

                                    if ( doc != null )
                                    {
                                        // Every ".abpkg" occurrence is removed and the result is
                                        // trimmed. For example, "Tools.abpkg" becomes "Tools", the
                                        // folder name later passed to
                                        // DeleteComponentExtractedFolder.
                                        component.ExtractedPath = doc.DownloadComponentName.Replace ( ".abpkg", "" ).Trim ();

                                        if ( ( component.InstallationStatus == InstallStatus.None &&
                                               doc.CompInstallStatus == InstallStatus.None ) ||
                                             ( IsInstallationAfterUninstallAll && doc.CompInstallStatus == InstallStatus.InstallationSuccess ) )
                                        {
                                            isOptionInstalled = false;
                                            // Stops at the first pending component, so components
                                            // after it keep their previous ExtractedPath; the
                                            // option's folders are not deleted in that case
                                            // anyway.
                                            break;
                                        }
                                    }


                                }
                            }
                            if ( isOptionInstalled )
                            {
                                // IsInstalled is only ever set to true here, never cleared.
                                option.IsInstalled = isOptionInstalled;
                                DeleteOptionExtractedFolders ( option );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the package status to a tree-node status, with side effects: it raises restart
        /// flags, updates registry entries for successful licensed components, restarts the
        /// SilentPackageManager, and rolls back failed components.
        /// </summary>
        private XmlTreeModelNodeStatusTypes EvaluateInstallResult(IInstallerComponent component, InstallStatus compInstallStatus)
        {
            switch (compInstallStatus)
            {
                case InstallStatus.None:
                    return XmlTreeModelNodeStatusTypes.None;           

                // Sets only the finish-restart flag, so the install loop keeps going and the
                // extracted files are kept for after the reboot.
                case InstallStatus.InstallationSuccessRebootRequired:
                    _isCustomerPackageInstalled = true;
                    IsSetupReqRestartOnFinish = true;
                    return XmlTreeModelNodeStatusTypes.Success;
                    
                case InstallStatus.InstallationSuccessRebootInitiated:
                    _isCustomerPackageInstalled = true;
                    IsSetupReqForceRestart = true;
                    // Cancelling the worker stops the loop before the next component. In silent
                    // mode there is no worker, so the remaining components are still processed.
                    if (BackGroundWorkerThread != null)
                    {
                        BackGroundWorkerThread.CancelAsync();
                    }
                    return XmlTreeModelNodeStatusTypes.Success;
                    
                // NotRequired is handled like InstallationSuccess, including the registry updates and the
                // plugin-cache rebuild.
                case InstallStatus.InstallationSuccess:
                case InstallStatus.NotRequired:
                    {
                        _isCustomerPackageInstalled = true; 
                        UpdateLicenseAcceptRegKey(component);
                        SetPlatformVersionToRegistry(component);

                        // Call silent packagemanager build plugincache
                        // if the installationpackagemanager is copied.
                        if ( Constants.SilentPackageManagerComponentID == component.Id ) 
                        {
                            StartSilentPackageManagerToRebuildPluginCache();
                        }

                        return XmlTreeModelNodeStatusTypes.Success;
                    }
                // AlreadyInstalled counts as success but skips the registry updates done for InstallationSuccess.
                case InstallStatus.AlreadyInstalled:
                    return XmlTreeModelNodeStatusTypes.Success;

                // In-progress and timed-out installs are treated as failures too, and each of
                // these statuses rolls the component back before it is reported as Failed.
                case InstallStatus.InstallationFail:
                case InstallStatus.NotSupported:
                case InstallStatus.ArchitectureMismatchFailure:
                case InstallStatus.InProgress:
                case InstallStatus.TimeOut:
                case InstallStatus.PrerequisiteNotInstalled:
                case InstallStatus.FilesInstallationFail:
                    component.Rollback();
                    return XmlTreeModelNodeStatusTypes.Failed;

                // Cancelled and any unlisted status leave the node at None rather than Failed, so a
                // later pass does not skip it.
                case InstallStatus.Cancelled:
                    return XmlTreeModelNodeStatusTypes.None;
                default:
                    return XmlTreeModelNodeStatusTypes.None;
            }
        }

        private string GetDriveApplicationBuilderReleasedVersion()
        {
            return InstallerDataMgr.Instance.GetDriveApplicationBuilderReleasedVersion();
        }

        /// <summary>
        /// Every step here, including the folder cleanup, runs only when OnStopProgressReported is
        /// set; without it the worker's completion leaves the extracted files in place.
        /// </summary>
        private void installBgWorker_OnWorkerThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnStopProgressReported != null)
            {

                // In the online workflow, the component descriptions are copied into the customer
                // scope before the cleanup below can delete their source folder.
                if (WzdWorkflowType.Equals(WizardWorkflowTypes.OnlineInstallation))
                {
                    if (_isCustomerPackageInstalled)
                    {
                        var customerPackageId = InstallerDataMgr.Instance.GetCustomerPackageScope();

                        CopyCustomerPkgCompDescFile(InstallerDataMgr.Instance.PackagesExtractedScopePath, customerPackageId);
                    }
                }


                // Same keep-on-restart rule as the silent path: the folders are deleted only when
                // no restart flag was raised.
                if (IsSetupReqForceRestart == false && IsSetupReqRestartOnFinish == false)
                {
                    //Delete the component files that are copied to scope path/ Downloaded path
                    if (string.IsNullOrEmpty(InstallerDataMgr.Instance.PackagesExtractedScopePath) == false)
                    {
                        Utility.DeleteFolder(InstallerDataMgr.Instance.PackagesExtractedScopePath, true);
                    }
                    if (string.IsNullOrEmpty(InstallerDataMgr.Instance.SetUpTempBackupExePath) == false)
                    {
                        Utility.DeleteFolder(System.IO.Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath), true);
                    }
                }


                // Stop the reporting progress and repeat the async call to Update the progressbarUI effectively
                var errMsg = (e.Error != null) ? e.Error.ToString() : string.Empty;

                var isCanceled = e.Cancelled;

                // e.Result is read only when there was no error and no cancel, because the
                // completed event args throw when Result is read in either of those cases.
                // InstallComponents never assigns e.Result, so a clean run reports an empty
                // string.
                var result = (string.IsNullOrEmpty(errMsg) && !isCanceled) ? e.Result != null ? e.Result.ToString() : "" : "";

                OnStopProgressReported(errMsg, isCanceled, result); 
            }
        }

        /// <summary>
        /// Looks in the package description cache first and falls back to the list of all
        /// distributed components; it returns null when both miss.
        /// </summary>
        private IInstallerComponent GetComponentDescription(IXmlTreeModelNode compXmlNode)
        {
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);

            if (component == null)
            {
                component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch);
            }

            return component;
        }

        /// <summary>
        /// Builds one queue per profile key. Queues keep the input order, and the order between
        /// keys comes from InstallSequenceComparer.
        /// </summary>
        private SortedDictionary<string, Queue> GetSortedTreeNodesToInstall(IList<IXmlTreeModelNode> listToSort)
        {
            // Sorted dictionary containing the profilename as key (UNKNOWN PROFILE and COMMON for component with no profile value)
            // and a queue containing the components that belong to the same group.
            SortedDictionary<string, Queue> treeNodeQueue = new SortedDictionary<string, Queue>(new InstallSequenceComparer());

            foreach (IXmlTreeModelNode node in listToSort)
            {
                // Nodes already marked Success or Failed are left out, so a resumed run only
                // processes the components that are still open.
                if ((node.Status != XmlTreeModelNodeStatusTypes.Success) &&
                    (node.Status != XmlTreeModelNodeStatusTypes.Failed))
                {
                    IInstallerComponent component = GetComponentDescription(node);
                    // A node with no description is also queued under the common key, so the
                    // install loop still reaches it and marks it Failed.
                    if ((component != null) && (component.Type == ComponentType.Free))
                    {
                        // Free component needs to be installed
                        string sortKey = SORT_KEY_UNKNOWN_PROFILE;
                        // For example, a Free component with Profile "X" goes to key "X", one with
                        // no profile or without IInstallerComponent2 goes to the unknown-profile
                        // key, and a licensed one goes to the common key.
                        if ((component is IInstallerComponent2) && (!string.IsNullOrEmpty(((IInstallerComponent2)component).Profile)))
                        {
                            sortKey = ((IInstallerComponent2)component).Profile;
                        }

                        // Ensure that the queue for the current profile is created
                        if (!treeNodeQueue.ContainsKey(sortKey))
                        {
                            treeNodeQueue.Add(sortKey, new Queue());
                        }

                        // Duplicate nodes in the list are queued twice; nothing here removes
                        // repeats.
                        treeNodeQueue[sortKey].Enqueue(node);
                    }
                    else
                    {
                        // Sorting not needed for other component types
                        // All profiles or No profiles
                        if (!treeNodeQueue.ContainsKey(SORT_KEY_COMMON))
                        {
                            treeNodeQueue.Add(SORT_KEY_COMMON, new Queue());
                        }

                        treeNodeQueue[SORT_KEY_COMMON].Enqueue(node);
                    }
                }
            }

            return treeNodeQueue;
        }

        /// <summary>
        /// Prepares the uninstall backup when needed, then reports a full bar, waits, and switches
        /// the progress state to the install step. Backup errors are logged and ignored, so they
        /// never stop the installation.
        /// </summary>
        private void InitializeInstallComponents()
        {
            try
            {
                if (_installerSetupBackupData != null)
                {
                    if (WzdWorkflowType == WizardWorkflowTypes.UnInstallation)
                    {
                        _installerSetupBackupData.PrepareSetUpBackUpForIntermediateInstall();
                    }
                }
            }
            catch
            {
                Log.Detailed.LogInformation("Error while copying the set up data to temp");
            }

            // The same userState object is reused for both reports and is changed between them.
            var userState = new ReportProgressUserState();

            if (BackGroundWorkerThread != null)
                BackGroundWorkerThread.ReportProgress(100, userState);

            // The one-second pause also runs in silent mode, where no progress is reported.
            Thread.Sleep(1000);

            IsInstallationStarted = true;

            // Start installing
            userState.InstallationSteps = InstallSteps.Install;

            userState.CurrentTaskName = string.Format(CultureInfo.CurrentUICulture, Resources.StartInstalling);
            userState.ShowProgressBar = false;
            userState.DisableComponentsInstallList = false;

            if (BackGroundWorkerThread != null) 
                BackGroundWorkerThread.ReportProgress ( 0, userState );
        }

        /// <summary>
        /// Worker body and silent entry point. It sorts the nodes, logs the order, then installs
        /// each queued node, records its result in the options data, deletes option folders that
        /// are no longer needed, and reports each status to the view or the tree model.
        /// </summary>
        private void InstallComponents ( object sender, DoWorkEventArgs e )
        {
            Log.Summary.LogInformation ( "Install components" );

            InitializeInstallComponents ();

            // Nodes already marked Success or Failed are absent, so a resumed run only processes
            // the components that are still open.
            var treeNodeQueue = GetSortedTreeNodesToInstall( CompXmlModelNodeList );

            // Log component list to be installed
            var installListLog = new StringBuilder();
            installListLog.AppendLine("Sorted component list to be installed:");

            // Enumerating a Queue does not remove items, so the queues are still full for the
            // install loop below.
            foreach (var treeNode in treeNodeQueue)
            {
                foreach (IXmlTreeModelNode compXmlNode in treeNode.Value)
                {
                    var component = GetComponentDescription(compXmlNode);
                    installListLog.Append("Key: '" + treeNode.Key + "', ");
                    if (component != null)
                    {
                        installListLog.Append(string.Format("Type: '{0}', ", component.Type));
                        if (component.Type == ComponentType.Free)
                        {
                            var profileName = string.Empty;
                            if (component is IInstallerComponent2)
                            {
                                profileName = ((IInstallerComponent2)component).Profile;
                            }
                            installListLog.Append ("Profile: '" + profileName + "', ");
                        }
                    }
                    installListLog.Append("Name: '" + compXmlNode.Name + "'");
                    installListLog.AppendLine();
                }
            }
            Log.Detailed.LogInformation(installListLog.ToString());

            // An OptionsPageModel must exist earlier in the wizard, because its OutputXmlData and
            // SelectedOptionset are used for every component installed below.
            var optionsPageModel = FindPreviousPageModel ( typeof ( OptionsPageModel ) ) as OptionsPageModel;
            // Makes the version-registry and application-data update run at most once per run,
            // after the first qualifying success.
            var isFreeTasksInstalled = false;
            foreach ( var treeNode in treeNodeQueue )
            {
                while ( treeNode.Value.Count > 0 )
                {
                    var compXmlNode = treeNode.Value.Dequeue () as IXmlTreeModelNode;

                    if ( BackGroundWorkerThread != null )
                    {
                        // Blocks while the installation is paused; IsInstallationStopped releases
                        // it so the cancellation check below can run.
                        WorkerBusy.WaitOne ();
                        if ( BackGroundWorkerThread.CancellationPending )  // Setup wants to cancel the work
                        {
                            e.Cancel = true;
                            // This break only leaves the current queue. Each following queue waits
                            // again, sees the pending cancel and breaks at once, so no further
                            // components are installed.
                            break;
                        }
                    }

                    // Invoke the tree node selection update
                    if ( BackGroundWorkerThread != null && OnTreeViewUpdateRequested != null )
                    {
                        // Raised on the worker thread, so the handler has to marshal any UI work
                        // itself.
                        OnTreeViewUpdateRequested ( compXmlNode );
                    }


                    var installResultNodeStatus = XmlTreeModelNodeStatusTypes.Running;

                    var component = GetComponentDescription ( compXmlNode );
                    if ( component != null )
                    {
                        //if SharedComponents is not null, using it instead of SkipSharedComponentsForAdditionalTools. Current SharedComponents is only built for additional tools.
                        if ( SkipSharedComponentsForAdditionalTools == false || InstallerDataMgr.Instance.SharedComponents == null || !InstallerDataMgr.Instance.SharedComponents.ContainsKey( component.Id.ToString("B") ) )
                        {
                            var compInstallStatus = InstallStatus.None;
                            try
                            {
                                // After an uninstall-all, a component is installed again even if
                                // its description still shows success.
                                if ( IsInstallationAfterUninstallAll == true || component.CompInstallStatus != InstallStatus.InstallationSuccess ) 
                                {
                                    bool closeInstall = false;
                                    // The running-process check applies only to the CODESYS and
                                    // gateway driver components, and only when the Drive
                                    // Application Builder specific action is enabled.
                                    if ( InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && ( component.Id == new Guid ( InstallerUtilities.CodesysCompId ) || component.Id == new Guid ( InstallerUtilities.GatewayDriverCompId ) ) )
                                    {
                                        closeInstall = CheckRunningProcessForCodesys();
                                    }

                                    if ( !closeInstall )
                                    {
                                        if ( Constants.SilentPackageManagerComponentID == component.Id )
                                        {
                                            // Running package manager instances are shut down
                                            // before their own component is replaced; a successful
                                            // install then starts one again to rebuild the plugin
                                            // cache.
                                            SilentPackageManagerInstanceManager.ShutDownAllInstances( false );
                                        }

                                        compInstallStatus = component.Install (); // Install the component

                                        installResultNodeStatus = EvaluateInstallResult (component, compInstallStatus ); // Evaluate the installed state to update the component tree view
                                    }
                                    else
                                    {
                                        component.StatusMessage = string.Format(
                                               CultureInfo.CurrentUICulture,
                                               "CODESYS processes are still alive. Failed Installing component '{0}', Id: {1}, Version : {2} ",
                                               component.Name,
                                               component.Id,
                                               component.Version);
                                        Log.Summary.LogCriticalWithoutException(component.StatusMessage);
                                        // The component is marked Failed while compInstallStatus
                                        // stays None, so the options data records None for it.
                                        installResultNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                                    }
                                    
                                }
                                else if ( component.CompInstallStatus == InstallStatus.InstallationSuccess )
                                {
                                    // Already installed components still get the license-accept
                                    // key and the platform version written, just as a fresh
                                    // success does.
                                    installResultNodeStatus = XmlTreeModelNodeStatusTypes.Success;
                                    Log.Detailed.LogInformation("Skipped installation of component {0} {1} V{2}, as the component is already installed.",
                                        component.Name, component.Id, component.Version);
                                    UpdateLicenseAcceptRegKey(component);
                                    SetPlatformVersionToRegistry(component);
                                }
                            }
                            catch ( Exception ex )
                            {
                                Log.Detailed.HandleException(ex, true);
                                installResultNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                            }

                            // Status and cleanup are recorded even when the install threw. In that
                            // case compInstallStatus is still None.
                            var id = component.Id.ToString ();

                            //Update installation status to xml file
                            UpdateInstallStatus ( id, compInstallStatus, optionsPageModel.OutputXmlData );

                            //Initiate extracted folder deletion
                            DeleteParentOptionExtractedFolder ( id, optionsPageModel.OutputXmlData );

                            // Will not update DAB Version XML for If Compoenet installation is fail
                            if ( !isFreeTasksInstalled && installResultNodeStatus == XmlTreeModelNodeStatusTypes.Success )
                            {
                                // Under the Drive Application Builder action, only a licensed
                                // component that CheckIfComponentIsCBP accepts triggers the
                                // version update; otherwise the first successful component of any
                                // kind does.
                                if ( InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && component.Type == ComponentType.Licensed
                                    && Utility.CheckIfComponentIsCBP( component.Id, component.InstallKey ) )
                                {
                                    UpdateVersionInRegistry( optionsPageModel.SelectedOptionset );
                                    DownloadLatestABVersionToAppData();
                                    // The edition written to the registry is the option set chosen
                                    // on the options page.
                                    isFreeTasksInstalled = true;

                                }
                                else if ( InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == false )
                                {
                                    DownloadLatestABVersionToAppData();
                                    isFreeTasksInstalled = true;
                                }
                            }

                        }
                        else
                        {
                            // A skipped shared component counts as Success, but its status is not
                            // written to the options data and no folders are deleted.
                            Log.Summary.LogInformation ( "Skipped installation of component {0} {1} V{2}, as the component is a shared component.", component.Name, component.Id, component.Version );
                            installResultNodeStatus = XmlTreeModelNodeStatusTypes.Success;
                        }
                    }
                    else
                    {
                        // A node without a description is marked Failed, and nothing is written to
                        // the options data for it.
                        Log.Summary.LogCriticalWithoutException( "Missing component description: ID '{0}', Version '{1}', exact match '{2}'.", compXmlNode.ID, compXmlNode.Version, compXmlNode.IsExactMatch );
                        installResultNodeStatus = XmlTreeModelNodeStatusTypes.Failed;
                    }

                    // The tooltip update is skipped when the description is missing, but the node
                    // status is still sent.
                    if ( UpdateTvTooltip != null && UpdateTvNodeStatus != null )
                    {
                        if ( component != null )
                        {
                            UpdateTvTooltip(component.StatusMessage);
                        }
                        UpdateTvNodeStatus ( installResultNodeStatus );
                    }
                    else
                    {
                        // Fallback used when the view callbacks are not set, as in silent mode; it
                        // needs XmlTvModel to be loaded.
                        XmlTvModel.UpdateXmlTreeNodeStatus ( compXmlNode, installResultNodeStatus, XmlTreeViewFilterTypes.All );
                    }
                }

            }

            // Runs after every queue has been processed, including after a cancel, since a cancel
            // only breaks out of the inner loops.
            SilentPackageManagerInstanceManager.ShutDownAllInstances( true );
        }

        /// <summary>
        /// CheckDependencyCount counts the options referencing the component. A count of 1 means
        /// only the current option uses it. _productOutputXml must already be loaded.
        /// </summary>
        private bool IsComponentToBeRetainedForOtherOptionInstallation ( string id, string componentName )
        {
            // CheckDependencyCount adds to count through the ref parameter, so it has to start at
            // zero.
            var count = 0;
            _productOutputXml.OptionSet.CheckDependencyCount ( id, ref count );
            var dependencyAvailable = count > 1;
            if ( dependencyAvailable )
            {
                Log.Summary.LogInformation ( "Skipping deletion of the component  " + componentName + ". Since it is required by other options also." );
            }
            return dependencyAvailable;
        }

        /// <summary>
        /// Builds the tree-view XML for product update packages, with one Package element for each
        /// package that ends up with at least one listed component.
        /// </summary>
        private void LoadUpdatePackageXmlInfo()
        {
            var xmlParam = new XMLParameters();
            // Starts from an empty root, to which name and version attributes and then the package
            // elements are added.
            xmlParam.LoadXmlString( "<ProductUpdate></ProductUpdate>" );
            xmlParam.WriteAttribute ( "/ProductUpdate//@name", InstallerProductResources.ProductName );
            xmlParam.WriteAttribute ( "/ProductUpdate//@version", System.Windows.Forms.Application.ProductVersion );

            if ( InstallerDataMgr.Instance.ProductUpdate.Packages != null )
            {
                var nodeId = 1;
                foreach ( var packageInfo in InstallerDataMgr.Instance.ProductUpdate.Packages )
                {
                    // The XPath index uses nodeId, which advances only for packages that are
                    // written. For example, if packages A, B and C keep 2, 0 and 1 components,
                    // they become Package[1] = A and Package[2] = C.
                    var xpathForComponent = "/ProductUpdate/Package[" + nodeId + "]";

                    IXmlTreeModelNode packageNode = new UpdatePackageXmlTreeModelNode
                    {
                        Name = packageInfo.Name,
                        Status = XmlTreeModelNodeStatusTypes.None,
                        StatusMessage = string.Empty,
                        Description = packageInfo.Description,
                        Type = packageInfo.GetType().ToString(),
                        Parent = null
                    };


                    foreach ( var compNode in packageInfo.ComponentsList )
                    {
                        // Depending on the update mode, only components marked UpdateRequired, or only
                        // those marked UpToDate, are listed.
                        if ( InstallerDataMgr.Instance.ProductUpdate.PackagesContainComponentsForUpdate )
                        {
                            if ( compNode.UpdateAction != UpdateAction.UpdateRequired )
                                continue;
                        }
                        else
                        {
                            if ( compNode.UpdateAction != UpdateAction.UpToDate )
                                continue;
                        }
                        IXmlTreeModelNode updateNode = new CompXmlTreeModelNode
                        {
                            ID = new Guid( compNode.CompDescId ),
                            Name = compNode.CompName,
                            Version = compNode.CompDescVersion,
                            IsSelected = false,
                            Status = XmlTreeModelNodeStatusTypes.None,
                            StatusMessage = string.Empty,
                            Description = compNode.CompDescription,
                            Type = compNode.GetType().ToString(),
                            Parent = packageNode,
                        };

                        // A single up-to-date child marks both the component and its package as
                        // Success.
                        if ( compNode.UpdateAction == UpdateAction.UpToDate )
                        {
                            updateNode.Status = XmlTreeModelNodeStatusTypes.Success;
                            packageNode.Status = XmlTreeModelNodeStatusTypes.Success;
                        }
                        Log.Detailed.Require ( compNode.CompDescVersion != null );

                        if ( !string.IsNullOrEmpty ( compNode.CompDescVersion ) )
                        {
                            // The update version is appended to the display name after tab
                            // characters, so it shows in a separate column.
                            updateNode.Name = updateNode.Name + "\t\t\t" + ( compNode.UpdateCompDescVersion != null ? compNode.UpdateCompDescVersion.ToString() : null );
                        }

                        packageNode.Children.Add ( updateNode );

                    }

                    // Packages left without children are not serialized and do not use up an
                    // index.
                    if ( packageNode.Children != null && packageNode.Children.Count > 0 )
                    {
                        packageNode.SerializeToXml ( xmlParam, xpathForComponent );
                        nodeId++;
                    }
                }
            }

            TreeViewXmlData = xmlParam.XmlData;
        }

        private void SaveInstalledXmlData ()
        {
            XmlTvModel.SaveAsXmlRawData ( InstallationMode.Install, false );

            // The output XML is taken from the option set's tag after the tree model has been
            // saved.
            OutputXmlData = XmlTvModel.OptionSetXmlInfo.Tag.ToString ();
            OutputXmlFullFilePath = XmlTvModel.OutputXmlFileFullPath;
        }

        /// <summary>
        /// Writes the installed version as the platform version only for licensed components that
        /// CheckIfComponentIsCBP accepts.
        /// </summary>
        private void SetPlatformVersionToRegistry ( IInstallerComponent comp )
        {
            if ( comp.Type == ComponentType.Licensed &&
                Utility.CheckIfComponentIsCBP( comp.Id, comp.InstallKey ) == true )
            {
                InstallerUtilities.SetPlatformVersion ( comp.CompInstalledVersion );
            }
        }


        /// <summary>
        /// Starts the SilentPackageManager to rebuild the plugin cache
        /// </summary>
        /// <returns></returns>
        private bool StartSilentPackageManagerToRebuildPluginCache()
        {
            // Starts a new instance and waits for its initialization; EvaluateInstallResult
            // ignores the returned result.
            SilentPackageManager spm = new SilentPackageManager(null);

            if (spm.Start( waitForInit: true))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Update the installStatus to options.xml
        /// </summary>
        /// <param name="id"></param>
        /// <param name="installStatus"></param>
        private void UpdateInstallStatus ( string id, InstallStatus installStatus, string xmlData )
        {
            // Changes only the in-memory _productOutputXml; the options page's OutputXmlData
            // string itself is not modified here.
            if ( string.IsNullOrEmpty ( id ) == false && string.IsNullOrEmpty ( xmlData ) == false )
            {
                if ( _productOutputXml == null )
                {
                    GenerateProductXmlObj ( xmlData );
                }
                if ( _productOutputXml != null )
                {
                    _productOutputXml.OptionSet.UpdateComponentInstallStatus ( id, installStatus );
                }
            }
        }

        /// <summary>
        /// The license acceptance key is written only in interactive runs, and only for licensed
        /// components that CheckIfComponentIsCBP accepts.
        /// </summary>
        private void UpdateLicenseAcceptRegKey ( IInstallerComponent comp )
        {
            if ( CommandLineArgument.Instance.IsInstallationSilent == false )
            {
                if ( comp.Type == ComponentType.Licensed && Utility.CheckIfComponentIsCBP ( comp.Id, comp.InstallKey ) == true )
                {
                    Utility.UpdateLicenseAcceptRegKey ( true );
                }
            }
        }

        /// <summary>
        /// Splits the released version into a three-part version string and a separate revision. An
        /// unparsable version sends empty strings, along with the release label and edition, to the
        /// registry writer.
        /// </summary>
        private void UpdateVersionInRegistry (string installedEdition)
        {
            System.Version version = null;
            System.Version.TryParse ( GetDriveApplicationBuilderReleasedVersion (), out version );
            var versionValue = string.Empty;
            var revision = string.Empty;
            if ( version != null )
            {
                versionValue = version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString();
                revision = version.Revision.ToString();
                Log.Summary.LogInformation("{0} version to be written to registry is {1}", InstallerProductResources.ToolName, version.ToString());
            }
            else
            {
                Log.Summary.LogInformation("{0} version to be written to registry is null.", InstallerProductResources.ToolName);
            }
            InstallerUtilities.SetDriveApplicationBuilderVersion(versionValue, revision, InstallerDataMgr.Instance.ReleaseLabel, installedEdition);
        }
        /// <summary>
        /// Standard dispose pattern: managed resources, the worker and WorkerBusy, are released
        /// only when called from Dispose(), not from the finalizer.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( BackGroundWorkerThread != null )
                {
                    BackGroundWorkerThread.Dispose();
                }
                WorkerBusy.Dispose();
            }
        }

        /// <summary>
        /// Suppressing finalization after disposing stops the finalizer from running a second,
        /// redundant Dispose(false).
        /// </summary>
        public void Dispose ()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
