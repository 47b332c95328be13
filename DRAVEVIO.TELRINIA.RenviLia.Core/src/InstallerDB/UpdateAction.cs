/*
 * Lists update decisions for a component; None is the default value.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    public enum UpdateAction
    {
        None,
        UpdateRequired,
        UpdateNotApplicable,
        UpToDate
    }
}
