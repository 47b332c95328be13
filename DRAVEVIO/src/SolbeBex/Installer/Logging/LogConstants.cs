namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Class to contain all the constans
    /// </summary>
    public class LogConstants
    {
        /// <summary>
        ///  Name of the mutex to take while writing to the logfile
        /// </summary>
        public const string LogfileMutexName = "DRAVEVIO_ErrorLoggingMutex";

        /// <summary>
        ///  Name of the 'backup' sub-directory
        /// </summary>
        public const string LogArchiveSubDirectory = "Archived";

        /// <summary>
        /// Format for the log file
        /// </summary>
        public const string LogFilePattern = "{0}.log";

        /// <summary>
        /// Format for the rollover log file.
        /// </summary>
        public const string RolloverLogFilePattern = "{0}_{1}.log";

        /// <summary>
        /// Format for the timestamp for the log file name.
        /// </summary>
        public const string FileNameTimeStampPattern = "yyyyMMdd_HHmmssfff";

        /// <summary>
        /// Format for the log file timestamp
        /// </summary>
        public const string TimeStampPattern = "yyyyMMdd HH:mm:ss.fff";

        /// <summary>
        /// Default App.config application settings key for the log source's default event type, using <see cref="System.Diagnostics.SourceLevels"/> value.
        /// </summary>
        public const string DefaultLevelKey = "DRAVEVIO.TELRINIA.DRenviLia.Logging.DefaultEventType";

        /// <summary>
        /// The size limit is given in megabytes and converted with BytePerMb. For example, 10 MB is
        /// 10 * 1048576 = 10485760 bytes.
        /// </summary>
        public const int DefaultMaxLogFileSizeInMegabyte = 10;

        /// <summary>
        /// This count includes the current log file.
        /// </summary>
        public const int DefaultLogFilesToKeep = 2;

        /// <summary>
        /// 1024 * 1024 bytes.
        /// </summary>
        public const int BytePerMb = 1048576;

        /// <summary>
        /// Used when the matching application setting is missing or is not a valid bool.
        /// </summary>
        public const bool DefaultClearLogFileOnAppStart = false;
        public const bool DefaultUseBufferForLogItems = false;

        #region Logger Configuration

        /// <summary>
        /// Key to retrieve the folder for the log files stored in the application configuration file.
        /// </summary>
        public const string PathBase = "DRAVEVIO.TELRINIA.DRenviLia.Logging.PathBase";
        /// <summary>
        /// Key to retrieve the base name for the log files stored in the application configuration file.
        /// </summary>
        public const string FileNameBase = "DRAVEVIO.TELRINIA.DRenviLia.Logging.FileNameBase";
        /// <summary>
        /// Key to retrieve a settting if the logger shall use a buffer thread for logging.
        /// </summary>
        public const string UseBufferForLogItemsKey = "DRAVEVIO.TELRINIA.DRenviLia.Logging.UseBufferForLogItems";
        /// <summary>
        /// Key to retrieve a settting if the logger shall clear the current logfile when the client application is started.
        /// </summary>
        public const string ClearLogFileOnAppStartKey = "DRAVEVIO.TELRINIA.DRenviLia.Logging.ClearLogFileOnAppStart";
        /// <summary>
        /// Key to retrieve a setting for the maximum log file size in Megabyte (nearly - log might be a few bytes bigger depending on the number of data!) .
        /// </summary>
        public const string MaxLogFileSizeInMegabyteKey = "DRAVEVIO.TELRINIA.DRenviLia.Logging.MaxLogFileSizeInMegabyte";
        /// <summary>
        /// Key to retrieve a setting for the number of log files to keep overall.
        /// <remarks>This includes the current log file.</remarks>
        /// </summary>
        public const string LogFilesToKeepKey = "DRAVEVIO.TELRINIA.DRenviLia.Logging.LogFilesToKeep";

        #endregion

        #region Log entry layout (padding)

        /// <summary>
        /// Number of characters reserved for the Process-ID in the log file
        /// </summary>
        public const int ProcessIdWidth = 5;

        /// <summary>
        /// Number of characters reserved for the Thread-ID in the log file
        /// </summary>
        public const int ThreadIdWidth = 4;

        /// <summary>
        /// Number of characters reserved for the EventType-String
        /// </summary>
        public const int EventTypeIdWidth = 11;

        /// <summary>
        /// Number of characters reserved for the CategoryString
        /// </summary>
        public const int SourceWidth = 20;

        #endregion

        #region internal properties

        /// <summary>
        /// Marker text that FlushBuffer sends as a Critical event. Critical passes every switch
        /// level except Off, so the marker reaches the listeners.
        /// </summary>
        internal const string FlushBuffer = "#FlushBuffer#";
        /// <summary>
        /// Wait time, in milliseconds, for each loop of the writer thread when buffered logging is
        /// used.
        /// </summary>
        internal const int WriterThreadLoopTime_ms = 200;

        #endregion
    }
}
