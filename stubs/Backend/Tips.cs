// Stand-in for the airport's tips and offers API (tilbud-apps.example), from Data/tips.json: tips by
// airport, label type and the date they are valid on.
using System.Text.Json.Nodes;

namespace Backend
{
    public static class Tips
    {
        public static void Map(WebApplication app, Store store)
        {
            var tips = Store.Seed<List<JsonObject>>("tips");

            bool At(JsonObject tip, string airport) => string.Equals((string)tip["airport"], airport, StringComparison.OrdinalIgnoreCase);
            bool ValidOn(JsonObject tip, DateTime date) =>
                (tip["validFrom"] == null || DateTime.Parse((string)tip["validFrom"]) <= date.Date)
                && (tip["validTo"] == null || DateTime.Parse((string)tip["validTo"]) >= date.Date);
            bool Labelled(JsonObject tip, string type) => tip["labels"].AsArray().Any(l => (string)l["type"] == type);

            app.MapGet("/tilbud-apps.example/api/v2/tilbud", (string airport, string labelType, DateTime? date) =>
                Results.Json(tips.Where(t => At(t, airport)
                    && (labelType == null || Labelled(t, labelType))
                    && (date == null || ValidOn(t, date.Value)))));

            // Tips for a flight: published departure-airport tips valid on the departure date,
            // published arrival-airport tips valid on the arrival date.
            app.MapGet("/tilbud-apps.example/api/v2/flight", (string departureIata, string arrivalIata, DateTime? departureDate, DateTime? arrivalDate) =>
                Results.Json(new
                {
                    Departure = tips.Where(t => (bool)t["published"] && At(t, departureIata) && ValidOn(t, departureDate ?? DateTime.Today)),
                    Arrival = tips.Where(t => (bool)t["published"] && At(t, arrivalIata) && ValidOn(t, arrivalDate ?? DateTime.Today))
                }));
        }
    }
}
