/*
 * Deserializes an Automation Builder description XML into a Product object and turns its CODESYS
 * package, setup and file-list components into ComponentInfo entries with key-file paths, registry
 * checks and localized names and descriptions. The constructor runs four steps in a fixed order:
 * deserialize, build LstDistributedComponent, map each Automation Builder version's installer data
 * onto those entries while setting option names, then copy option names between entries that share
 * an ID. The public and internal queries later read ProductXmlObj and LstDistributedComponent and
 * match entries by parsed GUID plus a VersionComparer range-or-equal test. Key-file folders that
 * contain environment variables are expanded against the running machine, and on 64-bit Windows
 * ProgramFiles-style variables are rewritten to their (x86) form first.
 */
namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

    using CodesysPackageComponent = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.CodesysPackageComponent;
    using SetupComponent = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.SetupComponent;
    using FileListComponent = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.FileListComponent;

    /// <summary>
    /// Class for executing Automation builder description handling operation
    /// </summary>
    public class ABDescriptionDocument
    {
        /// <summary>
        /// Gets Installer component object.
        /// </summary>
        public Product ProductXmlObj { get; private set; }

        /// <summary>
        /// Gets List of distributed components.
        /// </summary>
        public IList<IComponentInfo> LstDistributedComponent { get; private set; }

        /// <summary>
        /// Gets List of installed AB versions and their compoenets.
        /// </summary>
        public IList<AutomationBuilderProduct> LstDABVersionCompInfo { get; private set; }

        #region Fields

        /// <summary>
        /// The _ABDescription XML.
        /// </summary>
        private string abDescXml = string.Empty;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the ABDescriptionDocument class.
        /// </summary>
        /// <param name="abDescXmlFile">
        /// The ABDesc xml file.
        /// </param>
        public ABDescriptionDocument(string abDescXmlFile)
        {
            // The order of these calls matters. LoadDRenviLiaData matches against
            // LstDistributedComponent, so that list must be loaded first.
            // GetDistributedCompOptionName copies option names that LoadDRenviLiaData assigns,
            // so it must run last.
            this.abDescXml = abDescXmlFile;
            // ProductXmlObj must be set first because every later step reads it, and
            // LoadDistributedComponents checks it with ErrorBase.Require. The lists returned by
            // the two Load calls are discarded here; their results stay reachable through
            // LstDistributedComponent and LstDABVersionCompInfo.
            this.LoadDABDescriptionDocument(this.abDescXml);
            this.LoadDistributedComponents();
            this.LoadDRenviLiaData();
            this.GetDistributedCompOptionName();
        }

        #endregion

        #region Public method

        /// <summary>
        /// Based on Distributed components in AB Description xml validating installer
        /// components in Automation Builder. 
        /// </summary>
        /// <returns>
        /// Collection of Installer database component that is matching with AB description xml
        /// components
        /// </returns>
        public IList<AutomationBuilderProduct> GetInstallerDataMatchedInDistComp()
        {
            // Builds a fresh result on every call and stores nothing. Unlike LoadDRenviLiaData, it
            // keeps at most one distributed entry per installer-data item and leaves option names
            // alone.
            IList<AutomationBuilderProduct> lstABVersionComp = new List<AutomationBuilderProduct>();
            IList<IComponentInfo> matchedInstallerDataCompLst = null;

            this.ProductXmlObj.AutomationBuilderVersions.ToList().ForEach(
                abVersionObj =>
                    {
                        // A new list per Automation Builder version, so each
                        // AutomationBuilderProduct gets its own list even though the variable is
                        // shared by all iterations.
                        matchedInstallerDataCompLst = new List<IComponentInfo>();
                        abVersionObj.InstallerData.ToList().ForEach(
                        installerCompObj =>
                            {
                                // An entry matches when its CompDescId and the installer ID parse
                                // to the same GUID and VersionComparer accepts the version either
                                // as a range match or as equal strings; && binds tighter than ||,
                                // so the GUID test guards both halves. new Guid throws on text
                                // that is not a GUID, which ends the whole call. FirstOrDefault
                                // returns the first match in list order: codesys entries, then
                                // setup, then file list.
                                IComponentInfo matchedCompObj =
                                        this.LstDistributedComponent.ToList().FirstOrDefault(
                                            distCompObj =>
                                            new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID)
                                            && VersionComparer.IsComponentVersionRangeMatched(
                                                installerCompObj.Version, distCompObj.CompVersion)
                                            || new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID)
                                            && VersionComparer.CheckIfVersionStringsEqual(
                                                distCompObj.CompVersion, installerCompObj.Version));
                                // Installer items without a distributed counterpart are dropped,
                                // so a version can end up with an empty component list.
                                if (matchedCompObj != null)
                                {
                                    matchedInstallerDataCompLst.Add(matchedCompObj);
                                }
                            });

                        lstABVersionComp.Add(new AutomationBuilderProduct(
                                 abVersionObj.ProductName,
                                 abVersionObj.Version,
                                 abVersionObj.Description,
                                 matchedInstallerDataCompLst));
                    });
            return lstABVersionComp;
        }

        /// <summary>
        /// Method to Get List Of Compatible Components Of a given Version from AB Description Xml
        /// </summary>
        /// <param name="version">
        /// Version for which compatible components need to be retrieved.
        /// </param>
        /// <returns>
        /// List of components that are matching with AB description xml Compat Comp
        /// components
        /// </returns>
        public IList<IComponentInfo> GetCompatibleCompOfDriveApplicationBuilder(string version)
        {
            // Stays empty when no Automation Builder version has this exact version string or the
            // matching version has no compatible components.
            IList<IComponentInfo> lstCompatibleComp = new List<IComponentInfo>();

            this.ProductXmlObj.AutomationBuilderVersions.ToList().ForEach(abVerObj =>
                {
                    // Static Equals on two strings compares them exactly and case-sensitively, so
                    // '1.0' does not select '1.0.0'. If several version entries carry the same
                    // string, the compatible components of all of them are collected into the one
                    // list.
                    if (Equals(abVerObj.Version, version) && abVerObj.CompatibleComponentVersions != null)
                    {
                        abVerObj.CompatibleComponentVersions.ToList().ForEach(
                            (compatibleObj) =>
                                {
                                    // Uses the same GUID-plus-range-or-equal rule as the
                                    // installer-data matching. Only the first distributed entry
                                    // per compatible item is added, and an entry matched by two
                                    // items appears twice.
                                    var matchedCompObj = this.LstDistributedComponent.ToList().FirstOrDefault(
                                        distCompObj =>
                                        new Guid(distCompObj.CompDescId) == new Guid(compatibleObj.ID)
                                        && VersionComparer.IsComponentVersionRangeMatched(
                                            compatibleObj.Version, distCompObj.CompVersion)
                                        || new Guid(distCompObj.CompDescId) == new Guid(compatibleObj.ID)
                                        && VersionComparer.CheckIfVersionStringsEqual(
                                            distCompObj.CompVersion, compatibleObj.Version));
                                    if (matchedCompObj != null)
                                    {
                                        lstCompatibleComp.Add(matchedCompObj);
                                    }
                                });
                    }
                });

            return lstCompatibleComp;
        }

        internal IList<IComponentXmlObject> GetComponentXmlObject(string id, string version)
        {
            // Both arguments must be non-empty, checked with ErrorBase.Require; id must also parse
            // as a GUID in the filter below or new Guid throws.
            ErrorBase.Require(!string.IsNullOrEmpty(id));
            ErrorBase.Require(!string.IsNullOrEmpty(version));

            IComponentXmlObject compXmlObj = new ComponentXmlObject();
            IList<IComponentXmlObject> lstCompXmlObj = new List<IComponentXmlObject>();

            // Every distributed entry that matches id and version yields one ComponentXmlObject,
            // so one id can give several results when several component versions fall inside the
            // range.
            this.LstDistributedComponent.ToList().FindAll(compInfoObj =>
                new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.IsComponentVersionRangeMatched(version, compInfoObj.CompVersion)
                || new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, version))
                .ToList().ForEach(disCompInfo =>
                    {
                        compXmlObj = new ComponentXmlObject();
                        compXmlObj.CompType = disCompInfo.CompType;
                        // The type recorded when the entry was built selects which deserialized
                        // component list is searched for the matching XML element.
                        if (disCompInfo.CompType.Equals(ComponentType.CodesysPackageComponent))
                        {
                            // Here the version must equal General.Version as an exact ordinal
                            // string, not by range or by parsed Version, so '1.0' and '1.0.0' do
                            // not pair.
                            var codesysCompXmlObj = this.ProductXmlObj.Components.CodesysPackageComponent.FirstOrDefault(
                                codesysObj => new Guid(codesysObj.General.ID) == new Guid(disCompInfo.CompDescId) && codesysObj.General.Version.Equals(disCompInfo.CompVersion));
                            if (codesysCompXmlObj != null)
                            {
                                compXmlObj.CompXmlObject = codesysCompXmlObj;
                            }
                        }
                        else if (disCompInfo.CompType.Equals(ComponentType.SetUpComponent))
                        {
                            var setUpCompXmlObj = this.ProductXmlObj.Components.SetupComponent.FirstOrDefault(
                                setUpObj => new Guid(setUpObj.General.ID) == new Guid(disCompInfo.CompDescId) && setUpObj.General.Version.Equals(disCompInfo.CompVersion));
                            if (setUpCompXmlObj != null)
                            {
                                compXmlObj.CompXmlObject = setUpCompXmlObj;
                            }
                        }
                        else if (disCompInfo.CompType.Equals(ComponentType.FileListComponent))
                        {
                            var flistXmlObj = this.ProductXmlObj.Components.FileListComponent.FirstOrDefault(
                                                    fileListObj => new Guid(fileListObj.General.ID) == new Guid(disCompInfo.CompDescId) && fileListObj.General.Version.Equals(disCompInfo.CompVersion));
                            if (flistXmlObj != null)
                            {
                                compXmlObj.CompXmlObject = flistXmlObj;
                            }
                        }

                        // The object is added even when no XML element was found; it then has only
                        // CompType set and CompXmlObject left at its default.
                        lstCompXmlObj.Add(compXmlObj);
                    });

            return lstCompXmlObj;
        }

        #endregion

        /// <summary>
        /// Method loads document.
        /// </summary>
        /// <param name="ABDescXml">
        /// AB Description document
        /// </param>
        private void LoadDABDescriptionDocument(string ABDescXml)
        {
            // The argument is handed to XmlSerialzeHelper.DeserializeFromXml and is later passed
            // to Path.GetDirectoryName in GetProductDescription, so it is used as a file path.
            this.ProductXmlObj = XmlSerialzeHelper.DeserializeFromXml<Product>(ABDescXml);
            ErrorBase.Require(this.ProductXmlObj != null, "Error in Deserializing AB Version Check document.");
        }

        /// <summary>
        /// Load distributed components in Automation Builder description document.
        /// </summary>
        /// <returns>Component list of affected components in Automation builder.</returns>
        private IList<IComponentInfo> LoadDistributedComponents()
        {
            // Reassigned for each setup and file-list component; the lambdas capture this one
            // variable, while each ComponentInfo receives the dictionary instance created for its
            // own component.
            Dictionary<string, Tuple<string, string>> collFileHashIdPath;

            // Rebuilt from scratch on each call. Entries are appended codesys first, then setup,
            // then file list, and that order decides which match FirstOrDefault returns in the
            // lookup methods.
            this.LstDistributedComponent = new List<IComponentInfo>();
            string compName = string.Empty;
            string compDescription = string.Empty;

            ErrorBase.Require(this.ProductXmlObj != null, "Error in deserializing ABDesc xml");

            // Codesys entries get a null key-file dictionary; their install check is the package
            // ID and package version taken from Package_InstallCheck.
            if (this.ProductXmlObj.Components.CodesysPackageComponent != null)
            {
                this.ProductXmlObj.Components.CodesysPackageComponent.ToList().ForEach(
                codesysComp =>
                    {
                        compName = GetProductName(codesysComp);
                        compDescription = this.GetProductDescription(codesysComp);
                        var compInfoObj = new ComponentInfo(
                            codesysComp.General.ID, 
                            codesysComp.General.Version, 
                            codesysComp.Package_InstallCheck.PackageID, 
                            codesysComp.Package_InstallCheck.Version,
                            null,
                            compName,
                            compDescription,
                            ComponentType.CodesysPackageComponent);
                        this.LstDistributedComponent.Add(compInfoObj);
                    });
            }

            if (this.ProductXmlObj.Components.SetupComponent != null)
            {
                this.ProductXmlObj.Components.SetupComponent.ToList().ForEach(
                setupComp =>
                    {
                        // Assigned only by key files that name a product key, so the value passed
                        // to ComponentInfo is that of the last such key file, or empty when none
                        // names one.
                        string destinationInstallerProductKey = string.Empty;
                        try
                        {
                            collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
                            compName = GetProductName(setupComp);
                            compDescription = this.GetProductDescription(setupComp);

                            if (setupComp.Setup_InstallCheck.KeyFiles != null)
                            {
                                int index;
                                string fileLocation = string.Empty;
                                foreach (var keyFileObj in setupComp.Setup_InstallCheck.KeyFiles.ToList())
                                {
                                    // Without a product key the folder comes from
                                    // DestinationFolder, and environment variables are expanded
                                    // only when it contains '%'.
                                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                                    {
                                        fileLocation = keyFileObj.DestinationFolder;
                                        if (fileLocation.Contains("%"))
                                        {
                                            // On 32-bit Windows the variables are expanded as
                                            // written. ExpandEnvironmentVariables leaves unknown
                                            // variables untouched, so a '%' that remains
                                            // afterwards means the expansion failed.
                                            if (!Environment.Is64BitOperatingSystem)
                                            {
                                                fileLocation = Environment.ExpandEnvironmentVariables(fileLocation);
                                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                                // A failed expansion or a missing directory is only
                                                // logged; the path is still combined with the file
                                                // name and stored in the dictionary.
                                                if (string.IsNullOrEmpty(fileLocation)
                                                || fileLocation.Contains("%")
                                                || !Directory.Exists(fileLocation))
                                                {
                                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setupComp.General.Version), TraceEventType.Error);
                                                }
                                            }
                                            else
                                            {
                                              string programDir = string.Empty;
                                              index = keyFileObj.DestinationFolder.LastIndexOf("%");                                            
                                            string DestFromStartToLastIndex = keyFileObj.DestinationFolder.Substring(0, index + 1);
                                            // On 64-bit Windows a folder whose text up to and
                                            // including the last '%' is exactly %ProgramFiles%,
                                            // %CommonProgramFiles% or %System% (ignoring case)
                                            // gets '(x86)' inserted before that last '%'. Example:
                                            // in '%ProgramFiles%\Tool' the last '%' is at index
                                            // 13, the prefix '%ProgramFiles%' matches, and the
                                            // result is '%ProgramFiles(x86)%\Tool'. A folder such
                                            // as '%ProgramFiles%\%Sub%' has a longer prefix and is
                                            // expanded unchanged.
                                            if((string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) ||(string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) || (string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
                                            {
                                                programDir = keyFileObj.DestinationFolder.Substring(0, index) + @"(x86)%" + keyFileObj.DestinationFolder.Substring(index + 1, keyFileObj.DestinationFolder.Length - index - 1);
                                            }
                                            else
                                            {
                                                programDir = keyFileObj.DestinationFolder;
                                            }

                                                fileLocation = Environment.ExpandEnvironmentVariables(programDir);
                                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                                if (string.IsNullOrEmpty(fileLocation)
                                                || fileLocation.Contains("%")
                                                || !Directory.Exists(fileLocation))
                                                {
                                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setupComp.General.Version), TraceEventType.Error);
                                                }
                                            }
                                        }

                                        // Runs for expanded and unexpanded folders alike, so a
                                        // folder without '%' is combined with the file name
                                        // literally, including a relative folder.
                                        fileLocation = Path.Combine(fileLocation, keyFileObj.Name);
                                    }
                                    else
                                    {
                                       // With a product key the file is placed under that
                                       // product's installation folder. Leading '.' and '\'
                                       // characters are stripped from DestinationFolder so
                                       // Path.Combine treats it as relative: folder
                                       // 'C:\Prog\Tool', DestinationFolder '.\bin' and Name
                                       // 'x.dll' give 'C:\Prog\Tool\bin\x.dll'. If the folder is
                                       // empty or does not exist, DestinationFolder and Name are
                                       // combined unchanged.
                                       char[] charsToTrim = new char[] { '.', '\\' };
                                       destinationInstallerProductKey = keyFileObj.DestinationInstallerProductKey;
                            string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(destinationInstallerProductKey);
                                        fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath)
                                                       ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name)
                                                       : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                                    }

                                    // Keyed by HashKey, so Dictionary.Add throws on a duplicate
                                    // HashKey within one component, which the outer catch logs and
                                    // rethrows. The second tuple item is null here, whereas
                                    // GetSetupComponentInfo stores the key file's FileVersion.
                                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, null));
                                }
                            }

                            var regEntryCollection =
                                new Dictionary<string, Tuple<string, string>>();
                            // Registry checks map Key to the pair (Value, Type). A duplicate Key
                            // makes Add throw; that is logged here with the component ID,
                            // rethrown, and logged again by the outer catch with name and ID.
                            if ((setupComp.Setup_InstallCheck.RegistryEntry != null) && setupComp.Setup_InstallCheck.RegistryEntry.Count() > 0)
                            {
                                foreach(var registryItem in setupComp.Setup_InstallCheck.RegistryEntry)
                              {
                                try
                                {
                                     regEntryCollection.Add(
                                       registryItem.Key, Tuple.Create(registryItem.Value, registryItem.Type));
                          
                                     }
                                catch (Exception ex)
                                {
                                    ErrorBase.WriteToLog("Error while creating AB description for the componet: " + setupComp.General.ID);
                                    throw ex;
                                 }
                              }
                            }

                            IComponentInfo compInfoObj;
                            // Without a Tool element the product key and tool version are passed
                            // as empty strings; both forms carry the key files, the registry
                            // entries and the destination product key.
                            if (setupComp.Setup_InstallCheck.Tool != null)
                            {
                                compInfoObj = new ComponentInfo(
                                   setupComp.General.ID,
                                   setupComp.General.Version,
                                   setupComp.Setup_InstallCheck.Tool.ProductKey,
                                   setupComp.Setup_InstallCheck.Tool.Version,
                                   collFileHashIdPath,
                                   compName,
                                   compDescription,
                                   ComponentType.SetUpComponent,
                                   regEntryCollection,
                                   destinationInstallerProductKey);
                            }
                            else
                            {
                                compInfoObj = new ComponentInfo(
                                   setupComp.General.ID,
                                   setupComp.General.Version,
                                   string.Empty,
                                   string.Empty,
                                   collFileHashIdPath,
                                   compName,
                                   compDescription,
                                   ComponentType.SetUpComponent,
                                   regEntryCollection,
                                   destinationInstallerProductKey);
                            }

                            this.LstDistributedComponent.Add(compInfoObj);
                        }
                        catch (Exception ex)
                        {
                            // Every failure while building a setup entry is logged and rethrown,
                            // so it leaves ForEach and makes the constructor throw; the entries
                            // added before it are lost with the unfinished instance.
                            ErrorBase.WriteToLog("Error while creating AB description for the componet: " + ((setupComp.General != null) ? setupComp.General.Name : "Unkown") + " and ID:" + setupComp.General.ID);
                            throw ex;
                        }
                    });
            }

            if (this.ProductXmlObj.Components.FileListComponent != null)
            {
                this.ProductXmlObj.Components.FileListComponent.ToList().ForEach(
                                                fileListComp =>
                                                {
                                                    try
                                                    {
                                                        collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
                                                        compName = GetProductName(fileListComp);
                                                        compDescription = this.GetProductDescription(fileListComp);

                                                        string fileLocation = string.Empty;

                                                        fileListComp.File_InstallCheck.KeyFiles.ToList().ForEach(
                                                            keyFileObj =>
                                                            {
                                                                // The resolved folder is written back into the
                                                                // deserialized key file, so ProductXmlObj itself
                                                                // changes and GetFileComponentInfo later reads the
                                                                // resolved value. This path uses
                                                                // Utility.ResolveEnvironmentVariablesInString and
                                                                // applies no (x86) rewrite of its own.
                                                                if (keyFileObj.DestinationFolder.Contains("%"))
                                                                {
                                                                    keyFileObj.DestinationFolder = Utility.ResolveEnvironmentVariablesInString(keyFileObj.DestinationFolder);
                                                                }

                                                                if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                                                                {
                                                                    fileLocation = Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                                                                }
                                                                else
                                                                {
                                                                    // Same installation-folder rule as for setup key
                                                                    // files, applied to DestinationFolder after the '%'
                                                                    // resolution above.
                                                                    char[] charsToTrim = new char[] { '.', '\\' };
                                                                    string installationFolder = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                                                                    fileLocation = Directory.Exists(installationFolder) && !string.IsNullOrEmpty(installationFolder)
                                                                                   ? Path.Combine(installationFolder, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name)
                                                                                   : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                                                                }

                                                                try
                                                                {
                                                                    // A duplicate HashKey throws from Add; the inner
                                                                    // catch logs the ID and rethrows, and the outer
                                                                    // catch logs again before the exception leaves the
                                                                    // constructor.
                                                                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, null));
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    ErrorBase.WriteToLog("Error while creating AB description for the componet: " + fileListComp.General.ID);
                                                                    throw ex;
                                                                }
                                                            });

                                                        // File-list entries use the six-argument
                                                        // constructor, with no product key, tool version,
                                                        // registry entries or destination product key.
                                                        var compInfoObj = new ComponentInfo(
                                                            fileListComp.General.ID,
                                                            fileListComp.General.Version,
                                                            collFileHashIdPath,
                                                            compName,
                                                            compDescription,
                                                            ComponentType.FileListComponent);
                                                        this.LstDistributedComponent.Add(compInfoObj);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        ErrorBase.WriteToLog("Error while creating AB description for the componet: " + ((fileListComp.General != null) ? fileListComp.General.Name : "Unkown") + " and ID:" + fileListComp.General.ID);
                                                        throw ex;
                                                    }
                                                });
            }
            return this.LstDistributedComponent;
        }

        /// <summary>
        /// Load AB description document and Installer database compoents. Based on this method 
        /// creating list of IComponentXmlObject objects for Xmlelemnet of components defined
        /// in Installer Database xml files.
        /// </summary>
        /// <returns>Collection of IComponentXmlObject Objects.</returns>
        private IList<AutomationBuilderProduct> LoadDRenviLiaData()
        {
            // Fills LstDABVersionCompInfo and, along the way, sets CompOptionName on distributed
            // entries; GetDistributedCompOptionName depends on those names and must run
            // afterwards.
            IList<AutomationBuilderProduct> lstABVersionComp = new List<AutomationBuilderProduct>();
            List<IComponentInfo> lstRenviLiaDataComp = null;
            this.ProductXmlObj.AutomationBuilderVersions.ToList().ForEach(
            abVersionObj =>
                {
                    lstRenviLiaDataComp = new List<IComponentInfo>();
                    // Unlike GetInstallerDataMatchedInDistComp, FindAll keeps every matching
                    // distributed entry, so one installer item that covers a version range can add
                    // several entries to a version.
                    abVersionObj.InstallerData.ToList().ForEach(
                        installerDataComp =>
                        {
                          // Get the valid components of InstallerCompoents in Installer datbase XML files.
                                IList<IComponentInfo> compInfoLst =
                                    this.LstDistributedComponent.ToList().FindAll(compInfoObj =>
                                        new Guid(compInfoObj.CompDescId) == new Guid(installerDataComp.ID) && VersionComparer.IsComponentVersionRangeMatched(installerDataComp.Version, compInfoObj.CompVersion)
                                        || new Guid(compInfoObj.CompDescId) == new Guid(installerDataComp.ID) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, installerDataComp.Version));
                                if (compInfoLst != null)
                                {
                                    if (compInfoLst.Count > 0)
                                    {
                                    // Only the first matching entry receives the option name.
                                    // Entries are shared objects, so one reached from several
                                    // Automation Builder versions keeps the value of the last
                                    // assignment, and an installer item with no option name resets
                                    // it to empty.
                                    if (!string.IsNullOrEmpty(installerDataComp.OptionName))
                                    {
                                        // A name containing '$' is a key into the document-level
                                        // Strings: whitespace is trimmed, then '$' from both ends,
                                        // so ' $Opt1$ ' becomes 'Opt1', which is compared with
                                        // each Text id formatted in the current UI culture. The
                                        // localized result is written back into
                                        // installerDataComp.OptionName, so ProductXmlObj changes
                                        // too.
                                        if (installerDataComp.OptionName.Contains("$"))
                                        {
                                            // retrieve the localized string for the option as per the current culture
                                            Text currentCompOptionNameString = this.ProductXmlObj.Strings.ToList().Find(optionStr => optionStr.id.ToString(CultureInfo.CurrentUICulture).Equals(installerDataComp.OptionName.Trim().Trim(new[] { '$' })));
                                            installerDataComp.OptionName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(currentCompOptionNameString);
                                        }

                                        compInfoLst[0].CompOptionName = installerDataComp.OptionName;
                                    }
                                    else
                                    {
                                        compInfoLst[0].CompOptionName = string.Empty;
                                    }
                                }

                                    lstRenviLiaDataComp.AddRange(compInfoLst);
                                }
                        });
                    // Each version produces one product, even when none of its installer items
                    // matched a distributed entry.
                    lstABVersionComp.Add(new AutomationBuilderProduct(
                             abVersionObj.ProductName,
                             abVersionObj.Version,
                             abVersionObj.Description,
                             lstRenviLiaDataComp));
                });
        this.LstDABVersionCompInfo = lstABVersionComp;
        return this.LstDABVersionCompInfo;
        }

        /// <summary>
        /// Get component information based on the object data.
        /// </summary>
        /// <typeparam name="T">
        /// type of component.
        /// </typeparam>
        /// <param name="compObject">
        /// Component Object
        /// </param>
        /// <returns>
        /// component object.
        /// </returns>
        internal IComponentInfo GetComponentInfo<T>(T compObject) where T : class
        {
            // Dispatches on the exact runtime type, so a subclass or any other type falls through
            // and null is returned; a null argument throws from GetType.
            IComponentInfo compInfoObj = null;

            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                var codesysComp = compObject as CodesysPackageComponent;
                compInfoObj = this.GetCodesysCompInfo(codesysComp);
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                var setUpComp = compObject as SetupComponent;
                compInfoObj = this.GetSetupComponentInfo(setUpComp);
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                var flistComp = compObject as FileListComponent;
                compInfoObj = this.GetFileComponentInfo(flistComp);
            }

            return compInfoObj;
        }

        /// <summary>
        /// Get codesys package component information based on the object data.
        /// </summary>
        /// <param name="codesysComp">
        /// codesys component object.
        /// </param>
        /// <returns>
        /// Component information object.
        /// </returns>
        private IComponentInfo GetCodesysCompInfo(CodesysPackageComponent codesysComp)
        {
            // Reuses the entry already in LstDistributedComponent that has the same GUID and the
            // same System.Version; otherwise it builds a new entry the way
            // LoadDistributedComponents does, without adding it to the list.
            IComponentInfo compInfo = null;
            Guid codesysDescGuid = Guid.Empty;
            Version codesysVersion = null;
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            string compName = GetProductName(codesysComp);
            string compDescription = this.GetProductDescription(codesysComp);
            if (this.LstDistributedComponent != null)
            {
                // Parse failures are ignored. A version that does not parse leaves codesysVersion
                // null, and since the lambda only compares versions that did parse, no existing
                // entry matches. Version equality counts parts, so '1.0' and '1.0.0' differ (Build
                // -1 versus 0). GUIDs are compared after parsing, so case and braces do not
                // matter.
                Guid.TryParse(codesysComp.General.ID, out codesysDescGuid);
                Version.TryParse(codesysComp.General.Version, out codesysVersion);
                compInfo =
                    this.LstDistributedComponent.FirstOrDefault(
                        compObj =>
                        Guid.TryParse(compObj.CompDescId, out distributedCompId)
                        && distributedCompId == codesysDescGuid
                        && Version.TryParse(compObj.CompVersion, out distributedCompVersion)
                        && distributedCompVersion == codesysVersion);
            }

            return compInfo
                   ?? new ComponentInfo(
                          codesysComp.General.ID,
                          codesysComp.General.Version,
                          codesysComp.Package_InstallCheck.PackageID,
                          codesysComp.Package_InstallCheck.Version,
                          null,
                          compName,
                          compDescription,
                          ComponentType.CodesysPackageComponent);
        }

        /// <summary>
        /// Gets SetUp component information based on the object data.
        /// </summary>
        /// <param name="setUpComp">
        /// SetUp Component object.
        /// </param>
        /// <returns>
        /// Component information object.
        /// </returns>
        private IComponentInfo GetSetupComponentInfo(SetupComponent setUpComp)
        {
            IComponentInfo compInfo = null;
            int index;
            string fileLocation = string.Empty;
            var collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            Guid setupDescGuid = Guid.Empty;
            Version setupVersion = null;
            string compName = GetProductName(setUpComp);
            string compDescription = this.GetProductDescription(setUpComp);

            // Key-file paths are resolved with the same 32-bit, 64-bit (x86) and product-key rules
            // as in LoadDistributedComponents.
            if (setUpComp.Setup_InstallCheck.KeyFiles != null)
            {
                foreach (var keyFileObj in setUpComp.Setup_InstallCheck.KeyFiles.ToList())
                {
                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                    {
                        fileLocation = keyFileObj.DestinationFolder;
                        if (fileLocation.Contains("%"))
                        {
                            if (!Environment.Is64BitOperatingSystem)
                            {
                                fileLocation = Environment.ExpandEnvironmentVariables(fileLocation);
                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%")
                                    || !Directory.Exists(fileLocation))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setUpComp.General.Version), TraceEventType.Error);
                                }
                            }
                            else
                            {
                              string programDir;
                              index = keyFileObj.DestinationFolder.LastIndexOf("%");
                             
                            string DestFromStartToLastIndex = keyFileObj.DestinationFolder.Substring(0, index + 1);
                                if((string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) ||(string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) || (string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    programDir = keyFileObj.DestinationFolder.Substring(0, index) + @"(x86)%" +
                                                 keyFileObj.DestinationFolder.Substring(
                                                     index + 1, keyFileObj.DestinationFolder.Length - index - 1);
                                }
                                else
                                {
                                    programDir = keyFileObj.DestinationFolder;
                                }

                                fileLocation = Environment.ExpandEnvironmentVariables(programDir);
                                fileLocation = fileLocation.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(fileLocation) || fileLocation.Contains("%")
                                    || !Directory.Exists(fileLocation))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", fileLocation, compName, setUpComp.General.Version), TraceEventType.Error);
                                }
                            }
                        }

                        fileLocation = Path.Combine(fileLocation, keyFileObj.Name);
                    }
                    else
                    {
                       char[] charsToTrim = new char[] { '.', '\\' };
                       string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                        fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath)
                                       ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name)
                                       : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                    }

                    // Unlike the load path, the tuple keeps the key file's FileVersion as its
                    // second item. A duplicate HashKey throws from Add and is not caught in this
                    // method.
                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, keyFileObj.FileVersion));
                }
            }

            if (this.LstDistributedComponent != null)
            {
                // Same lookup as in GetCodesysCompInfo; the key-file dictionary above is built
                // either way and is dropped when an existing entry is found.
                Guid.TryParse(setUpComp.General.ID, out setupDescGuid);
                Version.TryParse(setUpComp.General.Version, out setupVersion);
                compInfo =
                    this.LstDistributedComponent.FirstOrDefault(
                        compObj =>
                        Guid.TryParse(compObj.CompDescId, out distributedCompId)
                        && distributedCompId == setupDescGuid
                        && Version.TryParse(compObj.CompVersion, out distributedCompVersion)
                        && distributedCompVersion == setupVersion);
            }

            if (compInfo == null)
            {
                // A newly built entry uses the eight-argument constructor, so it has no registry
                // entries or destination product key, and it is not added to
                // LstDistributedComponent.
                return setUpComp.Setup_InstallCheck.Tool != null ? new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, setUpComp.Setup_InstallCheck.Tool.ProductKey, setUpComp.Setup_InstallCheck.Tool.Version, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent) : new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, string.Empty, string.Empty, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent);
            }

            return compInfo;
        }

        /// <summary>
        /// Gets File List component information based on the object data.
        /// </summary>
        /// <param name="fileListComp">
        /// File List Component object.
        /// </param>
        /// <returns>
        /// Component information object.
        /// </returns>
        private IComponentInfo GetFileComponentInfo(FileListComponent fileListComp)
        {
            int lastIndex;

            string fileLocation = string.Empty;
            var collFileHashIdPath = new Dictionary<string, Tuple<string, string>>();
            Guid componentDescGuid = Guid.Empty;
            Version componentDescVersion = null;
            Guid distributedCompId = Guid.Empty;
            Version distributedCompVersion = null;
            IComponentInfo compInfo = null;
            string compName = GetProductName(fileListComp);
            string compDescription = this.GetProductDescription(fileListComp);
            // When the same key-file object went through LoadDistributedComponents, its
            // DestinationFolder already holds the value from
            // Utility.ResolveEnvironmentVariablesInString, and the '%' test below runs on that
            // value.
            fileListComp.File_InstallCheck.KeyFiles.ToList().ForEach(
                keyFileObj =>
                {
                    if (string.IsNullOrEmpty(keyFileObj.DestinationInstallerProductKey))
                    {
                        string filepath = keyFileObj.DestinationFolder;
                        if (filepath.Contains("%"))
                        {
                            if (!Environment.Is64BitOperatingSystem)
                            {
                                filepath = Environment.ExpandEnvironmentVariables(filepath);
                                filepath = filepath.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(filepath) || filepath.Contains("%")
                                        || !Directory.Exists(filepath))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 32 bit PC's for checking key file install check for component {1} ver {2} ", filepath, compName, fileListComp.General.Version), TraceEventType.Error);
                                }
                            }
                            else
                            {
                                string programFileDir = string.Empty;
                                 
                                 lastIndex= keyFileObj.DestinationFolder.LastIndexOf("%");
                                // Same (x86) rewrite as for setup key files: with lastIndex at the
                                // last '%', '%CommonProgramFiles%\Lib' becomes
                                // '%CommonProgramFiles(x86)%\Lib'.
                                string DestFromStartToLastIndex = keyFileObj.DestinationFolder.Substring(0, lastIndex + 1);
                                if((string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) ||(string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)) || (string.Equals(DestFromStartToLastIndex.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    programFileDir = keyFileObj.DestinationFolder.Substring(0, lastIndex) + @"(x86)%"
                                                     + keyFileObj.DestinationFolder.Substring(
                                                                                              lastIndex + 1,
                                                                                              keyFileObj.DestinationFolder.Length - lastIndex - 1);
                                }
                                else
                                {
                                    programFileDir = keyFileObj.DestinationFolder;
                                }

                                filepath = Environment.ExpandEnvironmentVariables(programFileDir);
                                filepath = filepath.Trim(Path.GetInvalidPathChars());
                                if (string.IsNullOrEmpty(filepath) || filepath.Contains("%")
                                        || !Directory.Exists(filepath))
                                {
                                    ErrorBase.WriteToLog(string.Format("Directory {0} does not exist in 64 bit PC's for checking key file install check for component {1} ver {2} ", filepath, compName, fileListComp.General.Version), TraceEventType.Error);
                                }
                            }
                        }

                        fileLocation = Path.Combine(filepath, keyFileObj.Name);
                    }
                    else
                    {
                       char[] charsToTrim = new char[] { '.', '\\' };
                       string destinationFolderPath = InstallerUtilities.GetInstallationFolderPath(keyFileObj.DestinationInstallerProductKey);
                        fileLocation = Directory.Exists(destinationFolderPath) && !string.IsNullOrEmpty(destinationFolderPath)
                                       ? Path.Combine(destinationFolderPath, keyFileObj.DestinationFolder.TrimStart(charsToTrim), keyFileObj.Name)
                                       : Path.Combine(keyFileObj.DestinationFolder, keyFileObj.Name);
                    }

                    // The second tuple item is null, as in the load path for file lists; a
                    // duplicate HashKey throws from Add.
                    collFileHashIdPath.Add(keyFileObj.HashKey, new Tuple<string, string>(fileLocation, null));
                });


            // Looked up by parsed GUID and System.Version as in GetCodesysCompInfo; when nothing
            // matches, a new entry carrying the key files built above is returned without being
            // stored.
            if (this.LstDistributedComponent != null)
            {
                Guid.TryParse(fileListComp.General.ID, out componentDescGuid);
                Version.TryParse(fileListComp.General.Version, out componentDescVersion);
                compInfo =
                    this.LstDistributedComponent.FirstOrDefault(
                        compObj =>
                        Guid.TryParse(compObj.CompDescId, out distributedCompId)
                        && distributedCompId == componentDescGuid
                        && Version.TryParse(compObj.CompVersion, out distributedCompVersion)
                        && distributedCompVersion == componentDescVersion);
            }

            return compInfo ?? new ComponentInfo(fileListComp.General.ID, fileListComp.General.Version, collFileHashIdPath, compName, compDescription, ComponentType.FileListComponent);
        }
        
        /// <summary>
        /// Gets Component Product name as per current culture.
        /// </summary>
        /// <typeparam name="T">
        /// Component type object.
        /// </typeparam>
        /// <param name="compObject">
        /// Component object.
        /// </param>
        /// <returns>
        /// return component product name.
        /// </returns>
        private static string GetProductName<T>(T compObject) where T : class
        {
            // Default name is empty string
            string compName = string.Empty;

            // get the list of name Strings of all the languages defined for an component
            IList<Text> compNameStrings = new List<Text>();

            // Exact type checks as in GetComponentInfo; for any other type the name stays empty
            // and is returned at once.
            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                var codesysComp = compObject as CodesysPackageComponent;
                compName = codesysComp.General.Name;
                compNameStrings = codesysComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                var setUpComp = compObject as SetupComponent;
                compName = setUpComp.General.Name;
                compNameStrings = setUpComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                var flistComp = compObject as FileListComponent;
                compName = flistComp.General.Name;
                compNameStrings = flistComp.Strings.ToList();
            }

            if (string.IsNullOrEmpty(compName))
            {
                // Default value
                return compName;
            }

            // A '$' marks a key into the component's own Strings, not the document-level ones;
            // trimming and then '$'-trimming turns '$Name1$' into 'Name1', which is compared with
            // each Text id formatted in the current UI culture.
            if (compName.Contains("$"))
            {
                // retrieve the localized string for the component name as per the current culture
                Text currentCompNameString = compNameStrings.ToList().Find(compNameStr => compNameStr.id.ToString(CultureInfo.CurrentUICulture).Equals(compName.Trim().Trim(new[] { '$' })));
                compName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(currentCompNameString);
            }

            // A null or empty result is returned as is; anything else is trimmed, which also
            // applies to names that had no '$'.
            if (!string.IsNullOrEmpty(compName))
            {
                return compName.Trim();
            }
            else
            {
                // Default component Name
                return compName;
            }
        }

        /// <summary>
        /// Gets Component product description as per current culture.
        /// </summary>
        /// <typeparam name="T">
        /// Component type object.
        /// </typeparam>
        /// <param name="compObject">
        /// Component object.
        /// </param>
        /// <returns>
        /// Component description.
        /// </returns>
        private string GetProductDescription<T>(T compObject) where T : class
        {
            // Default description is empty string
            string compDescription = string.Empty;

            // get the list of description Strings of all the languages defined for an component
            IList<Text> compDescriptionStrings = new List<Text>();

            // Same exact-type dispatch as GetProductName, reading General.Description and the
            // component's Strings.
            if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
            {
                var codesysComp = compObject as CodesysPackageComponent;
                compDescription = codesysComp.General.Description;
                compDescriptionStrings = codesysComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(SetupComponent)))
            {
                var setUpComp = compObject as SetupComponent;
                compDescription = setUpComp.General.Description;
                compDescriptionStrings = setUpComp.Strings.ToList();
            }
            else if (compObject.GetType().Equals(typeof(FileListComponent)))
            {
                var flistComp = compObject as FileListComponent;
                compDescription = flistComp.General.Description;
                compDescriptionStrings = flistComp.Strings.ToList();
            }

            if (string.IsNullOrEmpty(compDescription))
            {
                // default description
                return compDescription;
            }

            // Resolved from the component's Strings with the same key rule as names; only these
            // '$'-keyed descriptions are checked for a file reference.
            if (compDescription.Contains("$"))
            {
                // retrieve the localized string for the component description as per the current culture
                Text currentcompDescriptionString = compDescriptionStrings.ToList().Find(optionStr => optionStr.id.ToString(CultureInfo.CurrentUICulture).Equals(compDescription.Trim().Trim(new[] { '$' })));
                compDescription = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(currentcompDescriptionString);

                // A description that refers to a file is resolved relative to the description document
                if (InstallMgrModelHelper.CheckDescriptionStringType(compDescription, this.abDescXml) == DescriptionStringType.File)
                {
                    // With 'C:\Setup\ABDesc.xml' as the document and 'Docs\readme.txt' as the
                    // description, the result is 'C:\Setup\Docs\readme.txt'; GetFullPath also
                    // collapses '..' parts.
                    compDescription = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this.abDescXml), compDescription));
                }
            }

            if (!string.IsNullOrEmpty(compDescription))
            {
                return compDescription.Trim();
            }
            else
            {
                // default description
                return compDescription;
            }
        }

        /// <summary>
        /// Gets Component option name from db xml.
        /// </summary>
        private void GetDistributedCompOptionName()
        {
            // Iterates over a snapshot of the entries whose option name is null or empty; each
            // takes the option name of the first entry with the same CompDescId that has one.
            // Example: two entries for one ID at versions 1.0 and 1.1, where only 1.0 received
            // 'Opt' in LoadDRenviLiaData; afterwards 1.1 also holds 'Opt'.
            foreach (IComponentInfo compInfo in
                this.LstDistributedComponent.ToList()
                .FindAll(compInfo => (compInfo.CompOptionName == string.Empty || compInfo.CompOptionName == null)))
            {
                // CompDescId is compared as a plain string here, so IDs that differ only in case
                // or braces are not paired, unlike the parsed-GUID comparisons elsewhere. An entry
                // with no such partner gets string.Empty, so null names end up empty.
                var filteredComp = this.LstDistributedComponent.ToList().FirstOrDefault(
                    compInfoObj => compInfo.CompDescId == compInfoObj.CompDescId && !string.IsNullOrEmpty(compInfoObj.CompOptionName));
                compInfo.CompOptionName = (filteredComp != null ? filteredComp.CompOptionName : string.Empty);
            }
        }
    }
}
