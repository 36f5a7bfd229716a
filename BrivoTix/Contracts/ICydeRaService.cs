using System.Threading.Tasks;
using BrivoTix.Services.CydeRa;

namespace BrivoTix.Contracts
{
    /// <summary>
    /// The public transport journey planner: GraphQL queries for departure boards and trips, and
    /// the stop search.
    /// </summary>
    public interface ICydeRaService
    {
        /// <summary>
        /// Runs a query built by CydeRaHelper; null when the planner could not be reached.
        /// </summary>
        Task<GraphQLResponse<T>> Query<T>(string graphQlQuery);

        /// <summary>
        /// Stops and places whose names match the search text; null on failure.
        /// </summary>
        Task<GeocoderResult> GetStations(string searchTerm);
    }
}
