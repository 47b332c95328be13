using System;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Enum that determines Xml tree View filter types
    /// </summary>
    [Serializable]    
    public enum XmlTreeViewFilterTypes
    {
        /// <summary>
        /// Defines the none condition.
        /// </summary>
        [EnumDescriptionAttribute("None")]
        None = -1,

        /// <summary>
        /// Defines the all condition.
        /// </summary>
        [EnumDescriptionAttribute("All")]
        All = 0,

        /// <summary>
        /// Defines an options only condition.
        /// </summary>
        [EnumDescriptionAttribute("OptionsOnly")]
        OptionsOnly = 1
    }
}
