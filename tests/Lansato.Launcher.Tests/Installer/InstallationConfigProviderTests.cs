/*
 * Serves two game lists from a TestSite, builds the config provider from a command line that
 * points at them, and checks the configuration it builds. Every configuration the provider
 * publishes is collected, so tests can check how often it publishes and which objects it
 * publishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Tests.Hosting;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public sealed class InstallationConfigProviderTests : IDisposable
    {
        /// <summary>
        /// Base of every expected license URL; the URLs are only compared as strings, so nothing
        /// needs to listen on that port.
        /// </summary>
        private const string License = "http://127.0.0.1:8642/license/";

        private readonly TestSite _site = new TestSite();
        private readonly List<IInstallationConfig> _published = new List<IInstallationConfig>();

        public InstallationConfigProviderTests()
        {
            // Single-quoted JSON that the provider must accept. The first entry is a full game:
            // its size of 1610612736 bytes is 1610612736 / 1024³ = 1.5, the GameSize asserted
            // below. The second entry has no name and is expected not to count as a game.
            File.WriteAllText(Path.Combine(_site.Folder, "games.json"), @"[
                { 'key': 'tanks-eu', 'name': 'tanks', 'displayName': 'Tanks', 'description': 'Battles', 'size': '1610612736',
                  'languages': [ { 'culture': 'en-US', 'description': 'Battles (en)' }, { 'culture': 'ru-RU', 'description': 'Бои' } ],
                  'coverUrl': 'c.png', 'logoUrl': 'l.png' },
                { 'key': 'forgame-eu', 'displayName': 'Not a game' } ]");
            // A size of "big" is not a number; the singles test expects it to give a GameSize of
            // 0.
            File.WriteAllText(Path.Combine(_site.Folder, "singles.json"), "[{ 'key': 'puzzle-ru', 'description': 'Solo', 'size': 'big' }]");
        }

        public void Dispose() => _site.Dispose();

        private IInstallationConfigProvider Provider(string args)
        {
            // "{site}/" becomes the site URL, which already ends in "/", and both list URLs are
            // appended; the line is split on spaces, so no argument here may contain one.
            var provider = InstallerContainer.Build((args.Replace("{site}/", _site.Url) +
                $" gamesConfig {_site.Url}games.json singlesConfig {_site.Url}singles.json").Split(' '))
                .Resolve<IInstallationConfigProvider>();
            // Records each published configuration for the Single and sequence checks.
            provider.Configuration.Subscribe(_published.Add);
            return provider;
        }

        private static IInstallationConfig Wait(Task<IInstallationConfig> task)
        {
            // Bounds the wait at 30 seconds; a failed build surfaces from Result as an
            // AggregateException.
            Assert.True(task.Wait(TimeSpan.FromSeconds(30)));
            return task.Result;
        }

        /// <summary>
        /// The plain switches and the /c JSON form must give the same result; culture "ru" is
        /// expected to select the ru-RU description.
        /// </summary>
        [Theory]
        [InlineData("/g tanks-eu /l ru")]
        [InlineData("/c {'gameKey':'tanks-eu','culture':'ru'}")]
        public void GameOfTheListGivesItsDetailsInTheConfiguredCulture(string args)
        {
            var config = Wait(Provider(args + " /t trk /o site /i http://127.0.0.1:8642/p?a=1").GetAsync());

            Assert.True(config.IsGameInstaller);
            Assert.Equal("tanks-eu", config.GameKey);
            Assert.Equal("Tanks", config.GameName);
            Assert.Equal("tanks", config.GamePathName);
            Assert.Equal(1.5m, config.GameSize);
            Assert.Equal("c.png", config.GameCoverUrl);
            Assert.Equal("l.png", config.GameLogoUrl);
            Assert.Equal("Бои", config.GameDescription);
            // Region "eu" comes from the key's suffix and "ru" from the culture; the launcher and
            // components URLs use the fixed key forgame-eu.
            Assert.Equal(License + "eu/ru/tanks-eu?isEmbedded=1", config.GameLicenseUrl);
            Assert.Equal(License + "eu/ru/forgame-eu?isEmbedded=1", config.LauncherLicenseUrl);
            Assert.Equal(License + "eu/ru/components/forgame-eu?isEmbedded=1", config.ComponentsLicenseUrl);
            Assert.Equal(License + "eu/ru/components/tanks-eu?isEmbedded=1", config.GameComponentsLicenseUrl);
            Assert.Equal("trk", config.TrackingId);
            Assert.Equal("site", config.Origin);
            // The flag is appended with "&" because the start page already has a query.
            Assert.Equal("http://127.0.0.1:8642/p?a=1&fromInstaller=true", config.StartPage);
            Assert.Same(config, Assert.Single(_published));
        }

        [Fact]
        public void SingleGameSharesTheSinglesLicense()
        {
            var config = Wait(Provider("/g puzzle-ru").GetAsync());

            // The region and culture both come out as "ru" from the key puzzle-ru, and every
            // single game shares the "singles" license rather than one per key.
            Assert.Equal(License + "ru/ru/singles?isEmbedded=1", config.GameLicenseUrl);
            Assert.Equal("Solo", config.GameDescription);
            Assert.Equal(0m, config.GameSize);
        }

        [Theory]
        [InlineData("forgame-eu", "")]
        [InlineData("absent-eu", "")]
        [InlineData("tanks-eu", " gamesConfig {site}/missing.json")]
        public void KeyWithoutAGameOfTheListGivesTheDefaults(string gameKey, string args)
        {
            var config = Wait(Provider("/g " + gameKey + args).GetAsync());

            Assert.False(config.IsGameInstaller);
            Assert.Equal("", config.GameName);
            Assert.Null(config.GameLogoUrl);
            Assert.EndsWith("Resources/main.png", config.GameCoverUrl);
            Assert.Equal(Localize.It("Install.DefaultDescription"), config.GameDescription);
            // The defaults still build a license URL from the key itself, with region "eu" and
            // culture "en" in all three rows.
            Assert.Equal(License + "eu/en/" + gameKey + "?isEmbedded=1", config.GameLicenseUrl);
            Assert.Null(config.StartPage);
        }

        [Fact]
        public void RefreshBuildsAndPublishesTheConfigurationAgain()
        {
            var provider = Provider("/g tanks-eu");
            var first = Wait(provider.GetAsync());

            var second = Wait(provider.RefreshAsync());

            // Refresh builds a new object, and GetAsync then returns that newest one.
            Assert.NotSame(first, second);
            Assert.Same(second, Wait(provider.GetAsync()));
            Assert.Equal(new[] { first, second }, _published);
        }
    }
}
