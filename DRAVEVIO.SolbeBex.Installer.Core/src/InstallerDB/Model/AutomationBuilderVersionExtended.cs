/*
 * Reads every release version entry from the version description XML at construction and builds
 * enriched copies of them with a parsed Version, a service-release flag and a flag saying whether
 * a baseline release has another release with the same major and minor numbers. Each copy is made
 * with this same constructor, so the XML is read again for every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.ProductResources;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
    public class AutomationBuilderVersionExtended : AutomationBuilderVersion
    {
        /// <summary>
        /// Raw version entries, filled once by the constructor and read by
        /// GetAllAutomationBuilderVersion.
        /// </summary>
        readonly IList<AutomationBuilderVersion> lstAllAbVersions;
        public AutomationBuilderVersionExtended()
        {
            var objProduct = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            Log.Detailed.Require(objProduct != null, "Error in deserializing Previous Release Option Components");

             lstAllAbVersions = objProduct.AutomationBuilderVersions.ToList();
        }

        public Version VersionObj
        {
            get; private set;
        }

        public bool IsServiceRelease
        {
            get; private set;
        }

        public bool IsBaselineHasServiceReleasedVersion
        {
            get; private set;
        }

        public IList<AutomationBuilderVersionExtended> GetAllAutomationBuilderVersion()
        {
            Log.Detailed.LogInformation("Loading All Previous Release Component description Xmls...");

            IList<AutomationBuilderVersionExtended> lstAbVersionExtends = new List<AutomationBuilderVersionExtended>();
            Log.Detailed.Require(lstAllAbVersions != null, InstallerProductResources.ToolName + " versions are null");

            lstAllAbVersions.ToList().ForEach(abVersionObj => 
            {
                Version versionObj =null;
                var abVersion = new AutomationBuilderVersionExtended
                {                    
                    Version = abVersionObj.Version,
                };

                // On a parse failure versionObj stays null. "2.1.3" has Build 3 and counts as a
                // service release, while "2.1.0" (Build 0) and "2.1" (Build -1) do not.
                System.Version.TryParse(abVersionObj.Version, out versionObj);
                abVersion.VersionObj = versionObj;
                abVersion.IsServiceRelease = versionObj != null && versionObj.Build > 0;
                abVersion.CompatibleComponentVersions = abVersionObj.CompatibleComponentVersions;
                abVersion.Copyright = abVersionObj.Copyright;
                abVersion.Description = abVersionObj.Description;
                abVersion.InstallerData = abVersionObj.InstallerData;
                abVersion.Language = abVersionObj.Language;
                abVersion.ProductName = abVersionObj.ProductName;
                abVersion.ReleaseLabel = abVersionObj.ReleaseLabel;
                abVersion.UpdateURL = abVersionObj.UpdateURL;
                lstAbVersionExtends.Add(abVersion);
            });

            lstAbVersionExtends.ToList().ForEach(abVersion =>{
                // The || is evaluated before ?:, so service releases and entries with unparsable
                // versions get false without searching. Only parsed baselines are checked.
                abVersion.IsBaselineHasServiceReleasedVersion = abVersion.IsServiceRelease || abVersion.VersionObj == null ? false : CheckIfBaselineHasServiceReleasedVersion(lstAbVersionExtends, abVersion);
            });

            return lstAbVersionExtends;
        }

        private bool CheckIfBaselineHasServiceReleasedVersion(IList<AutomationBuilderVersionExtended> lstAbVersionExt, AutomationBuilderVersionExtended selAbVerExt)
        {
            // Version compares by value, so a duplicate "2.1.0" entry does not count, but "2.1.3"
            // makes "2.1.0" return true. Entries with a null VersionObj are skipped.
            return lstAbVersionExt.FirstOrDefault(abReleasedVer =>( abReleasedVer.VersionObj != null && abReleasedVer.VersionObj.Major == selAbVerExt.VersionObj.Major
                                                            && abReleasedVer.VersionObj.Minor == selAbVerExt.VersionObj.Minor
                                                               && selAbVerExt.VersionObj !=abReleasedVer.VersionObj)) !=null;
        }
    }
}
