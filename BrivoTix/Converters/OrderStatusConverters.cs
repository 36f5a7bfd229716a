using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// The state of a web-shop order, read from its status (open, collected, cancelled, deleted).
    /// </summary>
    static class OrderStatus
    {
        public static string Of(object status)
        {
            var name = status?.ToString().ToLowerInvariant();
            return name == "canceled" ? "cancelled" : name;
        }
    }

    /// <summary>
    /// The order's status as the list shows it.
    /// </summary>
    public class OrderStatusTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (OrderStatus.Of(value))
            {
                case "open": return this.GetText("WebOrderPage.StatusOpen");
                case "collected": return this.GetText("WebOrderPage.StatusCollected");
                case "cancelled": return this.GetText("WebOrderPage.StatusCancelled");
                case "deleted": return this.GetText("WebOrderPage.StatusDeleted");
                default: return value?.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The colour of the dot beside the status: yellow while open, green once collected, red when
    /// cancelled or deleted.
    /// </summary>
    public class OrderStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (OrderStatus.Of(value))
            {
                case "open": return AlrevelColors.alrevel_varselGul;
                case "collected": return AlrevelColors.active;
                case "cancelled":
                case "deleted": return AlrevelColors.alrevel_varselRod;
                default: return AlrevelColors.alrevel_mellomGra;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
