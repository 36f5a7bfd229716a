namespace BrivoTix.Services
{
    /// <summary>A flight the logged-in user follows on the server (follow-flight API).</summary>
    public class FollowedFlight
    {
        /// <summary>The flight number(s), e.g. "SK4011".</summary>
        public string FlightId { get; set; }

        /// <summary>Id of the flight leg, as <see cref="IFlightWebService.FlightLeg"/> takes it.</summary>
        public string FlightLegId { get; set; }

        public FollowedFlightMetadata Metadata { get; set; }
    }

    public class FollowedFlightMetadata
    {
        public TravelContext Intention { get; set; }
    }
}
