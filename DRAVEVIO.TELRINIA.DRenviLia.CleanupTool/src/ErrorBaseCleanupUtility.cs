namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Base class for all logging related services.
    /// </summary>
    [System.Obsolete("Change to common logging in future.")]
    public static class ErrorBaseCleanupUtility
    {
        /// <summary>
        /// Path where the log file will be created e.g: c:\\installerLog.log
        /// </summary>
        public static string logFilePath;

        /// <summary>
        /// Application name.
        /// </summary>
        public static string appName;

        /// <summary>
        /// Writes the specified message with default severity "Information" to Log file.
        /// </summary>
        /// <param name="message">Message to be displayed.</param>
        public static void WriteToLog(string message)
        {
            WriteToLog(message, TraceEventType.Information);
        }

        /// <summary>
        /// Writes the specified message with specified severity to log file.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        /// <param name="severity">The Trace Event Type.</param>
        public static void WriteToLog(string message, TraceEventType severity)
        {
            WriteMessageToLogFile(message, severity);
        }

        /// <summary>
        /// Writes the exception to log file.
        /// </summary>
        /// <param name="exception">Exception to be displayed.</param>
        private static void WriteExceptionToLogFile(Exception exception)
        {
            // The time stamp uses the current culture's default format, so the log layout depends
            // on machine settings.
            string exceptionToBeLogged = string.Format(CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), TraceEventType.Error.ToString(), exception.Message);

            StringBuilder builder = new StringBuilder();
            builder.Append(exceptionToBeLogged);
            builder.Append(Environment.NewLine);
            builder.Append("*****Start: StackTrace*****");
            builder.Append(Environment.NewLine);
            // When the exception was never thrown it has no stack trace, so the current call stack
            // is captured instead.
            builder.Append(exception.StackTrace != null ? exception.StackTrace : new StackTrace(true).ToString());
            builder.Append(Environment.NewLine);
            builder.Append("*****End: StackTrace*****");

            WriteToLogFile(builder.ToString());
            // Exceptions go to both the file and the Windows event log; plain messages go only to
            // the file.
            WriteToEventLog(builder.ToString());
        }

        /// <summary>
        /// Writes the specified message to the log file.
        /// </summary>
        /// <param name="message">The message to be messaged.</param>
        /// <param name="severity">The Trace Event Type.</param>
        private static void WriteMessageToLogFile(string message, TraceEventType severity)
        {
            WriteToLogFile(string.Format(CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), severity.ToString(), message));
        }

        /// <summary>
        /// Writes the specified message to log file.
        /// </summary>
        /// <param name="message">The Message to be logged.</param>
        private static void WriteToLogFile(string message)
        {
            try
            {
                // logFilePath must be set before logging. A null path makes GetDirectoryName
                // return null and the write is silently dropped.
                string logDirectory = Path.GetDirectoryName(logFilePath);
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }

                // Each message opens, appends and closes the file, so entries survive a crash but
                // a heavy load is slow.
                using (StreamWriter sw = File.AppendText(logFilePath))
                {
                    sw.WriteLine(message);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the specified message to event log.
        /// </summary>
        /// <param name="message">The error to be messaged.</param>
        private static void WriteToEventLog(string message)
        {
            try
            {
                // Writing under a source name that is not registered tries to register it, which
                // needs administrator rights; failures are ignored.
                EventLog.WriteEntry(appName, message, EventLogEntryType.Error);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Require method require not be null.
        /// </summary>
        /// <param name="argToTest">Object to require b not null.</param>
        public static void Require(object argToTest)
        {
            // Calls pick an overload by static type, so a string goes to the string overload,
            // where an empty string also fails.
            Require(argToTest != null);
        }

        /// <summary>
        /// Require method require not be null or empty.
        /// </summary>
        /// <param name="argToTest">String to require b not null or empty.</param>
        public static void Require(string argToTest)
        {
            Require(!string.IsNullOrEmpty(argToTest));
        }

        /// <summary>
        /// Require method to test with specified condition.
        /// </summary>
        /// <param name="argToTestCondition">Condition to be tested.</param>
        public static void Require(bool argToTestCondition)
        {
            Require(argToTestCondition, "Assert validation failed!");
        }

        /// <summary>
        /// Require method to test with specified error message object not be null.
        /// </summary>
        /// <param name="argToTest">Object to be tested.</param>
        /// <param name="errorMessage">Error message to display if requirement not matches.</param>
        public static void Require(object argToTest, string errorMessage)
        {
            Require(argToTest != null, errorMessage);
        }

        /// <summary>
        /// Require method to test with specified error message string not be null or empty.
        /// </summary>
        /// <param name="argToTest">String to be tested.</param>
        /// <param name="errorMessage">Error message to display if requirement not matches.</param>
        public static void Require(string argToTest, string errorMessage)
        {
            Require(!string.IsNullOrEmpty(argToTest), errorMessage);
        }

        /// <summary>
        /// Require method with specified error message to test for condition.
        /// </summary>
        /// <param name="argToTestCondition">Condition to be tested.</param>
        /// <param name="errorMessage">Error message to display if requirement not matches.</param>
        public static void Require(bool argToTestCondition, string errorMessage)
        {
            // A failed check is logged with its stack trace before the ArgumentException is thrown
            // to the caller.
            if (!argToTestCondition)
            {
                ArgumentException exception = new ArgumentException(errorMessage);
                WriteExceptionToLogFile(exception);
                throw exception;
            }
        }
    }
}
