namespace BrivoTix
{
    public static class TravelContextExtensions
    {
        /// <summary>
        /// A flight picked from the arrivals is an arrival; one from the departures, or followed as
        /// the user's own travel, is a departure.
        /// </summary>
        public static Direction ToDirection(this TravelContext context)
        {
            return context == TravelContext.Arrivals ? Direction.Arrival : Direction.Departure;
        }
    }
}
