namespace Lansato.Launcher.Installer.Helpers
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// True only for non-blank keys without a none-, forgame- or brinedex- prefix. The prefix
        /// match is case-sensitive.
        /// </summary>
        public static bool IsGameKeyOfGame(string gameKey)
        {
            return !string.IsNullOrWhiteSpace(gameKey) && !gameKey.StartsWith("none-") &&
                   !gameKey.StartsWith("forgame-") && !gameKey.StartsWith("brinedex-");
        }

    }
}
