using System.Collections.Generic;

namespace BrivoTix
{
    /// <summary>The company's airports, from the list shipped with the app.</summary>
    public interface IAlrevelAirportsService
    {
        /// <summary>The airport with this IATA code; null when it is not one of the company's.</summary>
        AlrevelAirport Airport(string iata);

        IEnumerable<AlrevelAirport> GetAllAirports();

        AlrevelAirport ClosestAirport(double latitude, double longitude);

        string GetCydeRaAirportNonFlightsStationID(string iata);

        /// <summary>The airport whose trip-planner station has this id; null when none has.</summary>
        AlrevelAirport AirportIsCyderaStation(string cydeRaId);

        /// <summary>The airport's online store address; empty when it has none.</summary>
        string GetOnlineStoreUrl(string iata);

        /// <summary>The airport's pre-order store address; empty when it has none.</summary>
        string GetStorePreOrderUrl(string iata);
    }
}
