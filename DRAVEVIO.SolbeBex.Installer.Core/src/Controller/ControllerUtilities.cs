/*
 * Defines the installer steps as an enum numbered from zero, and a value type that groups six long
 * space figures, one for each disk location named by its fields.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Core.Controller
{
    public enum InstallSteps
    {
        PackageIntegrityCheck = 0,
        ExtractOperation,
        Install
    }

    public struct DiskSize
    {
        public long cDriveSpace;
        public long tempSpace;
        public long myDocumentsSpace;
        public long programDataSpace;
        public long programFilesSpace;
        public long programFiles86Space;
    }
}
