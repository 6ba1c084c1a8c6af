/*
 * Collects the installer's settings once, in the constructor. Each setting is read from the
 * command line first and from the embedded configuration.conf otherwise. A JSON payload applied
 * afterwards can override game key, tracking id, culture and start page. Game and tracking values
 * come from separate arguments, or from the setup file name when /f is given. The final game key
 * then decides the region, which fills the placeholders in the hosting root and the license URL.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Utils;
using NLog;
using Newtonsoft.Json;

namespace Lansato.Launcher.Installer.Services
{
    public class InstallerConfiguration: EmbeddedConfigProvider<InstallerConfiguration>
    {
        /// <summary>
        /// Parses setup file names. For abc-def-Setup.tracker.exe, gameKey is abc-def and
        /// trackingId is tracker; the tracking part is optional. The key must contain a hyphen and
        /// be followed directly by -Setup.
        /// </summary>
        private readonly Regex _installerParseRegexp =
            new Regex(@"(?<gameKey>[-\w]*-\w*)-Setup.*?(\.(?<trackingId>[-\w]*))?.*?\.exe", RegexOptions.IgnoreCase);

        /// <summary>
        /// Maps each supported region to the language put into the license URL when no culture is
        /// given. Any other region falls back to ru.
        /// </summary>
        private readonly Dictionary<string, string> _availableRegionsWithDefaultLangs =
            new Dictionary<string, string> { { "ru", "ru" },{ "eu", "en" },{ "br", "pt" },{ "la", "pt" } };

        private const string _regionPlaceholder = "{region}";

        private const string _ru = "ru";
        
        private readonly IStartupParametersParser _startupParametersParser;
        private readonly ICommandLineArgsProvider _commandLineArgsProvider;
        private readonly ILogger _logger;

        public string GameKey { get; private set; }

        public string LauncherHostingRoot { get; }
        
        public string DefaultEnvironment { get; }

        public string DefaultInstallRootDirectory { get; }

        public int TcpPort { get; }

        public string GamesConfigUrl { get; }

        public string SingleGamesConfigUrl { get; }
        
        public string Region { get; }

        public string CultureName { get; private set; }

        public string LicenseUrl { get; }

        #region eToreTrackingPropertys

        public string TrackingId { get; set; }
        public bool IsSilentMode { get; set; }

        public string Origin { get; set; }

        public string StartPage { get; set; }

        #endregion

        public InstallerConfiguration(IStartupParametersParser startupParametersParser, ICommandLineArgsProvider commandLineArgsProvider,
            IPayloadProvider payloadProvider, ILoggerFactory loggerFactory) : base("configuration.conf")
        {
            _logger = loggerFactory.GetCurrentClassLogger<InstallerConfiguration>();
            _commandLineArgsProvider = commandLineArgsProvider;
            _startupParametersParser = startupParametersParser;

            LauncherHostingRoot = GetWithArgsFirst("launcherHostingRoot");
            GamesConfigUrl = GetWithArgsFirst("gamesConfig");
            SingleGamesConfigUrl = GetWithArgsFirst("singlesConfig");
            DefaultEnvironment = GetWithArgsFirst("environment");

            // tcpPort has no default, so a missing or non-numeric value stops construction.
            if (!int.TryParse(GetWithArgsFirst("tcpPort"), out int port))
                throw new Exception("Please specify tcpPort");
            else
                TcpPort = port;

            DefaultInstallRootDirectory = FileSystemHelper.GetProgramFilesX86Folder();

            // Passing null as the config key makes /f a command-line-only setting.
            var argsFile = GetWithArgsFirst(null, "/f");

            if (string.IsNullOrWhiteSpace(argsFile))
            {
                GameKey = GetWithArgsFirst("gameKey", "/g");
                TrackingId = GetWithArgsFirst("trackingId", "/t");
                Origin = GetWithArgsFirst("origin", "/o");
                StartPage = GetWithArgsFirst("startPage", "/i");
                CultureName = GetWithArgsFirst("lang", "/l");
            }
            else
            {
                SetParametersFromExeFileName(argsFile);
            }

            // An embedded payload takes precedence over the configJson or /c setting.
            var jsonConfigPayload = payloadProvider.GetPayload() ?? GetWithArgsFirst("configJson", "/c");

            if (!string.IsNullOrWhiteSpace(jsonConfigPayload))
            {
                _logger.Trace("Have started installer with configuration: {configJson}", jsonConfigPayload);
                SetParametersFromJsonConfig(jsonConfigPayload);
            }

            // The region is derived after the JSON step so that a game key from the payload is
            // honoured.
            Region = LauncherRegionHelper.GetRegionByGameKey(GameKey);

            if (!_availableRegionsWithDefaultLangs.ContainsKey(Region))
                Region = _ru; // install ru by default
            
            // Used only for the license URL. An empty culture takes the region's default language.
            // Otherwise the first of en, pt, es and pl found anywhere in the name wins, and
            // anything else becomes ru; for example, "en-US" gives "en", and empty with region br
            // gives "pt". CultureName itself stays as given.
            var cultureName = string.IsNullOrEmpty(CultureName) ? 
                _availableRegionsWithDefaultLangs[Region] : 
                CultureName.Contains("en") ? "en" :
                CultureName.Contains("pt") ? "pt": 
                CultureName.Contains("es") ? "es":
                CultureName.Contains("pl") ? "pl" : _ru;

            // The hosting root distinguishes only ru from all other regions, which share the eu
            // value.
            LauncherHostingRoot = LauncherHostingRoot.Replace(_regionPlaceholder, Region == _ru ? _ru : "eu");

            // With no licenseUrl setting, the whole chain yields null.
            LicenseUrl = GetWithArgsFirst("licenseUrl")?.Replace(_regionPlaceholder, Region).Replace("{lang}", cultureName);

            IsSilentMode = SilentModeHelper.IsStartedInSilentMode(commandLineArgsProvider.GetCommandLineArgs());
        }

        /// <summary>
        /// Only non-blank JSON fields override earlier values. Invalid JSON is logged and ignored,
        /// and values already assigned stay. Culture goes through LocalizationHelper.ToMoreSpecific
        /// before it is stored.
        /// </summary>
        private void SetParametersFromJsonConfig(string configJson)
        {
            try
            {
                var jsonConfig = JsonConvert.DeserializeObject<InputJsonConfig>(configJson);
                if (jsonConfig == null)
                    return;

                if (!string.IsNullOrWhiteSpace(jsonConfig.TrackingId))
                    TrackingId = jsonConfig.TrackingId;

                if (!string.IsNullOrWhiteSpace(jsonConfig.GameKey))
                    GameKey = jsonConfig.GameKey;

                if (!string.IsNullOrWhiteSpace(jsonConfig.Culture))
                    CultureName = LocalizationHelper.ToMoreSpecific(jsonConfig.Culture);

                if (!string.IsNullOrWhiteSpace(jsonConfig.StartPage))
                    StartPage = jsonConfig.StartPage;
            }
            catch
            {
                _logger.Warn("json config parameter has bad format. " + configJson);
            }
        }
        
        /// <summary>
        /// A name that does not match leaves GameKey and TrackingId null. When the tracking part is
        /// absent, its group value is empty, so TrackingId becomes an empty string rather than
        /// null. Both values are lowercased.
        /// </summary>
        private void SetParametersFromExeFileName(string fileName)
        {
            if (_installerParseRegexp.IsMatch(fileName))
            {
                var match = _installerParseRegexp.Match(fileName);
                GameKey = match.Groups["gameKey"]?.Value.ToLower();
                TrackingId = match.Groups["trackingId"]?.Value.ToLower();
            }
        }

        /// <summary>
        /// The command line wins whenever the parser returns a non-null value. The alias replaces
        /// the parameter name only for the command-line lookup; for example, the game key is read
        /// as /g from the arguments but as gameKey from the file.
        /// </summary>
        private string GetWithArgsFirst(string parameter, string argsAlias = null)
        {
            var argsValue = _startupParametersParser.GetParameterValue(_commandLineArgsProvider.GetCommandLineArgs(), argsAlias ?? parameter);
            if (argsValue != null)
                return argsValue;

            return string.IsNullOrWhiteSpace(parameter) ? null : Get(parameter);
        }

        private bool IsArgumentExists(string parameter)
        {
            var args =_commandLineArgsProvider.GetCommandLineArgs();
            return _startupParametersParser.ParameterExists(args, parameter);
        }
    }
}
