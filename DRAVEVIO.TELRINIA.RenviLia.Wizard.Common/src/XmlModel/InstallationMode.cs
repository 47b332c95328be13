/*
 * Lists three installation modes; unassigned values follow declaration order, 0 to 2.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    public enum InstallationMode
    {
        Install,
        Update,
        Maintenance
    }
}
