using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// True when a list has at least one item; false for an empty list or null.
    /// </summary>
    public class AnyInListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is IEnumerable items && items.GetEnumerator().MoveNext();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
