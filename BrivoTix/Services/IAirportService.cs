using System.Threading.Tasks;
using BrivoTix.Services.AirportService.Models;

namespace BrivoTix.Services
{
    /// <summary>Online lookup of airports that are not the company's.</summary>
    public interface IAirportService
    {
        /// <summary>The airport with this IATA code; null when unknown.</summary>
        Task<InternationalAirport> GetInternationalAirport(string iata);
    }
}
