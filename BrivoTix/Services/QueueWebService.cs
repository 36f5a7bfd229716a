/*
 * Fetches the security queue time for one airport code; null means either no code was given or the
 * call failed, and only a failed call is reported.
 */
using System;
using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Services
{
    /// <summary>Security queue times from the airport's queue API.</summary>
    public class QueueWebService : BaseRestService, IQueueWebService
    {
        private const string baseUrl = "https://queue.example/api/v1/queuetime/";

        public async Task<SecurityQueue> GetQueueTime(string iata)
        {
            if (string.IsNullOrEmpty(iata))
            {
                return null;
            }
            try
            {
                return await GetJsonAsync<SecurityQueue>(baseUrl + iata, null, false);
            }
            catch (Exception ex)
            {
                // Errors are reported before the null return, unlike the empty-code case above.
                this.AppCenterCrashReport(nameof(GetQueueTime), ex, null);
                return null;
            }
        }
    }
}
