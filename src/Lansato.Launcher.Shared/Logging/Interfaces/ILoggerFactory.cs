/*
 * Hands out NLog loggers named after a given type.
 */
namespace Lansato.Launcher.Shared.Logging.Interfaces
{
    public interface ILoggerFactory
    {
        NLog.ILogger GetCurrentClassLogger<T>();
    }
}
