/*
 * Event carrying a finished installation's launcher registration data, which the constructor
 * requires to be non-null, the game folder, which may be null, and a launch-afterwards flag. The
 * first two values match the arguments of ILaunchApplicationService.Launch. All three are
 * read-only once constructed.
 */
using System;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer.Events
{
    public class InstallationCompletedEvent
    {
        public LauncherRegistrationData LauncherRegistrationData { get; }
        public string GameInstallationFolder { get; }
        public bool LaunchAfterInstall { get; }

        public InstallationCompletedEvent(
            LauncherRegistrationData launcherRegistrationData,
            string gameInstallationFolder,
            bool launchAfterInstall
            )
        {
            LauncherRegistrationData = launcherRegistrationData ?? throw new ArgumentNullException(nameof(launcherRegistrationData));
            GameInstallationFolder = gameInstallationFolder;
            LaunchAfterInstall = launchAfterInstall;
        }
    }
}
