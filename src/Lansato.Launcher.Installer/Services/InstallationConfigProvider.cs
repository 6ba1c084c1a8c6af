/*
 * Builds the configuration for the installation screen and publishes it to subscribers. A loader
 * runs Get on the thread pool. Get starts from defaults derived from InstallerConfiguration and,
 * when the game key belongs to a game, fills in name, size, artwork, description and license from
 * the games config. Each finished Get pushes its result into a one-item replay subject, so
 * Configuration subscribers get the newest config even if they subscribe later. GetAsync reads the
 * current loader, while RefreshAsync first replaces it.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Models.GameConfig;
using Lansato.Launcher.Shared.Services.Interfaces;
using NLog;
using System.Web;

namespace Lansato.Launcher.Installer.Services
{
    public class InstallationConfigProvider : IInstallationConfigProvider
    {
        #region Private Fields

        private readonly ILogger _logger;
        private readonly InstallerConfiguration _installerConfiguration;
        private readonly IGamesConfigProvider _gamesConfigProvider;
        /// <summary>
        /// A buffer size of 1 keeps only the newest config for replay.
        /// </summary>
        private readonly ReplaySubject<IInstallationConfig> _configuration;
        /// <summary>
        /// Reassigned by RefreshAsync, so a GetAsync call after a refresh reads the newer loader.
        /// </summary>
        private Framework.AsyncLazy<IInstallationConfig> _loader;

        #endregion


        #region Public Properties

        public IObservable<IInstallationConfig> Configuration { get; }

        #endregion

        #region Constructors

        public InstallationConfigProvider(ILoggerFactory loggerFactory, InstallerConfiguration installerConfiguration,
            IGamesConfigProvider gamesConfigProvider)
        {
            _logger = loggerFactory.GetCurrentClassLogger<InstallationConfigProvider>();

            _installerConfiguration = installerConfiguration ??
                                      throw new ArgumentNullException(nameof(installerConfiguration));
            _gamesConfigProvider = gamesConfigProvider ?? throw new ArgumentNullException(nameof(gamesConfigProvider));

            _configuration = new ReplaySubject<IInstallationConfig>(1);
            Configuration = _configuration;

            _loader = new Framework.AsyncLazy<IInstallationConfig>(() => Task.Run(Get));
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Replaces the loader and reads its Value at once. A Get already running from the old
        /// loader still pushes its result to Configuration, so subscribers end up with whichever
        /// load finishes last.
        /// </summary>
        public Task<IInstallationConfig> RefreshAsync()
        {
            _loader = new Framework.AsyncLazy<IInstallationConfig>(() => Task.Run(Get));
            return _loader.Value;
        }
        public Task<IInstallationConfig> GetAsync() => _loader.Value;

        private IInstallationConfig Get()
        {
            // Kept as a local function so the catch below can rebuild a fresh default object.
            // License URLs hang off the configured LicenseUrl root. With root R, game key g and
            // region eu they come out as R/g, R/components/forgame-eu, R/components/g and
            // R/forgame-eu, each followed by ?isEmbedded=1.
            InstallationConfig CreateDefaults() => new InstallationConfig
            {
                GameCoverUrl =
                    "pack://application:,,,/Lansato.Launcher.Installer;component/Resources/main.png",
                GameLogoUrl = null,
                GameDescription = Localize.It("Install.DefaultDescription"),
                GameName = string.Empty,
                GamePathName = string.Empty,
                GameLicenseUrl = GetLicenseUrlOrDefault(_installerConfiguration.LicenseUrl,
                                     _installerConfiguration.GameKey) + "?isEmbedded=1",
                ComponentsLicenseUrl =
                    GetLicenseUrlOrDefault(_installerConfiguration.LicenseUrl, "components") + "/forgame-" +
                    _installerConfiguration.Region + "?isEmbedded=1",
                GameComponentsLicenseUrl =
                    GetLicenseUrlOrDefault(_installerConfiguration.LicenseUrl, "components") + "/" +
                    _installerConfiguration.GameKey + "?isEmbedded=1",
                LauncherLicenseUrl =
                    GetLicenseUrlOrDefault(_installerConfiguration.LicenseUrl,
                        "forgame-" + _installerConfiguration.Region) + "?isEmbedded=1",
                TrackingId = _installerConfiguration.TrackingId,
                Origin = _installerConfiguration.Origin,
                StartPage = AddFromInstallerQueryParameterForTracking(_installerConfiguration.StartPage)
            };
            var baseConfig = CreateDefaults();

            // Only keys that ConfigurationHelper accepts as a game's key trigger the games-config
            // lookup. Other keys keep the defaults, with IsGameInstaller left unset.
            if (ConfigurationHelper.IsGameKeyOfGame(_installerConfiguration.GameKey))
            {
                try
                {
                    var gamesConfig = _gamesConfigProvider.RefreshAndGetAll();
                    var gameConfig = gamesConfig.GetGameConfig(_installerConfiguration.GameKey);
                    // A key the games config does not know leaves the defaults untouched and
                    // raises no error.
                    if (gameConfig != null)
                    {
                        baseConfig.IsGameInstaller = true;
                        baseConfig.GameKey = _installerConfiguration.GameKey;
                        baseConfig.GameName = gameConfig.DisplayName;
                        baseConfig.GamePathName = gameConfig.Name;

                        // A size that does not parse as a whole number is treated as 0 bytes
                        // rather than failing the load.
                        if (!long.TryParse(gameConfig.Size, out long gameSize))
                            gameSize = 0;

                        baseConfig.GameSize = SizeConverter.BytesToGb(gameSize);
                        baseConfig.GameCoverUrl = gamesConfig.GetGameCoverUrl(_installerConfiguration.GameKey);
                        baseConfig.GameLogoUrl = gamesConfig.GetGameLogoUrl(_installerConfiguration.GameKey);

                        // Uses the description of the first language whose culture starts with
                        // CultureName, so "en" matches "en-US". With no CultureName or no match,
                        // it falls back to the game's general description.
                        baseConfig.GameDescription =
                            !string.IsNullOrEmpty(_installerConfiguration.CultureName) &&
                            gameConfig.Languages?.Any(l => l.Culture.StartsWith(_installerConfiguration.CultureName)) ==
                            true
                                ? gameConfig.Languages
                                    .First(l => l.Culture.StartsWith(_installerConfiguration.CultureName))
                                    .Description
                                : gameConfig.Description;

                        // Single games point at a shared license page: R/g?isEmbedded=1 becomes
                        // R/singles?isEmbedded=1.
                        if (gameConfig.IsSingle)
                            baseConfig.GameLicenseUrl = baseConfig.GameLicenseUrl
                                .Replace(_installerConfiguration.GameKey, "singles");
                    }
                }
                catch (Exception exc)
                {
                    _logger.Error(exc, "Error while setting game installer configuration");
                    // Rebuilds from scratch so a partly filled game config is never published. The
                    // error is only logged, and the load still completes with defaults.
                    baseConfig = CreateDefaults();
                }
            }

            // The same object is published to subscribers and returned to the awaiting caller.
            _configuration.OnNext(baseConfig);
            return baseConfig;
        }

        #endregion

        /// <summary>
        /// Adds a separating slash only when root lacks one, so "R" and "R/" both give "R/"
        /// followed by serviceId.
        /// </summary>
        private string GetLicenseUrlOrDefault(string root, string serviceId)
        {
            root = root.EndsWith("/") ? root : root + "/";
            return root + serviceId;
        }

        /// <summary>
        /// Returns null for a blank start page. Otherwise it sets fromInstaller=true in the query,
        /// keeping the other parameters and overwriting any existing fromInstaller; for example, a
        /// query of a=1 becomes a=1&amp;fromInstaller=true.
        /// </summary>
        private static string AddFromInstallerQueryParameterForTracking(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                return default;
            var startPageBuilder = new UriBuilder(uri);
            var newParameters = HttpUtility.ParseQueryString(startPageBuilder.Query);
            newParameters["fromInstaller"] = "true";

            startPageBuilder.Query = newParameters.ToString();

            return startPageBuilder.ToString();
        }
    }
}
