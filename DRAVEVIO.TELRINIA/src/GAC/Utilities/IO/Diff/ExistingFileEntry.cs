namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO.Diff
{
    using System;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

    /// <summary>
    /// Contains information about a file that exists on left, right or both sides.
    /// </summary>
    public class ExistingFileEntry : IExistingFileEntry, IComparable
    {
        /// <summary>
        /// Get or Set the file name for this file. For left-only and right-only this is the full path
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Get or Set left file name. Can be null.
        /// </summary>
        public string FileNameLeft { get; set; }

        /// <summary>
        /// Get or Set right file name. Can be null.
        /// </summary>
        public string FileNameRight { get; set; }

        /// <summary>
        /// Get or Set the date and time for the left file.
        /// </summary>
        public DateTime TimeStampLeft { get; set; }

        /// <summary>
        /// Get or Set the date and time for the right file.
        /// </summary>
        public DateTime TimeStampRight { get; set; }

        /// <summary>
        /// Get or set the time stamp of the file.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the change type for this file.
        /// </summary>
        public ChangeType Change { get; set; }

        /// <summary>
        /// Get the change type as a string. 
        /// </summary>
        public string ChangeText
        {
            get
            {
                switch (Change)
                {
                    case ChangeType.Changed:
                        // For a changed file the right side is treated as the incoming one, so a
                        // later right timestamp reads as newer. Equal timestamps fall back to
                        // plain changed.
                        if (TimeStampRight > TimeStampLeft)
                        {
                            return Resources.MSG_newer;
                        }
                        else if (TimeStampRight < TimeStampLeft)
                        {
                            return Resources.MSG_older;
                        }

                        return Resources.MSG_changed;

                    case ChangeType.Equal:
                        return Resources.MSG_unchanged;
                    case ChangeType.OnlyLeft:
                        return Resources.MSG_removed;
                    case ChangeType.OnlyRight:
                        return Resources.MSG_added;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Compare this entry with another entry; changed, removed and added files compare as greater than other entries.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>0 if equal, 1 if grater than object.</returns>
        public int CompareTo(object obj)
        {
            // FileName is compared first, ignoring case, so entries with the same name count as
            // equal whatever their Change.
            if (obj is ExistingFileEntry)
            {
                IExistingFileEntry entry = (IExistingFileEntry)obj;

                if (this.FileName.ToLowerInvariant() == entry.FileName.ToLowerInvariant())
                {
                    return 0;
                }

                // An entry of one of the three non-equal kinds is greater than an entry of a kind
                // that comes later in the order changed, removed, added, then all other kinds.
                if (this.Change == ChangeType.Changed && entry.Change != ChangeType.Changed)
                {
                    return 1;
                }

                if (entry.Change == ChangeType.Changed && this.Change != ChangeType.Changed)
                {
                    return -1;
                }

                if (this.Change == ChangeType.OnlyLeft && entry.Change != ChangeType.OnlyLeft)
                {
                    return 1;
                }

                if (entry.Change == ChangeType.OnlyLeft && this.Change != ChangeType.OnlyLeft)
                {
                    return -1;
                }

                if (this.Change == ChangeType.OnlyRight && entry.Change != ChangeType.OnlyRight)
                {
                    return 1;
                }

                if (entry.Change == ChangeType.OnlyRight && this.Change != ChangeType.OnlyRight)
                {
                    return -1;
                }

                // Entries of the same kind are ordered by the culture-sensitive, case-sensitive
                // FileName comparison. A null FileName on either side throws.
                return this.FileName.CompareTo(entry.FileName);
            }

            // Any object that is not an ExistingFileEntry, null included, sorts before this one.
            return 1;
        }

        public override string ToString()
        {
            switch (Change)
            {
                case ChangeType.Changed:
                    if (TimeStampRight > TimeStampLeft)
                    {
                        return string.Format(Resources.MSG_Import_newer, FileName);
                    }
                    else if (TimeStampRight < TimeStampLeft)
                    {
                        return string.Format(Resources.MSG_Import_older, FileName);
                    }         
                    
                    return string.Format(Resources.MSG_Import_changed, FileName);

                case ChangeType.Equal:
                    return FileName;
                case ChangeType.OnlyLeft:
                    return string.Format(Resources.MSG_Import_removed, FileName);
                case ChangeType.OnlyRight:
                    return string.Format(Resources.MSG_Import_added, FileName);
                default:
                    return FileName;
            }
        }
    }
}
