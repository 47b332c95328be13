/*
 * A single shared repository loads and holds installer description data for one installation
 * medium folder. Create takes the folder and an install mode, checks that the folder and the
 * version description file exist, checks the signature of every option set, option and additional
 * option set description file under the folder, and then runs the loaders that the mode asks for.
 * Loaded option set lists and the previous release list are kept in private fields, and the Get
 * methods return them on later calls instead of reading the files again. Component descriptions go
 * into the static PackageDescriptionXmlCache, keyed by ID and version, from the version
 * description file, from the customer package folder and from single component files found on
 * demand. Create or LoadIndividualPackageDescriptionXml must set descPathScope before the loaders
 * that fall back on it are called, and a rebuild clears both the lists and the cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DRAVEVIO.SolbeBex.Installer.Core.Properties;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Built once as a static singleton behind a private constructor. Each list field stays null
    /// until its loader runs, and the Get methods and loaders treat null as "not loaded yet".
    /// </summary>
    internal class InstallerRepository
    {
        /// <summary>
        /// Root folder searched for description files. Create and
        /// LoadIndividualPackageDescriptionXml set it, and it is the default path for the instance
        /// loaders and, through Instance, for the static component loaders.
        /// </summary>
        private string descPathScope;

        /// <summary>
        /// Optionset List
        /// </summary>
        private IList<OptionSetDocument> lstOptionSets;

        /// <summary>
        /// Customer Optionset List
        /// </summary>
        private IList<OptionSetDocument> lstCustomerOptionSets;

        /// <summary>
        /// Additional Optionset List
        /// </summary>
        private IList<OptionSetDocument> lstAdditionalOptionSets;

        /// <summary>
        /// Optionset from Custom package list
        /// </summary>
        private IList<OptionSetDocument> lstCustomPackageOptionSets;

        /// <summary>
        /// Previous DRAVEVIO Drive Application Builder 
        /// components from DRAVEVIO Drive Application Builder
        /// release information list
        /// </summary>
        private IList<PreviousProductInfo> lstPreviousProductInfo;

        /// <summary>
        /// product info
        /// </summary>
        private ProductUpdateInfo productInfo;

        /// <summary>
        /// The single repository instance
        /// </summary>
        private static readonly InstallerRepository instance = new InstallerRepository();

        /// <summary>
        /// Gets the product update.
        /// </summary>
        /// <value>
        /// The product update.
        /// </value>
        public ProductUpdateInfo ProductUpdate => productInfo;

        /// <summary>
        /// Gets the repository instance.
        /// </summary>
        public static InstallerRepository Instance => instance;

        /// <summary>
        /// non-parameterized constructor
        /// </summary>
        private InstallerRepository()
        {
        }

        /// <summary>
        /// Clear the object instances
        /// </summary>
        private void ClearRepository()
        {
            // Codesys Package componenet needs to be cleared.
            PackageDescriptionXmlCache.ClearAll();
            // The lists are cleared before the fields are dropped. A Get method hands back the
            // very list held in its field, so any list a caller still holds is emptied as well.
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
            if(lstCustomPackageOptionSets != null)
            {
                lstCustomPackageOptionSets.Clear();
            }
            if (lstPreviousProductInfo != null)
            {
                lstPreviousProductInfo.Clear();
            }

            // Nulling the fields makes the next Get call or argumentless loader read the files
            // again instead of returning the old lists.
            lstOptionSets = null;
            lstCustomerOptionSets = null;
            lstAdditionalOptionSets = null;
            lstCustomPackageOptionSets = null;
            lstPreviousProductInfo = null;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <param name="scopePackagePath">The scope package path.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="reBuildRepository">if set to <c>true</c> [re build repository].</param>
        /// <exception cref="System.ArgumentException">
        /// Invalid Installation medium Packages Path scope set!;scopePackagePath
        /// or
        /// VersionCheck.xml is not found at the defined path {0}.
        /// </exception>
        public void Create(string scopePackagePath, InstallMode mode, bool reBuildRepository = false)
        {
            // Without a rebuild, LoadAllOptionSets and LoadAdditionalOptionSets return the lists
            // from the earlier load, and the cache keeps the components added then.
            if (reBuildRepository)
            {
                ClearRepository();
            }
            
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Setting Installation Medium Packages Scope Path: {0}", scopePackagePath));
            // The field is assigned before it is checked, so a call that throws below still leaves
            // the new path in descPathScope.
            descPathScope = scopePackagePath;
            // An empty path and a folder that does not exist both throw ArgumentException, with
            // scopePackagePath as the parameter name.
            if (string.IsNullOrEmpty(descPathScope) || !Utility.IsDirectoryExists(descPathScope))
            {
                throw new ArgumentException("Invalid Installation medium Packages Path scope set!", nameof(scopePackagePath));
            }

            // The file is required because the component and previous release loaders read the
            // released version and component lists from it.
            if (!Utility.IsFileExists(InstallerDataMgr.Instance.DABVersionDescriptionFilePath))
            {
                throw new ArgumentException(string.Format(@"VersionCheck.xml is not found at the defined path {0}.", InstallerDataMgr.Instance.DABVersionDescriptionFilePath));
            }

            // Validate the description files before loading
            string[] searchPatterns = { "*.OptionSetDesc", "*.OptionDesc", "*.AddnOptionSetDesc" };

            // The search covers all subfolders. The result is lazy, so the folders are walked only
            // when the foreach below enumerates it.
            var descriptionfiles = GetFiles(scopePackagePath, searchPatterns, SearchOption.AllDirectories);

            // check local cert
            bool certNeedToVerify = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.Local;
            // The name is used only in the log line. The flag is true when the application
            // certificate is the local one, and it is passed on to each signature check.
            string CertName = certNeedToVerify ? "local certificate" : "end user certificate";
            Log.Detailed.LogInformation(@"Verifying all description xmls with the certificate {0}", CertName);
            // The first file whose result is not Valid stops Create with IntegrityException before
            // any loader runs. On a rebuild, ClearRepository has already run by then, so the
            // repository is left empty.
            foreach (string file in descriptionfiles)
            {
                if (VerifySign.VerifySignature(file, certNeedToVerify) != VerifySignResult.Valid)
                {
                    Log.Detailed.LogInformation(@"{0} could not be verified successfully.", file);
                    throw new IntegrityException();
                }
            }

            // Install and Maintenance load component descriptions together with either the regular
            // option sets and previous release data or, when DriveApplicationBuilderSpecificAction
            // is not true, the additional option sets. Update loads only component descriptions,
            // and any other mode loads nothing.
            if (mode == InstallMode.Install || mode == InstallMode.Maintenance)
            {
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == true)
                {
                    // Called without an argument, so it reads descPathScope as set above and fills
                    // lstOptionSets. It returns the existing list when one is already loaded.
                    LoadAllOptionSets();
                    LoadAllComponentDescriptionXmls();
                    LoadPreviousReleaseComponents();
                }
                else
                {
                    // Besides its list, this loader also rebuilds
                    // InstallerDataMgr.Instance.SharedComponents and checks the signature of each
                    // file it reads.
                    LoadAdditionalOptionSets();
                    LoadAllComponentDescriptionXmls();
                }
            }
            else if (mode == InstallMode.Update)
            {
                // Update skips the option set lists. Only the cache of component descriptions is
                // filled.
                LoadAllComponentDescriptionXmls();
            }
        }

        //reference:https://stackoverflow.com/questions/4670320/directory-getfiles-takes-ages-in-windows7-and-net-3-5
        public static IEnumerable<string> GetFiles(string path, string[] searchPatterns, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Each pattern is searched in parallel and the matches are merged with SelectMany. The
            // order of the results is not tied to the order of the patterns, and a file that
            // matches two patterns comes back once for each.
            return searchPatterns.AsParallel().
                SelectMany(searchPattern => Directory.EnumerateFiles(path, searchPattern, searchOption));
        }

        /// <summary>
        /// Loads the update manifest.
        /// </summary>
        /// <param name="updateManifestFilePath">The update manifest file path.</param>
        /// <returns></returns>
        public ProductUpdate LoadUpdateManifest(string updateManifestFilePath)
        {
            if (string.IsNullOrEmpty(updateManifestFilePath) && !Utility.IsFileExists(updateManifestFilePath))
            {
                throw new ArgumentException(@"Update Manifest file does not exist!", updateManifestFilePath);
            }

            // The manifest is parsed into the ProductUpdate type. The null result check is done
            // through Log.Detailed.Require just below.
            ProductUpdate updateDesc = XmlSerialzeHelper.DeserializeFromXml<ProductUpdate>(updateManifestFilePath);

            Log.Detailed.Require((updateDesc != null), @"Update manifest xml descriptions is not found!");
            // The wrapper keeps both the parsed manifest and its file path, and it becomes the
            // value of the ProductUpdate property for later callers.
            productInfo = new ProductUpdateInfo(updateDesc, updateManifestFilePath);
            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, @"Loaded successfully update manifest description XML '{0}', ID: {1} ", descPathScope, productInfo.ProductNameWithNoSpecialChars));
            return updateDesc;
        }

        /// <summary>
        /// returns the Optionset list
        /// </summary>
        /// <returns>Collection of <c>OptionSetDocument</c></returns>
        public IList<OptionSetDocument> GetAllOptionSets()
        {
            // The cached list is returned as is, so callers share the same object that
            // ClearRepository later empties.
            if (lstOptionSets != null)
            {
                return lstOptionSets;
            }
            // The first call loads from descPathScope. If that path is empty, the loader can
            // return null.
            return LoadAllOptionSets();
        }

        /// <summary>
        /// returns the Additional Optionset list
        /// </summary>
        /// <returns>Collection of <c>OptionSetDocument</c></returns>
        public IList<OptionSetDocument> GetAllAdditionalOptionSets()
        {
            // The same lazy pattern as GetAllOptionSets, over the additional option set list.
            if (lstAdditionalOptionSets != null)
            {
                return lstAdditionalOptionSets;
            }
            return LoadAdditionalOptionSets();
        }

        /// <summary>
        /// returns the Optionset list
        /// </summary>
        /// <returns>Collection of <c>OptionSetDocument</c></returns>
        public IList<OptionSetDocument> GetAllCustomPackageOptionSets()
        {
            // A loaded list short-cuts both steps below, so the customer package components are
            // not loaded into the cache again.
            if (lstCustomPackageOptionSets != null)
            {
                return lstCustomPackageOptionSets;
            }
            // Components from the customer package folder go into the cache before the option sets
            // from the same folder are read.
            LoadIndividualComponentDescriptionXmls(InstallerDataMgr.Instance.GetCustomerPackageScope());
            return LoadCustomPackageOptionSets();
        }


        /// <summary>
        /// returns the Cb components from DRAVEVIO Drive Application Builder release
        /// installation media list
        /// </summary>
        /// <returns>Collection of <c>Component</c></returns>
        public IList<PreviousProductInfo> GetAllCbComponentsColl()
        {
            // Returns the list kept by the last LoadPreviousReleaseComponents call, whether Create
            // or this getter ran it.
            if (lstPreviousProductInfo != null)
            {
                return lstPreviousProductInfo;
            }
            return LoadPreviousReleaseComponents();
        }

        /// <summary>
        /// load all optionset and options with their folder scope. returns the collection of optionsets.
        /// </summary>
        /// <param name="descPath">The desc path.</param>
        /// <returns>
        /// Collection of <c>OptionSetDocument</c>
        /// </returns>
        public IList<OptionSetDocument> LoadAllOptionSets(string descPath = null)
        {
            // Reads every option set description under a folder, wraps each one in an
            // OptionSetDocument with that folder as its scope, sorts them and stores the result in
            // lstOptionSets.
            Log.Detailed.LogInformation(string.Format("Loading All OptionSet and Option description Xmls..."));

            // An explicit descPath wins over descPathScope. An empty string counts as no path.
            string path = !string.IsNullOrEmpty(descPath) ? descPath : descPathScope;

            if (string.IsNullOrEmpty(path) && !Utility.IsDirectoryExists(path))
            {
                return null;
            }

            // Only a call without descPath reuses the loaded list. A call with descPath always
            // reloads and replaces lstOptionSets, so a later call without an argument returns the
            // list from that other folder.
            if (lstOptionSets != null && string.IsNullOrEmpty(descPath))
            {
                return lstOptionSets;
            }

            // The field is replaced before any file is read, and the files are added straight into
            // it.
            lstOptionSets = new List<OptionSetDocument>();

            // The helper decides which files under the folder count as option set descriptions.
            IList<string> lstOptionSetDescFiles = PackageDescFilesFindHelper.GetOptionSetDescFiles(path);
            OptionSetDocument optionSetDocument;
            foreach (string optionSetFileName in lstOptionSetDescFiles)
            {
                // A file that deserializes to null is skipped without a log line.
                OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetFileName);
                if (optionSet != null)
                {
                    // The document is given the folder path, not the file path, as its scope.
                    optionSetDocument = new OptionSetDocument(path, optionSet);
                    if (optionSetDocument != null)
                    {
                        lstOptionSets.Add(optionSetDocument);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Optionset description XML '{0}'", optionSetFileName));
                    }
                }
            }

            if (lstOptionSets != null && lstOptionSets.Count > 0)
            {
                // SortOptionSets returns the list that is stored, so the field may now hold a
                // different object from the one built above.
                lstOptionSets = OptionSetDocument.SortOptionSets(lstOptionSets);
            }
            
            // After sorting, the loaded sets are checked through Log.Detailed.Require with the
            // option-set-not-found message when none were loaded.
            Log.Detailed.Require((lstOptionSets.Count > 0), Resource.Error_Msg_OpnSetNotFound);
            
            return lstOptionSets;
        }


        /// <summary>
        /// load all optionset and options with their folder scope. returns the collection of optionsets.
        /// </summary>
        /// <returns>
        /// Collection of <c>OptionSetDocument</c>
        /// </returns>
        public IList<OptionSetDocument> LoadAllCustomerPkgOptionSets(string descPath = null)
        {
            // The same steps as LoadAllOptionSets, but the result goes into lstCustomerOptionSets,
            // and an empty result is returned without the Require check.
            Log.Detailed.LogInformation(@"Loading All OptionSet and Option description Xmls...");

            // An explicit descPath wins over descPathScope. LoadIndividualPackageDescriptionXml
            // always passes one.
            string path = !string.IsNullOrEmpty(descPath) ? descPath : descPathScope;

            if (string.IsNullOrEmpty(path) && !Utility.IsDirectoryExists(path))
            {
                return null;
            }

            // As in LoadAllOptionSets, only an argumentless call reuses the loaded list.
            if (lstCustomerOptionSets != null && string.IsNullOrEmpty(descPath))
            {
                return lstCustomerOptionSets;
            }

            lstCustomerOptionSets = new List<OptionSetDocument>();

            // The same file search as the regular option sets, applied to the chosen folder.
            IList<string> lstOptionSetDescFiles = PackageDescFilesFindHelper.GetOptionSetDescFiles(path);
            OptionSetDocument optionSetDocument;
            foreach (string optionSetFileName in lstOptionSetDescFiles)
            {
                OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetFileName);
                if (optionSet != null)
                {
                    optionSetDocument = new OptionSetDocument(path, optionSet);
                    if (optionSetDocument != null)
                    {
                        lstCustomerOptionSets.Add(optionSetDocument);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Failed to load Optionset description XML '{0}'", optionSetFileName));
                    }
                }
            }

            if (lstCustomerOptionSets != null && lstCustomerOptionSets.Count > 0)
            {
                // Sorting happens only when at least one set was loaded. An empty list is returned
                // as it is.
                lstCustomerOptionSets = OptionSetDocument.SortOptionSets(lstCustomerOptionSets);
            }

            return lstCustomerOptionSets;
        }


        /// <summary>
        /// load all additional optionset and options with their folder scope. returns the collection of optionsets.
        /// </summary>
        /// <returns>
        /// Collection of <c>OptionSetDocument</c>
        /// </returns>
        public IList<OptionSetDocument> LoadAdditionalOptionSets()
        {
            // Reads the additional option set descriptions, checks the signature of each, and
            // records for every shared component it names the version installed on this machine.
            Log.Detailed.LogInformation(@"Loading All Additional OptionSet and Option description Xmls...");

            // The installed component list is read from the version description file before the
            // cache check below, so it is read even when the loaded list is returned.
            IList<IComponentInstallData> installedComponentList = InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetInstalledComponentLst(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

            if (string.IsNullOrEmpty(descPathScope) && !Utility.IsDirectoryExists(descPathScope))
            {
                return null;
            }

            if (lstAdditionalOptionSets != null)
            {
                // A loaded list is returned at once, so SharedComponents is rebuilt only on the
                // first load after a clear.
                return lstAdditionalOptionSets;
            }

            // Dictionary of Shared Component List
            InstallerDataMgr.Instance.SharedComponents = new Dictionary<string, string>();
            // The list is built fresh here. The SharedComponents dictionary set just above is also
            // replaced on each real load.
            lstAdditionalOptionSets = new List<OptionSetDocument>();

            // The same certificate choice as in Create, so the additional files are checked
            // against the same certificate as the rest.
            bool certNeedToVerify = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.Local;

            // This helper finds additional option set description files, not the regular ones.
            IList<string> lstOptionSetDescFiles = PackageDescFilesFindHelper.GetOptionSetDescFilesForAdditionalOptionDesc(descPathScope);
            foreach (string optionSetFileName in lstOptionSetDescFiles)
            {
                // verify additional package with the application certificate
                if (VerifySign.VerifySignature(optionSetFileName, certNeedToVerify) != VerifySignResult.Valid)
                {
                    // One file that fails its signature check stops the whole load with
                    // IntegrityException, and the remaining files are not read.
                    Log.Detailed.LogInformation(@"{0} could not be verified successfully.", optionSetFileName);
                    throw new IntegrityException();
                }
                Log.Detailed.LogInformation(@"{0} has been verified successfully.", optionSetFileName);

                OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetFileName);
                if (optionSet != null)
                {
                    // The two extra flags passed here are not passed by the other loaders, so
                    // these documents are built differently from regular option sets.
                    var optionSetDocument = new OptionSetDocument(descPathScope, optionSet, false, true);
                    if (optionSetDocument != null)
                    {
                        // Only option sets that list shared components add anything to
                        // SharedComponents. Every parsed set is still added to the list below.
                        if (optionSetDocument.ShareComponentsList != null && optionSetDocument.ShareComponentsList.Count > 0)
                        {
                            foreach (string componentId in optionSetDocument.ShareComponentsList)
                            {
                                // Every installed entry with that component ID is collected, but
                                // only the first is used.
                                IList<IComponentInstallData> componentInstallData = installedComponentList.Where(Cmp => Cmp.CompDescId == componentId).ToList();
                                if (componentInstallData != null && componentInstallData.Count > 0 && InstallerDataMgr.Instance.SharedComponents != null)
                                {
                                   // The key check keeps Dictionary.Add from throwing when two
                                   // option sets share the same component. For example, if sets A
                                   // and B both list ID X, installed as 1.2, the first set adds X
                                   // mapped to "1.2" and the second is ignored.
                                   if (!InstallerDataMgr.Instance.SharedComponents.ContainsKey(componentInstallData[0].CompDescId))
                                   {
                                      // The installed version is stored as its string form, keyed
                                      // by the component description ID.
                                      InstallerDataMgr.Instance.SharedComponents.Add(componentInstallData[0].CompDescId, componentInstallData[0].CompInstalledProductVersion.ToString());
                                   }
                                }
                            }
                        }
                        lstAdditionalOptionSets.Add(optionSetDocument);
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Failed to load Optionset description XML '{0}'", optionSetFileName));
                    }
                }
            }

            if (lstAdditionalOptionSets != null && lstAdditionalOptionSets.Count > 0)
            {
                lstAdditionalOptionSets = OptionSetDocument.SortOptionSets(lstAdditionalOptionSets);
            }

            // The same Require check as for the regular option sets, made after sorting.
            Log.Detailed.Require((lstAdditionalOptionSets.Count > 0), Resource.Error_Msg_OpnSetNotFound);

            return lstAdditionalOptionSets;
        }


        /// <summary>
        /// load all CustomPackage optionset and options with their folder scope. returns the collection of optionsets.
        /// </summary>
        /// <returns>
        /// Collection of <c>OptionSetDocument</c>
        /// </returns>
        public IList<OptionSetDocument> LoadCustomPackageOptionSets()
        {
            // Loads the option sets of the customer package folder into
            // lstCustomPackageOptionSets, using the same file search and sorting as the other
            // loaders.
            Log.Detailed.LogInformation(@"Loading All CustomPackage OptionSet and Option description Xmls...");

            // The folder comes from InstallerDataMgr rather than descPathScope, so this loader
            // does not depend on Create having run.
            string path = InstallerDataMgr.Instance.GetCustomerPackageScope();
            
            if (string.IsNullOrEmpty(path) && !Utility.IsDirectoryExists(path))
            {
                return null;
            }

            // A loaded list is returned at once. Only ClearRepository makes it reload.
            if (lstCustomPackageOptionSets != null)
            {
                return lstCustomPackageOptionSets;
            }

            lstCustomPackageOptionSets = new List<OptionSetDocument>();


            IList<string> lstOptionSetDescFiles = PackageDescFilesFindHelper.GetOptionSetDescFiles(path);

            // With no file list from the helper, an empty list is returned and stays stored as
            // loaded.
            if (lstOptionSetDescFiles != null)
            {
                foreach (string optionSetFileName in lstOptionSetDescFiles)
                {
                    OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(optionSetFileName);
                    if (optionSet != null)
                    {
                        OptionSetDocument optionSetDocument = new OptionSetDocument(path, optionSet);
                        if (optionSetDocument != null)
                        {
                            lstCustomPackageOptionSets.Add(optionSetDocument);
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Failed to load Optionset description XML '{0}'", optionSetFileName));
                        }
                    }
                }
                if (lstCustomPackageOptionSets != null && lstCustomPackageOptionSets.Count > 0)
                {
                    // Sorting replaces the stored list only when something was loaded.
                    lstCustomPackageOptionSets = OptionSetDocument.SortOptionSets(lstCustomPackageOptionSets);
                }
            }
            // With no description files, the result is an empty list, not null.
            return lstCustomPackageOptionSets;
        }


        /// <summary>
        /// Method to get DRAVEVIO Drive Application Builder latest released version
        ///  : Like if CB 2.0.FP1 is latest then 2.0.FP1
        ///  : Like if CB 2.1 is latest then 2.1
        ///  : Like if CB 2.1.FP1 is latest then 2.1.FP1
        /// </summary>
        /// <returns></returns>
        private string GetABReleasedVersion()
        {

            // Returns the released version as a string from the version description file. Callers
            // turn it into a System.Version with TryParse.
            return InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);
        }


        /// <summary>
        /// Method to get DRAVEVIO Drive Application Builder
        /// based on latest released version
        /// Get Highest baseline version based on latest released version
        /// </summary>
        /// <param name="latestReleasedVersion"></param>
        /// <param name="highestBaselineVersion"></param>
        /// <returns></returns>
        private bool IsHighestBaselineVersionFromLatestRelease(System.Version latestReleasedVersion, System.Version highestBaselineVersion)
        {
            // Compares only the major and minor parts. For example, 2.1.3 against a released 2.1.0
            // gives true, 2.0.5 against 2.1.0 gives false, and a null on either side gives false.
            bool isHighestBaseline = false;
            if (highestBaselineVersion != null && latestReleasedVersion != null)
            {
                if (highestBaselineVersion.Major == latestReleasedVersion.Major &&
                    highestBaselineVersion.Minor == latestReleasedVersion.Minor)
                {
                    isHighestBaseline = true;
                }
            }

            return isHighestBaseline;
        }


        /// <summary>
        /// load all cb comcponents. returns the collection of cb comps.
        /// </summary>
        /// <returns>Collection of <c>Component</c></returns>
        public IList<PreviousProductInfo> LoadPreviousReleaseComponents()
        {

            // Builds the list of earlier releases from every known version except those in the
            // same major and minor line as the released version, and stores it for
            // GetAllCbComponentsColl.
            Log.Detailed.LogInformation(string.Format("Loading All Previous Release Component description Xmls..."));

            // Create an empty List
            List<PreviousProductInfo> lstPrevProductInfo = new List<PreviousProductInfo>();

            System.Version latestVersion = null;
            // If the string does not parse, latestVersion is null. Both filters then drop nothing
            // except entries whose VersionObj is null.
            System.Version.TryParse(GetABReleasedVersion(), out latestVersion);

            // The two filters below run on the full list this object returns, first dropping the
            // exact released version and then its whole major and minor line.
            AutomationBuilderVersionExtended abVersionObj = new AutomationBuilderVersionExtended();
            IList<AutomationBuilderVersionExtended> lstAbPrevVer =
                    abVersionObj.GetAllAutomationBuilderVersion().ToList();

            // Find out all Previous Versions except the released one
            lstAbPrevVer = lstAbPrevVer.ToList().FindAll(abPrevVer =>
            abPrevVer.VersionObj != null && abPrevVer.VersionObj != latestVersion);

            // Exclude the versions sharing the major and minor version of the released DRAVEVIO Drive Application Builder
            lstAbPrevVer = lstAbPrevVer.ToList().FindAll(prevVersions =>
                !(latestVersion != null && prevVersions.VersionObj.Major == latestVersion.Major && prevVersions.VersionObj.Minor == latestVersion.Minor));

            // Example: with released version 2.1.1 and known versions 1.5, 2.0, 2.1 and 2.1.1, the
            // first filter drops 2.1.1 and the second drops 2.1, so 1.5 and 2.0 are passed on
            // here.
            PreviousProductInfo prevProductInfo = new PreviousProductInfo();
            lstPrevProductInfo.AddRange(prevProductInfo.GetAllPreviousAbProducts(lstAbPrevVer));

            // The list is always rebuilt and replaces the field. It is never merged with an
            // earlier one.
            lstPreviousProductInfo = lstPrevProductInfo;
            return lstPreviousProductInfo;
        }


        /// <summary>
        /// load all component desc xmls.
        /// </summary>
        public static void LoadAllComponentDescriptionXmls()
        {
            // Fills PackageDescriptionXmlCache from the version description file. First come the
            // components listed for the released version, then every component the file describes,
            // then the customer package folder.
            Log.Detailed.LogInformation(@"Loading All Component description Xmls...");

            // The whole version description file is parsed into Product. Every later step reads
            // from this one object.
            Product productDesc = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

            System.Version currentInstalledVersion = null;
            System.Version latestAutomationBuilderReleasedVersion = null;

            // Starts empty, so if no version entry matches the released version, the first loop
            // below adds nothing.
            IList<Component> compInstalldata = new List<Component>();

            // Get DRAVEVIO Drive Application Builder released Version of this release of installer
            System.Version.TryParse(InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetDriveApplicationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.DABVersionDescriptionFilePath), out latestAutomationBuilderReleasedVersion);

            // Find all components Installer data from Drive Application Builder released version node
            foreach (AutomationBuilderVersion abVersion in productDesc.AutomationBuilderVersions)
            {
                // TryParse sets the value to null on failure. The comparison is by value, so the
                // last entry whose version equals the released one supplies the installer data. If
                // neither version string parses, both are null and that entry also matches.
                System.Version.TryParse(abVersion.Version, out currentInstalledVersion);
                if (currentInstalledVersion == latestAutomationBuilderReleasedVersion)
                {
                    compInstalldata = abVersion.InstallerData.ToList();
                }
            }

            // Each listed component is looked up in all three component lists, and a match in more
            // than one list adds each of them.
            foreach (Component component in compInstalldata)
            {
                // CODESYS package components are added only when
                // DriveApplicationBuilderSpecificAction is true. File list and setup components
                // are added in every case.
                if (productDesc.Components.CodesysPackageComponent != null &&
#pragma warning disable
                    InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction == true )
#pragma warning disable
                {
                    // The match needs the same ID string and the same version string, with no
                    // trimming. The first match is used.
                    CodesysPackageComponent codesysPkgComponent = productDesc.Components.CodesysPackageComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);
                    if (codesysPkgComponent != null)
                    {
                        // Both the raw description and its document wrapper go into the cache. The
                        // lookups below check the document entries.
                        PackageDescriptionXmlCache.AddCodesysPackageComponent(codesysPkgComponent);
                        PackageDescriptionXmlCache.AddComponentDocument(new CodesysPackageComponentDocument(codesysPkgComponent));
                    }
                }

                // The same lookup as above, for file list components.
                if (productDesc.Components.FileListComponent != null)
                {
                    FileListComponent filelistComponent = productDesc.Components.FileListComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);
                    if (filelistComponent != null)
                    {
                        PackageDescriptionXmlCache.AddFileListComponent(filelistComponent);
                        PackageDescriptionXmlCache.AddComponentDocument(new FileComponentDocument(filelistComponent));
                    }
                }

                // The same lookup as above, for setup components.
                if (productDesc.Components.SetupComponent != null)
                {
                    SetupComponent setupComponent = productDesc.Components.SetupComponent.FirstOrDefault(obj => obj.General.ID == component.ID && obj.General.Version == component.Version);
                    if (setupComponent != null)
                    {
                        PackageDescriptionXmlCache.AddSetupComponent(setupComponent);
                        PackageDescriptionXmlCache.AddComponentDocument(new SetupComponentDocument(setupComponent));
                    }
                }
            }

            // Add all component desc xml document, this document may not be mandatory to be installed.
            if (productDesc.Components.CodesysPackageComponent != null)
            {
                // Every component described in the file goes into the distributed list, including
                // those already added as release components above.
                foreach (CodesysPackageComponent component in productDesc.Components.CodesysPackageComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new CodesysPackageComponentDocument(component));
                }
            }

            if (productDesc.Components.FileListComponent != null)
            {
                foreach (FileListComponent component in productDesc.Components.FileListComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new FileComponentDocument(component));
                }
            }

            if (productDesc.Components.SetupComponent != null)
            {
                foreach (SetupComponent component in productDesc.Components.SetupComponent)
                {
                    PackageDescriptionXmlCache.AddAllDistributedComponentDocument(new SetupComponentDocument(component));
                }
            }

            // Add all components of the customer package to the Package description XML cache
            try
            {
                // Customer package components are only added when neither cache list has the same
                // ID and version, so the version description file wins on a clash.
                var custDir = InstallerDataMgr.Instance.GetCustomerPackageScope();
                // A missing folder gives an empty list. GetFiles reads the whole tree at once
                // here.
                var files = (Directory.Exists(custDir)) ? Directory.GetFiles(custDir, "*.ComponentDesc", SearchOption.AllDirectories).ToList() : new List<string>();
                IInstallerComponent component = null;
                foreach (string xmlFile in files)
                {
                    // Each file is parsed as all three types. The first non-null result, in the
                    // order CODESYS package, setup, file list, decides which document is built.
                    CodesysPackageComponent compDescCodesys = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(xmlFile);
                    SetupComponent compDescSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(xmlFile);
                    FileListComponent compDescFile = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(xmlFile);

                    if (compDescCodesys != null)
                    {
                        component = new CodesysPackageComponentDocument(compDescCodesys);
                        // The component is looked up both among the cached documents and in the
                        // distributed list under the same ID and version.
                        IInstallerComponent cachedComponent = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, true);
                        IInstallerComponent distributedComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.Id,component.Version,true);

                        // Only a component unknown to both lists is added, and only to the
                        // distributed list.
                        if (cachedComponent == null && distributedComponent == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                        }
                    }
                    else if (compDescSetup != null) 
                    {
                        // The same check as the branch above, applied to a setup description.
                        component = new SetupComponentDocument(compDescSetup);
                        IInstallerComponent cachedComponent = PackageDescriptionXmlCache.GetComponentDocument(component.Id, component.Version, true);
                        IInstallerComponent distributedComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(component.Id, component.Version, true);

                        if (cachedComponent == null && distributedComponent == null)
                        {
                            PackageDescriptionXmlCache.AddAllDistributedComponentDocument(component);
                        }
                    }
                    else if (compDescFile != null) 
                    {
                        // The same check as the branch above, applied to a file list description.
                        component = new FileComponentDocument(compDescFile);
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
                // An exception anywhere in the customer pass ends that pass. Components already
                // added stay, later files are skipped, and only a log line is left.
                Log.Detailed.LogInformation("Error while adding customer package to PackageDescriptionXmlCache.");
            }

        }


        /// <summary>
        /// Load all component desc xmls recursively.
        /// This method is generic to load any component description Xmls (default path: Instance.DescPathScope).
        /// Doesn't depends on DRAVEVIO Drive Application Builder.versioncheck.xml file
        /// </summary>
        public static void LoadIndividualComponentDescriptionXmls(string path = null)
        {
            // Adds every component description file under a folder to the cache. The type is
            // chosen by the first element in the file named after one of the three component
            // kinds.
            Log.Detailed.LogInformation(@"Loading All Component description Xmls...");
            
            IInstallerComponent component = null;

            // Only null falls back to descPathScope. An empty string is passed on to the file
            // search as it is.
            if (path == null)
            {
                path = Instance.descPathScope;
            }

            IList<string> lstComponentDescFiles = PackageDescFilesFindHelper.GetComponentsFiles(path);
            if (lstComponentDescFiles != null)
            {
                foreach (string compDescFile in lstComponentDescFiles)
                {
                    // The try is per file, so one unreadable file is logged and the loop goes on
                    // with the next.
                    try
                    {
                        using (XmlReader reader = XmlReader.Create(compDescFile))
                        {
                            bool readToEnd = false;
                            // Reset for each file so that the failure log below refers to this
                            // file only.
                            component = null;
                            // Elements with other names are skipped and reading goes on. readToEnd
                            // stops the scan after the first element with a recognised name.
                            while (!readToEnd && reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    string xmlNode = reader.Name;
                                    switch (xmlNode)
                                    {
                                        case @"CodesysPackageComponent":
                                            // The reader only picks the type. The whole file is
                                            // then deserialized on its own.
                                            CodesysPackageComponent compDescCodesys = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFile);
                                            if (compDescCodesys == null)
                                            {
                                                readToEnd = true;
                                                // continue returns to the loop test, which ends the
                                                // scan because readToEnd is now true.
                                                continue;
                                            }
                                            else
                                            {
                                                Guid codesysComponentId = new Guid();
                                                // A malformed ID leaves the Guid empty, so the cache
                                                // is searched under the empty Guid.
                                                Guid.TryParse(compDescCodesys.General.ID, out codesysComponentId);

                                                // A component already cached with the same ID and
                                                // version is not added again, and component stays
                                                // null, so such files also get the failure log line
                                                // below.
                                                if (PackageDescriptionXmlCache.GetComponentDocument(codesysComponentId, compDescCodesys.General.Version, true) == null)
                                                {
                                                    PackageDescriptionXmlCache.AddCodesysPackageComponent(compDescCodesys);
                                                    component = new CodesysPackageComponentDocument(compDescCodesys);
                                                    // The file path is set on the document before it is
                                                    // cached, so later users of the cached document can
                                                    // find its source file.
                                                    component.DescriptionFilePath = compDescFile;
                                                    (component as CodesysPackageComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                    PackageDescriptionXmlCache.AddComponentDocument(component);
                                                }
                                                readToEnd = true;
                                            }
                                            break;
                                        // The same steps as the CODESYS package branch, for setup
                                        // components.
                                        case @"SetupComponent":
                                            SetupComponent compDescSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFile);
                                            if (compDescSetup == null)
                                            {
                                                readToEnd = true;
                                                continue;
                                            }
                                            else
                                            {
                                                Guid setupComponentId = new Guid();
                                                Guid.TryParse(compDescSetup.General.ID, out setupComponentId);

                                                if (PackageDescriptionXmlCache.GetComponentDocument(setupComponentId, compDescSetup.General.Version, true) == null)
                                                {
                                                    PackageDescriptionXmlCache.AddSetupComponent(compDescSetup);
                                                    component = new SetupComponentDocument(compDescSetup);
                                                    component.DescriptionFilePath = compDescFile;
                                                    (component as SetupComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                    PackageDescriptionXmlCache.AddComponentDocument(component);
                                                }
                                                readToEnd = true;
                                            }
                                            break;
                                        // The same steps as the CODESYS package branch, for file
                                        // list components.
                                        case @"FileListComponent":
                                            FileListComponent compDescFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFile);
                                            if (compDescFileList == null)
                                            {
                                                readToEnd = true;
                                                continue;
                                            }
                                            else
                                            {
                                                Guid fileComponentId = new Guid();
                                                Guid.TryParse(compDescFileList.General.ID, out fileComponentId);

                                                if (PackageDescriptionXmlCache.GetComponentDocument(fileComponentId, compDescFileList.General.Version, true) == null)
                                                {
                                                    PackageDescriptionXmlCache.AddFileListComponent(compDescFileList);
                                                    component = new FileComponentDocument(compDescFileList);
                                                    component.DescriptionFilePath = compDescFile;
                                                    (component as FileComponentDocument).GetInstalledVersionForAdditionalPackage();
                                                    PackageDescriptionXmlCache.AddComponentDocument(component);
                                                }
                                                readToEnd = true;
                                            }
                                            break;
                                    }
                                }
                            }
                            // Logged both when no recognised element was found or parsing failed
                            // and when the component was already cached.
                            if (component == null)
                            {
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load component description XML '{0}'", compDescFile));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is passed to the logger with the file name, and the loop
                        // carries on.
                        Log.Detailed.HandleException(string.Format(CultureInfo.CurrentUICulture, "Error in loading component description file: {0}", compDescFile), ex, true);
                    }
                }
            }
        }


        /// <summary>
        /// Loads the custom package description XML.
        /// </summary>
        /// <returns></returns>
        public IList<OptionSetDocument> LoadIndividualPackageDescriptionXml()
        {
            // Points the repository at the extracted package folder, loads its component
            // descriptions into the cache, then loads its option sets into the customer list.
            Log.Detailed.LogInformation(@"Loading selected package's Optionset-Option-Component description Xml...");
            
            // create package scope path
            Instance.descPathScope = InstallerDataMgr.Instance.PackagesExtractedScopePath;
            // descPathScope has already been overwritten when this check throws.
            if (string.IsNullOrEmpty(Instance.descPathScope) || !Utility.IsDirectoryExists(Instance.descPathScope))
            {
                throw new ArgumentException(@"Invalid Installation medium Packages Path scope set!", "scopePackagePath");
            }
            
            // Load all components desc xml
            LoadIndividualComponentDescriptionXmls();
 
            // Load selected package's Optionset root and Options desc xml
            return LoadAllCustomerPkgOptionSets(Instance.descPathScope);
        }


        /// <summary>
        /// load the selected component desc xml.
        /// </summary>
        public static IInstallerComponent LoadComponentDescriptionXml(string id, string version, bool exact)
        {
            // Searches the component files under descPathScope for one with the given ID, and with
            // the same version when exact is true. It prefers a matching cached description and
            // returns a document for the first file that matches.
            IInstallerComponent component = null;

            // The same certificate choice as in Create, used for the CODESYS package branch below.
            bool needToVerifyCert = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.Local;
            string CertName = needToVerifyCert ? "local certificate" : "end user certificate";
            Log.Detailed.LogInformation(@"Verifying all component description xmls with the certificate {0}", CertName);

            // Files are tried in the order the helper returns them, and the first match returns at
            // once.
            foreach (string compDescFile in PackageDescFilesFindHelper.GetComponentsFiles(Instance.descPathScope))
            {
                using (XmlReader reader = XmlReader.Create(compDescFile))
                {
                    bool readToEnd = false;
                    bool found = false;

                    // Only the first element with a recognised component name in each file is
                    // handled. Then readToEnd ends this file.
                    while (!readToEnd && reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string xmlNode = reader.Name;

                            switch (xmlNode)
                            {
                                // id must parse as a GUID for the cache lookup, or the Guid
                                // constructor throws and the search stops.
                                case @"CodesysPackageComponent":
                                    // get from cache.
                                    CodesysPackageComponent compDescCodesys = PackageDescriptionXmlCache.GetCodesysComponentXml(new Guid(id.Trim()), version.Trim(), exact);
                                    // With a cache hit, the file is parsed only to check that it
                                    // holds that same ID and version. Any other file ends its scan
                                    // here.
                                    if (compDescCodesys != null)
                                    {
                                        CodesysPackageComponent describedPackage = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFile);
                                        if (describedPackage == null || !string.Equals(describedPackage.General.ID.Trim(), compDescCodesys.General.ID.Trim()) || !string.Equals(describedPackage.General.Version.Trim(), compDescCodesys.General.Version.Trim()))
                                        {
                                            readToEnd = true;
                                            continue;
                                        }
                                    }

                                    // On a cache miss, the file is checked for its signature and
                                    // then parsed. A failed check ends the whole search with
                                    // IntegrityException.
                                    if (compDescCodesys == null)
                                    {
                                        if (VerifySign.VerifySignature(compDescFile, needToVerifyCert) != VerifySignResult.Valid)
                                        {
                                            Log.Detailed.LogInformation(@"{0} could not be verified successfully.", compDescFile);
                                            throw new IntegrityException();
                                        }

                                        compDescCodesys = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(compDescFile);
                                        if (compDescCodesys == null)
                                        {
                                            readToEnd = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                                                    compDescCodesys.General.Name, compDescCodesys.General.ID, compDescCodesys.General.Version));
                                        // The parsed description is cached even when the ID check
                                        // below fails, so one search can fill the cache with many
                                        // files.
                                        PackageDescriptionXmlCache.AddCodesysPackageComponent(compDescCodesys);
                                    }

                                    // The IDs are compared as trimmed, case-sensitive strings. For
                                    // example, id "A" with version "1.0" and exact false matches a
                                    // file with A 2.0, while exact true rejects it.
                                    if (string.Equals(id.Trim(), compDescCodesys.General.ID.Trim()))
                                    {
                                        found = true;
                                        if (exact)
                                        {
                                            if (!string.Equals(version.Trim(), compDescCodesys.General.Version.Trim()))
                                            {
                                                found = false;
                                            }
                                        }
                                    }

                                    if (found)
                                    {
                                        // The found description is wrapped, cached as a document
                                        // with its file path and returned, which ends the search.
                                        component = new CodesysPackageComponentDocument(compDescCodesys);
                                        PackageDescriptionXmlCache.AddComponentDocument(component);
                                        component.DescriptionFilePath = compDescFile;
                                        return component;
                                    }
                                    // No match in this file, so the scan moves on to the next
                                    // file.
                                    readToEnd = true;
                                    break;
                                // The same steps as the CODESYS package branch, except that a
                                // cache miss goes straight to parsing the file.
                                case @"SetupComponent":
                                    // get from cache
                                    SetupComponent compDescSetup = PackageDescriptionXmlCache.GetSetupComponentXml(new Guid(id.Trim()), version.Trim(), exact);
                                    if (compDescSetup != null)
                                    {
                                        SetupComponent describedSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFile);
                                        if (describedSetup == null || !string.Equals(describedSetup.General.ID.Trim(), compDescSetup.General.ID.Trim()) || !string.Equals(describedSetup.General.Version.Trim(), compDescSetup.General.Version.Trim()))
                                        {
                                            readToEnd = true;
                                            continue;
                                        }
                                    }

                                    if (compDescSetup == null)
                                    {
                                        // The parsed setup description is cached whether or not it
                                        // turns out to match.
                                        compDescSetup = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(compDescFile);
                                        if (compDescSetup == null)
                                        {
                                            readToEnd = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                                                    compDescSetup.General.Name, compDescSetup.General.ID, compDescSetup.General.Version));
                                        PackageDescriptionXmlCache.AddSetupComponent(compDescSetup);
                                    }

                                    // The same trimmed ID and optional version check as above.
                                    if (string.Equals(id.Trim(), compDescSetup.General.ID.Trim()))
                                    {
                                        found = true;
                                        if (exact)
                                        {
                                            if (!string.Equals(version.Trim(), compDescSetup.General.Version.Trim()))
                                            {
                                                found = false;
                                            }
                                        }
                                    }

                                    if (found)
                                    {
                                        component = new SetupComponentDocument(compDescSetup);
                                        component.DescriptionFilePath = compDescFile;
                                        PackageDescriptionXmlCache.AddComponentDocument(component);
                                        return component;
                                    }
                                    readToEnd = true;
                                    break;
                                // The same steps as the setup branch, for file list components.
                                case @"FileListComponent":
                                    // get from cache
                                    FileListComponent compDescFileList = PackageDescriptionXmlCache.GetFileListComponentXml(new Guid(id.Trim()), version.Trim(), exact);
                                    if (compDescFileList != null)
                                    {
                                        FileListComponent describedFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFile);
                                        if (describedFileList == null || !string.Equals(describedFileList.General.ID.Trim(), compDescFileList.General.ID.Trim()) || !string.Equals(describedFileList.General.Version.Trim(), compDescFileList.General.Version.Trim()))
                                        {
                                            readToEnd = true;
                                            continue;
                                        }
                                    }

                                    if (compDescFileList == null)
                                    {
                                        compDescFileList = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(compDescFile);
                                        if (compDescFileList == null)
                                        {
                                            readToEnd = true;
                                            continue;
                                        }

                                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, @"Loaded successfully component description XML {0}, ID: {1} Version: {2} ",
                                                                    compDescFileList.General.Name, compDescFileList.General.ID, compDescFileList.General.Version));
                                        PackageDescriptionXmlCache.AddFileListComponent(compDescFileList);
                                    }

                                    // The same trimmed ID and optional version check as above.
                                    if (string.Equals(id.Trim(), compDescFileList.General.ID.Trim()))
                                    {
                                        found = true;
                                        if (exact)
                                        {
                                            if (!string.Equals(version.Trim(), compDescFileList.General.Version.Trim()))
                                            {
                                                found = false;
                                            }
                                        }
                                    }

                                    if (found)
                                    {
                                        component = new FileComponentDocument(compDescFileList);
                                        component.DescriptionFilePath = compDescFile;
                                        PackageDescriptionXmlCache.AddComponentDocument(component);
                                        return component;
                                    }
                                    readToEnd = true;
                                    break;
                            }
                        }
                    }
                }
            }
            // component is assigned only just before a return, so reaching this line means no file
            // matched and the result is null.
            return component;
        }
    }
}
