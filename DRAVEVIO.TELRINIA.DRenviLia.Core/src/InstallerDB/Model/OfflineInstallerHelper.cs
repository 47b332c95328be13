/*
 * Works out which installed options a prepared offline installer cannot upgrade. The public check
 * loads the offline data XML and gathers installed components from two sources through the
 * installer data manager's version checker. For each component whose installed version is below
 * its described version, it looks for a Component element with a matching id in the XML. An option
 * is reported when any of its outdated components has no match. Both gathering helpers collapse
 * entries that share a description id and an installed version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
    public class OfflineInstallerHelper
    {
        /// <summary>
        /// Identifying options that cannot be updated by offline modify in prepared installer
        /// </summary>
        public List<string> IsAllInstalledOptionIsNotUpgradableOffline(string offlineDataXmlFilePath)
        {
            Log.Detailed.LogInformation("Checking Completeness of offline instsller to upgrade all installed components");
            var unableToUpdateInstalledOption = new List<string>();
            var updatableOption = new List<string>();
            try
            {

                // With DTD processing prohibited, a file that contains a DTD fails to load, and
                // the method ends in the catch block with an empty result.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                XElement xmlOffline;
                using (var reader = XmlReader.Create(offlineDataXmlFilePath, readerSettings))
                {
                    xmlOffline = XElement.Load(reader);
                }

                // ToList returns a List, so components from the second source can be appended to
                // it. Duplicates are removed only within each source, so a component that appears
                // in both sources is checked twice.
                IList<IComponentInstallData> installedComponent = GetLatestABVersionComponentsInstalled();
                foreach (var compPrevInstalled in GetPreviousInstalledComponentsAndNeedsUpdate())
                {
                    installedComponent.Add(compPrevInstalled);
                }

                foreach (var component in installedComponent)
                {
                    // Options already found not upgradable are skipped; other options keep being
                    // checked component by component.
                    if (unableToUpdateInstalledOption.Contains(component.OptionName.Trim()))
                        continue;

                    Version compVersion = null;
                    Version.TryParse(component.CompDescVersion, out compVersion);
                    // Only outdated components are looked up. For example, installed 1.2 with
                    // described 1.3 is checked, while installed 1.3 with described 1.3 is skipped.
                    if (component.CompInstalledProductVersion < compVersion)
                    {
                        // Both the id attribute and CompDescId are parsed as GUIDs, so letter case
                        // and brace formats do not affect the match, and only whether a match
                        // exists is used. A Component element with a missing or non-GUID id makes
                        // this line throw, which ends the whole scan in the catch block.
                        var comp =
                            xmlOffline.Descendants("Component").Where(el => Guid.Parse(((string)el.Attribute("id")).ToLower()) == (Guid.Parse(component.CompDescId.ToLower()))).Select(el => el.Parent).FirstOrDefault();

                        if (comp == null)
                        {
                            Log.Detailed.LogInformation("component {0} is missing in prapared offline installer", component.CompDescId);
                            // Once one component of an option is missing, the whole option is
                            // reported, and the check at the top of the loop skips that option's
                            // remaining components. Trimming makes "Opt " and "Opt" count as one
                            // option.
                            unableToUpdateInstalledOption.Add(component.OptionName.Trim());
                        }
                        else
                            updatableOption.Add(component.OptionName.Trim());
                    }
                }

            }
            catch (Exception ex)
            {
                string err = "Failed to detect the Completeness of offline instsller to upgrade all installed components.";
                Log.Detailed.LogInformation("{0}.{1}", err, ex.Message);
                Log.Detailed.HandleException(err, ex);
            }
            // After an exception, the list holds only the options found before the failure, so an
            // empty result does not by itself mean every option can be upgraded.
            return unableToUpdateInstalledOption;

        }

        /// <summary>
        /// Keeps the first entry for each pair of description id and installed version. For
        /// example, (A, 1.0), (A, 1.0), (A, 2.0) become (A, 1.0) and (A, 2.0).
        /// </summary>
        private IList<IComponentInstallData> GetLatestABVersionComponentsInstalled()
        {
            return InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetLatestABVersionComponentsInstalled(InstallerDataMgr.Instance.DABVersionDescriptionFilePath)
                                             .GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
                                             .Select((uniqComp) => { return uniqComp.First(); }).ToList<IComponentInstallData>();
        }

        private IList<IComponentInstallData> GetPreviousInstalledComponentsAndNeedsUpdate()
        {
            List<IComponentInstallData> prevInstalledComp = new List<IComponentInstallData>();
            var versionChk = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            var installedProducts = InstallerDataMgr.Instance.GetAllCbpOpnComponents();
            IComponentResult chkResult = null;
            foreach (var prevProduct in installedProducts)
            {
                foreach (var comp in prevProduct.LstComponents)
                {
                    // A component is checked only when its install key is not blank, so a key made
                    // only of spaces is skipped too. The check passes exact as false, and only
                    // results with status NewerCompInstalled are kept.
                    if (!String.IsNullOrEmpty(comp.InstallKey) && !String.IsNullOrEmpty(comp.InstallKey.Trim()))
                    {
                        chkResult = versionChk.CheckIfComponentInstalled(comp.Id.ToString(), comp.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false);
                        if (chkResult != null && chkResult.CompInstallStatus == ComponentInstalledStatus.NewerCompInstalled)
                            prevInstalledComp.Add(chkResult.GetCompInstallData);
                    }
                }
            }

            var comps = new List<IComponentInstallData>();
            foreach (var prevComp in prevInstalledComp)
            {
                comps.Add(prevComp);
            }
            // Applies the same id-and-version deduplication as
            // GetLatestABVersionComponentsInstalled, because several previous products can list
            // the same component.
            comps = comps.GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
                                             .Select((uniqComp) => { return uniqComp.First(); }).ToList<IComponentInstallData>();
            return comps;
        }
    }
}
