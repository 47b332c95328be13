/*
 * Implements IVersionChecker1 by passing each call unchanged to ABVersionChecker.Instance and
 * returning its result, so results and exceptions are those of that shared checker. The
 * IVersionChecker members are explicit interface implementations and are reachable only through an
 * interface reference; the two-argument GetInstalledComponentLst is public and callable on the
 * class. Before any call is forwarded, the constructor may refresh the installed-package data
 * once, by asking the package manager for the PROFILE_TO_GET_INSTALLED_PACKAGES profile.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
  public class InstallerVersionChecker : IVersionChecker1
  {
    /// <summary>
    /// Target of every forwarded call; it is set in the constructor and never replaced.
    /// </summary>
    private IVersionChecker1 versionChkr;

    public InstallerVersionChecker()
    {
      this.versionChkr = ABVersionChecker.Instance;
      // The refresh runs only when AutomationBuilderSpecificAction is true and
      // IsPackagesXmlUpdatedWhenABLaunched is false; in every other case construction ends here.
      if (!InstallerDataMgr.Instance.AutomationBuilderSpecificAction || InstallerDataMgr.Instance.IsPackagesXmlUpdatedWhenABLaunched)
        return;
      this.CallPackageManagerToUpdateCodesysCompData(InstallerDataMgr.PROFILE_TO_GET_INSTALLED_PACKAGES);
    }

    /// <summary>
    /// Each explicit member below follows the same pattern: every argument is passed unchanged,
    /// including the out parameter of GetInConsistentComponentLst, and the inner checker's result
    /// is returned.
    /// </summary>
    IComponentResult IVersionChecker.CheckIfComponentInstalled(
      string compDescId,
      string compDescVersion,
      string abVersionDescFile,
      bool exact)
    {
      return this.versionChkr.CheckIfComponentInstalled(compDescId, compDescVersion, abVersionDescFile, exact);
    }

    IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
    {
      return this.versionChkr.CheckIfComponentInstalled(compInfo);
    }

    IComponentInfo IVersionChecker.CreateComponentInfo(
      string compDescId,
      string compDescVersion,
      Dictionary<string, string> collKeyFiles,
      string compName,
      string compDes,
      DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType typeOfComp)
    {
      return this.versionChkr.CreateComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDes, typeOfComp);
    }

    IComponentInfo IVersionChecker.CreateComponentInfo(
      string compDescId,
      string compDescVersion,
      string compInstallCheckId,
      string compInstallCheckVersion,
      string compName,
      string compDesc,
      DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.ComponentType typeOfComp)
    {
      return this.versionChkr.CreateComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, compName, compDesc, typeOfComp);
    }

    string IVersionChecker.GetAutomationBuilderLatestReleasedVersion(string abVersionDescFile)
    {
      return this.versionChkr.GetAutomationBuilderLatestReleasedVersion(abVersionDescFile);
    }

    string IVersionChecker.GetAutomationBuilderReleaseLabel
    {
      get
      {
        return this.versionChkr.GetAutomationBuilderReleaseLabel;
      }
    }

    string IVersionChecker.GetAutomationBuilderVersion
    {
      get
      {
        return this.versionChkr.GetAutomationBuilderVersion;
      }
    }

    string IVersionChecker.GetAutomationBuilderVersionWithRevision
    {
      get
      {
        return this.versionChkr.GetAutomationBuilderVersionWithRevision;
      }
    }

    string IVersionChecker.GetComponentDescription(string compDescId, string abVersionDescFile)
    {
      return this.versionChkr.GetComponentDescription(compDescId, abVersionDescFile);
    }

    string IVersionChecker.GetComponentName(string compDescId, string abVersionDescFile)
    {
      return this.versionChkr.GetComponentName(compDescId, abVersionDescFile);
    }

    IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(
      string id,
      string version,
      string abVersionDescFile)
    {
      return this.versionChkr.GetComponentXmlObject(id, version, abVersionDescFile);
    }

    IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(
      string abVersionDescFile,
      out AutomationBuilderProduct abProductInfo)
    {
      return this.versionChkr.GetInConsistentComponentLst(abVersionDescFile, out abProductInfo);
    }

    IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
    {
      return this.versionChkr.GetInstalledComponentLst(abVersionDescFile);
    }

    IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(
      string abVersionDescFile)
    {
      return this.versionChkr.GetLatestABVersionComponentsInstalled(abVersionDescFile);
    }

    /// <summary>
    /// Public rather than explicit, so it can be called on InstallerVersionChecker directly;
    /// customerPkgScope is handed to the inner checker unchanged.
    /// </summary>
    public IList<IComponentInstallData> GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
    {
      return versionChkr.GetInstalledComponentLst(abVersionDescFile, customerPkgScope);
    }

    IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(
      string abVersionDescFile)
    {
      return this.versionChkr.GetLatestBaselineVersionComponentsInstalled(abVersionDescFile);
    }

    IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(
      string abVersionDescFile)
    {
      return this.versionChkr.GetNewestComponentsVersionInstalled(abVersionDescFile);
    }

    void IVersionChecker.SetLogFileToPath(string logFilePath)
    {
      this.versionChkr.SetLogFileToPath(logFilePath);
    }

    /// <summary>
    /// GetInstalledCodesysPackagesForProfile reports success with zero; any other value is only
    /// logged, and the constructor finishes normally either way.
    /// </summary>
    private void CallPackageManagerToUpdateCodesysCompData(string profileName)
    {
      if (CodesysPackageComponentDocument.GetInstalledCodesysPackagesForProfile(profileName) != 0)
      {
        Log.Detailed.LogInformation("Error occured while calling silent package manager executable to get installed codesys package data.");
      }
      else
      {
        Log.Detailed.LogInformation("InstalledPackages.xml is updated with the latest installed codesys packages data.");
      }
    }
  }
}
