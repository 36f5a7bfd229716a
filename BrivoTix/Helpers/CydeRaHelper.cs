using System;
using System.Globalization;
using BrivoTix.ViewModels;

namespace BrivoTix.Helpers
{
    /// <summary>
    /// Builds the journey planner's GraphQL queries: a stop's departure board and the trips between
    /// two places. The fields asked for are the ones the Services.CydeRa models read.
    /// </summary>
    public static class CydeRaHelper
    {
        const string LineFields = "line { id publicCode name transportMode presentation { colour textColour } authority { name } }";

        public static string GetStationBoardQuery(string stationId, DateTime startTime)
        {
            return "{ stopPlace(id: \"" + stationId + "\") { id name estimatedCalls(startTime: \"" +
                   startTime.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture) +
                   "\" numberOfDepartures: 20) { expectedDepartureTime destinationDisplay { frontText } " +
                   "serviceJourney { journeyPattern { " + LineFields + " } } } } }";
        }

        /// <summary>
        /// dateTime is already formatted by the caller; arriveBy makes it the arrival time.
        /// </summary>
        public static string GetRouteQuery(StopViewModel from, StopViewModel to, int numberOfRoutes, string dateTime, bool arriveBy)
        {
            return "{ trip(from: " + Place(from) + " to: " + Place(to) + " numTripPatterns: " + numberOfRoutes +
                   " dateTime: \"" + dateTime + "\" arriveBy: " + (arriveBy ? "true" : "false") +
                   ") { tripPatterns { startTime endTime weight legs { mode distance realtime aimedStartTime expectedStartTime " +
                   "aimedEndTime expectedEndTime fromPlace { name latitude longitude } toPlace { name latitude longitude } " +
                   LineFields + " intermediateQuays { name latitude longitude } " +
                   "situations { reportType summary { language value } description { language value } advice { language value } } } } } }";
        }

        /// <summary>
        /// A stop is sent by its id; a place without one (an address, the user's position) by its coordinates.
        /// </summary>
        static string Place(StopViewModel stop)
        {
            var name = (stop.Label ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
            if (!string.IsNullOrEmpty(stop.CydeRaId))
                return "{place: \"" + stop.CydeRaId + "\" name: \"" + name + "\"}";

            return "{coordinates: {latitude: " + stop.Location.Latitude.ToString(CultureInfo.InvariantCulture) +
                   " longitude: " + stop.Location.Longitude.ToString(CultureInfo.InvariantCulture) + "} name: \"" + name + "\"}";
        }
    }
}
