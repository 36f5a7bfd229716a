/*
 * Backs a page that shows either a parking booking summary before payment or a receipt after it,
 * chosen in Initialize by which navigation DTO is present; with neither, it shows a general error.
 * Summary mode copies a ParkingResumePageDTO into fields and bindable properties.
 * NavigateToNextPageCommand then requires consent and reserves the parking through the parking
 * service. When a change reference is present it cancels the old booking first, then navigates to
 * the NetsPage with a DTO built from the same fields. Receipt mode fills the properties from a
 * ParkingReceiptPageDTO, and its button returns to the root page. Analytics calls read iata and
 * newParking, so both are set before any tracking.
 */
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.Models;
using BrivoTix.ViewModels;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class ParkingResumeReceiptPageModel : BaseContentPageModel
    {

        #region Fields 

        bool hasParkigResult;
        bool isReceiptMode;
        bool hasPaymentInfo;
        bool hasConsented;
        bool missingTerms;
        string noIdeaError;
        string airportName;
        string product;
        string reference;
        string formattedFrom;
        string formattedTo;
        string userName;
        string userEmail;
        string userPhone;
        string vehicelRegNumber;
        string cardIssuer;
        string maskedPan;
        string price;
        string parkingPrice;
        string consentDesc;
        /// <summary>
        /// Flattened offer-line view models bound to the page; the raw Extra list behind them is
        /// kept separately in extras.
        /// </summary>
        List<OfferlineViewmodel> extraOfferLines;
        CreditCardViewModel selectedCard;
        DateTime fromDate;
        DateTime toDate;
        /// <summary>
        /// Product chosen for booking; only set in summary mode, and RegisterParking reads its
        /// ProductId and Name.
        /// </summary>
        Parking parking;
        /// <summary>
        /// Access token from the summary DTO, sent with the reservation and forwarded to the
        /// payment page.
        /// </summary>
        string token;
        string iata;
        string firstName;
        string lastName;
        /// <summary>
        /// When present, the booking modifies an existing one: the old booking is cancelled after
        /// reservation and analytics use the modify-booking event.
        /// </summary>
        string changeReference;
        /// <summary>
        /// True when changeReference is not present; it decides which analytics call
        /// TrackBookParkingEvent makes.
        /// </summary>
        private bool newParking;
        /// <summary>
        /// Identifies the existing booking for CancelParking when a change is being paid for.
        /// </summary>
        string guid;
        private string discountCode;
        /// <summary>
        /// Raw extras as received, sent in the ExtraRequest and passed on to the payment page
        /// unchanged.
        /// </summary>
        List<Extra> extras;

		readonly IAlrevelAirportsService _alrevelAirportsService;
		readonly IDeviceService _deviceService;
		private readonly IParkingService _parkingService;
		private readonly IProfileCore _profileCore;

		#endregion Fields

		/// <summary>
		/// Input for summary mode, read in Initialize and again in OnNavigatedTo on back
		/// navigation, where NetsErrorMsg may carry a payment failure text.
		/// </summary>
		internal class ParkingResumePageDTO {
			public Parking Parking { get; set; }
			public List<Extra> Extras { get; set; }
			public CreditCardViewModel SelectedCard { get; set; }
			public DateTime FromDate { get; set; }
			public DateTime ToDate { get; set; }
			public string TotalAmount { get; set; }
			public string Token { get; set; }
			public string Iata { get; set; }
			public string FirstName { get; set; }
			public string LastName { get; set; }
			public string Email { get; set; }
			public string VehicleRegisterNumber { get; set; }
			public string PhoneNumber { get; set; }
			public string ChangeReference { get; set; }
			public string Guid { get; set; }
			public string NetsErrorMsg { get; set; }
			public string DiscountCode { get; set; }
		}

		/// <summary>
		/// Input for receipt mode; ParkingPrice is a number formatted here into display text, while
		/// the total comes from the confirmed parking.
		/// </summary>
		internal class ParkingReceiptPageDTO {
			public ConfirmedParking Parking { get; set; }
			public string VehicleRegNumber { get; set; }
			public string Product { get; set; }
			public double ParkingPrice { get; set; }
			public List<Extra> Extras { get; set; }
			public string ChangeReference { get; set; }
		}

		public ParkingResumeReceiptPageModel(
			IAlrevelAirportsService alrevelAirportsService,
			IDeviceService deviceService,
			IParkingService parkingService,
			IProfileCore profileCore,
			INavigationService navigationService) : base(navigationService)
		{
			// The navigation service goes to the base class, whose _navigationService is used for
			// every navigation below.
			_alrevelAirportsService = alrevelAirportsService;
			_deviceService = deviceService;
			_parkingService = parkingService;
			_profileCore = profileCore;
		}

		public override void Initialize(INavigationParameters parameters) {
			base.Initialize (parameters);
			// The summary DTO is checked first, so if both keys were present, summary mode wins.
			if (parameters.ContainsKey (NavParamKey.ParkingResumePageDTO)) {
				ParkingResumePageDTO parkingResume = parameters.GetValue<ParkingResumePageDTO>(NavParamKey.ParkingResumePageDTO);
				if (parkingResume != null) {
					// Must run before tracking, because TrackBookParkingEvent reads newParking and
					// iata, which this call sets.
					SetupParkingResumeData (parkingResume);
                    TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptSummary);
                    TrackUsersLoggedInTroughOutParking(AppCenterEventCategory.ParkingParkingResumeLoggedInEventName);
                    AirportName = _alrevelAirportsService.Airport(iata)?.Name;
                    return;
                }
            }
            if (parameters.ContainsKey(NavParamKey.ParkingReceiptPageDTO)) {
                ParkingReceiptPageDTO parkingResult = parameters.GetValue<ParkingReceiptPageDTO>(NavParamKey.ParkingReceiptPageDTO);
                if (parkingResult != null) {
                    // Setting IsReceiptMode also raises change notifications for the button text
                    // and page title.
                    IsReceiptMode  = HasParkigResult = true;
                    // iata is set first because the tracking calls and the airport name lookup
                    // below both read it.
                    iata = parkingResult.Parking.Iata;
                    Product = parkingResult.Product;
                    Reference = parkingResult.Parking.ProductReference;
                    FormattedFrom = parkingResult.Parking.From.GetFormattedShortDate();
                    FormattedTo = parkingResult.Parking.To.GetFormattedShortDate();
                    UserName = $"{parkingResult.Parking.Firstname} {parkingResult.Parking.LastName}";
                    UserEmail = parkingResult.Parking.Email;
                    UserPhone = parkingResult.Parking.MobilePhone;
                    VehicelRegNumber = parkingResult.VehicleRegNumber;
                    // The total and the parking-only price are both formatted as "kr {value},-"; a
                    // price of 250 gives "kr 250,-".
                    Price = $"kr {parkingResult.Parking.Price},-";
                    ParkingPrice = $"kr {parkingResult.ParkingPrice},-";
                    // Set before the receipt tracking call at the end of this block, which chooses
                    // its analytics event from this flag.
                    newParking = parkingResult.ChangeReference.NotPresent();
                    changeReference = parkingResult.ChangeReference;
                    Extras = SetUpExtraList(parkingResult.Extras);
                    extras = parkingResult.Extras;
					HasPaymentInfo = true;
					MaskedPan = parkingResult.Parking.MaskedPan;
                    CardIssuer = parkingResult.Parking.PaymentMethodType;
					TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptReceipt);

					// IsPresent is checked first so Equals is never called on a null iata; the
					// comparison ignores case, so "osl" also matches.
					if (iata.IsPresent() && iata.Equals("OSL", StringComparison.InvariantCultureIgnoreCase)) {
						// Tracks only the first word of the product name; "Premium Garage" is
						// tracked as "Premium".
						AppCenterAnalytics.TrackParkingProductPurchased(Product.Split (' ').First ());
					}

                    AppCenterAnalytics.TrackParkingsBookCancel(AppCenterEventCategory.BookCancelParkingBookedEvent, iata);

                    TrackUsersLoggedInTroughOutParking(AppCenterEventCategory.ParkingParkingReceiptLoggedInEventName);
                    AirportName = _alrevelAirportsService.Airport(iata)?.Name;
                    return;
                }
            }
            // Reached when neither DTO is present or both are null; newParking and changeReference
            // have not been set by this class here.
            TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptGeneralError);
            NoIdeaError = this.GetText("Error.General");
        }
        
        public override void OnNavigatedTo(INavigationParameters parameters) {
            base.OnNavigatedTo(parameters);			
            // Only back navigation carrying a summary DTO refills the page; a NetsErrorMsg in it
            // becomes ErrorMessage and is tracked as a failed payment, otherwise as a summary
            // view.
            if (parameters.GetNavigationMode() == NavigationMode.Back && parameters.ContainsKey(NavParamKey.ParkingResumePageDTO)) {
				ParkingResumePageDTO parkingResume = parameters.GetValue<ParkingResumePageDTO>(NavParamKey.ParkingResumePageDTO);
                if (parkingResume != null) {
					SetupParkingResumeData(parkingResume);
                    if (parkingResume.NetsErrorMsg.IsPresent()) {
                        ErrorMessage = parkingResume.NetsErrorMsg;
                        TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptNetsFailed);
                    } else {
                        TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptSummary);
                    } 
                } 
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        void SetupParkingResumeData(ParkingResumePageDTO parkingResume) {
            // Resets receipt mode so a page refilled on back navigation shows the pay button and
            // summary title.
            IsReceiptMode = false;
            HasParkigResult = true;

            iata = parkingResume.Iata;
            token = parkingResume.Token;
            Product = parkingResume.Parking.Name;
            firstName = parkingResume.FirstName;
            lastName = parkingResume.LastName;
            UserName = $"{firstName} {lastName}";
            UserEmail = parkingResume.Email;
            VehicelRegNumber = parkingResume.VehicleRegisterNumber;
            UserPhone = parkingResume.PhoneNumber;
            parking = parkingResume.Parking;
            FormattedFrom = parkingResume.FromDate.GetFormattedShortDate();
            fromDate = parkingResume.FromDate;
            FormattedTo = parkingResume.ToDate.GetFormattedShortDate();
            toDate = parkingResume.ToDate;
            changeReference = parkingResume.ChangeReference;
            // Derived here as well as in Initialize, so tracking done after a back navigation uses
            // the returned DTO's change reference.
            newParking = changeReference.NotPresent();
            guid = parkingResume.Guid;
            discountCode = parkingResume.DiscountCode;
            ParkingPrice = $"kr {parkingResume.Parking.Price},-";
            // For a change booking the text is the change-consent text, a blank line, then the
            // normal consent text; otherwise only the consent text.
            ConsentDesc = changeReference.IsPresent() ? this.GetText("ParkingResumeReceiptPage.ChangeConsent") + Environment.NewLine + Environment.NewLine + this.GetText("ParkingResumeReceiptPage.Consent"): this.GetText("ParkingResumeReceiptPage.Consent");

            // Payment info rows appear only when a saved card was chosen; with no card, PaymentId
            // in the reservation is null.
            if (parkingResume.SelectedCard != null) {
                HasPaymentInfo = true;
                selectedCard = parkingResume.SelectedCard;
                MaskedPan = selectedCard.MaskedPan;
                CardIssuer = selectedCard.Issuer;
            }
            Extras = SetUpExtraList(parkingResume.Extras);
            extras = parkingResume.Extras;
            // The total is taken as an already formatted string, unlike ParkingPrice, which is
            // built here from the parking price.
            Price = parkingResume.TotalAmount;
        }
        
        #region Properties

        /// <summary>
        /// Each setter below returns early on an equal value, so bindings only get a notification
        /// on a real change, including for the dependent computed properties it names.
        /// </summary>
        public bool HasParkigResult {
            get => hasParkigResult;
            set {
                if (hasParkigResult == value) return;
                hasParkigResult = value;
                OnPropertyChanged();
            }
        }
        
        public bool IsReceiptMode {
            get => isReceiptMode;
            set {
                if (isReceiptMode == value) return;
                isReceiptMode = value;
                OnPropertyChanged(nameof(NavigationBtnText));
                OnPropertyChanged(nameof(PageTitle));
                OnPropertyChanged();
            }
        }

        public bool HasPaymentInfo {
            get => hasPaymentInfo; 
            set {
                if (hasPaymentInfo == value) return;
                hasPaymentInfo = value;
                OnPropertyChanged(nameof(PaymentInfoTitleRowHeight));
                OnPropertyChanged(nameof(PaymentInfoRowHeight));
                OnPropertyChanged();
            }
        }
        
        public bool HasConsented {
            get => hasConsented;
            set { 
                if (hasConsented == value) return;
                hasConsented = value;
                OnPropertyChanged(nameof(TermsCheckBoxAutomationName));
                // Raising a change for the command makes bindings fetch it again, and each get
                // creates a new Command instance.
                OnPropertyChanged(nameof(UserHasConsentedCommand));
                OnPropertyChanged();
            }
        }
        
        public bool MissingTerms {
            get => missingTerms;
            set {
                if (missingTerms == value) return;
                missingTerms = value;
                OnPropertyChanged(nameof(HasTermsErrorHeight));
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// False when Extras is null or empty; SetUpExtraList never returns null.
		/// </summary>
		public bool HasExtras { get => Extras?.Any() ?? false; }


        /// <summary>
        /// Row heights of zero collapse the payment, terms error and reference rows when their
        /// content is absent.
        /// </summary>
        public double PaymentInfoTitleRowHeight => HasPaymentInfo == true ? 50 : 0;
        public double PaymentInfoRowHeight => HasPaymentInfo == true ? 20 : 0;
        public double HasTermsErrorHeight => MissingTerms == true ? 20 : 0;
        public double ReferenceRowHeight => Reference.IsPresent() == true ? 20 : 0;

        public string NoIdeaError {
            get => noIdeaError;
            set {
                if (string.Equals(noIdeaError, value, StringComparison.Ordinal)) return;
                noIdeaError = value;
                OnPropertyChanged();
            }
        }

        public string AirportName {
            get => airportName;
            set {
                if (string.Equals(airportName, value, StringComparison.Ordinal)) return;
                airportName = value;
                OnPropertyChanged();
            }
        }

        public string Product {
            get => product; 
            set {
                if (string.Equals(product, value, StringComparison.Ordinal)) return;
                product = value;
                OnPropertyChanged();
            }
        }

        public string Reference {
            get => reference;
            set {
                if (string.Equals(reference, value, StringComparison.Ordinal)) return;
                reference = value;
                OnPropertyChanged(nameof(ReferenceRowHeight));
                OnPropertyChanged();
            }
        }

        public string FormattedFrom {
            get => formattedFrom;
            set {
                if (string.Equals(formattedFrom, value, StringComparison.Ordinal)) return;
                formattedFrom = value;
                OnPropertyChanged();
            }
        }

        public string FormattedTo {
            get => formattedTo;
            set {
                if (string.Equals(formattedTo, value, StringComparison.Ordinal)) return;
                formattedTo = value;
                OnPropertyChanged();
            }
        }

        public string UserName {
            get => userName;
            set {
                if (string.Equals(userName, value, StringComparison.Ordinal)) return;
                userName = value;
                OnPropertyChanged();
            }
        }

        public string UserEmail {
            get => userEmail;
            set {
                if (string.Equals(userEmail, value, StringComparison.Ordinal)) return;
                userEmail = value;
                OnPropertyChanged();
            }
        }

        public string UserPhone {
            get => userPhone;
            set {
                if (string.Equals(userPhone, value, StringComparison.Ordinal)) return;
                userPhone = value;
                OnPropertyChanged();
            }
        }

        public string VehicelRegNumber {
            get => vehicelRegNumber;
            set {
                if (string.Equals(vehicelRegNumber, value, StringComparison.Ordinal)) return;
                vehicelRegNumber = value;
                OnPropertyChanged();
            }
        }

        public string CardIssuer {
            get => cardIssuer;
            set {
                if (string.Equals(cardIssuer, value, StringComparison.Ordinal)) return;
                cardIssuer = value;
                OnPropertyChanged();
            }
        }

        public string MaskedPan {
            get => maskedPan;
            set {
                if (string.Equals(maskedPan, value, StringComparison.Ordinal)) return;
                maskedPan = value;
                OnPropertyChanged();
            }
        }

        public string Price {
            get => price;
            set {
                if (string.Equals(price, value, StringComparison.Ordinal)) return;
                price = value;
                OnPropertyChanged();
            }
        }

        public string ParkingPrice {
            get => parkingPrice;
            set {
                if (string.Equals(parkingPrice, value, StringComparison.Ordinal)) return;
                parkingPrice = value;
                OnPropertyChanged();
            }
        }

        public string ConsentDesc {
            get => consentDesc;
            set {
                if (string.Equals(consentDesc, value, StringComparison.Ordinal)) return;
                consentDesc = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Receipt mode shows OK and only returns to the root page; summary mode shows the pay text
        /// and starts the reservation.
        /// </summary>
        public string NavigationBtnText => IsReceiptMode ? this.GetText("General.Ok") : this.GetText("ParkingServicePage.EvCharging.PayButton");

        public string PageTitle => IsReceiptMode ? Strings.ParkingResumeReceiptPage_Receipt : Strings.ParkingResumeReceiptPage_Summary;

        /// <summary>
        /// Builds the accessible name of the terms checkbox from its text plus the selected or
        /// not-selected word, updated when HasConsented changes.
        /// </summary>
        public string TermsCheckBoxAutomationName => HasConsented ? this.GetText("StartChargingPage.AutomationTermsConditionsCheckBox") +" "+ this.GetText("General.Selected") : this.GetText("StartChargingPage.AutomationTermsConditionsCheckBox") +" "+ this.GetText("General.NotSelected");

        public List<OfferlineViewmodel> Extras {
            get => extraOfferLines;
            set {
                // Equals on two lists compares references, so assigning a new list always
                // notifies, even if its items are the same.
                if (Equals(Extras, value)) return;
                extraOfferLines = value;
                OnPropertyChanged(nameof(HasExtras));
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Each get returns a new Command that wraps the async method.
        /// </summary>
        public ICommand NavigateToNextPageCommand => new Command(async () => await NavigateToNextPage());

		public ICommand UserHasConsentedCommand => new Command(UserHasConsented);

        public ICommand CancelParkingPurchaseCommand => new Command(async () => await CancelParkingPurchase());

		public ICommand ErrorParkingPurchaseCommand => new Command(async () => await ErrorParkingPurchase());

        public ICommand GoToTermsConditionCommand => new Command(async () => await GoToTermsCondition());

        #endregion Commands

		async Task CancelParkingPurchase() {
            await _navigationService.NavigateAsync(PageName.FindParkingPage, BackToFindParkingNavParam(), false, false);
        }

        NavigationParameters BackToFindParkingNavParam() {
            var navParam = new NavigationParameters();
            // Hands the airport code and the from and to dates back to the find-parking page under
            // the cancel key.
            navParam.Add(NavParamKey.FindParkingFromCancel, new FindParkingPageModel.BackToFindParkingDTO{ Iata = iata, FromDate = fromDate, ToDate = toDate});
            return navParam;
        }

		async Task ErrorParkingPurchase() {
			await _navigationService.GoBackToRootAsync();
		}

		private async Task NavigateToNextPage() {
            if (IsReceiptMode)
            {
				await _navigationService.GoBackToRootAsync();
			} else {
				await RegisterParking();
			} 
		}

        async Task GoToTermsCondition()
        {
            var currentCulture = LanguageHelper.CurrentLanguage();
            // A current language of "no" opens the Norwegian terms page; any other language opens
            // the English one.
            string url = currentCulture.Equals("no") ? 
                "https://parking-terms.example/no/" : 
                "https://parking-terms.example/en/";

            await _deviceService.OpenUrlAsync(url);
        }

        void UserHasConsented() {
            HasConsented = !HasConsented;
        }

        async Task RegisterParking() {
            // Clears the previous terms and error state so a retry starts clean; without consent
            // it only flags the missing terms and sends nothing.
            MissingTerms = false;
            ErrorMessage = string.Empty;
            if (!HasConsented) {
                MissingTerms = true;
                return;
            }
            var reserveParkingDTO = new ReserveParkingDTO {
                AccessToken = token, 
                Iata = iata,
                ProductId = parking.ProductId,
                ProductName = parking.Name,
                From = fromDate.ToString("yyyy-MM-ddTHH\\:mm"),
                To = toDate.ToString("yyyy-MM-ddTHH\\:mm"),
                FirstName = firstName,
                LastName = lastName,
                Email = UserEmail,
                VehicleRegistrationNumber = VehicelRegNumber,
                ExtraRequest = new ExtraRequest { Extras = extras },
                PaymentId = selectedCard?.Id,
                Phone = UserPhone,
                PromotionCode = discountCode,                
            };
            // Locks the screen during the reservation and any cancellation; it is released after
            // every branch below has finished.
            IsLockingScreen = true;
            var paymentData = await _parkingService.ReserveParking(reserveParkingDTO);
            // A reservation counts as successful only when it returns a terminal URL; otherwise
            // the general error is shown.
            if (paymentData != null && paymentData.TerminalUrl.IsPresent()) {
                if (changeReference.IsPresent()) {
                    TrackBookParkingEvent(AppCenterEventCategory.CancelParkingEvent);
                    // The old booking is cancelled only after the new one is reserved; if that
                    // cancellation fails, the user stays here with the message set by
                    // CancelParking and is not sent to payment.
                    var cancelParkingSuccess = await CancelParking();
                    if (cancelParkingSuccess) {
                        TrackBookParkingEvent(AppCenterEventCategory.CanceledParkingEvent);
                        TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptToNets);
                        await _navigationService.NavigateAsync(PageName.NetsPage, PayParkingNavParam(paymentData));
                    } else {
                        TrackBookParkingEvent(AppCenterEventCategory.CanceledFailedParkingEvent);
                    }
                } else {
                    TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptToNets);
                    await _navigationService.NavigateAsync(PageName.NetsPage, PayParkingNavParam(paymentData));
                }
            } else {
                ErrorMessage = Strings.Error_General;
                TrackBookParkingEvent(AppCenterEventCategory.ParkingResumeReceiptReserveFailed);
            }
            IsLockingScreen = false;
        }

        /// <summary>
        /// Returns false with ErrorMessage set when the service returns null (delete-parking
        /// message) or throws (general message); any non-null result counts as success.
        /// </summary>
        async Task<bool> CancelParking() {                        
            try {
                var cancelParkingDTO = new CancelParkingDTO {
                    Guid = guid,
                    Iata = iata
                };
                var cancelResult = await _parkingService.CancelParking(cancelParkingDTO);
                if (cancelResult == null) {
                    ErrorMessage = Strings.ProfilePage_MyParking_DeleteParkingErrorMsg;
                    return false;
                }
            } catch (Exception) {
                ErrorMessage = Strings.Error_General;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes everything the payment page needs, including the reservation's terminal URL and
        /// transaction id, the formatted total, and the new-parking flag and change reference.
        /// </summary>
        NavigationParameters PayParkingNavParam(ParkingPaymentData paymentData) {
            var navParam = new NavigationParameters();
            navParam.Add(NavParamKey.NetsPageParkingDTO, 
                new NetsPageModel.NetsPageParkingDTO { 
                    TerminalUrl = paymentData.TerminalUrl,
                    TransactionId = paymentData.TransactionId,
                    Iata = iata,
                    Token = token,
                    VehicelRegNumber = VehicelRegNumber,
                    Product = Product,
                    FromDate = fromDate,
                    ToDate = toDate,
                    FirstName = firstName,
                    LastName = lastName,
                    Email = UserEmail,
                    Extras = extras,
                    SelectedCard = selectedCard,
                    PhoneNumber = UserPhone,
                    Parking = parking,
                    TotalAmount = Price,
                    DiscountCode = discountCode,
                    NewParking = newParking,
                    ChangeReference = changeReference
                });
            return navParam;
        }

        /// <summary>
        /// Flattens each extra's offer lines into one list, tagging each line with its parent's
        /// logo and id; two extras with two and one lines give three items, and a null list gives
        /// an empty one.
        /// </summary>
        List<OfferlineViewmodel> SetUpExtraList(List<Extra> extrasParam) {
            var offerLines = new List<OfferlineViewmodel>();
            if (extrasParam == null) return offerLines;
            foreach (var extra in extrasParam) {
                foreach (var offerLine in extra.OfferLines) {
                    offerLines.Add(new OfferlineViewmodel(offerLine,extra.Logo,extra.Id,null));
                }
            }
            return offerLines;
        }

		private void TrackBookParkingEvent(string eventToTrack) {		
			// New bookings use the book-parking event and changes the modify-booking event; when
			// neither condition holds, nothing is tracked.
			if (newParking) {
				AppCenterAnalytics.TrackEventBookParking(eventToTrack, iata);		
			} else if (changeReference.IsPresent()) {				
				AppCenterAnalytics.TrackModifyParkingBooking(eventToTrack, iata);
			}
		}

        private void TrackUsersLoggedInTroughOutParking(string eventName)
        {
            // Sends the event together with whether the profile core reports a logged-in user.
            AppCenterAnalytics.TrackUsersLoggedInTroughOutParking(eventName, _profileCore.IsUserLoggedIn());
        }
    }
}
