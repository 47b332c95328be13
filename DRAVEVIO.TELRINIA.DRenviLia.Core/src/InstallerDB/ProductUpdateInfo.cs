using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using System.IO;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using System.Globalization;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    public class ProductUpdateInfo
    {
        #region private members
        private string version;
        private string productName;
        private string productNameTextWithNoSpecialChars;
        private string description;
        private string descriptionFilePath;
        private int releaseType;
        private string minimumRequiredVersion;
        private string copyRight;

        /// <summary>
        /// Update data model
        /// </summary>
        private ProductUpdate productUpdateXmlObj;
        /// <summary>
        /// Update package document models list for that update
        /// </summary>
        private IList<UpdatePackageDocument> lstPackages;

        private bool prerequisiteChkSuccess;

        private bool bPackagesContainComponentsForUpdate;
        #endregion

        /// <summary>
        /// Update description resource xml file path
        /// </summary>
        public string DescriptionFilePath
        {
            get { return descriptionFilePath; }
            set { descriptionFilePath = value; }
        }

        /// <summary>
        /// Product update name description
        /// </summary>
        public string ProductName
        {
            get { return productName; }
        }

        /// <summary>
        /// Product update name description
        /// </summary>
        public string ProductNameWithNoSpecialChars
        {
            get { return productNameTextWithNoSpecialChars; }
        }

        /// <summary>
        /// Prerequisite installed component check resulted in success
        /// </summary>
        public bool ABPrerequisiteChkSuccess
        {
            get { return prerequisiteChkSuccess; }
        }

        /// <summary>
        /// Whether Packages contain atleast one component is updatable or not
        /// </summary>
        public bool PackagesContainComponentsForUpdate
        {
            get { return bPackagesContainComponentsForUpdate; }
        }
        /// <summary>
        /// Product Update description
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Copyright
        /// </summary>
        public string Copyright
        {
            get { return copyRight; }
        }

        /// <summary>
        /// Release type of the update
        /// </summary>
        public int ReleaseType
        {
            get { return releaseType; }
        }

        /// <summary>
        /// The update packages
        /// </summary>
        public IList<UpdatePackageDocument> Packages
        {
            get { return lstPackages; }
        }
        /// <summary>
        /// Product update xml object
        /// </summary>
        public ProductUpdate ProductUpdateXml
        {
            get { return productUpdateXmlObj; }
            set { productUpdateXmlObj = value; }
        }

        /// <summary>
        /// Product Update version
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Product Update minimum required Automation builder version
        /// </summary>
        public string MinimumRequiredVersion
        {
            get { return minimumRequiredVersion; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productUpdateXml">Update model data from the update xml</param>
        /// <param name="descriptionXmlFilePath">xml data file where strings for logo,names, description etc are stored</param>
        public ProductUpdateInfo(ProductUpdate productUpdateXml, string descriptionXmlFilePath)
        {
            productUpdateXmlObj = productUpdateXml;
            version = productUpdateXmlObj.Version.Trim();
            releaseType = (int)productUpdateXmlObj.ReleaseType;
            minimumRequiredVersion = productUpdateXmlObj.UpdatePrerequisite.MinimumRequiredABVersion.Trim();
            descriptionFilePath = descriptionXmlFilePath;

            // A value containing '$' is treated as a key into the manifest's Strings table: "$12$"
            // is trimmed to "12" and matched against each string id formatted with the current
            // culture. Otherwise the text is used as written.
            if (productUpdateXmlObj.Copyright.Contains('$'))
            {
                // If no string id matches, Find returns null and that null is passed on to the
                // helper.
                Text txtString = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.Copyright.Trim().Trim('$')));
                copyRight = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(txtString);
            }
            else
            {
                copyRight = productUpdateXmlObj.Copyright.Trim();
            }

            if (productUpdateXmlObj.ProductName.Contains('$'))
            {
                Text txtString = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.ProductName.Trim().Trim('$')));
                productName = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(txtString).Trim();
            }
            else
            {
                productName = productUpdateXmlObj.ProductName.Trim();
            }
            // Removes the literal two-character sequence backslash-n, not a newline character, so
            // the name can be written to log lines on one line.
            productNameTextWithNoSpecialChars = productName.Replace("\\n", "");

            if (productUpdateXmlObj.Description.Contains('$'))
            {
                Text txtString = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(productUpdateXmlObj.Description.Trim().Trim('$')));
                description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(txtString);

                // A localized description may name a resource file instead of holding text; such a
                // path is resolved relative to the folder of the description xml file, e.g.
                // "desc\\en.rtf" next to "C:\\x\\d.xml" becomes "C:\\x\\desc\\en.rtf".
                if (InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) == DescriptionStringType.FilePath)
                {
                    description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath),description));
                }
            }
            else
            {
                description = productUpdateXmlObj.Description.Trim();
            }
            // Runs last because GetUpdatePackages logs ProductNameWithNoSpecialChars, which must
            // already be set.
            lstPackages = GetUpdatePackages();//get the packages and their components information for this update
        }

        /// <summary>
        /// Prerequisite check
        /// </summary>
        /// <returns></returns>
        public bool CheckAutomationBuilderPrerequisite()
        {
            // Reset first so a repeated call never keeps a result from an earlier check.
            prerequisiteChkSuccess = false;
            IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;

            // Every prerequisite component must be installed by one of the two recognized
            // installers. An empty component list leaves the result false.
            foreach (Component preReqComponent in productUpdateXmlObj.UpdatePrerequisite.Component)
            {
                IComponentResult result = ((IVersionChecker)versionChecker).CheckIfComponentInstalled(preReqComponent.ID, preReqComponent.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, preReqComponent.Exact);
                if (result != null)
                {
                    if (result.CompInstallStatus == ComponentInstalledStatus.Abv1InstallerInstalled
                        || result.CompInstallStatus == ComponentInstalledStatus.Abv2InstallerInstalled)
                    {
                        prerequisiteChkSuccess = true;
                    }
                    else
                    {
                        // A component reported with any other install status ends the check at
                        // once; later components are not examined.
                        prerequisiteChkSuccess = false;
                        break;
                    }
                }
                else
                {
                    // A null result fails the check; it is logged below and later components are
                    // not examined.
                    prerequisiteChkSuccess = false;
                }

                if (!prerequisiteChkSuccess)
                {
                    // The status is given as object so the ternary can yield either the enum or
                    // the text "unknown".
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentCulture, "Prerequisite component check failed '{0}', Id: {1}, Version : {2}, InstallStatus: {3}",
                                                            preReqComponent.Name, preReqComponent.ID, preReqComponent.Version, result != null ? (object)result.CompInstallStatus : "unknown"));
                    break;
                }
            }

            return prerequisiteChkSuccess;
        }

        /// <summary>
        /// Parsing the data model and delegating the creation of packages models to other classes
        /// </summary>
        private IList<UpdatePackageDocument> GetUpdatePackages()
        {
            UpdatePackageDocument pkg = null;
            try
            {
                // A manifest without a Packages element yields an empty list that is not stored,
                // and the update flag stays false.
                if (productUpdateXmlObj.Packages == null) { return new List<UpdatePackageDocument>(); } //if no packages in the xml

                // Returns the cached list if packages were already built, so repeated calls do not
                // rebuild or re-log them.
                if (lstPackages != null) { return lstPackages; }

                lstPackages = new List<UpdatePackageDocument>();
                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Getting Update package & its component meta data from manifest '{0}'", ProductNameWithNoSpecialChars));
                foreach (Package package in productUpdateXmlObj.Packages)
                {
                    pkg = new UpdatePackageDocument(package);
                    lstPackages.Add(pkg);
                    Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Update Package & its components install information obtained '{0}'", pkg.Name));

                     //check whether this package contains atleast one component with update
                    //if so then set to true
                    if(pkg.ContainsComponentToUpdate)
                    {
                        bPackagesContainComponentsForUpdate = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged before rethrowing, so a manifest that cannot be parsed also makes the
                // constructor fail.
                Log.Detailed.HandleException(ex, true);
                throw ex;
            }

            return lstPackages;
        }
    }
}
