namespace DRAVEVIO.TELRINIA.Personalization.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("DRAVEVIO.TELRINIA.Personalization.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap DRAVEVIO_AboutPage
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DRAVEVIO_AboutPage", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a country that is not listed.
        /// </summary>
        internal static string CountryNotListed
        {
            get
            {
                return ResourceManager.GetString("CountryNotListed", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a failure opening the data protection file.
        /// </summary>
        internal static string ErrorFailedOpenDataProtectionFile
        {
            get
            {
                return ResourceManager.GetString("ErrorFailedOpenDataProtectionFile", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a field containing a not allowed character.
        /// </summary>
        internal static string ErrorFieldCharacter
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldCharacter", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a field with an invalid domain.
        /// </summary>
        internal static string ErrorFieldDomain
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldDomain", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for an empty field.
        /// </summary>
        internal static string ErrorFieldEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldEmpty", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for an invalid field.
        /// </summary>
        internal static string ErrorFieldInvalid
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldInvalid", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a field that is too long.
        /// </summary>
        internal static string ErrorFieldTooLong
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldTooLong", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a field that is too short.
        /// </summary>
        internal static string ErrorFieldTooShort
        {
            get
            {
                return ResourceManager.GetString("ErrorFieldTooShort", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a failed personalization.
        /// </summary>
        internal static string PersonalizationFailed
        {
            get
            {
                return ResourceManager.GetString("PersonalizationFailed", resourceCulture);
            }
        }
    }
}
