/*
 * Fetches travel tips and offers as JSON from one fixed base URL, building each request's query
 * string from the current language plus a flight, an airport code or today's date. Each method
 * passes its URL to the inherited GetJsonAsync. Each method catches every exception and returns
 * null, so callers must treat null as failure. Only GetAllActiveTipsAndOffersIata reports the
 * exception through AppCenterCrashReport first.
 */
using BrivoTix.Services.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public class TipsWebService : BaseRestService, Contracts.ITipsWebService
    {
        #region Private Fields

        private const string baseUrl = "https://tilbud-apps.example/api/v2/";

        #endregion Private Fields

        #region Public Methods

        public async Task<Offers> GetTipsTravel(Travel travel)
        {
            try
            {
                // Both dates use the yyyy-MM-dd format; if a local date is null, the ?. yields
                // null and that parameter is left empty in the URL.
                string requestUrl =
                    $"{baseUrl}flight?departureIata={travel.Flight.Departure.AirportIata}&arrivalIata={travel.Flight.Arrival.AirportIata}&departureDate={travel.Flight.Departure.FlightDepartureDateLocal?.ToString("yyyy-MM-dd")}&arrivalDate={travel.Flight.Arrival.FlightArrivalDateLocal?.ToString("yyyy-MM-dd")}&language={LanguageHelper.CurrentLanguage()}";
                return await GetJsonAsync<Offers>(requestUrl, null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<Offer>> GetTipsIata(string iata)
        {
            try
            {
                string requestUrl = $"{baseUrl}tilbud?airport={iata}&labelType=TRAVEL_TIPS&language={LanguageHelper.CurrentLanguage()}";
                var response = await GetJsonAsync<List<Offer>>(requestUrl, null, false);
                // Only published offers are kept; a null response makes Where throw, which the
                // catch turns into a null result.
                return response.Where(ofr => ofr.Published).ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<Offer>> GetAllActiveTipsAndOffersIata(string iata)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Day and month are padded to two digits, so day 5 becomes "05" and month 3
                // becomes "03".
                string day = now.Day.ToString().PadLeft(2, '0');
                string month = now.Month.ToString().PadLeft(2, '0');
                // The Z suffix is appended to the local calendar date, not to a UTC conversion of
                // it.
                string requestUrl = $"{baseUrl}tilbud?airport={iata}&date={now.Year}-{month}-{day}T00:00:00Z&language={LanguageHelper.CurrentLanguage()}";
                var response = await GetJsonAsync<List<Offer>>(requestUrl, null, false);
                // The ?. returns null for a null response instead of throwing.
                return response?.Where(ofr => ofr.Published).ToList();
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport("GetAllActiveTipsAndOffersIata", ex, null);
                return null;
            }
        }

        #endregion Public Methods
    }
}
