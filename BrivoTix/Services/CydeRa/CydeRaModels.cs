using System;
using System.Collections.Generic;

namespace BrivoTix.Services.CydeRa
{
    #region GraphQL

    /// <summary>
    /// The answer of the journey planner: the asked data.
    /// </summary>
    public class GraphQLResponse<T>
    {
        public T Data { get; set; }
    }

    /// <summary>
    /// Data of a departure board query.
    /// </summary>
    public class StationData
    {
        public StopPlace StopPlace { get; set; }
    }

    /// <summary>
    /// Data of a trip query.
    /// </summary>
    public class TripData
    {
        public Trip Trip { get; set; }
    }

    #endregion GraphQL

    #region Departures

    public class StopPlace
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<EstimatedCall> EstimatedCalls { get; set; }
    }

    /// <summary>
    /// One departure from a stop.
    /// </summary>
    public class EstimatedCall
    {
        public DateTime ExpectedDepartureTime { get; set; }
        public DestinationDisplay DestinationDisplay { get; set; }
        public ServiceJourney ServiceJourney { get; set; }
    }

    public class DestinationDisplay
    {
        public string FrontText { get; set; }
    }

    public class ServiceJourney
    {
        public JourneyPattern JourneyPattern { get; set; }
    }

    public class JourneyPattern
    {
        public Line Line { get; set; }
    }

    /// <summary>
    /// A public transport line. The colours are hex without '#', e.g. "E60000".
    /// </summary>
    public class Line
    {
        public string Id { get; set; }
        public string PublicCode { get; set; }
        public string Name { get; set; }
        public Mode TransportMode { get; set; }
        public Presentation Presentation { get; set; }
        public Authority Authority { get; set; }
    }

    public class Presentation
    {
        public string Colour { get; set; }
        public string TextColour { get; set; }
    }

    public class Authority
    {
        public string Name { get; set; }
    }

    #endregion Departures

    #region Trips

    public class Trip
    {
        public IEnumerable<TripPattern> TripPatterns { get; set; }
    }

    /// <summary>
    /// One way to travel between the two places, leg by leg. A lower weight is a better trip.
    /// </summary>
    public class TripPattern
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public double Weight { get; set; }
        public List<Leg> Legs { get; set; }
    }

    /// <summary>
    /// A part of a trip on one line or on foot. Distance is in metres.
    /// </summary>
    public class Leg
    {
        public Mode Mode { get; set; }
        public double Distance { get; set; }
        public bool Realtime { get; set; }
        public DateTime AimedStartTime { get; set; }
        public DateTime ExpectedStartTime { get; set; }
        public DateTime AimedEndTime { get; set; }
        public DateTime ExpectedEndTime { get; set; }
        public Place FromPlace { get; set; }
        public Place ToPlace { get; set; }
        public Line Line { get; set; }
        public List<IntermediateQuay> IntermediateQuays { get; set; }
        public List<Situation> Situations { get; set; }
    }

    public class Place
    {
        public string Name { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }

    /// <summary>
    /// A stop that a leg passes between its first and last stop.
    /// </summary>
    public class IntermediateQuay
    {
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// A disruption notice on a leg, with texts in one or more languages.
    /// </summary>
    public class Situation
    {
        public ReportType ReportType { get; set; }
        public List<MultilingualString> Summary { get; set; } = new List<MultilingualString>();
        public List<MultilingualString> Description { get; set; } = new List<MultilingualString>();
        public List<MultilingualString> Advice { get; set; } = new List<MultilingualString>();
    }

    /// <summary>
    /// A text and its language code ("no", "en"); no language means any.
    /// </summary>
    public class MultilingualString
    {
        public string Language { get; set; }
        public string Value { get; set; }
    }

    public enum ReportType
    {
        General,
        Incident
    }

    public enum Mode
    {
        Nan,
        Air,
        Bus,
        Coach,
        Foot,
        Metro,
        Rail,
        Tram,
        Water
    }

    #endregion Trips

    #region Stop search

    /// <summary>
    /// Places found for a search text, as GeoJSON features.
    /// </summary>
    public class GeocoderResult
    {
        public List<Feature> Features { get; set; }
    }

    public class Feature
    {
        public Geometry Geometry { get; set; }
        public FeatureProperties Properties { get; set; }
    }

    /// <summary>
    /// GeoJSON point: Coordinates is [longitude, latitude].
    /// </summary>
    public class Geometry
    {
        public double[] Coordinates { get; set; }
    }

    public class FeatureProperties
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public List<Category> Category { get; set; } = new List<Category>();
    }

    public enum Category
    {
        MetroStation,
        BusStation,
        OnstreetBus,
        RailStation,
        Poi,
        GroupOfStopPlaces,
        Vegadresse,
        Bydel,
        Street,
        FerryStop,
        HarbourPort,
        OnstreetTram,
        Airport
    }

    #endregion Stop search

    public static class CydeRaExtensions
    {
        /// <summary>
        /// The icon of a line's transport mode, e.g. "Buss.png" for a bus.
        /// </summary>
        public static string GetTransportIcon(this Line line) => GetTransportIcon(line?.TransportMode ?? Mode.Nan);

        /// <summary>
        /// The icon of a leg's mode; walking legs get the walking icon.
        /// </summary>
        public static string GetTransportIcon(this Leg leg) => GetTransportIcon(leg?.Mode ?? Mode.Nan);

        private static string GetTransportIcon(Mode mode)
        {
            switch (mode)
            {
                case Mode.Air:
                    return "Fly.png";
                case Mode.Bus:
                case Mode.Coach:
                    return "Buss.png";
                case Mode.Foot:
                    return "gaa.png";
                case Mode.Metro:
                    return "tbane.png";
                case Mode.Rail:
                    return "Tog.png";
                case Mode.Tram:
                    return "trikk.png";
                case Mode.Water:
                    return "Ferge.png";
                default:
                    return string.Empty;
            }
        }
    }
}
