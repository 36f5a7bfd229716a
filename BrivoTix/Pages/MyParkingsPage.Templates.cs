/*
 * Builds in code the expanded details of one parking booking: a two-column grid of captions and
 * bound values, a list of extras, the price, and three action buttons, with the booking as the
 * grid's binding context. The heights of the extras row and the button rows are bound, so the
 * booking's own values size them. The buttons take their commands from the page's BindingContext
 * through root and pass the booking itself as the command parameter.
 */
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    /// <summary>
    /// The other half of the decompiled booking card (MyParkingsPage.BookingCard.cs): the page
    /// field the XAML would name, the loader's parents and root, and the card's expanded content
    /// (BookingDetailsTemplate), which is the booking-details Grid of MyParkingsPage.xaml built in
    /// code; its buttons bind to the page's BindingContext, as the XAML did through x:Reference
    /// myParkingsPage.
    /// </summary>
    public partial class MyParkingsPage : BaseContentPage
    {
        private BaseContentPage myParkingsPage;

        private sealed partial class BookingItemTemplate
        {
            internal object[] parentValues;
            internal Page root;
        }

        /// <summary>
        /// root must be set before LoadDataTemplate runs, since each button's command binding
        /// captures it as source when the button is built.
        /// </summary>
        private sealed class BookingDetailsTemplate
        {
            internal object[] parentValues;
            internal Page root;

            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 10,
                    RowSpacing = 0,
                    BackgroundColor = AlrevelColors.alrevel_white,
                    Padding = new Thickness(15, 10, 15, 20)
                };
                AutomationProperties.SetIsInAccessibleTree(grid, true);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Rows 0 to 6 hold the seven fixed fields; row 3 is 40 high to fit its top margin
                // of 10. Row 7 holds the extras at a bound height. Rows 8 to 11 hold the card, the
                // paid separator, the price and the button separator. Rows 12 to 14 hold the three
                // buttons at bound heights, fifteen rows in all, which the canceled overlay spans.
                foreach (var height in new double[] { 30, 30, 30, 40, 30, 30, 30 })
                    grid.RowDefinitions.Add(new RowDefinition { Height = height });
                grid.RowDefinitions.Add(BoundRow("ExtrasHeight"));
                foreach (var height in new double[] { 30, 20, 40, 1 })
                    grid.RowDefinitions.Add(new RowDefinition { Height = height });
                // Both change buttons share ChangeBookingRowHeight, so their rows are sized
                // together, matching their shared CanChangeBooking visibility.
                grid.RowDefinitions.Add(BoundRow("ChangeBookingRowHeight"));
                grid.RowDefinitions.Add(BoundRow("ChangeBookingRowHeight"));
                grid.RowDefinitions.Add(BoundRow("CancelBookingRowHeight"));

                AddField(grid, 0, "ProfilePage.Reference", "Reference");
                AddField(grid, 1, "General.FromColumn", "FormattedFrom");
                AddField(grid, 2, "General.ToColumn", "FormattedTo");
                AddField(grid, 3, "ProfilePage.FullName", "FullName", new Thickness(0, 10, 0, 0));
                AddField(grid, 4, "ProfilePage.Email", "Email");
                AddField(grid, 5, "ProfilePage.Phone", "MobilePhone");
                AddField(grid, 6, "ProfilePage.VehicleRegNr", "VehicleRegistrationNumber");

                // notnull is looked up in the application resources each time a card is built, so
                // it must be registered there first, or the indexer throws.
                var notNull = (IValueConverter)Application.Current.Resources["notnull"];
                var extrasLabel = new LabelBold { MinimumHeightRequest = 30, Text = Translate("ProfilePage.Extras") };
                // The caption and the list share row 7 and go through the same converter on
                // Extras, so they show or hide together.
                Grid.SetRow(extrasLabel, 7);
                extrasLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Extras", converter: notNull));
                grid.Children.Add(extrasLabel);

                var extrasLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 10) };
                Grid.SetRow(extrasLayout, 7);
                Grid.SetColumn(extrasLayout, 1);
                extrasLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Extras");
                extrasLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Extras", converter: notNull));
                // Each item of Extras binds Offer.Name and FormattedAmount; an item lacking either
                // path leaves that label empty.
                BindableLayout.SetItemTemplate(extrasLayout, new DataTemplate(() =>
                {
                    var offerLabel = new LabelBold
                    {
                        HorizontalTextAlignment = TextAlignment.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    offerLabel.SetBinding(Label.TextProperty, "Offer.Name");
                    var amountLabel = new ContentLabel { LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Center };
                    amountLabel.SetBinding(Label.TextProperty, "FormattedAmount");
                    return new StackLayout
                    {
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10,
                        Children = { offerLabel, amountLabel }
                    };
                }));
                grid.Children.Add(extrasLayout);

                AddField(grid, 8, "ProfilePage.UsedCreditCard", "MaskedPan");

                // The separator sits at the bottom of its 20-unit row, so the gap falls above the
                // line.
                var paidSeparator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = AlrevelColors.alrevel_lyseGra,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(paidSeparator, 9);
                Grid.SetColumnSpan(paidSeparator, 2);
                grid.Children.Add(paidSeparator);

                var paidLabel = new LabelBold { Text = Translate("ProfilePage.Paid"), VerticalTextAlignment = TextAlignment.Center };
                Grid.SetRow(paidLabel, 10);
                grid.Children.Add(paidLabel);

                var priceLabel = new LabelBold { HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center };
                Grid.SetRow(priceLabel, 10);
                Grid.SetColumn(priceLabel, 1);
                priceLabel.SetBinding(Label.TextProperty, "PriceFormatted");
                grid.Children.Add(priceLabel);

                // With no height request, this separator fills its 1-unit row and draws the line
                // above the buttons.
                var buttonSeparator = new BoxView { BackgroundColor = AlrevelColors.alrevel_lyseGra };
                Grid.SetRow(buttonSeparator, 11);
                Grid.SetColumnSpan(buttonSeparator, 2);
                grid.Children.Add(buttonSeparator);

                // Change info and change share the CanChangeBooking flag; cancel uses its own flag
                // and a transparent style.
                grid.Children.Add(CreateBookingButton(new StandardButton(), 12, "ProfilePage.MyParking.ChangeInfo", "ChangeParkingInfoCommand", "CanChangeBooking"));
                grid.Children.Add(CreateBookingButton(new StandardButton(), 13, "ProfilePage.MyParking.Change", "ChangeParkingCommand", "CanChangeBooking"));
                grid.Children.Add(CreateBookingButton(new TransparentButton(), 14, "ProfilePage.MyParking.CancelBooking", "DeleteParkingCommand", "CanCancelBooking"));

                // The overlay covers all fifteen rows and both columns. Its side margin of -20
                // reaches 5 units past the grid's 15-unit padding, so a canceled booking is washed
                // out edge to edge.
                var canceledOverlay = new BoxView { Margin = new Thickness(-20, 0), Color = Color.White, Opacity = 0.65 };
                Grid.SetRowSpan(canceledOverlay, 15);
                Grid.SetColumnSpan(canceledOverlay, 2);
                canceledOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsCanceled");
                grid.Children.Add(canceledOverlay);

                return grid;
            }

            /// <summary>
            /// The row's height follows the named booking property, so the booking, not the
            /// template, decides how much space that row takes.
            /// </summary>
            private static RowDefinition BoundRow(string path)
            {
                var row = new RowDefinition();
                row.SetBinding(RowDefinition.HeightProperty, path);
                return row;
            }

            /// <summary>
            /// A bold caption in the first column and the bound value beside it.
            /// </summary>
            private static void AddField(Grid grid, int row, string captionKey, string path, Thickness margin = default)
            {
                // The caption and the value get the same margin, so row 3's top margin of 10 moves
                // both down together and keeps them aligned.
                var caption = new LabelBold { Text = Translate(captionKey), Margin = margin };
                Grid.SetRow(caption, row);
                grid.Children.Add(caption);

                var value = new ContentLabel { Margin = margin };
                Grid.SetRow(value, row);
                Grid.SetColumn(value, 1);
                // Only the value is bound, relative to the booking; the caption's text is fixed
                // when the card is built.
                value.SetBinding(Label.TextProperty, path);
                grid.Children.Add(value);
            }

            /// <summary>
            /// A full-width button that runs the page model's command with the booking.
            /// </summary>
            private Button CreateBookingButton(Button button, int row, string textKey, string commandPath, string visiblePath)
            {
                Grid.SetRow(button, row);
                Grid.SetColumnSpan(button, 2);
                button.Padding = new Thickness(50, 8);
                button.HorizontalOptions = LayoutOptions.FillAndExpand;
                button.Margin = new Thickness(0, 10);
                button.Text = Translate(textKey);
                AutomationProperties.SetIsInAccessibleTree(button, true);
                // The command path starts at the page's BindingContext, reached through root,
                // because the card's own context is the booking. The parameter "." hands over that
                // booking, so one page-model command serves every card.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + commandPath, source: root));
                button.SetBinding(Button.CommandParameterProperty, ".");
                // A hidden button frees its space only when the booking's bound height for that
                // row is also zero.
                button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return button;
            }
        }
    }
}
