/*
 * Reports which Automation Builder components are present on the local machine by combining
 * registry values (product version, release label, build) with a version-description document.
 * That document lists distributed components and, for each product version, the components it
 * contains. One shared instance, reached through Instance, keeps the parsed document in abDescXml.
 * Whichever method first needs it loads it from the path that method was given, and every later
 * call reuses it, whatever path it passes. Most queries take a component list from the document,
 * get each entry's status from that entry's own version checker, and keep the entries whose status
 * counts as present.
 */
namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    //// ABVersionChecker is a Singleton class
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using VersionChecker.InstallerDB;
    using VersionChecker.Interface;
    using VersionChecker.Utilities;
    using VersionChecker.Utilities.Interface;
    using VersionChecker.AccessComponentVersionChecker;

    /// <summary>
    /// Nearly all public behaviour is implemented explicitly for IVersionChecker and
    /// IVersionChecker1, so callers must cast Instance to one of those interfaces to reach it; only
    /// SetLogFileToPath, GetComponentDescription and GetComponentName are callable on the class
    /// type itself. Because the constructor is private, the static field below holds the only
    /// instance in the process.
    /// </summary>
    public sealed class ABVersionChecker : IVersionChecker, IVersionChecker1
    {
        #region Singleton members

        /// <summary>
        /// Created by the static initializer, so the constructor's log-file setup (backing up any
        /// old log and writing a header) runs once, when the type is first initialized.
        /// </summary>
        private static readonly ABVersionChecker instance = new ABVersionChecker();
        /// <summary>
        /// Cached description document shared by every method. It stays null until the first call
        /// that needs it, is then built from that caller's file path and is never replaced. A later
        /// call with a different path still sees the first document. GetCustomerPackages also adds
        /// entries to its distributed-component list, so the cache can change over the instance's
        /// lifetime.
        /// </summary>
        private ABDescriptionDocument abDescXml;

        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="ABVersionChecker"/> class from being created.
        /// </summary>
        private ABVersionChecker()
        {
            // Runs before any query, so the header it writes is the first entry in the fresh log
            // for this instance.
            this.StartWritingToLogFile();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets get version of AB installed in the Local Machine.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderVersion
        {
            get
            {
                // Returns the raw registry string unchanged. Other methods parse it with
                // Version.TryParse, and they return null or fall back when it does not parse, for
                // example when the value is absent.
                return RegistryUtility.GetValueFromLocalMachine("ProductVersion");
            }
        }

        /// <summary>
        /// Gets get Release label of AB installed in the Local Machine.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderReleaseLabel
        {
            get
            {
                return RegistryUtility.GetValueFromLocalMachine("ReleaseLabel");
            }
        }

        /// <summary>
        /// Gets get AB Version displayed  with  AB installed in the local machine.
        /// </summary>
        string IVersionChecker.GetAutomationBuilderVersionWithRevision
        {
            get
            {
                // The product version and the separate "Build" registry value are merged in
                // GetABVersionWithRevision; see the example there.
                return this.GetABVersionWithRevision();
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static ABVersionChecker Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Create the AB component.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="compDescVersion">The component version.</param>
        /// <param name="compInstallCheckId">The component install check id.</param>
        /// <param name="compInstallCheckVersion">The component install version.</param>
        /// <param name="compName">The component name.</param>
        /// <param name="compDesc">The component description.</param>
        /// <param name="typeOfComp">Component type.</param>
        /// <returns>Component info Object</returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, string compName, string compDesc, ComponentType typeOfComp)
        {
            // Every argument except compDesc goes through a precondition, so an empty description
            // is accepted and passed on to the component info unchanged.
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescId));
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescVersion));
            Log.Detailed.Require(!string.IsNullOrEmpty(compInstallCheckId));
            Log.Detailed.Require(!string.IsNullOrEmpty(compInstallCheckVersion));
            Log.Detailed.Require(!string.IsNullOrEmpty(compName));
            // ComponentType.Unknown is rejected explicitly, so callers must choose a concrete type
            // before building a component info.
            Log.Detailed.Require(typeOfComp != ComponentType.Unknown, "Component Type is not specified.");

            // This overload identifies the component by an install-check id and version pair and
            // passes null in the fifth position. The overload below takes a dictionary of key
            // files instead of that pair.
            return new ComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, null, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// Create the AB component.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="compDescVersion">The component Version.</param>
        /// <param name="collKeyFiles">The collector key files.</param>
        /// <param name="compName">The component name.</param>
        /// <param name="compDesc">The component descpription.</param>
        /// <param name="typeOfComp">Component type.</param>
        /// <returns>Component info Object</returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, Dictionary<string, string> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescId));
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescVersion));
            // Only null is rejected here, so an empty key-file dictionary is accepted.
            Log.Detailed.Require(collKeyFiles != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(compName));
            Log.Detailed.Require(typeOfComp != ComponentType.Unknown, "Component Type is not specified.");

            return new ComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// Check if the  component installed.
        /// </summary>
        /// <param name="compInfo">Component info.</param>
        /// <returns> Component's install state.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
        {
            Log.Detailed.Require(compInfo != null);
            // The status comes entirely from the component's own CompVersChecker; this method only
            // wraps it together with the info. It always returns a new result object, including
            // when the status is NotInstalled, and the loops in this class rely on that when they
            // read CompInstallStatus without a null check.
            ComponentInstalledStatus compInstalledState = compInfo.CompVersChecker.CheckIfComponentInstalled();
            return new ComponentResultData(compInfo, compInstalledState);
        }

        /// <summary>
        /// Check if the  component installed.
        /// </summary>
        /// <param name="compDescId">The component Id.</param>
        /// <param name="compDescVersion">The component description version</param>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <param name="exact">if set to <c>true</c> no other version of the component is searched.</param>
        /// <returns> Component's install state.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact)
        {
            // Unlike the overload above, this one returns null when the component is judged not
            // installed. Callers such as GetInstallData must therefore check the result for null.
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescId));
            Log.Detailed.Require(!string.IsNullOrEmpty(compDescVersion));
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile));

            IComponentResult compResultInfo = null;
            ComponentInstalledStatus componentState;

            //// matching distComp version
            if (this.abDescXml == null)
            {
                // The file path is used only when nothing is cached yet. Otherwise it serves just
                // for the precondition above, and the cached document answers the query.
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);

            var distComponentList = this.abDescXml.LstDistributedComponent;

            Log.Detailed.Require(distComponentList != null, "Error in finding the List of distributed components from Automation Builder Version Check xml.");

            // Because && binds tighter than ||, both alternatives need the GUIDs to be equal. The
            // version must then either fall inside the entry's version range or equal it as a
            // version string. Comparing parsed Guid values lets ids match across letter case or
            // brace formatting. Any id that is not a valid GUID makes new Guid throw
            // FormatException.
            var distCompInfo = distComponentList.FirstOrDefault(distCompInfoObj => new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) &&
                VersionComparer.IsComponentVersionRangeMatched(compDescVersion, distCompInfoObj.CompVersion) ||
                new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.CheckIfVersionStringsEqual(distCompInfoObj.CompVersion, compDescVersion));

            // The fallback search runs only when no entry matched directly and the caller did not
            // ask for an exact match. With exact set to true, a miss goes straight to the
            // NotInstalled path below and returns null.
            if (distCompInfo == null && !exact)
            {
                //// Further check required here for Non Avaialble Version, Since it may not be matched in above comparision.
                var lstOfOtherDistComps = distComponentList.ToList().FindAll(distCompMatchedIdObj => new Guid(distCompMatchedIdObj.CompDescId) == new Guid(compDescId));

                if (lstOfOtherDistComps != null)
                {
                    // The entries are sorted by their CompVersion strings with the default string
                    // comparer, not as numeric versions. For example "10.0" sorts before "9.0"
                    // because the character '1' comes before '9'. This order decides which
                    // installed sibling is found first.
                    lstOfOtherDistComps = lstOfOtherDistComps.OrderBy(anyComp => anyComp.CompVersion).ToList();
                    foreach (IComponentInfo distComp in lstOfOtherDistComps)
                    {
                        // The first same-id entry whose own checker reports Installed,
                        // NewerVersionInstalled or OlderVersionInstalled becomes the match,
                        // whichever of its siblings comes later.
                        ComponentInstalledStatus stat = distComp.CompVersChecker.CheckIfComponentInstalled();
                        if ((stat == ComponentInstalledStatus.Installed) || (stat == ComponentInstalledStatus.NewerVersionInstalled) || (stat == ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            distCompInfo = distComp;
                            break;
                        }
                    }

                    // The requested version is then compared with the found entry's version as
                    // plain strings, not in exact mode. A zero result gives Installed, a positive
                    // one NewerVersionInstalled and a negative one OlderVersionInstalled. A result
                    // of -2 gives NotInstalled.
                    componentState = (distCompInfo != null) ? this.CheckIfRequiredCompInstalled(compDescVersion, distCompInfo.CompVersion, false, false) : ComponentInstalledStatus.NotInstalled;
                    if (distCompInfo == null)
                    {
                        // When no sibling is present, the first entry reporting NotInstalled is
                        // kept, but the state is forced to NotInstalled. The check just below then
                        // makes the method return null anyway.
                        distCompInfo = lstOfOtherDistComps.FirstOrDefault(anyComp => anyComp.CompVersChecker.CheckIfComponentInstalled() == ComponentInstalledStatus.NotInstalled);
                        componentState = ComponentInstalledStatus.NotInstalled;
                    }

                    // A NotInstalled state produces no result object, so on this path null means
                    // "not installed" rather than an error.
                    if (componentState != ComponentInstalledStatus.NotInstalled)
                    {
                        compResultInfo = new ComponentResultData(distCompInfo, componentState);
                    }
                    return compResultInfo;
                }
            }

            if (distCompInfo != null)
            {
                // Before the matched entry is checked, its checker receives every document entry
                // that has the same id. This filter uses ordinal string equality, unlike the GUID
                // comparison above, so ids written in a different case or format are left out. The
                // null-conditional adds nothing here, because the list was already required to be
                // non-null.
                distCompInfo.CompVersChecker.ComponentInfoList = distComponentList?.Where(component => component.CompDescId == compDescId).ToList();
            }

            // A missing match is treated as NotInstalled without calling any checker.
            componentState = (distCompInfo != null) ? distCompInfo.CompVersChecker.CheckIfComponentInstalled() : ComponentInstalledStatus.NotInstalled;

            if (componentState != ComponentInstalledStatus.NotInstalled)
            {
                compResultInfo = new ComponentResultData(distCompInfo, componentState);
            }
            return compResultInfo;
        }

        /// <summary>
        /// Get list installed compenents
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns> The collection of component results if there is any</returns>
        IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
        {
           // Of all the listing methods here, this is the only one that keeps just the exact
           // Installed status. Entries reported as newer or older versions are left out.
           List<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();

            if (this.abDescXml == null)
            {
                // The file path is only checked for emptiness when the document still has to be
                // loaded. With a cached document, an empty path is accepted and ignored.
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get inconsistent components.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            foreach (IComponentInfo distributedComponentInfo in this.abDescXml.LstDistributedComponent)
            {
                // Goes through the info-based overload, which never returns null, so
                // CompInstallStatus can be read directly.
                IComponentResult compInstallResultData = ((IVersionChecker)this).CheckIfComponentInstalled(distributedComponentInfo);
                if (compInstallResultData.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                {
                    lstCompInstallData.Add(compInstallResultData.GetCompInstallData);
                }
            }

            return lstCompInstallData;
        }

        /// <summary>
        /// Gets the in consistent component lst.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <param name="abProductInfo">Automation builder product xml information.</param>
        /// <returns>The collection of component results if there is any</returns>
        IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo)
        {
            IList<IInConsistentComponent> inConsistentComponentList = new List<IInConsistentComponent>();
            // The registry product version picks the product entry below. It must equal one of the
            // document's product versions as a version string, or the precondition that follows
            // fails.
            string installedLatestABVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;

            if (this.abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get inconsistent components.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // Only products whose installer data were matched in the distributed-component list
            // are considered when looking for the installed version.
            var productInfoList = this.abDescXml.GetInstallerDataMatchedInDistComp();

            Log.Detailed.Require(productInfoList != null, "Installer Data Component's are not matched  under Distributed Component list");

            AutomationBuilderProduct abInstalledMatchedVersionInfo = productInfoList.FirstOrDefault(abVerObj =>
                VersionComparer.CheckIfVersionStringsEqual(abVerObj.Version, installedLatestABVersion));

            Log.Detailed.Require(abInstalledMatchedVersionInfo != null, "Automation Builder Version Details is not found in Version check description document.");
            Log.Detailed.Require(abInstalledMatchedVersionInfo.Version != null, "version is null in Version check description document.");

            // Anything other than an exact Installed status counts as inconsistent, including
            // NewerVersionInstalled and OlderVersionInstalled. Each inconsistent component is
            // reported with the status its checker gave.
            foreach (IComponentInfo componentInfo in abInstalledMatchedVersionInfo.LstABComponents)
            {
                IComponentResult compInstallResultData = ((IVersionChecker)this).CheckIfComponentInstalled(componentInfo);
                if (compInstallResultData.CompInstallStatus != ComponentInstalledStatus.Installed)
                {
                    IInConsistentComponent inConsistentResultData = new ComponentResultData(componentInfo, compInstallResultData.CompInstallStatus);
                    inConsistentComponentList.Add(inConsistentResultData);
                }
            }

            // Components the document marks as compatible with this product version are checked
            // the same way. When the document returns null for them, only the product's own
            // components are reported.
            IList<IComponentInfo> compatibleABList = this.abDescXml.GetCompatibleCompOfAutomationBuilder(abInstalledMatchedVersionInfo.Version);
            if (compatibleABList != null)
            {
                foreach (IComponentInfo componentInfo in compatibleABList)
                {
                    IComponentResult compInstallResultData = ((IVersionChecker)this).CheckIfComponentInstalled(componentInfo);
                    if (compInstallResultData.CompInstallStatus != ComponentInstalledStatus.Installed)
                    {
                        IInConsistentComponent inConsistentResultData = new ComponentResultData(componentInfo, compInstallResultData.CompInstallStatus);
                        inConsistentComponentList.Add(inConsistentResultData);
                    }
                }
            }

            // The matched product is handed back through the out parameter so the caller knows
            // which product version the inconsistency list refers to.
            abProductInfo = abInstalledMatchedVersionInfo;

            return inConsistentComponentList;
        }

        /// <summary>
        /// Gets the newest components version that are installed.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns> The collection of component results if there is any</returns>
        IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> newestComponentList = new List<IComponentInstallData>();

            if (this.abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get Newest Components Version Installed.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // This runs after the lazy load, so it holds whenever the ABDescriptionDocument
            // constructor returned normally.
            Log.Detailed.Require(this.abDescXml != null);

            var lstOfDistCompInfo = this.abDescXml.LstDistributedComponent;
            Log.Detailed.Require(lstOfDistCompInfo != null,
                          "Error in finding the List of distributed components from Automation Builder Version  Check document");

            foreach (var distCompInfo in lstOfDistCompInfo)
            {
                // Every distributed component is checked, whatever product version lists it, so
                // several entries with the same id but different versions can all produce install
                // data.
                IComponentResult compInstallState = ((IVersionChecker)this).CheckIfComponentInstalled(distCompInfo);
                Log.Detailed.Require(compInstallState != null, String.Format("Failed to check if the distributed component {0} is installed.", distCompInfo.CompName));

                // Entries that yield no install data are skipped and never reach the grouping step
                // at the end.
                if (compInstallState.GetCompInstallData == null)
                {
                    String.Format("Failed to get the installation information about distributed  component {0}", distCompInfo.CompName);
                    continue;
                }

                // Any present status qualifies here: Installed, NewerVersionInstalled or
                // OlderVersionInstalled.
                if (!compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) && !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) && !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                {
                    continue;
                }

                //// component installed copy the name version description id release date etc.
                newestComponentList.Add(compInstallState.GetCompInstallData);
            }

            // The returned list drops items without a CompDescId, groups the rest by id and keeps
            // the first item of each group after a descending sort on CompInstalledProductVersion.
            // For example, two installs of one id with product versions 1.2 and 1.5 collapse to
            // the 1.5 item. The group order follows the first appearance of each id.
            Log.Detailed.Require(newestComponentList != null);

            //// group by the list of installed component by InstallData Id
            //// remove the multiple DistComponent that matched version installed by taking only the highest in product version
            return newestComponentList.Where(CompInstld => CompInstld.CompDescId != null)
                .GroupBy(compObj => compObj.CompDescId).Select(sortedComp => sortedComp.OrderByDescending(highestVerObj => highestVerObj.CompInstalledProductVersion))
                .Select(firstHighestObj => firstHighestObj.First()).ToList();
        }

        /// <summary>
        /// Gets the latest Automation Builder version components that are installed.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns> The collection of component results if there is any</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> installedComponentCollection = new List<IComponentInstallData>();
            // The installed product version from the registry both selects the component list and
            // feeds the freshness check on the next line.
            string abVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;
            // This call returns nothing and only applies a precondition. The document must hold at
            // least one product version that compares as zero or negative against the installed
            // one. It also loads the document when nothing is cached yet.
            this.IsABDescriptionDocumentLatest(abVersionDescFile, abVersion);
            // Returns null when no product version in the document equals the installed version as
            // a version string.
            var componentInfoCollection = this.GetComponentsUnderABVersion(abVersion, abVersionDescFile);

            if (componentInfoCollection == null)
            {
                var latestVersion = this.GetLatestInstalledVersionMatched(abVersionDescFile);

                abVersion = latestVersion != null ? latestVersion.ToString() : string.Empty;
                componentInfoCollection = this.GetComponentsUnderABVersion(abVersion, abVersionDescFile);
            }

            Log.Detailed.Require(componentInfoCollection != null, "Error in retrieving the installed components under AB version from AB description file.");

            // Components of the chosen product count as installed when their status is Installed,
            // NewerVersionInstalled or OlderVersionInstalled.
            foreach (var componentInfo in componentInfoCollection)
            {
                IComponentResult compInstallState = ((IVersionChecker)this).CheckIfComponentInstalled(componentInfo);
                if (compInstallState != null)
                {
                    if (compInstallState.CompInstallStatus == ComponentInstalledStatus.Installed || compInstallState.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled
                        || compInstallState.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        installedComponentCollection.Add(compInstallState.GetCompInstallData);
                    }
                }
            }

            return installedComponentCollection;
        }

        /// <summary>
        /// Gets the latest Automation Builder Baseline version components that are installed.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns> The collection of component results if there is any</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> installedComponentCollection = new List<IComponentInstallData>();
            // Null here means that either the registry version did not parse or the document has
            // no baseline for the installed major and minor numbers. In both cases the caller gets
            // an empty list and no preconditions run.
            Version baselineVersion = this.GetLatestBaselineVersion(abVersionDescFile);

            if (baselineVersion == null)
            {
                return installedComponentCollection;
            }

            // Version.ToString prints only the components that were defined, so a baseline parsed
            // from "3.2.0" is searched as "3.2.0". The string lookup then decides whether it
            // matches a product entry.
            var componentInfoCollection = this.GetComponentsUnderABVersion(baselineVersion.ToString(), abVersionDescFile);

            Log.Detailed.Require(componentInfoCollection != null, "Error in retrieving the installed components under baseline version from AB description file.");

            foreach (var componentInfo in componentInfoCollection)
            {
                IComponentResult compInstallState = ((IVersionChecker)this).CheckIfComponentInstalled(componentInfo);
                if (compInstallState != null)
                {
                    if (compInstallState.CompInstallStatus == ComponentInstalledStatus.Installed || compInstallState.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled
                        || compInstallState.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        installedComponentCollection.Add(compInstallState.GetCompInstallData);
                    }
                }
            }

            return installedComponentCollection;
        }

        /// <summary>
        /// Get Automation Builder latest released version.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>The Automation Builder latest released version.</returns>
        string IVersionChecker.GetAutomationBuilderLatestReleasedVersion(String abVersionDescFile)
        {
            // This method checks no precondition on the path; an empty or missing path reaches the
            // ABDescriptionDocument constructor when nothing is cached yet.
            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            var lstVersions = new List<Version>();

            Version version = null;

            foreach (var abCompInfo in this.abDescXml.LstABVersionCompInfo)
            {
                // Version.TryParse sets version to null on failure, so product entries with
                // unparsable versions are skipped rather than added.
                Version.TryParse(abCompInfo.Version, out version);

                if (version != null)
                {
                    lstVersions.Add(version);
                }
            }

            // Max uses numeric Version ordering, so 10.0 beats 9.5. If no product version parses,
            // Max returns null for this reference type, and calling ToString on it throws
            // NullReferenceException.
            return lstVersions.Max().ToString();
        }

        /// <summary>
        /// Gets the component XML object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="version">The version.</param>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>A list of IComponentXmlObject </returns>
        IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(string id, string version, String abVersionDescFile)
        {
            if (this.abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component description Object.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);
            // Lookup by id and version is left entirely to the document; this method only makes
            // sure the document is loaded.
            return this.abDescXml.GetComponentXmlObject(id, version);
        }

        /// <summary>
        /// Sets the log file to path.
        /// </summary>
        /// <param name="logFilePath">The log file path.</param>
        public void SetLogFileToPath(string logFilePath)
        {
        }

        /// <summary>
        /// Gets the component description.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>Component description.</returns>
        public string GetComponentDescription(string compDescId, string abVersionDescFile)
        {
            if (this.abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component description.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // Matches on the GUID alone, so the first distributed entry with that id supplies the
            // description, whatever its version. An id that is not a valid GUID throws
            // FormatException.
            var componentInfo = this.abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) == new Guid(compDescId));

            if (componentInfo == null)
            {
                // An unknown id yields an empty string, not null, so callers can use the result
                // without a null check.
                return string.Empty;
            }

            return componentInfo.ComponentDescription;
        }

        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <param name="compDescId">The component id.</param>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>Component name.</returns>
        public string GetComponentName(string compDescId, string abVersionDescFile)
        {
            if (this.abDescXml == null)
            {
                Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component Name.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // Same GUID-only lookup as GetComponentDescription: the first entry with the id wins,
            // and an unknown id returns an empty string.
            var componentInfo = this.abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) == new Guid(compDescId));

            if (componentInfo == null)
            {
                return string.Empty;
            }

            return componentInfo.CompName;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Gets the installed component coll of all AB versions.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>A dictionary of AB AutomationBuilderProduct and list of installed Component info-data</returns>
        private IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> GetInstalledComponentCollOfAllABVersion(string abVersionDescFile)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Automation Builder Version description paremeter is null.");
            Log.Detailed.Require(File.Exists(abVersionDescFile), "Automation Builder Version description file is not found.");

            IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> abVersionAndCompInfoList = new Dictionary<AutomationBuilderProduct, IList<IComponentInstallData>>();
            IList<IComponentInstallData> compInstallCollection = null;

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);

            var abProductList = this.abDescXml.LstABVersionCompInfo;

            Log.Detailed.Require(abProductList != null, "Error in finding the Installer Data of AB version in Automation Builder Version. Check AB Version xml document.");

            foreach (var abProduct in abProductList)
            {
                if (abProduct.LstABComponents != null)
                {
                    compInstallCollection = new List<IComponentInstallData>();
                    foreach (var componentInfo in abProduct.LstABComponents)
                    {
                        IComponentResult compInstallState = ((IVersionChecker)this).CheckIfComponentInstalled(componentInfo);
                        if (!compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) && !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) && !compInstallState.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            continue;
                        }

                        compInstallCollection.Add(compInstallState.GetCompInstallData);
                    }
                }

                abVersionAndCompInfoList.Add(abProduct, compInstallCollection);
            }

            return abVersionAndCompInfoList;
        }

        /// <summary>
        /// Gets the components under AB version.
        /// </summary>
        /// <param name="abVersion">The AB version.</param>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>List of component info objects</returns>
        private IList<IComponentInfo> GetComponentsUnderABVersion(String abVersion, String abVersionDescFile)
        {
            // The version must be non-empty, which is what the caller's fallback relies on when it
            // passes an empty string after finding no candidate version.
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersion), "Automation Builder version is null.");
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Automation Builder Version description file is not found.");

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);
            var abProductList = this.abDescXml.GetInstallerDataMatchedInDistComp();
            Log.Detailed.Require(abProductList != null, "Installer Data Component's are not matched under Distributed Component list.");

            // Returns the components of the first product whose version equals abVersion as a
            // version string. When none matches, the method returns null rather than an empty
            // list, and its callers test for that.
            var abProductMatchedVersionInfo = abProductList.FirstOrDefault(abProductObj => VersionComparer.CheckIfVersionStringsEqual(abProductObj.Version, abVersion));

            if (abProductMatchedVersionInfo == null)
            {
                return null;
            }

            return abProductMatchedVersionInfo.LstABComponents;
        }

        /// <summary>
        /// Start writing log to the file.
        /// </summary>
        private void StartWritingToLogFile()
        {
            //// set log file to the environment path
            string logfilePath = Utility.GetAppLogFilePathFromEnvSpecialFolderEnum();

            // An existing log is first renamed to its file name plus "_Backup" and then deleted at
            // the original path, so each new instance starts a new log and keeps the previous
            // run's log as the backup.
            if (Utility.IsFileExists(logfilePath))
            {
                //// Get File name Backup existing log file and delete
                Utility.RenameExistingFile(logfilePath, Utility.GetFileNameWithoutExtension(logfilePath) + "_Backup", true);

                Utility.DeleteExistingFile(logfilePath);
            }

            // The header marks where this instance's log begins; the timestamp uses the machine's
            // local time.
            Log.Detailed.LogInformation(new string('*', 100));
            Log.Detailed.LogInformation("Component Name: Version Checker Logs");
            Log.Detailed.LogInformation("Date of Event: " + DateTime.Now.ToString());
            Log.Detailed.LogInformation(new string('*', 100));
        }

        /// <summary>
        /// Check if the required compoenent installed.
        /// </summary>
        /// <param name="versionToBeChkd">Version to be chkd.</param>
        /// <param name="matchedCompVersion">Matched Comp version.</param>
        /// <param name="isVersionRangeProvided">if set to <c>true</c> [is version range provided].</param>
        /// <param name="exact">if set to <c>true</c> [exact].</param>
        /// <returns>Component install status</returns>
        private ComponentInstalledStatus CheckIfRequiredCompInstalled(String versionToBeChkd, String matchedCompVersion, bool isVersionRangeProvided = false, bool exact = false)
        {
            // The argument order differs between the two branches. In the range comparison the
            // requested version comes first, while in the plain string comparison the matched
            // component version comes first. The mapping below reads the sign of whichever result
            // is produced.
            int compareResult = isVersionRangeProvided
                                    ? VersionComparer.CompareVersionRangeResult(versionToBeChkd, matchedCompVersion)
                                    : VersionComparer.CompareVersionStrings(matchedCompVersion, versionToBeChkd);

            // In exact mode only a zero result counts. Any other result, including -2, is reported
            // as NotInstalled.
            if (exact)
            {
                return compareResult == 0 ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
            }

            if (compareResult == 0)
            {
                return ComponentInstalledStatus.Installed;
            }

            // The -2 result is tested before the sign checks, so it maps to NotInstalled instead
            // of falling into OlderVersionInstalled through the negative test.
            if (compareResult == -2)
            {
                return ComponentInstalledStatus.NotInstalled;
            }

            if (compareResult > 0)
            {
                return ComponentInstalledStatus.NewerVersionInstalled;
            }

            if (compareResult < 0)
            {
                return ComponentInstalledStatus.OlderVersionInstalled;
            }

            return ComponentInstalledStatus.Unknown;
        }

        /// <summary>
        /// Gets the latest baseline version.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns> The latest baseline version</returns>
        private Version GetLatestBaselineVersion(String abVersionDescFile)
        {
            // The installed version comes from the registry; if it does not parse, no baseline can
            // be derived and the method returns null before touching the document.
            string abVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;
            Version installedABVersion = null;
            Version.TryParse(abVersion, out installedABVersion);

            if (installedABVersion == null)
            {
                return null;
            }

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);
            Version currABVersion = null;
            var lstBaselineVersions = new List<Version>();

            foreach (var abCompInfo in this.abDescXml.LstABVersionCompInfo)
            {
                Version.TryParse(abCompInfo.Version, out currABVersion);
                if ((currABVersion != null) && (currABVersion.Major == installedABVersion.Major) && (currABVersion.Minor == installedABVersion.Minor) && (currABVersion.Build == 0))
                {
                    lstBaselineVersions.Add(currABVersion);
                }
            }

            return lstBaselineVersions.Max();
        }

        /// <summary>
        /// Gets the latest installed version matched.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <returns>The latest version with the installed major, minor and build number</returns>
        private Version GetLatestInstalledVersionMatched(String abVersionDescFile)
        {
            string abVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;
            Version installedABVersion = null;
            // A failed parse leaves installedABVersion null, and the method returns null before
            // the document is read.
            Version.TryParse(abVersion, out installedABVersion);

            if (installedABVersion == null)
            {
                return null;
            }

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);
            Version currABVersion = null;
            var lstVersions = new List<Version>();

            foreach (var abCompInfo in this.abDescXml.LstABVersionCompInfo)
            {
                Version.TryParse(abCompInfo.Version, out currABVersion);
                // Major, minor and build must all equal the installed ones, while the revision may
                // differ. Two-part versions have Build -1 on both sides, so installed "3.2" also
                // matches a listed "3.2".
                if (currABVersion != null && currABVersion.Major == installedABVersion.Major && currABVersion.Minor == installedABVersion.Minor
                    && currABVersion.Build == installedABVersion.Build)
                {
                    lstVersions.Add(currABVersion);
                }
            }

            // Returns the highest candidate, or null when none shares those numbers.
            // GetLatestABVersionComponentsInstalled turns that null into an empty version string.
            return lstVersions.Max();
        }

        /// <summary>
        /// Check if the AB description document is latest.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <param name="abVersion">The AB version.</param>
        private void IsABDescriptionDocumentLatest(String abVersionDescFile, String abVersion)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersion), "Automation Builder version is null");
            Log.Detailed.Require(!string.IsNullOrEmpty(abVersionDescFile), "Automation Builder Version description file is not found.");

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            Log.Detailed.Require(this.abDescXml != null);
            var abProductList = this.abDescXml.GetInstallerDataMatchedInDistComp();

            // Keeps the products for which CompareVersionStrings(installed, product) is zero or
            // negative. The precondition that follows requires at least one such product.
            var abProductMatchedVersionInfo = abProductList.ToList().FindAll(abProductObj => VersionComparer.CompareVersionStrings(abVersion, abProductObj.Version) <= 0);

            Log.Detailed.Require(abProductMatchedVersionInfo.Count != 0, "The Automation Builder installed  version is greater than the versions found in AB version Description file. Please update the AB description file.");
        }

        /// <summary>
        /// Gets the AB version with revision.
        /// </summary>
        /// <returns>AB version with revision.</returns>
        private string GetABVersionWithRevision()
        {
            // Combines the registry product version with the separate registry "Build" value,
            // which becomes the revision.
            string abProductVersion = ((IVersionChecker)this).GetAutomationBuilderVersion;
            string buildNumber = RegistryUtility.GetValueFromLocalMachine("Build");

            Version abVersion = null;
            int buildRevisionNumber = 0;

            // When either parse fails, TryParse leaves null or zero. A missing "Build" value
            // therefore gives a revision of 0, while an unparsable product version skips the merge
            // and returns the raw registry string.
            Version.TryParse(abProductVersion, out abVersion);
            int.TryParse(buildNumber, out buildRevisionNumber);

            if (abVersion != null)
            {
                // Math.Max lifts an undefined build (-1) to 0. For example, ProductVersion "2.4"
                // with Build "317" gives 2.4.0.317. A negative Build value such as "-5" makes the
                // Version constructor throw ArgumentOutOfRangeException.
                var abVersionWithRevision = new Version(abVersion.Major, abVersion.Minor, Math.Max(abVersion.Build, 0), buildRevisionNumber);
                if (abVersionWithRevision == null)
                {
                    return string.Empty;
                }

                return abVersionWithRevision.ToString();
            }

            return abProductVersion;
        }
        #endregion

        #region IVersionChecker1 interface methods

        /// <summary>
        /// Get list installed compenents.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <param name="customerPkgScope">Customer Package Scope </param>
        /// <returns> List of component results</returns>
        IList<IComponentInstallData> IVersionChecker1.GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
        {
            // Customer-package components are listed first, then the default installed list.
            List<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();

            // This must run before the default scan, because it can append customer components to
            // the cached distributed list that GetInstalledComponentLst then walks. The same
            // component may therefore appear in both parts of the result.
            var customerInfoData = this.GetCustomerPackages(abVersionDescFile, customerPkgScope);
            var defaultCompInfoData = ((IVersionChecker)this).GetInstalledComponentLst(abVersionDescFile);

            if (customerInfoData != null)
            {
                lstCompInstallData.AddRange(customerInfoData);
            }

            if (defaultCompInfoData != null)
            {
                lstCompInstallData.AddRange(defaultCompInfoData);
            }

            return lstCompInstallData;
        }

        #endregion

        #region Customer pkg comp methods
        /// <summary>
        /// Gets the customer packages.
        /// </summary>
        /// <param name="abVersionDescFile">The AB version description file.</param>
        /// <param name="customerPkgScope">The customer package scope.</param>
        /// <returns> List of Component details that are found under customePkgScope</returns>
        private IList<IComponentInstallData> GetCustomerPackages(string abVersionDescFile, string customerPkgScope)
        {
            // Stays null when the folder does not exist or an exception is thrown before the list
            // is created. Callers treat null as "no customer packages".
            IList<IComponentInstallData> customerComponentInfo = null;
            IComponentInfo componentInfo = null;
            try
            {
                // Missing or unreachable scope folders are not errors; the method returns null
                // without loading the document.
                if (!Utility.IsDirectoryExists(customerPkgScope))
                {
                    return null;
                }
                // Searches every subfolder for files ending in .ComponentDesc. Each file is then
                // handled on its own within the loop.
                IList<string> allFilesFound = Directory.GetFiles(customerPkgScope, "*.ComponentDesc", System.IO.SearchOption.AllDirectories).ToList();

                customerComponentInfo = new List<IComponentInstallData>();

                foreach (string componentDescFile in allFilesFound)
                {
                    // Each file is deserialized as all three component kinds. The choice below
                    // prefers, in order, a Codesys package, then a setup component, then a file
                    // list.
                    var codesysPackageInfo = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(componentDescFile, null, null);
                    var setupFileInfo = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(componentDescFile, null, null);
                    var fileListInfo = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(componentDescFile, null, null);

                    // The document is loaded only when the first file is processed, so an empty
                    // folder leaves the cache untouched.
                    if (this.abDescXml == null)
                    {
                        this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
                    }

                    if (this.abDescXml != null)
                    {
                        componentInfo = codesysPackageInfo != null ?
                            this.abDescXml.GetComponentInfo<CodesysPackageComponent>(codesysPackageInfo) :
                            (setupFileInfo != null ?
                            this.abDescXml.GetComponentInfo<SetupComponent>(setupFileInfo) :
                            (fileListInfo != null ? this.abDescXml.GetComponentInfo<FileListComponent>(fileListInfo) : null));
                    }

                    // A customer component is appended to the shared distributed list only when no
                    // entry already has the same id and version string (ordinal comparisons). That
                    // keeps repeated calls from adding duplicates and lets the id-based lookup in
                    // GetInstallData find it.
                    if (componentInfo != null && !this.abDescXml.LstDistributedComponent.Any(distObj => distObj.CompDescId == componentInfo.CompDescId && distObj.CompVersion == componentInfo.CompVersion))
                    {
                        this.abDescXml.LstDistributedComponent.Add(componentInfo);
                    }

                    // The lookup must come after the append above, because
                    // CheckIfComponentInstalled searches the distributed list for the id and
                    // version.
                    var installData = componentInfo != null ? this.GetInstallData(componentInfo.CompDescId, componentInfo.CompVersion, abVersionDescFile) : null;

                    if (installData != null)
                    {
                        customerComponentInfo.Add(installData);
                    }
                }
            }
            catch (Exception errorObj)
            {
                // Any exception is logged and swallowed, so the caller receives whatever was
                // collected before the failure, or null if it happened before the list existed.
                Log.Detailed.LogError(errorObj);
            }

            return customerComponentInfo;
        }

        /// <summary>
        /// Gets the install data.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="abVersionDescFile">The ab version desc file.</param>
        /// <returns> Returns the Installed Data for Component</returns>
        private IComponentInstallData GetInstallData(string id, string version, string abVersionDescFile)
        {
            IComponentInstallData installData = null;
            // Uses the id-based overload in non-exact mode, so a different installed version of
            // the same id can also be found. That overload returns null when the component is
            // judged not installed.
            IComponentResult installedComponent = ((IVersionChecker)this).CheckIfComponentInstalled(id, version, abVersionDescFile, false);

            if (installedComponent != null)
            {
                // Install data is returned only for Installed, NewerVersionInstalled or
                // OlderVersionInstalled; any other status yields null, which GetCustomerPackages
                // skips.
                if (installedComponent.CompInstallStatus == ComponentInstalledStatus.Installed || installedComponent.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled
                         || installedComponent.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                {
                    installData = installedComponent.GetCompInstallData;
                }
            }
            return installData;
        }
        #endregion
    }
}
