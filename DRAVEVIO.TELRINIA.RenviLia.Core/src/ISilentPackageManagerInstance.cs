/*
 * Contract for a silent package manager bound to a profile that is started, stopped, given
 * commands and awaited.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
  public interface ISilentPackageManagerInstance
  {
    string Profile { get; }

    bool IsRunningAndComponentManagerInitialized { get; }

    bool IsExecutingCommand { get; }

    bool AddCommand(string command);

    bool Start(bool wait);

    bool Stop();

    SilentPackageManagerCommandExecutionStatus WaitForCommandExecution();
  }
}
