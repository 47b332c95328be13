namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// The explicit values may be persisted or compared numerically, so do not renumber them.
    /// </summary>
    public enum SilentPackageManagerCommandExecutionStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Success
        /// </summary>
        Success = 1,

        /// <summary>
        /// Failed
        /// </summary>
        Failed = 2,

        /// <summary>
        /// Timed out
        /// </summary>
        TimedOut = 3
    }

    /// <summary>
    /// A long-running silent package manager process that runs one command at a time against a
    /// profile.
    /// </summary>
    public interface ISilentPackageManagerInstance
    {
        /// <summary>
        /// Current Profilepath
        /// </summary>
        string Profile { get; }

        /// <summary>
        /// Indicates if SPM process is running and Component Manager is initialized
        /// </summary>
        bool IsRunningAndComponentManagerInitialized { get; }

        /// <summary>
        /// Indicates if a command is executed
        /// </summary>
        bool IsExecutingCommand { get; }

        /// <summary>
        /// Method to add command to execute
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Returns true ff command is executed successfully. False otherwise.</returns>
        bool AddCommand(string command);

        /// <summary>
        /// Method to start an SPM process and initialize component manager associating a profile to it.
        /// </summary>
        /// <param name="wait">True to wait. False otherwise.</param>
        /// <returns>True if process started successfully. False otherwise.</returns>
        bool Start(bool wait);

        /// <summary>
        /// Stops the silent package manager process.
        /// </summary>
        bool Stop();

        /// <summary>
        /// Wait for currently executing command to complete.
        /// </summary>
        /// <returns>Status of command execution.</returns>
        SilentPackageManagerCommandExecutionStatus WaitForCommandExecution();
    }
}
