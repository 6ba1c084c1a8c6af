/*
 * Tests the shared localization layer in two parts. One is Localize.It against resources loaded
 * from the test assembly. The other is LocalizationService choosing a culture from a region code
 * or an explicit culture name. Both tests change process-wide localization state, which the
 * RestoresLocalization base puts back.
 */
using System;
using System.Globalization;
using System.Threading;
using Lansato.Launcher.Shared.Localization;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Localization.Services;
using WPFLocalizeExtension.Engine;
using Xunit;

namespace Lansato.Launcher.Tests.Shared
{
    public sealed class LocalizationTests : RestoresLocalization
    {
        [Fact]
        public void LocalizeFallsBackToEnglishThenToTheKey()
        {
            var provider = new ResourceLocalizationProvider();
            provider.LoadFromApplicationResources(typeof(LocalizationTests).Assembly);
            LocalizeDictionary.SetDefaultProvider(null, provider);
            // With ru-RU current, lookups expect Russian text, then English for a key without
            // Russian, then the key itself when no language has it.
            LocalizationHelper.CurrentCulture = new CultureInfo("ru-RU");

            Assert.Equal("Привет", Localize.It("Greeting"));
            Assert.Equal("English only", Localize.It("OnlyEn"));
            Assert.Equal("Absent", Localize.It("Absent"));

            // With no provider at all, the key is returned unchanged.
            LocalizeDictionary.SetDefaultProvider(null, null);
            Assert.Equal("Greeting", Localize.It("Greeting"));
        }

        [Theory]
        [InlineData("eu", null, "en-US")]
        [InlineData("ru", "", "ru-RU")]
        [InlineData("la", null, "pt-BR")]
        [InlineData("eu", "ru", "ru-RU")]
        public void LanguageIsTheGivenCultureElseTheRegions(string region, string cultureName, string expected)
        {
            // The cases show that an empty culture name is treated like null, and that a non-empty
            // one wins over the region.
            new LocalizationService().UpdateLanguageByRegion(region, cultureName);

            Assert.Equal(expected, LocalizationHelper.CurrentCulture.Name);
            Assert.Equal(expected, Thread.CurrentThread.CurrentUICulture.Name);
        }
    }
}
