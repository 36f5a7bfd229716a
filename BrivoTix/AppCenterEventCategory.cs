/*
 * Holds the strings the app reports as analytics categories and event names. Each constant's value
 * is its own member name, taken by nameof. Renaming a member therefore also renames what gets
 * reported, letter for letter, and events sent before and after the rename carry different names.
 * The members are const, so their values are built into every place that uses them.
 */
namespace BrivoTix
{
    /// <summary>
    /// Categories and event names reported through AppCenterAnalytics.
    /// </summary>
    public static class AppCenterEventCategory
    {
        /// <summary>
        /// Given to an AppCenterAnalytics method, a constant reaches the report as that method
        /// places it. For example, TrackEventFacilities(AddFilterEvent, true) sends event Shopping
        /// with Event=AddFilterEvent.
        /// </summary>
        public const string AddFilterEvent = nameof(AddFilterEvent);
        public const string AlreadyFollowingFlight = nameof(AlreadyFollowingFlight);
        /// <summary>
        /// Names ending in Category suit the category argument of TrackUserEvent,
        /// TrackEventTipsOffer or TrackScanningBoardingPassEvent, where the category is the event
        /// name itself. For example, TrackUserEvent(BaggageEventCategory, OpenedBaggageEvent) sends
        /// event BaggageEventCategory with Event=OpenedBaggageEvent.
        /// </summary>
        public const string BaggageEventCategory = nameof(BaggageEventCategory);
        public const string BookCancelParkingBookedEvent = nameof(BookCancelParkingBookedEvent);
        public const string BookCancelParkingCanceledEvent = nameof(BookCancelParkingCanceledEvent);
        public const string CancelParkingEvent = nameof(CancelParkingEvent);
        public const string CanceledFailedParkingEvent = nameof(CanceledFailedParkingEvent);
        public const string CanceledParkingEvent = nameof(CanceledParkingEvent);
        public const string ChangeCreditCardEvent = nameof(ChangeCreditCardEvent);
        public const string ChargerIDEnteredEvent = nameof(ChargerIDEnteredEvent);
        public const string ChargingStartedEvent = nameof(ChargingStartedEvent);
        public const string ConnectorSelectedEvent = nameof(ConnectorSelectedEvent);
        public const string EvChargingEvent = nameof(EvChargingEvent);
        public const string EvToNetsPageEvent = nameof(EvToNetsPageEvent);
        /// <summary>
        /// These values are reported exactly as spelled. Any search for events sent with
        /// FindNewSearcedParkingEvent, for instance, must use those letters.
        /// </summary>
        public const string FindNewNoResultParkingEvent = nameof(FindNewNoResultParkingEvent);
        public const string FindNewParkingEvent = nameof(FindNewParkingEvent);
        public const string FindNewParkingModifyParkingBookingEvent = nameof(FindNewParkingModifyParkingBookingEvent);
        public const string FindNewSearcedParkingEvent = nameof(FindNewSearcedParkingEvent);
        public const string FindNewSelectedParkingEvent = nameof(FindNewSelectedParkingEvent);
        public const string FindNewWrongResultParkingEvent = nameof(FindNewWrongResultParkingEvent);
        /// <summary>
        /// Given to TrackFindParkingBooking, these go out under the Param or Result property of
        /// event FindParkingBooking rather than under Event.
        /// </summary>
        public const string FindParkingBookingFailedParam = nameof(FindParkingBookingFailedParam);
        public const string FindParkingBookingParam = nameof(FindParkingBookingParam);
        public const string FindParkingBookingSucsessParam = nameof(FindParkingBookingSucsessParam);
        public const string FlightCardTraficToOther = nameof(FlightCardTraficToOther);
        public const string FlightNotificationEvent = nameof(FlightNotificationEvent);
        public const string GeofenceEventCategory = nameof(GeofenceEventCategory);
        public const string GeofenceNotificationEvent = nameof(GeofenceNotificationEvent);
        public const string NetsNewParkning = nameof(NetsNewParkning);
        public const string NoneNotificationEvent = nameof(NoneNotificationEvent);
        public const string NotificationsEventCategory = nameof(NotificationsEventCategory);
        public const string OpenedAppGeofenceEvent = nameof(OpenedAppGeofenceEvent);
        public const string OpenedBaggageEvent = nameof(OpenedBaggageEvent);
        public const string OpenedFacilitiesEvent = nameof(OpenedFacilitiesEvent);
        public const string OpenedFilterEvent = nameof(OpenedFilterEvent);
        public const string OpenedFlightSearchEvent = nameof(OpenedFlightSearchEvent);
        public const string OpenedTipsEvent = nameof(OpenedTipsEvent);
        /// <summary>
        /// Given as eventName to TracParkingUserInfoChanged, each goes out under event
        /// ParkingUserInfoChanged with Event set to the name and Iata left out when null.
        /// </summary>
        public const string ParkingChangeUserInfoCanceled = nameof(ParkingChangeUserInfoCanceled);
        public const string ParkingChangeUserInfoChanged = nameof(ParkingChangeUserInfoChanged);
        public const string ParkingChangeUserInfoFailed = nameof(ParkingChangeUserInfoFailed);
        public const string ParkingChangeUserInfoOpened = nameof(ParkingChangeUserInfoOpened);
        /// <summary>
        /// Given as eventName to TrackUsersLoggedInTroughOutParking, these go out under event
        /// ParkingLoggedIn, with Event set to the name and LoggedIn set to True or False.
        /// </summary>
        public const string ParkingFindParkingPageLoggedInEventName = nameof(ParkingFindParkingPageLoggedInEventName);
        public const string ParkingParkingReceiptLoggedInEventName = nameof(ParkingParkingReceiptLoggedInEventName);
        public const string ParkingParkingResumeLoggedInEventName = nameof(ParkingParkingResumeLoggedInEventName);
        public const string ParkingResumeReceiptGeneralError = nameof(ParkingResumeReceiptGeneralError);
        public const string ParkingResumeReceiptNetsFailed = nameof(ParkingResumeReceiptNetsFailed);
        public const string ParkingResumeReceiptReceipt = nameof(ParkingResumeReceiptReceipt);
        public const string ParkingResumeReceiptReserveFailed = nameof(ParkingResumeReceiptReserveFailed);
        public const string ParkingResumeReceiptSummary = nameof(ParkingResumeReceiptSummary);
        public const string ParkingResumeReceiptToNets = nameof(ParkingResumeReceiptToNets);
        public const string ParkingUserInfoParkingPageLoggedInEventName = nameof(ParkingUserInfoParkingPageLoggedInEventName);
        public const string ReadMoreBaggageInfo = nameof(ReadMoreBaggageInfo);
        public const string ReadMoreTips = nameof(ReadMoreTips);
        public const string RegisterTransactionEvent = nameof(RegisterTransactionEvent);
        public const string RegisterTransactionNotPluggedInEvent = nameof(RegisterTransactionNotPluggedInEvent);
        public const string RegisterTransactionRegisterTransactionFailedEvent = nameof(RegisterTransactionRegisterTransactionFailedEvent);
        public const string RegisterTransationHasEmailErrorEvent = nameof(RegisterTransationHasEmailErrorEvent);
        public const string RegisterTransationHasTermsErrorEvent = nameof(RegisterTransationHasTermsErrorEvent);
        public const string RemoveAllFilterEvent = nameof(RemoveAllFilterEvent);
        public const string RemoveFilterEvent = nameof(RemoveFilterEvent);
        /// <summary>
        /// Passed with ScanBoardingPassEventCategory to TrackScanningBoardingPassEvent, a name such
        /// as ScannedBoardingPass goes out under event ScanBoardingPassEventCategory with FromIata
        /// and ToIata. Each of those is left out when null.
        /// </summary>
        public const string ScanBoardingPassEventCategory = nameof(ScanBoardingPassEventCategory);
        public const string ScannedBagTag = nameof(ScannedBagTag);
        public const string ScannedBoardingPass = nameof(ScannedBoardingPass);
        public const string ScannerViewOpened = nameof(ScannerViewOpened);
        public const string ScanningAborted = nameof(ScanningAborted);
        public const string ScanningBoardingPass_FlightFound = nameof(ScanningBoardingPass_FlightFound);
        public const string ScanningBoardingPass_FlightNotFound = nameof(ScanningBoardingPass_FlightNotFound);
        public const string ScanningBoardingPass_FlightNotParsed = nameof(ScanningBoardingPass_FlightNotParsed);
        public const string ScanningBoardingPass_FlightParsed = nameof(ScanningBoardingPass_FlightParsed);
        public const string ScanningDeclined = nameof(ScanningDeclined);
        public const string ScanningFailed = nameof(ScanningFailed);
        public const string ScrolledToBottomEvent = nameof(ScrolledToBottomEvent);
        public const string ScrollingEvent = nameof(ScrollingEvent);
        public const string SelectedFacilityEvent = nameof(SelectedFacilityEvent);
        public const string StartChargingEvent = nameof(StartChargingEvent);
        public const string StartedModifyParkingBookingEvent = nameof(StartedModifyParkingBookingEvent);
        public const string TipsEventCategory = nameof(TipsEventCategory);
        /// <summary>
        /// Given as the from argument of TrackEventTripPlanner, a value such as
        /// TripPlannerSearchEventFromAirport goes under the From property of event TripPlanner,
        /// since that method takes no event name.
        /// </summary>
        public const string TripPlannerSearchEventFromAirport = nameof(TripPlannerSearchEventFromAirport);
        public const string TripPlannerSearchEventName = nameof(TripPlannerSearchEventName);
        public const string TripPlannerSearchEventNameFC = nameof(TripPlannerSearchEventNameFC);
        public const string TripPlannerSearchEventNeither = nameof(TripPlannerSearchEventNeither);
        public const string TripPlannerSearchEventToAirport = nameof(TripPlannerSearchEventToAirport);
        public const string UnableToFollowFlight = nameof(UnableToFollowFlight);
        public const string UserInfoParkingChangeCardEvent = nameof(UserInfoParkingChangeCardEvent);
        /// <summary>
        /// A new entry written with the same nameof pattern keeps value and member name equal,
        /// while a hand-typed string could let them drift apart.
        /// </summary>
        public const string UserInfoParkingEvent = nameof(UserInfoParkingEvent);
    }
}
