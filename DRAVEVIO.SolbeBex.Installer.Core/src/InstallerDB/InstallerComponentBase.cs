/*
 * Installs the components a dependency lists, then checks its registry prerequisites and required
 * files, and reports the first failure as an InstallStatusInfo. CheckDependenciesAndInstall first
 * calls GetDependencyComponentsAndInstall. That method resolves each listed component to an
 * IInstallerComponent through PackageDescriptionXmlCache, with other lookups depending on
 * InstallMode, adds it to a queue held in a field, and only then installs the queue in order.
 * Prerequisites are then checked through InstallerModelHelper.FindPrerequisite and files with
 * File.Exists. Each stage stops at its first failure. The queue lives on the instance, so
 * components queued by an earlier call on the same object go through the install loop again.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using System.Globalization;

using DRAVEVIO.SolbeBex.Installer.VersionChecker;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public  class InstallerComponentBase
    {
        /// <summary>
        /// Created on first use and only ever appended to. List order is the order in which
        /// dependencies were declared, and that is the order they are installed in.
        /// </summary>
        private IList<IInstallerComponent> lstDependentComponents;
        #region Properties


        #endregion

        #region Constructor

        public InstallerComponentBase()
        {
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Checks the dependencies and install.
        /// </summary>
        /// <param name="dependency">The dependency.</param>
        /// <returns></returns>
        public InstallStatusInfo CheckDependenciesAndInstall(Dependency dependency)
        {
            // Returned unchanged when dependency is null or carries nothing to check, so callers
            // see the initial status of a new InstallStatusInfo.
            InstallStatusInfo retVal = new InstallStatusInfo();

            if (dependency != null)
            {
                if (dependency.Component != null)
                {
                    Log.Detailed.LogInformation("Getting Dependency components and checks if installed, else installs ...");
                    // Replaces retVal entirely. If every later check passes, the status and any
                    // message set by the component stage are what the caller gets back.
                    retVal = GetDependencyComponentsAndInstall(dependency.Component);

                    #region Stopping if any of the Dependent component failed to get installed

                    // Every failure path in GetDependencyComponentsAndInstall sets
                    // DependencyInstallationFail, so any component that cannot be found or
                    // installed skips the prerequisite and file checks.
                    if (retVal.InstallationStatus == InstallStatus.DependencyInstallationFail)
                    {
                        return retVal;
                    }

                    #endregion
                }

                #region Checking prerequisite exist or not

                if (dependency.Prerequisite != null)
                {
                    foreach (Prerequisite prerequisite in dependency.Prerequisite)
                    {

                        // Null entries are skipped. The first missing prerequisite ends the
                        // method, so later prerequisites and all file checks are not evaluated.
                        if ((prerequisite != null) && (!InstallerModelHelper.FindPrerequisite(prerequisite)))
                        {
                            retVal.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", prerequisite.Name);
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Prerequisite not installed: {0}", prerequisite.Name));
                            retVal.InstallationStatus = InstallStatus.PrerequisiteNotInstalled;
                            return retVal;
                        }

                    }

                }

                #endregion

                #region Checking for dependent files existence

                if (dependency.File != null)
                {
                    foreach (File file in dependency.File)
                    {
                        // The checked path is Folder joined with Name, for example Folder "C:\App"
                        // and Name "a.dll" give "C:\App\a.dll". A relative Folder resolves against
                        // the process's current directory.
                        if ((file != null) && !(System.IO.File.Exists(System.IO.Path.Combine(file.Folder, file.Name))))
                        {
                            retVal.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name);                            
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Dependent File : {0} does not exists", file.Name));
                            retVal.InstallationStatus = InstallStatus.FilesInstallationFail;
                            return retVal;
                        }
                    }
                }

                #endregion
            }

            // Reached when dependency is null or every stage passed. The status then comes from
            // the component stage, or is the initial value if there were no components.
            return retVal;
        }
        #endregion

        #region Private Methods

      

        /// <summary>
        /// get dependency components information from package description element and installs them
        /// </summary>
        /// <param name="dependentComponents">
        /// Dependent components
        /// </param>
        private InstallStatusInfo GetDependencyComponentsAndInstall (Component[] dependentComponents)
        {
            // Resolution and installation are two separate loops. The first loop only finds and
            // queues components, and the second installs them, so a lookup failure means nothing
            // from this call gets installed.
            InstallStatusInfo retVal = new InstallStatusInfo();

            // Creating list to hold dependency components
            if (lstDependentComponents == null)
            {
                lstDependentComponents = new List<IInstallerComponent>();
            }
            
            // dependentComponents must not be null, since the foreach would throw. The caller
            // guarantees this by checking dependency.Component first. The install mode is read
            // again for every element.
            foreach (Component dependentComponent in dependentComponents)
            {
                if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Install || InstallerDataMgr.Instance.InstallationMode == InstallMode.Maintenance)
                {
                    // Lookup order here is the component document cache, then the all-distributed
                    // list, then InstallerDataMgr by ID. new Guid throws if ID is not in a GUID
                    // format.
                    IInstallerComponent componentDescXml = PackageDescriptionXmlCache.GetComponentDocument(new Guid(dependentComponent.ID), dependentComponent.Version, dependentComponent.Exact) ??
                                                           PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(dependentComponent.ID), dependentComponent.Version, dependentComponent.Exact); 

                    if (componentDescXml != null)
                    {
                        //As dependency list component is created to maitain the order of Execution, scanning dll is not sufficient
                        lstDependentComponents.Add(componentDescXml);
                    }
                    else
                    {
                        // Only this mode falls back to InstallerDataMgr. It receives the ID string
                        // as written, not a parsed Guid.
                        componentDescXml = InstallerDataMgr.Instance.GetComponentDescriptionFromId(dependentComponent.ID, dependentComponent.Version, dependentComponent.Exact);
                        if (componentDescXml != null)
                        {
                            //As dependency list component is created to maitain the order of Execution, scanning dll is not sufficient
                            lstDependentComponents.Add(componentDescXml);
                        }
                        else
                        {
                            // The first unresolved component aborts the whole call with
                            // DependencyInstallationFail. Components resolved before it stay in
                            // the field list.
                            retVal.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, dependentComponent.ID.Trim(), dependentComponent.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, dependentComponent.ID.Trim(), dependentComponent.Version.Trim()));
                            retVal.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return retVal;
                        }
                    }
                }
                else if (InstallerDataMgr.Instance.InstallationMode == InstallMode.Update)
                {
                    //Checking Dependency Element specified component is installed or not, this avoids reinstallation of the dependent component

                    bool isComponentAlreadyInstalled = false;

                    //Check if this component already installed.
                    IComponentResult checkExistingInstallerComponentStatus = InstallerDataMgr.Instance.InstallerVersionChkrInstance.CheckIfComponentInstalled(dependentComponent.ID.Trim(), dependentComponent.Version.Trim(), InstallerDataMgr.Instance.DABVersionDescriptionFilePath, dependentComponent.Exact);

                    // A null result or any status other than Installed or OlderVersionInstalled
                    // counts as not installed, so the component is queued.
                    if (checkExistingInstallerComponentStatus != null)
                    {
                        //Install only if it is not Installed
                        if ((checkExistingInstallerComponentStatus.CompInstallStatus == ComponentInstalledStatus.Installed) ||
                            (checkExistingInstallerComponentStatus.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            // OlderVersionInstalled is treated like Installed, so in update mode
                            // an older installed version is left as it is and the component is not
                            // queued.
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Already Installed dependent component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", dependentComponent.Name, dependentComponent.ID, dependentComponent.Version, checkExistingInstallerComponentStatus.GetCompInstallData.CompInstalledProductKey, checkExistingInstallerComponentStatus.GetCompInstallData.CompInstalledProductVersion));
                            isComponentAlreadyInstalled = true;
                        }
                    }

                    // Update mode tries only the two cache lookups and has no InstallerDataMgr
                    // fallback, unlike Install and Maintenance.
                    if (!isComponentAlreadyInstalled)
                    {
                        IInstallerComponent componentDescXml = PackageDescriptionXmlCache.GetComponentDocument(new Guid(dependentComponent.ID), dependentComponent.Version, dependentComponent.Exact);
                        if (componentDescXml == null)
                        {
                            componentDescXml = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(dependentComponent.ID), dependentComponent.Version, dependentComponent.Exact);
                        }

                        if (componentDescXml != null)
                        {
                            //As dependency list component is created to maitain the order of Execution, scanning dll is not sufficient
                            lstDependentComponents.Add(componentDescXml);
                        }
                        else
                        {
                            retVal.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, dependentComponent.ID.Trim(), dependentComponent.Version.Trim());
                            Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentCulture, "Not found Dependency Component '{0}' of Id: {1} Version : {2} ", dependentComponent.Name, dependentComponent.ID.Trim(), dependentComponent.Version.Trim()));
                            retVal.InstallationStatus = InstallStatus.DependencyInstallationFail;
                            return retVal;
                        }
                    }
                }
                else
                {
                    // Any mode other than Install, Maintenance or Update fails at once, even if
                    // earlier elements were already queued.
                    Log.Detailed.LogCriticalWithoutException("InstallMode is not set");
                    retVal.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return retVal;
                }
            }
            // Walks the whole field list in insertion order, including entries left from earlier
            // calls on this instance, and installs one at a time.
            foreach (IInstallerComponent component in lstDependentComponents)
            {
                // The status is chosen by exact runtime type name. SetupComponentDocument,
                // CodesysPackageComponentDocument and FileComponentDocument supply their
                // CompInstallStatus. Any other type, including a subclass of these, yields None.
                // The value is read before Install runs, so it reflects the component's earlier
                // state.
                retVal.InstallationStatus = ((component.GetType().Name == "SetupComponentDocument") ? (((SetupComponentDocument)component).CompInstallStatus) : (component.GetType().Name == "CodesysPackageComponentDocument") ? (((CodesysPackageComponentDocument)component).CompInstallStatus) : (component.GetType().Name == "FileComponentDocument") ? (((FileComponentDocument)component).CompInstallStatus) : InstallStatus.None);
                
                
                // A component already marked InstallationFail is not retried. Its earlier failure
                // is reported as a dependency failure and the remaining queue is abandoned.
                if (retVal.InstallationStatus == InstallStatus.InstallationFail)
                {
					Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "\t Dependency component '{0}' Id: {1} was stopped by the User or System. So Cancelling the Current Component installation.", component.Name, component.Id));
					
                    retVal.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return retVal;
                }

                // Install's result is kept apart from retVal. Only InstallationSuccess and
                // AlreadyInstalled let the loop continue, and any other value stops at this
                // component.
                InstallStatus returnInstallStatus = component.Install();

                if (returnInstallStatus != InstallStatus.InstallationSuccess && returnInstallStatus != InstallStatus.AlreadyInstalled)
                {
                    retVal.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to install dependency component '{0}' Id: {1}", component.Name, component.Id);
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, "\t Failed to install dependency component '{0}' Id: {1}", component.Name, component.Id));
                    retVal.InstallationStatus = InstallStatus.DependencyInstallationFail;
                    return retVal;
                }
            }
            // On success the status is the pre-install status of the last queued component as read
            // above, not its Install result. With an empty queue the initial value is kept.
            return retVal;
        }

        #endregion
    }
}
