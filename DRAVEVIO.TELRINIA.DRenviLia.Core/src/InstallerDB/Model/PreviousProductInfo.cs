using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
    /// <summary>
    /// Record previous products containing automation builder baseline and service release information
    /// It returns only highest version
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name = {Name}, Version = {Version}")]
    public class PreviousProductInfo
    {
        public const string AutomationBuilderName = "Drive Application Builder";

        public string Name { get; set; }

        public Version Version { get; set; }

        public IList<IInstallerCbpComponent> LstComponents { get; set; }

        public IList<PreviousProductInfo> Dependency { get; set; }

        public IList<AutomationBuilderVersionExtended> LstABPrevProdVersion { get; private set; }

        /// <summary>
        /// Gets the previous automation builder products.
        /// </summary>
        /// <param name="lstAbPrevProdVersions">The list ab previous product versions.</param>
        /// <returns>List of previous products</returns>
        public IList<PreviousProductInfo> GetAllPreviousAbProducts(IList<AutomationBuilderVersionExtended> lstAbPrevProdVersions)
        {
            LstABPrevProdVersion = lstAbPrevProdVersions;
            IList<PreviousProductInfo> lstPrevProducts = new List<PreviousProductInfo>();
            List<IInstallerCbpComponent> comps;
            // Keeps only versions that equal the maximum of their Major.Minor group, either among
            // baselines (Build 0) or among service releases (Build non-zero), then orders newest
            // first. For example, given 2.1.0, 2.1.1 and 2.1.2, both 2.1.0 and 2.1.2 survive. Max
            // over an empty group returns null, so that side of the test is simply false.
            foreach (AutomationBuilderVersionExtended versionObj in LstABPrevProdVersion.ToList().FindAll(
                        abPrevProdObj => GetHighestBaselineAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj ||
                        GetHighestServiceAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj)
                        .OrderByDescending(verObj => (verObj.VersionObj.Major))
                        .ThenByDescending(verminObj => verminObj.VersionObj.Minor)
                        .ThenByDescending(verbuld => verbuld.VersionObj.Build)
                        .ThenByDescending(verrev => verrev.VersionObj.Revision).ToList())
            {
                comps = new List<IInstallerCbpComponent>();

                /* Now check if its service release,
                 * if yes, then first we need to get list of all components from service release and then again fetch list of
                 * all components for which installforcompatibility is only true from base version. For these components only map the current baseline Ids
                 * if its a base version and it doesn't have a service release version, then fetch the components with installforcompatibility true
                 */
                if (versionObj.IsServiceRelease)
                {
                    // Service release components come first so that GetBaseVersionComponents can
                    // skip any baseline component whose Id is already taken from the service
                    // release.
                    comps.AddRange(GetServiceReleaseComponents(versionObj));
                    comps.AddRange(GetBaseVersionComponents(versionObj, comps));
                    PreviousProductInfo prevProd = AddPreviousProducts(comps, versionObj);

                    if (prevProd != null)
                    {
                        lstPrevProducts.Add(prevProd);
                    }
                }
                else if (!versionObj.IsBaselineHasServiceReleasedVersion)
                {
                    comps.AddRange(GetBaseVersionComponents(versionObj, comps));
                    PreviousProductInfo prevProduct = AddPreviousProducts(comps, versionObj);
                    if (prevProduct != null)
                    {
                        lstPrevProducts.Add(prevProduct);
                    }
                }

                // Runs on every pass, so the Dependency lists on products added earlier are
                // rebuilt each time against the growing list.
                AddDependency(lstPrevProducts);
            }
            return lstPrevProducts;
        }

        /// <summary>
        /// Gets the highest baseline ab version.
        /// </summary>
        /// <param name="abPrevProdObj">The ab previous product obj.</param>
        /// <returns>baseline list</returns>
        private IList<AutomationBuilderVersionExtended> GetHighestBaselineAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
        {
            // Matches every baseline (Build 0) with the same Major.Minor, including abPrevProdObj
            // itself when it is a baseline.
            return LstABPrevProdVersion.ToList().FindAll(delegate(AutomationBuilderVersionExtended baselineAbVerObj) { return (baselineAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major && baselineAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor && baselineAbVerObj.VersionObj.Build == 0); });
        }

        /// <summary>
        /// Gets the highest service ab version.
        /// </summary>
        /// <param name="abPrevProdObj">The ab previous product obj.</param>
        /// <returns>List of service release </returns>
        private IList<AutomationBuilderVersionExtended> GetHighestServiceAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
        {
            // Matches every service release (Build non-zero) with the same Major.Minor as
            // abPrevProdObj.
            return LstABPrevProdVersion.ToList().FindAll(delegate(AutomationBuilderVersionExtended serviceReleaseAbVerObj) { return (serviceReleaseAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major && serviceReleaseAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor && serviceReleaseAbVerObj.VersionObj.Build != 0); });
        }

        /// <summary>
        /// Gets the service release components.
        /// </summary>
        /// <param name="abVersionExtended">The automation builder version extended.</param>
        /// <returns>List of service release components</returns>
        private IList<IInstallerCbpComponent> GetServiceReleaseComponents(AutomationBuilderVersionExtended abVersionExtended)
        {
            // A component counts only when InstallForCompatibility is both specified and true.
            IList<Component> comps = abVersionExtended.InstallerData.ToList().FindAll(comp => (comp.InstallForCompatibilitySpecified && comp.InstallForCompatibility));
            return AddAbComponents(comps);
        }

        /// <summary>
        /// Gets the base version components.
        /// </summary>
        /// <param name="abBaselineVersion">The ab baseline version.</param>
        /// <param name="lstHighestAbVersComp">The list of highest ab version comp.</param>
        /// <returns>list</returns>
        private IList<IInstallerCbpComponent> GetBaseVersionComponents(AutomationBuilderVersionExtended abBaselineVersion, IList<IInstallerCbpComponent> lstHighestAbVersComp)
        {
            // For a service release, swaps in the first baseline (Build 0) in the list with the
            // same Major.Minor. If no such baseline is listed, the service release itself is kept.
            if (abBaselineVersion.IsServiceRelease)
            {
                // in case the result of matching products has no baseline of matching service release, we need to pick the latest baseline to update,
                // it can happen when the same baseline has more than one service release in the product version collection
                abBaselineVersion = LstABPrevProdVersion.FirstOrDefault(baselineVer => (baselineVer.VersionObj.Major == abBaselineVersion.VersionObj.Major && baselineVer.VersionObj.Minor == abBaselineVersion.VersionObj.Minor && baselineVer.VersionObj.Build == 0)) ?? abBaselineVersion;
            }

            IList<Component> comps = abBaselineVersion.InstallerData.ToList().FindAll(comp => (comp.InstallForCompatibilitySpecified && comp.InstallForCompatibility));
            Guid baselineId = Guid.Empty;
            // Drops components whose ID is not a valid Guid, and components whose Id already
            // appears in lstHighestAbVersComp, so no Id is added twice.
            comps = comps.ToList().FindAll(delegate(Component baselineComp) { return (Guid.TryParse(baselineComp.ID, out baselineId) && (lstHighestAbVersComp.FirstOrDefault(isCompExist => isCompExist.Id == baselineId) == null)); });
            return AddAbComponents(comps);
        }

        private IList<IInstallerCbpComponent> AddAbComponents(IList<Component> lstComponent)
        {
            IList<IInstallerCbpComponent> lstinstallerComp = new List<IInstallerCbpComponent>();
            foreach (var component in lstComponent)
            {
                Guid id = Guid.Empty;
                // An ID that fails to parse leaves id as Guid.Empty, and the lookup is still made
                // with that value.
                Guid.TryParse(component.ID, out id);
                var comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(id, component.Version, component.Exact) as IInstallerCbpComponent;
                
                // Components missing from the distributed list, or not of type
                // IInstallerCbpComponent, are dropped without notice.
                if (comp != null)
                {
                    comp.OptionIds = component.PartOfOptions;
                    lstinstallerComp.Add(comp);
                }
            }

            return lstinstallerComp;
        }

        private PreviousProductInfo AddPreviousProducts(IList<IInstallerCbpComponent> lstHighestAbVersComp, AutomationBuilderVersionExtended prevAbVersion)
        {
            PreviousProductInfo prevProd = null;
            // Returns null when there are no components, so callers add nothing for that version.
            if (lstHighestAbVersComp.Count > 0)
            {
                prevProd = new PreviousProductInfo();
                if (prevAbVersion.VersionObj != null)
                {
                    // Only Major.Minor is kept, so 2.1.3 becomes "Drive Application Builder 2.1"
                    // with Version 2.1.
                    Version prevVer = new Version(prevAbVersion.VersionObj.Major, prevAbVersion.VersionObj.Minor);
                    prevProd.Name = AutomationBuilderName + " " + prevVer;
                    prevProd.Version = prevVer;
                }

                prevProd.LstComponents = lstHighestAbVersComp;
            }

            return prevProd;
        }

        /// <summary>
        /// Adds previous products to the list of dependent versions
        /// </summary>
        /// <param name="lstPreviousProductInfo">List of automation builder products that are removed after the update</param>
        private void AddDependency(IList<PreviousProductInfo> lstPreviousProductInfo)
        {
            foreach (PreviousProductInfo previousProductDetails in lstPreviousProductInfo)
            {
                previousProductDetails.Dependency = new List<PreviousProductInfo>();
                // Each product depends on every product in the list with a strictly higher
                // Version. For example, 2.0 gets [2.1, 3.0] and 3.0 gets an empty list. Version
                // must not be null here.
                previousProductDetails.Dependency = lstPreviousProductInfo.ToList().FindAll(x => (new Version(x.Version.ToString()) > new Version(previousProductDetails.Version.ToString())));
            }
        }
    }
}
