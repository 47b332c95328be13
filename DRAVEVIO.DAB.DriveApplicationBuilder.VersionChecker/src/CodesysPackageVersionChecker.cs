/*
 * Decides whether a Codesys package is installed by reading an InstalledPackages.xml file in a
 * common application data folder. CheckIfComponentInstalled checks that the id and required
 * version are present, finds the file, and hands it to CheckIsCodesysPackageInstalled. That method
 * looks up the package entry by Guid and parses the installed version. It then compares that
 * version with either a fixed version or a predefined range pattern and maps the result to a
 * ComponentInstalledStatus. The parsed installed version and install date are kept in fields, so
 * the getters only show real values after a check has run.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	internal class CodesysPackageVersionChecker : ComponentVersionChecker
	{
		private string productId;

		private string productVersion;

		private bool isExactVersion;

		/// <summary>
		/// Stays null, and _date stays at its default, until a check finds a matching package
		/// entry.
		/// </summary>
		private Version compInstalledVersion;

		private const string XMLFileName = "InstalledPackages.xml";

		private DateTime _date;

		public CodesysPackageVersionChecker(string installCheckId, string installCheckVersion, bool exact)
		{
			productId = installCheckId;
			productVersion = installCheckVersion;
			isExactVersion = exact;
		}

		public override ComponentInstalledStatus CheckIfComponentInstalled()
		{
			ErrorBase.Require(!string.IsNullOrEmpty(productId));
			ErrorBase.Require(!string.IsNullOrEmpty(productVersion));
			string mainXmlPath = GetXMLFilePath();
			ErrorBase.Require(!string.IsNullOrEmpty(mainXmlPath));
			// A missing XML file means no package was ever recorded, so it is reported as
			// NotInstalled without any parsing.
			if (!File.Exists(mainXmlPath))
			{
				return ComponentInstalledStatus.NotInstalled;
			}
			return CheckIsCodesysPackageInstalled(mainXmlPath, productId, productVersion, isExactVersion);
		}

		public override Version ComponentInstalledVersion => compInstalledVersion;

		public override DateTime ComponentInstalledDate => _date;

		private ComponentInstalledStatus CheckIsCodesysPackageInstalled(string installedPackagesXmlFile, string packageId, string version, bool exact)
		{
			// A range pattern skips the Guid and version validation below, because the pattern
			// text would not parse as a System.Version.
			bool isVersionRangePattern = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
			if (!isVersionRangePattern && !ValidateInstallVersionCheckInfoProvided(packageId, version))
			{
				return ComponentInstalledStatus.InvalidVersionCheckInfo;
			}
			string installedVersion = string.Empty;
			installedVersion = GetInstalledPackageVersion(installedPackagesXmlFile, packageId);
			// Both a missing entry and an empty Version value end up here as NotInstalled.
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
				// Version text from the XML that is not a valid System.Version is reported as
				// SystemError rather than as not installed.
				return ComponentInstalledStatus.SystemError;
			}
			// Range inputs produce 1, -1, 0 or -2 from CompareVersionRangeResult; fixed versions
			// go to VersionComparer. With exact set, only 0 counts as installed.
			int compareResult = isVersionRangePattern ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.CompareVersionStrings(installedVersion, version);
			if (exact)
			{
				if (compareResult != 0)
				{
					return ComponentInstalledStatus.NotInstalled;
				}
				return ComponentInstalledStatus.Installed;
			}
			if (compareResult == 0)
			{
				return ComponentInstalledStatus.Installed;
			}
			// -2 means the range check gave no usable outcome. For example, a pattern that
			// VersionRangeChecker cannot place yields -2 and so NotInstalled, not Older or Newer.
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

		private string GetInstalledPackageVersion(string installedPackagesXmlFile, string packageId)
		{
			string installedVersion = string.Empty;
			try
			{
				// An apostrophe would end the quoted XPath literal built below, so such ids return
				// an empty version, which the caller treats as NotInstalled.
				if (packageId.Contains("'"))
				{
					return installedVersion;
				}
				XmlParameters xmlParameters = new XmlParameters();
				xmlParameters.LoadXml(installedPackagesXmlFile);
				// The id is lowercased, so an entry matches only if its Guid is stored in
				// lowercase in the XML.
				string query = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']";
				if (xmlParameters.QueryExists(query))
				{
					installedVersion = xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version");
					// Replaces the value from the line above with the largest of all matching
					// entries, compared as versions, so "10.0" beats "9.0".
					installedVersion = xmlParameters.QueryStringValues("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version").OrderByDescending((string v) => Version.TryParse(v, out Version parsed) ? parsed : null).FirstOrDefault();
					string installedDateQuery = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate";
					if (xmlParameters.QueryExists(installedDateQuery))
					{
						// A date string that DateTime.Parse rejects throws here and reaches the
						// catch below.
						_date = DateTime.Parse(xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate"));
					}
				}
				return installedVersion;
			}
			catch (Exception ex)
			{
				ErrorBase.HandleException(ex, rethrow: true);
				// This only runs if HandleException returns instead of throwing. The caller then
				// gets null and reports NotInstalled.
				installedVersion = null;
				return installedVersion;
			}
		}

		private static bool ValidateInstallVersionCheckInfoProvided(string packageId, string version)
		{
			// Both parts must parse after trimming. For example, "1.2.3" with a Guid-shaped id
			// gives true, while "latest" gives false, which leads to InvalidVersionCheckInfo.
			Version parsedVersion = null;
			if (Version.TryParse(version.Trim(), out parsedVersion))
			{
				Guid parsedGuid = Guid.Empty;
				return Guid.TryParse(packageId.Trim(), out parsedGuid);
			}
			return false;
		}

		public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
		{
			if (VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(inputVersionRange))
			{
				switch (VersionRangeChecker.Instance.GetMatchComponentResult(inputVersionRange, productFoundVersion))
				{
				case VersionMatchedResult.GreaterThanRange:
					return 1;
				case VersionMatchedResult.LessThanRange:
					return -1;
				case VersionMatchedResult.MatchedRange:
					return 0;
				}
			}
			// Reached for input that is not a predefined pattern and for any VersionMatchedResult
			// not listed in the switch.
			return -2;
		}

		public static string GetXMLFilePath()
		{
			// The "{0}" placeholder in the folder path is handed to
			// Utility.GetFilePathWithMajorVersion. The resulting directory is created if absent,
			// so even a read-only check can create a folder.
			string filePathWithMajorVersion = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DriveApplicationBuilderInstaller\\{0}"));
			if (!Directory.Exists(filePathWithMajorVersion))
			{
				Directory.CreateDirectory(filePathWithMajorVersion);
			}
			return Path.Combine(filePathWithMajorVersion, XMLFileName);
		}
	}
}
