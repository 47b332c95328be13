namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Interface which defines methods to install/uninstall CBP Component
    /// </summary>
    public interface IInstallerCbpComponent : IInstallerComponent
    {
        /// <summary>
        /// List of Option Ids to which this component belongs to. 
        /// </summary>
        string[] OptionIds { set; get; }
    }
}
