/*
 * Builds one entry per earlier product release, each holding the installer components needed for
 * compatibility with it. GetAllPreviousAbProducts first stores the given version list in
 * LstABPrevProdVersion, which every helper filter reads, and then keeps only the highest baseline
 * and the highest service release of each major.minor. A service release collects its own
 * components plus baseline components that are not already present by Id. A baseline with no
 * service release collects only its own. Components are resolved through
 * PackageDescriptionXmlCache, and a version with no resolved component yields no entry.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
  [DebuggerDisplay("Name = {Name}, Version = {Version}")]
  public class PreviousProductInfo
  {
    public const string AutomationBuilderName = "Automation Builder";

    public string Name { get; set; }

    public Version Version { get; set; }

    public IList<IInstallerCbpComponent> LstComponents { get; set; }

    /// <summary>
    /// Set only by GetAllPreviousAbProducts; the private filters below read it, so they depend on
    /// that call having run first.
    /// </summary>
    public IList<AutomationBuilderVersionExtended> LstABPrevProdVersion { get; private set; }


    public IList<PreviousProductInfo> GetAllPreviousAbProducts(IList<AutomationBuilderVersionExtended> lstAbPrevProdVersions)
    {
      // This must come before the filtering below, because GetHighestBaselineAbVersion and
      // GetHighestServiceAbVersion search this stored list.
      LstABPrevProdVersion = lstAbPrevProdVersions;
      IList<PreviousProductInfo> previousProducts = new List<PreviousProductInfo>();

      // Keeps, per major.minor, the highest baseline (build 0 or none) and the highest service
      // release (build above 0), then orders newest first, e.g. 2.3.1 before 2.3.0 before 2.2.0.
      IList<AutomationBuilderVersionExtended> highestPreviousProductAbVersion = LstABPrevProdVersion.ToList()
        .FindAll(abPrevProdObj => (GetHighestBaselineAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj) 
        || (GetHighestServiceAbVersion(abPrevProdObj).Max(maxVer => maxVer.VersionObj) == abPrevProdObj.VersionObj)).
        ToList().OrderByDescending(verObj => verObj.VersionObj.Major).ThenByDescending(verminObj => verminObj.VersionObj.Minor).
        ThenByDescending(verbuld => verbuld.VersionObj.Build).ThenByDescending(verrev => verrev.VersionObj.Revision).ToList();

      // Example: 2.3.0, 2.3.1, 2.3.2 and 2.2.0 are filtered down to 2.3.2, 2.3.0 and 2.2.0. Then
      // 2.3.2 gives an entry named for 2.3, 2.2.0 gives an entry when it has no service release,
      // and 2.3.0 is skipped when it is flagged as having one. A baseline with
      // IsBaselineHasServiceReleasedVersion true never adds an entry.
      foreach (AutomationBuilderVersionExtended prevVersion in highestPreviousProductAbVersion)
      {
        var lstHighestAbVersComp = new List<IInstallerCbpComponent>();
        if (prevVersion.IsServiceRelease)
        {
          // The order matters: service-release components go in first, so a baseline component
          // with the same Id is left out in the next call and the service-release version of that
          // component wins.
          lstHighestAbVersComp.AddRange(GetServiceReleaseComponents(prevVersion));
          lstHighestAbVersComp.AddRange(GetBaseVersionComponents(prevVersion, lstHighestAbVersComp));

          var prodInfo = AddPreviousProducts(lstHighestAbVersComp, prevVersion);

          if (prodInfo != null)
          {
            previousProducts.Add(prodInfo);
          }
          continue;
        }
        else if (!prevVersion.IsBaselineHasServiceReleasedVersion)
        {
          lstHighestAbVersComp.AddRange(GetBaseVersionComponents(prevVersion, lstHighestAbVersComp));

          var prodInfo = AddPreviousProducts(lstHighestAbVersComp, prevVersion);

          if (prodInfo != null)
          {
            previousProducts.Add(prodInfo);
          }
          continue;
        }
      }

      return (previousProducts);
    }

    /// <summary>
    /// Every entry sharing major and minor with build 0 or none; the max over it picks the highest baseline
    /// of that line.
    /// </summary>
    private IList<AutomationBuilderVersionExtended> GetHighestBaselineAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
    {
        return LstABPrevProdVersion.ToList().FindAll(baselineAbVerObj => (baselineAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major)
        && (baselineAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor)
        && (baselineAbVerObj.VersionObj.Build <= 0));
    }

    /// <summary>
    /// All entries of the same major.minor with build above 0; the Max over this list picks the
    /// highest service release of that line.
    /// </summary>
    private IList<AutomationBuilderVersionExtended> GetHighestServiceAbVersion(AutomationBuilderVersionExtended abPrevProdObj)
    {
        return LstABPrevProdVersion.ToList().FindAll(serviceReleaseAbVerObj => (serviceReleaseAbVerObj.VersionObj.Major == abPrevProdObj.VersionObj.Major)
        && (serviceReleaseAbVerObj.VersionObj.Minor == abPrevProdObj.VersionObj.Minor)
        && (serviceReleaseAbVerObj.VersionObj.Build > 0));
    }

    private IList<IInstallerCbpComponent> GetServiceReleaseComponents(AutomationBuilderVersionExtended abVersionExtended)
    {
      // Only components that have InstallForCompatibility both specified and true are taken.
      IList<Component> lstSrComponentsFromAvd = abVersionExtended.InstallerData.ToList()
        .FindAll(comp => comp.InstallForCompatibilitySpecified && comp.InstallForCompatibility);

      return (AddAbComponents(lstSrComponentsFromAvd));
    }

    private IList<IInstallerCbpComponent> GetBaseVersionComponents(AutomationBuilderVersionExtended abBaselineVersion,
      IList<IInstallerCbpComponent> lstHighestAbVersComp)
    {
      if (abBaselineVersion.IsServiceRelease)
      {
          // Swaps in the first listed baseline (build 0 or none) of the same major.minor; without one the
          // service release itself is kept.
          abBaselineVersion = LstABPrevProdVersion.FirstOrDefault(baselineVer => (baselineVer.VersionObj.Major == abBaselineVersion.VersionObj.Major)
          && (baselineVer.VersionObj.Minor == abBaselineVersion.VersionObj.Minor) && (baselineVer.VersionObj.Build <= 0)) ?? abBaselineVersion;
      }

      IList<Component> lstBaseVerComponentsFromAvd = abBaselineVersion.InstallerData.ToList()
        .FindAll(comp => comp.InstallForCompatibilitySpecified && comp.InstallForCompatibility);

      /* Get Base Version Component - excluding Service release components */
      Guid baselineId = Guid.Empty;
      // Baseline components whose ID is not a valid GUID are dropped here. The others are kept
      // only if no collected component already has that Id; baselineId is written by TryParse and
      // then read by the inner lookup for the same item.
      lstBaseVerComponentsFromAvd = lstBaseVerComponentsFromAvd.ToList()
        .FindAll(baselineComp => Guid.TryParse(baselineComp.ID, out baselineId) && (lstHighestAbVersComp
        .FirstOrDefault(isCompExist => isCompExist.Id == baselineId) == null));
      
      return (AddAbComponents(lstBaseVerComponentsFromAvd));
    }

    private IList<IInstallerCbpComponent> AddAbComponents(IList<Component> lstComponent)
    {
      IList<IInstallerCbpComponent> lstAbComps = new List<IInstallerCbpComponent>();
      foreach (Component comp in lstComponent)
      {
        Guid compId = Guid.Empty;
        // An ID that does not parse leaves Guid.Empty, and the cache lookup is still made with it.
        Guid.TryParse(comp.ID, out compId);

        // A lookup that returns null, or an object that is not an IInstallerCbpComponent, gives
        // null after the cast, and that component is silently skipped.
        IInstallerCbpComponent component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(compId, comp.Version, comp.Exact)
          as IInstallerCbpComponent;

        if (component != null)
        {
          // The option ids come from the component's PartOfOptions in the version data and are
          // written onto the component returned by the cache.
          component.OptionIds = comp.PartOfOptions;

          lstAbComps.Add(component); 
        }
      }

      return (lstAbComps);
    }

    private PreviousProductInfo AddPreviousProducts(IList<IInstallerCbpComponent> lstHighestAbVersComp,
      AutomationBuilderVersionExtended prevAbVersion)
    {
      PreviousProductInfo productInfo = null;
      // An empty component list gives null, and the caller then adds no entry for that version.
      if (lstHighestAbVersComp.Count > 0)
      {
        productInfo = new PreviousProductInfo();
        if (prevAbVersion.VersionObj != null)
        {
          // Build and revision are dropped, so 2.3.2 becomes 2.3 and the Name becomes the
          // AutomationBuilderName constant followed by " 2.3". With a null VersionObj, Name and
          // Version stay null.
          Version version = new Version(prevAbVersion.VersionObj.Major, prevAbVersion.VersionObj.Minor);

          productInfo.Name = PreviousProductInfo.AutomationBuilderName + " " + version;
          productInfo.Version = version;
        }

        productInfo.LstComponents = lstHighestAbVersComp;
      }

      return (productInfo);
    }
  }
}
