namespace BrivoTix.Services
{
    /// <summary>
    /// A/B test events of the flight card and the scanner.
    /// </summary>
    public interface IOptimizelyService
    {
        void TrackFlightCardOpenedEvent();
        void TrackFlightCardUserActivatedEvent();
        void TrackQRScanOpened();
        void TrackQRScannedResult(string result);
    }
}
