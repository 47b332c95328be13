using DRAVEVIO.TELRINIA.RenviLia.Utilities;


namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Enum that determines Status Of Installation
    /// </summary>
    public enum XmlTreeModelNodeStatusTypes
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumDescriptionAttribute("None")]
        None = -1,

        /// <summary>
        /// Not Started
        /// </summary>
        [EnumDescriptionAttribute("NotStarted")]
        NotStarted = 0,

        /// <summary>
        /// Continuous Progress Bar until complete or any status is given.
        /// </summary>
        [EnumDescriptionAttribute("Running")]
        Running = 1,
        
        /// <summary>
        /// It never stop until application completed. Then if not anything is update, set to success. 
        /// Useful when execute a command that there is no feed back bacl to GUI
        /// </summary>
        [EnumDescriptionAttribute("Indeterminate_Running")]
        IndeterminateRunning = 2,

        /// <summary>
        /// Failed case
        /// </summary>
        [EnumDescriptionAttribute("Failed")]
        Failed = 3,

        /// <summary>
        /// Success case
        /// </summary>
        [EnumDescriptionAttribute("Success")]
        Success = 4,

        /// <summary>
        /// Exception give Aborted Status
        /// </summary>
        [EnumDescriptionAttribute("Aborted")]
        Aborted = 5
    }
}
