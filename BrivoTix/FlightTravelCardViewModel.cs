using System;
using System.Linq;
using BrivoTix.Services;
using MvvmHelpers;

namespace BrivoTix
{
    /// <summary>
    /// A followed flight as a card in the travels list and on the flight page. A travel followed
    /// as an arrival shows the arrival's time, status and belt; any other the departure's time,
    /// status and gate.
    /// </summary>
    public class FlightTravelCardViewModel : ObservableObject
    {
        private bool _isDeletingCard;

        public FlightTravelCardViewModel(Travel travel)
        {
            Travel = travel ?? throw new ArgumentNullException(nameof(travel));
            if (travel.Flight == null)
            {
                throw new ArgumentException("A travel card needs the travel's flight", nameof(travel));
            }

            Status = new TravelStatusView(travel.Flight);
            IsTravel = travel.TravelContext.ToDirection() == Direction.Departure;

            var ids = travel.Flight.FlightIds ?? new System.Collections.Generic.List<FlightsApi.Shared.Business.Flights.Models.FormattedFlightItemId>();
            var first = ids.FirstOrDefault();
            FlightName = $"{first?.FlightId} {first?.AirlineName}".Trim();
            SecondFlightName = string.Join(", ", ids.Skip(1).Select(id => id.FlightId));

            var time = IsTravel ? travel.Flight.Departure?.FlightDepartureDateLocal : travel.Flight.Arrival?.FlightArrivalDateLocal;
            Date = time?.ToString("dd. MMM") ?? string.Empty;
            Time = time?.ToString("HH\\:mm") ?? string.Empty;
        }

        public Travel Travel { get; }

        /// <summary>
        /// True for a departure (the user's own travel or one picked among the departures).
        /// </summary>
        public bool IsTravel { get; }

        public TravelStatusView Status { get; }

        public string FlightName { get; }

        /// <summary>
        /// The other flight numbers of a code-shared flight.
        /// </summary>
        public string SecondFlightName { get; }

        public bool SecondFlightNameVisible => SecondFlightName.IsPresent();

        public string Date { get; }

        public string Time { get; }

        public bool IsTimeReplaced => IsTravel ? Status.IsDepartureTimeReplaced : Status.IsArrivalTimeReplaced;

        public bool HasDepartureArrivalStatus => IsTravel ? Status.HasDepartureStatus : Status.HasArrivalStatus;

        public bool IsScheduleChanged => IsTravel ? Status.IsDepartureScheduleChanged : Status.IsArrivalScheduleChanged;

        public string DepartureArrivalStatus => IsTravel ? Status.DepartureStatus : Status.ArrivalStatus;

        public bool IsNewTime => IsTravel ? Status.IsDepartureNewTime : Status.IsArrivalNewTime;

        public string StatusDate => IsTravel ? Status.StatusDepartureDate : Status.StatusArrivalDate;

        public string GateBelt => IsTravel ? Status.GateWithEmpty : Status.BeltWithEmpty;

        public string GateBeltStatus => IsTravel ? Status.GateStatusWithEmpty : Status.BeltStatusWithEmpty;

        public bool IsDeletingCard
        {
            get => _isDeletingCard;
            set => SetProperty(ref _isDeletingCard, value);
        }
    }
}
