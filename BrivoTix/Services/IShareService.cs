using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IShareService
    {
        /// <summary>
        /// Opens the phone's share sheet with the flight as a short text; false when it could not
        /// be shared.
        /// </summary>
        Task<bool> ShareFlightSimpleSms(FlightTravelCardViewModel card);
    }
}
