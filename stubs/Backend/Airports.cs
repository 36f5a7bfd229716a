// Stand-in for the airport's airport lookup (airports.example), weather (weather.example), security
// queue (queue.example) and disruption message (status.example) APIs, from Data/airports.json and
// Data/status.json.
namespace Backend
{
    public static class Airports
    {
        public static void Map(WebApplication app, Store store)
        {
            var messages = Store.Seed<List<SeedStatusMessage>>("status");

            app.MapGet("/airports.example/api/v1/airports/{iata}", (string iata) =>
            {
                var airport = store.Airport(iata);
                return airport == null ? Results.NotFound() : Results.Json(new
                {
                    airport.Iata,
                    airport.Name,
                    Location = new { Type = "Point", Coordinates = new[] { airport.Longitude, airport.Latitude } }
                });
            });

            app.MapGet("/weather.example/api/v1/now", (string iata) =>
            {
                var airport = store.Airport(iata);
                return airport == null ? Results.NotFound() : Results.Json(new { Weather = Reading(airport, 0) });
            });

            // Hourly forecast for two days from this hour, in the place's local time. A place is
            // known by its IATA code or, failing that, as the airport nearest to the coordinates.
            app.MapGet("/weather.example/api/v1/forecast", (string iata, double lat, double lon) =>
            {
                var airport = store.Airport(iata) ?? store.Airports.OrderBy(a => Math.Pow(a.Latitude - lat, 2) + Math.Pow(a.Longitude - lon, 2)).First();
                var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, airport.Zone);
                var hour = now.Date.AddHours(now.Hour);
                return Results.Json(Enumerable.Range(0, 48).Select(h =>
                {
                    var reading = Reading(airport, h);
                    return new { Time = hour.AddHours(h), reading.Symbol, reading.SymbolName, reading.Degree };
                }));
            });

            app.MapGet("/queue.example/api/v1/queuetime/{iata}", (string iata) =>
            {
                var minutes = store.Airport(iata)?.QueueMinutes;
                return minutes == null ? Results.NotFound() : Results.Json(new { QueueTime = $"{minutes} min" });
            });

            app.MapGet("/status.example/api/v1/messages", (string airport) =>
            {
                var name = store.Airport(airport)?.Name;
                return name == null ? Results.NotFound() : Results.Json(messages
                    .Where(m => m.Airport == null || string.Equals(m.Airport, airport, StringComparison.OrdinalIgnoreCase))
                    .Select(m => new
                    {
                        Item = new { m.Title, m.Description, m.LinkText, m.LinkUrl, PublishDateTime = DateTime.Now.AddMinutes(-m.MinutesAgo) },
                        AirportName = m.Airport == null ? "All airports" : name
                    }));
            });
        }

        /// <summary>The airport's weather from the data file; the forecast cools by night and warms by day.</summary>
        private static WeatherReading Reading(Airport airport, int hoursAhead)
        {
            var degree = Convert.ToInt32(airport.Weather["degree"].ToString());
            var hour = (TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, airport.Zone).Hour + hoursAhead) % 24;
            var change = hoursAhead == 0 ? 0 : (int)Math.Round(3 * Math.Sin((hour - 9) * Math.PI / 12));
            return new WeatherReading { Symbol = airport.Weather["symbol"].ToString(), SymbolName = airport.Weather["symbolName"].ToString(), Degree = (degree + change).ToString() };
        }

        private class WeatherReading
        {
            public string Symbol { get; set; }
            public string SymbolName { get; set; }
            public string Degree { get; set; }
        }

        private class SeedStatusMessage
        {
            public string Airport { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string LinkText { get; set; }
            public string LinkUrl { get; set; }
            public int MinutesAgo { get; set; }
        }
    }
}
