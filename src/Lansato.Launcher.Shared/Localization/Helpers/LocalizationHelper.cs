using System;
using System.Globalization;

namespace Lansato.Launcher.Shared.Localization.Helpers
{
    public static class LocalizationHelper
    {
        private static CultureInfo _currentCulture;

        /// <summary>
        /// The culture of the texts; the UI culture until set (setting null returns to that).
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get => _currentCulture ?? CultureInfo.CurrentUICulture;
            set => _currentCulture = value;
        }

        /// <summary>
        /// A specific culture name for a neutral one ("en" gives "en-US"); the input when there is none.
        /// </summary>
        public static string ToMoreSpecific(string culture)
        {
            try
            {
                return CultureInfo.CreateSpecificCulture(culture).Name;
            }
            catch (Exception)
            {
                return culture;
            }
        }
    }
}
