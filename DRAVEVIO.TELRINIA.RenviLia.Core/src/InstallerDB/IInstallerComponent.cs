/*
 * Declares the contract for an installable component. It exposes identity, download metadata, size
 * figures, and verification state that callers can set. It also offers install, uninstall,
 * rollback and repair operations, each reporting an InstallStatus. IInstallerComponent2 extends
 * that contract with a profile name.
 */
using System;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;		

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    public interface IInstallerComponent
    {
        ComponentType Type { get; }
		string DescriptionFilePath { get; set; }
        string Name { get; }
        string EnglishName { get; }
        string Version { get; }
        Guid Id { get; }
        string Description { get; }
        string DownloadComponentName { get; }
        string DownloadComponentLink { get; }
        string DownloadComponentHashKey { get; }
        long DownloadComponentSize { get; }
        bool IsFileExistInDisc { get; set; }
        VerifySignResult SignatureCheckResult { get; set; }
        long InstallationSize { get; }
        string InstallKey { get; }
        /// <summary>
        /// dependentCompName is optional and defaults to null, so callers may call Install() with
        /// no argument.
        /// </summary>
        InstallStatus Install(string dependentCompName = null);
        InstallStatus Uninstall();
        InstallStatus Rollback();
        InstallStatus Repair();
        string StatusMessage { get; set; }
        InstallStatus CompInstallStatus { get; }
        IComponentResult ComponentInstalledResult { get; set; }
        string CompInstalledVersion { get; }
        bool IsOfflineOnly { get; set; }

        bool IsInstallationKeyFilesPresent();
    }

    /// <summary>
    /// Any IInstallerComponent2 can be passed where IInstallerComponent is expected.
    /// </summary>
    public interface IInstallerComponent2 : IInstallerComponent
    {
        string Profile { get; }
    }
}
