using System;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    /// <summary>
    /// Helper class to help compare the versions with helper methods
    /// </summary>
    public static class VersionComparer
    {
        /// <summary>
        /// Helper method to compare the versions.
        /// </summary>
        /// <param name="versionToBeCompared"></param>
        /// <param name="withSpecifiedVersion"></param>
        /// <returns>
        /// Return the value as follows
        /// if (the version specified in the xml file) &lt; (actual version installed) 
        /// then return 1
        /// else if (the version specified in the xml file) &gt; (actual version installed) 
        /// then return -1
        /// else (the version specified in the xml file) == (actual version installed) 
        /// then return 0
        /// else return -2 on exception
        /// </returns>
        public static int CompareVersionStrings(string versionToBeCompared, string withSpecifiedVersion)
        {
            ErrorBase.Require(!String.IsNullOrEmpty(versionToBeCompared),
                "Paramteter versionToBeCompared is either null or empty.");
            ErrorBase.Require(!String.IsNullOrEmpty(withSpecifiedVersion),
                              "Paramteter withSpecifiedVersion is either null or empty.");
            Version ver1 = null;
            Version ver2 = null;
            try
            {
                Version.TryParse(versionToBeCompared, out ver1);
                Version.TryParse(withSpecifiedVersion, out ver2);
                // Unparsable text makes TryParse leave the out value null, mapped to -2 rather
                // than an exception.
                if ((ver1 == null)||(ver2==null))
                {
                    return -2;
                }
                ver1 = AppendDefaultValueToVersionProp(ver1);
                ver2 = AppendDefaultValueToVersionProp(ver2);
                // Padding returns null if the padded text fails to parse, and -2 is returned then
                // too.
                return ((ver1 != null) && (ver2 != null)) ? ver1.CompareTo(ver2) : -2;
            }
            catch (Exception)
            {
                return -2;
            }
        }

        /// <summary>
        /// Method to compare the version equality
        /// </summary>
        /// <param name="version1">version Specified1</param>
        /// <param name="version2">version Specified1</param>
        /// <returns>boolean</returns>
        public static bool CheckIfVersionStringsEqual(string version1, string version2)
        {
            ErrorBase.Require(!String.IsNullOrEmpty(version1), "Parameter version1 string is either null or empty.");
            ErrorBase.Require(!String.IsNullOrEmpty(version2), "Parameter version2 is either null or empty.");
            Version ver1 = null;
            Version ver2 = null;
            try
            {
                Version.TryParse(version1, out ver1);
                Version.TryParse(version2, out ver2);
                if ((ver1 == null) || (ver2 == null))
                {
                    return false;
                }
                ver1 = AppendDefaultValueToVersionProp(ver1);
                ver2 = AppendDefaultValueToVersionProp(ver2);
                return ver1.Equals(ver2);
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Method to check if the version to be compared belongs to the range.
        /// i.e. versionToBeCheckedInRange is in [inputVersionRange]
        /// </summary>
        /// <param name="inputVersionRange">range of verisions</param>
        /// <param name="versionToBeCheckedInRange">version to check if it belongs to the range</param>
        /// <returns>boolean</returns>
        public static bool IsComponentVersionRangeMatched(string inputVersionRange, string versionToBeCheckedInRange)
        {
            ErrorBase.Require(!String.IsNullOrEmpty(inputVersionRange), "Parameter inputVersionRange is either null or empty.");
            ErrorBase.Require(!String.IsNullOrEmpty(versionToBeCheckedInRange), "Parameter versionToBeCheckedInRange is either null or empty.");
            
            Version ver = null;
            try
            {
                Version.TryParse(versionToBeCheckedInRange, out ver);
                // A version that does not parse counts as outside the range.
                return (ver != null) ? VersionRangeChecker.Instance.IsComponentVersionRangeMatched(inputVersionRange, ver) : false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public static int CompareVersionRangeResult(string versionToBeChkd, string compInstldVersion)
        {
            Version ver = null;
            try
            {
                 Version.TryParse(compInstldVersion, out ver);
                 // -2 means the installed version did not parse; otherwise the range checker's
                 // result is returned.
                 return (ver != null) ? VersionRangeChecker.Instance.CompareVersionRangeResult(versionToBeChkd, ver) : -2;
            }
            catch (Exception)
            {
                return -2;
            }
        }

        #region Private methods
        /// <summary>
        /// Helper method to add default values to the Version properties if not available like 
        /// Revision if Build is available ..
        /// </summary>
        /// <param name="inputVersion">input version</param>
        /// <returns>"0" replared version</returns>
        private static Version AppendDefaultValueToVersionProp(Version inputVersion)
        {
            ErrorBase.Require(inputVersion != null, "Parameter inputVersion is either null or empty.");
            var versionStr = string.Empty;
            Version outVersion = null;
            try
            {
                versionStr = inputVersion.ToString();
                // All four parts at -1 cannot come from a parsed Version, whose major and minor
                // are always set; that branch would append to an empty string.
                if  (inputVersion.Major == -1 && inputVersion.Minor ==-1 && inputVersion.Build == -1 && inputVersion.Revision == -1 )
                {
                    versionStr = versionStr + "0.0.0.0";
                }
                else if (inputVersion.Minor == -1 && inputVersion.Build == -1 && inputVersion.Revision == -1)
                {
                    versionStr = versionStr + ".0.0.0";
                }
                else if (inputVersion.Build == -1 && inputVersion.Revision == -1)
                {
                    versionStr = versionStr + ".0.0";
                }
                else if (inputVersion.Revision == -1)
                {
                    versionStr = versionStr + ".0";
                }
                // A failed parse of the padded text yields null, which callers treat as a failed
                // comparison.
                Version.TryParse(versionStr, out outVersion);
                return outVersion;
            }
            catch (Exception)
            {
                return inputVersion;
            }


        }


        #endregion
        
    }
}
