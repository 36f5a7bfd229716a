/*
 * Sends the app's usage events to App Center Analytics. Each public method names the event, either
 * with a fixed string or with a category passed in, and hands key/value details to Track. Track
 * turns every non-null value into an invariant-culture string property. Flight-card and service
 * events go through TrackWithFlight, which appends the flight details last stored by
 * SetupFlightMetaData. That static state is shared by all callers, and until it is first set it
 * holds nulls, which Track leaves out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrivoTix.Helpers;
using Microsoft.AppCenter.Analytics;

namespace BrivoTix
{
    /// <summary>
    /// The app's usage events. Each is sent under its category or kind with the details as
    /// properties; details that are null are left out.
    /// </summary>
    public static class AppCenterAnalytics
    {
        /// <summary>
        /// Written only by SetupFlightMetaData and read only by TrackWithFlight. Its default is
        /// three nulls, so flight properties are absent until a flight is set.
        /// </summary>
        static (string HoursToFlight, string Direction, string Iata) flightMetaData;

        public static void TrackPage(string page) => Track("PageView", ("Page", page));

        /// <summary>
        /// The category becomes the event name itself, and name goes under the Event property.
        /// </summary>
        public static void TrackUserEvent(string category, string name) => Track(category, ("Event", name));

        /// <summary>
        /// Once per start and resume: the user's A/B group and language.
        /// </summary>
        public static void TrackUserMetaDataSession() =>
            Track("UserMetaData", ("Group", Settings.AorB), ("Language", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));

        /// <summary>
        /// isShopping picks the event name: true sends Shopping and false sends FoodDrinks.
        /// Optional details left null are not sent.
        /// </summary>
        public static void TrackEventFacilities(string eventName, bool isShopping, string filterId = null, string fromPage = null, string iata = null) =>
            Track(isShopping ? "Shopping" : "FoodDrinks", ("Event", eventName), ("Filter", filterId), ("FromPage", fromPage), ("Iata", iata));

        public static void TrackEventTipsOffer(string category, string eventName, string fromPage = null, string iata = null) =>
            Track(category, ("Event", eventName), ("FromPage", fromPage), ("Iata", iata));

        public static void TrackEventEvCharging(string eventName, string iata) => Track("EvCharging", ("Event", eventName), ("Iata", iata));

        /// <summary>
        /// A bool? value is sent as "True" or "False"; null leaves LoggedIn out.
        /// </summary>
        public static void TrackEventBookParking(string eventName, string iata, bool? loggedIn = null) =>
            Track("BookParking", ("Event", eventName), ("Iata", iata), ("LoggedIn", loggedIn));

        public static void TracParkingUserInfoChanged(string eventName, string iata) =>
            Track("ParkingUserInfoChanged", ("Event", eventName), ("Iata", iata));

        /// <summary>
        /// From goes out at minute precision in invariant 24-hour form, or not at all when null.
        /// </summary>
        public static void TrackModifyParkingBooking(string eventName, string iata, bool? loggedIn = null, DateTime? from = null) =>
            Track("ModifyParkingBooking", ("Event", eventName), ("Iata", iata), ("LoggedIn", loggedIn), ("From", from?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)));

        public static void TrackParkingsBookCancel(string eventName, string iata) => Track("ParkingsBookCancel", ("Event", eventName), ("Iata", iata));

        /// <summary>
        /// Unlike most events, this one has no Event property; param and result carry the outcome.
        /// </summary>
        public static void TrackFindParkingBooking(string iata, string param, string result) =>
            Track("FindParkingBooking", ("Iata", iata), ("Param", param), ("Result", result));

        public static void TrackFlightSearch(string airport, string direction, string date, string eventName) =>
            Track("FlightSearch", ("Event", eventName), ("Airport", airport), ("Direction", direction), ("Date", date));

        public static void TrackEventContactEmail(string title, string iata, string fromPage, string category) =>
            Track("ContactEmail", ("Title", title), ("Iata", iata), ("FromPage", fromPage), ("Category", category));

        public static void TrackEventContactPhone(string title, string iata, string fromPage, string category) =>
            Track("ContactPhone", ("Title", title), ("Iata", iata), ("FromPage", fromPage), ("Category", category));

        /// <summary>
        /// Adds HoursToFlight, FlightDirection and FlightIata from the last SetupFlightMetaData
        /// call.
        /// </summary>
        public static void TrackEventServices(string eventName, string from, string iata = null) =>
            TrackWithFlight("Services", ("Event", eventName), ("From", from), ("Iata", iata));

        public static void TrackEventMyTravels(string eventName) => Track("MyTravels", ("Event", eventName));

        public static void TrackEventFlightCard(string eventName) => TrackWithFlight("FlightCard", ("Event", eventName));

        public static void TrackEventTripPlanner(string from, string action) => Track("TripPlanner", ("From", from), ("Action", action));

        public static void TrackScanningBoardingPassEvent(string category, string eventName, string fromIata, string toIata) =>
            Track(category, ("Event", eventName), ("FromIata", fromIata), ("ToIata", toIata));

        /// <summary>
        /// The flight the next flight-card and service events are about: hours left to its time,
        /// its direction and airport. It stays until another flight sets it.
        /// </summary>
        public static void SetupFlightMetaData(DateTime? time, string direction, string iata)
        {
            // Hours are floored against local DateTime.Now, so time must be local. A flight 90
            // minutes ahead gives 1, and one 30 minutes past gives -1. A null time stores null,
            // which drops HoursToFlight from later events.
            var hours = time.HasValue ? ((int)Math.Floor((time.Value - DateTime.Now).TotalHours)).ToString(CultureInfo.InvariantCulture) : null;
            flightMetaData = (hours, direction, iata);
        }

        /// <summary>
        /// Same flooring: a start 47.5 hours ahead sends Hours=47.
        /// </summary>
        public static void TrackTimeBeforeParking(string iata, DateTime start) =>
            Track("TimeBeforeParking", ("Iata", iata), ("Hours", (int)Math.Floor((start - DateTime.Now).TotalHours)));

        public static void TrackParkingProductPurchased(string product) => Track("ParkingProductPurchased", ("Product", product));

        public static void TrackParkingProductSelected(string product) => Track("ParkingProductSelected", ("Product", product));

        public static void TrackUsersLoggedInTroughOutParking(string eventName, bool loggedIn) =>
            Track("ParkingLoggedIn", ("Event", eventName), ("LoggedIn", loggedIn));

        static void TrackWithFlight(string name, params (string Key, object Value)[] details)
        {
            // The caller's details come first and the three flight entries follow, so a caller key
            // with the same name is overwritten by the flight value.
            var all = new List<(string, object)>(details)
            {
                ("HoursToFlight", flightMetaData.HoursToFlight),
                ("FlightDirection", flightMetaData.Direction),
                ("FlightIata", flightMetaData.Iata)
            };
            Track(name, all.ToArray());
        }

        static void Track(string name, params (string Key, object Value)[] details)
        {
            var properties = new Dictionary<string, string>();
            // A key given twice keeps its last non-null value, because the dictionary indexer
            // overwrites.
            foreach (var (key, value) in details)
            {
                // Null values are skipped rather than sent as empty strings. Invariant conversion
                // keeps numbers and booleans the same on every phone language.
                if (value != null)
                    properties[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            Analytics.TrackEvent(name, properties);
        }
    }
}
