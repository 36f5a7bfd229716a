/*
 * Sends GraphQL queries to the journey planner and search texts to its stop geocoder, both under
 * one base address. Each method turns any exception into a null result without reporting it, so
 * callers must check for null instead of catching.
 */
using System;
using System.Threading.Tasks;
using BrivoTix.Contracts;
using BrivoTix.Services.CydeRa;

namespace BrivoTix.Services
{
    /// <summary>
    /// Client of the public transport journey planner (GraphQL) and its stop search.
    /// </summary>
    public class CydeRaService : BaseRestService, ICydeRaService
    {
        private const string baseUrl = "https://cydera.example/";

        public async Task<GraphQLResponse<T>> Query<T>(string graphQlQuery)
        {
            try
            {
                // The query travels as the query field of a JSON body. The reply is read into
                // GraphQLResponse<T>, where T is the caller's data type, such as StationData or
                // TripData.
                return await PostJsonAsync<GraphQLResponse<T>>($"{baseUrl}journey-planner/graphql", new { query = graphQlQuery }, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<GeocoderResult> GetStations(string searchTerm)
        {
            try
            {
                // The search text is escaped so that spaces or ampersands stay inside the text
                // parameter.
                return await GetJsonAsync<GeocoderResult>($"{baseUrl}geocoder/autocomplete?text={Uri.EscapeDataString(searchTerm)}&lang={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
