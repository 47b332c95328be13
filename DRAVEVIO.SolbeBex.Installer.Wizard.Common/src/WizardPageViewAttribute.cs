namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;

    /// <summary>
    /// This attribute defines the type of the view that belongs to the decorated page model.
    /// You can obtain the attribute via GetType().GetCustomAttributes(true).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class WizardPageViewAttribute : Attribute
    {
        /// <summary>
        /// Type of the view.
        /// </summary>
        public Type ViewObjType { get; private set; }

        /// <summary>
        /// Ctor takes the type of the view.
        /// </summary>
        /// <param name="viewObjType"></param>
        public WizardPageViewAttribute(Type viewObjType)
        {
            // Any type is accepted, including null. Whatever reads this attribute must check that
            // the type is a usable view.
            ViewObjType = viewObjType;
        }
    }
}
