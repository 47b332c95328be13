/*
 * Pairs a component with its install status from a version check, plus the install data and
 * expected version derived from it. The inconsistency reason starts as the status name and can be
 * changed separately.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	public class ComponentResultData : IComponentResult, IInConsistentComponent
	{
		private IComponentInfo componentInfo;

		private ComponentInstalledStatus compInstallStatus;

		private string expectedVersion;

		private IComponentInstallData compInstallData;

		private string inconsistentReason;

		public ComponentResultData(IComponentInfo compInfo, ComponentInstalledStatus compInstallStatus)
		{
			ErrorBase.Require(compInfo != null);
			componentInfo = compInfo;
			this.compInstallStatus = compInstallStatus;
			// Built after the status is known, so the checker's version and date are already
			// filled in by the time ComponentInstallData copies them.
			compInstallData = new ComponentInstallData(componentInfo);
			// File-list components expect their descriptor version, and all other types expect the
			// install-check version.
			expectedVersion = ((compInfo.CompType == ComponentType.FileListComponent) ? compInfo.CompVersion : compInfo.CompInstallCheckVersion);
			// For example, NotInstalled gives "NotInstalled". Setting CompInstallStatus later does
			// not update this text.
			inconsistentReason = this.compInstallStatus.ToString();
		}

		public IComponentInstallData GetCompInstallData => compInstallData;

		public ComponentInstalledStatus CompInstallStatus
		{
			get
			{
				return compInstallStatus;
			}
			set
			{
				compInstallStatus = value;
			}
		}

		public string ExpectedVersion => expectedVersion;

		public IComponentInstallData CompInstallData => compInstallData;

		public string InconsistentReason
		{
			get
			{
				return inconsistentReason;
			}
			set
			{
				inconsistentReason = value;
			}
		}
	}
}
