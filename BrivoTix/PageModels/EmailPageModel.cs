/*
 * Edits the profile's notification e-mail address. The profile arrives through navigation
 * parameters or, if none came, is fetched when the page appears. SetProperties then copies its
 * address into the field and resets the change and feedback state. Each edit validates the address
 * again and marks it changed. SaveAsync sends the trimmed address through the profile web service
 * and updates the local profile. Leaving with unsaved changes asks first, and the back command
 * returns the profile to the previous page as a navigation parameter.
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
    /// The e-mail address messages go to. A new address stays unconfirmed (differs from the
    /// profile's confirmed Email) until the user follows the link the profile API sends to it; the
    /// link can be sent again.
    /// </summary>
    public class EmailPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Null until a profile is received or fetched; while it is null, SaveAsync does nothing
        /// and EmailNotConfirmed stays false.
        /// </summary>
        UserProfile profile;
        readonly IPageDialogService _pageDialogService;
        readonly IProfileCore _profileCore;
        readonly IProfileWebService _profileWebService;
        string notificationEmail = string.Empty;
        string feedbackText, feedbackIcon;
        /// <summary>
        /// Starts as valid, so an untouched empty field shows no error.
        /// </summary>
        bool emailHasChanged, emailIsValid = true;

        public EmailPageModel(IPageDialogService pageDialogService, INavigationService navigationService,
                              IProfileCore profileCore, IProfileWebService profileWebService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _profileCore = profileCore;
            _profileWebService = profileWebService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Only a non-null profile is taken; otherwise PageAppearing fetches one.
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
            // Fetched only when Initialize got no profile; later appearances reuse the one already
            // set.
            if (profile == null)
            {
                TaskEx.RunForget(FetchProfileAsync());
            }
        }

        public string NotificationEmail
        {
            get => notificationEmail;
            set
            {
                // Setting the identical text raises nothing; any other change, even back to the
                // saved address, marks the field as changed.
                if (notificationEmail == value)
                {
                    return;
                }
                notificationEmail = value;
                EmailHasChanged = true;
                // A wrong address is shown at once; it becomes valid again as soon as it is
                // mended.
                EmailIsValid = IsValidEmail(value);
                FeedbackText = EmailIsValid ? string.Empty : Strings.ProfilePage_InvalidEmail;
                FeedbackIcon = EmailIsValid ? string.Empty : "Feil.png";
                // EmailNotConfirmed and the spoken text both compare against the field, so they
                // are raised on every keystroke.
                OnPropertyChanged(nameof(EmailNotConfirmed));
                OnPropertyChanged(nameof(AutomationEmail));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while the saved address differs from the confirmed one and the field still shows
        /// the saved address.
        /// </summary>
        public bool EmailNotConfirmed => profile != null &&
                                         !string.IsNullOrEmpty(profile.NotificationEmail) &&
                                         !string.Equals(profile.NotificationEmail, profile.Email, StringComparison.OrdinalIgnoreCase) &&
                                         string.Equals(profile.NotificationEmail, NotificationEmail);

        /// <summary>
        /// The extra phrase is spoken only while the saved address is still waiting for
        /// confirmation.
        /// </summary>
        public string AutomationEmail => EmailNotConfirmed ?
            $"{Strings.ProfilePage_AutomationEmail} {NotificationEmail}, {Strings.ProfilePage_EmailNotConfirmed1}" :
            $"{Strings.ProfilePage_AutomationEmail} {NotificationEmail}";

        public bool EmailIsValid
        {
            get => emailIsValid;
            set
            {
                if (emailIsValid == value)
                {
                    return;
                }
                emailIsValid = value;
                OnPropertyChanged();
            }
        }

        public bool EmailHasChanged
        {
            get => emailHasChanged;
            set
            {
                if (emailHasChanged == value)
                {
                    return;
                }
                emailHasChanged = value;
                OnPropertyChanged();
            }
        }

        public string FeedbackText
        {
            get => feedbackText;
            set
            {
                if (feedbackText == value)
                {
                    return;
                }
                feedbackText = value;
                OnPropertyChanged();
            }
        }

        public string FeedbackIcon
        {
            get => feedbackIcon;
            set
            {
                if (feedbackIcon == value)
                {
                    return;
                }
                feedbackIcon = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigateBackCommand => new Command(async () => await DiscardUnsavedChangesAsync());
        public ICommand SaveProfileCommand => new Command(async () => await SaveAsync());
        public ICommand ResendEmailCommand => new Command(async () => await ResendEmailAsync());

        static bool IsValidEmail(string email) => email.IsPresent() && Regex.Match(email.Trim(), @"^[\w\.+-]+@[\w-\.]+\.[a-z]{2,}$").Success;

        async Task FetchProfileAsync()
        {
            try
            {
                // The profile is stored before SetProperties runs, so that EmailNotConfirmed can
                // compare against it.
                profile = await _profileCore.FetchProfile();
                SetProperties(profile);
                ErrorMessage = string.Empty;
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(FetchProfileAsync), e, new Dictionary<string, string> { { "Message", $"Something wrong happened while getting profile details for e-mail {e.Message}" } });
                ErrorMessage = Strings.Error_CouldNotFetchProfileData;
            }
        }

        void SetProperties(UserProfile baseProfile)
        {
            // Assigning through the property runs validation and marks the field as changed, so
            // the following lines clear the change flag and the feedback again.
            NotificationEmail = baseProfile?.NotificationEmail ?? string.Empty;
            EmailHasChanged = false;
            FeedbackText = FeedbackIcon = string.Empty;
            OnPropertyChanged(nameof(EmailNotConfirmed));
        }

        async Task DiscardUnsavedChangesAsync()
        {
            // The dialog appears only when there are unsaved edits. Choosing cancel keeps the user
            // on the page, and choosing OK leaves without saving.
            if (EmailHasChanged && !await _pageDialogService.DisplayAlertAsync(
                title: Strings.ProfilePage_NotSavedDialogTitle,
                message: Strings.ProfilePage_NotSavedDialogMessage,
                acceptButton: Strings.ProfilePage_NotSavedDialogOk,
                cancelButton: Strings.ProfilePage_NotSavedDialogCancel))
            {
                return;
            }

            // The profile is returned even when nothing was saved, holding whatever address the
            // last successful save wrote into it.
            await _navigationService.GoBackAsync(new NavigationParameters { { NavParamKey.UserProfile, profile } });
        }

        async Task SaveAsync()
        {
            // Does nothing when there is no edit or the profile has not loaded yet.
            if (!EmailHasChanged || profile == null)
            {
                return;
            }

            // Checked again so that a save never sends an address the pattern rejects; the failure
            // shows the same text and icon as while typing.
            EmailIsValid = IsValidEmail(NotificationEmail);
            if (!EmailIsValid)
            {
                FeedbackText = Strings.ProfilePage_InvalidEmail;
                FeedbackIcon = "Feil.png";
                return;
            }

            IsBusy = true;
            try
            {
                // The field may hold surrounding spaces; only the trimmed address is sent and
                // stored.
                var email = NotificationEmail.Trim();
                await _profileWebService.UpdateNotificationEmail(email);
                // The local profile is changed only after the web call returns without throwing.
                profile.NotificationEmail = email;
                EmailHasChanged = false;
                // A new address waits for its confirmation; the confirmed one is simply saved.
                FeedbackText = EmailNotConfirmed ? Strings.ProfilePage_SaveSuccessEmail : Strings.ProfilePage_SaveSuccess;
                FeedbackIcon = "Bekreftelse.png";
                // Raised after the profile changed, because both properties read
                // profile.NotificationEmail. If trimming removed spaces, the field no longer
                // equals the saved address, so EmailNotConfirmed is false.
                OnPropertyChanged(nameof(EmailNotConfirmed));
                OnPropertyChanged(nameof(AutomationEmail));
            }
            catch (UnauthorizedException e)
            {
                // An UnauthorizedException from this call is shown to the user as the address
                // already being in use.
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Got exception {e.Message} while changing e-mail" } });
                FeedbackText = Strings.ProfilePage_EmailAlreadyInUse;
                FeedbackIcon = "Feil.png";
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Error saving e-mail: {e.Message}" } });
                FeedbackText = Strings.ProfilePage_SaveError;
                FeedbackIcon = "Feil.png";
            }
            // Reached after a success or after either handled failure, so the busy flag is cleared
            // in each case.
            IsBusy = false;
        }

        async Task ResendEmailAsync()
        {
            try
            {
                // Only the feedback changes; the field and the change flag keep their values.
                await _profileWebService.ResendEmailConfirmation();
                FeedbackText = Strings.ProfilePage_SaveSuccessEmail;
                FeedbackIcon = "Bekreftelse.png";
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(ResendEmailAsync), e, new Dictionary<string, string> { { "Message", $"Error resending the e-mail confirmation: {e.Message}" } });
                FeedbackText = Strings.ProfilePage_SaveError;
                FeedbackIcon = "Feil.png";
            }
        }
    }
}
