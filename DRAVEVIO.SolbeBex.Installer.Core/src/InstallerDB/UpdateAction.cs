namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Specifies the action taken based the products installerdata/registry compatable with package description/Released version xml file .
    /// </summary>
    public enum UpdateAction
    {
        None,

        UpdateRequired,

        UpdateNotApplicable,

        UpToDate, 
    }
}
