/*
 * Wraps the checker exposed by ABVersionChecker.Instance so installer code can query component
 * install state, versions and descriptions through IVersionChecker, adding a package data refresh
 * when an instance is built. The refresh runs only when the installer data manager reports a Drive
 * Application Builder specific action and the packages XML is not yet marked as updated. It calls
 * the package manager for a fixed profile before the new instance can answer any query. Every
 * IVersionChecker member and the public two-argument GetInstalledComponentLst pass their arguments
 * unchanged to the wrapped checker and return its result.
 */
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.Logging;
using System;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
	public class InstallerVersionChecker : IVersionChecker1, IVersionChecker
	{
		IVersionChecker1 versionChkr;
		/// <summary>
		/// InstallerVersionChecker Constructor
		/// </summary>
		public InstallerVersionChecker()
		{
			// Assigned before the refresh below, so the wrapped checker is in place even when the
			// package manager reports an error status.
			versionChkr = DRAVEVIO.SolbeBex.Installer.VersionChecker.ABVersionChecker.Instance;

			//Check If Drive Application Builder Specific and
			//check if DABInstalledPackages data is up to date by calling package manager to get installed codesys packages.
			if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction &&
				!InstallerDataMgr.Instance.IsPackagesXmlUpdatedWhenABLaunched)
			{
				// Runs synchronously inside the constructor; nothing here catches exceptions, so
				// any exception thrown by the call escapes from the constructor.
				CallPackageManagerToUpdateCodesysCompData(InstallerDataMgr.PROFILE_TO_GET_INSTALLED_PACKAGES);
			}
		}

		#region IVersionChecker Members

		/// <summary>
		/// The explicit interface members below are reachable only through an IVersionChecker
		/// reference, and each delegates to the wrapped instance.
		/// </summary>
		IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact)
		{
			// The exact flag is passed through unchanged; how it narrows the match is decided by
			// the wrapped checker.
			return versionChkr.CheckIfComponentInstalled(compDescId, compDescVersion, abVersionDescFile, exact);

		}

		IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
		{
			return versionChkr.CheckIfComponentInstalled(compInfo);
		}

		IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, VersionChecker.ComponentType typeOfComp)
		{
			return versionChkr.CreateComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDesc, typeOfComp);
		}

		IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, string compName, string compDesc, VersionChecker.ComponentType typeOfComp)
		{
			return versionChkr.CreateComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, compName, compDesc, typeOfComp);
		}

		string IVersionChecker.GetDriveApplicationBuilderLatestReleasedVersion(string abVersionDescFile)
		{
			return versionChkr.GetDriveApplicationBuilderLatestReleasedVersion(abVersionDescFile);
		}

		string IVersionChecker.GetDriveApplicationBuilderReleaseLabel
		{
			// Each read goes to the wrapped checker; nothing is cached in this class.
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
			// The out product info is assigned directly by the wrapped call.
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
			// This changes state on the wrapped checker, not on this wrapper.
			versionChkr.SetLogFileToPath(logFilePath);
		}

		#endregion

		#region Package Manager
		/// <summary>
		/// CallPackageManagerToUpdateCodesysCompData
		/// </summary>
		private void CallPackageManagerToUpdateCodesysCompData(string profileName)
		{
			int cmndExecutionStatus = CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(profileName);
			// Zero is taken as success; any other status is only written to the detailed log, and
			// construction continues either way.
			if (cmndExecutionStatus != 0)
			{
				Log.Detailed.LogInformation("Error occured while calling silent package manager executable to get installed codesys package data.");
			}
			else
			{
				Log.Detailed.LogInformation("InstalledPackages.xml is updated with the latest installed codesys packages data.");
			}
		}
		#endregion

		public IList<IComponentInstallData> GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
		{
			// Public rather than explicit, so callers holding the concrete type can pass a
			// customerPkgScope; it selects the matching overload on the wrapped checker.
			return this.versionChkr.GetInstalledComponentLst(abVersionDescFile, customerPkgScope);
		}
	}
}
