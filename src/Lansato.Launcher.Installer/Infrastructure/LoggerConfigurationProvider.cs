/*
 * Builds the installer log file path under the user's temp folder once, at construction, with
 * Path.GetTempPath and Path.Combine.
 */
using System.IO;
using Lansato.Launcher.Shared.Logging.Interfaces;

namespace Lansato.Launcher.Installer.Infrastructure
{
    public class LoggerConfigurationProvider: ILoggerConfigurationProvider
    {
        public string LogPath { get; }

        public LoggerConfigurationProvider()
        {
            LogPath = Path.Combine(Path.GetTempPath(), "brinedex2.0", "launcher", "installer.log");
        }
    }
}
