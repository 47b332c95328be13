/*
 * Outcomes of a folder browse dialog: none, confirmed with Ok, or canceled.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.ExternalComponent
{
    public enum CommonFolderBrowseDialogResult
    {
        None,
        Ok,
        Cancel
    }
}
