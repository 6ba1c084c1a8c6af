/*
 * Resolves InstallerConfiguration from a container built with the given arguments and checks where
 * each value comes from: the command line, a /f installer file name, a /c JSON blob, or the
 * configuration file embedded in the installer for anything not given.
 */
using System;
using Lansato.Launcher.Installer.Services;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public class InstallerConfigurationTests
    {
        /// <summary>
        /// Root that the embedded configuration's URLs are expected to start with.
        /// </summary>
        private const string Host = "http://127.0.0.1:8642/";

        private static InstallerConfiguration Build(string args) =>
            InstallerContainer.Build(args.Split(' ')).Resolve<InstallerConfiguration>();

        [Fact]
        public void CommandLineComesFirstThenTheEmbeddedFile()
        {
            // "tcpPort 9001" is a name followed by its value, while "/s" stands alone and turns on
            // silent mode.
            var config = Build("tcpPort 9001 /g tanks-eu /t trk /o site /i http://127.0.0.1/p /l ru /s");

            Assert.Equal(9001, config.TcpPort);
            // The games URL and the environment are not on the command line, so they come from the
            // embedded file.
            Assert.Equal(Host + "games.json", config.GamesConfigUrl);
            Assert.Equal("live", config.DefaultEnvironment);
            Assert.Equal("tanks-eu", config.GameKey);
            Assert.Equal("trk", config.TrackingId);
            Assert.Equal("site", config.Origin);
            Assert.Equal("http://127.0.0.1/p", config.StartPage);
            Assert.Equal("ru", config.CultureName);
            Assert.Equal("eu", config.Region);
            Assert.Equal(Host + "launcher/eu", config.LauncherHostingRoot);
            Assert.Equal(Host + "license/eu/ru", config.LicenseUrl);
            Assert.True(config.IsSilentMode);
        }

        /// <summary>
        /// Rows traced: tanks-br is hosted from "eu" but licensed as "br/pt"; an unknown "xx" falls
        /// back to "ru" hosting; an installer file name overrides /g and /t, lower-cased, and with
        /// no suffix gives an empty tracking id; /c overrides /g, /t and the culture unless its
        /// values are empty; malformed /c JSON is ignored.
        /// </summary>
        [Theory]
        [InlineData("/g tanks-br", "tanks-br", null, "eu", "br/pt")]
        [InlineData("/g tanks-xx /l en-GB", "tanks-xx", null, "ru", "ru/en")]
        [InlineData(@"/f C:\Down-loads\Tanks-EU-Setup.X1.exe /g puzzle-ru /t t1", "tanks-eu", "x1", "eu", "eu/en")]
        [InlineData("/f tanks-ru-Setup.exe", "tanks-ru", "", "ru", "ru/ru")]
        [InlineData("/g tanks-ru /t t1 /c {\"gameKey\":\"tanks-la\",\"trk\":\"c1\",\"culture\":\"es\"}", "tanks-la", "c1", "eu", "la/es")]
        [InlineData("/g tanks-eu /t t1 /c {\"gameKey\":\"\",\"trk\":\"\",\"culture\":\"pt\"}", "tanks-eu", "t1", "eu", "eu/pt")]
        [InlineData("/g tanks-eu /t t1 /c {bad", "tanks-eu", "t1", "eu", "eu/en")]
        public void GameRegionAndLanguageComeFromTheirSources(string args, string gameKey, string trackingId, string hostingRegion, string license)
        {
            var config = Build(args);

            Assert.Equal(gameKey, config.GameKey);
            Assert.Equal(trackingId, config.TrackingId);
            Assert.Equal(Host + "launcher/" + hostingRegion, config.LauncherHostingRoot);
            Assert.Equal(Host + "license/" + license, config.LicenseUrl);
        }

        [Fact]
        public void CommandLineWithoutANumericTcpPortThrows()
        {
            // ToString includes inner exceptions, so the message is found even if the error is
            // wrapped.
            var error = Assert.ThrowsAny<Exception>(() => Build("tcpPort 80a"));

            Assert.Contains("Please specify tcpPort", error.ToString());
        }
    }
}
