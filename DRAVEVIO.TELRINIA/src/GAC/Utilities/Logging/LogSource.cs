/*
 * Wraps a System.Diagnostics TraceSource whose level is resolved from an app-wide default and then
 * per-name app and user settings, and makes sure it writes through at least one
 * RollingFileTraceListener. Every logging call goes through Trace, which checks the switch,
 * formats the message and any exception chain, stamps a per-instance running id and flushes the
 * source. Each constructed source is registered in a static observable collection. Require checks
 * log an ArgumentException before throwing it. HandleException and UnhandledException log, then
 * show a Windows Forms message box, and UnhandledException may exit the application.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;
    using System.Text;

    public class LogSource
    {
        /// <summary>
        /// Suffix naming the detailed log; a SUMMARY source also gets a listener with this suffix,
        /// and the file logger puts it in the file name when a suffix is empty.
        /// </summary>
        public static string DETAILED = "Detailed";

        /// <summary>
        /// Suffix that makes the constructor attach a second listener, so events go to the DETAILED
        /// log as well.
        /// </summary>
        public static string SUMMARY = "Summary";

        /// <summary>
        /// Every LogSource ever constructed is added here and nothing shown removes one, so two
        /// sources with the same name give two entries; observers of the collection are notified on
        /// each add.
        /// </summary>
        private static ObservableCollection<LogSource> _allInstances = new ObservableCollection<LogSource>() ;

        private readonly TraceSource _source;

        /// <summary>
        /// Event id for the next traced message; it is incremented before use, so the first event
        /// that passes the switch gets id 1, and suppressed events use up no id.
        /// </summary>
        private int _runningId;

        private string _suffix;
        public LogSource(string name, string description, string suffix=null)
        {
            Name = name;
            Description = description;
            _suffix = suffix;

            // The level is resolved in three steps, each lookup receiving the level found so far:
            // the app-wide default, then a per-name app setting, then a per-name user setting.
            SourceLevels level = LogSourcesAppConfig.GetDefaultLevel();
            level = LogSourcesAppConfig.GetLevel(name, level);
            level = LogSourcesUserConfig.GetLevel(name, level);

            _source = new TraceSource(name, level);

            // Set the filtering
            // --> TraceSource.ShouldTrace() does not work at the TraceSource level but only at the TraceSource.Switch level
            _source.Switch.Level = level;

            // Listeners may already be attached from the application's system.diagnostics
            // configuration; a file listener is added here only when none of them is a
            // RollingFileTraceListener, so a configured one is not joined by a second.
            bool includesRolling = false;
            foreach (var listener in _source.Listeners)
            {
                if (listener is RollingFileTraceListener)
                {
                    includesRolling = true;
                }
            }

            if (!includesRolling)
            {
                _source.Listeners.Add(new RollingFileTraceListener(name, suffix));
                // A Summary source writes each event to both the Summary and the Detailed file,
                // each listener getting the logger shared for its suffix.
                if (!string.IsNullOrEmpty(suffix) && SUMMARY.Equals(suffix))
                {
                    _source.Listeners.Add(new RollingFileTraceListener(name, DETAILED));
                }
            }

            AllInstances.Add(this);
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public TraceSource TraceSource
        {
            get { return _source; }
        }

        /// <summary>
        /// Path of the first RollingFileTraceListener found; for a Summary source built here that
        /// is the Summary file, because it is added before the Detailed one. Null when no such
        /// listener is attached.
        /// </summary>
        public string LogFilePath 
        {
            get
            {
                foreach (var listener in _source.Listeners)
                {
                    if (listener is RollingFileTraceListener)
                    {
                        return ((RollingFileTraceListener)listener).LogFilePath;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The obsolete format overloads forward to the overloads taking an exception, passing a
        /// null exception, so their arguments still go through string.Format.
        /// </summary>
        [Obsolete("Do not use anymore! Use 'LogCritical(string message)' instead and string interpolation.", false)]
        public void LogCritical(string message, params object[] messageParams)
        {
            LogCritical(null, message, messageParams);
        }

        public void LogCritical(string message)
        {
            Trace(TraceEventType.Critical, null, message);
        }

        [Obsolete("Do not use anymore! Use 'LogCriticalWithoutException(string message)' instead and string interpolation.", false)]
        public void LogCriticalWithoutException(string message, params object[] messageParams)
        {
            LogCritical(null, message, messageParams);
        }

        public void LogCriticalWithoutException(string message)
        {
            Trace(TraceEventType.Critical, null, message);
        }

        public void LogCritical(Exception ex)
        {
            Trace(TraceEventType.Critical, ex, string.Empty);
        }

        [Obsolete("Do not use anymore! Use 'LogCritical(Exception ex, string message)' instead and string interpolation.", false)]
        public void LogCritical(Exception ex, string message, params object[] messageParams)
        {
            Trace(TraceEventType.Critical, ex, message, messageParams);
        }

        [Obsolete("Use LogErrorWithoutException if logging without exception is really intended")]
        public void LogError(string message, params object[] messageParams)
        {
            LogError(null, message, messageParams);
        }

        [Obsolete("Do not use anymore! Use 'LogErrorWithoutException(string message)' instead and string interpolation.", false)]
        public void LogErrorWithoutException(string message, params object[] messageParams)
        {
            LogError(null, message, messageParams);
        }

        public void LogErrorWithoutException(string message)
        {
            Trace(TraceEventType.Error, null, message);
        }

        public void LogError(Exception ex)
        {
            Trace(TraceEventType.Error, ex, string.Empty);
        }

        [Obsolete("Do not use anymore! Use 'LogError(Exception ex, string message)' instead and string interpolation.", false)]
        public void LogError(Exception ex, string message, params object[] messageParams)
        {
            Trace(TraceEventType.Error, ex, message, messageParams);
        }

        public void LogError(Exception ex, string message)
        {
            Trace(TraceEventType.Error, ex, message);
        }

        [Obsolete("Do not use anymore! Use 'LogWarning(string message)' instead and string interpolation.", false)]
        public void LogWarning(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Warning, null, message, messageParams);
        }

        public void LogWarning(string message)
        {
            Trace(TraceEventType.Warning, null, message);
        }

        [Obsolete("Do not use anymore! Use 'LogInformation(string message)' instead and string interpolation.", false)]
        public void LogInformation(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Information, null, message, messageParams);
        }

        public void LogInformation(string message)
        {
            // An empty argument array makes FormatMsg append the text as is, so braces in the
            // message, e.g. "Set {x}", are not treated as format items.
            Trace(TraceEventType.Information, null, message, new object[] { });
        }

        [Obsolete("Do not use anymore! Use 'LogVerbose(string message)' instead and string interpolation.", false)]
        public void LogVerbose(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Verbose, null, message, messageParams);
        }

        public void LogVerbose(string message)
        {
            Trace(TraceEventType.Verbose, null, message, new object[] { });
        }

        /// <summary>
        /// Lets callers skip building costly messages; these query the same switch that Trace
        /// checks.
        /// </summary>
        public bool IsWarningEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Warning);
        }

        public bool IsInformationEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Information);
        }

        public bool IsVerboseEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Verbose);
        }

        public static ObservableCollection<LogSource> AllInstances
        {
            get { return _allInstances; }
        }

        public void FlushBuffer()
        {
            // Critical passes the switch at every level except Off; RollingFileTraceListener
            // recognises this marker text, drains its logger's queue waiting up to the logger's
            // timeout, and does not write the marker.
            _source.TraceEvent(TraceEventType.Critical, 0, RollingFileTraceListener.FLUSHMESSAGE);
            _source.Flush();
        }

        private void Trace(TraceEventType eventType, Exception ex, string message, params object[] messageParams)
        {
            // Checking the switch first avoids formatting messages and exception chains that would
            // be thrown away.
            if (_source.Switch.ShouldTrace(eventType))
            {
                _source.TraceEvent(eventType, ++_runningId, FormatMessage(ex, message, messageParams));
                _source.Flush();
            }
        }

        private string FormatMessage(Exception ex, string message, params object[] messageParams)
        {
            StringBuilder sb = new StringBuilder();
            FormatMsg(sb, message, messageParams);

            if (ex != null)
            {
                // The newline is only added when a message was written, so LogError(ex) output
                // begins directly with the "Exception:" line.
                if (sb.Length > 0) sb.Append(Environment.NewLine);
                WriteException(ex, sb);
            }
            return sb.ToString();
        }

        private void FormatMsg(StringBuilder sb, string message, params object[] messageParams)
        {
            // Null or empty messages add nothing; string.Format is only tried when at least one
            // argument was given.
            if (!string.IsNullOrEmpty(message))
            {
                if (messageParams != null && messageParams.Length > 0)
                {
                    try
                    {
                        sb.Append(string.Format(message, messageParams));
                    }
                    catch (FormatException)
                    {
                        // A format error does not throw: the raw text is kept and the arguments
                        // are listed, e.g. "Value {1}" with one argument "a" gives "Value {1}
                        // message has invalid format items, provided parameters are: a".
                        sb.Append(message);
                        sb.Append(" message has invalid format items, provided parameters are: ");
                        sb.Append(string.Join("; ", messageParams.Select(o => o.ToString()))); 
                    }
                }
                else sb.Append(message);
            }
        }

        /// <summary>
        /// Writes the type, the message when not empty and the stack trace when present, then
        /// recurses into the inner exception; each nested level reads "Inner Exception: ...", so a
        /// chain of three prints one plain header and two Inner ones.
        /// </summary>
        private void WriteException(Exception ex, StringBuilder sb)
        {
            if (ex != null)
            {
                sb.AppendLine("Exception: " + ex.GetType()?.ToString());
                if (ex.Message != string.Empty)
                {
                    sb.AppendLine("Message: " + ex.Message);
                }
                // StackTrace is null for an exception that was never thrown, such as the one
                // Require logs before throwing it.
                if (ex.StackTrace != null)
                {
                    sb.AppendLine(ex.StackTrace);
                }
                if (ex.InnerException != null)
                {
                    sb.Append("Inner ");
                    WriteException(ex.InnerException, sb);
                }
            }
        }

        /// <summary>
        /// Throws an ArgumentException if argToTest param is null
        /// </summary>
        /// <param name="argToTest"></param>
        public void Require(object argToTest)
        {
            // Each Require overload reduces its check to a bool and ends in Require(bool, string),
            // which holds the only log-and-throw.
            Require(argToTest != null);
        }

        /// <summary>
        /// Throws an ArgumentException if argToTest param is null or string empty
        /// </summary>
        /// <param name="argToTest"></param>
        public void Require(string argToTest)
        {
            // An empty string fails just like null.
            Require(!string.IsNullOrEmpty(argToTest));
        }

        /// <summary>
        /// Throws an ArgumentException exception if testCondition is false
        /// </summary>
        public void Require(bool argToTestCondition)
        {
            Require(argToTestCondition, "Assert validation failed!");
        }


        /// <summary>
        /// Throws an ArgumentException if argToTest param is null
        /// </summary>
        /// <param name="argToTest"></param>
        /// <param name="errorMessage"></param>
        public void Require(object argToTest, string errorMessage)
        {
            Require(argToTest != null, errorMessage);
        }

        /// <summary>
        /// Throws an ArgumentException if argToTest param is null or string empty
        /// </summary>
        /// <param name="argToTest"></param>
        /// <param name="errorMessage"></param>
        public void Require(string argToTest, string errorMessage)
        {
            Require(!string.IsNullOrEmpty(argToTest), errorMessage);
        }

        /// <summary>
        /// Throws an ArgumentException exception with message errorMessage if testCondition is false
        /// </summary>
        public void Require(bool argToTestCondition, string errorMessage)
        {
            if (!argToTestCondition)
            {
                ArgumentException ae = new ArgumentException(errorMessage);
                // Logging before the throw keeps the failure in the log even if a caller catches
                // and ignores the exception.
                LogError(ae);
                throw ae;
            }
        }

        public void HandleException(Exception exception)
        {
            // These overloads pass an empty default message, so the dialog text begins with a
            // blank line.
            HandleException(string.Empty, exception, false);
        }

        public void HandleException(Exception exception, bool skipUIMessageNotification)
        {
            HandleException(string.Empty, exception, skipUIMessageNotification);
        }

        public void HandleException(string defaultMessage, Exception exception)
        {
            HandleException(defaultMessage, exception, false);
        }

        /// <summary>
        /// Handle an exception passed in by Logging it
        /// and showing a message box with the defaultMessage + exception.Message
        /// </summary>
        /// <param name="defaultMessage"></param>
        /// <param name="exception"></param>
        public void HandleException(string defaultMessage, Exception exception, bool skipUIMessageNotification)
        {
            // Any exception raised while handling, including one from the message box, is
            // swallowed by the empty catch, so this method does not throw to its caller.
            try
            {
                // An access violation anywhere in the chain, top or inner, adds the recovery
                // warning to the dialog text.
                bool isCaughtAccessViolation = exception is AccessViolationException;
                // Stops in an attached debugger before anything is logged or shown.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                Exception topLevelException = exception;
                // The top-level exception is logged with its whole inner chain; the loop then
                // walks to the innermost exception, which is examined first for the dialog text.
                LogError(topLevelException);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    isCaughtAccessViolation |= exception is AccessViolationException;
                }

                // The executable's file name with underscores turned into spaces serves as product
                // name and dialog title, e.g. My_Tool.exe becomes "My Tool".
                string appName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath).Replace("_", " ");
                var exceptionMessages = new StringBuilder();
                exceptionMessages.Append(defaultMessage);
                exceptionMessages.Append(Environment.NewLine);

                // The cases are tested on the innermost exception first and then on the top-level
                // one; the first match decides the text, and the last branch falls back to the
                // innermost message. BaseException is matched by simple type name, not by type.
                if (exception is System.IO.IOException)
                {
                    // For IO errors the default message is appended again after the exception
                    // text, so it appears both before and after it.
                    exceptionMessages.Append($"{exception.Message}{Environment.NewLine}{defaultMessage}");
                }
                else if (exception is OutOfMemoryException || exception.Message.IndexOf("Out of memory") > 0)
                {
                    exceptionMessages.Append($"System is running on very less virtual memory.{Environment.NewLine}Please close all unused programs, restart {appName} and try again.");
                }
                else if (exception.GetType().Name == "BaseException")
                {
                    exceptionMessages.Append(exception.Message);
                }
                else if (topLevelException is System.IO.IOException)
                {
                    exceptionMessages.Append($"{topLevelException.Message}{Environment.NewLine}{defaultMessage}");
                }
                else if (topLevelException is OutOfMemoryException || topLevelException.Message.IndexOf("Out of memory") > 0)
                {
                    exceptionMessages.Append($"System is running on very less virtual memory.{Environment.NewLine}Please close all unused programs, restart {appName} and try again.");
                }
                else if (topLevelException.GetType().Name == "BaseException")
                {
                    exceptionMessages.Append(topLevelException.Message);
                }
                else
                {
                    exceptionMessages.Append(exception.Message);
                }


                if (isCaughtAccessViolation)
                {
                    exceptionMessages.Append($"{Environment.NewLine}{appName} has recovered from a serious error.{Environment.NewLine}Please save all your work and restart the application.");
                }

                if (!skipUIMessageNotification)
                {
                    MessageBox.Show(exceptionMessages.ToString(), appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// To Handle a Private Event and 
        /// Handled mainly when a Unhandled Exception(UHE) occurs.
        /// 
        /// cases in which UHE might be thrown are, if event handler 
        /// for any event (like button click...) does not handle an exception 
        /// and leaks the exception 
        /// eg: UnhandledException in a button click event  
        /// </summary>
        /// <param name="unHandledException"></param>
        public void UnhandledException(Exception unHandledException)
        {
            // Abort is the starting value, so if logging or showing the dialog throws, the finally
            // block still exits the application while the exception goes on to the caller.
            DialogResult dlgResult = DialogResult.Abort;
            try
            {
                if (unHandledException == null)
                {
                    // A null argument is replaced so logging always has an exception to write.
                    unHandledException = new Exception("UnhandledException");
                }

                LogError(unHandledException);
                string fatalErrMessage = "UHE occured!" + Environment.NewLine
                    + "Select Abort --> To close the application " + Environment.NewLine
                    + "Select Retry/Ignore --> To allow the application to continue" + Environment.NewLine;
                string productName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath).Replace("_", " ");

                // Retry and Ignore both just return; only Abort, or a failure before the dialog
                // returns, leads to Application.Exit.
                dlgResult = MessageBox.Show(fatalErrMessage, productName + " : FatalError", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
            }
            finally
            {
                if (dlgResult == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
        }
    }
}
