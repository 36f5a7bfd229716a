using System.Threading.Tasks;

namespace BrivoTix.Contracts
{
    /// <summary>
    /// The device's position.
    /// </summary>
    public interface ILocationService
    {
        /// <summary>
        /// The current position, or null when none is available.
        /// </summary>
        Task<Xamarin.Essentials.Location> GetPositionAsync();

        /// <summary>
        /// Whether location is switched on and the app may use it.
        /// </summary>
        Task<bool> UserLocationEnabled();
    }
}
