namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Selects the uninstall path: package manager, the Windows installer, or unsupported.
    /// </summary>
    public enum ComponentType
    {
        Unspecified,

        CodesysPackage,

        Setup,

        FileList,

        // The types the pages name besides the ones above.
        Free, Licensed, EULA
    }
}
