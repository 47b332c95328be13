/*
 * Builds the update view of one downloaded package. UpdatePackageDocument wraps a Package,
 * resolves its name and description through the package string table, and at construction turns
 * each listed component into an UpdateComponentDetails. Each entry is filled from the installed
 * components held by the InstallerDataMgr singleton, with missing names and descriptions looked up
 * in the version check XML. Each entry is then classified by comparing the package version with
 * the installed version, and ContainsComponentToUpdate reports whether any ended up
 * UpdateRequired. Construction throws when the version check file or the package part file is
 * missing.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.Common.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    /// <summary>
    /// Data holder implementing IComponentInstallData, where every property except OptionName reads
    /// and writes its own field. It combines values from the package entry (id, version,
    /// InstallAlways) with those copied from the matching installed component.
    /// </summary>
    public class UpdateComponentDetails : IComponentInstallData
    {
        private string compDescId;
        private string compDescription;
        private string compDescVersion;
        private string updateCompDescription;
        private Version updateCompDescVersion;
        private string compInstalledProductKey;
        private bool bIsInstallCheckInfoProvided;
        private Version compInstalledProductVersion;
        private string compName;
        private DateTime dateOfInstall;
        private bool bInstallAlways;
        private UpdateAction updateAction;
        private ComponentType compType;

        public UpdateComponentDetails()
        {

        }

        #region IComponentInstallData Members

        public string CompDescId
        {
            get
            {
                return compDescId;
            }
            set
            {
                compDescId = value;
            }
        }

        public string CompDescription
        {
            get
            {
                return compDescription;
            }
            set
            {
                compDescription = value;
            }
        }

        public string CompDescVersion
        {
            get
            {
                return compDescVersion;
            }
            set
            {
                compDescVersion = value;
            }
        }

        public string UpdateCompDescription
        {
            get
            {
                return updateCompDescription;
            }
            set
            {
                updateCompDescription = value;
            }
        }

        /// <summary>
        /// The package version parsed from CompDescVersion. A component whose version does not
        /// parse is dropped before it reaches the list, so listed entries always carry a value
        /// here.
        /// </summary>
        public Version UpdateCompDescVersion
        {
            get
            {
                return updateCompDescVersion;
            }
            set
            {
                updateCompDescVersion = value;
            }
        }

        public string CompInstalledProductKey
        {
            get
            {
                return compInstalledProductKey;
            }
            set
            {
                compInstalledProductKey = value;
            }
        }

        /// <summary>
        /// Null when no installed component has the same id, and SetUpdateAction treats that as not
        /// installed.
        /// </summary>
        public Version CompInstalledProductVersion
        {
            get
            {
                return compInstalledProductVersion;
            }
            set
            {
                compInstalledProductVersion = value;
            }
        }

        public string CompName
        {
            get
            {
                return compName;
            }
            set
            {
                compName = value;
            }
        }

        /// <summary>
        /// Copied from the package entry; it decides the action only for components that are not
        /// installed.
        /// </summary>
        public bool InstallAlways
        {
            get
            {
                return bInstallAlways;
            }
            set
            {
                bInstallAlways = value;
            }
        }

        public bool IsInstallCheckInfoProvided
        {
            get
            {
                return bIsInstallCheckInfoProvided;
            }
            set
            {
                bIsInstallCheckInfoProvided = value;
            }
        }

        public UpdateAction UpdateAction
        {
            get
            {
                return updateAction;
            }
            set
            {
                updateAction = value;
            }
        }
        /// <summary>
        /// The date when the component was installed.
        /// Date given by the system.
        /// If null then unknown
        /// </summary>
        public DateTime DateOfInstall
        {
            get
            {
                return dateOfInstall;
            }
            set
            {
                dateOfInstall = value;
            }
        }

        public ComponentType CompType
        {
            get
            {
                return compType;
            }
            set
            {
                compType = value;
            }
        }

        /// <summary>
        /// Always empty for update components, and there is no setter.
        /// </summary>
        public string OptionName
        {
            get { return string.Empty; }
        }
        #endregion
    }
    /// <summary>
    /// Use this class to create an object for reading and
    /// parsing the <Package> xml element from Package XML/file.
    /// </summary>
    public class UpdatePackageDocument
    {
        private string name;
        private string description;
        private Package packageXmlObj;
        private int downloadStatus;
        private string downloadPath;
        private string descriptionFilePath;
        private string packagePath;
        /// <summary>
        /// Replaced by a new list on each call to GetListOfUpdateComponents.
        /// </summary>
        private IList<UpdateComponentDetails> lstComponents;
        /// <summary>
        /// Only ever set to true, so once any call finds an UpdateRequired component it stays true
        /// for this object.
        /// </summary>
        private bool bContainsComponentsToUpdate;
        public string DownloadPath
        {
            get { return this.downloadPath; }
            set { this.downloadPath = value; }
        }
        public IList<UpdateComponentDetails> ComponentsList
        {
            get { return lstComponents; }
        }

        /// <summary>
        /// Check whether package contains any component to be updated.
        /// Returns true if yes.
        /// </summary>
        public bool ContainsComponentToUpdate
        {
            get { return this.bContainsComponentsToUpdate; }
        }

        public string PackagePath
        {
            get { return packagePath; }
            set { packagePath = value; }
        }

        public int DownloadStatus
        {
            get { return downloadStatus; }
            set { downloadStatus = value; }
        }
        public Package PackageXml
        {
            get { return packageXmlObj; }
            set { packageXmlObj = value; }
        }

        /// <summary>
        /// Package name after localization.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Package description after localization.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
        }
        public string DescriptionFilePath
        {
            get { return descriptionFilePath; }
            set { descriptionFilePath = value; }
        }

        /// <summary>
        /// A null package leaves Name, Description and ComponentsList null and skips every file
        /// check. Otherwise the list is built here, so exceptions from GetListOfUpdateComponents
        /// escape the constructor.
        /// </summary>
        public UpdatePackageDocument(Package packageXml)
        {

            packageXmlObj = packageXml;
            if (packageXmlObj != null)
            {
                // A '$' marks a reference into the package string table. A Name of $12$ is trimmed
                // to 12 and matched against each Text id formatted with the current culture.
                if (packageXmlObj.Name.Contains('$'))
                {
                    Text nameInLanguage = packageXmlObj.Strings.ToList<Text>().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(packageXmlObj.Name.Trim().Trim(new char[] { '$' })));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(nameInLanguage);
                }
                else
                {
                    name = packageXmlObj.Name.Trim();
                }

                // The description uses the same string-table lookup as the name.
                if (packageXmlObj.Description.Contains('$'))
                {
                    Text descriptionInLanguage = packageXmlObj.Strings.ToList<Text>().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(packageXmlObj.Description.Trim().Trim(new char[] { '$' })));
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(descriptionInLanguage);
                    if (!string.IsNullOrEmpty(descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.LocalizedString)
                    {
                        // If path is relative then convert it to absolute path.
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    description = packageXmlObj.Description.Trim();
                }

                GetListOfUpdateComponents();
            }

        }

        /// <summary>
        /// Public and callable again; each call rebuilds the list from scratch and returns it in
        /// package order. It needs a non-empty version check path that names an existing file, or
        /// it throws ArgumentException. It also needs the package part file under
        /// PackagesDownloadsFolderPath, or it throws a plain Exception naming the path.
        /// </summary>
        public IList<UpdateComponentDetails> GetListOfUpdateComponents()
        {
            lstComponents = new List<UpdateComponentDetails>();


            if (string.IsNullOrEmpty(InstallerDataMgr.Instance.VersionCheckXmlFilePath) || !Utility.IsFileExists(InstallerDataMgr.Instance.VersionCheckXmlFilePath))
            {
                throw new ArgumentException("Automation Builder version description file does not exist!");
            }

            var pathOfContent = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, packageXmlObj.FileName);
            if (!Utility.IsFileExists(pathOfContent))
            {
                throw new Exception(string.Format("Update Package part file {0} not found!", pathOfContent));
            }

            IVersionChecker1 installCheck = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;

            foreach (Component component in packageXmlObj.InstallerData)
            {
                var updatedComponent = new UpdateComponentDetails();
                updatedComponent.CompDescId = component.ID;
                updatedComponent.CompDescVersion = component.Version;
                updatedComponent.InstallAlways = component.InstallAlways;

                // A version string that Version cannot parse is logged and the component is
                // skipped entirely. Because of this, SetUpdateAction always receives a non-null
                // UpdateCompDescVersion.
                try { updatedComponent.UpdateCompDescVersion = new Version(component.Version); }
                catch (Exception argEx)
                {
                    Log.Detailed.HandleException(argEx, true);
                    updatedComponent.UpdateCompDescVersion = null;
                    continue;
                }

                // The first installed component with the same id supplies the name, description,
                // type, product key, installed version and install date. The ids are compared with
                // ordinal string equality.
                foreach (IComponentInstallData installedComponent in InstallerDataMgr.Instance.InstalledComponentsList)
                {
                    if (component.ID.Equals(installedComponent.CompDescId))
                    {
                        updatedComponent.CompName = installedComponent.CompName;
                        updatedComponent.CompDescription = installedComponent.CompDescription;
                        updatedComponent.CompType = installedComponent.CompType;
                        updatedComponent.CompInstalledProductKey = installedComponent.CompInstalledProductKey;
                        updatedComponent.CompInstalledProductVersion = installedComponent.CompInstalledProductVersion;
                        updatedComponent.DateOfInstall = installedComponent.DateOfInstall;
                        break;
                    }
                }

                // When no installed match filled these fields, the version checker looks them up
                // by id in the version check XML.
                if (string.IsNullOrEmpty(updatedComponent.CompDescription))
                {
                    updatedComponent.CompDescription = installCheck.GetComponentDescription(updatedComponent.CompDescId, InstallerDataMgr.Instance.VersionCheckXmlFilePath);
                }
                if (string.IsNullOrEmpty(updatedComponent.CompName))
                {
                    updatedComponent.CompName = installCheck.GetComponentName(updatedComponent.CompDescId, InstallerDataMgr.Instance.VersionCheckXmlFilePath);
                }

                // Must run after the installed-component copy above, because it reads
                // CompInstalledProductVersion.
                SetUpdateAction(updatedComponent);

                // One UpdateRequired component is enough to flag the whole package.
                if (updatedComponent.UpdateAction == UpdateAction.UpdateRequired)
                {
                    this.bContainsComponentsToUpdate = true;
                }

                lstComponents.Add(updatedComponent);
            }

            return lstComponents;
        }

        /// <summary>
        /// Set the update action for the given update component.
        /// </summary>
        /// <param name="component"></param>
        private void SetUpdateAction(UpdateComponentDetails component)
        {
            int compare = component.UpdateCompDescVersion.CompareTo(component.CompInstalledProductVersion);

            if (compare > 0) // Update description version is greater than installed version. Update required.
            {
                if (null == component.CompInstalledProductVersion)
                {
                    if (component.InstallAlways)
                    {
                        // Product not installed, mark InstallAlways components to PackageChecker.UpdateAction.UpdateRequired. Others are marked to UpdateNotApplicable.
                        component.UpdateAction = UpdateAction.UpdateRequired;
                    }
                    else
                    {
                        component.UpdateAction = UpdateAction.UpdateNotApplicable;
                    }
                    return;
                }
                component.UpdateAction = UpdateAction.UpdateRequired;
            }
            else if (compare == 0) // Update description version is equal to installed version. No need to update.
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
            else if (compare < 0) // Update description version is less than installed version. No need to update.
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
        }
    }

}
