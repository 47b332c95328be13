/*
 * Chooses which XML layout XmlTreeModel loads and saves in.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public enum InstallationMode
    {
        Install,
        Update,
        Maintenance
    }
}
