/*
 * Defines an attribute, allowed at most once per field, that holds a description string set once
 * by the constructor and exposed read-only.
 */
using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        readonly string description;

        public string Description
        {
            get
            {
                return description;
            }
        }

        /// <summary>
        /// The argument is stored unchecked, so null or empty text comes back unchanged from
        /// Description.
        /// </summary>
        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }
    }
}
