/*
 * Runs the on-airport screen. It picks an airport from the saved user setting, or else the airport
 * closest to the device position, or else a hard-coded fallback. For that airport it loads tips,
 * facilities, assistant info, EV charger availability, weather and status messages, and turns the
 * results into a list of tappable bricks. Initialize and PageAppearing start the loading, and
 * FillBrickView gathers the data into shared list fields that SelectedBrickLogic later hands to
 * the pages it opens. A four-second timer started on each appearance sets LoadingTakingTime if the
 * page is still busy, and the fromServicePages flag makes the next appearance after a brick tap
 * skip reloading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Enums;
using BrivoTix.Helpers;
using BrivoTix.Layouts;
using BrivoTix.Models;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.AssistantService;
using BrivoTix.Services.Web.EvChargingService;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Timer = System.Timers.Timer;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Page model for the on-airport tab; IsSelected and CurrentIcon supply the tab icon for
    /// IIconChange.
    /// </summary>
    public class OnAirportPageModel : BaseContentPageModel, IIconChange
    {
        /// <summary>
        /// Created anew on every PageAppearing and disposed in PageDisappearing. FillBrickView
        /// stops it as soon as it starts fetching, so it only fires when reaching FillBrickView
        /// takes more than four seconds, for example while GetClosestAirport waits for a position.
        /// </summary>
        private Timer dataLoadingTimer;

        /// <summary>
        /// Latest assistant info from FillBrickView. It decides whether the assistant brick is
        /// shown and is passed on to the assistant page.
        /// </summary>
        private Assistant assistant;
        /// <summary>
        /// Key for every fetch on this page. ReInitAirport compares against it to decide whether to
        /// wipe the loaded data, and when it is absent FillBrickView resolves an airport through
        /// GetClosestAirport instead.
        /// </summary>
        private string selectedAirportIata;
        /// <summary>
        /// Set just before navigating away from a brick or status message, so that returning to
        /// this page keeps the current data instead of reloading it.
        /// </summary>
        private bool fromServicePages;

        private readonly IAlrevelAirportsService _alrevelAirportService;
        private readonly IAssistantService _assistantService;
        private readonly IConnectivityService _connectivityService;
        private readonly ILocationService _locationService;
        private readonly IFacilitiesWebService _dealsService;
        private readonly ITipsWebService _tipsService;
        private readonly IDeviceService _deviceService;
        private readonly IEvChargingService _evChargingService;
        private readonly IProfileCore _profileCore;
        private readonly IStatusMessagesWebService _statusMessageWebService;

        public OnAirportPageModel(IAssistantService assistantService,
            IAlrevelAirportsService alrevelAirportService,
            IConnectivityService connectivityService,
            IDeviceService deviceService,
            ILocationService locationService,
            IFacilitiesWebService offersService,
            ITipsWebService tipsService,
            IWeatherService weatherWebService,
            IEvChargingService evChargingService,
            IProfileCore profileCore,
            IStatusMessagesWebService statusMessageWebService,
            INavigationService navigationService,
            IWeatherService weatherService) : base(navigationService, weatherService)
        {
            _alrevelAirportService = alrevelAirportService;
            _assistantService = assistantService;
            _connectivityService = connectivityService;
            _locationService = locationService;
            _dealsService = offersService;
            _tipsService = tipsService;
            _deviceService = deviceService;
            _evChargingService = evChargingService;
            _profileCore = profileCore;
            _statusMessageWebService = statusMessageWebService;

            // Keeps the no-internet message in step with connectivity while the page is alive;
            // PageAppearing sets the same message once on each appearance.
            _connectivityService.OnConnectionChange += (sender, e) =>
            {
                ErrorMessage = e.IsConnected ? string.Empty : this.GetText("Error.NoInternet.TextShort");
            };

            // After logout the airport is resolved again from the device position, not from the
            // saved setting.
            _profileCore.OnLoggedOut += async (sender, e) =>
            {
                await GetClosestAirport();
            };

            // Placeholder text until an airport has been resolved.
            SelectedAirportName = this.GetText("OnAirportPage.SelectAirport");
        }

        /// <summary>
        /// Loads data only when a saved airport exists; otherwise PageAppearing resolves the
        /// closest airport. Because selectedAirportIata is set here, a following PageAppearing
        /// finds the same IATA in ReInitAirport and keeps what was loaded.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var selectedUserAirport = Helpers.Settings.UserSelectedAirport;
            if (selectedUserAirport != null)
            {
                SelectedAirportName = selectedUserAirport.ListName;
                selectedAirportIata = selectedUserAirport.Iata;
                // Weather, status messages and bricks load concurrently, and the method completes
                // only when all three finish.
                await Task.WhenAll(GetWeatherForAirport(selectedUserAirport), GetStatusMessages(selectedAirportIata), FillBrickView());
            }
        }

        public override async void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // The 4000 ms interval is the delay after which a still-busy page is reported as slow.
            // ShowStatusMessage stops the timer, so it fires at most once.
            dataLoadingTimer = new Timer(4000);
            dataLoadingTimer.Elapsed += ShowStatusMessage;
            dataLoadingTimer.Start();

            ErrorMessage = _connectivityService.IsConnectedToInternet() ? string.Empty : this.GetText("Error.NoInternet.TextShort");

            // Coming back from a page opened by this one keeps the existing bricks. The flag is
            // reset here so the next ordinary appearance reloads.
            if (fromServicePages)
            {
                fromServicePages = false;
            }
            else
            {
                var selectedUserAirport = Helpers.Settings.UserSelectedAirport;
                if (selectedUserAirport != null)
                {
                    // Clears old data only when the saved airport differs from the one shown. For
                    // example, switching from one IATA to another in settings empties every brick
                    // list before the reload.
                    ReInitAirport(selectedUserAirport);

                    await Task.WhenAll(GetWeatherForAirport(selectedUserAirport), GetStatusMessages(selectedUserAirport.Iata), FillBrickView());
                }
                else
                {
                    await GetClosestAirport();
                }
            }
        }

        /// <summary>
        /// Stops and disposes the timer so it cannot fire after the page is gone; PageAppearing
        /// creates a fresh one next time.
        /// </summary>
        public override void PageDisappearing()
        {
            base.PageDisappearing();
            dataLoadingTimer?.Stop();
            dataLoadingTimer?.Dispose();
        }

        private bool hasStatus;
        /// <summary>
        /// Set by GetStatusMessages; true only when the first status message carries an Item.
        /// </summary>
        public bool HasStatus
        {
            get => hasStatus;
            set
            {
                if (hasStatus == value)
                {
                    return;
                }

                hasStatus = value;
                OnPropertyChanged();
            }
        }

        private bool loadingTakingTime;
        /// <summary>
        /// Set by ShowStatusMessage when loading is still running after four seconds, and cleared
        /// when FillBrickView starts fetching.
        /// </summary>
        public bool LoadingTakingTime
        {
            get => loadingTakingTime;
            set
            {
                if (loadingTakingTime == value)
                {
                    return;
                }

                loadingTakingTime = value;
                OnPropertyChanged();
            }
        }

        private bool isSelected;
        /// <summary>
        /// Also raises CurrentIcon, because that icon name is derived from this flag.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged();
                RaisePropertyChanged(nameof(CurrentIcon));
            }
        }

        #region View Models
        private string selectedAirportName;
        /// <summary>
        /// Ordinal comparison skips notifications for an identical name.
        /// SelectAirportAutomationText is also raised because it embeds this name.
        /// </summary>
        public string SelectedAirportName
        {
            get => selectedAirportName;
            set
            {
                if (string.Equals(selectedAirportName, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedAirportName = value;
                OnPropertyChanged(nameof(SelectAirportAutomationText));
                OnPropertyChanged();
            }
        }

        public string CurrentIcon
        {
            get
            {
                if (!IsSelected)
                {
                    return "AlrevelNo";
                }

                return "AlrevelNo_lilla";
            }
        }

        /// <summary>
        /// Localized prefix followed directly by the airport name, with no separator added here.
        /// </summary>
        public string SelectAirportAutomationText => $"{this.GetText("SearchPage.SearchSelectAirport")}{SelectedAirportName}";

        private ObservableCollection<BrickViewModel> brickViewModels = new ObservableCollection<BrickViewModel>();
        /// <summary>
        /// FillBrickView either assigns a freshly built collection or updates the existing items in
        /// place, depending on whether the set of brick types changed.
        /// </summary>
        public ObservableCollection<BrickViewModel> BrickViewModels
        {
            get => brickViewModels;
            set
            {
                if (Equals(BrickViewModels, value))
                {
                    return;
                }

                brickViewModels = value;
                OnPropertyChanged();
            }
        }

        private BrickViewModel selectedBrick;
        /// <summary>
        /// A non-null value starts navigation on the main thread. SelectedBrickLogic sets this back
        /// to null afterwards, which clears the selection so the same brick can be tapped again.
        /// </summary>
        public BrickViewModel SelectedBrick
        {
            get => selectedBrick;
            set
            {
                if (Equals(selectedBrick, value))
                {
                    return;
                }

                selectedBrick = value;
                OnPropertyChanged();

                if (selectedBrick != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await SelectedBrickLogic();
                    });
                }
            }
        }

        // On Airport page
        public ICommand GoToWebPageCommand => new AsyncCommand(OpenAirportLink);
        /// <summary>
        /// Like the command above, each read of these properties builds a new AsyncCommand.
        /// </summary>
        public ICommand RefreshCommand => new AsyncCommand(ReFillBricksView);
        public ICommand StatusMessageTappedCommand => new AsyncCommand(StatusMessageTapped);

        #endregion

        /// <summary>
        /// Does nothing when the airport is unchanged, so revisiting the page does not flash an
        /// empty list.
        /// </summary>
        void ReInitAirport(AlrevelAirport airport)
        {
            if (airport.Iata.Equals(selectedAirportIata))
            {
                return;
            }

            SelectedAirportName = airport.ListName;
            selectedAirportIata = airport.Iata;

            // IsBusy stays true until FillBrickView ends. The empty collection makes FillBrickView
            // take its assign-whole-list path. The lists are emptied because GetTips and GetDeals
            // leave them untouched when a fetch returns null, and without this a failed fetch
            // would show bricks from the previous airport.
            IsBusy = true;
            BrickViewModels = new ObservableCollection<BrickViewModel>();
            tips.Clear();
            information.Clear();
            parkingOffers.Clear();
            preOrders.Clear();
            shopping.Clear();
            food.Clear();
        }

        /// <summary>
        /// Pull-to-refresh handler. Weather and status messages are started without being awaited,
        /// so IsRefreshing only waits for the bricks.
        /// </summary>
        async Task ReFillBricksView()
        {
            IsRefreshing = true;

            if (selectedAirportIata.IsPresent())
            {
                var alrevelAirport = _alrevelAirportService.Airport(selectedAirportIata);
                GetWeatherForAirport(alrevelAirport).RunForget();
                GetStatusMessages(selectedAirportIata).RunForget();
            }
            // Also runs when no airport is known; in that case FillBrickView resolves the closest
            // airport.
            await FillBrickView();

            IsRefreshing = false;
        }

        /// <summary>
        /// Without an airport it delegates to GetClosestAirport, which comes back here once an IATA
        /// is set. Otherwise it fetches all data in parallel, builds the brick list in display
        /// order and merges it into BrickViewModels.
        /// </summary>
        private async Task FillBrickView()
        {
            if (selectedAirportIata.NotPresent())
            {
                await GetClosestAirport();
                return;
            }

            // Fetching has begun, so the slow-loading warning is withdrawn and the timer is kept
            // from firing.
            LoadingTakingTime = false;
            dataLoadingTimer?.Stop();
            // Started before WhenAll so their results can be read afterwards. Awaiting an already
            // completed task returns its value without waiting again.
            var assistantTask = GetAssistantService();
            var evChargingTask = GetEvCharging(selectedAirportIata);
            // GetTips and GetDeals return nothing and fill the shared list fields that the checks
            // below read.
            await Task.WhenAll(new List<Task>
            {
                GetTips(),
                GetDeals(),
                assistantTask,
                evChargingTask
            });
            assistant = await assistantTask;

            // Insertion order here is the order the bricks appear in when the collection is
            // replaced as a whole.
            var brickViewModel = new ObservableCollection<BrickViewModel>();

            if (information?.Any() == true)
                    brickViewModel.Add(new BrickViewModel { Icon = "Important_block.png", Title = Strings.OnAirportPage_InfoBrick, Type = BrickType.Information });

            if (tips?.Any() == true)
                brickViewModel.Add(new BrickViewModel { Icon = "Tips_block", Title = Strings.OnAirportPage_TipsBrick, Type = BrickType.Tips });

            var hasEvCharging = await evChargingTask;
            if (hasEvCharging is true)
                    brickViewModel.Add(new BrickViewModel { Icon = "Lade_Ikon.png", Title = Strings.EvChargingPage_PageTitle, Type = BrickType.EvCharging });

            // Past the guard at the top the IATA is always present, so this brick is always added.
            if (selectedAirportIata.IsPresent())
                    brickViewModel.Add(new BrickViewModel { Icon = "TilFra_block", Title = Strings.FlightPage_ToFromAirport, Type = BrickType.CydeRa });

            // Parking is offered at every airport, with no data check.
            brickViewModel.Add(new BrickViewModel { Icon = "Parkering_block", Title = Strings.OnAirportPage_Parking, Type = BrickType.Parking });

            // The webcam brick needs the airport to pass the NoWebCamOSL check and to be listed by
            // AirportHelper as having a webcam, alone or with security queue data.
            if (!AirportHelper.NoWebCamOSL(selectedAirportIata))
            {
                if (AirportHelper.AirportHasWebcamOnly(selectedAirportIata) ||
                    AirportHelper.AirportHasSecurityQeueDataAndWebcam(selectedAirportIata))
                    brickViewModel.Add(new BrickViewModel { Icon = "Webcamera_block", Title = Strings.OnAirportPage_WebCameraBrick, Type = BrickType.WebCamera });
            }

            // A pre-order store URL takes precedence. Only when it is missing are the plain store
            // brick and the pre-order offers brick considered, so an airport with both URLs shows
            // only the StorePreOrder brick.
            if (_alrevelAirportService.GetStorePreOrderUrl(selectedAirportIata).IsPresent())
            {
                brickViewModel.Add(new BrickViewModel { Icon = "Netthandel_app", Title = Strings.OnAirportPage_ClickAndPickUp, Type = BrickType.StorePreOrder });
            }
            else
            {
                if (_alrevelAirportService.GetOnlineStoreUrl(selectedAirportIata).IsPresent())
                {
                    brickViewModel.Add(new BrickViewModel { Icon = "Taxfree_block", Title = Strings.OnAirportPage_ClickAndPickUp, Type = BrickType.Store });
                }

                if (preOrders?.Any() == true)
                    brickViewModel.Add(new BrickViewModel { Icon = "PreOrder_block", Title = Strings.FlightPage_PreOrder, Type = BrickType.PreOrder });
            }


            if (food?.Any() == true)
                brickViewModel.Add(new BrickViewModel { Icon = "MatDrikke_block", Title = Strings.OnAirportPage_FoodDrinksBrick, Type = BrickType.FoodDrinks });

            if (shopping?.Any() == true)
                brickViewModel.Add(new BrickViewModel { Icon = "Shopping_block", Title = Strings.OnAirportPage_ShoppingBrick, Type = BrickType.Shopping });

            if (baggage?.Any() == true)
                brickViewModel.Add(new BrickViewModel { Icon = "Baggage_Info.png", Title = Strings.OnAirportPage_BaggageBrick, Type = BrickType.BaggageInfo });

            // make sure it's ok service at current airport
            if (assistant?.Airport?.FirstOrDefault(ap => string.Compare(selectedAirportIata, ap.Iata, true) == 0) != null)
            {
                // Reached only when the assistant lists the current airport, matched
                // case-insensitively on IATA. The title can be null if the assistant has no
                // Service.
                brickViewModel.Add(new BrickViewModel { Icon = "Assisitanse_flis", Title = assistant.Service?.Title, Type = BrickType.Assistant });
            }

            // First load, or load after ReInitAirport emptied the list: the new collection is
            // taken as is.
            if (BrickViewModels?.Any() == false)
            {
                BrickViewModels = brickViewModel;
            }
            // If items were removed or new items added then reset completely BrickViewModels, else just update existing items
            else if (brickViewModel.Count < BrickViewModels.Count ||
                brickViewModel.Where(brick => BrickViewModels.FirstOrDefault(brickVM => brickVM.Type == brick.Type) == null)
                    .ToList()?.Any() == true)
            {
                // Replaced when a type disappeared or a new type appeared. For example,
                // Information, Tips and Parking becoming Tips and Parking is shorter, and Tips and
                // Parking becoming Tips, Parking and WebCamera adds an unseen type; both take this
                // path. Clearing first empties the collection the view is currently bound to.
                BrickViewModels.Clear();
                BrickViewModels = brickViewModel;
            }
            else
            {
                // Same set of types: existing items are updated in place so the view keeps its
                // item instances and does not redraw the list.
                foreach (var bvm in BrickViewModels)
                {
                    var brick = brickViewModel.FirstOrDefault(b => b.Type == bvm.Type);

                    // Make sure that it exist to avoid app crashes.
                    // It can be empty if somehow ev charging gives us false, but brick is already present in BrickViewModels list.
                    if (brick != null)
                    {
                        bvm.Update(brick);
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Maps the tapped brick type to analytics tracking and navigation, passing the data
        /// already loaded by FillBrickView rather than fetching it again.
        /// </summary>
        private async Task SelectedBrickLogic()
        {
            if (selectedBrick == null)
            {
                return;
            }

            // Set before navigating so the return trip skips the reload in PageAppearing. The
            // browser cases set it as well.
            fromServicePages = true;
            switch (selectedBrick.Type)
            {
                case BrickType.Assistant:
                    // The assistant page receives the assistant info and IATA already checked by
                    // FillBrickView.
                    var parameters = new NavigationParameters
                    {
                        { NavParamKey.AissitantPageDTO, new AssistantPageModel.AissitantPageDTO
                        {
                            AssistantService = assistant,
                            Iata = selectedAirportIata
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.AssistantPage}", parameters);
                    break;
                case BrickType.EvCharging:
                    TrackEventSerices("EvCharging(EvChargingPage)");

                    // The intro page is shown until the NoShowEvIntroPageAgain setting is set. Its
                    // text is fetched before navigating, so that fetch delays the page change.
                    if (Settings.NoShowEvIntroPageAgain)
                    {
                        var parameters2 = new NavigationParameters
                        {
                            {NavParamKey.EvChargingDTO, new EvChargingPageModel.EvChargingDTO{Iata = selectedAirportIata}}
                        };

                        await _navigationService.NavigateAsync($"{PageName.EvChargingPage}", parameters2);
                    }
                    else
                    {
                        var descriptions = await _evChargingService.GetInfoPageText();

                        var parameters2 = new NavigationParameters
                        {
                            // Include airport for whole flow
                            {NavParamKey.EvChargingIntroPageDTO, new EvChargingIntroPageModel.EvChargingIntroPageDTO
                            {
                                Iata = selectedAirportIata,
                                Desc = descriptions
                                }
                            }
                        };

                        await _navigationService.NavigateAsync($"{PageName.EvChargingIntroPage}", parameters2);
                    }

                    break;
                case BrickType.Shopping:
                    TrackEventSerices("Shopping(FacilitiesPage)");
                    // The second argument is true for shopping and false for food drinks; the two
                    // cases otherwise differ only in the facility list and brick type.
                    AppCenterAnalytics.TrackEventFacilities(null, true, null, PageName.OnAirportPage);

                    var shoppingParameters = new NavigationParameters
                    {
                        { NavParamKey.FacilityDTO, new FacilityDTO
                        {
                            Title = selectedBrick.Title,
                            Facilities = shopping,
                            Iata = selectedAirportIata,
                            Type = BrickType.Shopping
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.FacilitiesPage}", shoppingParameters);
                    break;
                case BrickType.FoodDrinks:
                    TrackEventSerices("FoodDrinks(FacilitiesPage)");
                    AppCenterAnalytics.TrackEventFacilities(null, false, null, PageName.OnAirportPage);

                    var foodParameters = new NavigationParameters
                    {
                        { NavParamKey.FacilityDTO, new FacilityDTO
                        {
                            Title = selectedBrick.Title,
                            Facilities =food,
                            Iata = selectedAirportIata,
                            Type = BrickType.FoodDrinks
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.FacilitiesPage}", foodParameters);
                    break;
                case BrickType.Tips:
                    TrackEventSerices("Tips(TipsOfferPage)");
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.TipsEventCategory, null, PageName.OnAirportPage, selectedAirportIata);
                    var tipsParameters = new NavigationParameters
                    {
                        { NavParamKey.TipsOfferPageDTO, new TipsAndOfferViewModelDTO{
                            OffersOrTips = tips,
                            TagType = TagType.TRAVEL_TIPS
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.TipsOfferPage}", tipsParameters);
                    break;
                case BrickType.Information:
                    TrackEventSerices("Information(TipsOfferPage)");

                    var infoParameters = new NavigationParameters
                    {
                        { NavParamKey.TipsOfferPageDTO, new TipsAndOfferViewModelDTO{
                            OffersOrTips = information,
                            TagType = TagType.INFO_MESSAGE
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.TipsOfferPage}", infoParameters);

                    break;
                case BrickType.BaggageInfo:
                    TrackEventSerices("BaggageInfo(TipsOfferPage)");
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, null, PageName.OnAirportPage, selectedAirportIata);

                    var baggageInfoParameters = new NavigationParameters
                    {
                        { NavParamKey.TipsOfferPageDTO, new TipsAndOfferViewModelDTO{
                            OffersOrTips = baggage,
                            TagType = TagType.BAGGAGE_INFO
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.TipsOfferPage}", baggageInfoParameters);

                    break;
                case BrickType.WebCamera:
                    TrackEventSerices("WebCamera(WebCameraPage)");
                    // The webcam page receives the IATA as a query-string parameter rather than
                    // through NavigationParameters.
                    await _navigationService.NavigateAsync($"{PageName.WebCameraPage}?{NavParamKey.WebCameraPageIata}={selectedAirportIata}");

                    break;
                case BrickType.Parking:
                    TrackEventSerices("Parking(FindParkingPage)");
                    await _navigationService.NavigateAsync($"{PageName.FindParkingPage}",
                        new NavigationParameters
                        {
                            { NavParamKey.FindParking, selectedAirportIata }
                        });
                    break;
                case BrickType.CydeRa:
                    TrackEventSerices("CydeRa(TransportServiceSearchPage)");
                    var parameters1 = new NavigationParameters
                    {
                        { NavParamKey.TripPlannerSearchPageDTO, new TripPlannerSearchPageModel.TripPlannerSearchPageDTO
                        {
                            ArrivalIata = selectedAirportIata,
                            Direction = null
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.TripPlannerSearchPageName}", parameters1);

                    break;
                case BrickType.Store:
                    TrackEventSerices("TaxFree(Browser)");
                    await OpenAirportStoreWebsite(selectedAirportIata);
                    break;
                case BrickType.PreOrder:
                    TrackEventSerices("PreOrder(TipsOfferPage)");
                    var preOrderparameters = new NavigationParameters
                    {
                        { NavParamKey.TipsOfferPageDTO, new TipsAndOfferViewModelDTO{
                            OffersOrTips = preOrders,
                            TagType = TagType.PRE_ORDER
                        } }
                    };

                    await _navigationService.NavigateAsync($"{PageName.TipsOfferPage}", preOrderparameters);
                    break;
                case BrickType.StorePreOrder:
                    TrackEventSerices("StorePreOrder(Browser)");
                    await OpenAirportStorePreOrderWebsite(selectedAirportIata);
                    break;
            }

            // Clears the selection after navigation so a repeated tap on the same brick triggers
            // the setter again.
            SelectedBrick = null;
        }

        /// <summary>
        /// Shows a link error instead of opening the browser when no online store URL exists for
        /// the airport.
        /// </summary>
        private async Task OpenAirportStoreWebsite(string airportIata)
        {
            var url = _alrevelAirportService.GetOnlineStoreUrl(airportIata);

            if (url.NotPresent())
            {
                ErrorMessage = this.GetText("Error.FailedToOpenLink");
            }
            else
            {
                await _deviceService.OpenUrlAsync(url);
            }
        }

        /// <summary>
        /// Same as OpenAirportStoreWebsite, but for the pre-order store URL.
        /// </summary>
        private async Task OpenAirportStorePreOrderWebsite(string airportIata)
        {
            var url = _alrevelAirportService.GetStorePreOrderUrl(airportIata);

            if (url.NotPresent())
            {
                ErrorMessage = this.GetText("Error.FailedToOpenLink");
            }
            else
            {
                await _deviceService.OpenUrlAsync(url);
            }
        }

        /// <summary>
        /// Uses the airport closest to the device position, or the hard-coded "OSL" entry from the
        /// airport list when no position is returned, then loads its bricks.
        /// </summary>
        private async Task GetClosestAirport()
        {
            AlrevelAirport currentAirport;
            var currentLocation = await _locationService.GetPositionAsync();
            if (currentLocation is null)
            {
                currentAirport = _alrevelAirportService.GetAllAirports().FirstOrDefault(airportObj => airportObj.Iata == "OSL");
            }
            else
            {
                currentAirport = _alrevelAirportService.ClosestAirport(currentLocation.Latitude, currentLocation.Longitude);
            }
            // Turns busy on only when the airport changes, and never turns it off here. For
            // example, an already busy page stays busy, and an unchanged airport with IsBusy false
            // refreshes without a busy indicator.
            IsBusy |= !currentAirport.Iata.Equals(selectedAirportIata);
            SelectedAirportName = currentAirport.ListName;
            selectedAirportIata = currentAirport.Iata;
            await FillBrickView();

            // FillBrickView also clears IsBusy; this covers the same outcome after any path
            // through it.
            IsBusy = false;
        }

        /// <summary>
        /// Replaced on every fetch; StatusMessageTapped reads it.
        /// </summary>
        private List<StatusMessage> statusMessages = new List<StatusMessage>();

        async Task GetStatusMessages(string iata)
        {
            statusMessages = await _statusMessageWebService.GetStatusMessageFor(iata);
            // Only the first message is checked, so a list whose first entry has no Item reports
            // no status.
            HasStatus = statusMessages?.FirstOrDefault()?.Item != null;
        }

        /// <summary>
        /// Opens the status page with only the first message when messages exist. Otherwise it
        /// fetches again, so a tap can retry a failed or empty load.
        /// </summary>
        async Task StatusMessageTapped()
        {
            if (statusMessages?.Any() == true)
            {
                fromServicePages = true;
                await _navigationService.NavigateAsync($"{PageName.StatusMessagesPage}",
                    new NavigationParameters { { NavParamKey.IrrStatusMessages, statusMessages.Take(1).ToList() } }, useModalNavigation: false, animated: false);
            }
            else
                await GetStatusMessages(selectedAirportIata);
        }

        /// <summary>
        /// Builds the airport web page address from the selected IATA and the current app language;
        /// without an airport it does nothing.
        /// </summary>
        async Task OpenAirportLink()
        {
            if (string.IsNullOrEmpty(selectedAirportIata))
                return;

            TrackEventSerices($"OpenAirportLink(Browser)");
            await _deviceService.OpenUrlAsync($"https://airport-operator.example/flyplass/{selectedAirportIata}/{LanguageHelper.CurrentLanguage()}");
        }

        /// <summary>
        /// Shopping and food are replaced by GetDeals. The offer lists below are cleared and
        /// refilled by GetTips, read by FillBrickView for brick visibility, and handed to the pages
        /// opened by SelectedBrickLogic.
        /// </summary>
        private List<Facility> shopping = new List<Facility>();
        private List<Facility> food = new List<Facility>();

        private List<Offer> tips = new List<Offer>();
        private List<Offer> parkingOffers = new List<Offer>();
        private List<Offer> preOrders = new List<Offer>();
        private List<Offer> information = new List<Offer>();
        private List<Offer> baggage = new List<Offer>();

        /// <summary>
        /// Offers without labels are dropped, since labels decide which list an offer lands in. A
        /// null result leaves all lists as they were.
        /// </summary>
        private async Task GetTips()
        {
            var getTips = await _tipsService.GetAllActiveTipsAndOffersIata(selectedAirportIata);
            getTips = getTips?.Where(o => o.Labels != null)?.ToList();
            
            if (getTips == null)
            {
                return;
            }

            // Cleared before refilling so repeated loads such as pull-to-refresh do not duplicate
            // offers.
            tips.Clear();
            information.Clear();
            baggage.Clear();
            parkingOffers.Clear();
            preOrders.Clear();

            foreach (var offer in getTips)
            {
                SeparateTipsAndOffers(offer);
            }
        }

        /// <summary>
        /// An offer is added once per matching label. For example, labels TRAVEL_TIPS and PARKING
        /// put it in both tips and parkingOffers, and label types not listed here are ignored.
        /// </summary>
        private void SeparateTipsAndOffers(Offer offer)
        {
            foreach (var label in offer.Labels)
            {
                switch (label.Type)
                {
                    case TagType.TRAVEL_TIPS:
                        tips.Add(offer);
                        break;
                    case TagType.PARKING:
                        parkingOffers.Add(offer);
                        break;
                    case TagType.PRE_ORDER:
                        preOrders.Add(offer);
                        break;
                    case TagType.INFO_MESSAGE:
                        information.Add(offer);
                        break;
                    case TagType.BAGGAGE_INFO:
                        baggage.Add(offer);
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the shopping and food lists with those from the response, which may be null;
        /// FillBrickView checks them with null-conditional calls.
        /// </summary>
        private async Task GetDeals()
        {
            var getDeals = await _dealsService.GetFacilitiesIata(selectedAirportIata);
            if (getDeals == null)
            {
                return;
            }

            shopping = getDeals.Shopping;
            food = getDeals.Food;
        }

        private async Task<Assistant> GetAssistantService()
        {
            return await _assistantService.GetAssistantInfo();
        }

        /// <summary>
        /// The result decides whether FillBrickView adds the EV charging brick.
        /// </summary>
        private async Task<bool> GetEvCharging(string iata)
        {
            return await _evChargingService.AirportHasChargers(iata);
        }

        /// <summary>
        /// Tags each event with the page and the current IATA, or an empty string when no airport
        /// is chosen yet.
        /// </summary>
        private void TrackEventSerices(string eventName)
        {
            AppCenterAnalytics.TrackEventServices(eventName, "OnAirport", selectedAirportIata ?? string.Empty);
        }

        /// <summary>
        /// Runs on the timer's Elapsed event. Stopping the timer makes it fire once, and
        /// LoadingTakingTime copies IsBusy at that moment, so the warning appears only if loading
        /// is still under way after four seconds.
        /// </summary>
        private void ShowStatusMessage(object sender = null, System.Timers.ElapsedEventArgs args = null)
        {
            dataLoadingTimer.Stop();
            LoadingTakingTime = IsBusy;
        }
    }
}
