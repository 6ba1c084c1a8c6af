/*
 * Field initializers capture the default provider and the thread UI culture when a test instance
 * is constructed, and Dispose runs after that test. Dispose restores both captured values and sets
 * the helper culture and the process default UI culture to null instead of to captured values.
 */
using System;
using System.Globalization;
using System.Threading;
using Lansato.Launcher.Shared.Localization.Helpers;
using WPFLocalizeExtension.Engine;

namespace Lansato.Launcher.Tests.Shared
{
    /// <summary>
    /// Puts back the default localization provider and the cultures that a test changes.
    /// </summary>
    public abstract class RestoresLocalization : IDisposable
    {
        private readonly WPFLocalizeExtension.Providers.ILocalizationProvider _provider = LocalizeDictionary.GetDefaultProvider(null);
        private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

        public void Dispose()
        {
            LocalizeDictionary.SetDefaultProvider(null, _provider);
            LocalizationHelper.CurrentCulture = null;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
            CultureInfo.DefaultThreadCurrentUICulture = null;
        }
    }
}
