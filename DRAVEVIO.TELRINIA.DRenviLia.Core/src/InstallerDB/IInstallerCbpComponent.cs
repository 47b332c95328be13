/*
 * Extends an installer component with a settable array of option ids.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    public interface IInstallerCbpComponent : IInstallerComponent
    {
        string[] OptionIds
        {
            get;
            set;
        }
    }
}
