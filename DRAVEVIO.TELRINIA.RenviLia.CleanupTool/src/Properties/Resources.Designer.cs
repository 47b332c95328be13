namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Properties.Resources", typeof(Resources).Assembly);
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
        /// Looks up a localized string similar to The clean up has finished successfully..
        /// </summary>
        internal static string CleanUpSuccessfull
        {
            get
            {
                return ResourceManager.GetString("CleanUpSuccessfull", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The clean up did not finish for: {0} See the log file for details: {1}.
        /// </summary>
        internal static string CleanUpNotSuccessfull
        {
            get
            {
                return ResourceManager.GetString("CleanUpNotSuccessfull", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The clean up stops the running programs and removes the folders, files and registry entries of the selected products. Do you want to continue?.
        /// </summary>
        internal static string CleanUpWarning
        {
            get
            {
                return ResourceManager.GetString("CleanUpWarning", resourceCulture);
            }
        }
    }
}
