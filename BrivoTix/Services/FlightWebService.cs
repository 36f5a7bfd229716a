/*
 * Reads single flight legs and airport flight lists from the flight API. Both methods report any
 * exception to the crash report and return null, so a null result means either no data or a failed
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FlightsApi.Shared.Business.Flights.Models;

namespace BrivoTix.Services
{
    /// <summary>Flight data from the airport's flight API.</summary>
    public class FlightWebService : BaseRestService, IFlightWebService
    {
        private const string baseUrl = "https://flights.example/api/v1/";

        public async Task<FormattedLegFlightItem> FlightLeg(string flightId)
        {
            // A null or empty id returns null before any request, so the path never ends at
            // flightlegs/.
            if (string.IsNullOrEmpty(flightId))
            {
                return null;
            }
            try
            {
                return await GetJsonAsync<FormattedLegFlightItem>($"{baseUrl}flightlegs/{Uri.EscapeDataString(flightId)}", null, false);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(FlightLeg), ex, null);
                return null;
            }
        }

        public async Task<List<FormattedFlightItem>> SearchFlights(string iata, DateTime date, Direction direction)
        {
            try
            {
                // Only the date part is sent, as yyyy-MM-dd, so the time of day in date is
                // ignored. Direction is written as its enum name.
                return await GetJsonAsync<List<FormattedFlightItem>>(
                    $"{baseUrl}flights?airport={iata}&date={date:yyyy-MM-dd}&direction={direction}", null, false);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(SearchFlights), ex, null);
                return null;
            }
        }
    }
}
