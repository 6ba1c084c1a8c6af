/*
 * One-way WPF binding converter that maps a bool to one of two configurable objects. True gives
 * TrueValue, while false, null or any non-bool input gives FalseValue. ConvertBack returns
 * Binding.DoNothing, so a two-way binding never writes back to its source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lansato.Launcher.Installer.Converters
{
    public class BooleanValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                return FalseValue;
            }

            if(!(bool)value)
            {
                return FalseValue;
            }

            return TrueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
