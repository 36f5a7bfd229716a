/*
 * Collects the contact, vehicle and payment details for a parking booking and then either
 * continues a booking or updates the details of an existing one. Initialize picks the mode from
 * the navigation parameters. A StartParkingPageDTO starts a new or modified booking, and a
 * ChangeParkingDTO edits the user info of an existing booking. For logged-in users it prefills
 * fields from the profile and saved cards. OnNavigatedTo picks up results when the user returns
 * from the login or credit card pages. RegisterOrChangeParkingCommand then either validates and
 * opens the receipt page with a DTO built from the shared fields, or sends the changed info to the
 * parking service. The fields set in Initialize are read later by navigation and analytics, so
 * Initialize must run before any command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrivoTix.Services;
using BrivoTix.Services.CreditCardService;
using Prism.Navigation;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using BrivoTix.Services.CreditCardService.Models;
using System.Collections.ObjectModel;
using BrivoTix.Services.Models;
using BrivoTix.Constants;
using System.Windows.Input;
using BrivoTix.Views;
using Prism.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using static BrivoTix.PageModels.CreditCardPageModel;

namespace BrivoTix.PageModels
{
	public class UserInfoParkingPageModel: BaseContentPageModel
	{
		/// <summary>
		/// Filled from the card service when logged in, or replaced by the list the credit card
		/// page returns; handed back to that page when the card is changed.
		/// </summary>
		private List<CreditCard> creditCards;
		private List<Services.Models.Extra> extras;
		/// <summary>
		/// Defaults to the first saved card; forwarded as the payment card to the receipt page.
		/// </summary>
		private CreditCardViewModel selectedCard;
		private Services.Models.Parking parking;
		/// <summary>
		/// True when no change reference was supplied; it is checked first in TrackBookParkingEvent
		/// to choose the analytics call.
		/// </summary>
		private bool newParking;
		/// <summary>
		/// Set only in change-info mode and used only to route analytics.
		/// </summary>
		private bool changeUserInfo;
		private string iata;
		/// <summary>
		/// Stays empty for anonymous users; RegisterParking fills it just before navigating.
		/// </summary>
		private string token;
		/// <summary>
		/// Present when an existing booking is being modified rather than created.
		/// </summary>
		private string changeReference;
		private string guid;
		private string discountCode;
		private DateTime fromDate;
		private DateTime toDate;

		private readonly ICreditCardService _creditCardService;
		private readonly ILoginService _loginService;
		private readonly IPageDialogService _pageDialogService;
		private readonly IParkingService _parkingService;
		private readonly IProfileCore _profileCore;

		public UserInfoParkingPageModel(ICreditCardService creditCardService, ILoginService loginService, IPageDialogService pageDialogService, IParkingService parkingService, IProfileCore profileCore, INavigationService navigationService) : base(navigationService)
		{
			_creditCardService = creditCardService;
			_loginService = loginService;
			_pageDialogService = pageDialogService;
			_parkingService = parkingService;
			_profileCore = profileCore;
		}

		public override async void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);
			// Records whether the user is logged in each time the page initializes.
			TrackUsersLoggedInTroughOutParking();
			var initParking = parameters.GetValue<StartParkingPageDTO>(NavParamKey.StartParkingDTO);
			if (null != initParking)
			{
				ChangeParking = false;
				iata = initParking.Iata;
				parking = initParking.Parking;
				extras = initParking.Extra;
				Extras = SetUpExtraList(initParking.Extra);
				fromDate = initParking.FromDate;
				toDate = initParking.ToDate;
				ParkingName = parking.Name;
				ImageUrl = parking.Image;
				Price = GetPrice(parking.Price, initParking.Extra);
				changeReference = initParking.ChangeReference;
				newParking = changeReference.NotPresent();
				guid = initParking.Guid;
				discountCode = initParking.DiscountCode;
				
				if (_profileCore.IsUserLoggedIn())
				{
					UserNotLoggedIn = false;
					IsLockingScreen = true;
					
					var profile = await _profileCore.FetchProfile();
					creditCards = await _creditCardService.GetCards();
					
					FirstName = profile.FirstName;
					LastName = profile.LastName;
					Email = profile.Email;
					PhoneNumber = profile.PhoneNumber;
					Vehicles = new ObservableCollection<VehicleViewModel>(UserVehicles(profile));
					// Preselects the trimmed plate of the first profile vehicle; it stays null
					// when the profile has no vehicles.
					VehicleRegisterNumber = Vehicles?.FirstOrDefault()?.VehicleNumber.Trim();
				}
				else
				{
					UserNotLoggedIn = true;
				}
				
				// creditCards stays null for anonymous users, so the null-safe Any check decides
				// whether card fields are shown.
				if (creditCards?.Any() == true)
				{
					HasCreditCards = true;
					var creditCardsVms = creditCards.Select(c => new CreditCardViewModel(c)).ToList();
					selectedCard = creditCardsVms.FirstOrDefault();
					MaskedPan = selectedCard.MaskedPanFormatted;
					CardExpiryDate = selectedCard.ExpiryDateFormatted;
				}

				// This runs after the profile fill, so a modified booking shows its own stored
				// details instead of the profile values.
				var initChangeDetails = initParking.ChangeDetails;
				if(initChangeDetails != null)
				{
					FirstName = initChangeDetails.FirstName;
					LastName = initChangeDetails.LastName;
					Email = initChangeDetails.Email;
					PhoneNumber = initChangeDetails.MobilePhone;
					VehicleRegisterNumber = initChangeDetails.VehicleRegistrationNumber;
				}
				
				TrackBookParkingEvent(AppCenterEventCategory.UserInfoParkingEvent, !UserNotLoggedIn);
				IsLockingScreen = false;
			}
			else // Change Parking Info
			{
				var editParkingInfoDto = parameters.GetValue<ChangeParkingDTO>(NavParamKey.EditParkingInfoDto);
				if (null != editParkingInfoDto)
				{
					// ChangeParking switches the button text and hides back navigation.
					// changeUserInfo sends analytics to the user-info-changed call.
					ChangeParking = changeUserInfo = true;
					FirstName = editParkingInfoDto.FirstName;
					LastName = editParkingInfoDto.LastName;
					Email = editParkingInfoDto.Email;
					PhoneNumber = editParkingInfoDto.PhoneNumber;
					VehicleRegisterNumber = editParkingInfoDto.VehicleRegistrationNumber.Trim();
					iata = editParkingInfoDto.Iata;
					guid = editParkingInfoDto.Guid;
					// In change mode only the vehicle list comes from the profile; the fields from
					// the DTO are not overwritten.
					if (_profileCore.IsUserLoggedIn())
					{
						UserNotLoggedIn = false;
						IsLockingScreen = true;
						var profile = await _profileCore.FetchProfile();
						Vehicles = new ObservableCollection<VehicleViewModel>(UserVehicles(profile));
					}
					IsLockingScreen = false;
					// newParking is still false here, so this event goes through the
					// changeUserInfo branch of TrackBookParkingEvent.
					TrackBookParkingEvent(AppCenterEventCategory.ParkingChangeUserInfoOpened);
				}
			}
		}

		/// <summary>
		/// This handles returns to the page. A ParkingLogin flag means the user came back from the
		/// login page and the profile should be reloaded. Otherwise a ChangedCreditCardDTO from the
		/// credit card page is read, and a general error is shown if its key arrives without a value.
		/// </summary>
		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			
			if (parameters.ContainsKey(NavParamKey.ParkingLogin) && parameters.GetValue<bool>(NavParamKey.ParkingLogin))
			{
				if (_profileCore.IsUserLoggedIn())
				{
					UserNotLoggedIn = false;
					IsLockingScreen = true;
					
					var profile = await _profileCore.FetchProfile();
					creditCards = await _creditCardService.GetCards();
					
					FirstName = profile.FirstName;
					LastName = profile.LastName;
					Email = profile.Email;
					PhoneNumber = profile.PhoneNumber;
					Vehicles = new ObservableCollection<VehicleViewModel>(UserVehicles(profile));
					// Returning from login overwrites whatever the user had typed with the profile
					// values.
					VehicleRegisterNumber = Vehicles?.FirstOrDefault()?.VehicleNumber.Trim();
				}
				else
				{
					UserNotLoggedIn = true;
				}
				
				if (creditCards?.Any() == true)
				{
					HasCreditCards = true;
					var creditCardsVms = creditCards.Select(c => new CreditCardViewModel(c)).ToList();
					selectedCard = creditCardsVms.FirstOrDefault();
					MaskedPan = selectedCard.MaskedPanFormatted;
					CardExpiryDate = selectedCard.ExpiryDateFormatted;
				}
			}
			else
			{
				// Credit Card page
				var changedCreditCardDTO = parameters.GetValue<ChangedCreditCardDTO>(NavParamKey.ChangedCreditCardDTO);
				if (null != changedCreditCardDTO)
				{
					// SelectedCreditCard may be null, which leaves MaskedPan and CardExpiryDate
					// null through the null-conditional access.
					selectedCard = changedCreditCardDTO.SelectedCreditCard;
					MaskedPan = changedCreditCardDTO.SelectedCreditCard?.MaskedPanFormatted;
					CardExpiryDate = changedCreditCardDTO.SelectedCreditCard?.ExpiryDateFormatted;
					creditCards = changedCreditCardDTO.CreditCards;
				}	
				else if (parameters.ContainsKey(NavParamKey.ChangedCreditCardDTO))
				{
					ErrorMessage = this.GetText("Error.General");
					IsBusy = false;
				}
			}
			// Unlocks the screen on every path, including the login reload above.
			IsLockingScreen = false;
		} 
		
		public override void PageAppearing(string pageName)
		{
			base.PageAppearing(pageName);
		}

		#region Internal Classes
		
		/// <summary>
		/// Payload from the previous booking page. A present ChangeReference marks a modification
		/// of an existing booking, and ChangeDetails holds that booking's stored contact details.
		/// </summary>
		internal class StartParkingPageDTO
		{
			public string Iata { get; set; }
			
			public Services.Models.Parking Parking { get; set; }
			
			public List<Extra> Extra { get; set; }
			
			public DateTime FromDate { get; set; }
			
			public DateTime ToDate { get; set; }
			
			public string ChangeReference { get; set; }
			
			public string Guid { get; set; }
			
			public BookingViewModel ChangeDetails { get; set; }

			public string DiscountCode { get; set; }
		}
		
		#endregion

		#region Bound Properties

		/// <summary>
		/// Raised from the Extras setter, since it has no backing field.
		/// </summary>
		public bool HasExtras => Extras?.Any() == true;

		private bool _hasCreditCards;
		public bool HasCreditCards
		{
			get => _hasCreditCards;
			set
			{
				if (_hasCreditCards == value) return;
				_hasCreditCards = value;
				OnPropertyChanged();
			}
		}

        private bool _missingFirstName;
        public bool MissingFirstName
        {
            get => _missingFirstName;
            set
            {
                if (_missingFirstName == value) return;
                _missingFirstName = value;
                OnPropertyChanged();
            }
        }

        private bool _missingLastName;
        public bool MissingLastName
        {
            get => _missingLastName;
            set
            {
                if (_missingLastName == value) return;
                _missingLastName = value;
                OnPropertyChanged();
            }
        }

		private bool _missingEmail;
        public bool MissingEmail
        {
            get => _missingEmail;
            set
            {
                if (_missingEmail == value) return;
                _missingEmail = value;
                OnPropertyChanged();
            }
        }

		private bool _missingPhoneNumber;
        public bool MissingPhoneNumber
        {
            get => _missingPhoneNumber;
            set
            {
                if (_missingPhoneNumber == value) return;
                _missingPhoneNumber = value;
                OnPropertyChanged();
            }
        }

		private bool _missingVehicleRegisterNumber;
        public bool MissingVehicleRegisterNumber
        {
            get => _missingVehicleRegisterNumber;
            set
            {
                if (_missingVehicleRegisterNumber == value) return;
                _missingVehicleRegisterNumber = value;
                // The background colour depends on this flag, so bindings to it are refreshed as
                // well.
                OnPropertyChanged(nameof(VehicleRegisterNumberBackground));
                OnPropertyChanged();
            }
        }
		
		private bool _userNotLoggedIn;
		public bool UserNotLoggedIn
		{
			get => _userNotLoggedIn;
			set
			{
				if (_userNotLoggedIn == value) return;
				_userNotLoggedIn = value;
				OnPropertyChanged();
			}
		}
		
		private bool _changeParking;
		public bool ChangeParking
		{
			get => _changeParking;
			set
			{
				if (_changeParking == value) return;
				_changeParking = value;
				// CanNavigateBack and RegisterOrChange are computed from this value and are
				// notified with it.
				OnPropertyChanged(nameof(CanNavigateBack));
				OnPropertyChanged(nameof(RegisterOrChange));
				OnPropertyChanged();
			}
		}
		
		public bool CanNavigateBack => !_changeParking;

		/// <summary>
		/// Turns the plate field red while ValidInput reports the plate missing.
		/// </summary>
		public Color VehicleRegisterNumberBackground => MissingVehicleRegisterNumber ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_white;
		
		/// <summary>
		/// The vehicle picker column only takes space when there is a choice. Two vehicles give 40,
		/// while one or none give 0.
		/// </summary>
		public int VehicleRegisterNumberPickerColumnWidth => Vehicles?.Any() == true && Vehicles.Count > 1 ? 40 : 0;
        
        private ObservableCollection<VehicleViewModel> vehicles;
        public ObservableCollection<VehicleViewModel> Vehicles
        {
	        get => vehicles;
	        set
	        {
		        // This compares collection references, so assigning a newly built collection
		        // always raises a change, even with the same vehicles.
		        if (Equals(Vehicles, value)) return;
		        vehicles = value;
		        OnPropertyChanged(nameof(VehicleRegisterNumberPickerColumnWidth));
		        OnPropertyChanged();
	        }
        }
        
        private List<OfferlineViewmodel> extrass;
        public List<OfferlineViewmodel> Extras
        {
	        get => extrass;
	        set
	        {
		        if (Equals(Extras, value)) return;
		        extrass = value;
		        OnPropertyChanged(nameof(HasExtras));
		        OnPropertyChanged();
	        }
        }
        
        private string parkingName;
        public string ParkingName
        {
	        get => parkingName;
	        set
	        {
		        if (string.Equals(parkingName, value, StringComparison.Ordinal)) return;
		        parkingName = value;
		        OnPropertyChanged();
	        }
        }

        private string imageUrl;
        public string ImageUrl
        {
	        get => imageUrl;
	        set
	        {
		        if (string.Equals(imageUrl, value, StringComparison.Ordinal)) return;
		        imageUrl = value;
		        OnPropertyChanged();
	        }
        }

        /// <summary>
        /// Nothing in this class raises a change for FormattedFrom or FormattedTo; they reflect
        /// fromDate and toDate as set in Initialize.
        /// </summary>
        public string FormattedFrom => fromDate.GetFormattedFullDate();

        public string FormattedTo => toDate.GetFormattedFullDate();

        private string _price;
        public string Price
        {
	        get => _price;
	        set
	        {
		        if (string.Equals(_price, value, StringComparison.Ordinal)) return;
		        _price = value;
		        OnPropertyChanged();
	        }
        }
        
        private string maskedPan;
        public string MaskedPan
        {
	        get => maskedPan;
	        set
	        {
		        if (string.Equals(maskedPan, value, StringComparison.Ordinal)) return;
		        maskedPan = value;
		        OnPropertyChanged();
	        }
        }

        private string cardExpiryDate;
        public string CardExpiryDate
        {
	        get => cardExpiryDate;
	        set
	        {
		        if (string.Equals(cardExpiryDate, value, StringComparison.Ordinal)) return;
		        cardExpiryDate = value;
		        OnPropertyChanged();
	        }
        }

        /// <summary>
        /// The text fields start as empty strings rather than null until a profile or DTO fills
        /// them.
        /// </summary>
        private string firstName = string.Empty;
        public string FirstName
        {
	        get => firstName;
	        set
	        {
		        if (string.Equals(firstName, value, StringComparison.Ordinal)) return;
		        firstName = value;
		        OnPropertyChanged();
	        }
        }

        private string lastName = string.Empty;
        public string LastName
        {
	        get => lastName;
	        set
	        {
		        if (string.Equals(lastName, value, StringComparison.Ordinal)) return;
		        lastName = value;
		        OnPropertyChanged();
	        }
        }

        private string email = string.Empty;
        public string Email
        {
	        get => email;
	        set
	        {
		        if (string.Equals(email, value, StringComparison.Ordinal)) return;
		        email = value;
		        // AutomationEmail is built from Email, so it is notified together with it.
		        OnPropertyChanged(nameof(AutomationEmail));
		        OnPropertyChanged();
	        }
        }

        private string phoneNumber = string.Empty;
        public string PhoneNumber
        {
	        get => phoneNumber;
	        set
	        {
		        if (string.Equals(phoneNumber, value, StringComparison.Ordinal)) return;
		        phoneNumber = value;
		        OnPropertyChanged();
	        }
        }

        private string vehicleRegisterNumber = string.Empty;
        public string VehicleRegisterNumber
        {
	        get => vehicleRegisterNumber;
	        set
	        {
		        if (string.Equals(vehicleRegisterNumber, value, StringComparison.Ordinal)) return;
		        vehicleRegisterNumber = value;
		        OnPropertyChanged();
	        }
        }
        
        /// <summary>
        /// The label follows the mode, so one button serves both the booking and the change flows.
        /// </summary>
        public string RegisterOrChange
        {
	        get
	        {
		        if (ChangeParking)
		        {
			        return this.GetText("UserParkingPage.Change");
		        }
		        
		        return this.GetText("StartParkingPage.Next");
	        }
        }
        /// <summary>
        /// The ?? binds only to the fallback branch. A present Email gives the prefix text, a space
        /// and the address. Otherwise the fallback text is used, or "" when that lookup returns
        /// null.
        /// </summary>
        public string AutomationEmail => Email.IsPresent() ? this.GetText("ProfilePage.AutomationEmail") + " " + Email : this.GetText("StartChargingPage.AutomationEmail") ?? "";

        #endregion

		#region Commands

		/// <summary>
		/// Each read of these properties creates a new command instance.
		/// </summary>
		public ICommand ChangeCreditCardCommand => new AsyncCommand(ChangeCreditCard);
		
		public ICommand CancelChangeInfoCommand => new AsyncCommand(OnCancelChangeInfo);

		public ICommand LoginCommand => new AsyncCommand(OnLoginAsync);
		
		public ICommand RegisterOrChangeParkingCommand => new AsyncCommand(RegisterOrChangeParking);

		public ICommand SelectedVehicleRegNumberCommand => new Command<VehicleViewModel>(SelectedVehicleRegNumber);

		private async Task OnCancelChangeInfo()
		{
			TrackBookParkingEvent(AppCenterEventCategory.ParkingChangeUserInfoCanceled, null);
			await _navigationService.GoBackAsync();
		}
		
		/// <summary>
		/// A single command serves both flows, and the mode set in Initialize decides which path
		/// runs.
		/// </summary>
		private async Task RegisterOrChangeParking()
		{
			if (ChangeParking)
			{
				await OnChangeInfo();
			}
			else
			{
				await RegisterParking();
			}
		}

		/// <summary>
		/// The chosen card comes back through OnNavigatedTo as a ChangedCreditCardDTO.
		/// </summary>
		private async Task ChangeCreditCard()
		{
			TrackBookParkingEvent(AppCenterEventCategory.UserInfoParkingChangeCardEvent, null);
			await _navigationService.NavigateAsync($"{PageName.CreditCardPage}", ChangeCreditCardNavParam());				
		}
		
		private NavigationParameters ChangeCreditCardNavParam()
		{
			var navParam = new NavigationParameters();
			// SelectCard asks the card page to let the user pick a card from the current list.
			navParam.Add(NavParamKey.CreditCardPageDTO, new CreditCardPageDTO() {CreditCards = creditCards, SelectCard = true});
			return navParam;
		}
		
		/// <summary>
		/// Sends the currently bound field values for the booking identified by iata and guid. On
		/// success it confirms with a dialog and leaves the page; on failure it stays with an error
		/// message.
		/// </summary>
		private async Task OnChangeInfo()
		{
			IsLockingScreen = true;
			ErrorMessage = string.Empty;
 
			if (await _parkingService.ChangeParkingInformation(new ChangeParkingDTO()
			    {
				    Iata = iata,
				    Language = LanguageHelper.CurrentLanguage(),
				    Guid = guid,
				    FirstName = FirstName,
				    LastName = LastName,
				    Email = Email,
				    VehicleRegistrationNumber = VehicleRegisterNumber,
				    PhoneNumber = PhoneNumber
				    
			    }))
			{
				TrackBookParkingEvent(AppCenterEventCategory.ParkingChangeUserInfoChanged);
				await _pageDialogService.DisplayAlertAsync(this.GetText("UserParkingPage.UpdatedDialogTitle"), this.GetText("UserParkingPage.UpdatedDialogDesc"), this.GetText("UserParkingPage.UpdatedDialogOk"));
				await _navigationService.GoBackAsync();
			}
			else
			{
				TrackBookParkingEvent(AppCenterEventCategory.ParkingChangeUserInfoFailed);
				ErrorMessage = this.GetText("Error.General");
			}
			
			IsLockingScreen = false;
		}
		
		private async Task RegisterParking()
		{
			// Clears every flag first so that only the field failing this attempt is highlighted.
			MissingVehicleRegisterNumber = false;
			MissingPhoneNumber = false;
			MissingEmail = false;
			MissingLastName = false;
			MissingFirstName = false;
			ErrorMessage = string.Empty;
			
			if (ValidInput())
			{
				// Reset on each attempt so an anonymous booking never carries an earlier token.
				token = string.Empty;
				if (_profileCore.IsUserLoggedIn())
				{
					// Refreshes an expired session before reading the access token, so the receipt
					// page receives a current one.
					await _loginService.UpdateTokensIfExpired();
					token = _loginService.GetAccessToken();
				}
				await _navigationService.NavigateAsync($"{PageName.ParkingResumeReceiptPage}", StarParkingNavParam());	
				IsLockingScreen = false;
			}
		}
		
		/// <summary>
		/// Bundles the state gathered in Initialize with the current form values. TotalAmount is
		/// the formatted price string, not a number, and the plate is trimmed here.
		/// </summary>
		private NavigationParameters StarParkingNavParam()
		{
			var navParam = new NavigationParameters();
            navParam.Add(NavParamKey.ParkingResumePageDTO,
            	new ParkingResumeReceiptPageModel.ParkingResumePageDTO
            	{
            		Parking = parking, 
            		Extras = extras, 
            		FromDate = fromDate,
            		ToDate = toDate,
            		Token = token,
            		Iata = iata,
            		FirstName = FirstName,
            		LastName = LastName,
            		Email = Email,
            		VehicleRegisterNumber = VehicleRegisterNumber.Trim(),
            		PhoneNumber = PhoneNumber,
            		SelectedCard = selectedCard,
            		TotalAmount = Price,
            		ChangeReference = changeReference,
            		Guid = guid,
            		DiscountCode = discountCode
            	});		
            return navParam;
		}

		private void SelectedVehicleRegNumber(VehicleViewModel vehicleViewModel)
		{
			// A null selection clears the plate to null.
			VehicleRegisterNumber = vehicleViewModel?.VehicleNumber.Trim();
		}
		
		/// <summary>
		/// Checks the fields in form order and stops at the first failure, so at most one Missing
		/// flag is set per call.
		/// </summary>
		private bool ValidInput()
		{
			if (FirstName.NotPresent())
			{
				MissingFirstName = true;
				return false;
			}
			if (LastName.NotPresent())
			{
				MissingLastName = true;
				return false;
			}
			if (Email.NotPresent())
			{
				MissingEmail = true;
				return false;
			}
			var match = Regex.Match(Email, @"^[\w\.+-]+@[\w-\.]+\.[a-z]{2,}$");
			if (!match.Success)
			{
				MissingEmail = true;
				return false;
			}
			if (PhoneNumber.NotPresent())
			{
				MissingPhoneNumber = true;
				return false;
			}
			if (VehicleRegisterNumber.NotPresent())
			{
				MissingVehicleRegisterNumber = true;
				return false;
			}
			return true;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Plates are stored as one comma-separated string. "AB12345,CD67890" gives two vehicles.
		/// Entries are not trimmed here; callers trim VehicleNumber when they use it. A null
		/// profile, null plates or an empty string give an empty list.
		/// </summary>
		private List<VehicleViewModel> UserVehicles(UserProfile profile)
		{
			var ret = new List<VehicleViewModel>();
			if (profile?.VehicleRegistrationPlates != null)
			{
				var vehicles = profile.VehicleRegistrationPlates.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				foreach(var vehicle in vehicles)
				{
					ret.Add(new VehicleViewModel(vehicle));
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Without extras the parking price is shown as is, so 150 gives "kr 150,-". With extras,
		/// each offer line of each extra adds its PricePerUnit once. For example, 150 with lines of
		/// 30 and 20 gives "kr 200,-".
		/// </summary>
		private string GetPrice(double parkingPrice, List<Extra> extrasParam)
		{
			if (extrasParam == null || (extrasParam != null && !extrasParam.Any()))
			{
				return $"kr {parkingPrice},-";
			}
			
			var totalPrice = parking.Price;
			
            foreach (var extra in extrasParam)
            {
            	foreach (var oLine in extra.OfferLines)
            	{
            		totalPrice += oLine.PricePerUnit;
            	}
            }
			
			return $"kr {totalPrice},-";
		} 

		/// <summary>
		/// Flattens the extras into one row per offer line, and each row carries its parent extra's
		/// logo and id. Null input gives an empty list.
		/// </summary>
		private List<OfferlineViewmodel> SetUpExtraList(List<Extra> extrasParam)
		{
			var ret = new List<OfferlineViewmodel>();
			
            if (null == extrasParam) return ret;
            
            foreach (var extra in extrasParam)
            {
            	foreach (var offerline in extra.OfferLines)
            	{
            		ret.Add(new OfferlineViewmodel(offerline, extra.Logo, extra.Id));
            	}
            }
			
			return ret;
		}

		
		/// <summary>
		/// The first matching case wins: a new booking, then a user-info change, then a booking
		/// modification. If none match, nothing is tracked. userLoggedIn is not passed on in the
		/// user-info branch.
		/// </summary>
		private void TrackBookParkingEvent(string eventToTrack, bool? userLoggedIn = null)
		{
			if (newParking )
			{
				AppCenterAnalytics.TrackEventBookParking(eventToTrack, iata, userLoggedIn);
			}
			else if (changeUserInfo)
			{
				AppCenterAnalytics.TracParkingUserInfoChanged(eventToTrack, iata);
			}
			else if (changeReference.IsPresent())
			{
				AppCenterAnalytics.TrackModifyParkingBooking(eventToTrack, iata, userLoggedIn);
			}
		} 
		
		/// <summary>
		/// OnNavigatedTo reloads the profile and cards when ParkingLogin arrives as true.
		/// </summary>
		private async Task OnLoginAsync()
		{
			if (_profileCore.IsUserLoggedIn()) return;
	
			IsLockingScreen = true;
			// It is reached only when not logged in, so this records an anonymous user starting
			// the login from parking.
			AppCenterAnalytics.TrackUsersLoggedInTroughOutParking(null, _profileCore.IsUserLoggedIn());
			
			await _navigationService.NavigateAsync(PageName.LoginPage, new NavigationParameters {
					{NavParamKey.ParkingLogin, true}});
			
			IsLockingScreen = false;
		}

		private void TrackUsersLoggedInTroughOutParking()
		{
			AppCenterAnalytics.TrackUsersLoggedInTroughOutParking(AppCenterEventCategory.ParkingUserInfoParkingPageLoggedInEventName, _profileCore.IsUserLoggedIn());
		} 
		
		#endregion
	}
}
