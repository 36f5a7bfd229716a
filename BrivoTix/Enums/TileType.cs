namespace BrivoTix.Enums
{
    /// <summary>
    /// What a tile on the flight page shows.
    /// </summary>
    public enum TileType
    {
        BAGGAGE_BELT,
        BEFORE_SECURITY_SHOPPING,
        CHECKIN,
        CYDERA_PARKING,
        SECURITY,
        TIME_UNTIL_ARRIVAL,
        TIME_UNTIL_DEPARTURE
    }
}
