/*
 * Declares the operations an installer engine exposes: installing a component, uninstalling either
 * a component object or one named by check id, version and type, rolling back from a new component
 * to an original, and reporting a version string.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities.Logging;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;

namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    public interface IInstallerEngine
    {
        InstallStatus InstallComponent(IInstallerComponent component);

        InstallStatus UninstallComponent(IInstallerComponent component);

        InstallStatus UninstallComponent(string installCheckId,
                                         string installCheckVersion,
                                         ComponentType componentType);

        InstallStatus RollbackComponent(IInstallerComponent newComponent, IInstallerComponent originalComponent);

        string AutomationBuilderVersion { get;}
    }
}
