namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
  /// <summary>
  /// Status of command executed in Silent Package Manager
  /// </summary>
  public enum SilentPackageManagerCommandExecutionStatus
  {
    Unknown,
    Success,
    Failed,
    /// <summary>
    /// The only status that asks the caller to try again instead of giving up.
    /// </summary>
    FailedButRetry,  // Command execution failed but it should be retried
    TimedOut,
  }
}
