using BrivoTix.Contracts;

namespace BrivoTix.Droid.Services
{
    /// <summary>
    /// The phone's accessibility settings, registered for the shared app; it asks nothing of them yet.
    /// </summary>
    public class AccessabilityService : IAccessabilityService
    {
    }
}
