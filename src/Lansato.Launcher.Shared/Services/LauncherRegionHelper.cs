namespace Lansato.Launcher.Shared.Services
{
    public static class LauncherRegionHelper
    {
        /// <summary>
        /// The part after the last "-" ("tanks-eu" gives "eu"); an empty string, never null, when there is none.
        /// </summary>
        public static string GetRegionByGameKey(string gameKey)
        {
            var index = gameKey?.LastIndexOf('-') ?? -1;
            return index < 0 ? string.Empty : gameKey.Substring(index + 1);
        }
    }
}
