/*
 * Drives the page for one followed flight. Initialize reads a Travel from the navigation
 * parameters and builds the card and status view models. It then starts background loads for the
 * security queue time and the weather forecasts, and builds the tile list for either a departure
 * or an arrival. The three tile loaders write into shared private lists, and the tile builders
 * read those lists only after all three loaders have finished. While the page is shown, a timer
 * fetches the flight leg again every 15 seconds and rebuilds Status and Card. Tile commands record
 * analytics and then navigate to other pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Enums;
using BrivoTix.Helpers;
using BrivoTix.Models;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.AirportService;
using BrivoTix.Services.AirportService.Models;
using BrivoTix.Services.Models;
using BrivoTix.Services.PushService;
using BrivoTix.Services.Web;
using FlightsApi.Shared.Business.Flights.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using FacilityDTO = BrivoTix.Models.FacilityDTO;
using Location = BrivoTix.Services.Location;

namespace BrivoTix.PageModels
{
    public class FlightPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Refresh period for the flight leg, in seconds. PageAppearing multiplies it by 1000
        /// because the timer takes milliseconds, so 15 becomes 15000 ms.
        /// </summary>
        private const int UPDATE_INTERVAL_FLIGHTS_SEC = 15;

        /// <summary>
        /// IATA codes of the two legs. Initialize copies them from the flight, and the forecast
        /// lookup and the tile builders read them later.
        /// </summary>
        private string departureIata;
        private string arrivalIata;
        /// <summary>
        /// Unlike eateries, parkingOffers and parkingsForFlight, the shopping and tips fields start
        /// as null. CreateNewListIfNotExist must run before anything adds to them.
        /// </summary>
        private List<Facility> shopping;
        private List<Offer> tips;
        /// <summary>
        /// Created again on every PageAppearing, and disposed there and in Destroy.
        /// </summary>
        private Timer refrestFlightTimer;
        private readonly IAirportService _airportService;
        private readonly IAlrevelAirportsService _alrevelAirportsService;
        private readonly IConnectivityService _connectivityService;
        private readonly IFacilitiesWebService _facilitiesService;
        private readonly IFlightWebService _flightWebService;
        private readonly IOptimizelyService _optimizelyService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IParkingService _parkingService;
        private readonly IPushService _pushService;
        private readonly IQueueWebService _queueWebService;
        private readonly IShareService _shareService;
        private readonly ITipsWebService _tipsService;
        private readonly ITravelService _travelService;
        private Travel _travel;
        private FlightTravelCardViewModel _cardData;
        private TravelStatusView _statusData;
        private List<Offer> _departureOffers;
        private List<Offer> _arrivalOffers;
        private bool _showRestoreButton;
        private bool _isDeparture;
        private string _arrivalForecastDegree;
        private string _arrivalForecastDegreesAutomationText;
        private string _departureForecastDegree;
        private string _departureForecastDegreesAutomationText;
        private string _arrivalForecastWeather;
        private string _arrivalForecastWeatherName;
        private string _departureForecastWeather;
        private string _departureForecastWeatherName;
        private string _lastUpdatedFlightsFormatted;
        private string _timeInSecurity;
        private ObservableCollection<FlightTileModel> _flightTileList;
        /// <summary>
        /// Food facilities from GetOffers. The builders compare it against empty to decide whether
        /// the food part of the shopping tile is shown.
        /// </summary>
        private List<Facility> eateries = new List<Facility>();
        private List<Offer> parkingOffers = new List<Offer>();
        /// <summary>
        /// Bookings that match this flight's airports, filled by GetParkingBookingsForFlight.
        /// GoToMyParkings passes this same list on to the next page.
        /// </summary>
        private List<Booking> parkingsForFlight = new List<Booking>();

        public FlightPageModel(IAirportService airportService,
            IAlrevelAirportsService alrevelAirportsService,
            IConnectivityService connectivityService,
            IFacilitiesWebService facilitiesService,
            IPushService pushService,
            IFlightWebService flightWebService,
            IPageDialogService pageDialogService,
            IParkingService parkingService,
            IQueueWebService queueWebService,
            ITipsWebService tipsService,
            IShareService shareService,
            ITravelService travelService,
            IOptimizelyService optimizelyService,
            INavigationService navigationService, IWeatherService weatherService) : base(navigationService, weatherService)
        {
            _alrevelAirportsService = alrevelAirportsService;
            _connectivityService = connectivityService;
            _facilitiesService = facilitiesService;
            _flightWebService = flightWebService;
            _pageDialogService = pageDialogService;
            _airportService = airportService;
            _optimizelyService = optimizelyService;
            _parkingService = parkingService;
            _pushService = pushService;
            _queueWebService = queueWebService;
            _shareService = shareService;
            _tipsService = tipsService;
            _travelService = travelService;

            // Each change in connectivity rewrites ErrorMessage, so a message set by Initialize
            // can be replaced by the no-internet text or by an empty string.
            connectivityService.OnConnectionChange += (sender, e) => { ShowErrorMessage(e.IsConnected); };
        }

        #region inherited

        /// <summary>
        /// Continues only when the Travel has at least one leg. Otherwise it shows the
        /// could-not-fetch error and tracks the opening with an empty IATA.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            var travel = parameters.GetValue<Travel>(NavParamKey.FollowedTravel);
            if (travel != null && (travel.Flight?.Departure != null || travel.Flight?.Arrival != null))
            {
                Travel = travel;

                // Card and Status are built at once from the travel that came in, so the page has
                // content before any network call returns.
                Card = new FlightTravelCardViewModel(Travel);
                Status = new TravelStatusView(Travel.Flight);

                // Started without waiting. This and the loads below run at the same time, and each
                // writes its own properties when it finishes.
                TaskEx.RunForget(UpdateTimeInSecurity());

                // TravelContext decides the direction and so also the tile list. A travel that is
                // not a departure gets the arrival tiles, even if its flight has a departure leg.
                IsDeparture = Travel.TravelContext.ToDirection() == Direction.Departure;
                // Analytics use the airport on the side the user follows: the departure airport
                // for a departure, the arrival airport otherwise.
                TrackEventFlightCard("Opened FlighPage", IsDeparture
                        ? Travel.Flight.Departure?.AirportIata
                        : Travel.Flight.Arrival?.AirportIata);

                _optimizelyService.TrackFlightCardOpenedEvent();

                departureIata = Travel.Flight.Departure?.AirportIata;
                arrivalIata = Travel.Flight.Arrival?.AirportIata;

                if (IsDeparture)
                    TaskEx.RunForget(PopulateFlightCardDeparture());
                else
                    TaskEx.RunForget(PopulateFlightCardArrival());

                // The forecast is loaded for both legs, whatever the direction.
                TaskEx.RunForget(GetTravelForecast());
            }
            else
            {
                ErrorMessage = this.GetText("Error.CouldNotFetchData");
                TrackEventFlightCard("Opened FlighPage", "");
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // Checks connectivity each time the page appears, because the connection may have
            // changed while the page was hidden.
            ShowErrorMessage(_connectivityService.IsConnectedToInternet());

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the refresh and its
            // property changes run off the UI thread. A new timer is created on every appearance,
            // and the one from the previous appearance is disposed.
            refrestFlightTimer?.Dispose();
            refrestFlightTimer = new Timer(UPDATE_INTERVAL_FLIGHTS_SEC * 1000);
            refrestFlightTimer.Elapsed += UpdateAllData;
            refrestFlightTimer.Start();
        }

        public override void Destroy()
        {
            refrestFlightTimer?.Dispose();
            base.Destroy();
        }

        /// <summary>
        /// Stores the state in the inherited hasInternet field as well as updating ErrorMessage. An
        /// empty message means there is no warning to show.
        /// </summary>
        private void ShowErrorMessage(bool hasInternetParam)
        {
            hasInternet = hasInternetParam;
            ErrorMessage = hasInternet ? string.Empty : this.GetText("Error.NoInternetMightBeOutdated.TextShort");
        }

        #endregion

        #region properties

        /// <summary>
        /// Setting a new Travel also notifies the properties derived from it, so bindings read the
        /// offer order, the delay flag and the time until departure again. An equal value returns
        /// early and raises nothing.
        /// </summary>
        public Travel Travel
        {
            get => _travel;
            set
            {
                if (Equals(_travel, value))
                    return;

                _travel = value;

                OnPropertyChanged(nameof(FirstOffers));
                OnPropertyChanged(nameof(SecondOffers));
                OnPropertyChanged(nameof(IsDelayed));
                OnPropertyChanged(nameof(TimeUntilDeparture));
                OnPropertyChanged(nameof(Travel));
            }
        }

        /// <summary>
        /// Rebuilt after every successful refresh, so a new instance always reaches the binding.
        /// </summary>
        public FlightTravelCardViewModel Card
        {
            get => _cardData;
            set
            {
                if (object.Equals(_cardData, value))
                    return;
                _cardData = value;
                OnPropertyChanged(nameof(Card));
            }
        }

        public TravelStatusView Status
        {
            get => _statusData;
            set
            {
                if (Equals(_statusData, value))
                    return;

                _statusData = value;
                OnPropertyChanged(nameof(Status));
            }
        }


        /// <summary>
        /// FirstOffers and SecondOffers are notified with it because both pick between the
        /// departure list and the arrival list.
        /// </summary>
        public List<Offer> DepartureOffers
        {
            get => _departureOffers;
            set
            {
                if (Equals(DepartureOffers, value))
                    return;

                _departureOffers = value;
                OnPropertyChanged(nameof(FirstOffers));
                OnPropertyChanged(nameof(SecondOffers));
                OnPropertyChanged(nameof(DepartureOffers));
            }
        }

        public List<Offer> ArrivalOffers
        {
            get => _arrivalOffers;
            set
            {
                if (Equals(ArrivalOffers, value))
                    return;

                _arrivalOffers = value;

                OnPropertyChanged(nameof(FirstOffers));
                OnPropertyChanged(nameof(SecondOffers));
                OnPropertyChanged(nameof(ArrivalOffers));
            }
        }

        /// <summary>
        /// FirstOffers and SecondOffers always hold the two lists in opposite slots. Before
        /// departure the departure offers come first, and after departure, or with no departure
        /// leg, the arrival offers come first.
        /// </summary>
        public List<Offer> FirstOffers => DepartureOffersAreFirst() ? DepartureOffers : ArrivalOffers;
        public List<Offer> SecondOffers => DepartureOffersAreFirst() ? ArrivalOffers : DepartureOffers;

        public bool ShowRestoreButton
        {
            get => _showRestoreButton;
            set
            {
                if (_showRestoreButton == value)
                    return;

                _showRestoreButton = value;
                OnPropertyChanged(nameof(ShowRestoreButton));
            }
        }

        public bool IsDeparture
        {
            get => _isDeparture;
            set
            {
                if (_isDeparture == value)
                    return;

                _isDeparture = value;
                OnPropertyChanged(nameof(IsDeparture));
            }
        }

        /// <summary>
        /// False when there is no travel or no flight, so bindings never see null.
        /// </summary>
        public bool IsDelayed => Travel?.Flight != null && Travel.Flight.IsDelayed;

        /// <summary>
        /// Uses the status time if there is one and the scheduled departure date otherwise, and
        /// subtracts the current UTC time. For example, a status time of 10:30 with UtcNow at 10:00
        /// gives 00:30:00. With no departure leg or no dates the result is null, because lifted
        /// subtraction passes the null through.
        /// </summary>
        public TimeSpan? TimeUntilDeparture =>
            (Travel?.Flight?.Departure?.StatusTime ??
            Travel?.Flight?.Departure?.FlightDepartureDate) - DateTime.UtcNow;

        public string ArrivalForecastDegree
        {
            get => _arrivalForecastDegree;
            set
            {
                if (string.Equals(_arrivalForecastDegree, value, StringComparison.Ordinal))
                    return;

                _arrivalForecastDegree = value;
                OnPropertyChanged(nameof(ArrivalForecastDegree));
            }
        }

        public string ArrivalForecastDegreesAutomationText
        {
            get => _arrivalForecastDegreesAutomationText;
            set
            {
                if (string.Equals(_arrivalForecastDegreesAutomationText, value, StringComparison.Ordinal))
                    return;

                _arrivalForecastDegreesAutomationText = value;
                OnPropertyChanged(nameof(ArrivalForecastDegreesAutomationText));
            }
        }

        public string DepartureForecastDegree
        {
            get => _departureForecastDegree;
            set
            {
                if (string.Equals(_departureForecastDegree, value, StringComparison.Ordinal))
                    return;

                _departureForecastDegree = value;
                OnPropertyChanged(nameof(DepartureForecastDegree));
            }
        }

        public string DepartureForecastDegreesAutomationText
        {
            get => _departureForecastDegreesAutomationText;
            set
            {
                if (string.Equals(_departureForecastDegreesAutomationText, value, StringComparison.Ordinal))
                    return;

                _departureForecastDegreesAutomationText = value;
                OnPropertyChanged(nameof(DepartureForecastDegreesAutomationText));
            }
        }

        public string ArrivalForecastWeather
        {
            get => _arrivalForecastWeather;
            set
            {
                if (string.Equals(_arrivalForecastWeather, value, StringComparison.Ordinal))
                    return;

                _arrivalForecastWeather = value;
                OnPropertyChanged(nameof(ArrivalForecastWeather));
            }
        }

        public string ArrivalForecastWeatherName
        {
            get => _arrivalForecastWeatherName;
            set
            {
                if (string.Equals(_arrivalForecastWeatherName, value, StringComparison.Ordinal))
                    return;

                _arrivalForecastWeatherName = value;
                OnPropertyChanged(nameof(ArrivalForecastWeatherName));
            }
        }

        public string DepartureForecastWeather
        {
            get => _departureForecastWeather;
            set
            {
                if (string.Equals(_departureForecastWeather, value, StringComparison.Ordinal))
                    return;

                _departureForecastWeather = value;
                OnPropertyChanged(nameof(DepartureForecastWeather));
            }
        }

        public string DepartureForecastWeatherName
        {
            get => _departureForecastWeatherName;
            set
            {
                if (string.Equals(_departureForecastWeatherName, value, StringComparison.Ordinal))
                    return;

                _departureForecastWeatherName = value;
                OnPropertyChanged(nameof(DepartureForecastWeatherName));
            }
        }

        public string LastUpdatedFlightsFormatted
        {
            get => _lastUpdatedFlightsFormatted;
            set
            {
                if (string.Equals(_lastUpdatedFlightsFormatted, value, StringComparison.Ordinal))
                    return;

                _lastUpdatedFlightsFormatted = value;
                OnPropertyChanged(nameof(LastUpdatedFlightsFormatted));
            }
        }

        /// <summary>
        /// Also notifies TimeInSecurityAccessibility, because that text is derived from this value.
        /// </summary>
        public string TimeInSecurity
        {
            get => _timeInSecurity;
            set
            {
                if (string.Equals(_timeInSecurity, value, StringComparison.Ordinal))
                    return;

                _timeInSecurity = value;
                OnPropertyChanged(nameof(TimeInSecurityAccessibility));
                OnPropertyChanged(nameof(TimeInSecurity));
            }
        }

        /// <summary>
        /// When IsPresent accepts the value, the accessibility prefix is joined to the time.
        /// Otherwise the no-info text is used instead.
        /// </summary>
        public string TimeInSecurityAccessibility => TimeInSecurity.IsPresent() ? Strings.FlightPage_TimeInSecurity_Accessibility + TimeInSecurity : Strings.FlightPage_TimeInSecurity_NoInfo_Accessible;

        public ObservableCollection<FlightTileModel> FlightTileList
        {
            get => _flightTileList;
            set
            {
                if (Equals(FlightTileList, value))
                    return;

                _flightTileList = value;
                OnPropertyChanged(nameof(FlightTileList));
            }
        }
        #endregion

        #region commands

        /// <summary>
        /// Each of these getters creates a new AsyncCommand every time it is read. The tile
        /// builders read a command once and keep that instance inside the tile.
        /// </summary>
        public ICommand MoveBack => new AsyncCommand(NavigateBack);

        public ICommand DeleteFlight => new AsyncCommand(DeleteFlightLogic);

        public ICommand PullToUpdateFlightDataCommand => new AsyncCommand(PullToUpdateFlightData);

        /// <summary>
        /// These commands take the tile that was tapped. The IATA codes, dates and lists come from
        /// that tile, not from the page fields.
        /// </summary>
        public ICommand GoToTransportPageCommand => new AsyncCommand<SplitFlightTileModel>(GoToTranpsportPage);

        public ICommand GoToParkingCommand => new AsyncCommand<SplitFlightTileModel>(GoToParking);

        public ICommand GoToMyParkingsCommand => new AsyncCommand<SplitFlightTileModel>(GoToMyParkings);

        public ICommand GoToShoppingCommand => new AsyncCommand<SplitFlightTileModel>(GoToShopping);

        public ICommand GoToFoodDrinksCommand => new AsyncCommand<SplitFlightTileModel>(GoToFoodDrinks);

        public ICommand GoToTipsCommand => new AsyncCommand<SplitFlightTileModel>(GoToTips);

        /// <summary>
        /// Takes the base tile type because security tiles are FlightTileModel. GoToWebCam checks
        /// the tile type itself.
        /// </summary>
        public ICommand GoToWebCamCommand => new AsyncCommand<FlightTileModel>(GoToWebCam);

        public ICommand ShareFlightCommand => new AsyncCommand(OnShareFlight);

        #endregion
        #region methods

        /// <summary>
        /// There is only one offer for are airport, so we need to manually separate if it's Departure&Offer or Arrival&Offers for given Travel.
        /// </summary>
        /// <returns></returns>
        private bool DepartureOffersAreFirst() => Travel?.Flight?.Departure != null && !Travel.Flight.Departure.IsDepartured;

        /// <summary>
        /// The signature fits the timer's Elapsed event. The defaulted arguments also let it be
        /// called with no arguments.
        /// </summary>
        private void UpdateAllData(object sender = null, ElapsedEventArgs args = null) => TaskEx.RunForget(UpdateFlightData());

        /// <summary>
        /// Only the flight refresh is awaited. IsRefreshing goes back to false when the flight call
        /// finishes, even if the forecast is still loading.
        /// </summary>
        private async Task PullToUpdateFlightData()
        {
            IsRefreshing = true;

            TaskEx.RunForget(GetTravelForecast());
            await UpdateFlightData();

            IsRefreshing = false;
        }
        /// <summary>
        /// Returns quietly when there is no flight. Any exception from the fetch or the rebuild is
        /// reported to crash reporting and not rethrown, so a failed timer tick does not end the
        /// refreshes.
        /// </summary>
        private async Task UpdateFlightData()
        {
            if (Travel?.Flight == null)
                return;

            try
            {
                // Fetches the leg by the id of the current flight. A null result keeps the old
                // data and changes the label to the not-updated text.
                var newFlightItem = await _flightWebService.FlightLeg(Travel.Flight.Id);
                if (newFlightItem == null)
                {
                    LastUpdatedFlightsFormatted = this.GetText("FlightPage.NotUpdated");
                    return;
                }

                // Replaces the flight on the existing Travel object, so the Travel setter does not
                // run. Status and Card are rebuilt below so that the bindings get the new flight
                // data.
                Travel.Flight = newFlightItem;

                TaskEx.RunForget(UpdateTimeInSecurity());

                Status = new TravelStatusView(Travel.Flight);
                Card = new FlightTravelCardViewModel(Travel);

                // Shows the local clock time with HH:mm, for example the prefix followed by
                // "14:05".
                LastUpdatedFlightsFormatted = $"{Strings.FlightPage_LastUpdated} {DateTime.Now:HH:mm}";
            }
            catch (Exception exception)
            {
                this.AppCenterCrashReport(nameof(UpdateFlightData), exception);
            }
        }

        /// <summary>
        /// Looks up the queue at the departure airport. A missing result, or a result with no
        /// QueueTime, shows "-".
        /// </summary>
        private async Task UpdateTimeInSecurity()
        {
            var queueTime = await _queueWebService.GetQueueTime(Travel.Flight.Departure?.AirportIata);
            TimeInSecurity = queueTime?.QueueTime ?? "-";
        }

        /// <summary>
        /// The push subscription is removed before the travel is deleted. If unsubscribing throws
        /// PushNotificationSubscriptionException, the delete never runs and the unsubscribe error
        /// is shown. The screen lock is released in finally on every path.
        /// </summary>
        private async Task DeleteFlightLogic()
        {
            try
            {
                IsLockingScreen = true;
                if (Travel.PushSubscribed)
                    await _pushService.Unsubscribe(Travel);

                // Navigates back only when the travel service reports a successful delete. A false
                // result shows an alert and keeps the page open.
                if (_travelService.Delete(Travel))
                    await NavigateBack();
                else
                    await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("Error.CouldNotDeleteFlights"), "Ok");

                // Reached after both a successful and a failed delete, but not after an exception.
                TrackEventMyTravels("Delete followed flight");
            }
            catch (PushNotificationSubscriptionException)
            {
                await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("FlightPNSWebService.Unsubscribe.Error"), "Ok");
            }
            catch (Exception)
            {
                await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("Error.CouldNotDeleteFlights"), "Ok");
            }
            finally
            {
                IsLockingScreen = false;
            }
        }

        private async Task NavigateBack()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Keeps bookings that are for this flight's departure or arrival airport, compared without
        /// regard to case, and that start after the current time. Any exception during the fetch or
        /// the filtering leaves an empty list. A null result from the service keeps the list
        /// unchanged.
        /// </summary>
        private async Task GetParkingBookingsForFlight()
        {
            try
            {
                var publicBookings = await _parkingService.GetBookingsStartedBeforeFlight(Travel.Flight.Departure.FlightDepartureDateLocal.Value);
                if (publicBookings != null)
                    parkingsForFlight = publicBookings.Where(p => (p.AirportCode.Equals(Travel.Flight.Departure.AirportIata, StringComparison.OrdinalIgnoreCase) || p.AirportCode.Equals(Travel.Flight.Arrival.AirportIata, StringComparison.OrdinalIgnoreCase)) && p.From > DateTime.Now).ToList();
            }
            catch (Exception)
            {
                parkingsForFlight = new List<Booking>();
            }
        }

        /// <summary>
        /// Each leg is handled in turn, departure first. Each leg only sets its own properties when
        /// a forecast comes back, so a leg without a forecast keeps its earlier values.
        /// </summary>
        private async Task GetTravelForecast()
        {
            ForecastedWeather arrForecast = null;
            ForecastedWeather depForecast = null;

            // An airport known to the alrevel service gets the cached local forecast. Any other
            // airport is first resolved through the online airport service to get its coordinates.
            var departureAirport = _alrevelAirportsService.Airport(departureIata);
            if (departureAirport is not null)
            {
                depForecast = await _weatherService.GetCachedForecastedForAlrevelAirport(
                    Travel.Flight.Departure.FlightDepartureDateLocal.Value, departureAirport);
            }
            else
            {
                //we need to get departure airport from an online service
                var departureInternationalAirport = await _airportService.GetInternationalAirport(Travel.Flight.Departure?.AirportIata);
                if (departureInternationalAirport is not null)
                {
                    // Uses the leg's local departure date, and passes the last coordinate of the
                    // airport location before the first.
                    depForecast = await _weatherService.GetCachedForecastedForInternationalAirport(
                        Travel.Flight.Departure.FlightDepartureDateLocal.Value, departureInternationalAirport.Location.Coordinates.Last(),
                        departureInternationalAirport.Location.Coordinates.First(), Travel.Flight.Departure?.AirportIata);
                }
            }

            if (depForecast is not null)
            {
                DepartureForecastDegree = depForecast.Degree;
                // A degree text that starts with "-" gets the negative-degrees text in front of it
                // for screen readers. For example, "-5" becomes that text followed by "-5", while
                // "3" stays "3".
                DepartureForecastDegreesAutomationText = DepartureForecastDegree.StartsWith("-",
                    StringComparison.Ordinal)
                    ? Strings.OnAirportPage_NegativeDegrees + DepartureForecastDegree
                    : DepartureForecastDegree;
                DepartureForecastWeather = depForecast.Symbol;
                DepartureForecastWeatherName = depForecast.SymbolName;
            }

            // The arrival leg follows the same two-way lookup, keyed by the arrival IATA and the
            // local arrival date.
            var arrAirport = _alrevelAirportsService.Airport(arrivalIata);
            if (arrAirport is not null)
            {
                arrForecast = await _weatherService.GetCachedForecastedForAlrevelAirport(
                    Travel.Flight.Arrival.FlightArrivalDateLocal.Value, arrAirport);
            }
            else
            {
                //we need to get arrival airport from an online service
                var arrivalInternationalAirport = await _airportService.GetInternationalAirport(Travel.Flight.Arrival?.AirportIata);
                if (arrivalInternationalAirport is not null)
                {
                    arrForecast = await _weatherService.GetCachedForecastedForInternationalAirport(
                        Travel.Flight.Arrival.FlightArrivalDateLocal.Value, arrivalInternationalAirport.Location.Coordinates.Last(),
                        arrivalInternationalAirport.Location.Coordinates.First(), Travel.Flight.Arrival?.AirportIata);
                }
            }

            if (arrForecast is not null)
            {
                ArrivalForecastDegree = arrForecast.Degree;
                ArrivalForecastDegreesAutomationText = ArrivalForecastDegree.StartsWith("-",
                    StringComparison.Ordinal)
                    ? Strings.OnAirportPage_NegativeDegrees + ArrivalForecastDegree
                    : ArrivalForecastDegree;
                ArrivalForecastWeather = arrForecast.Symbol;
                ArrivalForecastWeatherName = arrForecast.SymbolName;
            }
        }

        /// <summary>
        /// Flight Tile list population for departure direction
        /// </summary>
        /// <returns></returns>
        private async Task PopulateFlightCardDeparture()
        {
            // Sets IsBusy while it runs, and replaces FlightTileList as a whole at the end instead
            // of changing it item by item.
            if (Travel?.Flight == null)
                return;

            IsBusy = true;

            var tempList = new List<FlightTileModel>();

            // Makes sure the shared lists exist before the loaders below add to them. The tips and
            // shopping fields start as null.
            CreateNewListIfNotExist();

            // The three loaders run at the same time and fill tips, parkingOffers, eateries,
            // shopping and parkingsForFlight. The tiles below read those lists only after all
            // three have finished.
            await Task.WhenAll(new List<Task>
            {
                SetTipsArrivalDeparture(),
                GetOffers(),
                GetParkingBookingsForFlight()
            });

            tempList.Add(new FlightTileModel()); //whitespace
            // The tiles are added in the order they are shown: a blank spacer, time until
            // departure, transport and parking, check-in, security if the airport has it,
            // shopping, food and tips, and baggage belt.
            tempList.Add(new FlightTileModel(Strings.FlightPage_Status_UntilDeparture, TileType.TIME_UNTIL_DEPARTURE, true, FlightTileTemplate.UntilDeparture, true));
            var isDepartingFromIntl = _alrevelAirportsService.Airport(departureIata) is not null;
            var hasParkings = parkingsForFlight?.Any() ?? false;
            // Parking is shown when there are existing bookings, or when the flight leaves from a
            // alrevel airport at least 300 minutes away. For example, 4 h 59 min gives 299 and
            // hides the tile. A missing date makes the comparison false.
            var showParking = (isDepartingFromIntl && (Travel.Flight.Departure?.FlightDepartureDateLocal - DateTime.Now)?.TotalMinutes >= (5 * 60)) || hasParkings;
            // The parking half gets a label only when showParking is true. Its command opens the
            // user's bookings when there are any and the parking search otherwise. The departure
            // tile passes null in the slot where the arrival tile passes parkingOffers.
            tempList.Add(new SplitFlightTileModel(TileType.CYDERA_PARKING, null, null, null, Strings.TripPlanner_ToFromAirport, "TilFra_flyplassen", GoToTransportPageCommand, showParking ? Strings.FlightPage_Parking : null, "Parkering", hasParkings ? GoToMyParkingsCommand : GoToParkingCommand, null, null, null, Travel.Flight.Departure?.AirportIata, Direction.Departure, Travel.Flight.Arrival?.FlightArrivalDateLocal, Travel.Flight.Departure?.FlightDepartureDateLocal, Travel.Flight.Arrival?.AirportIata));
            tempList.Add(new FlightTileModel(Strings.FlightPage_CheckIn, TileType.CHECKIN, false, FlightTileTemplate.CheckIn, true));

            //Add dedicated security tile if airport is covered
            if (AirportHelper.AirportHasSecurityQeueDataAndWebcam(departureIata))
                tempList.Add(new FlightTileModel(Strings.FlightPage_Security, TileType.SECURITY, null, true, true, departureIata, true, SecurityTileStatus.HAS_SECURITY_INFO,
                    null, true, arrivalIata));

            if (AirportHelper.AirportHasWebcamOnly(departureIata))
                tempList.Add(new FlightTileModel(Strings.FlightPage_Security, TileType.SECURITY, null, true, true, departureIata, false, SecurityTileStatus.HAS_NO_SECURITY_INFO,
                    null, true, arrivalIata));

            var showShops = shopping?.Any() ?? false;
            var showEateries = eateries?.Any() ?? false;
            var showTips = tips?.Any() ?? false;

            // Each part of the split tile gets its label, automation id, command and list only
            // when the list for that part is not empty. Otherwise the part gets nulls.
            tempList.Add(new SplitFlightTileModel(TileType.BEFORE_SECURITY_SHOPPING, showShops ? Strings.OnAirportPage_ShoppingBrick : null, showShops ? "Shopping" : null, showShops ? GoToShoppingCommand : null, showEateries ? Strings.OnAirportPage_FoodDrinksBrick : null, showEateries ? "MatDrikke" : null, showEateries ? GoToFoodDrinksCommand : null, showTips ? Strings.OnAirportPage_TipsBrick : null, showTips ? "Tips" : null, showTips ? GoToTipsCommand : null, showShops ? shopping : null, showEateries ? eateries : null, showTips ? tips : null, Travel.Flight.Departure?.AirportIata, null, null, null, Travel.Flight.Arrival?.AirportIata));
            tempList.Add(new FlightTileModel(Strings.FlightPage_BaggageBeltLong, TileType.BAGGAGE_BELT, false, FlightTileTemplate.BaggageBelt, true));

            FlightTileList = new ObservableCollection<FlightTileModel>(tempList);

            LastUpdatedFlightsFormatted = $"{Strings.FlightPage_LastUpdated} {DateTime.Now:HH:mm}";

            IsBusy = false;
        }

        /// <summary>
        /// Flight Tile list population for arrival direction
        /// </summary>
        /// <returns></returns>
        private async Task PopulateFlightCardArrival()
        {
            // Builds the same way as the departure list, but without check-in or security tiles.
            if (Travel?.Flight == null)
                return;

            IsBusy = true;

            var tempList = new List<FlightTileModel>();

            CreateNewListIfNotExist();

            await Task.WhenAll(new List<Task>
            {
                SetTipsArrivalDeparture(),
                GetOffers(),
                GetParkingBookingsForFlight()
            });

            tempList.Add(new FlightTileModel()); //whitespace
            tempList.Add(new FlightTileModel(Strings.FlightPage_Status_UntilArrival, TileType.TIME_UNTIL_ARRIVAL, true, FlightTileTemplate.UntilArrival, true));
            var hasParkings = parkingsForFlight?.Any() ?? false;
            // On arrival, the parking half is labelled only when the user already has bookings. It
            // then opens those bookings, and otherwise has no command. The parking offers
            // collected from the tips are passed into the tile.
            tempList.Add(new SplitFlightTileModel(TileType.CYDERA_PARKING, null, null, null, Strings.TripPlanner_ToFromAirport, "TilFra_flyplassen", GoToTransportPageCommand, hasParkings ? Strings.FlightPage_Parking : null, "Parkering", hasParkings ? GoToMyParkingsCommand : null, null, null, parkingOffers, Travel.Flight.Departure?.AirportIata, Direction.Arrival, Travel.Flight.Arrival?.FlightArrivalDateLocal, null, Travel.Flight.Arrival?.AirportIata));

            var showShops = shopping?.Any() ?? false;
            var showEateries = eateries?.Any() ?? false;
            var showTips = tips?.Any() ?? false;
            // Departure.AirportIata is read with a null check here, like the other tile arguments.
            tempList.Add(new SplitFlightTileModel(TileType.BEFORE_SECURITY_SHOPPING, showShops ? Strings.OnAirportPage_ShoppingBrick : null, showShops ? "Shopping" : null, showShops ? GoToShoppingCommand : null, showEateries ? Strings.OnAirportPage_FoodDrinksBrick : null, showEateries ? "MatDrikke" : null, showEateries ? GoToFoodDrinksCommand : null, showTips ? Strings.OnAirportPage_TipsBrick : null, showTips ? "Tips" : null, showTips ? GoToTipsCommand : null, showShops ? shopping : null, showEateries ? eateries : null, showTips ? tips : null, Travel.Flight.Departure?.AirportIata, null, null, null, Travel.Flight.Arrival?.AirportIata));
            tempList.Add(new FlightTileModel(Strings.FlightPage_BaggageBeltLong, TileType.BAGGAGE_BELT, false, FlightTileTemplate.BaggageBelt, true));

            FlightTileList = new ObservableCollection<FlightTileModel>(tempList);

            LastUpdatedFlightsFormatted = $"{Strings.FlightPage_LastUpdated} {DateTime.Now:HH:mm}";

            IsBusy = false;
        }

        /// <summary>
        /// Replaces only lists that are null. Lists that already hold items keep them.
        /// </summary>
        private void CreateNewListIfNotExist()
        {
            if (shopping == null)
                shopping = new List<Facility>();

            if (eateries == null)
                eateries = new List<Facility>();

            if (tips == null)
                tips = new List<Offer>();

            if (parkingOffers == null)
                parkingOffers = new List<Offer>();

            if (parkingsForFlight == null)
                parkingsForFlight = new List<Booking>();
        }

        /// <summary>
        /// Tips are taken from the departure group, and only when the travel's direction is
        /// Departure. Every offer that has labels is sorted into tips or parkingOffers.
        /// </summary>
        private async Task SetTipsArrivalDeparture()
        {
            var allTips = await _tipsService.GetTipsTravel(Travel);
            if (allTips is null) return;

            if (allTips.Departure != null && Travel.TravelContext.ToDirection() == Direction.Departure)
            {
                foreach (var item in allTips.Departure)
                {
                    if (item.Labels != null)
                        SeparateTipsAndOffers(item);
                    else if (allTips.Arrival != null)
                        foreach (var departure in allTips.Departure)
                            if (departure.Labels != null)
                                SeparateTipsAndOffers(departure);
                }
            }
        }

        /// <summary>
        /// An offer is added once for each matching label. An offer with both a TRAVEL_TIPS label
        /// and a PARKING label therefore ends up in both lists.
        /// </summary>
        private void SeparateTipsAndOffers(Offer offer)
        {
            for (var j = 0; j < offer.Labels.Count; j++)
            {
                var label = offer.Labels[j];

                if (label.Type == TagType.TRAVEL_TIPS)
                    tips.Add(offer);
                else if (label.Type == TagType.PARKING)
                    parkingOffers.Add(offer);
            }
        }

        /// <summary>
        /// Loads the facilities of the followed airport: the arrival airport for an arrival, the
        /// departure airport otherwise. A null result leaves eateries and shopping as they were.
        /// </summary>
        private async Task GetOffers()
        {
            if (Travel?.Flight == null)
                return;

            var facilityFromIata = Travel.TravelContext.ToDirection() == Direction.Arrival ? await _facilitiesService.GetFacilitiesIata(Travel.Flight.Arrival?.AirportIata) : await _facilitiesService.GetFacilitiesIata(Travel.Flight.Departure?.AirportIata);
            if (facilityFromIata == null)
                return;

            // Domestic flights keep only facilities at domestic or before-security locations.
            // International departures take every food and shopping facility without filtering.
            // International arrivals keep the international or before-security ones.
            if (Travel.Flight.IsDomestic)
            {
                if (facilityFromIata.Food?.Any() ?? false)
                    SortEateriesFacilityLocation(facilityFromIata.Food, AirportLocation.domestic, AirportLocation.beforeSecurityCheck);
                if (facilityFromIata.Shopping?.Any() ?? false)
                    SortShoppingFacilityLocation(facilityFromIata.Shopping, AirportLocation.domestic, AirportLocation.beforeSecurityCheck);
            }
            else
            {
                if (!Travel.Flight.IsDomestic && Travel.TravelContext.ToDirection() == Direction.Departure)
                {
                    // This branch replaces the lists outright, and uses an empty list when the
                    // airport returns none.
                    eateries = facilityFromIata.Food ?? new List<Facility>();
                    shopping = facilityFromIata.Shopping ?? new List<Facility>();
                }
                else
                {
                    if (facilityFromIata.Food?.Any() ?? false)
                        SortEateriesFacilityLocation(facilityFromIata.Food, AirportLocation.international, AirportLocation.beforeSecurityCheck);
                    if (facilityFromIata.Shopping?.Any() ?? false)
                        SortShoppingFacilityLocation(facilityFromIata.Shopping, AirportLocation.international, AirportLocation.beforeSecurityCheck);
                }
            }
        }

        /// <summary>
        /// Adds to eateries and does not clear it. A location matches when its id equals the name
        /// of an enum value, since ToString on an enum returns its name. For example,
        /// AirportLocation.domestic matches the id "domestic".
        /// </summary>
        private void SortEateriesFacilityLocation(List<Facility> facilities, AirportLocation firstAirportLocation,
            AirportLocation secondAirportLocation)
        {
            eateries ??= new List<Facility>();

            foreach (var facility in facilities)
            {
                // Each facility is added at most once, at its first matching location. Locations
                // without an id are skipped, as in the shopping version.
                foreach (var location in facility.Locations)
                    if (location?.AirportLocation?.Id != null &&
                        (location.AirportLocation.Id.Equals(firstAirportLocation.ToString()) ||
                        location.AirportLocation.Id.Equals(secondAirportLocation.ToString())))
                    {
                        eateries.Add(facility);
                        break;
                    }
            }
        }

        /// <summary>
        /// Works like SortEateriesFacilityLocation, but fills the shopping list. The shopping list
        /// is created first if it is null.
        /// </summary>
        private void SortShoppingFacilityLocation(List<Facility> facilities, AirportLocation firstAirportLocation,
            AirportLocation secondAirportLocation)
        {
            shopping ??= new List<Facility>();

            foreach (var facility in facilities)
            {
                foreach (var location in facility.Locations)
                {
                    if (location?.AirportLocation?.Id != null)
                    {
                        if (location.AirportLocation.Id.Equals(firstAirportLocation.ToString()) ||
                            location.AirportLocation.Id.Equals(secondAirportLocation.ToString()))
                        {
                            shopping.Add(facility);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the tile's two IATA codes and its direction to the trip planner. TravelDate is
        /// taken from the tile's ArrivalDate.
        /// </summary>
        private async Task GoToTranpsportPage(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("CydeRa(TransportServiceSearchPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("CydeRa(TransportServiceSearchPage)");

            var navParams = new NavigationParameters
            {
                {
                    NavParamKey.TripPlannerSearchPageDTO,
                    new TripPlannerSearchPageModel.TripPlannerSearchPageDTO
                    {
                        ArrivalIata = flightTileModel.ArrivalIata,
                        DepartureIata = flightTileModel.DepartureIata,
                        Direction = flightTileModel.Direction,
                        TravelDate = flightTileModel.ArrivalDate
                    }
                }
            };

            // A null page name becomes an empty string, so NavigateAsync always gets a string.
            await _navigationService.NavigateAsync(PageName.TripPlannerSearchPageName ?? "", navParams);
        }

        private async Task GoToParking(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("Parking(TipsOfferPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("Parking(timeToDepartureInsideParking)");

            await _navigationService.NavigateAsync(PageName.FindParkingPage ?? "", FindParkingFlightNavParam(flightTileModel));
        }

        /// <summary>
        /// Sends only the departure IATA and the departure date of the tile. The arrival tile
        /// leaves its departure date null.
        /// </summary>
        private NavigationParameters FindParkingFlightNavParam(SplitFlightTileModel flightTileModel)
        {
            var navParams = new NavigationParameters
            {
                {
                    NavParamKey.FindParkingFromFlight,
                    new FindParkingPageModel.FindParkingPageModelDTO
                    {
                        Iata = flightTileModel.DepartureIata,
                        DepDate = flightTileModel.DepartureDate
                    }
                }
            };

            return navParams;
        }

        private async Task GoToMyParkings(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("MyParkings(MyParkingsPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("MyParkings(MyParkingsPage)");

            // Passes the bookings already filtered for this flight, so the next page does not load
            // them again.
            var navParams = new NavigationParameters
            {
                { NavParamKey.MyParkings, parkingsForFlight}
            };

            await _navigationService.NavigateAsync(PageName.MyParkingsPage ?? "", navParams);
        }

        private async Task GoToShopping(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("Shopping(FacilitiesPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("Shopping(FacilitiesPage)");
            // The second argument is true here and false in GoToFoodDrinks. Apart from that, the
            // two methods make the same call.
            AppCenterAnalytics.TrackEventFacilities(null, true, null, PageName.FlightPage);

            var navParams = new NavigationParameters
            {
                {
                    NavParamKey.FacilityDTO,
                    new FacilityDTO
                    {
                        Title = Strings.OnAirportPage_ShoppingBrick,
                        Facilities = flightTileModel.ShoppingList,
                        Iata = Travel.TravelContext.ToDirection() == Direction.Arrival ? flightTileModel.ArrivalIata : flightTileModel.DepartureIata
                    }
                }
            };

            await _navigationService.NavigateAsync(PageName.FacilitiesPage ?? "", navParams);
        }

        private async Task GoToFoodDrinks(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("FoodDrinks(FacilitiesPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("FoodDrinks(FacilitiesPage)");
            AppCenterAnalytics.TrackEventFacilities(null, false, null, PageName.FlightPage);

            var navParams = new NavigationParameters
            {
                {
                    NavParamKey.FacilityDTO,

                    new FacilityDTO
                    {
                        Title = Strings.OnAirportPage_FoodDrinksBrick,
                        Facilities = flightTileModel.EateriesList,
                        Iata = Travel.TravelContext.ToDirection() == Direction.Arrival ? flightTileModel.ArrivalIata : flightTileModel.DepartureIata
                    }
                }
            };

            await _navigationService.NavigateAsync(PageName.FacilitiesPage ?? "", navParams);
        }

        private async Task GoToTips(SplitFlightTileModel flightTileModel)
        {
            TrackFlightCardSerivces("Tips(TipsOfferPage)", flightTileModel.DepartureIata);
            TrackEventSerivces("Tips(TipsOfferPage)");
            // Unlike the other handlers, this one sends its tips event under the baggage event
            // category.
            AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, null, PageName.FlightPage, flightTileModel.DepartureIata);

            var navParams = new NavigationParameters
            {
                {
                    NavParamKey.TipsOfferPageDTO,
                    new TipsAndOfferViewModelDTO
                    {
                        OffersOrTips = flightTileModel.TipsList,
                        TagType = TagType.TRAVEL_TIPS
                    }
                }
            };

            await _navigationService.NavigateAsync(PageName.TipsOfferPage ?? "", navParams);
        }

        private async Task GoToWebCam(FlightTileModel flightTileModel)
        {
            // Does nothing unless the tile is a security tile and AirportHelper.NoWebCamOSL
            // returns false for its departure IATA.
            if (flightTileModel?.TypeOfTile != TileType.SECURITY || AirportHelper.NoWebCamOSL(flightTileModel.DepartureIata))
                return;

            TrackFlightCardSerivces("WebCamera(WebCameraPage)", flightTileModel.DepartureIata);
            // The IATA is sent as a query parameter in the navigation URI rather than in a
            // NavigationParameters object.
            await _navigationService.NavigateAsync(PageName.WebcamPopupPageName + "?" + NavParamKey.WebCameraPageIata + "=" + flightTileModel.DepartureIata);
        }

        private void TrackEventSerivces(string eventName)
        {
            AppCenterAnalytics.TrackEventServices(eventName, "FlightCard");
        }

        /// <summary>
        /// Sets the flight metadata first so that the events after it carry it. The same name is
        /// then sent twice: once under the traffic-to-other category, and once as both category and
        /// name.
        /// </summary>
        private void TrackFlightCardSerivces(string eventName, string iata)
        {
            SetupAnalyticsMetaData(iata);
            _optimizelyService.TrackFlightCardUserActivatedEvent();
            AppCenterAnalytics.TrackUserEvent(AppCenterEventCategory.FlightCardTraficToOther, eventName);
            AppCenterAnalytics.TrackUserEvent(eventName, eventName);
        }

        public void TrackEventFlightCard(string eventName, string iata)
        {
            SetupAnalyticsMetaData(iata);
            AppCenterAnalytics.TrackEventFlightCard(eventName);
        }

        private void TrackEventMyTravels(string eventName)
        {
            AppCenterAnalytics.TrackEventMyTravels(eventName);
        }

        /// <summary>
        /// Does nothing without a flight. For an arrival it sends the local arrival date, otherwise
        /// the local departure date, together with the direction's name and the given IATA.
        /// </summary>
        private void SetupAnalyticsMetaData(string iata)
        {
            if (Travel?.Flight is null) return;

            var timeToDepart = Travel.TravelContext.ToDirection() == Direction.Arrival
                ? Travel.Flight.Arrival?.FlightArrivalDateLocal
                : Travel.Flight.Departure?.FlightDepartureDateLocal;
            var direction = Travel.TravelContext.ToDirection().ToString();

            AppCenterAnalytics.SetupFlightMetaData(timeToDepart, direction, iata);
        }

        /// <summary>
        /// Locks the screen during the share. Only a false result shows the failure alert.
        /// </summary>
        private async Task OnShareFlight()
        {
            IsLockingScreen = true;
            var success = await _shareService.ShareFlightSimpleSms(Card);
            IsLockingScreen = false;

            if (!success)
                await _pageDialogService.DisplayAlertAsync(Strings.ShareService_FailedTitle, Strings.ShareService_FailedDesc, Strings.Dialogs_OkLower);
        }
        #endregion
    }
}
