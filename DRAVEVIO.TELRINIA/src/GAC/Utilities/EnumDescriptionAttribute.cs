using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Enum description attribute class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Member descriptions  variable.
        /// </summary>
        private string description;

        /// <summary>
        /// Gets the enum member description.
        /// </summary>
        public string Description
        {
            get { return this.description; }
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="description">Description attribute.</param>
        public EnumDescriptionAttribute(String description)
        {
            this.description = description;
        }
    }
}
