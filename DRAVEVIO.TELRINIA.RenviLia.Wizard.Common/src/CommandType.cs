/*
 * Maps each option the wizard can be given to the slash-prefixed token held in its EnumDescription
 * attribute, such as "/i" for Install, and gives each one a fixed number.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public enum CommandType
    {
        /// <summary>
        /// Values are set explicitly from 0 to 16, so reordering members does not change any
        /// number. Some tokens are prefixes of others ("/l" of "/lic", "/u" of "/ui"), so a lookup
        /// must compare whole tokens to tell them apart.
        /// </summary>
        [EnumDescription("/d")]
        OptionsDescriptionsCommandLinePath = 0,
        [EnumDescription("/i")]
        Install = 1,
        [EnumDescription("/l")]
        Language = 2,
        [EnumDescription("/lic")]
        License = 3,
        [EnumDescription("/op")]
        OptionType = 4,
        [EnumDescription("/t")]
        TriggerType = 5,
        [EnumDescription("/w")]
        WizardPage = 6,
        [EnumDescription("/r")]
        DisplayResult = 7,
        [EnumDescription("/v")]
        VersionCheckXmlFile = 8,
        [EnumDescription("/u")]
        UpdateManifestFile = 9,
        [EnumDescription("/c")]
        CopyForOfflineInstallation = 10,
        [EnumDescription("/pp")] //ppath
        IsAllPreviousProductChecked = 11,
        [EnumDescription("/edcl")] //enableDiskCalculationLogs
        EnableDiskCalculationLogs = 12,
        [EnumDescription("/ep")] //epath
        PackagesExtractedCommandLinePath = 13,
        [EnumDescription("/ui")] //useInstaller
        IsAbUpdatesInstallation = 14,
        [EnumDescription("/options")]
        UpdateOptions = 15,
        [EnumDescription("/ocu")]
        OneClickUpdate = 16,
    }
}
