/*
 * Current and forecast weather share one cache keyed by request URL, so each airport and query
 * kind keeps its own entry. The airport overloads return null for a null airport and otherwise
 * delegate. The Alrevel forecast passes the airport's coordinates and code on to the international
 * forecast, which then picks one hour from the cached list. Cached serves an entry younger than
 * the cache time; otherwise it fetches and stores the answer with a UTC timestamp. A failure is
 * reported and gives null without touching the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrivoTix.Contracts;
using BrivoTix.Services.Models;

namespace BrivoTix.Services.Web
{
    /// <summary>
    /// Weather from the airport's weather API. Answers are kept for ten minutes per airport, so
    /// pages that ask again (each page appearing, each flight refresh) reuse them.
    /// </summary>
    public class WeatherService : BaseRestService, IWeatherService
    {
        private const string baseUrl = "https://weather.example/api/v1/";
        private static readonly TimeSpan cacheTime = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Values are stored as object so one dictionary holds both result types. Each URL prefix
        /// belongs to one method, which keeps the cast in Cached matching what was stored.
        /// </summary>
        private readonly ConcurrentDictionary<string, (DateTime Fetched, object Value)> _cache =
            new ConcurrentDictionary<string, (DateTime, object)>();

        public Task<CurrentWeather> GetCachedWeatherForAirport(AlrevelAirport airport)
        {
            if (airport == null)
            {
                return Task.FromResult<CurrentWeather>(null);
            }
            return Cached<CurrentWeather>($"{baseUrl}now?iata={airport.Iata}");
        }

        public Task<ForecastedWeather> GetCachedForecastedForAlrevelAirport(DateTime localTime, AlrevelAirport airport)
        {
            if (airport == null)
            {
                return Task.FromResult<ForecastedWeather>(null);
            }
            return GetCachedForecastedForInternationalAirport(localTime, airport.Latitude, airport.Longitude, airport.Iata);
        }

        public async Task<ForecastedWeather> GetCachedForecastedForInternationalAirport(DateTime localTime, double latitude, double longitude, string iata)
        {
            // Invariant culture keeps a dot as the decimal mark, e.g. 60.19 and not 60,19 on a
            // comma culture, so the URL and its cache key don't change with the device language.
            var lat = latitude.ToString(CultureInfo.InvariantCulture);
            var lon = longitude.ToString(CultureInfo.InvariantCulture);
            // The whole forecast list is cached and the hour is picked afterwards, so calls with
            // different local times share one entry.
            var forecast = await Cached<List<ForecastedWeather>>($"{baseUrl}forecast?iata={iata}&lat={lat}&lon={lon}");
            // The hour of the forecast closest to the asked time.
            return forecast?.OrderBy(f => Math.Abs((f.Time - localTime).Ticks)).FirstOrDefault();
        }

        private async Task<T> Cached<T>(string url) where T : class
        {
            // An entry exactly as old as the cache time counts as stale.
            if (_cache.TryGetValue(url, out var entry) && DateTime.UtcNow - entry.Fetched < cacheTime)
            {
                return (T)entry.Value;
            }
            try
            {
                var value = await GetJsonAsync<T>(url, null, false);
                // A null answer that did not throw is cached as well and is served as null until
                // it expires.
                _cache[url] = (DateTime.UtcNow, value);
                return value;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(WeatherService), ex, null);
                return null;
            }
        }
    }
}
