/*
 * Shared names, defaults and formats for the logging code: app-setting keys, directory and
 * file-name patterns, timestamp formats, size and retention defaults, and column widths.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging {
    public class LogConstants {
        public const string LogfileMutexName  = "DRAVEVIO_ErrorLoggingMutex";
        public const string LogArchiveSubDirectory = "Archived";
        public const string LogSubDirectory = "Logs";
        public const string LogFilePattern = "{0}.log";
        /// <summary>
        /// {0} is the base file name and {1} a timestamp in FileNameTimeStampPattern; that pattern
        /// runs from year down to millisecond, so sorting rolled file names as text also sorts them
        /// by time, which LogFileManager.Rollover relies on.
        /// </summary>
        public const string RolloverLogFilePattern = "{0}_{1}.log";
        public const string FileNameTimeStampPattern = "yyyyMMdd_HHmmssfff";
        public const string TimeStampPattern = "yyyyMMdd HH:mm:ss.fff";
        public const string DefaultLevelKey = "DRAVEVIO.TELRINIA.GAC.Logging.DefaultEventType";

        /// <summary>
        /// Used when the size setting is absent or not an integer.
        /// </summary>
        public const int DefaultMaxLogFileSizeInMegabyte  = 10;
        public const int DefaultLogFilesToKeep      = 2;
        /// <summary>
        /// Divisor for byte lengths; LogFileManager.MustRollover divides with integers, so a file
        /// counts by its whole megabytes only.
        /// </summary>
        public const int BytePerMb = 1024 * 1024;

        public const bool DefaultClearLogFileOnAppStart = false;
        public const bool DefaultUseBufferForLogItems = false;

        public const string PathBase = "DRAVEVIO.TELRINIA.GAC.Logging.PathBase";
        public const string FileNameBase = "DRAVEVIO.TELRINIA.GAC.Logging.FileNameBase";
        public const string UseBufferForLogItemsKey = "DRAVEVIO.TELRINIA.GAC.Logging.UseBufferForLogItems";
        public const string ClearLogFileOnAppStartKey = "DRAVEVIO.TELRINIA.GAC.Logging.ClearLogFileOnAppStart";
        public const string MaxLogFileSizeInMegabyteKey = "DRAVEVIO.TELRINIA.GAC.Logging.MaxLogFileSizeInMegabyte";
        public const string LogFilesToKeepKey = "DRAVEVIO.TELRINIA.GAC.Logging.LogFilesToKeep";

        public const int ProcessIdWidth = 5;
        public const int ThreadIdWidth = 4;
        public const int EventTypeIdWidth = 11;
        public const int SourceWidth = 20;
        internal const string FlushBuffer = "#FlushBuffer#";
        internal const int WriterThreadLoopTime_ms = 200;
    }
}
