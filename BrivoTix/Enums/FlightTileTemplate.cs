namespace BrivoTix.Enums
{
    /// <summary>
    /// The cell template a flight-page tile is drawn with.
    /// </summary>
    public enum FlightTileTemplate
    {
        FlightImage,
        Split,
        Security,
        UntilDeparture,
        BaggageBelt,
        UntilArrival,
        CheckIn
    }
}
