using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Abstract base class for Version Checker
    /// </summary>
    public abstract class ComponentVersionChecker
    {
        /// <summary>
        /// Checks if the compoent is instaled
        /// </summary>
        /// <returns>ComponentInstalledStatus</returns>
        public abstract ComponentInstalledStatus CheckIfComponentInstalled();

        /// <summary>
        /// Installed version found by the last check; null until a check succeeds.
        /// </summary>
        public abstract Version ComponentInstalledVersion { get; }

        /// <summary>
        /// Compare input range version string with installed version instance
        /// </summary>
        /// <param name="inputVersionRange">Input version range string</param>
        /// <param name="productFoundVersion">Installed Product version</param>
        /// <returns>returns the comparison result as int
        /// 0 if inputVersionRange matches productInstalledVersion
        /// &lt; 0 inputVersionRange is less than productInstalledVersion
        /// &gt; 0 inputVersionRange is greater than productInstalledVersion
        /// -2 input version provided is not of acceptable format</returns>
        public abstract int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion);

        /// <summary>
        /// Installed date found by the last check; DateTime.MinValue when unknown.
        /// </summary>
        public abstract DateTime ComponentInstalledDate { get; }

        /// <summary>
        /// Other description entries for the same component, used by file list checks to recognise
        /// a different installed version.
        /// </summary>
        public IList<IComponentInfo> ComponentInfoList { get; set; }
    }
}
