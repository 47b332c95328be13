using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.Helper;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.RenviLia.Install.UI.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.UI
{
    /// <summary>
    /// This class is entry point for starting installation process.
    /// </summary>
    internal static class Program
    {
        #region "Internal Members"
        private static string _twoLetterIsoLangName = string.Empty;
        private static bool _isOnRestart = false;
        private static bool _isCmdLineMode;
        private static WizardWorkflowTypes _wzWorkflowType;
        #endregion

        [STAThread]
        static int Main(string[] cmdLineArgs)
        {
            Log.Detailed.Require(cmdLineArgs != null);
     
            try
            {
                SplashForm splashForm = null;
                bool.TryParse(Utility.GetValueFromAppSettings("Is64BitSetup"), out bool Is64bitSetup);

                //check if installer is 64 bit and if the operating system is not 64 bit, then exit
                if(Is64bitSetup && Environment.Is64BitOperatingSystem == false)
                {
                    Log.Summary.LogInformation("Exiting application since it is 64bit setup and not compatible on 32bit operating system");
                    Utility.ShowErrorDialog(Resources.Error_Msg_NotCompatibleWithCurrentOS);                 
                    Application.Exit();
                    return -1;
                }
                else if (Is64bitSetup && InstallerUtilities.Is32BitABInstalled())
                {
                    string strExeName = "DRAVEVIO_Automation_Builder_Vx.x.x_xxx.exe";
                    Utility.ShowErrorDialog(string.Format(Resources.Error_Msg_32Bit_ABSetup_Required, strExeName));
                    Log.Summary.LogErrorWithoutException(string.Format(Resources.Error_Msg_32Bit_ABSetup_Required, strExeName));
                    Application.Exit();
                    return -1;
                }
                else if(!Is64bitSetup && InstallerUtilities.Is64BitABInstalled())
                {
                    string strExeName = $"DRAVEVIO_Automation_Builder_Vx.x.x_xxx_x64.exe";
                    Utility.ShowErrorDialog(string.Format(Resources.Error_Msg_64Bit_ABSetup_Required, strExeName));
                    Log.Summary.LogErrorWithoutException(string.Format(Resources.Error_Msg_64Bit_ABSetup_Required, strExeName));
                    Application.Exit();
                    return -1;
                }

                InstallerUtilities.SetMissingWindowsEnvironmentVariables();
                _wzWorkflowType = (WizardWorkflowTypes)(-1);

                _isCmdLineMode = cmdLineArgs != null && cmdLineArgs.Length != 0;
                Utility.StartWritingToLogFile();

                if (_isCmdLineMode)
                {
                    Log.Detailed.LogInformation("Command Line arguments are: " + string.Join(",", cmdLineArgs));
                }

                var isSilent = _isCmdLineMode && cmdLineArgs.Any(x => x.Contains("t:Silent"));

                if (!Utility.IsAppFirstInstance(isSilent))
                {
                    Application.Exit();
                    return -1;
                }

                

                if (!Utility.IsUserAcceptedAdminPrivileges(_isCmdLineMode))
                {
                    Log.Summary.LogInformation("Failed to run the Automation Builder installer since user is not having the admin privileges.");
                    Log.Summary.LogInformation("Exiting the application");
                    Log.Summary.LogInformation(Resources.Program_Main__1___Failed);
                    
                    Application.Exit();
                    return 1;
                }

                // This is the first time the ABVersionChecker is setting the log file location
                // Only after this point the log entries are stored in the correct log file
                InstallerDataMgr.Instance.InstallerVersionCheckerInstance.SetLogFileToPath(LogFileManager.GetLogDirectory() + $"\\{nameof(VersionChecker)}.log");
                if (!Boolean.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_SpecificAction), out bool customSetting))
                {
                    Log.Summary.LogInformation("Wrong input value in Config file for the key - " + Constants.ConfigKey_SpecificAction + ".");
                    MessageBox.Show(Resources.Msg_WrongInputInConfig);
                    Application.Exit();
                    return -1;
                }
                InstallerDataMgr.Instance.AutomationBuilderSpecificAction = customSetting;
                ExtractAndValidateCertificates();
                #region "Initialize Application"

                InitializeApplication();

                #endregion //Initialize

                Boolean.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKeyEnableAnonymousUserDataCollection), out bool collectUserData);
                InstallerDataMgr.Instance.AnonymousDataCollection = collectUserData;
                InstallerDataMgr.Instance.InstallationStatusXmlFile =
                    Utility.GetCombinedPath(Utility.GetAppLogDirectory(),
                        Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Status_XMLFILE));

                PrepareInstallerScope(cmdLineArgs); 

                SetABVersionsInfo();

                // Check for any on resume indormation file in the startup path,
                // if no information file then continue with the old workflow
                PrepareForOnResumeInstallation();

                // Check for offline installation information file - 
                // if exists, apply the offline workflow
                PrepareForOfflineInstallation();

                //Log the installer current setup data.
                PagesUtility.LogSetupSettings(_isCmdLineMode, _isOnRestart);

                if (!IsPreparedScopeValid())
                {
                    Log.Summary.LogInformation("Invalid Option description scope.");
                    Utility.ShowErrorDialog(Resources.WrongOptionDescriptionScope);
                    Application.Exit();
                    return 1;
                }

                if (CommandLineArgument.Instance.IsOneClickUpdateInstallation)
                {
                    _wzWorkflowType = WizardWorkflowTypes.WorkflowOneClickUpdateInstallation;
                    Log.Detailed.LogInformation(String.Format("Setup workflow set to '{0}' for one click setup installation.", _wzWorkflowType));
                }

                #region "Language Selection"
                Log.Summary.LogInformation("Verify version description file");
                InstallerDataMgr.Instance.CheckVersionCheckExists(InstallMode.Install);
                VerifySign.VerifySignOfVersionCheck(InstallerDataMgr.Instance.VersionCheckXmlFilePath);

                if (string.IsNullOrEmpty(_twoLetterIsoLangName))
                {
                    Log.Summary.LogInformation("Language selection");
                    var frmLanguageSelection = new FrmLanguageSelection();
                    var result = frmLanguageSelection.ShowDialog();
                    if (DialogResult.Cancel == result)
                    {
                        Utility.DeleteExistingFile(InstallerDataMgr.Instance.OnResumeInstallationXmlFilePath);
                        Log.Summary.LogInformation("Canceled language selection.");
                        Application.Exit();
                        return 0;
                        
                    }
                }
               
                #endregion "Language selection"

                Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;

                
                Thread thread = null;
                if (!CommandLineArgument.Instance.IsInstallationSilent)
                {
                    thread = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
                        using (var form = splashForm = new SplashForm())
                        {
                            splashForm.ShowDialog();
                        }
                    });

                    thread.Start();
                }

                // to check for update but not copy data at this point, only call the process
                var updateCheck = false;
                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction
                    && Utility.IsFileExists(InstallerDataMgr.Instance.VersionCheckXmlFilePath)
                    && !CommandLineArgument.Instance.IsOfflineInstallation)
                {
                    updateCheck = CheckForUpdateAvailableAndLaunchNew();
                    if (updateCheck)
                    {
                        Log.Summary.LogInformation("The application is now going to exit as the newer application is launched.");
                        if (splashForm != null && thread != null)
                        {
                            if (splashForm.InvokeRequired)
                            {
                                splashForm.Invoke((MethodInvoker)splashForm.Close);
                            }
                            else
                            {
                                if (!splashForm.IsDisposed)
                                {
                                    splashForm.Close();
                                }
                            }

                            thread = null;
                        }
                        return 0;
                    }
                }

                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    ReleaseNotesCopyHelper releaseNotesCopyHelper = new ReleaseNotesCopyHelper();
                    releaseNotesCopyHelper.CopyReleaseNotes(Utility.GetReleaseXMLDownloadLink(InstallerDataMgr.Instance.VersionCheckXmlFilePath), InstallerDataMgr.Instance.OptionDescriptionsFolderPath);
                }
                else
                {
                    Log.Summary.LogInformation("No internet connection.Release notes can not be downloaded and copied");
                }


                #region "Prepare installer data"

                PrepareInstallerData();

                #endregion //Installer Data

                if (splashForm != null && splashForm.DialogResult == DialogResult.Cancel)
                {
                    Log.Summary.LogInformation("Canceled on splash screen.");
                    Application.Exit();
                    return 1;
                }

                if (CommandLineArgument.Instance.IsInstallationSilent)
                {
                    Log.Summary.LogInformation("Start in silent mode: workflow set to: " + _wzWorkflowType);
                    var frmWizardBaseData = new FrmWizardBaseData(_isOnRestart, _wzWorkflowType);
                }
                else
                {
                    Log.Summary.LogInformation("Start in UI mode: workflow set to: " + _wzWorkflowType);
                    //Creating the form instance inside the using block will make sure the unmanaged resources are disposed. 

                    using (var frmWizardBaseData = new FrmWizardBaseData(_isOnRestart, _wzWorkflowType))
                    {
                        if (splashForm != null && thread != null)
                        {
                            if (splashForm.InvokeRequired)
                            {
                                splashForm.Invoke((MethodInvoker)splashForm.Close);
                            }
                            else
                            {
                                if (!splashForm.IsDisposed)
                                {
                                    splashForm.Close();
                                }
                            }

                            thread = null;
                        }
                        Application.Run(new FrmWizardBase(frmWizardBaseData));
                    }
                }

                Log.Summary.LogInformation("Normal application exit.");
                Console.WriteLine(Resources.Program_Main__0___Pass);
                return 0;
            }
            catch (IntegrityException ex)
            {
                Log.Detailed.LogError(ex);
                Log.Summary.LogInformation("Application exit on Exception.");
                MessageBox.Show(Resources.Error_Msg_PkgCorrupt_Rlaunch, Utility.GetAppProductName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return 1;
            }
            catch (CorruptSetupException ex)
            {
                Log.Detailed.LogError(ex);
                MessageBox.Show(ex.Message, Utility.GetAppProductName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return 1;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                MessageBox.Show(ex.Message, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return 1;
            }
        }

        private static void SetABVersionsInfo()
        {
            try
            {
                InstallerDataMgr.Instance.ABPreviousInstalledVersion = Utility.GetABInstalledVersion();

                var versionChecker = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
                InstallerDataMgr.Instance.InstallerReleasedVersion = string.IsNullOrEmpty(InstallerDataMgr.Instance.VersionCheckXmlFilePath)
                    ? string.Empty
                    : versionChecker.GetAutomationBuilderLatestReleasedVersion(
                        InstallerDataMgr.Instance.VersionCheckXmlFilePath);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Checks for on resume information file in the application path or
        /// the argument path given in the command line argument, 
        /// workflow is switched to resume the failed/paused instllation 
        /// according to the parameters specified in the file. 
        /// </summary>
        private static void PrepareForOnResumeInstallation()
        {
            try
            {
                if (_isCmdLineMode)
                {
                    var onResumeInfoFilePath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(),
                        Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

                    if (!string.IsNullOrEmpty(onResumeInfoFilePath) && File.Exists(onResumeInfoFilePath))
                    {
                        InstallerDataMgr.Instance.OnResumeInstallationXmlFilePath = onResumeInfoFilePath;
                        _isOnRestart = true;
                        _wzWorkflowType = (WizardWorkflowTypes)Utility.GetWorkflowTypeFromRegistry();
                        Log.Summary.LogInformation("_wzWorkflowType from registry HKCU - RunOnce! - " + _wzWorkflowType.ToString());
                        if (CommandLineArgument.Instance.TypeOfTrigger.Equals(TriggerType.RunOnce))
                        {
                            Log.Summary.LogInformation("Application is triggered from registry HKCU - RunOnce!");
                            Log.Summary.LogInformation("Application startup exe path: " + Application.StartupPath);
                        }
                        
                        if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                        {
                            SetScopeOnResume();
                        }

                        Utility.DeleteWorkflowTypeFromRegistry();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogErrorWithoutException($"Error thrown while preparing resume installation data in PrepareForOnResumeInstallation() - {ex}");
            }
        }

        
        /// <summary>
        /// required as on resume, the application is debugging.
        /// </summary>
        private static void DebugEnvCheck()
        {
#if DEBUG
              Utility.DoDebugCoding();
#endif
        }

        private static void InitializeApplication()
        {
            // Check to see if process has Application_Exit 
            // so we can properly close and write to log file if it exists.
            Process process = Process.GetCurrentProcess();
            process.EnableRaisingEvents = true;
            Application.ApplicationExit += Application_ApplicationExit;
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += Application_ThreadException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Log.Summary.LogInformation("The unobserved exception caused due to Task. {0}", e.Exception.Message);
            e.SetObserved();
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Utility.StopWritingToLogFile("Application Exit Event");
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Utility.StopWritingToLogFile("Thread Exception Event");
            CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, true));
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);

            try
            {
                if (Debugger.IsAttached)
                {
                    MessageBox.Show(e.ExceptionObject.ToString());
                    Debugger.Break();
                }
                else
                {
                    var exception = (Exception)e.ExceptionObject;
                    var bugReport = new BugReport(exception);
                    var crashDialog = new CrashDialog();
                    crashDialog.SetBugReport(bugReport);
                    if (crashDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            bugReport.Process();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    bugReport.Dispose();
                }

                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                Log.Summary.UnhandledException(ex);
            }
        }

        private static void ShowHelpCommandArgs()
        {
            SafeNativeMethods.AllocConsole();
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs_Command_line_parameters__);
            Console.WriteLine("");
            Console.WriteLine(Resources.Package_Scope);
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs__l_Language_Id_TWOLetterISOLanguage__DefaultValue_en_);
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs__i_Type_of_Operation__install_uninstall_update_);
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs__t_Type_of_Trigger__silent_runonce_);
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs__op_Type_of_OptionSet_custom_default__Default_Value_default_);
            Console.WriteLine("");
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs________Optional_parmeter_____);
            Console.WriteLine("");
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs_r_Show_Result_y_n_Default_value_n_);
            Console.WriteLine("");
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs_Example);
            Console.WriteLine(Resources.Program_ShowHelpCommandArgs_Note__There_should_not_be_any_space_between_command_key_and_value__Each_key_value_pair_is_separated_by_comma_without_any_space_);
            Console.Read();
        }

        #region "Prepare Installer Scope"
        /// <summary>
        /// Initializes the Installer Scope ( OptionDescriptions folder and versionCheck.xml files path).
        /// Preparing this from command line arguments or (FolderStrucuture.ini).
        /// Throws exception.
        /// </summary>
        /// <param name="cmdLineArgs">Command line arguments.</param>
        private static void PrepareInstallerScope(string[] cmdLineArgs)
        {
            InstallerDataMgr.Instance.InstallationMode = InstallMode.Install;
            SetupRepository setupRepository = new SetupRepository();
            if (_isCmdLineMode)
            {
                CommandLineArgument.Instance.CreateArgs(cmdLineArgs[0]);
                InstallerDataMgr.Instance.OptionDescriptionsFolderPath = CommandLineArgument.Instance.OptionDescriptionsFolderPath;
                InstallerDataMgr.Instance.VersionCheckXmlFilePath = CommandLineArgument.Instance.VersionCheckXmlFilePath;
                InstallerDataMgr.Instance.PackagesExtractedScopePath = CommandLineArgument.Instance.PackagesExtractedFolderPath;
                _twoLetterIsoLangName = CommandLineArgument.Instance.SelectedLanguage;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(_twoLetterIsoLangName);

                if (!CommandLineArgument.Instance.IsMandatoryCmdLineArgsValuesSet())
                {
                    Log.Detailed.LogErrorWithoutException("Invalid command line arguments.: " + string.Join("", cmdLineArgs) + " to start installation workflow.");
                    throw new Exception("Invalid command line arguments. " + string.Join("", cmdLineArgs));
                }
            }

            if (string.IsNullOrEmpty(InstallerDataMgr.Instance.OptionDescriptionsFolderPath)
                || !Directory.Exists(InstallerDataMgr.Instance.OptionDescriptionsFolderPath))
            {
                InstallerDataMgr.Instance.OptionDescriptionsFolderPath = setupRepository.GetIniFileItemValue("OptionDescriptionsFolderPath");
            }

            if (string.IsNullOrEmpty(InstallerDataMgr.Instance.VersionCheckXmlFilePath)
                || !File.Exists(InstallerDataMgr.Instance.VersionCheckXmlFilePath))
            {
                InstallerDataMgr.Instance.VersionCheckXmlFilePath = setupRepository.GetIniFileItemValue("VersionCheckXmlFilePath");
            }

            InstallerDataMgr.Instance.PackagesDownloadsFolderPath = setupRepository.GetIniFileItemValue("PackagesDownloadsFolderPath");
            if (!Directory.Exists(InstallerDataMgr.Instance.PackagesDownloadsFolderPath))
            {
                //It create only if doesn't exists.
                Utility.CreateDirectoryWithRetry(InstallerDataMgr.Instance.PackagesDownloadsFolderPath);
            }


            InstallerDataMgr.Instance.SoftwareUpdateXmlFilePath = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.InstallerUtilities.GetSoftwareUpdateXmlFile();
        }

        /// <summary>
        /// Verifies the installer scope.
        /// Currently verify only that Package directory should contains at least one folder.
        /// </summary>
        /// <returns></returns>
        private static bool IsPreparedScopeValid()
        {
            return CommandLineArgument.Instance.IsPackageScopeValid(InstallerDataMgr.Instance.OptionDescriptionsFolderPath);
        }

        /// <summary>
        /// Sets the version, type of installation operation and extracted packages
        /// scope path from the on resume installation file - including folder path
        /// of the version check xml of the currently running debug/release application.
        /// </summary>
        private static void SetScopeOnResume()
        {
            var confirmMessage = string.Empty;
            bool validResume = false;
            var doc = new XmlDocument();
            doc.Load(InstallerDataMgr.Instance.OnResumeInstallationXmlFilePath);
            foreach (XmlAttribute xmlAttr in (doc.DocumentElement.Attributes))
            {
                switch (xmlAttr.Name)
                {
                    case "name":
                        validResume = true;
                        break;
                    case "version":
                        validResume = Application.ProductVersion == xmlAttr.Value;
                        if (!validResume)
                        {
                            Log.Detailed.LogInformation("Resume cannot done because versions are not matching.");
                        }
                        break;
                    case "isPausedInstallationResume":
                        bool.TryParse(xmlAttr.Value, out validResume);
                        break;
                    case "packagesExtractedPath":
                        if (Utility.IsDirectoryExists(xmlAttr.Value))
                        {
                            InstallerDataMgr.Instance.PackagesExtractedScopePath = xmlAttr.Value;
                            Utility.ExtractedPackagesPath = xmlAttr.Value;
                            validResume = true;
                        }
                        else
                        {
                            validResume = false;
                        }
                        break;
                    case "language":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(xmlAttr.Value);
                        Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;
                        _twoLetterIsoLangName = xmlAttr.Value;
                        break;
                    case "backupTakenOn":
                        if (validResume)
                        {
                            confirmMessage = string.Format(CultureInfo.CurrentUICulture,
                                string.Format(Resources.ConfirmToRunPreviousInstallation, xmlAttr.Value));
                            Utility.AskYesNoConfirmation(confirmMessage, out validResume);
                        }
                        break;
                }

                if (!validResume)
                    break;
            }

            if (!validResume)
            {
                Log.Detailed.LogInformation(string.Format("isValidResume - {0}", validResume));
                _isOnRestart = false;
                _twoLetterIsoLangName = string.Empty;

                if (!string.IsNullOrWhiteSpace(Utility.ExtractedPackagesPath)
                    && Utility.IsDirectoryExists(Utility.ExtractedPackagesPath))
                {
                    Utility.DeleteFolder(Utility.ExtractedPackagesPath, true);
                    Utility.ExtractedPackagesPath = string.Empty;
                    InstallerDataMgr.Instance.PackagesExtractedScopePath = string.Empty;
                }
            }
        }


        /// <summary>
        /// Check for offline installation information file - 
        /// if exists, apply the offline workflow.
        /// </summary>
        private static void PrepareForOfflineInstallation()
        {
            // Check for the Offline installation information file
            var OfflineInstallationInfoFilePath = Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");
            
            if(!string.IsNullOrEmpty(OfflineInstallationInfoFilePath) && File.Exists(OfflineInstallationInfoFilePath))
            {
                if (OfflineInstallationInfoFilePath != InstallerDataMgr.Instance.OfflineInstallationXmlFilePath)
                {
                    // Got the offline installation information file
                    InstallerDataMgr.Instance.OfflineInstallationXmlFilePath = OfflineInstallationInfoFilePath;
                    CommandLineArgument.Instance.IsOfflineInstallation = true;
                    _wzWorkflowType = WizardWorkflowTypes.WorkflowOfflineInstallation;

                    bool isAdditionalToolsInstallationMode = false;
                    var offlineDoc = new XmlDocument();
                    offlineDoc.Load(OfflineInstallationInfoFilePath);

                    if (offlineDoc.DocumentElement != null)
                    {
                        XmlNode additionalToolsNode = offlineDoc.DocumentElement.SelectSingleNode("/Product/OptionSet/@IsInstallOfflineAdditionalTools");
                        string additionalToolsValue = additionalToolsNode != null ? additionalToolsNode.InnerText : null;

                        if (bool.TryParse(additionalToolsValue, out isAdditionalToolsInstallationMode))
                        {
                            _wzWorkflowType = isAdditionalToolsInstallationMode
                                ? WizardWorkflowTypes.WorkflowOfflineAdditionalToolsInstallation
                                : WizardWorkflowTypes.WorkflowOfflineInstallation;
                        }
                    }
                    
                    // The Application path should be 'setup\Software\win32\setup.exe', 
                    // hence the packages folder path will be 'setup\Packages'
                    DirectoryInfo parentInfo = Directory.GetParent(Application.StartupPath);
                    InstallerDataMgr.Instance.PackagesDownloadsFolderPath = Path.Combine(parentInfo.FullName, "Packages");
                }
            }
        }

        #endregion //Prepare Installer Scope        

        private static bool CheckForUpdateAvailableAndLaunchNew()
        {
            Log.Detailed.LogInformation("starting the update check ");
            var releaseXmlDownloadLink = Utility.GetReleaseXMLDownloadLink(InstallerDataMgr.Instance.VersionCheckXmlFilePath);
            if (!string.IsNullOrEmpty(releaseXmlDownloadLink))
            {
                var updateCheck = new UpdateCheck();
                if (updateCheck.CheckForUpdates(releaseXmlDownloadLink, InstallerDataMgr.Instance.VersionCheckXmlFilePath, Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET, false))
                {
                    var response = Utility.AskYesNoConfirmation(InstallerProductResources.LaunchingLatestVersionexe);
                    if (response == DialogResult.Yes && !string.IsNullOrEmpty(updateCheck.LatestProductLink))
                    {
                        var launchResult = updateCheck.LaunchdifferentVersion(updateCheck.LatestProductLink);
                        if (launchResult > 0)
                        {
                            Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile);
                        }
                        return launchResult == 0;
                    }
                    else if (string.IsNullOrEmpty(updateCheck.LatestProductLink))
                    {
                        Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile);
                    }
                    return false;
                }
                else if (updateCheck.IsPackagesUpdateAvailable && updateCheck.CheckForPackageUpdates())
                {
                    var newAbVersionDescFilePath = Path.Combine(updateCheck.UpdatedDescScope, Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile));
                    var newOptionDescScope = Path.Combine(updateCheck.UpdatedDescScope, "OptionDescriptions");
                    CopyUpdatedToApplicationPath(newAbVersionDescFilePath, newOptionDescScope);
                    return false;
                }
            }
            Log.Detailed.LogInformation("No Proper link for release xml , skipping the update check");
            return false;
        }

        private static void CopyUpdatedToApplicationPath(string newAbVersionDescFilePath, string newOptionDescScope)
        {
            if (File.Exists(newAbVersionDescFilePath) && Directory.Exists(newOptionDescScope))
            {
                try
                {
                    Utility.CopyFileWithRetry(newAbVersionDescFilePath, InstallerDataMgr.Instance.VersionCheckXmlFilePath, true);
                    Utility.CopyDirectoryWithRetry(newOptionDescScope, InstallerDataMgr.Instance.OptionDescriptionsFolderPath, true);
                }
                catch (Exception)
                {
                    Utility.ShowErrorDialog(Resources.ErrorWhilePreparingUpdate);
                    Application.Exit();
                    Environment.Exit(1);
                }
            }
        }

        private static void PrepareInstallerData()
        {
            Log.Summary.LogInformation("Prepare installer data");

            if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
            {
                // Collect installed Components that are not associated to a packge so that these componets
                // are not uninstalled always during upgrade.
                InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
            }

            InstallerDataMgr.Instance.CreateRepository(InstallMode.Install
                , false);
        }

        #region certificate

        private static bool ImportCertificate(X509Certificate2 certificate, string resourcePath)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();   
                using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
                {
                    byte[] bytes = new byte[stream.Length];
                    for (int i = 0; i < stream.Length; i++)
                    {
                        bytes[i] = (byte)stream.ReadByte();
                    }
                    certificate.Import(bytes);                    
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                return false;
            }
            return true;
        }

        static List<string> GetPathsOfCertificatesFromResources(string certificateName)
        {
            List<string> paths = new List<string>();
            Assembly assembly = Assembly.GetExecutingAssembly();           
            string[] names = assembly.GetManifestResourceNames();
            return names.Where(rn => rn.Contains(certificateName) && rn.EndsWith(".cer")).ToList();               
        }
        static void ExtractAndValidateCertificates()
        {
            StringBuilder messageBuilder = new StringBuilder();
            StringBuilder successBuilder = new StringBuilder();
            bool success = false;
            messageBuilder.AppendLine();
            messageBuilder.AppendLine(new string('-', 20) + $"Setup:{CertificateType.Setup} certificate verification" + new string('-', 20));
            try
            {
                try
                {
                    foreach (var path in GetPathsOfCertificatesFromResources("ReleaseCertificate"))
                    {
                        X509Certificate2 certificate = new X509Certificate2();
                        if (ImportCertificate(certificate, path))
                        {
                            messageBuilder.AppendLine($"{CertificateType.Setup} certificate \"{certificate.Subject}\" import is successful.");
                            if (InstallerUtilities.ValidateCertificate(CertificateType.Setup, ref messageBuilder, certificate))
                            {
                                success = true;                                
                                successBuilder.AppendLine($"{path} certificate import and validation is successful.");
                                messageBuilder.AppendLine($"{path} certificate validation is successful.");

                                if (path.EndsWith("ReleaseCertificate.cer"))
                                {
                                    VerifySign.CurrentReleaseCertificate = certificate;
                                }
                                else
                                {
                                    VerifySign.ExpiredReleaseCertificates.Add(certificate);
                                }
                            }
                            else
                            {
                                success = false;
                                throw new Exception("Error: " + path + " certificate validation is failed. Please check logs for more details. Please contact the DRAVEVIO customer support for help.");
                            }
                        }
                        else
                        {
                            success = false;
                            throw new Exception("Error: " + path + " certificate import is failed. Please check logs for more details.Please contact the DRAVEVIO customer support for help.");
                        }
                    }

                    X509Certificate2 applicationCertificate = new X509Certificate2();
                    if (VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.Development)
                    {
                        messageBuilder.AppendLine();
                        messageBuilder.AppendLine(new string('-', 20) + $"{CertificateType.Application} certificate verification" + new string('-', 20));
                        foreach (var path in GetPathsOfCertificatesFromResources("DevelopmentCertificate"))
                        {
                            if (ImportCertificate(applicationCertificate, path))
                            {
                                messageBuilder.AppendLine($"{CertificateType.Application} \"{applicationCertificate.Subject}\" certificate import is successful.");
                                if (InstallerUtilities.ValidateCertificate(CertificateType.Application, ref messageBuilder, applicationCertificate))
                                {
                                    success = true;                                    
                                    VerifySign.DevelopmentCertificate = applicationCertificate;
                                    messageBuilder.AppendLine($"{path} certificate validation is successful.");                                    
                                    successBuilder.AppendLine($"{CertificateType.Application} certificate import and validation is successful.");
                                }
                                else
                                {
                                    success = false;                                    
                                    messageBuilder.AppendLine($"{path} certificate validation is failed. Product shall only be used for development purposes.");
                                }
                            }
                            else
                            {
                                success = false;
                                throw new Exception("Error: " + path + " certificate import is failed. Please check logs for more details.Please contact the DRAVEVIO customer support for help.");
                            }                           
                        }
                    }

                    if (success)
                    {
                        Log.Detailed.LogInformation(successBuilder.ToString());
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    messageBuilder.AppendLine("Failed to initialize setup application due to certificate validation failure.");
                    Log.Summary.LogError(ex);                   
                    throw ex;
                }
            }
            finally
            {
                if (!success)
                {
                    Log.Detailed.LogInformation(messageBuilder.ToString());
                }
            }
        }

        #endregion
    }
}
