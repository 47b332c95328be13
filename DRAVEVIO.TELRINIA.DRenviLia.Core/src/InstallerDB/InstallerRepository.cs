/*
 * Loads the installer's description data, keeps it in lists on one shared instance reached through
 * Instance, and fills the static PackageDescriptionXmlCache with component descriptions. Create
 * runs first in the shown code. It stores the packages scope path, checks that the scope folder
 * and the version description file exist, and verifies the signature of every description file
 * under the scope. Then, depending on the install mode, it loads option sets, components and
 * previous-release data. The option-set and previous-release list fields stay null until loaded:
 * the GetAll methods return a loaded list or load it, and a rebuild through ClearRepository nulls
 * them so later calls reload. Components come from three sources: the product's version
 * description file, per-file component descriptions under a scope folder, or a single lookup by id
 * and version through LoadComponentDescriptionXml.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using Properties;

    /// <summary>
    /// The installer repository.
    /// </summary>
    internal class InstallerRepository
    {
        /// <summary>
        /// Instance of the Installer Repository.
        /// </summary>
        private static readonly InstallerRepository instance = new InstallerRepository();

        /// <summary>
        /// Path scope.
        /// </summary>
        private string descPathScope;

        /// <summary>
        /// List of OptionSetDocuments
        /// </summary>
        private IList<OptionSetDocument> lstOptionSets;

        /// <summary>
        /// Filled only by LoadAllCustomerPkgOptionSets, which LoadIndividualPackageDescriptionXml
        /// calls with the extracted package path. It has no GetAll accessor, so it is null until
        /// that load has run and again after ClearRepository.
        /// </summary>
        private IList<OptionSetDocument> lstCustomerOptionSets;
        /// <summary>
        /// List of AdditionalOptionSetDocuments
        /// </summary>
        private IList<OptionSetDocument> lstAdditionalOptionSets;

        /// <summary>
        /// List of CustomPackageOptionSetDocuments
        /// </summary>
        private IList<OptionSetDocument> lstCustomPackageOptionSets;

        /// <summary>
        /// Holds the list of previous cb components.
        /// </summary>
        private IList<PreviousProductInfo> lstPreviousProductInfo;

        /// <summary>
        /// The product info.
        /// </summary>
        private ProductUpdateInfo productInfo;

        /// <summary>
        /// Prevents a default instance of the <see cref="InstallerRepository"/> class from being created.
        /// </summary>
        private InstallerRepository()
        {
        }
        /// <summary>
        /// Gets the component db.
        /// </summary>
        /// <value>The component db.</value>
        public ProductUpdateInfo ProductUpdate
        {
            get
            {
                // Stays null until LoadUpdateManifest has run. ClearRepository does not reset it,
                // so a rebuild keeps the last loaded manifest.
                return this.productInfo;
            }
        }

        /// <summary>
        /// Gets the component repository instance.
        /// </summary>
        /// <value>The instance.</value>
        public static InstallerRepository Instance
        {
            get
            {
                // The single instance is created by the static field initializer and the
                // constructor is private, so every caller shares the same scope path, cached lists
                // and manifest info.
                return instance;
            }
        }        

        /// <summary>
        /// Resets a repository
        /// </summary>
        private void ClearRepository()
        {
            // The cache is cleared first, then each list is emptied in place before the field is
            // nulled. Because the GetAll methods hand out the field itself, emptying in place also
            // empties any list a caller is still holding from an earlier call.
            PackageDescriptionXmlCache.ClearAll();
            if (this.lstOptionSets != null)
            {
                this.lstOptionSets.Clear();
            }

            if (this.lstCustomerOptionSets != null)
            {
                this.lstCustomerOptionSets.Clear();
            }

            if (this.lstAdditionalOptionSets != null)
            {
                this.lstAdditionalOptionSets.Clear();
            }

            if (this.lstCustomPackageOptionSets != null)
            {
                this.lstCustomPackageOptionSets.Clear();
            }

            if (this.lstPreviousProductInfo != null)
            {
                this.lstPreviousProductInfo.Clear();
            }
            // Setting the fields to null is what marks them as not loaded, so the next GetAll
            // call, or LoadAllOptionSets without a path, rebuilds them. descPathScope and
            // productInfo are left as they are.
            this.lstOptionSets = null;
            this.lstCustomerOptionSets = null;
            this.lstAdditionalOptionSets = null;
            this.lstCustomPackageOptionSets = null;
            this.lstPreviousProductInfo = null;
        }

        /// <summary>
        /// Creates the specified scope package path.
        /// </summary>
        /// <param name="scopePackagePath">The scope package path.</param>
        /// <param name="mode">The mode of action.</param>
        /// <param name="reBuildRepository">if set to <c>true</c> [re build repository].</param>
        /// <exception cref="System.ArgumentException">
        /// Invalid Installation medium Packages Path scope set!;scopePackagePath
        /// or
        /// VersionCheck.xml is not found at the defined path {0}.
        /// </exception>
        public void Create(string scopePackagePath, InstallMode mode, bool reBuildRepository = false)
        {
            // The clear happens before the new scope is validated. If the checks below then throw,
            // the repository is left empty rather than holding the old data.
            if (reBuildRepository)
            {
                this.ClearRepository();
            }

            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Setting Installation Medium Packages Scope Path: {0}", scopePackagePath));
            // The scope is stored before it is checked. When the ArgumentException below is
            // thrown, descPathScope still holds the rejected value, and later loaders that fall
            // back to it will use it.
            this.descPathScope = scopePackagePath;
            if (string.IsNullOrEmpty(this.descPathScope) || !Utility.IsDirectoryExists(this.descPathScope))
            {
                throw new ArgumentException("Invalid Installation medium Packages Path scope set!", "scopePackagePath");
            }

            // Loads configuration xml
            if (!Utility.IsFileExists(InstallerDataMgr.Instance.DABVersionDescriptionFilePath))
            {
                // The version description file must exist before any loading starts, because
                // LoadAllComponentDescriptionXmls, LoadAdditionalOptionSets and the
                // previous-release lookup all read it through InstallerDataMgr.
                throw new ArgumentException(string.Format("VersionCheck.xml is not found at the defined path {0}.", InstallerDataMgr.Instance.DABVersionDescriptionFilePath));
            }

            // Subfolders are searched as well. A file named like "Base.OptionSetDesc" matches only
            // the first pattern, so the three patterns do not yield the same file twice.
            string[] extensions = { "*.OptionSetDesc", "*.optionDesc", "*.AddnOptionSetDesc" };
            var files = GetFiles(scopePackagePath, extensions, SearchOption.AllDirectories);
            // The certificate kind is decided once, and the same choice applies to every file
            // verified in the loop below.
            bool isLocal = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.local;
            string certificate = isLocal ? "local certificate" : "end user certificate";

            Log.Detailed.LogInformation("Verifying all description xmls with the certificate {0}", certificate);

            // This check is all or nothing. The first file whose result is not valid throws
            // IntegrityException before any option set or component is loaded, and the files after
            // it are not checked. An exception from VerifySignature or from the file enumeration
            // also ends Create here.
            foreach (string filePath in files)
            {
                if (VerifySign.VerifySignature(filePath, isLocal) != VerifySignResult.valid)
                {
                    Log.Detailed.LogInformation("{0} could not be verified successfully.", filePath);
                    throw new IntegrityException();
                }
            }

            // Install and Maintenance load option sets and components. Update loads components
            // only. Any other mode loads nothing after the signature check, leaving the lists as
            // they were, or null after a rebuild.
            if ((mode == InstallMode.Install) || (mode == InstallMode.Maintenance))
            {
                // When the flag is set, the main option sets and the previous-release product list
                // are loaded. Otherwise the additional option sets are loaded, which also fills
                // InstallerDataMgr.SharedComponents. Both paths then load components from the
                // version description file.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    // Load OptionSet DescriptionXMLs
                    this.LoadAllOptionSets();

                    // Load Component DescriptionXMLs
                    LoadAllComponentDescriptionXmls();

                    // Previous-release data is loaded only on this path. On the other paths,
                    // GetAllCbComponentsColl loads it on first use.
                    this.LoadPreviousReleaseComponents();
                }
                else
                {
                    // Load OptionSet DescriptionXML
                    this.LoadAdditionalOptionSets();

                    // Load Component DescriptionXMLs
                    LoadAllComponentDescriptionXmls();
                }
            }
            else if (mode == InstallMode.Update)
            {
                // Load Component DescriptionXMLs
                LoadAllComponentDescriptionXmls();
            }
        }

        /// <summary>
        /// Gets file according to pattern specified
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="searchPatterns">search pattern</param>
        /// <param name="searchOption">search option</param>
        /// <returns>returns list of files</returns>
        public static IEnumerable<string> GetFiles(string path, string[] searchPatterns, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Each pattern is enumerated through PLINQ, so the combined order is not fixed between
            // runs. An error raised while a folder is enumerated reaches the caller wrapped in an
            // AggregateException when the result is iterated, not when GetFiles returns.
            return searchPatterns.AsParallel().SelectMany(searchPattern => Directory.EnumerateFiles(path, searchPattern, searchOption));
        }

        /// <summary>
        /// Load OptionSet DescriptionXML from xml.
        /// </summary>
        /// <param name="updateManifestFilePath">The update manifest file path.</param>
        /// <exception cref="System.ArgumentException">Update Manifest file does not exist!;updateManifestFilePath</exception>
        /// <returns>update manifest product</returns>
        public DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.ProductUpdate LoadUpdateManifest(string updateManifestFilePath)
        {
            if (string.IsNullOrEmpty(updateManifestFilePath) && !Utility.IsFileExists(updateManifestFilePath))
            {
                throw new ArgumentException("Update Manifest file does not exist!", updateManifestFilePath);
            }

            // The manifest is deserialized as a ProductUpdate and passed with its condition and
            // message to Log.Detailed.Require before it is wrapped.
            var desc = XmlSerialzeHelper.DeserializeFromXml<ProductUpdate>(updateManifestFilePath);
            Log.Detailed.Require(desc != null, "Update manifest xml descriptions is not found!");
            // The wrapper built from the manifest and its path replaces any earlier one and is
            // what the ProductUpdate property returns. The caller receives the raw deserialized
            // object instead.
            this.productInfo = new ProductUpdateInfo(desc, updateManifestFilePath);
            Log.Detailed.LogInformation(
                string.Format(
                CultureInfo.CurrentCulture,
                "Loaded successfully update manifest description XML '{0}', ID: {1} ",
                this.descPathScope,
                this.productInfo.ProductNameWithNoSpecialChars));

            return desc;
        }

        /// <summary>
        /// Gets all option sets, loading them if needed.
        /// </summary>
        /// <returns>Gets the Option Set</returns>
        public IList<OptionSetDocument> GetAllOptionSets()
        {
            // A non-null field means the list was loaded, even if it loaded empty, so an empty
            // result is returned as is and not reloaded.
            if (this.lstOptionSets != null)
            {
                return this.lstOptionSets;
            }

            return this.LoadAllOptionSets();
        }

        /// <summary>
        /// Gets the additional option sets.
        /// </summary>
        /// <returns>All OptionSet Documents</returns>
        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            if (this.lstAdditionalOptionSets != null)
            {
                return this.lstAdditionalOptionSets;
            }

            // LoadAdditionalOptionSets runs its own cache check too, but it first queries the
            // installed components.
            return this.LoadAdditionalOptionSets();
        }

        /// <summary>
        /// Gets the custom package option sets.
        /// </summary>
        /// <returns>All custom package OptionSet Documents</returns>
        public IList<OptionSetDocument> GetAllCustomPackageOptionSets()
        {
            if (this.lstCustomPackageOptionSets != null)
            {
                return this.lstCustomPackageOptionSets;
            }

            // Component descriptions from the customer package folder are loaded into the
            // component cache before the option sets are read. This happens on every call that
            // finds the list not yet loaded.
            LoadIndividualComponentDescriptionXmls(InstallerDataMgr.Instance.GetCustomerPackageScope());
            return this.LoadCustomPackageOptionSets();
        }

        /// <summary>
        /// Gets the previous ab product info.
        /// </summary>
        /// <returns>
        /// All custom package OptionSet Documents
        /// </returns>
        public IList<PreviousProductInfo> GetAllCbComponentsColl()
        {
            if (this.lstPreviousProductInfo != null)
            {
                return this.lstPreviousProductInfo;
            }

            return this.LoadPreviousReleaseComponents();
        }

        /// <summary>
        /// Loads all OptionSet and Option Description XMLs from the scope path.
        /// </summary>
        /// <param name="descPath">Optional Parameter If specified, that path will be used instead of the Installation medium Packages Scope Path</param>
        /// <returns> List of optionset documents </returns>
        public IList<OptionSetDocument> LoadAllOptionSets(string descPath = null)
        {
            // For all Main-DAB Optionsets
            Log.Detailed.LogInformation("Loading All OptionSet and Option description Xmls...");
            // An explicit descPath takes priority over the stored scope. For example,
            // LoadAllOptionSets("D:\\pkg") reads from D:\\pkg even if Create stored another
            // folder.
            string scopePath = !string.IsNullOrEmpty(descPath) ? descPath : this.descPathScope;
            if (string.IsNullOrEmpty(scopePath) && !Utility.IsDirectoryExists(scopePath))
            {
                return null;
            }

            // The cached list is returned only when no path is given. Passing a path always
            // rebuilds the list and overwrites the field, so a later GetAllOptionSets returns the
            // option sets from that path.
            if (this.lstOptionSets != null && string.IsNullOrEmpty(descPath))
            {
                return this.lstOptionSets;
            }

            // A new list replaces the field instead of clearing the old one, so a list handed out
            // earlier keeps its old contents.
            this.lstOptionSets = new List<OptionSetDocument>();
            // Only files that deserialize as an OptionSet are kept. A null result is skipped
            // without a log entry.
            foreach (string optionSetDescFilePath in PackageDescFilesFindHelper.GetOptionSetDescFiles(scopePath))
            {
                // Load only main optionsets
                var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetDescFilePath);
                if (optionSet != null)
                {
                    OptionSetDocument doc = new OptionSetDocument(scopePath, optionSet);

                    if (doc != null)
                    {
                        this.lstOptionSets.Add(doc);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Failed to load Optionset description XML '{0}'",
                                optionSetDescFilePath));
                    }
                }
            }

            if (this.lstOptionSets != null && this.lstOptionSets.Count > 0)
            {
                // SortOptionSets returns a list that replaces the field, so the order callers see
                // is the sorted one, not the file enumeration order.
                this.lstOptionSets = OptionSetDocument.SortOptionSets(this.lstOptionSets);
            }

            // An empty result is passed to Log.Detailed.Require with the option-set-not-found
            // message. The customer package variant below makes no such check.
            Log.Detailed.Require(this.lstOptionSets.Count > 0, Resource.Error_Msg_OpnSetNotFound);

            return this.lstOptionSets;
        }

        /// <summary>
        /// Loads all OptionSet and Option Description XMLs from the scope path.
        /// </summary>
        /// <param name="descPath">Optional Parameter If specified, that path will be used instead of the Installation medium Packages Scope Path</param>
        /// <returns> List of optionset documents </returns>
        public IList<OptionSetDocument> LoadAllCustomerPkgOptionSets(string descPath = null)
        {
            // For all Main-DAB Optionsets
            Log.Detailed.LogInformation("Loading All OptionSet and Option description Xmls...");
            string scopePath = !string.IsNullOrEmpty(descPath) ? descPath : this.descPathScope;
            if (string.IsNullOrEmpty(scopePath) && !Utility.IsDirectoryExists(scopePath))
            {
                return null;
            }

            // With no path the cached customer list is returned. With a path the list is rebuilt
            // from that folder. LoadIndividualPackageDescriptionXml always passes a path, so each
            // call rebuilds.
            if (this.lstCustomerOptionSets != null && string.IsNullOrEmpty(descPath))
            {
                return this.lstCustomerOptionSets;
            }

            // This mirrors LoadAllOptionSets but fills lstCustomerOptionSets, so loading a package
            // here leaves the main option-set list untouched.
            this.lstCustomerOptionSets = new List<OptionSetDocument>();
            foreach (string optionSetDescFilePath in PackageDescFilesFindHelper.GetOptionSetDescFiles(scopePath))
            {
                // Load only main optionsets
                var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetDescFilePath);
                if (optionSet != null)
                {
                    OptionSetDocument doc = new OptionSetDocument(scopePath, optionSet);

                    if (doc != null)
                    {
                        this.lstCustomerOptionSets.Add(doc);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Failed to load Optionset description XML '{0}'",
                                optionSetDescFilePath));
                    }
                }
            }

            if (this.lstCustomerOptionSets != null && this.lstCustomerOptionSets.Count > 0)
            {
                this.lstCustomerOptionSets = OptionSetDocument.SortOptionSets(this.lstCustomerOptionSets);
            }

            // The list may be empty when the folder has no readable option-set descriptions. That
            // case is not reported here.
            return this.lstCustomerOptionSets;
        }

        /// <summary>
        /// Loads all OptionSet and Option Description XMLs from the scope path.
        /// </summary>
        /// <returns> List of optionset documents </returns>
        public IList<OptionSetDocument> LoadAdditionalOptionSets()
        {
            Log.Detailed.LogInformation("Loading All Additional OptionSet and Option description Xmls...");
            // The installed components are read from the version description file before the cache
            // check, so this query runs even when the cached list is returned. It is used below to
            // record versions of shared components.
            var components = InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetInstalledComponentLst(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

            if (string.IsNullOrEmpty(this.descPathScope) && !Utility.IsDirectoryExists(this.descPathScope))
            {
                return null;
            }

            // A cached list returns early, before SharedComponents is reset, so the
            // shared-component dictionary from the first load is kept.
            if (this.lstAdditionalOptionSets != null)
            {
                return this.lstAdditionalOptionSets;
            }

            // SharedComponents is replaced with a new dictionary on every rebuild. It maps a
            // component description id to the installed version string and is filled in the loop
            // below.
            InstallerDataMgr.Instance.SharedComponents = new Dictionary<string, string>();
            this.lstAdditionalOptionSets = new List<OptionSetDocument>();
            bool isLocal = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.local;
            // This folder scan uses the additional-option-set file search, unlike the main
            // loaders, which use GetOptionSetDescFiles.
            foreach (string optionSetDescFilePath in PackageDescFilesFindHelper.GetOptionSetDescFilesForAdditionalOptionDesc(this.descPathScope))
            {
                IList<IComponentInstallData> componentInstallData;

                try
                {
                    // Unlike Create, a file that fails verification here is only logged and
                    // skipped. The remaining files are still loaded, and an exception during
                    // verification is treated the same way.
                    if (VerifySign.VerifySignature(optionSetDescFilePath, isLocal) != VerifySignResult.valid)
                    {
                        Log.Detailed.LogInformation("{0} could not be verified successfully.", optionSetDescFilePath);
                        continue;
                    }

                    Log.Detailed.LogInformation("{0} has been verified successfully.", optionSetDescFilePath);
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogInformation("{0} could not be verified successfully.", optionSetDescFilePath);
                    Log.Detailed.LogInformation(ex.Message);
                    continue;
                }

                var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetDescFilePath);
                if (optionSet != null)
                {
                    // The two extra constructor arguments separate this from the main and customer
                    // loaders, which pass only the scope and the option set.
                    OptionSetDocument doc = new OptionSetDocument(this.descPathScope, optionSet, false, true);
                    if (doc != null)
                    {
                        if (doc.ShareComponentsList != null && doc.ShareComponentsList.Count > 0)
                        {
                            foreach (string componentId in doc.ShareComponentsList)
                            {
                                componentInstallData = components.Where(Cmp => Cmp.CompDescId == componentId).ToList();
                                // ContainsKey keeps the first entry for an id. When two option
                                // sets share the same component, the version recorded by the
                                // earlier option set in file order stays, and Add never throws on
                                // a duplicate key.
                                if (componentInstallData != null && componentInstallData.Count > 0 && InstallerDataMgr.Instance.SharedComponents != null && !InstallerDataMgr.Instance.SharedComponents.ContainsKey(componentInstallData[0].CompDescId))
                                {
                                    // Only the first installed match is used. Its version object
                                    // is converted to a string for the dictionary value.
                                    InstallerDataMgr.Instance.SharedComponents.Add(componentInstallData[0].CompDescId, componentInstallData[0].CompInstalledProductVersion.ToString());
                                }
                            }
                        }

                        this.lstAdditionalOptionSets.Add(doc);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Failed to load Optionset description XML '{0}'",
                                optionSetDescFilePath));
                    }
                }
            }

            // Sorting happens only after every file has been processed, so the shared-component
            // entries above follow file order, not the sorted order.
            if (this.lstAdditionalOptionSets != null && this.lstAdditionalOptionSets.Count > 0)
            {
                this.lstAdditionalOptionSets = OptionSetDocument.SortOptionSets(this.lstAdditionalOptionSets);
            }

            Log.Detailed.Require(this.lstAdditionalOptionSets.Count > 0, Resource.Error_Msg_OpnSetNotFound);

            return this.lstAdditionalOptionSets;
        }

        /// <summary>
        /// Loads all OptionSet and Option Description XMLs from the scope path.
        /// </summary>
        /// <returns> List of optionset documents </returns>
        public IList<OptionSetDocument> LoadCustomPackageOptionSets()
        {
            Log.Detailed.LogInformation("Loading All CustomPackage OptionSet and Option description Xmls...");
            // The customer package folder comes from InstallerDataMgr, not from descPathScope, so
            // this list is independent of the scope set by Create.
            string scopePath = InstallerDataMgr.Instance.GetCustomerPackageScope();
            if (string.IsNullOrEmpty(scopePath) && !Utility.IsDirectoryExists(scopePath))
            {
                return null;
            }

            // A list already present is returned even when it is empty, so a folder that later
            // gains files is read again only after ClearRepository.
            if (this.lstCustomPackageOptionSets != null)
            {
                return this.lstCustomPackageOptionSets;
            }

            this.lstCustomPackageOptionSets = new List<OptionSetDocument>();
            var files = PackageDescFilesFindHelper.GetOptionSetDescFiles(scopePath);

            // When the file search returns null, an empty list is still stored and returned, and
            // the folder is treated as loaded.
            if (files != null)
            {
                foreach (string optionSetDescFilePath in files)
                {
                    var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetDescFilePath);
                    if (optionSet != null)
                    {
                        OptionSetDocument doc = new OptionSetDocument(scopePath, optionSet);
                        if (doc != null)
                        {
                            this.lstCustomPackageOptionSets.Add(doc);
                        }
                        else
                        {
                            Log.Detailed.LogInformation(
                                string.Format(
                                    CultureInfo.CurrentUICulture,
                                    "Failed to load Optionset description XML '{0}'",
                                    optionSetDescFilePath));
                        }
                    }
                }

                if (this.lstCustomPackageOptionSets != null && this.lstCustomPackageOptionSets.Count > 0)
                {
                    this.lstCustomPackageOptionSets = OptionSetDocument.SortOptionSets(this.lstCustomPackageOptionSets);
                }
            }

            return this.lstCustomPackageOptionSets;
        }

        /// <summary>
        /// Gets the ab released version.
        /// </summary>
        /// <returns>
        /// AB Released version
        /// </returns>
        private string GetABReleasedVersion()
        {
            // The result is the latest released version string from the version description file.
            // Callers parse it with Version.TryParse and treat a failed parse as null.
            return InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(
                            InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
        }

        /// <summary>
        /// Determines whether [is highest baseline vershion is from latest release] [the specified latest released version].
        /// </summary>
        /// <param name="latestReleasedVersion">The latest released version.</param>
        /// <param name="highestBaselineVersion">Highest base line version.</param>
        /// <returns>
        ///   <c>true</c> if [is highest base line vershion is from latest release] [the specified latest released version]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsHighestBaselineVersionFromLatestRelease(Version latestReleasedVersion, Version highestBaselineVersion)
        {
            // Only Major and Minor are compared, so 2.1.5 and 2.1.0 count as the same release,
            // while 2.1.5 and 2.2.0 do not. A null on either side gives false.
            return (highestBaselineVersion != null) && (latestReleasedVersion != null) && (highestBaselineVersion.Major == latestReleasedVersion.Major) && (highestBaselineVersion.Minor == latestReleasedVersion.Minor);
        }

        /// <summary>
        /// Loads the previous release components.
        /// </summary>
        /// <returns>IList of PreviousProductInfo</returns>
        public IList<PreviousProductInfo> LoadPreviousReleaseComponents()
        {
            Log.Detailed.LogInformation("Loading All Previous Release Component description Xmls...");
            List<PreviousProductInfo> previousProdInfoList = new List<PreviousProductInfo>();
            Version latestVersion = null;
            // If the released version cannot be parsed, latestVersion stays null and the filter
            // below removes no version.
            Version.TryParse(this.GetABReleasedVersion(), out latestVersion);
            AutomationBuilderVersionExtended automationBuilderVersionsList = new AutomationBuilderVersionExtended();

            // Version overloads != to compare values, so this drops the entry whose version equals
            // the latest released version, for example 3.2.1 when the latest is 3.2.1.
            IList<AutomationBuilderVersionExtended> prevAbVersions = automationBuilderVersionsList.GetAllAutomationBuilderVersion().ToList().FindAll(abPrevVer => abPrevVer.VersionObj != latestVersion);
            // This also drops every version that shares Major and Minor with the latest release.
            // With latest 3.2.1 and known versions 3.2.0, 3.1.4 and 2.9.0, only 3.1.4 and 2.9.0
            // remain. With a null latest version, all are kept.
            prevAbVersions = prevAbVersions.ToList().FindAll(prevVersions => latestVersion == null || prevVersions.VersionObj.Major != latestVersion.Major || prevVersions.VersionObj.Minor != latestVersion.Minor);
            
            PreviousProductInfo productInfo = new PreviousProductInfo();
            // The remaining versions are turned into product info entries by PreviousProductInfo
            // and copied into a fresh list.
            previousProdInfoList.AddRange(productInfo.GetAllPreviousAbProducts(prevAbVersions));
            
            // Unlike the option-set loaders, this method has no cache check of its own and always
            // replaces the stored list. Only GetAllCbComponentsColl returns the cached one.
            this.lstPreviousProductInfo = previousProdInfoList;
            return this.lstPreviousProductInfo;
        }

        /// <summary>
        /// Loads all Component Description XMLs from the product package xml.
        /// </summary>
        public static void LoadAllComponentDescriptionXmls()
        {
            Log.Detailed.LogInformation("Loading All Component description Xmls...");

            // Load product description xml
            var productDescXml = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
            Version product_base_version = null;
            Version ab_last_release_version = null;
            IList<Component> components = new List<Component>();

            // The latest released version is parsed once and compared against each version entry
            // in the description. A failed parse leaves it null.
            Version.TryParse(InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.DABVersionDescriptionFilePath), out ab_last_release_version);
            foreach (var productversion in productDescXml.AutomationBuilderVersions)
            {
                Version.TryParse(productversion.Version, out product_base_version);
                // Version's == compares values, so "3.2.1" matches 3.2.1. The loop does not stop
                // at a match, so when several entries parse to the latest version, the last one's
                // installer data is used. When none match, the list stays empty.
                if (product_base_version == ab_last_release_version)
                {
                    components = productversion.InstallerData.ToList();
                }
            }

            // Only the components listed for the latest release are placed in the component cache
            // by this loop. Each is looked up by ID and Version string in all three component
            // collections, so one entry can add more than one kind.
            foreach (Component component in components)
            {
                // Package components are cached only when the specific-action flag is set.
                // File-list and setup components are cached in either case.
                if (productDescXml.Components.CodesysPackageComponent != null && InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    // ID and Version are compared as plain strings with ordinal equality, so "1.0"
                    // and "1.0.0", or IDs differing in letter case, do not match. FirstOrDefault
                    // takes the first entry when duplicates exist.
                    var codesysPackage = productDescXml.Components.CodesysPackageComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);

                    if (codesysPackage != null)
                    {
                        // Both the raw description and a document built from it are added to the
                        // cache, so lookups by XML object and by document both find the component.
                        PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackage);
                        PackageDescriptionXmlCache.AddComponentDocument(new CodesysPackageComponentDocument(codesysPackage));
                    }
                }

                if (productDescXml.Components.FileListComponent != null)
                {
                    var fileList = productDescXml.Components.FileListComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);
                    if (fileList != null)
                    {
                        PackageDescriptionXmlCache.AddFileListComponent(fileList);
                        PackageDescriptionXmlCache.AddComponentDocument(new FileComponentDocument(fileList));
                    }
                }

                if (productDescXml.Components.SetupComponent != null)
                {
                    var setupComp = productDescXml.Components.SetupComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);
                    if (setupComp != null)
                    {
                        PackageDescriptionXmlCache.AddSetupComponent(setupComp);
                        PackageDescriptionXmlCache.AddComponentDocument(new SetupComponentDocument(setupComp));
                    }
                }
            }

            // Every component in the description, from any release and regardless of the flag,
            // goes into the distributed list. This is separate from the release-specific cache
            // filled above.
            if (productDescXml.Components.CodesysPackageComponent != null)
            {
                foreach (var codesysPackage in productDescXml.Components.CodesysPackageComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new CodesysPackageComponentDocument(codesysPackage));
                }
            }

            if (productDescXml.Components.FileListComponent != null)
            {
                foreach (var fileListcomp in productDescXml.Components.FileListComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new FileComponentDocument(fileListcomp));
                }
            }

            if (productDescXml.Components.SetupComponent != null)
            {
                foreach (var setupComp in productDescXml.Components.SetupComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new SetupComponentDocument(setupComp));
                }
            }
            // Errors while reading the customer package folder are caught once for the whole loop.
            // An exception in one file stops the remaining files from being read and is only
            // logged.
            try
            {
                string path = InstallerDataMgr.Instance.GetCustomerPackageScope();
                // A missing customer package folder gives an empty list, so nothing is added and
                // no exception is raised for that case.
                var descFiles = Directory.Exists(path) ? Directory.GetFiles(path, "*.ComponentDesc", SearchOption.AllDirectories).ToList() : new List<string>();
                IInstallerComponent component = null;
                foreach (string file in descFiles)
                {
                    // Each file is deserialized as all three component types. The first non-null
                    // result, in the order package, setup, file list, decides the kind. A file
                    // that fits none is ignored.
                    var codesysPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(file);
                    var setupComp = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(file);
                    var fileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(file);
                    if (codesysPackage != null)
                    {
                        component = new CodesysPackageComponentDocument(codesysPackage);
                        // A customer component is added to the distributed list only when neither
                        // the component cache nor the distributed list already holds the same id
                        // and version. Entries from the version description file therefore win
                        // over customer files with the same id and version.
                        IInstallerComponent cachedComponent = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, true);
                        IInstallerComponent distributedComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.Id, component.Version, true);
                        if (cachedComponent == null && distributedComponent == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                        }
                    }
                    else if (setupComp != null)
                    {
                        component = new SetupComponentDocument(setupComp);
                        IInstallerComponent cachedComponent = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, true);
                        IInstallerComponent distributedComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.Id, component.Version, true);
                        if (cachedComponent == null && distributedComponent == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                        }
                    }
                    else if (fileList != null)
                    {
                        component = new FileComponentDocument(fileList);
                        IInstallerComponent cachedComponent = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, true);
                        IInstallerComponent distributedComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.Id, component.Version, true);
                        if (cachedComponent == null && distributedComponent == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Log.Detailed.LogInformation("Error while adding customer package to PackageDescriptionXmlCache.");
            }
        }

        /// <summary>
        /// Loads all Component Description XMLs from the scope path.
        /// </summary>
        public static void LoadIndividualComponentDescriptionXmls(string path = null)
        {
            Log.Detailed.LogInformation("Loading All Component description Xmls...");
            IInstallerComponent doc = null;
            if (path == null)
            {
                // With no path given, the scope stored on the shared instance is used, which is
                // the folder set by Create or LoadIndividualPackageDescriptionXml.
                path = Instance.descPathScope;
            }

            // A null file list skips the loop, and nothing is logged for that case.
            var componentsList = PackageDescFilesFindHelper.GetComponentsFiles(path);
            if (componentsList != null)
            {
                foreach (string compDescFilePath in componentsList)
                {
                    try
                    {
                        // The reader is used only to find the first element naming a component
                        // kind. The chosen type is then deserialized from the whole file by path.
                        using (XmlReader reader = XmlReader.Create(compDescFilePath))
                        {
                            bool readComplete = false;
                            // doc is reset for each file so the log check after the loop reflects
                            // only this file.
                            doc = null;

                            // Reading continues past elements with other names until one of the
                            // three component names appears or the file ends. A file with none of
                            // them leaves doc null.
                            while (!readComplete && reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    string nodeName = reader.Name;

                                    switch (nodeName)
                                    {
                                        case "CodesysPackageComponent":
                                            var codesysPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFilePath);
                                            if (codesysPackage == null)
                                            {
                                                readComplete = true;
                                                // Setting readComplete before continue ends the
                                                // while loop, so a file that fails to deserialize is
                                                // given up without reading further elements.
                                                continue;
                                            }

                                            Guid codesysComponentId= Guid.Empty; 

                                            // An ID that is not a GUID leaves Guid.Empty, and the
                                            // cache is then queried with that empty id.
                                            Guid.TryParse(codesysPackage.General.ID, out codesysComponentId);

                                            // The component is added only when the cache has
                                            // nothing for its id and version. A file duplicating a
                                            // component already loaded from the version
                                            // description file, or from an earlier file, is
                                            // skipped.
                                            if (PackageDescriptionXmlCache.GetComponentDocument(codesysComponentId, codesysPackage.General.Version, true) == null)
                                            {
                                                PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackage);
                                                doc = new CodesysPackageComponentDocument(codesysPackage);
                                                // The file path is set and the installed version is
                                                // read on the document before it enters the cache,
                                                // so cached documents from this loader carry both.
                                                doc.DescriptionFilePath = compDescFilePath;
                                                (doc as CodesysPackageComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(doc);
                                            }

                                            readComplete = true;
                                            break;
                                        case "SetupComponent":
                                            var setupComp = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFilePath);
                                            if (setupComp == null)
                                            {
                                                readComplete = true;
                                                continue;
                                            }

                                            Guid setupComponentId = Guid.Empty;

                                            Guid.TryParse(setupComp.General.ID, out setupComponentId);

                                            if (PackageDescriptionXmlCache.GetComponentDocument(setupComponentId, setupComp.General.Version, true) == null)
                                            {
                                                PackageDescriptionXmlCache.AddSetupComponent(setupComp);
                                                doc = new SetupComponentDocument(setupComp);
                                                doc.DescriptionFilePath = compDescFilePath;
                                                (doc as SetupComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(doc);
                                            }

                                            readComplete = true;
                                            break;
                                        case "FileListComponent":
                                            var fileComp = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFilePath);
                                            if (fileComp == null)
                                            {
                                                readComplete = true;
                                                continue;
                                            }

                                            Guid fileComponentId = Guid.Empty;

                                            Guid.TryParse(fileComp.General.ID, out fileComponentId);

                                            if (PackageDescriptionXmlCache.GetComponentDocument(fileComponentId, fileComp.General.Version, true) == null)
                                            {
                                                PackageDescriptionXmlCache.AddFileListComponent(fileComp);
                                                doc = new FileComponentDocument(fileComp);
                                                doc.DescriptionFilePath = compDescFilePath;
                                                (doc as FileComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(doc);
                                            }

                                            readComplete = true;
                                            break;
                                    }
                                }
                            }

                            // doc stays null when no component element was found, when
                            // deserialization gave null, or when the id and version were already
                            // cached. All three cases log the same failure message.
                            if (doc == null)
                            {
                                Log.Detailed.LogInformation(
                                    string.Format(
                                        CultureInfo.CurrentUICulture,
                                        "Failed to load component description XML '{0}'",
                                        compDescFilePath));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one file is handed to Log.Detailed.HandleException and
                        // the loop continues with the next file.
                        Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, "Error in loading component description file: {0}", compDescFilePath), ex, true);
                    }
                }
            }
        }

        #region Individual Package Mode

        /// <summary>
        /// Loads individual package description xml
        /// </summary>
        /// <returns>list of custom optionsetdocument</returns>
        public IList<OptionSetDocument> LoadIndividualPackageDescriptionXml()
        {
            Log.Detailed.LogInformation("Loading selected package's Optionset-Option-Component description Xml...");
            // Instance is this same object, so this replaces the scope that Create stored. Later
            // calls that fall back to descPathScope then read the extracted package folder.
            Instance.descPathScope = InstallerDataMgr.Instance.PackagesExtractedScopePath;
            if (string.IsNullOrEmpty(Instance.descPathScope) || !Utility.IsDirectoryExists(Instance.descPathScope))
            {
                throw new ArgumentException("Invalid Installation medium Packages Path scope set!", "scopePackagePath");
            }

            // Components are loaded from the new scope before its option sets. An exception from a
            // single component file is handled in that loader and does not stop this method.
            InstallerRepository.LoadIndividualComponentDescriptionXmls();
            // Passing the scope explicitly bypasses the cached customer list, so each call reloads
            // the option sets from the extracted folder.
            return this.LoadAllCustomerPkgOptionSets(Instance.descPathScope);
        }

        /// <summary>
        /// Method that loads individual package component
        /// </summary>
        /// <param name="id">component id</param>
        /// <param name="version">component version</param>
        /// <param name="exact">if exact match or forward-compatible search</param>
        /// <returns>ic object</returns>
        public static IInstallerComponent LoadComponentDescriptionXml(string id, string version, bool exact)
        {
            IInstallerComponent doc = null;

            // The certificate kind is decided once and reused for every file that has to be
            // verified below.
            bool isLocal = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.local;
            string certificate = isLocal ? "local certificate" : "end user certificate";

            Log.Detailed.LogInformation("Verifying all component description xmls with the certificate {0}", certificate);

            // Files are scanned in the order GetComponentsFiles returns them, and the first file
            // that satisfies the request returns at once. When no file matches, the method returns
            // null.
            foreach (string compDescFilePath in PackageDescFilesFindHelper.GetComponentsFiles(Instance.descPathScope))
            {
                using (XmlReader reader = XmlReader.Create(compDescFilePath))
                {
                    bool readComplete = false;
                    bool found = false;
                    // As in the loader above, the first element named after a component kind
                    // decides how the whole file is treated. The cases then either return a
                    // document or end the reading with readComplete.
                    while (!readComplete && reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string nodeName = reader.Name;

                            switch (nodeName)
                            {
                                case "CodesysPackageComponent":

                                    // Trim runs before parsing, so the id may carry surrounding
                                    // spaces. A null id or version throws from Trim, and a string
                                    // that is not a GUID makes the Guid constructor throw
                                    // FormatException. Neither is caught here.
                                    var packageComp = PackageDescriptionXmlCache.GetCodesysComponentXml(
                                        new Guid(id.Trim()),
                                        version.Trim(),
                                        exact);

                                    // On a cache hit the file is used only when its own ID and
                                    // Version, trimmed and compared ordinally, equal the cached
                                    // component's. Otherwise the file is skipped and the next one
                                    // is scanned.
                                    if (packageComp != null)
                                    {
                                        var describedPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFilePath);
                                        if (describedPackage == null || !string.Equals(describedPackage.General.ID.Trim(), packageComp.General.ID.Trim()) || !string.Equals(describedPackage.General.Version.Trim(), packageComp.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    // On a cache miss the file must pass signature verification
                                    // before it is read. An exception during verification is
                                    // logged and treated as not verified.
                                    if (packageComp == null)
                                    {
                                        bool verified = false;
                                        try
                                        {
                                            verified = VerifySign.VerifySignature(compDescFilePath, isLocal) == VerifySignResult.valid;
                                            if (!verified)
                                            {
                                                Log.Detailed.LogInformation("{0} could not be verified successfully.", compDescFilePath);
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            Log.Detailed.LogInformation("{0} could not be verified successfully.", compDescFilePath);
                                            Log.Detailed.LogInformation(ex.Message);
                                        }

                                        if (!verified)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        var codesysPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFilePath);
                                        if (codesysPackage == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(
                                            string.Format(
                                            CultureInfo.CurrentUICulture,
                                            "Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                            codesysPackage.General.Name,
                                            codesysPackage.General.ID,
                                            codesysPackage.General.Version));

                                        // A verified file's component is cached even if the id
                                        // test below then fails, so later lookups can find it
                                        // without verifying the file again.
                                        PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackage);
                                        packageComp = codesysPackage;

                                    }

                                    // The requested id and the file's ID are compared as trimmed
                                    // strings with ordinal equality, not as GUIDs. An id written
                                    // in braces or in a different letter case therefore does not
                                    // match, even though both parse to the same GUID.
                                    if (string.Equals(id.Trim(), packageComp.General.ID.Trim()))
                                    {
                                        found = true;
                                        // Without exact, any version with a matching id is
                                        // accepted. For example, a request for version "1.0" is
                                        // satisfied by a file at "1.2" if that file comes first in
                                        // the scan.
                                        if (exact && !string.Equals(version.Trim(), packageComp.General.Version.Trim()))
                                        {
                                            found = false;
                                        }
                                    }

                                    if (found)
                                    {
                                        // The document is created from the cached or freshly read
                                        // description and added to the component cache. The method
                                        // then returns at once, so no later files are opened.
                                        doc = new CodesysPackageComponentDocument(packageComp);
                                        PackageDescriptionXmlCache.AddComponentDocument(doc);
                                        doc.DescriptionFilePath = compDescFilePath;
                                        return doc;
                                    }
                                   
                                    // When the id does not match, this file is done and the scan
                                    // moves to the next one.
                                    readComplete = true;
                                    break;

                                case "SetupComponent":
                                    var setupComp = PackageDescriptionXmlCache.GetSetupComponentXml(
                                        new Guid(id.Trim()),
                                        version.Trim(),
                                        exact);

                                    // The setup case follows the same steps as the package case: a
                                    // cache hit must match the file's own ID and Version, and a
                                    // miss requires verification through IsDescriptionVerified.
                                    if (setupComp != null)
                                    {
                                        var describedSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFilePath);
                                        if (describedSetup == null || !string.Equals(describedSetup.General.ID.Trim(), setupComp.General.ID.Trim()) || !string.Equals(describedSetup.General.Version.Trim(), setupComp.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    if (setupComp == null)
                                    {
                                        if (!IsDescriptionVerified(compDescFilePath, isLocal))
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        setupComp = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFilePath);
                                        if (setupComp == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(
                                            string.Format(
                                            CultureInfo.CurrentUICulture,
                                            "Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                            setupComp.General.Name,
                                            setupComp.General.ID,
                                            setupComp.General.Version));

                                        // setupComp now holds the freshly read description, so the
                                        // id test below works the same way for cached and newly
                                        // loaded components.
                                        PackageDescriptionXmlCache.AddSetupComponent(setupComp);
                                }

                                    if (string.Equals(id.Trim(), setupComp.General.ID.Trim()))
                                    {
                                        found = true;
                                        if (exact && !string.Equals(version.Trim(), setupComp.General.Version.Trim()))
                                        {
                                            found = false;
                                        }
                                    }

                                    if (found)
                                    {
                                        doc = new SetupComponentDocument(setupComp);
                                        doc.DescriptionFilePath = compDescFilePath;
                                        PackageDescriptionXmlCache.AddComponentDocument(doc);
                                        return doc;
                                    }
                                   
                                    readComplete = true;
                                    break;

                                case "FileListComponent":
                                    var fileComp = PackageDescriptionXmlCache.GetFileListComponentXml(
                                        new Guid(id.Trim()),
                                        version.Trim(),
                                        exact);

                                    // The file-list case repeats the same sequence: check the
                                    // cache against the file, or verify, read and cache the file,
                                    // then test id and, when exact, version.
                                    if (fileComp != null)
                                    {
                                        var describedFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFilePath);
                                        if (describedFileList == null || !string.Equals(describedFileList.General.ID.Trim(), fileComp.General.ID.Trim()) || !string.Equals(describedFileList.General.Version.Trim(), fileComp.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    if (fileComp == null)
                                    {
                                        if (!IsDescriptionVerified(compDescFilePath, isLocal))
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        fileComp = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFilePath);
                                        if (fileComp == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(
                                            string.Format(
                                            CultureInfo.CurrentUICulture,
                                            "Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                            fileComp.General.Name,
                                            fileComp.General.ID,
                                            fileComp.General.Version));
                                        PackageDescriptionXmlCache.AddFileListComponent(fileComp);
                                    }

                                    // Here too the id test is an ordinal string comparison of
                                    // trimmed values, and exact adds a version string comparison.
                                    if (string.Equals(id.Trim(), fileComp.General.ID.Trim()))
                                    {
                                        found = true;
                                        if (exact && !string.Equals(version.Trim(), fileComp.General.Version.Trim()))
                                        {
                                            found = false;
                                        }
                                    }

                                    if (found)
                                    {
                                        doc = new FileComponentDocument(fileComp);
                                        doc.DescriptionFilePath = compDescFilePath;
                                        PackageDescriptionXmlCache.AddComponentDocument(doc);
                                        return doc;
                                    }

                                    readComplete = true;
                                    break;
                            }
                        }
                    }
                }
            }

            // This is reached only when no file returned a document, so it is always null.
            return doc;
        }

        /// <summary>
        /// Verifies the signature of a description file.
        /// </summary>
        /// <param name="filePath">The description file path.</param>
        /// <param name="isLocal">if set to <c>true</c> the local certificate is used.</param>
        /// <returns><c>true</c> if the signature is valid; otherwise, <c>false</c>.</returns>
        private static bool IsDescriptionVerified(string filePath, bool isLocal)
        {
            try
            {
                // Only a valid result counts as verified. Any other result, or an exception, falls
                // through to the shared failure log and false.
                if (VerifySign.VerifySignature(filePath, isLocal) == VerifySignResult.valid)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged on its own. The generic failure line below is
                // logged as well, so an exception produces two log entries.
                Log.Detailed.LogInformation(ex.Message);
            }

            Log.Detailed.LogInformation("{0} could not be verified successfully.", filePath);
            return false;
        }
        #endregion
    }
}
