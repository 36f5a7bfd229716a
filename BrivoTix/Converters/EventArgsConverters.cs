using System;
using System.Globalization;
using System.Linq;
using BrivoTix.Events;
using Xamarin.Forms;

namespace BrivoTix.Converters
{
    /// <summary>
    /// Base of the converters that turn an event's arguments into the value a command takes
    /// (used with EventToCommandBehavior).
    /// </summary>
    public abstract class EventArgsConverter<TEventArgs> : IValueConverter where TEventArgs : class
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is TEventArgs args ? Convert(args) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        protected abstract object Convert(TEventArgs args);
    }

    /// <summary>The page model reads the address and may cancel, so it gets the arguments themselves.</summary>
    public class WebNavigatingEventArgsToSelectedItemConverter : EventArgsConverter<WebNavigatingEventArgs>
    {
        protected override object Convert(WebNavigatingEventArgs args) => args;
    }

    public class WebNavigatedEventArgsToSelectedItemConverter : EventArgsConverter<WebNavigatedEventArgs>
    {
        protected override object Convert(WebNavigatedEventArgs args) => args;
    }

    public class TextChangedEventArgsToTextConverter : EventArgsConverter<TextChangedEventArgs>
    {
        protected override object Convert(TextChangedEventArgs args) => args.NewTextValue;
    }

    public class ItemTappedEventArgsToSelectedItemConverter : EventArgsConverter<ItemTappedEventArgs>
    {
        protected override object Convert(ItemTappedEventArgs args) => args.Item;
    }

    public class ItemSelectedEventArgsToSelectedItemConverter : EventArgsConverter<SelectedItemChangedEventArgs>
    {
        protected override object Convert(SelectedItemChangedEventArgs args) => args.SelectedItem;
    }

    public class SingleSelectionChangedEventArgsToSelectedItemConverter : EventArgsConverter<SelectionChangedEventArgs>
    {
        protected override object Convert(SelectionChangedEventArgs args) => args.CurrentSelection?.FirstOrDefault();
    }

    /// <summary>
    /// The value the user left the field with: a picker's date, time or item, an entry's text.
    /// </summary>
    public class UnfocusedEventArgsToSelectedItemConverter : EventArgsConverter<FocusEventArgs>
    {
        protected override object Convert(FocusEventArgs args)
        {
            switch (args.VisualElement)
            {
                case DatePicker datePicker:
                    return datePicker.Date;
                case TimePicker timePicker:
                    return timePicker.Time;
                case Picker picker:
                    return picker.SelectedItem;
                case InputView input:
                    return input.Text;
                default:
                    return args.VisualElement;
            }
        }
    }

    /// <summary>The consent whose switch or link was tapped.</summary>
    public class ConsentEventArgsToSelectedItemConverter : EventArgsConverter<ConsentEventArgs>
    {
        protected override object Convert(ConsentEventArgs args) => args.Consent;
    }
}
