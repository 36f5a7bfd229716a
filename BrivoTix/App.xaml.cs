/*
 * Boots the Prism and Xamarin.Forms application: it registers pages and singleton services in the
 * container, starts App Center analytics and crash reporting, and opens the tabbed root page
 * inside a navigation page. The start and resume hooks sync the selected airport from the
 * logged-in user's home IATA code and run a background consent check that can log the user out.
 * Push-opened and link-opened messages arrive through MessagingCenter subscriptions made in
 * OnInitialized. Flight pushes are matched to a stored or followed travel and open the flight
 * page, while links switch root tabs by child index or open the login page. Navigation from these
 * callbacks is queued on the main thread, and failures go to App Center crash reports instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Enums;
using BrivoTix.Events;
using BrivoTix.Helpers;
using BrivoTix.Pages;
using BrivoTix.Pages.Base;
using BrivoTix.Pages.Common;
using BrivoTix.PageModels;
using BrivoTix.PageModels.Common;
using BrivoTix.Services;
using BrivoTix.Services.AirportService;
using BrivoTix.Services.AssistantService;
using BrivoTix.Services.BagTagService;
using BrivoTix.Services.ConsentsWebService;
using BrivoTix.Services.ConsentsWebService.Models;
using BrivoTix.Services.CreditCardService;
using BrivoTix.Services.Web;
using BrivoTix.Services.Web.EvChargingService;
using BrivoTix.Services.WebOrder;
using FlightsApi.Shared.Business.Flights;
using FlightsApi.Shared.Business.Flights.Models;
using IdentityModel.Client;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IEmailService = BrivoTix.Services.IEmailService;
using AirportService = BrivoTix.Services.AirportService.AirportService;
using CydeRaService = BrivoTix.Services.CydeRaService;
using EvChargingService = BrivoTix.Services.Web.EvChargingService.EvChargingService;
using FacilitiesWebService = BrivoTix.Services.FacilitiesWebService;
using FollowFlightService = BrivoTix.Services.FollowFlightService;
using LocationService = BrivoTix.Services.LocationService;
using LoginService = BrivoTix.Services.LoginService;
using OptimizelyService = BrivoTix.Services.OptimizelyService;
using ParkingService = BrivoTix.Services.ParkingService;
using PhoneService = BrivoTix.Services.PhoneService;
using PushService = BrivoTix.Services.PushService.PushService;
using ShareService = BrivoTix.Services.ShareService;
using SmsService = BrivoTix.Services.SmsService;
using TipsWebService = BrivoTix.Services.TipsWebService;
using WeatherService = BrivoTix.Services.Web.WeatherService;

namespace BrivoTix
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Chains to the initializer constructor with null, so no platform registrations are added.
        /// Prism's base constructor has already run RegisterTypes before this body, so both
        /// resolves find their singleton registrations.
        /// </summary>
        public App() : this(null)
        {
            _alrevelAirportService = Container.Resolve<IAlrevelAirportsService>();
            _profileCore = Container.Resolve<IProfileCore>();
        }

        /// <summary>
        /// Per-platform App Center secrets, joined into a single connection string in
        /// OnInitialized.
        /// </summary>
        private readonly string appIdDroid = "<appcenter-android-app-secret>";
        private readonly string appIdiOS = "<appcenter-ios-app-secret>";
        /// <summary>
        /// Both are registered as singletons, so these fields hold the same instances every other
        /// resolver gets.
        /// </summary>
        private readonly IAlrevelAirportsService _alrevelAirportService;
        private readonly IProfileCore _profileCore;

        /// <summary>
        /// Used by platform projects that pass an initializer carrying their platform-specific
        /// registrations.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            _alrevelAirportService = Container.Resolve<IAlrevelAirportsService>();
            _profileCore = Container.Resolve<IProfileCore>();
        }

        /// <summary>
        /// The order matters. App Center starts before any tracking call, and the first-run logout
        /// and A/B bucket are settled before the first page opens. The push and link subscriptions
        /// are made only after the root navigation has been awaited, so messages sent before that
        /// point are not received here.
        /// </summary>
        protected override async void OnInitialized()
        {
            InitializeComponent();
            // The connection string uses the "android=...;ios=...;" form, so App Center picks the
            // secret for the running platform and enables the Analytics and Crashes modules used
            // by the tracking helpers.
            AppCenter.Start("android=" + appIdDroid + ";" + "ios=" + appIdiOS + ";",
                typeof(Analytics),
                typeof(Crashes));
            // The handler only records analytics and does no navigation.
            Container.Resolve<ILocalNotificationService>().LocalNotificationRecieved +=
                LocalNotificationService_LocalNotificationRecieved;
            // A missing marker is treated as a fresh install, which FirstRun handles by writing
            // the marker and logging out.
            if (Settings.FirstRun.NotPresent())
            {
                FirstRun();
            }

            // -1 means no bucket has been drawn yet. Random.Next(0, 2) yields 0 or 1, and the draw
            // happens only while the stored value is still -1, so the bucket is not redrawn later.
            if (Settings.AorB == -1)
            {
                Settings.AorB = new Random().Next(0, 2);
            }

            // The route builds NavigationPage with TabbedRootBPage as its root. OpenProfilePage
            // and OpenTravelsPage rely on this shape when they cast MainPage and RootPage.
            await NavigationService.NavigateAsync(
                $"{PageName.NavigationPageName}/{PageName.TabbedRootBPage}");

            // The message is matched by the sender type IPushNotification, the
            // PushNotificationEvent argument type and the PUSH_OPENED key, so a sender using any
            // other type will not reach this handler.
            MessagingCenter.Subscribe<IPushNotification, PushNotificationEvent>(this,
                PushNotificationEvent.PUSH_OPENED,
                async (arg1, arg2) => { await PushOpenedAsync(arg1, arg2); }, null);

            MessagingCenter.Subscribe<LinkNavigationEvent>(this, LinkNavigationEvent.LINK_OPENED, LinkOpenedAsync);
        }

        /// <summary>
        /// A geofence notification is tracked twice, once as a notification open and once in the
        /// geofence category. Every other push type is recorded only as the none-notification
        /// event.
        /// </summary>
        private void LocalNotificationService_LocalNotificationRecieved(object sender, LocalNotificationEventArgs e)
        {
            if (e.PushType == PushType.GEOFECNE)
            {
                TrackOpenedFromPush(AppCenterEventCategory.GeofenceNotificationEvent);
                AppCenterAnalytics.TrackUserEvent(AppCenterEventCategory.GeofenceEventCategory,
                    AppCenterEventCategory.OpenedAppGeofenceEvent);
                return;
            }

            TrackOpenedFromPush(AppCenterEventCategory.NoneNotificationEvent);
        }

        /// <summary>
        /// The marker is written first so the next launch skips this path. The logout runs without
        /// being awaited, in parallel with the rest of OnInitialized.
        /// </summary>
        private void FirstRun()
        {
            Settings.FirstRun = "firstrun";
            Container.Resolve<IProfileCore>().LogOut().RunForget();
        }

        /// <summary>
        /// When logged in, the consent check starts in the background and the selected airport is
        /// taken from the profile's home IATA code. When logged out, the selection is cleared.
        /// OnResume has no such else branch, so it never clears the airport.
        /// </summary>
        protected override void OnStart()
        {
            if (_profileCore.IsUserLoggedIn())
            {
                CheckConsentsAsync().RunForget();
                // The null-conditional covers a null deep profile. When HomeIata is null, the
                // previously selected airport is left unchanged.
                var userProfileDeepUserProfile = _profileCore.DeepUserProfile()?.HomeIata;
                if (userProfileDeepUserProfile != null)
                {
                    Settings.UserSelectedAirport = _alrevelAirportService.Airport(userProfileDeepUserProfile);
                }
            }
            else
            {
                Settings.UserSelectedAirport = null;
            }

            AppCenterAnalytics.TrackUserMetaDataSession();
            base.OnStart();
        }

        protected override void OnResume()
        {
            // Sent with the App as sender and no payload, so subscribers must subscribe with App
            // as the sender type and this exact string.
            MessagingCenter.Send(this, "ReloadFlightsOnResume");
            if (_profileCore.IsUserLoggedIn())
            {
                CheckConsentsAsync().RunForget();
                var userProfileDeepUserProfile = _profileCore.DeepUserProfile()?.HomeIata;
                if (userProfileDeepUserProfile != null)
                {
                    Settings.UserSelectedAirport = _alrevelAirportService.Airport(userProfileDeepUserProfile);
                }
            }

            AppCenterAnalytics.TrackUserMetaDataSession();
            base.OnResume();
        }

        /// <summary>
        /// A null or empty result means nothing is shown. Any returned item triggers an alert on
        /// the main thread, and logout and the return to root run only after the user dismisses it.
        /// Because callers do not await this, the dialog can appear at any point after start or
        /// resume.
        /// </summary>
        private async Task CheckConsentsAsync()
        {
            var consents = await Container.Resolve<IConsentsWebService>().Check();
            if (consents == null || !consents.Any())
            {
                return;
            }

            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    await Container.Resolve<IPageDialogService>().DisplayAlertAsync(this.GetText("General.Consent"),
                        this.GetText("General.ConsentDialog"), this.GetText("Dialogs.OK"));
                    await _profileCore.LogOut();
                    await NavigationService.GoBackToRootAsync();
                });
        }

        /// <summary>
        /// A null event is ignored. A flight push is handled when its type is FLIGHT or it carries
        /// a flight id, and other push types do nothing. Exceptions are reported to App Center here
        /// because the subscribing lambda has no other handler.
        /// </summary>
        private async Task PushOpenedAsync(IPushNotification sender, PushNotificationEvent eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            try
            {
                if (eventArgs.PushType == PushType.FLIGHT || eventArgs.FlightId.IsPresent())
                {
                    await FlightPushOpened(eventArgs.FlightId, eventArgs.WhenAppRunning);
                }
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport("PushOpenedAsync", ex, new Dictionary<string, string>
                {
                    {"Message", $"Open push logic failed: {ex.Message}"}
                });
            }
        }

        /// <summary>
        /// Lookup order: stored travels first, then, for logged-in users only, followed flights,
        /// from which a Travel is built using a freshly fetched flight leg. Any miss along the way
        /// pops to root instead of opening a page.
        /// </summary>
        private async Task FlightPushOpened(string flightId, bool whenAppRunning)
        {
            TrackOpenedFromPush(AppCenterEventCategory.FlightNotificationEvent);
            var travelService = Container.Resolve<ITravelService>();
            if (_profileCore.IsUserLoggedIn())
            {
                var selectedTravel = FindSelectedTravel(travelService.Get(), flightId);
                if (selectedTravel != null)
                {
                    NavigateFromPush(selectedTravel, whenAppRunning);
                    return;
                }

                var followedFlights = await Container.Resolve<IFollowFlightService>().GetFlights();
                if (followedFlights == null)
                {
                    PopToRoot();
                    return;
                }

                // This is a substring match, so a followed flight whose FlightId contains the
                // pushed id anywhere is selected, and the first such entry wins.
                var selectedFollowedFlight = followedFlights.FirstOrDefault(ff => ff.FlightId.Contains(flightId));
                if (selectedFollowedFlight == null)
                {
                    PopToRoot();
                    return;
                }

                var flight = await Container.Resolve<IFlightWebService>().FlightLeg(selectedFollowedFlight.FlightLegId);
                // TravelContext falls back to the default Intention value when Metadata or its
                // Intention is null.
                var t = new Travel
                {
                    EarlyBirdFlight = selectedFollowedFlight,
                    Flight = flight,
                    TravelContext = (selectedFollowedFlight.Metadata?.Intention).GetValueOrDefault()
                };
                if (t != null) NavigateFromPush(t, whenAppRunning);
                else
                {
                    PopToRoot();
                }
            }
            else
            {
                var selectedTravel = FindSelectedTravel(travelService.Get(), flightId);
                if (selectedTravel != null)
                {
                    NavigateFromPush(selectedTravel, whenAppRunning);
                }
                else
                {
                    PopToRoot();
                }
            }
        }

        private Travel FindSelectedTravel(List<Travel> travels, string flightId)
        {
            if (travels.Not())
            {
                return null;
            }

            try
            {
                // The query is deferred and is re-run by each Count, FirstOrDefault and Where
                // below. A travel with several matching flight ids appears once for each match.
                var targetedTravel = from travel in travels
                    from flightItemId in travel.Flight.FlightIds
                    where flightItemId.FlightId.ToUpper().Contains(flightId.ToUpper())
                    select travel;

                // Zero matches give null and exactly one returns that travel, so date ordering is
                // applied only when there is more than one match.
                if (targetedTravel != null && targetedTravel.Count() <= 1)
                {
                    return targetedTravel.FirstOrDefault();
                }

                // The comparison uses the date only, so a travel earlier today still counts as
                // upcoming, while the ordering uses the full UTC timestamp.
                var futureTravel = targetedTravel.Where(t => t.GetUtcScopedDateTime().Date >= DateTime.UtcNow.Date)
                    .OrderBy(t => t.GetUtcScopedDateTime()).FirstOrDefault();
                if (futureTravel == null)
                {
                    futureTravel = targetedTravel.Where(t => t.GetUtcScopedDateTime().Date <= DateTime.UtcNow.Date)
                        .OrderByDescending(t => t.GetUtcScopedDateTime()).FirstOrDefault();
                }

                return futureTravel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The body runs on the main thread. On Android, when the push did not arrive while the app
        /// was running, it returns without navigating. Otherwise it opens FlightPage over the
        /// tabbed root with the travel as a parameter, using modal navigation and no animation.
        /// </summary>
        private void NavigateFromPush(Travel travel, bool whenAppRunning)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (travel != null)
                    {
                        if (Device.RuntimePlatform == "Android" && !whenAppRunning)
                        {
                            return;
                        }

                        await NavigationService.NavigateAsync(
                            $"{PageName.TabbedRootBPage}/{PageName.FlightPage}", new NavigationParameters
                            {
                                {NavParamKey.FollowedTravel, travel}
                            }, true, false);
                    }
                }
                catch (Exception ex)
                {
                    this.AppCenterCrashReport("NavigateFromPush", ex,
                        new Dictionary<string, string>
                        {
                            {
                                "Message",
                                $"Failed to navigate from push: {ex.Message}"
                            }
                        });
                }
            });
        }

        /// <summary>
        /// Passes the link straight to the base class. Link handling in this class is driven by
        /// LINK_OPENED messages instead.
        /// </summary>
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
        }

        /// <summary>
        /// The shared-travel link is detected by substring, so it may carry a trailing key. The
        /// other links must match exactly. Login, pre-login and reset-password links open the
        /// profile tab followed by the login page, change-email opens only the profile tab, and any
        /// other URL is ignored.
        /// </summary>
        private void LinkOpenedAsync(LinkNavigationEvent eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            try
            {
                if (eventArgs.LinkUrl.Contains("alrevel://open/shared/travel")) OpenTravelsPage(eventArgs.LinkUrl);
                // This switch also runs after a shared-travel match, but such a URL never equals
                // one of these exact cases.
                switch (eventArgs.LinkUrl)
                {
                    case "alrevel://open/login":
                    case "https://profile.example/pre-login":
                    case "alrevel://open/reset-password":
                        OpenProfilePage(true);
                        break;
                    case "alrevel://open/change-email":
                        OpenProfilePage();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The pop to root is queued on the main thread before the crash report is sent.
                PopToRoot();
                this.AppCenterCrashReport("LinkOpenedAsync", ex, new Dictionary<string, string>
                {
                    {"Message", $"LinkOpenedLogic failed: {ex.Message}"}
                });
            }
        }

        /// <summary>
        /// Returning to root first makes the tab change apply to the visible root page. If MainPage
        /// or its root is not the expected type, the tab stays as it is but the login page is still
        /// opened when requested.
        /// </summary>
        private void OpenProfilePage(bool withLogin = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await NavigationService.GoBackToRootAsync();
                    if (Current.MainPage is NavigationPage navigationPage &&
                        navigationPage.RootPage is TabbedRootBPage tabbedRootPage)
                    {
                        // Index 3 is the profile tab. Reordering the children of
                        // TabbedRootBPage changes which tab is shown, and the same applies to
                        // index 1 in OpenTravelsPage.
                        tabbedRootPage.CurrentPage = tabbedRootPage.Children[3];
                    }

                    if (withLogin)
                    {
                        await NavigationService.NavigateAsync(
                            $"{PageName.TabbedRootBPage}/{PageName.LoginPage}", null, true, false);
                    }
                }
                catch (Exception ex)
                {
                    this.AppCenterCrashReport("OpenProfilePage", ex,
                        new Dictionary<string, string>
                        {
                            {
                                "Message",
                                $"Failed to navigate from push: {ex.Message}"
                            }
                        });
                }
            });
        }

        /// <summary>
        /// Stores the last path segment of the link in Settings.FlightFromLink, so a link ending in
        /// "/travel/ABC" stores "ABC", and then shows the travels tab.
        /// </summary>
        private void OpenTravelsPage(string url)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Its failure is swallowed so that the travels tab still opens even when no
                    // key could be stored.
                    try
                    {
                        var flightBusinessKey = url.Split(new[] {"/"}, StringSplitOptions.None).LastOrDefault();
                        Settings.FlightFromLink = flightBusinessKey;
                    }
                    catch (Exception)
                    {
                    }

                    await NavigationService.GoBackToRootAsync();
                    if (Current.MainPage is NavigationPage navigationPage &&
                        navigationPage.RootPage is TabbedRootBPage tabbedRootPage)
                    {
                        tabbedRootPage.CurrentPage = tabbedRootPage.Children[1];
                    }
                }
                catch (Exception ex)
                {
                    this.AppCenterCrashReport("OpenProfilePage", ex,
                        new Dictionary<string, string>
                        {
                            {
                                "Message",
                                $"Failed to navigate from push: {ex.Message}"
                            }
                        });
                }
            });
        }

        /// <summary>
        /// Pages are registered first, then services, then the popup navigation service from
        /// Prism.Plugin.Popups.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            RegisterForNavigation(containerRegistry);
            RegisterSingleton(containerRegistry);
            containerRegistry.RegisterPopupNavigationService();
        }

        /// <summary>
        /// Prism registers each page under its class name unless a key is given, so route strings
        /// such as PageName.FlightPage must equal these type names. Pages listed with a model are
        /// bound to that model.
        /// </summary>
        private void RegisterForNavigation(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<BaseNavigationPage>();
            containerRegistry.RegisterForNavigation<TabbedRootBPage>();
            containerRegistry.RegisterForNavigation<BaseContentPage, BaseContentPageModel>();
            containerRegistry.RegisterForNavigation<AboutMePage, AboutMePageModel>();
            containerRegistry.RegisterForNavigation<AboutTheAppPage, AboutTheAppPageModel>();
            containerRegistry.RegisterForNavigation<AddCreditCardPage, AddCreditCardPageModel>();
            containerRegistry.RegisterForNavigation<AirportsPage, AirportsPageModel>();
            containerRegistry.RegisterForNavigation<AssistantPage, AssistantPageModel>();
            containerRegistry.RegisterForNavigation<AssistantSmsReturnPage, AssistantSmsReturnPageModel>();
            containerRegistry.RegisterForNavigation<ChargingStatusPage, ChargingStatusPageModel>();
            containerRegistry.RegisterForNavigation<ConsentGroupPage, ConsentGroupPageModel>();
            containerRegistry.RegisterForNavigation<CreditCardPage, CreditCardPageModel>();
            containerRegistry.RegisterForNavigation<EmailPage, EmailPageModel>();
            containerRegistry.RegisterForNavigation<EvChargingPage, EvChargingPageModel>();
            containerRegistry.RegisterForNavigation<EvChargingIntroPage, EvChargingIntroPageModel>();
            containerRegistry.RegisterForNavigation<EvChargingConfirmationPage, EvChargingConfirmationPageModel>();
            containerRegistry.RegisterForNavigation<ExtrasParkingPage, ExtrasParkingPageModel>();
            containerRegistry.RegisterForNavigation<FacilitiesPage, FacilitiesPageModel>();
            containerRegistry.RegisterForNavigation<FacilityDetailsPage, FacilityDetailsPageModel>();
            containerRegistry.RegisterForNavigation<FindParkingPage, FindParkingPageModel>();
            containerRegistry.RegisterForNavigation<FlightPage, FlightPageModel>();
            containerRegistry.RegisterForNavigation<LandingPage, LandingPageModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageModel>();
            containerRegistry.RegisterForNavigation<MyConsentPage, MyConsentPageModel>();
            containerRegistry.RegisterForNavigation<MyParkingsPage, MyParkingsPageModel>();
            containerRegistry.RegisterForNavigation<MyProfilePage, MyProfilePageModel>();
            containerRegistry.RegisterForNavigation<NetsPage, NetsPageModel>();
            containerRegistry.RegisterForNavigation<OnAirportPage, OnAirportPageModel>();
            containerRegistry.RegisterForNavigation<ParkingResumeReceiptPage, ParkingResumeReceiptPageModel>();
            containerRegistry.RegisterForNavigation<PasswordPage, PasswordPageModel>();
            containerRegistry.RegisterForNavigation<PhonePage, PhonePageModel>();
            containerRegistry.RegisterForNavigation<ProfileTabPage, ProfileTabPageModel>();
            containerRegistry.RegisterForNavigation<ScannerPage, ScannerPageModel>();
            containerRegistry.RegisterForNavigation<SearchTravelPage, SearchTravelPageModel>();
            containerRegistry.RegisterForNavigation<StartChargingPage, StartChargingPageModel>();
            containerRegistry.RegisterForNavigation<StatusMessagesPage, StatusMessagesPageModel>();
            containerRegistry.RegisterForNavigation<TipsOfferPage, TipsOfferPageModel>();
            containerRegistry.RegisterForNavigation<TravelsPage, TravelsPageModel>();
            containerRegistry.RegisterForNavigation<TripPlannerSearchPage, TripPlannerSearchPageModel>();
            containerRegistry.RegisterForNavigation<TripPlannerDetailPage, TripPlannerDetailPageModel>();
            containerRegistry.RegisterForNavigation<UserInfoParkingPage, UserInfoParkingPageModel>();
            containerRegistry.RegisterForNavigation<VehiclePage, VehiclePageModel>();
            containerRegistry.RegisterForNavigation<WebCameraPage, WebCameraPageModel>();
            containerRegistry.RegisterForNavigation<WebcamPopupPage, WebcamPopupPageModel>();
            containerRegistry.RegisterForNavigation<WebOrdersPage, WebOrdersPageModel>();
            containerRegistry.RegisterForNavigation<WebOrderDetailPage, WebOrderDetailPageModel>();
        }

        /// <summary>
        /// Every service here is a container-wide singleton, so any state a service holds is shared
        /// by all pages and by App's own fields and resolves.
        /// </summary>
        private void RegisterSingleton(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAirportService, AirportService>();
            containerRegistry.RegisterSingleton<IAlrevelAirportsService, AlrevelAirportsService>();
            containerRegistry.RegisterSingleton<IAssistantService, AssistantService>();
            containerRegistry.RegisterSingleton<IBagTagService, BagTagService>();
            containerRegistry.RegisterSingleton<IConnectivityService, ConnectivityService>();
            containerRegistry.RegisterSingleton<IConsentsWebService, ConsentsWebService>();
            containerRegistry.RegisterSingleton<ICreditCardService, CreditCardService>();
            containerRegistry.RegisterSingleton<IEmailService, EmailService>();
            containerRegistry.RegisterSingleton<ICydeRaService, CydeRaService>();
            containerRegistry.RegisterSingleton<IEvChargingService, EvChargingService>();
            containerRegistry.RegisterSingleton<IFacilitiesWebService, FacilitiesWebService>();
            containerRegistry.RegisterSingleton<IFlightWebService, FlightWebService>();
            containerRegistry.RegisterSingleton<IFollowFlightService, FollowFlightService>();
            containerRegistry.RegisterSingleton<IInternalWebService, InternalService>();
            containerRegistry.RegisterSingleton<ILocationService, LocationService>();
            containerRegistry.RegisterSingleton<ILoginService, LoginService>();
            containerRegistry.RegisterSingleton<IOptimizelyService, OptimizelyService>();
            containerRegistry.RegisterSingleton<IParkingService, ParkingService>();
            containerRegistry.RegisterSingleton<IPhoneService, PhoneService>();
            containerRegistry.RegisterSingleton<IProfileCore, ProfileCore>();
            containerRegistry.RegisterSingleton<IProfileWebService, ProfileWebService>();
            containerRegistry.RegisterSingleton<IPushService, PushService>();
            containerRegistry.RegisterSingleton<IShareService, ShareService>();
            containerRegistry.RegisterSingleton<ISmsService, SmsService>();
            containerRegistry.RegisterSingleton<IStatusMessagesWebService, StatusMessagesWebService>();
            containerRegistry.RegisterSingleton<ITipsWebService, TipsWebService>();
            containerRegistry.RegisterSingleton<ITravelService, TravelService>();
            containerRegistry.RegisterSingleton<IQueueWebService, QueueWebService>();
            containerRegistry.RegisterSingleton<IWeatherService, WeatherService>();
            containerRegistry.RegisterSingleton<IWebOrderService, WebOrderService>();
        }

        /// <summary>
        /// Queued on the main thread and not awaited, so callers return before the navigation
        /// finishes.
        /// </summary>
        private void PopToRoot()
        {
            Device.BeginInvokeOnMainThread(async () => { await NavigationService.GoBackToRootAsync(); });
        }

        /// <summary>
        /// Records the given push type as an event in the notifications category.
        /// </summary>
        private void TrackOpenedFromPush(string pushType)
        {
            AppCenterAnalytics.TrackUserEvent(AppCenterEventCategory.NotificationsEventCategory, pushType);
        }
    }
}
