using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    /// <summary>
    /// Workflow will be updated according to the install type in final screen wizard, but OptionPage and other wizard will be based on option set and trigger type
    /// </summary>
    public enum InstallType
    {
        /// <summary>
        /// Install and Uninstall share the description Custom, so the description alone cannot tell
        /// them apart.
        /// </summary>
        [EnumDescription("Custom")]
        Install = 0,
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
