/*
 * Runs a web payment terminal for either an EV charging start or a parking booking, chosen in
 * Initialize by which DTO the navigation parameters hold. The web view's events drive
 * NavigatingCommand and NavigatedCommand: each load marks the page busy, and once the URL reaches
 * the return address CheckResponse matches it as Cancel, OK or anything else. On OK, parking is
 * confirmed or charging started and the user goes to a receipt or confirmation page. Failures
 * return to the parking resume page or show the charging failure screen.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.Models;
using BrivoTix.Services.Web.EvChargingService;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class NetsPageModel : BaseContentPageModel
    {
        private readonly IEvChargingService _evChargingService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IParkingService _parkingService;
        private readonly IProfileCore _profileCore;

        #region Private Variables

        /// <summary>
        /// True only when Initialize received a parking DTO. It selects the parking branch in
        /// CheckResponse, in SendStatusMsgAndNavigate and on the failure path.
        /// </summary>
        private bool parkingContext;
        /// <summary>
        /// Copied from the parking DTO. Booking analytics events are tracked only when it is true.
        /// </summary>
        private bool newParkimg;
        private string transactionId = string.Empty;
        private string iata;
        /// <summary>
        /// The last URL seen by Navigating. Navigated reads it to decide whether the web view stays
        /// visible.
        /// </summary>
        private string url;
        private string token;
        private string vehicleRegNumber;
        private string product;
        private string discountCode;
        private string changeReference;
        /// <summary>
        /// Keeps the whole parking DTO so the receipt and retry parameters can be rebuilt from it.
        /// It is set only in the parking flow, so both parameter builders depend on parkingContext
        /// being true.
        /// </summary>
        private NetsPageParkingDTO failedNetsPaymentDTO;
        private string _source;
        private bool showBackButton;
        private bool webViewIsVisible;
        private bool showWorkingOnItMessage;

        #endregion Private Variables

        #region Constructor

        public NetsPageModel(IEvChargingService evChargingService, IPageDialogService pageDialogService, IParkingService parkingService, IProfileCore profileCore, INavigationService navigationService) : base(navigationService)
        {
            this._evChargingService = evChargingService;
            this._pageDialogService = pageDialogService;
            this._parkingService = parkingService;
            this._profileCore = profileCore;
        }

        #endregion Constructor

        #region Overridden Methods

        /// <summary>
        /// The charging DTO is checked first, and the parking DTO is read only if it is absent.
        /// With neither, the page shows a general error and no terminal URL is set. In every case
        /// the chained assignment sets ShowBackButton and then IsBusy to true, so the page starts
        /// busy until the first Navigated call clears it.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            var netsPagedto = parameters.GetValue<NetsPageDTO>(NavParamKey.NetsPageDTO);
            if (netsPagedto != null)
            {
                Source = netsPagedto.TerminalUrl;
                transactionId = netsPagedto.TransactionId;
                iata = netsPagedto.Iata;
                IsBusy = ShowBackButton = true;
            }
            else
            {
                var netsParkingDTO = parameters.GetValue<NetsPageParkingDTO>(NavParamKey.NetsPageParkingDTO);
                if (netsParkingDTO != null)
                {
                    Source = netsParkingDTO.TerminalUrl;
                    transactionId = netsParkingDTO.TransactionId;
                    iata = netsParkingDTO.Iata;
                    token = netsParkingDTO.Token;
                    vehicleRegNumber = netsParkingDTO.VehicelRegNumber;
                    product = netsParkingDTO.Product;
                    discountCode = netsParkingDTO.DiscountCode;
                    newParkimg = netsParkingDTO.NewParking;
                    parkingContext = true;
                    failedNetsPaymentDTO = netsParkingDTO;
                    IsBusy = ShowBackButton = true;
                    // Recorded only when the DTO marks this as a new parking; see
                    // TrackBookParkingEvent.
                    TrackBookParkingEvent(AppCenterEventCategory.NetsNewParkning);
                }
                else
                {
                    //If we get no data we show an error
                    ErrorMessage = this.GetText("Error.General");
                    IsBusy = ShowBackButton = true;
                }
            }

        }

        /// <summary>
        /// Adds nothing to the base call, so page tracking still happens.
        /// </summary>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        #endregion Overridden Methods

        #region Properties

        public string Source
        {
            get => _source;
            set
            {
                if (string.Equals(_source, value, StringComparison.Ordinal))
                {
                    return;
                }

                _source = value;
                RaisePropertyChanged(nameof(Source));
            }
        }

        public bool ShowBackButton
        {
            get => showBackButton;
            set
            {
                if (showBackButton == value)
                {
                    return;
                }

                showBackButton = value;
                RaisePropertyChanged(nameof(ShowBackButton));
            }
        }

        public bool WebViewIsVisible
        {
            get => webViewIsVisible;
            set
            {
                if (webViewIsVisible == value)
                {
                    return;
                }

                webViewIsVisible = value;
                // NavigatedCommand's getter builds a new Command each time, so this notification
                // makes bindings read a fresh instance.
                RaisePropertyChanged(nameof(NavigatedCommand));
                RaisePropertyChanged(nameof(WebViewIsVisible));
            }
        }

        public bool ShowWorkingOnItMessage
        {
            get => showWorkingOnItMessage;
            set
            {
                if (showWorkingOnItMessage == value)
                {
                    return;
                }

                showWorkingOnItMessage = value;
                RaisePropertyChanged(nameof(ShowWorkingOnItMessage));
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Command runs the async lambda without awaiting it, so the web view's navigation
        /// continues while Navigating and any response check run.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async arg => await Navigating(arg));

        public ICommand NavigatedCommand => new Command(Navigated);

        /// <summary>
        /// Every navigation, including the one to the return address, marks the page busy and shows
        /// the back button. Only URLs containing the return address are inspected; any other URL is
        /// a step inside the terminal.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs arg)
        {
            IsBusy = ShowBackButton = true;

            if (arg?.Url != null)
            {
                url = arg.Url;

                if (url.Contains("https://i-am-coming-back-from-payment.com"))
                    await CheckResponse(url);
            }
        }

        #endregion Commands

        #region Private Methods

        /// <summary>
        /// Hides the web view and branches on the query text of the return URL. Case order matters:
        /// a URL containing responseCode=Cancel goes back before OK is checked. For example, a URL
        /// ending in responseCode=OK in the parking flow calls ConfirmParking with the stored
        /// transaction id and token.
        /// </summary>
        private async Task CheckResponse(string urlparam)
        {
            WebViewIsVisible = false;
            ShowBackButton = true;

            switch (urlparam)
            {
                case var urlresponse when urlresponse.Contains("responseCode=Cancel"):
                    await _navigationService.GoBackAsync();
                    break;

                case var urlresponse when urlresponse.Contains("responseCode=OK"):
                    // In the parking flow, a null result returns to the resume page with the
                    // general error text, while a result with an error message returns there with
                    // the server's message instead.
                    if (parkingContext)
                    {
                        var confirmedParking = await _parkingService.ConfirmParking(new ConfirmParkingDTO
                            {TransactionId = transactionId, AccessToken = token});

                        //Cant cofirm just return to fail page with data
                        if (confirmedParking == null)
                        {
                            await _navigationService.GoBackAsync(ConfirmationFailedParkingNavParam());
                        }
                        else if (confirmedParking.ErrorMessage.IsPresent())
                        {
                            await _navigationService.GoBackAsync(ConfirmationFailedParkingNavParam(confirmedParking.ErrorMessage));
                        }
                        else
                        {
                            await SendStatusMsgAndNavigate(confirmedParking);
                        }
                    }
                    else
                    {
                        // Shown only while StartTransaction runs and cleared before any dialog or
                        // navigation.
                        ShowWorkingOnItMessage = true;

                        //This call will start the the charging proccess it returs an true or false if sucessfull or not
                        var startSuccess = await _evChargingService.StartTransaction(transactionId);

                        ShowWorkingOnItMessage = false;

                        //On false we navigate to generic sorry page
                        if (!startSuccess)
                        {
                            await _pageDialogService.DisplayAlertAsync(this.GetText("ParkingServicePage.EvCharging.Title"),
                                this.GetText("ParkingServicePage.EvCharging.Error.General"), "Ok");

                            await _navigationService.NavigateAsync(PageName.EvChargingConfirmationPage,
                                new NavigationParameters
                                {
                                    { NavParamKey.EvChargingConfirmationDTO,
                                        new EvChargingConfirmationPageModel.EvChargingConfirmationDTO { Success = false, Iata = iata}}
                                });
                        }
                        else
                        {
                            // Only anonymous users have the transaction id kept in local settings.
                            // Logged-in users get a profile status flag in
                            // SendStatusMsgAndNavigate instead.
                            if (!_profileCore.IsUserLoggedIn())
                            {
                                Settings.EvChargingTransactions.Add(transactionId);
                            }

                            AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.ChargingStartedEvent, iata ?? string.Empty);
                            await SendStatusMsgAndNavigate();
                        }
                    }

                    break;

                // Any other response code counts as failure; the parking flow returns to the
                // resume page with the booking data, otherwise the charging failure screen is shown.
                default:
                    if (parkingContext)
                    {
                        await _navigationService.GoBackAsync(ConfirmationFailedParkingNavParam());
                        break;
                    }

                    await _pageDialogService.DisplayAlertAsync(this.GetText("ParkingServicePage.EvCharging.Title"), this.GetText("ParkingServicePage.EvCharging.Error.General"), "Ok");

                    await _navigationService.NavigateAsync(PageName.EvChargingConfirmationPage,
                        new NavigationParameters
                        {
                            { NavParamKey.EvChargingConfirmationDTO,
                                new EvChargingConfirmationPageModel.EvChargingConfirmationDTO { Success = false, Iata = iata}}
                        });
                    break;
            }
        }
        #region Fail/success navigation

        /// <summary>
        /// Builds the receipt parameters from the confirmed parking plus the stored booking data.
        /// It reads failedNetsPaymentDTO and its Parking, so it belongs to the parking flow only.
        /// </summary>
        private NavigationParameters ConfirmedParkingNavParam(ConfirmedParking parking)
        {
            return new NavigationParameters
            {
                { NavParamKey.ParkingReceiptPageDTO, new ParkingResumeReceiptPageModel.ParkingReceiptPageDTO() {
                    Parking = parking,
                    VehicleRegNumber = vehicleRegNumber,
                    Product = product,
                    Extras = failedNetsPaymentDTO.Extras,
                    ParkingPrice = failedNetsPaymentDTO.Parking.Price,
                    ChangeReference = failedNetsPaymentDTO.ChangeReference
                } }
            };
        }

        /// <summary>
        /// Rebuilds the parking resume page's input from the original booking DTO so the form is
        /// refilled for a retry. The error shown there is the given message when present, otherwise
        /// the general charging error text. The discount code comes from the field copied in
        /// Initialize, which holds the same value as the DTO.
        /// </summary>
        private NavigationParameters ConfirmationFailedParkingNavParam(string error = null)
        {
            return new NavigationParameters
            {
                {
                    NavParamKey.ParkingResumePageDTO, new ParkingResumeReceiptPageModel.ParkingResumePageDTO
                    {
                        Iata = failedNetsPaymentDTO.Iata,
                        Token = failedNetsPaymentDTO.Token,
                        VehicleRegisterNumber = failedNetsPaymentDTO.VehicelRegNumber,
                        FirstName = failedNetsPaymentDTO.FirstName,
                        LastName = failedNetsPaymentDTO.LastName,
                        Email = failedNetsPaymentDTO.Email,
                        PhoneNumber = failedNetsPaymentDTO.PhoneNumber,
                        TotalAmount = failedNetsPaymentDTO.TotalAmount,
                        Parking = failedNetsPaymentDTO.Parking,
                        Extras = failedNetsPaymentDTO.Extras,
                        SelectedCard = failedNetsPaymentDTO.SelectedCard,
                        FromDate = failedNetsPaymentDTO.FromDate,
                        ToDate = failedNetsPaymentDTO.ToDate,
                        DiscountCode = discountCode,
                        ChangeReference = failedNetsPaymentDTO.ChangeReference,
                        NetsErrorMsg = error.IsPresent() ? error : this.GetText("ParkingServicePage.EvCharging.Error.General")
                    }
                }
            };
        }

        #endregion Fail/success navigation

        /// <summary>
        /// Runs after each page load finishes and clears busy. A terminal page URL sets
        /// WebViewIsVisible to true and ShowBackButton to false. The return address hides the web
        /// view and shows the back button instead.
        /// </summary>
        private void Navigated()
        {
            IsBusy = false;
            WebViewIsVisible = !url.Contains("https://i-am-coming-back-from-payment.com");
            ShowBackButton = !WebViewIsVisible;
        }

        /// <summary>
        /// Success path shared by both flows. confirmedParking is used only for the parking receipt
        /// and is null for charging. For logged-in users it sets the matching profile status flag
        /// and sends ProfileTabChangeIcon through MessagingCenter before navigating.
        /// </summary>
        private async Task SendStatusMsgAndNavigate(ConfirmedParking confirmedParking = null)
        {
            IsBusy = false;

            if (_profileCore.IsUserLoggedIn())
            {
                if (parkingContext)
                {
                    Settings.NewParkingStatusProfile = true;
                }
                else
                {
                    Settings.NewEvStatusProfile = true;
                }

                MessagingCenter.Send(this, MessageKey.ProfileTabChangeIcon);
            }

            if (parkingContext)
                await _navigationService.NavigateAsync(PageName.ParkingResumeReceiptPage,
                    ConfirmedParkingNavParam(confirmedParking));
            else
                await _navigationService.NavigateAsync(PageName.EvChargingConfirmationPage,
                    new NavigationParameters
                    {
                        { NavParamKey.EvChargingConfirmationDTO,
                            new EvChargingConfirmationPageModel.EvChargingConfirmationDTO { Success = true, Iata = iata}}
                    });
        }

        /// <summary>
        /// Forwards the event and airport code to booking analytics, but only for a new parking.
        /// </summary>
        private void TrackBookParkingEvent(string eventToTrack)
        {
            if (newParkimg)
            {
                AppCenterAnalytics.TrackEventBookParking(eventToTrack, iata);
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Input for the charging flow: the transaction to start, the terminal page to load and the
        /// airport code passed on to analytics and the confirmation page.
        /// </summary>
        internal class NetsPageDTO
        {
            public string TransactionId { get; set; }

            public string TerminalUrl { get; set; }

            public string Iata { get; set; }
        }

        /// <summary>
        /// Input for the parking flow. Besides the terminal data it carries the full booking, so a
        /// failed payment can return to the resume page with the form refilled and the receipt can
        /// show price, extras and change reference.
        /// </summary>
        internal class NetsPageParkingDTO
        {
            //Common
            public string TransactionId { get; set; }

            public string TerminalUrl { get; set; }

            public string Iata { get; set; }

            public string Token { get; set; }

            public string VehicelRegNumber { get; set; }

            public string Product { get; set; }

            public string DiscountCode { get; set; }

            //Response object
            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string Email { get; set; }

            public string PhoneNumber { get; set; }

            public string TotalAmount { get; set; }

            public string ChangeReference { get; set; }

            public Parking Parking { get; set; }

            public System.Collections.Generic.List<Extra> Extras { get; set; }

            public CreditCardViewModel SelectedCard { get; set; }

            public DateTime FromDate { get; set; }

            public DateTime ToDate { get; set; }

            public bool NewParking { get; set; }
        }
    }
}
