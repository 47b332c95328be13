/*
 * Declares the installer data manager's contract: option set documents, product update info,
 * repository creation for an install mode, component lookup by id and version, a downloaded-file
 * hash map and a version description file path.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    public interface IInstallerDataMgr
    {
        IList<OptionSetDocument> GetAllOptionSets();
        
        ProductUpdateInfo ProductUpdate
        {
            get;
        }

        void CreateRepository(InstallMode mode, bool rebuildRepository = false);

        IInstallerComponent GetComponentDescriptionFromId(String id, string version, bool isExactMatch);

        IDictionary<string, string> CollDownloadedFileHash { get; set; }

        string DABVersionDescriptionFilePath { get; set; }

    }
}
