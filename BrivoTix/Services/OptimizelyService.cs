// Stand-in for the A/B testing service (Optimizely), which cannot be had here: it prints the
// events the app tracks on the console and sends nothing.
using System;

namespace BrivoTix.Services
{
    public class OptimizelyService : IOptimizelyService
    {
        public void TrackFlightCardOpenedEvent() => Track("flight_card_opened");

        public void TrackFlightCardUserActivatedEvent() => Track("flight_card_user_activated");

        public void TrackQRScanOpened() => Track("qr_scan_opened");

        public void TrackQRScannedResult(string result) => Track($"qr_scanned_result:{result}");

        private void Track(string eventKey)
        {
            Console.WriteLine($"[Optimizely] event {eventKey}");
        }
    }
}
