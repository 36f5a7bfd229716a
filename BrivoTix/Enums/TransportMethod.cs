namespace BrivoTix.Services.Models
{
    /// <summary>
    /// How a parking lot's transfer to the terminal goes; parsed from the transfer method name.
    /// </summary>
    public enum TransportMethod
    {
        Walk,
        Bus
    }
}
