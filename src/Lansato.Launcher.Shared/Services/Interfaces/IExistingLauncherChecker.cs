/*
 * Contract for finding an already running launcher process by executable path.
 */
using System.Diagnostics;

namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface IExistingLauncherChecker
    {
        Process GetExistingLauncherProcessOrDefault(string launcherExePath);
    }
}
