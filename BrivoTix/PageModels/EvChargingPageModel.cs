/*
 * Lets the user enter a charger ID as four separate fields, checks it against the EV parking lots
 * loaded for an airport code, and then moves on to the start-charging page for the chosen
 * connector A or B. Initialize reads the airport code from the navigation parameters and caches
 * the lots in parkingLots. PinTextChanged and CheckChargerStatusAsync search that cache without
 * calling the service and set the two connector flags. GoToStartChargingAsync sends the code, lot
 * name, charger ID, connector and saved cards onward. IsLockingScreen is set during async work and
 * checked as a busy guard before any lookup.
 */
using BrivoTix.Constants;
using BrivoTix.Enums;
using BrivoTix.Helpers;
using BrivoTix.Services;
using BrivoTix.Services.CreditCardService;
using BrivoTix.Services.CreditCardService.Models;
using BrivoTix.Services.Web.EvChargingService;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class EvChargingPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Stays null until Initialize finishes loading, and also if the service returns null;
        /// CheckChargerStatusAsync returns early in that case.
        /// </summary>
        private List<ParkingLot> parkingLots;
        private readonly ICreditCardService _creditCardService;
        private readonly IEvChargingService _evChargingService;
        private readonly IProfileCore _profileCore;
        /// <summary>
        /// Joins the four fields in order, so "1", "2", "3", "4" gives "1234"; this is matched
        /// exactly against ChargingPointId.
        /// </summary>
        private string ChargerId => NumberOne + NumberTwo + NumberThree + NumberFour;
        /// <summary>
        /// Holds the name of the lot where the last successful lookup found the charger; a failed
        /// lookup does not reset it.
        /// </summary>
        private string parkingLot = string.Empty;
        private string currentIata = string.Empty;
        private string numberOne = string.Empty;
        private string numberTwo = string.Empty;
        private string numberThree = string.Empty;
        private string numberFour = string.Empty;
        private string chargingPrice;
        private bool chargerIdError;
        private bool chargerAIsEnabled;
        private bool chargerBIsEnabled;

        public EvChargingPageModel(ICreditCardService creditCardService, IEvChargingService evChargingService, INavigationService navigationService, IProfileCore profileCore) : base(navigationService)
        {
            _creditCardService = creditCardService;
            _evChargingService = evChargingService;
            _profileCore = profileCore;
        }

        /// <summary>
        /// If no EvChargingDTO is passed, nothing is loaded, and every later lookup returns early
        /// because parkingLots is null.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            var evChargingDataDTO = parameters.GetValue<EvChargingDTO>(NavParamKey.EvChargingDTO);
            if (evChargingDataDTO != null)
            {
                IsLockingScreen = true;
                currentIata = evChargingDataDTO.Iata;
                parkingLots = await _evChargingService.GetEvChargers(currentIata);
                // A null or empty result shows the general error text; a non-empty list clears any
                // earlier error.
                ErrorMessage = parkingLots?.Any() == true ? string.Empty : this.GetText("Error.General");

                IsLockingScreen = false;
                // The ?? keeps a null airport code from reaching the analytics call.
                AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.EvChargingEvent, currentIata ?? string.Empty);
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        /// <summary>
        /// The ordinal equality check skips notifications when the value is unchanged. Raising
        /// PinTextChangedCommand tells any binding to read that property again, which creates a new
        /// Command.
        /// </summary>
        public string NumberOne
        {
            get => numberOne;
            set
            {
                if (string.Equals(numberOne, value, StringComparison.Ordinal)) { return; }
                numberOne = value;
                OnPropertyChanged(nameof(ChargerId));
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(NumberOne));
            }
        }
        public string NumberTwo
        {
            get => numberTwo;
            set
            {
                if (string.Equals(numberTwo, value, StringComparison.Ordinal)) { return; }
                numberTwo = value;
                OnPropertyChanged(nameof(ChargerId));
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(NumberTwo));
            }
        }
        public string NumberThree
        {
            get => numberThree;
            set
            {
                if (string.Equals(numberThree, value, StringComparison.Ordinal)) { return; }
                numberThree = value;
                OnPropertyChanged(nameof(ChargerId));
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(NumberThree));
            }
        }
        public string NumberFour
        {
            get => numberFour;
            set
            {
                if (string.Equals(numberFour, value, StringComparison.Ordinal)) { return; }
                numberFour = value;
                OnPropertyChanged(nameof(ChargerId));
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(NumberFour));
            }
        }
        public string ChargingPrice
        {
            get => chargingPrice;
            set
            {
                if (string.Equals(chargingPrice, value, StringComparison.Ordinal)) { return; }
                chargingPrice = value;
                OnPropertyChanged(nameof(ChargingPrice));
            }
        }
        /// <summary>
        /// Set to true only by GoToStartChargingAsync when a field is not exactly one character
        /// long; cleared when an ID passes that check or a lookup runs.
        /// </summary>
        public bool ChargerIdError
        {
            get => chargerIdError;
            set
            {
                if (chargerIdError == value) { return; }
                chargerIdError = value;
                OnPropertyChanged(nameof(ChargerIdError));
            }
        }

        /// <summary>
        /// Notifying GoToStartChargingACommand makes a re-read return a new Command whose
        /// CanExecute sees the updated flag.
        /// </summary>
        public bool ChargerAIsEnabled
        {
            get => chargerAIsEnabled;
            set
            {
                if (chargerAIsEnabled == value) { return; }
                chargerAIsEnabled = value;
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(GoToStartChargingACommand));
                OnPropertyChanged(nameof(ChargerAIsEnabled));
            }
        }
        public bool ChargerBIsEnabled
        {
            get => chargerBIsEnabled;
            set
            {
                if (chargerBIsEnabled == value) { return; }
                chargerBIsEnabled = value;
                OnPropertyChanged(nameof(PinTextChangedCommand));
                OnPropertyChanged(nameof(GoToStartChargingBCommand));
                OnPropertyChanged(nameof(ChargerBIsEnabled));
            }
        }
        /// <summary>
        /// Each getter builds a new Command instance on every read.
        /// </summary>
        public ICommand NavigateBackCommand => new Command(async () => await NavigateBack());
        public ICommand ShowInfoCommand => new Command(async () => await ShowInfo());
        public ICommand PinTextChangedCommand => new Command(PinTextChanged);
        public ICommand GoToStartChargingACommand => new Command(async () => await GoToStartChargingAsync(ChargerInput.A), () => ChargerAIsEnabled);
        public ICommand GoToStartChargingBCommand => new Command(async () => await GoToStartChargingAsync(ChargerInput.B), () => ChargerBIsEnabled);

        /// <summary>
        /// Clearing the fields runs each setter, so dependent properties are notified before the
        /// page leaves.
        /// </summary>
        private async Task NavigateBack()
        {
            NumberOne = NumberTwo = NumberThree = NumberFour = string.Empty;

            // When the intro page is set not to show again, this goes back to the root instead of
            // one step back.
            if (Settings.NoShowEvIntroPageAgain)
            {
               await _navigationService.GoBackToRootAsync();
            }
            else
            {
               await _navigationService.GoBackAsync();
            }
        }
        /// <summary>
        /// Fetches the info text and opens the intro page with a null Iata. The lock is released
        /// only after navigation returns.
        /// </summary>
        private async Task ShowInfo()
        {
            IsLockingScreen = true;

            var infos = await _evChargingService.GetInfoPageText();
            var parameter = new NavigationParameters
            {
                { NavParamKey.EvChargingIntroPageDTO, new EvChargingIntroPageModel.EvChargingIntroPageDTO
                    {
                    Iata = null,
                    Desc = infos
                } }
            };
            await _navigationService.NavigateAsync(PageName.EvChargingIntroPage, parameter);
            IsLockingScreen = false;
        }
        /// <summary>
        /// Ignored while IsLockingScreen is true. While loading, entering digits triggers no
        /// lookup.
        /// </summary>
        private void PinTextChanged()
        {
            if (IsLockingScreen)
            {
                return;
            }

            // Any field that is not exactly one character, such as "" or "12", disables both
            // connectors until all four are filled again.
            if(NumberOne.Length != 1 || NumberTwo.Length != 1 || NumberThree.Length != 1 || NumberFour.Length != 1)
            {
                ChargerAIsEnabled = false;
                ChargerBIsEnabled = false;
                return;
            }

            CheckChargerStatusAsync();
        }
        /// <summary>
        /// Clears ErrorMessage first, so an old message goes away even when the guard below returns
        /// early.
        /// </summary>
        private void CheckChargerStatusAsync()
        {
            ErrorMessage = string.Empty;
            if(IsLockingScreen || parkingLots == null || !parkingLots.Any() || NumberOne.Length != 1 || NumberTwo.Length != 1 || NumberThree.Length != 1 || NumberFour.Length!=1)
            {
                return;
            }
            AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.ChargerIDEnteredEvent, currentIata ?? string.Empty);

            // Overwritten on each loop pass. If nothing matches, it holds the last lot's result,
            // which may be null or a point without connectors.
            var chargingPoint = new ChargingPoint();
            foreach (var parkingLot in parkingLots)
            {
                chargingPoint = parkingLot.ChargingPoints?.FirstOrDefault(cp => cp.ChargingPointId == ChargerId);

                // A matching point with no connectors does not stop the search; the loop goes on
                // to later lots and stops at the first match that has connectors.
                if (chargingPoint?.Connectors?.Any() == true)
                {
                    this.parkingLot = parkingLot.Name;
                    break;
                }
            }

            ChargerIdError = false;
            // Treats both null and connector-less points as "no charger with this ID".
            if (chargingPoint?.Connectors?.Any() != true)
            {
                ErrorMessage = this.GetText("EvChargingPage.NoChargerWithPin");
                return;
            }
            // Connector IDs are compared case-sensitively; a point without an "A" or "B" connector
            // leaves that flag false.
            ChargerAIsEnabled = chargingPoint.Connectors.FirstOrDefault(c => c.ConnectorId == "A")?.IsAvailable ?? false;
            ChargerBIsEnabled = chargingPoint.Connectors.FirstOrDefault(c => c.ConnectorId == "B")?.IsAvailable ?? false;

            // The charger exists, but neither connector reports itself available.
            if (!ChargerAIsEnabled && !ChargerBIsEnabled)
            {
                ErrorMessage = this.GetText("EvChargingPage.NoAvailibleConnector");
                return;
            }
        }

        /// <summary>
        /// Checks the field lengths again because the command can run without a new PinTextChanged
        /// check. The lock is released on that early return.
        /// </summary>
        private async Task GoToStartChargingAsync(ChargerInput input)
        {
            IsLockingScreen = true;
            if (NumberOne.Length != 1 || NumberTwo.Length != 1 || NumberThree.Length != 1 || NumberFour.Length != 1)
            {
                ChargerIdError = true;
                IsLockingScreen = false;
                return;
            }
            ChargerIdError = false;
            var connectorId = string.Empty;
            // Any other enum value leaves connectorId empty, and it is passed on as empty.
            switch (input)
            {
                case ChargerInput.A:
                    connectorId = "A";
                    break;
                case ChargerInput.B:
                    connectorId = "B";
                    break;
                default:
                    break;
            }
            // The event name is the category plus a space and the connector, for example the
            // category followed by " A".
            AppCenterAnalytics.TrackEventEvCharging(AppCenterEventCategory.ConnectorSelectedEvent + " " + connectorId, currentIata ?? string.Empty);

            // Saved cards are fetched only for a logged-in user; otherwise CreditCards is sent as
            // null.
            List<CreditCard> creditCards = null;
            if (_profileCore.IsUserLoggedIn())
            {
                creditCards = await _creditCardService.GetCards();
            }
            // Building the parameters awaits GetStartChargingText, so that service call finishes
            // before navigation starts.
            var parameter = new NavigationParameters
            {
                { NavParamKey.StartChargingDTO, new StartChargingPageModel.StartChargingDTO
                    {
                    Iata = currentIata,
                    ParkingLot = parkingLot,
                    ChargingPointId = ChargerId,
                    ConnectorId = connectorId,
                    CreditCards = creditCards,
                    Desc = await _evChargingService.GetStartChargingText()
                    } }
            };
            await _navigationService.NavigateAsync(PageName.StartChargingPage, parameter);
            // The lock is released only after NavigateAsync returns.
            IsLockingScreen = false;
        }

        /// <summary>
        /// Carries the airport code that Initialize reads under NavParamKey.EvChargingDTO.
        /// </summary>
        internal class EvChargingDTO
        {
            public string Iata { get; set; }
        }
    }
}
