/*
 * Rebuilds the application's container without starting WPF: it creates the Unity adapter,
 * registers the region manager, and initializes the launcher's modules in the application's order.
 * The real process command line is then replaced with the given arguments, so tests can drive
 * configuration with plain strings and override further registrations the same way.
 */
using Lansato.Launcher.Installer;
using Lansato.Launcher.Shared;
using Lansato.Launcher.Shared.Localization;
using Lansato.Launcher.Shared.Logging;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Tracking;
using Lansato.Launcher.Updater.Core;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;

namespace Lansato.Launcher.Tests.Installer
{
    /// <summary>
    /// The container as PrismApplication builds it, with the modules in the order of App.ConfigureModuleCatalog;
    /// only the process's command line is replaced by the given arguments.
    /// </summary>
    internal static class InstallerContainer
    {
        internal static UnityContainerExtension Build(params string[] args)
        {
            var container = new UnityContainerExtension();
            // The modules expect a region manager, the one service PrismApplication registers at
            // start-up that the modules do not.
            container.RegisterSingleton<IRegionManager, RegionManager>();
            var catalog = new ModuleCatalog();
            catalog.AddModule<LauncherSharedModule>();
            catalog.AddModule<LauncherLoggingModule>();
            catalog.AddModule<LauncherTrackingModule>();
            catalog.AddModule<LauncherLocalizationModule>();
            catalog.AddModule<LauncherUpdaterCoreModule>();
            catalog.AddModule<InstallerModule>();
            // Run initializes the modules in catalog order, so later modules can rely on what
            // earlier ones registered.
            new ModuleManager(container, catalog).Run();
            // Registered after the modules so that this registration replaces theirs, and services
            // resolved later read these arguments.
            container.RegisterInstance<ICommandLineArgsProvider>(new CommandLine(args));
            return container;
        }

        private class CommandLine : ICommandLineArgsProvider
        {
            private readonly string[] _args;

            public CommandLine(string[] args) => _args = args;

            /// <summary>
            /// Returns the array given to Build, unchanged.
            /// </summary>
            public string[] GetCommandLineArgs() => _args;
        }
    }
}
