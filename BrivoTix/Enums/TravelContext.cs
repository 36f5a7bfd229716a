namespace BrivoTix
{
    /// <summary>
    /// How a travel was added: from the departures or arrivals list, or as a travel of its own.
    /// </summary>
    public enum TravelContext
    {
        Departures,
        Arrivals,
        travel
    }
}
