using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// The opposite of a bool, both ways; any other value counts as true when it is not null.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value == null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);
    }
}
