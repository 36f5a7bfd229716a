using System;
using System.Collections.Generic;

namespace BrivoTix.Services.BagTagService
{
    /// <summary>
    /// The flights a checked bag travels on, one segment per flight.
    /// </summary>
    public class BagTag
    {
        public long TagNumber { get; set; }
        public IEnumerable<BagSegment> BagSegment { get; set; }
    }

    /// <summary>
    /// FlightId is carrier and number, e.g. "SK4035"; Sobt is the scheduled off-block time.
    /// </summary>
    public class BagSegment
    {
        public string FlightId { get; set; }
        public string DepartureAirportIata { get; set; }
        public string ArrivalAirportIata { get; set; }
        public DateTime Sobt { get; set; }
    }
}
