using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
    /// <summary>
    /// Each instance is one previous release: its name, its major.minor version, the components it
    /// owns and the newer releases that depend on it.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name = {Name}, Version = {Version}")]
    public class PreviousProductInfo
    {
        public const string AutomationBuilderName = "Drive Application Builder";
        public string Name { get; set; }
        public Version Version { get; set; }
        public IList<IInstallerCbpComponent> LstComponents { get; set; }
        public IList<PreviousProductInfo> Dependency { get; set; }

        /// <summary>
        /// This method returns all the available Drive Application Builder previous product details.
        /// </summary>
        /// <returns>Previously installed Automation Builder products.</returns>
        public IList<PreviousProductInfo> GetAllPreviousAbProducts(IList<AutomationBuilderVersionExtended> lstAbPrevProdVersions)
        {
            LstABPrevProdVersion = lstAbPrevProdVersions;

            List<IInstallerCbpComponent> lstHighestAbVersComp;
            IList<PreviousProductInfo> lstPreviousProducts = new List<PreviousProductInfo>();
            foreach (var abPrevVersion in LstABPrevProdVersion.ToList().FindAll(abPrevProdObj =>
                                                                   GetHighestBaselineAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj ||
                                                            GetHighestServiceAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj).OrderByDescending(verObj => verObj.VersionObj.Major ).
                                                            ThenByDescending(verminObj=>verminObj.VersionObj.Minor).ThenByDescending(verbuld=>verbuld.VersionObj.Build).ThenByDescending(verrev=>verrev.VersionObj.Revision).ToList())
            {
                lstHighestAbVersComp = new List<IInstallerCbpComponent>();
                // A service release gets its own compatibility components plus those baseline
                // components that it does not already supply.
                if (abPrevVersion.IsServiceRelease)
                {
                    lstHighestAbVersComp.AddRange(GetServiceReleaseComponents(abPrevVersion));
                    lstHighestAbVersComp.AddRange(GetBaseVersionComponents(abPrevVersion, lstHighestAbVersComp));

                    var prevProduct = AddPreviousProducts(lstHighestAbVersComp,abPrevVersion);

                    if (prevProduct != null)
                    {
                        lstPreviousProducts.Add(prevProduct);
                    }
                        
                }
                else if (!abPrevVersion.IsBaselineHasServiceReleasedVersion)
                {
                    lstHighestAbVersComp.AddRange(GetBaseVersionComponents(abPrevVersion, lstHighestAbVersComp));
                    var prevProduct = AddPreviousProducts(lstHighestAbVersComp, abPrevVersion);

                    if (prevProduct != null )
                    {
                        lstPreviousProducts.Add(prevProduct );
                    }
                }

                // This runs after every loop pass and rebuilds the dependency lists over all
                // products collected so far.
                AddDependency(lstPreviousProducts);
            }
            return lstPreviousProducts;
        }

        /// <summary>
        /// This method returns the baseline versions with the same major and minor version.
        /// </summary>
        /// <param name="abPrevProdObj">Previous Automation builder product details</param>
        /// <returns></returns>
        private IList<AutomationBuilderVersionExtended> GetHighestBaselineAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
        {
            // A build number of 0, or none, marks a baseline release.
            return LstABPrevProdVersion.ToList().FindAll(baselineAbVerObj => baselineAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major
            && baselineAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor && baselineAbVerObj.VersionObj.Build <= 0);
        }

        /// <summary>
        /// This method returns the service release versions with the same major and minor version.
        /// </summary>
        /// <param name="abPrevProdObj">Previous Automation builder product details</param>
        /// <returns></returns>
        private IList<AutomationBuilderVersionExtended> GetHighestServiceAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
        {
            // A build number above 0 marks a service release of the same major.minor.
            return LstABPrevProdVersion.ToList().FindAll(serviceReleaseAbVerObj => serviceReleaseAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major
            && serviceReleaseAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor && serviceReleaseAbVerObj.VersionObj.Build > 0);
        }


        /// <summary>
        /// This method gets all the Drive Application Builder components which are install for compatibility.
        /// </summary>
        /// <param name="abVersionExtended">Previous Drive Application Builder.</param>
        /// <returns>Collection of Drive Application Builder components which are install for compatibility.</returns>
        private IList<IInstallerCbpComponent> GetServiceReleaseComponents(AutomationBuilderVersionExtended abVersionExtended)
        {
            IList<IInstallerCbpComponent> lstHighestAbVersComp = new List<IInstallerCbpComponent>();

            // A component counts only when the compatibility flag is present and also true.
            IList<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Component> lstServiceRelComponent = abVersionExtended.InstallerData.ToList().FindAll(comp => comp.InstallForCompatibilitySpecified
                                            && comp.InstallForCompatibility);
            return AddAbComponents(lstServiceRelComponent);
        }


        /// <summary>
        /// This method gets all the Base version Drive Application Builder see component which are install for compatibility.
        /// </summary>
        /// <param name="abBaselineVersion">Baseline Drive Application Builder version from where service release has been extracted.</param>
        /// <param name="lstHighestAbVersComp">Highest Drive Application Builder version components</param>
        /// <returns>Collection of Drive Application Builder baseline components which are install for compatibility</returns>
        private IList<IInstallerCbpComponent> GetBaseVersionComponents(AutomationBuilderVersionExtended abBaselineVersion, IList<IInstallerCbpComponent> lstHighestAbVersComp)
        {
            if (abBaselineVersion.IsServiceRelease)
            {
                // The first baseline (build 0 or none) with the same major.minor is used. If no
                // such baseline is listed, the service release itself is kept.
                abBaselineVersion = LstABPrevProdVersion.FirstOrDefault(baselineVer => baselineVer.VersionObj.Major == abBaselineVersion.VersionObj.Major
                        && baselineVer.VersionObj.Minor == abBaselineVersion.VersionObj.Minor && baselineVer.VersionObj.Build <= 0) ?? abBaselineVersion;
            }
            IList<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Component> lstBaseVersionComponent = abBaselineVersion.InstallerData.ToList().FindAll(comp => comp.InstallForCompatibilitySpecified
                                            && comp.InstallForCompatibility);
            Guid baselineId = Guid.Empty;
            // Components whose ID is not a valid GUID are dropped, as are components whose ID the
            // service release already supplied.
            lstBaseVersionComponent = lstBaseVersionComponent.ToList().FindAll(baselineComp => Guid.TryParse(baselineComp.ID, out baselineId) && lstHighestAbVersComp.FirstOrDefault(isCompExist=>isCompExist.Id == baselineId ) == null);
            // This return only Baseline Components those doesn't present in higher service release
            return AddAbComponents(lstBaseVersionComponent);
        }


        /// <summary>
        /// This method will create component instance with the help of InstallComponentFactory
        /// </summary>
        /// <param name="lstComponent">List of components attributes</param>
        /// <returns>List of component instances</returns>
        private IList<IInstallerCbpComponent> AddAbComponents(IList<DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.Component> lstComponent)
        {
            IList<IInstallerCbpComponent> lstPreProductComponent = new List<IInstallerCbpComponent>();
            foreach (var component in lstComponent)
            {
                var compId = Guid.Empty;
                // When the ID cannot be parsed, the lookup runs with Guid.Empty.
                Guid.TryParse(component.ID, out compId);
                IInstallerCbpComponent comp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compId, component.Version, component.Exact) as IInstallerCbpComponent;

                // Components missing from the distributed component cache are silently left out.
                if (comp != null)
                {
                    comp.OptionIds = component.PartOfOptions;
                    lstPreProductComponent.Add(comp);
                }
            }

            return lstPreProductComponent;
        }

        /// <summary>
        /// This method adds the product details of Automation builder to the list.
        /// </summary>
        /// <param name="lstHighestAbVersComp">List of components</param>
        /// <param name="prevAbVersion">Previous automation builder details</param>
        /// <returns></returns>
        private PreviousProductInfo AddPreviousProducts(IList<IInstallerCbpComponent> lstHighestAbVersComp,AutomationBuilderVersionExtended prevAbVersion)
        {
            PreviousProductInfo prevProductInfo = null;
            // A release that ends up with no components is reported as null and never added to the
            // result.
            if (lstHighestAbVersComp.Count > 0)
            {
                prevProductInfo = new PreviousProductInfo();

                if (prevAbVersion.VersionObj != null)
                {
                    // This object conversion is if there is any change in the build 'Components.xml' file.
                    var prevVer = new Version(prevAbVersion.VersionObj.Major, prevAbVersion.VersionObj.Minor);
                    // The name carries only major.minor, for example "Drive Application Builder
                    // 2.3".
                    prevProductInfo.Name = $"{AutomationBuilderName} {prevVer?.ToString()}";
                    prevProductInfo.Version = prevVer;
                }

                prevProductInfo.LstComponents = lstHighestAbVersComp;
            }
            return prevProductInfo;
        }

        /// <summary>
        /// Adding prerequisite/ dependency for the Automation builder =
        /// </summary>
        /// <param name="lstPreviousProductInfo">List of products which needs to be uninstalled.</param>
        private void AddDependency(IList<PreviousProductInfo> lstPreviousProductInfo)
        {
            foreach (var previousProductDetails in lstPreviousProductInfo)
            {
                previousProductDetails.Dependency = new List<PreviousProductInfo>();
                // A product depends on every listed product whose version is strictly higher. 2.3
                // therefore gets 2.4 and 3.0, and equal versions never depend on each other.
                previousProductDetails.Dependency = lstPreviousProductInfo.ToList().FindAll(x=>new Version(x.Version.ToString()) > new Version(previousProductDetails.Version.ToString()));
            }
        }

        /// <summary>
        /// Previous automation builder versions details.
        /// </summary>
        public IList<AutomationBuilderVersionExtended> LstABPrevProdVersion { get; private set; }
    }
}
