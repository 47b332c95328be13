/*
 * Reads a product description XML file into an object model and turns its three component kinds
 * (CODESYS package, setup and file-list) into IComponentInfo objects that carry the paths and keys
 * used for install checks. The constructor runs the loading steps in a fixed order, and every
 * later query reads the shared LstDistributedComponent list those steps fill. AB version entries
 * in the model are matched against that list by GUID plus a version-range or exact version-string
 * test, giving a component list per AB version. Other methods resolve '$'-marked name, description
 * and option texts through string tables, and reuse an already loaded component when one with the
 * same id and version exists.
 */
namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    #region Namespace and assembies apart from DAB.Platform
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Serialization;
    using System.IO;

    //For DAB
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;

    #endregion

    /// <summary>
    /// Central class which holds the complete object model of ABVersionCheck xml file
    /// It exposes the data to other classes in VersionChecker classes
    /// </summary>
    public class ABDescriptionDocument
    {
        #region private members

        /// <summary>
        /// The path given to the constructor. Besides being deserialized, it is the base that
        /// GetProductDescription uses to resolve file-type descriptions against the directory that
        /// holds it.
        /// </summary>
        string abDescXml =  string.Empty ;
        /// <summary>
        /// Construction order matters: the product model must be deserialized before distributed
        /// components are built from it. Installer data is matched against those components next.
        /// Option names are filled in last, because they exist only after LoadDRenviLiaData has
        /// set them.
        /// </summary>
        public ABDescriptionDocument(string abDescXmlFile)
        {
            // Stored first because GetProductDescription, which is called while the distributed
            // components are built, reads this field.
            abDescXml = abDescXmlFile;
            this.LoadDABDescriptionDocument(abDescXml);
            this.LoadDistributedComponents();
            this.LoadDRenviLiaData();
            // Runs after LoadDRenviLiaData so that components with an empty option name can
            // borrow one from another entry that has the same CompDescId.
            GetDistributedCompOptionName();
        }

        #endregion private members

        #region public properties

        /// <summary>
        /// OM for the data in product.xml under setup folder
        /// where all the info about AB is stored in structured format
        /// </summary>
        public Product ProductXmlObj
        {
            get;
            // Assigned only by LoadDABDescriptionDocument; every load step and query after it
            // reads from this model.
            private set;
        }
        
        /// <summary>
        /// A generic list of distributed components which holds Automation Builder information present in product.xml
        /// </summary>
        public IList<IComponentInfo> LstDistributedComponent
        {
            get;
            // Rebuilt from an empty list by LoadDistributedComponents. The objects in it are the
            // same instances that LstDABVersionCompInfo and the query methods hand out, so a
            // change to one of them, such as CompOptionName, shows everywhere.
            private set;
        }

        /// <summary>
        /// A generic list which holds installer information present in product.xml
        /// </summary>
        public IList<AutomationBuilderProduct> LstDABVersionCompInfo
        {
            get;
            // Assigned by LoadDRenviLiaData during construction. GetInstallerDataMatchedInDistComp
            // builds a similar list on demand but never stores it here.
            private set;
        }
        #endregion public properties

        #region public methods

        /// <summary>
        /// Gets the Distributed Component information matching to the one present in the product.xml
        /// </summary>
        /// <returns>list of matched Automation Builder objects in installer.xml and product.xml</returns>
        public IList<AutomationBuilderProduct> GetInstallerDataMatchedInDistComp()
        {
            // Builds one AutomationBuilderProduct per AB version entry, in model order. For each
            // installer-data entry it takes only the first distributed component with the same
            // GUID whose version passes IsComponentVersionRangeMatched or
            // CheckIfVersionStringsEqual, so each entry adds at most one component. Unlike
            // LoadDRenviLiaData, option names are not touched.
            IList<AutomationBuilderProduct> lstABVersionComp = new List<AutomationBuilderProduct>();
            IList<IComponentInfo> matchedInstallerDataCompLst = null;
            this.ProductXmlObj.AutomationBuilderVersions.ToList().ForEach(abVersionObj =>
                {
                    // A fresh list per AB version, because the variable is declared outside the
                    // lambda; reusing one list would merge the components of all versions into
                    // every product.
                    matchedInstallerDataCompLst = new List<IComponentInfo>();
                    abVersionObj.InstallerData.ToList().ForEach(installerCompObj =>
                        {
                            // new Guid throws FormatException when either id is not a GUID string,
                            // so one malformed id stops the whole call. Comparing Guid values
                            // rather than strings makes the match ignore letter case and brace or
                            // dash formatting.
                            IComponentInfo installerMatchedDist = this.LstDistributedComponent.ToList().FirstOrDefault(distCompObj => (new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.IsComponentVersionRangeMatched(installerCompObj.Version, distCompObj.CompVersion)) || (new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion, installerCompObj.Version)));
                            if (installerMatchedDist != null)
                            {
                                matchedInstallerDataCompLst.Add(installerMatchedDist);
                            }
                        });

                    // Versions with no matching installer data still produce a product, with an
                    // empty component list.
                    lstABVersionComp.Add(new AutomationBuilderProduct(abVersionObj.ProductName, abVersionObj.Version, abVersionObj.Description, matchedInstallerDataCompLst));
                });

            return lstABVersionComp;
        }

        /// <summary>
        /// Gets the Compatible component of distributed component with DriveApplicationBuilder.
        /// <paramref name="version">The distributed component version.</paramref>
        /// </summary>
        /// <returns> list of component objects</returns>
        public IList<IComponentInfo> GetCompatibleCompOfDriveApplicationBuilder(string version)
        {
            // Collects, for every AB version entry whose version equals the given string, the
            // first distributed component that matches each of its compatible-component entries,
            // using the same GUID plus range-or-exact-version test as elsewhere. Nothing is
            // de-duplicated, so one component can appear twice when two entries lead to it; a
            // version with no entry yields an empty list.
            IList<IComponentInfo> lstCompatibleComp = new List<IComponentInfo>();

            foreach (AutomationBuilderVersion abVerObj in this.ProductXmlObj.AutomationBuilderVersions.ToList())
            {
                // The AB version itself is compared for plain equality with no range logic;
                // several entries with the same version all contribute.
                if (Equals(abVerObj.Version, version))
                {
                    // Entries without a compatible-components section are skipped instead of being
                    // dereferenced.
                    if (abVerObj.CompatibleComponentVersions != null)
                    {
                        abVerObj.CompatibleComponentVersions.ToList().ForEach(compatObj =>
                            {
                                IComponentInfo compatibleDistributedComp = this.LstDistributedComponent.ToList().FirstOrDefault(distCompObj => (new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.IsComponentVersionRangeMatched(compatObj.Version, distCompObj.CompVersion)) || (new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion,compatObj.Version)));
                                if (compatibleDistributedComp != null)
                                {
                                    lstCompatibleComp.Add(compatibleDistributedComp);
                                }
                            });
                    }
                }
            }
            return lstCompatibleComp;
        }

        /// <summary>
        /// Returns one ComponentXmlObject per distributed component that matches the id and
        /// version, pairing the component's type with its node from the model. Both arguments must
        /// be non-empty, which is checked before any lookup. An id that is not a GUID makes new
        /// Guid throw. When nothing matches, the result is an empty list, not null.
        /// </summary>
        internal IList<IComponentXmlObject> GetComponentXmlObject(string id, string version)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(id));
            ErrorBase.Require(!string.IsNullOrEmpty(version));
            IList<IComponentXmlObject> listCompXmlObj = new List<IComponentXmlObject>();
            // A new ComponentXmlObject is assigned for each match, so every added entry holds
            // the values of its own match.
            ComponentXmlObject compXmlObj = new ComponentXmlObject();
            // The condition admits a component by either range match or exact version string, so
            // one id can return several components, for example two loaded versions that both pass
            // the range test.
            LstDistributedComponent.ToList().FindAll(compInfoObj => (new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.IsComponentVersionRangeMatched(version, compInfoObj.CompVersion)) || (new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, version))).ToList().ForEach(disCompInfo =>
                {
                    compXmlObj = new ComponentXmlObject();
                    compXmlObj.CompType = disCompInfo.CompType;
                    // The XML node is looked up again by id and by exact version string. If none
                    // matches, CompXmlObject is left unset.
                    if (disCompInfo.CompType.Equals(ComponentType.CodesysPackageComponent))
                    {
                        CodesysPackageComponent codesysXmlObj = this.ProductXmlObj.Components.CodesysPackageComponent.FirstOrDefault(codesysObj => new Guid(codesysObj.General.ID) == new Guid(disCompInfo.CompDescId) && codesysObj.General.Version.Equals(disCompInfo.CompVersion));
                        if (codesysXmlObj != null)
                        {
                            compXmlObj.CompXmlObject = codesysXmlObj;
                        }
                    }
                    else if (disCompInfo.CompType.Equals(ComponentType.SetUpComponent))
                    {
                        SetupComponent setUpXmlObj = this.ProductXmlObj.Components.SetupComponent.FirstOrDefault(setUpObj =>  new Guid(setUpObj.General.ID) == new Guid(disCompInfo.CompDescId) && setUpObj.General.Version.Equals(disCompInfo.CompVersion));
                        if (setUpXmlObj != null)
                        {
                            compXmlObj.CompXmlObject = setUpXmlObj;
                        }
                    }
                    else if (disCompInfo.CompType.Equals(ComponentType.FileListComponent))
                    {
                        // Like the other two branches, this looks up by the matched component's
                        // id and version.
                        FileListComponent fileComponentObj = this.ProductXmlObj.Components.FileListComponent.FirstOrDefault(fileListObj => new Guid(fileListObj.General.ID) == new Guid(disCompInfo.CompDescId) && fileListObj.General.Version.Equals(disCompInfo.CompVersion));
                        if (fileComponentObj != null)
                        {
                            compXmlObj.CompXmlObject = fileComponentObj;
                        }
                    }
                    // Added even when no node was found or the type is none of the three, so the
                    // list length always equals the number of matched components.
                    listCompXmlObj.Add(compXmlObj);
                });

            return listCompXmlObj;
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Loads the complete document from abDesc to product xml object model <see cref="Product"/>
        /// <paramref name="ABDescXml"/> The raw installer data loaded from Installer.xml.
        /// </summary>
        /// <returns></returns>
        void LoadDABDescriptionDocument(string ABDescXml)
        {
            // The two trailing arguments are left null; the resulting model feeds every other load
            // step.
            this.ProductXmlObj = XmlSerialzeHelper.DeserializeFromXml<Product>(ABDescXml, null, null);
            ErrorBase.Require(this.ProductXmlObj != null, "Error in Deserializing AB Version Check document.");
        }

        /// <summary>
        ///Loads the list of Distribution components which holds Automation Builder information present in product.xml
        /// </summary>
        /// <returns> list of distributed component objects</returns>
        IList<IComponentInfo> LoadDistributedComponents()
        {
            Dictionary<string, Tuple<string, string>> collFileHashIdPath;
            // Starts from an empty list so the three blocks below append components in a fixed
            // order: CODESYS packages, then setup components, then file-list components. That
            // order decides which entry FirstOrDefault returns first in later lookups.
            this.LstDistributedComponent = new List<IComponentInfo>();
            // Shared by all lambdas below and overwritten for each component before it is used.
            string compName = string.Empty;
            string compDescription = string.Empty;
            ErrorBase.Require(this.ProductXmlObj != null, "Error in deserializing ABDesc xml");
            #region codesys_component
            // Each of the three collections may be absent from the XML; a missing one adds no
            // components.
            if (this.ProductXmlObj.Components.CodesysPackageComponent != null)
            {
                this.ProductXmlObj.Components.CodesysPackageComponent.ToList().ForEach(codesysComp =>
                    {
                        compName = GetProductName<CodesysPackageComponent>(codesysComp);
                        compDescription = GetProductDescription(codesysComp);
                        // CODESYS packages carry no key files, so the file map is null; the
                        // package id and version come from Package_InstallCheck, which must be
                        // present.
                        IComponentInfo compInfo = new ComponentInfo(codesysComp.General.ID, codesysComp.General.Version, codesysComp.Package_InstallCheck.PackageID, codesysComp.Package_InstallCheck.Version, null, compName, compDescription, ComponentType.CodesysPackageComponent);
                        this.LstDistributedComponent.Add(compInfo);
                    });
            }
            #endregion codesys_component

            #region setuptoolcomponent
            if (this.ProductXmlObj.Components.SetupComponent != null)
            {
                this.ProductXmlObj.Components.SetupComponent.ToList().ForEach(setupComp =>
                    {
                        // Ends up holding the product key of the last key file that names one, or
                        // stays empty; that single value is passed to ComponentInfo for the whole
                        // component.
                        string destinationInstallerProductKey = string.Empty;
                        try
                        {
                            // Reassigned per component, so no two ComponentInfo objects share a
                            // key-file map even though the variable is declared outside the
                            // lambda.
                            collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
                            compName = GetProductName<SetupComponent>(setupComp);
                            compDescription = GetProductDescription(setupComp);

                            #region creating collHashkeyFileLoc for SetUpComponent
                            // Key files are optional for setup components; without them the file
                            // map stays empty but the component is still added.
                            if (setupComp.Setup_InstallCheck.KeyFiles != null)
                            {
                                int destinationBackSlashIndex;
                                string fileLocation = string.Empty;
                                foreach (KeyFile keyFileObj in setupComp.Setup_InstallCheck.KeyFiles.ToList())
                                {
                                    // Key files without an installer product key take their folder
                                    // from DestinationFolder, expanding environment variables only
                                    // when it contains '%'.
                                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                                    {
                                        fileLocation = keyFileObj.DestinationFolder;
                                        if (fileLocation.Contains('%'))
                                        {
                                            // On a 32-bit OS variables are expanded as written.
                                            // The result is only logged when it is empty, still
                                            // contains '%' (an unknown variable stays unexpanded)
                                            // or is not an existing directory; the path is used
                                            // either way.
                                            if (!Environment.Is64BitOperatingSystem)
                                            {
                                                fileLocation = Environment.ExpandEnvironmentVariables(fileLocation);
                                                // Trim removes invalid path characters only at the
                                                // start and end of the string, not inside it.
                                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%") || !Directory.Exists(fileLocation))
                                                {
                                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setupComp.General.Version), TraceEventType.Error);
                                                }
                                            }
                                            else
                                            {
                                                string destPath = string.Empty;
                                                // The last '%' marks the end of the leading variable
                                                // when the folder starts with one. Example: for
                                                // "%ProgramFiles%\Vendor\Tool" the index is 13 and
                                                // the prefix taken next is "%ProgramFiles%".
                                                destinationBackSlashIndex = keyFileObj.DestinationFolder.LastIndexOf("%");
                                                string destinationFolder = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex + 1);
                                                // Only these three variables are redirected, and
                                                // only when the text up to the last '%' equals one
                                                // of them ignoring case; "%ProgramFiles%\%Sub%" has
                                                // a longer prefix and is expanded unchanged.
                                                if (string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                                    string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                                    string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    // Inserts "(x86)" before the closing '%':
                                                    // "%ProgramFiles%\Vendor\Tool" becomes
                                                    // "%ProgramFiles(x86)%\Vendor\Tool" and "%System%"
                                                    // becomes "%System(x86)%" before expansion.
                                                    destPath = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex) + "(x86)%" + keyFileObj.DestinationFolder.Substring(destinationBackSlashIndex + 1, keyFileObj.DestinationFolder.Length - destinationBackSlashIndex - 1);
                                                }
                                                else
                                                {
                                                    destPath = keyFileObj.DestinationFolder;
                                                }
                                                // Expanded and trimmed as in the 32-bit branch, and
                                                // likewise only logged, not rejected, when unusable.
                                                fileLocation = Environment.ExpandEnvironmentVariables(destPath);
                                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%") || !Directory.Exists(fileLocation))
                                                {
                                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setupComp.General.Version), TraceEventType.Error);
                                                }
                                            }
                                        }
                                        // A folder without '%' is used literally; in every case
                                        // the key file name is appended.
                                        fileLocation = Path.Combine(fileLocation, keyFileObj.Name);
                                    }
                                    else
                                    {
                                        // Key files tied to an installer product key are placed
                                        // under that product's installation folder. Example:
                                        // folder "C:\Inst" and DestinationFolder ".\bin" give
                                        // "C:\Inst\bin\tool.dll"; the leading '.' and '\' are
                                        // trimmed because a leading '\' would make Path.Combine
                                        // drop the installation folder. An empty or missing folder
                                        // falls back to DestinationFolder plus the name as
                                        // written.
                                        char[] charsToTrim = new char[] { '.', '\\' };
                                        destinationInstallerProductKey = keyFileObj.DestinationInstallerProductKey;
                                        string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(destinationInstallerProductKey);
                                        fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath) ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name) : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                                    }
                                    // Keyed by HashKey with the second tuple item left null. A
                                    // repeated HashKey within one component throws
                                    // ArgumentException, which the outer catch logs and rethrows.
                                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, null));
                                }
                            }

                            Dictionary<string, Tuple<string, string>> registryEntry = new Dictionary<string, Tuple<string, string>>();
                            // Registry checks are optional; each entry maps its key to a (value,
                            // type) pair.
                            if (setupComp.Setup_InstallCheck.RegistryEntry != null && setupComp.Setup_InstallCheck.RegistryEntry.Count() > 0)
                            {
                                foreach (KeyValue registryItem in setupComp.Setup_InstallCheck.RegistryEntry)
                                {
                                    try
                                    {
                                        // Add throws on a repeated registry key; the error is
                                        // logged with the component id, rethrown, and logged again
                                        // by the outer catch.
                                        registryEntry.Add(registryItem.Key, Tuple.Create<string, string>(registryItem.Value, registryItem.Type));
                                    }
                                    catch (Exception e)
                                    {
                                        ErrorBase.WriteToLog("Error while creating AB description for the componet: " + setupComp.General.ID);
                                        throw e;
                                    }
                                }

                            }
                            IComponentInfo compInfo;
                            // With a Tool element the component gets the tool's product key and
                            // version; without one both are empty strings. The file map, registry
                            // map and installer product key are passed on either way.
                            if (setupComp.Setup_InstallCheck.Tool != null)
                            {
                                compInfo = new ComponentInfo(setupComp.General.ID, setupComp.General.Version, setupComp.Setup_InstallCheck.Tool.ProductKey, setupComp.Setup_InstallCheck.Tool.Version, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent, registryEntry, destinationInstallerProductKey);
                            }
                            else
                            {
                                compInfo = new ComponentInfo(setupComp.General.ID, setupComp.General.Version, string.Empty, string.Empty, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent, registryEntry, destinationInstallerProductKey);
                            }

                            this.LstDistributedComponent.Add(compInfo);
                            #endregion creating collHashkeyFileLoc for SetUpComponent
                        }
                        catch (Exception e)
                        {
                            // Logs and rethrows, so a single failing setup component aborts the
                            // constructor.
                            ErrorBase.WriteToLog("Error while creating AB description for the componet: " + (setupComp.General != null ? setupComp.General.Name : "Unkown") + " and ID:" + setupComp.General.ID);
                            throw e;
                        }
                    });
            }
            #endregion setuptoolcomponent

            #region fileListComponent
            if (this.ProductXmlObj.Components.FileListComponent != null)
            {
                this.ProductXmlObj.Components.FileListComponent.ToList().ForEach(fileListComp =>
                    {
                        try
                        {
                            collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
                            compName = GetProductName<FileListComponent>(fileListComp);
                            compDescription = GetProductDescription(fileListComp);
                            string fileLocation = string.Empty;
                            // File-list components must provide KeyFiles; a null list raises an
                            // exception that the outer catch logs and rethrows.
                            fileListComp.File_InstallCheck.KeyFiles.ToList().ForEach(keyFileObj =>
                            {
                                // Unlike setup components, the folder is resolved through
                                // Utility.ResolveEnvironmentVariablesInString, with no 32/64-bit
                                // redirection, and assigned back to the key file's
                                // DestinationFolder before the path is built.
                                if (keyFileObj.DestinationFolder.Contains("%"))
                                {
                                    keyFileObj.DestinationFolder = Utility.ResolveEnvironmentVariablesInString(keyFileObj.DestinationFolder);
                                }
                                // A key file without a product key is combined with its folder as
                                // it now stands; one with a product key uses the installation
                                // folder with the same fallback as for setup components.
                                if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                                {
                                    fileLocation = Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                                }
                                else
                                {
                                    char[] charsToTrim = new char[] { '.', '\\' };
                                    string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                                    fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath) ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name) : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name) ;
                                }
                                Tuple<string, string> pathVersionTupple = new Tuple<string, string>(fileLocation, null);
                                try
                                {
                                    // The tuple's second item stays null here. A repeated HashKey
                                    // is logged with the component id in this catch and again by
                                    // the outer one before the exception leaves the constructor.
                                    collFileHashIdPath.Add(keyFileObj.HashKey, pathVersionTupple);
                                }
                                catch (Exception e)
                                {

                                    ErrorBase.WriteToLog("Error while creating AB description for the componet: " + fileListComp.General.ID);
                                    throw e;
                                }
                            });
                            // File-list components use the ComponentInfo overload without product
                            // key, tool version or registry data.
                            IComponentInfo compInfoObj = new ComponentInfo(fileListComp.General.ID, fileListComp.General.Version, collFileHashIdPath, compName, compDescription, ComponentType.FileListComponent);
                            this.LstDistributedComponent.Add(compInfoObj);
                        }
                        catch (Exception e)
                        {

                            ErrorBase.WriteToLog("Error while creating AB description for the componet: " + (fileListComp.General != null ? fileListComp.General.Name : "Unkown") + " and ID:" + fileListComp.General.ID);
                            throw e;
                        }

                    });
            }
            #endregion fileListComponent
            // The same list as LstDistributedComponent; the constructor ignores this return value.
            return this.LstDistributedComponent;
        }

        /// <summary>
        /// Loads the list of installer.xml data which is compatible to the distributed component information 
        /// present in product.xml
        /// </summary>
        /// <returns> list of matched AB version objects</returns>
        IList<AutomationBuilderProduct> LoadDRenviLiaData()
        {
            // For each AB version entry, collects every distributed component matching any of its
            // installer-data entries and transfers each entry's option name onto its first match.
            // The per-version lists become LstDABVersionCompInfo.
            IList<AutomationBuilderProduct> lstABVersionComp = new List<AutomationBuilderProduct>();
            List<IComponentInfo> lstRenviLiaDataComp = null;
            this.ProductXmlObj.AutomationBuilderVersions.ToList().ForEach(abVersionObj =>
                {
                    // A new list per AB version, since the variable lives outside the lambda;
                    // without it every product would share one list.
                    lstRenviLiaDataComp = new List<IComponentInfo>();
                    abVersionObj.InstallerData.ToList().ForEach(installerDataComp =>
                        {
                            // FindAll, unlike the public query methods, keeps every match, so one
                            // installer entry can add several components, for example two versions
                            // of one GUID that both pass the range test.
                            IList<IComponentInfo> matchedProductDistributedComp = LstDistributedComponent.ToList().FindAll(compInfoObj => (new Guid(compInfoObj.CompDescId) == new Guid(installerDataComp.ID) && VersionComparer.IsComponentVersionRangeMatched(installerDataComp.Version, compInfoObj.CompVersion)) || (new Guid(compInfoObj.CompDescId) == new Guid(installerDataComp.ID) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, installerDataComp.Version)));

                            if (matchedProductDistributedComp != null)
                            {
                                if (matchedProductDistributedComp.Count > 0)
                                {
                                    // Only the first match receives the option name; other matches
                                    // keep theirs until GetDistributedCompOptionName fills empty
                                    // ones. Because components are shared instances, a later entry
                                    // matching the same component overwrites a name set by an
                                    // earlier one, including with string.Empty.
                                    if (!string.IsNullOrEmpty(installerDataComp.OptionName))
                                    {
                                        // A '$' marks a string-table reference. Example: "$12$" is
                                        // trimmed of spaces and '$' to "12" and compared with each
                                        // string id formatted in the current UI culture.
                                        if (installerDataComp.OptionName.Contains('$'))
                                        {
                                            // Searches the document-level Strings table, not a
                                            // component's own Strings as GetProductName does; if
                                            // no id matches, strId is null and is still passed on.
                                            DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text strId = ProductXmlObj.Strings.ToList().Find(optionStr => optionStr.id.ToString(System.Globalization.CultureInfo.CurrentUICulture).Equals(installerDataComp.OptionName.Trim().Trim(new Char[] { '$' })));
                                            // The localized text is assigned back to the installer
                                            // entry's OptionName, and that text is what the
                                            // component receives.
                                            installerDataComp.OptionName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(strId);
                                        }
                                        matchedProductDistributedComp[0].CompOptionName = installerDataComp.OptionName;
                                    }
                                    else
                                    {
                                        matchedProductDistributedComp[0].CompOptionName = string.Empty;
                                    }
                                }
                                // Runs for empty results too, adding nothing; the added objects
                                // are the same instances held in LstDistributedComponent.
                                lstRenviLiaDataComp.AddRange(matchedProductDistributedComp);
                            }
                        });

                    // Product name, version and description are taken straight from the AB version
                    // entry; only the component list is computed.
                    lstABVersionComp.Add(new AutomationBuilderProduct(abVersionObj.ProductName, abVersionObj.Version, abVersionObj.Description, lstRenviLiaDataComp));
                });
            // Stored before returning; the constructor does not use the return value.
            LstDABVersionCompInfo = lstABVersionComp;
            return LstDABVersionCompInfo;
        }

        /// <summary>
        /// Finds or builds the IComponentInfo for a raw component node, dispatching on its exact
        /// runtime type. Any other type, including a subclass of the three, yields null, and a null
        /// argument throws at GetType.
        /// </summary>
        internal IComponentInfo GetComponentInfo<T>(T compObject) where T : class
        {
            IComponentInfo compInfoObj = null;
            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                CodesysPackageComponent codesysComp = compObject as CodesysPackageComponent;
                compInfoObj = GetCodesysCompInfo(codesysComp);
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                SetupComponent setupComp = compObject as SetupComponent;
                compInfoObj = GetSetupComponentInfo(setupComp);
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                FileListComponent fileListComp = compObject as FileListComponent;
                compInfoObj = GetFileComponentInfo(fileListComp);
            }
            return compInfoObj;
        }

        /// <summary>
        /// Returns the already loaded component with the same parsed GUID and Version, or a new
        /// ComponentInfo built as in LoadDistributedComponents when none exists. No version range
        /// is considered here.
        /// </summary>
        private IComponentInfo GetCodesysCompInfo(CodesysPackageComponent codesysComp)
        {
            IComponentInfo matchedCompInfo = null;
            Guid codesysDescGuid = Guid.Empty;
            Version codesysVersion = null;
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            string name = GetProductName<CodesysPackageComponent>(codesysComp);
            string description = GetProductDescription(codesysComp);
            if (this.LstDistributedComponent != null)
            {
                // TryParse leaves defaults instead of throwing on malformed input. A version that
                // fails to parse becomes null and then matches nothing, because the comparison
                // also requires the loaded component's version to parse.
                Guid.TryParse(codesysComp.General.ID, out codesysDescGuid);
                Version.TryParse(codesysComp.General.Version, out codesysVersion);
                // Versions compare as System.Version values, so "1.0" and "1.0.0" differ (Build is
                // -1 for the first and 0 for the second) while "01.2" equals "1.2". The out
                // variables declared above are overwritten on each test.
                matchedCompInfo = this.LstDistributedComponent.FirstOrDefault(compObj => Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == codesysDescGuid && Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == codesysVersion);
            }
            // A new object is made only when the list is null or holds no match, and it is not
            // added to the list.
            return matchedCompInfo ?? new ComponentInfo(codesysComp.General.ID, codesysComp.General.Version, codesysComp.Package_InstallCheck.PackageID, codesysComp.Package_InstallCheck.Version, null, name, description, ComponentType.CodesysPackageComponent);
        }

        /// <summary>
        /// Same lookup as GetCodesysCompInfo for setup components, but the key-file map is rebuilt
        /// first with the folder rules of LoadDistributedComponents; that map is used only when no
        /// loaded component matches.
        /// </summary>
        private IComponentInfo GetSetupComponentInfo(SetupComponent setUpComp)
        {
            IComponentInfo matchedCompInfo = null;
            string fileLocation = string.Empty;
            Dictionary<string, Tuple<string, string>> collCheckFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            Guid setupDescGuid = Guid.Empty;
            Version setupVersion = null;
            string name = GetProductName<SetupComponent>(setUpComp);
            string description = GetProductDescription(setUpComp);
            #region CreateCollHashKeyFileLoc
            if (setUpComp.Setup_InstallCheck.KeyFiles != null)
            {
                int destinationBackSlashIndex;
                foreach (KeyFile keyFileObj in setUpComp.Setup_InstallCheck.KeyFiles.ToList())
                {

                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                    {
                        fileLocation = keyFileObj.DestinationFolder;
                        if (fileLocation.Contains('%'))
                        {
                            if (!Environment.Is64BitOperatingSystem)
                            {
                                fileLocation = Environment.ExpandEnvironmentVariables(fileLocation);
                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%") || !Directory.Exists(fileLocation))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, name, setUpComp.General.Version), TraceEventType.Error);
                                }
                            }
                            else
                            {
                                string destPath = string.Empty;
                                destinationBackSlashIndex = keyFileObj.DestinationFolder.LastIndexOf("%");
                                string destinationFolder = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex + 1);
                                if (string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                    string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                    string.Equals(destinationFolder.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Same (x86) rewrite as at load time:
                                    // "%CommonProgramFiles%\Shared" becomes
                                    // "%CommonProgramFiles(x86)%\Shared" before expansion.
                                    destPath = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex) + "(x86)%" + keyFileObj.DestinationFolder.Substring(destinationBackSlashIndex + 1, keyFileObj.DestinationFolder.Length - destinationBackSlashIndex - 1);
                                }
                                else
                                {
                                    destPath = keyFileObj.DestinationFolder;
                                }
                                fileLocation = Environment.ExpandEnvironmentVariables(destPath);
                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%") || !Directory.Exists(fileLocation))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, name, setUpComp.General.Version), TraceEventType.Error);
                                }
                            }
                        }

                        fileLocation = Path.Combine(fileLocation, keyFileObj.Name);
                    }
                    else
                    {
                        char[] charsToTrim = new char[] { '.', '\\' };
                        string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                        // Installation-folder placement and fallback as at load time; ".\bin"
                        // under "C:\Inst" gives "C:\Inst\bin" plus the file name.
                        fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath) ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name) : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                    }
                    // Unlike LoadDistributedComponents, the second tuple item carries the key
                    // file's FileVersion. A repeated HashKey throws ArgumentException here without
                    // being logged.
                    collCheckFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, keyFileObj.FileVersion));
                }
            }
            #endregion CreateCollHashKeyFileLoc


            if (this.LstDistributedComponent != null)
            {
                Guid.TryParse(setUpComp.General.ID, out setupDescGuid);
                Version.TryParse(setUpComp.General.Version, out setupVersion);
                // Parsed GUID and Version equality as in GetCodesysCompInfo, so "2.1" and "2.1.0"
                // are different versions here.
                matchedCompInfo = this.LstDistributedComponent.FirstOrDefault(compObj => Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == setupDescGuid && Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == setupVersion);
            }
            // The fallback object is built without the registry map and installer product key
            // arguments that LoadDistributedComponents passes, and it is not added to the list.
            if (matchedCompInfo == null)
            {
                IComponentInfo setupCompInfo = null;
                if (setUpComp.Setup_InstallCheck.Tool != null)
                {
                    setupCompInfo = new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, setUpComp.Setup_InstallCheck.Tool.ProductKey, setUpComp.Setup_InstallCheck.Tool.Version, collCheckFileHashIdPath, name, description, ComponentType.SetUpComponent);
                }
                else
                {
                    setupCompInfo = new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, string.Empty, string.Empty, collCheckFileHashIdPath, name, description, ComponentType.SetUpComponent);
                }
                return setupCompInfo;
            }
            else
            {
                return matchedCompInfo;
            }
        }

        /// <summary>
        /// File-list counterpart: rebuilds the key-file map, then prefers a loaded component with
        /// the same parsed GUID and Version.
        /// </summary>
        private IComponentInfo GetFileComponentInfo(FileListComponent fileListComp)
        {
            string fileLocation = string.Empty;
            
            Dictionary<string, Tuple<string, string>> collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
            Guid componentDescGuid = Guid.Empty;
            Version componentDescVersion = null;
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            IComponentInfo matchedCompInfo = null;
            string name = GetProductName<FileListComponent>(fileListComp);
            string description = GetProductDescription(fileListComp);
            #region CreateCollHashKeyFileLoc
            // KeyFiles must be non-null here as well. Unlike the load path, folders are expanded
            // with the setup-style 32/64-bit logic instead of
            // Utility.ResolveEnvironmentVariablesInString, and the key file's DestinationFolder is
            // left unchanged.
            fileListComp.File_InstallCheck.KeyFiles.ToList().ForEach(keyFileObj =>
            {
                if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                {
                    string destinationFolder = keyFileObj.DestinationFolder;

                    if (destinationFolder.Contains('%'))
                    {
                        if (!Environment.Is64BitOperatingSystem)
                        {
                            destinationFolder = Environment.ExpandEnvironmentVariables(destinationFolder);
                            destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                            if (string.IsNullOrEmpty(destinationFolder) || destinationFolder.Contains("%") || !Directory.Exists(destinationFolder))
                            {
                                ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", destinationFolder, name, fileListComp.General.Version), TraceEventType.Error);
                            }
                        }
                        else
                        {
                            string destPath = string.Empty;
                            int destinationBackSlashIndex = keyFileObj.DestinationFolder.LastIndexOf("%");
                            // Prefix up to the last '%'; for "%ProgramFiles%\Vendor" it is
                            // "%ProgramFiles%", while "%AppData%\Vendor" yields a prefix that
                            // matches none of the three.
                            string destinationFolderPath = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex + 1);
                            if (string.Equals(destinationFolderPath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                string.Equals(destinationFolderPath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase) ||
                                string.Equals(destinationFolderPath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // "%ProgramFiles%\Vendor" becomes "%ProgramFiles(x86)%\Vendor"
                                // before expansion on a 64-bit OS.
                                destPath = keyFileObj.DestinationFolder.Substring(0, destinationBackSlashIndex) + "(x86)%" + keyFileObj.DestinationFolder.Substring(destinationBackSlashIndex + 1, keyFileObj.DestinationFolder.Length - destinationBackSlashIndex - 1);
                            }
                            else
                            {
                                destPath = keyFileObj.DestinationFolder;
                            }
                            destinationFolder = Environment.ExpandEnvironmentVariables(destPath);
                            destinationFolder = destinationFolder.Trim(Path.GetInvalidPathChars());
                            if (string.IsNullOrEmpty(destinationFolder) || destinationFolder.Contains("%") || !Directory.Exists(destinationFolder))
                            {
                                ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", destinationFolder, name, fileListComp.General.Version), TraceEventType.Error);
                            }
                        }
                    }

                    // Path.Combine is used here with two arguments and inserts the separator
                    // itself, as in the setup-component variant.
                    fileLocation = Path.Combine(destinationFolder, keyFileObj.Name);
                }
                else
                {
                    char[] charsToTrim = new char[] { '.', '\\' };
                    string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                    // Installation-folder placement with the same trimming and fallback as for
                    // setup components.
                    fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath) ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name) : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                }
                // The second tuple item is null, as at load time; a repeated HashKey throws from
                // Add inside ForEach.
                collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, null));
            });
            #endregion CreateCollHashKeyFileLoc

            if (this.LstDistributedComponent != null)
            {
                Guid.TryParse(fileListComp.General.ID, out componentDescGuid);
                Version.TryParse(fileListComp.General.Version, out componentDescVersion);
                matchedCompInfo = this.LstDistributedComponent.FirstOrDefault(componentObj => Guid.TryParse(componentObj.CompDescId, out distributedCompId) && distributedCompId == componentDescGuid && Version.TryParse(componentObj.CompVersion, out distributedCompVersion) && distributedCompVersion == componentDescVersion);
            }

            // As in the other two lookups, the fallback object is not added to
            // LstDistributedComponent.
            return matchedCompInfo ?? new ComponentInfo(fileListComp.General.ID, fileListComp.General.Version, collFileHashIdPath, name, description, ComponentType.FileListComponent);
        }

        /// <summary>
        /// Extracts current product name from distributed component
        /// <paramref name="compObject"/> codesys,setup and filelist components
        /// </summary>
        /// <returns> product name</returns>
        static string GetProductName<T>(T compObject) where T : class
        {
            // Reads General.Name and the component's own Strings for the three known types; any
            // other type returns the empty string. A name containing '$' is a string id: "$7" is
            // trimmed to "7" and looked up by id in the current UI culture. Static, unlike
            // GetProductDescription, because it needs no instance state.
            string compName = string.Empty;
            IList<DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text> strIdArray = new List<DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text>();
            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                CodesysPackageComponent codesysComp = compObject as CodesysPackageComponent;
                compName = codesysComp.General.Name;
                strIdArray = codesysComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                SetupComponent setupComp = compObject as SetupComponent;
                compName = setupComp.General.Name;
                strIdArray = setupComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                FileListComponent fileListComp = compObject as FileListComponent;
                compName = fileListComp.General.Name;
                strIdArray = fileListComp.Strings.ToList();
            }
            // Null or empty names are returned unchanged, so a null General.Name yields null, not
            // string.Empty.
            if (string.IsNullOrEmpty(compName))
            {
                return compName;
            }

            if (compName.Contains('$'))
            {
                // If no id matches, strId is null and the result depends entirely on
                // GetLocalizedStringFromPkgDescXml.
                DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text strId = strIdArray.ToList().Find(compNameStr => compNameStr.id.ToString(System.Globalization.CultureInfo.CurrentUICulture).Equals(compName.Trim().Trim(new Char[] { '$' })));
                compName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(strId);
            }
            if (!string.IsNullOrEmpty(compName))
            {
                // Trim applies to literal names too: " Tool " becomes "Tool".
                return compName.Trim();
            }
            return compName;
        }

        /// <summary>
        /// Extracts current product description from distributed component
        /// <paramref name="compObject"/> codesys,setup and filelist components
        /// </summary>
        /// <returns> product name or description</returns>
        string GetProductDescription<T>(T compObject) where T : class
        {
            // Same resolution as GetProductName, applied to General.Description, with one more
            // step for '$' references whose localized text is classified as a file reference.
            string compDescription = string.Empty;
            IList<DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text> strIdArray = new List<DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text>();
            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                CodesysPackageComponent codesysComp = compObject as CodesysPackageComponent;
                compDescription = codesysComp.General.Description;
                strIdArray = codesysComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                SetupComponent setupComp = compObject as SetupComponent;
                compDescription = setupComp.General.Description;
                strIdArray = setupComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                FileListComponent fileListComp = compObject as FileListComponent;
                compDescription = fileListComp.General.Description;
                strIdArray = fileListComp.Strings.ToList();
            }
            // A null description is returned as null.
            if (string.IsNullOrEmpty(compDescription))
            {
                return compDescription;
            }

            // Only '$' references can be turned into paths; literal descriptions are never
            // converted.
            if (compDescription.Contains('$'))
            {
                DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.Text strId = strIdArray.ToList().Find(optionStr => optionStr.id.ToString(System.Globalization.CultureInfo.CurrentUICulture).Equals(compDescription.Trim().Trim(new Char[] { '$' })));
                compDescription = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(strId);
                // CheckDescriptionStringType receives both the text and abDescXml; only the File
                // result changes anything.
                if (InstallMgrModelHelper.CheckDescriptionStringType(compDescription, this.abDescXml) == DescriptionStringType.File)
                {
                    // Resolved against the folder holding the description document. Example:
                    // abDescXml "C:\Setup\product.xml" and text "docs\readme.rtf" give
                    // "C:\Setup\docs\readme.rtf"; GetFullPath also collapses ".." segments.
                    compDescription = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(abDescXml), compDescription));
                }
            }
            if (!string.IsNullOrEmpty(compDescription))
            {
                return compDescription.Trim();
            }

            return compDescription;
        }

        /// <summary>
        /// Gives every component with an empty or null option name the first non-empty name found
        /// on any component with the same CompDescId; components without such a donor get
        /// string.Empty, so afterwards no option name is null. Example: two versions of one GUID
        /// where only "2.0" received "Tools" from LoadDRenviLiaData; the "1.0" entry gets "Tools"
        /// as well.
        /// </summary>
        void GetDistributedCompOptionName()
        {
            // FindAll takes a snapshot first, so assignments made in the loop do not change which
            // items are visited.
            foreach (IComponentInfo item in LstDistributedComponent.ToList().FindAll(compInfo => compInfo.CompOptionName == string.Empty || compInfo.CompOptionName == null))
            {
                // CompDescId is compared as plain, case-sensitive strings here, unlike the Guid
                // comparisons elsewhere, so ids that differ only in letter case or braces do not
                // share option names.
                var matchedItem = LstDistributedComponent.ToList().FirstOrDefault(compInfo => (item.CompDescId == compInfo.CompDescId) && (!string.IsNullOrEmpty(compInfo.CompOptionName)));
                var duplicateListItem = LstDistributedComponent.ToList().FindAll(compInfo => (item.CompDescId == compInfo.CompDescId));
                item.CompOptionName = (matchedItem != null) ? matchedItem.CompOptionName : string.Empty;
            }
        }
        #endregion private methods
    }
}
