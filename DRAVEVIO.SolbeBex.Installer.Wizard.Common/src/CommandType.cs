/*
 * Defines the command kinds the installer wizard accepts. Each member carries, through
 * EnumDescription, its own short token beginning with a slash. No two members share a token. The
 * token for License begins with the same two characters as the token for Language.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public enum CommandType
    {
        [EnumDescription("/d")] PackageScope,

        [EnumDescription("/i")] Install,

        [EnumDescription("/l")] Language,

        [EnumDescription("/lic")] License,

        [EnumDescription("/op")] OptionType,

        [EnumDescription("/t")] TriggerType,

        [EnumDescription("/w")] WizardPage,

        [EnumDescription("/r")] DisplayResult,

        [EnumDescription("/v")] ABVersionDescriptionFile,

        [EnumDescription("/u")] UpdateManifestFile,

        [EnumDescription("/c")] CopyForOfflineInstallation,

        [EnumDescription("/pp")] IsAllPreviousProductChecked,

        [EnumDescription("/ex")] ExcludeFromUninstall,
    }
}
