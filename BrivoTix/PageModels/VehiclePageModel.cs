using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services.Models;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Vehicle page model.
    /// </summary>
    public class VehiclePageModel : ProfileBasePageModel
    {
        private readonly IProfileWebService _profileWebService;
        private readonly IProfileCore _profileCore;
        private UserProfile userProfile;
        private ObservableCollection<VehicleViewModel> vehicles;
        private string newRegNr = string.Empty;
        private bool isBusySaving;
        private string saveFeedbackText;
        private string saveFeedbackIcon;

        /// <summary>
        /// Initializes a new instance of the <see cref="VehiclePageModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="profileCore">Profile core.</param>
        /// <param name="profileWebService">Profile web service.</param>
        public VehiclePageModel(INavigationService navigationService, IProfileCore profileCore, IProfileWebService profileWebService) : base(navigationService)
        {
            _profileCore = profileCore;
            _profileWebService = profileWebService;
        }

        /// <summary>
        /// Initialize page properties from navigation parameters.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // When no profile arrives with the navigation, userProfile stays null and
            // PageAppearing fetches it instead.
            var profile = parameters.GetValue<UserProfile>(NavParamKey.UserProfile);

            if (profile != null)
            {
                userProfile = profile;

                SetUpVehicles();
            }
        }

        /// <summary>
        /// Determines what to do when the page appears.
        /// </summary>
        /// <param name="pageName">PageName.</param>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);

            // The fetch runs each time the page appears until a profile is set, so a failed fetch
            // is retried on the next appearance.
            if (userProfile == null)
            {
                // Fire-and-forget: failures are handled inside SetupProfile, which sets
                // ErrorMessage rather than throwing.
                TaskEx.RunForget(SetupProfile(), null, false);
            }
        }

        /// <summary>
        /// Gets the count of vehicles in the registered vehicles list.
        /// </summary>
        /// <value>The vehicles count.</value>
        public string VehiclesCount => Strings.Vehicle_RegistrationPlateListCount + Vehicles?.Count();

        /// <summary>
        /// Gets or sets the vehicle list.
        /// </summary>
        /// <value>The vehicles.</value>
        public ObservableCollection<VehicleViewModel> Vehicles
        {
            get => vehicles;
            set
            {
                // Equals compares references here, so a fresh collection with the same plates
                // still raises change notifications.
                if (Equals(Vehicles, value))
                {
                    return;
                }

                vehicles = value;
                // VehiclesCount is derived from Vehicles and is recomputed only through this
                // notification; the collection is replaced rather than mutated, so no item events
                // are relied on.
                OnPropertyChanged(nameof(VehiclesCount));
                OnPropertyChanged(nameof(Vehicles));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value of the new registration number is not empty.
        /// </summary>
        /// <value><c>true</c> if has new reg number; otherwise, <c>false</c>.</value>
        public bool HasNewRegNr => !string.IsNullOrWhiteSpace(NewRegNr);

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="VehiclePageModel"/> is currently busy saving.
        /// </summary>
        /// <value><c>true</c> if is busy saving; otherwise, <c>false</c>.</value>
        public bool IsBusySaving
        {
            get => isBusySaving;
            set
            {
                if (isBusySaving == value)
                {
                    return;
                }

                isBusySaving = value;
                OnPropertyChanged(nameof(IsBusySaving));
            }
        }

        /// <summary>
        /// Gets or sets the save feedback text.
        /// </summary>
        /// <value>The save feedback text.</value>
        public string SaveFeedbackText
        {
            get => saveFeedbackText;
            set
            {
                if (string.Equals(saveFeedbackText, value))
                {
                    return;
                }

                saveFeedbackText = value;
                OnPropertyChanged(nameof(SaveFeedbackText));
            }
        }

        /// <summary>
        /// Gets or sets the save feedback icon.
        /// </summary>
        /// <value>The save feedback icon.</value>
        public string SaveFeedbackIcon
        {
            get => saveFeedbackIcon;
            set
            {
                if (string.Equals(saveFeedbackIcon, value))
                {
                    return;
                }

                saveFeedbackIcon = value;
                OnPropertyChanged(nameof(SaveFeedbackIcon));
            }
        }

        /// <summary>
        /// Gets the vehicle automation name.
        /// </summary>
        /// <value>The vehicle automation name.</value>
        public string VehicleAutomationName => Strings.Vehicle_AddRegistrationNumber + " " + NewRegNr;

        /// <summary>
        /// Gets or sets the car reg number.
        /// </summary>
        /// <value>The car reg number.</value>
        public string NewRegNr
        {
            get => newRegNr;
            set
            {
                if (string.Equals(newRegNr, value))
                {
                    return;
                }

                // Input over 10 characters is rejected, and the old value is re-announced so the
                // bound entry snaps back to it.
                if (value?.Length > 10)
                {
                    RaisePropertyChanged(nameof(this.NewRegNr));
                    return;
                }

                // A null value reaches this line only when the stored value is not already null;
                // ToUpper on null would throw here.
                newRegNr = value.ToUpper();

                // HasNewRegNr and VehicleAutomationName derive from NewRegNr and must be notified
                // alongside it.
                OnPropertyChanged(nameof(HasNewRegNr));
                OnPropertyChanged(nameof(VehicleAutomationName));
                RaisePropertyChanged(nameof(this.NewRegNr));
            }
        }

        /// <summary>
        /// Gets the add vehicle command.
        /// </summary>
        /// <value>The add vehicle command.</value>
        public ICommand AddVehicle => new Command(async () => await AddVehicleToList());

        /// <summary>
        /// Gets the remove vehicle command.
        /// </summary>
        /// <value>The remove vehicle command.</value>
        public ICommand RemoveVehicle => new Command<string>(async (regNr) => await RemoveVehicleFromList(regNr));

        /// <summary>
        /// Gets the navigate back command.
        /// </summary>
        /// <value>The navigate back command.</value>
        public ICommand NavigateBackCommand => new Command(async () => await NavigateBack());

        private async Task NavigateBack()
        {
            // The possibly updated profile is passed back so the previous page sees the new plate
            // list.
            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { NavParamKey.UserProfile, userProfile }
            });
        }

        /// <summary>
        /// Replaces the whole profile with the fetched one; on failure userProfile keeps its
        /// earlier value.
        /// </summary>
        private async Task SetupProfile()
        {
            try
            {
                IsLoading = true;

                userProfile = await _profileCore.FetchProfile();

                SetUpVehicles();

                ErrorMessage = string.Empty;
            }
            catch (Exception)
            {
                ErrorMessage = Strings.Error_CouldNotFetchProfileData;
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void SetUpVehicles()
        {
            var vehicles = new ObservableCollection<VehicleViewModel>();

            if (userProfile?.VehicleRegistrationPlates != null)
            {
                // Stored format is comma-separated, e.g. "AB123, CD456" gives "AB123" and
                // "CD456"; items are trimmed, and empty entries are skipped.
                foreach (var vehicle in userProfile.VehicleRegistrationPlates.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList())
                {
                    vehicles.Add(new VehicleViewModel(vehicle));
                }
            }

            Vehicles = vehicles;
        }

        private async Task AddVehicleToList()
        {
            if (string.IsNullOrWhiteSpace(NewRegNr) || userProfile == null || Vehicles == null)
            {
                return;
            }

            IsBusySaving = true;

            // Changes are made on a copy so Vehicles stays untouched if the save fails.
            var tempVehicles = Vehicles.ToList();

            tempVehicles.Add(new VehicleViewModel(NewRegNr.Trim()));

            // Duplicates are not checked; the same plate can be added twice.
            var saveSuccessful = await UpdateVehicles(tempVehicles);

            if (!saveSuccessful)
            {
                IsBusySaving = false;
                ErrorMessage = Strings.ProfilePage_SaveError;
                return;
            }

            // The input is cleared only after a successful save, so the user can retry without
            // retyping.
            NewRegNr = string.Empty;

            Vehicles = new ObservableCollection<VehicleViewModel>(tempVehicles);

            IsBusySaving = false;
        }

        private async Task RemoveVehicleFromList(string regNr)
        {
            if (string.IsNullOrWhiteSpace(regNr))
            {
                return;
            }

            var tempVehicles = Vehicles.ToList();
            // Matching is exact and case-sensitive against the command parameter; with duplicates
            // only the first match is removed.
            var vehicleToRemove = tempVehicles.FirstOrDefault(v => v.VehicleNumber.Equals(regNr));

            // Marks the row as in progress while the save is pending; it is reset on both
            // outcomes.
            vehicleToRemove.VehicleRemoving = true;

            tempVehicles.Remove(vehicleToRemove);

            var saveSuccessful = await UpdateVehicles(tempVehicles);

            if (!saveSuccessful)
            {
                vehicleToRemove.VehicleRemoving = false;
                ErrorMessage = Strings.ProfilePage_SaveError;
                return;
            }

            Vehicles = new ObservableCollection<VehicleViewModel>(tempVehicles);

            vehicleToRemove.VehicleRemoving = false;
        }

        /// <summary>
        /// Serializes the list and writes it onto userProfile before the web call; the previous
        /// plates are restored if the call fails.
        /// </summary>
        private async Task<bool> UpdateVehicles(List<VehicleViewModel> vehicles)
        {
            // Clears feedback from any previous attempt; success leaves it empty.
            SaveFeedbackText = SaveFeedbackIcon = string.Empty;

            var vehicleString = string.Empty;

            for (var i = 0; i < vehicles.Count(); i++)
            {
                // Joins with ", ", e.g. ["AB1","CD2"] becomes "AB1, CD2"; an empty list gives an
                // empty string.
                vehicleString += i == 0 ? vehicles[i].VehicleNumber : ", " + vehicles[i].VehicleNumber;
            }

            var previousPlates = userProfile.VehicleRegistrationPlates;
            userProfile.VehicleRegistrationPlates = vehicleString;

            try
            {
                // Any exception from the service is reported as a failed save instead of
                // propagating to the command.
                await _profileWebService.UpdateVehicle(userProfile.ToApiProfile().VehicleRegistrationPlates);
            }
            catch (Exception)
            {
                userProfile.VehicleRegistrationPlates = previousPlates;
                SaveFeedbackText = Strings.ProfilePage_SaveError;
                SaveFeedbackIcon = "Feil.png";
                return false;
            }

            return true;
        }
    }
}
