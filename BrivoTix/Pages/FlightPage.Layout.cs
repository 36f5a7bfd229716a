/*
 * Builds the flight page's view tree in code: a header with close button, travel card and notice,
 * a pull-to-refresh tile list whose selector picks per-tile templates, and a footer with share and
 * delete. Bindings name FlightPageModel members, and IsBusy switches between the list and a
 * spinner.
 */
using BrivoTix.Behaviors;
using BrivoTix.Constants;
using BrivoTix.Controls;
using BrivoTix.Converters;
using BrivoTix.DataTemplateSelectors;
using BrivoTix.PageModels;
using BrivoTix.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {
        public FlightPage()
        {
            InitializeComponent();

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = AlrevelColors.alrevel_lysereGra;

            SetBinding(ErrorTextProperty, new Binding(nameof(FlightPageModel.ErrorMessage)));
            SetBinding(CloseCommandProperty, new Binding(nameof(FlightPageModel.MoveBack)));
            ShowNavBar = false;
        }

        /// <summary>
        /// Row 0 holds the header; row 1 stacks the list and spinner, which IsBusy shows
        /// alternately.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            var itemSelectedConverter = new ItemSelectedEventArgsToSelectedItemConverter();
            resources.Add("ItemSelectedConverter", itemSelectedConverter);

            var securityTemplate = new DataTemplate(LoadSecurityTemplate);
            resources.Add("SecurityTemplate", securityTemplate);
            var untilDepartureTemplate = new DataTemplate(LoadUntilDepartureTemplate);
            resources.Add("UntilDepartureTemplate", untilDepartureTemplate);
            var untilArrivalTemplate = new DataTemplate(LoadUntilArrivalTemplate);
            resources.Add("UntilArrivalTemplate", untilArrivalTemplate);
            var checkInTemplate = new DataTemplate(LoadCheckInTemplate);
            resources.Add("CheckInTemplate", checkInTemplate);
            var baggageBeltTemplate = new DataTemplate(LoadBaggageBeltTemplate);
            resources.Add("BaggageBeltTemplate", baggageBeltTemplate);
            var flightImageTemplate = new DataTemplate(LoadFlightImageTemplate);
            resources.Add("FlightImageTemplate", flightImageTemplate);

            var flightTileDataTemplateSelector = new FlightTileDataTemplateSelector
            {
                SecurityTemplate = securityTemplate,
                UntilDepartureTemplate = untilDepartureTemplate,
                UntilArrivalTemplate = untilArrivalTemplate,
                CheckInTemplate = checkInTemplate,
                BaggageBeltTemplate = baggageBeltTemplate,
                FlightImageTemplate = flightImageTemplate
            };
            resources.Add("flightTileDataTemplateSelector", flightTileDataTemplateSelector);

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 10)
            };

            var closeButton = new CircleLayout();
            AutomationProperties.SetIsInAccessibleTree(closeButton, true);
            AutomationProperties.SetName(closeButton, Translate("General.Close"));
            closeButton.BackgroundColor = AlrevelColors.hitbox;
            closeButton.SetValue(CircleLayout.BackgroundColorPressedProperty, AlrevelColors.alrevel_mellomGra);
            closeButton.Radius = 22;
            closeButton.VerticalOptions = LayoutOptions.Start;
            closeButton.HorizontalOptions = LayoutOptions.Start;

            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FlightPageModel.MoveBack));
            closeButton.GestureRecognizers.Add(closeTap);

            var backImage = new ExtImage
            {
                Source = "tilbake.png"
            };
            backImage.SetValue(ExtImage.ColorProperty, AlrevelColors.alrevel_black);
            backImage.Margin = new Thickness(1, 1, 0, 0);
            backImage.HeightRequest = 20;
            closeButton.Children.Add(backImage);
            header.Children.Add(closeButton);

            var travelCard = new TravelCard();
            travelCard.SetBinding(BindingContextProperty, nameof(FlightPageModel.Card));
            travelCard.Margin = new Thickness(0, 0, 0, 10);
            travelCard.SetValue(TravelCard.ElevationProperty, 0f);
            travelCard.SetValue(TravelCard.ReadMoreColumnProperty, 0d);
            travelCard.SetValue(TravelCard.CardMarginProperty, new Thickness(0, 0, 0, 0));
            header.Children.Add(travelCard);

            var noCheckinGateLabel = new ContentLabel
            {
                Margin = new Thickness(15, 0, 15, 0),
                Text = Translate("FlightPage.NoCheckinGateInternational")
            };
            Grid.SetRow(noCheckinGateLabel, 1);
            noCheckinGateLabel.SetBinding(IsVisibleProperty, "Status.ShouldShowCheckinGateNotAvailableForInternationalStatus");
            noCheckinGateLabel.SetBinding(AutomationProperties.IsInAccessibleTreeProperty, "Status.ShouldShowCheckinGateNotAvailableForInternationalStatus");
            noCheckinGateLabel.HorizontalTextAlignment = TextAlignment.Center;
            noCheckinGateLabel.VerticalTextAlignment = TextAlignment.Center;
            noCheckinGateLabel.HeightRequest = 50;
            header.Children.Add(noCheckinGateLabel);
            mainGrid.Children.Add(header);

            var flightTileList = new ListView();
            Grid.SetRow(flightTileList, 1);
            flightTileList.SetBinding(ListView.ItemsSourceProperty, nameof(FlightPageModel.FlightTileList));
            flightTileList.ItemTemplate = flightTileDataTemplateSelector;
            flightTileList.ItemSelected += OnItemTapped;
            flightTileList.HasUnevenRows = true;
            flightTileList.BackgroundColor = AlrevelColors.alrevel_lysereGra;
            flightTileList.SeparatorColor = AlrevelColors.alrevel_lyseGra;
            flightTileList.IsPullToRefreshEnabled = true;
            flightTileList.SetBinding(ListView.IsRefreshingProperty, nameof(FlightPageModel.IsRefreshing));
            flightTileList.SetBinding(ListView.RefreshCommandProperty, nameof(FlightPageModel.PullToUpdateFlightDataCommand));
            flightTileList.SetBinding(IsVisibleProperty, new Binding(nameof(FlightPageModel.IsBusy), converter: (IValueConverter)Application.Current.Resources["not"]));

            var webCamBehavior = new EventToCommandBehavior();
            webCamBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemSelected");
            webCamBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(FlightPageModel.GoToWebCamCommand));
            webCamBehavior.Converter = itemSelectedConverter;
            flightTileList.Behaviors.Add(webCamBehavior);

            var footer = new ContentView
            {
                Padding = new Thickness(20, 10, 20, 112),
                BackgroundColor = AlrevelColors.alrevel_lysereGra
            };

            var footerGrid = new Grid();
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = 36 });
            CompressedLayout.SetIsHeadless(footerGrid, true);

            var lastUpdatedLabel = new ContentLabel();
            lastUpdatedLabel.SetBinding(Label.TextProperty, nameof(FlightPageModel.LastUpdatedFlightsFormatted));
            lastUpdatedLabel.HorizontalTextAlignment = TextAlignment.Center;
            lastUpdatedLabel.HorizontalOptions = LayoutOptions.Center;
            lastUpdatedLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            lastUpdatedLabel.VerticalTextAlignment = TextAlignment.Center;
            lastUpdatedLabel.TextColor = AlrevelColors.alrevel_mellomGra;
            footerGrid.Children.Add(lastUpdatedLabel);

            var shareButton = new StandardButton();
            Grid.SetRow(shareButton, 1);
            shareButton.Padding = new Thickness(50, 8);
            shareButton.VerticalOptions = LayoutOptions.Start;
            shareButton.HorizontalOptions = LayoutOptions.Center;
            shareButton.SetBinding(Button.CommandProperty, nameof(FlightPageModel.ShareFlightCommand));
            shareButton.Margin = new Thickness(0, 0, 0, 10);
            shareButton.Text = Translate("FlightPage.ShareFlight");
            AutomationProperties.SetHelpText(shareButton, Translate("FlightPage.ShareFlightHelpText"));
            footerGrid.Children.Add(shareButton);

            var deleteLink = new LinkLabel();
            Grid.SetRow(deleteLink, 2);
            AutomationProperties.SetIsInAccessibleTree(deleteLink, true);
            AutomationProperties.SetName(deleteLink, Translate("FlightPage.Delete.Accessibility"));
            deleteLink.Text = Translate("FlightPage.Delete");
            deleteLink.HorizontalOptions = LayoutOptions.Center;
            deleteLink.SetValue(LinkLabel.FontSizeProperty, 14d);
            deleteLink.SetValue(LinkLabel.TextColorProperty, AlrevelColors.alrevel_mellomGra);
            deleteLink.VerticalOptions = LayoutOptions.Center;
            deleteLink.SetBinding(LinkLabel.LinkCommandProperty, nameof(FlightPageModel.DeleteFlight));
            footerGrid.Children.Add(deleteLink);

            footer.Content = footerGrid;
            flightTileList.Footer = footer;
            mainGrid.Children.Add(flightTileList);

            var busyIndicator = new ActivityIndicator();
            Grid.SetRow(busyIndicator, 1);
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(FlightPageModel.IsBusy));
            busyIndicator.SetBinding(IsVisibleProperty, nameof(FlightPageModel.IsBusy));
            busyIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            busyIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            mainGrid.Children.Add(busyIndicator);

            Content = mainGrid;
        }

        private static string Translate(string key)
        {
            // Runs the markup extension outside XAML, so no service provider is passed.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
