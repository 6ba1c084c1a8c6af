/*
 * Builds the full games list by downloading the main list through IGamesConfigDataProvider and the
 * singles list directly, then appending the singles after the main games. Nothing is cached
 * between calls.
 */
using Lansato.Launcher.Shared.Infrastructure.Internet;
using Lansato.Launcher.Shared.Models.GameConfig;
using Lansato.Launcher.Shared.Services.Interfaces;
using Newtonsoft.Json;

namespace Lansato.Launcher.Shared.Services
{
    /// <summary>
    /// Downloads and parses both lists on each call; the games of the singles list are marked IsSingle.
    /// </summary>
    public class GamesConfigProvider : IGamesConfigProvider
    {
        private readonly IGamesConfigDataProvider _dataProvider;
        private readonly ICdnGamesConfigAddressProvider _addressProvider;

        public GamesConfigProvider(IGamesConfigDataProvider dataProvider, ICdnGamesConfigAddressProvider addressProvider)
        {
            _dataProvider = dataProvider;
            _addressProvider = addressProvider;
        }

        public Games RefreshAndGetAll()
        {
            // The ?? covers a body that deserializes to null, such as the JSON literal null;
            // malformed JSON throws instead.
            var games = JsonConvert.DeserializeObject<Games>(_dataProvider.GetData()) ?? new Games();
            string singlesData;
            using (var client = new HeaderedWebClient())
                singlesData = client.DownloadString(_addressProvider.SinglesAddress);
            var singles = JsonConvert.DeserializeObject<Games>(singlesData) ?? new Games();
            singles.ForEach(g => g.IsSingle = true);
            // Singles come after the main games, so GetGameConfig, which takes the first match,
            // returns the main entry when both lists share a key.
            games.AddRange(singles);
            return games;
        }
    }
}
