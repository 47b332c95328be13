using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// The type Automation Builder version checker
    /// </summary>
    public sealed class ABVersionChecker : IVersionChecker, IVersionChecker1
    {
        #region Member Variables
        ///<summary>
        /// Variable to store the instance of ABVersionChecker class.
        ///</summary>
        private static readonly ABVersionChecker instance = new ABVersionChecker();

        ///<summary>
        /// Variable to store the instance of ABDescriptionDocument class.
        ///</summary>
        private ABDescriptionDocument abDescXml = null;
        #endregion

        #region Constructor
         /// <summary>
         ///  Initializes a new instance of the <see cref="ABVersionChecker"/> class.
         /// </summary>
        private ABVersionChecker()
        {
            // This runs once, when the static instance is created. An existing log file is renamed
            // with a "_Backup" suffix and then deleted, so each process starts with a fresh log.
            StartWritingToLogFile();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the instance of AbVersionChecker class
        /// </summary>
        public static ABVersionChecker Instance
        {
            get
            {
                // Every caller shares this one instance, so the cached description document in
                // abDescXml is shared across all of them.
                return instance;
            }
        }

        /// <summary>
        /// Gets the latest release version of AutmationBuilder
        /// </summary>
        private string LatestReleasedVersion
        {
            get
            {
                // This returns an empty string until some call has loaded the description
                // document. The registry lookups below then get "" as their version argument.
                if (abDescXml?.ProductXmlObj != null)
                {
                    return abDescXml.ProductXmlObj.Version;
                }

                Log.Detailed.LogErrorWithoutException("Unable to get the latest release version.");
                return "";
            }
        }
        #endregion

        #region IVersionChecker Members

        /// <summary>
        /// Gets the Version of the installed Automation Builder.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderVersion
        {
            get
            {
                // The registry entry is looked up with the latest released version from the loaded
                // document, not with any version passed by the caller.
                return DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.AbRegistryEntry.GetInstance(LatestReleasedVersion).ProductVersion;
            }
        }

        /// <summary>
        /// Gets the Release Label of the installed Automation Builder.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderReleaseLabel
        {
            get
            {
                return DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.AbRegistryEntry.GetInstance(LatestReleasedVersion).ReleaseLabel;
            }
        }

        /// <summary>
        /// Gets the Version along with Revision of the installed Automation Builder.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderVersionWithRevision
        {
            get
            {
                return GetABVersionWithRevision();
            }
        }

        /// <summary>
        /// Check if the component installed using the components identification Id.
        /// </summary>
        /// <param name="compInfo">Component for which the check is to be performed</param>
        /// <returns>Returns the status of the component info after checking if it is installed or not.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
        {
            // The component's own version checker decides the status. No description document is
            // needed for this overload.
            Log.Detailed.Require(compInfo != null);
            ComponentInstalledStatus status = compInfo.CompVersChecker.CheckIfComponentInstalled();
            return new ComponentResultData(compInfo, status);
        }

        /// <summary>
        /// Check if the component installed using the components identification Id.
        /// </summary>
        /// <param name="compDescId">Component description Id.</param>
        /// <param name="compDescVersion">Component description version.</param>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <param name="exact">Flag used to check for the component installed
        /// In case of exact is true, if internally there are two components with same ID, the the method returns the results of the  latest(GUID order).
        /// In case of exact is false, if internally there are two components with same ID, then the method returns the results of the the component with matched version with latest timestamp.</param>
        /// <returns>Returns the status of the component info after checking if it is installed or not.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact)
        {
            // All three arguments must be non-empty. The document path is only used when no
            // document is cached yet.
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescId));
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescVersion));
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile));

            IComponentResult result = null;
            // The document is loaded once and cached. Later calls with a different path keep using
            // the first document loaded.
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(abDescXml != null);
            IList<IComponentInfo> distributedComponents = abDescXml.LstDistributedComponent;
            Log.Detailed.Require(distributedComponents != null,
                "Error in finding the List of distributed components from Automation Builder Version Check xml.");

            // Ids are compared as Guid values, so differences in letter case or brace format still
            // match. An id that is not a valid GUID throws FormatException. A component matches if
            // its version falls in the requested range or equals it exactly.
            IComponentInfo compVersInfo = distributedComponents.FirstOrDefault(distCompInfoObj => (new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.IsComponentVersionRangeMatched(compDescVersion, distCompInfoObj.CompVersion)) || (new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.CheckIfVersionStringsEqual(distCompInfoObj.CompVersion, compDescVersion)));
            /*As we  pick the first Component Version Info with same Id, where the distributedComponents list will hold both un-installed/installed details.
            In case of exact is false,If the Digital Signature was used we are not sure about the version found on the client machine.
            And,If there are multiple Component Version match with same digital signature using exact as false, then we should pick the versioninfo only if it is installed.
            For this case below implementation is done.*/
            if (compVersInfo == null && !exact)
            {
                // This uses the same Guid-based id match as above, without any version condition.
                IList<IComponentInfo> anyMatchingVersion = (distributedComponents.ToList()).FindAll(distCompMatchedIdObj => new Guid(distCompMatchedIdObj.CompDescId) == new Guid(compDescId));
                if (anyMatchingVersion != null)
                {
                    // The sort is by the version string, not numerically, so "10.0" sorts before
                    // "9.0". The first component in this order that is present in any version
                    // wins.
                    anyMatchingVersion = anyMatchingVersion.OrderBy(anyComp => anyComp.CompVersion).ToList();
                    foreach (IComponentInfo compInfo in anyMatchingVersion)
                    {
                        // Installed, NewerVersionInstalled and OlderVersionInstalled all count as
                        // present. Any other status moves on to the next candidate.
                        ComponentInstalledStatus status = compInfo.CompVersChecker.CheckIfComponentInstalled();
                        if (status == ComponentInstalledStatus.Installed ||
                            status == ComponentInstalledStatus.NewerVersionInstalled ||
                            status == ComponentInstalledStatus.OlderVersionInstalled)
                        {
                            compVersInfo = compInfo;
                            break;
                        }
                    }
                    // The status is recomputed by comparing the requested version with the version
                    // of the entry found. For example, requesting 2.1 when the found entry says
                    // 2.3 gives NewerVersionInstalled.
                    ComponentInstalledStatus actualVersionstatus = compVersInfo != null ? CheckIfRequiredCompInstalled(compDescVersion, compVersInfo.CompVersion) : ComponentInstalledStatus.Unknown;
                    if (compVersInfo == null)
                    {
                        // When no same-id entry is present in any version, the first one that
                        // reports NotInstalled is picked. Each candidate's checker is queried a
                        // second time here.
                        compVersInfo = anyMatchingVersion.FirstOrDefault(anyComp => anyComp.CompVersChecker.CheckIfComponentInstalled() == ComponentInstalledStatus.NotInstalled);
                        // A null here means same-id entries exist but none report NotInstalled or
                        // any installed status. That case is reported as
                        // MismatchedDigitalSignature.
                        actualVersionstatus = (compVersInfo == null) ? ComponentInstalledStatus.MismatchedDigitalSignature : ComponentInstalledStatus.NotInstalled;
                    }
                    if (actualVersionstatus != ComponentInstalledStatus.Unknown)
                    {
                        result = new ComponentResultData(compVersInfo, actualVersionstatus);
                    }
                    // The fallback always returns from here and never reaches the code below.
                    return result;
                }
            }
            if (compVersInfo != null)
            {
                // The checker receives every entry with the same id so it can weigh them all.
                // Unlike the match above, this filter uses exact string equality on the id.
                compVersInfo.CompVersChecker.ComponentInfoList =
                distributedComponents?.Where(component => component.CompDescId == compDescId).ToList();
            }
            // Unknown is reported as a null result, not as a result object.
            ComponentInstalledStatus compInstallStatus = compVersInfo != null ? compVersInfo.CompVersChecker.CheckIfComponentInstalled() : ComponentInstalledStatus.Unknown;
            if (compInstallStatus != ComponentInstalledStatus.Unknown)
            {
                result = new ComponentResultData(compVersInfo, compInstallStatus);
            }

            return result;
        }

        /// <summary>
        /// Gets the installed list of Automation Builder related components.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the list of distributed components of Automation Builder that are installed.</returns>
        IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
        {
            IList<IComponentInstallData> installedComponentLst = new List<IComponentInstallData>();
            // The file path is checked only when no document is cached yet. Otherwise the argument
            // is ignored.
            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                    "Requires Automation Builder Version description file to get inconsistent components.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            foreach (IComponentInfo compInfo in abDescXml.LstDistributedComponent)
            {
                IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(compInfo);
                // Only an exact Installed status is listed here. Newer or older installed versions
                // are left out, unlike the other listing methods.
                if (result.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                {
                    installedComponentLst.Add(result.GetCompInstallData);
                }
            }
            return installedComponentLst;
        }

        /// <summary>
        /// Gets the inconsistent components list.
        /// If there are no inconsistent components, it returns an empty list.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <param name="abProductInfo">Out Parameter containing the information about the Parent Automation Builder product  of the inconsistent components.</param>
        /// <returns>Returns the list of  in consistent components for other Automation Builder version installed, if there are no mis-matching components , it returns an empty list</returns>
        IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo)
        {
            IList<IInConsistentComponent> inConsistentComponents = new List<IInConsistentComponent>();
            // The installed version is read before the document is loaded. If nothing is cached
            // yet, the registry lookup runs with an empty latest-release version.
            string installedLatestABVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;

            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                    "Requires Automation Builder Version description file to get inconsistent components.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            IList<AutomationBuilderProduct> lstABVersionComps = abDescXml.GetInstallerDataMatchedInDistComp();
            Log.Detailed.Require(lstABVersionComps != null,
                "Installer Data Component's are not matched  under Distributed Component list");
            // The document must contain a product whose version equals the installed version;
            // otherwise the Require below fails. Only products whose installer data matched the
            // distributed components are considered.
            AutomationBuilderProduct installedABVersion =
            lstABVersionComps.FirstOrDefault(
                abVerObj => VersionComparer.CheckIfVersionStringsEqual(abVerObj.Version, installedLatestABVersion));

            Log.Detailed.Require(installedABVersion != null,
                "Automation Builder Version Details is not found in Version check description document.");
            Log.Detailed.Require(installedABVersion.Version != null,
                "version is null in Version check description document.");

            // Every component of the installed product that is not exactly Installed is reported,
            // along with its actual status, including newer or older versions.
            foreach (IComponentInfo compInfo in installedABVersion.LstABComponents)
            {
                IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(compInfo);
                if (result.CompInstallStatus != ComponentInstalledStatus.Installed)
                {
                    IInConsistentComponent inConsistentComponent = new ComponentResultData(compInfo, result.CompInstallStatus);
                    inConsistentComponents.Add(inConsistentComponent);
                }
            }

            // Compatible components of the installed version are checked the same way and added to
            // the same list.
            IList<IComponentInfo> baseVersions = abDescXml.GetCompatibleCompOfAutomationBuilder(installedABVersion.Version);
            if (baseVersions != null)
            {
                foreach (IComponentInfo compVersInfo in baseVersions)
                {
                    IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(compVersInfo);
                    if (result.CompInstallStatus != ComponentInstalledStatus.Installed)
                    {
                        IInConsistentComponent inConsistentComponent = new ComponentResultData(compVersInfo, result.CompInstallStatus);
                        inConsistentComponents.Add(inConsistentComponent);
                    }
                }
            }
            // The out parameter is assigned only if every Require above passes.
            abProductInfo = installedABVersion;
            return inConsistentComponents;
        }

        /// <summary>
        /// Gets the newest version of installed components collection.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the newest versions of components of all the Automation Builders that are installed.</returns>
        IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> newestInstalledComps = new List<IComponentInstallData>();
            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                    "Requires Automation Builder Version description file to get Newest Components Version Installed.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(abDescXml != null);
            IList<IComponentInfo> distributedComponents = abDescXml.LstDistributedComponent;
            Log.Detailed.Require(distributedComponents != null,
                "Error in finding the List of distributed components from Automation Builder Version  Check document");
            // Every distributed component is checked, including customer-package entries added
            // earlier to the cached document.
            foreach (IComponentInfo compInfo in distributedComponents)
            {
                IComponentResult compInstallState = ((IVersionChecker)this).CheckIfComponentInstalled(compInfo);
                Log.Detailed.Require(compInstallState != null,
                    string.Format("Failed to check if the distributed component {0} is installed.", compInfo.CompName));
                if (compInstallState.GetCompInstallData == null)
                {
                    string.Format("Failed to get the installation information about distributed  component {0}", compInfo.CompName);
                    continue;
                }
                if (!compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) &&
                    !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) &&
                    !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                {
                    continue;
                }
                newestInstalledComps.Add(compInstallState.GetCompInstallData);
            }
            Log.Detailed.Require(newestInstalledComps != null);

            // Entries without an id are dropped. For each id, only the entry with the highest
            // installed product version is kept. The ordering follows the comparison of that
            // property's type.
            return newestInstalledComps.Where(CompInstld => CompInstld.CompDescId != null).GroupBy(
                compObj => compObj.CompDescId).Select(sortedComp => sortedComp.OrderByDescending(
                        highestVerObj => highestVerObj.CompInstalledProductVersion)).Select(firstHighestObj => firstHighestObj.First()).ToList();
        }

        /// <summary>
        /// Gets the components which are installed related to the version of Automation Builder installed.
        /// If the installed version of Automation Builder doesn't matched with any of the version listed in
        /// releaseVersionDetails.xml file, it returns null.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the components list which are installed related to Automation Builder version are installed</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> latestAbVerInstalledComps = new List<IComponentInstallData>();
            string abVersionInstalled = ((IVersionChecker)this).GetAutomationBuilderVersion;
            // This fails through Require if no product in the document has a version at or above
            // the installed one.
            IsABDescriptionDocumentLatest(abVersionDescFile, abVersionInstalled);
            IList<IComponentInfo> lstComponents = GetComponentsUnderABVersion(abVersionInstalled, abVersionDescFile);
            if(lstComponents == null)
            {
                Version latestInstalledVersion = GetLatestInstalledVersionMatched(abVersionDescFile);
                // An empty string here makes the next call fail its non-empty Require.
                abVersionInstalled = latestInstalledVersion != null ? latestInstalledVersion.ToString() : string.Empty; 
                lstComponents = GetComponentsUnderABVersion(abVersionInstalled, abVersionDescFile);
            }
            Log.Detailed.Require(lstComponents != null,
                "Error in retrieving the installed components under AB version from AB description file.");

            foreach (IComponentInfo component in lstComponents)
            {
                IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(component);
                if (result != null)
                {
                    // Newer and older installed versions count as installed in this list.
                    if (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
                        result.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled ||
                        result.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        latestAbVerInstalledComps.Add(result.GetCompInstallData);
                    }
                }
            }
            return latestAbVerInstalledComps;
        }

        /// <summary>
        /// Gets the components which are installed related to the latest version of Baseline Update.
        /// If the installed version of Automation Builder doesn't matched with any of the version listed in          /// releaseVersionDetails.xml file, it returns an empty list of components.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the components list which are installed related to Automation Builder version are installed</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstInstalledBaselineUpdateComponents = new List<IComponentInstallData>();
            // For example, installed 2.5.3 selects the highest product of the form 2.5.0.x. With
            // no such product, an empty list is returned instead of an error.
            Version latestReleaseBaselineVersion = GetLatestBaselineVersion(abVersionDescFile);
            if(latestReleaseBaselineVersion == null)
            {
                return lstInstalledBaselineUpdateComponents;
            }
            IList<IComponentInfo> lstComponents = GetComponentsUnderABVersion(latestReleaseBaselineVersion.ToString(), abVersionDescFile);
            Log.Detailed.Require(lstComponents != null,
                "Error in retrieving the installed components under baseline version from AB description file.");
            
            foreach (IComponentInfo component in lstComponents)
            {
                IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(component);
                if (result != null)
                {
                    if (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
                        result.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled ||
                        result.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        lstInstalledBaselineUpdateComponents.Add(result.GetCompInstallData);
                    }
                }
            }
            return lstInstalledBaselineUpdateComponents;
        }
        /// <summary>
        /// Gets the latest released version of Automation Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the latest released version of the Automation Builder.</returns>
        string IVersionChecker.GetAutomationBuilderLatestReleasedVersion(string abVersionDescFile)
        {
            // Here no Require checks the path before the document is created.
            if (abDescXml == null)
            {
              abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            IList<Version> abVerCollection = new List<Version>();
            Version verToCompare = null;
            foreach (AutomationBuilderProduct abProductVer in abDescXml.LstABVersionCompInfo)
            {
                // Product versions that fail to parse are skipped.
                Version.TryParse(abProductVer.Version, out verToCompare);
                if (verToCompare != null)
                {
                    abVerCollection.Add(verToCompare);
                }
            }
            // At least one product version must parse. Max of an empty sequence of Version returns
            // null, and calling ToString on it throws.
            return abVerCollection.Max().ToString();
        }

        /// <summary>
        /// Gets the collection of IComponentXmlObject using the component identification Id.
        /// </summary>
        /// <param name="id">Component Identification Id</param>
        /// <param name="version">Component version</param>
        /// <returns>Returns the list of component objects found in Version check description document</returns>
       IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(string id, string version, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                    "Requires Automation Builder Version description file to get component description Object.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            // The lookup is delegated to the description document, and the result is returned as
            // it comes back.
            return abDescXml.GetComponentXmlObject(id, version);
        }

        public void SetLogFileToPath(string logFilePath)
        {
        }

        /// <summary>
        /// Gets the description of a distributed component using the given identification id.
        /// </summary>
        /// <param name="compDescId">Identification Id of the distributed component.</param>
        /// <returns>Returns the description of the distributed component with given identification id.</returns>
        public string GetComponentDescription(string compDescId, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                    "Requires Automation Builder Version description file to get component description.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // Ids are matched as Guids, so a malformed id in either place throws FormatException.
            // An unknown id returns an empty string.
            IComponentInfo matchedCompInfo = abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) == new Guid(compDescId));
            if (matchedCompInfo == null)
            {
                return string.Empty;
            }
            return matchedCompInfo.ComponentDescription;
        }

        /// <summary>
        /// Gets the name of a distributed component using the given identification id.
        /// </summary>
        /// <param name="compDescId">Identification Id of the distributed component.</param>
        /// <returns>Returns the name of the distributed component with given identification id.</returns>
        public string GetComponentName(string compDescId, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component Name.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // Ids are matched the same way as in GetComponentDescription.
            IComponentInfo matchedCompInfo = abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) == new Guid(compDescId));
            if (matchedCompInfo == null)
            {
                return string.Empty;
            }
            return matchedCompInfo.CompName;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the installed list of Automation Builder related components for all the Automation Builders installed.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Dictionary of AutomationBuilder and its respective installed components.</returns>
        private IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> GetInstalledComponentCollOfAllABVersion(string abVersionDescFile)
        {
            // Both the path and the existence of the file are required, even when a document is
            // already cached.
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile),
                "Automation Builder Version description paremeter is null.");
            Log.Detailed.Require(System.IO.File.Exists(abVersionDescFile), "Automation Builder Version description file is not found."); ;
            IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> abCollInstalledComp = new Dictionary<AutomationBuilderProduct, IList<IComponentInstallData>>();
            IList<IComponentInstallData> installedCompLst = null;

            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstABVersionComps = abDescXml.LstABVersionCompInfo;
            Log.Detailed.Require(lstABVersionComps != null, "Error in finding the Installer Data of AB version in Automation Builder Version. Check AB Version xml document.");

            // Every product gets an entry in the dictionary. Product objects are the keys, so each
            // product must occur only once in the list.
            foreach (AutomationBuilderProduct abVersion in lstABVersionComps)
            {
                if (abVersion.LstABComponents != null)
                {
                    installedCompLst = new List<IComponentInstallData>();

                    foreach (IComponentInfo compInfo in abVersion.LstABComponents)
                    {
                        IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(compInfo);
                        if (!result.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) &&
                            !result.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) &&
                            !result.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            continue;
                        }
                        installedCompLst.Add(result.GetCompInstallData);
                    }
                }
                abCollInstalledComp.Add(abVersion, installedCompLst);
            }
            return abCollInstalledComp;
        }

        /// <summary>
        /// Gets the collection of components based on given version of Automation Builder.
        /// </summary>
        /// <param name="abVersion">Automation Builder version installed</param>
        /// <returns>Returns the list of components under given Automation Builder version.</returns>
        private IList<IComponentInfo> GetComponentsUnderABVersion(string abVersion, string abVersionDescFile)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersion), "Automation Builder version is null.");
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Automation Builder Version description file is not found.");

            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstABVersionComps = abDescXml.GetInstallerDataMatchedInDistComp();
            Log.Detailed.Require(lstABVersionComps != null, "Installer Data Component's are not matched under Distributed Component list.");

            // Returns null when no product matches, which lets callers try a fallback version. The
            // version comparison goes through VersionComparer rather than plain string equality.
            AutomationBuilderProduct matchedVersionCompsObj = lstABVersionComps.FirstOrDefault(abProductObj => VersionComparer.CheckIfVersionStringsEqual(abProductObj.Version, abVersion));
            if (matchedVersionCompsObj == null)
            {
                return null;
            }
            return matchedVersionCompsObj.LstABComponents;
        }
        /// <summary>
        /// Starts writing to logger file.
        /// </summary>
        private void StartWritingToLogFile()
        {
            string filePath = Utility.GetAppLogFilePathFromEnvSpecialFolderEnum();
            if (Utility.IsFileExists(filePath))
            {
                // The old log is kept as a backup before the new log starts.
                Utility.RenameExistingFile(filePath, Utility.GetFileNameWithoutExtension(filePath) + "_Backup", true);
                Utility.DeleteExistingFile(filePath);
            }
            Log.Detailed.LogInformation(new string('*', 100));
            Log.Detailed.LogInformation("Component Name: Version Checker Logs");
            Log.Detailed.LogInformation("Date of Event: " + DateTime.Now.ToString());
            Log.Detailed.LogInformation(new string('*', 100));
        }

        /// <summary>
        /// Check's if Required Events or Installer Data Events are matched.
        /// If they are macthed, then version number matches its respective installer data elements events.
        /// For Example: If the componet version is 10.0.0, its version id id 10000  and in distributed id also should be 10000(10.0.0)
        /// </summary>
        /// <param name="versionToBeChkd">Version that is to be compared</param>
        /// <param name="matchedCompVersion">Version of the required component</param>
        /// <returns>True if component events matched, else false.</returns>
        private ComponentInstalledStatus CheckIfRequiredCompInstalled(string versionToBeChkd, string matchedCompVersion, bool isVersionRangeProvided = false, bool exact = false)
        {
            // The two comparisons take their arguments in opposite order. With a plain compare, a
            // positive result means the matched version is above the checked one, which is
            // reported as NewerVersionInstalled.
            int compareResult = isVersionRangeProvided ? VersionComparer.CompareVersionRangeResult(versionToBeChkd, matchedCompVersion) : VersionComparer.CompareVersionStrings(matchedCompVersion, versionToBeChkd);
            // Exact mode accepts only equality. Anything else is NotInstalled.
            if (exact)
            {// Sould be equal and no patch to be installed in either case.
                if (compareResult == 0)
                {
                    return ComponentInstalledStatus.Installed;
                }
                else
                {
                    return ComponentInstalledStatus.NotInstalled;
                }
            }
            else
            {
                if (compareResult == 0)
                {
                    return ComponentInstalledStatus.Installed;
                }
                else if(compareResult == -2)
                {//Can happen in patch case
                    return ComponentInstalledStatus.NotInstalled;
                }
                else if (compareResult > 0)
                {
                    return ComponentInstalledStatus.NewerVersionInstalled;
                }
                else if (compareResult < 0)
                {
                    return ComponentInstalledStatus.OlderVersionInstalled;
                }
                else
                {
                    return ComponentInstalledStatus.Unknown;
                }
            }
        }
        /// <summary>
        /// Gets the Latest Baseline Version (with Build as 0)  Of Automation Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the latest baseline version with build as 0 of the automation builder.</returns>
        private Version GetLatestBaselineVersion(string abVersionDescFile)
        {
            string abVersionInstalled = ((IVersionChecker)this).GetAutomationBuilderVersion;
            Version verInstalled = null;
            Version.TryParse(abVersionInstalled, out verInstalled);
            if (verInstalled == null)
            {
                return null;
            }
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            Version compareVer = null;
            IList<Version> verCollLst = new List<Version>();
            foreach (AutomationBuilderProduct abProductVer in abDescXml.LstABVersionCompInfo)
            {
                Version.TryParse(abProductVer.Version, out compareVer);
                // Only versions with build 0 and the installed major and minor are baseline
                // candidates. Product versions that fail to parse are skipped.
                if (compareVer != null && compareVer.Major == verInstalled.Major && compareVer.Minor == verInstalled.Minor && compareVer.Build == 0)
                {
                    verCollLst.Add(compareVer);
                }
            }
            // This returns null when there are no candidates, because Max on an empty Version
            // sequence yields null.
            return verCollLst.Max();
        }
        
        /// <summary>
        /// Gets the latest installed Version for AB
        /// </summary>
        /// <param name="abVersionDescFile"></param>
        /// <returns></returns>
        private Version GetLatestInstalledVersionMatched(string abVersionDescFile)
        {
            string abVersionInstalled = ((IVersionChecker)this).GetAutomationBuilderVersion;
            Version verInstalled = null;
            Version.TryParse(abVersionInstalled, out verInstalled);
            if (verInstalled == null)
            {
                return null;
            }
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            Version compareVer = null;
            IList<Version> verCollLst = new List<Version>();
            foreach (AutomationBuilderProduct abProductVer in abDescXml.LstABVersionCompInfo)
            {
                Version.TryParse(abProductVer.Version, out compareVer);
                // This matches major, minor and build, so only the revision can differ from the
                // installed version.
                if (compareVer != null && compareVer.Major == verInstalled.Major && compareVer.Minor == verInstalled.Minor && compareVer.Build == verInstalled.Build)
                {
                    verCollLst.Add(compareVer);
                }
            }
            return verCollLst.Max();
        }

        /// <summary>
        /// Checks if the Automation Builder Version description document is latest.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        private void IsABDescriptionDocumentLatest(string abVersionDescFile, string abVersion)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersion), "Automation Builder version is null");
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Automation Builder Version description file is not found.");

            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            Log.Detailed.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstABVersionComps =
            abDescXml.GetInstallerDataMatchedInDistComp();
            IList<AutomationBuilderProduct> matchedVersionComps = new List<AutomationBuilderProduct>();
            // This keeps products whose version is at or above the installed one. An empty result
            // means the document is older than the installation.
            matchedVersionComps = (lstABVersionComps.ToList()).FindAll(abProductObj => VersionComparer.CompareVersionStrings(abVersion, abProductObj.Version) <= 0);
            Log.Detailed.Require(matchedVersionComps.Count != 0,
                "The Automation Builder installed  version is greater than the versions found in AB version Description file. Please update the AB description file.");
        }

        private string GetABVersionWithRevision()
        {
            string abVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;
            // The registry's Build value becomes the revision. If it does not parse, the revision
            // is 0.
            string buildRevision = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.AbRegistryEntry.GetInstance(abVersion).Build;
            Version productVersion = null;
            int revision = 0;
            Version.TryParse(abVersion, out productVersion);
            Int32.TryParse(buildRevision, out revision);
            if (productVersion != null)
            {
                Version abVersionWithRevision = new Version(productVersion.Major, productVersion.Minor, Math.Max(productVersion.Build, 0), revision);
                if (abVersionWithRevision != null)
                {
                    return abVersionWithRevision.ToString();
                }
                return string.Empty;
            }
            // A version string that does not parse is returned unchanged.
            return abVersion;
        }
        #endregion

        #region  IVersionChecker1
        /// <summary>
        /// Gets the installed list of Automation Builder related components.
        /// </summary>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <param name="customerPkgScope">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the list of distributed components of Automation Builder that are installed.</returns>
        IList<IComponentInstallData> IVersionChecker1.GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
        {
            List<IComponentInstallData> installedComponentLst = new List<IComponentInstallData>();
            // Customer packages are read first because reading them adds their components to the
            // cached document, so the next call sees them too.
            IList<IComponentInstallData> customerPkgInstalledList = GetCustomerPackages(abVersionDescFile, customerPkgScope);
            IList<IComponentInstallData> abVersionInstalledList = ((IVersionChecker)this).GetInstalledComponentLst(abVersionDescFile);
            // A null list means the scope folder does not exist or reading failed before any
            // package was processed.
            if (customerPkgInstalledList != null)
            {
                installedComponentLst.AddRange(customerPkgInstalledList);
            }

            if (abVersionInstalledList != null)
            {
                installedComponentLst.AddRange(abVersionInstalledList);
            }

            return installedComponentLst;
        }

        /// <summary>
        /// Gets the installed packages related to customer package.
        /// </summary>
        /// <returns>List of packages installed.</returns>
        private IList<IComponentInstallData> GetCustomerPackages(string abVersionDescFile, string customerPkgScope)
        {
            IList<IComponentInstallData> customerInstalledPacks = null;
            IComponentInfo compInfo = null;
            try
            {
                if (!Utility.IsDirectoryExists(customerPkgScope))
                {
                    return null;
                }
                // Every *.ComponentDesc file under the scope is read, including files in
                // subfolders.
                List<string> deployedPackageList = Directory.GetFiles(customerPkgScope, "*.ComponentDesc", SearchOption.AllDirectories).ToList();
                customerInstalledPacks = new List<IComponentInstallData>();
                //Codesys runtime
               foreach (string file in deployedPackageList)
                {
                    // Deserialize XML
                    CodesysPackageComponent pkgCodeSys = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(file, null, null);
                    // Run Time
                    SetupComponent pkgSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(file, null, null);
                    // Plugins
                    FileListComponent pkgFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(file, null, null);

                    //get package version from distComp list

                    if (abDescXml == null)
                    {
                        abDescXml = new ABDescriptionDocument(abVersionDescFile);
                    }

                    if (abDescXml != null)
                    {
                        // Each file is tried as three types. The first type that deserializes, in
                        // this order, decides which lookup is used.
                        if (pkgCodeSys != null)
                        {
                            compInfo = abDescXml.GetComponentInfo(pkgCodeSys);
                        }
                        else if (pkgSetup != null)
                        {
                            compInfo = abDescXml.GetComponentInfo(pkgSetup);
                        }
                        else if (pkgFileList != null)
                        {
                            compInfo = abDescXml.GetComponentInfo(pkgFileList);
                        }
                        else
                        {
                            compInfo = null;
                        }
                    }

                    if (compInfo != null && !abDescXml.LstDistributedComponent.Any(existing => existing.CompDescId == compInfo.CompDescId && existing.CompVersion == compInfo.CompVersion))
                    {
                        // The component is added to the shared cached document and stays there for
                        // every later query.
                        abDescXml.LstDistributedComponent.Add(compInfo);
                    }

                    // Only components reporting Installed, Newer or Older are collected.
                    IComponentInstallData compInstalldata = compInfo != null ? GetInstallData(compInfo.CompDescId, compInfo.CompVersion, abVersionDescFile) : null;
                    if (compInstalldata != null)
                    {
                        customerInstalledPacks.Add(compInstalldata);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the scan. The packages collected so far are returned, or null
                // if the failure came before the list was created.
                Log.Detailed.LogError(e);
            }

            return customerInstalledPacks;
        }

        /// <summary>
        /// Gets the InstallData using component id, version and Automation Builder Version.
        /// </summary>
        /// <param name="id">Component identification Id</param>
        /// <param name="version">Component version</param>
        /// <param name="abVersionDescFile">Path to Automation Builder Version description xml document.</param>
        /// <returns>Returns the installed data of the Component. If the component is not installed it returns null.</returns>
        private IComponentInstallData GetInstallData(string id, string version, string abVersionDescFile)
        {
            IComponentInstallData compInstalldata = null;
            // Exact is false here, so a component can still be found when its installed version
            // differs from the one in the package.
            IComponentResult result = ((IVersionChecker)this).CheckIfComponentInstalled(id, version, abVersionDescFile, false);
            if (result != null)
            {
                if (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
                    result.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled ||
                    result.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                {
                    compInstalldata = result.GetCompInstallData;
                }
            }
            return compInstalldata;
        }
        #endregion  IVersionChecker1
    }
}
