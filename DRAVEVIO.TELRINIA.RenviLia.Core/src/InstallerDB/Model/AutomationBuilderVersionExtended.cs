/*
 * Reads the list of released suite versions from the version-check XML and turns each entry into
 * an extended copy that carries a parsed System.Version and two flags. The constructor loads the
 * list. GetAllAutomationBuilderVersion copies the base fields and sets IsServiceRelease from the
 * parsed build number. A second pass over the finished list then marks baseline versions that
 * share major and minor numbers with another entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.Installer.ProductResources;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
    public class AutomationBuilderVersionExtended : AutomationBuilderVersion
    {
        private readonly IList<AutomationBuilderVersion> lstAllAbVersions;

        public AutomationBuilderVersionExtended()
        {
            // The XML is read on every construction, including each copy made in
            // GetAllAutomationBuilderVersion, so the file is deserialized once per listed version.
            var product = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.VersionCheckXmlFilePath, null);
            Log.Detailed.Require(product != null, "Error in deserializing Previous Release Option Components");
            lstAllAbVersions = product.AutomationBuilderVersions.ToList();
        }

        public Version VersionObj { get; private set; }
        public bool IsServiceRelease { get; private set; }

        public bool IsBaselineHasServiceReleasedVersion { get; private set; }

        public IList<AutomationBuilderVersionExtended> GetAllAutomationBuilderVersion()
        {
            Log.Detailed.LogInformation("Loading All Previous Release Component description Xmls...");
            IList<AutomationBuilderVersionExtended> lstAbVersionExt = new List<AutomationBuilderVersionExtended>();

            Log.Detailed.Require(lstAllAbVersions != null, InstallerProductResources.ToolName + " versions are null");

            foreach (var abVer in lstAllAbVersions)
            {
                Version versionObj = null;
                var abVerExt = new AutomationBuilderVersionExtended();
                abVerExt.Version = abVer.Version;
                Version.TryParse(abVer.Version, out versionObj);
                abVerExt.VersionObj = versionObj;
                // Build is -1 for a two-part string, so "2.1" and "2.1.0" are not service releases
                // while "2.1.1" is; an unparseable string leaves VersionObj null and the flag
                // false.
                abVerExt.IsServiceRelease = versionObj != null && versionObj.Build > 0;
                abVerExt.CompatibleComponentVersions = abVer.CompatibleComponentVersions;
                abVerExt.Copyright = abVer.Copyright;
                abVerExt.Description = abVer.Description;
                abVerExt.InstallerData = abVer.InstallerData;
                abVerExt.Language = abVer.Language;
                abVerExt.ProductName = abVer.ProductName;
                abVerExt.ReleaseLabel = abVer.ReleaseLabel;
                abVerExt.UpdateURL = abVer.UpdateURL;
                lstAbVersionExt.Add(abVerExt);
            }

            foreach (var abVextObj in lstAbVersionExt)
            {
                // Runs after the first loop because the check scans the complete list; the null
                // test also keeps the check from dereferencing a null VersionObj.
                abVextObj.IsBaselineHasServiceReleasedVersion = !abVextObj.IsServiceRelease && abVextObj.VersionObj != null && CheckIfBaselineHasServiceReleasedVersion(lstAbVersionExt, abVextObj);
            }

            return lstAbVersionExt;
        }

        private bool CheckIfBaselineHasServiceReleasedVersion(IList<AutomationBuilderVersionExtended> lstAbVersionExt, AutomationBuilderVersionExtended selAbVerExt)
        {
            // Version's != compares by value, so the entry itself and any equal duplicate are
            // skipped; for "2.1", an entry "2.1.1" matches and makes the result true.
            var foundServiceReleaseVersion = lstAbVersionExt.FirstOrDefault(abReleasedVer => abReleasedVer.VersionObj != null && abReleasedVer.VersionObj.Major == selAbVerExt.VersionObj.Major &&
                    abReleasedVer.VersionObj.Minor == selAbVerExt.VersionObj.Minor && selAbVerExt.VersionObj != abReleasedVer.VersionObj);

            return foundServiceReleaseVersion != null;
        }
    }
}
