/*
 * Internal counterpart of the command-running contract: it takes a command string and returns its
 * text output.
 */
namespace DeviceId.Internal.CommandExecutors
{
    internal interface ICommandExecutor
    {
        string Execute(string command);
    }
}
