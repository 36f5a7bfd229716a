using System.Threading.Tasks;
using BrivoTix.Helpers;
using BrivoTix.Services;
using Prism.Navigation;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The webcam page of an airport: the security check's webcam and, where the airport reports
    /// it, the expected time through security.
    /// </summary>
    public class WebCameraPageModel : WebcamPopupPageModel
    {
        private readonly IQueueWebService _queueWebService;
        private string _estimatedWait;

        public WebCameraPageModel(IConnectivityService connectivityService, IQueueWebService queueWebService, INavigationService navigationService)
            : base(connectivityService, navigationService)
        {
            _queueWebService = queueWebService;
        }

        /// <summary>
        /// Each appearance of the page shows a fresh picture and queue time.
        /// </summary>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            LoadWebcam();
            TaskEx.RunForget(LoadEstimatedWait());
        }

        public string EstimatedWait
        {
            get => _estimatedWait;
            set
            {
                _estimatedWait = value;
                OnPropertyChanged(nameof(EstimatedWait));
                OnPropertyChanged(nameof(EstimatedWaitAccessibility));
            }
        }

        public string EstimatedWaitAccessibility => EstimatedWait.IsPresent() ? $"{EstimatedWait}, {LastUpdatedStr}" : LastUpdatedStr;

        private async Task LoadEstimatedWait()
        {
            if (!AirportHelper.AirportHasSecurityQeueDataAndWebcam(Iata))
            {
                EstimatedWait = null;
                return;
            }

            var queue = await _queueWebService.GetQueueTime(Iata);
            EstimatedWait = queue?.QueueTime.IsPresent() == true ? string.Format(this.GetText("WebcamPage.EstimatedWait"), queue.QueueTime) : null;
        }
    }
}
