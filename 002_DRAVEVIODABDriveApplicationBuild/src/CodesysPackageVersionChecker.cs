using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	/// <summary>
	/// Checks a package against the installed packages XML under common application data.
	/// </summary>
	internal class CodesysPackageVersionChecker : ComponentVersionChecker
	{
		private string productId;

		private string productVersion;

		private bool isExactVersion;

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
			string xMLFilePath = GetXMLFilePath();
			ErrorBase.Require(!string.IsNullOrEmpty(xMLFilePath));
			// A missing XML means no package was ever recorded, reported as NotInstalled rather
			// than an error.
			if (!File.Exists(xMLFilePath))
			{
				return ComponentInstalledStatus.NotInstalled;
			}
			return CheckIsCodesysPackageInstalled(xMLFilePath, productId, productVersion, isExactVersion);
		}

		public override Version ComponentInstalledVersion => compInstalledVersion;

		public override DateTime ComponentInstalledDate => _date;

		private ComponentInstalledStatus CheckIsCodesysPackageInstalled(string installedPackagesXmlFile, string packageId, string version, bool exact)
		{
			// A range pattern skips the plain version and Guid validation, so a malformed package
			// id with a range still reaches the lookup.
			bool flag = VersionRangeChecker.Instance.IsPredefinedPatternTypeMatched(version);
			if (!flag && !ValidateInstallVersionCheckInfoProvided(packageId, version))
			{
				return ComponentInstalledStatus.InvalidVersionCheckInfo;
			}
			string text = string.Empty;
			text = GetInstalledPackageVersion(installedPackagesXmlFile, packageId);
			if (string.IsNullOrEmpty(text))
			{
				return ComponentInstalledStatus.NotInstalled;
			}
			try
			{
				compInstalledVersion = new Version(text.ToString());
			}
			catch
			{
				return ComponentInstalledStatus.SystemError;
			}
			// Result is 0 for a match, positive for newer, negative for older, and -2 when a range
			// could not be evaluated.
			int num = flag ? CompareVersionRangeResult(version, compInstalledVersion) : VersionComparer.ComapreVersionStrings(text, version);
			if (exact)
			{
				if (num != 0)
				{
					return ComponentInstalledStatus.NotInstalled;
				}
				return ComponentInstalledStatus.Installed;
			}
			if (num == 0)
			{
				return ComponentInstalledStatus.Installed;
			}
			// Checked before the sign tests because -2 would otherwise read as
			// OlderVersionInstalled.
			if (num == -2)
			{
				return ComponentInstalledStatus.NotInstalled;
			}
			if (num > 0)
			{
				return ComponentInstalledStatus.NewerVersionInstalled;
			}
			if (num < 0)
			{
				return ComponentInstalledStatus.OlderVersionInstalled;
			}
			return ComponentInstalledStatus.Unknown;
		}

		private string GetInstalledPackageVersion(string installedPackagesXmlFile, string packageId)
		{
			string text = string.Empty;
			try
			{
				// An apostrophe would end the quoted Guid in the XPath query, so such ids are
				// treated as not installed.
				if (packageId.Contains("'"))
				{
					return text;
				}
				XmlParameters xmlParameters = new XmlParameters();
				xmlParameters.LoadXml(installedPackagesXmlFile);
				// Ids are lowercased, so entries in the XML must hold lowercase Guids to be found.
				string query = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']";
				if (xmlParameters.QueryExists(query))
				{
					text = xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version");
					// Replaces the value from the line above with the largest of all matching
					// entries, compared as strings, so "9.0" beats "10.0".
					text = xmlParameters.QueryStringValues("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/Version").Max();
					string query2 = "/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate";
					if (xmlParameters.QueryExists(query2))
					{
						// Parsed with the current culture; a bad date throws into the handler
						// below.
						_date = DateTime.Parse(xmlParameters.QueryString("/InstalledPackages/Package[Guid='" + packageId.ToLower() + "']/InstallationDate"));
					}
				}
				return text;
			}
			catch (Exception ex)
			{
				ErrorBase.HandleException(ex, rethrow: true);
				text = null;
				return text;
			}
		}

		private static bool ValidateInstallVersionCheckInfoProvided(string packageId, string version)
		{
			Version result = null;
			if (Version.TryParse(version.Trim(), out result))
			{
				Guid result2 = Guid.Empty;
				return Guid.TryParse(packageId.Trim(), out result2);
			}
			return false;
		}

		/// <summary>
		/// Maps a range match to the same codes as a plain comparison; -2 when the text is no known
		/// pattern or the result is none of the three.
		/// </summary>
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
			return -2;
		}

		public static string GetXMLFilePath()
		{
			// The path contains a {0} placeholder presumably filled with a major version, giving
			// one folder per version.
			string filePathWithMajorVersion = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DriveApplicationBuilderInstaller\\{0}"));
			if (!Directory.Exists(filePathWithMajorVersion))
			{
				// Created so the returned path's folder always exists; the XML file itself may
				// still be missing.
				Directory.CreateDirectory(filePathWithMajorVersion);
			}
			return Path.Combine(filePathWithMajorVersion, "InstalledPackages.xml");
		}
	}
}
