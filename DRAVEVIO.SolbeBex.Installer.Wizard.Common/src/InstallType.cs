/*
 * Lists the install kinds with their EnumDescription texts. Install and Uninstall share the text
 * Custom, so that text alone cannot tell them apart.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public enum InstallType
    {
        [EnumDescription("Custom")]
        Install,

        [EnumDescription("Update")]
        Update,

        [EnumDescription("Custom")]
        Uninstall,

        [EnumDescription("DownloadOnly")]
        DownloadOnly,

        [EnumDescription("None")]
        Nothing
    }
}
