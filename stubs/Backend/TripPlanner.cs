// Stand-in for the public transport journey planner (cydera.example): answers the GraphQL
// departure board (stopPlace ... estimatedCalls) and trip queries the app sends, and the stop
// search, from a small timetable: lines run both ways between their stops at fixed intervals.
using System.Globalization;
using System.Text.RegularExpressions;

namespace Backend
{
    public partial class Store
    {
        public TransitData Transit { get; } = Seed<TransitData>("cydera");
    }

    public class TransitData
    {
        public List<TransitStop> Stops { get; set; }
        public List<TransitLine> Lines { get; set; }
    }

    public class TransitStop
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Locality { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public List<string> Categories { get; set; }
    }

    /// <summary>Minutes[i] is the time from the first stop to Stops[i]; departures run from FirstDeparture to LastDeparture every EveryMinutes, in both directions.</summary>
    public class TransitLine
    {
        public string Id { get; set; }
        public string PublicCode { get; set; }
        public string Name { get; set; }
        public string TransportMode { get; set; }
        public string Colour { get; set; }
        public string TextColour { get; set; }
        public string Authority { get; set; }
        public List<string> Stops { get; set; }
        public List<int> Minutes { get; set; }
        public string FirstDeparture { get; set; }
        public string LastDeparture { get; set; }
        public int EveryMinutes { get; set; }
        public List<object> Situations { get; set; }
    }

    public class GraphQLRequest
    {
        public string Query { get; set; }
    }

    public static class TripPlanner
    {
        private const double WalkMetresPerMinute = 80;
        private const double MaxWalkMetres = 2000;
        private const int TransferMinutes = 3;

        /// <summary>One direction of a line: its stops in running order and the minutes to each.</summary>
        private record Run(TransitLine Line, List<TransitStop> Stops, List<int> Minutes);

        /// <summary>A ride on one run from stop index From to stop index To, leaving its first stop at Start.</summary>
        private record Ride(Run Run, int From, int To, DateTime Start)
        {
            public DateTime Departure => Start.AddMinutes(Run.Minutes[From]);
            public DateTime Arrival => Start.AddMinutes(Run.Minutes[To]);
        }

        /// <summary>Where a trip starts or ends: a stop, or a point some metres' walk from one.</summary>
        private record End(string Name, double Latitude, double Longitude, TransitStop Stop, double WalkMetres);

        public static void Map(WebApplication app, Store store)
        {
            var data = store.Transit;
            var runs = data.Lines.SelectMany(line =>
            {
                var stops = line.Stops.Select(id => data.Stops.First(s => s.Id == id)).ToList();
                var total = line.Minutes.Last();
                return new[]
                {
                    new Run(line, stops, line.Minutes),
                    new Run(line, Enumerable.Reverse(stops).ToList(), Enumerable.Reverse(line.Minutes).Select(m => total - m).ToList())
                };
            }).ToList();

            // Unlike a GraphQL server, this route does not parse the query. It pulls arguments out
            // of the query text with regular expressions, so request variables are never read. The
            // response also always carries the same fields, whatever the query's selection set
            // asks for.
            app.MapPost("/cydera.example/journey-planner/graphql", (GraphQLRequest request) =>
            {
                var query = request?.Query ?? string.Empty;
                if (Regex.IsMatch(query, @"\bstopPlace\s*\("))
                {
                    return StationBoard(data, runs, query);
                }
                if (Regex.IsMatch(query, @"\btrip\s*\("))
                {
                    return Trips(data, runs, query);
                }
                return Results.Json(new { Errors = new[] { new { Message = "Unknown query" } } }, Store.Json);
            });

            app.MapGet("/cydera.example/geocoder/autocomplete", (string text) =>
            {
                var term = (text ?? string.Empty).Trim();
                var found = term.Length == 0 ? new List<TransitStop>() : data.Stops
                    .Where(s => s.Name.Contains(term, StringComparison.OrdinalIgnoreCase) || (s.Locality ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(s => s.Name.StartsWith(term, StringComparison.OrdinalIgnoreCase) ? 0 : 1).Take(10).ToList();
                return Results.Json(new
                {
                    Features = found.Select(s => new
                    {
                        Geometry = new { Coordinates = new[] { s.Longitude, s.Latitude } },
                        Properties = new { s.Id, Label = $"{s.Name}, {s.Locality}", Category = s.Categories }
                    })
                }, Store.Json);
            });
        }

        private static IResult StationBoard(TransitData data, List<Run> runs, string query)
        {
            var stop = data.Stops.FirstOrDefault(s => s.Id == Arg(query, @"stopPlace\s*\(\s*id\s*:\s*""([^""]+)"""));
            if (stop == null)
            {
                return Results.Json(new { Data = new { StopPlace = (object)null } }, Store.Json);
            }
            var from = Time(Arg(query, @"startTime\s*:\s*""([^""]+)""")) ?? DateTime.Now;
            var count = int.TryParse(Arg(query, @"numberOfDepartures\s*:\s*(\d+)"), out var n) ? n : 10;
            var calls = runs.Where(r => r.Stops.IndexOf(stop) >= 0 && r.Stops.IndexOf(stop) < r.Stops.Count - 1)
                .SelectMany(r => Starts(r.Line, from.Date.AddDays(-1), from.AddDays(1)).Select(start => new Ride(r, r.Stops.IndexOf(stop), r.Stops.Count - 1, start)))
                .Where(ride => ride.Departure >= from).OrderBy(ride => ride.Departure).Take(count);
            return Results.Json(new
            {
                Data = new
                {
                    StopPlace = new
                    {
                        stop.Id, stop.Name,
                        EstimatedCalls = calls.Select(ride => new
                        {
                            AimedDepartureTime = ride.Departure,
                            ExpectedDepartureTime = ride.Departure,
                            DestinationDisplay = new { FrontText = ride.Run.Stops.Last().Name },
                            ServiceJourney = new { JourneyPattern = new { Line = LineOf(ride.Run.Line) } }
                        })
                    }
                }
            }, Store.Json);
        }

        private static IResult Trips(TransitData data, List<Run> runs, string query)
        {
            var from = Ends(data, Block(query, "from"));
            var to = Ends(data, Block(query, "to"));
            var when = Time(Arg(query, @"dateTime\s*:\s*""([^""]+)""")) ?? DateTime.Now;
            var arriveBy = Arg(query, @"arriveBy\s*:\s*(true|false)") == "true";
            var count = int.TryParse(Arg(query, @"numTripPatterns\s*:\s*(\d+)"), out var n) ? n : 5;

            var patterns = new List<(DateTime Start, DateTime End, double Weight, List<object> Legs)>();
            foreach (var origin in from)
            {
                foreach (var target in to)
                {
                    foreach (var rides in Connections(runs, origin.Stop, target.Stop, when, arriveBy, origin, target))
                    {
                        var legs = new List<object>();
                        var start = rides[0].Departure.AddMinutes(-WalkMinutes(origin.WalkMetres));
                        var end = rides[^1].Arrival.AddMinutes(WalkMinutes(target.WalkMetres));
                        if (origin.WalkMetres > 0)
                        {
                            legs.Add(Walk(origin.Name, origin.Latitude, origin.Longitude, origin.Stop, origin.WalkMetres, start));
                        }
                        legs.AddRange(rides.Select(TransitLeg));
                        if (target.WalkMetres > 0)
                        {
                            legs.Add(Walk(target.Stop.Name, target.Stop.Latitude, target.Stop.Longitude, new TransitStop { Name = target.Name, Latitude = target.Latitude, Longitude = target.Longitude }, target.WalkMetres, rides[^1].Arrival));
                        }
                        // Walking counts double and every change adds ten minutes.
                        var weight = (end - start).TotalMinutes + WalkMinutes(origin.WalkMetres + target.WalkMetres) + 10 * (rides.Count - 1);
                        patterns.Add((start, end, weight, legs));
                    }
                }
            }
            var chosen = (arriveBy ? patterns.OrderByDescending(p => p.End) : patterns.OrderBy(p => p.Start)).ThenBy(p => p.Weight)
                .GroupBy(p => (p.Start, p.End)).Select(g => g.First()).Take(count).OrderBy(p => p.Start);
            return Results.Json(new
            {
                Data = new
                {
                    Trip = new { TripPatterns = chosen.Select(p => new { StartTime = p.Start, EndTime = p.End, p.Weight, p.Legs }) }
                }
            }, Store.Json);
        }

        /// <summary>Direct rides and rides with one change from origin to target, the two nearest in time for each way.</summary>
        private static IEnumerable<List<Ride>> Connections(List<Run> runs, TransitStop origin, TransitStop target, DateTime when, bool arriveBy, End from, End to)
        {
            if (origin == target)
            {
                yield break;
            }
            var earliest = when.AddMinutes(WalkMinutes(from.WalkMetres));
            var latest = when.AddMinutes(-WalkMinutes(to.WalkMetres));
            foreach (var first in runs.Where(r => r.Stops.Contains(origin)))
            {
                var i = first.Stops.IndexOf(origin);
                var direct = first.Stops.IndexOf(target);
                if (direct > i)
                {
                    foreach (var ride in Rides(first, i, direct, earliest, latest, arriveBy))
                    {
                        yield return new List<Ride> { ride };
                    }
                    continue;
                }
                for (var j = i + 1; j < first.Stops.Count; j++)
                {
                    var change = first.Stops[j];
                    foreach (var second in runs.Where(r => r.Line != first.Line && r.Stops.IndexOf(change) >= 0 && r.Stops.IndexOf(target) > r.Stops.IndexOf(change)))
                    {
                        var p = second.Stops.IndexOf(change);
                        var q = second.Stops.IndexOf(target);
                        if (!arriveBy)
                        {
                            foreach (var ride in Rides(first, i, j, earliest, latest, false))
                            {
                                var next = Rides(second, p, q, ride.Arrival.AddMinutes(TransferMinutes), latest, false).FirstOrDefault();
                                if (next != null)
                                {
                                    yield return new List<Ride> { ride, next };
                                }
                            }
                        }
                        else
                        {
                            foreach (var ride in Rides(second, p, q, earliest, latest, true))
                            {
                                var before = Rides(first, i, j, earliest, ride.Departure.AddMinutes(-TransferMinutes), true).FirstOrDefault();
                                if (before != null)
                                {
                                    yield return new List<Ride> { before, ride };
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>The two rides leaving first after earliest, or with arriveBy the two arriving last before latest.</summary>
        private static IEnumerable<Ride> Rides(Run run, int from, int to, DateTime earliest, DateTime latest, bool arriveBy)
        {
            var day = (arriveBy ? latest : earliest).Date;
            var rides = Starts(run.Line, day.AddDays(-1), day.AddDays(2)).Select(start => new Ride(run, from, to, start));
            return arriveBy
                ? rides.Where(r => r.Arrival <= latest).OrderByDescending(r => r.Arrival).Take(2)
                : rides.Where(r => r.Departure >= earliest).OrderBy(r => r.Departure).Take(2);
        }

        /// <summary>Times the line leaves its first stop, from the first day up to the last.</summary>
        private static IEnumerable<DateTime> Starts(TransitLine line, DateTime fromDay, DateTime toDay)
        {
            var first = TimeSpan.Parse(line.FirstDeparture, CultureInfo.InvariantCulture);
            var last = TimeSpan.Parse(line.LastDeparture, CultureInfo.InvariantCulture);
            for (var day = fromDay.Date; day <= toDay.Date; day = day.AddDays(1))
            {
                for (var t = first; t <= last; t = t.Add(TimeSpan.FromMinutes(line.EveryMinutes)))
                {
                    yield return day.Add(t);
                }
            }
        }

        private static object TransitLeg(Ride ride)
        {
            var stops = ride.Run.Stops;
            var distance = 0.0;
            for (var k = ride.From; k < ride.To; k++)
            {
                distance += Metres(stops[k].Latitude, stops[k].Longitude, stops[k + 1].Latitude, stops[k + 1].Longitude);
            }
            return new
            {
                Mode = ride.Run.Line.TransportMode,
                Distance = Math.Round(distance),
                Realtime = true,
                AimedStartTime = ride.Departure, ExpectedStartTime = ride.Departure,
                AimedEndTime = ride.Arrival, ExpectedEndTime = ride.Arrival,
                FromPlace = PlaceOf(stops[ride.From]),
                ToPlace = PlaceOf(stops[ride.To]),
                Line = LineOf(ride.Run.Line),
                IntermediateQuays = stops.Skip(ride.From + 1).Take(ride.To - ride.From - 1).Select(s => new { s.Name, s.Latitude, s.Longitude }),
                Situations = ride.Run.Line.Situations ?? new List<object>()
            };
        }

        private static object Walk(string fromName, double fromLatitude, double fromLongitude, TransitStop to, double metres, DateTime start)
        {
            var end = start.AddMinutes(WalkMinutes(metres));
            return new
            {
                Mode = "foot",
                Distance = Math.Round(metres),
                Realtime = false,
                AimedStartTime = start, ExpectedStartTime = start,
                AimedEndTime = end, ExpectedEndTime = end,
                FromPlace = new { Name = fromName, Latitude = fromLatitude, Longitude = fromLongitude },
                ToPlace = PlaceOf(to),
                Line = (object)null,
                IntermediateQuays = new object[0],
                Situations = new object[0]
            };
        }

        private static object PlaceOf(TransitStop stop) => new { stop.Name, stop.Latitude, stop.Longitude };

        private static object LineOf(TransitLine line) => new
        {
            line.Id, line.PublicCode, line.Name,
            TransportMode = line.TransportMode,
            Presentation = new { line.Colour, line.TextColour },
            Authority = new { Name = line.Authority }
        };

        /// <summary>The stops a from/to argument names: its place id, or the stops within walking distance of its coordinates.</summary>
        private static List<End> Ends(TransitData data, string block)
        {
            var name = Arg(block, @"name\s*:\s*""([^""]*)""");
            var place = data.Stops.FirstOrDefault(s => s.Id == Arg(block, @"place\s*:\s*""([^""]+)"""));
            double latitude, longitude;
            if (place != null)
            {
                // A place on a line is a stop; any other place (an airport terminal) is walked to
                // from the stops near it.
                if (data.Lines.Any(l => l.Stops.Contains(place.Id)))
                {
                    return new List<End> { new End(place.Name, place.Latitude, place.Longitude, place, 0) };
                }
                (name, latitude, longitude) = (place.Name, place.Latitude, place.Longitude);
            }
            else if (!double.TryParse(Arg(block, @"latitude\s*:\s*(-?[\d.]+)"), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(Arg(block, @"longitude\s*:\s*(-?[\d.]+)"), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                return new List<End>();
            }
            return data.Stops.Where(s => data.Lines.Any(l => l.Stops.Contains(s.Id)))
                .Select(s => new End(string.IsNullOrEmpty(name) ? $"{latitude:0.0000}, {longitude:0.0000}" : name, latitude, longitude, s, Metres(latitude, longitude, s.Latitude, s.Longitude)))
                .Where(e => e.WalkMetres <= MaxWalkMetres).OrderBy(e => e.WalkMetres).Take(3)
                .Select(e => e.WalkMetres < 50 ? e with { Name = e.Stop.Name, WalkMetres = 0 } : e).ToList();
        }

        /// <summary>The text between the braces of "name: { ... }" (one level of nested braces).</summary>
        private static string Block(string query, string name)
        {
            var match = Regex.Match(query, $@"\b{name}\s*:\s*\{{((?:[^{{}}]|\{{[^{{}}]*\}})*)\}}");
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        private static string Arg(string text, string pattern)
        {
            var match = Regex.Match(text ?? string.Empty, pattern);
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>A query time such as 2020-06-19T10:30:00+0000, in this machine's local time.</summary>
        private static DateTime? Time(string value)
        {
            if (value == null)
            {
                return null;
            }
            value = Regex.Replace(value, @"([+-]\d{2})(\d{2})$", "$1:$2");
            return DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time) ? time.LocalDateTime : null;
        }

        private static double WalkMinutes(double metres) => Math.Ceiling(metres / WalkMetresPerMinute);

        private static double Metres(double lat1, double lon1, double lat2, double lon2)
        {
            const double r = 6371000;
            var dLat = (lat2 - lat1) * Math.PI / 180;
            var dLon = (lon2 - lon1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * r * Math.Asin(Math.Sqrt(a));
        }
    }
}
