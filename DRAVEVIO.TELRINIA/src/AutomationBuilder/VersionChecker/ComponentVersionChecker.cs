using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Component version check base class is an abstract base class for component version check, and has a protected contructor.
    /// </summary>
    public abstract class ComponentVersionChecker
    {
        /// <summary>
        /// Gets or sets ComponentInfoList
        /// </summary>
        public IList<IComponentInfo> ComponentInfoList { get; set; } = new List<IComponentInfo>();

        /// <summary>
        /// Virtual method checks if the installed component
        /// </summary>
        /// <returns>result in a ComponentInstalledStatus</returns>
        public abstract ComponentInstalledStatus CheckIfComponentInstalled();

        /// <summary>
        /// Gets Component Installed Version <see cref="Version"/>
        /// </summary>
        public abstract System.Version ComponentInstalledVersion { get; }

        /// <summary>
        /// Method used to compare input versions.
        /// </summary>
        /// <param name="inputVersionRange">input version to compare</param>
        /// <param name="productFoundVersion">Installed Version of Product to compare with</param>
        /// <returns>Result of version comparison</returns>
        public abstract int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion);

        /// <summary>
        /// Gets Component Installed Date <see cref="DateTime"/>
        /// </summary>
        public abstract DateTime ComponentInstalledDate { get; }
    }
}
