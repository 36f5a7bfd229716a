/*
 * Lets the user edit the phone number used for notifications and confirm it with a four-digit SMS
 * code. The profile comes from a navigation parameter in Initialize; if none is passed, it is
 * fetched when the page appears, and SetProperties copies its numbers into the bindable
 * properties. Each accepted edit of NotificationPhoneNumber validates the input, marks the page as
 * changed and updates the feedback text and icon. SaveAsync requests an SMS code when the new
 * number differs from both the stored notification number and PhoneNumber, then saves the number
 * on the server. ConfirmSmsCode joins the four digit fields and, on success, makes the
 * notification number the confirmed PhoneNumber; leaving with unsaved edits asks the user first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class PhonePageModel : BaseContentPageModel
    {
        /// <summary>
        /// Set from the navigation parameter or by FetchProfileAsync. SaveAsync reads its
        /// NotificationPhoneNumber to decide whether an SMS code is needed, and writes the saved
        /// number back into it.
        /// </summary>
        UserProfile profile;
        readonly IPageDialogService _pageDialogService;
        readonly IProfileCore _profileCore;
        readonly IProfileWebService _profileWebService;
        bool phoneNumberIsValid;
        string phoneNumber;
        string saveFeedbackText;
        string saveFeedbackIcon;

        /// <summary>
        /// Digit entry fields for the SMS code. ConfirmSmsCode requires each to hold exactly one
        /// character and concatenates them in order.
        /// </summary>
        string number1 = string.Empty, number2 = string.Empty, number3 = string.Empty, number4 = string.Empty;
        /// <summary>
        /// The last notification number loaded or saved. It is compared with PhoneNumber and
        /// NotificationPhoneNumber to compute PhoneSavedButNotConfirmed.
        /// </summary>
        string _unverifiedPhoneNumber;
        string _notificationPhoneNumber = string.Empty;
        bool _smsCodeError, _phoneHasChanged;

        public PhonePageModel(IPageDialogService pageDialogService, INavigationService navigationService,
                              IProfileCore profileCore, IProfileWebService profileWebService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _profileCore = profileCore;
            _profileWebService = profileWebService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // When no profile is passed, profile stays null and PageAppearing fetches it instead.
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
            if (profile == null)
            {
                // Fire-and-forget; FetchProfileAsync catches its own errors and reports them
                // through ErrorMessage.
                TaskEx.RunForget(FetchProfileAsync());
            }
        }

        public string NumberOne { get => number1; set { if (number1 == value) { return; } number1 = value; OnPropertyChanged(); } }
        public string NumberTwo { get => number2; set { if (number2 == value) { return; } number2 = value; OnPropertyChanged(); } }
        public string NumberThree { get => number3; set { if (number3 == value) { return; } number3 = value; OnPropertyChanged(); } }
        public string NumberFour { get => number4; set { if (number4 == value) { return; } number4 = value; OnPropertyChanged(); } }

        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                if (phoneNumber == value)
                {
                    return;
                }
                phoneNumber = value;
                // PhoneSavedButNotConfirmed and AutomationPhoneNumber are computed from
                // PhoneNumber, so their bindings are notified as well.
                OnPropertyChanged(nameof(PhoneSavedButNotConfirmed));
                OnPropertyChanged(nameof(AutomationPhoneNumber));
                OnPropertyChanged(nameof(PhoneNumber));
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
        /// Label followed by the notification number, with the not-confirmed note appended while
        /// PhoneSavedButNotConfirmed is true.
        /// </summary>
        public string AutomationPhoneNumber => PhoneSavedButNotConfirmed ?
            $"{Strings.ProfilePage_AutomationPhone} {NotificationPhoneNumber}, {Strings.ProfilePage_PhoneNotConfirmed1}" :
            $"{Strings.ProfilePage_AutomationPhone} {NotificationPhoneNumber}";

        string UnverifiedPhoneNumber
        {
            get => _unverifiedPhoneNumber;
            set
            {
                if (_unverifiedPhoneNumber == value)
                {
                    return;
                }
                _unverifiedPhoneNumber = value;
                OnPropertyChanged(nameof(AutomationPhoneNumber));
                OnPropertyChanged();
                RaisePropertyChanged(nameof(PhoneSavedButNotConfirmed));
            }
        }

        public string NotificationPhoneNumber
        {
            get => _notificationPhoneNumber;
            set
            {
                if (_notificationPhoneNumber == value) { return; }
                // Null is ignored, and so is a value that equals the stored one after trimming.
                // For example, stored "12345678" and incoming "12345678 " return here, so a
                // trailing space does not mark the page as changed. A value longer than 20
                // characters is not stored; the notification makes bindings re-read the kept
                // value.
                if (value == null || _notificationPhoneNumber?.Equals(value?.Trim()) == true) return;
                else if (value?.Length > 20) { RaisePropertyChanged(); return; }
                else
                {
                    _notificationPhoneNumber = value;
                    OnPropertyChanged(nameof(AutomationPhoneNumber));
                    OnPropertyChanged(nameof(PhoneSavedButNotConfirmed));
                    // Any accepted edit marks the page dirty. Setting PhoneHasChanged to true also
                    // clears the feedback text and icon.
                    PhoneHasChanged = true;
                    SaveFeedbackText = string.Empty;
                    SaveFeedbackIcon = string.Empty;
                    // Only failure is recorded here. PhoneNumberIsValid is never set to true by
                    // this setter; SaveAsync recomputes it.
                    if (!ValidationMethods.ValidatePhoneNumber(NotificationPhoneNumber))
                    {
                        PhoneNumberIsValid = false;
                        SaveFeedbackIcon = "Feil.png";
                        SaveFeedbackText = Strings.ProfilePage_InvalidPhoneNumber;
                    }
                    RaisePropertyChanged();
                }
            }
        }

        public bool PhoneNumberIsValid
        {
            get => phoneNumberIsValid;
            set
            {
                if (phoneNumberIsValid == value)
                {
                    return;
                }
                phoneNumberIsValid = value;
                OnPropertyChanged();
            }
        }

        public bool SmsCodeError
        {
            get => _smsCodeError;
            set
            {
                if (_smsCodeError == value)
                {
                    return;
                }
                _smsCodeError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when the notification number is valid, equals the last loaded or saved number,
        /// and differs from PhoneNumber. Example: PhoneNumber "11111111" and saved notification
        /// number "22222222" give true until ConfirmSmsCode copies "22222222" into PhoneNumber.
        /// </summary>
        public bool PhoneSavedButNotConfirmed
        {
            get => ValidationMethods.ValidatePhoneNumber(NotificationPhoneNumber) &&
                          !string.Equals(PhoneNumber, UnverifiedPhoneNumber) &&
                          string.Equals(UnverifiedPhoneNumber, NotificationPhoneNumber);
            // Stores nothing; it only raises notifications when the given value differs from the
            // computed one.
            set
            {
                if (PhoneSavedButNotConfirmed == value)
                {
                    return;
                }

                RaisePropertyChanged(nameof(AutomationPhoneNumber));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Dirty flag. It is reset by SetProperties and by a successful save.
        /// </summary>
        public bool PhoneHasChanged
        {
            get => _phoneHasChanged;
            set
            {
                if (_phoneHasChanged == value)
                {
                    return;
                }

                _phoneHasChanged = value;
                OnPropertyChanged();
                if (value)
                {
                    SaveFeedbackText = string.Empty;
                    SaveFeedbackIcon = string.Empty;
                }
            }
        }

        /// <summary>
        /// Each read of these properties builds a new Command.
        /// </summary>
        public ICommand NavigateBackCommand => new Command(async () => await DiscardUnsavedChangesAsync());
        public ICommand SaveProfile => new Command(async () => await SaveAsync());
        public ICommand ResendCodeCommand => new Command(async () => await ResendCode());
        public ICommand ConfirmCodeCommand => new Command(async () => await ConfirmSmsCode());

        async Task FetchProfileAsync()
        {
            try
            {
                // Replaces the profile and resets the bindable values; ErrorMessage is cleared
                // only on success.
                profile = await _profileCore.FetchProfile();
                SetProperties(profile);
                ErrorMessage = string.Empty;
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(FetchProfileAsync), e, new Dictionary<string, string> { { "Message", $"Something wrong happened while getting profile details for About me {e.Message}" } });
                ErrorMessage = Strings.Error_CouldNotFetchProfileData;
            }
        }

        /// <summary>
        /// The NotificationPhoneNumber setter sets PhoneHasChanged to true, so the reset to false
        /// must come last. A null notification number is ignored by that setter, so the previous
        /// value stays.
        /// </summary>
        void SetProperties(UserProfile baseProfile)
        {
            PhoneNumber = baseProfile.PhoneNumber;
            NotificationPhoneNumber = baseProfile.NotificationPhoneNumber;
            UnverifiedPhoneNumber = baseProfile.NotificationPhoneNumber;
            PhoneHasChanged = false;
        }

        UserProfile GetUpdatedProfile()
        {
            // Starts from the profile returned by _profileCore.DeepUserProfile and overwrites only
            // the two phone fields with the page's values.
            var tempProfile = _profileCore.DeepUserProfile();
            tempProfile.PhoneNumber = PhoneNumber;
            tempProfile.NotificationPhoneNumber = NotificationPhoneNumber;
            return tempProfile;
        }

        async Task DiscardUnsavedChangesAsync()
        {
            if (!PhoneHasChanged)
            {
                await _navigationService.GoBackAsync(new NavigationParameters { { NavParamKey.UserProfile, profile } });
                return;
            }
            // PhoneHasChanged is always true at this point. decision is true only when the user
            // picks the accept button.
            var decision = PhoneHasChanged && await _pageDialogService.DisplayAlertAsync(
                title: Strings.ProfilePage_NotSavedDialogTitle,
                message: Strings.ProfilePage_NotSavedDialogMessage,
                acceptButton: Strings.ProfilePage_NotSavedDialogOk,
                cancelButton: Strings.ProfilePage_NotSavedDialogCancel
            );

            if (decision)
            {
                // Reloads the page values from the profile core before going back. Cancelling the
                // dialog keeps the user on the page.
                SetProperties(_profileCore.DeepUserProfile());
                await _navigationService.GoBackAsync(new NavigationParameters { { NavParamKey.UserProfile, profile } });
            }
        }

        async Task SaveAsync()
        {
            // Validity is recomputed here because edits only ever set it to false.
            PhoneNumberIsValid = ValidationMethods.ValidatePhoneNumber(NotificationPhoneNumber);
            if (!PhoneNumberIsValid)
            {
                return;
            }

            IsBusy = true;
            try
            {
                SaveFeedbackText = SaveFeedbackIcon = string.Empty;

                UserProfile updatedProfile = GetUpdatedProfile();
                // Example: stored notification "22222222", new "33333333", PhoneNumber "11111111"
                // sends a code. If the new number equals PhoneNumber, no code is sent.
                var phoneNumberHasChanged = !string.Equals(profile.NotificationPhoneNumber, updatedProfile.NotificationPhoneNumber) &&
                                            !string.Equals(updatedProfile.NotificationPhoneNumber, updatedProfile.PhoneNumber);

                if (phoneNumberHasChanged)
                {
                    // The SMS request comes before UpdatePhoneNumber. If it throws, the update is
                    // skipped and the catch blocks set error feedback.
                    await SendSmsCode();
                }
                await _profileWebService.UpdatePhoneNumber(updatedProfile.NotificationPhoneNumber);

                if (phoneNumberHasChanged)
                {
                    SaveFeedbackText = Strings.ProfilePage_SaveSuccessPhoneNumber;
                }
                else
                {
                    SaveFeedbackText = Strings.ProfilePage_SaveSuccess;
                }

                PhoneHasChanged = false;
                SaveFeedbackIcon = "Bekreftelse.png";
                // Records the saved number as unverified and in the profile. This makes
                // PhoneSavedButNotConfirmed true whenever it differs from PhoneNumber.
                UnverifiedPhoneNumber = profile.NotificationPhoneNumber = updatedProfile.NotificationPhoneNumber;
            }
            catch (UnauthorizedException e)
            {
                // An UnauthorizedException is shown to the user as the number already being in
                // use.
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Got exception {e.Message} while requesting phone number change" } });
                SaveFeedbackText = Strings.ProfilePage_PhoneAlreadyInUse;
                SaveFeedbackIcon = "Feil.png";
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(SaveAsync), e, new Dictionary<string, string> { { "Message", $"Error saving phone: {e.Message}" } });
                SaveFeedbackText = Strings.ProfilePage_SaveError;
                SaveFeedbackIcon = "Feil.png";
            }
            // Reached after success and after either catch, so the busy state is always cleared.
            IsBusy = false;
        }

        async Task ResendCode()
        {
            try
            {
                await SendSmsCode();
            }
            catch (UnauthorizedException e)
            {
                this.AppCenterCrashReport(nameof(ResendCode), e, new Dictionary<string, string> { { "Message", $"Got exception {e.Message} while requesting phone number change" } });
                SaveFeedbackText = Strings.ProfilePage_PhoneAlreadyInUse;
                SaveFeedbackIcon = "Feil.png";
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(SendSmsCode), e, new Dictionary<string, string> { { "Message", $"Error resending code: {e.Message}" } });
                SaveFeedbackText = Strings.ProfilePage_SaveError;
                SaveFeedbackIcon = "Feil.png";
            }
        }

        async Task SendSmsCode()

        {

            // Sends the current NotificationPhoneNumber. Exceptions propagate to the caller's
            // catch blocks, and the success feedback is set only if the request returns.
            await _profileWebService.RequestPhoneNumberChange(NotificationPhoneNumber);
            SaveFeedbackText = Strings.ProfilePage_SaveSuccessPhoneNumber;
            SaveFeedbackIcon = "Bekreftelse.png";

        }

        public async Task ConfirmSmsCode()
        {
            // Each field must hold exactly one character; an empty field sets SmsCodeError and
            // stops before the server call.
            if (number1.Length != 1 || number2.Length != 1 || number3.Length != 1 || number4.Length != 1)
            {
                SmsCodeError = true;
                return;
            }
            SmsCodeError = false;
            // lock screen
            IsLockingScreen = true;
            // Fields "1", "2", "3", "4" are sent as the code "1234".
            if (await _profileWebService.ConfirmSmsCode(number1 + number2 + number3 + number4))
            {
                // On success the notification number becomes PhoneNumber, which turns
                // PhoneSavedButNotConfirmed false. The digit fields are cleared whether or not the
                // code matched.
                PhoneNumber = NotificationPhoneNumber;
                SaveFeedbackText = Strings.ProfilePage_SaveSuccess;
                SaveFeedbackIcon = "Bekreftelse.png";
            }
            else
            {
                SmsCodeError = true;
            }
            // clear the fields
            NumberOne = NumberTwo = NumberThree = NumberFour = string.Empty;
            //unlock screen
            IsLockingScreen = false;

        }
    }
}
