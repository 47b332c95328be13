/*
 * Base contract for the checkers: CheckIfComponentInstalled fills the installed version and date.
 * The range comparison shown returns 1, -1, 0 or -2.
 */
using System;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	public abstract class ComponentVersionChecker
	{
		public abstract Version ComponentInstalledVersion
		{
			get;
		}

		public abstract DateTime ComponentInstalledDate
		{
			get;
		}

		public abstract ComponentInstalledStatus CheckIfComponentInstalled();

		public abstract int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion);
	}
}
