/*
 * Reads the airport list from the embedded JSON once, in the constructor, and answers every query
 * by a linear scan of that in-memory list. IATA lookups ignore case, while station-id matches are
 * exact. An unknown code gives null, or an empty string from the two URL getters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace BrivoTix.Services
{
    /// <summary>The company's airports, read once from the embedded Resources/Airports.json.</summary>
    public class AlrevelAirportsService : IAlrevelAirportsService
    {
        private readonly List<AlrevelAirport> _airports;

        public AlrevelAirportsService()
        {
            using (var stream = typeof(AlrevelAirportsService).Assembly.GetManifestResourceStream("BrivoTix.Resources.Airports.json"))
            using (var reader = new StreamReader(stream))
            {
                _airports = JsonConvert.DeserializeObject<List<AlrevelAirport>>(reader.ReadToEnd());
            }
        }

        public AlrevelAirport Airport(string iata)
        {
            // If the JSON repeats a code, the first entry wins. A null iata matches only an entry
            // whose Iata is also null, because string.Equals(null, null) is true.
            return _airports.FirstOrDefault(a => string.Equals(a.Iata, iata, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<AlrevelAirport> GetAllAirports()
        {
            return _airports;
        }

        public AlrevelAirport ClosestAirport(double latitude, double longitude)
        {
            // Sorts the whole list by distance on every call and takes the nearest entry; an empty
            // list gives null.
            return _airports.OrderBy(a => GeoCodeCalc.CalcDistance(latitude, longitude, a.Latitude, a.Longitude)).FirstOrDefault();
        }

        public string GetCydeRaAirportNonFlightsStationID(string iata)
        {
            return Airport(iata)?.CydeRaNonFlightsStationId;
        }

        public AlrevelAirport AirportIsCyderaStation(string cydeRaId)
        {
            // Without this guard, a null id would match any airport whose AirportCydeRaId or
            // CydeRaNonFlightsStationId is null.
            if (string.IsNullOrEmpty(cydeRaId))
            {
                return null;
            }
            // A match on either the airport id or the non-flights station id returns that airport;
            // the comparison is case-sensitive.
            return _airports.FirstOrDefault(a => a.AirportCydeRaId == cydeRaId || a.CydeRaNonFlightsStationId == cydeRaId);
        }

        public string GetOnlineStoreUrl(string iata)
        {
            return Airport(iata)?.OnlineStoreUrl ?? string.Empty;
        }

        public string GetStorePreOrderUrl(string iata)
        {
            return Airport(iata)?.StorePreOrderUrl ?? string.Empty;
        }
    }
}
