/*
 * Launches using the registration data and game folder that InstallationCompletedEvent carries,
 * plus the installation config.
 */
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface ILaunchApplicationService
    {
        void Launch(LauncherRegistrationData launcherRegistrationData, string gameInstallationFolder, IInstallationConfig config);
    }
}
