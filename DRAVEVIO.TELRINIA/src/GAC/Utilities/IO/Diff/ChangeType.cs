/*
 * Classifies a compared file as equal, changed, or present on only the left or the right side.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff
{
    public enum ChangeType
    {
        Equal = 0,
        Changed = 1,
        OnlyRight = 2,
        OnlyLeft = 3
    }
}
