using BrivoTix.Controls;
using BrivoTix.ViewModels;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    /// <summary>
    /// One of the next departures from a stop (TripPlannerSearchPage): the transport icon, the
    /// line's public code on the line's own colours, the destination with the operator below it,
    /// and the expected departure time. The BindingContext is a DepartureViewModel.
    /// </summary>
    public class TripPlannerDepartureView : ContentView
    {
        private readonly Frame publicCodeFrame;
        private readonly ContentLabel publicCodeLabel;

        public TripPlannerDepartureView()
        {
            var grid = new Grid
            {
                Padding = new Thickness(12, 10),
                ColumnSpacing = 8,
                BackgroundColor = AlrevelColors.alrevel_white
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 25 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var icon = new NoAutomationImage { WidthRequest = 25, HeightRequest = 25, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, nameof(DepartureViewModel.IconName));
            grid.Children.Add(icon);

            publicCodeLabel = new ContentLabel { HorizontalTextAlignment = TextAlignment.Center };
            publicCodeLabel.SetBinding(Label.TextProperty, nameof(DepartureViewModel.PublicCode));
            publicCodeFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 3,
                Padding = new Thickness(6, 2),
                VerticalOptions = LayoutOptions.Center,
                Content = publicCodeLabel
            };
            Grid.SetColumn(publicCodeFrame, 1);
            grid.Children.Add(publicCodeFrame);

            var frontTextSpan = new Span();
            frontTextSpan.SetBinding(Span.TextProperty, nameof(DepartureViewModel.FrontText));
            var contractorSpan = new Span { FontSize = 12, TextColor = AlrevelColors.alrevel_mellomGra };
            contractorSpan.SetBinding(Span.TextProperty, nameof(DepartureViewModel.ContractorName));
            var destinationLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString { Spans = { frontTextSpan, contractorSpan } }
            };
            Grid.SetColumn(destinationLabel, 2);
            grid.Children.Add(destinationLabel);

            var departureTimeLabel = new SmallTitleLabel { VerticalOptions = LayoutOptions.Center };
            departureTimeLabel.SetBinding(Label.TextProperty, nameof(DepartureViewModel.DepartureTime));
            Grid.SetColumn(departureTimeLabel, 3);
            grid.Children.Add(departureTimeLabel);

            Content = grid;
        }

        /// <summary>
        /// The line's colours come as hex strings, so they are set when the departure arrives.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is DepartureViewModel departure)
            {
                publicCodeFrame.BackgroundColor = Color.FromHex(departure.PublicCodeBackColour);
                publicCodeLabel.TextColor = Color.FromHex(departure.PublicCodeTextColour);
            }
        }
    }
}
