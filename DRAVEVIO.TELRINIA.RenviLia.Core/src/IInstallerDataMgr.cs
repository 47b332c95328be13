/*
 * Contract for the installer's data: the version-check XML path, product update info, option sets,
 * repository creation per InstallMode, and component lookup by id and version.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
  public interface IInstallerDataMgr
  {
    string VersionCheckXmlFilePath { get; set; }

    ProductUpdateInfo ProductUpdate { get; }

    IList<OptionSetDocument> GetAllOptionSets();

    void CreateRepository(InstallMode mode, bool rebuildRepository = false);

    IInstallerComponent GetComponentDescriptionFromId(
      string id,
      string version,
      bool isExactMatch);
  }
}
