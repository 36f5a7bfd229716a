/*
 * Builds the parking bookings page in code: a pull-to-refresh bookings list bound to the view
 * model, an empty-state message, and a footer form for finding a booking.
 */
namespace BrivoTix.Pages
{
    using BrivoTix.Controls;
    using BrivoTix.Converters;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyParkingsPage : BaseContentPage
    {
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static IValueConverter AppConverter(string key)
        {
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Row 0 is one unit high and holds a transparent box whose accessible name announces the
        /// bookings count. Row 1 holds the list.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("myParkingsPage", this);
            if (StyleId == null)
            {
                StyleId = "myParkingsPage";
            }
            myParkingsPage = this;

            var borderColorConverter = new BorderColorConverter();
            Resources = new ResourceDictionary();
            Resources.Add("BorderColorConverter", borderColorConverter);

            SetValue(ShowBackButtonProperty, true);
            this.SetBinding(ErrorTextProperty, "ErrorMessage");
            NavigationTitle = Translate("ProfilePage.MyParking");
            Padding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, -20, 0, 0)
                : new Thickness(0);

            var layoutGrid = new Grid { RowSpacing = 0 };
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var countAnnouncer = new BoxView { Color = Color.Transparent };
            countAnnouncer.SetBinding(IsVisibleProperty, "ParkingBookingsListCountVisible");
            AutomationProperties.SetIsInAccessibleTree(countAnnouncer, true);
            countAnnouncer.SetBinding(AutomationProperties.NameProperty, "ParkingBookingsListCount");
            layoutGrid.Children.Add(countAnnouncer);

            var refreshView = new RefreshView { RefreshColor = AlrevelColors.alrevel_mellomGra };
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            AutomationProperties.SetIsInAccessibleTree(refreshView, false);
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");

            var bookingsView = new CollectionView();
            AutomationProperties.SetIsInAccessibleTree(bookingsView, false);
            bookingsView.SetBinding(ItemsView.ItemsSourceProperty, "ParkingBookingsList");

            var emptyView = new StackLayout { Padding = new Thickness(12, 0) };

            var emptyHeaderStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0
            };

            var emptyHeaderLabel = new RegularLabelBold
            {
                TextColor = AlrevelColors.alrevel_mellomGra,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            emptyHeaderLabel.SetBinding(Label.TextProperty, "EmptyMessageHeader");
            AutomationProperties.SetIsInAccessibleTree(emptyHeaderLabel, true);
            emptyHeaderStack.Children.Add(emptyHeaderLabel);

            var emptyHeaderUnderline = new BoxView { HeightRequest = 2 };
            emptyHeaderUnderline.SetBinding(IsVisibleProperty, new Binding("EmptyMessageHeader", converter: AppConverter("notnull")));
            emptyHeaderUnderline.SetBinding(BackgroundColorProperty, "EmptyMessageUnderline");
            emptyHeaderStack.Children.Add(emptyHeaderUnderline);
            emptyView.Children.Add(emptyHeaderStack);

            var emptyMessageLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = AlrevelColors.alrevel_mellomGra,
                HorizontalTextAlignment = TextAlignment.Center
            };
            emptyMessageLabel.SetBinding(Label.TextProperty, "EmptyMessage");
            AutomationProperties.SetIsInAccessibleTree(emptyMessageLabel, true);
            emptyView.Children.Add(emptyMessageLabel);
            bookingsView.EmptyView = emptyView;

            var bookingTemplate = new DataTemplate();
            var templateLoader = new BookingItemTemplate
            {
                parentValues = new object[] { bookingTemplate, bookingsView, refreshView, layoutGrid, this },
                root = this
            };
            ((IDataTemplate)bookingTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            bookingsView.ItemTemplate = bookingTemplate;

            var footer = new StackLayout { Padding = new Thickness(0, 50, 0, 30) };
            footer.SetBinding(IsVisibleProperty, new Binding("IsRefreshing", converter: AppConverter("not")));

            var missingDescLabel = new ContentLabel
            {
                Margin = new Thickness(12, 20, 12, 15),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("ProfilePage.MyParking.MissingDesc")
            };
            missingDescLabel.SetBinding(IsVisibleProperty, "ShowFindParking");
            footer.Children.Add(missingDescLabel);

            var emailEntry = new AlrevelEntry();
            emailEntry.SetBinding(IsVisibleProperty, "ShowFindParking");
            emailEntry.LabelText = Translate("ProfilePage.MyParking.Email");
            emailEntry.SetBinding(AlrevelEntry.EntryTextProperty, "UserEmail");
            emailEntry.SetBinding(AlrevelEntry.InValidInputProperty, "MissingEmail");
            footer.Children.Add(emailEntry);

            var referenceEntry = new AlrevelEntry();
            referenceEntry.SetBinding(IsVisibleProperty, "ShowFindParking");
            referenceEntry.LabelText = Translate("ProfilePage.MyParking.Reference");
            referenceEntry.SetBinding(AlrevelEntry.EntryTextProperty, "BookingReference");
            referenceEntry.SetBinding(AlrevelEntry.InValidInputProperty, "MissingReference");
            footer.Children.Add(referenceEntry);

            var airportFrame = new ContentView { Padding = new Thickness(1) };
            airportFrame.SetBinding(IsVisibleProperty, "ShowFindParking");
            airportFrame.SetBinding(BackgroundColorProperty, new Binding("MissingAirport", converter: borderColorConverter));

            var airportGrid = new Grid { BackgroundColor = Color.White };
            airportGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            airportGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 63 });
            airportGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            airportGrid.RowDefinitions.Add(new RowDefinition { Height = 35 });

            var airportLabel = new SmallLabelBold
            {
                Text = Translate("ProfilePage.MyParking.Airport"),
                Margin = new Thickness(12, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(airportLabel, false);
            airportGrid.Children.Add(airportLabel);

            var airportEntry = new PaddedEntry
            {
                IsEnabled = false,
                TextColor = AlrevelColors.alrevel_black,
                Placeholder = Translate("ProfilePage.MyParking.ChooseAirport"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.Start
            };
            airportEntry.SetBinding(Entry.TextProperty, "SelectedAirportName");
            airportEntry.SetValue(PaddedEntry.PaddingProperty, new Thickness(14, -4, 14, 0));
            Grid.SetRow(airportEntry, 1);
            airportGrid.Children.Add(airportEntry);

            var chevronImage = new NoAutomationImage
            {
                Source = "Chevron_black.png",
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 14, 0)
            };
            Grid.SetRowSpan(chevronImage, 2);
            Grid.SetColumn(chevronImage, 1);
            airportGrid.Children.Add(chevronImage);

            var airportTapArea = new BoxView { BackgroundColor = Color.Transparent };
            Grid.SetRowSpan(airportTapArea, 2);
            Grid.SetColumnSpan(airportTapArea, 2);
            AutomationProperties.SetIsInAccessibleTree(airportTapArea, true);
            airportTapArea.SetBinding(AutomationProperties.NameProperty, "SelectAirportAutomationText");
            var airportTap = new TapGestureRecognizer();
            airportTap.SetBinding(TapGestureRecognizer.CommandProperty, "AirportSelectCommand");
            airportTapArea.GestureRecognizers.Add(airportTap);
            airportGrid.Children.Add(airportTapArea);

            airportFrame.Content = airportGrid;
            footer.Children.Add(airportFrame);

            var findParkingButton = new StandardButton
            {
                Margin = new Thickness(0, 10, 0, 20),
                WidthRequest = 300
            };
            findParkingButton.SetBinding(IsVisibleProperty, "CanFindParking");
            findParkingButton.SetBinding(Button.TextProperty, "FindParkingBtnTitle");
            findParkingButton.SetBinding(Button.CommandProperty, "FindBookingCommand");
            footer.Children.Add(findParkingButton);

            bookingsView.Footer = footer;
            refreshView.Content = bookingsView;
            layoutGrid.Children.Add(refreshView);

            var iosIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(50)
            };
            Grid.SetRow(iosIndicator, 1);
            iosIndicator.SetBinding(IsVisibleProperty, "IsiOSRefreshing");
            iosIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsiOSRefreshing");
            layoutGrid.Children.Add(iosIndicator);

            Content = layoutGrid;
        }
    }
}
