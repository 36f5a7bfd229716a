// Stand-in for the airport's flight API (flights.example), follow-flight API (followflight.example)
// and flight push API (push.example). Flights are a daily schedule (Data/flights.json) with times of
// day at each airport, placed on the date asked for; status, gate and belt follow from the time now.
using System.Globalization;

namespace Backend
{
    public partial class Store
    {
        public List<Airport> Airports { get; } = Seed<List<Airport>>("airports");
        public List<ScheduledFlight> Schedule { get; } = Seed<List<ScheduledFlight>>("flights");

        /// <summary>User id to the leg ids and intentions of the flights the user follows.</summary>
        public Dictionary<string, List<FollowedFlight>> Followed { get; } = new Dictionary<string, List<FollowedFlight>>();

        /// <summary>Leg ids registered for push messages, each with the intention given.</summary>
        public HashSet<(string FlightLegId, string Intention)> PushSubscriptions { get; } = new HashSet<(string, string)>();

        public Airport Airport(string iata) => Airports.FirstOrDefault(a => string.Equals(a.Iata, iata, StringComparison.OrdinalIgnoreCase));
    }

    public class Airport
    {
        public string Iata { get; set; }
        public string Name { get; set; }
        public string TimeZone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool International { get; set; }
        public int? QueueMinutes { get; set; }
        public Dictionary<string, object> Weather { get; set; }

        public TimeZoneInfo Zone => TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
    }

    public class ScheduledFlight
    {
        public List<ScheduledFlightId> FlightIds { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Departs { get; set; }
        public string Arrives { get; set; }
        public string Gate { get; set; }
        public string[] CheckInZones { get; set; }
        public string Belt { get; set; }
        public int DelayMinutes { get; set; }
        public bool Cancelled { get; set; }
    }

    public class ScheduledFlightId
    {
        public string FlightId { get; set; }
        public string AirlineName { get; set; }
    }

    public class FollowedFlight
    {
        public string FlightId { get; set; }
        public string FlightLegId { get; set; }
        public Dictionary<string, string> Metadata { get; set; }
    }

    public static class Flights
    {
        public static void Map(WebApplication app, Store store)
        {
            foreach (var seed in Store.Seed<List<SeedFollow>>("followed"))
            {
                var flight = store.Schedule.First(f => f.FlightIds[0].FlightId == seed.FlightId);
                Follow(store, seed.UserId, LegId(flight, DateTime.Today.AddDays(seed.DaysFromToday)), seed.Intention);
            }

            app.MapGet("/flights.example/api/v1/flightlegs/{id}", (string id) =>
            {
                var leg = FindLeg(store, id);
                return leg == null ? Results.NotFound() : Results.Json(leg);
            });

            app.MapGet("/flights.example/api/v1/flights", (string airport, DateTime date, string direction) =>
            {
                var arrivals = string.Equals(direction, "Arrival", StringComparison.OrdinalIgnoreCase);
                var legs = store.Schedule
                    .Where(f => string.Equals(arrivals ? f.To : f.From, airport, StringComparison.OrdinalIgnoreCase))
                    .Select(f => Leg(store, f, date.Date))
                    .OrderBy(l => arrivals ? l.Arrival.FlightArrivalDate : l.Departure.FlightDepartureDate)
                    .ToList();
                return Results.Json(legs);
            });

            app.MapGet("/followflight.example/api/v1/followedflights", (HttpContext context) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                lock (store)
                {
                    return Results.Json(store.Followed.GetValueOrDefault(user.Id) ?? new List<FollowedFlight>());
                }
            });

            app.MapDelete("/followflight.example/api/v1/followedflights/{legId}", (HttpContext context, string legId) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                lock (store)
                {
                    var removed = store.Followed.GetValueOrDefault(user.Id)?.RemoveAll(f => f.FlightLegId == legId) ?? 0;
                    return removed == 0 ? Results.NotFound() : Results.Ok();
                }
            });

            app.MapPost("/push.example/api/v1/subscriptions", (PushSubscription body) =>
            {
                if (FindLeg(store, body?.FlightLegId) == null)
                {
                    return Results.NotFound();
                }
                lock (store)
                {
                    store.PushSubscriptions.Add((body.FlightLegId, body.Intention));
                }
                return Results.Ok();
            });

            // The app names the leg alone; removing what the server does not hold is done as well.
            app.MapDelete("/push.example/api/v1/subscriptions/{legId}", (string legId) =>
            {
                lock (store)
                {
                    store.PushSubscriptions.RemoveWhere(s => s.FlightLegId == legId);
                }
                return Results.Ok();
            });
        }

        /// <summary>Adds a followed flight for a user (the user's own follow, or a test's setup).</summary>
        public static void Follow(Store store, string userId, string legId, string intention)
        {
            lock (store)
            {
                if (!store.Followed.TryGetValue(userId, out var list))
                {
                    store.Followed[userId] = list = new List<FollowedFlight>();
                }
                list.RemoveAll(f => f.FlightLegId == legId);
                list.Add(new FollowedFlight
                {
                    FlightId = legId.Split('-')[0],
                    FlightLegId = legId,
                    Metadata = new Dictionary<string, string> { ["intention"] = intention }
                });
            }
        }

        /// <summary>"SK4011-OSL-BGO-20261214": first flight number, route and local departure date.</summary>
        public static string LegId(ScheduledFlight flight, DateTime date) =>
            $"{flight.FlightIds[0].FlightId}-{flight.From}-{flight.To}-{date:yyyyMMdd}";

        private static Leg FindLeg(Store store, string id)
        {
            var parts = id?.Split('-');
            if (parts?.Length != 4 || !DateTime.TryParseExact(parts[3], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return null;
            }
            var flight = store.Schedule.FirstOrDefault(f => f.From == parts[1] && f.To == parts[2]
                && f.FlightIds.Any(i => string.Equals(i.FlightId, parts[0], StringComparison.OrdinalIgnoreCase)));
            return flight == null ? null : Leg(store, flight, date);
        }

        private static Leg Leg(Store store, ScheduledFlight flight, DateTime date)
        {
            var from = store.Airport(flight.From);
            var to = store.Airport(flight.To);
            var departure = TimeZoneInfo.ConvertTimeToUtc(date + TimeSpan.Parse(flight.Departs), from.Zone);
            var arrival = TimeZoneInfo.ConvertTimeToUtc(date + TimeSpan.Parse(flight.Arrives), to.Zone);
            if (arrival <= departure)
            {
                arrival = arrival.AddDays(1);
            }
            var delay = TimeSpan.FromMinutes(flight.DelayMinutes);
            var now = DateTime.UtcNow;
            var departed = !flight.Cancelled && now >= departure + delay;
            var arrived = !flight.Cancelled && now >= arrival + delay;

            string DepartureCode() => flight.Cancelled ? "C" : departed ? "D" : delay > TimeSpan.Zero ? "E" : null;
            string ArrivalCode() => flight.Cancelled ? "C" : arrived ? "A" : delay > TimeSpan.Zero ? "E" : null;
            var depCode = DepartureCode();
            var arrCode = ArrivalCode();
            var status = flight.Cancelled ? "Cancelled" : arrived ? "Arrived" : departed ? "Departed" : delay > TimeSpan.Zero ? "New time" : null;
            var statusTime = arrived ? arrival + delay : departed || delay > TimeSpan.Zero ? departure + delay : (DateTime?)null;
            var gateOpen = !flight.Cancelled && !departed && now >= departure + delay - TimeSpan.FromMinutes(40);
            var onBelt = arrived && now < arrival + delay + TimeSpan.FromMinutes(45);

            return new Leg
            {
                Id = LegId(flight, date),
                FlightIds = flight.FlightIds.Cast<object>().ToList(),
                Departure = new LegEnd
                {
                    AirportIata = from.Iata,
                    AirportName = from.Name,
                    FlightDepartureDate = departure,
                    FlightDepartureDateLocal = Local(departure, from),
                    StatusCode = depCode,
                    StatusCodeDescription = Describe(depCode),
                    StatusTime = depCode == null ? null : departure + delay,
                    StatusTimeLocal = depCode == null ? null : Local(departure + delay, from),
                    IsDepartured = departed,
                    IsDelayed = delay > TimeSpan.Zero,
                    Gate = new { Gate = flight.Gate, Status = gateOpen ? "GO" : null, StatusDescription = gateOpen ? "Gate open" : null },
                    CheckInZones = flight.CheckInZones
                },
                Arrival = new LegEnd
                {
                    AirportIata = to.Iata,
                    AirportName = to.Name,
                    FlightArrivalDate = arrival,
                    FlightArrivalDateLocal = Local(arrival, to),
                    StatusCode = arrCode,
                    StatusCodeDescription = Describe(arrCode),
                    StatusTime = arrCode == null ? null : arrival + delay,
                    StatusTimeLocal = arrCode == null ? null : Local(arrival + delay, to),
                    IsArrived = arrived,
                    IsDelayed = delay > TimeSpan.Zero,
                    Belt = new { Belt = flight.Belt, Status = onBelt ? "B" : null, StatusDescription = onBelt ? "Baggage on belt" : null }
                },
                DepartureMetadata = new { from.International },
                ArrivalMetadata = new { to.International },
                FlightStatus = status,
                FlightStatusTimeLocal = statusTime == null ? null : Local(statusTime.Value, arrived ? to : from),
                IsDelayed = delay > TimeSpan.Zero,
                IsDomestic = !from.International && !to.International
            };
        }

        private static DateTime Local(DateTime utc, Airport airport) =>
            DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(utc, airport.Zone), DateTimeKind.Unspecified);

        private static string Describe(string code) => code switch
        {
            "C" => "Cancelled",
            "D" => "Departed",
            "A" => "Arrived",
            "E" => "New time",
            _ => null
        };

        private class SeedFollow
        {
            public string UserId { get; set; }
            public string FlightId { get; set; }
            public int DaysFromToday { get; set; }
            public string Intention { get; set; }
        }

        private class PushSubscription
        {
            public string FlightLegId { get; set; }
            public string Intention { get; set; }
        }
    }

    /// <summary>A flight leg in the shape of the flight API's FormattedLegFlightItem.</summary>
    public class Leg
    {
        public string Id { get; set; }
        public List<object> FlightIds { get; set; }
        public LegEnd Departure { get; set; }
        public LegEnd Arrival { get; set; }
        public object DepartureMetadata { get; set; }
        public object ArrivalMetadata { get; set; }
        public string FlightStatus { get; set; }
        public DateTime? FlightStatusTimeLocal { get; set; }
        public bool IsDelayed { get; set; }
        public bool IsDomestic { get; set; }
    }

    public class LegEnd
    {
        public string AirportIata { get; set; }
        public string AirportName { get; set; }
        public DateTime? FlightDepartureDate { get; set; }
        public DateTime? FlightDepartureDateLocal { get; set; }
        public DateTime? FlightArrivalDate { get; set; }
        public DateTime? FlightArrivalDateLocal { get; set; }
        public string StatusCode { get; set; }
        public string StatusCodeDescription { get; set; }
        public DateTime? StatusTime { get; set; }
        public DateTime? StatusTimeLocal { get; set; }
        public bool IsDepartured { get; set; }
        public bool IsArrived { get; set; }
        public bool IsDelayed { get; set; }
        public object Gate { get; set; }
        public object Belt { get; set; }
        public string[] CheckInZones { get; set; }
    }
}
