using System;
using FlightsApi.Shared.Business.Flights.Models;

namespace BrivoTix.Services
{
    /// <summary>
    /// A flight the user follows on this device, with the direction it was followed in. Stored as
    /// JSON by <see cref="TravelService"/>.
    /// </summary>
    public class Travel
    {
        public FormattedLegFlightItem Flight { get; set; }

        /// <summary>The flight as followed on the server (set when it came from the follow-flight API).</summary>
        public FollowedFlight EarlyBirdFlight { get; set; }

        public TravelContext TravelContext { get; set; }

        public bool PushSubscribed { get; set; }

        /// <summary>
        /// The UTC time that matters for this travel: the arrival time when it is followed as an
        /// arrival, else the departure time; MinValue when the flight has no such time.
        /// </summary>
        public DateTime GetUtcScopedDateTime()
        {
            var time = TravelContext.ToDirection() == Direction.Arrival
                ? Flight?.Arrival?.FlightArrivalDate
                : Flight?.Departure?.FlightDepartureDate;
            return time ?? DateTime.MinValue;
        }
    }
}
