/*
 * Extracts the launcher archive from the built site into a temp folder and launches the runner it
 * contains through the launch service. The runner writes its arguments to a file, which the test
 * compares with the arguments expected from the installation config, the game folder and the
 * current culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Tests.Hosting;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public sealed class LaunchApplicationServiceTests : IDisposable
    {
        private readonly string _folder = TestSite.NewTempFolder();

        public void Dispose()
        {
            // The culture is static, so it is reset for later tests.
            LocalizationHelper.CurrentCulture = null;
            Directory.Delete(_folder, true);
        }

        [Theory]
        [InlineData(false, " ", null, "/e|live|/l|ru-RU")]
        [InlineData(true, "t 1", "say \"hi\"", "/e|live|/t|t 1|/f|say \"hi\"|/l|ru-RU|/g|tanks-eu|/i|/opt/Games/Tanks Online")]
        public void LaunchStartsTheInstalledRunnerWithTheArgumentsOfTheConfig(bool isGame, string trackingId, string startPage, string expected)
        {
            // The runner stand-in, as the built binaries archive holds it, writes its arguments to args.txt beside itself.
            ZipFile.ExtractToDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site", "launcher", "ru", "1.0.0", "binaries.zip"), _folder);
            var argsFile = Path.Combine(_folder, "args.txt");
            LocalizationHelper.CurrentCulture = new CultureInfo("ru-RU");
            var config = new InstallationConfig { IsGameInstaller = isGame, GameKey = "tanks-eu", TrackingId = trackingId, StartPage = startPage };

            InstallerContainer.Build().Resolve<ILaunchApplicationService>()
                .Launch(new LauncherRegistrationData { InstallationPath = _folder }, "/opt/Games/Tanks Online", config);

            // The runner starts asynchronously and the file may exist before it is written, so the
            // wait is for a non-empty file.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(argsFile) && new FileInfo(argsFile).Length > 0, TimeSpan.FromSeconds(20)));
            Assert.Equal(expected.Split('|'), File.ReadAllLines(argsFile));
        }
    }
}
