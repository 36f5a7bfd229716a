using System.Collections.Generic;

namespace BrivoTix.Services.AirportService.Models
{
    /// <summary>An airport from the online airport lookup, with its GeoJSON point.</summary>
    public class InternationalAirport
    {
        public string Iata { get; set; }
        public string Name { get; set; }
        public GeoPoint Location { get; set; }
    }

    /// <summary>GeoJSON point: Coordinates are [longitude, latitude].</summary>
    public class GeoPoint
    {
        public string Type { get; set; }
        public IEnumerable<double> Coordinates { get; set; }
    }
}
