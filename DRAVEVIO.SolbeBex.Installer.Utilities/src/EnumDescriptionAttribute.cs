namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;

    /// <summary>
    /// Defines the <see cref="EnumDescriptionAttribute" />
    /// Class used to add custom descriptions to the Enums
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The description of the Enum field
        /// </summary>
        private string description;

        /// <summary>
        /// Gets the description of the Enum field
        /// </summary>
        public string Description
        {
            // The description is whatever string was given to the constructor, and may be null.
            get { return this.description; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumDescriptionAttribute"/> class.
        /// </summary>
        /// <param name="description">The description.</param>        
        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }
    }
}
