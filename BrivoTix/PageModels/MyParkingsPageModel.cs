/*
 * Drives a page that lists the user's upcoming parking bookings. From it the user can delete a
 * booking, change it, edit its contact details, or claim a booking by email, reference and
 * airport. Bookings come either from a navigation parameter in Initialize or from the parking
 * service through LoadParkings, and both routes end in CreateParkingBookingsList, which replaces
 * ParkingBookingsList. Replacing that list raises notifications for the count text, count
 * visibility and ShowList, which are all derived from it. The commands wrap private async methods,
 * and DeleteParking and FindBooking reload the list after a successful service call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using BrivoTix.Helpers;
using BrivoTix.Services;
using BrivoTix.Services.Models;
using BrivoTix.ViewModels;
using BrivoTix.Resources;
using BrivoTix.Constants;

namespace BrivoTix.PageModels
{
    public class MyParkingsPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Red when the last fetch failed (isError set in LoadParkings), yellow otherwise; isError
        /// is a plain field, so this value is read whenever the binding evaluates it.
        /// </summary>
        public Color EmptyMessageUnderline
        {
            get
            {
                return isError ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_varselGul;
            }
        }

        /// <summary>
        /// List equality here is by reference, so assigning a new list always notifies even if its
        /// contents match. The derived properties are notified before the list itself.
        /// </summary>
        public List<BookingViewModel> ParkingBookingsList
        {
            get => parkingBookingsList;
            set
            {
                if (Equals(ParkingBookingsList, value))
                    return;
                parkingBookingsList = value;
                OnPropertyChanged(nameof(ParkingBookingsListCount));
                OnPropertyChanged(nameof(ParkingBookingsListCountVisible));
                OnPropertyChanged(nameof(ShowList));
                OnPropertyChanged(nameof(ParkingBookingsList));
            }
        }

        /// <summary>
        /// With three bookings this yields the prefix followed by "3". With a null list, the ?.
        /// chain gives null, and string concatenation treats null as empty, leaving only the
        /// prefix.
        /// </summary>
        public string ParkingBookingsListCount => Strings.ProfilePage_MyParking_ParkingCount +
                                                  (ParkingBookingsList?.Count())?.ToString();

        public string EmptyMessageHeader
        {
            get => emptyMessageHeader;
            set
            {
                if (string.Equals(emptyMessageHeader, value, StringComparison.Ordinal))
                    return;
                emptyMessageHeader = value;
                OnPropertyChanged(nameof(EmptyMessageHeader));
            }
        }
        public string EmptyMessage
        {
            get => emptyMessage;
            set
            {
                if (string.Equals(emptyMessage, value, StringComparison.Ordinal))
                    return;
                emptyMessage = value;
                OnPropertyChanged(nameof(EmptyMessage));
            }
        }

        public string UserEmail
        {
            get => userEmail;
            set
            {
                if (string.Equals(userEmail, value, StringComparison.Ordinal))
                    return;
                userEmail = value;
                OnPropertyChanged(nameof(UserEmail));
            }
        }

        public string SelectedAirportName
        {
            get => selectedAirportName;
            set
            {
                if (string.Equals(selectedAirportName, value, StringComparison.Ordinal))
                    return;
                selectedAirportName = value;
                // SelectAirportAutomationText is built from this name, so it is notified here as
                // well.
                OnPropertyChanged(nameof(SelectAirportAutomationText));

                OnPropertyChanged(nameof(SelectedAirportName));
            }
        }


        public string SelectAirportAutomationText
        {
            // A null airport name concatenates as empty, leaving only the localized prompt.
            get { return this.GetText("SearchPage.SearchSelectAirport") + SelectedAirportName; }
        }

        public string BookingReference
        {
            get => bookingReference;
            set
            {
                if (string.Equals(bookingReference, value, StringComparison.Ordinal))
                    return;
                bookingReference = value;
                OnPropertyChanged(nameof(BookingReference));
            }
        }

        public string FindParkingBtnTitle
        {
            get
            {
                // Shows the find-parking text while the search form is hidden and the other text
                // once it is shown; ShowFindParking's setter raises the notification for this
                // property.
                return !ShowFindParking ? this.GetText("ProfilePage.MyParking.FindParking") : this.GetText("ProfilePage.MyParking.Missing");
            }
        }

        public bool ParkingBookingsListCountVisible
        {
            // True only with two or more bookings; a null list makes the lifted comparison false.
            get { return ParkingBookingsList?.Count() > 1 ? true : false; }
        }

        public bool ShowList
        {
            get
            {
                // A null list compares as false, so the list is hidden until at least one booking
                // exists.
                return ParkingBookingsList?.Count > 0;
            }
        }

        public bool MissingEmail
        {
            get => missingEmail;
            set
            {
                if (missingEmail == value)
                    return;
                missingEmail = value;
                OnPropertyChanged(nameof(MissingEmail));
            }
        }

        public bool MissingReference
        {
            get => missingReference;
            set
            {
                if (missingReference == value)
                    return;
                missingReference = value;
                OnPropertyChanged(nameof(MissingReference));
            }
        }
        public bool MissingAirport
        {
            get => missingAirport;
            set
            {
                if (missingAirport == value)
                    return;
                missingAirport = value;
                OnPropertyChanged(nameof(MissingAirport));
            }
        }
        public bool ShowFindParking
        {
            get => showFindParking;
            set
            {
                if (showFindParking == value)
                    return;
                showFindParking = value;
                // The button title depends on this flag, so it is re-notified whenever the flag
                // changes.
                OnPropertyChanged(nameof(FindParkingBtnTitle));
                OnPropertyChanged(nameof(ShowFindParking));
            }
        }

        public bool CanFindParking
        {
            get => canFindParking;
            set
            {
                if (canFindParking == value)
                    return;
                canFindParking = value;
                OnPropertyChanged(nameof(CanFindParking));
            }
        }
        public bool MoreParkingsToLoad
        {
            get => moreParkingsToLoad;
            set
            {
                if (moreParkingsToLoad == value)
                    return;

                moreParkingsToLoad = value;
                OnPropertyChanged(nameof(MoreParkingsToLoad));
            }
        }

        public bool IsRefreshing
        {
            get => refreshing;
            set
            {
                if (refreshing == value)
                    return;
                refreshing = value;
                // IsiOSRefreshing is derived from this flag, so both are notified.
                OnPropertyChanged(nameof(IsiOSRefreshing));
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsiOSRefreshing
        {
            // True only while refreshing and running on iOS; on other platforms it stays false.
            get { return this.IsRefreshing && Device.RuntimePlatform == Device.iOS; }
        }

        public bool ParkingIsExpanded
        {
            get => parkingIsExpanded;
            set
            {
                if (parkingIsExpanded == value)
                    return;
                parkingIsExpanded = value;
                OnPropertyChanged(nameof(ParkingIsExpanded));
            }
        }

        public ICommand RefreshCommand
        {
            // Each read of a command property builds a new Command instance; the async lambda
            // makes Execute return before the awaited work finishes.
            get { return new Command(async () => await Refresh()); }
        }
        public ICommand DeleteParkingCommand
        {
            get { return new Command<BookingViewModel>(async obj => await DeleteParking(obj)); }
        }
        public ICommand ChangeParkingCommand
        {
            get { return new Command<BookingViewModel>(async obj => await ChangeParking(obj)); }
        }
        public ICommand ChangeParkingInfoCommand
        {
            get { return new Command<BookingViewModel>(async obj => await ChangeParkingInfo(obj)); }
        }
        public ICommand FindBookingCommand
        {
            get
            {
                // CanExecute reads IsBusy at the moment it is queried; FindBooking sets IsBusy
                // after a successful lookup, and LoadParkings clears it.
                return new Command(async () => await FindBooking(),
                               () => !IsBusy);
            }
        }
        public ICommand ParkingSelectedCommand
        {
            // Routed to OnParkingSelected, which acts only when the screen reader was active at
            // Initialize.
            get { return new Command<BookingViewModel>(async obj => await OnParkingSelected(obj)); }
        }


        public MyParkingsPageModel(IAlrevelAirportsService alrevelAirportService,
                                   IDeviceService deviceService,
                                   IPageDialogService pageDialogService,
                                   IParkingService parkingService,
                                   IProfileCore profileCore,
                                   INavigationService navigationService)
            : base(navigationService)
        {
            _alrevelAirportService = alrevelAirportService;
            _deviceService = deviceService;
            _pageDialogService = pageDialogService;
            _parkingService = parkingService;
            _profileCore = profileCore;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The screen reader state is read once here, before any BookingViewModel is built. It
            // is handed to every BookingViewModel and gates OnParkingSelected.
            voActivated = _deviceService.IsScreenReaderActive();

            var parkings = parameters.GetValue<List<Booking>>(NavParamKey.MyParkings);
            // When the caller passed a booking list, it is shown as is and the find-parking option
            // is turned off; no service call is made.
            if (parkings != null)
            {
                CanFindParking = false;
                parkingsToShow = parkings;
                CreateParkingBookingsList(parkingsToShow);
            }
            else
            {
                // Without a passed list, the refreshing indicator is turned on; it is only cleared
                // by LoadParkings in its finally block.
                IsRefreshing = CanFindParking = true;
            }
        }

        /// <summary>
        /// async void override: the caller cannot await it, so the reload below runs after
        /// navigation has already completed.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The airport is re-read from Settings on every arrival, so a choice made on another
            // page is picked up on return. If Settings holds no airport, the previous name and
            // code are kept.
            var currentAirport = Settings.UserSelectedAirport;
            if (currentAirport != null)
            {
                SelectedAirportName = currentAirport.ListName;
                selectedAirportIata = currentAirport.Iata;
            }
			
            // Only back and refresh navigations reload here; a first navigation relies on what
            // Initialize set up.
            if (parameters.GetNavigationMode() == NavigationMode.Back ||
               parameters.GetNavigationMode() == NavigationMode.Refresh)
            {
                await Refresh();
            }           
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        /// <summary>
        /// Always reloads from the first booking, with skip 0.
        /// </summary>
        async Task Refresh()
        {
            await LoadParkings();
        }

        async Task DeleteParking(BookingViewModel booking)
        {
            // The screen stays locked for the whole method, including while the confirmation
            // dialog is open, and is unlocked at the end whatever the user answered.
            IsLockingScreen = true;
            ErrorMessage = string.Empty;

            // For example, the localized description, then " ", the airport name, ", " and the
            // formatted start time.
            var message = Strings.ProfilePage_MyParking_DeleteParkingDialogDesc + " " + booking.AirportName + ", " + booking.FormattedFrom;
            var result = await _pageDialogService.DisplayAlertAsync(Strings.ProfilePage_MyParking_DeleteParkingDialogTitle,
                                                                   message,
                                                                   this.GetText("Dialogs.Yes"),
                                                                   this.GetText("Dialogs.No"));
            if (result)
            {
                var cancelDTO = new CancelParkingDTO { Guid = booking.Guid, Iata = booking.AirportIata };
                var canceltask = await _parkingService.CancelParking(cancelDTO);

                // Any non-null result from CancelParking counts as success; the cancellation is
                // tracked and the list is reloaded from the service.
                if (canceltask != null)
                {
                    AppCenterAnalytics.TrackParkingsBookCancel(AppCenterEventCategory.BookCancelParkingCanceledEvent,
                                                               booking.AirportIata);

                    await LoadParkings();
                }
                else
                {
                    ErrorMessage = Strings.ProfilePage_MyParking_DeleteParkingErrorMsg;
                }
            }

            IsLockingScreen = false;
        }

        async Task OnParkingSelected(BookingViewModel booking)
        {
            // Selecting a row triggers the delete flow only when the screen reader was active at
            // Initialize; otherwise selection does nothing.
            if (!voActivated)
                return;

            await DeleteParking(booking);
        }

        async Task ChangeParking(BookingViewModel booking)
        {
            // Records the airport, whether the user is logged in and the booking's start time
            // before leaving for the search page.
            AppCenterAnalytics.TrackModifyParkingBooking(AppCenterEventCategory.StartedModifyParkingBookingEvent,
                                                        booking.AirportIata,
                                                        _profileCore.IsUserLoggedIn(),
                                                        booking.From);

            var navigationParams = BackToFindParkingNavParam(booking);
            await _navigationService.NavigateAsync(PageName.FindParkingPage, navigationParams);
        }

        NavigationParameters BackToFindParkingNavParam(BookingViewModel booking)
        {
            var navigationParams = new NavigationParameters();
            // The whole BookingViewModel is passed under FindParkingFromChange, so the search page
            // receives the booking being changed.
            navigationParams.Add(NavParamKey.FindParkingFromChange, booking);
            return navigationParams;
        }

        async Task ChangeParkingInfo(BookingViewModel booking)
        {
            var navigationParams = EditParkingInfoNavParam(booking);

            await _navigationService.NavigateAsync(PageName.UserInfoParkingPage, navigationParams);
        }

        NavigationParameters EditParkingInfoNavParam(BookingViewModel booking)
        {
            // Only contact and vehicle fields plus the keys Guid and Iata are copied; MobilePhone
            // maps to PhoneNumber. The DTO, not the view model, is handed to the next page.
            var dto = new ChangeParkingDTO
                      {
                          Iata = booking.AirportIata,
                          Guid = booking.Guid,
                          FirstName = booking.FirstName,
                          LastName = booking.LastName,
                          Email = booking.Email,
                          VehicleRegistrationNumber = booking.VehicleRegistrationNumber,
                          PhoneNumber = booking.MobilePhone,
                      };

            var navigationParams = new NavigationParameters();
            navigationParams.Add(NavParamKey.EditParkingInfoDto, dto);

            return navigationParams;
        }

        async Task FindBooking()
        {
            // The first tap only reveals the search form; the lookup runs on a later tap.
            if (!ShowFindParking)
            {
                ShowFindParking = true;
                return;
            }
            // All three flags are set together, so every blank field is marked at once. For
            // example, with an email entered but no reference or airport, MissingReference and
            // MissingAirport become true.
            if (UserEmail.NotPresent() || BookingReference.NotPresent() || SelectedAirportName.NotPresent())
            {
                MissingEmail = UserEmail.NotPresent();
                MissingReference = BookingReference.NotPresent();
                MissingAirport = SelectedAirportName.NotPresent();
                return;
            }

            // Reached only when all three fields are present as judged by NotPresent, so every
            // warning flag is cleared.
            MissingEmail = MissingReference = MissingAirport = false;
            AppCenterAnalytics.TrackFindParkingBooking(selectedAirportIata, AppCenterEventCategory.FindParkingBookingParam, null);

            // Uses the airport code taken from Settings in OnNavigatedTo, not the displayed name;
            // a non-null result counts as success.
            var booking = await _parkingService.PostBooking(new PostBookingDTO { Iata = selectedAirportIata, Email = UserEmail, BookingReferanse = BookingReference });
            if (booking != null)
            {
                // IsBusy makes FindBookingCommand report that it cannot execute, and IsRefreshing
                // shows the indicator; LoadParkings clears both in its finally block.
                IsBusy = IsRefreshing = true;
                await _pageDialogService.DisplayAlertAsync(this.GetText("ProfilePage.MyParking.UpdatedDialogTitle"), this.GetText("ProfilePage.MyParking.UpdatedDialogDesc"), this.GetText("ProfilePage.MyParking.UpdatedDialogOk"));
                await LoadParkings();
                AppCenterAnalytics.TrackFindParkingBooking(selectedAirportIata, null, AppCenterEventCategory.FindParkingBookingSucsessParam);
            }
            else
            {
                // On failure the list and form are left as they are, and only the general error
                // text and failure analytics are produced.
                ErrorMessage = Strings.Error_General;
                AppCenterAnalytics.TrackFindParkingBooking(selectedAirportIata, null, AppCenterEventCategory.FindParkingBookingFailedParam);
            }
        }
        /// <summary>
        /// skipParam defaults to 0, and every caller here uses that default.
        /// </summary>
        async Task LoadParkings(int skipParam = 0)
        {
            loadingParkings = true;
            // Both texts are cleared first so that text from an earlier result does not linger
            // while loading.
            EmptyMessageHeader = string.Empty;
            EmptyMessage = string.Empty;
            var bookings = new List<Booking>();

            try
            {
                // Asks for bookings from the current time onward, with parkingLoadAmount as the
                // amount and skipParam as the offset.
                bookings = await _parkingService.GetBookings(fromDate: DateTime.Now, amount: parkingLoadAmount, skip: skipParam);
                parkingsToShow = bookings;
            }
            catch (Exception e)
            {
                // A thrown error keeps the current list, sets the error state and texts, reports
                // the exception and returns after the finally block runs.
                isError = true;
                EmptyMessageHeader = Strings.Error_SomethingWrong_Header;
                EmptyMessage = Strings.Error_CouldNotFetchData + " " + Strings.Error_TryToLogOutAndIn;

                this.AppCenterCrashReport("LoadParkings", e, new Dictionary<string, string> { { "Message", string.Format("Something wrong happened while getting parking details {0}", e.Message) } });
                return;
            }
            finally
            {
                // Runs after both success and failure, so the refreshing and busy states are
                // always cleared. A profile email, when present, fills the search form; a null
                // email leaves any typed value.
                IsRefreshing = false;
                IsBusy = false;
                var email = _profileCore.DeepUserProfile()?.Email;
                if (email != null)
                    UserEmail = email;
            }

            if (bookings == null)
            {
                // A null result empties the list and shows the fetch-error texts; isError is left
                // as it was.
                ParkingBookingsList = new List<BookingViewModel>();
                EmptyMessageHeader = Strings.Error_SomethingWrong_Header;
                EmptyMessage = Strings.Error_CouldNotFetchData + " " + Strings.Error_TryToLogOutAndIn;
                loadingParkings = false;
                return;
            }

            if (bookings == null || !bookings.Any())
            {
                // An empty result is not an error: isError is cleared and the no-purchases texts
                // are shown.
                ParkingBookingsList = new List<BookingViewModel>();
                isError = loadingParkings = false;
                EmptyMessageHeader = Strings.ProfilePage_MyParking_NoParkingPurchases;
                EmptyMessage = Strings.ProfilePage_MyParking_NoParkingPurchases_Details;
                return;
            }

            CreateParkingBookingsList(bookings);
        }

        void CreateParkingBookingsList(List<Booking> bookings)
        {
            // The full list is built first and assigned once, so the view gets one set of
            // notifications per load rather than one per booking.
            var bookingViewModels = new List<BookingViewModel>();

            foreach (var parkingBooking in bookings)
            {
                // Each view model receives the screen-reader flag read in Initialize.
                bookingViewModels.Add(new BookingViewModel(parkingBooking, voActivated));
            }
            ParkingBookingsList = bookingViewModels;
            loadingParkings = false;
        }

        readonly IAlrevelAirportsService _alrevelAirportService;
        readonly IDeviceService _deviceService;
        readonly IPageDialogService _pageDialogService;
        readonly IParkingService _parkingService;
        readonly IProfileCore _profileCore;
        
        string emptyMessageHeader, emptyMessage, userEmail, selectedAirportName, bookingReference;
        
        /// <summary>
        /// Holds the raw bookings from the last navigation parameter or successful fetch.
        /// </summary>
        List<Booking> parkingsToShow = new List<Booking>();
        List<BookingViewModel> parkingBookingsList = new List<BookingViewModel>();
        
        /// <summary>
        /// canFindParking starts true and is turned off in Initialize when a list is passed in.
        /// </summary>
        bool missingEmail, missingReference, missingAirport, showFindParking, canFindParking = true, moreParkingsToLoad, refreshing, parkingIsExpanded;
        bool loadingParkings, voActivated;
        
        /// <summary>
        /// Passed as the amount argument of GetBookings.
        /// </summary>
        int parkingLoadAmount;
        
        /// <summary>
        /// Set when a fetch throws and cleared when an empty result arrives; read by
        /// EmptyMessageUnderline.
        /// </summary>
        bool isError;
        
        /// <summary>
        /// Airport code from Settings, used as the Iata in PostBooking and in the find-booking
        /// analytics.
        /// </summary>
        string selectedAirportIata;
    }
}
