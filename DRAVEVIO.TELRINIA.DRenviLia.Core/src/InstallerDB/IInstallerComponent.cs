using System;
using DRAVEVIO.TELRINIA.DRenviLia.Core;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    public enum ComponentType
    {
        Unspecified,
        CodesysPackage,
        Setup,
        FileList
    }

    public interface IInstallerComponent
    {
        /// <summary>
        /// Type of component.
        /// </summary>
        ComponentType Type { get; }

        /// <summary>
        /// Description file path
        /// </summary>
        string DescriptionFilePath { get; set; }

        /// <summary>
        /// Name of component.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Version of component.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Id of component.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Description about the component
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Name of the downloadable component
        /// </summary>
        string DownloadComponentName { get; }

        /// <summary>
        /// Link of the downloadable component
        /// </summary>
        string DownloadComponentLink { get; }

        /// <summary>
        /// Hash key of the downloadable component
        /// </summary>
        string DownloadComponentHashKey { get; }

        /// <summary>
        /// Size of the downloadable component
        /// </summary>
        long DownloadComponentSize { get; }

        /// <summary>
        /// Size of the installed component
        /// </summary>
        long InstallationSize { get; }

        /// <summary>
        /// Install key of the downloadable component
        /// </summary>
        string InstallKey { get; }

        /// <summary>
        /// Installs component.
        /// </summary>
        InstallStatus Install();

        /// <summary>
        /// Uninstalls component.
        /// </summary>
        InstallStatus Uninstall();

        /// <summary>
        /// Rollbacks component.
        /// </summary>
        InstallStatus Rollback();

        /// <summary>
        /// Performs the component repair
        /// </summary>
        InstallStatus Repair();

        /// <summary>
        /// Detailed status message of the last action performed.
        /// </summary>
        string StatusMessage { get; set; }

        /// <summary>
        /// Component Install status
        /// </summary>
        InstallStatus CompInstallStatus { get; }

        /// <summary>
        /// Installed version of the component
        /// </summary>
        string CompInstalledVersion { get; }
    }

    /// <summary>
    /// Adds the package manager profile for components installed into a specific profile.
    /// </summary>
    public interface IInstallerComponent2 : IInstallerComponent
    {
        /// <summary>
        /// Profile name for component.
        /// </summary>
        string Profile { get; }
    }
}
