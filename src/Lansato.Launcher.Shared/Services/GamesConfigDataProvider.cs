/*
 * Fetches the raw text of the main games list.
 */
using Lansato.Launcher.Shared.Infrastructure.Internet;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    /// <summary>
    /// Downloads the games list text from the CDN address.
    /// </summary>
    public class GamesConfigDataProvider : IGamesConfigDataProvider
    {
        private readonly ICdnGamesConfigAddressProvider _addressProvider;

        public GamesConfigDataProvider(ICdnGamesConfigAddressProvider addressProvider)
        {
            _addressProvider = addressProvider;
        }

        public string GetData()
        {
            // A new client is created per call. DownloadString blocks until the whole body
            // arrives, and a WebException on failure reaches the caller.
            using (var client = new HeaderedWebClient())
                return client.DownloadString(_addressProvider.Address);
        }
    }
}
