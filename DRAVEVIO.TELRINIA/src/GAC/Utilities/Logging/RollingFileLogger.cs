namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Configuration;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    /// ****************************************************************************
    /// One instance per suffix
    /// hold file writer
    /// ****************************************************************************
    public class RollingFileLogger
    {
        private const int DEFAULT_TIMEOUT = 1000;
        private const int POLLING_TIME = 200;

        private static ConcurrentDictionary<string, RollingFileLogger> _allInstances = new ConcurrentDictionary<string, RollingFileLogger>();

        public static RollingFileLogger GetInstance(string suffix)
        {
            // Check if an instance for the requested suffix already exists, if not, create it. Important: All instances use the same file mutex so that only one of them writes at a time
            var key = string.IsNullOrEmpty(suffix) ? "DUMMY" : suffix;
            // Checking and adding happen under one lock, so only one logger is created per key,
            // and only that instance starts a writer thread.
            lock (_allInstances)
            {
            if (!_allInstances.ContainsKey(key))
            {
                RollingFileLogger log = new RollingFileLogger(suffix);
                // No other thread can add the key while the lock is held, so TryAdd succeeds at
                // the first attempt and the returned logger is the stored one.
                while (!_allInstances.TryAdd(key, log))
                {
                    // Waits half a second between TryAdd attempts.
                    Thread.Sleep(500);
                }
                return log;
            }
            }

            return _allInstances[key];
        }

        private string _suffix;

        private readonly string _logDirectory;
        private readonly string _logFilePath;

        private readonly bool _useBuffering;
        private readonly bool _clearLogFileOnAppStart;

        private Mutex _mutex;
        private ConcurrentQueue<string> _buffer = new ConcurrentQueue<string>();
        private AutoResetEvent _wakeUpEvent = new AutoResetEvent(false);
        private AutoResetEvent _bufferFlushedEvent = new AutoResetEvent(false);
        private Thread _writerThread;
        private bool _cancelRequested;

        /// <summary>
        /// Initialize the logger instance with the given suffix
        /// </summary>
        private RollingFileLogger(string suffix)
        {
            _suffix = suffix;
            _logDirectory = LogFileManager.GetLogDirectory();

            // LogFileNameBase is static, so the first logger created fixes it for every suffix
            // unless it was set beforehand.
            if (string.IsNullOrEmpty(LogFileNameBase))
            {
                LogFileNameBase = LogFileManager.GetLogFileNameBase();
            }

            _logFilePath = Path.Combine(_logDirectory, GetLogFileName());

            bool clearLogFileOnAppStart;
            // A missing or unparsable setting leaves the flag false. By default the log file is
            // therefore not cleared and buffering is off.
            if (ConfigurationManager.AppSettings["DRAVEVIO.TELRINIA.GAC.Logging.ClearLogFileOnAppStart"] != null &&
                bool.TryParse(ConfigurationManager.AppSettings["DRAVEVIO.TELRINIA.GAC.Logging.ClearLogFileOnAppStart"], out clearLogFileOnAppStart))
            {
                _clearLogFileOnAppStart = clearLogFileOnAppStart;
            }

            bool useBuffering;
            if (ConfigurationManager.AppSettings["DRAVEVIO.TELRINIA.GAC.Logging.UseBufferForLogItems"] != null &&
                bool.TryParse(ConfigurationManager.AppSettings["DRAVEVIO.TELRINIA.GAC.Logging.UseBufferForLogItems"], out useBuffering))
            {
                _useBuffering = useBuffering;
            }

            // Each logger is constructed once per suffix per process, so the file is cleared at
            // most once per start.
            if (_clearLogFileOnAppStart)
            {
                try
                {
                    File.Delete(_logFilePath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Unable to delete log file '{ex.Message}'");
                }
            }

            // The writer thread starts even when buffering is off. In that case it only polls an
            // empty queue.
            StartWriterThread();
        }

        public static string LogFileNameBase { get; set; }

        public string LogFilePath { get { return _logFilePath; } }

        public void WriteLine(string message)
        {
            if (_useBuffering)
            {
                WriteLine_Buffered(message);
            }
            else
            {
                WriteLine_Immediately(message);
            }
        }


        private void WriteLine_Immediately(string message)
        {
            try
            {
                if (_mutex == null)
                {
                    // This named system-wide mutex is shared by every logger and every process
                    // using it, so only one of them writes a log file at a time.
                    _mutex = new Mutex(false, LogConstants.LogfileMutexName);
                }
            }
            catch (UnauthorizedAccessException) { /* Ignore when the app is running as a user not able to create the mutex! */ }

            if (_mutex != null)
            {
                try
                {
                    // Wait until it is safe to enter.
                    try
                    {
                        // An AbandonedMutexException still grants ownership to this thread, so
                        // writing goes on as usual.
                        _mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        // A Thread called WaitOne and exited without calling ReleaseMutex
                    }

                    // Handle and possible roll log files. This logic is done on every new log entry, to check if the date has changed (system must be on for days)
                    if (MustRollover())
                    {
                        Rollover();
                    }

                    // Open the log file for the current date
                    string logFile = _logFilePath;
                    // If the file is missing, the name is built again from the current name base,
                    // which may have changed after this logger was created.
                    if (!File.Exists(_logFilePath))
                    {
                        logFile = Path.Combine(_logDirectory, GetLogFileName());
                    }

                    using (StreamWriter writer = new StreamWriter(logFile, true, Encoding.UTF8))
                    {
                        FileInfo fi = new FileInfo(logFile);
                        // An empty file gets the process and environment header before its first
                        // entry, including a new file after rollover or clearing.
                        if (fi.Length == 0)
                        {
                            WriteHeader(writer);
                        }

                        // Write the current message to the log file
                        writer.WriteLine(message);

                        // Ensure that the items are flushed to disk After each write instead the regular interval
                        writer.Flush();

                        // Close the log file so other application components can access it
                        writer.Close();
                    }
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    // This runs after any error inside the try, which is why the write never
                    // leaves the mutex held. Write errors themselves are discarded.
                    _mutex.ReleaseMutex();
                }
            }
        }

        private void WriteHeader(StreamWriter writer)
        {
            var appSettings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            bool is64BitSetup = false;
            if (appSettings != null && appSettings.AppSettings != null && appSettings.AppSettings.Settings != null && appSettings.AppSettings.Settings.AllKeys != null && appSettings.AppSettings.Settings.AllKeys.Contains("Is64BitSetup"))
            {
                // bool.Parse throws when the value is not "true" or "false". While writing, the
                // surrounding catch then silently drops that entry.
                is64BitSetup = bool.Parse(appSettings.AppSettings.Settings["Is64BitSetup"].Value);
            }

            // write some information indicating start of new sequence
            Process currentProcess = Process.GetCurrentProcess();
            var platform = is64BitSetup ? "x64" : "x86";
            
            writer.WriteLine(Assembly.GetEntryAssembly().GetName().Name + " " + Assembly.GetEntryAssembly().GetName().Version + " " + platform + " path:" + Assembly.GetEntryAssembly().Location + " id: " + currentProcess.Id + " started at: " + currentProcess.StartTime.ToString(LogConstants.TimeStampPattern));
            // Lists other running processes with the same name. Reading MainModule of a process
            // owned by another user can throw.
            foreach (var process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                if (process.Id != currentProcess.Id)
                {
                    writer.WriteLine("Other instance: " + process.MainModule.FileVersionInfo.FileVersion + " path: " + process.MainModule.FileVersionInfo.FileName + " id: " + process.Id + " started at: " + process.StartTime.ToString(LogConstants.TimeStampPattern));
                }
            }

            writer.WriteLine(Environment.OSVersion);
        }

        private string GetLogFileName()
        {
            return $"{GetLogFileNameWithoutExtension()}.log";
        }

        /// <summary>
        /// Placeholders are filled in this order: {ExecutableFileName}, then {Suffix}, then {0}.
        /// For example, base "{ExecutableFileName}_{0}" with suffix "Summary" in Tool.exe gives
        /// "Tool_Summary". An empty suffix is replaced by "Detailed".
        /// </summary>
        private string GetLogFileNameWithoutExtension()
        {
            string name = LogFileNameBase;

            if (name.Contains("{ExecutableFileName}"))
            {
                name = name.Replace("{ExecutableFileName}", Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            }

            if (name.Contains("{Suffix}"))
            {
                name = name.Replace("{Suffix}", !string.IsNullOrEmpty(_suffix) ? _suffix : LogSource.DETAILED);
            }

            // Any brace left after the replacements makes string.Format throw.
            if (name.Contains("{0}"))
            {
                name = string.Format(name, !string.IsNullOrEmpty(_suffix) ? _suffix : LogSource.DETAILED);
            }
            return name;
        }

        [Obsolete("Please use method of from 'LogFileManager'")]
        public static string GetLogDirectory()
        {
            return LogFileManager.GetLogDirectory();
        }

        private bool MustRollover()
        {
            return LogFileManager.MustRollover(_logFilePath);
        }

        /// <summary>
        /// This method must be called after the 'file lock' mutex has been locked
        /// </summary>
        private void Rollover()
        {
            LogFileManager.Rollover(_logFilePath, _logDirectory, GetLogFileNameWithoutExtension());
        }
        #region == Buffered logging ==

        private void WriteLine_Buffered(string message)
        {
            // The queue has no size limit. It grows until the writer thread drains it at the next
            // poll or wake-up, at least every 200 ms.
            _buffer.Enqueue(message);
        }

        private void StartWriterThread()
        {
            if (_writerThread == null)
            {
                _writerThread = new Thread(new ThreadStart(DoWork));
                _writerThread.IsBackground = true;    // Don't let the working thread wait forever for the termination of the process
                _writerThread.Start();
            }
        }

        /// <summary>
        /// This method is private and nothing shown calls it, so the writer thread runs until the
        /// process ends.
        /// </summary>
        private void StopWriterThread()
        {
            if (_writerThread != null)
            {
                FlushBuffer();
                _cancelRequested = true;
                if (!_writerThread.Join(DEFAULT_TIMEOUT))
                {
                    // For safety reasons :-/
                    _writerThread.Abort();
                }
                _writerThread = null;
            }
        }


        internal void FlushBuffer(int timeout_ms = DEFAULT_TIMEOUT)
        {
            // When the queue is empty, this returns at once without waiting.
            if (_buffer.Count > 0)
            {
                _bufferFlushedEvent.Reset();
                _wakeUpEvent.Set();
                // The flushed event is reset first, so a signal left from an earlier drain does
                // not end this wait early. It waits at most timeout_ms in any case.
                _bufferFlushedEvent.WaitOne(timeout_ms);  // Wait for flush
            }
        }

        private void DoWork()
        {
            try
            {
                // The loop drains the queue when it has entries, then sleeps until the next poll
                // or a wake-up signal.
                while (!_cancelRequested)
                {
                    if (_buffer.Count > 0)
                    {
                        try
                        {
                            WriteBufferToFile();
                        }
                        catch (Exception writeEx)
                        {
                            // Keep the thread alive; the remaining entries are retried at the next poll.
                            Trace.WriteLine($"Unable to write log buffer '{writeEx.Message}'");
                        }
                        _bufferFlushedEvent.Set();  // Tell 'FlushBuffer' that the buffer is now empty
                    }
                    _wakeUpEvent.WaitOne(POLLING_TIME);
                }
            }
            catch (Exception ex)
            {
                // An error outside a write ends the writer thread for good, and queued entries stay
                // unwritten after that. The error is logged through a LogSource, which may itself
                // enqueue to this same logger.
                Log.GacUtilities.LogError(ex);
            }
        }

        /// <summary>
        /// Unlike the immediate path, this always writes to the fixed path and has no catch block.
        /// An IO error therefore reaches DoWork, which reports it and retries at the next poll.
        /// </summary>
        private void WriteBufferToFile()
        {
            try
            {
                if (_mutex == null)
                {
                    _mutex = new Mutex(false, LogConstants.LogfileMutexName);
                }
            }
            catch (UnauthorizedAccessException) { /* Ignore when the app is running as a user not able to create the mutex! */ }

            if (_mutex != null)
            {
                try
                {
                    // Wait until it is safe to enter.
                    try
                    {
                        _mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        // A Thread called WaitOne and exited without calling ReleaseMutex
                    }

                    // Handle and possible roll log files. This logic is done on every new log entry, to check if the date has changed (system must be on for days)
                    if (MustRollover())
                    {
                        Rollover();
                    }

                    // Open the log file for the current date
                    using (StreamWriter writer = new StreamWriter(_logFilePath, true, Encoding.UTF8))
                    {
                        FileInfo fi = new FileInfo(_logFilePath);
                        if (fi.Length == 0)
                        {
                            WriteHeader(writer);
                        }

                        string message;
                        // This also writes entries enqueued while draining, so one pass may run
                        // longer than the queue size seen at the start.
                        while (_buffer.Count > 0)
                        {
                            if (_buffer.TryDequeue(out message))
                            {
                                writer.WriteLine(message);
                            }
                        }

                        writer.Flush();

                        // Close the log file so other application components can access it
                        writer.Close();
                    }
                }
                finally
                {
                    _mutex.ReleaseMutex();
                }
            }
        }

        #endregion
    }
}
