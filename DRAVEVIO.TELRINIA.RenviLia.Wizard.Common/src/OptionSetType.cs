/*
 * Lists the option sets an installation can use, each with a display text held in its
 * EnumDescription attribute.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public enum OptionSetType
    {
        /// <summary>
        /// Only Default is pinned to 0 and the others count up from it, so inserting a member
        /// shifts every value after it.
        /// </summary>
        [EnumDescription("Default Installation")]
        Default = 0,
        [EnumDescription("Customized Installation")]
        Custom,
        [EnumDescription("Basic Edition")]
        BasicEdition,
        [EnumDescription("Premium Edition")]
        PremiumEdition,
        [EnumDescription("Standard Edition")]
        StandardEdition,
        /// <summary>
        /// No UI is shown, directly installed or uninstalled
        /// </summary>
        [EnumDescription("None")]
        Nothing
    }
}
