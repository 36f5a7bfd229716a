/*
 * Drives the home tab. Each time the page appears, it sets the offline message from the current
 * connection and starts LoadAirport in the background. LoadAirport settles on an airport, builds
 * its tiles and then fetches the weather and status messages together. All banner properties are
 * computed from one message list and are raised together whenever that list is replaced. Tile taps
 * use the airport that LoadAirport stored, so they are ignored until a load has found one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Enums;
using BrivoTix.Helpers;
using BrivoTix.Layouts;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The home tab: the user's airport (picked, else the closest, else Oslo) with its weather
    /// and disruption messages, a button to follow a flight, and tiles for the airport's parking
    /// and webcam.
    /// </summary>
    public class LandingPageModel : BaseContentPageModel, IIconChange
    {
        private readonly IAlrevelAirportsService _alrevelAirportsService;
        private readonly IConnectivityService _connectivityService;
        private readonly ILocationService _locationService;
        private readonly IStatusMessagesWebService _statusMessagesWebService;
        /// <summary>
        /// Used by the tile command and stays null until a load finds an airport.
        /// </summary>
        private AlrevelAirport _airport;
        /// <summary>
        /// Starts empty so the banner properties can be read before any fetch.
        /// </summary>
        private List<StatusMessage> _statusMessages = new List<StatusMessage>();
        private List<BrickViewModel> _airportServices = new List<BrickViewModel>();
        private bool _isSelected;
        private string _airportName;

        public LandingPageModel(
            IAlrevelAirportsService alrevelAirportsService,
            IConnectivityService connectivityService,
            ILocationService locationService,
            IStatusMessagesWebService statusMessagesWebService,
            IWeatherService weatherService,
            INavigationService navigationService) : base(navigationService, weatherService)
        {
            _alrevelAirportsService = alrevelAirportsService;
            _connectivityService = connectivityService;
            _locationService = locationService;
            _statusMessagesWebService = statusMessagesWebService;

            // Keeps the offline message in step with connection changes for as long as this page
            // model exists.
            _connectivityService.OnConnectionChange += (sender, e) =>
                ErrorMessage = e.IsConnected ? string.Empty : Strings.Error_NoInternet_TextShort;
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // Read directly here so the message is right on every appearance, not only after a
            // change event.
            ErrorMessage = _connectivityService.IsConnectedToInternet() ? string.Empty : Strings.Error_NoInternet_TextShort;
            // Started without waiting, so the page shows at once and fills in as data arrives. It
            // runs again on every appearance.
            TaskEx.RunForget(LoadAirport());
        }

        #region Public Properties

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // The tab icon follows the selection, so it is raised along with it.
                OnPropertyChanged(nameof(CurrentIcon));
            }
        }

        /// <summary>
        /// The filled icon when this tab is selected, the outline otherwise.
        /// </summary>
        public string CurrentIcon => IsSelected ? "Home" : "Home_outline";

        public string AirportName
        {
            get => _airportName;
            set
            {
                if (string.Equals(_airportName, value, StringComparison.Ordinal)) return;
                _airportName = value;
                OnPropertyChanged(nameof(AirportName));
            }
        }

        public bool CanSelectAirport => true;

        public List<BrickViewModel> AirportServices
        {
            get => _airportServices;
            set
            {
                _airportServices = value;
                OnPropertyChanged(nameof(AirportServices));
            }
        }

        public bool HasStatus => _statusMessages.Any();

        public bool HasOneStatus => _statusMessages.Count == 1;

        /// <summary>
        /// 75 opens the banner row; 0 collapses it when there are no messages.
        /// </summary>
        public GridLength StatusHeight => HasStatus ? new GridLength(75) : new GridLength(0);

        public string StatusMessageTitle => _statusMessages.FirstOrDefault()?.Item?.Title;

        /// <summary>
        /// With no messages this is DateTime's default value, not null.
        /// </summary>
        public DateTime StatusMessageDateTime => _statusMessages.FirstOrDefault()?.Item?.PublishDateTime ?? default(DateTime);

        public string StatusMessageAirport => _statusMessages.FirstOrDefault()?.AirportName;

        /// <summary>
        /// A single message uses its own full description. Otherwise the text is the label plus a
        /// count: three messages give the label, the count text and 3. With no messages the count
        /// reads 0.
        /// </summary>
        public string StatusMessageAccessibilityDescription => HasOneStatus
            ? _statusMessages[0].StatusMessageFullAccessibilityDescription
            : $"{Strings.TravelsPage_StatusMessage}, {this.GetText("StatusMessage.StatusMessagesCount")}{_statusMessages.Count}";

        public ICommand StatusMessageTappedCommand => new AsyncCommand(StatusMessageTapped);

        /// <summary>
        /// Opens the search page in travel context, without modal navigation and without animation.
        /// </summary>
        public ICommand OnAddTripClicked => new AsyncCommand(() => _navigationService.NavigateAsync(PageName.SearchTravelPage,
            new NavigationParameters { { NavParamKey.TravelContext, TravelContext.travel } }, false, false));

        public ICommand AirportServiceCommand => new AsyncCommand<BrickViewModel>(OpenAirportService);

        #endregion Public Properties

        /// <summary>
        /// The picked airport, else the one closest to the phone, else Oslo; then its weather,
        /// messages and tiles.
        /// </summary>
        private async Task LoadAirport()
        {
            var airport = Settings.UserSelectedAirport;
            if (airport == null)
            {
                var position = await _locationService.GetPositionAsync();
                // A null position falls back to looking up the OSL code.
                airport = position == null
                    ? _alrevelAirportsService.Airport("OSL")
                    : _alrevelAirportsService.ClosestAirport(position.Latitude, position.Longitude);
            }
            // If no airport is found, the previous airport, name and tiles stay as they were.
            if (airport == null) return;

            _airport = airport;
            // ListName is preferred, with Name used when ListName is null.
            AirportName = airport.ListName ?? airport.Name;
            // The tiles are set before the network calls so they show without waiting.
            AirportServices = BuildAirportServices(airport.Iata);
            // Weather and messages are fetched at the same time, and this method finishes when
            // both have.
            await Task.WhenAll(GetWeatherForAirport(airport), GetStatusMessages(airport.Iata));
        }

        private List<BrickViewModel> BuildAirportServices(string iata)
        {
            // The parking tile is always offered.
            var services = new List<BrickViewModel>
            {
                new BrickViewModel { Icon = "Parkering_block", Title = Strings.OnAirportPage_Parking, Type = BrickType.Parking }
            };
            // The webcam tile needs NoWebCamOSL to be false and at least one of the other two
            // AirportHelper checks to be true.
            if (!AirportHelper.NoWebCamOSL(iata) && (AirportHelper.AirportHasWebcamOnly(iata) || AirportHelper.AirportHasSecurityQeueDataAndWebcam(iata)))
            {
                services.Add(new BrickViewModel { Icon = "Webcamera_block", Title = Strings.OnAirportPage_WebCameraBrick, Type = BrickType.WebCamera });
            }
            return services;
        }

        /// <summary>
        /// A failed fetch keeps no messages, so the banner is hidden.
        /// </summary>
        private async Task GetStatusMessages(string iata)
        {
            // Null entries and entries without an Item are dropped, because every banner property
            // reads Item.
            _statusMessages = (await _statusMessagesWebService.GetStatusMessageFor(iata))?.Where(m => m?.Item != null).ToList() ?? new List<StatusMessage>();
            // Each banner property is computed from the list, so all of them are raised once the
            // list is replaced.
            foreach (var name in new[] { nameof(HasStatus), nameof(HasOneStatus), nameof(StatusHeight), nameof(StatusMessageTitle),
                nameof(StatusMessageDateTime), nameof(StatusMessageAirport), nameof(StatusMessageAccessibilityDescription) })
            {
                OnPropertyChanged(name);
            }
        }

        private async Task StatusMessageTapped()
        {
            // With no messages the tap does nothing.
            if (!HasStatus) return;
            // The filtered list itself is passed to the messages page.
            await _navigationService.NavigateAsync(PageName.StatusMessagesPage,
                new NavigationParameters { { NavParamKey.IrrStatusMessages, _statusMessages } }, useModalNavigation: false, animated: false);
        }

        private async Task OpenAirportService(BrickViewModel brick)
        {
            var iata = _airport?.Iata;
            // Needs both a tile and a loaded airport.
            if (brick == null || iata == null) return;

            // Logged before navigating, with the tile type, the source "Landing" and the airport
            // code.
            AppCenterAnalytics.TrackEventServices(brick.Type.ToString(), "Landing", iata);
            switch (brick.Type)
            {
                case BrickType.Parking:
                    // The parking page gets the airport code as a navigation parameter.
                    await _navigationService.NavigateAsync(PageName.FindParkingPage, new NavigationParameters { { NavParamKey.FindParking, iata } });
                    break;
                case BrickType.WebCamera:
                    // The webcam page gets the code in the query string instead, under the key
                    // WebCameraPageIata.
                    await _navigationService.NavigateAsync($"{PageName.WebCameraPage}?{NavParamKey.WebCameraPageIata}={iata}");
                    break;
            }
        }
    }
}
