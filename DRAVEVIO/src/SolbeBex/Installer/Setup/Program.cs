/*
 * Starts the installer and decides whether it may run, which workflow it follows and which
 * directories it uses, then hands over to the setup wizard, with a window or silently. Main calls
 * the helpers in a fixed order, and they pass results through static fields: the workflow type,
 * the run-once and offline flags, the option-description scope, the package scope and the version
 * description path. Once resolved, these are copied into InstallerDataMgr.Instance for the wizard.
 * Before anything else, the signing certificate of the running executable is checked, and the
 * process is killed if it is rejected. A background task hashes already downloaded signed packages
 * while startup goes on. Exit codes are 0 for success or a hand-off to a newer installer, 1 for
 * refusals and failures, and -1 for a malformed configuration flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Setup.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;

namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    using System.Diagnostics;
    using System.Globalization;
    using System.IO.Packaging;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using DRAVEVIO.SolbeBex.Installer.Core.Controller;
    using DRAVEVIO.SolbeBex.Installer.Core.Helper;
    using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
    using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;
    using DRAVEVIO.SolbeBex.Installer.Logging;
    using DRAVEVIO.SolbeBex.Installer.Pages.View;
    using DRAVEVIO.SolbeBex.Installer.ProductResources;
    using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
    using HashAlgorithmType = DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities.HashAlgorithmType;
    using HashCheckUtility = DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities.HashCheckUtility;

    /// <summary>
    /// Implementation  of Program.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Flag holding for command line mode on or off.
        /// </summary>
        private static bool isCmdLineMode = false;

        /// <summary>
        /// Variable holding actual OptionDescription scope Path.
        /// </summary>
        private static string optiondescScope;

        /// <summary>
        /// Variable holding actual package scope Path.
        /// </summary>
        private static string abpackageScope;

        /// <summary>
        /// Variable holding used selected language.
        /// </summary>
        private static string twoLetterISOLangName;

        /// <summary>
        /// Variable holding Stores AB version check description file path.
        /// </summary>
        private static string abVersionDescriptionFilePath;

        /// <summary>
        /// Variable holding for valid run once instance or not.
        /// </summary>
        private static bool isValidRunOnceInstance = false;

        /// <summary>
        /// Variable holding Workflow type.
        /// </summary>
        private static WizardWorkflowTypes wzWorkflowType = WizardWorkflowTypes.None;

        /// <summary>
        /// Variable holding resumed xml file path.
        /// </summary>
        private static string resumedxmlFilePath = string.Empty;

        /// <summary>Path to the OfflineInstallationData.xml</summary>
        private static string xmlOfflineInstallPath = string.Empty;

        /// <summary>
        /// Variable holding for is Dafault offline workflow check
        /// </summary>
        private static bool isDefaultOfflineWorkflow = false;

        /// <summary>
        /// The Application execution Entry function.
        /// </summary>
        /// <param name="cmdLineArgs">The argument list.</param>
        /// <returns>The return value.</returns>
        [STAThread]
        private static int Main(string[] cmdLineArgs)
        {
            // Logging only switches to the regular log file when no other instance is running, so
            // a second instance does not redirect the first one's log.
            if (!Utility.IsAppAlreadyRunning())
            {
                // All logging from this point will go to the regular log file
                Utility.StartWritingToLogFile();
               
                // change the logfile path of the version checker instance to the latest directory created. 
                InstallerDataMgr.Instance.InstallerVersionChkrInstance.SetLogFileToPath(LogFileManager.GetLogDirectory() + "\\DABVersionChecker.log");
            }

            // The remaining code indexes cmdLineArgs freely, for example cmdLineArgs.Length and
            // cmdLineArgs[0], so a non-null array is a precondition of the whole startup.
            Log.Summary.Require(cmdLineArgs != null);
           
            // Every static field is reset here, so each run of Main starts from the same defaults
            // no matter what the fields held before.
            Utility.ApplicationProductName = Utility.GetValueFromAppSettings("ApplicationName");
            optiondescScope = string.Empty;
            abpackageScope = string.Empty;
            twoLetterISOLangName = string.Empty;
            resumedxmlFilePath = string.Empty;
            wzWorkflowType = WizardWorkflowTypes.None;
            abVersionDescriptionFilePath = string.Empty;
            xmlOfflineInstallPath = string.Empty;
            isValidRunOnceInstance = false;
            isDefaultOfflineWorkflow = false;

            try
            {
                // This is the default location of the version description file, next to the
                // executable. SmokeTestPreparation may replace it with a path given on the command
                // line.
                abVersionDescriptionFilePath = System.IO.Path.Combine(Application.StartupPath, Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile));

                // To catch exception from main form
                Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
                // The handlers are attached before any further startup step, so an exception that
                // escapes a later step reaches the crash dialog instead of ending the process
                // silently.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                Application.EnableVisualStyles();
                // Windows Forms accepts this setting only before the first window is created. The
                // splash and wizard forms come later, so the call must stay ahead of them.
                Application.SetCompatibleTextRenderingDefault(true);
                TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(TaskScheduler_UnobservedTaskException);

                // This runs first because a rejected certificate kills the process. It also stores
                // VerifySign.Certificate, which the background hashing task reads to choose the
                // certificate kind.
                ExtractCertificate();

                // get list of all installed anti viruses.
                GetAllInstalledAntivirus();
             
                // When admin rights are declined or another instance owns the single-instance
                // check, startup stops with exit code 1 before any workflow or scope work is done.
                if (!CheckUserRoleAndAppInstance(cmdLineArgs))
                {                                              
                    Log.Summary.LogInformation(Resources.Program_Main_Either_failed_to_run_application_on_admin_privileges__or__application_is_already_opened_);
                    Log.Summary.LogInformation(Resources.Program_Main__1___Failed);
                    Application.Exit();
                    return 1;                    
                }

                // The workflow type must be known at this point: it decides whether the hashing
                // task starts, and PrepareInstallerScope uses it to pick the package directory.
                IdentifytheDefaultWorkflowRunning();

                // if the workflow is not an Offline install (with or without additional tools) then the trigger to start hash calculation will initiated
                // for the remaining workflows.
                if (wzWorkflowType != WizardWorkflowTypes.OfflineInstallation &&
                    wzWorkflowType != WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
                {
                    // The task is started and never awaited. Any exception inside it is caught and
                    // logged by the task itself, and Main goes on without waiting for the hashes.
                    Task.Factory.StartNew(() => GetHashOfAlreadyDownloadedPackages());
                }

                // Besides resolving the scopes, this parses the first command-line argument into
                // CommandLineArgument.Instance. CheckIfInstallerRestarted reads the trigger type
                // from there, so the order of these two calls matters.
                PrepareInstallerScope(cmdLineArgs);

                // if the Installer is restarted then the Wzkworlfflow type will be identified as an OnlineInstallation.
                if (CheckIfInstallerRestarted())
                {
                    wzWorkflowType = WizardWorkflowTypes.OnlineInstallation;
                }

                // Only the option-description scope is checked here. A silent installation gets a
                // log line and no message box, but exits with 1 in both cases.
                if (!IsPreparedScopeValid())
                {
                    Log.Summary.LogInformation("Invalid Option description scope.");
                    if (CommandLineArgument.Instance.IsInstallationSilent == false)
                    {
                        MessageBox.Show("Invalid Option description scope.");
                    }

                    Application.Exit();
                    return 1;
                }

                Log.Summary.LogInformation("Verify version description file");
                // If the signature check fails, IntegrityException is thrown and the catch at the
                // end of Main reports a corrupt package. SetScope therefore publishes only paths
                // whose version file passed verification.
                VerifyVersionDescriptionFile();
                // SetScope needs isValidRunOnceInstance, which CheckIfInstallerRestarted has just
                // set, so the two calls must stay in this order.
                SetScope();

                // Make the "en" culture as the current UI culture during the execution. This will help in seeing the exceptions in English in case of any exceptions.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                // The splash thread copies this culture into its own thread, because a new thread
                // does not take on the UI culture set on the main thread.
                Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;
                // splashForm is assigned inside the splash thread's lambda, so Main tests it for
                // null before every use. It remains null in silent and run-once starts.
                SplashForm splashForm = null;
                Thread thrdSplashForm = null;
                
                // to display the splash window only for the interactive workflows
                if (isValidRunOnceInstance == false && CommandLineArgument.Instance.IsInstallationSilent == false)
                {
                    // The splash form shows a modal dialog on its own thread, so it keeps
                    // responding while the main thread goes on with update checks and repository
                    // preparation.
                    thrdSplashForm = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
                        using (splashForm = new SplashForm())
                        {
                            splashForm.ShowDialog();
                        }
                    });
                    thrdSplashForm.Start();
                }

                bool updateAvailable = false;

                //Check if the Specific Action (DriveApplicationBuilderSpecificAction) key is configured to true or false.
                bool driveApplicationBuilderSpecificAction = false;
                // If the setting is missing or not a boolean, TryParse fails and startup ends with
                // -1. This code is distinct from the 1 used for the other refusals.
                if (bool.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_SpecificAction), out driveApplicationBuilderSpecificAction) == false)
                {
                    Log.Summary.LogInformation("Wrong input value in Config file for the key - {0}", Constants.ConfigKey_SpecificAction);
                    if (!CommandLineArgument.Instance.IsInstallationSilent)
                    {
                        MessageBox.Show(Resources.Msg_WrongInputInConfig);
                    }
                    Application.Exit();
                    return -1;
                }

                // The flag is stored before VerifyIfOfflineSetupComplete and PrepareInstallerData,
                // because both read it from InstallerDataMgr.Instance.
                InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = driveApplicationBuilderSpecificAction;

                // checking if the offline installation package has all the installed options.
                if (isDefaultOfflineWorkflow)
                {
                    // If the user declines to go on with an offline package that lacks some
                    // installed options, the installer exits with 1.
                    if (!VerifyIfOfflineSetupComplete())
                    {
                        Application.Exit();
                        return 1;
                    }                    
                }

                //// if the current installation is Entire Interactive/ Interactive with DADT Codesys install only.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && 
                    Utility.IsFileExists(abVersionDescriptionFilePath) == true && 
                    Utility.IsFileExists(xmlOfflineInstallPath) == false)
                {
                    // A true result means a newer installer was launched, and this instance exits
                    // with 0. If the user declined or the download failed, the setup goes on.
                    updateAvailable = CheckForUpdateAvailableAndLaunchNew();
                    if (updateAvailable)
                    {
                        Log.Summary.LogInformation("The application is now going to exit as the newer application is launched");
                        if (splashForm != null && thrdSplashForm != null)
                        {
                            if (splashForm.InvokeRequired)
                            {
                                // The splash form belongs to the splash thread, so Close is
                                // marshalled there through Invoke. When no marshalling is needed,
                                // Close is called directly, and only if the form is not yet
                                // disposed.
                                splashForm.Invoke(new MethodInvoker(splashForm.Close));
                            }
                            else
                            {
                                if (!splashForm.IsDisposed)
                                {
                                    splashForm.Close();
                                }
                            }

                            thrdSplashForm = null;
                        }
                        // A newer installer has taken over, so this instance ends with 0 and skips
                        // the wizard.
                        return 0;
                    }
                }                

                // Initiate the release notes copy mechanism only when the application has server connection.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    var releaseNotesCopyHelper = new ReleaseNotesCopyHelper();
                    // Release notes are fetched from the link read out of the version description
                    // file and copied into the option-description scope.
                    releaseNotesCopyHelper.CopyReleaseNotes(Utility.GetReleaseXMLDownloadLink(abVersionDescriptionFilePath), optiondescScope);
                }
                else
                {
                    Log.Summary.LogInformation("No internet connection.Release notes can not be downloaded and copied");
                }
                
                // This runs whether or not the network is available. It builds the repository in
                // install mode from the scopes published by SetScope.
                PrepareInstallerData();

                // A splash dialog that has closed with Cancel stops startup with exit code 1
                // before any wizard data is created.
                if (splashForm != null && splashForm.DialogResult == DialogResult.Cancel)
                {
                    Application.Exit();
                    return 1;
                }

                if (CommandLineArgument.Instance.IsInstallationSilent)
                {
                    Log.Summary.LogInformation("Start in silent mode");
                    // In silent mode the wizard data object is constructed and no window is run.
                    // Any installation work happens inside that constructor.
                    FrmWizardBaseData frmWizardBaseData = new FrmWizardBaseData(isValidRunOnceInstance, wzWorkflowType);
                }
                else
                {
                    Log.Summary.LogInformation("Start in UI mode");
                    using (FrmWizardBaseData frmWizardBaseData = new FrmWizardBaseData(isValidRunOnceInstance, wzWorkflowType))
                    {
                        // The splash is closed only after the wizard data exists, so it stays
                        // visible through the slow preparation steps.
                        if (splashForm != null && thrdSplashForm != null)
                        {
                            if (splashForm.InvokeRequired)
                            {
                                splashForm.Invoke(new MethodInvoker(splashForm.Close));
                            }
                            else
                            {
                                if (!splashForm.IsDisposed)
                                {
                                    splashForm.Close();
                                }
                            }

                            thrdSplashForm = null;
                        }

                        // Application.Run blocks until the wizard closes. The using block then
                        // disposes the wizard data object.
                        System.Windows.Forms.Application.Run(CreateWizard(frmWizardBaseData));
                    }
                }

                // This line is reached after a silent run and after the wizard window closes,
                // whatever the user did in the wizard.
                Console.WriteLine(Resources.Program_Main__0___Pass);

                return 0;
            }
            catch (IntegrityException)
            {
                // Only the integrity failure of the version description file is handled here. Any
                // other exception goes to the unhandled-exception handlers registered at the
                // start.
                MessageBox.Show(Resources.Error_Msg_PkgCorrupt_Rlaunch, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
                return 1;                
            }
        }

        /// <summary>
        /// management call to find out installed Anti Virus
        /// </summary>
        private static void GetAllInstalledAntivirus()
        {
            try
            {
                // get all installed anti viruses.
                string sqlStatement = "SELECT * FROM AntiVirusProduct";
                // The WMI query reads the AntiVirusProduct class in the root\SecurityCenter2
                // namespace. Each result's displayName is logged, for diagnostics only.
                ManagementObjectSearcher objManagementObjectSearch = new ManagementObjectSearcher(@"root\SecurityCenter2", sqlStatement);
                ManagementObjectCollection objectCollection = objManagementObjectSearch.Get();

                // The result has no effect on control flow. Zero entries and a failed query both
                // just produce a log line.
                if (objectCollection.Count > 0)
                {
                    Log.Summary.LogInformation("Following Antivirus Tool(s) are installed in this machine");
                    foreach (ManagementBaseObject virusChecker in objectCollection)
                    {
                        // display the Antivirus Tool installed in the machine
                        var toolname = virusChecker["displayName"];
                        Log.Summary.LogInformation(toolname.ToString());
                    }
                }
                else
                {
                    Log.Summary.LogInformation("No Antivirus Tool found in this machine");
                }
            }
            catch (Exception)
            {
                Log.Summary.LogInformation("Failed to detect Antivirus Tool");
            }
        }

        /// <summary>
        /// Handles exceptions when a task has no task is waiting for it.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Calling SetObserved keeps the runtime's unobserved-exception policy from escalating
            // the task failure, so it ends up only in the log.
            Log.Summary.LogInformation("The the unobserved exception caused due to Task. {0}", e.Exception.Message);
            e.SetObserved();
        }

        /// <summary>
        /// Verifies the certificate.
        /// </summary>
        /// <param name="certificate">certificate being verified</param>
        /// <returns>true if certificate is valid, false otherwise</returns>
        private static bool VerifyCertificate(X509Certificate2 certificate)
        {
            Log.Summary.LogInformation("Verify Certificate");

            // The result is a set of flags. NoError means the chain is fully valid; otherwise
            // every flag that is set is logged below. For example, UntrustedRoot combined with
            // Revoked logs both "Untrusted Root" and "Revoked".
            X509ChainStatusFlags certificateVerificationStatus = PackageDigitalSignatureManager.VerifyCertificate(certificate);

            if (certificateVerificationStatus != X509ChainStatusFlags.NoError)
            {
                // The chain status only adds log lines. The return value of this method depends
                // solely on the thumbprint lookup further down.
                Log.Summary.LogInformation("Failed to check authenticity of the installer because of invalid certificate. Please contact the DRAVEVIO customer support for help. Reasons for failure: ");

                if ((certificateVerificationStatus & X509ChainStatusFlags.UntrustedRoot) == X509ChainStatusFlags.UntrustedRoot)
                {
                    Log.Summary.LogInformation("Untrusted Root");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.Revoked) == X509ChainStatusFlags.Revoked)
                {
                    Log.Summary.LogInformation("Revoked");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.RevocationStatusUnknown) == X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    Log.Summary.LogInformation("Revocation status unknown");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.OfflineRevocation) == X509ChainStatusFlags.OfflineRevocation)
                {
                    Log.Summary.LogInformation("Offline revocation");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.PartialChain) == X509ChainStatusFlags.PartialChain)
                {
                    Log.Summary.LogInformation("Partial chain");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
                {
                    Log.Summary.LogInformation("NotTimeValid");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.NotTimeNested) == X509ChainStatusFlags.NotTimeNested)
                {
                    Log.Summary.LogInformation("NotTimeNested");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.NotSignatureValid) == X509ChainStatusFlags.NotSignatureValid)
                {
                    Log.Summary.LogInformation("NotSignatureValid");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.NotValidForUsage) == X509ChainStatusFlags.NotValidForUsage)
                {
                    Log.Summary.LogInformation("NotValidForUsage");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.Cyclic) == X509ChainStatusFlags.Cyclic)
                {
                    Log.Summary.LogInformation("Cyclic");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.InvalidExtension) == X509ChainStatusFlags.InvalidExtension)
                {
                    Log.Summary.LogInformation("InvalidExtension");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.InvalidPolicyConstraints) == X509ChainStatusFlags.InvalidPolicyConstraints)
                {
                    Log.Summary.LogInformation("InvalidPolicyConstraints");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.InvalidBasicConstraints) == X509ChainStatusFlags.InvalidBasicConstraints)
                {
                    Log.Summary.LogInformation("InvalidBasicConstraints");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.InvalidNameConstraints) == X509ChainStatusFlags.InvalidNameConstraints)
                {
                    Log.Summary.LogInformation("InvalidNameConstraints");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.HasNotSupportedNameConstraint) == X509ChainStatusFlags.HasNotSupportedNameConstraint)
                {
                    Log.Summary.LogInformation("HasNotSupportedNameConstraint");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.HasNotDefinedNameConstraint) == X509ChainStatusFlags.HasNotDefinedNameConstraint)
                {
                    Log.Summary.LogInformation("HasNotDefinedNameConstraint");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.HasNotPermittedNameConstraint) == X509ChainStatusFlags.HasNotPermittedNameConstraint)
                {
                    Log.Summary.LogInformation("HasNotPermittedNameConstraint");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.HasExcludedNameConstraint) == X509ChainStatusFlags.HasExcludedNameConstraint)
                {
                    Log.Summary.LogInformation("HasExcludedNameConstraint");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.CtlNotTimeValid) == X509ChainStatusFlags.CtlNotTimeValid)
                {
                    Log.Summary.LogInformation("CtlNotTimeValid");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.CtlNotSignatureValid) == X509ChainStatusFlags.CtlNotSignatureValid)
                {
                    Log.Summary.LogInformation("CtlNotSignatureValid");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.CtlNotValidForUsage) == X509ChainStatusFlags.CtlNotValidForUsage)
                {
                    Log.Summary.LogInformation("CtlNotValidForUsage");
                }

                if ((certificateVerificationStatus & X509ChainStatusFlags.NoIssuanceChainPolicy) == X509ChainStatusFlags.NoIssuanceChainPolicy)
                {
                    Log.Summary.LogInformation("NoIssuanceChainPolicy");
                }
            }

            // Added all keys to the list
            InstallerUtilities.AddingAllKeysToList();

            // Converting the certificate Thumbprint to a hex string
            StringBuilder sb = new StringBuilder();
            // Each character of the thumbprint string is encoded as UTF-8 and written as two
            // lowercase hex digits. For example, a thumbprint that starts with "3F" gives the
            // bytes 0x33 and 0x46, which become "3346", so a 40-character thumbprint becomes an
            // 80-character key.
            byte[] thumbprintbytes = Encoding.UTF8.GetBytes(certificate.Thumbprint);
            foreach (byte b in thumbprintbytes)
            {
                sb.Append(string.Format("{0:x2}", b));
            }
            
            // The comparison is exact and case-sensitive. The stored keys must match the
            // lowercase, double-encoded form built above.
            bool checkkey = InstallerUtilities.CheckThumbprintKey.Exists( x =>  x.Equals(sb.ToString()));
            return checkkey;
        }

        /// <summary>
        /// Extracts the certificate from the signed executable and verifies it.
        /// </summary>
        private static void ExtractCertificate()
        {
            Log.Summary.LogInformation("Extract certificate");
            try
            {
                // CreateFromSignedFile reads the Authenticode certificate of the running
                // executable. An unsigned executable makes it throw, which ends up in the same
                // catch as a rejected certificate.
                X509Certificate certificate = X509Certificate.CreateFromSignedFile(Application.ExecutablePath);
                X509Certificate2 certificate2 = new X509Certificate2(certificate);

                // Verify the extracted certificate
                if (VerifyCertificate(certificate2))
                {
                    // The accepted certificate is kept in VerifySign.Certificate for later
                    // signature checks and for the certificate-kind test in the hashing task.
                    VerifySign.Certificate = certificate2;
                }
                else
                {
                    // Rejection is turned into an exception so that a failed verification and a
                    // failed extraction share one error path.
                    throw new Exception();
                }
            }
            catch (Exception e)
            {
                Log.Summary.LogError(e, "Failed to initialize application.");
                // The message box is shown without a silent-mode check, and Kill then ends the
                // process at once. Main never continues after a certificate failure.
                MessageBox.Show(Resources.CertificateVerificationError, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Process.GetCurrentProcess().Kill();
            }
        } 

        /// <summary>
        /// When the application exits
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">EventArgs object</param>
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // The exit handler only checks that event arguments were supplied. No cleanup happens
            // here.
            Log.Summary.Require(e != null);
        }

        /// <summary>
        /// Handles an exception from a main thread.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">System.Threading.ThreadExceptionEventArgs</param>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Exceptions from the UI thread are routed to the same crash path, with the exception
            // as the exception object.
            CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, true));
        }

        /// <summary>
        /// Handles an unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">System.UnhandledExceptionEventArgs.</param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Both the AppDomain event and the UI-thread path above supply a sender and arguments,
            // so these requirements hold for every route into this handler.
            Log.Summary.Require(e != null);
            Log.Summary.Require(sender != null);

            try
            {
                // With a debugger attached, the exception is shown, or logged when the
                // installation is silent, and execution breaks into the debugger. No bug report is
                // created.
                if (Debugger.IsAttached)
                {
                    if (!CommandLineArgument.Instance.IsInstallationSilent)
                        MessageBox.Show(e.ExceptionObject.ToString());
                    else
                        Log.Detailed.LogError((Exception)e.ExceptionObject, e.ExceptionObject.ToString());
                    Debugger.Break();
                }
                else
                {
                    // Both handlers pass an Exception as the exception object.
                    Exception exception = (Exception)e.ExceptionObject;
                    BugReport bugReport = new BugReport(exception);
                    CrashDialog crashDialog = new CrashDialog();
                    crashDialog.SetBugReport(bugReport);
                    // The bug report is processed only when the user confirms the crash dialog
                    // with OK. A failure while processing it is shown in its own message box
                    // instead of being raised again.
                    if (crashDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            bugReport.Process();
                        }
                        catch (Exception bugReportException)
                        {
                            MessageBox.Show(bugReportException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }

                    // The bug report is disposed whether or not it was processed.
                    bugReport.Dispose();
                }

                // Both branches reach this line, so every unhandled exception ends the process
                // with exit code 1. Only an exception thrown by the handler itself is left to the
                // catch below.
                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                Log.Summary.UnhandledException(ex);
            }
        }

        /// <summary>
        /// Shows the help command arguments.
        /// </summary>
        private static void ShowHelpCommandArgs()
        {
            // The setup runs as a Windows Forms application, so a console is allocated first.
            // Without it, the Console.WriteLine calls below would have nowhere to write.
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
            // Console.Read keeps the help text on screen until the user presses a key.
            Console.Read();
        }

        /// <summary>
        /// Method to check user role and app instance 
        /// </summary>
        /// <param name="cmdLineArgs">array of strings</param>
        private static bool CheckUserRoleAndAppInstance(string[] cmdLineArgs)
        {
            Log.Summary.LogInformation("Check user role and app instance");
            // Command-line mode means there is at least one argument and none of them is exactly
            // "relaunch". For example, ["relaunch"] gives false, while ["/l:en"] gives true.
            isCmdLineMode = cmdLineArgs != null && cmdLineArgs.Length > 0 && !cmdLineArgs.Contains("relaunch");
            // A relaunched instance skips the single-instance check. Here the first argument only
            // needs to contain "relaunch", whereas the array test above requires an exact element
            // match.
            if ((Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode)) && cmdLineArgs.Length > 0 && cmdLineArgs[0].Contains("relaunch"))
            {
                return true;
            }            
            else if ((Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode)) && Utility.IsAppFirstInstance(Resources.AB_Instance_Already_Running))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to check if user have admin role
        /// </summary>
        /// <returns>true/false</returns>
        private static bool IsUserHaveAdminRole()
        {
            return Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode);
        }

        /// <summary>
        /// Check if app instance already running.
        /// </summary>
        /// <returns>true if application is running else false</returns>
        private static bool IsAppInstanceAlreadyRunning()
        {
            // The result is the inverse of the first-instance check, so true means another
            // instance already holds it.
            return !Utility.IsAppFirstInstance(Resources.AB_Instance_Already_Running);
        }

        /// <summary>
        /// Method to Prepare Installer Scope
        /// </summary>
        /// <param name="cmdLineArgs">Command line args</param>
        private static void PrepareInstallerScope(string[] cmdLineArgs)
        {
            Log.Summary.LogInformation("Prepare installer scope");
            // With arguments, the option-description scope comes from the first argument and falls
            // back to the default directory when it is blank. Without arguments, the default
            // directory is used directly.
            if (cmdLineArgs.Length > 0)
            {
                SmokeTestPreparation(cmdLineArgs);
            }
            else
            {
                optiondescScope = Utility.GetOptionDescriptionDirectory();
            }
            
            // Check if the workflow is to launch an additional web sokcet tools offline installer .
            if (wzWorkflowType == WizardWorkflowTypes.OfflineInstallation ||
                wzWorkflowType == WizardWorkflowTypes.OfflineInstallationForAdditionalTools)
            {
                // get the additional tools install path
                DirectoryInfo webBasedToolsDir = Directory.GetParent(System.Windows.Forms.Application.StartupPath);
                // Offline packages go to a Packages folder under the parent of the executable's
                // directory, with the major version applied to the path. The folder is created if
                // it is missing.
                abpackageScope = Utility.GetFilePathWithMajorVersion(Path.Combine(webBasedToolsDir.FullName, "Packages"));
                if (!Directory.Exists(abpackageScope))
                {
                    Utility.CreateDirectoryWithRetry(abpackageScope);
                }
            }
            else
            {                
                string packagePath = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_Components_DownloadScope));
                // Environment variables are expanded only when the configured path contains '%'.
                // Paths without one are used as they are.
                string preparedInstallerScope = packagePath.Contains("%") ? InstallerUtilities.ResolveEnvironmentVariablesInString(packagePath) : packagePath;
                abpackageScope = Utility.GetFilePathWithMajorVersion(preparedInstallerScope);

                // Create package scope directory
                if (!Directory.Exists(abpackageScope))
                {
                    Utility.CreateDirectoryWithRetry(abpackageScope);
                }
            }
        }

        /// <summary>
        /// Check if prepared scope valid or not
        /// </summary>
        /// <returns>true/false</returns>
        private static bool IsPreparedScopeValid()
        {
            // The validity test is left to CommandLineArgument, which checks only the
            // option-description scope.
            return CommandLineArgument.Instance.IsPackageScopeValid(optiondescScope);
        }

        /// <summary>
        /// Method to verify version description file
        /// </summary>
        private static void VerifyVersionDescriptionFile()
        {
            VerifySignResult result;

            VerifySignCertificate certificate = VerifySign.VerifyApplicationCertificate();
            // The certificate kind of the running application decides which certificate the
            // version file's signature is checked against.
            bool isExternalCertificate = certificate == VerifySignCertificate.External;
            string verifySignCertificateMessage = certificate == VerifySignCertificate.External ? "Internal" : certificate == VerifySignCertificate.Internal ? "External" : "Unknown";
            Log.Summary.LogInformation("Verifying version check xml for signature. The executing application certificate is {0}", verifySignCertificateMessage);
            result = VerifySign.VerifySignature(abVersionDescriptionFilePath, isExternalCertificate);

            // Any result other than the zero value of VerifySignResult counts as an integrity
            // failure, and Main handles it as a corrupt package.
            if (result != 0)
            {
                throw new IntegrityException();
            }
        }

        /// <summary>
        /// Method to set the Scope
        /// </summary>
        private static void SetScope()
        {
            Log.Summary.LogInformation("Set scope");
            InstallerDataMgr.Instance.OptionDescriptionScope = optiondescScope;
            InstallerDataMgr.Instance.PackageScopePath = abpackageScope;
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = abVersionDescriptionFilePath;
            // Installation mode is always set to Install here, whatever operation type was given
            // on the command line.
            InstallerDataMgr.Instance.InstallationMode = InstallMode.Install;
            if (isValidRunOnceInstance)
            {
                // In a run-once restart, the scope parsed from the command line points at the
                // extracted packages. It is kept as PackagesExtractedScopePath, and the option
                // scope is reset to the default directory.
                InstallerDataMgr.Instance.PackagesExtractedScopePath = optiondescScope;
                optiondescScope = Utility.GetOptionDescriptionDirectory();
                InstallerDataMgr.Instance.OptionDescriptionScope = optiondescScope;
            }
        }

        /// <summary>
        /// Method to do smoke test prepration
        /// </summary>
        /// <param name="cmdLineArgs">Command line args</param>
        private static void SmokeTestPreparation(string[] cmdLineArgs)
        {
            // Only the first argument is parsed, so all settings must come in that single string;
            // any further arguments are ignored.
            CommandLineArgument.Instance.CreateArgs(cmdLineArgs[0]);
            optiondescScope = CommandLineArgument.Instance.PackageScope;
            abVersionDescriptionFilePath = CommandLineArgument.Instance.ABVersionDescriptionFile;
            if (string.IsNullOrEmpty(abVersionDescriptionFilePath))
            {
                abVersionDescriptionFilePath = Path.Combine(Application.StartupPath, Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile));
            }

            // Trim makes a scope of only spaces count as empty, so it falls back to the default
            // option-description directory.
            if (string.IsNullOrEmpty(optiondescScope.Trim()))
            {
                optiondescScope = Utility.GetOptionDescriptionDirectory();
            }

            twoLetterISOLangName = CommandLineArgument.Instance.SelectedLanguage;
            // An unknown culture name makes the CultureInfo constructor throw. Main later resets
            // the UI culture to English, so this setting lasts only until then, while the chosen
            // name stays in twoLetterISOLangName.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(twoLetterISOLangName);
        }

        /// <summary>Method to identify if the setup is triggered in Offline Workflow</summary>
        private static void IdentifytheDefaultWorkflowRunning()
        {
            if (CheckIfOfflineWorkflow())
            {
                // The offline flag is set as soon as the data file exists, even if the attribute
                // below is missing and the workflow type stays None.
                CommandLineArgument.Instance.IsOfflineInstallation = true;
                XmlDocument xmlOfflineInstallationData = new XmlDocument();
                // With no XmlResolver, external DTDs and entities in the data file are not
                // resolved while it loads.
                xmlOfflineInstallationData.XmlResolver = null;
                xmlOfflineInstallationData.Load(xmlOfflineInstallPath);
                if (xmlOfflineInstallationData.DocumentElement != null)
                {
                    // The XPath reads the IsInstallOfflineAdditionalTools attribute of
                    // /Product/OptionSet. A missing attribute leaves the string null, and TryParse
                    // then fails.
                    XmlNode node = xmlOfflineInstallationData.DocumentElement.SelectSingleNode("/Product/OptionSet/@IsInstallOfflineAdditionalTools");
                    string isInstallOfflineAdditionalTools = node != null ? node.InnerText : null;

                    bool isInstallAdditionalTools = false;
                    // TryParse ignores case. "True" selects OfflineInstallationForAdditionalTools,
                    // "false" selects OfflineInstallation, and any other value leaves the workflow
                    // type unchanged.
                    if (bool.TryParse(isInstallOfflineAdditionalTools, out isInstallAdditionalTools))
                    {
                        wzWorkflowType = isInstallAdditionalTools ? WizardWorkflowTypes.OfflineInstallationForAdditionalTools : WizardWorkflowTypes.OfflineInstallation;
                    }
                }
            }
        }

        /// <summary>Method to check if the Installer is restarted</summary>
        private static bool CheckIfInstallerRestarted()
        {
            // The resume-status file is looked for in the application log directory, under the
            // name taken from the app settings.
            resumedxmlFilePath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));

            // A restart needs both the resume file and the RunOnce trigger. The resulting flag
            // hides the splash, changes SetScope and switches the workflow to online installation.
            if (Utility.IsFileExists(resumedxmlFilePath)
                && CommandLineArgument.Instance.TypeOfTrigger.Equals(TriggerType.RunOnce))
            {
                isValidRunOnceInstance = true;
                Log.Summary.LogInformation("Application is triggered from registry HKCU - RunOnce!");
                Log.Summary.LogInformation("Application startup exe path: " + Application.StartupPath);
                Log.Summary.LogInformation("Application resumed xml file path: " + resumedxmlFilePath);
            }

            return isValidRunOnceInstance;
        }

        /// <summary>Method to check if the Installer is triggered to install additional tools for an Offline installation.</summary>
        /// <returns>true if the offline installation data file exists next to the application</returns>
        private static bool CheckIfOfflineWorkflow()
        {
            xmlOfflineInstallPath = Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");
            // Path.Combine never returns an empty string here, so in practice the file's existence
            // decides the result. The field is also set as a side effect, and Main later uses it
            // to run the offline completeness check.
            isDefaultOfflineWorkflow = !string.IsNullOrEmpty(xmlOfflineInstallPath) && File.Exists(xmlOfflineInstallPath);

            return isDefaultOfflineWorkflow;
        }

        /// <summary>Verifies if offline installation package contains all the installed installed options and show warning if there is missing option</summary>
        private static bool VerifyIfOfflineSetupComplete()
        {
            Log.Summary.LogInformation("Verify if offline setup complete");

            // Check if the Application is opearting in Interactive Websocket Custom/Entire Mode.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // Check if any of the options to be installed is old version than installed option.
                OfflineInstallerHelper offlineInstallerHelper = new OfflineInstallerHelper();
                if (Utility.CheckIfABInstalled())
                {
                    List<string> allInstalledPackages = offlineInstallerHelper.IsAllInstalledOptionIsNotUpgradableOffline(xmlOfflineInstallPath);
                    if (allInstalledPackages.Count > 0)
                    {
                        string installedPackagesList = string.Empty;
                        // Each package name is placed on its own line. For example, ["A", "B"]
                        // gives a newline, then "A", then a newline, then "B".
                        foreach (string item in allInstalledPackages)
                        {
                            installedPackagesList = installedPackagesList + Environment.NewLine + item;
                        }

                        Log.Summary.LogInformation(Resources.OptionsMissingInOffline + Environment.NewLine + installedPackagesList);
                        bool userConfirmation = false;
                        Utility.ShowUserConfirmationMessage(Resources.OptionsMissingInOffline + Environment.NewLine + installedPackagesList, out userConfirmation);
                        // A declined confirmation returns false, and Main exits with 1. An empty
                        // list never asks the user.
                        if (!userConfirmation)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>function to check for updates and new application is launched</summary>
        private static bool CheckForUpdateAvailableAndLaunchNew()
        {
            Log.Summary.LogInformation("starting the update check ");
            string releaseXmlDownloadLink = Utility.GetReleaseXMLDownloadLink(abVersionDescriptionFilePath);
            
            // Without a release link the method returns false at once, and setup continues with
            // the current version.
            if (!string.IsNullOrEmpty(releaseXmlDownloadLink))
            {
                UpdateCheck updateCheck = new UpdateCheck();
            
                if (updateCheck.CheckForUpdates(releaseXmlDownloadLink, abVersionDescriptionFilePath, Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET, false))
                {
                    // The newer installer is launched only when the user answers Yes and a product
                    // link exists. A missing link instead shows the download error below.
                    if (Utility.AskYesNoConfirmation(InstallerProductResources.LaunchingLatestVersionexe, null) == DialogResult.Yes && !string.IsNullOrEmpty(updateCheck.LatestProductLink))
                    {
                        int launchResult = updateCheck.LaunchdifferentVersion(updateCheck.LatestProductLink);
                        // A positive launch result means a download error and shows the error
                        // dialog. Only a result of exactly 0 counts as a successful hand-off, so
                        // negative results also return false.
                        if (launchResult > 0)
                        {
                            Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile, null);
                        }

                        return launchResult == 0;
                    }
                    else if (string.IsNullOrEmpty(updateCheck.LatestProductLink))
                    {
                        Utility.ShowErrorDialog(Resources.ErrorWhileDowloadingFile, null);
                    }

                    return false;
                }
                else if (updateCheck.IsPackagesUpdateAvailable && updateCheck.CheckForPackageUpdates())
                {
                    string newAbVersionDescFilePath = Path.Combine(updateCheck.UpdatedDescScope, Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile));
                    string newOptionDescScope = Path.Combine(updateCheck.UpdatedDescScope, "OptionDescriptions");
                    CopyUpdatedToApplicationPath(newAbVersionDescFilePath, newOptionDescScope);
                    return false;
                }
            }

            // This line is reached both when the link is empty and when neither kind of update is
            // found.
            Log.Summary.LogInformation("No Proper link for release xml , skipping the update check");
            return false;
        }

        /// <summary>the method is to copy the the updated to application path</summary>
        /// <param name="newAbVersionDescFilePath">the Updated File path string to the installer directory</param>
        /// <param name="newOptionDescScope">the updated Option Directory Path to the installer Director</param>
        private static void CopyUpdatedToApplicationPath(string newAbVersionDescFilePath, string newOptionDescScope)
        {
            // Nothing is copied unless both the new file and the new option directory exist.
            if (File.Exists(newAbVersionDescFilePath) && Directory.Exists(newOptionDescScope))
            {
                try
                {
                    // The version description file and the option descriptions are overwritten in
                    // place, so later steps read the updated content from the same paths.
                    Utility.CopyFileWithRetry(newAbVersionDescFilePath, abVersionDescriptionFilePath, true);
                    Utility.CopyDirectoryWithRetry(newOptionDescScope, optiondescScope, true);
                }
                catch (Exception)
                {
                    string msg = "There is an exception caugh while preparing updates. Please relaunch the set up.";
                    if (!CommandLineArgument.Instance.IsInstallationSilent)
                    {
                        MessageBox.Show(msg);
                    }
                    else
                    {
                        Log.Detailed.LogError(new Exception(), msg);
                    }

                    Application.Exit();
                    // After a failed copy, Environment.Exit ends the process with code 1
                    // immediately, so Main never sees a half-updated scope.
                    Environment.Exit(1);
                }
            }
        }

        /// <summary>
        /// Creates the wizard frame. It is pinned to 96 DPI scaling with a 12-pixel Arial font, so its
        /// layout scales from that base size.
        /// </summary>
        private static FrmWizardBase CreateWizard(FrmWizardBaseData frmWizardBaseData)
        {
            return new FrmWizardBase(frmWizardBaseData) { AutoScaleMode = AutoScaleMode.Dpi, AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f), Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0) };
        }

        /// <summary>Method to Prepare Installer related data</summary>
        private static void PrepareInstallerData()
        {
            Log.Summary.LogInformation("Prepare installer data");
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // Codesys-installed packages are written to the XML only when the specific-action
                // flag is set. The repository is created in both cases.
                InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
            }

            InstallerDataMgr.Instance.CreateRepository(InstallMode.Install, false);
        }

        /// <summary>Method to Create the Hash String in a seperate thread for already downloaded packages from Website or additional tools package</summary>
        private static void GetHashOfAlreadyDownloadedPackages()
        {
            try
            {
                // The certificate kind is taken from the subject of the stored application
                // certificate. If no certificate is stored, the non-external kind is used.
                bool isExternalCertificate = VerifySign.Certificate != null && VerifySign.Certificate.Subject.Equals("CN=DABCertDRAVEVIO");
                string downloadedPath = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_Components_DownloadScope));
                string downloadedPackages = downloadedPath.Contains("%") ? InstallerUtilities.ResolveEnvironmentVariablesInString(downloadedPath) : downloadedPath;
                // GetFiles throws if the download directory does not exist yet. The catch then
                // only logs the error, and this call leaves CollDownloadedFileHash unassigned.
                string[] filteredFiles = Directory.GetFiles(downloadedPackages, "*.abpkg");
                Dictionary<string, string> collDownloadedFileHash = new Dictionary<string, string>();
                // The empty dictionary is published before it is filled, so a reader on another
                // thread may see only part of the hashes while this task is running.
                InstallerDataMgr.Instance.CollDownloadedFileHash = collDownloadedFileHash;

                if (filteredFiles != null)
                {
                    foreach (string pkgFile in filteredFiles.ToList())
                    {
                        // Only packages whose signature verifies with the zero result are hashed.
                        // Others are skipped without a log entry.
                        if (VerifySign.VerifySignature(pkgFile, isExternalCertificate) == 0)
                        {
                            string fileName = Path.GetFileName(pkgFile);
                            string hashKey = HashCheckUtility.GetHashKey(pkgFile, HashAlgorithmType.SHA256);
                            // Entries are keyed by file name with a SHA-256 hash as the value.
                            // Files in one directory have distinct names, so Add does not meet a
                            // duplicate key here.
                            InstallerDataMgr.Instance.CollDownloadedFileHash.Add(fileName, hashKey);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Summary.LogInformation("Exception while checking hash of already downloaded packages. {0}", e.Message);
            }
        }
    }
}
