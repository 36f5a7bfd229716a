using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IFollowFlightService
    {
        /// <summary>The flights the logged-in user follows on the server; null on failure.</summary>
        Task<IEnumerable<FollowedFlight>> GetFlights();

        /// <summary>Stops following a flight on the server; false on failure.</summary>
        Task<bool> Unfollow(string flightLegId);
    }
}
