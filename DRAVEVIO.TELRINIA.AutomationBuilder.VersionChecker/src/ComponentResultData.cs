using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Holds the component installed result.
    /// </summary>
    public class ComponentResultData : IComponentResult, IInConsistentComponent
    {
        private IComponentInfo componentInfo;
        private ComponentInstalledStatus compInstallStatus;
        private string expectedVersion;
        private IComponentInstallData compInstallData;
        private string inconsistentReason;

        /// <summary>
        /// Initializes a new instance of <see cref="ComponentResultData"/>
        /// </summary>
        /// <param name="compInfo">Input component data</param>
        /// <param name="compInstallStatus">Input component installed status</param>
        public ComponentResultData(IComponentInfo compInfo, ComponentInstalledStatus compInstallStatus)
        {
            Log.Detailed.Require(compInfo != null);
            this.componentInfo = compInfo;
            this.compInstallStatus = compInstallStatus;
            // Install data is taken now, so the checker must have run before this result is built.
            this.compInstallData = new ComponentInstallData(componentInfo);
            // File list components carry their expected version in the description version; the
            // other types use the install check version.
            this.expectedVersion = compInfo.CompType.Equals(ComponentType.FileListComponent) ? compInfo.CompVersion : compInfo.CompInstallCheckVersion;
            // The reason starts as the status name and is not updated when CompInstallStatus is
            // set later.
            inconsistentReason = this.compInstallStatus.ToString();
        }

        /// <summary>
        /// Gets the component install data
        /// </summary>
        public IComponentInstallData GetCompInstallData
        {
            get { return this.compInstallData; }
        }

        #region IComponentResult Members

        /// <summary>
        /// Gets or Sets component installed status
        /// </summary>
        public ComponentInstalledStatus CompInstallStatus
        {
            get
            {
                return this.compInstallStatus;
            }

            set
            {
                this.compInstallStatus = value;
            }
        }

        /// <summary>
        /// Gets the expected version (version given in the product description xml)
        /// </summary>
        public string ExpectedVersion
        {
            get { return this.expectedVersion; }
        }

        /// <summary>
        /// Gets the component install data
        /// </summary>
        public IComponentInstallData CompInstallData
        {
            get { return compInstallData; }
        }

        /// <summary>
        /// Gets or sets the inconsistent reason SA and UD.
        /// This property is applicable only in the SA and UD
        /// </summary>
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
        #endregion

    }
}
