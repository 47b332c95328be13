using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using VC = DRAVEVIO.SolbeBex.Installer.VersionChecker;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Class for storing the ProductUpdate Information
    /// </summary>
    public class ProductUpdateInfo
    {
        private string version;
        private string productName;
        private string productNameTextWithNoSpecialChars;
        private string description;
        private string descriptionFilePath;
        private int releaseType;
        private string minimumRequiredVersion;
        private string copyRight;
        private ProductUpdate productUpdateXmlObj;
        private IList<UpdatePackageDocument> lstPackages;
        private bool prerequisiteChkSuccess = false;
        private bool bPackagesContainComponentsForUpdate = false;

        /// <summary>
        /// Getter setter for Description file path
        /// </summary>
        public string DescriptionFilePath
        {
            get
            {
                return descriptionFilePath;
            }

            set
            {
                descriptionFilePath = value;
            }
        }

        /// <summary>
        /// Property returns the Product name from the Manifest
        /// </summary>
        public string ProductName { get { return productName; } }

        /// <summary>
        /// Some product name may contain special characters like *,&,() etc.
        /// So clean that product name string
        /// </summary>
        public string ProductNameWithNoSpecialChars { get { return productNameTextWithNoSpecialChars; } }

        /// <summary>
        /// Flag based on which the AB Prerequisite check is Treated as SUCCESS Or FAILED
        /// </summary>
        public bool ABPrerequisiteChkSuccess { get { return prerequisiteChkSuccess; } }

        /// <summary>
        /// Property returns the flag indicating whether the update package contains
        /// any Components to Install
        /// </summary>
        public bool PackagesContainComponentsForUpdate
        { get { return this.bPackagesContainComponentsForUpdate; } }

        /// <summary>
        /// Property to get the product description
        /// </summary>
        public string Description { get { return description; } }
        
        /// <summary>
        /// Copy right text
        /// </summary>
        public string Copyright { get { return copyRight; } }

        /// <summary>
        /// Release type
        /// </summary>
        public int ReleaseType
        {
            get
            {
                return releaseType;
            }
        }

        /// <summary>
        /// Represents update packages 
        /// </summary>
        public IList<UpdatePackageDocument> Packages
        {
            get { return lstPackages; }
        }

        /// <summary>
        /// Propety to get the ProductUpdateXml Object
        /// </summary>
        public ProductUpdate ProductUpdateXml
        {
            get { return productUpdateXmlObj; }
            set { productUpdateXmlObj = value; }
        }

        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Minimum required Version of AB 
        /// </summary>
        public string MinimumRequiredVersion
        {
            get { return minimumRequiredVersion; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productUpdateXml">ProductUpdateXml Serialized Object</param>
        /// <param name="descriptionXmlFilePath">
        /// DescriptionXml FilePath - Required to Get the PorductName and Description as 
        /// this information is available in Descriptions.XMl file
        /// </param>
        public ProductUpdateInfo(ProductUpdate productUpdateXml, string descriptionXmlFilePath)
        {
            productUpdateXmlObj = productUpdateXml;
            version = productUpdateXmlObj.Version.Trim();
            releaseType = (int)(productUpdateXmlObj.ReleaseType);
            minimumRequiredVersion = productUpdateXmlObj.UpdatePrerequisite.MinimumRequiredABVersion.Trim();
            descriptionFilePath = descriptionXmlFilePath;
            if (productUpdateXmlObj.Copyright.Contains('$'))
            {
                Text copyRightTextObj = productUpdateXmlObj.Strings.ToList().Find((str) =>
                {
                    // The id is matched against the attribute with surrounding whitespace and
                    // every leading and trailing '$' removed, so "$Str5011" looks up id "Str5011".
                    return str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.Copyright.Trim().Trim('$'));
                });
                copyRight = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(copyRightTextObj);
            }
            else
            {
                copyRight = productUpdateXmlObj.Copyright.Trim(); 
            }
            // Get the product name & Description
            // This information is available in Description.xml
            if (productUpdateXmlObj.ProductName.Contains('$'))
            {
                // productupdate ProductName attrib looks like this <ProductUpdate ProductName="$Str5011"
                // in desc.xml strings are in this format
                // <Text id="Str5015">STRATA 3.8.7 Update 3.8.7.1</Text>
                // So removing '$' here
                Text productNameTextObj = productUpdateXmlObj.Strings.ToList().Find((str) =>
                { 
                    return str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.ProductName.Trim().Trim('$')); 
                });
                productName = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(productNameTextObj).Trim();
            }
            else
            {
                productName = productUpdateXmlObj.ProductName.Trim();
            }
            // This removes the two-character sequence backslash followed by n, not a real newline
            // character.
            productNameTextWithNoSpecialChars = productName.Replace("\\n", "");
            // Get the Description from Desc.xml
            if (productUpdateXmlObj.Description.Contains('$'))
            {
                // Description attrib looks like this <ProductUpdate Description="$Str5012"
                Text descriptionTextObj = productUpdateXmlObj.Strings.ToList().Find((str) =>
                { return str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.Description.Trim().Trim('$')); });
                description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(descriptionTextObj);
                // When the localized description names a file rather than holding text, it is
                // resolved relative to the folder of the description file.
                if (InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) ==
                    DescriptionStringType.File)
                {
                    // For example, a description file in C:\pkg with the value "notes.rtf" becomes
                    // C:\pkg\notes.rtf, and ".." segments are collapsed by GetFullPath.
                    description = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(descriptionFilePath), description));
                }
            }
            else
            {
                description = productUpdateXmlObj.Description.Trim();
            }
            // Packages are read last, so the product name is already set for the log message in
            // GetUpdatePackages.
            lstPackages = GetUpdatePackages();
        }

        /// <summary>
        /// Func to check whether the AB prerequisites are  fultilled 
        /// </summary>
        /// <returns>Returns the Status of the Prerequisite check </returns>
        public bool CheckAutomationBuilderPrerequisite()
        {
            // The flag is reset on every call, so a repeated check never keeps an earlier result;
            // with no prerequisite components it returns false.
            prerequisiteChkSuccess = false;

            VC.IVersionChecker vcInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            foreach (VC.InstallerDB.Component componentToInstall in productUpdateXmlObj.UpdatePrerequisite.Component)
            {
                // The Exact setting of each component is passed through to decide how strictly its
                // version must match.
                VC.IComponentResult result = vcInstance.CheckIfComponentInstalled(componentToInstall.ID, componentToInstall.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, componentToInstall.Exact);
                if (result != null)
                {
                    // An older installed version still counts as satisfied; any other status ends
                    // the loop at once, so later components are not checked.
                    if (result.CompInstallStatus == VC.ComponentInstalledStatus.Installed
                        || result.CompInstallStatus == VC.ComponentInstalledStatus.OlderVersionInstalled)
                    {
                        prerequisiteChkSuccess = true;
                    }
                    else
                    {
                        prerequisiteChkSuccess = false;
                        break;
                    }
                }
                else
                {
                    prerequisiteChkSuccess = false;
                }
                // The failing component is logged with its status, or "null" when the checker
                // returned no result.
                if (!prerequisiteChkSuccess)
                {
                    Log.Detailed.LogCriticalWithoutException(
                        string.Format(CultureInfo.CurrentCulture, "Prerequisite component check failed '{0}', Id: {1}, Version : {2}, InstallStatus: {3}",
                                        componentToInstall.Name,
                                        componentToInstall.ID,
                                        componentToInstall.Version,
                                        result != null ? (object)result.CompInstallStatus : "null")
                                        );
                    break;
                }
            }
            return prerequisiteChkSuccess;
        }

        /// <summary>
        /// Func to get the Update package and it's component meta data from Manifest file
        /// The Component know check status as well
        /// </summary>
        /// <returns>Returns the collection of UpdatePackage </returns>
        private IList<UpdatePackageDocument> GetUpdatePackages()
        {
            UpdatePackageDocument updatePackage = null;
            try
            {
                // With no Packages element an empty list is returned without being stored, and the
                // components-for-update flag stays false.
                if (productUpdateXmlObj.Packages == null)
                {
                    // No update package source file provided.
                    // Probably. thr update package contains installer of harmony to update
                    // Actual Source of update package such as the CAB/MSP need to 
                    // be chosen explicitly when performing the update - Ex - Say PLC arch update update
                    return new List<UpdatePackageDocument>();
                }
                // Once the list is built, later calls return the same instance instead of reading
                // the manifest again.
                if (lstPackages != null)
                {
                    //This meta data has been Collected so Return the same
                    return lstPackages;
                }
                lstPackages = new List<UpdatePackageDocument>();
                Log.Detailed.LogInformation(
                    string.Format(CultureInfo.CurrentCulture, "Getting Update package & its component meta data from manifest '{0}'", ProductNameWithNoSpecialChars));
                // Packages keep the order in which they appear in the manifest.
                foreach (VC.InstallerDB.Package eachPackage in productUpdateXmlObj.Packages)
                {
                    updatePackage = new UpdatePackageDocument(eachPackage);
                    lstPackages.Add(updatePackage);
                    Log.Detailed.LogInformation(
                        string.Format(CultureInfo.CurrentCulture, "Update Package & its components install information obtained '{0}'", updatePackage.Name));
                    //
                    // Checking if packages contain components to update
                    //
                    if (updatePackage.ContainsComponentToUpdate)
                    {
                        this.bPackagesContainComponentsForUpdate = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged here and then passed on to the caller, so a failure
                // while reading packages also fails the constructor.
                Log.Detailed.HandleException(ex, true);
                throw ex;
            }
            return lstPackages;
        }
    }
}
