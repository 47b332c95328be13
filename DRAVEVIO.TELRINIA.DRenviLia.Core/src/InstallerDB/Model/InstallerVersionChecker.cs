/*
 * Adapts the ABVersionChecker instance to the IVersionChecker contract. Each IVersionChecker
 * member is implemented explicitly, passes its arguments straight to the wrapped checker and
 * returns that checker's result unchanged. Construction may first refresh installed package data,
 * so the object is ready for queries only once the constructor returns. Because those members are
 * explicit implementations, callers reach them through an IVersionChecker reference.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
    public class InstallerVersionChecker : IVersionChecker1, IVersionChecker
    {
        /// <summary>
        /// Wrapped checker that receives every forwarded call; it is set once, in the constructor,
        /// from ABVersionChecker.Instance.
        /// </summary>
        IVersionChecker1 versionChkr;
        public InstallerVersionChecker()
        {
            versionChkr = ABVersionChecker.Instance;
            // The package refresh runs only when DriveApplicationBuilderSpecificAction is true and
            // IsPackagesXmlUpdatedWhenABLaunched is false. This class only reads that flag, so
            // each new instance repeats the refresh for as long as the flag stays false. The call
            // is made inline, so construction waits for it.
            if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction && !InstallerDataMgr.Instance.IsPackagesXmlUpdatedWhenABLaunched)
            {
                CallPackageManagerToUpdateCodesysCompData(InstallerDataMgr.PROFILE_TO_GET_INSTALLED_PACKAGES);
            }
        }
        /// <summary>
        /// This and the following explicit members add no logic of their own. Each call is resolved
        /// against the IVersionChecker1 type of versionChkr, so changing a signature here requires
        /// a matching member there.
        /// </summary>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact)
        {
            return versionChkr.CheckIfComponentInstalled(compDescId, compDescVersion, abVersionDescFile, exact);
        }

        IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
        {
            return versionChkr.CheckIfComponentInstalled(compInfo);
        }

        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDes, ComponentType typeOfComp)
        {
            return versionChkr.CreateComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDes, typeOfComp);
        }

        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, string compName, string compDesc, ComponentType typeOfComp)
        {
            return versionChkr.CreateComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, compName, compDesc, typeOfComp);
        }

        string IVersionChecker.GetDriveApplicationBuilderLatestReleasedVersion(string abVersionDescFile)
        {
            return versionChkr.GetDriveApplicationBuilderLatestReleasedVersion(abVersionDescFile);
        }
        string IVersionChecker.GetDriveApplicationBuilderReleaseLabel
        {
            get { return versionChkr.GetDriveApplicationBuilderReleaseLabel; }
        }

        string IVersionChecker.GetDriveApplicationBuilderVersion
        {
            get { return versionChkr.GetDriveApplicationBuilderVersion; }
        }

        string IVersionChecker.GetDriveApplicationBuilderVersionWithRevision
        {
            get { return versionChkr.GetDriveApplicationBuilderVersionWithRevision; }
        }

        string IVersionChecker.GetComponentDescription(string compDescId, string abVersionDescFile)
        {
            return versionChkr.GetComponentDescription(compDescId, abVersionDescFile);
        }
        string IVersionChecker.GetComponentName(string compDescId, string abVersionDescFile)
        {
            return versionChkr.GetComponentName(compDescId, abVersionDescFile);
        }

        IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(string id, string version, string abVersionDescFile)
        {
            return versionChkr.GetComponentXmlObject(id, version, abVersionDescFile);
        }

        IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo)
        {
            return versionChkr.GetInConsistentComponentLst(abVersionDescFile, out abProductInfo);
        }

        IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
        {
            return versionChkr.GetInstalledComponentLst(abVersionDescFile);
        }

        IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(string abVersionDescFile)
        {
            return versionChkr.GetLatestABVersionComponentsInstalled(abVersionDescFile);
        }

        IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile)
        {
            return versionChkr.GetLatestBaselineVersionComponentsInstalled(abVersionDescFile);
        }

        IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(string abVersionDescFile)
        {
            return versionChkr.GetNewestComponentsVersionInstalled(abVersionDescFile);
        }

        void IVersionChecker.SetLogFileToPath(string logFilePath)
        {
            versionChkr.SetLogFileToPath(logFilePath);
        }

        /// <summary>
        /// Treats the integer returned for the given profile as an exit code. Zero is logged as
        /// success and any other value is logged as an error. A nonzero code is neither thrown nor
        /// returned, so construction carries on and callers cannot tell that the refresh failed.
        /// </summary>
        private void CallPackageManagerToUpdateCodesysCompData(string profileName)
        {
            int exitCode = CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(profileName);
            if (exitCode != 0)
            {
                Log.Detailed.LogInformation("Error occured while calling silent package manager executable to get installed codesys package data.");
            }
            else
            {
                
                Log.Detailed.LogInformation("InstalledPackages.xml is updated with the latest installed codesys packages data.");
            }
        }
        /// <summary>
        /// This overload adds customerPkgScope and forwards to the matching IVersionChecker1
        /// overload. It is a public method, so unlike the explicit members it can be called
        /// directly on an InstallerVersionChecker reference.
        /// </summary>
        public IList<IComponentInstallData> GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
        {
            return versionChkr.GetInstalledComponentLst(abVersionDescFile, customerPkgScope);
        }
    }
}
