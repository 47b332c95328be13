using System;
using System.IO;
using System.Linq;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Codesys package version checker
    /// </summary>
    internal class CodesysPackageVersionChecker : ComponentVersionChecker
    {
        private string productId;

        private string productVersion;

        private bool isExactVersion;

        private Version compInstalledVersion;

        #region Constants...
        /// <summary>
        /// Package list file read from the common application data folder.
        /// </summary>
        private const string XMLFileName = "InstalledPackages.xml";
        #endregion Constants...

        private DateTime _date;
        private string _compName;
        /// <summary>
        /// Initializes a new instance of <see cref="CodesysPackageVersionChecker"/>
        /// </summary>
        /// <param name="installCheckId">component install checkid</param>
        /// <param name="installCheckVersion">component install check version</param>
        /// <param name="exact">true if its exact version else false</param>
        public CodesysPackageVersionChecker(string installCheckId, string installCheckVersion, bool exact)
        {
            this.productId = installCheckId;
            this.productVersion = installCheckVersion;
            this.isExactVersion = exact;
        }

        public CodesysPackageVersionChecker(string installChkId, string compInstallChkVers, bool exact, string compName): this(installChkId, compInstallChkVers, exact)
        {
            _compName = compName;
        }

        /// <summary>
        /// checks if instance is installed
        /// </summary>
        /// <returns>component installed status</returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            ComponentInstalledStatus installStatus = ComponentInstalledStatus.NotInstalled;

            // The id, the version and the path are required to be non-empty before the package
            // list is read.
            Log.Detailed.Require(!string.IsNullOrEmpty(productId));
            Log.Detailed.Require(!string.IsNullOrEmpty(productVersion));
            string xmlFilePath = GetXMLFilePath();
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));
            // A missing package list means nothing of this kind is installed, not an error.
            if (!File.Exists(xmlFilePath))
            {
                return installStatus;
            }
            return CheckIsCodesysPackageInstalled(xmlFilePath, productId, productVersion, isExactVersion);
        }

        /// <summary>
        /// Gets the installed version
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get { return this.compInstalledVersion; }
        }

        /// <summary>
        /// Gets the installed date
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            get { return _date; }
        }

        #region Private Members...

        private ComponentInstalledStatus CheckIsCodesysPackageInstalled(string installedPackagesXmlFile, string packageId, string version, bool exact)
        {
            string logTrailer = string.Format("CodesysPackage Name: {0}, Id: {1}, Version: {2}, exact: {3} ", _compName ,packageId, version, exact);
            // A range pattern skips the Guid and plain version validation, because the version
            // text is then not a plain version.
            bool isVersionPatternMatched = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
            if (!isVersionPatternMatched && !ValidateInstallVersionCheckInfoProvided(packageId, version))
            {
                Log.Detailed.LogInformation(logTrailer + string.Format("Result: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                return ComponentInstalledStatus.InvalidVersionCheckInfo;
            }

            string installedPackageVers = string.Empty;
            installedPackageVers = this.GetInstalledPackageVersion(installedPackagesXmlFile, packageId);
            // Both an absent package and a failed read give an empty or null version and end up as
            // not installed.
            if(string.IsNullOrEmpty(installedPackageVers))
            {
                Log.Detailed.LogInformation(logTrailer + string.Format(" Result: {0}", ComponentInstalledStatus.NotInstalled));
                return ComponentInstalledStatus.NotInstalled;
            }
            try
            {
                // The installed version must parse as a Version; otherwise the component is
                // reported as a system error, not as missing.
                compInstalledVersion = new Version(installedPackageVers);
            }
            catch
            {
                Log.Detailed.LogInformation(logTrailer + string.Format(" Installed version: {0}, Result: {1}", installedPackageVers, ComponentInstalledStatus.SystemError));
                return ComponentInstalledStatus.SystemError;
            }

            // Range patterns are compared by the range checker, plain versions as strings; both
            // give 0 for equal, -2 for unusable, positive when installed is newer.
            int compareResult = isVersionPatternMatched ? this.CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(installedPackageVers, version);
            logTrailer += " Compare with version: " + (isVersionPatternMatched ? compInstalledVersion.ToString() : installedPackageVers) + string.Format(" Compare result: {0} ", compareResult);
            ComponentInstalledStatus installedStatus = ComponentInstalledStatus.Unknown;
            // Exact mode treats any mismatch, older or newer, as not installed.
            if (exact)
            {
                if (compareResult == 0)
                {
                    installedStatus = ComponentInstalledStatus.Installed;
                }
                else
                {
                    installedStatus = ComponentInstalledStatus.NotInstalled;
                }
            }
            else
            {
                if (compareResult == 0)
                {
                    installedStatus = ComponentInstalledStatus.Installed;
                }
                else if (compareResult == -2)
                {
                    installedStatus = ComponentInstalledStatus.NotInstalled;
                }
                else if (compareResult > 0)
                {
                    installedStatus = ComponentInstalledStatus.NewerVersionInstalled;
                }
                else if (compareResult < 0)
                {
                    installedStatus = ComponentInstalledStatus.OlderVersionInstalled;
                }
            }
            Log.Detailed.LogInformation(logTrailer + string.Format(" Installed version: {0}, Result: {1}", installedPackageVers, installedStatus));
            return installedStatus;
        }

        /// <summary>
        /// Gets the component installed version from the xml file.
        /// </summary>
        /// <param name="installedPackagesXmlFile">Input installed packages xml file path</param>
        /// <param name="packageId">input package id</param>
        /// <returns>Returns the installed component version</returns>
        private string GetInstalledPackageVersion(string installedPackagesXmlFile, string packageId)
        {
            string version = string.Empty;
            try
            {
                XmlParameters xmlParameters = new XmlParameters();
                xmlParameters.LoadXml(installedPackagesXmlFile);
                // Package Guids are matched in lower case, so the stored Guid must be lower case
                // in the file.
                var queryStr = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']";
                if (xmlParameters.QueryExists(queryStr))
                {
                    version = xmlParameters.QueryString(@"/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version");
                    // When the package appears more than once, the highest version wins;
                    // versions are compared numerically, so "10.0" beats "9.0".
                    version = xmlParameters.QueryStringValues(@"/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version")
                        .OrderBy(v => { Version parsed; return Version.TryParse(v, out parsed) ? parsed : null; })
                        .ThenBy(v => v, StringComparer.Ordinal)
                        .LastOrDefault();
                    var installedDateQuery = @"/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate";
                    if (xmlParameters.QueryExists(installedDateQuery))
                    {
                        // The date is only set when the node exists; otherwise it stays
                        // DateTime.MinValue.
                        _date = DateTime.Parse(xmlParameters.QueryString(@"/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                // Any read or parse failure, including a bad date, discards the version so the
                // caller reports not installed.
                version = null;
            }

            return version;
        }

        /// <summary>
        /// Validates version and Component Id provided in the description xml
        /// The provided version should number should be of type version or regex pattern
        /// returns false if not provided in xml
        /// </summary>
        /// <param name="packageId">Component Id given in the description xml</param>
        /// <param name="version">Version provided in the description xml</param>
        /// <returns>true if provided in xml else returns false</returns>
        private static bool ValidateInstallVersionCheckInfoProvided(string packageId, string version)
        {
            Version parsedVersion = null;
            Guid parsedGuid = Guid.Empty;
            return Version.TryParse(version.Trim(), out parsedVersion) && Guid.TryParse(packageId.Trim(), out parsedGuid);
        }

        #endregion

        #region IComponentVersionChecker Members

        /// <summary>
        /// Comparing the version with the ranges given in the product descritpion xml
        /// </summary>
        /// <param name="inputVersionRange">Input range given in the product xml file</param>
        /// <param name="productFoundVersion">Product found version in the registry</param>
        /// <returns></returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // Mapping: inside range gives 0, below gives -1, above gives 1, any other result gives
            // -2.
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                VersionMatchedResult compareVersResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);
                if (!compareVersResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    if (!compareVersResult.Equals(VersionMatchedResult.LessThanRange))
                    {
                        if (!compareVersResult.Equals(VersionMatchedResult.GreaterThanRange))
                        {
                            return -2;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    return -1;
                }
                return 0;
            }
            return -2;
        }

        #endregion

        /// <summary>
        /// Method exposes the file path of the xml data for the codesys installed products.
        /// </summary>
        /// <returns>File full path of InstalledPackages.xml</returns>
        public static string GetXMLFilePath()
        {
            // The folder is created when absent, so this getter has a side effect on the file
            // system.
            string prodFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AutomationBuilderInstaller");

            if (!Directory.Exists(prodFile))
            {
                Directory.CreateDirectory(prodFile);
            }

            prodFile = Path.Combine(prodFile, XMLFileName);
            return prodFile;
        }
    }
}
