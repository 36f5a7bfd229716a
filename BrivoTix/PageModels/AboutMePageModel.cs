/*
 * Loads the profile's first name, last name and postal code into bindable properties, either from
 * the profile passed in navigation or, when none came, by fetching it through IProfileCore once
 * the page appears. Each edit sets AboutMeHasChanged, which gates saving and makes the back
 * command ask before discarding. SaveAsync checks the postal code and sends the values through
 * IProfileWebService. Only after that succeeds does it copy them into the held profile. Going back
 * hands that held profile to the previous page, so it carries values the API has saved and not
 * values still being edited.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// About me: first name, last name and postal code of the profile, edited and saved together.
    /// The profile comes with the navigation, or is fetched when it does not, and goes back to the
    /// previous page.
    /// </summary>
    public class AboutMePageModel : ProfileBasePageModel
    {
        /// <summary>
        /// The profile handed back to the previous page. It stays null until navigation or a fetch
        /// supplies one, and while it is null SaveAsync does nothing.
        /// </summary>
        UserProfile profile;
        readonly IPageDialogService _pageDialogService;
        readonly IProfileCore _profileCore;
        readonly IProfileWebService _profileWebService;
        string firstName, lastName, postalCode;
        string saveFeedbackText, saveFeedbackIcon;
        bool aboutMeHasChanged;

        public AboutMePageModel(IPageDialogService pageDialogService, INavigationService navigationService,
                                IProfileCore profileCore, IProfileWebService profileWebService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _profileCore = profileCore;
            _profileWebService = profileWebService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // GetValue gives null when the key is missing, which leaves the fetch to
            // PageAppearing.
            var prof = parameters.GetValue<UserProfile>(NavParamKey.UserProfile);
            if (prof != null)
            {
                profile = prof;
                SetProperties(profile);
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            // Checking profile stops a page that was given a profile, or that appears again after
            // a fetch, from fetching once more. A failed fetch leaves profile null, so the next
            // appearance tries again.
            if (profile == null)
            {
                TaskEx.RunForget(FetchProfileAsync());
            }
        }

        public string FirstName
        {
            get => firstName;
            set
            {
                if (firstName == value)
                {
                    return;
                }
                firstName = value;
                // Any real change of the text, even one back to the saved value, marks the page as
                // changed.
                AboutMeHasChanged = true;
                // The spoken label contains the value, so it is refreshed together with it.
                OnPropertyChanged(nameof(AutomationFirstName));
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => lastName;
            set
            {
                if (lastName == value)
                {
                    return;
                }
                lastName = value;
                AboutMeHasChanged = true;
                OnPropertyChanged(nameof(AutomationLastName));
                OnPropertyChanged(nameof(LastName));
            }
        }

        public string PostalCode
        {
            get => postalCode;
            set
            {
                if (postalCode == value)
                {
                    return;
                }
                postalCode = value;
                AboutMeHasChanged = true;
                OnPropertyChanged(nameof(AutomationPostalCode));
                OnPropertyChanged(nameof(PostalCode));
            }
        }

        public string AutomationFirstName => $"{Strings.ProfilePage_AutomationFirstName} {FirstName}";
        public string AutomationLastName => $"{Strings.ProfilePage_AutomationLastName} {LastName}";
        public string AutomationPostalCode => $"{Strings.ProfilePage_AutomationPostalCode} {PostalCode}";

        /// <summary>
        /// Feedback is cleared only when the flag turns from false to true. So the first edit after
        /// a load or a successful save removes the old message, while edits made when the page is
        /// already marked changed leave it in place.
        /// </summary>
        public bool AboutMeHasChanged
        {
            get => aboutMeHasChanged;
            set
            {
                if (aboutMeHasChanged == value)
                {
                    return;
                }
                aboutMeHasChanged = value;
                OnPropertyChanged();
                if (value)
                {
                    SaveFeedbackText = SaveFeedbackIcon = string.Empty;
                }
            }
        }

        public string SaveFeedbackText
        {
            get => saveFeedbackText;
            set
            {
                if (saveFeedbackText == value)
                {
                    return;
                }
                saveFeedbackText = value;
                OnPropertyChanged();
            }
        }

        public string SaveFeedbackIcon
        {
            get => saveFeedbackIcon;
            set
            {
                if (saveFeedbackIcon == value)
                {
                    return;
                }
                saveFeedbackIcon = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigateBackCommand => new Command(async () => await DiscardUnsavedChangesAsync());
        public ICommand SaveProfile => new Command(async () => await SaveAsync());

        async Task FetchProfileAsync()
        {
            try
            {
                IsLoading = true;
                // Per its contract, FetchProfile also stores the profile in IProfileCore, so a
                // later DeepUserProfile can copy it.
                profile = await _profileCore.FetchProfile();
                SetProperties(profile);
                ErrorMessage = string.Empty;
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(FetchProfileAsync), e, new Dictionary<string, string> { { "Message", $"Something wrong happened while getting profile details for About me {e.Message}" } });
                // The failure is reported and the page shows a fetch error; IsLoading is cleared
                // in finally on both paths.
                ErrorMessage = Strings.Error_CouldNotFetchProfileData;
            }
            finally
            {
                IsLoading = false;
            }
        }

        void SetProperties(UserProfile baseProfile)
        {
            FirstName = baseProfile?.FirstName;
            LastName = baseProfile?.LastName;
            PostalCode = baseProfile?.PostalCode;
            // The setters above mark the page as changed; a loaded profile is not a change.
            AboutMeHasChanged = false;
        }

        async Task DiscardUnsavedChangesAsync()
        {
            // DisplayAlertAsync gives true for the accept button, so only cancel keeps the user on
            // the page. With nothing changed, no dialog is shown.
            if (AboutMeHasChanged && !await _pageDialogService.DisplayAlertAsync(
                title: Strings.ProfilePage_NotSavedDialogTitle,
                message: Strings.ProfilePage_NotSavedDialogMessage,
                acceptButton: Strings.ProfilePage_NotSavedDialogOk,
                cancelButton: Strings.ProfilePage_NotSavedDialogCancel))
            {
                return;
            }

            // The held profile is passed back whether or not edits were discarded.
            await _navigationService.GoBackAsync(new NavigationParameters { { NavParamKey.UserProfile, profile } });
        }

        /// <summary>
        /// A postal code, when given, has four digits. The profile passed back is changed only
        /// once the profile API has saved the new values.
        /// </summary>
        async Task SaveAsync()
        {
            // A save without edits, or before any profile is known, is ignored.
            if (!AboutMeHasChanged || profile == null)
            {
                return;
            }

            // The trimmed code is both checked and saved. " 0150 " passes as "0150", while "150"
            // and "01500" fail. An empty or all-space field passes and is saved as empty.
            var code = PostalCode?.Trim() ?? string.Empty;
            if (code.Length > 0 && !Regex.IsMatch(code, @"^[0-9]{4}$"))
            {
                // The edit flag stays true, so correcting the code and saving again goes through.
                SaveFeedbackText = Strings.ProfilePage_InvalidPostalCode;
                SaveFeedbackIcon = "Feil.png";
                return;
            }

            IsBusy = true;
            try
            {
                // The copy from IProfileCore keeps the other stored profile fields in the request.
                // When none is stored, the held profile itself is edited in place before the API
                // call.
                var updatedProfile = _profileCore.DeepUserProfile() ?? profile;
                updatedProfile.FirstName = FirstName?.Trim();
                updatedProfile.LastName = LastName?.Trim();
                updatedProfile.PostalCode = code;

                await _profileWebService.UpdateProfile(updatedProfile);

                // Because profile is updated only after the API call, a failed save leaves the
                // profile passed back as it was, except in the in-place case above.
                profile.FirstName = updatedProfile.FirstName;
                profile.LastName = updatedProfile.LastName;
                profile.PostalCode = updatedProfile.PostalCode;
                AboutMeHasChanged = false;
                SaveFeedbackText = Strings.ProfilePage_SaveSuccess;
                SaveFeedbackIcon = "Bekreftelse.png";
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Error saving about me: {e.Message}" } });
                SaveFeedbackText = Strings.ProfilePage_SaveError;
                SaveFeedbackIcon = "Feil.png";
            }
            // Reached after both the success path and the catch path, since the catch takes every
            // exception.
            IsBusy = false;
        }
    }
}
