/*
 * Starts and drives a silent package manager process, for a named profile or, with no profile, to
 * build the plugin cache. Start launches the executable and, when asked to wait, reads its
 * standard output until it reports whether the component manager initialized, which is what makes
 * IsRunningAndComponentManagerInitialized true. AddCommand writes a command line to the process's
 * standard input and WaitForCommandExecution then reads output until a result marker appears, so
 * they are called in that order. Stop asks the process to exit and kills it after a timeout; the
 * instance manager discards objects that are no longer running and initialized.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Silent Package Manager
    /// Manages silent package manager service
    /// </summary>
    public class SilentPackageManager : ISilentPackageManagerInstance
    {
        /// <summary>
        /// silent package manager process
        /// </summary>
        private Process _prPackageManager;

        //In this flag we track wheter the component manager is initialized or not.
        //If it is not initialized and the process is not running then we remove this instance from
        //collection of SilentPackageManager instances.
        //Then if we need SilentPackageManager instance again for that profile then we search it for
        //the first time since startup.
        private bool isComponentManagerInitialized = false;
        /// <summary>
        /// flag to determine if component managed is initialized
        /// </summary>
        public bool IsComponentManagerInitialized
        {
            // The flag becomes true only when WaitForInitialization reads the success marker, so
            // it stays false for any process started without waiting for initialization.
            get { return isComponentManagerInitialized; }
        }

        /// <summary>
        /// Set while WaitForCommandExecution is reading output for the current command and cleared
        /// when a result marker arrives or the process has exited; it is the loop condition there.
        /// </summary>
        private bool isExecutingCommand = false;

        /// <summary>
        /// flag to determine if spm is executing command
        /// </summary>
        public bool IsExecutingCommand
        {
            get { return isExecutingCommand; }
        }

        /// <summary>
        /// flag to check if silent package manager is running and init component manager is initialized for profile
        /// </summary>
        public bool IsRunningAndComponentManagerInitialized
        {
            get
            {
                // All three checks are needed: a process whose init flag was set earlier but which
                // has since exited reports false, which is how the instance manager detects a dead
                // helper. Because the flag is only set when Start waited for initialization,
                // standard input is redirected whenever this is true.
                return _prPackageManager != null && !_prPackageManager.HasExited && IsComponentManagerInitialized;
            }
        }


        /// <summary>
        /// path of silent package manager binary
        /// </summary>
        private string _silentPackageManagerPath = InstallerUtilities.GetSilentPackageManagerExePath();

        /// <summary>
        /// flag to determine if component manager initialization is in progress
        /// </summary>
        private bool _initializingComponentManager = false;

        /// <summary>
        /// Empty by default; a null or empty profile selects the plugin-cache mode in Start, where
        /// no profile argument is passed.
        /// </summary>
        private string _profile = string.Empty;

        /// <summary>
        /// Name of profile for which silent package manager is initialized
        /// </summary>
        public string Profile
        {
            get { return _profile; }
        }

        /// <summary>
        /// instance initializer
        /// </summary>
        /// <param name="profile">profile for which to initialize silent package manager service initialized</param>
        public SilentPackageManager(string profile)
        {
            // Construction only records the profile; no process runs until Start is called.
            _profile = profile;
        }

        /// <summary>
        /// Sends command to silent package manager
        /// </summary>
        /// <param name="command">command to pass</param>
        /// <returns>status of passing command to silent package manager</returns>
        public bool AddCommand(string command)
        {
            try
            {
                // GetTempPath ends with a directory separator, so it is trimmed and the bare
                // folder path is what gets searched for and replaced, leaving the separator that
                // follows it in the command intact.
                var tempDirectory = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);

                if (command.Contains(tempDirectory))
                {
                    // The temp folder is replaced by the first of %TMP%, %TEMP% or %USERPROFILE%
                    // whose expansion resolves to exactly the same full path (ordinal comparison);
                    // for example, with temp at C:\Temp and %TMP% expanding to C:\Temp, "install
                    // C:\Temp\a.pkg" becomes "install %TMP%\a.pkg". If none matches, the command
                    // is left as it is.
                    if (tempDirectory == Path.GetFullPath(Environment.ExpandEnvironmentVariables("%TMP%")))
                    {
                        command = command.Replace(tempDirectory, "%TMP%");
                    }
                    else if (tempDirectory == Path.GetFullPath(Environment.ExpandEnvironmentVariables("%TEMP%")))
                    {
                        command = command.Replace(tempDirectory, "%TEMP%");
                    }
                    else if (tempDirectory == Path.GetFullPath(Environment.ExpandEnvironmentVariables("%USERPROFILE%")))
                    {
                        command = command.Replace(tempDirectory, "%USERPROFILE%");
                    }
                }


                // The command is written only to a live, initialized process; otherwise the method
                // falls through to return false without logging. A null command throws in Contains
                // above, which the catch turns into false.
                if (IsRunningAndComponentManagerInitialized)
                {
                    Log.Detailed.LogInformation("Sending command to silent package manager with pid {0}: '{1}'", new object[] { _prPackageManager.Id, command });
                    // WriteLine adds the newline that ends one command; the result is read
                    // separately through WaitForCommandExecution.
                    _prPackageManager.StandardInput.WriteLine(command);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error while passing command to silent package manager for profile '{0}'", new object[] { Profile });
                Log.Detailed.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Starts silent package manager
        /// </summary>
        /// <param name="waitForInit">true: waits for process to finish</param>
        /// <returns></returns>
        public bool Start(bool waitForInit)
        {
            // Same as Start(waitForInit, false, null): no extra arguments and no waiting for exit.
            return Start(waitForInit, false, null);
        }

        /// <summary>
        /// Starts silent package manager
        /// </summary>
        /// <param name="waitForInit">true : waits for process to finish</param>
        /// <param name="waitForExit">true : waits for silent package manager to finish rebuilding plugin cache if waitForInit is false.</param>
        /// <param name="additionalArguments">makecache or ca, to rebuild plugin cache (compatibility mode)</param>
        /// <returns></returns>

        public bool Start(bool waitForInit, bool waitForExit, string additionalArguments)
        {
            // With these values initialization is tried at most three times, with a 5000 ms pause
            // before each of the two restarts, so a helper that keeps asking for a retry costs
            // about ten seconds of sleeping before Start gives up.
            const int RETRY_LOOP_COUNT = 3;
            const int RETRY_TIME_INTERVAL = 5000;

            // Start does nothing if this object's process is already running and initialized, or
            // if the executable path is empty or the file is missing; all of these cases log the
            // missing-file message and return false.
            if (!IsRunningAndComponentManagerInitialized && !string.IsNullOrEmpty(_silentPackageManagerPath) && File.Exists(_silentPackageManagerPath))
            {
                try
                {
                    if (!string.IsNullOrEmpty(Profile))
                    {
                        Log.Detailed.LogInformation("Starting silent package manager for profile : '{0}'...", new object[] { Profile });
                    }
                    else
                    {
                        if (waitForInit)
                        {
                            Log.Detailed.LogInformation("Starting silent package manager to initialize plugin cache...");
                        }
                        else
                        {
                            if (waitForExit)
                            {
                                Log.Detailed.LogInformation("Starting silent package manager in compatibility mode with arguments '{0}'...", new object[] { additionalArguments });
                            }
                            else
                            {
                                Log.Detailed.LogInformation("Starting silent package manager to rebuild plugin cache...");
                            }
                        }
                    }
                    
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();

                    processStartInfo.FileName = _silentPackageManagerPath;

                    // Output and input are redirected only when waiting for initialization; a
                    // process started without waiting has no redirected streams, never gets its
                    // init flag set, and so can't receive commands through AddCommand.
                    if (waitForInit)
                    {
                        processStartInfo.UseShellExecute = false;

                        //we need to capture the output from spm
                        processStartInfo.RedirectStandardOutput = true;

                        processStartInfo.RedirectStandardInput = true;

                        processStartInfo.CreateNoWindow = true;
                    }
                    if (!string.IsNullOrEmpty(Profile))
                    {
                        // The profile is wrapped in double quotes so a name with spaces stays one
                        // argument; additional arguments follow after a space, e.g. profile "My
                        // Profile" with "makecache" gives "\"My Profile\" makecache".
                        processStartInfo.Arguments = "\"" + Profile + "\"";
                    }

                    if (!string.IsNullOrEmpty(additionalArguments))
                    {
                        if (processStartInfo.Arguments == null)
                        {
                            processStartInfo.Arguments = additionalArguments;
                        }
                        else
                        {
                            processStartInfo.Arguments = processStartInfo.Arguments + " " + additionalArguments;
                        }
                    }

                    _prPackageManager = Process.Start(processStartInfo);
                    // Marks initialization as pending before any output has been read;
                    // WaitForInitialization sets it again and clears it when a result marker
                    // arrives.
                    _initializingComponentManager = true;

                    if (waitForInit)
                    {
                        System.Threading.Thread.Sleep(50);

                        int retryLoopCount = 0;
                        // WaitForInitialization returns true only for the retry marker, so the
                        // loop runs once per retryable failure; success, final failure or an
                        // exited process all end it. On a retry a fresh process is started from
                        // the same start info and the next pass reads its output.
                        while (WaitForInitialization())
                        {
                            retryLoopCount++;

                            string message = string.Format("Trying to initialize component manager failed ({0}/{1}).", retryLoopCount, RETRY_LOOP_COUNT);

                            if (retryLoopCount < RETRY_LOOP_COUNT)
                            {
                                message += string.Format(" Waiting for {0}ms and try again...", RETRY_TIME_INTERVAL);

                                Log.Detailed.LogInformation(message);
                                System.Threading.Thread.Sleep(RETRY_TIME_INTERVAL);

                                _prPackageManager = Process.Start(processStartInfo);
                            }
                            else
                            {
                                Log.Detailed.LogInformation(message);

                                break;
                            }
                        }


                        // With a profile, the result is decided at the end of the method by
                        // whether the process is still running; without one, success means the
                        // process has already exited with code 0.
                        if (!string.IsNullOrEmpty(Profile))
                        {
                            Log.Detailed.LogInformation("... started silent package manager for profile : '{0}' with id {1}", 
                                new object[] { Profile , _prPackageManager.Id});
                        }
                        else
                        {
                            if (_prPackageManager.HasExited && _prPackageManager.ExitCode == 0)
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

                    }
                    else
                    {
                        // Without waiting for initialization the method returns true as soon as
                        // the process has started; with waitForExit it first blocks, with no
                        // timeout, until the process ends, whatever its exit code.
                        if (waitForExit)
                        {
                            _prPackageManager.WaitForExit();
                            Log.Detailed.LogInformation("...silent package manager terminated.");
                            return true;
                        }

                        Log.Detailed.LogInformation("...started silent package manager to rebuild plugin cache.");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogInformation("Error while starting silent package manager for profile : {0}", new object[] { Profile });
                    Log.Detailed.LogInformation("Error  : {0}", new object[] { ex.Message });

                    // The Process object is closed, which releases it without ending the process,
                    // and the field is cleared so IsRunningAndComponentManagerInitialized reports
                    // false and a later Start can launch again.
                    if (_prPackageManager != null && !_prPackageManager.HasExited)
                    {
                        _prPackageManager.Close();
                    }

                    _prPackageManager = null;
                    return false;
                }
                
                // Reached only for a profile started with waitForInit; true means the process is
                // still alive, and the init flag is not checked here.
                return !_prPackageManager.HasExited;
            }

            Log.Detailed.LogInformation("No silent package manager file or path found while starting SPM for profile : {0}", new object[] { Profile });
            return false;
        }

        /// <summary>
        /// Reads output lines until the process reports an initialization result or exits, updating
        /// both init flags, and returns true only when the process asked for a retry. If the
        /// process has already exited it reads nothing and returns false.
        /// </summary>
        private bool WaitForInitialization()
        {
            bool retryForComponentManagerInitialization = false;

            if (!_prPackageManager.HasExited)
            {
                _initializingComponentManager = true;
                Log.Detailed.LogInformation("Initialize component manager");

                do
                {
                    //wait for output from spm
                    string output = _prPackageManager.StandardOutput.ReadLine();

                    Log.Detailed.LogInformation("\t SPM output: {0}", new object[] { output });

                    // Lines other than the three markers, including null at the end of the stream,
                    // are skipped after a 50 ms pause; the markers are compared as exact,
                    // case-sensitive strings.
                    switch (output)
                    {
                        case "ComponetInitialized":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = true;
                            Log.Detailed.LogInformation("Received success message for initializing component manager");
                            break;
                        case "ComponentInitializeFailedButRetry":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = false;
                            Log.Detailed.LogInformation("Failed to initialize component manager but retry possible");
                            retryForComponentManagerInitialization = true;
                            break;
                        case "ComponetInitializeFailed":
                            _initializingComponentManager = false;
                            isComponentManagerInitialized = false;
                            Log.Detailed.LogInformation("Failed to initialize component manager");
                            break;
                        default:
                            System.Threading.Thread.Sleep(50);
                            break;
                    }

                }
                while (_initializingComponentManager && !_prPackageManager.HasExited);
            }

            return retryForComponentManagerInitialization;
        }

        /// <summary>
        /// Stops previously started silent package manager
        /// </summary>
        /// <returns>status</returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public bool Stop()
        {
            bool success;
            int pId = -1;
            if (_prPackageManager != null)
            {
                pId = _prPackageManager.Id;
                try
                {
                    // ExitCommand goes through AddCommand, which writes it only if the process is
                    // running and initialized; otherwise nothing is sent and the wait below runs
                    // against the process as it is.
                    this.AddCommand(Constants.ExitCommand);
                    

                    // The helper gets up to 60000 ms (one minute) to exit on its own before it is
                    // killed; both outcomes count as success.
                    if (_prPackageManager.WaitForExit(60000))
                    {
                        Log.Detailed.LogInformation(string.Format("Silent package manager has exited for profile: {0}, pId {1}", Profile, pId));
                    }
                    else
                    {
                        _prPackageManager.Kill();
                        Log.Detailed.LogCriticalWithoutException(string.Format("Silent package manager was killed for profile: {0}, pId {1}", Profile, pId));
                    }
                    success = true;
                }
                catch (AccessViolationException ex)
                {
                    // The HandleProcessCorruptedStateExceptions attribute on the method is what
                    // lets this handler catch an AccessViolationException, which .NET Framework
                    // otherwise does not deliver to catch blocks.
                    Log.Detailed.LogCriticalWithoutException(string.Format("AccessViolationException exception occurred while stopping silent package manager for profile: {0}, pId {1}", Profile, pId), new object[] { ex.Message });
                    success =  false;
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogCritical(ex, string.Format("Exception occurred while closing silent package manager for profile: {0}, pId {1}", Profile, pId));
                    if (!_prPackageManager.HasExited)
                    {
                        _prPackageManager.Close();
                    }
                    success = false;
                }
            }
            else
            {
                // With no process ever started there is nothing to stop, so Stop reports success.
                return true;
            }

            return success;
        }

        /// <summary>
        /// Waits until the silent package manager reports the result of the command being executed
        /// </summary>
        /// <returns>execution status of the command</returns>
        public SilentPackageManagerCommandExecutionStatus WaitForCommandExecution()
        {
            // Requires a prior Start(true) so that standard output is redirected; each pass blocks
            // on ReadLine until a line arrives or the stream ends.
            this.isExecutingCommand = true;
            SilentPackageManagerCommandExecutionStatus executionStatus = 
                SilentPackageManagerCommandExecutionStatus.Unknown;

            string output = string.Empty;

            do
            {
                //wait for output from spm
                output = _prPackageManager.StandardOutput.ReadLine();

                Log.Detailed.LogInformation("\t SPM output: {0}", new object[] { output });

                // A null line means the output stream is exhausted; only when that coincides with
                // an exited process does the else branch decide the result. A null read while the
                // process still runs goes to the default case and is retried after 50 ms.
                if (output != null || !this._prPackageManager.HasExited)
                {
                    switch (output)
                    {
                        case "CommandExecutionSuccess":
                            this.isExecutingCommand = false;
                            executionStatus = SilentPackageManagerCommandExecutionStatus.Success;
                            Log.Detailed.LogInformation("...command completed sucessfully.");
                            break;
                        // On the shutdown and retry markers the process is stopped here, then
                        // DeleteInstance looks up the instance registered for this profile, stops
                        // it again and removes it, so the next GetInstance for the profile
                        // launches a new process.
                        case "CommandExecutionSuccessShutdown":
                            this.isExecutingCommand = false;
                            executionStatus = SilentPackageManagerCommandExecutionStatus.Success;
                            Log.Detailed.LogInformation("...command completed sucessfully, SPM was shutdown.");
                            Stop(); // keep track of SPM termination
                            SilentPackageManagerInstanceManager.DeleteInstance(this.Profile);
                            break;
                        case "CommandExecutionFailed":
                            this.isExecutingCommand = false;
                            executionStatus = SilentPackageManagerCommandExecutionStatus.Failed;
                            Log.Detailed.LogInformation("...command failed.");
                            break;
                        case "CommandExecutionFailedButRetry":
                            this.isExecutingCommand = false;
                            executionStatus = SilentPackageManagerCommandExecutionStatus.FailedButRetry;
                            Log.Detailed.LogInformation("...command failed, SPM was shutdown for retry.");
                            Stop(); // keep track of SPM termination
                            SilentPackageManagerInstanceManager.DeleteInstance(this.Profile);
                            break;
                        default:
                            System.Threading.Thread.Sleep(50);
                            break;
                    }
                }
                else
                {
                    // Once the helper has exited and its output is exhausted, exit code 0
                    // counts as Success and any other code leaves the status Unknown.
                    Log.Detailed.LogInformation(
                        String.Format("'SilentPackageManager' has exited with {0}", this._prPackageManager.ExitCode));

                    int exitCode = this._prPackageManager.ExitCode;
                    if (exitCode == 0)
                    {
                        executionStatus = SilentPackageManagerCommandExecutionStatus.Success;
                    }

                    this.isExecutingCommand = false;
                }

            } while (this.isExecutingCommand);

            // Unknown is returned only when the process exited with a non-zero code without
            // sending a result marker.
            return executionStatus;
        }
    }
}
