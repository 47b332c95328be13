/*
 * Keeps one lazily created engine that reads the builder version once, when it is built, from the
 * installer data manager's version checker. Install and uninstall of component objects are passed
 * straight to the component. Uninstall by identifier starts an external program chosen by
 * component type, waits for it, and treats exit code zero as success. Rollback chains the two
 * component calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerEngine
{
    public class InstallerEngine : IInstallerEngine
    {
        /// <summary>
        /// Set on the first read of Instance and returned unchanged by every later read.
        /// </summary>
        private static InstallerEngine instance;
        private String automationBuilderVersion;

        /// <summary>
        /// Private, so engines come only from Instance; the version is read once here, so
        /// AutomationBuilderVersion keeps that first value for the life of the process.
        /// </summary>
        private InstallerEngine()
        {
            try
            {
                IVersionChecker1 InstallerVersionChkr;
                InstallerVersionChkr = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
                automationBuilderVersion = InstallerVersionChkr.GetAutomationBuilderVersion;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

   
        public String AutomationBuilderVersion { get { return automationBuilderVersion; } }
       

        public static InstallerEngine Instance
        {
            get
            { 
                // If the constructor throws, the assignment never happens and instance stays null,
                // so the next read of Instance tries to build the engine again.
                if (instance == null)
                {
                    instance = new InstallerEngine();
                }
                return instance;                
            }
        }

        /// <summary>
        /// Install Component - Call the install on InstallerComponent
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public InstallStatus InstallComponent(IInstallerComponent component)
        {
            // The status is whatever the component reports; the engine adds no checks of its own.
            return component.Install();
            
        }

        /// <summary>
        /// Uninstall Component - Call Uninstall on Instaler Component
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public InstallStatus UninstallComponent(IInstallerComponent component)
        {
            return component.Uninstall();
        }

        /// <summary>
        /// Uninstall component
        /// </summary>
        /// <param name="installCheckId"></param>
        /// <param name="installCheckVersion"></param>
        /// <param name="componentType"></param>
        /// <returns></returns>
        public InstallStatus UninstallComponent(String installCheckId, String installCheckVersion, ComponentType componentType)
        {
            // Each branch builds one command line from the id and version and maps the exit code
            // to a status. Component types not handled below fall through to Unknown.
            if (componentType == ComponentType.CodesysPackage) // Package Manager specific
            {
                int returnVal = 0;
                ProcessStartInfo startInfo;
                String profilePath =string.Empty;
                String culture = string.Empty;
                // StripQuotes drops every double quote from the id and version, so a version given
                // as "3.5" with id MyPkg produces --uninstall "MyPkg,3.5".
                startInfo = new ProcessStartInfo("PackageManager");
                //PackageManager.exe --Profile "Profile Path" --uninstall "Package, version string" -nogui
                startInfo.Arguments = "--profile \"" + profilePath + "\" " + "--culture \"" + culture + "\" " + "--uninstall \"" + StripQuotes(installCheckId) + "," + StripQuotes(installCheckVersion) + "\"";
                startInfo.CreateNoWindow = true;
                Process process = Process.Start(startInfo);
                // The wait for the package manager is capped at 10000 ms (10 seconds); a process
                // still running then counts as a failed uninstall.
                bool exited = process.WaitForExit(10000);
                // ExitCode is read only after the process has exited, because reading it while the
                // process is still running throws.
                if (exited)
                {
                    returnVal = process.ExitCode;
                }
                process.Close();

                // Both checks are needed: after a timeout returnVal keeps its initial 0, so
                // testing the exit code alone would report success.
                if (exited && returnVal == 0)
                {
                    return InstallStatus.UninstallationSuccess;
                }
                else
                {
                    return InstallStatus.UninstallationFail;
                }
            }
            else if (componentType == ComponentType.Setup)
            {
                //MSIEXEC.exe /X {ProductCode}
                ProcessStartInfo startInfo = new ProcessStartInfo("msiexec");
                // The product code is placed in one quoted argument; with its quotes stripped, it
                // cannot end that argument early.
                startInfo.Arguments = "/X \"" + StripQuotes(installCheckId) + "\"";
                startInfo.CreateNoWindow = true;
                Process process = Process.Start(startInfo);
                // Unlike the package manager branch, this wait has no time limit, so the call
                // blocks until msiexec exits.
                process.WaitForExit();
                Int32 returnVal = process.ExitCode;
                process.Close();
                // Any nonzero exit code, whatever its meaning, is reported as UninstallationFail.
                if (returnVal == 0)
                {
                    return InstallStatus.UninstallationSuccess;
                }
                else
                {
                    return InstallStatus.UninstallationFail;
                }
            }
            else if (componentType == ComponentType.FileList)
            {
                // A file list uninstall throws instead of returning a status, so callers must
                // catch this case.
                throw new NotSupportedException();
            }
            return InstallStatus.Unknown;
        }

        /// <summary>
        /// Rollback Component
        /// </summary>
        /// <param name="newComponent"></param>
        /// <param name="originalComponent"></param>
        /// <returns></returns>
        public InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent)
        {
            //Uninstall new component
            InstallStatus uninstallStatus = UninstallComponent(newComponent);
            //Install originally installed component
            InstallStatus reinstallStatus = InstallComponent(originalComponent);
            // The new component is uninstalled before the original is reinstalled. The rollback
            // succeeds only when both steps succeed.
            return uninstallStatus == InstallStatus.UninstallationSuccess && (reinstallStatus == InstallStatus.InstallationSuccess || reinstallStatus == InstallStatus.InstallationSuccessRebootRequired
                || reinstallStatus == InstallStatus.InstallationSuccessRebootInitiated || reinstallStatus == InstallStatus.AlreadyInstalled) ? InstallStatus.RollbackSuccess : InstallStatus.RollbackFailed;
        }

        private static String StripQuotes(String value)
        {
            // A null value becomes the empty string, so a null id produces an empty quoted
            // argument instead of a NullReferenceException.
            return value == null ? string.Empty : value.Replace("\"", string.Empty);
        }
    }
}
