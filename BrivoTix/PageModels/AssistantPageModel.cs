/*
 * Reads an AissitantPageDTO from navigation and takes the page title, description and SMS number
 * from its Assistant service, and the airport code from its Iata. The departures of that airport
 * on SelectedDate are fetched through IFlightWebService and turned into text entries. A change of
 * date fetches them again. SendSMSCommand checks the form and joins the fields into one message
 * for ISmsService. On success it opens the confirmation page modally with the same DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.AssistantService;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Asks for special assistance at an airport: the traveller's name, travel date, flight and
    /// request go by SMS to the service's number; the departures of the airport on the chosen date
    /// are offered as flights to pick from.
    /// </summary>
    public class AssistantPageModel : BaseContentPageModel
    {
        private readonly IFlightWebService _flightWebService;
        private readonly ISmsService _smsService;
        private AissitantPageDTO _dto;
        private string _description;
        private string _firstName;
        private string _lastName;
        private string _userInput;
        private string _flightNr;
        /// <summary>
        /// Starts at today, the earliest date the picker allows; the first flight load uses it.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        private List<string> _flights = new List<string>();
        private bool _missingFirstName;
        private bool _missingLastName;
        private bool _missingUserInput;
        private bool _missingFlightNr;
        private bool _missingSMSPermission;

        public AssistantPageModel(IFlightWebService flightWebService, ISmsService smsService, INavigationService navigationService) : base(navigationService)
        {
            _flightWebService = flightWebService;
            _smsService = smsService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // With no parameters or no DTO, the title and description stay null.
            _dto = parameters?.GetValue<AissitantPageDTO>(NavParamKey.AissitantPageDTO);
            Title = _dto?.AssistantService?.Service?.Title;
            Description = _dto?.AssistantService?.Service?.Description;
            TaskEx.RunForget(LoadFlights());
        }

        #region Public Properties

        public string Description
        {
            get => _description;
            // These plain setters raise a change even when the value is the same, unlike
            // SelectedDate.
            set { _description = value; OnPropertyChanged(nameof(Description)); }
        }

        public string FirstName
        {
            get => _firstName;
            set { _firstName = value; OnPropertyChanged(nameof(FirstName)); }
        }

        public string LastName
        {
            get => _lastName;
            set { _lastName = value; OnPropertyChanged(nameof(LastName)); }
        }

        public string UserInput
        {
            get => _userInput;
            set { _userInput = value; OnPropertyChanged(nameof(UserInput)); }
        }

        public string FlightNr
        {
            get => _flightNr;
            set { _flightNr = value; OnPropertyChanged(nameof(FlightNr)); }
        }

        /// <summary>
        /// A new date fetches that day's departures for the flight list.
        /// </summary>
        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                if (_selectedDate == value) return;
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                OnPropertyChanged(nameof(TravelDate));
                // Each date change starts its own load without waiting for it.
                TaskEx.RunForget(LoadFlights());
            }
        }

        public DateTime MinimumDate => DateTime.Today;

        /// <summary>
        /// The latest date that can be picked is FollowDaysAhead days after today, a value taken
        /// from TripsBasePageModel.
        /// </summary>
        public DateTime MaximumDate => DateTime.Today.AddDays(TripsBasePageModel.FollowDaysAhead);

        /// <summary>
        /// Gives a two-digit day, a dot, the month's abbreviated name in the current culture and
        /// the four-digit year. The same text goes into the SMS.
        /// </summary>
        public string TravelDate => SelectedDate.ToString("dd. MMM yyyy");

        /// <summary>
        /// The departures of the day as "flight number, destination, time".
        /// </summary>
        public List<string> Flights
        {
            get => _flights;
            set
            {
                // The list is replaced rather than changed, and the chevron column width is raised
                // along with it.
                _flights = value;
                OnPropertyChanged(nameof(Flights));
                OnPropertyChanged(nameof(FlightPickerColumnWidth));
            }
        }

        /// <summary>
        /// The picker's chevron takes room only when there are flights to pick.
        /// </summary>
        public GridLength FlightPickerColumnWidth => Flights?.Any() == true ? new GridLength(40) : new GridLength(0);

        /// <summary>
        /// This has no setter, so SendSMS raises its change itself after updating _missingFlightNr.
        /// </summary>
        public Color FlightPickerBackground => _missingFlightNr ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_white;

        public bool MissingFirstName
        {
            get => _missingFirstName;
            set { _missingFirstName = value; OnPropertyChanged(nameof(MissingFirstName)); }
        }

        public bool MissingLastName
        {
            get => _missingLastName;
            set { _missingLastName = value; OnPropertyChanged(nameof(MissingLastName)); }
        }

        public bool MissingUserInput
        {
            get => _missingUserInput;
            set { _missingUserInput = value; OnPropertyChanged(nameof(MissingUserInput)); }
        }

        public bool MissingSMSPermission
        {
            get => _missingSMSPermission;
            set { _missingSMSPermission = value; OnPropertyChanged(nameof(MissingSMSPermission)); }
        }

        /// <summary>
        /// The picked flight's number goes into the flight field.
        /// </summary>
        public ICommand SelectedFlightCommand => new Command<object>(item => FlightNr = item?.ToString().Split(',').First());

        /// <summary>
        /// The command reports that it can run only while IsBusy is false, and SendSMS holds IsBusy
        /// true while the SMS is being handed over.
        /// </summary>
        public ICommand SendSMSCommand => new AsyncCommand(SendSMS, () => !IsBusy);

        #endregion Public Properties

        private async Task LoadFlights()
        {
            var iata = _dto?.Iata;
            // Without an airport code there is nothing to search, so the current list is kept.
            if (iata.NotPresent()) return;

            var flights = await _flightWebService.SearchFlights(iata, SelectedDate, Direction.Departure);
            // An entry reads like "AB123, Bergen, 14:05", and picking it sets FlightNr to the text
            // before the first comma, "AB123". The time is the local departure; a null result
            // gives an empty list, which also collapses the chevron column.
            Flights = flights?
                .Select(f => $"{f.FlightIds?.FirstOrDefault()?.FlightId}, {f.Arrival?.AirportName}, {f.Departure?.FlightDepartureDateLocal:HH:mm}")
                .ToList() ?? new List<string>();
        }

        /// <summary>
        /// Every field must be filled in; the request is then handed to the phone's SMS app and the
        /// confirmation page is shown. If the phone cannot send it, the page says so.
        /// </summary>
        private async Task SendSMS()
        {
            // All four checks run before any return, so every empty field is flagged at once, and
            // a field filled in since the last try is cleared.
            MissingFirstName = FirstName.NotPresent();
            MissingLastName = LastName.NotPresent();
            MissingUserInput = UserInput.NotPresent();
            _missingFlightNr = FlightNr.NotPresent();
            OnPropertyChanged(nameof(FlightPickerBackground));
            if (MissingFirstName || MissingLastName || MissingUserInput || _missingFlightNr)
            {
                return;
            }

            // Without a number from the service there is nowhere to send, so a general error is
            // shown and no SMS goes out.
            var number = _dto?.AssistantService?.Service?.SmsNumber;
            if (number.NotPresent())
            {
                ErrorMessage = Strings.Error_General;
                return;
            }

            IsBusy = true;
            // The message joins name, travel date, flight number and airport code, with the
            // request after a colon.
            var message = $"{FirstName} {LastName}, {TravelDate}, {FlightNr}, {_dto.Iata}: {UserInput}";
            var sent = await _smsService.SendSms(number, message);
            // A send that fails shows the SMS-permission message; the next successful send clears
            // it.
            MissingSMSPermission = !sent;
            if (sent)
            {
                await _navigationService.NavigateAsync(PageName.AssistantSmsReturnPage,
                    new NavigationParameters { { NavParamKey.AissitantPageDTO, _dto } }, useModalNavigation: true);
            }
            // Reset only after the navigation completes, so the command stays unavailable until
            // then.
            IsBusy = false;
        }

        /// <summary>
        /// The navigation input of this page, read in Initialize under NavParamKey.AissitantPageDTO
        /// and passed on to the confirmation page.
        /// </summary>
        public class AissitantPageDTO
        {
            public Assistant AssistantService { get; set; }
            public string Iata { get; set; }
        }
    }
}
