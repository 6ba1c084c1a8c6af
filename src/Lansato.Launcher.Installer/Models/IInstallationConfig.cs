/*
 * Read-only description of an installation: whether it is a game installer, the game size as a
 * decimal, display texts and image URLs, and the game key. It also holds license URLs for the
 * game, the launcher and their components, plus tracking, origin and start-page strings.
 */
namespace Lansato.Launcher.Installer.Models
{
    public interface IInstallationConfig
    {
        bool IsGameInstaller { get; }

        decimal GameSize { get; }

        string GameName { get; }

        string GamePathName { get; }

        string GameDescription { get; }

        string GameLogoUrl { get; }

        string GameCoverUrl { get; }

        /// <summary>
        /// ConfigurationHelper.IsGameKeyOfGame tells real game keys from none-, forgame- and
        /// brinedex- keys.
        /// </summary>
        string GameKey { get; }

        string GameLicenseUrl { get; }

        string LauncherLicenseUrl { get; }
        string ComponentsLicenseUrl { get; }
        string GameComponentsLicenseUrl { get; }

        string TrackingId { get; }
        string Origin { get; }
        string StartPage { get; }
    }
}
