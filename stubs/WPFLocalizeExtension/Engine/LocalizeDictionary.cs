// Stand-in for WPFLocalizeExtension's LocalizeDictionary: keeps the default localization provider.
using System.Windows;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Engine
{
    public static class LocalizeDictionary
    {
        private static ILocalizationProvider _defaultProvider;

        public static ILocalizationProvider GetDefaultProvider(DependencyObject obj) => _defaultProvider;

        public static void SetDefaultProvider(DependencyObject obj, ILocalizationProvider value) => _defaultProvider = value;
    }
}
