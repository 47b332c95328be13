using System;
using System.Diagnostics;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using ComponentType = DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.ComponentType;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerEngine
{
    /// <summary>
    /// A lazily created singleton. Its creation is not thread-safe.
    /// </summary>
    public class InstallerEngine : IInstallerEngine
    {
        string driveApplicationBuilderVersion;
        private InstallerEngine()
        {
            try
            {
                var versionCheckerInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
                // The installed builder version is read once, when the singleton is created, and
                // is not refreshed afterwards.
                driveApplicationBuilderVersion = versionCheckerInstance.GetDriveApplicationBuilderVersion;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string DriveApplicationBuilderVersion { get { return driveApplicationBuilderVersion; } }

        /// <summary>
        /// Singleton Instance
        /// </summary>
        private static InstallerEngine instance;
        public static InstallerEngine Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InstallerEngine();
                }
                return instance;
            }
        }

        /// <summary>
        /// Wrraper method to install the Component.
        /// </summary>
        /// <param name="component">Component instance to install</param>
        /// <returns>Status</returns>
        public InstallStatus InstallComponent(IInstallerComponent component)
        {
            return component.Install();
        }

        /// <summary>
        /// Wrraper method to uninstall the Component.
        /// </summary>
        /// <param name="component">Component instance to uninstall</param>
        /// <returns>Status</returns>
        public InstallStatus UninstallComponent(IInstallerComponent component)
        {
            return component.Uninstall();
        }

        /// <summary>
        /// cleanup method to uninstall the ProductComponent.
        /// </summary>
        /// <param name="installCheckId">Install check id of the component to uninstall</param>
        /// <param name="installCheckVersion">Install check version of the component to uninstall</param>
        /// <param name="componentType">Type of the component to uninstall</param>
        /// <returns>Status</returns>
        public InstallStatus UninstallComponent(string installCheckId, string installCheckVersion, ComponentType componentType)
        {
            // The version argument is not used by any branch.
            if (componentType == ComponentType.CodesysPackage)
            {
                // For unistall component package using CodeSys package manager
                int pkgUninstallRetCode = 0;
                string installLocationPath = "";
                string description = "";
                string name = "";
                string culture = "";
                                
                
               
                // Set Process properties
                ProcessStartInfo procStartInfo = new ProcessStartInfo("PackageManager");
                // The profile, culture, name and description are all passed as empty values.
                procStartInfo.Arguments = $@"--profile ""{installLocationPath}"" --culture ""{culture}"" --uninstall ""{name},{description}""";
                procStartInfo.CreateNoWindow = true;

                // Stat uninstallation
                Process process = Process.Start(procStartInfo);
                // The wait is capped at 10 seconds. A process still running when that wait
                // ends is reported as a failed uninstall.
                if (!process.WaitForExit(10000))
                {
                    process.Close();
                    return InstallStatus.UninstallationFail;
                }
                pkgUninstallRetCode = process.ExitCode;
                process.Close();

                if (pkgUninstallRetCode == 0)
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
                // Start msiexec to uninstall the package.
                Process process = Process.Start(new ProcessStartInfo("msiexec") { Arguments = $"/X \"{installCheckId?.Replace("\"", string.Empty)}\"", CreateNoWindow = true });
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
                // File lists cannot be uninstalled through this overload.
                throw new NotSupportedException();
            }
            else
            {
                // Unspecified component types fall back to Unknown.
                return InstallStatus.Unknown;
            }
        }

        /// <summary>
        /// Wrraper method to rollback installation the Component.
        /// </summary>
        /// <param name="newComponent">New component instance to rollback</param>
        /// <param name="originalComponent">Original Component instance to rollback</param>
        /// <returns>Status</returns>
        public InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent)
        {
            InstallStatus uninstallStatus = UninstallComponent(newComponent);
            InstallStatus reinstallStatus = InstallComponent(originalComponent);
            return uninstallStatus == InstallStatus.UninstallationSuccess && (reinstallStatus == InstallStatus.InstallationSuccess || reinstallStatus == InstallStatus.InstallationSuccessRebootRequired
                || reinstallStatus == InstallStatus.InstallationSuccessRebootInitiated || reinstallStatus == InstallStatus.AlreadyInstalled) ? InstallStatus.RollbackSuccess : InstallStatus.RollbackFailed;
        }

    }
}
