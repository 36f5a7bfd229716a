// Stand-in for Xamarin.Essentials.Geolocation: the phone's position is the one the host gave it
// (the Phone's "location LAT LON" sets DeviceLocation); before that there is none and the answers
// are null, as on a phone that has no fix.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>The position of the phone, set by the host; null while it has none.</summary>
        public static Location DeviceLocation { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceLocation);

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var location = DeviceLocation;
            return Task.FromResult(location == null ? null : new Location(location.Latitude, location.Longitude));
        }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }
}
