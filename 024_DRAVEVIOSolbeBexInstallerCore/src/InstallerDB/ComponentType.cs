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

        FileList
    }
}
