/*
 * Describes one file in a comparison between a left and a right side, holding both paths, both
 * timestamps and a ChangeType. ChangeText and ToString turn that state into resource messages. For
 * Modified entries, both compare TimeStampRight with TimeStampLeft to choose newer, older or plain
 * changed wording. CompareTo orders entries by change type and then by file name, so a sorted list
 * groups them.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff
{
    /// <summary>
    /// This class represents a directory entry for update backup file list.
    /// </summary>
    public class ExistingFileEntry : IExistingFileEntry, IComparable
    {
        #region IExistingFileEntry implementation

        /// <summary>
        /// FileName: The file path with its name
        /// </summary>
        public string FileName { get; set; }

        public string FileNameLeft { get; set; }

        public string FileNameRight { get; set; }

        public DateTime TimeStampLeft { get; set; }

        public DateTime TimeStampRight { get; set; }

        public DateTime TimeStamp { get; set; }

        public ChangeType Change { get; set; }

        public string ChangeText
        {
            get
            {
                // Any ChangeType value outside the four handled cases falls through to an empty
                // string.
                switch (this.Change)
                {
                    case ChangeType.Modified:
                        // A right side stamped 11:00 against a left side at 10:00 reads as newer,
                        // and the reverse reads as older. Equal stamps fall through to the generic
                        // changed message.
                        if (this.TimeStampRight > this.TimeStampLeft)
                        {
                            return Resources.MSG_newer;
                        }
                        else if (this.TimeStampRight < this.TimeStampLeft)
                        {
                            return Resources.MSG_older;
                        }
                        return Resources.MSG_changed;
                    case ChangeType.Unchanged: return Resources.MSG_unchanged;
                    case ChangeType.Removed: return Resources.MSG_removed;
                    case ChangeType.Added: return Resources.MSG_added;
                }
                return string.Empty;
            }
        }

        #endregion

        #region IComparable members

        public int CompareTo(object obj)
        {
            // Null or an object of any other type returns 1, so such objects sort before this
            // entry.
            if (obj is ExistingFileEntry)
            {
                IExistingFileEntry entry = (IExistingFileEntry)obj;

                // Names that differ only in case count as the same entry whatever their change
                // types, because this check runs before the change-type ranking.
                if (this.FileName.ToLowerInvariant() == entry.FileName.ToLowerInvariant())
                {
                    return 0;
                }
                else if (this.Change == ChangeType.Modified && entry.Change != ChangeType.Modified)
                {
                    return 1;
                }
                else if (entry.Change == ChangeType.Modified && this.Change != ChangeType.Modified)
                {
                    return -1;
                }
                else if (this.Change == ChangeType.Removed && entry.Change != ChangeType.Removed)
                {
                    return 1;
                }
                else if (entry.Change == ChangeType.Removed && this.Change != ChangeType.Removed)
                {
                    return -1;
                }
                else if (this.Change == ChangeType.Added && entry.Change != ChangeType.Added)
                {
                    return 1;
                }
                else if (entry.Change == ChangeType.Added && this.Change != ChangeType.Added)
                {
                    return -1;
                }
                else
                {
                    // Entries of the same change rank fall back to a culture-sensitive,
                    // case-sensitive comparison of their names.
                    return this.FileName.CompareTo(entry.FileName);
                }
            }
            else
            {
                return 1;
            }
        }

        #endregion

        /// <summary>
        /// Returns the file name with a description of its change state
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Mirrors ChangeText but embeds FileName into the import message templates. Unchanged
            // and unrecognized values return the bare file name.
            switch (this.Change)
            {
                case ChangeType.Modified:
                    if (this.TimeStampRight > this.TimeStampLeft)
                    {
                        return String.Format(Resources.MSG_Import_newer, FileName);
                    }
                    else if (this.TimeStampRight < this.TimeStampLeft)
                    {
                        return String.Format(Resources.MSG_Import_older, FileName);
                    }
                    return String.Format(Resources.MSG_Import_changed, FileName);
                case ChangeType.Unchanged: return this.FileName;
                case ChangeType.Removed: return String.Format(Resources.MSG_Import_removed, this.FileName);
                case ChangeType.Added: return String.Format(Resources.MSG_Import_added, this.FileName);
            }
            return this.FileName;
        }
    }
}
