// Stand-in for the airport's facilities API (facilities.example): the shops and eateries of an
// airport with their outlets, opening hours (placed on today's date), categories, tags and deals.
namespace Backend
{
    public partial class Store
    {
        public List<FacilityEntry> Facilities { get; } = Seed<List<FacilityEntry>>("facilities");
    }

    /// <summary>A facility of the seed: Kind is "food" or "shopping"; opening hours are "HH:mm".</summary>
    public class FacilityEntry
    {
        public string Airport { get; set; }
        public string Kind { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public string ImageUrl { get; set; }
        public string LinkUrl { get; set; }
        public string LinkText { get; set; }
        public List<FacilityOutlet> Locations { get; set; }
        public List<IdName> FacilityCategories { get; set; }
        public List<IdName> Tags { get; set; }
        public List<FacilityDeal> Deals { get; set; }
    }

    public class FacilityOutlet
    {
        public string Label { get; set; }
        public string PhoneNumber { get; set; }
        public IdName AirportLocation { get; set; }
        public bool IsOpenWithFlights { get; set; }
        public List<FacilityHours> OpeningHours { get; set; }
    }

    public class FacilityHours
    {
        public string Label { get; set; }
        public string Opening { get; set; }
        public string Closing { get; set; }
    }

    public class FacilityDeal
    {
        public string PictureUrl { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string FullOldPrice { get; set; }
        public string FullNewPrice { get; set; }
    }

    public class IdName
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public static class Facilities
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/facilities.example/api/facilities", (string airport) =>
            {
                var atAirport = store.Facilities.Where(f => string.Equals(f.Airport, airport, StringComparison.OrdinalIgnoreCase)).ToList();
                return Results.Json(new
                {
                    Food = atAirport.Where(f => f.Kind == "food").Select(Shown).ToList(),
                    Shopping = atAirport.Where(f => f.Kind == "shopping").Select(Shown).ToList()
                }, Store.Json);
            });
        }

        private static object Shown(FacilityEntry f) => new
        {
            f.Id, f.Name, f.Description, f.Email, f.ImageUrl, f.LinkUrl, f.LinkText,
            Locations = f.Locations.Select(l => new
            {
                l.Label, l.PhoneNumber, l.AirportLocation,
                OpeningHourType = new { l.IsOpenWithFlights },
                OpeningHours = (l.OpeningHours ?? new List<FacilityHours>()).Select(h => new { h.Label, Opening = Today(h.Opening), Closing = Today(h.Closing) })
            }),
            FacilityCategories = f.FacilityCategories ?? new List<IdName>(),
            Tags = f.Tags ?? new List<IdName>(),
            Deals = f.Deals ?? new List<FacilityDeal>()
        };

        /// <summary>"06:30" as that time today; null (closed) stays null.</summary>
        private static DateTimeOffset? Today(string time)
        {
            return TimeSpan.TryParse(time, out var t) ? new DateTimeOffset(DateTime.Today.Add(t), TimeZoneInfo.Local.GetUtcOffset(DateTime.Today.Add(t))) : null;
        }
    }
}
