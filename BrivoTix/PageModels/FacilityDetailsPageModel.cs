/*
 * Presents a single facility received through navigation and turns its contact details into
 * actions. Initialize copies the passed FacilityViewModel into bindable properties once, plus
 * three private fields that only the commands read. The website command hands a checked URL to the
 * device service. The phone and e-mail commands first log an analytics event carrying the title,
 * airport code, source page name and category, then delegate to the phone or e-mail service.
 * Nothing here reloads the data, so the page shows whatever the facility held at navigation time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Extensions;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
	/// <summary>
	/// Shows one facility's details and handles its website, phone and e-mail actions, logging
	/// contact events as it goes.
	/// </summary>
	public class FacilityDetailsPageModel : BaseContentPageModel
	{
		/// <summary>
		/// The three services come from the constructor and are used only by the contact commands:
		/// the device service for links, and the e-mail and phone services for the matching
		/// actions.
		/// </summary>
		readonly IDeviceService _deviceService;
		readonly IEmailService _emailService;
		readonly IPhoneService _phoneService;
		/// <summary>
		/// These values are not exposed for binding. _iata and _category feed only the analytics
		/// events, and _facilityUrl is read only by OpenUrl.
		/// </summary>
		string _facilityUrl;
		string _iata;
		string _category;

        List<Deal> _dealsList;
        List<Location> _locations;

        string _description;
        string _email;

        string _fullImageUrl;

        string _linkButtonText;
 
        double _linkButtonHeight;

        public FacilityDetailsPageModel(IDeviceService deviceService, IEmailService emailService, IPhoneService phoneService, INavigationService navigationService) : base(navigationService)
		{
            _deviceService = deviceService;
            _emailService = emailService;
            _phoneService = phoneService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Every field is copied from the facility passed in by FacilitiesPageModel.ReadMore.
            // Without it, all fields stay null.
            var shoppingViewModel = parameters.GetValue<FacilityViewModel>(NavParamKey.FacilityViewModel);

            if (shoppingViewModel != null)
            {
                // Assigning through the properties rather than the fields raises a change
                // notification for each value that differs from the current one.
                DealsList = shoppingViewModel.Deals;
                Description = shoppingViewModel.Description;
                Email = shoppingViewModel.Email;
                FullImageUrl = shoppingViewModel.FullImageUrl;
                LinkButtonHeight = shoppingViewModel.LinkButtonHeight;
                LinkButtonText = shoppingViewModel.LinkButtonText;
                Locations = shoppingViewModel.Locations;
                // The page title comes from the facility name and is also the first value logged
                // with each contact event.
                Title = shoppingViewModel.Name;
                // The URL is kept private and used only by OpenUrl, which checks it before opening
                // it.
                _facilityUrl = shoppingViewModel.LinkButtonUrl;
                _iata = shoppingViewModel.Iata;
                _category = shoppingViewModel.Category;
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        public List<Deal> DealsList
        {
            get => _dealsList;
            set
            {
                // List equality here is by reference, so a new list with the same items still
                // raises a change, while changing the items of the current list raises none.
                if (Equals(DealsList, value))
                {
                    return;
                }

                _dealsList = value;
                OnPropertyChanged();
            }
        }

        public List<Location> Locations
        {
            get => _locations;
            set
            {
                if (Equals(Locations, value))
                {
                    return;
                }

                _locations = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                // Ordinal comparison: values that differ only in case still count as a change.
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                OnPropertyChanged();
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                OnPropertyChanged();
            }
        }

        public string FullImageUrl
        {
            get => _fullImageUrl;
            set
            {
                if (string.Equals(_fullImageUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                _fullImageUrl = value;
                OnPropertyChanged();
            }
        }

        public string LinkButtonText
        {
            get => _linkButtonText;
            set
            {
                if (string.Equals(_linkButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _linkButtonText = value;
                OnPropertyChanged();
            }
        }

        public double LinkButtonHeight
        {
            get => _linkButtonHeight;
            set
            {
                // Exact double comparison, so any difference, however small, raises a change.
                if (_linkButtonHeight == value)
                {
                    return;
                }

                _linkButtonHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new command instance, and its async lambda awaits the private method.
        /// </summary>
        public ICommand OpenUrlCommand => new Command(async () => await OpenUrl());

        /// <summary>
        /// The number comes from the command parameter supplied by the view, not from a stored
        /// field.
        /// </summary>
        public ICommand PhoneLocationCommand => new Command<string>(PhoneLocation);   

        public ICommand SendEmailCommand => new Command(async () => await SendEmail());

        async Task OpenUrl()
        {
            // Empty, relative or malformed URLs are ignored silently, so only an absolute,
            // well-formed URI reaches the device service.
            if (_facilityUrl.NotPresent() || !Uri.IsWellFormedUriString(_facilityUrl, UriKind.Absolute))
            {
                return;
            }

            // The string that passed the check is forwarded unchanged, not a parsed Uri.
            await _deviceService.OpenUrlAsync(_facilityUrl);
        }

        void PhoneLocation(string phoneNumber)
        {
            // The event is logged before dialling, so it is recorded even if the call itself
            // fails.
            AppCenterAnalytics.TrackEventContactPhone(Title, _iata, GetFromPageName(), _category);
            // The number is forwarded as received, with no formatting or validation here.
            _phoneService.Call(phoneNumber);
        }

        async Task SendEmail()
        {
            // As with phone calls, the event is logged first. Email may be null when no facility
            // was passed in.
            AppCenterAnalytics.TrackEventContactEmail(Title, _iata, GetFromPageName(), _category);
            // The address is forwarded as stored, with no format check of the kind OpenUrl applies
            // to its URL.
            await _emailService.SendEmail(Email);
        }

        string GetFromPageName()
        {
            try
            {
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
