/*
 * Settable bag of installation details behind IInstallationConfig: game info, license links,
 * tracking id and start page. LaunchApplicationService reads IsGameInstaller, GameKey, TrackingId
 * and StartPage from an IInstallationConfig to build the launcher's command line.
 */
namespace Lansato.Launcher.Installer.Models
{
    public sealed class InstallationConfig : IInstallationConfig
    {
        public bool IsGameInstaller { get; set; }
        public decimal GameSize { get; set; }
        public string GameName { get; set; }
        public string GameDescription { get; set; }
        public string GameLogoUrl { get; set; }
        public string GameCoverUrl { get; set; }
        public string GameKey { get; set; }
        public string GameLicenseUrl { get; set; }
        public string LauncherLicenseUrl { get; set; }
        public string ComponentsLicenseUrl { get; set; }
        public string GameComponentsLicenseUrl { get; set; }
        public string TrackingId { get; set; }
        public string GamePathName { get; set; }
        public string Origin { get; set; }
        public string StartPage { get; set; }
    }
}
