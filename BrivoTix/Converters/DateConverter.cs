/*
 * Turns a DateTime into text through the GetFormattedShortDate extension; any other value, null
 * included, passes through unchanged, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// A date and time as digits, e.g. "14.12.2026 10:30".
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime date ? date.GetFormattedShortDate() : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
