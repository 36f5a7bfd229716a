/*
 * Backs the page where a signed-in or guest user starts an electric-vehicle charging session.
 * Navigation parameters fill the page in: a start DTO supplies the charger, price text and saved
 * cards, and a changed-card DTO returned from the card page swaps the selected card. Bindable
 * properties raise change notifications only when their value really changes, and some also
 * refresh derived accessibility or height properties. The register command checks the email and
 * terms consent, asks the charging service to register a transaction, and then either opens the
 * payment terminal page or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Services.CreditCardService.Models;
using BrivoTix.Services.Web.EvChargingService;
using BrivoTix.ViewModels;
using Plugin.Badge.Abstractions;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BrivoTix.PageModels.CreditCardPageModel;
using static BrivoTix.PageModels.NetsPageModel;
using Debug = System.Diagnostics.Debug;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Page model whose state is filled from navigation parameters and whose commands drive
    /// registration, card change and the terms link.
    /// </summary>
    public class StartChargingPageModel : BaseContentPageModel
    {
        private readonly IDeviceService _deviceService;
        private readonly IEvChargingService _evChargingService;
        private readonly IProfileCore _profileCore;
        private List<CreditCard> creditCards;
        private List<CreditCardViewModel> creditCardViewModels;
        /// <summary>
        /// Card whose Id is sent when registering; set from the first saved card or from the card
        /// page's result.
        /// </summary>
        private CreditCardViewModel selectedCard;

        private string iata;
        private string parkingLot;
        private string chargingPointName;
        private string email = string.Empty;
        private string priceText = string.Empty;
        private string chargingDesc = string.Empty;
        private string maskedPan;
        private string cardExpiryDate;

        private bool hasCreditCards;
        private bool hasConsented;
        private bool hasEmailError;
        private bool hasTermsError;
        private bool notPluggedInCabel;
        private bool hasUnknownError;

        /// <summary>
        /// Identifiers kept only for the registration call, not bound to the view; they start empty
        /// so the call never receives null when no start DTO arrived.
        /// </summary>
        private string chargingPointId = string.Empty;
        private string connectorId = string.Empty;

        public StartChargingPageModel(
            IDeviceService deviceService,
            IEvChargingService evChargingService,
            INavigationService navigationService,
            IProfileCore profileCore) : base(navigationService)
        {
            _deviceService = deviceService;
            _evChargingService = evChargingService;
            _profileCore = profileCore;
        }

        /// <summary>
        /// Handles three cases in order: a start DTO sets up the whole page and returns, a
        /// changed-card DTO only updates the card and returns, and anything else shows a general
        /// error.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            var startChargingDto = parameters.GetValue<StartChargingDTO>(NavParamKey.StartChargingDTO);

            if (startChargingDto != null)
            {
                ParkingLot = startChargingDto.ParkingLot;
                chargingPointId = startChargingDto.ChargingPointId;
                connectorId = startChargingDto.ConnectorId;

                // The shown name joins the two identifiers with a space, for example "A1" and "2"
                // give "A1 2".
                ChargingPointName = chargingPointId + " " + connectorId;
                Iata = startChargingDto.Iata;

                var desc = startChargingDto.Desc;
                if (desc != null)
                {
                    PriceText = desc.PriceInfo;
                    ChargingDesc = desc.ChargingInfo;
                }
                else
                {
                    // Missing description data leaves the price and charging texts at their empty
                    // defaults and only sets the error text.
                    ErrorMessage = this.GetText("Error.CouldNotFetchData");
                }

                if (_profileCore.IsUserLoggedIn())
                {
                    // Email is prefilled only for a logged-in user; a guest keeps the empty
                    // default and must type it in before registering.
                    Email = _profileCore?.LoggedInAccount()?.UserProfile?.Email ?? string.Empty;
                    // Cards are only taken when the list is non-null and non-empty, so a guest or
                    // a user without cards keeps HasCreditCards false.
                    if (startChargingDto.CreditCards?.Any() == true)
                    {
                        HasCreditCards = true;

                        creditCards = startChargingDto.CreditCards;

                        // Create CreditCardViewModels from CreditCards to have formatted masked pan and expiry date.
                        creditCardViewModels = creditCards.Select(c => new CreditCardViewModel(c))
                        .ToList();

                        // Select first card with formatted masked pan and expiry date.
                        selectedCard = creditCardViewModels.FirstOrDefault();

                        // selectedCard cannot be null here because Any() was true, so the first
                        // view model exists.
                        MaskedPan = selectedCard.MaskedPanFormatted;
                        CardExpiryDate = selectedCard.ExpiryDateFormatted;
                    }
                }

                // Counts the page being opened, tagged with the airport code.
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.StartChargingEvent, Iata);
                return;
            }

            var changeCreditCardDTO = parameters.GetValue<ChangedCreditCardDTO>(NavParamKey.ChangedCreditCardDTO);

            if (changeCreditCardDTO != null)
            {
                selectedCard = changeCreditCardDTO.SelectedCreditCard;
                MaskedPan = changeCreditCardDTO.SelectedCreditCard?.MaskedPanFormatted;
                CardExpiryDate = changeCreditCardDTO.SelectedCreditCard?.ExpiryDateFormatted;
                creditCards = changeCreditCardDTO.CreditCards;
                return;
            }

            // Reached only when neither DTO is present; IsBusy is cleared on this path alone.
            ErrorMessage = this.GetText("Error.General");

            IsBusy = false;
        }

        /// <summary>
        /// Runs on every navigation to the page, so a card chosen on the card page and sent back
        /// under the changed-card key updates the shown card even when Initialize does not run
        /// again; when both do run, the setters skip equal values and nothing is raised twice.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var changdCreditCardDTO = parameters.GetValue<ChangedCreditCardDTO>(NavParamKey.ChangedCreditCardDTO);

            if (changdCreditCardDTO != null)
            {
                selectedCard = changdCreditCardDTO.SelectedCreditCard;
                MaskedPan = changdCreditCardDTO.SelectedCreditCard?.MaskedPanFormatted;
                CardExpiryDate = changdCreditCardDTO.SelectedCreditCard?.ExpiryDateFormatted;
                // The list from the card page replaces the old one so a later card change starts
                // from the updated list.
                creditCards = changdCreditCardDTO.CreditCards;
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        #region -- Public properties --
        public string Iata
        {
            get => iata;
            set
            {
                if (string.Equals(iata, value, StringComparison.Ordinal))
                    return;

                iata = value;
                OnPropertyChanged();
            }
        }

        public string ParkingLot
        {
            get => parkingLot;
            set
            {
                if (string.Equals(parkingLot, value, StringComparison.Ordinal))
                    return;

                parkingLot = value;
                OnPropertyChanged();
            }
        }

        public string ChargingPointName
        {
            get => chargingPointName;
            set
            {
                if (string.Equals(chargingPointName, value, StringComparison.Ordinal))
                    return;

                chargingPointName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also refreshes AutomationEmail, whose text depends on whether an email is present.
        /// </summary>
        public string Email
        {
            get => email;
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal))
                    return;

                email = value;
                OnPropertyChanged(nameof(AutomationEmail));
                OnPropertyChanged();
            }
        }


        public string PriceText
        {
            get => priceText;
            set
            {
                if (string.Equals(priceText, value, StringComparison.Ordinal))
                    return;

                priceText = value;
                OnPropertyChanged();
            }
        }

        public string ChargingDesc
        {
            get => chargingDesc;
            set
            {
                if (string.Equals(chargingDesc, value, StringComparison.Ordinal))
                    return;

                chargingDesc = value;
                OnPropertyChanged();
            }
        }

        public string MaskedPan
        {
            get => maskedPan;
            set
            {
                if (string.Equals(maskedPan, value, StringComparison.Ordinal))
                    return;

                maskedPan = value;
                OnPropertyChanged();
            }
        }

        public string CardExpiryDate
        {
            get => cardExpiryDate;
            set
            {
                if (string.Equals(cardExpiryDate, value, StringComparison.Ordinal))
                    return;

                cardExpiryDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Screen-reader label for the terms checkbox, combining its caption with the selected or
        /// not-selected word for the current consent state.
        /// </summary>
        public string TermsCheckBoxAutomationName => !HasConsented ? this.GetText("StartChargingPage.AutomationTermsConditionsCheckBox") + " " + this.GetText("General.NotSelected") : this.GetText("StartChargingPage.AutomationTermsConditionsCheckBox") + " " + this.GetText("General.Selected");
        /// <summary>
        /// With no email it reads a prompt text, otherwise the profile email caption followed by
        /// the address itself.
        /// </summary>
        public string AutomationEmail => !Email.IsPresent() ? this.GetText("StartChargingPage.AutomationEmail") ?? "" : this.GetText("ProfilePage.AutomationEmail") + " " + Email;

        public bool HasCreditCards
        {
            get => hasCreditCards;
            set
            {
                if (hasCreditCards == value)
                    return;

                hasCreditCards = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Toggling consent refreshes the checkbox label and the consent command, and hides nothing
        /// else; the terms error is only cleared on the next registration attempt.
        /// </summary>
        public bool HasConsented
        {
            get => hasConsented;
            set
            {
                if (hasConsented == value)
                    return;

                hasConsented = value;
                OnPropertyChanged(nameof(TermsCheckBoxAutomationName));
                OnPropertyChanged(nameof(UserHasConsentedCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raising HasEmailErrorHeight lets the error row grow to 20 or shrink to 0 together with
        /// the flag.
        /// </summary>
        public bool HasEmailError
        {
            get => hasEmailError;
            set
            {
                if (hasEmailError == value)
                    return;

                hasEmailError = value;
                OnPropertyChanged(nameof(HasEmailErrorHeight));
                OnPropertyChanged();
            }
        }

        public bool HasTermsError
        {
            get => hasTermsError;
            set
            {
                if (hasTermsError == value)
                    return;

                hasTermsError = value;
                OnPropertyChanged(nameof(HasTermsErrorHeight));
                OnPropertyChanged();
            }
        }

        public bool NotPluggedInCabel
        {
            get => notPluggedInCabel;
            set
            {
                if (notPluggedInCabel == value)
                    return;

                notPluggedInCabel = value;
                OnPropertyChanged();
            }
        }

        public bool HasUnknownError
        {
            get => hasUnknownError;
            set
            {
                if (hasUnknownError == value)
                    return;

                hasUnknownError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Row heights for the error labels: 20 when the error is shown, 0 to collapse it.
        /// </summary>
        public int HasEmailErrorHeight => HasEmailError ? 20 : 0;
        public int HasTermsErrorHeight => HasTermsError ? 20 : 0;
        #endregion

        #region -- Public Commands --
        /// <summary>
        /// Each read of these properties builds a new Command; raising a change for
        /// UserHasConsentedCommand makes the view read a fresh instance.
        /// </summary>
        public ICommand RegisterChargingCommand => new Command(async () => await RegisterCharging().ConfigureAwait(false));
        public ICommand ChangeCreditCardCommand => new Command(async () => await ChangeCreditCard());
        public ICommand GoToTermsConditionCommand => new Command(async () => await GoToTermsCondition());
        public ICommand UserHasConsentedCommand => new Command(UserHasConsented);
        #endregion

        /// <summary>
        /// All error flags and the message are cleared first so only the outcome of this attempt is
        /// shown.
        /// </summary>
        private async Task RegisterCharging()
        {
            HasEmailError = false;
            HasTermsError = false;

            NotPluggedInCabel = false;
            HasUnknownError = false;
            ErrorMessage = string.Empty;

            AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.RegisterTransactionEvent, Iata);

            if (Email.NotPresent() || !Regex.Match(Email, @"^[\w\.+-]+@[\w-\.]+\.[a-z]{2,}$").Success)
            {
                HasEmailError = true;
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.RegisterTransationHasEmailErrorEvent, Iata);
                return;
            }
            // Email is checked before consent, so only one of the two errors is shown at a time.
            if (!HasConsented)
            {
                HasTermsError = true;
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.RegisterTransationHasTermsErrorEvent, Iata);
                return;
            }

            // The screen stays locked from here until the result is handled; the empty card id is
            // sent when no card was selected.
            IsLockingScreen = true;
            var creditCardId = selectedCard?.Id ?? string.Empty;

            // ConfigureAwait(true) brings the continuation back to the captured context so the
            // bound properties and navigation below run there.
            var transactionRegistration = await _evChargingService.RegisterTransation(Iata, chargingPointId, connectorId, Email, creditCardId, "https://i-am-coming-back-from-payment.com", ParkingLot).ConfigureAwait(true);
            // Both a terminal address and a transaction id must be present before the payment page
            // can be opened.
            if (transactionRegistration != null && transactionRegistration.TerminalUrl.IsPresent() && transactionRegistration != null && transactionRegistration.TransactionId.IsPresent())
            {
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.EvToNetsPageEvent, Iata);

                // The payment page gets the terminal address, the transaction id and the airport
                // code it needs to continue the payment.
                await _navigationService.NavigateAsync(PageName.NetsPage ?? "", new NavigationParameters()
                {
                        { NavParamKey.NetsPageDTO, new NetsPageDTO()
                        {
                            TerminalUrl = transactionRegistration.TerminalUrl,
                            TransactionId = transactionRegistration.TransactionId,
                            Iata = Iata
                        }
                }});
            }
            else if (transactionRegistration != null && !transactionRegistration.Preparing)
            {
                ErrorMessage = this.GetText("StartChargingPage.NotPluggedIn");
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.RegisterTransactionNotPluggedInEvent, Iata);

            }
            else
            {
                ErrorMessage = this.GetText("Error.General");
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.RegisterTransactionRegisterTransactionFailedEvent, Iata);
            }

            // Unlocking runs after every branch, including after navigation to the payment page.
            IsLockingScreen = false;
        }

        /// <summary>
        /// Opens the card page in selection mode with the current list; the chosen card comes back
        /// through the changed-card parameter handled in OnNavigatedTo.
        /// </summary>
        private async Task ChangeCreditCard()
        {
            AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.ChangeCreditCardEvent, Iata);

            await _navigationService.NavigateAsync(PageName.CreditCardPage ?? "",
                        new NavigationParameters
                        {
                            { NavParamKey.CreditCardPageDTO, new CreditCardPageDTO()
                                {
                                    CreditCards = creditCards,
                                    SelectCard = true,
                                }
                            }
                        });
        }

        private async Task GoToTermsCondition()
        {
            // Only the exact language code "no" picks the Norwegian terms page; any other language
            // gets the English one.
            var url = LanguageHelper.CurrentLanguage().Equals("no") ? "https://airport-operator.example/flyplass/alle-flyplasser/vilkar/vilkar-lading-elbil/" : "https://airport-operator.example/en/airport/all-pages/terms/terms-and-conditions-ev-charging/";
            await _deviceService.OpenUrlAsync(url);
        }

        /// <summary>
        /// Bound to the checkbox tap, flipping consent each time.
        /// </summary>
        private void UserHasConsented()
        {
            HasConsented = !HasConsented;
        }

        /// <summary>
        /// Start data read by Initialize: charger location and identifiers, the user's saved cards
        /// and the price and charging texts.
        /// </summary>
        internal class StartChargingDTO
        {
            public string Iata { get; set; }
            public string ParkingLot { get; set; }
            public string ChargingPointId { get; set; }
            public string ConnectorId { get; set; }
            public List<CreditCard> CreditCards { get; set; }
            public StartChargingInfoDto Desc { get; set; }

        }

        /// <summary>
        /// Pairs a chosen card view model with the full card list, the same two values the
        /// changed-card parameter carries.
        /// </summary>
        internal class StartChargingChangeCardDTO
        {
            public CreditCardViewModel SelectedCreditCard { get; set; }
            public List<CreditCard> CreditCards { get; set; }
        }
    }
}
