using System;
using System.Linq;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// ComponentInstallData holds data used for install data 
    /// </summary>
    public class ComponentInstallData : IComponentInstallData
    {
        #region Private data
        private IComponentInfo componentInfo;

        private Version compVersionInstalled;

        private ComponentType compType;

        private DateTime dateTime;

        private bool isInstallCheckInfoProvided;
        #endregion

        /// <summary>
        /// ComponentInstallData constructor
        /// </summary>
        /// <param name="compInfo">ComponentInfo </param>
        public ComponentInstallData(IComponentInfo compInfo)
        {
            Log.Detailed.Require(compInfo != null);
            this.componentInfo = compInfo;
            // Read from the checker at construction, so the check must already have run or this
            // captures the checker's unset version.
            this.compVersionInstalled = compInfo.CompVersChecker.ComponentInstalledVersion;
            this.compType = compInfo.CompType;
            // Same timing rule: a default DateTime is captured if the checker has not filled its
            // date yet.
            this.dateTime = compInfo.CompVersChecker.ComponentInstalledDate;

            // A non-empty install check id counts as enough check info on its own; key files are
            // only looked at when it is missing.
            this.isInstallCheckInfoProvided = !string.IsNullOrEmpty(compInfo.CompInstallCheckId);
            if (!this.isInstallCheckInfoProvided
                && compInfo.CompType == ComponentType.FileListComponent)
            {
                // FileListComponent, check if version check info is provided
                if (compInfo is FileListComponentInfo)
                {
                    var fileListComponent = compInfo as FileListComponentInfo;

                    // True only if every key file in every collection has a hash; an empty
                    // collection list also yields true.
                    this.isInstallCheckInfoProvided = fileListComponent.KeyFileCollections.TrueForAll(x => x.KeyFiles.TrueForAll(y => !string.IsNullOrEmpty(y.HashKey)));
                }
                else
                {
                    // For other file-list infos every key in CollKeyFiles must be non-empty; this
                    // throws if CollKeyFiles is null.
                    this.isInstallCheckInfoProvided = compInfo.CollKeyFiles.ToList().TrueForAll(compObj =>
                        !string.IsNullOrEmpty(compObj.Key));
                }
            }
        }

        /// <summary>
        /// Gets CompDescId
        /// </summary>
        public string CompDescId
        {
            get { return componentInfo.CompDescId; }
        }

        /// <summary>
        /// Gets component description version
        /// </summary>
        public string CompDescVersion
        {
            get { return componentInfo.CompVersion; }
        }

        /// <summary>
        /// Gets installcheck ID of the product installed on the machine
        /// </summary>
        public string CompInstalledProductKey
        {
            get { return componentInfo.CompInstallCheckId; }
        }

        /// <summary>
        /// Gets version of the product installed on the machine
        /// </summary>
        public System.Version CompInstalledProductVersion
        {
            get { return compVersionInstalled; }
        }

        /// <summary>
        /// Gets component name
        /// </summary>
        public string CompName
        {
            get { return componentInfo.CompName; }
        }

        /// <summary>
        /// Gets component description
        /// </summary>
        public string CompDescription
        {
            get { return componentInfo.ComponentDescription; }
        }

        /// <summary>
        /// Gets option name of the component from the install config file
        /// </summary>
        public string OptionName
        {
            get
            {
                return componentInfo.CompOptionName;
            }
        }

        /// <summary>
        /// Gets Date when the is product installed on the machine 
        /// </summary>
        public DateTime DateOfInstall
        {
            get { return dateTime; }
        }

        /// <summary>
        /// Gets Component type
        /// </summary>
        public ComponentType CompType
        {
            get { return compType; }
        }

        /// <summary>
        /// Gets a value indicating whether Component type
        /// </summary>
        public bool IsInstallCheckInfoProvided
        {
            get { return isInstallCheckInfoProvided; }
        }
    }
}
