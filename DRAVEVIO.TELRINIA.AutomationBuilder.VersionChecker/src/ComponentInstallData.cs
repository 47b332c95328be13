using System;
using System.Linq;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Holds the installed data of components intended for use in the overview window
    /// </summary>
    public class ComponentInstallData : IComponentInstallData
    {
        private IComponentInfo componentInfo;
        private Version compVersionInstalled;
        private ComponentType compType;
        private DateTime dateTime;
        private bool isInstallCheckInfoProvided;

        /// <summary>
        /// Initializes a new instance of <see cref="ComponentInstallData"/>
        /// </summary>
        /// <param name="compInfo">Input instance of <see cref="IComponentInfo"/></param>
        public ComponentInstallData(IComponentInfo compInfo)
        {
            // Every value below is read once here, so the checker's install check must already
            // have run or the version and date are still their defaults.
            Log.Detailed.Require(compInfo != null);
            this.componentInfo = compInfo;
            // For a component type with no checker, CompVersChecker is null and this line throws.
            this.compVersionInstalled = compInfo.CompVersChecker.ComponentInstalledVersion;
            this.compType = compInfo.CompType;
            this.dateTime = compInfo.CompVersChecker.ComponentInstalledDate;
            // A component counts as checkable if it has an install check id, or if it is a file
            // list whose every entry has a non-empty hash key; an empty file list passes
            // TrueForAll and also counts.
            this.isInstallCheckInfoProvided = !string.IsNullOrEmpty(compInfo.CompInstallCheckId) ||
                                                (compInfo.CompType.Equals(ComponentType.FileListComponent) &&
                                                 compInfo.CollKeyFiles.ToList().TrueForAll(compObj => !string.IsNullOrEmpty(compObj.Key)));
        }

        /// <summary>
        /// Gets component description id
        /// </summary>
        public string CompDescId
        {
            get
            {
                return componentInfo.CompDescId;
            }
        }

        /// <summary>
        /// Gets component version provided in the descritpion xml
        /// </summary>
        public string CompDescVersion
        {
            get
            {
                return componentInfo.CompVersion;
            }
        }

        /// <summary>
        /// Gets the component installed key specified
        /// </summary>
        public string CompInstalledProductKey
        {
            get
            {
                return componentInfo.CompInstallCheckId;
            }
        }

        /// <summary>
        /// Gets the installed product version
        /// </summary>
        public Version CompInstalledProductVersion
        {
            get
            {
                return this.compVersionInstalled;
            }
        }

        /// <summary>
        /// Gets the component name
        /// </summary>
        public string CompName
        {
            get { return componentInfo.CompName; }
        }

        /// <summary>
        /// Gets the description of the component
        /// </summary>
        public string CompDescription
        {
            get { return componentInfo.ComponentDescription; }
        }

        /// <summary>
        /// Gets the option name of the component
        /// </summary>
        public string OptionName
        {
            get { return componentInfo.CompOptionName; }
        }

        /// <summary>
        /// Gets the date of instal
        /// </summary>
        public DateTime DateOfInstall
        {
            get { return this.dateTime; }
        }

        /// <summary>
        /// Gets the component type
        /// </summary>
        public ComponentType CompType
        {
            get { return this.compType; }
        }

        /// <summary>
        /// Gets true if there is install check info are provided in the description xml else returns false.
        /// </summary>
        public bool IsInstallCheckInfoProvided
        {
            get
            {
                return isInstallCheckInfoProvided;
            }
        }
    }
}
