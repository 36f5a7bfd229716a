using System;
using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Contracts
{
    /// <summary>Current weather and forecasts for airports, cached per airport.</summary>
    public interface IWeatherService
    {
        /// <summary>The weather now at one of the company's airports; null when unknown.</summary>
        Task<CurrentWeather> GetCachedWeatherForAirport(AlrevelAirport airport);

        /// <summary>The forecast at a local time for one of the company's airports; null when unknown.</summary>
        Task<ForecastedWeather> GetCachedForecastedForAlrevelAirport(DateTime localTime, AlrevelAirport airport);

        /// <summary>The forecast at a local time for a place; null when unknown.</summary>
        Task<ForecastedWeather> GetCachedForecastedForInternationalAirport(DateTime localTime, double latitude, double longitude, string iata);
    }
}
