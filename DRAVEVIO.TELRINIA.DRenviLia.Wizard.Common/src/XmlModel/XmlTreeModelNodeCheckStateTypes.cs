namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

    /// <summary>
    /// This Enum facilitates following in Tree View
    /// 1.Tries have the state even there is no Image (two different states)
    /// 2.Whenever above state gets changes then UI need to show the new state
    /// </summary>
    public enum XmlTreeModelNodeCheckStateTypes
    {
        /// <summary>
        /// None is -1 to mean no state. Unchecked is fixed at 0 and the rest follow in order, so
        /// reordering changes their numbers.
        /// </summary>
        [EnumDescription("None")]
        None = -1,
        [EnumDescription("Unchecked")]
        Unchecked = 0,
        [EnumDescription("Checked")]
        Checked,
        [EnumDescription("Indeterminate")]
        Indeterminate,
        [EnumDescription("AlwaysChecked")]
        AlwaysChecked,
        [EnumDescription("CheckedBothParentChild")]
        CheckedBothParentChild,
        [EnumDescription("AlwaysUnChecked")]
        AlwaysUnChecked
    }
}
