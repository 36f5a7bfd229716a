using System;

namespace BrivoTix.Services.Models
{
    /// <summary>The weather now at an airport.</summary>
    public class CurrentWeather
    {
        public WeatherReading Weather { get; set; }
    }

    public class WeatherReading
    {
        /// <summary>Name of the weather symbol image.</summary>
        public string Symbol { get; set; }
        public string SymbolName { get; set; }

        /// <summary>Temperature as shown, e.g. "-3"; never null.</summary>
        public string Degree { get; set; }
    }

    /// <summary>The forecast for one hour at a place.</summary>
    public class ForecastedWeather
    {
        public DateTime Time { get; set; }
        public string Symbol { get; set; }
        public string SymbolName { get; set; }
        public string Degree { get; set; }
    }
}
