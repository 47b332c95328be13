/*
 * Loads a version-check XML document into a deserialized product model and turns its package,
 * setup and file-list components into one shared list of component records. It then appends
 * components from a software-update XML found through the installation manager. The constructor
 * runs the loading steps in a fixed order, because each later step reads the list or model that
 * the earlier steps filled. The public and internal queries match per-version installer and
 * compatibility entries against that list, by parsed GUID and by version range or equal version
 * string. Setup records also get a map from key-file hash to resolved file path, plus registry
 * entries. Option names are resolved from localized strings and shared among records with the same
 * description ID.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{

    /// <summary>
    /// The class represents AB Description document.
    /// responsible for loading xml data and send the processed managed objects 
    /// and holds object model for further processing and expression. 
    /// </summary>
    public class ABDescriptionDocument
    {
        #region Properties
        /// <summary>
        /// Deserialized model of the version-check XML. LoadABDescriptionDocument sets it once, and
        /// every other method reads it, including the lookups of raw component XML objects in
        /// GetComponentXmlObject.
        /// </summary>
        public InstallerDB.Product ProductXmlObj { get; private set; }
        /// <summary>
        /// Returns the path given to the constructor, which never changes after construction.
        /// </summary>
        public string VersionCheckXmlFilePath
        {
            get { return _versionCheckXmlFilePath; }
        }
        /// <summary>
        /// Holds the main document's component records followed by the software-update records. The
        /// matching queries search this list, and ProcessComponents and
        /// GetDistributedCompOptionName change option names on its entries in place.
        /// </summary>
        public IList<IComponentInfo> LstDistributedComponent { get; private set; }
        /// <summary>
        /// Holds one product per AB version of the main document with its matched installer
        /// components. It is built before the software-update components are appended, so those
        /// components never appear here.
        /// </summary>
        public IList<AutomationBuilderProduct> LstABVersionCompInfo { get; private set; }
        #endregion
        #region Memeber
        /// <summary>
        /// Holds a file path rather than XML text; LoadABDescriptionDocument deserializes from it.
        /// </summary>
        private string _versionCheckXmlFilePath = string.Empty;//Contains VersionCheck xml.
        #endregion
        #region contructors

        /// <summary>
        /// All loading happens during construction. A failed deserialization or a malformed GUID
        /// surfaces from here, except failures inside the software-update step, which are logged
        /// and swallowed.
        /// </summary>
        public ABDescriptionDocument(string versionCheckXmlFilePath)
        {
            _versionCheckXmlFilePath = versionCheckXmlFilePath;

            // Must run first, because every later step dereferences ProductXmlObj.
            LoadABDescriptionDocument();

            // Fills LstDistributedComponent, which LoadRenviLiaData matches against, so these two
            // calls cannot swap places.
            LoadDistributedComponents();

            LoadRenviLiaData();

            // Runs after LoadRenviLiaData, so software-update components join
            // LstDistributedComponent but not LstABVersionCompInfo.
            LoadSoftwareUpdateData();

            // Runs last so that option names set from key files and from installer data, including
            // those on software-update records, can be copied to sibling records with the same
            // description ID.
            GetDistributedCompOptionName();
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Gets all the Automation Builder Products residing in ABVersionCheck.xml with the corresponding 
        /// Installer data which is matching to the distributed component.
        /// </summary>
        public IList<AutomationBuilderProduct> GetInstallerDataMatchedInDistComp()
        {
            IList<AutomationBuilderProduct> lstABProductsCompInfo = new List<AutomationBuilderProduct>();
            IList<IComponentInfo> lstCompInfo = null;
            // Every AB version yields one product, even when none of its installer entries match;
            // in that case the product's component list is empty.
            foreach (InstallerDB.AutomationBuilderVersion automationBuilderProduct in ProductXmlObj.AutomationBuilderVersions)
            {
                lstCompInfo = new List<IComponentInfo>();
                foreach (var installerCompObj in automationBuilderProduct.InstallerData)
                {
                    // Takes only the first distributed record whose GUID equals the entry's ID and
                    // whose version falls in the entry's range or equals it as a version string.
                    // ProcessComponents uses FindAll instead and keeps every such record. GUIDs
                    // are compared as parsed values, so case and braces do not matter, but the
                    // Guid constructor throws FormatException on any malformed ID it reaches,
                    // which ends the whole call.
                    var matchCompInfo = LstDistributedComponent.ToList()
                        .FirstOrDefault(distCompObj =>
                         ((
                            new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.IsComponentVersionRangeMatched(installerCompObj.Version, distCompObj.CompVersion))
                          || (new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion, installerCompObj.Version)))

                        );

                    // Entries without a match are dropped, so a product's list can be shorter than
                    // its InstallerData array.
                    if (matchCompInfo != null)
                    {
                        lstCompInfo.Add(matchCompInfo);
                    }
                }
                lstABProductsCompInfo.Add(new AutomationBuilderProduct(productName: automationBuilderProduct.ProductName,
                                                                       productVersion: automationBuilderProduct.Version,
                                                                       productDescription: automationBuilderProduct.Description,
                                                                       lstCompInfo: lstCompInfo));

            }

            return lstABProductsCompInfo;
        }

        /// <summary>
        /// Gets the list of Automation Builder's components compatible with other components.
        /// </summary>
        public IList<IComponentInfo> GetCompatibleCompOfAutomationBuilder(string version)
        {
            IList<IComponentInfo> lstCompInfo = new List<IComponentInfo>();
            // The version is compared with string.Equals, which is ordinal and case-sensitive:
            // "1.0" does not select a product whose version is "1.0.0". Every product with an
            // equal version contributes, and no match returns an empty list.
            foreach (var automationBuilderProduct in ProductXmlObj.AutomationBuilderVersions)
            {
                if (automationBuilderProduct.Version.Equals(version))
                {
                    // A product without compatible-component entries adds nothing.
                    if (automationBuilderProduct.CompatibleComponentVersions != null)
                    {
                        foreach (var compatObj in automationBuilderProduct.CompatibleComponentVersions)
                        {
                            // Follows the same first-match rule as
                            // GetInstallerDataMatchedInDistComp: the compatibility entry's version
                            // is passed first, as the range, and the record's version second. If
                            // two entries match the same record, that record is added twice.
                            var matchCompInfo = LstDistributedComponent.ToList().
                            FirstOrDefault(distCompObj =>
                             ((new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.IsComponentVersionRangeMatched(compatObj.Version, distCompObj.CompVersion))
                             || (new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion, compatObj.Version)))

                             );
                            if (matchCompInfo != null)
                            {
                                lstCompInfo.Add(matchCompInfo);
                            }
                        }
                    }
                }
            }
            return lstCompInfo;
        }

        internal IList<IComponentXmlObject> GetComponentXmlObject(string id, string version)
        {
            // Empty or null id and version are checked through Log.Detailed.Require before any
            // parsing.
            Log.Detailed.Require(!string.IsNullOrEmpty(id));
            Log.Detailed.Require(!string.IsNullOrEmpty(version));

            // If no record matches, the loop below never runs and the returned list is empty.
            IList<IComponentXmlObject> lstDescXmlObj = new List<IComponentXmlObject>();
            IComponentXmlObject compXmlObj = new ComponentXmlObject();
            // Because && binds tighter than ||, the filter reads as (same GUID and version in
            // range) or (same GUID and equal version string). All matching records are kept, and
            // each yields exactly one result item.
            foreach (var distributedCompInfo in LstDistributedComponent.ToList()
                .FindAll(compInfoObj => new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.IsComponentVersionRangeMatched(version, compInfoObj.CompVersion) ||
                                         new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, version)))
            {
                compXmlObj = new ComponentXmlObject();
                // The record's type selects which component array of ProductXmlObj is searched
                // below; any other type leaves CompXmlObject unassigned.
                compXmlObj.CompType = distributedCompInfo.CompType;
                if (distributedCompInfo.CompType.Equals(ComponentType.CodesysPackageComponent))
                {
                    // Here the version must equal the record's as an exact string, which is
                    // stricter than the range match above, and only the main document is searched.
                    // A record that came from the software-update file, or that matched only by
                    // range, finds nothing here and is still added without a raw XML object.
                    var codesysPackageXmlobj = ProductXmlObj.Components.CodesysPackageComponent
                                               .FirstOrDefault(codesysObj =>
                                               new Guid(codesysObj.General.ID) == new Guid(distributedCompInfo.CompDescId) &&
                                               codesysObj.General.Version.Equals(distributedCompInfo.CompVersion));
                    if (codesysPackageXmlobj != null)
                    {
                        compXmlObj.CompXmlObject = codesysPackageXmlobj;
                    }
                }
                else if (distributedCompInfo.CompType.Equals(ComponentType.SetUpComponent))
                {
                    var setupCompXmlObj = ProductXmlObj.Components.SetupComponent
                                               .FirstOrDefault(setUpObj =>
                                               new Guid(setUpObj.General.ID) == new Guid(distributedCompInfo.CompDescId) &&
                                               setUpObj.General.Version.Equals(distributedCompInfo.CompVersion));
                    if (setupCompXmlObj != null)
                    {
                        compXmlObj.CompXmlObject = setupCompXmlObj;
                    }
                }
                else if (distributedCompInfo.CompType.Equals(ComponentType.FileListComponent))
                {
                    var filelistCompXmlObj = ProductXmlObj.Components.FileListComponent
                                               .FirstOrDefault(fileListObj =>
                                               new Guid(fileListObj.General.ID) == new Guid(distributedCompInfo.CompDescId) &&
                                               fileListObj.General.Version.Equals(distributedCompInfo.CompVersion));

                    if (filelistCompXmlObj != null)
                    {
                        compXmlObj.CompXmlObject = filelistCompXmlObj;
                    }
                }
                // The item is added whether or not a raw XML object was found, so callers must
                // handle items without one.
                lstDescXmlObj.Add(compXmlObj);
            }
            return lstDescXmlObj;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Deserializes the version check xml and stores it in an object
        /// </summary>
        private void LoadABDescriptionDocument()
        {
            // Replaces any earlier model. The path comes from the constructor and its existence is
            // not checked here.
            ProductXmlObj = InstallerDB.XmlSerialzeHelper.DeserializeFromXml<InstallerDB.Product>(_versionCheckXmlFilePath, null, null);

            Log.Detailed.Require(ProductXmlObj != null, "Error in Deserializing AB Version Check document.");

        }
        /// <summary>
        /// Gets the components distributed to install., inside package description.
        /// </summary>
        private IList<IComponentInfo> LoadDistributedComponents()
        {
            // The list is recreated, so after this method it holds package components first, then
            // setup components, then file-list components, each in document order. A type's array
            // is processed only when the document contains it.
            LstDistributedComponent = new List<IComponentInfo>();

            Log.Detailed.Require(ProductXmlObj != null, "Error in deserializing ABDesc xml");

            if (ProductXmlObj.Components.CodesysPackageComponent != null)
            {
                ProcessCodesysPackageComponent(ProductXmlObj.Components.CodesysPackageComponent);
            }
            if (ProductXmlObj.Components.SetupComponent != null)
            {
                ProcessSetupComponent(ProductXmlObj.Components.SetupComponent);
            }
            if (ProductXmlObj.Components.FileListComponent != null)
            {
                ProcessFileListComponent(ProductXmlObj.Components.FileListComponent);
            }
            return LstDistributedComponent;
        }

        private void ProcessCodesysPackageComponent(InstallerDB.CodesysPackageComponent[] codesysPackageComponents)
        {
            string compName = string.Empty;
            string compDescription = string.Empty;
            foreach (InstallerDB.CodesysPackageComponent codesysComp in codesysPackageComponents)
            {
                // ComponentDescUtil computes the localized name and description for each component
                // separately.
                compName = Utilities.ComponentDescUtil.GetLocalizedName(codesysComp);
                compDescription = Utilities.ComponentDescUtil.GetLocalizedDescription(codesysComp);
                // The package ID and the install-check version become the product key and tool
                // version, and no key-file map is given. Records are appended, so a component
                // present in both the main and the software-update documents ends up in the list
                // twice.
                IComponentInfo compInfo = new ComponentInfo(
                                                                compDescId: codesysComp.General.ID,
                                                                compVersion: codesysComp.General.Version,
                                                                productKey: codesysComp.Package_InstallCheck.PackageID,
                                                                toolVersion: codesysComp.Package_InstallCheck.Version,
                                                                collFileHashIdPath: null,
                                                                compName: compName,
                                                                compDescription: compDescription,
                                                                compType: ComponentType.CodesysPackageComponent);
                LstDistributedComponent.Add(compInfo);
            }
        }

        private void ProcessSetupComponent(InstallerDB.SetupComponent[] setupComponents)
        {
            // A new map is assigned per component inside the loop, so key files never carry over
            // from one component to the next.
            Dictionary<string, string> collFileHashIdPath;
            string compName = string.Empty;
            string compDescription = string.Empty;
            // An exception for one component is logged and rethrown, so components processed
            // before it stay in LstDistributedComponent and the remaining ones are skipped.
            setupComponents.ToList().ForEach(setupComp =>
            {
                // Set only by key files that name a destination product key. The last such key
                // file wins, and its resolved key becomes the record's option name.
                string compOptionName = string.Empty;

                try
                {

                    collFileHashIdPath = new Dictionary<string, string>();
                    compName = Utilities.ComponentDescUtil.GetLocalizedName(setupComp);
                    compDescription = Utilities.ComponentDescUtil.GetLocalizedDescription(setupComp);

                    string destinationFolder = string.Empty;
                    if (setupComp.Setup_InstallCheck.KeyFiles != null)
                    {
                        foreach (InstallerDB.KeyFile IndividualKeyFile in setupComp.Setup_InstallCheck.KeyFiles)
                        {
                            // Key files without a destination product key use DestinationFolder
                            // directly, expanding environment variables only when the folder
                            // contains a percent sign.
                            if (string.IsNullOrEmpty(IndividualKeyFile.DestinationInstallerProductKey))
                            {
                                destinationFolder = IndividualKeyFile.DestinationFolder;
                                if (destinationFolder.Contains("%"))
                                {
                                    // On a 32-bit system the variables are expanded as written.
                                    // ExpandEnvironmentVariables leaves unknown variables
                                    // unchanged, and the trim removes invalid path characters only
                                    // from the two ends.
                                    if (!Environment.Is64BitOperatingSystem)
                                    {
                                        destinationFolder = Environment.ExpandEnvironmentVariables(destinationFolder);
                                        destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                                    }
                                    else
                                    {
                                        string destFolderInString = string.Empty;
                                        // For "%ProgramFiles%\Tools" the last percent sign is at
                                        // index 13, so the prefix is "%ProgramFiles%". That prefix
                                        // matches, and the folder becomes
                                        // "%ProgramFiles(x86)%\Tools" before expansion. With two
                                        // variables, as in "%A%\%B%", the prefix runs to the last
                                        // percent sign and matches none of the three names, so the
                                        // folder is expanded unchanged.
                                        int indexOfPercentageSign = IndividualKeyFile.DestinationFolder.LastIndexOf("%");
                                        string keyFilePath = IndividualKeyFile.DestinationFolder.Substring(0, indexOfPercentageSign + 1);
                                        if (string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                                        || string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                                        || string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            destFolderInString = IndividualKeyFile.DestinationFolder.Substring(0, indexOfPercentageSign) + "(x86)%" + IndividualKeyFile.DestinationFolder.Substring(indexOfPercentageSign + 1, (IndividualKeyFile.DestinationFolder.Length) - indexOfPercentageSign - 1);
                                        }
                                        else
                                        {
                                            destFolderInString = IndividualKeyFile.DestinationFolder;
                                        }
                                        destinationFolder = Environment.ExpandEnvironmentVariables(destFolderInString);
                                        destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                                    }
                                }
                                // The key file's name is appended to the resolved folder, giving
                                // the full file path stored under its hash key.
                                destinationFolder = Path.Combine(destinationFolder, IndividualKeyFile.Name);
                            }
                            else
                            {
                                // Leading dots and backslashes are stripped because Path.Combine
                                // drops the earlier parts when a later part starts with a
                                // backslash; for example ".\Bin" becomes "Bin" under the
                                // installation folder.
                                char[] trimCharacters = new char[] { '.', '\\' };
                                compOptionName = InstallerUtilities.GetResolvedProductKey(IndividualKeyFile.DestinationInstallerProductKey);
                                string exactDirPath = InstallerUtilities.GetInstallationFolderPath(compOptionName);
                                // When the installation folder is null, empty or missing on disk,
                                // the path falls back to the unresolved DestinationFolder plus the
                                // file name.
                                destinationFolder = Directory.Exists(exactDirPath) && !string.IsNullOrEmpty(exactDirPath) ? Path.Combine(exactDirPath, IndividualKeyFile.DestinationFolder.TrimStart(trimCharacters), IndividualKeyFile.Name) : Path.Combine(IndividualKeyFile.DestinationFolder, IndividualKeyFile.Name);
                            }
                            // Dictionary.Add throws on a duplicate or null hash key; the outer
                            // catch logs the exception and rethrows it.
                            collFileHashIdPath.Add(IndividualKeyFile.HashKey, destinationFolder);
                        }
                    }
                    // Maps each registry key to its value and type. A duplicate key makes Add
                    // throw, and the exception is logged and rethrown.
                    Dictionary<string, Tuple<string, string>> registryEntries = new Dictionary<string, Tuple<string, string>>();
                    if (setupComp.Setup_InstallCheck.RegistryEntry != null && setupComp.Setup_InstallCheck.RegistryEntry.Count() > 0)
                    {
                        foreach (InstallerDB.KeyValue KeyValuePairReg in setupComp.Setup_InstallCheck.RegistryEntry)
                        {
                            try
                            {
                                registryEntries.Add(KeyValuePairReg.Key, Tuple.Create(KeyValuePairReg.Value, KeyValuePairReg.Type));
                            }
                            catch (Exception e)
                            {
                                Log.Detailed.LogError(e);
                                throw e;
                            }
                        }
                    }
                    IComponentInfo compInfo;
                    // Without a Tool element, the product key and tool version are empty strings
                    // rather than null.
                    if (setupComp.Setup_InstallCheck.Tool != null)
                    {
                        compInfo = new ComponentInfo(
                                                               compDescId: setupComp.General.ID,
                                                               compVersion: setupComp.General.Version,
                                                               productKey: setupComp.Setup_InstallCheck.Tool.ProductKey,
                                                               toolVersion: setupComp.Setup_InstallCheck.Tool.Version,
                                                               collFileHashIdPath: collFileHashIdPath,
                                                               compName: compName,
                                                               compDescription: compDescription,
                                                               compType: ComponentType.SetUpComponent,
                                                               collRegistry: registryEntries,
                                                               compOptionName: compOptionName);
                    }
                    else
                    {
                        compInfo = new ComponentInfo(
                                                                compDescId: setupComp.General.ID,
                                                                compVersion: setupComp.General.Version,
                                                                productKey: string.Empty,
                                                                toolVersion: string.Empty,
                                                                collFileHashIdPath: collFileHashIdPath,
                                                                compName: compName,
                                                                compDescription: compDescription,
                                                                compType: ComponentType.SetUpComponent,
                                                                collRegistry: registryEntries,
                                                                compOptionName: compOptionName);
                    }
                    // Reached only after every step above succeeded, so a failing component is
                    // never added half-built.
                    LstDistributedComponent.Add(compInfo);
                }
                catch (Exception e)
                {
                    Log.Detailed.LogError(e);
                    throw e;
                }
            });
        }

        private void ProcessFileListComponent(InstallerDB.FileListComponent[] fileListComponents)
        {
            try
            {
                // FileListComponentInfo builds each record from the deserialized element. An
                // exception is logged and rethrown, and the records added before it stay in the
                // list.
                foreach (InstallerDB.FileListComponent fileListComp in fileListComponents)
                {
                    LstDistributedComponent.Add(new FileListComponentInfo(fileListComp));
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogError(e);
                throw e;
            }
        }

        /// <summary>
        /// Load and process the Automation Builder versions with installer data.
        /// </summary>
        private IList<AutomationBuilderProduct> LoadRenviLiaData()
        {
            IList<AutomationBuilderProduct> LstABProdInstaller = new List<AutomationBuilderProduct>();
            List<IComponentInfo> lstCompInfoObj = null;
            // ProcessComponents matches each AB version's installer entries and, as a side effect,
            // sets option names on the matched records.
            foreach (InstallerDB.AutomationBuilderVersion automationBuilderProduct in ProductXmlObj.AutomationBuilderVersions)
            {
                lstCompInfoObj = ProcessComponents(automationBuilderProduct.InstallerData);
                LstABProdInstaller.Add(new AutomationBuilderProduct(
                                                         productName: automationBuilderProduct.ProductName,
                                                         productVersion: automationBuilderProduct.Version,
                                                         productDescription: automationBuilderProduct.Description,
                                                         lstCompInfo: lstCompInfoObj
                                                         )
                                      );
            }
            // The property holds the same list instance that the method returns.
            LstABVersionCompInfo = LstABProdInstaller;
            return LstABVersionCompInfo;
        }

        private List<IComponentInfo> ProcessComponents(InstallerDB.Component[] components)
        {
            List<IComponentInfo> lstMatchedCompInfo = new List<IComponentInfo>();

            foreach (var installerDataComp in components)
            {
                // Parsed once per entry. A malformed ID throws FormatException, which nothing on
                // the constructor path catches.
                var compGuid = new Guid(installerDataComp.ID);
                // FindAll keeps every record with the same GUID whose version is in range or
                // equal, so one installer entry can contribute several records.
                var matchedCompInfo = LstDistributedComponent.ToList().FindAll(compInfoObj =>
                                          compGuid == new Guid(compInfoObj.CompDescId) &&
                                          (VersionComparer.IsComponentVersionRangeMatched(installerDataComp.Version, compInfoObj.CompVersion) ||//checks for start and end version range
                                           VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, installerDataComp.Version))); //checks if component versions match
                if (matchedCompInfo != null)
                {
                    if (matchedCompInfo.Count > 0)
                    {
                        // Only the first matched record receives the option name. A null
                        // OptionName makes the null-conditional comparison false, so null or empty
                        // names reset that record's option name to empty, overriding any name set
                        // from key files.
                        if (installerDataComp.OptionName?.Length > 0)
                        {
                            // A dollar sign marks a reference to the document's localized strings.
                            // " $Opt$ " is trimmed to "Opt" and compared with each string's id.
                            // The resolved text is written back into the deserialized entry, so
                            // any later pass over the same entry sees the resolved value instead
                            // of the reference.
                            if (installerDataComp.OptionName.Contains('$'))
                            {
                                var localizedStrings = ProductXmlObj.Strings.ToList()
                                .Find(optionStr => optionStr.id.ToString(System.Globalization.CultureInfo.CurrentUICulture)
                                .Equals(installerDataComp.OptionName.Trim().Trim(new char[] { '$' })));
                                installerDataComp.OptionName = InstallerDB.InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(localizedStrings);
                            }
                            matchedCompInfo[0].CompOptionName = installerDataComp.OptionName;
                        }
                        else
                        {
                            matchedCompInfo[0].CompOptionName = string.Empty;
                        }

                    }
                    // The matched records are the same objects held in LstDistributedComponent, so
                    // the option names set above are visible there too.
                    lstMatchedCompInfo.AddRange(matchedCompInfo);
                }
            }
            return lstMatchedCompInfo;
        }

        private void LoadSoftwareUpdateData()
        {
            InstallerDB.SoftwareUpdate softwareUpdateObj = null;
            // Called outside the try block, so a failure here is not caught and propagates out of
            // the constructor. The version passed is null when ProductXmlObj is null.
            InstallationManagerController instManagerController = InstallationManagerController.GetInstance(ProductXmlObj?.Version);

            try
            {


                string softwareUpdateFilePath = null;
                string tempSoftwareUpdateFilePath = instManagerController.TempSoftwareUpdateXmlFilePath;
                // An existing temporary software-update file takes precedence; otherwise the
                // regular path is used.
                if (!string.IsNullOrEmpty(tempSoftwareUpdateFilePath) && File.Exists(tempSoftwareUpdateFilePath))
                {
                    softwareUpdateFilePath = tempSoftwareUpdateFilePath;
                }
                else
                {
                    softwareUpdateFilePath = instManagerController.SoftwareUpdateXmlFilePath;
                }


                // When neither file exists, no components are added and nothing is logged.
                if (!string.IsNullOrEmpty(softwareUpdateFilePath) && File.Exists(softwareUpdateFilePath))
                {
                    softwareUpdateObj = InstallerDB.XmlSerialzeHelper.DeserializeFromXml<InstallerDB.SoftwareUpdate>(softwareUpdateFilePath, null, null);
                }


                // Uses the same processing methods as the main document, so these records are
                // appended after the main records and a component present in both files is listed
                // twice.
                if (softwareUpdateObj != null && softwareUpdateObj.Components != null)
                {
                    if (softwareUpdateObj.Components.CodesysPackageComponent != null)
                    {
                        ProcessCodesysPackageComponent(softwareUpdateObj.Components.CodesysPackageComponent);
                    }
                    if (softwareUpdateObj.Components.SetupComponent != null)
                    {
                        ProcessSetupComponent(softwareUpdateObj.Components.SetupComponent);
                    }
                    if (softwareUpdateObj.Components.FileListComponent != null)
                    {
                        ProcessFileListComponent(softwareUpdateObj.Components.FileListComponent);
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, so construction continues with whatever
                // records were appended before it.
                Log.Detailed.LogError(e);
            }
        }

        internal IComponentInfo GetComponentInfo<T>(T compObject) where T : class
        {
            IComponentInfo compInfo = null;
            // Compares exact runtime types, so a subclass of these three types matches none of
            // them and the method returns null. A null argument makes GetType throw
            // NullReferenceException.
            if (compObject.GetType().Equals(typeof(InstallerDB.CodesysPackageComponent)))
            {
                InstallerDB.CodesysPackageComponent codesysCompObj = compObject as InstallerDB.CodesysPackageComponent;
                compInfo = GetCodesysCompInfo(codesysCompObj);
            }
            else if (compObject.GetType().Equals(typeof(InstallerDB.SetupComponent)))
            {
                InstallerDB.SetupComponent setUpCompObj = compObject as InstallerDB.SetupComponent;
                compInfo = GetSetupComponentInfo(setUpCompObj);
            }
            else if (compObject.GetType().Equals(typeof(InstallerDB.FileListComponent)))
            {
                InstallerDB.FileListComponent fileListObj = compObject as InstallerDB.FileListComponent;
                compInfo = GetFileComponentInfo(fileListObj);
            }
            return compInfo;
        }
        private IComponentInfo GetCodesysCompInfo(InstallerDB.CodesysPackageComponent codesysComp)
        {
            IComponentInfo codesysCompInfo = null;

            Guid codesysDescGuid = Guid.Empty; Version codesysVersion = null;
            Guid distributedCompId = Guid.Empty; Version distributedCompVersion = null;

            // Name and description are computed up front, even when an existing record found below
            // is returned without them.
            var compName = Utilities.ComponentDescUtil.GetLocalizedName(codesysComp);
            var compDescription = Utilities.ComponentDescUtil.GetLocalizedDescription(codesysComp);

            // Returns an existing record whose parsed GUID and parsed Version are equal. Version
            // compares every component, so "1.02" matches "1.2" but "1.2" does not match "1.2.0".
            // A record whose ID or version fails to parse never matches.
            if (LstDistributedComponent != null)
            {
                Guid.TryParse(codesysComp.General.ID, out codesysDescGuid);
                Version.TryParse(codesysComp.General.Version, out codesysVersion);
                codesysCompInfo = LstDistributedComponent.FirstOrDefault(
                    compObj => Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == codesysDescGuid
                    && Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == codesysVersion);
            }

            // Otherwise builds a new record the same way ProcessCodesysPackageComponent does,
            // without adding it to LstDistributedComponent.
            return codesysCompInfo ?? new ComponentInfo(compDescId: codesysComp.General.ID, compVersion: codesysComp.General.Version,
                                            productKey: codesysComp.Package_InstallCheck.PackageID,
                                            toolVersion: codesysComp.Package_InstallCheck.Version,
                                            collFileHashIdPath: null, compName: compName,
                                            compDescription: compDescription, compType: ComponentType.CodesysPackageComponent);
        }

        private IComponentInfo GetSetupComponentInfo(InstallerDB.SetupComponent setUpComp)
        {
            IComponentInfo compInfo = null;

            string destinationFolder = string.Empty;
            Dictionary<string, string> collFileHashIdPath = new Dictionary<string, string>();
            Guid distributedCompId = Guid.Empty; Version distributedCompVersion = null;
            Guid setupDescGuid = Guid.Empty; Version setupVersion = null;

            var compName = Utilities.ComponentDescUtil.GetLocalizedName(setUpComp);
            var compDescription = Utilities.ComponentDescUtil.GetLocalizedDescription(setUpComp);

            // Key-file paths are resolved as in ProcessSetupComponent, and a missing or unexpanded
            // folder is additionally logged without stopping. The map is built even when an
            // existing record is returned below, in which case it is discarded.
            if (setUpComp.Setup_InstallCheck.KeyFiles != null)
            {
                foreach (InstallerDB.KeyFile IndividualKeyFile in setUpComp.Setup_InstallCheck.KeyFiles)
                {
                    if (string.IsNullOrEmpty(IndividualKeyFile.DestinationInstallerProductKey))
                    {
                        destinationFolder = IndividualKeyFile.DestinationFolder;
                        if (destinationFolder.Contains("%"))
                        {
                            if (!Environment.Is64BitOperatingSystem)
                            {
                                destinationFolder = Environment.ExpandEnvironmentVariables(destinationFolder);
                                destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                                // A percent sign left after expansion means a variable was not
                                // defined. The path is logged but still used.
                                if (string.IsNullOrEmpty(destinationFolder) || destinationFolder.Contains("%") || !Directory.Exists(destinationFolder))
                                {
                                    Log.Detailed.LogErrorWithoutException("Directory " + destinationFolder + " does not exist in 32 bit PC's for checking key file install check for component " + compName + " ver " + setUpComp.General.Version);

                                }
                            }
                            else
                            {
                                string destFolderInString = string.Empty;
                                int indexOfPercentageSign = IndividualKeyFile.DestinationFolder.LastIndexOf("%");
                                string keyFilePath = IndividualKeyFile.DestinationFolder.Substring(0, indexOfPercentageSign + 1);

                                if (string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                                || string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                                || string.Equals(keyFilePath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    destFolderInString = IndividualKeyFile.DestinationFolder.Substring(0, indexOfPercentageSign) + "(x86)%" + IndividualKeyFile.DestinationFolder.Substring(indexOfPercentageSign + 1, (IndividualKeyFile.DestinationFolder.Length) - indexOfPercentageSign - 1);
                                }
                                else
                                {
                                    destFolderInString = IndividualKeyFile.DestinationFolder;
                                }
                                destinationFolder = Environment.ExpandEnvironmentVariables(destFolderInString);
                                destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(destinationFolder) || destinationFolder.Contains("%") || !Directory.Exists(destinationFolder))
                                {
                                    Log.Detailed.LogErrorWithoutException("Directory " + destinationFolder + " does not exist in 64 bit PC's for checking key file install check for component " + compName + " ver " + setUpComp.General.Version + " ");

                                }
                            }

                        }
                        destinationFolder = Path.Combine(destinationFolder, IndividualKeyFile.Name);
                    }
                    else
                    {
                        char[] trimCharacters = new char[] { '.', '\\' };


                        // Unlike ProcessSetupComponent, this does not keep the resolved product
                        // key, so a newly built record has no option name.
                        string exactDirPath = InstallerUtilities.GetInstallationFolderPath(InstallerUtilities.GetResolvedProductKey(IndividualKeyFile.DestinationInstallerProductKey));

                        destinationFolder = Directory.Exists(exactDirPath) && !string.IsNullOrEmpty(exactDirPath) ? Path.Combine(exactDirPath, IndividualKeyFile.DestinationFolder.TrimStart(trimCharacters), IndividualKeyFile.Name) : Path.Combine(IndividualKeyFile.DestinationFolder, IndividualKeyFile.Name);

                    }

                    // A duplicate or null hash key throws from Add, and nothing in this method
                    // catches it.
                    collFileHashIdPath.Add(IndividualKeyFile.HashKey, destinationFolder);
                }
            }
            if (LstDistributedComponent != null)
            {
                // Matches by parsed GUID and Version, the same way as GetCodesysCompInfo.
                Guid.TryParse(setUpComp.General.ID, out setupDescGuid);
                Version.TryParse(setUpComp.General.Version, out setupVersion);
                compInfo = LstDistributedComponent.FirstOrDefault(
                     compObj => Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == setupDescGuid
                     && Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == setupVersion);
            }

            // A new record carries the key-file map but no registry entries or option name, and it
            // is not added to LstDistributedComponent.
            if (compInfo == null)
            {
                IComponentInfo matchCompInfo = (setUpComp.Setup_InstallCheck.Tool != null)
                   ? new ComponentInfo(
                                                       compDescId: setUpComp.General.ID,
                                                       compVersion: setUpComp.General.Version,
                                                       productKey: setUpComp.Setup_InstallCheck.Tool.ProductKey,
                                                       toolVersion: setUpComp.Setup_InstallCheck.Tool.Version,
                                                       collFileHashIdPath: collFileHashIdPath,
                                                       compName: compName,
                                                       compDescription: compDescription,
                                                       compType: ComponentType.SetUpComponent)
                   : new ComponentInfo(
                                                       compDescId: setUpComp.General.ID,
                                                       compVersion: setUpComp.General.Version,
                                                       productKey: string.Empty,
                                                       toolVersion: string.Empty,
                                                       collFileHashIdPath: collFileHashIdPath,
                                                       compName: compName,
                                                       compDescription: compDescription,
                                                       compType: ComponentType.SetUpComponent);
                return matchCompInfo;
            }
            return compInfo;
        }
        private IComponentInfo GetFileComponentInfo(InstallerDB.FileListComponent fileListComp)
        {
            IComponentInfo filelistCompInfo = null;
            if (LstDistributedComponent != null)
            {
                // Matches by parsed GUID and Version as in GetCodesysCompInfo; here the out
                // variables of the lambda are its own locals.
                Guid componentDescGuid;
                Version componentDescVersion;
                Guid.TryParse(fileListComp.General.ID, out componentDescGuid);
                Version.TryParse(fileListComp.General.Version, out componentDescVersion);
                filelistCompInfo = LstDistributedComponent.FirstOrDefault(x =>
                {
                    Guid distributedCompGuid;
                    Version distributedCompVersion;
                    return Guid.TryParse(x.CompDescId, out distributedCompGuid) && distributedCompGuid == componentDescGuid
                        && Version.TryParse(x.CompVersion, out distributedCompVersion) && distributedCompVersion == componentDescVersion;
                });
            }
            // A new record is built from the element and is not added to the list.
            if (filelistCompInfo == null)
            {
                filelistCompInfo = new FileListComponentInfo(fileListComp);

            }
            return filelistCompInfo;
        }
        private void GetDistributedCompOptionName()
        {
            // ToList takes a snapshot, so changing option names inside the loop does not disturb
            // the enumeration. Each record with a null or empty option name copies the first
            // non-empty option name from a record with the same CompDescId; when there is none,
            // null becomes empty.
            foreach (IComponentInfo compInfo in LstDistributedComponent.ToList().FindAll(compInfo => compInfo.CompOptionName == string.Empty || compInfo.CompOptionName == null))
            {
                // CompDescId is compared as a plain string, unlike the parsed GUID comparisons
                // elsewhere, so IDs that differ only in case or braces do not share option names.
                var completeCompInfo = LstDistributedComponent.ToList().FirstOrDefault(compObj => compObj.CompDescId == compInfo.CompDescId && !string.IsNullOrEmpty(compObj.CompOptionName));
                var multipleCompInfos = LstDistributedComponent.ToList().FindAll(compObj => compObj.CompDescId == compInfo.CompDescId);
                compInfo.CompOptionName = completeCompInfo != null ? completeCompInfo.CompOptionName : string.Empty;
            }
        }
        #endregion
    }
}
