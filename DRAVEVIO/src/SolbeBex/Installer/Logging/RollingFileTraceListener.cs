using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Writes the entries of a <see cref="LogSource"/> as timestamped lines to the log file for its
    /// suffix in <see cref="LogFileManager.GetLogDirectory"/>. Sources with the same suffix share one file.
    /// </summary>
    public class RollingFileTraceListener : TraceListener
    {
        private static readonly Mutex _mutex = new Mutex(false, LogConstants.LogfileMutexName);
        private readonly string _logFilePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="RollingFileTraceListener"/> class.
        /// </summary>
        /// <param name="name">name of the log source</param>
        /// <param name="suffix">suffix for naming the log file, fills {0} of the file name base</param>
        public RollingFileTraceListener(string name, string suffix)
            : base(name)
        {
            string fileName = String.Format(LogFileManager.GetLogFileNameBase(), suffix);
            _logFilePath = Path.Combine(new LogFileManager().GetAppLogDirectory(), String.Format(LogConstants.LogFilePattern, fileName));
        }

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        public string LogFilePath
        {
            get { return _logFilePath; }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // Every entry is written at once, so the flush marker has nothing left to write.
            if (message == LogConstants.FlushBuffer)
            {
                return;
            }

            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                return;
            }

            WriteLine(String.Format("{0} {1} {2} {3} {4} {5}", eventCache.DateTime.ToLocalTime().ToString(LogConstants.TimeStampPattern),
                eventCache.ProcessId.ToString(CultureInfo.InvariantCulture).PadLeft(LogConstants.ProcessIdWidth), eventCache.ThreadId.PadLeft(LogConstants.ThreadIdWidth),
                eventType.ToString().PadRight(LogConstants.EventTypeIdWidth), source.PadRight(LogConstants.SourceWidth), message));
        }

        public override void Write(string message)
        {
            WriteToFile(message);
        }

        public override void WriteLine(string message)
        {
            WriteToFile(message + Environment.NewLine);
        }

        private void WriteToFile(string text)
        {
            // All listeners take the same mutex, so only one of them writes at a time.
            _mutex.WaitOne();
            try
            {
                File.AppendAllText(_logFilePath, text, Encoding.UTF8);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
    }
}
