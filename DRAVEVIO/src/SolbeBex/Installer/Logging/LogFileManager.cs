using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Resolves the log folder, the archive folder, the file name base and the retention settings
    /// from application settings. The path base and the name base are static, so the first value
    /// resolved is shared by every instance.
    /// </summary>
    public class LogFileManager
    {
        private readonly bool _clearLogFileOnAppStart;
        private static string _logPathBase;
        private static string _logFileNameBase;
        private readonly int _logFilesToKeep = LogConstants.DefaultLogFilesToKeep;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogFileManager"/> class.
        /// </summary>
        public LogFileManager()
        {
            // This must run before BackupLogDirectory is built, because the archive folder is a
            // subfolder of AppLogDirectory.
            GetAppLogDirectory();
            BackupLogDirectory = AppLogDirectory + @"\" + LogConstants.LogArchiveSubDirectory;

            bool clearLogFileOnAppStart;
            // A missing key or text that does not parse as a bool leaves the field false.
            if (ConfigurationManager.AppSettings[LogConstants.ClearLogFileOnAppStartKey] != null &&
                bool.TryParse(ConfigurationManager.AppSettings[LogConstants.ClearLogFileOnAppStartKey], out clearLogFileOnAppStart))
            {
                _clearLogFileOnAppStart = clearLogFileOnAppStart;
            }

            int logFilesToKeep;
            // A missing key or text that does not parse as an int keeps DefaultLogFilesToKeep.
            if (ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey] != null &&
                int.TryParse(ConfigurationManager.AppSettings[LogConstants.LogFilesToKeepKey], out logFilesToKeep))
            {
                _logFilesToKeep = logFilesToKeep;
            }

            // Zero or a negative number from configuration is replaced by 10, not by the default
            // of 2.
            if (_logFilesToKeep <= 0)
            {
                _logFilesToKeep = 10; //Minimum limit if invalid value is supplied.
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogFileManager"/> class.
        /// </summary>
        public LogFileManager(string logFileNameBase)
            : this()
        {
            // This sets the static name base after the default constructor has run, so it changes
            // the name base for every LogFileManager and for GetLogFileNameBase.
            _logFileNameBase = logFileNameBase;
        }

        /// <summary>
        /// Gets or sets the application log directory.
        /// </summary>
        /// <value>
        /// The application log directory.
        /// </value>
        public string AppLogDirectory { get; set; }

        /// <summary>
        /// Gets or sets the backup log directory.
        /// </summary>
        /// <value>
        /// The backup log directory.
        /// </value>
        public string BackupLogDirectory { get; set; }

        /// <summary>
        /// Gets the log directory.
        /// </summary>
        /// <returns>the application log directory</returns>
        public string GetAppLogDirectory()
        {
            // The folder is resolved once and then cached in the property. Assigning an empty
            // value causes it to be resolved again.
            if (String.IsNullOrEmpty(AppLogDirectory))
            {
                AppLogDirectory = GetLogDirectory();
            }
            return AppLogDirectory;
        }

        /// <summary>
        /// Get the log directory.
        /// This method is useful for use before instantiation of a <see cref="LogFileManager"/> to get the location of the log directory.
        /// </summary>
        /// <returns>GetLogDirectory</returns>
        public static string GetLogDirectory()
        {
            // Set the Log path to reside in the Personal/MyDocuments folder. If this is not available, it is the Temp directory.
            string logRootDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // If the Documents folder does not exist, the temporary folder is used as the root.
            if (!Directory.Exists(logRootDirectory))
            {
                logRootDirectory = Path.GetTempPath();
            }

            // The path base is computed only once per process and then reused.
            if (String.IsNullOrEmpty(_logPathBase))
            {
                // Set the Log path base from the configuration, or the default one per major version
                string majorVersion = String.Format("{0}.0", Assembly.GetExecutingAssembly().GetName().Version.Major);
                string configuredPathBase = ConfigurationManager.AppSettings[LogConstants.PathBase];
                // The configured value may contain {0}, which is replaced by the major version.
                // For example, assembly version 3 gives "3.0". An empty configured value falls
                // through to the default.
                _logPathBase = configuredPathBase != null ? String.Format(configuredPathBase, majorVersion) : null;
                if (String.IsNullOrEmpty(_logPathBase))
                {
                    // Default example: Documents\DriveApplicationBuilder\3.0\Logs.
                    _logPathBase = String.Format(@"DriveApplicationBuilder\{0}\Logs", majorVersion);
                }
            }

            // Starting building the path for the logs. First the personnel folder of the user
            // Create the log folder for each major version of the application
            var logDirectory = Path.Combine(logRootDirectory, _logPathBase);
            // Creates the folder, including any missing parent folders, so callers can always
            // write into the returned path.
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            return logDirectory;
        }

        /// <summary>
        /// Gets the log file name base.
        /// </summary>
        /// <returns></returns>
        public static string GetLogFileNameBase()
        {
            // A name base passed to the constructor takes priority over the configuration. The
            // default base keeps {0} for the caller to fill in.
            if (String.IsNullOrEmpty(_logFileNameBase))
            {
                _logFileNameBase = ConfigurationManager.AppSettings[LogConstants.FileNameBase];
                if (String.IsNullOrEmpty(_logFileNameBase))
                {
                    _logFileNameBase = "DriveApplicationBuilderInstaller_{0}";
                }
            }

            return _logFileNameBase;
        }
    }
}
