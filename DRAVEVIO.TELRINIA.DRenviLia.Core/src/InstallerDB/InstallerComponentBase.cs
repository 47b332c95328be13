/*
 * Gets a component's dependencies ready before it installs. Dependent components are resolved and
 * installed first, then registry prerequisites and required files are checked, and the first
 * failure comes back as an InstallStatusInfo with a status and a message. How components are
 * resolved depends on InstallerDataMgr.Instance.InstallationMode. Install and Maintenance look in
 * the package description cache, then the distributed component list, then InstallerDataMgr.
 * Update first asks the version checker whether a matching or allowed alternate version is already
 * installed. Resolved components build up in an instance list field that is created once and never
 * cleared here, so entries from earlier calls on the same instance are walked again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DAB_VersionChecker = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using System.IO;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Base type whose single public method runs the dependency checks for a component, keeping
    /// resolved dependencies in an instance field between calls.
    /// </summary>
    public class InstallerComponentBase 
    {
        /// <summary>
        /// Created lazily by GetDependencyComponentsAndInstall and only appended to, so it grows
        /// across calls on the same instance.
        /// </summary>
        IList<IInstallerComponent> lstDependentComponents;

        public InstallerComponentBase()
        {
        }
        /// <summary>
        /// Installs the dependencies and checks if already installed.
        /// </summary>
        /// <returns>
        /// the status of the dependency check and installation
        /// </returns>
        public InstallStatusInfo CheckDependenciesAndInstall(DAB_VersionChecker.InstallerDB.Dependency dependency)
        {
            // When dependency is null, or all its parts are null, this instance is returned as
            // built, with no check made.
            InstallStatusInfo installStatusInfo = new InstallStatusInfo();
            if (dependency != null)
            {
                if (dependency.Component != null)
                {
                    Log.Detailed.LogInformation("Getting Dependency components and checks if installed, else installs ...");
                    // Replaces the local result, so on success the status from the component step
                    // is what later steps build on and return.
                    installStatusInfo = GetDependencyComponentsAndInstall(dependency.Component);
                    // Only DependencyInstallationFail stops here; any other status from the
                    // component step lets the prerequisite and file checks run.
                    if (installStatusInfo.InstallationStatus == InstallStatus.DependencyInstallationFail) return installStatusInfo;
                }
                if (dependency.Prerequisite != null)
                {
                    foreach (DAB_VersionChecker.InstallerDB.Prerequisite prerequisite in dependency.Prerequisite)
                    {
                        if (prerequisite != null)
                        {
                            // The first missing prerequisite ends the method, so later
                            // prerequisites and all dependent files go unchecked.
                            if (!InstallerModelHelper.FindPrerequisite(prerequisite))
                            {
                                installStatusInfo.ErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", prerequisite.Name);
                                Log.Detailed.LogCriticalWithoutException(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", prerequisite.Name));
                                installStatusInfo.InstallationStatus = InstallStatus.PrerequisiteNotInstalled;
                                return installStatusInfo;
                            }
                        }
                    }
                }
                if (dependency.File != null)
                {
                    foreach (DAB_VersionChecker.InstallerDB.File file in dependency.File)
                    {
                        if (file != null)
                        {
                            // The path is Folder joined with Name, for example Folder "C:\Tools"
                            // and Name "a.dll" give "C:\Tools\a.dll". Only existence is tested,
                            // not version or content.
                            if (!System.IO.File.Exists(System.IO.Path.Combine(file.Folder, file.Name)))
                            {
                                installStatusInfo.ErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name);
                                Log.Detailed.LogCriticalWithoutException(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name));
                                installStatusInfo.InstallationStatus = InstallStatus.FilesInstallationFail;
                                return installStatusInfo;
                            }
                        }
                    }
                }
            }
            return installStatusInfo;
        }

        /// <summary>
        /// Works in two passes: every entry is resolved into lstDependentComponents first, and
        /// installing starts only once all of them resolve. One failed lookup therefore means
        /// nothing is installed.
        /// </summary>
        private InstallStatusInfo GetDependencyComponentsAndInstall(DAB_VersionChecker.InstallerDB.Component[] dependentComponents)
        {
            InstallStatusInfo installStatusInfo = new InstallStatusInfo();

            // Lazy creation of the shared list; it is not reset, so components added by a previous
            // call stay queued.
            if (lstDependentComponents == null)
            {
                lstDependentComponents = new List<IInstallerComponent>();
            }
            IInstallerComponent component;
            // First get the dependency components from the xml
            foreach (DAB_VersionChecker.InstallerDB.Component depComp in dependentComponents)
            {
                // Check if the component is in SetupComponents, only then it can be a valid component.
                if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Install || InstallerDataMgr.Instance.InstallationMode == InstallMode.Maintenance)
                {
                    // new Guid throws FormatException when ID is not in a GUID format, and nothing
                    // here catches it. The cached component document is tried first, then the list
                    // of all distributed components.
                    component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(depComp.ID), depComp.Version, depComp.Exact);
                    if (component == null)
                        component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(depComp.ID), depComp.Version, depComp.Exact);
                    if (component != null)
                    {
                        lstDependentComponents.Add(component);
                    }
                    else
                    {
                        // Last fallback in Install and Maintenance modes; it takes the raw string
                        // ID rather than a Guid.
                        component = InstallerDataMgr.Instance.GetComponentDescriptionFromId(depComp.ID, depComp.Version, depComp.Exact);
                        if (component != null)
                        {                        
                            lstDependentComponents.Add(component);
                        }
                        else
                        {
                            // ID and Version are trimmed for the message, so a null ID or Version
                            // would throw here instead of reporting.
                            installStatusInfo.ErrorMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture,
                                "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", depComp.Name, depComp.ID.Trim(), depComp.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(String.Format(System.Globalization.CultureInfo.CurrentUICulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} " , depComp.Name, depComp.ID.Trim(), depComp.Version.Trim()));
                            installStatusInfo.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return installStatusInfo;
                        }
                    }

                }
                else if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Update)
                {
                    bool isAlreadyInstalled = false;
                    // Trimmed ID and version are checked against the file at
                    // DABVersionDescriptionFilePath, honouring the Exact flag.
                    DAB_VersionChecker.IComponentResult result = InstallerDataMgr.Instance.InstallerVersionChkrInstance.CheckIfComponentInstalled(depComp.ID.Trim(),
                                                            depComp.Version.Trim(),
                                                            InstallerDataMgr.Instance.DABVersionDescriptionFilePath,
                                                            depComp.Exact);
                    // Added check for Allowder dependent versions.
                    if (result != null)
                    {
                        // Only VersionMatched or AllowedAlternateVersion count as installed; a
                        // null result or any other status makes the component be looked up and
                        // queued.
                        if (result.CompInstallStatus == DAB_VersionChecker.ComponentInstalledStatus.VersionMatched ||
                                result.CompInstallStatus == DAB_VersionChecker.ComponentInstalledStatus.AllowedAlternateVersion)
                        {
                            Log.Detailed.LogInformation(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                "Already Installed dependent component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}",
                                depComp.Name, depComp.ID, depComp.Version, result.GetCompInstallData.CompInstalledProductKey, result.GetCompInstallData.CompInstalledProductVersion));
                            isAlreadyInstalled = true;
                        }
                    }
                    // Unlike Install mode, Update mode has no InstallerDataMgr fallback: only the
                    // two cache lookups are tried.
                    if (isAlreadyInstalled == false)
                    {
                        // getting component information from the package description xml , this doesnot download any packages and creates the component document .
                        component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(depComp.ID), depComp.Version, depComp.Exact);
                        if (component == null)
                            component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(depComp.ID), depComp.Version, depComp.Exact);
                        if (component != null)
                        {
                            lstDependentComponents.Add(component);
                        }
                        else
                        {
                            installStatusInfo.ErrorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", depComp.Name, depComp.ID.Trim(), depComp.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} " , depComp.Name, depComp.ID.Trim(), depComp.Version.Trim()));
                            installStatusInfo.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return installStatusInfo;
                        }
                    }
                }
                else
                {
                    // Any mode other than Install, Maintenance or Update fails the whole call on
                    // the first entry, before anything is installed.
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    installStatusInfo.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return installStatusInfo;
                }
            }

            // Now install the dependent components
            foreach (IInstallerComponent depComp in lstDependentComponents)
            {
                // Matching is on the exact simple runtime type name, so only these three types are
                // read. Any other type, including a subclass with another name, gets
                // InstallStatus.None. This status is read before Install is called.
                installStatusInfo.InstallationStatus  = depComp.GetType().Name == "SetupComponentDocument" ? ((SetupComponentDocument)depComp).CompInstallStatus : 
															depComp.GetType().Name == "CodesysPackageComponentDocument" ? ((CodesysPackageComponentDocument)depComp).CompInstallStatus :
															depComp.GetType().Name == "FileComponentDocument" ? ((FileComponentDocument)depComp).CompInstallStatus : InstallStatus.None;
                // A component already marked InstallationFail, stopped earlier by the user or
                // system, cancels the rest without calling Install on it.
                if (installStatusInfo.InstallationStatus == InstallStatus.InstallationFail)
                {
                    Log.Detailed.LogCriticalWithoutException(String.Format(System.Globalization.CultureInfo.CurrentUICulture, "\t Dependency component '{0}' Id: {1} was stopped by the User or System. So Cancelling the Current Component installation.", depComp.Name, depComp.Id));
                    installStatusInfo.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return installStatusInfo;
                }
                // Each Install call runs in turn; components installed before a later failure are
                // not undone here.
                InstallStatus installStatus = depComp.Install();
                switch (installStatus)
                {
                    // InstallationSuccess and AlreadyInstalled both count as success; every other
                    // returned status ends the method with DependencyInstallationFail.
                    case InstallStatus.InstallationSuccess:
                    case InstallStatus.AlreadyInstalled:
                        break;
                    default:
                        installStatusInfo.ErrorMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture, "Failed to install dependency component '{0}' Id: {1}", depComp.Name, depComp.Id);
                        Log.Detailed.LogCriticalWithoutException(String.Format(System.Globalization.CultureInfo.CurrentUICulture, "\t Failed to install dependency component '{0}' Id: {1}", depComp.Name, depComp.Id));
                        installStatusInfo.InstallationStatus = InstallStatus.DependencyInstallationFail;
                        return installStatusInfo;
                }

            }
            // On success the status holds the last component's pre-install CompInstallStatus from
            // the ternary above, not its Install result. With an empty list it keeps the default
            // from construction.
            return installStatusInfo;
        }
    }
}
