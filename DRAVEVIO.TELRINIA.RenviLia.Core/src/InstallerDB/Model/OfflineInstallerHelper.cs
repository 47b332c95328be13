/*
 * Finds which install options cannot be upgraded from an offline package. The public method loads
 * the offline XML and collects outdated components from two sources, both reached through the
 * `InstallerDataMgr.Instance` singleton: entries from the version description file whose installed
 * version is below the described one, and components of previously installed products that the
 * version checker flags `NEEDUPDATE`. An outdated component's option is reported when the offline
 * XML has no `Component` element with the same GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.RenviLia.Utilities.Logging;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
    public class OfflineInstallerHelper
    {
        public List<String> IsAllInstalledOptionIsNotUpgradableOffline(string offlineDataXmlFilePath)
        {
            // Loading happens first, so a missing or malformed file throws before any version data
            // is queried.
            XElement xmlDocOffline = XElement.Load(offlineDataXmlFilePath);
            //Get installed component in AB version file 
            IList<IComponentInstallData> abCompInstalled = GetLatestABVersionComponentsInstalled();
            //Previous installed component if any needs update like service pack etc
            IList<IComponentInstallData> preCompNeedsUpdate = GetPreviousInstalledComponentsAndNeedsUpdate();

            // Nothing removes duplicates across the two sources, so one component may be checked
            // twice; the `Contains` guard below keeps the result unaffected.
            foreach (IComponentInstallData comp in preCompNeedsUpdate)
                abCompInstalled.Add(comp);

            List<String> OptionsNotUpgradable = new List<string>();
            List<String> OptionsUpgradable = new List<string>();   
            foreach (IComponentInstallData component in abCompInstalled)
            {
                // An option already found not upgradable is skipped; otherwise every outdated
                // component of the option is checked.
                if (!OptionsNotUpgradable.Contains(component.OptionName.Trim()))
                {
                    if (component.CompInstalledProductVersion < System.Version.Parse(component.CompDescVersion))
                    {
                        // Ids are compared as parsed GUIDs, not as raw text. Every `Component`
                        // element must carry an `id` that parses as a GUID, or this throws. Only
                        // whether a match exists matters, because any descendant of the loaded
                        // root has a parent.
                        var parentnode = xmlDocOffline.Descendants("Component").Where(el => Guid.Parse(((string)el.Attribute("id")).ToLower()) == Guid.Parse(component.CompDescId.ToLower())).Select(el => el.Parent).FirstOrDefault();
                        if (parentnode == null)
                        {
                            // Once an option is added here, its later components are skipped, so
                            // each name appears at most once. An option still lands here if an
                            // earlier component of it matched.
                            OptionsNotUpgradable.Add(component.OptionName.Trim());
                         }
                        else
                        {
                            OptionsUpgradable.Add(component.OptionName.Trim());
                        }
                    }
                 }
             }
             // Option names are trimmed, and the list is empty when nothing is outdated or every
             // outdated component has a match.
             return OptionsNotUpgradable;

        }

        /// <summary>
        /// Get Installed component in AB version file 
        /// </summary>
        private IList<IComponentInstallData> GetLatestABVersionComponentsInstalled()
        {
            IVersionChecker ABtoolVerChkInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

            IList<IComponentInstallData> tempAbCompInstalled = ABtoolVerChkInstance.GetInstalledComponentLst(InstallerDataMgr.Instance.ABVersionDescriptionFilePath);
            IList<IComponentInstallData> installedComponentLst = new List<IComponentInstallData>();

            foreach (IComponentInstallData componentInstallData in tempAbCompInstalled)
            {

                // Only components installed below their described version are kept.
                if (componentInstallData.CompInstalledProductVersion < System.Version.Parse(componentInstallData.CompDescVersion))
                {
                    installedComponentLst.Add(componentInstallData);
                }
            }

            // Grouping on an anonymous type compares id and installed version by value and keeps
            // the first entry. If two options share such a component, only the first option's name
            // reaches the upgradability check.
            installedComponentLst = installedComponentLst.GroupBy(comp => new {comp.CompDescId, comp.CompInstalledProductVersion})
                                                                 .Select(uniqComp => uniqComp.First()).ToList();
            return installedComponentLst;

        }

        /// <summary>
        /// Previous installed component if any needs update like service pack etc
        /// </summary>
        private IList<IComponentInstallData> GetPreviousInstalledComponentsAndNeedsUpdate()
        {
            var previousInstalledComponent = new List<IComponentInstallData>();
            IVersionChecker ABtoolVerChkInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            IList<PreviousProductInfo> installedProducts = InstallerDataMgr.Instance.GetAllCbpOpnComponents();
            IComponentResult componentResult=null;

            foreach (var installedProduct in installedProducts)
            {
                foreach (IInstallerCbpComponent installedComponent in installedProduct.LstComponents)
                {
                    // Components with a null, empty or whitespace-only install key are never
                    // queried.
                    if (!String.IsNullOrEmpty(installedComponent.InstallKey) &&
                        !String.IsNullOrEmpty(installedComponent.InstallKey.Trim()))
                    {
                        componentResult = ABtoolVerChkInstance.CheckIfComponentInstalled(installedComponent.Id.ToString(),
                                                                                         installedComponent.Version,
                                                                                         InstallerDataMgr.Instance.ABVersionDescriptionFilePath,
                                                                                         false);
                        // A null result or any status other than `NEEDUPDATE` is ignored.
                        if (componentResult != null &&
                            componentResult.CompInstallStatus == ComponentInstalledStatus.NEEDUPDATE)
                        {
                            previousInstalledComponent.Add(componentResult.GetCompInstallData);
                        }
                    }
                }
            }

            List<IComponentInstallData> previousInstalledComponentsAndNeedsUpdate = new List<IComponentInstallData>();
            foreach (var component in previousInstalledComponent)
            {
                previousInstalledComponentsAndNeedsUpdate.Add(component);
            }


            // This is the same id-and-version deduplication as in the method above, keeping the
            // first entry of each group.
            previousInstalledComponentsAndNeedsUpdate = previousInstalledComponentsAndNeedsUpdate.GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
                                                       .Select(uniqComp => uniqComp.First()).ToList();
            return previousInstalledComponentsAndNeedsUpdate;
        }
    }
}
