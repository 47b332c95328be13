using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Class to check Codesys package version and match with input version
    /// </summary>
    public class CodesysPackageVersionChecker : ComponentVersionChecker
    {
        private string productId;
        private string productVersion;
        private bool isExactVersion;
        private Version compInstalledVersion;
        private DateTime _date;
        private string _compName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodesysPackageVersionChecker" /> class.
        /// </summary>
        /// <param name="installCheckId">installargs /ID</param>
        /// /// <param name="installCheckVersion">installargs /version</param>
        /// <param name="exact">Specifies if the exact version needs to be checked or minimum version</param>
        public CodesysPackageVersionChecker(string installCheckId, string installCheckVersion, bool exact)
        {
            this.productId = installCheckId;
            this.productVersion = installCheckVersion;
            this.isExactVersion = exact;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodesysPackageVersionChecker" /> class.
        /// </summary>
        /// <param name="installChkId">Install checkId</param>
        /// <param name="compInstallChkVers">Install checkVersion</param>
        /// <param name="exact">An vlaue indiciating perform exact compare or not</param>
        /// <param name="compName">Name of the component</param>
        public CodesysPackageVersionChecker(string installChkId, string compInstallChkVers, bool exact, string compName) : this(installChkId, compInstallChkVers, exact)
        {
            _compName = compName;
        }

        /// <summary>
        /// method checks if component is installed on machine or not
        /// </summary>
        /// <returns>result of component installation,true if
        /// component is installed, else false</returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(productId));
            Log.Detailed.Require(!string.IsNullOrEmpty(productVersion));

            string installedPackageXmlfile = GetInstalledPackagesXmlFilePath();
            Log.Detailed.Require(!string.IsNullOrEmpty(installedPackageXmlfile));

            // A missing package list file means nothing was installed through it, so this is
            // reported as not installed, not as an error.
            if (!File.Exists(installedPackageXmlfile))
            {
                return ComponentInstalledStatus.NotInstalled;
            }

            return this.CheckIsCodesysPackageInstalled(
                                        installedPackageXmlfile,
                                        productId,
                                        productVersion,
                                        isExactVersion);
        }

        /// <summary>
        /// Gets Component Installed Version <see cref="Version"/>
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get
            {
                return this.compInstalledVersion;
            }
        }

        /// <summary>
        /// Gets Component Installed Date <see cref="DateTime"/>
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            get
            {
                return this._date;
            }
        }

        /// <summary>
        /// method checks if component is installed on machine or not
        /// </summary>
        /// <param name="installedPackagesXmlFile">installed codesys package xml file path</param>
        /// <param name="packageId">expected package id</param>
        /// <param name="version">expected version</param>
        /// <param name="exact">Specifies if the exact version needs to be checked or minimum version</param>
        /// <returns>component's installed status</returns>
        private ComponentInstalledStatus CheckIsCodesysPackageInstalled(string installedPackagesXmlFile, string packageId, string version, bool exact)
        {
            string logMessage = string.Format("CodesysPackage Name: {0}, Id: {1}, Version: {2}, exact: {3} ", _compName, packageId, version, exact);
            // A version range pattern skips the strict version and GUID validation below, since a
            // range is not a plain version string.
            bool isVersionRangePattern = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
            if (!isVersionRangePattern && !ValidateInstallVersionCheckInfoProvided(packageId, version))
            {
                Log.Detailed.LogInformation(logMessage + string.Format("Result: {0}", ComponentInstalledStatus.InvalidVersionCheckInfo));
                return ComponentInstalledStatus.InvalidVersionCheckInfo;
            }

            string installedPackageVersion = string.Empty;

            installedPackageVersion = this.GetInstalledPackageVersion(installedPackagesXmlFile, packageId);

            // Covers both a package with no entry (empty) and a read or parse failure (null) as
            // not installed.
            if (string.IsNullOrEmpty(installedPackageVersion))
            {
                // error while getting version; installed codesys package not found
                Log.Detailed.LogInformation(logMessage + string.Format(" Result: {0}", ComponentInstalledStatus.NotInstalled));
                return ComponentInstalledStatus.NotInstalled;
            }

            try
            {
                // Any parse failure of the stored version is reported as a system error rather
                // than not installed.
                compInstalledVersion = new Version(installedPackageVersion.ToString());
            }
            catch
            {
                Log.Detailed.LogInformation(logMessage + string.Format(" Installed version: {0}, Result: {1}", installedPackageVersion, ComponentInstalledStatus.SystemError)); // parse exception
                return ComponentInstalledStatus.SystemError;
            }

            // Range patterns compare through the range checker; plain versions compare the
            // installed string against the expected one.
            int compareResult = isVersionRangePattern ? this.CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(installedPackageVersion, version);
            logMessage += " Compare with version: " + (isVersionRangePattern ? compInstalledVersion.ToString() : installedPackageVersion) + string.Format(" Compare result: {0} ", compareResult);

            ComponentInstalledStatus installedResult = ComponentInstalledStatus.Unknown;
            // In exact mode any difference, newer or older, is reported as not installed.
            if (exact)
            {
                if (compareResult == 0)
                {
                    installedResult = ComponentInstalledStatus.Installed;
                }
                else
                {
                    installedResult = ComponentInstalledStatus.NotInstalled;
                }
            }
            else
            {
                if (compareResult == 0)
                {
                    installedResult = ComponentInstalledStatus.Installed;
                }
                else if (compareResult == -2)
                {
                    installedResult = ComponentInstalledStatus.NotInstalled;
                }
                else if (compareResult > 0)
                {
                    installedResult = ComponentInstalledStatus.NewerVersionInstalled;
                }
                else if (compareResult < 0)
                {
                    installedResult = ComponentInstalledStatus.OlderVersionInstalled;
                }
            }

            Log.Detailed.LogInformation(logMessage + string.Format(" Installed version: {0}, Result: {1}", installedPackageVersion, installedResult));
            return installedResult;
        }

        /// <summary>
        /// Method used to get installed package version from the installedPackages.xml
        /// </summary>
        /// <param name="installedPackagesXmlFile">installed codesys package xml file path</param>
        /// <param name="packageId">expected package id</param>
        /// <returns>installed package version</returns>
        private string GetInstalledPackageVersion(string installedPackagesXmlFile, string packageId)
        {
            string installedVersion = string.Empty;

            try
            {
                XmlParameters parameters = new XmlParameters();
                parameters.LoadXml(installedPackagesXmlFile);
                // Package ids are matched lower-cased, so the stored GUIDs must be lower case for
                // a match.
                XmlNodeList packageNodeCollection = parameters.QueryNodeList("//Package[Guid='" + packageId.ToLower() + "']");
                if (packageNodeCollection.Count > 0)
                {
                    // Several entries can exist for one package; duplicates of the same version
                    // keep the first node.
                    Dictionary<Version, XmlNode> dynPackageVersions = new Dictionary<Version, XmlNode>();
                    foreach (XmlNode node in packageNodeCollection)
                    {
                        if (Version.TryParse(node["Version"]?.InnerText, out Version parsedVersion))
                        {
                            if (!dynPackageVersions.ContainsKey(parsedVersion))
                            {
                                dynPackageVersions.Add(parsedVersion, node);
                            }
                        }
                    }

                    // Picks the highest parsed version; throws if no entry had a parsable version,
                    // which the catch turns into null.
                    var packageNode = dynPackageVersions.OrderBy(x => x.Key).Last();
                    // The install date is taken only from the highest-version entry and stays
                    // unchanged if it cannot be parsed.
                    if (DateTime.TryParse(packageNode.Value["InstallationDate"]?.InnerText, out DateTime installationDate))
                    {
                        _date = installationDate;
                    }

                    installedVersion = packageNode.Key.ToString();
                }
            }
            catch (Exception exc)
            {
                Log.Detailed.LogError(exc);
                installedVersion = null;
            }

            return installedVersion;
        }

        /// <summary>
        /// method validates if input version check information is valid value
        /// </summary>
        /// <param name="packageId">expected package id</param>
        /// <param name="version">expected version</param>
        /// <returns>true if package id and version are valid value, else false</returns>
        private static bool ValidateInstallVersionCheckInfoProvided(string packageId, string version)
        {
            Version parsedVersion = null;
            Guid parsedPackageId = Guid.Empty;
            // Both must parse: for example "1.2.3" with a GUID passes, while "1.2.x" or a non-GUID
            // id fails.
            return Version.TryParse(version.Trim(), out parsedVersion) && Guid.TryParse(packageId.Trim(), out parsedPackageId);
        }

        /// <summary>
        /// Compares the product version found with the version range provided as arguments
        /// </summary>
        /// <param name="inputVersionRange">version value to be matched</param>
        /// <param name="productFoundVersion">version of the product key found</param>
        /// <returns>0 if matches, -1 if lower, 1 if higher, -2 if does not match</returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            // Returns -2 for anything that is not a recognised range pattern, and also when the
            // range result is none of the three cases.
            if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
            {
                VersionMatchedResult compareResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);
                if (compareResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    return 0;
                }
                else if (compareResult.Equals(VersionMatchedResult.LessThanRange))
                {
                    return -1; ////Lower verison found
                }
                else if (compareResult.Equals(VersionMatchedResult.GreaterThanRange))
                {
                    return 1; ////Higher version found
                }
            }

            return -2;
        }

        /// <summary>
        /// Method used to get the path of installedPackages.xml
        /// </summary>
        /// <returns>path of installed codesys package xml file</returns>
        public static string GetInstalledPackagesXmlFilePath()
        {
            string installedPackageXmlfile = string.Empty;
            // The installation manager is picked by the file version of the entry executable, not
            // of this library.
            string exePath = Assembly.GetEntryAssembly().Location;
            if (!string.IsNullOrEmpty(exePath))
            {
                installedPackageXmlfile = InstallationManagerController.GetInstance(System.Diagnostics.FileVersionInfo.GetVersionInfo(exePath).FileVersion).InstalledPackagesXmlFilePath;
            }

            return installedPackageXmlfile;
        }
    }
}
