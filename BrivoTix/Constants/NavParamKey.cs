/*
 * Gathers string keys for navigation parameters, each valued as its own member name through
 * nameof. The page that sends a value and the page that reads it must use the same key string,
 * since the receiver finds the value by that exact string. Renaming a member changes the key for
 * both sides at once, as long as both use the constant.
 */
namespace BrivoTix.Constants
{
    /// <summary>
    /// Keys of the navigation parameters that pages pass to each other.
    /// </summary>
    public static class NavParamKey
    {
        /// <summary>
        /// The value is the name letter for letter, so any code spelling this key as a literal must
        /// match AissitantPageDTO exactly.
        /// </summary>
        public const string AissitantPageDTO = nameof(AissitantPageDTO);
        public const string ChangedCreditCardDTO = nameof(ChangedCreditCardDTO);
        public const string ConsentsGrouped = nameof(ConsentsGrouped);
        public const string CreditCardPageDTO = nameof(CreditCardPageDTO);
        public const string EditParkingInfoDto = nameof(EditParkingInfoDto);
        public const string EvChargingConfirmationDTO = nameof(EvChargingConfirmationDTO);
        public const string EvChargingDTO = nameof(EvChargingDTO);
        public const string EvChargingIntroPageDTO = nameof(EvChargingIntroPageDTO);
        public const string ExtrasParkingDTO = nameof(ExtrasParkingDTO);
        public const string FacilityDTO = nameof(FacilityDTO);
        public const string FacilityViewModel = nameof(FacilityViewModel);
        public const string FindParking = nameof(FindParking);
        /// <summary>
        /// FindParking and the FindParkingFrom keys are four distinct strings. A receiver that
        /// reads one of them does not see a value sent under another.
        /// </summary>
        public const string FindParkingFromCancel = nameof(FindParkingFromCancel);
        public const string FindParkingFromChange = nameof(FindParkingFromChange);
        public const string FindParkingFromFlight = nameof(FindParkingFromFlight);
        public const string FollowedTravel = nameof(FollowedTravel);
        public const string IrrStatusMessages = nameof(IrrStatusMessages);
        public const string MyParkings = nameof(MyParkings);
        public const string NetsPageDTO = nameof(NetsPageDTO);
        public const string NetsPageParkingDTO = nameof(NetsPageParkingDTO);
        public const string ParkingLogin = nameof(ParkingLogin);
        public const string ParkingReceiptPageDTO = nameof(ParkingReceiptPageDTO);
        public const string ParkingResumePageDTO = nameof(ParkingResumePageDTO);
        public const string PreOrder = nameof(PreOrder);
        public const string StartChargingDTO = nameof(StartChargingDTO);
        public const string StartParkingDTO = nameof(StartParkingDTO);
        public const string TipsOfferPageDTO = nameof(TipsOfferPageDTO);
        public const string TravelContext = nameof(TravelContext);
        public const string TripPlannerDetailDTO = nameof(TripPlannerDetailDTO);
        public const string TripPlannerSearchPageDTO = nameof(TripPlannerSearchPageDTO);
        public const string UserProfile = nameof(UserProfile);
        public const string WebCameraPageIata = nameof(WebCameraPageIata);
    }
}
