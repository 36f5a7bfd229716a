/*
 * Keeps a list of followed travels as cards that are rebuilt from the travel service. InitData, a
 * 60-second timer, connectivity changes, deletes and pull-to-refresh all trigger
 * _travelService.Sync. The service's Synced event then calls GetFlights, which either rebuilds the
 * cards or shows the sync's error message. A flight id waiting in Settings.FlightFromLink is
 * followed when the page appears or the app resumes, and waitingForResult keeps two attempts from
 * overlapping. navigatingToFlightCard blocks repeated detail navigation until the page appears
 * again.
 */
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Layouts;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.Models;
using BrivoTix.Services.PushService;
using Microsoft.AppCenter.Analytics;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using IPageDialogService = Prism.Services.IPageDialogService;
using NavigationParameters = Prism.Navigation.NavigationParameters;

namespace BrivoTix.PageModels
{
    public class TravelsPageModel : TripsBasePageModel, IIconChange
    {
        /// <summary>
        /// 60000 ms, so the timer starts a background sync once a minute.
        /// </summary>
        private const int TIMER_TRAVELS_MSEC = 60000;
        private readonly IConnectivityService _connectivityService;
        private readonly IFlightWebService _flightWebService;
        private readonly IProfileCore _profileCore;
        private readonly IShareService _shareService;
        /// <summary>
        /// Set when detail navigation starts and cleared in PageAppearing, so repeated taps open
        /// only one flight page.
        /// </summary>
        private bool navigatingToFlightCard = false;
        private Timer refrestTravelsTimer;
        /// <summary>
        /// True while a linked flight is being followed; TryFollowFromLink returns early while it
        /// is set.
        /// </summary>
        private bool waitingForResult = false;
        private List<FlightTravelCardViewModel> _futureTravelsWithEmptyElements;
        private string _airportName;
        private string _noTravelsTitle;
        private int _futureTravelsListCount;
        private bool _noFutureTravels;
        private bool _isSelected;

        public TravelsPageModel(
            IConnectivityService connectivityService,
            IDeviceService deviceService,
            IFlightWebService flightWebService,
            IOptimizelyService optimizelyService,
            IProfileCore profileCore,
            IPageDialogService pageDialogService,
            IPushService pushService,
            IShareService shareService,
            ITravelService travelService,
            INavigationService navigationService
        ) : base(deviceService, optimizelyService, pageDialogService, pushService, travelService, navigationService)
        {
            _connectivityService = connectivityService;
            _flightWebService = flightWebService;
            _profileCore = profileCore;
            _shareService = shareService;

            // A connectivity change reruns InitData with the new state, and every finished sync
            // rebuilds the cards through GetFlights using the sync's error message.
            _connectivityService.OnConnectionChange += async (sender, e) => await InitData(e.IsConnected);
            _travelService.Synced += (obj, s) => GetFlights((s as TravelsSyncedEventArgs).ErrorMessage);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (Device.RuntimePlatform.Equals("Android"))
            {
                _deviceService.SetTopBarColor(AlrevelColors.ColorToHex(AlrevelColors.alrevel_black)); //For å påvirke status baren på Android fra Android prosjektet
            }

            // Starts in the empty state until the first GetFlights call finds at least one card.
            NoFutureTravels = true;
        }

        public override void OnResume()
        {
            base.OnResume();

            // A link that arrived while the app was in the background is followed on resume; the
            // task runs without being awaited.
            TaskEx.RunForget(TryFollowFromLink());
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            navigatingToFlightCard = false;

            // The previous timer is disposed before it is replaced, so repeated appearances do not
            // leave several timers each firing syncs.
            refrestTravelsTimer?.Dispose();
            refrestTravelsTimer = new Timer(TIMER_TRAVELS_MSEC);
            refrestTravelsTimer.Elapsed += SyncFutureTravels;
            refrestTravelsTimer.Start();

            TaskEx.RunForget(InitData(_connectivityService.IsConnectedToInternet()));
            TaskEx.RunForget(TryFollowFromLink());
        }

        public override void Destroy()
        {
            // Disposing the timer stops the periodic syncs once the page model is destroyed.
            refrestTravelsTimer?.Dispose();
            base.Destroy();
        }

        private async Task InitData(bool hasInternetParam)
        {
            // hasInternet is set before GetFlights because GetFlights clears the error only when
            // online, which keeps the no-internet text visible while offline.
            hasInternet = hasInternetParam;
            ErrorMessage = hasInternet ? string.Empty : this.GetText("Error.NoInternet.TextShort");
            // The cards are built at once from locally held travels, and Sync later refreshes them
            // through the Synced event.
            GetFlights();
            await _travelService.Sync();
        }

        private async Task TryFollowFromLink()
        {
            if (Settings.FlightFromLink.NotPresent() || waitingForResult)
                return;

            // The link is cleared after the attempt whatever its outcome, because
            // FollowFlightFromLink catches every exception, so it is not retried on the next
            // appearance. The lock and the guard are then released and a sync is started.
            IsLockingScreen = waitingForResult = true;
            await FollowFlightFromLink(Settings.FlightFromLink);
            Settings.FlightFromLink = null;
            IsLockingScreen = waitingForResult = false;
            TaskEx.RunForget(SyncTravels());
        }

        public List<FlightTravelCardViewModel> FutureTravelsWithEmptyElements
        {
            get => _futureTravelsWithEmptyElements;
            set
            {
                if (Equals(FutureTravelsWithEmptyElements, value)) return;
                _futureTravelsWithEmptyElements = value;
                OnPropertyChanged(nameof(FutureTravelsWithEmptyElements));
            }
        }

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

        public string EmptyText => "Her var det tom gitt... Følg reiser og vi holder deg oppdatert!";

        public string NoTravelsTitle
        {
            get => _noTravelsTitle;
            set
            {
                if (string.Equals(_noTravelsTitle, value, StringComparison.Ordinal)) return;
                _noTravelsTitle = value;
                OnPropertyChanged(nameof(NoTravelsTitle));
            }
        }

        public string CurrentIcon => IsSelected ? "Travels" : "Travels_outline";

        public int FutureTravelsListCount
        {
            get => _futureTravelsListCount;
            set
            {
                if (_futureTravelsListCount == value) return;
                _futureTravelsListCount = value;
                OnPropertyChanged(nameof(FutureTravelsListCount));
            }
        }

        public bool NoFutureTravels
        {
            get => _noFutureTravels;
            set
            {
                if (_noFutureTravels == value) return;
                _noFutureTravels = value;
                OnPropertyChanged(nameof(NoFutureTravels));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;

                OnPropertyChanged(nameof(IsSelected));
                // CurrentIcon is derived from IsSelected, so its change is raised here too.
                RaisePropertyChanged(nameof(CurrentIcon));
            }
        }

        /// <summary>
        /// Each getter returns a new command instance.
        /// </summary>
        public ICommand OnAddTripClicked => new AsyncCommand(AddTripClicked);

        public ICommand RefreshCommand => new AsyncCommand(SyncTravels);

        public ICommand DeleteFollowedFlightCommand => new AsyncCommand<FlightTravelCardViewModel>(DeleteFollowedFlight);

        public ICommand GoToFlightDetailsCommand => new AsyncCommand<FlightTravelCardViewModel>(GoToFlightDetails);

        public ICommand ShareFlightCommand => new AsyncCommand<FlightTravelCardViewModel>(OnShareFlight);

        private void SyncFutureTravels(object sender = null, ElapsedEventArgs args = null)
        {
            // Handles the timer's Elapsed event; the result arrives later through the Synced
            // event, not through this call.
            TaskEx.RunForget(_travelService.Sync());
        }

        private void GetFlights(string message = null)
        {
            // When a sync error is present, only the message is shown and the current cards stay
            // as they are. In both branches IsRefreshing is reset, which ends the refresh started
            // by SyncTravels.
            if (message.IsPresent())
                ErrorMessage = message;
            else
            {
                if (hasInternet)
                    ErrorMessage = string.Empty;
                FutureTravelsWithEmptyElements = ConvertAllTravelsToTravelCards();
                NoFutureTravels = !FutureTravelsWithEmptyElements.Any();
            }

            IsRefreshing = false;
        }

        private List<FlightTravelCardViewModel> ConvertAllTravelsToTravelCards()
        {
            var listFlightCards = new List<FlightTravelCardViewModel>();

            // Travels are ordered by their UTC scoped time, earliest first. A travel whose card
            // constructor throws is deleted from the service and left out of the list.
            foreach (var travel in _travelService.Get().OrderBy(travel => travel.GetUtcScopedDateTime()))
            {
                try
                {
                    var travelCard = new FlightTravelCardViewModel(travel);
                    listFlightCards.Add(travelCard);

                }
                catch (Exception)
                {
                    _travelService.Delete(travel);
                }
            }

            return listFlightCards;
        }

        private async Task SyncTravels()
        {
            // IsRefreshing stays true until the Synced event reaches GetFlights.
            IsRefreshing = true;
            await _travelService.Sync();
        }

        private async Task DeleteFollowedFlight(FlightTravelCardViewModel travelCardView)
        {
            if (travelCardView == null)
            {
                await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("Error.CouldNotDeleteFlights"), "Ok");
                return;
            }

            try
            {
                // The flag marks the card as busy and is always reset in finally, even when the
                // delete fails.
                travelCardView.IsDeletingCard = true;

                // Push is unsubscribed before deleting; if that throws
                // PushNotificationSubscriptionException, the travel is not deleted and the
                // unsubscribe error is shown.
                if (travelCardView.Travel.PushSubscribed)
                {
                    await _pushService.Unsubscribe(travelCardView.Travel);
                }

                // A false result from Delete shows an alert, and only a successful delete is
                // tracked in analytics.
                if (!_travelService.Delete(travelCardView.Travel))
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Obs"), this.GetText("Error.CouldNotDeleteFlights"), "Ok");
                }

                else
                {
                    TrackEventMyTravels("Delete followed flight");
                }

                // Logged-in users get a sync, which rebuilds the cards through Synced; otherwise
                // the cards are rebuilt right away from local data.
                if (_profileCore.IsUserLoggedIn())
                {
                    await _travelService.Sync();
                }
                else
                {
                    GetFlights();
                }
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
                travelCardView.IsDeletingCard = false;
            }
        }

        private void TrackEventMyTravels(string eventName)
        {
            AppCenterAnalytics.TrackEventMyTravels(eventName);
        }

        private async Task GoToFlightDetails(FlightTravelCardViewModel travelCard)
        {
            // Ignores taps on cards without a travel and taps made while a navigation is already
            // pending.
            if (travelCard?.Travel == null || navigatingToFlightCard)
            {
                return;
            }

            navigatingToFlightCard = true;
            var navigationParams = new NavigationParameters
            {
                { NavParamKey.FollowedTravel, travelCard.Travel }
            };

            // Passes an empty name if the page constant is null.
            await _navigationService.NavigateAsync(PageName.FlightPage ?? "", navigationParams);
        }

        private async Task AddTripClicked()
        {
            var navigationParams = new NavigationParameters
            {
                { NavParamKey.TravelContext, TravelContext.travel }
            };

            // Opens the search page non-modally and without animation, in the travel context.
            await _navigationService.NavigateAsync(PageName.SearchTravelPage ?? "", navigationParams, false, false);
        }

        private async Task OnShareFlight(FlightTravelCardViewModel tr)
        {
            // The screen stays locked while the share runs; a false result shows the share-failed
            // dialog afterwards.
            IsLockingScreen = true;

            var isShared = await _shareService.ShareFlightSimpleSms(tr);

            IsLockingScreen = false;

            if (!isShared)
            {
                await _pageDialogService.DisplayAlertAsync(Strings.ShareService_FailedTitle, Strings.ShareService_FailedDesc, Strings.Dialogs_OkLower);
            }
        }

        private async Task FollowFlightFromLink(string flightId)
        {
            try
            {
                var flightApiModel = await _flightWebService.FlightLeg(flightId);

                // A missing flight and a flight without an arrival date both end with the general
                // error dialog.
                if (flightApiModel == null)
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.UnableToFollow"), this.GetText("SearchPage.FollowFlight.GeneralError"), this.GetText("Dialogs.OK"));
                    return;
                }
                else if (flightApiModel?.Arrival?.FlightArrivalDate == null)
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.UnableToFollow"), this.GetText("SearchPage.FollowFlight.GeneralError"), this.GetText("Dialogs.OK"));
                    return;
                }

                var newTravel = new Travel { Flight = flightApiModel, TravelContext = TravelContext.travel };
                // Holds whether the flight lies within the time range that can be followed.
                bool branding = IsflightInFollowTimerange(flightApiModel);

                // The branches are checked in order, so an out-of-range flight shows the
                // old-flight message even if it is also a duplicate. A unique in-range flight that
                // has an EarlyBirdFlight falls through to the general error.
                if (newTravel?.EarlyBirdFlight == null && IsTravelUnique(newTravel) && branding)
                {
                    await SubscribeToFlightPush(flightApiModel, newTravel);
                }
                else if (!branding)
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.UnableToFollow"), this.GetText("SearchPage.FollowFlight.OldFlight"), this.GetText("Dialogs.OK"));
                }
                else if (!IsTravelUnique(newTravel))
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.AlreadyFollowing"), "", this.GetText("Dialogs.OK"));
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.UnableToFollow"), this.GetText("SearchPage.FollowFlight.GeneralError"), this.GetText("Dialogs.OK"));
                }
            }
            catch (Exception)
            {
                // Any failure, including one during the push subscription, ends in the general
                // error dialog, so the caller always goes on to clear the link.
                await _pageDialogService.DisplayAlertAsync(this.GetText("SearchPage.FollowFlight.UnableToFollow"), this.GetText("SearchPage.FollowFlight.GeneralError"), this.GetText("Dialogs.OK"));
            }
        }
    }
}
