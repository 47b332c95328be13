using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    /// <summary>
    /// This attribute handles custom defined description for objects in the project
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The text is fixed when the attribute is applied and cannot be changed afterwards.
        /// </summary>
        private string description;

        public string Description
        { get { return this.description; } }

        /// <summary>
        /// The description may be null. It is stored exactly as given.
        /// </summary>
        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }
    }
}
