/*
 * Starts the installer wizard. First it checks the signing certificate of its own executable,
 * admin rights and that it is the only running instance. It then picks the offline, normal or
 * resumed workflow, resolves the option-description and package directories, and verifies the
 * signed version-description file. After that it may hand over to a newer installer or copy
 * updated descriptions, builds the repository, and runs the wizard with or without a window. The
 * helpers share static fields for paths and workflow state, so Main calls them in a fixed order.
 * Exceptions that escape go to a crash dialog that can send a bug report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Core;
using DRAVEVIO.TELRINIA.DRenviLia.Core.Helper;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View;
using DRAVEVIO.TELRINIA.DRenviLia.Install.UI.Properties;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using Constants = DRAVEVIO.TELRINIA.DRenviLia.Utilities.Constants;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.UI
{
    /// <summary>
    /// Owns the static startup state that each helper reads and writes in turn; none of the fields
    /// are safe to read before Main has reset them.
    /// </summary>
    static class Program
    {
        #region Private fields
        /// <summary>
        /// Set in CheckUserRoleAndAppInstance: true when there is at least one argument and no
        /// argument equals "relaunch" exactly; it is passed to every admin-privilege check.
        /// </summary>
        private static bool isCmdLineMode;

        /// <summary>
        /// Stores X509 certificate object.
        /// </summary>
        private static X509Certificate2 certificate;

        /// <summary>
        /// Option description file scope.
        /// </summary>
        private static string optiondescScope;

        /// <summary>
        /// AB package download file scope.
        /// </summary>
        private static string abpackageScope;

        /// <summary>
        /// Two Letter ISO language name.
        /// </summary>
        private static string twoLetterISOLangName;

        /// <summary>
        /// Starts as the startup directory combined with the file name from app settings.
        /// SmokeTestPreparation may replace it with a path from the command line. It is then
        /// verified for its signature, read for the release download link, and overwritten by
        /// CopyUpdatedToApplicationPath when a package update arrives.
        /// </summary>
        private static string abVersionDescriptionFilePath;

        /// <summary>
        /// True only when the resume-status XML exists and the trigger is runonce; it suppresses
        /// the splash, redirects scopes in SetScope and is passed to the wizard.
        /// </summary>
        private static bool isValidRunOnceInstance;

        /// <summary>
        /// Stays None unless the offline XML yields a parsable flag, and is forced to Normal when
        /// the installer resumes after a restart.
        /// </summary>
        private static WizardWorkflowTypes wzWorkflowType;

        /// <summary>
        /// Built by CheckIfInstallerRestarted from the application log directory and a configured
        /// file name.
        /// </summary>
        private static string resumedxmlFilePath;

        /// <summary>
        /// Set by CheckIfOfflineWorkflow to the startup directory plus
        /// "OfflineInstallationData.xml", whether or not that file exists; its existence later
        /// blocks the update check.
        /// </summary>
        private static string xmlOfflineInstallPath;

        /// <summary>
        /// True when the offline XML file exists next to the executable; Main then requires
        /// VerifyIfOfflineSetupComplete to pass.
        /// </summary>
        private static bool isDefaultOfflineWorkflow;

        #endregion Private fields

        #region Main

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] cmdLineArgs)
        {
            // Log output and the version-checker log file are set up only when no other instance
            // is running; a second instance continues without them and is rejected later by
            // CheckUserRoleAndAppInstance.
            if (!Utility.IsAppAlreadyRunning())
            {
                Utility.StartWritingToLogFile();
                ((IVersionChecker)InstallerDataMgr.Instance.InstallerVersionChkrInstance).SetLogFileToPath(LogFileManager.GetLogDirectory() + "\\DABVersionChecker.log");
            }

            // Precondition: the runtime passes a non-null array; later code reads its Length and
            // first element without further null checks.
            Log.Summary.Require(cmdLineArgs != null);

            // Every shared field is reset before any helper runs, because the helpers read each
            // other's results through these fields rather than through parameters.
            optiondescScope = string.Empty;
            abpackageScope = string.Empty;
            twoLetterISOLangName = string.Empty;
            resumedxmlFilePath = string.Empty;
            abVersionDescriptionFilePath = string.Empty;

            xmlOfflineInstallPath = string.Empty;
            isValidRunOnceInstance = false;
            isDefaultOfflineWorkflow = false;
            // None marks that no offline workflow has been detected; only
            // IdentifytheDefaultWorkflowRunning and the restart check change it.
            wzWorkflowType = WizardWorkflowTypes.None; // Invalid value
            try
            {
                // Default location of the version-description file; a command-line value can
                // override it in SmokeTestPreparation.
                abVersionDescriptionFilePath = Path.Combine(Application.StartupPath,
                                                                                                Utility.GetValueFromAppSettings
                                                                                                    (Constants.ConfigKey_VersionCheckXMLFile));

                // Handlers are attached before any check runs, so an exception that escapes Main
                // (anything but IntegrityException, for example from ExtractCertificate) ends in
                // CurrentDomain_UnhandledException.
                Application.ApplicationExit += Application_ApplicationExit;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Application.ThreadException += Application_ThreadException;
                // Visual styles and text rendering have to be set before the first form is
                // created, and the splash and wizard forms are created below.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(true);
                // Exceptions from tasks that nobody observes are logged and marked observed
                // instead of escalating.
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

                // Must run first: it fills VerifySign.Certificate and VerifySign.Certificate2,
                // which the version-file check and the background hash task rely on. It throws if
                // the certificate is rejected.
                ExtractCertificate();
                // Needs admin rights, and either a first argument containing "relaunch" or being
                // the first instance; otherwise the exit code is 1.
                if (!CheckUserRoleAndAppInstance(cmdLineArgs))
                {
                    Log.Summary.LogInformation(Resources.Program_Main_Either_failed_to_run_application_on_admin_privileges__or__application_is_already_opened_);
                    Log.Summary.LogInformation(Resources.Program_Main__1___Failed);
                    Application.Exit();
                    return 1;
                }

                // Must come before PrepareInstallerScope, which picks the package directory from
                // wzWorkflowType, and before the hash task decision just below.
                IdentifytheDefaultWorkflowRunning();
                if (wzWorkflowType != WizardWorkflowTypes.Offline && wzWorkflowType != WizardWorkflowTypes.OfflineAddTool)
                {
                    // Hashing runs on a pool thread alongside the rest of startup and fills
                    // InstallerDataMgr.CollDownloadedFileHash; offline workflows skip it.
                    Task.Factory.StartNew(GetHashOfAlreadyDownloadedPackages);
                }
                PrepareInstallerScope(cmdLineArgs);

                // A RunOnce resume overrides any offline workflow found earlier and continues as a
                // normal install.
                if (CheckIfInstallerRestarted())
                {
                    wzWorkflowType = WizardWorkflowTypes.Normal;
                }

                // The scope comes from the command line or the default directory; when it fails
                // validation the installer shows a message and exits with 1 before anything is
                // published.
                if (!IsPreparedScopeValid())
                {
                    // Package scope is invalid. Installer should exit from here itself.
                    Log.Summary.LogInformation("Invalid Option description scope.");
                    MessageBox.Show("Invalid Option description scope.");
                    Application.Exit();
                    return 1;
                }

                Log.Summary.LogInformation("Verify version description file");

                // Throws IntegrityException when the file's signature fails, which the catch at
                // the end of Main turns into a corrupt-package message and exit code 1.
                VerifyVersionDescriptionFile();
                // Publishes the scopes to InstallerDataMgr only after the version file has been
                // verified.
                SetScope();
                // Captured so the splash thread uses the same UI culture, which
                // SmokeTestPreparation may have set from the language argument.
                Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;	

                SplashForm splashForm = null;
                Thread thread = null;
                // The splash runs its own modal loop on a separate thread so the main thread can
                // continue with startup; splashForm is assigned on that thread inside the lambda.
                if (!isValidRunOnceInstance && !CommandLineArgument.Instance.IsInstallationSilent)
                {
                    thread = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = Utility.MainThreadUICulture;
                        using (splashForm = new SplashForm())
                        {
                            splashForm.ShowDialog();
                        }
                    });
                    thread.Start();
                }

                // Becomes true only when a newer installer was launched successfully, and then
                // this process exits with 0.
                bool updateAvailable = false;

                bool specificActionInit;
                // The setting must parse as a boolean ("true" or "false", any case); anything else
                // gives the only exit code of -1.
                if (!bool.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_SpecificAction), out specificActionInit))
                {
                    Log.Summary.LogInformation("Wrong input value in Config file for the key - {0}", Constants.ConfigKey_SpecificAction);
                    MessageBox.Show(Resources.Msg_WrongInputInConfig);

                    Application.Exit();
                    return -1;
                }

                // This flag gates the offline completeness check, the update check and the
                // installed-package sync in PrepareInstallerData.
                InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = specificActionInit;

                // Exits with 1 when the user declines to continue without the options missing from
                // the offline set.
                if (isDefaultOfflineWorkflow && !VerifyIfOfflineSetupComplete())
                {
                    Application.Exit();
                    return 1;
                }

                // The update check runs only when the flag is set, the version file exists and no
                // offline XML sits next to the executable.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && Utility.IsFileExists(abVersionDescriptionFilePath)
                &&
                    !Utility.IsFileExists(xmlOfflineInstallPath))
                {
                    // Check if update is available.
                    updateAvailable = CheckForUpdateAvailableAndLaunchNew();
                }

                // The newer installer has taken over, so the splash is closed and this process
                // returns 0 without showing the wizard.
                if (updateAvailable)
                {
                    Log.Summary.LogInformation("The application is now going to exit as the newer application is launched");

                    if (splashForm != null && thread != null)
                    {
                        // The splash is owned by its own thread, so Close is marshalled there with
                        // Invoke when called from this thread.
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
                // Copy Dab Release Notes
                string downloadLink;
                // Release notes are fetched from the link in the version file into the
                // option-description directory only when a network interface is up; offline runs
                // just log it.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    var releaseNotesCopyHelper = new ReleaseNotesCopyHelper();
                    downloadLink = Utility.GetReleaseXMLDownloadLink(abVersionDescriptionFilePath);

                    releaseNotesCopyHelper.CopyReleaseNotes(downloadLink, optiondescScope);
                }
                else
                {
                    Log.Summary.LogInformation("No internet connection." +
                                               "Release notes can not be downloaded and copied");
                }

                // Builds the installer repository before the wizard is created, so the wizard sees
                // the complete data.
                PrepareInstallerData();

                // A splash closed with Cancel aborts startup with exit code 1.
                if (splashForm != null && splashForm.DialogResult == DialogResult.Cancel)
                {
                    Application.Exit();
                    return 1;
                }

                // In silent mode the wizard data object is only constructed; Application.Run is
                // not called and no wizard window is shown.
                if (CommandLineArgument.Instance.IsInstallationSilent)
                {
                    Log.Summary.LogInformation("Start in silent mode");
                    FrmWizardBaseData wizard = new FrmWizardBaseData(isValidRunOnceInstance, wzWorkflowType);
                }
                else
                {
                    Log.Summary.LogInformation("Start in UI mode");
                    // The splash stays open until the wizard data exists, so it covers all of the
                    // preparation time before the first wizard page.
                    using (FrmWizardBaseData wizard = new FrmWizardBaseData(isValidRunOnceInstance, wzWorkflowType))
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
                        // Blocks until the wizard form closes; font scaling uses a base of 96 and
                        // a fixed 12-pixel Arial font.
                        Application.Run(new FrmWizardBase(wizard)
                        {
                            AutoScaleMode = AutoScaleMode.Font,
                            AutoScaleDimensions = new SizeF(96f, 96f),
                            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0)
                        });
                    }
                }

                // Reached after the wizard closes or the silent path finishes; the exit code is 0.
                Console.WriteLine(Resources.Program_Main__0___Pass);

                return 0;
            }
            catch (IntegrityException)
            {
                //In release mode give output for user
                MessageBox.Show(Resources.Error_Msg_PkgCorrupt_Rlaunch, Utility.GetAppProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return 1;
            }
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Logs only the message of the aggregate exception, not its inner exceptions.
            Log.Summary.LogInformation("The the unobserved exception caused due to Task. {0}", e.Exception.Message);
            // Marking it observed stops the runtime's unobserved-exception policy from ending the
            // process.
            e.SetObserved();
        }

        #endregion Main

        #region Certificate

        /// <summary>
        /// Verify the certificate for validation.
        /// </summary>
        /// <param name="certificate">X509Certificate object.</param>
        private static bool VerifyCertificate(X509Certificate2 certificate)
        {
            // Returns the combined chain status flags for the certificate; NoError (zero) means no
            // problem was found.
            X509ChainStatusFlags chainStatusFlag = System.IO.Packaging.PackageDigitalSignatureManager.VerifyCertificate(certificate);
            
            // Each flag that is set gets logged by name, so the log lists every chain problem,
            // even those that do not lead to rejection.
            Log.Summary.LogInformation("Failed to check authenticity of the installer because of invalid certificate. " +
                                       "Please contact the DRAVEVIO customer support for help. Reasons for failure: ");
            if ((chainStatusFlag & X509ChainStatusFlags.UntrustedRoot) == X509ChainStatusFlags.UntrustedRoot)
            {
                Log.Summary.LogInformation("Untrusted Root");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
            {
                Log.Summary.LogInformation("Expired Certificate");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.Revoked) == X509ChainStatusFlags.Revoked)
            {
                Log.Summary.LogInformation("Revoked");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.RevocationStatusUnknown) == X509ChainStatusFlags.RevocationStatusUnknown)
            {
                Log.Summary.LogInformation("Revocation status unknown");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.OfflineRevocation) == X509ChainStatusFlags.OfflineRevocation)
            {
                Log.Summary.LogInformation("Offline revocation");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.PartialChain) == X509ChainStatusFlags.PartialChain)
            {
                Log.Summary.LogInformation("Partial chain");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
            {
                Log.Summary.LogInformation("NotTimeValid");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.NotTimeNested) == X509ChainStatusFlags.NotTimeNested)
            {
                Log.Summary.LogInformation("NotTimeNested");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.NotSignatureValid) == X509ChainStatusFlags.NotSignatureValid)
            {
                Log.Summary.LogInformation("NotSignatureValid");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.NotValidForUsage) == X509ChainStatusFlags.NotValidForUsage)
            {
                Log.Summary.LogInformation("NotValidForUsage");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.Cyclic) == X509ChainStatusFlags.Cyclic)
            {
                Log.Summary.LogInformation("Cyclic");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.InvalidExtension) == X509ChainStatusFlags.InvalidExtension)
            {
                Log.Summary.LogInformation("InvalidExtension");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.InvalidPolicyConstraints) == X509ChainStatusFlags.InvalidPolicyConstraints)
            {
                Log.Summary.LogInformation("InvalidPolicyConstraints");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.InvalidBasicConstraints) == X509ChainStatusFlags.InvalidBasicConstraints)
            {
                Log.Summary.LogInformation("InvalidBasicConstraints");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.InvalidNameConstraints) == X509ChainStatusFlags.InvalidNameConstraints)
            {
                Log.Summary.LogInformation("InvalidNameConstraints");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.HasNotSupportedNameConstraint) == X509ChainStatusFlags.HasNotSupportedNameConstraint)
            {
                Log.Summary.LogInformation("HasNotSupportedNameConstraint");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.HasNotDefinedNameConstraint) == X509ChainStatusFlags.HasNotDefinedNameConstraint)
            {
                Log.Summary.LogInformation("HasNotDefinedNameConstraint");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.HasNotPermittedNameConstraint) == X509ChainStatusFlags.HasNotPermittedNameConstraint)
            {
                Log.Summary.LogInformation("HasNotPermittedNameConstraint");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.HasExcludedNameConstraint) == X509ChainStatusFlags.HasExcludedNameConstraint)
            {
                Log.Summary.LogInformation("HasExcludedNameConstraint");
            }
            if ((chainStatusFlag & X509ChainStatusFlags.CtlNotTimeValid) == X509ChainStatusFlags.CtlNotTimeValid)
            {
                Log.Summary.LogInformation("CtlNotTimeValid");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.CtlNotSignatureValid) == X509ChainStatusFlags.CtlNotSignatureValid)
            {
                Log.Summary.LogInformation("CtlNotSignatureValid");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.CtlNotValidForUsage) ==
                X509ChainStatusFlags.CtlNotValidForUsage)
            {
                Log.Summary.LogInformation("CtlNotValidForUsage");
            }

            if ((chainStatusFlag & X509ChainStatusFlags.NoIssuanceChainPolicy) == 
                X509ChainStatusFlags.NoIssuanceChainPolicy)
            {
                Log.Summary.LogInformation("NoIssuanceChainPolicy");
            }
            // Only these four flags reject the certificate. Others, such as NotTimeValid or
            // RevocationStatusUnknown, are logged but tolerated. For example, an expired
            // certificate with a trusted chain has only NotTimeValid set, the mask gives 0, and
            // the check moves on to the subject.
            const X509ChainStatusFlags rejectedFlags = X509ChainStatusFlags.UntrustedRoot | X509ChainStatusFlags.Revoked
                                                       | X509ChainStatusFlags.NotSignatureValid | X509ChainStatusFlags.PartialChain;
            if ((chainStatusFlag & rejectedFlags) != 0)
            {
                return false;
            }
            // The full subject distinguished name must equal one of three accepted names, ignoring
            // case; a subject with any other name, or with extra components, returns false.
            if(!(certificate.SubjectName.Name.Equals("CN=Example Vendor Ltd, OU=Unit01/Sampletown/FI, O=Example Vendor Ltd, L=Sampleville, C=CH", StringComparison.InvariantCultureIgnoreCase)
                 || certificate.SubjectName.Name.Equals("CN=DABCertDRAVEVIO", StringComparison.InvariantCultureIgnoreCase)
                 || certificate.SubjectName.Name.Equals("CN=Example Vendor Ltd, OU=Unit01, O=Example Vendor Ltd, L=Sampleville, C=CH", StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Extract the certificate.
        /// </summary>
        private static void ExtractCertificate()
        {
            Log.Summary.LogInformation("Extract certificate");

            try
            {
                // The empty instance is replaced below by the certificate read from the signed
                // executable.
                certificate = new X509Certificate2();

                // get executing assembly for extracting the certificate
                Assembly association = Assembly.GetExecutingAssembly();
                
                Log.Summary.LogInformation("Executing assembly fullname  : " + association.FullName);
                Log.Summary.LogInformation("Executing assembly location  : " + association.Location);
                Log.Summary.LogInformation("Executing assembly ManifestModule.Name : " + association.ManifestModule.Name);

                Log.Summary.LogInformation("extract certificate from the signed assembly:" + association.Location);
                // Extracting the signed certificate of the executing application.
                var certAssembly = X509Certificate.CreateFromSignedFile(association.Location);

                // Wrapped as X509Certificate2 so the chain check and SubjectName are available.
                var certificate3 = new X509Certificate2(certAssembly);
                certificate.Reset();
                certificate = certificate3;
                // VerifySign.Certificate is set only after the chain and subject checks pass; a
                // rejected certificate throws here and stops startup.
                if (VerifyCertificate(certificate))
                {
                    VerifySign.Certificate = certificate;

                    // Get the end user certificate.
                    if (certificate.SubjectName.Name.Equals("CN=Example Vendor Ltd, OU=Unit01/Sampletown/FI, O=Example Vendor Ltd, L=Sampleville, C=CH", StringComparison.InvariantCultureIgnoreCase)
                        || certificate.SubjectName.Name.Equals("CN=Example Vendor Ltd, OU=Unit01, O=Example Vendor Ltd, L=Sampleville, C=CH"))
                    {
                        // The latest microsoft api can only be used to check if the certificate is external. But there is no
                        // client certificate available when the certificate is internal. Hence for these certificate, the internal 
                        // certificate is used as client certificate and the release xml is signed with internal key.
                        VerifySign.Certificate2 = certificate;
                    }
                    else
                    {
                        Log.Summary.LogInformation(" not expected: assigning the end user certificate from resource");
                        // If the certificate is external , the release Xml will be verified with the with the a client certificate which is store as
                        // resource files as of now.
                        using (Stream input = association.GetManifestResourceStream("DRAVEVIO.TELRINIA.DRenviLia.Install.UI.Resources.DRAVEVIO Automation Products GmbH.cer"))
                        {
                            // When the resource is missing, Certificate2 is left as it was and
                            // nothing is imported.
                            if (input != null)
                            {
                                // The buffer is sized to the stream length and filled one byte at
                                // a time before being imported as a certificate.
                                byte[] buffer = new byte[input.Length];
                                for (int lStream = 0; lStream < input.Length; lStream++)
                                {
                                    buffer[lStream] = (byte)input.ReadByte();
                                }

                                VerifySign.Certificate2 = new X509Certificate2();
                                VerifySign.Certificate2.Import(buffer);
                            }
                        }
                    }

                 }
                else
                {
                    // Certificate verification is failed.
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                // Logged here and rethrown, so the caller's handling decides what happens next;
                // Main does not catch this type, so it reaches the unhandled-exception handler.
                Log.Summary.LogError(ex, "Failed to initialize application.");
                throw ex;
            }
        }

        #endregion Certificate

        #region Events

        /// <summary>
        /// Indicates the exception while exiting the application.
        /// </summary>
        /// <param name="sender">Instance of the event raised.</param>
        /// <param name="e">EventArgs parameter.</param>
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Only asserts that event arguments were supplied; there is no cleanup at exit.
            Log.Summary.Require(e != null);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // UI-thread exceptions are forwarded as terminating so they take the same crash-dialog
            // path as AppDomain exceptions.
            CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, true));
        }

        private static void CurrentDomain_UnhandledException(object sender,
                                                             UnhandledExceptionEventArgs e)
        {
            Log.Summary.Require(e != null);
            Log.Summary.Require(sender != null);

            try
            {
                // With a debugger attached, the exception text is shown and execution breaks,
                // instead of building a bug report.
                if (Debugger.IsAttached)
                {
                    MessageBox.Show(e.ExceptionObject.ToString());
                    Debugger.Break();
                }
                else
                {
                    // The cast assumes the thrown object is an Exception.
                    Exception exception = (Exception)e.ExceptionObject;
                    var bugReport = new BugReport(exception);
                    var dialog = new CrashDialog();

                    // Set the bug report in the dialog. The user can then preview it.
                    dialog.SetBugReport(bugReport);

                    // The bug report is processed only when the user confirms the dialog with OK;
                    // a failure while processing is shown in a message box, not rethrown.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            bugReport.Process();
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    bugReport.Dispose();
                }
                // Ends the process with code 1 in both branches; a failure inside this handler is
                // logged instead of being rethrown.
                Environment.Exit(1);
            }
            catch (Exception exc)
            {
                Log.Summary.UnhandledException(exc);
            }
        }
        #endregion Events

        #region Helper methods

        /// <summary>
        /// Show help message box along console parameter details
        /// </summary>
        private static void ShowHelpCommandArgs()
        {
            // A Windows Forms process has no console, so one is allocated for the help text;
            // Console.Read then waits for input before returning.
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

        /// <summary>
        /// This method verifies basically two significant conditions upfront before starting setup.
        /// 1. If the setup is launched by a user role (non-admin) then verification of user role.
        /// 2. If any application instance is running at that time then it will not show additional instances.
        /// </summary>
        private static bool CheckUserRoleAndAppInstance(string[] cmdLineArgs)
        {
            Log.Summary.LogInformation("Check user role and app instance");

            // An argument equal to "relaunch" is handled as a relaunch rather than a command-line
            // run, which changes how the admin check behaves.
            isCmdLineMode = cmdLineArgs != null && cmdLineArgs.Length != 0 && !cmdLineArgs.Contains("relaunch");

            // Returns true when admin rights are accepted and either the first argument contains
            // "relaunch" or this is the first instance. A relaunch skips the instance check. For
            // example, args {"relaunch"} gives isCmdLineMode false and passes on the first clause.
            // If the first clause fails, the admin check is asked again before the instance check.
            if (!(Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode) && cmdLineArgs.Length > 0 && cmdLineArgs[0].Contains("relaunch")) &&
                !(Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode) && Utility.IsAppFirstInstance(Resources.AB_Instance_Already_Running)))
            {

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks the user is having admin privileges or not.
        /// </summary>
        /// <returns></returns>
        private static bool IsUserHaveAdminRole()
        {
            // Same admin check as above, using the mode recorded by CheckUserRoleAndAppInstance.
            return Utility.IsUserAcceptedAdminPrivileges(isCmdLineMode);
        }

        /// <summary>
        /// Check whether the application is first instance or not.
        /// </summary>
        /// <returns></returns>
        private static bool IsAppInstanceAlreadyRunning()
        {
            // Inverts the first-instance check, so true means another instance holds the named
            // instance marker.
            return (!Utility.IsAppFirstInstance(Resources.AB_Instance_Already_Running));
        }

        /// <summary>
        /// Prepare installer scope.
        /// </summary>
        private static void PrepareInstallerScope(string[] cmdLineArgs)
        {
            Log.Summary.LogInformation("Prepare installer scope");

            // With any arguments, only the first one is parsed for scopes and language; without
            // arguments the default option-description directory is used.
            if (cmdLineArgs.Length > 0)
            {
                // Based on the command line argument, prepare option description scope depending on the type of trigger.
                SmokeTestPreparation(cmdLineArgs);
            }
            else
            {
                // For UI application trigger.
                optiondescScope = Utility.GetOptionDescriptionDirectory();
            }

            // Offline workflows keep packages in a "Packages" folder next to the startup
            // directory, with the major version applied. All other workflows use the configured
            // download scope.
            if (wzWorkflowType == WizardWorkflowTypes.Offline || wzWorkflowType == WizardWorkflowTypes.OfflineAddTool)
            {
                 DirectoryInfo webBasedToolsDir = Directory.GetParent(Application.StartupPath);
                abpackageScope = Utility.GetFilePathWithMajorVersion(Path.Combine(webBasedToolsDir.FullName, "Packages"));
                
                // If directory not exists, create the directory.
                if (!Directory.Exists(abpackageScope))
                {
                    Utility.CreateDirectoryWithRetry(abpackageScope);
                }
            }
            else
            {
                string tempRelativePath = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_Components_DownloadScope));
                // Environment variables in the configured path are expanded only when it contains
                // "%"; the major-version path step is applied both before and after expansion.
                string absolutePath = tempRelativePath.Contains("%")
                                          ? InstallerUtilities.ResolveEnvironmentVariablesInString(tempRelativePath)
                                          : tempRelativePath;
                abpackageScope = Utility.GetFilePathWithMajorVersion(absolutePath);

                // If directory not exists, create the directory.
                if (!Directory.Exists(abpackageScope))
                {
                    Utility.CreateDirectoryWithRetry(abpackageScope);
                }
            }
        }

        /// <summary>
        /// Check if the prepared scope is valid or not.
        /// </summary>
        private static bool IsPreparedScopeValid()
        {
            // Validation of the option-description directory is delegated to CommandLineArgument,
            // whether the scope came from arguments or from the default.
            return CommandLineArgument.Instance.IsPackageScopeValid(optiondescScope);
        }
        
        /// <summary>
        /// Verify the version description file.
        /// </summary>
        private static void VerifyVersionDescriptionFile()
        {
            // The kind of signer certificate picks the key used for the version file; Unknown is
            // treated like External, meaning not signed internally.
            VerifySignCertificate executingCertificate = VerifySign.VerifyApplicationCertificate();

            bool isSignedByInternal = (executingCertificate == VerifySignCertificate.Internal);

            string certTypeString =
           executingCertificate == VerifySignCertificate.Internal ?
         "Internal" : executingCertificate == VerifySignCertificate.External ?
         "External" : "Unknown";

            Log.Summary.LogInformation(
        "Verifying version check xml for signature. The executing application certificate is {0}"
           , certTypeString);

            Log.Summary.LogInformation("abVersionDescriptionFilePath {0}", abVersionDescriptionFilePath);
            // Any result other than Success is treated as tampering and raises IntegrityException,
            // which Main handles.
            if (VerifySign.VerifySignature(abVersionDescriptionFilePath, isSignedByInternal) != VerifySignResult.Success)
            {
                throw new IntegrityException();
            }

        }

        /// <summary>
        /// Set the scope.
        /// </summary>
        private static void SetScope()
        {
            Log.Summary.LogInformation("Set scope");
            InstallerDataMgr.Instance.OptionDescriptionScope = optiondescScope;
            InstallerDataMgr.Instance.PackageScopePath = abpackageScope;
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = abVersionDescriptionFilePath;
            InstallerDataMgr.Instance.InstallationMode = InstallMode.Install;

            // On a RunOnce resume, the scope passed on the command line is the directory of
            // already extracted packages. It is stored as such, and option descriptions fall back
            // to the default directory.
            if (isValidRunOnceInstance)
            {
                InstallerDataMgr.Instance.PackagesExtractedScopePath = optiondescScope;
                optiondescScope = Utility.GetOptionDescriptionDirectory();
                InstallerDataMgr.Instance.OptionDescriptionScope = optiondescScope;
            }
        }

        private static void SmokeTestPreparation(string[] cmdLineArgs)
        {
            // Only the first argument is handed to CommandLineArgument; its parsed values then
            // feed the scope, version-file path and language.
            CommandLineArgument.Instance.CreateArgs(cmdLineArgs[0]);
            optiondescScope = CommandLineArgument.Instance.PackageScope;
            abVersionDescriptionFilePath = CommandLineArgument.Instance.ABVersionDescriptionFile;

            // No version file given on the command line falls back to the configured file next to
            // the executable.
            if (string.IsNullOrEmpty(abVersionDescriptionFilePath))
            {
                abVersionDescriptionFilePath = Path.Combine(Application.StartupPath,
                                                                                                Utility.GetValueFromAppSettings
                                                                                                    (Constants.ConfigKey_VersionCheckXMLFile));
            }

            // A scope that is blank or only whitespace falls back to the default
            // option-description directory.
            if (string.IsNullOrEmpty(optiondescScope.Trim()))
            {
                optiondescScope = Utility.GetOptionDescriptionDirectory();
            }

            twoLetterISOLangName = CommandLineArgument.Instance.SelectedLanguage;
            // Sets the main thread's UI culture from the language argument; an unknown culture
            // name makes the CultureInfo constructor throw.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(twoLetterISOLangName);
        }

        private static void IdentifytheDefaultWorkflowRunning()
        {
            // Marks the install as offline as soon as the XML file exists, even if the flag below
            // cannot be read.
            if (CheckIfOfflineWorkflow())
            {
                CommandLineArgument.Instance.IsOfflineInstallation = true;
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlOfflineInstallPath);
                if (doc.DocumentElement != null)
                {
                    // Reads the IsInstallOfflineAdditionalTools attribute of /Product/OptionSet.
                    // "true" gives OfflineAddTool and "false" gives Offline. A missing or
                    // unparsable value leaves wzWorkflowType as None.
                    XmlNode node = doc.DocumentElement.SelectSingleNode("/Product/OptionSet/@IsInstallOfflineAdditionalTools");
                    string toolsChosenOffline = node != null ? node.InnerText : null;

                    bool isSelected;
                    if (bool.TryParse(toolsChosenOffline, out isSelected))
                    {
                        wzWorkflowType = isSelected ? WizardWorkflowTypes.OfflineAddTool : WizardWorkflowTypes.Offline;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the installer is restarted(resumes its operation) after a system restart or 
        /// during operation.
        /// </summary>
        /// <returns>
        /// True if the installer is restarted. False otherwise.
        /// </returns>
        private static bool CheckIfInstallerRestarted()
        {
            // Both the resume-status file in the log directory and a runonce trigger are required;
            // either one alone does not count as a restart.
            resumedxmlFilePath = Utility.GetCombinedPath(Utility.GetAppLogDirectory(), Utility.GetValueFromAppSettings(Constants.ConfigKey_Installer_Resume_Status_XMLFILE));
            if (Utility.IsFileExists(resumedxmlFilePath) && CommandLineArgument.Instance.TypeOfTrigger.Equals(TriggerType.runonce))
            {
                isValidRunOnceInstance = true;
                Log.Summary.LogInformation("Application is triggered from registry HKCU - RunOnce!");
                Log.Summary.LogInformation("Application startup exe path: " + Application.StartupPath);
                Log.Summary.LogInformation("Application resumed xml file path: " + resumedxmlFilePath);
            }

            return isValidRunOnceInstance;
        }

        private static bool CheckIfOfflineWorkflow()
        {
            // The path is never empty, so the result depends only on whether the file exists.
            xmlOfflineInstallPath = Path.Combine(Application.StartupPath, "OfflineInstallationData.xml");
            isDefaultOfflineWorkflow = !string.IsNullOrEmpty(xmlOfflineInstallPath) && File.Exists(xmlOfflineInstallPath);
            return isDefaultOfflineWorkflow;
        }

        private static bool VerifyIfOfflineSetupComplete()
        {
            bool isOk = false;
            Log.Summary.LogInformation("Verify if offline setup complete");
            // The check runs only when the specific-action flag is set and the product is already
            // installed; otherwise it returns true.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                OfflineInstallerHelper offlineInstallerHelper = new OfflineInstallerHelper();

                if (Utility.CheckIfABInstalled())
                {
                    // Returns option names from the offline XML; an empty list means nothing needs
                    // confirming.
                    List<string> listUninstalledOfflineOptions = offlineInstallerHelper.IsAllInstalledOptionIsNotUpgradableOffline(xmlOfflineInstallPath);
                    if (listUninstalledOfflineOptions.Count > 0)
                    {
                        string missingOptions = string.Empty;
                        foreach (string item in listUninstalledOfflineOptions)
                        {
                            // Each name is put on its own line; for {"A","B"} the text becomes a
                            // newline, A, a newline, B.
                            missingOptions = missingOptions + Environment.NewLine + item;
                        }
                        Log.Summary.LogInformation(Resources.OptionsMissingInOffline + Environment.NewLine + missingOptions);
                        // A declined confirmation returns false, and Main then exits with code 1.
                        Utility.ShowUserConfirmationMessage(Resources.OptionsMissingInOffline + Environment.NewLine + missingOptions, out isOk);
                        if (!isOk)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// New version check method, it downloads the version check file in memory (no temp file created) It then checks for newer version of application,
        /// new version of options and downloads the files based on setting.
        /// </summary>
        private static bool CheckForUpdateAvailableAndLaunchNew()
        {
            Log.Summary.LogInformation("starting the update check ");
            // The release XML link comes from the local version-description file; an empty link
            // skips every update step.
            var downloadLink = Utility.GetReleaseXMLDownloadLink(abVersionDescriptionFilePath);
            if (!string.IsNullOrEmpty(downloadLink))
            {
                var updateCheck = new UpdateCheck();
                // True means a newer installer exists. After a Yes answer and with a download
                // link, the new installer is launched. Only a launch result of 0 returns true,
                // which makes Main exit; a positive result shows an error and returns false.
                if (updateCheck.CheckForUpdates(downloadLink, abVersionDescriptionFilePath, Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET, false))
                {
                    if (Utility.AskYesNoConfirmation(InstallerProductResources.LaunchingLatestVersionexe)
                        == DialogResult.Yes && !string.IsNullOrEmpty(updateCheck.LatestProductLink))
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

                // With no newer installer, newer package descriptions may still exist. They are
                // downloaded into UpdatedDescScope and copied over the current files, and the
                // installer continues with them.
                if (updateCheck.IsPackagesUpdateAvailable)
                {
                    if (updateCheck.CheckForPackageUpdates())
                    {
                        // The new version file and the OptionDescriptions folder are expected
                        // inside UpdatedDescScope, under the same file name as the configured
                        // version file.
                        var newAbVersionDescriptionFilePath = Path.Combine(updateCheck.UpdatedDescScope,
                                                                                                          Utility.
                                                                                                              GetValueFromAppSettings
                                                                                                              (
                                                                                                                  Constants
                                                                                                                      .
                                                                                                                      ConfigKey_VersionCheckXMLFile));
                        var newOptionDescScope = Path.Combine(updateCheck.UpdatedDescScope, "OptionDescriptions");
                        CopyUpdatedToApplicationPath(newAbVersionDescriptionFilePath, newOptionDescScope);
                        return false;
                    }
                }
            }
            Log.Summary.LogInformation("No Proper link for release xml , skipping the update check");
            return false;
        }

        private static void CopyUpdatedToApplicationPath(string newAbVersionDescFilePath, string newOptionDescScope)
        {
            // The copy happens only when both the new file and the new folder exist, and it
            // overwrites the existing ones. Any copy failure shows a message and ends the process
            // with code 1.
            if (File.Exists(newAbVersionDescFilePath) && Directory.Exists(newOptionDescScope))
            {
                try
                {
                    Utility.CopyFileWithRetry(newAbVersionDescFilePath, abVersionDescriptionFilePath, true);
                    Utility.CopyDirectoryWithRetry(newOptionDescScope, optiondescScope, true);
                }
                catch (Exception)
                {
                    MessageBox.Show("There is an exception caugh while preparing updates. Please relaunch the set up.");
                    Environment.Exit(1);
                }
            }
        }

        /// <summary>
        /// Prepare installer data.
        /// </summary>
        private static void PrepareInstallerData()
        {
            Log.Summary.LogInformation("Prepare installer data");

            // Packages that are already installed elsewhere are recorded in the inventory only for
            // the specific-action setup.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
            {
                // Update the already installed packages existing in other locations into the inventry.xml
                InstallerDataMgr.Instance.UpdateCodesysInstalledPackagesToXml();
            }

            // The repository is always built in install mode, whatever the trigger.
            InstallerDataMgr.Instance.CreateRepository(InstallMode.Install, false);
        }

        private static void GetHashOfAlreadyDownloadedPackages()
        {
            try
            {
                // Counts as internal only when the signer subject is exactly "CN=DABCertDRAVEVIO";
                // a certificate that is still missing counts as external.
                var isSignedByInternal = VerifySign.Certificate != null && VerifySign.Certificate.Subject.Equals("CN=DABCertDRAVEVIO");

                //Get files with hash
                string tempRelativePath = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_Components_DownloadScope));
                string absolutePath = tempRelativePath.Contains("%")
                                          ? InstallerUtilities.ResolveEnvironmentVariablesInString(tempRelativePath)
                                          : tempRelativePath;
                // A download directory that does not exist yet makes GetFiles throw; the catch
                // below logs it, and CollDownloadedFileHash is then not assigned here.
                var filesWithHash = Directory.GetFiles(absolutePath, "*.abpkg");
                Dictionary<string, string> collDownloadedFileHash = new Dictionary<string, string>();
                // The dictionary is published before the loop, so it fills in place while the main
                // thread continues startup.
                InstallerDataMgr.Instance.CollDownloadedFileHash = collDownloadedFileHash;
                if (filesWithHash != null)
                {
                    foreach (string path in filesWithHash.ToList())
                    {
                        //sign check for all downloaded packages
                        if (VerifySign.VerifySignature(path, isSignedByInternal) == VerifySignResult.Success)
                        {
                            string fileName = Path.GetFileName(path);
                            string hashKey = HashCheckUtility.GetHashKey(path, HashAlgorithmType.SHA512);
                            InstallerDataMgr.Instance.CollDownloadedFileHash.Add(fileName, hashKey);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is only logged; startup goes on without the hash map being complete.
                Log.Summary.LogInformation("Exception while checking hash of already downloaded packages. {0}", exception.Message);
            }
        }
        #endregion Helper methods
    }
}
