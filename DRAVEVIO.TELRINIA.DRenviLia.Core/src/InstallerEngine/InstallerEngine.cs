/*
 * Runs install, uninstall and rollback of software components through one shared engine instance,
 * which reads a builder version from the installer data manager's version checker when it is
 * created. The calls that take a component delegate to that component's own Install and Uninstall,
 * and rollback chains the two. The uninstall by id instead starts an external process chosen by
 * component type. It maps that process's exit code to an InstallStatus, with 0 meaning success.
 */
using System;
using System.Diagnostics;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerStatusReport;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerEngine
{
    /// <summary>
    /// Installer engine : Currently supports installation of software components
    /// which are available in the 
    /// configured database
    /// </summary>
    public class InstallerEngine : IInstallerEngine
    {
        #region Data Members

        //Singleton instance of the Install Engine
        private static InstallerEngine instance;

        /// <summary>
        /// Set once in the constructor and never changed afterwards; callers read it through
        /// DriveApplicationBuilderVersion.
        /// </summary>
        private string driveApplicationBuilderVersion;

        #endregion

        #region Constructor
        /// <summary>
        /// Private, so instances come only from Instance. The checker is cast from IVersionChecker1
        /// to IVersionChecker to reach the version property. Any exception from the lookup or the
        /// cast propagates out of Instance and leaves instance null, so the next access tries
        /// again.
        /// </summary>
        private InstallerEngine()
        {
            try
            {
                DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.IVersionChecker1 versionChkr = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
                driveApplicationBuilderVersion = ((DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.IVersionChecker)versionChkr).GetDriveApplicationBuilderVersion;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Properties

        public string DriveApplicationBuilderVersion
        {
            get { return driveApplicationBuilderVersion; }
        }

        /// <summary>
        /// Instance of the singleton class
        /// </summary>
        public static InstallerEngine Instance
        {
            get
            {
                // Builds the engine on first access and returns that same object on every later
                // access.
                return instance ?? (instance = new InstallerEngine());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the status of the executed command
        /// </summary>
        public InstallStatus InstallComponent(IInstallerComponent component)
        {
            // The status comes entirely from the component; the engine adds no checks of its own.
            return component.Install();
        }

        public InstallStatus UninstallComponent(IInstallerComponent component)
        {
            return component.Uninstall();
        }

        public InstallStatus UninstallComponent(string installCheckId, string installCheckVersion, ComponentType componentType)
        {
            if (componentType == ComponentType.CodesysPackage)
            {
                int exitCode = 0;
                string systemName = "";
                string vendorName = "";
                string profileDir = "";
                string cultureText = "";
                // The command line takes the form --profile "…" --culture "…" --uninstall
                // "system,vendor", built from the four local strings.
                ProcessStartInfo procStartInfo = new ProcessStartInfo("PackageManager");
                procStartInfo.Arguments = "--profile \"" + profileDir + "\" --culture \"" + cultureText + "\" --uninstall \"" + systemName + "," + vendorName + "\"";
                procStartInfo.CreateNoWindow = true;
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(procStartInfo);
                // Waits at most 10000 ms. On timeout the handle is closed and failure is reported
                // without reading ExitCode, which throws while the process is still running.
                if (!process.WaitForExit(10000))
                {
                    process.Close();
                    return InstallStatus.UninstallationFail;
                }
                exitCode = process.ExitCode;
                process.Close();
                if (exitCode == 0)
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
                // msiexec /X removes the Windows Installer product named by installCheckId. Unlike
                // the package branch, this wait has no time limit.
                ProcessStartInfo procStartInfo = new ProcessStartInfo("msiexec");
                procStartInfo.Arguments = "/X " + QuoteArgument(installCheckId);
                procStartInfo.CreateNoWindow = true;
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(procStartInfo);
                process.WaitForExit();
                int exitCode = process.ExitCode;
                process.Close();
                if (exitCode == 0)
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
                // This type has no uninstall by id here and throws instead of returning a status.
                throw new NotSupportedException();
            }
            else
            {
                // Any other component type yields Unknown without starting a process.
                return InstallStatus.Unknown;
            }
        }

        public InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent)
        {
            // Uninstalls the new component before reinstalling the original. The rollback
            // succeeds only when both steps succeed.
            InstallStatus uninstallStatus = UninstallComponent(newComponent);

            InstallStatus reinstallStatus = InstallComponent(originalComponent);
            // The reinstall runs whatever the uninstall returned. For example,
            // UninstallationSuccess followed by AlreadyInstalled gives RollbackSuccess, while
            // UninstallationFail gives RollbackFailed even when the reinstall succeeds.
            return uninstallStatus == InstallStatus.UninstallationSuccess && (reinstallStatus == InstallStatus.InstallationSuccess || reinstallStatus == InstallStatus.InstallationSuccessRebootRequired
                || reinstallStatus == InstallStatus.InstallationSuccessRebootInitiated || reinstallStatus == InstallStatus.AlreadyInstalled) ? InstallStatus.RollbackSuccess : InstallStatus.RollbackFailed;
        }

        private static string QuoteArgument(string value)
        {
            // Removes embedded double quotes and wraps the result in quotes so it stays one
            // argument, and null becomes an empty quoted pair. For example, ab"c becomes "abc".
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
        }

        #endregion
    }
}
