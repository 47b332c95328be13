namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    using System;

    /// <summary>
    /// Attribute class to link view model class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = false)]
    public sealed class WizardPageViewAttribute : Attribute
    {
        #region PROPERTIES

        /// <summary>
        /// Gets Page View type
        /// Returns a types typeof(System.Windows.Forms.Control) value
        /// </summary>
        public Type ViewObjType { get; private set; }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPageViewAttribute"/> class
        /// </summary>
        /// <param name="viewObjType">View Model class object to link</param>
        public WizardPageViewAttribute(Type viewObjType)
        {
            // The type passed in is not checked here, so anything that reads the attribute has to
            // confirm it is a Control.
            this.ViewObjType = viewObjType;
        }

        #endregion
    }
}
