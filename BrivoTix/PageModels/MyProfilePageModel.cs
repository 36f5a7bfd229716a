/*
 * Shows the profile overview. Each appearance sets the airport line from the saved setting and
 * then loads the profile and the payment cards in the background. Setting UserProfile raises the
 * plate list and both confirmation flags, which are computed from it. The edit commands hand the
 * loaded profile to their page when one is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Your profile: about me, my airport, vehicles, payment cards and account information, each
    /// with a link to the page that edits it. Everything is read again each time the page
    /// appears, so what an edit page saved shows on return.
    /// </summary>
    public class MyProfilePageModel : ProfileBasePageModel
    {
        readonly IProfileCore _profileCore;
        readonly ICreditCardService _creditCardService;
        UserProfile userProfile;
        string airport, paymentCards;

        public MyProfilePageModel(INavigationService navigationService, IProfileCore profileCore,
                                  ICreditCardService creditCardService) : base(navigationService)
        {
            _profileCore = profileCore;
            _creditCardService = creditCardService;
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // Taken from settings at once, with a fallback text when no airport has been picked.
            Airport = Settings.UserSelectedAirport?.Name ?? Strings.ProfilePage_NotSetMyAirport;
            TaskEx.RunForget(LoadAsync());
        }

        public UserProfile UserProfile
        {
            get => userProfile;
            set
            {
                if (Equals(userProfile, value))
                {
                    return;
                }
                userProfile = value;
                // These properties read UserProfile, so they are raised whenever it changes.
                OnPropertyChanged(nameof(RegistrationNumbers));
                OnPropertyChanged(nameof(EmailNotConfirmed));
                OnPropertyChanged(nameof(PhoneNotConfirmed));
                OnPropertyChanged();
            }
        }

        public string Airport
        {
            get => airport;
            set
            {
                if (airport == value)
                {
                    return;
                }
                airport = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The plates as the profile keeps them, one comma and space between them.
        /// </summary>
        public string RegistrationNumbers => string.Join(", ", (UserProfile?.VehicleRegistrationPlates ?? string.Empty)
            .Split(',').Select(p => p.Trim()).Where(p => p.Length > 0));

        public string PaymentCards
        {
            get => paymentCards;
            set
            {
                if (paymentCards == value)
                {
                    return;
                }
                paymentCards = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The address messages go to is not yet the confirmed one.
        /// </summary>
        public bool EmailNotConfirmed => UserProfile?.NotificationEmail.IsPresent() == true &&
                                         !string.Equals(UserProfile.NotificationEmail, UserProfile.Email, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The number messages go to is not yet the confirmed one.
        /// </summary>
        public bool PhoneNotConfirmed => UserProfile?.NotificationPhoneNumber.IsPresent() == true &&
                                         !string.Equals(UserProfile.NotificationPhoneNumber, UserProfile.PhoneNumber);

        /// <summary>
        /// These four commands pass the loaded profile on; the card and password pages get no
        /// parameters.
        /// </summary>
        public ICommand NavigateToAboutMeCommand => new Command(async () => await NavigateWithProfile(PageName.AboutMePage));
        public ICommand NavigateToVehicleCommand => new Command(async () => await NavigateWithProfile(PageName.VehiclePage));
        public ICommand NavigateToEmailCommand => new Command(async () => await NavigateWithProfile(PageName.EmailPage));
        public ICommand NavigateToPhoneCommand => new Command(async () => await NavigateWithProfile(PageName.PhonePage));
        public ICommand NavigateToCreditCardCommand => new Command(async () => await _navigationService.NavigateAsync(PageName.CreditCardPage));
        public ICommand NavigateToPasswordCommand => new Command(async () => await _navigationService.NavigateAsync(PageName.PasswordPage));

        async Task NavigateWithProfile(string pageName)
        {
            // Without a profile the edit page fetches it itself.
            var parameters = new NavigationParameters();
            if (UserProfile != null)
            {
                parameters.Add(NavParamKey.UserProfile, UserProfile);
            }
            await _navigationService.NavigateAsync(pageName, parameters);
        }

        async Task LoadAsync()
        {
            // Shown for the whole load, which covers both the profile and the cards.
            IsLoading = true;
            try
            {
                // On success any earlier error text is cleared.
                UserProfile = await _profileCore.FetchProfile();
                ErrorMessage = string.Empty;
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(LoadAsync), e, new Dictionary<string, string> { { "Message", $"Something wrong happened while getting the profile {e.Message}" } });
                // A failed fetch keeps a profile that is already shown, and only without one falls
                // back to DeepUserProfile.
                UserProfile = UserProfile ?? _profileCore.DeepUserProfile();
                ErrorMessage = Strings.Error_CouldNotFetchProfileData;
            }

            // Cards are fetched whether or not the profile load succeeded.
            var cards = await _creditCardService.GetCards();
            // A null list shows as empty. Otherwise each card's masked number is joined with a
            // comma and a space, so two cards give "first, second".
            PaymentCards = cards == null ? string.Empty : string.Join(", ", cards.Select(c => new CreditCardViewModel(c).MaskedPanFormatted));
            // Cleared only after both loads have finished.
            IsLoading = false;
        }
    }
}
