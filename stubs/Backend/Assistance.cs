// Stand-in for the special assistance service (assistance.example) and the bag tag lookup
// (bagtag.example): the service's texts and airports, and the flights each checked bag travels on.
namespace Backend
{
    public partial class Store
    {
        public AssistantData Assistant { get; } = Seed<AssistantData>("assistant");

        public List<BagTagEntry> BagTags { get; } = Seed<List<BagTagEntry>>("bagtags");
    }

    public class AssistantData
    {
        public Dictionary<string, string> Service { get; set; }
        public List<IdName> Airports { get; set; }
    }

    public class BagTagEntry
    {
        public long TagNumber { get; set; }
        public List<BagTagSegment> Segments { get; set; }
    }

    /// <summary>A flight of a bag: its scheduled off-block time is DaysFromToday days from today at Time.</summary>
    public class BagTagSegment
    {
        public string FlightId { get; set; }
        public string DepartureAirportIata { get; set; }
        public string ArrivalAirportIata { get; set; }
        public int DaysFromToday { get; set; }
        public string Time { get; set; }
    }

    public static class Assistance
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/assistance.example/api/service", () => Results.Json(new
            {
                store.Assistant.Service,
                Airport = store.Assistant.Airports.Select(a => new { Iata = a.Id, a.Name })
            }, Store.Json));

            app.MapGet("/bagtag.example/api/bagtags/{tagNumber}", (long tagNumber) =>
            {
                var tag = store.BagTags.FirstOrDefault(t => t.TagNumber == tagNumber);
                return tag == null ? Results.NotFound() : Results.Json(new
                {
                    tag.TagNumber,
                    BagSegment = tag.Segments.Select(s => new
                    {
                        s.FlightId, s.DepartureAirportIata, s.ArrivalAirportIata,
                        Sobt = DateTime.Today.AddDays(s.DaysFromToday).Add(TimeSpan.Parse(s.Time))
                    })
                }, Store.Json);
            });
        }
    }
}
