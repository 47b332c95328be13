namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

    /// <summary>
    /// This Enum facilitates following in Tree View
    /// 1.Tries have the state even there is no Image (two different states)
    /// 2.Whenever above state gets changes then UI need to show the new state
    /// </summary>
    public enum XmlTreeModelNodeStatusTypes
    {
        /// <summary>
        /// Each description except None equals a bitmap resource name in this library, such as
        /// Indeterminate_Running.
        /// </summary>
        [EnumDescription("None")]
        None = -1,
        [EnumDescription("NotStarted")]
        NotStarted = 0,
        [EnumDescription("Running")]
        Running,
        [EnumDescription("Indeterminate_Running")]
        IndeterminateRunning, 
        [EnumDescription("Failed")]
        Failed,
        [EnumDescription("Success")]
        Success,
        [EnumDescription("Aborted")]
        Aborted
    }
}
