/*
 * Describes a comparable file entry in a left/right diff: its name and timestamp on each side,
 * combined values, its ChangeType and read-only change text.
 */
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff
{
    public interface IExistingFileEntry : IComparable
    {

        String FileName { get; set; }
        String FileNameLeft { get; set; }
        String FileNameRight { get; set; }
        DateTime TimeStampLeft { get; set; }
        DateTime TimeStampRight { get; set; }
        DateTime TimeStamp { get; set; }
        ChangeType Change { get; set; }
        String ChangeText { get; }
    }
}
