using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Class for Holding result of a component.
    /// </summary>
    public class ComponentResultData : IComponentResult, IInConsistentComponent
    {
        #region Private data
        private IComponentInfo componentInfo;
        #endregion

        private ComponentInstalledStatus compInstallStatus;
        private string expectedVersion;
        private IComponentInstallData compInstallData;
        private string inconsistentReason;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentResultData" /> class.
        /// </summary>
        /// <param name="compInfo">component Info</param>
        /// <param name="compInstallStatus">compInstallStatus result of the component</param>
        public ComponentResultData(IComponentInfo compInfo, ComponentInstalledStatus compInstallStatus)
        {
            Log.Detailed.Require(compInfo != null);
            this.componentInfo = compInfo;
            this.compInstallStatus = compInstallStatus;
            // Install data is built now, so it reflects the checker's installed version and date
            // as of this moment.
            this.compInstallData = new ComponentInstallData(this.componentInfo);
            // File-list components are compared against the description version; all other types
            // use the install check version.
            if (compInfo.CompType.Equals(ComponentType.FileListComponent))
            {
                this.expectedVersion = compInfo.CompVersion;
            }
            else
            {
                this.expectedVersion = compInfo.CompInstallCheckVersion;
            }

            // Defaults the reason to the status name; callers may overwrite it through the setter.
            this.inconsistentReason = this.compInstallStatus.ToString();
        }

        /// <summary>
        /// Gets ComponentInstall Data
        /// </summary>
        public IComponentInstallData GetCompInstallData
        {
            get { return this.compInstallData; }
        }

        /// <summary>
        /// Gets or sets compInstallStatus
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
        /// Gets ExpectedVersion
        /// </summary>
        public string ExpectedVersion
        {
            get { return this.expectedVersion; }
        }

        /// <summary>
        /// Gets Component Install Data
        /// </summary>
        public IComponentInstallData CompInstallData
        {
            get
            {
                return this.compInstallData;
            }
        }

        /// <summary>
        /// Gets or sets InconsistentReason
        /// </summary>
        public string InconsistentReason
        {
            get
            {
                return this.inconsistentReason;
            }

            set
            {
                this.inconsistentReason = value;
            }
        }
    }
}
