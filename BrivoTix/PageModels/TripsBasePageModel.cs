using System;
using System.Linq;
using System.Threading.Tasks;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.PushService;
using FlightsApi.Shared.Business.Flights.Models;
using Prism.Navigation;
using Prism.Services;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The rules for following a flight, shared by the pages that follow flights (search, scanner,
    /// travels): which flights may be followed, the follow prompt, and storing a followed travel
    /// with its push subscription.
    /// </summary>
    public class TripsBasePageModel : BaseContentPageModel
    {
        /// <summary>
        /// How many days ahead a flight can be searched for and followed.
        /// </summary>
        public const int FollowDaysAhead = 30;

        protected readonly IDeviceService _deviceService;
        protected readonly IOptimizelyService _optimizelyService;
        protected readonly IPageDialogService _pageDialogService;
        protected readonly IPushService _pushService;
        protected readonly ITravelService _travelService;

        public TripsBasePageModel(
            IDeviceService deviceService,
            IOptimizelyService optimizelyService,
            IPageDialogService pageDialogService,
            IPushService pushService,
            ITravelService travelService,
            INavigationService navigationService
        ) : base(navigationService)
        {
            _deviceService = deviceService;
            _optimizelyService = optimizelyService;
            _pageDialogService = pageDialogService;
            _pushService = pushService;
            _travelService = travelService;
        }

        /// <summary>
        /// A flight can be followed until it has arrived (the status time when it has one, else the
        /// scheduled arrival) and when it departs by the end of the FollowDaysAhead-th day from today,
        /// the last day the flight search's calendar offers.
        /// </summary>
        protected bool IsflightInFollowTimerange(FormattedLegFlightItem flight)
        {
            var arrival = flight?.Arrival?.StatusTime ?? flight?.Arrival?.FlightArrivalDate;
            if (arrival == null)
            {
                return false;
            }

            var now = DateTime.UtcNow;
            var departure = flight.Departure?.FlightDepartureDate ?? arrival;
            return arrival.Value >= now && departure.Value < DateTime.Today.AddDays(FollowDaysAhead + 1).ToUniversalTime();
        }

        /// <summary>
        /// False when the same flight is already followed in the same direction (a travel of one's
        /// own is a departure).
        /// </summary>
        protected bool IsTravelUnique(Travel travel)
        {
            return !_travelService.Get().Any(t => t.Flight?.Id == travel?.Flight?.Id && t.TravelContext.ToDirection() == travel?.TravelContext.ToDirection());
        }

        protected string PromptTitleFollowFlight(FormattedLegFlightItem flight)
        {
            var flightIds = string.Join(", ", flight.FlightIds?.Select(id => id.FlightId) ?? Enumerable.Empty<string>());
            return $"{Strings.TravelsPage_FollowYourFlight} {flightIds}";
        }

        protected string PromptDescFollowFlight(FormattedLegFlightItem flight)
        {
            var departure = flight.Departure?.FlightDepartureDateLocal;
            return $"{flight.Departure?.AirportName} {this.GetText("SearchPage.To")} {flight.Arrival?.AirportName}, {departure:dd. MMM HH:mm}";
        }

        /// <summary>
        /// Stores the travel, subscribed to push when the device allows it. A failed subscription
        /// still stores the travel, unsubscribed. A flight followed from the scanner returns to the
        /// root page, where the travels are listed.
        /// </summary>
        protected async Task SubscribeToFlightPush(FormattedLegFlightItem flight, Travel travel, bool fromScanner = false)
        {
            IsLockingScreen = true;
            try
            {
                if (await _deviceService.IsPushPermittedAsync())
                {
                    await _pushService.Subscribe(travel);
                    travel.PushSubscribed = true;
                }
            }
            catch (PushNotificationSubscriptionException pne)
            {
                travel.PushSubscribed = false;
                this.AppCenterCrashReport(nameof(SubscribeToFlightPush), pne);
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs, Strings.FlightPage_SaveFlight_Subscribe_Error, Strings.Dialogs_OK);
            }

            var stored = _travelService.Add(travel);
            IsLockingScreen = false;

            if (!stored)
            {
                await _pageDialogService.DisplayAlertAsync(Strings.Error_Obs,
                    string.Format(Strings.FlightPage_SaveFlight_Error, flight.Arrival?.AirportName),
                    Strings.Dialogs_OK);
                return;
            }

            AppCenterAnalytics.TrackEventMyTravels("Follow flight");
            if (fromScanner)
            {
                await _navigationService.GoBackToRootAsync();
            }
        }
    }
}
