using System;
using System.Reflection;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Enum utility class - Uses Enum Description attribute to provide textual details for an enum value.
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Gets the description attribute of the enum provided.
        /// </summary>
        /// <param name="value">Value of the enum item.</param>
        /// <returns>Description attribute of the given enum member.</returns>
        public static string GetEnumDescriptionFrom(Enum value)
        {
            Log.GacUtilities.Require(value != null, "The parameter value is null!");

            string retVal = null;

            // GetField returns null for combined flag values and undefined values, and that throws
            // here.
            EnumDescriptionAttribute[] attributes =
                               (EnumDescriptionAttribute[])value.GetType().
                               GetField(value.ToString()).
                               GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                retVal = attributes[0].Description;
            }
            else
            {
                // When no attribute is present, the result is null, unless Require throws.
                Log.GacUtilities.Require(false, "The given enum value does not have DescriptionAttribute!");
            }

            return retVal;
        }
    }
}
