namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Static holder for the log file path and event source name; both must be set before any
    /// logging or failed Require call, or writes go nowhere.
    /// </summary>
    [Obsolete("Change to common logging in future.")]
    public static class ErrorBaseCleanupUtility
    {
        /// <summary>
        /// Wherever the "Log" method is called, the message will tbe logged into this file
        /// </summary>
        public static string logFilePath;

        /// <summary>
        /// The source name under which the entries will be stored in the event log
        /// </summary>
        public static string appName;

        public static void WriteToLog(string message)
        {
            WriteToLog(message, TraceEventType.Information);
        }

        /// <summary>
        /// Only the file is written here; the event log receives entries only from failed Require
        /// checks.
        /// </summary>
        public static void WriteToLog(string message, TraceEventType severity)
        {
            WriteMessageToLogFile(message, severity);
        }

        /// <summary>
        /// When the exception was never thrown its StackTrace is null, so a fresh trace of the
        /// current call stack is recorded instead.
        /// </summary>
        private static void WriteExceptionToLogFile(Exception exception)
        {
            // exception information is written to this format
            // ErrorLoggingFormat = "{0}: [{1}] \t {2}";
            // as well as the Stack Trace
            string exceptionToBeLogged = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), TraceEventType.Error.ToString(), exception.Message);
            StringBuilder logMessage = new StringBuilder();

            logMessage.Append(exceptionToBeLogged);
            logMessage.Append(Environment.NewLine);
            logMessage.Append("*****Start: StackTrace*****");
            logMessage.Append(Environment.NewLine);
            logMessage.Append(exception.StackTrace != null ? exception.StackTrace : new StackTrace(true).ToString());
            logMessage.Append(Environment.NewLine);
            logMessage.Append("*****End: StackTrace*****");

            // write to the log file
            WriteToLogFile(logMessage.ToString());

            // write to the event log file
            WriteToEventLog(logMessage.ToString());
        }

        #region private methods

        private static void WriteMessageToLogFile(string message, TraceEventType severity)
        {
            // message information is written to this format
            // MessageLoggingFormat = "{0}: [{1}] \t {2}";
            WriteToLogFile(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), severity.ToString(), message));
        }

        /// <summary>
        /// Any failure, including a null or rootless logFilePath, is swallowed so logging never
        /// stops the cleanup.
        /// </summary>
        private static void WriteToLogFile(string message)
        {
            try
            {
                string dirPath = Path.GetDirectoryName(logFilePath);

                // The folder is created on demand so the first write succeeds on a machine where
                // it does not exist yet.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // StreamWriter is used for writing characters to a stream in a particular encoding.
                using (StreamWriter writer = File.AppendText(logFilePath))
                {
                    writer.WriteLine(message);
                }
            }
            catch (Exception)
            {
                // we should not throw any exceptions that occur while log is being written
            }
        }

        /// <summary>
        /// Every entry is written with Error type, since only failed argument checks reach this
        /// method.
        /// </summary>
        private static void WriteToEventLog(string message)
        {
            try
            {
                // default log name is Application. This is the one that can be accessed by both Administrator and a normal user
                EventLog.WriteEntry(appName, message, EventLogEntryType.Error);
            }
            catch (Exception)
            {
                // we should not throw any exceptions that occur while log is being written
            }
        }

        #endregion private methods

        #region Assert Methods

        /// <summary>
        /// Null fails; any non-null object passes.
        /// </summary>
        public static void Require(object argToTest)
        {
            ErrorBaseCleanupUtility.Require(argToTest != null);
        }

        /// <summary>
        /// Both null and an empty string fail; a string of spaces passes.
        /// </summary>
        public static void Require(string argToTest)
        {
            ErrorBaseCleanupUtility.Require(!string.IsNullOrEmpty(argToTest));
        }

        public static void Require(bool argToTestCondition)
        {
            ErrorBaseCleanupUtility.Require(argToTestCondition, "Assert validation failed!");
        }

        public static void Require(object argToTest, string errorMessage)
        {
            ErrorBaseCleanupUtility.Require(argToTest != null, errorMessage);
        }

        public static void Require(string argToTest, string errorMessage)
        {
            ErrorBaseCleanupUtility.Require(!string.IsNullOrEmpty(argToTest), errorMessage);
        }

        /// <summary>
        /// The exception is logged to file and event log before it is thrown, so the failure is
        /// recorded even if the caller catches it.
        /// </summary>
        public static void Require(bool argToTestCondition, string errorMessage)
        {
            if (!argToTestCondition)
            {
                ArgumentException exception = new ArgumentException(errorMessage);
                WriteExceptionToLogFile(exception);

                throw exception;
            }
        }

        #endregion Assert Methods
    }
}
