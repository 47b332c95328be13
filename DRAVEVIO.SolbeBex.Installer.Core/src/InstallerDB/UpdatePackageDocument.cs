/*
 * Turns a package description object into a list of its components, each marked with whether it
 * needs updating. The constructor resolves the package name and description, replacing $id$
 * references with localized strings from the package's Strings, then builds the component list at
 * once. Each component's version is compared with the matching entry in
 * InstallerDataMgr.Instance.InstalledComponentsList, and names or descriptions missing there come
 * from the shared version checker. The checks in GetListOfUpdateComponents throw when the version
 * description file or the package file is missing, so the shared paths must be set before
 * construction.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public class UpdatePackageDocument
    {
        string name;
        string description;
        Package packageXmlObj;
        /// <summary>
        /// Plain holder read and written through DownloadStatus; nothing in this class sets it.
        /// </summary>
        int downloadStatus;
        string downloadPath;
        /// <summary>
        /// Filled by the constructor only when the description is a $id$ reference; otherwise it
        /// stays null unless a caller sets it.
        /// </summary>
        string descriptionFilePath;
        string packagePath;
        IList<UpdateComponentDetails> lstComponents;
        /// <summary>
        /// Set to true when any component needs an update and never cleared, so it stays true
        /// across later calls to GetListOfUpdateComponents.
        /// </summary>
        bool bContainsComponentsToUpdate;
        public string DownloadPath
        {
            get
            {
                return downloadPath;
            }

            set
            {
                downloadPath = value;
            }
        }

        public IList<UpdateComponentDetails> ComponentsList
        {
            get
            {
                return lstComponents;
            }
        }

        public bool ContainsComponentToUpdate
        {
            get
            {
                return bContainsComponentsToUpdate;
            }
        }

        public string PackagePath
        {
            get
            {
                return packagePath;
            }

            set
            {
                packagePath = value;
            }
        }

        public int DownloadStatus
        {
            get
            {
                return downloadStatus;
            }

            set
            {
                downloadStatus = value;
            }
        }

        public Package PackageXml
        {
            get
            {
                return packageXmlObj;
            }
            set
            {
                packageXmlObj = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        public string DescriptionFilePath
        {
            get
            {
                return descriptionFilePath;
            }
            set
            {
                descriptionFilePath = value;
            }
        }

        /// <summary>
        /// A null package leaves every field at its default and builds no list, so ComponentsList
        /// then returns null.
        /// </summary>
        public UpdatePackageDocument(Package packageXml)
        {
            packageXmlObj = packageXml;
            if (packageXmlObj != null)
            {
                // A '$' marks a reference into Strings: for a Name of "$12$" the trims give "12",
                // which is compared with each string id formatted in the current culture.
                if (packageXmlObj.Name.Contains('$'))
                {

                    var text = packageXmlObj.Strings.ToList().Find(
                    str => str.id.ToString(CultureInfo.CurrentCulture)
                    .Equals(packageXmlObj.Name.Trim().Trim('$')));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                }
                else
                {
                    name = packageXmlObj.Name.Trim();
                }

                if (packageXmlObj.Description.Contains('$'))
                {
                    var text = packageXmlObj.Strings.ToList().Find(
                    str => str.id.ToString(CultureInfo.CurrentCulture)
                    .Equals(packageXmlObj.Description.Trim().Trim('$')));
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);

                    // The package xml path is kept so that a description naming a file can be
                    // resolved next to it.
                    descriptionFilePath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, packageXmlObj.FileName);
                    if (InstallerModelHelper.CheckDescriptionStringType(
                             description, descriptionFilePath) == DescriptionStringType.File)
                    {
                        // A relative file name becomes an absolute path under the folder that
                        // holds the package xml.
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    description = packageXmlObj.Description.Trim();
                }

                // Runs the file checks and comparisons now, so a missing description or package
                // file surfaces as an exception from the constructor.
                GetListOfUpdateComponents();
            }
        }


        /// <summary>
        /// Replaces the list on every call and returns it; a component whose version text cannot be
        /// parsed, such as "1.x", is logged and left out of the list.
        /// </summary>
        public IList<UpdateComponentDetails> GetListOfUpdateComponents()
        {
            lstComponents = new List<UpdateComponentDetails>();

            // The version description file feeds the name and description fallbacks below, and the
            // package xml is looked up under PackageScopePath; both must exist before any
            // component is read.
            if (string.IsNullOrEmpty(InstallerDataMgr.Instance.DABVersionDescriptionFilePath) ||
                !Utility.IsFileExists(InstallerDataMgr.Instance.DABVersionDescriptionFilePath))
            {
                throw new ArgumentException("Drive Application Builder version description file does not exist!");
            }

            string productDescxmlPath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, packageXmlObj.FileName);
            if (!Utility.IsFileExists(productDescxmlPath))
            {
                throw new Exception(string.Format("Update Package part file {0} not found!", productDescxmlPath));
            }


            IVersionChecker1 instance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            

            foreach (var component in packageXmlObj.InstallerData)
            {
                UpdateComponentDetails newCompUpdate = new UpdateComponentDetails();

                newCompUpdate.CompDescId = component.ID;
                newCompUpdate.CompDescVersion = component.Version;
                newCompUpdate.InstallAlways = component.InstallAlways;
                try
                {
                    newCompUpdate.UpdateCompDescVersion = new Version(component.Version);
                }
                catch (Exception ex)
                {
                    Log.Detailed.HandleException(ex, true);
                    newCompUpdate.UpdateCompDescVersion = null;
                    continue;
                }

                // The first installed entry with the same ID supplies the installed details; with
                // no match those fields are not filled in here.
                foreach (var installedCompInfo in InstallerDataMgr.Instance.InstalledComponentsList)
                {
                    if (component.ID.Equals(installedCompInfo.CompDescId))
                    {
                        newCompUpdate.CompName = installedCompInfo.CompName;
                        newCompUpdate.CompDescription = installedCompInfo.CompDescription;
                        newCompUpdate.CompType = installedCompInfo.CompType;
                        newCompUpdate.CompInstalledProductKey = installedCompInfo.CompInstalledProductKey;
                        newCompUpdate.CompInstalledProductVersion = installedCompInfo.CompInstalledProductVersion;
                        newCompUpdate.DateOfInstall = installedCompInfo.DateOfInstall;
                        break;
                    }
                }

                // Name and description are read from the version description file only when the
                // installed entry gave none.
                if (string.IsNullOrEmpty(newCompUpdate.CompDescription))
                {
                    newCompUpdate.CompDescription = instance.GetComponentDescription(newCompUpdate.CompDescId, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                }

                if (string.IsNullOrEmpty(newCompUpdate.CompName))
                {
                    newCompUpdate.CompName = instance.GetComponentName(newCompUpdate.CompDescId, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                }

                SetUpdateAction(newCompUpdate);
                if (newCompUpdate.UpdateAction == UpdateAction.UpdateRequired)
                {
                    bContainsComponentsToUpdate = true;
                }

                lstComponents.Add(newCompUpdate);
            }

            return lstComponents;
        }

        /// <summary>
        /// Version.CompareTo treats null as smaller than any version, so a component with no
        /// installed version lands in the ret &gt; 0 branch, where InstallAlways decides. Package
        /// 2.0 against installed 1.5 gives UpdateRequired; against 2.0 or 2.1 it gives UpToDate, so
        /// an older package never asks for a downgrade.
        /// </summary>
        private void SetUpdateAction(UpdateComponentDetails component)
        {
            int ret = component.UpdateCompDescVersion.CompareTo(component.CompInstalledProductVersion);

            if ( ret > 0)
            {
                if (null == component.CompInstalledProductVersion)
                {
                    if (component.InstallAlways)
                    {
                        component.UpdateAction = UpdateAction.UpdateRequired;
                    }
                    else
                    {
                        component.UpdateAction = UpdateAction.UpdateNotApplicable;
                    }
                }
                else
                {
                    component.UpdateAction = UpdateAction.UpdateRequired;
                }
            }
            else if (ret == 0)
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
            else if (ret < 0)
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
        }
    }
}
