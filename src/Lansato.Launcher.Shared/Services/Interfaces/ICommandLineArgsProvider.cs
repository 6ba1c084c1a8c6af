/*
 * Contract for obtaining the process's command-line arguments.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ICommandLineArgsProvider
    {
        string[] GetCommandLineArgs();
    }
}
