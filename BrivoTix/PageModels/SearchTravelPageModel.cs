/*
 * Lists the flights of one airport, date and direction and lets the user follow one of them. An
 * appearance with a different airport, a new date or a change of direction each triggers a fresh
 * fetch into the full sorted list. The typed filter only narrows that list into FlightsResult,
 * without fetching again. Error headers distinguish a failed fetch from an empty result. Picking a
 * flight fetches its leg, checks the base class's follow rules, asks the user, stores the travel
 * and goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Lists the departures from or arrivals to the selected airport on the selected date, filters
    /// them by the typed text, and follows the flight the user picks.
    /// </summary>
    public class SearchTravelPageModel : TripsBasePageModel
    {
        private readonly IAlrevelAirportsService _alrevelAirportsService;
        private readonly IConnectivityService _connectivityService;
        private readonly IFlightWebService _flightWebService;
        /// <summary>
        /// The full, time-sorted result of the last search; FlightsResult is the filtered view of
        /// it.
        /// </summary>
        private List<SearchTravelViewModel> _allFlights = new List<SearchTravelViewModel>();
        private AlrevelAirport _airport;
        private bool _isContextDeparture = true;
        private DateTime _selectedDate = DateTime.Today;
        private string _flightFilterText;
        private List<SearchTravelViewModel> _flightsResult = new List<SearchTravelViewModel>();
        /// <summary>
        /// Typed as object for the view's scroll binding; it holds a SearchTravelViewModel or null.
        /// </summary>
        private object _scrollToItem;
        private string _errorHeader;
        private string _warningText;
        private string _selectedAirportName;
        /// <summary>
        /// Blocks a second follow prompt while one is still in progress, for example after a double
        /// tap.
        /// </summary>
        private bool _isFollowing;
        /// <summary>
        /// Null until the first search, so the first date picked never compares equal and always
        /// searches.
        /// </summary>
        private DateTime? _searchedDate;

        public SearchTravelPageModel(
            IAlrevelAirportsService alrevelAirportsService,
            IConnectivityService connectivityService,
            IDeviceService deviceService,
            IFlightWebService flightWebService,
            IOptimizelyService optimizelyService,
            IPageDialogService pageDialogService,
            IPushService pushService,
            ITravelService travelService,
            INavigationService navigationService
        ) : base(deviceService, optimizelyService, pageDialogService, pushService, travelService, navigationService)
        {
            _alrevelAirportsService = alrevelAirportsService;
            _connectivityService = connectivityService;
            _flightWebService = flightWebService;
            // Placeholder text shown until an airport is known on the first appearance.
            SelectedAirportName = Strings.SearchPage_SelectAirport;
        }

        /// <summary>
        /// The arrivals are listed when the page is opened for arrivals; a travel of one's own, or
        /// no context, lists the departures.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Handles both null parameters and a missing key; the departures default then stays.
            if (parameters?.ContainsKey(NavParamKey.TravelContext) == true)
            {
                IsContextDeparture = parameters.GetValue<TravelContext>(NavParamKey.TravelContext) != TravelContext.Arrivals;
            }
        }

        /// <summary>
        /// The airport picked on the airports page is kept in the settings; the list is searched
        /// again when it differs from the one shown. With none picked, Oslo is used.
        /// </summary>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            var airport = Settings.UserSelectedAirport ?? _alrevelAirportsService.Airport("OSL");
            // Compares by IATA code, so returning from another page with the same airport does not
            // fetch again. On the first appearance _airport is null, so it always differs.
            if (airport != null && airport.Iata != _airport?.Iata)
            {
                _airport = airport;
                SelectedAirportName = airport.ListName ?? airport.Name;
                // Fire-and-forget: PageAppearing returns immediately while the fetch runs.
                TaskEx.RunForget(Search());
            }
        }

        #region Public Properties

        public bool IsContextDeparture
        {
            get => _isContextDeparture;
            set
            {
                if (_isContextDeparture == value) return;
                _isContextDeparture = value;
                OnPropertyChanged(nameof(IsContextDeparture));
            }
        }

        private TravelContext Context => IsContextDeparture ? TravelContext.Departures : TravelContext.Arrivals;

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                if (_selectedDate == value) return;
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                // The automation text embeds the date, so it changes together with it.
                OnPropertyChanged(nameof(CalendarAutomationButtonText));
            }
        }

        /// <summary>
        /// Yesterday's flights can still be arriving; later ones than the follow range cannot be
        /// followed.
        /// </summary>
        public DateTime MinimumDate => DateTime.Today.AddDays(-1);

        /// <summary>
        /// Together with MinimumDate, the picker spans yesterday through FollowDaysAhead (30) days
        /// from today. IsflightInFollowTimerange accepts departures up to the end of that same last
        /// day.
        /// </summary>
        public DateTime MaximumDate => DateTime.Today.AddDays(FollowDaysAhead);

        /// <summary>
        /// "D" is the long date pattern of the current culture.
        /// </summary>
        public string CalendarAutomationButtonText => $"{SelectedDate:D}, {Strings.General_AutomationChangeDate}";

        public string FlightFilterText
        {
            get => _flightFilterText;
            set
            {
                if (string.Equals(_flightFilterText, value, StringComparison.Ordinal)) return;
                _flightFilterText = value;
                OnPropertyChanged(nameof(FlightFilterText));
                OnPropertyChanged(nameof(HasFlightFilterText));
            }
        }

        public bool HasFlightFilterText => FlightFilterText.IsPresent();

        public List<SearchTravelViewModel> FlightsResult
        {
            get => _flightsResult;
            set
            {
                // Raises on every assignment without an equality check, so each Filter run
                // refreshes the list even when the same instance is passed.
                _flightsResult = value;
                OnPropertyChanged(nameof(FlightsResult));
            }
        }

        public object ScrollToItem
        {
            get => _scrollToItem;
            set
            {
                // Raises even for the same item, so the view is asked to scroll again after each
                // search.
                _scrollToItem = value;
                OnPropertyChanged(nameof(ScrollToItem));
            }
        }

        public string ErrorHeader
        {
            get => _errorHeader;
            set
            {
                if (string.Equals(_errorHeader, value, StringComparison.Ordinal)) return;
                _errorHeader = value;
                OnPropertyChanged(nameof(ErrorHeader));
            }
        }

        public Color HeaderUnderlineColor => AlrevelColors.alrevel_fiolett;

        public string WarningText
        {
            get => _warningText;
            set
            {
                if (string.Equals(_warningText, value, StringComparison.Ordinal)) return;
                _warningText = value;
                OnPropertyChanged(nameof(WarningText));
                OnPropertyChanged(nameof(WarningTextHeight));
            }
        }

        /// <summary>
        /// A zero row collapses the warning entirely when there is no text.
        /// </summary>
        public GridLength WarningTextHeight => WarningText.IsPresent() ? GridLength.Auto : new GridLength(0);

        public string SelectedAirportName
        {
            get => _selectedAirportName;
            set
            {
                if (string.Equals(_selectedAirportName, value, StringComparison.Ordinal)) return;
                _selectedAirportName = value;
                OnPropertyChanged(nameof(SelectedAirportName));
                OnPropertyChanged(nameof(SelectAirportAutomationText));
            }
        }

        /// <summary>
        /// Joined without a separator; any spacing has to be in the resource string.
        /// </summary>
        public string SelectAirportAutomationText => $"{Strings.SearchPage_SearchSelectAirport}{SelectedAirportName}";

        /// <summary>
        /// The scanner is registered with the app, so scanning a boarding pass is always offered;
        /// the search field gives up a column for its button.
        /// </summary>
        public bool QrScanFeatureEnabled => true;

        /// <summary>
        /// With the scan button present, the search field spans 3 columns and the calendar sits in
        /// column 3.
        /// </summary>
        public int SearchColumnSpan => QrScanFeatureEnabled ? 3 : 4;

        public int CalendarColumn => QrScanFeatureEnabled ? 3 : 4;

        public ICommand SetContextDepartureCommand => new AsyncCommand(() => SetContext(true));

        public ICommand SetContextArrivalCommand => new AsyncCommand(() => SetContext(false));

        public ICommand NewDateTimeCommand => new AsyncCommand<object>(NewDateTime);

        public ICommand FilterTextChangedCommand => new Command<string>(FilterTextChanged);

        /// <summary>
        /// Clearing goes through the same path as typing, so it is tracked as a removed filter and
        /// the list is refiltered.
        /// </summary>
        public ICommand ClearFilterCommand => new Command(() => FilterTextChanged(string.Empty));

        public ICommand PromptFollowFlightCommand => new AsyncCommand<SearchTravelViewModel>(PromptFollowFlight);

        public ICommand GoToScannerPageCommand => new AsyncCommand(() => _navigationService.NavigateAsync(PageName.ScannerPage));

        #endregion Public Properties

        private async Task SetContext(bool departure)
        {
            // Tapping the direction that is already shown does not fetch again.
            if (IsContextDeparture == departure) return;
            IsContextDeparture = departure;
            await Search();
        }

        /// <summary>
        /// The picker has already written the date into SelectedDate; a search runs when it
        /// differs from the date last searched.
        /// </summary>
        private async Task NewDateTime(object date)
        {
            if (!(date is DateTime newDate) || newDate.Date == _searchedDate) return;
            SelectedDate = newDate.Date;
            await Search();
        }

        /// <summary>
        /// Fetches the flights of the airport, date and direction shown, then applies the filter.
        /// On today's list the first flight that has not yet left (or landed) is scrolled to.
        /// </summary>
        private async Task Search()
        {
            // Nothing to search until PageAppearing has resolved an airport.
            if (_airport == null) return;

            // Recorded before the fetch, so a picker event for the same date during the fetch is
            // ignored.
            _searchedDate = SelectedDate.Date;

            IsBusy = true;
            // Both are cleared so that Filter can set the no-result header when this search finds
            // nothing.
            ErrorHeader = null;
            ErrorMessage = null;
            var hasNet = _connectivityService.IsConnectedToInternet();
            // Without a connection the search still runs, and the results are flagged as possibly
            // outdated.
            WarningText = hasNet ? null : Strings.Error_NoInternetMightBeOutdated_TextShort;

            AppCenterAnalytics.TrackFlightSearch(_airport.Iata, Context.ToDirection().ToString(), SelectedDate.ToString("yyyy-MM-dd"), AppCenterEventCategory.OpenedFlightSearchEvent);
            var flights = await _flightWebService.SearchFlights(_airport.Iata, SelectedDate, Context.ToDirection());
            // A null result is treated as a failed fetch. The header tells "no internet" apart
            // from a general error, based on the connectivity check made before the call.
            if (flights == null)
            {
                // The empty list plus an already set ErrorHeader makes Filter keep this error
                // instead of the no-result header.
                _allFlights = new List<SearchTravelViewModel>();
                ErrorHeader = hasNet ? Strings.Error_SomethingWrong_Header : Strings.Error_NoInternet_Header;
                ErrorMessage = hasNet ? Strings.Error_CouldNotFetchData : Strings.Error_NoInternet_TextShort;
            }
            else
            {
                // Sorting by UTC time keeps the order correct across time zones and lets the
                // scroll target below be the first upcoming flight.
                _allFlights = flights.Select(f => new SearchTravelViewModel(f, Context)).OrderBy(f => f.UtcScopedDateTime).ToList();
            }

            // The filter typed before the fetch is kept and applied to the new list.
            Filter();
            IsBusy = false;

            if (SelectedDate.Date == DateTime.Today)
            {
                // For example, with flights at 08:00 and 12:00 UTC and the current time 10:00 UTC,
                // the 12:00 flight is scrolled to. When all flights are past this yields null, and
                // the list does not scroll. The target comes from the filtered list.
                ScrollToItem = FlightsResult.FirstOrDefault(f => f.UtcScopedDateTime >= DateTime.UtcNow);
            }
        }

        private void FilterTextChanged(string text)
        {
            FlightFilterText = text;
            // _airport can still be null here if the user types before any airport is resolved.
            AppCenterAnalytics.TrackFlightSearch(_airport?.Iata, Context.ToDirection().ToString(), SelectedDate.ToString("yyyy-MM-dd"),
                text.IsPresent() ? AppCenterEventCategory.AddFilterEvent : AppCenterEventCategory.RemoveFilterEvent);
            Filter();
        }

        /// <summary>
        /// Keeps the flights whose airport, airport code, flight number or airline holds the
        /// typed text, ignoring case.
        /// </summary>
        private void Filter()
        {
            var text = FlightFilterText?.Trim();
            // A null field gives a null index, and null >= 0 is false, so missing fields never
            // match. For example, "12" matches any flight whose flight number contains 12.
            FlightsResult = text.NotPresent()
                ? _allFlights
                : _allFlights.Where(f => new[] { f.Airport, f.SearchIata, f.FlightIdAirline, f.Airline }
                    .Any(s => s?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();

            // The no-result header only fills an empty slot, so a fetch error header is never
            // replaced.
            if (!FlightsResult.Any() && ErrorHeader.NotPresent())
            {
                ErrorHeader = Strings.Error_NoResult_Header;
            }
            else if (FlightsResult.Any() && ErrorHeader == Strings.Error_NoResult_Header)
            {
                ErrorHeader = null;
            }
        }

        /// <summary>
        /// Asks before following a flight that can be followed, or says why it cannot. A flight
        /// that is followed takes the user back to the page that opened the search.
        /// </summary>
        private async Task PromptFollowFlight(SearchTravelViewModel item)
        {
            if (item == null || _isFollowing) return;
            _isFollowing = true;
            try
            {
                // The screen is locked only around the leg fetch and unlocked before any dialog;
                // the finally block also unlocks it if the fetch throws.
                IsLockingScreen = true;
                var flight = await _flightWebService.FlightLeg(item.Id);
                IsLockingScreen = false;
                // The list item alone is not enough to follow; the full leg is needed for the
                // range check and the prompt.
                if (flight == null)
                {
                    await _pageDialogService.DisplayAlertAsync(Strings.SearchPage_FollowFlight_UnableToFollow, Strings.SearchPage_FollowFlight_GeneralError, Strings.Dialogs_OK);
                    return;
                }

                // The travel takes the direction shown, which IsTravelUnique compares together
                // with the flight id.
                var travel = new Travel { Flight = flight, TravelContext = Context };
                if (!IsflightInFollowTimerange(flight))
                {
                    AppCenterAnalytics.TrackFlightSearch(_airport?.Iata, null, null, AppCenterEventCategory.UnableToFollowFlight);
                    await _pageDialogService.DisplayAlertAsync(Strings.SearchPage_FollowFlight_UnableToFollow, Strings.SearchPage_FollowFlight_OldFlight, Strings.Dialogs_OK);
                }
                else if (!IsTravelUnique(travel))
                {
                    AppCenterAnalytics.TrackFlightSearch(_airport?.Iata, null, null, AppCenterEventCategory.AlreadyFollowingFlight);
                    await _pageDialogService.DisplayAlertAsync(Strings.SearchPage_FollowFlight_AlreadyFollowing, "", Strings.Dialogs_OK);
                }
                else if (await _pageDialogService.DisplayAlertAsync(PromptTitleFollowFlight(flight), PromptDescFollowFlight(flight), Strings.Dialogs_Yes, Strings.Dialogs_No))
                {
                    await SubscribeToFlightPush(flight, travel);
                    // The travel only stops being unique if SubscribeToFlightPush stored it. When
                    // storing fails, the user stays on the list after the error dialog.
                    if (!IsTravelUnique(travel))
                    {
                        await _navigationService.GoBackAsync();
                    }
                }
            }
            finally
            {
                IsLockingScreen = false;
                // Reset in finally, so a failed fetch or dialog never leaves the page refusing
                // further taps.
                _isFollowing = false;
            }
        }
    }
}
