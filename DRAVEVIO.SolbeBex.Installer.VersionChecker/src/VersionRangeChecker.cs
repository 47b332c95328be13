using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;



namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    #region Version Range Check Class
    /// <summary>
    /// Class checks and returns the comparison result for an input string with predefined patterns.
    /// </summary>    
    public sealed class VersionRangeChecker
    {
        #region public static read only variables
        /// <summary>
        /// This is a static field represents Singleton instance.
        /// </summary>
        private static readonly VersionRangeChecker instance = new VersionRangeChecker();

        #endregion

        #region Public Properties

        public static VersionRangeChecker Instance
        {
            get { return instance; }
        }

        public string InputVersion { get; private set; }

        /// <summary>
        /// Version compared against the parsed bounds; each public comparison call replaces it with
        /// its own argument.
        /// </summary>
        public Version ProductVersionFound { get; private set; }

        #endregion

        #region Private Variables

        /// <summary>
        /// Each bound is three dot-terminated digit runs plus a final run, so exactly four parts
        /// like 1.2.3.4. Because \d* allows empty runs, "1..3.4" passes the regex but fails Version
        /// parsing later. This shape is [lo,hi], with both ends included.
        /// </summary>
        private string closedIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\]$";

        /// <summary>
        /// [lo,hi): lower bound included, upper bound excluded.
        /// </summary>
        private string halfOpenIntervalPattern = @"^\[(\d*\.){3}\d*,(\d*\.){3}\d*\)$";

        /// <summary>
        /// (lo,INF) and the variant below ending in "]" are treated alike: strictly above lo, with
        /// no upper bound.
        /// </summary>
        private string higherIntervalFirstPattern = @"^\((\d*\.){3}\d*,INF\)$";

        private string higherIntervalSecondPattern = @"^\((\d*\.){3}\d*,INF\]$";

        /// <summary>
        /// [lo,INF) and [lo,INF]: lo itself or anything above it.
        /// </summary>
        private string higherEqualIntervalFirstPattern = @"^\[(\d*\.){3}\d*,INF\)$";

        private string higherEqualIntervalSecondPattern = @"^\[(\d*\.){3}\d*,INF\]$";

        /// <summary>
        /// (lo,hi): both ends excluded. No shape accepts (lo,hi], so such text yields
        /// PatternMatched.None.
        /// </summary>
        private string allIntervalPattern = @"^\((\d*\.){3}\d*,(\d*\.){3}\d*\)$";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public VersionRangeChecker(string inputVersion, Version productVersionFound)
        {
            // Presets both inputs, though each public method overwrites them with its own
            // arguments before evaluating.
            InputVersion = inputVersion;
            ProductVersionFound = productVersionFound;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        VersionRangeChecker()
        {
        }

        #endregion

        #region Private Routine

        /// <summary>
        /// To check the input string with closed interval pattern
        /// </summary>
        private bool IsClosePatternMatched()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            return Regex.Match(InputVersion, closedIntervalPattern).Success;
        }

        /// <summary>
        /// To check the input string with half-open interval pattern
        /// </summary>
        private bool IsHalfOpenPatternMatched()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            return Regex.Match(InputVersion, halfOpenIntervalPattern).Success;
        }

        /// <summary>
        /// To check the input string with higher interval pattern
        /// </summary>
        private bool IsHigherPatternMatched()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            // The non-short-circuit | evaluates both regexes; the result is the same as with ||.
            return Regex.Match(InputVersion, higherIntervalFirstPattern).Success |
                Regex.Match(InputVersion, higherIntervalSecondPattern).Success;
        }

        /// <summary>
        /// To check the input string with higher and equal interval pattern
        /// </summary>
        private bool IsHigherEqualPatternMatched()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            return Regex.Match(InputVersion, higherEqualIntervalFirstPattern).Success
                | Regex.Match(InputVersion, higherEqualIntervalSecondPattern).Success;
        }

        /// <summary>
        /// To check the input string with full interval pattern
        /// </summary>
        private bool IsAllVersionPatternMatched()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            return Regex.Match(InputVersion, allIntervalPattern).Success;
        }

        /// <summary>
        /// To split the input string into list of versions 
        /// </summary>
        private IList<Version> ExtractVersionsFromInputText()
        {
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));

            char[] trimChars = "()[]INF".ToCharArray();
            string[] lstVersionString = InputVersion.Trim(trimChars).Split(',');
            IList<Version> lstReturn = new List<Version>();


            foreach (string strVersion in lstVersionString)
            {
                Version parsedVersion = null;
                try
                {
                    // new Version throws on empty, malformed or out-of-int-range text. The catch
                    // logs and drops that item, so the empty tail of an INF range is skipped
                    // quietly, and an unparseable bound just shortens the list.
                    parsedVersion = new Version(strVersion);
                }
                catch
                {
                    ErrorBase.WriteToLog("Error when initializing a version.");
                }
                if (null != parsedVersion)
                {
                    lstReturn.Add(parsedVersion);
                }
            }

            // After a pattern match the list holds at most two versions, in the order written; the
            // comparison methods check Count before indexing.
            return lstReturn;
        }

        /// <summary>
        /// Check if the input string goes well against the input version.
        /// </summary>
        private bool IsVersionPatternMatched(PatternMatched matchedPattern, IList<Version> lstVersion)
        {
            // Each two-bound shape needs Count == 2. If one bound failed to parse, the result is
            // false instead of an index past the end of the list.
            ErrorBase.Require(null != ProductVersionFound);
            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    return (2 == lstVersion.Count) && ProductVersionFound.CompareTo(lstVersion[0]) > 0 && ProductVersionFound.CompareTo(lstVersion[1]) < 0;
                case PatternMatched.ClosedIntervalPattern:
                    return (2 == lstVersion.Count) && ProductVersionFound.CompareTo(lstVersion[0]) >= 0 && ProductVersionFound.CompareTo(lstVersion[1]) <= 0;
                case PatternMatched.HalfOpenIntervalPattern:
                    return (2 == lstVersion.Count) && ProductVersionFound.CompareTo(lstVersion[0]) >= 0 && ProductVersionFound.CompareTo(lstVersion[1]) < 0;
                case PatternMatched.HigherIntervalPattern:
                    // Single-bound shapes use only lstVersion[0], since the INF side never reached
                    // the list.
                    return (0 < lstVersion.Count) && ProductVersionFound.CompareTo(lstVersion[0]) > 0;
                case PatternMatched.HigherEqualIntervalPattern:
                    return (0 < lstVersion.Count) && ProductVersionFound.CompareTo(lstVersion[0]) >= 0;
                case PatternMatched.None:
                default:
                    return false;
            }
        }

        /// <summary>
        /// To check with the matched pattern and return the version matched result
        /// </summary>
        private VersionMatchedResult IsVersionMatchedResult(PatternMatched matchedPattern, IList<Version> lstVersion)
        {
            // Uses the same range tests as IsVersionPatternMatched, but on a miss it tells which
            // side of the range the product lies on. With fewer parsed bounds than the shape
            // needs, it returns NotMatched.
            switch (matchedPattern)
            {
                case PatternMatched.AllIntervalPattern:
                    if (2 == lstVersion.Count)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) > 0 && ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[0]) <= 0)
                        {
                            return VersionMatchedResult.LessThanRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                        {
                            return VersionMatchedResult.GreaterThanRange;
                        }
                        else
                        {
                            return VersionMatchedResult.NotMatched;
                        }
                    }
                    return VersionMatchedResult.NotMatched;
                case PatternMatched.ClosedIntervalPattern:
                    if (2 == lstVersion.Count)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) >= 0 && ProductVersionFound.CompareTo(lstVersion[1]) <= 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                        {
                            return VersionMatchedResult.LessThanRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[1]) > 0)
                        {
                            return VersionMatchedResult.GreaterThanRange;
                        }
                        else
                        {
                            return VersionMatchedResult.NotMatched;
                        }
                    }
                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HalfOpenIntervalPattern:
                    if (2 == lstVersion.Count)
                    {
                        if (ProductVersionFound.CompareTo(lstVersion[0]) >= 0 && ProductVersionFound.CompareTo(lstVersion[1]) < 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[0]) < 0)
                        {
                            return VersionMatchedResult.LessThanRange;
                        }
                        else if (ProductVersionFound.CompareTo(lstVersion[1]) >= 0)
                        {
                            return VersionMatchedResult.GreaterThanRange;
                        }
                        else
                        {
                            return VersionMatchedResult.NotMatched;
                        }
                    }
                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HigherIntervalPattern:
                    if (0 < lstVersion.Count)
                    {
                        // With no upper bound, any miss lies below the range, so GreaterThanRange
                        // is not returned for these shapes.
                        if (ProductVersionFound.CompareTo(lstVersion[0]) > 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {
                            return VersionMatchedResult.LessThanRange;
                        }
                    }
                    return VersionMatchedResult.NotMatched;
                case PatternMatched.HigherEqualIntervalPattern:
                    if (0 < lstVersion.Count)
                    {
                        // Same as the case above, except that a product equal to the bound is
                        // MatchedRange here rather than LessThanRange.
                        if (ProductVersionFound.CompareTo(lstVersion[0]) >= 0)
                        {
                            return VersionMatchedResult.MatchedRange;
                        }
                        else
                        {
                            return VersionMatchedResult.LessThanRange;
                        }
                    }
                    return VersionMatchedResult.NotMatched;
                case PatternMatched.None:
                default:
                    return VersionMatchedResult.NotMatched;
            }
        }


        /// <summary>
        /// Check whether the string matched with pre-defined patterns.
        /// </summary>
        private PatternMatched PredefinedPatternTypeMatched()
        {
            // The five shapes differ in opening bracket, closing bracket or INF, so at most one
            // can match and the test order does not change the outcome. Text with a space after
            // the comma, or with a three-part version such as 1.0.0, matches none of them.
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            if (!IsAllVersionPatternMatched())
            {
                if (!IsHalfOpenPatternMatched())
                {
                    if (!IsHigherPatternMatched())
                    {
                        if (!IsHigherEqualPatternMatched())
                        {
                            if (!IsClosePatternMatched())
                            {
                                return PatternMatched.None;
                            }
                            else
                            {
                                return PatternMatched.ClosedIntervalPattern;
                            }
                        }
                        else
                        {
                            return PatternMatched.HigherEqualIntervalPattern;
                        }
                    }
                    else
                    {
                        return PatternMatched.HigherIntervalPattern;
                    }
                }
                else
                {
                    return PatternMatched.HalfOpenIntervalPattern;
                }
            }
            else
            {
                return PatternMatched.AllIntervalPattern;
            }
        }

        #endregion

        #region Public Routines

        /// <summary>
        /// Check if the input string goes well with defined patterns.
        /// </summary>
        public bool IsPredefinedPatternTypeMatched(string inputVersion)
        {
            // Storing the text is a side effect, so later private steps on this instance see this
            // value.
            InputVersion = inputVersion;
            ErrorBase.Require(false == string.IsNullOrEmpty(InputVersion));
            return PatternMatched.None != PredefinedPatternTypeMatched();
        }

        /// <summary>
        /// Check the input string and Version individually to go with the component version.
        /// </summary>
        public bool IsComponentVersionRangeMatched(string inputRangeVersion, Version productFoundVersion)
        {
            // These checks cover the arguments; empty range text reaches the ErrorBase.Require
            // inside PredefinedPatternTypeMatched.
            ErrorBase.Require(null != inputRangeVersion);
            ErrorBase.Require(null != productFoundVersion);
            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            PatternMatched matchedPattern = PredefinedPatternTypeMatched();
            // Text that fits no shape is reported as not in range without any parsing.
            if (matchedPattern == PatternMatched.None)
            {
                return false;
            }

            // Parsing happens only after a shape is known, so the comparison can rely on the
            // bracket meaning that the shape implies.
            IList<Version> lstVersion = ExtractVersionsFromInputText();

            return IsVersionPatternMatched(matchedPattern, lstVersion);
        }

        /// <summary>
        /// Check the input string and Version individually to go with the component version.
        /// Return the result match result
        /// </summary>
        public VersionMatchedResult GetMatchComponentResult(string inputRangeVersion, Version productFoundVersion)
        {
            // Follows the same path as IsComponentVersionRangeMatched, but returns a
            // VersionMatchedResult instead of a bool.
            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            PatternMatched matchedPattern = PredefinedPatternTypeMatched();
            if (matchedPattern == PatternMatched.None)
            {
                // An unrecognised shape gives the same NotMatched that a shape with an unparseable
                // bound gives later.
                return VersionMatchedResult.NotMatched;
            }

            IList<Version> lstVersion = ExtractVersionsFromInputText();

            return IsVersionMatchedResult(matchedPattern, lstVersion);
        }

        /// <summary>
        /// Compare the input string with the version found. 
        /// </summary>
        public int CompareVersionRangeResult(string inputRangeVersion, Version productFoundVersion)
        {
            InputVersion = inputRangeVersion;
            ProductVersionFound = productFoundVersion;

            // Evaluation goes through the shared Instance, not through this object. Both calls
            // overwrite Instance's InputVersion and ProductVersionFound, while this object keeps
            // only the values stored just above.
            if (Instance.IsPredefinedPatternTypeMatched(InputVersion))
            {
                VersionMatchedResult matchedResult = Instance.GetMatchComponentResult(InputVersion, ProductVersionFound);
                if (matchedResult.Equals(VersionMatchedResult.MatchedRange))
                {
                    return 0;
                }
                else if (matchedResult.Equals(VersionMatchedResult.LessThanRange))
                {
                    return -1;
                }
                else if (matchedResult.Equals(VersionMatchedResult.GreaterThanRange))
                {
                    return 1;
                }
                else
                {
                    // -2 covers NotMatched, for example a two-bound shape in which one bound
                    // failed to parse.
                    return -2;
                }
            }
            else
            {
                // -2 also covers text that fits no shape, so the return value alone cannot tell
                // the two failure cases apart.
                return -2;
            }
        }
        #endregion
    }

    #endregion
}
