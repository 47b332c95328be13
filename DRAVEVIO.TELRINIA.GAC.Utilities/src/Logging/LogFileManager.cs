/*
 * Works out where log files live and rolls them over when they grow too large. The directory is
 * the user's Personal folder, or the temp path if that folder is missing, combined with a base
 * path. The base path comes from appSettings or a default, its placeholders are replaced, and the
 * directory is created if needed. All settings are cached in static fields on first read, so they
 * are shared by every instance and never re-read once set. Callers check MustRollover and then
 * call Rollover, which moves the file to a timestamped name and deletes the oldest rollovers
 * beyond LogFilesToKeep.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    public class LogFileManager
    {
        #region Members


        /// <summary>
        /// Filled on the first GetLogDirectory call and reused after that, including placeholder
        /// substitution.
        /// </summary>
        private static string _logPathBase = null;
        /// <summary>
        /// Static, so the name-taking constructor overwrites it for every instance and for
        /// GetLogFileNameBase.
        /// </summary>
        private static string _logFileNameBase = null;


        /// <summary>
        /// -1 means the setting has not been read yet.
        /// </summary>
        private static int _maxLogFileSizeInMegabyte=-1;

        /// <summary>
        /// -1 means the setting has not been read yet.
        /// </summary>
        private static int _logFilesToKeep=-1;

        #endregion

        #region Properties

        public string AppLogDirectory { get; set; }

        public string BackupLogDirectory { get; set; }
        
        #endregion

        public LogFileManager()
        {
            GetAppLogDirectory();
            // The archive path is only computed here; this constructor does not create that
            // folder.
            BackupLogDirectory = AppLogDirectory + @"\" + LogConstants.LogArchiveSubDirectory;
        }

        public LogFileManager(string logFileNameBase)
            : this()
        {
            // Runs after this(), so the directory is already resolved before the name base is set.
            _logFileNameBase = logFileNameBase;
        }

        #region Methods

        /// <summary>
        /// Resolves the directory only while the property is null or empty, so a value assigned
        /// from outside wins.
        /// </summary>
        public string GetAppLogDirectory()
        {
            if (string.IsNullOrEmpty(AppLogDirectory))
            {
                AppLogDirectory = GetLogDirectory();
            }
            return AppLogDirectory;
        }

        public static int MaxLogFileSizeInMegabyte
        {
            get
            {
                // A configured negative value is stored as is, and it keeps this check true, so
                // the setting is read again on each access.
                if (_maxLogFileSizeInMegabyte < 0)
                {
                    // The default is set first so that a missing or unparsable setting keeps it.
                    _maxLogFileSizeInMegabyte=LogConstants.DefaultMaxLogFileSizeInMegabyte;

                    int maxLogFileSizeInMegabyte;
                    if (ConfigurationManager.AppSettings[LogConstants.MaxLogFileSizeInMegabyteKey] != null
                        && int.TryParse(
                            ConfigurationManager.AppSettings[
                                LogConstants.MaxLogFileSizeInMegabyteKey], out maxLogFileSizeInMegabyte))
                    {
                        _maxLogFileSizeInMegabyte = maxLogFileSizeInMegabyte;
                    }
                }
                return _maxLogFileSizeInMegabyte;
            }
        }

        public static int LogFilesToKeep
        {
            get
            {
                if (_logFilesToKeep < 0)
                {
                    // The default is set first so that a missing or unparsable setting keeps it.
                    _logFilesToKeep = LogConstants.DefaultLogFilesToKeep;

                    int logFilesToKeep;
                    if (ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey] != null
                        && int.TryParse(
                            ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey], out logFilesToKeep))
                    {
                        _logFilesToKeep = logFilesToKeep;
                    }
                }
                return _logFilesToKeep;
            }
        }

        public static string GetLogDirectory()
        {
            string logDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            //In Win2000 do not replace path to user's folder
            // when user is installing for all users
            // otherwise telrinia.exe will fail with exception that file not found - admin user is using local path 
            // to user's folder, which is existing only if user ever logged in ("c:\Administrator\My Documents")
            if (!Directory.Exists(logDir))
            {
                logDir = Path.GetTempPath(); //Temp path will be used if no Personal folder exists
            }

            // Computed once per process; changes to the config after the first call are not picked
            // up.
            if (string.IsNullOrEmpty(_logPathBase))
            {
                _logPathBase = ConfigurationManager.AppSettings[LogConstants.PathBase];
                if (string.IsNullOrEmpty(_logPathBase))
                {
                    _logPathBase = @"AutomationBuilder\Logs";
                }

                if (_logPathBase.Contains("{ExecutableDirectory}"))
                {
                    // Uses the name of the folder two levels above the executable. For
                    // C:\Apps\Tool\bin\tool.exe, taking the directory name twice gives
                    // C:\Apps\Tool, so the placeholder becomes "Tool".
                    _logPathBase = _logPathBase.Replace("{ExecutableDirectory}", Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath))));
                }

                if (_logPathBase.Contains("{LogSubDirectory}"))
                {
                    _logPathBase = _logPathBase.Replace("{LogSubDirectory}", LogConstants.LogSubDirectory);
                }
            }

            // If _logPathBase is an absolute path, Path.Combine returns it unchanged and the
            // Personal or temp folder is ignored.
            string logPath = Path.Combine(logDir, _logPathBase);

            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            return logPath;
        }

        public static string GetLogFileNameBase()
        {
            if (string.IsNullOrEmpty(_logFileNameBase))
            {
                _logFileNameBase = ConfigurationManager.AppSettings[LogConstants.FileNameBase];
                if (string.IsNullOrEmpty(_logFileNameBase))
                {
                    // The default contains a {0} placeholder that this class leaves for the caller
                    // to fill.
                    _logFileNameBase = "AutomationBuilderInstaller_{0}";
                }
            }
            return _logFileNameBase;
        }

        public static bool MustRollover(string logFilePath)
        {
            // Whole megabytes come from integer division. With the default limit of 10, a 10.9 MB
            // file gives 10, which is not greater than the limit, so rollover starts at 11 MB
            // (11534336 bytes). A missing file never rolls over.
            if (File.Exists(logFilePath)
                && (((new FileInfo(logFilePath)).Length/LogConstants.BytePerMb) >
                    MaxLogFileSizeInMegabyte))
            {
                return true;
            }
            return false;
        }

        private static string GetRolloverFilePath(string logDirectory, string baseFileName)
        {
            // For directory D:\Logs and base "Setup", this gives D:\Logs\Setup_ followed by the
            // current time in FileNameTimeStampPattern and ".log".
            return Path.Combine(logDirectory, String.Format(LogConstants.RolloverLogFilePattern, baseFileName, DateTime.Now.ToString(LogConstants.FileNameTimeStampPattern)));
        }

        private static string GetRolloverFilePattern(string baseFileName)
        {
            return String.Format(LogConstants.RolloverLogFilePattern, baseFileName, "*");
        }

        public static void Rollover(string logFilePath, string logDirectory, string baseFileName)
        {
            // The move comes first so that the current file becomes one of the rollovers counted
            // and pruned below.
            FileSystemUtil.MoveFile(logFilePath, GetRolloverFilePath(logDirectory, baseFileName));

            DirectoryInfo dirInfo = new DirectoryInfo(logDirectory);

            // Sorting names in descending order puts the newest timestamps first, and Skip keeps
            // that many. With the default of 2 and four rollovers, the two oldest are deleted. A
            // setting of 0 deletes them all, including the file just moved.
            foreach (FileInfo fileInfo in dirInfo.GetFiles(GetRolloverFilePattern(baseFileName), SearchOption.TopDirectoryOnly).OrderByDescending(f => f.Name).Skip(LogFilesToKeep))
            {
                FileSystemUtil.Delete(fileInfo.FullName);
            }
        }
        #endregion
    }
}
