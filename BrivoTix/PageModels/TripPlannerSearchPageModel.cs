/*
 * Drives a stop search and trip planning screen that starts from an airport passed in navigation
 * parameters. Initialize resolves the airport, starts loading that airport's departure board
 * without awaiting it, and builds the suggestion list from the user position, the departure and
 * arrival airports and stored last-used stops. Choosing a stop fills the from input first, then
 * the to input, and then switches to date selection. SearchTrip sends both stops and the picked
 * time to the CydeRa service and fills Trips. GoBack undoes that sequence one step per call, and
 * the view follows the state through change-notifying properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Extensions;
using BrivoTix.Helpers;
using BrivoTix.Services.CydeRa;
using BrivoTix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;
using Prism.Navigation;
using Prism.Services;

namespace BrivoTix.PageModels
{
    public class TripPlannerSearchPageModel : BaseContentPageModel
    {
        private readonly IAlrevelAirportsService _airportsService;
        private readonly IDeviceService _deviceService;
        private readonly ICydeRaService _cyderaService;
        private readonly ILocationService _locationService;
        private readonly IPageDialogService _pageDialogService;

        private bool dateSelectMode;
        private AlrevelAirport airport;
        private DateTime lastUpdatedTravelBoard;
        private DateTime contextNow;
        /// <summary>
        /// Set when the incoming parameter carries a Direction value. It only changes which
        /// analytics category SearchTrip reports.
        /// </summary>
        private bool fromFlightCard;
        private string arrAirportIata = string.Empty;
        private string depAirportIata = string.Empty;
        /// <summary>
        /// Holds the last route query built by SearchTrip so TripClicked can pass the same query on
        /// to the detail page.
        /// </summary>
        private string cydeRaQuery = string.Empty;
        /// <summary>
        /// The from input starts open, so StationSelected fills FromPlace before ToPlace.
        /// </summary>
        private bool fromIsInEditMode = true;
        private bool toIsInEditMode;
        private bool toPlaceIsVisible;
        private bool hasNextDepartures;
        private bool showSearchedStations;
        private bool showTrips;
        /// <summary>
        /// fromStop and toStop hold the chosen stops that SearchTrip sends. They are nulled
        /// whenever the matching text is cleared, and SearchForStops compares against them to skip
        /// searching for an already chosen name.
        /// </summary>
        private StopViewModel fromStop;
        private StopViewModel toStop;
        private bool isContextDeparture = true;
        /// <summary>
        /// Route count passed to the route query, so one search asks for at most five trips.
        /// </summary>
        private readonly int numberOfRoutes = 5;
        private bool stopSearchError;
        /// <summary>
        /// Large size while stops are being picked; SearchTrip drops it to 17 and GoBack restores
        /// 23.
        /// </summary>
        private double selectedStopPlaceFontSize = 23;

        //Dates
        private DateTime minStartDate;
        private DateTime maxEndDate;
        private DateTime selectedDate;
        private DateTime fullSelectedDate;
        private TimeSpan selectedTime;
        /// <summary>
        /// Grid row and span of the search list: 1 and 4 while the from input is open, 2 and 3 once
        /// a from stop is chosen, which leaves a row free for the chosen from stop.
        /// </summary>
        private int searchListRow = 1;
        private int searchListRowSpan = 4;

        //Layout
        private string fromPlace;
        private string toPlace;
        private string nextDeparturesLabel;
        private string nextDeparturesLatUpdated;
        private string errorMessageHeader;
        private string stopSearchErrorMessage;
        private ObservableCollection<DepartureViewModel> nextDepartures = new ObservableCollection<DepartureViewModel>();
        private ObservableCollection<StopViewModel> suggestedLastUsedStations = new ObservableCollection<StopViewModel>();
        private ObservableCollection<StopViewModel> searchedStations = new ObservableCollection<StopViewModel>();
        private ObservableCollection<PublicTransportTripViewModel> trips = new ObservableCollection<PublicTransportTripViewModel>();


        public TripPlannerSearchPageModel(
            IAlrevelAirportsService airportsService, 
            IDeviceService deviceService,
            ICydeRaService cyderaService, 
            ILocationService locationService, 
            IPageDialogService pageDialogService, 
            INavigationService navigationService)
            : base(navigationService)
        {
            _airportsService = airportsService;
            _deviceService = deviceService;
            _cyderaService = cyderaService;
            _locationService = locationService;
            _pageDialogService = pageDialogService;
            //Dates init
            MinStartDate = SelectedDate = FullSelectedDate = contextNow = DateTime.Now;
            SelectedTime = DateTime.Now.TimeOfDay;
            MaxEndDate = DateTime.Now.AddDays(90);
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Without this parameter nothing is resolved or loaded, and the page shows only its
            // default empty state.
            var param = parameters.GetValue<TripPlannerSearchPageDTO>(NavParamKey.TripPlannerSearchPageDTO);
            if (param != null)
            {
                arrAirportIata = param.ArrivalIata;
                depAirportIata = param.DepartureIata;
                fromFlightCard = param.Direction.HasValue;


                // The arrival airport is tried first. Only when it resolves does a supplied travel
                // date replace the date window, so a departure-only lookup keeps the current time
                // as the reference.
                var possibleAirport = _airportsService.Airport(arrAirportIata);
                if (possibleAirport != null)
                {
                    airport = possibleAirport;
                    if (param.TravelDate is DateTime d)
                    {
                        MinStartDate = SelectedDate = FullSelectedDate = contextNow = d;
                        SelectedTime = d.TimeOfDay;
                        MaxEndDate = d.AddDays(90);
                    }
                }
                else
                {
                    airport = _airportsService.Airport(depAirportIata);
                }

                // Stops here when Not() holds for the resolved airport, so neither departures nor
                // suggestions are loaded.
                if (airport.Not()) return;

                // LoadSuggestedStations copies the current list as its base, so emptying it first
                // keeps repeated initialisation from stacking duplicate airport entries.
                SuggestedLastUsedStations = new ObservableCollection<StopViewModel>();
                // The departure board task is handed to TaskEx.RunForget instead of being awaited,
                // so building the suggestions below goes ahead while the board is fetched. It uses
                // IsBusy rather than the pull-to-refresh flag.
                TaskEx.RunForget(LoadNextRoutesFromStation(airport.Iata, false));
                
                await LoadSuggestedStations(arrAirportIata, depAirportIata);
                // Runs after the awaited suggestions so stored stops are appended behind the user
                // location and airport entries.
                LoadLastUsedStations();
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }


        /// <summary>
        /// Builds the suggestion list in a fixed order: the current list, then a user-location
        /// entry when location is enabled, then the departure airport, then the arrival airport if
        /// its code is present. The user-location entry has an empty CydeRaId and is marked
        /// UserPosition, which StationSelected later swaps for a real position.
        /// </summary>
        private async Task LoadSuggestedStations(string arrIata, string depIata)
        {
            var airportSuggestions = new List<StopViewModel>(SuggestedLastUsedStations);
            if (await _locationService.UserLocationEnabled())
            {
                airportSuggestions.Add(new StopViewModel
                {
                    Label = this.GetText("TripPlanner.UserLocation"),
                    UserPosition = true,
                    CydeRaId = string.Empty
                });
            }

            var dep = _airportsService.Airport(depIata);
            if (dep != null)
            {
                airportSuggestions.Add(new StopViewModel {Label = dep.ListName, CydeRaId = dep.AirportCydeRaId});
            }

            if (arrIata.IsPresent())
            {
                var arr = _airportsService.Airport(arrIata);
                if (arr != null)
                {
                    airportSuggestions.Add(new StopViewModel {Label = arr.ListName, CydeRaId = arr.AirportCydeRaId});
                }
            }

            // Assigning a new collection, rather than adding to the bound one, raises a single
            // change notification for the whole list.
            SuggestedLastUsedStations = new ObservableCollection<StopViewModel>(airportSuggestions);
        }

        private void LoadLastUsedStations()
        {
            var trimStations = new List<StopViewModel>(SuggestedLastUsedStations);
            // A missing stored list is treated as empty, and entries without a CydeRaId are
            // skipped, so only stops that can be queried are suggested.
            foreach (var lastUsedStop in Settings.LastUsedStationsCydeRa ?? new List<StopViewModel>())
            {
                if (lastUsedStop.CydeRaId.IsPresent())
                {
                    trimStations.Add(lastUsedStop);
                }
            }

            SuggestedLastUsedStations = new ObservableCollection<StopViewModel>(trimStations);
        }

        /// <summary>
        /// This setter and the others below return early when the value is unchanged, so bindings
        /// are notified only on real changes. Related computed properties are raised before the
        /// property itself.
        /// </summary>
        public bool DateSelectMode
        {
            get => dateSelectMode;
            set
            {
                if (dateSelectMode == value) return;

                dateSelectMode = value;
                OnPropertyChanged(nameof(ShowCloseButton));
                OnPropertyChanged(nameof(DateSelectMode));
            }
        }

        public bool FromIsInEditMode
        {
            get => fromIsInEditMode;
            set
            {
                if (fromIsInEditMode == value) return;

                fromIsInEditMode = value;
                // ClearSearchTextCommand returns a new command on each read and ClearSearchText
                // branches on FromIsInEditMode, so the binding is told to fetch it again when the
                // mode flips.
                OnPropertyChanged(nameof(ClearSearchTextCommand));
                OnPropertyChanged(nameof(FromIsInEditMode));
            }
        }

        /// <summary>
        /// True while no from stop name is shown, which is the state in which the close button is
        /// hidden.
        /// </summary>
        public bool IsNotInEditContext => FromPlace.NotPresent();

        public bool ShowCloseButton
        {
            get
            {
                // On iOS the close button is also hidden during date selection; other platforms
                // only check whether a from place is set.
                if (Device.RuntimePlatform == Device.iOS) return (!dateSelectMode && !IsNotInEditContext);

                return !IsNotInEditContext;
            }
        }

        public bool ToIsInEditMode
        {
            get => toIsInEditMode;
            set
            {
                if (toIsInEditMode == value) return;

                toIsInEditMode = value;
                OnPropertyChanged(nameof(ToIsInEditMode));
            }
        }

        public bool ToPlaceIsVisible
        {
            get => toPlaceIsVisible;
            set
            {
                if (toPlaceIsVisible == value) return;

                toPlaceIsVisible = value;
                OnPropertyChanged(nameof(ToPlaceIsVisible));
            }
        }

        public bool HasNextDepartures
        {
            get => hasNextDepartures;
            set
            {
                if (hasNextDepartures == value) return;

                hasNextDepartures = value;
                OnPropertyChanged(nameof(HasNextDepartures));
            }
        }

        public bool ShowSearchedStations
        {
            get => showSearchedStations;
            set
            {
                if (showSearchedStations == value) return;

                showSearchedStations = value;
                OnPropertyChanged(nameof(ShowSearchedStations));
            }
        }

        public bool ShowTrips
        {
            get => showTrips;
            set
            {
                if (showTrips == value) return;

                showTrips = value;
                OnPropertyChanged(nameof(SuggestionLastUsedTitleRow));
                OnPropertyChanged(nameof(SuggestionLastUsedListRow));
                OnPropertyChanged(nameof(ShowTrips));
            }
        }

        /// <summary>
        /// ErrorMessage is set through the base class, which is not shown, so only the header
        /// setter here raises HasError and EmptyMessageUnderline.
        /// </summary>
        public bool HasError => ErrorMessage.IsPresent() || ErrorMessageHeader.IsPresent();

        public bool IsContextDeparture
        {
            get => isContextDeparture;
            set
            {
                if (isContextDeparture == value) return;

                isContextDeparture = value;
                OnPropertyChanged(nameof(IsContextDeparture));
            }
        }

        public bool ShowDatePicker => Device.RuntimePlatform == Device.Android;

        public bool StopSearchError
        {
            get => stopSearchError;
            set
            {
                if (stopSearchError == value) return;

                stopSearchError = value;
                OnPropertyChanged(nameof(StopSearchError));
            }
        }

        /// <summary>
        /// Picks the underline colour from the error state: one colour constant when there is no
        /// error and another when an error text is set.
        /// </summary>
        public Color EmptyMessageUnderline => !HasError ? AlrevelColors.alrevel_varselGul : AlrevelColors.alrevel_varselRod;

        /// <summary>
        /// Both heights fall to zero while trips are shown, which collapses the suggestion section;
        /// ShowTrips raises both so the layout updates.
        /// </summary>
        public double SuggestionLastUsedTitleRow => ShowTrips ? 0 : 35;

        public double SuggestionLastUsedListRow => ShowTrips ? 0 : 60;

        public double SelectedStopPlaceFontSize
        {
            get => selectedStopPlaceFontSize;
            set
            {
                if (selectedStopPlaceFontSize == value) return;

                selectedStopPlaceFontSize = value;
                OnPropertyChanged(nameof(SelectedStopPlaceFontSize));
            }
        }

        public double LastUpdatedRow => NextDeparturesLatUpdated.IsPresent() ? 15 : 0;

        //Dates
        public DateTime MinStartDate
        {
            get => minStartDate;
            set
            {
                if (DateTime.Equals(minStartDate, value)) return;

                minStartDate = value;
                OnPropertyChanged(nameof(MinStartDate));
            }
        }

        public DateTime MaxEndDate
        {
            get => maxEndDate;
            set
            {
                if (DateTime.Equals(maxEndDate, value)) return;

                maxEndDate = value;
                OnPropertyChanged(nameof(MaxEndDate));
            }
        }

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                if (DateTime.Equals(selectedDate, value)) return;

                selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        public DateTime FullSelectedDate
        {
            get => fullSelectedDate;
            set
            {
                if (DateTime.Equals(fullSelectedDate, value)) return;

                fullSelectedDate = value;
                OnPropertyChanged(nameof(FullSelectedDate));
            }
        }

        public TimeSpan SelectedTime
        {
            get => selectedTime;
            set
            {
                if (TimeSpan.Equals(selectedTime, value)) return;

                selectedTime = value;
                OnPropertyChanged(nameof(SelectedTime));
            }
        }

        public int SearchListRow
        {
            get => searchListRow;
            set
            {
                if (searchListRow == value) return;

                searchListRow = value;
                OnPropertyChanged(nameof(SearchListRow));
            }
        }

        public int SearchListRowSpan
        {
            get => searchListRowSpan;
            set
            {
                if (searchListRowSpan == value) return;

                searchListRowSpan = value;
                OnPropertyChanged(nameof(SearchListRowSpan));
            }
        }

        /// <summary>
        /// The time picker spans two rows on iOS and one row elsewhere.
        /// </summary>
        public int TimerRowSpan => Device.RuntimePlatform == Device.iOS ? 2 : 1;

        public string FromPlace
        {
            get => fromPlace;
            set
            {
                // Ordinal comparison, so a change in case alone still counts as a new value.
                if (string.Equals(fromPlace, value, StringComparison.Ordinal)) return;

                fromPlace = value;
                // The close button and the edit-context flag are derived from FromPlace, so both
                // are raised with it.
                OnPropertyChanged(nameof(IsNotInEditContext));
                OnPropertyChanged(nameof(ShowCloseButton));
                OnPropertyChanged(nameof(FromPlace));
            }
        }


        public string ToPlace
        {
            get => toPlace;
            set
            {
                if (string.Equals(toPlace, value, StringComparison.Ordinal)) return;

                toPlace = value;
                OnPropertyChanged(nameof(ToPlace));
            }
        }

        public string NextDeparturesLabel
        {
            get => nextDeparturesLabel;
            set
            {
                if (string.Equals(nextDeparturesLabel, value, StringComparison.Ordinal)) return;

                nextDeparturesLabel = value;
                OnPropertyChanged(nameof(NextDeparturesLabel));
            }
        }

        public string NextDeparturesLatUpdated
        {
            get => nextDeparturesLatUpdated;
            set
            {
                if (string.Equals(nextDeparturesLatUpdated, value, StringComparison.Ordinal)) return;

                nextDeparturesLatUpdated = value;
                OnPropertyChanged(nameof(LastUpdatedRow));
                OnPropertyChanged(nameof(NextDeparturesLatUpdated));
            }
        }

        public string ErrorMessageHeader
        {
            get => errorMessageHeader;
            set
            {
                if (string.Equals(errorMessageHeader, value, StringComparison.Ordinal)) return;

                errorMessageHeader = value;
                OnPropertyChanged(nameof(HasError));
                OnPropertyChanged(nameof(EmptyMessageUnderline));
                OnPropertyChanged(nameof(ErrorMessageHeader));
            }
        }

        public string StopSearchErrorMessage
        {
            get => stopSearchErrorMessage;
            set
            {
                if (string.Equals(stopSearchErrorMessage, value, StringComparison.Ordinal)) return;

                stopSearchErrorMessage = value;
                OnPropertyChanged(nameof(StopSearchErrorMessage));
            }
        }
        

        public ObservableCollection<DepartureViewModel> NextDepartures
        {
            get => nextDepartures;
            set
            {
                // ObservableCollection does not override Equals, so this compares references: a
                // new collection with the same items still notifies, while Clear and Add on the
                // same instance go through the collection's own events.
                if (Equals(NextDepartures, value)) return;

                nextDepartures = value;
                OnPropertyChanged(nameof(NextDepartures));
            }
        }

        public ObservableCollection<StopViewModel> SuggestedLastUsedStations
        {
            get => suggestedLastUsedStations;
            set
            {
                if (Equals(SuggestedLastUsedStations, value)) return;

                suggestedLastUsedStations = value;
                OnPropertyChanged(nameof(SuggestedLastUsedStations));
            }
        }

        public ObservableCollection<StopViewModel> SearchedStations
        {
            get => searchedStations;
            set
            {
                if (Equals(SearchedStations, value)) return;

                searchedStations = value;
                OnPropertyChanged(nameof(SearchedStations));
            }
        }

        public ObservableCollection<PublicTransportTripViewModel> Trips
        {
            get => trips;
            set
            {
                if (Equals(Trips, value)) return;

                trips = value;
                OnPropertyChanged(nameof(Trips));
            }
        }

        /// <summary>
        /// Each command property builds a new command object every time it is read, so a binding
        /// holds whichever instance it read last.
        /// </summary>
        public ICommand GoBackCommand => new AsyncCommand(async () => await GoBack());

        public ICommand LoadNextRoutesFromStationCommand => new AsyncCommand(RefreshNextRoutesFromStation);
        public ICommand StationSelectedCommand => new AsyncCommand<StopViewModel>(StationSelected);
        public ICommand StoppedTypeCommand => new AsyncCommand<string>(SearchForStops);
        public ICommand SearchTripCommand => new AsyncCommand(SearchTrip);
        public ICommand TripClickedCommand => new AsyncCommand<PublicTransportTripViewModel>(TripClicked);
        public ICommand ClearSearchTextCommand => new Command(ClearSearchText);

        //Datepicker
        public ICommand CancelTripDateCommand => new AsyncCommand(GoBack);
        /// <summary>
        /// These two commands switch the search between "depart at" and "arrive by"; SearchTrip
        /// passes the negated flag to the route query.
        /// </summary>
        public ICommand SetContextArrivalCommand => new Command(() => IsContextDeparture = false);
        public ICommand SetContextDepartureCommand => new Command(() => IsContextDeparture = true);


        /// <summary>
        /// Parameter bag read by Initialize. ArrivalIata is looked up first, DepartureIata is the
        /// fallback, a Direction value marks the flight-card entry point, and TravelDate, when set,
        /// moves the date window.
        /// </summary>
        internal class TripPlannerSearchPageDTO
        {
            public string ArrivalIata { get; set; }
            public string DepartureIata { get; set; }
            public Direction? Direction { get; set; }
            public DateTime? TravelDate { get; set; }
        }

        #region Methods
        //Navigation
        async Task GoBack()
        {
            // With a screen reader active, StationSelected hides the departure list during date
            // selection; this brings it back when departures exist.
            if (_deviceService.IsScreenReaderActive())
                HasNextDepartures = NextDepartures.Any();

            DateSelectMode = false;
            ShowTrips = ShowSearchedStations = false;
            // Every back step drops a pending date choice and resets the picker to the reference
            // time, whichever branch runs below.
            SelectedDate = FullSelectedDate = MinStartDate = contextNow;

            //If no input page is open, clear the destination and reopen the destination input
            if (!ToIsInEditMode && !FromIsInEditMode)
            {
                // Example: both stops chosen and the date view shown. Back clears the destination,
                // restores the large font and reopens the to input, while the from stop stays.
                ToPlace = string.Empty;
                toStop = null;
                SelectedStopPlaceFontSize = 23;
                ToIsInEditMode = true;
                ErrorMessageHeader = ErrorMessage = string.Empty;
                HasNextDepartures = NextDepartures.Any();
            }
            //If destination input page is open, close it and open departure input page
            else if (!FromIsInEditMode)
            {
                ToIsInEditMode = false;
                // Clearing FromPlace hides the close button again, and the search list returns to
                // row 1 with span 4.
                FromPlace = string.Empty;
                fromStop = null;
                SearchListRow = 1;
                SearchListRowSpan = 4;

                FromIsInEditMode = true;
            }
            //If departure input page is open, close entire page
            else
            {
                await _navigationService.GoBackAsync();
            }
        }

        async Task RefreshNextRoutesFromStation()
        {
            // A manual refresh moves the reference time to now, so both the board query and the
            // header label reflect the moment of the refresh.
            contextNow = DateTime.Now;
            await LoadNextRoutesFromStation(airport?.Iata, true);
        }

        /// <summary>
        /// isRefreshing picks which indicator is shown: the pull-to-refresh flag for refreshes and
        /// IsBusy for the first load. The finally block resets both however the call ends.
        /// </summary>
        async Task LoadNextRoutesFromStation(string iata, bool isRefreshing)
        {
            if (isRefreshing) IsRefreshing = true;
            else IsBusy = true;
            try
            {
                // The airport code is mapped to a station id, and the board is queried at
                // contextNow.
                var stationId = _airportsService.GetCydeRaAirportNonFlightsStationID(iata);
                var stationBoard = await _cyderaService.Query<StationData>(CydeRaHelper.GetStationBoardQuery(stationId, contextNow));

                IsRefreshing = false;

                //Network error?
                if (stationBoard == null && NextDepartures.Any())
                {
                    ErrorMessageHeader = ErrorMessage = string.Empty;
                    NextDeparturesLatUpdated = this.GetText("TripPlanner.LastUpdated") + " " + lastUpdatedTravelBoard.ToString("HH:mm");
                    return;
                }
                //No result?
                if (NextDepartures.Any() is false && stationBoard == null)
                {
                    ErrorMessageHeader = this.GetText("TripPlanner.NoSearchResult");
                    ErrorMessage = this.GetText("TripPlanner.NoSearchResultDescription");
                    return;
                }

                // Only a non-null board reaches this point. The old list is replaced, the
                // last-updated line is hidden, and the load time is recorded for later failed
                // refreshes.
                NextDepartures.Clear();
                NextDeparturesLatUpdated = string.Empty;
                lastUpdatedTravelBoard = DateTime.Now;

                foreach (var estimatedCall in stationBoard.Data.StopPlace.EstimatedCalls)
                {
                    //Trim flight trips
                    if (estimatedCall.ServiceJourney.JourneyPattern.Line.TransportMode != Mode.Air)
                    {
                        NextDepartures.Add(new DepartureViewModel
                        {
                            PublicCode = estimatedCall.ServiceJourney.JourneyPattern.Line.PublicCode ?? "",
                            PublicCodeBackColour = estimatedCall.ServiceJourney.JourneyPattern.Line.Presentation.Colour.IsPresent() ? "#" + estimatedCall.ServiceJourney.JourneyPattern.Line.Presentation.Colour : "#FFFFFFFF",
                            PublicCodeTextColour = estimatedCall.ServiceJourney.JourneyPattern.Line.Presentation.TextColour.IsPresent() ? "#" + estimatedCall.ServiceJourney.JourneyPattern.Line.Presentation.TextColour : "#000000",
                            FrontText = " - " + estimatedCall.DestinationDisplay.FrontText,
                            ContractorName = Environment.NewLine + estimatedCall.ServiceJourney.JourneyPattern.Line.Authority.Name,
                            DepartureTime = estimatedCall.ExpectedDepartureTime.ToString("HH\\:mm"),
                            IconName = estimatedCall.ServiceJourney.JourneyPattern.Line.GetTransportIcon()
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while querying or mapping the board ends here and leaves the list
                // as it was at the moment of failure.
                ErrorMessageHeader = this.GetText("Error.Oops");
                ErrorMessage = this.GetText("TripPlanner.CouldNotFetchRoute");
            }
            finally
            {

                IsBusy = IsRefreshing = false;
                // The header is rebuilt even after errors, from localized text, the airport's list
                // name, contextNow's date passed through HumanIfTodayOrTomorrow with "dd.MM" and
                // lowercased, and the time as HH:mm.
                NextDeparturesLabel = this.GetText("TripPlanner.NextDepartures") + " " + this.GetText("TripPlanner.NextDeparturesFrom") + " " + airport?.ListName + " " +
                                      contextNow.HumanIfTodayOrTomorrow("dd.MM").ToLower() + ": " + contextNow.ToString("HH:mm");
                // HasNextDepartures is derived from the list after every load, including failed
                // ones.
                HasNextDepartures = NextDepartures.Any();
            }
        }

        async Task StationSelected(StopViewModel stopSuggestion)
        {
            // Returns when neither input is open, which is during date selection or while trips
            // are shown, or when no suggestion is passed.
            if (((!FromIsInEditMode && !ToIsInEditMode) || stopSuggestion == null) is true) return;

            //Remove search page overlay and reset search
            ShowSearchedStations = false;
            SearchedStations.Clear();

            // The stop is stored as last used before position lookup, so a user-location entry
            // reaches AddToLastUsed unchanged, and that method skips it.
            AddToLastUsed(stopSuggestion);

            //If station is user location station

            if (stopSuggestion.UserPosition)
            {
                // The screen stays locked while the device position is fetched. A null position
                // shows an alert and leaves both inputs as they were.
                IsLockingScreen = true;
                var location = await _locationService.GetPositionAsync();
                IsLockingScreen = false;

                if (location == null)
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("TripPlanner.UserLocationError"), "Ok");
                    return;
                }
                stopSuggestion.Location = new Location(location.Latitude, location.Longitude);
            }

            //Close from input and transfer info to to input or closes all inputs
            if (FromIsInEditMode)
            {
                FromIsInEditMode = false;
                //Take first part of the station name (streetname)
                FromPlace = stopSuggestion.Label.Split(',').First();
                fromStop = stopSuggestion;
                SearchListRow = 2;
                SearchListRowSpan = 3;

                // Opening the to input right after closing the from input moves the same
                // suggestion list on to the destination step.
                ToIsInEditMode = true;
            }
            else
            {
                ToPlace = stopSuggestion.Label.Split(',').First();
                toStop = stopSuggestion;

                // Date UI
                DateSelectMode = true;

                if (_deviceService.IsScreenReaderActive())
                    HasNextDepartures = false;

                ToIsInEditMode = false;

                //Reset dates
                SelectedDate = contextNow;
                SelectedTime = contextNow.TimeOfDay;
            }
        }

        void AddToLastUsed(StopViewModel station)
        {
            // Airport stops and the user-location entry are never stored, since airports already
            // appear as fixed suggestions.
            if (_airportsService.AirportIsCyderaStation(station.CydeRaId) != null || station.UserPosition) return;

            var lastStops = Settings.LastUsedStationsCydeRa ?? new List<StopViewModel>();

            //Remove existing duplicate
            var exists = lastStops.FirstOrDefault(st => st.CydeRaId?.Equals(station.CydeRaId) ?? false);
            if (exists != null)
            {
                lastStops.Remove(exists);
            }


            station.LastUsed = true;
            lastStops.Insert(0, station);
            // The newest stop goes first and the list is capped at five. Example: stored C,A,B,D,E
            // and then choosing F gives F,C,A,B,D,E, trimmed to F,C,A,B,D; choosing A instead
            // gives A,C,B,D,E.
            lastStops = lastStops.Take(5).ToList();
            Settings.LastUsedStationsCydeRa = new List<StopViewModel>(lastStops);

            //Take out 'normal' last used
            var list = SuggestedLastUsedStations.Where(st => !st.LastUsed).ToList();
            list.AddRange(lastStops);
            SuggestedLastUsedStations = new ObservableCollection<StopViewModel>(list);
        }

        void ClearSearchText()
        {
            // Clears whichever input is open: the from side while it is in edit mode, otherwise
            // the to side. Nulling the stop lets the same name be searched again.
            ShowSearchedStations = false;
            if (FromIsInEditMode)
            {
                FromPlace = string.Empty;
                fromStop = null;
            }
            else
            {
                ToPlace = string.Empty;
                toStop = null;
            }
        }

        async Task SearchForStops(string searchTerm)
        {
            // Skips an empty term, and also skips a term equal to the name of a stop that is
            // already chosen. Example: with fromStop set and FromPlace "Oslo S", text that changes
            // back to "Oslo S" triggers no search.
            if (searchTerm.NotPresent() || fromStop != null && searchTerm.Equals(FromPlace) || toStop != null && searchTerm.Equals(ToPlace))
                return;
            ErrorMessage = ErrorMessageHeader = string.Empty;
            StopSearchError = ShowSearchedStations = false;
            // Errors and the previous results are cleared before the call, so a failed search
            // never shows old matches.
            SearchedStations.Clear();
            try
            {
                var query = await _cyderaService.GetStations(searchTerm);

                if (query is null || (query != null && !query.Features.Any()))
                {
                    StopSearchErrorMessage = this.GetText("TripPlanner.NoStationsResultDescription");
                    StopSearchError = true;
                    
                }
                else
                {
                    foreach (var estimatedCall in query.Features)
                    {
                        SearchedStations.Add(new StopViewModel()
                        {
                            CydeRaId = estimatedCall.Properties.Id,
                            Label = estimatedCall.Properties.Label,
                            Categories = estimatedCall.Properties.Category.Distinct().ToList(),
                            Location = new Location(estimatedCall.Geometry.Coordinates[1], estimatedCall.Geometry.Coordinates[0])
                        });
                    }
                }
            }
            catch (Exception)
            {
                StopSearchErrorMessage = this.GetText("TripPlanner.CouldNotFetchStation");
                StopSearchError = true;
            }
            finally
            {
                // The overlay is shown after every search, with either the matches or the
                // stop-search error text.
                ShowSearchedStations = true;
            }
        }

        async Task SearchTrip()
        {
            try
            {
                IsLockingScreen = true;

                DateSelectMode = false;
                // The analytics category depends on the entry point. The action is "from airport"
                // when the from label equals any airport's list name, otherwise "to airport" for
                // the destination, otherwise "neither".
                var from = fromFlightCard ? AppCenterEventCategory.TripPlannerSearchEventNameFC : AppCenterEventCategory.TripPlannerSearchEventName;
                var isFrom = _airportsService.GetAllAirports().FirstOrDefault(a => a.ListName.Equals(fromStop.Label)) != null;
                var isTo = _airportsService.GetAllAirports().FirstOrDefault(a => a.ListName.Equals(toStop.Label)) != null;

                var action = isFrom ? AppCenterEventCategory.TripPlannerSearchEventFromAirport : isTo ? AppCenterEventCategory.TripPlannerSearchEventToAirport : AppCenterEventCategory.TripPlannerSearchEventNeither;
                AppCenterAnalytics.TrackEventTripPlanner(from, action);

                // The time always comes from FullSelectedDate. The date comes from it only on iOS;
                // on Android SelectedDate is set by the separate date picker that ShowDatePicker
                // enables.
                SelectedTime = FullSelectedDate.TimeOfDay;
                if (Device.RuntimePlatform == Device.iOS)
                    SelectedDate = FullSelectedDate.Date;

                ErrorMessageHeader = ErrorMessage = string.Empty;
                Trips.Clear();
                // Local date plus time is converted to UTC before formatting, and the offset is
                // written as a fixed +0000. Example: 12:30 picked on a device at UTC+2 is sent as
                // 10:30:00+0000.
                var timeFromPicker = SelectedDate.Date.Add(SelectedTime).ToUniversalTime();

                //2020-06-19T10:30:00+0000
                var tripSearchTime = timeFromPicker.ToString("yyyy-MM-ddTHH:mm:ss+0000", CultureInfo.InvariantCulture);

                // The negated flag marks an arrive-by search. The query string is kept for the
                // detail page.
                cydeRaQuery = CydeRaHelper.GetRouteQuery(fromStop, toStop, numberOfRoutes, tripSearchTime, !IsContextDeparture);
                var queryResult = await _cyderaService.Query<TripData>(cydeRaQuery);

                var tripPatterns = queryResult.Data.Trip.TripPatterns;

                // An empty or missing pattern list shows the no-result message and hides the
                // departure list; the finally block still shows the trips area.
                if (tripPatterns is null || (tripPatterns != null && !tripPatterns.Any()))
                {
                    IsLockingScreen = false;
                    HasNextDepartures = false;

                    ErrorMessageHeader = this.GetText("TripPlanner.NoSearchResult");
                    ErrorMessage = this.GetText("TripPlanner.NoSearchResultDescription");

                    return;
                }

                foreach (var tripPattern in tripPatterns)
                {
                    // Each trip pattern becomes one row, in the order the service returned them.
                    Trips.Add(new PublicTransportTripViewModel(tripPattern));
                }
            }
            catch (Exception)
            {
                ErrorMessageHeader = this.GetText("Error.Oops");
                ErrorMessage = this.GetText("TripPlanner.CouldNotFetchRoute");
            }
            finally
            {
                // Runs on success, on error and on the early return: the lock is released, the
                // smaller font is applied, and the trips area is shown, with the error text when
                // the search failed.
                IsLockingScreen = false;
                SelectedStopPlaceFontSize = 17;
                ShowTrips = true;
            }
        }

        async Task TripClicked(PublicTransportTripViewModel trip)
        {
            // A null tap does nothing. Otherwise the screen stays locked for half a second and
            // during navigation, and is released once NavigateAsync returns.
            if (trip == null) return;

            IsLockingScreen = true;

            await Task.Delay(500);

            // The detail page receives the shown names, the tapped trip and the route query that
            // produced it.
            var detailParam = new NavigationParameters
            {
                {
                    NavParamKey.TripPlannerDetailDTO,
                    new TripPlannerDetailPageModel.TripPlannerDetailDTO()
                    {
                        FromPlaceName = FromPlace,
                        ToPlaceName = ToPlace,
                        Trip = trip,
                        Query = cydeRaQuery
                    }
                }
            };

            await _navigationService.NavigateAsync(PageName.TripPlannerDetailPageName, detailParam);

            IsLockingScreen = false;
        }
        #endregion
    }
}
