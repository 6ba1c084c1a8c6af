/*
 * Picks the application language and applies it process-wide through LocalizationHelper and the
 * thread UI culture settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Localization.Interfaces;

namespace Lansato.Launcher.Shared.Localization.Services
{
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Lookup keys are case-sensitive: "EU" finds no entry and falls back to "ru".
        /// </summary>
        private static readonly Dictionary<string, string> RegionLanguages =
            new Dictionary<string, string> { { "ru", "ru" }, { "eu", "en" }, { "br", "pt" }, { "la", "pt" } };

        /// <summary>
        /// The language is cultureName where given, else the region's (ru for an unknown region); it becomes
        /// LocalizationHelper.CurrentCulture and the UI culture.
        /// </summary>
        public void UpdateLanguageByRegion(string region, string cultureName)
        {
            // A whitespace-only cultureName counts as absent. A null region is looked up as an
            // empty string, which matches no key.
            var language = !string.IsNullOrWhiteSpace(cultureName) ? cultureName
                : RegionLanguages.TryGetValue(region ?? "", out var regionLanguage) ? regionLanguage : "ru";
            // An invalid name passes through ToMoreSpecific unchanged and reaches this constructor
            // as is.
            var culture = new CultureInfo(LocalizationHelper.ToMoreSpecific(language));
            LocalizationHelper.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // This covers threads that have not set their own UI culture, including ones started
            // later; the line before covers only the calling thread.
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
