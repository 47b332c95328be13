using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// The install operations the singleton InstallerEngine carries out.
    /// </summary>
    public interface IInstallerEngine
    {
        /// <summary>
        /// Wrraper method to install the Component.
        /// </summary>
        InstallStatus InstallComponent(IInstallerComponent component);

        /// <summary>
        /// Wrraper method to uninstall the Component.
        /// </summary>
        InstallStatus UninstallComponent(IInstallerComponent component);

        /// <summary>
        /// cleanup method to uninstall the ProductComponent.
        /// </summary>
        InstallStatus UninstallComponent(string installCheckId, string installCheckVersion, ComponentType componentType);

        /// <summary>
        /// Wrraper method to rollback installation the Component.
        /// </summary>
        InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent);

        /// <summary>
        /// api to get the Installed Drive Applicationp Builder version.
        /// </summary>
        string DriveApplicationBuilderVersion { get; }
    }
}
