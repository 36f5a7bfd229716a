/*
 * Drives a parking search page. Initialize picks the airport code and a start and end date-time
 * from whichever of four navigation parameters is present. The FromDate, FromTime and ToTime
 * setters pull the end forward when it is on or before the start day and earlier than the start
 * time. FindParking sends those values, any discount code and, for a logged-in user, an access
 * token to the parking service. Results are kept in localParkings as the source the two sort
 * commands reorder into the bound Parkings collection. Selecting a result navigates onward with a
 * DTO built from the same fields, and flags set in Initialize decide which analytics events are
 * sent and where GoBack returns to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.Models;
using BrivoTix.ViewModels;
using MvvmHelpers;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class FindParkingPageModel : BaseContentPageModel
    {
        /// <summary>
        /// At most one of these three flags is set by each Initialize path; the cancel path sets
        /// none. fromFlightCard and changeParking make GoBack pop one page, and newParking or
        /// changeParking choose the analytics call in TrackParkingEvent.
        /// </summary>
        private bool fromFlightCard;
        private bool changeParking;
        private bool newParking;
        private string iata;
        /// <summary>
        /// changeReference, guid and parkingBookingToChange are filled only on the change path and
        /// otherwise travel onward as null in both navigation DTOs.
        /// </summary>
        private string changeReference;
        private string guid;
        private BookingViewModel parkingBookingToChange;
        private readonly IAlrevelAirportsService _airportsService;
        private readonly ILoginService _loginService;
        private readonly IParkingService _parkingService;
        private readonly IProfileCore _profileCore;

        public FindParkingPageModel(IAlrevelAirportsService airportsService, ILoginService loginService, IParkingService parkingService, IProfileCore profileCore, INavigationService navigationService) : base(navigationService)
        {
            _airportsService = airportsService;
            _loginService = loginService;
            _parkingService = parkingService;
            _profileCore = profileCore;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Resets state for this navigation: results start hidden behind NoParkings, sorting
            // defaults to distance, and all path flags are cleared before one path sets its own.
            IsSortDistance = NoParkings = true;
            fromFlightCard = changeParking = newParking = false;
            TrackUsersLoggedInTroughOutParking();
            // The keys are tried in order: FindParking carries only an airport code, then
            // FindParkingFromFlight, FindParkingFromCancel and FindParkingFromChange; if none
            // yields a value the method returns before AirportName and the full date-times are
            // set.
            string parkingParameters = parameters.GetValue<string>(NavParamKey.FindParking);
            if (parkingParameters != null)
            {
                newParking = true;
                iata = parkingParameters;
                // FromDate is set before ToDate here; while ToDate is still on or before today,
                // the FromDate setter sets MinimumToDateTime, which moves ToDate onto today before
                // it is replaced by the day seven days on.
                FromDate = MinimumFromDateTime = DateTime.Today;
                ToDate = DateTime.Today.AddDays(7);
                // The chained assignment sets ToTime first, then FromTime, both to the same time
                // six hours from now after RoundUpHalfHour, so the default window spans seven
                // days.
                FromTime = ToTime = DateTime.Now.AddHours(6).RoundUpHalfHour().TimeOfDay;
                TrackParkingEvent(AppCenterEventCategory.FindNewParkingEvent);
            }
            else
            {
                var flightCardParameters = parameters.GetValue<FindParkingPageModelDTO>(NavParamKey.FindParkingFromFlight);
                if (flightCardParameters != null)
                {
                    fromFlightCard = true;

                    iata = flightCardParameters.Iata;
                    // A flight without a departure time falls back to the same
                    // today-plus-seven-days window as a new search.
                    if (flightCardParameters.DepDate != null)
                    {
                        var schedDateTime = (DateTime) flightCardParameters.DepDate;
                        var fromDateTime = schedDateTime.AddHours(-2).RoundUpHalfHour();
                        var toDateTime = schedDateTime.AddHours(2).RoundUpHalfHour();
                        // ToDate is assigned before FromDate so the FromDate setter compares the
                        // start day with this flight's end day rather than an older one.
                        ToDate = toDateTime.Date;
                        FromDate = MinimumFromDateTime = fromDateTime.Date;
                        // From a flight the search starts two hours before and ends two hours
                        // after the scheduled time, each rounded up to the half hour, on the days
                        // those times fall on.
                        FromTime = fromDateTime.TimeOfDay;
                        ToTime = toDateTime.TimeOfDay;
                    }
                    else
                    {
                        FromDate = MinimumFromDateTime = DateTime.Today;
                        ToDate = DateTime.Today.AddDays(7);
                        FromTime = ToTime = DateTime.Now.AddHours(6).RoundUpHalfHour().TimeOfDay;
                    }
                }
                else
                {
                    var changeParkingParameters = parameters.GetValue<BackToFindParkingDTO>(NavParamKey.FindParkingFromCancel);
                    if (changeParkingParameters != null)
                    {
                        iata = changeParkingParameters.Iata;
                        // Reopening after a cancel restores the earlier window as given, and
                        // MinimumFromDateTime becomes that earlier start day rather than today.
                        FromDate = MinimumFromDateTime = changeParkingParameters.FromDate.Date;
                        ToDate = changeParkingParameters.ToDate.Date;
                        ToTime = changeParkingParameters.ToDate.TimeOfDay;
                        FromTime = changeParkingParameters.FromDate.TimeOfDay;

                    }
                    else
                    {
                        var data = parameters.GetValue<BookingViewModel>(NavParamKey.FindParkingFromChange);
                        if (data != null)
                        {
                            iata = data.AirportIata;
                            // For a change the minimum is today while FromDate takes the booking's
                            // start day; a start day already past is lifted to today by the
                            // FromDate setter.
                            MinimumFromDateTime = DateTime.Today;
                            FromDate = data.From.Date;
                            ToDate = data.To.Date;
                            ToTime = data.To.TimeOfDay;
                            FromTime = data.From.TimeOfDay;
                            changeReference = data.Reference;
                            guid = data.Guid;
                            parkingBookingToChange = data;
                            changeParking = true;
                            TrackParkingEvent(AppCenterEventCategory.FindNewParkingModifyParkingBookingEvent);

                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            // If Airport yields null for the code, AirportName becomes null.
            AirportName = _airportsService.Airport(iata)?.Name;
            // Rebuilds each full date-time from its day and time: a FromDate at midnight with
            // FromTime 14:30 gives TotalHours 14.5 and so 14:30 that day. The Full setters then
            // write the same day and time back through FromDate/FromTime and ToDate/ToTime.
            FullFromDateTime = FromDate.AddHours(FromTime.TotalHours);
            FullToDateTime = ToDate.AddHours(ToTime.TotalHours);
        }
        
         public override void PageAppearing(string pageName)
                {
                    base.PageAppearing(pageName);
                }

        #region properties
        /// <summary>
        /// Starts true so the discount rows show before the first search; FindParking sets it from
        /// whether a code was entered and GoBack sets it true again. The setter also raises both
        /// row heights, which read it.
        /// </summary>
        private bool hasDiscountWhenSearch = true;
        public bool HasDiscountWhenSearch
        {
            get => hasDiscountWhenSearch;
            set
            {
                if (hasDiscountWhenSearch == value)
                    return;
                hasDiscountWhenSearch = value;
                OnPropertyChanged(nameof(DiscountCodeTitleRowHeight));
                OnPropertyChanged(nameof(DiscountCodeEntryRowHeight));
                OnPropertyChanged(nameof(HasDiscountWhenSearch));
            }
        }

        private bool showParkingResult;
        /// <summary>
        /// Derived from ShowParkingResult and NoParkings, so both of their setters raise it.
        /// </summary>
        public bool ShowCloseButton => ShowParkingResult && !NoParkings;

        public bool ShowParkingResult
        {
            get => showParkingResult;
            set
            {
                if (showParkingResult == value)
                    return;
                showParkingResult = value;
                OnPropertyChanged(nameof(ShowCloseButton));
                OnPropertyChanged(nameof(ShowParkingResult));
            }
        }

        private bool isSortDistance;
        public bool IsSortDistance
        {
            get => isSortDistance;
            set
            {
                if (isSortDistance == value)
                    return;
                isSortDistance = value;
                OnPropertyChanged(nameof(IsSortDistance));
            }
        }
        private bool noParkings;
        public bool NoParkings
        {
            get => noParkings;
            set
            {
                if (noParkings == value)
                    return;
                noParkings = value;
                OnPropertyChanged(nameof(ShowCloseButton));
                OnPropertyChanged(nameof(NoParkings));
            }
        }

        private bool discountNotValid;
        public bool DiscountNotValid
        {
            get => discountNotValid;
            set
            {
                if (discountNotValid == value)
                    return;
                discountNotValid = value;
                OnPropertyChanged(nameof(DiscountNotValid));
            }
        }

        /// <summary>
        /// True on every platform other than iOS.
        /// </summary>
        public bool NoVOiOS => Device.RuntimePlatform != Device.iOS;

        /// <summary>
        /// Row heights are 24 and 40 while discount rows show and 0 when hidden;
        /// HasDiscountWhenSearch raises both.
        /// </summary>
        public double DiscountCodeTitleRowHeight => HasDiscountWhenSearch ? 24 : 0;

        public double DiscountCodeEntryRowHeight => HasDiscountWhenSearch ? 40 : 0;

        private DateTime minimumFromDateTime;
        public DateTime MinimumFromDateTime
        {
            get => minimumFromDateTime;
            set
            {
                if (Equals(minimumFromDateTime, value))
                    return;
                minimumFromDateTime = value;
                OnPropertyChanged(nameof(MinimumFromDateTime));
            }
        }
        private DateTime minimumToDateTime;
        /// <summary>
        /// Only the FromDate setter assigns this. Setting it moves FullToDateTime onto the given
        /// day keeping the current ToTime, which through the FullToDateTime setter also rewrites
        /// ToDate and ToTime.
        /// </summary>
        public DateTime MinimumToDateTime
        {
            get => minimumToDateTime;
            set
            {
                if (Equals(minimumToDateTime, value))
                    return;
                // Only the day of value is used: a value at 09:00 with ToTime 18:00 gives
                // FullToDateTime 18:00 on that day.
                var setMinimum = value.Date;
                FullToDateTime = setMinimum.AddHours(ToTime.TotalHours);
                minimumToDateTime = value;
                OnPropertyChanged(nameof(MinimumToDateTime));
            }
        }

        private DateTime fullFromDateTime;
        /// <summary>
        /// Writing the full value splits it back into FromDate and FromTime after raising the
        /// notifications, so a binding to the full value drives both parts and their clamping
        /// rules.
        /// </summary>
        public DateTime FullFromDateTime
        {
            get => fullFromDateTime;
            set
            {
                if (Equals(fullFromDateTime, value))
                    return;
                fullFromDateTime = value;
                OnPropertyChanged(nameof(FullFromDateTimeAutomation));
                OnPropertyChanged(nameof(FullFromDateTime));
                FromDate = fullFromDateTime.Date;
                FromTime = fullFromDateTime.TimeOfDay;
            }
        }

        /// <summary>
        /// Formats with GetFormattedFullDate and appends the localized General.AutomationChangeDate
        /// text; refreshed whenever FullFromDateTime changes.
        /// </summary>
        public string FullFromDateTimeAutomation => $@"{fullFromDateTime.GetFormattedFullDate()}. {this.GetText("General.AutomationChangeDate")}";


        private DateTime fullToDateTime;
        public DateTime FullToDateTime
        {
            get => fullToDateTime;
            set
            {
                if (Equals(fullToDateTime, value))
                    return;
                fullToDateTime = value;
                OnPropertyChanged(nameof(FullToDateTimeAutomation));
                OnPropertyChanged(nameof(FullToDateTime));
                ToDate = fullToDateTime.Date;
                ToTime = fullToDateTime.TimeOfDay;
            }
        }

        public string FullToDateTimeAutomation => $@"{fullToDateTime.GetFormattedFullDate()}. {this.GetText("General.AutomationChangeDate")}";


        private DateTime toDate;
        public DateTime ToDate
        {
            get => toDate;
            set
            {
                if (Equals(toDate, value))
                    return;
                toDate = value;
                OnPropertyChanged(nameof(ToDate));
            }
        }

        private DateTime fromDate;
        /// <summary>
        /// A day before today is replaced by today, with a second notification for the corrected
        /// value. When the start day is on or after ToDate, MinimumToDateTime pulls ToDate onto the
        /// start day, and a later FromTime then pulls ToTime up to it. Example: FromDate set to
        /// ToDate's day with FromTime 15:00 and ToTime 10:00 leaves ToTime at 15:00.
        /// </summary>
        public DateTime FromDate
        {
            get => fromDate;
            set
            {
                if (Equals(fromDate, value))
                    return;
                fromDate = value;
                OnPropertyChanged(nameof(FromDate));
                if (fromDate < DateTime.Today)
                {
                    fromDate = DateTime.Today;
                    OnPropertyChanged(nameof(FromDate));
                }
                if (fromDate.CompareTo(ToDate) >= 0)
                {
                    MinimumToDateTime = fromDate;
                    if (fromTime.CompareTo(ToTime) > 0)
                        ToTime = FromTime;
                    
                }
            }
        }

        private TimeSpan fromTime;
        /// <summary>
        /// Stored after RoundToNearestMinutes(30). When the start day is on or after ToDate, an end
        /// time earlier than the new start time is raised to it.
        /// </summary>
        public TimeSpan FromTime
        {
            get => fromTime;
            set
            {
                if (Equals(fromTime, value))
                    return;
                fromTime = value.RoundToNearestMinutes(30);
                OnPropertyChanged(nameof(FromTimeString));
                OnPropertyChanged(nameof(FromTime));
                if (FromDate.CompareTo(ToDate) >= 0)
                {
                    if (fromTime.CompareTo(ToTime) > 0)
                        ToTime = FromTime;
                }
            }
        }

        private TimeSpan toTime;
        /// <summary>
        /// On a start day on or after ToDate, a value earlier than FromTime is replaced by
        /// FromTime, which its own setter already rounded; otherwise the value is rounded to 30
        /// minutes. Example: same day, FromTime 10:00 and value 09:00 give ToTime 10:00.
        /// </summary>
        public TimeSpan ToTime
        {
            get => toTime;
            set
            {
                if (Equals(toTime, value))
                    return;
                if (FromDate.CompareTo(ToDate) >= 0)
                {
                    if (FromTime.CompareTo(value) > 0)
                    {
                        toTime = FromTime;
                        OnPropertyChanged(nameof(ToTimeString));
                        OnPropertyChanged(nameof(ToTime));
                        return;
                    }
                }
                toTime = value.RoundToNearestMinutes(30);
                OnPropertyChanged(nameof(ToTimeString));
                OnPropertyChanged(nameof(ToTime));
                
            }
        }

        /// <summary>
        /// localParkings holds the full list from the last search and is the source both sort
        /// commands reorder into the bound Parkings; FindParking replaces it and GoBack clears
        /// both.
        /// </summary>
        private ObservableRangeCollection<ParkingViewModel> parkings = new ObservableRangeCollection<ParkingViewModel>();
        private List<ParkingViewModel> localParkings = new List<ParkingViewModel>();
        public ObservableRangeCollection<ParkingViewModel> Parkings
        {
            get => parkings;
            set
            {
                if (Equals(parkings, value))
                    return;
                parkings = value;
                OnPropertyChanged(nameof(SetSortDistannceCommand));
                OnPropertyChanged(nameof(SetSortPriceCommand));
                OnPropertyChanged(nameof(Parkings));
            }
        }

        private string airportName;
        public string AirportName
        {
            get => airportName;
            set
            {
                if (airportName == value)
                    return;
                airportName = value;
                OnPropertyChanged(nameof(AirportName));
            }
        }

        private string discountCode;
        public string DiscountCode
        {
            get => discountCode;
            set
            {
                if (discountCode == value)
                    return;
                discountCode = value;
                OnPropertyChanged(nameof(DiscountCodeError));
                OnPropertyChanged(nameof(DiscountCode));
            }
        }

        /// <summary>
        /// Built from the localized FindParkingPage.DiscountCodeError text followed by the code in
        /// single quotes, so the DiscountCode setter raises it too.
        /// </summary>
        public string DiscountCodeError => $"{this.GetText("FindParkingPage.DiscountCodeError")} '{DiscountCode}'";

        private string errorMessageHeader;
        public string ErrorMessageHeader
        {
            get => errorMessageHeader;
            set
            {
                if (errorMessageHeader == value)
                    return;
                errorMessageHeader = value;
                OnPropertyChanged(nameof(ErrorMessageHeader));
            }
        }

        /// <summary>
        /// The hh\:mm format prints the TimeSpan's hours and minutes with two digits each, such as
        /// 14:30, and omits any days part.
        /// </summary>
        public string FromTimeString => $@"{FromTime:hh\:mm}";

        public string ToTimeString => $@"{ToTime:hh\:mm}";
        #endregion

        #region ICommands
        /// <summary>
        /// Each of these getters returns a new Command instance on every read.
        /// </summary>
        public ICommand GoBackCommand => new Command(async () => await GoBack());
        public ICommand SetSortDistannceCommand => new Command(SetSortDistannce);
        public ICommand SetSortPriceCommand => new Command(SetSortPrice);
        public ICommand FindParkingCommand => new Command(async () =>
        {
            await FindParking();
        });
        public ICommand ParkingSelectedCommand => new Command<ParkingViewModel>(async (obj) => await ParkingSelected(obj));
        #endregion

        #region methods
        private async Task GoBack()
        {
            if (ShowParkingResult)
            {
                Parkings?.Clear();
                localParkings?.Clear();
                HasDiscountWhenSearch = NoParkings = true;
                ShowParkingResult = DiscountNotValid = false;
                TrackParkingEvent(AppCenterEventCategory.FindNewWrongResultParkingEvent);
            }
            else if(fromFlightCard || changeParking)
                await _navigationService.GoBackAsync();
            else
                await _navigationService.GoBackToRootAsync();
        }
        private void SetSortDistannce()
        {
            IsSortDistance = true; 
            Parkings.ReplaceRange(localParkings.OrderBy(p => p.TransferTime));
        }
        private void SetSortPrice()
        {
            IsSortDistance = false;
            Parkings.ReplaceRange(localParkings.OrderBy(p => p.Parking.Price));
        }
        
        private async Task FindParking()
        {
            // The search start sent to analytics and to the service is FromDate plus FromTime; a
            // FromTime of 07:30 gives 07:30 on the FromDate day.
            TrackParkingEvent(AppCenterEventCategory.FindNewSearcedParkingEvent);
            AppCenterAnalytics.TrackTimeBeforeParking(iata, FromDate.Add(FromTime));
            DiscountNotValid = false;
            IsLockingScreen = true;
            ErrorMessage = ErrorMessageHeader = string.Empty;
            // Discount rows stay visible after the search only when a code was entered.
            HasDiscountWhenSearch = DiscountCode.IsPresent();
            Parkings.Clear();
            localParkings.Clear();
            var accessToken = string.Empty;
            // Only a logged-in user's token is refreshed if expired and then sent; otherwise the
            // service receives an empty string.
            if (_profileCore.IsUserLoggedIn())
            {
                await _loginService.UpdateTokensIfExpired();
                accessToken = _loginService.GetAccessToken();
            }
            var parkings = await _parkingService.FindParking(iata, FromDate.Add(FromTime), ToDate.Add(ToTime), DiscountCode, accessToken);
            // The flags are reset after the await, then NoParkings is set again when the service
            // returned null or an empty list, together with the no-result texts.
            NoParkings = ShowParkingResult = IsLockingScreen = false;
            if (parkings == null || (parkings != null && !parkings.Any()))
            {
                TrackParkingEvent(AppCenterEventCategory.FindNewNoResultParkingEvent);
                NoParkings = true;
                ErrorMessageHeader = Strings.FindParkingPage_NoResultTitle;
                ErrorMessage = Strings.FindParkingPage_NoResult;
            }
            
            else if (parkings.Any())
            {
                // Results are ordered by the first transfer's TransferTime; a parking with no
                // transfers gives a null key.
                localParkings = parkings
                                .OrderBy(p => p.Transfers?.FirstOrDefault()?.TransferTime)
                                .Select(p => new ParkingViewModel(p))
                                .ToList();
                Parkings.AddRange(localParkings);
            }

            // A code counts as invalid when no returned parking has IsPromotionCodeValid; this
            // includes an empty list, while a null result leaves DiscountNotValid false.
            if (parkings != null && DiscountCode.IsPresent())
            {
                var parkingWithDiscount = parkings.FirstOrDefault(p => p.IsPromotionCodeValid);
                if (parkingWithDiscount == null)
                    DiscountNotValid = true;
            }
            // ShowParkingResult is set last for both outcomes, so ShowCloseButton ends true only
            // when there were results.
            ShowParkingResult = true;
        }
        private async Task ParkingSelected(ParkingViewModel parking)
        {
            TrackParkingEvent(AppCenterEventCategory.FindNewSelectedParkingEvent);
            // The product-selected event is sent only when iata is present and equals "OSL"
            // ignoring case.
            if (iata.IsPresent() && iata.Equals("OSL", StringComparison.InvariantCultureIgnoreCase))
            {
                AppCenterAnalytics.TrackParkingProductSelected(parking.CarParkName);
            }
            // The null-conditional check treats missing extras like an empty list, sending the
            // user straight to the user info page.
            if (parking.Extras?.Any() == true)
            {
                await _navigationService.NavigateAsync(PageName.ExtrasParkingPage, ExtrasParkingNavParam(parking));
            }
            else
            {
                await _navigationService.NavigateAsync(PageName.UserInfoParkingPage, StartParkingNavParam(parking));
            }
        }
        #endregion

        #region methods Navigation 
       
        private NavigationParameters ExtrasParkingNavParam(ParkingViewModel parking)
        {
            var param = new NavigationParameters
            {
                {
                    NavParamKey.ExtrasParkingDTO,
                    new ExtrasParkingPageModel.ExtrasParkingPageDTO
                    {
                        Iata = iata,
                        Parking = parking.Parking,
                        FromDate = FromDate.Add(FromTime),
                        ToDate = ToDate.Add(ToTime),
                        ChangeReference = changeReference,
                        Guid = guid,
                        ChangeDetails = parkingBookingToChange,
                        DiscountCode = DiscountCode
                    }
                }
            };
           return param;
        }
        private NavigationParameters StartParkingNavParam(ParkingViewModel parking)
        {
            var param = new NavigationParameters
            {
                {
                    NavParamKey.StartParkingDTO,
                    new UserInfoParkingPageModel.StartParkingPageDTO
                    {
                        Iata = iata,
                        Parking = parking.Parking,
                        FromDate = FromDate.Add(FromTime),
                        ToDate = ToDate.Add(ToTime),
                        ChangeReference = changeReference,
                        Guid = guid,
                        ChangeDetails = parkingBookingToChange,
                        DiscountCode = DiscountCode
                    }
                }
            };
            return param;
        }
        #endregion
        #region Track AppCenter Analytics
        private void TrackParkingEvent(string eventToTrack)
        {
            if (newParking)
                AppCenterAnalytics.TrackEventBookParking(eventToTrack, iata, _profileCore.IsUserLoggedIn());
            else if (changeParking)
                AppCenterAnalytics.TrackModifyParkingBooking(eventToTrack, iata);
        }

        private void TrackUsersLoggedInTroughOutParking()
        {
            AppCenterAnalytics.TrackUsersLoggedInTroughOutParking(AppCenterEventCategory.ParkingFindParkingPageLoggedInEventName, _profileCore.IsUserLoggedIn());
        }
        #endregion

        #region DTO
        internal class FindParkingPageModelDTO
        {
            public DateTime? DepDate { get; set; }
            public string Iata { get; set; }
        }
        
        internal class BackToFindParkingDTO
        {
            public string Iata { get; set; }
            public DateTime ToDate { get; set; }
            public DateTime FromDate { get; set; }

            public string ChangeReference { get; set; }
            public string Guid { get; set; }
        }
        #endregion
    }
}
