using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IStatusMessagesWebService
    {
        /// <summary>The current disruption messages for an airport, newest first; null on failure.</summary>
        Task<List<StatusMessage>> GetStatusMessageFor(string iata);
    }
}
