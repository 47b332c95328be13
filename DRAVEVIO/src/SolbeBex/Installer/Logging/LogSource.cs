using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Facility for instantiating a <see cref="System.Diagnostics.TraceSource"/> and dispensing TraceSource's with other classes.
    /// </summary>
    public class LogSource
    {
        public static string DETAILED = "Detailed";
        public static string SUMMARY = "Summary";

        #region Variables

        /// <summary>
        /// Each LogSource has its own TraceSource. TraceSources with the same name can still share
        /// listeners that come from the configuration.
        /// </summary>
        private readonly TraceSource _source;
        private static ObservableCollection<LogSource> _allInstances = new ObservableCollection<LogSource>();
        /// <summary>
        /// Event id per instance. It is increased only for entries that pass the switch.
        /// </summary>
        private int _runningId;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new LogSource
        /// </summary>
        /// <param name="name">name of the new log source</param>
        /// <param name="suffix">optional suffix for naming the log file</param>
        /// <param name="description">description of this log source</param>
        public LogSource(string name, string description, string suffix = null)
        {
            Name = name;
            Description = description;
            _suffix = suffix;

            // Level precedence, lowest first: the default from application settings, then the
            // entry for this name in the application configuration, then the user file
            // LogSources.user.config.
            SourceLevels level = LogSourcesAppConfig.GetDefaultLevel();
            level = LogSourcesAppConfig.GetLevel(name, level);
            level = LogSourcesUserConfig.GetLevel(name, level);

            // The switch level is assigned again so that the computed level replaces any switch
            // that the configuration attaches to this name.
            _source = new TraceSource(name, level)
            {
                Switch = { Level = level }
            };

            // LogSource has already been initialized?
            bool hasRollingFileTraceListener = false;
            // If the configuration already supplies a rolling file listener for this source, no
            // further listener is added, so no entry is written twice.
            foreach (TraceListener traceListener in _source.Listeners)
            {
                if (traceListener is RollingFileTraceListener)
                {
                    hasRollingFileTraceListener = true;
                }
            }

            if (!hasRollingFileTraceListener)
            {
                //RollingFileTraceListener will append configured Log File to Log Directory 
                //NOTE: no other logging will occur if Log File is locked
                // Add a local listener
                _source.Listeners.Add(new RollingFileTraceListener(name, suffix));

                // A summary source also writes to the detailed file, so the detailed file holds
                // every entry.
                if (SUMMARY.Equals(suffix))
                {
                    _source.Listeners.Add(new RollingFileTraceListener(name, DETAILED));
                }
            }

            // Every constructed instance is kept here for the rest of the process. Creating a
            // second instance with the same name adds a second entry.
            AllInstances.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public String Name { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public String Description { get; private set; }

        /// <summary>
        /// Gets the trace source.
        /// </summary>
        /// <value>
        /// The trace source.
        /// </value>
        public TraceSource TraceSource
        {
            get { return _source; }
        }

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        /// <value>
        /// The log file path.
        /// </value>
        public string LogFilePath
        {
            // Returns the path of the first rolling file listener. For a summary source this is
            // the summary file, not the detailed one. Returns null if no rolling file listener is
            // attached.
            get
            {
                foreach (TraceListener traceListener in _source.Listeners)
                {
                    if (traceListener is RollingFileTraceListener)
                    {
                        return ((RollingFileTraceListener) traceListener).LogFilePath;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets all instances.
        /// </summary>
        /// <value>
        /// All instances.
        /// </value>
        public static ObservableCollection<LogSource> AllInstances
        {
            get { return _allInstances; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Logs a critical message.
        /// NOTE: This is not then same as calling LogCritical(null, "message")--
        /// Omit the exception for messaging that does not have an exception context.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogCriticalWithoutException(string message, params object[] messageParams)
        {
            // Passing a null exception means only the message text is logged.
            LogCritical(null, message, messageParams);
        }

        /// <summary>
        /// Logs a critical message from the supplied exception.
        /// </summary>
        /// <param name="ex">exception</param>
        public void LogCritical(Exception ex)
        {
            // With a null message, the log text is only the exception details.
            LogCritical(ex, null);
        }

        /// <summary>
        /// Logs a critical message.
        /// </summary>
        /// <param name="ex">exception</param>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogCritical(Exception ex, string message, params object[] messageParams)
        {
            Trace(TraceEventType.Critical, ex, message, messageParams);
        }

        /// <summary>
        /// Logs an error message.
        /// NOTE: This is not then same as calling LogError(null, "message")--
        /// Omit the exception for messaging that does not have an exception context.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogErrorWithoutException(string message, params object[] messageParams)
        {
            LogError(null, message, messageParams);
        }

        /// <summary>
        /// Logs an error message from the supplied exception.  Exception has context.
        /// </summary>
        /// <param name="ex">exception</param>
        public void LogError(Exception ex)
        {
            LogError(ex, null);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="ex">exception</param>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogError(Exception ex, string message, params object[] messageParams)
        {
            Trace(TraceEventType.Error, ex, message, messageParams);
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogWarning(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Warning, null, message, messageParams);
        }

        /// <summary>
        /// Logs a information message.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogInformation(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Information, null, message, messageParams);
        }

        /// <summary>
        /// Logs a verbose message.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageParams">message params</param>
        public void LogVerbose(string message, params object[] messageParams)
        {
            Trace(TraceEventType.Verbose, null, message, messageParams);
        }

        /// <summary>
        /// Determines whether warnings are enabled.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is warning enabled]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsWarningEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Warning);
        }

        /// <summary>
        /// Determines whether information is enabled.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is information enabled]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInformationEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Information);
        }

        /// <summary>
        /// Determines whether verbose is enabled.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is verbose enabled]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsVerboseEnabled()
        {
            return _source.Switch.ShouldTrace(TraceEventType.Verbose);
        }

        /// <summary>
        /// Flush all log event trace listeners
        /// </summary>
        public void FlushBuffer()
        {
            // The marker is logged as a Critical entry with id 0, so it passes the switch and does
            // not advance _runningId.
            _source.TraceEvent(TraceEventType.Critical, 0, LogConstants.FlushBuffer);
            _source.Flush();
        }

        private void Trace(TraceEventType eventType, Exception ex, string message, params object[] messageParams)
        {
            // The check runs before formatting, so filtered entries cost no string work and use no
            // id.
            if (_source.Switch.ShouldTrace(eventType))
            {
                // The id is increased before the entry is written, so the first logged entry has
                // id 1.
                _source.TraceEvent(eventType, ++_runningId, FormatMessage(ex, message, messageParams));
                // Flushing after every entry keeps the file current if the process ends abruptly.
                _source.Flush();
            }
        }

        /// <summary>
        /// The message comes first. A newline separates it from the exception text only when both
        /// are present.
        /// </summary>
        private string FormatMessage(Exception ex, string message, params object[] messageParams)
        {
            StringBuilder sb = new StringBuilder();
            FormatMsg(sb, message, messageParams);

            if (ex != null)
            {
                if (sb.Length > 0)
                    sb.Append(Environment.NewLine);

                WriteException(ex, sb);
            }

            return sb.ToString();
        }

        private void FormatMsg(StringBuilder sb, string message, params object[] messageParams)
        {
            // A null or empty message adds nothing, even when parameters are given.
            if (!String.IsNullOrEmpty(message))
            {
                // Without parameters, the message is added as is, so braces in it do not cause a
                // FormatException.
                if (messageParams != null && messageParams.Length > 0)
                {
                    try
                    {
                        sb.Append(String.Format(message, messageParams));
                    }
                    catch (FormatException)
                    {
                        //Exception occured while formatting. Just add it the 'normal' way.
                        sb.Append(message);
                        // A bad format string does not lose the entry. The raw text and the
                        // parameter values are logged instead.
                        sb.Append(" message has invalid format items, provided parameters are: ");
                        sb.Append(String.Join("; ", messageParams.Select(o => Convert.ToString(o))));
                    }
                }
                else
                {
                    sb.Append(message);
                }
            }
        }

        private void WriteException(Exception ex, StringBuilder sb)
        {
            if (ex != null)
            {
                // Each level of the exception chain writes its type, its message if one is present
                // and its stack trace.
                sb.AppendLine("Exception: " + ex.GetType().ToString());
                if (ex.Message != String.Empty)
                {
                    sb.AppendLine("Message: " + ex.Message);
                }
                if (ex.StackTrace != null)
                {
                    sb.AppendLine(ex.StackTrace);
                }

                // Recurses through the whole inner chain. Each inner level is prefixed with "Inner
                // ".
                if (ex.InnerException != null)
                {
                    sb.Append("Inner ");
                    WriteException(ex.InnerException, sb);
                }
            }
        }

        /// <summary>
        /// Ensures that the supplied object reference is null if false a <see cref="ArgumentException"/> will be thrown.
        /// </summary>
        /// <param name="argToTest">Argument to test and validate that it is not null.</param>
        public void Require(object argToTest)
        {
            Require(argToTest != null);
        }

        /// <summary>
        /// Ensures that the supplied string reference is not null or an empty string,
        /// if false a <see cref="ArgumentException"/> will be thrown. Note that this is for string reference validation only!
        /// For input validation the argument should be additionally be verified via RegEx!
        /// </summary>
        /// <param name="argToTest">Argument to test and validate that it is not null or an empty string.</param>
        public void Require(string argToTest)
        {
            Require(!String.IsNullOrEmpty(argToTest));
        }

        /// <summary>
        /// Ensures that the supplied argToTestCondition is true, if false a <see cref="ArgumentException"/>
        /// will be thrown. Note that this is for string reference validation only!
        /// For input validation the argument should be additionally be verified via RegEx!
        /// </summary>
        /// <param name="argToTestCondition">Argument to bool test condition.</param>
        public void Require(bool argToTestCondition)
        {
            Require(argToTestCondition, "Assert validation failed!");
        }

        /// <summary>
        /// Ensures that the supplied object reference is null if false a <see cref="ArgumentException"/> will be thrown.
        /// </summary>
        /// <param name="argToTest">Argument to test and validate that it is not null.</param>
        /// <param name="errorMessage">The error message if validation failed.</param>
        public void Require(object argToTest, string errorMessage)
        {
            Require(argToTest != null, errorMessage);
        }

        /// <summary>
        /// Ensures that the supplied string reference is not null or an empty string,
        /// if false a <see cref="ArgumentException"/> will be thrown. Note that this is for string reference validation only!
        /// For input validation the argument should be additionally be verified via RegEx!
        /// </summary>
        /// <param name="argToTest">Argument to test and validate that it is not null or an empty string.</param>
        /// <param name="errorMessage">The error message if validation failed.</param>
        public void Require(string argToTest, string errorMessage)
        {
            Require(!String.IsNullOrEmpty(argToTest), errorMessage);
        }

        /// <summary>
        /// Ensures that the supplied argToTestCondition is true, if false a <see cref="ArgumentException"/>
        /// will be thrown. Note that this is for string reference validation only!
        /// For input validation the argument should be additionally be verified via RegEx!
        /// </summary>
        /// <param name="argToTestCondition">Argument to bool test condition.</param>
        /// <param name="errorMessage">The error message if validation failed.</param>
        public void Require(bool argToTestCondition, string errorMessage)
        {
            // Logs the error before throwing, so the failure is recorded even if the caller
            // swallows the exception.
            if (!argToTestCondition)
            {
                // Important: This has to be the one (and only one) spot where the require should throw an exception and be logged!
                var ex = new ArgumentException(errorMessage);
                LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Handles the exception by showing a MessageBox with the specified default message and the exception
        /// details (depending on the type of the exception); logs the original exception and the inner
        /// exceptions.
        /// </summary>
        /// <param name="exception">The original exception object that contains the information of the exception.</param>
        public void HandleException(Exception exception)
        {
            HandleException(string.Empty, exception, false);
        }

        /// <summary>
        /// Handles the exception by showing a MessageBox with the specified default message and the exception
        /// details (depending on the type of the exception); 
        /// Provides optional message suppression. When suppression is enabled the original exception and the inner exceptions are still logged.
        /// </summary>
        /// <param name="exception">The original exception object that contains the information of the exception.</param>
        /// <param name="skipUIMessageNotification">if set to <see langword="true" />, message will be suppressed (nothing shown in UI).</param>
        public void HandleException(Exception exception, bool skipUIMessageNotification)
        {
            HandleException(string.Empty, exception, skipUIMessageNotification);
        }

        /// <summary>
        /// Handles the exception by showing a MessageBox with the specified default message and the exception
        /// details (depending on the type of the exception); 
        /// </summary>
        /// <param name="defaultMessage">The default message to be shown in the MessageBox.</param>
        /// <param name="exception">The original exception object that contains the information of the exception.</param>
        public void HandleException(string defaultMessage, Exception exception)
        {
            HandleException(defaultMessage, exception, false);
        }

        /// <summary>
        /// Handles the exception by showing a MessageBox with the specified default message and the exception
        /// details (depending on the type of the exception); 
        /// Provides optional message suppression. When suppression is enabled the original exception and the inner exceptions are still logged.
        /// </summary>
        /// <param name="defaultMessage">The default message to be shown in the MessageBox.</param>
        /// <param name="exception">The original exception object that contains the information of the exception.</param>
        /// <param name="skipUIMessageNotification">if set to <see langword="true" />, message will be suppressed (nothing shown in UI).</param>
        public void HandleException(string defaultMessage, Exception exception, bool skipUIMessageNotification)
        {
            try
            {
                // Records an access violation at any depth of the chain, so the recovery hint can
                // be shown.
                bool isAccessViolationException = exception is System.AccessViolationException;

                if (Debugger.IsAttached)
                {
                    // Stops in the debugger only when one is attached. Otherwise execution goes on
                    // unchanged.
                    Debugger.Break();
                }

                Exception initialException = exception;
                // Only the outermost exception is logged. WriteException already includes the
                // whole inner chain.
                LogError(initialException);

                // After this loop, exception refers to the innermost exception, while
                // initialException keeps the outermost one.
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;

                    isAccessViolationException |= exception is System.AccessViolationException;
                }

                // Used as the message box title and in user text. For example, "My_App.exe"
                // becomes "My App".
                string assemblyName = Path.GetFileNameWithoutExtension(Application.ExecutablePath).Replace("_", " ");
                StringBuilder exceptionDetails = new StringBuilder();

                exceptionDetails.Append(defaultMessage);
                exceptionDetails.Append(Environment.NewLine);

                // The innermost exception is checked first. The outermost is checked only if the
                // innermost matches none of the special cases. The final fallback shows the
                // innermost message.
                if (exception is System.IO.IOException)
                {
                    exceptionDetails.Append(exception.Message + Environment.NewLine + defaultMessage);
                }
                else if (exception is OutOfMemoryException || exception.Message.IndexOf("Out of memory") > 0)
                {
                    exceptionDetails.Append("System is running on very less virtual memory." + Environment.NewLine + "Please close all unused programs, restart " + assemblyName + " and try again.");
                }
                else if (exception.GetType().Name== "BaseException")
                {
                    exceptionDetails.Append(exception.Message);
                }
                else if (initialException is System.IO.IOException)
                {
                    exceptionDetails.Append(initialException.Message + Environment.NewLine + defaultMessage);
                }
                else if (initialException is OutOfMemoryException || initialException.Message.IndexOf("Out of memory") > 0)
                {
                    exceptionDetails.Append("System is running on very less virtual memory." + Environment.NewLine + "Please close all unused programs, restart " + assemblyName + " and try again.");
                }
                else if (initialException.GetType().Name == "BaseException")
                {
                    exceptionDetails.Append(initialException.Message);
                }
                else
                {
                    exceptionDetails.Append(exception.Message);
                }

                if (isAccessViolationException)
                {
                    exceptionDetails.Append(Environment.NewLine + assemblyName + " has recovered from a serious error." +
                                            Environment.NewLine + "Please save all your work and restart the application.");
                }

                // Suppressing the message box does not skip logging, which has already happened.
                if (!skipUIMessageNotification)
                {
                    MessageBox.Show(exceptionDetails.ToString(), assemblyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                // If the Handle exception fails, we need to make sure that it doesn't bomb.
                // Move on quietly.
            }
        }

        /// <summary>
        /// Performs the action to gracefully handle a Un-Handled Exception.
        /// For e.g. to exit the application gracefully.
        /// </summary>
        public void UnhandledException(Exception unHandledException)
        {
            // Starts as Abort, so the application also exits when logging or showing the dialog
            // throws.
            DialogResult result = DialogResult.Abort;
            try
            {
                // A null argument is replaced so that it can be logged like any other exception.
                if (unHandledException == null)
                {
                    //This should not occur! Let's create an exception so we can handle it like all the others.
                    unHandledException = new Exception("UnhandledException");
                }

                this.LogError(unHandledException);

                string message = "UHE occured!" + Environment.NewLine +
                             "Select Abort --> To close the application " + Environment.NewLine +
                             "Select Retry/Ignore --> To allow the application to continue" + Environment.NewLine;

                result = MessageBox.Show(null, message,
                            Path.GetFileNameWithoutExtension(Application.ExecutablePath).Replace("_", " ") + " : FatalError", MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error);
            }
            finally
            {
                // If the user opts to Abort the application, then close it here.
                if (result == DialogResult.Abort)
                {
                    // Retry and Ignore both let the application continue.
                    Application.Exit();
                }
            }
        }
        #endregion

        private string _suffix;
    }
}
