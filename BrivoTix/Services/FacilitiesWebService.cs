/*
 * Fetches one airport's facilities in the current app language and returns null on any exception,
 * without reporting it.
 */
using System;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    /// <summary>
    /// Fetches an airport's shops and eateries in the current app language.
    /// </summary>
    public class FacilitiesWebService : BaseRestService, IFacilitiesWebService
    {
        private const string baseUrl = "https://facilities.example/api/";

        public async Task<AirportFacilities> GetFacilitiesIata(string iata)
        {
            try
            {
                // The language is read again on every call, so a change of app language shows on
                // the next fetch.
                return await GetJsonAsync<AirportFacilities>($"{baseUrl}facilities?airport={iata}&language={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
