using System;
using BrivoTix.Constants;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The webcam at an airport's security check, as a popup over the flight page. The airport
    /// comes as the query parameter WebCameraPageIata; an airport without a webcam, or no
    /// internet, shows an error instead of the picture.
    /// </summary>
    public class WebcamPopupPageModel : BaseContentPageModel
    {
        /// <summary>
        /// The airport webcams' latest picture, per airport code.
        /// </summary>
        private const string WebcamUrl = "https://webcam.example/{0}/latest.jpg";

        protected readonly IConnectivityService _connectivityService;
        private ImageSource _webcam;
        private bool _hasError;
        private string _errorMessageHeader;
        private string _lastUpdatedStr;

        public WebcamPopupPageModel(IConnectivityService connectivityService, INavigationService navigationService) : base(navigationService)
        {
            _connectivityService = connectivityService;
        }

        protected string Iata { get; private set; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Iata = parameters?.GetValue<string>(NavParamKey.WebCameraPageIata);
            LoadWebcam();
        }

        public ImageSource Webcam
        {
            get => _webcam;
            set { _webcam = value; OnPropertyChanged(nameof(Webcam)); }
        }

        public bool HasError
        {
            get => _hasError;
            set { _hasError = value; OnPropertyChanged(nameof(HasError)); }
        }

        public string ErrorMessageHeader
        {
            get => _errorMessageHeader;
            set { _errorMessageHeader = value; OnPropertyChanged(nameof(ErrorMessageHeader)); }
        }

        public string LastUpdatedStr
        {
            get => _lastUpdatedStr;
            set { _lastUpdatedStr = value; OnPropertyChanged(nameof(LastUpdatedStr)); }
        }

        /// <summary>
        /// The picture is fetched fresh (not cached), through the same server setting as the web
        /// clients.
        /// </summary>
        protected void LoadWebcam()
        {
            var hasWebcam = Iata.IsPresent() && !AirportHelper.NoWebCamOSL(Iata)
                && (AirportHelper.AirportHasWebcamOnly(Iata) || AirportHelper.AirportHasSecurityQeueDataAndWebcam(Iata));

            if (!_connectivityService.IsConnectedToInternet())
            {
                ShowError(Strings.Error_NoInternet_Header, Strings.Error_NoInternet_TextShort);
            }
            else if (!hasWebcam)
            {
                ShowError(Strings.Error_SomethingWrong_Header, Strings.Error_CouldNotFetchData);
            }
            else
            {
                HasError = false;
                ErrorMessage = string.Empty;
                ErrorMessageHeader = string.Empty;
                Webcam = new UriImageSource
                {
                    Uri = new Uri(BaseRestService.ResolveUrl(string.Format(WebcamUrl, Iata))),
                    CachingEnabled = false
                };
                LastUpdatedStr = $"{Strings.FlightPage_LastUpdated} {DateTime.Now:HH:mm}";
            }
        }

        private void ShowError(string header, string message)
        {
            HasError = true;
            ErrorMessageHeader = header;
            ErrorMessage = message;
            Webcam = null;
            LastUpdatedStr = Strings.FlightPage_NotUpdated;
        }
    }
}
