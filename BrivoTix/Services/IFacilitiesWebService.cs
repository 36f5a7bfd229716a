using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IFacilitiesWebService
    {
        /// <summary>
        /// The shops and eateries of an airport, or null when they could not be fetched.
        /// </summary>
        Task<AirportFacilities> GetFacilitiesIata(string iata);
    }
}
