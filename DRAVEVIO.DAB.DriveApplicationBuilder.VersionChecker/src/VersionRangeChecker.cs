using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    /// <summary>
    /// Holds one range text and one product version at a time. A shared object is exposed through
    /// Instance, and the public constructor builds separate objects preloaded with both values.
    /// </summary>
    public sealed class VersionRangeChecker
    {
        /// <summary>
        /// Created once when the type is initialized. CompareVersionRangeResult delegates to this
        /// object, so its properties change whenever that method runs on any instance.
        /// </summary>
        private static readonly VersionRangeChecker instance = new VersionRangeChecker();

        /// <summary>
        /// Each bound must be four dot-separated digit groups with no spaces, as in 1.2.3.4. Groups
        /// may be empty, so a bound like 1..2.3 still matches here and is only rejected later when
        /// it is parsed.
        /// </summary>
        private string closedIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\]$";
        private string halfOpenIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\)$";
        private string higherIntervalFirstPattern = @"^\((\d*\.){3}\d*,INF\)$";
        private string higherIntervalSecondPattern = @"^\((\d*\.){3}\d*,INF\]$";
        private string higherEqualIntervalFirstPattern = @"^\[(\d*\.){3}\d*,INF\)$";
        private string higherEqualIntervalSecondPattern = @"^\[(\d*\.){3}\d*,INF\]$";
        /// <summary>
        /// Parentheses on both sides make an open interval that excludes both bounds. The seven
        /// patterns are anchored and differ in their brackets or INF, so at most one category fits
        /// any input.
        /// </summary>
        private string allIntervalPattern = @"^\((\d*\.){3}\d*,(\d*\.){3}\d*\)$";

        /// <summary>
        /// Used only to build the shared instance; both properties stay null until a public method
        /// sets them.
        /// </summary>
        private VersionRangeChecker()
        {
        }

        public static VersionRangeChecker Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Range text read by every private method; each public method sets it before
        /// classification.
        /// </summary>
        public string InputVersion { get; private set; }

        public Version ProductVersionFound { get; private set; }

        public VersionRangeChecker(string inputVersion, Version productVersionFound)
        {
            InputVersion = inputVersion;
            ProductVersionFound = productVersionFound;
        }

        public bool IsPredefinedPatternTypeMatched(string inputVersion)
        {
            InputVersion = inputVersion;

            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return PredefinedPatternTypeMatched() != PatternMatched.None ? true : false;
        }

        /// <summary>
        /// Returns false both when the text fits no pattern and when the version falls outside the
        /// range, so callers cannot tell the two cases apart.
        /// </summary>
        public bool IsComponentVersionRangeMatched(string inputRangeVersion, Version productFoundVersion)
        {
            ErrorBase.Require(inputRangeVersion != null);
            ErrorBase.Require(productFoundVersion != null);

            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            var predefinedPatternMatchedType = PredefinedPatternTypeMatched();

            if (predefinedPatternMatchedType == PatternMatched.None)
            {
                return false;
            }

            var lstVersionExtracted = ExtractVersionsFromInputText();

            return IsVersionPatternMatched(predefinedPatternMatchedType, lstVersionExtracted);
        }

        /// <summary>
        /// Unlike IsComponentVersionRangeMatched, it checks neither argument for null itself; a
        /// null or empty range reaches the Require inside PredefinedPatternTypeMatched.
        /// </summary>
        public VersionMatchedResult GetMatchComponentResult(string inputRangeVersion, Version productFoundVersion)
        {
            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            var predefinedPatternMatchedType = PredefinedPatternTypeMatched();

            if (predefinedPatternMatchedType == PatternMatched.None)
            {
                return VersionMatchedResult.NotMatched;
            }

            var lstVersionExtracted = ExtractVersionsFromInputText();

            return IsVersionMatchedResult(predefinedPatternMatchedType, lstVersionExtracted);
        }

        public int CompareVersionRangeResult(string inputRangeVersion, Version productFoundVersion)
        {
            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            // Both calls go to the shared Instance rather than this object, so they overwrite
            // Instance's properties. The text is classified twice, once here and again inside
            // GetMatchComponentResult.
            if (Instance.IsPredefinedPatternTypeMatched(InputVersion))
            {
                var result = Instance.GetMatchComponentResult(InputVersion, ProductVersionFound);

                if (result.Equals(VersionMatchedResult.MatchedRange))
                {
                    return 0;
                }
                else if (result.Equals(VersionMatchedResult.LessThanRange))
                {
                    return -1;
                }
                else if (result.Equals(VersionMatchedResult.GreaterThanRange))
                {
                    return 1;
                }
                else
                {
                    // Reached when a recognised pattern still yields NotMatched, which happens
                    // when a bound failed to parse and the version count is wrong.
                    return -2;
                }
            }
            else
            {
                return -2;
            }
        }

        private bool IsClosePatternMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return Regex.Match(InputVersion, closedIntervalPattern).Success;
        }

        private bool IsHalfOpenPatternMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return Regex.Match(InputVersion, halfOpenIntervalPattern).Success;
        }

        private bool IsHigherPatternMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return (Regex.Match(InputVersion, higherIntervalFirstPattern).Success
                    || Regex.Match(InputVersion, higherIntervalSecondPattern).Success);
        }

        private bool IsHigherEqualPatternMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return (Regex.Match(InputVersion, higherEqualIntervalFirstPattern).Success
                    || Regex.Match(InputVersion, higherEqualIntervalSecondPattern).Success);
        }

        private bool IsAllVersionPatternMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            return Regex.Match(InputVersion, allIntervalPattern).Success;
        }

        /// <summary>
        /// Returns zero, one or two versions. A bound that Version cannot parse is logged and
        /// skipped rather than rethrown.
        /// </summary>
        private IList<Version> ExtractVersionsFromInputText()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            char[] trimChars = { '(', ')', '[', ']', 'I', 'N', 'F' };

            var twoVersions = InputVersion.Trim(trimChars).Split(',');

            var lstVersion = new List<Version>();

            foreach (var textVersion in twoVersions)
            {
                Version version = null;

                // The Version constructor throws on the empty string left by INF, on an empty
                // group such as 1..2.3, and on a part too large for an int. The catch keeps the
                // loop going so the other bound can still be used.
                try
                {
                    version = new Version(textVersion);
                }
                catch
                {
                    ErrorBase.WriteToLog("Error when initializing a version.");
                }

                if (version != null)
                {
                    lstVersion.Add(version);
                }
            }

            return lstVersion;
        }

        private bool IsVersionPatternMatched(
            PatternMatched matchedPattern,
            IList<Version> lstVersion)
        {
            ErrorBase.Require(ProductVersionFound != null);

            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    if (lstVersion.Count == 2 &&
                        ProductVersionFound.CompareTo(lstVersion[0]) > 0 &&
                        ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                    {
                        return true;
                    }

                    return false;
                case PatternMatched.ClosedIntervalPattern:
                    if (lstVersion.Count == 2 &&
                        ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                        ProductVersionFound.CompareTo(lstVersion[1]) <= 0)
                    {
                        return true;
                    }

                    return false;
                case PatternMatched.HalfOpenIntervalPattern:
                    if (lstVersion.Count == 2 &&
                        ProductVersionFound.CompareTo(lstVersion[0]) >= 0 &&
                        ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                    {
                        return true;
                    }

                    return false;
                // INF patterns need only the lower bound. Count > 0 lets the single parsed version
                // through once the empty INF part has been dropped.
                case PatternMatched.HigherIntervalPattern:
                    if (lstVersion.Count > 0 &&
                        ProductVersionFound.CompareTo(lstVersion[0]) > 0)
                    {
                        return true;
                    }

                    return false;
                case PatternMatched.HigherEqualIntervalPattern:
                    if (lstVersion.Count > 0 &&
                        ProductVersionFound.CompareTo(lstVersion[0]) >= 0)
                    {
                        return true;
                    }

                    return false;
                case PatternMatched.None:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applies the same bound rules as IsVersionPatternMatched but reports which side the
        /// version misses on. INF ranges can only be below or inside, never GreaterThanRange.
        /// </summary>
        private VersionMatchedResult IsVersionMatchedResult(
            PatternMatched matchedPattern,
            IList<Version> lstVersion)
        {
            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) <= 0 ||
                            ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                        {
                            if (ProductVersionFound.CompareTo(lstVersion[0]) <= 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (ProductVersionFound.CompareTo(lstVersion[0]) > 0)
                            {
                                if (ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                                {
                                    return VersionMatchedResult.GreaterThanRange;
                                }
                            }

                            return VersionMatchedResult.NotMatched;
                        }

                        return VersionMatchedResult.MatchedRange;
                    }

                    return VersionMatchedResult.NotMatched;
                case PatternMatched.ClosedIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) < 0 ||
                            ProductVersionFound.CompareTo(lstVersion[1]) > 0)
                        {
                            if (ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                            {
                                if (ProductVersionFound.CompareTo(lstVersion[1]) > 0)
                                {
                                    return VersionMatchedResult.GreaterThanRange;
                                }
                            }

                            return VersionMatchedResult.NotMatched;
                        }

                        return VersionMatchedResult.MatchedRange;
                    }

                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HalfOpenIntervalPattern:
                    if (lstVersion.Count == 2)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) < 0 ||
                            ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                        {
                            if (ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                            {
                                return VersionMatchedResult.LessThanRange;
                            }
                            else if (ProductVersionFound.CompareTo(lstVersion[0]) >= 0)
                            {
                                if (ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                                {
                                    return VersionMatchedResult.GreaterThanRange;
                                }
                            }

                            return VersionMatchedResult.NotMatched;
                        }

                        return VersionMatchedResult.MatchedRange;
                    }

                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HigherIntervalPattern:
                    if (lstVersion.Count > 0)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) <= 0)
                        {
                            return VersionMatchedResult.LessThanRange;
                        }

                        return VersionMatchedResult.MatchedRange;
                    }

                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HigherEqualIntervalPattern:
                    if (lstVersion.Count > 0)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                        {
                            return VersionMatchedResult.LessThanRange;
                        }

                        return VersionMatchedResult.MatchedRange;
                    }

                    return VersionMatchedResult.NotMatched;
                case PatternMatched.None:
                default:
                    return VersionMatchedResult.NotMatched;
            }
        }

        private PatternMatched PredefinedPatternTypeMatched()
        {
            ErrorBase.Require(!string.IsNullOrEmpty(InputVersion));

            if (IsAllVersionPatternMatched())
            {
                return PatternMatched.AllIntervalPattern;
            }

            if (IsHalfOpenPatternMatched())
            {
                return PatternMatched.HalfOpenIntervalPattern;
            }

            if (IsHigherPatternMatched())
            {
                return PatternMatched.HigherIntervalPattern;
            }

            if (IsHigherEqualPatternMatched())
            {
                return PatternMatched.HigherEqualIntervalPattern;
            }

            if (IsClosePatternMatched())
            {
                return PatternMatched.ClosedIntervalPattern;
            }

            return PatternMatched.None;
        }
    }
}
