namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Globalization;
    using DRAVEVIO.SolbeBex.Installer.Utilities;
    using ErrorBase = DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities.ErrorBase;
    
    /// <summary>
    /// LogManager class will manage log files.
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// Keeping the specified count of back up files by deleting old one. by default 1.
        /// It creates a folder under installer log file specified directory and moving the 
        /// unwanted back up files.
        /// </summary>
        /// <param name="appLogFilePath">Application log file path.</param>
        /// <param name="backupLogFileScope">Specified directory by which file operation should happen.</param>
        /// <param name="allowedNumOfBackUpFiles">default = 1</param>
        public static void ManageLogFiles(string appLogFilePath, string backupLogFileScope, int allowedNumOfBackUpFiles = 1)
        {
            ErrorBase.Require(!string.IsNullOrEmpty(appLogFilePath), "Application log file path value is empty.");
            ErrorBase.Require(!string.IsNullOrEmpty(backupLogFileScope), "Back up log file directory value is empty.");
            // The folder must exist before the move and the cleanup run; unlike those two steps,
            // this one has no catch, so its errors reach the caller.
            CheckAndCreateBackUpDirectory(backupLogFileScope);
            MoveBackUpLogFiles(appLogFilePath, backupLogFileScope);
            DeleteOlderBackUpFile(backupLogFileScope, allowedNumOfBackUpFiles);
        }

        /// <summary>
        /// Searches the back up folder and its sub folders. Basis of creation time we are arranging the files
        /// newest first and deleting the older back up files from the folder. 
        /// </summary>
        /// <param name="backupLogFileScope">Back up log file scope.</param>
        /// <param name="numOfBackUpFilesAllowed">No of back up files allowed to be present.</param>
        private static void DeleteOlderBackUpFile(string backupLogFileScope, int numOfBackUpFilesAllowed)
        {
            try
            {
                // A count of zero or less is treated as 10, not as "keep none", so the default of
                // 1 is the only way to keep a single backup.
                numOfBackUpFilesAllowed = numOfBackUpFilesAllowed <= 0 ? 10 : numOfBackUpFilesAllowed;
                string[] directoryLogfile = Directory.GetFiles(backupLogFileScope, "*.log", SearchOption.AllDirectories);
                if (null != directoryLogfile && directoryLogfile.Length >= numOfBackUpFilesAllowed)
                {
                    // Files are sorted newest first by creation time and the first
                    // numOfBackUpFilesAllowed are skipped; e.g. with 3 allowed and 5 found, the 2
                    // oldest are deleted. The search includes subfolders, so logs there count
                    // toward the limit too.
                    directoryLogfile.ToList()
                                    .Select(logFilePath => new FileInfo(logFilePath))
                                    .OrderByDescending(logFile => logFile.CreationTime)
                                    .Skip(numOfBackUpFilesAllowed).ToList().ForEach(olderFile => Utility.DeleteFileWithRetry(olderFile, false));
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("Error while deleting older back up log files. " + ex.Message);
            }
        }

        /// <summary>
        /// This method will move the back up files to new created folder.
        /// </summary>
        /// <param name="appLogFilePath">Application log file path.</param>
        /// <param name="backupLogFileScope">Back up log file directory.</param>
        private static void MoveBackUpLogFiles(string appLogFilePath, string backupLogFileScope)
        {
            try
            {
                if (Utility.IsFileExists(appLogFilePath))
                {
                    FileInfo appLogFile = new FileInfo(appLogFilePath);
                    // The stamp comes from the last access time in invariant culture, e.g.
                    // 2020-03-05-14-07-09, so the name does not depend on the machine's locale.
                    string suffixDateTime = (appLogFile != null) ? appLogFile.LastAccessTime.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture) : string.Empty;
                    if (Utility.RenameExistingFile(appLogFilePath, suffixDateTime, true))
                    {
                        // Finding the directory and path of the back up file for moving from application folder to back up log folder.
                        var backupFilePath = Utility.GetCombinedPath(Utility.GetDirectoryPath(appLogFilePath), suffixDateTime + Utility.GetFileExtension(appLogFilePath));
                        // The backup is named only by the stamp plus the original extension, so
                        // two logs with the same stamp map to the same destination name.
                        var destinationFilePath = Utility.GetCombinedPath(backupLogFileScope, suffixDateTime + Utility.GetFileExtension(appLogFilePath));
                        // Moving process
                        Utility.MoveExistingFile(backupFilePath, destinationFilePath);
                        // Runs after the move on the renamed file in the application folder, so no
                        // renamed copy is left behind there.
                        Utility.DeleteExistingFile(backupFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged so that log housekeeping never stops the installer.
                ErrorBase.WriteToLog("Error while moving older back up log files. " + ex.Message);
            }
        }

        /// <summary>
        /// Check and create back up folder in the specified scope.
        /// </summary>
        /// <param name="backupLogFileScope">Back up log file scope.</param>
        private static void CheckAndCreateBackUpDirectory(string backupLogFileScope)
        {
            if (!Directory.Exists(backupLogFileScope))
            {
                Directory.CreateDirectory(backupLogFileScope);
            }
        }
    }
}
