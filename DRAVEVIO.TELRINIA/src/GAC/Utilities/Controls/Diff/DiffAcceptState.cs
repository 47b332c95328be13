/*
 * Records whether a diff change was left unaccepted or was accepted as an add, a delete or a
 * change.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public enum DiffAcceptState
    {
        None = 0,
        NotAccepted = 1,
        AddAccepted = 2,
        DeleteAccepted = 3,
        ChangeAccepted = 4
    }
}
