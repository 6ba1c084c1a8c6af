/*
 * Supplies the file path that LoggerFactory writes log output to.
 */
namespace Lansato.Launcher.Shared.Logging.Interfaces
{
    public interface ILoggerConfigurationProvider
    {
        string LogPath { get; }
    }
}
