/*
 * Keeps the followed travels as one JSON list under a preference key and the queued server
 * unfollows as a second list, each read, changed and written back whole under one lock. Add and
 * Delete change the local list directly, and Delete queues the leg id of a server-followed travel.
 * Sync sends the queued unfollows, pulls server-followed flights not yet known, refreshes every
 * stored flight, merges all into storage and raises Synced with an error text or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BrivoTix.Services
{
    /// <summary>
    /// The travels followed on this device, kept as JSON in the preferences store that Settings
    /// uses. Sync merges them with the flights the logged-in user follows on the server and
    /// refreshes every flight from the flight API.
    /// </summary>
    public class TravelService : ITravelService
    {
        private const string TravelsKey = "FollowedTravels";
        // Server-followed flights deleted here; the next sync unfollows them on the server.
        private const string UnfollowKey = "FollowedTravelsToUnfollow";

        private readonly IPreferenceManagerService _preferences;
        private readonly IFlightWebService _flightWebService;
        private readonly IFollowFlightService _followFlightService;
        private readonly IProfileCore _profileCore;
        /// <summary>
        /// Guards every load-change-save of the two keys so two calls on this instance cannot
        /// overwrite each other's writes; Sync awaits network calls outside it and takes it only
        /// for short storage steps.
        /// </summary>
        private readonly object _lock = new object();

        public TravelService(IPreferenceManagerService preferences, IFlightWebService flightWebService,
            IFollowFlightService followFlightService, IProfileCore profileCore)
        {
            _preferences = preferences;
            _flightWebService = flightWebService;
            _followFlightService = followFlightService;
            _profileCore = profileCore;
        }

        public event EventHandler Synced;

        public List<Travel> Get()
        {
            lock (_lock)
            {
                // Returns a freshly deserialized list; changing it stores nothing until it goes
                // through Add or Delete.
                return Load<Travel>(TravelsKey);
            }
        }

        public int TravelsCount()
        {
            return Get().Count;
        }

        public bool Add(Travel travel)
        {
            // A travel with no flight id is refused, since ids are how travels are matched and
            // refreshed.
            if (travel?.Flight?.Id == null)
            {
                return false;
            }
            try
            {
                lock (_lock)
                {
                    var travels = Load<Travel>(TravelsKey);
                    // Matches on flight id and context, so re-adding replaces the old entry and
                    // moves it to the end, while one flight followed both as departure and as
                    // arrival stays two entries.
                    travels.RemoveAll(t => IsSame(t, travel));
                    travels.Add(travel);
                    Save(TravelsKey, travels);
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(Add), ex, null);
                return false;
            }
        }

        public bool Delete(Travel travel)
        {
            if (travel == null)
            {
                return false;
            }
            try
            {
                lock (_lock)
                {
                    var travels = Load<Travel>(TravelsKey);
                    // Nothing matched: the stored list is left unwritten and false is returned.
                    if (travels.RemoveAll(t => IsSame(t, travel)) == 0)
                    {
                        return false;
                    }
                    Save(TravelsKey, travels);
                    // Only a travel that came from the server has a leg to unfollow there; a
                    // device-only travel is just removed.
                    if (travel.EarlyBirdFlight?.FlightLegId != null)
                    {
                        var unfollow = Load<string>(UnfollowKey);
                        unfollow.Add(travel.EarlyBirdFlight.FlightLegId);
                        Save(UnfollowKey, unfollow);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(Delete), ex, null);
                return false;
            }
        }

        public async Task Sync()
        {
            string error = null;
            try
            {
                var added = new List<Travel>();
                if (_profileCore.IsUserLoggedIn())
                {
                    // Each queued id leaves the queue only when Unfollow reports success, so
                    // failed ones are retried on the next sync; List.Remove drops one occurrence
                    // per success.
                    foreach (var legId in Ids(UnfollowKey))
                    {
                        if (await _followFlightService.Unfollow(legId))
                        {
                            Update(UnfollowKey, (List<string> ids) => ids.Remove(legId));
                        }
                    }

                    var followed = await _followFlightService.GetFlights();
                    if (followed == null)
                    {
                        // A failed server fetch sets the error, but the local refresh below still
                        // runs.
                        error = this.GetText("Error.CouldNotSyncFlights");
                    }
                    else
                    {
                        // Known flights are matched by leg id alone, and queued unfollows are
                        // skipped so a flight deleted here is not pulled back before the server
                        // drops it.
                        var known = Get().Select(t => t.Flight?.Id).ToList();
                        var unfollowed = Ids(UnfollowKey);
                        foreach (var flight in followed.Where(f => !known.Contains(f.FlightLegId) && !unfollowed.Contains(f.FlightLegId)))
                        {
                            var leg = await _flightWebService.FlightLeg(flight.FlightLegId);
                            if (leg != null)
                            {
                                added.Add(new Travel
                                {
                                    Flight = leg,
                                    EarlyBirdFlight = flight,
                                    TravelContext = (flight.Metadata?.Intention).GetValueOrDefault()
                                });
                            }
                        }
                    }
                }

                // Fresh flight data for every stored travel; a leg the API does not answer keeps its
                // old data. Name and seat come from a scanned boarding pass, not from the API.
                var refreshed = new List<FlightsApi.Shared.Business.Flights.Models.FormattedLegFlightItem>();
                // Distinct fetches a flight followed in both directions once; ToList fixes the id
                // set before the awaits.
                foreach (var id in Get().Select(t => t.Flight?.Id).Where(id => id != null).Distinct().ToList())
                {
                    var leg = await _flightWebService.FlightLeg(id);
                    if (leg != null)
                    {
                        refreshed.Add(leg);
                    }
                }

                // Storage is loaded again here rather than reusing the lists read above, so
                // travels added or deleted during the awaits are kept as they now stand.
                Update(TravelsKey, (List<Travel> travels) =>
                {
                    foreach (var travel in travels)
                    {
                        var leg = refreshed.FirstOrDefault(l => l.Id == travel.Flight?.Id);
                        if (leg != null)
                        {
                            leg.TravelersName = travel.Flight.TravelersName;
                            leg.TravelersSeat = travel.Flight.TravelersSeat;
                            travel.Flight = leg;
                        }
                    }
                    // A pulled travel is added only if no stored travel has the same id and
                    // context, which also covers one added by hand during the sync.
                    travels.AddRange(added.Where(a => !travels.Any(t => IsSame(t, a))));
                });
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(Sync), ex, null);
                // Any exception gives the same error text as a failed server fetch, and Synced is
                // still raised below.
                error = this.GetText("Error.CouldNotSyncFlights");
            }
            Synced?.Invoke(this, new TravelsSyncedEventArgs { ErrorMessage = error });
        }

        private static bool IsSame(Travel a, Travel b)
        {
            // Two travels with no flight count as the same when their contexts match, since null
            // equals null.
            return a.Flight?.Id == b.Flight?.Id && a.TravelContext == b.TravelContext;
        }

        private List<string> Ids(string key)
        {
            lock (_lock)
            {
                return Load<string>(key);
            }
        }

        private void Update<T>(string key, Action<List<T>> change)
        {
            lock (_lock)
            {
                var items = Load<T>(key);
                change(items);
                Save(key, items);
            }
        }

        private List<T> Load<T>(string key)
        {
            var json = _preferences.GetString(key);
            // A missing or empty string, or JSON reading null, gives an empty list; malformed JSON
            // throws, which Add, Delete and Sync catch but Get passes to its caller.
            return string.IsNullOrEmpty(json) ? new List<T>() : JsonConvert.DeserializeObject<List<T>>(json) ?? new List<T>();
        }

        private void Save<T>(string key, List<T> items)
        {
            _preferences.SetString(key, JsonConvert.SerializeObject(items));
        }
    }
}
