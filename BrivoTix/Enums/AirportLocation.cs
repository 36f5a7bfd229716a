namespace BrivoTix.Enums
{
    /// <summary>
    /// Area ids of a facility location inside the terminal.
    /// </summary>
    public enum AirportLocation
    {
        domestic,
        international,
        beforeSecurityCheck
    }
}
