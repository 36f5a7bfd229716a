// Stand-in for the flight data types of the maker's flights API library (FlightsApi.Shared): a
// flight leg as the flight web services send it, read by the app. Plain data, filled from JSON.
using System;
using System.Collections.Generic;

namespace FlightsApi.Shared.Business.Flights.Models
{
    /// <summary>One flight: its flight numbers, both ends and its status.</summary>
    public class FormattedFlightItem
    {
        public string Id { get; set; }

        /// <summary>The flight numbers of the flight; more than one when it is code-shared.</summary>
        public List<FormattedFlightItemId> FlightIds { get; set; } = new List<FormattedFlightItemId>();

        public FlightDeparture Departure { get; set; }

        public FlightArrival Arrival { get; set; }

        public FlightAirportMetadata DepartureMetadata { get; set; }

        public FlightAirportMetadata ArrivalMetadata { get; set; }

        public string FlightStatus { get; set; }

        public DateTime? FlightStatusTimeLocal { get; set; }

        public bool IsDelayed { get; set; }

        public bool IsDomestic { get; set; }
    }

    /// <summary>A flight leg as fetched by its id, with the traveller from a boarding pass.</summary>
    public class FormattedLegFlightItem : FormattedFlightItem
    {
        public string TravelersName { get; set; }

        public string TravelersSeat { get; set; }
    }

    public class FormattedFlightItemId
    {
        /// <summary>Flight number, e.g. "SK4011".</summary>
        public string FlightId { get; set; }

        public string AirlineName { get; set; }
    }

    /// <summary>What is known of an airport at one end of a flight.</summary>
    public class FlightAirportMetadata
    {
        public bool International { get; set; }
    }

    /// <summary>The departure end of a flight. Dates without "Local" are UTC.</summary>
    public class FlightDeparture
    {
        public string AirportIata { get; set; }

        public string AirportName { get; set; }

        public DateTime? FlightDepartureDate { get; set; }

        public DateTime? FlightDepartureDateLocal { get; set; }

        /// <summary>"C" cancelled, "D" departed, "E" new time; null when there is no news.</summary>
        public string StatusCode { get; set; }

        public string StatusCodeDescription { get; set; }

        public DateTime? StatusTime { get; set; }

        public DateTime? StatusTimeLocal { get; set; }

        public bool IsDepartured { get; set; }

        public bool IsDelayed { get; set; }

        public FlightGate Gate { get; set; }

        public string[] CheckInZones { get; set; }
    }

    /// <summary>The arrival end of a flight. Dates without "Local" are UTC.</summary>
    public class FlightArrival
    {
        public string AirportIata { get; set; }

        public string AirportName { get; set; }

        public DateTime? FlightArrivalDate { get; set; }

        public DateTime? FlightArrivalDateLocal { get; set; }

        public string StatusCode { get; set; }

        public string StatusCodeDescription { get; set; }

        public DateTime? StatusTime { get; set; }

        public DateTime? StatusTimeLocal { get; set; }

        public bool IsArrived { get; set; }

        public bool IsDelayed { get; set; }

        public FlightBelt Belt { get; set; }
    }

    public class FlightGate
    {
        public string Gate { get; set; }

        public string Status { get; set; }

        public string StatusDescription { get; set; }
    }

    public class FlightBelt
    {
        public string Belt { get; set; }

        public string Status { get; set; }

        public string StatusDescription { get; set; }
    }
}
