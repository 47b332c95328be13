namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    /// <summary>
    /// Major version of the installed product compared with the released version in the
    /// version check XML.
    /// </summary>
    public enum PrevVersionInstallStatusDAB
    {
        MajorEqual,
        MajorLower,
        MajorHigher
    }
}
