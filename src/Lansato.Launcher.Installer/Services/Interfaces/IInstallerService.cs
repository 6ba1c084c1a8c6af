/*
 * Starts installation asynchronously with shortcut, game folder and launch-after flags, launching
 * by default, and stops it synchronously.
 */
using System.Threading.Tasks;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface IInstallerService
    {
        Task StartAsync(bool createShortcut, string selectedGameFolder, bool launchAfterInstall = true);
        void Stop();
    }
}
