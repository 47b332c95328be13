/*
 * Decides where log files live and when and how they roll over. The log directory and file-name
 * base come from app settings with fallbacks, and are computed once and cached in static fields
 * shared by every instance; the size limit and retention count are likewise read once. A caller
 * checks MustRollover on the active log file and then calls Rollover, which renames that file with
 * a timestamp and deletes all but the newest LogFilesToKeep renamed files.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging {
    public class LogFileManager {
        /// <summary>
        /// Relative path, resolved once by GetLogDirectory and combined with the documents folder
        /// (or the temp folder) on each call.
        /// </summary>
        static string _logPathBase = null;
        static string _logFileNameBase = null;
        /// <summary>
        /// -1 means not read yet; the getter replaces it on first access.
        /// </summary>
        static int _maxLogFileSizeInMegabyte = -1;
        static int _logFilesToKeep = -1;

        /// <summary>
        /// Resolves and creates the log directory; the archive path is only computed here, not
        /// created.
        /// </summary>
        public LogFileManager() {
            // Ensure that the app directory exist
            GetAppLogDirectory();
            BackupLogDirectory = AppLogDirectory + "\\" + LogConstants.LogArchiveSubDirectory;
        }
        
        public LogFileManager(string logFileNameBase): this() {
            // Writes the shared static field, so it changes the base for all instances; because
            // GetLogFileNameBase reads the app setting only while the field is empty, this value
            // wins over the setting.
            _logFileNameBase = logFileNameBase;
        }

        public string AppLogDirectory { get; set; }
        public string BackupLogDirectory { get; set; }
 
        /// <summary>
        /// Keeps a value already assigned to AppLogDirectory and only falls back to GetLogDirectory
        /// when it is null or empty.
        /// </summary>
        public string GetAppLogDirectory() {
            if (string.IsNullOrEmpty(AppLogDirectory)) {
                AppLogDirectory = GetLogDirectory();
            }
            return AppLogDirectory;
        }

        public static int MaxLogFileSizeInMegabyte {
            get {
                if (_maxLogFileSizeInMegabyte < 0) {
                    _maxLogFileSizeInMegabyte = LogConstants.DefaultMaxLogFileSizeInMegabyte;
                    int maxLogFileSizeInMegabyte;
                    // A missing or non-integer setting leaves the default in place.
                    if (ConfigurationManager.AppSettings[LogConstants.MaxLogFileSizeInMegabyteKey] != null &&
                        int.TryParse(ConfigurationManager.AppSettings[LogConstants.MaxLogFileSizeInMegabyteKey], out maxLogFileSizeInMegabyte)) {
                        _maxLogFileSizeInMegabyte = maxLogFileSizeInMegabyte;
                    }
                }
                return _maxLogFileSizeInMegabyte;
            }
        }

        public static int LogFilesToKeep {
            get {
                if (_logFilesToKeep < 0) {
                    _logFilesToKeep = LogConstants.DefaultLogFilesToKeep;
                    int logFilesToKeep;
                    if (ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey] != null &&
                        int.TryParse(ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey], out logFilesToKeep)) {
                        _logFilesToKeep = logFilesToKeep;
                    }
                }
                return _logFilesToKeep;
            }
        }

        /// <summary>
        /// Builds the full log path under the documents folder, or the temp folder when that does
        /// not exist, and creates the directory if needed.
        /// </summary>
        public static string GetLogDirectory() {
            // To get version specific log
            string enableVersionSpecificLog = CommonUtility.GetValueFromAppSettings(Constants.EnableVersionSpecificLog);
            string majorMinorVersionString = null;

            // The version part is used only when the setting equals TRUE, ignoring case.
            if (!string.IsNullOrEmpty(enableVersionSpecificLog) && enableVersionSpecificLog.ToUpperInvariant().Equals("TRUE"))
            {
                majorMinorVersionString = CommonUtility.GetABMajorMinorVersion();
            }
            // Concept: show all logs
            string eventLogBase = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // On the heap of the programmer error
            if (!Directory.Exists(eventLogBase)) {
                eventLogBase = Path.GetTempPath();
            }

            // The relative base is computed only once; later calls reuse it and only recompute the
            // root folder.
            if (string.IsNullOrEmpty(_logPathBase)) {
                _logPathBase = ConfigurationManager.AppSettings[LogConstants.PathBase];
                if (string.IsNullOrEmpty(_logPathBase) && !string.IsNullOrEmpty(majorMinorVersionString))
                {
                    _logPathBase = "AutomationBuilder " + majorMinorVersionString + "\\" + LogConstants.LogSubDirectory;
                }
                else if (string.IsNullOrEmpty(_logPathBase))
                {
                    _logPathBase = "AutomationBuilder\\" + LogConstants.LogSubDirectory;
                }
                else if (!string.IsNullOrEmpty(majorMinorVersionString))
                {
                    // The version is inserted before the first backslash, or appended when there
                    // is none, e.g. setting "MyApp\\Logs" with version "2.1" becomes "MyApp
                    // 2.1\\Logs"; this runs before the placeholders below are replaced.
                    int separatorIndex = _logPathBase.IndexOf("\\");
                    _logPathBase = _logPathBase.Insert(separatorIndex < 0 ? _logPathBase.Length : separatorIndex, " " + majorMinorVersionString);
                }

                if (_logPathBase.Contains(@"{ExecutableDirectory}")) {
                    // Uses the name of the folder that contains the executable's folder, e.g. an
                    // executable at ...\\Tool\\bin\\tool.exe gives "Tool".
                    _logPathBase = _logPathBase.Replace(@"{ExecutableDirectory}", Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath))));
                }
                if (_logPathBase.Contains(@"{LogSubDirectory}")) {
                    _logPathBase = _logPathBase.Replace(@"{LogSubDirectory}", LogConstants.LogSubDirectory);
                }
            }
            // Path.Combine returns the second part alone when it is rooted, so an absolute path
            // setting bypasses the documents folder.
            string fullPath = Path.Combine(eventLogBase, _logPathBase);
            if (!Directory.Exists(fullPath)) {
                Directory.CreateDirectory(fullPath);
            }

            return fullPath;
        }

        public static string GetLogFileNameBase() {
            if (string.IsNullOrEmpty(_logFileNameBase)) {
                _logFileNameBase = ConfigurationManager.AppSettings[LogConstants.FileNameBase];
                if (string.IsNullOrEmpty(_logFileNameBase)) {
                    // The default keeps a {0} placeholder in the returned base.
                    _logFileNameBase = "AutomationBuilderInstaller_{0}";
                }
            }
            return _logFileNameBase;
        }

        public static bool MustRollover(string logFilePath) {
            // If the log file size is bigger than our max size, we do the rollover
            if (File.Exists(logFilePath)) {
                FileInfo logFileInfo = new FileInfo(logFilePath);
                // Integer division: with a limit of 10, a 10.9 MB file gives 10 and does not roll
                // over; an 11 MB file gives 11 and does.
                if (((logFileInfo.Length / LogConstants.BytePerMb) > MaxLogFileSizeInMegabyte)) {
                    return true;
                }
            }
            return false;
        }

        // This method (re)computes the file path (on every call) from scratch according to the needed format
        // Hence we should reuse this name (for the duration of a rollover operation) to prevent running into file collisions;
        static string GetRolloverFilePath(string logDirectory, string baseFileName) {
            // Each call stamps the current time to the millisecond, so two calls can produce
            // different names.
            return Path.Combine(logDirectory, String.Format(LogConstants.RolloverLogFilePattern, baseFileName, System.DateTime.Now.ToString(LogConstants.FileNameTimeStampPattern)));
        }

        static string GetRolloverFilePattern(string baseFileName) {
            // Wildcard form of the rolled name, e.g. "base_*.log", used to find earlier rolled
            // files.
            return String.Format(LogConstants.RolloverLogFilePattern, baseFileName, "*");
        }

        /// <summary>
        /// The move comes first so the file just renamed is counted among the files kept.
        /// </summary>
        public static void Rollover(string logFilePath, string logDirectory, string baseFileName) {
            // 1) Keep the latest log files according to settings (based on their dev-generated names); Delete all other log files
            // 2) Close the existing log file and move it to folder/set the address to the renamed log file (based on addition of timestamps)
            FileSystemUtil.MoveFile(logFilePath, GetRolloverFilePath(logDirectory, baseFileName));

            // 1) Delete all log files, keeping the latest n files
            var directory = new DirectoryInfo(logDirectory);
            // Newest first by name, then skips the kept count; with LogFilesToKeep 2 and four
            // rolled files, the two oldest are deleted.
            var filesForDeletion = directory.GetFiles(GetRolloverFilePattern(baseFileName), SearchOption.TopDirectoryOnly).OrderByDescending(f => f.Name).Skip(LogFilesToKeep);

            foreach (var file in filesForDeletion) {
                FileSystemUtil.Delete(file.FullName);
            }
        }

        public static string[] GetAllABLogFolders() {
            // Only top-level folders of the documents folder whose names match
            // Constants.AutomationBuilder as a search pattern.
            return Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Constants.AutomationBuilder, SearchOption.TopDirectoryOnly);
        }
    }
}
