using System;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// To compare two different versions
    /// </summary>
    public static class VersionComparer
    {
        /// <summary>
        /// To compare two version strings and find the greater version.
        /// 
        /// When using standard versioning schemes, you can compare the Major, Minor, Build, and 
        /// Revision properties as part of controlling access.
        /// The Version class supports any number of version components from 2 to 4. 
        /// However, when you create a Version object by using a constructor that lets you specify the version and build numbers,
        /// the object will have major and minor version numbers only. If you do not specify major, minor, build, and revision numbers 
        /// in the constructors, these properties remain undefined. 
        /// When the build and revision version components are undefined, they are set to -1 rather than 0. 
        ///
        /// </summary>
        /// <param name="versionToBeCompared">Expecting "X.X.X.X" format</param>
        /// <param name="withSpecifiedVersion">Expecting "X.X.X.X" format</param>   
        /// <returns>
        ///             Value                       Condition
        ///             -2                          An error condition exists
        ///             -1                          versionToBeCompared is earlier than withSpecifiedVersion
        ///              0                          versionToBeCompared is the same as withSpecifiedVersion
        ///              1                          versionToBeCompared is later than withSpecifiedVersion
        /// </returns>
        public static int CompareVersionStrings(string versionToBeCompared, string withSpecifiedVersion)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(versionToBeCompared), "Paramteter versionToBeCompared is either null or empty.");
            ErrorBase.Require(!string.IsNullOrEmpty(withSpecifiedVersion), "Paramteter withSpecifiedVersion is either null or empty.");
            
            Version ver1 = null;
            Version ver2 = null;

            try
            {
                Version.TryParse(versionToBeCompared, out ver1);
                Version.TryParse(withSpecifiedVersion, out ver2);

                if(ver1 == null || ver2 == null)
                {
                    return -2;
                }
                ver1 = AppendDefaultValueToVersionProp(ver1);
                ver2 = AppendDefaultValueToVersionProp(ver2);

                return ver1 != null && ver2 != null ? ver1.CompareTo(ver2) : -2;
            }
            catch
            {
                return -2;
            }

        }    

        /// <summary>
        /// To compare whether the given 2 version strings are equal.
        /// 
        /// When using standard versioning schemes, you can compare the Major, Minor, Build, and 
        /// Revision properties as part of controlling access.
        /// The Version class supports any number of version components from 2 to 4. 
        /// However, when you create a Version object by using a constructor that lets you specify the version and build numbers,
        /// the object will have major and minor version numbers only. If you do not specify major, minor, build, and revision numbers 
        /// in the constructors, these properties remain undefined. 
        /// When the build and revision version components are undefined, they are set to -1 rather than 0. 
        /// 
        /// </summary>
        /// <param name="version1">to compare with second version</param>
        /// <param name="version2">to compare with first version</param>
        /// <returns>true, if the verison 1 and version 2 are same</returns>
        public static bool CheckIfVersionStringsEqual(string version1, string version2)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(version1), "Parameter version1 string is either null or empty.");
            ErrorBase.Require(!string.IsNullOrEmpty(version2), "Parameter version2 is either null or empty.");

            Version ver1 = null;
            Version ver2 = null;

            try
            {
                Version.TryParse(version1, out ver1);
                Version.TryParse(version2, out ver2);

                if(ver1 == null || ver2 == null)
                {
                    return false;
                }
                ver1 = AppendDefaultValueToVersionProp(ver1);
                ver2 = AppendDefaultValueToVersionProp(ver2);

                return ver1.Equals(ver2);
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// To check if the given component range is matched with the version
        /// </summary>
        /// <param name="inputVersionRange"></param>
        /// <param name="versionToBeCheckedInRange"></param>
        /// <returns></returns>
        public static bool IsComponentVersionRangeMatched(string inputVersionRange, string versionToBeCheckedInRange)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(inputVersionRange), "Parameter inputVersionRange is either null or empty.");
            ErrorBase.Require(!string.IsNullOrEmpty(versionToBeCheckedInRange), "Parameter versionToBeCheckedInRange is either null or empty.");

            Version verToBeChkd = null;
            
            try
            {
                Version.TryParse(versionToBeCheckedInRange, out verToBeChkd);
                // A version string that does not parse gives false, not an exception.
                return  verToBeChkd != null ? VersionRangeChecker.Instance.IsComponentVersionRangeMatched(inputVersionRange, verToBeChkd) : false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// To compare within the range whether the installed version is less than/greater than within the specified range
        /// </summary>
        /// <param name="versionToBeChkd"></param>
        /// <param name="compInstldVersion"></param>
        /// <returns></returns>
        public static int CompareVersionRangeResult(string versionToBeChkd, string compInstldVersion)
        {
            Version installedVersion = null;
            
            try
            {
                
                Version.TryParse(compInstldVersion, out installedVersion);

                return  installedVersion != null ? VersionRangeChecker.Instance.CompareVersionRangeResult(versionToBeChkd, installedVersion) : -2;
            }
            catch
            {
                return -2;
            }
        }

        #region Private / Internal static class members

        private static Version AppendDefaultValueToVersionProp(Version inputVersion)
        {
            ErrorBase.Require(inputVersion != null, "Parameter inputVersion is either null or empty.");

            string inputVersionStr = string.Empty;
            Version outVersion = null;
            try
            {
                inputVersionStr = inputVersion.ToString();

                // set the default values in case not available
                if (inputVersion.Major == -1 && inputVersion.Minor == -1 && inputVersion.Build == -1 && inputVersion.Revision == -1)
                {
                    inputVersionStr += "0.0.0.0";
                }
                else  if (inputVersion.Minor == -1 && inputVersion.Build == -1 && inputVersion.Revision == -1)
                {
                    inputVersionStr += ".0.0.0";
                }
                else if (inputVersion.Build == -1 && inputVersion.Revision == -1)
                {
                    inputVersionStr += ".0.0";
                }
                else if (inputVersion.Revision == -1)
                {
                    inputVersionStr += ".0";
                }
                
                Version.TryParse(inputVersionStr, out outVersion);
                return outVersion;
            }
            catch
            {
                // On an exception the unpadded input is returned, so the comparison still runs but
                // without zero-filled parts.
                return inputVersion;
            }
        }

        #endregion

    }
}
