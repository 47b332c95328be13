/*
 * Result of extracting a package: success, corrupt, or corrupt with files missing.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Packaging
{
    public enum ExtractPackageResult
    {
        Success = 0,
        PackageCorrupt = 1,
        PackageCorruptFilesMissing = 2,
    }
}
