/*
 * Treats a component as installed when every listed key file exists and matches its expected MD5
 * hash. It then reports the descriptor version as the installed version and a file creation time
 * as the install date.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	internal class FileComponentVersionChecker : ComponentVersionChecker
	{
		private Dictionary<string, Tuple<string, string>> keyFileIdPathColl;

		private Version compInstalledVersion;

		private string compXmlVersion;

		private Version parsedVersion;

		private DateTime _date;

		public FileComponentVersionChecker(Dictionary<string, Tuple<string, string>> keyFileCollection, string compVersion)
		{
			keyFileIdPathColl = keyFileCollection;
			compXmlVersion = compVersion;
		}

		public override Version ComponentInstalledVersion => compInstalledVersion;

		public override DateTime ComponentInstalledDate => _date;

		public override ComponentInstalledStatus CheckIfComponentInstalled()
		{
			ErrorBase.Require(keyFileIdPathColl != null);
			try
			{
				// Each key is the expected hash and Item1 is the file path. The first file that is
				// missing or mismatched stops the loop with NotInstalled.
				foreach (string key in keyFileIdPathColl.Keys)
				{
					if (!File.Exists(keyFileIdPathColl[key].Item1))
					{
						ErrorBase.WriteToLog($"File {Path.GetFileNameWithoutExtension(keyFileIdPathColl[key].Item1)} doesnot exist.");
						return ComponentInstalledStatus.NotInstalled;
					}
					if (!HashCheckUtility.CheckIfHashedFilesEqual(keyFileIdPathColl[key].Item1, HashAlgorithmType.MD5, key))
					{
						ErrorBase.WriteToLog($"File hash of {Path.GetFileNameWithoutExtension(keyFileIdPathColl[key].Item1)} does not matches.");
						return ComponentInstalledStatus.NotInstalled;
					}
					// This is overwritten on every pass, so it ends as the creation time of the
					// last file checked. An empty collection leaves it at its default and still
					// returns Installed.
					_date = File.GetCreationTime(keyFileIdPathColl[key].Item1);
				}
				// The version comes from the descriptor, not from the files. Text that does not
				// parse leaves it null even though the status is Installed.
				compInstalledVersion = (Version.TryParse(compXmlVersion, out parsedVersion) ? parsedVersion : null);
				return ComponentInstalledStatus.Installed;
			}
			catch
			{
				// Any exception during file or hash access, for example while reading a file, is
				// reported as SystemError.
				return ComponentInstalledStatus.SystemError;
			}
		}

		public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
		{
			// Range patterns are never matched for file lists, so this always returns the "no
			// outcome" value -2.
			return -2;
		}
	}
}
