using System;
using System.Linq;

namespace Lansato.Launcher.Shared.Models.GameConfig
{
    /// <summary>
    /// Look-ups in the games list by game key (ignoring case).
    /// </summary>
    public static class GamesExtensions
    {
        /// <summary>
        /// Null when no game has the key.
        /// </summary>
        public static GameConfig GetGameConfig(this Games games, string key) =>
            games.FirstOrDefault(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase));

        public static string GetGameCoverUrl(this Games games, string key) => games.GetGameConfig(key)?.CoverUrl;

        public static string GetGameLogoUrl(this Games games, string key) => games.GetGameConfig(key)?.LogoUrl;
    }
}
