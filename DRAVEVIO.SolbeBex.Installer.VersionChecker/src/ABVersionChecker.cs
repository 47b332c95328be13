using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Drive Application Builder Version Checker.
    /// </summary>
    public sealed class ABVersionChecker : IVersionChecker, IVersionChecker1
    {
        /// <summary>
        /// Static instance of the ABVersionChecker Class.
        /// </summary>
        private readonly static ABVersionChecker instance = new ABVersionChecker();

        /// <summary>
        /// Drive Application Builder Version Check Description Xml Obj.
        /// </summary>
        private ABDescriptionDocument abDescXml = null;

        /// <summary>
        /// Constructor of ABVersionChecker class.
        /// </summary>
        private ABVersionChecker()
        {
            // The singleton writes the log header once, at type initialisation, before any public
            // member can run.
            StartWritingToLogFile();
        }

        /// <summary>
        /// Gets the instance of the ABVersionChecker
        /// </summary>
        public static ABVersionChecker Instance
        {
            get
            {
                // One shared instance means one cached description document for all callers of
                // this process.
                return ABVersionChecker.instance;
            }
        }
       
        /// <summary>
        /// Get the Installed AutomationBuilder Version
        /// string format -"M.m.b"
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderVersion
        {
            get 
            {
                return RegistryUtility.GetValueFromLocalMachine("ProductVersion");
            }
        }

        /// <summary>
        /// Release label
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderReleaseLabel
        {
            get 
            {
                return RegistryUtility.GetValueFromLocalMachine("ReleaseLabel");
            }
        }

        /// <summary>
        /// Get the installed Drive Application Builder Version with Version and revision.
        /// "M.m.b.r"
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderVersionWithRevision
        {
            get
            {
                return GetABVersionWithRevision();
            }
        }

        /// <summary>
        /// Create the Component Info instance of normal components:ComponentTypeCapDesc
        /// </summary>
        /// <param name="compDescId">Component Description Id.</param>
        /// <param name="compDescVersion">Component Description Version</param>
        /// <param name="compInstallCheckId">Installation Check Id.</param>
        /// <param name="compInstallCheckVersion">Installation Check Version</param>
        /// <param name="compName">Component Name.</param>
        /// <param name="compDesc">Component Description.</param>
        /// <param name="typeOfComp">Type of Component</param>
        /// <returns></returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId,
                                                            string compInstallCheckVersion,  
                                                            string compName, string compDesc, ComponentType typeOfComp)
        {
            // Every id, version and name must be non-empty; the description text alone may be null
            // or empty.
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(compInstallCheckId));
            ErrorBase.Require(!string.IsNullOrEmpty(compInstallCheckVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(compName));
            ErrorBase.Require(typeOfComp != ComponentType.None, "Component Type is not specified.");

            // Passing null key files selects the install-check constructor, so KeyFileCollection
            // is null for these components.
            return new ComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, null, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// Create the Component Info instance of this components: ComponentTypeCollDesc
        /// </summary>
        /// <param name="compDescId">Component Description Id.</param>
        /// <param name="compDescVersion">Component Description Version</param>
        /// <param name="collKeyFiles">Key File Collection.</param>
        /// <param name="compName">Component Name.</param>
        /// <param name="compDesc">Component Description.</param>
        /// <param name="typeOfComp">Type of Component</param>
        /// <returns></returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion,Dictionary<string, Tuple<string, string>> collKeyFiles,
                                                           string compName, string compDesc, ComponentType typeOfComp)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            // An empty dictionary passes; only null is rejected.
            ErrorBase.Require(collKeyFiles != null);
            ErrorBase.Require(!string.IsNullOrEmpty(compName));
            ErrorBase.Require(typeOfComp != ComponentType.None, "Component Type is not specified.");

            return new ComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// To check if the component is installed or not
        /// </summary>
        /// <param name="compInfo">Component Info</param>
        /// <returns> Component result consists of status information </returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
        {
            ErrorBase.Require(compInfo != null);

            // The status comes from the checker the component was built with, not from this
            // singleton.
            ComponentInstalledStatus compStatus = compInfo.CompVersChecker.CheckIfComponentInstalled();
            
            return new ComponentResultData(compInfo, compStatus);
        }

        /// <summary>
        /// Method to Check if the Component with specifed version is installed or not.
        /// Based on the parameter exact value, method checks if the exact version is matched
        /// or returns a installed version which is matching the given component description version 
        /// </summary>
        /// <param name="compDescId">Component Description Id.</param>
        /// <param name="compDescVersion">Component Description Version </param>
        /// <param name="abVersionDescFile">Automation Builder Version Description File.</param>
        /// <param name="exact">Boolean value indicating if exact match is required or not</param>
        /// <returns>Returns the Component Info </returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact = false)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile));

            IComponentResult compInfoResult = null; ComponentInstalledStatus compInstallStatus;

            // The description file is parsed only on first use; later calls reuse it even when
            // given a different file path.
            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }            

            ErrorBase.Require(this.abDescXml != null);
            IList<IComponentInfo> lstComponents = this.abDescXml.LstDistributedComponent;
            ErrorBase.Require(lstComponents != null, "Error in finding the List of distributed components from Drive Application Builder Version Check xml.");

            //Get Required Component
            IComponentInfo matchedComp = lstComponents.FirstOrDefault(distCompInfoObj => (new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.IsComponentVersionRangeMatched(compDescVersion, distCompInfoObj.CompVersion))
                                                                                    || (new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.CheckIfVersionStringsEqual(distCompInfoObj.CompVersion, compDescVersion)));

            // With exact set, an unmatched version falls through and yields null instead of
            // searching other versions.
            if (matchedComp == null && !exact)
            {
                //Component which is not matched with a specifed version
                IList<IComponentInfo> lstMatchedCompObjs = lstComponents.ToList().FindAll(distCompMatchedIdObj => new Guid(distCompMatchedIdObj.CompDescId) == new Guid(compDescId));
                // FindAll never returns null, so this branch always runs and always returns here,
                // even with no entries for the id.
                if (lstMatchedCompObjs != null)
                {
                    lstMatchedCompObjs = lstMatchedCompObjs.OrderBy(anyComp => anyComp.CompVersion).ToList();

                    foreach (IComponentInfo lstMatchedComponent in lstMatchedCompObjs)
                    {
                        compInstallStatus = lstMatchedComponent.CompVersChecker.CheckIfComponentInstalled();
                        if (compInstallStatus == ComponentInstalledStatus.Installed || compInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                        {
                            matchedComp = lstMatchedComponent;
                            break;
                        }
                    }
                    
                    // The installed entry's version is compared with the requested one, turning it
                    // into Installed, Newer or Older.
                    compInstallStatus = matchedComp != null ? CheckIfRequiredCompInstalled(compDescVersion, matchedComp.CompVersion) : ComponentInstalledStatus.Unknown;
                    if (matchedComp == null)
                    {
                        // When nothing is installed, the first entry that reports NotInstalled is
                        // returned so the caller still gets component details.
                        matchedComp = lstMatchedCompObjs.FirstOrDefault(anyComp => anyComp.CompVersChecker.CheckIfComponentInstalled() == ComponentInstalledStatus.NotInstalled);
                        compInstallStatus = matchedComp != null ? ComponentInstalledStatus.NotInstalled : ComponentInstalledStatus.Unknown;
                    }

                    // Unknown produces a null result, never a result carrying Unknown; callers
                    // must check for null.
                    if (compInstallStatus != ComponentInstalledStatus.Unknown)
                    {
                        compInfoResult = new ComponentResultData(matchedComp, compInstallStatus);
                    }
                    return compInfoResult;
                }
            }

            // With exact set, or a direct match, the stored checker decides the status without
            // comparing versions.
            compInstallStatus = matchedComp != null ? matchedComp.CompVersChecker.CheckIfComponentInstalled() : ComponentInstalledStatus.Unknown;
            if (compInstallStatus != ComponentInstalledStatus.Unknown)
            {
                compInfoResult = new ComponentResultData(matchedComp, compInstallStatus);
            }
            return compInfoResult;
        }

        /// <summary>
        /// Method to Get the List of installed components in specified installation directory 
        /// </summary>
        /// <param name="abVersionDescFile">Drive Application Builder Version description file Location.</param>
        /// <returns></returns>
        IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
        {
            List<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();
            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get inconsistent components.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            foreach (IComponentInfo distCompInfoObj in this.abDescXml.LstDistributedComponent)
            {
                IComponentResult compInstallResObj = (this as IVersionChecker).CheckIfComponentInstalled(distCompInfoObj);
                // Only exact Installed counts here; Newer and Older installs are left out, unlike
                // the other listing methods.
                if (compInstallResObj.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                {
                    lstCompInstallData.Add(compInstallResObj.GetCompInstallData);
                }
            }

            return lstCompInstallData;
        }

        /// <summary>
        /// Get List of components which are inconsistent and AB product build and revision
        /// </summary>
        /// <param name="abVersionDescFile">Drive Application Builder Version Description File.</param>
        /// <returns> Returns the Collection of Inconsistent Components every component is represented a Key value pair Dictionary </returns>
        IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo)
        {
            IList<IInConsistentComponent> lstInconsistentComp = new List<IInConsistentComponent>();
            // The installed product version read from the registry must equal some product version
            // in the document, or Require fails below.
            string installedLatestABVersion = (this as IVersionChecker).GetDriveApplicationBuilderVersion;
            AutomationBuilderProduct matchedDABVerObj;

            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get inconsistent components.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            //Get the Drive Application Builder Version Info
            IList<AutomationBuilderProduct> lstAutomationBuilderVersionInfo = this.abDescXml.GetInstallerDataMatchedInDistComp();
            ErrorBase.Require(lstAutomationBuilderVersionInfo != null, "Installer Data Component's are not matched  under Distributed Component list");
            matchedDABVerObj = lstAutomationBuilderVersionInfo.FirstOrDefault(abVerObj => VersionComparer.CheckIfVersionStringsEqual(abVerObj.Version, installedLatestABVersion));
            ErrorBase.Require(matchedDABVerObj != null, "Drive Application Builder Version Details is not found in Version check description document.");
            ErrorBase.Require(matchedDABVerObj.Version != null, "version is null in Version check description document.");

            // Product components and compatible components are checked separately, so one
            // component listed in both can appear twice.
            matchedDABVerObj.LstABComponents.ToList().ForEach(abCompObj =>
            {
                IComponentResult compResObj = (this as IVersionChecker).CheckIfComponentInstalled(abCompObj);
                if (compResObj.CompInstallStatus != ComponentInstalledStatus.Installed)
                {
                    IInConsistentComponent inConsComp = new ComponentResultData(abCompObj, compResObj.CompInstallStatus);
                    lstInconsistentComp.Add(inConsComp);
                }
            });
            
            // A null compatible list is allowed and only skips this pass.
            IList<IComponentInfo> lstDABVerComp = this.abDescXml.GetCompatibleCompOfDriveApplicationBuilder(matchedDABVerObj.Version);
            if (lstDABVerComp != null)
            {            
                lstDABVerComp.ToList().ForEach(compatCompObj =>
                    {
                        IComponentResult compResObj = (this as IVersionChecker).CheckIfComponentInstalled(compatCompObj);
                        if (compResObj.CompInstallStatus != ComponentInstalledStatus.Installed)
                        {
                            IInConsistentComponent inConsComp = new ComponentResultData(compatCompObj, compResObj.CompInstallStatus);
                            lstInconsistentComp.Add(inConsComp);
                        }
                    });
            }
            // The out value is set only on success; a failed Require leaves it unassigned for the
            // caller.
            abProductInfo = matchedDABVerObj;

            return lstInconsistentComp;
        }

        /// <summary>
        /// Get the list of newest version of installed components from the Automation Builder Version 
        /// description file.
        /// </summary>
        /// <param name="abVersionDescFile">Drive Application Builder Version Description File.</param>
        /// <returns></returns>
        IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();
            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get Newest Components Version Installed.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }            

            ErrorBase.Require(this.abDescXml != null);
            IList<IComponentInfo> lstCompInfo = this.abDescXml.LstDistributedComponent;
            ErrorBase.Require(lstCompInfo != null, "Error in finding the List of distributed components from Drive Application Builder Version  Check document");

            lstCompInfo.ToList().ForEach(distCompInfoObj =>
                {
                    IComponentResult compInstallResObj = (this as IVersionChecker).CheckIfComponentInstalled(distCompInfoObj);
                    ErrorBase.Require(compInstallResObj != null, string.Format("Failed to check if the distributed component {0} is installed.", distCompInfoObj.CompName));
                    if (compInstallResObj.GetCompInstallData == null)
                    {
                        // This formatted message is discarded; a missing install data entry is
                        // skipped silently.
                        string.Format("Failed to get the installation information about distributed  component {0}", distCompInfoObj.CompName);
                    }
                    else
                    {
                        if (compInstallResObj.CompInstallStatus.Equals(ComponentInstalledStatus.Installed)
                        || compInstallResObj.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) || compInstallResObj.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            lstCompInstallData.Add(compInstallResObj.GetCompInstallData);
                        }
                    }
                });
            ErrorBase.Require(lstCompInstallData != null);

            // Entries are grouped by id and the highest CompInstalledProductVersion is kept. That
            // ordering follows the property's own type; if it is a string, "1.10" sorts below
            // "1.9".
            return lstCompInstallData.Where(CompInstld => CompInstld.CompDescId != null).GroupBy(compObj => compObj.CompDescId)
                .Select(sortedComp => sortedComp.OrderByDescending(highestVerObj => highestVerObj.CompInstalledProductVersion))
                .Select(firstHighestObj => firstHighestObj.First()).ToList();
        }

        /// <summary>
        /// Get the List of Latest Automation Builder Version Components installed.
        /// Latest Drive Application Builder Version : M.m.b.0.
        /// </summary>
        /// <param name="abVersionDescFile"></param>
        /// <returns></returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();
            string abVersion = (this as IVersionChecker).GetDriveApplicationBuilderVersion;

            //Check if Automation Builder description Document is out dated
            this.IsABDescriptionDocumentLatest(abVersionDescFile, abVersion);

            //Get all the components which are falling under drive application builder version
            IList<IComponentInfo> lstComponentsInGivenVersion = this.GetComponentsUnderABVersion(abVersion, abVersionDescFile);

            //Try to Get the Description Information again for the Higher Version if not found
            //Check if any of the distributed components are installed which have higher product version 
            //than the prodcut version specified in the AB Version checker xml document
            //Ex :
            //      Case: (OEMS 1.0.0.0 installed + Component Id = E16 => ver "1.3.2.35" and
            //                AB description document is having 1.1.0.1 and the description for E16 version 1.3.8.56 )
            //      Result = ComponentVersion5(1.3.8.56) Description found
            //      Case: (OEMS 1.0.0.0 installed + Component Id = E16 => ver "1.3.2.35" and
            //                AB description document is having 1.3.0.3 and the description  for E16 versions 
            //                1.3.2.35, 1.3.8.56) 
            //      Result = ComponentVersion4(1.3.2.35) Description found
            //      Case: (OEMS 1.0.0.0 installed + Component Id = E16 ="1.3.6.167" and
            //                AB description document is having * (No values entered) and the description  for E16 versions 
            //                1.3.2.35, 1.3.8.56) 
            //      Result = ComponentVersion5(1.3.8.56) Description found

            if (lstComponentsInGivenVersion == null)
            {
                System.Version ver = GetLatestInstalledVersionMatched(abVersionDescFile);
                // With no such version, abVersion becomes empty and the next call fails its
                // Require on it.
                abVersion = ver == null ? string.Empty : ver.ToString();
                lstComponentsInGivenVersion = this.GetComponentsUnderABVersion(abVersion, abVersionDescFile);
            }

            ErrorBase.Require(lstComponentsInGivenVersion != null, "Error in retrieving the installed components under AB version from AB description file.");

            foreach (IComponentInfo compInfo in lstComponentsInGivenVersion)
            {
                IComponentResult compResObj = (this as IVersionChecker).CheckIfComponentInstalled(compInfo);
                if (compResObj != null)
                {
                    if (compResObj.CompInstallStatus == ComponentInstalledStatus.Installed || compResObj.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compResObj.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        lstCompInstallData.Add(compResObj.GetCompInstallData);
                    }
                }
            }

            return lstCompInstallData;
        }

        /// <summary>
        /// Get the List of Installed Baseline Version Components
        /// Baseline Version : M.m.0.0
        /// </summary>
        /// <param name="abVersionDescFile">Drive Application Builder Version Description  File.</param>
        /// <returns>Returns the List of installed baseline version components.</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();
            System.Version baseLineVersion = GetLatestBaselineVersion(abVersionDescFile);
            // An unparsable installed version, or no baseline for its major.minor, yields an empty
            // list, not an error.
            if (baseLineVersion == null)
            {
                return lstCompInstallData;
            }

            //Get all the components which are falling under the baseline version
            IList<IComponentInfo> lstCompUnderBaseLineVer = this.GetComponentsUnderABVersion(baseLineVersion.ToString(), abVersionDescFile);
            ErrorBase.Require(lstCompUnderBaseLineVer != null, "Error in retrieving the installed components under baseline version from AB description file.");

            foreach (IComponentInfo compInfo in lstCompUnderBaseLineVer)
            {
                IComponentResult compResObj = (this as IVersionChecker).CheckIfComponentInstalled(compInfo);
                if (compResObj != null)
                {
                    if (compResObj.CompInstallStatus == ComponentInstalledStatus.Installed || compResObj.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compResObj.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        lstCompInstallData.Add(compResObj.GetCompInstallData);
                    }
                }
            }

            return lstCompInstallData;
        }

        /// <summary>
        /// Get the Drive Application Builder latest released version
        /// </summary>
        /// <param name="abVersionDescFile">Version Change description File.</param>
        /// <returns></returns>
        string IVersionChecker.GetDriveApplicationBuilderLatestReleasedVersion(string abVersionDescFile)
        {
            //"M.m.b.r"
            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            IList<System.Version> lstVersions = new List<System.Version>();
            System.Version verToParse = null;
            foreach (AutomationBuilderProduct abVersionCompInfoObj in this.abDescXml.LstDABVersionCompInfo)
            {
                System.Version.TryParse(abVersionCompInfoObj.Version, out verToParse);
                if (verToParse != null)
                {
                    lstVersions.Add(verToParse);
                }
            }

            // Entries whose version does not parse are skipped; if none parse, Max returns null
            // and ToString throws NullReferenceException.
            return lstVersions.Max().ToString();
        }

        /// <summary>
        /// Gets the Component xml deserialized class object
        /// </summary>
        /// <param name="id">Component Description Id</param>
        /// <param name="version">Component description version</param>
        /// <param name="abVersionDescFile">Component description document file</param>
        /// <returns>Returns the component description xml object</returns>
        IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(string id, string version, string abVersionDescFile)
        {
            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component description Object.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);                
            }

            ErrorBase.Require(this.abDescXml != null);
            return this.abDescXml.GetComponentXmlObject(id, version);
        }

        /// <summary>
        /// Method to change the log file path.
        /// </summary>
        /// <param name="logFilePath">log file path to update.</param>
        public void SetLogFileToPath(string logFilePath)
        {
            // A path whose folder does not exist is ignored silently and the old log path stays in
            // use.
            if (!string.IsNullOrEmpty(logFilePath))
            {
                if (Directory.Exists(Path.GetDirectoryName(logFilePath)))
                {
                    ErrorBase.logFilePath = logFilePath;
                    StartWritingToLogFile(logFilePath);
                }               
            }
        }

        /// <summary>
        /// Method to get Component Description
        /// </summary>
        /// <param name="compDescId">Component Description Id</param>
        /// <param name="abVersionDescFile">Drive Application Builder Version Description File</param>
        /// <returns></returns>
        public string GetComponentDescription(string compDescId, string abVersionDescFile)
        {
            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get component description.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            // The first entry with this id is returned whatever its version; a malformed id throws
            // FormatException.
            IComponentInfo matchedComp = this.abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) ==  new Guid(compDescId));

            if (matchedComp == null)
            {
                return string.Empty;
            }
            return matchedComp.ComponentDescription;
        }

        /// <summary>
        /// Method to get component name
        /// </summary>
        /// <param name="compDescId">Component Desciption  Id</param>
        /// <param name="abVersionDescFile">Drive Application Builder Version description file</param>
        /// <returns>Component Name</returns>
        public string GetComponentName(string compDescId, string abVersionDescFile)
        { 
            if (this.abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get component Name.");
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            IComponentInfo matchedComp = this.abDescXml.LstDistributedComponent.FirstOrDefault(distObj => new Guid(distObj.CompDescId) ==  new Guid(compDescId));

            if (matchedComp == null)
            {
                return string.Empty;
            }
            return matchedComp.CompName;
        }

        /// <summary>
        /// Get the collection of installed components of all versions ;Key - AB version, Value - Collection of installed components
        /// </summary>
        /// <param name="abVersionDescFile">ABDV File.</param>
        private IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> GetInstalledComponentCollOfAllABVersion(string abVersionDescFile)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description paremeter is null.");
            ErrorBase.Require(File.Exists(abVersionDescFile), "Drive Application Builder Version description file is not found.");

            IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> collAllInstComp = new Dictionary<AutomationBuilderProduct, IList<IComponentInstallData>>();
            IList<IComponentInstallData> lstCompInstallData = null;
            if(this.abDescXml == null)
            {
                //AB Description Document creation
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            ErrorBase.Require(this.abDescXml != null);
            //Get the Drive Application Builder Version Information
            IList<AutomationBuilderProduct> lstABVersionCompInfo = this.abDescXml.LstDABVersionCompInfo;
            ErrorBase.Require(lstABVersionCompInfo != null, "Error in finding the Installer Data of AB version in Drive Application Builder Version. Check AB Version xml document.");

            lstABVersionCompInfo.ToList().ForEach(abProductObj =>
            {
                if (abProductObj.LstABComponents != null)
                {
                    // A new list is made per product, but a product with null components is added
                    // with the previous product's list, or with null for the first one.
                    lstCompInstallData = new List<IComponentInstallData>();
                    abProductObj.LstABComponents.ToList().ForEach(abCompObj =>
                        {
                            IComponentResult compInstResObj = (this as IVersionChecker).CheckIfComponentInstalled(abCompObj);
                            if (compInstResObj.CompInstallStatus.Equals(ComponentInstalledStatus.Installed)
                            || compInstResObj.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled)
                            || compInstResObj.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                            {
                                lstCompInstallData.Add(compInstResObj.GetCompInstallData);
                            }
                        });
                }
                // Dictionary.Add throws if two products compare equal as keys.
                collAllInstComp.Add(abProductObj, lstCompInstallData);
            });
            return collAllInstComp;
        }

        /// <summary>
        /// Method to get the installed components from drive application builder version passed.
        /// </summary>
        /// <param name="abVersion">Drive Application Builder version</param>
        /// <param name="abVersionDescFile">Drive Application Builder Version description file</param>
        /// <returns>Returns the Element collection</returns>
        private IList<IComponentInfo> GetComponentsUnderABVersion(string abVersion, string abVersionDescFile)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(abVersion), "Drive Application Builder version is null.");
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description file is not found.");

            if (this.abDescXml == null)
            {               
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            ErrorBase.Require(this.abDescXml != null);
            //Get Automation Builder Versions Info            
            IList<AutomationBuilderProduct> lstProductObjs = this.abDescXml.GetInstallerDataMatchedInDistComp();
            ErrorBase.Require(lstProductObjs != null, "Installer Data Component's are not matched under Distributed Component list.");

            // Returns null rather than failing when no product matches, so callers can retry with
            // another version.
            AutomationBuilderProduct abVersionObj = lstProductObjs.FirstOrDefault(abProductObj => VersionComparer.CheckIfVersionStringsEqual(abProductObj.Version, abVersion));
            if (abVersionObj == null)
            {
                return null;
            }

            return abVersionObj.LstABComponents;            
        }

        #region Log File
        private void StartWritingToLogFile()
        {
            string logFile = ErrorBase.logFilePath;
            // At startup the header is written only when the log path is still the default
            // application log path; a custom path gets its header through SetLogFileToPath.
            if (!logFile.Equals(Utility.GetAppLogFilePathFromEnvSpecialFolderEnum()))
            {
                return;
            }

            StartWritingToLogFile(logFile);            
        }

        private void StartWritingToLogFile(string logFilePath)
        {            
            if (Utility.IsFileExists(logFilePath))
            {
                // The previous log is kept under a "_Backup" name and then removed, so each
                // session starts a fresh file.
                Utility.RenameExistingFile(logFilePath, Utility.GetFileNameWithoutExtension(logFilePath) + "_Backup", true);
                Utility.DeleteExistingFile(logFilePath);
            }
           
            ErrorBase.WriteToLog(new string('*', 100));
            ErrorBase.WriteToLog("Component Name: Version Checker Logs");
            ErrorBase.WriteToLog("Date of Event: " + DateTime.Now.ToString());
            ErrorBase.WriteToLog(new string('*', 100));
        }
        #endregion

        /// <summary>
        /// Check if the given component is exactly installed or not or the installed version is greater than 
        /// the specified version
        /// </summary>
        /// <param name="versionToBeChkd"></param>
        /// <param name="matchedCompVersion"></param>
        /// <param name="isVersionRangeProvided"></param>
        /// <param name="exact"></param>
        /// <returns></returns>
        private ComponentInstalledStatus CheckIfRequiredCompInstalled(string versionToBeChkd, string matchedCompVersion, bool isVersionRangeProvided = false, bool exact = false)
        {
            // The two comparers take their arguments in opposite order; here installed comes
            // first, so a positive result means the installed version is higher.
            int compareResult = isVersionRangeProvided ? VersionComparer.CompareVersionRangeResult(versionToBeChkd, matchedCompVersion) : VersionComparer.CompareVersionStrings(matchedCompVersion, versionToBeChkd);

            if (exact)
            {
                return compareResult == 0 ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
            }

            if (compareResult == 0)
            {
                return ComponentInstalledStatus.Installed;
            }
            else if (compareResult == -2)
            {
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

        /// <summary>
        /// Get the newest baseLine version, whose build and version both match with the latest
        /// product version installed.
        /// Ex: If Released versions are 1.0.0.0, 1.1.0.3, 1.1.0.9, 1.2.0.5 and 1.2.1.7
        /// 1.1.0.10-latest AB version installed - Result = 1.1.0.0
        /// 2.0.0.0-latest AB version installed. - Result = 2.0.0.0
        /// 3.0.0.0-latest version installed. - Result = Null
        /// </summary>
        /// <returns>Returns the baseLine version</returns>
        private System.Version GetLatestBaselineVersion(string abVersionDescFile)
        {
            string abVersion = (this as IVersionChecker).GetDriveApplicationBuilderVersion;
            System.Version installedVersion = null; System.Version.TryParse(abVersion, out installedVersion);
            if (installedVersion == null)
            {
                return null;
            }

            if (this.abDescXml == null)
            {                
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            ErrorBase.Require(this.abDescXml != null);

            System.Version verToParse = null;
            IList<System.Version> lstBaseLineVers = new List<System.Version>();
            foreach (AutomationBuilderProduct abVersionCompInfoObj in this.abDescXml.LstDABVersionCompInfo)
            {
                System.Version.TryParse(abVersionCompInfoObj.Version, out verToParse);
                if (verToParse != null && verToParse.Major == installedVersion.Major && verToParse.Minor == installedVersion.Minor && verToParse.Build == 0)
                {                    
                    lstBaseLineVers.Add(verToParse);
                }
            }

            return lstBaseLineVers.Max();
        }

        /// <summary>
        /// Get the version of versions installed to look in the xml file for the matching versions
        /// </summary>
        /// <returns>Returns the highest matching version found.</returns>
        private System.Version GetLatestInstalledVersionMatched(string abVersionDescFile)
        {
            string abVersion = (this as IVersionChecker).GetDriveApplicationBuilderVersion;
            System.Version installedVersion = null; System.Version.TryParse(abVersion, out installedVersion);
            if (installedVersion == null)
            {
                return null;
            }

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            ErrorBase.Require(this.abDescXml != null);

            System.Version verToParse = null;
            IList<System.Version> lstLatestVersions = new List<System.Version>();
            foreach (AutomationBuilderProduct abVersionCompInfoObj in this.abDescXml.LstDABVersionCompInfo)
            {
                System.Version.TryParse(abVersionCompInfoObj.Version, out verToParse);
                // Revision is ignored, so several releases of one build can match and the highest
                // is taken.
                if (verToParse != null && verToParse.Major == installedVersion.Major && verToParse.Minor == installedVersion.Minor && verToParse.Build == installedVersion.Build)
                {
                    lstLatestVersions.Add(verToParse);
                }
            }
            return lstLatestVersions.Max();
        }

        /// <summary>
        /// Checks if the Drive Application Builder description document is outdated
        /// </summary>
        /// <param name="abVersion">Drive Application Builder version.</param>
        private void IsABDescriptionDocumentLatest(string abVersionDescFile, string abVersion)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(abVersion), "Drive Application Builder version is null");
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description file is not found.");

            if (this.abDescXml == null)
            {
                this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            ErrorBase.Require(this.abDescXml != null);
            IList<AutomationBuilderProduct> lstDABVersions = this.abDescXml.GetInstallerDataMatchedInDistComp();
            // At least one product version in the document must be equal to or above the installed
            // version. A null list from the document throws NullReferenceException here instead of
            // failing the Require.
            ErrorBase.Require(lstDABVersions.ToList().FindAll(abProductObj => VersionComparer.CompareVersionStrings(abVersion, abProductObj.Version) <= 0).Count != 0, "The Drive Application Builder installed " +
                " version is greater than the versions found in AB version Description file. Please update the AB description file.");
           
        }

        /// <summary>
        /// Get the Drive Application Builder Version with Revision
        /// </summary>
        /// <returns>Returns the version with revision</returns>
        private string GetABVersionWithRevision()
        {
            //"M.m.b.r"
            string abVersion = (this as IVersionChecker).GetDriveApplicationBuilderVersion;
            string abRevision = RegistryUtility.GetValueFromLocalMachine("Build");
            System.Version version = null;
            // A missing or unparsable "Build" value leaves revision 0, e.g. 2.1.3 becomes 2.1.3.0.
            int revision = 0;
            System.Version.TryParse(abVersion, out version);
            int.TryParse(abRevision, out revision);

            if (version != null)
            {
                // A registry version with only two parts has Build -1, which is taken as 0 here.
                System.Version fullVer = new System.Version(version.Major, version.Minor, Math.Max(version.Build, 0), revision);
                return fullVer == null ? string.Empty : fullVer.ToString();
            }
            
            // An unparsable product version is returned as read, without a revision.
            return abVersion;
        }

        IList<IComponentInstallData> IVersionChecker1.GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
        {
            List<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();
            // Customer packages run first because they add their components to the shared
            // distributed list that later lookups read.
            IList<IComponentInstallData> lstCmpPackages = GetCustomerPackages(abVersionDescFile, customerPkgScope);
            IList<IComponentInstallData> lstExistingPackages = (this as IVersionChecker).GetInstalledComponentLst(abVersionDescFile);
            if(lstCmpPackages != null)
            {
                lstCompInstallData.AddRange(lstCmpPackages);
            }
            if(lstExistingPackages != null)
            {
                lstCompInstallData.AddRange(lstExistingPackages);
            }

            return lstCompInstallData;
        }

        private IList<IComponentInstallData> GetCustomerPackages(string abVersionDescFile, string customerPkgScope)
        {
            IList<IComponentInstallData> lstCompInstallData = null;
            IComponentInfo compInfo = null;
            try
            {
                if (!Utility.IsDirectoryExists(customerPkgScope))
                {
                    // A missing package folder returns null, not an empty list; the caller checks
                    // for null.
                    return null;
                }
                IEnumerable<string> compFiles = Directory.GetFiles(customerPkgScope, "*.ComponentDesc", SearchOption.AllDirectories).ToList();

                lstCompInstallData = new List<IComponentInstallData>();
                foreach (string comFile in compFiles)
                {
                    //Deserialize component
                    InstallerDB.CodesysPackageComponent cmpPkg = InstallerDB.XmlSerialzeHelper.DeserializeFromXml<InstallerDB.CodesysPackageComponent>(comFile, null, null);
                    // Every file is deserialized as all three package types, and the first type
                    // that gives a non-null result decides how it is looked up.
                    InstallerDB.SetupComponent installerPkg = InstallerDB.XmlSerialzeHelper.DeserializeFromXml<InstallerDB.SetupComponent>(comFile, null, null);
                    InstallerDB.FileListComponent fileListPkg = InstallerDB.XmlSerialzeHelper.DeserializeFromXml<InstallerDB.FileListComponent>(comFile, null, null);
                    if (abDescXml == null)
                    {
                        this.abDescXml = new ABDescriptionDocument(abVersionDescFile);
                    }

                    if (abDescXml != null)
                    {
                        compInfo = cmpPkg != null ? abDescXml.GetComponentInfo(cmpPkg) :
                                   installerPkg != null ? abDescXml.GetComponentInfo(installerPkg) :
                                   fileListPkg != null ? abDescXml.GetComponentInfo(fileListPkg) : null;
                    }

                    if(compInfo != null && !abDescXml.LstDistributedComponent.Any(distObj => new Guid(distObj.CompDescId) == new Guid(compInfo.CompDescId) && VersionComparer.CheckIfVersionStringsEqual(distObj.CompVersion, compInfo.CompVersion)))
                    {
                        // Found components not yet in the cached document list are added to it
                        // once.
                        abDescXml.LstDistributedComponent.Add(compInfo);
                    }
                    IComponentInstallData compInstData = compInfo != null ? GetInstallData(compInfo.CompDescId, compInfo.CompVersion, abVersionDescFile) : null;
                    if (compInstData != null)
                    {
                        lstCompInstallData.Add(compInstData);
                    }
                }

            }
            catch(Exception ex)
            {
                ErrorBase.WriteToLog("Error while getting customer installed packages. " + ex.Message);
            }
            return lstCompInstallData;
        }

        private IComponentInstallData GetInstallData(string id, string version, string abVersionDescFile)
        {
            IComponentInstallData compInstallData = null;
            // exact is false, so a different installed version of the same id is still reported.
            IComponentResult compResObj = (this as IVersionChecker).CheckIfComponentInstalled(id,version, abVersionDescFile, false);
            if (compResObj != null)
            {
                if (compResObj.CompInstallStatus == ComponentInstalledStatus.Installed || compResObj.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compResObj.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                {
                    compInstallData = compResObj.GetCompInstallData;
                }
            }
            return compInstallData;
        }
    }
}
