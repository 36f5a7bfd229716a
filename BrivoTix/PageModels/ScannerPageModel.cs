/*
 * Turns a camera scan into flight lookups and an offer to follow the first flight found. The
 * scanner view binds OnScanResultCommand, which moves each result onto the main thread. There, the
 * IsScanning flag lets only one result be handled at a time. Aztec and Data Matrix codes are
 * parsed as boarding passes, and each leg becomes a ParsedFlight whose FlightId is sent to the
 * flight web service. The legs that come back go to PromptFollowFlightsAsync, which asks the user
 * before subscribing to pushes. Every step reports an analytics event in the scan-boarding-pass
 * category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Helpers;
using BrivoTix.Helpers.FlightScannerParser;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.AirportService;
using BrivoTix.Services.BagTagService;
using BrivoTix.Services.PushService;
using FlightsApi.Shared.Business.Flights.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using ZXing;

namespace BrivoTix.PageModels
{
    public class ScannerPageModel : TripsBasePageModel
    {
        /// <summary>
        /// Services injected through the constructor; the others passed to the base class are
        /// reached through its inherited fields such as _pageDialogService and _optimizelyService.
        /// </summary>
        private readonly IAirportService _airportService;
        private readonly IAlrevelAirportsService _alrevelAirportsService;
        private readonly IBagTagService _bagTagService;
        private readonly IFlightWebService _flightWebService;
        private string testFlight = "M1TRAVELER/SAMPLE     ELYE3V8 OSLKSUSK 2303 319M012E0072 32C>50B2WM9319BSK 1211724659025300 SK*30002001";

        public ScannerPageModel(
            IAirportService airportService,
            IAlrevelAirportsService alrevelAirportsService,
            IBagTagService bagTagService,
            IDeviceService deviceService,
            IOptimizelyService optimizelyService,
            IFlightWebService flightWebService,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IPushService pushService,
            ITravelService travelService
        ) : base(deviceService, optimizelyService, pageDialogService, pushService, travelService, navigationService)
        {
            _airportService = airportService;
            _alrevelAirportsService = alrevelAirportsService;
            _bagTagService = bagTagService;
            _flightWebService = flightWebService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // This opened event is tracked once per initialization, while the Optimizely QR-opened
            // event below fires on every navigation to the page.
            TrackScanBoardingPassEvent(AppCenterEventCategory.ScannerViewOpened);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _optimizelyService.TrackQRScanOpened();
        }
        /// <summary>
        /// Gate for OnScanResult: while false, extra results from the camera are ignored, so one
        /// scan cannot start several lookups and dialogs.
        /// </summary>
        bool isScanning = true;
        public bool IsScanning
        {
            get => isScanning;
            set
            {
                SetProperty(ref isScanning, value);
            }
        }
        /// <summary>
        /// Both properties build a new command each time they are read; the scan command only
        /// queues work and returns at once.
        /// </summary>
        public ICommand OnScanResultCommand => new Command<Result>(InvokeScanOnMainThread);
        public ICommand AbortScanningCommand => new AsyncCommand(OnAbortScanningAsync);

        private async Task OnAbortScanningAsync()
        {
            TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningAborted);
            await _navigationService.GoBackAsync();
        }

        private void InvokeScanOnMainThread(Result result)
        {
            // Marshalling to the main thread means the IsScanning check and set in OnScanResult
            // always run on one thread, so two quick results cannot both pass the gate.
            Device.BeginInvokeOnMainThread(async () => await OnScanResult(result));
        }

        private async Task OnScanResult(Result result)
        {
            if (!IsScanning)
                return;

            // The screen is locked and scanning is paused before any await, so results arriving
            // during the dialogs or web calls are dropped.
            IsLockingScreen = true;
            IsScanning = false;
            _optimizelyService.TrackQRScanOpened();

            switch (result.BarcodeFormat)
            {
                // ITF barcodes are tracked as bag tags but are only answered with a not-supported
                // alert; no lookup is made.
                case BarcodeFormat.ITF:
                    TrackScanBoardingPassEvent(AppCenterEventCategory.ScannedBagTag);
                    await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_NotSupportedFormat, Strings.Dialogs_OK);

                    break;
                // Data Matrix and Aztec are the formats boarding passes use, and both take the
                // same parsing path.
                case BarcodeFormat.DATA_MATRIX:
                case BarcodeFormat.AZTEC:
                    TrackScanBoardingPassEvent(AppCenterEventCategory.ScannedBoardingPass);
                    await ScanBoardingPassOrFlightTicket(result.Text);
                    break;

                default:
                    TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningFailed);
                    await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_WrongFormat, Strings.Dialogs_OK);
                    IsLockingScreen = false;
                    IsScanning = true;
                    break;
            }
            // Runs after every case, including the error alerts, so the scanner is live again once
            // the user has dismissed any dialog.
            IsLockingScreen = false;
            IsScanning = true;
        }

        /// <summary>
        /// Same lookup as the boarding-pass path, but the legs come from the bag tag service and
        /// carry no traveller name or seat; a null result or no matching legs ends in the
        /// no-flights alert.
        /// </summary>
        private async Task ScanBagTagAsync(long scannedText)
        {
            var bagTagInfo = _bagTagService.GetFlightsFromBagTag(scannedText);
            if (bagTagInfo == null)
            {
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_NoFlights,
                Strings.Dialogs_OK);
                return;
            }

            var flightIds = new List<ParsedFlight>();
            foreach (var bag in bagTagInfo.BagSegment)
            {
                flightIds.Add(new ParsedFlight
                {
                    FlightId = $"{bag.FlightId}-{bag.DepartureAirportIata}-{bag.ArrivalAirportIata}-{bag.Sobt:yyyyMMdd}",
                });
            }
            var flights = await GetFlightLegsFromFlightId(flightIds);
            if (!flights.Any())
            {
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_NoFlights,
                Strings.Dialogs_OK);
            }
            else
            {
                await PromptFollowFlightsAsync(flights);
            }
        }
        private async Task ScanBoardingPassOrFlightTicket(string scannedText)
        {
            // A null result means the text could not be read as a boarding pass, and the method
            // stops with the no-flights alert.
            var boardingpassInformation = FlightScannerParser.ParseAZTEC(scannedText);


            if (boardingpassInformation == null)
            {
                TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningBoardingPass_FlightNotParsed);
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_NoFlights,
                Strings.Dialogs_OK);
                return;
            }
            _optimizelyService.TrackQRScannedResult("BoradingPass");

            var flightIds = new List<ParsedFlight>();
            // A pass can hold several legs; each is tracked with its route and turned into one
            // lookup ID carrying the passenger name and that leg's seat.
            foreach (var item in boardingpassInformation.FlighLegs)
            {
                TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningBoardingPass_FlightParsed, item.FromIata, item.ToIata);
                // For example, carrier "XX", number "123", from "AAA" to "BBB" gives
                // "XX123-AAA-BBB-" followed by the eight-digit yyyyMMdd flight date.
                flightIds.Add(new ParsedFlight
                {
                    FlightId = $"{item.OperatingCarrierDesignator}{item.FlightNumber}-{item.FromIata}-{item.ToIata}-{item.FlightDate:yyyyMMdd}",
                    TravelersName = boardingpassInformation.PassengerName,
                    TravelersSeat = item.SeatNumber

                });
            }
            var flights = await GetFlightLegsFromFlightId(flightIds);
            if (!flights.Any())
            {
                TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningBoardingPass_FlightNotFound);
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.ScannerPage_NoFlights,
                    Strings.Dialogs_OK);
            }
            else
            {
                TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningBoardingPass_FlightFound);
                await PromptFollowFlightsAsync(flights);
            }
        }

        /// <summary>
        /// Looks legs up one after another, in the order given. Legs the service returns as null
        /// are skipped, so the list may be shorter than the input or empty.
        /// </summary>
        private async Task<List<FormattedLegFlightItem>> GetFlightLegsFromFlightId(List<ParsedFlight> flightIds)
        {
            var flights = new List<FormattedLegFlightItem>();
            foreach (var flightId in flightIds)
            {
                var flight = await GetFlightLeg(flightId.FlightId);
                if (flight != null)
                {
                    // Name and seat come from the scan, not the web service, so they are copied
                    // onto each returned item.
                    flight.TravelersName = flightId.TravelersName;
                    flight.TravelersSeat = flightId.TravelersSeat;
                    flights.Add(flight);
                }
            }
            return flights;
        }

        private async Task<FormattedLegFlightItem> GetFlightLeg(string flightId)
        {
            return await _flightWebService.FlightLeg(flightId);
        }

        private async Task PromptFollowFlightsAsync(List<FormattedLegFlightItem> flightsToFollow)
        {
            // Only the first found leg is offered for following. Both callers check Any() first,
            // so First() is not reached with an empty list.
            var flightItem = flightsToFollow.First();

            if (flightItem != null)
            {
                var isInFollowTimerange = IsflightInFollowTimerange(flightItem);
                var travel = new Travel
                {
                    Flight = flightItem,
                    TravelContext = TravelContext.travel
                };
                // The user is asked only when the flight is both not yet saved and within the
                // follow time range; otherwise allowPrompt stays false and a branch below explains
                // why.
                var allowPrompt = IsTravelUnique(travel) && isInFollowTimerange;
                if (allowPrompt)
                {
                    // The Yes/No answer replaces allowPrompt, so a No falls through to the
                    // branches below with both conditions true.
                    allowPrompt = await _pageDialogService.DisplayAlertAsync(
                        PromptTitleFollowFlight(flightItem),
                        PromptDescFollowFlight(flightItem),
                        Strings.Dialogs_Yes,
                        Strings.Dialogs_No);
                }

                if (allowPrompt)
                {
                    await SubscribeToFlightPush(flightItem, travel, true);
                }
                else if (!isInFollowTimerange)
                {
                    // An out-of-range flight is reported before a duplicate, so a flight that is
                    // both old and already saved shows the old-flight message.
                    TrackScanBoardingPassEvent(AppCenterEventCategory.UnableToFollowFlight + " - OldFlight");
                    await _pageDialogService.DisplayAlertAsync(Strings.SearchPage_FollowFlight_UnableToFollow,
                        Strings.SearchPage_FollowFlight_OldFlight,
                        Strings.Dialogs_OK);
                }
                else if (!IsTravelUnique(travel))
                {
                    TrackScanBoardingPassEvent(AppCenterEventCategory.AlreadyFollowingFlight + " - Follows");
                    await _pageDialogService.DisplayAlertAsync(Strings.SearchPage_FollowFlight_AlreadyFollowing,
                        "",
                        Strings.Dialogs_OK);
                }
                else
                {
                    // Reached only when the flight was unique and in range but the user chose No.
                    TrackScanBoardingPassEvent(AppCenterEventCategory.ScanningDeclined);
                }
            }
        }

        /// <summary>
        /// Saves the travel, first subscribing to pushes when it has no early-bird flight, is
        /// unique, is in the follow range and the device allows pushes.
        /// </summary>
        private async Task AddTravelAsync(FormattedLegFlightItem flight, Travel travel)
        {
            try
            {
                var isInFollowTimerange = IsflightInFollowTimerange(flight);
                if (travel?.EarlyBirdFlight == null && IsTravelUnique(travel) && isInFollowTimerange)
                {
                    if (await _deviceService.IsPushPermittedAsync())
                    {
                        await _pushService.Subscribe(travel);
                        // Marked as subscribed only after Subscribe returns; if it throws, the
                        // catch below resets the flag.
                        travel.PushSubscribed = true;
                    }
                }

                // A false result from the travel service means the save failed, and the arrival
                // airport name is put into the error text.
                if (!_travelService.Add(travel))
                {
                    await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs,
                        string.Format(Strings.FlightPage_SaveFlight_Error, flight.Arrival.AirportName),
                        Strings.Dialogs_OK);
                }
            }
            catch (PushNotificationSubscriptionException pne)
            {
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs,
                    Strings.FlightPage_SaveFlight_Subscribe_Error,
                    Strings.Dialogs_OK);
                this.AppCenterCrashReport(nameof(AddTravelAsync), pne);
                travel.PushSubscribed = false;
                // After reporting the failed subscription, the method runs again with
                // PushSubscribed cleared, and that second run checks the same conditions before
                // saving.
                await AddTravelAsync(flight, travel);
            }
            catch (Exception e)
            {
                // Any other failure, including one from the save, is shown to the user and sent to
                // the crash report without a retry.
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs,
                    string.Format(Strings.FlightPage_SaveFlight_Error, flight.Arrival.AirportName),
                    Strings.Dialogs_OK);
                this.AppCenterCrashReport(nameof(AddTravelAsync), e);
            }
        }

        /// <summary>
        /// Route codes are optional and are passed as null for events not tied to a specific leg.
        /// </summary>
        private void TrackScanBoardingPassEvent(string eventName,
            string fromIata = null,
            string toIata = null)
        {
            AppCenterAnalytics.TrackScanningBoardingPassEvent(AppCenterEventCategory.ScanBoardingPassEventCategory,
                eventName,
                fromIata,
                toIata);
        }
    }

    /// <summary>
    /// One flight to look up: the dash-joined ID for the web service plus the traveller name and
    /// seat copied onto the found leg.
    /// </summary>
    public class ParsedFlight
    {
        public string FlightId { get; set; }
        public string TravelersName { get; set; }
        public string TravelersSeat { get; set; }
    }
}
