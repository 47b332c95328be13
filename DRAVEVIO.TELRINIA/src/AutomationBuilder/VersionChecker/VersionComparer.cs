using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// File name: VersionComparer.cs
    /// Description: Compares the version
    /// </summary>
    /// <summary>
    /// Represents utility for version comparisons
    /// </summary>
    public static class VersionComparer
    {
        #region Public Methods

        /// <summary>
        /// Compares the two input string version type
        /// 
        /// On entry   : One Input String Version and second input String Version
        /// On exit	   : Returns an integer indicating whether the version to be compared is less than,
        ///              equal to, or greater than the specified version
        /// </summary>
        /// <param name="versionToBeCompared">versionToBeCompared string</param>
        /// <param name="withSpecifiedVersion">withSpecifiedVersion string</param>
        /// <remarks>
        /// 1. Input Type is string.
        /// 2. If inputs are empty / Null string then throws ArgumentException.
        /// 3. The Equals(Base Class, String) method only the version object values of 
        ///    Major, Minor, Build and Revision for comparison.
        /// 4. Invalid Version string will throw Invalid Argument Exception
        /// </remarks>
        /// <example>
        /// <code>
        /// string version1 = "1.2.3.4";
        /// string version2 = "1.2.3";
        /// string version3 = "2.2.3.4";
        /// string version4 = "1-Apr-07";
        /// string version5 = "2.2.3.5";
        /// 
        /// int result1 = VersionComparer.CompareVersionStrings(version1, version2); // returns 1
        /// int result2 = VersionComparer.CompareVersionStrings(version1, version3); // returns -1
        /// int result3 = VersionComparer.CompareVersionStrings(version1, version4); // -2
        /// int result4 = VersionComparer.CompareVersionStrings(version3, version5); // returns -1
        /// 
        /// Checking for for Domino Wlan dll Version.
        /// 
        /// Windows Vista : 6.0.6000.18002
        ///
        /// Windows XP :  5.10.0.8, 5.30.42.0, 5.10.0.42, 10.7.2.0
        /// int result5 = VersionComparer.CompareVersionStrings("6.0.6000.18002", "5.10.0.8"); // returns 1
        /// int result6 = VersionComparer.CompareVersionStrings("6.0.6000.18002", "5.30.42.0"); // returns 1
        /// int result7 = VersionComparer.CompareVersionStrings("6.0.6000.18002", "5.10.0.42"); // returns 1
        /// int result8 = VersionComparer.CompareVersionStrings("6.0.6000.18002", "10.7.2.0"); // returns 1
        /// </code>
        /// </example>
        /// <returns>
        /// -1 : If the version is less than the specified version
        /// 0  : If the version is equal to the specified version
        /// 1  : If the version is greater than the specified version   
        /// -2 : Invalid Version string
        /// </returns>
        public static int CompareVersionStrings(string versionToBeCompared, string withSpecifiedVersion)
        {
            // Implement post conditions and check the input parameters
            Log.Detailed.Require(!String.IsNullOrEmpty(versionToBeCompared), "Paramteter versionToBeCompared is either null or empty.");
            Log.Detailed.Require(!String.IsNullOrEmpty(withSpecifiedVersion), "Paramteter withSpecifiedVersion is either null or empty.");

            Version versionNumber = null;
            Version versionNumberRef = null;

            int compareResult;

            try
            {
                // Execute some actual logic
                Version.TryParse(versionToBeCompared, out versionNumber);
                Version.TryParse(withSpecifiedVersion, out versionNumberRef);

                if (versionNumber == null || versionNumberRef == null)
                {
                    // -2 is a sentinel that callers must tell apart from -1, meaning "less than".
                    return -2;
                }

                // Append '-1' for the property which has no default value
                versionNumber = AppendDefaultValueToVersionProp(versionNumber);
                versionNumberRef = AppendDefaultValueToVersionProp(versionNumberRef);

                // Padding returns null if the rebuilt string fails to parse, hence the second null
                // check.
                compareResult = (versionNumber == null || versionNumberRef == null)
                                ? -2
                                : versionNumber.CompareTo(versionNumberRef);
            }
            catch
            {
                // If Require throws for empty input, that happens above the try, so empty
                // arguments are not mapped to -2.
                return -2;
            }

            // Implement post conditions
            return compareResult;
        }

        /// <summary>
        /// Checks for equality of version strings recieved as input.
        /// Both the version strings are converted to version objects for 
        /// comparison.
        /// Uses the metod Compare() in Version class for comparison.
        /// 
        /// On entry   : Two String Input version.
        /// On exit	   : Exception ArgumentException is thrown if the input version is null or empty string.
        /// </summary>
        /// <param name="version1">Version String</param>
        /// <param name="version2">Version String</param>
        /// <example>
        /// <code>
        ///     CheckIfVersionStringsEqual ("3.4.5.6", "5.4") returns False
        ///     CheckIfVersionStringsEqual ("3.4.5.6", "5.5.2.3") returns False
        ///     CheckIfVersionStringsEqual ("3.4.5.6", "3.2.4.6") returns False
        ///     CheckIfVersionStringsEqual ("3.4.5.6", "3.4.5.0") returns False
        /// </code>
        /// </example>
        /// <returns>True/False value, True: If the version is equal to the specified version, False: otherwise</returns>
        public static bool CheckIfVersionStringsEqual(string version1, string version2)
        {
            // Implement post conditions and check the input parameters
            Log.Detailed.Require(!String.IsNullOrEmpty(version1), "Parameter version1 string is either null or empty.");

            Log.Detailed.Require(!String.IsNullOrEmpty(version2), "Parameter version2 is either null or empty.");

            Version versionNumber = null;
            Version versionNumberRef = null;
            
            bool equality;
            try
            {

                // Execute some actual logic
                Version.TryParse(version1, out versionNumber);
                Version.TryParse(version2, out versionNumberRef);

                if (versionNumber == null || versionNumberRef == null)
                {
                    // Unparsable input returns false, indistinguishable from "not equal".
                    return false;
                }

                // Append '-1' for the property which has no default value
                versionNumber = AppendDefaultValueToVersionProp(versionNumber);
                versionNumberRef = AppendDefaultValueToVersionProp(versionNumberRef);

                equality = versionNumber.Equals(versionNumberRef);
            }
            catch
            {
                return false;
            }

            // Implement post conditions
            return equality;
        }

        /// <summary>
        /// Enhanced to check for the component version range matching complete
        /// .NetVersionSpec. Checks the reqVersion in the specified Version range is 
        /// satisified by the passed compVersion. 
        /// Input Param         -> Version Spec
        ///                         Eg. [ 1.0.0 , 2.0.0 ) ),( 1.2.0-alpha , 1.2.0-beta ],[ 1.2.0-alpha 
        ///     also could be        eg. 0.1 as minVersion ==> minVersion included
        ///                          eg (,1.0.0) ==> all versions less than 1.0.0
        ///     could be only        eg. 0.2.5 as minVersion==> minversion included
        ///     
        /// Checks the '-' conditions !=, >, <, <=, >=.
        /// 
        /// Input Parameter     ->     
        ///     [ 1.0.0 , 2.0.0 ) compVersion
        ///         This is a range of versions from Version 1.0.0 up to but not including 2.0.0 and this checks the from where the current version falls in range..
        ///     
        ///     [ 1.2.0-alpha , 1.2.0-beta ]
        ///         aAlphabetical comparison for 1.2.0-alpha and 1.2.0-beta from Version 1.2.0-alpha up to not including 1.2.0-beta
        ///     
        ///     [ 1.2.0-alpha   
        ///         to Positive infinity from 1.2.0-alpha
        /// 
        /// "//github.com/NuGet/NuGet2/blob/252339a0d6c414a35f548a4cd23a304a01c4766b/src/Core/SemanticVersion.cs"
        /// 
        /// On entry   : Two String Input version.
        /// On exit	   : Exception ArgumentException is thrown if the input version is null or empty string.
        /// </summary>
        /// <param name="inputVersionRange">Version Range for which the component is to be verified for. 
        ///                          Can be of form 1.0 or 2.0.1</param>
        /// <param name="versionToBeCheckedInRange">Version that is the current version of the component.</param>
        /// <example>
        /// <code>
        /// IsComponentVersionRangeMatched("2.1.0 && [2.1 && [2.2","2.2") ==> returns 1(True)
        /// IsComponentVersionRangeMatched("[1.0,[1.2","2.0") ==> returns 0(False)
        /// IsComponentVersionRangeMatched("[1.0,[1.2)","2.0") ==> returns 0(False)
        /// IsComponentVersionRangeMatched("[1.0,[1.2)","1.0") ==> returns 1(True)
        /// IsComponentVersionRangeMatched("[1.0,[1.2]","1.0") ==> returns 1(True)
        /// 
        /// 
        /// IsComponentVersionRangeMatched("[1.0, 2.0] ","2.0") ==> returns 1(True)
        /// IsComponentVersionRangeMatched(" > 2.0 < 3.3 ","2.0") ==> returns 0(False)
        /// IsComponentVersionRangeMatched(" > 2.0 < 3.3.2 ","2.0") ==> returns 0(False),
        /// as this checks only till 2 fields.
        /// 
        /// IsComponentVersionRangeMatched(" > 2.0 < 3.3.2 ","3.3") ==> returns 0(False)
        /// IsComponentVersionRangeMatched("2.2","2.2") ==> returns 1(True)
        /// IsComponentVersionRangeMatched("2.2","2.2.1") ==> returns 1(True)
        /// IsComponentVersionRangeMatched("2.2","2.2.1.2") ==> returns -2
        /// </code>
        /// </example>
        /// <returns>True/False value, True: If the version matches the condition=>
        ///                             If the compVersion is greater then or equal to minVersion 
        ///                             and less then or equal to maxVersion. 
        ///                             False: if either maxVersion or minVersion is null or 
        ///                             otherwise</returns>      
        public static bool IsComponentVersionRangeMatched (string inputVersionRange, string versionToBeCheckedInRange) 
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(inputVersionRange), 
                "Parameter inputVersionRange is either null or empty.");

            Log.Detailed.Require(!String.IsNullOrEmpty(versionToBeCheckedInRange), 
                "Parameter versionToBeCheckedInRange is either null or empty.");

            Version versionToBeChecked = null;
            bool versionInRangePresent;

            try
            {
                // Execute some actual logic
                Version.TryParse(versionToBeCheckedInRange, out versionToBeChecked);
                // An unparsable component version gives false without consulting the range
                // checker; any exception from the range parser also ends as false.
                versionInRangePresent = versionToBeChecked != null
                                        ? VersionRangeChecker.Instance.IsComponentVersionRangeMatched (
                                                  inputVersionRange, versionToBeChecked)
                                        : false;
            }
            catch
            {
                return false;
            }

            // Implement post conditions
            return versionInRangePresent;
        }

        /// <summary>
        /// Compare range spec result against the component version whether previous version > new version or vice versa. For < the result should be negative, for > the result should be positive
        /// </summary>
        /// <param name="versionToBeChkd">Version spec</param>
        /// <param name="compInstldVersion">Installed component version</param>
        /// <returns>returns negative, zero, or positive correspond to less than, equals, or greater than compare result</returns>
        public static int CompareVersionRangeResult(string versionToBeChkd, string compInstldVersion)
        {
            Version installedVersion = null;
            int compareResult;

            try
            {
                // Execute some actual logic
                System.Version.TryParse(compInstldVersion, out installedVersion);
                // No null or empty guard here unlike the other methods; an unparsable installed
                // version gives -2, which callers must not read as "less than".
                compareResult = installedVersion != null
                    ? VersionRangeChecker.Instance.CompareVersionRangeResult(versionToBeChkd, installedVersion)
                    : -2;
            }
            catch
            {
                return -2;
            }

            return compareResult;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Enhanced to append default value to version property when the version have no default values.
        /// Default value for version is -1 # If a VersionString As "1" then this function makes it "1.-1.-1.-1",
        /// which is same as that of version class
        /// 
        /// Example : Version class has a default value of '-1' in the following cases
        ///     Case 1. Instance of List<Version> class, with one containing only Version '1' probably list of unique tags.  
        ///             It returns a list it containts 1.-1.-1.-1., as Default Constructor of Version is 
        ///             public Version (int major, int minor, int build, int revision)
        ///     Case 2. Instance of list with only major, and minor Version defined like '1.2' it would return 1.2.-1.-1, as it is a constructor 
        ///             public Version (int major, int minor, int build)
        ///     Case 3. Instance would return 1.2.3.-1 if only 3 paramteres are defined, because it is a 
        ///             public Version (int major, int minor)
        /// 
        /// This function identified the which of the combination of input version and append -1 value for
        /// the version property which has no default values.
        /// 
        /// On entry   : Input Version Property
        /// On exit	   : Returns the Up-Cast micro version
        /// </summary>
        /// <param name="inputVersion">inputVersion string</param>
        /// <returns>Returns the Up-Cast micro Version Property</returns>       
        private static Version AppendDefaultValueToVersionProp(Version inputVersion)
        {
            // Check the input parameters
            Log.Detailed.Require(inputVersion != null, "Parameter inputVersion is either null or empty.");

            string returnVersion = string.Empty;
            Version returnVersionObj = null;

            try
            {
                // Version.ToString prints only the defined parts, e.g. "1.2" for a two-part
                // version, so the suffix appended below completes it to four parts.
                returnVersion = inputVersion.ToString();

                switch (inputVersion.Major)
                {
                    case -1:
                        // Unreachable for values from Version.TryParse, which always defines major
                        // and minor; it would yield an unparsable string, and then null.
                        returnVersion = returnVersion + "0.0.0.0";
                        break;
                    default:
                        switch (inputVersion.Minor)
                        {
                            case -1:
                                returnVersion = returnVersion + ".0.0.0";
                                break;
                            default:
                                switch (inputVersion.Build)
                                {
                                    case -1:
                                        returnVersion = returnVersion + ".0.0";
                                        break;
                                    default:
                                        switch (inputVersion.Revision)
                                        {
                                            case -1:
                                                returnVersion = returnVersion + ".0";
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                        break;
                }

                // Null is returned if the rebuilt string does not parse; callers check for that.
                Version.TryParse(returnVersion, out returnVersionObj);

                // Implement post conditions
                return returnVersionObj;
            }
            catch
            {
                return inputVersion;
            }
        }
        #endregion
    }
}
