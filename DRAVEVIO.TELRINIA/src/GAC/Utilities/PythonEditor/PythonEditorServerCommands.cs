/*
 * Commands for a Python editor server: start, stop, or query its status.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.PythonEditor
{
    internal enum PythonEditorServerCommands
    {
        START,
        STOP,
        STATUS
    }
}
