/*
 * Builds one flight row for an arrivals or departures search from a FormattedFlightItem. The
 * constructor copies the ids and, depending on TravelContext, picks the airport and IATA code of
 * the other end plus the local time and UTC date of the side being listed. TravelStatusView wraps
 * the same flight. The other getters read Status live and choose its arrival or departure members
 * by IsArrivalContext, and GetArrivalDepartureStatus decides which status line is shown.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using FlightsApi.Shared.Business.Flights.Models;
using BrivoTix.Resources;
using BrivoTix.Helpers;

namespace BrivoTix.ViewModels
{
    public class SearchTravelViewModel
    {
        public string Id { get; protected set; }
        public string Time { get; protected set; }
        public string Airline { get; protected set; }
        public string FlightId { get; protected set; }
        public string Airport { get; private set; }
        public string FlightIdAirline { get; protected set; }
        public string SearchIata { get; private set; }
        public string BeltGateStatus
        {
            get
            {
                if (!IsArrivalContext)
                    return Status.Gate;
                else return Status.Belt;
            }
        }

        public string ArrivalDepartureStatus => GetArrivalDepartureStatus();

        public string FlightHelpText
        {
            get
            {
                // Joins the row's visible parts into one comma-separated descriptive string.
                return $"{Time}, {Airport}, {FlightIdAirline}, {ArrivalDepartureStatus}, {BeltGateStatus}";
            }
        }
        /// <summary>
        /// Has a public setter. Changing it after construction flips BeltGateStatus,
        /// IsTimeAdjusted, IsScheduleChanged and the status text, but Airport, Time and SearchIata
        /// keep the constructor's choice.
        /// </summary>
        public bool IsArrivalContext { get; set; }
        public bool IsTimeAdjusted { 
            get
            {
                if (!IsArrivalContext)
                {
                    return Status.IsDepartureTimeReplaced;
                }
                else
                {
                    return Status.IsArrivalTimeReplaced;
                }
            }
        }
        public bool IsScheduleChanged { 
            get
            {
                if (!IsArrivalContext)
                {
                    return Status.IsDepartureScheduleChanged;
                }
                else
                {
                    return Status.IsArrivalScheduleChanged;
                }
            }
        }

        public TravelStatusView Status { get; set; }
        public DateTime UtcScopedDateTime { get; protected set; }

        public SearchTravelViewModel(FormattedFlightItem flight, TravelContext context)
        {
            if (flight == null)
                throw new ArgumentNullException(nameof(flight));

            Id = flight.Id;

            // With no flight ids, Airline and FlightId become empty and FlightIdAirline becomes a
            // single space.
            FormattedFlightItemId flightIdObj = flight.FlightIds.FirstOrDefault();
            Airline = flightIdObj?.AirlineName ?? string.Empty;
            FlightId = flightIdObj?.FlightId ?? string.Empty;

            FlightIdAirline = FlightId + " " + Airline;
            Status = new TravelStatusView(flight);

            // Several ids replace the "id airline" text with the ids alone. For example, AB1 and
            // CD2 give "AB1, CD2, ", and then the trailing comma and space are cut off.
            if (flight.FlightIds.Count() > 1)
            {
                FlightIdAirline = string.Empty;
                foreach (FormattedFlightItemId flightItem in flight.FlightIds)
                {
                    FlightIdAirline = FlightIdAirline + flightItem.FlightId + ", ";
                }
                FlightIdAirline = FlightIdAirline.Remove(FlightIdAirline.Length - 2);
            }

            switch (context)
            {
                // A departure row shows where the flight goes and when it leaves. A missing
                // departure date leaves Time empty and UtcScopedDateTime at DateTime.MinValue.
                case TravelContext.Departures:
                    Airport = flight.Arrival.AirportName;
                    Time = flight?.Departure.FlightDepartureDateLocal?.ToString("HH\\:mm") ?? string.Empty;
                    UtcScopedDateTime = flight.Departure.FlightDepartureDate ?? DateTime.MinValue;
                    IsArrivalContext = false;
                    SearchIata = flight.Arrival.AirportIata;
                    break;

                case TravelContext.Arrivals:
                // Any context other than Departures is handled as Arrivals, showing the origin
                // airport and the arrival time.
                default:
                    Airport = flight.Departure.AirportName;
                    Time = flight.Arrival.FlightArrivalDateLocal?.ToString("HH\\:mm") ?? string.Empty;
                    UtcScopedDateTime = flight.Arrival.FlightArrivalDate ?? DateTime.MinValue;
                    IsArrivalContext = true;
                    SearchIata = flight.Departure.AirportIata;
                    break;
            }
        }

        /// <summary>
        /// Precedence runs as follows. First comes the flight status of the listed side, with its
        /// new time appended when one is set. Failing that, the belt status is used for arrivals or
        /// the gate status for departures, when the matching Should flags allow. Otherwise the
        /// result is empty.
        /// </summary>
        string GetArrivalDepartureStatus()
        {
            if (IsArrivalContext && Status.HasArrivalStatus)
            {
                if (Status.IsArrivalNewTime)
                {
                    return Status.ArrivalStatus + " " + Status.StatusArrivalDate;
                }
                else
                {
                    return Status.ArrivalStatus;
                }
            }
            else if (!IsArrivalContext && Status.HasDepartureStatus)
            {
                if (Status.IsDepartureNewTime)
                {
                    return Status.DepartureStatus + " " + Status.StatusDepartureDate;
                }
                else
                {
                    return Status.DepartureStatus;
                }
            }
            else
            {
                if (IsArrivalContext)
                {
                    return Status.ShouldShowBeltStatus ? Status.BeltStatus : string.Empty;
                }
                else if (!IsArrivalContext)
                {
                    return (Status.ShouldShowGateStatus || Status.ShouldShowGateStatusWhenNoDepartureStatus) ? Status.GateStatus : string.Empty;

                }

                return string.Empty;
            }
        }

    }
}
