using System;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// Access to the option sets, the component repository, product update information and download
    /// locations.
    /// </summary>
    public interface IInstallerDataMgr
    {

        /// <summary>
        /// List/Collections of OptionSet Documents.
        /// </summary>
        IList<OptionSetDocument> GetAllOptionSets();

        /// <summary>
        /// Method/Api to Create the Repostiory.
        /// </summary>
        void CreateRepository(InstallMode mode, bool rebuildRepository = false);

        /// <summary>
        /// Method/Api to Get Component object from the component id and version number.
        /// </summary>
        IInstallerComponent GetComponentDescriptionFromId(string id, string version, bool isExactMatch);

        /// <summary>
        ///Method/Api to Get Product update info from the blob.
        /// </summary>
        ProductUpdateInfo ProductUpdate { get; }

        /// <summary>
        /// File path where DAB Version Description XML is present.
        /// </summary>
        string DABVersionDescriptionFilePath { set; get; }

        /// <summary>
        /// Hash table containing component ID to file path of their downloaded file.
        /// </summary>
        IDictionary<string, string> CollDownloadedFileHash { get; set; }
    }
}
