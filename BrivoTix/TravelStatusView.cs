/*
 * Wraps one FormattedFlightItem, which may be null, and exposes read-only display values for a
 * flight status screen: visibility flags, gate, belt and check-in text, times, a status text and
 * color, and accessibility strings. Every property is recomputed from the stored flight on each
 * read, and nothing here raises change notifications, so bindings see new data only through a new
 * instance. A null flight yields "-", an empty or single-space string, or false through most
 * members. Countdowns compare DateTime.UtcNow with the non-local date fields, while displayed
 * clock times use the local fields.
 */
using BrivoTix.Enums;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using FlightsApi.Shared.Business.Flights.Models;
using MvvmHelpers;
using System;

namespace BrivoTix
{
    public class TravelStatusView : ObservableObject
    {
        /// <summary>
        /// When this is non-null, many members read Departure and Arrival without null checks, so
        /// both must be set.
        /// </summary>
        private readonly FormattedFlightItem _flight;
        public bool DeparturePlaneImage => _flight != null && _flight.Departure.IsDepartured;
        /// <summary>
        /// Once the flight has departed but not yet arrived, the departure and arrival images show
        /// while the midair one is hidden.
        /// </summary>
        public bool MidairPlaneImage => _flight != null && (!_flight.Departure.IsDepartured || _flight.Arrival.IsArrived);
        public bool ArrivalPlaneImage => _flight != null && !_flight.Arrival.IsArrived;
        /// <summary>
        /// The plain status variants fall back to a single space, and the WithEmpty variants fall
        /// back to "-".
        /// </summary>
        public string GateStatus => ResolveGateStatus();
        public string BeltStatus => ResolveBeltStatus();
        public string GateStatusWithEmpty => ResolveGateStatusShort();
        public string BeltStatusWithEmpty => ResolveBeltStatusShort();
        #region Departure

        /// <summary>
        /// Gate and check-in information is only relevant until departure.
        /// </summary>
        public bool ShouldShowGateAndCheckIn => _flight != null && !_flight.Departure.IsDepartured;

        public string CheckIn => FormatedCheckIn();

        public string Gate => FormattedGate();

        public string GateWithEmpty => FormattedGateWithEmpty();

        public string GateShort => ShortGate();

        #endregion

        #region Arrival

        public string Belt => FormattedBelt();
        /// <summary>
        /// The belt is shown only after arrival and only when a belt code exists.
        /// </summary>
        public bool ShouldShowBelt => _flight != null && (_flight.Arrival.IsArrived && HasBelt);

        public string BeltWithEmpty => FormattedBeltWithEmpty();

        public string BeltShort => ShortBelt();

        #endregion

        #region Load

        /// <summary>
        /// Delay flags are suppressed once the flight has arrived.
        /// </summary>
        public bool DepartureIsDelayed => _flight != null && (_flight.Departure.IsDelayed && !_flight.Arrival.IsArrived);

        public bool ArrivalIsDelayed => _flight != null && (_flight.Arrival.IsDelayed && !_flight.Arrival.IsArrived);

        public bool HasGate => _flight != null && (_flight.Departure.Gate != null && !string.IsNullOrEmpty(_flight.Departure.Gate.Gate));

        public bool HasBelt => _flight != null && (_flight.Arrival.Belt != null && !string.IsNullOrEmpty(_flight.Arrival.Belt.Belt));

        private bool HasCheckIn => _flight != null && (_flight.Departure.CheckInZones != null && _flight.Departure.CheckInZones.Length > 0);

        public bool HasGateStatus => _flight != null && (_flight.Departure.Gate != null && !string.IsNullOrEmpty(_flight.Departure.Gate.Status));

        public bool HasBeltStatus => _flight != null && (_flight.Arrival.Belt != null && !string.IsNullOrEmpty(_flight.Arrival.Belt.Status));

        public bool ShouldShowGateStatus => _flight != null && (!_flight.Departure.IsDepartured && HasGateStatus);

        /// <summary>
        /// Unlike ShouldShowGateStatus, this ignores whether the flight has departed and depends
        /// only on the absence of a departure status code.
        /// </summary>
        public bool ShouldShowGateStatusWhenNoDepartureStatus => _flight != null && (!HasDepartureStatus && HasGateStatus);

        public bool ShouldShowBeltStatus => _flight != null && (_flight.Arrival.IsArrived && HasBeltStatus);

        /// <summary>
        /// Like the belt variant, this one also tolerates missing metadata.
        /// </summary>
        public bool ShouldShowCheckinGateNotAvailableForInternationalStatus => _flight?.DepartureMetadata != null && _flight.DepartureMetadata.International;

        /// <summary>
        /// Unlike the check-in and gate flag, this one also waits until the flight has departed.
        /// </summary>
        public bool ShouldShowBeltNotAvailableForInternationalStatus => _flight?.ArrivalMetadata != null && _flight.ArrivalMetadata.International && _flight.Departure.IsDepartured;

        #endregion

        #region Status

        /// <summary>
        /// ShouldHaveDeparted returns false for a null flight, so the departure countdown is
        /// requested even then; ResolveTimeUntil turns that into "-".
        /// </summary>
        public bool ShouldShowTimeUntilDeparture => !ShouldHaveDeparted();

        public bool ShouldShowTimeUntilArrival => _flight != null && (_flight.Departure.IsDepartured && !_flight.Arrival.IsArrived);

        public string TimeUntilDeparture => ResolveTimeUntil(departure);
        public string TimeUntilArrival
        {
            // In the air, this shows the countdown, or the landing text once the arrival time has
            // passed. After arrival it shows the landed text. Before departure, or with no flight,
            // it falls through to ResolveTimeUntil, which gives "-" for a null flight.
            get
            {
                if (ShouldShowTimeUntilArrival)
                {
                    if (!ShouldHaveArrivedButHasNot())
                    {
                        return ResolveTimeUntil(arrival);
                    }

                    return Strings.FlightPage_Status_Landing;
                }

                if (_flight != null && _flight.Arrival.IsArrived)
                {
                    return Strings.FlightPage_Status_Landed;
                }
                else
                {
                    return ResolveTimeUntil(arrival);
                }
            }
        }

        public string Duration => FormatedDuration();

        #endregion

        #region Assortment
        
        public string DepartureAirport => _flight?.Departure?.AirportName;

        public string FormattedDepartureAirport => GetFormattedDepartureAirport();

        public string ArrivalAirport => _flight?.Arrival?.AirportName;

        public DateTime? DepartureDate
        {
            get { return _flight?.Departure?.FlightDepartureDateLocal; }
        }

        public DateTime? ArrivalDate
        {
            get { return _flight?.Arrival?.FlightArrivalDateLocal; }
        }

        public string StatusDepartureDate
        {
            // Prefers StatusTimeLocal and falls back to the scheduled local time, both formatted
            // as HH:mm. It returns "-" only when there is no flight, and null when both times are
            // missing.
            get
            {
                if (_flight != null)
                {
                    if (string.IsNullOrWhiteSpace(_flight?.Departure?.StatusTimeLocal?.ToString()))
                    {
                        return DepartureDate?.ToString(@"HH\:mm");
                    }

                    return _flight?.Departure?.StatusTimeLocal?.ToString(@"HH\:mm");
                }

                return "-";
            }
        }

        public string StatusArrivalDate
        {
            get
            {
                if (_flight != null)
                {
                    if (string.IsNullOrWhiteSpace(_flight?.Arrival?.StatusTimeLocal?.ToString()))
                    {
                        return ArrivalDate?.ToString(@"HH\:mm");
                    }

                    return _flight?.Arrival?.StatusTimeLocal?.ToString(@"HH\:mm");
                }

                return "-";
            }
        }

        /// <summary>
        /// Compares local calendar dates. This is true when exactly one date is null and false when
        /// both are null.
        /// </summary>
        public bool IsDifferentDays => DepartureDate?.Date != ArrivalDate?.Date;

        public bool HasDepartureStatus => !string.IsNullOrWhiteSpace(_flight?.Departure?.StatusCode);
        public bool HasArrivalStatus => !string.IsNullOrWhiteSpace(_flight?.Arrival?.StatusCode);
        public string DepartureStatus => _flight?.Departure?.StatusCodeDescription;
        public string ArrivalStatus => _flight?.Arrival?.StatusCodeDescription;
        /// <summary>
        /// A status code of "C" marks cancellation, and IsCancelled treats either end as cancelling
        /// the flight.
        /// </summary>
        public bool DepartureIsCancelled => "C".Equals(_flight?.Departure?.StatusCode);
        public bool ArrivalIsCancelled => "C".Equals(_flight?.Arrival?.StatusCode);
        /// <summary>
        /// StatusDepartureDate is compared with DepartureDate in the same HH:mm format, so a departure
        /// status code counts as a new time only when the times differ. Throws if the flight is null
        /// but a status is present cannot happen, since HasDepartureStatus is then false.
        /// </summary>
        public bool IsDepartureNewTime => "E".Equals(_flight?.Departure?.StatusCode) || (HasDepartureStatus && !string.Equals(StatusDepartureDate, DepartureDate?.ToString(@"HH\:mm")));
        /// <summary>
        /// Mirrors IsDepartureNewTime: the "E" code always counts, and any other status code counts
        /// only when its HH:mm differs from the scheduled one.
        /// </summary>
        public bool IsArrivalNewTime => "E".Equals(_flight?.Arrival?.StatusCode) || (HasArrivalStatus && !string.Equals(StatusArrivalDate, ArrivalDate?.ToString(@"HH\:mm")));
        public bool IsDepartureScheduleChanged => DepartureIsCancelled || DepartureIsDelayed;
        public bool IsArrivalScheduleChanged => ArrivalIsCancelled || ArrivalIsDelayed;
        /// <summary>
        /// True when the displayed time should be treated as changed, whether from a new time, a
        /// cancellation or a delay.
        /// </summary>
        public bool IsDepartureTimeReplaced => IsDepartureNewTime || IsDepartureScheduleChanged;
        public bool IsArrivalTimeReplaced => IsArrivalNewTime || IsArrivalScheduleChanged;

        #endregion Assortment

        #region Accessible values

        /// <summary>
        /// The resource prefix and the value are concatenated with no separator, so any spacing
        /// must come from the resource text.
        /// </summary>
        public string BeltAccessibility => !HasBelt ? Strings.FlightPage_Belt_NoInfo_Accessible : Strings.FlightPage_BaggageBeltLong + BeltShort;

        public string GateAccessibility => !HasGate ? Strings.FlightPage_Gate_NoInfo_Accessible : Strings.FlightPage_Gate + GateShort;

        public string CheckInAccessibility => !HasCheckIn ? Strings.FlightPage_CheckIn_NoInfo_Accessible : Strings.FlightPage_CheckIn_Accessibility + CheckIn;
        public string TimeUntilDepartureAccessibility => _flight != null ? Strings.FlightPage_Status_UntilDeparture + TimeUntilDeparture : Strings.FlightPage_Status_UntilDeparture_NoInfo_Accessible;
        public string TimeUntilArrivalAccessibility => _flight != null ? Strings.FlightPage_Status_UntilArrival + TimeUntilArrival : Strings.FlightPage_Status_UntilArrival_NoInfo_Accessible;
        public string StatusArrivalDateAccessibility => _flight != null ? Strings.FlightPage_Status_Arrival + StatusArrivalDate : Strings.FlightPage_Status_Arrival_NoInfo_Accessible;
        /// <summary>
        /// Duration returns "-" when either scheduled date is missing, which selects the no-info
        /// text.
        /// </summary>
        public string DurationAccessibility => !Duration.Equals("-") ? Strings.FlightPage_Status_Duration_Accessible + Duration : Strings.FlightPage_Status_Duration_NoInfo_Accessible;

        #endregion

        #region private helper properties
      
        /// <summary>
        /// With status code "E", StatusTime replaces the scheduled date. Both are non-local values
        /// and are compared against DateTime.UtcNow.
        /// </summary>
        private DateTime? departure => !"E".Equals(_flight?.Departure?.StatusCode) ? _flight?.Departure?.FlightDepartureDate : _flight?.Departure?.StatusTime;
        private DateTime? arrival => !"E".Equals(_flight?.Arrival?.StatusCode) ? _flight?.Arrival?.FlightArrivalDate : _flight?.Arrival?.StatusTime;
        #endregion

        public TravelStatusView(FormattedFlightItem flight)
        {
            _flight = flight;
        }
        /// <summary>
        /// True once the arrival time is earlier than now. It does not check IsArrived itself;
        /// TimeUntilArrival calls it only while the flight is in the air.
        /// </summary>
        private bool ShouldHaveArrivedButHasNot()
        {
            if (_flight == null)
            {
                return false;
            }

            if (arrival.HasValue)
            {
                return arrival.Value.Subtract(DateTime.UtcNow).TotalMinutes < 0;
            }

            return false;
        }

        /// <summary>
        /// Returns the bare gate code for accessibility text, while the Formatted variants prefix
        /// the gate label.
        /// </summary>
        private string ShortGate()
        {
            if (HasGate)
            {
                return _flight.Departure.Gate.Gate;
            }

            return "-";
        }

        /// <summary>
        /// Produces the same text as FormattedGateWithEmpty and differs only in the fallback: an
        /// empty string here, "-" there.
        /// </summary>
        private string FormattedGate()
        {
            if (HasGate)
            {
                return string.Join(" ", Strings.FlightPage_Gate, _flight.Departure.Gate.Gate);
            }

            return string.Empty;
        }

        private string FormattedGateWithEmpty()
        {
            if (HasGate)
            {
                return string.Join(" ", Strings.FlightPage_Gate, _flight.Departure.Gate.Gate);
            }

            return "-";
        }

        private string FormatedCheckIn()
        {
            if (HasCheckIn)
            {
                // For example, zones ["A", "B"] become "A / B".
                return string.Join(" / ", _flight.Departure.CheckInZones);
            }

            return "-";
        }

        private string FormattedBelt()
        {
            if (HasBelt)
            {
                return string.Join(" ", Strings.FlightPage_BaggageBelt, _flight.Arrival.Belt.Belt);
            }

            return string.Empty;
        }

        private string FormattedBeltWithEmpty()
        {
            if (HasBelt)
            {
                return string.Join(" ", Strings.FlightPage_BaggageBelt, _flight.Arrival.Belt.Belt);
            }

            return "-";
        }

        public string ShortBelt()
        {
            if (HasBelt)
            {
                return _flight?.Arrival?.Belt?.Belt;
            }

            return "-";
        }

        private string GetFormattedDepartureAirport()
        {
            // A null airport name still yields " - ", because concatenation treats null as empty.
            return _flight?.Departure?.AirportName + " - ";
        }

        private bool ShouldHaveDeparted()
        {
            // When Departure is present, its IsDepartured flag decides, and no times are compared.
            if (_flight?.Departure != null)
            {
                return _flight.Departure.IsDepartured;
            }

            if (departure != null)
            {
                return departure.Value.Subtract(DateTime.UtcNow).TotalMinutes < 0;
            }

            return false;
        }

        private string ResolveGateStatus()
        {
            return _flight?.Departure?.Gate?.StatusDescription ?? " ";
        }

        private string ResolveBeltStatus()
        {
            return _flight?.Arrival?.Belt?.StatusDescription ?? " ";
        }

        private string ResolveGateStatusShort()
        {
            return _flight?.Departure?.Gate?.StatusDescription ?? "-";
        }


        private string ResolveBeltStatusShort()
        {
            return _flight?.Arrival?.Belt?.StatusDescription ?? "-";
        }

        public string FlightStatus => ResolveFlightStatus();
        public Xamarin.Forms.Color FlightStatusColor => ResolveFlightStatusColor();

        public bool HasFlightStatus => HasFlightStatusThatIsNotDeparted();

        private bool IsCancelled()
        {
            return DepartureIsCancelled || ArrivalIsCancelled;
        }

        /// <summary>
        /// Requires a non-empty FlightStatus. For example, departure code "D" with no arrival code
        /// gives false, while departure code "E" gives true.
        /// </summary>
        private bool HasFlightStatusThatIsNotDeparted()
        {
            if (string.IsNullOrEmpty(_flight?.FlightStatus))
            {
                return false;
            }

            // With no departure code or a departed one ("D"), and no arrival code, a status counts
            // only when cancelled.
            if (string.IsNullOrEmpty(_flight?.Departure?.StatusCode) || "D".Equals(_flight?.Departure?.StatusCode))
            {
                if (string.IsNullOrEmpty(_flight?.Arrival?.StatusCode))
                {
                    return IsCancelled();
                }
            }

            return true;
        }

        private Xamarin.Forms.Color ResolveFlightStatusColor()
        {
            if (_flight == null)
            {
                return AlrevelColors.alrevel_white;
            }

            // Delay is checked before cancellation, so a flight flagged as both gets the delay
            // color.
            if (_flight.IsDelayed)
            {
                return AlrevelColors.alrevel_varselGul;
            }

            if (IsCancelled())
            {
                return AlrevelColors.alrevel_varselRod;
            }
            return AlrevelColors.alrevel_white;
        }

        private string ResolveFlightStatus()
        {
            if (_flight == null)
            {
                return string.Empty;
            }
            // For example, a status of "Boarding" with a local status time of 14:05 gives
            // "Boarding 14:05". Without a time, a null status falls back to the literal "Flight
            // status".
            if (_flight.FlightStatusTimeLocal != null)
            {
                return string.Format("{0} {1}", _flight.FlightStatus, _flight.FlightStatusTimeLocal?.ToString(@"HH\:mm"));
            }

            return _flight.FlightStatus ?? "Flight status";
        }

        private string FormatedDuration()
        {
            if (_flight != null && _flight.Departure.FlightDepartureDate.HasValue && _flight.Arrival.FlightArrivalDate.HasValue)
            {
                // Uses the scheduled non-local dates only. Hours and Minutes below are TimeSpan
                // components rather than totals.
                var timeUntilEvent = _flight.Arrival.FlightArrivalDate.Value.Subtract(_flight.Departure.FlightDepartureDate.Value);

                // For example, 45 minutes gives "45 min", 2 h 0 m gives "2 " plus Date_Hours, and
                // 1 h 30 m gives "1 " plus Date_h plus " 30 min", all lowercased.
                if (timeUntilEvent.Hours == 0)
                {
                    return string.Format("{0:%m} min", timeUntilEvent).ToLower();
                }
                    
                if (timeUntilEvent.Minutes == 0)
                {
                    return string.Format((timeUntilEvent.Hours > 1 ? "{0:%h} " + Strings.Date_Hours : "{0:%h} " + Strings.Date_Hour), timeUntilEvent).ToLower();
                }
                    
                return string.Format("{0:%h} {1} {0:%m} min", timeUntilEvent, Strings.Date_h).ToLower();
            }

            return "-";
        }
        /// <summary>
        /// Picks the largest unit that applies. Days come with hours only when exactly one day
        /// remains; otherwise hours come with minutes, and under an hour only rounded minutes are
        /// shown. A target in the past sets no unit and returns "-".
        /// </summary>
        private string ResolveTimeUntil(DateTime? targetTime)
        {
            if (_flight == null)
            {
                return "-";
            }

            if (targetTime.HasValue)
            {
                var timeUntilDeparture = targetTime.Value.Subtract(DateTime.UtcNow);

                string unit = string.Empty;
                string subUnit = string.Empty;

                int number = 0;
                int subUnitNuber = 0;

                if (timeUntilDeparture.Days > 0)
                {
                    number = timeUntilDeparture.Days;
                    unit = number > 1 ? Strings.Date_Days : Strings.Date_Day;
                    // For example, 1 day 5 h gives "1 day 5 hours", while 2 days 5 h gives only "2
                    // days".
                    if (timeUntilDeparture.Days == 1 && timeUntilDeparture.Hours > 0)
                    {
                        subUnitNuber = timeUntilDeparture.Hours;
                        subUnit = subUnitNuber > 1 ? Strings.Date_Hours : Strings.Date_Hour;
                    }
                }
                else if (timeUntilDeparture.TotalHours > 1)
                {
                    number = timeUntilDeparture.Hours;
                    // English uses the short Date_h form when minutes follow, and otherwise the
                    // singular or plural hour word.
                    unit = timeUntilDeparture.Minutes > 0 && LanguageHelper.CurrentLanguage().Equals("en") ? Strings.Date_h : number > 1 ? Strings.Date_Hours : Strings.Date_Hour;
                    if (timeUntilDeparture.Minutes > 0)
                    {
                        subUnitNuber = timeUntilDeparture.Minutes;
                        subUnit = Strings.Date_Min;
                    }
                }
                else if (timeUntilDeparture.TotalMinutes > 0)
                {
                    // Math.Round rounds half to even, so 30 seconds left gives 0. Non-English text
                    // then uses the plural minute word for zero.
                    number = Convert.ToInt32(Math.Round(timeUntilDeparture.TotalMinutes));
                    unit = LanguageHelper.CurrentLanguage().Equals("en") ? Strings.Date_Min : number > 1 || number == 0 ? Strings.Date_Minutes : Strings.Date_Minute;
                }

                if (string.IsNullOrEmpty(unit))
                {
                    return "-";
                }

                // A zero sub-unit means only one number and unit are shown.
                if (subUnitNuber == 0)
                {
                    return string.Format("{0} {1}", number, unit);
                }

                return string.Format("{0} {1} {2} {3}", number, unit, subUnitNuber, subUnit);
            }

            return "-";
        }
    }
}
