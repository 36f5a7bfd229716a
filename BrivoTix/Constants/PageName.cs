/*
 * Holds the string keys the app navigates by, one constant per page. Most are built with nameof,
 * so each value equals the constant's own identifier. The four constants whose names end in
 * PageName are literal strings instead, and their values differ from their identifiers.
 */
namespace BrivoTix.Constants
{
    /// <summary>
    /// Names the app navigates by: each is the type name of the page registered for navigation.
    /// </summary>
    public static class PageName
    {
        /// <summary>
        /// nameof yields the identifier itself, so renaming a constant here also changes the string
        /// used to navigate; it would then no longer match a page type that keeps the old name.
        /// </summary>
        public const string AboutMePage = nameof(AboutMePage);
        public const string AboutTheAppPage = nameof(AboutTheAppPage);
        public const string AddCreditCardPage = nameof(AddCreditCardPage);
        public const string AirportsPage = nameof(AirportsPage);
        public const string AssistantPage = nameof(AssistantPage);
        public const string AssistantSmsReturnPage = nameof(AssistantSmsReturnPage);
        public const string ChargingStatusPage = nameof(ChargingStatusPage);
        public const string ConsentGroupPage = nameof(ConsentGroupPage);
        public const string CreditCardPage = nameof(CreditCardPage);
        public const string EmailPage = nameof(EmailPage);
        public const string EvChargingConfirmationPage = nameof(EvChargingConfirmationPage);
        public const string EvChargingIntroPage = nameof(EvChargingIntroPage);
        public const string EvChargingPage = nameof(EvChargingPage);
        public const string ExtrasParkingPage = nameof(ExtrasParkingPage);
        public const string FacilitiesPage = nameof(FacilitiesPage);
        public const string FacilityDetailsPage = nameof(FacilityDetailsPage);
        public const string FindParkingPage = nameof(FindParkingPage);
        public const string FlightPage = nameof(FlightPage);
        public const string LoginPage = nameof(LoginPage);
        public const string MyConsentPage = nameof(MyConsentPage);
        public const string MyParkingsPage = nameof(MyParkingsPage);
        public const string MyProfilePage = nameof(MyProfilePage);
        /// <summary>
        /// This is a literal, not nameof: the value is BaseNavigationPage, while the identifier is
        /// NavigationPageName.
        /// </summary>
        public const string NavigationPageName = "BaseNavigationPage";
        public const string NetsPage = nameof(NetsPage);
        public const string OnAirportPage = nameof(OnAirportPage);
        public const string ParkingResumeReceiptPage = nameof(ParkingResumeReceiptPage);
        public const string PasswordPage = nameof(PasswordPage);
        public const string PhonePage = nameof(PhonePage);
        public const string ScannerPage = nameof(ScannerPage);
        public const string SearchTravelPage = nameof(SearchTravelPage);
        public const string StartChargingPage = nameof(StartChargingPage);
        public const string StatusMessagesPage = nameof(StatusMessagesPage);
        public const string TabbedRootBPage = nameof(TabbedRootBPage);
        public const string TipsOfferPage = nameof(TipsOfferPage);
        /// <summary>
        /// This constant, the next one and WebcamPopupPageName carry a Name suffix that their
        /// values lack; for example, TripPlannerDetailPageName holds TripPlannerDetailPage.
        /// </summary>
        public const string TripPlannerDetailPageName = "TripPlannerDetailPage";
        public const string TripPlannerSearchPageName = "TripPlannerSearchPage";
        public const string UserInfoParkingPage = nameof(UserInfoParkingPage);
        public const string VehiclePage = nameof(VehiclePage);
        public const string WebCameraPage = nameof(WebCameraPage);
        public const string WebOrderDetailPage = nameof(WebOrderDetailPage);
        public const string WebcamPopupPageName = "WebcamPopupPage";
        public const string WebOrdersPage = nameof(WebOrdersPage);
    }
}
