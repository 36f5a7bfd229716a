/*
 * Reads and removes the logged-in user's followed flights on the follow-flight API, addressing one
 * leg by its escaped id appended to the collection path. Failures go to the crash report and come
 * back as null or false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    /// <summary>The logged-in user's followed flights, kept by the follow-flight API.</summary>
    public class FollowFlightService : BaseRestService, IFollowFlightService
    {
        private const string baseUrl = "https://followflight.example/api/v1/followedflights";

        public async Task<IEnumerable<FollowedFlight>> GetFlights()
        {
            try
            {
                return await GetJsonAsync<List<FollowedFlight>>(baseUrl, null, true);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetFlights), ex, null);
                return null;
            }
        }

        public async Task<bool> Unfollow(string flightLegId)
        {
            try
            {
                await DeleteAsync($"{baseUrl}/{Uri.EscapeDataString(flightLegId)}", true);
                // True only means that DeleteAsync returned without throwing; its result is not
                // inspected.
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(Unfollow), ex, null);
                return false;
            }
        }
    }
}
