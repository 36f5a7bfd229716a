/*
 * Looks up airports by IATA code over HTTP and keeps each successful answer in a per-instance
 * concurrent dictionary. A null or empty code, a null reply and any exception all give null, and
 * none of these is cached, so a later call tries the request again.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using BrivoTix.Services.AirportService.Models;

namespace BrivoTix.Services.AirportService
{
    /// <summary>Airports from the airport API; an airport once found is kept.</summary>
    public class AirportService : BaseRestService, IAirportService
    {
        private const string baseUrl = "https://airports.example/api/v1/airports/";

        private readonly ConcurrentDictionary<string, InternationalAirport> _airports = new ConcurrentDictionary<string, InternationalAirport>();

        public async Task<InternationalAirport> GetInternationalAirport(string iata)
        {
            if (string.IsNullOrEmpty(iata))
            {
                return null;
            }
            // The key is the code exactly as given, so "osl" and "OSL" are separate entries. Two
            // concurrent misses may both fetch; the later write wins.
            if (_airports.TryGetValue(iata, out var known))
            {
                return known;
            }
            try
            {
                // The code is escaped into the path, and the call carries no token.
                var airport = await GetJsonAsync<InternationalAirport>(baseUrl + Uri.EscapeDataString(iata), null, false);
                if (airport != null)
                {
                    _airports[iata] = airport;
                }
                return airport;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetInternationalAirport), ex, null);
                return null;
            }
        }
    }
}
