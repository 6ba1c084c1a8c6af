/*
 * Starts the installed launcher's runner with a command line built from the installer
 * configuration and an install config. Launch points the structure provider at the registered
 * install path, asks it for the runner exe and starts it through the shell. CreateArgsString adds
 * /e with the environment, then /t, /f and /l only for non-blank values, and for game installers
 * /g and /i with the game key and folder; QuoteArgument wraps values in quotes when needed and
 * escapes quotes and backslashes.
 */
using System.Diagnostics;
using System.Text;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer.Services
{
    public class LaunchApplicationService : ILaunchApplicationService
    {
        private readonly ILauncherStructureProvider _launcherStructureProvider;
        private readonly InstallerConfiguration _installerConfiguration;

        public LaunchApplicationService(ILauncherStructureProvider launcherStructureProvider,
            InstallerConfiguration installerConfiguration)
        {
            _launcherStructureProvider = launcherStructureProvider;
            _installerConfiguration = installerConfiguration;
        }

        public void Launch(LauncherRegistrationData launcherRegistrationData, string gameInstallationFolder, IInstallationConfig config)
        {
            // Overwrites BaseDirectory on the provider, so later lookups through it use this
            // install path too.
            _launcherStructureProvider.BaseDirectory = launcherRegistrationData.InstallationPath;
            var exeFilePath = _launcherStructureProvider.GetRunnerExeFilePath();
            var argsString = CreateArgsString(gameInstallationFolder, config);

            var info = new ProcessStartInfo
                       {
                           FileName = exeFilePath,
                           Arguments = argsString,
                           UseShellExecute = true
                       };
            Process.Start(info);
        }

        private string CreateArgsString(string gameInstallationFolder, IInstallationConfig config)
        {
            // Environment prod, tracking abc, culture en-US and a non-game config give "/e prod /t
            // abc /l en-US " with a trailing space.
            var args = "/e " + _installerConfiguration.DefaultEnvironment + " ";

            if (!string.IsNullOrWhiteSpace(config.TrackingId))
            {
                args += "/t " + QuoteArgument(config.TrackingId) + " ";
            }

            if (!string.IsNullOrWhiteSpace(config.StartPage))
            {
                args += "/f " + QuoteArgument(config.StartPage) + " ";
            }

            if (!string.IsNullOrWhiteSpace(LocalizationHelper.CurrentCulture.Name))
            {
                args += "/l " + LocalizationHelper.CurrentCulture.Name + " ";
            }

            if (config.IsGameInstaller)
            {
                // QuoteArgument returns an empty or null game key or folder unchanged.
                return args + "/g " + QuoteArgument(config.GameKey) + " /i " + QuoteArgument(gameInstallationFolder);
            }

            return args;
        }

        private static string QuoteArgument(string value)
        {
            // Values without space, tab, newline, vertical tab or quote need no quoting; e.g. a b\
            // becomes "a b\\" and x"y with a space becomes "x\"y ...".
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return value;
            }

            var builder = new StringBuilder("\"");
            for (var i = 0; i < value.Length; i++)
            {
                var backslashes = 0;
                // Counts a run of backslashes; they only need escaping before a quote or the end.
                while (i < value.Length && value[i] == '\\')
                {
                    backslashes++;
                    i++;
                }

                if (i == value.Length)
                {
                    // A trailing run is doubled so the closing quote added below stays a quote.
                    builder.Append('\\', backslashes * 2);
                    break;
                }

                if (value[i] == '"')
                {
                    // Before a quote the run is doubled plus one backslash that escapes the quote
                    // itself.
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Elsewhere backslashes are literal and copied once.
                    builder.Append('\\', backslashes);
                }

                builder.Append(value[i]);
            }

            builder.Append('"');
            return builder.ToString();
        }
    }
}
