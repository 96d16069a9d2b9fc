/*
 * Contract for running a command string and returning its textual output.
 */
namespace DeviceId.CommandExecutors
{
    public interface ICommandExecutor
    {
        string Execute(string command);
    }
}
