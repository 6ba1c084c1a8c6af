/*
 * Registers LauncherBinaryUpdater as a singleton, so the instance that runs an update is the one
 * whose CancelUpdate and events others reach.
 */
using Lansato.Launcher.Updater.Core.Services;
using Prism.Ioc;
using Prism.Modularity;

namespace Lansato.Launcher.Updater.Core
{
    public class LauncherUpdaterCoreModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<LauncherBinaryUpdater>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
