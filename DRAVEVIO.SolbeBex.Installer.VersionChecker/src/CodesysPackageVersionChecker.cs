using System;
using System.IO;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  class CodesysPackageVersionChecker : ComponentVersionChecker
  {
    #region Fields
    private string productId;
    private string productVersion;
    private bool isExactVersion;
    private Version compInstalledVersion;
    DateTime _date;
    const string XMLFileName = "InstalledPackages.xml";
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="installCheckId"></param>
    /// <param name="installCheckVersion"></param>
    /// <param name="exact"></param>
    public CodesysPackageVersionChecker(string installCheckId, string installCheckVersion, bool exact)
    {
      this.productId = installCheckId;
      this.productVersion = installCheckVersion;
      this.isExactVersion = exact;
    }
    /// <summary>
    /// Checks whether the package is installed
    /// </summary>
    /// <returns>ComponentInstalledStatus enum value</returns>
    public override ComponentInstalledStatus CheckIfComponentInstalled()
    {
      #region Contracts
      // Both the package id and the expected version must be present before the installed package
      // file is read.
      ErrorBase.Require(!string.IsNullOrEmpty(productId));
      ErrorBase.Require(!string.IsNullOrEmpty(productVersion));
      #endregion

      string mainXmlPath = GetXMLFilePath();
      #region Contracts
      ErrorBase.Require(!string.IsNullOrEmpty(mainXmlPath));
      #endregion

      // A missing package file means no package was ever recorded, so it counts as not installed
      // rather than an error.
      if (!File.Exists(mainXmlPath))
      {
        return ComponentInstalledStatus.NotInstalled;
      }

      return CheckIsCodesysPackageInstalled(mainXmlPath, this.productId, this.productVersion, this.isExactVersion);
    }
    #region Properties
    /// <summary>
    /// Component installed version
    /// </summary>
    public override Version ComponentInstalledVersion
    {
      get
      {
        return this.compInstalledVersion;
      }
    }
    /// <summary>
    /// date obtains from Installedpackages.xml file
    /// </summary>
    public override DateTime ComponentInstalledDate
    {
      get { return this._date; }
    }
    #endregion

    /// <summary>
    /// Checks whether the input version is matching with the the pkg version found in the xml file.
    /// </summary>
    /// <param name="installedPackagesXmlFile"></param>
    /// <param name="packageId"></param>
    /// <param name="version"></param>
    /// <param name="exact"></param>
    /// <returns>Returns Not Installed, if the input package Id is not present
    /// Returns Installed, if the version is matching with the input version
    /// Returns OlderVersionInstalled,if the input package version is newer than the version installed
    /// Returns NewerVersionInstalled, if the input package version is older than the version installed</returns>
    private ComponentInstalledStatus CheckIsCodesysPackageInstalled(string installedPackagesXmlFile,
                                      string packageId, string version, bool exact)
    {
      // A range pattern is used as it is. Otherwise the id must parse as a Guid and the version as
      // a Version, or the check info is reported invalid.
      bool isVersionRangePattern = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
      if (!isVersionRangePattern)
      {
        if (!ValidateInstallVersionCheckInfoProvided(packageId, version))
        {
          return ComponentInstalledStatus.InvalidVersionCheckInfo;
        }
      }
      string installedVersion = string.Empty;
      installedVersion = GetInstalledPackageVersion(installedPackagesXmlFile, packageId);

      //If the version is not installed for the provided package Id
      if (string.IsNullOrEmpty(installedVersion))
      {
        return ComponentInstalledStatus.NotInstalled;
      }

      try
      {
        compInstalledVersion = new Version(installedVersion);
      }
      catch
      {
        return ComponentInstalledStatus.SystemError;
      }
      // Result codes: 0 match, above 0 newer installed, below 0 older installed, and -2 when the
      // range could not be applied.
      int compareResult = isVersionRangePattern ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(installedVersion, version);
      // In exact mode any mismatch, newer or older, is reported as not installed.
      if (exact)
      {
        if (compareResult == 0)
        {
          return ComponentInstalledStatus.Installed;
        }
        else
        {
          return ComponentInstalledStatus.NotInstalled;
        }
      }
      if (compareResult == 0)
      {
        return ComponentInstalledStatus.Installed;
      }
      // This test must come before the < 0 test, or -2 would be reported as an older version.
      if (compareResult == -2)
      {
        return ComponentInstalledStatus.NotInstalled;
      }
      if (compareResult > 0)
      {
        return ComponentInstalledStatus.NewerVersionInstalled;
      }
      if (compareResult < 0)
      {
        return ComponentInstalledStatus.OlderVersionInstalled;
      }
      return ComponentInstalledStatus.Unknown;
    }
    /// <summary>
    /// Get the version of the package
    /// </summary>
    /// <param name="installedPackagesXmlFile"></param>
    /// <param name="packageId"></param>
    /// <returns></returns>
    private string GetInstalledPackageVersion(string installedPackagesXmlFile, string packageId)
    {
      string installedVersion = string.Empty;

      try
      {
        XmlParameters xmlParameters = new XmlParameters();
        xmlParameters.LoadXml(installedPackagesXmlFile);
        // The Guid is lower-cased before the lookup, so the file is expected to store Guids in
        // lower case.
        string queryStr = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']";
        if (xmlParameters.QueryExists(queryStr))
        {
          installedVersion = xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version");
          // When the same Guid occurs more than once, this keeps the largest version. The
          // comparison is by version, so "10.0" sorts above "9.0".
          installedVersion = xmlParameters.QueryStringValues("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version").OrderByDescending((string v) => Version.TryParse(v, out Version parsed) ? parsed : null).FirstOrDefault();

          string installedDateQuery = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate";
          if (xmlParameters.QueryExists(installedDateQuery))
          {
            // The date stays at DateTime.MinValue when no installation date is present; a date
            // that cannot be parsed lands in the catch and clears the version.
            _date = DateTime.Parse(xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate"));
          }
        }
      }
      catch (Exception ex)
      {
        ErrorBase.HandleException(ex, true);
        installedVersion = null;
      }
      return installedVersion;
    }
    /// <summary>
    /// Validates if the install check id and version info. is provided
    /// </summary>
    /// <param name="installCheckId"></param>
    /// <param name="installCheckVersion"></param>
    /// <returns></returns>
    private static bool ValidateInstallVersionCheckInfoProvided(string installCheckId, string installCheckVersion)
    {
      Version parsedVersion = null;
      Guid parsedId = Guid.Empty;
      // Both parts are trimmed first, so surrounding white space does not make otherwise valid
      // info fail.
      return (Version.TryParse(installCheckVersion.Trim(), out parsedVersion) && Guid.TryParse(installCheckId.Trim(), out parsedId));
    }
    /// <summary>
    /// Method to compare the version coming in range pattern with the checkpackage version
    /// </summary>
    /// <param name="inputVersionRange">version pattern coming in input</param>
    /// <param name="productFoundVersion">version found on latest PC</param>
    /// <returns></returns>
    public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
    {
      if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
      {
        VersionMatchedResult typeResult = VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion);
        if (!typeResult.Equals(VersionMatchedResult.MatchedRange))
        {
          if (!typeResult.Equals(VersionMatchedResult.LessThanRange))
          {
            if (!typeResult.Equals(VersionMatchedResult.GreaterThanRange))
            {
              // Any outcome other than in range, below range or above range maps to -2, which the
              // caller reports as not installed.
              return -2;
            }
            else
            {
              return 1;
            }
          }
          else
          {
            return -1;
          }
        }
        else
        {
          return 0;
        }
      }
      else
      {
        return -2;
      }
    }
    /// <summary>
    /// Finds the installed packages xml file generated while installing the product.
    /// </summary>
    /// <returns></returns>
    public static string GetXMLFilePath()
    {
      // {0} is filled with the major version by the utility, so each major version has its own
      // package folder.
      string dirPath = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DriveApplicationBuilderInstaller\\{0}"));
      if (!Directory.Exists(dirPath))
      {
        // Creates the folder as a side effect, so the File.Exists check that follows only has to
        // deal with the file.
        Directory.CreateDirectory(dirPath);
      }
      return Path.Combine(dirPath, XMLFileName);
    }
  }
}
