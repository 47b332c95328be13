using System;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Describes a downloadable, installable unit: its identity, its download metadata, and its
    /// lifecycle operations.
    /// </summary>
    public interface IInstallerComponent
    {
        /// <summary>
        /// Type of component. enum ComponentType
        /// </summary>
        ComponentType Type { get; }

        /// <summary>
        /// File path where component description is present.
        /// </summary>
        string DescriptionFilePath { set; get; }

        /// <summary>
        /// Name of the component.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Version of the component.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// GUID of the component.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Description of the component. Mainly used in case of CodeSys Component.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// File name of the component to be downloaded.
        /// </summary>
        string DownloadComponentName { get; }

        /// <summary>
        /// Download link to fetch the component.
        /// </summary>
        string DownloadComponentLink { get; }

        /// <summary>
        /// Hashkey of the download component.
        /// </summary>
        string DownloadComponentHashKey { get; }

        /// <summary>
        /// Download component size
        /// </summary>
        Int64 DownloadComponentSize { get; }

        /// <summary>
        ///Required installation size
        /// </summary>
        Int64 InstallationSize { get; }

        /// <summary>
        /// The key which validates the installation of the component.
        /// Eg: CodeSys Id for CodeSys Component, Products's Guid for Setup
        /// </summary>
        string InstallKey { get; }

        /// <summary>
        /// Method to Install the component.
        /// </summary>
        /// <returns>Status</returns>
        InstallStatus Install();

        /// <summary>
        /// Method to Uninstall the component.
        /// </summary>
        /// <returns>Status</returns>
        InstallStatus Uninstall();

        /// <summary>
        /// Method to Rollback the component.
        /// </summary>
        /// <returns>Status</returns>
        InstallStatus Rollback();

        /// <summary>
        /// Method to Repair the component.
        /// </summary>
        /// <returns>Status</returns>
        InstallStatus Repair();

        /// <summary>
        /// Information of Warning/Error messages from Component Installation
        /// </summary>
        string StatusMessage { get; set; }

        /// <summary>
        /// current Install status of the component.
        /// </summary>
        InstallStatus CompInstallStatus { get; }

        /// <summary>
        /// Installed version from previous version description file.
        /// </summary>
        string CompInstalledVersion { get; }
        
    }

    /// <summary>
    /// Adds the target profile for components that are installed into a specific profile folder.
    /// </summary>
    public interface IInstallerComponent2 : IInstallerComponent
    {
        /// <summary>
        /// Full path of the selected target profile folder.
        /// </summary>
        string Profile { get; }
    }
}
