/*
 * Wraps a package xml object, resolving its display name and description and building a
 * per-component list of update details. The constructor resolves both strings and then calls
 * GetListOfUpdateComponents. That method reads shared state from InstallerDataMgr.Instance: the
 * package scope path, the version description file, the installed components list and the version
 * checker. Those must be set before a document is built, or the constructor throws. Each component
 * is matched to its installed counterpart, gaps are filled from the version checker, and
 * SetUpdateAction assigns its UpdateAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Wrapper over Package class of DAB version checker
    /// </summary>
    public class UpdatePackageDocument
    {
        private string name;
        public string Name { get { return name; } }

        private string description;
        public string Description { get { return description; } }

        private Package packageXmlObj;
        private int downloadStatus;
        private string downloadPath;
        public string DownloadPath
        {
            get { return downloadPath; }
            set { downloadPath = value; }
        }

        private string descriptionFilePath;
        public string DescriptionFilePath { get { return descriptionFilePath; } set { descriptionFilePath = value; } }

        private string packagePath;
        private IList<UpdateComponentDetails> lstComponents;
        public IList<UpdateComponentDetails> ComponentsList
        {
            get { return lstComponents; }
        }

        /// <summary>
        /// Only ever set to true; a later call to GetListOfUpdateComponents does not clear it, so
        /// it reflects every call made so far.
        /// </summary>
        private bool bContainsComponentsToUpdate;
        public bool ContainsComponentToUpdate
        {
            get { return bContainsComponentsToUpdate; }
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
        /// ctor
        /// </summary>
        public UpdatePackageDocument(Package packageXml)
        {
            packageXmlObj = packageXml;

            // A null package skips all resolution, leaving name, description and the component
            // list null.
            if (null != packageXmlObj)
            {
                // A value containing '$' is a reference to a localized string. For example, " $12$
                // " is trimmed to "12" and matched against each Text id formatted with the current
                // culture. Find yields the first match or null.
                if (packageXmlObj.Name.Contains('$'))
                {
                    Text textElObj = packageXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(packageXmlObj.Name.Trim().Trim(new char[] { '$' })));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(textElObj);
                }
                else
                {
                    name = packageXmlObj.Name.Trim();
                }

                if (packageXmlObj.Description.Contains('$'))
                {
                    Text textElObj = packageXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(packageXmlObj.Description.Trim().Trim(new char[] { '$' })));
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(textElObj);
                    // DescriptionFilePath is set only in this localized branch and points at the
                    // package's own file in the scope folder.
                    descriptionFilePath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, packageXmlObj.FileName);

                    if (InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.AlternateFilePath)
                    {
                        // An alternate-path description is resolved relative to the package file's
                        // folder. For example, "docs\a.txt" for a package at scope\p.xml becomes
                        // the full path of scope\docs\a.txt.
                        description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), description));
                    }
                }
                else
                {
                    description = packageXmlObj.Description.Trim();
                }
                //Get list of new and older components.
                GetListOfUpdateComponents();
            }
        }

        public IList<UpdateComponentDetails> GetListOfUpdateComponents()
        {
            // The list is replaced on every call, so ComponentsList holds only the latest result,
            // even when one of the checks below throws.
            lstComponents = new List<UpdateComponentDetails>();

            if (string.IsNullOrEmpty(InstallerDataMgr.Instance.DABVersionDescriptionFilePath) || !InstallerDataMgr.Instance.DABVersionDescriptionFilePath.IsFileExists())
            {
                throw new ArgumentException("Drive Application Builder version description file does not exist!");
            }

            // This is the same path the constructor builds for DescriptionFilePath, and it must
            // exist before any component is processed.
            string packageXmlFullPath = Path.Combine(InstallerDataMgr.Instance.PackageScopePath, packageXmlObj.FileName);

            if (!packageXmlFullPath.IsFileExists())
            {
                throw new Exception(string.Format("Update Package part file {0} not found!", packageXmlFullPath));
            }

            IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

            foreach (var comp in packageXmlObj.InstallerData)
            {
                UpdateComponentDetails packageUpdateComponent = new UpdateComponentDetails();
                packageUpdateComponent.CompDescId = comp.ID;
                packageUpdateComponent.CompDescVersion = comp.Version;
                packageUpdateComponent.InstallAlways = comp.InstallAlways;
                
                try
                {
                    // A version string that System.Version cannot parse is logged, and the
                    // component is skipped. It is not added to the list and does not affect
                    // ContainsComponentToUpdate.
                    packageUpdateComponent.UpdateCompDescVersion = new Version(comp.Version);
                }
                catch (Exception innerException)
                {
                    Log.Detailed.HandleException(innerException, true);
                    packageUpdateComponent.UpdateCompDescVersion = null;
                    continue;
                }


                // The first installed entry with an equal ID supplies the installed details. The
                // loop expects InstalledComponentsList to be already populated.
                foreach (var installedComp in InstallerDataMgr.Instance.InstalledComponentsList)
                {
                    if (comp.ID.Equals(installedComp.CompDescId))
                    {
                        packageUpdateComponent.CompName = installedComp.CompName;
                        packageUpdateComponent.CompDescription = installedComp.CompDescription;
                        packageUpdateComponent.CompType = installedComp.CompType;
                        packageUpdateComponent.CompInstalledProductKey = installedComp.CompInstalledProductKey;
                        packageUpdateComponent.CompInstalledProductVersion = installedComp.CompInstalledProductVersion;
                        packageUpdateComponent.DateOfInstall = installedComp.DateOfInstall;
                        break;
                    }
                }


                // The version checker is consulted only for fields the installed entry left empty,
                // such as for components that are not installed.
                if (string.IsNullOrEmpty(packageUpdateComponent.CompDescription))
                {
                    packageUpdateComponent.CompDescription = versionChecker.GetComponentDescription(packageUpdateComponent.CompDescId, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                }

                //If Installed component list do not contain the component
                if (string.IsNullOrEmpty(packageUpdateComponent.CompName))
                {
                    packageUpdateComponent.CompName = versionChecker.GetComponentName(packageUpdateComponent.CompDescId, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
                }

                SetUpdateAction(packageUpdateComponent);

                // One component needing an update is enough to mark the whole package as
                // containing updates.
                if (packageUpdateComponent.UpdateAction == UpdateAction.UpdateRequired)
                {
                    bContainsComponentsToUpdate = true;
                }

                lstComponents.Add(packageUpdateComponent);
            }

            return lstComponents;
        }

        /// <summary>
        /// Version.CompareTo returns a positive value for a null argument, so a component with no
        /// installed version always takes the first branch. There, InstallAlways alone decides
        /// between UpdateRequired and UpdateNotApplicable. For example, package 2.1 against
        /// installed 2.0 gives 1 and UpdateRequired. Package 2.0 against installed 2.0.1 gives a
        /// negative result and UpToDate, so an installed newer version is never downgraded.
        /// </summary>
        private void SetUpdateAction(UpdateComponentDetails component)
        {
            int result = component.UpdateCompDescVersion.CompareTo(component.CompInstalledProductVersion);
            if (result > 0)
            {
                if (component.CompInstalledProductVersion == null)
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
            else if (result == 0)
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
            else if (result < 0)
            {
                component.UpdateAction = UpdateAction.UpToDate;
            }
        }
    }
}
