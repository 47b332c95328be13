using System;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Automation Builder version checker definition.
    /// </summary>
    public interface IVersionChecker
    {
        /// <summary>
        /// Gets the Automation Builder version the installer is compatible with.
        /// </summary>
        string GetDriveApplicationBuilderVersion { get; }

        /// <summary>
        /// Gets the Automation Builder version including revision the installer is compatible with.
        /// </summary>
        string GetDriveApplicationBuilderVersionWithRevision { get; }

        /// <summary>
        /// Gets the Automation Builder release label the installer is compatible with.
        /// </summary>
        string GetDriveApplicationBuilderReleaseLabel { get; }

        /// <summary>
        /// Creates the component information of a component checked by its install check id and version.
        /// </summary>
        IComponentInfo CreateComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, string compName, string compDesc, ComponentType typeOfComp);

        /// <summary>
        /// Creates the component information of a component checked by its key files.
        /// </summary>
        IComponentInfo CreateComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp);

        /// <summary>
        /// Checks a component to see if it is installed on the local machine.
        /// </summary>
        /// <param name="compInfo">The component to check.</param>
        /// <returns>The result of the check.</returns>
        IComponentResult CheckIfComponentInstalled(IComponentInfo compInfo);

        /// <summary>
        /// Checks a component to see if it is installed on the local machine.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="compDescVersion">The component version.</param>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        /// <param name="exact">Whether the version must match exactly.</param>
        /// <returns>The result of the check.</returns>
        IComponentResult CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact = false);

        /// <summary>
        /// Gets the installed component list.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        IList<IComponentInstallData> GetInstalledComponentLst(string abVersionDescFile);

        /// <summary>
        /// Gets a list of inconsistent software components installed.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        /// <param name="abProductInfo">The ab product information.</param>
        IList<IInConsistentComponent> GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo);

        /// <summary>
        /// Gets the newest component version installed.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        IList<IComponentInstallData> GetNewestComponentsVersionInstalled(string abVersionDescFile);

        /// <summary>
        /// Gets the latest ab version components installed.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        IList<IComponentInstallData> GetLatestABVersionComponentsInstalled(string abVersionDescFile);

        /// <summary>
        /// Gets the latest baseline version components installed.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        IList<IComponentInstallData> GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile);

        /// <summary>
        /// Gets the release version of AB from the AB version description file.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        string GetDriveApplicationBuilderLatestReleasedVersion(string abVersionDescFile);

        /// <summary>
        /// Gets the component XML object.
        /// </summary>
        /// <param name="id">The specified Id.</param>
        /// <param name="version">The specified Version.</param>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        IList<IComponentXmlObject> GetComponentXmlObject(string id, string version, string abVersionDescFile);

        /// <summary>
        /// Sets the current log file filepath for version checking debug purposes.
        /// </summary>
        /// <param name="logFilePath">The log file filepath.</param>
        void SetLogFileToPath(string logFilePath);

        /// <summary>
        /// Gets the component description.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        string GetComponentDescription(string compDescId, string abVersionDescFile);

        /// <summary>
        /// Gets the name of the component against an Id from the AB version file.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        string GetComponentName(string compDescId, string abVersionDescFile);
    }

    /// <summary>
    /// Extended version checker definition.
    /// </summary>
    public interface IVersionChecker1 : IVersionChecker
    {
        /// <summary>
        /// Gets the installed component list for a customer package scope.
        /// </summary>
        /// <param name="abVersionDescFile">The ab version description file.</param>
        /// <param name="customerPkgScope">The customer package scope.</param>
        IList<IComponentInstallData> GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope);
    }
}
