using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    /// <summary>
    /// This sealed class provides the public interface for version checker library.
    /// </summary>
    public sealed class ABVersionChecker : IVersionChecker,IVersionChecker1
    {
        #region Properties

        /// <summary>
        /// Gets the static singleton instance.
        /// </summary>
        public static ABVersionChecker Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets the Drive Application Builder version from the registry.
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderVersion
        {
            get { return RegistryUtility.GetValueFromLocalMachine("ProductVersion"); }
        }

        /// <summary>
        /// Gets the Drive Application Builder release label from the registry.
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderReleaseLabel
        {
            get { return RegistryUtility.GetValueFromLocalMachine("ReleaseLabel"); }
        }


        /// <summary>
        /// Gets the Drive Application Builder version from the registry with revision.
        /// </summary>
        string IVersionChecker.GetDriveApplicationBuilderVersionWithRevision
        {
            get { return GetABVersionWithRevision(); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates Component Info object of the provided component id, version and
        /// installer (based on windows) check id, installer check version, component
        /// name and component description.
        /// </summary>
        /// <param name="compDescId">Id of the component which has to be validated, e.g. "6FBBE4F7-BCD8-4a66-8FE8-9CA61542B7A6".</param>
        /// <param name="compDescVersion">Version of the component, e.g. "1.0.0.0".</param>
        /// <param name="compInstallCheckId">Installer check id, e.g. "{8ABCB16F-17B0-4491-8DA2-CF7E9D24EB6C}".</param>
        /// <param name="compInstallCheckVersion">Installer check version, e.g. "4.14.10.1".</param>
        /// <param name="compName">Component name.</param>
        /// <param name="compDesc">Component description.</param>
        /// <returns></returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion,
            string compInstallCheckId, string compInstallCheckVersion, string compName, string compDesc, ComponentType typeOfComp)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(compInstallCheckId));
            ErrorBase.Require(!string.IsNullOrEmpty(compInstallCheckVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(compName));
            ErrorBase.Require(!typeOfComp.Equals(ComponentType.unknown), "Component Type is not specified.");
            
            return new ComponentInfo(compDescId, compDescVersion, compInstallCheckId, compInstallCheckVersion, null, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// Creates Component Info object of the provided component key files and version, 
        /// component name and component description.
        /// </summary>
        /// <param name="compDescId">Id of the component which has to be validated, e.g. "6FBBE4F7-BCD8-4a66-8FE8-9CA61542B7A6".</param>
        /// <param name="compDescVersion">Version of the component, e.g. "1.0.0.0".</param>
        /// <param name="collKeyFiles">Collection of key file names along with its version as collection.</param>
        /// <param name="compName">Component name.</param>
        /// <param name="compDesc">Component description.</param>
        /// <returns></returns>
        IComponentInfo IVersionChecker.CreateComponentInfo(string compDescId, string compDescVersion,
            Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            ErrorBase.Require(collKeyFiles != null);
            ErrorBase.Require(!string.IsNullOrEmpty(compName));
            ErrorBase.Require(!typeOfComp.Equals(ComponentType.unknown), "Component Type is not specified.");
            return new ComponentInfo(compDescId, compDescVersion, collKeyFiles, compName, compDesc, typeOfComp);
        }

        /// <summary>
        /// Checks if the the specified component is installed or not.
        /// </summary>
        /// <param name="compInfo">Component version related info.</param>
        /// <returns>Returns component installation related information in ComponentResult object.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(IComponentInfo compInfo)
        {
            ErrorBase.Require(compInfo != null);            
            ComponentInstalledStatus compStatus = compInfo.CompVersChecker.CheckIfComponentInstalled();            
            return new ComponentResultData(compInfo, compStatus);
        }

        /// <summary>
        /// Checks if the the specified component is installed or not.
        /// </summary>
        /// <param name="compDescId">Id of the component which has to be validated, e.g. "6FBBE4F7-BCD8-4a66-8FE8-9CA61542B7A6".</param>
        /// <param name="compDescVersion">Version of the component, e.g. "1.0.0.0".</param>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder version xml file which contains the information of all the 
        /// distributed components.</param>
        /// <param name="exact">Strict true implies exact version is used; Strict false enables comparison based on version matching result. </param>
        /// <returns>Returns component installation related information in ComponentResult object.</returns>
        IComponentResult IVersionChecker.CheckIfComponentInstalled(string compDescId, string compDescVersion, string abVersionDescFile, bool exact = false)
        {            
            ErrorBase.Require(!string.IsNullOrEmpty(compDescId));
            ErrorBase.Require(!string.IsNullOrEmpty(compDescVersion));
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile));

            IComponentResult compResult = null;
            // The description document is cached in a field on the singleton. Once loaded, later
            // calls ignore the file path they are given, so a different path has no effect until
            // the instance is recreated.
            ABDescriptionDocument localCompInfoXml = abDescXml;
            if (localCompInfoXml == null)
            {
                localCompInfoXml = new ABDescriptionDocument(abVersionDescFile);
                abDescXml = localCompInfoXml;
            }

            ErrorBase.Require(abDescXml != null); 
            IList<IComponentInfo> lstDistComp = localCompInfoXml.LstDistributedComponent;
            ErrorBase.Require(lstDistComp != null, "Error in finding the List of distributed components from Drive Application Builder Version Check xml.");
            // A match needs the same GUID, compared as parsed Guid values so braces and letter
            // case do not matter, and either a range match of the requested version or an equal
            // version string. A malformed id on either side makes the Guid constructor throw.
            IComponentInfo compMatchedInfo = lstDistComp.FirstOrDefault(distCompInfoObj =>
                new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.IsComponentVersionRangeMatched(compDescVersion, distCompInfoObj.CompVersion) ||
                new Guid(distCompInfoObj.CompDescId) == new Guid(compDescId) && VersionComparer.CheckIfVersionStringsEqual(distCompInfoObj.CompVersion, compDescVersion));
            // Fallback is taken only when no direct match exists and exact is false. With exact
            // true, a missing match falls through to Unknown and the method returns null.
            if(compMatchedInfo == null && exact == false){
                //Check if the any compatible version of  matched component is installed when specified component with Exact Version is not present in Distributed component List in AB description File.
                IList<IComponentInfo> lstCompMatchedIdAnyVersion = lstDistComp.ToList().FindAll(distCompMatchedIdObj => new Guid(distCompMatchedIdObj.CompDescId) == new Guid(compDescId));                
                if (lstCompMatchedIdAnyVersion != null)
                {
                    lstCompMatchedIdAnyVersion = lstCompMatchedIdAnyVersion.OrderBy(anyComp => anyComp.CompVersion).ToList();
                    foreach (IComponentInfo compInfo in lstCompMatchedIdAnyVersion)
                    {
                        ComponentInstalledStatus installStatus = compInfo.CompVersChecker.CheckIfComponentInstalled();
                        if (installStatus.Equals(ComponentInstalledStatus.Installed) || installStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled)
                            || installStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                        {
                            compMatchedInfo = compInfo;
                            break;
                        }
                    }
                    ComponentInstalledStatus compInstallStatus = compMatchedInfo == null ? ComponentInstalledStatus.Unknown : CheckIfRequiredCompInstalled(compDescVersion, compMatchedInfo.CompVersion, isVersionRangeProvided:false, exact : false);
                                                          
                    if (compMatchedInfo == null)
                    {
                        //If no version of the component is installed, the first not installed version is taken as the one to be updated.
                        compMatchedInfo = lstCompMatchedIdAnyVersion.FirstOrDefault(anyComp => anyComp.CompVersChecker.CheckIfComponentInstalled().Equals(ComponentInstalledStatus.NotInstalled));
                        compInstallStatus = compMatchedInfo == null ? ComponentInstalledStatus.Unknown : ComponentInstalledStatus.Updated;
                    }

                    if(!compInstallStatus.Equals(ComponentInstalledStatus.Unknown))
                    {
                        compResult = new ComponentResultData(compMatchedInfo, compInstallStatus);
                    }

                    return compResult;
                }      
            }


            // An Unknown status leaves compResult null, so callers of this overload must handle a
            // null result.
            ComponentInstalledStatus compStatus = compMatchedInfo == null ? ComponentInstalledStatus.Unknown : compMatchedInfo.CompVersChecker.CheckIfComponentInstalled();
            if (!compStatus.Equals(ComponentInstalledStatus.Unknown))
            {
                compResult = new ComponentResultData(compMatchedInfo, compStatus);
            }
            return compResult;            
        }

        /// <summary>
        /// Gets the Non Windows installed components Lists which are all distributed by Drive Application Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file containing information about distributed components.</param>
        /// <returns>Installed components list.</returns>
        IList<IComponentInstallData> IVersionChecker.GetInstalledComponentLst(string abVersionDescFile)
        {
            List<IComponentInstallData> lstInstalledComp = new List<IComponentInstallData>();
            if (abDescXml == null)
            {
                // The path is required only when nothing is cached yet. A call made after the
                // first load may pass null or an empty path.
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get inconsistent components.");                
                abDescXml = new ABDescriptionDocument(abVersionDescFile);                
            }

            foreach (IComponentInfo distCompInfoObj in abDescXml.LstDistributedComponent)
            {
                // This loop dereferences compRes without a null check. It relies on the
                // component-info overload always returning a result object.
                IComponentResult compRes = ((IVersionChecker)this).CheckIfComponentInstalled(distCompInfoObj);
                if (compRes.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                {
                    lstInstalledComp.Add(compRes.GetCompInstallData);
                }
            }
            return lstInstalledComp;
        }

        /// <summary>
        /// Gets the Non Windows inconsistent (not installed, partial installed or different version installed) components
        /// list which are all distributed by Drive Application Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file containing information about distributed components.</param>
        /// <param name="abProductInfo">Drive Application Builder related information.</param>
        /// <returns>Inconsistent components list.</returns>
        IList<IInConsistentComponent> IVersionChecker.GetInConsistentComponentLst(string abVersionDescFile, out AutomationBuilderProduct abProductInfo)
        {
            IList<IInConsistentComponent> lstInconsistentComp = new List<IInConsistentComponent>();
            // The registry ProductVersion must equal one product entry in the document exactly, or
            // the Require below fails. No nearest-version fallback exists here, unlike
            // GetLatestABVersionComponentsInstalled.
            string installedLatestABVersion = ((IVersionChecker)this).GetDriveApplicationBuilderVersion;
            if (abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get inconsistent components.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }

            IList<AutomationBuilderProduct> lstProductInfo = abDescXml.GetInstallerDataMatchedInDistComp();
            ErrorBase.Require(lstProductInfo != null, "Installer Data Component's are not matched  under Distributed Component list");
            AutomationBuilderProduct abProductVerMatch = lstProductInfo.FirstOrDefault(abVerObj =>
                VersionComparer.CheckIfVersionStringsEqual(abVerObj.Version, installedLatestABVersion)  
                );
            
            ErrorBase.Require(abProductVerMatch != null, "Drive Application Builder Version Details is not found in Version check description document.");
            ErrorBase.Require(abProductVerMatch.Version != null, "version is null in Version check description document.");

            // Product components and then compatible builder components are checked in that order,
            // and anything not exactly Installed is reported. A component listed in both places
            // can therefore appear twice.
            abProductVerMatch.LstABComponents.ToList().ForEach(abCompObj =>
            {
                IComponentResult compRes = ((IVersionChecker)this).CheckIfComponentInstalled(abCompObj);
                if (!compRes.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                {
                    IInConsistentComponent tmpInconsistentComp = new ComponentResultData(abCompObj, compRes.CompInstallStatus);
                    lstInconsistentComp.Add(tmpInconsistentComp);
                }
            });

            // The compatible components are looked up by the matched product's version string, so
            // Version must be non-null first, which the Require above guarantees.
            IList<IComponentInfo> lstDABAndCompatBuilders = abDescXml.GetCompatibleCompOfDriveApplicationBuilder(abProductVerMatch.Version); // Get other AB related installDatacomponents.
            if (lstDABAndCompatBuilders != null)
            {
                lstDABAndCompatBuilders.ToList().ForEach(compatCompObj =>
                {

                    IComponentResult compRes = ((IVersionChecker)this).CheckIfComponentInstalled(compatCompObj);
                    if (!compRes.CompInstallStatus.Equals(ComponentInstalledStatus.Installed))
                    {
                        IInConsistentComponent tmpInconsistentComp = new ComponentResultData(compatCompObj, compRes.CompInstallStatus);
                        lstInconsistentComp.Add(tmpInconsistentComp);
                    }
                });
            }
            abProductInfo = abProductVerMatch;
            return lstInconsistentComp;
        }

        /// <summary>
        /// Gets the Newest version installed list of components for all components, which are all distributed by Drive Application Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file containing information about distributed components.</param>
        /// <returns> Newest components which are installed on the system.</returns>
        IList<IComponentInstallData> IVersionChecker.GetNewestComponentsVersionInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstCompInstallData = new List<IComponentInstallData>();

            if (abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get Newest Components Version Installed.");                
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            IList<IComponentInfo> lstDistcomp = abDescXml.LstDistributedComponent;
            ErrorBase.Require(lstDistcomp != null, "Error in finding the List of distributed components from Drive Application Builder Version  Check document");
            lstDistcomp.ToList().ForEach(distCompInfoObj =>
                {
                    IComponentResult compRes = ((IVersionChecker)this).CheckIfComponentInstalled(distCompInfoObj);
                    ErrorBase.Require(compRes!=null , String.Format("Failed to check if the distributed component {0} is installed.", distCompInfoObj.CompName));
                    if (compRes.GetCompInstallData != null &&
                        (compRes.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) ||
                        compRes.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) ||
                        compRes.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled)))
                    {
                        lstCompInstallData.Add(compRes.GetCompInstallData);
                    }
                });
            ErrorBase.Require(lstCompInstallData != null);
            // Only the highest installed version per component id is kept. The sort uses
            // CompInstalledProductVersion as declared, and First is safe because GroupBy never
            // produces empty groups.
            return lstCompInstallData.Where(CompInstld => CompInstld.CompDescId!=null).GroupBy(compObj => compObj.CompDescId).Select(sortedComp => 
                sortedComp.OrderByDescending(highestVerObj => highestVerObj.CompInstalledProductVersion)).Select(
                firstHighestObj => firstHighestObj.First()).ToList();           
        }

        /// <summary>
        /// Gets the Latest Drive Application Builder VersionComponents of Installed components which are all distributed by Drive Application Builder.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file.</param>
        /// <returns>Latest Drive Application Builder Version Components installed.</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestABVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstInstalledComp = new List<IComponentInstallData>();
            string installedLatestABVersion = ((IVersionChecker)this).GetDriveApplicationBuilderVersion;
            // This call returns nothing and acts only through Require: it fails when the installed
            // version is newer than every product in the document.
            IsABDescriptionDocumentLatest(abVersionDescFile, installedLatestABVersion);
            IList<IComponentInfo> lstCompUnderAbVer = GetComponentsUnderABVersion(installedLatestABVersion, abVersionDescFile);
            if (lstCompUnderAbVer == null)
            {
                //IF ab version is not matched get the installed latest version and matched 
                //val is for eg. 12.1.1.1 or1.1.1.1 then takes 12.1.1 or 1.1.1 and compare the max build version of all AB version strings.
                Version latestVersion = GetLatestInstalledVersionMatched(abVersionDescFile);
                // An empty string here makes GetComponentsUnderABVersion fail its Require instead
                // of returning null.
                installedLatestABVersion = latestVersion != null ?latestVersion.ToString() : string.Empty;
                lstCompUnderAbVer = GetComponentsUnderABVersion(installedLatestABVersion, abVersionDescFile);
            }
            ErrorBase.Require(lstCompUnderAbVer != null, "Error in retrieving the installed components under AB version from AB description file.");
            foreach (IComponentInfo compInfoObj in lstCompUnderAbVer)
            {
                IComponentResult compResult = ((IVersionChecker)this).CheckIfComponentInstalled(compInfoObj);
                if (compResult != null)
                {
                    if (compResult.CompInstallStatus == ComponentInstalledStatus.Installed || compResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        lstInstalledComp.Add(compResult.GetCompInstallData);
                    }
                }
            }
            return lstInstalledComp;
        }

        /// <summary>
        /// Gets the Latest Baseline Build Version Components InstalledInfo
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file.</param>
        /// <returns>Latest Drive Application Builder BaseLine Version Components installed.</returns>
        IList<IComponentInstallData> IVersionChecker.GetLatestBaselineVersionComponentsInstalled(string abVersionDescFile)
        {
            IList<IComponentInstallData> lstInstalledComp = new List<IComponentInstallData>();
            Version latestBaseLineVersion = GetLatestBaselineVersion(abVersionDescFile);
            // No parseable installed version means an empty list, not an error.
            if (latestBaseLineVersion == null)
            {
                return lstInstalledComp;
            }
            IList<IComponentInfo> lstCompUnderBaseLineVer = GetComponentsUnderABVersion(latestBaseLineVersion.ToString(), abVersionDescFile);
            ErrorBase.Require(lstCompUnderBaseLineVer != null, "Error in retrieving the installed components under baseline version from AB description file.");
            foreach (IComponentInfo compInfoObj in lstCompUnderBaseLineVer)
            {
                IComponentResult compResult = ((IVersionChecker)this).CheckIfComponentInstalled(compInfoObj);
                if (compResult != null)
                {
                    if (compResult.CompInstallStatus == ComponentInstalledStatus.Installed || compResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled || compResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        lstInstalledComp.Add(compResult.GetCompInstallData);
                    }
                }
            }
            return lstInstalledComp;
        }

        /// <summary>
        /// Gets the latest released Drive Application Builder Version.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file.</param>
        /// <returns>Latest released Drive Application Builder Version.</returns>
        string IVersionChecker.GetDriveApplicationBuilderLatestReleasedVersion(string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            List<Version> lstVersions = new List<Version>();
            Version tmpABVersion = null;
            foreach (AutomationBuilderProduct abProductObj in abDescXml.LstDABVersionCompInfo)
            {
                // Entries whose version does not parse are skipped. If none parse, Max returns
                // null and the ToString call throws.
                Version.TryParse(abProductObj.Version, out tmpABVersion);
                if (tmpABVersion != null)
                {
                    lstVersions.Add(tmpABVersion);
                }
            }
            return lstVersions.Max().ToString();
        }

        /// <summary>
        /// Gets the Component Description Object as xml document type from the Drive Application Builder version xml.
        /// </summary>
        /// <param name="id">Desired Component description identifier.</param>
        /// <param name="version">Desired Component description Version.</param>
        /// <param name="abVersionDescFile">Drive Application Builder Version description file.</param>
        /// <returns>list of component xml objects</returns>
        IList<IComponentXmlObject> IVersionChecker.GetComponentXmlObject(string id, string version, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Automation Builder Version description file to get component description Object.");                

                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            return abDescXml.GetComponentXmlObject(id, version);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// sets the Log File path
        /// </summary>
        /// <param name="logFilePath"></param>
        public void SetLogFileToPath(string logFilePath)
        {
            // Logging is redirected only when the directory of the given path already exists.
            // Otherwise the call is silently ignored and the current log path stays in use.
            if (!string.IsNullOrEmpty(logFilePath) && Directory.Exists(Path.GetDirectoryName(logFilePath)))
            {
                ErrorBase.logFilePath = logFilePath;
                StartWritingToLogFile(logFilePath);
            }
        }

        /// <summary>
        /// Get component description from installer version xml.
        /// </summary>
        /// <param name="compDescId">Component description Id.</param>
        /// <param name="abVersionDescFile">Full path of the Drive Application Builder version description file.</param>
        /// <returns>Component description string.</returns>
        public string GetComponentDescription(string compDescId, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get component description.");

                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            var selectedDistCompInfo = abDescXml.LstDistributedComponent.FirstOrDefault(distObj =>
                new Guid(distObj.CompDescId) == new Guid(compDescId));
            // An unknown id gives an empty string rather than null. A malformed id throws from the
            // Guid constructor.
            if (selectedDistCompInfo == null) return string.Empty;
            return selectedDistCompInfo.ComponentDescription;
        }

        /// <summary>
        /// Get component name from installer version xml.
        /// </summary>
        /// <param name="compDescId">Component description Id.</param>
        /// <param name="abVersionDescFile">Full path of the Drive Application Builder version description file.</param>
        /// <returns>Component name string.</returns>
        public string GetComponentName(string compDescId, string abVersionDescFile)
        {
            if (abDescXml == null)
            {
                ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Requires Drive Application Builder Version description file to get component Name.");
                abDescXml = new ABDescriptionDocument(abVersionDescFile);

            }
            var selectedDistCompInfo = abDescXml.LstDistributedComponent.FirstOrDefault(distObj =>
                new Guid(distObj.CompDescId) == new Guid(compDescId));
            if (selectedDistCompInfo == null) return string.Empty;
            return selectedDistCompInfo.CompName;
        }

        /// <summary>
        /// Gets all installed Drive Application Builder version components.
        /// </summary>
        /// <param name="abVersionDescFile">Full file path of the Drive Application Builder xml file containing information about distributed components. </param>
        /// <returns>Installed Drive Application Builder Version Components collection.</returns>
        private IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> GetInstalledComponentCollOfAllABVersion(string abVersionDescFile)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description paremeter is null.");
            ErrorBase.Require(File.Exists(abVersionDescFile), "Drive Application Builder Version description file is not found.");
            IDictionary<AutomationBuilderProduct, IList<IComponentInstallData>> collAllInstComp =
                new Dictionary<AutomationBuilderProduct, IList<IComponentInstallData>>();
            IList<IComponentInstallData> lstCompInstallData = null;
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstAbProductInfo = abDescXml.LstDABVersionCompInfo;
            ErrorBase.Require(lstAbProductInfo != null, "Error in finding the Installer Data of AB version in Drive Application Builder Version. Check AB Version xml document.");
            // Every product gets a dictionary entry. When a product has no component list, it
            // reuses the list from the previous product, or null for the first one.
            lstAbProductInfo.ToList().ForEach(abProductObj =>
                {
                    if (abProductObj.LstABComponents != null)
                    {
                        lstCompInstallData = new List<IComponentInstallData>();
                        abProductObj.LstABComponents.ToList().ForEach(abCompObj =>
                            {
                                IComponentResult compRes = ((IVersionChecker)this).CheckIfComponentInstalled(abCompObj);
                                if (compRes.CompInstallStatus.Equals(ComponentInstalledStatus.Installed) ||
                                    compRes.CompInstallStatus.Equals(ComponentInstalledStatus.NewerVersionInstalled) ||
                                    compRes.CompInstallStatus.Equals(ComponentInstalledStatus.OlderVersionInstalled))
                                {
                                    lstCompInstallData.Add(compRes.GetCompInstallData);
                                }
                            });
                    }
                    // Dictionary.Add throws on a duplicate key, so each product object must appear
                    // only once.
                    collAllInstComp.Add(abProductObj, lstCompInstallData);
                });

            return collAllInstComp;
        }

        /// <summary>
        /// Gets the Components Under Specified Version.
        /// </summary>
        /// <param name="abVersion">Specified component version.</param>
        /// <param name="abVersionDescFile">Installer version description file.</param>
        /// <returns>List of components described under Drive Application Builder Version Installer data.</returns>
        private IList<IComponentInfo> GetComponentsUnderABVersion(string abVersion, string abVersionDescFile)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(abVersion), "Drive Application Builder version is null.");
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description file is not found.");
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstCompatibleABProductInfo = abDescXml.GetInstallerDataMatchedInDistComp();
            ErrorBase.Require(lstCompatibleABProductInfo != null, "Installer Data Component's are not matched under Distributed Component list.");
            // Only products whose installer data matched distributed components are considered. A
            // null return here means the version is not described, and callers use it to trigger a
            // fallback.
            AutomationBuilderProduct abProductVer = lstCompatibleABProductInfo.FirstOrDefault(abProductObj =>
                VersionComparer.CheckIfVersionStringsEqual(abProductObj.Version, abVersion));
            if (abProductVer == null)
            {
                return null;
            }
            return abProductVer.LstABComponents;
        }

        /// <summary>
        /// Starts writing to the default log file.
        /// </summary>
        private void StartWritingToLogFile()
        {
            string logFilePath = ErrorBase.logFilePath;
            // The default-location log is only started when ErrorBase already points at the
            // application's special-folder path. Any other preset path is left untouched.
            if (!logFilePath.Equals(Utility.GetAppLogFilePathFromEnvSpecialFolderEnum()))
            {
                return;
            }

            StartWritingToLogFile(logFilePath);
        }

        /// <summary>
        /// Starts writing to the specified log file, backing up and deleting the existing log file.
        /// </summary>
        /// <param name="logFilePath">Path of the log file.</param>
        private void StartWritingToLogFile(string logFilePath)
        {
            if (Utility.IsFileExists(logFilePath))
            {
                // The old log is kept as "<name>_Backup" before deletion, so each run starts a
                // fresh file holding only its own session.
                Utility.RenameExistingFile(logFilePath, Utility.GetFileNameWithoutExtension(logFilePath) + "_Backup", true);
                Utility.DeleteExistingFile(logFilePath);
            }
            ErrorBase.WriteToLog(new string('*', 100));
            ErrorBase.WriteToLog("Component Name: Version Checker Logs");
            ErrorBase.WriteToLog("Date of Event: " + DateTime.Now.ToString());
            ErrorBase.WriteToLog(new string('*', 100));
        }

        /// <summary>
        /// Checks If the Required Component Installed to compare with Installed key File version or Registry subkey related version.
        /// Returns Installed, NewerVersionInstalled, OlderVersionInstalled and NotInstalled for more general usage.
        /// Exact value true returns only for exact desired version installed (Especial Condition).
        /// </summary>
        /// <param name="versionToBeChkd">required component version to be checked.</param>
        /// <param name="matchedCompVersion">If the Required version is not installed, matchedCompVersion is closest installed component version.</param>
        /// <param name="isVersionRangeProvided">if the checking version range is provided.</param>
        /// <param name="exact">provides installer has exact version for required version.</param>
        /// <returns>Component Installed Status</returns>
        private ComponentInstalledStatus CheckIfRequiredCompInstalled(string versionToBeChkd, string matchedCompVersion, bool isVersionRangeProvided = false, bool exact = false)
        {
            // Argument order differs by mode. The range compare takes the requested version first,
            // the plain compare takes the matched version first. A positive result means the
            // matched version is newer, and -2 is treated as not installed.
            int result = isVersionRangeProvided == true ? VersionComparer.CompareVersionRangeResult(versionToBeChkd, matchedCompVersion) : VersionComparer.CompareVersionStrings(matchedCompVersion, versionToBeChkd);
            if (exact)
            {
                return (result == 0) ? ComponentInstalledStatus.Installed : ComponentInstalledStatus.NotInstalled;
            }
            else
            {
                return (result == 0) ? ComponentInstalledStatus.Installed : result == -2 ? ComponentInstalledStatus.NotInstalled : result > 0 ? ComponentInstalledStatus.NewerVersionInstalled : result < 0 ? ComponentInstalledStatus.OlderVersionInstalled : ComponentInstalledStatus.Unknown;
            }
        }

        /// <summary>
        /// Gets the Latest Baseline Version.
        /// </summary>
        /// <param name="abVersionDescFile">Path of the Drive Application Builder Version Description file.</param>
        /// <returns>Latest Version Based on Baseline version </returns>
        private Version GetLatestBaselineVersion(string abVersionDescFile)
        {
            string installedLatestABVersion = ((IVersionChecker)this).GetDriveApplicationBuilderVersion;
            Version installedVersion = null;
            Version.TryParse(installedLatestABVersion, out installedVersion);
            if (installedVersion == null)
            {
                return null;
            }
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            Version tmpABVersion = null;
            IList<Version> lstBasedOnBaseLine = new List<Version>();
            foreach (AutomationBuilderProduct abProductObj in abDescXml.LstDABVersionCompInfo)
            {
                Version.TryParse(abProductObj.Version, out tmpABVersion);

                if (tmpABVersion != null && tmpABVersion.Major == installedVersion.Major && tmpABVersion.Minor == installedVersion.Minor)
                {
                    if (tmpABVersion.Build == 0)
                    {
                        lstBasedOnBaseLine.Add(tmpABVersion);
                    }
                }
            }
            // Max over an empty list of Version returns null, which callers treat as no baseline.
            return lstBasedOnBaseLine.Max();
        }

        
        /// <summary>
        /// Gets the Latest Installed Version Matched. 
        /// val is for eg. 12.1.1.1 or1.1.1.1 then takes 12.1.1 or 1.1.1 and compare the max build version of all AB version strings
        /// </summary>
        /// <param name="abVersionDescFile">Path of the Drive Application Builder Version Description file.</param>
        /// <returns>Latest installed version.</returns>
        private Version GetLatestInstalledVersionMatched(string abVersionDescFile)
        {
            string installedLatestABVersion = ((IVersionChecker)this).GetDriveApplicationBuilderVersion;
            Version abInstVersion = null;
            Version.TryParse(installedLatestABVersion, out abInstVersion);
            if (abInstVersion == null)
            {
                return null;
            }
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            Version tmpABVersion = null;
            IList<Version> lstBasedOnAbVersion = new List<Version>();
            foreach (AutomationBuilderProduct abProductObj in abDescXml.LstDABVersionCompInfo)
            {
                Version.TryParse(abProductObj.Version, out tmpABVersion);

                if (tmpABVersion != null && tmpABVersion.Major == abInstVersion.Major && tmpABVersion.Minor == abInstVersion.Minor && tmpABVersion.Build == abInstVersion.Build)
                {
                    lstBasedOnAbVersion.Add(tmpABVersion);
                }
            }
            return lstBasedOnAbVersion.Max();
        }


        /// <summary>
        /// Checks If Automation Builder version document is Latest Automation Builder DescriptionXml,
        /// i.e. it describes a version not older than the installed Drive Application Builder version.
        /// </summary>
        /// <param name="abVersionDescFile">Installed Drive Application Builder Version Description file path.</param>
        /// <param name="abVersion">Installed drive Application Builder version.</param>
        private void IsABDescriptionDocumentLatest(string abVersionDescFile, string abVersion)
        {

            ErrorBase.Require(!string.IsNullOrEmpty(abVersion), "Drive Application Builder version is null");
            ErrorBase.Require(!string.IsNullOrEmpty(abVersionDescFile), "Drive Application Builder Version description file is not found.");
            if (abDescXml == null)
            {
                abDescXml = new ABDescriptionDocument(abVersionDescFile);
            }
            ErrorBase.Require(abDescXml != null);
            IList<AutomationBuilderProduct> lstAbProductInfo = abDescXml.GetInstallerDataMatchedInDistComp();
            ErrorBase.Require(lstAbProductInfo.ToList().FindAll(abProductObj => VersionComparer.CompareVersionStrings(abVersion, abProductObj.Version) <= 0).Count != 0,
                "The Drive Application Builder installed  version is greater than the versions found in AB version Description file. Please update the AB description file.");
            return;
        }

        /// <summary>
        /// Gets the Drive Application Builder Version With revision number
        /// </summary>
        /// <returns>AB version with revision</returns>
        private string GetABVersionWithRevision()
        {
            string abRegistryVersionInfo = ((IVersionChecker)this).GetDriveApplicationBuilderVersion;
            string revisionNumberRegValue = RegistryUtility.GetValueFromLocalMachine("Build");
            Version abInstalledProductVer = null;
            int abRevisionNumVer = 0;
            Version.TryParse(abRegistryVersionInfo, out abInstalledProductVer);
            // A missing or non-numeric Build value leaves the revision at 0. For example,
            // ProductVersion 12.1.3 with Build 45 gives 12.1.3.45.
            Int32.TryParse(revisionNumberRegValue, out abRevisionNumVer);
            if (abInstalledProductVer != null)
            {
                // Build is undefined (-1) when ProductVersion has only two parts, and is then
                // taken as 0.
                Version abInstalledProductVerWithRevision = new Version(abInstalledProductVer.Major, abInstalledProductVer.Minor, Math.Max(abInstalledProductVer.Build, 0), abRevisionNumVer);
                return abInstalledProductVerWithRevision != null ? abInstalledProductVerWithRevision.ToString() : string.Empty;
            }
            // An unparseable registry version is returned unchanged, possibly null.
            return abRegistryVersionInfo;
        }

        #endregion

      
        /// <summary>
        /// Eager static initialisation runs the constructor, and so touches the log file, the first
        /// time the type is used.
        /// </summary>
        private static readonly ABVersionChecker instance = new ABVersionChecker();
        private ABDescriptionDocument abDescXml; 

        #region Singleton

        /// <summary>
        /// Consctructor.
        /// </summary>
        private ABVersionChecker()
        {
            // ErrorBase.logFilePath must be non-null at this point, or the Equals call in
            // StartWritingToLogFile throws during type initialisation.
            StartWritingToLogFile();
        }

        #endregion


        IList<IComponentInstallData> IVersionChecker1.GetInstalledComponentLst(string abVersionDescFile, string customerPkgScope)
        {
            var installedComp = new List<IComponentInstallData>();
            // Customer packages are read first. GetCustomerPackages adds each one to the cached
            // distributed-component list only while looking it up, so the later AB scan sees the
            // list as described in the document.
            var customerPkgInComponentDB = GetCustomerPackages(abVersionDescFile, customerPkgScope);
            var installedAbComponents = ((IVersionChecker)this).GetInstalledComponentLst(abVersionDescFile);
            if (customerPkgInComponentDB != null) installedComp.AddRange(customerPkgInComponentDB);
            if(installedAbComponents !=null) installedComp.AddRange(installedAbComponents);
            return installedComp;
        }

        private IList<IComponentInstallData> GetCustomerPackages(string abVersionDescFile, string customerPkgScope)
        {
            IList<IComponentInstallData> customerPkgFromComponentDB = null;
            IComponentInfo componentInfo = null;

            try
            {
                if (!Utility.IsDirectoryExists(customerPkgScope))
                    return null;

                var compFiles = Directory.GetFiles(customerPkgScope, "*.ComponentDesc", SearchOption.AllDirectories).ToList();
                customerPkgFromComponentDB = new List<IComponentInstallData>();
                foreach (var item in compFiles)
                {
                    // The same file is read as all three shapes. The first non-null result, in the
                    // order CodeSys package, then setup, then file list, decides how it is
                    // interpreted.
                    var codesysPackageComp = XmlSerialzeHelper.DeserializeFromXml<CodesysPackageComponent>(item);
                    var setupComp = XmlSerialzeHelper.DeserializeFromXml<SetupComponent>(item);
                    var fileComp = XmlSerialzeHelper.DeserializeFromXml<FileListComponent>(item);

                    if (abDescXml == null)
                    {
                        abDescXml = new ABDescriptionDocument(abVersionDescFile);
                    }
                    if (abDescXml != null)
                    {
                        componentInfo = codesysPackageComp != null
                            ? abDescXml.GetComponentInfo(codesysPackageComp)
                            : setupComp != null
                                ? abDescXml.GetComponentInfo(setupComp)
                                : fileComp != null
                                    ? abDescXml.GetComponentInfo(fileComp)
                                    : null;
                    }
                    bool addedToDistList = componentInfo != null && !abDescXml.LstDistributedComponent.Contains(componentInfo);
                    if (addedToDistList)
                    {
                        // The package is added to the shared cached document only for the
                        // duration of its lookup below.
                        abDescXml.LstDistributedComponent.Add(componentInfo);
                    }
                    IComponentInstallData installData;
                    try
                    {
                        installData = componentInfo != null ? GetInstallData(componentInfo.CompDescId, componentInfo.CompVersion, abVersionDescFile) : null;
                    }
                    finally
                    {
                        if (addedToDistList)
                            abDescXml.LstDistributedComponent.Remove(componentInfo);
                    }
                    if (installData != null)
                        customerPkgFromComponentDB.Add(installData);
                }
            }
            catch (Exception exception)
            {
                ErrorBase.WriteToLog("Error while getting customer installed packages. " + exception.Message);
            }
            return customerPkgFromComponentDB;
        }

        private IComponentInstallData GetInstallData(string id, string version, string abVersionDescFile)
        {
            IComponentInstallData customerPkgInComponentDB = null;
            // This uses the non-exact lookup, so an installed package at another version still
            // counts.
            var compResult = ((IVersionChecker)this).CheckIfComponentInstalled(id, version, abVersionDescFile, false);
            if (compResult != null)
            {
                if (compResult.CompInstallStatus == ComponentInstalledStatus.Installed || compResult.CompInstallStatus == ComponentInstalledStatus.NewerVersionInstalled ||
                    compResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
                {
                    customerPkgInComponentDB = compResult.GetCompInstallData;
                }
            }
            return customerPkgInComponentDB;
        }

    }
}
