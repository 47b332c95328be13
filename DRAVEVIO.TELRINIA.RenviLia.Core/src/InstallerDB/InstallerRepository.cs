/*
 * Loads, checks and caches the installer's description XML for option sets, options, components,
 * software updates and earlier releases, through one shared instance. Create is the entry point:
 * it stores the package scope folder, rejects a missing one, verifies the signature of every
 * option set and option description file beneath it, then runs the loaders the install mode calls
 * for. Option set lists and previous-release data live in instance fields, where null means not
 * loaded, and each Get method returns the field or calls its loader. The static component loaders
 * fill PackageDescriptionXmlCache instead, and ClearRepository empties both for a rebuild.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Core.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Update = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates.Update;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    /// <summary>
    /// Perform loads and holds all the xml desc of Products, OptionSets, Options and Components
    /// </summary>
    internal class InstallerRepository
    {
        /// <summary>
        /// Gets the install product.
        /// </summary>
        public ProductUpdateInfo ProductUpdate { get { return productInfo; } }

        /// <summary>
        /// Provide singleton instance of InstallerRepository
        /// </summary>
        public static InstallerRepository Instance { get { return instance; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallerRepository"/> class. 
        /// Private constructor so that avoids object creation outside of this class
        /// </summary>
        private InstallerRepository() { }

        // Singleton instance
        private static readonly InstallerRepository instance = new InstallerRepository();
        /// <summary>
        /// Folder the option set loaders search when no explicit path is given. Create and
        /// LoadIndividualPackageDescriptionXml both overwrite it, so whichever ran last decides
        /// where later default loads and LoadComponentDescriptionXml look.
        /// </summary>
        private string descPathScope = null;
        /// <summary>
        /// Option set list from LoadAllOptionSets. Null means not loaded yet; the loader and
        /// GetAllOptionSets both treat a non-null list as final unless an explicit path is passed.
        /// </summary>
        private IList<OptionSetDocument> lstOptionSets = null;
        /// <summary>
        /// Filled by LoadAllCustomerPkgOptionSets and kept apart from lstOptionSets, so loading a
        /// customer package folder leaves the main option sets in place.
        /// </summary>
        private IList<OptionSetDocument> lstCustomerOptionSets = null;
        /// <summary>
        /// Filled once by LoadAdditionalOptionSets, which also rebuilds the shared component table
        /// on that first load only.
        /// </summary>
        private IList<OptionSetDocument> lstAdditionalOptionSets = null;
        /// <summary>
        /// Option sets read from the customer package scope, filled by LoadCustomPackageOptionSets.
        /// </summary>
        private IList<OptionSetDocument> lstCustomPackageOptionSets = null;
        /// <summary>
        /// Result of LoadPreviousReleaseComponents; that loader replaces it on every call, but
        /// GetAllCbComponentsColl reuses it once set.
        /// </summary>
        private IList<PreviousProductInfo> lstPreviousProductInfo = null;
        /// <summary>
        /// Set only by LoadUpdateManifest and not reset by ClearRepository, so ProductUpdate keeps
        /// the last manifest across rebuilds.
        /// </summary>
        private ProductUpdateInfo productInfo = null;

        /// <summary>
        /// Clears the data in the repository so that we can rebuild.
        /// </summary>
        private void ClearRepository()
        {
            // The static component cache is cleared first. LoadIndividualComponentDescriptionXmls
            // skips any id and version already cached, so entries left from an earlier scope would
            // stop the new scope's files from being loaded.
            PackageDescriptionXmlCache.ClearAll();

            // Each list is emptied before its field is nulled. The getters hand out the field's
            // own list object, so a caller still holding a list from before the rebuild sees it
            // become empty as well.
            if (lstOptionSets != null)
            {
                lstOptionSets.Clear();
            }

            if (lstCustomerOptionSets != null)
            {
                lstCustomerOptionSets.Clear();
            }

            if (lstAdditionalOptionSets != null)
            {
                lstAdditionalOptionSets.Clear();
            }

            if (lstCustomPackageOptionSets != null)
            {
                lstCustomPackageOptionSets.Clear();
            }

            if (lstPreviousProductInfo != null)
            {
                lstPreviousProductInfo.Clear();
            }

            // Nulling the fields is what makes the getters and loaders read the files again; an
            // emptied but non-null list would be returned as it is.
            lstOptionSets = null;
            lstCustomerOptionSets = null;
            lstAdditionalOptionSets = null;
            lstCustomPackageOptionSets = null;
            lstPreviousProductInfo = null;
        }

        /// <summary>
        /// Creates the repository and populates updateManifest,optionsets and packages
        /// </summary>
        /// <param name="scopePackagePath">The scope package path.</param>
        /// <param name="mode">Installer mode (Install, Update, Maintenance, Uninstall, Package)</param>
        public void Create(string scopePackagePath, InstallMode mode, bool reBuildRepository = false)
        {
            // Without reBuildRepository the earlier option set lists stay in their fields and the
            // loaders below return them unchanged, while the static component loaders still add to
            // the existing cache.
            if (reBuildRepository)
            {
                ClearRepository();
            }
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Setting Installation Medium Packages Scope Path: {0}", scopePackagePath));
            // Stored before validation, so the scope field changes even when the check below
            // throws.
            descPathScope = scopePackagePath;

            // A null, empty or missing folder stops setup. In Maintenance mode the message reports
            // a corrupt installation manager, in every other mode a corrupt setup.
            if (string.IsNullOrEmpty(descPathScope) || !Utility.IsDirectoryExists(descPathScope))
            {
                Log.Detailed.LogErrorWithoutException("Invalid Installation medium Packages Path scope set '" + descPathScope + "'");
                throw new CorruptSetupException(mode == InstallMode.Maintenance
                                                    ? Resource.ERRMsg_CorruptInstallationManager
                                                    : Resource.ERRMsg_CorruptSetup);
            }

            // Runs after the scope check and before any description file is read or verified.
            InstallerDataMgr.Instance.CheckVersionCheckExists(mode);

            // Component description files are not in this list; LoadComponentDescriptionXml checks
            // the signature of a codesys component file itself when that component is not cached
            // yet.
            string[] searchPatterns = { "*.OptionSetDesc", "*.optionDesc", "*.AddnOptionSetDesc" };
            // Searches all subfolders. The sequence is lazy, so the folder is actually walked
            // while the verification loop below runs.
            IEnumerable<string> files = GetFiles(scopePackagePath, searchPatterns, System.IO.SearchOption.AllDirectories);

            // The certificate type of the running application is worked out once, and the same
            // development flag is then passed to VerifySignature for every file.
            bool isDevelopment = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.DevelopmentCertificate;
            string certificateType = isDevelopment ? "development certificate" : "release certificate";
            Log.Detailed.LogInformation("Verifying all description xmls with the certificate {0}", certificateType);

            // One file that fails verification aborts Create with IntegrityException before any
            // loader below runs, so nothing from a partly verified scope gets loaded.
            foreach (var fileName in files)
            {
                VerifySignResult verificationResult = VerifySign.VerifySignature(fileName, isDevelopment);
                if (verificationResult != VerifySignResult.Success)
                {
                    Log.Detailed.LogInformation("{0} could not be verified successfully.", fileName);
                    throw new IntegrityException();
                }
            }

            // Install and Maintenance load option sets and components; Update loads only component
            // descriptions; any other mode stops after verification with nothing loaded.
            if (mode == InstallMode.Install || mode == InstallMode.Maintenance)
            {
                // With the AutomationBuilderSpecificAction flag the full product data is loaded;
                // without it only the additional option sets and the components.
                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                {
                    // Order matters here: LoadSoftwareUpdateXml adds update component documents
                    // after LoadAllComponentDescriptionXmls has added the baseline ones, and
                    // LoadPreviousReleaseComponents runs last.
                    LoadAllOptionSets();
                    LoadAllComponentDescriptionXmls();
                    LoadSoftwareUpdateXml();
                    LoadPreviousReleaseComponents();
                }
                else
                {
                    // In this branch the shared component lookups inside LoadAdditionalOptionSets
                    // run before LoadAllComponentDescriptionXmls has added this scope's
                    // components.
                    LoadAdditionalOptionSets();
                    LoadAllComponentDescriptionXmls();
                }
            }
            else if (mode == InstallMode.Update)
            {
                LoadAllComponentDescriptionXmls();
            }
        }

        /// <summary>
        /// Runs one EnumerateFiles per pattern in parallel and flattens the results, so file order
        /// can differ between runs and follows no pattern order. A file matching two patterns would
        /// be listed twice. Errors such as a missing folder arrive wrapped in an AggregateException
        /// by PLINQ once the result is enumerated.
        /// </summary>
        public static IEnumerable<string> GetFiles(string path, string[] searchPatterns, System.IO.SearchOption searchOption = System.IO.SearchOption.TopDirectoryOnly)
        {
            return searchPatterns.AsParallel().SelectMany(searchPattern =>
                    Directory.EnumerateFiles(path, searchPattern, searchOption));
        }

        /// <summary>
        /// load all the Update Manifest xml desc
        /// </summary>
        /// <param name="updateManifestFilePath">The product update manifest description file path</param>
        public ProductUpdate LoadUpdateManifest(string updateManifestFilePath)
        {
            if (string.IsNullOrEmpty(updateManifestFilePath) && !Utility.IsFileExists(updateManifestFilePath))
            {
                throw new ArgumentException("Update Manifest file does not exist!", updateManifestFilePath);
            }

            // The raw deserialized manifest is what the method returns; the wrapper built below is
            // what the ProductUpdate property exposes afterwards.
            var product = XmlSerialzeHelper.DeserializeFromXml<ProductUpdate>(updateManifestFilePath);

            Log.Detailed.Require(product != null, "Update manifest xml descriptions is not found!");

            //Load At the last to check for OfflineMode field which requires ProductId for initializing
            productInfo = new ProductUpdateInfo(product, updateManifestFilePath);

            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Loaded successfully update manifest description XML '{0}', ID: {1} ", descPathScope, productInfo.ProductNameWithNoSpecialChars));

            return product;
        }

        /// <summary>
        /// Gets the collection of all option sets.
        /// </summary>
        /// <returns>the collection of option sets</returns>
        public IList<OptionSetDocument> GetAllOptionSets()
        {
            // Returns the cached list when present; otherwise LoadAllOptionSets reads the option
            // set files of the stored scope.
            if (lstOptionSets != null)
            {
                return lstOptionSets;
            }

            return LoadAllOptionSets();
        }

        /// <summary>
        /// Gets the collection of all Additional option sets.
        /// </summary>
        /// <returns>the collection of Additional option sets</returns>
        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            // Returns the additional option sets already loaded, or loads them once; the shared
            // component table is rebuilt only on that load.
            if (lstAdditionalOptionSets != null)
            {
                return lstAdditionalOptionSets;
            }

            return LoadAdditionalOptionSets();
        }

        /// <summary>
        /// Gets the collection of all Customer package option sets.
        /// </summary>
        /// <returns>the collection of custom package package option sets</returns>
        public IList<OptionSetDocument> GetAllCustomPackageOptionSets()
        {
            // The customer package components are loaded into the component cache before the
            // option sets of the same customer package folder are built.
            if (lstCustomPackageOptionSets != null)
            {
                return lstCustomPackageOptionSets;
            }
            LoadIndividualComponentDescriptionXmls(InstallerDataMgr.Instance.GetCustomerPackageScope());
            return LoadCustomPackageOptionSets();
        }

        /// <summary>
        /// Gets the collection of all CB Components.
        /// </summary>
        /// <returns>the collection of all CB Components</returns>
        public IList<PreviousProductInfo> GetAllCbComponentsColl()
        {
            // LoadPreviousReleaseComponents always builds a fresh list, so this getter is the only
            // path that reuses an earlier result.
            if (lstPreviousProductInfo != null)
            {
                return lstPreviousProductInfo;
            }
            return LoadPreviousReleaseComponents();
        }

        /// <summary>
        /// Loads the all options sets.
        /// </summary>
        /// <returns>the collection of option sets</returns>
        public IList<OptionSetDocument> LoadAllOptionSets(string descPath = null)
        {
            // An explicit descPath always reloads and replaces lstOptionSets with that folder's
            // option sets, so later GetAllOptionSets calls return them too; with no path the
            // stored scope is used and an existing list is returned as it is.
            Log.Detailed.LogInformation("Loading All OptionSet and Option description Xmls...");
            string descPathScopeLocal;
            if (!string.IsNullOrEmpty(descPath))
            {
                descPathScopeLocal = descPath;
            }
            else
            {
                descPathScopeLocal = descPathScope;
            }
            if (string.IsNullOrEmpty(descPathScopeLocal) && !Utility.IsDirectoryExists(descPathScopeLocal))
            {
                return null;
            }

            if ((lstOptionSets != null) && string.IsNullOrEmpty(descPath))
            {
                return lstOptionSets;
            }

            // The field is replaced before any file is read. If a deserialization throws partway,
            // the field keeps the partial list and the next call without a path returns it.
            lstOptionSets = new List<OptionSetDocument>();

            // Load and create the option set description
            foreach (string filePath in PackageDescFilesFindHelper.GetOptionSetDescFiles(descPathScopeLocal))
            {
                // A file that yields null is skipped and adds nothing to the list.
                var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(filePath);
                if (optionSet != null)
                {
                    var optionSetDocument = new OptionSetDocument(descPathScopeLocal, optionSet, false);
                    if (optionSetDocument != null)
                    {
                        lstOptionSets.Add(optionSetDocument);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Optionset description XML '{0}'", filePath));
                    }
                }
            }

            if (lstOptionSets != null && lstOptionSets.Count > 0)
            {
                // Sorting is applied only to a non-empty list and its result replaces the field,
                // so callers get the order SortOptionSets gives rather than the file order.
                lstOptionSets = OptionSetDocument.SortOptionSets(lstOptionSets);
            }

            // An empty result is checked here against the Error_Msg_OpnSetNotFound message.
            Log.Detailed.Require(lstOptionSets.Count > 0, Resource.Error_Msg_OpnSetNotFound);

            return lstOptionSets;
        }

        /// <summary>
        /// Load all the installation package optionsets
        /// </summary>
        /// <param name="descPath">Provide customer package folder path if only customer package optionset required</param>
        /// <returns></returns>
        public IList<OptionSetDocument> LoadAllCustomerPkgOptionSets(string descPath = null)
        {
            // Same steps as LoadAllOptionSets, but stored in lstCustomerOptionSets and with no
            // check for an empty result, so a folder without option set files yields an empty
            // list.
            Log.Detailed.LogInformation("Loading All OptionSet and Option description Xmls...");
            string descPathScopeLocal;
            if (!string.IsNullOrEmpty(descPath))
            {
                descPathScopeLocal = descPath;
            }
            else
            {
                descPathScopeLocal = descPathScope;
            }
            if (string.IsNullOrEmpty(descPathScopeLocal) && !Utility.IsDirectoryExists(descPathScopeLocal))
            {
                return null;
            }

            // As in LoadAllOptionSets, the cached list is reused only when no path is passed;
            // LoadIndividualPackageDescriptionXml always passes one, so each of its calls reloads.
            if ((lstCustomerOptionSets != null) && string.IsNullOrEmpty(descPath))
            {
                return lstCustomerOptionSets;
            }

            lstCustomerOptionSets = new List<OptionSetDocument>();

            // Load and create the option set description
            foreach (string filePath in PackageDescFilesFindHelper.GetOptionSetDescFiles(descPathScopeLocal))
            {
                var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(filePath);
                if (optionSet != null)
                {
                    var optionSetDocument = new OptionSetDocument(descPathScopeLocal, optionSet, false);
                    if (optionSetDocument != null)
                    {
                        lstCustomerOptionSets.Add(optionSetDocument);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Optionset description XML '{0}'", filePath));
                    }
                }
            }

            if (lstCustomerOptionSets != null && lstCustomerOptionSets.Count > 0)
            {
                lstCustomerOptionSets = OptionSetDocument.SortOptionSets(lstCustomerOptionSets);
            }
            return lstCustomerOptionSets;
        }

        /// <summary>
        /// Loads additional option sets.
        /// </summary>
        /// <returns>List of <see cref="OptionSetDocument"/>'s</returns>
        public IList<OptionSetDocument> LoadAdditionalOptionSets()
        {
            try
            {
                // The wait cursor is restored in the finally block, which also runs on the early
                // returns for a missing scope or a cached list.
                Cursor.Current = Cursors.WaitCursor;
                Log.Detailed.LogInformation("Loading All Additional OptionSet and Option description Xmls...");

                if (string.IsNullOrEmpty(descPathScope) && !Utility.IsDirectoryExists(descPathScope))
                {
                    return null;
                }

                // A cached list is returned before SharedComponents is touched, so the shared
                // component table is built only on the first load.
                if (lstAdditionalOptionSets != null)
                {
                    return lstAdditionalOptionSets;
                }

                // SharedComponents is replaced with an empty table before the loop, dropping
                // entries from any earlier load.
                InstallerDataMgr.Instance.SharedComponents = new Dictionary<String, String>();
                lstAdditionalOptionSets = new List<OptionSetDocument>();

                // Load and create the option set description
                foreach (string filePath in PackageDescFilesFindHelper.GetOptionSetDescFilesForAdditionalOptionDesc(descPathScope))
                {
                    var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(filePath);
                    if (optionSet != null)
                    {
                        var optionSetDocument = new OptionSetDocument(descPathScope, optionSet, false, true);

                        if (optionSetDocument != null)
                        {
                            if (optionSetDocument.ShareComponentsList != null && optionSetDocument.ShareComponentsList.Count > 0)
                            {
                                // Each shared component id is parsed with new Guid, so an id that
                                // is not a GUID throws FormatException, which leaves the method
                                // after the cursor is reset and with the field holding the option
                                // sets added so far.
                                foreach (string componentId in optionSetDocument.ShareComponentsList)
                                {
                                    IInstallerComponent comp = PackageDescriptionXmlCache.GetComponentDocument(new Guid(componentId), "", false);
                                    if (comp != null)
                                    {
                                        // Only components already installed are recorded, keyed by
                                        // id text with the installed version as value. The
                                        // ContainsKey test keeps the first entry, so a component
                                        // shared by two option sets appears once.
                                        if (comp.CompInstallStatus == InstallStatus.AlreadyInstalled && InstallerDataMgr.Instance.SharedComponents != null)
                                        {
                                            if (!InstallerDataMgr.Instance.SharedComponents.ContainsKey(comp.Id.ToString()))
                                            {
                                                InstallerDataMgr.Instance.SharedComponents.Add(comp.Id.ToString(), comp.CompInstalledVersion.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                            // The option set document is added whether or not it lists shared
                            // components.
                            lstAdditionalOptionSets.Add(optionSetDocument);
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Optionset description XML '{0}'", filePath));
                        }
                    }
                }

                if (lstAdditionalOptionSets != null && lstAdditionalOptionSets.Count > 0)
                {
                    lstAdditionalOptionSets = OptionSetDocument.SortOptionSets(lstAdditionalOptionSets);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Runs after the cursor is reset and only on the path that read the files; the early
            // returns leave before it.
            Log.Detailed.Require(lstAdditionalOptionSets.Count > 0, Resource.Error_Msg_OpnSetNotFound);

            return lstAdditionalOptionSets;
        }

        /// <summary>
        /// Loads all the customPackage option sets.
        /// </summary>
        /// <returns>List of <see cref="OptionSetDocument"/>'s</returns>
        public IList<OptionSetDocument> LoadCustomPackageOptionSets()
        {
            Log.Detailed.LogInformation("Loading All CustomPackage OptionSet and Option description Xmls...");
            // Reads from the customer package scope rather than the stored scope. A null file list
            // leaves the field as an empty list, and no empty-result check follows, so callers may
            // get zero option sets.
            string customPackageScope = InstallerDataMgr.Instance.GetCustomerPackageScope();
            if (string.IsNullOrEmpty(customPackageScope) && !Utility.IsDirectoryExists(customPackageScope))
            {
                return null;
            }

            // Cached like the other lists; only ClearRepository sets it back to null.
            if (lstCustomPackageOptionSets != null)
            {
                return lstCustomPackageOptionSets;
            }

            lstCustomPackageOptionSets = new List<OptionSetDocument>();
            IList<string> lstOptionSetDesc = PackageDescFilesFindHelper.GetOptionSetDescFiles(customPackageScope);

            if (lstOptionSetDesc != null)
            {
                foreach (string filePath in lstOptionSetDesc)
                {
                    var optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(filePath);
                    if (optionSet != null)
                    {
                        var optionSetDocument = new OptionSetDocument(customPackageScope, optionSet, false);
                        if (optionSetDocument != null)
                        {
                            lstCustomPackageOptionSets.Add(optionSetDocument);
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Optionset description XML '{0}'", filePath));
                        }
                    }
                }

                if (lstCustomPackageOptionSets != null && lstCustomPackageOptionSets.Count > 0)
                {
                    lstCustomPackageOptionSets = OptionSetDocument.SortOptionSets(lstCustomPackageOptionSets);
                }
            }

            return lstCustomPackageOptionSets;
        }

        /// <summary>
        /// Get AB released version from VersionCheckList
        /// </summary>
        /// <returns>AB released version from VersionCheckList</returns>
        private string GetABReleasedVersion()
        {
            // Reads the latest released version string from the version check file whose path
            // InstallerDataMgr holds; the caller parses it.
            return InstallerDataMgr.Instance.InstallerVersionCheckerInstance.GetAutomationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.VersionCheckXmlFilePath);
        }

        /// <summary>
        /// Check if highestBaseLine version publically released
        /// </summary>
        /// <param name="latestReleasedVersion">latest released version</param>
        /// <param name="highestBaselineVersion">highestBaseLine version</param>
        /// <returns>true, if highestBaseLine version publically released</returns>
        private bool IsHighestBaselineVersionFromLatestRelease(Version latestReleasedVersion, Version highestBaselineVersion)
        {
            // Compares only the major and minor parts, so 3.1.2 and 3.1.0 match while 3.2.0 does
            // not; either version being null gives false.
            return (highestBaselineVersion != null && latestReleasedVersion != null && highestBaselineVersion.Major == latestReleasedVersion.Major && highestBaselineVersion.Minor == latestReleasedVersion.Minor);
        }

        /// <summary>
        /// Loads PreviousReleaseComponents.
        /// </summary>
        /// <returns>List of <see cref="PreviousProductInfo"/>'s</returns>
        public IList<PreviousProductInfo> LoadPreviousReleaseComponents()
        {
            Log.Detailed.LogInformation("Loading All Previous Release Component description Xmls...");
            List<PreviousProductInfo> prevProdInfo = new List<PreviousProductInfo>();

            Version latestVersion = null;
            // If the released version string does not parse, latestVersion is null, and the
            // filters below then drop no version for matching the latest release.
            Version.TryParse(GetABReleasedVersion(), out latestVersion);

            AutomationBuilderVersionExtended abVersionObj = new AutomationBuilderVersionExtended();
            List<AutomationBuilderVersionExtended> abPreviousVersions = abVersionObj.GetAllAutomationBuilderVersion().ToList();
            // Drops entries without a parsed version and the one equal to the latest release; the
            // != operator of Version compares values, not references.
            abPreviousVersions = abPreviousVersions.FindAll(abPrevVer => abPrevVer.VersionObj != null && abPrevVer.VersionObj != latestVersion);

            // Also drops every version sharing the latest release's major and minor parts. With
            // latest 3.2.1, versions 3.2.0, 3.1.5 and 2.4 leave 3.1.5 and 2.4.
            abPreviousVersions = abPreviousVersions.ToList<AutomationBuilderVersionExtended>().FindAll(prevVersions =>
              (latestVersion == null || prevVersions.VersionObj.Major != latestVersion.Major || prevVersions.VersionObj.Minor != latestVersion.Minor));
            PreviousProductInfo prevProductObj = new PreviousProductInfo();
            prevProdInfo.AddRange(prevProductObj.GetAllPreviousAbProducts(abPreviousVersions));

            // The list is rebuilt and the field replaced on each call, whatever was stored before.
            lstPreviousProductInfo = prevProdInfo;
            return lstPreviousProductInfo;
        }

        /// <summary>
        /// Load all the component description xmls
        /// </summary>
        public static void LoadAllComponentDescriptionXmls()
        {
            // Fills the component cache in three passes: documents for the components of the
            // latest released version, a document for every component listed in the version check
            // file into the distributed list, and any customer package component files not cached
            // yet.
            Log.Detailed.LogInformation("Loading All Component description Xmls...");
            IInstallerComponent component = null;
            // The whole version check file is deserialized at once; it holds version entries with
            // their component ids and versions, plus the three lists of component descriptions.
            var listComponent = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.VersionCheckXmlFilePath);
            // find the components of the latest released version in AB version check

            Version highestBaselineVersion = null;
            Version latestReleasedVersion = null;

            IList<Component> abVersionSpecificComponents = new List<Component>();

            // An unparsable latest version leaves latestReleasedVersion null.
            Version.TryParse(InstallerDataMgr.Instance.InstallerVersionCheckerInstance.GetAutomationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.VersionCheckXmlFilePath), out latestReleasedVersion);

            // Each entry's version is compared by value with the latest one; when several entries
            // match, the last one's component list wins. TryParse sets the variable to null on
            // failure, so if both the latest version and an entry fail to parse, null equals null
            // and that entry is picked.
            foreach (var abVersions in listComponent.AutomationBuilderVersions)
            {
                Version.TryParse(abVersions.Version, out highestBaselineVersion);
                if (highestBaselineVersion == latestReleasedVersion)
                {
                    abVersionSpecificComponents = abVersions.InstallerData.ToList();
                }
            }

            List<CodesysPackageComponent> swUpdatesCodesysPackageComponents = null;
            List<SetupComponent> swUpdatesSetupComponents = null;
            List<FileListComponent> swUpdatesFileListComponents = null;
            // Installed software update components are gathered only with the
            // AutomationBuilderSpecificAction flag; otherwise the three lists stay null and the
            // replacement step in the later passes is skipped.
            if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
            {
                GetComponentsOfInstalledUpdates(out swUpdatesCodesysPackageComponents, out swUpdatesSetupComponents, out swUpdatesFileListComponents);
            }

            // Matching uses exact, case-sensitive ID and Version strings. The three checks are
            // independent, so a baseline entry found in more than one list gets a document from
            // each. Codesys package components are taken here only with the
            // AutomationBuilderSpecificAction flag.
            foreach (var abVersionComponent in abVersionSpecificComponents)
            {
                // search for component in list projects and it's child links
                if (listComponent.Components.CodesysPackageComponent != null && InstallerDataMgr.Instance.AutomationBuilderSpecificAction == true)
                {
                    var codesysPackageComponent = listComponent.Components.CodesysPackageComponent.FirstOrDefault(obj => obj.General.ID == abVersionComponent.ID && obj.General.Version == abVersionComponent.Version);

                    if (codesysPackageComponent != null)
                    {
                        PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackageComponent);
                        component = new CodesysPackageComponentDocument(codesysPackageComponent);
                        PackageDescriptionXmlCache.AddComponentDocument(component);
                    }
                }

                if (listComponent.Components.FileListComponent != null)
                {
                    var fileListComponent = listComponent.Components.FileListComponent.FirstOrDefault(obj => obj.General.ID == abVersionComponent.ID && obj.General.Version == abVersionComponent.Version);

                    if (fileListComponent != null)
                    {
                        PackageDescriptionXmlCache.AddFileListComponent(fileListComponent);
                        component = new FileComponentDocument(fileListComponent);

                        PackageDescriptionXmlCache.AddComponentDocument(component);
                    }
                }

                if (listComponent.Components.SetupComponent != null)
                {
                    var setupComponent = listComponent.Components.SetupComponent.FirstOrDefault(obj => obj.General.ID == abVersionComponent.ID && obj.General.Version == abVersionComponent.Version);

                    if (setupComponent != null)
                    {
                        PackageDescriptionXmlCache.AddSetupComponent(setupComponent);
                        component = new SetupComponentDocument(setupComponent);
                        PackageDescriptionXmlCache.AddComponentDocument(component);
                    }
                }
            }
            // Unlike the first pass, every component in the file is added to the distributed list,
            // whatever version entry it belongs to and, for codesys packages, whatever the
            // AutomationBuilderSpecificAction flag says.
            if (listComponent.Components.CodesysPackageComponent != null)
            {
                foreach (var codesysPackageComponent in listComponent.Components.CodesysPackageComponent)
                {
                    component = new CodesysPackageComponentDocument(codesysPackageComponent);
                    // The document is swapped for one built from an installed update's description
                    // only when the component belongs to the latest release and an update
                    // component has the same ID, compared after trimming and upper-casing with no
                    // version test; the swapped document is marked SameVersionIsInstalled.
                    if (swUpdatesCodesysPackageComponents != null && swUpdatesCodesysPackageComponents.Any() && abVersionSpecificComponents.Where(abVersionComponent => abVersionComponent.ID == codesysPackageComponent.General.ID && abVersionComponent.Version == codesysPackageComponent.General.Version).FirstOrDefault() != null)
                    {
                        var codesysPackageDetails = swUpdatesCodesysPackageComponents.Where(installedComp => installedComp.General.ID.ToUpper().Trim() == codesysPackageComponent.General.ID.ToUpper().Trim()).FirstOrDefault();
                        if (codesysPackageDetails != null)
                        {
                            component = new CodesysPackageComponentDocument(codesysPackageDetails);
                            component.ComponentInstalledResult.CompInstallStatus = ComponentInstalledStatus.SameVersionIsInstalled;
                        }
                    }
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                }
            }
            if (listComponent.Components.FileListComponent != null)
            {
                foreach (var fileListComponent in listComponent.Components.FileListComponent)
                {
                    component = new FileComponentDocument(fileListComponent);
                    // Same replacement rule as for codesys packages above.
                    if (swUpdatesFileListComponents != null && swUpdatesFileListComponents.Any() && abVersionSpecificComponents.Where(abVersionComponent => abVersionComponent.ID == fileListComponent.General.ID && abVersionComponent.Version == fileListComponent.General.Version).FirstOrDefault() != null)
                    {
                        var fileListDetails = swUpdatesFileListComponents.Where(installedComp => installedComp.General.ID.ToUpper().Trim() == fileListComponent.General.ID.ToUpper().Trim()).FirstOrDefault();
                        if (fileListDetails != null)
                        {
                            component = new FileComponentDocument(fileListDetails);
                            component.ComponentInstalledResult.CompInstallStatus = ComponentInstalledStatus.SameVersionIsInstalled;
                        }
                    }
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                }
            }
            if (listComponent.Components.SetupComponent != null)
            {
                foreach (var setupComponent in listComponent.Components.SetupComponent)
                {
                    component = new SetupComponentDocument(setupComponent);
                    // Same replacement rule as for codesys packages above.
                    if (swUpdatesSetupComponents != null && swUpdatesSetupComponents.Any() && abVersionSpecificComponents.Where(abVersionComponent => abVersionComponent.ID == setupComponent.General.ID && abVersionComponent.Version == setupComponent.General.Version).FirstOrDefault() != null)
                    {
                        var setupDetails = swUpdatesSetupComponents.Where(installedComp => installedComp.General.ID.ToUpper().Trim() == setupComponent.General.ID.ToUpper().Trim()).FirstOrDefault();
                        if (setupDetails != null)
                        {
                            component = new SetupComponentDocument(setupDetails);
                            component.ComponentInstalledResult.CompInstallStatus = ComponentInstalledStatus.SameVersionIsInstalled;
                        }
                    }
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                }
            }
            try
            {
                string customPkgDirectory = InstallerDataMgr.Instance.GetCustomerPackageScope();
                // Directory.Exists returns false for a null or missing path, which gives an empty
                // list. All subfolders are searched.
                List<string> componentFiles = Directory.Exists(customPkgDirectory) ? Directory.GetFiles(customPkgDirectory, "*.ComponentDesc", SearchOption.AllDirectories).ToList() : new List<string>();
                IInstallerComponent wrapperComponent = null;
                // The try surrounds the whole loop, so one exception logs an error, skips every
                // remaining file, and the method still returns normally.
                foreach (string componentXmlFile in componentFiles)
                {
                    // Each file is deserialized as all three types; the first non-null result in
                    // codesys, setup, file list order decides which wrapper is built.
                    CodesysPackageComponent codesysPackageComponent = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(componentXmlFile);
                    SetupComponent setupComponent = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(componentXmlFile);
                    FileListComponent fileListComponent = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(componentXmlFile);
                    if (codesysPackageComponent != null)
                    {
                        wrapperComponent = new CodesysPackageComponentDocument(codesysPackageComponent);
                        IInstallerComponent compDocInAfterClearedTheCache = PackageDescriptionXmlCache.GetComponentDocument(wrapperComponent.Id, wrapperComponent.Version);
                        IInstallerComponent compDocFrmAllDistributedCompList = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(wrapperComponent.Id, wrapperComponent.Version);
                        // The wrapper is added only when neither the component cache nor the
                        // distributed list already has this id and version, so entries from the
                        // version check file, added in the earlier passes, win over customer
                        // package files.
                        if (compDocInAfterClearedTheCache == null && compDocFrmAllDistributedCompList == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(wrapperComponent);
                        }
                    }
                    else if (setupComponent != null)
                    {
                        wrapperComponent = new SetupComponentDocument(setupComponent);
                        IInstallerComponent compDocInAfterClearedTheCache = PackageDescriptionXmlCache.GetComponentDocument(wrapperComponent.Id, wrapperComponent.Version);
                        IInstallerComponent compDocFrmAllDistributedCompList = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(wrapperComponent.Id, wrapperComponent.Version);
                        if (compDocInAfterClearedTheCache == null && compDocFrmAllDistributedCompList == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(wrapperComponent);
                        }
                    }
                    else if (fileListComponent != null)
                    {
                        wrapperComponent = new FileComponentDocument(fileListComponent);
                        IInstallerComponent compDocInAfterClearedTheCache = PackageDescriptionXmlCache.GetComponentDocument(wrapperComponent.Id, wrapperComponent.Version);
                        IInstallerComponent compDocFrmAllDistributedCompList = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(wrapperComponent.Id, wrapperComponent.Version);
                        if (compDocInAfterClearedTheCache == null && compDocFrmAllDistributedCompList == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(wrapperComponent);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error while adding customer package to PackageDescriptionXmlCache.");
            }
        }

        /// <summary>
        /// Load all the software update description
        /// </summary>
        public static void LoadSoftwareUpdateXml()
        {
            Log.Detailed.LogInformation("Loading software update components");
            // Does nothing unless the AutomationBuilderSpecificAction flag is set and updates are
            // reported available.
            if (!InstallerDataMgr.Instance.AutomationBuilderSpecificAction || !InstallerDataMgr.Instance.IsSoftwareUpdatesAvailable)
            {
                return;
            }
            var hotfix = InstallerDataMgr.Instance.SoftwareUpdate;
            IList<Component> abComponents = new List<Component>();

            // Components of every update option are collected, installed or not;
            // GetComponentsOfInstalledUpdates is the variant that filters by installed updates.
            // When hotfix is null the list stays empty, so the loop below does not run.
            if (hotfix != null && hotfix.HotFixOptions != null && hotfix.HotFixOptions.UpdateOptions != null)
            {
                foreach (var opt in hotfix.HotFixOptions.UpdateOptions)
                {
                    if (opt.UpdateComponents != null && opt.UpdateComponents.Components != null)
                    {
                        foreach (var comp in opt.UpdateComponents.Components)
                        {
                            abComponents.Add(comp);
                        }
                    }
                }
            }
            IInstallerComponent component = null;

            // Each collected id and version is matched exactly in the update's three component
            // lists and its raw description goes to the cache. When it matches in several lists,
            // the setup match, checked last, becomes the document.
            foreach (Component comp in abComponents)
            {
                if (hotfix.Components != null)
                {
                    // search for component in list projects and it's child links
                    if (hotfix.Components.CodesysPackageComponent != null)
                    {
                        var codesysPackageComponent = hotfix.Components.CodesysPackageComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                        if (codesysPackageComponent != null)
                        {
                            PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackageComponent);
                            component = new CodesysPackageComponentDocument(codesysPackageComponent);
                        }
                    }

                    if (hotfix.Components.FileListComponent != null)
                    {
                        var fileListComponent = hotfix.Components.FileListComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                        if (fileListComponent != null)
                        {
                            PackageDescriptionXmlCache.AddFileListComponent(fileListComponent);
                            component = new FileComponentDocument(fileListComponent);
                        }
                    }

                    if (hotfix.Components.SetupComponent != null)
                    {
                        var setupComponent = hotfix.Components.SetupComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                        if (setupComponent != null)
                        {
                            PackageDescriptionXmlCache.AddSetupComponent(setupComponent);
                            component = new SetupComponentDocument(setupComponent);
                        }
                    }
                    // A document reaches the component cache only when it exists and has a
                    // ComponentInstalledResult.
                    if (component != null && component.ComponentInstalledResult != null)
                    {
                        PackageDescriptionXmlCache.AddComponentDocument(component);
                    }
                }
            }
        }


        /// <summary>
        /// Loads all individual component description xmls
        /// </summary>
        /// <param name="path">Optional product path, if not given fetched from the product update xml</param>
        public static void LoadIndividualComponentDescriptionXmls(string path = null)
        {
            Log.Detailed.LogInformation("Loading All Component description Xmls...");
            IInstallerComponent component = null;
            // A null path falls back to the scope stored on the shared instance; an empty string
            // does not.
            if (path == null)
            {
                path = Instance.descPathScope;
            }
            IList<string> componentsFiles = PackageDescFilesFindHelper.GetComponentsFiles(path);
            if (componentsFiles != null)
            {
                foreach (string sFile in componentsFiles)
                {
                    try
                    {
                        // Each file is opened only to find its first recognised element name,
                        // which decides the type the whole file is deserialized as; the reader
                        // stops once a case has run. Elements with other names keep the reader
                        // moving on to the next element.
                        using (XmlReader reader = XmlReader.Create(sFile))
                        {
                            bool readComplete = false;
                            // Reset per file so the log check below reflects only this file.
                            component = null;
                            while (!readComplete && reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.Name)
                                    {
                                        case "CodesysPackageComponent":
                                            var codesysPackageComponent = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(sFile);
                                            if (codesysPackageComponent == null)
                                            {
                                                readComplete = true;
                                                // continue leaves the switch and goes back to the
                                                // while test, which ends the loop because
                                                // readComplete is now true.
                                                continue;
                                            }

                                            Guid componentId = Guid.Empty;
                                            // An ID that is not a GUID leaves Guid.Empty, and the
                                            // cache lookup then uses that value.
                                            Guid.TryParse(codesysPackageComponent.General.ID, out componentId);
                                            // Add to cache and create document
                                            if (PackageDescriptionXmlCache.GetComponentDocument(componentId, codesysPackageComponent.General.Version) == null)
                                            {
                                                // Only a component whose id and version are not
                                                // cached yet is added, so the first file found for
                                                // an id and version wins and later ones are ignored.
                                                // DescriptionFilePath is set before
                                                // GetInstalledVersionForAdditionalPackage runs and
                                                // before the document is cached.
                                                PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPackageComponent);
                                                component = new CodesysPackageComponentDocument(codesysPackageComponent);
                                                component.DescriptionFilePath = sFile;
                                                (component as CodesysPackageComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(component);
                                            }
                                            readComplete = true;
                                            break;
                                        case "SetupComponent":
                                            var setupComponent = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(sFile);
                                            if (setupComponent == null)
                                            {
                                                readComplete = true;
                                                continue;
                                            }
                                            Guid componentID = Guid.Empty;
                                            Guid.TryParse(setupComponent.General.ID, out componentID);
                                            if (PackageDescriptionXmlCache.GetComponentDocument(componentID, setupComponent.General.Version) == null)
                                            {
                                                PackageDescriptionXmlCache.AddSetupComponent(setupComponent);
                                                component = new SetupComponentDocument(setupComponent);
                                                component.DescriptionFilePath = sFile;
                                                (component as SetupComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(component);
                                            }
                                            readComplete = true;
                                            break;
                                        case "FileListComponent":
                                            var fileListComponent = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(sFile);
                                            if (fileListComponent == null)
                                            {
                                                readComplete = true;
                                                continue;
                                            }
                                            Guid componentGuid = Guid.Empty;
                                            Guid.TryParse(fileListComponent.General.ID, out componentGuid);
                                            if (PackageDescriptionXmlCache.GetComponentDocument(componentGuid, fileListComponent.General.Version) == null)
                                            {
                                                PackageDescriptionXmlCache.AddFileListComponent(fileListComponent);
                                                component = new FileComponentDocument(fileListComponent);
                                                component.DescriptionFilePath = sFile;
                                                (component as FileComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                PackageDescriptionXmlCache.AddComponentDocument(component);
                                            }
                                            readComplete = true;
                                            break;
                                    }
                                }
                            }

                            // component stays null when the file did not deserialize, had no
                            // recognised element, or described an id and version already cached;
                            // each of these is logged as a failed load.
                            if (component == null)
                            {
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load component description XML '{0}'", sFile));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The try is per file, so a failing file is reported through
                        // HandleException and the loop goes on to the next one.
                        Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, "Error in loading component description file: {0}", sFile), ex, true);

                    }
                }
            }
        }
        /// <summary>
        /// Load the individual rspective package
        /// </summary>
        /// <returns></returns>
        public IList<OptionSetDocument> LoadIndividualPackageDescriptionXml()
        {
            Log.Detailed.LogInformation("Loading selected package's Optionset-Option-Component description Xml...");
            // Points the shared scope at the extracted packages folder before anything is loaded;
            // the change outlasts this call, so later loads with no path also read from there.
            Instance.descPathScope = InstallerDataMgr.Instance.PackagesExtractedScopePath;
            if (string.IsNullOrEmpty(Instance.descPathScope) || !Utility.IsDirectoryExists(Instance.descPathScope))
            {
                // Thrown when the extracted folder is unset or missing, with the scope field
                // already set to it.
                throw new ArgumentException("Invalid Installation medium Packages Path scope set!", "scopePackagePath");
            }

            //Load Component description xmls
            LoadIndividualComponentDescriptionXmls();

            // Passing the path explicitly makes LoadAllCustomerPkgOptionSets reload instead of
            // returning its cached list.
            return LoadAllCustomerPkgOptionSets(Instance.descPathScope);
        }

        /// <summary>
        /// Loads component description from path and it's child links
        /// </summary>
        /// <param name="id">The component id</param>
        /// <param name="version">The component version</param>
        /// <param name="exact">Load Exact or highest version</param>
        /// <returns></returns>
        public static IInstallerComponent LoadComponentDescriptionXml(string id, string version, bool exact)
        {
            IInstallerComponent component = null;
            // Scans the component files of the stored scope for the one describing id, and also
            // version when exact is set, returning its document, or null when no file matches. id
            // must be a GUID string, since each case parses it with new Guid and throws otherwise.
            bool isDevelopment = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.DevelopmentCertificate;
            string certificateType = isDevelopment ? "development certificate" : "release certificate";
            Log.Detailed.LogInformation("Verifying all component description xmls with the certificate {0}", certificateType);
            foreach (string sFile in PackageDescFilesFindHelper.GetComponentsFiles(Instance.descPathScope))
            {
                using (XmlReader reader = XmlReader.Create(sFile))
                {
                    bool readComplete = false;
                    bool componentFound = false;

                    // Only the first recognised element of each file is examined; once a case sets
                    // readComplete, the next file is opened.
                    while (!readComplete && reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case "CodesysPackageComponent":
                                    // The cache is asked first with the same id, version and exact
                                    // flag. When it has an entry, this file is used only if it
                                    // describes that entry's exact ID and Version, and the cached
                                    // object, not the file's copy, becomes the document.
                                    var codesysComp = PackageDescriptionXmlCache.GetCodesysComponentXml(new Guid(id.Trim()), version.Trim(), exact);
                                    if (codesysComp != null)
                                    {
                                        var describedPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(sFile);
                                        if (describedPackage == null || !string.Equals(describedPackage.General.ID.Trim(), codesysComp.General.ID.Trim()) || !string.Equals(describedPackage.General.Version.Trim(), codesysComp.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    // Only a component missing from the cache has its file
                                    // signature checked. A failed or throwing check skips this
                                    // file and the scan continues with the next one.
                                    if (codesysComp == null)
                                    {
                                        try
                                        {
                                            VerifySignResult verificationResult = VerifySign.VerifySignature(sFile, isDevelopment);
                                            if (verificationResult != VerifySignResult.Success)
                                            {
                                                Log.Detailed.LogInformation("{0} could not be verified successfully.", sFile);
                                                readComplete = true;
                                                continue;
                                            }
                                        }
                                        catch(Exception e)
                                        {
                                            Log.Detailed.LogInformation("{0} could not be verified successfully.", sFile);
                                            Log.Detailed.LogInformation(e.Message);
                                            readComplete = true;
                                            continue;
                                        }
                                        // Every file deserialized here is added to the raw cache
                                        // even when its ID turns out not to match, so a scan
                                        // leaves the components of the files it passed in the
                                        // cache.
                                        codesysComp = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(sFile);

                                        if (codesysComp == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded successfully component description XML {0}, ID: {1} Version: {2} ", codesysComp.General.Name, codesysComp.General.ID, codesysComp.General.Version));

                                        // Add to cache and create document
                                        PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysComp);
                                    }

                                    //Check for equal
                                    if (string.Equals(id.Trim(), codesysComp.General.ID.Trim()))
                                    {
                                        // IDs are compared case-sensitively after trimming.
                                        // Without exact any version of the id is accepted; with
                                        // exact, asking for 1.0 and finding 1.1 is rejected and
                                        // the scan goes on.
                                        componentFound = true;

                                        if (exact && !string.Equals(version.Trim(), codesysComp.General.Version.Trim()))
                                        {
                                            componentFound = false;
                                        }
                                    }

                                    if (componentFound)
                                    {
                                        // The document is cached and returned at once; the using
                                        // block closes the reader and no further file is read.
                                        component = new CodesysPackageComponentDocument(codesysComp);
                                        PackageDescriptionXmlCache.AddComponentDocument(component);
                                        component.DescriptionFilePath = sFile;

                                        // close the component readers, entire descrption xml is loaded.
                                        return component;
                                    }

                                    readComplete = true;
                                    break;

                                case "SetupComponent":
                                    // Setup components follow the same cache check, load and match
                                    // steps as the codesys case above.
                                    var setupComponent = PackageDescriptionXmlCache.GetSetupComponentXml(new Guid(id.Trim()), version.Trim(), exact);

                                    if (setupComponent != null)
                                    {
                                        var describedSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(sFile);
                                        if (describedSetup == null || !string.Equals(describedSetup.General.ID.Trim(), setupComponent.General.ID.Trim()) || !string.Equals(describedSetup.General.Version.Trim(), setupComponent.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    if (setupComponent == null)
                                    {
                                        setupComponent = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(sFile);

                                        if (setupComponent == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded successfully component description XML {0}, ID: {1} Version: {2} ", setupComponent.General.Name, setupComponent.General.ID, setupComponent.General.Version));

                                        // Add to cache and create document
                                        PackageDescriptionXmlCache.AddSetupComponent(setupComponent);
                                    }

                                    //Check for equal
                                    if (string.Equals(id.Trim(), setupComponent.General.ID.Trim()))
                                    {
                                        componentFound = true;

                                        if (exact && !string.Equals(version.Trim(), setupComponent.General.Version.Trim()))
                                        {
                                            componentFound = false;
                                        }
                                    }

                                    if (componentFound)
                                    {
                                        component = new SetupComponentDocument(setupComponent);
                                        component.DescriptionFilePath = sFile;
                                        PackageDescriptionXmlCache.AddComponentDocument(component);

                                        // close the component readers, entire descrption xml is loaded.
                                        return component;
                                    }

                                    readComplete = true;
                                    break;

                                case "FileListComponent":
                                    // File list components follow the same steps as setup
                                    // components.
                                    var fileListComponent = PackageDescriptionXmlCache.GetFileListComponentXml(new Guid(id.Trim()), version.Trim(), exact);

                                    if (fileListComponent != null)
                                    {
                                        var describedFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(sFile);
                                        if (describedFileList == null || !string.Equals(describedFileList.General.ID.Trim(), fileListComponent.General.ID.Trim()) || !string.Equals(describedFileList.General.Version.Trim(), fileListComponent.General.Version.Trim()))
                                        {
                                            readComplete = true;
                                            continue;
                                        }
                                    }

                                    if (fileListComponent == null)
                                    {
                                        fileListComponent = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(sFile);

                                        if (fileListComponent == null)
                                        {
                                            readComplete = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded successfully component description XML {0}, ID: {1} Version: {2} ", fileListComponent.General.Name, fileListComponent.General.ID, fileListComponent.General.Version));
                                        PackageDescriptionXmlCache.AddFileListComponent(fileListComponent);
                                    }

                                    //Check for equal
                                    if (string.Equals(id.Trim(), fileListComponent.General.ID.Trim()))
                                    {
                                        componentFound = true;

                                        if (exact && !string.Equals(version.Trim(), fileListComponent.General.Version.Trim()))
                                        {
                                            componentFound = false;
                                        }
                                    }

                                    if (componentFound)
                                    {
                                        component = new FileComponentDocument(fileListComponent);
                                        component.DescriptionFilePath = sFile;
                                        PackageDescriptionXmlCache.AddComponentDocument(component);
                                        // close the component readers, entire descrption xml is loaded.
                                        return component;
                                    }
                                    readComplete = true;
                                    break;
                            }
                        }
                    }
                }
            }

            // Reached only when no file matched, so the result is null.
            return component;
        }

        /// <summary>
        /// This method is used to get Component Of Installed Updates. 
        /// </summary>
        /// <param name="codesysPackageComponents">contains codesys package components of installed updates</param>
        /// <param name="setupComponents">contains setup components of installed updates</param>
        /// <param name="fileListComponents">contains fileList components of installed updates</param>
        private static void GetComponentsOfInstalledUpdates(out List<CodesysPackageComponent> codesysPackageComponents, out List<SetupComponent> setupComponents, out List<FileListComponent> fileListComponents)
        {
            Log.Detailed.LogInformation("Loading software update components");

            // The out lists start empty and are never null, so callers can test them with Any.
            codesysPackageComponents = new List<CodesysPackageComponent>();
            setupComponents = new List<SetupComponent>();
            fileListComponents = new List<FileListComponent>();

            var installedUpdates = InstallerUtilities.GetInstalledSoftwareUpdates();
            // No installed updates, or a null result, ends here with three empty lists.
            if (installedUpdates == null || !installedUpdates.Any())
            {
                return;
            }

            // The update description comes from InstallerDataMgr; the installed list only decides
            // which of its options count.
            var hotfix = InstallerDataMgr.Instance.SoftwareUpdate;

            try
            {
                if (hotfix != null && hotfix.HotFixOptions != null && hotfix.HotFixOptions.UpdateOptions != null)
                {

                    foreach (var opt in hotfix.HotFixOptions.UpdateOptions)
                    {
                        // Only update options whose ID matches an installed update, compared after
                        // upper-casing and trimming, contribute components.
                        if (opt.UpdateComponents != null && opt.UpdateComponents.Components != null && installedUpdates.Any(instldUpdt => instldUpdt.ID.ToUpper().Trim() == opt.ID.ToUpper().Trim()))
                        {
                            foreach (var comp in opt.UpdateComponents.Components)
                            {
                                if (hotfix.Components.CodesysPackageComponent != null)
                                {
                                    // Each component goes into the first list that matches it
                                    // exactly by ID and Version, tried in codesys, file list,
                                    // setup order; the continue statements keep a component from
                                    // landing in two lists.
                                    var codesysPackageComponent = hotfix.Components.CodesysPackageComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                                    if (codesysPackageComponent != null)
                                    {
                                        codesysPackageComponents.Add(codesysPackageComponent);
                                        continue;
                                    }
                                }

                                if (hotfix.Components.FileListComponent != null)
                                {
                                    var fileListComponent = hotfix.Components.FileListComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                                    if (fileListComponent != null)
                                    {
                                        fileListComponents.Add(fileListComponent);
                                        continue;
                                    }
                                }

                                if (hotfix.Components.SetupComponent != null)
                                {
                                    var setupComponent = hotfix.Components.SetupComponent.FirstOrDefault(obj => obj.General.ID == comp.ID && obj.General.Version == comp.Version);

                                    if (setupComponent != null)
                                    {
                                        setupComponents.Add(setupComponent);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the lists keep what was gathered up to
                // that point.
                Log.Detailed.LogErrorWithoutException("Error thrown fetching components of installed updates in GetComponentsOfInstalledUpdates()" + ex);
            }
        }
    }
}
