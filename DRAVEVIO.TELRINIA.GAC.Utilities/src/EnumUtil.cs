using System;
using System.Reflection;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Utility class to get enum values
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Gets the description for the given enum object.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns the DescriptionAttribute set to the enum value.</returns>
        public static string GetEnumDescriptionFrom(Enum value)
        {
            Log.GacUtilities.Require(value != null, "The parameter value is null!");
            string description = null;
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (EnumDescriptionAttribute[])fi.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                description = attributes[0].Description;
            }
            else
            {
                Log.GacUtilities.Require(false, "The given enum value does not have DescriptionAttribute!");
            }
            return description;
        }
    }
}
