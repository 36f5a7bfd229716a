// Stand-in for the A/B testing service (Optimizely), which cannot be had here: it records the
// events the app tracks, in memory and on the console, and sends nothing.
using System;
using System.Collections.Generic;

namespace BrivoTix.Services
{
    public class OptimizelyService : IOptimizelyService
    {
        private readonly List<string> events = new List<string>();

        public IReadOnlyList<string> Events
        {
            get
            {
                lock (events)
                    return events.ToArray();
            }
        }

        public void TrackFlightCardOpenedEvent() => Track("flight_card_opened");

        public void TrackFlightCardUserActivatedEvent() => Track("flight_card_user_activated");

        public void TrackQRScanOpened() => Track("qr_scan_opened");

        public void TrackQRScannedResult(string result) => Track($"qr_scanned_result:{result}");

        private void Track(string eventKey)
        {
            lock (events)
                events.Add(eventKey);
            Console.WriteLine($"[Optimizely] event {eventKey}");
        }
    }
}
