namespace BrivoTix.Contracts
{
    /// <summary>
    /// The phone's accessibility settings; the Android head registers it. Nothing calls it yet.
    /// </summary>
    public interface IAccessabilityService
    {
    }
}
