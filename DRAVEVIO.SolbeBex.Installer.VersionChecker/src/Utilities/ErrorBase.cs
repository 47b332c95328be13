using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// Base class of the version checker's logging and argument checks; everything is static and
    /// written to the file named by logFilePath.
    /// </summary>
    public class ErrorBase
    {
        /// <summary>
        /// Path of the log file; the version checker's default log until SetLogFileToPath changes it.
        /// </summary>
        public static string logFilePath = Utility.GetAppLogFilePathFromEnvSpecialFolderEnum();

        public static void WriteToLog(string message)
        {
            WriteToLog(message, TraceEventType.Information);
        }

        public static void WriteToLog(string message, TraceEventType severity)
        {
            WriteToLogFile(string.Format(CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), severity.ToString(), message));
        }

        /// <summary>
        /// Logs the exception with its stack trace, and throws it again when rethrow is set.
        /// </summary>
        public static void HandleException(Exception exception, bool rethrow = false)
        {
            StringBuilder logMessage = new StringBuilder();
            logMessage.Append(string.Format(CultureInfo.CurrentUICulture, "{0}: [{1}] \t {2}", DateTime.Now.ToString(), TraceEventType.Error.ToString(), exception.Message));
            logMessage.Append(Environment.NewLine);
            logMessage.Append("*****Start: StackTrace*****");
            logMessage.Append(Environment.NewLine);
            logMessage.Append(exception.StackTrace != null ? exception.StackTrace : new StackTrace(true).ToString());
            logMessage.Append(Environment.NewLine);
            logMessage.Append("*****End: StackTrace*****");
            WriteToLogFile(logMessage.ToString());

            if (rethrow)
            {
                throw exception;
            }
        }

        public static void Require(bool argToTestCondition)
        {
            Require(argToTestCondition, "Assert validation failed!");
        }

        /// <summary>
        /// A failed check is logged before the ArgumentException is thrown to the caller.
        /// </summary>
        public static void Require(bool argToTestCondition, string errorMessage)
        {
            if (!argToTestCondition)
            {
                ArgumentException exception = new ArgumentException(errorMessage);
                HandleException(exception, true);
            }
        }

        /// <summary>
        /// Failures while writing, including a log path not set, are swallowed so logging never stops the check.
        /// </summary>
        private static void WriteToLogFile(string message)
        {
            try
            {
                string dirPath = Path.GetDirectoryName(logFilePath);
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                using (StreamWriter writer = File.AppendText(logFilePath))
                {
                    writer.WriteLine(message);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
