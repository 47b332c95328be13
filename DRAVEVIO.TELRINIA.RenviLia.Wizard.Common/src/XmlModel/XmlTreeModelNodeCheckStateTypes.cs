using DRAVEVIO.TELRINIA.RenviLia.Utilities;


namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Gets or Sets Status of the NodeCheckState
    /// </summary>
    public enum XmlTreeModelNodeCheckStateTypes
    {
        /// <summary>
        /// None
        /// </summary>        
        [EnumDescriptionAttribute("None")]
        None = -1,

        /// <summary>
        /// Unchecked
        /// </summary>
        [EnumDescriptionAttribute("Unchecked")]
        Unchecked = 0,

        /// <summary>
        /// Checked
        /// </summary>
        [EnumDescriptionAttribute("Checked")]
        Checked = 1,

        /// <summary>
        /// IndterminateState
        /// </summary>
        [EnumDescriptionAttribute("Indeterminate")]
        Indeterminate = 2,

        /// <summary>
        /// AlwaysChecked
        /// </summary>
        [EnumDescriptionAttribute("AlwaysChecked")]
        AlwaysChecked = 3,

        /// <summary>
        /// Checked Child
        /// </summary>
        [EnumDescriptionAttribute("CheckedBothParentChild")]
        CheckedBothParentChild = 4,

        /// <summary>
        /// AlwaysUnChecked
        /// </summary>
        [EnumDescriptionAttribute("AlwaysUnChecked")]
        AlwaysUnChecked = 5,
        /// <summary>
        /// HeaderOption
        /// </summary>
        [EnumDescriptionAttribute("HeaderOption")]
        HeaderOption = 6
    }
}
