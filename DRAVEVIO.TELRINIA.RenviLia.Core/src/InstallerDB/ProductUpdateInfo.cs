using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

    public class ProductUpdateInfo
    {
        private string version;
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        private string productName;
        private string productNameTextWithNoSpecialChars;
        private string description;
        private string descriptionFilePath;
        public string DescriptionFilePath
        {
            get { return descriptionFilePath; }
            set { descriptionFilePath = value; }
        }
        private int releaseType;
        private string minimumRequiredVersion;
        private string copyRight;
        private ProductUpdate productUpdateXmlObj;
        private IList<UpdatePackageDocument> lstPackages;
        private bool prerequisiteChkSuccess;
        private bool bPackagesContainComponentsForUpdate;

        public string ProductName { get { return productName; } }
        public string ProductNameWithNoSpecialChars
        {
            get { return productNameTextWithNoSpecialChars; }
        }
        public bool ABPrerequisiteChkSuccess
        {
            get { return prerequisiteChkSuccess; }
        }
        public bool PackagesContainComponentsForUpdate
        {
            get { return bPackagesContainComponentsForUpdate; }
        }
        public string Description { get { return description; } }
        public string Copyright { get { return copyRight; } }
        public int ReleaseType { get { return releaseType; } }
        public IList<UpdatePackageDocument> Packages { get { return lstPackages; } }
        /// <summary>
        /// Replacing the manifest through this setter does not recompute the version, texts or
        /// package list that the constructor derived from the previous one.
        /// </summary>
        public ProductUpdate ProductUpdateXml
        {
            get { return productUpdateXmlObj; }
            set { productUpdateXmlObj = value; }
        }

        public string MinimumRequiredVersion
        {
            get { return minimumRequiredVersion; }
        }

        public ProductUpdateInfo(ProductUpdate productUpdateXml, string descriptionXmlFilePath)
        {
            this.productUpdateXmlObj = productUpdateXml;
            this.version = productUpdateXmlObj.Version.Trim();
            this.releaseType = (int)productUpdateXmlObj.ReleaseType;
            this.minimumRequiredVersion = this.productUpdateXmlObj.UpdatePrerequisite.MinimumRequiredABVersion.Trim();
            this.descriptionFilePath = descriptionXmlFilePath;

            // A '$' anywhere in the text marks a string reference. The id is the text with outer
            // whitespace and then '$' characters trimmed, so " $12$ " looks up the Strings entry
            // whose id text is "12".
            if (this.productUpdateXmlObj.Copyright.Contains('$'))
            {
                var text = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString().Equals(productUpdateXmlObj.Copyright.Trim().Trim(new char[] { '$' })));
                this.copyRight = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
            }
            else
            {
                this.copyRight = productUpdateXmlObj.Copyright.Trim();
            }

            if (this.productUpdateXmlObj.ProductName.Contains('$'))
            {
                var text = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString().Equals(productUpdateXmlObj.ProductName.Trim().Trim(new char[] { '$' })));
                this.productName = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text).Trim();
            }
            else
            {
                this.productName = productUpdateXmlObj.ProductName.Trim();
            }
            // Removes the literal two-character sequence of a backslash followed by n, not a
            // newline character; the result is the name used in log messages.
            this.productNameTextWithNoSpecialChars = this.productName.Replace("\\n", "");

            if (this.productUpdateXmlObj.Description.Contains('$'))
            {
                var text = productUpdateXmlObj.Strings.ToList().Find(str => str.id.ToString().Equals(productUpdateXmlObj.Description.Trim().Trim(new char[] { '$' })));
                this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                // Only a resolved string reference is tested for being a file path; a literal
                // description always stays as text. For example, a manifest at C:\pkg\desc.xml
                // with reference text docs\notes.rtf resolves to C:\pkg\docs\notes.rtf.
                if (InstallerModelHelper.CheckDescriptionStringType(description, descriptionFilePath) ==
                    DescriptionStringType.IsFilePath)
                {
                    this.description = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(descriptionFilePath), this.description));
                }
            }
            else
            {
                this.description = productUpdateXmlObj.Description.Trim();
            }

            // This must follow the name setup, because GetUpdatePackages logs
            // ProductNameWithNoSpecialChars.
            this.lstPackages = GetUpdatePackages();
        }

        public bool CheckAutomationBuilderPrerequisite()
        {
            // Starting at false means an empty prerequisite list returns false. A true result
            // needs every listed component to report Success or DownGrade.
            this.prerequisiteChkSuccess = false;
            var versionCheck = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
            foreach (var component in this.productUpdateXmlObj.UpdatePrerequisite.Component)
            {
                var compResult = versionCheck.CheckIfComponentInstalled(component.ID, component.Version,
                    InstallerDataMgr.Instance.VersionCheckXmlFilePath, component.Exact);
                if (compResult != null)
                {
                    // DownGrade counts as passing along with Success; any other status fails the
                    // check.
                    if (compResult.CompInstallStatus == ComponentInstalledStatus.Success ||
                    compResult.CompInstallStatus == ComponentInstalledStatus.DownGrade)
                    {
                        this.prerequisiteChkSuccess = true;
                    }
                    else
                    {
                        // This break leaves the loop before the log below is reached, so that log
                        // is written only for a null checker result.
                        this.prerequisiteChkSuccess = false;
                        break;
                    }
                }
                else
                {
                    // A null result fails this component and stops the loop after it is logged.
                    this.prerequisiteChkSuccess = false;
                }

                if (!this.prerequisiteChkSuccess)
                {
                    Log.Detailed.LogCriticalWithoutException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Prerequisite component check failed '{0}', Id: {1}, Version : {2}, InstallStatus: {3}", component.Name, component.ID, component.Version, compResult != null ? (object)compResult.CompInstallStatus : null));
                    break;
                }
            }
            return prerequisiteChkSuccess;
        }
        /// <summary>
        /// Method which gets the List of Update Packages and the components associated with it.
        /// </summary>
        /// <returns></returns>
        private IList<UpdatePackageDocument> GetUpdatePackages()
        {
            UpdatePackageDocument updatePackage = null;
            try
            {
                // A manifest without Packages yields an empty list and leaves
                // PackagesContainComponentsForUpdate false.
                if (this.productUpdateXmlObj.Packages == null)
                {
                    return new List<UpdatePackageDocument>();
                }

                // Returns the list if it is already built; when called from the constructor,
                // lstPackages is still null, so the list is built exactly once.
                if (lstPackages != null)
                    return lstPackages;

                this.lstPackages = new List<UpdatePackageDocument>();
                Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "Getting Update package & its component meta data from manifest '{0}'",
                    this.ProductNameWithNoSpecialChars));

                foreach (var package in this.productUpdateXmlObj.Packages)
                {
                    updatePackage = new UpdatePackageDocument(package);
                    this.lstPackages.Add(updatePackage);
                    Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        "Update Package & its components install information obtained '{0}'",
                        updatePackage.Name));
                    // The flag is only ever set to true, so a single package with components to
                    // update is enough to set it.
                    if (updatePackage.ContainsComponentToUpdate)
                    {
                        bPackagesContainComponentsForUpdate = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building packages is logged and then rethrown, so the
                // constructor fails instead of keeping a partial list.
                Log.Detailed.HandleException(ex, true);
                throw ex;
            }
            return lstPackages;
        }
    }
}
