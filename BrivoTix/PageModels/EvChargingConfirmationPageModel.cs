/*
 * Turns the navigation DTO into a success or failure icon and text, records an analytics event
 * with the airport code, and offers a single command back to the root page.
 */
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Tells whether the paid charging started; OK returns to the root page.
    /// </summary>
    public class EvChargingConfirmationPageModel : BaseContentPageModel
    {
        private string _stateImage;
        private string _stateDesc;

        public EvChargingConfirmationPageModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            var dto = parameters?.GetValue<EvChargingConfirmationDTO>(NavParamKey.EvChargingConfirmationDTO);
            // A missing DTO counts as a failure, so the failure icon and text are shown and the
            // failure event is tracked with a null airport code.
            var success = dto?.Success == true;
            StateImage = success ? "Lade_Ikon.png" : "Feil.png";
            StateDesc = success ? this.GetText("EvChargingConfirmationPage.Started") : Strings.ParkingServicePage_EvCharging_Error_General;
            // Success uses the shared event-name constant and failure a literal name; both pass
            // the DTO's IATA code.
            AppCenterAnalytics.TrackEventEvCharging(success ? AppCenterEventCategory.ChargingStartedEvent : "ChargingFailed", dto?.Iata);
        }

        public string StateImage
        {
            get => _stateImage;
            set { _stateImage = value; OnPropertyChanged(nameof(StateImage)); }
        }

        public string StateDesc
        {
            get => _stateDesc;
            set { _stateDesc = value; OnPropertyChanged(nameof(StateDesc)); }
        }

        /// <summary>
        /// A new command object is built on each read of the property, and it goes back to the root
        /// page.
        /// </summary>
        public ICommand GoBackToRootCommand => new AsyncCommand(() => _navigationService.GoBackToRootAsync());

        /// <summary>
        /// Success chooses the icon, text and analytics event; Iata is used here only for the
        /// analytics event.
        /// </summary>
        public class EvChargingConfirmationDTO
        {
            public bool Success { get; set; }
            public string Iata { get; set; }
        }
    }
}
