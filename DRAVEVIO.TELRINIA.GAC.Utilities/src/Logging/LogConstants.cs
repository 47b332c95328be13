/*
 * Holds the shared names, file patterns, timestamp formats, appSettings keys and defaults for the
 * logging code. LogFileManager uses the directory names, the rollover pattern, the size limits and
 * the path and file-name keys, and LogSourcesAppConfig reads the default-level key.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    public class LogConstants
    {
        /// <summary>
        /// Every user of this name opens the same named mutex.
        /// </summary>
        public const string LogfileMutexName = "DRAVEVIO_ErrorLoggingMutex";

        /// <summary>
        /// Name of archive subdirectory for log files
        /// </summary>
        public const string LogArchiveSubDirectory = "Archived";

        /// <summary>
        /// Name of log subdirectory
        /// </summary>
        public const string LogSubDirectory = "Logs";
        /// <summary>
        /// {0} is the base file name, so a base of "Setup" gives "Setup.log".
        /// </summary>
        public const string LogFilePattern = "{0}.log";
        /// <summary>
        /// {0} is the base name and {1} the timestamp. LogFileManager also formats it with "*" as
        /// {1} to build a wildcard that matches every rollover of one base name.
        /// </summary>
        public const string RolloverLogFilePattern = "{0}_{1}.log";

        /// <summary>
        /// Fixed width, with the most significant field first and no characters that are invalid in
        /// file names. As a result, rollover names sort by name in time order, and Rollover depends
        /// on that when it keeps the newest files.
        /// </summary>
        public const string FileNameTimeStampPattern = "yyyyMMdd_HHmmssfff";
        public const string TimeStampPattern = "yyyyMMdd HH:mm:ss.fff";
        /// <summary>
        /// AppSetting key. Default level be used when source is not found.
        /// </summary>
        /// <example>Information</example>
        public const string DefaultLevelKey = "DRAVEVIO.TELRINIA.GAC.Logging.DefaultEventType";
        /// <summary>
        /// Used when the appSettings value is missing or not an integer.
        /// </summary>
        public const int DefaultMaxLogFileSizeInMegabyte = 10;
        public const int DefaultLogFilesToKeep = 2;
        /// <summary>
        /// 1024 * 1024; the number of bytes in one megabyte as used for the size check.
        /// </summary>
        public const int BytePerMb = 1048576;
        public const bool DefaultClearLogFileOnAppStart = false;
        public const bool DefaultUseBufferForLogItems = false;

        /// <summary>
        /// AppSettings key for the log path below the user's documents folder; the value may
        /// contain {ExecutableDirectory} and {LogSubDirectory}.
        /// </summary>
        public const string PathBase = "DRAVEVIO.TELRINIA.GAC.Logging.PathBase";
        public const string FileNameBase = "DRAVEVIO.TELRINIA.GAC.Logging.FileNameBase";
        public const string UseBufferForLogItemsKey = "DRAVEVIO.TELRINIA.GAC.Logging.UseBufferForLogItems";
        public const string ClearLogFileOnAppStartKey = "DRAVEVIO.TELRINIA.GAC.Logging.ClearLogFileOnAppStart";
        public const string MaxLogFileSizeInMegabyteKey = "DRAVEVIO.TELRINIA.GAC.Logging.MaxLogFileSizeInMegabyte";
        /// <summary>
        /// AppSettings key for how many rollover files survive pruning.
        /// </summary>
        public const string LogFilesToKeepKey = "DRAVEVIO.TELRINIA.GAC.Logging.LogFilesToKeep";
        
        public const int ProcessIdWidth = 5;
        public const int ThreadIdWidth = 4;
        public const int EventTypeIdWidth = 11;
        public const int SourceWidth = 20;

        internal const string FlushBuffer = "#FlushBuffer#";

        internal const int WriterThreadLoopTime_ms = 200;
    }
}
