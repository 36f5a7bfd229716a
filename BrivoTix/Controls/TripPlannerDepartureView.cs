/*
 * Lays out a departure as a four-column Grid of icon, line code, destination and time. Only the
 * destination column is star-sized, so it takes the leftover width and wraps, while the other
 * columns size to their content. Every value comes from bindings to property names on the
 * BindingContext, and the line code's background and text colours pass through HexColorConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// One row of a station's next departures: transport icon, the line's code in its own
    /// colours (hex strings such as "#FF0000"), destination, operator and departure time. The
    /// BindingContext is the departure.
    /// </summary>
    public class TripPlannerDepartureView : ContentView
    {
        public TripPlannerDepartureView()
        {
            var icon = new NoAutomationImage { WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "IconName");

            var code = new SmallTitleLabel { Padding = new Thickness(6, 2), VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            code.SetBinding(Label.TextProperty, "PublicCode");
            // The background is set on the code label only, so the colour fills just the code's
            // padded box and not the row.
            code.SetBinding(BackgroundColorProperty, new Binding("PublicCodeBackColour", converter: new HexColorConverter()));
            code.SetBinding(Label.TextColorProperty, new Binding("PublicCodeTextColour", converter: new HexColorConverter()));

            var destination = new ContentLabel { FontSize = 14, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.WordWrap };
            // FormattedText takes the place of Text, so the bold destination and the smaller grey
            // operator name share one wrapping label.
            destination.FormattedText = new FormattedString();
            var front = new Span { FontAttributes = FontAttributes.Bold };
            front.SetBinding(Span.TextProperty, "FrontText");
            var contractor = new Span { TextColor = AlrevelColors.alrevel_mellomGra, FontSize = 12 };
            contractor.SetBinding(Span.TextProperty, "ContractorName");
            destination.FormattedText.Spans.Add(front);
            destination.FormattedText.Spans.Add(contractor);

            var time = new SmallTitleLabel { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
            time.SetBinding(Label.TextProperty, "DepartureTime");

            var grid = new Grid
            {
                Padding = new Thickness(16, 10),
                ColumnSpacing = 8,
                BackgroundColor = AlrevelColors.alrevel_white,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(icon, 0, 0);
            grid.Children.Add(code, 1, 0);
            grid.Children.Add(destination, 2, 0);
            grid.Children.Add(time, 3, 0);
            Content = grid;
        }

        private class HexColorConverter : IValueConverter
        {
            /// <summary>
            /// Strings of two or more characters go to Color.FromHex; null, a non-string, an empty
            /// string or a single character give Color.Default, so the platform's default colour
            /// applies.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                value is string hex && hex.Length > 1 ? Color.FromHex(hex) : Color.Default;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }
}
