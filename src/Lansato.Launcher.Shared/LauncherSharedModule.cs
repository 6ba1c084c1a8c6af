/*
 * Prism module that registers the Shared library's services. Prism calls RegisterTypes first and
 * OnInitialized afterwards, which does nothing here.
 */
using Lansato.Launcher.Shared.Infrastructure.Internet;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace Lansato.Launcher.Shared
{
    /// <summary>
    /// Registers the Shared services; the structure provider and the lifetime manager hold shared state.
    /// </summary>
    public class LauncherSharedModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Only these two are singletons; every other type below is transient.
            containerRegistry.RegisterSingleton<ILauncherStructureProvider, LauncherStructureProvider>();
            containerRegistry.RegisterSingleton<ILifetimeManager, LifetimeManager>();
            // Transient registrations build a new instance on each resolution, so these classes
            // must not hold state that consumers expect to share.
            containerRegistry.Register<IStartupParametersParser, StartupParametersParser>();
            containerRegistry.Register<ICommandLineArgsProvider, CommandLineArgsProvider>();
            // GamesConfigDataProvider and GamesConfigProvider need an
            // ICdnGamesConfigAddressProvider, which this module does not register; the installer
            // module does.
            containerRegistry.Register<IGamesConfigDataProvider, GamesConfigDataProvider>();
            containerRegistry.Register<IGamesConfigProvider, GamesConfigProvider>();
            containerRegistry.Register<ILauncherInSystemRegistrator, LauncherInSystemRegistrator>();
            containerRegistry.Register<IExistingLauncherChecker, ExistingLauncherChecker>();
            containerRegistry.Register<ILauncherIdGenerator, LauncherIdGenerator>();
            containerRegistry.Register<ITimeProvider, TimeProvider>();
            // InternetConnectionChecker has no instance fields, so a fresh instance behaves the
            // same as a shared one.
            containerRegistry.Register<IInternetConnectionChecker, InternetConnectionChecker>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
