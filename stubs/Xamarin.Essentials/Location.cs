// Stand-in for Xamarin.Essentials.Location: a position in degrees and when it was taken.
using System;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }
}
