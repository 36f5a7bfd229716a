using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {

        /// <summary>
        /// Listview is dynamically created each time for an intensive iOS fix. Otherwise, it'll break on old iOS version, T-URRAY!
        /// </summary>
        private async void FlightChanged()
        {
            // Create our listView
            ListView listView = new ListView
            {
                HasUnevenRows = true,
                // This is an intensive fix for iOS as it'll crash the app when rendering the seperator. 
                // There is a good chance that the content bleed theory is the cause, can't be certain.
                // Too little resources to waste more time on this, Xamarin. Real hampering.
                // (https://github.com/xamarin/Xamarin.Forms/issues/7324#issuecomment-543861801)
                SeparatorColor = Color.Transparent,
                // Set our template for each individual cell
                ItemTemplate = LoadDataTemplate(),
                ItemsSource = _viewModel.Tiles
            };

            // Wipe stacklayout
            FlightStackLayout.Children.Clear();

            // Set its header and footer offcourse. We'll have to give em new ones as well due to rendering.
            // Header
            listView.Header = new FlightHeader(_viewModel.Flight.AirportName, _viewModel.Flight.FlightNumber,
                            _viewModel.FlightType, _viewModel.FlightStatus, _viewModel.Flight.AirportCode);
            // Footer
            listView.Footer = new FlightFooter(_viewModel.Airline);

            // Clearing FlightStackLayout first also removes LoadingGrid, so the spinner goes once
            // the list is in place. Each call builds a fresh ListView with a new header and footer
            // from the current view model, so the page only ever holds one list. Both tile
            // templates bind their countdown text to the page's BindingContext.Status rather than
            // to the tile itself.
            FlightStackLayout.Children.Add(listView);
        }
    }
}
