/*
 * Lists the edition choices for an option set. Each carries a readable EnumDescription, and
 * Nothing marks that no edition is chosen.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public enum OptionSetType
    {
        [EnumDescription("Default Installation")]
        Default,

        [EnumDescription("Premium Edition")]
        PremiumEdition,

        [EnumDescription("Professional Edition")]
        ProfessionalEdition,

        [EnumDescription("Standard Edition")]
        StandardEdition,

        [EnumDescription("None")]
        Nothing
    }
}
