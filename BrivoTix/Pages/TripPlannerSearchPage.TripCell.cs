/*
 * Builds the list row for one public transport trip as a three-column, three-row grid, with every
 * label and the legs view bound by property name to the trip view model in the cell's binding
 * context. Each call creates new controls, so no view instance is shared between cells. The date,
 * time labels and image are removed from the accessibility tree one by one, but the legs view is
 * not.
 */
namespace BrivoTix.Pages
{
    using BrivoTix.Controls;
    using BrivoTix.Extensions;
    using BrivoTix.ViewModels;
    using BrivoTix.Views;
    using Prism.Commands;
    using Prism.Navigation;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;

    public partial class TripPlannerSearchPage : BaseContentPage
    {
        /// <summary>
        /// The bindings give only a path, so each one resolves against whatever BindingContext the
        /// returned cell receives.
        /// </summary>
        private static ViewCell CreateTripCell()
        {
            var grid = new Grid
            {
                Padding = new Thickness(16, 11, 16, 10),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White
            };
            // The two fixed 45-unit side columns hold the start and end times, and the star column
            // between them takes whatever width is left.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            // The first row, 20 units high, holds the date and total time. The second, 25 units,
            // holds the times and the image, and matches the image's HeightRequest of 25. The star
            // row gives the legs view the remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var dateLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.TextProperty, nameof(PublicTransportTripViewModel.Date));
            // Spanning columns 0 and 1 lets a long date run past the narrow first column into the
            // middle.
            Grid.SetColumnSpan(dateLabel, 2);
            AutomationProperties.SetIsInAccessibleTree(dateLabel, false);
            grid.Children.Add(dateLabel);

            var totalTimeLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End
            };
            totalTimeLabel.SetBinding(Label.TextProperty, nameof(PublicTransportTripViewModel.TotalTime));
            Grid.SetColumn(totalTimeLabel, 1);
            // The total time spans columns 1 and 2 and is end-aligned, so it shares the middle
            // column with the date but is pinned to the right edge.
            Grid.SetColumnSpan(totalTimeLabel, 2);
            AutomationProperties.SetIsInAccessibleTree(totalTimeLabel, false);
            grid.Children.Add(totalTimeLabel);

            var startTimeLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            startTimeLabel.SetBinding(Label.TextProperty, nameof(PublicTransportTripViewModel.StartTime));
            Grid.SetRow(startTimeLabel, 1);
            AutomationProperties.SetIsInAccessibleTree(startTimeLabel, false);
            grid.Children.Add(startTimeLabel);

            var fromImage = new NoAutomationImage
            {
                Source = "from.png",
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill
            };
            // The image sits in the middle column, between the start time in column 0 and the end
            // time in column 2.
            Grid.SetRow(fromImage, 1);
            Grid.SetColumn(fromImage, 1);
            AutomationProperties.SetIsInAccessibleTree(fromImage, false);
            grid.Children.Add(fromImage);

            var endTimeLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End
            };
            endTimeLabel.SetBinding(Label.TextProperty, nameof(PublicTransportTripViewModel.EndTime));
            Grid.SetRow(endTimeLabel, 1);
            Grid.SetColumn(endTimeLabel, 2);
            AutomationProperties.SetIsInAccessibleTree(endTimeLabel, false);
            grid.Children.Add(endTimeLabel);

            var legsView = new TransportServiceLegsView();
            // The legs view spans only columns 0 and 1, so the right 45-unit column stays empty in
            // the bottom row.
            legsView.SetBinding(TransportServiceLegsView.ItemsSourceProperty, nameof(PublicTransportTripViewModel.CydeRaRouteBasicLegInfo));
            Grid.SetRow(legsView, 2);
            Grid.SetColumnSpan(legsView, 2);
            grid.Children.Add(legsView);

            return new NoSelectColorViewCell { View = grid };
        }
    }
}
