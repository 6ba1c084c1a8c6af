// Stand-in for WPFLocalizeExtension's provider interface: gives the text of a key in a culture.
using System.Globalization;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    public interface ILocalizationProvider
    {
        object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture);
    }
}
