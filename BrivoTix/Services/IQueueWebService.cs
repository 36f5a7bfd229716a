using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Services
{
    public interface IQueueWebService
    {
        /// <summary>The security queue time at an airport; null when unknown.</summary>
        Task<SecurityQueue> GetQueueTime(string iata);
    }
}
