/*
 * Gathers what is known about an installed component from its IComponentInfo and that component's
 * version checker. The installed version and date are copied once in the constructor, while the
 * other properties read through to the component info.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	public class ComponentInstallData : IComponentInstallData
	{
		private IComponentInfo componentInfo;

		private Version compVersionInstalled;

		private ComponentType compType;

		private DateTime dateTime;

		private bool isInstallCheckInfoProvided;

		public ComponentInstallData(IComponentInfo compInfo)
		{
			ErrorBase.Require(compInfo != null);
			componentInfo = compInfo;
			// These are copied at construction, so this object must be built after
			// CheckIfComponentInstalled has run. Otherwise the version is null and the date is
			// default.
			compVersionInstalled = compInfo.CompVersChecker.ComponentInstalledVersion;
			compType = compInfo.CompType;
			dateTime = compInfo.CompVersChecker.ComponentInstalledDate;
			// A non-empty install-check id is enough. A file-list component also qualifies when
			// every key-file key is non-empty, and an empty key-file dictionary qualifies too,
			// since TrueForAll on an empty list is true.
			isInstallCheckInfoProvided = (!string.IsNullOrEmpty(compInfo.CompInstallCheckId) || (compInfo.CompType == ComponentType.FileListComponent && compInfo.CollKeyFiles.ToList().TrueForAll((KeyValuePair<string, Tuple<string, string>> compObj) => !string.IsNullOrEmpty(compObj.Key))));
		}

		public string CompDescId => componentInfo.CompDescId;

		public string CompDescVersion => componentInfo.CompVersion;

		public string CompInstalledProductKey => componentInfo.CompInstallCheckId;

		public Version CompInstalledProductVersion => compVersionInstalled;

		public string CompName => componentInfo.CompName;

		public string CompDescription => componentInfo.ComponentDescription;

		public string OptionName => componentInfo.CompOptionName;

		public DateTime DateOfInstall => dateTime;

		public ComponentType CompType => compType;

		public bool IsInstallCheckInfoProvided => isInstallCheckInfoProvided;
	}
}
