/*
 * Compares two names after upper-casing both, splitting each into its first dotted version number
 * and the remaining text. The texts decide first, and the versions decide only when the texts are
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model
{
    /// <summary>
    /// A special comparer for the install sequence.
    /// Names that differ only in their version are ordered by descending version;
    /// other names are compared as text, and names without a version come first.
    /// </summary>
    internal class InstallSequenceComparer : IComparer<string>
    {
        #region const
        private const string REGEX_VERSION = @"\d+(?:\.\d+){1,3}";
        #endregion

        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            string tempX = x.ToUpper();
            string tempY = y.ToUpper();
            if (tempX.Equals(tempY))
            {
                return 0;
            }
            Match matchX = Regex.Match(tempX, REGEX_VERSION);
            Match matchY = Regex.Match(tempY, REGEX_VERSION);
            if (matchX.Success && matchY.Success)
            {
                // Replace removes every occurrence of the matched version text, not only the
                // first.
                string xStringPart = tempX.Replace(matchX.Value, "");
                string yStringPart = tempY.Replace(matchY.Value, "");
                if (xStringPart.Equals(yStringPart))
                {
                    Version xVer = new Version(matchX.Value);
                    Version yVer = new Version(matchY.Value);

                    // The operands are swapped to give descending order: for "SETUP 1.2" against
                    // "SETUP 1.10", yVer 1.10 is greater than xVer 1.2, so the result is positive
                    // and "SETUP 1.10" sorts first.
                    return yVer.CompareTo(xVer);
                }
                else
                {
                    return string.Compare(xStringPart, yStringPart);
                }
            }
            else if (!matchX.Success && !matchY.Success)
            {
                // string.Compare is culture-sensitive here, applied to the upper-cased text.
                return string.Compare(tempX, tempY);
            }
            else if (matchX.Success)
            {
                // Only x has a version, so x sorts after y.
                return 1;
            }
            else
            {
                return -1;
            }
        }

        #endregion
    }
}
