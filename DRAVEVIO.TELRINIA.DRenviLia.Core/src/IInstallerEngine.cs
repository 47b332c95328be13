/*
 * Defines the engine that installs, uninstalls and rolls back installer components, each call
 * reporting an InstallStatus; uninstall can target either a component object or a check id,
 * version and component type.
 */
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    /// <summary>
    /// Interface for Installer Engine
    /// </summary>
    public interface IInstallerEngine
    {
        string DriveApplicationBuilderVersion
        {
            get;
        }

        InstallStatus InstallComponent(IInstallerComponent component);

        InstallStatus UninstallComponent(IInstallerComponent component);

        InstallStatus UninstallComponent(string installCheckId, string installCheckVersion, ComponentType componentType);

        InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent);
    }
}
