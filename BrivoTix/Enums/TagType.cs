namespace BrivoTix
{
    /// <summary>
    /// The tag that sorts tips and offers.
    /// </summary>
    public enum TagType
    {
        BAGGAGE_INFO,
        INFO_MESSAGE,
        OTHER,
        PARKING,
        PRE_ORDER,
        TRAVEL_TIPS
    }
}
