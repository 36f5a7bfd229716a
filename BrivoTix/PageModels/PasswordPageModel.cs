/*
 * Backs the change-password form. Each field setter clears its own error and calls
 * PasswordChanged, which clears the feedback line and refreshes the save-button state and the
 * current password's accessible name. SaveAsync checks the local rules, calls the profile service,
 * and turns its outcome into field errors plus the feedback text and icon. Going back asks for
 * confirmation whenever any field holds text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Resources;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Changes the password: the current one, and the new one typed twice. A new password has at
    /// least eight characters, differs from the current one and matches its repetition before it
    /// is sent; the identity server checks the current one.
    /// </summary>
    public class PasswordPageModel : BaseContentPageModel
    {
        /// <summary>
        /// SaveAsync compares against this: 7 characters fail and 8 pass.
        /// </summary>
        public const int MinimumPasswordLength = 8;

        readonly IPageDialogService _pageDialogService;
        readonly IProfileWebService _profileWebService;
        /// <summary>
        /// Fields start as empty strings, so a form nobody has typed in still holds string values.
        /// </summary>
        string currentPassword = string.Empty, newPassword = string.Empty, newPasswordConfirmed = string.Empty;
        string currentPasswordErrorMessage, saveFeedbackText, saveFeedbackIcon;
        /// <summary>
        /// One flag per field lets the view mark only the field in question.
        /// </summary>
        bool currentPasswordError, newPasswordError, repeatPasswordError;

        public PasswordPageModel(IPageDialogService pageDialogService, INavigationService navigationService,
                                 IProfileWebService profileWebService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _profileWebService = profileWebService;
        }

        public string CurrentPassword
        {
            get => currentPassword;
            set
            {
                if (currentPassword == value)
                {
                    return;
                }
                currentPassword = value;
                // Typing in the current password clears the error the server reported for it.
                CurrentPasswordError = false;
                CurrentPasswordErrorMessage = string.Empty;
                PasswordChanged();
            }
        }

        public string NewPassword
        {
            get => newPassword;
            set
            {
                if (newPassword == value)
                {
                    return;
                }
                newPassword = value;
                // Only this field's flag is cleared here; PasswordChanged then clears the feedback
                // text.
                NewPasswordError = false;
                PasswordChanged();
            }
        }

        public string NewPasswordConfirmed
        {
            get => newPasswordConfirmed;
            set
            {
                if (newPasswordConfirmed == value)
                {
                    return;
                }
                newPasswordConfirmed = value;
                RepeatPasswordError = false;
                PasswordChanged();
            }
        }

        /// <summary>
        /// The save button is enabled once all three fields are filled in.
        /// </summary>
        public bool PasswordHasChanged => CurrentPassword.IsPresent() && NewPassword.IsPresent() && NewPasswordConfirmed.IsPresent();

        public bool CurrentPasswordError
        {
            get => currentPasswordError;
            set
            {
                if (currentPasswordError == value)
                {
                    return;
                }
                currentPasswordError = value;
                OnPropertyChanged();
            }
        }

        public bool NewPasswordError
        {
            get => newPasswordError;
            set
            {
                if (newPasswordError == value)
                {
                    return;
                }
                newPasswordError = value;
                OnPropertyChanged();
            }
        }

        public bool RepeatPasswordError
        {
            get => repeatPasswordError;
            set
            {
                if (repeatPasswordError == value)
                {
                    return;
                }
                repeatPasswordError = value;
                OnPropertyChanged();
            }
        }

        public string CurrentPasswordErrorMessage
        {
            get => currentPasswordErrorMessage;
            set
            {
                if (currentPasswordErrorMessage == value)
                {
                    return;
                }
                currentPasswordErrorMessage = value;
                OnPropertyChanged();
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

        /// <summary>
        /// With an error, the screen reader hears the field name followed by the message.
        /// </summary>
        public string AutomationCurrentPassword => CurrentPasswordError ?
            $"{Strings.ProfilePage_CurrentPassword}, {CurrentPasswordErrorMessage}" : Strings.ProfilePage_CurrentPassword;
        public string AutomationNewPassword => Strings.ProfilePage_NewPassword;
        public string AutomationNewPasswordConfirmed => Strings.ProfilePage_NewPasswordConfirm;

        public ICommand NavigateBackCommand => new Command(async () => await DiscardUnsavedChangesAsync());
        public ICommand SavePassword => new Command(async () => await SaveAsync());

        void PasswordChanged()
        {
            // Any edit hides the last success or error message.
            SaveFeedbackText = SaveFeedbackIcon = string.Empty;
            OnPropertyChanged(nameof(PasswordHasChanged));
            // This accessible name depends on the current password's error flag, which an edit may
            // just have cleared.
            OnPropertyChanged(nameof(AutomationCurrentPassword));
        }

        async Task DiscardUnsavedChangesAsync()
        {
            // An untouched form goes back without asking.
            var hasInput = CurrentPassword.IsPresent() || NewPassword.IsPresent() || NewPasswordConfirmed.IsPresent();
            if (hasInput && !await _pageDialogService.DisplayAlertAsync(
                title: Strings.ProfilePage_NotSavedDialogTitle,
                message: Strings.ProfilePage_NotSavedDialogMessage,
                acceptButton: Strings.ProfilePage_NotSavedDialogOk,
                cancelButton: Strings.ProfilePage_NotSavedDialogCancel))
            {
                // Cancelling the dialog keeps the user on the page with their input.
                return;
            }

            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// The rules are checked in order and the first broken one is reported; nothing is sent
        /// until all hold.
        /// </summary>
        public async Task SaveAsync()
        {
            // Does nothing until all three fields hold text.
            if (!PasswordHasChanged)
            {
                return;
            }

            // Example: a new password of 7 characters stops here with the invalid message.
            if (NewPassword.Length < MinimumPasswordLength)
            {
                NewPasswordError = true;
                ShowError(Strings.ProfilePage_NewPassword_Invalid);
                return;
            }

            // This is ordinal equality, so a new password that differs only in letter case passes
            // this check.
            if (NewPassword == CurrentPassword)
            {
                NewPasswordError = true;
                ShowError(Strings.ProfilePage_NewPassword_SameAsOld);
                return;
            }

            // Checked last, so a short or unchanged password is reported before a mismatch.
            if (NewPassword != NewPasswordConfirmed)
            {
                RepeatPasswordError = true;
                ShowError(Strings.ProfilePage_NewPassword_DifferentPasswords);
                return;
            }

            // IsBusy covers only the server call and the handling of its outcome.
            IsBusy = true;
            try
            {
                // A normal return is treated as success.
                await _profileWebService.ChangePassword(CurrentPassword, NewPassword);
                // The fields are emptied so the password does not stay on screen.
                currentPassword = newPassword = newPasswordConfirmed = string.Empty;
                // The backing fields were set directly, skipping the setters, so PasswordChanged
                // cannot clear the success text set just below. The view is therefore told of each
                // change by hand.
                OnPropertyChanged(nameof(CurrentPassword));
                OnPropertyChanged(nameof(NewPassword));
                OnPropertyChanged(nameof(NewPasswordConfirmed));
                OnPropertyChanged(nameof(PasswordHasChanged));
                // Set after the fields are emptied, so the success text and icon stay visible.
                SaveFeedbackText = Strings.ProfilePage_NewPassword_Updated;
                SaveFeedbackIcon = "Bekreftelse.png";
            }
            catch (UnauthorizedException e)
            {
                // An unauthorized reply means the current password was rejected, so the error is
                // shown on that field.
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Got exception {e.Message} while changing password" } });
                CurrentPasswordError = true;
                CurrentPasswordErrorMessage = Strings.ProfilePage_NewPassword_IncorrectCurrentPassword;
                // The error-flag setter does not raise this name, so it is refreshed here.
                OnPropertyChanged(nameof(AutomationCurrentPassword));
            }
            catch (HttpRequestException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                // The identity server has its own rules for a new password.
                NewPasswordError = true;
                // Marks the new password field with the server's rejection message.
                ShowError(Strings.ProfilePage_NewPassword_ServerValidation_Invalid);
            }
            catch (Exception e)
            {
                // Any other failure is logged and shown as a general save error, with no field
                // marked.
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Error changing password: {e.Message}" } });
                ShowError(Strings.ProfilePage_SaveError);
            }
            // Reached after success and after each caught failure.
            IsBusy = false;
        }

        /// <summary>
        /// Every error pairs its text with the error icon and replaces any earlier feedback.
        /// </summary>
        void ShowError(string text)
        {
            SaveFeedbackText = text;
            SaveFeedbackIcon = "Feil.png";
        }
    }
}
