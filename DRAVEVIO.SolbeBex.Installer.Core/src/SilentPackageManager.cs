/*
 * Runs one external silent package manager process per profile and talks to it through lines on
 * its standard input and output. Start launches the executable. When waitForInit is set, it
 * redirects the streams and waits for an initialization line, relaunching while the process
 * reports that a retry is possible. AddCommand writes a command line only once the process is
 * running and initialized. WaitForCommandExecution then reads output until a result line or the
 * process exits. The object state these methods share is _prPackageManager and the two status
 * flags. Stop sends Constants.ExitCommand and kills the process if it is still alive after 200 ms.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    public class SilentPackageManager : ISilentPackageManagerInstance
    {
        /// <summary>
        /// Null until Start runs, and reset to null when Start fails with an exception.
        /// </summary>
        private Process _prPackageManager = null;
        /// <summary>
        /// Resolved once when the object is constructed. Start refuses to launch if this path is
        /// empty or the file does not exist.
        /// </summary>
        private string _silentPackageManagerPath = InstallerUtilities.GetSilentPackageManagerExePath();
        /// <summary>
        /// Set to true only when WaitForInitialization reads "ComponentInitialized" from the
        /// process.
        /// </summary>
        private bool isComponentManagerInitialized = false;
        private bool isExecutingCommand = false;
        /// <summary>
        /// Keeps the read loop in WaitForInitialization going until one of the three initialization
        /// lines is read or the process exits.
        /// </summary>
        private bool _initializingComponentManager = false;

        private String _profile = String.Empty;

        public SilentPackageManager(string profile)
        {
            _profile = profile;
        }

        public bool IsComponentManagerInitialized
        {
            get { return isComponentManagerInitialized; }
        }

        public bool IsExecutingCommand
        {
            get { return isExecutingCommand; }

        }

        /// <summary>
        /// The process must exist, still be running and have reported "ComponentInitialized".
        /// AddCommand, Start and SilentPackageManagerInstanceManager all depend on this check.
        /// </summary>
        public bool IsRunningAndComponentManagerInitialized
        {
            get { return _prPackageManager != null && !_prPackageManager.HasExited && IsComponentManagerInitialized; }
        }

        public string Profile
        {
            get { return _profile; }
        }

        public bool AddCommand(string command)
        {
            try
            {
                // Replaces the temp folder prefix with %TEMP%\ in both the log entry and the text
                // sent. For example, if GetTempPath returns C:\Temp\, then "install
                // C:\Temp\a.abpkg" is sent as "install %TEMP%\a.abpkg".
                if (command.Contains(System.IO.Path.GetTempPath()))
                {
                    command = command.Replace(System.IO.Path.GetTempPath(), "%TEMP%\\");
                }
                // If the process is not running and initialized, nothing is written and false is
                // returned, so callers must check the result.
                if (IsRunningAndComponentManagerInitialized)
                {
                    Log.Detailed.LogInformation("Sending command to silent package manager with pid {0}: '{1}'", _prPackageManager.Id, command);
                    // Needs standard input redirected, which Start sets up only when waitForInit
                    // is true.
                    _prPackageManager.StandardInput.WriteLine(command);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while passing command to silent package manager for profile '{0}'", Profile);
                Log.Detailed.LogError(ex);
            }
            return false;
        }

        public bool Start(bool waitForInit)
        {
            // Starts with no extra arguments and without waiting for the process to exit.
            return Start(waitForInit, false, null);
        }

        public bool Start(bool waitForInit, bool waitForExit, string additionalArguments)
        {
            // Also false when the process is already running and initialized, so a second Start on
            // a healthy instance logs the path message at the end and returns false.
            if (!IsRunningAndComponentManagerInitialized && !String.IsNullOrEmpty(_silentPackageManagerPath) && File.Exists(_silentPackageManagerPath))
            {
                try
                {
                    // Chooses which log message to write in priority order: a profile is set,
                    // waitForInit, waitForExit, otherwise a plugin cache rebuild.
                    if (!String.IsNullOrEmpty(Profile))
                    {
                        Log.Detailed.LogInformation("Starting silent package manager for profile : '{0}'...", Profile);
                    }
                    else if (waitForInit)
                    {
                        Log.Detailed.LogInformation("Starting silent package manager to initialize plugin cache...");
                    }
                    else if (waitForExit)
                    {
                        Log.Detailed.LogInformation("Starting silent package manager in compatibility mode with arguments '{0}'...", additionalArguments);
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Starting silent package manager to rebuild plugin cache...");
                    }
                    var startInfo = new ProcessStartInfo { FileName = _silentPackageManagerPath };
                    // Streams are redirected only here. Without waitForInit, AddCommand,
                    // WaitForInitialization and WaitForCommandExecution cannot talk to the
                    // process.
                    if (waitForInit)
                    {
                        startInfo.UseShellExecute = false;
                        startInfo.RedirectStandardOutput = true;
                        startInfo.RedirectStandardInput = true;
                        startInfo.CreateNoWindow = true;
                    }
                    if (!String.IsNullOrEmpty(Profile))
                    {
                        // Wraps the profile in double quotes and escapes any inner quotes with a
                        // backslash, so My "A" becomes "My \"A\"".
                        startInfo.Arguments = "\"" + Profile.Replace("\"", "\\\"") + "\"";
                    }
                    if (!String.IsNullOrEmpty(additionalArguments))
                    {
                        // Extra arguments go after the quoted profile, separated by a space. For
                        // profile P and arguments -x, the command line is "P" -x.
                        if (startInfo.Arguments == null)
                            startInfo.Arguments = additionalArguments;
                        else
                            startInfo.Arguments = startInfo.Arguments + " " + additionalArguments;
                    }
                    _prPackageManager = Process.Start(startInfo);
                    // Set before any waiting so the initialization read loop has its guard in
                    // place.
                    _initializingComponentManager = true;

                    if (waitForInit)
                    {
                        Thread.Sleep(50);

                        int counter = 0;
                        // Repeats while WaitForInitialization reports that a retry is possible,
                        // relaunching with the same startInfo after each wait. If RETRY_MAX were
                        // 3, counters 1 and 2 would each trigger a relaunch and counter 3 would
                        // break, giving at most RETRY_MAX launches in total.
                        while (WaitForInitialization())
                        {
                            counter++;
                            string logMessage = string.Format("Trying to initialize component manager failed ({0}/{1}).", counter,
                                Constants.RETRY_MAX);
                            if (counter < Constants.RETRY_MAX)
                            {
                                logMessage += string.Format(" Waiting for {0}ms and try again...", Constants.RETRY_WAIT_MS);

                                Log.Detailed.LogInformation(logMessage);
                                Thread.Sleep(Constants.RETRY_WAIT_MS);
                                _prPackageManager = Process.Start(startInfo);
                            }
                            else
                            {
                                Log.Detailed.LogInformation(logMessage);
                                break;
                            }
                        }

                        // With a profile, the result is decided at the final return (true while
                        // the process still runs). Without one, success requires the process to
                        // have already exited with code 0.
                        if (!String.IsNullOrEmpty(Profile))
                        {
                            Log.Detailed.LogInformation("... started silent package manager for profile : '{0}' with id {1}", Profile, _prPackageManager.Id);
                        }
                        else if (_prPackageManager.HasExited && _prPackageManager.ExitCode == 0)
                        {
                            Log.Detailed.LogInformation("...initialized plugin cache.");
                            return true;
                        }
                        else
                        {
                            Log.Detailed.LogInformation("...failed to initialize plugin cache.");
                            return false;
                        }
                    }
                    else if (waitForExit)
                    {
                        // Blocks until the process ends and returns true whatever its exit code
                        // was.
                        _prPackageManager.WaitForExit();
                        Log.Detailed.LogInformation("...silent package manager terminated.");
                        return true;
                    }
                    else
                    {
                        // Returns right after launching, without waiting for the process or
                        // checking its output.
                        Log.Detailed.LogInformation("...started silent package manager to rebuild plugin cache.");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogInformation("Error while starting silent package manager for profile : {0}", Profile);
                    Log.Detailed.LogInformation("Error  : {0}", ex.Message);
                    // Closes the handle of a process that is still running and clears the field,
                    // so IsRunningAndComponentManagerInitialized reports false afterwards.
                    if (_prPackageManager != null && !_prPackageManager.HasExited)
                    {
                        _prPackageManager.Close();
                    }
                    _prPackageManager = null;
                    return false;
                }
                // Reached only on the profile path of the waitForInit branch. True means the
                // process is still running after initialization.
                return !_prPackageManager.HasExited;
            }
            Log.Detailed.LogInformation("No silent package manager file or path found while starting SPM for profile : {0}", Profile);
            return false;
        }

        /// <summary>
        /// Reads output lines until one of three initialization lines arrives or the process exits,
        /// sleeping 50 ms after any other line. It returns true only for
        /// "ComponentInitializeFailedButRetry". A process that has already exited is not read at
        /// all and gives false.
        /// </summary>
        private bool WaitForInitialization()
        {
            bool retryPossible = false;
            if (!_prPackageManager.HasExited)
            {
                _initializingComponentManager = true;
                Log.Detailed.LogInformation("Initialize component manager");
                do
                {
                    string output = _prPackageManager.StandardOutput.ReadLine();
                    Log.Detailed.LogInformation("\t SPM output: {0}", output);
                    // A null line at the end of the stream is treated like any other unrecognized
                    // line: it triggers the 50 ms sleep and the loop condition is checked again.
                    switch (output)
                    {
                        case "ComponentInitialized":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = true;
                            Log.Detailed.LogInformation("Received success message for initializing component manager");
                            break;
                        case "ComponentInitializeFailedButRetry":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = false;
                            Log.Detailed.LogInformation("Failed to initialize component manager but retry possible");
                            retryPossible = true;
                            break;
                        case "ComponentInitializeFailed":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = false;
                            Log.Detailed.LogInformation("Failed to initialize component manager");
                            break;
                        default: Thread.Sleep(50);
                            break;
                    }
                    
                } while (_initializingComponentManager && !_prPackageManager.HasExited);
            }
            return retryPossible;
        }

        /// <summary>
        /// Returns true when there is no process or after the exit command and any kill succeed.
        /// AddCommand sends the exit command only if the process is initialized, so an
        /// uninitialized process is simply killed after the 200 ms pause.
        /// </summary>
        public bool Stop()
        {
            if (_prPackageManager != null)
            {
                try
                {
                    AddCommand(Constants.ExitCommand);
                    Thread.Sleep(200);
                    if (!_prPackageManager.HasExited)
                    {
                        _prPackageManager.Kill();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogInformation("Error while closing silent package manager for profile : {0}", Profile);
                    Log.Detailed.LogInformation("Error  : {0}", ex.Message);
                    if (!_prPackageManager.HasExited)
                    {
                        _prPackageManager.Close();
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Use after AddCommand on a process started with waitForInit, because it reads the
        /// redirected output. Lines that are not result lines are skipped with a 50 ms sleep. Once
        /// the process has exited and its output is exhausted, exit code 0 gives Success and any
        /// other code leaves Unknown, not Failed.
        /// </summary>
        public SilentPackageManagerCommandExecutionStatus WaitForCommandExecution()
        {
            isExecutingCommand = true;
            var retVal = SilentPackageManagerCommandExecutionStatus.Unknown;
            string output = string.Empty;
            do
            {
                output = _prPackageManager.StandardOutput.ReadLine();
                Log.Detailed.LogInformation("\t SPM output: {0}", output);

                // Once the process has exited and its output is exhausted, the result comes from
                // the exit code.
                if (output != null || !_prPackageManager.HasExited)
                {
                    switch (output)
                    {
                        case "CommandExecutionSuccess":
                            isExecutingCommand = false;
                            retVal = SilentPackageManagerCommandExecutionStatus.Success;
                            Log.Detailed.LogInformation("...command completed sucessfully.");
                            break;
                        // Stops this process and removes it from
                        // SilentPackageManagerInstanceManager under its profile, so the next
                        // GetInstance call starts a fresh instance.
                        case "CommandExecutionSuccessShutdown":
                            isExecutingCommand = false;
                            retVal = SilentPackageManagerCommandExecutionStatus.Success;
                            Log.Summary.LogInformation("...command completed sucessfully, SPM was shutdown.");
                            Stop();
                            SilentPackageManagerInstanceManager.DeleteInstance(Profile);
                            break;
                        case "CommandExecutionFailed":
                            isExecutingCommand = false;
                            retVal = SilentPackageManagerCommandExecutionStatus.Failed;
                            Log.Detailed.LogInformation("...command failed.");
                            break;
                        default: Thread.Sleep(50);
                            break;
                    }
                }
                else
                {
                    Log.Summary.LogInformation(string.Format("'{0}' has exited with {1}", "SilentPackageManager", _prPackageManager.ExitCode));
                    if (_prPackageManager.ExitCode == 0)
                        retVal = SilentPackageManagerCommandExecutionStatus.Success;
                    isExecutingCommand = false;
                }
            } while (isExecutingCommand);
            return retVal;
        }
    }
}
