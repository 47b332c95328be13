using System;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using System.Collections;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Offers both a shared Instance and a public constructor; either way, the range and version
    /// live in mutable properties that every public method overwrites with its own arguments.
    /// </summary>
    public sealed class VersionRangeChecker
    {
        //Initializes a new instance of VersionRangeChecker
        private VersionRangeChecker() { }

        /// <summary>
        /// Built once through the private parameterless constructor, so its InputVersion and
        /// ProductVersionFound are null until a public method sets them.
        /// </summary>
        private static readonly VersionRangeChecker instance = new VersionRangeChecker();

        public static VersionRangeChecker Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Range text in interval notation; every public method sets it, and all pattern and
        /// extraction helpers read it.
        /// </summary>
        public String InputVersion { get; private set; }
        /// <summary>
        /// Compared with Version.CompareTo, which orders major, minor, build and then revision, and
        /// treats an unset component as below zero, so 1.2 sorts before 1.2.0.0.
        /// </summary>
        public Version ProductVersionFound { get; private set; }

        private string closedIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\]$";
        /// <summary>
        /// Matches "[a,b)", which includes the lower bound and excludes the upper.
        /// </summary>
        private string halfOpenIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\)$";
        /// <summary>
        /// Matches "(a,INF)", which excludes the lower bound and has no upper bound; the next field
        /// accepts "]" after INF, and the closing bracket has no effect on the comparison.
        /// </summary>
        private string higherIntervalFirstPattern = @"^\((\d*\.){3}\d*,INF\)$";
        private string higherIntervalSecondPattern = @"^\((\d*\.){3}\d*,INF\]$";
        /// <summary>
        /// Matches "[a,INF)" and, with the next field, "[a,INF]", which include the lower bound and
        /// have no upper bound.
        /// </summary>
        private string higherEqualIntervalFirstPattern = @"^\[(\d*\.){3}\d*,INF\)$";
        private string higherEqualIntervalSecondPattern = @"^\[(\d*\.){3}\d*,INF\]$";
        /// <summary>
        /// Matches "(a,b)", which excludes both ends. The brackets and the INF token differ between
        /// families, so any text matches at most one of them.
        /// </summary>
        private string allIntervalPattern = @"^\((\d*\.){3}\d*,(\d*\.){3}\d*\)$";
        //Initializes a new instance of VersionRangeChecker
        public VersionRangeChecker(String inputVersion, Version productVersionFound)
        {
            // The public methods overwrite both properties with their own arguments, so these
            // values only matter until the first such call.
            this.InputVersion = inputVersion;
            this.ProductVersionFound = productVersionFound;
        }
        public bool IsPredefinedPatternTypeMatched(String inputVersion)
        {
            // Stored before classification because the pattern helpers read the property, not a
            // parameter.
            this.InputVersion = inputVersion;
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            PatternMatched matchedPattern = PredefinedPatternTypeMatched();
            return matchedPattern != PatternMatched.None;
        }
        /// <summary>
        /// Returns true only when the text matches a pattern, the needed bounds parse, and the
        /// product version satisfies that pattern's inclusive or exclusive ends; unparsable bounds
        /// yield false.
        /// </summary>
        public Boolean IsComponentVersionRangeMatched(String inputRangeVersion, Version productFoundVersion)
        {
            Log.Detailed.Require(inputRangeVersion != null);
            Log.Detailed.Require(productFoundVersion != null);
            this.InputVersion = inputRangeVersion;
            this.ProductVersionFound = productFoundVersion;
            PatternMatched matchedPattern = PredefinedPatternTypeMatched();
            if (matchedPattern == PatternMatched.None)
            {
                return false;
            }
            else
            {
                // Holds two entries for bounded ranges and at most one for the INF forms.
                IList<Version> lstVersion = this.ExtractVersionsFromInputText();
                return IsVersionPatternMatched(matchedPattern, lstVersion);
            }
        }
        /// <summary>
        /// Follows the same flow as IsComponentVersionRangeMatched but returns a
        /// VersionMatchedResult that tells whether the version is below, inside or above the range,
        /// or NotMatched when the text or its bounds cannot be used.
        /// </summary>
        public VersionMatchedResult GetMatchComponentResult(String inputRangeVersion, Version productFoundVersion)
        {
            this.InputVersion = inputRangeVersion;
            this.ProductVersionFound = productFoundVersion;
            PatternMatched matchedPattern = PredefinedPatternTypeMatched();
            if (matchedPattern == PatternMatched.None)
            {
                return VersionMatchedResult.NotMatched;
            }
            else
            {
                IList<Version> lstVersion = this.ExtractVersionsFromInputText();
                return IsVersionMatchedResult(matchedPattern, lstVersion);
            }
        }
        public int CompareVersionRangeResult(String inputRangeVersion, Version productFoundVersion)
        {
            this.InputVersion = inputRangeVersion;
            this.ProductVersionFound = productFoundVersion;
            // Both the check and the comparison run on the shared Instance, which stores these
            // arguments in its own properties; the values set on this object above serve only as
            // the arguments passed along.
            if (Instance.IsPredefinedPatternTypeMatched(this.InputVersion))
            {
                VersionMatchedResult result = Instance.GetMatchComponentResult(this.InputVersion, this.ProductVersionFound);
                if (result.Equals(VersionMatchedResult.MatchedRange))
                {
                    return 0; //version found in version specified range
                }
                else if (result.Equals(VersionMatchedResult.LessThanRange))
                {
                    return -1;//version found is less than range
                }
                else if (result.Equals(VersionMatchedResult.GreaterThanRange))
                {
                    return 1;//version fonund is greater than range
                }
                else
                {
                    // Reached when the text has a valid shape but a bound failed to parse, so the
                    // list was too short.
                    return -2; //either version found or range invalid
                }
            }
            else
            {
                return -2; //either version found or range invalid
            }
        }
        /// <summary>
        /// Each pattern helper tests the stored InputVersion against anchored patterns, so any
        /// leading or trailing space makes the text fail to match.
        /// </summary>
        private Boolean IsClosePatternMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            Match closedIntervalMatch = Regex.Match(this.InputVersion, closedIntervalPattern);
            return closedIntervalMatch.Success;
        }
        private Boolean IsHalfOpenPatternMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            Match halfOpenIntervalMatch = Regex.Match(this.InputVersion, halfOpenIntervalPattern);
            return halfOpenIntervalMatch.Success;
        }
        /// <summary>
        /// Either closing bracket after INF is accepted, giving the same classification.
        /// </summary>
        private Boolean IsHigherPatternMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            Match higherIntervalFirstMatch = Regex.Match(this.InputVersion, higherIntervalFirstPattern);
            Match higherIntervalSecondMatch = Regex.Match(this.InputVersion, higherIntervalSecondPattern);
            return (higherIntervalFirstMatch.Success || higherIntervalSecondMatch.Success);
        }
        private Boolean IsHigherEqualPatternMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            Match higherEqualIntervalFirstMatch = Regex.Match(this.InputVersion, higherEqualIntervalFirstPattern);
            Match higherEqualIntervalSecondMatch = Regex.Match(this.InputVersion, higherEqualIntervalSecondPattern);
            return (higherEqualIntervalFirstMatch.Success || higherEqualIntervalSecondMatch.Success);
        }
        private Boolean IsAllVersionPatternMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            Match allIntervalMatch = Regex.Match(this.InputVersion, allIntervalPattern);
            return allIntervalMatch.Success;
        }
        private IList<Version> ExtractVersionsFromInputText()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            char[] charsToTrim = { '(', ')','[', ']','I', 'N', 'F'};
            string[] versionArray = this.InputVersion.Trim(charsToTrim).Split(new Char[] { ',' });
            IList<Version> lstVersion = new List<Version>();
            foreach (String version in versionArray)
            {
                Version parsedVersion = null;
                try
                {
                    // The Version constructor throws for empty text, an empty part such as in
                    // "1..3.4", or a part too large for an int; each failure is logged and that
                    // item dropped, so callers see a bad bound only as a shorter list.
                    parsedVersion = new Version(version);
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogError(ex);
                }
                // A bounded range with one bad bound ends up with one entry and reports no match,
                // while the INF forms keep their single lower bound after the empty trailing item
                // is dropped.
                if (parsedVersion != null) lstVersion.Add(parsedVersion);
            }
            return lstVersion;
        }
        /// <summary>
        /// Returns only whether the version is inside the range; the lower bound is always
        /// lstVersion[0] and the upper bound lstVersion[1].
        /// </summary>
        private Boolean IsVersionPatternMatched(PatternMatched matchedPattern, IList<Version> lstVersion)
        {
            Log.Detailed.Require(this.ProductVersionFound != null);
            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) > 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case PatternMatched.ClosedIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) <= 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case PatternMatched.HalfOpenIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                // Only the lower bound is compared, so Count > 0 is enough; the INF forms never
                // produce a second entry.
                case PatternMatched.HigherIntervalPattern:
                    if (lstVersion.Count > 0)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case PatternMatched.HigherEqualIntervalPattern:
                     if (lstVersion.Count > 0)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case PatternMatched.None:
                default:
                    return false;
            }
        }
        /// <summary>
        /// Uses the same in-range tests as IsVersionPatternMatched, but a miss is classified as
        /// LessThanRange or GreaterThanRange by which bound it falls on.
        /// </summary>
        private VersionMatchedResult IsVersionMatchedResult(PatternMatched matchedPattern, IList<Version> lstVersion)
        {
            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) > 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {
                            //check if version found is in less than range or greater than range
                            if (this.ProductVersionFound.CompareTo(lstVersion[0]) <= 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (this.ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                            {
                                return VersionMatchedResult.GreaterThanRange;
                            }
                            else {
                                return VersionMatchedResult.NotMatched;
                            }
                        }
                    }
                    else
                    {
                        return VersionMatchedResult.NotMatched;
                    }
                case PatternMatched.ClosedIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) <= 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {//check if version found is in less than range or greater than range
                            if (this.ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (this.ProductVersionFound.CompareTo(lstVersion[1]) > 0)
                            {
                                return VersionMatchedResult.GreaterThanRange;
                            }
                            else
                            {
                                return VersionMatchedResult.NotMatched;
                            }
                        }
                    }
                    else
                    {
                        return VersionMatchedResult.NotMatched;
                    }
                case PatternMatched.HalfOpenIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                            this.ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {//check if version found is in less than range or greater than range
                            if (this.ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (this.ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                            {
                                return VersionMatchedResult.GreaterThanRange;
                            }
                            else
                            {
                                return VersionMatchedResult.NotMatched;
                            }
                        }
                    }
                    else
                    {
                        return VersionMatchedResult.NotMatched;
                    }
                case PatternMatched.HigherIntervalPattern:
                    if (lstVersion.Count > 0)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) > 0)
                        {
                            // With no upper bound, these INF forms can only report inside or
                            // below, never GreaterThanRange.
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {
                            if (this.ProductVersionFound.CompareTo(lstVersion[0]) <= 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else
                            {
                                return VersionMatchedResult.NotMatched;
                            }
                        }
                    }
                    else
                    {
                        return VersionMatchedResult.NotMatched;
                    }
                case PatternMatched.HigherEqualIntervalPattern:
                    if (lstVersion.Count > 0)
                    {
                        if (this.ProductVersionFound.CompareTo(lstVersion[0]) >= 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {
                            if (this.ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else
                            {
                                return VersionMatchedResult.NotMatched;
                            }
                        }
                    }
                    else
                    {
                        return VersionMatchedResult.NotMatched;
                    }
                case PatternMatched.None:
                default:
                    return VersionMatchedResult.NotMatched;
            }
        }
        /// <summary>
        /// The order of tests does not change the result, because at most one pattern family can
        /// match. Text with other than four parts per bound, such as "[1.0,2.0]", or with an
        /// unknown bracket pairing yields None.
        /// </summary>
        private PatternMatched PredefinedPatternTypeMatched()
        {
            Log.Detailed.Require(!String.IsNullOrEmpty(this.InputVersion));
            if (IsAllVersionPatternMatched())
            {
                return PatternMatched.AllIntervalPattern;
            }
            else if (IsHalfOpenPatternMatched())
            {
                return PatternMatched.HalfOpenIntervalPattern;
            }
            else if (IsHigherPatternMatched())
            {
                return PatternMatched.HigherIntervalPattern;
            }
            else if (IsHigherEqualPatternMatched())
            {
                return PatternMatched.HigherEqualIntervalPattern;
            }
            else if (IsClosePatternMatched())
            {
                return PatternMatched.ClosedIntervalPattern;
            }
            else //doesnt match with predefined pattern
            {
                return PatternMatched.None;
            }
        }
    }
}
