namespace BrivoTix.Enums
{
    /// <summary>
    /// The two inputs (sockets) of an EV charger.
    /// </summary>
    public enum ChargerInput
    {
        A,
        B
    }
}
