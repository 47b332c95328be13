namespace DRAVEVIO.TELRINIA.DRenviLia.Core
{
    /// <summary>
    /// Interface that represents a CoDeSys Silent Package Manager instance
    /// </summary>
    public interface ISilentPackageManagerInstance
    {
        /// <summary>
        /// Gets the profile
        /// </summary>
        string Profile
        {
            get;
        }

        /// <summary>
        /// Returns true if the CoDeSys Silent Package Manager instance is running and Component manager is initialized
        /// </summary>
        bool IsRunningAndComponentManagerInitialized
        {
            get;
        }

        /// <summary>
        /// Returns true if the CoDeSys Silent Package Manager instance is executing a command
        /// </summary>
        bool IsExecutingCommand
        {
            get;
        }

        /// <summary>
        /// Adds a new command to the execution queue
        /// </summary>
        /// <param name="command">command to be added</param>
        /// <returns>True if the command has been added</returns>
        bool AddCommand(string command);

        /// <summary>
        /// Starts the CoDeSys Silent Package Manager instance
        /// </summary>
        /// <param name="wait">if true, waits until the CoDeSys Silent Package Manager instance is running and Component manager is initialized</param>
        /// <returns>true if the CoDeSys Silent Package Manager instance has been started</returns>
        bool Start(bool wait);

        /// <summary>
        /// Stop the CoDeSys Silent Package Manager instance
        /// </summary>
        /// <returns>True if the CoDeSys Silent Package Manager instance has been stopped</returns>
        bool Stop();

        /// <summary>
        /// Waits for execution of the current command
        /// </summary>
        /// <returns>Command execution status</returns>
        SilentPackageManagerCommandExecutionStatus WaitForCommandExecution();
    }

    /// <summary>
    /// Status of a command executed by the CoDeSys Silent Package Manager
    /// </summary>
    public enum SilentPackageManagerCommandExecutionStatus
    {
        Unknown = 0,
        Success,
        Failed,
        TimedOut
    }
}
