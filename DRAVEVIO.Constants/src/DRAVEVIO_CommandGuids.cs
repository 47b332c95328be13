namespace DRAVEVIO.Constants
{
    /// <summary>
    /// Common maintained Command's guid
    /// </summary>
    public static class DRAVEVIO_CommandGuids
    {
        #region Microsoft Commands

        /// <summary>
        /// Microsoft Std command name "Delete"
        /// </summary>
        public const string DeleteCmdName = "DELETE";

        /// <summary>
        /// Microsoft Std command name "Copy"
        /// </summary>
        public const string CopyCommandName = @"COPY";

        /// <summary>
        /// Microsoft Std command name "Copy All"
        /// </summary>
        public const string CopyAllCommandName = @"COPY ALL";

        /// <summary>
        /// Microsoft Std command name "Paste"
        /// </summary>
        public const string PasteCommandName = "PASTE";

        /// <summary>
        /// Microsoft std command name "Cut"
        /// </summary>
        public const string CutCommandName = "CUT";

        /// <summary>
        /// Microsoft std command name "Undo"
        /// </summary>
        public const string UndoCommandName = "UNDO";


        /// <summary>
        /// Microsoft std command name "Redo"
        /// </summary>
        public const string RedoCommandName = "REDO";

        /// <summary>
        /// Microsoft std command name "Select All"
        /// </summary>
        public const string SelectAllCommandName = "SelectAll";
        #endregion
    }
}
