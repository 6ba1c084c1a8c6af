/*
 * Registers the installer's configuration providers, services and view models with the Prism
 * container, each as a singleton. Every resolution of one of these types within that container
 * therefore gets the same instance. This is the installer half of the registrations; the Shared
 * modules register the rest.
 */
using Lansato.Launcher.Installer.Infrastructure;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.ViewModels;
using Lansato.Launcher.Shared.Infrastructure.IPC.Interfaces;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Prism.Ioc;

namespace Lansato.Launcher.Installer
{
	public sealed partial class InstallerModule
	{
		/// <summary>
		/// Singletons where the state is shared: one configuration, one MainViewModel for both views,
		/// one installer service for the mediator and the setup screens.
		/// </summary>
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.RegisterSingleton<InstallerConfiguration>();
			containerRegistry.RegisterSingleton<MainViewModel>();
			// These four providers supply values that Shared services require. For example,
			// GamesConfigDataProvider and GamesConfigProvider read games list addresses from
			// ICdnGamesConfigAddressProvider, and LoggerFactory reads its file path from
			// ILoggerConfigurationProvider. The Shared modules do not register these providers
			// themselves.
			containerRegistry.RegisterSingleton<ICdnGamesConfigAddressProvider, CdnConfigAddressProvider>();
			containerRegistry.RegisterSingleton<ILoggerConfigurationProvider, LoggerConfigurationProvider>();
			containerRegistry.RegisterSingleton<ITcpServerConfigProvider, TcpServerConfig>();
			containerRegistry.RegisterSingleton<ITrackingConfiguration, TrackingConfiguration>();
			containerRegistry.RegisterSingleton<IInstallerApplicationMediator, InstallerApplicationMediator>();
			containerRegistry.RegisterSingleton<IPayloadProvider, PayloadProvider>();
			containerRegistry.RegisterSingleton<ITrackingMapper, TrackingMapper>();
			containerRegistry.RegisterSingleton<IApplicationStateChecker, ApplicationStateChecker>();
			containerRegistry.RegisterSingleton<IDialogService, DialogService>();
			containerRegistry.RegisterSingleton<IInstallationConfigProvider, InstallationConfigProvider>();
			containerRegistry.RegisterSingleton<IInstallerService, InstallerService>();
			containerRegistry.RegisterSingleton<IInternetConnectionReactiveChecker, InternetConnectionReactiveChecker>();
			containerRegistry.RegisterSingleton<ILaunchApplicationService, LaunchApplicationService>();
			containerRegistry.RegisterSingleton<ISetupViewModelFactory, SetupViewModelFactory>();
		}
	}
}
