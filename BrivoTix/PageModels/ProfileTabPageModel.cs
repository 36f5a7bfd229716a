/*
 * Backs the profile tab by rereading the login state and the deep user profile in Refresh, then
 * raising change notifications for every property the view derives from them. Refresh runs at
 * construction, on every appearance and whenever the profile core raises OnLoggedOut. The badge
 * comes from two settings flags, and the parking and charging commands clear their own flag before
 * they navigate. All page navigation shares one IsBusy guard. Deleting the profile asks first,
 * then calls the web service and logs out through the profile core.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Layouts;
using BrivoTix.Resources;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The profile tab. Logged out it offers the login; logged in it shows who is logged in and
    /// leads to the profile, parkings, charging, web orders and consents, and logs out or deletes
    /// the profile. A finished parking or charging payment marks its row and the tab badge until
    /// the row is opened.
    /// </summary>
    public class ProfileTabPageModel : BaseContentPageModel, IIconChange
    {
        readonly IProfileCore _profileCore;
        readonly IProfileWebService _profileWebService;
        readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// Null while logged out, so FullName, PhoneNumber and Email return null through their
        /// null-conditional reads.
        /// </summary>
        UserProfile profile;
        bool isLoggedIn;
        bool isSelected;

        public ProfileTabPageModel(INavigationService navigationService, IProfileCore profileCore,
                                   IProfileWebService profileWebService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _profileCore = profileCore;
            _profileWebService = profileWebService;
            _pageDialogService = pageDialogService;

            // A logout started anywhere in the app also resets this tab, not only a logout started
            // here.
            _profileCore.OnLoggedOut += (sender, e) => Refresh();
            // A finished payment marks its row while another tab is showing.
            MessagingCenter.Subscribe<NetsPageModel>(this, MessageKey.ProfileTabChangeIcon, sender => RefreshNotifications());
            // Runs before the first appearance so bindings read real values from the start.
            Refresh();
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // Rereads on every appearance so that a profile edited or a login made on another page
            // shows when the tab comes back.
            Refresh();
        }

        #region Public Properties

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
                // CurrentIcon is derived from IsSelected and has no setter, so its change must be
                // raised here.
                RaisePropertyChanged(nameof(CurrentIcon));
            }
        }

        public string CurrentIcon => IsSelected ? "Profile" : "Profile_outline";

        public bool IsLoggedIn
        {
            get => isLoggedIn;
            set
            {
                if (isLoggedIn == value)
                {
                    return;
                }
                isLoggedIn = value;
                // The two notification flags also depend on IsLoggedIn, but Refresh raises them
                // afterwards through RefreshNotifications.
                OnPropertyChanged();
            }
        }

        public string FullName => profile?.FullName;

        public string PhoneNumber => profile?.NotificationPhoneNumber;

        public string Email => profile?.NotificationEmail;

        public bool HasPhoneNumber => PhoneNumber.IsPresent();

        public bool NofifyParkingStatusChanged => IsLoggedIn && Settings.NewParkingStatusProfile;

        public bool NofifyEvStatusChanged => IsLoggedIn && Settings.NewEvStatusProfile;

        /// <summary>
        /// The tab badge: how many rows have news; empty when none.
        /// </summary>
        public string Notify
        {
            get
            {
                // Each flag counts only while logged in. For example, both settings true and
                // logged in gives "2", while logged out gives the empty string even if the
                // settings are still true.
                var count = (NofifyParkingStatusChanged ? 1 : 0) + (NofifyEvStatusChanged ? 1 : 0);
                return count == 0 ? string.Empty : count.ToString();
            }
        }

        public string LastLoggedInAndCookieRefreshed => Settings.LastLoggedIn;

        /// <summary>
        /// The row of the last login time takes room only once there has been a login.
        /// </summary>
        public GridLength AppSettingsRow => LastLoggedInAndCookieRefreshed.IsPresent() ? new GridLength(30) : new GridLength(0);

        /// <summary>
        /// Each read of a command property builds a new Command.
        /// </summary>
        public ICommand LoginCommand => new Command(async () => await Navigate(PageName.LoginPage));
        public ICommand NavigateToAboutTheAppCommand => new Command(async () => await Navigate(PageName.AboutTheAppPage));
        public ICommand GoToAppSettingsCommand => new Command(AppInfo.ShowSettingsUI);
        public ICommand NavigateToMyProfileCommand => new Command(async () => await Navigate(PageName.MyProfilePage));
        public ICommand NavigateToParkingCommand => new Command(async () =>
        {
            // The flag is cleared and raised before navigating, so the badge and row mark are
            // already gone when the user returns.
            Settings.NewParkingStatusProfile = false;
            RefreshNotifications();
            await Navigate(PageName.MyParkingsPage);
        });
        public ICommand NavigateToChargingCommand => new Command(async () =>
        {
            Settings.NewEvStatusProfile = false;
            RefreshNotifications();
            await Navigate(PageName.ChargingStatusPage);
        });
        public ICommand NavigateToWebOrdersCommand => new Command(async () => await Navigate(PageName.WebOrdersPage));
        public ICommand NavigateToMyConsentCommand => new Command(async () => await Navigate(PageName.MyConsentPage));
        public ICommand LogoutCommand => new Command(async () => await _profileCore.LogOut());
        public ICommand DeleteProfile => new Command(async () => await DeleteProfileAsync());

        #endregion Public Properties

        void Refresh()
        {
            IsLoggedIn = _profileCore.IsUserLoggedIn();
            // The profile is only read when logged in. Otherwise it is dropped, so stale details
            // cannot show after a logout.
            profile = IsLoggedIn ? _profileCore.DeepUserProfile() : null;
            OnPropertyChanged(nameof(FullName));
            OnPropertyChanged(nameof(PhoneNumber));
            OnPropertyChanged(nameof(Email));
            OnPropertyChanged(nameof(HasPhoneNumber));
            OnPropertyChanged(nameof(LastLoggedInAndCookieRefreshed));
            OnPropertyChanged(nameof(AppSettingsRow));
            // Refresh ends here so the badge follows a change of login state.
            RefreshNotifications();
        }

        void RefreshNotifications()
        {
            OnPropertyChanged(nameof(NofifyParkingStatusChanged));
            OnPropertyChanged(nameof(NofifyEvStatusChanged));
            OnPropertyChanged(nameof(Notify));
        }

        async Task Navigate(string pageName)
        {
            // A second tap that arrives while a navigation is still awaited is dropped rather than
            // queued.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await _navigationService.NavigateAsync(pageName);
            IsBusy = false;
        }

        /// <summary>
        /// Asks first; a deleted profile also logs the user out.
        /// </summary>
        async Task DeleteProfileAsync()
        {
            var delete = await _pageDialogService.DisplayAlertAsync(
                Strings.ProfilePage_DeleteProfile_Dialog_Title,
                Strings.ProfilePage_DeleteProfile_Dialog_Text,
                Strings.ProfilePage_DeleteProfile_Dialog_Accept,
                Strings.ProfilePage_DeleteProfile_Dialog_GoBack);
            // Declining the dialog returns before IsBusy is set, so nothing changes.
            if (!delete)
            {
                return;
            }

            IsBusy = true;
            try
            {
                await _profileWebService.DeleteProfile();
                // Clears any error left from an earlier failed attempt.
                ErrorMessage = string.Empty;
                // Logout only runs after the server delete succeeded. A failing delete leaves the
                // user logged in with an error shown.
                await _profileCore.LogOut();
            }
            catch (Exception e)
            {
                // Any exception from the delete or the logout lands here, so IsBusy is always
                // reset below.
                this.AppCenterCrashReport(nameof(DeleteProfileAsync), e, new Dictionary<string, string> { { "Message", $"Could not delete the profile: {e.Message}" } });
                ErrorMessage = Strings.Error_General;
            }
            IsBusy = false;
        }
    }
}
