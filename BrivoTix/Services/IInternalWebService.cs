namespace BrivoTix.Services
{
    /// <summary>
    /// Registered by the app; nothing calls it yet.
    /// </summary>
    public interface IInternalWebService
    {
    }
}
