namespace BrivoTix
{
    /// <summary>One of the company's airports, from the airport list shipped with the app.</summary>
    public class AlrevelAirport
    {
        public string Iata { get; set; }
        public string Name { get; set; }

        /// <summary>The name as the trip planner lists the airport's station.</summary>
        public string ListName { get; set; }

        /// <summary>Trip-planner id of the airport's flight station.</summary>
        public string AirportCydeRaId { get; set; }

        /// <summary>Trip-planner id of the station for departures that are not flights (train, bus).</summary>
        public string CydeRaNonFlightsStationId { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Image { get; set; }

        /// <summary>The search result as a screen reader reads it.</summary>
        public string AccessibilitySearchList => $"{Name}, {Iata}";
        public string OnlineStoreUrl { get; set; }
        public string StorePreOrderUrl { get; set; }
    }
}
