using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// Red border for a field that is missing (true), white otherwise.
    /// </summary>
    public class BorderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_white;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A chosen airport's name in black; grey while none is chosen.
    /// </summary>
    public class SelectedAirportTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as string).IsPresent() ? AlrevelColors.alrevel_black : AlrevelColors.alrevel_mellomGra;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A flight time that a new time replaces (true) is struck through.
    /// </summary>
    public class FlightTimeTextDecorationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? TextDecorations.Strikethrough : TextDecorations.None;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A flight time that a new time replaces (true) is grey, otherwise black.
    /// </summary>
    public class FlightTimeTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? AlrevelColors.alrevel_mellomGra : AlrevelColors.alrevel_black;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
