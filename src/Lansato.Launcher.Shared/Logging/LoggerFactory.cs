/*
 * Builds a private NLog configuration in code instead of reading a config file.
 */
using Lansato.Launcher.Shared.Logging.Interfaces;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Lansato.Launcher.Shared.Logging
{
    /// <summary>
    /// NLog writing every level to the file at the configured log path.
    /// </summary>
    public class LoggerFactory : ILoggerFactory
    {
        private readonly NLog.LogFactory _factory;

        public LoggerFactory(ILoggerConfigurationProvider configurationProvider)
        {
            var config = new LoggingConfiguration();
            // The path is read once, at construction; a later change in the provider does not move
            // the log.
            var file = new FileTarget("file") { FileName = configurationProvider.LogPath };
            config.AddRuleForAllLevels(file);
            _factory = new NLog.LogFactory(config);
        }

        /// <summary>
        /// Every logger comes from the same factory, so all of them share the one file target.
        /// </summary>
        public ILogger GetCurrentClassLogger<T>() => _factory.GetLogger(typeof(T).FullName);
    }
}
