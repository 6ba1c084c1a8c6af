/*
 * Chooses which setup view model the installer shows. Create awaits the installation config and
 * returns a GameSetupViewModel when its GameKey is non-blank, otherwise a LauncherSetupViewModel.
 * Both get the installer service, configuration and config provider given to the constructor; only
 * the game variant also receives the system registrator.
 */
using System;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.ViewModels;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer.Services
{
    public class SetupViewModelFactory : ISetupViewModelFactory
    {
        private readonly IInstallerService _installerService;
        private readonly IInstallationConfigProvider _installationConfigProvider;
        private readonly ILauncherInSystemRegistrator _launcherInSystemRegistrator;
        private readonly InstallerConfiguration _installerConfiguration;

        /// <summary>
        /// All four dependencies are checked for null up front, so a missing one fails at
        /// construction rather than inside Create.
        /// </summary>
        public SetupViewModelFactory(InstallerConfiguration installerConfiguration,
            IInstallerService installerService, 
            IInstallationConfigProvider installationConfigProvider,
            ILauncherInSystemRegistrator launcherInSystemRegistrator)
        {
            _installerConfiguration = installerConfiguration ?? throw new ArgumentNullException(nameof(installerConfiguration));
            _installationConfigProvider = installationConfigProvider ?? throw new ArgumentNullException(nameof(installationConfigProvider));
            _installerService = installerService ?? throw new ArgumentNullException(nameof(installerService));
            _launcherInSystemRegistrator = launcherInSystemRegistrator ?? throw new ArgumentNullException(nameof(launcherInSystemRegistrator));
        }

        public async Task<ISetupViewModel> Create()
        {
            var config = await _installationConfigProvider.GetAsync();
            // A whitespace-only GameKey counts as blank and gives launcher setup; the cast gives
            // both branches of the conditional a common type.
            return !string.IsNullOrWhiteSpace(config.GameKey)
                ? (ISetupViewModel)new GameSetupViewModel(_installerService, _installerConfiguration, _installationConfigProvider, _launcherInSystemRegistrator)
                : new LauncherSetupViewModel(_installerService, _installerConfiguration, _installationConfigProvider);
        }
    }
}
