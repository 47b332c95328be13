/*
 * Reads the product description file into a list of release versions and builds from it an
 * extended model with a parsed version and release flags for each one. The constructor loads the
 * list, and GetAllAutomationBuilderVersion then runs two passes over it. The first pass copies
 * each entry's data and decides whether it is a service release. The second pass checks each
 * baseline against the complete list for a service release with the same major and minor numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.Installer.ProductResources;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
    public class AutomationBuilderVersionExtended : AutomationBuilderVersion
    {
        /// <summary>
        /// Filled only by the constructor, so every instance reads the description file on
        /// creation, including each one built inside GetAllAutomationBuilderVersion.
        /// </summary>
        private readonly IList<AutomationBuilderVersion> lstAllAbVersions;

        public AutomationBuilderVersionExtended()
        {
            Product productObj = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            // A null deserialization result fails this requirement before the list is read.
            Log.Detailed.Require(null != productObj, "Error in deserializing Previous Release Option Components");
            lstAllAbVersions = productObj.AutomationBuilderVersions.ToList();
        }

        public Version VersionObj
        {
            get;
            private set;
        }

        public bool IsServiceRelease
        {
            get;
            private set;
        }

        public bool IsBaselineHasServiceReleasedVersion
        {
            get;
            private set;
        }

        public IList<AutomationBuilderVersionExtended> GetAllAutomationBuilderVersion()
        {
            Log.Detailed.LogInformation("Loading All Previous Release Component description Xmls...");
            var lstAbVersionExtends = new List<AutomationBuilderVersionExtended>();

            Log.Detailed.Require(lstAllAbVersions != null, InstallerProductResources.ToolName + " versions are null");
            lstAllAbVersions.ToList().ForEach(abVersionObj =>
            {
                var abVersionObjVersion = new Version();
                var currentAbVersion = new AutomationBuilderVersionExtended();
                currentAbVersion.Version = abVersionObj.Version;
                // When the text does not parse, TryParse sets the out value to null, so VersionObj
                // becomes null and the entry counts as neither a service release nor a baseline
                // with one.
                Version.TryParse(abVersionObj.Version, out abVersionObjVersion);

                //Added to fill the model of table Automation_Builder_Version with absolute values
                currentAbVersion.VersionObj = abVersionObjVersion;
                // Build is -1 when the text has only two parts: "3.1" gives false, "3.1.0" gives
                // false, and "3.1.2" gives true.
                currentAbVersion.IsServiceRelease = abVersionObjVersion != null && abVersionObjVersion.Build > 0;

                currentAbVersion.CompatibleComponentVersions = abVersionObj.CompatibleComponentVersions;
                currentAbVersion.Copyright = abVersionObj.Copyright;
                currentAbVersion.Description = abVersionObj.Description;
                currentAbVersion.InstallerData = abVersionObj.InstallerData;
                currentAbVersion.Language = abVersionObj.Language;
                currentAbVersion.ProductName = abVersionObj.ProductName;
                currentAbVersion.ReleaseLabel = abVersionObj.ReleaseLabel;
                currentAbVersion.UpdateURL = abVersionObj.UpdateURL;
               
                lstAbVersionExtends.Add(currentAbVersion);
            });

            // This pass runs only after every entry is built, because each baseline is compared
            // with the complete list.
            lstAbVersionExtends.ToList().ForEach(abVersion =>
            {
                abVersion.IsBaselineHasServiceReleasedVersion = (!abVersion.IsServiceRelease && abVersion.VersionObj != null) ? CheckIfBaselineHasServiceReleasedVersion(lstAbVersionExtends, abVersion) : false;
            });

            return lstAbVersionExtends;
        }

        private  bool CheckIfBaselineHasServiceReleasedVersion(IList<AutomationBuilderVersionExtended> lstAbVersionExt, AutomationBuilderVersionExtended selAbVerExt)
        {
            // The Version inequality operator compares values. Baseline "3.1" matches "3.1.2" but
            // not a duplicate "3.1". The caller has already made sure the selected entry's
            // VersionObj is non-null.
            return lstAbVersionExt.FirstOrDefault(abReleasedVer => abReleasedVer.VersionObj != null && abReleasedVer.VersionObj.Major == selAbVerExt.VersionObj.Major  &&
                                                           abReleasedVer.VersionObj.Minor == selAbVerExt.VersionObj.Minor &&
                                                           selAbVerExt.VersionObj != abReleasedVer.VersionObj) != null;
        }
    }
}
