/*
 * Gives ItemsStack the view built for each item. Its labels bind to Quantity, ProductName and
 * Price, so every item must expose those names. Each item view stacks a separator line above a
 * three-column row.
 */
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.Views
{
    /// <summary>
    /// The lines of a web-shop order: quantity, product name and price, one row each, under a
    /// thin separator.
    /// </summary>
    public class WebOrdersListView : ItemsStack
    {
        public WebOrdersListView()
        {
            // Spacing is zero, so consecutive rows touch and only the separators divide them.
            Spacing = 0;
        }

        protected override View CreateItemView()
        {
            var quantity = new ContentLabel { WidthRequest = 30 };
            // Quantity 2 shows as "2 x". The fixed width keeps the names lined up whatever the
            // quantity's digits.
            quantity.SetBinding(Label.TextProperty, new Binding("Quantity", stringFormat: "{0} x"));
            var name = new ContentLabel();
            name.SetBinding(Label.TextProperty, "ProductName");
            var price = new ContentLabel { HorizontalTextAlignment = TextAlignment.End };
            // The price always shows two decimals, e.g. 12.5 shows as 12.50.
            price.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "{0:0.00}"));

            // The star column takes the remaining width between the two auto columns, which pushes
            // the end-aligned price to the right edge.
            var row = new Grid
            {
                Padding = new Thickness(0, 10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            row.Children.Add(quantity, 0, 0);
            row.Children.Add(name, 1, 0);
            row.Children.Add(price, 2, 0);
            // The separator comes before the row, so the first line of the order also has a line
            // above it.
            return new StackLayout { Spacing = 0, Children = { new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra }, row } };
        }
    }
}
