/*
 * Checks a dependency before an install goes ahead. First it finds and installs the dependency's
 * components. Then it requires each listed prerequisite registry key and each dependent file to
 * exist, and stops at the first failure with a status and an error message. How components are
 * looked up depends on the shared installer mode in InstallerDataMgr: Install and Maintenance
 * search the package description caches and then the installer data manager, while Update first
 * asks the version checker and skips components that are already installed. Found components go
 * into a list field that is created once and never cleared, so entries from earlier calls on the
 * same instance stay in it and are visited again.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
    using DRAVEVIO.TELRINIA.RenviLia.Utilities;

    /// <summary>
    /// Defines the <see cref="InstallerComponentBase" />
    /// </summary>
    public class InstallerComponentBase
    {
        #region FIELDS
        /// <summary>
        /// Defines the lstDependentComponents
        /// </summary>
        private IList<IInstallerComponent> lstDependentComponents;
        #endregion FIELDS

        #region METHODS
        /// <summary>
        /// The CheckDependenciesAndInstall
        /// </summary>
        /// <param name="dependency">The dependency<see cref="Dependency"/></param>
        /// <returns>The <see cref="InstallStatusInfo"/></returns>
        public InstallStatusInfo CheckDependenciesAndInstall(Dependency dependency)
        {
            // A null dependency, or one with no components, prerequisites or files, returns this
            // default status unchanged.
            InstallStatusInfo installStatusInfo = new InstallStatusInfo();
            if (dependency != null)
            {
                if (dependency.Component != null)
                {
                    Log.Detailed.LogInformation($"Getting Dependency components and checks if installed, else installs ...");
                    //installs the dependency components
                    installStatusInfo = GetDependencyComponentsAndInstall(dependency.Component);

                    // Only DependencyInstallationFail stops the check here. With any other status,
                    // the prerequisite and file checks still run on the same object, and its
                    // status stands unless one of those checks overwrites it.
                    if (installStatusInfo.InstallationStatus == InstallStatus.DependencyInstallationFail)
                    {
                        return installStatusInfo;
                    }
                }

                if (dependency.Prerequisite != null)
                {
                    // Prerequisites are checked in list order and null entries are skipped. The
                    // first key that cannot be opened ends the check with
                    // PrerequisiteNotInstalled, and later prerequisites and all files go
                    // unchecked.
                    foreach (Prerequisite pre in dependency.Prerequisite)
                    {
                        if (pre != null && !InstallerModelHelper.FindPrerequisite(pre))
                        {
                            installStatusInfo.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", pre.Name);
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", pre.Name));
                            installStatusInfo.InstallationStatus = InstallStatus.PrerequisiteNotInstalled;
                            return installStatusInfo;
                        }
                    }
                }

                if (dependency.File != null)
                {
                    foreach (DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.File file in dependency.File)
                    {
                        // The path is the folder joined with the name, so folder "C:\App" and name
                        // "a.dll" give "C:\App\a.dll". The first missing file returns
                        // FilesInstallationFail.
                        if (file != null && !System.IO.File.Exists(Path.Combine(file.Folder, file.Name)))
                        {
                            installStatusInfo.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name);
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name));
                            installStatusInfo.InstallationStatus = InstallStatus.FilesInstallationFail;
                            return installStatusInfo;
                        }
                    }
                }
            }

            return installStatusInfo;
        }

        #region Dependency Component Install Helpers

        /// <summary>
        /// The GetDependencyComponentsAndInstall
        /// </summary>
        /// <param name="dependentComponents">The dependentComponents<see cref="Component[]"/></param>
        /// <returns>The <see cref="InstallStatusInfo"/></returns>
        private InstallStatusInfo GetDependencyComponentsAndInstall(Component[] dependentComponents)
        {
            InstallStatusInfo installStatus = new InstallStatusInfo();

            // The list is created only on first use and is never emptied, so a second call on the
            // same instance also walks the components that earlier calls resolved.
            if (lstDependentComponents == null)
            {
                lstDependentComponents = new List<IInstallerComponent>();
            }

            IInstallerComponent installerComponent;

            foreach (DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.Component dependentComponent in dependentComponents)
            {
                // The ID is resolved before it is parsed. The Guid constructor below throws
                // FormatException if the resolved string is not a GUID, and that exception is not
                // caught here.
                string componentId = InstallerUtilities.ResolvePlatformComponentId(dependentComponent.ID);

                // Install and Maintenance look up the component in a fixed order: the package
                // component document, then the list of all distributed components, then the
                // installer data manager. The first non-null result is added to the list.
                if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Install ||
                    InstallerDataMgr.Instance.InstallationMode == InstallMode.Maintenance)
                {
                    //if Install then check in the InstallerDB\PackageDescription.xml or VersionChecker.xml
                    installerComponent = PackageDescriptionXmlCache.GetComponentDocument(new Guid(componentId), dependentComponent.Version, dependentComponent.Exact);
                    if (installerComponent == null)
                    {
                        installerComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(componentId), dependentComponent.Version, dependentComponent.Exact);
                    }

                    if (installerComponent != null)
                    {
                        lstDependentComponents.Add(installerComponent);
                    }
                    else
                    {
                        // This third source is used only when neither cache lookup finds the
                        // component.
                        installerComponent = InstallerDataMgr.Instance.GetComponentDescriptionFromId(componentId, dependentComponent.Version, dependentComponent.Exact);

                        if (installerComponent != null)
                        {
                            lstDependentComponents.Add(installerComponent);
                        }
                        else
                        {
                            // A component missing from every source aborts the whole call.
                            // Components already added in this loop stay in the list but are not
                            // installed on this call.
                            installStatus.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, componentId.Trim(), dependentComponent.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, componentId.Trim(), dependentComponent.Version.Trim()));
                            installStatus.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return installStatus;
                        }
                    }
                }
                else if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Update)
                {
                    bool isComponentInstalled = false;
                    // The version checker gets the trimmed ID and version plus the shared
                    // version-check XML path. An exact or higher installed version counts as
                    // installed, and such a component is neither looked up nor added to the list.
                    DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.IComponentResult versionCheckerInstalledData = InstallerDataMgr.Instance.InstallerVersionCheckerInstance.CheckIfComponentInstalled(componentId.Trim(), dependentComponent.Version.Trim(), InstallerDataMgr.Instance.VersionCheckXmlFilePath, dependentComponent.Exact);
                    //if (update)then if pkg desc check in the installed components xml if the depndend installed or not
                    if (versionCheckerInstalledData != null && (versionCheckerInstalledData.CompInstallStatus == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentInstalledStatus.INSTALLED_AND_VERSIONMATCHED || versionCheckerInstalledData.CompInstallStatus == DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentInstalledStatus.INSTALLED_AND_HIGHERVERSIONMATCHED))
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Already Installed dependent component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", dependentComponent.Name, componentId, dependentComponent.Version, versionCheckerInstalledData.GetCompInstallData.CompInstalledProductKey, versionCheckerInstalledData.GetCompInstallData.CompInstalledProductVersion));
                        isComponentInstalled = true;
                    }

                    // Update mode has only the two cache lookups and no fallback to the installer
                    // data manager, so a component found only there fails in this mode.
                    if (!isComponentInstalled)
                    {
                        installerComponent = PackageDescriptionXmlCache.GetComponentDocument(new Guid(componentId), dependentComponent.Version, dependentComponent.Exact);
                        if (installerComponent == null)
                        {
                            installerComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(componentId), dependentComponent.Version, dependentComponent.Exact);
                        }

                        if (installerComponent != null)
                        {
                            lstDependentComponents.Add(installerComponent);
                        }
                        else
                        {
                            installStatus.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, componentId.Trim(), dependentComponent.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentCulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, componentId.Trim(), dependentComponent.Version.Trim()));
                            installStatus.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return installStatus;
                        }
                    }
                }
                else
                {
                    //This case should never occur; since installationMode is already Set
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    // Any other mode fails the dependency step at the first component. With an
                    // empty component array this branch is never reached.
                    installStatus.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return installStatus;
                }
            }

            // Installation starts only after every component has been resolved. The result's
            // status is overwritten with each component's current status, so with an empty list it
            // keeps its default.
            foreach (IInstallerComponent compDepComponent in lstDependentComponents)
            {
                installStatus.InstallationStatus = compDepComponent.CompInstallStatus;
                // A component already marked InstallationFail is not installed again. It cancels
                // the current install and skips every later component in the list.
                if (installStatus.InstallationStatus == InstallStatus.InstallationFail)
                {
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "\t Dependency component '{0}' Id: {1} was stopped by the User or System. So Cancelling the Current Component installation.", compDepComponent.Name, compDepComponent.Id));
                    installStatus.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return installStatus;
                }
                else
                {
                    Log.Detailed.LogInformation($"Status of dependent component '{compDepComponent.Name}' is {compDepComponent.CompInstallStatus}");
                    string compName = string.Empty;
                    // When this object is not an IInstallerComponent, an empty name is passed to
                    // Install.
                    if (this is IInstallerComponent)//this is false for file, process and prerequist installer components, so for them the containing rootcomponent name will be send
                    {
                        compName = (this as IInstallerComponent).Name;
                    }

                    // Only components that are neither installed nor already present are asked to
                    // install, one at a time in list order.
                    if (compDepComponent.CompInstallStatus != InstallStatus.InstallationSuccess && compDepComponent.CompInstallStatus != InstallStatus.AlreadyInstalled)
                    {
                        switch (compDepComponent.Install(compName))
                        {
                            // After a successful Install the result still holds the status read
                            // before the call, not the value Install returned.
                            case InstallStatus.InstallationSuccess:
                                break;
                            case InstallStatus.AlreadyInstalled:
                                break;
                            // Any other return value aborts with DependencyInstallationFail, and
                            // the components after this one are left untouched.
                            default:
                                installStatus.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to install dependency component '{0}' Id: {1}", compDepComponent.Name, compDepComponent.Id);
                                Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "\t Failed to install dependency component '{0}' Id: {1}", compDepComponent.Name, compDepComponent.Id));
                                installStatus.InstallationStatus = InstallStatus.DependencyInstallationFail;
                                return installStatus;
                        }
                    }
                }
            }

            // Reaching here means no component failed. The status is the last listed component's
            // status as read before any Install call, or the default when the list is empty.
            return installStatus;
        }

        #endregion Dependency Component Install Helpers

        #endregion METHODS
    }
}
