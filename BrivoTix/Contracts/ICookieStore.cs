namespace BrivoTix.Contracts
{
    /// <summary>
    /// The cookies of the phone's embedded browser; the Android head registers it. Nothing calls it yet.
    /// </summary>
    public interface ICookieStore
    {
    }
}
