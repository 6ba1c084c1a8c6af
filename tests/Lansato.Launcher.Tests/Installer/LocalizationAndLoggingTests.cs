/*
 * Checks two services built by InstallerContainer. The first test shows that the localization
 * service picks the language from the region unless a culture name is given. The second shows that
 * a trace line from a class logger lands in the file named by the logger configuration. Each test
 * builds its own container. The localization test also swaps the default WPFLocalizeExtension
 * provider, and the RestoresLocalization base puts it back on dispose.
 */
using System;
using System.IO;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Shared.Localization;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Localization.Interfaces;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Tests.Shared;
using WPFLocalizeExtension.Engine;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public sealed class LocalizationAndLoggingTests : RestoresLocalization
    {
        [Theory]
        [InlineData("ru", null, "Lansato устанавливает и обновляет ваши игры.")]
        [InlineData("ru", "en", "Lansato installs and updates your games.")]
        public void LocalizeAnswersInTheLanguageOfTheRegionOrCulture(string region, string cultureName, string expected)
        {
            var provider = new ResourceLocalizationProvider();
            provider.LoadFromApplicationResources(typeof(InstallerConfiguration).Assembly);
            // The provider is installed before the language changes, so Localize.It reads the
            // resources loaded from the InstallerConfiguration assembly.
            LocalizeDictionary.SetDefaultProvider(null, provider);

            InstallerContainer.Build().Resolve<ILocalizationService>().UpdateLanguageByRegion(region, cultureName);

            Assert.Equal(expected, Localize.It("Install.DefaultDescription"));
        }

        [Fact]
        public void LoggerWritesToTheLogPath()
        {
            var container = InstallerContainer.Build();
            // A fresh GUID makes the line unique, so finding it proves this call wrote it rather
            // than an earlier run.
            var line = Guid.NewGuid().ToString();

            container.Resolve<ILoggerFactory>().GetCurrentClassLogger<LocalizationAndLoggingTests>().Trace(line);

            var path = container.Resolve<ILoggerConfigurationProvider>().LogPath;
            // FileShare.ReadWrite keeps the open from failing if the logger still holds the file
            // for writing.
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains(line, reader.ReadToEnd());
        }
    }
}
