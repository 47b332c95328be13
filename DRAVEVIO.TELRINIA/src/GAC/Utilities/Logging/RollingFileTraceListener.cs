/*
 * A TraceListener that turns each trace call into one text line of local timestamp, padded process
 * id, thread id, event type, source name and message, and passes it to the RollingFileLogger
 * shared by all listeners with the same suffix. Write and WriteLine both end in the logger's
 * WriteLine, which writes to the file at once or queues the line for its writer thread. A marker
 * event is handled by draining that logger's queue instead of being written.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class RollingFileTraceListener : TraceListener
    {
        private RollingFileLogger _logger;

        /// <summary>
        /// Used when the listener is created without arguments, e.g. from configuration; the empty
        /// suffix maps to the logger key "DUMMY" and to a Detailed file name.
        /// </summary>
        public RollingFileTraceListener() : base()
        {
            CreateLogger("");
        }

        public RollingFileTraceListener(string name, string suffix) : base(name)
        {
            CreateLogger(suffix);
        }

        /// <summary>
        /// Synchronized locks on this listener while fetching the logger; the registry does its own
        /// locking, so listeners with the same suffix share one logger.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void CreateLogger(string suffix)
        {
            _logger = RollingFileLogger.GetInstance(suffix);
        }

        public string LogFilePath
        {
            get { return _logger?.LogFilePath; }
        }

        // Write a message to the log file
        public override void Write(string message)
        {
            // Partial lines are not kept: Write is forwarded as a full line just like WriteLine.
            _logger.WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            _logger.WriteLine(message);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null))
            {
                return;
            }

            // A null payload is written as the text "null".
            WriteLine(Format(eventCache, source, eventType, data != null ? data.ToString() : "null"));
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, null, null, null, data))
            {
                return;
            }

            var sb = new StringBuilder();

            // Items are joined with ", " and null items leave an empty slot, e.g. {1, null, 3}
            // gives "1, , 3"; a null array gives an empty message.
            if (data != null)
                for (int i = 0; i < data.Length; i++)
                {
                    if (i != 0)
                        sb.Append(", ");

                    if (data[i] != null)
                        sb.Append(data[i].ToString());
                }

            WriteLine(Format(eventCache, source, eventType, sb.ToString()));
        }

        /// <summary>
        /// Marker text LogSource.FlushBuffer sends to request a flush.
        /// </summary>
        public const string FLUSHMESSAGE = "#FlushBuffer#";

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // The marker is checked before the filter, so a filter cannot block a flush; the
            // logger returns at once when its queue is empty, otherwise it waits until the writer
            // thread signals or the timeout passes.
            if (message == FLUSHMESSAGE)
            {
                _logger.FlushBuffer();   // Will block until flushed
                return;
            }

            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
            {
                return;
            }

            WriteLine(Format(eventCache, source, eventType, message));
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, format, args, null, null))
            {
                return;
            }

            WriteLine(Format(eventCache, source, eventType, FormatMsg(format, args)));
        }

        public override void Fail(string message, string detailMessage)
        {
            var failMessage = new StringBuilder();
            failMessage.Append(message);
            if (detailMessage != null)
            {
                failMessage.Append(" ");
                failMessage.Append(detailMessage);
            }
            // With no event cache, Fail takes the current local time, process and thread ids
            // itself, logs as Error and uses "TraceListenerFail" as the source column.
            WriteLine(string.Format("{0} {1} {2} {3} {4} {5}", DateTime.Now.ToString(LogConstants.TimeStampPattern), Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture).PadLeft(LogConstants.ProcessIdWidth), Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture).PadLeft(LogConstants.ThreadIdWidth), TraceEventType.Error.ToString().PadRight(LogConstants.EventTypeIdWidth), "TraceListenerFail".PadRight(LogConstants.SourceWidth), failMessage.ToString()));
        }

        /// <summary>
        /// Same fallback as in LogSource: a message with bad format items is kept raw, followed by
        /// its arguments.
        /// </summary>
        private string FormatMsg(string message, params object[] messageParams)
        {
            //Format message using string.Format method
            StringBuilder sb = new StringBuilder();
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
                        sb.Append(message);
                        sb.Append(" message has invalid format items, provided parameters are: ");
                        sb.Append(string.Join("; ", messageParams.Select(o => o.ToString())));
                    }
                }
                else
                    sb.Append(message);
            }
            return sb.ToString();
        }

        private string Format(TraceEventCache eventCache, string source, TraceEventType eventType, string message)
        {
            const string format = "{0} {1} {2} {3} {4} {5}";

            // TraceEventCache.DateTime is in UTC, hence the conversion to local time; columns are
            // padded to the widths in LogConstants so fields line up across lines.
            return string.Format(format, eventCache.DateTime.ToLocalTime().ToString(LogConstants.TimeStampPattern), eventCache.ProcessId.ToString(CultureInfo.InvariantCulture).PadLeft(LogConstants.ProcessIdWidth), eventCache.ThreadId.PadLeft(LogConstants.ThreadIdWidth), eventType.ToString().PadRight(LogConstants.EventTypeIdWidth), source.PadRight(LogConstants.SourceWidth), message);
        }
    }
}
