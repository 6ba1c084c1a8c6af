/*
 * Copies the games config address and the single-games config address from InstallerConfiguration
 * once, in the constructor. Later changes to those configuration properties are not picked up.
 */
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer.Infrastructure
{
    public class CdnConfigAddressProvider : ICdnGamesConfigAddressProvider
    {
        public string Address { get; }
        public string SinglesAddress { get; }

        public CdnConfigAddressProvider(InstallerConfiguration installerConfiguration)
        {
            Address = installerConfiguration.GamesConfigUrl;
            SinglesAddress = installerConfiguration.SingleGamesConfigUrl;
        }
    }
}
