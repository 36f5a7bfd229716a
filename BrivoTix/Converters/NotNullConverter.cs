using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// True when there is a value: not null, and for a string, not empty or blank.
    /// </summary>
    public class NotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is string s ? s.IsPresent() : value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
