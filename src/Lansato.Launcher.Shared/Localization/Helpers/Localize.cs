using System.Globalization;
using WPFLocalizeExtension.Engine;

namespace Lansato.Launcher.Shared.Localization.Helpers
{
    public static class Localize
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en");

        /// <summary>
        /// The text of the key in LocalizationHelper.CurrentCulture through the default provider, else in English,
        /// else the key itself (also when no provider is set).
        /// </summary>
        public static string It(string key)
        {
            var provider = LocalizeDictionary.GetDefaultProvider(null);
            return (provider?.GetLocalizedObject(key, null, LocalizationHelper.CurrentCulture)
                ?? provider?.GetLocalizedObject(key, null, English)) as string ?? key;
        }
    }
}
