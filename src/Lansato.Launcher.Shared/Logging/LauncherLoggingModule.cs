/*
 * Prism module registering LoggerFactory as a singleton, so one NLog configuration and file target
 * serve every logger handed out.
 */
using Lansato.Launcher.Shared.Logging.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace Lansato.Launcher.Shared.Logging
{
    public class LauncherLoggingModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ILoggerFactory, LoggerFactory>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
