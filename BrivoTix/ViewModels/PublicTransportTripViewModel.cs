/*
 * Turns a routing TripPattern into display strings for one trip card and a per-leg list of
 * CydeRaTripBasicLegInfo. The constructor fills every property once from the pattern. Each setter
 * skips equal values and otherwise raises OnPropertyChanged from the base class, so bound views
 * refresh only on real changes. CydeRaTripBasicLegInfo derives its mode flags whenever Mode is
 * assigned, and Coord carries the end points of each leg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services.CydeRa;

namespace BrivoTix.ViewModels
{
    public class PublicTransportTripViewModel : TravelCardBaseViewModel
    {
        /// <summary>
        /// The string setters compare ordinally, so a change of case alone still counts as a change
        /// and notifies.
        /// </summary>
        private string fromPlaces;
        public string FromPlaces
        {
            get => fromPlaces;
            set
            {
                if (string.Equals(fromPlaces, value, StringComparison.Ordinal))
                    return;
                fromPlaces = value;
                OnPropertyChanged(nameof(FromPlaces));
            }
        }
        private string toPlaces;
        public string ToPlaces
        {
            get => toPlaces;
            set
            {
                if (string.Equals(toPlaces, value, StringComparison.Ordinal))
                    return;
                toPlaces = value;
                OnPropertyChanged(nameof(ToPlaces));
            }
        }
        private string toFromPlaces;
        public string ToFromPlaces
        {
            get => toFromPlaces;
            set
            {
                if (string.Equals(toFromPlaces, value, StringComparison.Ordinal))
                    return;
                toFromPlaces = value;
                OnPropertyChanged(nameof(ToFromPlaces));
            }
        }
        private string totalTime;
        public string TotalTime
        {
            get => totalTime;
            set
            {
                if (string.Equals(totalTime, value, StringComparison.Ordinal))
                    return;
                totalTime = value;
                OnPropertyChanged(nameof(TotalTime));
            }
        }
        private string timeInterval;
        public string TimeInterval
        {
            get => timeInterval;
            set
            {
                if (string.Equals(timeInterval, value, StringComparison.Ordinal))
                    return;
                timeInterval = value;
                OnPropertyChanged(nameof(TimeInterval));
            }
        }
        private string date;
        public string Date
        {
            get => date;
            set
            {
                if (string.Equals(date, value, StringComparison.Ordinal))
                    return;
                date = value;
                OnPropertyChanged(nameof(Date));
            }
        }
        private string endTime;
        public string EndTime
        {
            get => endTime;
            set
            {
                if (string.Equals(endTime, value, StringComparison.Ordinal))
                    return;
                endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }
        private string startTime;
        public string StartTime
        {
            get => startTime;
            set
            {
                if (string.Equals(startTime, value, StringComparison.Ordinal))
                    return;
                startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }
        private double weight;
        public double Weight
        {
            get => weight;
            set
            {
                // This is an exact double comparison, so any difference, however small, notifies.
                if (weight == value)
                    return;
                weight = value;
                OnPropertyChanged(nameof(Weight));
            }
        }
        private bool hasSituation;
        public bool HasSituation
        {
            get => hasSituation;
            set
            {
                if (hasSituation == value)
                    return;
                hasSituation = value;
                OnPropertyChanged(nameof(HasSituation));
            }
        }

        private List<CydeRaTripBasicLegInfo> cydeRaRouteBasicLegInfo;

        public List<CydeRaTripBasicLegInfo> CydeRaRouteBasicLegInfo
        {
            get => cydeRaRouteBasicLegInfo;
            set
            {
                // List equality here is by reference, so assigning a freshly built list always
                // notifies, even when its contents match.
                if (Equals(CydeRaRouteBasicLegInfo, value))
                    return;
                cydeRaRouteBasicLegInfo = value;
                OnPropertyChanged(nameof(CydeRaRouteBasicLegInfo));
            }
        }
        public PublicTransportTripViewModel() : base()
        {
        }

        public PublicTransportTripViewModel(TripPattern tripPattern)
        {
            // The pattern needs at least one leg, because First() throws on an empty list. The
            // first leg's origin and the last leg's destination name the whole trip, e.g. "A - C"
            // for legs A→B and B→C.
            ToFromPlaces = tripPattern.Legs.First().FromPlace.Name + " - " + tripPattern.Legs[tripPattern.Legs.Count() - 1].ToPlace.Name;
            FromPlaces = tripPattern.Legs.First().FromPlace.Name + " - ";
            ToPlaces = tripPattern.Legs[tripPattern.Legs.Count() - 1].ToPlace.Name;
            // TravelDate must be set before Date and StartTime, because both read it back.
            TravelDate = tripPattern.StartTime;
            TotalTime = DateHelper.GetTimeRange(tripPattern.StartTime, tripPattern.EndTime);
            // Example: a trip from 08:05 to 08:47 gives the humanized day of the start followed by
            // "08:05 - 08:47". The escaped colon keeps a literal separator whatever the culture.
            TimeInterval = DateHelper.HumanizedDate(tripPattern.StartTime) + " " + tripPattern.StartTime.ToString("HH\\:mm") + " - " + tripPattern.EndTime.ToString("HH\\:mm");
            Date = DateExtension.HumanIfTodayOrTomorrow(TravelDate, "dd.MM.yyyy");
            EndTime = tripPattern.EndTime.ToString("HH\\:mm");
            StartTime = TravelDate.ToString("HH\\:mm");
            Weight = tripPattern.Weight;
            // True when any leg carries at least one situation. Situations must be non-null on
            // every leg that gets checked.
            HasSituation = tripPattern.Legs.Any(l => l.Situations.Count > 0);
            // Creates one entry per leg, in leg order. Type and Mode both get leg.Mode, and
            // assigning Mode also sets the ModeIs flags. A time counts as altered when expected
            // and aimed differ by a full minute or more in either direction. For aimed 10:00,
            // expected 10:00:40 is 0.67 minutes and not altered, while 10:01 is altered.
            // IntermediateQuaysIsNull is true for a null or empty list.
            CydeRaRouteBasicLegInfo = tripPattern.Legs.Select(leg => new CydeRaTripBasicLegInfo
            {
                ExpectedStartDateTime = leg.ExpectedStartTime,
                ExpectedStartTime = leg.ExpectedStartTime.ToString("HH\\:mm"),
                AimedStartTime = leg.AimedStartTime.ToString("HH\\:mm"),
                ExpectedEndDateTime = leg.ExpectedEndTime,
                ExpectedEndTime = leg.ExpectedEndTime.ToString("HH\\:mm"),
                AimedEndTime = leg.AimedEndTime.ToString("HH\\:mm"),
                IsStartTimeAltered = (leg.ExpectedStartTime.Subtract(leg.AimedStartTime).TotalMinutes >= 1 || leg.AimedStartTime.Subtract(leg.ExpectedStartTime).TotalMinutes >= 1),
                IsEndTimeAltered = (leg.ExpectedEndTime.Subtract(leg.AimedEndTime).TotalMinutes >= 1 || leg.AimedEndTime.Subtract(leg.ExpectedEndTime).TotalMinutes >= 1),
                Realtime = leg.Realtime,
                ModeIcon = leg.GetTransportIcon(),
                Type = leg.Mode,
                ShortName = leg.Line?.PublicCode,
                AgencyName = leg.Line?.Authority.Name,
                Mode = leg.Mode,
                IntermediateQuays = leg.IntermediateQuays,
                Line = leg.Line,
                FromPlaceCoords = new Coord() { Latitude = leg.FromPlace.Latitude, Longitude = leg.FromPlace.Longitude },
                ToPlaceCoords = new Coord() { Latitude = leg.ToPlace.Latitude, Longitude = leg.ToPlace.Longitude },
                IntermediateQuaysIsNull = leg.IntermediateQuays == null || leg.IntermediateQuays.Count() <= 0,
                FromPlace = SetFromPlaceText(leg),
                FromPlaceName = leg.FromPlace.Name,
                ToPlaceName = leg.ToPlace.Name,
                StartDateHumanized = DateHelper.HumanizedDate(tripPattern.StartTime),
                Situations = leg.Situations
            }).ToList();
        }

        /// <summary>
        /// Builds the first line of a leg's text. Walking legs show the distance cut to whole
        /// metres by the int cast (152.8 becomes 152). Legs with a line show the origin plus the
        /// line code in brackets, and all others show just the origin name.
        /// </summary>
        string SetFromPlaceText(Leg leg)
        {
            

            if (leg.Mode.Equals(Mode.Foot))
            {
                return $"{this.GetText("TripPlanner.Walk")} {(int)leg.Distance} {this.GetText("TripPlanner.Meter")}";
            }
            else if(leg.Line != null)
            {
                return leg.FromPlace.Name + " (" + leg.Line.PublicCode + ")";
            }
            else
            {
                return leg.FromPlace.Name;
            }
        }
        
    }

    /// <summary>
    /// Flat per-leg display data. The PublicTransportTripViewModel constructor fills every member
    /// except DestinationText, which stays null.
    /// </summary>
    public class CydeRaTripBasicLegInfo
    {
        Mode mode;

        public string ExpectedStartTime { get; set; }
        public DateTime ExpectedStartDateTime { get; set; }
        public string AimedStartTime { get; set; }
        public string ExpectedEndTime { get; set; }
        public DateTime ExpectedEndDateTime { get; set; }
        public string AimedEndTime { get; set; }
        public bool IsStartTimeAltered { get; set; }
        public bool IsEndTimeAltered { get; set; }

        /// <summary>
        /// True only for a realtime leg whose start has not moved by a minute or more.
        /// </summary>
        public bool OnRoute => !IsStartTimeAltered && Realtime;

        public bool Realtime { get; set; }
        public string ShortName { get; set; }
        public Mode Type { get; set; }
        public string ModeIcon { get; set; }
        public string AgencyName { get; set; }
        public string StartDateHumanized { get; set; }

        public List<IntermediateQuay> IntermediateQuays { get; set; }
        public bool IntermediateQuaysIsNull { get; set; }

        public Coord ToPlaceCoords { get; set; }
        public Coord FromPlaceCoords { get; set; }
        public Line Line { get; set; }
        public string ToPlaceName { get; set; }
        public string FromPlace { get; set; }
        public string FromPlaceName { get; set; }

        public string DestinationText { get; set; }

        public List<Situation> Situations { get; set; }

        /// <summary>
        /// Until Mode is first assigned, all these flags stay false, ModeNotFeet included. Direct
        /// writes to them are overwritten by the next Mode assignment.
        /// </summary>
        public bool ModeIsTram { get; set; }
        public bool ModeIsMetro { get; set; }
        public bool ModeIsRail { get; set; }
        public bool ModeIsWater { get; set; }
        public bool ModeIsBus { get; set; }
        public bool ModeIsAir { get; set; }
        public bool ModeIsFeet { get; set; }

        public bool ModeNotFeet { get; set; }


        public Mode Mode
        {
            get { return mode; }
            set
            {
                // Recomputes every flag from the new value. A mode outside the listed ones leaves
                // all ModeIs flags false and ModeNotFeet true.
                mode = value;
                ModeIsFeet = mode == Mode.Foot;
                ModeNotFeet = !(mode == Mode.Foot);
                ModeIsTram = mode == Mode.Tram;
                ModeIsMetro = mode == Mode.Metro;
                ModeIsRail = mode == Mode.Rail;
                ModeIsWater = mode == Mode.Water;
                ModeIsBus = mode == Mode.Bus;
                ModeIsAir = mode == Mode.Air;
            }
        }
    }

    /// <summary>
    /// A plain latitude and longitude pair, filled from a leg's start and end places.
    /// </summary>
    public class Coord
    {
        //Lat
        public float Latitude { get; set; }
        //Long
        public float Longitude { get; set; }
    }

}
